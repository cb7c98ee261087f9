/*
 * Opens and closes the monitor row: a track change in the cache reopens it, and the switch-off
 * button stops the current track and collapses the row to zero height. Initialize records the
 * row's starting height as the open height. In_TrackInfoCache must supply a cache before the
 * button is used, since the click reads it.
 */
using System;
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.BackEnd.Caches;
using ZENVAREX.Contracts.Controls;
using System.Windows;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Enumerations;


namespace ZENVAREX.BackEnd.Presenters
{
    public class MonitorAreaPresenter : IInitialize
    {
        private TrackInfoCache _TrackInfoCache;
        private UIControls _UIControls;

        private GridLength _MonitorHeightIfActive;
        private GridLength _MonitorHeightIfInactive;

        public void In_TrackInfoCache(TrackInfoCache trackInfoCache)
        {
            _TrackInfoCache = trackInfoCache;
            _TrackInfoCache.TrackInfoChanged += _TrackInfoCache_TrackInfoChanged;
        }

        private void _TrackInfoCache_TrackInfoChanged(TrackInfo trackInfo)
        {
            // Height 0 means switched off; any track change while the row is closed restores the
            // recorded height and shows the grid.
            if (_UIControls.MonitorAreaControls.MonitorRowDefinition.Height.Value == 0)
            {
                _UIControls.MonitorAreaControls.MonitorRowDefinition.Height = _MonitorHeightIfActive;
                _UIControls.MonitorAreaControls.MonitorGrid.Visibility = Visibility.Visible;
            }
        }

        private void buttonSwitchMonitorOff_Click(object sender, RoutedEventArgs e)
        {
            TrackInfo trackInfo = _TrackInfoCache.Value;
            // Stop is sent only for a valid track, but the row collapses either way.
            if (trackInfo != null && trackInfo.IsValid())
            {
                Out_ChangePlayState(PlayCommands.Stop, trackInfo);
            }

            _UIControls.MonitorAreaControls.MonitorGrid.Visibility = Visibility.Collapsed;
            _UIControls.MonitorAreaControls.MonitorRowDefinition.Height = _MonitorHeightIfInactive ;
        }

        public void Initialize(object args)
        {
            _UIControls = (UIControls)args;
            _MonitorHeightIfActive = new GridLength(_UIControls.MonitorAreaControls.MonitorRowDefinition.Height.Value);
            _MonitorHeightIfInactive = new GridLength(0);

            _UIControls.MonitorAreaControls.SwitchOffMonitorButton.Click += buttonSwitchMonitorOff_Click;

        }

        public event Action<PlayCommands, TrackInfo> Out_ChangePlayState;
    }
}
