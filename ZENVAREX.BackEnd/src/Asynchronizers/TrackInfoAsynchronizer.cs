using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Patterns;

namespace ZENVAREX.BackEnd.Asynchronizers
{
    /// <summary>
    /// Passes each track on in a new background thread; one at a time, so the database writes and
    /// album-art lookups behind it keep their order.
    /// </summary>
    public class TrackInfoAsynchronizer : Asynchronizer<TrackInfo>
    {
        public TrackInfoAsynchronizer() : base(ThreadOptions.IsBackgroundThread, LockOptions.LockedThread) { }
    }
}
