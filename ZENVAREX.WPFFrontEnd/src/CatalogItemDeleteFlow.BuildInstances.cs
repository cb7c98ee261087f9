/*
 * Creates the eight parts of the delete flow with new. It builds its own CatalogItemCache object,
 * separate from the one CatalogItemLoadFlow creates, and does not read appBuilder.
 */
using ZENVAREX.BackEnd.Caches;
using ZENVAREX.BackEnd.Confirmers;
using ZENVAREX.BackEnd.Converters;
using ZENVAREX.BackEnd.Deleters;

namespace ZENVAREX.WPFFrontEnd
{
    public partial class CatalogItemDeleteFlow
    {
        public void BuildInstances(AppBuilder appBuilder)
        {
            _CatalogItemDelete = new CatalogItemDelete();
            _CatalogItemToSongInfoConverter = new CatalogItemToSongInfoConverter();
            _CatalogItemToFileInfoConverter = new CatalogItemToFileInfoConverter();
            _CatalogItemDeleteConfirmer = new CatalogItemDeleteConfirmer();
            _CatalogItemCache = new CatalogItemCache();
            _WaitListCache = new WaitListCache();
            _FileInfoDeleter = new FileInfoDeleter();
            _PlaylistItemDeleter = new PlaylistItemDeleter();
        }
    }
}
