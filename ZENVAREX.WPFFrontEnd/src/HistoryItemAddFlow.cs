/*
 * Builds a linear pipeline that turns track-info changes into inserted history items: changed
 * trigger, add trigger, asynchronizer, a converter to a history item, then the inserter. Only the
 * first stage receives the track-info cache, so every later stage depends only on what the stage
 * before it emits.
 */
using ZENVAREX.BackEnd.Asynchronizers;
using ZENVAREX.BackEnd.Caches;
using ZENVAREX.BackEnd.Converters;
using ZENVAREX.BackEnd.Inserters;
using ZENVAREX.BackEnd.Triggers;
using ZENVAREX.Contracts.Controls;

namespace ZENVAREX.WPFFrontEnd
{
	public class HistoryItemAddFlow
	{
		public void BuildInstances(AppBuilder appBuilder)
		{
			_TrackInfoChangedTrigger = new TrackInfoChangedTrigger();
			_HistoryItemAddTrigger = new HistoryItemAddTrigger();
			_TrackInfoAsynchronizer = new TrackInfoAsynchronizer();
			_TrackInfoToHistoryItemConverter = new TrackInfoToHistoryItemConverter();
			_HistoryItemInserter = new HistoryItemInserter();
		}

		public void BuildFlows()
		{
			// Each stage's Out_ event is subscribed to the next stage's In_ handler. Calling
			// BuildFlows a second time would attach every handler again, and each would then run
			// twice per event.
			_TrackInfoChangedTrigger.Out_TrackInfo += _HistoryItemAddTrigger.In_Input;
			_HistoryItemAddTrigger.Out_Output += _TrackInfoAsynchronizer.In_Input;
			_TrackInfoAsynchronizer.Out_Output += _TrackInfoToHistoryItemConverter.In_Input;
			_TrackInfoToHistoryItemConverter.Out_Output += _HistoryItemInserter.In_Input;
		}

		public void Configure(object value)
		{
			// no configuration
		}

		public void Initialize(object value)
		{
			// no initialization
		}

		#region "Passthroughs"
		public void In_TrackInfoCache(TrackInfoCache trackInfoCache)
		{
			_TrackInfoChangedTrigger.In_TrackInfoCache(trackInfoCache);
		}
		#endregion

		TrackInfoChangedTrigger _TrackInfoChangedTrigger = null;
		HistoryItemAddTrigger _HistoryItemAddTrigger = null;
		TrackInfoAsynchronizer _TrackInfoAsynchronizer = null;
		TrackInfoToHistoryItemConverter _TrackInfoToHistoryItemConverter = null;
		HistoryItemInserter _HistoryItemInserter = null;
	}
}
