/*
 * Builds a one-entry context menu for the date under the pointer each time the right button is
 * pressed over the date list. Clicking that entry raises Out_Output with a date. Initialize must
 * receive the UIControls before any press, since both handlers read the list box through it.
 */
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.Contracts.Controls;
using ZENVAREX.Contracts.DataTypes;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Wpf.HelperLibrary.Utils;

namespace ZENVAREX.BackEnd.Handler
{
    public class HistoryDateInfoContextMenuHandler : IInitialize
    {
        public event Action<DateTime> Out_Output;

        private UIControls _UIControls;

        public void Initialize(object args)
        {
            _UIControls = (UIControls)args;

            _UIControls.HistoryAreaControls.DateInfosListBox.PreviewMouseRightButtonDown += listBoxHistoryDateInfos_PreviewMouseRightButtonDown;
        }

        private void listBoxHistoryDateInfos_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The helper looks up the item at the event's mouse position. When it finds none, no
            // menu is attached.
            ListBoxItem listBoxItem = ListBoxEx.GetCurrentListBoxItemUnderMouse(_UIControls.HistoryAreaControls.DateInfosListBox, e.GetPosition);

            if (listBoxItem == null)
                return;

            // Each entry of the date list carries a DateTime as its DataContext.
            DateTime historyDateInfo = (DateTime)listBoxItem.DataContext;

            ContextMenu contextMenuHistoryDateInfo = new ContextMenu();

            MenuItem menuItemDelete = new MenuItem();

            menuItemDelete.Header = "Delete history of date '" + historyDateInfo + "'";
            menuItemDelete.Click += menuItemDelete_Click;

            contextMenuHistoryDateInfo.Items.Add(menuItemDelete);

            // The menu is rebuilt and replaced on every right-button press. The item's ContextMenu
            // then opens for that item.
            listBoxItem.ContextMenu = contextMenuHistoryDateInfo;
        }

        private void menuItemDelete_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;

            if (menuItem != null)
            {
                // Reads the date from the clicked menu item's DataContext, expecting the same
                // DateTime the menu was built for.
                DateTime historyDateInfo = (DateTime)menuItem.DataContext;

                Out_Output(historyDateInfo);
            }
        }
    }
}
