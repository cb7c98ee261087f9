/*
 * Seeks a track's stream to a given number of seconds and, on success, raises the new elapsed and
 * remaining position in bytes and seconds. Initialize must run first because failed seeks are
 * logged through the wrapper it creates.
 */
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.BackEnd.Helpers;
using ZENVAREX.Contracts.DataTypes;
using System;
using Un4seen.Bass;

namespace ZENVAREX.BackEnd.Changers
{
    public class PositionChanger : IInitialize
    {
        private BassWrapper _BassWrapper = null;

        /// <summary>
        /// Change Elapsed Seconds by incoming value
        /// </summary>
        public void In_ChangeElapsedSeconds(double elapsedSeconds, TrackInfo trackInfo)
        {
            // Seeking is skipped when no track or no stream exists (the monitor's empty waveform
            // still takes clicks).
            if (trackInfo != null && trackInfo.BassInfoInstance.Stream != 0)
            {

                // BASS takes the position in seconds here; a false result is only logged and
                // nothing is raised.
                if (!Bass.BASS_ChannelSetPosition(trackInfo.BassInfoInstance.Stream, elapsedSeconds))
                    _BassWrapper.LogBassError("PositionChanger.In_ChangeElapsedSeconds");
                else
                {
                    CurrentPositionInfo positionInfo = new CurrentPositionInfo();
                    positionInfo.Elapsed.InBytes = Bass.BASS_ChannelSeconds2Bytes(trackInfo.BassInfoInstance.Stream, elapsedSeconds);
                    positionInfo.Elapsed.InSeconds = elapsedSeconds;
                    // Remaining bytes are duration minus elapsed, e.g. 10,000,000 total with
                    // 5,292,000 elapsed (30 s at 176,400 bytes per second) leaves 4,708,000, which
                    // converts back to about 26.7 s.
                    positionInfo.Remain.InBytes = trackInfo.BassInfoInstance.SongInfoInstance.Duration.InBytes - positionInfo.Elapsed.InBytes;
                    positionInfo.Remain.InSeconds = Bass.BASS_ChannelBytes2Seconds(trackInfo.BassInfoInstance.Stream, positionInfo.Remain.InBytes);
                    // The event is invoked directly, so a handler must be attached or this throws
                    // NullReferenceException.
                    Out_PositionInfo(positionInfo);
                }
            }
        }

        public event System.Action<CurrentPositionInfo> Out_PositionInfo;

        #region IInitialize

        public void Initialize(object args)
        {
            _BassWrapper = new BassWrapper();
        }

        #endregion
    }
}
