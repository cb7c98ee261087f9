/*
 * Builds one player deck: a track cache, five option converters, edit-track and song-info
 * presenters, a pre-gain changer and eight child flows. Each new track from the track manager goes
 * into the cache, whose output is broadcast to every consumer. Options, wait list items and fade
 * commands enter through public methods, while NewTrack, EditTrack and FadeOutStarted carry events
 * out to MainFlow. The phases run as constructor, BuildInstances, BuildFlows, Configure,
 * Initialize.
 */
using ZENVAREX.BackEnd.Caches;
using ZENVAREX.BackEnd.Changers;
using ZENVAREX.BackEnd.Converters;
using ZENVAREX.BackEnd.Presenters;
using ZENVAREX.Contracts.Collections;
using ZENVAREX.Contracts.Controls;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Enumerations;
using System;

namespace ZENVAREX.WPFFrontEnd
{
  public class PlayerFlow
  {
    /// <summary>
    /// These are raised by lambdas in BuildFlows that invoke them directly, so each needs a
    /// subscriber before it fires; MainFlow attaches all three for both decks.
    /// </summary>
    public event Action FadeOutStarted;
    public event Action<TrackInfo> EditTrack;
    public event Action<TrackInfo> NewTrack;

    /// <summary>
    /// Each deck owns separate instances, and all stay null until BuildInstances; BuildFlows,
    /// Configure, Initialize and the input methods dereference them.
    /// </summary>
    private TrackInfoCache _TrackInfoCache = null;
    private ConvertToSongInfoOptions _ConvertToSongInfoOptions = null;
    private ConvertToPlayStateOptions _ConvertToPlayStateOptions = null;
    private ConvertToPeakLevelOptions _ConvertToPeakLevelOptions = null;
    private ConvertToStreamVolumeOptions _ConvertToStreamVolumeOptions = null;
    private ConvertToPositionOptions _ConvertToPositionOptions = null;
    private EditTrackPresenter _EditTrackPresenter = null;
    private SongInfoPresenter _SongInfoPresenter = null;
    private PreGainChanger _PreGainChanger = null;

    private PlayerTrackManagerFlow _PlayerTrackManagerFlowInstance;
    public PlayerTrackManagerFlow PlayerTrackManagerFlowInstance
    {
      get => _PlayerTrackManagerFlowInstance;
      private set => _PlayerTrackManagerFlowInstance = value;
    }

    private FaderFlow _FaderFlowInstance;
    public FaderFlow FaderFlowInstance
    {
      get => _FaderFlowInstance;
      private set => _FaderFlowInstance = value;
    }

    private TrackInfoAlbumArtFinderFlow _TrackInfoAlbumArtFinderFlowInstance;
    public TrackInfoAlbumArtFinderFlow TrackInfoAlbumArtFinderFlowInstance
    {
      get => _TrackInfoAlbumArtFinderFlowInstance;
      private set => _TrackInfoAlbumArtFinderFlowInstance = value;
    }

    private PlayStateFlow _PlayStateFlowInstance;
    public PlayStateFlow PlayStateFlowInstance
    {
      get => _PlayStateFlowInstance;
      private set => _PlayStateFlowInstance = value;
    }

    private HistoryItemAddFlow _HistoryItemAddFlowInstance;
    public HistoryItemAddFlow HistoryItemAddFlowInstance
    {
      get => _HistoryItemAddFlowInstance;
      private set => _HistoryItemAddFlowInstance = value;
    }

    private PeakLevelFlow _PeakLevelFlowInstance;
    public PeakLevelFlow PeakLevelFlowInstance
    {
      get => _PeakLevelFlowInstance;
      private set => _PeakLevelFlowInstance = value;
    }

    private StreamVolumeFlow _StreamVolumeFlowInstance;
    public StreamVolumeFlow StreamVolumeFlowInstance
    {
      get => _StreamVolumeFlowInstance;
      private set => _StreamVolumeFlowInstance = value;
    }

    private PositionFlow _PositionFlowInstance;
    public PositionFlow PositionFlowInstance
    {
      get => _PositionFlowInstance;
      private set => _PositionFlowInstance = value;
    }


    public PlayerFlow()
    {
      PlayerTrackManagerFlowInstance = new PlayerTrackManagerFlow();
      FaderFlowInstance = new FaderFlow();
      TrackInfoAlbumArtFinderFlowInstance = new TrackInfoAlbumArtFinderFlow();
      PlayStateFlowInstance = new PlayStateFlow();
      HistoryItemAddFlowInstance = new HistoryItemAddFlow();
      PeakLevelFlowInstance = new PeakLevelFlow();
      StreamVolumeFlowInstance = new StreamVolumeFlow();
      PositionFlowInstance = new PositionFlow();
    }

    /// <summary>
    /// Each child receives the same AppBuilder, giving every nested flow access to the shared
    /// single instances.
    /// </summary>
    public void BuildInstances(AppBuilder appBuilder)
    {
      _TrackInfoCache = new TrackInfoCache();
      _ConvertToSongInfoOptions = new ConvertToSongInfoOptions();
      _ConvertToPlayStateOptions = new ConvertToPlayStateOptions();
      _ConvertToPeakLevelOptions = new ConvertToPeakLevelOptions();
      _ConvertToStreamVolumeOptions = new ConvertToStreamVolumeOptions();
      _ConvertToPositionOptions = new ConvertToPositionOptions();
      _EditTrackPresenter = new EditTrackPresenter();
      _SongInfoPresenter = new SongInfoPresenter();
      _PreGainChanger = new PreGainChanger();

      PlayerTrackManagerFlowInstance.BuildInstances(appBuilder);
      FaderFlowInstance.BuildInstances(appBuilder);
      TrackInfoAlbumArtFinderFlowInstance.BuildInstances(appBuilder);
      PlayStateFlowInstance.BuildInstances(appBuilder);
      HistoryItemAddFlowInstance.BuildInstances(appBuilder);
      PeakLevelFlowInstance.BuildInstances(appBuilder);
      StreamVolumeFlowInstance.BuildInstances(appBuilder);
      PositionFlowInstance.BuildInstances(appBuilder);
    }

    public void BuildFlows()
    {
      // The cache handler is added before the forwarding lambda, so the cache receives a new track
      // before NewTrack is raised to MainFlow's subscribers.
      PlayerTrackManagerFlowInstance.Out_NewTrack += _TrackInfoCache.In_TrackInfo;
      // The lambda reads NewTrack when it runs, so it reaches handlers MainFlow added at any point
      // before a track arrives.
      PlayerTrackManagerFlowInstance.Out_NewTrack += trackInfo => NewTrack(trackInfo);
      // Out_TrackInfoCache gets ten subscribers in this method, invoked in the order added: album
      // art, song info, pre-gain, edit presenter, play state, history, peak level, stream volume,
      // position and finally the fader.
      _TrackInfoCache.Out_TrackInfoCache += TrackInfoAlbumArtFinderFlowInstance.In_TrackInfoCache;
      _TrackInfoCache.Out_TrackInfoCache += _SongInfoPresenter.In_TrackInfoCache;
      // Each converter's DefaultOutputPin feeds one presenter or flow; SinglePlayerOptions is what
      // pushes options into the converters.
      _ConvertToSongInfoOptions.DefaultOutputPin += _SongInfoPresenter.Controls;
      _TrackInfoCache.Out_TrackInfoCache += _PreGainChanger.In_TrackInfoCache;
      _TrackInfoCache.Out_TrackInfoCache += _EditTrackPresenter.In_TrackInfoCache;

     _TrackInfoCache.Out_TrackInfoCache += PlayStateFlowInstance.In_TrackInfoCache;
      // The fader drives play-state changes, and its fade-out start becomes this deck's
      // FadeOutStarted, which MainFlow routes to the other deck's StartToFadeIn.
      FaderFlowInstance.Out_ChangePlayState += PlayStateFlowInstance.In_ChangePlayState;
      FaderFlowInstance.Out_FadeOutStarted += () => FadeOutStarted();
      _ConvertToPlayStateOptions.DefaultOutputPin += PlayStateFlowInstance.PlayStateOptions;

      _TrackInfoCache.Out_TrackInfoCache += HistoryItemAddFlowInstance.In_TrackInfoCache;

      _ConvertToPeakLevelOptions.DefaultOutputPin += PeakLevelFlowInstance.PeakLevelOptions;
      _TrackInfoCache.Out_TrackInfoCache += PeakLevelFlowInstance.In_TrackInfoCache;

      _ConvertToStreamVolumeOptions.DefaultOutputPin += StreamVolumeFlowInstance.StreamVolumeOptions;
      _TrackInfoCache.Out_TrackInfoCache += StreamVolumeFlowInstance.In_TrackInfoCache;

      _ConvertToPositionOptions.DefaultOutputPin += PositionFlowInstance.PositionOptions;
      _TrackInfoCache.Out_TrackInfoCache += PositionFlowInstance.In_TrackInfoCache;

      _TrackInfoCache.Out_TrackInfoCache += FaderFlowInstance.In_TrackInfoCache;
      // MainFlow sends both decks' EditTrack to the monitor player's edit input.
      _EditTrackPresenter.Out_EditTrack += trackInfo => EditTrack(trackInfo);

      // As in MainFlow, calling BuildFlows twice would attach every handler again.
      PlayerTrackManagerFlowInstance.BuildFlows();
      FaderFlowInstance.BuildFlows();
      TrackInfoAlbumArtFinderFlowInstance.BuildFlows();
      PlayStateFlowInstance.BuildFlows();
      HistoryItemAddFlowInstance.BuildFlows();
      PeakLevelFlowInstance.BuildFlows();
      StreamVolumeFlowInstance.BuildFlows();
      PositionFlowInstance.BuildFlows();
    }

    /// <summary>
    /// The cache is the only object created directly here that receives the configuration value,
    /// and it gets it before the child flows.
    /// </summary>
    public void Configure(object value)
    {
      _TrackInfoCache.Configure(value);

      PlayerTrackManagerFlowInstance.Configure(value);
      FaderFlowInstance.Configure(value);
      TrackInfoAlbumArtFinderFlowInstance.Configure(value);
      PlayStateFlowInstance.Configure(value);
      HistoryItemAddFlowInstance.Configure(value);
      PeakLevelFlowInstance.Configure(value);
      StreamVolumeFlowInstance.Configure(value);
      PositionFlowInstance.Configure(value);
    }

    public void Initialize(object value)
    {
      // The pre-gain changer is the only directly created object initialized here, ahead of the
      // child flows.
      _PreGainChanger.Initialize(value);

      PlayerTrackManagerFlowInstance.Initialize(value);
      FaderFlowInstance.Initialize(value);
      TrackInfoAlbumArtFinderFlowInstance.Initialize(value);
      PlayStateFlowInstance.Initialize(value);
      HistoryItemAddFlowInstance.Initialize(value);
      PeakLevelFlowInstance.Initialize(value);
      StreamVolumeFlowInstance.Initialize(value);
      PositionFlowInstance.Initialize(value);
    }

    /// <summary>
    /// MainFlow subscribes both decks to the wait list's output, so left and right track managers
    /// receive the same collection object.
    /// </summary>
    public void WaitListItems(ObservableRangeCollection<WaitListInfo> waitListItems)
    {
      PlayerTrackManagerFlowInstance.In_WaitListItems(waitListItems);
    }

    /// <summary>
    /// The UI configurator has separate left and right option events, so each deck gets its own
    /// options. The three direct consumers receive them first. Converter results only reach the
    /// presenter and flows through handlers attached in BuildFlows.
    /// </summary>
    public void SinglePlayerOptions(SinglePlayerOptions options)
    {
      PlayerTrackManagerFlowInstance.Options(options);
      _EditTrackPresenter.Options(options);
      TrackInfoAlbumArtFinderFlowInstance.Options(options);

      _ConvertToSongInfoOptions.SinglePlayerOptionsInstance(options);
      _ConvertToPlayStateOptions.SinglePlayerOptionsInstance(options);
      _ConvertToPeakLevelOptions.SinglePlayerOptionsInstance(options);
      _ConvertToStreamVolumeOptions.SinglePlayerOptionsInstance(options);
      _ConvertToPositionOptions.SinglePlayerOptionsInstance(options);
    }

    /// <summary>
    /// Invoked when the opposite deck starts fading out, through MainFlow's cross-wiring.
    /// </summary>
    public void StartToFadeIn()
    {
      FaderFlowInstance.In_StartToFadeIn();
    }

    /// <summary>
    /// Receives the track from the fade-now flow's output for this side and hands it to this deck's
    /// fader.
    /// </summary>
    public void FadeNow(TrackInfo trackInfo)
    {
      FaderFlowInstance.In_FadeNow(trackInfo);
    }

  }
}
