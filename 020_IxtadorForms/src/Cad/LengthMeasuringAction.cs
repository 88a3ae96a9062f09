/*
 * Measures the distance between two picked points. A first point-getting action collects the start
 * point, and its completion handler starts a second one that uses that point as its reference.
 * While the second pick is pending, Draw renders a bracket and a length label between the first
 * point and the second action's current point. _state records which sub-action is active, so
 * Escape and Terminate end the right one. Every mouse move repaints the action layers so the
 * preview keeps up with the cursor.
 */
namespace Ixtador.Forms.Cad
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using Ixtador.Framework.Shapes;

    /// <summary>
    /// Implementation of IAction for measureing length.
    /// </summary>
    public class LengthMeasuringAction : IAction
    {
        #region fields
        /// <summary>
        /// NONE is the default value and is set again after a finished measurement. In that state
        /// Draw renders nothing, and Terminate or Escape have no sub-action to end.
        /// </summary>
        private enum State
        {
            NONE,
            WAIT_POINT1,
            WAIT_POINT2
        }

        private PointGettingAction _getPoint1;
        private PointGettingAction _getPoint2;
        private IActionReceiver _actReceiver;
        /// <summary>
        /// Bracket offset in pixels. It is set to 40 in Initialize, and Draw converts it to model
        /// units through DistanceToReal on each repaint.
        /// </summary>
        private float lineBlockSize;
        private State _state;
        #endregion fields

        /// <summary>
        /// Initializes a new instance of the <see cref="LengthMeasuringAction"/> class.
        /// </summary>
        public LengthMeasuringAction()
        {
        }

        /// <summary>
        /// Completion handler for the first pick. The finished action is removed before the cancel
        /// check, so a canceled pick still leaves the receiver, but no second pick starts and
        /// _state stays WAIT_POINT1.
        /// </summary>
        private void GetReferencePoint(object sender, ActionResultEventArgs e)
        {
            _actReceiver.RemoveAction(_getPoint1);

            if (e.IsCanceled == true)
            {
                return;
            }
            IxtadorPoint p1 = _getPoint1.AcquiredPoint.Copy();

            _getPoint2 = _actReceiver.CreatePointGettingAction();
            _getPoint2.Tooltip = _actReceiver.GetLocalizeString(global::A.VH.A(3268));

            _actReceiver.AddAction(_getPoint2);
            // The second action gets a one-element reference list holding the first point, so its
            // input is anchored there.
            List<IxtadorPoint> referencePoints = new List<IxtadorPoint>();
            referencePoints.Add(p1);
            _getPoint2.Initialize(_actReceiver, referencePoints);
            _getPoint2.ActionCompleted += GetReferencePoint2;

            _state = State.WAIT_POINT2;
        }

        /// <summary>
        /// Completion handler for the second pick. A successful pick ends the whole action and
        /// repaints the shape layers. On cancel only the sub-action is removed, and nothing else
        /// changes.
        /// </summary>
        private void GetReferencePoint2(object sender, ActionResultEventArgs e)
        {
            _actReceiver.RemoveAction(_getPoint2);

            if (e.IsCanceled == false)
            {
                _state = State.NONE;
                ActionCompleted?.Invoke(this, new ActionResultEventArgs(true, false));
                _actReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);
            }
        }

        /// <summary>
        /// Occurs when [action completed].
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        /// <summary>
        /// Draws the with.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        public void Draw(IShapeDraw graphics)
        {
            // Drawing happens only in WAIT_POINT2, which exists only after the first pick
            // succeeded. This guarantees that both _getPoint1 and _getPoint2 are set here.
            if (_state == State.WAIT_POINT2)
            {
                IxtadorPoint p1 = _getPoint1.AcquiredPoint;
                IxtadorPoint p2 = _getPoint2.AcquiredPoint;
                IxtadorPoint mid = IxtadorPoint.MidPoint(p1, p2);

                float len = IxtadorPoint.Distance(p1, p2);
                float angle = p1.AngleTo(p2);

                float blockSize = _actReceiver.DistanceToReal(lineBlockSize);

                double startx = p1.X;
                double starty = p1.Y;

                // Offsets p1 by blockSize along the direction rotated 90 degrees: (-sin, cos).
                // With p1=(0,0), p2=(10,0) and blockSize b, angle is 0 and this gives (0,b).
                double blockx = p1.X - blockSize * Math.Sin(angle);
                double blocky = p1.Y + blockSize * Math.Cos(angle);

                // Runs parallel to p1-p2 for the full length, starting from the offset point. In
                // the example that gives (10,b).
                double midx = blockx + len * Math.Cos(angle);
                double midy = blocky + len * Math.Sin(angle);

                // Goes back to the measured line at distance len along the angle, which lands on
                // p2: (10,0) in the example. This closes a three-segment bracket.
                double endx = p1.X + len * Math.Cos(angle);
                double endy = p1.Y + len * Math.Sin(angle);

                graphics.SetDrawingColor(_actReceiver.Environment.ActionGuidesAndTextColor);

                graphics.DrawLine((float)startx, (float)starty, (float)blockx, (float)blocky);
                graphics.DrawLine((float)blockx, (float)blocky, (float)midx, (float)midy);
                graphics.DrawLine((float)midx, (float)midy, (float)endx, (float)endy);

                // Font size and label offset are given in pixels and converted to model units.
                // This keeps the text the same on-screen size at any zoom.
                float fontSize = _actReceiver.DistanceToReal(14.0f);
                float offset = _actReceiver.DistanceToReal(25.0f);

                // Places the label at the bracket's middle, moved left by the 25-pixel offset and
                // up by half the font height so it sits roughly centered on the bracket line.
                float left = (float)(mid.X - blockSize * Math.Sin(angle) - offset);
                float top = (float)(mid.Y + blockSize * Math.Cos(angle) - (fontSize / 2.0f));
                string lengthString = len.ToString(global::A.VH.A(13546), System.Globalization.CultureInfo.CurrentCulture);

                graphics.SetDrawingColor(Color.Black.ToArgb());
                graphics.DrawText(global::A.VH.A(6876), FontStyle.Regular, left, top, fontSize, 0.0F, lengthString);
            }
        }

        /// <summary>
        /// Appends to context menu.
        /// </summary>
        /// <param name="menus">The menus.</param>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        /// <summary>
        /// Initializes the specified act receiver.
        /// </summary>
        /// <param name="actReceiver">The act receiver.</param>
        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException("actReceiver");
            }

            _actReceiver = actReceiver;
            lineBlockSize = 40.0f;

            _getPoint1 = _actReceiver.CreatePointGettingAction();
            _getPoint1.Tooltip = _actReceiver.GetLocalizeString(global::A.VH.A(3329));

            _actReceiver.AddAction(_getPoint1);
            // The handler is subscribed before Initialize is called on the sub-action, so a
            // completion raised during initialization is not missed.
            _getPoint1.ActionCompleted += GetReferencePoint;
            _getPoint1.Initialize(_actReceiver);

            _state = State.WAIT_POINT1;
        }

        /// <summary>
        /// Raises the <see cref="E:KeyDown" /> event.
        /// </summary>
        /// <param name="keyEventArgs">The <see cref="CanvasKeyEventArgs"/> instance containing the event data.</param>
        /// <exception cref="System.ArgumentNullException">keyEventArgs</exception>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException("keyEventArgs");
            }

            // Escape ends whichever sub-action is pending, raises ActionCompleted and repaints the
            // action layers to clear the preview. Other keys pass through unhandled.
            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                keyEventArgs.Handled = true;

                // NONE matches no case, so after a finished measurement Escape only raises the
                // event and repaints.
                switch (_state)
                {
                    case State.WAIT_POINT1:
                        _getPoint1.Terminate();
                        break;
                    case State.WAIT_POINT2:
                        _getPoint2.Terminate();
                        break;
                }

                ActionCompleted?.Invoke(this, new ActionResultEventArgs(true));

                _actReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:KeyUp" /> event.
        /// </summary>
        /// <param name="keyEventArgs">The <see cref="CanvasKeyEventArgs"/> instance containing the event data.</param>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// Raises the <see cref="E:MouseDown" /> event.
        /// </summary>
        /// <param name="mouseEventArgs">The <see cref="CanvasMouseEventArgs"/> instance containing the event data.</param>
        /// <exception cref="System.ArgumentNullException">mouseEventArgs</exception>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }

            // Only the left button is marked handled. Other buttons stay unhandled for the canvas.
            if (mouseEventArgs.Button == MouseButtons.Left)
            {
                mouseEventArgs.Handled = true;
            }
        }

        /// <summary>
        /// Raises the <see cref="E:MouseMove" /> event.
        /// </summary>
        /// <param name="mouseEventArgs">The <see cref="CanvasMouseEventArgs"/> instance containing the event data.</param>
        /// <exception cref="System.ArgumentNullException">mouseEventArgs</exception>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }

            // Repaints on every move so Draw can redraw the bracket against the second action's
            // current point. The event is always marked handled.
            _actReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
            mouseEventArgs.Handled = true;
        }

        /// <summary>
        /// Raises the <see cref="E:MouseUp" /> event.
        /// </summary>
        /// <param name="mouseEventArgs">The <see cref="CanvasMouseEventArgs"/> instance containing the event data.</param>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Raises the <see cref="E:MouseWheel" /> event.
        /// </summary>
        /// <param name="mouseEventArgs">The <see cref="CanvasMouseEventArgs"/> instance containing the event data.</param>
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Terminates this instance.
        /// </summary>
        public void Terminate()
        {
            // Same sub-action shutdown as the Escape path, without marking any key handled.
            switch (_state)
            {
                case State.WAIT_POINT1:
                    _getPoint1.Terminate();
                    break;

                case State.WAIT_POINT2:
                    _getPoint2.Terminate();
                    break;

                default:
                    break;
            }

            ActionCompleted?.Invoke(this, new ActionResultEventArgs(true));
            _actReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
        }
    }
}
