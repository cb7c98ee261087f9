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
   /// Lets users drag the selected items of a list box; derived classes supply the text shown while
   /// dragging.
   /// </summary>
   public abstract class ListBoxDragPresenterBase<T>
   {
      #region member fields
      bool _IsDragging = false;
      Window _TopWindow;
      DragAdorner _DragAdorner = null;
      ListBox _ListBox;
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
      /// Attaches the drag handling to the given list box.
      /// </summary>
   /// <param name="listBox"></param>
   protected void InitializeComponent(ListBox listBox)
      {
         _ListBox = listBox;
         _ListBox.PreviewMouseLeftButtonDown += ListBox_PreviewMouseLeftButtonDown;
         _ListBox.PreviewMouseMove += ListBox_PreviewMouseMove;
         _ListBox.AllowDrop = true;

         _TopWindow = VisualTreeHelperEx.GetParentOfT<Window>(_ListBox);
         _TopWindow.Drop += TopWindow_Drop;
      }


      /// <summary>
      /// The press point is stored so a later move can tell a drag from a click.
      /// </summary>
      private void ListBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
      {
         _StartPoint = e.GetPosition(null);
      }
      private void ListBox_PreviewMouseMove(object sender, MouseEventArgs e)
      {
         // The flag stops a new drag from starting while DoDragDrop is still running.
         if (e.LeftButton == MouseButtonState.Pressed && _IsDragging == false)
         {
            Point point = e.GetPosition(null);

            if (Math.Abs(point.X - _StartPoint.X) > SystemParameters.MinimumHorizontalDragDistance ||
               Math.Abs(point.Y - _StartPoint.Y) > SystemParameters.MinimumVerticalDragDistance)
            {
               // No drag starts with nothing selected.
               if (_ListBox.SelectedItems.Count > 0)
               {
                  UIElement elementUnderMouse = e.MouseDevice.DirectlyOver as UIElement;
                  Type elementType = elementUnderMouse.GetType();

                  // Only presses on these element types start a drag, so other controls inside a
                  // row keep their mouse input.
                  if (elementType == typeof(TextBlock) || elementType == typeof(Rectangle) || elementType == typeof(Border))
                  {
                     List<T> selectedItems = new List<T>();
                     foreach (object item in _ListBox.SelectedItems)
                     {
                        // Every selected item is cast to T; an item of another type throws here.
                        selectedItems.Add((T)item);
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
                     DragDrop.DoDragDrop(_ListBox, data, DragDropEffects.Move);
                     _IsDragging = false;
                     // A cancelled drag, or a drop outside the window or one a target handled,
                     // raises no drop on the window, so the label is taken off here.
                     if (_DragAdorner != null)
                     {
                        _DragAdorner.Detach();
                        _DragAdorner = null;
                     }


                  } // if (elementType == typeof(TextBlock) || elementType == typeof(Rectangle) || elementType == typeof(Border))
               } // if (_ListBox.SelectedItems.Count > 0)
            } // if (Math.Abs(point.X - _StartPoint.X) > ...
         } // if (e.LeftButton == MouseButtonState.Pressed)
      }
      /// <summary>
      /// Removes the drag text once something is dropped anywhere in the window.
      /// </summary>
      private void TopWindow_Drop(object sender, DragEventArgs e)
      {
         if (_DragAdorner != null)
         {
            _DragAdorner.Detach();
            _DragAdorner = null;
         }
      }
   }
}
