/*
 * Specializes Asynchronizer for DirectoryInfo values, fixing its options to a background thread
 * and a locked thread.
 */
using System.IO;
using ZENVAREX.Contracts.Patterns;

namespace ZENVAREX.BackEnd.Asynchronizers
{
  public class FindFileSystemInfosAsynchronizer : Asynchronizer<DirectoryInfo>
  {
    public FindFileSystemInfosAsynchronizer()
      : base(ThreadOptions.IsBackgroundThread, LockOptions.LockedThread)
    { }
  }
}
