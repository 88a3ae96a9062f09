/*
 * Shows at most one insertion marker at a time in one adorner layer. Update keeps the visible
 * marker when the element and side are unchanged; otherwise it hides the old one and creates a new
 * InsertionAdorner.
 */
using System.Windows;
using System.Windows.Documents;

namespace ScanMasterDesigner.Framework.Wpf.TreeViewHelper
{
    public class TreeViewAdornerManager
    {
        private AdornerLayer adornerLayer;

        private InsertionAdorner adorner;

        /// <summary>
        /// Set by Clear, so that Update rebuilds the marker rather than treating the hidden one as
        /// a visible match.
        /// </summary>
        private bool isCleared;

        public TreeViewAdornerManager(AdornerLayer layer)
        {
            this.adornerLayer = layer;
        }

        public void Update(UIElement adornedElement, bool isAboveElement)
        {
            if (this.adorner != null && !this.isCleared)
            {
                if (this.adorner.AdornedElement == adornedElement && this.adorner.IsAboveElement == isAboveElement)
                {
                    return;
                }
            }
            this.Clear();
            this.adorner = new InsertionAdorner(adornedElement, this.adornerLayer);
            this.adorner.IsAboveElement = isAboveElement;
            this.adorner.Show();
            this.isCleared = false;
        }

        public void Clear()
        {
            if (this.adorner != null)
            {
                this.adorner.Hide();
                this.isCleared = true;
            }
        }
    }
}
