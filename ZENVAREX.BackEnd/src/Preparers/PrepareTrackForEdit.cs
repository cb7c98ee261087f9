using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.BackEnd.Helpers;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Enumerations;
using System;

namespace ZENVAREX.BackEnd.Preparers
{
    /// <summary>
    /// Prepares a separate stopped monitor track with its own stream when a track is opened for
    /// editing, and releases that stream when a new track arrives.
    /// </summary>
    public class PrepareTrackForEdit : IInitialize
    {
        #region helpers

        private BassWrapper _BassWrapper = null;

        private TrackInfo _PlayerTrack = null;
        private TrackInfo _MonitorTrack = null;

        #endregion helpers

        #region event-handler

        /// <summary>
        /// The incoming track's stream belongs to the player, so a new stream is opened from the
        /// same song info for the monitor instead of sharing it.
        /// </summary>
        public void In_EditTrack(TrackInfo trackInfo)
        {
            // monitor zenelejátszó alapértelmezés szerinti stream csatorna természetesen a PlayerTrack helyett az EditTrack-ra
            // mutat, ezért ez a stream csatorna helytelen, azt le kell állítani és egy új stream csatornát kell rendelni a
            // monitor zenelejátszóhoz

            _PlayerTrack = trackInfo;

            // az édítelt CatalogItem objektumból
            // új BassInfo objektumot hozunk létre
            var bassInfoInstance = new BassInfo(
                trackInfo.BassInfoInstance.SongInfoInstance,
                _BassWrapper.GetStream("PrepareTrackForEdit.In_EditTrack", trackInfo.BassInfoInstance.SongInfoInstance)
            );
            
            // Marks the new BassInfo as finished, and copies image and pre-gain so the monitor
            // copy matches the edited track.
            bassInfoInstance.BassInfoState = BassInfoState.IsFinished;
            bassInfoInstance.Bitmap = trackInfo.BassInfoInstance.Bitmap;
            bassInfoInstance.PreGainAmplifier = trackInfo.BassInfoInstance.PreGainAmplifier;


            // a BassInfo objektumból
            // a monitor zenelejátszóhoz készen álló TrackInfo objektumot hoziunk létre
            _MonitorTrack = new TrackInfo(bassInfoInstance);
            // Starts stopped so editing does not begin playback automatically.
            _MonitorTrack.CurrentPlayState = PlayStates.Stopped;


            // továbbítjuk
            Out_NewTrack(_MonitorTrack);
        }

        /// <summary>
        /// Stops the stream of the previous monitor track before replacing it; nothing is stopped
        /// when no earlier track exists.
        /// </summary>
        public void In_NewTrack(TrackInfo trackInfo)
        {
            // illemszabályosan eltakarítjuk magunk után, ha van előzmény
            if (_MonitorTrack != null)
            {
                // A zero stream handle means no stream was opened, so there is nothing to stop.
                if (_MonitorTrack.BassInfoInstance != null && _MonitorTrack.BassInfoInstance.Stream != 0)
                    _BassWrapper.StopStream("PrepareTrackForEdit.In_NewTrack", _MonitorTrack.BassInfoInstance.Stream);

                _MonitorTrack = trackInfo;

                _PlayerTrack = null;
            }


            // továbbítjuk
            Out_NewTrack(trackInfo);
        }

        #endregion event-handler

        #region event

        public event Action<TrackInfo> Out_NewTrack;

        #endregion event

        #region initializing callback function

        public void Initialize(Object args)
        {
            _BassWrapper = new BassWrapper();
        }

        #endregion initializing callback function
    }
}
