/*
 * Keeps an edit button enabled only while a TrackInfoCache holds a valid track, and on click
 * raises Out_EditTrack with the cache's current track. Options binds the button, sets its icon and
 * subscribes to AppConfig so the icon is reloaded whenever "BitmapImages" changes.
 * In_TrackInfoCache attaches the cache; it must be called before the first click, because the
 * click handler reads the cache field, which starts null. Enabled-state updates from cache
 * notifications on other threads are marshalled to the button's dispatcher.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using ZENVAREX.BackEnd.Caches;
using ZENVAREX.Contracts.Controls;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Util;

namespace ZENVAREX.BackEnd.Presenters
{
    public class EditTrackPresenter
    {
        #region fields
        private Button _EditTrackButton;
        private TrackInfoCache _TrackInfoCache = null;
        #endregion  // fields

        #region properties 
        public event Action<TrackInfo> Out_EditTrack;
        #endregion  // properties

        #region Options
        public void Options(SinglePlayerOptions options)
        {
            _EditTrackButton = options.EditTrackButton;
            _EditTrackButton.Click += EditTrackButton_Click;

            SetButtonImages();

            AppConfig.Instance.PropertyChanged += AppConfig_PropertyChanged;
        }

        private void EditTrackButton_Click(object sender, RoutedEventArgs e)
        {
            // Sends the cache's value at click time, not the value carried by the last change
            // notification.
            Out_EditTrack(_TrackInfoCache.Value);
        }
        #endregion  // Options

        #region In_TrackInfo
        public void In_TrackInfoCache(TrackInfoCache trackInfoCache)
        {
            _TrackInfoCache = trackInfoCache;
            // Each call adds one more subscription to the given cache.
            _TrackInfoCache.TrackInfoChanged += trackInfoCache_TrackInfoChanged;
        }

        void trackInfoCache_TrackInfoChanged(TrackInfo trackInfo)
        {
            if (_EditTrackButton.CheckAccess())
            {
                // A null track and a track failing IsValid both disable the button. Only a valid
                // track enables it.
                if (trackInfo == null)
                    _EditTrackButton.IsEnabled = false;
                else if (!trackInfo.IsValid())
                    _EditTrackButton.IsEnabled = false;
                else
                    _EditTrackButton.IsEnabled = true;
            }
            else
                _EditTrackButton.Dispatcher.Invoke(new Action<TrackInfo>(trackInfoCache_TrackInfoChanged), trackInfo);
        }
        #endregion  // In_TrackInfo

        #region AppConfig_PropertyChanged
        private void AppConfig_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "BitmapImages")
                SetButtonImages();
        }
        #endregion

        #region private functions
        private void SetButtonImages()
        {
            // Loads the "Headphone" bitmap at 16×16 as the button's whole content.
            _EditTrackButton.Content = BitmapImageEx.GetBitmapImage("Headphone", 16, 16);
        }
        #endregion
    }
}
