/*
 * Passes the same value to the five child flows in a fixed order; none of CatalogFlow's own parts
 * are configured.
 */
namespace ZENVAREX.WPFFrontEnd
{
    public partial class CatalogFlow
    {
        public void Configure(object value)
        {
            CatalogItemAddNewFlowInstance.Configure(value);
            CatalogItemLoadFlowInstance.Configure(value);
            CatalogItemDeleteFlowInstance.Configure(value);
            CatalogItemSynchronizeFlowInstance.Configure(value);
            CopyToBurnTempFlowInstance.Configure(value);
        }
    }
}
