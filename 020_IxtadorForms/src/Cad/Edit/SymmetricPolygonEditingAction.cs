using Ixtador.Forms.Cad.Dialog;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Ixtador.Forms.Cad.Edit
{
    /// <summary>
    /// This class is getting action to edit Symmetric Polygon shape.
    /// </summary>
    public class SymmetricPolygonEditingAction : ShapeEditingAction
    {
        #region Member variables
        /// <summary>
        /// Member variables to save IxtadorPolyline object instance being edited.
        /// </summary>
        private IxtadorPolyline editingPolygon;

        /// <summary>
        /// Member variables to save symmetric polyline edit state.
        /// </summary>
        private EditState editState;

        /// <summary>
        /// Member variables to save point getting action which is invoked for edit operation.
        /// </summary>
        private PointGettingAction pointGettingAction;

        /// <summary>
        /// Member variables to save the context menu information that is used to change the number of sides.
        /// </summary>
        private ContextMenuItemInfo noOfSidesMenuItem;

        /// <summary>
        /// Member variables to save mouse down point when symmetric polyline editing action is started.
        /// </summary>
        private IxtadorPoint dragStartPoint;

        /// <summary>
        /// Member variables to save mouse move point when symmetric polyline editing action is started.
        /// </summary>
        private IxtadorPoint dragCurrentPoint;

        /// <summary>
        /// Member variables to save a flag if mouse down point was on the midpoint of a side.
        /// </summary>
        private bool isGapHit;

        /// <summary>
        /// Member variables to save a flag that allows adding hotspot selections.
        /// </summary>
        private bool isAddHotspotsEnabled;

        /// <summary>
        /// Member variables to save the index of the vertex or side being edited.
        /// </summary>
        private int editingIndex;

        /// <summary>
        /// Member variables to save a Symmetric Polyline - No of Sides dialog.
        /// </summary>
        private ISymmetricPolylineNoOfSides noOfSidesDialog;
        #endregion

        #region Constructor and destructor

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="Ixtador.Forms.Cad.Edit.SymmetricPolygonEditingAction"/> class.
        /// </summary>
        public SymmetricPolygonEditingAction()
        {
            // Every action starts Idle, so the first single click runs hit-testing instead of
            // resuming an old drag.
            this.editState = EditState.Idle;
            // Adding hotspot selections is on by default, and nothing in this class turns it off.
            this.isAddHotspotsEnabled = true;
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="Ixtador.Forms.Cad.Edit.SymmetricPolygonEditingAction"/> class for the given polygon.
        /// </summary>
        public SymmetricPolygonEditingAction(IxtadorPolyline polygon) : this()
        {
            this.editingPolygon = polygon;
        }
        #endregion

        #region Properties

        /// <summary>
        /// This property is getting or setting the <see
        /// cref="Ixtador.Framework.Shapes.IxtadorPolyline"/> object instance that is
        /// edited by this edit action.
        /// </summary>
        public IxtadorPolyline EditingSymmetricPolygon
        {
            get
            {
                return this.editingPolygon;
            }
            set
            {
                this.editingPolygon = value;
            }
        }

        /// <summary>
        /// Implement base class property to return rotation reference point to assign as a center of rotation.
        /// </summary>
        protected override IxtadorPoint RotationRefPoint
        {
            get
            {
                // Rotation always turns the polygon about its own center, so a regular polygon
                // keeps its shape and stays in place.
                return SymmetricPolygonUtil.GetCenterPoint(this.editingPolygon);
            }
        }

        /// <summary>
        /// This method is implementing Rotatable interface to get rotation point for the
        /// shape being rotated.
        /// </summary>
        public override IxtadorPoint RotationPoint
        {
            get
            {
                return SymmetricPolygonUtil.GetCenterPoint(this.editingPolygon);
            }
        }

        /// <summary>
        /// This methods is to check if this shape can be rotatable.
        /// </summary>
        public override bool ShapeRotatable
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region Event and its handler

        /// <summary>
        /// This is the event handler for action result of point getting action.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The data associated with the event.</param>
        private void OnPointGettingCompleted(Object sender, ActionResultEventArgs e)
        {
            // Detach first so this handler is not called again for the same pick if the branch
            // below attaches the action once more.
            this.IActionReceiver.RemoveAction(this.pointGettingAction);

            // Snapshot taken before any point changes so the undo command can restore this exact
            // state.
            IxtadorShape oldShape = this.editingPolygon.Clone();
            ActionToken actionToken;
            // The shape is changed only on a result that was not cancelled. A cancelled result
            // leaves the polygon unchanged.
            if (!e.TerminationOccurred)
            {
                actionToken = null;

                bool flag = false;

                if (this.editState == EditState.DraggingHotspot)
                {
                    PointF ptOnLine = new PointF(0f, 0f);
                    // Angle between neighbouring vertices, 2π/n. For n = 6 that is about 1.047 rad
                    // (60°).
                    double dDiffAngle = 2.0 * Math.PI / this.EditingSymmetricPolygon.Points.Count;
                    double dRadius = 0.0f;

                    IxtadorPoint ptCenter = SymmetricPolygonUtil.GetCenterPoint(this.EditingSymmetricPolygon);
                    dRadius = IxtadorPoint.CalculateDistance(this.pointGettingAction.Point, ptCenter.X, ptCenter.Y);

                    // A pick exactly on the center gives radius zero, which would collapse every
                    // vertex onto the center. No change is made, and the else branch below
                    // restarts point picking.
                    if (dRadius != 0.0)
                    {
                        actionToken = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.CannotChange);
                        flag = true;

                        // Angle of the grabbed hotspot before the drag. Its difference from the
                        // mouse angle is the rotation applied to the whole polygon.
                        float fStartAngle = ptCenter.PointAngle(this.EditingSymmetricPolygon.Points[this.editingIndex]);
                        float fMouseAngle = ptCenter.PointAngle(this.pointGettingAction.Point);

                        // there is a difference of pi/n from line angle to start angle
                        if (this.isGapHit)
                        {
                            // A side midpoint lies at R·cos(π/n) from the center, so dividing
                            // gives back the circumradius. For n = 4 with the midpoint at distance
                            // 1, R = 1 / 0.707 ≈ 1.414. The midpoint also lies π/n past its first
                            // vertex, so that offset is added to the angle.
                            dRadius /= (float)Math.Cos(dDiffAngle / 2.0);
                            fMouseAngle += (float)dDiffAngle / 2;
                        }

                        // Two or more points are needed because points 0, 1 and the last one are
                        // read to find the vertex order.
                        if (this.EditingSymmetricPolygon.Points.Count > 1)
                        {
                            float fAngleInLine1 = ptCenter.PointAngle(this.EditingSymmetricPolygon.Points[0]);
                            float fAngleInLine2 = ptCenter.PointAngle(this.EditingSymmetricPolygon.Points[1]);
                            float fAngleInLine3 = ptCenter.PointAngle(this.EditingSymmetricPolygon.Points[this.EditingSymmetricPolygon.Points.Count - 1]);

                            // The result of CheckRange picks whether vertex i is placed at +i·Δ or
                            // −i·Δ from point 0. This keeps the existing order of points around
                            // the center, so the same indices stay on the same vertices.
                            if (IxtadorPoint.CheckRange(fAngleInLine1, fAngleInLine2, fAngleInLine3))
                            {
                                for (int i = 0; i < this.EditingSymmetricPolygon.Points.Count; i++)
                                {
                                    // Point 0 keeps its angle plus the drag rotation, and every
                                    // other vertex follows at an equal step. The result is always
                                    // a regular polygon on a circle of radius dRadius.
                                    double dAngleInLine = fAngleInLine1 + fMouseAngle - fStartAngle + i * dDiffAngle;
                                    ptOnLine.X = (float)(ptCenter.X + dRadius * Math.Cos(dAngleInLine));
                                    ptOnLine.Y = (float)(ptCenter.Y + dRadius * Math.Sin(dAngleInLine));
                                    this.EditingSymmetricPolygon.Points[i] = new IxtadorPoint(ptOnLine.X, ptOnLine.Y);
                                }
                            }
                            else
                            {
                                for (int i = 0; i < this.EditingSymmetricPolygon.Points.Count; i++)
                                {
                                    double dAngleInLine = fAngleInLine1 + fMouseAngle - fStartAngle - i * dDiffAngle;
                                    ptOnLine.X = (float)(ptCenter.X + dRadius * Math.Cos(dAngleInLine));
                                    ptOnLine.Y = (float)(ptCenter.Y + dRadius * Math.Sin(dAngleInLine));
                                    this.EditingSymmetricPolygon.Points[i] = new IxtadorPoint(ptOnLine.X, ptOnLine.Y);
                                }
                            }
                        }
                    }
                }
                else if (this.editState == EditState.MovingShape)
                {
                    // Moving the shape to a picked point always records an undo step, because no
                    // zero-radius case applies here.
                    actionToken = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.CannotChange);
                    flag = true;

                    // Calculate distance from the center.
                    IxtadorPoint ptCenter = SymmetricPolygonUtil.GetCenterPoint(this.EditingSymmetricPolygon);
                    // The offset from the current center to the pick is applied to every point, so
                    // the center lands on the picked point.
                    float fCurrentDistanceX = this.pointGettingAction.Point.X - ptCenter.X;
                    float fCurrentDistanceY = this.pointGettingAction.Point.Y - ptCenter.Y;

                    // Move delta distance
                    this.EditingSymmetricPolygon.Move(fCurrentDistanceX, fCurrentDistanceY);
                }

                if (flag && actionToken != null)
                {
                    // From here the change is committed: redo memento, undo command and token end
                    // must run in this order inside the same token.
                    this.PerformActionCompleted(new ActionResultEventArgs(false, true));

                    this.IActionReceiver.ShapePropertyChanged(this.editingPolygon);
                    ICommand rICommand = this.CreateShapePropertyChangedCmd(oldShape, this.editingPolygon);

                    actionToken.AddCommand(rICommand);
                    this.IActionReceiver.UndoRedoStack.ReturnToken(actionToken);

                    // Completed stays until a non-left click resets it to Idle in MouseDown.
                    this.editState = EditState.Completed;
                    this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                }
                else
                {
                    // No change was made, for example a pick on the center or a state that needs
                    // no update. Point picking restarts from the center so the user can try again.
                    this.pointGettingAction = this.IActionReceiver.CreatePointGettingAction();
                    this.pointGettingAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.OnPointGettingCompleted);

                    this.IActionReceiver.PushAction(this.pointGettingAction);
                    IxtadorPoint ptStart = SymmetricPolygonUtil.GetCenterPoint(this.EditingSymmetricPolygon);
                    this.pointGettingAction.Initialize(this.IActionReceiver, ptStart);
                }
            }
        }

        /// <summary>
        /// This is the event handler for the number of sides menu item click event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The data associated with the event.</param>
        private void OnNoOfSidesMenuClick(Object sender, EventArgs e)
        {
            // An unfinished pick must be terminated before the dialog opens, or it would still
            // deliver a result afterwards.
            if (this.editState == EditState.DraggingHotspot || this.editState == EditState.MovingShape)
            {
                this.pointGettingAction.Terminate();
            }

            this.editState = EditState.Idle;
            // The dialog is looked up every time and kept in a field so Escape and Terminate can
            // close it while it is showing.
            this.noOfSidesDialog = (ISymmetricPolylineNoOfSides)this.IActionReceiver.CanvasDialogFactory.CreateDialog(CanvasDialogType.SymmetricPolylineNoOfSides);

            int number = -1;
            // The current side count is passed as the value the dialog starts with.
            this.noOfSidesDialog.Initialize(this.IActionReceiver, this.EditingSymmetricPolygon.Points.Count);

            // ShowingDialog is set after PreDialog returns, so it is in effect while the result is
            // handled below.
            this.editState = EditState.ShowingDialog;

            // Handle result
            if (this.noOfSidesDialog.ShowFormModal() == DialogResult.OK)
            {
                this.editState = EditState.Idle;
                number = this.noOfSidesDialog.NumberOfSides;

                // Validate number
                if (number <= 0)
                {
                    number = this.EditingSymmetricPolygon.Points.Count;
                }

                ActionToken actionToken = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.CannotChangeNoOfSides);

                // Clone before NumberOfSides is set, because setting it rebuilds the points that
                // undo must restore.
                IxtadorShape oldShape = this.editingPolygon.Clone();
                SymmetricPolygonUtil.SetNumberOfSides(this.EditingSymmetricPolygon, number);

                this.PerformActionCompleted(new ActionResultEventArgs(false, true));

                this.IActionReceiver.ShapePropertyChanged(this.editingPolygon);
                ICommand rICommand = this.CreateShapePropertyChangedCmd(oldShape, this.editingPolygon);

                actionToken.AddCommand(rICommand);
                this.IActionReceiver.UndoRedoStack.ReturnToken(actionToken);

                this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
            }
            else
            {
                // Cancel path: any state left over from the dialog goes back to Idle, and the
                // function commands are updated.
                if (this.editState != EditState.Idle)
                {
                    this.editState = EditState.Idle;
                    this.PerformActionCompleted(new ActionResultEventArgs(false, true));
                }
            }
        }

        /// <summary>
        /// Removes the point hit by a double click, or inserts a point on the side hit by a double click.
        /// </summary>
        private void InsertOrRemovePoint(CanvasMouseEventArgs mouseEventArgs)
        {
            // Determination radius
            float fRadius = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.HotspotPixelSize) / 2.0f;

            // index is the vertex to remove. flag1 marks a removal and flag2 marks an insertion.
            // At most one of them ends up true.
            int index = -1;
            bool flag1 = false;
            bool flag2 = false;
            int i = 0;
            // Snapshot taken before the point list changes, because both removal and insertion
            // edit it in place.
            IxtadorShape oldShape = this.editingPolygon.Clone();

            // A vertex is removed only while more than two remain, so a double click can never
            // leave fewer than two points.
            if (this.editingPolygon.Points.Count > 2)
            {
                // The first vertex whose hotspot holds the click wins, so with overlapping
                // hotspots the lowest index is removed.
                for (i = 0; i < this.editingPolygon.Points.Count; ++i)
                {
                    if (this.OnHotspot(mouseEventArgs.WorldX, mouseEventArgs.WorldY, this.editingPolygon.Points[i]))
                    {
                        index = i;
                        break;
                    }
                }

                // Remove corresponding point.
                if (index >= 0)
                {
                    this.editingPolygon.Points.RemoveAt(index);
                    flag1 = true;
                }
            }

            // Insertion is tried only when no vertex was removed, so one double click makes at
            // most one change.
            if (!flag1)
            {
                // Insert into resulting points.
                for (i = 0; i < this.editingPolygon.Points.Count - 1; ++i)
                {
                    float dx1 = this.editingPolygon.Points[i + 1].X - this.editingPolygon.Points[i].X;
                    float dy1 = this.editingPolygon.Points[i + 1].Y - this.editingPolygon.Points[i].Y;
                    float dx2 = mouseEventArgs.WorldX - this.editingPolygon.Points[i].X;
                    float dy2 = mouseEventArgs.WorldY - this.editingPolygon.Points[i].Y;
                    // Dot product of the side vector and the click offset. If it is zero or less,
                    // the click projects at or before point i.
                    float dot = dx1 * dx2 + dy1 * dy2;
                    if (dot <= 0.0f)
                    {
                        continue;
                    }

                    float len2 = dx1 * dx1 + dy1 * dy1;
                    // If len2 ≤ dot, the projection is at or beyond point i+1. Together with the
                    // check above this keeps t strictly between 0 and 1.
                    if (len2 <= dot)
                    {
                        continue;
                    }

                    // Example: side (0,0)→(10,0) and click (4,1) give dot 40, len2 100, t 0.4 and
                    // foot (4,0). The distance is 1, so the point is inserted if 1 < fRadius.
                    float t = dot / len2;
                    IxtadorPoint pt = new IxtadorPoint((t * dx1) + this.editingPolygon.Points[i].X, (t * dy1) + this.editingPolygon.Points[i].Y);

                    // Distance determination.
                    if (IxtadorPoint.CalculateDistance(pt, mouseEventArgs.WorldX, mouseEventArgs.WorldY) < fRadius)
                    {
                        // Append.
                        this.editingPolygon.Points.Insert(i + 1, pt);
                        // Stop at the first side that matches, so one point is inserted at most.
                        flag2 = true;
                        break;
                    }
                }

                // Closed: Append to end point.
                if (this.editingPolygon.Closed && !flag2)
                {
                    // On a closed polygon the last point also connects back to point 0. That side
                    // is not covered by the loop above and is checked here with the same
                    // projection test.
                    float dx1 = this.editingPolygon.Points[0].X - this.editingPolygon.Points[this.editingPolygon.Points.Count - 1].X;
                    float dy1 = this.editingPolygon.Points[0].Y - this.editingPolygon.Points[this.editingPolygon.Points.Count - 1].Y;
                    float dx2 = mouseEventArgs.WorldX - this.editingPolygon.Points[this.editingPolygon.Points.Count - 1].X;
                    float dy2 = mouseEventArgs.WorldY - this.editingPolygon.Points[this.editingPolygon.Points.Count - 1].Y;
                    float dot = dx1 * dx2 + dy1 * dy2;

                    // Length determination.
                    if (dot > 0.0f)
                    {
                        float len2 = dx1 * dx1 + dy1 * dy1;
                        if (len2 > dot)
                        {
                            float t = dot / len2;

                            // Now calculating the point of intersection .
                            IxtadorPoint pt = new IxtadorPoint((t * dx1) + this.editingPolygon.Points[this.editingPolygon.Points.Count - 1].X, (t * dy1) + this.editingPolygon.Points[this.editingPolygon.Points.Count - 1].Y);

                            // Distance determination.
                            if (IxtadorPoint.CalculateDistance(pt, mouseEventArgs.WorldX, mouseEventArgs.WorldY) < fRadius)
                            {
                                // Append.
                                this.editingPolygon.Points.Add(pt);
                                // Adding at the end puts the new point between the last point and
                                // point 0, which matches the side it lies on.
                                flag2 = true;
                            }
                        }
                    }
                }
            }

            // Non-short-circuit OR of the two flags. Undo is recorded only when the point list
            // actually changed.
            bool isPointInsertedOrRemoved = flag2 | flag1;

            if (isPointInsertedOrRemoved)
            {
                ActionToken actionToken = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.CannotChange);
                // After the point count changes, the manipulator is replaced with a MoveNodeShape
                // one.
                this.editingPolygon.Manipulator = new PolylineManipulator();
                // Handled is set only when a point changed, so other handlers still see a double
                // click that missed.
                mouseEventArgs.Handled = true;
                this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);

                this.PerformActionCompleted(new ActionResultEventArgs(false, true));

                this.IActionReceiver.ShapePropertyChanged(this.EditingSymmetricPolygon);
                ICommand rICommand = this.CreateShapePropertyChangedCmd(oldShape, this.editingPolygon);

                actionToken.AddCommand(rICommand);
                this.IActionReceiver.UndoRedoStack.ReturnToken(actionToken);
            }
        }

        /// <summary>
        /// Moves the selected hotspot of the symmetric polygon by the given displacement and recalculates its points.
        /// </summary>
        /// <param name="dx">Horizontal displacement, in world coordinates.</param>
        /// <param name="dy">Vertical displacement, in world coordinates.</param>
        /// <returns>true: the polygon is in the current draw layer and was processed, false: otherwise.</returns>
        private bool MoveMultipleEditSymmetricPolyline(float dx, float dy)
        {
            bool flag = false;

            // Shapes outside the current draw layer are left untouched, and false tells the caller
            // not to record undo.
            if (this.IsShapeEditable(this.editingPolygon))
            {
                double dDiffAngle;
                double dAngle;
                float fDistReferencePoint = 0.0f;
                IxtadorPoint ptNew = new IxtadorPoint(0.0f, 0.0f);

                // For a hotspot move, the polygon is rebuilt as a regular n-gon, Δ = 2π/n, around
                // the current center.
                dDiffAngle = 2.0 * Math.PI / this.EditingSymmetricPolygon.Points.Count;
                IxtadorPoint ptCenter = SymmetricPolygonUtil.GetCenterPoint(this.EditingSymmetricPolygon);

                float fCenterAngle = 0.0f;
                float fMouseAngle = 0.0f;

                // Only the first selected hotspot drives the change, even when more are selected.
                if (this.SelectedHotspots.Count > 0)
                {
                    if (this.SelectedHotspots.Count > 0)
                    {
                        int iLineIndex;

                        int iFirstListIndex = 0;
                        // Hotspot indices are encoded as 0..n−1 for vertices, n..2n−1 for side
                        // midpoints (index − n is the side's first vertex), and 2n for the center.
                        int iTotalListCount = this.EditingSymmetricPolygon.Points.Count;

                        // The center hotspot translates every point by (dx, dy) without changing
                        // size or rotation.
                        if (this.SelectedHotspots[iFirstListIndex].Index == 2 * this.EditingSymmetricPolygon.Points.Count)
                        {

                            for (int i = 0; i < this.EditingSymmetricPolygon.Points.Count; i++)
                            {
                                ptNew.SetValue(this.EditingSymmetricPolygon.Points[i].X + dx, this.EditingSymmetricPolygon.Points[i].Y + dy);
                                this.EditingSymmetricPolygon.Points[i] = new IxtadorPoint(ptNew.X, ptNew.Y);
                            }
                        }
                        else
                        {
                            // Side midpoint: for n = 5, index 7 is the side from vertex 2 to
                            // vertex 3.
                            if (this.SelectedHotspots[iFirstListIndex].Index > iTotalListCount - 1)
                            {
                                iLineIndex = this.SelectedHotspots[iFirstListIndex].Index - iTotalListCount;

                                // The modulo wraps the last side back to point 0.
                                IxtadorPoint ptOldGap = new IxtadorPoint((this.EditingSymmetricPolygon.Points[iLineIndex].X + this.EditingSymmetricPolygon.Points[(iLineIndex + 1) % iTotalListCount].X) / 2.0f,
                                                                 (this.EditingSymmetricPolygon.Points[iLineIndex].Y + this.EditingSymmetricPolygon.Points[(iLineIndex + 1) % iTotalListCount].Y) / 2.0f);

                                IxtadorPoint ptNewGap = ptOldGap.CloneObject();
                                ptNewGap.Move(dx, dy);

                                // As in the drag case, the moved midpoint's distance is divided by
                                // cos(π/n) to get the circumradius. Unlike the drag case, no π/n
                                // angle offset is added here.
                                fDistReferencePoint = IxtadorPoint.CalculateDistance(ptNewGap, ptCenter.X, ptCenter.Y) / (float)Math.Cos(dDiffAngle / 2);
                                fCenterAngle = ptCenter.PointAngle(ptOldGap);
                                fMouseAngle = ptCenter.PointAngle(ptNewGap);
                            }
                            else
                            {
                                // Vertex: the radius and rotation come from where that vertex
                                // would be after moving by (dx, dy).
                                iLineIndex = this.SelectedHotspots[iFirstListIndex].Index;
                                IxtadorPoint ptOldVertex = this.EditingSymmetricPolygon.Points[iLineIndex].CloneObject();
                                ptOldVertex.Move(dx, dy);

                                fDistReferencePoint = IxtadorPoint.CalculateDistance(ptOldVertex, ptCenter.X, ptCenter.Y);
                                fCenterAngle = ptCenter.PointAngle(this.EditingSymmetricPolygon.Points[iLineIndex]);
                                fMouseAngle = ptCenter.PointAngle(ptOldVertex);
                            }

                            // These are angles, not X values, and they are read only to choose the
                            // winding below. At least two points are required.
                            float fFirstX = ptCenter.PointAngle(this.EditingSymmetricPolygon.Points[0]);
                            float fSecondX = ptCenter.PointAngle(this.EditingSymmetricPolygon.Points[1]);
                            float fLastX = ptCenter.PointAngle(this.EditingSymmetricPolygon.Points[this.EditingSymmetricPolygon.Points.Count - 1]);

                            // The step sign follows CheckRange, as in OnPointGettingCompleted, so
                            // the order of points is kept.
                            if (IxtadorPoint.CheckRange(fFirstX, fSecondX, fLastX))
                            {
                                for (int i = 0; i < iTotalListCount; i++)
                                {
                                    dAngle = fFirstX + fMouseAngle - fCenterAngle + (i * dDiffAngle);
                                    ptNew.SetValue((float)(ptCenter.X + (fDistReferencePoint * Math.Cos(dAngle))), (float)(ptCenter.Y + (fDistReferencePoint * Math.Sin(dAngle))));
                                    this.EditingSymmetricPolygon.Points[i] = new IxtadorPoint(ptNew.X, ptNew.Y);
                                }
                            }
                            else
                            {
                                for (int i = 0; i < iTotalListCount; i++)
                                {
                                    dAngle = fFirstX + fMouseAngle - fCenterAngle - (i * dDiffAngle);
                                    ptNew.SetValue((float)(ptCenter.X + (fDistReferencePoint * Math.Cos(dAngle))), (float)(ptCenter.Y + (fDistReferencePoint * Math.Sin(dAngle))));
                                    this.EditingSymmetricPolygon.Points[i] = new IxtadorPoint(ptNew.X, ptNew.Y);
                                }
                            }
                        }
                    }
                }
                // True whenever the polygon is in the current layer, even if no hotspot was
                // selected and nothing moved.
                flag = true;
            }

            return flag;
        }
        #endregion

        #region Overridden methods

        /// <summary>
        /// Implement base class method for drawing Symmetric Polygon. In here, symmetric polygon and its point handles are drawed.
        /// </summary>
        public override void Draw(IShapeDraw graphics)
        {
            // Hotspot size is set in pixels and converted to world units so the markers keep the
            // same size on screen at any zoom.
            int imgid = this.IActionReceiver.Environment.EditableHotspotColor;
            float fHotspot = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.HotspotPixelSize);
            float fGapX, fGapY;

            IxtadorPoint ptCenter = SymmetricPolygonUtil.GetCenterPoint(this.EditingSymmetricPolygon);

            // Idle: draw the shape with all vertex, midpoint and center handles, plus any manual
            // command lines.
            if (this.editState == EditState.Idle)
            {
                // Drawing the hotspots of all of the points of the symmetric polyline.
                graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);

                // Drawing the shape.
                graphics.DrawShapes(this.editingPolygon);

                for (int i = 0; i < this.EditingSymmetricPolygon.Points.Count; i++)
                {
                    // Side midpoint, with the modulo wrapping the last side back to point 0. Its
                    // position matches the one MouseDown hit-tests.
                    fGapX = this.EditingSymmetricPolygon.Points[i].X + ((this.EditingSymmetricPolygon.Points[(i + 1) % this.EditingSymmetricPolygon.Points.Count].X - this.editingPolygon.Points[i].X) / 2);
                    fGapY = this.EditingSymmetricPolygon.Points[i].Y + ((this.EditingSymmetricPolygon.Points[(i + 1) % this.EditingSymmetricPolygon.Points.Count].Y - this.editingPolygon.Points[i].Y) / 2);
                    graphics.DrawHotspot(fGapX, fGapY, fHotspot, imgid);
                    graphics.DrawHotspot(this.EditingSymmetricPolygon.Points[i], fHotspot, imgid);
                }

                graphics.DrawHotspot(ptCenter, fHotspot, imgid);

                // In case that manual command actions are in progress.
                this.DrawRotationSupportedHotspots(graphics, false);
                this.DrawEditingShapeBoundary(graphics, this.editingPolygon);
            }
            else if (this.editState == EditState.ManualCommandDragging)
            {
                // Drawing the shape.
                this.DrawRotationSupportedHotspots(graphics, true);
                // During manual command dragging only the free line is drawn, and the polygon
                // handles are hidden.
                return;
            }
            else
            {
                // Drawing the hotspots of all of the points of the symmetric polyline.
                graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);

                graphics.DrawShapes(this.editingPolygon);

                for (int i = 0; i < this.EditingSymmetricPolygon.Points.Count; i++)
                {
                    fGapX = this.EditingSymmetricPolygon.Points[i].X + ((this.editingPolygon.Points[(i + 1) % this.editingPolygon.Points.Count].X - this.editingPolygon.Points[i].X) / 2);
                    fGapY = this.EditingSymmetricPolygon.Points[i].Y + ((this.editingPolygon.Points[(i + 1) % this.editingPolygon.Points.Count].Y - this.editingPolygon.Points[i].Y) / 2);
                    graphics.DrawHotspot(fGapX, fGapY, fHotspot, imgid);
                    graphics.DrawHotspot(this.EditingSymmetricPolygon.Points[i], fHotspot, imgid);
                }

                graphics.DrawHotspot(ptCenter, fHotspot, imgid);

                // Work on a copy so preview drawing never changes the stored points.
                List<IxtadorPoint> ptsPolyline = IxtadorPoint.CloneList(this.EditingSymmetricPolygon.Points);

                // Draw the polygon moved by dragging.
                if (this.editState == EditState.MovingCenter)
                {
                    // Preview of the shape shifted by the drag so far. The real move happens in
                    // MouseUp.
                    for (int i = 0; i < ptsPolyline.Count; i++)
                    {
                        ptsPolyline[i].SetX(ptsPolyline[i].X + (this.dragCurrentPoint.X - this.dragStartPoint.X));
                        ptsPolyline[i].SetY(ptsPolyline[i].Y + (this.dragCurrentPoint.Y - this.dragStartPoint.Y));
                    }
                    graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
                    graphics.DrawPolyline(ptsPolyline.ToArray(), this.EditingSymmetricPolygon.Closed);
                }
                else if (this.editState == EditState.MovingShape)
                {
                    // Calculate delta distance.
                    float fDeltaX = this.pointGettingAction.Point.X - ptCenter.X;
                    float fDeltaY = this.pointGettingAction.Point.Y - ptCenter.Y;

                    // Draw the moved polygon.
                    for (int i = 0; i < ptsPolyline.Count; i++)
                    {
                        ptsPolyline[i].SetX(ptsPolyline[i].X + fDeltaX);
                        ptsPolyline[i].SetY(ptsPolyline[i].Y + fDeltaY);
                    }
                    graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
                    graphics.DrawPolyline(ptsPolyline.ToArray(), this.EditingSymmetricPolygon.Closed);
                    graphics.DrawHotspot(ptCenter.X, ptCenter.Y, fHotspot, this.IActionReceiver.Environment.EditingSelectedHotspotColor);
                }
                else if (this.editState == EditState.DraggingHotspot)
                {
                    // Highlight the grabbed handle: the side midpoint if a gap was hit, otherwise
                    // the vertex.
                    if (this.isGapHit)
                    {
                        graphics.DrawHotspot((this.EditingSymmetricPolygon.Points[this.editingIndex].X + ((this.EditingSymmetricPolygon.Points[(this.editingIndex + 1) % this.EditingSymmetricPolygon.Points.Count].X - this.editingPolygon.Points[this.editingIndex].X) / 2)), (this.EditingSymmetricPolygon.Points[this.editingIndex].Y + ((this.EditingSymmetricPolygon.Points[(this.editingIndex + 1) % this.EditingSymmetricPolygon.Points.Count].Y - this.editingPolygon.Points[this.editingIndex].Y) / 2)), fHotspot, this.IActionReceiver.Environment.EditingSelectedHotspotColor);
                    }
                    else
                    {
                        graphics.DrawHotspot(this.EditingSymmetricPolygon.Points[this.editingIndex].X, this.EditingSymmetricPolygon.Points[this.editingIndex].Y, fHotspot, this.IActionReceiver.Environment.EditingSelectedHotspotColor);
                    }
                    graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);

                    List<IxtadorPoint> ptListLine = new List<IxtadorPoint>();
                    double dDiffAngle;
                    double dAngle;
                    IxtadorPoint ptNew = new IxtadorPoint(0.0f, 0.0f);

                    // The preview repeats the regular n-gon rebuild from OnPointGettingCompleted,
                    // including the midpoint correction.
                    dDiffAngle = 2 * Math.PI / this.EditingSymmetricPolygon.Points.Count;
                    IxtadorPoint ptCenter1 = SymmetricPolygonUtil.GetCenterPoint(this.EditingSymmetricPolygon);

                    // Distance from the center to the current pick, before the midpoint
                    // correction.
                    float fDistContinuePoint = IxtadorPoint.CalculateDistance(this.pointGettingAction.Point, ptCenter1.X, ptCenter1.Y);
                    float fCenterAngle = ptCenter1.PointAngle(this.EditingSymmetricPolygon.Points[this.editingIndex]);
                    float fMouseAngle = ptCenter1.PointAngle(this.pointGettingAction.Point);
                    graphics.DrawLine(ptCenter1, this.pointGettingAction.Point);

                    if (this.isGapHit)
                    {
                        fDistContinuePoint = fDistContinuePoint / (float)Math.Cos(dDiffAngle / 2);
                        fMouseAngle = fMouseAngle + (float)dDiffAngle / 2.0f;
                    }

                    float fFirstX;
                    fFirstX = ptCenter1.PointAngle(this.EditingSymmetricPolygon.Points[0]);

                    // The preview always steps +i·Δ and does not check the winding with
                    // CheckRange.
                    for (int i = 0; i < this.EditingSymmetricPolygon.Points.Count; i++)
                    {
                        dAngle = fFirstX + fMouseAngle - fCenterAngle + (i * dDiffAngle);
                        ptNew.SetValue((float)(ptCenter1.X + (fDistContinuePoint * Math.Cos(dAngle))), (float)(ptCenter1.Y + (fDistContinuePoint * Math.Sin(dAngle))));
                        ptListLine.Add(new IxtadorPoint(ptNew.X, ptNew.Y));
                    }
                    graphics.DrawPolyline(ptListLine.ToArray(), true);
                }
            }
        }

        /// <summary>
        /// Implement base class method to append menu item for changing number of sides.
        /// </summary>
        public override void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            // The base items are appended before the null check below, so the base call also
            // receives a null list.
            base.AppendToContextMenu(menus);

            if (menus == null)
            {
                throw new ArgumentNullException("menus");
            }

            if (this.IsShapeEditable(this.editingPolygon))
            {
                // While a manual command drag is active, the side-count item is not offered.
                if (this.editState != EditState.ManualCommandDragging)
                {
                    // The menu item is created once and reused, so its handler is attached only
                    // once.
                    if (this.noOfSidesMenuItem == null)
                    {
                        string caption = Strings.NoOfSides;
                        string description = Strings.ChangeNoOfSides;
                        this.noOfSidesMenuItem = new ContextMenuItemInfo(caption, description, new EventHandler(this.OnNoOfSidesMenuClick));
                    }
                    menus.Add(this.noOfSidesMenuItem);
                }
            }
        }

        /// <summary>
        /// Implement base class method to handle key down event for escape.
        /// </summary>
        public override void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException("keyEventArgs");
            }

            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                // Escape is handled only while an operation is active. An Escape in the Idle state
                // falls through and is left unhandled.
                if (this.editState != EditState.Idle)
                {
                    // Whatever is open is closed first: the dialog, or the pending pick for a drag
                    // or move.
                    if (this.editState == EditState.ShowingDialog)
                    {
                        this.noOfSidesDialog.CloseForm();
                    }
                    else if (this.editState == EditState.DraggingHotspot || this.editState == EditState.MovingShape)
                    {
                        this.pointGettingAction.Terminate();
                    }

                    this.editState = EditState.Idle;
                    this.PerformActionCompleted(new ActionResultEventArgs(true, true));
                    // Dropping the reference means a later pick must attach a fresh action.
                    this.pointGettingAction = null;

                    this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                    this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);

                    keyEventArgs.Handled = true;
                    return;
                }
            }
            else
            {
                // Keys other than Escape go to arrow-key hotspot moving.
                this.Nudge(keyEventArgs, this.EditingSymmetricPolygon);
            }
        }

        /// <summary>
        /// Implement base class method to processing symmetric polyline editing.
        /// </summary>
        public override void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
            return;
        }

        /// <summary>
        /// Implement base class method to handle mouse down event for calling the appropriate the getting action
        /// when entering symmetric polygon editing mode.
        /// </summary>
        public override void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }

            // Left mouse button down.
            if (mouseEventArgs.Button == MouseButtons.Left)
            {
                // In case that symmetric polyline is within the current visible layers.
                if (this.IsShapeEditable(this.editingPolygon))
                {
                    // Double click.
                    if (mouseEventArgs.Clicks == 2)
                    {
                        // A double click always returns to Idle first, ending any ongoing state
                        // before inserting or removing a point.
                        this.editState = EditState.Idle;
                        this.InsertOrRemovePoint(mouseEventArgs);
                    }
                    // Single click.
                    else
                    {
                        // Idle state.
                        if (this.editState == EditState.Idle)
                        {
                            // In case that symmetric polyline is within the current visible layers.
                            if (this.IsShapeEditable(this.editingPolygon))
                            {
                                // Reset before hit-testing. −1 means no vertex or side was hit.
                                this.editingIndex = -1;
                                this.isGapHit = false;
                                bool bStart = false;

                                // Loop to determine if the midpoint and all points have been hit, respectively
                                for (int i = 0; i < this.EditingSymmetricPolygon.Points.Count; i++)
                                {
                                    float dGapX, dGapY;
                                    // Midpoints are tested before vertices, so where both hotspots
                                    // cover the click, the side midpoint wins.
                                    dGapX = this.EditingSymmetricPolygon.Points[i].X + ((this.EditingSymmetricPolygon.Points[(i + 1) % this.EditingSymmetricPolygon.Points.Count].X - this.editingPolygon.Points[i].X) / 2);
                                    dGapY = this.EditingSymmetricPolygon.Points[i].Y + ((this.EditingSymmetricPolygon.Points[(i + 1) % this.EditingSymmetricPolygon.Points.Count].Y - this.editingPolygon.Points[i].Y) / 2);

                                    if (this.OnHotspot(mouseEventArgs.WorldX, mouseEventArgs.WorldY, dGapX, dGapY))
                                    {
                                        bStart = true;
                                        this.isGapHit = true;
                                        this.editingIndex = i;
                                        break;
                                    }
                                }
                                if (bStart == false)
                                {
                                    for (int i = 0; i < this.EditingSymmetricPolygon.Points.Count; i++)
                                    {
                                        if (this.OnHotspot(mouseEventArgs.WorldX, mouseEventArgs.WorldY, this.EditingSymmetricPolygon.Points[i]))
                                        {
                                            bStart = true;
                                            this.editingIndex = i;
                                            break;
                                        }
                                    }
                                }

                                // Begin command for manual command using.
                                if (this.CanRotate(mouseEventArgs))
                                {
                                    this.editState = EditState.ManualCommandDragging;

                                    mouseEventArgs.Handled = true;
                                }
                                else
                                {
                                    // In case that a hot spot is hit outside of the front plane image.
                                    if (this.OnShape(mouseEventArgs.WorldX, mouseEventArgs.WorldY)
                                        && this.OnHotspots(mouseEventArgs.WorldX, mouseEventArgs.WorldY) == false)
                                    {
                                        this.editState = EditState.MovingCenter;
                                        // Start and current points are separate instances, because
                                        // MouseMove updates only the current one in place.
                                        this.dragStartPoint = new IxtadorPoint(mouseEventArgs.WorldX, mouseEventArgs.WorldY);
                                        this.dragCurrentPoint = new IxtadorPoint(mouseEventArgs.WorldX, mouseEventArgs.WorldY);

                                        mouseEventArgs.Handled = true;
                                        this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                                    }
                                    // One of point of Regular Polygon is within hot spot area
                                    else if (bStart)
                                    {
                                        // A vertex or midpoint drag is completed by the point
                                        // getting action, not by MouseUp.
                                        this.editState = EditState.DraggingHotspot;
                                        this.pointGettingAction = this.IActionReceiver.CreatePointGettingAction();
                                        this.pointGettingAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.OnPointGettingCompleted);

                                        this.IActionReceiver.PushAction(this.pointGettingAction);
                                        IxtadorPoint ptStart = SymmetricPolygonUtil.GetCenterPoint(this.EditingSymmetricPolygon);
                                        this.pointGettingAction.Initialize(this.IActionReceiver, ptStart);

                                        // The pick is seeded with the mouse-down point so the
                                        // first preview does not jump.
                                        this.pointGettingAction.Point.SetValue(mouseEventArgs.WorldX, mouseEventArgs.WorldY);
                                        mouseEventArgs.Handled = true;
                                    }
                                    else
                                    {
                                        // Whether the mouse down point is near the center of the polygon.
                                        IxtadorPoint ptStart = SymmetricPolygonUtil.GetCenterPoint(this.EditingSymmetricPolygon);
                                        // A click near the center starts picking a new center
                                        // location.
                                        if (this.OnHotspot(ptStart.X, ptStart.Y, mouseEventArgs.WorldX, mouseEventArgs.WorldY))
                                        {
                                            this.editState = EditState.MovingShape;
                                            this.pointGettingAction = this.IActionReceiver.CreatePointGettingAction();
                                            this.pointGettingAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.OnPointGettingCompleted);

                                            this.IActionReceiver.PushAction(this.pointGettingAction);

                                            this.pointGettingAction.Initialize(this.IActionReceiver, ptStart);
                                            this.pointGettingAction.Point.SetValue(mouseEventArgs.WorldX, mouseEventArgs.WorldY);
                                            mouseEventArgs.Handled = true;
                                        }
                                        else
                                        {
                                            // Reset the cursor because no hotspot is selected. 
                                            this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                                            this.editState = EditState.Idle;
                                        }
                                    }
                                }
                            }
                        }
                        else if (this.editState == EditState.DraggingHotspot)
                        {
                            // Extra clicks during a hotspot drag are consumed so nothing else
                            // reacts to them.
                            mouseEventArgs.Handled = true;
                        }
                    }

                    // Final rule: the event counts as handled exactly when an operation is still
                    // active.
                    mouseEventArgs.Handled = this.editState != EditState.Idle;
                }
            }
            else
            {
                // Other mouse buttons.
                if (this.editState == EditState.Completed)
                {
                    this.editState = EditState.Idle;
                    mouseEventArgs.Handled = true;
                }
            }

            // Runs for every button and state so a manual command drag can always finish.
            base.MouseDown(mouseEventArgs);
        }

        /// <summary>
        /// Implement base class method to draw symmetric polyline according to the mouse move in symmetric polygon
        /// editing mode.
        /// </summary>
        public override void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }

            if (this.editState == EditState.MovingCenter)
            {
                // Updated in place, because Draw reads this point for the MovingCenter preview.
                this.dragCurrentPoint.SetValue(mouseEventArgs.WorldX, mouseEventArgs.WorldY);
            }

            // The move cursor shows when hovering a hotspot outside the image in action mode, and
            // for the whole of a center drag.
            if ((this.IActionReceiver.Environment.AllowEditing
                && (this.OnShape(mouseEventArgs.WorldX, mouseEventArgs.WorldY) == true)
                && (this.OnHotspots(mouseEventArgs.WorldX, mouseEventArgs.WorldY) == false))
                || this.editState == EditState.MovingCenter)
            {
                this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Moving);
            }
            else
            {
                this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            }

            mouseEventArgs.Handled = true;
            this.IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
        }

        /// <summary>
        /// Implement base class method to update the symmetric polyline editing result when the center point of
        /// polygone is moved mouse button up in symmetric polygon editing mode.
        /// </summary>
        public override void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }

            if (this.editState == EditState.MovingCenter)
            {
                // The state goes back to Idle before the move, so a later Draw shows the committed
                // shape instead of the preview.
                this.editState = EditState.Idle;

                // The total offset is measured from mouse-down to mouse-up. dragCurrentPoint is
                // used only for the preview.
                float dXInterval = mouseEventArgs.WorldX - this.dragStartPoint.X;
                float dYInterval = mouseEventArgs.WorldY - this.dragStartPoint.Y;

                // Clone before the token opens and before Move, so undo returns to the position
                // before the drag.
                IxtadorShape oldShape = this.editingPolygon.Clone();
                ActionToken actionToken = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.CannotMove);

                // Move to delta distances.
                this.EditingSymmetricPolygon.Move(dXInterval, dYInterval);

                // The undo memento is applied after the move and before the redo memento, to keep
                // the order used by the other commit paths.
                this.editingPolygon.InvalidateShape();

                this.IActionReceiver.ShapePropertyChanged(this.editingPolygon);
                ICommand rICommand = this.CreateShapePropertyChangedCmd(oldShape, this.editingPolygon);

                actionToken.AddCommand(rICommand);
                this.IActionReceiver.UndoRedoStack.ReturnToken(actionToken);
            }
            // Always redraw the action layer so any preview left over is cleared.
            this.IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
        }

        /// <summary>
        /// This method is implementing CanvasChildEditProxy interface to process editing for mouse wheel event in
        /// specific style editing mode.
        /// </summary>
        public override void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// This method terminates an on-going editing process which may or may not been
        /// completed.  Be sure to release resource in this method.
        /// </summary>
        public override void Terminate()
        {
            // An active pick or dialog is closed before the state is reset, so no callback arrives
            // after termination.
            if (this.editState == EditState.DraggingHotspot || this.editState == EditState.MovingShape)
            {
                this.pointGettingAction.Terminate();
            }

            if (this.editState == EditState.ShowingDialog)
            {
                this.noOfSidesDialog.CloseForm();
            }

            this.editState = EditState.Idle;
            this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
            this.PerformActionCompleted(new ActionResultEventArgs(true, false));
        }

        /// <summary>
        /// Moves the selected hotspots from mouse moving.
        /// </summary>
        /// <param name="dx">Horizontal displacement, in world coordinates.</param>
        /// <param name="dy">Vertical displacement, in world coordinates.</param>
        /// <param name="undoCommands">The list of undo/redo objects to track deltas for undo/redo data</param>
        public override void MoveSelectedHotspots(float dx, float dy, IList<ICommand> undoCommands)
        {
            IxtadorShape oldPolyline = this.editingPolygon.Clone();

            // An undo command is added only when the polygon was in the current layer.
            if (this.MoveMultipleEditSymmetricPolyline(dx, dy))
            {
                ICommand rICommand = this.CreateShapePropertyChangedCmd(oldPolyline, this.editingPolygon);
                undoCommands.Add(rICommand);
            }
        }

        /// <summary>
        /// Moves the selected hotspots from key moving.
        /// </summary>
        /// <param name="dx">Horizontal displacement, in world coordinates.</param>
        /// <param name="dy">Vertical displacement, in world coordinates.</param>
        public override void MoveSelectedHotspots(float dx, float dy)
        {
            // Key moves record no undo command here.
            this.MoveMultipleEditSymmetricPolyline(dx, dy);
        }

        /// <summary>
        /// Determine whether a point has been hit by the mouse of IxtadorPoint objects managed by EditingSymmetricPolygon and toggle the selection state of it.
        /// </summary>
        /// 
        /// <param name="x">Horizontal point in world coordinates.</param>
        /// <param name="y">Vertical point in world coordinates.</param>
        /// 
        /// <returns><c>true</c> if one of Hotspots objects was normally calculated; <c>false</c> otherwise.</returns>
        public override bool ToggleHotspotsSelections(float x, float y)
        {
            bool bPointToggled = false;
            IxtadorPoint ptCenter = SymmetricPolygonUtil.GetCenterPoint(this.EditingSymmetricPolygon);

            // In case that symmetric polyline is within the current visible layers.
            if (this.IsShapeEditable(this.editingPolygon))
            {
                // With nothing selected, the first vertex or midpoint hit becomes selected. Within
                // each side the vertex is checked before its midpoint.
                if (this.SelectedHotspots.Count == 0)
                {
                    float dGapX, dGapY;

                    // Fetch gap and toggle it.
                    for (int i = 0; i < this.EditingSymmetricPolygon.Points.Count; i++)
                    {
                        dGapX = this.EditingSymmetricPolygon.Points[i].X + ((this.EditingSymmetricPolygon.Points[(i + 1) % this.editingPolygon.Points.Count].X - this.EditingSymmetricPolygon.Points[i].X) / 2);
                        dGapY = this.EditingSymmetricPolygon.Points[i].Y + ((this.EditingSymmetricPolygon.Points[(i + 1) % this.editingPolygon.Points.Count].Y - this.EditingSymmetricPolygon.Points[i].Y) / 2);
                        if (this.OnHotspot(x, y, this.EditingSymmetricPolygon.Points[i]) == true)
                        {
                            this.ToggleHotspot(i);
                            bPointToggled = true;
                            break;
                        }

                        if (this.OnHotspot(x, y, dGapX, dGapY) == true)
                        {
                            bPointToggled = true;
                            this.ToggleHotspot(this.EditingSymmetricPolygon.Points.Count + i);
                            break;
                        }
                    }

                    // The center, index 2n, is checked only when no vertex or midpoint matched.
                    if (bPointToggled == false)
                    {
                        if (this.OnHotspot(x, y, ptCenter) == true)
                        {
                            this.ToggleHotspot(2 * this.EditingSymmetricPolygon.Points.Count);
                            bPointToggled = true;
                        }
                    }
                }
                else if (this.SelectedHotspots.Count == 1)
                {
                    float dGapX, dGapY;

                    // Fetch gap and toggle it.
                    for (int i = 0; i < this.EditingSymmetricPolygon.Points.Count; i++)
                    {
                        dGapX = this.EditingSymmetricPolygon.Points[i].X + ((this.EditingSymmetricPolygon.Points[(i + 1) % this.editingPolygon.Points.Count].X - this.EditingSymmetricPolygon.Points[i].X) / 2);
                        dGapY = this.EditingSymmetricPolygon.Points[i].Y + ((this.EditingSymmetricPolygon.Points[(i + 1) % this.editingPolygon.Points.Count].Y - this.EditingSymmetricPolygon.Points[i].Y) / 2);
                        if (this.OnHotspot(x, y, this.EditingSymmetricPolygon.Points[i]) == true)
                        {
                            if (this.SelectedHotspots[0].Index != i)
                            {
                                break;
                            }

                            this.ToggleHotspot(i);
                            bPointToggled = true;
                            break;
                        }

                        if (this.OnHotspot(x, y, dGapX, dGapY) == true)
                        {
                            if (this.SelectedHotspots[0].Index != this.EditingSymmetricPolygon.Points.Count + i)
                            {
                                break;
                            }
                            this.ToggleHotspot(this.EditingSymmetricPolygon.Points.Count + i);
                            bPointToggled = true;
                            break;
                        }
                    }

                    if (bPointToggled == false)
                    {
                        if (this.OnHotspot(x, y, ptCenter) == true)
                        {
                            if (this.SelectedHotspots[0].Index == 2 * this.EditingSymmetricPolygon.Points.Count)
                            {
                                this.ToggleHotspot(2 * this.EditingSymmetricPolygon.Points.Count);
                                bPointToggled = true;
                            }
                        }
                    }
                }
            }

            return bPointToggled;
        }

        /// <summary>
        /// Determine whether a point has been hit by the mouse of IxtadorPoint objects managed by EditingSymmetricPolygon and add selection of each as much as it.
        /// </summary>
        /// 
        /// <param name="mouseEventArgs">The mouse event data, with the point in world coordinates.</param>
        /// 
        /// <returns><c>true</c> if one of Hotspots objects was normally calculated; <c>false</c> otherwise.</returns>
        public override bool AddHotspotsSelections(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }

            bool bPointToggled = false;
            IxtadorPoint ptCenter = SymmetricPolygonUtil.GetCenterPoint(this.EditingSymmetricPolygon);

            // In case that symmetric polyline is within the current visible layers.
            if (this.IsShapeEditable(this.editingPolygon))
            {
                // Same hit order as ToggleHotspotsSelections, but the selection is added instead
                // of toggled.
                if (this.SelectedHotspots.Count == 0)
                {
                    // Fetch gap and toggle it.
                    for (int i = 0; i < this.EditingSymmetricPolygon.Points.Count; i++)
                    {
                        float dGapX, dGapY;
                        dGapX = this.EditingSymmetricPolygon.Points[i].X + ((this.EditingSymmetricPolygon.Points[(i + 1) % this.editingPolygon.Points.Count].X - this.EditingSymmetricPolygon.Points[i].X) / 2);
                        dGapY = this.EditingSymmetricPolygon.Points[i].Y + ((this.EditingSymmetricPolygon.Points[(i + 1) % this.editingPolygon.Points.Count].Y - this.EditingSymmetricPolygon.Points[i].Y) / 2);
                        if (this.isAddHotspotsEnabled)
                        {
                            if (this.OnHotspot(mouseEventArgs.WorldX, mouseEventArgs.WorldY, this.EditingSymmetricPolygon.Points[i]) == true)
                            {
                                bPointToggled = true;
                                this.AddHotspot(i);
                                break;
                            }

                            if (this.OnHotspot(mouseEventArgs.WorldX, mouseEventArgs.WorldY, dGapX, dGapY) == true)
                            {
                                bPointToggled = true;
                                this.AddHotspot(this.EditingSymmetricPolygon.Points.Count + i);
                                break;
                            }
                        }
                    }

                    if (this.isAddHotspotsEnabled && !bPointToggled)
                    {
                        if (this.OnHotspot(mouseEventArgs.WorldX, mouseEventArgs.WorldY, ptCenter) == true)
                        {
                            bPointToggled = true;
                            this.AddHotspot(2 * this.EditingSymmetricPolygon.Points.Count);
                        }
                    }
                }
                else if (this.SelectedHotspots.Count == 1)
                {
                    // Fetch gap and toggle it.
                    for (int i = 0; i < this.EditingSymmetricPolygon.Points.Count; i++)
                    {
                        float dGapX, dGapY;
                        dGapX = this.EditingSymmetricPolygon.Points[i].X + ((this.EditingSymmetricPolygon.Points[(i + 1) % this.editingPolygon.Points.Count].X - this.EditingSymmetricPolygon.Points[i].X) / 2);
                        dGapY = this.EditingSymmetricPolygon.Points[i].Y + ((this.EditingSymmetricPolygon.Points[(i + 1) % this.editingPolygon.Points.Count].Y - this.EditingSymmetricPolygon.Points[i].Y) / 2);
                        if (this.isAddHotspotsEnabled)
                        {
                            if (this.OnHotspot(mouseEventArgs.WorldX, mouseEventArgs.WorldY, this.EditingSymmetricPolygon.Points[i]) == true)
                            {
                                if (this.SelectedHotspots[0].Index != i)
                                {
                                    break;
                                }
                                bPointToggled = true;
                                break;
                            }

                            if (this.OnHotspot(mouseEventArgs.WorldX, mouseEventArgs.WorldY, dGapX, dGapY) == true)
                            {
                                if (this.SelectedHotspots[0].Index != this.EditingSymmetricPolygon.Points.Count + i)
                                {
                                    break;
                                }
                                bPointToggled = true;
                                break;
                            }
                        }
                    }

                    if (this.isAddHotspotsEnabled && !bPointToggled)
                    {
                        if (this.OnHotspot(mouseEventArgs.WorldX, mouseEventArgs.WorldY, ptCenter) == true)
                        {
                            if (this.SelectedHotspots[0].Index == 2 * this.EditingSymmetricPolygon.Points.Count)
                            {
                                bPointToggled = true;
                            }
                        }
                    }
                }
            }

            return bPointToggled;
        }

        /// <summary>
        /// Implement base class method to display data for multiple editing in symmetric polyline editing mode.
        /// </summary>
        public override void DrawMultipleEditing(IShapeDraw graphics, float dx, float dy)
        {
            int imgid = this.IActionReceiver.Environment.EditableHotspotColor;
            float fHotspot = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.HotspotPixelSize);

            // Drawing the shape.
            graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
            graphics.DrawShapes(this.editingPolygon);

            float fGapX, fGapY;
            // A copy of the points for drawing, so the stored polygon never changes during the
            // preview.
            IxtadorPoint[] ptsAux = new IxtadorPoint[this.EditingSymmetricPolygon.Points.Count];
            for (int i = 0; i < this.EditingSymmetricPolygon.Points.Count; i++)
            {
                fGapX = this.EditingSymmetricPolygon.Points[i].X + ((this.EditingSymmetricPolygon.Points[(i + 1) % this.EditingSymmetricPolygon.Points.Count].X - this.editingPolygon.Points[i].X) / 2);
                fGapY = this.EditingSymmetricPolygon.Points[i].Y + ((this.EditingSymmetricPolygon.Points[(i + 1) % this.EditingSymmetricPolygon.Points.Count].Y - this.editingPolygon.Points[i].Y) / 2);
                graphics.DrawHotspot(fGapX, fGapY, fHotspot, imgid);
                graphics.DrawHotspot(this.EditingSymmetricPolygon.Points[i], fHotspot, imgid);
                ptsAux[i] = new IxtadorPoint(this.EditingSymmetricPolygon.Points[i].X, this.EditingSymmetricPolygon.Points[i].Y);
            }

            // Drawing the hotspots of all of the points of the symmetric polyline.
            List<IxtadorPoint> ptsCross = new List<IxtadorPoint>();
            double dDiffAngle;
            double dAngle;
            float fDistReferencePoint = 0.0f;
            IxtadorPoint ptNew = new IxtadorPoint(0.0f, 0.0f);

            dDiffAngle = 2 * Math.PI / this.editingPolygon.Points.Count;
            IxtadorPoint ptCenter = SymmetricPolygonUtil.GetCenterPoint(this.EditingSymmetricPolygon);

            float fCenterAngle = 0.0f;
            float fMouseAngle = 0.0f;

            // With nothing selected, only the unchanged outline is drawn.
            if (this.SelectedHotspots.Count == 0)
            {
                graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
                graphics.DrawPolyline(ptsAux, this.EditingSymmetricPolygon.Closed);
                return;
            }

            if (this.SelectedHotspots.Count > 0)
            {
                int iFirstListIndex;
                int iTotalListCount = this.EditingSymmetricPolygon.Points.Count;
                // The center is selected: move the whole polygon.
                if (this.SelectedHotspots[0].Index == 2 * this.EditingSymmetricPolygon.Points.Count)
                {
                    for (int i = 0; i < iTotalListCount; i++)
                    {
                        ptNew.SetValue(ptsAux[i].X + dx, ptsAux[i].Y + dy);
                        ptsCross.Add(new IxtadorPoint(ptNew.X, ptNew.Y));
                    }

                    // Drawing the poly-line.
                    graphics.DrawPolyline(ptsCross.ToArray(), this.EditingSymmetricPolygon.Closed);
                    return;
                }

                // A midpoint selection uses the cos(π/n) radius correction, matching
                // MoveMultipleEditSymmetricPolyline.
                if (this.SelectedHotspots[0].Index > iTotalListCount - 1)
                {
                    iFirstListIndex = this.SelectedHotspots[0].Index - iTotalListCount;

                    IxtadorPoint ptStartOldGap = new IxtadorPoint((ptsAux[iFirstListIndex].X + ptsAux[(iFirstListIndex + 1) % iTotalListCount].X) / 2.0f, (ptsAux[iFirstListIndex].Y + ptsAux[(iFirstListIndex + 1) % iTotalListCount].Y) / 2.0f);
                    IxtadorPoint ptStartNewGap = ptStartOldGap.CloneObject();
                    ptStartNewGap.Move(dx, dy);
                    fDistReferencePoint = IxtadorPoint.CalculateDistance(ptStartNewGap, ptCenter.X, ptCenter.Y) / (float)Math.Cos(dDiffAngle / 2);
                    fCenterAngle = ptCenter.PointAngle(ptStartOldGap);
                    fMouseAngle = ptCenter.PointAngle(ptStartNewGap);
                }
                else
                {
                    iFirstListIndex = this.SelectedHotspots[0].Index;

                    IxtadorPoint ptStartNewVertex = this.EditingSymmetricPolygon.Points[iFirstListIndex].CloneObject();
                    ptStartNewVertex.Move(dx, dy);
                    fDistReferencePoint = IxtadorPoint.CalculateDistance(ptStartNewVertex, ptCenter.X, ptCenter.Y);
                    fCenterAngle = ptCenter.PointAngle(this.EditingSymmetricPolygon.Points[iFirstListIndex]);
                    fMouseAngle = ptCenter.PointAngle(ptStartNewVertex);
                }

                graphics.DrawLine(ptCenter.X, ptCenter.Y, ptCenter.X + fDistReferencePoint * (float)Math.Cos(fMouseAngle), ptCenter.Y + fDistReferencePoint * (float)Math.Sin(fMouseAngle));

                float fFirstX;
                fFirstX = ptCenter.PointAngle(this.EditingSymmetricPolygon.Points[0]);

                // The preview always steps +i·Δ. The committed move picks the sign with
                // CheckRange.
                for (int i = 0; i < iTotalListCount; i++)
                {
                    dAngle = fFirstX + fMouseAngle - fCenterAngle + (i * dDiffAngle);
                    ptNew.SetValue((float)(ptCenter.X + (fDistReferencePoint * Math.Cos(dAngle))), (float)(ptCenter.Y + (fDistReferencePoint * Math.Sin(dAngle))));
                    ptsCross.Add(new IxtadorPoint(ptNew.X, ptNew.Y));
                }

                // Drawing the poly-line.
                graphics.DrawPolyline(ptsCross.ToArray(), this.EditingSymmetricPolygon.Closed);
            }
        }

        /// <summary>
        /// Implement base class method to display propert hotspots according to selection status in symmetric polyline editing mode.
        /// </summary>
        public override void DrawMultipleSelectedHotspots(IShapeDraw graphics)
        {
            int color = this.IActionReceiver.Environment.EditingSelectedHotspotColor;
            float fHotspot = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.HotspotPixelSize);

            IxtadorPoint ptCenter = SymmetricPolygonUtil.GetCenterPoint(this.EditingSymmetricPolygon);

            int spindex;
            for (int i = 0; i < this.SelectedHotspots.Count; i++)
            {
                // Index ranges are checked in order: 2n is the center, n..2n−1 are midpoints, and
                // 0..n−1 are vertices.
                if (this.SelectedHotspots[i].Index == 2 * this.EditingSymmetricPolygon.Points.Count)
                {
                    graphics.DrawHotspot(ptCenter.X, ptCenter.Y, fHotspot, color);
                }
                else if (this.SelectedHotspots[i].Index > this.EditingSymmetricPolygon.Points.Count - 1)
                {
                    spindex = this.SelectedHotspots[i].Index - this.EditingSymmetricPolygon.Points.Count;

                    float fGapX = this.EditingSymmetricPolygon.Points[spindex].X + ((this.EditingSymmetricPolygon.Points[(spindex + 1) % this.EditingSymmetricPolygon.Points.Count].X - this.editingPolygon.Points[spindex].X) / 2);
                    float fGapY = this.EditingSymmetricPolygon.Points[spindex].Y + ((this.EditingSymmetricPolygon.Points[(spindex + 1) % this.EditingSymmetricPolygon.Points.Count].Y - this.editingPolygon.Points[spindex].Y) / 2);
                    graphics.DrawHotspot(fGapX, fGapY, fHotspot, color);
                }
                else if (this.SelectedHotspots[i].Index < this.EditingSymmetricPolygon.Points.Count)
                {
                    graphics.DrawHotspot(this.EditingSymmetricPolygon.Points[this.SelectedHotspots[i].Index].X,
                                         this.EditingSymmetricPolygon.Points[this.SelectedHotspots[i].Index].Y, fHotspot, color);
                }
            }
        }

        /// <summary>
        /// Implement base class method to determine whether a point has been hit by the mouse of the shape of
        /// symmetric polyline.
        /// </summary>
        /// <param name="x">Horizontal point in world coordinates.</param>
        /// <param name="y">Vertical point in world coordinates.</param>
        /// <returns>true: one of Hotspots objects was normally calculated or false: otherwise.</returns>
        public override bool OnShape(float x, float y)
        {
            // A hit counts within half the command hotspot size, converted to world units, from
            // the outline.
            return this.EditingSymmetricPolygon.ShortestDistanceFromPoint(new IxtadorPoint(x, y)) <= this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.SelectionPixelDistance) / 2f;
        }

        /// <summary>
        /// Implement base class method to determine whether a point has been hit by the mouse of IxtadorPoint objects managed by EditingSymmetricPolygon.
        /// </summary>
        /// <param name="x">Horizontal point in world coordinates.</param>
        /// <param name="y">Vertical point in world coordinates.</param>
        /// <returns>true: one of Hotspots objects was normally calculated or false: otherwise.</returns>
        public override bool OnHotspots(float x, float y)
        {
            // When it hits a hotspot corresponding to the points of the shape.
            for (int i = 0; i < this.EditingSymmetricPolygon.Points.Count; i++)
            {
                if (this.OnHotspot(x, y, this.EditingSymmetricPolygon.Points[i]) == true)
                {
                    return true;
                }
            }

            // When it hits a hotspot corresponding to the gap.
            for (int i = 0; i < this.EditingSymmetricPolygon.Points.Count; i++)
            {
                float dGapX, dGapY;
                dGapX = this.EditingSymmetricPolygon.Points[i].X + ((this.EditingSymmetricPolygon.Points[(i + 1) % this.EditingSymmetricPolygon.Points.Count].X - this.editingPolygon.Points[i].X) / 2);
                dGapY = this.EditingSymmetricPolygon.Points[i].Y + ((this.EditingSymmetricPolygon.Points[(i + 1) % this.EditingSymmetricPolygon.Points.Count].Y - this.editingPolygon.Points[i].Y) / 2);
                if (this.OnHotspot(x, y, dGapX, dGapY) == true)
                {
                    return true;
                }
            }

            // When it hits the center of the shape.
            IxtadorPoint ptCenter = SymmetricPolygonUtil.GetCenterPoint(this.EditingSymmetricPolygon);
            // The center uses the gap hit test, the same one MouseDown uses to start MovingShape.
            if (this.OnHotspot(x, y, ptCenter.X, ptCenter.Y) == true)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Implements base class method to move a line by the dx and dy distance.
        /// </summary>
        /// <param name="dx">Horizontal displacement, in world coordinates.</param>
        /// <param name="dy">Vertical displacement, in world coordinates.</param>
        /// <param name="undoCommands">The list of undo/redo objects to track deltas for undo/redo data</param>
        public override void MoveShape(float dx, float dy, IList<ICommand> undoCommands)
        {
            // Moves and undo apply only to a polygon in the current draw layer.
            if (this.IsShapeEditable(this.editingPolygon))
            {
                IxtadorShape oldShape = this.editingPolygon.Clone();

                this.editingPolygon.Move(dx, dy);

                ICommand rICommand = this.CreateShapePropertyChangedCmd(oldShape, this.editingPolygon);
                undoCommands.Add(rICommand);
            }
        }

        /// <summary>
        /// Implement base class method to display images of a polyline moved by the dx and dy distance
        /// </summary>
        /// <param name="graphics">The drawing surface.</param>
        /// <param name="dx">Horizontal displacement, in world coordinates.</param>
        /// <param name="dy">Vertical displacement, in world coordinates.</param>
        public override void DrawMovingShapes(IShapeDraw graphics, float dx, float dy)
        {
            if (this.IsShapeEditable(this.editingPolygon))
            {
                IxtadorPoint[] ptCrossSets = new IxtadorPoint[this.EditingSymmetricPolygon.Points.Count];
                for (int i = 0; i < ptCrossSets.Length; i++)
                {
                    ptCrossSets[i] = new IxtadorPoint(this.EditingSymmetricPolygon.Points[i].X + dx, this.editingPolygon.Points[i].Y + dy);
                }

                graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
                graphics.DrawPolyline(ptCrossSets, this.EditingSymmetricPolygon.Closed);
            }
        }

        /// <summary>
        /// Implement base class method to process the center of the rotation of the symmetric polyline.
        /// </summary>
        /// <param name="rotationAngle">The amount of angle for rotation, in radians.</param>
        protected override void RotationCompleted(float rotationAngle)
        {
            // Set to Completed before committing, so the next non-left click returns to Idle.
            this.editState = EditState.Completed;

            ActionToken actionToken = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.CannotRotate);

            // Clone inside the token and before Rotate, so undo returns to the angle before the
            // rotation.
            IxtadorShape oldShape = this.editingPolygon.Clone();
            // The center comes from the base class, which uses RotationRefPoint, the polygon
            // center.
            this.editingPolygon.Rotate(rotationAngle, this.RotationRefPoint);
            this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);

            this.editingPolygon.InvalidateShape();

            this.IActionReceiver.ShapePropertyChanged(this.editingPolygon);
            ICommand rICommand = this.CreateShapePropertyChangedCmd(oldShape, this.editingPolygon);

            actionToken.AddCommand(rICommand);
            this.IActionReceiver.UndoRedoStack.ReturnToken(actionToken);
        }

        /// <summary>
        /// Implement base class method to draw a symmetric polyline rotated by the rotationAngle degree around the rotationRefPoint.
        /// </summary>
        public override void DrawRotation(IShapeDraw graphics, float rotationAngle, IxtadorPoint rotationRefPoint)
        {
            int lineStyle = this.IActionReceiver.Environment.EditingShapeColor;

            // Rotate copies for the preview, so the stored points stay the same until
            // RotationCompleted.
            List<IxtadorPoint> ptsPolyline = IxtadorPoint.CloneList(this.editingPolygon.Points);
            for (int i = 0; i < ptsPolyline.Count; ++i)
            {
                ptsPolyline[i].TurnPoint(rotationAngle, rotationRefPoint);
            }

            graphics.SetDrawingColor(lineStyle);
            graphics.DrawPolyline(ptsPolyline.ToArray(), this.editingPolygon.Closed);
        }

        /// <summary>
        /// Implement base class method to rotate symmetric polyline and return an undo/redo command for symmetric polygon
        /// rotation.
        /// </summary>
        public override void RotateShape(float rotationAngle, IxtadorPoint rotationRefPoint, IList<ICommand> undoCommands)
        {
            // Rotation is skipped for shapes outside the current layer or not rotatable, and no
            // undo command is added for them.
            if (this.IsShapeEditable(this.editingPolygon) && this.ShapeRotatable)
            {
                IxtadorShape oldShape = this.editingPolygon.Clone();
                this.editingPolygon.Rotate(rotationAngle, rotationRefPoint);

                ICommand rICommand = this.CreateShapePropertyChangedCmd(oldShape, this.editingPolygon);
                undoCommands.Add(rICommand);
            }
        }
        #endregion

        #region Enum Type

        /// <summary>
        /// This enumeration type defines detail intermediate result in symmetric polyline modal.
        /// </summary>
        private enum EditState
        {
            /// <summary>
            /// State machine for one editing gesture. Every path returns to Idle by commit, cancel,
            /// Escape or Terminate.
            /// </summary>
            Idle,                   /* this variable means idle. */
            Completed,              /* this variable means completing change. */
            MovingCenter,           /* this variable means moving shape by dragging the mouse. */
            DraggingHotspot,        /* this variable means dragging a vertex or the midpoint of a side. */
            MovingShape,            /* this variable means moving the shape's center to a picked point. */
            ShowingDialog,          /* this variable means the number of sides dialog is shown. */
            ManualCommandDragging,  /* this variable means manual command dragging. */
        }
        #endregion
    }
}
