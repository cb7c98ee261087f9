/*
 * Creates the four load parts with new; appBuilder is not read.
 */
using ZENVAREX.BackEnd.Asynchronizers;
using ZENVAREX.BackEnd.Caches;
using ZENVAREX.BackEnd.Loaders;

namespace ZENVAREX.WPFFrontEnd
{
    public partial class CatalogItemLoadFlow
    {
        public void BuildInstances(AppBuilder appBuilder)
        {
            _RootFolderAsynchronizer = new RootFolderAsynchronizer();
            _CatalogItemCache = new CatalogItemCache();
            _CatalogItemBasicContentLoader = new CatalogItemBasicContentLoader();
            _CatalogItemAdvancedContentLoader = new CatalogItemAdvancedContentLoader();
        }
    }
}
