using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;

namespace Ixtador.Forms.Cad.Edit
{
    /// <summary>
    /// Edits the single IxtadorSimpleText held in the text field. Geometry is worked in document
    /// coordinates through the cached corners array. Every commit records a shape-property-changed
    /// command built from a clone taken before the change, so each undo entry pairs the old and new
    /// state of the text.
    /// </summary>
    public class SimpleTextEditingAction : ShapeEditingAction
    {
        /// <summary>
        /// Corner and edge members double as hotspot ids. AddHotspotsSelections and
        /// ToggleHotspotsSelections pass 0, 1, 2, 4, 8, 16, 32 and 64, and DrawMultipleEditing,
        /// DrawMultipleSelectedHotspots and MoveSelectedHotspots cast SelectedHotspots[0].Id back
        /// to this type. Renumbering a member without changing those calls breaks that round trip.
        /// </summary>
        private enum EditState : int
        {
            /// <summary>
            /// Corner numbers follow the order in which GetCorners fills its array: 0 is the local
            /// lower-left, 1 is (upper-right X, lower-left Y), 2 is the upper-right and 3 is
            /// (lower-left X, upper-right Y).
            /// </summary>
            Corner0 = 0,
            Corner1 = 1,
            Corner2 = 2,
            Corner3 = 4,
            /// <summary>
            /// Edge n is the midpoint of corners n and n+1, with 3 wrapping to 0. In local terms
            /// Edge0 lies on the baseline side, Edge1 on the right, Edge2 on the top and Edge3 on
            /// the left.
            /// </summary>
            Edge0 = 8,
            Edge1 = 16,
            Edge2 = 32,
            Edge3 = 64,
            Moving = 128,
            /// <summary>
            /// Completed is entered after a committed resize or rotation. Draw's default branch
            /// paints nothing in this state, and MouseDown's fallback branch returns it to Idle.
            /// </summary>
            Completed = 512,
            /// <summary>
            /// Idle is the only state in which MouseDown starts an operation and in which Draw
            /// paints the text with its outline and handles.
            /// </summary>
            Idle = 1024,
            Rotating = 1025,
        }

        /// <summary>
        /// The live shape. ResizeBy*, MoveShape, MouseUp and the rotation methods write to it
        /// directly, and its clones before and after an edit are what the undo commands hold.
        /// </summary>
        private IxtadorSimpleText text;
        /// <summary>
        /// Scratch clone that the previews mutate and draw. It is re-cloned from text whenever an
        /// operation starts, so edits made by earlier previews never carry into a new drag.
        /// </summary>
        private IxtadorSimpleText previewText;
        /// <summary>
        /// Current EditState. Every handler switches on it to decide what a press, release, key or
        /// redraw means.
        /// </summary>
        private EditState state;
        /// <summary>
        /// Mouse position at the press and the latest position during a body drag.
        /// DrawMovingPreview offsets previewText by their difference, while MouseUp commits using
        /// the release point minus moveStartPoint.
        /// </summary>
        private IxtadorPoint moveStartPoint;
        private IxtadorPoint moveCurrentPoint;
        /// <summary>
        /// Text factors captured when a handle is picked. Every resize multiplies a ratio of new to
        /// old box size by these values, so they must equal the factors the corners array was built
        /// from. With a start factor of 2 and a box shrunk from 10 to 8 units, the new factor is
        /// 0.8 × 2 = 1.6.
        /// </summary>
        private float startWidthFactor = 1F;
        private float startHeightFactor = 1F;
        /// <summary>
        /// Cached document-space corners from GetCorners, refreshed by Initialize, OnHotspots and
        /// MouseDown. Previews and resizes read this array instead of recomputing it, and the
        /// ResizeBy* methods overwrite its moved entries in place with CopyFrom.
        /// </summary>
        private IxtadorPoint[] corners;
        /// <summary>
        /// Point-getting action pushed while a handle drag is in progress; its Point is the live
        /// drag position. It is created only in StartHotspotEditing and OnPointResultArrived, which
        /// is why KeyDown and Terminate touch it only in corner and edge states.
        /// </summary>
        private PointGettingAction pointGetter;
        /// <summary>
        /// When set, edge handles are neither drawn nor hit-tested for editing, so only corner
        /// handles remain. Corner drags keep the aspect ratio either way, because they snap the
        /// dragged point to the diagonal.
        /// </summary>
        private bool keepAspectRatio;
        /// <summary>
        /// Position of the handle opposite the one picked, set at selection time. ResizeByCorner*
        /// refuse a point within PointTolerance of it, because dropping a corner on its opposite
        /// corner gives a zero ratio on both axes.
        /// </summary>
        private IxtadorPoint anchorPoint;
        private const float PointTolerance = 0.00001F;

        /// <summary>
        /// Angle last passed to DrawRotation. previewText keeps its rotation between calls, so each
        /// call applies only the difference from this value.
        /// </summary>
        private float lastRotationAngle;

        /// <summary>
        /// Leaves text unset. EditingText must be assigned before Initialize or any drawing,
        /// because GetCorners and the preview clone dereference it.
        /// </summary>
        public SimpleTextEditingAction(bool maintainTheAspectRatio)
        {
            keepAspectRatio = maintainTheAspectRatio;
        }

        /// <summary>
        /// Chains to the flag-only constructor, then assigns through EditingText so that
        /// previewText is cloned along with the assignment.
        /// </summary>
        public SimpleTextEditingAction(IxtadorSimpleText simpleText, bool maintainTheAspectRatio) : this(maintainTheAspectRatio)
        {
            EditingText = simpleText;
        }

        /// <summary>
        /// Setting the text also replaces previewText with a fresh clone of it. A null value throws
        /// on the Clone call, so the property cannot be cleared.
        /// </summary>
        public IxtadorSimpleText EditingText
        {
            get { return text; }
            set
            {
                this.text = value;
                this.previewText = (IxtadorSimpleText)this.text.Clone();
            }
        }

        /// <summary>
        /// Pivot that RotationCompleted applies: the text's BasePoint.
        /// </summary>
        protected override IxtadorPoint RotationRefPoint
        {
            get { return text.BasePoint.ClonePoint(); }
        }

        /// <summary>
        /// Pivot exposed to callers. It is built exactly as RotationRefPoint is, so the pivot
        /// reported and the pivot applied on completion are the same point.
        /// </summary>
        public override IxtadorPoint RotationPoint
        {
            get { return text.BasePoint.ClonePoint(); }
        }

        /// <summary>
        /// Constant true, so the ShapeRotatable check in RotateShape never blocks a rotation of
        /// this text.
        /// </summary>
        public override bool ShapeRotatable
        {
            get { return true; }
        }

        /// <summary>
        /// Draws the closed quadrilateral first, second, third, fourth and back to first. Draw uses
        /// it for the dashed outline in the Idle state.
        /// </summary>
        private static void DrawOutline(IShapeDraw shapeDraw, IxtadorPoint first, IxtadorPoint second, IxtadorPoint third, IxtadorPoint fourth)
        {
            shapeDraw.DrawLine(first, second);
            shapeDraw.DrawLine(second, third);
            shapeDraw.DrawLine(third, fourth);
            shapeDraw.DrawLine(fourth, first);
        }

        /// <summary>
        /// Draws the text as it would look if corner 0 were dragged to point while corner 2 stays
        /// fixed. It changes only previewText and never touches text or corners; ResizeByCorner0
        /// repeats the same steps for real. Nothing is drawn when corners is null.
        /// </summary>
        private void PreviewCorner0(IShapeDraw graphics, IxtadorPoint point)
        {
            if (this.corners != null)
            {
                // Clones keep the cached corners unchanged, because the frame offsets and
                // rotations below mutate these copies.
                IxtadorPoint p0 = this.corners[0].Clone();
                IxtadorPoint p1 = this.corners[1].Clone();
                IxtadorPoint p2 = this.corners[2].Clone();
                IxtadorPoint p3 = this.corners[3].Clone();
                Matrix matrix = new Matrix();
                // This chain maps text-local coordinates to the document. Scale by factor over
                // BaseSize, shift by the alignment offset (none: the simple text has no alignment), rotate (radians turned to degrees for
                // Matrix.Rotate), then move to Position. It must match GetCorners, or origin and
                // the corners drift apart.
                matrix.Scale(this.text.WidthFactor / IxtadorSimpleText.BaseSize, this.text.HeightFactor / IxtadorSimpleText.BaseSize, MatrixOrder.Append);
                matrix.Translate(0F, 0F, MatrixOrder.Append);
                matrix.Rotate(this.text.Angle * 180F / 3.1415927F, MatrixOrder.Append);
                matrix.Translate(this.text.Position.X, this.text.Position.Y, MatrixOrder.Append);
                // A new point mapped through the same matrix as the corners lands in the same
                // document frame. After it is scaled about the fixed corner, it becomes the
                // preview's Position.
                IxtadorPoint origin = new IxtadorPoint();
                origin.Transform(matrix);
                matrix.Dispose();
                IxtadorPoint target = point.Clone();
                float angle;
                // Uses the angle of the baseline p0 to p1. When that edge has zero length the text
                // has no width, so the side p1 to p2 is used instead, with a quarter turn (π/2)
                // taken off. For an unrotated text p1 to p2 points along +Y, giving π/2 − π/2 = 0.
                if (p1.X - p0.X == 0F && p1.Y - p0.Y == 0F)
                {
                    angle = (float)(Math.Atan2(p2.Y - p1.Y, p2.X - p1.X) - 1.5707963267948966);
                }
                else
                {
                    angle = (float)Math.Atan2(p1.Y - p0.Y, p1.X - p0.X);
                }
                // Moves into a frame with the dragged corner p0 at the origin and the baseline on
                // +X. There p1 is (w, 0) and p3 is (0, h); the fixed corner p2 stays in document
                // coordinates and would be (w, h).
                p1.Offset(-p0.X, -p0.Y);
                p1.Rotate(-angle);
                p3.Offset(-p0.X, -p0.Y);
                p3.Rotate(-angle);
                target.Offset(-p0.X, -p0.Y);
                target.Rotate(-angle);
                origin.Offset(-p0.X, -p0.Y);
                origin.Rotate(-angle);
                // Snaps the drag onto the diagonal through the fixed corner, so the aspect ratio
                // holds. The test compares the box slope h/w with the slope from target to (w, h);
                // it adjusts Y when the box is steeper, otherwise X. With w = 10, h = 5 and target
                // (2, 1), both slopes are 0.5, so the else branch keeps X = −10/5·(5−1)+10 = 2.
                if (Math.Abs(p3.Y / p1.X) > Math.Abs((p3.Y - target.Y) / (p1.X - target.X)))
                {
                    target.Y = -p3.Y / p1.X * (p1.X - target.X) + p3.Y;
                }
                else
                {
                    target.X = -p1.X / p3.Y * (p3.Y - target.Y) + p1.X;
                }
                // Each factor is new size over old size times the starting factor. Continuing the
                // example, (10−2)/10 = 0.8 for width and (5−1)/5 = 0.8 for height, so both factors
                // shrink by a fifth.
                this.previewText.WidthFactor = (p1.X - target.X) / p1.X * this.startWidthFactor;
                this.previewText.HeightFactor = (p3.Y - target.Y) / p3.Y * this.startHeightFactor;
                // The two neighbours of the dragged corner move along one axis each: p1 takes the
                // new baseline Y and p3 the new left X. This keeps the box rectangular.
                p1.Y += target.Y;
                p3.X += target.X;
                // Scales the reference point about the fixed corner by the same ratios. After the
                // two lines above, the denominators reduce to −w and −h, so origin.X = w + (ox −
                // w)(w − tx)/w. A reference point at the dragged corner (ox = 0) lands on 2,
                // following the corner.
                origin.X = (origin.X - p1.X) * (p3.X - p1.X) / (p3.X - target.X - p1.X) + p1.X;
                origin.Y = (origin.Y - p3.Y) * (p1.Y - p3.Y) / (p1.Y - target.Y - p3.Y) + p3.Y;
                // Rotating back and adding p0 returns every point to document coordinates. p0
                // itself was never moved, so it is still the frame origin.
                p1.Rotate(angle);
                p1.Offset(p0.X, p0.Y);
                p3.Rotate(angle);
                p3.Offset(p0.X, p0.Y);
                target.Rotate(angle);
                target.Offset(p0.X, p0.Y);
                origin.Rotate(angle);
                origin.Offset(p0.X, p0.Y);
                // Only the preview takes the new position and factors; text stays as it was until
                // the drag is committed.
                this.previewText.Position = origin;
                graphics.DrawShape(this.previewText);
                // The dashed frame uses the snapped target, not the raw cursor, so it shows the
                // rectangle a commit would produce.
                graphics.EnableDashMode();
                SimpleTextEditingAction.DrawFrame(graphics, target, p1, p2, p3);
                graphics.DisableDashMode();
            }
        }

        /// <summary>
        /// Same scheme as PreviewCorner0, with corner 1 dragged and corner 3 fixed. The frame is
        /// centred on p1, giving p0 = (−w, 0) and p2 = (0, h), so the width ratio is (tx + w)/w and
        /// the height ratio is (h − ty)/h.
        /// </summary>
        private void PreviewCorner1(IShapeDraw graphics, IxtadorPoint point)
        {
            if (this.corners != null)
            {
                IxtadorPoint p0 = this.corners[0].Clone();
                IxtadorPoint p1 = this.corners[1].Clone();
                IxtadorPoint p2 = this.corners[2].Clone();
                IxtadorPoint p3 = this.corners[3].Clone();
                Matrix matrix = new Matrix();
                matrix.Scale(this.text.WidthFactor / IxtadorSimpleText.BaseSize, this.text.HeightFactor / IxtadorSimpleText.BaseSize, MatrixOrder.Append);
                matrix.Translate(0F, 0F, MatrixOrder.Append);
                matrix.Rotate(this.text.Angle * 180F / 3.1415927F, MatrixOrder.Append);
                matrix.Translate(this.text.Position.X, this.text.Position.Y, MatrixOrder.Append);
                IxtadorPoint origin = new IxtadorPoint();
                origin.Transform(matrix);
                matrix.Dispose();
                IxtadorPoint target = point.Clone();
                float angle;
                if (p1.X - p0.X == 0F && p1.Y - p0.Y == 0F)
                {
                    angle = (float)(Math.Atan2(p2.Y - p1.Y, p2.X - p1.X) - 1.5707963267948966);
                }
                else
                {
                    angle = (float)Math.Atan2(p1.Y - p0.Y, p1.X - p0.X);
                }
                // The frame origin is the dragged corner p1. p0 and p2 are its neighbours, and the
                // fixed corner p3 sits at (−w, h).
                p0.Offset(-p1.X, -p1.Y);
                p0.Rotate(-angle);
                p2.Offset(-p1.X, -p1.Y);
                p2.Rotate(-angle);
                target.Offset(-p1.X, -p1.Y);
                target.Rotate(-angle);
                origin.Offset(-p1.X, -p1.Y);
                origin.Rotate(-angle);
                // Snaps onto the line from (−w, h) through the origin. With w = 10, h = 5 and
                // target (1, −1), the box slope 0.5 is below |(−1−5)/(1+10)| ≈ 0.545. X is
                // therefore adjusted to −10/5·(−1−5) − 10 = 2, giving a width ratio of 12/10 and a
                // height ratio of −6/−5, both 1.2.
                if (Math.Abs((p2.Y - p0.Y) / (p2.X - p0.X)) > Math.Abs((target.Y - p2.Y) / (target.X - p0.X)))
                {
                    target.Y = -(p2.Y - p0.Y) / (p2.X - p0.X) * (target.X - p0.X) + p2.Y;
                }
                else
                {
                    target.X = -(p2.X - p0.X) / (p2.Y - p0.Y) * (target.Y - p2.Y) + p0.X;
                }
                this.previewText.WidthFactor = (target.X - p0.X) / (p2.X - p0.X) * this.startWidthFactor;
                this.previewText.HeightFactor = (target.Y - p2.Y) / (p0.Y - p2.Y) * this.startHeightFactor;
                // p0 takes the new baseline Y and p2 the new right X. The reference point is then
                // scaled about the fixed corner's coordinates.
                p0.Y += target.Y;
                p2.X += target.X;
                origin.X = (origin.X - p0.X) * (p2.X - p0.X) / (p2.X - target.X - p0.X) + p0.X;
                origin.Y = (origin.Y - p2.Y) * (p0.Y - p2.Y) / (p0.Y - target.Y - p2.Y) + p2.Y;
                p0.Rotate(angle);
                p0.Offset(p1.X, p1.Y);
                p2.Rotate(angle);
                p2.Offset(p1.X, p1.Y);
                target.Rotate(angle);
                target.Offset(p1.X, p1.Y);
                origin.Rotate(angle);
                origin.Offset(p1.X, p1.Y);
                this.previewText.Position = origin;
                graphics.DrawShape(this.previewText);
                graphics.EnableDashMode();
                // The frame runs through p0, the dragged target, p2 and the untouched p3, all in
                // document coordinates.
                SimpleTextEditingAction.DrawFrame(graphics, p0, target, p2, p3);
                graphics.DisableDashMode();
            }
        }

        /// <summary>
        /// Corner 2 is dragged and corner 0 is fixed. In the frame centred on p2, p1 = (0, −h) and
        /// p3 = (−w, 0), so the ratios are (tx + w)/w and (ty + h)/h.
        /// </summary>
        private void PreviewCorner2(IShapeDraw graphics, IxtadorPoint point)
        {
            if (this.corners != null)
            {
                IxtadorPoint p0 = this.corners[0].Clone();
                IxtadorPoint p1 = this.corners[1].Clone();
                IxtadorPoint p2 = this.corners[2].Clone();
                IxtadorPoint p3 = this.corners[3].Clone();
                Matrix matrix = new Matrix();
                matrix.Scale(this.text.WidthFactor / IxtadorSimpleText.BaseSize, this.text.HeightFactor / IxtadorSimpleText.BaseSize, MatrixOrder.Append);
                matrix.Translate(0F, 0F, MatrixOrder.Append);
                matrix.Rotate(this.text.Angle * 180F / 3.1415927F, MatrixOrder.Append);
                matrix.Translate(this.text.Position.X, this.text.Position.Y, MatrixOrder.Append);
                IxtadorPoint origin = new IxtadorPoint();
                origin.Transform(matrix);
                matrix.Dispose();
                IxtadorPoint target = point.Clone();
                float angle;
                if (p1.X - p0.X == 0F && p1.Y - p0.Y == 0F)
                {
                    angle = (float)(Math.Atan2(p2.Y - p1.Y, p2.X - p1.X) - 1.5707963267948966);
                }
                else
                {
                    angle = (float)Math.Atan2(p1.Y - p0.Y, p1.X - p0.X);
                }
                p1.Offset(-p2.X, -p2.Y);
                p1.Rotate(-angle);
                p3.Offset(-p2.X, -p2.Y);
                p3.Rotate(-angle);
                target.Offset(-p2.X, -p2.Y);
                target.Rotate(-angle);
                origin.Offset(-p2.X, -p2.Y);
                origin.Rotate(-angle);
                // Projects onto the diagonal through the fixed corner (−w, −h). With w = 10, h = 5
                // and target (2, 1), both slopes are 0.5, so the else branch gives X = 10/5·(1+5)
                // − 10 = 2, and both ratios are 1.2.
                if (Math.Abs((p3.Y - p1.Y) / (p1.X - p3.X)) > Math.Abs((target.Y - p1.Y) / (target.X - p3.X)))
                {
                    target.Y = (p3.Y - p1.Y) / (p1.X - p3.X) * (target.X - p3.X) + p1.Y;
                }
                else
                {
                    target.X = (p1.X - p3.X) / (p3.Y - p1.Y) * (target.Y - p1.Y) + p3.X;
                }
                this.previewText.WidthFactor = (target.X - p3.X) / (p1.X - p3.X) * this.startWidthFactor;
                this.previewText.HeightFactor = (target.Y - p1.Y) / (p3.Y - p1.Y) * this.startHeightFactor;
                // p3 takes the new top Y and p1 the new right X; the fixed corner 0 is not read or
                // moved.
                p3.Y += target.Y;
                p1.X += target.X;
                origin.X = (origin.X - p3.X) * (p1.X - p3.X) / (p1.X - target.X - p3.X) + p3.X;
                origin.Y = (origin.Y - p1.Y) * (p3.Y - p1.Y) / (p3.Y - target.Y - p1.Y) + p1.Y;
                p1.Rotate(angle);
                p1.Offset(p2.X, p2.Y);
                p3.Rotate(angle);
                p3.Offset(p2.X, p2.Y);
                target.Rotate(angle);
                target.Offset(p2.X, p2.Y);
                origin.Rotate(angle);
                origin.Offset(p2.X, p2.Y);
                this.previewText.Position = origin;
                graphics.DrawShape(this.previewText);
                graphics.EnableDashMode();
                SimpleTextEditingAction.DrawFrame(graphics, p0, p1, target, p3);
                graphics.DisableDashMode();
            }
        }

        /// <summary>
        /// Corner 3 is dragged and corner 1 is fixed. In the frame centred on p3, p0 = (0, −h) and
        /// p2 = (w, 0), giving ratios (w − tx)/w and (ty + h)/h.
        /// </summary>
        private void PreviewCorner3(IShapeDraw graphics, IxtadorPoint point)
        {
            if (this.corners != null)
            {
                IxtadorPoint p0 = this.corners[0].Clone();
                IxtadorPoint p1 = this.corners[1].Clone();
                IxtadorPoint p2 = this.corners[2].Clone();
                IxtadorPoint p3 = this.corners[3].Clone();
                Matrix matrix = new Matrix();
                matrix.Scale(this.text.WidthFactor / IxtadorSimpleText.BaseSize, this.text.HeightFactor / IxtadorSimpleText.BaseSize, MatrixOrder.Append);
                matrix.Translate(0F, 0F, MatrixOrder.Append);
                matrix.Rotate(this.text.Angle * 180F / 3.1415927F, MatrixOrder.Append);
                matrix.Translate(this.text.Position.X, this.text.Position.Y, MatrixOrder.Append);
                IxtadorPoint origin = new IxtadorPoint();
                origin.Transform(matrix);
                matrix.Dispose();
                IxtadorPoint target = point.Clone();
                float angle;
                if (p1.X - p0.X == 0F && p1.Y - p0.Y == 0F)
                {
                    angle = (float)(Math.Atan2(p2.Y - p1.Y, p2.X - p1.X) - 1.5707963267948966);
                }
                else
                {
                    angle = (float)Math.Atan2(p1.Y - p0.Y, p1.X - p0.X);
                }
                p0.Offset(-p3.X, -p3.Y);
                p0.Rotate(-angle);
                p2.Offset(-p3.X, -p3.Y);
                p2.Rotate(-angle);
                target.Offset(-p3.X, -p3.Y);
                target.Rotate(-angle);
                origin.Offset(-p3.X, -p3.Y);
                origin.Rotate(-angle);
                // Snaps onto the diagonal through the fixed corner (w, −h). With w = 10, h = 5 and
                // target (−2, 1), both slopes are 0.5 in absolute value, so X = −10/5·(1+5) + 10 =
                // −2, and both ratios come out as 1.2.
                if (Math.Abs((p2.Y - p0.Y) / (p2.X - p0.X)) > Math.Abs((target.Y - p0.Y) / (target.X - p2.X)))
                {
                    target.Y = -(p2.Y - p0.Y) / (p2.X - p0.X) * (target.X - p2.X) + p0.Y;
                }
                else
                {
                    target.X = -(p2.X - p0.X) / (p2.Y - p0.Y) * (target.Y - p0.Y) + p2.X;
                }
                this.previewText.WidthFactor = (target.X - p2.X) / (p0.X - p2.X) * this.startWidthFactor;
                this.previewText.HeightFactor = (target.Y - p0.Y) / (p2.Y - p0.Y) * this.startHeightFactor;
                // p2 takes the new top Y and p0 the new left X.
                p2.Y += target.Y;
                p0.X += target.X;
                origin.X = (origin.X - p2.X) * (p0.X - p2.X) / (p0.X - target.X - p2.X) + p2.X;
                origin.Y = (origin.Y - p0.Y) * (p2.Y - p0.Y) / (p2.Y - target.Y - p0.Y) + p0.Y;
                p0.Rotate(angle);
                p0.Offset(p3.X, p3.Y);
                p2.Rotate(angle);
                p2.Offset(p3.X, p3.Y);
                target.Rotate(angle);
                target.Offset(p3.X, p3.Y);
                origin.Rotate(angle);
                origin.Offset(p3.X, p3.Y);
                this.previewText.Position = origin;
                graphics.DrawShape(this.previewText);
                graphics.EnableDashMode();
                SimpleTextEditingAction.DrawFrame(graphics, p0, p1, p2, target);
                graphics.DisableDashMode();
            }
        }

        /// <summary>
        /// Commits the corner-0 drag worked out in PreviewCorner0. It writes the new factors and
        /// Position to text and updates corners 0, 1 and 3 in place, leaving the fixed corner 2. It
        /// returns false without changes when point is within PointTolerance of anchorPoint or
        /// corners is null; OnPointResultArrived then asks for a new point, and
        /// MoveSelectedHotspots records no command.
        /// </summary>
        private bool ResizeByCorner0(IxtadorPoint point)
        {
            if (point.IsEqual(this.anchorPoint, PointTolerance))
            {
                return false;
            }
            if (this.corners == null)
            {
                return false;
            }
            IxtadorPoint p0 = this.corners[0].Clone();
            IxtadorPoint p1 = this.corners[1].Clone();
            IxtadorPoint p2 = this.corners[2].Clone();
            IxtadorPoint p3 = this.corners[3].Clone();
            Matrix matrix = new Matrix();
            matrix.Scale(this.text.WidthFactor / IxtadorSimpleText.BaseSize, this.text.HeightFactor / IxtadorSimpleText.BaseSize, MatrixOrder.Append);
            matrix.Translate(0F, 0F, MatrixOrder.Append);
            matrix.Rotate(this.text.Angle * 180F / 3.1415927F, MatrixOrder.Append);
            matrix.Translate(this.text.Position.X, this.text.Position.Y, MatrixOrder.Append);
            IxtadorPoint origin = new IxtadorPoint();
            origin.Transform(matrix);
            matrix.Dispose();
            IxtadorPoint target = point.Clone();
            float angle;
            if (p1.X - p0.X == 0F && p1.Y - p0.Y == 0F)
            {
                angle = (float)(Math.Atan2(p2.Y - p1.Y, p2.X - p1.X) - 1.5707963267948966);
            }
            else
            {
                angle = (float)Math.Atan2(p1.Y - p0.Y, p1.X - p0.X);
            }
            p1.Offset(-p0.X, -p0.Y);
            p1.Rotate(-angle);
            p3.Offset(-p0.X, -p0.Y);
            p3.Rotate(-angle);
            target.Offset(-p0.X, -p0.Y);
            target.Rotate(-angle);
            origin.Offset(-p0.X, -p0.Y);
            origin.Rotate(-angle);
            if (Math.Abs(p3.Y / p1.X) > Math.Abs((p3.Y - target.Y) / (p1.X - target.X)))
            {
                target.Y = -p3.Y / p1.X * (p1.X - target.X) + p3.Y;
            }
            else
            {
                target.X = -p1.X / p3.Y * (p3.Y - target.Y) + p1.X;
            }
            // Same ratios as the preview, now written to text. Because they multiply
            // startWidthFactor and startHeightFactor, those must still be the factors of the box
            // held in corners.
            this.text.WidthFactor = (p1.X - target.X) / p1.X * this.startWidthFactor;
            this.text.HeightFactor = (p3.Y - target.Y) / p3.Y * this.startHeightFactor;
            p1.Y += target.Y;
            p3.X += target.X;
            origin.X = (origin.X - p1.X) * (p3.X - p1.X) / (p3.X - target.X - p1.X) + p1.X;
            origin.Y = (origin.Y - p3.Y) * (p1.Y - p3.Y) / (p1.Y - target.Y - p3.Y) + p3.Y;
            p1.Rotate(angle);
            p1.Offset(p0.X, p0.Y);
            p3.Rotate(angle);
            p3.Offset(p0.X, p0.Y);
            target.Rotate(angle);
            target.Offset(p0.X, p0.Y);
            // The cached corners are brought into line with the resized text without another
            // GetCorners call. The snapped target, not the raw point, becomes corner 0.
            this.corners[0].CopyFrom(target);
            origin.Rotate(angle);
            origin.Offset(p0.X, p0.Y);
            this.text.Position = origin;
            this.corners[3].CopyFrom(p3);
            this.corners[1].CopyFrom(p1);
            return true;
        }

        /// <summary>
        /// Commits the corner-1 drag of PreviewCorner1 with corner 3 fixed. Factors and Position go
        /// to text, and corners 0, 1 and 2 are overwritten; the refusal rules are those of
        /// ResizeByCorner0. p3 is never read, so it is not cloned.
        /// </summary>
        private bool ResizeByCorner1(IxtadorPoint point)
        {
            if (point.IsEqual(this.anchorPoint, PointTolerance))
            {
                return false;
            }
            if (this.corners == null)
            {
                return false;
            }
            IxtadorPoint p0 = this.corners[0].Clone();
            IxtadorPoint p1 = this.corners[1].Clone();
            IxtadorPoint p2 = this.corners[2].Clone();
            Matrix matrix = new Matrix();
            matrix.Scale(this.text.WidthFactor / IxtadorSimpleText.BaseSize, this.text.HeightFactor / IxtadorSimpleText.BaseSize, MatrixOrder.Append);
            matrix.Translate(0F, 0F, MatrixOrder.Append);
            matrix.Rotate(this.text.Angle * 180F / 3.1415927F, MatrixOrder.Append);
            matrix.Translate(this.text.Position.X, this.text.Position.Y, MatrixOrder.Append);
            IxtadorPoint origin = new IxtadorPoint();
            origin.Transform(matrix);
            matrix.Dispose();
            IxtadorPoint target = point.Clone();
            float angle;
            if (p1.X - p0.X == 0F && p1.Y - p0.Y == 0F)
            {
                angle = (float)(Math.Atan2(p2.Y - p1.Y, p2.X - p1.X) - 1.5707963267948966);
            }
            else
            {
                angle = (float)Math.Atan2(p1.Y - p0.Y, p1.X - p0.X);
            }
            p0.Offset(-p1.X, -p1.Y);
            p0.Rotate(-angle);
            p2.Offset(-p1.X, -p1.Y);
            p2.Rotate(-angle);
            target.Offset(-p1.X, -p1.Y);
            target.Rotate(-angle);
            origin.Offset(-p1.X, -p1.Y);
            origin.Rotate(-angle);
            if (Math.Abs((p2.Y - p0.Y) / (p2.X - p0.X)) > Math.Abs((target.Y - p2.Y) / (target.X - p0.X)))
            {
                target.Y = -(p2.Y - p0.Y) / (p2.X - p0.X) * (target.X - p0.X) + p2.Y;
            }
            else
            {
                target.X = -(p2.X - p0.X) / (p2.Y - p0.Y) * (target.Y - p2.Y) + p0.X;
            }
            // Width ratio (tx + w)/w and height ratio (h − ty)/h, each applied to the starting
            // factor.
            this.text.WidthFactor = (target.X - p0.X) / (p2.X - p0.X) * this.startWidthFactor;
            this.text.HeightFactor = (target.Y - p2.Y) / (p0.Y - p2.Y) * this.startHeightFactor;
            p0.Y += target.Y;
            p2.X += target.X;
            origin.X = (origin.X - p0.X) * (p2.X - p0.X) / (p2.X - target.X - p0.X) + p0.X;
            origin.Y = (origin.Y - p2.Y) * (p0.Y - p2.Y) / (p0.Y - target.Y - p2.Y) + p2.Y;
            p0.Rotate(angle);
            p0.Offset(p1.X, p1.Y);
            this.corners[0].CopyFrom(p0);
            origin.Rotate(angle);
            origin.Offset(p1.X, p1.Y);
            this.text.Position = origin;
            p2.Rotate(angle);
            p2.Offset(p1.X, p1.Y);
            this.corners[2].CopyFrom(p2);
            this.corners[0].CopyFrom(p0);
            target.Rotate(angle);
            target.Offset(p1.X, p1.Y);
            // The snapped target becomes the new corner 1.
            this.corners[1].CopyFrom(target);
            return true;
        }

        /// <summary>
        /// Commits the corner-2 drag with corner 0 fixed. Factors and Position go to text, and
        /// corners 1, 2 and 3 are updated; the refusal rules are those of ResizeByCorner0.
        /// </summary>
        private bool ResizeByCorner2(IxtadorPoint point)
        {
            if (point.IsEqual(this.anchorPoint, PointTolerance))
            {
                return false;
            }
            if (this.corners == null)
            {
                return false;
            }
            IxtadorPoint p0 = this.corners[0].Clone();
            IxtadorPoint p1 = this.corners[1].Clone();
            IxtadorPoint p2 = this.corners[2].Clone();
            IxtadorPoint p3 = this.corners[3].Clone();
            Matrix matrix = new Matrix();
            matrix.Scale(this.text.WidthFactor / IxtadorSimpleText.BaseSize, this.text.HeightFactor / IxtadorSimpleText.BaseSize, MatrixOrder.Append);
            matrix.Translate(0F, 0F, MatrixOrder.Append);
            matrix.Rotate(this.text.Angle * 180F / 3.1415927F, MatrixOrder.Append);
            matrix.Translate(this.text.Position.X, this.text.Position.Y, MatrixOrder.Append);
            IxtadorPoint origin = new IxtadorPoint();
            origin.Transform(matrix);
            matrix.Dispose();
            IxtadorPoint target = point.Clone();
            float angle;
            if (p1.X - p0.X == 0F && p1.Y - p0.Y == 0F)
            {
                angle = (float)(Math.Atan2(p2.Y - p1.Y, p2.X - p1.X) - 1.5707963267948966);
            }
            else
            {
                angle = (float)Math.Atan2(p1.Y - p0.Y, p1.X - p0.X);
            }
            this.corners[2].CopyFrom(target);
            p1.Offset(-p2.X, -p2.Y);
            p1.Rotate(-angle);
            p3.Offset(-p2.X, -p2.Y);
            p3.Rotate(-angle);
            target.Offset(-p2.X, -p2.Y);
            target.Rotate(-angle);
            origin.Offset(-p2.X, -p2.Y);
            origin.Rotate(-angle);
            if (Math.Abs((p3.Y - p1.Y) / (p1.X - p3.X)) > Math.Abs((target.Y - p1.Y) / (target.X - p3.X)))
            {
                target.Y = (p3.Y - p1.Y) / (p1.X - p3.X) * (target.X - p3.X) + p1.Y;
            }
            else
            {
                target.X = (p1.X - p3.X) / (p3.Y - p1.Y) * (target.Y - p1.Y) + p3.X;
            }
            this.text.WidthFactor = (target.X - p3.X) / (p1.X - p3.X) * this.startWidthFactor;
            this.text.HeightFactor = (target.Y - p1.Y) / (p3.Y - p1.Y) * this.startHeightFactor;
            p3.Y += target.Y;
            p1.X += target.X;
            origin.X = (origin.X - p3.X) * (p1.X - p3.X) / (p1.X - target.X - p3.X) + p3.X;
            origin.Y = (origin.Y - p1.Y) * (p3.Y - p1.Y) / (p3.Y - target.Y - p1.Y) + p1.Y;
            p1.Rotate(angle);
            p1.Offset(p2.X, p2.Y);
            p3.Rotate(angle);
            p3.Offset(p2.X, p2.Y);
            // Neighbours p3 and p1 have each moved along one axis; the fixed corner 0 is left
            // untouched.
            this.corners[3].CopyFrom(p3);
            this.corners[1].CopyFrom(p1);
            origin.Rotate(angle);
            origin.Offset(p2.X, p2.Y);
            this.text.Position = origin;
            return true;
        }

        /// <summary>
        /// Commits the corner-3 drag with corner 1 fixed, writing corners 0, 2 and 3. The refusal
        /// rules are those of ResizeByCorner0.
        /// </summary>
        private bool ResizeByCorner3(IxtadorPoint point)
        {
            if (point.IsEqual(this.anchorPoint, PointTolerance))
            {
                return false;
            }
            if (this.corners == null)
            {
                return false;
            }
            IxtadorPoint p0 = this.corners[0].Clone();
            IxtadorPoint p1 = this.corners[1].Clone();
            IxtadorPoint p2 = this.corners[2].Clone();
            IxtadorPoint p3 = this.corners[3].Clone();
            IxtadorPoint target = point.Clone();
            Matrix matrix = new Matrix();
            matrix.Scale(this.text.WidthFactor / IxtadorSimpleText.BaseSize, this.text.HeightFactor / IxtadorSimpleText.BaseSize, MatrixOrder.Append);
            matrix.Translate(0F, 0F, MatrixOrder.Append);
            matrix.Rotate(this.text.Angle * 180F / 3.1415927F, MatrixOrder.Append);
            matrix.Translate(this.text.Position.X, this.text.Position.Y, MatrixOrder.Append);
            IxtadorPoint origin = new IxtadorPoint();
            origin.Transform(matrix);
            matrix.Dispose();
            float angle;
            if (p1.X - p0.X == 0F && p1.Y - p0.Y == 0F)
            {
                angle = (float)(Math.Atan2(p2.Y - p1.Y, p2.X - p1.X) - 1.5707963267948966);
            }
            else
            {
                angle = (float)Math.Atan2(p1.Y - p0.Y, p1.X - p0.X);
            }
            this.corners[3].CopyFrom(target);
            p0.Offset(-p3.X, -p3.Y);
            p0.Rotate(-angle);
            p2.Offset(-p3.X, -p3.Y);
            p2.Rotate(-angle);
            target.Offset(-p3.X, -p3.Y);
            target.Rotate(-angle);
            origin.Offset(-p3.X, -p3.Y);
            origin.Rotate(-angle);
            if (Math.Abs((p2.Y - p0.Y) / (p2.X - p0.X)) > Math.Abs((target.Y - p0.Y) / (target.X - p2.X)))
            {
                target.Y = -(p2.Y - p0.Y) / (p2.X - p0.X) * (target.X - p2.X) + p0.Y;
            }
            else
            {
                target.X = -(p2.X - p0.X) / (p2.Y - p0.Y) * (target.Y - p0.Y) + p2.X;
            }
            // Width ratio (w − tx)/w and height ratio (ty + h)/h, each applied to the starting
            // factor.
            this.text.WidthFactor = (target.X - p2.X) / (p0.X - p2.X) * this.startWidthFactor;
            this.text.HeightFactor = (target.Y - p0.Y) / (p2.Y - p0.Y) * this.startHeightFactor;
            p2.Y += target.Y;
            p0.X += target.X;
            origin.X = (origin.X - p2.X) * (p0.X - p2.X) / (p0.X - target.X - p2.X) + p2.X;
            origin.Y = (origin.Y - p0.Y) * (p2.Y - p0.Y) / (p2.Y - target.Y - p0.Y) + p0.Y;
            p0.Rotate(angle);
            p0.Offset(p3.X, p3.Y);
            this.corners[0].CopyFrom(p0);
            p2.Rotate(angle);
            p2.Offset(p3.X, p3.Y);
            this.corners[2].CopyFrom(p2);
            this.corners[0].CopyFrom(p0);
            origin.Rotate(angle);
            origin.Offset(p3.X, p3.Y);
            this.text.Position = origin;
            return true;
        }

        /// <summary>
        /// Previews dragging the left edge (corners 3 and 0) along the baseline while the right
        /// edge stays put. Only the width changes: the frame is centred on the dragged edge's
        /// midpoint, and the part of the drag across the text, target.Y, is ignored.
        /// </summary>
        private void PreviewEdge3(IShapeDraw graphics, IxtadorPoint point)
        {
            if (this.corners != null)
            {
                IxtadorPoint p0 = this.corners[0].Clone();
                IxtadorPoint p1 = this.corners[1].Clone();
                IxtadorPoint p2 = this.corners[2].Clone();
                IxtadorPoint p3 = this.corners[3].Clone();
                Matrix matrix = new Matrix();
                matrix.Scale(this.text.WidthFactor / IxtadorSimpleText.BaseSize, this.text.HeightFactor / IxtadorSimpleText.BaseSize, MatrixOrder.Append);
                matrix.Translate(0F, 0F, MatrixOrder.Append);
                matrix.Rotate(this.text.Angle * 180F / 3.1415927F, MatrixOrder.Append);
                matrix.Translate(this.text.Position.X, this.text.Position.Y, MatrixOrder.Append);
                IxtadorPoint origin = new IxtadorPoint();
                origin.Transform(matrix);
                matrix.Dispose();
                IxtadorPoint target = point.Clone();
                // Midpoint of the dragged edge, which is where its handle sits; it is the frame
                // origin for this drag.
                IxtadorPoint center = new IxtadorPoint((p0.X + p3.X) / 2F, (p0.Y + p3.Y) / 2F);
                float angle;
                if (p1.X - p0.X == 0F && p1.Y - p0.Y == 0F)
                {
                    angle = (float)(Math.Atan2(p2.Y - p1.Y, p2.X - p1.X) - 1.5707963267948966);
                }
                else
                {
                    angle = (float)Math.Atan2(p1.Y - p0.Y, p1.X - p0.X);
                }
                p0.Offset(-center.X, -center.Y);
                p0.Rotate(-angle);
                p3.Offset(-center.X, -center.Y);
                p3.Rotate(-angle);
                target.Offset(-center.X, -center.Y);
                target.Rotate(-angle);
                p1.Offset(-center.X, -center.Y);
                p1.Rotate(-angle);
                origin.Offset(-center.X, -center.Y);
                origin.Rotate(-angle);
                // The dragged edge is at x = 0 in the frame and the right edge at x = w, so the
                // ratio is (w − tx)/w. Dragging a 10-wide box's left edge 2 units outward (tx =
                // −2) gives 1.2.
                this.previewText.WidthFactor = (p0.X + target.X - p1.X) / (p0.X - p1.X) * this.startWidthFactor;
                p0.X += target.X;
                p3.X += target.X;
                // Scales the reference point's X about the fixed right edge by the same ratio. Y
                // is not touched, so height and vertical placement stay as they were.
                origin.X = (origin.X - p1.X) * (p0.X - p1.X) / (p0.X - target.X - p1.X) + p1.X;
                p0.Rotate(angle);
                p0.Offset(center.X, center.Y);
                p3.Rotate(angle);
                p3.Offset(center.X, center.Y);
                p1.Rotate(angle);
                p1.Offset(center.X, center.Y);
                origin.Rotate(angle);
                origin.Offset(center.X, center.Y);
                this.previewText.Position = origin;
                graphics.DrawShape(this.previewText);
                graphics.EnableDashMode();
                // p2 was never moved into the frame, so it is still in document coordinates like
                // the other returned points.
                SimpleTextEditingAction.DrawFrame(graphics, p0, p1, p2, p3);
                graphics.DisableDashMode();
            }
        }

        /// <summary>
        /// Previews dragging the top edge (corners 2 and 3) while the bottom edge stays. Only the
        /// height and the reference point's local Y change, and target.X is ignored.
        /// </summary>
        private void PreviewEdge2(IShapeDraw graphics, IxtadorPoint point)
        {
            if (this.corners != null)
            {
                IxtadorPoint p0 = this.corners[0].Clone();
                IxtadorPoint p1 = this.corners[1].Clone();
                IxtadorPoint p2 = this.corners[2].Clone();
                IxtadorPoint p3 = this.corners[3].Clone();
                Matrix matrix = new Matrix();
                matrix.Scale(this.text.WidthFactor / IxtadorSimpleText.BaseSize, this.text.HeightFactor / IxtadorSimpleText.BaseSize, MatrixOrder.Append);
                matrix.Translate(0F, 0F, MatrixOrder.Append);
                matrix.Rotate(this.text.Angle * 180F / 3.1415927F, MatrixOrder.Append);
                matrix.Translate(this.text.Position.X, this.text.Position.Y, MatrixOrder.Append);
                IxtadorPoint origin = new IxtadorPoint();
                origin.Transform(matrix);
                matrix.Dispose();
                IxtadorPoint target = point.Clone();
                IxtadorPoint center = new IxtadorPoint((p2.X + p3.X) / 2F, (p2.Y + p3.Y) / 2F);
                float angle;
                if (p1.X - p0.X == 0F && p1.Y - p0.Y == 0F)
                {
                    angle = (float)(Math.Atan2(p2.Y - p1.Y, p2.X - p1.X) - 1.5707963267948966);
                }
                else
                {
                    angle = (float)Math.Atan2(p1.Y - p0.Y, p1.X - p0.X);
                }
                p2.Offset(-center.X, -center.Y);
                p2.Rotate(-angle);
                p3.Offset(-center.X, -center.Y);
                p3.Rotate(-angle);
                target.Offset(-center.X, -center.Y);
                target.Rotate(-angle);
                p1.Offset(-center.X, -center.Y);
                p1.Rotate(-angle);
                origin.Offset(-center.X, -center.Y);
                origin.Rotate(-angle);
                // The bottom edge sits at y = −h in the frame, so the ratio is (h + ty)/h. Raising
                // a 5-high box's top by 1 gives 1.2.
                this.previewText.HeightFactor = (p2.Y + target.Y - p1.Y) / (p2.Y - p1.Y) * this.startHeightFactor;
                p2.Y += target.Y;
                p3.Y += target.Y;
                origin.Y = (origin.Y - p1.Y) * (p2.Y - p1.Y) / (p2.Y - target.Y - p1.Y) + p1.Y;
                p2.Rotate(angle);
                p2.Offset(center.X, center.Y);
                p3.Rotate(angle);
                p3.Offset(center.X, center.Y);
                p1.Rotate(angle);
                p1.Offset(center.X, center.Y);
                origin.Rotate(angle);
                origin.Offset(center.X, center.Y);
                this.previewText.Position = origin;
                graphics.DrawShape(this.previewText);
                graphics.EnableDashMode();
                SimpleTextEditingAction.DrawFrame(graphics, p0, p1, p2, p3);
                graphics.DisableDashMode();
            }
        }

        /// <summary>
        /// Previews dragging the right edge (corners 1 and 2) with the left edge fixed. The ratio
        /// is (w + tx)/w, so moving a 10-wide box's right edge 2 units outward gives 1.2.
        /// </summary>
        private void PreviewEdge1(IShapeDraw graphics, IxtadorPoint point)
        {
            if (this.corners != null)
            {
                IxtadorPoint p0 = this.corners[0].Clone();
                IxtadorPoint p1 = this.corners[1].Clone();
                IxtadorPoint p2 = this.corners[2].Clone();
                IxtadorPoint p3 = this.corners[3].Clone();
                Matrix matrix = new Matrix();
                matrix.Scale(this.text.WidthFactor / IxtadorSimpleText.BaseSize, this.text.HeightFactor / IxtadorSimpleText.BaseSize, MatrixOrder.Append);
                matrix.Translate(0F, 0F, MatrixOrder.Append);
                matrix.Rotate(this.text.Angle * 180F / 3.1415927F, MatrixOrder.Append);
                matrix.Translate(this.text.Position.X, this.text.Position.Y, MatrixOrder.Append);
                IxtadorPoint origin = new IxtadorPoint();
                origin.Transform(matrix);
                matrix.Dispose();
                IxtadorPoint target = point.Clone();
                IxtadorPoint center = new IxtadorPoint((p1.X + p2.X) / 2F, (p1.Y + p2.Y) / 2F);
                float angle;
                if (p1.X - p0.X == 0F && p1.Y - p0.Y == 0F)
                {
                    angle = (float)(Math.Atan2(p2.Y - p1.Y, p2.X - p1.X) - 1.5707963267948966);
                }
                else
                {
                    angle = (float)Math.Atan2(p1.Y - p0.Y, p1.X - p0.X);
                }
                p1.Offset(-center.X, -center.Y);
                p1.Rotate(-angle);
                p2.Offset(-center.X, -center.Y);
                p2.Rotate(-angle);
                target.Offset(-center.X, -center.Y);
                target.Rotate(-angle);
                p0.Offset(-center.X, -center.Y);
                p0.Rotate(-angle);
                origin.Offset(-center.X, -center.Y);
                origin.Rotate(-angle);
                this.previewText.WidthFactor = (p1.X + target.X - p0.X) / (p1.X - p0.X) * this.startWidthFactor;
                p1.X += target.X;
                p2.X += target.X;
                // The reference point's X is scaled about the fixed left edge p0.
                origin.X = (origin.X - p0.X) * (p1.X - p0.X) / (p1.X - target.X - p0.X) + p0.X;
                p1.Rotate(angle);
                p1.Offset(center.X, center.Y);
                p2.Rotate(angle);
                p2.Offset(center.X, center.Y);
                p0.Rotate(angle);
                p0.Offset(center.X, center.Y);
                origin.Rotate(angle);
                origin.Offset(center.X, center.Y);
                this.previewText.Position = origin;
                graphics.DrawShape(this.previewText);
                graphics.EnableDashMode();
                SimpleTextEditingAction.DrawFrame(graphics, p0, p1, p2, p3);
                graphics.DisableDashMode();
            }
        }

        /// <summary>
        /// Previews dragging the bottom edge (corners 0 and 1) with the top fixed at y = h. The
        /// ratio is (h − ty)/h, so lowering a 5-high box's bottom by 1 (ty = −1) gives 1.2.
        /// </summary>
        private void PreviewEdge0(IShapeDraw graphics, IxtadorPoint point)
        {
            if (this.corners != null)
            {
                IxtadorPoint p0 = this.corners[0].Clone();
                IxtadorPoint p1 = this.corners[1].Clone();
                IxtadorPoint p2 = this.corners[2].Clone();
                IxtadorPoint p3 = this.corners[3].Clone();
                Matrix matrix = new Matrix();
                matrix.Scale(this.text.WidthFactor / IxtadorSimpleText.BaseSize, this.text.HeightFactor / IxtadorSimpleText.BaseSize, MatrixOrder.Append);
                matrix.Translate(0F, 0F, MatrixOrder.Append);
                matrix.Rotate(this.text.Angle * 180F / 3.1415927F, MatrixOrder.Append);
                matrix.Translate(this.text.Position.X, this.text.Position.Y, MatrixOrder.Append);
                IxtadorPoint origin = new IxtadorPoint();
                origin.Transform(matrix);
                matrix.Dispose();
                IxtadorPoint target = point.Clone();
                IxtadorPoint center = new IxtadorPoint((p0.X + p1.X) / 2F, (p0.Y + p1.Y) / 2F);
                float angle;
                if (p1.X - p0.X == 0F && p1.Y - p0.Y == 0F)
                {
                    angle = (float)(Math.Atan2(p2.Y - p1.Y, p2.X - p1.X) - 1.5707963267948966);
                }
                else
                {
                    angle = (float)Math.Atan2(p1.Y - p0.Y, p1.X - p0.X);
                }
                p0.Offset(-center.X, -center.Y);
                p0.Rotate(-angle);
                p1.Offset(-center.X, -center.Y);
                p1.Rotate(-angle);
                target.Offset(-center.X, -center.Y);
                target.Rotate(-angle);
                p2.Offset(-center.X, -center.Y);
                p2.Rotate(-angle);
                origin.Offset(-center.X, -center.Y);
                origin.Rotate(-angle);
                this.previewText.HeightFactor = (p0.Y + target.Y - p2.Y) / (p0.Y - p2.Y) * this.startHeightFactor;
                p0.Y += target.Y;
                p1.Y += target.Y;
                origin.Y = (origin.Y - p2.Y) * (p0.Y - p2.Y) / (p0.Y - target.Y - p2.Y) + p2.Y;
                p0.Rotate(angle);
                p0.Offset(center.X, center.Y);
                p1.Rotate(angle);
                p1.Offset(center.X, center.Y);
                p2.Rotate(angle);
                p2.Offset(center.X, center.Y);
                origin.Rotate(angle);
                origin.Offset(center.X, center.Y);
                this.previewText.Position = origin;
                graphics.DrawShape(this.previewText);
                graphics.EnableDashMode();
                SimpleTextEditingAction.DrawFrame(graphics, p0, p1, p2, p3);
                graphics.DisableDashMode();
            }
        }

        /// <summary>
        /// Applies the PreviewEdge0 arithmetic to text and moves corners 0 and 1 in the cache. It
        /// returns false only when corners is null.
        /// </summary>
        private bool ResizeByEdge0(IxtadorPoint point)
        {
            if (this.corners == null)
            {
                return false;
            }
            IxtadorPoint p0 = this.corners[0].Clone();
            IxtadorPoint p1 = this.corners[1].Clone();
            IxtadorPoint p2 = this.corners[2].Clone();
            IxtadorPoint target = point.Clone();
            Matrix matrix = new Matrix();
            matrix.Scale(this.text.WidthFactor / IxtadorSimpleText.BaseSize, this.text.HeightFactor / IxtadorSimpleText.BaseSize, MatrixOrder.Append);
            matrix.Translate(0F, 0F, MatrixOrder.Append);
            matrix.Rotate(this.text.Angle * 180F / 3.1415927F, MatrixOrder.Append);
            matrix.Translate(this.text.Position.X, this.text.Position.Y, MatrixOrder.Append);
            IxtadorPoint origin = new IxtadorPoint();
            origin.Transform(matrix);
            matrix.Dispose();
            IxtadorPoint center = new IxtadorPoint((p0.X + p1.X) / 2F, (p0.Y + p1.Y) / 2F);
            float angle;
            if (p1.X - p0.X == 0F && p1.Y - p0.Y == 0F)
            {
                angle = (float)(Math.Atan2(p2.Y - p1.Y, p2.X - p1.X) - 1.5707963267948966);
            }
            else
            {
                angle = (float)Math.Atan2(p1.Y - p0.Y, p1.X - p0.X);
            }
            p0.Offset(-center.X, -center.Y);
            p0.Rotate(-angle);
            p1.Offset(-center.X, -center.Y);
            p1.Rotate(-angle);
            target.Offset(-center.X, -center.Y);
            target.Rotate(-angle);
            p2.Offset(-center.X, -center.Y);
            p2.Rotate(-angle);
            origin.Offset(-center.X, -center.Y);
            origin.Rotate(-angle);
            this.text.HeightFactor = (p0.Y + target.Y - p2.Y) / (p0.Y - p2.Y) * this.startHeightFactor;
            p0.Y += target.Y;
            p1.Y += target.Y;
            origin.Y = (origin.Y - p2.Y) * (p0.Y - p2.Y) / (p0.Y - target.Y - p2.Y) + p2.Y;
            p0.Rotate(angle);
            p0.Offset(center.X, center.Y);
            p1.Rotate(angle);
            p1.Offset(center.X, center.Y);
            origin.Rotate(angle);
            origin.Offset(center.X, center.Y);
            this.text.Position = origin;
            this.corners[0].CopyFrom(p0);
            this.corners[1].CopyFrom(p1);
            return true;
        }

        /// <summary>
        /// Applies the PreviewEdge1 arithmetic to text and moves corners 1 and 2. The fixed left
        /// edge is read from p0, so p3 is not needed.
        /// </summary>
        private bool ResizeByEdge1(IxtadorPoint point)
        {
            if (this.corners == null)
            {
                return false;
            }
            IxtadorPoint p0 = this.corners[0].Clone();
            IxtadorPoint p1 = this.corners[1].Clone();
            IxtadorPoint p2 = this.corners[2].Clone();
            Matrix matrix = new Matrix();
            matrix.Scale(this.text.WidthFactor / IxtadorSimpleText.BaseSize, this.text.HeightFactor / IxtadorSimpleText.BaseSize, MatrixOrder.Append);
            matrix.Translate(0F, 0F, MatrixOrder.Append);
            matrix.Rotate(this.text.Angle * 180F / 3.1415927F, MatrixOrder.Append);
            matrix.Translate(this.text.Position.X, this.text.Position.Y, MatrixOrder.Append);
            IxtadorPoint origin = new IxtadorPoint();
            origin.Transform(matrix);
            matrix.Dispose();
            IxtadorPoint target = point.Clone();
            IxtadorPoint center = new IxtadorPoint((p1.X + p2.X) / 2F, (p1.Y + p2.Y) / 2F);
            float angle;
            if (p1.X - p0.X == 0F && p1.Y - p0.Y == 0F)
            {
                angle = (float)(Math.Atan2(p2.Y - p1.Y, p2.X - p1.X) - 1.5707963267948966);
            }
            else
            {
                angle = (float)Math.Atan2(p1.Y - p0.Y, p1.X - p0.X);
            }
            p1.Offset(-center.X, -center.Y);
            p1.Rotate(-angle);
            p2.Offset(-center.X, -center.Y);
            p2.Rotate(-angle);
            target.Offset(-center.X, -center.Y);
            target.Rotate(-angle);
            p0.Offset(-center.X, -center.Y);
            p0.Rotate(-angle);
            origin.Offset(-center.X, -center.Y);
            origin.Rotate(-angle);
            this.text.WidthFactor = (p1.X + target.X - p0.X) / (p1.X - p0.X) * this.startWidthFactor;
            p1.X += target.X;
            p2.X += target.X;
            origin.X = (origin.X - p0.X) * (p1.X - p0.X) / (p1.X - target.X - p0.X) + p0.X;
            p1.Rotate(angle);
            p1.Offset(center.X, center.Y);
            p2.Rotate(angle);
            p2.Offset(center.X, center.Y);
            origin.Rotate(angle);
            origin.Offset(center.X, center.Y);
            this.text.Position = origin;
            this.corners[1].CopyFrom(p1);
            this.corners[2].CopyFrom(p2);
            return true;
        }

        /// <summary>
        /// Applies the PreviewEdge2 arithmetic to text and moves corners 2 and 3, scaling the
        /// reference point's Y about the fixed bottom edge.
        /// </summary>
        private bool ResizeByEdge2(IxtadorPoint point)
        {
            if (this.corners == null)
            {
                return false;
            }
            IxtadorPoint p0 = this.corners[0].Clone();
            IxtadorPoint p1 = this.corners[1].Clone();
            IxtadorPoint p2 = this.corners[2].Clone();
            IxtadorPoint p3 = this.corners[3].Clone();
            Matrix matrix = new Matrix();
            matrix.Scale(this.text.WidthFactor / IxtadorSimpleText.BaseSize, this.text.HeightFactor / IxtadorSimpleText.BaseSize, MatrixOrder.Append);
            matrix.Translate(0F, 0F, MatrixOrder.Append);
            matrix.Rotate(this.text.Angle * 180F / 3.1415927F, MatrixOrder.Append);
            matrix.Translate(this.text.Position.X, this.text.Position.Y, MatrixOrder.Append);
            IxtadorPoint origin = new IxtadorPoint();
            origin.Transform(matrix);
            matrix.Dispose();
            IxtadorPoint target = point.Clone();
            IxtadorPoint center = new IxtadorPoint((p2.X + p3.X) / 2F, (p2.Y + p3.Y) / 2F);
            float angle;
            if (p1.X - p0.X == 0F && p1.Y - p0.Y == 0F)
            {
                angle = (float)(Math.Atan2(p2.Y - p1.Y, p2.X - p1.X) - 1.5707963267948966);
            }
            else
            {
                angle = (float)Math.Atan2(p1.Y - p0.Y, p1.X - p0.X);
            }
            p2.Offset(-center.X, -center.Y);
            p2.Rotate(-angle);
            p3.Offset(-center.X, -center.Y);
            p3.Rotate(-angle);
            target.Offset(-center.X, -center.Y);
            target.Rotate(-angle);
            p1.Offset(-center.X, -center.Y);
            p1.Rotate(-angle);
            origin.Offset(-center.X, -center.Y);
            origin.Rotate(-angle);
            this.text.HeightFactor = (p2.Y + target.Y - p1.Y) / (p2.Y - p1.Y) * this.startHeightFactor;
            p2.Y += target.Y;
            p3.Y += target.Y;
            origin.Y = (origin.Y - p1.Y) * (p2.Y - p1.Y) / (p2.Y - target.Y - p1.Y) + p1.Y;
            p2.Rotate(angle);
            p2.Offset(center.X, center.Y);
            p3.Rotate(angle);
            p3.Offset(center.X, center.Y);
            origin.Rotate(angle);
            origin.Offset(center.X, center.Y);
            this.text.Position = origin;
            this.corners[2].CopyFrom(p2);
            this.corners[3].CopyFrom(p3);
            return true;
        }

        /// <summary>
        /// Applies the PreviewEdge3 arithmetic to text and moves corners 0 and 3, scaling the
        /// reference point's X about the fixed right edge.
        /// </summary>
        private bool ResizeByEdge3(IxtadorPoint point)
        {
            if (this.corners == null)
            {
                return false;
            }
            IxtadorPoint p0 = this.corners[0].Clone();
            IxtadorPoint p1 = this.corners[1].Clone();
            IxtadorPoint p2 = this.corners[2].Clone();
            IxtadorPoint p3 = this.corners[3].Clone();
            Matrix matrix = new Matrix();
            matrix.Scale(this.text.WidthFactor / IxtadorSimpleText.BaseSize, this.text.HeightFactor / IxtadorSimpleText.BaseSize, MatrixOrder.Append);
            matrix.Translate(0F, 0F, MatrixOrder.Append);
            matrix.Rotate(this.text.Angle * 180F / 3.1415927F, MatrixOrder.Append);
            matrix.Translate(this.text.Position.X, this.text.Position.Y, MatrixOrder.Append);
            IxtadorPoint origin = new IxtadorPoint();
            origin.Transform(matrix);
            matrix.Dispose();
            IxtadorPoint target = point.Clone();
            IxtadorPoint center = new IxtadorPoint((p0.X + p3.X) / 2F, (p0.Y + p3.Y) / 2F);
            float angle;
            if (p1.X - p0.X == 0F && p1.Y - p0.Y == 0F)
            {
                angle = (float)(Math.Atan2(p2.Y - p1.Y, p2.X - p1.X) - 1.5707963267948966);
            }
            else
            {
                angle = (float)Math.Atan2(p1.Y - p0.Y, p1.X - p0.X);
            }
            p0.Offset(-center.X, -center.Y);
            p0.Rotate(-angle);
            p3.Offset(-center.X, -center.Y);
            p3.Rotate(-angle);
            target.Offset(-center.X, -center.Y);
            target.Rotate(-angle);
            p1.Offset(-center.X, -center.Y);
            p1.Rotate(-angle);
            origin.Offset(-center.X, -center.Y);
            origin.Rotate(-angle);
            this.text.WidthFactor = (p0.X + target.X - p1.X) / (p0.X - p1.X) * this.startWidthFactor;
            p0.X += target.X;
            p3.X += target.X;
            origin.X = (origin.X - p1.X) * (p0.X - p1.X) / (p0.X - target.X - p1.X) + p1.X;
            p0.Rotate(angle);
            p0.Offset(center.X, center.Y);
            p3.Rotate(angle);
            p3.Offset(center.X, center.Y);
            origin.Rotate(angle);
            origin.Offset(center.X, center.Y);
            this.text.Position = origin;
            this.corners[0].CopyFrom(p0);
            this.corners[3].CopyFrom(p3);
            return true;
        }

        /// <summary>
        /// Starts an interactive handle drag. It finds the first handle under the mouse, sets state
        /// and anchorPoint for it, then pushes a point-getting action whose completion reaches
        /// OnPointResultArrived. If no handle is hit, nothing changes here.
        /// </summary>
        private void StartHotspotEditing(CanvasMouseEventArgs mouseEventArgs, IxtadorPoint[] points)
        {
            if (points != null)
            {
                bool found = false;
                IxtadorPoint startPoint = new IxtadorPoint();
                // Each pass tests corner i, then the edge from corner i to i+1, so the order is
                // corner 0, edge 0, corner 1, edge 1 and so on, and the first hit ends the loop.
                // On a tiny text where handles overlap, whichever comes first in that order wins.
                for (int i = 0; i < points.Length; i++)
                {
                    if (base.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, points[i]))
                    {
                        switch (i)
                        {
                            // The anchor is the diagonally opposite corner: 0 with 2, 1 with 3.
                            case 0:
                                this.state = EditState.Corner0;
                                this.anchorPoint = points[2].Clone();
                                break;

                            case 1:
                                this.state = EditState.Corner1;
                                this.anchorPoint = points[3].Clone();
                                break;

                            case 2:
                                this.state = EditState.Corner2;
                                this.anchorPoint = points[0].Clone();
                                break;

                            case 3:
                                this.state = EditState.Corner3;
                                this.anchorPoint = points[1].Clone();
                                break;
                        }
                        found = true;
                        startPoint.CopyFrom(points[i]);
                        break;
                    }
                    // (i + 1) % Length wraps the last edge back to corner 0, giving the left edge
                    // for i = 3.
                    IxtadorPoint middle = IxtadorPoint.MidPoint(points[i], points[(i + 1) % points.Length]);
                    // Edge handles are hit-tested only when the aspect ratio is free, matching
                    // DrawHotspots, which draws them only then.
                    if (!this.keepAspectRatio)
                    {
                        if (base.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, middle))
                        {
                            switch (i)
                            {
                                // The anchor is the midpoint of the opposite edge.
                                case 0:
                                    this.state = EditState.Edge0;
                                    this.anchorPoint = IxtadorPoint.MidPoint(points[2], points[3]);
                                    break;

                                case 1:
                                    this.state = EditState.Edge1;
                                    this.anchorPoint = IxtadorPoint.MidPoint(points[0], points[3]);
                                    break;

                                case 2:
                                    this.state = EditState.Edge2;
                                    this.anchorPoint = IxtadorPoint.MidPoint(points[0], points[1]);
                                    break;

                                case 3:
                                    this.state = EditState.Edge3;
                                    this.anchorPoint = IxtadorPoint.MidPoint(points[1], points[2]);
                                    break;
                            }
                            found = true;
                            startPoint.CopyFrom(middle);
                            break;
                        }
                    }
                }
                if (found)
                {
                    // A fresh getter is created for each drag; OnPointResultArrived removes it
                    // from the receiver when it reports back.
                    this.pointGetter = base.IActionReceiver.CreatePointGettingAction();
                    this.pointGetter.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.OnPointResultArrived);
                    // A fresh preview and the starting factors are taken now, so every ratio
                    // computed during this drag is measured against the text as it was at the
                    // press.
                    this.previewText = (IxtadorSimpleText)this.text.Clone();
                    this.startWidthFactor = this.previewText.WidthFactor;
                    this.startHeightFactor = this.previewText.HeightFactor;
                    base.IActionReceiver.PushAction(this.pointGetter);
                    this.pointGetter.Initialize(base.IActionReceiver);
                    // Seeding the getter's point with the handle position and moving the cursor
                    // there makes the drag start exactly on the handle, so the first preview shows
                    // no jump.
                    this.pointGetter.Point.CopyFrom(startPoint);
                    base.IActionReceiver.SetCursorPosition(startPoint.X, startPoint.Y);
                    mouseEventArgs.Handled = true;
                }
            }
        }

        /// <summary>
        /// Completion handler for the point getter. It removes the getter. On a non-cancelled
        /// result it opens an undo token, dispatches on state to the matching ResizeBy* method,
        /// and, if that changed the text, records one shape-property command and returns the token.
        /// On cancel only the getter is removed, and state is left as it was.
        /// </summary>
        private void OnPointResultArrived(object sender, ActionResultEventArgs e)
        {
            base.IActionReceiver.RemoveAction(this.pointGetter);
            bool flag = false;
            // Cloned before any resize, so the command holds the text as it was before this edit.
            IxtadorShape previousShape = this.text.Clone();
            if (!e.Cancel)
            {
                // The token's label comes from the string table by id; the token groups this
                // edit's command on the undo stack for this canvas.
                ActionToken actionToken = base.IActionReceiver.UndoRedoStack.IssueNewToken(base.IActionReceiver.CanvasId, StringTable.Get(36621));
                switch (this.state)
                {
                    case EditState.Corner0:
                        flag = this.ResizeByCorner0(this.pointGetter.Point);
                        break;

                    case EditState.Corner3:
                        flag = this.ResizeByCorner3(this.pointGetter.Point);
                        break;

                    case EditState.Corner2:
                        flag = this.ResizeByCorner2(this.pointGetter.Point);
                        break;

                    case EditState.Corner1:
                        flag = this.ResizeByCorner1(this.pointGetter.Point);
                        break;

                    case EditState.Edge3:
                        flag = this.ResizeByEdge3(this.pointGetter.Point);
                        break;

                    case EditState.Edge2:
                        flag = this.ResizeByEdge2(this.pointGetter.Point);
                        break;

                    case EditState.Edge1:
                        flag = this.ResizeByEdge1(this.pointGetter.Point);
                        break;

                    case EditState.Edge0:
                        flag = this.ResizeByEdge0(this.pointGetter.Point);
                        break;
                }
                // A refused resize (point on the anchor, or no corners) discards the token and
                // pushes a new getter. The state stays in the same corner or edge mode, so the
                // user picks again.
                if (!flag)
                {
                    base.IActionReceiver.UndoRedoStack.DisposeToken(actionToken);
                    this.pointGetter = base.IActionReceiver.CreatePointGettingAction();
                    this.pointGetter.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.OnPointResultArrived);
                    base.IActionReceiver.PushAction(this.pointGetter);
                    this.pointGetter.Initialize(base.IActionReceiver);
                    this.pointGetter.Point.CopyFrom(this.pointGetter.Point);
                    return;
                }
                // Completed stops Draw from painting previews of the finished drag.
                this.state = EditState.Completed;
                base.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                base.PerformActionCompleted(new ActionResultEventArgs(false, true));
                base.IActionReceiver.ShapePropertyChanged(this.text);
                // Built after the resize, so the command pairs the pre-edit clone with the resized
                // text.
                ICommand command = base.CreateShapePropertyChangedCmd(previousShape, this.text);
                actionToken.AddCommand(command);
                base.IActionReceiver.UndoRedoStack.ReturnToken(actionToken);
            }
        }

        /// <summary>
        /// Returns the text box in document coordinates, or null when CbnLowerLeft or CbnUpperRight
        /// is null. The four local corners pass through the same scale, rotate and translate chain
        /// that the Preview* and ResizeBy* methods rebuild for the reference point.
        /// </summary>
        private static IxtadorPoint[] GetCorners(IxtadorSimpleText simpleText)
        {
            if (simpleText.CbnLowerLeft != null)
            {
                if (simpleText.CbnUpperRight != null)
                {
                    IxtadorPoint[] array = new IxtadorPoint[4];
                    Matrix matrix = new Matrix();
                    matrix.Scale(simpleText.WidthFactor / IxtadorSimpleText.BaseSize, simpleText.HeightFactor / IxtadorSimpleText.BaseSize, MatrixOrder.Append);
                    matrix.Translate(0F, 0F, MatrixOrder.Append);
                    matrix.Rotate(simpleText.Angle * 180F / 3.1415927F, MatrixOrder.Append);
                    matrix.Translate(simpleText.Position.X, simpleText.Position.Y, MatrixOrder.Append);
                    // The order goes round the rectangle, so consecutive entries share a side and
                    // entries i and i+2 are diagonal. The anchor choices and edge midpoints
                    // elsewhere depend on that.
                    array[0] = new IxtadorPoint(simpleText.CbnLowerLeft);
                    array[1] = new IxtadorPoint(simpleText.CbnUpperRight.X, simpleText.CbnLowerLeft.Y);
                    array[2] = new IxtadorPoint(simpleText.CbnUpperRight);
                    array[3] = new IxtadorPoint(simpleText.CbnLowerLeft.X, simpleText.CbnUpperRight.Y);
                    IxtadorPoint.TransformPoints(matrix, array);
                    matrix.Dispose();
                    return array;
                }
            }
            return null;
        }

        /// <summary>
        /// Same closed quadrilateral as DrawOutline. The previews pass a mix of moved and fixed
        /// corners.
        /// </summary>
        private static void DrawFrame(IShapeDraw graphics, IxtadorPoint first, IxtadorPoint second, IxtadorPoint third, IxtadorPoint fourth)
        {
            graphics.DrawLine(first, second);
            graphics.DrawLine(second, third);
            graphics.DrawLine(third, fourth);
            graphics.DrawLine(fourth, first);
        }

        /// <summary>
        /// Resets previewText to the text's position before moving it, so each redraw shows the
        /// total offset from the press rather than adding to the last frame. Dragging from (5, 5)
        /// to (8, 4) draws the text moved by (3, −1).
        /// </summary>
        private void DrawMovingPreview(IShapeDraw graphics)
        {
            this.previewText.Position = this.text.Position.Clone();
            float num = this.moveCurrentPoint.X - this.moveStartPoint.X;
            float num2 = this.moveCurrentPoint.Y - this.moveStartPoint.Y;
            this.previewText.Move(num, num2);
            graphics.DrawShape(this.previewText);
        }

        /// <summary>
        /// Draws the four corner handles always, and the four edge-midpoint handles only when the
        /// aspect ratio is free. Nothing is drawn for a null array.
        /// </summary>
        private void DrawHotspots(IShapeDraw graphics, IxtadorPoint[] points)
        {
            if (points != null)
            {
                IxtadorPoint p0 = points[0];
                IxtadorPoint p1 = points[1];
                IxtadorPoint p2 = points[2];
                IxtadorPoint p3 = points[3];
                int color = base.IActionReceiver.Environment.EditableHotspotColor;
                // The handle size is the environment's pixel size passed through DistanceToReal,
                // as OnShape does for its selection distance.
                float num = base.IActionReceiver.DistanceToReal(base.IActionReceiver.Environment.HotspotPixelSize);
                graphics.DrawHotspot(p0, num, color);
                graphics.DrawHotspot(p1, num, color);
                graphics.DrawHotspot(p2, num, color);
                graphics.DrawHotspot(p3, num, color);
                if (!this.keepAspectRatio)
                {
                    graphics.DrawHotspot((p0.X + p1.X) / 2F, (p0.Y + p1.Y) / 2F, num, color);
                    graphics.DrawHotspot((p1.X + p2.X) / 2F, (p1.Y + p2.Y) / 2F, num, color);
                    graphics.DrawHotspot((p2.X + p3.X) / 2F, (p2.Y + p3.Y) / 2F, num, color);
                    graphics.DrawHotspot((p3.X + p0.X) / 2F, (p3.Y + p0.Y) / 2F, num, color);
                }
            }
        }

        /// <summary>
        /// Multi-selection counterpart of StartHotspotEditing. It hit-tests handles in the same
        /// order, adds the hit as a hotspot whose id equals its EditState value, and sets
        /// anchorPoint. On a hit it returns true and refreshes the preview and the starting factors
        /// for a later MoveSelectedHotspots or DrawMultipleEditing.
        /// </summary>
        public override bool AddHotspotsSelections(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(StringTable.Get(14097));
            }
            bool flag = false;
            IxtadorPoint[] points = SimpleTextEditingAction.GetCorners(this.text);
            // Nothing is selected when the text is not editable or has no box.
            if (this.IsShapeEditable(this.text) && points != null)
            {
                for (int i = 0; i < points.Length; i++)
                {
                    if (base.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, points[i]))
                    {
                        switch (i)
                        {
                            case 0:
                                base.AddHotspot(0);
                                this.anchorPoint = points[2].Clone();
                                break;

                            case 1:
                                base.AddHotspot(1);
                                this.anchorPoint = points[3].Clone();
                                break;

                            case 2:
                                base.AddHotspot(2);
                                this.anchorPoint = points[0].Clone();
                                break;

                            case 3:
                                // Corner 3's id is 4, the value of EditState.Corner3, not 3; the
                                // later casts back to EditState rely on this.
                                base.AddHotspot(4);
                                this.anchorPoint = points[1].Clone();
                                break;
                        }
                        flag = true;
                        break;
                    }
                    IxtadorPoint middle = IxtadorPoint.MidPoint(points[i], points[(i + 1) % points.Length]);
                    if (!this.keepAspectRatio)
                    {
                        if (base.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, middle))
                        {
                            switch (i)
                            {
                                case 0:
                                    base.AddHotspot(8);
                                    this.anchorPoint = IxtadorPoint.MidPoint(points[2], points[3]);
                                    break;

                                case 1:
                                    base.AddHotspot(16);
                                    this.anchorPoint = IxtadorPoint.MidPoint(points[0], points[3]);
                                    break;

                                case 2:
                                    base.AddHotspot(32);
                                    this.anchorPoint = IxtadorPoint.MidPoint(points[0], points[1]);
                                    break;

                                case 3:
                                    base.AddHotspot(64);
                                    this.anchorPoint = IxtadorPoint.MidPoint(points[1], points[2]);
                                    break;
                            }
                            flag = true;
                            break;
                        }
                    }
                }
                // Trims the selection to its first entry, so after this call at most one handle of
                // this text stays selected. Later code reads only SelectedHotspots[0].
                while (this.SelectedHotspotCount > 1)
                {
                    this.SelectedHotspots.RemoveAt(this.SelectedHotspots.Count - 1);
                }
            }
            if (flag)
            {
                this.previewText = (IxtadorSimpleText)this.text.Clone();
                this.startWidthFactor = this.previewText.WidthFactor;
                this.startHeightFactor = this.previewText.HeightFactor;
            }
            return flag;
        }

        /// <summary>
        /// Re-clones from text on every call before moving it, so dx and dy act as the total offset
        /// from the text's committed position.
        /// </summary>
        public override void DrawMovingShapes(IShapeDraw graphics, float dx, float dy)
        {
            if (this.IsShapeEditable(this.text))
            {
                graphics.SetDrawingColor(base.IActionReceiver.Environment.EditingShapeColor);
                this.previewText = (IxtadorSimpleText)this.text.Clone();
                this.previewText.Move(dx, dy);
                graphics.DrawShape(this.previewText);
            }
        }

        /// <summary>
        /// Preview for a multi-shape drag of the selected handle. The handle's current document
        /// position plus (dx, dy) is fed to the matching Preview* method. With no selected hotspot
        /// the local state stays Idle, and nothing is drawn.
        /// </summary>
        public override void DrawMultipleEditing(IShapeDraw graphics, float dx, float dy)
        {
            IxtadorPoint[] points = SimpleTextEditingAction.GetCorners(this.text);
            IxtadorPoint point = new IxtadorPoint();
            if (points != null)
            {
                if (points.Length >= 4)
                {
                    EditState hotspot = EditState.Idle;
                    if (this.SelectedHotspots.Count > 0)
                    {
                        int i = 0;
                        // Only the first selection is read; AddHotspotsSelections and
                        // ToggleHotspotsSelections trim the selection down to that one.
                        hotspot = (EditState)this.SelectedHotspots[i].Id;
                        // A fresh clone each frame, so the preview factors are recomputed from
                        // text and not from the last frame.
                        this.previewText = (IxtadorSimpleText)this.text.Clone();
                    }
                    if (hotspot == EditState.Corner0)
                    {
                        point.CopyFrom(points[0]);
                        point.X += dx;
                        point.Y += dy;
                        this.PreviewCorner0(graphics, point);
                        return;
                    }
                    if (hotspot == EditState.Corner1)
                    {
                        point.CopyFrom(points[1]);
                        point.X += dx;
                        point.Y += dy;
                        this.PreviewCorner1(graphics, point);
                        return;
                    }
                    if (hotspot == EditState.Corner2)
                    {
                        point.CopyFrom(points[2]);
                        point.X += dx;
                        point.Y += dy;
                        this.PreviewCorner2(graphics, point);
                        return;
                    }
                    if (hotspot == EditState.Corner3)
                    {
                        point.CopyFrom(points[3]);
                        point.X += dx;
                        point.Y += dy;
                        this.PreviewCorner3(graphics, point);
                        return;
                    }
                    if (hotspot == EditState.Edge0)
                    {
                        // Edge handles sit at side midpoints, in the same numbering used for
                        // hit-testing.
                        point.CopyFrom(IxtadorPoint.MidPoint(points[0], points[1]));
                        point.X += dx;
                        point.Y += dy;
                        this.PreviewEdge0(graphics, point);
                        return;
                    }
                    if (hotspot == EditState.Edge1)
                    {
                        point.CopyFrom(IxtadorPoint.MidPoint(points[1], points[2]));
                        point.X += dx;
                        point.Y += dy;
                        this.PreviewEdge1(graphics, point);
                        return;
                    }
                    if (hotspot == EditState.Edge2)
                    {
                        point.CopyFrom(IxtadorPoint.MidPoint(points[2], points[3]));
                        point.X += dx;
                        point.Y += dy;
                        this.PreviewEdge2(graphics, point);
                        return;
                    }
                    if (hotspot == EditState.Edge3)
                    {
                        point.CopyFrom(IxtadorPoint.MidPoint(points[3], points[0]));
                        point.X += dx;
                        point.Y += dy;
                        this.PreviewEdge3(graphics, point);
                    }
                }
            }
        }

        /// <summary>
        /// Highlights the one selected handle at its current position in the selected-hotspot
        /// colour. Nothing is drawn when the selection is empty or the text has no box.
        /// </summary>
        public override void DrawMultipleSelectedHotspots(IShapeDraw graphics)
        {
            int hotspotColor = base.IActionReceiver.Environment.EditingSelectedHotspotColor;
            float num = base.IActionReceiver.DistanceToReal(base.IActionReceiver.Environment.HotspotPixelSize);
            IxtadorPoint[] points = SimpleTextEditingAction.GetCorners(this.text);
            if (points != null)
            {
                if (points.Length >= 4)
                {
                    EditState hotspot = EditState.Idle;
                    if (this.SelectedHotspots.Count > 0)
                    {
                        int i = 0;
                        hotspot = (EditState)this.SelectedHotspots[i].Id;
                    }
                    if (hotspot == EditState.Corner0)
                    {
                        graphics.DrawHotspot(points[0], num, hotspotColor);
                        return;
                    }
                    if (hotspot == EditState.Corner1)
                    {
                        graphics.DrawHotspot(points[1], num, hotspotColor);
                        return;
                    }
                    if (hotspot == EditState.Corner2)
                    {
                        graphics.DrawHotspot(points[2], num, hotspotColor);
                        return;
                    }
                    if (hotspot == EditState.Corner3)
                    {
                        graphics.DrawHotspot(points[3], num, hotspotColor);
                        return;
                    }
                    if (hotspot == EditState.Edge0)
                    {
                        graphics.DrawHotspot(IxtadorPoint.MidPoint(points[0], points[1]), num, hotspotColor);
                        return;
                    }
                    if (hotspot == EditState.Edge1)
                    {
                        graphics.DrawHotspot(IxtadorPoint.MidPoint(points[1], points[2]), num, hotspotColor);
                        return;
                    }
                    if (hotspot == EditState.Edge2)
                    {
                        graphics.DrawHotspot(IxtadorPoint.MidPoint(points[2], points[3]), num, hotspotColor);
                        return;
                    }
                    if (hotspot == EditState.Edge3)
                    {
                        graphics.DrawHotspot(IxtadorPoint.MidPoint(points[3], points[0]), num, hotspotColor);
                    }
                }
            }
        }

        /// <summary>
        /// Commit side of DrawMultipleEditing. It moves the selected handle by (dx, dy) through the
        /// matching ResizeBy* method and, if that method changed the text, adds one command pairing
        /// a pre-edit clone with the result. The drag point comes from freshly computed corners,
        /// while the ResizeBy* arithmetic reads the cached corners array and the starting factors
        /// captured at selection time.
        /// </summary>
        public override void MoveSelectedHotspots(float dx, float dy, IList<ICommand> undoCommands)
        {
            IxtadorPoint[] points = SimpleTextEditingAction.GetCorners(this.text);
            IxtadorPoint point = new IxtadorPoint();
            IxtadorShape previousShape = this.text.Clone();
            bool flag = false;
            if (points != null && points.Length >= 4)
            {
                EditState hotspot = EditState.Idle;
                if (this.SelectedHotspots.Count > 0)
                {
                    int i = 0;
                    hotspot = (EditState)this.SelectedHotspots[i].Id;
                }
                if (hotspot == EditState.Corner0)
                {
                    point.CopyFrom(points[0]);
                    point.X += dx;
                    point.Y += dy;
                    flag = this.ResizeByCorner0(point);
                }
                else if (hotspot == EditState.Corner1)
                {
                    point.CopyFrom(points[1]);
                    point.X += dx;
                    point.Y += dy;
                    flag = this.ResizeByCorner1(point);
                }
                else if (hotspot == EditState.Corner2)
                {
                    point.CopyFrom(points[2]);
                    point.X += dx;
                    point.Y += dy;
                    flag = this.ResizeByCorner2(point);
                }
                else if (hotspot == EditState.Corner3)
                {
                    point.CopyFrom(points[3]);
                    point.X += dx;
                    point.Y += dy;
                    flag = this.ResizeByCorner3(point);
                }
                else if (hotspot == EditState.Edge0)
                {
                    point.CopyFrom(IxtadorPoint.MidPoint(points[0], points[1]));
                    point.X += dx;
                    point.Y += dy;
                    flag = this.ResizeByEdge0(point);
                }
                else if (hotspot == EditState.Edge1)
                {
                    point.CopyFrom(IxtadorPoint.MidPoint(points[1], points[2]));
                    point.X += dx;
                    point.Y += dy;
                    flag = this.ResizeByEdge1(point);
                }
                else if (hotspot == EditState.Edge2)
                {
                    point.CopyFrom(IxtadorPoint.MidPoint(points[2], points[3]));
                    point.X += dx;
                    point.Y += dy;
                    flag = this.ResizeByEdge2(point);
                }
                else if (hotspot == EditState.Edge3)
                {
                    point.CopyFrom(IxtadorPoint.MidPoint(points[3], points[0]));
                    point.X += dx;
                    point.Y += dy;
                    flag = this.ResizeByEdge3(point);
                }
                if (flag)
                {
                    ICommand iCommand = base.CreateShapePropertyChangedCmd(previousShape, this.text);
                    undoCommands.Add(iCommand);
                }
            }
        }

        /// <summary>
        /// Moves the whole text by (dx, dy) and records the change. A non-editable text is left
        /// alone and adds no command.
        /// </summary>
        public override void MoveShape(float dx, float dy, IList<ICommand> undoCommands)
        {
            if (this.IsShapeEditable(this.text))
            {
                IxtadorShape clone = this.text.Clone();
                this.text.Move(dx, dy);
                ICommand value = base.CreateShapePropertyChangedCmd(clone, this.text);
                undoCommands.Add(value);
            }
        }

        /// <summary>
        /// Rebuilds the corners cache on every call, then reports whether (x, y) is on any corner
        /// or edge midpoint. Midpoints are tested whatever keepAspectRatio is set to. When the flag
        /// is set, a midpoint hit in MouseDown reaches StartHotspotEditing, which skips edges and
        /// leaves the state Idle.
        /// </summary>
        public override bool OnHotspots(float x, float y)
        {
            this.corners = SimpleTextEditingAction.GetCorners(this.text);
            bool result = false;
            if (this.corners != null)
            {
                for (int i = 0; i < this.corners.Length; i++)
                {
                    if (base.OnHotspot(x, y, this.corners[i]))
                    {
                        result = true;
                        break;
                    }
                    IxtadorPoint middle = IxtadorPoint.MidPoint(this.corners[i], this.corners[(i + 1) % this.corners.Length]);
                    if (base.OnHotspot(x, y, middle))
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Hit test on the text's outline: true when the shortest distance is positive and at most
        /// half the selection pixel distance converted to document units. A distance of exactly
        /// zero does not count here.
        /// </summary>
        public override bool OnShape(float x, float y)
        {
            float num = this.text.ShortestDistanceFromPoint(new IxtadorPoint(x, y));
            if (num > 0F)
            {
                if (num <= base.IActionReceiver.DistanceToReal(base.IActionReceiver.Environment.SelectionPixelDistance) / 2F)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the same hit order and ids as AddHotspotsSelections, but toggles the hotspot.
        /// anchorPoint is set even when the toggle deselects. Afterwards the selection is trimmed
        /// to one, and on a hit previewText and the starting factors are refreshed.
        /// </summary>
        public override bool ToggleHotspotsSelections(float x, float y)
        {
            bool result = false;
            IxtadorPoint[] points = SimpleTextEditingAction.GetCorners(this.text);
            if (this.IsShapeEditable(this.text))
            {
                if (points != null)
                {
                    for (int i = 0; i < points.Length; i++)
                    {
                        if (base.OnHotspot(x, y, points[i]))
                        {
                            switch (i)
                            {
                                case 0:
                                    base.ToggleHotspot(0);
                                    this.anchorPoint = points[2].Clone();
                                    break;

                                case 1:
                                    base.ToggleHotspot(1);
                                    this.anchorPoint = points[3].Clone();
                                    break;

                                case 2:
                                    base.ToggleHotspot(2);
                                    this.anchorPoint = points[0].Clone();
                                    break;

                                case 3:
                                    base.ToggleHotspot(4);
                                    this.anchorPoint = points[1].Clone();
                                    break;
                            }
                            result = true;
                            break;
                        }
                        IxtadorPoint middle = IxtadorPoint.MidPoint(points[i], points[(i + 1) % points.Length]);
                        if (!this.keepAspectRatio)
                        {
                            if (base.OnHotspot(x, y, middle))
                            {
                                switch (i)
                                {
                                    case 0:
                                        base.ToggleHotspot(8);
                                        this.anchorPoint = IxtadorPoint.MidPoint(points[2], points[3]);
                                        break;

                                    case 1:
                                        base.ToggleHotspot(16);
                                        this.anchorPoint = IxtadorPoint.MidPoint(points[0], points[3]);
                                        break;

                                    case 2:
                                        base.ToggleHotspot(32);
                                        this.anchorPoint = IxtadorPoint.MidPoint(points[0], points[1]);
                                        break;

                                    case 3:
                                        base.ToggleHotspot(64);
                                        this.anchorPoint = IxtadorPoint.MidPoint(points[1], points[2]);
                                        break;
                                }
                                result = true;
                                break;
                            }
                        }
                    }
                    while (this.SelectedHotspotCount > 1)
                    {
                        this.SelectedHotspots.RemoveAt(this.SelectedHotspots.Count - 1);
                    }
                }
            }
            if (result)
            {
                this.previewText = (IxtadorSimpleText)this.text.Clone();
                this.startWidthFactor = this.previewText.WidthFactor;
                this.startHeightFactor = this.previewText.HeightFactor;
            }
            return result;
        }

        /// <summary>
        /// Commits a finished interactive rotation about RotationRefPoint under its own undo token.
        /// It also clears hotspot selections, and setting Completed keeps Draw from repainting the
        /// rotation preview.
        /// </summary>
        protected override void RotationCompleted(float rotationAngle)
        {
            this.state = EditState.Completed;
            ActionToken actionToken = base.IActionReceiver.UndoRedoStack.IssueNewToken(base.IActionReceiver.CanvasId, StringTable.Get(32205));
            IxtadorShape previousShape = this.text.Clone();
            this.text.Rotate(rotationAngle, this.RotationRefPoint);
            base.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
            base.ClearHotspotsSelections();
            base.IActionReceiver.ShapePropertyChanged(this.text);
            ICommand command = base.CreateShapePropertyChangedCmd(previousShape, this.text);
            actionToken.AddCommand(command);
            base.IActionReceiver.UndoRedoStack.ReturnToken(actionToken);
        }

        /// <summary>
        /// previewText keeps the rotation applied on earlier calls, so only the change since the
        /// last call is applied. Calls with 10 and then 25 rotate by 10 and then by 15, leaving 25
        /// in total.
        /// </summary>
        public override void DrawRotation(IShapeDraw graphics, float rotationAngle, IxtadorPoint rotationRefPoint)
        {
            int color = base.IActionReceiver.Environment.EditingShapeColor;
            this.previewText.Rotate(rotationAngle - this.lastRotationAngle, rotationRefPoint);
            graphics.SetDrawingColor(color);
            graphics.DrawShape(this.previewText);
            this.lastRotationAngle = rotationAngle;
        }

        /// <summary>
        /// Multi-selection rotation: rotates text about the given point and adds a command. It does
        /// nothing for a non-editable text.
        /// </summary>
        public override void RotateShape(float rotationAngle, IxtadorPoint rotationRefPoint, IList<ICommand> undoCommands)
        {
            if (this.IsShapeEditable(this.text))
            {
                if (this.ShapeRotatable)
                {
                    IxtadorShape previousShape = this.text.Clone();
                    this.text.Rotate(rotationAngle, rotationRefPoint);
                    ICommand value = base.CreateShapePropertyChangedCmd(previousShape, this.text);
                    undoCommands.Add(value);
                }
            }
        }

        /// <summary>
        /// Base initialization comes first; then the corners cache is built from text and the state
        /// reset to Idle. text must already be set.
        /// </summary>
        public override void Initialize(IActionReceiver actReceiver)
        {
            base.Initialize(actReceiver);
            this.corners = SimpleTextEditingAction.GetCorners(this.text);
            this.state = EditState.Idle;
        }

        /// <summary>
        /// For a left press on an editable text in the Idle state, the first of these wins:
        /// rotation, a handle (starting a resize) or the text body (starting a move). In that
        /// branch Handled is finally set to whether the state is no longer Idle. base.MouseDown
        /// runs on every path.
        /// </summary>
        public override void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(StringTable.Get(14097));
            }
            if (this.IsShapeEditable(this.text) && mouseEventArgs.Button == MouseButtons.Left)
            {
                if (this.state == EditState.Idle)
                {
                    // Rotation is checked before handles, so where a rotation hotspot overlaps a
                    // resize handle, the press rotates.
                    if (base.CanRotate(mouseEventArgs))
                    {
                        this.state = EditState.Rotating;
                        mouseEventArgs.Handled = true;
                    }
                    else if (this.OnHotspots(mouseEventArgs.X, mouseEventArgs.Y))
                    {
                        // Rebuilt from text once more before the drag starts, so
                        // StartHotspotEditing works on the same corners the ResizeBy* methods will
                        // use.
                        this.corners = SimpleTextEditingAction.GetCorners(this.text);
                        if (this.corners != null)
                        {
                            this.StartHotspotEditing(mouseEventArgs, this.corners);
                        }
                    }
                    else if (this.OnShape(mouseEventArgs.X, mouseEventArgs.Y))
                    {
                        // A double-click on the body clears hotspot selections and starts nothing;
                        // with Shift held no move starts either, and the state stays Idle.
                        if (mouseEventArgs.Clicks == 2)
                        {
                            base.ClearHotspotsSelections();
                        }
                        else if ((Control.ModifierKeys & Keys.Shift) == 0)
                        {
                            // The start and current points both begin at the press, so the first
                            // moving preview shows no offset.
                            this.state = EditState.Moving;
                            this.moveStartPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                            this.moveCurrentPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                            this.previewText = (IxtadorSimpleText)this.text.Clone();
                            mouseEventArgs.Handled = true;
                            this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                        }
                    }
                }
                mouseEventArgs.Handled = (this.state != EditState.Idle);
            }
            else if (this.state == EditState.Completed)
            {
                // A press outside the branch above while Completed returns the state to Idle and
                // is consumed.
                this.state = EditState.Idle;
                mouseEventArgs.Handled = true;
            }
            base.MouseDown(mouseEventArgs);
        }

        /// <summary>
        /// Ends only a body move. The offset is taken from the release position, not from
        /// moveCurrentPoint, and a zero offset returns to Idle without an undo entry. A release in
        /// any other state does nothing here.
        /// </summary>
        public override void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(StringTable.Get(14097));
            }
            if (this.state == EditState.Moving)
            {
                this.state = EditState.Idle;
                float num = mouseEventArgs.X - this.moveStartPoint.X;
                float num2 = mouseEventArgs.Y - this.moveStartPoint.Y;
                if (num != 0F || num2 != 0F)
                {
                    IxtadorShape previousShape = this.text.Clone();
                    ActionToken actionToken = base.IActionReceiver.UndoRedoStack.IssueNewToken(base.IActionReceiver.CanvasId, StringTable.Get(36662));
                    this.text.Move(num, num2);
                    base.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    base.ClearHotspotsSelections();
                    base.IActionReceiver.ShapePropertyChanged(this.text);
                    ICommand command = base.CreateShapePropertyChangedCmd(previousShape, this.text);
                    actionToken.AddCommand(command);
                    base.IActionReceiver.UndoRedoStack.ReturnToken(actionToken);
                }
            }
        }

        /// <summary>
        /// Each corner or edge state previews from the point getter's current point, and Moving and
        /// Rotating draw their own previews. Idle paints the committed text with its box and
        /// handles, and any other state, such as Completed, paints nothing.
        /// </summary>
        public override void Draw(IShapeDraw graphics)
        {
            graphics.SetDrawingColor(base.IActionReceiver.Environment.EditingShapeColor);
            switch (this.state)
            {
                case EditState.Corner0:
                    this.PreviewCorner0(graphics, this.pointGetter.Point.Clone());
                    return;

                case EditState.Corner1:
                    this.PreviewCorner1(graphics, this.pointGetter.Point.Clone());
                    return;

                case EditState.Corner2:
                    this.PreviewCorner2(graphics, this.pointGetter.Point.Clone());
                    return;

                case EditState.Corner3:
                    this.PreviewCorner3(graphics, this.pointGetter.Point.Clone());
                    return;

                case EditState.Edge0:
                    this.PreviewEdge0(graphics, this.pointGetter.Point.Clone());
                    return;

                case EditState.Edge1:
                    this.PreviewEdge1(graphics, this.pointGetter.Point.Clone());
                    return;

                case EditState.Edge2:
                    this.PreviewEdge2(graphics, this.pointGetter.Point.Clone());
                    return;

                case EditState.Edge3:
                    this.PreviewEdge3(graphics, this.pointGetter.Point.Clone());
                    return;

                case EditState.Moving:
                    this.DrawMovingPreview(graphics);
                    return;

                case EditState.Rotating:
                    base.DrawRotationSupportedHotspots(graphics, true);
                    return;

                case EditState.Idle:
                    break;

                default:
                    return;
            }
            // Idle path: the committed text, its dashed box and its handles, all drawn from the
            // cached corners, followed by the rotation hotspots and the editing boundary.
            graphics.DrawShape(this.text);
            if (this.corners != null)
            {
                graphics.EnableDashMode();
                SimpleTextEditingAction.DrawOutline(graphics, this.corners[0], this.corners[1], this.corners[2], this.corners[3]);
                graphics.DisableDashMode();
                this.DrawHotspots(graphics, this.corners);
            }
            base.DrawRotationSupportedHotspots(graphics, false);
            base.DrawEditingShapeBoundary(graphics, this.text);
        }

        /// <summary>
        /// Tracks the drag point while moving, picks the cursor, and always invalidates the action
        /// layers so the previews in Draw follow the mouse.
        /// </summary>
        public override void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(StringTable.Get(14097));
            }
            if (this.state == EditState.Moving)
            {
                this.moveCurrentPoint.Set(mouseEventArgs.X, mouseEventArgs.Y);
            }
            // The move cursor shows during a move, or when Idle with editing allowed and the mouse
            // on the outline but not on a handle. Because of short-circuit evaluation, OnShape and
            // OnHotspots (which refreshes corners) run only when Idle and editing is allowed.
            if (this.state == EditState.Moving || (this.state == EditState.Idle && base.IActionReceiver.Environment.AllowEditing && this.OnShape(mouseEventArgs.X, mouseEventArgs.Y) && !this.OnHotspots(mouseEventArgs.X, mouseEventArgs.Y)))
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
        /// Escape abandons the running operation; any other key goes to Nudge for the text. Escape
        /// while Idle is neither handled nor passed to Nudge.
        /// </summary>
        public override void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                if (this.state != EditState.Idle)
                {
                    // pointGetter is created only on entering one of these states, so only they
                    // terminate it.
                    if (this.state == EditState.Corner0 || this.state == EditState.Corner1 || this.state == EditState.Corner3 || this.state == EditState.Corner2 || this.state == EditState.Edge0 || this.state == EditState.Edge2 || this.state == EditState.Edge3 || this.state == EditState.Edge1)
                    {
                        this.pointGetter.Terminate();
                    }
                    base.PerformActionCompleted(new ActionResultEventArgs(true));
                    keyEventArgs.Handled = true;
                    this.state = EditState.Idle;
                    this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                }
            }
            else
            {
                base.Nudge(keyEventArgs, this.text);
            }
        }

        /// <summary>
        /// The same teardown as Escape, but it runs in every state, raises completion with its own
        /// arguments and also invalidates the shape layers.
        /// </summary>
        public override void Terminate()
        {
            if (this.state == EditState.Corner0 || this.state == EditState.Corner1 || this.state == EditState.Corner3 || this.state == EditState.Corner2 || this.state == EditState.Edge0 || this.state == EditState.Edge2 || this.state == EditState.Edge3 || this.state == EditState.Edge1)
            {
                this.pointGetter.Terminate();
            }
            this.state = EditState.Idle;
            base.PerformActionCompleted(new ActionResultEventArgs(true, false));
            this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
        }

        /// <summary>
        /// Adds no items of its own. The null check runs after the base call, so the base receives
        /// the list before it is checked.
        /// </summary>
        public override void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            base.AppendToContextMenu(menus);
            if (menus == null)
            {
                throw new ArgumentNullException(StringTable.Get(27424));
            }
        }
    }
}
