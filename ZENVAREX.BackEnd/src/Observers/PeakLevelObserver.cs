/*
 * Every 30 ms after a 500 ms delay, a thread-pool timer made in Initialize reads the level of the
 * stream in the track cache set by In_TrackInfoCache. While that stream is playing, its packed
 * level is split into left and right values. Out_PeakInfo is raised only when this pair differs
 * from the last one sent. Ticks do nothing until the cache and its current track with BASS info
 * are present.
 */
using System;
using System.Threading;
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.BackEnd.Caches;
using ZENVAREX.Contracts.DataTypes;
using Un4seen.Bass;

namespace ZENVAREX.BackEnd.Observers
{
    /// <summary>
    /// Reports the peak levels of the current track.
    /// </summary>
    public class PeakLevelObserver : IInitialize
    {
        #region Declarations

        /// <summary>
        /// Raised with (left, right); both are 0 when the stream handle is 0 or the stream is not
        /// playing.
        /// </summary>
        public event Action<int, int> Out_PeakInfo;

        private TrackInfoCache _TrackInfoCache = null;
        private Timer _PeakLevelTimer = null;
        /// <summary>
        /// Start at 0, so ticks that read silence before any sound send nothing.
        /// </summary>
        private int _LastLeftPeakVolume = 0;
        private int _LastRightPeakVolume = 0;

        #endregion


        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="T:ZENVAREX.BackEnd.Observers.PeakLevelObserver" /> class.
        /// </summary>
        public PeakLevelObserver()
        {
        }

        #endregion


        #region Connectors

        #endregion


        #region Properties

        #endregion


        #region Methods

        private void PeakLevelTimerElapsed(object state)
        {
            if (_TrackInfoCache == null || _TrackInfoCache.Value == null || _TrackInfoCache.Value.BassInfoInstance == null)
            {
                return;
            }

            // A stopped or paused stream keeps these zeros, so silence is reported once and then
            // not repeated.
            int leftVolume = 0;
            int rightVolume = 0;
            if(_TrackInfoCache.Value.BassInfoInstance.Stream != 0)
            {
                if(Bass.BASS_ChannelIsActive(_TrackInfoCache.Value.BassInfoInstance.Stream) == BASSActive.BASS_ACTIVE_PLAYING)
                {
                    var level = Bass.BASS_ChannelGetLevel(_TrackInfoCache.Value.BassInfoInstance.Stream);
                    // The packed level holds the left channel in the low 16 bits and the right
                    // channel in the high 16 bits.
                    leftVolume = Utils.LowWord32(level);
                    rightVolume = Utils.HighWord32(level);
                }
            }

            if (_LastLeftPeakVolume != leftVolume || _LastRightPeakVolume != rightVolume)
            {
                _LastLeftPeakVolume = leftVolume;
                _LastRightPeakVolume = rightVolume;
                Out_PeakInfo(leftVolume, rightVolume);
            }
        }

        public void In_TrackInfoCache(TrackInfoCache trackInfoCache)
        {
            _TrackInfoCache = trackInfoCache;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <param name="args">The args.</param>
        public void Initialize(object args)
        {
            // The first tick comes after 500 ms, then one every 30 ms on thread-pool threads.
            _PeakLevelTimer = new Timer(PeakLevelTimerElapsed, null, 500, 30);
        }
        #endregion
    }
}
