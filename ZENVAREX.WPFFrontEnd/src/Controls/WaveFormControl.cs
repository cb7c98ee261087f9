namespace ZENVAREX.WPFFrontEnd.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Shapes;
    using ZENVAREX.Contracts.Interfaces;

    /// <summary>
    /// Shows the waveform bitmap of a track, shades the elapsed part and marks the cue-in and
    /// cue-out points over the track's length. A click moves the elapsed position to the clicked
    /// point and reports it.
    /// </summary>
    public class WaveFormControl : Grid, IWaveFormControl
    {
        private readonly Image _Image = new Image() { Stretch = Stretch.Fill };
        private readonly Rectangle _ElapsedShade = new Rectangle() { HorizontalAlignment = HorizontalAlignment.Left, Fill = new SolidColorBrush(Color.FromArgb(96, 30, 144, 255)) };
        private readonly Rectangle _CueInMark = new Rectangle() { HorizontalAlignment = HorizontalAlignment.Left, Width = 2, Fill = Brushes.LimeGreen };
        private readonly Rectangle _CueOutMark = new Rectangle() { HorizontalAlignment = HorizontalAlignment.Left, Width = 2, Fill = Brushes.Red };

        private BitmapImage _BitmapOfTrack = null;
        private double _CueInInSeconds = 0;
        private double _CueOutInSeconds = 0;
        private double _ElapsedInSeconds = 0;
        private double _LengthInSeconds = 0;

        public WaveFormControl()
        {
            // A background makes the whole area take clicks, not only the drawn parts.
            Background = Brushes.Transparent;
            MinHeight = 40;
            ClipToBounds = true;
            Children.Add(_Image);
            Children.Add(_ElapsedShade);
            Children.Add(_CueInMark);
            Children.Add(_CueOutMark);
            SizeChanged += (sender, e) => UpdateMarks();
            MouseLeftButtonDown += WaveFormControl_MouseLeftButtonDown;
            UpdateMarks();
        }

        public event Action<double> OnElapsedInSecondsChanged;

        /// <summary>
        /// An image without a source (PositionPresenter clears the view with a new, empty one)
        /// shows nothing, since drawing it would throw.
        /// </summary>
        public BitmapImage BitmapOfTrack
        {
            get { return _BitmapOfTrack; }
            set
            {
                _BitmapOfTrack = value;
                _Image.Source = (value != null && (value.UriSource != null || value.StreamSource != null)) ? value : null;
            }
        }

        public double CueInInSeconds
        {
            get { return _CueInInSeconds; }
            set { _CueInInSeconds = value; UpdateMarks(); }
        }

        /// <summary>
        /// 0 means no cue-out point, and no mark is shown.
        /// </summary>
        public double CueOutInSeconds
        {
            get { return _CueOutInSeconds; }
            set { _CueOutInSeconds = value; UpdateMarks(); }
        }

        public double ElapsedInSeconds
        {
            get { return _ElapsedInSeconds; }
            set { _ElapsedInSeconds = value; UpdateMarks(); }
        }

        /// <summary>
        /// Until a length is known, no marks are shown and clicks do nothing.
        /// </summary>
        public double LengthInSeconds
        {
            get { return _LengthInSeconds; }
            set { _LengthInSeconds = value; UpdateMarks(); }
        }

        private void WaveFormControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (_LengthInSeconds <= 0 || ActualWidth <= 0)
                return;

            double x = Math.Max(0, Math.Min(e.GetPosition(this).X, ActualWidth));
            ElapsedInSeconds = x / ActualWidth * _LengthInSeconds;
            if (OnElapsedInSecondsChanged != null)
                OnElapsedInSecondsChanged(_ElapsedInSeconds);
        }

        private void UpdateMarks()
        {
            bool known = _LengthInSeconds > 0 && ActualWidth > 0;
            _ElapsedShade.Visibility = known ? Visibility.Visible : Visibility.Hidden;
            _CueInMark.Visibility = known ? Visibility.Visible : Visibility.Hidden;
            _CueOutMark.Visibility = known && _CueOutInSeconds > 0 ? Visibility.Visible : Visibility.Hidden;
            if (!known)
                return;

            _ElapsedShade.Width = GetX(_ElapsedInSeconds);
            _CueInMark.Margin = new Thickness(GetX(_CueInInSeconds), 0, 0, 0);
            _CueOutMark.Margin = new Thickness(GetX(_CueOutInSeconds), 0, 0, 0);
        }

        /// <summary>
        /// The place of a position on the width, kept inside the control.
        /// </summary>
        private double GetX(double seconds)
        {
            double x = seconds / _LengthInSeconds * ActualWidth;
            if (double.IsNaN(x))
                return 0;
            return Math.Max(0, Math.Min(x, ActualWidth));
        }
    }
}
