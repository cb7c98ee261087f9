/*
 * Playlist behaviour is tested by wiring backend parts together by hand, as the flows would, then
 * checking the events they raise and the rows in T_PLAYLIST and T_PLAYLISTITEM. The nested
 * Reloader connects a PlaylistExtractor to a PlaylistItemBasicContentLoader and records what the
 * loader emits. Add saves catalog songs through an enumerator-to-saver chain and asks that
 * extractor to reload after each one. Each test uses its own playlist IDs, and the two
 * drop-decider tests need no database.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using ZENVAREX.BackEnd.Asynchronizers;
using ZENVAREX.BackEnd.Deciders;
using ZENVAREX.BackEnd.Deleters;
using ZENVAREX.BackEnd.Enumerators;
using ZENVAREX.BackEnd.Handler;
using ZENVAREX.BackEnd.Loaders;
using ZENVAREX.BackEnd.Parts;
using ZENVAREX.BackEnd.Savers;
using ZENVAREX.Contracts.Collections;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.Tests
{
    public class PlaylistTests
    {
        /// <summary>
        /// The part of PlaylistFlow that reloads a playlist after a change; the catalog loaders
        /// after the first loader set WPF images, so the songs are taken from the first one.
        /// </summary>
        private class Reloader
        {
            public readonly PlaylistExtractor Extractor = new PlaylistExtractor();
            public readonly PlaylistItemBasicContentLoader Loader = new PlaylistItemBasicContentLoader();
            /// <summary>
            /// Playlist and Songs stay null until the loader raises Out_Output, so reading
            /// CatalogItemIDs before any reload throws.
            /// </summary>
            public Playlist Playlist;
            public List<PlaylistItem> Songs;

            public Reloader()
            {
                // The extractor's output is the loader's only input, so every extractor call ends
                // in a fresh load.
                Extractor.Out_Output += Loader.In_Input;
                // ToList materialises the loaded items once, and each later load replaces both
                // fields.
                Loader.Out_Output += (playlist, playlistItems) => { Playlist = playlist; Songs = playlistItems.ToList(); };
            }

            /// <summary>
            /// IDs come out in the order the loader produced the songs, which the tests compare
            /// against expected orders.
            /// </summary>
            public IEnumerable<int> CatalogItemIDs => Songs.Select(song => song.CatalogItemID);
        }

        /// <summary>
        /// Adds the catalog songs as CatalogFlow's add-to-playlist reaches PlaylistFlow.In_AddToPlaylist.
        /// </summary>
        private static Reloader Add(Playlist playlist, params int[] catalogItemIDs)
        {
            var enumerator = new PlaylistItemEnumerator();
            var saver = new PlaylistItemSaver();
            // The enumerator turns each playlist and catalog item into playlist items for the
            // saver to store.
            enumerator.Out_Output += saver.In_CatalogItems;
            // A single reloader serves the whole loop, so it ends up holding the last load;
            // Add(playlist, 203, 201, 202) reloads three times, and the last load lists 203, 201,
            // 202.
            var reloader = new Reloader();
            foreach (int id in catalogItemIDs)
            {
                var catalogItem = new CatalogItem { ID = id };
                enumerator.In_Input(playlist, catalogItem);
                // The reload comes after the save, so it already sees the song just added.
                reloader.Extractor.In_PlaylistCatalogItem(playlist, catalogItem);
            }
            return reloader;
        }

        [Fact]
        public void Playlist_IsCreatedRenamedAndDeletedWithItsSongs()
        {
            var handler = new PlaylistHandler();
            MTObservableCollection<Playlist> sent = null;
            handler.Out_Playlists += playlists => sent = playlists;
            // Out_Playlists must be raised during Initialize, because sent.Count is read on the
            // next line.
            handler.Initialize(null);
            int before = sent.Count;

            handler.In_AddNew();
            // The new playlist is taken from the end of the sent collection.
            Playlist playlist = sent.Last();
            Assert.Equal(before + 1, sent.Count);
            Assert.Equal(new object[] { "New playlist" }, TestSupport.Rows("SELECT CAPTION FROM T_PLAYLIST WHERE ID = :p0", playlist.ID)[0]);

            // PlaylistRenamer sets the caption from its dialog, then hands the playlist on.
            playlist.Caption = "Friday";
            handler.In_Update(playlist);
            // A second handler reads the playlists afresh, so the caption it shows proves the
            // rename was stored.
            var restarted = new PlaylistHandler();
            restarted.Out_Playlists += playlists => sent = playlists;
            restarted.Initialize(null);
            Assert.Equal("Friday", sent.Single(item => item.ID == playlist.ID).Caption);

            Add(playlist, 201, 202);
            var deleter = new PlaylistItemDeleter();
            var asynchronizer = new PlaylistAsynchronizer();
            // Multicast handlers run in subscription order, so the playlist's items are deleted
            // before the playlist itself.
            asynchronizer.Out_Output += deleter.In_Playlist;
            asynchronizer.Out_Output += restarted.In_Delete;
            asynchronizer.In_Input(sent.Single(item => item.ID == playlist.ID));

            // The asynchronizer's output may arrive later, so the test waits until the restarted
            // handler's list no longer holds the playlist.
            Assert.True(TestSupport.WaitFor(() => sent.All(item => item.ID != playlist.ID)));
            Assert.Empty(TestSupport.Rows("SELECT ID FROM T_PLAYLIST WHERE ID = :p0", playlist.ID));
            Assert.Empty(TestSupport.Rows("SELECT ID FROM T_PLAYLISTITEM WHERE PLAYLIST_ID = :p0", playlist.ID));
        }

        [Fact]
        public void SongsAddedToAPlaylist_AreListedInTheirOrder_ForThatPlaylist()
        {
            var playlist = new Playlist { ID = 210, Caption = "Added" };
            // Another playlist also holds song 203, so the next load must list only this
            // playlist's songs.
            Add(new Playlist { ID = 211 }, 203);

            Reloader reloader = Add(playlist, 203, 201, 202);

            Assert.Same(playlist, reloader.Playlist);
            Assert.Equal(new[] { 203, 201, 202 }, reloader.CatalogItemIDs);
            // Each loaded song points back to the very Playlist instance that was passed in.
            Assert.All(reloader.Songs, song => Assert.Same(playlist, song.PlaylistReference));
        }

        [Fact]
        public void DeletedSongs_LeaveThePlaylist_OneByOneOrWithTheirCatalogSong()
        {
            var playlist = new Playlist { ID = 220 };
            var other = new Playlist { ID = 221 };
            // Song 205 is also in the other playlist, and the catalog delete below must remove it
            // from there too.
            Add(other, 205);
            List<PlaylistItem> songs = Add(playlist, 204, 205, 206).Songs;

            // As PlaylistFlow wires PlaylistItemPresenter.Out_DeletePlaylistItem.
            var deleter = new PlaylistItemDeleter();
            var reloader = new Reloader();
            deleter.In_PlaylistItem(playlist, songs[0]);
            // After deleting 204 the reload lists 205 and 206.
            reloader.Extractor.In_PlaylistPlaylistItem(playlist, songs[0]);
            Assert.Equal(new[] { 205, 206 }, reloader.CatalogItemIDs);

            // As CatalogItemDeleteFlow wires a confirmed catalog delete.
            deleter.In_CatalogItem(new CatalogItem { ID = 205 });
            // songs[1] only triggers the reload; the catalog delete has already removed 205 from
            // every playlist.
            reloader.Extractor.In_PlaylistPlaylistItem(playlist, songs[1]);
            Assert.Equal(new[] { 206 }, reloader.CatalogItemIDs);
            Assert.Empty(TestSupport.Rows("SELECT ID FROM T_PLAYLISTITEM WHERE PLAYLIST_ID = :p0", other.ID));
        }

        [Fact]
        public void MovedSongs_AreStoredInTheirNewOrder()
        {
            var playlist = new Playlist { ID = 230 };
            List<PlaylistItem> songs = Add(playlist, 207, 208, 209).Songs;
            songs.ForEach(song => song.CatalogItemReference = new CatalogItem { ID = song.CatalogItemID });

            // PlaylistItemMover reads the list box on the UI thread; its output for moving the
            // last song to the front goes through the parts in PlaylistFlow's order.
            var moved = new ObservableRangeCollection<PlaylistItem>(songs);
            // Moving songs[2] (209) before songs[0] (207) turns 207, 208, 209 into 209, 207, 208.
            moved.MoveRange(songs[0], new[] { songs[2] });
            var moveExtractor = new PlaylistExtractor();
            var moveDeleter = new PlaylistItemDeleter();
            // The extractor feeds the deleter, which clears the stored items before the saver
            // writes them again in their new order.
            moveExtractor.Out_Output += moveDeleter.In_Playlist;
            moveExtractor.In_PlaylistPlaylistItems(playlist, moved);
            new PlaylistItemSaver().In_PlaylistItems(playlist, moved);

            // Selecting the playlist again loads it.
            var reloader = new Reloader();
            // The loader is called directly here, without the extractor.
            reloader.Loader.In_Input(playlist);
            Assert.Equal(new[] { 209, 207, 208 }, reloader.CatalogItemIDs);
        }

        [Fact]
        public void PlaylistDrop_MovesOnlyPlaylistSongs_BeforeAnotherSongOrToTheFront()
        {
            var moves = new List<(List<PlaylistItem> Songs, PlaylistItem Before)>();
            var decider = new PlaylistItemDropDecider();
            decider.Out_MoveBeforeItem += (songs, before) => moves.Add((songs, before));
            PlaylistItem a = new PlaylistItem(), b = new PlaylistItem(), c = new PlaylistItem();
            var dragged = new List<PlaylistItem> { a, b };

            // Drop on c moves a and b before c; a drop on a target that is not a song gives a null
            // Before, meaning the front.
            decider.In_Input(dragged, c);
            decider.In_Input(dragged, "empty space");
            // Catalog items and a drop onto one of the dragged songs (b) raise nothing, so only
            // two moves are recorded.
            decider.In_Input(new List<CatalogItem> { new CatalogItem() }, c);
            decider.In_Input(dragged, b);

            Assert.Equal(2, moves.Count);
            Assert.Equal(dragged, moves[0].Songs);
            // The decider hands on a copy of the dragged list, not the list itself.
            Assert.NotSame(dragged, moves[0].Songs);
            Assert.Same(c, moves[0].Before);
            Assert.Null(moves[1].Before);
        }

        [Fact]
        public void WaitListDrop_MovesWaitListSongs_AndInsertsOtherSongsBeforeTheTarget()
        {
            var decider = new WaitListDropDecider();
            var seen = new List<object>();
            decider.Out_MoveBeforeItem += (items, before) => seen.Add(("move", items.Count, before));
            decider.Out_InsertFileInfos += (items, before) => seen.Add(("files", items.Count, before));
            decider.Out_InsertCatalogItems += (items, before) => seen.Add(("catalog", items.Count, before));
            decider.Out_InsertPlaylistItems += (items, before) => seen.Add(("playlist", items.Count, before));
            decider.Out_InsertHistoryItems += (items, before) => seen.Add(("history", items.Count, before));
            var target = new WaitListInfo(new SongInfo("/music/target.wav"));

            // Wait-list entries are moved, while other kinds of item are inserted before the
            // target.
            decider.In_Input(new List<WaitListInfo> { new WaitListInfo(new SongInfo("/music/moved.wav")) }, target);
            // A null target passes through as null for the file insert.
            decider.In_Input(new List<FileInfo> { new FileInfo("a.wav"), new FileInfo("b.wav") }, null);
            // A target that is not a WaitListInfo becomes null.
            decider.In_Input(new List<PlaylistItem> { new PlaylistItem() }, "no wait-list song");
            // A CatalogItem array, rather than a List, raises no event.
            decider.In_Input(new[] { new CatalogItem() }, target);

            Assert.Equal(new object[] { ("move", 1, target), ("files", 2, (WaitListInfo)null), ("playlist", 1, (WaitListInfo)null) }, seen);
        }
    }
}
