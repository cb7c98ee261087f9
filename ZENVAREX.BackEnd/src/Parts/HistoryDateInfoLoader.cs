/*
 * Reads the distinct NEWDAT values of T_HISTORYITEM in ascending order and emits them on
 * Out_HistoryDateInfos, always including today's date. Initialize runs this on a newly started
 * thread, so the event is raised on that thread rather than the caller's.
 */
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.BackEnd.Helpers;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;

namespace ZENVAREX.BackEnd.Parts
{
    /// <summary>
    /// Läd die Informationen der Historyeinträge aus der Datenbank.
    /// </summary>
    public class HistoryDateInfoLoader : IInitialize
    {
        #region Events

        public event Action<IEnumerable<DateTime>> Out_HistoryDateInfos;

        #endregion

        #region IInitialize

        public void Initialize(object args)
        {
            var loadingThread = new Thread(In_Input);
            loadingThread.Start();
        }

        #endregion

        #region Input-Pins

        public void In_Input()
        {
            var database = Database.Instance;
            var command = database.GetCommand();
            command.CommandText = "SELECT DISTINCT NEWDAT FROM T_HISTORYITEM ORDER BY NEWDAT;";
            command.CommandType = CommandType.Text;
            var reader = command.ExecuteReader();

            var historyDatInfos = new List<DateTime>();
            while (reader.Read())
            {
                var newDat = Convert.ToDateTime(reader[0]);
                historyDatInfos.Add(newDat);
            }
            reader.Close();
            // Today is appended at the end when the table lacks it, so the list is never empty.
            // For example, two stored past days give three entries.
            if(!historyDatInfos.Contains(DateTime.Today))
                historyDatInfos.Add(DateTime.Today);

            Out_HistoryDateInfos(historyDatInfos);
        }

        #endregion
    }
}
