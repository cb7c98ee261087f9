using System.Windows.Controls;
using System.Windows.Input;

namespace Wpf.HelperLibrary.Utils
{
    /// <summary>
    /// Finds the list view row, and its item, under the mouse (a ListView is a ListBox).
    /// </summary>
    public static class ListViewEx
    {
        public static ListViewItem GetCurrentListViewItemUnderMouse(ListView listView, ListBoxEx.GetPositionDelegate getPosition)
        {
            return ListBoxEx.GetCurrentListBoxItemUnderMouse(listView, getPosition) as ListViewItem;
        }

        public static T GetCurrentItemUnderMouse<T>(ListView listView, ListBoxEx.GetPositionDelegate getPosition)
        {
            return ListBoxEx.GetCurrentItemUnderMouse<T>(listView, getPosition);
        }

        public static T GetClickedListViewItem<T>(ListView listView, MouseButtonEventArgs e)
        {
            return ListBoxEx.GetClickedListBoxItem<T>(listView, e);
        }
    }
}
