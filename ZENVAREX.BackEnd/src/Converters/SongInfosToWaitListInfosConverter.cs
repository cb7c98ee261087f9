using System;
using System.Collections.Generic;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.BackEnd.Converters
{
    /// <summary>
    /// Wraps each song in a new wait list entry, in input order, and forwards them at once.
    /// </summary>
    public class SongInfosToWaitListInfosConverter
    {
        #region event-handler

        public void In_Input(IEnumerable<SongInfo> songInfos)
        {
            List<WaitListInfo> waitListInfos = new List<WaitListInfo>();
            foreach (SongInfo songInfo in songInfos)
                waitListInfos.Add(new WaitListInfo(songInfo));
            Out_Output(waitListInfos);
        }

        #endregion event-handler

        #region event

        public event Action<IEnumerable<WaitListInfo>> Out_Output;

        #endregion event
    }
}
