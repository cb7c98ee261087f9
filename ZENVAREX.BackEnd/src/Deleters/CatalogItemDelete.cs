/*
 * Removes a catalog item's database rows by path inside a transaction, then passes the item on.
 */
using ZENVAREX.BackEnd.Helpers;
using ZENVAREX.Contracts.DataTypes;
using System;
using System.Data;

namespace ZENVAREX.BackEnd.Deleters
{
    public class CatalogItemDelete
    {
        public void In_Input(CatalogItem catalogItem)
        {
            using var transaction = Database.Instance.BeginTransaction();
            IDbCommand deleteCommand = Database.Instance.GetCommand();
            // Every row with a matching path is deleted, not just one; a path that matches no rows
            // still commits and emits.
            deleteCommand.CommandText = "DELETE FROM T_CATALOGITEM WHERE (PATHFILENAME = :pathFileName);";

            var par1 = deleteCommand.CreateParameter();
            par1.DbType = DbType.String;
            par1.Direction = ParameterDirection.Input;
            par1.ParameterName = ":pathFileName";
            par1.Value = catalogItem.PathFileName;
            deleteCommand.Parameters.Add(par1);

            deleteCommand.ExecuteNonQuery();

            transaction.Commit();

            // Emitted only after the commit; if the command throws, the using block disposes the
            // transaction without committing it and nothing is emitted.
            Out_Output(catalogItem);
        }

        public event Action<CatalogItem> Out_Output;
    }
}
