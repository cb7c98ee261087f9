using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Wpf.HelperLibrary.Utils
{
    /// <summary>
    /// Finds the list box row, and its item, under the mouse.
    /// </summary>
    public static class ListBoxEx
    {
        /// <summary>
        /// The position of the mouse relative to an element, as MouseEventArgs.GetPosition and
        /// DragEventArgs.GetPosition give it.
        /// </summary>
        public delegate Point GetPositionDelegate(IInputElement element);

        /// <summary>
        /// The row of this list box under the mouse, or null over empty space.
        /// </summary>
        public static ListBoxItem GetCurrentListBoxItemUnderMouse(ListBox listBox, GetPositionDelegate getPosition)
        {
            HitTestResult hit = VisualTreeHelper.HitTest(listBox, getPosition(listBox));
            if (hit == null)
                return null;
            ListBoxItem item = hit.VisualHit as ListBoxItem ?? hit.VisualHit.GetParentOfT<ListBoxItem>();
            if (item == null || ItemsControl.ItemsControlFromItemContainer(item) != listBox)
                return null;
            return item;
        }

        /// <summary>
        /// The item of the row under the mouse, or the default when there is none or it is no T.
        /// </summary>
        public static T GetCurrentItemUnderMouse<T>(ListBox listBox, GetPositionDelegate getPosition)
        {
            ListBoxItem item = GetCurrentListBoxItemUnderMouse(listBox, getPosition);
            if (item == null)
                return default(T);
            object data = listBox.ItemContainerGenerator.ItemFromContainer(item);
            return data is T ? (T)data : default(T);
        }

        /// <summary>
        /// The item of the clicked row.
        /// </summary>
        public static T GetClickedListBoxItem<T>(ListBox listBox, MouseButtonEventArgs e)
        {
            return GetCurrentItemUnderMouse<T>(listBox, e.GetPosition);
        }

        /// <summary>
        /// The item of the double-clicked row of the list box that sent the event.
        /// </summary>
        public static T GetDoubleClickedItem<T>(object sender, MouseButtonEventArgs e)
        {
            ListBox listBox = sender as ListBox;
            if (listBox == null)
                return default(T);
            return GetCurrentItemUnderMouse<T>(listBox, e.GetPosition);
        }
    }
}
