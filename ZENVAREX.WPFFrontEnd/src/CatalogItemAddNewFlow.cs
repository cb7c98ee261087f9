/*
 * Holds the presenter and selector that BuildFlows chains, both null until BuildInstances.
 */
namespace ZENVAREX.WPFFrontEnd
{
    public partial class CatalogItemAddNewFlow
    {
        private ZENVAREX.BackEnd.Presenters.CatalogInfoNewPresenter _CatalogInfoNewPresenter = null;
        private ZENVAREX.BackEnd.Parts.CatalogItemSelectRootFolder _CatalogItemSelectRootFolder = null;

        public CatalogItemAddNewFlow()
        {
        }
    }
}
