/*
 * Shows the current track's album, artist and title in a text box and its sample rate and bit rate
 * in a label, and scrolls the text like a marquee when it is wider than the box. Controls must be
 * called first: it stores the controls and starts a 500 ms timer. In_TrackInfoCache then hooks
 * track changes, and that handler rewrites both controls and starts or stops the timer. Both
 * handlers do their work on the text box's dispatcher thread.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ZENVAREX.Contracts.Controls;
using System.Timers;
using ZENVAREX.BackEnd.Caches;
using ZENVAREX.Contracts.DataTypes;
using System.Windows;
using System.Windows.Media;

namespace ZENVAREX.BackEnd.Presenters
{
    public class SongInfoPresenter
    {
        private Timer _SongInfoTextBoxTimer;
        private SongInfoOptions _SongInfoControls;

        public void Controls(SongInfoOptions songInfoControls)
        {
            _SongInfoControls = songInfoControls;
            // The timer starts at once, before any track is known, and the first track change
            // decides whether it keeps running.
            _SongInfoTextBoxTimer = new Timer(500);
            _SongInfoTextBoxTimer.Elapsed += SongInfoTextBoxTimer_Elapsed;
            _SongInfoTextBoxTimer.Start();
        }

        private void SongInfoTextBoxTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Timer ticks arrive off the UI thread, so the method re-enters itself through
            // Dispatcher.Invoke, which blocks until the UI thread has run it.
            if (_SongInfoControls.SongInfoTextBox.CheckAccess())
            {

                String songInfoString = _SongInfoControls.SongInfoTextBox.Text;
                // An empty text would make Substring(0, 1) throw, so it is left as it is.
                if (songInfoString != String.Empty)
                {
                    String firstChar = songInfoString.Substring(0, 1);
                    // Moves the first character to the end, so "abc" becomes "bca", and repeated
                    // ticks scroll the text left in a loop.
                    songInfoString = songInfoString.Remove(0, 1) + firstChar;
                    _SongInfoControls.SongInfoTextBox.Text = songInfoString;
                }
            }
            else { _SongInfoControls.SongInfoTextBox.Dispatcher.Invoke(new Action<object, ElapsedEventArgs>(SongInfoTextBoxTimer_Elapsed), sender, e); }
        }

        private void trackInfoCache_TrackInfoChanged(TrackInfo trackInfo)
        {
            if (_SongInfoControls.SongInfoTextBox.CheckAccess())
            {
                String songInfoString;
                String songQualityString;
                if (trackInfo == null)
                {
                    songInfoString = " NO SONG LOADED! ";
                    songQualityString = "- Hz / - KBit";
                }
                else
                {
                    if (!trackInfo.IsValid())
                    {
                        songInfoString = " NO SONG LOADED! ";
                        songQualityString = "- Hz / - KBit";
                    }
                    else
                    {
                        // The trailing " - " separates the title from the album once the scrolling
                        // text wraps around.
                        songInfoString = String.Format("{0} - {1} - {2} - ",
                            trackInfo.BassInfoInstance.SongInfoInstance.Album,
                            trackInfo.BassInfoInstance.SongInfoInstance.Artist,
                            trackInfo.BassInfoInstance.SongInfoInstance.Title);
                        songQualityString = String.Format("{0} Hz / {1} KBit",
                            trackInfo.BassInfoInstance.SongInfoInstance.SampleRate.ToString(),
                            trackInfo.BassInfoInstance.SongInfoInstance.BitRate.ToString());
                    }
                }
                _SongInfoControls.SongInfoTextBox.Text = songInfoString;
                _SongInfoControls.QualityLabel.Content = songQualityString;
                Typeface typeface = new Typeface(_SongInfoControls.SongInfoTextBox.FontFamily,
                    _SongInfoControls.SongInfoTextBox.FontStyle,
                    _SongInfoControls.SongInfoTextBox.FontWeight,
                    _SongInfoControls.SongInfoTextBox.FontStretch);
                FormattedText formattedText = new FormattedText(songInfoString,
                    CultureInfo.GetCultureInfo("en-us"),
                    FlowDirection.LeftToRight,
                    typeface,
                    _SongInfoControls.SongInfoTextBox.FontSize,
                    _SongInfoControls.SongInfoTextBox.Foreground);
                formattedText.TextAlignment = TextAlignment.Left;
                // Scrolls only when the measured width reaches the box width less its left and
                // right padding. For example, 300 px of text in a 250 px box with 5 px padding on
                // each side (240 px free) starts the timer, and 200 px stops it.
                if (formattedText.Width >= _SongInfoControls.SongInfoTextBox.ActualWidth - _SongInfoControls.SongInfoTextBox.Padding.Left - _SongInfoControls.SongInfoTextBox.Padding.Right)
                    _SongInfoTextBoxTimer.Start();
                else
                    _SongInfoTextBoxTimer.Stop();
            }
            else _SongInfoControls.SongInfoTextBox.Dispatcher.Invoke(new Action<TrackInfo>(trackInfoCache_TrackInfoChanged), trackInfo);
        }

        public void In_TrackInfoCache(TrackInfoCache trackInfoCache)
        {
            // Controls must already have been called when the first change fires, since the
            // handler uses the stored controls and timer.
            trackInfoCache.TrackInfoChanged += trackInfoCache_TrackInfoChanged;
        }
    }
}
