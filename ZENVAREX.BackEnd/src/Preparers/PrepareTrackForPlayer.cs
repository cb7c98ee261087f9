/*
 * Prepares tracks for the main players. Each valid track is marked for the player device, and its
 * stream is moved to PlayerPlaybackDeviceNumber when it differs. If PlayerCuePlay is set, the
 * stream is also positioned at its cue-in byte offset before being forwarded through Out_NewTrack.
 * The last track received is kept, so a later change of the device setting can move its stream.
 */
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.BackEnd.Helpers;
using ZENVAREX.Contracts.DataTypes;
using System;
using System.ComponentModel;
using Un4seen.Bass;

namespace ZENVAREX.BackEnd.Preparers
{
    public class PrepareTrackForPlayer : IInitialize
    {
        #region helpers

        private BassWrapper _BassWrapper = null;

        private TrackInfo _CurrentTrack = null;

        #endregion helpers

        #region event-handler

        public void In_NewTrack (TrackInfo trackInfo)
        {
            // The track is stored before validation, so a null or invalid track still replaces the
            // previous one.
            _CurrentTrack = trackInfo;
            
            // A null or invalid track skips all device and position setup but is still forwarded.
            if (trackInfo != null && trackInfo.IsValid())
            {
                trackInfo.PlaybackDevice = Contracts.Enumerations.PlaybackDevices.LeftOrRightPlayerPlaybackDevice;

                // aktuális csatornához beállított hangeszköz lekérdezése
                int device = Bass.BASS_ChannelGetDevice(trackInfo.BassInfoInstance.Stream);

                // ha nem az kell legyen
                if (AppConfig.Instance.GetValueToInt("PlayerPlaybackDeviceNumber") != device)
                {
                    // hanghezköz beállítása a konfigurációs elem alapján
                    if (!Bass.BASS_ChannelSetDevice(trackInfo.BassInfoInstance.Stream, AppConfig.Instance.GetValueToInt("PlayerPlaybackDeviceNumber")))
                        _BassWrapper.LogBassError("PrepareTrackForPlayer.In_NewTrack (Set Channel Device)");
                }


                // ha konfigurációként előírt, hogy cuet változatlanul megkapjuk
                if (AppConfig.Instance.GetValueAsBoolean("PlayerCuePlay") && trackInfo.BassInfoInstance.SongInfoInstance != null)
                {
                    // The seek result is not checked. It runs only when song info exists, and
                    // places playback at CueIn.InBytes.
                    Bass.BASS_ChannelSetPosition(trackInfo.BassInfoInstance.Stream, trackInfo.BassInfoInstance.SongInfoInstance.CueIn.InBytes);
                }
            }


            // továbbítjuk
            Out_NewTrack(trackInfo);
        }

        void AppConfig_PropertyChanged (object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "PlayerPlaybackDeviceNumber":
                    // Only the stored track's stream is moved, and a zero handle is skipped as
                    // having no channel.
                    if (_CurrentTrack != null && _CurrentTrack.BassInfoInstance.Stream != 0)
                    {
                        if (!Bass.BASS_ChannelSetDevice(_CurrentTrack.BassInfoInstance.Stream, AppConfig.Instance.GetValueToInt("PlayerPlaybackDeviceNumber")))
                            _BassWrapper.LogBassError("AppConfig_PropertyChanged.In_NewTrack (Set Channel Device)");
                    }
                    break;
            }
        }

        #endregion event-handler

        #region event

        public event Action<TrackInfo> Out_NewTrack;

        #endregion event

        #region initializing callback function

        public void Initialize(Object args)
        {
            AppConfig.Instance.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(AppConfig_PropertyChanged);

            _BassWrapper = new BassWrapper();
        }

        #endregion initializing callback function
    }
}
