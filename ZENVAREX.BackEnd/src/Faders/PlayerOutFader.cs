using System;
using System.ComponentModel;
using System.Timers;
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.BackEnd.Caches;
using ZENVAREX.BackEnd.Helpers;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Enumerations;
using Un4seen.Bass;

namespace ZENVAREX.BackEnd.Faders
{
    /// <summary>
    /// Fades the current track out before its end.
    /// </summary>
    public class PlayerOutFader : IInitialize
    {
        #region Declarations

        public event Action Out_FadeOutStarted;

        private TrackInfoCache _TrackInfoCache = null;
        // The track whose play state and cue-out the fader follows.
        private TrackInfo _FollowedTrackInfo = null;

        private long _StartToFadeOutTimeInBytes;
        private long _FadeOutFinishedTimeInBytes;
        private BassWrapper _BassWrapper = null;
        private Timer _FadeOutTimer = null;
        private double _MinimumLengthForFade = 30;

        #endregion


        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="T:ZENVAREX.BackEnd.Faders.PlayerOutFader" /> class.
        /// </summary>
        public PlayerOutFader()
        {
            _FadeOutTimer = new Timer(50);
            _FadeOutTimer.Elapsed += FadeOutTimer_Elapsed;
        }

        #endregion


        #region Connectors

        #endregion


        #region Properties

        #endregion


        #region Methods

        public void In_TrackInfoCache(TrackInfoCache trackInfoCache)
        {
            _TrackInfoCache = trackInfoCache;
            // Fade-out times are recalculated each time the cached track changes.
            _TrackInfoCache.TrackInfoChanged += _TrackInfoCache_TrackInfoChanged;
        }

        private void _TrackInfoCache_TrackInfoChanged(TrackInfo trackInfo)
        {
            // The timer is stopped on a track change; it starts again only when CurrentPlayState
            // becomes Playing.
            _FadeOutTimer.Stop();
            CalculateFadeOutTimes();
            // The handler moves from the previous track to the new one.
            if (_FollowedTrackInfo != null)
                _FollowedTrackInfo.PropertyChanged -= TrackInfo_PropertyChanged;
            _FollowedTrackInfo = _TrackInfoCache.Value;
            if (trackInfo != null)
            {
                _TrackInfoCache.Value.PropertyChanged += TrackInfo_PropertyChanged;
            }
        }

        /// <summary>
        /// Gets called when AppConfig property changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AppConfig_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "PlayerCrossFadeTime" ||
                e.PropertyName == "PlayerCuePlay")
            {
                CalculateFadeOutTimes();
            }
        }

        /// <summary>
        /// Gets called when TrackInfo property changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TrackInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Playing starts the position polling and any other play state stops it; a change to
            // CueOut moves the fade points.
            if (e.PropertyName == "BassInfo.SongInfo.CueOut.InSeconds")
            {
                CalculateFadeOutTimes();
            }
            else if (e.PropertyName == "CurrentPlayState")
            {
                if (_TrackInfoCache.Value.CurrentPlayState == PlayStates.Playing)
                {
                    _FadeOutTimer.Start();
                }
                else
                {
                    _FadeOutTimer.Stop();
                }
            }
        }

        /// <summary>
        /// Calculates the fade out times.
        /// </summary>
        private void CalculateFadeOutTimes()
        {
            var trackInfo = _TrackInfoCache.Value;
            // With no valid track, the byte positions from the last calculation are kept.
            if (trackInfo != null && trackInfo.IsValid())
            {
                double startTimeInSeconds;
                // With cue play on and a nonzero CueOut, the fade ends at CueOut; otherwise it
                // ends at the track length.
                if (AppConfig.Instance.GetValueAsBoolean("PlayerCuePlay") && trackInfo.BassInfoInstance.SongInfoInstance.CueOut.InSeconds != 0)
                {
                    // Auto fade during CUEPLAY
                    startTimeInSeconds = trackInfo.BassInfoInstance.SongInfoInstance.CueOut.InSeconds - AppConfig.Instance.GetValueAsDouble("PlayerCrossFadeTime");
                    var fadeOutFinishedTimeInSeconds = trackInfo.BassInfoInstance.SongInfoInstance.CueOut.InSeconds;
                    _FadeOutFinishedTimeInBytes = _BassWrapper.GetBytes("OutFader.CalculateFadeOutTimes", trackInfo.BassInfoInstance.Stream, fadeOutFinishedTimeInSeconds);
                }
                else
                {
                    // Auto fade inside the track !!
                    startTimeInSeconds = trackInfo.BassInfoInstance.SongInfoInstance.Duration.InSeconds - AppConfig.Instance.GetValueAsDouble("PlayerCrossFadeTime");
                    _FadeOutFinishedTimeInBytes = trackInfo.BassInfoInstance.SongInfoInstance.Duration.InBytes;
                }

                // When the crossfade is as long as the track or longer, the start moves to the
                // track end, so only the end is reached.
                if (startTimeInSeconds <= 0)
                {
                    startTimeInSeconds = trackInfo.BassInfoInstance.SongInfoInstance.Duration.InSeconds;
                }
                _StartToFadeOutTimeInBytes = _BassWrapper.GetBytes("OutFader.CalculateFadeOutTimes", trackInfo.BassInfoInstance.Stream, startTimeInSeconds);
            }
        }


        /// <summary>
        /// Handles the Elapsed event of the FadeOutTimer control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Timers.ElapsedEventArgs" /> instance containing the event data.</param>
        private void FadeOutTimer_Elapsed(Object sender, ElapsedEventArgs e)
        {
            var trackInfo = _TrackInfoCache.Value;
            // Two stages: from NoFading the fade starts (with auto fade on), then from FadingOut the
            // end of the fade is waited for.
            if (trackInfo.CurrentFadingState == FadeStates.NoFading && trackInfo.CurrentPlayState == PlayStates.Playing && AppConfig.Instance.GetValueAsBoolean("PlayerAutoFade"))
            {
                var actualPositionInBytes = _BassWrapper.GetCurrentPositionInBytes("OutFader.FadeOutTimer_Elapsed", trackInfo.BassInfoInstance.Stream);
                if (actualPositionInBytes < _StartToFadeOutTimeInBytes)
                {
                    return;
                }

                // Tracks of 30 seconds or less skip the volume slide but still move to the next
                // stage and raise the event.
                if (trackInfo.BassInfoInstance.SongInfoInstance.Duration.InSeconds > _MinimumLengthForFade)
                {
                    long length = _FadeOutFinishedTimeInBytes - _BassWrapper.GetCurrentPositionInBytes("OutFader.FadeOutTimer_Elapsed", trackInfo.BassInfoInstance.Stream);
                    double seconds = _BassWrapper.GetSeconds("OutFader.FadeOutTimer_Elasped", trackInfo.BassInfoInstance.Stream, length);
                    // The seconds are turned into milliseconds before rounding; for example,
                    // 4.6 s gives 4600 ms.
                    int fadingTime = Convert.ToInt32(seconds * 1000);
                    _BassWrapper.SlideVolume("OutFader.FadeOutTimer_Elapsed", trackInfo.BassInfoInstance.Stream, 0f, fadingTime);
                }

                trackInfo.CurrentFadingState = FadeStates.FadingOut;
                Out_FadeOutStarted();
            }
            else if (trackInfo.CurrentFadingState == FadeStates.FadingOut && trackInfo.CurrentPlayState == PlayStates.Playing)
            {
                var actualPositionInBytes = _BassWrapper.GetCurrentPositionInBytes("OutFader.FadeOutTimer_Elapsed", trackInfo.BassInfoInstance.Stream);
                if (actualPositionInBytes < _FadeOutFinishedTimeInBytes)
                {
                    return;
                }

                _FadeOutTimer.Stop();
                var actualPositionInSeconds = _BassWrapper.GetSeconds("OutFader.FadeOutTime_Elapsed", trackInfo.BassInfoInstance.Stream, actualPositionInBytes);
                // If more than 2 s of the track are left when the fade ends, the track jumps to 1
                // s before its end so it finishes quickly.
                if (trackInfo.BassInfoInstance.SongInfoInstance.Duration.InSeconds - actualPositionInSeconds > 2)
                {
                    var timeToSet = trackInfo.BassInfoInstance.SongInfoInstance.Duration.InSeconds - 1D;
                    _BassWrapper.SetPosition("OutFader.FadeOutTimer_Elapsed", trackInfo.BassInfoInstance.Stream, timeToSet);
                }

                // The state returns to ready; the timer stays stopped until the play state changes
                // again.
                trackInfo.CurrentFadingState = FadeStates.NoFading;
            }
        }
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <param name="args">The args.</param>
        public void Initialize(object args)
        {
            _BassWrapper = new BassWrapper();
            AppConfig.Instance.PropertyChanged += AppConfig_PropertyChanged;
        }
        #endregion
    }
}
