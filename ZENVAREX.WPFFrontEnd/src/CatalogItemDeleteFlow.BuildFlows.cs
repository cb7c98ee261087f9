/*
 * Connects the delete confirmer to every follow-up step, so one confirmed item fans out to five
 * handlers. They run in the order attached: cache removal, playlist item deletion, song-info
 * conversion into wait-list removal, file-info conversion into file deletion, and last
 * DefaultOutputPin. The outer presenter therefore hears of the deletion only after the other steps
 * have run.
 */
namespace ZENVAREX.WPFFrontEnd
{
    public partial class CatalogItemDeleteFlow
    {
        public void BuildFlows()
        {
            _CatalogItemDelete.Out_Output += _CatalogItemCache.In_CatalogItemRemove;

            _CatalogItemToSongInfoConverter.Out_Output += _WaitListCache.In_RemoveSongInfo;

            _CatalogItemToFileInfoConverter.Out_Output += _FileInfoDeleter.In_Input;

            _CatalogItemDeleteConfirmer.Out_Output += _CatalogItemDelete.In_Input;

            _CatalogItemDeleteConfirmer.Out_Output += _PlaylistItemDeleter.In_CatalogItem;

            _CatalogItemDeleteConfirmer.Out_Output += _CatalogItemToSongInfoConverter.In_Input;

            _CatalogItemDeleteConfirmer.Out_Output += _CatalogItemToFileInfoConverter.In_Input;

            _CatalogItemDeleteConfirmer.Out_Output += catalogItem => DefaultOutputPin(catalogItem);
        }
    }
}
