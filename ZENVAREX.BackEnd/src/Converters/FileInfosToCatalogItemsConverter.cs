/*
 * Turns a map of files to item IDs into a list of catalog items for one root folder, then forwards
 * the list together with the folder through Out_Output.
 */
using ZENVAREX.Contracts.DataTypes;
using System;
using System.Collections.Generic;
using System.IO;

namespace ZENVAREX.BackEnd.Converters
{
    public class FileInfosToCatalogItemsConverter
    {
        #region event-handler

        public void In_Input (RootFolder rootFolder, Dictionary<FileInfo, Int32> fileInfos)
        {
            // elkészítjük a feytességláncot
            List<CatalogItem> catalogItems = new List<CatalogItem>();

            CatalogItem catalogItem;

            // Each item takes its ID from the dictionary value and the file's full path as both
            // PathFileName and Title, with its last write time as ModDat. List order follows the
            // dictionary's enumeration, and empty input forwards an empty list.
            foreach (KeyValuePair<FileInfo, Int32> kv in fileInfos)
            {
                catalogItem = new CatalogItem();
                catalogItem.ID = kv.Value;
                catalogItem.RootFolderID = rootFolder.ID;
                catalogItem.PathFileName = kv.Key.FullName;
                catalogItem.Title = catalogItem.PathFileName;
                catalogItem.ModDat = kv.Key.LastWriteTime;
                catalogItems.Add(catalogItem);
            }
            
            // továbbítás
            Out_Output(rootFolder, catalogItems);
        }

        #endregion event-handler

        #region event

        public event Action<RootFolder, List<CatalogItem>> Out_Output;

        #endregion event
    }
}
