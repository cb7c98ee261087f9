/*
 * Wires the chain that loads the items of a history date: the date info event handler's output
 * goes through an asynchronizer to the item loader, and the loader's items reach the presenter.
 * BuildInstances must come before BuildFlows and Initialize, which both use the fields it sets.
 */
using System;
using ZENVAREX.BackEnd.Asynchronizers;
using ZENVAREX.BackEnd.Handler;
using ZENVAREX.BackEnd.Parts;
using ZENVAREX.BackEnd.Presenters;

namespace ZENVAREX.WPFFrontEnd
{
    public class HistoryItemLoadFlow
    {
        public void BuildInstances(AppBuilder appBuilder)
        {
            _HistoryDateInfoEventHandler = new HistoryDateInfoEventHandler();
            _HistoryDateInfoAsynchronizer = new HistoryDateInfoAsynchronizer();
            _HistoryItemLoader = new HistoryItemLoader();
            _HistoryItemPresenter = new HistoryItemPresenter();
        }

        public void BuildFlows()
        {
            _HistoryDateInfoEventHandler.Out_HistoryDateInfo += _HistoryDateInfoAsynchronizer.In_Input;
            _HistoryDateInfoAsynchronizer.Out_Output += _HistoryItemLoader.In_HistoryDateInfo;
            _HistoryItemLoader.Out_HistoryItems += _HistoryItemPresenter.In_HistoryItems;
        }

        public void Configure(Object value)
        {
            
        }
        /// <summary>
        /// As in the item delete flow, only the handler and the presenter are initialized; the
        /// asynchronizer and the loader get no Initialize call.
        /// </summary>
        public void Initialize(Object value)
        {
            _HistoryDateInfoEventHandler.Initialize(value);
            _HistoryItemPresenter.Initialize(value);
        }

        private HistoryDateInfoEventHandler _HistoryDateInfoEventHandler = null;
        private HistoryDateInfoAsynchronizer _HistoryDateInfoAsynchronizer = null;
        private HistoryItemLoader _HistoryItemLoader = null;
        private HistoryItemPresenter _HistoryItemPresenter = null;
    }
}
