/*
 * Raises Out_Output with one HistoryItem when the user opens it from the history list, by
 * double-click or by the Return key. Both paths act only when exactly one entry is selected. The
 * key path reads SelectedItem, while the mouse path takes the item found at the click by
 * ListBoxEx. Initialize wires both handlers to the same list box.
 */
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.Contracts.Controls;
using ZENVAREX.Contracts.DataTypes;
using System;
using System.Windows.Input;
using Wpf.HelperLibrary.Utils;

namespace ZENVAREX.BackEnd.Handler
{
    public class HistoryItemToMonitorEventHandler : IInitialize
    {
        public event Action<HistoryItem> Out_Output;

        private UIControls _UIControls;

        public void Initialize(object args)
        {
            _UIControls = (UIControls)args;

            _UIControls.HistoryAreaControls.HistoryItemsListBox.MouseDoubleClick += listBoxHistoryItems_MouseDoubleClick;
            // HistoryItemsDeleteEventHandler also handles KeyDown on this list box, but for
            // Delete. Each handler reacts to its own key.
            _UIControls.HistoryAreaControls.HistoryItemsListBox.KeyDown += listBoxHistoryItems_KeyDown;
        }

        private void listBoxHistoryItems_KeyDown(object sender, KeyEventArgs e)
        {
            if (_UIControls.HistoryAreaControls.HistoryItemsListBox.SelectedItems.Count == 1)
            {
                if (e.Key == Key.Return)
                {
                    // Return is marked handled before the type check. It stops here even when the
                    // selected entry is not a HistoryItem.
                    e.Handled = true;

                    HistoryItem historyItem = _UIControls.HistoryAreaControls.HistoryItemsListBox.SelectedItem as HistoryItem;

                    if (historyItem == null)
                        return;

                    Out_Output(historyItem);
                }
            }
        }

        private void listBoxHistoryItems_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (_UIControls.HistoryAreaControls.HistoryItemsListBox.SelectedItems.Count == 1)
            {
                // The item comes from the click itself rather than from SelectedItem. A null
                // result raises nothing.
                HistoryItem historyItem = ListBoxEx.GetDoubleClickedItem<HistoryItem>(sender, e);

                if (historyItem != null)
                    Out_Output(historyItem);
            }
        }
    }
}
