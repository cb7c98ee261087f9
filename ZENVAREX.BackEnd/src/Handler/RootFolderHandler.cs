using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading;
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.BackEnd.Helpers;
using ZENVAREX.Contracts.Collections;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.BackEnd.Handler
{
    /// <summary>
    /// Keeps the catalog's root folders (rows of T_ROOTFOLDER) and sends the list again after each
    /// change. The first entry, ID -1, stands for the whole catalog.
    /// </summary>
    public class RootFolderHandler : IInitialize
    {
        private readonly List<RootFolder> _RootFolders = new List<RootFolder>();

        /// <summary>
        /// Loads the root folders. CatalogFlow initializes the presenter after this part, so the
        /// list is posted to the calling (UI) thread's queue and arrives once every part is ready.
        /// </summary>
        public void Initialize(object args)
        {
            lock (_RootFolders)
            {
                _RootFolders.Add(new RootFolder { ID = -1, Caption = "Whole catalog", Path = string.Empty });

                IDbCommand cmd = Database.Instance.GetCommand();
                cmd.CommandText = "SELECT ID, CAPTION, PATH FROM T_ROOTFOLDER ORDER BY ID;";
                using (IDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                        _RootFolders.Add(new RootFolder { ID = Convert.ToInt32(reader[0]), Caption = reader[1].ToString(), Path = reader[2].ToString() });
                }
            }
            SynchronizationContext.Current.Post(state => SendRootFolders(), null);
        }

        /// <summary>
        /// A folder that is already a root folder is not added again.
        /// </summary>
        public void In_AddRootFolder(DirectoryInfo directoryInfo)
        {
            lock (_RootFolders)
            {
                if (_RootFolders.Exists(rootFolder => rootFolder.Path == directoryInfo.FullName))
                    return;

                var newRootFolder = new RootFolder { Caption = directoryInfo.Name, Path = directoryInfo.FullName };
                IDbCommand cmd = Database.Instance.GetCommand();
                cmd.CommandText = "INSERT INTO T_ROOTFOLDER (CAPTION, PATH) VALUES (:caption, :path); SELECT last_insert_rowid() as ID;";
                cmd.AddParameter(":caption", DbType.String, newRootFolder.Caption);
                cmd.AddParameter(":path", DbType.String, newRootFolder.Path);
                newRootFolder.ID = Convert.ToInt32(cmd.ExecuteScalar());
                _RootFolders.Add(newRootFolder);
            }
            SendRootFolders();
        }

        /// <summary>
        /// Comes after the folder's catalog rows are deleted.
        /// </summary>
        public void In_DeleteRootFolder(RootFolder rootFolder)
        {
            lock (_RootFolders)
            {
                IDbCommand cmd = Database.Instance.GetCommand();
                cmd.CommandText = "DELETE FROM T_ROOTFOLDER WHERE (ID = :id);";
                cmd.AddParameter(":id", DbType.Int32, rootFolder.ID);
                cmd.ExecuteNonQuery();
                _RootFolders.RemoveAll(item => item.ID == rootFolder.ID);
            }
            SendRootFolders();
        }

        /// <summary>
        /// Each change sends a new collection, which the presenter binds on its own thread.
        /// </summary>
        private void SendRootFolders()
        {
            MTObservableCollection<RootFolder> rootFolders;
            lock (_RootFolders)
                rootFolders = new MTObservableCollection<RootFolder>(_RootFolders);
            Out_RootFolders(rootFolders);
        }

        public event Action<MTObservableCollection<RootFolder>> Out_RootFolders;
    }
}
