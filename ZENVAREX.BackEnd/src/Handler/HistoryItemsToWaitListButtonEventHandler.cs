/*
 * Sets up the append-to-wait-list button. It shows the "Add" image at 20 by 20 and, on click,
 * raises Out_Output with the selected history items in SelectedItems order. A handler on
 * AppConfig's PropertyChanged reloads the image when "BitmapImages" changes.
 */
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.Contracts.Controls;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace ZENVAREX.BackEnd.Handler
{
    public class HistoryItemsToWaitListButtonEventHandler : IInitialize
    {
        public event Action<IEnumerable<HistoryItem>> Out_Output;

        private UIControls _UIControls;

        public void Initialize(object args)
        {
            _UIControls = (UIControls)args;

            _UIControls.HistoryAreaControls.AppendToWaitListButton.Content = BitmapImageEx.GetBitmapImage("Add", 20, 20);
            _UIControls.HistoryAreaControls.AppendToWaitListButton.Click += buttonAppendHistoryItemToWaitList_Click;

            AppConfig.Instance.PropertyChanged += Instance_PropertyChanged;
        }

        private void buttonAppendHistoryItemToWaitList_Click(object sender, RoutedEventArgs e)
        {
            List<HistoryItem> selectedItems = new List<HistoryItem>(); 

            foreach (var item in _UIControls.HistoryAreaControls.HistoryItemsListBox.SelectedItems)
            {
                // Casts directly, so every selected entry must be a HistoryItem.
                selectedItems.Add((HistoryItem)item);
            }

            // A click with an empty selection raises nothing.
            if (selectedItems.Count != 0)
                Out_Output(selectedItems);
        }

        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes to any other setting leave the button image as it is.
            if (e.PropertyName == "BitmapImages")
                _UIControls.HistoryAreaControls.AppendToWaitListButton.Content = BitmapImageEx.GetBitmapImage("Add", 20, 20);
        }
    }
}
