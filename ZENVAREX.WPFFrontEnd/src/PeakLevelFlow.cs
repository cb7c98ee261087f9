/*
 * Feeds peak-level readings from an observer to a presenter, in one direction only. Only the
 * observer receives Initialize and the track-info cache, and only the presenter receives options.
 */
using ZENVAREX.BackEnd.Caches;
using ZENVAREX.BackEnd.Observers;
using ZENVAREX.BackEnd.Presenters;
using ZENVAREX.Contracts.Controls;

namespace ZENVAREX.WPFFrontEnd
{
	public class PeakLevelFlow
	{
		public void BuildInstances(AppBuilder appBuilder)
		{
			_PeakLevelObserver = new PeakLevelObserver();
			_PeakLevelPresenter = new PeakLevelPresenter();
		}

		public void BuildFlows()
		{
			// This is the only wiring in the flow; nothing travels back from the presenter to the
			// observer.
			_PeakLevelObserver.Out_PeakInfo += _PeakLevelPresenter.In_PeakInfo;
		}

		public void Configure(object value)
		{
			// no configuration
		}

		public void Initialize(object value)
		{
			_PeakLevelObserver.Initialize(value);
		}

		public void PeakLevelOptions(PeakLevelOptions options)
		{
			_PeakLevelPresenter.Options(options);
		}

		#region "Passthroughs"
		public void In_TrackInfoCache(TrackInfoCache trackInfoCache)
		{
			_PeakLevelObserver.In_TrackInfoCache(trackInfoCache);
		}
		#endregion

		PeakLevelObserver _PeakLevelObserver = null;
		PeakLevelPresenter _PeakLevelPresenter = null;
	}
}
