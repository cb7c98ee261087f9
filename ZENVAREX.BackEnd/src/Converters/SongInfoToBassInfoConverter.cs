using System;
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.BackEnd.Helpers;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.BackEnd.Converters
{
    /// <summary>
    /// Opens the song's stream and completes the song from it: duration and cue points in bytes
    /// and in seconds (loaders fill only one unit), the gain factor, and the pre-amplifier that
    /// PreGainChanger switches. A song whose stream cannot be opened goes no further.
    /// </summary>
    public class SongInfoToBassInfoConverter : IInitialize
    {
        #region helpers

        private const string Caller = "SongInfoToBassInfoConverter.In_Input";

        /// <summary>
        /// Seconds scanned per block when the normalization gain is measured.
        /// </summary>
        private const float GainBlockSize = 2f;

        private BassWrapper _BassWrapper = null;

        #endregion helpers

        #region event-handler

        public void In_Input(SongInfo songInfo)
        {
            int stream = _BassWrapper.GetStream(Caller, songInfo);
            if (stream == 0) return;

            PositionInfo length = _BassWrapper.GetLength(Caller, stream);
            songInfo.Duration.InBytes = length.InBytes;
            songInfo.Duration.InSeconds = length.InSeconds;
            CompletePosition(songInfo.CueIn, stream);
            CompletePosition(songInfo.CueOut, stream);

            // A gain factor of 0 was never measured; a failed measurement (-1) leaves the level as
            // it is.
            if (songInfo.GainFactor <= 0)
            {
                float gainFactor = _BassWrapper.GetGainFactor(Caller, songInfo, GainBlockSize, length.InSeconds);
                songInfo.GainFactor = gainFactor > 0 ? gainFactor : 1f;
            }

            BassInfo bassInfo = new BassInfo(songInfo, stream);
            // The amplifier starts on creation; it runs only while the setting asks for it.
            bassInfo.PreGainAmplifier = _BassWrapper.GetPreGainAmplifier(Caller, stream, songInfo.GainFactor);
            if (!AppConfig.Instance.GetValueAsBoolean("PreAmplifierGainEnabled")) bassInfo.PreGainAmplifier.Stop();

            Out_Output(bassInfo);
        }

        /// <summary>
        /// Fills the unit a loader left empty (cue points 0 mean "not set" and stay so).
        /// </summary>
        private void CompletePosition(PositionInfo position, int stream)
        {
            if (position.InBytes != 0)
                position.InSeconds = _BassWrapper.GetSeconds(Caller, stream, position.InBytes);
            else if (position.InSeconds != 0)
                position.InBytes = _BassWrapper.GetBytes(Caller, stream, position.InSeconds);
        }

        #endregion event-handler

        #region event

        public event Action<BassInfo> Out_Output;

        #endregion event

        #region initializing callback function

        public void Initialize(object args)
        {
            _BassWrapper = new BassWrapper();
        }

        #endregion initializing callback function
    }
}
