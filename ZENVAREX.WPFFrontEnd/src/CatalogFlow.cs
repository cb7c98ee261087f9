/*
 * Holds the catalog's parts and its five child flows, which are set up in stages. The constructor
 * creates the child flows. BuildInstances creates the parts, BuildFlows wires events between them,
 * and Initialize and Configure then pass a value down. Callers need that order, because every
 * field and property starts as null.
 */
namespace ZENVAREX.WPFFrontEnd
{
    public partial class CatalogFlow
    {
        /// <summary>
        /// Each field stays null until BuildInstances assigns it.
        /// </summary>
        private ZENVAREX.BackEnd.Presenters.CatalogBoardDragPresenter _CatalogBoardDragPresenter = null;
        private ZENVAREX.BackEnd.Presenters.CatalogItemSortPresenter _CatalogItemSortPresenter = null;
        private ZENVAREX.BackEnd.Asynchronizers.RootFolderAsynchronizer _RootFolderDeleteAsynchronizer = null;
        private ZENVAREX.BackEnd.UIConfigurators.ConfigureUIControls _ConfigureUIControls = null;
        private ZENVAREX.BackEnd.Asynchronizers.RootFolderAddAsynchronizer _RootFolderAddAsynchronizer = null;
        private ZENVAREX.BackEnd.Handler.RootFolderHandler _RootFolderHandler = null;
        private ZENVAREX.BackEnd.Presenters.RootFolderPresenter _RootFolderPresenter = null;
        private ZENVAREX.BackEnd.Confirmers.RootFolderConfirmDelete _RootFolderConfirmDelete = null;
        private ZENVAREX.BackEnd.Deleters.CatalogItemsDelete _CatalogItemsDelete = null;
        private ZENVAREX.BackEnd.Presenters.CatalogItemPresenter _CatalogItemPresenter = null;
        private ZENVAREX.BackEnd.Controllers.GridColumnWidthController _GridColumnWidthController = null;

        /// <summary>
        /// The child flows are created here, before BuildInstances, so Configure and the public
        /// child-flow properties work without BuildInstances having run.
        /// </summary>
        public CatalogFlow()
        {
            CatalogItemAddNewFlowInstance = new CatalogItemAddNewFlow();
            CatalogItemLoadFlowInstance = new CatalogItemLoadFlow();
            CatalogItemDeleteFlowInstance = new CatalogItemDeleteFlow();
            CatalogItemSynchronizeFlowInstance = new CatalogItemSynchronizeFlow();
            CopyToBurnTempFlowInstance = new CopyToBurnTempFlow();
        }


        /// <summary>
        /// Setters are private, so only this class can replace a child flow; the constructor sets
        /// each one once.
        /// </summary>
        public CatalogItemAddNewFlow CatalogItemAddNewFlowInstance { get; private set; } = null;
        public CatalogItemLoadFlow CatalogItemLoadFlowInstance { get; private set; } = null;
        public CatalogItemDeleteFlow CatalogItemDeleteFlowInstance { get; private set; } = null;
        public CatalogItemSynchronizeFlow CatalogItemSynchronizeFlowInstance { get; private set; } = null;
        public CopyToBurnTempFlow CopyToBurnTempFlowInstance { get; private set; } = null;
    }
}
