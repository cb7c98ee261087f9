/*
 * Removes the given HistoryItems from T_HISTORYITEM by ID in one transaction, then passes the same
 * sequence on through Out_Output.
 */
using ZENVAREX.BackEnd.Helpers;
using ZENVAREX.Contracts.DataTypes;
using System;
using System.Collections.Generic;
using System.Data;

namespace ZENVAREX.BackEnd.Deleters
{
    public class HistoryItemsDeleter
    {
        #region Events

        public event Action<IEnumerable<HistoryItem>> Out_Output;

        #endregion

        #region Input-Pins

        public void In_Input(IEnumerable<HistoryItem> historyItems)
        {
            using var historyDeleteTransaction = Database.Instance.BeginTransaction();
            var historyDeleteCommand = Database.Instance.GetCommand();
            historyDeleteCommand.CommandText = "DELETE FROM T_HISTORYITEM WHERE (ID = :id);";
            // One command and one parameter are prepared once and reused; only the parameter value
            // changes for each item.
            var idParameter = historyDeleteCommand.CreateParameter();
            idParameter.DbType = DbType.Int32;
            idParameter.Direction = ParameterDirection.Input;
            idParameter.ParameterName = ":id";
            historyDeleteCommand.Parameters.Add(idParameter);
            foreach (var historyItem in historyItems)
            {
                idParameter.Value = historyItem.ID;
                historyDeleteCommand.ExecuteNonQuery();
            }
            // Commit follows the loop, so all deletes take effect together. An empty sequence
            // commits nothing and still raises Out_Output.
            historyDeleteTransaction.Commit();

            Out_Output(historyItems);
        }

        #endregion
    }
}
