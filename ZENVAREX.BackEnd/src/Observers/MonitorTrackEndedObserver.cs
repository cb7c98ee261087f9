using System;
using System.Timers;
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Enumerations;
using ZENVAREX.BackEnd.Helpers;

namespace ZENVAREX.BackEnd.Observers
{
    /// <summary>
    /// Observes the Monitor_TrackEnded
    /// </summary>
    public class MonitorTrackEndedObserver : IInitialize
    {
        private BassWrapper _BassWrapper = null;
        private TrackInfo _CurrentTrack = null;
        private Timer _SongEndedTimer = new Timer();
        private bool _LogInfoMessages = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:ZENVAREX.BackEnd.Observers.MonitorTrackEndedObserver" /> class.
        /// </summary>
        public MonitorTrackEndedObserver()
        {
            _SongEndedTimer = new Timer(1000);
            _SongEndedTimer.Elapsed += SongEndedTimer_Elapsed;
        }

        /// <summary>
        /// Gets called when a new track is used by the PlayerChannel
        /// </summary>
        /// <param name="trackInfo"></param>
        public void In_NewTrack(TrackInfo trackInfo)
        {
            // The timer is stopped first so a tick cannot read _CurrentTrack while it is being
            // freed or replaced.
            _SongEndedTimer.Stop();

            // Null and invalid tracks both free the held track and leave the timer stopped, so
            // nothing is watched until a valid track arrives.
            if (trackInfo == null)
            {
                if (_CurrentTrack != null)
                {
                    LogInfoMessage("MonitorTrackEndedObserver.In_NewTrack: null received.");
                    _BassWrapper.FreeTrackInfo("PlayerTrackEndedObserver.In_NewTrack", _CurrentTrack);
                    _CurrentTrack = null;
                }
                return;
            }

            if (trackInfo.IsValid() == false)
            {
                if (_CurrentTrack != null)
                {
                    LogInfoMessage("MonitorTrackEndedObserver.In_NewTrack: No valid TrackInfo received.");
                    _BassWrapper.FreeTrackInfo("PlayerTrackEndedObserver.In_NewTrack", _CurrentTrack);
                    _CurrentTrack = null;
                }
                return;
            }

            LogInfoMessage("MonitorTrackEndedObserver.In_NewTrack: New track received. Song = {0}", trackInfo.BassInfoInstance.SongInfoInstance.ToString());
            // The previous track is freed before the new one is kept; on the first call
            // _CurrentTrack is still null here.
            _BassWrapper.FreeTrackInfo("PlayerTrackEndedObserver.In_NewTrack", _CurrentTrack);
            _CurrentTrack = trackInfo;
            _SongEndedTimer.Start();
            LogInfoMessage("TrackEndedObserver.In_NewTrack: Timer to Song '{0}' startet.", _CurrentTrack.BassInfoInstance.SongInfoInstance.ToString());
        }

        private void LogInfoMessage(string message, params string[] args)
        {
            if (_LogInfoMessages)
            {
                AppConfig.Instance.MessageLogger.LogInfo(message, args);
            }
        }

        /// <summary>
        /// Polls once per second; the end is detected when the position reaches the song length in
        /// bytes.
        /// </summary>
        private void SongEndedTimer_Elapsed(Object sender, ElapsedEventArgs e)
        {
            // A tick that restarted the timer while In_NewTrack let the track go finds none.
            if (_CurrentTrack == null) return;
            var pos = _BassWrapper.GetCurrentPositionInBytes("PlayerTrackEndedObser.SongEndedTimer_Elapsed", _CurrentTrack.BassInfoInstance.Stream);
            if (pos < _CurrentTrack.BassInfoInstance.SongInfoInstance.Duration.InBytes)
            {
                return;
            }

            // Stopped while the stream is changed so a tick cannot overlap this work, then started
            // again at the end for both replay and stop.
            _SongEndedTimer.Stop();
            if (AppConfig.Instance.GetValueAsBoolean("MonitorReplayPlay"))
            {
                _BassWrapper.PlayStream("MonitorTrackEndedObserver.SongEndedTimer_Elapsed (Monitor Set ChannelPlay with restart)", _CurrentTrack.BassInfoInstance.Stream, true);
            }
            else
            {
                // stop channel ...
                _BassWrapper.StopStream("MonitorTrackEndedObserver.SongEndedTimer_Elapsed (Monitor Channel Stop 1. Time)", _CurrentTrack.BassInfoInstance.Stream);
                // The state passes through Stopped, then the position is rewound to 0 and the
                // stream stopped again, so the track ends in Loaded at its start.
                _CurrentTrack.CurrentPlayState = PlayStates.Stopped;

                // set to zero
                _BassWrapper.SetPosition("MonitorTrackEndedObserver.SongEndedElapsed (Monitor Set Position to 0)", _CurrentTrack.BassInfoInstance.Stream, 0L);

                // ensure that channel is stopped ...
                _BassWrapper.StopStream("MonitorTrackEndedObserver.SongEndedTimer_Elapsed (Monitor Channel Stop 2. Time)", _CurrentTrack.BassInfoInstance.Stream);
                _CurrentTrack.CurrentPlayState = PlayStates.Loaded;
            }
            _SongEndedTimer.Start();
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <param name="args">The arguments.</param>
        public void Initialize(object args)
        {
            _BassWrapper = new BassWrapper();
        }

    }
}
