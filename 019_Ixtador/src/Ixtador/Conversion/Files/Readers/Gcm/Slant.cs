/*
 * Slants drawn shapes for slanted text. Lines, polyline vertices and dots are sheared horizontally
 * in proportion to their Y value, and circular arcs become the elliptical arcs that the shear
 * produces. The caller's shapes end up changed, either directly or by copying values back from
 * shapes built for dots and arcs. Angles come in degrees; points shear by tan(angle), while arcs
 * and their centres use 1/tan(angle).
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Util;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;

namespace Ixtador.Conversion.Files.Readers.Gcm
{
    static class Slant
    {
        /// <summary>
        /// Shapes are handled in list order; the first unsupported shape throws, and the shapes
        /// before it have already been slanted.
        /// </summary>
        public static void GetSlantedObject(List<IxtadorShape> shapeList, float angle)
        {
            foreach (IxtadorShape shape in shapeList)
            {
                Slant.GetSlantedObject(shape, angle);
            }
        }

        /// <summary>
        /// Polylines and lines are changed in place. Dots and circular arcs are built as new
        /// shapes, and their values are then copied back onto the caller's shape. Any other shape
        /// type, or a non-circular arc, throws.
        /// </summary>
        public static void GetSlantedObject(IxtadorShape shape, float angle)
        {
            if (shape.ShapeType == IxtadorShapeType.Polyline)
            {

                Slant.GetSlantedPolyline((IxtadorPolyline)shape, angle);
            }
            else if (shape.ShapeType == IxtadorShapeType.Line)
            {

                Slant.GetSlantedLine((IxtadorLine)shape, angle);
            }
            else if (shape.ShapeType == IxtadorShapeType.Dot)
            {
                IxtadorDot slantedDot = Slant.GetSlantedDot((IxtadorDot)shape, angle);
                ((IxtadorDot)shape).X = slantedDot.X;
                ((IxtadorDot)shape).Y = slantedDot.Y;
            }
            else if (shape.ShapeType == IxtadorShapeType.EllipticalArc)
            {

                IxtadorEllipticalArc ellipticalArc = (IxtadorEllipticalArc)shape;
                if (ellipticalArc.RatioMinorMajor == 1.0f)
                {
                    // With no slant the arc stays as it is: the arc's shear 1/tan(0) is not finite.
                    if (angle == 0f)
                    {
                        return;
                    }
                    IxtadorEllipticalArc slantedArc = Slant.GetSlantedCircularArc(ellipticalArc, angle);
                    ellipticalArc.MajorLength = slantedArc.MajorLength;
                    ellipticalArc.RatioMinorMajor = slantedArc.RatioMinorMajor;
                    ellipticalArc.AxisAngle = slantedArc.AxisAngle;
                    ellipticalArc.StartAngle = slantedArc.StartAngle;
                    ellipticalArc.SweepAngle = slantedArc.SweepAngle;
                    ellipticalArc.CenterPoint.X = slantedArc.CenterPoint.X;
                    ellipticalArc.CenterPoint.Y = slantedArc.CenterPoint.Y;
                    // The manipulator is copied too, since a result that closes into a full
                    // ellipse carries the Ellipse manipulator.
                    ellipticalArc.Manipulator = slantedArc.Manipulator;
                }
                else
                {
                    throw new NotImplementedException("Not implimented for the shape " + shape.ShapeType.ToString());
                }
            }
            else
            {
                throw new NotImplementedException("Not implimented for the shape " + shape.ShapeType.ToString());
            }
        }

        static void GetSlantedPolyline(IxtadorPolyline polyline, float angle)
        {

            foreach (IxtadorPoint point in polyline.Vertices)
            {
                Slant.GetSlantedPoint(point, angle);
            }
        }

        static void GetSlantedLine(IxtadorLine line, float angle)
        {
            Slant.GetSlantedPoint(line.StartPoint, angle);
            Slant.GetSlantedPoint(line.EndPoint, angle);
        }

        /// <summary>
        /// Shifts X by Y·tan(angle) and leaves Y alone, so points farther from the X axis move
        /// farther; at 45°, (2, 3) becomes (5, 3).
        /// </summary>
        static void GetSlantedPoint(IxtadorPoint point, float angle)
        {
            point.X = point.X + (float)(point.Y * Math.Tan((angle * Math.PI) / 180));
        }

        /// <summary>
        /// Builds the ellipse that a circle of radius r becomes under x' = x + B·y, with B = 1/C.
        /// Substituting into x² + y² = r² gives x² − 2Bxy + (1 + B²)y² = r², where A and D are the
        /// square coefficients. The axis angle is half of atan(2B / (D − A)), and xc1 and xc2 are
        /// the semi-axes. At 45° with r = 1: B = 1, D = 2, axis ≈ 0.554 rad, xc1 ≈ 1.618 and xc2 ≈
        /// 0.618, so the ratio ≈ 0.382 and the axes' product stays r².
        /// </summary>
        static IxtadorEllipticalArc GetSlantedCircularArc(IxtadorEllipticalArc originalCircularArc, float angle)
        {
            IxtadorEllipticalArc slantedRetVal = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            double xc1, xc2, x_2, yc_2, A, A_2, D, xc, yc, n_2, n, B;
            double epsilon;
            double C, xval, yval;
            // Works on a clone, so folding the axis angle into the start angle leaves the caller's
            // arc untouched.
            IxtadorEllipticalArc ellipticalArc = (IxtadorEllipticalArc)originalCircularArc.Clone();
            epsilon = 6;
            C = Math.Tan((angle * Math.PI) / 180);
            // epsilon becomes 1e-6 and then 1e-12, which is compared with the squared sweep, so
            // any sweep within 1e-6 of zero counts as zero.
            epsilon = 1 / Math.Pow(10, epsilon);
            epsilon *= epsilon;
            if (ellipticalArc.AxisAngle != 0) ellipticalArc.StartAngle += ellipticalArc.AxisAngle;
            A = 1;
            B = 1 / C;
            D = 1 + B * B;
            xc = -ellipticalArc.MajorLength * ellipticalArc.MajorLength;
            A_2 = Math.Atan((2 * B) / (D - A)) / 2;
            xc2 = Math.Sqrt(2 * (xc * B * B - A * D * xc) / ((B * B - A * D) * ((A - D) * Math.Sqrt(1 + 4 * B * B / ((A - D) * (A - D))) - D - A)));
            xc1 = Math.Sqrt(2 * (xc * B * B - A * D * xc) / ((B * B - A * D) * ((D - A) * Math.Sqrt(1 + 4 * B * B / ((A - D) * (A - D))) - D - A)));
            x_2 = Math.Pow(xc1 * Math.Cos(A_2), 2);
            yc_2 = Math.Pow(xc1 * Math.Sin(A_2), 2);
            slantedRetVal.MajorLength = (float)Math.Sqrt(x_2 + yc_2);
            slantedRetVal.RatioMinorMajor = (float)(xc2 / xc1);

            // The start and end points are taken on the circle relative to its centre, sheared by
            // the same x + y/C, and their polar angles found with Atan2.
            double yval_start = ellipticalArc.MajorLength * Math.Sin(ellipticalArc.StartAngle);
            xval = yval_start / C;
            xval = ellipticalArc.MajorLength * Math.Cos(ellipticalArc.StartAngle) + xval;
            n = Math.Atan2(yval_start, xval);

            double yval_sweep = ellipticalArc.MajorLength * Math.Sin(ellipticalArc.StartAngle + ellipticalArc.SweepAngle);
            xval = yval_sweep / C;
            xval = ellipticalArc.MajorLength * Math.Cos(ellipticalArc.StartAngle + ellipticalArc.SweepAngle) + xval;
            n_2 = Math.Atan2(yval_sweep, xval);
            // Both polar angles and the axis angle are brought into [0, 2π), and then the axis
            // angle is subtracted. The end angles are thus measured from the new major axis and
            // may turn negative.
            n = n < 0 ? (2 * Math.PI + n) : n;
            n_2 = n_2 < 0 ? (2 * Math.PI + n_2) : n_2;
            A_2 = A_2 < 0 ? (2 * Math.PI + A_2) : A_2;
            n -= A_2;
            n_2 -= A_2;
            slantedRetVal.CenterPoint.X = 0;
            slantedRetVal.CenterPoint.Y = 0;
            slantedRetVal.AxisAngle = (float)A_2;
            slantedRetVal.StartAngle = (float)(Slant.GetAngle(n, slantedRetVal));
            slantedRetVal.SweepAngle = (float)(Slant.GetAngle(n_2, slantedRetVal) - slantedRetVal.StartAngle);
            // The new sweep is given the original arc's direction by adding or removing a full
            // turn. A sweep still within 1e-6 of zero becomes a full 2π ellipse with the Ellipse
            // manipulator.
            if ((ellipticalArc.SweepAngle > 0) && (slantedRetVal.SweepAngle < 0))
            {
                slantedRetVal.SweepAngle += (float)Math.PI * 2;
            }
            else if ((ellipticalArc.SweepAngle < 0) && (slantedRetVal.SweepAngle > 0))
            {
                slantedRetVal.SweepAngle -= (float)Math.PI * 2;
            } else if (slantedRetVal.SweepAngle * slantedRetVal.SweepAngle <= epsilon)
            {
                slantedRetVal.SweepAngle = (float)Math.PI * 2;
                slantedRetVal.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Ellipse);
            }
            // The arc was built about the origin; moving it by the original centre after the same
            // shear puts a centre (cx, cy) at (cx + cy/C, cy).
            slantedRetVal.Move((float)(ellipticalArc.CenterPoint.X + ellipticalArc.CenterPoint.Y / C), (float)ellipticalArc.CenterPoint.Y);
            return slantedRetVal;
        }

        /// <summary>
        /// Turns a polar angle measured from the major axis into the parameter t of x = a·cos t, y
        /// = b·sin t. Here tan t = tan(angle) / ratio, and the quadrant is chosen by the range the
        /// input falls in. Example: π/4 with ratio 0.5 gives atan(2) ≈ 1.107.
        /// </summary>
        static double GetAngle(double start, IxtadorEllipticalArc ellipticArc)
        {
            if ((start >= 0 && start <= Math.PI / 2))
            {
                return Math.Atan(Math.Tan(start) / ellipticArc.RatioMinorMajor);

            }
            else if (start > Math.PI / 2 && start <= Math.PI)
            {
                return Math.PI + Math.Atan(Math.Tan(start) / ellipticArc.RatioMinorMajor);
            }
            else if ((start > Math.PI && start <= (3 * Math.PI) / 2) || (start > -Math.PI && start <= ((-Math.PI) / 2)))
            {
                return (Math.Atan(Math.Tan(start) / ellipticArc.RatioMinorMajor)) + Math.PI;
            }
            else
            {
                return (Math.Atan(Math.Tan(start) / ellipticArc.RatioMinorMajor)) + 2 * Math.PI;
            }
        }

        /// <summary>
        /// Builds an X shear of tan(angle) as a System.Drawing Matrix and applies it to a copy of
        /// the dot's position. The result is returned as a new dot, and the matrix is disposed even
        /// if the transform throws.
        /// </summary>
        static IxtadorDot GetSlantedDot(IxtadorDot originalDot, float angle)
        {
            double B = Math.Tan((angle * Math.PI) / 180);

            IxtadorDot slantedRetVal = (IxtadorDot)ShapeFactory.CreateShape(IxtadorShapeType.Dot);
            IxtadorPoint point = new IxtadorPoint(originalDot.X, originalDot.Y);
            Matrix transformer = null;
            try
            {
                transformer = new Matrix();
                transformer.Shear((float)B, 0);
                point.Transform(transformer);
                slantedRetVal.X = point.X;
                slantedRetVal.Y = point.Y;
                return slantedRetVal;
            }
            finally
            {
                if (transformer != null)
                    transformer.Dispose();
            }
        }
    }
}
