/*
 * Inserts a circle from a center point and a radius taken as the full acquired length. Initialize
 * pushes a point-getting sub-action. When that completes, a length-getting sub-action starts from
 * a clone of the center, with a validator that rejects negative values. An accepted non-zero
 * radius adds the circle between an undo/redo token issue and return and selects it. Draw previews
 * the circle once both sub-actions exist, and m_State tells Escape and Terminate which sub-action
 * to stop.
 */
namespace Ixtador.Forms.Cad.Insert
{
    using System.Collections.Generic;
    using A;
    using Ixtador.Framework;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.Shapes.Manipulator;
    using Ixtador.Framework.UndoRedo;
    using Ixtador.Framework.Factory;
    using System;
    using System.Windows.Forms;

    public class CircleCRInsertingAction : IAction
    {
        /// <summary>
        /// Center sub-action. Its AcquiredPoint is the circle's center and the base point of each
        /// radius sub-action.
        /// </summary>
        private PointGettingAction m_PointAction;
        /// <summary>
        /// Radius sub-action measured from the center. It is replaced when a zero radius is
        /// entered.
        /// </summary>
        private LengthGettingAction m_LengthAction;
        private IActionReceiver m_Receiver;
        /// <summary>
        /// Radius of the created circle, equal to the acquired length and written only in
        /// _radiusComp.
        /// </summary>
        private float m_Radius;
        /// <summary>
        /// Read only by KeyDown and Terminate, to pick which sub-action to stop.
        /// </summary>
        private State m_State;
        private EventHandler<ActionResultEventArgs> m_Completed;

        public CircleCRInsertingAction()
        {
            this.m_State = State.Initialized;
        }

        /// <summary>
        /// Runs when the center sub-action finishes. That sub-action is removed either way, and
        /// only an uncancelled result starts the radius step. The radius sub-action is initialized
        /// with the cloned center, _radiusValidation as its validator, and true. On cancel, the
        /// state stays PointGetting.
        /// </summary>
        private void _centerPointComp(object sender, ActionResultEventArgs args)
        {
            this.m_Receiver.RemoveAction(this.m_PointAction);
            if (!args.Cancelled)
            {
                IxtadorPoint centerPoint = this.m_PointAction.AcquiredPoint.Clone();
                this.m_LengthAction = this.m_Receiver.CreateLengthGettingAction();
                this.m_LengthAction.EndPointTooltip = VH.A(0x716);
                this.m_Receiver.PushAction(this.m_LengthAction);
                this.m_LengthAction.Initialize(this.m_Receiver, centerPoint, new EventHandler<LengthValidationEventArgs>(this._radiusValidation), true);
                this.m_LengthAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(this._radiusComp);
                this.m_State = State.RadiusGetting;
            }
        }

        /// <summary>
        /// Rejects a negative radius with an error message and accepts any other value; 0 passes
        /// here and is caught in _radiusComp.
        /// </summary>
        private void _radiusValidation(object sender, LengthValidationEventArgs args)
        {
            if (args.Length < 0f)
            {
                args.LengthIsValid = false;
                args.ErrorMessage = VH.A(0x7B69);
            }
            else
            {
                args.LengthIsValid = true;
            }
        }

        /// <summary>
        /// Runs when the radius sub-action finishes and removes it whatever the outcome. An
        /// uncancelled non-zero radius creates the circle, selects it, resets the state and raises
        /// ActionCompleted.
        /// </summary>
        private void _radiusComp(object sender, ActionResultEventArgs args)
        {
            this.m_Receiver.RemoveAction(this.m_LengthAction);
            if (!args.Cancelled)
            {
                // A zero radius does not create a shape; the length action is rebuilt with the
                // same prompt so the user enters it again.
                if (this.m_LengthAction.AcquiredLength != 0f)
                {
                    IxtadorPoint centerPoint = this.m_PointAction.AcquiredPoint;
                    // Used without scaling, so a length of 10 gives a radius of 10.
                    this.m_Radius = this.m_LengthAction.AcquiredLength;
                    IxtadorEllipticalArc shape = (IxtadorEllipticalArc) ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
                    shape.CenterPoint = centerPoint;
                    shape.MajorLength = this.m_Radius;
                    shape.RatioMinorMajor = 1f;
                    // A ratio of 1 and a sweep of 6.2831855 radians (2π as a float) from start
                    // angle 0 make a closed circle.
                    shape.SweepAngle = 6.2831855f;
                    shape.AxisAngle = 0f;
                    shape.StartAngle = 0f;
                    shape.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Circle);
                    // AddNewShapes is placed between issuing and returning a token on the
                    // receiver's undo/redo stack for this canvas.
                    ActionToken operationActionToken = this.m_Receiver.UndoRedoStack.IssueNewToken(this.m_Receiver.CanvasId, VH.A(0x7B0B));
                    this.m_Receiver.AddNewShapes(shape);
                    this.m_Receiver.UndoRedoStack.ReturnToken(operationActionToken);
                    // Clearing first leaves the new circle as the only selected shape.
                    this.m_Receiver.ClearSelectedShapes();
                    this.m_Receiver.AddToSelectedShapes(shape);
                    this.m_State = State.Initialized;
                    this.m_Receiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    if (this.m_Completed != null)
                    {
                        this.m_Completed(this, new ActionResultEventArgs());
                    }
                }
                else
                {
                    IxtadorPoint point2 = this.m_PointAction.AcquiredPoint.Clone();
                    this.m_LengthAction = this.m_Receiver.CreateLengthGettingAction();
                    this.m_LengthAction.EndPointTooltip = VH.A(0x716);
                    this.m_Receiver.PushAction(this.m_LengthAction);
                    this.m_LengthAction.Initialize(this.m_Receiver, point2, new EventHandler<LengthValidationEventArgs>(this._radiusValidation), true);
                    this.m_LengthAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(this._radiusComp);
                    this.m_State = State.RadiusGetting;
                }
            }
        }

        public event EventHandler<ActionResultEventArgs> ActionCompleted
        {
            add
            {
                this.m_Completed = (EventHandler<ActionResultEventArgs>)Delegate.Combine(this.m_Completed, value);
            }
            remove
            {
                this.m_Completed = (EventHandler<ActionResultEventArgs>)Delegate.Remove(this.m_Completed, value);
            }
        }

        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        /// <summary>
        /// Both sub-actions exist only after a center has been chosen. The preview uses the current
        /// length as its radius, and a negative value draws nothing.
        /// </summary>
        public void Draw(IShapeDraw graphics)
        {
            if ((this.m_PointAction != null) && (this.m_LengthAction != null))
            {
                IxtadorPoint point = this.m_PointAction.AcquiredPoint;
                float num = this.m_LengthAction.AcquiredLength;
                graphics.SetDrawingColor(this.m_Receiver.Environment.InsertingShapeColor);
                if (num >= 0f)
                {
                    graphics.DrawEllipticalArc(point.X, point.Y, num, 1f, 0f, 0f, 6.2831855f);
                }
            }
        }

        /// <summary>
        /// Must come before any other member. It throws on a null receiver; otherwise it pushes the
        /// center sub-action and subscribes to its completion.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException(VH.A(0x36FA));
            }
            this.m_Receiver = actReceiver;
            this.m_PointAction = this.m_Receiver.CreatePointGettingAction();
            this.m_PointAction.Tooltip = VH.A(0x5CE);
            this.m_Receiver.PushAction(this.m_PointAction);
            this.m_PointAction.Initialize(this.m_Receiver);
            this.m_PointAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(this._centerPointComp);
            this.m_State = State.PointGetting;
        }

        /// <summary>
        /// Escape terminates the sub-action for the current state, raises ActionCompleted with
        /// ActionResultEventArgs(true), and redraws the action layers. Other keys are not marked
        /// handled.
        /// </summary>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException(VH.A(0x6ADF));
            }
            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                if (this.m_State == State.PointGetting)
                {
                    this.m_PointAction.Terminate();
                }
                else if (this.m_State == State.RadiusGetting)
                {
                    this.m_LengthAction.Terminate();
                }
                this.m_Completed(this, new ActionResultEventArgs(true));
                this.m_Receiver.InvalidateView(InvalidateViewLevels.ActionLayers);
                keyEventArgs.Handled = true;
            }
        }

        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException(VH.A(0x6ADF));
            }
            keyEventArgs.Handled = true;
        }

        /// <summary>
        /// Only left-button presses are marked handled.
        /// </summary>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(VH.A(0x3711));
            }
            if (mouseEventArgs.Button == MouseButtons.Left)
            {
                mouseEventArgs.Handled = true;
            }
        }

        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(VH.A(0x3711));
            }
            // Redraws the action layers on each move, so the preview from Draw is painted again.
            this.m_Receiver.InvalidateView(InvalidateViewLevels.ActionLayers);
            mouseEventArgs.Handled = true;
        }

        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Does the same teardown as Escape, without a key event. In Initialized no sub-action is
        /// terminated, but ActionCompleted is still raised when a subscriber exists.
        /// </summary>
        public void Terminate()
        {
            if (this.m_State == State.PointGetting)
            {
                this.m_PointAction.Terminate();
            }
            else if (this.m_State == State.RadiusGetting)
            {
                this.m_LengthAction.Terminate();
            }
            if (this.m_Completed != null)
            {
                this.m_Completed(this, new ActionResultEventArgs(true));
            }
            this.m_Receiver.InvalidateView(InvalidateViewLevels.ActionLayers);
        }

        /// <summary>
        /// Initialized holds before Initialize and after a circle is created.
        /// </summary>
        private enum State
        {
            Initialized,
            PointGetting,
            RadiusGetting
        }
    }
}
