/*
 * Only the cache receives the initialization value.
 */
namespace ZENVAREX.WPFFrontEnd
{
    public partial class CatalogItemDeleteFlow
    {
        public void Initialize(object value)
        {
            _CatalogItemCache.Initialize(value);
        }
    }
}
