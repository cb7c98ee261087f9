/*
 * Takes no action; CatalogFlow still calls it.
 */
namespace ZENVAREX.WPFFrontEnd
{
    public partial class CatalogItemLoadFlow
    {
        public void Configure(object value)
        {
        }
    }
}
