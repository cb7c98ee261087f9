/*
 * Collects the catalog item references of the given playlist items in their order and skips null
 * ones. It always raises the event, even with an empty list.
 */
using ZENVAREX.Contracts.DataTypes;
using System.Collections.Generic;

namespace ZENVAREX.BackEnd.Converters
{
    public class PlaylistItemsToCatalogItemsConverter
    {
        public void In_Input(IEnumerable<PlaylistItem> playlistItems)
        {
            List<CatalogItem> catalogItems = new List<CatalogItem>();
            foreach (PlaylistItem playlistItem in playlistItems)
            {
                if (playlistItem.CatalogItemReference != null)
                    catalogItems.Add(playlistItem.CatalogItemReference);
            }
            Out_Output(catalogItems);
        }

        public event System.Action<IEnumerable<CatalogItem>> Out_Output;
    }
}
