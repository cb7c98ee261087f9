/*
 * Writes left and right peak volumes into two progress bars bound by Options. In_PeakInfo can be
 * called from any thread: the left bar's thread check decides for both bars, and calls from other
 * threads are re-sent through its dispatcher.
 */
using System.Windows.Controls;
using ZENVAREX.Contracts.Controls;

namespace ZENVAREX.BackEnd.Presenters
{
    public class PeakLevelPresenter
    {
        #region fields
        private ProgressBar _LeftPeakLevelProgressBar;
        private ProgressBar _RightPeakLevelProgressBar;
        #endregion  // fields

        #region Options
        public void Options(PeakLevelOptions options)
        {
            _LeftPeakLevelProgressBar = options.LeftProgressBar;
            _RightPeakLevelProgressBar = options.RightProgressBar;
        }
        #endregion  // Options

        #region In_PeakInfo
        public void In_PeakInfo(int leftPeakVolume, int rightPeakVolume)
        {
            if (_LeftPeakLevelProgressBar.CheckAccess())
            {
                _LeftPeakLevelProgressBar.Value = leftPeakVolume;
                _RightPeakLevelProgressBar.Value = rightPeakVolume;
            }
            else
            {
                // Dispatcher.Invoke is synchronous, so the calling thread waits until the UI
                // thread has set both values.
                _LeftPeakLevelProgressBar.Dispatcher.Invoke(new System.Action<int, int>(In_PeakInfo), leftPeakVolume, rightPeakVolume);
            }

        }
        #endregion  // In_PeakInfo
    }
}
