/*
 * Shows a folder browser dialog and passes the chosen directory on; a null result from the dialog
 * emits nothing.
 */
using System;
using System.IO;
using Wpf.HelperLibrary.Dialogs;

namespace ZENVAREX.BackEnd.Parts
{
    public class CatalogItemSelectRootFolder
    {
        public void In_Input()
        {
            DirectoryInfo directoryInfo = BrowseFolder.ShowAsDialog();
            if (directoryInfo != null)
            {
                Out_Output(directoryInfo);
            }
        }

        public event Action<DirectoryInfo> Out_Output;
    }
}
