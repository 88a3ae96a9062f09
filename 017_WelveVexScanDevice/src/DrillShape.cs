/*
 * Keeps a drill shape as two lists, the drill points and the drill patterns, plus a marking mode
 * chosen by the kind of pattern given. A ControlledDrillPattern sets the mode to Normal, and a
 * JumpAndDrillShapePattern or JumpAndFireDrillShapePattern sets it to JumpAndDrill. Both the
 * constructors and the SetPattern overloads make that choice, and the Add*Point methods then check
 * the mode before they accept a point. MoveShape, RotateShape and ScaleShape change the stored
 * points in place in X and Y only. Clone makes an empty shape and copies this one into it, and
 * CopyShape fills it with copies of every point and pattern.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using Ixtador.Framework.Shapes;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface;

namespace WelveVex.ScanDevice
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class DrillShape : ScanShape
    {
        /// <summary>
        /// Each entry holds X, Y and Z, and only circle points also set Radius. The transform
        /// methods edit these same objects.
        /// </summary>
        internal IList<DrillPoint> DrillPoints { get; private set; }

        internal IList<DrillPattern> DrillPatterns { get; private set; }

        /// <summary>
        /// Only the constructor that takes an enumerable of ControlledDrillPattern, and CopyShape,
        /// assign the backing field. Every other shape keeps the enum's default value.
        /// </summary>
        public DrillPatternExecuteMode PatternExecutionMode
        {
            get
            {
                return this.patternExecutionMode;
            }
        }

        /// <summary>
        /// Decides which Add*Point methods accept points. It is private, so it changes only through
        /// constructors, SetPattern and CopyShape.
        /// </summary>
        private DrillShapeMarkingMode MarkingMode { get; set; }

        public override ScanShapeType ShapeType
        {
            get
            {
                return ScanShapeType.DrillShape;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public DrillShape()
        {
            // This constructor leaves MarkingMode at its default value. AddJumpAndDrillPoint
            // rejects that value until SetPattern is called.
            DrillPoints = new List<DrillPoint>();
            DrillPatterns = new List<DrillPattern>();
            ((IScanShape)this).ShapeName = "Drill";
        }

        ~DrillShape()
        {
            DrillPatterns.Clear();
        }

        public DrillShape(ControlledDrillPattern pattern)
        {
            DrillPoints = new List<DrillPoint>();
            DrillPatterns = new List<DrillPattern> { pattern };
            MarkingMode = DrillShapeMarkingMode.Normal;
        }

        public DrillShape(IEnumerable<ControlledDrillPattern> patterns, DrillPatternExecuteMode mode)
        {
            DrillPoints = new List<DrillPoint>();
            // The List constructor copies the sequence now, so later changes to the caller's
            // collection do not reach this shape.
            DrillPatterns = new List<DrillPattern>(patterns);
            patternExecutionMode = mode;
            MarkingMode = DrillShapeMarkingMode.Normal;
        }

        [Obsolete("This method is obsolete. Use DrillShape(JumpAndDrillShapePattern pattern) method instead.")]
        public DrillShape(JumpAndFireDrillShapePattern pattern)
        {
            DrillPoints = new List<DrillPoint>();
            DrillPatterns = new List<DrillPattern> { pattern };
            MarkingMode = DrillShapeMarkingMode.JumpAndDrill;
        }

        [Obsolete("This method is obsolete. Use DrillShape(IEnumerable<JumpAndDrillShapePattern> patterns) method instead.")]
        public DrillShape(IEnumerable<JumpAndFireDrillShapePattern> patterns)
        {
            DrillPoints = new List<DrillPoint>();
            DrillPatterns = new List<DrillPattern>(patterns);
            MarkingMode = DrillShapeMarkingMode.JumpAndDrill;
        }

        public DrillShape(JumpAndDrillShapePattern pattern)
        {
            DrillPoints = new List<DrillPoint>();
            DrillPatterns = new List<DrillPattern> { pattern };
            MarkingMode = DrillShapeMarkingMode.JumpAndDrill;
        }

        public DrillShape(IEnumerable<JumpAndDrillShapePattern> patterns)
        {
            DrillPoints = new List<DrillPoint>();
            DrillPatterns = new List<DrillPattern>(patterns);
            MarkingMode = DrillShapeMarkingMode.JumpAndDrill;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("This method is obsolete. Use SetPattern(JumpAndDrillShapePattern pattern) method instead.")]
        public void SetPattern(JumpAndFireDrillShapePattern pattern)
        {
            // Clearing first means each SetPattern call replaces all patterns rather than adding
            // to them.
            DrillPatterns.Clear();
            DrillPatterns.Add(pattern);
            MarkingMode = DrillShapeMarkingMode.JumpAndDrill;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetPattern(JumpAndDrillShapePattern pattern)
        {
            DrillPatterns.Clear();
            DrillPatterns.Add(pattern);
            MarkingMode = DrillShapeMarkingMode.JumpAndDrill;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetPattern(ControlledDrillPattern pattern)
        {
            DrillPatterns.Clear();
            DrillPatterns.Add(pattern);
            MarkingMode = DrillShapeMarkingMode.Normal;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("This method is obsolete. Use SetPattern(IEnumerable<JumpAndDrillShapePattern> patterns) method instead.")]
        [ComVisible(false)]
        public void SetPattern(IEnumerable<JumpAndFireDrillShapePattern> patterns)
        {
            // An empty sequence leaves no patterns, but the mode still switches to JumpAndDrill.
            DrillPatterns.Clear();
            foreach (JumpAndFireDrillShapePattern value in patterns)
            {
                DrillPatterns.Add(value);
            }
            MarkingMode = DrillShapeMarkingMode.JumpAndDrill;
        }

        [ComVisible(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetPattern(IEnumerable<JumpAndDrillShapePattern> patterns)
        {
            DrillPatterns.Clear();
            foreach (JumpAndDrillShapePattern value in patterns)
            {
                DrillPatterns.Add(value);
            }
            MarkingMode = DrillShapeMarkingMode.JumpAndDrill;
        }

        [ComVisible(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetPattern(IEnumerable<ControlledDrillPattern> patterns)
        {
            // This switches to Normal, so later jump-and-drill points are still accepted unless
            // Normal is the enum's default value. Point-and-shoot, circle and spiral points become
            // allowed.
            DrillPatterns.Clear();
            foreach (ControlledDrillPattern value in patterns)
            {
                DrillPatterns.Add(value);
            }
            MarkingMode = DrillShapeMarkingMode.Normal;
        }

        [Obsolete("This method is obsolete. Use AddJumpAndDrillPoint(Point3D point) method instead.")]
        public void AddJumpAndFirePoint(Point3D point)
        {
            this.AddJumpAndDrillPoint(point);
        }

        public void AddJumpAndDrillPoint(Point3D point)
        {
            this.AddJumpAndDrillPoint(point.X, point.Y, point.Z);
        }

        [Obsolete("This method is obsolete. Use AddJumpAndDrillPoint(float x, float y, float z) method instead.")]
        public void AddJumpAndFirePoint(float x, float y, float z)
        {
            this.AddJumpAndDrillPoint(x, y, z);
        }

        public void AddJumpAndDrillPoint(float x, float y, float z)
        {
            // This rejects only the enum's default value and does not test for JumpAndDrill. A
            // shape made with a ControlledDrillPattern passes unless Normal is that default.
            if (MarkingMode == default(DrillShapeMarkingMode))
            {
                throw new InvalidOperationException("There is no JumpAndDrillShapePattern in the DrillShape.");
            }
            // No Radius is set, so it keeps its default value. GetDrillPoints and the transforms
            // treat this point like any other.
            DrillPoints.Add(new DrillPoint
            {
                X = x,
                Y = y,
                Z = z
            });
        }

        public void AddPointAndShootPoint(Point3D point)
        {
            this.AddPointAndShootPoint(point.X, point.Y, point.Z);
        }

        public void AddPointAndShootPoint(float x, float y, float z)
        {
            // Only JumpAndDrill is refused. Any other mode, including the unset default from the
            // parameterless constructor, accepts the point.
            if (MarkingMode == DrillShapeMarkingMode.JumpAndDrill)
            {
                throw new InvalidOperationException("There is no ControlledDrillPattern in the DrillShape.");
            }
            DrillPoints.Add(new DrillPoint
            {
                X = x,
                Y = y,
                Z = z
            });
        }

        public void AddCirclePoint(Point3D point, float radius)
        {
            this.AddCirclePoint(point.X, point.Y, point.Z, radius);
        }

        public void AddCirclePoint(float x, float y, float z, float radius)
        {
            if (MarkingMode == DrillShapeMarkingMode.JumpAndDrill)
            {
                throw new InvalidOperationException("There is no ControlledDrillPattern in the DrillShape.");
            }
            // This is the one adder that stores Radius. CopyShape carries it over, but
            // GetDrillPoints drops it.
            DrillPoints.Add(new DrillPoint
            {
                X = x,
                Y = y,
                Z = z,
                Radius = radius
            });
        }

        public void AddSpiralPoint(float x, float y, float z)
        {
            if (MarkingMode == DrillShapeMarkingMode.JumpAndDrill)
            {
                throw new InvalidOperationException("There is no ControlledDrillPattern in the DrillShape.");
            }
            // The stored entry matches a point-and-shoot point, so nothing in the list marks it as
            // a spiral point.
            DrillPoints.Add(new DrillPoint
            {
                X = x,
                Y = y,
                Z = z
            });
        }

        [ComVisible(false)]
        public IReadOnlyList<Point3D> GetDrillPoints()
        {
            // Builds new Point3D values from X, Y and Z. Changes to the returned list or its
            // points never reach DrillPoints.
            List<Point3D> list = new List<Point3D>();
            foreach (DrillPoint drillPoint in DrillPoints)
            {
                list.Add(new Point3D(drillPoint.X, drillPoint.Y, drillPoint.Z));
            }
            return list.AsReadOnly();
        }

        public override ScanShape Clone()
        {
            // The parameterless constructor starts with empty lists, so CopyShape's appending
            // leaves exactly the source's points and patterns.
            DrillShape drillShape = new DrillShape();
            drillShape.Copy(this);
            return drillShape;
        }

        protected override void CopyShape(ScanShape sourceShape)
        {
            DrillShape drillShape = (DrillShape)sourceShape;
            // New DrillPoint objects are made, so moving or rotating the clone leaves the source
            // untouched.
            foreach (DrillPoint sourcePoint in drillShape.DrillPoints)
            {
                DrillPoints.Add(new DrillPoint
                {
                    X = sourcePoint.X,
                    Y = sourcePoint.Y,
                    Z = sourcePoint.Z,
                    Radius = sourcePoint.Radius
                });
            }
            foreach (DrillPattern drillPattern in drillShape.DrillPatterns)
            {
                // Each pattern is cloned rather than shared, so later edits to either shape's
                // patterns stay separate.
                DrillPatterns.Add(drillPattern.Clone());
            }
            patternExecutionMode = drillShape.PatternExecutionMode;
            MarkingMode = drillShape.MarkingMode;
        }

        public void MoveShape(float dx, float dy)
        {
            // Z and Radius are untouched. DrillPoint must be a reference type for these in-place
            // edits to compile, so every holder of these objects sees the shift.
            foreach (DrillPoint drillPoint in DrillPoints)
            {
                drillPoint.X += dx;
                drillPoint.Y += dy;
            }
        }

        public void RotateShape(float angle, Point3D refPoint)
        {
            // Math.Cos and Math.Sin take radians. A positive angle turns points counterclockwise
            // about refPoint.
            float cos = (float)Math.Cos((double)angle);
            float sin = (float)Math.Sin((double)angle);
            foreach (DrillPoint drillPoint in DrillPoints)
            {
                float x = drillPoint.X;
                float y = drillPoint.Y;
                // This expands rotation about refPoint into one formula. For example, angle π/2
                // with refPoint (1,0) and point (2,0) gives cos 0 and sin 1, so x' = 0 − 0 + 1·1 +
                // 0 = 1 and y' = 0 + 2 − 0 − 1 = 1, moving the point to (1,1).
                drillPoint.X = x * cos - y * sin + refPoint.X * (1f - cos) + refPoint.Y * sin;
                drillPoint.Y = y * cos + x * sin + refPoint.Y * (1f - cos) - refPoint.X * sin;
            }
        }

        public void ScaleShape(float scaleX, float scaleY)
        {
            // Scaling is about the origin, not about the shape's centre. For example, (2,3) with
            // factors (2,0.5) becomes (4,1.5), and Z stays the same.
            foreach (DrillPoint drillPoint in DrillPoints)
            {
                drillPoint.X *= scaleX;
                drillPoint.Y *= scaleY;
            }
        }

        public bool DrillShapeBounday(IxtadorRectangle shapeBoundary)
        {
            bool result;
            // With no points the rectangle is left unchanged and the method returns false, so
            // callers must check the result before using it.
            if (DrillPoints.Count > 0)
            {
                // Seeding with opposite infinities lets the first point set all four edges. For
                // example, points (1,5) and (3,2) give lower-left (1,2) and upper-right (3,5).
                shapeBoundary.UpperRightPoint.X = float.NegativeInfinity;
                shapeBoundary.UpperRightPoint.Y = float.NegativeInfinity;
                shapeBoundary.LowerLeftPoint.X = float.PositiveInfinity;
                shapeBoundary.LowerLeftPoint.Y = float.PositiveInfinity;
                for (int i = 0; i < DrillPoints.Count; i++)
                {
                    if (DrillPoints[i].X < shapeBoundary.LowerLeftPoint.X)
                    {
                        shapeBoundary.LowerLeftPoint.X = DrillPoints[i].X;
                    }
                    if (DrillPoints[i].Y < shapeBoundary.LowerLeftPoint.Y)
                    {
                        shapeBoundary.LowerLeftPoint.Y = DrillPoints[i].Y;
                    }
                    if (DrillPoints[i].X > shapeBoundary.UpperRightPoint.X)
                    {
                        shapeBoundary.UpperRightPoint.X = DrillPoints[i].X;
                    }
                    if (DrillPoints[i].Y > shapeBoundary.UpperRightPoint.Y)
                    {
                        shapeBoundary.UpperRightPoint.Y = DrillPoints[i].Y;
                    }
                }
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Backing field for PatternExecutionMode.
        /// </summary>
        private DrillPatternExecuteMode patternExecutionMode;
    }
}
