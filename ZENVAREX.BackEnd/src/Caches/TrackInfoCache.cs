using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.Contracts.DataTypes;
using System;

namespace ZENVAREX.BackEnd.Caches
{
    /// <summary>
    /// Holds the current track of one player. Configure hands the cache itself to the consumers
    /// wired to Out_TrackInfoCache, and they follow its TrackInfoChanged event.
    /// </summary>
    public class TrackInfoCache : IConfigure
    {
        /// <summary>
        /// The current track; null until the first one arrives.
        /// </summary>
        public TrackInfo Value { get; private set; }

        public event Action<TrackInfo> TrackInfoChanged = delegate { };

        public event Action<TrackInfoCache> Out_TrackInfoCache = delegate { };

        public void In_TrackInfo(TrackInfo trackInfo)
        {
            Value = trackInfo;
            TrackInfoChanged(trackInfo);
        }

        public void Configure(object arg)
        {
            Out_TrackInfoCache(this);
        }
    }
}
