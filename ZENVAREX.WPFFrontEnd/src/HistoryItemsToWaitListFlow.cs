/*
 * Carries history items from a wait-list button handler through an asynchronizer and a converter,
 * then re-raises the resulting SongInfo sequence as Out_SongInfos. Data moves one way: handler
 * Out_Output to asynchronizer In_Input, then to converter In_Input, then outward. BuildInstances
 * must come before BuildFlows and Initialize, because both use the fields it sets.
 */
using System;
using System.Collections.Generic;
using ZENVAREX.BackEnd.Asynchronizers;
using ZENVAREX.BackEnd.Converters;
using ZENVAREX.BackEnd.Handler;
using ZENVAREX.BackEnd.Presenters;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.WPFFrontEnd
{
    public class HistoryItemsToWaitListFlow
    {
        HistoryItemsToWaitListButtonEventHandler _HistoryItemsToWaitListButtonEventHandler = null;
        HistoryItemsAsynchronizer _HistoryItemsAsynchronizer = null;
        HistoryItemsToSongInfosConverter _HistoryItemsToSongInfosConverter = null;

        public void BuildInstances(AppBuilder appBuilder)
        {
            _HistoryItemsToWaitListButtonEventHandler = new HistoryItemsToWaitListButtonEventHandler();
            _HistoryItemsAsynchronizer = new HistoryItemsAsynchronizer();
            _HistoryItemsToSongInfosConverter = new HistoryItemsToSongInfosConverter();
        }

        public event Action<IEnumerable<SongInfo>> Out_SongInfos;

        public void BuildFlows()
        {
            // Unlike HistoryItemToMonitorFlow, an asynchronizer stage sits between the handler and
            // the converter, and the payload is a collection rather than a single item.
            _HistoryItemsToWaitListButtonEventHandler.Out_Output += x => _HistoryItemsAsynchronizer.In_Input(x);
            _HistoryItemsAsynchronizer.Out_Output += x => _HistoryItemsToSongInfosConverter.In_Input(x);
            _HistoryItemsToSongInfosConverter.Out_Output += x => Out_SongInfos.Invoke(x);
        }

        public void Configure(Object value)
        {
        }

        public void Initialize(Object value)
        {
            // Only the button handler receives the value; the asynchronizer and converter are not
            // initialized by this flow.
            _HistoryItemsToWaitListButtonEventHandler.Initialize(value);
        }
    }
}
