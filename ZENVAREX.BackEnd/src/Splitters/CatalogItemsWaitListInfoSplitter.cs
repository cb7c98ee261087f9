using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Patterns;
using System.Collections.Generic;

namespace ZENVAREX.BackEnd.Splitters
{
    /// <summary>
    /// Specializes the generic SplitArguments pattern for a catalog item sequence paired with a
    /// WaitListInfo.
    /// </summary>
    public class CatalogItemsWaitListInfoSplitter : SplitArguments<IEnumerable<CatalogItem>, WaitListInfo>
    {
    }
}
