/*
 * Raises the directory chosen for adding to the catalog.
 */
using System;
using System.IO;

namespace ZENVAREX.WPFFrontEnd
{
    public partial class CatalogItemAddNewFlow
    {
        public event Action<DirectoryInfo> Out_AddToCatalog;
    }
}
