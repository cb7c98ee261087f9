using System;
using ZENVAREX.BackEnd.Helpers;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.BackEnd.Changers
{
    /// <summary>
    /// Sets the song's cue in or cue out to the track's current position, in bytes and seconds,
    /// on the song's own position objects, so every holder of the song sees the change.
    /// </summary>
    public class SongInfoCuePointChanger
    {
        #region helpers

        private BassWrapper _BassWrapper = new BassWrapper();

        #endregion helpers

        #region event-handler

        public void In_SetCueIn(TrackInfo trackInfo)
        {
            if (trackInfo != null && trackInfo.IsValid())
                SetToCurrentPosition(trackInfo, trackInfo.BassInfoInstance.SongInfoInstance.CueIn);
        }

        public void In_SetCueOut(TrackInfo trackInfo)
        {
            if (trackInfo != null && trackInfo.IsValid())
                SetToCurrentPosition(trackInfo, trackInfo.BassInfoInstance.SongInfoInstance.CueOut);
        }

        /// <summary>
        /// Bytes are set before seconds, so listeners of the seconds find both in step.
        /// </summary>
        private void SetToCurrentPosition(TrackInfo trackInfo, PositionInfo cuePoint)
        {
            int stream = trackInfo.BassInfoInstance.Stream;
            long bytes = _BassWrapper.GetCurrentPositionInBytes("SongInfoCuePointChanger", stream);
            if (bytes < 0) return;
            cuePoint.InBytes = bytes;
            cuePoint.InSeconds = _BassWrapper.GetSeconds("SongInfoCuePointChanger", stream, bytes);
            Out_Output(trackInfo);
        }

        #endregion event-handler

        #region event

        public event Action<TrackInfo> Out_Output;

        #endregion event
    }
}
