/*
 * Connects a history date loader directly to a presenter, so the date infos the loader emits reach
 * the presenter, and no user action starts this chain. BuildInstances must run before BuildFlows
 * and Initialize, which both use the two fields it sets.
 */
using System;
using ZENVAREX.BackEnd.Parts;
using ZENVAREX.BackEnd.Presenters;

namespace ZENVAREX.WPFFrontEnd
{
    public class HistoryDateInfoLoadFlow
    {
        /// <summary>
        /// The appBuilder argument is not used; both parts are created new for this flow.
        /// </summary>
        public void BuildInstances(AppBuilder appBuilder)
        {
            _HistoryDateInfoLoader = new HistoryDateInfoLoader();
            _HistoryDateInfoPresenter = new HistoryDateInfoPresenter();
        }

        public void BuildFlows()
        {
            _HistoryDateInfoLoader.Out_HistoryDateInfos += _HistoryDateInfoPresenter.In_HistoryDateInfos;
        }

        public void Configure(Object value)
        {
            
        }
        public void Initialize(Object value)
        {
            // The presenter first: the loader sends the dates from a thread of its own.
            _HistoryDateInfoPresenter.Initialize(value);
            _HistoryDateInfoLoader.Initialize(value);
        }

        private HistoryDateInfoLoader _HistoryDateInfoLoader = null;
        private HistoryDateInfoPresenter _HistoryDateInfoPresenter = null;
    }
}
