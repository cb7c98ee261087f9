/*
 * Passes the presenter's output to the root-folder selector and republishes the chosen directory
 * as Out_AddToCatalog.
 */
namespace ZENVAREX.WPFFrontEnd
{
    public partial class CatalogItemAddNewFlow
    {
        public void BuildFlows()
        {
            _CatalogInfoNewPresenter.Out_Output += _CatalogItemSelectRootFolder.In_Input;

            _CatalogItemSelectRootFolder.Out_Output += directoryInfo => Out_AddToCatalog(directoryInfo);
        }
    }
}
