/*
 * Holds the delete flow's parts, each null until BuildInstances assigns it. BuildFlows links them
 * to the confirmer, and DefaultInputPin is the entry point from outside.
 */
namespace ZENVAREX.WPFFrontEnd
{
    public partial class CatalogItemDeleteFlow
    {
        private ZENVAREX.BackEnd.Deleters.CatalogItemDelete _CatalogItemDelete = null;
        private ZENVAREX.BackEnd.Converters.CatalogItemToSongInfoConverter _CatalogItemToSongInfoConverter = null;
        private ZENVAREX.BackEnd.Converters.CatalogItemToFileInfoConverter _CatalogItemToFileInfoConverter = null;
        private ZENVAREX.BackEnd.Confirmers.CatalogItemDeleteConfirmer _CatalogItemDeleteConfirmer = null;
        private ZENVAREX.BackEnd.Caches.CatalogItemCache _CatalogItemCache = null;
        private ZENVAREX.BackEnd.Caches.WaitListCache _WaitListCache = null;
        private ZENVAREX.BackEnd.Deleters.FileInfoDeleter _FileInfoDeleter = null;
        private ZENVAREX.BackEnd.Deleters.PlaylistItemDeleter _PlaylistItemDeleter = null;

        public CatalogItemDeleteFlow()
        {
        }
    }
}
