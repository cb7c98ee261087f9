using System;
using ZENVAREX.BackEnd.Caches;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.BackEnd.Triggers
{
    /// <summary>
    /// Passes on each track the cache gets (null, when the deck is cleared, too).
    /// </summary>
    public class TrackInfoChangedTrigger
    {
        #region event-handler

        public void In_TrackInfoCache(TrackInfoCache trackInfoCache)
        {
            trackInfoCache.TrackInfoChanged += trackInfo => Out_TrackInfo(trackInfo);
        }

        #endregion event-handler

        #region event

        public event Action<TrackInfo> Out_TrackInfo;

        #endregion event
    }
}
