 /*
  * Drives the player's track sequence. Songs from the nested drag-drop flow pass a play filter and
  * a song manager, are converted to a player-specific info and then to a TrackInfo, and are
  * prepared for playback. Each prepared track is fanned out to an end observer, back to the
  * filter, and to Out_NewTrack. A finished track goes from the end observer back into the song
  * manager, which also holds the wait-list items, closing a loop. Lifecycle calls reach the nested
  * flow after this flow's own steps.
  */
 using System;


namespace ZENVAREX.WPFFrontEnd
{
	public class PlayerTrackManagerFlow
	{
		public event Action<ZENVAREX.Contracts.DataTypes.TrackInfo> Out_NewTrack;

		public PlayerDragDropFlow PlayerDragDropFlowInstance
		{
			get;
			private set;
		}
		ZENVAREX.BackEnd.Parts.TrackInfoPlayFilter _TrackInfoPlayFilter { get; set; }
		ZENVAREX.BackEnd.Managers.PlayerSongManager _PlayerSongManager { get; set; }
		ZENVAREX.BackEnd.Converters.SongInfoToBassInfoConverter _SongInfoToBassInfoConverter { get; set; }
		ZENVAREX.BackEnd.Converters.BassInfoToTrackInfoConverter _BassInfoToTrackInfoConverter { get; set; }
		ZENVAREX.BackEnd.Preparers.PrepareTrackForPlayer _PrepareTrackForPlayer { get; set; }
		ZENVAREX.BackEnd.Observers.TrackInfoEndedObserver _TrackInfoEndedObserver { get; set; }

		public PlayerTrackManagerFlow()
		{
			// The nested flow is created in the constructor rather than in BuildInstances. It
			// therefore exists as soon as this object does, and its lifecycle methods can be
			// called from this flow's own.
			PlayerDragDropFlowInstance = new PlayerDragDropFlow();
		}

		public void BuildInstances(AppBuilder appBuilder)
		{
			_TrackInfoPlayFilter = new ZENVAREX.BackEnd.Parts.TrackInfoPlayFilter();
			_PlayerSongManager = new ZENVAREX.BackEnd.Managers.PlayerSongManager();
			_SongInfoToBassInfoConverter = new ZENVAREX.BackEnd.Converters.SongInfoToBassInfoConverter();
			_BassInfoToTrackInfoConverter = new ZENVAREX.BackEnd.Converters.BassInfoToTrackInfoConverter();
			_PrepareTrackForPlayer = new ZENVAREX.BackEnd.Preparers.PrepareTrackForPlayer();
			_TrackInfoEndedObserver = new ZENVAREX.BackEnd.Observers.TrackInfoEndedObserver();
			PlayerDragDropFlowInstance.BuildInstances(appBuilder);
		}

		public void BuildFlows()
		{
			PlayerDragDropFlowInstance.Out_SongInfo += _TrackInfoPlayFilter.In_SongInfo;
			_TrackInfoPlayFilter.Out_SongInfo += _PlayerSongManager.In_SongInfo;
			_PlayerSongManager.Out_SongInfo += _SongInfoToBassInfoConverter.In_Input;
			_SongInfoToBassInfoConverter.Out_Output += _BassInfoToTrackInfoConverter.In_Input;
			_BassInfoToTrackInfoConverter.Out_Output += _PrepareTrackForPlayer.In_NewTrack;
			// Multicast handlers run in the order they were subscribed. For each prepared track,
			// the end observer is told first, then the filter, then outside subscribers of
			// Out_NewTrack.
			_PrepareTrackForPlayer.Out_NewTrack += _TrackInfoEndedObserver.In_NewTrack;
			_PrepareTrackForPlayer.Out_NewTrack += _TrackInfoPlayFilter.In_TrackInfo;
			_PrepareTrackForPlayer.Out_NewTrack += delegate(ZENVAREX.Contracts.DataTypes.TrackInfo trackInfo) { Out_NewTrack(trackInfo); };
			_TrackInfoEndedObserver.Out_TrackEnded += _PlayerSongManager.In_TrackEnded;
			PlayerDragDropFlowInstance.BuildFlows();
		}

		public void Configure(object value)
		{
			PlayerDragDropFlowInstance.Configure(value);
		}

		public void Initialize(object value)
		{
			_SongInfoToBassInfoConverter.Initialize(value);
			_PrepareTrackForPlayer.Initialize(value);
			_TrackInfoEndedObserver.Initialize(value);
			PlayerDragDropFlowInstance.Initialize(value);
		}

		public void Options(ZENVAREX.Contracts.Controls.SinglePlayerOptions options)
		{
			PlayerDragDropFlowInstance.Options(options);
		}

		#region "Passthroughs"
		public void In_WaitListItems(ZENVAREX.Contracts.Collections.ObservableRangeCollection<ZENVAREX.Contracts.DataTypes.WaitListInfo> waitListItems)
		{
			_PlayerSongManager.In_WaitListItems(waitListItems);
		}
		#endregion
	}
}
