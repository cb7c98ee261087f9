/*
 * Turns a catalog item into a FileInfo for its path and emits it only when the file exists on
 * disk; items whose file is missing are dropped silently.
 */
using ZENVAREX.Contracts.DataTypes;
using System;
using System.IO;

namespace ZENVAREX.BackEnd.Converters
{
    public class CatalogItemToFileInfoConverter
    {
        public void In_Input(CatalogItem catalogItem)
        {
            if (File.Exists(catalogItem.PathFileName))
            {
                FileInfo result = new FileInfo(catalogItem.PathFileName);
                Out_Output(result);
            }            
        }

        public event Action<FileInfo> Out_Output;
    }
}
