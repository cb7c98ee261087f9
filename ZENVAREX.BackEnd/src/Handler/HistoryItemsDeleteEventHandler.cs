/*
 * Turns the Delete key on the history item list into one request that carries every selected
 * HistoryItem. Entries of other types are skipped, and nothing is raised when none remain.
 */
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.Contracts.Controls;
using ZENVAREX.Contracts.DataTypes;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace ZENVAREX.BackEnd.Handler
{
    public class HistoryItemsDeleteEventHandler : IInitialize
    {
        public event Action<IEnumerable<HistoryItem>> Out_Output;

        private UIControls _UIControls;

        public void Initialize(object args)
        {
            _UIControls = (UIControls)args;

            _UIControls.HistoryAreaControls.HistoryItemsListBox.KeyDown += listBoxHistoryItems_KeyDown;
        }

        private void listBoxHistoryItems_KeyDown(object sender, KeyEventArgs e)
        {
            if (_UIControls.HistoryAreaControls.HistoryItemsListBox.SelectedItems.Count != 0)
            {
                if (e.Key == Key.Delete)
                {
                    // Delete is only marked handled when at least one entry is selected.
                    e.Handled = true;

                    List<HistoryItem> historyItems = new List<HistoryItem>();

                    // With three entries selected and one of them not a HistoryItem, the event
                    // carries a list of two.
                    foreach (var item in _UIControls.HistoryAreaControls.HistoryItemsListBox.SelectedItems)
                    {
                        HistoryItem historyItem = item as HistoryItem;

                        if (historyItem != null)
                            historyItems.Add(historyItem);
                    }

                    if (historyItems.Count != 0)
                        Out_Output(historyItems);
                }
            }
        }
    }
}
