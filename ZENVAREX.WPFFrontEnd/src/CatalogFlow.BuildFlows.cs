/*
 * Wires the catalog's parts into event chains, so a value raised by one part is handed straight to
 * the next. Root folders added through CatalogItemAddNewFlow go through an asynchronizer into
 * RootFolderHandler, whose root-folder list feeds RootFolderPresenter. Deleting a root folder goes
 * presenter, confirmer, asynchronizer, CatalogItemsDelete, and back to the handler. BuildInstances
 * must run first, because every field here starts as null.
 */
namespace ZENVAREX.WPFFrontEnd
{
    public partial class CatalogFlow
    {
        public void BuildFlows()
        {
            // The column-width controller receives every width option raised by the shared
            // ConfigureUIControls instance.
            _ConfigureUIControls.CatalogWidthOption += _GridColumnWidthController.Options;

            CatalogItemAddNewFlowInstance.Out_AddToCatalog += _RootFolderAddAsynchronizer.In_Input;

            _RootFolderAddAsynchronizer.Out_Output += _RootFolderHandler.In_AddRootFolder;

            _RootFolderHandler.Out_RootFolders += _RootFolderPresenter.In_RootFolders;

            _RootFolderPresenter.Out_DeleteRootFolder += _RootFolderConfirmDelete.In_Input;

            _RootFolderConfirmDelete.Out_Output += _RootFolderDeleteAsynchronizer.In_Input;

            _RootFolderDeleteAsynchronizer.Out_Output += _CatalogItemsDelete.In_Input;

            _CatalogItemsDelete.Out_Output += _RootFolderHandler.In_DeleteRootFolder;

            // Two handlers are attached to this event, and they run in the order attached: the
            // presenter takes the folder first, then the load flow takes it at 32.
            _RootFolderPresenter.Out_RootFolderSelected += _CatalogItemPresenter.In_RootFolder;

            // The lambda reads this class's event at raise time, so handlers added to CatalogFlow
            // after BuildFlows still receive the item.
            _CatalogItemPresenter.Out_CatalogItemDoubleClicked += catalogItem => Out_CatalogItemDoubleClicked(catalogItem);

            _CatalogItemPresenter.Out_AppendCatalogItemsToWaitList += catalogItems => Out_AppendCatalogItemsToWaitList(catalogItems);

            _CatalogItemPresenter.Out_AddToPlaylist += (playlist, catalogItem) => Out_AddToPlaylist(playlist, catalogItem);

            _RootFolderPresenter.Out_RootFolderSelected += CatalogItemLoadFlowInstance.In_RootFolder;

            CatalogItemLoadFlowInstance.Out_CatalogItems += _CatalogItemPresenter.In_CatalogItems;

            _CatalogItemPresenter.Out_CopyToBurnTemp += CopyToBurnTempFlowInstance.In_CatalogItem;

            _CatalogItemPresenter.Out_DeleteCatalogItem += CatalogItemDeleteFlowInstance.DefaultInputPin;

            CatalogItemDeleteFlowInstance.DefaultOutputPin += _CatalogItemPresenter.In_DeletedCatalogItem;

            _RootFolderPresenter.Out_SynchronizeRootFolder += CatalogItemSynchronizeFlowInstance.In_RootFolder;

            // Both the load flow and the synchronize flow feed the same presenter input.
            CatalogItemSynchronizeFlowInstance.Out_CatalogItems += _CatalogItemPresenter.In_CatalogItems;

            // Each child flow then connects its own internal parts.
            CatalogItemAddNewFlowInstance.BuildFlows();
            CatalogItemLoadFlowInstance.BuildFlows();
            CatalogItemDeleteFlowInstance.BuildFlows();
            CatalogItemSynchronizeFlowInstance.BuildFlows();
            CopyToBurnTempFlowInstance.BuildFlows();
        }
    }
}
