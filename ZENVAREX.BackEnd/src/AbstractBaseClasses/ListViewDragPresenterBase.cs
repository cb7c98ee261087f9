using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;

using ZENVAREX.BackEnd.Adorners;

using Wpf.HelperLibrary.Utils;

namespace ZENVAREX.BackEnd.AbstractBaseClasses
{
   /// <summary>
   /// Lets users drag the selected items of a list view; derived classes supply the text shown
   /// while dragging.
   /// </summary>
   public abstract class ListViewDragPresenterBase<T>
   {
      #region member fields
      bool _IsDragging = false;
      Window _TopWindow;
      DragAdorner _DragAdorner = null;
      ListView _ListView;
      Point _StartPoint;
      #endregion

      /// <summary>
      /// Derived classes must implement this abstract method to convert a list of items
      /// into a list of text strings.
      /// </summary>
      /// <param name="selectedItems"></param>
      /// <returns></returns>
      protected abstract List<string> GetDragTexts(List<T> selectedItems);


      /// <summary>
      /// The only public method to call.
      /// </summary>
      /// <param name="listView"></param>
   public void Options(ListView listView)
      {
         // Must be called after the list view is in a window, as the window is looked up here.
         _ListView = listView;
         _ListView.PreviewMouseLeftButtonDown += FileListView_PreviewMouseLeftButtonDown;
         _ListView.PreviewMouseMove += FileListView_PreviewMouseMove;
         _ListView.AllowDrop = true;

         _TopWindow = VisualTreeHelperEx.GetVisualParent<Window>(_ListView);
         _TopWindow.Drop += TopWindow_Drop;
      }
      private void TopWindow_Drop(object sender, DragEventArgs e)
      {
         if (_DragAdorner != null)
         {
            _DragAdorner.Detach();
            _DragAdorner = null;
         }
      }
      private void FileListView_PreviewMouseMove(object sender, MouseEventArgs e)
      {
         // The flag stops a new drag from starting while DoDragDrop is still running.
         if (e.LeftButton == MouseButtonState.Pressed && _IsDragging == false)
         {
            Point point = e.GetPosition(null);

            if (Math.Abs(point.X - _StartPoint.X) > SystemParameters.MinimumHorizontalDragDistance ||
               Math.Abs(point.Y - _StartPoint.Y) > SystemParameters.MinimumVerticalDragDistance)
            {
               // No drag starts with nothing selected.
               if (_ListView.SelectedItems.Count > 0)
               {
                  UIElement elementUnderMouse = e.MouseDevice.DirectlyOver as UIElement;
                  Type elementType = elementUnderMouse.GetType();

                  // Only presses on these element types start a drag, so other controls inside a
                  // row keep their mouse input.
                  if (elementType == typeof(TextBlock) || elementType == typeof(Rectangle) || elementType == typeof(Border))
                  {
                     List<T> selectedItems = new List<T>();
                     foreach (object item in _ListView.SelectedItems)
                     {
                        // Items that are not of type T are left out instead of stopping the drag.
                        if (item is T) selectedItems.Add((T)item);
                     }

                     _IsDragging = true;
                     // An old adorner left from an earlier drag is removed first so two are never
                     // shown.
                     if (_DragAdorner != null)
                     {
                        _DragAdorner.Detach();
                        _DragAdorner = null;
                     }

                     Grid sourceView = VisualTreeHelperEx.GetVisualChild<Grid>(_TopWindow);
                     _DragAdorner = new DragAdorner(sourceView, this.GetDragTexts(selectedItems));
                     // The data format name is the full type name of T, so drop targets must ask
                     // for that same name.
                     DataObject data = new DataObject(typeof(T).ToString(), selectedItems);
                     // DoDragDrop blocks until the drop ends, so the flag is cleared only after
                     // it.
                     DragDrop.DoDragDrop(_ListView, data, DragDropEffects.Move);
                     _IsDragging = false;
                     // A cancelled drag, or a drop outside the window or one a target handled,
                     // raises no drop on the window, so the label is taken off here.
                     if (_DragAdorner != null)
                     {
                        _DragAdorner.Detach();
                        _DragAdorner = null;
                     }


                  } // if (elementType == typeof(TextBlock) || elementType == typeof(Rectangle) || elementType == typeof(Border))
               } // if (_ListView.SelectedItems.Count > 0)
            } // if (Math.Abs(point.X - _StartPoint.X) > ...
         } // if (e.LeftButton == MouseButtonState.Pressed)
      }

      /// <summary>
      /// The press point is stored so a later move can tell a drag from a click.
      /// </summary>
      private void FileListView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
      {
         _StartPoint = e.GetPosition(null);
      }
   }
}
