/*
 * Carries references to two list boxes, two text boxes, a button and a grid column in one object;
 * every property is null until some caller assigns it.
 */
namespace ZENVAREX.Contracts.Controls
{
    using System.Windows.Controls;

    public class HistoryControls
    {
        public Button AppendToWaitListButton { get; set; }
        public ColumnDefinition GridColumnDefinition { get; set; }
        public ListBox DateInfosListBox { get; set; }
        public TextBox DateInfoFilterTextBox { get; set; }
        public ListBox HistoryItemsListBox { get; set; }
        public TextBox HistoryItemFilterTextBox { get; set; }
    }
}
