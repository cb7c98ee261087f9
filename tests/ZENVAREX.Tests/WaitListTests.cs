/*
 * Checks that the wait list persists to WaitListItems.csv in the program folder and comes back at
 * start. A WaitListSaver watches a collection and writes the file after changes. A WaitListLoader
 * reads the file and hands the songs to its Out_WaitListItems handler. Each test resets settings
 * to an empty config first, then polls the file or the handler with TestSupport.WaitFor.
 */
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
        private static readonly string SavedFile = Path.Combine(TestSupport.AppDirectory, "WaitListItems.csv");

        /// <summary>
        /// A wait list that a WaitListSaver saves on each change.
        /// </summary>
        private static ObservableRangeCollection<WaitListInfo> SavedWaitList()
        {
            var saver = new WaitListSaver();
            saver.Initialize(null);
            var waitList = new ObservableRangeCollection<WaitListInfo>();
            // The saver is initialized before it gets the collection; each Add on the returned
            // list then leads to a save.
            saver.In_WaitListItems(waitList);
            return waitList;
        }

        /// <summary>
        /// The wait list that WaitListLoader restores at start.
        /// </summary>
        private static List<WaitListInfo> Restored()
        {
            List<WaitListInfo> restored = null;
            var loader = new WaitListLoader();
            // The handler is attached before Initialize, since the loaded items are delivered
            // through it; WaitFor covers a delivery that comes later.
            loader.Out_WaitListItems += items => restored = items.ToList();
            loader.Initialize(null);
            Assert.True(TestSupport.WaitFor(() => restored != null));
            return restored;
        }

        [Fact]
        public void WaitList_IsSavedOnChangeAndRestoredAtStart()
        {
            TestSupport.UseConfig();
            var song = new SongInfo(TestSupport.WriteWav("queued.wav", 1)) { Artist = "Queued", Title = "Song", GainFactor = 1.25f };
            // Duration and cue-in are set so that the restored song can be checked field by field;
            // the 800 bytes are compared after the round trip.
            song.Duration.InSeconds = 1;
            song.CueIn.InBytes = 800;
            var waitList = SavedWaitList();

            waitList.Add(new WaitListInfo(song));
            // The save is not finished when Add returns, so the test polls until the file names
            // the song.
            Assert.True(TestSupport.WaitFor(() => File.Exists(SavedFile) && File.ReadAllText(SavedFile).Contains("queued.wav")));

            var again = Assert.Single(Restored()).Song;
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
            // The file holds a one-field first line, one full ten-field song line, a one-field
            // line and a blank line; only the full line must come back as a song.
            File.WriteAllLines(SavedFile, new[] { "\"Album\"", "\"A\";\"B\";\"C\";\"100\";\"8000\";\"0\";\"100\";\"0\";\"0\";\"" + song + "\"", "\"cut short\"", "" });

            Assert.Equal(song, Assert.Single(Restored()).Song.PathFileName);
        }

        [Fact]
        public void WaitList_ThatCannotBeWritten_IsSavedOnTheNextChange()
        {
            TestSupport.UseConfig();
            File.Delete(SavedFile);
            // A folder in the file's place makes the save fail.
            Directory.CreateDirectory(SavedFile);
            var waitList = SavedWaitList();

            waitList.Add(new WaitListInfo(new SongInfo(TestSupport.WriteWav("unsaved.wav", 1))));
            // The 300 ms wait lets the failed save attempt happen before the folder is removed.
            System.Threading.Thread.Sleep(300);
            Directory.Delete(SavedFile);
            waitList.Add(new WaitListInfo(new SongInfo(TestSupport.WriteWav("retried.wav", 1))));
            // The next change must write the whole list, including retried.wav, to the now free
            // path.
            Assert.True(TestSupport.WaitFor(() => File.Exists(SavedFile) && File.ReadAllText(SavedFile).Contains("retried.wav")));
        }
    }
}
