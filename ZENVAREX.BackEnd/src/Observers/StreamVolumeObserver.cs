using System;
using System.Threading;
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.BackEnd.Caches;
using ZENVAREX.Contracts.DataTypes;
using Un4seen.Bass;

namespace ZENVAREX.BackEnd.Observers
{
    /// <summary>
    /// Reports the current track's stream volume in percent whenever it changes (slider, fades)
    /// and keeps it in TrackInfo.CurrentStreamVolume, which the monitor hands on to its next song.
    /// </summary>
    public class StreamVolumeObserver : IInitialize
    {
        #region Declarations

        public event Action<int> Out_StreamVolumeInfo;

        private TrackInfoCache _TrackInfoCache = null;
        private Timer _StreamVolumeTimer = null;
        private TrackInfo _LastTrack = null;
        private int _LastPercent = -1;

        #endregion

        #region Methods

        public void In_TrackInfoCache(TrackInfoCache trackInfoCache)
        {
            _TrackInfoCache = trackInfoCache;
            // Read at once, so the volume is kept even if the next track follows before a tick.
            _TrackInfoCache.TrackInfoChanged += trackInfo => ReadStreamVolume(trackInfo);
        }

        /// <summary>
        /// Returns false when the track has no live stream.
        /// </summary>
        private bool ReadStreamVolume(TrackInfo trackInfo)
        {
            float volume = 0f;
            if (trackInfo == null || !trackInfo.IsValid() || !Bass.BASS_ChannelGetAttribute(trackInfo.BassInfoInstance.Stream, BASSAttribute.BASS_ATTRIB_VOL, ref volume))
                return false;
            trackInfo.CurrentStreamVolume = volume;
            return true;
        }

        /// <summary>
        /// Runs on a thread-pool thread.
        /// </summary>
        private void StreamVolumeTimerElapsed(object state)
        {
            if (_TrackInfoCache == null) return;
            TrackInfo trackInfo = _TrackInfoCache.Value;
            if (!ReadStreamVolume(trackInfo)) return;
            int percent = (int)Math.Round(trackInfo.CurrentStreamVolume * 100);
            if (trackInfo != _LastTrack || percent != _LastPercent)
            {
                _LastTrack = trackInfo;
                _LastPercent = percent;
                Out_StreamVolumeInfo(percent);
            }
        }

        public void Initialize(object args)
        {
            // The timer has to stay referenced by this field to keep running.
            _StreamVolumeTimer = new Timer(StreamVolumeTimerElapsed, null, 100, 100);
        }

        #endregion
    }
}
