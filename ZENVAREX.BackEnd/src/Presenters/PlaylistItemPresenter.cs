/*
 * Shows the tracks of the selected playlist and turns list box input into outgoing events.
 * Selecting a playlist clears the list and forgets the old tracks. In_PlaylistItems then fills a
 * new collection only if its playlist is the one last selected, and hooks each catalog item so
 * that cue and gain changes redraw the list. Double click or Return raises
 * Out_PlaylistItemDoubleClicked, Delete raises Out_DeletePlaylistItem, and the append button sends
 * tracks to Out_AppendPlaylistItemsToWaitList. Calls that arrive off the UI thread are re-sent
 * through the list box's dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.Contracts.Controls;
using ZENVAREX.Contracts.DataTypes;


namespace ZENVAREX.BackEnd.Presenters
{
  public class PlaylistItemPresenter : IInitialize
  {
    /// <summary>
    /// Tracks now shown, each with the redraw handler on its catalog item; null between a playlist
    /// selection and the arrival of that playlist's tracks.
    /// </summary>
    private ObservableCollection<PlaylistItem> _PlaylistItems;
    /// <summary>
    /// Last playlist passed to In_PlaylistSelected. It is used to drop track lists for other
    /// playlists and is the playlist named in delete requests.
    /// </summary>
    private Playlist _Playlist;
    private UIControls _UIControls;



    public void In_PlaylistSelected( Playlist playlist )
    {
      // Unbinding first means the old tracks are no longer shown once another playlist is picked.
      _UIControls.PlaylistsAreaControls.PlaylistItemsListBox.ItemsSource = null;
      _Playlist = playlist;
      // The previous playlist's tracks are let go, so an append before the new ones arrive
      // takes none of them.
      DetachPlaylistItems();
      _PlaylistItems = null;
    }



    /// <summary>
    /// Takes the redraw handler off the shown tracks' catalog items.
    /// </summary>
    private void DetachPlaylistItems()
    {
      if( _PlaylistItems != null )
        foreach( var playlistItem in _PlaylistItems )
          playlistItem.CatalogItemReference.PropertyChanged -= tCatalogItem_PropertyChanged;
    }



    public void In_PlaylistItems( Playlist playlist, IEnumerable<PlaylistItem> playlistItems )
    {
      // Off the UI thread the same call is re-run through Dispatcher.Invoke, which blocks until
      // the UI thread has run it with the same arguments.
      if( _UIControls.PlaylistsAreaControls.PlaylistItemsListBox.CheckAccess() )
      {
        // Reference check drops tracks delivered for any playlist other than the one last
        // selected, such as an answer that arrives after the user has picked another playlist.
        if( ReferenceEquals( _Playlist, playlist ) )
        {
          // Handlers come off any earlier list before it is replaced, so a second delivery for the
          // same playlist does not leave catalog items hooked twice.
          DetachPlaylistItems();
          _PlaylistItems = new ObservableCollection<PlaylistItem>();
          foreach( var playlistItem in playlistItems )
          {
            // Tracks without a catalog item are skipped: they are neither shown nor hooked.
            if( playlistItem.CatalogItemReference != null )
            {
              playlistItem.CatalogItemReference.PropertyChanged += new PropertyChangedEventHandler( tCatalogItem_PropertyChanged );
              _PlaylistItems.Add( playlistItem );
            }
          }

          _UIControls.PlaylistsAreaControls.PlaylistItemsListBox.ItemsSource = _PlaylistItems;
        }
      }
      else
        _UIControls.PlaylistsAreaControls.PlaylistItemsListBox.Dispatcher.Invoke( new Action<Playlist, IEnumerable<PlaylistItem>>( In_PlaylistItems ), playlist, playlistItems );
    }



    public event Action<Playlist, PlaylistItem> Out_DeletePlaylistItem;

    public event Action<PlaylistItem> Out_PlaylistItemDoubleClicked;

    public event Action<IEnumerable<PlaylistItem>> Out_AppendPlaylistItemsToWaitList;



    private void listPlaylistItems_MouseDoubleClick( object sender, MouseButtonEventArgs e )
    {
      // Acts only when exactly one item is selected, and only if the helper returns a track for
      // the clicked spot.
      if( _UIControls.PlaylistsAreaControls.PlaylistItemsListBox.SelectedItems.Count == 1 )
      {
        PlaylistItem item = Wpf.HelperLibrary.Utils.ListBoxEx.GetDoubleClickedItem<PlaylistItem>( sender, e );
        if( item != null )
          Out_PlaylistItemDoubleClicked( item );
      }
    }



    private void listPlaylistItems_KeyDown( object sender, KeyEventArgs e )
    {
      PlaylistItem item;

      if( e.Key == Key.Return )
      {
        // The key is marked handled before the selection check, so Return and Delete are consumed
        // even when nothing is selected.
        e.Handled = true;

        item = _UIControls.PlaylistsAreaControls.PlaylistItemsListBox.SelectedItem as PlaylistItem;
        if( item == null )
          return;

        Out_PlaylistItemDoubleClicked( item );
      }
      else if( e.Key == Key.Delete )
      {
        e.Handled = true;

        item = _UIControls.PlaylistsAreaControls.PlaylistItemsListBox.SelectedItem as PlaylistItem;
        if( item == null )
          return;

        // The delete request pairs _Playlist, the last playlist selected, with the selected track.
        Out_DeletePlaylistItem( _Playlist, item );
      }
    }



    /// <summary>
    /// Appends the selected tracks, or every shown track when none is selected; an empty result
    /// raises no event.
    /// </summary>
    private void buttonAppendFromPlaylistToWaitList_Click( object sender, RoutedEventArgs e )
    {
      var newWaitListPlaylistItems = new List<PlaylistItem>();

      if( _UIControls.PlaylistsAreaControls.PlaylistItemsListBox.SelectedItems.Count == 0 )
      {
        // _PlaylistItems is only set once In_PlaylistItems has filled the list; before that
        // there is nothing to append.
        if( _PlaylistItems != null )
          newWaitListPlaylistItems.AddRange( _PlaylistItems );
      }
      else
      {
        foreach( object o in _UIControls.PlaylistsAreaControls.PlaylistItemsListBox.SelectedItems )
        {
          // The list box is bound only to _PlaylistItems, so each selected entry is a
          // PlaylistItem.
          newWaitListPlaylistItems.Add( (PlaylistItem)o );
        }
      }

      if( newWaitListPlaylistItems.Count != 0 )
        Out_AppendPlaylistItemsToWaitList( newWaitListPlaylistItems );
    }



    /// <summary>
    /// Catalog items may report changes from any thread. Only cue-in, cue-out and gain changes
    /// redraw, through Items.Refresh, which re-reads every shown row.
    /// </summary>
    private void tCatalogItem_PropertyChanged( object sender, PropertyChangedEventArgs e )
    {
      if( _UIControls.PlaylistsAreaControls.PlaylistItemsListBox.Dispatcher.CheckAccess() )
      {
        if( e.PropertyName == "CueInInBytes" || e.PropertyName == "CueOutInBytes" || e.PropertyName == "GainFactor" )
          _UIControls.PlaylistsAreaControls.PlaylistItemsListBox.Items.Refresh();
      }
      else
        _UIControls.PlaylistsAreaControls.PlaylistItemsListBox.Dispatcher.Invoke( new Action<object, PropertyChangedEventArgs>( tCatalogItem_PropertyChanged ), sender, e );
    }



    /// <summary>
    /// Must run before any In_ call or input, since every handler reads _UIControls.
    /// </summary>
    public void Initialize( object args )
    {
      _UIControls = (UIControls)args;

      _UIControls.PlaylistsAreaControls.PlaylistItemsListBox.KeyDown += new KeyEventHandler( listPlaylistItems_KeyDown );
      _UIControls.PlaylistsAreaControls.PlaylistItemsListBox.MouseDoubleClick += new MouseButtonEventHandler( listPlaylistItems_MouseDoubleClick );
      _UIControls.PlaylistsAreaControls.AppendToWaitListButton.Click += new RoutedEventHandler( buttonAppendFromPlaylistToWaitList_Click );

      SetButtonImages();
      // Keeps the append button icon current whenever AppConfig reports a change of
      // "BitmapImages".
      AppConfig.Instance.PropertyChanged += new PropertyChangedEventHandler( Instance_PropertyChanged );
    }



    private void Instance_PropertyChanged( object sender, PropertyChangedEventArgs e )
    {
      if( e.PropertyName == "BitmapImages" )
        SetButtonImages();
    }



    private void SetButtonImages()
    {
      _UIControls.PlaylistsAreaControls.AppendToWaitListButton.Content = Contracts.Util.BitmapImageEx.GetBitmapImage( "Add", 20, 20 );
    }
  }
}
