using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Ixtador.Forms.Cad.Operation
{
    using Ixtador.Framework.Shapes;

    /// <summary>
    /// Action for zoom windows.
    /// </summary>
    public class ZoomWindowAction : IAction
    {
        /// <summary>
        /// Zoom type.
        /// </summary>
        private enum ZoomWindowActionStatus
        {
            /// <summary>
            /// The start.
            /// </summary>
            Start,

            /// <summary>
            /// The dragging.
            /// </summary>
            Dragging
        }

        #region private member variables

        /// <summary>
        /// The action receiver.
        /// </summary>
        private IActionReceiver actionReceiver;

        /// <summary>
        /// The first point of window.
        /// </summary>
        private IxtadorPoint firstPoint;

        /// <summary>
        /// The second point of window.
        /// </summary>
        private IxtadorPoint secondPoint;

        /// <summary>
        /// Action status value.
        /// </summary>
        private ZoomWindowActionStatus status;

        /// <summary>
        /// The backup cursor.
        /// </summary>
        private Cursor backupCursor;
        #endregion

        /// <summary>
        /// Initializes a new instance of the ZoomWindowAction class.
        /// </summary>
        public ZoomWindowAction()
        {
            status = ZoomWindowActionStatus.Start;
            firstPoint = new IxtadorPoint();
            secondPoint = new IxtadorPoint();
        }

        /// <summary>
        /// Action completed event.
        /// </summary>
        private EventHandler<ActionResultEventArgs> actionCompleted;

        /// <summary>
        /// Action completed event.
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted
        {
            // Lock-free add: retry until no other thread has swapped the delegate between the read
            // and the CompareExchange, so a concurrent subscribe is never lost.
            add
            {
                EventHandler<ActionResultEventArgs> actionCompletedHandler = this.actionCompleted;
                EventHandler<ActionResultEventArgs> assumed;
                do
                {
                    assumed = actionCompletedHandler;
                    actionCompletedHandler = System.Threading.Interlocked.CompareExchange(ref this.actionCompleted, (EventHandler<ActionResultEventArgs>)Delegate.Combine(assumed, value), assumed);
                }
                while (actionCompletedHandler != assumed);
            }

            // Same compare-and-swap retry loop as add; Delegate.Remove returns null once the last
            // handler is removed.
            remove
            {
                EventHandler<ActionResultEventArgs> actionCompletedHandler = this.actionCompleted;
                EventHandler<ActionResultEventArgs> assumed;
                do
                {
                    assumed = actionCompletedHandler;
                    actionCompletedHandler = System.Threading.Interlocked.CompareExchange(ref this.actionCompleted, (EventHandler<ActionResultEventArgs>)Delegate.Remove(assumed, value), assumed);
                }
                while (actionCompletedHandler != assumed);
            }
        }

        #region Implement of IAction

        /// <summary>
        /// Draw elements related to this action.
        /// </summary>
        /// <param name="graphics">The Graphics.</param>
        public void Draw(IShapeDraw graphics)
        {
            // The rubber band is drawn only between the left press and the release; in Start there
            // is no valid second point yet.
            if (status == ZoomWindowActionStatus.Dragging)
            {
                // Corners are normalised so left <= right and bottom <= top whichever way the user
                // dragged, e.g. from (10,5) to (2,8) gives left 2, right 10, bottom 5, top 8.
                float left, bottom, right, top;
                if (firstPoint.X < secondPoint.X)
                {
                    left = firstPoint.X;
                    right = secondPoint.X;
                }
                else
                {
                    left = secondPoint.X;
                    right = firstPoint.X;
                }

                if (firstPoint.Y < secondPoint.Y)
                {
                    bottom = firstPoint.Y;
                    top = secondPoint.Y;
                }
                else
                {
                    bottom = secondPoint.Y;
                    top = firstPoint.Y;
                }

                graphics.DrawDashedRectangle(
                    left,
                    bottom,
                    right,
                    top,
                    this.actionReceiver.Environment.SelectionWindowBorderColorCrossesOrInsideShapes,
                    this.actionReceiver.Environment.SelectionWindowBackgroundColorCrossesOrInsideShapes);
            }
        }

        /// <summary>
        /// Set UI for the action feature. Call this while the action is being switched to.
        /// </summary>
        /// <param name="actReceiver">The action receiver.</param>
        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException(global::A.VH.A(14074));
            }
            else
            {
                // The receiver must be kept before the cursor swap, because Draw, MouseMove and
                // MouseUp all dereference it.
                this.actionReceiver = actReceiver;

                // Save the current cursor value.
                backupCursor = this.actionReceiver.CanvasCursor;

                // Replace the cursor with the cursor belonging to the instance of this class.
                this.actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            }
        }

        /// <summary>
        /// Key down event handler.
        /// </summary>
        /// <param name="keyEventArgs">The event arguments.</param>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException(global::A.VH.A(27359));
            }

            // Escape resets the state and raises ActionCompleted with the argument true; every key
            // is marked handled so the canvas does not act on it while this action is active.
            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                this.Terminate();
            }

            keyEventArgs.Handled = true;
        }

        /// <summary>
        /// Key up event handler.
        /// </summary>
        /// <param name="keyEventArgs">The event arguments.</param>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException(global::A.VH.A(27359));
            }

            keyEventArgs.Handled = true;
        }

        /// <summary>
        /// Mouse down event handler.
        /// </summary>
        /// <param name="mouseEventArgs">The event arguments.</param>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(global::A.VH.A(14097));
            }

            // Only a left press from Start begins a drag; a second press during a drag is ignored
            // and the first corner is kept.
            if (mouseEventArgs.Button == System.Windows.Forms.MouseButtons.Left && status == ZoomWindowActionStatus.Start)
            {
                status = ZoomWindowActionStatus.Dragging;
                firstPoint.Set(mouseEventArgs.X, mouseEventArgs.Y);
                mouseEventArgs.Handled = true;
            }
        }

        /// <summary>
        /// Mouse move event handler.
        /// </summary>
        /// <param name="mouseEventArgs">The event arguments.</param>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(global::A.VH.A(14097));
            }

            if (status == ZoomWindowActionStatus.Dragging)
            {
                secondPoint.Set(mouseEventArgs.X, mouseEventArgs.Y);
                // Only the action layers are redrawn while dragging, so the shapes are not
                // repainted on every mouse move.
                this.actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
            }

            // Moves are consumed even when not dragging, so the canvas underneath never handles
            // them while this action is active.
            mouseEventArgs.Handled = true;
        }

        /// <summary>
        /// Mouse up event handler.
        /// </summary>
        /// <param name="mouseEventArgs">The event arguments.</param>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(global::A.VH.A(14097));
            }

            if (status == ZoomWindowActionStatus.Dragging)
            {
                // A release of any button other than the left leaves the drag running.
                if (mouseEventArgs.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    secondPoint.Set(mouseEventArgs.X, mouseEventArgs.Y);

                    // Magnitude of X and Y.
                    float magX = Math.Abs(firstPoint.X - secondPoint.X);
                    float magY = Math.Abs(firstPoint.Y - secondPoint.Y);

                    // A zero-width or zero-height window would divide by zero in the ratio below,
                    // so the view is left unchanged, but the cursor is still restored and the
                    // action still completes.
                    if (magX != 0.0f && magY != 0.0f)
                    {
                        // The aspect ratio of the area being zoomed.
                        if (((magX / magY) > ((this.actionReceiver.ClippingRectangleRight - this.actionReceiver.ClippingRectangleLeft) / (this.actionReceiver.ClippingRectangleTop - this.actionReceiver.ClippingRectangleBottom))))
                        {
                            float centerX = (firstPoint.X + secondPoint.X) / 2;
                            float centerY = (firstPoint.Y + secondPoint.Y) / 2;
                            // Width-bound case: the zoom factor over the window width, multiplied by
                            // the current view width. For example, a zoom factor of 6, a window width
                            // of 50 and a view width of 200 give 24.
                            float viewHeight = ((this.actionReceiver.ZoomFactor / magX) * (this.actionReceiver.ClippingRectangleRight - this.actionReceiver.ClippingRectangleLeft));

                            this.actionReceiver.UpdateViewport(centerX, centerY, viewHeight);

                            this.actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                        }
                        else
                        {
                            float centerX = (firstPoint.X + secondPoint.X) / 2;
                            float centerY = (firstPoint.Y + secondPoint.Y) / 2;
                            // Height-bound case: the same formula using the window height and the
                            // current view height.
                            float viewHeight = ((this.actionReceiver.ZoomFactor / magY) * (this.actionReceiver.ClippingRectangleTop - this.actionReceiver.ClippingRectangleBottom));

                            this.actionReceiver.UpdateViewport(centerX, centerY, viewHeight);

                            this.actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                        }
                    }

                    // Restore the cursor.
                    this.actionReceiver.CanvasCursor = backupCursor;

                    // A normal finish raises ActionCompleted with default arguments, unlike
                    // Terminate, which passes true. Status is not reset here.
                    if (this.actionCompleted != null)
                    {
                        this.actionCompleted(this, new ActionResultEventArgs());
                    }
                }
            }

            mouseEventArgs.Handled = true;
        }

        /// <summary>
        /// Wheel event handler.
        /// </summary>
        /// <param name="mouseEventArgs">The event arguments.</param>
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(global::A.VH.A(14097));
            }

            mouseEventArgs.Handled = true;
        }

        /// <summary>
        /// Get the context menu items.
        /// </summary>
        /// <param name="menus">The menu item list.</param>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        /// <summary>
        /// Terminate. Call this while switching to other action.
        /// </summary>
        public void Terminate()
        {
            // Resetting to Start drops any drag in progress so that Draw stops painting the rubber
            // band.
            status = ZoomWindowActionStatus.Start;

            if (this.actionCompleted != null)
            {
                this.actionCompleted(this, new ActionResultEventArgs(true));
            }
        }
        #endregion
    }
}
