/*
 * Draws a two-unit black line along the top or bottom edge of an element to mark where a dragged
 * tree node would be inserted. Each instance adds itself to the given adorner layer when it is
 * built. Show asks the layer to re-render it for the adorned element and makes it visible. Hide
 * only collapses it and does not take it out of the layer.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace ScanMasterDesigner.Framework.Wpf.TreeViewHelper
{
    internal class InsertionAdorner : Adorner
    {
        private AdornerLayer adornerLayer;
        private bool isAboveElement;
        public InsertionAdorner(UIElement adornedElement, AdornerLayer adornerLayer)
            : base(adornedElement)
        {
            this.adornerLayer = adornerLayer;
            this.adornerLayer.Add(this);
        }
        public bool IsAboveElement
        {
            get
            {
                return this.isAboveElement;
            }
            set
            {
                this.isAboveElement = value;
            }
        }
        internal void Show()
        {
            this.adornerLayer.Update(base.AdornedElement);
            base.Visibility = Visibility.Visible;
        }
        public void Hide()
        {
            base.Visibility = Visibility.Collapsed;
        }
        protected override void OnRender(DrawingContext drawingContext)
        {
            // The rectangle starts at the adorned element's own origin and uses its desired size,
            // so the line spans the element's full measured width.
            Rect rect = new Rect(base.AdornedElement.DesiredSize);
            System.Windows.Media.Pen pen = new System.Windows.Media.Pen(new SolidColorBrush(Colors.Black), 2.0);
            if (this.IsAboveElement)
            {
                drawingContext.DrawLine(pen, rect.TopLeft, rect.TopRight);
                return;
            }
            drawingContext.DrawLine(pen, rect.BottomLeft, rect.BottomRight);
        }
    }
}
