/*
 * Reorders a playlist's items as the list box currently shows them. It copies the list box
 * contents into a new collection on the UI thread, then moves the given items to beforeItem, or to
 * index 0 when beforeItem is null. It then raises Out_PlaylistItems with the owning playlist and
 * the reordered collection. Initialize must run first, since it supplies the UI controls.
 */
using System;
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Collections;
using ZENVAREX.Contracts.Controls;
using System.Collections.Generic;
using ZENVAREX.Contracts.Interfaces;
using ZENVAREX.Contracts.Util;

namespace ZENVAREX.BackEnd.Parts
{
    public class PlaylistItemMover : IInitialize
    {

        private UIControls _UIControls;

        public void Initialize(object args)
        {
            _UIControls = (UIControls)args;
        }

        public void In_Input(IEnumerable<PlaylistItem> playlistItems, PlaylistItem beforeItem)
        {
            ObservableRangeCollection<PlaylistItem> targetPlaylistItems = new ObservableRangeCollection<PlaylistItem>();
            Playlist playlist = null;
            // This runs on a worker thread; the list box's items are read on the list box's own
            // thread.
            _UIControls.PlaylistsAreaControls.PlaylistItemsListBox.Dispatcher.Invoke(new Action(() =>
            {
            foreach (PlaylistItem playlistItem in _UIControls.PlaylistsAreaControls.PlaylistItemsListBox.Items)
            {
                targetPlaylistItems.Add(playlistItem);
            }

            // The owning playlist is read from the first item, so the list box has to hold at
            // least one item when this runs.
            playlist = ((PlaylistItem)_UIControls.PlaylistsAreaControls.PlaylistItemsListBox.Items[0]).PlaylistReference;
            }));

            if (beforeItem == null)
                targetPlaylistItems.MoveRange(0, playlistItems);
            else
                targetPlaylistItems.MoveRange(beforeItem, playlistItems);

            Out_PlaylistItems(playlist, targetPlaylistItems);
        }
        public event Action<Playlist, ObservableRangeCollection<PlaylistItem>> Out_PlaylistItems = delegate { };
    }
}
