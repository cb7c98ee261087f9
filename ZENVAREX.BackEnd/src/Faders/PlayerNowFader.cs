using System;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Enumerations;
using Un4seen.Bass;

namespace ZENVAREX.BackEnd.Faders
{
    /// <summary>
    /// Fades the current track out immediately.
    /// </summary>
    public class PlayerNowFader
    {
        #region Declarations

        public event Action Out_FadeOutStarted;

        private TrackInfo _CurrentTrackInfo = null;
        private SYNCPROC _FadeNowFinishedSync = null;
        #endregion


        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="T:ZENVAREX.BackEnd.Faders.PlayerNowFader" /> class.
        /// </summary>
        public PlayerNowFader()
        {
            // The delegate is kept in a field so BASS can still call it later; a delegate created
            // only as a local could be collected first.
            _FadeNowFinishedSync = new SYNCPROC(_FadeNowFinishedElapsed);
        }

        #endregion


        #region Connectors

        #endregion


        #region Properties

        #endregion


        #region Methods

        public void In_FadeNow(TrackInfo trackInfo)
        {
            // A fade that is already running, or a track that is not ready, is ignored.
            if (trackInfo.CurrentFadingState != FadeStates.NoFading)
            {
                return;
            }

            _CurrentTrackInfo = trackInfo;
            BASSActive bassActive = Bass.BASS_ChannelIsActive(trackInfo.BassInfoInstance.Stream);
            if (bassActive == BASSActive.BASS_ACTIVE_PLAYING)
            {
                // The crossfade time in seconds is converted to milliseconds for the volume slide;
                // for example, 2.5 becomes 2500.
                int fadeTime = Convert.ToInt32(AppConfig.Instance.GetValueAsDouble("PlayerCrossFadeTime") * 1000);
                Bass.BASS_ChannelSlideAttribute(trackInfo.BassInfoInstance.Stream, BASSAttribute.BASS_ATTRIB_VOL, 0f, fadeTime);
                // FadingOut marks the fade-out as running, so the out fader and later calls
                // skip this track.
                trackInfo.CurrentFadingState = FadeStates.FadingOut;
                Out_FadeOutStarted();

                long actualPositionInBytes = Bass.BASS_ChannelGetPosition(trackInfo.BassInfoInstance.Stream);
                double actualPositionInSeconds = Bass.BASS_ChannelBytes2Seconds(trackInfo.BassInfoInstance.Stream, actualPositionInBytes);
                // The sync fires 0.5 s after the fade should end; for example, position 60 s with
                // a 3 s crossfade gives 63.5 s.
                double timeSync = actualPositionInSeconds + AppConfig.Instance.GetValueAsDouble("PlayerCrossFadeTime") + 0.5;
                long timeSyncInBytes = Bass.BASS_ChannelSeconds2Bytes(trackInfo.BassInfoInstance.Stream, timeSync);

                int syncHandle = Bass.BASS_ChannelSetSync(trackInfo.BassInfoInstance.Stream, BASSSync.BASS_SYNC_POS, timeSyncInBytes, _FadeNowFinishedSync, IntPtr.Zero);
                // A zero handle means the sync was not set; the error code is logged.
                if (syncHandle == 0)
                {
                    BASSError bassError = Bass.BASS_ErrorGetCode();
                    if (bassError != BASSError.BASS_OK)
                    {
                        AppConfig.Instance.MessageLogger.LogError("BassError: '{0}'", bassError.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// This runs on a BASS thread. The track ends where PlayerOutFader ends its fade: at CueOut
        /// with cue play on and a nonzero CueOut, otherwise at the track's end. If more than 1 s
        /// remains before that point, it jumps to 10 bytes before it.
        /// </summary>
        private void _FadeNowFinishedElapsed(int handle, int channel, int data, IntPtr user)
        {
            if (_CurrentTrackInfo.BassInfoInstance.Stream != channel)
            {
                // A sync of a stream other than the one last passed to In_FadeNow belongs to a
                // track this fader no longer handles; an exception here would end the process.
                return;
            }

            if (_CurrentTrackInfo.CurrentFadingState == FadeStates.FadingOut)
            {
                long actualPositionInBytes = Bass.BASS_ChannelGetPosition(_CurrentTrackInfo.BassInfoInstance.Stream);
                double actualPositionInSeconds = Bass.BASS_ChannelBytes2Seconds(_CurrentTrackInfo.BassInfoInstance.Stream, actualPositionInBytes);
                SongInfo songInfo = _CurrentTrackInfo.BassInfoInstance.SongInfoInstance;
                var end = AppConfig.Instance.GetValueAsBoolean("PlayerCuePlay") && songInfo.CueOut.InSeconds != 0 ? songInfo.CueOut : songInfo.Duration;
                double timeDiff = end.InSeconds - actualPositionInSeconds;
                if (timeDiff > 1)
                {
                    Bass.BASS_ChannelSetPosition(_CurrentTrackInfo.BassInfoInstance.Stream, end.InBytes - 10);
                }
            }
        }
        #endregion
    }
}
