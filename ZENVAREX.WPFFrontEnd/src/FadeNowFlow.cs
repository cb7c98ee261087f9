/*
 * Wires a fade-now loop for the left and right players and exposes its results as events. The
 * controller's Out_FadeNowIsPossible passes through the synchronizer's Process into the presenter,
 * and the presenter's Out_FadeNow calls back into the controller's In_FadeNow. The controller's
 * per-player outputs are re-raised as this flow's two Out_ events. Track loads enter through the
 * two In_ methods, and presenter options come from the UI configurator.
 */
using ZENVAREX.BackEnd.Controllers;
using ZENVAREX.BackEnd.Presenters;
using ZENVAREX.BackEnd.Synchronizers;
using ZENVAREX.Contracts.DataTypes;
using System;

namespace ZENVAREX.WPFFrontEnd
{
    public class FadeNowFlow
    {
        FadeNowController _FadeNowController = null;
        FadeNowSynchronizer _FadeNowSynchronizer = null;
        FadeNowPresenter _FadeNowPresenter = null;
        /// <summary>
        /// Taken from the app builder's SingleInstances rather than constructed here, the same way
        /// SettingsFlow obtains it.
        /// </summary>
        ZENVAREX.BackEnd.UIConfigurators.ConfigureUIControls _ConfigureUIControls = null;

        /// <summary>
        /// Must run before BuildFlows and the In_ methods, because those dereference these fields,
        /// which stay null until this call.
        /// </summary>
        public void BuildInstances(AppBuilder appBuilder)
        {
            _FadeNowController = new FadeNowController();
            _FadeNowSynchronizer = new FadeNowSynchronizer();
            _FadeNowPresenter = new FadeNowPresenter();
            _ConfigureUIControls = appBuilder.SingleInstances.ConfigureUIControlsInstance;
        }

        public event Action<TrackInfo> Out_RightPlayerFadeNow;
        public event Action<TrackInfo> Out_LeftPlayerFadeNow;

        public void BuildFlows()
        {
            _FadeNowController.Out_FadeNowIsPossible += x => _FadeNowSynchronizer.Process(x);
            _FadeNowSynchronizer.Result += x => _FadeNowPresenter.In_FadeNowIsPossible(x);
            _FadeNowPresenter.Out_FadeNow += () => _FadeNowController.In_FadeNow();
            _FadeNowController.Out_LeftPlayerFadeNow += x => Out_LeftPlayerFadeNow.Invoke(x);
            _FadeNowController.Out_RightPlayerFadeNow += x => Out_RightPlayerFadeNow.Invoke(x);
            _ConfigureUIControls.OptionsOutputPin += x => _FadeNowPresenter.Options(x);
        }

        public void Configure(Object value)
        {
        }

        public void Initialize(Object value)
        {
        }

        public void In_LeftPlayerLoadedTrack(TrackInfo trackInfo)
        {
            _FadeNowController.In_LeftPlayerLoadedTrack(trackInfo);
        }

        public void In_RightPlayerLoadedTrack(TrackInfo trackInfo)
        {
            _FadeNowController.In_RightPlayerLoadedTrack(trackInfo);
        }
    }
}
