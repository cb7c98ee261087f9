/*
 * Polls the current track's BASS playback position every 250 ms on a timer thread. It raises
 * elapsed and remaining position in bytes and seconds only when the byte position changed. So a
 * paused or stopped track raises nothing. In_TrackInfoCache sets the cache and starts the timer,
 * and each call creates a new timer.
 */
using ZENVAREX.BackEnd.Caches;
using ZENVAREX.Contracts.DataTypes;
using System;
using Un4seen.Bass;

namespace ZENVAREX.BackEnd.Observers
{
    public class PositionObserver
    {
        private TrackInfoCache _TrackInfoCache = null;
        private System.Threading.Timer _ElapsedSecondsInfoTimer = null;
        private CurrentPositionInfo _CurrentPositionInfo = null;

        public void In_TrackInfoCache(TrackInfoCache trackInfoCache)
        {
            _TrackInfoCache = trackInfoCache;
            _CurrentPositionInfo = new CurrentPositionInfo();
            // The first tick fires after 250 ms; callbacks run on thread-pool threads, so handlers
            // of Out_PositionInfo are not called on the caller's thread.
            _ElapsedSecondsInfoTimer = new System.Threading.Timer(ElapsedSecondsInfoTimerElapsed, null, 250, 250);
        }

        private void ElapsedSecondsInfoTimerElapsed(object state)
        {
            if (_TrackInfoCache.Value == null)
                return;
            if (_TrackInfoCache.Value.IsValid())
            {
                long currentPosition = Bass.BASS_ChannelGetPosition(_TrackInfoCache.Value.BassInfoInstance.Stream);
                // BASS returns -1 on error, which is clamped to 0 so the byte and second values
                // stay non-negative.
                if (currentPosition < 0)
                    currentPosition = 0;
                if (_CurrentPositionInfo.Elapsed.InBytes != currentPosition)
                {
                    // A fresh object is built for each change, so an instance already passed to
                    // handlers is not changed by later ticks.
                    _CurrentPositionInfo = new CurrentPositionInfo();
                    _CurrentPositionInfo.Elapsed.InBytes = currentPosition;
                    _CurrentPositionInfo.Remain.InBytes = _TrackInfoCache.Value.BassInfoInstance.SongInfoInstance.Duration.InBytes - currentPosition;
                    _CurrentPositionInfo.Elapsed.InSeconds = Bass.BASS_ChannelBytes2Seconds(_TrackInfoCache.Value.BassInfoInstance.Stream, currentPosition);
                    if (_CurrentPositionInfo.Elapsed.InSeconds < 0)
                        _CurrentPositionInfo.Elapsed.InSeconds = 0;
                    _CurrentPositionInfo.Remain.InSeconds = Bass.BASS_ChannelBytes2Seconds(_TrackInfoCache.Value.BassInfoInstance.Stream, _CurrentPositionInfo.Remain.InBytes);
                    if (_CurrentPositionInfo.Remain.InSeconds < 0)
                        _CurrentPositionInfo.Remain.InSeconds = 0;
                    Out_PositionInfo(_CurrentPositionInfo);
                }
            }
        }

        public event System.Action<CurrentPositionInfo> Out_PositionInfo;
    }
}
