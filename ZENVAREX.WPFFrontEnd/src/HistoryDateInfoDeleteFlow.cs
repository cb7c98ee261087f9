/*
 * Wires a chain for deleting a history date: the context menu handler's output goes through an
 * asynchronizer to the deleter, the deleter's output sets off the loader, and the loader hands the
 * loaded date infos to the presenter. Callers must run BuildInstances, then BuildFlows, then
 * Initialize, because BuildFlows subscribes to events on the fields that BuildInstances sets and
 * would throw a NullReferenceException while they are still null.
 */
using System;
using ZENVAREX.BackEnd.Asynchronizers;
using ZENVAREX.BackEnd.Deleters;
using ZENVAREX.BackEnd.Handler;
using ZENVAREX.BackEnd.Parts;
using ZENVAREX.BackEnd.Presenters;

namespace ZENVAREX.WPFFrontEnd
{
    public class HistoryDateInfoDeleteFlow
    {
        /// <summary>
        /// The appBuilder argument is not used here, and each of the five parts is created fresh
        /// for this flow.
        /// </summary>
        public void BuildInstances(AppBuilder appBuilder)
        {
            _HistoryDateInfoContextMenuHandler = new HistoryDateInfoContextMenuHandler();
            _HistoryDateInfoAsynchronizer = new HistoryDateInfoAsynchronizer();
            _HistoryDateInfoDeleter = new HistoryDateInfoDeleter();
            _HistoryDateInfoLoader = new HistoryDateInfoLoader();
            _HistoryDateInfoPresenter = new HistoryDateInfoPresenter();
        }

        public void BuildFlows()
        {
            _HistoryDateInfoContextMenuHandler.Out_Output += _HistoryDateInfoAsynchronizer.In_Input;
            _HistoryDateInfoAsynchronizer.Out_Output += _HistoryDateInfoDeleter.In_Input;
            _HistoryDateInfoDeleter.Out_Output += _HistoryDateInfoLoader.In_Input;
            _HistoryDateInfoLoader.Out_HistoryDateInfos += _HistoryDateInfoPresenter.In_HistoryDateInfos;
        }

        public void Configure(Object value)
        {
            
        }
        /// <summary>
        /// Only the handler, the presenter and the loader are initialized; the asynchronizer and
        /// the deleter in the middle of the chain get no Initialize call here.
        /// </summary>
        public void Initialize(Object value)
        {
            _HistoryDateInfoContextMenuHandler.Initialize(value);
            // The presenter first: the loader sends the dates from a thread of its own.
            _HistoryDateInfoPresenter.Initialize(value);
            _HistoryDateInfoLoader.Initialize(value);
        }

        private HistoryDateInfoContextMenuHandler _HistoryDateInfoContextMenuHandler = null;
        private HistoryDateInfoAsynchronizer _HistoryDateInfoAsynchronizer = null;
        private HistoryDateInfoDeleter _HistoryDateInfoDeleter = null;
        private HistoryDateInfoLoader _HistoryDateInfoLoader = null;
        private HistoryDateInfoPresenter _HistoryDateInfoPresenter = null;
    }
}
