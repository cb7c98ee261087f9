/*
 * Enables the append-to-waitlist button only while the track cache holds a valid track. A click
 * raises Out_AppendSongToWaitList with that track's song. Initialize must run before the first
 * track change reaches the cache handler, because the handler uses the button. The button's image
 * is set at start-up and set again whenever the config reports a "BitmapImages" change.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.BackEnd.Caches;
using ZENVAREX.Contracts.Controls;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Util;

namespace ZENVAREX.BackEnd.Presenters
{
    public class SongToWaitListPresenter : IInitialize
    {
        private Button _SongToWaitListButton = null;
        private TrackInfoCache _TrackInfoCache = null;

        public void SongToWaitListButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // With no track in the cache, the click raises nothing.
            if (_TrackInfoCache.Value != null)
                Out_AppendSongToWaitList(_TrackInfoCache.Value.BassInfoInstance.SongInfoInstance);
        }

        public void In_TrackInfoCache(TrackInfoCache trackInfoCache)
        {
            _TrackInfoCache = trackInfoCache;
            _TrackInfoCache.TrackInfoChanged += new Action<TrackInfo>(_TrackInfoCache_TrackInfoChanged);
        }

        private void _TrackInfoCache_TrackInfoChanged(TrackInfo trackInfo)
        {
            if (_SongToWaitListButton.CheckAccess() == true)
            {
                // A null track and an invalid track both disable the button.
                if (trackInfo == null)
                    _SongToWaitListButton.IsEnabled = false;
                else if (trackInfo.IsValid() == false)
                    _SongToWaitListButton.IsEnabled = false;
                else
                    _SongToWaitListButton.IsEnabled = true;
            }
            else
                _SongToWaitListButton.Dispatcher.Invoke(new Action<TrackInfo>(_TrackInfoCache_TrackInfoChanged), trackInfo);
        }

        public event Action<SongInfo> Out_AppendSongToWaitList;

        #region IInitialize Members

        public void Initialize(object args)
        {
            _SongToWaitListButton = ((UIControls)args).MonitorAreaControls.AppendToWaitlistButton;
            // Disabled until the first valid track arrives through the cache.
            _SongToWaitListButton.IsEnabled = false;
            _SongToWaitListButton.Click += new System.Windows.RoutedEventHandler(SongToWaitListButton_Click);
            SetButtonImages();
            AppConfig.Instance.PropertyChanged += new PropertyChangedEventHandler(AppConfig_PropertyChanged);
        }

        private void AppConfig_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "BitmapImages")
                SetButtonImages();
        }

        private void SetButtonImages()
        {
            // Replaces the button content with the 16 by 16 "Add" image.
            _SongToWaitListButton.Content = BitmapImageEx.GetBitmapImage("Add", 16, 16);
        }
        #endregion
    }
}
