using System;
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
    /// Fades the current track in.
    /// </summary>
    public class PlayerInFader : IInitialize
    {
        #region Declarations

        private TrackInfoCache _TrackInfoCache;
        private BassWrapper _BassWrapper = null;
        private Timer _FadeInTimer = null;
        /// <summary>
        /// Tracks of 30 seconds or less are started without a fade-in.
        /// </summary>
        private double _MinimumLengthForFade = 30;

        public event Action<PlayCommands, TrackInfo> Out_ChangePlayState;

        #endregion


        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="T:ZENVAREX.BackEnd.Faders.PlayerInFader" /> class.
        /// </summary>
        public PlayerInFader()
        {
            _FadeInTimer = new Timer(50);
            _FadeInTimer.Elapsed += FadeInTimer_Elapsed;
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
        }

        /// <summary>
        /// Ins the start to fade in.
        /// </summary>
        public void In_StartToFadeIn()
        {
            var trackInfo = _TrackInfoCache.Value;
            if (trackInfo != null && trackInfo.BassInfoInstance.Stream != 0)
            {
                // Only a track that is ready and not yet faded in is handled, so repeated calls do
                // not restart the fade.
                if (trackInfo.CurrentFadingState == FadeStates.NoFading && !trackInfo.FadeInDone)
                {
                    if (trackInfo.BassInfoInstance.SongInfoInstance.Duration.InSeconds > _MinimumLengthForFade)
                    {
                        trackInfo.CurrentFadingState = FadeStates.FadingIn;
                        // The fade-in counts as finished after the crossfade time; for example, a
                        // value of 5 gives 5000 ms, as long as the volume slide lasts.
                        _FadeInTimer.Interval = AppConfig.Instance.GetValueAsDouble("PlayerCrossFadeTime") * 1000;
                        _FadeInTimer.Start();
                    }
                    else
                    {
                        // Short tracks are marked as faded in straight away; both branches then
                        // send the Play command.
                        trackInfo.CurrentFadingState = FadeStates.NoFading;
                        trackInfo.FadeInDone = true;
                    }

                    Out_ChangePlayState(PlayCommands.Play, trackInfo);
                }
            }
        }

        /// <summary>
        /// Handles the Elapsed event of the FadeInTimer control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Timers.ElapsedEventArgs" /> instance containing the event data.</param>
        private void FadeInTimer_Elapsed(Object sender, ElapsedEventArgs e)
        {
            // This is a one-shot timer: it is stopped and the track goes back to
            // NoFading with FadeInDone set.
            _FadeInTimer.Stop();
            _TrackInfoCache.Value.CurrentFadingState = FadeStates.NoFading;
            _TrackInfoCache.Value.FadeInDone = true;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <param name="args">The args.</param>
        public void Initialize(object args)
        {
            _BassWrapper = new BassWrapper();
        }
        #endregion
    }
}
