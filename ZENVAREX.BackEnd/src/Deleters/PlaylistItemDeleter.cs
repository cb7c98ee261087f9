using System.Data;
using ZENVAREX.BackEnd.Helpers;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.BackEnd.Deleters
{
    /// <summary>
    /// Removes playlist songs (rows of T_PLAYLISTITEM): those of a deleted catalog song, all of a
    /// playlist, or a single one.
    /// </summary>
    public class PlaylistItemDeleter
    {
        public void In_CatalogItem(CatalogItem catalogItem)
        {
            Delete("DELETE FROM T_PLAYLISTITEM WHERE (CATALOGITEM_ID = :id);", catalogItem.ID);
        }

        /// <summary>
        /// Before a playlist is deleted, and before a moved playlist is saved again in its new
        /// order.
        /// </summary>
        public void In_Playlist(Playlist playlist)
        {
            Delete("DELETE FROM T_PLAYLISTITEM WHERE (PLAYLIST_ID = :id);", playlist.ID);
        }

        public void In_PlaylistItem(Playlist playlist, PlaylistItem playlistItem)
        {
            Delete("DELETE FROM T_PLAYLISTITEM WHERE (ID = :id);", playlistItem.ID);
        }

        private void Delete(string sql, int id)
        {
            IDbCommand cmd = Database.Instance.GetCommand();
            cmd.CommandText = sql;
            cmd.AddParameter(":id", DbType.Int32, id);
            cmd.ExecuteNonQuery();
        }
    }
}
