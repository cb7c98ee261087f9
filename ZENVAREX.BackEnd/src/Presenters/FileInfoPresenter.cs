/*
 * Drives the explorer file list: Return, Delete, double-clicks, the add button and a folder
 * context menu are turned into the Out_ events that carry files or folders onward. Initialize must
 * run first, since every handler reads the controls it stores. In_FileSystemInfos fills the list
 * from any thread and installs Contains as the view filter. That filter matches entry names
 * against the filter box and is re-applied only when Return is pressed there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZENVAREX.Contracts.Controls;
using AD4.AppDesigner.Core.Interfaces;
using System.Collections;
using System.Windows.Controls;
using Wpf.HelperLibrary.Utils;
using System.Windows;
using System.Windows.Input;
using ZENVAREX.Contracts.Util;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.BackEnd.Presenters
{
    public class FileInfoPresenter : IInitialize
    {
        private UIControls _UIControls;

        /// <summary>
        /// Expects args to be UIControls, otherwise the cast throws; each call adds another set of
        /// subscriptions.
        /// </summary>
        public void Initialize(object args)
        {
            _UIControls = (UIControls)args;
            _UIControls.ExplorerAreaControls.AppendToWaitListButton.Click += AppendToWaitListButton_Click;
            _UIControls.ExplorerAreaControls.FileSystemItemsListView.KeyDown += FileListView_KeyDown;
            _UIControls.ExplorerAreaControls.FileSystemItemsListView.MouseDoubleClick += FileListView_MouseDoubleClick;
            _UIControls.ExplorerAreaControls.FilterTextBox.KeyDown += FileContainsTextBox_KeyDown;

            SetButtonImages();
            AppConfig.Instance.PropertyChanged += AppConfig_PropertyChanged;


            _UIControls.ExplorerAreaControls.FileSystemItemsListView.PreviewMouseRightButtonDown += listViewFileSystemInfos_PreviewMouseRightButtonDown;
        }

        private void AppConfig_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a change to the image set refreshes the 20 by 20 Add image on the button; other
            // config properties are ignored.
            if (e.PropertyName == "BitmapImages")
                SetButtonImages();
        }

        private void SetButtonImages()
        {
            _UIControls.ExplorerAreaControls.AppendToWaitListButton.Content = BitmapImageEx.GetBitmapImage("Add", 20, 20);
        }

        /// <summary>
        /// Return acts like a double-click: files raise Out_FileInfoDoubleClicked and folders raise
        /// Out_FindFileSystemInfos. Delete raises Out_DeleteFileSystemInfo for either a file or a
        /// folder. Other keys pass through unhandled.
        /// </summary>
        private void FileListView_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            FileSystemInfo fileSystemInfo;

            if (e.Key == Key.Return)
            {
                // Marked handled before the selection check, so the key is consumed even when
                // nothing is selected.
                e.Handled = true;

                fileSystemInfo = _UIControls.ExplorerAreaControls.FileSystemItemsListView.SelectedItem as FileSystemInfo;
                if (fileSystemInfo == null)
                    return;

                if (fileSystemInfo is FileInfo)
                    Out_FileInfoDoubleClicked((FileInfo)fileSystemInfo);
                else if (fileSystemInfo is DirectoryInfo)
                    Out_FindFileSystemInfos((DirectoryInfo)fileSystemInfo);
            }
            else if (e.Key == Key.Delete)
            {
                e.Handled = true;

                fileSystemInfo = _UIControls.ExplorerAreaControls.FileSystemItemsListView.SelectedItem as FileSystemInfo;
                if (fileSystemInfo == null)
                    return;

                Out_DeleteFileSystemInfo(fileSystemInfo);
            }
        }

        private void FileListView_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Uses the entry under the click, not SelectedItem; a null result ends the handler
            // without raising anything.
            FileSystemInfo fileSystemInfo = ListViewEx.GetClickedListViewItem<FileSystemInfo>(_UIControls.ExplorerAreaControls.FileSystemItemsListView, e);
            e.Handled = true;

            if (fileSystemInfo == null)
                return;
            if (fileSystemInfo is FileInfo)
                Out_FileInfoDoubleClicked((FileInfo)fileSystemInfo);
            else if (fileSystemInfo is DirectoryInfo)
                Out_FindFileSystemInfos((DirectoryInfo)fileSystemInfo);
        }

        private void FileContainsTextBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Filtering waits for Return rather than each keystroke; assigning the predicate
                // makes the view run Contains over every entry with the current text.
                _UIControls.ExplorerAreaControls.FileSystemItemsListView.Items.Filter = Contains;
            }
        }

        /// <summary>
        /// Only FileInfo entries are forwarded and selected folders are dropped; a selection of
        /// folders only still raises the event with an empty list.
        /// </summary>
        private void AppendToWaitListButton_Click(object sender, RoutedEventArgs e)
        {
            if (_UIControls.ExplorerAreaControls.FileSystemItemsListView.SelectedItems.Count == 0)
                return;

            List<FileInfo> fileInfos = new List<FileInfo>();
            FileInfo fileInfo;

            foreach (object o in _UIControls.ExplorerAreaControls.FileSystemItemsListView.SelectedItems)
            {
                fileInfo = o as FileInfo;
                if (fileInfo != null)
                    fileInfos.Add(fileInfo);
            }

            Out_AppendFileInfosToWaitList(fileInfos);
        }

        /// <summary>
        /// Preview runs before the context menu opens, so a new one-item menu is attached to a
        /// clicked folder row in time for this click; file rows get no new menu.
        /// </summary>
        private void listViewFileSystemInfos_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            FileSystemInfo fileSystemInfo = ListViewEx.GetClickedListViewItem<FileSystemInfo>(_UIControls.ExplorerAreaControls.FileSystemItemsListView, e);

            if (fileSystemInfo is DirectoryInfo)
            {
                ListViewItem li = ListViewEx.GetCurrentListViewItemUnderMouse(_UIControls.ExplorerAreaControls.FileSystemItemsListView, e.GetPosition);

                ContextMenu cm = new ContextMenu();
                MenuItem mi = new MenuItem();
                mi.Header = "Add this folder to catalog";
                mi.IsVisibleChanged += MenuItem_IsVisibleChanged;
                mi.Click += MenuItem_Click;
                cm.Items.Add(mi);

                li.ContextMenu = cm;
            }
        }

        /// <summary>
        /// Runs on both show and hide and rebuilds the caption from the DataContext: a folder named
        /// Music gives Add folder 'Music' to catalog., while anything else disables the item.
        /// </summary>
        private void MenuItem_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            MenuItem mi = sender as MenuItem;
            if (mi != null)
            {
                FileSystemInfo fileSystemInfo = (FileSystemInfo)mi.DataContext;

                if (fileSystemInfo is DirectoryInfo)
                {
                    mi.Header = string.Format("Add folder '{0}' to catalog.", fileSystemInfo.Name);
                    mi.IsEnabled = true;
                }
                else
                {
                    mi.Header = "No folder selected!";
                    mi.IsEnabled = false;
                }
            }
        }

        private void MenuItem_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            MenuItem mi = sender as MenuItem;
            if (mi != null)
            {
                DirectoryInfo directoryInfo = mi.DataContext as DirectoryInfo;
                if (directoryInfo != null)
                {
                    Out_AddToCatalog(directoryInfo);
                }
            }
        }

        /// <summary>
        /// Off the UI thread it re-invokes itself through the Dispatcher; Invoke blocks the caller
        /// until the UI thread has set the source and filter.
        /// </summary>
        public void In_FileSystemInfos(DirectoryInfo directoryInfo, IEnumerable<FileSystemInfo> fileSystemInfos)
        {
            if (_UIControls.ExplorerAreaControls.FileSystemItemsListView.CheckAccess())
            {
                _UIControls.ExplorerAreaControls.FileSystemItemsListView.ItemsSource = fileSystemInfos;
                _UIControls.ExplorerAreaControls.FileSystemItemsListView.Items.Filter = Contains;
            }
            else
                _UIControls.ExplorerAreaControls.FileSystemItemsListView.Dispatcher.Invoke(new Action<DirectoryInfo, IEnumerable<FileSystemInfo>>(In_FileSystemInfos), new object[] { directoryInfo, fileSystemInfos });
        }

        /// <summary>
        /// Empty text keeps every entry. Otherwise every space-separated term must occur in the
        /// name, with both upper-cased: text rep 2 gives REP and 2, so Report2.txt passes and
        /// Report.txt fails on 2. Two adjacent spaces add an empty term, which every name contains.
        /// </summary>
        public bool Contains(object listViewItem)
        {
            FileSystemInfo info = listViewItem as FileSystemInfo;

            if (_UIControls.ExplorerAreaControls.FilterTextBox.Text == null ||
                _UIControls.ExplorerAreaControls.FilterTextBox.Text == string.Empty)
                return true;

            string[] searchArguments = _UIControls.ExplorerAreaControls.FilterTextBox.Text.ToUpper().Split(' ');
            bool result = true;

            string s = info.Name.ToUpper();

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

        /// <summary>
        /// Raised by the handlers above; folder navigation from both Return and double-click goes
        /// through Out_FindFileSystemInfos.
        /// </summary>
        public event Action<FileInfo> Out_FileInfoDoubleClicked;
        public event Action<IEnumerable<FileInfo>> Out_AppendFileInfosToWaitList;
        public event Action<DirectoryInfo> Out_FindFileSystemInfos;
        public event Action<FileSystemInfo> Out_DeleteFileSystemInfo;
        public event Action<DirectoryInfo> Out_AddToCatalog;
    }
}
