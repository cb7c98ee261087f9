#pragma warning disable 1591

namespace ZENVAREX.WPFFrontEnd {
    
    
    /// <summary>
    /// MainWindow
    /// </summary>
    public partial class MainWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector {

        /// <summary>
        /// MainWindow
        /// </summary>
        public MainWindow() { 
            System.Reflection.Assembly a = System.Reflection.Assembly.GetEntryAssembly();
            System.Version v = a.GetName().Version;
            // App.SplashScreen must already exist here. These messages are set before
            // InitializeComponent, so they show while the XAML loads.
            App.SplashScreen.SetVersionMessage("Version: " + v.ToString());
            App.SplashScreen.SetProgressMessage("Loading UI ...");

            // This creates the named controls that Window_Loaded reads. Until it has run, those
            // fields are null.
            this.InitializeComponent();
        }
        
        /// <summary>
        /// This is public and static, so one config is shared by the whole app. It is null until
        /// Window_Loaded assigns it.
        /// </summary>
        public static ZENVAREX.Contracts.DataTypes.AppConfig _AppConfig = null;
        
        /// <summary>
        /// All the option objects below only bundle control references. They are filled in before
        /// any back-end part receives them.
        /// </summary>
        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            App.SplashScreen.SetProgressMessage("Loading Components ...");

            // The logger is created on each load with a fixed file name. It is passed only to
            // GetAppConfig.
            ZENVAREX.Contracts.Interfaces.ILogger _logToFile = new ZENVAREX.Contracts.Util.LogToFile("ZENVAREX.App.LOG");


            AppBuilder appBuilder = new AppBuilder();

            //  MONITOR CONTROLS!
            ZENVAREX.Contracts.Controls.PlayStateOptions monitorPlayStateOptions = new ZENVAREX.Contracts.Controls.PlayStateOptions()
            {
                PlayPauseButton = this.buttonMonitorPlayerPlayPause,
                StopButton = this.buttonMonitorPlayerStop
            };


            // The monitor's position and song info groups are built first and then placed into
            // MonitorOptions. The decks build their position groups inline.
            ZENVAREX.Contracts.Controls.PositionOptions monitorPositionOptions = new ZENVAREX.Contracts.Controls.PositionOptions()
            {
                ElapsedLabel = this.labelMonitorElapsedTime,
                RemainLabel = this.labelMonitorRemainTime,
                WaveFormControl = this.waveFormMonitorPlayer
            };

            ZENVAREX.Contracts.Controls.SongInfoOptions monitorSongInfoOptions = new ZENVAREX.Contracts.Controls.SongInfoOptions()
            {
                SongInfoTextBox = this.textBoxMonitorPlayerSongInfo,
                QualityLabel = this.labelMonitorPlayerQuality
            };

            // Any control not listed here stays null in the options, and parts that read it get
            // null.
            ZENVAREX.Contracts.Controls.MonitorOptions monitorControlsOptions = new ZENVAREX.Contracts.Controls.MonitorOptions()
            {
                AppendToWaitlistButton = this.buttonAppendFromMonitorToWaitList,
                JumpToCueInPointButton = this.buttonJumpToCueIn,
                MonitorGrid = this.gridMonitor,
                MonitorRowDefinition = this.gridRowMonitor,
                PeakLevelOptionsInstance = new ZENVAREX.Contracts.Controls.PeakLevelOptions()
                {
                    LeftProgressBar = this.progressBarMonitorPlayerLeftVolumePeakLevel,
                    RightProgressBar = this.progressBarMonitorPlayerRightVolumePeakLevel
                },
                SongInfoAreaControls = monitorSongInfoOptions,
                PositionOptionsInstance = monitorPositionOptions,
                SetCueInPointButton = this.buttonSetCueIn,
                SetCueOutPointButton = this.buttonSetCueOut,
                StreamVolumeOptionsInstance = new ZENVAREX.Contracts.Controls.StreamVolumeOptions()
                {
                    StreamVolumeLabel = this.labelMonitorPlayerStreamVolume,
                    StreamVolumeSlider = this.sliderMonitorPlayerStreamVolume
                },
                SwitchOffMonitorButton = this.buttonSwitchMonitorOff,
                PlayStateOptionsInstance = monitorPlayStateOptions
            };


            //  PLAYER LEFT CONTROLS!
            ZENVAREX.Contracts.Controls.PlayStateOptions leftPlayStateOptions = new ZENVAREX.Contracts.Controls.PlayStateOptions()
            {
                PlayPauseButton = this.buttonLeftPlayerPlayPause,
                StopButton = this.buttonLeftPlayerStop
            };

            // The left and right blocks mirror each other. Each field must name the control of its
            // own side, or that deck's data appears on the other side.
            ZENVAREX.Contracts.Controls.SongInfoOptions leftSongInfoOptions = new ZENVAREX.Contracts.Controls.SongInfoOptions()
            {
                QualityLabel = this.labelLeftPlayerQuality,
                SongInfoTextBox = this.textBoxLeftPlayerSongInfo
            };

            // The PlayerFlow that receives these options comes through
            // ConfigureUIControls.LeftPlayerOptions.
            ZENVAREX.Contracts.Controls.SinglePlayerOptions leftPlayerControlsOptions = new ZENVAREX.Contracts.Controls.SinglePlayerOptions()
            {
                AlbumArtImageControl = this.imageLeftPlayerAlbumArt,
                EditTrackButton = this.buttonLeftPlayerEditTrack,
                ElapsedTimeStackPanel = this.stackPanelLeftPlayerElapsedTime,
                PeakLevelOptionsInstance = new ZENVAREX.Contracts.Controls.PeakLevelOptions()
                {
                    LeftProgressBar = this.progressBarLeftPlayerLeftPeakLevelVolume,
                    RightProgressBar = this.progressBarLeftPlayerRightPeakLevelVolume
                },
                PlayerDockPanel = this.dockPanelLeftPlayer,
                PositionOptionsInstance = new ZENVAREX.Contracts.Controls.PositionOptions()
                {
                    ElapsedLabel = this.labelLeftPlayerElapsedTime,
                    RemainLabel = this.labelLeftPlayerRemainTime,
                    WaveFormControl = this.waveFormLeftPlayer
                },
                QualityTimeStackPanel = this.stackPanelLeftPlayerQuality,
                StreamVolumeOptionsInstance = new ZENVAREX.Contracts.Controls.StreamVolumeOptions()
                {
                    StreamVolumeLabel = this.labelLeftPlayerStreamVolume,
                    StreamVolumeSlider = this.sliderLeftPlayerStreamVolume
                },
                SongInfoOptionsInstance = leftSongInfoOptions,
                PlayStateOptionsInstance = leftPlayStateOptions
            };


            //  PLAYER RIGHT CONTROLS!
            ZENVAREX.Contracts.Controls.PlayStateOptions rightPlayStateOptions = new ZENVAREX.Contracts.Controls.PlayStateOptions()
            {
                PlayPauseButton = this.buttonRightPlayerPlayPause,
                StopButton = this.buttonRightPlayerStop
            };

            // This is the mirror of the left song info block and must use only right-side
            // controls.
            ZENVAREX.Contracts.Controls.SongInfoOptions rightSongInfoOptions = new ZENVAREX.Contracts.Controls.SongInfoOptions()
            {
                QualityLabel = this.labelRightPlayerQuality,
                SongInfoTextBox = this.textBoxRightPlayerSongInfo
            };

            // This is the mirror of the left deck block. A left control used here would show the
            // right deck's data on the left side.
            ZENVAREX.Contracts.Controls.SinglePlayerOptions rightPlayerControlsOptions = new ZENVAREX.Contracts.Controls.SinglePlayerOptions()
            {
                AlbumArtImageControl = this.imageRightPlayerAlbumArt,
                EditTrackButton = this.buttonRightPlayerEditTrack,
                ElapsedTimeStackPanel = this.stackPanelRightPlayerElapsedTime,
                PeakLevelOptionsInstance = new ZENVAREX.Contracts.Controls.PeakLevelOptions()
                {
                    LeftProgressBar = this.progressBarRightPlayerLeftPeakLevelVolume,
                    RightProgressBar = this.progressBarRightPlayerRightPeakLevelVolume
                },
                PlayerDockPanel = this.dockPanelRightPlayer,
                PositionOptionsInstance = new ZENVAREX.Contracts.Controls.PositionOptions()
                {
                    ElapsedLabel = this.labelRightPlayerElapsedTime,
                    RemainLabel = this.labelRightPlayerRemainTime,
                    WaveFormControl = this.waveFormRightPlayer
                },
                QualityTimeStackPanel = this.stackPanelRightPlayerQuality,
                StreamVolumeOptionsInstance = new ZENVAREX.Contracts.Controls.StreamVolumeOptions()
                {
                    StreamVolumeLabel = this.labelRightPlayerStreamVolume,
                    StreamVolumeSlider = this.sliderRightPlayerStreamVolume
                },
                SongInfoOptionsInstance = rightSongInfoOptions,
                PlayStateOptionsInstance = rightPlayStateOptions
            };


            //  PLAYERS PANELS!
            ZENVAREX.Contracts.Controls.PlayersOptions playersControlsOptions = new ZENVAREX.Contracts.Controls.PlayersOptions()
            {
                GridRowDefinition = this.gridRowPlayers,
                LeftPlayerControls = leftPlayerControlsOptions,
                RightPlayerControls = rightPlayerControlsOptions,
                WaveFormActiveButton = this.buttonPlayerWaveFormActive
            };

            //  CATALOG!
            ZENVAREX.Contracts.Controls.CatalogControls catalogControlsOptions = new ZENVAREX.Contracts.Controls.CatalogControls()
            {
                AppendFromCatalogItemsToWaitListButton = this.buttonAppendFromCatalogListToWaitList,
                CatalogInfoNewButton = this.buttonCatalogInfoNew,
                CatalogInfoTextBlock = this.textBlockCatalogInfo,
                CatalogItemsFilterTextBox = this.textBoxCatalogContains,
                CatalogItemsListBox = this.listCatalogItems,
                CatalogSortByPreviousButton = this.buttonCatalogSortPrevious,
                CatalogSortByNextButton = this.buttonCatalogSortNext,
                CatalogSortOrderButton = this.buttonCatalogSortOrder,
                GridColumnDefinition = this.gridCatalogColumn1,
                RootFolderListBox = this.listRootFolder
            };

            //  EXPLORER!
            ZENVAREX.Contracts.Controls.ExplorerControls explorerControlsOptions = new ZENVAREX.Contracts.Controls.ExplorerControls()
            {
                AppendToWaitListButton = this.buttonAppendFromFileListViewToWaitList,
                ExplorerGridColumnDefinition = this.gridExplorerColumn1,
                FilterTextBox = this.textBoxFileContains,
                FoldersTreeView = this.treeViewExplorerFolders,
                DirectoryUpButton = this.buttonDirectoryUp,
                FileSystemItemsListView = this.listViewFileSystemInfos,
                RefreshButton = this.buttonDirectoryRefresh
            };

            //  HISTORY!
            ZENVAREX.Contracts.Controls.HistoryControls historyControlsOptions = new ZENVAREX.Contracts.Controls.HistoryControls()
            {
                AppendToWaitListButton = this.buttonAppendHistoryItemToWaitList,
                DateInfosListBox = this.listBoxHistoryDateInfos,
                DateInfoFilterTextBox = this.textBoxHistoryDateInfoContains,
                GridColumnDefinition = this.gridHistoryColumn1,
                HistoryItemsListBox = this.listBoxHistoryItems,
                HistoryItemFilterTextBox = this.textBoxHistoryItemContains
            };

            //  PLAYLISTS!
            ZENVAREX.Contracts.Controls.PlaylistsControls playlistsControlsOptions = new ZENVAREX.Contracts.Controls.PlaylistsControls()
            {
                AppendToWaitListButton = this.buttonAppendFromPlaylistToWaitList,
                GridColumnDefinition = this.gridPlaylistColumn1,
                PlaylistItemsListBox = this.listPlaylistItems,
                PlaylistsListBox = this.listPlaylist,
                NewPlaylistButton = this.buttonPlaylistNew
            };

            //  WAITLIST!
            ZENVAREX.Contracts.Controls.WaitlistControls waitlistControlsOptions = new ZENVAREX.Contracts.Controls.WaitlistControls()
            {
                DurationGridViewColumn = this.gridViewColumnDuration,
                GridColumnDefinition = this.gridColumnWaitListDetail,
                WaitlistItemsListView = this.listViewWaitList
            };

            //  SETTINGS!
            ZENVAREX.Contracts.Controls.SettingsControls settingsControlsOptions = new ZENVAREX.Contracts.Controls.SettingsControls()
            {
                MonitorDeviceComboBox = this.comboMonitorDevice,
                MonitorDeviceImageControl = this.imageMonitorDevice,
                PlayerDeviceComboBox = this.comboPlayerDevice,
                PlayerDeviceImageControl = this.imagePlayerDevice,
                StartSongImmediatelyAtMonitorToggleButton = this.toggleButtonMonitorStartImmediately
            };


            //  MAINWINDOW!
            ZENVAREX.Contracts.Controls.UIControls uiControlsOptions = new ZENVAREX.Contracts.Controls.UIControls()
            {
                BurnTempFolderButton = this.buttonBurnTemp,
                CatalogAreaControls = catalogControlsOptions,
                CrossfadeTimeSlider = this.sliderAudioSettingsCrossfadeTime,
                CrossfadeTimeTextBlock = this.labelAudioSettingsCrossfadeTime,
                ExplorerAreaControls = explorerControlsOptions,
                FadeNowButton = this.buttonFadeNow,
                HistoryAreaControls = historyControlsOptions,
                LatencyTimeSlider = this.sliderAudioSettingsLatency,
                LatencyTimeTextBlock = this.labelAudioSettingsLatency,
                MonitorAreaControls = monitorControlsOptions,
                MonitorReplayToggleButton = this.toggleButtonMonitorReplayPlay,
                PlayerAreaControls = playersControlsOptions,
                PlayerCuePlayToggleButton = this.toggleButtonAudioSettingsPlayerCuePlay,
                PlaylistsAreaControls = playlistsControlsOptions,
                PreAmplifierGainToggleButton = this.toggleButtonAudioSettingsPreAmplifiedGain,
                ReplayWaitlistToggleButton = this.toggleButtonWaitListReplay,
                SettingsAreaControls = settingsControlsOptions,
                SilenceLevelSlider = this.sliderAudioSettingsSilenceLevel,
                SilenceLevelTextBlock = this.labelAudioSettingsSilenceLevel,
                SkinComboBox = this.comboBoxSkin,
                UseCatalogCacheToggleButton = this.toggleButtonUseCatalogCache,
                WaitlistAreaControls = waitlistControlsOptions
            };

            // The config is loaded after every control group is built and before the builder runs.
            ZENVAREX.BackEnd.Handler.AppConfigHandler appConfigHandler = new ZENVAREX.BackEnd.Handler.AppConfigHandler();
            // This is assigned before BuildApp, so anything built there that reads
            // MainWindow._AppConfig sees the loaded config instead of null.
            _AppConfig = appConfigHandler.GetAppConfig(_logToFile);

            // This must come before BuildApp. MainFlow and HistoryFlow read
            // ConfigureUIControlsInstance in their BuildInstances and would otherwise store null.
            appBuilder.SingleInstances.ConfigureUIControlsInstance = new BackEnd.UIConfigurators.ConfigureUIControls(uiControlsOptions);
            // The same uiControlsOptions object goes both to the configurator above and to the
            // builder.
            appBuilder.BuildApp(_AppConfig, uiControlsOptions);

            // The splash screen is closed only after BuildApp returns. If BuildApp throws,
            // LoadCompleted is never called.
            App.SplashScreen.LoadCompleted();
        }
    }
}

#pragma warning restore 1591
