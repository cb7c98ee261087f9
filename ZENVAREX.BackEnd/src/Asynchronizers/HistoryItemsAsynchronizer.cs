using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Patterns;
using System.Collections.Generic;

namespace ZENVAREX.BackEnd.Asynchronizers
{
    /// <summary>
    /// This class is the asynchronizer part for the contract type 'System.Collections.Generic.IEnumerable&lt;HistoryItem&gt;'.
    /// </summary>
    public class HistoryItemsAsynchronizer : Asynchronizer<IEnumerable<HistoryItem>>
    {
        /// <summary>
        /// Each list is passed on in a new thread without locking, so receivers must not assume any
        /// particular thread.
        /// </summary>
        public HistoryItemsAsynchronizer()
            : base(ThreadOptions.IsBackgroundThread, LockOptions.UnlockedThread)
        {
        }
    }
}
