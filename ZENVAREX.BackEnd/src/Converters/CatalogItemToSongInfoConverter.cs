/*
 * Converts a catalog item to a SongInfo through the base class's GetSongInfoFromCatalogItem, but
 * only when the item's file exists; otherwise nothing is emitted.
 */
using ZENVAREX.BackEnd.AbstractBaseClasses;
using ZENVAREX.Contracts.DataTypes;
using System;
using System.IO;

namespace ZENVAREX.BackEnd.Converters
{
    public class CatalogItemToSongInfoConverter: CatalogItemToSongInfoConverterBase
    {
        public void In_Input(CatalogItem catalogItem)
        {
            if (File.Exists(catalogItem.PathFileName))
            {
                SongInfo songInfo = GetSongInfoFromCatalogItem(catalogItem);

                Out_Output(songInfo);
            }
        }

        public event Action<SongInfo> Out_Output;
    }
}
