/*
 * Replaces each cubic Bezier path in a shape list with circular arcs or straight lines and copies
 * every other shape through unchanged. ConvertToArcs reads a path's control points in groups of
 * four, one cubic segment per group, and hands each group to Subdivide. Subdivide asks FitArcs for
 * one or two arcs through the segment's end points and its t = 0.5 point, together with the
 * largest radial deviation of sampled curve points. If that deviation is small enough it emits the
 * fit; otherwise it splits the segment once at its midpoint. CircleCenter, PointAt and DotProduct
 * are geometric helpers used by FitArcs.
 */
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ixtador.Framework.Algorithms
{
    /// <summary>
    /// Bezier (Eğri) şekillerini dairesel arklara çevirir.
    /// </summary>
    public sealed class BezierToArcConverter
    {
        #region Constructors

        private BezierToArcConverter() : base() { }

        #endregion

        #region Methods

        /// <summary>
        /// Bezier (Eğri) şekillerini ark şekilleri olarak çıktı listesine ekler, diğer şekilleri olduğu gibi ekler.
        /// </summary>
        public static void ConvertToArcs(IList<IxtadorShape> inputShapeList, IList<IxtadorShape> outputShapeList, float minimumSegmentSize)
        {

            foreach (IxtadorShape item in inputShapeList)
            {
                if (item.ShapeType == IxtadorShapeType.BezierPath)
                {
                    IxtadorBezierPath ixtadorBezierPath = (IxtadorBezierPath)item;
                    // Integer division: 10 control points give two segments (points 0–3 and 4–7),
                    // and points 8 and 9 are not read. Groups do not overlap, so each segment
                    // needs its own start point in the list.
                    for (int i = ixtadorBezierPath.ControlPoints.Count / 4, j = 0; j < i; j++)
                    {
                        IxtadorPoint o = new IxtadorPoint(ixtadorBezierPath.ControlPoints[4 * j].X, ixtadorBezierPath.ControlPoints[4 * j].Y);
                        IxtadorPoint ixtadorPoint = new IxtadorPoint(ixtadorBezierPath.ControlPoints[4 * j + 1].X, ixtadorBezierPath.ControlPoints[4 * j + 1].Y);
                        IxtadorPoint ixtadorPoint2 = new IxtadorPoint(ixtadorBezierPath.ControlPoints[4 * j + 2].X, ixtadorBezierPath.ControlPoints[4 * j + 2].Y);
                        IxtadorPoint ixtadorPoint3 = new IxtadorPoint(ixtadorBezierPath.ControlPoints[4 * j + 3].X, ixtadorBezierPath.ControlPoints[4 * j + 3].Y);
                        // Each segment starts at depth 0 over the full parameter range 0..1.
                        Subdivide(0, 0.0, 1.0, o, ixtadorPoint, ixtadorPoint2, ixtadorPoint3, outputShapeList, minimumSegmentSize);
                    }
                }
                else
                {
                    outputShapeList.Add(item);
                }
            }
        }

        private static void Subdivide(int depth, double startT, double endT, IxtadorPoint p0, IxtadorPoint p1, IxtadorPoint p2, IxtadorPoint p3, IList<IxtadorShape> outputShapeList, float minimumSegmentSize)
        {
            IxtadorEllipticalArc firstArc;
            IxtadorEllipticalArc secondArc;
            // depth starts at 0 and both halves are called with depth 1, which always emits. A
            // segment is therefore split at most once and yields at most four shapes: per half, an
            // arc or a line, plus an optional second arc.
            if (FitArcs(startT, endT, p0, p1, p2, p3, out firstArc, out secondArc) < minimumSegmentSize || depth == 1)
            {
                // A zero MajorLength comes from the collinear case. CircleCenter then returns p0
                // itself, so the radius is 0 and FitArcs returns 0, and the straight chord p0→p3
                // is emitted instead of an arc.
                if (firstArc.MajorLength != 0f)
                {
                    outputShapeList.Add(firstArc);
                }
                else
                {
                    IxtadorLine ixtadorLine = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                    ixtadorLine.StartPoint = p0;
                    ixtadorLine.EndPoint = p3;
                    outputShapeList.Add(ixtadorLine);
                }
                // The second arc exists only when FitArcs split its fit at the curve's midpoint.
                // It is also left out when the first arc's Radius is 0.
                if (secondArc != null && firstArc.Radius != 0f)
                {
                    outputShapeList.Add(secondArc);
                }
                return;
            }
            // De Casteljau split at t = 0.5: o, b and c become the left half's new control points,
            // and c, e and d the right half's. c is the curve point at t = 0.5 and is shared by
            // both halves. Example: p0=(0,0), p1=(0,1), p2=(1,1), p3=(1,0) gives c = ((0+3·1+1)/8,
            // (0+3·2+0)/8) = (0.5, 0.75).
            float x = (p0.X + p1.X) * 0.5f;
            float y = (p0.Y + p1.Y) * 0.5f;
            IxtadorPoint o = new IxtadorPoint(x, y);
            float x2 = (p0.X + 2f * p1.X + p2.X) * 0.25f;
            y = (p0.Y + 2f * p1.Y + p2.Y) * 0.25f;
            IxtadorPoint b = new IxtadorPoint(x2, y);
            float x3 = (p0.X + 3f * (p1.X + p2.X) + p3.X) * 0.125f;
            y = (p0.Y + 3f * (p1.Y + p2.Y) + p3.Y) * 0.125f;
            IxtadorPoint c = new IxtadorPoint(x3, y);
            float x4 = (p1.X + 2f * p2.X + p3.X) * 0.25f;
            y = (p1.Y + 2f * p2.Y + p3.Y) * 0.25f;
            IxtadorPoint e = new IxtadorPoint(x4, y);
            float x5 = (p2.X + p3.X) * 0.5f;
            y = (p2.Y + p3.Y) * 0.5f;
            IxtadorPoint d = new IxtadorPoint(x5, y);
            // The parameter range is halved along with the control points and passed on to FitArcs
            // for its sampling.
            double num3 = (startT + endT) * 0.5;
            Subdivide(depth + 1, startT, num3, p0, o, b, c, outputShapeList, minimumSegmentSize);
            Subdivide(depth + 1, num3, endT, c, e, d, p3, outputShapeList, minimumSegmentSize);
        }

        private static double FitArcs(double startT, double endT, IxtadorPoint p0, IxtadorPoint p1, IxtadorPoint p2, IxtadorPoint p3, out IxtadorEllipticalArc G, out IxtadorEllipticalArc H)
        {
            G = null;
            H = null;
            // This is the curve point at t = 0.5, using the same formula as c in Subdivide. The
            // circle is fitted through p0, this point and p3, and num is its radius.
            float x = (p0.X + 3f * (p1.X + p2.X) + p3.X) * 0.125f;
            float y = (p0.Y + 3f * (p1.Y + p2.Y) + p3.Y) * 0.125f;
            IxtadorPoint ixtadorPoint = new IxtadorPoint(x, y);
            IxtadorPoint ixtadorPoint2 = CircleCenter(p0, ixtadorPoint, p3);
            float num = (float)Math.Sqrt((p0.X - ixtadorPoint2.X) * (p0.X - ixtadorPoint2.X) + (p0.Y - ixtadorPoint2.Y) * (p0.Y - ixtadorPoint2.Y));
            double num2 = startT;
            double num3 = 0.0;
            // For points on the circle, the raw dot product equals r²·cosθ, where θ is the angle
            // at the center between them. It is not normalized, so the 0.75 threshold depends on
            // the radius. With r = 1, an angle above about 41.4° (between p0 and the midpoint, or
            // between the midpoint and p3) gives two arcs, p0→mid and mid→p3, instead of one arc
            // p0→p3.
            if (DotProduct(p0, ixtadorPoint, ixtadorPoint2) < 0.75 || DotProduct(ixtadorPoint, p3, ixtadorPoint2) < 0.75)
            {
                G = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
                H = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
                G.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc);
                H.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc);
                G.CenterPoint = ixtadorPoint2;
                G.MajorLength = num;
                G.StartAngle = ixtadorPoint2.AngleAgainstXAxis(p0);
                G.SweepAngle = ixtadorPoint2.AngleAgainstXAxis(ixtadorPoint) - G.StartAngle;
                G.RatioMinorMajor = 1f;
                // Angles are in degrees, as the ±180/360 wrap shows. The sweep is brought into
                // −180..180 so the arc takes the shorter way round. Example: start 350 and end 10
                // give −340, which is corrected to +20.
                if (G.SweepAngle > 180.0)
                {
                    IxtadorEllipticalArc ixtadorEllipticalArc = G;
                    ixtadorEllipticalArc.SweepAngle -= 360f;
                }
                else if (G.SweepAngle < -180.0)
                {
                    IxtadorEllipticalArc ixtadorEllipticalArc2 = G;
                    ixtadorEllipticalArc2.SweepAngle += 360f;
                }
                H.CenterPoint = ixtadorPoint2;
                H.MajorLength = num;
                H.StartAngle = ixtadorPoint2.AngleAgainstXAxis(ixtadorPoint);
                H.SweepAngle = ixtadorPoint2.AngleAgainstXAxis(p3) - H.StartAngle;
                H.RatioMinorMajor = 1f;
                if (H.SweepAngle > 180.0)
                {
                    IxtadorEllipticalArc ixtadorEllipticalArc3 = H;
                    ixtadorEllipticalArc3.SweepAngle -= 360f;
                }
                else if (H.SweepAngle < -180.0)
                {
                    IxtadorEllipticalArc ixtadorEllipticalArc4 = H;
                    ixtadorEllipticalArc4.SweepAngle += 360f;
                }
            }
            else
            {
                G = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
                G.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc);
                G.CenterPoint = ixtadorPoint2;
                G.MajorLength = num;
                G.StartAngle = ixtadorPoint2.AngleAgainstXAxis(p0);
                G.SweepAngle = ixtadorPoint2.AngleAgainstXAxis(p3) - G.StartAngle;
                G.RatioMinorMajor = 1f;
                if (G.SweepAngle > 180.0)
                {
                    IxtadorEllipticalArc ixtadorEllipticalArc5 = G;
                    ixtadorEllipticalArc5.SweepAngle -= 360f;
                }
                else if (G.SweepAngle < -180.0)
                {
                    IxtadorEllipticalArc ixtadorEllipticalArc6 = G;
                    ixtadorEllipticalArc6.SweepAngle += 360f;
                }
                H = null;
            }
            // A center equal to p0 means CircleCenter found the three points nearly collinear.
            // Returning 0 makes Subdivide accept the fit, given a positive minimumSegmentSize, and
            // draw a line instead.
            if (G.CenterPoint.IsEqual(p0))
            {
                return 0.0;
            }
            // Samples the curve in eighths of startT..endT, starting one step after startT, and
            // keeps the largest gap between a sample's distance to the center and the radius. The
            // loop runs until num2 reaches endT, so float rounding can add one more step.
            double num4 = (endT - startT) / 8.0;
            while (num2 < endT)
            {
                num2 += num4;
                IxtadorPoint a = PointAt(num2, p0, p1, p2, p3);
                double num5 = Math.Sqrt((a.X - ixtadorPoint2.X) * (a.X - ixtadorPoint2.X) + (a.Y - ixtadorPoint2.Y) * (a.Y - ixtadorPoint2.Y));
                num3 = Math.Max(num3, Math.Abs(num5 - (double)num));
            }
            return num3;
        }

        /// <summary>
        /// Intersects the perpendicular bisectors of first–second and second–third; num7 is the
        /// determinant of that 2×2 system. When |num7| ≤ 0.0002, the points are treated as
        /// collinear and first is returned unchanged, which FitArcs detects by comparing the center
        /// with p0.
        /// </summary>
        private static IxtadorPoint CircleCenter(IxtadorPoint first, IxtadorPoint second, IxtadorPoint third)
        {
            float num = second.Y - first.Y;
            float num2 = first.X - second.X;
            float num3 = third.Y - second.Y;
            float num4 = second.X - third.X;
            float num5 = (num * (first.Y + second.Y) * 0.5f) - (num2 * (first.X + second.X) * 0.5f);
            float num6 = (num3 * (second.Y + third.Y) * 0.5f) - (num4 * (second.X + third.X) * 0.5f);
            float num7 = num * num4 - num3 * num2;
            float num8 = first.X;
            float num9 = first.Y;
            float num10 = 0.0002f;
            if ((float)Math.Abs(num7) > num10)
            {
                num8 = (num3 * num5 - num * num6) / num7;
                num9 = (num4 * num5 - num6 * num2) / num7;
            }
            return new IxtadorPoint(num8, num9);
        }

        private static IxtadorPoint PointAt(double t, IxtadorPoint p0, IxtadorPoint p1, IxtadorPoint p2, IxtadorPoint p3)
        {
            // Cubic Bernstein form (1−t)³p0 + 3(1−t)²t·p1 + 3t²(1−t)·p2 + t³p3, evaluated in
            // double and narrowed to float. t = 0 gives p0 and t = 1 gives p3.
            double num = Math.Pow(1.0 - t, 3.0) * (double)p0.X + 3.0 * Math.Pow(1.0 - t, 2.0) * t * (double)p1.X + 3.0 * t * t * (1.0 - t) * (double)p2.X + t * t * t * (double)p3.X;
            double num2 = Math.Pow(1.0 - t, 3.0) * (double)p0.Y + 3.0 * Math.Pow(1.0 - t, 2.0) * t * (double)p1.Y + 3.0 * t * t * (1.0 - t) * (double)p2.Y + t * t * t * (double)p3.Y;
            return new IxtadorPoint((float)num, (float)num2);
        }

        /// <summary>
        /// Dot product of the vectors from origin to first and from origin to second.
        /// </summary>
        private static double DotProduct(IxtadorPoint first, IxtadorPoint second, IxtadorPoint origin)
        {
            double num = first.X - origin.X;
            double num2 = second.X - origin.X;
            double num3 = first.Y - origin.Y;
            double num4 = second.Y - origin.Y;
            return num * num2 + num3 * num4;
        }

        #endregion
    }
}
