/*
 * Edits one text shape, driven by a mode field. In Ready it draws the text, a dashed frame through
 * its four box corners, and resize handles at the corners and, unless aspect ratio is kept, at the
 * edge midpoints. Pressing a handle stores the opposite anchor and the starting scales, then
 * pushes a point-getting child action. A Resize method turns that action's result into a new
 * ScaleX, ScaleY and Position with the anchor held fixed. Body drags move the text; rotation,
 * dialog editing and in-place editing also switch the mode. Committed resizes, moves, rotations
 * and dialog edits record undo from a clone taken first.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;

namespace Ixtador.Forms.Cad.Edit
{
    //////////////////
    /// 텍스트 도형은 수정 조건을 만족할 경우 회전을 고려한다.
    //////////////////
    public class TextEditingAction : ShapeEditingAction
    {
        /// <summary>
        /// Only records whether handles keep the aspect ratio. EditingText must be assigned before
        /// Initialize runs, because Initialize passes it to GetCorners, which dereferences it.
        /// </summary>
        public TextEditingAction(bool maintainTheAspectRatio)
        {
            // When true, only the four corner handles are drawn and hit-tested. The corner resize
            // methods snap the drag point onto a diagonal, so width and height change together;
            // edge handles, which change one scale alone, are offered only when this is false.
            maintainAspectRatio = maintainTheAspectRatio;
        }

        /// <summary>
        /// Also assigns the text, which creates the first preview clone through the EditingText
        /// setter.
        /// </summary>
        public TextEditingAction(IxtadorText text, bool maintainTheAspectRatio) : this(maintainTheAspectRatio)
        {
            EditingText = text;
        }

        /// <summary>
        /// Setting the text also replaces previewText with a fresh clone, so a null value throws
        /// from the Clone call. The setter does not touch the cached corners; they are refreshed by
        /// Initialize, OnHotspots or MouseDown.
        /// </summary>
        public IxtadorText EditingText
        {
            get
            {
                return editingText;
            }
            set
            {
                editingText = value;
                previewText = (IxtadorText)editingText.Clone();
            }
        }

        /// <summary>
        /// Pivot used by RotationCompleted: the center of the text's current boundary rectangle. It
        /// is recomputed on every read, so it follows earlier moves and resizes.
        /// </summary>
        protected override IxtadorPoint RotationRefPoint
        {
            get
            {
                IxtadorRectangle bounds = new IxtadorRectangle();
                editingText.Boundary(bounds);
                return bounds.Center;
            }
        }

        /// <summary>
        /// Exposes the same boundary-center computation as RotationRefPoint to outside callers.
        /// </summary>
        public override IxtadorPoint RotationPoint
        {
            get
            {
                IxtadorRectangle bounds = new IxtadorRectangle();
                editingText.Boundary(bounds);
                return bounds.Center;
            }
        }

        /// <summary>
        /// Text can always be rotated; RotateShape still checks this before changing the shape.
        /// </summary>
        public override bool ShapeRotatable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Draws the closed quadrilateral p0-p1-p2-p3 as four lines. Draw uses it in dashed mode
        /// for the frame through the cached corners.
        /// </summary>
        private static void DrawFrame(IShapeDraw graphics, IxtadorPoint p0, IxtadorPoint p1, IxtadorPoint p2, IxtadorPoint p3)
        {
            graphics.DrawLine(p0, p1);
            graphics.DrawLine(p1, p2);
            graphics.DrawLine(p2, p3);
            graphics.DrawLine(p3, p0);
        }

        /// <summary>
        /// Preview for dragging corner 0 (the CbnLowerLeft corner) while corner 2 stays fixed. It
        /// works in a frame where p0 is the origin and the p0→p1 edge lies on the positive X axis,
        /// snaps the drag point onto the diagonal through the anchor, and writes the resulting
        /// scales and position into previewText only. ResizeCorner0 repeats the same arithmetic on
        /// editingText, so a change here must be copied there.
        /// </summary>
        private void DrawCorner0Resize(IShapeDraw graphics, IxtadorPoint point)
        {
            // corners is null when the text has no box (see GetCorners); then nothing at all is
            // drawn, not even the text.
            if (corners != null)
            {
                // Local copies, so the frame changes below never disturb the cached corners.
                IxtadorPoint p0 = new IxtadorPoint(corners[0]);
                IxtadorPoint p1 = new IxtadorPoint(corners[1]);
                IxtadorPoint p2 = new IxtadorPoint(corners[2]);
                IxtadorPoint p3 = new IxtadorPoint(corners[3]);

                // Rebuilds the text's own transform in the same order as GetCorners: font-unit
                // scale, oblique shear, rotation converted from radians to degrees, then
                // translation. Each step is appended after the previous one.
                Matrix matrix = new Matrix();

                matrix.Scale(editingText.ScaleX / IxtadorText.FontUnitSize,
                    editingText.ScaleY / IxtadorText.FontUnitSize, MatrixOrder.Append);
                matrix.Shear((float)Math.Tan(editingText.ObliqueAngle), 0f, MatrixOrder.Append);
                matrix.Rotate(editingText.Rotation * 180f / 3.1415927f, MatrixOrder.Append);
                matrix.Translate(editingText.Position.X, editingText.Position.Y, MatrixOrder.Append);

                // A default point pushed through the text transform gives the world point for the
                // text's local origin. It goes through the same frame change as the corners and is
                // later handed to SetPosition.
                IxtadorPoint origin = new IxtadorPoint();
                origin.Transform(matrix);
                matrix.Dispose();

                IxtadorPoint target = new IxtadorPoint(point);

                // angle is the world direction of the p0→p1 edge; the frame below rotates by
                // -angle so that this edge lies along the X axis.
                float angle;
                // A zero-width box puts p1 on p0, and Atan2 of a zero vector gives no usable
                // direction. In that case the p1→p2 direction minus π/2 stands in for the p0→p1
                // direction, which is perpendicular to it in an unsheared box.
                if (p1.X - p0.X == 0f && p1.Y - p0.Y == 0f)
                {
                    angle = (float)(Math.Atan2(p2.Y - p1.Y, p2.X - p1.X) - 1.5707963267948966);
                }
                else
                {
                    angle = (float)Math.Atan2(p1.Y - p0.Y, p1.X - p0.X);
                }
                // Translate so p0 is the origin, then rotate by -angle. Now p1 sits on the X axis,
                // p3 carries the box height in Y, and the anchor is taken as (p1.X, p3.Y).
                p1.Offset(-p0.X, -p0.Y);
                p1.Rotate(-angle);
                p3.Offset(-p0.X, -p0.Y);
                p3.Rotate(-angle);
                target.Offset(-p0.X, -p0.Y);
                target.Rotate(-angle);
                origin.Offset(-p0.X, -p0.Y);
                origin.Rotate(-angle);
                // Compares the slope of the diagonal from p0 to the anchor with the slope from the
                // drag point to the anchor, then moves the drag point onto the diagonal along one
                // axis. Example: p1.X=10, p3.Y=5, drag point (-2,1). The diagonal slope 0.5 beats
                // 4/12, so Y becomes -0.5*(10+2)+5 = -1, giving (-2,-1).
                if (Math.Abs(p3.Y / p1.X) > Math.Abs((p3.Y - target.Y) / (p1.X - target.X)))
                {
                    target.Y = -p3.Y / p1.X * (p1.X - target.X) + p3.Y;
                }
                else
                {
                    // Here the drag point is at least as steep as the diagonal, so its Y is kept
                    // and X is placed on the diagonal at that height.
                    target.X = -p1.X / p3.Y * (p3.Y - target.Y) + p1.X;
                }
                // Each scale is the new span over the current span, times the scale captured when
                // the drag started. In the example both are (10+2)/10 = (5+1)/5 = 1.2.
                previewText.ScaleX = (p1.X - target.X) / p1.X * originalScaleX;
                previewText.ScaleY = (p3.Y - target.Y) / p3.Y * originalScaleY;
                // The dragged corner's neighbours follow it: p1 takes the new bottom Y and p3 the
                // new left X, while the anchor stays where it was.
                p1.Y = p1.Y + target.Y;
                p3.X = p3.X + target.X;
                // Scales the origin about the anchor by new span over old span; subtracting target
                // gives back the old span. In the example origin.X becomes (x-10)*1.2+10 and
                // origin.Y becomes (y-5)*1.2+5.
                origin.X = (origin.X - p1.X) * (p3.X - p1.X) / (p3.X - target.X - p1.X) + p1.X;
                origin.Y = (origin.Y - p3.Y) * (p1.Y - p3.Y) / (p1.Y - target.Y - p3.Y) + p3.Y;
                // Undoes the frame change, rotating back and then translating back, so every point
                // is in world coordinates again.
                p1.Rotate(angle);
                p1.Offset(p0.X, p0.Y);
                p3.Rotate(angle);
                p3.Offset(p0.X, p0.Y);
                target.Rotate(angle);
                target.Offset(p0.X, p0.Y);
                origin.Rotate(angle);
                origin.Offset(p0.X, p0.Y);
                // Only previewText changes; editingText stays untouched until the drag is
                // committed.
                previewText.SetPosition(origin);
                graphics.DrawShape(previewText);
                // The new frame is drawn dashed, and dash mode is switched off again so later
                // drawing is solid.
                graphics.EnableDashMode();
                DrawPreviewFrame(graphics, target, p1, p2, p3);
                graphics.DisableDashMode();
            }
        }

        /// <summary>
        /// Preview for dragging corner 1 (CbnUpperRight.X, CbnLowerLeft.Y) while corner 3 stays
        /// fixed. The steps match DrawCorner0Resize with p1 as the frame origin, so p0 lies on the
        /// negative X axis and the anchor is taken as (p0.X, p2.Y). ResizeCorner1 commits the same
        /// arithmetic.
        /// </summary>
        private void DrawCorner1Resize(IShapeDraw graphics, IxtadorPoint point)
        {
            if (corners != null)
            {
                IxtadorPoint p0 = new IxtadorPoint(corners[0]);
                IxtadorPoint p1 = new IxtadorPoint(corners[1]);
                IxtadorPoint p2 = new IxtadorPoint(corners[2]);
                IxtadorPoint p3 = new IxtadorPoint(corners[3]);

                Matrix matrix = new Matrix();

                matrix.Scale(editingText.ScaleX / IxtadorText.FontUnitSize,
                    editingText.ScaleY / IxtadorText.FontUnitSize, MatrixOrder.Append);
                matrix.Shear((float)Math.Tan(editingText.ObliqueAngle), 0f, MatrixOrder.Append);
                matrix.Rotate(editingText.Rotation * 180f / 3.1415927f, MatrixOrder.Append);
                matrix.Translate(editingText.Position.X, editingText.Position.Y, MatrixOrder.Append);

                IxtadorPoint origin = new IxtadorPoint();
                origin.Transform(matrix);
                matrix.Dispose();

                IxtadorPoint target = new IxtadorPoint(point);

                float angle;
                if (p1.X - p0.X == 0f && p1.Y - p0.Y == 0f)
                {
                    angle = (float)(Math.Atan2(p2.Y - p1.Y, p2.X - p1.X) - 1.5707963267948966);
                }
                else
                {
                    angle = (float)Math.Atan2(p1.Y - p0.Y, p1.X - p0.X);
                }
                // The frame origin is p1. Only p0, p2, the drag point and the origin are moved
                // into it; p3 is the anchor and is never changed.
                p0.Offset(-p1.X, -p1.Y);
                p0.Rotate(-angle);
                p2.Offset(-p1.X, -p1.Y);
                p2.Rotate(-angle);
                target.Offset(-p1.X, -p1.Y);
                target.Rotate(-angle);
                origin.Offset(-p1.X, -p1.Y);
                origin.Rotate(-angle);
                // The diagonal runs from p1 at the origin to the anchor at (p0.X, p2.Y). Its
                // slope, height over width, is compared with the slope from the drag point toward
                // the anchor.
                if (Math.Abs((p2.Y - p0.Y) / (p2.X - p0.X)) >
                    Math.Abs((target.Y - p2.Y) / (target.X - p0.X)))
                {
                    // Puts the drag point on that diagonal: at X=p0.X the formula gives p2.Y (the
                    // anchor), and at X=0 it gives 0 (p1).
                    target.Y = -(p2.Y - p0.Y) / (p2.X - p0.X) * (target.X - p0.X) + p2.Y;
                }
                else
                {
                    target.X = -(p2.X - p0.X) / (p2.Y - p0.Y) * (target.Y - p2.Y) + p0.X;
                }
                // Spans are measured from the anchor side: target.X - p0.X over p2.X - p0.X for
                // width, and p2.Y - target.Y over p2.Y - p0.Y for height.
                previewText.ScaleX = (target.X - p0.X) / (p2.X - p0.X) * originalScaleX;
                previewText.ScaleY = (target.Y - p2.Y) / (p0.Y - p2.Y) * originalScaleY;
                // p0 picks up the new bottom and p2 the new right side; the origin is then scaled
                // about the anchor as in DrawCorner0Resize.
                p0.Y = p0.Y + target.Y;
                p2.X = p2.X + target.X;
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
                previewText.SetPosition(origin);
                graphics.DrawShape(previewText);
                graphics.EnableDashMode();
                // The frame keeps the corner numbering, with the dragged point in place of p1.
                DrawPreviewFrame(graphics, p0, target, p2, p3);
                graphics.DisableDashMode();
            }
        }

        /// <summary>
        /// Preview for dragging corner 2 (CbnUpperRight) while corner 0 stays fixed. p2 is the
        /// frame origin, p1 lies below it and p3 to its left, and the anchor is taken as (p3.X,
        /// p1.Y). ResizeCorner2 commits the same arithmetic.
        /// </summary>
        private void DrawCorner2Resize(IShapeDraw graphics, IxtadorPoint point)
        {
            if (corners != null)
            {
                IxtadorPoint p0 = new IxtadorPoint(corners[0]);
                IxtadorPoint p1 = new IxtadorPoint(corners[1]);
                IxtadorPoint p2 = new IxtadorPoint(corners[2]);
                IxtadorPoint p3 = new IxtadorPoint(corners[3]);

                Matrix matrix = new Matrix();

                matrix.Scale(editingText.ScaleX / IxtadorText.FontUnitSize,
                    editingText.ScaleY / IxtadorText.FontUnitSize, MatrixOrder.Append);
                matrix.Shear((float)Math.Tan(editingText.ObliqueAngle), 0f, MatrixOrder.Append);
                matrix.Rotate(editingText.Rotation * 180f / 3.1415927f, MatrixOrder.Append);
                matrix.Translate(editingText.Position.X, editingText.Position.Y, MatrixOrder.Append);

                IxtadorPoint origin = new IxtadorPoint();
                origin.Transform(matrix);
                matrix.Dispose();

                IxtadorPoint target = new IxtadorPoint(point);

                float angle;
                if (p1.X - p0.X == 0f && p1.Y - p0.Y == 0f)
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
                // The diagonal runs from the anchor at (p3.X, p1.Y) to p2 at the origin. At X=p3.X
                // the snap formula gives p1.Y, and at X=0 it gives 0.
                if (Math.Abs((p3.Y - p1.Y) / (p1.X - p3.X)) >
                    Math.Abs((target.Y - p1.Y) / (target.X - p3.X)))
                {
                    target.Y = (p3.Y - p1.Y) / (p1.X - p3.X) * (target.X - p3.X) + p1.Y;
                }
                else
                {
                    target.X = (p1.X - p3.X) / (p3.Y - p1.Y) * (target.Y - p1.Y) + p3.X;
                }
                // Spans are measured from the anchor: target.X - p3.X over p1.X - p3.X, and
                // target.Y - p1.Y over p3.Y - p1.Y.
                previewText.ScaleX = (target.X - p3.X) / (p1.X - p3.X) * originalScaleX;
                previewText.ScaleY = (target.Y - p1.Y) / (p3.Y - p1.Y) * originalScaleY;
                // p3 takes the new top and p1 the new right side before the origin is scaled about
                // the anchor.
                p3.Y = p3.Y + target.Y;
                p1.X = p1.X + target.X;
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
                previewText.SetPosition(origin);
                graphics.DrawShape(previewText);
                graphics.EnableDashMode();
                // The dragged point replaces p2 in the frame; p0 is the fixed anchor.
                DrawPreviewFrame(graphics, p0, p1, target, p3);
                graphics.DisableDashMode();
            }
        }

        /// <summary>
        /// Preview for dragging corner 3 (CbnLowerLeft.X, CbnUpperRight.Y) while corner 1 stays
        /// fixed. p3 is the frame origin, p0 lies below it and p2 to its right, and the anchor is
        /// taken as (p2.X, p0.Y). ResizeCorner3 commits the same arithmetic.
        /// </summary>
        private void DrawCorner3Resize(IShapeDraw graphics, IxtadorPoint point)
        {
            if (corners != null)
            {
                IxtadorPoint p0 = new IxtadorPoint(corners[0]);
                IxtadorPoint p1 = new IxtadorPoint(corners[1]);
                IxtadorPoint p2 = new IxtadorPoint(corners[2]);
                IxtadorPoint p3 = new IxtadorPoint(corners[3]);

                Matrix matrix = new Matrix();

                matrix.Scale(editingText.ScaleX / IxtadorText.FontUnitSize,
                    editingText.ScaleY / IxtadorText.FontUnitSize, MatrixOrder.Append);
                matrix.Shear((float)Math.Tan(editingText.ObliqueAngle), 0f, MatrixOrder.Append);
                matrix.Rotate(editingText.Rotation * 180f / 3.1415927f, MatrixOrder.Append);
                matrix.Translate(editingText.Position.X, editingText.Position.Y, MatrixOrder.Append);

                IxtadorPoint origin = new IxtadorPoint();
                origin.Transform(matrix);
                matrix.Dispose();

                IxtadorPoint target = new IxtadorPoint(point);

                float angle;
                if (p1.X - p0.X == 0f && p1.Y - p0.Y == 0f)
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
                // The diagonal runs from p3 at the origin down to the anchor: at X=p2.X the snap
                // gives p0.Y, and at X=0 it gives 0.
                if (Math.Abs((p2.Y - p0.Y) / (p2.X - p0.X)) >
                    Math.Abs((target.Y - p0.Y) / (target.X - p2.X)))
                {
                    target.Y = -(p2.Y - p0.Y) / (p2.X - p0.X) * (target.X - p2.X) + p0.Y;
                }
                else
                {
                    target.X = -(p2.X - p0.X) / (p2.Y - p0.Y) * (target.Y - p0.Y) + p2.X;
                }
                // Spans are measured from the anchor. target.X - p2.X over p0.X - p2.X has both
                // terms negative, so the ratio stays positive; height is target.Y - p0.Y over p2.Y
                // - p0.Y.
                previewText.ScaleX = (target.X - p2.X) / (p0.X - p2.X) * originalScaleX;
                previewText.ScaleY = (target.Y - p0.Y) / (p2.Y - p0.Y) * originalScaleY;
                // p2 takes the new top and p0 the new left side before the origin is scaled about
                // the anchor.
                p2.Y = p2.Y + target.Y;
                p0.X = p0.X + target.X;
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
                previewText.SetPosition(origin);
                graphics.DrawShape(previewText);
                graphics.EnableDashMode();
                // The dragged point replaces p3 in the frame.
                DrawPreviewFrame(graphics, p0, p1, p2, target);
                graphics.DisableDashMode();
            }
        }

        /// <summary>
        /// Commits a corner-0 drag to editingText with the arithmetic of DrawCorner0Resize and
        /// stores the moved corners in the cache. It returns false and leaves the text unchanged
        /// when the point is within Tolerance of anchorPoint, which would collapse the box, or when
        /// there are no corners. Callers use false to skip the undo command or to restart point
        /// input.
        /// </summary>
        private bool ResizeCorner0(IxtadorPoint point)
        {
            // anchorPoint is the opposite corner recorded when the handle was picked; for this
            // method that is corner 2.
            if (point.IsEqual(anchorPoint, Tolerance))
            {
                return false;
            }
            if (corners == null)
            {
                return false;
            }
            IxtadorPoint p0 = new IxtadorPoint(corners[0]);
            IxtadorPoint p1 = new IxtadorPoint(corners[1]);
            IxtadorPoint p2 = new IxtadorPoint(corners[2]);
            IxtadorPoint p3 = new IxtadorPoint(corners[3]);

            Matrix matrix = new Matrix();

            matrix.Scale(editingText.ScaleX / IxtadorText.FontUnitSize,
                editingText.ScaleY / IxtadorText.FontUnitSize, MatrixOrder.Append);
            matrix.Shear((float)Math.Tan(editingText.ObliqueAngle), 0f, MatrixOrder.Append);
            matrix.Rotate(editingText.Rotation * 180f / 3.1415927f, MatrixOrder.Append);
            matrix.Translate(editingText.Position.X, editingText.Position.Y, MatrixOrder.Append);

            IxtadorPoint origin = new IxtadorPoint();
            origin.Transform(matrix);
            matrix.Dispose();

            IxtadorPoint target = new IxtadorPoint(point);

            float angle;
            if (p1.X - p0.X == 0f && p1.Y - p0.Y == 0f)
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

            ///////////////////////////
            ///  직사각형의 선행 변 중 누구의 기울기가 큰지 고려하여 연산량을 줄인다.
            ///////////////////////////
            if (Math.Abs(p3.Y / p1.X) > Math.Abs((p3.Y - target.Y) / (p1.X - target.X)))
            {
                // Y is moved onto the diagonal through the anchor, so width and height change by
                // the same factor; DrawCorner0Resize has a worked example.
                target.Y = -p3.Y / p1.X * (p1.X - target.X) + p3.Y;
            }
            else
            {
                target.X = -p1.X / p3.Y * (p3.Y - target.Y) + p1.X;
            }
            // New scales are relative to originalScaleX and originalScaleY, captured when the
            // handle was picked. If no handle was picked yet, the default of 1 is used.
            editingText.ScaleX = (p1.X - target.X) / p1.X * originalScaleX;
            editingText.ScaleY = (p3.Y - target.Y) / p3.Y * originalScaleY;
            p1.Y = p1.Y + target.Y;
            p3.X = p3.X + target.X;
            origin.X = (origin.X - p1.X) * (p3.X - p1.X) / (p3.X - target.X - p1.X) + p1.X;
            origin.Y = (origin.Y - p3.Y) * (p1.Y - p3.Y) / (p1.Y - target.Y - p3.Y) + p3.Y;
            p1.Rotate(angle);
            p1.Offset(p0.X, p0.Y);
            p3.Rotate(angle);
            p3.Offset(p0.X, p0.Y);
            target.Rotate(angle);
            target.Offset(p0.X, p0.Y);
            // Cached corners 0, 1 and 3 take their new positions, and corner 2, the anchor, keeps
            // its old one.
            corners[0].CopyFrom(target);
            origin.Rotate(angle);
            origin.Offset(p0.X, p0.Y);
            // The origin, scaled about the anchor and returned to world space, becomes the text's
            // new Position.
            editingText.SetPosition(origin);
            corners[3].CopyFrom(p3);
            corners[1].CopyFrom(p1);
            return true;
        }

        /// <summary>
        /// Commits a corner-1 drag, with corner 3 as the anchor, using the arithmetic of
        /// DrawCorner1Resize. The same two guards return false; p3 is not read because the anchor
        /// does not move.
        /// </summary>
        private bool ResizeCorner1(IxtadorPoint point)
        {
            if (point.IsEqual(anchorPoint, Tolerance))
            {
                return false;
            }
            if (corners == null)
            {
                return false;
            }
            IxtadorPoint p0 = new IxtadorPoint(corners[0]);
            IxtadorPoint p1 = new IxtadorPoint(corners[1]);
            IxtadorPoint p2 = new IxtadorPoint(corners[2]);

            Matrix matrix = new Matrix();

            matrix.Scale(editingText.ScaleX / IxtadorText.FontUnitSize,
                editingText.ScaleY / IxtadorText.FontUnitSize, MatrixOrder.Append);
            matrix.Shear((float)Math.Tan(editingText.ObliqueAngle), 0f, MatrixOrder.Append);
            matrix.Rotate(editingText.Rotation * 180f / 3.1415927f, MatrixOrder.Append);
            matrix.Translate(editingText.Position.X, editingText.Position.Y, MatrixOrder.Append);

            IxtadorPoint origin = new IxtadorPoint();
            origin.Transform(matrix);
            matrix.Dispose();

            IxtadorPoint target = new IxtadorPoint(point);

            float angle;
            if (p1.X - p0.X == 0f && p1.Y - p0.Y == 0f)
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
            if (Math.Abs((p2.Y - p0.Y) / (p2.X - p0.X)) >
                Math.Abs((target.Y - p2.Y) / (target.X - p0.X)))
            {
                target.Y = -(p2.Y - p0.Y) / (p2.X - p0.X) * (target.X - p0.X) + p2.Y;
            }
            else
            {
                target.X = -(p2.X - p0.X) / (p2.Y - p0.Y) * (target.Y - p2.Y) + p0.X;
            }
            // Scales are written to editingText itself, so any transform built from the text after
            // this point already uses them.
            editingText.ScaleX = (target.X - p0.X) / (p2.X - p0.X) * originalScaleX;
            editingText.ScaleY = (target.Y - p2.Y) / (p0.Y - p2.Y) * originalScaleY;
            p0.Y = p0.Y + target.Y;
            p2.X = p2.X + target.X;
            origin.X = (origin.X - p0.X) * (p2.X - p0.X) / (p2.X - target.X - p0.X) + p0.X;
            origin.Y = (origin.Y - p2.Y) * (p0.Y - p2.Y) / (p0.Y - target.Y - p2.Y) + p2.Y;
            // Rotate back and translate by p1, then store the new p0 and, below, the new p2 in the
            // cache.
            p0.Rotate(angle);
            p0.Offset(p1.X, p1.Y);
            corners[0].CopyFrom(p0);
            origin.Rotate(angle);
            origin.Offset(p1.X, p1.Y);
            editingText.SetPosition(origin);
            p2.Rotate(angle);
            p2.Offset(p1.X, p1.Y);
            corners[2].CopyFrom(p2);
            corners[0].CopyFrom(p0);
            return true;
        }

        /// <summary>
        /// Commits a corner-2 drag, with corner 0 as the anchor, using the arithmetic of
        /// DrawCorner2Resize and the same two guards.
        /// </summary>
        private bool ResizeCorner2(IxtadorPoint point)
        {
            if (point.IsEqual(anchorPoint, Tolerance))
            {
                return false;
            }
            if (corners == null)
            {
                return false;
            }
            IxtadorPoint p0 = new IxtadorPoint(corners[0]);
            IxtadorPoint p1 = new IxtadorPoint(corners[1]);
            IxtadorPoint p2 = new IxtadorPoint(corners[2]);
            IxtadorPoint p3 = new IxtadorPoint(corners[3]);

            Matrix matrix = new Matrix();

            matrix.Scale(editingText.ScaleX / IxtadorText.FontUnitSize,
                editingText.ScaleY / IxtadorText.FontUnitSize, MatrixOrder.Append);
            matrix.Shear((float)Math.Tan(editingText.ObliqueAngle), 0f, MatrixOrder.Append);
            matrix.Rotate(editingText.Rotation * 180f / 3.1415927f, MatrixOrder.Append);
            matrix.Translate(editingText.Position.X, editingText.Position.Y, MatrixOrder.Append);

            IxtadorPoint origin = new IxtadorPoint();
            origin.Transform(matrix);
            matrix.Dispose();

            IxtadorPoint target = new IxtadorPoint(point);

            float angle;
            if (p1.X - p0.X == 0f && p1.Y - p0.Y == 0f)
            {
                angle = (float)(Math.Atan2(p2.Y - p1.Y, p2.X - p1.X) - 1.5707963267948966);
            }
            else
            {
                angle = (float)Math.Atan2(p1.Y - p0.Y, p1.X - p0.X);
            }
            corners[2].CopyFrom(target);
            p1.Offset(-p2.X, -p2.Y);
            p1.Rotate(-angle);
            p3.Offset(-p2.X, -p2.Y);
            p3.Rotate(-angle);
            target.Offset(-p2.X, -p2.Y);
            target.Rotate(-angle);
            origin.Offset(-p2.X, -p2.Y);
            origin.Rotate(-angle);
            if (Math.Abs((p3.Y - p1.Y) / (p1.X - p3.X)) >
                Math.Abs((target.Y - p1.Y) / (target.X - p3.X)))
            {
                target.Y = (p3.Y - p1.Y) / (p1.X - p3.X) * (target.X - p3.X) + p1.Y;
            }
            else
            {
                target.X = (p1.X - p3.X) / (p3.Y - p1.Y) * (target.Y - p1.Y) + p3.X;
            }
            // Writes the committed scales; p1 and p3 are then moved to the new right side and top
            // and stored in the cache.
            editingText.ScaleX = (target.X - p3.X) / (p1.X - p3.X) * originalScaleX;
            editingText.ScaleY = (target.Y - p1.Y) / (p3.Y - p1.Y) * originalScaleY;
            p3.Y = p3.Y + target.Y;
            p1.X = p1.X + target.X;
            origin.X = (origin.X - p3.X) * (p1.X - p3.X) / (p1.X - target.X - p3.X) + p3.X;
            origin.Y = (origin.Y - p1.Y) * (p3.Y - p1.Y) / (p3.Y - target.Y - p1.Y) + p1.Y;
            p1.Rotate(angle);
            p1.Offset(p2.X, p2.Y);
            p3.Rotate(angle);
            p3.Offset(p2.X, p2.Y);
            corners[3].CopyFrom(p3);
            corners[1].CopyFrom(p1);
            origin.Rotate(angle);
            origin.Offset(p2.X, p2.Y);
            editingText.SetPosition(origin);
            return true;
        }

        /// <summary>
        /// Commits a corner-3 drag, with corner 1 as the anchor, using the arithmetic of
        /// DrawCorner3Resize and the same two guards.
        /// </summary>
        private bool ResizeCorner3(IxtadorPoint point)
        {
            if (point.IsEqual(anchorPoint, Tolerance))
            {
                return false;
            }
            if (corners == null)
            {
                return false;
            }
            IxtadorPoint p0 = new IxtadorPoint(corners[0]);
            IxtadorPoint p1 = new IxtadorPoint(corners[1]);
            IxtadorPoint p2 = new IxtadorPoint(corners[2]);
            IxtadorPoint p3 = new IxtadorPoint(corners[3]);
            IxtadorPoint target = new IxtadorPoint(point);

            Matrix matrix = new Matrix();

            matrix.Scale(editingText.ScaleX / IxtadorText.FontUnitSize,
                editingText.ScaleY / IxtadorText.FontUnitSize, MatrixOrder.Append);
            matrix.Shear((float)Math.Tan(editingText.ObliqueAngle), 0f, MatrixOrder.Append);
            matrix.Rotate(editingText.Rotation * 180f / 3.1415927f, MatrixOrder.Append);
            matrix.Translate(editingText.Position.X, editingText.Position.Y, MatrixOrder.Append);

            IxtadorPoint origin = new IxtadorPoint();
            origin.Transform(matrix);
            matrix.Dispose();

            float angle;
            if (p1.X - p0.X == 0f && p1.Y - p0.Y == 0f)
            {
                angle = (float)(Math.Atan2(p2.Y - p1.Y, p2.X - p1.X) - 1.5707963267948966);
            }
            else
            {
                angle = (float)Math.Atan2(p1.Y - p0.Y, p1.X - p0.X);
            }
            corners[3].CopyFrom(target);
            p0.Offset(-p3.X, -p3.Y);
            p0.Rotate(-angle);
            p2.Offset(-p3.X, -p3.Y);
            p2.Rotate(-angle);
            target.Offset(-p3.X, -p3.Y);
            target.Rotate(-angle);
            origin.Offset(-p3.X, -p3.Y);
            origin.Rotate(-angle);
            if (Math.Abs((p2.Y - p0.Y) / (p2.X - p0.X)) >
                Math.Abs((target.Y - p0.Y) / (target.X - p2.X)))
            {
                target.Y = -(p2.Y - p0.Y) / (p2.X - p0.X) * (target.X - p2.X) + p0.Y;
            }
            else
            {
                target.X = -(p2.X - p0.X) / (p2.Y - p0.Y) * (target.Y - p0.Y) + p2.X;
            }
            // Committed scales come from spans measured from the anchor, as in the preview.
            editingText.ScaleX = (target.X - p2.X) / (p0.X - p2.X) * originalScaleX;
            editingText.ScaleY = (target.Y - p0.Y) / (p2.Y - p0.Y) * originalScaleY;
            p2.Y = p2.Y + target.Y;
            p0.X = p0.X + target.X;
            origin.X = (origin.X - p2.X) * (p0.X - p2.X) / (p0.X - target.X - p2.X) + p2.X;
            origin.Y = (origin.Y - p0.Y) * (p2.Y - p0.Y) / (p2.Y - target.Y - p0.Y) + p0.Y;
            // Rotate back and translate by p3, then store the new p0 and p2 in the cache.
            p0.Rotate(angle);
            p0.Offset(p3.X, p3.Y);
            corners[0].CopyFrom(p0);
            p2.Rotate(angle);
            p2.Offset(p3.X, p3.Y);
            corners[2].CopyFrom(p2);
            corners[0].CopyFrom(p0);
            target.Rotate(angle);
            target.Offset(p3.X, p3.Y);
            origin.Rotate(angle);
            origin.Offset(p3.X, p3.Y);
            editingText.SetPosition(origin);
            return true;
        }

        /// <summary>
        /// Preview for dragging the midpoint of edge p3–p0 while the opposite edge p1–p2 stays
        /// fixed. The frame origin is that midpoint and X follows the p0→p1 direction, so only the
        /// X part of the drag, across the edge, changes the width; the Y part is ignored.
        /// ResizeEdge30 commits the same arithmetic.
        /// </summary>
        private void DrawEdge30Resize(IShapeDraw graphics, IxtadorPoint point)
        {
            if (corners != null)
            {
                IxtadorPoint p0 = new IxtadorPoint(corners[0]);
                IxtadorPoint p1 = new IxtadorPoint(corners[1]);
                IxtadorPoint p2 = new IxtadorPoint(corners[2]);
                IxtadorPoint p3 = new IxtadorPoint(corners[3]);

                Matrix matrix = new Matrix();

                matrix.Scale(editingText.ScaleX / IxtadorText.FontUnitSize,
                    editingText.ScaleY / IxtadorText.FontUnitSize, MatrixOrder.Append);
                matrix.Shear((float)Math.Tan(editingText.ObliqueAngle), 0f, MatrixOrder.Append);
                matrix.Rotate(editingText.Rotation * 180f / 3.1415927f, MatrixOrder.Append);
                matrix.Translate(editingText.Position.X, editingText.Position.Y, MatrixOrder.Append);

                IxtadorPoint origin = new IxtadorPoint();
                origin.Transform(matrix);
                matrix.Dispose();

                IxtadorPoint target = new IxtadorPoint(point);
                // pivot is where the edge handle is drawn, so in this frame target is the handle's
                // displacement from its start.
                IxtadorPoint pivot = new IxtadorPoint((p0.X + p3.X) / 2f, (p0.Y + p3.Y) / 2f);

                float angle;
                if (p1.X - p0.X == 0f && p1.Y - p0.Y == 0f)
                {
                    angle = (float)(Math.Atan2(p2.Y - p1.Y, p2.X - p1.X) - 1.5707963267948966);
                }
                else
                {
                    angle = (float)Math.Atan2(p1.Y - p0.Y, p1.X - p0.X);
                }
                p0.Offset(-pivot.X, -pivot.Y);
                p0.Rotate(-angle);
                p3.Offset(-pivot.X, -pivot.Y);
                p3.Rotate(-angle);
                target.Offset(-pivot.X, -pivot.Y);
                target.Rotate(-angle);
                p1.Offset(-pivot.X, -pivot.Y);
                p1.Rotate(-angle);
                origin.Offset(-pivot.X, -pivot.Y);
                origin.Rotate(-angle);
                // New width over old width, times the start scale. Example: p0.X=-5, p1.X=5,
                // target.X=-2 gives (-5-2-5)/(-5-5) = 1.2.
                previewText.ScaleX = (p0.X + target.X - p1.X) / (p0.X - p1.X) * originalScaleX;
                // Both corners of the dragged edge shift by the same amount, so the edge stays
                // parallel to its old position.
                p0.X = p0.X + target.X;
                p3.X = p3.X + target.X;
                // Origin X is scaled about the fixed side at p1.X. In the example an origin at
                // X=-5 moves to (-5-5)*(-12)/(-10)+5 = -7, which is where the new left side is.
                origin.X = (origin.X - p1.X) * (p0.X - p1.X) / (p0.X - target.X - p1.X) + p1.X;
                p0.Rotate(angle);
                p0.Offset(pivot.X, pivot.Y);
                p3.Rotate(angle);
                p3.Offset(pivot.X, pivot.Y);
                target.Rotate(angle);
                target.Offset(pivot.X, pivot.Y);
                p1.Rotate(angle);
                p1.Offset(pivot.X, pivot.Y);
                origin.Rotate(angle);
                origin.Offset(pivot.X, pivot.Y);
                previewText.SetPosition(origin);
                graphics.DrawShape(previewText);
                graphics.EnableDashMode();
                // p2 lies on the fixed edge and never went through the frame change, so the frame
                // uses its original position; p1 went into the frame and back.
                DrawPreviewFrame(graphics, p0, p1, p2, p3);
                graphics.DisableDashMode();
            }
        }

        /// <summary>
        /// Preview for dragging the midpoint of edge p2–p3 while edge p0–p1 stays fixed. Only the Y
        /// part of the drag in the rotated frame changes the height. ResizeEdge23 commits the same
        /// arithmetic.
        /// </summary>
        private void DrawEdge23Resize(IShapeDraw graphics, IxtadorPoint point)
        {
            if (corners != null)
            {
                IxtadorPoint p0 = new IxtadorPoint(corners[0]);
                IxtadorPoint p1 = new IxtadorPoint(corners[1]);
                IxtadorPoint p2 = new IxtadorPoint(corners[2]);
                IxtadorPoint p3 = new IxtadorPoint(corners[3]);

                Matrix matrix = new Matrix();

                matrix.Scale(editingText.ScaleX / IxtadorText.FontUnitSize,
                    editingText.ScaleY / IxtadorText.FontUnitSize, MatrixOrder.Append);
                matrix.Shear((float)Math.Tan(editingText.ObliqueAngle), 0f, MatrixOrder.Append);
                matrix.Rotate(editingText.Rotation * 180f / 3.1415927f, MatrixOrder.Append);
                matrix.Translate(editingText.Position.X, editingText.Position.Y, MatrixOrder.Append);

                IxtadorPoint origin = new IxtadorPoint();
                origin.Transform(matrix);
                matrix.Dispose();

                IxtadorPoint target = new IxtadorPoint(point);
                IxtadorPoint pivot = new IxtadorPoint((p2.X + p3.X) / 2f, (p2.Y + p3.Y) / 2f);

                float angle;
                if (p1.X - p0.X == 0f && p1.Y - p0.Y == 0f)
                {
                    angle = (float)(Math.Atan2(p2.Y - p1.Y, p2.X - p1.X) - 1.5707963267948966);
                }
                else
                {
                    angle = (float)Math.Atan2(p1.Y - p0.Y, p1.X - p0.X);
                }
                p2.Offset(-pivot.X, -pivot.Y);
                p2.Rotate(-angle);
                p3.Offset(-pivot.X, -pivot.Y);
                p3.Rotate(-angle);
                target.Offset(-pivot.X, -pivot.Y);
                target.Rotate(-angle);
                p1.Offset(-pivot.X, -pivot.Y);
                p1.Rotate(-angle);
                origin.Offset(-pivot.X, -pivot.Y);
                origin.Rotate(-angle);
                // New height, measured from p1 on the fixed edge, over the old height, times the
                // start scale.
                previewText.ScaleY = (p2.Y + target.Y - p1.Y) / (p2.Y - p1.Y) * originalScaleY;
                p2.Y = p2.Y + target.Y;
                p3.Y = p3.Y + target.Y;
                // Origin Y is scaled about the fixed edge at p1.Y.
                origin.Y = (origin.Y - p1.Y) * (p2.Y - p1.Y) / (p2.Y - target.Y - p1.Y) + p1.Y;
                p2.Rotate(angle);
                p2.Offset(pivot.X, pivot.Y);
                p3.Rotate(angle);
                p3.Offset(pivot.X, pivot.Y);
                target.Rotate(angle);
                target.Offset(pivot.X, pivot.Y);
                p1.Rotate(angle);
                p1.Offset(pivot.X, pivot.Y);
                origin.Rotate(angle);
                origin.Offset(pivot.X, pivot.Y);
                previewText.SetPosition(origin);
                graphics.DrawShape(previewText);
                graphics.EnableDashMode();
                DrawPreviewFrame(graphics, p0, p1, p2, p3);
                graphics.DisableDashMode();
            }
        }

        /// <summary>
        /// Preview for dragging the midpoint of edge p1–p2 while edge p3–p0 stays fixed. Only the X
        /// part of the drag in the rotated frame changes the width. ResizeEdge12 commits the same
        /// arithmetic.
        /// </summary>
        private void DrawEdge12Resize(IShapeDraw graphics, IxtadorPoint point)
        {
            if (corners != null)
            {
                IxtadorPoint p0 = new IxtadorPoint(corners[0]);
                IxtadorPoint p1 = new IxtadorPoint(corners[1]);
                IxtadorPoint p2 = new IxtadorPoint(corners[2]);
                IxtadorPoint p3 = new IxtadorPoint(corners[3]);

                Matrix matrix = new Matrix();

                matrix.Scale(editingText.ScaleX / IxtadorText.FontUnitSize,
                    editingText.ScaleY / IxtadorText.FontUnitSize, MatrixOrder.Append);
                matrix.Shear((float)Math.Tan(editingText.ObliqueAngle), 0f, MatrixOrder.Append);
                matrix.Rotate(editingText.Rotation * 180f / 3.1415927f, MatrixOrder.Append);
                matrix.Translate(editingText.Position.X, editingText.Position.Y, MatrixOrder.Append);

                IxtadorPoint origin = new IxtadorPoint();
                origin.Transform(matrix);
                matrix.Dispose();

                IxtadorPoint target = new IxtadorPoint(point);
                IxtadorPoint pivot = new IxtadorPoint((p1.X + p2.X) / 2f, (p1.Y + p2.Y) / 2f);

                float angle;
                if (p1.X - p0.X == 0f && p1.Y - p0.Y == 0f)
                {
                    angle = (float)(Math.Atan2(p2.Y - p1.Y, p2.X - p1.X) - 1.5707963267948966);
                }
                else
                {
                    angle = (float)Math.Atan2(p1.Y - p0.Y, p1.X - p0.X);
                }
                p1.Offset(-pivot.X, -pivot.Y);
                p1.Rotate(-angle);
                p2.Offset(-pivot.X, -pivot.Y);
                p2.Rotate(-angle);
                target.Offset(-pivot.X, -pivot.Y);
                target.Rotate(-angle);
                p0.Offset(-pivot.X, -pivot.Y);
                p0.Rotate(-angle);
                origin.Offset(-pivot.X, -pivot.Y);
                origin.Rotate(-angle);
                // Width from p0 on the fixed side to the moved side, over the old width.
                previewText.ScaleX = (p1.X + target.X - p0.X) / (p1.X - p0.X) * originalScaleX;
                p1.X = p1.X + target.X;
                p2.X = p2.X + target.X;
                // Origin X is scaled about p0.X, the fixed side.
                origin.X = (origin.X - p0.X) * (p1.X - p0.X) / (p1.X - target.X - p0.X) + p0.X;
                p1.Rotate(angle);
                p1.Offset(pivot.X, pivot.Y);
                p2.Rotate(angle);
                p2.Offset(pivot.X, pivot.Y);
                target.Rotate(angle);
                target.Offset(pivot.X, pivot.Y);
                p0.Rotate(angle);
                p0.Offset(pivot.X, pivot.Y);
                origin.Rotate(angle);
                origin.Offset(pivot.X, pivot.Y);
                previewText.SetPosition(origin);
                graphics.DrawShape(previewText);
                graphics.EnableDashMode();
                DrawPreviewFrame(graphics, p0, p1, p2, p3);
                graphics.DisableDashMode();
            }
        }

        /// <summary>
        /// Preview for dragging the midpoint of edge p0–p1 while edge p2–p3 stays fixed. Only the Y
        /// part of the drag changes the height, measured against p2. ResizeEdge01 commits the same
        /// arithmetic.
        /// </summary>
        private void DrawEdge01Resize(IShapeDraw graphics, IxtadorPoint point)
        {
            if (corners != null)
            {
                IxtadorPoint p0 = new IxtadorPoint(corners[0]);
                IxtadorPoint p1 = new IxtadorPoint(corners[1]);
                IxtadorPoint p2 = new IxtadorPoint(corners[2]);
                IxtadorPoint p3 = new IxtadorPoint(corners[3]);

                Matrix matrix = new Matrix();

                matrix.Scale(editingText.ScaleX / IxtadorText.FontUnitSize,
                    editingText.ScaleY / IxtadorText.FontUnitSize, MatrixOrder.Append);
                matrix.Shear((float)Math.Tan(editingText.ObliqueAngle), 0f, MatrixOrder.Append);
                matrix.Rotate(editingText.Rotation * 180f / 3.1415927f, MatrixOrder.Append);
                matrix.Translate(editingText.Position.X, editingText.Position.Y, MatrixOrder.Append);

                IxtadorPoint origin = new IxtadorPoint();
                origin.Transform(matrix);
                matrix.Dispose();

                IxtadorPoint target = new IxtadorPoint(point);
                IxtadorPoint pivot = new IxtadorPoint((p0.X + p1.X) / 2f, (p0.Y + p1.Y) / 2f);

                float angle;
                if (p1.X - p0.X == 0f && p1.Y - p0.Y == 0f)
                {
                    angle = (float)(Math.Atan2(p2.Y - p1.Y, p2.X - p1.X) - 1.5707963267948966);
                }
                else
                {
                    angle = (float)Math.Atan2(p1.Y - p0.Y, p1.X - p0.X);
                }
                p0.Offset(-pivot.X, -pivot.Y);
                p0.Rotate(-angle);
                p1.Offset(-pivot.X, -pivot.Y);
                p1.Rotate(-angle);
                target.Offset(-pivot.X, -pivot.Y);
                target.Rotate(-angle);
                p2.Offset(-pivot.X, -pivot.Y);
                p2.Rotate(-angle);
                origin.Offset(-pivot.X, -pivot.Y);
                origin.Rotate(-angle);
                // The pivot is the middle of this edge, so p0.Y is about 0 here. Example: p2.Y=6
                // and target.Y=-1 give (0-1-6)/(0-6) = 7/6.
                previewText.ScaleY = (p0.Y + target.Y - p2.Y) / (p0.Y - p2.Y) * originalScaleY;
                p0.Y = p0.Y + target.Y;
                p1.Y = p1.Y + target.Y;
                // Origin Y is scaled about p2.Y on the fixed top edge.
                origin.Y = (origin.Y - p2.Y) * (p0.Y - p2.Y) / (p0.Y - target.Y - p2.Y) + p2.Y;
                p0.Rotate(angle);
                p0.Offset(pivot.X, pivot.Y);
                p1.Rotate(angle);
                p1.Offset(pivot.X, pivot.Y);
                target.Rotate(angle);
                target.Offset(pivot.X, pivot.Y);
                p2.Rotate(angle);
                p2.Offset(pivot.X, pivot.Y);
                origin.Rotate(angle);
                origin.Offset(pivot.X, pivot.Y);
                previewText.SetPosition(origin);
                graphics.DrawShape(previewText);
                graphics.EnableDashMode();
                DrawPreviewFrame(graphics, p0, p1, p2, p3);
                graphics.DisableDashMode();
            }
        }

        /// <summary>
        /// Commits a drag of the p0–p1 edge using the arithmetic of DrawEdge01Resize and stores the
        /// new p0 and p1. It returns false when the point lies on anchorPoint, the midpoint of the
        /// opposite edge, or when there are no corners.
        /// </summary>
        private bool ResizeEdge01(IxtadorPoint point)
        {
            if (point.IsEqual(anchorPoint, Tolerance))
            {
                return false;
            }
            if (corners == null)
            {
                return false;
            }
            IxtadorPoint p0 = new IxtadorPoint(corners[0]);
            IxtadorPoint p1 = new IxtadorPoint(corners[1]);
            IxtadorPoint p2 = new IxtadorPoint(corners[2]);
            IxtadorPoint p3 = new IxtadorPoint(corners[3]);
            IxtadorPoint target = new IxtadorPoint(point);

            Matrix matrix = new Matrix();

            matrix.Scale(editingText.ScaleX / IxtadorText.FontUnitSize,
                editingText.ScaleY / IxtadorText.FontUnitSize, MatrixOrder.Append);
            matrix.Shear((float)Math.Tan(editingText.ObliqueAngle), 0f, MatrixOrder.Append);
            matrix.Rotate(editingText.Rotation * 180f / 3.1415927f, MatrixOrder.Append);
            matrix.Translate(editingText.Position.X, editingText.Position.Y, MatrixOrder.Append);

            IxtadorPoint origin = new IxtadorPoint();
            origin.Transform(matrix);
            matrix.Dispose();

            IxtadorPoint pivot = new IxtadorPoint((p0.X + p1.X) / 2f, (p0.Y + p1.Y) / 2f);

            float angle;
            if (p1.X - p0.X == 0f && p1.Y - p0.Y == 0f)
            {
                angle = (float)(Math.Atan2(p2.Y - p1.Y, p2.X - p1.X) - 1.5707963267948966);
            }
            else
            {
                angle = (float)Math.Atan2(p1.Y - p0.Y, p1.X - p0.X);
            }
            p0.Offset(-pivot.X, -pivot.Y);
            p0.Rotate(-angle);
            p1.Offset(-pivot.X, -pivot.Y);
            p1.Rotate(-angle);
            p3.Offset(-pivot.X, -pivot.Y);
            p3.Rotate(-angle);
            target.Offset(-pivot.X, -pivot.Y);
            target.Rotate(-angle);
            p2.Offset(-pivot.X, -pivot.Y);
            p2.Rotate(-angle);
            origin.Offset(-pivot.X, -pivot.Y);
            origin.Rotate(-angle);

            // Only ScaleY changes, so this edge drag never alters the width.
            editingText.ScaleY = (p0.Y + target.Y - p2.Y) / (p0.Y - p2.Y) * originalScaleY;
            p0.Y = p0.Y + target.Y;
            p1.Y = p1.Y + target.Y;
            origin.Y = (origin.Y - p2.Y) * (p0.Y - p2.Y) / (p0.Y - target.Y - p2.Y) + p2.Y;
            p0.Rotate(angle);
            p0.Offset(pivot.X, pivot.Y);
            p1.Rotate(angle);
            p1.Offset(pivot.X, pivot.Y);
            target.Rotate(angle);
            target.Offset(pivot.X, pivot.Y);
            p2.Rotate(angle);
            p2.Offset(pivot.X, pivot.Y);
            origin.Rotate(angle);
            origin.Offset(pivot.X, pivot.Y);
            editingText.SetPosition(origin);
            corners[0].CopyFrom(p0);
            corners[1].CopyFrom(p1);
            return true;
        }

        /// <summary>
        /// Commits a drag of the p1–p2 edge, with the midpoint of p0–p3 as the anchor, using the
        /// arithmetic of DrawEdge12Resize. Only ScaleX changes, and the moved p1 and p2 are stored.
        /// </summary>
        private bool ResizeEdge12(IxtadorPoint point)
        {
            if (point.IsEqual(anchorPoint, Tolerance))
            {
                return false;
            }
            if (corners == null)
            {
                return false;
            }
            IxtadorPoint p0 = new IxtadorPoint(corners[0]);
            IxtadorPoint p1 = new IxtadorPoint(corners[1]);
            IxtadorPoint p2 = new IxtadorPoint(corners[2]);

            Matrix matrix = new Matrix();

            matrix.Scale(editingText.ScaleX / IxtadorText.FontUnitSize,
                editingText.ScaleY / IxtadorText.FontUnitSize, MatrixOrder.Append);
            matrix.Shear((float)Math.Tan(editingText.ObliqueAngle), 0f, MatrixOrder.Append);
            matrix.Rotate(editingText.Rotation * 180f / 3.1415927f, MatrixOrder.Append);
            matrix.Translate(editingText.Position.X, editingText.Position.Y, MatrixOrder.Append);

            IxtadorPoint origin = new IxtadorPoint();
            origin.Transform(matrix);
            matrix.Dispose();

            IxtadorPoint target = new IxtadorPoint(point);
            IxtadorPoint pivot = new IxtadorPoint((p1.X + p2.X) / 2f, (p1.Y + p2.Y) / 2f);

            float angle;
            if (p1.X - p0.X == 0f && p1.Y - p0.Y == 0f)
            {
                angle = (float)(Math.Atan2(p2.Y - p1.Y, p2.X - p1.X) - 1.5707963267948966);
            }
            else
            {
                angle = (float)Math.Atan2(p1.Y - p0.Y, p1.X - p0.X);
            }
            p1.Offset(-pivot.X, -pivot.Y);
            p1.Rotate(-angle);
            p2.Offset(-pivot.X, -pivot.Y);
            p2.Rotate(-angle);
            target.Offset(-pivot.X, -pivot.Y);
            target.Rotate(-angle);
            p0.Offset(-pivot.X, -pivot.Y);
            p0.Rotate(-angle);
            origin.Offset(-pivot.X, -pivot.Y);
            origin.Rotate(-angle);
            // p0, on the fixed left side, is the reference for both the width ratio and the origin
            // scaling.
            editingText.ScaleX = (p1.X + target.X - p0.X) / (p1.X - p0.X) * originalScaleX;
            p1.X = p1.X + target.X;
            p2.X = p2.X + target.X;
            origin.X = (origin.X - p0.X) * (p1.X - p0.X) / (p1.X - target.X - p0.X) + p0.X;
            p1.Rotate(angle);
            p1.Offset(pivot.X, pivot.Y);
            p2.Rotate(angle);
            p2.Offset(pivot.X, pivot.Y);
            target.Rotate(angle);
            target.Offset(pivot.X, pivot.Y);
            origin.Rotate(angle);
            origin.Offset(pivot.X, pivot.Y);
            editingText.SetPosition(origin);
            corners[1].CopyFrom(p1);
            corners[2].CopyFrom(p2);
            return true;
        }

        /// <summary>
        /// Commits a drag of the p2–p3 edge, with the midpoint of p0–p1 as the anchor. Only ScaleY
        /// changes, and the moved p2 and p3 are stored.
        /// </summary>
        private bool ResizeEdge23(IxtadorPoint point)
        {
            if (point.IsEqual(anchorPoint, Tolerance))
            {
                return false;
            }
            if (corners == null)
            {
                return false;
            }
            IxtadorPoint p0 = new IxtadorPoint(corners[0]);
            IxtadorPoint p1 = new IxtadorPoint(corners[1]);
            IxtadorPoint p2 = new IxtadorPoint(corners[2]);
            IxtadorPoint p3 = new IxtadorPoint(corners[3]);

            Matrix matrix = new Matrix();

            matrix.Scale(editingText.ScaleX / IxtadorText.FontUnitSize,
                editingText.ScaleY / IxtadorText.FontUnitSize, MatrixOrder.Append);
            matrix.Shear((float)Math.Tan(editingText.ObliqueAngle), 0f, MatrixOrder.Append);
            matrix.Rotate(editingText.Rotation * 180f / 3.1415927f, MatrixOrder.Append);
            matrix.Translate(editingText.Position.X, editingText.Position.Y, MatrixOrder.Append);

            IxtadorPoint origin = new IxtadorPoint();
            origin.Transform(matrix);
            matrix.Dispose();

            IxtadorPoint target = new IxtadorPoint(point);
            IxtadorPoint pivot = new IxtadorPoint((p2.X + p3.X) / 2f, (p2.Y + p3.Y) / 2f);

            float angle;
            if (p1.X - p0.X == 0f && p1.Y - p0.Y == 0f)
            {
                angle = (float)(Math.Atan2(p2.Y - p1.Y, p2.X - p1.X) - 1.5707963267948966);
            }
            else
            {
                angle = (float)Math.Atan2(p1.Y - p0.Y, p1.X - p0.X);
            }
            p2.Offset(-pivot.X, -pivot.Y);
            p2.Rotate(-angle);
            p3.Offset(-pivot.X, -pivot.Y);
            p3.Rotate(-angle);
            target.Offset(-pivot.X, -pivot.Y);
            target.Rotate(-angle);
            p1.Offset(-pivot.X, -pivot.Y);
            p1.Rotate(-angle);
            origin.Offset(-pivot.X, -pivot.Y);
            origin.Rotate(-angle);

            // Height is measured from p1 on the fixed bottom edge.
            editingText.ScaleY = (p2.Y + target.Y - p1.Y) / (p2.Y - p1.Y) * originalScaleY;
            p2.Y = p2.Y + target.Y;
            p3.Y = p3.Y + target.Y;
            origin.Y = (origin.Y - p1.Y) * (p2.Y - p1.Y) / (p2.Y - target.Y - p1.Y) + p1.Y;
            p2.Rotate(angle);
            p2.Offset(pivot.X, pivot.Y);
            p3.Rotate(angle);
            p3.Offset(pivot.X, pivot.Y);
            target.Rotate(angle);
            target.Offset(pivot.X, pivot.Y);
            origin.Rotate(angle);
            origin.Offset(pivot.X, pivot.Y);
            editingText.SetPosition(origin);
            corners[2].CopyFrom(p2);
            corners[3].CopyFrom(p3);
            return true;
        }

        /// <summary>
        /// Commits a drag of the p3–p0 edge, with the midpoint of p1–p2 as the anchor. Only ScaleX
        /// changes, and the moved p0 and p3 are stored.
        /// </summary>
        private bool ResizeEdge30(IxtadorPoint point)
        {
            if (point.IsEqual(anchorPoint, Tolerance))
            {
                return false;
            }
            if (corners == null)
            {
                return false;
            }
            IxtadorPoint p0 = new IxtadorPoint(corners[0]);
            IxtadorPoint p1 = new IxtadorPoint(corners[1]);
            IxtadorPoint p2 = new IxtadorPoint(corners[2]);
            IxtadorPoint p3 = new IxtadorPoint(corners[3]);

            Matrix matrix = new Matrix();

            matrix.Scale(editingText.ScaleX / IxtadorText.FontUnitSize,
                editingText.ScaleY / IxtadorText.FontUnitSize, MatrixOrder.Append);
            matrix.Shear((float)Math.Tan(editingText.ObliqueAngle), 0f, MatrixOrder.Append);
            matrix.Rotate(editingText.Rotation * 180f / 3.1415927f, MatrixOrder.Append);
            matrix.Translate(editingText.Position.X, editingText.Position.Y, MatrixOrder.Append);

            IxtadorPoint origin = new IxtadorPoint();
            origin.Transform(matrix);
            matrix.Dispose();

            IxtadorPoint target = new IxtadorPoint(point);
            IxtadorPoint pivot = new IxtadorPoint((p0.X + p3.X) / 2f, (p0.Y + p3.Y) / 2f);

            float angle;
            if (p1.X - p0.X == 0f && p1.Y - p0.Y == 0f)
            {
                angle = (float)(Math.Atan2(p2.Y - p1.Y, p2.X - p1.X) - 1.5707963267948966);
            }
            else
            {
                angle = (float)Math.Atan2(p1.Y - p0.Y, p1.X - p0.X);
            }
            p0.Offset(-pivot.X, -pivot.Y);
            p0.Rotate(-angle);
            p3.Offset(-pivot.X, -pivot.Y);
            p3.Rotate(-angle);
            target.Offset(-pivot.X, -pivot.Y);
            target.Rotate(-angle);
            p1.Offset(-pivot.X, -pivot.Y);
            p1.Rotate(-angle);
            origin.Offset(-pivot.X, -pivot.Y);
            origin.Rotate(-angle);
            // Width is measured from p1 on the fixed right side. Old and new widths are both
            // negative, so the ratio stays positive until the edge crosses p1.
            editingText.ScaleX = (p0.X + target.X - p1.X) / (p0.X - p1.X) * originalScaleX;
            p0.X = p0.X + target.X;
            p3.X = p3.X + target.X;
            origin.X = (origin.X - p1.X) * (p0.X - p1.X) / (p0.X - target.X - p1.X) + p1.X;
            p0.Rotate(angle);
            p0.Offset(pivot.X, pivot.Y);
            p3.Rotate(angle);
            p3.Offset(pivot.X, pivot.Y);
            target.Rotate(angle);
            target.Offset(pivot.X, pivot.Y);
            p1.Rotate(angle);
            p1.Offset(pivot.X, pivot.Y);
            origin.Rotate(angle);
            origin.Offset(pivot.X, pivot.Y);
            editingText.SetPosition(origin);
            corners[0].CopyFrom(p0);
            corners[3].CopyFrom(p3);
            return true;
        }

        /// <summary>
        /// Starts an interactive resize when the press hits a handle. It walks the corners in
        /// order, testing each corner and then the midpoint of the edge to the next corner; the
        /// first hit picks the mode and the fixed anchor. On a hit it snapshots the preview and
        /// start scales, pushes a point-getting child action seeded at the handle and moves the
        /// cursor there. On a miss nothing changes and the event stays unhandled.
        /// </summary>
        private void BeginHotspotDrag(CanvasMouseEventArgs mouseEventArgs, IxtadorPoint[] points)
        {
            if (points != null)
            {
                // flag records whether any handle was hit; hotspot keeps that handle's world
                // position for seeding the child action.
                bool flag = false;
                IxtadorPoint hotspot = new IxtadorPoint();

                // Because corner i is tested before the midpoint after it, a press that reaches
                // both, on a tiny box, picks the corner.
                for (int i = 0; i < points.Length; i++)
                {
                    if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, points[i]))
                    {
                        switch (i)
                        {
                            case 0:
                                mode = EditMode.ResizeCorner0;
                                // Each corner's anchor is the diagonally opposite corner: 0 with
                                // 2, 1 with 3.
                                anchorPoint = new IxtadorPoint(points[2]);
                                break;
                            case 1:
                                mode = EditMode.ResizeCorner1;
                                anchorPoint = new IxtadorPoint(points[3]);
                                break;
                            case 2:
                                mode = EditMode.ResizeCorner2;
                                anchorPoint = new IxtadorPoint(points[0]);
                                break;
                            case 3:
                                mode = EditMode.ResizeCorner3;
                                anchorPoint = new IxtadorPoint(points[1]);
                                break;
                        }
                        flag = true;
                        hotspot.CopyFrom(points[i]);
                        break;
                    }
                    // For i = 0 to 3 this gives edges 01, 12, 23 and 30; the modulo wraps corner 3
                    // back to corner 0.
                    IxtadorPoint midPoint = IxtadorPoint.MidPoint(points[i], points[(i + 1) % points.Length]);
                    if (!maintainAspectRatio)
                    {
                        if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, midPoint))
                        {
                            switch (i)
                            {
                                case 0:
                                    mode = EditMode.ResizeEdge01;
                                    // An edge's anchor is the midpoint of the opposite edge; for
                                    // example, edge 01 is held by the midpoint of 23.
                                    anchorPoint = IxtadorPoint.MidPoint(points[2], points[3]);
                                    break;
                                case 1:
                                    mode = EditMode.ResizeEdge12;
                                    anchorPoint = IxtadorPoint.MidPoint(points[0], points[3]);
                                    break;
                                case 2:
                                    mode = EditMode.ResizeEdge23;
                                    anchorPoint = IxtadorPoint.MidPoint(points[0], points[1]);
                                    break;
                                case 3:
                                    mode = EditMode.ResizeEdge30;
                                    anchorPoint = IxtadorPoint.MidPoint(points[1], points[2]);
                                    break;
                            }
                            flag = true;
                            hotspot.CopyFrom(midPoint);
                            break;
                        }
                    }
                }

                if (flag)
                {
                    // The child action collects the drag point. OnPointGettingCompleted applies
                    // it, and Draw reads its Point on every frame to build the preview.
                    pointGettingAction = IActionReceiver.CreatePointGettingAction();
                    pointGettingAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(OnPointGettingCompleted);
                    // Fresh clone and starting scales: every resize multiplies a span ratio by
                    // this captured value, not by a scale the preview has already changed.
                    previewText = (IxtadorText)editingText.Clone();
                    originalScaleX = previewText.ScaleX;
                    originalScaleY = previewText.ScaleY;
                    // Pushed before Initialize. Its Point is seeded afterwards with the handle
                    // position, so the first preview uses a ratio of 1 and matches the unchanged
                    // text.
                    IActionReceiver.PushAction(pointGettingAction);
                    pointGettingAction.Initialize(IActionReceiver);
                    pointGettingAction.Point.CopyFrom(hotspot);
                    // The cursor is placed exactly on the handle, so later mouse motion starts
                    // from the handle's position.
                    IActionReceiver.SetCursorPosition(hotspot.X, hotspot.Y);
                    mouseEventArgs.Handled = true;
                }
            }
        }

        /// <summary>
        /// Handles the end of the point-getting child action. It removes the action and, unless it
        /// was canceled, applies the resize for the current mode inside a new undo token. A
        /// rejected point disposes the token and restarts point input from the same point. An
        /// accepted one marks the action Completed and records one command holding the before and
        /// after states.
        /// </summary>
        private void OnPointGettingCompleted(object sender, ActionResultEventArgs e)
        {
            IActionReceiver.RemoveAction(pointGettingAction);
            bool flag = false;
            // Clone taken before any resize, so the undo command can restore the previous scales
            // and position.
            IxtadorShape oldShape = editingText.Clone();

            if (!e.Canceled)
            {
                // The token is issued before the change; it is then either returned with the
                // command or disposed when the resize is rejected.
                ActionToken actionToken = IActionReceiver.UndoRedoStack.IssueNewToken(
                    IActionReceiver.CanvasId, StringTable.Get(36621));
                EditMode currentMode = mode;
                if (currentMode == EditMode.ResizeCorner0)
                {
                    flag = ResizeCorner0(pointGettingAction.Point);
                }
                else if (currentMode == EditMode.ResizeCorner3)
                {
                    flag = ResizeCorner3(pointGettingAction.Point);
                }
                else if (currentMode == EditMode.ResizeCorner2)
                {
                    flag = ResizeCorner2(pointGettingAction.Point);
                }
                else if (currentMode == EditMode.ResizeCorner1)
                {
                    flag = ResizeCorner1(pointGettingAction.Point);
                }
                else if (currentMode == EditMode.ResizeEdge30)
                {
                    flag = ResizeEdge30(pointGettingAction.Point);
                }
                else if (currentMode == EditMode.ResizeEdge23)
                {
                    flag = ResizeEdge23(pointGettingAction.Point);
                }
                else if (currentMode == EditMode.ResizeEdge12)
                {
                    flag = ResizeEdge12(pointGettingAction.Point);
                }
                else if (currentMode == EditMode.ResizeEdge01)
                {
                    flag = ResizeEdge01(pointGettingAction.Point);
                }
                // Resize returns false when the point lies on the anchor or corners are missing. A
                // fresh child action with the same handler is pushed so the drag can go on; the
                // old one was already removed at the top.
                if (!flag)
                {
                    IActionReceiver.UndoRedoStack.DisposeToken(actionToken);
                    // Saved before pointGettingAction is overwritten, so the new child action
                    // starts at the rejected point.
                    IxtadorPoint lastPoint = pointGettingAction.Point;
                    pointGettingAction = IActionReceiver.CreatePointGettingAction();
                    pointGettingAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(OnPointGettingCompleted);
                    IActionReceiver.PushAction(pointGettingAction);
                    pointGettingAction.Initialize(IActionReceiver);
                    pointGettingAction.Point.CopyFrom(lastPoint);
                    return;
                }
                // Completed makes the next left press in MouseDown only reset the mode to Ready
                // and be consumed.
                mode = EditMode.Completed;
                IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                PerformActionCompleted(new ActionResultEventArgs(false, true));
                IActionReceiver.ShapePropertyChanged(editingText);
                // The command pairs the clone taken before the drag with the now modified
                // editingText.
                ICommand command = CreateShapePropertyChangedCmd(oldShape, editingText);
                actionToken.AddCommand(command);
                IActionReceiver.UndoRedoStack.ReturnToken(actionToken);
            }
        }

        /// <summary>
        /// Maps the text's local box, CbnLowerLeft to CbnUpperRight, into world space with the
        /// scale, shear, rotation and translation also used by the resize code. It returns null
        /// when either box corner is null. Otherwise it returns four new points ordered lower-left,
        /// lower-right, upper-right, upper-left of the local box; every index-based handle and
        /// anchor rule in the class depends on this order.
        /// </summary>
        private static IxtadorPoint[] GetCorners(IxtadorText text)
        {
            if (text.CbnLowerLeft != null)
            {
                if (text.CbnUpperRight != null)
                {
                    IxtadorPoint[] array = new IxtadorPoint[4];
                    Matrix matrix = new Matrix();
                    // Scale divides by FontUnitSize. Shear(tan(ObliqueAngle), 0) then shifts X in
                    // proportion to Y, so the upper corners move sideways for an oblique text.
                    matrix.Scale(text.ScaleX / IxtadorText.FontUnitSize,
                        text.ScaleY / IxtadorText.FontUnitSize, MatrixOrder.Append);
                    matrix.Shear((float)Math.Tan(text.ObliqueAngle), 0f, MatrixOrder.Append);
                    matrix.Rotate(text.Rotation * 180f / 3.1415927f, MatrixOrder.Append);
                    matrix.Translate(text.Position.X, text.Position.Y, MatrixOrder.Append);
                    array[0] = new IxtadorPoint(text.CbnLowerLeft);
                    // Mixed corners: index 1 takes the upper-right X with the lower-left Y, and
                    // index 3 the reverse.
                    array[1] = new IxtadorPoint(text.CbnUpperRight.X, text.CbnLowerLeft.Y);
                    array[2] = new IxtadorPoint(text.CbnUpperRight);
                    array[3] = new IxtadorPoint(text.CbnLowerLeft.X, text.CbnUpperRight.Y);
                    IxtadorPoint.TransformPoints(matrix, array);
                    matrix.Dispose();
                    return array;
                }
            }
            return null;
        }

        /// <summary>
        /// Closes the previewed quadrilateral through the four given points; callers pass the
        /// dragged point in place of its corner.
        /// </summary>
        private static void DrawPreviewFrame(IShapeDraw graphics, IxtadorPoint p0, IxtadorPoint p1, IxtadorPoint p2, IxtadorPoint p3)
        {
            graphics.DrawLine(p0, p1);
            graphics.DrawLine(p1, p2);
            graphics.DrawLine(p2, p3);
            graphics.DrawLine(p3, p0);
        }

        /// <summary>
        /// Preview for a body drag. The clone is reset to the text's real position and then moved
        /// by the full delta from moveStartPoint, so repeated redraws do not add the delta up.
        /// Example: start (5,5) and current (8,4) always give a move of (3,-1) from Position.
        /// </summary>
        private void DrawMovingPreview(IShapeDraw graphics)
        {
            previewText.SetPosition(IxtadorPoint.FromVertex(editingText.Position));
            float num = moveCurrentPoint.X - moveStartPoint.X;
            float num2 = moveCurrentPoint.Y - moveStartPoint.Y;
            previewText.Move(num, num2);
            graphics.DrawShape(previewText);
        }

        /// <summary>
        /// Context-menu handler that hands the text to a TextBoxEditingAction pushed on top of this
        /// action. The InPlaceEditing mode keeps MouseDown from starting other edits and lets
        /// Escape and Terminate end the child action.
        /// </summary>
        private void OnInPlaceEditClick(object sender, EventArgs e)
        {
            mode = EditMode.InPlaceEditing;
            textBoxEditingAction = new TextBoxEditingAction();
            textBoxEditingAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(OnTextBoxEditingCompleted);
            textBoxEditingAction.EditingText = editingText;
            IActionReceiver.PushAction(textBoxEditingAction);
            textBoxEditingAction.Initialize(IActionReceiver);
        }

        /// <summary>
        /// Opens the modal text dialog, as a double-click on the text does.
        /// </summary>
        private void OnDialogEditClick(object sender, EventArgs e)
        {
            ShowTextEditingDialog();
        }

        /// <summary>
        /// Ends in-place editing. It removes the child action and invalidates the text only if the
        /// edit was kept, but always recomputes corners, because the text's box may have changed,
        /// before returning to Ready.
        /// </summary>
        private void OnTextBoxEditingCompleted(object sender, ActionResultEventArgs e)
        {
            IActionReceiver.RemoveAction(textBoxEditingAction);

            if (!e.Canceled)
            {
                editingText.Invalidate();
            }
            corners = GetCorners(editingText);
            IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
            mode = EditMode.Ready;
        }

        /// <summary>
        /// Draws the corner handles and, when aspect ratio is not kept, the four edge midpoints;
        /// these are the handles that BeginHotspotDrag accepts.
        /// </summary>
        private void DrawHotspots(IShapeDraw graphics, IxtadorPoint[] points)
        {
            if (points != null)
            {
                IxtadorPoint p0 = points[0];
                IxtadorPoint p1 = points[1];
                IxtadorPoint p2 = points[2];
                IxtadorPoint p3 = points[3];

                int hotspotColor = IActionReceiver.Environment.EditableHotspotColor;
                // Handle size is given in pixels and converted to world units, so handles look the
                // same size at any zoom.
                float hotspotRadius = IActionReceiver.DistanceToReal(IActionReceiver.Environment.HotspotPixelSize);
                graphics.DrawHotspot(p0, hotspotRadius, hotspotColor);
                graphics.DrawHotspot(p1, hotspotRadius, hotspotColor);
                graphics.DrawHotspot(p2, hotspotRadius, hotspotColor);
                graphics.DrawHotspot(p3, hotspotRadius, hotspotColor);

                if (!maintainAspectRatio)
                {
                    graphics.DrawHotspot((p0.X + p1.X) / 2f, (p0.Y + p1.Y) / 2f,
                        hotspotRadius, hotspotColor);
                    graphics.DrawHotspot((p1.X + p2.X) / 2f, (p1.Y + p2.Y) / 2f,
                        hotspotRadius, hotspotColor);
                    graphics.DrawHotspot((p2.X + p3.X) / 2f, (p2.Y + p3.Y) / 2f,
                        hotspotRadius, hotspotColor);
                    graphics.DrawHotspot((p3.X + p0.X) / 2f, (p3.Y + p0.Y) / 2f,
                        hotspotRadius, hotspotColor);
                }
            }
        }

        /// <summary>
        /// Draws the TextBoxWidth by TextBoxHeight layout box as a dashed outline. It extends
        /// toward positive X and negative Y from the text position in the text's rotated frame, and
        /// unlike the handle frame it applies no scale or shear.
        /// </summary>
        private void DrawTextBoundary(IShapeDraw graphics)
        {
            int colorIndex = IActionReceiver.Environment.ActionGuidesAndTextColor;

            graphics.SetDrawingColor(colorIndex);
            graphics.EnableDashMode();
            DrawLocalRectangle(graphics, 0f, 0f, editingText.TextBoxWidth,
                -editingText.TextBoxHeight);
            graphics.DisableDashMode();
        }

        /// <summary>
        /// Shows the modal text dialog, with mode DialogEditing for as long as it is open. On OK it
        /// copies the text, box size, alignment, line spacing and word wrap from the dialog into
        /// the text and records one undo command. On any other result the mode goes back to Ready,
        /// unless Escape already did that through KeyDown.
        /// </summary>
        private void ShowTextEditingDialog()
        {
            // Uses the actionReceiver field set in Initialize, so this needs Initialize to have
            // run.
            textDialog = (ITextEditingDialog)actionReceiver.CanvasDialogFactory.CreateDialog(CanvasDialogType.TextEditing);
            textDialog.Initialize(actionReceiver);
            textDialog.SetTextShape(editingText);
            mode = EditMode.DialogEditing;
            if (textDialog.ShowFormModal() == DialogResult.OK)
            {
                mode = EditMode.Ready;
                ActionToken actionToken = IActionReceiver.UndoRedoStack.IssueNewToken(
                    IActionReceiver.CanvasId, StringTable.Get(36621));
                // Clone taken after the token but before any property is copied, so undo restores
                // the text as it was before the dialog.
                IxtadorText ixtadorText = (IxtadorText)editingText.Clone();
                // The dialog's content is stored in Text as RTF.
                editingText.Text = textDialog.GenerateRtf();
                editingText.TextBoxWidth = textDialog.TextBoxWidth;
                editingText.TextBoxHeight = textDialog.TextBoxHeight;
                editingText.VerticalAlign = textDialog.VerticalAlign;
                editingText.HorizontalAlign = textDialog.HorizontalAlign;
                editingText.LineSpace = textDialog.LineSpace;
                editingText.LineSpaceStyle = textDialog.LineSpaceStyle;
                editingText.WordWrap = textDialog.WordWrap;
                editingText.Invalidate();
                IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                IActionReceiver.ShapePropertyChanged(editingText);
                editingText.Invalidate();
                ICommand command = CreateShapePropertyChangedCmd(ixtadorText, editingText);
                actionToken.AddCommand(command);
                IActionReceiver.UndoRedoStack.ReturnToken(actionToken);
                return;
            }
            // KeyDown's Escape closes the form and sets Ready itself, so this branch only covers
            // dialogs closed some other way.
            if (mode != EditMode.Ready)
            {
                mode = EditMode.Ready;
                editingText.Invalidate();
            }
        }

        /// <summary>
        /// Draws a closed rectangle given in the text's local coordinates, turned by Rotation about
        /// the local origin and then placed at Position.
        /// </summary>
        private void DrawLocalRectangle(IShapeDraw graphics, float left, float top, float right, float bottom)
        {
            IxtadorPoint p0 = new IxtadorPoint(left, top);
            IxtadorPoint p1 = new IxtadorPoint(right, top);
            IxtadorPoint p2 = new IxtadorPoint(right, bottom);
            IxtadorPoint p3 = new IxtadorPoint(left, bottom);
            // IxtadorPoint.Rotate takes radians, so the stored Rotation is used directly here,
            // whereas Matrix.Rotate elsewhere needs degrees.
            p0.Rotate(editingText.Rotation);
            p0.Offset(editingText.Position.X, editingText.Position.Y);
            p1.Rotate(editingText.Rotation);
            p1.Offset(editingText.Position.X, editingText.Position.Y);
            p2.Rotate(editingText.Rotation);
            p2.Offset(editingText.Position.X, editingText.Position.Y);
            p3.Rotate(editingText.Rotation);
            p3.Offset(editingText.Position.X, editingText.Position.Y);
            graphics.DrawPolyline(true, new IxtadorPoint[] { p0, p1, p2, p3 });
        }

        /// <summary>
        /// Entry point for multi-selection. With nothing selected, a click on a handle selects it
        /// under an id equal to its EditMode value and records its anchor. With one handle
        /// selected, the click counts only if it hits that same handle. A true result also
        /// refreshes previewText and the start scales used by MoveSelectedHotspots and
        /// DrawMultipleEditing.
        /// </summary>
        public override bool AddHotspotsSelections(CanvasMouseEventArgs mouseEventArgs)
        {
            ///////////////////////////
            /// 각종 인수검사
            ///////////////////////////
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(StringTable.Get(14097));
            }

            bool flag = false;

            // Corners are computed afresh here rather than read from the cache, so the test
            // matches the text as it is now.
            IxtadorPoint[] array = GetCorners(editingText);
            if (IsShapeEditable(editingText) && array != null)
            {
                if (SelectedHotspots.Count == 0)
                {
                    for (int i = 0; i < array.Length; i++)
                    {
                        if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, array[i]))
                        {
                            switch (i)
                            {
                                case 0:
                                    AddHotspot(0);
                                    anchorPoint = new IxtadorPoint(array[2]);
                                    break;
                                case 1:
                                    AddHotspot(1);
                                    anchorPoint = new IxtadorPoint(array[3]);
                                    break;
                                case 2:
                                    AddHotspot(2);
                                    anchorPoint = new IxtadorPoint(array[0]);
                                    break;
                                case 3:
                                    // Corner 3 is stored under id 4 (EditMode.ResizeCorner3), not
                                    // 3, so casting the id gives back the right mode.
                                    AddHotspot(4);
                                    anchorPoint = new IxtadorPoint(array[1]);
                                    break;
                            }
                            flag = true;
                            break;
                        }
                        IxtadorPoint point = IxtadorPoint.MidPoint(array[i], array[(i + 1) % array.Length]);
                        if (!maintainAspectRatio)
                        {
                            if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, point))
                            {
                                switch (i)
                                {
                                    case 0:
                                        // Edge ids are 8, 16, 32 and 64, the values of
                                        // ResizeEdge01 to ResizeEdge30.
                                        AddHotspot(8);
                                        anchorPoint = IxtadorPoint.MidPoint(array[2], array[3]);
                                        break;
                                    case 1:
                                        AddHotspot(16);
                                        anchorPoint = IxtadorPoint.MidPoint(array[0], array[3]);
                                        break;
                                    case 2:
                                        AddHotspot(32);
                                        anchorPoint = IxtadorPoint.MidPoint(array[0], array[1]);
                                        break;
                                    case 3:
                                        AddHotspot(64);
                                        anchorPoint = IxtadorPoint.MidPoint(array[1], array[2]);
                                        break;
                                }
                                flag = true;
                                break;
                            }
                        }
                    }
                    // At most one handle stays selected, because every later step in this class
                    // reads only SelectedHotspots[0].
                    while (SelectedHotspotCount > 1)
                    {
                        SelectedHotspots.RemoveAt(SelectedHotspots.Count - 1);
                    }
                }
                else if (SelectedHotspots.Count == 1)
                {
                    // Any hit ends the scan, but only a hit on the already selected handle sets
                    // the result. Hitting a different handle returns false and leaves the
                    // selection as it is.
                    for (int j = 0; j < array.Length; j++)
                    {
                        if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, array[j]))
                        {
                            switch (j)
                            {
                                case 0:
                                    if (SelectedHotspots[0].Id == 0)
                                    {
                                        flag = true;
                                    }
                                    break;
                                case 1:
                                    if (SelectedHotspots[0].Id == 1)
                                    {
                                        flag = true;
                                    }
                                    break;
                                case 2:
                                    if (SelectedHotspots[0].Id == 2)
                                    {
                                        flag = true;
                                    }
                                    break;
                                case 3:
                                    if (SelectedHotspots[0].Id == 4)
                                    {
                                        flag = true;
                                    }
                                    break;
                            }
                            break;
                        }
                        IxtadorPoint point = IxtadorPoint.MidPoint(array[j], array[(j + 1) % array.Length]);
                        if (!maintainAspectRatio)
                        {
                            if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, point))
                            {
                                switch (j)
                                {
                                    case 0:
                                        if (SelectedHotspots[0].Id == 8)
                                        {
                                            flag = true;
                                        }
                                        break;
                                    case 1:
                                        if (SelectedHotspots[0].Id == 16)
                                        {
                                            flag = true;
                                        }
                                        break;
                                    case 2:
                                        if (SelectedHotspots[0].Id == 32)
                                        {
                                            flag = true;
                                        }
                                        break;
                                    case 3:
                                        if (SelectedHotspots[0].Id == 64)
                                        {
                                            flag = true;
                                        }
                                        break;
                                }
                                break;
                            }
                        }
                    }
                }
            }
            if (flag)
            {
                // Captured only on a hit, so a miss keeps the start scales of an earlier
                // selection.
                previewText = (IxtadorText)editingText.Clone();
                originalScaleX = previewText.ScaleX;
                originalScaleY = previewText.ScaleY;
            }

            return flag;
        }

        /// <summary>
        /// Draws a moved copy of the text during a multi-shape move. The copy is taken fresh from
        /// editingText on every call, so dx and dy are the total offset, not a step.
        /// </summary>
        public override void DrawMovingShapes(IShapeDraw graphics, float dx, float dy)
        {
            if (IsShapeEditable(editingText))
            {
                graphics.SetDrawingColor(IActionReceiver.Environment.EditingShapeColor);
                previewText = (IxtadorText)editingText.Clone();
                previewText.Move(dx, dy);
                graphics.DrawShape(previewText);
            }
        }

        /// <summary>
        /// Multi-selection preview. It reads the selected handle's id as an EditMode, moves that
        /// handle's current position by (dx, dy) and runs the matching Draw*Resize method. With no
        /// handle selected the mode stays Ready and nothing is drawn.
        /// </summary>
        public override void DrawMultipleEditing(IShapeDraw graphics, float dx, float dy)
        {
            IxtadorPoint[] array = GetCorners(editingText);
            IxtadorPoint point = new IxtadorPoint();
            // The length check protects the fixed indexes 0 to 3 used below.
            if (array != null && array.Length >= 4)
            {
                EditMode selectedMode = EditMode.Ready;
                if (SelectedHotspots.Count > 0)
                {
                    int index = 0;
                    selectedMode = (EditMode)SelectedHotspots[index].Id;
                    // A fresh clone for each call, so each frame starts from the committed text.
                    previewText = (IxtadorText)editingText.Clone();
                }
                if (selectedMode == EditMode.ResizeCorner0)
                {
                    // Example: corner 0 at (2,3) with dx=1 and dy=-1 previews a drag to (3,2).
                    point.CopyFrom(array[0]);
                    point.X = point.X + dx;
                    point.Y = point.Y + dy;
                    DrawCorner0Resize(graphics, point);
                    return;
                }
                if (selectedMode == EditMode.ResizeCorner1)
                {
                    point.CopyFrom(array[1]);
                    point.X = point.X + dx;
                    point.Y = point.Y + dy;
                    DrawCorner1Resize(graphics, point);
                    return;
                }
                if (selectedMode == EditMode.ResizeCorner2)
                {
                    point.CopyFrom(array[2]);
                    point.X = point.X + dx;
                    point.Y = point.Y + dy;
                    DrawCorner2Resize(graphics, point);
                    return;
                }
                if (selectedMode == EditMode.ResizeCorner3)
                {
                    point.CopyFrom(array[3]);
                    point.X = point.X + dx;
                    point.Y = point.Y + dy;
                    DrawCorner3Resize(graphics, point);
                    return;
                }
                if (selectedMode == EditMode.ResizeEdge01)
                {
                    // Edge handles start from the edge midpoint, the same spot where DrawHotspots
                    // draws them.
                    point.CopyFrom(IxtadorPoint.MidPoint(array[0], array[1]));
                    point.X = point.X + dx;
                    point.Y = point.Y + dy;
                    DrawEdge01Resize(graphics, point);
                    return;
                }
                if (selectedMode == EditMode.ResizeEdge12)
                {
                    point.CopyFrom(IxtadorPoint.MidPoint(array[1], array[2]));
                    point.X = point.X + dx;
                    point.Y = point.Y + dy;
                    DrawEdge12Resize(graphics, point);
                    return;
                }
                if (selectedMode == EditMode.ResizeEdge23)
                {
                    point.CopyFrom(IxtadorPoint.MidPoint(array[2], array[3]));
                    point.X = point.X + dx;
                    point.Y = point.Y + dy;
                    DrawEdge23Resize(graphics, point);
                    return;
                }
                if (selectedMode == EditMode.ResizeEdge30)
                {
                    point.CopyFrom(IxtadorPoint.MidPoint(array[3], array[0]));
                    point.X = point.X + dx;
                    point.Y = point.Y + dy;
                    DrawEdge30Resize(graphics, point);
                }
            }
        }

        /// <summary>
        /// Highlights only the selected handle, in the selected-hotspot color, at its current
        /// position from GetCorners.
        /// </summary>
        public override void DrawMultipleSelectedHotspots(IShapeDraw graphics)
        {
            int hotspotColor = IActionReceiver.Environment.EditingSelectedHotspotColor;
            float hotspotRadius = IActionReceiver.DistanceToReal(IActionReceiver.Environment.HotspotPixelSize);

            IxtadorPoint[] array = GetCorners(editingText);
            if (array != null && array.Length >= 4)
            {
                EditMode selectedMode = EditMode.Ready;
                if (SelectedHotspots.Count > 0)
                {
                    int index = 0;
                    selectedMode = (EditMode)SelectedHotspots[index].Id;
                }
                if (selectedMode == EditMode.ResizeCorner0)
                {
                    graphics.DrawHotspot(array[0], hotspotRadius, hotspotColor);
                    return;
                }
                if (selectedMode == EditMode.ResizeCorner1)
                {
                    graphics.DrawHotspot(array[1], hotspotRadius, hotspotColor);
                    return;
                }
                if (selectedMode == EditMode.ResizeCorner2)
                {
                    graphics.DrawHotspot(array[2], hotspotRadius, hotspotColor);
                    return;
                }
                if (selectedMode == EditMode.ResizeCorner3)
                {
                    graphics.DrawHotspot(array[3], hotspotRadius, hotspotColor);
                    return;
                }
                if (selectedMode == EditMode.ResizeEdge01)
                {
                    graphics.DrawHotspot(IxtadorPoint.MidPoint(array[0], array[1]), hotspotRadius, hotspotColor);
                    return;
                }
                if (selectedMode == EditMode.ResizeEdge12)
                {
                    graphics.DrawHotspot(IxtadorPoint.MidPoint(array[1], array[2]), hotspotRadius, hotspotColor);
                    return;
                }
                if (selectedMode == EditMode.ResizeEdge23)
                {
                    graphics.DrawHotspot(IxtadorPoint.MidPoint(array[2], array[3]), hotspotRadius, hotspotColor);
                    return;
                }
                if (selectedMode == EditMode.ResizeEdge30)
                {
                    graphics.DrawHotspot(IxtadorPoint.MidPoint(array[3], array[0]), hotspotRadius, hotspotColor);
                }
            }
        }

        /// <summary>
        /// Commits a multi-selection handle move. It offsets the selected handle by (dx, dy),
        /// applies the matching Resize method to editingText, and appends one undo command to the
        /// caller's list only if that method accepted the point. It returns without changes when
        /// the text has no box.
        /// </summary>
        public override void MoveSelectedHotspots(float dx, float dy, IList<ICommand> undoCommands)
        {
            IxtadorPoint[] array = GetCorners(editingText);
            IxtadorPoint point = new IxtadorPoint();
            // Snapshot taken before the resize, used as the undo state.
            IxtadorShape ixtadorShape = editingText.Clone();
            bool flag = false;
            if (array == null)
            {
                return;
            }
            if (array.Length < 4)
            {
                return;
            }
            EditMode selectedMode = EditMode.Ready;
            if (SelectedHotspots.Count > 0)
            {
                int index = 0;
                selectedMode = (EditMode)SelectedHotspots[index].Id;
            }
            if (selectedMode == EditMode.ResizeCorner0)
            {
                point.CopyFrom(array[0]);
                point.X = point.X + dx;
                point.Y = point.Y + dy;
                flag = ResizeCorner0(point);
            }
            else if (selectedMode == EditMode.ResizeCorner1)
            {
                point.CopyFrom(array[1]);
                point.X = point.X + dx;
                point.Y = point.Y + dy;
                flag = ResizeCorner1(point);
            }
            else if (selectedMode == EditMode.ResizeCorner2)
            {
                point.CopyFrom(array[2]);
                point.X = point.X + dx;
                point.Y = point.Y + dy;
                flag = ResizeCorner2(point);
            }
            else if (selectedMode == EditMode.ResizeCorner3)
            {
                point.CopyFrom(array[3]);
                point.X = point.X + dx;
                point.Y = point.Y + dy;
                flag = ResizeCorner3(point);
            }
            else if (selectedMode == EditMode.ResizeEdge01)
            {
                point.CopyFrom(IxtadorPoint.MidPoint(array[0], array[1]));
                point.X = point.X + dx;
                point.Y = point.Y + dy;
                flag = ResizeEdge01(point);
            }
            else if (selectedMode == EditMode.ResizeEdge12)
            {
                point.CopyFrom(IxtadorPoint.MidPoint(array[1], array[2]));
                point.X = point.X + dx;
                point.Y = point.Y + dy;
                flag = ResizeEdge12(point);
            }
            else if (selectedMode == EditMode.ResizeEdge23)
            {
                point.CopyFrom(IxtadorPoint.MidPoint(array[2], array[3]));
                point.X = point.X + dx;
                point.Y = point.Y + dy;
                flag = ResizeEdge23(point);
            }
            else if (selectedMode == EditMode.ResizeEdge30)
            {
                point.CopyFrom(IxtadorPoint.MidPoint(array[3], array[0]));
                point.X = point.X + dx;
                point.Y = point.Y + dy;
                flag = ResizeEdge30(point);
            }
            if (flag)
            {
                ICommand item = CreateShapePropertyChangedCmd(ixtadorShape, editingText);
                undoCommands.Add(item);
            }
        }

        /// <summary>
        /// Moves the text by (dx, dy) and appends a before-and-after undo command; a text that is
        /// not editable is left alone and adds nothing.
        /// </summary>
        public override void MoveShape(float dx, float dy, IList<ICommand> undoCommands)
        {
            if (IsShapeEditable(editingText))
            {
                IxtadorShape ixtadorShape = editingText.Clone();
                editingText.Move(dx, dy);
                ICommand item = CreateShapePropertyChangedCmd(ixtadorShape, editingText);
                undoCommands.Add(item);
            }
        }

        /// <summary>
        /// Refreshes the cached corners from the text and reports whether (x, y) is on any corner
        /// or edge midpoint. Because it reassigns corners, each call also updates the cache that
        /// Draw and the Resize methods read.
        /// </summary>
        public override bool OnHotspots(float x, float y)
        {
            corners = GetCorners(editingText);
            bool flag = false;
            if (corners != null)
            {
                for (int i = 0; i < corners.Length; i++)
                {
                    if (OnHotspot(x, y, corners[i]))
                    {
                        flag = true;
                        break;
                    }
                    IxtadorPoint point = IxtadorPoint.MidPoint(corners[i], corners[(i + 1) % corners.Length]);
                    if (OnHotspot(x, y, point))
                    {
                        flag = true;
                        break;
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// Hit test against the text itself: true when the shortest distance is non-negative and
        /// within half the selection distance, converted from pixels to world units. A negative
        /// distance counts as a miss.
        /// </summary>
        public override bool OnShape(float x, float y)
        {
            float num = editingText.ShortestDistanceFromPoint(new IxtadorPoint(x, y));
            if (num >= 0f)
            {
                if (num <= IActionReceiver.DistanceToReal(IActionReceiver.Environment.SelectionPixelDistance) / 2f)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Toggles the handle under (x, y) in the selection, using the same ids and anchors as
        /// AddHotspotsSelections, then trims the selection to one entry. Any hit returns true and
        /// refreshes the preview and start scales, whether the handle was switched on or off.
        /// </summary>
        public override bool ToggleHotspotsSelections(float x, float y)
        {
            bool flag = false;
            IxtadorPoint[] array = GetCorners(editingText);
            if (IsShapeEditable(editingText))
            {
                if (array != null)
                {
                    for (int i = 0; i < array.Length; i++)
                    {
                        if (OnHotspot(x, y, array[i]))
                        {
                            switch (i)
                            {
                                case 0:
                                    ToggleHotspot(0);
                                    anchorPoint = new IxtadorPoint(array[2]);
                                    break;
                                case 1:
                                    ToggleHotspot(1);
                                    anchorPoint = new IxtadorPoint(array[3]);
                                    break;
                                case 2:
                                    ToggleHotspot(2);
                                    anchorPoint = new IxtadorPoint(array[0]);
                                    break;
                                case 3:
                                    ToggleHotspot(4);
                                    anchorPoint = new IxtadorPoint(array[1]);
                                    break;
                            }
                            flag = true;
                            break;
                        }
                        IxtadorPoint point = IxtadorPoint.MidPoint(array[i], array[(i + 1) % array.Length]);
                        if (!maintainAspectRatio)
                        {
                            if (OnHotspot(x, y, point))
                            {
                                switch (i)
                                {
                                    case 0:
                                        ToggleHotspot(8);
                                        anchorPoint = IxtadorPoint.MidPoint(array[2], array[3]);
                                        break;
                                    case 1:
                                        ToggleHotspot(16);
                                        anchorPoint = IxtadorPoint.MidPoint(array[0], array[3]);
                                        break;
                                    case 2:
                                        ToggleHotspot(32);
                                        anchorPoint = IxtadorPoint.MidPoint(array[0], array[1]);
                                        break;
                                    case 3:
                                        ToggleHotspot(64);
                                        anchorPoint = IxtadorPoint.MidPoint(array[1], array[2]);
                                        break;
                                }
                                flag = true;
                                break;
                            }
                        }
                    }
                    // As in AddHotspotsSelections, only the first selected handle is kept.
                    while (SelectedHotspotCount > 1)
                    {
                        SelectedHotspots.RemoveAt(SelectedHotspots.Count - 1);
                    }
                }
            }
            if (flag)
            {
                previewText = (IxtadorText)editingText.Clone();
                originalScaleX = previewText.ScaleX;
                originalScaleY = previewText.ScaleY;
            }
            return flag;
        }

        /// <summary>
        /// Commits an interactive rotation by rotationAngle about the current boundary center, in
        /// its own undo token with a rotation label, and marks the action Completed.
        /// </summary>
        protected override void RotationCompleted(float rotationAngle)
        {
            mode = EditMode.Completed;
            ActionToken actionToken = IActionReceiver.UndoRedoStack.IssueNewToken(
                IActionReceiver.CanvasId, StringTable.Get(32205));
            IxtadorShape ixtadorShape = editingText.Clone();
            // RotationRefPoint is read before Rotate runs, so the pivot is the boundary center of
            // the text before rotation.
            editingText.Rotate(rotationAngle, RotationRefPoint);
            IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
            editingText.Invalidate();
            IActionReceiver.ShapePropertyChanged(editingText);
            ICommand cmd = CreateShapePropertyChangedCmd(ixtadorShape, editingText);
            actionToken.AddCommand(cmd);
            IActionReceiver.UndoRedoStack.ReturnToken(actionToken);
        }

        /// <summary>
        /// Rotation preview that keeps turning the same previewText by the change since the last
        /// frame. Example: frames at 0.1 and then 0.25 turn it by 0.1 and then by 0.15, for 0.25 in
        /// total.
        /// </summary>
        public override void DrawRotation(IShapeDraw graphics, float rotationAngle,
            IxtadorPoint rotationRefPoint)
        {
            int colorIndex = IActionReceiver.Environment.EditingShapeColor;

            previewText.Rotate(rotationAngle - lastRotationAngle, rotationRefPoint);
            graphics.SetDrawingColor(colorIndex);
            graphics.DrawShape(previewText);
            // Stored so that the next frame can compute its increment.
            lastRotationAngle = rotationAngle;
        }

        /// <summary>
        /// Multi-selection rotation: turns editingText about the given point and appends the undo
        /// command, but only for a text that is editable and rotatable.
        /// </summary>
        public override void RotateShape(float rotationAngle, IxtadorPoint rotationRefPoint,
            IList<ICommand> undoCommands)
        {
            if (IsShapeEditable(editingText))
            {
                if (ShapeRotatable)
                {
                    IxtadorShape ixtadorShape = editingText.Clone();
                    editingText.Rotate(rotationAngle, rotationRefPoint);
                    ICommand cmd = CreateShapePropertyChangedCmd(ixtadorShape, editingText);
                    undoCommands.Add(cmd);
                }
            }
        }

        /// <summary>
        /// Stores the receiver in its own field, which ShowTextEditingDialog reads, before base
        /// initialization. It then caches the corners from the text and starts in Ready.
        /// </summary>
        public override void Initialize(IActionReceiver actReceiver)
        {
            actionReceiver = actReceiver;
            base.Initialize(actReceiver);
            corners = GetCorners(editingText);
            mode = EditMode.Ready;
        }

        /// <summary>
        /// A left press in Ready tries, in order, the rotation handle, the resize handles, then the
        /// text body. On the body, a double-click opens the dialog and a press without Shift starts
        /// a move. In other modes the press is consumed, except in Moving and InPlaceEditing, which
        /// let it pass, and Completed, which returns to Ready. base.MouseDown always runs
        /// afterwards.
        /// </summary>
        public override void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            ///////////////////////////
            /// 입력 매개변수 유효성을 점검한다.
            ///////////////////////////
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(StringTable.Get(14097));
            }

            ///////////////////////////
            /// 이 객체가 마우스 수정이 가능하면
            ///////////////////////////
            if (IsShapeEditable(editingText))
            {
                ///////////////////////////
                /// 왼쪽 마우스 버튼 입력이 들어왔을 때만
                ///  대상 도형의 형태를 변환한다.
                ///////////////////////////
                if (mouseEventArgs.Button == MouseButtons.Left)
                {
                    if (mode == EditMode.Ready)
                    {
                        ///////////////////////////
                        /// 회전처리
                        ///////////////////////////
                        if (CanRotate(mouseEventArgs))
                        {
                            // Rotation takes precedence over handles and body whenever CanRotate
                            // accepts the press.
                            mode = EditMode.Rotating;
                            mouseEventArgs.Handled = true;
                        }
                        ///////////////////////////
                        /// 1. hotspot editing
                        ///////////////////////////
                        else if (OnHotspots(mouseEventArgs.X, mouseEventArgs.Y))
                        {
                            // Corners are refreshed again just before the drag begins, because
                            // BeginHotspotDrag reads its handles from them.
                            corners = GetCorners(editingText);

                            if (corners != null)
                            {
                                BeginHotspotDrag(mouseEventArgs, corners);
                            }
                        }
                        ///////////////////////////
                        ///  2. move editing
                        ///////////////////////////
                        else if (OnShape(mouseEventArgs.X, mouseEventArgs.Y))
                        {
                            // Two clicks on the body open the dialog instead of starting a move.
                            if (mouseEventArgs.Clicks == 2)
                            {
                                ShowTextEditingDialog();
                            }
                            else if ((Control.ModifierKeys & Keys.Shift) == 0)
                            {
                                // A press on the body with Shift held does not start a move here.
                                mode = EditMode.Moving;
                                // Start and current points begin equal, so the first preview shows
                                // no offset.
                                moveStartPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                                moveCurrentPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                                previewText = (IxtadorText)editingText.Clone();
                                mouseEventArgs.Handled = true;
                                IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                            }
                        }
                    }
                    else if (mode != EditMode.Moving &&
                        mode != EditMode.InPlaceEditing &&
                        mode != EditMode.Completed)
                    {
                        // Resize, dialog and rotation modes consume the press, so the canvas does
                        // not act on it while a child action, dialog or rotation is active.
                        mouseEventArgs.Handled = true;
                    }
                    else if (mode == EditMode.Completed)
                    {
                        // A press after a completed resize or rotation only resets the mode to
                        // Ready and is consumed, so it cannot also start a new drag.
                        mode = EditMode.Ready;
                        mouseEventArgs.Handled = true;
                    }
                }
            }

            base.MouseDown(mouseEventArgs);
        }

        /// <summary>
        /// Ends a body move. It returns to Ready and, if the release point differs from the start,
        /// moves the text by that delta inside one undo token; a zero delta records nothing. Other
        /// modes are ignored here.
        /// </summary>
        public override void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(StringTable.Get(14097));
            }
            if (mode == EditMode.Moving)
            {
                mode = EditMode.Ready;
                // The delta uses the release position itself, not moveCurrentPoint.
                float num = mouseEventArgs.X - moveStartPoint.X;
                float num2 = mouseEventArgs.Y - moveStartPoint.Y;
                if (num != 0f || num2 != 0f)
                {
                    // Clone taken before the move so that undo can restore the old position.
                    IxtadorShape ixtadorShape = editingText.Clone();
                    ActionToken actionToken = IActionReceiver.UndoRedoStack.IssueNewToken(
                        IActionReceiver.CanvasId, StringTable.Get(36662));
                    editingText.Move(num, num2);
                    // The view is repainted and listeners are notified before the command is added
                    // to the token.
                    IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    editingText.Invalidate();
                    IActionReceiver.ShapePropertyChanged(editingText);
                    ICommand command = CreateShapePropertyChangedCmd(ixtadorShape, editingText);
                    actionToken.AddCommand(command);
                    IActionReceiver.UndoRedoStack.ReturnToken(actionToken);
                }
            }
        }

        /// <summary>
        /// Draws according to the mode. Resize modes draw the preview for the child action's
        /// current point, Moving draws the dragged clone, Rotating draws the rotation handles, and
        /// Ready draws the text with its frame, handles, layout box and boundary. Completed,
        /// InPlaceEditing and DialogEditing draw nothing here.
        /// </summary>
        public override void Draw(IShapeDraw graphics)
        {
            graphics.SetDrawingColor(IActionReceiver.Environment.EditingShapeColor);

            switch (mode)
            {
                case EditMode.ResizeCorner0:
                    // pointGettingAction exists in every resize mode, because BeginHotspotDrag is
                    // the only place that sets one of these modes and it creates the action at the
                    // same time.
                    DrawCorner0Resize(graphics, new IxtadorPoint(pointGettingAction.Point));
                    return;
                case EditMode.ResizeCorner1:
                    DrawCorner1Resize(graphics, new IxtadorPoint(pointGettingAction.Point));
                    return;
                case EditMode.ResizeCorner2:
                    DrawCorner2Resize(graphics, new IxtadorPoint(pointGettingAction.Point));
                    return;
                case EditMode.ResizeCorner3:
                    DrawCorner3Resize(graphics, new IxtadorPoint(pointGettingAction.Point));
                    return;
                case EditMode.ResizeEdge01:
                    DrawEdge01Resize(graphics, new IxtadorPoint(pointGettingAction.Point));
                    return;
                case EditMode.ResizeEdge12:
                    DrawEdge12Resize(graphics, new IxtadorPoint(pointGettingAction.Point));
                    return;
                case EditMode.ResizeEdge23:
                    DrawEdge23Resize(graphics, new IxtadorPoint(pointGettingAction.Point));
                    return;
                case EditMode.ResizeEdge30:
                    DrawEdge30Resize(graphics, new IxtadorPoint(pointGettingAction.Point));
                    return;
                case EditMode.Moving:
                    DrawMovingPreview(graphics);
                    return;
                case EditMode.Rotating:
                    DrawRotationSupportedHotspots(graphics, true);
                    return;
                case EditMode.Ready:
                    graphics.DrawShape(editingText);
                    // Without a box there is no frame or handles, but the layout box and rotation
                    // handles are still drawn.
                    if (corners != null)
                    {
                        graphics.EnableDashMode();
                        DrawFrame(graphics, corners[0], corners[1], corners[2], corners[3]);
                        graphics.DisableDashMode();
                        DrawHotspots(graphics, corners);
                    }
                    DrawTextBoundary(graphics);
                    DrawRotationSupportedHotspots(graphics, false);
                    DrawEditingShapeBoundary(graphics, editingText);
                    return;
                default:
                    return;
            }
        }

        /// <summary>
        /// Tracks the current point during a move and picks the cursor. The move cursor shows while
        /// moving, or while hovering the body but not a handle in Ready with editing allowed;
        /// otherwise the selection cursor shows. It always claims the event and repaints the action
        /// layers so previews follow the mouse.
        /// </summary>
        public override void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            ///////////////////////////
            /// 입력 매개변수 유효성을 점검한다.
            ///////////////////////////
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(StringTable.Get(14097));
            }
            if (mode == EditMode.Moving)
            {
                moveCurrentPoint.Set(mouseEventArgs.X, mouseEventArgs.Y);
            }
            // && binds more tightly than ||, so the Ready, AllowEditing and hit tests form one
            // group, and Moving alone is enough.
            if (mode == EditMode.Moving || mode == EditMode.Ready &&
                IActionReceiver.Environment.AllowEditing &&
                OnShape(mouseEventArgs.X, mouseEventArgs.Y) &&
                !OnHotspots(mouseEventArgs.X, mouseEventArgs.Y))
            {
                IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Moving);
            }
            else
            {
                IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            }
            mouseEventArgs.Handled = true;
            IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
        }

        public override void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            // Any key other than Escape goes to Nudge, whatever the mode.
            if (keyEventArgs.KeyCode != Keys.Escape)
            {
                Nudge(keyEventArgs, editingText);
                return;
            }
            // Escape outside Ready ends the child action or dialog of the current mode, then
            // returns to Ready and reports completion. During a body move this drops the drag,
            // because the following MouseUp no longer sees Moving.
            if (mode != EditMode.Ready)
            {
                if (mode == EditMode.InPlaceEditing)
                {
                    textBoxEditingAction.Terminate();
                }
                else if (mode == EditMode.DialogEditing)
                {
                    textDialog.CloseForm();
                }
                else if (mode == EditMode.ResizeCorner0 || mode == EditMode.ResizeCorner1 ||
                    mode == EditMode.ResizeCorner3 || mode == EditMode.ResizeCorner2 ||
                    mode == EditMode.ResizeEdge01 || mode == EditMode.ResizeEdge23 ||
                    mode == EditMode.ResizeEdge30 || mode == EditMode.ResizeEdge12)
                {
                    // Resize modes own a point-getting child action, which has to be ended as
                    // well.
                    pointGettingAction.Terminate();
                }
                mode = EditMode.Ready;
                PerformActionCompleted(new ActionResultEventArgs(true));
                keyEventArgs.Handled = true;
                IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
            }
        }

        /// <summary>
        /// Shuts the action down from any mode. It ends the child action or dialog first, then
        /// resets to Ready, repaints, restores the selection cursor and reports completion.
        /// </summary>
        public override void Terminate()
        {
            if (mode == EditMode.InPlaceEditing)
            {
                textBoxEditingAction.Terminate();
            }
            else if (mode == EditMode.DialogEditing)
            {
                textDialog.CloseForm();
            }
            else if (mode == EditMode.ResizeCorner0 || mode == EditMode.ResizeCorner1 ||
                mode == EditMode.ResizeCorner3 || mode == EditMode.ResizeCorner2 ||
                mode == EditMode.ResizeEdge01 || mode == EditMode.ResizeEdge23 ||
                mode == EditMode.ResizeEdge30 || mode == EditMode.ResizeEdge12)
            {
                pointGettingAction.Terminate();
            }
            mode = EditMode.Ready;
            IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
            IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            PerformActionCompleted(new ActionResultEventArgs(true, false));
        }

        /// <summary>
        /// Adds the dialog-edit and in-place-edit items after the base items, but only when the
        /// text is editable, editing is allowed and the action is Ready. The items are created on
        /// first use and then reused, so their handlers stay bound to this instance.
        /// </summary>
        public override void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            base.AppendToContextMenu(menus);
            if (menus == null)
            {
                throw new ArgumentNullException(StringTable.Get(27424));
            }
            if (IsShapeEditable(editingText) && mode != EditMode.Rotating)
            {
                if (IActionReceiver.Environment.AllowEditing && mode == EditMode.Ready)
                {
                    if (inPlaceEditMenuItem == null)
                    {
                        inPlaceEditMenuItem = new ContextMenuItemInfo(StringTable.Get(37064),
                            StringTable.Get(37115), new EventHandler(OnInPlaceEditClick));
                    }
                    if (dialogEditMenuItem == null)
                    {
                        dialogEditMenuItem = new ContextMenuItemInfo(StringTable.Get(35335),
                            StringTable.Get(35376), new EventHandler(OnDialogEditClick));
                    }
                    // The dialog item is added before the in-place item.
                    menus.Add(dialogEditMenuItem);
                    menus.Add(inPlaceEditMenuItem);
                }
            }
        }

        /// <summary>
        /// The shape being edited; the Resize, Move and Rotate paths change it in place.
        /// </summary>
        private IxtadorText editingText;

        /// <summary>
        /// Scratch clone drawn during previews. A new clone replaces it when a drag starts, so
        /// preview changes never reach the real text.
        /// </summary>
        private IxtadorText previewText;

        /// <summary>
        /// Current state of the action; the resize values also serve as hotspot ids.
        /// </summary>
        private EditMode mode;

        /// <summary>
        /// Canvas point where a body move began; MouseUp and DrawMovingPreview measure the delta
        /// from it.
        /// </summary>
        private IxtadorPoint moveStartPoint;

        /// <summary>
        /// Latest mouse point during a body move, updated by MouseMove.
        /// </summary>
        private IxtadorPoint moveCurrentPoint;

        /// <summary>
        /// World positions of the four box corners from GetCorners, or null when the text has no
        /// box. Initialize, OnHotspots, MouseDown and OnTextBoxEditingCompleted recompute it, and
        /// the Resize methods update individual entries.
        /// </summary>
        private IxtadorPoint[] corners;

        /// <summary>
        /// Child action that collects the drag point of a handle resize; it is replaced on every
        /// drag and after every rejected point.
        /// </summary>
        private PointGettingAction pointGettingAction;

        /// <summary>
        /// Set once by the constructor; it decides whether edge-midpoint handles are offered.
        /// </summary>
        private bool maintainAspectRatio;

        /// <summary>
        /// Fixed point of the current resize, either the opposite corner or the opposite edge
        /// midpoint; a drag point within Tolerance of it is rejected.
        /// </summary>
        private IxtadorPoint anchorPoint;

        /// <summary>
        /// Distance in world units for that anchor check.
        /// </summary>
        private const float Tolerance = 1E-05f;

        /// <summary>
        /// Child action for in-place editing, in use while mode is InPlaceEditing.
        /// </summary>
        private TextBoxEditingAction textBoxEditingAction;

        /// <summary>
        /// Context-menu items, created on first use and reused afterwards.
        /// </summary>
        private ContextMenuItemInfo inPlaceEditMenuItem;

        private ContextMenuItemInfo dialogEditMenuItem;

        /// <summary>
        /// Receiver stored by Initialize; ShowTextEditingDialog uses it to reach the dialog
        /// factory.
        /// </summary>
        private IActionReceiver actionReceiver;

        /// <summary>
        /// Dialog created by ShowTextEditingDialog; KeyDown and Terminate close it while mode is
        /// DialogEditing.
        /// </summary>
        private ITextEditingDialog textDialog;

        /// <summary>
        /// Angle of the last rotation preview frame, so that DrawRotation can apply only the
        /// increment.
        /// </summary>
        private float lastRotationAngle;

        /// <summary>
        /// ScaleX when the current drag or selection began; every resize multiplies a span ratio by
        /// it. It stays at 1 until a handle is first picked.
        /// </summary>
        private float originalScaleX = 1f;

        /// <summary>
        /// ScaleY counterpart of originalScaleX, captured at the same moments.
        /// </summary>
        private float originalScaleY = 1f;

        /// <summary>
        /// The eight resize values 0, 1, 2, 4, 8, 16, 32 and 64 also serve as hotspot ids. They are
        /// passed to AddHotspot and ToggleHotspot and read back by casting SelectedHotspots[0].Id.
        /// The other values are only compared for equality.
        /// </summary>
        private enum EditMode
        {
            ResizeCorner0 = 0,
            ResizeCorner1 = 1,
            ResizeCorner2 = 2,
            ResizeCorner3 = 4,
            ResizeEdge01 = 8,
            ResizeEdge12 = 16,
            ResizeEdge23 = 32,
            ResizeEdge30 = 64,
            Moving = 128,
            InPlaceEditing = 256,
            Completed = 512,
            Ready = 1024,
            DialogEditing = 2048,
            Rotating = 2049
        }
    }
}
