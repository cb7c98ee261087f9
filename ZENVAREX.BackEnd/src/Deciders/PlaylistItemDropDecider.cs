using System;
using System.Collections.Generic;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.BackEnd.Deciders
{
    /// <summary>
    /// Turns a drop on the playlist songs into a move; only playlist songs can be dropped there.
    /// </summary>
    public class PlaylistItemDropDecider
    {
        /// <summary>
        /// A drop target that is no playlist song becomes null, which moves the songs to the front.
        /// Other dropped data is ignored, and so is a drop on one of the dragged songs: the mover
        /// would lose the songs, as there is no place left to put them before.
        /// </summary>
        public void In_Input(object droppedItems, object beforeItem)
        {
            var playlistItems = droppedItems as List<PlaylistItem>;
            var beforePlaylistItem = beforeItem as PlaylistItem;
            if (playlistItems != null && !playlistItems.Contains(beforePlaylistItem))
                // A copy, so handlers can change it without touching the source of the drag.
                Out_MoveBeforeItem(new List<PlaylistItem>(playlistItems), beforePlaylistItem);
        }

        public event Action<List<PlaylistItem>, PlaylistItem> Out_MoveBeforeItem;
    }
}
