/*
 * Contract for a control that shows a track's waveform bitmap, with cue-in, cue-out, elapsed and
 * length in seconds, and that raises an event when the elapsed position changes.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
namespace ZENVAREX.Contracts.Interfaces
{
    public interface IWaveFormControl
    {
        BitmapImage BitmapOfTrack { get; set; }

        double CueInInSeconds { get; set; }

        double CueOutInSeconds { get; set; }

        double ElapsedInSeconds { get; set; }

        double LengthInSeconds { get; set; }

        Visibility Visibility { get; set; }

        event Action<double> OnElapsedInSecondsChanged;
    }
}
