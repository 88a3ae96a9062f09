/*
 * Lets the user drag out a rectangle on a canvas by picking two corner points, then opens a
 * text-editing dialog sized to that rectangle and, when it is accepted, adds and selects a new
 * text shape placed at the rectangle's minimum-X, maximum-Y corner. Initialize pushes a
 * point-getting action whose completion runs OnFirstCornerAcquired, which pushes a second one
 * whose completion runs OnSecondCornerAcquired. The private InsertState field is shared by these
 * handlers, Draw and Terminate, and decides which stage is live. Draw previews the rectangle while
 * the second corner is being picked, and Escape or Terminate ends whichever stage is active.
 */
using System;
using System.Windows.Forms;
using Ixtador.Forms.Cad;
using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Factory;
using A;

namespace ScanMasterDesigner.Actions.GraphAction
{
    /// <summary>
    /// Drives the two-corner, then dialog, sequence on behalf of an IActionReceiver and reports the
    /// end through ActionCompleted.
    /// </summary>
    internal class CustomTextInsertingAction : IAction
    {
        private IActionReceiver actionReceiver;
        /// <summary>
        /// Holds whichever point-getting action is current; it is replaced by a fresh one after the
        /// first corner, so later reads of AcquiredPoint refer to the second corner.
        /// </summary>
        private PointGettingAction pointGettingAction;
        private IxtadorPoint firstCorner;
        private InsertState state;
        /// <summary>
        /// Only assigned once the second corner arrives; Terminate touches it only in the
        /// EditingText state.
        /// </summary>
        private ITextEditingDialog textDialog;
        /// <summary>
        /// Backing delegate for the ActionCompleted event, updated by the compare-exchange loops in
        /// its accessors.
        /// </summary>
        private EventHandler<ActionResultEventArgs> actionCompleted;

        /// <summary>
        /// All setup happens in Initialize, which must run before any other member because they
        /// dereference actionReceiver.
        /// </summary>
        public CustomTextInsertingAction()
        {
        }

        private void OnSecondCornerAcquired(object sender, ActionResultEventArgs args)
        {
            float left = 0f;
            float top = 0f;
            float right = 0f;
            float bottom = 0f;
            // Declared outside the try block so the catch block can pass them to QPK.E even when
            // the failure happens before they are set.
            ActionToken token = null;
            IxtadorText text = null;
            try
            {
                // The finished point action is removed whether or not it was terminated; when it
                // reports termination no dialog or shape is made and this handler raises nothing.
                this.actionReceiver.RemoveAction(this.pointGettingAction);
                if (!args.TerminationOccurred)
                {
                    this.textDialog = (ITextEditingDialog)this.actionReceiver.CanvasDialogFactory.CreateDialog(CanvasDialogType.TextEditingDialog);
                    // Min and max order the two corners whatever direction the user dragged: first
                    // corner (50, 20) and second (10, 80) give left 10, top 20, right 50, bottom
                    // 80, so the dialog gets width 40 and height 60, never a negative size.
                    left = Math.Min(this.firstCorner.X, this.pointGettingAction.AcquiredPoint.X);
                    top = Math.Min(this.firstCorner.Y, this.pointGettingAction.AcquiredPoint.Y);
                    right = Math.Max(this.firstCorner.X, this.pointGettingAction.AcquiredPoint.X);
                    bottom = Math.Max(this.firstCorner.Y, this.pointGettingAction.AcquiredPoint.Y);
                    this.textDialog.Initialize(this.actionReceiver);
                    this.textDialog.SetWidthAndHeight(right - left, bottom - top);
                    // The state is set before the modal dialog is shown so that a Terminate call
                    // while it is open takes the CloseForm path.
                    this.state = InsertState.EditingText;
                    if (this.textDialog.ShowFormModal() == GEK.A)
                    {
                        this.state = InsertState.Idle;
                        // The token is issued before the shape is created and returned after it is
                        // added and selected, bracketing those changes for the undo/redo stack.
                        token = this.actionReceiver.UndoRedoStack.IssueNewToken(this.actionReceiver.CanvasId, EMJ.UndoRedoToken_CustomTextInsertingAction_TextInsert);
                        VEK textSource = (VEK)this.textDialog;
                        text = (IxtadorText)ShapeFactory.CreateShape(IxtadorShapeType.IxtadorText);
                        // The text is anchored at (left, bottom), the corner with the smallest X
                        // and largest Y.
                        text.SetLocation(new IxtadorPoint(left, bottom));
                        textSource.A(text);
                        this.actionReceiver.AddNewShapes(text);
                        this.actionReceiver.AddToSelectedShapes(text);
                        this.actionReceiver.InvalidateView(InvalidateViewLevels.AcquiringPointsLevel);
                        this.actionReceiver.UndoRedoStack.ReturnToken(token);
                        if (this.actionCompleted != null)
                        {
                            // The normal finish is raised with the parameterless
                            // ActionResultEventArgs, unlike the arguments Terminate uses.
                            this.actionCompleted(this, new ActionResultEventArgs());
                        }
                    }
                    else
                    {
                        // When the dialog is not accepted, ActionCompleted is raised without the
                        // termination flag, only while the state is still EditingText.
                        if (this.state == InsertState.EditingText)
                        {
                            this.state = InsertState.Idle;
                            if (this.actionCompleted != null)
                            {
                                this.actionCompleted(this, new ActionResultEventArgs());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Passes the handler's inputs and locals to QPK.E, then rethrows with the original
                // stack trace kept.
                QPK.E(ex, (object)this, sender, (object)args, (object)left, (object)top, (object)right, (object)bottom, (object)token, (object)text);
                throw;
            }
        }
        private void OnFirstCornerAcquired(object sender, ActionResultEventArgs args)
        {
            try
            {
                this.actionReceiver.RemoveAction(this.pointGettingAction);
                if (!args.TerminationOccurred)
                {
                    // Cloned so the stored corner is a separate object from the point held by the
                    // action that is about to be replaced.
                    this.firstCorner = this.pointGettingAction.AcquiredPoint.Clone();
                    this.pointGettingAction = this.actionReceiver.CreatePointGettingAction();
                    this.state = InsertState.AcquiringSecondCorner;
                    this.pointGettingAction.Tooltip = MJJ.CustomTextInsertingAction_SecondCornerPoint;
                    // The handler is attached before the new action is pushed and initialized, in
                    // the same order Initialize uses for the first corner.
                    this.pointGettingAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.OnSecondCornerAcquired);
                    this.actionReceiver.PushAction(this.pointGettingAction);
                    this.pointGettingAction.Initialize(this.actionReceiver);
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, sender, (object)args);
                throw;
            }
        }
        /// <summary>
        /// Both accessors use a lock-free loop: if another thread changes the field between the
        /// read and CompareExchange, the returned value differs from previous and the combine or
        /// remove is retried against the newer list.
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted
        {
            add
            {
                EventHandler<ActionResultEventArgs> current = null;
                EventHandler<ActionResultEventArgs> previous = null;
                EventHandler<ActionResultEventArgs> combined = null;
                try
                {
                    current = this.actionCompleted;
                    do
                    {
                        previous = current;
                        // Delegate.Combine with a null previous simply yields value, so the first
                        // subscriber needs no special case.
                        combined = (EventHandler<ActionResultEventArgs>)Delegate.Combine(previous, value);
                        current = System.Threading.Interlocked.CompareExchange<EventHandler<ActionResultEventArgs>>(ref this.actionCompleted, combined, previous);

                    } while (current != previous);
                }
                catch (Exception ex)
                {
                    QPK.C(ex, (object)this, (object)value, (object)current, (object)previous, (object)combined);
                    throw;
                }
            }
            remove
            {
                EventHandler<ActionResultEventArgs> current = null;
                EventHandler<ActionResultEventArgs> previous = null;
                EventHandler<ActionResultEventArgs> remaining = null;
                try
                {
                    current = this.actionCompleted;
                    do
                    {
                        previous = current;
                        // Removing a handler that is not subscribed leaves the list unchanged, so
                        // the exchange still succeeds.
                        remaining = (EventHandler<ActionResultEventArgs>)Delegate.Remove(previous, value);
                        current = System.Threading.Interlocked.CompareExchange<EventHandler<ActionResultEventArgs>>(ref this.actionCompleted, remaining, previous);
                    }
                    while (current != previous);
                }
                catch (Exception ex)
                {
                    QPK.C(ex, (object)this, (object)value, (object)current, (object)previous, (object)remaining);
                    throw;
                }
            }
        }
        /// <summary>
        /// This action contributes no context-menu entries.
        /// </summary>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        /// <summary>
        /// Only draws while the second corner is being picked, using the live AcquiredPoint of the
        /// current point action as the moving corner; in all other states nothing is drawn.
        /// </summary>
        public void Draw(IShapeDraw graphics)
        {
            float left = 0f;
            float top = 0f;
            float right = 0f;
            float bottom = 0f;
            try
            {
                if (this.state == InsertState.AcquiringSecondCorner)
                {
                    graphics.SetDrawingColor(this.actionReceiver.Environment.InsertingShapeColor);
                    left = Math.Min(this.firstCorner.X, this.pointGettingAction.AcquiredPoint.X);
                    top = Math.Min(this.firstCorner.Y, this.pointGettingAction.AcquiredPoint.Y);
                    right = Math.Max(this.firstCorner.X, this.pointGettingAction.AcquiredPoint.X);
                    bottom = Math.Max(this.firstCorner.Y, this.pointGettingAction.AcquiredPoint.Y);
                    // The rectangle is passed as two corners (left, top, right, bottom), not as a
                    // size.
                    graphics.DrawRectangle(left, top, right, bottom);
                }
            }
            catch (Exception ex)
            {
                QPK.F(ex, (object)this, (object)graphics, (object)left, (object)top, (object)right, (object)bottom);
                throw;
            }
        }
        /// <summary>
        /// Starts the sequence by pushing the first-corner point action; the field is assigned
        /// before the handler is attached, because OnFirstCornerAcquired reads it.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver)
        {
            try
            {
                this.actionReceiver = actReceiver;
                this.pointGettingAction = this.actionReceiver.CreatePointGettingAction();
                this.state = InsertState.AcquiringFirstCorner;
                this.pointGettingAction.Tooltip = MJJ.CustomTextInsertingAction_FirstCornerPoint;
                this.pointGettingAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.OnFirstCornerAcquired);
                this.actionReceiver.PushAction(this.pointGettingAction);
                this.pointGettingAction.Initialize(this.actionReceiver);
            }
            catch (Exception ex)
            {
                QPK.D(ex, (object)this, (object)actReceiver);
                throw;
            }
        }

        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            try
            {
                // Escape cancels from any stage through Terminate; other keys are ignored.
                if (keyEventArgs.KeyCode == Keys.Escape)
                {
                    this.Terminate();
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, keyEventArgs);
                throw;
            }
        }
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            try
            {
                // Right-button presses are only marked handled here and otherwise do nothing.
                if (mouseEventArgs.Button == MouseButtons.Right)
                {
                    mouseEventArgs.Handled = true;
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, (object)this, (object)mouseEventArgs);
                throw;
            }
        }
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            try
            {
                // Every mouse move invalidates the view so Draw can redraw the preview rectangle
                // under the pointer.
                this.actionReceiver.InvalidateView(InvalidateViewLevels.AcquiringPointsLevel);
                mouseEventArgs.Handled = true;
            }
            catch (Exception ex)
            {
                QPK.D(ex, (object)this, (object)mouseEventArgs);
                throw;
            }
        }

        /// <summary>
        /// Mirrors MouseDown, marking right-button releases as handled.
        /// </summary>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            try
            {
                if (mouseEventArgs.Button == MouseButtons.Right)
                {
                    mouseEventArgs.Handled = true;
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, (object)this, (object)mouseEventArgs);
                throw;
            }
        }
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public void Terminate()
        {
            try
            {
                // Stops the stage that is live: an active point action is terminated, or an open
                // dialog is closed.
                if (this.state == InsertState.AcquiringFirstCorner || this.state == InsertState.AcquiringSecondCorner)
                {
                    this.pointGettingAction.Terminate();
                }
                if (this.state == InsertState.EditingText)
                {
                    this.textDialog.CloseForm();
                }
                // Setting Idle before raising means that if CloseForm ends the modal dialog with a
                // result other than GEK.A, the else branch in OnSecondCornerAcquired sees Idle and
                // does not raise ActionCompleted again.
                this.state = InsertState.Idle;
                if (this.actionCompleted != null)
                {
                    // Raised on every call, even when the state was already Idle, using
                    // ActionResultEventArgs(true, false) rather than the parameterless form used
                    // on a normal finish.
                    this.actionCompleted(this, new ActionResultEventArgs(true, false));
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }
        /// <summary>
        /// Stages move from AcquiringFirstCorner to AcquiringSecondCorner to EditingText, then
        /// Idle; Terminate sets Idle from any of them.
        /// </summary>
        private enum InsertState
        {
            AcquiringFirstCorner = 0,
            AcquiringSecondCorner = 1,
            Idle = 2,
            EditingText = 3
        }
    }
}
