using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using AD4.AppDesigner.Core.Interfaces;

namespace ZENVAREX.BackEnd.Finders
{
    /// <summary>
    /// Lists the root folders of the fixed, network and removable drives, with a null directory,
    /// which tells the explorer's presenters to rebuild their tree.
    /// </summary>
    public class RootFileSystemInfoFinder : IInitialize
    {
        /// <summary>
        /// ExplorerFlow initializes the presenters after this part, so the first list is posted to
        /// the calling (UI) thread's queue and arrives once every part is ready.
        /// </summary>
        public void Initialize(object args)
        {
            SynchronizationContext.Current.Post(state => In_Input(), null);
        }

        public void In_Input()
        {
            var drives = new List<FileSystemInfo>();
            foreach (DriveInfo driveInfo in DriveInfo.GetDrives())
            {
                if (driveInfo.DriveType == DriveType.Fixed
                    || driveInfo.DriveType == DriveType.Network
                    || driveInfo.DriveType == DriveType.Removable)
                    drives.Add(new DirectoryInfo(driveInfo.Name));
            }
            Out_FileSystemInfos(null, drives);
        }

        public event Action<DirectoryInfo, IEnumerable<FileSystemInfo>> Out_FileSystemInfos;
    }
}
