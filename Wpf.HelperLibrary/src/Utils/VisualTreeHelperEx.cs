using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace Wpf.HelperLibrary.Utils
{
    /// <summary>
    /// Walks the element trees up and down.
    /// </summary>
    public static class VisualTreeHelperEx
    {
        /// <summary>
        /// The nearest ancestor of type T, or null. Goes up the visual tree and, where an element
        /// has no visual parent (not shown yet, or not a visual such as a ColumnDefinition), the
        /// logical tree.
        /// </summary>
        public static T GetParentOfT<T>(this DependencyObject child) where T : DependencyObject
        {
            DependencyObject parent = GetParent(child);
            while (parent != null && !(parent is T))
                parent = GetParent(parent);
            return parent as T;
        }

        /// <summary>
        /// The nearest ancestor of type T, or null.
        /// </summary>
        public static T GetVisualParent<T>(this DependencyObject child) where T : DependencyObject
        {
            return GetParentOfT<T>(child);
        }

        /// <summary>
        /// The first descendant of type T in the visual tree, depth first, or null.
        /// </summary>
        public static T GetVisualChild<T>(DependencyObject parent) where T : DependencyObject
        {
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                T found = child as T ?? GetVisualChild<T>(child);
                if (found != null)
                    return found;
            }
            return null;
        }

        private static DependencyObject GetParent(DependencyObject child)
        {
            DependencyObject parent = null;
            if (child is Visual || child is Visual3D)
                parent = VisualTreeHelper.GetParent(child);
            return parent ?? LogicalTreeHelper.GetParent(child);
        }
    }
}
