/*
 * Holds references to the main window's WPF controls so other code can reach them through one
 * object. It covers single buttons, toggle buttons, sliders with matching text blocks and a skin
 * combo box. It also holds one grouping object per area: catalog, explorer, history, playlists,
 * waitlist, player, monitor and settings. Every member is an auto-property with a public setter
 * and no logic, so each stays null until the code that builds this object assigns it. Implementing
 * Interfaces.IFadeNowOptions lets the same instance be passed wherever that interface is expected.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ZENVAREX.Contracts.Controls {
    public class UIControls : Interfaces.IFadeNowOptions {

        #region FadeNowButton IFadeNowOptions member

        public Button FadeNowButton { get; set; }

        #endregion
        #region BurnTempFolderButton member

        public Button BurnTempFolderButton { get; set; }

        #endregion
        #region PlayerCuePlayToggleButton member

        public ToggleButton PlayerCuePlayToggleButton { get; set; }

        #endregion
        #region CatalogAreaControls member

        /// <summary>
        /// Area members are nested holders, so a caller reaching through one, such as
        /// CatalogAreaControls, needs both this property and the inner control assigned.
        /// </summary>
        public CatalogControls CatalogAreaControls { get; set; }

        #endregion
        #region CrossfadeTimeSlider member

        /// <summary>
        /// The slider and its text block are separate properties; nothing here keeps the text in
        /// step with the slider value, and the same holds for the silence level and latency pairs.
        /// </summary>
        public Slider CrossfadeTimeSlider { get; set; }

        #endregion
        #region CrossfadeTimeTextBlock member

        public TextBlock CrossfadeTimeTextBlock { get; set; }

        #endregion
        #region ExplorerAreaControls member

        public ExplorerControls ExplorerAreaControls { get; set; }

        #endregion
        #region HistoryAreaControls member

        public HistoryControls HistoryAreaControls { get; set; }

        #endregion
        #region PlaylistsAreaControls member

        public PlaylistsControls PlaylistsAreaControls { get; set; }

        #endregion
        #region WaitlistAreaControls member

        public WaitlistControls WaitlistAreaControls { get; set; }

        #endregion
        #region SilenceLevelSlider member

        public Slider SilenceLevelSlider { get; set; }

        #endregion
        #region SilenceLevelTextBlock member

        public TextBlock SilenceLevelTextBlock { get; set; }

        #endregion
        #region PreAmplifierGainToggleButton member

        public ToggleButton PreAmplifierGainToggleButton { get; set; }

        #endregion
        #region PlayerAreaControls member

        /// <summary>
        /// Unlike the other area members, this one and MonitorAreaControls are typed as options
        /// classes rather than controls classes.
        /// </summary>
        public PlayersOptions PlayerAreaControls { get; set; }

        #endregion
        #region MonitorAreaControls member

        public MonitorOptions MonitorAreaControls { get; set; }

        #endregion
        #region SettingsAreaControls member

        public SettingsControls SettingsAreaControls { get; set; }

        #endregion
        #region MonitorReplayToggleButton member

        public ToggleButton MonitorReplayToggleButton { get; set; }

        #endregion
        #region ReplayWaitlistToggleButton member

        public ToggleButton ReplayWaitlistToggleButton { get; set; }

        #endregion
        #region UseCatalogCacheToggleButton member

        public ToggleButton UseCatalogCacheToggleButton { get; set; }

        #endregion
        #region SkinComboBox member

        public ComboBox SkinComboBox { get; set; }

        #endregion
        #region LatencyTimeSlider member

        public Slider LatencyTimeSlider { get; set; }

        #endregion
        #region LatencyTimeTextBlock member

        public TextBlock LatencyTimeTextBlock { get; set; }

        #endregion
    }
}
