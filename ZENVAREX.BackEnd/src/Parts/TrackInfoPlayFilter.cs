using System;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Enumerations;

namespace ZENVAREX.BackEnd.Parts
{
    /// <summary>
    /// Lets a song dropped on a deck through only while the deck's track is not playing, so a
    /// drop never cuts off the song on air.
    /// </summary>
    public class TrackInfoPlayFilter
    {
        #region fields

        private TrackInfo _CurrentTrack = null;

        #endregion fields

        #region event-handler

        public void In_TrackInfo(TrackInfo trackInfo)
        {
            _CurrentTrack = trackInfo;
        }

        public void In_SongInfo(SongInfo songInfo)
        {
            // A fading track is playing too, so it keeps the deck as well.
            if (_CurrentTrack == null || _CurrentTrack.CurrentPlayState != PlayStates.Playing)
                Out_SongInfo(songInfo);
        }

        #endregion event-handler

        #region event

        public event Action<SongInfo> Out_SongInfo;

        #endregion event
    }
}
