/*
 * Only the new-catalog presenter receives the initialization value.
 */
namespace ZENVAREX.WPFFrontEnd
{
    public partial class CatalogItemAddNewFlow
    {
        public void Initialize(object value)
        {
            _CatalogInfoNewPresenter.Initialize(value);
        }
    }
}
