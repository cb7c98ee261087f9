using System;
using System.Collections.Specialized;
using ZENVAREX.Contracts.Collections;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.BackEnd.Managers
{
    /// <summary>
    /// Feeds one deck with songs. A dropped song goes on at once; when the deck is empty or its
    /// track ended, the next wait-list entry no deck has loaded follows. Both decks share the wait
    /// list and mark the entry they hold with LoadedOnPlayer, which hides it in the wait list view.
    /// </summary>
    public class PlayerSongManager
    {
        #region fields

        private ObservableRangeCollection<WaitListInfo> _WaitListItems = null;

        /// <summary>
        /// The wait-list entry this deck holds; null for a dropped song from elsewhere.
        /// </summary>
        private WaitListInfo _CurrentItem = null;

        /// <summary>
        /// Set while the deck has no song to play, so the next entry added to the wait list is
        /// taken at once.
        /// </summary>
        private bool _NeedsSong = true;

        #endregion fields

        #region event-handler

        /// <summary>
        /// The same collection instance goes to both decks.
        /// </summary>
        public void In_WaitListItems(ObservableRangeCollection<WaitListInfo> waitListItems)
        {
            _WaitListItems = waitListItems;
            _WaitListItems.CollectionChanged += WaitListItems_CollectionChanged;
            if (_NeedsSong) LoadNextSong();
        }

        /// <summary>
        /// A dropped song replaces the deck's song; a wait-list entry held until now goes back to
        /// the wait list, and a dropped wait-list entry is held instead.
        /// </summary>
        public void In_SongInfo(SongInfo songInfo)
        {
            _NeedsSong = false;
            WaitListInfo droppedItem = null;
            if (_WaitListItems != null)
                lock (_WaitListItems)
                {
                    if (_CurrentItem != null) _CurrentItem.LoadedOnPlayer = false;
                    foreach (WaitListInfo item in _WaitListItems)
                        if (item.Song == songInfo && !item.LoadedOnPlayer)
                        {
                            droppedItem = item;
                            droppedItem.LoadedOnPlayer = true;
                            break;
                        }
                }
            _CurrentItem = droppedItem;
            Out_SongInfo(songInfo);
        }

        /// <summary>
        /// The played entry leaves the wait list (or goes back to its end when the wait list is
        /// replayed), and the next song follows.
        /// </summary>
        public void In_TrackEnded(TrackInfo trackInfo)
        {
            WaitListInfo playedItem = _CurrentItem;
            _CurrentItem = null;
            if (playedItem != null)
            {
                lock (_WaitListItems)
                {
                    _WaitListItems.Remove(playedItem);
                    playedItem.LoadedOnPlayer = false;
                    if (AppConfig.Instance.GetValueAsBoolean("ReplayWaitList")) _WaitListItems.Add(playedItem);
                }
            }
            _NeedsSong = true;
            LoadNextSong();
        }

        private void WaitListItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_NeedsSong) LoadNextSong();
        }

        /// <summary>
        /// Takes the first entry no deck holds; the lock keeps both decks from taking the same one.
        /// </summary>
        private void LoadNextSong()
        {
            if (_WaitListItems == null) return;
            WaitListInfo nextItem = null;
            lock (_WaitListItems)
            {
                foreach (WaitListInfo item in _WaitListItems)
                    if (!item.LoadedOnPlayer)
                    {
                        nextItem = item;
                        nextItem.LoadedOnPlayer = true;
                        break;
                    }
                if (nextItem == null) return;
                _NeedsSong = false;
                _CurrentItem = nextItem;
            }
            Out_SongInfo(nextItem.Song);
        }

        #endregion event-handler

        #region event

        public event Action<SongInfo> Out_SongInfo;

        #endregion event
    }
}
