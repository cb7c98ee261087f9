using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using ZENVAREX.BackEnd.Parts;
using ZENVAREX.BackEnd.Savers;
using ZENVAREX.Contracts.Collections;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.Tests
{
    public class WaitListTests
    {
        [Fact]
        public void WaitList_IsSavedOnChangeAndRestoredAtStart()
        {
            TestSupport.UseConfig();
            var song = new SongInfo(TestSupport.WriteWav("queued.wav", 1)) { Artist = "Queued", Title = "Song", GainFactor = 1.25f };
            song.Duration.InSeconds = 1;
            song.CueIn.InBytes = 800;
            string file = Path.Combine(TestSupport.AppDirectory, "WaitListItems.csv");
            var saver = new WaitListSaver();
            saver.Initialize(null);
            var waitList = new ObservableRangeCollection<WaitListInfo>();
            saver.In_WaitListItems(waitList);

            waitList.Add(new WaitListInfo(song));
            Assert.True(TestSupport.WaitFor(() => File.Exists(file) && File.ReadAllText(file).Contains("queued.wav")));

            List<WaitListInfo> restored = null;
            var loader = new WaitListLoader();
            loader.Out_WaitListItems += items => restored = items.ToList();
            loader.Initialize(null);
            Assert.True(TestSupport.WaitFor(() => restored != null));
            var again = Assert.Single(restored).Song;
            Assert.Equal(song.PathFileName, again.PathFileName);
            Assert.Equal("Queued - Song", again.ToString());
            Assert.Equal(1.25f, again.GainFactor);
            Assert.Equal(800, again.CueIn.InBytes);
        }
    }
}
