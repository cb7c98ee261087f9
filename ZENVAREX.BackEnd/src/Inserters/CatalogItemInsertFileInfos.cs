using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using ZENVAREX.BackEnd.Helpers;
using ZENVAREX.Contracts.Attributes;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.BackEnd.Inserters
{
    /// <summary>
    /// Inserts a catalog row for each new file and passes on the new and the changed files with
    /// their row IDs, whose tags are read next.
    /// </summary>
    public class CatalogItemInsertFileInfos
    {
        public void In_Input(RootFolder rootFolder, List<FileInfo> newFiles, Dictionary<FileInfo, int> changedFiles)
        {
            var msg = new CatalogInfoMsg();
            msg.Message = string.Format("Adding new files to catalog '{0}' (Current / Total)", rootFolder.Caption);
            msg.Total = newFiles.Count;

            var fileInfos = new Dictionary<FileInfo, int>(changedFiles);

            // The modification date keeps its default until the tags are read, so a file whose
            // run was cut off counts as changed in the next one.
            using IDbTransaction transaction = Database.Instance.BeginTransaction();
            IDbCommand cmd = Database.Instance.GetCommand();
            cmd.CommandText = "INSERT INTO T_CATALOGITEM (ROOTFOLDER_ID, PATHFILENAME, TITLE) VALUES (:rootFolderID, :pathFileName, :pathFileName); " +
                              "SELECT last_insert_rowid() as ID;";
            cmd.AddParameter(":rootFolderID", DbType.Int32, rootFolder.ID);
            IDbDataParameter pathFileName = cmd.AddParameter(":pathFileName", DbType.String);

            foreach (FileInfo file in newFiles)
            {
                msg.Current++;
                Out_CatalogInfoMsg(msg);

                pathFileName.Value = file.FullName;
                fileInfos.Add(file, Convert.ToInt32(cmd.ExecuteScalar()));
            }

            transaction.Commit();

            Out_CatalogInfoMsg(null);

            Out_Output(rootFolder, fileInfos);
        }

        [Output(typeof(CatalogInfoMsg))]
        public event Action<CatalogInfoMsg> Out_CatalogInfoMsg = delegate { };

        [Output(typeof(RootFolder), typeof(Dictionary<FileInfo, int>))]
        public event Action<RootFolder, Dictionary<FileInfo, int>> Out_Output = delegate { };
    }
}
