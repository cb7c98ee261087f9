/*
 * Assembles the monitor player from six child flows plus its own presenters and option converters,
 * linked by events. A SongInfo from In_LoadSong, or a TrackInfo from In_EditTrack, enters the
 * track-manager flow. Each new track it emits goes into a TrackInfoCache, whose Out_TrackInfoCache
 * event feeds the pre-gain changer, five child flows and three presenters. Monitor options from
 * the shared ConfigureUIControls are turned into per-flow option objects. BuildInstances must
 * precede BuildFlows, Configure and Initialize, because the fields here and in the child flows
 * start null.
 */
using ZENVAREX.BackEnd.Caches;
using ZENVAREX.BackEnd.Converters;
using ZENVAREX.BackEnd.Presenters;
using ZENVAREX.BackEnd.Changers;
using ZENVAREX.BackEnd.UIConfigurators;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Controls;

namespace ZENVAREX.WPFFrontEnd
{
  public class MonitorPlayerFlow
  {
    public MonitorPlayerFlow()
    {
      MonitorTrackManagerFlowInstance = new MonitorTrackManagerFlow();
      CuePointFlowInstance = new CuePointFlow();
      PlayStateFlowInstance = new PlayStateFlow();
      PeakLevelFlowInstance = new PeakLevelFlow();
      StreamVolumeFlowInstance = new StreamVolumeFlow();
      PositionFlowInstance = new PositionFlow();
    }

    public MonitorTrackManagerFlow MonitorTrackManagerFlowInstance { get; private set; }
    public CuePointFlow CuePointFlowInstance { get; private set; }
    public PlayStateFlow PlayStateFlowInstance { get; private set; }
    public PeakLevelFlow PeakLevelFlowInstance { get; private set; }
    public StreamVolumeFlow StreamVolumeFlowInstance { get; private set; }
    public PositionFlow PositionFlowInstance { get; private set; }

    private TrackInfoCache _TrackInfoCache = null;
    /// <summary>
    /// Taken from appBuilder.SingleInstances rather than created here, so this object is shared
    /// through the AppBuilder and not owned by this flow.
    /// </summary>
    private ConfigureUIControls _ConfigureUIControls = null;
    private MonitorAreaPresenter _MonitorAreaPresenter = null;
    private SongToWaitListPresenter _SongToWaitListPresenter = null;
    private ConvertToStreamVolumeOptions _ConvertToStreamVolumeOptions = null;
    private ConvertToPlayStateOptions _ConvertToPlayStateOptions = null;
    private ConvertToPeakLevelOptions _ConvertToPeakLevelOptions = null;
    private ConvertToPositionOptions _ConvertToPositionOptions = null;
    private PreGainChanger _PreGainChanger = null;
    private SongInfoPresenter _SongInfoPresenter = null;

    public void BuildInstances(AppBuilder appBuilder)
    {
      _TrackInfoCache = new TrackInfoCache();
      _ConfigureUIControls = appBuilder.SingleInstances.ConfigureUIControlsInstance;
      _MonitorAreaPresenter = new MonitorAreaPresenter();
      _SongToWaitListPresenter = new SongToWaitListPresenter();
      _ConvertToStreamVolumeOptions = new ConvertToStreamVolumeOptions();
      _ConvertToPlayStateOptions = new ConvertToPlayStateOptions();
      _ConvertToPeakLevelOptions = new ConvertToPeakLevelOptions();
      _ConvertToPositionOptions = new ConvertToPositionOptions();
      _PreGainChanger = new PreGainChanger();
      _SongInfoPresenter = new SongInfoPresenter();

      MonitorTrackManagerFlowInstance.BuildInstances(appBuilder);
      CuePointFlowInstance.BuildInstances(appBuilder);
      PlayStateFlowInstance.BuildInstances(appBuilder);
      PeakLevelFlowInstance.BuildInstances(appBuilder);
      StreamVolumeFlowInstance.BuildInstances(appBuilder);
      PositionFlowInstance.BuildInstances(appBuilder);
    }

    /// <summary>
    /// Raised through a lambda that invokes it directly, so a handler must be attached before
    /// SongToWaitListPresenter raises its event, or the call throws NullReferenceException.
    /// </summary>
    public event System.Action<SongInfo> Out_AppendSongToWaitList;
    
    public void BuildFlows()
    {
      // PreGainChanger is the first handler on Out_TrackInfoCache; for a plain event field,
      // handlers run in subscription order, so it would see each new track before the other
      // subscribers.
      _TrackInfoCache.Out_TrackInfoCache += _PreGainChanger.In_TrackInfoCache;
      
      // The track-manager flow's new tracks enter the cache here, and every display and playback
      // consumer below reads them from the cache.
      this.MonitorTrackManagerFlowInstance.Out_NewTrack += _TrackInfoCache.In_TrackInfo;
      // Four converters (play state here; peak level, stream volume and position below) subscribe
      // to the same MonitorOptionsInstance event. Each passes its result through DefaultOutputPin
      // into the matching child flow's options input.
      _ConfigureUIControls.MonitorOptionsInstance += _ConvertToPlayStateOptions.MonitorOptionsInstance;
      // PlayStateFlow takes play commands from two sources: this one from the track-manager flow
      // and the next from the monitor area presenter.
      this.MonitorTrackManagerFlowInstance.Out_ChangePlayState += this.PlayStateFlowInstance.In_ChangePlayState;
      _MonitorAreaPresenter.Out_ChangePlayState += this.PlayStateFlowInstance.In_ChangePlayState;
      _SongToWaitListPresenter.Out_AppendSongToWaitList += (songInfo) => Out_AppendSongToWaitList(songInfo);
      _TrackInfoCache.Out_TrackInfoCache += this.PeakLevelFlowInstance.In_TrackInfoCache;
      _ConvertToStreamVolumeOptions.DefaultOutputPin += this.StreamVolumeFlowInstance.StreamVolumeOptions;
      _TrackInfoCache.Out_TrackInfoCache += this.StreamVolumeFlowInstance.In_TrackInfoCache;
      _TrackInfoCache.Out_TrackInfoCache += this.PositionFlowInstance.In_TrackInfoCache;
      // The position flow gets elapsed seconds from the cue-point flow as well as the TrackInfo it
      // gets from the cache.
      this.CuePointFlowInstance.Out_ChangeElapsedSeconds += this.PositionFlowInstance.In_ChangeElapsedSeconds;
      _TrackInfoCache.Out_TrackInfoCache += this.CuePointFlowInstance.In_TrackInfoCache;
      _TrackInfoCache.Out_TrackInfoCache += this.PlayStateFlowInstance.In_TrackInfoCache;
      _TrackInfoCache.Out_TrackInfoCache += _SongInfoPresenter.In_TrackInfoCache;
      _ConfigureUIControls.MonitorSongInfoControls += _SongInfoPresenter.Controls;
      _ConfigureUIControls.MonitorCuePointControls += this.CuePointFlowInstance.Controls;
      _TrackInfoCache.Out_TrackInfoCache += _SongToWaitListPresenter.In_TrackInfoCache;
      _TrackInfoCache.Out_TrackInfoCache += _MonitorAreaPresenter.In_TrackInfoCache;
      this._ConvertToPlayStateOptions.DefaultOutputPin += this.PlayStateFlowInstance.PlayStateOptions;
      this._ConvertToPeakLevelOptions.DefaultOutputPin += this.PeakLevelFlowInstance.PeakLevelOptions;
      _ConfigureUIControls.MonitorOptionsInstance += _ConvertToPeakLevelOptions.MonitorOptionsInstance;
      _ConfigureUIControls.MonitorOptionsInstance += _ConvertToStreamVolumeOptions.MonitorOptionsInstance;
      _ConvertToPositionOptions.DefaultOutputPin += PositionFlowInstance.PositionOptions;
      _ConfigureUIControls.MonitorOptionsInstance += _ConvertToPositionOptions.MonitorOptionsInstance;

      MonitorTrackManagerFlowInstance.BuildFlows();
      CuePointFlowInstance.BuildFlows();
      PlayStateFlowInstance.BuildFlows();
      PeakLevelFlowInstance.BuildFlows();
      StreamVolumeFlowInstance.BuildFlows();
      PositionFlowInstance.BuildFlows();
    }

    public void Configure(object value)
    {
      // Of this flow's own parts, only TrackInfoCache receives the configuration value; it is then
      // passed to each child flow.
      _TrackInfoCache.Configure(value);
      
      MonitorTrackManagerFlowInstance.Configure(value);
      CuePointFlowInstance.Configure(value);
      PlayStateFlowInstance.Configure(value);
      PeakLevelFlowInstance.Configure(value);
      StreamVolumeFlowInstance.Configure(value);
      PositionFlowInstance.Configure(value);
    }

    public void Initialize(object value)
    {
      // Only three of this flow's own parts receive the initialization value; the cache, the
      // converters and SongInfoPresenter are not initialized here.
      _MonitorAreaPresenter.Initialize(value);
      _SongToWaitListPresenter.Initialize(value);
      _PreGainChanger.Initialize(value);

      MonitorTrackManagerFlowInstance.Initialize(value);
      CuePointFlowInstance.Initialize(value);
      PlayStateFlowInstance.Initialize(value);
      PeakLevelFlowInstance.Initialize(value);
      StreamVolumeFlowInstance.Initialize(value);
      PositionFlowInstance.Initialize(value);
    }

    public void In_LoadSong(SongInfo songInfo)
    {
      MonitorTrackManagerFlowInstance.In_LoadSong(songInfo);
    }

    /// <summary>
    /// Editing enters the track-manager chain at its edit-preparation step instead of the
    /// converters, because the input is already a TrackInfo.
    /// </summary>
    public void In_EditTrack(TrackInfo trackInfo)
    {
      MonitorTrackManagerFlowInstance.In_EditTrack(trackInfo);
    }
    
  }
}
