/*
 * Emits on Out_Output the NewDat of the first HistoryItem in a sequence, or today's date when the
 * sequence is empty.
 */
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.Contracts.DataTypes;
using System;
using System.Collections.Generic;

namespace ZENVAREX.BackEnd.Converters
{
    /// <summary>
    /// Konvertiert aus einer Liste von Historyinformationen das erste Datum.
    /// </summary>
    public class HistoryItemsToHistoryDateInfoConverter
    {
        #region Events

        public event Action<DateTime> Out_Output;

        #endregion

        #region Input-Pins

        public void In_Input(IEnumerable<HistoryItem> historyItems)
        {
            var dateTime = DateTime.Today;

            // Only the first element is read, and the break stops the enumeration there, so a lazy
            // sequence is not walked any further.
            foreach (var item in historyItems)
            {
                dateTime = item.NewDat;
                break;
            }

            Out_Output(dateTime);
        }

        #endregion
    }
}
