/*
 * Finds and shows album art when the track info changes, through a changed trigger, an
 * asynchronizer, the album-art finder and then the presenter. It creates its own
 * TrackInfoChangedTrigger, separate from the one in HistoryItemAddFlow, so each flow has to be
 * handed the track-info cache through its own In_TrackInfoCache.
 */
using ZENVAREX.BackEnd.Asynchronizers;
using ZENVAREX.BackEnd.Caches;
using ZENVAREX.BackEnd.Finders;
using ZENVAREX.BackEnd.Presenters;
using ZENVAREX.BackEnd.Triggers;
using ZENVAREX.Contracts.Controls;

namespace ZENVAREX.WPFFrontEnd
{
	public class TrackInfoAlbumArtFinderFlow
	{
		public void BuildInstances(AppBuilder appBuilder)
		{
			_TrackInfoChangedTrigger = new TrackInfoChangedTrigger();
			_TrackInfoAsynchronizer = new TrackInfoAsynchronizer();
			_TrackInfoAlbumArtFinder = new TrackInfoAlbumArtFinder();
			_AlbumArtPresenter = new AlbumArtPresenter();
		}

		public void BuildFlows()
		{
			// The stages are wired strictly in order, so the finder receives input only after it
			// has passed through the asynchronizer.
			_TrackInfoChangedTrigger.Out_TrackInfo += _TrackInfoAsynchronizer.In_Input;
			_TrackInfoAsynchronizer.Out_Output += _TrackInfoAlbumArtFinder.In_Input;
			_TrackInfoAlbumArtFinder.Out_Output += _AlbumArtPresenter.In_Input;
		}

		public void Configure(object value)
		{
			// no configuration for this flow
		}

		public void Initialize(object value)
		{
			// no initialization for this flow
		}

		public void Options(SinglePlayerOptions options)
		{
			_AlbumArtPresenter.Options(options);
		}

		#region "Passthroughs"
		public void In_TrackInfoCache(TrackInfoCache trackInfoCache)
		{
			_TrackInfoChangedTrigger.In_TrackInfoCache(trackInfoCache);
		}
		#endregion

		TrackInfoChangedTrigger _TrackInfoChangedTrigger = null;
		TrackInfoAsynchronizer _TrackInfoAsynchronizer = null;
		TrackInfoAlbumArtFinder _TrackInfoAlbumArtFinder = null;
		AlbumArtPresenter _AlbumArtPresenter = null;
	}
}
