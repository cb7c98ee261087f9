/*
 * Converts a batch of HistoryItems into SongInfos with the inherited GetSongInfoFromHistoryItem
 * and emits the list on Out_Output. Items whose file no longer exists are skipped.
 */
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.BackEnd.AbstractBaseClasses;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Enumerations;
using System;
using System.Collections.Generic;
using System.IO;

namespace ZENVAREX.BackEnd.Converters
{
    /// <summary>
    /// Konvertiert eine Liste von Historyeinträgen (HistoryItems) zu einer Liste von Stückinformationsobjekten (SongInfos).
    /// </summary>
    public class HistoryItemsToSongInfosConverter : HistoryItemToSongInfoConverterBase
    {
        #region Events

        public event Action<IEnumerable<SongInfo>> Out_Output;

        #region Input-Pins

        public void In_Input(IEnumerable<HistoryItem> historyItems)
        {
            var songInfos = new List<SongInfo>();
            foreach (var historyItem in historyItems)
            {
                if(File.Exists(historyItem.PathFileName))
                    songInfos.Add(GetSongInfoFromHistoryItem(historyItem));
            }

            // An empty result raises no event, whether the input was empty or held only missing
            // files. For example, three items with one existing file emit a list of one.
            if (songInfos.Count != 0)
                Out_Output(songInfos);
        }

        #endregion

        #endregion
    }
}
