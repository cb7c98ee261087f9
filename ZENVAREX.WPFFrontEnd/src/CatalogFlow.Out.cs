/*
 * Events raised by forwarding lambdas in BuildFlows, each repeating an event from the catalog item
 * presenter.
 */
using ZENVAREX.Contracts.DataTypes;
using System;
using System.Collections.Generic;

namespace ZENVAREX.WPFFrontEnd
{
    public partial class CatalogFlow
    {
        public event Action<CatalogItem> Out_CatalogItemDoubleClicked;
        public event Action<IEnumerable<CatalogItem>> Out_AppendCatalogItemsToWaitList;
        public event Action<Playlist, CatalogItem> Out_AddToPlaylist;
    }
}
