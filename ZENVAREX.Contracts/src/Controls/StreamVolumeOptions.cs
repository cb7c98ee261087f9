/*
 * Keeps a WPF label and slider together; each property stores or returns its field with no checks,
 * so both are null until set.
 */
using System.Windows.Controls;

namespace ZENVAREX.Contracts.Controls
{
    public class StreamVolumeOptions
    {
        #region Private label fields

        private Label _streamVolumeLabel;

        private Slider _streamVolumeSlider;

        #endregion Private label fields

        #region Public properties

        public Label StreamVolumeLabel
        {
            get { return _streamVolumeLabel; }
            set
            {
                _streamVolumeLabel = value;
            }
        }

        /// <summary>
        /// The slider's value stays on the control itself; this class copies nothing from it.
        /// </summary>
        public Slider StreamVolumeSlider
        {
            get { return _streamVolumeSlider; }
            set
            {
                _streamVolumeSlider = value;
            }
        }

        #endregion Public properties
    }
}
