/*
 * Runs an interactive trim command on the canvas, using shapes of five curve types as cutting
 * edges. The user trims by clicking a shape, by dragging a rectangle that starts on empty space,
 * or by drawing a fence polyline. Picking is done by short-lived shape-getting and point-getting
 * sub-actions pushed onto the receiver. Their completion handlers perform the trim and push the
 * next sub-action, and _trimmingState records which input is active. Each trim replaces the picked
 * shape with its pieces in the document and in _cuttingShapes. On exit, RebuildResult replays the
 * recorded fence and rectangle steps through the receiver.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;
using Ixtador.Forms.Overall;
using IxtadorForms.Drawing.Editing;

namespace Ixtador.Forms.Cad.Operation
{
    public class TrimmingAction : IAction
    {
        private IActionReceiver _actionReceiver;
        private ShapeGettingAction _boundarySelectingAction;
        private ContextMenuItemInfo _buttonUndo;
        /// <summary>
        /// Every eligible shape of the document, used both as the cutting edges passed to the
        /// trimmers and as the set that Draw highlights; trimmed shapes are swapped for their
        /// pieces here so later cuts see the new geometry.
        /// </summary>
        private List<IxtadorShape> _cuttingShapes;
        private IxtadorShape _highlightedShape;
        /// <summary>
        /// Private step history of this command, separate from the receiver's UndoRedoStack;
        /// Initialize creates both stacks, so Undo, Redo and menu building need Initialize to have
        /// run.
        /// </summary>
        private Stack<TrimStep> _redoStack;
        private Stack<TrimStep> _undoStack;
        private ContextMenuItemInfo _buttonRedo;
        private ContextMenuItemInfo _buttonTrim;
        /// <summary>
        /// Fence vertices picked so far, in click order; TrimByFence empties it.
        /// </summary>
        private List<IxtadorPoint> _polylineToCut;
        private PointGettingAction _polylineToCutSelectingAction;
        /// <summary>
        /// Records which input is being collected; key, mouse, menu and drawing code all branch on
        /// it.
        /// </summary>
        private TrimmingState _trimmingState;
        /// <summary>
        /// Rectangle corners in canvas coordinates: the start comes from the click on empty space,
        /// and the end follows the mouse.
        /// </summary>
        private IxtadorPoint _rectangleStartPoint;
        private IxtadorPoint _rectangleEndPoint;
        /// <summary>
        /// Holds the cursor position while a fence is drawn, and Draw ends the rubber-band segment
        /// at it.
        /// </summary>
        private IxtadorPoint _trimFenceStartPoint;
        private ContextMenuItemInfo _buttonBackSpace;
        private ContextMenuItemInfo _buttonReturn;
        private TrimMode _trimMode;

        // Handled ActionCompleted event
        private EventHandler<ActionResultEventArgs> _actionCompleted;

        public TrimmingAction()
        {
            this.ModeOfTrim = TrimMode.Normal;
            this._polylineToCut = new List<IxtadorPoint>();
            _rectangleStartPoint = new IxtadorPoint();
            _rectangleEndPoint = new IxtadorPoint();
            _trimFenceStartPoint = new IxtadorPoint();
        }

        /// <summary>
        /// Read only by Initialize, so it must be set before the action starts: Normal begins with
        /// shape picking and Fence with fence drawing.
        /// </summary>
        public TrimMode ModeOfTrim
        {
            get
            {
                return this._trimMode;
            }
            set
            {
                this._trimMode = value;
            }
        }

        /// <summary>
        /// Completion handler of the boundary-picking sub-action, which is removed first whether or
        /// not it was canceled. A click on a shape trims it at the clicked point under its own undo
        /// token, which is kept only if the trim succeeded, and then picking starts again. A click
        /// on empty space switches to rectangle mode with that point as the first corner.
        /// </summary>
        private void OnCuttingShapesSelectingAction_ActionStateChanged(
            object sender,
            ActionResultEventArgs e)
        {
            _actionReceiver.RemoveAction(_boundarySelectingAction);

            if (!e.IsCanceled)
            {
                IxtadorPoint selectedPoint = _boundarySelectingAction.ClickedPoint;
                List<IxtadorShape> selectedShapes = _boundarySelectingAction.AcquiredShapes;
                if (selectedShapes != null && selectedPoint != null)
                {
                    if (selectedShapes.Count > 0)
                    {
                        // Validation leaves at most one shape in the list, so only the first one
                        // counts.
                        IxtadorShape shape = selectedShapes[0];

                        TrimStep trimList = new TrimStep();
                        ActionToken actionToken = _actionReceiver.UndoRedoStack.IssueNewToken(_actionReceiver.CanvasId, global::A.VH.A(53856));
                        if (TrimShape(shape, selectedPoint, trimList))
                        {
                            _actionReceiver.UndoRedoStack.ReturnToken(actionToken);
                        }
                        else
                        {
                            _actionReceiver.UndoRedoStack.DisposeToken(actionToken);
                        }

                        GetCuttingShape();
                    }
                    else if (selectedPoint != null)
                    {
                        _trimmingState = TrimmingState.SelectingRectangle;
                        _rectangleStartPoint.Copy(selectedPoint);
                    }
                }
            }
        }

        private void OnPolylineToCutSelectingAction_ActionStateChanged(
            object sender,
            ActionResultEventArgs e)
        {
            _actionReceiver.RemoveAction(_polylineToCutSelectingAction);

            if (!e.IsCanceled)
            {
                IxtadorPoint selectedPoint = _polylineToCutSelectingAction.Point;
                if (selectedPoint != null)
                {
                    this._polylineToCut.Add(selectedPoint);
                }

                BeginFenceTrim();
            }
        }

        /// <summary>
        /// Dispatches to the trimmer for the shape's type, which reports success in ret and returns
        /// up to two remaining pieces. On success the pieces replace the shape in _cuttingShapes
        /// and, through the receiver, in the document. Returns false for shapes that are locked or
        /// on a locked layer, for other types, and for a line whose endpoints compare equal. The
        /// view is redrawn even when nothing was cut.
        /// </summary>
        private bool TrimShape(IxtadorShape shape, IxtadorPoint selectedPoint, TrimStep trimList)
        {
            bool ret = false;
            if (IsReferenceShapeEligible(shape))
            {
                IxtadorShape newShape1 = null;
                IxtadorShape newShape2 = null;
                switch (shape.ShapeType)
                {
                    case IxtadorShapeType.Line:
                        IxtadorLine line = (IxtadorLine)shape;
                        if (line.StartPoint != line.EndPoint)
                        {
                            LineTrimmer.Trim(line, _cuttingShapes, selectedPoint, out ret, out newShape1, out newShape2);
                        }
                        break;
                    case IxtadorShapeType.EllipticalArc:
                        IxtadorEllipticalArc ellipticalArc = (IxtadorEllipticalArc)shape;
                        // A whole circle or ellipse is cut between two crossings; an open arc
                        // is cut back to the crossings around the picked point.
                        if (ellipticalArc.Manipulator.ManipulatorType == IxtadorManipulatorType.Circle || ellipticalArc.Manipulator.ManipulatorType == IxtadorManipulatorType.Ellipse)
                        {
                            EllipticalArcCutter.Cut(ellipticalArc, _cuttingShapes, selectedPoint, out ret, out newShape1, out newShape2);
                        }
                        else
                        {
                            EllipticalArcTrim.Contains_WithinBounds(ellipticalArc, _cuttingShapes, selectedPoint, out ret, out newShape1, out newShape2);
                        }
                        break;
                    case IxtadorShapeType.Polyline:
                        IxtadorRemoveBoundaries.Trim((IxtadorPolyline)shape, _cuttingShapes, selectedPoint, out ret, out newShape1, out newShape2);
                        break;
                    case IxtadorShapeType.BezierPath:
                        BezierTrimming.BezierPathIntersection((IxtadorBezierPath)shape, _cuttingShapes, selectedPoint, out ret, out newShape1, out newShape2);
                        break;
                    case IxtadorShapeType.Path:
                        PathTrimming.PathIntersection((IxtadorPath)shape, _cuttingShapes, selectedPoint, out ret, out newShape1, out newShape2);
                        break;
                }

                if (ret)
                {
                    // When the shape is not in the cutting list, only the document is changed
                    // below.
                    int index = _cuttingShapes.IndexOf(shape);
                    if (index >= 0)
                    {
                        _cuttingShapes.RemoveAt(index);
                        if (newShape1 != null)
                        {
                            _cuttingShapes.Add(newShape1);
                        }
                        if (newShape2 != null)
                        {
                            _cuttingShapes.Add(newShape2);
                        }
                    }

                    _actionReceiver.DeleteShapes(shape);
                    if (newShape1 != null)
                    {
                        _actionReceiver.AddNewShapes(newShape1);
                    }
                    if (newShape2 != null)
                    {
                        _actionReceiver.AddNewShapes(newShape2);
                    }
                }
            }

            _actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers, true);
            _actionReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);

            return ret;
        }

        /// <summary>
        /// Keeps the selection to at most one shape. If the first shape is not eligible, the whole
        /// list is emptied. Otherwise every shape after the first is removed, walking backward so
        /// that removals do not shift the indices still to be visited.
        /// </summary>
        private void OnCuttingShapesValidating(
            object sender,
            ShapeValidationEventArgs e)
        {
            IList<IxtadorShape> shapes = e.SelectedShapeList;
            bool validated = false;
            if (shapes != null)
            {
                if (shapes.Count > 0)
                {
                    if (IsReferenceShapeEligible(shapes[0]))
                    {
                        validated = true;
                    }

                    if (!validated)
                    {
                        shapes.Clear();
                        return;
                    }

                    for (int i = shapes.Count - 1; i > 0; i--)
                    {
                        shapes.RemoveAt(i);
                    }
                }
            }
        }

        private void OnButtonUndo_Clicked(object sender, System.EventArgs e)
        {
            Undo();
        }

        private void OnButtonRedo_Clicked(object sender, System.EventArgs e)
        {
            Redo();
        }

        /// <summary>
        /// Finishing from the menu applies a fence in progress before ending, unlike Escape.
        /// </summary>
        private void OnButtonTrim_Clicked(object sender, System.EventArgs e)
        {
            FinishOperation();
        }

        /// <summary>
        /// Applies the fence in progress, if any, and then returns to boundary picking; in other
        /// states it only starts a new boundary pick.
        /// </summary>
        private void OnButtonReturn_Clicked(object sender, System.EventArgs e)
        {
            if (this._trimmingState == TrimmingState.DrawingFence)
            {
                if (_polylineToCutSelectingAction != null)
                {
                    _polylineToCutSelectingAction.Terminate();
                }

                TrimByFence();
            }

            GetCuttingShape();
        }

        /// <summary>
        /// Stops boundary picking and switches to fence drawing. Vertices gathered earlier stay in
        /// _polylineToCut, and in rectangle mode nothing is terminated first.
        /// </summary>
        private void OnButtonBackSpace_Clicked(object sender, System.EventArgs e)
        {
            if (this._trimmingState == TrimmingState.SelectingBoundary)
            {
                if (_boundarySelectingAction != null)
                {
                    _boundarySelectingAction.Terminate();
                }
            }

            BeginFenceTrim();
        }

        #region Private Function
        /// <summary>
        /// Gathers every document shape of the five trimmable types without checking locks, since
        /// locks are only checked when a shape is about to be trimmed. Assigns _cuttingShapes as
        /// well as returning it.
        /// </summary>
        private List<IxtadorShape> CollectCuttingShapes()
        {
            IEnumerable<IxtadorShape> shapeList = _actionReceiver.Document;
            _cuttingShapes = new List<IxtadorShape>();
            foreach (IxtadorShape tmpShape in shapeList)
            {
                if (tmpShape.ShapeType == IxtadorShapeType.Line ||
                    tmpShape.ShapeType == IxtadorShapeType.Polyline ||
                    tmpShape.ShapeType == IxtadorShapeType.EllipticalArc ||
                    tmpShape.ShapeType == IxtadorShapeType.BezierPath ||
                    tmpShape.ShapeType == IxtadorShapeType.Path)
                {
                    _cuttingShapes.Add(tmpShape);
                }
            }
            return _cuttingShapes;
        }

        /// <summary>
        /// A shape qualifies only when it is neither locked nor on a locked layer and is one of the
        /// five trimmable types.
        /// </summary>
        private bool IsReferenceShapeEligible(IxtadorShape shape)
        {
            bool ret = false;
            if (!CanvasUtil.IsShapeIsLockedOrInLockedLayer(shape, this._actionReceiver.Document))
            {
                ret = CheckShapeTypeForTrim(shape);
            }
            return ret;
        }

        private static bool CheckShapeTypeForTrim(IxtadorShape shape)
        {
            bool ret = false;
            if (shape.ShapeType == IxtadorShapeType.Line ||
                shape.ShapeType == IxtadorShapeType.Polyline ||
                shape.ShapeType == IxtadorShapeType.EllipticalArc ||
                shape.ShapeType == IxtadorShapeType.BezierPath ||
                shape.ShapeType == IxtadorShapeType.Path)
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Starts boundary picking, where a click on a shape or on empty space completes the
        /// sub-action and reaches OnCuttingShapesSelectingAction_ActionStateChanged after
        /// OnCuttingShapesValidating has filtered the pick.
        /// </summary>
        private void GetCuttingShape()
        {
            this._trimmingState = TrimmingState.SelectingBoundary;
            _boundarySelectingAction = _actionReceiver.CreateShapeGettingAction();
            EventHandler<ShapeValidationEventArgs> validating = OnCuttingShapesValidating;
            _boundarySelectingAction.ActionCompleted += OnCuttingShapesSelectingAction_ActionStateChanged;
            _boundarySelectingAction.Tooltip = _actionReceiver.GetLocalizeString(global::A.VH.A(5931));
            _actionReceiver.PushAction(_boundarySelectingAction);
            _boundarySelectingAction.Initialize(_actionReceiver, SelectionMethods.ClickOnTheShape | SelectionMethods.ClickOnNothingFiresSelected, validating);
        }

        /// <summary>
        /// Starts picking one fence vertex. Each completed pick adds its point and starts another
        /// pick, so fence drawing continues until Return, the menu or Escape ends it.
        /// </summary>
        private void BeginFenceTrim()
        {
            this._trimmingState = TrimmingState.DrawingFence;
            _polylineToCutSelectingAction = _actionReceiver.CreatePointGettingAction();
            _polylineToCutSelectingAction.ActionCompleted += OnPolylineToCutSelectingAction_ActionStateChanged;
            _polylineToCutSelectingAction.Tooltip = _actionReceiver.GetLocalizeString(global::A.VH.A(5880));
            _actionReceiver.PushAction(_polylineToCutSelectingAction);
            _polylineToCutSelectingAction.Initialize(_actionReceiver);
        }

        /// <summary>
        /// Takes back the latest recorded step by inverting it directly on _cuttingShapes and the
        /// document, without going through the receiver, and keeps it for Redo.
        /// </summary>
        private void Undo()
        {
            if (this._undoStack.Count > 0)
            {
                TrimStep trimList = this._undoStack.Pop();
                trimList.Undo(_cuttingShapes, _actionReceiver.Document);
                this._redoStack.Push(trimList);
                _actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers, true);
                _actionReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);
            }
        }

        /// <summary>
        /// Reapplies the step most recently undone and moves it back onto the undo stack.
        /// </summary>
        private void Redo()
        {
            if (this._redoStack.Count > 0)
            {
                TrimStep trimList = this._redoStack.Pop();
                trimList.Redo(_cuttingShapes, _actionReceiver.Document);
                this._undoStack.Push(trimList);
                _actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers, true);
                _actionReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);
            }
        }

        /// <summary>
        /// Ends the command from Escape or Terminate. The active sub-action is stopped and
        /// unfinished fence points are not applied. Recorded steps are then rebuilt through the
        /// receiver, and completion is raised.
        /// </summary>
        private void EndOperation()
        {
            if (this._trimmingState == TrimmingState.SelectingBoundary)
            {
                if (_boundarySelectingAction != null)
                {
                    _boundarySelectingAction.Terminate();
                }
            }
            else if (this._trimmingState == TrimmingState.DrawingFence)
            {
                if (_polylineToCutSelectingAction != null)
                {
                    _polylineToCutSelectingAction.Terminate();
                }
            }

            this._trimmingState = TrimmingState.None;

            if (RebuildResult())
            {
                _actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers, true);
            }

            _actionReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);

            if (_actionCompleted != null)
            {
                _actionCompleted(this, new ActionResultEventArgs(true, false));
            }
        }

        /// <summary>
        /// Same ending as EndOperation, except that a fence being drawn is applied first.
        /// </summary>
        private void FinishOperation()
        {
            if (this._trimmingState == TrimmingState.SelectingBoundary)
            {
                if (_boundarySelectingAction != null)
                {
                    _boundarySelectingAction.Terminate();
                }
            }
            else if (this._trimmingState == TrimmingState.DrawingFence)
            {
                if (_polylineToCutSelectingAction != null)
                {
                    _polylineToCutSelectingAction.Terminate();
                }

                // Apply the fence drawn so far before finishing
                TrimByFence();
            }

            this._trimmingState = TrimmingState.None;

            if (RebuildResult())
            {
                _actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers, true);
            }

            _actionReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);

            if (_actionCompleted != null)
            {
                _actionCompleted(this, new ActionResultEventArgs(true, false));
            }
        }

        /// <summary>
        /// Turns the private step history into changes made through the receiver. Every step is
        /// undone newest first, which returns the document to its state before those steps, and
        /// then each is committed oldest first. For steps A, B and C pushed in that order, popping
        /// fills tmpStack with C, B, A, and the loop from the end commits A, B, C. Returns true
        /// only if at least one step existed.
        /// </summary>
        private bool RebuildResult()
        {
            bool ret = false;
            if (this._undoStack.Count > 0)
            {
                List<TrimStep> tmpStack = new List<TrimStep>();
                while (this._undoStack.Count > 0)
                {
                    TrimStep trimList = this._undoStack.Pop();
                    trimList.Undo(_cuttingShapes, _actionReceiver.Document);
                    tmpStack.Add(trimList);
                }

                // Reverse order
                for (int i = tmpStack.Count - 1; i >= 0; i--)
                {
                    tmpStack[i].Commit(_actionReceiver);
                }
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// At least two vertices are needed to form a segment, so a single point is discarded. The
        /// list is cleared in every case so the next fence starts empty.
        /// </summary>
        private void TrimByFence()
        {
            if (this._polylineToCut.Count > 1)
            {
                CutPolylineBoundaryShapes(this._polylineToCut);
            }

            this._polylineToCut.Clear();
            this._actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
        }

        /// <summary>
        /// Builds a closed five-point outline and trims along its four edges; for corners (0,0) and
        /// (10,5) the points are (0,0), (0,5), (10,5), (10,0), (0,0).
        /// </summary>
        private void TrimByRectangle()
        {
            List<IxtadorPoint> polyline = new List<IxtadorPoint>();
            IxtadorPoint leftBottom = new IxtadorPoint(this._rectangleStartPoint.X, this._rectangleStartPoint.Y);
            IxtadorPoint leftTop = new IxtadorPoint(this._rectangleStartPoint.X, this._rectangleEndPoint.Y);
            IxtadorPoint rightTop = new IxtadorPoint(this._rectangleEndPoint.X, this._rectangleEndPoint.Y);
            IxtadorPoint rightBottom = new IxtadorPoint(this._rectangleEndPoint.X, this._rectangleStartPoint.Y);
            polyline.Add(leftBottom);
            polyline.Add(leftTop);
            polyline.Add(rightTop);
            polyline.Add(rightBottom);
            polyline.Add(leftBottom);
            CutPolylineBoundaryShapes(polyline);
            _actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
        }

        /// <summary>
        /// Trims every eligible shape crossed by the polyline under one undo token, which is kept
        /// only if at least one trim succeeded. Layers are scanned in order, then each segment,
        /// then each shape in the layer. A shape is cut at the first intersection found with the
        /// segment.
        /// </summary>
        private void CutPolylineBoundaryShapes(List<IxtadorPoint> points)
        {
            // Get undo information
            ActionToken actionToken = _actionReceiver.UndoRedoStack.IssueNewToken(_actionReceiver.CanvasId, global::A.VH.A(53856));

            bool trimmed = false;
            bool recordUndo = false;
            List<ShapeIntersectionParameter> foundIntersections = new List<ShapeIntersectionParameter>();

            TrimStep trimList = new TrimStep();

            // Find shapes to trim.
            IList<IxtadorLayer> layers = _actionReceiver.Document.Layers;
            for (int _layerListIdx = 0; _layerListIdx < layers.Count; _layerListIdx++)
            {
                IxtadorLayer layer = layers[_layerListIdx];
                int i = 1;
                while (i < points.Count)
                {
                    IxtadorLine poly = new IxtadorLine();
                    poly.StartPoint = points[i - 1];
                    poly.EndPoint = points[i];
                    // Bounding box of the segment, given as min X, max X, min Y, max Y, which
                    // skips shapes that do not reach it before exact intersections are computed.
                    IxtadorRectangle PolyRect = new IxtadorRectangle(Math.Min(points[i - 1].X, points[i].X), Math.Max(points[i - 1].X, points[i].X), Math.Min(points[i - 1].Y, points[i].Y), Math.Max(points[i - 1].Y, points[i].Y));
                    int index = 0;
                    while (index < layer.Shapes.Count)
                    {
                        trimmed = false;
                        IxtadorShape ixtadorShape = layer.Shapes[index];
                        if (IsReferenceShapeEligible(ixtadorShape))
                        {
                            if (ixtadorShape.CrossesOrInsideRectangle(PolyRect))
                            {
                                foundIntersections.Clear();

                                // Find intersection points
                                IntersectionUtil.FindLineIntersectionsWithShapeIntersectsOnlyOnBothShapes(poly, ixtadorShape, foundIntersections);

                                // If the number of found intersections is above zero
                                if (foundIntersections.Count > 0)
                                {
                                    // Get intersection point selected first
                                    IxtadorPoint selectedPoint = IntersectionUtil.FindPointOnShape(ixtadorShape, foundIntersections[0]);
                                    if (selectedPoint != null)
                                    {
                                        trimmed = TrimShape(ixtadorShape, selectedPoint, trimList);
                                    }
                                }
                            }
                        }

                        // After a successful trim the index is held, so the same slot is examined
                        // again rather than skipped.
                        if (trimmed)
                        {
                            index--;
                        }

                        // Becomes true at the first successful trim and stays true for the rest of
                        // the scan.
                        recordUndo = trimmed ? trimmed : recordUndo;

                        index++;
                    }
                    i++;
                }
            }

            if (recordUndo)
            {
                _actionReceiver.UndoRedoStack.ReturnToken(actionToken);
            }
            else
            {
                _actionReceiver.UndoRedoStack.DisposeToken(actionToken);
            }

            // A step is pushed only if it holds entries, so Undo never pops an empty step.
            if (trimList.TrimCommandList.Count > 0)
            {
                _undoStack.Push(trimList);
            }
        }
        #endregion

        #region IAction Function
        /// <summary>
        /// Draws the action's DisplayObjects using the specified graphics converter.
        /// </summary>
        /// <param name="graphics">The converter for shape drawing.</param>
        public void Draw(IShapeDraw graphics)
        {
            // Cutting shapes are drawn in the highlight colour in every state.
            graphics.SetDrawingColor(_actionReceiver.Environment.ShapeHighlightingColor);
            graphics.DrawShapes(_cuttingShapes);

            if (this._trimmingState == TrimmingState.SelectingRectangle)
            {
                if (this._rectangleStartPoint != null && this._rectangleEndPoint != null)
                {
                    // Corners are normalised so the rectangle draws the same whichever direction
                    // the user drags.
                    float xmin = Math.Min(_rectangleStartPoint.X, _rectangleEndPoint.X);
                    float xmax = Math.Max(_rectangleStartPoint.X, _rectangleEndPoint.X);
                    float ymin = Math.Min(_rectangleStartPoint.Y, _rectangleEndPoint.Y);
                    float ymax = Math.Max(_rectangleStartPoint.Y, _rectangleEndPoint.Y);
                    // Draw Dashed Rectangle As Selecting Range
                    graphics.DrawDashedRectangle(xmin, ymin, xmax, ymax, this._actionReceiver.Environment.SelectionWindowBorderColorCrossesOrInsideShapes, this._actionReceiver.Environment.SelectionWindowBackgroundColorCrossesOrInsideShapes);
                }
            }
            else if (this._trimmingState == TrimmingState.DrawingFence)
            {
                if (this._polylineToCut.Count > 0)
                {
                    graphics.SetDrawingColor(this._actionReceiver.Environment.ActionGuidesAndTextColor);
                    graphics.EnableDashMode();
                    int i = 1;
                    // After the loop i equals the vertex count, so i - 1 is the last vertex. With
                    // a single vertex the loop is skipped, and only the rubber-band line from that
                    // vertex to the cursor is drawn.
                    for (i = 1; i < this._polylineToCut.Count; i++)
                    {
                        graphics.DrawLine(this._polylineToCut[i - 1], this._polylineToCut[i]);
                    }
                    graphics.DrawLine(this._polylineToCut[i - 1], _trimFenceStartPoint);
                    graphics.DisableDashMode();
                }
            }
        }

        /// <summary>
        /// Must run before any other member, since it sets the receiver and both step stacks. If
        /// the document has no trimmable shapes, the command completes at once without starting any
        /// sub-action.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
            {
                throw new ArgumentException(global::A.VH.A(14074));
            }
            this._actionReceiver = actReceiver;

            this._undoStack = new Stack<TrimStep>();
            this._redoStack = new Stack<TrimStep>();

            _cuttingShapes = CollectCuttingShapes();
            if (this._cuttingShapes.Count == 0)
            {
                if (_actionCompleted != null)
                {
                    _actionCompleted(this, new ActionResultEventArgs(true, true));
                }
                _actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
                return;
            }

            if (this.ModeOfTrim == TrimMode.Normal)
            {
                GetCuttingShape();
            }
            else if (this.ModeOfTrim == TrimMode.Fence)
            {
                BeginFenceTrim();
            }
        }

        /// <summary>
        /// Escape ends without applying a pending fence, Backspace undoes the latest recorded step,
        /// and Return in fence mode applies the fence and starts a new one. Only Escape and that
        /// Return case mark the key as handled.
        /// </summary>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentException(global::A.VH.A(27359));
            }
            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                this.EndOperation();
                keyEventArgs.Handled = true;
            }
            else if (keyEventArgs.KeyCode == Keys.Back)
            {
                this.Undo();
            }
            else if (keyEventArgs.KeyCode == Keys.Return)
            {
                if (this._trimmingState == TrimmingState.DrawingFence)
                {
                    if (_polylineToCutSelectingAction != null)
                    {
                        _polylineToCutSelectingAction.Terminate();
                    }

                    TrimByFence();
                    keyEventArgs.Handled = true;
                    BeginFenceTrim();
                }
            }
        }

        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// Left clicks are always marked handled. In rectangle mode the click sets the second
        /// corner, and the rectangle is applied only when both its width and its height are
        /// non-zero; otherwise rectangle mode stays active.
        /// </summary>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentException(global::A.VH.A(14097));
            }

            if (mouseEventArgs.Button == MouseButtons.Left)
            {
                if (this._trimmingState == TrimmingState.SelectingRectangle)
                {
                    _rectangleEndPoint.Set(mouseEventArgs.X, mouseEventArgs.Y);
                    if (this._rectangleStartPoint != null && this._rectangleEndPoint != null)
                    {
                        if (_rectangleEndPoint.X != _rectangleStartPoint.X)
                        {
                            if (_rectangleEndPoint.Y != _rectangleStartPoint.Y)
                            {
                                TrimByRectangle();
                                GetCuttingShape();
                            }
                        }
                    }
                }
                mouseEventArgs.IsHandled = true;
            }
        }

        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentException(global::A.VH.A(14097));
            }
            // Cleared on every move and set again only while boundary picking has a shape under
            // the cursor.
            _highlightedShape = null;
            if (this._trimmingState == TrimmingState.SelectingBoundary)
            {
                if (this._boundarySelectingAction != null)
                {
                    bool hit = false;
                    List<IxtadorShape> selectedShapes = _boundarySelectingAction.AcquiredShapes;
                    if (selectedShapes != null)
                    {
                        if (selectedShapes.Count > 0)
                        {
                            _highlightedShape = selectedShapes[0];
                            // A locked hovered shape does not set hit, so it gets the selecting
                            // cursor instead of the closed hand.
                            if (!CanvasUtil.IsShapeIsLockedOrInLockedLayer(_highlightedShape, this._actionReceiver.Document))
                            {
                                hit = true;
                                this._actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.ClosedHand);
                            }
                        }
                    }

                    if (!hit)
                    {
                        this._actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                    }
                }
                _actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
                return;
            }
            else if (this._trimmingState == TrimmingState.SelectingRectangle)
            {
                _rectangleEndPoint.Set(mouseEventArgs.X, mouseEventArgs.Y);
                _actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
                return;
            }
            else if (this._trimmingState == TrimmingState.DrawingFence)
            {
                _trimFenceStartPoint.Set(mouseEventArgs.X, mouseEventArgs.Y);
                _actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
            }
        }

        /// <summary>
        /// A button release ends the rectangle in the same way as MouseDown; releasing at the start
        /// point's X or Y leaves rectangle mode active. Unlike the other mouse handlers, this one
        /// has no null check on its argument.
        /// </summary>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if (this._trimmingState == TrimmingState.SelectingRectangle)
            {
                _rectangleEndPoint.X = mouseEventArgs.X;
                _rectangleEndPoint.Y = mouseEventArgs.Y;
                if (this._rectangleStartPoint != null && this._rectangleEndPoint != null)
                {
                    if (_rectangleEndPoint.X != _rectangleStartPoint.X)
                    {
                        if (_rectangleEndPoint.Y != _rectangleStartPoint.Y)
                        {
                            this.TrimByRectangle();
                            GetCuttingShape();
                        }
                    }
                }
                mouseEventArgs.IsHandled = true;
            }
        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Explicit accessors keep subscribers in _actionCompleted, which the class invokes
        /// directly.
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted
        {
            add { _actionCompleted = (EventHandler<ActionResultEventArgs>)System.Delegate.Combine(_actionCompleted, value); }
            remove { _actionCompleted = (EventHandler<ActionResultEventArgs>)System.Delegate.Remove(_actionCompleted, value); }
        }

        /// <summary>
        /// Menu buttons are created on first use and reused afterwards. Return is offered while
        /// drawing a fence, Backspace while picking a shape or rectangle, and the trim button
        /// always. Undo and Redo appear only when their stack is non-empty, after an extra item
        /// that has no click handler.
        /// </summary>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            if (menus == null)
            {
                throw new ArgumentException(global::A.VH.A(27424));
            }

            if (this._buttonTrim == null)
            {
                this._buttonTrim = new ContextMenuItemInfo(global::A.VH.A(53877), global::A.VH.A(53918), OnButtonTrim_Clicked);
            }

            if (this._buttonUndo == null)
            {
                this._buttonUndo = new ContextMenuItemInfo(global::A.VH.A(53943), global::A.VH.A(53988), OnButtonUndo_Clicked);
            }

            if (this._buttonRedo == null)
            {
                this._buttonRedo = new ContextMenuItemInfo(global::A.VH.A(54035), global::A.VH.A(54078), OnButtonRedo_Clicked);
            }

            if (this._buttonBackSpace == null)
            {
                this._buttonBackSpace = new ContextMenuItemInfo(global::A.VH.A(54103), global::A.VH.A(54150), OnButtonBackSpace_Clicked);
            }

            if (this._buttonReturn == null)
            {
                this._buttonReturn = new ContextMenuItemInfo(global::A.VH.A(54171), global::A.VH.A(54212), OnButtonReturn_Clicked);
            }

            if (this._trimmingState == TrimmingState.DrawingFence)
            {
                menus.Add(this._buttonReturn);
            }
            else if (this._trimmingState == TrimmingState.SelectingBoundary || this._trimmingState == TrimmingState.SelectingRectangle)
            {
                menus.Add(this._buttonBackSpace);
            }

            menus.Add(this._buttonTrim);

            if (this._undoStack.Count > 0 || this._redoStack.Count > 0)
            {
                ContextMenuItemInfo line = new ContextMenuItemInfo(global::A.VH.A(54235), global::A.VH.A(8608));
                menus.Add(line);

                if (this._undoStack.Count > 0)
                {
                    menus.Add(this._buttonUndo);
                }
                if (this._redoStack.Count > 0)
                {
                    menus.Add(this._buttonRedo);
                }
            }
        }

        /// <summary>
        /// Ends without applying a pending fence, but recorded steps are still rebuilt and
        /// completion is raised.
        /// </summary>
        public void Terminate()
        {
            EndOperation();
        }
        #endregion

        /// <summary>
        /// None is set only when the command ends; each other value names the input currently being
        /// collected.
        /// </summary>
        private enum TrimmingState
        {
            None,
            SelectingBoundary,
            SelectingRectangle,
            DrawingFence
        }
    }
}
