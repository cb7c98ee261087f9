/*
 * Turns a dropped batch of history items plus one WaitListInfo into a sequence of WaitListInfo
 * values and that single entry, using a chain of event-wired back-end stages. BuildInstances must
 * run before BuildFlows, because BuildFlows subscribes handlers on the instances it creates. Input
 * enters through DefaultInputPin into the splitter. The history items become SongInfo values and
 * then WaitListInfo values, while the lone WaitListInfo bypasses both converters. The joiner
 * combines the two branches and raises its result on DefaultOutputPin.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xaml;
using System.Windows.Threading;
using Wpf.HelperLibrary;
using ZENVAREX.Contracts.Patterns;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.BackEnd.Splitters;
using ZENVAREX.BackEnd.Converters;
using ZENVAREX.BackEnd.Joiners;
using System.Windows.Controls;
using Microsoft.Win32;


namespace ZENVAREX.WPFFrontEnd
{
    public class WaitListDropHistoryItemFlow
    {
        #region Instances
        /// <summary>
        /// This field is null until BuildInstances runs, and it is used without checks by
        /// BuildFlows and DefaultInputPin.
        /// </summary>
        private ZENVAREX.BackEnd.Splitters.HistoryItemsWaitListInfoSplitter _HistoryItemsWaitListInfoSplitter = null;
        private ZENVAREX.BackEnd.Converters.HistoryItemsToSongInfosConverter _HistoryItemsToSongInfosConverter = null;
        private ZENVAREX.BackEnd.Converters.SongInfosToWaitListInfosConverter _SongInfosToWaitListInfosConverter = null;
        private ZENVAREX.BackEnd.Joiners.WaitListInfosWaitListInfoJoiner _WaitListInfosWaitListInfoJoiner = null;
        #endregion

        #region Build Instance Methods
        public void BuildInstances(AppBuilder appBuilder)
        {
            _HistoryItemsWaitListInfoSplitter = new ZENVAREX.BackEnd.Splitters.HistoryItemsWaitListInfoSplitter();
            _HistoryItemsToSongInfosConverter = new ZENVAREX.BackEnd.Converters.HistoryItemsToSongInfosConverter();
            _SongInfosToWaitListInfosConverter = new ZENVAREX.BackEnd.Converters.SongInfosToWaitListInfosConverter();
            _WaitListInfosWaitListInfoJoiner = new ZENVAREX.BackEnd.Joiners.WaitListInfosWaitListInfoJoiner();
        }

        #endregion

        #region Build Flow Methods
        public void BuildFlows()
        {
            // The two splitter outputs are routed separately: the items go through the conversions
            // and the single WaitListInfo goes directly to the joiner's second input.
            _HistoryItemsWaitListInfoSplitter.Out_Output1 += new Action<IEnumerable<HistoryItem>>(_HistoryItemsToSongInfosConverter.In_Input);
            _HistoryItemsWaitListInfoSplitter.Out_Output2 += new Action<WaitListInfo>(_WaitListInfosWaitListInfoJoiner.In_Input2);
            _HistoryItemsToSongInfosConverter.Out_Output += new Action<IEnumerable<SongInfo>>(_SongInfosToWaitListInfosConverter.In_Input);
            _SongInfosToWaitListInfosConverter.Out_Output += new Action<IEnumerable<WaitListInfo>>(_WaitListInfosWaitListInfoJoiner.In_Input1);
            // The lambda reads _DefaultOutputPin at call time rather than at wiring time, so later
            // subscribers are honored. At least one subscriber must exist when output fires,
            // because the field is called directly.
            _WaitListInfosWaitListInfoJoiner.Out_Output += (waitListInfos, beforeItem) => _DefaultOutputPin(waitListInfos, beforeItem);
        }

        #endregion

        #region Configure and Initialize
        public void Configure(object value)
        {
        }

        public void Initialize(object value)
        {
        }

        #endregion

        #region Default Pins
        private Action<IEnumerable<WaitListInfo>, WaitListInfo> _DefaultOutputPin;
        public event Action<IEnumerable<WaitListInfo>, WaitListInfo> DefaultOutputPin
        {
            add
            {
                Action<IEnumerable<WaitListInfo>, WaitListInfo> current =  this._DefaultOutputPin;
                Action<IEnumerable<WaitListInfo>, WaitListInfo> snapshot;
                do
                {
                   snapshot = current;
                   // The swap succeeds only if no other thread replaced _DefaultOutputPin since
                   // snapshot was taken. Otherwise CompareExchange returns the newer delegate,
                   // current no longer equals snapshot, and the combine is redone on the newer
                   // delegate, so concurrent adds are not lost.
                   current = System.Threading.Interlocked.CompareExchange<Action<IEnumerable<WaitListInfo>, WaitListInfo>>(ref this._DefaultOutputPin, (Action<IEnumerable<WaitListInfo>, WaitListInfo>)Delegate.Combine(snapshot, value), snapshot);
                }    while(current != snapshot);
            }
            remove
            {
                Action<IEnumerable<WaitListInfo>, WaitListInfo> current =  this._DefaultOutputPin;
                Action<IEnumerable<WaitListInfo>, WaitListInfo> snapshot;
                do
                {
                   snapshot = current;
                   // This mirrors add with Delegate.Remove. If value is not in the invocation
                   // list, the stored delegate does not change.
                   current = System.Threading.Interlocked.CompareExchange<Action<IEnumerable<WaitListInfo>, WaitListInfo>>(ref this._DefaultOutputPin, (Action<IEnumerable<WaitListInfo>, WaitListInfo>)Delegate.Remove(snapshot, value), snapshot);
                }    while(current != snapshot);
            }
        }


        /// <summary>
        /// Forwards the history items and the WaitListInfo unchanged to the splitter. It needs
        /// BuildInstances and BuildFlows to have run first.
        /// </summary>
        public void DefaultInputPin(IEnumerable<HistoryItem> input1, WaitListInfo input2)
        {
        _HistoryItemsWaitListInfoSplitter.In_Input(input1, input2);
        }


        #endregion

    }
}
