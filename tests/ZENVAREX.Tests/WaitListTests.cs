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

        [Fact]
        public void SavedWaitList_WithAShortAndABlankLine_RestoresItsSongs()
        {
            TestSupport.UseConfig();
            string song = TestSupport.WriteWav("kept.wav", 1);
            string file = Path.Combine(TestSupport.AppDirectory, "WaitListItems.csv");
            File.WriteAllLines(file, new[] { "\"Album\"", "\"A\";\"B\";\"C\";\"100\";\"8000\";\"0\";\"100\";\"0\";\"0\";\"" + song + "\"", "\"cut short\"", "" });

            List<WaitListInfo> restored = null;
            var loader = new WaitListLoader();
            loader.Out_WaitListItems += items => restored = items.ToList();
            loader.Initialize(null);
            Assert.True(TestSupport.WaitFor(() => restored != null));
            Assert.Equal(song, Assert.Single(restored).Song.PathFileName);
        }

        [Fact]
        public void WaitList_ThatCannotBeWritten_IsSavedOnTheNextChange()
        {
            TestSupport.UseConfig();
            string file = Path.Combine(TestSupport.AppDirectory, "WaitListItems.csv");
            File.Delete(file);
            // A folder in the file's place makes the save fail.
            Directory.CreateDirectory(file);
            var saver = new WaitListSaver();
            saver.Initialize(null);
            var waitList = new ObservableRangeCollection<WaitListInfo>();
            saver.In_WaitListItems(waitList);

            waitList.Add(new WaitListInfo(new SongInfo(TestSupport.WriteWav("unsaved.wav", 1))));
            System.Threading.Thread.Sleep(300);
            Directory.Delete(file);
            waitList.Add(new WaitListInfo(new SongInfo(TestSupport.WriteWav("retried.wav", 1))));
            Assert.True(TestSupport.WaitFor(() => File.Exists(file) && File.ReadAllText(file).Contains("retried.wav")));
        }
    }
}
