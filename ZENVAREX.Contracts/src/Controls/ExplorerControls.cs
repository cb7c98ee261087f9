/*
 * Holds references to WPF controls (three buttons, a column definition, a filter text box, a list
 * view and a tree view) in one object; it creates none, so each property stays null until
 * assigned.
 */
namespace ZENVAREX.Contracts.Controls
{
    using System.Windows.Controls;

    public class ExplorerControls
    {
        public Button AppendToWaitListButton { get; set; }
        public Button DirectoryUpButton { get; set; }
        public ColumnDefinition ExplorerGridColumnDefinition { get; set; }
        public TextBox FilterTextBox { get; set; }
        public ListView FileSystemItemsListView { get; set; }
        public TreeView FoldersTreeView { get; set; }
        public Button RefreshButton { get; set; }
    }
}
