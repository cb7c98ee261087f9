/*
 * Fills the history item list and filters it by the history item filter box. In_HistoryItems may
 * be called from any thread and is marshalled to the UI thread, and Return in the box re-applies
 * Contains. Initialize must run first, since both read the stored controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.Contracts.Controls;
using System.Windows.Controls;
using ZENVAREX.Contracts.DataTypes;
using System.Windows.Input;


namespace ZENVAREX.BackEnd.Presenters
{
    public class HistoryItemPresenter : IInitialize
    {
        /// <summary>
        /// Static across instances, so the filter box gets exactly one KeyDown handler, the one
        /// from the first instance initialized.
        /// </summary>
        private static bool _KeyDownEventHandled = false;
        private UIControls _UIControls;

        public void In_HistoryItems(IEnumerable<HistoryItem> historyItems)
        {
            if (_UIControls.HistoryAreaControls.HistoryItemsListBox.CheckAccess())
            {
                _UIControls.HistoryAreaControls.HistoryItemsListBox.ItemsSource = historyItems;
                _UIControls.HistoryAreaControls.HistoryItemsListBox.Items.Filter = Contains;
            }
            else
                _UIControls.HistoryAreaControls.HistoryItemsListBox.Dispatcher.Invoke(new Action<IEnumerable<HistoryItem>>(In_HistoryItems), new object[] { historyItems });
        }

        public void Initialize(object args)
        {
            _UIControls = (UIControls)args;

            if (!_KeyDownEventHandled)
            {
                _UIControls.HistoryAreaControls.HistoryItemFilterTextBox.KeyDown += textBoxHistoryItemContains_KeyDown;
                _KeyDownEventHandled = true;
            }
        }

        private void textBoxHistoryItemContains_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                _UIControls.HistoryAreaControls.HistoryItemsListBox.Items.Filter = Contains;
        }
        public bool Contains(object listBoxItem)
        {
            HistoryItem info = listBoxItem as HistoryItem;

            if (string.IsNullOrEmpty(_UIControls.HistoryAreaControls.HistoryItemFilterTextBox.Text))
                return true;

            // Terms come from splitting on single spaces, and all of them must match for the item
            // to stay visible.
            string[] searchArguments = _UIControls.HistoryAreaControls.HistoryItemFilterTextBox.Text.ToUpper().Split(' ');
            bool result = true;

            // Fields are joined without separators, so a term can match across two fields: title
            // Blue and album Sky give a string starting BLUESKY, which contains ESK. The year is
            // appended as its number text.
            string s = info.Title.ToUpper() + info.Album.ToUpper() + info.Artist.ToUpper() +
                        info.Genre.ToUpper() + info.Year.ToString();

            foreach (string sa in searchArguments)
            {
                if (!s.Contains(sa))
                {
                    result = false;
                    break;
                }
            }

            return result;
        }
    }
}
