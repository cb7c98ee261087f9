/*
 * Creates the two parts of the add-new flow with new, without reading appBuilder.
 */
using ZENVAREX.BackEnd.Parts;
using ZENVAREX.BackEnd.Presenters;

namespace ZENVAREX.WPFFrontEnd
{
    public partial class CatalogItemAddNewFlow
    {
        public void BuildInstances(AppBuilder appBuilder)
        {
            _CatalogInfoNewPresenter = new CatalogInfoNewPresenter();
            _CatalogItemSelectRootFolder = new CatalogItemSelectRootFolder();
        }
    }
}
