/*
 * Turns a ListView into a drop target. While dragging, a ListViewInsertionAdorner marks the row
 * under the cursor; on drop, DefaultOutputPin subscribers get the dropped data and the item under
 * the cursor. Options has to run before any drag, since it stores the list view, enables AllowDrop
 * and attaches the handlers. All four handlers work through one adorner field: DragEnter creates
 * it, DragOver replaces or repaints it, and DragLeave and Drop detach it and clear it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Wpf.HelperLibrary.Adorners;
using Wpf.HelperLibrary.Utils;

namespace Wpf.HelperLibrary.Handlers
{
    public class ListViewDropHandler
    {
        #region Private
        private ListView _DropListView;
        private ListViewInsertionAdorner _InsertionAdorner;

        /// <summary>
        /// Target of the DefaultOutputPin accessors. Its first argument is the dropped data and its
        /// second is the item under the mouse.
        /// </summary>
        private Action<object, object> _Output;
        private System.Windows.Documents.AdornerLayer _AdornerLayer = null;
        #endregion

        #region Public Events

        public event Action<object, object> DefaultOutputPin
        {
            add { _Output += value; }
            remove { _Output -= value; }
        }

        #endregion

        #region Public Methods

        public void Options(ListView listView)
        {
            _DropListView = listView;
            _DropListView.AllowDrop = true;
            _DropListView.Drop += ListView_Drop;
            _DropListView.DragEnter += ListView_DragEnter;
            _DropListView.DragOver += ListView_DragOver;
            _DropListView.DragLeave += ListView_DragLeave;
        }
        #endregion

        #region DragEvents
        private void ListView_DragEnter(object sender, DragEventArgs e)
        {
            // Drags whose data lists no formats leave the marker untouched.
            if (e.Data.GetFormats().Length != 0)
            {
                if (_InsertionAdorner != null)
                {
                    // Detaches any marker that a previous enter left behind.
                    _InsertionAdorner.Detach();
                }

                var item = ListViewEx.GetCurrentListViewItemUnderMouse(_DropListView, e.GetPosition);

                if (item != null)
                {
                    var parentElement = item.GetVisualParent<FrameworkElement>();

                    // The adorner layer is found from the row's visual parent. The constructor of
                    // the new adorner adds it to that layer.
                    _AdornerLayer = System.Windows.Documents.AdornerLayer.GetAdornerLayer(parentElement);

                    _InsertionAdorner = new ListViewInsertionAdorner(ListViewEx.GetCurrentListViewItemUnderMouse(_DropListView, e.GetPosition), _AdornerLayer);
                }
                else
                    _InsertionAdorner = null;
            }
        }

        private void ListView_DragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetFormats().Length != 0)
            {
                //get Item under mouse
                var item = ListViewEx.GetCurrentListViewItemUnderMouse(_DropListView, e.GetPosition);

                // A replacement is made only when an adorner already exists. A drag that entered
                // over empty space shows no marker until another DragEnter that lands on a row.
                if (_InsertionAdorner != null && item != _InsertionAdorner.CurrentListViewItem)
                {
                    //detach
                    _InsertionAdorner.Detach();

                    if (item != null)
                    {
                        var parentElement = item.GetVisualParent<FrameworkElement>();
                        _AdornerLayer = System.Windows.Documents.AdornerLayer.GetAdornerLayer(parentElement);
                        _InsertionAdorner = new ListViewInsertionAdorner(item, _AdornerLayer);
                    }
                }

                else if (_InsertionAdorner != null && item == _InsertionAdorner.CurrentListViewItem)
                {
                    //refresh
                    _InsertionAdorner.InvalidateVisual();
                }
            }
        }

        private void ListView_DragLeave(object sender, DragEventArgs e)
        {
            if (_InsertionAdorner != null)
            {
                _InsertionAdorner.Detach();
                _InsertionAdorner = null;
            }
        }

        private void ListView_Drop(object sender, DragEventArgs e)
        {
            var formats = e.Data.GetFormats();

            // Detaching happens before the format check, so an empty drop still clears the marker.
            if (_InsertionAdorner != null)
            {
                _InsertionAdorner.Detach();
                _InsertionAdorner = null;
            }

            if (formats.Length == 0) return;

            // Only the first available format is read.
            var format = formats[0];
            var droppedData = e.Data.GetData(format);

            var itemUnderMouse = ListViewEx.GetCurrentItemUnderMouse<object>(_DropListView, e.GetPosition);

            // The callback runs only when at least one handler is subscribed.
            if (_Output != null) _Output(droppedData, itemUnderMouse);

            if (_InsertionAdorner != null)
            {
                _InsertionAdorner.Detach();
                _InsertionAdorner = null;
            }
        }
        #endregion
    }
}
