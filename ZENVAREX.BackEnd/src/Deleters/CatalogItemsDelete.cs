using System;
using System.Data;
using ZENVAREX.BackEnd.Helpers;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.BackEnd.Deleters
{
    /// <summary>
    /// Removes the catalog rows of a root folder that leaves the catalog, and the playlist songs
    /// that point at them, then passes the folder on.
    /// </summary>
    public class CatalogItemsDelete
    {
        public void In_Input(RootFolder rootFolder)
        {
            // Both deletes share one transaction, so no playlist song is left pointing at a
            // removed row.
            using IDbTransaction transaction = Database.Instance.BeginTransaction();

            IDbCommand cmd = Database.Instance.GetCommand();
            cmd.CommandText = "DELETE FROM T_PLAYLISTITEM WHERE CATALOGITEM_ID IN (SELECT ID FROM T_CATALOGITEM WHERE (ROOTFOLDER_ID = :rootFolderID)); " +
                              "DELETE FROM T_CATALOGITEM WHERE (ROOTFOLDER_ID = :rootFolderID);";
            cmd.AddParameter(":rootFolderID", DbType.Int32, rootFolder.ID);
            cmd.ExecuteNonQuery();

            transaction.Commit();

            Out_Output(rootFolder);
        }

        public event Action<RootFolder> Out_Output;
    }
}
