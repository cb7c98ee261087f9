/*
 * Drives a play/pause button and a stop button from the play and fade state of the track in a
 * TrackInfoCache, and on click raises Out_ChangePlayState with Play, Pause or Stop plus the
 * cache's current track. The buttons come from Options or PlayStateControls, and Initialize then
 * loads the icons, so binding must happen first. Each cache change drops the PropertyChanged
 * subscription of the previously followed track and subscribes to the new one if it is valid. The
 * button's content doubles as state: the click handler compares it with _PauseImage to choose
 * between Pause and Play.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.BackEnd.Caches;
using ZENVAREX.Contracts.Controls;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Enumerations;
using ZENVAREX.Contracts.Util;

namespace ZENVAREX.BackEnd.Presenters
{
    public class PlayStatePresenter : IInitialize
    {
        #region fields
        private Button _PlayPauseButton;
        private Button _StopButton;

        /// <summary>
        /// Icons are kept in fields so the click handler can tell the current mode by comparing the
        /// button's content with them.
        /// </summary>
        private Image _PlayImage;
        private Image _PauseImage;

        private TrackInfoCache _TrackInfoCache = null;
        // The track whose state changes the buttons follow.
        private TrackInfo _FollowedTrackInfo = null;
        #endregion  // fields

        #region properties
        public event Action<PlayCommands, TrackInfo> Out_ChangePlayState;
        #endregion

        #region Options
        public void Options(PlayStateOptions options)
        {
            _PlayPauseButton = options.PlayPauseButton;
            _StopButton = options.StopButton;

            _PlayPauseButton.Click += PlayPauseButton_Click;
            _StopButton.Click += StopButton_Click;
        }
        #endregion

        #region button events
        private void PlayPauseButton_Click(object sender, RoutedEventArgs e)
        {
            // Content is typed object, so == is a reference comparison with the cached pause icon.
            if (_PlayPauseButton.Content == _PauseImage)
                Out_ChangePlayState(PlayCommands.Pause, _TrackInfoCache.Value);
            else
                Out_ChangePlayState(PlayCommands.Play, _TrackInfoCache.Value);
        }
        private void StopButton_Click(object sender, RoutedEventArgs e)
        {
            Out_ChangePlayState(PlayCommands.Stop, _TrackInfoCache.Value);
        }
        #endregion  // button events

        #region
        public void In_TrackInfoCache(TrackInfoCache trackInfoCache)
        {
            _TrackInfoCache = trackInfoCache;
            _TrackInfoCache.TrackInfoChanged += _TrackInfoCache_TrackInfoChanged;
        }

        void _TrackInfoCache_TrackInfoChanged(TrackInfo trackInfo)
        {
            if (_PlayPauseButton.CheckAccess())
            {
                // The previous track is unsubscribed first, so a replaced track can no longer
                // change these buttons.
                if (_FollowedTrackInfo != null)
                    _FollowedTrackInfo.PropertyChanged -= CurrentTrackInfo_PropertyChanged;
                _FollowedTrackInfo = null;
                // A null or invalid track disables both buttons and leaves no track followed.
                if (trackInfo == null)
                    NoNormalTrackInfoReceived();
                else if (!trackInfo.IsValid())
                    NoNormalTrackInfoReceived();
                else
                    NormalTrackInfoReceived(trackInfo);
            }
            else
            {
                _PlayPauseButton.Dispatcher.Invoke(new System.Action<TrackInfo>(_TrackInfoCache_TrackInfoChanged), trackInfo);
            }
        }

        private void NoNormalTrackInfoReceived()
        {
            _PlayPauseButton.IsEnabled = false;
            _StopButton.IsEnabled = false;
        }

        private void NormalTrackInfoReceived(TrackInfo trackInfo)
        {
            _PlayPauseButton.IsEnabled = true;
            // A newly received valid track starts in a ready state: play icon, play enabled, stop
            // disabled.
            _PlayPauseButton.Content = _PlayImage;
            _StopButton.IsEnabled = false;

            // react to Fading- and Playstate changes
            _FollowedTrackInfo = _TrackInfoCache.Value;
            // Subscribes to the cache's current value rather than to the notification's argument.
            _FollowedTrackInfo.PropertyChanged +=CurrentTrackInfo_PropertyChanged;
        }

        private void CurrentTrackInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_PlayPauseButton.CheckAccess())
            {
                if (e.PropertyName == "CurrentPlayState")
                {
                    // State is read from the cache's value, not from sender. Stopped disables both
                    // buttons. Stalled enables both with the play icon. Ended and Paused allow
                    // only play. Playing shows the pause icon.
                    switch (_TrackInfoCache.Value.CurrentPlayState)
                    {
                        case PlayStates.Stopped:
                            _PlayPauseButton.IsEnabled = false;
                            _PlayPauseButton.Content = _PlayImage;
                            _StopButton.IsEnabled = false;
                            break;

                        case PlayStates.Playing:
                            // While a fade runs, the pause icon is shown but both buttons stay
                            // disabled, so no command can be issued until the fade ends.
                            if (_TrackInfoCache.Value.CurrentFadingState == FadeStates.NoFading)
                            {
                                _PlayPauseButton.IsEnabled = true;
                                _PlayPauseButton.Content = _PauseImage;
                                _StopButton.IsEnabled = true;
                            }
                            else
                            {
                                _PlayPauseButton.IsEnabled = false;
                                _PlayPauseButton.Content = _PauseImage;
                                _StopButton.IsEnabled = false;
                            }
                            break;

                        case PlayStates.Stalled:
                            _PlayPauseButton.IsEnabled = true;
                            _PlayPauseButton.Content = _PlayImage;
                            _StopButton.IsEnabled = true;
                            break;

                        case PlayStates.Ended:
                            _PlayPauseButton.IsEnabled = true;
                            _PlayPauseButton.Content = _PlayImage;
                            _StopButton.IsEnabled = false;
                            break;

                        case PlayStates.Paused:
                            _PlayPauseButton.IsEnabled = true;
                            _PlayPauseButton.Content = _PlayImage;
                            _StopButton.IsEnabled = false;
                            break;
                    }
                }
                else if (e.PropertyName == "CurrentFadingState")
                {
                    switch (_TrackInfoCache.Value.CurrentFadingState)
                    {
                        // Both fade directions lock the buttons and leave their content unchanged.
                        case FadeStates.FadingOut:
                            _PlayPauseButton.IsEnabled = false;
                            _StopButton.IsEnabled = false;
                            break;

                        case FadeStates.FadingIn:
                            _PlayPauseButton.IsEnabled = false;
                            _StopButton.IsEnabled = false;
                            break;

                        case FadeStates.NoFading:
                            // When a fade ends, the buttons are re-enabled only if the track is
                            // still playing. Otherwise the settings from the last CurrentPlayState
                            // change stay.
                            if (_TrackInfoCache.Value.CurrentPlayState == PlayStates.Playing)
                            {
                                _PlayPauseButton.IsEnabled = true;
                                _StopButton.IsEnabled = true;
                            }
                            break;
                    }
                }

            }
            else
                _PlayPauseButton.Dispatcher.Invoke(new System.Action<object, PropertyChangedEventArgs>(CurrentTrackInfo_PropertyChanged), sender, e);
        }


        #endregion  // In_TrackInfo

        #region initialize
        /// <summary>
        /// Binds the two buttons from explicit arguments, as Options does from an options object.
        /// Each call adds another pair of click subscriptions, so one click would then raise the
        /// event once per subscription.
        /// </summary>
        public void PlayStateControls(Button playPauseButton, Button stopButton)
        {
            _PlayPauseButton = playPauseButton;
            _StopButton = stopButton;

            _PlayPauseButton.Click += PlayPauseButton_Click;
            _StopButton.Click += StopButton_Click;
        }
        #endregion
        #region IInitialize
        /// <summary>
        /// args is ignored. The buttons must already be bound, because SetButtonImages writes to
        /// them.
        /// </summary>
        public void Initialize(Object args)
        {
            SetButtonImages();
            AppConfig.Instance.PropertyChanged += AppConfig_PropertyChanged;
        }

        private void AppConfig_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "BitmapImages")
                SetButtonImages();
        }

        /// <summary>
        /// Also resets the play/pause content to the play icon whatever the current state. For
        /// example, a bitmap reload during playback swaps the pause icon for play, and the next
        /// click then sends Play.
        /// </summary>
        private void SetButtonImages()
        {
            _StopButton.Content = BitmapImageEx.GetBitmapImage("Stop", 16, 16);
            _PlayImage = BitmapImageEx.GetBitmapImage("Play", 16, 16);
            _PlayPauseButton.Content = _PlayImage;
            _PauseImage = BitmapImageEx.GetBitmapImage("Pause", 16, 16);
        }
        #endregion
   }
}
