/*
 * Circle is a circle shape for the canvas, defined by a 3D center and a radius, with an optional
 * cutter compensation width and direction. Geometric edits such as move, rotate and scale act on
 * the center, and scaling also changes the radius and compensation width. Hit tests against a
 * BoundingBox combine a bounds check with crossing tests on the shapes that ShapeUtil.A produces.
 * Serialize and Deserialize write and read the circle fields after the base class data, in one
 * fixed order that both methods must keep.
 */
using WelveVex.Extension.Controls.Canvas;
using WelveVex.Extension.Util;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using WelveVex.ScanDevice.Base;

namespace WelveVex.Extension.Shapes
{
    [DebuggerDisplay("center = {centerPt}, Radius = {radius}")]
    public class Circle : ShapeBase
    {
        /// <summary>
        /// The constructor sets this to a new Point3D, but Deserialize can set it to null when the
        /// stream marks the center as absent.
        /// </summary>
        private WelveVex.ScanDevice.Base.Point3D centerPt;

        private float radius;

        /// <summary>
        /// The amount the radius is changed by when a compensated circle is produced. Scale
        /// multiplies it along with the radius.
        /// </summary>
        private float compensationWidth;

        private CutterCompensationDirection directionOfCutterCompensation;

        public CutterCompensationDirection DirectionOfCutterCompensation
        {
            get
            {
                try
                {
                    return directionOfCutterCompensation;
                }
                catch (Exception ex)
                {
                    global::A.QJ.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    directionOfCutterCompensation = value;
                }
                catch (Exception ex)
                {
                    global::A.QJ.D(ex, this, value);
                    throw;
                }
            }
        }

        public float Radius
        {
            get
            {
                try
                {
                    return radius;
                }
                catch (Exception ex)
                {
                    global::A.QJ.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    radius = value;
                }
                catch (Exception ex)
                {
                    global::A.QJ.D(ex, this, value);
                    throw;
                }
            }
        }

        public float CutterCompensationWidth
        {
            get
            {
                try
                {
                    return compensationWidth;
                }
                catch (Exception ex)
                {
                    global::A.QJ.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    compensationWidth = value;
                }
                catch (Exception ex)
                {
                    global::A.QJ.D(ex, this, value);
                    throw;
                }
            }
        }

        public WelveVex.ScanDevice.Base.Point3D CenterPoint
        {
            get
            {
                try
                {
                    return centerPt;
                }
                catch (Exception ex)
                {
                    global::A.QJ.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    centerPt = value;
                }
                catch (Exception ex)
                {
                    global::A.QJ.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// New circles start with compensation switched off, so GenerateCutterCompensationResult
        /// adds no offset until a direction is set.
        /// </summary>
        public Circle()
        {
            centerPt = new WelveVex.ScanDevice.Base.Point3D();
            DirectionOfCutterCompensation = CutterCompensationDirection.NoCompensation;
        }

        /// <summary>
        /// Returns null when the compensation width is not above the RI.eiu(3032) threshold.
        /// Otherwise it returns a clone whose radius is offset. For example, with radius 10 and
        /// width 2, GoLeft gives 8 and GoRight gives 12. Any other direction returns an unchanged
        /// clone. With GoLeft and a radius that is not larger than the width, such as radius 2 and
        /// width 2, the result is null and a warning box is shown.
        /// </summary>
        public Circle GenerateCutterCompensationResult()
        {
            Circle circle = null;
            MessageBoxOptions options = default(MessageBoxOptions);
            try
            {
                circle = null;
                if (CutterCompensationWidth > global::A.RI.eiu(3032))
                {
                    circle = (Circle)Clone();
                    if (DirectionOfCutterCompensation == CutterCompensationDirection.GoLeft)
                    {
                        if (radius > CutterCompensationWidth)
                        {
                            circle.radius -= CutterCompensationWidth;
                        }
                        else
                        {
                            circle = null;
                            // The message box options depend on whether the current thread
                            // language is right-to-left, so the warning lays out in the reading
                            // direction of that language.
                            options = (MessageBoxOptions)(LanguageRight.IsRightToLeft(LanguageRight.GetThreadCurrentLanguageEnum()) ? global::A.RI.A(3040) : global::A.RI.A(3036));
                            DialogResult dialogResult = MessageBox.Show(LanguageRight.GetLanguageString("unit") + LanguageRight.GetLanguageString("inform"), LanguageRight.GetLanguageString("radius") + LanguageRight.GetLanguageString("smaller") + LanguageRight.GetLanguageString("cutter_compensation_amount")
                                , MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, options);
                        }
                    }
                    else if (DirectionOfCutterCompensation == CutterCompensationDirection.GoRight)
                    {
                        circle.radius += CutterCompensationWidth;
                    }
                }
                return circle;
            }
            catch (Exception ex)
            {
                global::A.QJ.B(ex, this, circle, options);
                throw;
            }
        }

        /// <summary>
        /// Builds a fresh Circle, which has its own Point3D, and copies values into it. The clone
        /// therefore does not share its center object with this circle.
        /// </summary>
        public override ShapeBase Clone()
        {
            try
            {
                Circle circle = new Circle();
                circle.CopyShape(this);
                return circle;
            }
            catch (Exception ex)
            {
                global::A.QJ.A(ex, this);
                throw;
            }
        }

        public override ShapeType ShapeType
        {
            get
            {
                try
                {
                    return ShapeType.Circle;
                }
                catch (Exception ex)
                {
                    global::A.QJ.A(ex, this);
                    throw;
                }
            }
        }

        public override void Move(float dx, float dy, float dz)
        {
            try
            {
                centerPt.Move(dx, dy, dz);
            }
            catch (Exception ex)
            {
                global::A.QJ.E(ex, this, dx, dy, dz);
                throw;
            }
        }

        /// <summary>
        /// Copies the radius, the center's X and Y, the compensation width and the direction from
        /// the source. The cast throws if sourceShape is not a Circle.
        /// </summary>
        protected override void CopyShape(ShapeBase sourceShape)
        {
            Circle circle = null;
            try
            {
                circle = (Circle)sourceShape;
                Radius = circle.radius;
                centerPt.X = circle.centerPt.X;
                centerPt.Y = circle.centerPt.Y;
                compensationWidth = circle.compensationWidth;
                directionOfCutterCompensation = circle.directionOfCutterCompensation;
            }
            catch (Exception ex)
            {
                global::A.QJ.B(ex, this, sourceShape, circle);
                throw;
            }
        }

        /// <summary>
        /// A rotation keeps a circle's size, so turning the center about the reference point is
        /// enough.
        /// </summary>
        public override void Rotate(float angle, float refPointX, float refPointY)
        {
            try
            {
                centerPt.Rotate(angle, refPointX, refPointY);
            }
            catch (Exception ex)
            {
                global::A.QJ.E(ex, this, angle, refPointX, refPointY);
                throw;
            }
        }

        public override void Rotate(float angle)
        {
            try
            {
                centerPt.Rotate(angle);
            }
            catch (Exception ex)
            {
                global::A.QJ.D(ex, this, angle);
                throw;
            }
        }

        /// <summary>
        /// Radius and compensation width are multiplied together with the center, so the
        /// compensated offset stays in proportion. For example, factor 2 turns radius 5 and width 1
        /// into 10 and 2.
        /// </summary>
        public override void Scale(float scaleFactor)
        {
            try
            {
                radius *= scaleFactor;
                centerPt.Scale(scaleFactor);
                compensationWidth *= scaleFactor;
            }
            catch (Exception ex)
            {
                global::A.QJ.D(ex, this, scaleFactor);
                throw;
            }
        }

        /// <summary>
        /// The distance to the circumference is the gap between the point's distance from the
        /// center and the radius. For example, with center (0,0) and radius 5, the point (3,4)
        /// gives 0, the center gives 5, and (6,8) gives 5.
        /// </summary>
        public override float ShortestDistanceFromPoint(WelveVex.ScanDevice.Base.Point3D point)
        {
            try
            {
                return (float)Math.Abs(centerPt.DistanceTo(point) - radius);
            }
            catch (Exception ex)
            {
                global::A.QJ.D(ex, this, point);
                throw;
            }
        }

        public override void Draw(ICanvasDraw graphics)
        {
            try
            {
                DrawFactory.DrawCircle(graphics, this);
            }
            catch (Exception ex)
            {
                global::A.QJ.D(ex, this, graphics);
                throw;
            }
        }

        public override bool CrossesRectangle(BoundingBox rect)
        {
            bool crosses = false;
            List<ShapeBase> list = null;
            float segmentLength = 0f;
            int index = 0;
            try
            {
                crosses = false;
                list = new List<ShapeBase>();
                // The segment length is radius divided by 90. Values above 6 or below 2 are
                // replaced by 3. For example, radius 360 keeps 4, while radius 90 (giving 1) and
                // radius 900 (giving 10) both become 3.
                segmentLength = radius / 90f;
                if (segmentLength > 6f || segmentLength < 2f)
                {
                    segmentLength = 3f;
                }

                // The circle crosses the rectangle if any shape that ShapeUtil.A placed in list
                // crosses it. If the call returns false, the result stays false.
                if (ShapeUtil.A(this, list, segmentLength))
                {
                    for (index = 0; index < list.Count; index++)
                    {
                        if (list[index].CrossesRectangle(rect))
                        {
                            crosses = true;
                            break;
                        }
                    }
                }
                return crosses;
            }
            catch (Exception ex)
            {
                global::A.QJ.F(ex, this, rect, crosses, list, segmentLength, index);
                throw;
            }
        }

        public override bool InsideRectangle(BoundingBox rect)
        {
            BoundingBox boundingBox = null;
            try
            {
                boundingBox = new BoundingBox();
                Boundary(boundingBox);
                // The circle counts as inside only when both corners of its bounding square lie
                // within rect, with the edges included.
                if (boundingBox.LowerLeftPt.X >= rect.LowerLeftPt.X && boundingBox.LowerLeftPt.X <= rect.TopRightPt.X && boundingBox.LowerLeftPt.Y >= rect.LowerLeftPt.Y && boundingBox.LowerLeftPt.Y <= rect.TopRightPt.Y && boundingBox.TopRightPt.X >= rect.LowerLeftPt.X && boundingBox.TopRightPt.X <= rect.TopRightPt.X && boundingBox.TopRightPt.Y >= rect.LowerLeftPt.Y && boundingBox.TopRightPt.Y <= rect.TopRightPt.Y)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                global::A.QJ.B(ex, this, rect, boundingBox);
                throw;
            }
        }

        public override bool CrossesOrInsideRectangle(BoundingBox rect)
        {
            Circle circle = null;
            try
            {
                circle = this;
                // The cheaper bounds test runs first, and the crossing test runs only when the
                // circle is not fully inside.
                if (!circle.InsideRectangle(rect))
                {
                    return circle.CrossesRectangle(rect);
                }

                return true;
            }
            catch (Exception ex)
            {
                global::A.QJ.B(ex, this, rect, circle);
                throw;
            }
        }

        public override bool Boundary(BoundingBox shapeBoundary)
        {
            Circle circle = null;
            try
            {
                circle = this;
                // The bounds form a square of side 2r around the center, and both corners take the
                // center's Z. This always returns true.
                shapeBoundary.LowerLeftPt.SetCoordinates((double)circle.centerPt.X - (double)circle.radius, (double)circle.centerPt.Y - (double)circle.radius, (double)circle.centerPt.Z);
                shapeBoundary.TopRightPt.SetCoordinates((double)circle.centerPt.X + (double)circle.radius, (double)circle.centerPt.Y + (double)circle.radius, (double)circle.centerPt.Z);
                return true;
            }
            catch (Exception ex)
            {
                global::A.QJ.B(ex, this, shapeBoundary, circle);
                throw;
            }
        }

        public override void Explode(System.Collections.Generic.IList<ShapeBase> explodedShapeList)
        {
            try
            {
                // A circle has no smaller parts, so exploding it adds a single copy of itself.
                explodedShapeList.Add(Clone());
            }
            catch (Exception ex)
            {
                global::A.QJ.D(ex, this, explodedShapeList);
                throw;
            }
        }

        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            try
            {
                base.Serialize(writer, serializeVersion);
                // A presence flag is written before the center so Deserialize knows whether a
                // Point3D follows. The fields after it are written in the order Deserialize reads
                // them.
                if (centerPt == null)
                {
                    writer.Write(false);
                }
                else
                {
                    writer.Write(value: true);
                    centerPt.Serialize(writer);
                }
                writer.Write(radius);
                writer.Write(CutterCompensationWidth);
                writer.Write((int)DirectionOfCutterCompensation);
            }
            catch (Exception ex)
            {
                global::A.QJ.B(ex, this, writer, serializeVersion);
                throw;
            }
        }

        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            try
            {
                base.Deserialize(reader, deserializeVersion);
                // When the flag is true, the stored center is read into the existing Point3D
                // object. The version number is only passed to the base class, so the circle
                // fields are read the same way for every version.
                if (reader.ReadBoolean())
                {
                    centerPt.Deserialize(reader);
                }
                else
                {
                    centerPt = null;
                }
                radius = reader.ReadSingle();
                CutterCompensationWidth = reader.ReadSingle();
                DirectionOfCutterCompensation = (CutterCompensationDirection)reader.ReadInt32();
            }
            catch (Exception ex)
            {
                global::A.QJ.B(ex, this, reader, deserializeVersion);
                throw;
            }
        }
    }
}
