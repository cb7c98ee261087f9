/*
 * Emits on Out_Output a SongInfo built by the inherited GetSongInfoFromHistoryItem for one
 * HistoryItem, but only if the item's file exists.
 */
using ZENVAREX.BackEnd.AbstractBaseClasses;
using ZENVAREX.BackEnd.Converters;
using ZENVAREX.Contracts.DataTypes;
using System;
using System.IO;

namespace ZENVAREX.BackEnd.Converters
{
    /// <summary>
    /// Konvertiert ein einzelnes Historyeinträge (HistoryItems) zu einem Stückinformationsobjekt (SongInfos).
    /// </summary>
    public class HistoryItemToSongInfoConverter : HistoryItemToSongInfoConverterBase
    {
        #region Events

        public event Action<SongInfo> Out_Output;

        #region Input-Pins

        public void In_Input(HistoryItem historyItem)
        {
            // A missing file raises no event at all rather than an error.
            if(File.Exists(historyItem.PathFileName))
                Out_Output(GetSongInfoFromHistoryItem(historyItem));
        }

        #endregion

        #endregion
    }
}
