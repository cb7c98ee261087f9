/*
 * Groups three fader components behind one object and relays their outgoing events. BuildInstances
 * must run before BuildFlows, Initialize and the In_ methods, because each of those dereferences
 * fader fields that start out null.
 */
using ZENVAREX.BackEnd.Caches;
using ZENVAREX.BackEnd.Faders;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Enumerations;
using System;

namespace ZENVAREX.WPFFrontEnd
{
	public class FaderFlow
	{
		public void BuildInstances(AppBuilder appBuilder)
		{
			_PlayerInFader = new PlayerInFader();
			_PlayerOutFader = new PlayerOutFader();
			_PlayerNowFader = new PlayerNowFader();
		}

		public void BuildFlows()
		{
			// The anonymous delegates read this flow's events only when a fader fires, so handlers
			// attached to this flow after BuildFlows still receive them; the out and now faders
			// both feed the same Out_FadeOutStarted.
			_PlayerInFader.Out_ChangePlayState += delegate (PlayCommands playCommand, TrackInfo trackInfo) { Out_ChangePlayState(playCommand, trackInfo); };
			_PlayerOutFader.Out_FadeOutStarted += delegate () { Out_FadeOutStarted(); };
			_PlayerNowFader.Out_FadeOutStarted += delegate () { Out_FadeOutStarted(); };
		}

		public void Configure(object value)
		{
			// no configuration
		}

		public void Initialize(object value)
		{
			_PlayerInFader.Initialize(value);
			_PlayerOutFader.Initialize(value);
		}

		public void In_StartToFadeIn()
		{
			_PlayerInFader.In_StartToFadeIn();
		}

		public void In_FadeNow(TrackInfo trackInfo)
		{
			_PlayerNowFader.In_FadeNow(trackInfo);
		}

		public void In_TrackInfoCache(TrackInfoCache trackInfoCache)
		{
			_PlayerInFader.In_TrackInfoCache(trackInfoCache);
			_PlayerOutFader.In_TrackInfoCache(trackInfoCache);
		}

		public event Action<PlayCommands, TrackInfo> Out_ChangePlayState;

		public event Action Out_FadeOutStarted;

		PlayerInFader _PlayerInFader = null;
		PlayerOutFader _PlayerOutFader = null;
		PlayerNowFader _PlayerNowFader = null;
	}
}
