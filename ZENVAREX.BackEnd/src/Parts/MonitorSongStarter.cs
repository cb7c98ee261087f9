using System;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Enumerations;

namespace ZENVAREX.BackEnd.Parts
{
    /// <summary>
    /// This class is used for Monitor auto start in normal and circle mode.
    /// </summary>
    public class MonitorSongStarter
    {
        private TrackInfo _CurrentTrack = null;

        /// <summary>
        /// This function is called when the Monitor auto start mode is not in one shot mode (circle or normal mode).
        /// </summary>
        /// <param name="trackInfo"></param>
        public void In_NewTrack(TrackInfo trackInfo)
        {
            // The previous track is stopped before the new one replaces it, so only one track
            // plays on the Monitor at a time.
            if (_CurrentTrack != null)
            {
                Out_ChangePlayState(PlayCommands.Stop, _CurrentTrack);
            }

            _CurrentTrack = trackInfo;
            // Subscribers receive the track before any start command; without
            // MonitorStartImmediately it is only loaded and waits.
            Out_NewTrack(_CurrentTrack);
            if (AppConfig.Instance.GetValueAsBoolean("MonitorStartImmediately"))
            {
                Out_ChangePlayState(PlayCommands.Play, _CurrentTrack);
            }
        }

        /// <summary>
        /// Called when a new track should be send to the Monitor.
        /// </summary>
        public event Action<TrackInfo> Out_NewTrack;

        /// <summary>
        /// Called to start/stop the Monitor channel.
        /// </summary>
        public event Action<PlayCommands, TrackInfo> Out_ChangePlayState;
    }
}
