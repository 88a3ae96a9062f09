/*
 * Edits one drill shape on a canvas from mouse and keyboard input. Dragging the outline moves the
 * shape, the rotation handles turn it about its base point, and handles at its four corners resize
 * it. When the aspect ratio need not be kept, handles at the four edge midpoints resize it too.
 * The handles are the corners of the shape's sheared, rotated and translated width-by-height box,
 * kept in one array that the edit methods both read and update. Grabbing a handle pushes a
 * point-getting action; while it runs, Draw previews the result as a dashed outline, and its
 * completion maps the point into a frame aligned with the shape, rescales Width or Height and
 * moves the location. Changes committed in these methods become property-changed commands, either
 * under a new undo token or in a list the caller passes in.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Edit;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;

using ScanMaster.Data.Shapes;
using ScanMaster.Misc;

#endregion

namespace ScanMaster.Customize
{
    /// <summary>
    /// Keeps one shape under edit and a small state machine in editingActivity; most entry points
    /// branch on that state, and the eight resize states take for granted that pntGettingAction
    /// holds the live point-getting action.
    /// </summary>
    public class DrillShapeEditingAction : ShapeEditingAction, IAction
    {
        #region Drawing-Related

        #region Properties and Fields

        /// <summary>
        /// The shape being edited; resizes, moves and rotations change this object in place, and a
        /// clone taken just before each change serves as the undo state.
        /// </summary>
        private DrillShape editingDrillShape;
        /// <summary>
        /// Current interaction state: NoEditing is idle, the eight resize states mean a point pick
        /// is pending and Draw previews from it, and MoveShape and Rotate cover body drags and
        /// rotation.
        /// </summary>
        private EditActivities editingActivity;

        /// <summary>
        /// Point getting action fields.
        /// </summary>
        private PointGettingAction pntGettingAction;

        /// <summary>
        /// Drill shape editing action fields.
        /// </summary>
        private IxtadorPoint grabbedPoint;
        /// <summary>
        /// Latest pointer position during a body drag; MouseDown sets it and grabbedPoint to the
        /// click, MouseMove overwrites it in place, and DrawMovedShape offsets the preview by
        /// currPoint minus grabbedPoint.
        /// </summary>
        private IxtadorPoint currPoint;
        /// <summary>
        /// Clone used only to draw move and rotation previews, so drawing never alters the real
        /// shape; the EditingDrillShape setter replaces it.
        /// </summary>
        private DrillShape tempDrillShape;
        /// <summary>
        /// The four corners in order: index 0 is the shape's Location, then the images of
        /// (Width,0), (Width,Height) and (0,Height). Edge handles sit at the midpoints of
        /// neighbouring corners, wrapping from 3 back to 0. Edit methods read the old corners here
        /// and write the moved ones back.
        /// </summary>
        private IxtadorPoint[] hotspots;
        /// <summary>
        /// When true, only the corner handles are drawn and grabbed. Corner drags keep the aspect
        /// ratio either way, because they snap to a diagonal, so this flag mainly switches the edge
        /// handles on or off.
        /// </summary>
        private bool maintainTheAspectRatio;
        /// <summary>
        /// Set at grab time to the next corner, or for an edge handle to the midpoint of the next
        /// edge; the corner edits refuse an input point equal to it.
        /// </summary>
        private IxtadorPoint newPointPlaced;
        /// <summary>
        /// Context-menu entry for the size change, built on first use and reused afterwards.
        /// </summary>
        private ContextMenuItemInfo changeSizeOption;
        /// <summary>
        /// Threshold below which ShapeSizeChangable treats a side as having no size.
        /// </summary>
        private const float round_off_error = 1e-5f;
        /// <summary>
        /// Angle last applied to tempDrillShape by DrawRotation; each draw rotates only by the
        /// difference from it.
        /// </summary>
        private float prevRotationAngle;

        /// <summary>
        /// Constructor
        /// </summary>
        public DrillShapeEditingAction(bool maintainTheAspectRatio)
        {
            // No other member assigns this flag, so it holds for the whole life of the action.
            this.maintainTheAspectRatio = maintainTheAspectRatio;
        }

        /// <summary>
        /// Gets or sets the drill shape being edited.
        /// </summary>
        public DrillShape EditingDrillShape
        {
            get => this.editingDrillShape;

            // Setting the shape also replaces the preview clone; the hotspots are not refreshed
            // here but in Initialize and in later hit tests.
            set
            {
                this.editingDrillShape = value;
                this.tempDrillShape = (DrillShape)this.editingDrillShape.Clone();
            }
        }

        /// <summary>
        /// Both rotation points are the shape's base point, so RotationCompleted turns the shape
        /// about it.
        /// </summary>
        protected override IxtadorPoint RotationRefPoint
        {
            get => this.editingDrillShape.BasePoint.ToIxtadorPoint();
        }

        public override IxtadorPoint RotationPoint
        {
            get => this.editingDrillShape.BasePoint.ToIxtadorPoint();
        }

        /// <summary>
        /// Drill shapes can always be rotated; RotateShape still checks this flag before rotating.
        /// </summary>
        public override bool ShapeRotatable
        {
            get => true;
        }

        #endregion

        #region Multiple Selected Hotspot Functions

        /// <summary>
        /// Multi-hotspot selection does nothing for this shape: the moves and draws are empty and
        /// both selection queries return false.
        /// </summary>
        public override void MoveSelectedHotspots(float dx, float dy, IList<ICommand> undoCommands)
        {
        }

        public override bool ToggleHotspotsSelections(float x, float y)
        {
            return false;
        }

        public override bool AddHotspotsSelections(CanvasMouseEventArgs mouseEventArgs)
        {
            return false;
        }

        public override void DrawMultipleEditing(IShapeDraw graphics, float dx, float dy)
        {
        }

        public override void DrawMultipleSelectedHotspots(IShapeDraw graphics)
        {
        }

        #endregion

        #region Checking Getting / Movements Functions

        /// <summary>
        /// A hit on the outline rather than the interior: the shape's shortest distance to the
        /// point is compared with half the selection distance, converted from pixels to drawing
        /// units.
        /// </summary>
        public override bool OnShape(float x, float y)
        {
            // Example: if SelectionPixelDistance converts to 0.4 drawing units, the point must lie
            // within 0.2 of the shape.
            if (this.editingDrillShape.ShortestDistanceFromPoint(new IxtadorPoint(x, y)) <=
                this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.SelectionPixelDistance) / 2)
            {
                return true;
            }

            return false;
        }

        #region Checking hotspot for different change shape mode

        /// <summary>
        /// Recomputes the corners into the shared hotspots array as a side effect, then tests each
        /// corner and the midpoint of the edge after it, stopping at the first hit. Midpoints are
        /// tested whatever maintainTheAspectRatio says. A shape with neither side above 1e-5 has no
        /// handles and gives false.
        /// </summary>
        public override bool OnHotspots(float x, float y)
        {
            bool rtn = false;

            if (ShapeSizeChangable(this.editingDrillShape))
            {
                this.hotspots = GetInflatedDrillShapePoints(this.editingDrillShape);

                for (int i = 0; i < this.hotspots.Length; i += 1)
                {
                    if (this.OnHotspot(x, y, this.hotspots[i]))
                    {
                        rtn = true;
                        break;
                    }

                    // (i + 1) % Length pairs corner 3 with corner 0, so the fourth midpoint lies
                    // on the closing edge.
                    IxtadorPoint midPoint =
                        PointUtil.MidPoint(this.hotspots[i], this.hotspots[(i + 1) % this.hotspots.Length]);

                    if (this.OnHotspot(x, y, midPoint))
                    {
                        rtn = true;
                        break;
                    }
                }
            }

            return rtn;
        }

        #endregion Checking hotspot for different change shape mode

        /// <summary>
        /// Check what hotspot is the mouse over and set the type respectively then initializes the point getting action, and pushes it to the IActionReceiver
        /// </summary>
        private void CheckGrabbedHotSpotAndInitPointGettingAction(CanvasMouseEventArgs e, IxtadorPoint[] hotspots)
        {
            bool init = false;
            IxtadorPoint center = new IxtadorPoint();

            // Corner i is tested before the midpoint that follows it, and the first hit ends the
            // loop, so a click near both a corner and a midpoint grabs the corner.
            for (int i = 0; i < hotspots.Length; i += 1)
            {
                if (this.OnHotspot(e.X, e.Y, hotspots[i]))
                {
                    // Corner index i maps to the corner activity for that index; the corner after
                    // it is saved in newPointPlaced so the edit can refuse a drop onto it.
                    switch (i)
                    {
                        case 0:
                            this.editingActivity = EditActivities.EditE1H;
                            this.newPointPlaced = hotspots[1].Clone2D();
                            break;
                        case 1:
                            this.editingActivity = EditActivities.EditE2H;
                            this.newPointPlaced = hotspots[2].Clone2D();
                            break;
                        case 2:
                            this.editingActivity = EditActivities.EditE3H;
                            this.newPointPlaced = hotspots[3].Clone2D();
                            break;
                        case 3:
                            this.editingActivity = EditActivities.EditE4H;
                            this.newPointPlaced = hotspots[0].Clone2D();
                            break;
                    }

                    init = true;
                    center.Copy(hotspots[i]);
                    break;
                }

                IxtadorPoint midPoint = PointUtil.MidPoint(hotspots[i], hotspots[(i + 1) % hotspots.Length]);

                // Edge handles are grabbable only when the aspect ratio is not kept, matching the
                // handles DrawInflatedRectangle shows.
                if (!this.maintainTheAspectRatio)
                {
                    if (this.OnHotspot(e.X, e.Y, midPoint))
                    {
                        // Midpoint i lies on the edge from corner i to corner i+1, and its
                        // activity edits that edge; newPointPlaced becomes the midpoint of the
                        // following edge.
                        switch (i)
                        {
                            case 0:
                                this.editingActivity = EditActivities.EditW1L4H;
                                this.newPointPlaced = PointUtil.MidPoint(hotspots[1], hotspots[2]);
                                break;
                            case 1:
                                this.editingActivity = EditActivities.EditW2L2H;
                                this.newPointPlaced = PointUtil.MidPoint(hotspots[2], hotspots[3]);
                                break;
                            case 2:
                                this.editingActivity = EditActivities.EditW3L1H;
                                this.newPointPlaced = PointUtil.MidPoint(hotspots[3], hotspots[0]);
                                break;
                            case 3:
                                this.editingActivity = EditActivities.EditW4L3H;
                                this.newPointPlaced = PointUtil.MidPoint(hotspots[0], hotspots[1]);
                                break;
                        }

                        init = true;
                        center.Copy(midPoint);
                        break;
                    }
                }
            }

            // Initializes the point getting action, and pushes it to the IActionReceiver
            if (init)
            {
                // The acquired point starts at the grabbed handle and the cursor is placed on it,
                // so the preview starts from the handle's current position. The handler is
                // attached before the push so this class gets the completion.
                this.pntGettingAction = this.IActionReceiver.CreatePointGettingAction();
                this.pntGettingAction.ActionCompleted += this.PntGettingAction_ActionCompleted;
                this.IActionReceiver.PushAction(this.pntGettingAction);
                this.pntGettingAction.Initialize(this.IActionReceiver);
                this.pntGettingAction.AcquiredPoint.Copy(center);
                this.IActionReceiver.SetCursorPosition(center.X, center.Y);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Handles the result of the point getting action of this shape edit action
        /// </summary>
        private void PntGettingAction_ActionCompleted(object sender, ActionResultEventArgs e)
        {
            // shapeEdited stays false when the pick was terminated or the edit method refused the
            // point.
            bool shapeEdited = false;
            IxtadorShape oldDrillShape;

            // The finished point-getting action is taken off the receiver first, whether it ended
            // normally or was terminated.
            this.IActionReceiver.RemoveAction(this.pntGettingAction);

            // The clone has to come before the edit call, because the edit methods change
            // editingDrillShape in place and this clone is the undo state.
            oldDrillShape = this.editingDrillShape.Clone();

            // A terminated pick leaves the shape as it was and records nothing.
            if (!e.TerminationOccurred)
            {
                switch (this.editingActivity)
                {
                    case EditActivities.EditE1H:
                        shapeEdited = this.EditShapeE1H(this.pntGettingAction.AcquiredPoint);
                        break;
                    case EditActivities.EditE2H:
                        shapeEdited = this.EditShapeE2H(this.pntGettingAction.AcquiredPoint);
                        break;
                    case EditActivities.EditE3H:
                        shapeEdited = this.EditShapeE3H(this.pntGettingAction.AcquiredPoint);
                        break;
                    case EditActivities.EditE4H:
                        shapeEdited = this.EditShapeE4H(this.pntGettingAction.AcquiredPoint);
                        break;
                    case EditActivities.EditW1L4H:
                        shapeEdited = this.EditShapeW1L4H(this.pntGettingAction.AcquiredPoint);
                        break;
                    case EditActivities.EditW2L2H:
                        shapeEdited = this.EditShapeW2L2H(this.pntGettingAction.AcquiredPoint);
                        break;
                    case EditActivities.EditW3L1H:
                        shapeEdited = this.EditShapeW3L1H(this.pntGettingAction.AcquiredPoint);
                        break;
                    case EditActivities.EditW4L3H:
                        shapeEdited = this.EditShapeW4L3H(this.pntGettingAction.AcquiredPoint);
                        break;
                }

                // A refused point, such as a corner dropped on its neighbour, starts a fresh
                // point-getting action wired to this same handler while editingActivity keeps its
                // value, so the user just picks again.
                if (!shapeEdited)
                {
                    this.pntGettingAction = this.IActionReceiver.CreatePointGettingAction();
                    this.pntGettingAction.ActionCompleted += this.PntGettingAction_ActionCompleted;
                    this.IActionReceiver.PushAction(this.pntGettingAction);
                    this.pntGettingAction.Initialize(this.IActionReceiver);
                    this.pntGettingAction.AcquiredPoint.Copy(this.pntGettingAction.AcquiredPoint);
                }
                else
                {
                    // Going back to NoEditing before the redraw makes the next Draw show the idle
                    // handles instead of a preview.
                    this.editingActivity = EditActivities.NoEditing;

                    // One token wraps the single command from the pre-edit clone to the edited
                    // shape.
                    ActionToken t = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId,
                                                                                     MH.S("DrillShapeEditingAction.PntGettingAction_ActionCompleted() 0"));
                    ICommand cmd = this.CreateShapePropertyChangedCmd(oldDrillShape, this.editingDrillShape);
                    t.AddCommand(cmd);
                    this.IActionReceiver.UndoRedoStack.ReturnToken(t);
                    this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);

                    this.PerformActionCompleted(new ActionResultEventArgs(true, false));

                    // Send this message to call the code that updates where the margin seems drawn on e.g drill shape will need to this to update where the marginline needs to be shown
                    this.IActionReceiver.ShapePropertyChanged(this.editingDrillShape);
                }
            }
        }

        /// <summary>
        /// True when Width or Height exceeds 1e-5; for example Width 0 with Height 2 passes, while
        /// Width 0 with Height 1e-6 fails.
        /// </summary>
        private static bool ShapeSizeChangable(DrillShape sh)
        {
            return sh.Width > round_off_error || sh.Height > round_off_error;
        }

        #endregion Checking Getting / Movements Functions

        #region Size Edit

        /// <summary>
        /// Returns the corner points of the drill shape
        /// </summary>
        private static IxtadorPoint[] GetInflatedDrillShapePoints(DrillShape d)
        {
            // The box is built in shape-local coordinates, Width along X and Height along Y, then
            // placed by the matrix. With Width 4, Height 2, no italic angle, angle 0 and location
            // (10, 5) the result is (10,5), (14,5), (14,7), (10,7).
            IxtadorPoint[] rtn = new IxtadorPoint[4];

            // Shear, angle and location are appended in that order, so points are sheared
            // first, then rotated, then translated. Shear uses the tangent of the italic angle.
            // Rotate expects degrees, so the radians are converted, for example pi/2 becomes 90.
            Matrix m = new Matrix();
            m.Shear((float)Math.Tan(d.ItalicAngle), 0, MatrixOrder.Append);
            m.Rotate(d.DrillShapeAngle * 360 / (2 * (float)Math.PI), MatrixOrder.Append);
            m.Translate(d.Location.X, d.Location.Y, MatrixOrder.Append);

            rtn[0] = new IxtadorPoint(0, 0);
            rtn[1] = new IxtadorPoint(d.Width, 0);
            rtn[2] = new IxtadorPoint(d.Width, d.Height);
            rtn[3] = new IxtadorPoint(0, d.Height);

            // The points are transformed in place; the matrix is then disposed, as it wraps a
            // native GDI+ object.
            PointUtil.TransformPoints(m, rtn);
            m.Dispose();

            return rtn;
        }

        /// <summary>
        /// The four locals hold the corners in hotspot order. A handle is drawn on each corner, and
        /// on each midpoint of neighbouring corners when edge handles are enabled.
        /// </summary>
        private void DrawInflatedRectangle(IShapeDraw graphics, IxtadorPoint[] p)
        {
            IxtadorPoint leftMiddle = p[0];
            IxtadorPoint upperMiddle = p[1];
            IxtadorPoint rightMiddle = p[2];
            IxtadorPoint lowerMiddle = p[3];

            int color = this.IActionReceiver.Environment.EditableHotspotColor;
            // The handle size is given in pixels and converted to drawing units, so handles keep
            // their screen size at any zoom.
            float hsSize = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.HotspotPixelSize);

            graphics.DrawEditableHotspot(leftMiddle, hsSize, color);
            graphics.DrawEditableHotspot(upperMiddle, hsSize, color);
            graphics.DrawEditableHotspot(rightMiddle, hsSize, color);
            graphics.DrawEditableHotspot(lowerMiddle, hsSize, color);

            if (!this.maintainTheAspectRatio)
            {
                graphics.DrawEditableHotspot((leftMiddle.X + upperMiddle.X) / 2, (leftMiddle.Y + upperMiddle.Y) / 2, hsSize,
                                             color);
                graphics.DrawEditableHotspot((upperMiddle.X + rightMiddle.X) / 2, (upperMiddle.Y + rightMiddle.Y) / 2, hsSize,
                                             color);
                graphics.DrawEditableHotspot((rightMiddle.X + lowerMiddle.X) / 2, (rightMiddle.Y + lowerMiddle.Y) / 2, hsSize,
                                             color);
                graphics.DrawEditableHotspot((lowerMiddle.X + leftMiddle.X) / 2, (lowerMiddle.Y + leftMiddle.Y) / 2, hsSize,
                                             color);
            }
        }

        /// <summary>
        /// The preview clone is reset to the real location before being offset, so the offset
        /// applies once per draw and does not build up over repaints. Example: grabbed (2,3) and
        /// current (5,1) draw the preview shifted by (3,-2).
        /// </summary>
        private void DrawMovedShape(IShapeDraw graphics)
        {
            float dx, dy;
            this.tempDrillShape.SetLocation(this.editingDrillShape.Location);
            dx = this.currPoint.X - this.grabbedPoint.X;
            dy = this.currPoint.Y - this.grabbedPoint.Y;
            this.tempDrillShape.Move(dx, dy);
            graphics.DrawShapes(this.tempDrillShape);
        }

        #region Editing the Drill Shape

        /// <summary>
        /// Drags the first corner to the user input point
        /// </summary>
        private bool EditShapeE1H(IxtadorPoint p)
        {
            IxtadorPoint t1, t2, t3, t4, delta;
            float angle;

            // A drop on corner 1, saved in newPointPlaced at grab time, is refused so the caller
            // asks for another point.
            if (p.EqualXY(this.newPointPlaced))
            {
                return false;
            }

            t1 = this.hotspots[0].Clone();
            t2 = this.hotspots[1].Clone();
            t3 = this.hotspots[2].Clone();
            t4 = this.hotspots[3].Clone();

            delta = p.Clone();

            // angle is the direction from corner 0 to corner 1, the Width direction. When those
            // corners coincide, as for a zero Width, it falls back to the direction from corner 1
            // to corner 2 minus 90 degrees; that edge pointing along +Y gives angle 0. The other
            // corner and edge methods share this step.
            if (t2.Y - t1.Y == 0F)
            {
                if (t2.X - t1.X == 0F)
                {
                    angle = (float)(Math.Atan2(t3.Y - t2.Y, t3.X - t2.X) - System.Math.PI / 2.0);
                }
                else
                {
                    angle = (float)Math.Atan2(t2.Y - t1.Y, t2.X - t1.X);
                }
            }
            else
            {
                angle = (float)Math.Atan2(t2.Y - t1.Y, t2.X - t1.X);
            }

            // Subtracting corner 0 and rotating by -angle gives a frame with the dragged corner's
            // old place at the origin and corner 1 on the X axis, so t2.X is the signed Width
            // offset and t4.Y the signed Height offset.
            t2.Move(-t1.X, -t1.Y);
            t2.Rotate(-angle);

            t4.Move(-t1.X, -t1.Y);
            t4.Rotate(-angle);

            delta.Move(-t1.X, -t1.Y);
            delta.Rotate(-angle);

            // Move along the edge that is not changing
            if (this.editingDrillShape.Height == 0F)
            {
                // Horizontal Line
                delta.Y = 0F;
            }
            else if (this.editingDrillShape.Width == 0F)
            {
                // Vertical Line
                delta.X = 0F;
            }
            else if (Math.Abs(t4.Y / t2.X) > Math.Abs((t4.Y - delta.Y) / (t2.X - delta.X)))
            {
                // If the diagonal slope |t4.Y/t2.X| is steeper than the slope from the point to
                // the fixed opposite corner (t2.X, t4.Y), X is kept and Y is put on the diagonal
                // through the origin and that corner, which makes the two scale factors below
                // equal.
                delta.Y = -t4.Y / t2.X * (t2.X - delta.X) + t4.Y;
            }
            else
            {
                // Otherwise Y is kept and X is put on the same diagonal. Example: Width 4, Height
                // 2, local point (1, 0.2): slopes 0.5 and 0.6, so X becomes 0.4, and Width and
                // Height both scale by 3.6/4 = 0.9, to 3.6 and 1.8.
                delta.X = -t2.X / t4.Y * (t4.Y - delta.Y) + t2.X;
            }

            // Each side scales by how much of it remains between the new corner and the fixed
            // corner; a line scales only its nonzero side, so the zero side stays zero.
            if (this.editingDrillShape.Height == 0F)
            {
                this.editingDrillShape.Width *= (t2.X - delta.X) / t2.X;
            }
            else if (this.editingDrillShape.Width == 0F)
            {
                this.editingDrillShape.Height *= (t4.Y - delta.Y) / t4.Y;
            }
            else
            {
                this.editingDrillShape.Width *= (t2.X - delta.X) / t2.X;
                this.editingDrillShape.Height *= (t4.Y - delta.Y) / t4.Y;
            }

            // Corner 1 takes the new Y and corner 3 the new X, which puts both on the rescaled
            // box; corner 2 is the fixed corner and is not written.
            t2.Y += delta.Y;
            t4.X += delta.X;

            // Rotating back by angle, then translating, returns each point to drawing coordinates;
            // the order is the reverse of the mapping into the frame.
            t2.Rotate(angle);
            t2.Move(t1.X, t1.Y);

            t4.Rotate(angle);
            t4.Move(t1.X, t1.Y);

            delta.Rotate(angle);
            delta.Move(t1.X, t1.Y);

            // Corner 0 is the shape's location, so the snapped point becomes both hotspots[0] and
            // the new Location.
            this.hotspots[0].Copy(delta);
            this.editingDrillShape.SetLocation(delta);
            this.hotspots[3].Copy(t4);
            this.hotspots[1].Copy(t2);

            return true;
        }

        /// <summary>
        /// Draws the shape while the first corner is dragged to the user input point
        /// </summary>
        private void EditShapeE1H(IShapeDraw graphics, IxtadorPoint p)
        {
            // Preview counterpart of the bool overload: the same frame and snapping on copies,
            // without the newPointPlaced check and without touching the shape or hotspots, drawn
            // as a dashed quadrilateral.
            IxtadorPoint t1, t2, t3, t4, delta;
            float angle;

            t1 = this.hotspots[0].Clone();
            t2 = this.hotspots[1].Clone();
            t3 = this.hotspots[2].Clone();
            t4 = this.hotspots[3].Clone();
            delta = p.Clone();

            if (t2.Y - t1.Y == 0F)
            {
                if (t2.X - t1.X == 0F)
                {
                    angle = (float)(Math.Atan2(t3.Y - t2.Y, t3.X - t2.X) - System.Math.PI / 2.0);
                }
                else
                {
                    angle = (float)Math.Atan2(t2.Y - t1.Y, t2.X - t1.X);
                }
            }
            else
            {
                angle = (float)Math.Atan2(t2.Y - t1.Y, t2.X - t1.X);
            }

            t2.Move(-t1.X, -t1.Y);
            t2.Rotate(-angle);

            t4.Move(-t1.X, -t1.Y);
            t4.Rotate(-angle);

            delta.Move(-t1.X, -t1.Y);
            delta.Rotate(-angle);

            // Move along the edge that is not changing
            if (this.editingDrillShape.Height == 0F)
            {
                // Horizontal Line
                delta.Y = 0F;
            }
            else if (this.editingDrillShape.Width == 0F)
            {
                // Vertical Line
                delta.X = 0F;
            }
            else if (Math.Abs(t4.Y / t2.X) > Math.Abs((t4.Y - delta.Y) / (t2.X - delta.X)))
            {
                delta.Y = -t4.Y / t2.X * (t2.X - delta.X) + t4.Y;
            }
            else
            {
                delta.X = -t2.X / t4.Y * (t4.Y - delta.Y) + t2.X;
            }

            t2.Y += delta.Y;
            t4.X += delta.X;

            t2.Rotate(angle);
            t2.Move(t1.X, t1.Y);

            t4.Rotate(angle);
            t4.Move(t1.X, t1.Y);

            delta.Rotate(angle);
            delta.Move(t1.X, t1.Y);

            // Dash mode is turned off again right after, so later drawing in the same pass is
            // solid.
            graphics.EnableDashMode();
            this.Draw2(graphics, delta, t2, t3, t4);
            graphics.DisableDashMode();
        }

        /// <summary>
        /// Drags the second corner to the user input point
        /// </summary>
        private bool EditShapeE2H(IxtadorPoint p)
        {
            IxtadorPoint t1, t2, t3, delta;
            float angle;

            // A drop on corner 2, saved at grab time, is refused.
            if (p.EqualXY(this.newPointPlaced))
            {
                return false;
            }

            t1 = this.hotspots[0].Clone();
            t2 = this.hotspots[1].Clone();
            t3 = this.hotspots[2].Clone();
            delta = p.Clone();

            if (t2.Y - t1.Y == 0F)
            {
                if (t2.X - t1.X == 0F)
                {
                    angle = (float)(Math.Atan2(t3.Y - t2.Y, t3.X - t2.X) - System.Math.PI / 2.0);
                }
                else
                {
                    angle = (float)Math.Atan2(t2.Y - t1.Y, t2.X - t1.X);
                }
            }
            else
            {
                angle = (float)Math.Atan2(t2.Y - t1.Y, t2.X - t1.X);
            }

            // Here the frame is centred on the old corner 1, so t1 lands near (-Width, 0) and t3
            // near (0, Height); corner 3 is the fixed corner and is not read.
            t1.Move(-t2.X, -t2.Y);
            t1.Rotate(-angle);

            t3.Move(-t2.X, -t2.Y);
            t3.Rotate(-angle);

            delta.Move(-t2.X, -t2.Y);
            delta.Rotate(-angle);

            // Move along the edge that is not changing
            if (this.editingDrillShape.Height == 0F)
            {
                // Horizontal Line
                delta.Y = 0F;
                // A horizontal line scales only Width, by (delta.X - t1.X)/(t3.X - t1.X); with
                // Width 4, a local X of 1 gives 5/4.
                this.editingDrillShape.Width *= (delta.X - t1.X) / (t3.X - t1.X);
            }
            else if (this.editingDrillShape.Width == 0F)
            {
                // Vertical Line
                delta.X = 0F;
                this.editingDrillShape.Height *= (delta.Y - t3.Y) / (t1.Y - t3.Y);
            }
            else if (Math.Abs((t3.Y - t1.Y) / (t3.X - t1.X)) > Math.Abs((delta.Y - t3.Y) / (delta.X - t1.X)))
            {
                // Same snapping as in the corner-0 drag, onto the diagonal through the origin and
                // the fixed corner 3. Example: Width 4, Height 2, no shear, local point (1, -0.3):
                // slopes 0.5 and 0.46, so Y becomes -0.5 and both sides scale by 1.25, to 5 and
                // 2.5.
                delta.Y = -(t3.Y - t1.Y) / (t3.X - t1.X) * (delta.X - t1.X) + t3.Y;
                this.editingDrillShape.Width *= (delta.X - t1.X) / (t3.X - t1.X);
                this.editingDrillShape.Height *= (delta.Y - t3.Y) / (t1.Y - t3.Y);
            }
            else
            {
                // Otherwise X is put on the diagonal and Y kept; the two scale factors again come
                // out equal.
                delta.X = -(t3.X - t1.X) / (t3.Y - t1.Y) * (delta.Y - t3.Y) + t1.X;
                this.editingDrillShape.Width *= (delta.X - t1.X) / (t3.X - t1.X);
                this.editingDrillShape.Height *= (delta.Y - t3.Y) / (t1.Y - t3.Y);
            }

            // Corner 0 takes the new Y and corner 2 the new X; corner 0 moved, so it also becomes
            // the new location.
            t1.Y += delta.Y;
            t3.X += delta.X;

            t1.Rotate(angle);
            t1.Move(t2.X, t2.Y);
            this.hotspots[0].Copy(t1);
            this.editingDrillShape.SetLocation(t1);

            t3.Rotate(angle);
            t3.Move(t2.X, t2.Y);
            this.hotspots[2].Copy(t3);

            return true;
        }

        /// <summary>
        /// Draws the shape while the second corner is dragged to the user input point
        /// </summary>
        private void EditShapeE2H(IShapeDraw graphics, IxtadorPoint p)
        {
            // Preview of the corner-1 drag: the same frame and snapping on copies, drawn through
            // corner 0, the snapped point, corner 2 and the unchanged corner 3.
            IxtadorPoint t1, t2, t3, t4, delta;
            float angle;

            t1 = this.hotspots[0].Clone();
            t2 = this.hotspots[1].Clone();
            t3 = this.hotspots[2].Clone();
            t4 = this.hotspots[3].Clone();
            delta = p.Clone();

            if (t2.Y - t1.Y == 0F)
            {
                if (t2.X - t1.X == 0F)
                {
                    angle = (float)(Math.Atan2(t3.Y - t2.Y, t3.X - t2.X) - System.Math.PI / 2.0);
                }
                else
                {
                    angle = (float)Math.Atan2(t2.Y - t1.Y, t2.X - t1.X);
                }
            }
            else
            {
                angle = (float)Math.Atan2(t2.Y - t1.Y, t2.X - t1.X);
            }

            t1.Move(-t2.X, -t2.Y);
            t1.Rotate(-angle);

            t3.Move(-t2.X, -t2.Y);
            t3.Rotate(-angle);

            delta.Move(-t2.X, -t2.Y);
            delta.Rotate(-angle);

            // Move along the edge that is not changing
            if (this.editingDrillShape.Height == 0F)
            {
                // Horizontal Line
                delta.Y = 0F;
            }
            else if (this.editingDrillShape.Width == 0F)
            {
                // Vertical Line
                delta.X = 0F;
            }
            else if (Math.Abs((t3.Y - t1.Y) / (t3.X - t1.X)) > Math.Abs((delta.Y - t3.Y) / (delta.X - t1.X)))
            {
                delta.Y = -(t3.Y - t1.Y) / (t3.X - t1.X) * (delta.X - t1.X) + t3.Y;
            }
            else
            {
                delta.X = -(t3.X - t1.X) / (t3.Y - t1.Y) * (delta.Y - t3.Y) + t1.X;
            }

            t1.Y += delta.Y;
            t3.X += delta.X;

            t1.Rotate(angle);
            t1.Move(t2.X, t2.Y);

            t3.Rotate(angle);
            t3.Move(t2.X, t2.Y);

            delta.Rotate(angle);
            delta.Move(t2.X, t2.Y);

            graphics.EnableDashMode();
            this.Draw2(graphics, t1, delta, t3, t4);
            graphics.DisableDashMode();
        }

        /// <summary>
        /// Drags the third corner to the user input point
        /// </summary>
        private bool EditShapeE3H(IxtadorPoint p)
        {
            IxtadorPoint t1, t2, t3, t4, delta;
            float angle;

            // A drop on corner 3, saved at grab time, is refused.
            if (p.EqualXY(this.newPointPlaced))
            {
                return false;
            }

            t1 = this.hotspots[0].Clone();
            t2 = this.hotspots[1].Clone();
            t3 = this.hotspots[2].Clone();
            t4 = this.hotspots[3].Clone();
            delta = p.Clone();

            if (t2.Y - t1.Y == 0F)
            {
                if (t2.X - t1.X == 0F)
                {
                    angle = (float)(Math.Atan2(t3.Y - t2.Y, t3.X - t2.X) - System.Math.PI / 2.0);
                }
                else
                {
                    angle = (float)Math.Atan2(t2.Y - t1.Y, t2.X - t1.X);
                }
            }
            else
            {
                angle = (float)Math.Atan2(t2.Y - t1.Y, t2.X - t1.X);
            }

            this.hotspots[2].Copy(delta);

            // The frame is centred on the old corner 2, so t4 lands near (-Width, 0) and t2 near
            // (0, -Height); the fixed corner is corner 0, so Location does not change in this
            // drag.
            t2.Move(-t3.X, -t3.Y);
            t2.Rotate(-angle);

            t4.Move(-t3.X, -t3.Y);
            t4.Rotate(-angle);

            delta.Move(-t3.X, -t3.Y);
            delta.Rotate(-angle);

            // Move along the edge that is not changing
            if (this.editingDrillShape.Height == 0F)
            {
                // Horizontal Line
                delta.Y = 0F;
                // A horizontal line scales only Width, by (delta.X - t4.X)/(t2.X - t4.X); with
                // Width 4, a local X of -1 gives 3/4.
                this.editingDrillShape.Width *= (delta.X - t4.X) / (t2.X - t4.X);
            }
            else if (this.editingDrillShape.Width == 0F)
            {
                // Vertical Line
                delta.X = 0F;
                this.editingDrillShape.Height *= (delta.Y - t2.Y) / (t4.Y - t2.Y);
            }
            else if (Math.Abs((t4.Y - t2.Y) / (t2.X - t4.X)) > Math.Abs((delta.Y - t2.Y) / (delta.X - t4.X)))
            {
                // Y is put on the diagonal through the origin and the fixed corner 0 when that
                // diagonal is the steeper slope.
                delta.Y = (t4.Y - t2.Y) / (t2.X - t4.X) * (delta.X - t4.X) + t2.Y;
                this.editingDrillShape.Width *= (delta.X - t4.X) / (t2.X - t4.X);
                this.editingDrillShape.Height *= (delta.Y - t2.Y) / (t4.Y - t2.Y);
            }
            else
            {
                // Otherwise X is put on it. Example: Width 4, Height 2, local point (1, 0.6):
                // slopes 0.5 and 0.52, so X becomes 2 * 2.6 - 4 = 1.2 and both sides scale by 1.3,
                // to 5.2 and 2.6.
                delta.X = (t2.X - t4.X) / (t4.Y - t2.Y) * (delta.Y - t2.Y) + t4.X;
                this.editingDrillShape.Width *= (delta.X - t4.X) / (t2.X - t4.X);
                this.editingDrillShape.Height *= (delta.Y - t2.Y) / (t4.Y - t2.Y);
            }

            // Corner 3 takes the new Y and corner 1 the new X; corner 0, the location, stays where
            // it was.
            t4.Y += delta.Y;
            t2.X += delta.X;

            t2.Rotate(angle);
            t2.Move(t3.X, t3.Y);

            t4.Rotate(angle);
            t4.Move(t3.X, t3.Y);

            this.hotspots[3].Copy(t4);
            this.hotspots[1].Copy(t2);

            return true;
        }

        /// <summary>
        /// Draws the shape while the third corner is dragged to the user input point
        /// </summary>
        private void EditShapeE3H(IShapeDraw graphics, IxtadorPoint p)
        {
            // Preview of the corner-2 drag, drawn through corners 0 and 1, the snapped point and
            // corner 3, with nothing stored.
            IxtadorPoint t1, t2, t3, t4, delta;
            float angle;

            t1 = this.hotspots[0].Clone();
            t2 = this.hotspots[1].Clone();
            t3 = this.hotspots[2].Clone();
            t4 = this.hotspots[3].Clone();
            delta = p.Clone();

            if (t2.Y - t1.Y == 0F)
            {
                if (t2.X - t1.X == 0F)
                {
                    angle = (float)(Math.Atan2(t3.Y - t2.Y, t3.X - t2.X) - System.Math.PI / 2.0);
                }
                else
                {
                    angle = (float)Math.Atan2(t2.Y - t1.Y, t2.X - t1.X);
                }
            }
            else
            {
                angle = (float)Math.Atan2(t2.Y - t1.Y, t2.X - t1.X);
            }

            t2.Move(-t3.X, -t3.Y);
            t2.Rotate(-angle);

            t4.Move(-t3.X, -t3.Y);
            t4.Rotate(-angle);

            delta.Move(-t3.X, -t3.Y);
            delta.Rotate(-angle);

            // Move along the edge that is not changing
            if (this.editingDrillShape.Height == 0F)
            {
                // Horizontal Line
                delta.Y = 0F;
            }
            else if (this.editingDrillShape.Width == 0F)
            {
                // Vertical Line
                delta.X = 0F;
            }
            else if (Math.Abs((t4.Y - t2.Y) / (t2.X - t4.X)) > Math.Abs((delta.Y - t2.Y) / (delta.X - t4.X)))
            {
                delta.Y = (t4.Y - t2.Y) / (t2.X - t4.X) * (delta.X - t4.X) + t2.Y;
            }
            else
            {
                delta.X = (t2.X - t4.X) / (t4.Y - t2.Y) * (delta.Y - t2.Y) + t4.X;
            }

            t4.Y += delta.Y;
            t2.X += delta.X;

            t2.Rotate(angle);
            t2.Move(t3.X, t3.Y);

            t4.Rotate(angle);
            t4.Move(t3.X, t3.Y);

            delta.Rotate(angle);
            delta.Move(t3.X, t3.Y);

            graphics.EnableDashMode();
            this.Draw2(graphics, t1, t2, delta, t4);
            graphics.DisableDashMode();
        }

        /// <summary>
        /// Drags the fourth corner to the user input point
        /// </summary>
        private bool EditShapeE4H(IxtadorPoint p)
        {
            IxtadorPoint t1, t2, t3, t4, delta;
            float angle;

            // A drop on corner 0, saved at grab time, is refused.
            if (p.EqualXY(this.newPointPlaced))
            {
                return false;
            }

            t1 = this.hotspots[0].Clone();
            t2 = this.hotspots[1].Clone();
            t3 = this.hotspots[2].Clone();
            t4 = this.hotspots[3].Clone();
            delta = p.Clone();

            if (t2.Y - t1.Y == 0F)
            {
                if (t2.X - t1.X == 0F)
                {
                    angle = (float)(Math.Atan2(t3.Y - t2.Y, t3.X - t2.X) - System.Math.PI / 2.0);
                }
                else
                {
                    angle = (float)Math.Atan2(t2.Y - t1.Y, t2.X - t1.X);
                }
            }
            else
            {
                angle = (float)Math.Atan2(t2.Y - t1.Y, t2.X - t1.X);
            }

            this.hotspots[3].Copy(delta);

            // The frame is centred on the old corner 3, so t1 lands near (0, -Height) and t3 near
            // (Width, 0); corner 1 is the fixed corner.
            t1.Move(-t4.X, -t4.Y);
            t1.Rotate(-angle);

            t3.Move(-t4.X, -t4.Y);
            t3.Rotate(-angle);

            delta.Move(-t4.X, -t4.Y);
            delta.Rotate(-angle);

            // Move along the edge that is not changing
            if (this.editingDrillShape.Height == 0F)
            {
                // Horizontal Line
                delta.Y = 0F;
            }
            else if (this.editingDrillShape.Width == 0F)
            {
                // Vertical Line
                delta.X = 0F;
            }
            else if (Math.Abs((t3.Y - t1.Y) / (t3.X - t1.X)) > Math.Abs((delta.Y - t1.Y) / (delta.X - t3.X)))
            {
                // Example: Width 4, Height 2, local point (-1, 0.3): slopes 0.5 and 0.46, so Y
                // becomes 2.5 - 2 = 0.5, and below Width scales by -5/-4 and Height by 2.5/2, both
                // 1.25.
                delta.Y = -(t3.Y - t1.Y) / (t3.X - t1.X) * (delta.X - t3.X) + t1.Y;
            }
            else
            {
                delta.X = -(t3.X - t1.X) / (t3.Y - t1.Y) * (delta.Y - t1.Y) + t3.X;
            }

            // The scale factors are applied only to nonzero sides, so a line's zero side stays
            // zero.
            if (this.editingDrillShape.Width != 0F)
            {
                this.editingDrillShape.Width *= (delta.X - t3.X) / (t1.X - t3.X);
            }

            if (this.editingDrillShape.Height != 0F)
            {
                this.editingDrillShape.Height *= (delta.Y - t1.Y) / (t3.Y - t1.Y);
            }

            // Corner 2 takes the new Y and corner 0 the new X; corner 0 moved, so it becomes the
            // new location.
            t3.Y += delta.Y;
            t1.X += delta.X;

            t1.Rotate(angle);
            t1.Move(t4.X, t4.Y);
            this.hotspots[0].Copy(t1);
            this.editingDrillShape.SetLocation(t1);

            t3.Rotate(angle);
            t3.Move(t4.X, t4.Y);
            this.hotspots[2].Copy(t3);

            return true;
        }

        /// <summary>
        /// Draws the shape while the fourth corner is dragged to the user input point
        /// </summary>
        private void EditShapeE4H(IShapeDraw graphics, IxtadorPoint p)
        {
            // Preview of the corner-3 drag, drawn through corners 0 to 2 as moved and the snapped
            // point, with nothing stored.
            IxtadorPoint t1, t2, t3, t4, delta;
            float angle;

            t1 = this.hotspots[0].Clone();
            t2 = this.hotspots[1].Clone();
            t3 = this.hotspots[2].Clone();
            t4 = this.hotspots[3].Clone();
            delta = p.Clone();

            if (t2.Y - t1.Y == 0F)
            {
                if (t2.X - t1.X == 0F)
                {
                    angle = (float)(Math.Atan2(t3.Y - t2.Y, t3.X - t2.X) - System.Math.PI / 2.0);
                }
                else
                {
                    angle = (float)Math.Atan2(t2.Y - t1.Y, t2.X - t1.X);
                }
            }
            else
            {
                angle = (float)Math.Atan2(t2.Y - t1.Y, t2.X - t1.X);
            }

            t1.Move(-t4.X, -t4.Y);
            t1.Rotate(-angle);

            t3.Move(-t4.X, -t4.Y);
            t3.Rotate(-angle);

            delta.Move(-t4.X, -t4.Y);
            delta.Rotate(-angle);

            // Move along the edge that is not changing
            if (this.editingDrillShape.Height == 0F)
            {
                // Horizontal Line
                delta.Y = 0F;
            }
            else if (this.editingDrillShape.Width == 0F)
            {
                // Vertical Line
                delta.X = 0F;
            }
            else if (Math.Abs((t3.Y - t1.Y) / (t3.X - t1.X)) > Math.Abs((delta.Y - t1.Y) / (delta.X - t3.X)))
            {
                delta.Y = -(t3.Y - t1.Y) / (t3.X - t1.X) * (delta.X - t3.X) + t1.Y;
            }
            else
            {
                delta.X = -(t3.X - t1.X) / (t3.Y - t1.Y) * (delta.Y - t1.Y) + t3.X;
            }

            t3.Y += delta.Y;
            t1.X += delta.X;

            t1.Rotate(angle);
            t1.Move(t4.X, t4.Y);

            t3.Rotate(angle);
            t3.Move(t4.X, t4.Y);

            delta.Rotate(angle);
            delta.Move(t4.X, t4.Y);

            graphics.EnableDashMode();
            this.Draw2(graphics, t1, t2, t3, delta);
            graphics.DisableDashMode();
        }

        /// <summary>
        /// Drags the edge between the first and the second corner to the user input point
        /// </summary>
        private bool EditShapeW1L4H(IxtadorPoint p)
        {
            IxtadorPoint t1, t2, t3, t4, mw, delta;
            float angle;

            t1 = this.hotspots[0].Clone();
            t2 = this.hotspots[1].Clone();
            t3 = this.hotspots[2].Clone();
            t4 = this.hotspots[3].Clone();
            delta = p.Clone();

            // The frame origin is the midpoint of the edge from corner 0 to corner 1, so after
            // rotation t1 and t2 lie on the X axis and t4.Y is the signed distance to the opposite
            // edge.
            mw = new IxtadorPoint((t1.X + t2.X) / 2, (t1.Y + t2.Y) / 2);

            if (t2.Y - t1.Y == 0F)
            {
                if (t2.X - t1.X == 0F)
                {
                    angle = (float)(Math.Atan2(t3.Y - t2.Y, t3.X - t2.X) - System.Math.PI / 2.0);
                }
                else
                {
                    angle = (float)Math.Atan2(t2.Y - t1.Y, t2.X - t1.X);
                }
            }
            else
            {
                angle = (float)Math.Atan2(t2.Y - t1.Y, t2.X - t1.X);
            }

            t1.Move(-mw.X, -mw.Y);
            t1.Rotate(-angle);

            t2.Move(-mw.X, -mw.Y);
            t2.Rotate(-angle);

            t4.Move(-mw.X, -mw.Y);
            t4.Rotate(-angle);

            delta.Move(-mw.X, -mw.Y);
            delta.Rotate(-angle);

            // Edge drags act only when both sides are nonzero; for a line the corners are rotated
            // back unchanged, the location is set to corner 0 again and true is still returned.
            if (this.editingDrillShape.Width != 0F && this.editingDrillShape.Height != 0F)
            {
                // Dragging the edge onto the opposite edge's Y would give zero height, so that
                // point is refused and a new pick follows.
                if (MathUtil.FloatEq(t4.Y, delta.Y, 0F))
                {
                    return false;
                }

                // Only the input's offset across the edge counts. Example: Height 2 (t4.Y 2, t1.Y
                // 0) and local Y 0.5 scale Height by 1.5/2 to 1.5 and move both edge corners 0.5
                // toward the opposite edge.
                this.editingDrillShape.Height *= (t4.Y - delta.Y) / (t4.Y - t1.Y);
                t1.Y += delta.Y;
                t2.Y += delta.Y;
            }

            t1.Rotate(angle);
            t1.Move(mw.X, mw.Y);

            t2.Rotate(angle);
            t2.Move(mw.X, mw.Y);

            delta.Rotate(angle);
            delta.Move(mw.X, mw.Y);

            // Corner 0 moved, so it becomes the new location.
            this.editingDrillShape.SetLocation(t1);
            this.hotspots[0].Copy(t1);
            this.hotspots[1].Copy(t2);

            return true;
        }

        /// <summary>
        /// Draws the shape while the edge between the first and the second corner is dragged
        /// </summary>
        private void EditShapeW1L4H(IShapeDraw graphics, IxtadorPoint p)
        {
            // Preview of this edge drag: the two edge corners are shifted by the input's offset
            // across the edge and the quadrilateral is drawn dashed; corners 2 and 3 are drawn
            // where they are.
            IxtadorPoint t1, t2, t3, t4, mw, delta;
            float angle;

            t1 = this.hotspots[0].Clone();
            t2 = this.hotspots[1].Clone();
            t3 = this.hotspots[2].Clone();
            t4 = this.hotspots[3].Clone();
            delta = p.Clone();

            mw = new IxtadorPoint((t1.X + t2.X) / 2, (t1.Y + t2.Y) / 2);

            if (t2.Y - t1.Y == 0F)
            {
                if (t2.X - t1.X == 0F)
                {
                    angle = (float)(Math.Atan2(t3.Y - t2.Y, t3.X - t2.X) - System.Math.PI / 2.0);
                }
                else
                {
                    angle = (float)Math.Atan2(t2.Y - t1.Y, t2.X - t1.X);
                }
            }
            else
            {
                angle = (float)Math.Atan2(t2.Y - t1.Y, t2.X - t1.X);
            }

            t1.Move(-mw.X, -mw.Y);
            t1.Rotate(-angle);

            t2.Move(-mw.X, -mw.Y);
            t2.Rotate(-angle);

            delta.Move(-mw.X, -mw.Y);
            delta.Rotate(-angle);

            if (this.editingDrillShape.Width != 0F && this.editingDrillShape.Height != 0F)
            {
                t1.Y += delta.Y;
                t2.Y += delta.Y;
            }

            t1.Rotate(angle);
            t1.Move(mw.X, mw.Y);

            t2.Rotate(angle);
            t2.Move(mw.X, mw.Y);

            delta.Rotate(angle);
            delta.Move(mw.X, mw.Y);

            graphics.EnableDashMode();
            this.Draw2(graphics, t1, t2, t3, t4);
            graphics.DisableDashMode();
        }

        /// <summary>
        /// Drags the edge between the second and the third corner to the user input point
        /// </summary>
        private bool EditShapeW2L2H(IxtadorPoint p)
        {
            IxtadorPoint t1, t2, t3, mw, delta;
            float angle;

            t1 = this.hotspots[0].Clone();
            t2 = this.hotspots[1].Clone();
            t3 = this.hotspots[2].Clone();
            delta = p.Clone();

            // The frame origin is the midpoint of the edge from corner 1 to corner 2, which runs
            // along the Height direction, so only the input's X changes Width.
            mw = new IxtadorPoint((t2.X + t3.X) / 2, (t2.Y + t3.Y) / 2);

            if (t2.Y - t1.Y == 0F)
            {
                if (t2.X - t1.X == 0F)
                {
                    angle = (float)(Math.Atan2(t3.Y - t2.Y, t3.X - t2.X) - System.Math.PI / 2.0);
                }
                else
                {
                    angle = (float)Math.Atan2(t2.Y - t1.Y, t2.X - t1.X);
                }
            }
            else
            {
                angle = (float)Math.Atan2(t2.Y - t1.Y, t2.X - t1.X);
            }

            t2.Move(-mw.X, -mw.Y);
            t2.Rotate(-angle);

            t3.Move(-mw.X, -mw.Y);
            t3.Rotate(-angle);

            delta.Move(-mw.X, -mw.Y);
            delta.Rotate(-angle);

            if (this.editingDrillShape.Width != 0F && this.editingDrillShape.Height != 0F)
            {
                // Refuses an offset that would make Width plus sign(Width) times the offset zero;
                // for example Width 4 with offset -4.
                if (MathUtil.FloatEq(Math.Sign(this.editingDrillShape.Width) * delta.X, -this.editingDrillShape.Width, 0F))
                {
                    return false;
                }

                t2.X += delta.X;
                t3.X += delta.X;
                // sign(Width) makes a positive offset grow the magnitude: Width 4 with offset 1
                // becomes 5, and Width -4 with offset 1 becomes -5.
                this.editingDrillShape.Width += Math.Sign(this.editingDrillShape.Width) * delta.X;
            }

            t2.Rotate(angle);
            t2.Move(mw.X, mw.Y);

            t3.Rotate(angle);
            t3.Move(mw.X, mw.Y);

            delta.Rotate(angle);
            delta.Move(mw.X, mw.Y);

            // Only corners 1 and 2 move, so the location at corner 0 stays.
            this.hotspots[1].Copy(t2);
            this.hotspots[2].Copy(t3);

            return true;
        }

        /// <summary>
        /// Draws the shape while the edge between the second and the third corner is dragged
        /// </summary>
        private void EditShapeW2L2H(IShapeDraw graphics, IxtadorPoint p)
        {
            // Preview of this edge drag: corners 1 and 2 shift along X in the shape's frame and
            // the quadrilateral is drawn dashed.
            IxtadorPoint t1, t2, t3, t4, mw, delta;
            float angle;

            t1 = this.hotspots[0].Clone();
            t2 = this.hotspots[1].Clone();
            t3 = this.hotspots[2].Clone();
            t4 = this.hotspots[3].Clone();
            delta = p.Clone();

            mw = new IxtadorPoint((t2.X + t3.X) / 2, (t2.Y + t3.Y) / 2);

            if (t2.Y - t1.Y == 0F)
            {
                if (t2.X - t1.X == 0F)
                {
                    angle = (float)(Math.Atan2(t3.Y - t2.Y, t3.X - t2.X) - System.Math.PI / 2.0);
                }
                else
                {
                    angle = (float)Math.Atan2(t2.Y - t1.Y, t2.X - t1.X);
                }
            }
            else
            {
                angle = (float)Math.Atan2(t2.Y - t1.Y, t2.X - t1.X);
            }

            t2.Move(-mw.X, -mw.Y);
            t2.Rotate(-angle);

            t3.Move(-mw.X, -mw.Y);
            t3.Rotate(-angle);

            delta.Move(-mw.X, -mw.Y);
            delta.Rotate(-angle);

            if (this.editingDrillShape.Width != 0F && this.editingDrillShape.Height != 0F)
            {
                t2.X += delta.X;
                t3.X += delta.X;
            }

            t2.Rotate(angle);
            t2.Move(mw.X, mw.Y);

            t3.Rotate(angle);
            t3.Move(mw.X, mw.Y);

            delta.Rotate(angle);
            delta.Move(mw.X, mw.Y);

            graphics.EnableDashMode();
            this.Draw2(graphics, t1, t2, t3, t4);
            graphics.DisableDashMode();
        }

        /// <summary>
        /// Drags the edge between the third and the fourth corner to the user input point
        /// </summary>
        private bool EditShapeW3L1H(IxtadorPoint p)
        {
            IxtadorPoint t1, t2, t3, t4, mw, delta;
            float angle;

            t1 = this.hotspots[0].Clone();
            t2 = this.hotspots[1].Clone();
            t3 = this.hotspots[2].Clone();
            t4 = this.hotspots[3].Clone();
            delta = p.Clone();

            // The frame origin is the midpoint of the edge from corner 2 to corner 3, which runs
            // along the Width direction, so only the input's Y changes Height.
            mw = new IxtadorPoint((t3.X + t4.X) / 2, (t3.Y + t4.Y) / 2);

            if (t2.Y - t1.Y == 0F)
            {
                if (t2.X - t1.X == 0F)
                {
                    angle = (float)(Math.Atan2(t3.Y - t2.Y, t3.X - t2.X) - System.Math.PI / 2.0);
                }
                else
                {
                    angle = (float)Math.Atan2(t2.Y - t1.Y, t2.X - t1.X);
                }
            }
            else
            {
                angle = (float)Math.Atan2(t2.Y - t1.Y, t2.X - t1.X);
            }

            t3.Move(-mw.X, -mw.Y);
            t3.Rotate(-angle);

            t4.Move(-mw.X, -mw.Y);
            t4.Rotate(-angle);

            delta.Move(-mw.X, -mw.Y);
            delta.Rotate(-angle);

            if (this.editingDrillShape.Width != 0F && this.editingDrillShape.Height != 0F)
            {
                // Refuses an offset that would make Height plus sign(Width) times the offset zero;
                // for example Width 4, Height 2 and offset -2.
                if (MathUtil.FloatEq(Math.Sign(this.editingDrillShape.Width) * delta.Y, -this.editingDrillShape.Height, 0F))
                {
                    return false;
                }

                t3.Y += delta.Y;
                t4.Y += delta.Y;
                // The sign factor is taken from Width: Width 4, Height 2 and offset 0.5 give
                // Height 2.5.
                this.editingDrillShape.Height += Math.Sign(this.editingDrillShape.Width) * delta.Y;
            }

            t3.Rotate(angle);
            t3.Move(mw.X, mw.Y);

            t4.Rotate(angle);
            t4.Move(mw.X, mw.Y);

            delta.Rotate(angle);
            delta.Move(mw.X, mw.Y);

            // Only corners 2 and 3 move; the location at corner 0 stays.
            this.hotspots[2].Copy(t3);
            this.hotspots[3].Copy(t4);

            return true;
        }

        /// <summary>
        /// Draws the shape while the edge between the third and the fourth corner is dragged
        /// </summary>
        private void EditShapeW3L1H(IShapeDraw graphics, IxtadorPoint p)
        {
            // Preview of this edge drag: corners 2 and 3 shift along Y in the shape's frame and
            // the quadrilateral is drawn dashed.
            IxtadorPoint t1, t2, t3, t4, mw, delta;
            float angle;

            t1 = this.hotspots[0].Clone();
            t2 = this.hotspots[1].Clone();
            t3 = this.hotspots[2].Clone();
            t4 = this.hotspots[3].Clone();
            delta = p.Clone();

            mw = new IxtadorPoint((t3.X + t4.X) / 2, (t3.Y + t4.Y) / 2);

            if (t2.Y - t1.Y == 0F)
            {
                if (t2.X - t1.X == 0F)
                {
                    angle = (float)(Math.Atan2(t3.Y - t2.Y, t3.X - t2.X) - System.Math.PI / 2.0);
                }
                else
                {
                    angle = (float)Math.Atan2(t2.Y - t1.Y, t2.X - t1.X);
                }
            }
            else
            {
                angle = (float)Math.Atan2(t2.Y - t1.Y, t2.X - t1.X);
            }

            t3.Move(-mw.X, -mw.Y);
            t3.Rotate(-angle);

            t4.Move(-mw.X, -mw.Y);
            t4.Rotate(-angle);

            delta.Move(-mw.X, -mw.Y);
            delta.Rotate(-angle);

            if (this.editingDrillShape.Width != 0F && this.editingDrillShape.Height != 0F)
            {
                t3.Y += delta.Y;
                t4.Y += delta.Y;
            }

            t3.Rotate(angle);
            t3.Move(mw.X, mw.Y);

            t4.Rotate(angle);
            t4.Move(mw.X, mw.Y);

            delta.Rotate(angle);
            delta.Move(mw.X, mw.Y);

            graphics.EnableDashMode();
            this.Draw2(graphics, t1, t2, t3, t4);
            graphics.DisableDashMode();
        }

        /// <summary>
        /// Drags the edge between the fourth and the first corner to the user input point
        /// </summary>
        private bool EditShapeW4L3H(IxtadorPoint p)
        {
            IxtadorPoint t1, t2, t3, t4, mw, delta;
            float angle;

            t1 = this.hotspots[0].Clone();
            t2 = this.hotspots[1].Clone();
            t3 = this.hotspots[2].Clone();
            t4 = this.hotspots[3].Clone();
            delta = p.Clone();

            // The frame origin is the midpoint of the closing edge from corner 3 to corner 0, so
            // only the input's X changes Width, with the opposite sign from the corner 1 to corner
            // 2 edge.
            mw = new IxtadorPoint((t1.X + t4.X) / 2, (t1.Y + t4.Y) / 2);

            if (t2.Y - t1.Y == 0F)
            {
                if (t2.X - t1.X == 0F)
                {
                    angle = (float)(Math.Atan2(t3.Y - t2.Y, t3.X - t2.X) - System.Math.PI / 2.0);
                }
                else
                {
                    angle = (float)Math.Atan2(t2.Y - t1.Y, t2.X - t1.X);
                }
            }
            else
            {
                angle = (float)Math.Atan2(t2.Y - t1.Y, t2.X - t1.X);
            }

            t1.Move(-mw.X, -mw.Y);
            t1.Rotate(-angle);

            t4.Move(-mw.X, -mw.Y);
            t4.Rotate(-angle);

            delta.Move(-mw.X, -mw.Y);
            delta.Rotate(-angle);

            if (this.editingDrillShape.Width != 0F && this.editingDrillShape.Height != 0F)
            {
                // Refuses an offset that would make Width minus sign(Width) times the offset zero;
                // for example Width 4 with offset 4.
                if (MathUtil.FloatEq(Math.Sign(this.editingDrillShape.Width) * delta.X, this.editingDrillShape.Width, 0F))
                {
                    return false;
                }

                t1.X += delta.X;
                t4.X += delta.X;
                // Moving this edge toward +X shrinks a positive Width: Width 4 with offset 1 gives
                // 3.
                this.editingDrillShape.Width -= Math.Sign(this.editingDrillShape.Width) * delta.X;
            }

            t1.Rotate(angle);
            t1.Move(mw.X, mw.Y);

            t4.Rotate(angle);
            t4.Move(mw.X, mw.Y);

            delta.Rotate(angle);
            delta.Move(mw.X, mw.Y);

            // Corner 0 moved, so it becomes the new location.
            this.editingDrillShape.SetLocation(t1);
            this.hotspots[0].Copy(t1);
            this.hotspots[3].Copy(t4);

            return true;
        }

        /// <summary>
        /// Draws the shape while the edge between the fourth and the first corner is dragged
        /// </summary>
        private void EditShapeW4L3H(IShapeDraw graphics, IxtadorPoint p)
        {
            // Preview of this edge drag: corners 0 and 3 shift along X in the shape's frame and
            // the quadrilateral is drawn dashed.
            IxtadorPoint t1, t2, t3, t4, mw, delta;
            float angle;

            t1 = this.hotspots[0].Clone();
            t2 = this.hotspots[1].Clone();
            t3 = this.hotspots[2].Clone();
            t4 = this.hotspots[3].Clone();
            delta = p.Clone();

            mw = new IxtadorPoint((t1.X + t4.X) / 2, (t1.Y + t4.Y) / 2);

            if (t2.Y - t1.Y == 0F)
            {
                if (t2.X - t1.X == 0F)
                {
                    angle = (float)(Math.Atan2(t3.Y - t2.Y, t3.X - t2.X) - System.Math.PI / 2.0);
                }
                else
                {
                    angle = (float)Math.Atan2(t2.Y - t1.Y, t2.X - t1.X);
                }
            }
            else
            {
                angle = (float)Math.Atan2(t2.Y - t1.Y, t2.X - t1.X);
            }

            t1.Move(-mw.X, -mw.Y);
            t1.Rotate(-angle);

            t4.Move(-mw.X, -mw.Y);
            t4.Rotate(-angle);

            delta.Move(-mw.X, -mw.Y);
            delta.Rotate(-angle);

            if (this.editingDrillShape.Width != 0F && this.editingDrillShape.Height != 0F)
            {
                t1.X += delta.X;
                t4.X += delta.X;
            }

            t1.Rotate(angle);
            t1.Move(mw.X, mw.Y);

            t4.Rotate(angle);
            t4.Move(mw.X, mw.Y);

            delta.Rotate(angle);
            delta.Move(mw.X, mw.Y);

            graphics.EnableDashMode();
            this.Draw2(graphics, t1, t2, t3, t4);
            graphics.DisableDashMode();
        }

        /// <summary>
        /// Draws the dragged to shape on the clickable points
        /// </summary>
        private void Draw2(IShapeDraw graphics, IxtadorPoint t1, IxtadorPoint t2, IxtadorPoint t3, IxtadorPoint t4)
        {
            // Closes the quadrilateral t1-t2-t3-t4-t1; callers turn dash mode on and off around
            // it.
            graphics.DrawLine(t1, t2);
            graphics.DrawLine(t2, t3);
            graphics.DrawLine(t3, t4);
            graphics.DrawLine(t4, t1);
        }

        #endregion Editing the Drill Shape

        #region Move and Reshape

        /// <summary>
        /// For callers that collect undo commands themselves: the shape moves at once and its
        /// command is appended to the caller's list rather than to a new token. A shape that is not
        /// editable is left alone and adds nothing.
        /// </summary>
        public override void MoveShape(float dx, float dy, IList<ICommand> undoCommands)
        {
            if (this.IsShapeEditable(this.editingDrillShape))
            {
                IxtadorShape oldDrillShape = this.editingDrillShape.Clone();
                this.editingDrillShape.Move(dx, dy);

                // Register an undoCommand for Move
                ICommand cmd = this.CreateShapePropertyChangedCmd(oldDrillShape, this.editingDrillShape);
                undoCommands.Add(cmd);
            }
        }

        /// <summary>
        /// Like DrawMovedShape, the preview clone is reset to the real location first, so dx and dy
        /// apply once per call; it is drawn in the editing colour.
        /// </summary>
        public override void DrawMovingShapes(IShapeDraw graphics, float dx, float dy)
        {
            this.tempDrillShape.SetLocation(this.editingDrillShape.Location);

            this.tempDrillShape.Move(dx, dy);

            graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
            graphics.DrawShapes(this.tempDrillShape);
        }

        #endregion Move and Reshape

        #region Rotate

        protected override void RotationCompleted(float rotationAngle)
        {
            ActionToken token;
            IxtadorShape oldDrillShape;
            ICommand cmd;

            // The state goes back to idle before the redraw so the handles show again.
            this.editingActivity = EditActivities.NoEditing;
            token = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, MH.S("ShapeEditingAction.RotationCompleted() 0"));
            oldDrillShape = this.editingDrillShape.Clone();

            // Apply the rotated shape to the selected shape.
            this.editingDrillShape.Rotate(rotationAngle, this.RotationRefPoint);

            // Register an undoCommand for Rotate
            cmd = this.CreateShapePropertyChangedCmd(oldDrillShape, this.editingDrillShape);
            token.AddCommand(cmd);
            this.IActionReceiver.UndoRedoStack.ReturnToken(token);

            this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
            this.PerformActionCompleted();
            this.IActionReceiver.ShapePropertyChanged(this.editingDrillShape);
        }

        public override void DrawRotation(IShapeDraw graphics, float rotationAngle, IxtadorPoint rotationRefPoint)
        {
            int color;

            color = this.IActionReceiver.Environment.EditingShapeColor;
            // tempDrillShape still carries the earlier preview rotation, so only the change is
            // applied: a previous 10 and current 25 rotate it by 15. The current angle is stored
            // afterwards for the next call.
            this.tempDrillShape.Rotate(rotationAngle - this.prevRotationAngle, rotationRefPoint);
            graphics.SetDrawingColor(color);
            graphics.DrawShapes(this.tempDrillShape);
            this.prevRotationAngle = rotationAngle;
        }

        /// <summary>
        /// Same pattern as MoveShape: the shape is rotated in place and the command is appended to
        /// the caller's list, only when the shape is editable and rotatable.
        /// </summary>
        public override void RotateShape(float rotationAngle, IxtadorPoint rotationRefPoint, IList<ICommand> undoCommands)
        {
            IxtadorShape oldDrillShape;
            ICommand cmd;

            // Apply the rotated shape to the selected shape.
            if (this.IsShapeEditable(this.editingDrillShape) && this.ShapeRotatable)
            {
                oldDrillShape = this.editingDrillShape.Clone();

                this.editingDrillShape.Rotate(rotationAngle, rotationRefPoint);

                // Register an undoCommand for Rotate
                cmd = this.CreateShapePropertyChangedCmd(oldDrillShape, this.editingDrillShape);
                undoCommands.Add(cmd);
            }
        }

        #endregion Rotate

        #endregion Size Edit

        #region Drawing

        public override void Initialize(IActionReceiver actReceiver)
        {
            // Base setup runs first; the corners are then computed from EditingDrillShape, which
            // must already be set.
            base.Initialize(actReceiver);

            this.hotspots = GetInflatedDrillShapePoints(this.editingDrillShape);
        }

        public override void Draw(IShapeDraw graphics)
        {
            // The editing colour is set once here for every state; the idle branch switches colour
            // later for the drill pattern.
            graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);

            switch (this.editingActivity)
            {
                // Idle view: the shape's points, a dashed outline through the corners, resize and
                // rotation handles and the boundary, then the drill pattern in the non-editable
                // hotspot colour.
                case EditActivities.NoEditing:

                    DrillShapeUtil.DrawDrillShapePointsOnly(this.editingDrillShape, graphics);

                    // Draws the outline through the hotspots as dotted
                    graphics.EnableDashMode();
                    this.Draw2(graphics, this.hotspots[0], this.hotspots[1], this.hotspots[2], this.hotspots[3]);
                    graphics.DisableDashMode();

                    // draws the clickable points
                    this.DrawInflatedRectangle(graphics, this.hotspots);
                    this.DrawRotationSupportedHotspots(graphics, true);
                    this.DrawEditingShapeBoundary(graphics, this.editingDrillShape);

                    // used for drawing the drillshape pattern on the possible drillpoints
                    graphics.SetDrawingColor(this.IActionReceiver.Environment.NonEditableHotspotColor);

                    DrillShapeUtil.DrawDrillShapeDrillPattern(this.editingDrillShape, graphics);
                    break;

                // Each resize state previews from a copy of the point-getting action's current
                // point, so these branches need pntGettingAction, which is set when the handle is
                // grabbed.
                case EditActivities.EditE1H:
                    this.EditShapeE1H(graphics, this.pntGettingAction.AcquiredPoint.Clone());
                    break;

                case EditActivities.EditE2H:
                    this.EditShapeE2H(graphics, this.pntGettingAction.AcquiredPoint.Clone());
                    break;

                case EditActivities.EditE3H:
                    this.EditShapeE3H(graphics, this.pntGettingAction.AcquiredPoint.Clone());
                    break;

                case EditActivities.EditE4H:
                    this.EditShapeE4H(graphics, this.pntGettingAction.AcquiredPoint.Clone());
                    break;

                case EditActivities.EditW1L4H:
                    this.EditShapeW1L4H(graphics, this.pntGettingAction.AcquiredPoint.Clone());
                    break;

                case EditActivities.EditW2L2H:
                    this.EditShapeW2L2H(graphics, this.pntGettingAction.AcquiredPoint.Clone());
                    break;

                case EditActivities.EditW3L1H:
                    this.EditShapeW3L1H(graphics, this.pntGettingAction.AcquiredPoint.Clone());
                    break;

                case EditActivities.EditW4L3H:
                    this.EditShapeW4L3H(graphics, this.pntGettingAction.AcquiredPoint.Clone());
                    break;

                // Body drag: the preview clone is drawn at the current pointer offset.
                case EditActivities.MoveShape:
                    this.DrawMovedShape(graphics);
                    break;

                // Only the rotation handles are drawn here; the rotated preview itself comes from
                // DrawRotation.
                case EditActivities.Rotate:
                    base.DrawRotationSupportedHotspots(graphics, false);
                    break;
            }
        }

        public override void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            // The base entries are added before the size option.
            base.AppendToContextMenu(menus);

            if (menus == null)
            {
                throw new ArgumentNullException(MH.S("ShapeEditingAction.AppendToContextMenu() 0"));
            }

            // The size option is offered only for an editable shape, outside rotation, and when
            // the environment allows editing.
            if (this.IsShapeEditable(this.editingDrillShape) && this.editingActivity != EditActivities.Rotate)
            {
                if (this.IActionReceiver.Environment.AllowEditing)
                {
                    // Built once and kept, so each menu opening adds the same item instance.
                    if (this.changeSizeOption == null)
                    {
                        this.changeSizeOption = new ContextMenuItemInfo(MH.S("DrillShapeEditingAction.AppendToContextMenu() 1"),
                                                                        MH.S("DrillShapeEditingAction.AppendToContextMenu() 2"),
                                                                        this.ChangeSize);
                    }

                    // Enabled only when both corner points that ChangeSize reads are present.
                    if (this.editingDrillShape.CbnLowerLeftCorner != null &&
                        this.editingDrillShape.CbnUpperRightCorner != null)
                    {
                        this.changeSizeOption.Enabled = true;
                    }
                    else
                    {
                        this.changeSizeOption.Enabled = false;
                    }

                    menus.Add(this.changeSizeOption);
                }
            }
        }

        private void ChangeSize(object obj, EventArgs evt)
        {
            // Any pending point pick is terminated and the state reset before the size is changed.
            switch (this.editingActivity)
            {
                case EditActivities.EditE1H:
                case EditActivities.EditE2H:
                case EditActivities.EditE3H:
                case EditActivities.EditE4H:
                case EditActivities.EditW1L4H:
                case EditActivities.EditW2L2H:
                case EditActivities.EditW3L1H:
                case EditActivities.EditW4L3H:
                case EditActivities.MovePoint:

                    this.pntGettingAction.Terminate();
                    break;
            }

            this.editingActivity = EditActivities.NoEditing;

            if (this.editingDrillShape.CbnLowerLeftCorner != null && this.editingDrillShape.CbnUpperRightCorner != null)
            {
                IxtadorShape rstDrillShape = this.editingDrillShape.Clone();

                // The clone taken above is the undo state for the size change recorded under this
                // token.
                ActionToken t = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, MH.S("DrillShapeEditingAction.PntGettingAction_ActionCompleted() 0"));

                // dx and dy span the box between the two corner points; their ratio sets the new
                // aspect.
                float dy = this.editingDrillShape.CbnUpperRightCorner.Y - this.editingDrillShape.CbnLowerLeftCorner.Y;
                float dx = this.editingDrillShape.CbnUpperRightCorner.X - this.editingDrillShape.CbnLowerLeftCorner.X;

                // Height is kept and Width derived: corners (0,0) and (6,3) with Height 2 give
                // Width |6/3 * 2| = 4, or -4 if Width was negative. A dx of zero or less sets
                // Width to zero.
                if (this.editingDrillShape.Height != 0.0f)
                {
                    if (dx > 0.0f)
                    {
                        float abswidth = Math.Abs(((dx / dy) * this.editingDrillShape.Height));

                        if (this.editingDrillShape.Width >= 0.0f)
                        {
                            this.editingDrillShape.Width = abswidth;
                        }
                        else
                        {
                            this.editingDrillShape.Width = -abswidth;
                        }
                    }
                    else
                    {
                        // ..., otherwise set it to 0
                        this.editingDrillShape.Width = 0.0f;
                    }
                }
                else if (this.editingDrillShape.Width != 0.0f)
                {
                    // With Height zero and Width nonzero, Height is derived instead: dx 6, dy 3
                    // and Width 4 give Height 2. Height is zero on this branch, so the positive
                    // value is always taken; a dy of zero or less leaves it zero.
                    if (dy > 0.0f)
                    {
                        float absheight = Math.Abs(((dy / dx) * this.editingDrillShape.Width));

                        if (this.editingDrillShape.Height >= 0.0f)
                        {
                            this.editingDrillShape.Height = absheight;
                        }
                        else
                        {
                            this.editingDrillShape.Height = -absheight;
                        }
                    }
                    else
                    {
                        // ..., otherwise set it to 0
                        this.editingDrillShape.Height = 0.0f;
                    }
                }

                // The pre-change clone and the resized shape form the one command under the token.
                ICommand cmd = this.CreateShapePropertyChangedCmd(rstDrillShape, this.editingDrillShape);
                t.AddCommand(cmd);

                this.IActionReceiver.UndoRedoStack.ReturnToken(t);
                this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                this.PerformActionCompleted();

                // Send this message to call the code that updates where the margin seems drawn on e.g drill shape will need to this to update where the marginline needs to be shown
                this.IActionReceiver.ShapePropertyChanged(this.editingDrillShape);
            }
            else
            {
                // Without both corner points the size is not touched and no undo entry is made;
                // the action still completes and the view is redrawn.
                this.PerformActionCompleted();
                this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
            }
        }

        #endregion Drawing

        #region Event Functions

        public override void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            // Process any Operation depending on the State when a kyeboard key is pressed.
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException(MH.S("ShapeEditingAction.KeyDown() 0"));
            }

            // Return ends the current interaction: any pending point pick is terminated, the
            // action completes, and the state, point-getting action and cursor return to idle.
            if (keyEventArgs.KeyCode == Keys.Return)
            {
                // When idle, Return is ignored and the event is left as it came.
                if (this.editingActivity == EditActivities.NoEditing)
                {
                    return;
                }

                switch (this.editingActivity)
                {
                    case EditActivities.EditE1H:
                    case EditActivities.EditE2H:
                    case EditActivities.EditE3H:
                    case EditActivities.EditE4H:
                    case EditActivities.EditW1L4H:
                    case EditActivities.EditW2L2H:
                    case EditActivities.EditW3L1H:
                    case EditActivities.EditW4L3H:

                        this.pntGettingAction.Terminate();
                        break;
                }

                this.PerformActionCompleted(new ActionResultEventArgs(true));
                this.editingActivity = EditActivities.NoEditing;
                this.pntGettingAction = null;
                this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                // Handled is set false so other handlers still receive the key.
                keyEventArgs.Handled = false;
                return;
            }

            // Keys other than Return go to the base Nudge with this shape.
            bool moved = this.Nudge(keyEventArgs, this.editingDrillShape);
        }

        public override void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        public override void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(MH.S("ShapeEditingAction.MouseDown() 0"));
            }

            // Only left clicks on an editable shape start interactions, tested in order: rotation
            // handles, resize handles, then the outline.
            if (this.IsShapeEditable(this.editingDrillShape) && mouseEventArgs.Button == MouseButtons.Left)
            {
                if (this.editingActivity == EditActivities.NoEditing)
                {
                    // Check for different drag hotspots
                    if (ShapeSizeChangable(this.editingDrillShape) && this.CanRotate(mouseEventArgs))
                    {
                        this.editingActivity = EditActivities.Rotate;
                        mouseEventArgs.Handled = true;
                    }
                    else if (this.OnHotspots(mouseEventArgs.X, mouseEventArgs.Y))
                    {
                        // The corners are recomputed just before the grab check so the grabbed
                        // handle matches the shape as it is now.
                        this.hotspots = GetInflatedDrillShapePoints(this.editingDrillShape);

                        this.CheckGrabbedHotSpotAndInitPointGettingAction(mouseEventArgs, this.hotspots);
                    }
                    else
                    {
                        // Check for move
                        if ((Control.ModifierKeys & Keys.Shift) == 0)
                        {
                            // With Shift held no move starts; otherwise a click on the outline
                            // starts a body move from that point.
                            if (this.OnShape(mouseEventArgs.X, mouseEventArgs.Y))
                            {
                                this.editingActivity = EditActivities.MoveShape;
                                this.grabbedPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                                this.currPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                                mouseEventArgs.Handled = true;
                                this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                            }
                        }
                    }
                }

                // This overrides any Handled value set above: the click counts as handled exactly
                // when some interaction is now active.
                mouseEventArgs.Handled = this.editingActivity != EditActivities.NoEditing;
            }
            else if (this.editingActivity == EditActivities.MoveShape)
            {
                // A non-left click, or a click when the shape is not editable, ends a body move in
                // progress without recording it.
                this.editingActivity = EditActivities.NoEditing;
                mouseEventArgs.Handled = true;
            }

            // The base class receives every mouse-down, after this class has set its state and
            // Handled.
            base.MouseDown(mouseEventArgs);
        }

        public override void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(MH.S("ShapeEditingAction.MouseDown() 0"));
            }

            if (this.editingActivity == EditActivities.MoveShape)
            {
                // Updated in place; DrawMovedShape reads it on the next draw.
                this.currPoint.Copy(mouseEventArgs.X, mouseEventArgs.Y);
            }

            // Changes the Cursor Type depending on the ActionState.
            if (this.editingActivity == EditActivities.MoveShape ||
                (this.editingActivity == EditActivities.NoEditing &&
                 this.IActionReceiver.Environment.AllowEditing &&
                 this.OnShape(mouseEventArgs.X, mouseEventArgs.Y) &&
                 !this.OnHotspots(mouseEventArgs.X, mouseEventArgs.Y)))
            {
                // The moving cursor shows during a body drag, or when idle with editing allowed
                // and the pointer on the outline but not on a handle. OnHotspots, reached only
                // when OnShape is true, also refreshes the hotspots array here.
                this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Moving);
            }
            else
            {
                this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            }

            // The move stays unhandled for other handlers, and the whole view is redrawn on each
            // move so previews follow the pointer.
            mouseEventArgs.Handled = false;
            this.IActionReceiver.InvalidateView(InvalidateViewLevels.All);
        }

        public override void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(MH.S("ShapeEditingAction.MouseDown() 0"));
            }

            if (this.editingActivity == EditActivities.MoveShape)
            {
                this.editingActivity = EditActivities.NoEditing;
                // The offset runs from the grab point to the release point, not to currPoint.
                // Example: grabbed (2,3), released (5,3) moves the shape by (3,0).
                float dx = mouseEventArgs.X - this.grabbedPoint.X;
                float dy = mouseEventArgs.Y - this.grabbedPoint.Y;

                // A release at the grab point ends the move with no undo entry, no completion and
                // no notification.
                if (dx != 0.0f || dy != 0.0f)
                {
                    IxtadorShape oldDrillShape = this.editingDrillShape.Clone();

                    ActionToken t = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, MH.S("DrillShapeEditingAction.MouseUp() 0"));
                    this.editingDrillShape.Move(dx, dy);

                    ICommand cmd = this.CreateShapePropertyChangedCmd(oldDrillShape, this.editingDrillShape);
                    t.AddCommand(cmd);
                    this.IActionReceiver.UndoRedoStack.ReturnToken(t);
                    this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    this.PerformActionCompleted();

                    // Send this message to call the code that updates where the margin seems drawn on e.g drill shape will need to this to update where the marginline needs to be shown
                    this.IActionReceiver.ShapePropertyChanged(this.editingDrillShape);
                }
            }
        }

        public override void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        #endregion Event Functions

        #endregion

        #region Termination

        public override void Terminate()
        {
            // Only the resize states hold a pending point pick to terminate; the cursor is then
            // reset and the action completes.
            switch (this.editingActivity)
            {
                case EditActivities.EditE1H:
                case EditActivities.EditE2H:
                case EditActivities.EditE3H:
                case EditActivities.EditE4H:
                case EditActivities.EditW1L4H:
                case EditActivities.EditW2L2H:
                case EditActivities.EditW3L1H:
                case EditActivities.EditW4L3H:
                    this.pntGettingAction.Terminate();
                    break;
            }

            this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            this.PerformActionCompleted(new ActionResultEventArgs(true, false));
        }

        #endregion Termination

        /// <summary>
        /// States for editingActivity. The values up to Rotate are distinct powers of two, plus
        /// MovePoint; the code here only compares them for equality and never combines them.
        /// </summary>
        private enum EditActivities
        {
            NoEditing        =    0,
            /// <summary>
            /// The four corner drags, for hotspot indices 0 to 3 in order.
            /// </summary>
            EditE1H          =    2,
            EditE2H          =    4,
            EditE3H          =    8,
            EditE4H          =   16,
            /// <summary>
            /// The four edge drags, for the edges 0-1, 1-2, 2-3 and 3-0 in order.
            /// </summary>
            EditW1L4H        =   32,
            EditW2L2H        =   64,
            EditW3L1H        =  128,
            EditW4L3H        =  256,
            /// <summary>
            /// Body drag, ended by MouseUp or by a non-left click.
            /// </summary>
            MoveShape        =  512,
            Rotate           = 1024,
            MovePoint        = 1025,
        }
    }
}
