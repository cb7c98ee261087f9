/*
 * Shows the list of playlists and turns user actions on it into outgoing events. The new button
 * raises Out_AddNewPlaylist, a selection raises Out_PlaylistSelected, and a right click attaches a
 * rename and delete menu to the clicked row. The menu handlers find their playlist by walking from
 * the menu item back to the row the menu sits on. Playlists arrive through In_Playlists, which
 * binds the collection on the UI thread.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.Contracts.Collections;
using ZENVAREX.Contracts.Controls;
using ZENVAREX.Contracts.DataTypes;
using Wpf.HelperLibrary.Utils;


namespace ZENVAREX.BackEnd.Presenters
{
  public class PlaylistPresenter : IInitialize
  {
    private UIControls _UIControls;


    public void In_Playlists( MTObservableCollection<Playlist> playlists )
    {
      // Off the UI thread, the call is re-sent through the dispatcher and re-enters this method on
      // the UI thread.
      if( _UIControls.PlaylistsAreaControls.PlaylistsListBox.CheckAccess() )
      {
        _UIControls.PlaylistsAreaControls.PlaylistsListBox.ItemsSource = playlists;
      }
      else
        _UIControls.PlaylistsAreaControls.PlaylistsListBox.Dispatcher.Invoke( new Action<MTObservableCollection<Playlist>>( In_Playlists ), playlists );
    }



    public event Action Out_AddNewPlaylist;
    public event Action<Playlist> Out_DeletePlaylist;
    public event Action<Playlist> Out_RenamePlaylist;
    public event Action<Playlist> Out_PlaylistSelected;



    private void buttonPlaylistNew_Click( object sender, RoutedEventArgs e )
    {
      Out_AddNewPlaylist();
    }



    /// <summary>
    /// Runs on right button down, before the menu opens, and builds a new menu each time; a click
    /// that hits no playlist attaches nothing.
    /// </summary>
    private void listPlaylist_PreviewMouseRightButtonDown( object sender, MouseButtonEventArgs e )
    {
      var playlist = ListBoxEx.GetClickedListBoxItem<Playlist>( _UIControls.PlaylistsAreaControls.PlaylistsListBox, e );
      if( playlist != null )
      {
        var item = ListBoxEx.GetCurrentListBoxItemUnderMouse( _UIControls.PlaylistsAreaControls.PlaylistsListBox, e.GetPosition );

        var renameContextMenuItem = new MenuItem();
        renameContextMenuItem.Header = String.Format( "Rename playlist" );
        renameContextMenuItem.Click += new RoutedEventHandler( tRenameContextMenuItem_Click );

        var deleteContextMenuItem = new MenuItem();
        // The delete entry names the playlist caption, e.g. a playlist captioned Evening gives
        // "Delete this playlist ('Evening')".
        deleteContextMenuItem.Header = String.Format( "Delete this playlist ('{0}')", playlist.Caption );
        deleteContextMenuItem.Click += new RoutedEventHandler( tDeleteContextMenuItem_Click );

        var contextMenu = new ContextMenu();
        contextMenu.Items.Add( renameContextMenuItem );
        contextMenu.Items.Add( deleteContextMenuItem );

        // The menu goes on the row itself, which becomes its PlacementTarget and lets
        // GetPlaylistFromContextMenuSender recover the playlist.
        item.ContextMenu = contextMenu;
      }
    }



    private void tRenameContextMenuItem_Click( object sender, RoutedEventArgs e )
    {
      Playlist playlist = GetPlaylistFromContextMenuSender( sender );
      Out_RenamePlaylist( playlist );

      // Redraws the rows so that a caption changed by the rename handler shows in the list.
      _UIControls.PlaylistsAreaControls.PlaylistsListBox.Items.Refresh();
    }
    


    private void tDeleteContextMenuItem_Click( object sender, RoutedEventArgs e )
    {
      Playlist playlist = GetPlaylistFromContextMenuSender( sender );
      Out_DeletePlaylist( playlist );
    }



    private void listPlaylist_SelectionChanged( object sender, SelectionChangedEventArgs e )
    {
      // A selection that changes to nothing, such as when it is cleared, raises no event.
      if( _UIControls.PlaylistsAreaControls.PlaylistsListBox.SelectedItem != null )
      {
        Playlist playlist = _UIControls.PlaylistsAreaControls.PlaylistsListBox.SelectedItem as Playlist;
        if( playlist != null )
          Out_PlaylistSelected( playlist );
      }
    }



    /// <summary>
    /// The new button icon is set now and again whenever AppConfig reports a change of
    /// "BitmapImages".
    /// </summary>
    public void Initialize( object args )
    {
      _UIControls = (UIControls)args;

      SetButtonImages();
      AppConfig.Instance.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler( AppConfig_PropertyChanged );

      _UIControls.PlaylistsAreaControls.NewPlaylistButton.Click += new RoutedEventHandler( buttonPlaylistNew_Click );
      _UIControls.PlaylistsAreaControls.PlaylistsListBox.PreviewMouseRightButtonDown += new MouseButtonEventHandler( listPlaylist_PreviewMouseRightButtonDown );
      _UIControls.PlaylistsAreaControls.PlaylistsListBox.SelectionChanged += new SelectionChangedEventHandler( listPlaylist_SelectionChanged );
    }



    private void AppConfig_PropertyChanged( object sender, System.ComponentModel.PropertyChangedEventArgs e )
    {
      if( e.PropertyName == "BitmapImages" )
        SetButtonImages();
    }



    private void SetButtonImages()
    {
      _UIControls.PlaylistsAreaControls.NewPlaylistButton.Content = Contracts.Util.BitmapImageEx.GetBitmapImage( "New", 30, 30 );
    }



    /// <summary>
    /// Walks from the menu item to its context menu, then to the row the menu was placed on, then
    /// to that row's Playlist; this relies on the menu built in the right-click handler.
    /// </summary>
    private Playlist GetPlaylistFromContextMenuSender( object sender )
    {
      MenuItem menuItem = (MenuItem)sender;
      ContextMenu contextMenu = (ContextMenu)menuItem.Parent;
      ListBoxItem listBoxItem = (ListBoxItem)contextMenu.PlacementTarget;

      return (Playlist)listBoxItem.Content;
    }
  }
}
