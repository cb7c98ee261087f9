/*
 * Tests the catalog against a real database and WAV files written under the test host's folder. It
 * covers synchronizing a root folder into T_CATALOGITEM, re-synchronizing only changed files,
 * adding, reloading and deleting root folders, skipping a folder that cannot be reached, and
 * listing drive roots. Synchronize chains the parts through their Out_ events into the next part's
 * In_ handler, then blocks until the last part fires, because the asynchronizer at the head moves
 * the work off the test thread. Rows are read back with TestSupport.Rows using :p0-style
 * parameters. Each test uses its own folder name and root folder ID, so rows and files of
 * different tests do not overlap.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using ZENVAREX.BackEnd.Asynchronizers;
using ZENVAREX.BackEnd.Converters;
using ZENVAREX.BackEnd.Deleters;
using ZENVAREX.BackEnd.Finders;
using ZENVAREX.BackEnd.Handler;
using ZENVAREX.BackEnd.Inserters;
using ZENVAREX.BackEnd.Parts;
using ZENVAREX.BackEnd.Updaters;
using ZENVAREX.Contracts.Collections;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.Tests
{
    public class CatalogTests
    {
        /// <summary>
        /// A new empty folder under the test host's wav/ folder.
        /// </summary>
        private static string NewFolder(string name)
        {
            // The old folder is removed with its contents, so files left by an earlier run cannot
            // appear among the synchronized songs.
            string path = Path.Combine(TestSupport.AppDirectory, "wav", name);
            if (Directory.Exists(path)) Directory.Delete(path, true);
            Directory.CreateDirectory(path);
            return path;
        }

        private static string TaggedWav(string name, string artist, string title)
        {
            // A one-second WAV, which the sync test expects back as 8000 Hz and about 1.0 s.
            // GetTag with true creates the ID3v2 tag when the file has none, and the year set here
            // is the 1999 that test reads back.
            string path = TestSupport.WriteWav(name, 1);
            using (var file = TagLib.File.Create(path))
            {
                var tag = file.GetTag(TagLib.TagTypes.Id3v2, true);
                tag.Performers = new[] { artist };
                tag.Title = title;
                tag.Year = 1999;
                file.Save();
            }
            return path;
        }

        /// <summary>
        /// Synchronizes the root folder through the parts CatalogItemSynchronizeFlow chains, up to
        /// the modification dates (the catalog reload after it sets WPF images).
        /// </summary>
        private static void Synchronize(RootFolder rootFolder)
        {
            var asynchronizer = new RootFolderAsynchronizer();
            var accessable = new RootFolderAccessable();
            var deleteNotExisting = new CatalogItemDeleteNotExisting();
            var crawler = new FileSystemCrawler();
            var finder = new FileSystemInfoFinder();
            var generateList = new CatalogItemGenerateInsertUpdateList();
            var insert = new CatalogItemInsertFileInfos();
            var converter = new FileInfosToCatalogItemsConverter();
            var updateTags = new CatalogItemUpdateTags();
            var updateModDat = new CatalogItemUpdateModDat();
            var done = new ManualResetEventSlim();
            // Each part hands its output to the next. The crawler and finder are wired both ways:
            // the crawler asks for a folder's entries through Out_DirectoryInfo and gets them back
            // through In_FileSystemInfos, which lets it walk into subfolders such as sub/.
            asynchronizer.Out_Output += accessable.In_Input;
            accessable.Out_Output += deleteNotExisting.In_Input;
            deleteNotExisting.Out_Output += crawler.In_Input;
            crawler.Out_DirectoryInfo += finder.In_FindFileSystemInfos;
            finder.Out_FileSystemInfos += crawler.In_FileSystemInfos;
            crawler.Out_Output += generateList.In_Input;
            generateList.Out_Output += insert.In_Input;
            insert.Out_Output += converter.In_Input;
            converter.Out_Output += updateTags.In_Input;
            updateTags.Out_Output += updateModDat.In_Input;
            // Only the last part sets the event. If any part drops the folder, the event is never
            // set and the 30-second wait returns false, failing the test instead of hanging it.
            updateModDat.Out_Output += (folder, items) => done.Set();
            finder.Initialize(null);

            asynchronizer.In_Input(rootFolder);
            Assert.True(done.Wait(30000));
        }

        private static List<object[]> Songs(int rootFolderID)
        {
            // Sorted by path, so "sync/a.wav" comes before "sync/sub/b.wav". The columns are
            // indexed 0 to 7 in the order selected.
            return TestSupport.Rows("SELECT ID, PATHFILENAME, ARTIST, TITLE, YEAR, SAMPLERATE, DURATION, MODDAT FROM T_CATALOGITEM WHERE ROOTFOLDER_ID = :p0 ORDER BY PATHFILENAME", rootFolderID);
        }

        [Fact]
        public void Synchronizing_PutsTheFolderSongsWithTagsIntoTheCatalog_AndRemovesDeletedFiles()
        {
            // Only these extensions are synchronized, which keeps notes.txt out of the catalog.
            TestSupport.UseConfig("SupportedFileExtensions", ".mp3;.wav");
            string folder = NewFolder("sync");
            string a = TaggedWav("sync/a.wav", "Artist A", "Title A");
            string b = TaggedWav("sync/sub/b.wav", "Artist B", "Title B");
            File.WriteAllText(Path.Combine(folder, "notes.txt"), "not a song");
            var rootFolder = new RootFolder { ID = 101, Caption = "sync", Path = folder };

            Synchronize(rootFolder);

            var songs = Songs(101);
            Assert.Equal(new[] { a, b }, songs.Select(row => row[1]));
            // Skip(2).Take(4) picks ARTIST, TITLE, YEAR and SAMPLERATE. The integers come back
            // from the database as long, hence 1999L and 8000L.
            Assert.Equal(new object[] { "Artist A", "Title A", 1999L, 8000L }, songs[0].Skip(2).Take(4));
            Assert.Equal(1.0, Convert.ToDouble(songs[0][6]), 2);
            // The stored modification date must equal the file's own last write time.
            Assert.Equal(File.GetLastWriteTime(a), Convert.ToDateTime(songs[0][7]));

            // Once the file is gone, a second run has to delete its row.
            File.Delete(b);
            Synchronize(rootFolder);

            Assert.Equal(new[] { a }, Songs(101).Select(row => row[1]));
        }

        [Fact]
        public void Resynchronizing_RereadsChangedFilesInTheirRows_AndLeavesUnchangedOnes()
        {
            TestSupport.UseConfig("SupportedFileExtensions", ".wav");
            string folder = NewFolder("resync");
            string changed = TaggedWav("resync/changed.wav", "Artist", "Old title");
            TaggedWav("resync/same.wav", "Artist", "Same title");
            var rootFolder = new RootFolder { ID = 102, Caption = "resync", Path = folder };
            Synchronize(rootFolder);
            // The rows are in path order, so before[1] is same.wav; its title is changed only in
            // the database, so a reread of that file would bring the tag title back.
            var before = Songs(102);
            // Only a reread of the file would undo this.
            TestSupport.Rows("UPDATE T_CATALOGITEM SET TITLE = 'Kept' WHERE ID = :p0", before[1][0]);

            TaggedWav("resync/changed.wav", "Artist", "New title");
            // Moving the write time a minute ahead makes it differ from the modification date
            // stored by the first run, so the sync sees the file as changed.
            File.SetLastWriteTime(changed, DateTime.Now.AddMinutes(1));
            Synchronize(rootFolder);

            var after = Songs(102);
            // The same IDs in the same order: a changed file is updated in its row, not deleted
            // and inserted again.
            Assert.Equal(before.Select(row => row[0]), after.Select(row => row[0]));
            // changed.wav took its new tag title, while same.wav kept the database-only title and
            // so was not reread.
            Assert.Equal(new object[] { "New title", "Kept" }, after.Select(row => row[3]));
        }

        [Fact]
        public void RootFolder_IsAddedOnce_ListedAfterTheWholeCatalog_AndDeletedWithItsSongs()
        {
            TestSupport.UseConfig();
            string folder = NewFolder("root");
            MTObservableCollection<RootFolder> sent = null;
            var handler = new RootFolderHandler();
            handler.Out_RootFolders += rootFolders => sent = rootFolders;
            // The same folder is added twice. Single then requires exactly one entry for its path,
            // and the caption is taken from the folder name.
            handler.In_AddRootFolder(new DirectoryInfo(folder));
            handler.In_AddRootFolder(new DirectoryInfo(folder));
            RootFolder added = sent.Single(rootFolder => rootFolder.Path == folder);
            Assert.Equal("root", added.Caption);

            // A handler started later loads it from the database, after the whole-catalog entry.
            var previousContext = SynchronizationContext.Current;
            // Initialize runs while a plain SynchronizationContext is current, whose Post queues
            // work to the thread pool, and the previous context is restored right after. The list
            // arrives later, hence the WaitFor.
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            MTObservableCollection<RootFolder> loaded = null;
            var restarted = new RootFolderHandler();
            restarted.Out_RootFolders += rootFolders => loaded = rootFolders;
            restarted.Initialize(null);
            SynchronizationContext.SetSynchronizationContext(previousContext);
            Assert.True(TestSupport.WaitFor(() => loaded != null));
            // Entry -1, the whole-catalog entry, heads the list.
            Assert.Equal(-1, loaded[0].ID);
            Assert.Equal(1, loaded.Count(rootFolder => rootFolder.ID == added.ID && rootFolder.Path == folder));

            // Deleting goes through CatalogItemsDelete as CatalogFlow wires it; songs of other
            // folders and their playlist entries stay.
            TestSupport.Rows("INSERT INTO T_CATALOGITEM (ID, ROOTFOLDER_ID, PATHFILENAME) VALUES (9001, :p0, 'gone.wav'), (9002, :p1, 'other.wav')", added.ID, added.ID + 1000);
            // Playlist 9000 holds one entry for each song: one in the deleted folder and one in
            // another folder.
            TestSupport.Rows("INSERT INTO T_PLAYLISTITEM (PLAYLIST_ID, CATALOGITEM_ID) VALUES (9000, 9001), (9000, 9002)");
            var itemsDelete = new CatalogItemsDelete();
            // CatalogItemsDelete passes the folder on to the handler, which is expected to drop it
            // from its list and from T_ROOTFOLDER.
            itemsDelete.Out_Output += restarted.In_DeleteRootFolder;
            itemsDelete.In_Input(added);

            // loaded is the same collection the handler sent, so the removal shows in it.
            Assert.DoesNotContain(loaded, rootFolder => rootFolder.ID == added.ID);
            Assert.Empty(TestSupport.Rows("SELECT ID FROM T_ROOTFOLDER WHERE ID = :p0", added.ID));
            // Row 9001 belonged to the deleted folder and is gone; 9002, in the folder whose ID is
            // 1000 higher, stays. IDs come back as long.
            Assert.Equal(new object[] { 9002L }, TestSupport.Rows("SELECT ID FROM T_CATALOGITEM WHERE ID IN (9001, 9002)").Select(row => row[0]));
            Assert.Equal(new object[] { 9002L }, TestSupport.Rows("SELECT CATALOGITEM_ID FROM T_PLAYLISTITEM WHERE PLAYLIST_ID = 9000").Select(row => row[0]));
        }

        [Fact]
        public void UnreachableRootFolder_IsNotSynchronized()
        {
            TestSupport.UseConfig();
            var passed = new List<RootFolder>();
            var accessable = new RootFolderAccessable();
            accessable.Out_Output += passed.Add;
            accessable.In_Input(new RootFolder { ID = 103, Path = Path.Combine(TestSupport.AppDirectory, "no such folder") });
            // The list is bound directly to Out_Output and checked right after In_Input, so the
            // test expects the decision to be made on the calling thread.
            Assert.Empty(passed);
        }

        [Fact]
        public void Explorer_ListsTheDrivesRootFolders_ForANewTree()
        {
            // Starting from a non-null value lets Assert.Null prove that the finder sent null as
            // the directory of a new tree.
            DirectoryInfo directory = new DirectoryInfo("/");
            List<FileSystemInfo> drives = null;
            var finder = new RootFileSystemInfoFinder();
            finder.Out_FileSystemInfos += (dir, infos) => { directory = dir; drives = infos.ToList(); };
            finder.In_Input();
            Assert.Null(directory);
            // The root of the drive holding the test host must be among the entries, as a
            // DirectoryInfo.
            Assert.Contains(drives, drive => drive is DirectoryInfo && drive.FullName == Path.GetPathRoot(TestSupport.AppDirectory));
        }
    }
}
