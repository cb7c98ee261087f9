using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Enumerations;

namespace ZENVAREX.BackEnd.Changers
{
    /// <summary>
    /// Sets a stream's volume, but not for a track that is fading out.
    /// </summary>
    public class TrackInfoVolumeChanger : AD4.AppDesigner.Core.Interfaces.IInitialize
    {
        #region Public Methods

        private ZENVAREX.BackEnd.Helpers.BassWrapper _BassWrapper = null;

        public void In_Input(int value, TrackInfo trackInfo)
        {
            if(trackInfo != null)
            {
                // Calls for a track that is fading out are ignored, so this cannot override a fade
                // out.
                if (trackInfo.CurrentFadingState != FadeStates.FadingOut)
                {
                    // Initialize must have run first, since the wrapper is created only there.
                    _BassWrapper.ChangeStreamVolume("TrackInfoVolumeChanger.In_Input", trackInfo.BassInfoInstance.Stream, value);
                }
            }
        }
        public void Initialize(object args)
        {
            this._BassWrapper = new ZENVAREX.BackEnd.Helpers.BassWrapper();
        }
        #endregion Public Methods
    }
}
