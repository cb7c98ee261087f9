/*
 * Keeps one wait list collection shared by every instance and edits it in place. In_WaitListItems
 * stores the collection, so it must be called before any other method; until then the field is
 * null, and lock on null throws ArgumentNullException. Each other method locks on the collection
 * while it appends, inserts, moves or removes entries or copies cue and gain values into them,
 * which keeps changes from different threads in order.
 */
using System.Collections.Generic;

using ZENVAREX.Contracts.Collections;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.BackEnd.Caches
{
    public class WaitListCache
    {
        #region Private Fields

        /// <summary>
        /// Static, so every WaitListCache instance reads and changes this same collection.
        /// </summary>
        static private ObservableRangeCollection<WaitListInfo> _WaitListItems = null;

        #endregion Private Fields

        #region Public Methods

        public void In_WaitListItems(ObservableRangeCollection<WaitListInfo> waitListItems)
        {
            _WaitListItems = waitListItems;
        }

        public void In_AppendToWaitList(IEnumerable<WaitListInfo> items)
        {
            lock (_WaitListItems) { _WaitListItems.AddRange(items); }
        }

        public void In_InsertBeforeItem(IEnumerable<WaitListInfo> waitListInfos, WaitListInfo beforeItem)
        {
            lock (_WaitListItems)
            {
                // A missing or null item gives -1, which appends at the end.
                int index = (beforeItem == null ? -1 : _WaitListItems.IndexOf(beforeItem));

                // The new items go in front of beforeItem, taking its index, so beforeItem ends up
                // after the last of them.
                if (index >= 0) _WaitListItems.InsertRange(index, waitListInfos);
                else _WaitListItems.AddRange(waitListInfos);
            }
        }

        public void In_MoveBeforeItem(IEnumerable<WaitListInfo> waitListInfos, WaitListInfo beforeItem)
        {
            lock (_WaitListItems)
            {
                // Unlike In_InsertBeforeItem, a null beforeItem here passes index 0 to MoveRange
                // instead of sending the items to the end.
                if(beforeItem == null) _WaitListItems.MoveRange(0, waitListInfos);
                else _WaitListItems.MoveRange(beforeItem, waitListInfos);
            }
        }

        public void In_RemoveSongInfo(SongInfo songInfo)
        {
            var lPathFileName = songInfo.PathFileName;
            // Matches are collected first and removed after the loop, because removing inside the
            // foreach would change the collection while it is being enumerated.
            var lToRemove = new List<WaitListInfo>();

            lock (_WaitListItems)
            {
                foreach (var lItem in _WaitListItems)
                {
                    // This comparison is exact and case-sensitive, unlike the upper-cased match in
                    // In_TrackInfo.
                    if (lItem.Song.PathFileName == lPathFileName) lToRemove.Add(lItem);
                }
                _WaitListItems.RemoveRange(lToRemove);
            }
        }

        public void In_TrackInfo(TrackInfo trackInfo)
        {

            // Both sides are upper-cased, so "C:\Music\A.mp3" matches "c:\music\a.mp3". Every
            // matching entry is updated, not only the first.
            var pathFileName = trackInfo.BassInfoInstance.SongInfoInstance.PathFileName.ToUpper();

            lock (_WaitListItems)
            {
                foreach (var item in _WaitListItems)
                {
                    if (item.Song.PathFileName.ToUpper() == pathFileName)
                    {
                        item.Song.CueIn.InBytes = trackInfo.BassInfoInstance.SongInfoInstance.CueIn.InBytes;
                        item.Song.CueIn.InSeconds = trackInfo.BassInfoInstance.SongInfoInstance.CueIn.InSeconds;

                        item.Song.CueOut.InBytes = trackInfo.BassInfoInstance.SongInfoInstance.CueOut.InBytes;
                        item.Song.CueOut.InSeconds = trackInfo.BassInfoInstance.SongInfoInstance.CueOut.InSeconds;

                        item.Song.GainFactor = trackInfo.BassInfoInstance.SongInfoInstance.GainFactor;
                    }
                }
            }
        }
        #endregion Public Methods
    }
}
