/*
 * Assembles the settings screen's components and connects them. Each of the two playback-device
 * roles, monitor and player, gets its own presenter and finder joined in a request/response pair.
 * Both presenters report their selection to one shared saver. The UI configurator supplies options
 * to the device presenters and to six toggle controllers. The remaining presenters and the latency
 * observer take part in no wiring here and receive only the Initialize value. Call BuildInstances
 * first, because BuildFlows and Initialize dereference the fields it fills.
 */
using System;
using ZENVAREX.BackEnd.Controllers;
using ZENVAREX.BackEnd.Finders;
using ZENVAREX.BackEnd.Observers;
using ZENVAREX.BackEnd.Presenters;
using ZENVAREX.BackEnd.Savers;
using ZENVAREX.BackEnd.UIConfigurators;

namespace ZENVAREX.WPFFrontEnd
{
    public class SettingsFlow
    {
        BackEnd.Presenters.BurnTempPresenter _BurnTempPresenter = null;
        BackEnd.Presenters.CrossfadeTimePresenter _CrossfadeTimePresenter = null;
        LatencyObserver _LatencyObserver = null;
        LatencyPresenter _LatencyPresenter = null;
        /// <summary>
        /// Two separate finder instances of the same type are kept, so the monitor's and the
        /// player's device lists travel on independent events.
        /// </summary>
        PlaybackDeviceFinder _MonitorPlaybackDeviceFinder = null;
        PlaybackDeviceFinder _PlayerPlaybackDeviceFinder = null;
        BackEnd.Presenters.PlaybackDevicePresenter _MonitorPlaybackDevicePresenter = null;
        BackEnd.Presenters.PlaybackDevicePresenter _PlayerPlaybackDevicePresenter = null;
        SilenceLevelPresenter _SilenceLevelPresenter = null;
        SkinPresenter _SkinPresenter = null;
        /// <summary>
        /// Six instances of one controller type, told apart only by which ConfigureUIControls
        /// option event each is subscribed to in BuildFlows.
        /// </summary>
        ToggleButtonController _PreAmplifierGainController = null;
        ToggleButtonController _WaitListReplayController = null;
        ToggleButtonController _PlayerCuePlayController = null;
        ToggleButtonController _UseCatalogCacheController = null;
        ToggleButtonController _MonitorReplayPlayController = null;
        ToggleButtonController _MonitorAutoStartController = null;
        ConfigureUIControls _ConfigureUIControls = null;
        /// <summary>
        /// A single saver serves both device presenters.
        /// </summary>
        PlaybackDeviceSaver _PlaybackDeviceSaver = null;

        public void BuildInstances(AppBuilder appBuilder)
        {
            _BurnTempPresenter = new BackEnd.Presenters.BurnTempPresenter();
            _CrossfadeTimePresenter = new BackEnd.Presenters.CrossfadeTimePresenter();
            _LatencyObserver = new LatencyObserver();
            _LatencyPresenter = new LatencyPresenter();
            _MonitorPlaybackDeviceFinder = new PlaybackDeviceFinder();
            _PlayerPlaybackDeviceFinder = new PlaybackDeviceFinder();
            _MonitorPlaybackDevicePresenter = new BackEnd.Presenters.PlaybackDevicePresenter();
            _PlayerPlaybackDevicePresenter = new BackEnd.Presenters.PlaybackDevicePresenter();
            _SilenceLevelPresenter = new SilenceLevelPresenter();
            _SkinPresenter = new SkinPresenter();
            _PreAmplifierGainController = new ToggleButtonController();
            _WaitListReplayController = new ToggleButtonController();
            _PlayerCuePlayController = new ToggleButtonController();
            _UseCatalogCacheController = new ToggleButtonController();
            _MonitorReplayPlayController = new ToggleButtonController();
            _MonitorAutoStartController = new ToggleButtonController();
            _ConfigureUIControls = appBuilder.SingleInstances.ConfigureUIControlsInstance;
            _PlaybackDeviceSaver = new BackEnd.Savers.PlaybackDeviceSaver();
        }

        public void BuildFlows()
        {
            // Method-group subscriptions bind to the instances held at this moment, so reassigning
            // a field later would not redirect these handlers. The presenter asks its finder for
            // devices, and the finder answers back into the same presenter.
            _MonitorPlaybackDevicePresenter.Out_FindPlaybackDevices += _MonitorPlaybackDeviceFinder.In_FindPlaybackDevices;
            _MonitorPlaybackDeviceFinder.Out_PlaybackDevices += _MonitorPlaybackDevicePresenter.In_PlaybackDevices;
            _ConfigureUIControls.MonitorPlaybackDeviceOptions += _MonitorPlaybackDevicePresenter.Options;
            _MonitorPlaybackDevicePresenter.Out_SelectedPlaybackDevice += _PlaybackDeviceSaver.In_PlaybackDeviceName;
            // The player pair repeats the monitor's request/response wiring with its own finder,
            // so the two device lists never mix.
            _PlayerPlaybackDevicePresenter.Out_FindPlaybackDevices += _PlayerPlaybackDeviceFinder.In_FindPlaybackDevices;
            _PlayerPlaybackDeviceFinder.Out_PlaybackDevices += _PlayerPlaybackDevicePresenter.In_PlaybackDevices;
            // Both roles' selections arrive at the same In_PlaybackDeviceName of the one saver.
            _PlayerPlaybackDevicePresenter.Out_SelectedPlaybackDevice += _PlaybackDeviceSaver.In_PlaybackDeviceName;
            _ConfigureUIControls.PlayerPlaybackDeviceOptions += _PlayerPlaybackDevicePresenter.Options;
            // Each option event from the configurator goes to exactly one toggle controller; none
            // of these controllers is passed a value in Initialize.
            _ConfigureUIControls.StartSongImmediatelyAtMonitorOption += _MonitorAutoStartController.Options;
            _ConfigureUIControls.ReplaySongAtMonitorOption += _MonitorReplayPlayController.Options;
            _ConfigureUIControls.UseCatalogCacheOption += _UseCatalogCacheController.Options;
            _ConfigureUIControls.PlayerCuePlayOption += _PlayerCuePlayController.Options;
            _ConfigureUIControls.WaitlistReplayOption += _WaitListReplayController.Options;
            _ConfigureUIControls.PreAmplifierGainOption += _PreAmplifierGainController.Options;
        }

        public void Configure(Object value)
        {
        }

        /// <summary>
        /// Nine components receive the value. The two device presenters and the six toggle
        /// controllers do not; they get their data only through the events wired in BuildFlows.
        /// </summary>
        public void Initialize(Object value)
        {
            _BurnTempPresenter.Initialize(value);
            _CrossfadeTimePresenter.Initialize(value);
            _LatencyObserver.Initialize(value);
            _LatencyPresenter.Initialize(value);
            _MonitorPlaybackDeviceFinder.Initialize(value);
            _PlayerPlaybackDeviceFinder.Initialize(value);
            _SilenceLevelPresenter.Initialize(value);
            _SkinPresenter.Initialize(value);
            _PlaybackDeviceSaver.Initialize(value);
        }
    }
}
