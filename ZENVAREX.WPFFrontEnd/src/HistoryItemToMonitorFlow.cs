/*
 * Turns a history item into a SongInfo and re-raises it as Out_SongInfo: the event handler's
 * Out_Output feeds the converter, and the converter's Out_Output is forwarded outward.
 * BuildInstances must come before BuildFlows and Initialize, because both use the fields it sets.
 */
using System;
using ZENVAREX.BackEnd.Controllers;
using ZENVAREX.BackEnd.Converters;
using ZENVAREX.BackEnd.Handler;
using ZENVAREX.BackEnd.Presenters;

namespace ZENVAREX.WPFFrontEnd
{
    public class HistoryItemToMonitorFlow
    {
        HistoryItemToMonitorEventHandler _HistoryItemToMonitorEventHandler = null;
        HistoryItemToSongInfoConverter _HistoryItemToSongInfoConverter = null;

        public void BuildInstances(AppBuilder appBuilder)
        {
            _HistoryItemToMonitorEventHandler = new HistoryItemToMonitorEventHandler();
            _HistoryItemToSongInfoConverter = new HistoryItemToSongInfoConverter();
 
        }

        public event Action<Contracts.DataTypes.SongInfo> Out_SongInfo;

        public void BuildFlows()
        {
            _HistoryItemToMonitorEventHandler.Out_Output += x => _HistoryItemToSongInfoConverter.In_Input(x);
            _HistoryItemToSongInfoConverter.Out_Output += x => Out_SongInfo.Invoke(x);
            
        }

        public void Configure(Object value)
        {
        }

        public void Initialize(Object value)
        {
            // Only the event handler receives the value. The converter is never initialized here,
            // and Configure ignores its argument.
            _HistoryItemToMonitorEventHandler.Initialize(value);
        }
    }
}
