/*
 * A modal folder picker that shows fixed, network and removable drives as bold tree roots and
 * loads each folder's subfolders only when its node is first expanded. Every unloaded node carries
 * one null placeholder child so that the tree draws an expander. The Expanded handler spots that
 * placeholder and calls FindFileSystemInfos, which passes the subfolders to ShowInTreeView;
 * ShowInTreeView finds the node again by full path, selects it and fills it. Selection copies the
 * node's DirectoryInfo into the Tag of textBlockSelectedFolder, and ShowAsDialog returns that Tag
 * after OK.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.IO;


namespace Wpf.HelperLibrary.Dialogs
{
    /// <summary>
    /// Interaction logic for BrowseFolder.xaml
    /// </summary>
    public partial class BrowseFolder : Window
    {
        #region Private properties

        /// <summary>
        /// Placeholder child for unloaded nodes. It stays null, and the Expanded handler compares
        /// Items[0] against it to tell an unloaded node from a loaded one.
        /// </summary>
        private object _DummyNode;

        #endregion

        #region Static method
        public static DirectoryInfo ShowAsDialog()
        {
            BrowseFolder browseFolder = new BrowseFolder();
            // Returns null on Cancel, and also when OK is pressed with nothing selected, because
            // the Tag is still null then.
            if (browseFolder.ShowDialog() == true)
                return (browseFolder.textBlockSelectedFolder.Tag as DirectoryInfo);
            else
                return null;
        }
        #endregion

        #region Constructor

        public BrowseFolder()
        {
            _DummyNode = null;
            // InitializeComponent has to run on the window's dispatcher thread, so a call from
            // another thread is marshalled there synchronously through Invoke.
            if (this.CheckAccess()) InitializeComponent();
            else this.Dispatcher.Invoke((Action)(InitializeComponent));
        }

        #endregion

        #region Private methods

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            List<FileSystemInfo> listDiskDrives = new List<FileSystemInfo>();
            foreach (var driveInfo in DriveInfo.GetDrives())
            {
                // Other drive types, such as CD-ROM drives, are left out. Name is the root path,
                // for example C:\, and it becomes the node header.
                if (driveInfo.DriveType == DriveType.Fixed
                    || driveInfo.DriveType == DriveType.Network
                    || driveInfo.DriveType == DriveType.Removable)
                    listDiskDrives.Add(new DirectoryInfo(driveInfo.Name));
            }

            // A null root tells ShowInTreeView to replace the whole tree with these drives.
            ShowInTreeView(null, listDiskDrives);
        }

        private void FindFileSystemInfos(DirectoryInfo rootFolder)
        {
            List<FileSystemInfo> listDirectories = new List<FileSystemInfo>();
            // Any exception while listing, such as denied access or a path that is too long, is
            // swallowed, and the finally block still shows whatever was collected. Because
            // GetDirectories fails before the loop starts, such a node ends up with no children
            // and no expander.
            try
            {
                //Show only DirectoryInfo objects
                foreach (DirectoryInfo directoryInfo in rootFolder.GetDirectories())
                {                  
                    //Hack 1
                    if (directoryInfo.Name.ToUpper() == "$RECYCLE.BIN")
                        continue;

                    //Hack 2
                    if (directoryInfo.Name.StartsWith("."))
                        continue;

                    listDirectories.Add(directoryInfo);             
                }                
            }
            catch (UnauthorizedAccessException) { }
            catch (PathTooLongException) { }
            catch (Exception) { }
            finally { ShowInTreeView(rootFolder, listDirectories); }
        }

        //Show DirectoryInfo objects (Directories and Disk drives) to treeview
        private void ShowInTreeView(DirectoryInfo rootFolder,
            IEnumerable<FileSystemInfo> fileSystemInfos)
        {
            //if rootFolder is null them fileSystemInfos contain disk drives
            if (rootFolder == null)
            {
                treeViewDirectoryInfos.Items.Clear();
                foreach (FileSystemInfo fileSystemInfo in fileSystemInfos)
                {
                    DirectoryInfo directoryInfo = fileSystemInfo as DirectoryInfo;
                    if (directoryInfo != null)
                    {
                        TreeViewItem treeViewItem = new TreeViewItem();
                        treeViewItem.Header = directoryInfo.Name;
                        treeViewItem.Tag = directoryInfo;
                        treeViewItem.FontWeight = FontWeights.Bold;                       
                        treeViewItem.Items.Add(_DummyNode);
                        treeViewDirectoryInfos.Items.Add(treeViewItem);
                        treeViewItem.Expanded += new RoutedEventHandler(DirectoryTreeViewItem_Expanded);
                    }
                }
            }
            //if rootFolder is not null then fileSystemInfos contain directories
            else
            {
                // The node is looked up by full path rather than passed in, because
                // FindFileSystemInfos only knows the DirectoryInfo.
                TreeViewItem selectedTreeViewItem = GetTreeViewItemByDirectoryInfo(rootFolder, treeViewDirectoryInfos.Items);
                selectedTreeViewItem.Items.Clear();
                // Selecting the expanded node raises SelectedItemChanged, so the text block shows
                // the folder that was just opened.
                selectedTreeViewItem.IsSelected = true;              
                selectedTreeViewItem.BringIntoView();
                foreach (FileSystemInfo fileSystemInfo in fileSystemInfos)
                {
                    DirectoryInfo directoryInfo = fileSystemInfo as DirectoryInfo;
                    if (directoryInfo != null)
                    {
                        TreeViewItem treeViewItem = new TreeViewItem();
                        treeViewItem.Header = directoryInfo.Name;
                        treeViewItem.Tag = directoryInfo;
                        treeViewItem.FontWeight = FontWeights.Normal;                       
                        // The placeholder gives every new child an expander, even when the folder
                        // turns out to be empty. The first expansion then clears it.
                        treeViewItem.Items.Add(_DummyNode);
                        selectedTreeViewItem.Items.Add(treeViewItem);
                        treeViewItem.Expanded += new RoutedEventHandler(DirectoryTreeViewItem_Expanded);
                    }
                }
            }
        }

        private void DirectoryTreeViewItem_Expanded(object sender, RoutedEventArgs e)
        {                        
            TreeViewItem item = (TreeViewItem)sender;
            // TreeViewItem.Expanded bubbles, so expanding a child also runs this handler on each
            // ancestor, with that ancestor as sender. The placeholder test turns those calls, and
            // any re-expansion of a loaded node, into no-ops.
            if (item.Items.Count == 1 && item.Items[0] == _DummyNode)
            {
                item.Items.Clear();
                DirectoryInfo directoryInfo = (DirectoryInfo)item.Tag;              
                FindFileSystemInfos(directoryInfo);
            }           
        }


        /// <summary>
        /// Depth-first search that compares Tag.FullName by exact string equality. For C:\Users it
        /// checks the root C:\ and then descends into that root's children. An entry that is not a
        /// TreeViewItem or has no Tag, such as the null placeholder of an unloaded node, ends the
        /// scan of that collection with null, and the caller moves on to the next sibling.
        /// </summary>
        private TreeViewItem GetTreeViewItemByDirectoryInfo(DirectoryInfo directoryInfo, ItemCollection itemCollection)
        {
            TreeViewItem treeViewItemToReturn;
            foreach (var item in itemCollection)
            {
                treeViewItemToReturn = item as TreeViewItem;
                if (treeViewItemToReturn == null || treeViewItemToReturn.Tag == null) return null;
                if (((DirectoryInfo)treeViewItemToReturn.Tag).FullName == directoryInfo.FullName)
                {
                    return treeViewItemToReturn;
                }
                else if (treeViewItemToReturn.Items.Count != 0)
                {
                    treeViewItemToReturn = GetTreeViewItemByDirectoryInfo(directoryInfo, treeViewItemToReturn.Items);
                    if (treeViewItemToReturn != null)
                    {                      
                        return treeViewItemToReturn;
                    }                 
                }
            }
            return null;
        }

        private void treeViewDirectoryInfos_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (e.NewValue == null)
            {
                textBlockSelectedFolder.Text = null;
                textBlockSelectedFolder.Tag = null;
            }
            else
            {
                // Every item is a TreeViewItem with a DirectoryInfo Tag, as ShowInTreeView builds
                // them, so these casts hold.
                TreeViewItem item = (TreeViewItem)e.NewValue;
                DirectoryInfo directoryInfo = (DirectoryInfo)item.Tag;
                textBlockSelectedFolder.Text = directoryInfo.FullName;
                textBlockSelectedFolder.Tag = directoryInfo;              
            }
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            Close();
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // A true DialogResult is what makes ShowAsDialog read the selection.
            this.DialogResult = true;
            Close();
        }

        #endregion
    }
}
