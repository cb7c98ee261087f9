/*
 * Turns a dropped batch of catalog items plus one WaitListInfo into a sequence of WaitListInfo
 * values and that single entry, by chaining back-end components through events. BuildInstances
 * creates the stages and BuildFlows subscribes each one to the previous one, so BuildFlows must
 * run second. DefaultInputPin feeds the splitter. The items pass through two converters to the
 * joiner, the single WaitListInfo goes straight to the joiner, and the joined result is raised on
 * DefaultOutputPin.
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
    public class WaitListDropCatalogItemFlow
    {
        #region Instances
        /// <summary>
        /// Each stage stays null until BuildInstances assigns it, and both BuildFlows and
        /// DefaultInputPin dereference these fields.
        /// </summary>
        private ZENVAREX.BackEnd.Splitters.CatalogItemsWaitListInfoSplitter _CatalogItemsWaitListInfoSplitter = null;
        private ZENVAREX.BackEnd.Converters.CatalogItemsToSongInfosConverter _CatalogItemsToSongInfosConverter = null;
        private ZENVAREX.BackEnd.Converters.SongInfosToWaitListInfosConverter _SongInfosToWaitListInfosConverter = null;
        private ZENVAREX.BackEnd.Joiners.WaitListInfosWaitListInfoJoiner _WaitListInfosWaitListInfoJoiner = null;
        #endregion

        #region Build Instance Methods
        public void BuildInstances(AppBuilder appBuilder)
        {
            _CatalogItemsWaitListInfoSplitter = new ZENVAREX.BackEnd.Splitters.CatalogItemsWaitListInfoSplitter();
            _CatalogItemsToSongInfosConverter = new ZENVAREX.BackEnd.Converters.CatalogItemsToSongInfosConverter();
            _SongInfosToWaitListInfosConverter = new ZENVAREX.BackEnd.Converters.SongInfosToWaitListInfosConverter();
            _WaitListInfosWaitListInfoJoiner = new ZENVAREX.BackEnd.Joiners.WaitListInfosWaitListInfoJoiner();
        }

        #endregion

        #region Build Flow Methods
        public void BuildFlows()
        {
            // The splitter emits the item batch and the WaitListInfo on separate events, so they
            // take different paths and meet again at the joiner's two inputs.
            _CatalogItemsWaitListInfoSplitter.Out_Output1 += new Action<IEnumerable<CatalogItem>>(_CatalogItemsToSongInfosConverter.In_Input);
            _CatalogItemsWaitListInfoSplitter.Out_Output2 += new Action<WaitListInfo>(_WaitListInfosWaitListInfoJoiner.In_Input2);
            _CatalogItemsToSongInfosConverter.Out_Output += new Action<IEnumerable<SongInfo>>(_SongInfosToWaitListInfosConverter.In_Input);
            _SongInfosToWaitListInfosConverter.Out_Output += new Action<IEnumerable<WaitListInfo>>(_WaitListInfosWaitListInfoJoiner.In_Input1);
            // The lambda reads _DefaultOutputPin each time it fires, so handlers attached after
            // BuildFlows still get output. It invokes the field without a null check, so a handler
            // must be attached before input arrives.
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
                   // CompareExchange stores the combined delegate only if the field still equals
                   // snapshot, and it returns what it found. If another thread changed the field
                   // from null to handler H, the returned H differs from snapshot, so the loop
                   // retries by combining H with value.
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
                   // This uses the same retry loop as add, with Delegate.Remove. Removing a
                   // handler that is not subscribed leaves the delegate as it was.
                   current = System.Threading.Interlocked.CompareExchange<Action<IEnumerable<WaitListInfo>, WaitListInfo>>(ref this._DefaultOutputPin, (Action<IEnumerable<WaitListInfo>, WaitListInfo>)Delegate.Remove(snapshot, value), snapshot);
                }    while(current != snapshot);
            }
        }


        /// <summary>
        /// Passes both arguments unchanged to the splitter. Results leave only through
        /// DefaultOutputPin.
        /// </summary>
        public void DefaultInputPin(IEnumerable<CatalogItem> input1, WaitListInfo input2)
        {
        _CatalogItemsWaitListInfoSplitter.In_Input(input1, input2);
        }


        #endregion

    }
}
