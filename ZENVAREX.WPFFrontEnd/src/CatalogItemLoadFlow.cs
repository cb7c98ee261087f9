/*
 * Holds the load chain's four parts, each null until BuildInstances, with the cache both starting
 * and ending the chain.
 */
namespace ZENVAREX.WPFFrontEnd
{
    public partial class CatalogItemLoadFlow
    {
        private ZENVAREX.BackEnd.Asynchronizers.RootFolderAsynchronizer _RootFolderAsynchronizer = null;
        private ZENVAREX.BackEnd.Caches.CatalogItemCache _CatalogItemCache = null;
        private ZENVAREX.BackEnd.Loaders.CatalogItemBasicContentLoader _CatalogItemBasicContentLoader = null;
        private ZENVAREX.BackEnd.Loaders.CatalogItemAdvancedContentLoader _CatalogItemAdvancedContentLoader = null;

        public CatalogItemLoadFlow()
        {
        }
    }
}
