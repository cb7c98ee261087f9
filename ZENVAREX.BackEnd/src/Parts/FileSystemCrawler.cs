/*
 * Walks a root folder's directory tree by message passing. In_Input resets the shared state and
 * emits the root DirectoryInfo on Out_DirectoryInfo. Each answer arrives in In_FileSystemInfos,
 * which emits every subdirectory back out and records the directory's own files in
 * _FileSystemInfos. _Msg is shared across these calls as the running progress message. In_Input
 * sends the null message and Out_Output right after Out_DirectoryInfo returns, so the dictionary
 * then holds only the directories answered by that time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZENVAREX.Contracts.Attributes;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.BackEnd.Parts
{
  public class FileSystemCrawler
  {
    RootFolder _RootFolder;
    /// <summary>
    /// Maps each answered directory to the files found directly in it.
    /// </summary>
    Dictionary<DirectoryInfo, List<FileInfo>> _FileSystemInfos;

    CatalogInfoMsg _Msg;

    public void In_Input(RootFolder rootFolder)
    {
      _Msg = new CatalogInfoMsg();

      _Msg.Message = string.Format("Start examining file system of catalog '{0}'", rootFolder.Caption);
      Out_CatalogInfoMsg(_Msg);

      // The text prepares the "files / folders" counters: Current counts files and Total counts
      // directories recorded so far.
      _Msg.Message = string.Format("Finding files and folders of catalog '{0}' (files / folders)", rootFolder.Caption);

      var rootDirectory = new DirectoryInfo(rootFolder.Path);

      _RootFolder = rootFolder;
      // A new dictionary per run, so results of an earlier root folder are not carried over.
      _FileSystemInfos = new Dictionary<DirectoryInfo, List<FileInfo>>();

      Out_DirectoryInfo(rootDirectory);

      Out_CatalogInfoMsg(null);

      Out_Output(rootFolder, _FileSystemInfos);
    }

    public void In_FileSystemInfos(DirectoryInfo rootDirectory, IEnumerable<FileSystemInfo> fileSystemInfos)
    {
      var files = new List<FileInfo>();

      foreach (FileSystemInfo fsInfo in fileSystemInfos)
      {
        // Each subdirectory is emitted before this directory's own files are recorded, which
        // drives the recursion.
        if (fsInfo is DirectoryInfo)
          Out_DirectoryInfo((DirectoryInfo) fsInfo);
        else
          files.Add((FileInfo) fsInfo);
      }

      // Add throws if the same DirectoryInfo instance is already a key.
      _FileSystemInfos.Add(rootDirectory, files);

      // Example: a first directory with 3 files gives 3/1, and a second with 4 files gives 7/2.
      _Msg.Current += files.Count;
      _Msg.Total = _FileSystemInfos.Count;

      Out_CatalogInfoMsg(_Msg);
    }

    [Output(typeof(CatalogInfoMsg))]
    public event Action<CatalogInfoMsg> Out_CatalogInfoMsg = delegate {};

    [Output(typeof(RootFolder), typeof(Dictionary<DirectoryInfo, List<FileInfo>>))]
    public event Action<RootFolder, Dictionary<DirectoryInfo, List<FileInfo>>> Out_Output = delegate {};

    [Output(typeof(DirectoryInfo))]
    public event Action<DirectoryInfo> Out_DirectoryInfo = delegate {};
  }
}
