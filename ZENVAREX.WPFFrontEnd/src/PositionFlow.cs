/*
 * Keeps a position display in step with playback and carries seek requests to the player. Observer
 * readings go to the presenter. A seek from the presenter, or from In_ChangeElapsedSeconds, goes
 * to the changer, and the changer's own position output returns to the presenter.
 */
using ZENVAREX.BackEnd.Caches;
using ZENVAREX.BackEnd.Changers;
using ZENVAREX.BackEnd.Observers;
using ZENVAREX.BackEnd.Presenters;
using ZENVAREX.Contracts.Controls;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.WPFFrontEnd
{
	public class PositionFlow
	{
		public void BuildInstances(AppBuilder appBuilder)
		{
			_PositionObserver = new PositionObserver();
			_PositionPresenter = new PositionPresenter();
			_PositionChanger = new PositionChanger();
		}

		public void BuildFlows()
		{
			_PositionObserver.Out_PositionInfo += _PositionPresenter.In_PositionInfo;
			_PositionPresenter.Out_ChangeElapsedSeconds += _PositionChanger.In_ChangeElapsedSeconds;
			// Loops the changer's result back into the presenter, so the presenter receives
			// positions from the changer as well as from the observer.
			_PositionChanger.Out_PositionInfo += _PositionPresenter.In_PositionInfo;
		}

		public void Configure(object value)
		{
			// no configuration
		}

		public void Initialize(object value)
		{
			_PositionChanger.Initialize(value);
		}

		public void PositionOptions(PositionOptions options)
		{
			_PositionPresenter.Options(options);
		}

		#region "Passthroughs"
		public void In_TrackInfoCache(TrackInfoCache trackInfoCache)
		{
			// The changer is not given the cache; only the observer and the presenter receive it.
			_PositionObserver.In_TrackInfoCache(trackInfoCache);
			_PositionPresenter.In_TrackInfoCache(trackInfoCache);
		}

		public void In_ChangeElapsedSeconds(double elapsedSeconds, TrackInfo trackInfo)
		{
			_PositionChanger.In_ChangeElapsedSeconds(elapsedSeconds, trackInfo);
		}
		#endregion

		PositionObserver _PositionObserver = null;
		PositionPresenter _PositionPresenter = null;
		PositionChanger _PositionChanger = null;
	}
}
