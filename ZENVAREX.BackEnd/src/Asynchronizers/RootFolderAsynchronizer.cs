using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Patterns;

namespace ZENVAREX.BackEnd.Asynchronizers
{
    /// <summary>
    /// Passes a root folder on in a background thread. Locked, so the runs of one instance follow
    /// each other: the synchronize flow's parts keep per-run state.
    /// </summary>
    public class RootFolderAsynchronizer : Asynchronizer<RootFolder>
    {
        public RootFolderAsynchronizer() : base(ThreadOptions.IsBackgroundThread, LockOptions.LockedThread) { }
    }
}
