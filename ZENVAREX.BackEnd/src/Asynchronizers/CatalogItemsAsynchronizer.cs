/*
 * Specializes the generic Asynchronizer for sequences of catalog items, using the
 * background-thread and unlocked-thread options.
 */
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Patterns;
using System.Collections.Generic;

namespace ZENVAREX.BackEnd.Asynchronizers
{
    public class CatalogItemsAsynchronizer : Asynchronizer<IEnumerable<CatalogItem>>
    {
        public CatalogItemsAsynchronizer() : base(ThreadOptions.IsBackgroundThread, LockOptions.UnlockedThread) { }
    }
}
