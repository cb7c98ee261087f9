/*
 * Turns a loaded SongInfo into a started monitor track through a chain of parts that each feed the
 * next by events: two converters, then edit preparation, monitor preparation and
 * MonitorSongStarter. The starter's new track goes to MonitorTrackEndedObserver and out through
 * Out_NewTrack. Its play commands leave through Out_ChangePlayState. BuildInstances must run
 * before BuildFlows and the input methods.
 */
using ZENVAREX.BackEnd.Converters;
using ZENVAREX.BackEnd.Observers;
using ZENVAREX.BackEnd.Parts;
using ZENVAREX.BackEnd.Preparers;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Enumerations;

namespace ZENVAREX.WPFFrontEnd
{
  public class MonitorTrackManagerFlow
  {
    public void BuildInstances(AppBuilder appBuilder)
    {
      _SongInfoToBassInfoConverter = new SongInfoToBassInfoConverter();
      _BassInfoToTrackInfoConverter = new BassInfoToTrackInfoConverter();
      _PrepareTrackForEdit = new PrepareTrackForEdit();
      _PrepareTrackForMonitor = new PrepareTrackForMonitor();
      _MonitorSongStarter = new MonitorSongStarter();
      _MonitorTrackEndedObserver = new MonitorTrackEndedObserver();
    }
    
    /// <summary>
    /// Both events are raised from lambdas that invoke them directly, so the parent must attach
    /// handlers before a track is started, or the call throws NullReferenceException.
    /// </summary>
    public event System.Action<TrackInfo> Out_NewTrack;
    public event System.Action<PlayCommands, TrackInfo> Out_ChangePlayState;

    public void BuildFlows()
    {
      _SongInfoToBassInfoConverter.Out_Output += _BassInfoToTrackInfoConverter.In_Input;
      _BassInfoToTrackInfoConverter.Out_Output += _PrepareTrackForEdit.In_NewTrack;
      _PrepareTrackForEdit.Out_NewTrack += _PrepareTrackForMonitor.In_NewTrack;
      _PrepareTrackForMonitor.Out_NewTrack += _MonitorSongStarter.In_NewTrack;
      // The observer is subscribed before the outward lambda, so for a plain event it receives
      // each new track first.
      _MonitorSongStarter.Out_NewTrack += _MonitorTrackEndedObserver.In_NewTrack;
      
      _MonitorSongStarter.Out_NewTrack += (trackInfo) => Out_NewTrack(trackInfo);
      _MonitorSongStarter.Out_ChangePlayState += (playCommand, trackInfo) => Out_ChangePlayState(playCommand, trackInfo);
    }

    private SongInfoToBassInfoConverter _SongInfoToBassInfoConverter = null;
    private BassInfoToTrackInfoConverter _BassInfoToTrackInfoConverter = null;
    private PrepareTrackForEdit _PrepareTrackForEdit = null;
    private PrepareTrackForMonitor _PrepareTrackForMonitor = null;
    private MonitorSongStarter _MonitorSongStarter = null;
    private MonitorTrackEndedObserver _MonitorTrackEndedObserver = null;
    
    public void Configure(object value)
    {
    }

    public void Initialize(object value)
    {
      _SongInfoToBassInfoConverter.Initialize(value);
      _PrepareTrackForEdit.Initialize(value);
      _PrepareTrackForMonitor.Initialize(value);
      _MonitorTrackEndedObserver.Initialize(value);
    }

    public void In_EditTrack(TrackInfo trackInfo)
    {
      // An edited TrackInfo joins the chain at PrepareTrackForEdit, bypassing both converters,
      // then follows the same path as a loaded song.
      _PrepareTrackForEdit.In_EditTrack(trackInfo);
    }

    public void In_LoadSong(SongInfo songInfo)
    {
      _SongInfoToBassInfoConverter.In_Input(songInfo);
    }
  }
}
