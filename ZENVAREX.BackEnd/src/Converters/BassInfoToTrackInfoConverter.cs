/*
 * Turns a BassInfo into a TrackInfo in the Loaded play state and raises Out_Output with it. A null
 * BassInfo is passed on as a null TrackInfo, so subscribers must handle null.
 */
using System;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Util;
using ZENVAREX.Contracts.Enumerations;

namespace ZENVAREX.BackEnd.Converters
{
    public class BassInfoToTrackInfoConverter
    {
        public void In_Input(BassInfo bassInfo)
        {
            TrackInfo trackInfo = null;

            if (bassInfo != null)
            {
                trackInfo = new TrackInfo(bassInfo);
                trackInfo.CurrentPlayState = PlayStates.Loaded;
            }
            Out_Output(trackInfo);
        }
        public event Action<TrackInfo> Out_Output = delegate { };
    }
}
