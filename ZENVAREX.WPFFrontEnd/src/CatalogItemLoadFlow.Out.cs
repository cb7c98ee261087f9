/*
 * Raises a root folder with its catalog items, held in a dictionary keyed by int.
 */
using System;
using ZENVAREX.Contracts.DataTypes;
using System.Collections.Generic;

namespace ZENVAREX.WPFFrontEnd
{
    public partial class CatalogItemLoadFlow
    {
        public event Action<RootFolder, Dictionary<int, CatalogItem>> Out_CatalogItems;
    }
}
