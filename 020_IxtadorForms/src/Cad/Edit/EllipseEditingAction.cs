/*
 * Lets the user edit an elliptical arc on the canvas through five hotspots: the centre, both ends
 * of the major axis and both ends of the minor axis. MouseDown picks an interaction and stores it
 * in _radiumEditingState. A radius handle hands off to a pushed length-getting action, the centre
 * to a point-getting action, and a press on the outline drags the shape until MouseUp; the
 * completion handlers and MouseUp write the result. Draw, DrawMultipleEditing and DrawMovingShapes
 * preview edits from that state and the recorded mouse points without changing the ellipse. Each
 * committed change clones the ellipse, mutates it in place and records a property-changed command,
 * either under a fresh undo token or in a caller's list. MinorRadius is handled throughout as a
 * fraction of MajorRadius, so the minor length is MinorRadius * MajorRadius.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;

namespace Ixtador.Forms.Cad.Edit
{
    /// <summary>
    /// 椭圆图形编辑动作
    /// </summary>
    public class EllipseEditingAction : ShapeEditingAction
    {
        /// <summary>
        /// Interaction state of this action. The values 1, 2, 4, 8 and 32 also serve as hotspot ids
        /// in SelectedHotspots, where the multiple-selection methods OR them into one bit mask.
        /// Idle (0) there means nothing is selected.
        /// </summary>
        private enum RadiusEditingState
        {
            Idle = 0,
            MajorRadiusPositive = 1,
            MinorRadiusPositive = 2,
            MajorRadiusNegative = 4,
            MinorRadiusNegative = 8,
            /// <summary>
            /// Entered after a committed length edit or rotation. Draw renders it like Idle, and
            /// MouseDown lets a left click start a new edit from it.
            /// </summary>
            Moved = 16,
            Selected = 32,
            /// <summary>
            /// Entered when the left button presses the outline; MouseUp then moves the shape by
            /// the drag distance and returns to Idle.
            /// </summary>
            Rotating = 64,
            /// <summary>
            /// Entered when CanRotate accepts the press. This class compares it only for equality
            /// and never stores it as a hotspot id.
            /// </summary>
            MovingShape = 65
        }

        /// <summary>
        /// The arc being edited, mutated in place by every commit. Most members read it without a
        /// null check, so it must be set before the action receives events or draws.
        /// </summary>
        private IxtadorEllipticalArc _editingEllipse;
        /// <summary>
        /// Current interaction. MouseDown, KeyDown, MouseUp, Terminate and the completion handlers
        /// change it; Draw and MouseMove read it to choose what to show.
        /// </summary>
        private RadiusEditingState _radiumEditingState;
        /// <summary>
        /// Child action that reads a length along one axis direction from the centre. It is created
        /// fresh for each radius edit, and Draw reads its Length while a radius state is active.
        /// </summary>
        private LengthGettingAction _lengthGettingAction;
        /// <summary>
        /// Child action that reads the new centre position after the centre hotspot is pressed.
        /// </summary>
        private PointGettingAction _pointGettingAction;
        /// <summary>
        /// Mouse position at the press that began an outline drag or a centre move. MouseUp and
        /// Draw subtract it from the current position to get the offset.
        /// </summary>
        private IxtadorPoint _shapeMovingStartPoint;
        /// <summary>
        /// Latest mouse position during an outline drag or centre move, updated by MouseMove. Draw
        /// offsets the preview centre by its distance from _shapeMovingStartPoint.
        /// </summary>
        private IxtadorPoint _shapeMovingTempPoint;

        /// <summary>
        /// Starts Idle with no ellipse; EditingEllipse must be assigned before use.
        /// </summary>
        public EllipseEditingAction()
            : base()
        {
            this._radiumEditingState = RadiusEditingState.Idle;
        }

        /// <summary>
        /// Chains to the parameterless constructor so the state is Idle before the ellipse is
        /// stored.
        /// </summary>
        public EllipseEditingAction(IxtadorEllipticalArc ellipse)
            : this()
        {
            this._editingEllipse = ellipse;
        }

        /// <summary>
        /// 正在编辑的椭圆
        /// </summary>
        public IxtadorEllipticalArc EditingEllipse
        {
            get
            {
                return this._editingEllipse;
            }

            set
            {
                this._editingEllipse = value;
            }
        }

        /// <summary>
        /// Reference point that RotationCompleted rotates about, taken from CenterPoint.Clone(), so
        /// rotation pivots on the ellipse centre.
        /// </summary>
        protected override IxtadorPoint RotationRefPoint
        {
            get
            {
                return this._editingEllipse.CenterPoint.Clone();
            }
        }

        /// <summary>
        /// Shown rotation point, likewise taken from CenterPoint.Clone().
        /// </summary>
        public override IxtadorPoint RotationPoint
        {
            get
            {
                return this._editingEllipse.CenterPoint.Clone();
            }
        }

        /// <summary>
        /// Constant true. RotateShape checks it before rotating.
        /// </summary>
        public override bool ShapeRotatable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Runs when the length-getting action started by MouseDown finishes. A positive length is
        /// committed to the radius named by _radiumEditingState under one undo token. A zero or
        /// negative length starts a new length-getting action along the same direction, so the
        /// prompt repeats until a positive value or a cancel.
        /// </summary>
        private void LengthGettingAction_AfterActionRun(object sender,
            ActionResultEventArgs e)
        {
            // The child is taken off the receiver first, whatever the outcome, so a retry below
            // pushes a fresh action rather than stacking onto the finished one.
            this.IActionReceiver.RemoveAction(this._lengthGettingAction);
            // On cancel nothing is written and _radiumEditingState is left as it is.
            if (!e.IsCanceled)
            {
                if (this._lengthGettingAction.Length > 0)
                {
                    // Snapshot taken before any radius changes, so the undo command can restore
                    // the old shape.
                    IxtadorShape oldShape = this._editingEllipse.Clone();
                    ActionToken actionToken = this.IActionReceiver.UndoRedoStack.IssueNewToken(
                        this.IActionReceiver.CanvasId,
                        Strings.Modify_Draw_Command);
                    // Absolute minor length, kept so a major-radius edit leaves it unchanged.
                    // Example: MajorRadius 10 and MinorRadius 0.5 give tempMinR 5. A new major
                    // length of 20 then stores MinorRadius 5 / 20 = 0.25, and the minor axis stays
                    // 5 long.
                    float tempMinR = this._editingEllipse.MinorRadius
                        * this._editingEllipse.MajorRadius;
                    if (this._radiumEditingState ==
                        RadiusEditingState.MajorRadiusPositive)
                    {
                        // Major-axis handle on the positive side: the typed length becomes
                        // MajorRadius, and the ratio is recomputed from tempMinR.
                        this._editingEllipse.MajorRadius =
                            Convert.ToSingle(this._lengthGettingAction.Length);
                        this._editingEllipse.MinorRadius =
                            tempMinR / Convert.ToSingle(this._lengthGettingAction.Length);
                        
                        this.IActionReceiver.ShapePropertyChanged(this._editingEllipse);
                    }
                    else if (this._radiumEditingState ==
                        RadiusEditingState.MinorRadiusPositive)
                    {
                        // Minor-axis handle: the length is turned into a ratio of the unchanged
                        // MajorRadius. Example: length 8 with MajorRadius 10 stores 0.8.
                        this._editingEllipse.MinorRadius =
                            Convert.ToSingle(this._lengthGettingAction.Length) /
                            this._editingEllipse.MajorRadius;
                        
                        this.IActionReceiver.ShapePropertyChanged(this._editingEllipse);
                    }
                    else if (this._radiumEditingState ==
                        RadiusEditingState.MajorRadiusNegative)
                    {
                        // The handle opposite the major handle is committed exactly like the
                        // positive one, because only the length from the centre matters.
                        this._editingEllipse.MajorRadius =
                            Convert.ToSingle(this._lengthGettingAction.Length);
                        this._editingEllipse.MinorRadius =
                            tempMinR / Convert.ToSingle(this._lengthGettingAction.Length);

                        this.IActionReceiver.ShapePropertyChanged(this._editingEllipse);
                    }
                    else if (this._radiumEditingState ==
                        RadiusEditingState.MinorRadiusNegative)
                    {
                        // The handle opposite the minor handle is committed exactly like the
                        // positive one.
                        this._editingEllipse.MinorRadius =
                            Convert.ToSingle(this._lengthGettingAction.Length) /
                            this._editingEllipse.MajorRadius;

                        this.IActionReceiver.ShapePropertyChanged(this._editingEllipse);
                    }
                    
                    // Called after both radii are written, so whatever InvalidateShape refreshes
                    // reflects the final values.
                    this._editingEllipse.InvalidateShape();
                    
                    // The command pairs the pre-edit clone with the mutated ellipse, and the
                    // returned token files it as one undoable step.
                    ICommand editCmd = this.CreateShapePropertyChangedCmd(
                        oldShape, this._editingEllipse);
                    
                    actionToken.AddCommand(editCmd);
                    
                    this.IActionReceiver.UndoRedoStack.ReturnToken(actionToken);

                    // Moved makes Draw show the plain shape with all hotspots. The next left
                    // click starts a new edit as from Idle; any other click turns it back to Idle.
                    this._radiumEditingState = RadiusEditingState.Moved;

                    // Only the shape layers are redrawn, so the committed ellipse replaces the old
                    // one on screen.
                    this.IActionReceiver.InvalidateView(
                        InvalidateViewLevels.ShapeLayers);
                }
                else
                {
                    // A non-positive length re-arms a new child with the same handler. It is
                    // pushed before Initialize, the same order MouseDown uses.
                    this._lengthGettingAction = this.IActionReceiver.CreateLengthGettingAction();
                    this._lengthGettingAction.ActionCompleted += 
                        new EventHandler<ActionResultEventArgs>(
                        this.LengthGettingAction_AfterActionRun);
                    this.IActionReceiver.PushAction(this._lengthGettingAction);
                    
                    // Each state maps to the direction of its handle from the centre: rotation for
                    // the major handle, +π/2 for the minor handle, +π for the opposite major
                    // handle and +3π/2 for the opposite minor handle. These match the handle
                    // formulas used elsewhere in this class.
                    float rotationAngle = this._editingEllipse.RotationAngle;
                    if (this._radiumEditingState ==
                        RadiusEditingState.MajorRadiusPositive)
                    {
                        this._lengthGettingAction.Initialize(this.IActionReceiver,
                            this._editingEllipse.CenterPoint,
                            rotationAngle, true);
                    }
                    else if (this._radiumEditingState ==
                        RadiusEditingState.MinorRadiusPositive)
                    {
                        this._lengthGettingAction.Initialize(this.IActionReceiver,
                            this._editingEllipse.CenterPoint,
                            rotationAngle + (float)Math.PI / 2f, true);
                    }
                    else if (this._radiumEditingState ==
                        RadiusEditingState.MajorRadiusNegative)
                    {
                        this._lengthGettingAction.Initialize(this.IActionReceiver,
                            this._editingEllipse.CenterPoint,
                            rotationAngle + (float)Math.PI, true);
                    }
                    else if (this._radiumEditingState ==
                        RadiusEditingState.MinorRadiusNegative)
                    {
                        // π * 0.5 * 3 is 3π/2, pointing at the handle opposite the minor-axis
                        // handle.
                        this._lengthGettingAction.Initialize(this.IActionReceiver,
                            this._editingEllipse.CenterPoint,
                            rotationAngle + (float)Math.PI * 0.5f * 3f, true);
                    }
                }
            }
        }

        /// <summary>
        /// Runs when the point-getting action started by a press on the centre hotspot finishes. If
        /// it was not cancelled, the acquired point becomes the new centre, recorded under one undo
        /// token. _radiumEditingState is not changed here.
        /// </summary>
        private void PointGettingAction_AfterActionRun(object sender,
            ActionResultEventArgs e)
        {
            // Removed from the receiver before the result is read, on both the cancel and the
            // success path.
            this.IActionReceiver.RemoveAction(this._pointGettingAction);
            // Clone taken before CenterPoint is replaced, so the undo command holds the old
            // centre.
            IxtadorShape oldShape = this._editingEllipse.Clone();
            if (!e.IsCanceled)
            {
                ActionToken actionToken = this.IActionReceiver.UndoRedoStack.IssueNewToken(
                    this.IActionReceiver.CanvasId,
                    Strings.Modify_Draw_Command);
                // Replaces the centre with the acquired point as a whole; the radii, rotation and
                // angles stay the same.
                this._editingEllipse.CenterPoint =
                    this._pointGettingAction.AcquiredPoint;

                // Refreshed before ShapePropertyChanged so listeners see the moved shape.
                this._editingEllipse.InvalidateShape();
                this.IActionReceiver.ShapePropertyChanged(this._editingEllipse);
                
                ICommand editCmd = this.CreateShapePropertyChangedCmd(
                    oldShape, this._editingEllipse);
                
                actionToken.AddCommand(editCmd);

                this.IActionReceiver.UndoRedoStack.ReturnToken(actionToken);
                this.IActionReceiver.InvalidateView(
                    InvalidateViewLevels.ShapeLayers);
            }
        }

        /// <summary>
        /// Draws a two-line arrowhead on the arc near StartAngle to show the direction in which the
        /// arc runs. The tip lies 1.8 hotspot sizes along the arc. Its orientation comes from the
        /// chord between two nearby points on either side of it. The wings are built in an
        /// unrotated frame behind the tip and then turned by that chord's angle around the tip.
        /// </summary>
        private void DrawDirectionArrow(IShapeDraw graphics)
        {
            int colorIndex = this.IActionReceiver.Environment.EditableHotspotColor;
            float startAngle = this._editingEllipse.StartAngle;
            float endAngle = this._editingEllipse.EndAngle;
            float rotAngle = this._editingEllipse.RotationAngle;
            IxtadorPoint cent = this._editingEllipse.CenterPoint;
            float majorR = this._editingEllipse.MajorRadius;
            // Absolute minor length, since MinorRadius is held as a fraction of the major radius.
            float minorR = this._editingEllipse.MinorRadius * majorR;
            // Hotspot size converted from pixels to drawing units, so the arrow keeps the same
            // size on screen at any zoom.
            float arrowSize = this.IActionReceiver.DistanceToReal(
                this.IActionReceiver.Environment.HotspotPixelSize);

            // Angle whose arc length from StartAngle, over the sweep EndAngle - StartAngle, equals
            // 1.8 hotspot sizes; this places the tip just past the start of the arc.
            float arrowAngle = EllipseUtil.FindAngleForArcLength(arrowSize * 1.8f,
                startAngle, endAngle - startAngle, majorR, minorR);
            IxtadorPoint arrowPoint = new IxtadorPoint(arrowAngle, rotAngle,
                majorR, minorR, cent);
            // Points on each side of the tip, offset by EndAngle / 8 in angle. The line between
            // them approximates the tangent at the tip.
            IxtadorPoint beforePoint = new IxtadorPoint(arrowAngle - endAngle / 8f,
                rotAngle, majorR, minorR, cent);
            IxtadorPoint afterPoint = new IxtadorPoint(arrowAngle + endAngle / 8f,
                rotAngle, majorR, minorR, cent);
            // Angle of the line from beforePoint to afterPoint, used to turn the wings so the
            // arrowhead follows the arc.
            float tangentAngle = IxtadorMath.LineAngle(new IxtadorPoint(beforePoint.X, beforePoint.Y),
                afterPoint);

            // Wing points one arrowSize behind the tip and half an arrowSize to each side, before
            // rotation. Example: with arrowSize 2 and the tip at (0,0), the wings start at (-2,1)
            // and (-2,-1).
            IxtadorPoint upperWing = new IxtadorPoint(arrowPoint.X - arrowSize,
                arrowPoint.Y + arrowSize / 2f);
            upperWing.Rotate(tangentAngle, arrowPoint);
            IxtadorPoint lowerWing = new IxtadorPoint(arrowPoint.X - arrowSize,
                arrowPoint.Y - arrowSize / 2f);
            lowerWing.Rotate(tangentAngle, arrowPoint);

            // Drawn in the editable-hotspot colour with a line one screen pixel thick.
            graphics.SetDrawingColor(colorIndex);
            float lineWidth = this.IActionReceiver.DistanceToReal(1f);
            graphics.SetLineThickness(1f * lineWidth);
            graphics.DrawLine(upperWing, arrowPoint);
            graphics.DrawLine(lowerWing, arrowPoint);
            graphics.SetLineThickness(lineWidth);
        }

        /// <summary>
        /// Applies a drag of (dx, dy) to the selected hotspots, changing the ellipse directly. A
        /// selected centre moves the whole ellipse, and the radius edits are then skipped.
        /// Otherwise each selected handle is moved by the offset, projected back onto its own axis,
        /// and its distance from the centre becomes the new radius. Returns true whenever the shape
        /// is editable, even if no hotspot was selected.
        /// </summary>
        private bool EditingRadiusPoint(float dx, float dy)
        {
            bool bChanged = false;
            float rotAngle = this._editingEllipse.RotationAngle;
            IxtadorPoint cent = this._editingEllipse.CenterPoint;
            float majorR = this._editingEllipse.MajorRadius;
            float minorR = this._editingEllipse.MinorRadius * majorR;

            // Handle positions derived from the centre, rotation and both lengths. Example: centre
            // (0,0), rotation 0, MajorRadius 10 and MinorRadius 0.5 give minorR 5 and handles at
            // (10,0), (0,5), (-10,0) and (0,-5).
            IxtadorPoint majorAxisHandle = new IxtadorPoint(
                (float)(cent.X + majorR * Math.Cos(rotAngle)),
                (float)(cent.Y + majorR * Math.Sin(rotAngle)));
            IxtadorPoint minorAxisHandle = new IxtadorPoint(
                (float)(cent.X - minorR * Math.Sin(rotAngle)),
                (float)(cent.Y + minorR * Math.Cos(rotAngle)));
            IxtadorPoint middleMajorAxisHandle = new IxtadorPoint(
                (float)(cent.X - majorR * Math.Cos(rotAngle)),
                (float)(cent.Y - majorR * Math.Sin(rotAngle)));
            IxtadorPoint middleMinorAxisHandle = new IxtadorPoint(
                (float)(cent.X + minorR * Math.Sin(rotAngle)),
                (float)(cent.Y - minorR * Math.Cos(rotAngle)));

            // Nothing changes, and false is returned, if the shape is not editable.
            if (this.IsShapeEditable(this._editingEllipse))
            {
                bool moveCenter = false;
                bool editMajorAxis = false;
                bool editMinorAxis = false;
                bool editMiddleMajor = false;
                bool editMiddleMinor = false;
                // Turns the selected hotspot ids into flags; any id other than the five hotspot
                // states is ignored.
                for (int i = 0;
                    i < this.SelectedHotspots.Count; i++)
                {
                    RadiusEditingState state =
                        (RadiusEditingState)Convert.ToInt32(
                        this.SelectedHotspots[i]);
                    if (state == RadiusEditingState.Selected)
                    {
                        moveCenter = true;
                        continue;
                    }
                    if (state == RadiusEditingState.MajorRadiusPositive)
                    {
                        editMajorAxis = true;
                        continue;
                    }
                    if (state == RadiusEditingState.MinorRadiusPositive)
                    {
                        editMinorAxis = true;
                        continue;
                    }
                    if (state == RadiusEditingState.MajorRadiusNegative)
                    {
                        editMiddleMajor = true;
                        continue;
                    }
                    if (state == RadiusEditingState.MinorRadiusNegative)
                    {
                        editMiddleMinor = true;
                        continue;
                    }
                }

                IxtadorPoint tempPoint = new IxtadorPoint();
                // A selected centre takes precedence: the ellipse is moved by offsetting its
                // CenterPoint, and no radius is edited in the same call.
                if (moveCenter)
                {
                    this._editingEllipse.CenterPoint.Offset(dx, dy);
                }
                else
                {
                    if (editMajorAxis)
                    {
                        // Moves the major handle by the drag, projects it onto the major axis and
                        // uses its distance from the centre as MajorRadius. Example: handle (10,0)
                        // dragged by (2,3) gives (12,3), which projects to (12,0), so MajorRadius
                        // becomes 12.
                        tempPoint.Set(
                            majorAxisHandle.X + dx, majorAxisHandle.Y + dy);
                        IxtadorPoint point1 = IxtadorMath.ProjectOnAxis(cent, rotAngle,
                            tempPoint);
                        this._editingEllipse.MajorRadius =
                            Convert.ToSingle(
                            this._editingEllipse.CenterPoint.Distance(point1));
                        // minorR was captured before the change, so the absolute minor length
                        // stays the same. In the example above, 5 / 12 is stored.
                        this._editingEllipse.MinorRadius =
                            minorR / this._editingEllipse.MajorRadius;
                    }
                    if (editMinorAxis)
                    {
                        tempPoint.Set(
                            minorAxisHandle.X + dx, minorAxisHandle.Y + dy);
                        // Same projection along the axis turned by π/2; the distance is divided by
                        // the current MajorRadius to get the stored ratio. If the major handle was
                        // also selected, the new MajorRadius is used here.
                        IxtadorPoint point1 = IxtadorMath.ProjectOnAxis(cent, (float)Math.PI * 0.5f + rotAngle,
                            tempPoint);
                        this._editingEllipse.MinorRadius =
                            Convert.ToSingle(
                            this._editingEllipse.CenterPoint.Distance(point1)) /
                            this._editingEllipse.MajorRadius;
                    }
                    // Handle opposite the major one; its axis points at rotation + π, and the
                    // result is stored as with the positive handle.
                    if (editMiddleMajor)
                    {
                        tempPoint.Set(
                            middleMajorAxisHandle.X + dx, middleMajorAxisHandle.Y + dy);
                        IxtadorPoint point1 = IxtadorMath.ProjectOnAxis(cent, (float)Math.PI + rotAngle,
                            tempPoint);
                        this._editingEllipse.MajorRadius =
                            Convert.ToSingle(
                            this._editingEllipse.CenterPoint.Distance(point1));
                        this._editingEllipse.MinorRadius =
                            minorR / this._editingEllipse.MajorRadius;
                    }
                    // Handle opposite the minor one; its axis points at rotation + 3π/2, and the
                    // result is stored as a ratio as above.
                    if (editMiddleMinor)
                    {
                        tempPoint.Set(
                            middleMinorAxisHandle.X + dx, middleMinorAxisHandle.Y + dy);
                        IxtadorPoint point1 = IxtadorMath.ProjectOnAxis(cent, (float)Math.PI * 1.5f + rotAngle,
                            tempPoint);
                        this._editingEllipse.MinorRadius =
                            Convert.ToSingle(
                            this._editingEllipse.CenterPoint.Distance(point1)) /
                            this._editingEllipse.MajorRadius;
                    }
                }

                // Set after any editable pass, whether or not a selected hotspot was found.
                bChanged = true;
            }

            return bChanged;
        }

        /// <summary>
        /// Applies the drag and, when EditingRadiusPoint reports a change, adds one
        /// property-changed command built from the pre-drag clone to the caller's list. Nothing is
        /// added for a shape that cannot be edited.
        /// </summary>
        public override void MoveSelectedHotspots(float dx, float dy,
            IList<ICommand> undoCommands)
        {
            IxtadorShape oldShape = this._editingEllipse.Clone();
            if (this.EditingRadiusPoint(dx, dy))
            {
                ICommand command = this.CreateShapePropertyChangedCmd(
                    oldShape, this._editingEllipse);
                undoCommands.Add(command);
            }
        }

        /// <summary>
        /// Applies the same drag without recording any undo command.
        /// </summary>
        public override void MoveSelectedHotspots(float dx, float dy)
        {
            bool bLocMoved = this.EditingRadiusPoint(dx, dy);
        }

        /// <summary>
        /// Toggles each hotspot under (x, y), checked in the order major, minor, opposite major,
        /// opposite minor and centre. The selection is then cut down to at most one entry. Returns
        /// true if any hotspot was hit; a shape that cannot be edited is left alone and returns
        /// false.
        /// </summary>
        public override bool ToggleHotspotsSelections(float x, float y)
        {
            bool bSel = false;
            if (this.IsShapeEditable(this._editingEllipse))
            {
                float rotAngle = this._editingEllipse.RotationAngle;
                IxtadorPoint cent = this._editingEllipse.CenterPoint;
                float majorR = this._editingEllipse.MajorRadius;
                float minorR = this._editingEllipse.MinorRadius * majorR;

                IxtadorPoint majorAxisHandle = new IxtadorPoint(
                    (float)(cent.X + majorR * Math.Cos(rotAngle)),
                    (float)(cent.Y + majorR * Math.Sin(rotAngle)));
                IxtadorPoint minorAxisHandle = new IxtadorPoint(
                    (float)(cent.X - minorR * Math.Sin(rotAngle)),
                    (float)(cent.Y + minorR * Math.Cos(rotAngle)));
                IxtadorPoint middleMajorAxisHandle = new IxtadorPoint(
                    (float)(cent.X - majorR * Math.Cos(rotAngle)),
                    (float)(cent.Y - majorR * Math.Sin(rotAngle)));
                IxtadorPoint middleMinorAxisHandle = new IxtadorPoint(
                    (float)(cent.X + minorR * Math.Sin(rotAngle)),
                    (float)(cent.Y - minorR * Math.Cos(rotAngle)));
                
                // Overlapping hotspots, as on a very small ellipse, can all toggle on one click;
                // the trim below keeps only the first one left in the list.
                if (this.OnHotspot(x, y, majorAxisHandle))
                {
                    this.ToggleHotspot((int)RadiusEditingState.MajorRadiusPositive);
                    bSel = true;
                }
                if (this.OnHotspot(x, y, minorAxisHandle))
                {
                    this.ToggleHotspot((int)RadiusEditingState.MinorRadiusPositive);
                    bSel = true;
                }
                if (this.OnHotspot(x, y, middleMajorAxisHandle))
                {
                    this.ToggleHotspot((int)RadiusEditingState.MajorRadiusNegative);
                    bSel = true;
                }
                if (this.OnHotspot(x, y, middleMinorAxisHandle))
                {
                    this.ToggleHotspot((int)RadiusEditingState.MinorRadiusNegative);
                    bSel = true;
                }
                if (this.OnHotspot(x, y, cent))
                {
                    this.ToggleHotspot((int)RadiusEditingState.Selected);
                    bSel = true;
                }

                // Entries are removed from the end until SelectedHotspotCount is at most one, so
                // the earliest remaining selection survives.
                while (this.SelectedHotspotCount > 1)
                {
                    this.SelectedHotspots.RemoveAt(
                        this.SelectedHotspots.Count - 1);
                }
            }
            
            return bSel;
        }

        /// <summary>
        /// Adds a hotspot to an empty selection, or confirms a press on the hotspot already
        /// selected. With one selection it returns true only when the point hits that same hotspot.
        /// With two or more selections, or a shape that cannot be edited, it returns false. A null
        /// argument throws ArgumentNullException.
        /// </summary>
        public override bool AddHotspotsSelections(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(Strings.mouseEventArgs_IsNull);
            }
            
            bool bSel = false;
            if (this.IsShapeEditable(this._editingEllipse))
            {
                float rotAngle = this._editingEllipse.RotationAngle;
                IxtadorPoint cent = this._editingEllipse.CenterPoint;
                float majorR = this._editingEllipse.MajorRadius;
                float minorR = this._editingEllipse.MinorRadius * majorR;

                IxtadorPoint majorAxisHandle = new IxtadorPoint(
                    (float)(cent.X + majorR * Math.Cos(rotAngle)),
                    (float)(cent.Y + majorR * Math.Sin(rotAngle)));
                IxtadorPoint minorAxisHandle = new IxtadorPoint(
                    (float)(cent.X - minorR * Math.Sin(rotAngle)),
                    (float)(cent.Y + minorR * Math.Cos(rotAngle)));
                IxtadorPoint middleMajorAxisHandle = new IxtadorPoint(
                    (float)(cent.X - majorR * Math.Cos(rotAngle)),
                    (float)(cent.Y - majorR * Math.Sin(rotAngle)));
                IxtadorPoint middleMinorAxisHandle = new IxtadorPoint(
                    (float)(cent.X + minorR * Math.Sin(rotAngle)),
                    (float)(cent.Y - minorR * Math.Cos(rotAngle)));

                // With nothing selected, only the first hit is added, checked in the order centre,
                // major, minor, opposite major and opposite minor. This order differs from
                // ToggleHotspotsSelections.
                if (this.SelectedHotspots.Count == 0)
                {
                    if (this.OnHotspot(mouseEventArgs.X, 
                        mouseEventArgs.Y, cent))
                    {
                        this.AddHotspot((int)RadiusEditingState.Selected);
                        bSel = true;
                    }
                    else if (this.OnHotspot(mouseEventArgs.X, 
                        mouseEventArgs.Y, majorAxisHandle))
                    {
                        this.AddHotspot((int)RadiusEditingState.MajorRadiusPositive);
                        bSel = true;
                    }
                    else if (this.OnHotspot(mouseEventArgs.X, 
                        mouseEventArgs.Y, minorAxisHandle))
                    {
                        this.AddHotspot((int)RadiusEditingState.MinorRadiusPositive);
                        bSel = true;
                    }
                    else if (this.OnHotspot(mouseEventArgs.X, 
                        mouseEventArgs.Y, middleMajorAxisHandle))
                    {
                        this.AddHotspot((int)RadiusEditingState.MajorRadiusNegative);
                        bSel = true;
                    }
                    else if (this.OnHotspot(mouseEventArgs.X, 
                        mouseEventArgs.Y, middleMinorAxisHandle))
                    {
                        this.AddHotspot((int)RadiusEditingState.MinorRadiusNegative);
                        bSel = true;
                    }

                    while (this.SelectedHotspotCount > 1)
                    {
                        this.SelectedHotspots.RemoveAt(
                            this.SelectedHotspots.Count - 1);
                    }
                }
                else if (this.SelectedHotspots.Count == 1)
                {
                    // A point over several hotspots is matched only against the first in the same
                    // order, so the result is true only if that first hit is the one already
                    // selected.
                    if (this.OnHotspot(mouseEventArgs.X, 
                        mouseEventArgs.Y, cent))
                    {
                        if (this.SelectedHotspots[0].HotspotId == (int)RadiusEditingState.Selected)
                        {
                            bSel = true;
                        }
                    }
                    else if (this.OnHotspot(mouseEventArgs.X, 
                        mouseEventArgs.Y, majorAxisHandle))
                    {
                        if (this.SelectedHotspots[0].HotspotId == (int)RadiusEditingState.MajorRadiusPositive)
                        {
                            bSel = true;
                        }
                    }
                    else if (this.OnHotspot(mouseEventArgs.X, 
                        mouseEventArgs.Y, minorAxisHandle))
                    {
                        if (this.SelectedHotspots[0].HotspotId == (int)RadiusEditingState.MinorRadiusPositive)
                        {
                            bSel = true;
                        }
                    }
                    else if (this.OnHotspot(mouseEventArgs.X, 
                        mouseEventArgs.Y, middleMajorAxisHandle))
                    {
                        if (this.SelectedHotspots[0].HotspotId == (int)RadiusEditingState.MajorRadiusNegative)
                        {
                            bSel = true;
                        }
                    }
                    else if (this.OnHotspot(mouseEventArgs.X, 
                        mouseEventArgs.Y, middleMinorAxisHandle))
                    {
                        if (this.SelectedHotspots[0].HotspotId == (int)RadiusEditingState.MinorRadiusNegative)
                        {
                            bSel = true;
                        }
                    }
                }
            }
            
            return bSel;
        }

        /// <summary>
        /// Redraws in the selected-hotspot colour every hotspot whose id is in the current
        /// selection, using the same handle positions as the hit tests.
        /// </summary>
        public override void DrawMultipleSelectedHotspots(IShapeDraw graphics)
        {
            int colorIndex = this.IActionReceiver.Environment.EditingSelectedHotspotColor;
            float halfHotspotsSize = this.IActionReceiver.DistanceToReal(
                this.IActionReceiver.Environment.HotspotPixelSize);
            float rotAngle = this._editingEllipse.RotationAngle;
            IxtadorPoint cent = this._editingEllipse.CenterPoint;
            float majorR = this._editingEllipse.MajorRadius;
            float minorR = this._editingEllipse.MinorRadius * majorR;

            IxtadorPoint majorAxisHandle = new IxtadorPoint(
                (float)(cent.X + majorR * Math.Cos(rotAngle)),
                (float)(cent.Y + majorR * Math.Sin(rotAngle)));
            IxtadorPoint minorAxisHandle = new IxtadorPoint(
                (float)(cent.X - minorR * Math.Sin(rotAngle)),
                (float)(cent.Y + minorR * Math.Cos(rotAngle)));
            IxtadorPoint middleMajorAxisHandle = new IxtadorPoint(
                (float)(cent.X - majorR * Math.Cos(rotAngle)),
                (float)(cent.Y - majorR * Math.Sin(rotAngle)));
            IxtadorPoint middleMinorAxisHandle = new IxtadorPoint(
                (float)(cent.X + minorR * Math.Sin(rotAngle)),
                (float)(cent.Y - minorR * Math.Cos(rotAngle)));

            // ORs the selected ids into one mask. Example: centre (32) and major (1) selected give
            // 33, and both the centre and major hotspots are then drawn.
            RadiusEditingState multipleState =
                RadiusEditingState.Idle;
            for (int i = 0; i < this.SelectedHotspots.Count; i++)
            {
                multipleState |=
                    (RadiusEditingState)Convert.ToInt32(
                    this.SelectedHotspots[i]);
            }
            if (((int)multipleState & (int)RadiusEditingState.Selected) > 0)
            {
                graphics.DrawHotspot(cent,
                    halfHotspotsSize, colorIndex);
            }
            if (((int)multipleState &
                (int)RadiusEditingState.MajorRadiusPositive) > 0)
            {
                graphics.DrawHotspot(majorAxisHandle,
                    halfHotspotsSize, colorIndex);
            }
            if (((int)multipleState &
                (int)RadiusEditingState.MinorRadiusPositive) > 0)
            {
                graphics.DrawHotspot(minorAxisHandle,
                    halfHotspotsSize, colorIndex);
            }
            if (((int)multipleState &
                (int)RadiusEditingState.MajorRadiusNegative) > 0)
            {
                graphics.DrawHotspot(middleMajorAxisHandle,
                    halfHotspotsSize, colorIndex);
            }
            if (((int)multipleState &
                (int)RadiusEditingState.MinorRadiusNegative) > 0)
            {
                graphics.DrawHotspot(middleMinorAxisHandle,
                    halfHotspotsSize, colorIndex);
            }
        }

        /// <summary>
        /// Previews dragging the selected hotspots by (dx, dy) without changing the ellipse. The
        /// arc is drawn with the centre or one radius adjusted the same way EditingRadiusPoint
        /// would do it, and the five hotspots are drawn at their current, unmoved positions.
        /// </summary>
        public override void DrawMultipleEditing(IShapeDraw graphics, float dx,
            float dy)
        {
            int colorIndex = this.IActionReceiver.Environment.EditableHotspotColor;
            float halfHotspotsSize = this.IActionReceiver.DistanceToReal(
                this.IActionReceiver.Environment.HotspotPixelSize);
            float rotAngle = this._editingEllipse.RotationAngle;
            IxtadorPoint cent = this._editingEllipse.CenterPoint;
            float majorR = this._editingEllipse.MajorRadius;
            // Absolute minor length. A major-only preview keeps it fixed, so passing minorR /
            // majorR below keeps the minor axis unchanged, matching EditingRadiusPoint.
            float minorR = this._editingEllipse.MinorRadius * majorR;
            float startAng = this._editingEllipse.StartAngle;
            float endAng = this._editingEllipse.EndAngle;
            IxtadorPoint majorAxisHandle, minorAxisHandle,
                middleMajorAxisHandle, middleMinorAxisHandle;
            
            float centX = cent.X;
            float centY = cent.Y;
            majorAxisHandle = new IxtadorPoint(
                (float)(cent.X + majorR * Math.Cos(rotAngle)),
                (float)(cent.Y + majorR * Math.Sin(rotAngle)));
            minorAxisHandle = new IxtadorPoint(
                (float)(cent.X - minorR * Math.Sin(rotAngle)),
                (float)(cent.Y + minorR * Math.Cos(rotAngle)));
            middleMajorAxisHandle = new IxtadorPoint(
                (float)(cent.X - majorR * Math.Cos(rotAngle)),
                (float)(cent.Y - majorR * Math.Sin(rotAngle)));
            middleMinorAxisHandle = new IxtadorPoint(
                (float)(cent.X + minorR * Math.Sin(rotAngle)),
                (float)(cent.Y - minorR * Math.Cos(rotAngle)));

            RadiusEditingState multipleState =
                RadiusEditingState.Idle;
            for (int i = 0; i < this.SelectedHotspots.Count; i++)
            {
                multipleState |=
                    (RadiusEditingState)Convert.ToInt32(
                    this.SelectedHotspots[i]);
            }
            // No selection: the unchanged arc and all five hotspots are drawn, and the method
            // returns.
            if (multipleState == (int)RadiusEditingState.Idle)
            {
                graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
                graphics.DrawEllipticalArc(centX, centY, majorR, minorR / majorR,
                    rotAngle, startAng, endAng - startAng);

                graphics.DrawHotspot(cent,
                    halfHotspotsSize, colorIndex);
                graphics.DrawHotspot(majorAxisHandle,
                    halfHotspotsSize, colorIndex);
                graphics.DrawHotspot(minorAxisHandle,
                    halfHotspotsSize, colorIndex);
                graphics.DrawHotspot(middleMajorAxisHandle,
                    halfHotspotsSize, colorIndex);
                graphics.DrawHotspot(middleMinorAxisHandle,
                    halfHotspotsSize, colorIndex);
                return;
            }
            
            IxtadorPoint tempPoint = new IxtadorPoint();
            IxtadorPoint tempPoint1 = new IxtadorPoint();
            // Equality checks, so only a single-hotspot selection changes the preview. A combined
            // mask matches no branch, and the arc is drawn unchanged.
            if (multipleState == RadiusEditingState.Selected)
            {
                centX += dx;
                centY += dy;
            }
            else if (multipleState == RadiusEditingState.MajorRadiusPositive)
            {
                tempPoint.Set(
                    majorAxisHandle.X + dx, majorAxisHandle.Y + dy);
                tempPoint1 = IxtadorMath.ProjectOnAxis(cent, rotAngle, tempPoint);
                // Projects the dragged handle onto the major axis and uses its distance from the
                // centre as the preview major radius.
                majorR = Convert.ToSingle(
                    this._editingEllipse.CenterPoint.Distance(tempPoint1));
            }
            else if (multipleState == RadiusEditingState.MinorRadiusPositive)
            {
                tempPoint.Set(
                    minorAxisHandle.X + dx, minorAxisHandle.Y + dy);
                tempPoint1 = IxtadorMath.ProjectOnAxis(cent,
                    (float)Math.PI * 0.5f + rotAngle, tempPoint);
                // Here minorR becomes an absolute length, and the ratio passed below is taken
                // against the unchanged majorR.
                minorR = Convert.ToSingle(
                    this._editingEllipse.CenterPoint.Distance(tempPoint1));
            }
            else if (multipleState == RadiusEditingState.MajorRadiusNegative)
            {
                tempPoint.Set(
                    middleMajorAxisHandle.X + dx, middleMajorAxisHandle.Y + dy);
                tempPoint1 = IxtadorMath.ProjectOnAxis(cent, (float)Math.PI + rotAngle,
                    tempPoint);
                majorR = Convert.ToSingle(
                    this._editingEllipse.CenterPoint.Distance(tempPoint1));
            }
            else if (multipleState == RadiusEditingState.MinorRadiusNegative)
            {
                tempPoint.Set(
                    middleMinorAxisHandle.X + dx, middleMinorAxisHandle.Y + dy);
                tempPoint1 = IxtadorMath.ProjectOnAxis(cent,
                    (float)Math.PI * 1.5f + rotAngle, tempPoint);
                minorR = Convert.ToSingle(
                    this._editingEllipse.CenterPoint.Distance(tempPoint1));
            }
            graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
            // The arc is drawn with the ratio and the sweep EndAngle - StartAngle. The hotspots
            // keep their pre-drag positions, even when the centre moves in the preview.
            graphics.DrawEllipticalArc(centX, centY, majorR, minorR / majorR,
                rotAngle, startAng, endAng - startAng);

            graphics.DrawHotspot(cent,
                halfHotspotsSize, colorIndex);
            graphics.DrawHotspot(majorAxisHandle,
                halfHotspotsSize, colorIndex);
            graphics.DrawHotspot(minorAxisHandle,
                halfHotspotsSize, colorIndex);
            graphics.DrawHotspot(middleMajorAxisHandle,
                halfHotspotsSize, colorIndex);
            graphics.DrawHotspot(middleMinorAxisHandle,
                halfHotspotsSize, colorIndex);
        }

        /// <summary>
        /// True when the distance from (x, y) to the ellipse is at most half the selection pixel
        /// distance, converted to drawing units. Example: a selection distance of 8 pixels gives a
        /// 4-pixel band on each side of the outline.
        /// </summary>
        public override bool OnShape(float x, float y)
        {
            if (this._editingEllipse.ShortestDistanceFromPoint(new IxtadorPoint(x, y)) <=
                this.IActionReceiver.DistanceToReal(
                    this.IActionReceiver.Environment.SelectionPixelDistance / 2f))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True if (x, y) hits any of the five hotspots. Each is checked, with no early exit.
        /// </summary>
        public override bool OnHotspots(float x, float y)
        {
            bool onHotspots = false;
            float rotAngle = this._editingEllipse.RotationAngle;
            IxtadorPoint cent = this._editingEllipse.CenterPoint;
            float majorR = this._editingEllipse.MajorRadius;
            float minorR = this._editingEllipse.MinorRadius * majorR;

            IxtadorPoint majorAxisHandle = new IxtadorPoint(
                (float)(cent.X + majorR * Math.Cos(rotAngle)),
                (float)(cent.Y + majorR * Math.Sin(rotAngle)));
            IxtadorPoint minorAxisHandle = new IxtadorPoint(
                (float)(cent.X - minorR * Math.Sin(rotAngle)),
                (float)(cent.Y + minorR * Math.Cos(rotAngle)));
            IxtadorPoint middleMajorAxisHandle = new IxtadorPoint(
                (float)(cent.X - majorR * Math.Cos(rotAngle)),
                (float)(cent.Y - majorR * Math.Sin(rotAngle)));
            IxtadorPoint middleMinorAxisHandle = new IxtadorPoint(
                (float)(cent.X + minorR * Math.Sin(rotAngle)),
                (float)(cent.Y - minorR * Math.Cos(rotAngle)));
            
            if (this.OnHotspot(x, y, majorAxisHandle))
            {
                onHotspots = true;
            }
            
            if (this.OnHotspot(x, y, minorAxisHandle))
            {
                onHotspots = true;
            }
            
            if (this.OnHotspot(x, y, middleMajorAxisHandle))
            {
                onHotspots = true;
            }
            
            if (this.OnHotspot(x, y, middleMinorAxisHandle))
            {
                onHotspots = true;
            }
            
            if (this.OnHotspot(x, y, cent))
            {
                onHotspots = true;
            }

            return onHotspots;
        }

        /// <summary>
        /// Moves the whole ellipse by (dx, dy) and adds one property-changed command to the
        /// caller's list. If the shape is not editable, nothing is moved or added.
        /// </summary>
        public override void MoveShape(float dx, float dy,
            IList<ICommand> undoCommands)
        {
            if (this.IsShapeEditable(this._editingEllipse))
            {
                IxtadorShape oldShape = this._editingEllipse.Clone();
                this._editingEllipse.Move(dx, dy);
                ICommand command = this.CreateShapePropertyChangedCmd(
                    oldShape, this._editingEllipse);
                undoCommands.Add(command);
            }
        }
        
        /// <summary>
        /// Previews a whole-shape move by drawing the arc with its centre offset by (dx, dy); the
        /// ellipse itself is not changed.
        /// </summary>
        public override void DrawMovingShapes(IShapeDraw graphics, float dx,
            float dy)
        {
            if (this.IsShapeEditable(this._editingEllipse))
            {
                graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);

                graphics.DrawEllipticalArc(this._editingEllipse.CenterPoint.X + dx,
                    this._editingEllipse.CenterPoint.Y + dy,
                    this._editingEllipse.MajorRadius,
                    this._editingEllipse.MinorRadius,
                    this._editingEllipse.RotationAngle,
                    this._editingEllipse.StartAngle,
                    this._editingEllipse.EndAngle);
            }
        }

        /// <summary>
        /// Rotation is always about the ellipse centre, because RotationRefPoint returns a clone of
        /// it. From the Moved state the next left click starts a new edit as from Idle.
        /// </summary>
        protected override void RotationCompleted(float rotationAngle)
        {
            // Moved lets Draw show the plain shape again and lets the next left click start a new
            // edit.
            this._radiumEditingState = RadiusEditingState.Moved;
            ActionToken actionToken = this.IActionReceiver.UndoRedoStack.IssueNewToken(
                this.IActionReceiver.CanvasId,
                Strings.Modify_Draw_Rotation_Command);
            // Clone taken before Rotate so the command can restore the old orientation.
            IxtadorShape oldShape = this._editingEllipse.Clone();
            // Rotates in place about RotationRefPoint, the ellipse centre.
            this._editingEllipse.Rotate(rotationAngle,
                this.RotationRefPoint);
            this.IActionReceiver.InvalidateView(
                InvalidateViewLevels.ShapeLayers);
            
            this._editingEllipse.InvalidateShape();
            this.IActionReceiver.ShapePropertyChanged(this._editingEllipse);
            
            ICommand cmd = this.CreateShapePropertyChangedCmd(
                oldShape, this._editingEllipse);
            
            actionToken.AddCommand(cmd);
            
            this.IActionReceiver.UndoRedoStack.ReturnToken(actionToken);
        }

        /// <summary>
        /// Previews a rotation by rotationAngle about rotationRefPoint without changing the
        /// ellipse. The centre is rotated about the reference point, and the angle is added to the
        /// ellipse's own rotation.
        /// </summary>
        public override void DrawRotation(IShapeDraw graphics,
            float rotationAngle, IxtadorPoint rotationRefPoint)
        {
            int colorIndex =
                this.IActionReceiver.Environment.EditingShapeColor;

            // Angles are in radians, as Math.Cos and Math.Sin require.
            float cosAngle = (float)Math.Cos(rotationAngle);
            float sinAngle = (float)Math.Sin(rotationAngle);
            // Standard rotation of the centre about the reference point. Example: centre (10,0),
            // reference (0,0) and angle π/2 give newX = 0 and newY = 10, so the preview centre is
            // (0,10).
            float newX = this._editingEllipse.CenterPoint.X * cosAngle -
                this._editingEllipse.CenterPoint.Y * sinAngle +
                rotationRefPoint.X * (1 - cosAngle) +
                rotationRefPoint.Y * sinAngle;
            float newY = this._editingEllipse.CenterPoint.Y * cosAngle +
                this._editingEllipse.CenterPoint.X * sinAngle +
                rotationRefPoint.Y * (1 - cosAngle) -
                rotationRefPoint.X * sinAngle;
            graphics.SetDrawingColor(colorIndex);
            // The preview arc uses the rotated centre and the combined rotation angle.
            graphics.DrawEllipticalArc(newX, newY, this._editingEllipse.MajorRadius,
                this._editingEllipse.MinorRadius,
                this._editingEllipse.RotationAngle + rotationAngle,
                this._editingEllipse.StartAngle, this._editingEllipse.EndAngle);
        }

        /// <summary>
        /// Rotates the ellipse about the caller's reference point, which need not be the centre,
        /// and adds one property-changed command to the list. This happens only when the shape is
        /// editable and ShapeRotatable is true.
        /// </summary>
        public override void RotateShape(float rotationAngle,
            IxtadorPoint rotationRefPoint, IList<ICommand> undoCommands)
        {
            if (this.IsShapeEditable(this._editingEllipse))
            {
                if (this.ShapeRotatable)
                {
                    // Snapshot before the rotation, paired with the mutated ellipse in the
                    // command.
                    IxtadorShape oldGeoShape = this._editingEllipse.Clone();
                    this._editingEllipse.Rotate(rotationAngle,
                        rotationRefPoint);
                    ICommand command = this.CreateShapePropertyChangedCmd(
                        oldGeoShape, this._editingEllipse);
                    undoCommands.Add(command);
                }
            }
        }
        
        /// <summary>
        /// 在图层画布上绘制编辑中的椭圆对象
        /// </summary>
        /// <param name="graphics">图层画布</param>
        public override void Draw(IShapeDraw graphics)
        {
            // Renders the edit layer according to _radiumEditingState. Idle and Moved show the
            // plain shape with every hotspot, the rotation hotspots, the boundary and the
            // direction arrow. MovingShape shows only the active rotation hotspots. Radius states
            // highlight the dragged handle and preview the live length. Rotating and Selected
            // preview the arc moved by the mouse offset.
            int colorIndex = this.IActionReceiver.Environment.EditableHotspotColor;
            int highlightColor = this.IActionReceiver.Environment.EditingSelectedHotspotColor;
            float halfHotspotsSize = this.IActionReceiver.DistanceToReal(
                this.IActionReceiver.Environment.HotspotPixelSize);
            float rotAngle = this._editingEllipse.RotationAngle;
            IxtadorPoint cent = this._editingEllipse.CenterPoint;
            float majorR = this._editingEllipse.MajorRadius;
            // Absolute minor length. Radius states replace either majorR or minorR with the live
            // length, and the ratio is recomputed at the final draw.
            float minorR = this._editingEllipse.MinorRadius * majorR;
            IxtadorPoint majorAxisHandle, minorAxisHandle,
                middleMajorAxisHandle, middleMinorAxisHandle;
            
            float centX = cent.X;
            float centY = cent.Y;
            majorAxisHandle = new IxtadorPoint(
                (float)(cent.X + majorR * Math.Cos(rotAngle)),
                (float)(cent.Y + majorR * Math.Sin(rotAngle)));
            minorAxisHandle = new IxtadorPoint(
                (float)(cent.X - minorR * Math.Sin(rotAngle)),
                (float)(cent.Y + minorR * Math.Cos(rotAngle)));
            middleMajorAxisHandle = new IxtadorPoint(
                (float)(cent.X - majorR * Math.Cos(rotAngle)),
                (float)(cent.Y - majorR * Math.Sin(rotAngle)));
            middleMinorAxisHandle = new IxtadorPoint(
                (float)(cent.X + minorR * Math.Sin(rotAngle)),
                (float)(cent.Y - minorR * Math.Cos(rotAngle)));
            
            // Resting display. The receiver draws the shape itself, and the hotspots are drawn in
            // the editable colour.
            if (this._radiumEditingState == RadiusEditingState.Idle ||
                this._radiumEditingState == RadiusEditingState.Moved)
            {
                graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
                graphics.DrawShapes(
                    this._editingEllipse);

                graphics.DrawHotspot(majorAxisHandle,
                    halfHotspotsSize, colorIndex);
                graphics.DrawHotspot(minorAxisHandle,
                    halfHotspotsSize, colorIndex);
                graphics.DrawHotspot(middleMajorAxisHandle,
                    halfHotspotsSize, colorIndex);
                graphics.DrawHotspot(middleMinorAxisHandle,
                    halfHotspotsSize, colorIndex);
                graphics.DrawHotspot(cent,
                    halfHotspotsSize, colorIndex);

                // false and true here appear to select the inactive and active look of the
                // rotation hotspots, whose drawing is in the base class.
                this.DrawRotationSupportedHotspots(graphics, false);
                this.DrawEditingShapeBoundary(graphics,
                    this._editingEllipse);
                this.DrawDirectionArrow(graphics);
                return;
            }

            // During a CanRotate drag only the rotation hotspots are drawn; the rotating preview
            // comes from DrawRotation.
            if (this._radiumEditingState == RadiusEditingState.MovingShape)
            {
                this.DrawRotationSupportedHotspots(graphics, true);
                return;
            }
            
            // The dragged handle is drawn in the highlight colour and the others in the editable
            // colour.
            if (this._radiumEditingState == RadiusEditingState.MajorRadiusPositive)
            {
                graphics.DrawHotspot(majorAxisHandle,
                    halfHotspotsSize, highlightColor);
                graphics.DrawHotspot(minorAxisHandle,
                    halfHotspotsSize, colorIndex);
                graphics.DrawHotspot(middleMajorAxisHandle,
                    halfHotspotsSize, colorIndex);
                graphics.DrawHotspot(middleMinorAxisHandle,
                    halfHotspotsSize, colorIndex);
                graphics.DrawHotspot(cent,
                    halfHotspotsSize, colorIndex);

                // Live major length from the child action. Because minorR stays absolute, the
                // preview keeps the minor length, as the commit in
                // LengthGettingAction_AfterActionRun does. This relies on _lengthGettingAction
                // having been set by MouseDown for this state.
                majorR = Convert.ToSingle(this._lengthGettingAction.Length);
            }
            else if (this._radiumEditingState ==
                RadiusEditingState.MinorRadiusPositive)
            {
                graphics.DrawHotspot(majorAxisHandle,
                    halfHotspotsSize, colorIndex);
                graphics.DrawHotspot(minorAxisHandle,
                    halfHotspotsSize, highlightColor);
                graphics.DrawHotspot(middleMajorAxisHandle,
                    halfHotspotsSize, colorIndex);
                graphics.DrawHotspot(middleMinorAxisHandle,
                    halfHotspotsSize, colorIndex);
                graphics.DrawHotspot(cent,
                    halfHotspotsSize, colorIndex);

                // Live minor length; the ratio passed at the end is this length over the unchanged
                // major radius.
                minorR = Convert.ToSingle(this._lengthGettingAction.Length);
            }
            else if (this._radiumEditingState ==
                RadiusEditingState.MajorRadiusNegative)
            {
                graphics.DrawHotspot(majorAxisHandle,
                    halfHotspotsSize, colorIndex);
                graphics.DrawHotspot(minorAxisHandle,
                    halfHotspotsSize, colorIndex);
                graphics.DrawHotspot(middleMajorAxisHandle,
                    halfHotspotsSize, highlightColor);
                graphics.DrawHotspot(middleMinorAxisHandle,
                    halfHotspotsSize, colorIndex);
                graphics.DrawHotspot(cent,
                    halfHotspotsSize, colorIndex);

                majorR = Convert.ToSingle(this._lengthGettingAction.Length);
            }
            else if (this._radiumEditingState ==
                RadiusEditingState.MinorRadiusNegative)
            {
                graphics.DrawHotspot(majorAxisHandle,
                    halfHotspotsSize, colorIndex);
                graphics.DrawHotspot(minorAxisHandle,
                    halfHotspotsSize, colorIndex);
                graphics.DrawHotspot(middleMajorAxisHandle,
                    halfHotspotsSize, colorIndex);
                graphics.DrawHotspot(middleMinorAxisHandle,
                    halfHotspotsSize, highlightColor);
                graphics.DrawHotspot(cent,
                    halfHotspotsSize, colorIndex);

                minorR = Convert.ToSingle(this._lengthGettingAction.Length);
            }
            else if (this._radiumEditingState ==
                RadiusEditingState.Rotating ||
                this._radiumEditingState ==
                RadiusEditingState.Selected)
            {
                // Offset from the press to the latest MouseMove position. Both points are set in
                // MouseDown when these states are entered.
                float dx = this._shapeMovingTempPoint.X - this._shapeMovingStartPoint.X;
                float dy = this._shapeMovingTempPoint.Y - this._shapeMovingStartPoint.Y;
                centX += dx;
                centY += dy;
            }
            
            // Shared final draw for the radius, Rotating and Selected states, using the adjusted
            // centre and lengths.
            graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
            graphics.DrawEllipticalArc(centX, centY, majorR, minorR / majorR,
                rotAngle,
                this._editingEllipse.StartAngle,
                this._editingEllipse.EndAngle);
        }

        /// <summary>
        /// 当键盘键按下
        /// </summary>
        /// <param name="keyEventArgs">画布按键事件参数</param>
        public override void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            // A null argument throws ArgumentNullException.
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException(Strings.MouseEventArgs_IsNull);
            }
            
            // Escape abandons any edit in progress; every other key is passed to Nudge with the
            // ellipse.
            if (keyEventArgs.KeyCode == System.Windows.Forms.Keys.Escape)
            {
                // Escape in the Idle state does nothing and leaves the event unhandled.
                if (this._radiumEditingState != RadiusEditingState.Idle)
                {
                    // Only the radius states have a live length-getting action, so only they
                    // terminate it.
                    if (this._radiumEditingState ==
                        RadiusEditingState.MajorRadiusPositive ||
                        this._radiumEditingState ==
                        RadiusEditingState.MinorRadiusPositive ||
                        this._radiumEditingState ==
                        RadiusEditingState.MajorRadiusNegative ||
                        this._radiumEditingState ==
                        RadiusEditingState.MinorRadiusNegative)
                    {
                        // 取消长度定制任务
                        this._lengthGettingAction.Terminate();
                    }

                    // 设置编辑状态为空闲
                    this._radiumEditingState = RadiusEditingState.Idle;
                    
                    // 设置清除该事件
                    keyEventArgs.Handled = true;
                    
                    // 恢复左箭头光标
                    this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                    // Reports completion to listeners of this action with the pair (true, true);
                    // Terminate reports (true, false).
                    this.PerformActionCompleted(
                        new ActionResultEventArgs(true, true));
                }
            }
            else
            {
                // Any other key is passed to Nudge, which receives the ellipse.
                this.Nudge(keyEventArgs, this._editingEllipse);
            }
        }

        /// <summary>
        /// 当键盘键释放
        /// </summary>
        /// <param name="keyEventArgs">画布按键事件参数</param>
        public override void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// 当鼠标键被按下
        /// </summary>
        /// <param name="mouseEventArgs">画布鼠标事件参数</param>
        public override void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            // A null argument throws ArgumentNullException.
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(Strings.mouseEventArgs_IsNull);
            }

            // A new edit can start only with the left button, visible hotspots and the Idle or
            // Moved state. Any other click while Moved only returns to Idle.
            if (this.IsShapeEditable(this._editingEllipse) &&
                mouseEventArgs.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // A left press while an edit is already in progress changes nothing but is marked
                // handled below.
                if (this._radiumEditingState == RadiusEditingState.Idle ||
                    this._radiumEditingState == RadiusEditingState.Moved)
                {
                    // Handle positions are recomputed from the current ellipse, so hit tests
                    // follow the latest committed shape.
                    float rotAngle = this._editingEllipse.RotationAngle;
                    IxtadorPoint cent = this._editingEllipse.CenterPoint;
                    float majorR = this._editingEllipse.MajorRadius;
                    float minorR = this._editingEllipse.MinorRadius * majorR;

                    IxtadorPoint majorAxisHandle = new IxtadorPoint(
                        (float)(cent.X + majorR * Math.Cos(rotAngle)),
                        (float)(cent.Y + majorR * Math.Sin(rotAngle)));
                    IxtadorPoint minorAxisHandle = new IxtadorPoint(
                        (float)(cent.X - minorR * Math.Sin(rotAngle)),
                        (float)(cent.Y + minorR * Math.Cos(rotAngle)));
                    IxtadorPoint middleMajorAxisHandle = new IxtadorPoint(
                        (float)(cent.X - majorR * Math.Cos(rotAngle)),
                        (float)(cent.Y - majorR * Math.Sin(rotAngle)));
                    IxtadorPoint middleMinorAxisHandle = new IxtadorPoint(
                        (float)(cent.X + minorR * Math.Sin(rotAngle)),
                        (float)(cent.Y - minorR * Math.Cos(rotAngle)));

                    // Rotation takes priority over every hotspot. After it come major, minor,
                    // opposite major, opposite minor, the centre and finally the outline.
                    if (this.CanRotate(mouseEventArgs))
                    {
                        this._radiumEditingState = RadiusEditingState.MovingShape;
                    }
                    else if (this.OnHotspot(mouseEventArgs.X,
                        mouseEventArgs.Y, majorAxisHandle))
                    {
                        // The cursor is moved onto the handle so the length prompt starts from the
                        // handle's current position.
                        this.IActionReceiver.SetCursorPosition(
                            majorAxisHandle.X, majorAxisHandle.Y);
                        this._radiumEditingState =
                            RadiusEditingState.MajorRadiusPositive;

                        // A new child is created for each edit. It is subscribed and pushed before
                        // Initialize, which receives the centre and the handle's direction.
                        this._lengthGettingAction = this.IActionReceiver.
                            CreateLengthGettingAction();
                        this._lengthGettingAction.ActionCompleted += 
                            new EventHandler<ActionResultEventArgs>(
                            this.LengthGettingAction_AfterActionRun);
                        this.IActionReceiver.PushAction(
                            this._lengthGettingAction);
                        
                        // Direction rotAngle points from the centre to the major handle. The minor
                        // handles use +π/2 and +3π/2, and the opposite major handle uses +π.
                        this._lengthGettingAction.Initialize(this.IActionReceiver,
                            cent, rotAngle, true);
                    }
                    else if (this.OnHotspot(mouseEventArgs.X,
                        mouseEventArgs.Y, minorAxisHandle))
                    {
                        this.IActionReceiver.SetCursorPosition(
                            minorAxisHandle.X, minorAxisHandle.Y);
                        this._radiumEditingState =
                            RadiusEditingState.MinorRadiusPositive;

                        this._lengthGettingAction = this.IActionReceiver.
                            CreateLengthGettingAction();
                        this._lengthGettingAction.ActionCompleted += 
                            new EventHandler<ActionResultEventArgs>(
                            this.LengthGettingAction_AfterActionRun);
                        this.IActionReceiver.PushAction(
                            this._lengthGettingAction);
                        
                        this._lengthGettingAction.Initialize(this.IActionReceiver,
                            cent, rotAngle + (float)Math.PI / 2.0f, true);
                    }
                    else if (this.OnHotspot(mouseEventArgs.X,
                        mouseEventArgs.Y, middleMajorAxisHandle))
                    {
                        this.IActionReceiver.SetCursorPosition(
                            middleMajorAxisHandle.X, middleMajorAxisHandle.Y);
                        this._radiumEditingState =
                            RadiusEditingState.MajorRadiusNegative;

                        this._lengthGettingAction = this.IActionReceiver.
                            CreateLengthGettingAction();
                        this._lengthGettingAction.ActionCompleted += 
                            new EventHandler<ActionResultEventArgs>(
                            this.LengthGettingAction_AfterActionRun);
                        this.IActionReceiver.PushAction(
                            this._lengthGettingAction);
                        
                        this._lengthGettingAction.Initialize(this.IActionReceiver,
                            cent, rotAngle + (float)Math.PI, true);
                    }
                    else if (this.OnHotspot(mouseEventArgs.X,
                        mouseEventArgs.Y, middleMinorAxisHandle))
                    {
                        this.IActionReceiver.SetCursorPosition(
                            middleMinorAxisHandle.X, middleMinorAxisHandle.Y);
                        this._radiumEditingState =
                            RadiusEditingState.MinorRadiusNegative;

                        this._lengthGettingAction = this.IActionReceiver.
                            CreateLengthGettingAction();
                        this._lengthGettingAction.ActionCompleted += 
                            new EventHandler<ActionResultEventArgs>(
                            this.LengthGettingAction_AfterActionRun);
                        this.IActionReceiver.PushAction(
                            this._lengthGettingAction);
                        
                        this._lengthGettingAction.Initialize(this.IActionReceiver,
                            cent, rotAngle + (float)Math.PI * 1.5f, true);
                    }
                    else if (this.OnHotspot(mouseEventArgs.X,
                        mouseEventArgs.Y, cent))
                    {
                        // Centre press: a point-getting action is seeded with a clone of the
                        // centre, and its completion handler moves the ellipse.
                        this._radiumEditingState = RadiusEditingState.Selected;
                        this._pointGettingAction = this.IActionReceiver.CreatePointGettingAction();
                        this._pointGettingAction.ActionCompleted +=
                            new EventHandler<ActionResultEventArgs>(
                            this.PointGettingAction_AfterActionRun);
                        this.IActionReceiver.PushAction(this._pointGettingAction);
                        this._pointGettingAction.Initialize(this.IActionReceiver,
                            this._editingEllipse.CenterPoint.Clone());

                        // Start and current points begin equal, so the Selected preview in Draw
                        // starts with no offset.
                        this._shapeMovingStartPoint =
                            new IxtadorPoint(mouseEventArgs.X,
                            mouseEventArgs.Y);
                        this._shapeMovingTempPoint =
                            new IxtadorPoint(mouseEventArgs.X,
                            mouseEventArgs.Y);
                    }
                    else if ((Control.ModifierKeys & Keys.Shift) == 0)
                    {
                        // Without Shift, a press on the outline starts the drag that MouseUp
                        // commits as a move; a press elsewhere returns to Idle.
                        if (this.OnShape(mouseEventArgs.X,
                            mouseEventArgs.Y))
                        {
                            this._radiumEditingState = RadiusEditingState.Rotating;

                            this._shapeMovingStartPoint =
                                new IxtadorPoint(
                                mouseEventArgs.X,
                                mouseEventArgs.Y);
                            this._shapeMovingTempPoint =
                                new IxtadorPoint(
                                mouseEventArgs.X,
                                mouseEventArgs.Y);
                        }
                        else
                        {
                            this._radiumEditingState = RadiusEditingState.Idle;
                        }
                    }
                    else
                    {
                        // With Shift held, and no hotspot or rotation hit, the state goes to Idle.
                        this._radiumEditingState = RadiusEditingState.Idle;
                    }
                }

                // The press is claimed only when an edit started, so a miss reaches other handlers
                // as unhandled.
                mouseEventArgs.Handled =
                    this._radiumEditingState != RadiusEditingState.Idle;
            }
            else if (this._radiumEditingState == RadiusEditingState.Moved)
            {
                // A click other than a left click on an editable shape leaves the Moved state for
                // Idle and is marked handled.
                this._radiumEditingState = RadiusEditingState.Idle;
                mouseEventArgs.Handled = true;
            }
            
            // The base handler runs after every path, including the handled ones.
            base.MouseDown(mouseEventArgs);
        }

        /// <summary>
        /// 鼠标指针移动
        /// </summary>
        /// <param name="mouseEventArgs">画布鼠标事件参数</param>
        public override void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            // A null argument throws ArgumentNullException.
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(Strings.mouseEventArgs_IsNull);
            }

            // During an outline drag or a centre move, the latest mouse position is recorded for
            // the preview offset in Draw.
            if (this._radiumEditingState == RadiusEditingState.Rotating ||
                this._radiumEditingState == RadiusEditingState.Selected)
            {
                this._shapeMovingTempPoint.Set(
                    mouseEventArgs.X, mouseEventArgs.Y);
            }

            // Because && binds tighter than ||, the moving cursor appears either when editing is
            // allowed and the pointer is on the outline but off every hotspot, or during an
            // outline drag in any case.
            if (this.IActionReceiver.Environment.AllowEditing &&
                (this.OnShape(mouseEventArgs.X, mouseEventArgs.Y) &&
                !this.OnHotspots(mouseEventArgs.X,
                mouseEventArgs.Y))
                || this._radiumEditingState == RadiusEditingState.Rotating)
            {
                this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Moving);
            }
            else
            {
                this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            }
            
            // Every move is claimed, and only the action layers are redrawn, so the preview
            // follows the mouse without redrawing the shapes.
            mouseEventArgs.Handled = true;
            this.IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
        }
        
        /// <summary>
        /// 当鼠标键被释放
        /// </summary>
        /// <param name="mouseEventArgs">画布鼠标事件参数</param>
        public override void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            // A null argument throws ArgumentException.
            if (mouseEventArgs == null)
            {
                throw new ArgumentException(Strings.mouseEventArgs_IsNull);
            }
            
            // Only an outline drag ends here. The centre and radius edits finish through their
            // child actions.
            if (this._radiumEditingState == RadiusEditingState.Rotating)
            {
                // The state is reset before any commit, so a zero-length drag also ends the drag.
                this._radiumEditingState = RadiusEditingState.Idle;
                
                // Offset from the press position to the release position.
                float dx = mouseEventArgs.X -
                    this._shapeMovingStartPoint.X;
                float dy = mouseEventArgs.Y -
                    this._shapeMovingStartPoint.Y;

                // A click without movement adds no undo entry.
                if (dx != 0 || dy != 0)
                {
                    // Snapshot before Move, paired with the moved ellipse in one undo token.
                    IxtadorShape oldShape = this._editingEllipse.Clone();

                    ActionToken actionToken =
                        this.IActionReceiver.UndoRedoStack.IssueNewToken(
                        this.IActionReceiver.CanvasId,
                        Strings.Modify_Draw_Move_Command);

                    // Moves the whole ellipse by the drag offset in place.
                    this.EditingEllipse.Move(dx, dy);

                    this.IActionReceiver.InvalidateView(
                        InvalidateViewLevels.ShapeLayers);
                    
                    this._editingEllipse.InvalidateShape();
                    this.IActionReceiver.ShapePropertyChanged(this._editingEllipse);
                    
                    ICommand editCmd = this.CreateShapePropertyChangedCmd(
                        oldShape, this._editingEllipse);
                    
                    actionToken.AddCommand(editCmd);
                    
                    this.IActionReceiver.UndoRedoStack.ReturnToken(actionToken);
                }
            }
        }
        
        /// <summary>
        /// 当鼠标滚轮滚动
        /// </summary>
        /// <param name="mouseEventArgs">画布鼠标事件参数</param>
        public override void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
            //无操作
        }
        
        /// <summary>
        /// 中断图形对象的编辑
        /// </summary>
        public override void Terminate()
        {
            // Same cleanup as Escape, but it runs in every state: a live length-getting action is
            // terminated, the state returns to Idle, and completion is reported with (true,
            // false).
            if (this._radiumEditingState ==
                RadiusEditingState.MajorRadiusPositive ||
                this._radiumEditingState ==
                RadiusEditingState.MinorRadiusPositive ||
                this._radiumEditingState ==
                RadiusEditingState.MajorRadiusNegative ||
                this._radiumEditingState ==
                RadiusEditingState.MinorRadiusNegative)
            {
                // Only the radius states hold a live length-getting action.
                this._lengthGettingAction.Terminate();
            }

            this._radiumEditingState = RadiusEditingState.Idle;

            // The selecting cursor is restored whichever state was active.
            this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            this.PerformActionCompleted(new ActionResultEventArgs(
                true, false));
        }
    }
    
}
