/*
 * Presents the music catalog in a list box and turns user actions on it into outgoing events. Data
 * arrives through the In_ methods, possibly from background threads, and is marshalled onto the
 * list box's UI thread through its Dispatcher before the list is touched. Double-click, Return,
 * Delete, the append button and a per-item right-click menu each raise one of the Out_ events with
 * the affected items, and the presenter performs none of those actions itself. The filter text box
 * narrows the list through the Contains predicate. Initialize must run before any In_ method,
 * because they all use the list box it stores.
 */
namespace ZENVAREX.BackEnd.Presenters
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using AD4.AppDesigner.Core.Interfaces;
    using Contracts.Collections;
    using Contracts.DataTypes;
    using Contracts.Controls;
    using Contracts.Util;
    using Wpf.HelperLibrary.Utils;

    public class CatalogItemPresenter : IInitialize
    {
        /// <summary>
        /// Rebuilt on each accepted In_CatalogItems call and used as the list box ItemsSource, so
        /// removals made by In_DeletedCatalogItem show in the list through the collection's change
        /// notifications.
        /// </summary>
        private ObservableCollection<CatalogItem> _CatalogItems = null;
        /// <summary>
        /// Set by In_Playlists; every right-click builds one "add to playlist" menu entry per
        /// playlist in it.
        /// </summary>
        private MTObservableCollection<Playlist> _Playlists = null;
        /// <summary>
        /// Last folder passed to In_RootFolder; In_CatalogItems compares against it by reference to
        /// drop results for a folder that is no longer current.
        /// </summary>
        private RootFolder _RootFolder = null;

        //The only dependencies
        private ListBox _CatalogItemsListBox = null;
        private Button _AppendFromCatalogItemsToWaitlistButton = null;
        private TextBox _FilterTextBox = null;

        /// <summary>
        /// Outgoing requests; subscribers carry out the work and, for a delete, report back through
        /// In_DeletedCatalogItem.
        /// </summary>
        public event Action<CatalogItem> Out_CatalogItemDoubleClicked;
        public event Action<IEnumerable<CatalogItem>> Out_AppendCatalogItemsToWaitList;
        public event Action<CatalogItem> Out_DeleteCatalogItem;
        public event Action<CatalogItem> Out_CopyToBurnTemp;
        public event Action<Playlist, CatalogItem> Out_AddToPlaylist;


        /// <summary>
        /// Clears the list right away so the old folder's items vanish until matching items arrive.
        /// There is no thread check here, so as a WPF control access it must be called on the list
        /// box's UI thread.
        /// </summary>
        public void In_RootFolder(RootFolder rootFolder)
        {
            _CatalogItemsListBox.ItemsSource = null;
            _CatalogItemsListBox.ItemsSource = null;
            _RootFolder = rootFolder;
        }

        //Runs on a async thread but will dispatch back to calling UI thread if needed.
        public void In_CatalogItems(RootFolder rootFolder, Dictionary<int, CatalogItem> catalogItems)
        {
            // CheckAccess is true only on the list box's dispatcher thread; otherwise
            // Dispatcher.Invoke re-runs this method there synchronously, so the calling thread
            // waits until the list is filled.
            if (_CatalogItemsListBox.CheckAccess())
            {
                //Make sure nothing has changed fromthe original call
                if (_RootFolder == rootFolder)
                {
                    // Each item subscribes to PropertyChanged so that edits to cue points or gain
                    // refresh the displayed list.
                    _CatalogItems = new ObservableCollection<CatalogItem>();
                    foreach (CatalogItem item in catalogItems.Values)
                    {
                        item.PropertyChanged += new PropertyChangedEventHandler(tCatalogItem_PropertyChanged);
                        _CatalogItems.Add(item);
                    }
                    _CatalogItemsListBox.ItemsSource = _CatalogItems;
                    // The filter is set again on the new source so that text already in the filter
                    // box applies at once.
                    _CatalogItemsListBox.Items.Filter = new Predicate<object>(Contains);
                }
            }
            else
            {
                //Call again on appropriate thread
                _CatalogItemsListBox.Dispatcher.Invoke(new Action<RootFolder, Dictionary<int, CatalogItem>>(In_CatalogItems), rootFolder, catalogItems);
            }
        }

        public void In_DeletedCatalogItem(CatalogItem catalogItem)
        {
            if (_CatalogItemsListBox.CheckAccess())
            {
                // Removing an item that is not in the collection returns false and leaves the list
                // unchanged.
                _CatalogItems.Remove(catalogItem);
            }
            else
            {
                //Call again on appropriate thread
                _CatalogItemsListBox.Dispatcher.Invoke(new Action<CatalogItem>(In_DeletedCatalogItem), catalogItem);
            }
        }

        public void In_Playlists(MTObservableCollection<Playlist> playlists)
        {
            // Only the reference is kept; the menu is rebuilt on each right-click, so later
            // changes to this collection show up in the next menu.
            _Playlists = playlists;
        }

        //The only instance the UI controls are visible in
        public void Initialize(object args)
        {
            // Any argument that is not a UIControls makes this cast throw InvalidCastException.
            UIControls uiControls = (UIControls)args;

            _CatalogItemsListBox = uiControls.CatalogAreaControls.CatalogItemsListBox;
            _AppendFromCatalogItemsToWaitlistButton = uiControls.CatalogAreaControls.AppendFromCatalogItemsToWaitListButton;
            _FilterTextBox = uiControls.CatalogAreaControls.CatalogItemsFilterTextBox;

            //Wire up eventhandlers
            _FilterTextBox.KeyDown +=
                new System.Windows.Input.KeyEventHandler(
                    textBoxCatalogContains_KeyDown);

            _CatalogItemsListBox.MouseDoubleClick +=
                new System.Windows.Input.MouseButtonEventHandler(
                    listCatalogItems_MouseDoubleClick);

            _CatalogItemsListBox.KeyDown +=
                new System.Windows.Input.KeyEventHandler(
                    listCatalogItems_KeyDown);

            _AppendFromCatalogItemsToWaitlistButton.Click +=
                new System.Windows.RoutedEventHandler(
                    buttonAppendFromCatalogListToWaitList_Click);

            //Set the button depending on BackGround color
            SetButtonImages();
            // Subscribes to the global config so the button image is reloaded whenever the
            // BitmapImages setting changes.
            AppConfig.Instance.PropertyChanged += new PropertyChangedEventHandler(AppConfig_PropertyChanged);


            // The preview event runs before the context menu opens, so the menu built there is the
            // one shown.
            _CatalogItemsListBox.PreviewMouseRightButtonDown += new System.Windows.Input.MouseButtonEventHandler(listCatalogItems_PreviewMouseRightButtonDown);
        }

        /// <summary>
        /// Builds a new context menu on each right-click over an item and attaches it to that
        /// ListBoxItem. The menu items get no DataContext of their own; the click handlers expect
        /// to find the clicked CatalogItem there, taken from the ListBoxItem the menu belongs to.
        /// Right-clicks on empty space add no menu.
        /// </summary>
        public void listCatalogItems_PreviewMouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            CatalogItem catalogItem = ListBoxEx.GetClickedListBoxItem<CatalogItem>(_CatalogItemsListBox, e);
            if (catalogItem != null)
            {
                ListBoxItem currentItem = ListBoxEx.GetCurrentListBoxItemUnderMouse(_CatalogItemsListBox, e.GetPosition);
                ContextMenu contextMenu = new ContextMenu();

                MenuItem miCopyToBurnTemp = new MenuItem();
                miCopyToBurnTemp.Header = "Copy this item to BurnTemp";
                // The header is replaced with the track title when the menu becomes visible, since
                // the item's DataContext is available at that point.
                miCopyToBurnTemp.IsVisibleChanged += new DependencyPropertyChangedEventHandler(MenuItem_IsVisibleChanged);
                miCopyToBurnTemp.Click += new RoutedEventHandler(CopyToBurnTempMenu_Click);
                contextMenu.Items.Add(miCopyToBurnTemp);

                MenuItem menuItem;
                foreach (Playlist playlist in _Playlists)
                {
                    menuItem = new MenuItem();
                    menuItem.Header = string.Format("Add track to playlist '{0}'", playlist.Caption);
                    // Tag carries the target playlist to AddToPlaylistMenu_Click, which pairs it
                    // with the item from DataContext.
                    menuItem.Tag = playlist;
                    menuItem.Click += new RoutedEventHandler(AddToPlaylistMenu_Click);
                    contextMenu.Items.Add(menuItem);
                    menuItem.IsEnabled = true;
                }

                currentItem.ContextMenu = contextMenu;
            }
        }

        private void listCatalogItems_MouseDoubleClick(object sender,
            System.Windows.Input.MouseButtonEventArgs e)
        {
            // Acts only with exactly one selected item; with a multi-selection a double-click does
            // nothing.
            if (_CatalogItemsListBox.SelectedItems.Count == 1)
            {
                CatalogItem item = ListBoxEx.GetDoubleClickedItem<CatalogItem>(sender, e);
                if (item != null) Out_CatalogItemDoubleClicked(item);
            }
        }

        private void listCatalogItems_KeyDown(object sender,
            System.Windows.Input.KeyEventArgs e)
        {
            CatalogItem item;

            // Return behaves like a double-click and Delete requests deletion; Handled stops
            // further routing of both keys. The item stays in the list until In_DeletedCatalogItem
            // is called.
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                item = _CatalogItemsListBox.SelectedItem as CatalogItem;
                if (item == null) return;
                Out_CatalogItemDoubleClicked(item);
            }
            else if (e.Key == Key.Delete)
            {
                e.Handled = true;
                item = _CatalogItemsListBox.SelectedItem as CatalogItem;
                if (item == null) return;
                Out_DeleteCatalogItem(item);
            }
        }

        //Only catalogItemList so no instance check
        private void buttonAppendFromCatalogListToWaitList_Click(object sender,
            System.Windows.RoutedEventArgs e)
        {
            // SelectedItems is copied into a new list so subscribers get a snapshot unaffected by
            // later selection changes; with nothing selected no event is raised.
            if (_CatalogItemsListBox.SelectedItems.Count != 0)
            {
                var items = new List<CatalogItem>();

                foreach (object item in _CatalogItemsListBox.SelectedItems)
                {
                    items.Add((CatalogItem)item);
                }

                Out_AppendCatalogItemsToWaitList(items);
            }
        }

        #region FilterObservableCollection
        private void textBoxCatalogContains_KeyDown(object sender,
            System.Windows.Input.KeyEventArgs e)
        {
            // Refiltering happens only on Return; assigning the predicate again makes the view
            // re-evaluate every item against the current text.
            if (e.Key == Key.Return)
            {
                _CatalogItemsListBox.Items.Filter =
                    new Predicate<object>(Contains);
            }
        }

        #region MenuItem_IsVisibleChanged
        private void MenuItem_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem != null)
            {
                var catalogItem = (menuItem.DataContext as CatalogItem);
                if (catalogItem != null)
                {
                    menuItem.Header = string.Format("Copy track '{0}' to BurnTemp folder.", catalogItem.Title);
                    menuItem.IsEnabled = true;
                }
            }
        }
        #endregion

        #region CopyToBurnTempMenu_Click
        private void CopyToBurnTempMenu_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem != null)
            {
                var catalogItem = (menuItem.DataContext as CatalogItem);
                if (catalogItem != null)
                {
                    Out_CopyToBurnTemp(catalogItem);
                }
            }
        }
        #endregion

        #region AddToPlaylistMenu_Click
        private void AddToPlaylistMenu_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            // Tag holds the playlist set when the menu was built, and DataContext holds the
            // clicked item.
            var playlist = menuItem.Tag as Playlist;
            var catalogItem = (menuItem.DataContext as CatalogItem);
            if (playlist != null && catalogItem != null)
            {
                Out_AddToPlaylist(playlist, catalogItem);
            }
        }
        #endregion

        /// <summary>
        /// Filter predicate: the text is upper-cased and split on single spaces, and an item passes
        /// only if each word is a substring of its upper-cased title, album, artist, genre and year
        /// joined without separators. For "LOVE 1999", an item titled "Love Song" from 1999 passes,
        /// while one from 2001 fails. Because the fields are joined directly, a word can match
        /// across a field boundary, and an empty word from two consecutive spaces matches
        /// everything.
        /// </summary>
        public bool Contains(object listBoxItem)
        {
            var catalogItem = listBoxItem as CatalogItem;

            //An empty string is always matching
            if (string.IsNullOrEmpty(_FilterTextBox.Text)) return true;

            //Split any spaces put in the search string
            string[] values = _FilterTextBox.Text.ToUpper().Split(' ');

            // return true if match, return false if no match
            // so if were looking for 'Some Artist', we want to include
            // the records that contain 'Some Artist', we want to exclude
            // this records with Artist 'Some Other Artist'
            bool allMatch = true;
            // Year is appended through string concatenation; the other fields are upper-cased
            // first.
            string textItem = catalogItem.Title.ToUpper()
                + catalogItem.Album.ToUpper()
                + catalogItem.Artist.ToUpper()
                + catalogItem.Genre.ToUpper()
                + catalogItem.Year;

            foreach (string value in values)
            {
                if (!textItem.Contains(value))
                {
                    allMatch = false;
                    break;
                }
            }

            return allMatch;
        }
        #endregion

        private void tCatalogItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only cue-in, cue-out and gain changes trigger Refresh, which re-applies sorting,
            // filtering and templates over the whole list; other property changes are ignored.
            // Calls from other threads are re-run on the UI thread through Invoke.
            if (_CatalogItemsListBox.Dispatcher.CheckAccess())
            {
                if (e.PropertyName == "CueInInBytes"
                    || e.PropertyName == "CueOutInBytes"
                    || e.PropertyName == "GainFactor")
                //Check this on the subscribed thread as Catalogitem is a MTBindable
                _CatalogItemsListBox.Items.Refresh();
            }
            else
            {
                _CatalogItemsListBox.Dispatcher.Invoke(new Action<object, PropertyChangedEventArgs>(tCatalogItem_PropertyChanged), sender, e);
            }
        }

        #region Support set and change of buttonImages
        //The only caller
        private void AppConfig_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of BitmapImages reloads the image; other config changes are ignored.
            if (e.PropertyName == "BitmapImages") SetButtonImages();
        }

        //When backgroud color is set this is called to depending on the BitmapImages set True or False
        //Only the changed property BitmapImages is checked because this is a complete replace of the
        //method return object
        private void SetButtonImages()
        {
            // Loads the "Add" image at 20 by 20 and sets it as the button content, replacing any
            // previous content.
            _AppendFromCatalogItemsToWaitlistButton.Content =
            BitmapImageEx.GetBitmapImage("Add", 20, 20);
        }
        #endregion
    }
}
