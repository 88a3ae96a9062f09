/*
 * Lets the user insert a circular arc from three picks. The first and second points are the arc's
 * ends, and the third fixes where the center sits on the perpendicular bisector of the chord
 * between them. Each pick is a pushed point-getting sub-action; its completion handler removes it,
 * returns on cancel, pushes the next one and advances _state. GetArcCES turns the current points
 * into center, radius, start angle and sweep. Draw uses it for the live preview, and the final
 * handler uses it to build the shape inside an undo token.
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
    public class ArcSECInsertingAction : IAction
    {
        /// <summary>
        /// First pick: the arc's starting end.
        /// </summary>
        private PointGettingAction _pointGettingActionC;
        /// <summary>
        /// Third pick: only steers where the center lands; the arc need not pass through it.
        /// </summary>
        private PointGettingAction _pointGettingActionS;
        /// <summary>
        /// Second pick: the arc's finishing end.
        /// </summary>
        private PointGettingAction _pointGettingActionE;
        private ActionState _state;

        private IActionReceiver _iActReceiver;

        private EventHandler<ActionResultEventArgs> _EventHandler_ActionCompleted;
        public event EventHandler<ActionResultEventArgs> ActionCompleted
        {
            add { EventHandler<ActionResultEventArgs> eventHandler, prevHandler; eventHandler = _EventHandler_ActionCompleted; do { prevHandler = eventHandler; eventHandler = System.Threading.Interlocked.CompareExchange(ref _EventHandler_ActionCompleted, (EventHandler<ActionResultEventArgs>)Delegate.Combine(prevHandler, value), prevHandler); } while (eventHandler != prevHandler); }
            remove { EventHandler<ActionResultEventArgs> eventHandler, prevHandler; eventHandler = _EventHandler_ActionCompleted; do { prevHandler = eventHandler; eventHandler = System.Threading.Interlocked.CompareExchange(ref _EventHandler_ActionCompleted, (EventHandler<ActionResultEventArgs>)Delegate.Remove(prevHandler, value), prevHandler); } while (eventHandler != prevHandler); }
        }

        public ArcSECInsertingAction()
        {
            _state = ActionState.NONE;
        }

        /// <summary>
        /// Returns the center and outputs radius cs (center to first end), start angle (toward
        /// first end) and signed sweep swip toward the second end. It reads all three sub-actions,
        /// so it is valid only once each exists.
        /// </summary>
        private IxtadorPoint GetArcCES(out float cs, out float start, out float swip)
        {
            IxtadorPoint c = _pointGettingActionC.AcquiredPoint;
            IxtadorPoint e = _pointGettingActionE.AcquiredPoint;
            IxtadorPoint s = _pointGettingActionS.AcquiredPoint;

            // The axis runs through the chord midpoint at the chord direction plus π/2, which is
            // the perpendicular bisector, whose points are equally far from both ends. The point
            // from ProjectOnAxis for the third pick becomes the center, so a radius measured to c
            // also reaches e.
            IxtadorPoint center = IxtadorMath.ProjectOnAxis(
                IxtadorPoint.MidPoint(c, e),
                c.AngleTo(e) + (float)(System.Math.PI / 2), s);
            cs = center.DistanceFrom(c);
            start = center.AngleTo(c);

            float end = center.AngleTo(e);
            // Normalizes the end relative to the start. Without Ctrl the sweep lands in [0, 2π);
            // with Ctrl it lands in (−2π, 0]. Example: start 0.5, end −1.0 gives end 5.28 and
            // sweep 4.78 without Ctrl, and sweep −1.5 with it.
            if ((Control.ModifierKeys & Keys.Control) != 0)
            {
                while (end > start) end -= (float)(System.Math.PI * 2);
            }
            else
            {
                while (end < start) end += (float)(System.Math.PI * 2);
            }
            swip = end - start;

            return center;
        }

        private void GetCenterPointHandler(object setter, ActionResultEventArgs e)
        {
            _iActReceiver.RemoveAction(_pointGettingActionC);
            if (e.IsCanceled) return;

            // After the first end the second end is requested, and Draw switches to the
            // half-circle preview.
            _pointGettingActionE = _iActReceiver.CreatePointGettingAction();
            _iActReceiver.PushAction(_pointGettingActionE);
            _pointGettingActionE.ActionCompleted += GetEndPointHandler;
            _pointGettingActionE.Initialize(_iActReceiver);

            _state = ActionState.SELECT_E;
        }
        
        private void GetEndPointHandler(object setter, ActionResultEventArgs e)
        {
            _iActReceiver.RemoveAction(_pointGettingActionE);
            if (e.IsCanceled) return;

            // After the second end the center-steering pick is requested; its completion builds
            // the arc.
            _pointGettingActionS = _iActReceiver.CreatePointGettingAction();
            _iActReceiver.PushAction(_pointGettingActionS);
            _pointGettingActionS.ActionCompleted += GetStartPointHandler;
            _pointGettingActionS.Initialize(_iActReceiver);

            _state = ActionState.SELECT_S;
        }

        private void GetStartPointHandler(object setter, ActionResultEventArgs e)
        {
            _iActReceiver.RemoveAction(_pointGettingActionS);
            if (e.IsCanceled) return;

            // Set before the radius check; the retry branch sets SELECT_S again.
            _state = ActionState.NONE;

            float cs;
            float start;
            float swip;
            IxtadorPoint center = GetArcCES(out cs, out start, out swip);

            // A zero radius yields no shape and the third pick is asked for again.
            if (cs != 0)
            {
                IxtadorEllipticalArc el = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
                el.CenterPoint.CopyFrom(center);
                el.RatioMinorMajor = 1;
                el.AxisAngle = 0;
                el.MajorLength = cs;
                el.SweepAngle = swip;
                el.StartAngle = start;
                el.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc);

                // The token brackets AddNewShapes so the insertion becomes one InsertShape undo
                // step on this canvas.
                var actToken = _iActReceiver.UndoRedoStack.IssueNewToken(_iActReceiver.CanvasId, Dict.InsertShape);
                _iActReceiver.AddNewShapes(el);
                _iActReceiver.UndoRedoStack.ReturnToken(actToken);

                _iActReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                // Removes itself before selecting the new arc and raising success with default
                // args.
                _iActReceiver.RemoveAction(this);
                _iActReceiver.AddToSelectedShapes(el);

                if (_EventHandler_ActionCompleted != null)
                {
                    _EventHandler_ActionCompleted(this, new ActionResultEventArgs());
                }
            }

            //. Process to handle error correctly when these variables is same each other.
            else
            {
                _pointGettingActionS = _iActReceiver.CreatePointGettingAction();
                _iActReceiver.PushAction(_pointGettingActionS);
                _pointGettingActionS.ActionCompleted += GetStartPointHandler;
                _pointGettingActionS.Initialize(_iActReceiver);
                _state = ActionState.SELECT_S;
            }
        }

        public void Draw(IShapeDraw graphics)
        {    
            // While the second end is chosen, it previews the half circle whose diameter is the
            // chord. Example: ends (0,0) and (4,0) give center (2,0), r = 2, start angle π and
            // sweep π.
            if (_state == ActionState.SELECT_E)
            {
                graphics.SetDrawingColor(_iActReceiver.Environment.InsertingShapeColor);

                IxtadorPoint c = IxtadorPoint.MidPoint(_pointGettingActionC.AcquiredPoint, _pointGettingActionE.AcquiredPoint);
                float r = _pointGettingActionC.AcquiredPoint.DistanceFrom(_pointGettingActionE.AcquiredPoint) / 2f;
                float start = c.AngleTo(_pointGettingActionC.AcquiredPoint);
                float swip = (float)System.Math.PI;
                graphics.DrawEllipticalArc(c.X, c.Y, r, 1, 0, start, swip);
            }
            else if (_state == ActionState.SELECT_S)
            {
                float cs;
                float start;
                float swip;
                // Here s is the computed center, not a picked point.
                IxtadorPoint s = GetArcCES(out cs, out start, out swip);

                graphics.SetDrawingColor(_iActReceiver.Environment.InsertingShapeColor);
                graphics.DrawEllipticalArc(s.X, s.Y, cs, 1, 0, start, swip);

                // Draws a line from the center to the arc's midpoint at start + swip/2, showing
                // which side the center is on.
                float endX = s.X + cs * (float)System.Math.Cos(start + swip / 2f);
                float endY = s.Y + cs * (float)System.Math.Sin(start + swip / 2f);
                graphics.DrawLine(s.X, s.Y, endX, endY);
            }
        }

        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        /// <summary>
        /// Throws on a null receiver. It pushes the first-end sub-action and hooks
        /// GetCenterPointHandler before initializing it.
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
            // Escape ends the sub-action matching _state, then raises ActionCompleted with true
            // and refreshes the action layers. In NONE only the event and refresh happen.
            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                if (_state == ActionState.SELECT_E)
                    _pointGettingActionE.Terminate();
                else if (_state == ActionState.SELECT_C)
                    _pointGettingActionC.Terminate();
                else if (_state == ActionState.SELECT_S)
                    _pointGettingActionS.Terminate();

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

            // Left presses are only marked handled; point values come from the sub-actions.
            if (mouseEventArgs.Button == MouseButtons.Left)
            {
                mouseEventArgs.Handled = true;
            }
        }

        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null) throw new ArgumentNullException(Dict.CanvaseMouseEventArgObjectNotExist);

            // Each move invalidates the action layers so Draw recomputes the preview from the live
            // points.
            _iActReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
            mouseEventArgs.Handled = true;
        }

        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public void Terminate()
        {
            // Same teardown as Escape, without a key event.
            if (_state == ActionState.SELECT_E)
                _pointGettingActionE.Terminate();
            else if (_state == ActionState.SELECT_C)
                _pointGettingActionC.Terminate();
            else if (_state == ActionState.SELECT_S)
                _pointGettingActionS.Terminate();

            if (_EventHandler_ActionCompleted != null)
            {
                _EventHandler_ActionCompleted(this, new ActionResultEventArgs(true));
            }
            _iActReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
        }

        /// <summary>
        /// SELECT_C waits for the first end, SELECT_E for the second end and SELECT_S for the
        /// center-steering pick; NONE covers before Initialize and after insertion.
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
