using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using ZENVAREX.BackEnd.Helpers;
using ZENVAREX.Contracts.Attributes;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.BackEnd.Parts
{
    /// <summary>
    /// Compares the files the crawler found with the root folder's catalog rows and passes on the
    /// files that have no row yet and the files changed since their row was last read.
    /// </summary>
    public class CatalogItemGenerateInsertUpdateList
    {
        public void In_Input(RootFolder rootFolder, Dictionary<DirectoryInfo, List<FileInfo>> fileSystemInfos)
        {
            // ID and modification date of each row, by file name.
            var rows = new Dictionary<string, KeyValuePair<int, DateTime>>();
            IDbCommand cmd = Database.Instance.GetCommand();
            cmd.CommandText = "SELECT ID, PATHFILENAME, MODDAT FROM T_CATALOGITEM WHERE (ROOTFOLDER_ID = :rootFolderID);";
            cmd.AddParameter(":rootFolderID", DbType.Int32, rootFolder.ID);
            using (IDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                    rows[reader[1].ToString()] = new KeyValuePair<int, DateTime>(Convert.ToInt32(reader[0]), Convert.ToDateTime(reader[2]));
            }

            var msg = new CatalogInfoMsg();
            msg.Message = string.Format("Comparing files of catalog '{0}' (Current / Total)", rootFolder.Caption);
            foreach (List<FileInfo> files in fileSystemInfos.Values)
                msg.Total += files.Count;

            var newFiles = new List<FileInfo>();
            var changedFiles = new Dictionary<FileInfo, int>();
            foreach (List<FileInfo> files in fileSystemInfos.Values)
            {
                foreach (FileInfo file in files)
                {
                    msg.Current++;
                    Out_CatalogInfoMsg(msg);

                    KeyValuePair<int, DateTime> row;
                    if (!rows.TryGetValue(file.FullName, out row))
                        newFiles.Add(file);
                    // A row keeps the default date until its tags were read, so an interrupted run
                    // reads them again next time.
                    else if (row.Value != file.LastWriteTime)
                        changedFiles.Add(file, row.Key);
                }
            }

            Out_CatalogInfoMsg(null);

            Out_Output(rootFolder, newFiles, changedFiles);
        }

        [Output(typeof(CatalogInfoMsg))]
        public event Action<CatalogInfoMsg> Out_CatalogInfoMsg = delegate { };

        /// <summary>
        /// The folder, the files without a row, and the changed files with their row IDs.
        /// </summary>
        [Output(typeof(RootFolder), typeof(List<FileInfo>), typeof(Dictionary<FileInfo, int>))]
        public event Action<RootFolder, List<FileInfo>, Dictionary<FileInfo, int>> Out_Output = delegate { };
    }
}
