/*
 * Raises each catalog item after the confirmer emits it.
 */
using ZENVAREX.Contracts.DataTypes;
using System;

namespace ZENVAREX.WPFFrontEnd
{
    public partial class CatalogItemDeleteFlow
    {
        public event Action<CatalogItem> DefaultOutputPin;
    }
}
