/*
 * Groups the waitlist area's WPF pieces, namely its grid column, the list view and that list's
 * duration column, as settable references with no behaviour of their own.
 */
using System.Windows.Controls;

namespace ZENVAREX.Contracts.Controls {
    public class WaitlistControls {

        #region GridColumnDefinition member

        public ColumnDefinition GridColumnDefinition { get; set; }

        #endregion
        #region DurationGridViewColumn member

        public GridViewColumn DurationGridViewColumn { get; set; }

        #endregion
        #region WaitlistItemsListView member

        public ListView WaitlistItemsListView { get; set; }

        #endregion
    }
}
