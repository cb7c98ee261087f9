/*
 * Sends the root folder into the asynchronizer.
 */
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.WPFFrontEnd
{
    public partial class CatalogItemLoadFlow
    {
        public void In_RootFolder(RootFolder input) => _RootFolderAsynchronizer.In_Input(input);
    }
}
