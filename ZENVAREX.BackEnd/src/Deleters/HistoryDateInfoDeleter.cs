/*
 * Deletes every T_HISTORYITEM row whose NEWDAT equals the given date inside a transaction, then
 * signals completion on the parameterless Out_Output event.
 */
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.BackEnd.Helpers;
using System;
using System.Data;

namespace ZENVAREX.BackEnd.Deleters
{
    public class HistoryDateInfoDeleter
    {
        #region Events

        public event Action Out_Output;

        #endregion

        #region Input-Pins

        public void In_Input(DateTime historyDateInfo)
        {
            // The using declaration disposes the transaction at method end. If ExecuteNonQuery
            // throws before Commit, the delete stays uncommitted and Out_Output is not raised.
            using var historyDateInfoTransaction = Database.Instance.BeginTransaction();
            var historyDateInfoCommand = Database.Instance.GetCommand();
            historyDateInfoCommand.CommandText = "DELETE FROM T_HISTORYITEM WHERE (NEWDAT = :newDat);";
            historyDateInfoCommand.CommandType = CommandType.Text;
            var historyDateInfoParameter = historyDateInfoCommand.CreateParameter();
            historyDateInfoParameter.DbType = DbType.DateTime;
            historyDateInfoParameter.Direction = ParameterDirection.Input;
            historyDateInfoParameter.ParameterName = ":newDat";
            // The date is bound as a parameter, so all matching rows are removed, possibly none.
            historyDateInfoParameter.Value = historyDateInfo;
            historyDateInfoCommand.Parameters.Add(historyDateInfoParameter);
            historyDateInfoCommand.ExecuteNonQuery();
            historyDateInfoTransaction.Commit();

            Out_Output();
        }

        #endregion
    }
}
