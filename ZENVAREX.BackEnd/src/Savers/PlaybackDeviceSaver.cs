using System;
using System.Collections.Generic;
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.BackEnd.Helpers;
using ZENVAREX.Contracts.DataTypes;
using Un4seen.Bass;

namespace ZENVAREX.BackEnd.Savers
{
    /// <summary>
    /// Stores a chosen playback device: its name in the settings key written to the settings file,
    /// its number in the run-time key the track preparers follow. The device is opened first,
    /// since a preparer moves its current stream there as soon as the number changes.
    /// </summary>
    public class PlaybackDeviceSaver : IInitialize
    {
        #region helpers

        private BassWrapper _BassWrapper = null;

        #endregion helpers

        #region event-handler

        /// <summary>
        /// A name no enabled device has is ignored.
        /// </summary>
        public void In_PlaybackDeviceName(string deviceName, string deviceNumberKey, string deviceNameKey)
        {
            foreach (KeyValuePair<int, string> device in _BassWrapper.GetPlaybackDevices())
            {
                if (device.Value != deviceName) continue;

                // A device opened before (at start or for the other player) stays open.
                if (!Bass.BASS_Init(device.Key, 48000, BASSInit.BASS_DEVICE_DEFAULT, IntPtr.Zero) && Bass.BASS_ErrorGetCode() != BASSError.BASS_ERROR_ALREADY)
                    _BassWrapper.LogBassError("PlaybackDeviceSaver.In_PlaybackDeviceName");
                AppConfig.Instance.SetValue(deviceNumberKey, device.Key);
                AppConfig.Instance.SetValue(deviceNameKey, deviceName);
                return;
            }
        }

        #endregion event-handler

        #region initializing callback function

        public void Initialize(object args)
        {
            _BassWrapper = new BassWrapper();
        }

        #endregion initializing callback function
    }
}
