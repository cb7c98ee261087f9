/*
 * Specializes the generic Asynchronizer for sequences of FileInfo objects, using the
 * background-thread and unlocked-thread options.
 */
using ZENVAREX.Contracts.Patterns;
using System.Collections.Generic;
using System.IO;

namespace ZENVAREX.BackEnd.Asynchronizers
{
    public class FileInfosAsynchronizer : Asynchronizer<IEnumerable<FileInfo>>
    {
        public FileInfosAsynchronizer() : base(ThreadOptions.IsBackgroundThread, LockOptions.UnlockedThread) { }
    }
}
