/*
 * Pairs two WPF progress bars, left and right, in one object; each property just stores or returns
 * its field, which is null until set.
 */
using System.Windows.Controls;

namespace ZENVAREX.Contracts.Controls
{
    public class PeakLevelOptions
    {
        #region Private label fields

        private ProgressBar _leftProgressBar;

        private ProgressBar _rightProgressBar;

        #endregion Private label fields

        #region Public properties

        public ProgressBar LeftProgressBar
        {
            get { return _leftProgressBar; }
            // Setting a bar only replaces the reference held here and raises no event.
            set
            {
                _leftProgressBar = value;
            }
        }

        public ProgressBar RightProgressBar
        {
            get { return _rightProgressBar; }
            set
            {
                _rightProgressBar = value;
            }
        }

        #endregion Public properties
    }
}
