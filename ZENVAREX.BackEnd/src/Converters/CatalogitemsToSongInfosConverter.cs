/*
 * Converts a sequence of catalog items into a list of SongInfo objects through the shared base
 * conversion, skipping any item whose file does not exist.
 */
using ZENVAREX.BackEnd.AbstractBaseClasses;
using ZENVAREX.Contracts.DataTypes;
using System;
using System.Collections.Generic;
using System.IO;

namespace ZENVAREX.BackEnd.Converters
{
    public class CatalogItemsToSongInfosConverter : CatalogItemToSongInfoConverterBase
    {
        public void In_Input(IEnumerable<CatalogItem> catalogItems)
        {
            List<SongInfo> result = new List<SongInfo>();

            foreach (CatalogItem catalogItem in catalogItems)
            {
                if (File.Exists(catalogItem.PathFileName))
                    result.Add( GetSongInfoFromCatalogItem(catalogItem) );
            }

            // An empty result, from empty input or from files that are all missing, emits nothing
            // rather than an empty list.
            if (result.Count > 0)
                Out_Output(result);
        }

        public event Action<IEnumerable<SongInfo>> Out_Output;
    }
}
