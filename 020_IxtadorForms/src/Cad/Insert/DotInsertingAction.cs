/*
 * Tool that inserts a single dot at a picked point. Initialize pushes a point-getting sub-action
 * and waits for it. When it completes, a dot from ShapeFactory is placed at the acquired point,
 * added under an undo token and made the sole selection, then ActionCompleted fires. Draw previews
 * the dot at the sub-action's current point on each repaint. Terminate ends the pick and reports a
 * canceled result.
 */
namespace Ixtador.Forms.Cad.Insert
{
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.UndoRedo;
    using Ixtador.Framework.Factory;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Drawing.Drawing2D;

    public class DotInsertingAction : IAction
    {
        #region field

        private IActionReceiver _actReceiver;

        /// <summary>
        /// The only sub-action; it supplies both the preview location and the final location.
        /// </summary>
        private PointGettingAction _getPoint;

        /// <summary>
        /// Backing delegate: raised with default args after insertion and with
        /// ActionResultEventArgs(true) from Terminate.
        /// </summary>
        private EventHandler<ActionResultEventArgs> _actionCompleted;

        #endregion

        #region contructor

        /// <summary>
        /// Does nothing; Initialize must run before Draw or any input call, because they use the
        /// receiver and the pick.
        /// </summary>
        public DotInsertingAction()
        { 
        }

        #endregion

        #region event

        public event EventHandler<ActionResultEventArgs> ActionCompleted
        {
            // Compare-and-swap loop: retries until the combined delegate replaces the exact value
            // it was built from, so concurrent subscriptions are not lost.
            add
            {
                var priorHandler = _actionCompleted;
                EventHandler<ActionResultEventArgs> newHandler;
                do
                {
                    newHandler = priorHandler;
                    var combinedHandler = (EventHandler<ActionResultEventArgs>)System.Delegate.Combine(newHandler, value);
                    priorHandler = System.Threading.Interlocked.CompareExchange(ref _actionCompleted, combinedHandler, newHandler);
                }
                while (priorHandler != newHandler);
            }
            // Mirrors add with Delegate.Remove under the same retry rule.
            remove
            {
                var priorHandler = _actionCompleted;
                EventHandler<ActionResultEventArgs> newHandler;
                do
                {
                    newHandler = priorHandler;
                    var remainingHandler = (EventHandler<ActionResultEventArgs>)System.Delegate.Remove(newHandler, value);
                    priorHandler = System.Threading.Interlocked.CompareExchange(ref _actionCompleted, remainingHandler, newHandler);
                }
                while (priorHandler != newHandler);
            }
        }

        #endregion

        #region priviate function

        private void _getPoint_ActionCompleted(object sender, ActionResultEventArgs args)
        {
            // Removed before the cancel check, so a canceled pick is also popped; on cancel no dot
            // is made and no event is raised here.
            _actReceiver.RemoveAction(_getPoint);
            if (!args.IsCanceled)
            {
                IxtadorDot tempDot = (IxtadorDot)ShapeFactory.CreateShape(IxtadorShapeType.Dot);
                tempDot.X = _getPoint.AcquiredPoint.X;
                tempDot.Y = _getPoint.AcquiredPoint.Y;
                // Token issued before and returned after AddNewShapes, so the dot is one undoable
                // step.
                ActionToken undoToken = _actReceiver.UndoRedoStack.IssueNewToken(_actReceiver.CanvasId, global::A.VH.A(29216));
                _actReceiver.AddNewShapes(tempDot);
                _actReceiver.UndoRedoStack.ReturnToken(undoToken);
                _actReceiver.ClearSelectedShapes();
                // The new dot becomes the only selected shape.
                _actReceiver.AddToSelectedShapes(tempDot);
                if (_actionCompleted != null)
                {
                    this._actionCompleted(this, new ActionResultEventArgs());
                }
            }
        }

        #endregion

        #region IAction 멤버

        /// <summary>
        /// Builds a fresh preview dot on each paint; nothing is added to the canvas here.
        /// </summary>
        public void Draw(IShapeDraw graphics)
        {
            graphics.SetDrawingColor(_actReceiver.Environment.InsertingShapeColor);
            IxtadorDot tempDot = (IxtadorDot)ShapeFactory.CreateShape(IxtadorShapeType.Dot);
            tempDot.X = _getPoint.AcquiredPoint.X;
            tempDot.Y = _getPoint.AcquiredPoint.Y;
            graphics.DrawDot(tempDot);
        }

        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException(global::A.VH.A(14074));
            }
            _actReceiver = actReceiver;
            _getPoint = _actReceiver.CreatePointGettingAction();
            _getPoint.Tooltip = _actReceiver.GetLocalizeString(global::A.VH.A(2012));
            _actReceiver.PushAction(_getPoint);
            // Subscribed before _getPoint.Initialize runs, so its completion cannot be missed.
            _getPoint.ActionCompleted += new EventHandler<ActionResultEventArgs>(_getPoint_ActionCompleted);
            _getPoint.Initialize(_actReceiver);
        }

        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
        }

        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            // A null argument throws; left presses are marked handled, and the point pick does the
            // picking.
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(global::A.VH.A(14097));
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
                throw new ArgumentNullException(global::A.VH.A(14097));
            }
            // Repaints the action layer on every move so the preview dot tracks the pick.
            _actReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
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
            // Ends the pick first, then reports a canceled result and repaints.
            _getPoint.Terminate();
            if (_actionCompleted != null)
            {
                _actionCompleted(this, new ActionResultEventArgs(true));
            }
            _actReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
        }
        #endregion
    }
}
