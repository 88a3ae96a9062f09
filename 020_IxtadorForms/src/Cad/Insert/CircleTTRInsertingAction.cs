/*
 * An interactive drawing tool that creates a circle touching two picked shapes at a chosen
 * diameter, by chaining picking sub-actions pushed onto the receiver. Initialize starts a shape
 * pick. Its completion handler starts a second shape pick, whose completion starts a point pick.
 * During the point pick, each mouse move recomputes a construction shape and a candidate circle
 * through MathExtension.TireTipRadius; Draw previews them and records the diameter, and a numeric
 * box near the centre takes a typed diameter. The circle is committed either by the point pick
 * completing or by a typed value passing TireTipRadiusDiameterValidate; each commit is bracketed
 * by an undo token. Escape or Terminate ends whichever sub-action is live and reports a canceled
 * result.
 */
namespace Ixtador.Forms.Cad.Insert
{
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.UndoRedo;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using System.ComponentModel;

    /// <summary>
    /// Tool that builds a circle touching two picked shapes. It runs in phases: Phase.B waits for the
    /// first shape, Phase.C for the second, Phase.D previews the circle under the mouse and takes a
    /// diameter in a text box. Phase.A is set after the last step ends, whether it finished or was
    /// canceled.
    /// </summary>
    public class CircleTTRInsertingAction : IAction, IDisposable
    {
        #region 멤버 변수

        /// <summary>
        /// Selects which sub-action KeyDown and Terminate end, and which branch MouseMove and Draw
        /// take.
        /// </summary>
        private Phase _curPhase;

        /// <summary>
        /// Set in Initialize; every other member dereferences it, so Initialize must run first.
        /// </summary>
        private IActionReceiver _actReceiver;

        /// <summary>
        /// First pick; its first acquired shape and click point feed both geometry calls and the
        /// Phase.C highlight.
        /// </summary>
        private ShapeGettingAction _getLineL;

        /// <summary>
        /// Second pick; its click point also seeds the first preview when Phase.D starts.
        /// </summary>
        private ShapeGettingAction _getLineR;

        /// <summary>
        /// Point pick live in Phase.D; its completion commits _undoCircle, and ValidateCenter
        /// terminates it when a typed diameter is accepted.
        /// </summary>
        private PointGettingAction _getCenter;

        /// <summary>
        /// Construction shape returned by TireTipRadius, drawn dashed. ValidateCenter requires it
        /// non-null. A later null result leaves the previous value in place.
        /// </summary>
        private IxtadorShape _circleShape;

        /// <summary>
        /// Cloned candidate circle from the last successful ValidateLines; its centre positions the
        /// diameter box and it is what a completed point pick adds.
        /// </summary>
        private IxtadorEllipticalArc _undoCircle;

        /// <summary>
        /// Taken from _undoCircle in each Phase.D Draw, so the input box shows the previewed value
        /// until the user types.
        /// </summary>
        private float _diameter;

        /// <summary>
        /// True after any text change in the box. While true, mouse moves skip recomputation so the
        /// preview does not overwrite what the user typed. Cleared by LostFocus or an accepted
        /// diameter.
        /// </summary>
        private bool _updateInput;

        /// <summary>
        /// Created in Initialize and hosted by the receiver as a controller. Removed and disposed
        /// on completion, on an accepted diameter, on Escape or on Terminate.
        /// </summary>
        private NumericTextBox _diaInput;

        /// <summary>
        /// Backing delegate for ActionCompleted: raised with default args on success and with
        /// ActionResultEventArgs(true) on cancel.
        /// </summary>
        private EventHandler<ActionResultEventArgs> _actionCompleted;

        /// <summary>
        /// Set only by Dispose(true), so repeat Dispose calls do nothing more.
        /// </summary>
        private bool _disposed;
        #endregion

        #region 생성자 / 소멸자

        /// <summary>
        /// Does nothing; Initialize must be called before any input or Draw call reaches the
        /// action.
        /// </summary>
        public CircleTTRInsertingAction()
        {
        }
        #endregion

        #region event

        public event EventHandler<ActionResultEventArgs> ActionCompleted
        {
            // Lock-free subscribe: combine with the current delegate and publish with
            // CompareExchange. If another thread swapped the field in between, the returned value
            // differs and the loop retries, so no handler is lost.
            add
            {
                EventHandler<ActionResultEventArgs> priorHandler = _actionCompleted;
                EventHandler<ActionResultEventArgs> newHandler;
                do
                {
                    newHandler = priorHandler;
                    EventHandler<ActionResultEventArgs> combinedHandler = (EventHandler<ActionResultEventArgs>)System.Delegate.Combine(newHandler, value);
                    priorHandler = System.Threading.Interlocked.CompareExchange(ref _actionCompleted, combinedHandler, newHandler);
                }
                while (priorHandler != newHandler);
            }
            // Same compare-and-swap loop as add, using Delegate.Remove; removing a handler that is
            // not subscribed leaves the delegate unchanged.
            remove
            {
                EventHandler<ActionResultEventArgs> priorHandler = _actionCompleted;
                EventHandler<ActionResultEventArgs> newHandler;
                do
                {
                    newHandler = priorHandler;
                    EventHandler<ActionResultEventArgs> remainingHandler = (EventHandler<ActionResultEventArgs>)System.Delegate.Remove(newHandler, value);
                    priorHandler = System.Threading.Interlocked.CompareExchange(ref _actionCompleted, remainingHandler, newHandler);
                }
                while (priorHandler != newHandler);
            }
        }

        #endregion

        #region member F/N

        /// <summary>
        /// The first shape is chosen. Begin picking the second with the same shape-type filter. A
        /// cancel keeps the phase at Phase.B.
        /// </summary>
        private void GetLineL_ActionCompleted(object sender, ActionResultEventArgs args)
        {
            // Popped from the receiver before the cancel check, so a canceled first pick is also
            // removed.
            _actReceiver.RemoveAction(_getLineL);
            if (!args.IsCanceled)
            {
                this._getLineR = _actReceiver.CreateShapeGettingAction();
                _getLineR.Tooltip = _actReceiver.GetLocalizeString(StringTable.Get(1902));
                System.EventHandler<ShapeValidationEventArgs> shapeValidationEventHandler;
                shapeValidationEventHandler = new System.EventHandler<ShapeValidationEventArgs>(this._getLineR_ShapeValidation);
                // The completion handler is attached before the sub-action is pushed and
                // initialized, so no completion can be missed.
                _getLineR.ActionCompleted += new System.EventHandler<ActionResultEventArgs>(this._getLineR_ActionCompleted);
                _actReceiver.PushAction(_getLineR);
                _getLineR.Initialize(_actReceiver, SelectionMethods.ClickOnTheShape, shapeValidationEventHandler);
                // Draw now highlights the first pick while the second is chosen.
                _curPhase = Phase.C;
            }
        }

        private void _getLineR_ActionCompleted(object sender, ActionResultEventArgs args)
        {
            // As with the first pick, the sub-action is removed whether or not it was canceled.
            _actReceiver.RemoveAction(_getLineR);
            if (!args.IsCanceled)
            {
                _getCenter = _actReceiver.CreatePointGettingAction();
                _getCenter.Tooltip = _actReceiver.GetLocalizeString(StringTable.Get(1486));
                _getCenter.ActionCompleted += new EventHandler<ActionResultEventArgs>(_getCenter_ActionCompleted);
                _actReceiver.PushAction(_getCenter);
                _getCenter.Initialize(_actReceiver);
                // The cursor switches from selecting to inserting because the user now places the
                // circle rather than picking shapes.
                _actReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Inserting);
                _curPhase = Phase.D;
                // Computes the first preview at the second click point, so a circle shows before
                // the mouse moves.
                this._getCenter_PointValidation(this._getLineR.ClickedPoint);
            }
        }

        private void _getCenter_ActionCompleted(object sender, ActionResultEventArgs args)
        {
            // The point pick ends here either by a click or by Terminate; both paths remove it
            // first.
            _actReceiver.RemoveAction(_getCenter);
            if (!args.IsCanceled)
            {
                if (this._undoCircle != null)
                {
                    // Commits only a non-degenerate candidate: a MajorLength of 0 gives diameter 0
                    // and nothing is added, but the box is still torn down and completion is
                    // raised.
                    if (2f * this._undoCircle.MajorLength != 0)
                    {
                        // Issuing a token before AddNewShapes and returning it after groups the
                        // insertion as one undoable step.
                        ActionToken undoToken = _actReceiver.UndoRedoStack.IssueNewToken(_actReceiver.CanvasId, StringTable.Get(29000));
                        _actReceiver.AddNewShapes(_undoCircle);
                        _actReceiver.UndoRedoStack.ReturnToken(undoToken);
                        _actReceiver.ClearSelectedShapes();
                        // The new circle becomes the sole selection.
                        _actReceiver.AddToSelectedShapes(_undoCircle);
                    }
                }
                // Handlers are detached before the box is removed and disposed, so focus or
                // validation events raised during teardown do not call back into this action. The
                // `-=` with a new delegate works because delegates compare equal by target and
                // method.
                _diaInput.TextChanged -= new EventHandler(_diaInput_TextChanged);
                _diaInput.Validating -= new CancelEventHandler(_diaInput_Validating);
                _diaInput.LostFocus -= new EventHandler(_diaInput_LostFocus);
                _actReceiver.RemoveController(_diaInput);
                _diaInput.Dispose();
                _actReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);
                if (this._actionCompleted != null)
                {
                    this._actionCompleted(this, new ActionResultEventArgs());
                }
            }
            // The canceled path raises no event here; Escape and Terminate raise their own
            // canceled result.
            this._curPhase = Phase.A;
        }

        #endregion

        #region member F/N

        /// <summary>
        /// Recomputes the construction shape and candidate circle for the cursor point. Both picks
        /// must have acquired a shape; otherwise, or when TireTipRadius returns null, the previous
        /// preview stays as it was.
        /// </summary>
        private void ValidateLines(IxtadorPoint point)
        {
            IxtadorShape shapeL = null;
            IxtadorEllipticalArc undoShape = null;
            List<IxtadorShape> shapesForL = _getLineL.AcquiredShapes;
            List<IxtadorShape> shapesForR = _getLineR.AcquiredShapes;
            IxtadorPoint pointForL = _getLineL.ClickedPoint;
            IxtadorPoint pointForR = _getLineR.ClickedPoint;
            List<float> clipDistances = new List<float>();
            // Four identical tolerances, each being the selection distance in pixels converted to
            // real units, are passed to TireTipRadius.
            clipDistances.Add(_actReceiver.DistanceToReal(_actReceiver.Environment.SelectionPixelDistance));
            clipDistances.Add(_actReceiver.DistanceToReal(_actReceiver.Environment.SelectionPixelDistance));
            clipDistances.Add(_actReceiver.DistanceToReal(_actReceiver.Environment.SelectionPixelDistance));
            clipDistances.Add(_actReceiver.DistanceToReal(_actReceiver.Environment.SelectionPixelDistance));
            if (shapesForL.Count > 0)
            {
                if (shapesForR.Count > 0)
                {
                    shapeL = Framework.MathExtension.TireTipRadius(shapesForL[0], shapesForR[0], pointForL, pointForR, point, clipDistances, out undoShape);
                    if (shapeL != null)
                    {
                        this._circleShape = shapeL;
                        if (undoShape != null)
                        {
                            // The clone keeps a separate copy that is later added to the canvas.
                            this._undoCircle = (IxtadorEllipticalArc)undoShape.Clone();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tries to commit a circle of the typed diameter. It returns true only when
        /// TireTipRadiusDiameterValidate accepts; otherwise it rewrites the box text and returns
        /// false so Validating can cancel.
        /// </summary>
        private bool ValidateCenter(float diameter)
        {
            bool valid = false;
            List<IxtadorShape> shapesForL = _getLineL.AcquiredShapes;
            List<IxtadorShape> shapesForR = _getLineR.AcquiredShapes;
            IxtadorPoint pointForL = _getLineL.ClickedPoint;
            IxtadorPoint pointForR = _getLineR.ClickedPoint;
            IxtadorEllipticalArc undoShape = null;
            if (shapesForL.Count > 0)
            {
                if (shapesForR.Count > 0)
                {
                    if (this._circleShape != null)
                    {
                        // Needs the construction shape from a prior mouse preview; without it the
                        // method returns false and leaves the text unchanged.
                        valid = Framework.MathExtension.TireTipRadiusDiameterValidate(shapesForL[0], shapesForR[0], pointForL, pointForR, diameter, _circleShape, out undoShape);
                        if (valid)
                        {
                            // The circle is committed here instead of by a click, so the point
                            // pick is ended.
                            _getCenter.Terminate();
                            if (undoShape != null)
                            {
                                // The shape returned by the validator is committed, not the
                                // mouse-preview _undoCircle.
                                ActionToken undoToken = _actReceiver.UndoRedoStack.IssueNewToken(_actReceiver.CanvasId, StringTable.Get(29000));
                                _actReceiver.AddNewShapes(undoShape);
                                _actReceiver.UndoRedoStack.ReturnToken(undoToken);
                                _actReceiver.ClearSelectedShapes();
                                _actReceiver.AddToSelectedShapes(undoShape);
                            }
                            _diaInput.TextChanged -= new EventHandler(_diaInput_TextChanged);
                            _diaInput.Validating -= new CancelEventHandler(_diaInput_Validating);
                            _actReceiver.RemoveController(_diaInput);
                            _diaInput.Dispose();
                            _actReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);
                            if (this._actionCompleted != null)
                            {
                                this._actionCompleted(this, new ActionResultEventArgs());
                            }
                        }
                        else
                        {
                            // On rejection a reference point is taken from the construction shape:
                            // a line's StartPoint or a polyline's last point. Other shape types
                            // leave it null.
                            IxtadorPoint intersectPoint = null;
                            if (_circleShape.ShapeType == IxtadorShapeType.Line)
                            {
                                intersectPoint = ((IxtadorLine)_circleShape).StartPoint;
                            }
                            else if (_circleShape.ShapeType == IxtadorShapeType.Polyline)
                            {
                                IxtadorPolyline regidPolyline = ((IxtadorPolyline)_circleShape);
                                intersectPoint = regidPolyline.Points[regidPolyline.Points.Count - 1];
                            }
                            if (intersectPoint != null)
                            {
                                List<float> clipDistances = new List<float>();
                                clipDistances.Add(_actReceiver.DistanceToReal(_actReceiver.Environment.SelectionPixelDistance));
                                clipDistances.Add(_actReceiver.DistanceToReal(_actReceiver.Environment.SelectionPixelDistance));
                                clipDistances.Add(_actReceiver.DistanceToReal(_actReceiver.Environment.SelectionPixelDistance));
                                clipDistances.Add(_actReceiver.DistanceToReal(_actReceiver.Environment.SelectionPixelDistance));
                                // Recomputes the candidate at that reference point so the box can
                                // show the diameter that would fit there.
                                IxtadorShape shapeL = Framework.MathExtension.TireTipRadius(shapesForL[0], shapesForR[0], pointForL, pointForR, intersectPoint, clipDistances, out undoShape);
                                if (undoShape != null)
                                {
                                    // The value shown is twice MajorLength; for example,
                                    // MajorLength 5 gives 10, formatted into the box text.
                                    float radius = 2f * undoShape.MajorLength;
                                    this._diaInput.Text = string.Format(StringTable.Get(29027), radius.ToString());
                                }
                                else
                                {
                                    // No candidate at the reference point, so a fixed message
                                    // replaces the text.
                                    this._diaInput.Text = StringTable.Get(29148);
                                }
                            }
                            else
                            {
                                this._diaInput.Text = StringTable.Get(29148);
                            }
                        }
                    }
                }
            }

            // False makes _diaInput_Validating cancel, which keeps focus in the box.
            return valid;
        }

        /// <summary>
        /// Called on each Phase.D mouse move and once when Phase.D starts. It is skipped while the
        /// user is typing. The box is repositioned and focused only once a construction shape
        /// exists.
        /// </summary>
        private void _getCenter_PointValidation(IxtadorPoint point)
        {
            if (!_updateInput)
            {
                this.ValidateLines(point);
                _getCenter.Tooltip = StringTable.Get(29187);
                if (this._circleShape != null)
                {
                    this._setTopContorl();
                    this._eventInputNoti();
                }
            }
        }

        /// <summary>
        /// Builds the diameter box once per action. The box stays out of tab order until phase
        /// Phase.D, and values below 0 are not accepted.
        /// </summary>
        private void _eventInputInit()
        {
            _diaInput = new NumericTextBox();
            _diaInput.TextFormat = StringTable.Get(27419);
            _diaInput.TabStop = false;
            _diaInput.Multiline = true;
            _diaInput.Minimum = 0.0f;
            _diaInput.BorderStyle = BorderStyle.FixedSingle;
            // On a fresh action _diameter is still 0, because Draw has not yet run in Phase.D.
            _diaInput.Value = _diameter;
            _diaInput.TextChanged += new EventHandler(_diaInput_TextChanged);
            _diaInput.Validating += new CancelEventHandler(_diaInput_Validating);
            _diaInput.LostFocus += new System.EventHandler(_diaInput_LostFocus);
            _actReceiver.AddController(_diaInput);
        }

        /// <summary>
        /// In Phase.D this puts focus in the box so typed digits go to the diameter. In other phases
        /// it only takes the box out of tab order.
        /// </summary>
        private void _eventInputNoti()
        {
            if (_curPhase == Phase.D)
            {
                if (!_diaInput.Focused)
                {
                    _diaInput.TabStop = true;
                    bool result = _diaInput.Focus();
                }
            }
            else
            {
                if (_diaInput.Focused)
                {
                    _diaInput.TabStop = false;
                }
            }
        }
        /// <summary>
        /// Places the box up and to the left of the candidate's centre and refreshes its value. For
        /// example, a centre at pixel (400,300) with an 80×20 box gives location (300,275). It does
        /// nothing while there is no candidate.
        /// </summary>
        private void _setTopContorl()
        {
            if (_undoCircle != null)
            {
                Point diameterInputPosition = new Point();
                diameterInputPosition = Point.Round(
                    this._actReceiver.ToPixel(_undoCircle.CenterPoint.X, _undoCircle.CenterPoint.Y).ToPointF());
                diameterInputPosition.X -= (int)(_diaInput.Width * 1.25);
                diameterInputPosition.Y -= (int)(_diaInput.Height * 1.25);
                _diaInput.Location = diameterInputPosition;
                _diaInput.Value = _diameter;
            }
        }

        /// <summary>
        /// Leaving the box re-enables mouse-driven previews. In Phase.D, _eventInputNoti then moves
        /// focus back into the box.
        /// </summary>
        private void _diaInput_LostFocus(object sender, EventArgs e)
        {
            _updateInput = false;
            if (this._circleShape != null)
            {
                _setTopContorl();
                this._eventInputNoti();
            }
        }

        /// <summary>
        /// Runs when the box loses focus through validation. An accepted diameter commits the
        /// circle; a rejected one sets Cancel, so WinForms keeps focus in the box.
        /// </summary>
        private void _diaInput_Validating(object sender, CancelEventArgs e)
        {
            float tempDiameter = _diaInput.Value;
            if (this.ValidateCenter(tempDiameter))
            {
                _updateInput = false;
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Any edit, including typed digits, pauses the mouse-driven preview.
        /// </summary>
        private void _diaInput_TextChanged(object sender, EventArgs e)
        {
            _updateInput = true;
        }

        /// <summary>
        /// Returns i such that segment (i, i+1 mod count) lies nearest the point. It needs at least
        /// two points. It starts with segment 0–1, then checks (n−1, n). A closed polyline gets one
        /// extra pass whose modulo wraps to the closing segment. For 4 closed points, n runs 2..4,
        /// checking 1–2, 2–3 and 3–0, so 3 means the closing segment. The strict `&lt;` keeps the
        /// earlier segment on ties.
        /// </summary>
        private static int NearestIndex(IxtadorPolyline regidPolyline, IxtadorPoint point)
        {
            float nearestDistance;
            int nearestIndex;
            List<IxtadorPoint> allpoints = regidPolyline.Points;
            float distance = point.DistanceFrom(allpoints[0], allpoints[1]);
            int vertexCount = regidPolyline.IsClosed ? allpoints.Count + 1 : allpoints.Count;
            nearestIndex = 0;
            for (int n = 2; n < vertexCount; n++)
            {
                nearestDistance = point.DistanceFrom(allpoints[(n - 1) % allpoints.Count], allpoints[n % allpoints.Count]);
                if (nearestDistance < distance)
                {
                    distance = nearestDistance;
                    nearestIndex = n - 1;
                }
            }
            return nearestIndex;
        }

        /// <summary>
        /// Filters the selection in place. If the first shape is an accepted type, every later
        /// entry is removed from the end down to index 1; otherwise the list is cleared. A null or
        /// empty list is left alone.
        /// </summary>
        private void _getLineR_ShapeValidation(object sender, ShapeValidationEventArgs args)
        {
            IList<IxtadorShape> results = args.SelectedShapeList;
            bool checkLineL = false;
            if (results != null)
            {
                if (results.Count > 0)
                {
                    if (CircleTTRInsertingAction.ValidateShapeType(results[0]))
                    {
                        checkLineL = true;
                    }
                    if (!checkLineL)
                    {
                        results.Clear();
                    }
                    else
                    {
                        for (int n = results.Count - 1; n > 0; n--)
                        {
                            results.RemoveAt(n);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Accepts only lines, polylines and elliptical arcs as tangent targets.
        /// </summary>
        private static bool ValidateShapeType(IxtadorShape shape)
        {
            if (shape.ShapeType == IxtadorShapeType.Line || shape.ShapeType == IxtadorShapeType.Polyline || shape.ShapeType == IxtadorShapeType.EllipticalArc)
            {
                return true;
            }
            return false;
        }

        #endregion

        #region IAction 멤버

        /// <summary>
        /// In Phase.C this highlights the first pick. For a polyline that is only the nearest segment.
        /// In Phase.D it shows the faded construction shape, the result circle and a crosshair at its
        /// center.
        /// </summary>
        public void Draw(IShapeDraw graphics)
        {
            // Hotspot size converted from pixels to real units, used as the size of the centre
            // crosshair.
            float scale = _actReceiver.DistanceToReal(_actReceiver.Environment.HotspotPixelSize);
            graphics.SetDrawingColor(_actReceiver.Environment.InsertingShapeColor);
            if (this._curPhase == Phase.C)
            {
                List<IxtadorShape> regidShapesL = _getLineL.AcquiredShapes;
                IxtadorPoint regidCenter = _getLineL.ClickedPoint;
                if (regidShapesL.Count > 0)
                {
                    if (regidShapesL[0].ShapeType == IxtadorShapeType.Polyline)
                    {
                        IxtadorPolyline regidPLine = ((IxtadorPolyline)regidShapesL[0]);
                        List<IxtadorPoint> allpoints = regidPLine.Points;
                        int index = CircleTTRInsertingAction.NearestIndex(regidPLine, regidCenter);
                        if (index >= 0)
                        {
                            // The modulo wraps the closing segment of a closed polyline back to
                            // vertex 0.
                            graphics.DrawLine(allpoints[index % allpoints.Count], allpoints[(index + 1) % allpoints.Count]);
                        }
                    }
                    else
                    {
                        graphics.DrawShape(regidShapesL[0]);
                    }
                }
            }
            if (this._curPhase == Phase.D)
            {
                if (this._circleShape != null)
                {
                    graphics.EnableDashMode();
                    graphics.DrawShape(this._circleShape);
                    graphics.DisableDashMode();
                    if (this._undoCircle != null)
                    {
                        graphics.DrawShape(this._undoCircle);
                        graphics.DrawNonEditableHotspot(this._undoCircle.CenterPoint.X, this._undoCircle.CenterPoint.Y, scale, _actReceiver.Environment.NonEditableHotspotColor);
                        // Recorded so _setTopContorl can show the previewed diameter, for example
                        // MajorLength 5 gives 10.
                        _diameter = 2f * this._undoCircle.MajorLength;
                    }
                }
            }
        }

        /// <summary>
        /// This tool adds no context-menu entries.
        /// </summary>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        /// <summary>
        /// Begins the first shape pick. The input box is made here but gets no focus before Phase.D.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException(StringTable.Get(14074));
            }
            _actReceiver = actReceiver;
            this._getLineL = _actReceiver.CreateShapeGettingAction();
            _getLineL.Tooltip = _actReceiver.GetLocalizeString(StringTable.Get(1753));
            System.EventHandler<ShapeValidationEventArgs> shapeValidationEventHandler;
            // The first pick uses the same validation handler as the second, so both accept only
            // one line, polyline or elliptical arc.
            shapeValidationEventHandler = new System.EventHandler<ShapeValidationEventArgs>(this._getLineR_ShapeValidation);

            _getLineL.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.GetLineL_ActionCompleted);

            // Clears any existing selection so the pick starts from nothing selected.
            _actReceiver.ClearSelectedShapes();
            _actReceiver.PushAction(_getLineL);
            _getLineL.Initialize(_actReceiver, SelectionMethods.ClickOnTheShape, shapeValidationEventHandler);
            _actReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            _curPhase = Phase.B;
            // The box is created last, once _actReceiver is set, because _eventInputInit registers
            // it with the receiver.
            this._eventInputInit();
        }

        /// <summary>
        /// Only Escape is handled. It ends the sub-action for the current phase and disposes the
        /// box, then raises a canceled result and repaints the action layers. Other keys pass
        /// through untouched.
        /// </summary>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException(StringTable.Get(27359));
            }
            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                if (_curPhase == Phase.B)
                {
                    _getLineL.Terminate();
                }
                else if (_curPhase == Phase.C)
                {
                    _getLineR.Terminate();
                }
                else if (_curPhase == Phase.D)
                {
                    _getCenter.Terminate();
                }
                _actReceiver.RemoveController(_diaInput);
                _diaInput.Dispose();
                if (_actionCompleted != null)
                {
                    _actionCompleted(this, new ActionResultEventArgs(true));
                }
                _actReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
                keyEventArgs.Handled = true;
            }
        }

        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(StringTable.Get(14097));
            }
            // Left presses are marked handled; the pushed sub-actions do the actual picking.
            if (mouseEventArgs.Button == MouseButtons.Left)
            {
                mouseEventArgs.Handled = true;
            }
        }

        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(StringTable.Get(14097));
            }
            // The pick phases keep the selecting cursor in place while the mouse moves.
            if (this._curPhase == Phase.B || this._curPhase == Phase.C)
            {
                this._actReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            }
            if (_curPhase == Phase.D)
            {
                // The event's X and Y are copied into a point and used as the candidate location
                // for the preview.
                IxtadorPoint point = new IxtadorPoint();
                point.X = mouseEventArgs.X;
                point.Y = mouseEventArgs.Y;
                _getCenter_PointValidation(point);
            }
            // Every move repaints the action layers so the preview follows the cursor.
            mouseEventArgs.Handled = true;
            _actReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
        }

        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Cancels like Escape, but also restores the selecting cursor. It reads _curPhase, so it
        /// must run after Initialize.
        /// </summary>
        public void Terminate()
        {
            if (_curPhase == Phase.B)
            {
                _getLineL.Terminate();
            }
            else if (_curPhase == Phase.C)
            {
                _getLineR.Terminate();
            }
            else if (_curPhase == Phase.D)
            {
                _getCenter.Terminate();
            }
            _actReceiver.RemoveController(_diaInput);
            _diaInput.Dispose();
            if (_actionCompleted != null)
            {
                _actionCompleted(this, new ActionResultEventArgs(true));
            }
            _actReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            _actReceiver.Invalidate(InvalidateViewLevels.ActionLayers);

        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the box if one exists; the managed-only path is the only one that does any
        /// work.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                if (disposing)
                {
                    if (_diaInput != null)
                    {
                        _diaInput.Dispose();
                    }
                    this._disposed = true;
                }
            }
        }

        #endregion

        #region enums

        /// <summary>
        /// A: finished or canceled; B: first pick; C: second pick; D: placing the circle and typing
        /// its diameter.
        /// </summary>
        private enum Phase
        {
            A,
            B,
            C,
            D
        }
        #endregion
    }
}
