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
    /// Centre-and-radius tool: picks the centre, then uses the entered length directly as the
    /// radius.
    /// </summary>
    public class CircleCRInsertingAction : IAction
    {
        private PointGettingAction m_PointAction;
        private LengthGettingAction m_LengthAction;
        private IActionReceiver m_Receiver;
        private float m_Radius;
        private State m_State;
        private EventHandler<ActionResultEventArgs> m_Completed;

        public CircleCRInsertingAction()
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
                LengthGettingActionHelper.UsagePromptText(this.m_LengthAction, this.m_Receiver.ResId(0x716));
                this.m_Receiver.RegisterAction(this.m_LengthAction);
                // The minimum length of 0.0001 keeps the radius positive; zero is also checked
                // again once the length completes.
                LengthGettingActionHelper.SetMininumLength(this.m_LengthAction, 0.0001f);
                LengthGettingActionHelper.UseAutoCAD(this.m_LengthAction, this.m_Receiver, centerPoint, new EventHandler<LengthValidationEventArgs>(this._radiusValidation), true);
                LengthGettingActionHelper.ActionCompleted(this.m_LengthAction, new EventHandler<ActionResultEventArgs>(this._radiusComp));
                this.m_State = State.RadiusGetting;
            }
        }

        private void _radiusValidation(object sender, LengthValidationEventArgs args)
        {
            if (LengthValidationEventArgsHelper.Length(args) < 0f)
            {
                LengthValidationEventArgsHelper.Validate(args, false);
                LengthValidationEventArgsHelper.SetErrorMessage(args, this.m_Receiver.ResId(0x7B69));
            }
            else
            {
                LengthValidationEventArgsHelper.Validate(args, true);
            }
        }

        private void _radiusComp(object sender, ActionResultEventArgs args)
        {
            this.m_Receiver.DisEnableAction(this.m_LengthAction);
            if (!ActionResultEventArgsHelper.Cancelled(args))
            {
                // A zero radius does not create a shape; the length action is rebuilt with the
                // same prompt and minimum so the user enters it again.
                if (LengthGettingActionHelper.Length(this.m_LengthAction) != 0f)
                {
                    IxtadorPoint centerPoint = PointGettingActionHelper.Point(this.m_PointAction);
                    // Unlike the diameter tool, the length is used as-is.
                    this.m_Radius = LengthGettingActionHelper.Length(this.m_LengthAction);
                    IxtadorEllipticalArc shape = (IxtadorEllipticalArc) IxtadorShapeHelper.CreateShape(IxtadorShapeType.EllipticalArc);
                    IxtadorEllipticalArcHelper.SetCenterPoint(IxtadorEllipticalArcHelper.GetGraphicPath(shape), centerPoint);
                    IxtadorEllipticalArcHelper.SetRadius(shape, this.m_Radius);
                    IxtadorEllipticalArcHelper.SetRadiusRatio(shape, 1f);
                    IxtadorEllipticalArcHelper.SetSweepAngle(shape, 6.2831855f);
                    IxtadorEllipticalArcHelper.SetXRotate(shape, 0f);
                    IxtadorEllipticalArcHelper.SetYRotate(shape, 0f);
                    IxtadorEllipticalArcHelper.SetManipulatorType(shape, IxtadorManipulator.CreateManipulatorType(IxtadorManipulatorType.Center));
                    // The undo token brackets the shape addition so that undo removes this circle.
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
                    IxtadorPoint point2 = IxtadorPointHelper.Clone(PointGettingActionHelper.Point(this.m_PointAction));
                    this.m_LengthAction = this.m_Receiver.CreateLengthGettingAction();
                    LengthGettingActionHelper.UsagePromptText(this.m_LengthAction, this.m_Receiver.ResId(0x716));
                    this.m_Receiver.RegisterAction(this.m_LengthAction);
                    LengthGettingActionHelper.SetMininumLength(this.m_LengthAction, 0.0001f);
                    LengthGettingActionHelper.UseAutoCAD(this.m_LengthAction, this.m_Receiver, point2, new EventHandler<LengthValidationEventArgs>(this._radiusValidation), true);
                    LengthGettingActionHelper.ActionCompleted(this.m_LengthAction, new EventHandler<ActionResultEventArgs>(this._radiusComp));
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

        public void Draw(IShapeDraw graphics)
        {
            if ((this.m_PointAction != null) && (this.m_LengthAction != null))
            {
                IxtadorPoint point = PointGettingActionHelper.Point(this.m_PointAction);
                // The preview radius is the live length unchanged, and negative values are
                // skipped.
                float num = LengthGettingActionHelper.Length(this.m_LengthAction);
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
                // m_Receiver is still null here, so the message lookup reads an unset field.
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
                // This call has no null check, unlike the other completion calls, so it requires
                // at least one ActionCompleted subscriber.
                this.m_Completed(this, new ActionResultEventArgs(true));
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
        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Ends the active step and reports a cancelled result, then redraws the action layer.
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
