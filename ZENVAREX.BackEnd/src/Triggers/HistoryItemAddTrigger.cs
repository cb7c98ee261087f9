/*
<Description>
This module contains one part (HistoryItemAddTrigger).
The part 'HistoryItemAddTrigger' implements a trigger for adding HistoryItems to history.
</Description>
*/

#region Using directives

using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Enumerations;
using System;
using System.ComponentModel;

#endregion

namespace ZENVAREX.BackEnd.Triggers
{
    /// <summary>
    /// Emits a track once it has played to its end, so it can be recorded in the history.
    /// </summary>
    public class HistoryItemAddTrigger // Contract TrackInfo
    {
        #region Events

        public event Action<TrackInfo> Out_Output;

        #endregion

        #region Fields

        /// <summary>
        /// Holds the last recorded file, so the same file ending twice in a row is logged only
        /// once.
        /// </summary>
        private string _LastFileName = string.Empty;

        #endregion

        #region Non-Public-Members

        #region Input-Pins

        public void In_Input(TrackInfo trackInfo)
        {
            // Invalid or null tracks are ignored, and each valid one is subscribed to.
            if ((trackInfo != null) && trackInfo.IsValid())
                trackInfo.PropertyChanged += trackInfo_PropertyChanged;
        }

        private void trackInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only play-state changes matter, and only Ended, meaning playback reached the end.
            if (e.PropertyName == nameof(TrackInfo.CurrentPlayState))
            {

                var trackInfo = (TrackInfo)sender;

                if (trackInfo.CurrentPlayState == PlayStates.Ended)
                {
                    // A file is reported again only after a different file has been recorded in
                    // between.
                    if (_LastFileName != trackInfo.BassInfoInstance.SongInfoInstance.PathFileName)
                    {
                        _LastFileName = trackInfo.BassInfoInstance.SongInfoInstance.PathFileName;
                        Out_Output(trackInfo);
                    }
                }
            }
        }

        #endregion

        #endregion
    }
}
