/*
 * Turns a dropped batch of playlist items plus one WaitListInfo into a sequence of WaitListInfo
 * values and that single entry, through a chain of back-end stages connected by events.
 * BuildInstances creates five stages, and BuildFlows must run afterward to subscribe each stage to
 * the previous one. DefaultInputPin hands input to the splitter. The playlist items take the
 * longest path: first to catalog items, then to SongInfo values, then to WaitListInfo values. The
 * single WaitListInfo goes straight to the joiner, whose combined output is raised on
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
    public class WaitListDropPlaylistItemFlow
    {
        #region Instances
        /// <summary>
        /// Each field is null until BuildInstances assigns it. BuildFlows and DefaultInputPin rely
        /// on all five being set.
        /// </summary>
        private ZENVAREX.BackEnd.Splitters.PlaylistItemsWaitListInfoSplitter _PlaylistItemsWaitListInfoSplitter = null;
        private ZENVAREX.BackEnd.Converters.PlaylistItemsToCatalogItemsConverter _PlaylistItemsToCatalogItemsConverter = null;
        private ZENVAREX.BackEnd.Converters.CatalogItemsToSongInfosConverter _CatalogItemsToSongInfosConverter = null;
        private ZENVAREX.BackEnd.Converters.SongInfosToWaitListInfosConverter _SongInfosToWaitListInfosConverter = null;
        private ZENVAREX.BackEnd.Joiners.WaitListInfosWaitListInfoJoiner _WaitListInfosWaitListInfoJoiner = null;
        #endregion

        #region Build Instance Methods
        public void BuildInstances(AppBuilder appBuilder)
        {
            _PlaylistItemsWaitListInfoSplitter = new ZENVAREX.BackEnd.Splitters.PlaylistItemsWaitListInfoSplitter();
            _PlaylistItemsToCatalogItemsConverter = new ZENVAREX.BackEnd.Converters.PlaylistItemsToCatalogItemsConverter();
            _CatalogItemsToSongInfosConverter = new ZENVAREX.BackEnd.Converters.CatalogItemsToSongInfosConverter();
            _SongInfosToWaitListInfosConverter = new ZENVAREX.BackEnd.Converters.SongInfosToWaitListInfosConverter();
            _WaitListInfosWaitListInfoJoiner = new ZENVAREX.BackEnd.Joiners.WaitListInfosWaitListInfoJoiner();
        }

        #endregion

        #region Build Flow Methods
        public void BuildFlows()
        {
            // The splitter separates the item batch from the WaitListInfo. Only the batch runs
            // through the three conversions, and both values meet again at the joiner.
            _PlaylistItemsWaitListInfoSplitter.Out_Output1 += new Action<IEnumerable<PlaylistItem>>(_PlaylistItemsToCatalogItemsConverter.In_Input);
            _PlaylistItemsWaitListInfoSplitter.Out_Output2 += new Action<WaitListInfo>(_WaitListInfosWaitListInfoJoiner.In_Input2);
            // Playlist items are first mapped to catalog items, so the rest of the chain matches
            // the catalog-item drop path.
            _PlaylistItemsToCatalogItemsConverter.Out_Output += new Action<IEnumerable<CatalogItem>>(_CatalogItemsToSongInfosConverter.In_Input);
            _CatalogItemsToSongInfosConverter.Out_Output += new Action<IEnumerable<SongInfo>>(_SongInfosToWaitListInfosConverter.In_Input);
            _SongInfosToWaitListInfosConverter.Out_Output += new Action<IEnumerable<WaitListInfo>>(_WaitListInfosWaitListInfoJoiner.In_Input1);
            // The lambda invokes _DefaultOutputPin as it stands when the joiner fires, so
            // subscribers added after wiring receive results. Because the field is called
            // directly, a subscriber must be present before any input is sent.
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
                   // CompareExchange writes the combined delegate only while the field still
                   // equals snapshot, and it returns the value it saw. If another thread
                   // subscribed in between, that value differs from snapshot, and the loop repeats
                   // with it so both subscriptions survive.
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
                   // This is the same lock-free loop as add, built on Delegate.Remove. Removing a
                   // delegate that is absent leaves the list unchanged.
                   current = System.Threading.Interlocked.CompareExchange<Action<IEnumerable<WaitListInfo>, WaitListInfo>>(ref this._DefaultOutputPin, (Action<IEnumerable<WaitListInfo>, WaitListInfo>)Delegate.Remove(snapshot, value), snapshot);
                }    while(current != snapshot);
            }
        }


        /// <summary>
        /// Passes the playlist items and the WaitListInfo unchanged to the splitter. BuildInstances
        /// and BuildFlows must already have run, and results come back only via DefaultOutputPin.
        /// </summary>
        public void DefaultInputPin(IEnumerable<PlaylistItem> input1, WaitListInfo input2)
        {
        _PlaylistItemsWaitListInfoSplitter.In_Input(input1, input2);
        }


        #endregion

    }
}
