/*
 * Starts a drag-and-drop move of an element's data context when the pointer leaves the element
 * while the left button is still down. Pressing the button sets a flag, releasing it clears the
 * flag, and MouseLeave checks the flag, so a plain click never starts a drag.
 */
using System.Windows;
using System.Windows.Input;

namespace ScanMasterDesigner.Framework.Wpf.TreeViewHelper
{
    public class TreeViewDragBehavior : BehaviorBase<FrameworkElement>
    {
        private bool isMouseDown;

        public TreeViewDragBehavior()
        {
        }

        protected override void Initialize()
        {
            base.AssociatedObject.MouseLeftButtonDown += this.AssociatedObject_MouseLeftButtonDown;
            base.AssociatedObject.MouseLeftButtonUp += this.AssociatedObject_MouseLeftButtonUp;
            base.AssociatedObject.MouseLeave += this.AssociatedObject_MouseLeave;
        }

        protected override void Uninitialize()
        {
            base.AssociatedObject.MouseLeftButtonDown -= this.AssociatedObject_MouseLeftButtonDown;
            base.AssociatedObject.MouseLeftButtonUp -= this.AssociatedObject_MouseLeftButtonUp;
            base.AssociatedObject.MouseLeave -= this.AssociatedObject_MouseLeave;
        }

        private void AssociatedObject_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.isMouseDown = true;
        }

        private void AssociatedObject_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.isMouseDown = false;
        }

        private void AssociatedObject_MouseLeave(object sender, MouseEventArgs e)
        {
            if (this.isMouseDown)
            {
                DataObject dataObject = new DataObject();
                // The data context is stored with the IShapeNode type as its key, so drop targets
                // can fetch it by that type; only Move is offered.
                dataObject.SetData(typeof(IShapeNode), base.AssociatedObject.DataContext);
                DragDropEffects dragDropEffects = DragDrop.DoDragDrop(base.AssociatedObject, dataObject, DragDropEffects.Move);
            }
            // Cleared after every leave, including once the blocking DoDragDrop returns, so
            // leaving again without a new press starts no drag.
            this.isMouseDown = false;
        }
    }
}
