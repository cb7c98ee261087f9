/*
 * Shows the wait list entries that are not loaded on the player and puts the total duration of all
 * entries into the duration column header. The view is rebuilt when a new collection arrives, when
 * that collection changes and when the player loads a track. A double-click raises
 * Out_PlaySongOnMonitor with the entry's song, and the Delete key removes the selected entries
 * from the shared collection. Initialize must run first because every path reads the view from
 * _UIControls.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Input;
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.Contracts.Collections;
using ZENVAREX.Contracts.Controls;
using ZENVAREX.Contracts.DataTypes;
using Wpf.HelperLibrary.Utils;

namespace ZENVAREX.BackEnd.Presenters
{
    public class WaitListListPresenter : IInitialize
    {
        private UIControls _UIControls;

        /// <summary>
        /// Shared collection supplied from outside; the Delete key removes entries from it
        /// directly.
        /// </summary>
        private ObservableRangeCollection<WaitListInfo> _WaitListItems = null;

        public void In_WaitListItems(ObservableRangeCollection<WaitListInfo> waitListItems)
        {
            _WaitListItems = waitListItems;
            // Each call adds one more subscription to the collection it is given.
            _WaitListItems.CollectionChanged += new NotifyCollectionChangedEventHandler(WaitListItems_CollectionChanged);
            UpdateDataInView();
        }

        public void In_PlayerLoadedTrack(TrackInfo trackInfo)
        {
            // The track itself is not read; the list is rebuilt so that the LoadedOnPlayer flags
            // are read again.
            UpdateDataInView();
        }

        private void WaitListItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateDataInView();
        }

        private void UpdateDataInView()
        {
            if (_UIControls.WaitlistAreaControls.WaitlistItemsListView.CheckAccess() == true)
            {
                // A new list on every rebuild means the view shows a snapshot that changes only
                // through this method.
                List<WaitListInfo> tWaitList = new List<WaitListInfo>();
                double duration = 0;

                if (_WaitListItems != null)
                {
                    foreach (WaitListInfo waitListItem in _WaitListItems)
                    {
                        if (waitListItem.LoadedOnPlayer == false)
                            tWaitList.Add(waitListItem);
                        // Duration counts every entry, including hidden ones; entries of 200, 300
                        // and 100 seconds with the first one loaded show two rows and "10:00".
                        duration += waitListItem.Song.Duration.InSeconds;
                    }
                }
                _UIControls.WaitlistAreaControls.WaitlistItemsListView.ItemsSource = tWaitList;

                DateTime date = new DateTime();
                date = date.AddSeconds(duration);
                // The hours appear from one hour on. For example, 3900 seconds shows "01:05:00"
                // and 250 seconds shows "04:10".
                if (duration >= 3600)
                    _UIControls.WaitlistAreaControls.DurationGridViewColumn.Header = date.ToString("HH:mm:ss");
                else
                    _UIControls.WaitlistAreaControls.DurationGridViewColumn.Header = date.ToString("mm:ss");
            }
            else
                _UIControls.WaitlistAreaControls.WaitlistItemsListView.Dispatcher.Invoke(new Action(UpdateDataInView));
        }

        public event Action<SongInfo> Out_PlaySongOnMonitor;
        #region IInitialize Members

        public void Initialize(object args)
        {
            _UIControls = (UIControls)args;
            _UIControls.WaitlistAreaControls.WaitlistItemsListView.MouseDoubleClick += new MouseButtonEventHandler(ListViewWaitList_MouseDoubleClick);
            _UIControls.WaitlistAreaControls.WaitlistItemsListView.KeyDown += new KeyEventHandler(ListViewWaitList_KeyDown);
        }

        /// <summary>
        /// A double-click outside any entry raises nothing.
        /// </summary>
        private void ListViewWaitList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            WaitListInfo selectedWaitListItem = Wpf.HelperLibrary.Utils.ListViewEx.GetClickedListViewItem<WaitListInfo>(_UIControls.WaitlistAreaControls.WaitlistItemsListView, e);
            if (selectedWaitListItem != null)
                Out_PlaySongOnMonitor(selectedWaitListItem.Song);
        }

        private void ListViewWaitList_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                // Nothing is removed while the view is disabled or nothing is selected.
                if (_UIControls.WaitlistAreaControls.WaitlistItemsListView.IsEnabled && _UIControls.WaitlistAreaControls.WaitlistItemsListView.SelectedItems.Count != 0)
                {
                    // The selected entries are copied first, so RemoveRange gets them before the
                    // rebuild replaces the items source.
                    List<WaitListInfo> itemsToRemove = new List<WaitListInfo>();
                    for (int i = 0; i < _UIControls.WaitlistAreaControls.WaitlistItemsListView.SelectedItems.Count; i++)
                    {
                        itemsToRemove.Add(_UIControls.WaitlistAreaControls.WaitlistItemsListView.SelectedItems[i] as WaitListInfo);
                    }
                    _WaitListItems.RemoveRange(itemsToRemove);
                    UpdateDataInView();
                }
                // Every Delete press is marked handled, even when nothing was removed.
                e.Handled = true;
            }
        }
        #endregion
    }
}
