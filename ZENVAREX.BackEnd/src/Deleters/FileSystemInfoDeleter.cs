/*
 * Sends a directory or file to the recycle bin through the Visual Basic FileSystem helper, with
 * all dialogs shown. It then emits the item's parent directory on Out_FindFileSystemInfos.
 */
using System;
using System.IO;
using ZENVAREX.Contracts.Attributes;
using Microsoft.VisualBasic.FileIO;

namespace ZENVAREX.BackEnd.Deleters
{
  public class FileSystemInfoDeleter
  {
    public void In_DeleteFileSystemInfo(FileSystemInfo fileSystemInfo)
    {
      DirectoryInfo parentDirectory;

      if (fileSystemInfo is DirectoryInfo)
      {
        var dirInfo = (DirectoryInfo) fileSystemInfo;
        // For a drive root Parent is null, and that null is emitted.
        parentDirectory = dirInfo.Parent;

        // With UICancelOption.DoNothing a user cancel raises no exception, so the parent is
        // emitted even when nothing was deleted.
        FileSystem.DeleteDirectory(fileSystemInfo.FullName, UIOption.AllDialogs, RecycleOption.SendToRecycleBin,
                                   UICancelOption.DoNothing);
      }
      else
      {
        // Any FileSystemInfo that is not a DirectoryInfo is cast to FileInfo.
        var fileInfo = (FileInfo) fileSystemInfo;
        parentDirectory = fileInfo.Directory;

        FileSystem.DeleteFile(fileSystemInfo.FullName, UIOption.AllDialogs, RecycleOption.SendToRecycleBin,
                              UICancelOption.DoNothing);
      }

      Out_FindFileSystemInfos(parentDirectory);
    }

    [Output(typeof(DirectoryInfo))]
    public event Action<DirectoryInfo> Out_FindFileSystemInfos = delegate {};
  }
}
