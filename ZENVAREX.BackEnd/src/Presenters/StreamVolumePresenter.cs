/*
 * Links a volume slider and its percent label to the rest of the program in both directions.
 * Moving the slider raises Out_ChangeStreamVolume with the rounded level and the cache's current
 * track. Levels arriving through In_StreamVolumeInfo update the label and slider without being
 * sent back out.
 */
using System;
using ZENVAREX.BackEnd.Caches;
using ZENVAREX.Contracts.Controls;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.BackEnd.Presenters
{
    public class StreamVolumePresenter
    {
        private StreamVolumeOptions _StreamVolumeControls;
        private TrackInfoCache _TrackInfoCache = null;
        /// <summary>
        /// True only while In_StreamVolumeInfo sets the slider, so the ValueChanged this causes is
        /// not reported as a user change.
        /// </summary>
        private bool _ChangeFromObserver = false;

        public void Options(StreamVolumeOptions controls)
        {
            _StreamVolumeControls = controls;
            _StreamVolumeControls.StreamVolumeSlider.ValueChanged += StreamVolumeSlider_ValueChanged;
        }

        private void StreamVolumeSlider_ValueChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<double> e)
        {
            if (!_ChangeFromObserver)
            {
                // Math.Round rounds halves to even, so 42.6 gives 43 and 42.5 gives 42.
                Int32 level = (Int32)Math.Round(_StreamVolumeControls.StreamVolumeSlider.Value);
                // Reads the cache given to In_TrackInfoCache, so that call must come before the
                // slider is moved.
                Out_ChangeStreamVolume(level, _TrackInfoCache.Value);
            }
        }

        public void In_TrackInfoCache(TrackInfoCache trackInfoCache)
        {
            _TrackInfoCache = trackInfoCache;
        }
        public event Action<Int32, TrackInfo> Out_ChangeStreamVolume;

        public void In_StreamVolumeInfo(Int32 streamVolumeInfo)
        {
            // Calls from other threads are marshalled to the label's dispatcher and run
            // synchronously.
            if (_StreamVolumeControls.StreamVolumeLabel.CheckAccess()) 
            {
                _ChangeFromObserver = true;
                _StreamVolumeControls.StreamVolumeLabel.Content = String.Format("{0} %" , streamVolumeInfo);
                _StreamVolumeControls.StreamVolumeSlider.Value = streamVolumeInfo;
                _ChangeFromObserver = false;
            }
            else _StreamVolumeControls.StreamVolumeLabel.Dispatcher.Invoke(new Action<Int32>(In_StreamVolumeInfo), streamVolumeInfo);
        }
    }
}
