/*
 * Shows the catalog's root folders in a list box and raises an event when a folder is selected. A
 * right-button press on a folder attaches a fresh context menu to that item with delete and
 * synchronize entries, and a click on either entry raises the matching event with the folder.
 * Initialize must run before In_RootFolders because both read the list box from _UIControls. The
 * folder for a menu click is recovered through the menu's placement target, not through the list
 * selection.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.Contracts.Collections;
using ZENVAREX.Contracts.Controls;
using ZENVAREX.Contracts.DataTypes;
using Wpf.HelperLibrary.Utils;

namespace ZENVAREX.BackEnd.Presenters
{
    public class RootFolderPresenter : IInitialize
    {
        private UIControls _UIControls;

        /// <summary>
        /// These events only carry the folder outward; the deleting, synchronizing and selecting
        /// are done by their subscribers.
        /// </summary>
        public event Action<RootFolder> Out_DeleteRootFolder;
        public event Action<RootFolder> Out_SynchronizeRootFolder;
        public event Action<RootFolder> Out_RootFolderSelected;

        private void tDeleteContextMenuItem_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            RootFolder tRootFolder = GetRootFolderFromContextMenuSender(sender);
            Out_DeleteRootFolder(tRootFolder);
        }

        private void tSynchronizeContextMenuItem_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            RootFolder tRootFolder = GetRootFolderFromContextMenuSender(sender);
            Out_SynchronizeRootFolder(tRootFolder);
        }

        private void listRootFolder_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // SelectedItem is null when the selection is cleared, and the as-cast skips items that
            // are not RootFolder.
            if (_UIControls.CatalogAreaControls.RootFolderListBox.SelectedItem != null)
            {
                RootFolder selectedRootFolder = _UIControls.CatalogAreaControls.RootFolderListBox.SelectedItem as RootFolder;
                if (selectedRootFolder != null)
                {
                    Out_RootFolderSelected(selectedRootFolder);
                }
            }
        }

        public void In_RootFolders(MTObservableCollection<RootFolder> rootFolders)
        {
            if (_UIControls.CatalogAreaControls.RootFolderListBox.CheckAccess() == true)
            {
                // The list box is given the same collection instance that is passed in.
                _UIControls.CatalogAreaControls.RootFolderListBox.ItemsSource = rootFolders;
            }
            else
                _UIControls.CatalogAreaControls.RootFolderListBox.Dispatcher.Invoke(new Action<MTObservableCollection<RootFolder>>(In_RootFolders), rootFolders);
        }

        #region IInitialize Members

        public void Initialize(object args)
        {
            _UIControls = (UIControls)args;
            _UIControls.CatalogAreaControls.RootFolderListBox.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(listRootFolder_SelectionChanged);
            // The preview event fires before the item handles the press, so the new menu is in
            // place when the item's context menu opens.
            _UIControls.CatalogAreaControls.RootFolderListBox.PreviewMouseRightButtonDown += new MouseButtonEventHandler(listRootFolder_PreviewMouseRightButtonDown);
        }

        private void listRootFolder_PreviewMouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            RootFolder tRootFolder = Wpf.HelperLibrary.Utils.ListBoxEx.GetClickedListBoxItem<RootFolder>(_UIControls.CatalogAreaControls.RootFolderListBox, e);
            // Presses outside any folder, and on a folder with ID -1, attach no menu.
            if (tRootFolder != null && tRootFolder.ID != -1)
            {
                ListBoxItem currentItem = Wpf.HelperLibrary.Utils.ListBoxEx.GetCurrentListBoxItemUnderMouse(_UIControls.CatalogAreaControls.RootFolderListBox, new ListBoxEx.GetPositionDelegate(e.GetPosition)); ;
                MenuItem tDeleteContextMenuItem = new MenuItem();
                tDeleteContextMenuItem.Header = "Delete this folder from catalog";
                tDeleteContextMenuItem.Click += new System.Windows.RoutedEventHandler(tDeleteContextMenuItem_Click);

                MenuItem tSynchronizeContextMenuItem = new MenuItem();
                tSynchronizeContextMenuItem.Header = "Synchronize this folder with filesystem";
                tSynchronizeContextMenuItem.Click += new System.Windows.RoutedEventHandler(tSynchronizeContextMenuItem_Click);

                ContextMenu tContextMenu = new ContextMenu();
                tContextMenu.Items.Add(tDeleteContextMenuItem);
                tContextMenu.Items.Add(tSynchronizeContextMenuItem);

                // Replaces any menu attached by an earlier press on this item, so the menu always
                // holds exactly these two entries.
                currentItem.ContextMenu = tContextMenu;
            }
        }

        private RootFolder GetRootFolderFromContextMenuSender(object sender)
        {
            // Walks from the menu item to its ContextMenu, then to the ListBoxItem the menu was
            // placed on, then to that item's RootFolder content; each cast expects a menu built by
            // the right-click handler.
            MenuItem mi = (MenuItem)sender;
            ContextMenu cm = (ContextMenu)mi.Parent;
            ListBoxItem clickedListItem = (ListBoxItem)cm.PlacementTarget;
            return (RootFolder)clickedListItem.Content;
        }
        #endregion
    }
}
