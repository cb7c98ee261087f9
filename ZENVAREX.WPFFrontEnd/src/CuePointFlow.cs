/*
 * Wires the cue-point pipeline around a CuePointPresenter. Cue-in and cue-out requests go through
 * SongInfoCuePointChanger and then TrackInfoAsynchronizer. That output fans out to the wait-list
 * cache and, through CatalogItemCuePointUpdater, to the catalog cache. Elapsed-seconds changes
 * from the presenter are re-raised as this class's own event. BuildInstances must run before
 * BuildFlows, Initialize, In_TrackInfoCache or Controls, because every part field stays null until
 * then.
 */
using ZENVAREX.BackEnd.Caches;
using ZENVAREX.BackEnd.Presenters;
using ZENVAREX.BackEnd.Changers;
using ZENVAREX.BackEnd.Updaters;
using ZENVAREX.BackEnd.Asynchronizers;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Controls;

namespace ZENVAREX.WPFFrontEnd
{
  public class CuePointFlow
  {
    public void BuildInstances(AppBuilder appBuilder)
    {
      _CuePointPresenter = new CuePointPresenter();
      _SongInfoCuePointChanger = new SongInfoCuePointChanger();
      _TrackInfoAsynchronizer = new TrackInfoAsynchronizer();
      _CatalogItemCuePointUpdater = new CatalogItemCuePointUpdater();
      _WaitListCache = new WaitListCache();
      _CatalogItemCache = new CatalogItemCache();
    }
    
    private CuePointPresenter _CuePointPresenter = null;
    private SongInfoCuePointChanger _SongInfoCuePointChanger = null;
    private TrackInfoAsynchronizer _TrackInfoAsynchronizer = null;
    private CatalogItemCuePointUpdater _CatalogItemCuePointUpdater = null;
    private WaitListCache _WaitListCache = null;
    private CatalogItemCache _CatalogItemCache = null;
    
    /// <summary>
    /// Raised from a lambda that invokes the event directly, so a handler must be attached before
    /// the presenter reports elapsed seconds, or the call throws NullReferenceException.
    /// </summary>
    public event System.Action<double, TrackInfo> Out_ChangeElapsedSeconds;

    public void BuildFlows()
    {
      _CuePointPresenter.Out_ChangeElapsedSeconds += (elapsedSeconds, trackInfo) => Out_ChangeElapsedSeconds(elapsedSeconds, trackInfo);
      _CuePointPresenter.Out_SetCueOut += _SongInfoCuePointChanger.In_SetCueOut;
      _SongInfoCuePointChanger.Out_Output += _TrackInfoAsynchronizer.In_Input;
      
      // The asynchronizer output has two subscribers, so each changed TrackInfo reaches both the
      // catalog item updater and the wait-list cache.
      _TrackInfoAsynchronizer.Out_Output += _CatalogItemCuePointUpdater.In_Input;
      _TrackInfoAsynchronizer.Out_Output += _WaitListCache.In_TrackInfo;
      _CatalogItemCuePointUpdater.Out_Output += _CatalogItemCache.In_UpdateContent;
      _CuePointPresenter.Out_SetCueIn += _SongInfoCuePointChanger.In_SetCueIn;
    }

    public void Configure(object value)
    {
    }

    public void Initialize(object value)
    {
      _CuePointPresenter.Initialize(value);
      _CatalogItemCache.Initialize(value);
    }

    public void In_TrackInfoCache(TrackInfoCache trackInfoCache)
    {
      _CuePointPresenter.In_TrackInfoCache(trackInfoCache);
    }

    public void Controls(MonitorOptions monitorControls)
    {
      _CuePointPresenter.Controls(monitorControls);
    }
  }
}
