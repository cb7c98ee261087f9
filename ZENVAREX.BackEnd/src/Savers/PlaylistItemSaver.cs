/*
 * Writes playlist membership rows to T_PLAYLISTITEM through the shared Database instance. A single
 * command is built per call: its playlist parameter is fixed once, and its catalog item parameter
 * is rebound for each item. In_PlaylistItems reads back each new row id and stores it on the item.
 * In_CatalogItems only inserts rows and leaves the items untouched. An empty sequence still opens
 * and commits a transaction with no rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using ZENVAREX.BackEnd.Helpers;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Util;
using Convert = System.Convert;


namespace ZENVAREX.BackEnd.Savers
{
    /// <summary>
    /// Inserts playlist rows inside one transaction. The transaction is committed only after the
    /// whole loop, so a failing insert rolls back every row of the call.
    /// </summary>
    public class PlaylistItemSaver
    {
        public void In_PlaylistItems(Playlist playlist, IEnumerable<PlaylistItem> playlistItems)
        {
            using IDbTransaction transaction = Database.Instance.BeginTransaction();
            using IDbCommand command = Database.Instance.GetCommand();
            // Two statements run in one command. ExecuteScalar returns the first column of the
            // first result row, which is the id from the SELECT of the row just inserted.
            command.CommandText = "INSERT INTO T_PLAYLISTITEM (PLAYLIST_ID, CATALOGITEM_ID) VALUES (:playlistID, :catalogItemID); " +
                                  "SELECT last_insert_rowid() as ID;";

            IDbDataParameter param = command.CreateParameter();
            param.DbType = DbType.Int32;
            param.Direction = ParameterDirection.Input;
            param.ParameterName = ":playlistID";
            // The playlist id is bound once and shared by every insert of the loop.
            param.Value = playlist.ID;
            command.Parameters.Add(param);

            IDbDataParameter catalogItemIdParam = command.CreateParameter();
            catalogItemIdParam.DbType = DbType.Int32;
            catalogItemIdParam.Direction = ParameterDirection.Input;
            catalogItemIdParam.ParameterName = ":catalogItemID";
            // Its value stays unset until the loop assigns it for each item.
            command.Parameters.Add(catalogItemIdParam);

            foreach (PlaylistItem item in playlistItems)
            {
                // Items without a CatalogItemReference are skipped: they get no row and their ID
                // is left as is. The row itself stores CatalogItemID.
                if (item.CatalogItemReference != null)
                {
                    catalogItemIdParam.Value = item.CatalogItemID;
                    object result = command.ExecuteScalar();
                    // SQLite row ids are 64-bit, and Convert.ToInt32 narrows them; a returned 42L
                    // becomes 42.
                    item.ID = Convert.ToInt32(result);
                }
            }
            transaction.Commit();
        }

        public void In_CatalogItems(Playlist playlist, IEnumerable<CatalogItem> catalogItems)
        {
            using IDbTransaction transaction = Database.Instance.BeginTransaction();
            using IDbCommand command = Database.Instance.GetCommand();
            // No id is selected back, so the CatalogItem objects are not updated.
            command.CommandText = "INSERT INTO T_PLAYLISTITEM (PLAYLIST_ID, CATALOGITEM_ID) VALUES (:playlistID, :catalogItemID);";

            IDbDataParameter param = command.CreateParameter();
            param.DbType = DbType.Int32;
            param.Direction = ParameterDirection.Input;
            param.ParameterName = ":playlistID";
            param.Value = playlist.ID;
            command.Parameters.Add(param);

            IDbDataParameter catalogItemIdParam = command.CreateParameter();
            catalogItemIdParam.DbType = DbType.Int32;
            catalogItemIdParam.Direction = ParameterDirection.Input;
            catalogItemIdParam.ParameterName = ":catalogItemID";
            command.Parameters.Add(catalogItemIdParam);

            foreach (CatalogItem item in catalogItems)
            {
                // Every catalog item gets a row, with no filtering of repeats.
                catalogItemIdParam.Value = item.ID;
                command.ExecuteNonQuery();
            }
            transaction.Commit();
        }
    }
}
