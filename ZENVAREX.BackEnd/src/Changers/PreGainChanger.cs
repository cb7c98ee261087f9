/*
 * Turns the current track's pre-gain amplifier on or off when the PreAmplifierGainEnabled setting
 * changes. Initialize subscribes to config changes and In_TrackInfoCache supplies the cache that
 * the handler reads. So the cache must be set before any config change arrives.
 */
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.BackEnd.Caches;
using ZENVAREX.BackEnd.Helpers;
using ZENVAREX.Contracts.DataTypes;
using System.ComponentModel;

namespace ZENVAREX.BackEnd.Changers
{
    public class PreGainChanger : IInitialize
    {
        private TrackInfoCache _TrackInfoCache = null;
        private BassWrapper _BassWrapper;

        public void Initialize(object args)
        {
            _BassWrapper = new BassWrapper();
            AppConfig.Instance.PropertyChanged += AppConfig_PropertyChanged;
        }

        public void In_TrackInfoCache(TrackInfoCache trackInfoCache)
        {
            _TrackInfoCache = trackInfoCache;
        }

        private void AppConfig_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The cache is read on every config change, before the property name is checked, so a
            // missing cache throws even for unrelated settings.
            TrackInfo trackInfo = _TrackInfoCache.Value;
            if (trackInfo == null || !trackInfo.IsValid())
                return;
            if (e.PropertyName == "PreAmplifierGainEnabled")
            {
                if (AppConfig.Instance.GetValueAsBoolean("PreAmplifierGainEnabled"))
                {
                    // The song's own gain factor is copied in before starting, so the amplifier
                    // applies that track's level; a failed start or stop is only logged with the
                    // file path.
                    trackInfo.BassInfoInstance.PreGainAmplifier.Gain = trackInfo.BassInfoInstance.SongInfoInstance.GainFactor;
                    if (!trackInfo.BassInfoInstance.PreGainAmplifier.Start())
                        AppConfig.Instance.MessageLogger.LogError("PreGainChanger.AppConfig_PropertyChanged: Unable to start PreGainAmplifier of '{0}'!", trackInfo.BassInfoInstance.SongInfoInstance.PathFileName);
                }
                else
                {
                    if (!trackInfo.BassInfoInstance.PreGainAmplifier.Stop())
                        AppConfig.Instance.MessageLogger.LogError("PreGainChanger.AppConfig_PropertyChanged: Unable to stop PreGainAmplifier of '{0}'!", trackInfo.BassInfoInstance.SongInfoInstance.PathFileName);
                }
            }
        }
    }
}
