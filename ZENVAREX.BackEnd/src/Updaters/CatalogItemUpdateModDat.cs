/*
 * Writes each catalog item's ModDat into T_CATALOGITEM inside one transaction, reusing one command
 * whose two parameters only change value per item. Progress is reported per item before each
 * update. After the commit, a finish message with Current 0 and Total set to the item count is
 * sent, and the root folder and items are forwarded on Out_Output. Then the method waits half a
 * second and sends a null message. An empty list runs no updates but still commits and sends every
 * message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.BackEnd.Helpers;
using ZENVAREX.Contracts.Attributes;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.BackEnd.Updaters
{
  public class CatalogItemUpdateModDat
  {
    public void In_Input(RootFolder rootFolder, List<CatalogItem> catalogItems)
    {
      var msg = new CatalogInfoMsg();

      msg.Message = string.Format("Finishing files in catalog '{0}'", rootFolder.Caption);
      msg.Total = catalogItems.Count;

      using IDbTransaction transaction = Database.Instance.BeginTransaction();

      IDbCommand cmd = Database.Instance.GetCommand();
      cmd.CommandText = "UPDATE T_CATALOGITEM SET MODDAT = :modDat WHERE (ID = :id);";

      IDbDataParameter p1 = cmd.CreateParameter();
      p1.DbType = DbType.Int32;
      p1.Direction = ParameterDirection.Input;
      p1.ParameterName = ":id";
      cmd.Parameters.Add(p1);

      IDbDataParameter p2 = cmd.CreateParameter();
      p2.DbType = DbType.DateTime;
      p2.Direction = ParameterDirection.Input;
      p2.ParameterName = ":modDat";
      cmd.Parameters.Add(p2);

      int i = 0;
      foreach (CatalogItem item in catalogItems)
      {
        // Progress is 1-based: with 4 items, Current goes 1 to 4 against Total 4.
        msg.Current = ++i;
        Out_CatalogInfoMsg(msg);

        p1.Value = item.ID;
        p2.Value = item.ModDat;

        cmd.ExecuteNonQuery();
      }

      // Commit happens before Out_Output, so subscribers are called after the updates are
      // committed.
      transaction.Commit();

      msg.Message = string.Format("Finished synchronizing of catalog '{0}' Changed files", rootFolder.Caption);
      // Current is reset to 0 here while Total stays the item count.
      msg.Current = 0;
      msg.Total = catalogItems.Count;

      Out_CatalogInfoMsg(msg);

      Out_Output(rootFolder, catalogItems);

      // Blocks the calling thread for 500 ms between Out_Output and the null message.
      Thread.Sleep(500);

      Out_CatalogInfoMsg(null);
    }

    [Output(typeof(CatalogInfoMsg))]
    public event Action<CatalogInfoMsg> Out_CatalogInfoMsg = delegate {};

    [Output(typeof(RootFolder), typeof(List<CatalogItem>))]
    public event Action<RootFolder, List<CatalogItem>> Out_Output = delegate {};
  }
}
