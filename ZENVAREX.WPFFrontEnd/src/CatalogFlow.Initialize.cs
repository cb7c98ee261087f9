/*
 * Passes one value to five of the catalog's own parts and then to the five child flows. Only these
 * parts receive it, and BuildInstances must have run first or the calls hit null fields.
 */
namespace ZENVAREX.WPFFrontEnd
{
    public partial class CatalogFlow
    {
        public void Initialize(object value)
        {
            _CatalogBoardDragPresenter.Initialize(value);
            _CatalogItemSortPresenter.Initialize(value);
            _RootFolderHandler.Initialize(value);
            _RootFolderPresenter.Initialize(value);
            _CatalogItemPresenter.Initialize(value);

            CatalogItemAddNewFlowInstance.Initialize(value);
            CatalogItemLoadFlowInstance.Initialize(value);
            CatalogItemDeleteFlowInstance.Initialize(value);
            CatalogItemSynchronizeFlowInstance.Initialize(value);
            CopyToBurnTempFlowInstance.Initialize(value);
        }
    }
}
