/*
 * Draws a drop-position marker along the top edge of a ListBoxItem: a gray horizontal line with a
 * filled triangle at each end pointing inward. The static constructor builds the pen and the
 * triangle once and freezes them, and every instance shares them. Each instance adds itself to the
 * given AdornerLayer when constructed and leaves the layer only through Detach.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Wpf.HelperLibrary.Adorners
{
    public class ListBoxInsertionAdorner : Adorner
    {
        private readonly ListBoxItem _CurrentListBoxItem;
        private readonly AdornerLayer _AdornerLayer;

        private static readonly Pen _Pen;
        /// <summary>
        /// The triangle has its base on x = 0, from y = -5 to 5, and its tip at (5, 0), so
        /// unrotated it points right. Its segments are unstroked because only the fill is drawn.
        /// </summary>
        private static readonly PathGeometry _Triangle;

        static ListBoxInsertionAdorner()
        {
            _Pen = new Pen
            {
                Brush = Brushes.Gray,
                Thickness = 2
            };
            _Pen.Freeze();

            var seg1 = new LineSegment(new Point(0, -5), false);
            seg1.Freeze();
            var seg2 = new LineSegment(new Point(0, 5), false);
            seg2.Freeze();
            var figure = new PathFigure { StartPoint = new Point(5, 0) };
            figure.Segments.Add(seg1);
            figure.Segments.Add(seg2);
            figure.Freeze();
            _Triangle = new PathGeometry();
            _Triangle.Figures.Add(figure);
            _Triangle.Freeze();
        }

        public ListBoxInsertionAdorner(ListBoxItem currentListBoxItem, AdornerLayer adornerLayer) : base(currentListBoxItem)
        {
            _CurrentListBoxItem = currentListBoxItem;
            _AdornerLayer = adornerLayer;
            _AdornerLayer.Add(this);
            // Keeps the marker out of hit testing, so drag and mouse events still reach the list
            // item beneath it.
            IsHitTestVisible = false;
        }

        public ListBoxItem CurrentListBoxItem
        {
            get { return _CurrentListBoxItem; }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            var start = new Point();
            var end = new Point { X = AdornedElement.RenderSize.Width };
            //render double arrows ( >-----< )
            drawingContext.DrawLine(_Pen, start, end);
            DrawTriangle(drawingContext, start, 0);
            // A 180 degree turn moves the tip to (-5, 0), so the right-hand triangle points back
            // along the line, giving the >----< shape.
            DrawTriangle(drawingContext, end, 180);
        }

        private void DrawTriangle(DrawingContext drawingContext, Point origin, double angle)
        {
            drawingContext.PushTransform(new TranslateTransform(origin.X, origin.Y));
            drawingContext.PushTransform(new RotateTransform(angle));

            drawingContext.DrawGeometry(_Pen.Brush, null, _Triangle);

            drawingContext.Pop();
            // Two pops match the two pushes. Leaving either in place would shift or rotate
            // whatever is drawn afterwards.
            drawingContext.Pop();
        }

        public void Detach()
        {
            _AdornerLayer.Remove(this);
        }
    }
}
