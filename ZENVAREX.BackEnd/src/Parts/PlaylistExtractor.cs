using System;
using System.Collections.Generic;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.BackEnd.Parts
{
    /// <summary>
    /// Takes the playlist out of an add, delete or move of its songs and passes it on, so it is
    /// loaded again.
    /// </summary>
    public class PlaylistExtractor
    {
        public void In_PlaylistCatalogItem(Playlist playlist, CatalogItem catalogItem)
        {
            Out_Output(playlist);
        }

        public void In_PlaylistPlaylistItem(Playlist playlist, PlaylistItem playlistItem)
        {
            Out_Output(playlist);
        }

        public void In_PlaylistPlaylistItems(Playlist playlist, IEnumerable<PlaylistItem> playlistItems)
        {
            Out_Output(playlist);
        }

        public event Action<Playlist> Out_Output;
    }
}
