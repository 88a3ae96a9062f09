namespace Ixtador.Forms.Cad.Insert
{
    using System.Collections.Generic;
    using A;
    using Ixtador.Framework;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.Shapes.Manipulator;
    using Ixtador.Framework.UndoRedo;
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Centre-and-diameter tool: picks the centre, then reads a length and halves it to get the
    /// radius.
    /// </summary>
    public class CircleCDInsertingAction : IAction
    {
        private PointGettingAction m_PointAction;
        private LengthGettingAction m_LengthAction;
        private IActionReceiver m_Receiver;
        private float m_Radius;
        private State m_State;
        private EventHandler<ActionResultEventArgs> m_Completed;

        public CircleCDInsertingAction()
        {
            this.m_State = State.Initialized;
        }

        private void _centerPointComp(object sender, ActionResultEventArgs args)
        {
            this.m_Receiver.DisEnableAction(this.m_PointAction);
            if (!ActionResultEventArgsHelper.Cancelled(args))
            {
                IxtadorPoint centerPoint = IxtadorPointHelper.Clone(PointGettingActionHelper.Point(this.m_PointAction));
                this.m_LengthAction = this.m_Receiver.CreateLengthGettingAction();
                LengthGettingActionHelper.UsagePromptText(this.m_LengthAction, this.m_Receiver.ResId(0x67F));
                this.m_Receiver.RegisterAction(this.m_LengthAction);
                // The length is measured from a copy of the centre, so the input works as distance
                // from the centre point.
                LengthGettingActionHelper.UseAutoCAD(this.m_LengthAction, this.m_Receiver, centerPoint, new EventHandler<LengthValidationEventArgs>(this._radiusValidation), true);
                LengthGettingActionHelper.ActionCompleted(this.m_LengthAction, new EventHandler<ActionResultEventArgs>(this._radiusComp));
                this.m_State = State.RadiusGetting;
            }
        }

        private void _radiusComp(object sender, ActionResultEventArgs args)
        {
            this.m_Receiver.DisEnableAction(this.m_LengthAction);
            if (!ActionResultEventArgsHelper.Cancelled(args))
            {
                // A zero diameter would make a degenerate circle, so the length is asked for again
                // rather than creating a shape.
                if (LengthGettingActionHelper.Length(this.m_LengthAction) != 0f)
                {
                    IxtadorPoint centerPoint = PointGettingActionHelper.Point(this.m_PointAction);
                    // The entered value is a diameter; for example, 10 gives a radius of 5.
                    this.m_Radius = LengthGettingActionHelper.Length(this.m_LengthAction) / 2f;
                    IxtadorEllipticalArc shape = (IxtadorEllipticalArc) IxtadorShapeHelper.CreateShape(IxtadorShapeType.EllipticalArc);
                    IxtadorEllipticalArcHelper.SetCenterPoint(IxtadorEllipticalArcHelper.GetGraphicPath(shape), centerPoint);
                    IxtadorEllipticalArcHelper.SetRadius(shape, this.m_Radius);
                    IxtadorEllipticalArcHelper.SetRadiusRatio(shape, 1f);
                    IxtadorEllipticalArcHelper.SetSweepAngle(shape, 6.2831855f);
                    IxtadorEllipticalArcHelper.SetXRotate(shape, 0f);
                    IxtadorEllipticalArcHelper.SetYRotate(shape, 0f);
                    IxtadorEllipticalArcHelper.SetManipulatorType(shape, IxtadorManipulator.CreateManipulatorType(IxtadorManipulatorType.Center));
                    // The token wraps shape creation so that undo removes the added circle as a
                    // single step.
                    ActionToken operationActionToken = this.m_Receiver.CreateOperationActionToken(this.m_Receiver.OperationActionRegister(), this.m_Receiver.UndoManager(), this.m_Receiver.ResId(0x7B0B));
                    this.m_Receiver.ShapeLayer().AddShape(shape);
                    this.m_Receiver.OperationActionRegister().AddOperation(operationActionToken);
                    this.m_Receiver.UpdateHistory();
                    this.m_Receiver.AddShapeToCadFile(shape);
                    this.m_State = State.Initialized;
                    this.m_Receiver.UpdateDisPlay(InvalidateViewLevels.ShapeLayers);
                    if (this.m_Completed != null)
                    {
                        this.m_Completed(this, new ActionResultEventArgs(ActionState.NewActionState.Finished));
                    }
                }
                else
                {
                    // The retry sets no prompt text and no minimum length, unlike the first length
                    // request.
                    IxtadorPoint point2 = IxtadorPointHelper.Clone(PointGettingActionHelper.Point(this.m_PointAction));
                    this.m_LengthAction = this.m_Receiver.CreateLengthGettingAction();
                    this.m_Receiver.RegisterAction(this.m_LengthAction);
                    LengthGettingActionHelper.UseAutoCAD(this.m_LengthAction, this.m_Receiver, point2, new EventHandler<LengthValidationEventArgs>(this._radiusValidation), true);
                    LengthGettingActionHelper.ActionCompleted(this.m_LengthAction, new EventHandler<ActionResultEventArgs>(this._radiusComp));
                    this.m_State = State.RadiusGetting;
                }
            }
        }

        /// <summary>
        /// Rejects negative lengths with a message; zero passes here and is caught when the length
        /// completes.
        /// </summary>
        private void _radiusValidation(object sender, LengthValidationEventArgs args)
        {
            if (LengthValidationEventArgsHelper.Length(args) < 0f)
            {
                LengthValidationEventArgsHelper.Validate(args, false);
                LengthValidationEventArgsHelper.SetErrorMessage(args, this.m_Receiver.ResId(0x7B26));
            }
            else
            {
                LengthValidationEventArgsHelper.Validate(args, true);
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

        public void Draw(IShapeDraw graphics)
        {
            // The preview needs both actions to exist, so nothing is drawn while only the centre
            // is being picked.
            if ((this.m_PointAction != null) && (this.m_LengthAction != null))
            {
                IxtadorPoint point = PointGettingActionHelper.Point(this.m_PointAction);
                // The live value is halved the same way as on completion, so the preview matches
                // the circle that will be made.
                float num = LengthGettingActionHelper.Length(this.m_LengthAction) / 2f;
                GraphicsHelper.SetPen(graphics, PenHelper.CreateGdiPen(ColorHelper.ConvertColor(this.m_Receiver.CadDesigner())));
                if (num >= 0f)
                {
                    ShapeDrawHelper.DrawCircle(graphics, IxtadorPointHelper.X(point), IxtadorPointHelper.Y(point), num, 1f, 0f, 0f, 6.2831855f);
                }
            }
        }

        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
            {
                // m_Receiver is not yet assigned, so the message is read from a null field.
                throw new ArgumentNullException(this.m_Receiver.ResId(0x36FA));
            }
            this.m_Receiver = actReceiver;
            this.m_PointAction = this.m_Receiver.CreatePointGettingAction();
            PointGettingActionHelper.UsagePromptText(this.m_PointAction, this.m_Receiver.ResId(0x5CE));
            this.m_Receiver.RegisterAction(this.m_PointAction);
            PointGettingActionHelper.SetActionReceiver(this.m_PointAction, this.m_Receiver);
            PointGettingActionHelper.ActionCompleted(this.m_PointAction, new EventHandler<ActionResultEventArgs>(this._centerPointComp));
            this.m_State = State.PointGetting;
        }

        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException(this.m_Receiver.ResId(0x6ADF));
            }
            // Escape stops whichever sub-action is live, then reports cancellation to listeners.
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
                if (this.m_Completed != null)
                {
                    this.m_Completed(this, new ActionResultEventArgs(true));
                }
                this.m_Receiver.UpdateDisPlay(InvalidateViewLevels.ActionLayers);
                keyEventArgs.Cancel = true;
            }
        }

        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException(this.m_Receiver.ResId(0x6ADF));
            }
            keyEventArgs.Cancel = true;
        }

        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(this.m_Receiver.ResId(0x3711));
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
                throw new ArgumentNullException(this.m_Receiver.ResId(0x3711));
            }
            this.m_Receiver.UpdateDisPlay(InvalidateViewLevels.ActionLayers);
            mouseEventArgs.Handled = true;
        }

        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(this.m_Receiver.ResId(0x3711));
            }
            mouseEventArgs.Handled = true;
        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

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
            this.m_Receiver.UpdateDisPlay(InvalidateViewLevels.ActionLayers);
        }

        private enum State
        {
            Initialized,
            PointGetting,
            RadiusGetting
        }
    }
}
