/*
 * Composes the main screen from two player flows, a wait list, a monitor player, a song library, a
 * fade-now flow and a player-area presenter. Construction creates the child flows, and
 * BuildInstances creates the presenter and takes the shared UI configurator. BuildFlows links
 * child outputs to other children's inputs before each child wires itself. Configure and
 * Initialize pass one argument down to every child in a fixed order, with left and right players
 * wired symmetrically.
 */
namespace ZENVAREX.WPFFrontEnd
{
  using ZENVAREX.BackEnd.Presenters;
  using ZENVAREX.BackEnd.UIConfigurators;
  using ZENVAREX.Contracts.Collections;
  using ZENVAREX.Contracts.Controls;
  using ZENVAREX.Contracts.DataTypes;

  public class MainFlow
  {
    /// <summary>
    /// Both fields stay null until BuildInstances runs; BuildFlows and Initialize dereference them,
    /// so those phases must come after it.
    /// </summary>
    private PlayerAreaPresenter _PlayerAreaPresenter = null;
    private ConfigureUIControls _ConfigureUIControls = null;

    private PlayerFlow _LeftPlayerFlowInstance;
    public PlayerFlow LeftPlayerFlowInstance
    {
      get => _LeftPlayerFlowInstance;
      private set => _LeftPlayerFlowInstance = value;
    }

    private PlayerFlow _RightPlayerFlowInstance;
    public PlayerFlow RightPlayerFlowInstance
    {
      get => _RightPlayerFlowInstance;
      private set => _RightPlayerFlowInstance = value;
    }

    private WaitListFlow _WaitListFlowInstance;
    public WaitListFlow WaitListFlowInstance
    {
      get => _WaitListFlowInstance;
      private set => _WaitListFlowInstance = value;
    }

    private MonitorPlayerFlow _MonitorPlayerFlowInstance;
    public MonitorPlayerFlow MonitorPlayerFlowInstance
    {
      get => _MonitorPlayerFlowInstance;
      private set => _MonitorPlayerFlowInstance = value;
    }

    private SongLibraryFlow _SongLibraryFlowInstance;
    public SongLibraryFlow SongLibraryFlowInstance
    {
      get => _SongLibraryFlowInstance;
      private set => _SongLibraryFlowInstance = value;
    }

    private FadeNowFlow _FadeNowFlowInstance;
    public FadeNowFlow FadeNowFlowInstance
    {
      get => _FadeNowFlowInstance;
      private set => _FadeNowFlowInstance = value;
    }


    /// <summary>
    /// Child flows exist from construction so their properties are reachable before any phase runs;
    /// their own backend objects are only created in their BuildInstances.
    /// </summary>
    public MainFlow()
    {
      LeftPlayerFlowInstance = new PlayerFlow();
      RightPlayerFlowInstance = new PlayerFlow();
      WaitListFlowInstance = new WaitListFlow();
      MonitorPlayerFlowInstance = new MonitorPlayerFlow();
      SongLibraryFlowInstance = new SongLibraryFlow();
      FadeNowFlowInstance = new FadeNowFlow();
    }

    public void BuildInstances(AppBuilder appBuilder)
    {
      _PlayerAreaPresenter = new PlayerAreaPresenter();
      // Copies whatever reference the single instances hold at this moment; a configurator
      // assigned there later is not seen by this flow.
      _ConfigureUIControls = appBuilder.SingleInstances.ConfigureUIControlsInstance;

      LeftPlayerFlowInstance.BuildInstances(appBuilder);
      RightPlayerFlowInstance.BuildInstances(appBuilder);
      WaitListFlowInstance.BuildInstances(appBuilder);
      MonitorPlayerFlowInstance.BuildInstances(appBuilder);
      SongLibraryFlowInstance.BuildInstances(appBuilder);
      FadeNowFlowInstance.BuildInstances(appBuilder);
    }

    /// <summary>
    /// Each += adds a handler, so a second call would deliver every event twice; call once, after
    /// BuildInstances.
    /// </summary>
    public void BuildFlows()
    {
      // Songs picked from the wait list or the library load into the monitor player, and the
      // monitor and library can append songs back to the wait list.
      WaitListFlowInstance.Out_PlaySongOnMonitor += MonitorPlayerFlowInstance.In_LoadSong;
      MonitorPlayerFlowInstance.Out_AppendSongToWaitList += WaitListFlowInstance.In_AppendSongToWaitList;
      SongLibraryFlowInstance.Out_SongInfo += MonitorPlayerFlowInstance.In_LoadSong;
      SongLibraryFlowInstance.Out_AppendSongInfosToWaitList += WaitListFlowInstance.In_AppendSongInfosToWaitList;
      // Both players get the same wait list items argument, the left handler running before the
      // right since handlers fire in subscription order.
      WaitListFlowInstance.Out_WaitListItems += LeftPlayerFlowInstance.WaitListItems;
      WaitListFlowInstance.Out_WaitListItems += RightPlayerFlowInstance.WaitListItems;

      _ConfigureUIControls.LeftPlayerOptions += LeftPlayerFlowInstance.SinglePlayerOptions;
      _ConfigureUIControls.RightPlayerOptions += RightPlayerFlowInstance.SinglePlayerOptions;
      // Cross-linked so that when one player starts fading out, the other player's fader starts
      // fading in.
      LeftPlayerFlowInstance.FadeOutStarted += RightPlayerFlowInstance.StartToFadeIn;
      RightPlayerFlowInstance.FadeOutStarted += LeftPlayerFlowInstance.StartToFadeIn;

      LeftPlayerFlowInstance.EditTrack += MonitorPlayerFlowInstance.In_EditTrack;
      RightPlayerFlowInstance.EditTrack += MonitorPlayerFlowInstance.In_EditTrack;

      // Each player's NewTrack has two subscribers, the wait list and then the fade-now flow's
      // side-specific handler, which lets fade-now address the matching player through its left
      // and right outputs.
      LeftPlayerFlowInstance.NewTrack += WaitListFlowInstance.In_PlayerLoadedTrack;
      RightPlayerFlowInstance.NewTrack += WaitListFlowInstance.In_PlayerLoadedTrack;
      FadeNowFlowInstance.Out_RightPlayerFadeNow += RightPlayerFlowInstance.FadeNow;
      FadeNowFlowInstance.Out_LeftPlayerFadeNow += LeftPlayerFlowInstance.FadeNow;

      LeftPlayerFlowInstance.NewTrack += FadeNowFlowInstance.In_LeftPlayerLoadedTrack;
      RightPlayerFlowInstance.NewTrack += FadeNowFlowInstance.In_RightPlayerLoadedTrack;

      LeftPlayerFlowInstance.BuildFlows();
      RightPlayerFlowInstance.BuildFlows();
      WaitListFlowInstance.BuildFlows();
      MonitorPlayerFlowInstance.BuildFlows();
      SongLibraryFlowInstance.BuildFlows();
      FadeNowFlowInstance.BuildFlows();
    }

    public void Configure(object value)
    {
      LeftPlayerFlowInstance.Configure(value);
      RightPlayerFlowInstance.Configure(value);
      WaitListFlowInstance.Configure(value);
      MonitorPlayerFlowInstance.Configure(value);
      SongLibraryFlowInstance.Configure(value);
      FadeNowFlowInstance.Configure(value);
    }

    public void Initialize(object value)
    {
      _PlayerAreaPresenter.Initialize(value);
      LeftPlayerFlowInstance.Initialize(value);
      RightPlayerFlowInstance.Initialize(value);
      WaitListFlowInstance.Initialize(value);
      MonitorPlayerFlowInstance.Initialize(value);
      SongLibraryFlowInstance.Initialize(value);
      FadeNowFlowInstance.Initialize(value);
    }
  }
}
