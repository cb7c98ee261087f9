/*
 * Binds the generic task asynchronizer to catalog items and adds no members of its own.
 */
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Patterns;
using ZENVAREX.Contracts.Collections;

namespace ZENVAREX.BackEnd.Asynchronizers
{
    public class CatalogItemAsynchronizer : TaskAsynchronizer<CatalogItem>
    {

    }
}
