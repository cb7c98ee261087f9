/*
 * Forwards a playlist item's catalog item reference and raises nothing when the reference is null.
 */
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.BackEnd.Converters
{
    public class PlaylistItemToCatalogItemConverter
    {
        public void In_Input(PlaylistItem playlistItem)
        {
            if (playlistItem.CatalogItemReference != null)
                Out_Output(playlistItem.CatalogItemReference);
        }

        public event System.Action<CatalogItem> Out_Output;
    }
}
