/*
 * Lets the user insert a circular arc in three steps: the first picked point becomes the arc's
 * start, the second becomes its center, and an angle from an angle-getting sub-action becomes the
 * sweep. Each step pushes a new sub-action on the receiver and hooks a handler to its
 * ActionCompleted. That handler removes the sub-action, returns on cancel, starts the next step
 * and advances _state. While MouseMove keeps invalidating the action layers, Draw reads the
 * sub-actions' current values to preview the result. The last handler builds the arc inside an
 * undo token, selects it and removes this action.
 */
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Util;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Ixtador.Forms.Cad.Insert
{
    public class ArcSCEInsertingAction : IAction
    {
        /// <summary>
        /// Acquires the first pick, which every reader in this class uses as the arc's start point,
        /// not its center.
        /// </summary>
        private PointGettingAction _pointGettingActionC;
        /// <summary>
        /// Acquires the second pick, which is used as the arc's center and is read into variables
        /// named c.
        /// </summary>
        private PointGettingAction _pointGettingActionS;
        /// <summary>
        /// Acquires the sweep angle; once set it stays non-null, and Draw uses that to decide
        /// whether to draw the arc.
        /// </summary>
        private AngleGettingAction _angleGettingActionAngle;
        /// <summary>
        /// Radius, set once in GetStartPointHandler as the distance between the two picks; Draw
        /// uses it for the sweep preview line.
        /// </summary>
        private float _r;
        /// <summary>
        /// Tells which sub-action is active, so Escape and Terminate end the right one and Draw
        /// picks the right preview.
        /// </summary>
        private ActionState _state;

        private IActionReceiver _iActReceiver;

        /// <summary>
        /// Escape and Terminate raise it with an ActionResultEventArgs built with true; a
        /// successful insert raises it with the parameterless constructor.
        /// </summary>
        private EventHandler<ActionResultEventArgs> _EventHandler_ActionCompleted;
        public event EventHandler<ActionResultEventArgs> ActionCompleted
        {
            // Combines handlers with Interlocked.CompareExchange; if another thread swapped the
            // delegate between the read and the exchange, the returned value differs and the loop
            // retries from it.
            add { EventHandler<ActionResultEventArgs> eventHandler, prevHandler; eventHandler = _EventHandler_ActionCompleted; do { prevHandler = eventHandler; eventHandler = System.Threading.Interlocked.CompareExchange(ref _EventHandler_ActionCompleted, (EventHandler<ActionResultEventArgs>)Delegate.Combine(prevHandler, value), prevHandler); } while (eventHandler != prevHandler); }
            remove { EventHandler<ActionResultEventArgs> eventHandler, prevHandler; eventHandler = _EventHandler_ActionCompleted; do { prevHandler = eventHandler; eventHandler = System.Threading.Interlocked.CompareExchange(ref _EventHandler_ActionCompleted, (EventHandler<ActionResultEventArgs>)Delegate.Remove(prevHandler, value), prevHandler); } while (eventHandler != prevHandler); }
        }

        public ArcSCEInsertingAction()
        {
            _state = ActionState.NONE;
        }
    
        public void Draw(IShapeDraw graphics)
        {
            graphics.SetDrawingColor(_iActReceiver.Environment.InsertingShapeColor);

            // Rubber line from the first pick (start) to the live second pick (candidate center).
            if (_state == ActionState.SELECT_S)
            {
                IxtadorPoint c = _pointGettingActionS.AcquiredPoint;
                IxtadorPoint s = _pointGettingActionC.AcquiredPoint;
                graphics.DrawLine(s.X, s.Y, c.X, c.Y);
            }

            else if (_state == ActionState.SELECT_E)
            {
                IxtadorPoint c = _pointGettingActionS.AcquiredPoint;
                // Direction of the sweep preview line: from the center toward the start, plus the
                // current sweep. Example: center (0,0), start (10,0), sweep π/2 gives angle π/2,
                // and with _r = 10 the line ends at (0,10).
                float angle = c.AngleTo(_pointGettingActionC.AcquiredPoint) + _angleGettingActionAngle.AcquiredAngle;
                float endX = c.X + (float)(_r * System.Math.Cos(angle));
                float endY = c.Y + (float)(_r * System.Math.Sin(angle));
                graphics.DrawLine(c.X, c.Y, endX, endY);
            }

            // ARC
            if (_angleGettingActionAngle != null)
            {
                IxtadorPoint c = _pointGettingActionS.AcquiredPoint;
                IxtadorPoint s = _pointGettingActionC.AcquiredPoint;
                float angle = _angleGettingActionAngle.AcquiredAngle;
                // Despite its name this is the start angle, the direction from center to first
                // pick in radians.
                float swipAngle = (float)Math.Atan2((s.Y - c.Y), (s.X - c.X));

                // Ctrl swaps to the complementary arc ending in the same direction, e.g. π/2
                // becomes π/2 − 2π = −3π/2. GetEndPointHandler applies the same rule, so the
                // preview matches the inserted shape.
                if ((Control.ModifierKeys & Keys.Control) != 0)
                {
                    if (angle >= 0) angle -= (float)(System.Math.PI * 2);
                    else angle += (float)(System.Math.PI * 2);
                }
                
                // Ratio 1 and axis angle 0 make the elliptical arc a circle with radius equal to
                // the center-to-start distance.
                graphics.DrawEllipticalArc(c.X, c.Y, c.DistanceFrom(s), 1, 0, swipAngle, angle);
            }
        }

        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        /// <summary>
        /// Throws on a null receiver. Otherwise it pushes the first point sub-action and subscribes
        /// GetCenterPointHandler before initializing it; that handler continues the sequence.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null) throw new ArgumentNullException(Dict.ActionReceiverObjectNotExist);
            _iActReceiver = actReceiver;
            _pointGettingActionC = actReceiver.CreatePointGettingAction();
            actReceiver.PushAction(_pointGettingActionC);
            _pointGettingActionC.ActionCompleted += GetCenterPointHandler;
            _pointGettingActionC.Initialize(actReceiver);
            _state = ActionState.SELECT_C;
        }

        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null) throw new ArgumentNullException(Dict.CanvaseKeyEventArgObjectNotExist);
            // Escape ends whichever sub-action matches _state. In NONE nothing is terminated, but
            // the event is still raised and the view refreshed.
            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                if (_state == ActionState.SELECT_S)
                    _pointGettingActionS.Terminate();
                else if (_state == ActionState.SELECT_C)
                    _pointGettingActionC.Terminate();
                else if (_state == ActionState.SELECT_E)
                    _angleGettingActionAngle.Terminate();

                if (_EventHandler_ActionCompleted != null)
                {
                    _EventHandler_ActionCompleted(this, new ActionResultEventArgs(true));
                }
                _iActReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);

                keyEventArgs.Handled = true;
            }
        }

        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null) throw new ArgumentNullException(Dict.CanvaseMouseEventArgObjectNotExist);
                
            // Left presses are only marked handled here; point values come from the pushed
            // sub-actions.
            if (mouseEventArgs.Button == MouseButtons.Left)
            {
                mouseEventArgs.Handled = true;
            }
        }

        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null) throw new ArgumentNullException(Dict.CanvaseMouseEventArgObjectNotExist);

            // Invalidating on every move makes Draw rerun, so the preview follows the cursor.
            _iActReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
            mouseEventArgs.Handled = true;
        }

        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Same teardown as Escape, without touching a key event.
        /// </summary>
        public void Terminate()
        {
            if (_state == ActionState.SELECT_S)
                _pointGettingActionS.Terminate();
            else if (_state == ActionState.SELECT_C)
                _pointGettingActionC.Terminate();
            else if (_state == ActionState.SELECT_E)
                _angleGettingActionAngle.Terminate();

            if (_EventHandler_ActionCompleted != null)
            {
                _EventHandler_ActionCompleted(this, new ActionResultEventArgs(true));
            }
            _iActReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
        }

        private void GetCenterPointHandler(object setter, ActionResultEventArgs e)
        {
            // The sub-action is removed before the cancel check, so it leaves the receiver in both
            // cases.
            _iActReceiver.RemoveAction(_pointGettingActionC); 
            if (e.IsCanceled) return;

            _pointGettingActionS = _iActReceiver.CreatePointGettingAction();
            _iActReceiver.PushAction(_pointGettingActionS);
            _pointGettingActionS.ActionCompleted += GetStartPointHandler;
            _pointGettingActionS.Initialize(_iActReceiver);
            // Seeds the second pick with the first so the first preview frame is a zero-length
            // line at the start point.
            _pointGettingActionS.AcquiredPoint.CopyFrom(_pointGettingActionC.AcquiredPoint);

            _state = ActionState.SELECT_S;
        }

        private void GetStartPointHandler(object setter, ActionResultEventArgs e)
        {
            _iActReceiver.RemoveAction(_pointGettingActionS);
            if (e.IsCanceled) return;

            // c is the center (second pick) and s is the start (first pick).
            IxtadorPoint c = _pointGettingActionS.AcquiredPoint.Clone();
            IxtadorPoint s = _pointGettingActionC.AcquiredPoint.Clone();
            _r = c.DistanceFrom(s);

            // A zero radius means center and start coincide. Instead of asking for an angle, a
            // fresh second-point sub-action is pushed, seeded at the start point again, and _state
            // stays SELECT_S.
            if (_r != 0)
            {
                _angleGettingActionAngle = _iActReceiver.CreateAngleGettingAction();
                _iActReceiver.PushAction(_angleGettingActionAngle);
                _angleGettingActionAngle.ActionCompleted += GetEndPointHandler;
                // The angle sub-action gets the center, the start point, the zero-rejecting
                // validator and ±36000000 as its lower and upper limits.
                _angleGettingActionAngle.Initialize(_iActReceiver, c, s, InsertAngleValidator, -36000000f, 36000000f);
                _state = ActionState.SELECT_E;
            }

            else
            {
                _pointGettingActionS = _iActReceiver.CreatePointGettingAction();
                _iActReceiver.PushAction(_pointGettingActionS);
                _pointGettingActionS.ActionCompleted += GetStartPointHandler;
                _pointGettingActionS.Initialize(_iActReceiver);
                _pointGettingActionS.AcquiredPoint.CopyFrom(_pointGettingActionC.AcquiredPoint);

                _state = ActionState.SELECT_S;
            }
        }

        private void InsertAngleValidator(object sender, AngleValidationEventArgs args)
        {
            // A zero sweep would give an arc with no extent, so it is rejected. Every other value,
            // negative included, is accepted.
            if (args.Angle == 0) args.AngleIsValid = false;
            else args.AngleIsValid = true;
        }
        
        private void GetEndPointHandler(object setter, ActionResultEventArgs e)
        {
            _iActReceiver.RemoveAction(_angleGettingActionAngle);
            if (e.IsCanceled) return;

            _state = ActionState.NONE;

            IxtadorPoint c = _pointGettingActionS.AcquiredPoint;
            IxtadorPoint s = _pointGettingActionC.AcquiredPoint;

            float curAngle = _angleGettingActionAngle.AcquiredAngle;
            // Ctrl is read at the moment of completion, so releasing it before confirming inserts
            // the unflipped arc.
            if ((Control.ModifierKeys & Keys.Control) != 0)
            {
                if (curAngle >= 0) curAngle -= (float)(System.Math.PI * 2);
                else curAngle += (float)(System.Math.PI * 2);
            }

            IxtadorEllipticalArc el = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            el.CenterPoint.CopyFrom(c);
            el.RatioMinorMajor = 1;
            el.AxisAngle = 0; 
            el.MajorLength = c.DistanceFrom(s);
            el.SweepAngle = curAngle;
            el.StartAngle = (float)Math.Atan2(s.Y - c.Y, s.X - c.X);
            el.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc);

            // Issuing the token before AddNewShapes and returning it after groups the insertion as
            // one InsertShape undo step on this canvas.
            var actToken = _iActReceiver.UndoRedoStack.IssueNewToken(_iActReceiver.CanvasId, Dict.InsertShape);
            _iActReceiver.AddNewShapes(el);
            _iActReceiver.UndoRedoStack.ReturnToken(actToken);

            _iActReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
            // Removes itself from the receiver before selecting the new arc and reporting success.
            _iActReceiver.RemoveAction(this);
            _iActReceiver.AddToSelectedShapes(el);

            if (_EventHandler_ActionCompleted != null)
            {
                _EventHandler_ActionCompleted(this, new ActionResultEventArgs());
            }
        }

        /// <summary>
        /// NONE is the state before Initialize and after insertion; SELECT_C waits for the start
        /// pick, SELECT_S for the center pick and SELECT_E for the sweep.
        /// </summary>
        private enum ActionState
        {
            NONE = 0,
            SELECT_S = 1,
            SELECT_C = 2,
            SELECT_E = 3
        }
    }
}
