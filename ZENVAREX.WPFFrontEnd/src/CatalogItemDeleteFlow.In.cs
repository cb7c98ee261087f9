/*
 * Items enter the confirmer first; nothing downstream runs unless it emits.
 */
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.WPFFrontEnd
{
    public partial class CatalogItemDeleteFlow
    {
        public void DefaultInputPin(CatalogItem catalogItem)
        {
            _CatalogItemDeleteConfirmer.In_Input(catalogItem);
        }
    }
}
