/*
 * Raises a fixed sequence of events that hand each part of one UIControls tree to whatever code
 * subscribes. Many parts go out with string keys, so subscribers can tie each control to a stored
 * value. Configure raises every event directly with no null check, so each of the 23 events needs
 * a subscriber before the call, or a NullReferenceException stops the sequence at the first
 * unsubscribed one. Subscribers run in the order the calls appear.
 */
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.Contracts.Controls;
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ZENVAREX.BackEnd.UIConfigurators
{
    public class ConfigureUIControls : IConfigure
    {
        /// <summary>
        /// Set once by the constructor and read on every Configure call. A Configure call after the
        /// tree is replaced still sends the original controls.
        /// </summary>
        UIControls _UIControls;

        public ConfigureUIControls(UIControls controls)
        {
            _UIControls = controls;
        }

        /// <summary>
        /// Every event carries only controls and literal strings taken from _UIControls. What a
        /// subscriber does with them is up to that subscriber.
        /// </summary>
        public event Action<UIControls> OptionsOutputPin;
        public event Action<MonitorOptions> MonitorOptionsInstance;
        public event Action<SongInfoOptions> MonitorSongInfoControls;
        public event Action<MonitorOptions> MonitorCuePointControls;
        public event Action<Image, ComboBox, string, string, string> MonitorPlaybackDeviceOptions;
        public event Action<Image, ComboBox, string, string, string> PlayerPlaybackDeviceOptions;
        public event Action<ToggleButton, string> StartSongImmediatelyAtMonitorOption;
        public event Action<ToggleButton, string> ReplaySongAtMonitorOption;
        public event Action<ToggleButton, string> UseCatalogCacheOption;
        public event Action<ToggleButton, string> PlayerCuePlayOption;
        public event Action<ToggleButton, string> WaitlistReplayOption;
        public event Action<ToggleButton, string> PreAmplifierGainOption;
        public event Action<ListView, string> WaitListColumnOrderOption;
        public event Action<ListView> WaitListListView;
        public event Action<ListView, string> ExplorerColumnOrderOption;
        public event Action<ColumnDefinition, string> ExplorerWidthOption;
        public event Action<ColumnDefinition, string> WaitListWidthOption;
        public event Action<ColumnDefinition, string> CatalogWidthOption;
        public event Action<ListBox> PlaylistItemListBox;
        public event Action<ColumnDefinition, string> PlaylistWidthOption;
        public event Action<ColumnDefinition, string> HistoryWidthOption;
        public event Action<SinglePlayerOptions> LeftPlayerOptions;
        public event Action<SinglePlayerOptions> RightPlayerOptions;

        /// <summary>
        /// The argument is never read. Each call walks the same tree again and raises every event
        /// again.
        /// </summary>
        public void Configure(object arg)
        {
            // The whole tree goes out first, before any of its parts, so a subscriber to this
            // event sees it before the area-specific handlers run.
            OptionsOutputPin(_UIControls);
            MonitorOptionsInstance(_UIControls.MonitorAreaControls);
            MonitorSongInfoControls(_UIControls.MonitorAreaControls.SongInfoAreaControls);
            // The same MonitorAreaControls instance already sent by MonitorOptionsInstance goes
            // out again here, to a different event.
            MonitorCuePointControls(_UIControls.MonitorAreaControls);
            // Both device events take the same shape: image, combo box, a label, then separate
            // keys for the device name and device number. Only the label and keys differ between
            // monitor and player.
            MonitorPlaybackDeviceOptions(_UIControls.SettingsAreaControls.MonitorDeviceImageControl,
                _UIControls.SettingsAreaControls.MonitorDeviceComboBox,
                "Headphone",
                "MonitorPlaybackDeviceName",
                "MonitorPlaybackDeviceNumber");
            PlayerPlaybackDeviceOptions(_UIControls.SettingsAreaControls.PlayerDeviceImageControl,
                _UIControls.SettingsAreaControls.PlayerDeviceComboBox,
                "Speaker",
                "PlayerPlaybackDeviceName",
                "PlayerPlaybackDeviceNumber");
            // Each toggle-button option comes with a single key string. Most of these buttons hang
            // directly off UIControls, but this one sits under SettingsAreaControls.
            StartSongImmediatelyAtMonitorOption(_UIControls.SettingsAreaControls.StartSongImmediatelyAtMonitorToggleButton,
                "MonitorStartImmediately");
            ReplaySongAtMonitorOption(_UIControls.MonitorReplayToggleButton,
                "MonitorReplayPlay");
            UseCatalogCacheOption(_UIControls.UseCatalogCacheToggleButton,
                "UseCatalogCache");
            PlayerCuePlayOption(_UIControls.PlayerCuePlayToggleButton,
                "PlayerCuePlay");
            WaitlistReplayOption(_UIControls.ReplayWaitlistToggleButton,
                "ReplayWaitList");
            PreAmplifierGainOption(_UIControls.PreAmplifierGainToggleButton,
                "PreAmplifierGainEnabled");
            WaitListColumnOrderOption(
                _UIControls.WaitlistAreaControls.WaitlistItemsListView,
                "WaitListColumnOrder");
            // The waitlist ListView that was just sent with its column-order key goes out a second
            // time, without a key.
            WaitListListView(
                _UIControls.WaitlistAreaControls.WaitlistItemsListView);
            ExplorerColumnOrderOption(
                _UIControls.ExplorerAreaControls.FileSystemItemsListView,
                "FileListViewColumnOrder");
            // Width options carry a ColumnDefinition rather than a control, together with the key
            // its width is paired with.
            ExplorerWidthOption(
                _UIControls.ExplorerAreaControls.ExplorerGridColumnDefinition,
                "DirectoryTreeViewWidth");
            WaitListWidthOption(
                _UIControls.WaitlistAreaControls.GridColumnDefinition,
                "WaitListGridColumnWidth");
            CatalogWidthOption(
                _UIControls.CatalogAreaControls.GridColumnDefinition,
                "CatalogListBoxWidth");
            PlaylistItemListBox(
                _UIControls.PlaylistsAreaControls.PlaylistItemsListBox);
            PlaylistWidthOption(
                _UIControls.PlaylistsAreaControls.GridColumnDefinition,
                "PlaylistListBoxWidth");
            HistoryWidthOption(
                _UIControls.HistoryAreaControls.GridColumnDefinition,
                "HistoryDateInfosListBoxWidth");
            // The left and right player controls are raised last, each on its own event, so one
            // subscriber can serve both sides.
            LeftPlayerOptions(
                _UIControls.PlayerAreaControls.LeftPlayerControls);
            RightPlayerOptions(
                _UIControls.PlayerAreaControls.RightPlayerControls);
        }
    }
}
