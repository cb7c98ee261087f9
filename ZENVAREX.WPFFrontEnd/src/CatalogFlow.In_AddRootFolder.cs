/*
 * Lets a caller add a root folder through the add asynchronizer.
 */
using System.IO;

namespace ZENVAREX.WPFFrontEnd
{
    public partial class CatalogFlow
    {
        public void In_AddRootFolder(DirectoryInfo input) => _RootFolderAddAsynchronizer.In_Input(input);
    }
}
