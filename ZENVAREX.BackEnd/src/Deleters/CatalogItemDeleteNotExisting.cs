/*
 * Removes the catalog rows of one root folder whose file path no longer exists on disk. A COUNT
 * query first sets the progress total. Every ID and path is then read, each path is checked with
 * File.Exists, and the IDs of missing files are collected. Those IDs are deleted one by one inside
 * a single transaction, using one reused parameterized command. Progress goes out on
 * Out_CatalogInfoMsg after each row, a null message follows, and the root folder is then forwarded
 * on Out_Output.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.BackEnd.Helpers;
using ZENVAREX.Contracts.Attributes;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.BackEnd.Deleters
{
  public class CatalogItemDeleteNotExisting
  {
    public void In_Input(RootFolder rootFolder)
    {
      var msg = new CatalogInfoMsg();

      msg.Message = string.Format("Finding obsolete songs of catalog '{0}' (Current / Total)", rootFolder.Caption);
      Out_CatalogInfoMsg(msg);

      var db = Database.Instance;
      IDbCommand cmd = db.GetCommand();

      //Count rows
      cmd.CommandText = "SELECT COUNT(ID) FROM T_CATALOGITEM WHERE (ROOTFOLDER_ID = :rootFolderID);";

      IDbDataParameter p = cmd.CreateParameter();
      p.DbType = DbType.Int32;
      p.Direction = ParameterDirection.Input;
      p.ParameterName = ":rootFolderID";
      p.Value = rootFolder.ID;
      cmd.Parameters.Add(p);
      object rowCount = cmd.ExecuteScalar();

      // The count only sets the progress total for the scan loop below, so Current runs from 1 up
      // to this value.
      msg.Total = Convert.ToInt32(rowCount);

      // A fresh command is taken for the SELECT, so the root folder parameter has to be created
      // and added again.
      cmd = db.GetCommand();

      cmd.CommandText = "SELECT ID, PATHFILENAME FROM T_CATALOGITEM WHERE (ROOTFOLDER_ID = :rootFolderID);";

      cmd.CommandType = CommandType.Text;

      p = cmd.CreateParameter();
      p.DbType = DbType.Int32;
      p.Direction = ParameterDirection.Input;
      p.ParameterName = ":rootFolderID";
      p.Value = rootFolder.ID;
      cmd.Parameters.Add(p);
      IDataReader reader = cmd.ExecuteReader();

      string fullFilename;
      var idsToDelete = new List<int>();
      int i = 0;

      while (reader.Read())
      {
        msg.Current = ++i;
        Out_CatalogInfoMsg(msg);

        // Column indexes follow the SELECT list: 0 is ID and 1 is PATHFILENAME.
        fullFilename = reader[1].ToString();
        // File.Exists also returns false for invalid or inaccessible paths, so those rows are
        // collected as well.
        if (!File.Exists(fullFilename))
          idsToDelete.Add(Convert.ToInt32(reader[0]));
      }
      // IDs are only gathered while reading, and the deletes start after the reader is closed, so
      // no delete runs while the reader is open.
      reader.Close();

      // When no file is missing, no transaction is opened, but the null message and Out_Output are
      // still sent.
      if (idsToDelete.Count != 0)
      {
        msg.Message = string.Format("Deleting obsolete songs of catalog '{0}' (Current / Total)", rootFolder.Caption);
        msg.Total = idsToDelete.Count;

        // Delete files from T_CATALOGITEM
        using IDbTransaction transaction = db.BeginTransaction();

        cmd = db.GetCommand();
        cmd.CommandText = "DELETE FROM T_CATALOGITEM WHERE (ID = :id);";
        cmd.CommandType = CommandType.Text;

        p = cmd.CreateParameter();
        p.DbType = DbType.Int32;
        p.Direction = ParameterDirection.Input;
        p.ParameterName = ":id";
        // The parameter is added once, and only its Value changes per row.
        cmd.Parameters.Add(p);

        for (i = 0; i < idsToDelete.Count; ++i)
        {
          // With 3 missing files the messages read 1/3, 2/3 and 3/3.
          msg.Current = i + 1;
          Out_CatalogInfoMsg(msg);
          p.Value = idsToDelete[i];

          cmd.ExecuteNonQuery();
        }

        transaction.Commit();
      }

      Out_CatalogInfoMsg(null);

      Out_Output(rootFolder);
    }

    [Output(typeof(CatalogInfoMsg))]
    public event Action<CatalogInfoMsg> Out_CatalogInfoMsg = delegate {};

    [Output(typeof(RootFolder))]
    public event Action<RootFolder> Out_Output = delegate {};
  }
}
