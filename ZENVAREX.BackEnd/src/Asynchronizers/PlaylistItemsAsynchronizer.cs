using System.Collections.Generic;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Patterns;

namespace ZENVAREX.BackEnd.Asynchronizers
{
    /// <summary>
    /// Passes a list of playlist songs on in a background thread without locking.
    /// </summary>
    public class PlaylistItemsAsynchronizer : Asynchronizer<IEnumerable<PlaylistItem>>
    {
        public PlaylistItemsAsynchronizer() : base(ThreadOptions.IsBackgroundThread, LockOptions.UnlockedThread) { }
    }
}
