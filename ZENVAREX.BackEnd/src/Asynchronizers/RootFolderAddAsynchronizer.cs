/*
 * Passes background-thread and unlocked-thread options to the generic Asynchronizer base for
 * DirectoryInfo items and adds no members of its own.
 */
using ZENVAREX.Contracts.Patterns;
using System.IO;

namespace ZENVAREX.BackEnd.Asynchronizers
{
    public class RootFolderAddAsynchronizer : Asynchronizer<DirectoryInfo>
    {
        #region Constructors

        public RootFolderAddAsynchronizer() : base(ThreadOptions.IsBackgroundThread, LockOptions.UnlockedThread) { }

        #endregion
    }
}
