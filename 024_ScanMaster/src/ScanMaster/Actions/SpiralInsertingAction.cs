/*
 * Inserts a spiral shape on a CAD canvas through an interactive action. Initialize shows a spiral
 * editor dialog built from the project context; on OK it pushes a point-getting action onto the
 * action receiver. OnCenterPointAcquired then either adds the spiral at once, when the dialog
 * already gave an outer radius above 0.6, or pushes a length-getting action whose result
 * OnOuterRadiusAcquired stores as the outer radius. The acquireState field ties these steps
 * together: Draw previews circles only while the outer radius is being picked, and Terminate ends
 * whichever child action the state names. Each insertion is wrapped in an undo token, the new
 * spiral is left as the selection, and ActionCompleted is raised to its subscribers.
 */
namespace ScanMaster.Actions
{
    using System;
    using System.Windows;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Windows.Input;
    using Ixtador.Framework;
    using Ixtador.Framework.Shapes;
    using Ixtador.Forms.Cad;
    using Ixtador.Framework.Factory;
    using Ixtador.Framework.UndoRedo;
    using ScanMasterDesigner.Framework.Wpf;
    using A;

    /// <summary>
    /// The action for spiral inserting
    /// </summary>
    class SpiralInsertingAction : IAction
    {
        /// <summary>
        /// Records which input the action is waiting for; Draw and Terminate branch on it to decide
        /// what to preview and which child action to end.
        /// </summary>
        private enum AcquireState
        {
            CenterPoint,
            OuterRadius,
            Completed,
            None,
        }

        // received object
        // ==========================================================
        // action receiver
        private IActionReceiver actionReceiver;

        // acquire action
        // ==========================================================
        // acquire center point
        private PointGettingAction pointGettingAction;
        // acquire outter radius
        private LengthGettingAction lengthGettingAction;
        // ==========================================================

        // what to acquire
        private AcquireState acquireState;

        // private object
        private IxtadorSpiral spiral;
        // ==========================================================
        private EventHandler<LengthValidationEventArgs> lengthValidation;

        // events
        // ==========================================================
        // terminated
        private EventHandler<ActionResultEventArgs> actionCompleted;

        // the project, whose settings the spiral dialog reads
        private IScanProjectContext context;
        #region [ Constructor ]
        /// <summary>
        /// Only stores the project context; the receiver, spiral and child actions are set later by
        /// Initialize, so Initialize must run before any other member that touches them.
        /// </summary>
        public SpiralInsertingAction(IScanProjectContext context)
        {
            this.context = context;
        }
        #endregion

        #region [ Event process methods ]
        /// <summary>
        /// Handles completion of the point-getting action pushed by Initialize; that action is
        /// removed from the receiver before args is checked, so it is removed whether or not
        /// TerminationOccurred is set.
        /// </summary>
        private void OnCenterPointAcquired(object sender, ActionResultEventArgs args)
        {
            // Declared outside the try so the catch can record whether an undo token had been
            // issued when the failure happened.
            ActionToken undoToken = null;
            try
            {
                // remove the point getting action
                actionReceiver.RemoveAction(pointGettingAction);

                // On termination nothing else happens here: no shape is added and this handler
                // raises no ActionCompleted.
                if (!args.TerminationOccurred)
                {
                    // get value
                    this.spiral.CenterPoint = this.pointGettingAction.AcquiredPoint;
                    // An outer radius above 0.6 from the spiral dialog skips the second pick; e.g.
                    // a dialog radius of 5 inserts the spiral at the clicked point at once, while
                    // 0 or 0.5 leads to the length-getting branch below.
                    if (this.spiral.OuterRadius > 0.6F)
                    {

                        // Start Undo
                        undoToken = this.actionReceiver.UndoRedoStack.IssueNewToken(this.actionReceiver.CanvasId, EMJ.UndoRedoToken_SpirelINsertingAction_SpiralInsert);

                        // add new shape
                        this.actionReceiver.AddNewShapes(this.spiral);

                        // finish undo
                        this.actionReceiver.UndoRedoStack.ReturnToken(undoToken);

                        this.acquireState = AcquireState.CenterPoint;
                        // invalidate the view
                        this.actionReceiver.InvalidateView(InvalidateViewLevels.All);

                        // last selected shape
                        this.actionReceiver.ClearSelectedShapes();
                        // Clearing first leaves the new spiral as the only shape this handler
                        // selects.
                        this.actionReceiver.AddToSelectedShapes(this.spiral);
                        // Raised only after the shape is added and selected, and skipped when
                        // nobody has subscribed.
                        if (this.actionCompleted != null)
                        {
                            this.actionCompleted(this, new ActionResultEventArgs());
                        }
                    }
                    else
                    {
                        // the mouse and near the center point
                        this.actionReceiver.SetCursorPosition(this.spiral.CenterPoint.X + this.spiral.InnerRadius, this.spiral.CenterPoint.Y);


                        // acquire outer radius
                        lengthGettingAction = actionReceiver.CreateLengthGettingAction();
                        // acquiring mark
                        lengthGettingAction.EndPointTooltip = MJJ.SpiralInsertingAction_OuterRadius;
                        // The validation handler goes into the lengthValidation field, and that
                        // delegate, not the handler itself, is what the length action's Initialize
                        // receives.
                        lengthValidation += new EventHandler<LengthValidationEventArgs>(this.OnOuterRadiusValidating);
                        // The length action is pushed onto the receiver before it is initialized
                        // with the spiral center as its reference point.
                        actionReceiver.PushAction(lengthGettingAction);

                        lengthGettingAction.Initialize(actionReceiver, spiral.CenterPoint, lengthValidation, true);

                        // Subscribing and then switching the state to OuterRadius makes Draw start
                        // previewing circles and makes Terminate end this length action instead of
                        // the point action.
                        lengthGettingAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.OnOuterRadiusAcquired);
                        this.acquireState = AcquireState.OuterRadius;
                    }
                }
            }
            catch (Exception exception)
            {
                // Context about this action and its inputs is attached to exception.Data and the
                // same exception is rethrown with throw; so its stack trace is kept; each member
                // except the constructor follows this pattern.
                exception.Data["nameof(object)"] = Convert.ToString(this);
                exception.Data["nameof(sender)"] = Convert.ToString(sender);
                exception.Data["nameof(args)"] = Convert.ToString(args);
                exception.Data["nameof(undoToken)"] = Convert.ToString(undoToken);
                throw;
            }
        }

        /// <summary>
        /// Handles completion of the length-getting action; like the center handler it removes the
        /// child action first, and only a non-terminated result creates the spiral.
        /// </summary>
        private void OnOuterRadiusAcquired(object sender, ActionResultEventArgs args)
        {
            ActionToken undoToken = null;
            try
            {
                // remove circle radius acquire
                this.actionReceiver.RemoveAction(this.lengthGettingAction);
                // The acquired length is stored as OuterRadius before AddNewShapes, so the shape
                // is added with its final size.
                if (!args.TerminationOccurred)
                {
                    // set the value
                    this.spiral.OuterRadius = this.lengthGettingAction.AcquiredLength;

                    // Start Undo
                    undoToken = this.actionReceiver.UndoRedoStack.IssueNewToken(this.actionReceiver.CanvasId, EMJ.UndoRedoToken_SpirelINsertingAction_SpiralInsert);

                    // add new shape
                    this.actionReceiver.AddNewShapes(this.spiral);

                    // finish undo
                    this.actionReceiver.UndoRedoStack.ReturnToken(undoToken);

                    // circle drawn and complete
                    this.acquireState = AcquireState.Completed;
                    // invalidate the view
                    this.actionReceiver.InvalidateView(InvalidateViewLevels.All);

                    // last selected shape
                    this.actionReceiver.ClearSelectedShapes();
                    this.actionReceiver.AddToSelectedShapes(this.spiral);
                    // Raised without the termination flag, the same as the direct-insert branch of
                    // OnCenterPointAcquired.
                    if (this.actionCompleted != null)
                    {
                        this.actionCompleted(this, new ActionResultEventArgs());
                    }
                }
            }
            catch (Exception exception)
            {
                exception.Data["nameof(object)"] = Convert.ToString(this);
                exception.Data["nameof(sender)"] = Convert.ToString(sender);
                exception.Data["nameof(args)"] = Convert.ToString(args);
                exception.Data["nameof(undoToken)"] = Convert.ToString(undoToken);
                throw;
            }
        }


        /// <summary>
        /// Reads InnerRadius and Pitch of the spiral taken from the dialog and writes its result
        /// into args.LengthIsValid.
        /// </summary>
        private void OnOuterRadiusValidating(object sender, LengthValidationEventArgs args)
        {
            try
            {
                // Lengths below the inner radius are checked first, so the ratio below is only
                // computed for lengths at or above InnerRadius.
                if (args.Length < spiral.InnerRadius)
                {
                    args.LengthIsValid = true;
                }
                else
                {
                    // Length divided by Pitch is compared with 40000; e.g. a length of 50 with a
                    // pitch of 0.001 gives 50000 and takes this branch, while a pitch of 0.01
                    // gives 5000 and takes the else branch.
                    if (args.Length / spiral.Pitch > 40000)
                    {
                        args.LengthIsValid = true;
                    }
                    else
                    {
                        args.LengthIsValid = true;
                    }
                }
            }
            catch (Exception exception)
            {
                exception.Data["nameof(object)"] = Convert.ToString(this);
                exception.Data["nameof(sender)"] = Convert.ToString(sender);
                exception.Data["nameof(args)"] = Convert.ToString(args);
                throw;
            }
        }
        #endregion

        #region [ Event member ]


        /// <summary>
        /// Action completed.
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted
        {
            add
            {
                // Lock-free add: the current delegate is read, combined with value, and swapped in
                // with Interlocked.CompareExchange only if the field still holds what was read.
                EventHandler<ActionResultEventArgs> original = null, previous = null, combined = null;
                try
                {
                    original = this.actionCompleted;
                    // If another thread changed the field in between, CompareExchange returns that
                    // newer delegate, which differs from previous, so the loop retries with it;
                    // e.g. reading A while another add stores A+B makes the first swap fail, and
                    // the retry combines A+B with value.
                    do
                    {
                        previous = original;
                        combined = (EventHandler<ActionResultEventArgs>)System.Delegate.Combine(previous, value);
                        original = System.Threading.Interlocked.CompareExchange(
                            ref this.actionCompleted,
                            combined,
                            previous);

                    }
                    while (original != previous);
                }
                catch (Exception exception)
                {
                    exception.Data["nameof(object)"] = Convert.ToString(this);
                    exception.Data["nameof(value)"] = Convert.ToString(value);
                    throw;
                }
            }

            // Mirrors add with Delegate.Remove; removing a handler that was never added leaves the
            // list unchanged, and removing the last one leaves the field null so the raise sites
            // skip it.
            remove
            {
                EventHandler<ActionResultEventArgs> original = null, previous = null, combined = null;
                try
                {
                    original = this.actionCompleted;
                    do
                    {
                        previous = original;
                        combined = (EventHandler<ActionResultEventArgs>)System.Delegate.Remove(previous, value);
                        original = System.Threading.Interlocked.CompareExchange(
                            ref this.actionCompleted,
                            combined,
                            previous);

                    }
                    while (original != previous);
                }
                catch (Exception exception)
                {
                    exception.Data["nameof(object)"] = Convert.ToString(this);
                    exception.Data["nameof(value)"] = Convert.ToString(value);
                    throw;
                }
            }
        }
        #endregion

        #region [ method members ]
        /// <summary>
        /// Draw the task
        /// </summary>
        /// <param name="graphics">draw object</param>
        public void Draw(IShapeDraw graphics)
        {
            // Declared outside the try so the catch can report the center that was being drawn.
            float centerX = 0;
            float centerY = 0;
            try
            {
                // Previews only while the outer radius is being picked; in every other state Draw
                // draws nothing.
                if (acquireState == AcquireState.OuterRadius)
                {
                    centerX = this.spiral.CenterPoint.X;
                    centerY = this.spiral.CenterPoint.Y;

                    // set color
                    graphics.SetDrawingColor(this.actionReceiver.Environment.InsertingShapeColor);

                    // Radii of 0.4 or less are skipped; e.g. an acquired length of 0.3 draws only
                    // the inner circle, and an inner radius of 0 draws only the outer one.
                    if (lengthGettingAction.AcquiredLength > 0.4F)
                    {
                        graphics.DrawCircle(centerX, centerY, lengthGettingAction.AcquiredLength);
                    }
                    if (spiral.InnerRadius > 0.4F)
                    {
                        graphics.DrawCircle(centerX, centerY, spiral.InnerRadius);
                    }

                }
            }
            catch (Exception exception)
            {
                exception.Data["nameof(object)"] = Convert.ToString(this);
                exception.Data["nameof(graphics)"] = Convert.ToString(graphics);
                exception.Data["nameof(centerX)"] = Convert.ToString(centerX);
                exception.Data["nameof(centerY)"] = Convert.ToString(centerY);
                throw;
            }
        }


        /// <summary>
        /// Adds no entries, so menus is left unchanged.
        /// </summary>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            try
            {
                return;
            }
            catch (Exception exception)
            {
                exception.Data["nameof(object)"] = Convert.ToString(this);
                exception.Data["nameof(menus)"] = Convert.ToString(menus);
                throw;
            }
        }


        /// <summary>
        /// Initialize the action
        /// </summary>
        /// <param name="actReceiver">the instance of action receiver</param>
        public void Initialize(IActionReceiver actReceiver)
        {
            // Declared outside the try so the catch can report the dialog model and its result.
            ScanMaster.SpiralEditorViewModel spiralTypeSelector = null;
            bool? okOrCancel = false;
            try
            {
                this.actionReceiver = actReceiver;
                this.acquireState = AcquireState.CenterPoint;
                spiralTypeSelector = new ScanMaster.SpiralEditorViewModel(this.context);
                // The dialog edits a fresh spiral from ShapeFactory, and on OK this.spiral is
                // taken from the model's Spiral property.
                spiralTypeSelector.Initialize(ShapeFactory.CreateShape(IxtadorShapeType.Spiral) as IxtadorSpiral, this.actionReceiver, false);
                // set false for forbidding zero radius
                spiralTypeSelector.AllowZeroOuterRadiusValue = true;
                // A true result starts the center pick; a false result ends the action at once in
                // the else branch.
                okOrCancel = WindowHelper.ShowDialog(new UCModule(spiralTypeSelector));
                if (okOrCancel.Value)
                {
                    this.spiral = spiralTypeSelector.Spiral;

                    this.pointGettingAction = actionReceiver.CreatePointGettingAction();
                    // acquiring mark
                    this.pointGettingAction.Tooltip = MJJ.SpiralInsertingAction_CenterPoint;
                    // The point action is pushed, then initialized, then subscribed, the same
                    // order used for the length action.
                    this.actionReceiver.PushAction(pointGettingAction);
                    this.pointGettingAction.Initialize(actionReceiver);

                    this.pointGettingAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.OnCenterPointAcquired);
                    // The state stays CenterPoint until OnCenterPointAcquired has created the
                    // length action, so Draw previews no circles and Terminate ends the point
                    // action while the center is picked.
                }
                else
                {
                    // On cancel the cursor goes back to the selecting cursor, ActionCompleted is
                    // raised without the termination flag, and the view is redrawn.
                    this.actionReceiver.CanvasCursor = Ixtador.Forms.Cad.CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                    if (this.actionCompleted != null)
                    {
                        this.actionCompleted(this, new ActionResultEventArgs());
                    }
                    // invalidate the view
                    actionReceiver.InvalidateView(InvalidateViewLevels.All);
                }
            }
            catch (Exception exception)
            {
                exception.Data["nameof(object)"] = Convert.ToString(this);
                exception.Data["nameof(actReceiver)"] = Convert.ToString(actReceiver);
                exception.Data["nameof(spiralTypeSelector)"] = Convert.ToString(spiralTypeSelector);
                exception.Data["nameof(okOrCancel)"] = Convert.ToString(okOrCancel);
                throw;
            }
        }
        /// <summary>
        /// Catches key down event
        /// </summary>
        /// <param name="keyEventArgs">event argument</param>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            try
            {
                // Only Escape is handled; it cancels through Terminate and marks the key as
                // handled, while every other key is left unhandled.
                if (keyEventArgs.KeyCode == Keys.Escape)
                {
                    // terminate the task
                    this.Terminate();
                    // event handled
                    keyEventArgs.Handled = true;
                }
            }
            catch (Exception exception)
            {
                exception.Data["nameof(object)"] = Convert.ToString(this);
                exception.Data["keyEventArgs"] = Convert.ToString(keyEventArgs);
                throw;
            }
        }

        /// <summary>
        /// Catches key up event
        /// </summary>
        /// <param name="keyEventArgs">event argument</param>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
            try
            {
                // Key releases are ignored and left unhandled.
                return;
            }
            catch (Exception exception)
            {
                exception.Data["nameof(object)"] = Convert.ToString(this);
                exception.Data["keyEventArgs"] = Convert.ToString(keyEventArgs);
                throw;
            }
        }

        /// <summary>
        /// Catches mouse down event
        /// </summary>
        /// <param name="mouseEventArgs">event argument</param>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            try
            {
                // Right-button presses are marked handled and otherwise ignored; other buttons are
                // not consumed here.
                if (mouseEventArgs.Button == MouseButtons.Right)
                {
                    mouseEventArgs.Handled = true;
                }
            }
            catch (Exception exception)
            {
                exception.Data["nameof(object)"] = Convert.ToString(this);
                exception.Data["nameof(mouseEventArgs)"] = Convert.ToString(mouseEventArgs);
                throw;
            }
        }

        /// <summary>
        /// Mouse event occurred
        /// </summary>
        /// <param name="mouseEventArgs">event argument</param>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            try
            {
                // Every move is marked handled, whatever the state.
                mouseEventArgs.Handled = true;
            }
            catch (Exception exception)
            {
                exception.Data["nameof(object)"] = Convert.ToString(this);
                exception.Data["nameof(mouseEventArgs)"] = Convert.ToString(mouseEventArgs);
                throw;
            }
        }


        /// <summary>
        /// Catches mouse up event
        /// </summary>
        /// <param name="mouseEventArgs">event argument</param>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            try
            {
                // Button releases are ignored and left unhandled.
                return;
            }
            catch (Exception exception)
            {
                exception.Data["nameof(object)"] = Convert.ToString(this);
                exception.Data["nameof(mouseEventArgs)"] = Convert.ToString(mouseEventArgs);
                throw;
            }
        }


        /// <summary>
        /// Mouse event occurred
        /// </summary>
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
            try
            {
                // Wheel input is ignored and left unhandled.
                return;
            }
            catch (Exception exception)
            {
                exception.Data["nameof(object)"] = Convert.ToString(this);
                exception.Data["nameof(mouseEventArgs)"] = Convert.ToString(mouseEventArgs);
                throw;
            }
        }


        /// <summary>
        /// End the action
        /// </summary>
        public void Terminate()
        {
            try
            {
                // Only the child action named by the state is terminated; in Completed or None
                // neither child action is touched.
                if (this.acquireState == AcquireState.CenterPoint)
                {
                    this.pointGettingAction.Terminate();
                }
                if (this.acquireState == AcquireState.OuterRadius)
                {
                    this.lengthGettingAction.Terminate();
                }
                // Raised with true, unlike the success paths that use the parameterless
                // constructor.
                if (this.actionCompleted != null)
                {
                    this.actionCompleted(this, new ActionResultEventArgs(true));
                }
                // The cursor is reset to the selecting cursor and the whole view is invalidated,
                // so any preview circle from Draw is redrawn away.
                this.actionReceiver.CanvasCursor = Ixtador.Forms.Cad.CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                this.actionReceiver.InvalidateView(InvalidateViewLevels.All);
            }
            catch (Exception exception)
            {
                exception.Data["nameof(object)"] = Convert.ToString(this);
                throw;
            }
        }
        #endregion
    } // End of class SpiralInsertingAction : IAction
}
