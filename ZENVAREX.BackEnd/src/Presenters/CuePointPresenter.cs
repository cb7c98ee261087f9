/*
 * Connects three cue-point buttons on the monitor controls to outgoing events that carry the
 * current track info. Controls must supply the MonitorOptions before Initialize wires the click
 * handlers and the button image. In_TrackInfoCache must supply the cache before any click, because
 * every handler reads the cache's current Value. Each TrackInfoChanged notification from the cache
 * enables or disables all three buttons together, moving to the UI thread first when needed.
 */
using System;
using System.ComponentModel;
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.BackEnd.Caches;
using ZENVAREX.Contracts.Controls;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Util;

namespace ZENVAREX.BackEnd.Presenters
{
    public class CuePointPresenter : IInitialize
    {
        #region Members

        /// <summary>
        /// Set by In_TrackInfoCache; the click handlers read its Value at click time, so they send
        /// whichever track the cache holds at that moment.
        /// </summary>
        private TrackInfoCache _TrackInfoCache = null;
        // From Controls
        private MonitorOptions _MonitorControls;
        #endregion


        #region Controls
        /// <summary>
        /// The DataContainer get in from View
        /// </summary>
        /// <param name="monitorControls"></param>
        public void Controls(MonitorOptions monitorControls)
        {
            // Only stored here; Initialize reads these buttons, so this call has to come first.
            _MonitorControls = monitorControls;
        }

        #endregion

        #region Events

        private void SetCueInButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Out_SetCueIn(_TrackInfoCache.Value);
        }


        private void SetCueOutButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Out_SetCueOut(_TrackInfoCache.Value);
        }


        private void buttonJumpToCueIn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Reads the cue-in position in seconds from the current track's song info and asks for
            // playback to move there; for a cue-in of 12.5 the event carries 12.5 together with
            // the same TrackInfo.
            Out_ChangeElapsedSeconds(_TrackInfoCache.Value.BassInfoInstance.SongInfoInstance.CueIn.InSeconds, _TrackInfoCache.Value);
        }

        #endregion

        #region From Caches

        public void In_TrackInfoCache(TrackInfoCache trackInfoCache)
        {
            _TrackInfoCache = trackInfoCache;
            // After this subscription each later track change updates the enabled state of the
            // buttons.
            _TrackInfoCache.TrackInfoChanged +=_TrackInfoCache_TrackInfoChanged;
        }

        private void _TrackInfoCache_TrackInfoChanged(TrackInfo trackInfo)
        {
            // CheckAccess is false when the cache raises the event off the UI thread; the else
            // branch then re-runs this same method synchronously through the button's Dispatcher,
            // so the enable logic below runs on the UI thread.
            if (_MonitorControls.SetCueInPointButton.CheckAccess())
            {
                // A missing track or one that fails IsValid disables all three buttons, so no cue
                // can be set or jumped to without a usable track.
                if (trackInfo == null || !trackInfo.IsValid())
                {
                    _MonitorControls.SetCueInPointButton.IsEnabled = false;
                    _MonitorControls.SetCueOutPointButton.IsEnabled = false;
                    _MonitorControls.JumpToCueInPointButton.IsEnabled = false;
                }
                else
                {
                    _MonitorControls.SetCueInPointButton.IsEnabled = true;
                    _MonitorControls.SetCueOutPointButton.IsEnabled = true;
                    _MonitorControls.JumpToCueInPointButton.IsEnabled = true;
                }
            }
            else
                _MonitorControls.SetCueInPointButton.Dispatcher.Invoke(
                    new Action<TrackInfo>(_TrackInfoCache_TrackInfoChanged), trackInfo);
        }

        #endregion

        #region Interface to CommonControl

        /// <summary>
        /// Set Cue In
        /// </summary>
        public event Action<TrackInfo> Out_SetCueIn;

        /// <summary>
        /// Set Cue Out
        /// </summary>
        public event Action<TrackInfo> Out_SetCueOut;

        /// <summary>
        /// Change the elapsed seconds
        /// </summary>
        public event Action<double, TrackInfo> Out_ChangeElapsedSeconds;

        #endregion

        #region Implementation of IInitialize

        public void Initialize(object args)
        {
            // Draws the jump button's image now; later reloads come from
            // AppConfig_PropertyChanged.
            SetButtonImages();

            // Appconfig event registrieren
            AppConfig.Instance.PropertyChanged += AppConfig_PropertyChanged;

            _MonitorControls.SetCueInPointButton.Click += SetCueInButton_Click;

            _MonitorControls.SetCueOutPointButton.Click += SetCueOutButton_Click;

            _MonitorControls.JumpToCueInPointButton.Click += buttonJumpToCueIn_Click;
        }

        private void AppConfig_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of the BitmapImages setting reloads the image; other AppConfig
            // properties are ignored.
            if (e.PropertyName == "BitmapImages") SetButtonImages();
        }

        #endregion

        #region Local methods

        private void SetButtonImages()
        {
            // The jump button shows a 16 by 16 image named PlayCueIn in place of text.
            _MonitorControls.JumpToCueInPointButton.Content =
                BitmapImageEx.GetBitmapImage("PlayCueIn", 16, 16);
        }
        #endregion
    }
}
