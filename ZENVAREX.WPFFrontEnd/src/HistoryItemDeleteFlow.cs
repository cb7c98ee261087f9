/*
 * Wires the chain for deleting history items: the delete event handler's output goes through an
 * asynchronizer to the deleter, and the converter turns the deleter's result into a history date
 * info. That date info makes the loader reload the items, which the presenter then receives. Parts
 * are created in BuildInstances and linked in BuildFlows, and both must run before Initialize.
 */
using System;
using ZENVAREX.BackEnd.Asynchronizers;
using ZENVAREX.BackEnd.Converters;
using ZENVAREX.BackEnd.Deleters;
using ZENVAREX.BackEnd.Handler;
using ZENVAREX.BackEnd.Parts;
using ZENVAREX.BackEnd.Presenters;

namespace ZENVAREX.WPFFrontEnd
{
    public class HistoryItemDeleteFlow
    {
        public void BuildInstances(AppBuilder appBuilder)
        {
            _HistoryItemsDeleteEventHandler = new HistoryItemsDeleteEventHandler();
            _HistoryItemsAsynchronizer = new HistoryItemsAsynchronizer();
            _HistoryItemsDeleter = new HistoryItemsDeleter();
            _HistoryItemsToHistoryDateInfoConverter = new HistoryItemsToHistoryDateInfoConverter();
            _HistoryItemLoader = new HistoryItemLoader();
            _HistoryItemPresenter = new HistoryItemPresenter();
        }

        public void BuildFlows()
        {
            _HistoryItemsDeleteEventHandler.Out_Output += _HistoryItemsAsynchronizer.In_Input;
            _HistoryItemsAsynchronizer.Out_Output += _HistoryItemsDeleter.In_Input;
            _HistoryItemsDeleter.Out_Output += _HistoryItemsToHistoryDateInfoConverter.In_Input;
            // The converter feeds In_HistoryDateInfo, the same loader input that the item load
            // flow uses, so after a delete the items of that date are loaded again.
            _HistoryItemsToHistoryDateInfoConverter.Out_Output += _HistoryItemLoader.In_HistoryDateInfo;
            _HistoryItemLoader.Out_HistoryItems += _HistoryItemPresenter.In_HistoryItems;
        }

        public void Configure(Object value)
        {
            
        }
        /// <summary>
        /// Only the two ends of the chain, the event handler and the presenter, get Initialize; the
        /// asynchronizer, deleter, converter and loader get no such call.
        /// </summary>
        public void Initialize(Object value)
        {
            _HistoryItemsDeleteEventHandler.Initialize(value);
            _HistoryItemPresenter.Initialize(value);
        }

        private HistoryItemsDeleteEventHandler _HistoryItemsDeleteEventHandler = null;
        private HistoryItemsAsynchronizer _HistoryItemsAsynchronizer = null;
        private HistoryItemsDeleter _HistoryItemsDeleter = null;
        private HistoryItemsToHistoryDateInfoConverter _HistoryItemsToHistoryDateInfoConverter = null;
        private HistoryItemLoader _HistoryItemLoader = null;
        private HistoryItemPresenter _HistoryItemPresenter = null;
    }
}
