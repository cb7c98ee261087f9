/*
 * Shows a box next to the pointer during a drag over the owner element, listing the given texts
 * with each cut to at most 50 characters. The constructor copies and shortens the texts, adds the
 * adorner to the owner's adorner layer and subscribes to the owner's DragOver. Each DragOver
 * stores a new pointer position and forces a redraw. OnRender draws a rounded box 400 wide and 20
 * high per text, with colors picked from the "Skin" setting. Detach undoes both the layer
 * registration and the subscription.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using ZENVAREX.Contracts.DataTypes;
using System.Globalization;

namespace ZENVAREX.BackEnd.Adorners
{
    public class DragAdorner : Adorner
    {
        private AdornerLayer _AdornerLayer;

        private Point _Position;

        /// <summary>
        /// Replaced in the constructor by a list of shortened copies, so the caller's list is never
        /// changed.
        /// </summary>
        private List<string> _Texts = null;

        public DragAdorner(UIElement owner, List<string> texts) : base(owner)
        {
            _Texts = new List<string>();

            foreach (string text in texts)
            {
                string shortenedText;

                // A 70-character text keeps only its first 50 characters; a 50-character text is
                // kept whole.
                if (text.Length > 50)
                    shortenedText = text.Substring(0, 50);
                else
                    shortenedText = text;

                    _Texts.Add(shortenedText);
            }

            _AdornerLayer = AdornerLayer.GetAdornerLayer(owner);
            _AdornerLayer.Add(this);
            owner.DragOver += Owner_DragOver;
        }

        public void Owner_DragOver(object sender, DragEventArgs e)
        {
            // The position is relative to the adorned element and shifted 10 right and 10 down
            // from the pointer.
            _Position = e.GetPosition(AdornedElement) + new Vector(10, 10);

            // Invalidating schedules OnRender, which redraws the box at the new position.
            this.InvalidateVisual();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // _Position starts at (0,0), so nothing is drawn before the first DragOver. The box is
            // also skipped whenever either coordinate is exactly 0.
            if (_Position.X == 0 || _Position.Y == 0)
                return;

            int count = _Texts.Count;

            string skin = AppConfig.Instance.GetValueAsString("Skin");

            SolidColorBrush backgroundBrush;
            SolidColorBrush borderBrush;
            SolidColorBrush foregroundBrush;

            if (skin == "Day")
            {
                backgroundBrush = Brushes.Gray;
                borderBrush = Brushes.Black;
                foregroundBrush = Brushes.Black;
            }
            else
            {
                backgroundBrush = Brushes.MidnightBlue;
                borderBrush = Brushes.White;
                foregroundBrush = Brushes.White;
            }

            // With 3 texts and _Position (100,50), the box spans from (100,50) to (500,110).
            drawingContext.DrawRoundedRectangle(backgroundBrush, new Pen(borderBrush, 1), new Rect(_Position, _Position + new Vector(400, 20 * count)), 2.0, 2.0);

            for (int i = 0; i < count; i++)
            {
                // Each line is drawn 12 to the right of the box's left edge and 20 below the
                // previous one. The third text in that example lands at (112,90).
                drawingContext.DrawText(new FormattedText(_Texts[i], CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface("Verdana"), 13, foregroundBrush), _Position + new Vector(12, 20 * i));

                base.OnRender(drawingContext);
            }
        }

        /// <summary>
        /// Removes the label from the layer and its DragOver subscription from the owner.
        /// </summary>
        public void Detach()
        {
            _AdornerLayer.Remove(this);
            // Unsubscribing keeps later drags over the owner from moving an adorner that has been
            // removed.
            AdornedElement.DragOver -= Owner_DragOver;
        }
    }
}
