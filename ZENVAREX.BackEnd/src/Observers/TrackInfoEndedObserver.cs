using System;
using System.Threading;
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.BackEnd.Helpers;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Enumerations;
using Un4seen.Bass;

namespace ZENVAREX.BackEnd.Observers
{
    /// <summary>
    /// Watches the deck's track for the end of its file. There it sets the play state Ended (the
    /// history records a song only then) and reports the track, so the next song follows. The
    /// deck's previous track is freed when a new one arrives.
    /// </summary>
    public class TrackInfoEndedObserver : IInitialize
    {
        #region fields

        private BassWrapper _BassWrapper = null;
        private TrackInfo _CurrentTrack = null;

        /// <summary>
        /// Kept in a field so BASS can still call it later.
        /// </summary>
        private readonly SYNCPROC _TrackEndedSync;

        #endregion fields

        public TrackInfoEndedObserver()
        {
            _TrackEndedSync = new SYNCPROC(TrackEndedSync_Reached);
        }

        #region event-handler

        public void In_NewTrack(TrackInfo trackInfo)
        {
            if (_CurrentTrack != null && _CurrentTrack != trackInfo)
                _BassWrapper.FreeTrackInfo("TrackInfoEndedObserver.In_NewTrack", _CurrentTrack);
            _CurrentTrack = trackInfo;

            if (trackInfo != null && trackInfo.IsValid())
            {
                // A position sync at the length fires when the file has played to its end.
                if (Bass.BASS_ChannelSetSync(trackInfo.BassInfoInstance.Stream, BASSSync.BASS_SYNC_POS, trackInfo.BassInfoInstance.SongInfoInstance.Duration.InBytes, _TrackEndedSync, IntPtr.Zero) == 0)
                    _BassWrapper.LogBassError("TrackInfoEndedObserver.In_NewTrack (Set end sync)");
            }
        }

        /// <summary>
        /// Runs on a BASS thread, so the work is handed to the thread pool; a sync of a track
        /// replaced meanwhile is ignored.
        /// </summary>
        private void TrackEndedSync_Reached(int handle, int channel, int data, IntPtr user)
        {
            TrackInfo trackInfo = _CurrentTrack;
            if (trackInfo == null || trackInfo.BassInfoInstance.Stream != channel) return;

            ThreadPool.QueueUserWorkItem(state =>
            {
                trackInfo.CurrentPlayState = PlayStates.Ended;
                Out_TrackEnded(trackInfo);
            });
        }

        #endregion event-handler

        #region event

        public event Action<TrackInfo> Out_TrackEnded;

        #endregion event

        #region initializing callback function

        public void Initialize(object args)
        {
            _BassWrapper = new BassWrapper();
        }

        #endregion initializing callback function
    }
}
