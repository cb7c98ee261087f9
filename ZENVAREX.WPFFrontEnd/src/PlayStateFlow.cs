/*
 * Routes play-state commands to one changer from two sources: the presenter's Out_ChangePlayState
 * event and direct In_ChangePlayState calls. Only the presenter receives Initialize, options and
 * the track-info cache; the changer receives nothing but commands.
 */
using ZENVAREX.BackEnd.Caches;
using ZENVAREX.BackEnd.Changers;
using ZENVAREX.BackEnd.Presenters;
using ZENVAREX.Contracts.Controls;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Enumerations;

namespace ZENVAREX.WPFFrontEnd
{
	public class PlayStateFlow
	{
		public void BuildInstances(AppBuilder appBuilder)
		{
			_PlayStatePresenter = new PlayStatePresenter();
			_PlayStateChanger = new PlayStateChanger();
		}

		public void BuildFlows()
		{
			_PlayStatePresenter.Out_ChangePlayState += _PlayStateChanger.In_ChangePlayState;
		}

		public void Configure(object value)
		{
			// nothing to configure
		}

		public void Initialize(object value)
		{
			_PlayStatePresenter.Initialize(value);
		}

		#region "Passthroughs"
		public void In_TrackInfoCache(TrackInfoCache trackInfoCache)
		{
			_PlayStatePresenter.In_TrackInfoCache(trackInfoCache);
		}

		/// <summary>
		/// Has the same signature as FaderFlow.Out_ChangePlayState, so that event can be subscribed
		/// to this method directly.
		/// </summary>
		public void In_ChangePlayState(PlayCommands playCommand, TrackInfo trackInfo)
		{
			_PlayStateChanger.In_ChangePlayState(playCommand, trackInfo);
		}

		public void PlayStateOptions(PlayStateOptions options)
		{
			_PlayStatePresenter.Options(options);
		}
		#endregion

		PlayStatePresenter _PlayStatePresenter = null;
		PlayStateChanger _PlayStateChanger = null;
	}
}
