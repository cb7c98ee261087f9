/*
 * Sends the playback devices from BassWrapper to the wired consumers on each request. Initialize
 * must run before In_FindPlaybackDevices, as it creates the wrapper that the request uses.
 */
using System;
using System.Collections.Generic;
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.BackEnd.Helpers;

namespace ZENVAREX.BackEnd.Finders
{
    /// <summary>
    /// Lists the enabled playback devices, keyed by their BASS device number.
    /// </summary>
    public class PlaybackDeviceFinder : IInitialize
    {
        #region helpers

        /// <summary>
        /// Null until Initialize runs.
        /// </summary>
        private BassWrapper _BassWrapper = null;

        #endregion helpers

        #region event-handler

        public void In_FindPlaybackDevices()
        {
            Out_PlaybackDevices(_BassWrapper.GetPlaybackDevices());
        }

        #endregion event-handler

        #region event

        public event Action<Dictionary<int, string>> Out_PlaybackDevices;

        #endregion event

        #region initializing callback function

        public void Initialize(object args)
        {
            _BassWrapper = new BassWrapper();
        }

        #endregion initializing callback function
    }
}
