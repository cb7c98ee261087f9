using System;
using System.Data;
using ZENVAREX.BackEnd.Helpers;
using ZENVAREX.Contracts.Collections;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.BackEnd.Loaders
{
    /// <summary>
    /// Loads the songs of a playlist in their stored order (their row IDs); the catalog loaders
    /// fill in the songs' catalog data afterwards.
    /// </summary>
    public class PlaylistItemBasicContentLoader
    {
        /// <summary>
        /// Each song refers to the very Playlist object given here, which PlaylistItemPresenter
        /// compares by reference with the selected one.
        /// </summary>
        public void In_Input(Playlist playlist)
        {
            var playlistItems = new ObservableRangeCollection<PlaylistItem>();

            IDbCommand cmd = Database.Instance.GetCommand();
            cmd.CommandText = "SELECT ID, CATALOGITEM_ID FROM T_PLAYLISTITEM WHERE (PLAYLIST_ID = :playlistID) ORDER BY ID;";
            cmd.AddParameter(":playlistID", DbType.Int32, playlist.ID);
            using (IDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                    playlistItems.Add(new PlaylistItem { ID = Convert.ToInt32(reader[0]), CatalogItemID = Convert.ToInt32(reader[1]), PlaylistReference = playlist });
            }

            Out_Output(playlist, playlistItems);
        }

        public event Action<Playlist, ObservableRangeCollection<PlaylistItem>> Out_Output;
    }
}
