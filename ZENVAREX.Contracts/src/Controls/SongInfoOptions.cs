/*
 * Holds a WPF label and text box in one object; properties store or return their fields as given,
 * with no checks or change events.
 */
using System.Windows.Controls;

namespace ZENVAREX.Contracts.Controls
{
    public class SongInfoOptions
    {
        #region Private label fields

        private Label _qualityLabel;

        private TextBox _songInfoTextBox;

        #endregion Private label fields

        #region Public properties

        /// <summary>
        /// A null value is accepted and stored as is.
        /// </summary>
        public TextBox SongInfoTextBox
        {
            get { return _songInfoTextBox; }
            set
            {
                _songInfoTextBox = value;
            }
        }

        public Label QualityLabel
        {
            get { return _qualityLabel; }
            set
            {
                _qualityLabel = value;
            }
        }
        #endregion Public properties
    }
}
