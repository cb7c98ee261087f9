using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Patterns;

namespace ZENVAREX.BackEnd.Asynchronizers
{
    /// <summary>
    /// Passes a playlist on in a background thread without locking.
    /// </summary>
    public class PlaylistAsynchronizer : Asynchronizer<Playlist>
    {
        public PlaylistAsynchronizer() : base(ThreadOptions.IsBackgroundThread, LockOptions.UnlockedThread) { }
    }
}
