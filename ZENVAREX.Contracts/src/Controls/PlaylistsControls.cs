/*
 * Carries references to two list boxes, two buttons and a grid column in one object; the
 * properties are null until assigned.
 */
using System.Windows.Controls;

namespace ZENVAREX.Contracts.Controls
{
    public class PlaylistsControls
    {
        public Button AppendToWaitListButton { get; set; }
        public ColumnDefinition GridColumnDefinition { get; set; }
        public ListBox PlaylistItemsListBox { get; set; }
        public ListBox PlaylistsListBox { get; set; }
        public Button NewPlaylistButton { get; set; }
    }
}
