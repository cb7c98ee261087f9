/*
 * Takes no action; CatalogFlow still calls it.
 */
namespace ZENVAREX.WPFFrontEnd
{
    public partial class CatalogItemDeleteFlow
    {
        public void Configure(object value)
        {
        }
    }
}
