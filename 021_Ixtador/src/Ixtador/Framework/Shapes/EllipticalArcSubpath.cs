/*
 * Holds one elliptical-arc segment of a path in end-point form: the end point, the two radii a and
 * b, the axis angle, and flags for a large arc and a positive sweep, with the start point supplied
 * by the caller. The parametric constructor and Init convert from center form (center, start
 * angle, sweep) by evaluating the ellipse at the end angle. GetShape goes the other way through
 * ComputeShapeAnchorPoints, rebuilding center, start angle and sweep from the start and end points
 * and choosing a manipulator for the result. Move, rotate and scale update the end point together
 * with the axis angle and radii, and Serialize and Deserialize persist all six fields.
 */
using Ixtador.Framework.Serialize;
using Ixtador.Framework.Shapes.Manipulator;
using System;
using System.IO;
using System.Resources;
using System.Xml.Serialization;

namespace Ixtador.Framework.Shapes
{
    [Serializable]
    public class EllipticalArcSubpath : Subpath
    {
        /// <summary>
        /// Orientation of the a-radius in radians; rotation and scaling update it alongside the end
        /// point.
        /// </summary>
        private float axisAngle;

        private IxtadorPoint endPoint = null;

        private float a;

        private float b;

        /// <summary>
        /// largeArc is set when the sweep exceeds π and sweepPositive when it is above zero;
        /// together they pick one of the two centers that can join the start and end points.
        /// </summary>
        private bool largeArc;

        private bool sweepPositive;

        public IxtadorPoint EndPoint
        {
            get
            {
                return this.endPoint;
            }
            set
            {
                this.endPoint = value;
            }
        }

        public override IxtadorPoint SubpathEndPoint
        {
            get
            {
                return this.endPoint;
            }
        }

        /// <summary>
        /// The end point is created here so Deserialize has an instance to read into.
        /// </summary>
        public EllipticalArcSubpath() : base(SubpathType.EllipticalArc)
        {
            this.endPoint = new IxtadorPoint();
        }

        public EllipticalArcSubpath(IxtadorEllipticalArc arc) : base(SubpathType.EllipticalArc)
        {
            this.Init(arc);
        }

        /// <summary>
        /// Only the end point, radii, axis and flags are kept; center and start angle are not
        /// stored and are rebuilt in ComputeShapeAnchorPoints from the caller's start point.
        /// </summary>
        public EllipticalArcSubpath(float startAngle, float sweepAngle, IxtadorPoint center, float arcAxisAngle, float majorLength, float ratioMinorMajor) : base(SubpathType.EllipticalArc)
        {
            this.a = majorLength;
            this.b = ratioMinorMajor * majorLength;
            this.axisAngle = arcAxisAngle;
            this.endPoint = new IxtadorPoint();
            // The end point is the ellipse at startAngle + sweepAngle, rotated by the axis angle
            // and shifted by the center. Example: center (0,0), a 2, ratio 0.5, axis 0, start 0
            // and sweep π/2 give b 1 and end point (0,1), with sweepPositive true and largeArc
            // false.
            float endAngle = startAngle + sweepAngle;
            this.endPoint.Xc = (float)(this.a * Math.Cos((double)endAngle) * Math.Cos(this.axisAngle) - this.b * Math.Sin((double)endAngle) * Math.Sin(this.axisAngle) + center.Xc);
            this.endPoint.Yc = (float)(this.a * Math.Cos((double)endAngle) * Math.Sin(this.axisAngle) + this.b * Math.Sin((double)endAngle) * Math.Cos(this.axisAngle) + center.Yc);
            if ((double)sweepAngle > 0)
            {
                this.sweepPositive = true;
            }
            else
            {
                this.sweepPositive = false;
            }
            // A sweep of exactly π counts as small.
            if (Math.Abs(sweepAngle) > Math.PI)
            {
                this.largeArc = true;
            }
            else
            {
                this.largeArc = false;
            }
            // For circular sweeps of at least π/2 the start angle is folded into axisAngle. Any
            // later center reconstruction uses this adjusted axis, so an ellipse keeps its own.
            if ((double)Math.Abs(sweepAngle) >= 1.5707963267948966 && this.a == this.b)
            {
                this.axisAngle = this.axisAngle + startAngle;
            }
        }

        /// <summary>
        /// Rebuilds the arc's center form from midPoint, which GetShape passes as the start point,
        /// and the stored end point. Coordinates are taken relative to the chord's midpoint and
        /// rotated by -axisAngle, so the ellipse's axes line up with x and y.
        /// </summary>
        private IxtadorShape ComputeShapeAnchorPoints(IxtadorPoint midPoint)
        {
            IxtadorShape resultShape = null;
            double offsetX = 0;
            double offsetY = 0;
            double sweepAngle = 0;
            double startAngle = 0;
            double halfDx = ((double)midPoint.Xc - (double)this.endPoint.Xc) / 2;
            double halfDy = ((double)midPoint.Yc - (double)this.endPoint.Yc) / 2;
            double rotatedX = halfDx * Math.Cos(this.axisAngle) + halfDy * Math.Sin(this.axisAngle);
            double rotatedY = -halfDx * Math.Sin(this.axisAngle) + halfDy * Math.Cos(this.axisAngle);
            double radiusX = this.a;
            double radiusY = this.b;
            double tolerance = 0.01;
            // Start and end within 0.01 of each other on both axes are treated as the same point,
            // which gives a full ellipse.
            if (halfDx > -tolerance)
            {
                if (halfDx < tolerance && halfDy > -tolerance && halfDy < tolerance)
                {
                    IxtadorEllipticalArc fullArc = (IxtadorEllipticalArc)Ixtador.Framework.Factory.ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
                    fullArc.Manipulator = Ixtador.Framework.Factory.ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc);
                    // The start point sits at angle 0, at one end of the a-axis, so the center is
                    // the start moved back by a along the axis: start (10,0), axis 0 and a 4 give
                    // center (6,0).
                    sweepAngle = 2 * Math.PI;
                    fullArc.StartAngle = (float)startAngle;
                    fullArc.SweepAngle = (float)sweepAngle;
                    fullArc.MajorLength = (float)radiusX;
                    fullArc.RatioMinorMajor = (float)(radiusY / radiusX);
                    fullArc.AxisAngle = this.axisAngle;
                    IxtadorPoint centerPoint = midPoint.Clone();
                    float major = fullArc.MajorLength;
                    centerPoint.Move((float)(-(double)major * Math.Cos(this.axisAngle)), (float)(-(double)major * Math.Sin(this.axisAngle)));
                    IxtadorPoint.Copy(fullArc.CenterPoint, centerPoint);
                    resultShape = fullArc;
                    return resultShape;
                }
            }
            bool flag = false;
            // A zero radius gives no ellipse, so a straight two-vertex polyline from start to end
            // is returned, with the end vertex at the start's Zc.
            if (this.a == 0)
            {
                flag = true;
            }
            if (this.b == 0)
            {
                flag = true;
            }
            if (flag)
            {
                IxtadorPolyline ixtadorPolyline = (IxtadorPolyline)Ixtador.Framework.Factory.ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                ixtadorPolyline.Vertices.Add(midPoint.Clone());
                ixtadorPolyline.Vertices.Add(this.endPoint.Clone());
                ixtadorPolyline.Vertices[1].Zc = midPoint.Zc;
                resultShape = ixtadorPolyline;
                return resultShape;
            }
            IxtadorEllipticalArc ellipticalArc = (IxtadorEllipticalArc)Ixtador.Framework.Factory.ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            ellipticalArc.Manipulator = Ixtador.Framework.Factory.ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc);
            // Radii are stored back as absolute values, so GetShape can change the signs held in a
            // and b.
            this.a = Math.Abs(this.a);
            this.b = Math.Abs(this.b);
            // lambda above 1 means the radii are too short to span the chord, so both are scaled
            // by its square root. Example: a = b = 1 and a chord half-length of 2 along the axis
            // give lambda 4 and radii 2, and the coefficient below becomes 0, putting the center
            // on the chord's midpoint.
            double lambda = rotatedX * rotatedX / (this.a * this.a) + rotatedY * rotatedY / (this.b * this.b);
            if (lambda > 1)
            {
                radiusX = Math.Sqrt(lambda) * this.a;
                radiusY = Math.Sqrt(lambda) * this.b;
            }
            double radiusXSquared = radiusX * radiusX;
            double radiusYSquared = radiusY * radiusY;
            double coefficient = Math.Sqrt(Math.Abs((radiusXSquared * radiusYSquared - radiusXSquared * rotatedY * rotatedY - radiusYSquared * rotatedX * rotatedX) / (radiusXSquared * rotatedY * rotatedY + radiusYSquared * rotatedX * rotatedX)));
            // The two possible centers lie on opposite sides of the chord; comparing the large-arc
            // flag with the sweep direction picks the sign, and with it the side.
            if (this.largeArc == this.sweepPositive)
            {
                offsetX = -coefficient * (radiusX * rotatedY / radiusY);
                offsetY = -coefficient * (-radiusY * rotatedX / radiusX);
            }
            else
            {
                offsetX = coefficient * (radiusX * rotatedY / radiusY);
                offsetY = coefficient * (-radiusY * rotatedX / radiusX);
            }
            // Rotates the center offset back by axisAngle and adds the chord midpoint, giving the
            // center in world coordinates.
            double centerX = offsetX * Math.Cos(this.axisAngle) - offsetY * Math.Sin(this.axisAngle) + ((double)midPoint.Xc + (double)this.endPoint.Xc) / 2;
            double centerY = offsetX * Math.Sin(this.axisAngle) + offsetY * Math.Cos(this.axisAngle) + ((double)midPoint.Yc + (double)this.endPoint.Yc) / 2;
            // The start angle is the angle of the start point seen from the center after dividing
            // by the radii, which maps the ellipse onto a unit circle; acos gives its size and the
            // sign of the y part gives its sign.
            double startCosine = (rotatedX - offsetX) / radiusX;
            double startLength = Math.Sqrt((rotatedX - offsetX) / radiusX * ((rotatedX - offsetX) / radiusX) + (rotatedY - offsetY) / radiusY * ((rotatedY - offsetY) / radiusY));
            if ((rotatedY - offsetY) / this.b > 0)
            {
                startAngle = Math.Acos(startCosine / startLength);
            }
            else
            {
                startAngle = -Math.Acos(startCosine / startLength);
            }
            // The sweep is the angle between the start vector and the end vector on that unit
            // circle: the dot product gives its size and the cross product its direction.
            double dotProduct = (rotatedX - offsetX) / radiusX * ((-rotatedX - offsetX) / radiusX) + (rotatedY - offsetY) / radiusY * ((-rotatedY - offsetY) / radiusY);
            double endVectorLength = Math.Sqrt((-rotatedX - offsetX) / radiusX * ((-rotatedX - offsetX) / radiusX) + (-rotatedY - offsetY) / radiusY * ((-rotatedY - offsetY) / radiusY));
            double startVectorLength = Math.Sqrt((rotatedX - offsetX) / radiusX * ((rotatedX - offsetX) / radiusX) + (rotatedY - offsetY) / radiusY * ((rotatedY - offsetY) / radiusY));
            double crossProduct = (rotatedX - offsetX) / radiusX * ((-rotatedY - offsetY) / radiusY) - (rotatedY - offsetY) / radiusY * ((-rotatedX - offsetX) / radiusX);
            double cosine = dotProduct / (endVectorLength * startVectorLength);
            // Rounding can push the cosine just past ±1, where Math.Acos returns NaN.
            if (cosine > 1)
            {
                cosine = 1;
            }
            else if (cosine < -1)
            {
                cosine = -1;
            }
            if (crossProduct > 0)
            {
                sweepAngle = Math.Acos(cosine);
            }
            else
            {
                sweepAngle = -Math.Acos(cosine);
            }
            // acos yields at most π, so the sweep is wrapped into [0, 2π] for a positive sweep and
            // [-2π, 0] for a negative one; an angle of -π/2 becomes 3π/2 when sweepPositive is
            // set.
            if (this.sweepPositive)
            {
                while (sweepAngle < 0)
                {
                    sweepAngle = sweepAngle + 2 * Math.PI;
                }
                while (sweepAngle > 2 * Math.PI)
                {
                    sweepAngle = sweepAngle - 2 * Math.PI;
                }
            }
            else
            {
                while (sweepAngle > 0)
                {
                    sweepAngle = sweepAngle - 2 * Math.PI;
                }
                while (sweepAngle < -2 * Math.PI)
                {
                    sweepAngle = sweepAngle + 2 * Math.PI;
                }
            }
            ellipticalArc.StartAngle = (float)startAngle;
            ellipticalArc.SweepAngle = (float)sweepAngle;
            ellipticalArc.MajorLength = (float)radiusX;
            ellipticalArc.RatioMinorMajor = (float)(radiusY / radiusX);
            ellipticalArc.AxisAngle = this.axisAngle;
            ellipticalArc.CenterPoint.Xc = (float)centerX;
            ellipticalArc.CenterPoint.Yc = (float)centerY;
            // Exact float compares: ratio 1 with sweep 2π gets the Circle manipulator, ratio 1
            // otherwise CircularArc, any other ratio with sweep 2π Ellipse, and the rest
            // EllipticalArc.
            if (ellipticalArc.RatioMinorMajor == 1f)
            {
                if (ellipticalArc.SweepAngle == (float)(2 * Math.PI))
                {
                    ellipticalArc.Manipulator = Ixtador.Framework.Factory.ShapeFactory.GetManipulator(IxtadorManipulatorType.Circle);
                }
                else
                {
                    ellipticalArc.Manipulator = Ixtador.Framework.Factory.ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc);
                }
            }
            else if (ellipticalArc.SweepAngle == (float)(2 * Math.PI))
            {
                ellipticalArc.Manipulator = Ixtador.Framework.Factory.ShapeFactory.GetManipulator(IxtadorManipulatorType.Ellipse);
            }
            else
            {
                ellipticalArc.Manipulator = Ixtador.Framework.Factory.ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc);
            }
            resultShape = ellipticalArc;
            return resultShape;
        }

        private void Init(IxtadorEllipticalArc arc)
        {
            this.a = arc.MajorLength;
            this.b = arc.RatioMinorMajor * arc.MajorLength;
            this.axisAngle = arc.AxisAngle;
            this.endPoint = new IxtadorPoint();
            // startAngle here holds StartAngle + SweepAngle, the parameter of the arc's end,
            // evaluated as in the parametric constructor.
            float startAngle = arc.StartAngle + arc.SweepAngle;
            this.endPoint.Xc = (float)(this.a * Math.Cos((double)startAngle) * Math.Cos(this.axisAngle) - this.b * Math.Sin((double)startAngle) * Math.Sin(this.axisAngle) + (double)arc.CenterPoint.Xc);
            this.endPoint.Yc = (float)(this.a * Math.Cos((double)startAngle) * Math.Sin(this.axisAngle) + this.b * Math.Sin((double)startAngle) * Math.Cos(this.axisAngle) + (double)arc.CenterPoint.Yc);
            if ((double)arc.SweepAngle > 0)
            {
                this.sweepPositive = true;
            }
            else
            {
                this.sweepPositive = false;
            }
            if (Math.Abs(arc.SweepAngle) > Math.PI)
            {
                this.largeArc = true;
            }
            else
            {
                this.largeArc = false;
            }
            if ((double)Math.Abs(arc.SweepAngle) >= 1.5707963267948966 && this.a == this.b)
            {
                this.axisAngle = this.axisAngle + arc.StartAngle;
            }
        }

        public override IxtadorShape GetShape(IxtadorPoint startPoint)
        {
            // Only an elliptical-arc result gets its center set to the start's Zc; the polyline
            // case already copies Zc in ComputeShapeAnchorPoints.
            IxtadorShape ixtadorShape = this.ComputeShapeAnchorPoints(startPoint);
            if (ixtadorShape.ShapeType == IxtadorShapeType.EllipticalArc)
            {
                IxtadorEllipticalArc ixtadorEllipticalArc = (IxtadorEllipticalArc)ixtadorShape;
                ixtadorEllipticalArc.CenterPoint.Zc = startPoint.Zc;
            }
            return ixtadorShape;
        }

        public override void SetShape(IxtadorShape shape)
        {
            if (shape.ShapeType == IxtadorShapeType.EllipticalArc)
            {
                this.Init((IxtadorEllipticalArc)shape);
            }
        }

        /// <summary>
        /// Needs a result of type IxtadorEllipticalArc: when a or b is zero GetShape returns a
        /// polyline and the cast throws InvalidCastException.
        /// </summary>
        public override float GetTangentDirectionAtEndPoint(IxtadorPoint startPoint)
        {
            double direction = 0;
            IxtadorEllipticalArc ixtadorEllipticalArc = (IxtadorEllipticalArc)this.GetShape(startPoint);
            double startAngle = ixtadorEllipticalArc.StartAngle + ixtadorEllipticalArc.SweepAngle;
            if (ixtadorEllipticalArc.SweepAngle > 0)
            {
                // (-sin t, ratio·cos t) is the derivative of the unit-scaled ellipse at end
                // parameter t, so atan2 gives the direction of travel for a positive sweep in the
                // arc's unrotated frame; a negative sweep travels the other way, hence the added
                // π. Example: ratio 1, t = π/2 and a positive sweep give π.
                direction = Math.Atan2((double)ixtadorEllipticalArc.RatioMinorMajor * Math.Cos(startAngle), -Math.Sin(startAngle));
            }
            else
            {
                direction = Math.Atan2((double)ixtadorEllipticalArc.RatioMinorMajor * Math.Cos(startAngle), -Math.Sin(startAngle)) + Math.PI;
            }
            return (float)direction;
        }

        /// <summary>
        /// Copies every field, cloning the end point so the two subpaths share no point.
        /// </summary>
        public override Subpath Clone()
        {
            EllipticalArcSubpath ellipticalArcSubpath = new EllipticalArcSubpath();
            Subpath.Copy(ellipticalArcSubpath, this);
            ellipticalArcSubpath.a = this.a;
            ellipticalArcSubpath.b = this.b;
            ellipticalArcSubpath.axisAngle = this.axisAngle;
            ellipticalArcSubpath.endPoint = this.endPoint.Clone();
            ellipticalArcSubpath.largeArc = this.largeArc;
            ellipticalArcSubpath.sweepPositive = this.sweepPositive;
            return ellipticalArcSubpath;
        }

        /// <summary>
        /// Read order: base data, axis angle, end-point flag and point, a, b, largeArc,
        /// sweepPositive; a false flag leaves endPoint null. No field here depends on the version.
        /// </summary>
        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            base.Deserialize(reader, deserializeVersion);
            this.axisAngle = reader.ReadSingle();
            if (!reader.ReadBoolean())
            {
                this.endPoint = null;
            }
            else
            {
                this.endPoint.Deserialize(reader);
            }
            this.a = reader.ReadSingle();
            this.b = reader.ReadSingle();
            this.largeArc = reader.ReadBoolean();
            this.sweepPositive = reader.ReadBoolean();
        }

        public override void Move(float dx, float dy)
        {
            // Translation leaves radii and axis unchanged, and the start point belongs to the
            // preceding subpath, so only the end point moves.
            this.endPoint.Move(dx, dy);
        }

        public override void Rotate(float angle)
        {
            // The axis turns by the same angle as the end point, so the ellipse keeps its
            // orientation relative to it.
            this.endPoint.Rotate(angle);
            this.axisAngle = this.axisAngle + angle;
        }

        public override void Rotate(float angle, IxtadorPoint refPoint)
        {
            this.endPoint.Rotate(angle, refPoint);
            this.axisAngle = this.axisAngle + angle;
        }

        public override void Scale(float scaleFactor)
        {
            // A uniform scale runs the non-uniform version with equal factors.
            this.Scale(scaleFactor, scaleFactor);
        }

        public override void Scale(float scaleX, float scaleY)
        {
            // A non-uniform scale turns the ellipse into another ellipse with new axes. rotation
            // is the parameter t where tan 2t equals numerator over denominator; the scaled point
            // at t gives the new a-axis vector (axisX, axisY), and the scaled point at t + π/2,
            // its conjugate, gives the new b length.
            double major = this.a;
            double minor = this.b;
            double angle = this.axisAngle;
            double cosTerm = minor * minor - (minor * minor + major * major) * Math.Cos(angle) * Math.Cos(angle);
            double sinTerm = minor * minor - (minor * minor + major * major) * Math.Sin(angle) * Math.Sin(angle);
            // With scaleX = scaleY = 2 the numerator is 0; for a 3 and b 1 the denominator is -32,
            // rotation is 0, and the new radii become 6 and 2 with the axis angle unchanged.
            double numerator = major * minor * Math.Sin(2 * angle) * (Math.Pow((double)scaleX, 2) - Math.Pow((double)scaleY, 2));
            double denominator = cosTerm * Math.Pow((double)scaleX, 2) + sinTerm * Math.Pow((double)scaleY, 2);
            // Both parts zero, as for a circle scaled uniformly, would give 0/0, so rotation falls
            // back to 0.
            double rotation = (!(numerator == 0) || !(denominator == 0) ? Math.Atan(numerator / denominator) / 2 : 0);
            double axisX = (major * Math.Cos(rotation) * Math.Cos(angle) - minor * Math.Sin(rotation) * Math.Sin(angle)) * (double)scaleX;
            double axisY = (major * Math.Cos(rotation) * Math.Sin(angle) + minor * Math.Sin(rotation) * Math.Cos(angle)) * (double)scaleY;
            double newMajor = Math.Sqrt(axisX * axisX + axisY * axisY);
            double conjugateX = (major * Math.Cos(rotation + 1.5707963267948966) * Math.Cos(angle) - minor * Math.Sin(rotation + 1.5707963267948966) * Math.Sin(angle)) * (double)scaleX;
            double conjugateY = (major * Math.Cos(rotation + 1.5707963267948966) * Math.Sin(angle) + minor * Math.Sin(rotation + 1.5707963267948966) * Math.Cos(angle)) * (double)scaleY;
            double newMinor = Math.Sqrt(conjugateX * conjugateX + conjugateY * conjugateY);
            this.endPoint.Scale(scaleX, scaleY);
            float ratio = (float)(newMinor / newMajor);
            this.axisAngle = (float)Math.Atan2(axisY, axisX);
            // A mirror, where the factors have opposite signs, reverses the direction the arc is
            // drawn, so sweepPositive flips.
            if ((double)(scaleX * scaleY) < 0)
            {
                this.sweepPositive = (!this.sweepPositive ? true : false);
            }
            this.a = (float)newMajor;
            this.b = this.a * ratio;
        }

        public override void Scale(float scaleX, float scaleY, IxtadorPoint refPoint)
        {
            // Same computation as Scale(scaleX, scaleY), except that the end point is scaled about
            // refPoint; the new radii and axis do not depend on the reference point.
            double major = this.a;
            double minor = this.b;
            double angle = this.axisAngle;
            double cosTerm = minor * minor - (minor * minor + major * major) * Math.Cos(angle) * Math.Cos(angle);
            double sinTerm = minor * minor - (minor * minor + major * major) * Math.Sin(angle) * Math.Sin(angle);
            double numerator = major * minor * Math.Sin(2 * angle) * (Math.Pow((double)scaleX, 2) - Math.Pow((double)scaleY, 2));
            double denominator = cosTerm * Math.Pow((double)scaleX, 2) + sinTerm * Math.Pow((double)scaleY, 2);
            double rotation = (!(numerator == 0) || !(denominator == 0) ? Math.Atan(numerator / denominator) / 2 : 0);
            double axisX = (major * Math.Cos(rotation) * Math.Cos(angle) - minor * Math.Sin(rotation) * Math.Sin(angle)) * (double)scaleX;
            double axisY = (major * Math.Cos(rotation) * Math.Sin(angle) + minor * Math.Sin(rotation) * Math.Cos(angle)) * (double)scaleY;
            double newMajor = Math.Sqrt(axisX * axisX + axisY * axisY);
            double conjugateX = (major * Math.Cos(rotation + 1.5707963267948966) * Math.Cos(angle) - minor * Math.Sin(rotation + 1.5707963267948966) * Math.Sin(angle)) * (double)scaleX;
            double conjugateY = (major * Math.Cos(rotation + 1.5707963267948966) * Math.Sin(angle) + minor * Math.Sin(rotation + 1.5707963267948966) * Math.Cos(angle)) * (double)scaleY;
            double newMinor = Math.Sqrt(conjugateX * conjugateX + conjugateY * conjugateY);
            this.endPoint.Scale(scaleX, scaleY, refPoint);
            float ratio = (float)(newMinor / newMajor);
            this.axisAngle = (float)Math.Atan2(axisY, axisX);
            if ((double)(scaleX * scaleY) < 0)
            {
                this.sweepPositive = (!this.sweepPositive ? true : false);
            }
            this.a = (float)newMajor;
            this.b = this.a * ratio;
        }

        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            // Writes all six fields in a fixed order with no version check; only the end point is
            // preceded by a presence flag.
            base.Serialize(writer, serializeVersion);
            writer.Write(this.axisAngle);
            if (this.endPoint == null)
            {
                writer.Write(false);
            }
            else
            {
                writer.Write(true);
                this.endPoint.Serialize(writer);
            }
            writer.Write(this.a);
            writer.Write(this.b);
            writer.Write(this.largeArc);
            writer.Write(this.sweepPositive);
        }
    }
}
