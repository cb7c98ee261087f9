/*
 * Shows a lazily loaded folder tree in the explorer area and turns user actions on it into
 * outgoing requests: list a folder, delete the selected entry, or add a folder to the catalog. A
 * collapsed folder carries one placeholder child. Expanding or selecting it raises
 * Out_FindFileSystemInfos, and the answer comes back through In_FileSystemInfos, which replaces
 * the placeholder with one item per subdirectory, each again holding a placeholder. Every item
 * stores its DirectoryInfo in Tag, and the lookup, delete, context menu and up-button logic all
 * read it from there. Initialize must receive the UIControls before any other member touches the
 * tree.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.Contracts.Controls;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Util;


namespace ZENVAREX.BackEnd.Presenters
{
    // TreeViewItem-HMI
    // http://connect.microsoft.com/VisualStudio/feedback/details/576518/treeviewitem-greyed-selected-item-accent-colour-in-3-5-sp1

    /// <summary>
    /// Presents the DirectoryInfo object both as directory and as file.
    /// </summary>
    public class DirectoryInfoPresenter : IInitialize
    {
        #region Members

        /// <summary>
        /// Assigned in Initialize from its argument; every handler reaches the folder tree and the
        /// up button through it.
        /// </summary>
        private UIControls _UIControls;

        // This dummy node is for lazy loading
        private object _DummyNode = null;
        // Control of the lazy loading
        private bool _InFileSystemInfosReceived = false;

        #endregion

        #region Interface to CommonControl

        /// <summary>
        /// Seeks for FIle System Infos in the delivered directory.
        /// </summary>
        public event Action<DirectoryInfo> Out_FindFileSystemInfos;

        /// <summary>
        /// Deletes the FileSystemInfo.
        /// </summary>
        public event Action<FileSystemInfo> Out_DeleteFileSystemInfo;

        /// <summary>
        /// Adds a directory to catalog.
        /// </summary>
        public event Action<DirectoryInfo> Out_AddToCatalog;

        #endregion

        #region Events

        private void DirectoryTreeView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                // Marked handled before the checks, so the tree consumes the Delete key even when
                // nothing deletable is selected.
                e.Handled = true;
                // Quellelement
                var selectedTreeViewItem =
                    (_UIControls.ExplorerAreaControls.FoldersTreeView.SelectedItem as TreeViewItem);
                if (selectedTreeViewItem == null) return;
                object directoryInfoAsObject = selectedTreeViewItem.Tag;

                // DirectoryInfo und PlayList sind möglich

                FileSystemInfo source = directoryInfoAsObject as FileSystemInfo;
                // Only a Tag that is a FileSystemInfo is sent for deletion; any other selection
                // ends here without an event.
                if (source == null) return;

                Out_DeleteFileSystemInfo(source);
            }
        }

        /// <summary>
        /// Erweitern des TreeView
        /// </summary>
        private void DirectoryTreeViewItem_Expanded(object sender, RoutedEventArgs e)
        {
            // Der TreeView wurde erweitert.
            TreeViewItem item = (TreeViewItem)sender;

            // No listing is requested while In_FileSystemInfos is rebuilding items.
            if (_InFileSystemInfosReceived) return;
            // Only an item whose sole child is the placeholder is loaded, and an already listed
            // folder keeps its children. Expanded also bubbles to ancestor items that share this
            // handler, but their children are real items, so they do not reload.
            if (item.Items.Count == 1 && item.Items[0] == _DummyNode)
            {
                item.Items.Clear();
                // The Tag is cast directly, so an item reaching here has to hold a DirectoryInfo,
                // as every item built by In_FileSystemInfos does.
                var dir = (DirectoryInfo)item.Tag;
                Out_FindFileSystemInfos(dir);
            }
        }

        /// <summary>
        /// New Path is selected
        /// </summary>
        public void DirectoryTreeView_SelectedItemChanged(object sender,
            RoutedPropertyChangedEventArgs<object> e)
        {
            if (_UIControls.ExplorerAreaControls.FoldersTreeView.SelectedItem != null)
            {
                TreeViewItem selectedTreeViewItem = (TreeViewItem)_UIControls.ExplorerAreaControls.FoldersTreeView.SelectedItem;
                // The up button is enabled only for nested items, whose Parent is another
                // TreeViewItem; a top-level item's Parent is the TreeView itself, so the button is
                // disabled there.
                if (selectedTreeViewItem.Parent is TreeViewItem) _UIControls.ExplorerAreaControls.DirectoryUpButton.IsEnabled = true;
                else _UIControls.ExplorerAreaControls.DirectoryUpButton.IsEnabled = false;

                // While In_FileSystemInfos selects the item it has just refilled, this flag stops
                // that selection from requesting the same listing again.
                if (_InFileSystemInfosReceived) return;

                var dir = (DirectoryInfo)selectedTreeViewItem.Tag;
                if (selectedTreeViewItem.Items.Count == 1 && 
                    selectedTreeViewItem.Items[0] == _DummyNode)
                {
                    selectedTreeViewItem.Items.Clear();
                }
                // Unlike expansion, selection requests a listing every time, even for an already
                // loaded folder; the reply clears and rebuilds its children.
                Out_FindFileSystemInfos(dir);
            }
            else _UIControls.ExplorerAreaControls.DirectoryUpButton.IsEnabled = false;
        }

        private void DirectoryUpButton_Click(object sender, RoutedEventArgs e)
        {
            if (_UIControls.ExplorerAreaControls.FoldersTreeView.SelectedItem != null)
            {
                TreeViewItem selectedTreeViewItem = (TreeViewItem) _UIControls.ExplorerAreaControls.FoldersTreeView.SelectedItem;
                if (selectedTreeViewItem.Parent != null)
                {
                    // The cast relies on the up button being enabled only when the selected item's
                    // Parent is a TreeViewItem. Selecting the parent fires SelectedItemChanged,
                    // which lists that folder again and updates the up button.
                    TreeViewItem parent = (TreeViewItem) selectedTreeViewItem.Parent;
                    parent.IsSelected = true;
                }

            }
        }

        // Visual Element of the FolderTreeView as TreeViewItem
        private void TreeViewItem_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            TreeViewItem tTreeViewItem = sender as TreeViewItem;

            if (tTreeViewItem != null)
            {
                // 本当にFolderならば, というのはDiscやCDと区別しないといけないから
                DirectoryInfo dirInfo = tTreeViewItem.Tag as DirectoryInfo;
                // Only items tagged with a DirectoryInfo get the menu.
                if (dirInfo != null)
                {
                    // A fresh one-entry context menu is built on every right-click, with the
                    // folder's DirectoryInfo in the entry's Tag for tMenuItem_Click to read back.
                    MenuItem tMenuItem = new MenuItem();
                    tMenuItem.Header = string.Format("Add folder '{0}' to catalog.", dirInfo.Name);
                    tMenuItem.Tag = dirInfo;
                    tMenuItem.Click += tMenuItem_Click;
                    var tContextMenu = new ContextMenu();

                    tContextMenu.Items.Add(tMenuItem);
                    tTreeViewItem.ContextMenu = tContextMenu;

                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Im Context-Menu ist der Benutzer auf 'Add folder to catalog' geklickt.
        /// </summary>
        private void tMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Vergleiche TreeViewItem_MouseRightButtonDown
            MenuItem tMenuItem = sender as MenuItem;
            if (tMenuItem != null)
            {
                // The Tag set when the menu was built supplies the folder.
                var dirInfo = tMenuItem.Tag as DirectoryInfo;
                Out_AddToCatalog(dirInfo);
            }
        }
        #endregion

        #region From CommonControl

        /// <summary>
        /// Gets all FIle System Infos
        /// </summary>
        /// <param name="rootDirectory">This directory returned initialy from presenter.</param>
        /// <param name="fileSystemInfos"></param>
        public void In_FileSystemInfos(DirectoryInfo rootDirectory, IEnumerable<FileSystemInfo> fileSystemInfos)
        {
            // A call made off the UI thread is re-run synchronously on the tree's Dispatcher with
            // the same arguments.
            if (_UIControls.ExplorerAreaControls.FoldersTreeView.CheckAccess())
            {
                // A null rootDirectory means fileSystemInfos lists the top level, so the whole
                // tree is cleared and rebuilt. Entries that are not DirectoryInfo, such as files,
                // are skipped: a listing of a folder Music and a file a.mp3 yields one item,
                // Music.
                if (rootDirectory == null) // Rootbehandlung
                {
                    _UIControls.ExplorerAreaControls.FoldersTreeView.Items.Clear();
                    foreach (var info in fileSystemInfos)
                    {
                        var subDir = info as DirectoryInfo;
                        if (subDir != null)
                        {
                            TreeViewItem subitem = new TreeViewItem();
                            subitem.Header = subDir.Name;
                            subitem.Tag = subDir;
                            // Option -(now supported) Eine Reaktion auf Rechts-Klick  (ich melde ein neues Verzeichnis an.)
                            subitem.MouseRightButtonDown += TreeViewItem_MouseRightButtonDown;

                            // Der DummyNode macht die Baumstruktur lazy
                            subitem.Items.Add(_DummyNode);

                            _UIControls.ExplorerAreaControls.FoldersTreeView.Items.Add(subitem);

                            // The placeholder child gives the item an expander, and expanding it
                            // reaches DirectoryTreeViewItem_Expanded, which loads the item.
                            subitem.Expanded += DirectoryTreeViewItem_Expanded;
                        }
                    }
                }
                else
                {
                    // Returns null if the folder is no longer in the tree; its listing is then
                    // dropped.
                    TreeViewItem rootItem = GetTreeViewItemByDirectoryInfo(rootDirectory, _UIControls.ExplorerAreaControls.FoldersTreeView.Items);
                    if (rootItem == null) return;
                    // Set before the item is selected below, because IsSelected = true fires
                    // SelectedItemChanged synchronously; with the flag set, that handler only
                    // updates the up button and returns instead of requesting this listing again.
                    _InFileSystemInfosReceived = true;
                    // Old children, including any placeholder, are dropped so that a repeated
                    // listing does not duplicate items.
                    rootItem.Items.Clear();
                    rootItem.IsSelected = true;
                    rootItem.BringIntoView();
                    foreach (var info in fileSystemInfos)
                    {
                        var subDir = info as DirectoryInfo;
                        if (subDir != null)
                        {
                            TreeViewItem subitem = new TreeViewItem();
                            subitem.Header = subDir.Name;
                            subitem.Tag = subDir;
                            // Nested items get normal weight explicitly, while top-level items
                            // keep the inherited weight.
                            subitem.FontWeight = FontWeights.Normal;
                            // Option -(now supported) Eine Reaktion auf Rechts-Klick (ich melde ein neues Verzeichnis an.)
                            subitem.MouseRightButtonDown += TreeViewItem_MouseRightButtonDown;
                            subitem.Items.Add(_DummyNode);

                            rootItem.Items.Add(subitem);
                            subitem.Expanded += DirectoryTreeViewItem_Expanded;
                        }
                    }
                    // Reset only after all children are added, so later selections and expansions
                    // request listings again.
                    _InFileSystemInfosReceived = false;
                }
            }
            else
                _UIControls.ExplorerAreaControls.FoldersTreeView.Dispatcher.Invoke(new Action<DirectoryInfo, IEnumerable<FileSystemInfo>>(In_FileSystemInfos), rootDirectory,fileSystemInfos);
        }
        #endregion

        #region Local methods

        /// <summary>
        /// Finden des TreeViewItems zu einem DirectoryInfo-Objekt
        /// </summary>
        private TreeViewItem GetTreeViewItemByDirectoryInfo(DirectoryInfo directoryInfo, ItemCollection itemCollection)
        {
            // Depth-first search through the items and all their loaded descendants, matching
            // DirectoryInfo.FullName as an exact string. The placeholder child is null, so the
            // cast yields null and the search of that collection returns null at once. Because a
            // placeholder is always an item's only child, unloaded branches are skipped and the
            // caller goes on with the next sibling.
            TreeViewItem treeViewItem;
            foreach (object itemAsObject in itemCollection)
            {
                treeViewItem = (TreeViewItem)itemAsObject;
                if (treeViewItem == null || treeViewItem.Tag == null) return null;
                if ((((DirectoryInfo)treeViewItem.Tag)).FullName == directoryInfo.FullName)
                {
                    return treeViewItem;
                }
                if (treeViewItem.Items.Count > 0)
                {
                    treeViewItem = GetTreeViewItemByDirectoryInfo(directoryInfo, treeViewItem.Items);
                    if (treeViewItem != null)
                    {
                        return treeViewItem;
                    }
                }
            }
            return null;
        }

        private void AppConfig_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change of the BitmapImages setting reloads the up button's image for its current
            // state.
            if (e.PropertyName == "BitmapImages") SetButtonImages();
        }

        #endregion

        #region Implementation of IInitialize

        public void Initialize(object args)
        {
            // args must be the UIControls instance; any other type throws InvalidCastException
            // here.
            _UIControls = (UIControls)args;

            _UIControls.ExplorerAreaControls.FoldersTreeView.SelectedItemChanged += DirectoryTreeView_SelectedItemChanged;
            _UIControls.ExplorerAreaControls.FoldersTreeView.KeyDown += DirectoryTreeView_KeyDown;
            SetButtonImages();

            // Appconfig event registrieren
            AppConfig.Instance.PropertyChanged += AppConfig_PropertyChanged;

            // Subscribed before IsEnabled is set to false below, so if the button starts enabled,
            // that change switches it to the disabled image. SetButtonImages above covers a button
            // that is already disabled.
            _UIControls.ExplorerAreaControls.DirectoryUpButton.IsEnabledChanged += DirectoryUpButton_IsEnabledChanged;
            _UIControls.ExplorerAreaControls.DirectoryUpButton.Click += DirectoryUpButton_Click;
            _UIControls.ExplorerAreaControls.DirectoryUpButton.IsEnabled = false;
        }
        #endregion

        private void DirectoryUpButton_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            SetButtonImages();
        }

        private void SetButtonImages()
        {
            // Each enabled state has its own 28 by 28 image, and IsEnabledChanged calls this
            // method so the image follows the state.
            if (_UIControls.ExplorerAreaControls.DirectoryUpButton.IsEnabled)
                _UIControls.ExplorerAreaControls.DirectoryUpButton.Content =
                    BitmapImageEx.GetBitmapImage("UpEnabled", 28, 28);

            // https://en.wikipedia.org/wiki/Graphical_user_interface_element#Inactive_-_disabled
            else _UIControls.ExplorerAreaControls.DirectoryUpButton.Content =
                    BitmapImageEx.GetBitmapImage("UpDisabled", 28, 28);

        }
    }
}
