/*
 * Shows stream volume and applies volume changes requested through the presenter. The observer
 * reports volume to the presenter, and the presenter's change requests go to a track-info volume
 * changer. Unlike PositionFlow, the changer's result is not routed back, so within this flow the
 * presenter learns of a new volume only through the observer.
 */
using ZENVAREX.BackEnd.Caches;
using ZENVAREX.BackEnd.Changers;
using ZENVAREX.BackEnd.Observers;
using ZENVAREX.BackEnd.Presenters;
using ZENVAREX.Contracts.Controls;

namespace ZENVAREX.WPFFrontEnd
{
	public class StreamVolumeFlow
	{
		public void BuildInstances(AppBuilder appBuilder)
		{
			_StreamVolumeObserver = new StreamVolumeObserver();
			_StreamVolumePresenter = new StreamVolumePresenter();
			_TrackInfoVolumeChanger = new TrackInfoVolumeChanger();
		}

		public void BuildFlows()
		{
			_StreamVolumeObserver.Out_StreamVolumeInfo += _StreamVolumePresenter.In_StreamVolumeInfo;
			_StreamVolumePresenter.Out_ChangeStreamVolume += _TrackInfoVolumeChanger.In_Input;
		}

		public void Configure(object value)
		{
			// no configuration
		}

		public void Initialize(object value)
		{
			_StreamVolumeObserver.Initialize(value);
			// The presenter receives no Initialize value; only the observer and the changer are
			// passed it.
			_TrackInfoVolumeChanger.Initialize(value);
		}

		#region "Passthroughs"

		public void StreamVolumeOptions(StreamVolumeOptions controls)
		{
			_StreamVolumePresenter.Options(controls);
		}

		public void In_TrackInfoCache(TrackInfoCache trackInfoCache)
		{
			_StreamVolumeObserver.In_TrackInfoCache(trackInfoCache);
			_StreamVolumePresenter.In_TrackInfoCache(trackInfoCache);
		}
		#endregion

		StreamVolumeObserver _StreamVolumeObserver = null;
		StreamVolumePresenter _StreamVolumePresenter = null;
		TrackInfoVolumeChanger _TrackInfoVolumeChanger = null;
	}
}
