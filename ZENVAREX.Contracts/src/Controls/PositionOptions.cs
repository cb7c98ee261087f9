/*
 * Holds two WPF labels and an IWaveFormControl in one object; each property only stores or returns
 * its field, so each stays null until set and raises no event when it changes.
 */
using System.Windows.Controls;
using ZENVAREX.Contracts.Interfaces;

namespace ZENVAREX.Contracts.Controls
{
    public class PositionOptions
    {
        #region Private label fields

        private Label _elapsedLabel;

        private Label _remainLabel;

        private IWaveFormControl _waveFormControl;

        #endregion Private label fields

        #region Public properties

        public Label ElapsedLabel
        {
            get { return _elapsedLabel; }
            set
            {
                _elapsedLabel = value;
            }
        }

        public Label RemainLabel
        {
            get { return _remainLabel; }
            set
            {
                _remainLabel = value;
            }
        }

        /// <summary>
        /// Typed by the interface rather than by a concrete control, so any IWaveFormControl
        /// implementation can be stored here.
        /// </summary>
        public IWaveFormControl WaveFormControl
        {
            get { return _waveFormControl; }
            set
            {
                _waveFormControl = value;
            }
        }

        #endregion Public properties
    }
}
