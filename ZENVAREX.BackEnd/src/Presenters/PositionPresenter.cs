/*
 * Keeps the elapsed and remaining labels and the waveform control in step with the current track
 * and the playback position. Options must run first, because every handler reads its controls from
 * it; In_TrackInfoCache then subscribes to track changes. On a valid new track, the labels and
 * waveform are reset from the song's duration and cue points, and Out_ChangeElapsedSeconds is
 * raised with the cue-in. The track's PropertyChanged is then followed so that bitmap and cue
 * edits reach the waveform. Seeks made on the waveform go out through the same event, and each
 * UI-touching method re-enters itself on the label's dispatcher when it is called from another
 * thread.
 */
using System;
using System.ComponentModel;
using System.Windows.Media.Imaging;
using ZENVAREX.BackEnd.Caches;
using ZENVAREX.Contracts.Controls;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Enumerations;

namespace ZENVAREX.BackEnd.Presenters
{
    public class PositionPresenter
    {
        /// <summary>
        /// Holds the labels and the waveform control; it is null until Options runs, and every
        /// handler here reads it.
        /// </summary>
        private PositionOptions _PositionOptions;
        /// <summary>
        /// Set by In_TrackInfoCache; waveform seeks and property changes read its current Value
        /// rather than a captured track.
        /// </summary>
        private TrackInfoCache _TrackInfoCache = null;
        // The track whose changes the labels and the waveform follow.
        private TrackInfo _FollowedTrackInfo = null;

        /// <summary>
        /// Raised with a position in seconds and its track: on waveform seeks, on a valid new track
        /// with its cue-in, and on cue-in edits while not playing.
        /// </summary>
        public event Action<double, TrackInfo> Out_ChangeElapsedSeconds;

        public void Options(PositionOptions options)
        {
            _PositionOptions = options;
            // Each call adds one more subscription to the waveform's position reports.
            _PositionOptions.WaveFormControl.OnElapsedInSecondsChanged += new Action<double>(_WaveFormControl_OnElapsedInSecondsChanged);
        }

        private void _WaveFormControl_OnElapsedInSecondsChanged(double elapsedInSeconds)
        {
            // Pairs the chosen position with whatever track the cache holds at the moment of the
            // seek.
            Out_ChangeElapsedSeconds(elapsedInSeconds, _TrackInfoCache.Value);
        }

        public void In_TrackInfoCache(TrackInfoCache trackInfoCache)
        {
            _TrackInfoCache = trackInfoCache;
            _TrackInfoCache.TrackInfoChanged += new Action<TrackInfo>(_TrackInfoCache_TrackInfoChanged);
        }

        private void _TrackInfoCache_TrackInfoChanged(TrackInfo trackInfo)
        {
            // Off the UI thread, the else branch re-runs this method through Dispatcher.Invoke,
            // which blocks until the UI thread has finished it.
            if (_PositionOptions.ElapsedLabel.CheckAccess() == true)
            {
                // Detaching from the previous track first keeps its later edits from moving this
                // waveform.
                if (_FollowedTrackInfo != null)
                    _FollowedTrackInfo.PropertyChanged -= CurrentTrack_PropertyChanged;
                _FollowedTrackInfo = null;
                if (trackInfo != null && trackInfo.IsValid() == true)
                {
                    // Remain starts at the full duration; for example, 200 seconds shows
                    // "03:20.00".
                    _PositionOptions.ElapsedLabel.Content = GetSecondsToString(0);
                    _PositionOptions.RemainLabel.Content = GetSecondsToString(trackInfo.BassInfoInstance.SongInfoInstance.Duration.InSeconds);

                    _PositionOptions.WaveFormControl.LengthInSeconds = trackInfo.BassInfoInstance.SongInfoInstance.Duration.InSeconds;
                    _PositionOptions.WaveFormControl.CueInInSeconds = trackInfo.BassInfoInstance.SongInfoInstance.CueIn.InSeconds;
                    _PositionOptions.WaveFormControl.CueOutInSeconds = trackInfo.BassInfoInstance.SongInfoInstance.CueOut.InSeconds;
                    // The cursor is drawn at 0 while the position reported outward is the cue-in.
                    _PositionOptions.WaveFormControl.ElapsedInSeconds = 0;
                    Out_ChangeElapsedSeconds(trackInfo.BassInfoInstance.SongInfoInstance.CueIn.InSeconds, trackInfo);

                    // A null bitmap leaves the current picture in place until a "BassInfo.Bitmap"
                    // change arrives.
                    if (trackInfo.BassInfoInstance.Bitmap != null)
                        _PositionOptions.WaveFormControl.BitmapOfTrack = trackInfo.BassInfoInstance.Bitmap;

                    // The handler follows only this track; the next track change takes it off.
                    _FollowedTrackInfo = _TrackInfoCache.Value;
                    _FollowedTrackInfo.PropertyChanged += new PropertyChangedEventHandler(CurrentTrack_PropertyChanged);
                }
                else
                {
                    _PositionOptions.ElapsedLabel.Content = string.Empty;
                    _PositionOptions.RemainLabel.Content = string.Empty;

                    // A null or invalid track gets a placeholder length of 10 with zero cues and
                    // an empty bitmap, which blanks the waveform.
                    _PositionOptions.WaveFormControl.LengthInSeconds = 10;
                    _PositionOptions.WaveFormControl.CueInInSeconds = 0;
                    _PositionOptions.WaveFormControl.CueOutInSeconds = 0;
                    _PositionOptions.WaveFormControl.ElapsedInSeconds = 0;
                    _PositionOptions.WaveFormControl.BitmapOfTrack = new BitmapImage();
                }
            }
            else
                _PositionOptions.ElapsedLabel.Dispatcher.Invoke(new Action<TrackInfo>(_TrackInfoCache_TrackInfoChanged), trackInfo);
        }

        public void In_PositionInfo(CurrentPositionInfo positionInfo)
        {
            if (_PositionOptions.ElapsedLabel.CheckAccess() == true)
            {
                // For example, 75.5 elapsed and 124.5 remaining show "01:15.50" and "02:04.50".
                _PositionOptions.ElapsedLabel.Content = GetSecondsToString(positionInfo.Elapsed.InSeconds);
                _PositionOptions.RemainLabel.Content = GetSecondsToString(positionInfo.Remain.InSeconds);

                _PositionOptions.WaveFormControl.ElapsedInSeconds = positionInfo.Elapsed.InSeconds;
            }
            else
                _PositionOptions.ElapsedLabel.Dispatcher.Invoke(new Action<CurrentPositionInfo>(In_PositionInfo), positionInfo);
        }

        /// <summary>
        /// Adds the seconds to DateTime.MinValue and formats the result. For example, 75.5 gives
        /// "01:15.50" and 3725 gives "01:02:05.00"; from exactly 3600 on the hours are shown.
        /// </summary>
        private string GetSecondsToString(double value)
        {
            DateTime date = new DateTime();
            date = date.AddSeconds(value);
            // The day part is never shown, so 90000 seconds wraps to "01:00:00.00". A negative
            // value throws ArgumentOutOfRangeException because the result would fall before
            // DateTime.MinValue.
            if (value >= 3600)
                return date.ToString("HH:mm:ss.ff");
            else
                return date.ToString("mm:ss.ff");
        }

        private void CurrentTrack_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (_PositionOptions.ElapsedLabel.CheckAccess() == true)
            {
                // Property names are dotted paths compared exactly; any other name is ignored.
                if (e.PropertyName == "BassInfo.Bitmap")
                {
                    _PositionOptions.WaveFormControl.BitmapOfTrack = _TrackInfoCache.Value.BassInfoInstance.Bitmap;
                }
                else if (e.PropertyName == "BassInfo.SongInfo.CueIn.InSeconds")
                {
                    _PositionOptions.WaveFormControl.CueInInSeconds = _TrackInfoCache.Value.BassInfoInstance.SongInfoInstance.CueIn.InSeconds;
                    // While the track is playing, a cue-in edit only moves the marker; otherwise
                    // the new cue-in is also reported as the position.
                    if (_TrackInfoCache.Value.CurrentPlayState != PlayStates.Playing)
                        Out_ChangeElapsedSeconds(_TrackInfoCache.Value.BassInfoInstance.SongInfoInstance.CueIn.InSeconds, _TrackInfoCache.Value);
                }
                else if (e.PropertyName == "BassInfo.SongInfo.CueOut.InSeconds")
                {
                    _PositionOptions.WaveFormControl.CueOutInSeconds = _TrackInfoCache.Value.BassInfoInstance.SongInfoInstance.CueOut.InSeconds;
                }
            }
            else
                _PositionOptions.ElapsedLabel.Dispatcher.Invoke(new Action<object, PropertyChangedEventArgs>(CurrentTrack_PropertyChanged), new object[] { sender, e });
        }
    }
}
