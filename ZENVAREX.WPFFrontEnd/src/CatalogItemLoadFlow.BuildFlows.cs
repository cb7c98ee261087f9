/*
 * Loads catalog items for a root folder through a cache. On a hit the cache's items leave as
 * Out_CatalogItems. On a miss the folder goes to the basic loader, then the advanced loader, then
 * back to the cache.
 */
namespace ZENVAREX.WPFFrontEnd
{
    public partial class CatalogItemLoadFlow
    {
        public void BuildFlows()
        {
            _RootFolderAsynchronizer.Out_Output += _CatalogItemCache.In_RootFolder;

            _CatalogItemCache.Out_CachedCatalogItems += (rootFolder, catalogItems) => Out_CatalogItems(rootFolder, catalogItems);

            _CatalogItemCache.Out_NotInCache += _CatalogItemBasicContentLoader.In_RootFolder;

            _CatalogItemBasicContentLoader.Out_RootFolderCatalogItems += _CatalogItemAdvancedContentLoader.In_RootFolderCatalogItems;

            _CatalogItemAdvancedContentLoader.Out_RootFolderCatalogItems += _CatalogItemCache.In_CatalogItems;
        }
    }
}
