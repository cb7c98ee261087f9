/*
 * Shows the list of history dates and filters it by the text in the date filter box.
 * In_HistoryDateInfos replaces the dates from any thread and clears the history item list.
 * Pressing Return in the box re-runs Contains over the dates, and Initialize must precede both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.Contracts.Controls;
using System.Windows.Controls;
using System.Windows.Input;


namespace ZENVAREX.BackEnd.Presenters
{
    public class HistoryDateInfoPresenter : IInitialize
    {
        /// <summary>
        /// Static, so shared by all instances: only the first instance initialized attaches its
        /// KeyDown handler, and later instances never get one.
        /// </summary>
        private static bool _UIEventsHandled = false;
        private UIControls _UIControls;

        public void In_HistoryDateInfos(IEnumerable<DateTime> dateInfos)
        {
            if (_UIControls.HistoryAreaControls.DateInfosListBox.CheckAccess())
            {
                _UIControls.HistoryAreaControls.DateInfosListBox.ItemsSource = dateInfos;
                _UIControls.HistoryAreaControls.DateInfosListBox.Items.Filter = Contains;

                // Clears the items that belonged to the previous date list so they do not stay
                // visible next to the new dates.
                _UIControls.HistoryAreaControls.HistoryItemsListBox.ItemsSource = null;
            }
            else
                _UIControls.HistoryAreaControls.DateInfosListBox.Dispatcher.Invoke(new Action<IEnumerable<DateTime>>(In_HistoryDateInfos), new object[] { dateInfos });
        }

        private void textBoxHistoryDateInfoContains_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                _UIControls.HistoryAreaControls.DateInfosListBox.Items.Filter = Contains;
            }
        }

        /// <summary>
        /// Hard cast, so the items must be DateTime values. Each space-separated term must appear
        /// in the date's short date text, which follows the current culture's date format.
        /// </summary>
        public bool Contains(object listBoxItem)
        {
            DateTime info = (DateTime)listBoxItem;

            if (string.IsNullOrEmpty(_UIControls.HistoryAreaControls.DateInfoFilterTextBox.Text))
                return true;

            string[] searchArguments = _UIControls.HistoryAreaControls.DateInfoFilterTextBox.Text.ToUpper().Split(' ');
            bool result = true;

            string s = info.ToShortDateString().ToUpper();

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

        public void Initialize(object args)
        {
            _UIControls = (UIControls)args;

            if (!_UIEventsHandled)
            {
                _UIControls.HistoryAreaControls.DateInfoFilterTextBox.KeyDown += textBoxHistoryDateInfoContains_KeyDown;

                _UIEventsHandled = true;
            }
        }
    }
}
