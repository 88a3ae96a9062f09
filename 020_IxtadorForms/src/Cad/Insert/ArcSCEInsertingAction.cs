using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.UndoRedo;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Ixtador.Forms.Cad.Insert
{
    /// <summary>
    /// Inserts an arc in three steps: a first point, a second point, then a sweep angle. The first
    /// point is stored in _pointGettingActionC and the second in _pointGettingActionS. The arc is
    /// centred on the second point, starts at the first and has radius equal to their distance.
    /// </summary>
    public class ArcSCEInsertingAction : IAction
    {
        private PointGettingAction _pointGettingActionC;
        private PointGettingAction _pointGettingActionS;
        private AngleGettingAction _angleGettingActionAngle;
        private float _r;
        /// <summary>
        /// Tracks which sub-action is pending, so Escape and Terminate stop only the one that is
        /// live.
        /// </summary>
        private PD _pd;

        private IActionReceiver _iActReceiver;

        private EventHandler<ActionResultEventArgs> _EventHandler_ActionCompleted;
        public event EventHandler<ActionResultEventArgs> ActionCompleted
        {
            // Lock-free subscribe: retries CompareExchange until no other thread swapped the
            // delegate in between, so no handler is lost.
            add { EventHandler<ActionResultEventArgs> eventHandler, prevHandler; eventHandler = _EventHandler_ActionCompleted; do { prevHandler = eventHandler; eventHandler = System.Threading.Interlocked.CompareExchange(ref _EventHandler_ActionCompleted, (EventHandler<ActionResultEventArgs>)Delegate.Combine(prevHandler, value), prevHandler); } while (eventHandler != prevHandler); }
            remove { EventHandler<ActionResultEventArgs> eventHandler, prevHandler; eventHandler = _EventHandler_ActionCompleted; do { prevHandler = eventHandler; eventHandler = System.Threading.Interlocked.CompareExchange(ref _EventHandler_ActionCompleted, (EventHandler<ActionResultEventArgs>)Delegate.Remove(prevHandler, value), prevHandler); } while (eventHandler != prevHandler); }
        }

        public ArcSCEInsertingAction()
        {
            _pd = PD.NONE;
        }
    
        public void Draw(IShapeDraw graphics)
        {
            graphics.SetDrawing(CADv7.GetCurrentProject(_iActReceiver).GetShapeDrawingAttribut());

            // While the second point is being picked, a rubber line joins it to the first point.
            if (_pd == PD.SELECT_S)
            {
                IxtadorPoint c = _pointGettingActionS.IxtadorPoint;
                IxtadorPoint s = _pointGettingActionC.IxtadorPoint;
                graphics.DrawLine(s.X, s.Y, c.X, c.Y);
            }

            else if (_pd == PD.SELECT_E)
            {
                IxtadorPoint c = _pointGettingActionS.IxtadorPoint;
                float angle = c.AngleTo(_pointGettingActionC.IxtadorPoint) + _angleGettingActionAngle.Angle;
                float endX = c.X + (float)(_r * System.Math.Cos(angle));
                float endY = c.Y + (float)(_r * System.Math.Sin(angle));
                graphics.DrawLine(c.X, c.Y, endX, endY);
            }

            // ARC
            if (_angleGettingActionAngle != null)
            {
                IxtadorPoint c = _pointGettingActionS.IxtadorPoint;
                IxtadorPoint s = _pointGettingActionC.IxtadorPoint;
                float angle = _angleGettingActionAngle.Angle;
                float swipAngle = (float)Ixtador.Framework.Shapes.Manipulator.Internal.Math.DirectionAngle(
                    (s.Y - c.Y), (s.X - c.X));

                // The inverse option swaps a sweep for its complement in the other direction, e.g.
                // PI/2 becomes PI/2 - 2*PI = -3*PI/2. This must match GetEndPointHandler, or the
                // preview and the stored arc differ.
                if ((CADv7.GetInputOption() & InputOptions.ArcInverse) != 0)
                {
                    if (angle >= 0) angle -= (float)(System.Math.PI * 2);
                    else angle += (float)(System.Math.PI * 2);
                }
                
                graphics.DrawArc(c.X, c.Y, c.DistanceFrom(s), 1, 0, swipAngle, angle);
            }
        }

        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        public void Initialize(IActionReceiver actReceiver)
        {
            // All later handlers use _iActReceiver, so a null receiver is rejected up front.
            if (actReceiver == null) throw new ArgumentNullException(Dict.ActionReceiverObjectNotExist);
            _iActReceiver = actReceiver;
            // The first point is asked for first; its completion chains to the next step.
            _pointGettingActionC = new PointGettingAction(actReceiver);
            _pointGettingActionC.SetRubberBand(actReceiver.GetRubberBand(RubberBand.Types.Normal));
            actReceiver.Actions.AppendCurrent(_pointGettingActionC);
            _pointGettingActionC.Completed += GetCenterPointHandler;
            _pointGettingActionC.SetMouseXYObservable(actReceiver);
            _pd = PD.SELECT_C;
        }

        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null) throw new ArgumentNullException(Dict.CanvaseKeyEventArgObjectNotExist);
            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                if (_pd == PD.SELECT_S)
                    _pointGettingActionS.Terminate();
                else if (_pd == PD.SELECT_C)
                    _pointGettingActionC.Terminate();
                else if (_pd == PD.SELECT_E)
                    _angleGettingActionAngle.Terminate();

                // Escape always reports a cancelled result (true), whatever step was active.
                if (_EventHandler_ActionCompleted != null)
                {
                    _EventHandler_ActionCompleted(this, new ActionResultEventArgs(true));
                }
                _iActReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);

                // Suppresses the key so Escape is not handled again further down.
                keyEventArgs.SetSuppress(true);
            }
        }

        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null) throw new ArgumentNullException(Dict.CanvaseMouseEventArgObjectNotExist);
                
            if (mouseEventArgs.Buttons == MouseButtons.Left)
            {
                // Lets the left click pass on to the point or angle sub-action that is current.
                mouseEventArgs.SetGoNextActionDelegArg(true);
            }
        }

        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null) throw new ArgumentNullException(Dict.CanvaseMouseEventArgObjectNotExist);

            _iActReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
            mouseEventArgs.SetGoNextActionDelegArg(true);
        }

        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public void Terminate()
        {
            if (_pd == PD.SELECT_S)
                _pointGettingActionS.Terminate();
            else if (_pd == PD.SELECT_C)
                _pointGettingActionC.Terminate();
            else if (_pd == PD.SELECT_E)
                _angleGettingActionAngle.Terminate();

            if (_EventHandler_ActionCompleted != null)
            {
                _EventHandler_ActionCompleted(this, new ActionResultEventArgs(true));
            }
            _iActReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
        }

        private void GetCenterPointHandler(object setter, ActionResultEventArgs e)
        {
            // The temporary sub-action is removed before the cancel check, so it never lingers,
            // even on cancel.
            _iActReceiver.Actions.RemoveTmp(_pointGettingActionC); 
            if (e.IsCanceled) return;

            _pointGettingActionS = new PointGettingAction(_iActReceiver);
            _pointGettingActionS.SetRubberBand(_iActReceiver.GetRubberBand(RubberBand.Types.Normal));
            _iActReceiver.Actions.AppendCurrent(_pointGettingActionS);
            _pointGettingActionS.Completed += GetStartPointHandler;
            _pointGettingActionS.SetMouseXYObservable(_iActReceiver);
            // Seeds the new point from the first point so the rubber band starts there and not at
            // a stale position.
            _pointGettingActionS.IxtadorPoint.CopyFrom(_pointGettingActionC.IxtadorPoint);

            _pd = PD.SELECT_S;
        }

        private void GetStartPointHandler(object setter, ActionResultEventArgs e)
        {
            _iActReceiver.Actions.RemoveTmp(_pointGettingActionS);
            if (e.IsCanceled) return;

            // The clones keep the radius and the angle reference fixed while later mouse moves
            // change the live points.
            IxtadorPoint c = _pointGettingActionS.IxtadorPoint.Clone();
            IxtadorPoint s = _pointGettingActionC.IxtadorPoint.Clone();
            _r = c.DistanceFrom(s);

            // A zero radius cannot form an arc, so the second point is asked for again instead of
            // the angle.
            if (_r != 0)
            {
                _angleGettingActionAngle = new AngleGettingAction(_iActReceiver);
                _angleGettingActionAngle.SetRubberBand(_iActReceiver.GetRubberBand(RubberBand.Types.Angle));
                _iActReceiver.Actions.AppendCurrent(_angleGettingActionAngle);
                _angleGettingActionAngle.Completed += GetEndPointHandler;
                // The sweep is limited to +/-36000000. A zero angle is rejected by
                // InsertAngleValidator.
                _angleGettingActionAngle.SetRef(_iActReceiver, c, s, InsertAngleValidator, -36000000f, 36000000f);
                _pd = PD.SELECT_E;
            }

            else
            {
                _pointGettingActionS = new PointGettingAction(_iActReceiver);
                _pointGettingActionS.SetRubberBand(_iActReceiver.GetRubberBand(RubberBand.Types.Normal));
                _iActReceiver.Actions.AppendCurrent(_pointGettingActionS);
                _pointGettingActionS.Completed += GetStartPointHandler;
                _pointGettingActionS.SetMouseXYObservable(_iActReceiver);
                _pointGettingActionS.IxtadorPoint.CopyFrom(_pointGettingActionC.IxtadorPoint);

                _pd = PD.SELECT_S;
            }
        }

        private void InsertAngleValidator(object sender, AngleValidationEventArgs args)
        {
            // A zero sweep would give an empty arc.
            if (args.Angle == 0) args.IsValid = false;
            else args.IsValid = true;
        }
        
        private void GetEndPointHandler(object setter, ActionResultEventArgs e)
        {
            _iActReceiver.Actions.RemoveTmp(_angleGettingActionAngle);
            if (e.IsCanceled) return;

            // Reset before building the shape, so a later Terminate stops no sub-action.
            _pd = PD.NONE;

            IxtadorPoint c = _pointGettingActionS.IxtadorPoint;
            IxtadorPoint s = _pointGettingActionC.IxtadorPoint;

            // Same inverse adjustment as in Draw, so the committed arc matches the preview.
            float curAngle = _angleGettingActionAngle.Angle;
            if ((CADv7.GetInputOption() & InputOptions.ArcInverse) != 0)
            {
                if (curAngle >= 0) curAngle -= (float)(System.Math.PI * 2);
                else curAngle += (float)(System.Math.PI * 2);
            }

            IxtadorEllipticalArc el = (IxtadorEllipticalArc)ShapeFactory.Create(IxtadorShapeType.EllipticalArc);
            el.IxtadorPoint1.CopyFrom(c);
            // E1 = 1 and E2 = 0 as in the previews' DrawArc calls; R2 is the radius, R3 the sweep
            // and SWCS the start direction.
            el.E1 = 1;
            el.E2 = 0; 
            el.R2 = c.DistanceFrom(s);
            el.R3 = curAngle;
            el.SWCS = (float)Ixtador.Framework.Shapes.Manipulator.Internal.Math.DirectionAngle(s.Y - c.Y, s.X - c.X);
            el.Manipulator = ManipulatorRepo.Create(IxtadorManipulatorType.EllipticalArc);

            // The token is created before the insert and committed after it, so the insert forms
            // one undo step.
            var actToken = new ActionToken(_iActReceiver.GetShapeDatabase(), _iActReceiver.GetShapeLayers(), Dict.InsertShape);
            _iActReceiver.CreateInsertShapeActionUnit(el);
            _iActReceiver.GetShapeDatabase().CommitActionToken(actToken);

            _iActReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
            // Removes this action from the receiver before committing and raising completion.
            _iActReceiver.Actions.RemoveCurrent();
            _iActReceiver.CommitChanges(el);

            if (_EventHandler_ActionCompleted != null)
            {
                _EventHandler_ActionCompleted(this, CADv7.GetOkResult());
            }
        }

        private enum PD
        {
            NONE = 0,
            SELECT_S = 1,
            SELECT_C = 2,
            SELECT_E = 3
        }
    }
}
