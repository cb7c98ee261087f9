/*
 * Creates the catalog's own parts, then asks each child flow to create its parts with the same
 * appBuilder. It must run before BuildFlows and Initialize, which use these fields.
 */
namespace ZENVAREX.WPFFrontEnd
{
    public partial class CatalogFlow
    {
        public void BuildInstances(AppBuilder appBuilder)
        {
            _CatalogBoardDragPresenter = new ZENVAREX.BackEnd.Presenters.CatalogBoardDragPresenter();
            _CatalogItemSortPresenter = new ZENVAREX.BackEnd.Presenters.CatalogItemSortPresenter();

            _RootFolderDeleteAsynchronizer = new BackEnd.Asynchronizers.RootFolderAsynchronizer();
            // Taken from the app-wide single instances rather than created here, so this object is
            // shared with any other code that reads the same appBuilder.
            _ConfigureUIControls = appBuilder.SingleInstances.ConfigureUIControlsInstance;

            _RootFolderAddAsynchronizer = new ZENVAREX.BackEnd.Asynchronizers.RootFolderAddAsynchronizer();
            _RootFolderHandler = new ZENVAREX.BackEnd.Handler.RootFolderHandler();
            _RootFolderPresenter = new ZENVAREX.BackEnd.Presenters.RootFolderPresenter();
            _RootFolderConfirmDelete = new ZENVAREX.BackEnd.Confirmers.RootFolderConfirmDelete();
            _CatalogItemsDelete = new ZENVAREX.BackEnd.Deleters.CatalogItemsDelete();
            _CatalogItemPresenter = new ZENVAREX.BackEnd.Presenters.CatalogItemPresenter();

            _GridColumnWidthController = new ZENVAREX.BackEnd.Controllers.GridColumnWidthController();

            CatalogItemAddNewFlowInstance.BuildInstances(appBuilder);
            CatalogItemLoadFlowInstance.BuildInstances(appBuilder);
            CatalogItemDeleteFlowInstance.BuildInstances(appBuilder);
            CatalogItemSynchronizeFlowInstance.BuildInstances(appBuilder);
            CopyToBurnTempFlowInstance.BuildInstances(appBuilder);
        }
    }
}
