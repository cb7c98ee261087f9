/*
 * Prepares tracks for the monitor player. It carries the previous track's volume over, routes the
 * stream to the configured monitor device, and can seek it to its cue-in position before
 * forwarding it through Out_NewTrack. The last track with a nonzero stream is kept, so a later
 * change of MonitorPlaybackDeviceNumber can move that stream. Initialize must run first: it
 * creates the BassWrapper used for error logging, subscribes to configuration changes, and raises
 * Out_NewTrack once with the stored track, null on a fresh instance.
 */
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.BackEnd.Helpers;
using ZENVAREX.Contracts.DataTypes;
using System;
using System.ComponentModel;
using Un4seen.Bass;

namespace ZENVAREX.BackEnd.Preparers
{
    public class PrepareTrackForMonitor : IInitialize
    { 
        #region helpers

        /// <summary>
        /// Stores the last forwarded track whose stream handle was nonzero; tracks with a zero
        /// stream are forwarded but not kept.
        /// </summary>
        private TrackInfo _CurrentTrack = null;

        private BassWrapper _BassWrapper = null;

        #endregion helpers

        #region event-handler

        /// <summary>
        /// Volume is copied only when a previous track exists and the new stream is nonzero, so the
        /// monitor keeps its level across tracks. trackInfo and its BassInfoInstance must be
        /// non-null. Failed BASS calls are only logged, and the track is still forwarded.
        /// </summary>
        public void In_NewTrack (TrackInfo trackInfo)
        {
            // beálltjuk a monitor zenelejátszóba betöltendő TrackInfo objektum alapján, hogy mekkora legyen a hangerő alapból
            // hogy egyenlőre maradjon a régi hangerő

            if (_CurrentTrack != null && _CurrentTrack.BassInfoInstance != null && trackInfo.BassInfoInstance.Stream != 0)
            {
                // bass server hangerő beállítása
                if (!Bass.BASS_ChannelSetAttribute(trackInfo.BassInfoInstance.Stream, BASSAttribute.BASS_ATTRIB_VOL, _CurrentTrack.CurrentStreamVolume))
                    _BassWrapper.LogBassError("PrepareTackFormMonitor.In_NewTrack (Set Volume of ne stream)");
            }

            // The track is stored before the device check, so it becomes current even if moving it
            // fails.
            if (trackInfo.BassInfoInstance.Stream != 0) _CurrentTrack = trackInfo;

            trackInfo.PlaybackDevice = Contracts.Enumerations.PlaybackDevices.MonitorPlaybackDevice;

            // A zero handle means there is no BASS channel, so device and position are left
            // untouched.
            if (trackInfo.BassInfoInstance.Stream != 0)
            {
                // aktuális csatornához beállított hangeszköz lekérdezése
                int device = Bass.BASS_ChannelGetDevice(trackInfo.BassInfoInstance.Stream);

                // ha nem az kell legyen
                if (device != AppConfig.Instance.GetValueToInt("MonitorPlaybackDeviceNumber"))
                {
                    // hanghezköz beállítása a konfigurációs elem alapján
                    if (!Bass.BASS_ChannelSetDevice(trackInfo.BassInfoInstance.Stream, AppConfig.Instance.GetValueToInt("MonitorPlaybackDeviceNumber")))
                        _BassWrapper.LogBassError("PrepareTrackForMonitor.In_NewTrack (Set Channel Device)");
                }


                // ha konfigurációként előírt, hogy cuet változatlanul megkapjuk
                if (AppConfig.Instance.GetValueAsBoolean("MonitorCuePlay"))
                    if (!Bass.BASS_ChannelSetPosition(trackInfo.BassInfoInstance.Stream, trackInfo.BassInfoInstance.SongInfoInstance.CueIn.InBytes))
                        _BassWrapper.LogBassError("PrepareTrackForMonitor.In_NewTrack (SetChannel Position)");
            }


            // továbbítjuk
            Out_NewTrack(trackInfo);
        }

        void AppConfig_PropertyChanged (object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "MonitorPlaybackDeviceNumber":
                    // Only the stored stream is moved; earlier tracks keep the device they already
                    // had.
                    if (_CurrentTrack != null && _CurrentTrack.BassInfoInstance.Stream != 0)
                    {
                        // hangeszköz beállítása a konfigurációs elem alapján
                        if (!Bass.BASS_ChannelSetDevice(_CurrentTrack.BassInfoInstance.Stream, AppConfig.Instance.GetValueToInt("MonitorPlaybackDeviceNumber")))
                            _BassWrapper.LogBassError("PrepareTrackForMonitor.AppConfig_PropertyChanged (Set Channel Device)");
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
            _BassWrapper = new BassWrapper();

            AppConfig.Instance.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(AppConfig_PropertyChanged);

            Out_NewTrack(_CurrentTrack);
        }

        #endregion initializing callback function
    }
}
