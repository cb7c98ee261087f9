/*
 * Lists one directory level. Subdirectories are kept unless they are named $RECYCLE.BIN or start
 * with a dot. Files are kept only when their lowercased extension occurs in the configured
 * SupportedFileExtensions string. Initialize must run before In_FindFileSystemInfos, because it
 * loads that string. Every call emits the directory and its list exactly once, from the finally
 * block, even when listing fails partway.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.Contracts.Attributes;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.BackEnd.Finders
{
  public class FileSystemInfoFinder : IInitialize
  {
    string _SupportedFileExtensions = null;

    [Output(typeof(DirectoryInfo), typeof(IEnumerable<FileSystemInfo>))]
    public event Action<DirectoryInfo, IEnumerable<FileSystemInfo>> Out_FileSystemInfos = delegate {};

    public void In_FindFileSystemInfos(DirectoryInfo rootDirectory)
    {
      var fsInfos = new List<FileSystemInfo>();
      try
      {
        foreach (DirectoryInfo dirInfo in rootDirectory.GetDirectories())
        {
          // Comparing against the uppercased name makes this check case-insensitive.
          if (dirInfo.Name.ToUpper() == "$RECYCLE.BIN")
            continue; // don't add this directory
          if (dirInfo.Name.StartsWith("."))
            continue; // don't add directories starting with '.'

          fsInfos.Add(dirInfo);
        }

        foreach (FileInfo fileInfo in rootDirectory.GetFiles())
        {
          if (fileInfo.Extension == string.Empty)
            continue; // don't add these items

          // This is a substring test on the whole configured string, e.g. ".MP3" becomes ".mp3"
          // and passes if that text appears anywhere in it.
          if (!_SupportedFileExtensions.Contains(fileInfo.Extension.ToLower()))
            continue; // don't add these items

          fsInfos.Add(fileInfo);
        }
      }
      catch (UnauthorizedAccessException)
      {
        // Nothing to do
      }
      catch (PathTooLongException)
      {
        AppConfig.Instance.MessageLogger.LogError("Path was to long for windows: '{0}'", rootDirectory.FullName);
      }
      catch (Exception)
      {
      }
      finally
      {
        // Emitting in finally means every requested directory gets an answer, even after a caught
        // exception.
        Out_FileSystemInfos(rootDirectory, fsInfos);
      }
    }

    public void Initialize(dynamic args)
    {
      // Lowercased once here so it matches the lowercased extensions tested in
      // In_FindFileSystemInfos.
      _SupportedFileExtensions = AppConfig.Instance.GetValueAsString("SupportedFileExtensions").ToLower();
    }
  }
}
