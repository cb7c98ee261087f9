using System;
using System.IO;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.BackEnd.Parts
{
    /// <summary>
    /// Passes a root folder on only when its directory can be reached, so a synchronization never
    /// takes a missing drive for a folder whose songs were all deleted.
    /// </summary>
    public class RootFolderAccessable
    {
        public void In_Input(RootFolder rootFolder)
        {
            if (Directory.Exists(rootFolder.Path))
                Out_Output(rootFolder);
            else
                AppConfig.Instance.MessageLogger.LogWarning("Root folder '{0}' can't be reached", rootFolder.Path);
        }

        public event Action<RootFolder> Out_Output;
    }
}
