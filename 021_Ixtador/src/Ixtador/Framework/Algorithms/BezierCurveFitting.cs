/*
 * Fits cubic Bézier curves to polylines and lines by least squares and packs them into Bézier path
 * shapes. The public GetFittedBeziers overloads first split the input at long straight segments.
 * They then hand each polyline to ConvertToBezier, which starts a fresh m_bezierList and lets the
 * recursive GenerateCloseBezier fill it in order along the polyline. Each span is parameterized,
 * fitted through the normal equations in GenerateBezier, and split at its worst point until the
 * error falls below the limit. The fitted curves are then joined into one path per polyline, with
 * a connection mode per joint.
 */
using System;
using System.Collections.Generic;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Algorithms
{
    public class BezierCurveFitting
    {
        /// <summary>
        /// Collects the curves of the current conversion. ConvertToBezier assigns a new list at the
        /// start of each call, so a list returned earlier is not cleared by later calls.
        /// </summary>
        private List<IxtadorPolyline> m_bezierList = new List<IxtadorPolyline>();

        /// <summary>
        /// Planar distance: Z is ignored, so points that differ only in height are 0 apart. Used to
        /// find straight segments longer than twice the error.
        /// </summary>
        private static Single GetDistance(IxtadorPoint p1, IxtadorPoint p2)
        {
            double dis = Math.Pow((p1.X - p2.X), 2) + Math.Pow((p1.Y - p2.Y), 2);
            return (Single)Math.Sqrt(dis);
        }

        /// <summary>
        /// Copies points left..right into a new polyline so the fit can index from 0. The u values
        /// are relative to left, so u[0] belongs to points[left]. Spans under three points come
        /// back as the copied points, not as four control points.
        /// </summary>
        private static IxtadorPolyline GenerateBezier(IxtadorPolyline points, int left, int right, IList<float> u)
        {
            IxtadorPolyline bez = new IxtadorPolyline();
            List<float> ul = new List<float>();
            for (int i = left; i <= right; i += 1)
                bez.Points.Add(new IxtadorPoint(points.Points[i]));

            int count = (right - left) + 1;
            for (int i = 0; i < count; i++)
                ul.Add(u[i]);

            if (bez.Points.Count < 3)
                return bez;

            return GenerateBezier(bez, ul);
        }
        /// <summary>
        /// Least-squares cubic fit in power form, x(t)=a t³+b t²+c t+d. X and Y are fitted
        /// separately but share one matrix. Each u[i] is the parameter of points.Points[i], so u
        /// must have one entry per point.
        /// </summary>
        private static IxtadorPolyline GenerateBezier(IxtadorPolyline points, List<float> u)
        {
            double Cu2 = 0.0, Cu3 = 0.0, Cu4 = 0.0;
            double Cu5 = 0.0, Cu6 = 0.0, Cu7 = 0.0;
            double Cu8 = 0.0, Cu9 = 0.0, Cu10 = 0.0;
            double Cu11 = 0.0, Cu12 = 0.0, Cu13 = 0.0;
            double Cu14 = 0.0, Cu15 = 0.0;

            // Accumulates the sums of U^0..U^6 and of X and Y times U^0..U^3. Powers are computed
            // in float and summed in double.
            for (int i = 0; i < u.Count; i++)
            {
                float U = u[i];
                float U2 = U * U;
                float U3 = U2 * U;
                float U4 = U3 * U;
                float U5 = U4 * U;
                float U6 = U5 * U;

                Cu2 += U6;
                Cu3 += U5;
                Cu4 += U4;
                Cu5 += U3;
                Cu6 += U2;
                Cu7 += U;

                Cu8 += points.Points[i].X * U3;
                Cu9 += points.Points[i].X * U2;
                Cu10 += points.Points[i].X * U;
                Cu11 += points.Points[i].X;

                Cu12 += points.Points[i].Y * U3;
                Cu13 += points.Points[i].Y * U2;
                Cu14 += points.Points[i].Y * U;
                Cu15 += points.Points[i].Y;
            }

            // Normal equations: row k, column j holds the sum of U^(6-k-j), and the last entry is
            // the point count, the sum of U^0. The unknowns are ordered cubic, quadratic, linear,
            // constant.
            double[][] matrix = new double[4][];
            matrix[0] = new double[] { Cu2, Cu3, Cu4, Cu5 };
            matrix[1] = new double[] { Cu3, Cu4, Cu5, Cu6 };
            matrix[2] = new double[] { Cu4, Cu5, Cu6, Cu7 };
            matrix[3] = new double[] { Cu5, Cu6, Cu7, u.Count };

            // Each right-hand side pairs its row with the X and Y sums of the same power, so one
            // point carries both coordinate systems.
            IxtadorPoint[] b = new IxtadorPoint[4];
            b[0] = new IxtadorPoint((Single)Cu8, (Single)Cu12);
            b[1] = new IxtadorPoint((Single)Cu9, (Single)Cu13);
            b[2] = new IxtadorPoint((Single)Cu10, (Single)Cu14);
            b[3] = new IxtadorPoint((Single)Cu11, (Single)Cu15);

            // The result is read in the same order: b[0] cubic, b[1] quadratic, b[2] linear, b[3]
            // constant.
            b = LinearEquations.Solve(matrix, b);

            IxtadorPolyline res = new IxtadorPolyline();
            IxtadorPoint p0, p1 = new IxtadorPoint(), p2 = new IxtadorPoint(), p3 = new IxtadorPoint();

            // Converts power form to Bernstein control points using linear=3(P1-P0),
            // quadratic=3(P2-2P1+P0) and cubic=P3-3P2+3P1-P0. They are solved in that order
            // because each step uses the points before it. P0 is the first input point itself, so
            // the curve starts exactly on the data. Example: for x(t)=3t with P0.X=0, b[2].X=3
            // gives P1.X=1, b[1].X=0 gives P2.X=(0-0+6)/3=2, and b[0].X=0 gives P3.X=0+0-3+6=3.
            p0 = points.Points[0];
            p1.X = (Single)((b[2].X + 3 * p0.X) / 3.0);
            p1.Y = (Single)((b[2].Y + 3 * p0.Y) / 3.0);
            p2.X = (Single)((b[1].X - 3 * p0.X + 6 * p1.X) / 3.0);
            p2.Y = (Single)((b[1].Y - 3 * p0.Y + 6 * p1.Y) / 3.0);
            p3.X = (Single)(b[0].X + p0.X - 3 * p1.X + 3 * p2.X);
            p3.Y = (Single)(b[0].Y + p0.Y - 3 * p1.Y + 3 * p2.Y);

            res.Points.Add(p0);
            res.Points.Add(p1);
            res.Points.Add(p2);
            res.Points.Add(p3);

            return res;
        }
        /// <summary>
        /// Recursively fits points left..right and appends accepted curves to m_bezierList from
        /// left to right. A span is accepted when its maximum error is below error. Otherwise it is
        /// split at splitPoint, which both halves share so that neighbouring curves meet.
        /// </summary>
        private void GenerateCloseBezier(IxtadorPolyline points, int left, int right, float error)
        {
            const int maxIterations = 4;
            float errSqr = error * error;

            int j;
            float maxErr;
            int splitPoint;
            IxtadorPolyline bezCurve = new IxtadorPolyline();
            IList<float> u;

            int numPoints = right - left + 1;

            // A single point yields no curve.
            if (numPoints == 1)
                return;

            // Two or three points are too few for the four-unknown fit and are stored unchanged,
            // so the list can hold curves of two or three points rather than four.
            if (2 == numPoints || 3 == numPoints)
            {
                IxtadorPolyline ps = new IxtadorPolyline();
                for (j = left; j <= right; j += 1)
                    ps.Points.Add(new IxtadorPoint(points.Points[j]));

                bezCurve = (IxtadorPolyline)ps.Clone();
                AddBezier(bezCurve);
                return;
            }

            u = points.ParameterizeArcLength(left, right);
            bezCurve = GenerateBezier(points, left, right, u);
            points.ComputeMaxError(left, right, bezCurve, u, out maxErr, out splitPoint);

            if (maxErr < error)
            {
                AddBezier(bezCurve);
                return;
            }
            // With error 2, errSqr is 4, so a max error of 3 gets up to four
            // reparameterize-and-refit passes, while 5 goes straight to splitting. With error at
            // or below 1, errSqr is not above error and this band is empty.
            if (maxErr < errSqr)
            {
                for (int i = 0; i < maxIterations; i++)
                {
                    u = points.ReparameterizeArcLangth(left, right, u, bezCurve);
                    bezCurve = GenerateBezier(points, left, right, u);

                    points.ComputeMaxError(left, right, bezCurve, u, out maxErr, out splitPoint);

                    if (maxErr < error)
                    {
                        AddBezier(bezCurve);
                        return;
                    }
                }
            }

            // Fitting the left half first keeps m_bezierList in path order. splitPoint comes from
            // the most recent ComputeMaxError call, including the retries.
            GenerateCloseBezier(points, left, splitPoint, error);
            GenerateCloseBezier(points, splitPoint, right, error);
        }

        void AddBezier(IxtadorPolyline bezCurve)
        {
            m_bezierList.Add(bezCurve);
        }

        /// <summary>
        /// Returns m_bezierList itself. For closed input other than two points, the start
        /// coordinates of the first curve are written onto the final point of the last curve so the
        /// loop's two ends coincide.
        /// </summary>
        private List<IxtadorPolyline> ConvertToBezier(IxtadorPolyline polyline, float error)
        {
            bool closed = polyline.IsClosed;
            m_bezierList = new List<IxtadorPolyline>();

            GenerateCloseBezier(polyline, 0, polyline.Points.Count - 1, error);
            if (closed)
            {
                if (polyline.Points.Count != 2)
                {
                    IxtadorPoint first = new IxtadorPoint(m_bezierList[0].Points[0]);
                    IxtadorPolyline lastBezier = m_bezierList[m_bezierList.Count - 1];
                    IxtadorPoint last = lastBezier.Points[lastBezier.Points.Count - 1];

                    last.X = first.X;
                    last.Y = first.Y;
                    last.Z = first.Z;
                }
            }

            return m_bezierList;
        }

        /// <summary>
        /// Returns fitted curves for the given ordered list of shapes (IxtadorLine/IxtadorPolyline) using Least Squares Fit method.
        /// </summary>
        /// <param name="error">Max error</param>
        public IList<IxtadorShape> GetFittedBezierShapes(IList<IxtadorShape> selectedShapes, float error, ref int numberOfPtsInOutputCurve)
        {
            // The ref value passed in is overwritten, then summed over the points of every
            // returned path; ConnectionModes are not counted.
            numberOfPtsInOutputCurve = 0;

            IList<IxtadorShape> op = new List<IxtadorShape>();
            foreach (var bezier in GetFittedBeziers(selectedShapes, error))
            {
                op.Add(bezier);
                numberOfPtsInOutputCurve += bezier.Points.Count;
            }

            return op;
        }

        /// <summary>
        /// Returns fitted curves for the given ordered list of shapes (IxtadorLine/IxtadorPolyline) using Least Squares Fit method.
        /// </summary>
        /// <param name="error">Max error</param>
        public IList<IxtadorBezierPath> GetFittedBeziers(IList<IxtadorShape> selectedShapes, float error )
        {
            // Shapes that are neither polylines nor lines add nothing, so the output can be
            // shorter than the input. Closed polylines with differing ends are extended in place,
            // so the caller's shape keeps the appended point.
            List<IxtadorBezierPath> bezierList = new List<IxtadorBezierPath>();

            foreach (var eachSelectedShape in selectedShapes)
            {
                if (eachSelectedShape.ShapeType == IxtadorShapeType.Polyline)
                {
                    IxtadorPolyline polyline = eachSelectedShape as IxtadorPolyline;
                    // A four-point polyline is handled as separate straight edges between
                    // consecutive points, and the closing edge is added only when the polyline
                    // is closed and its ends differ.
                    if (polyline.Points.Count == 4)
                    {
                        IxtadorPoint p1 = polyline.Points[0];
                        IxtadorPoint p2 = polyline.Points[1];
                        IxtadorPoint p3 = polyline.Points[2];
                        IxtadorPoint p4 = polyline.Points[3];

                        IxtadorPolyline l1 = new IxtadorPolyline();
                        l1.Points.Add(new IxtadorPoint(p1));
                        l1.Points.Add(new IxtadorPoint(p2));

                        IxtadorPolyline l2 = new IxtadorPolyline();
                        l2.Points.Add(new IxtadorPoint(p2));
                        l2.Points.Add(new IxtadorPoint(p3));

                        IxtadorPolyline l3 = new IxtadorPolyline();
                        l3.Points.Add(new IxtadorPoint(p3));
                        l3.Points.Add(new IxtadorPoint(p4));

                        // Each edge is a two-point polyline, so GenerateCloseBezier stores it
                        // unchanged. Each edge becomes a path of two points with modes Smooth then
                        // Cusp.
                        bezierList.Add(GetFittedBeziers(l1, error));
                        bezierList.Add(GetFittedBeziers(l2, error));
                        bezierList.Add(GetFittedBeziers(l3, error));

                        if (polyline.IsClosed && (p4.X != p1.X || p4.Y != p1.Y || p4.Z != p1.Z))
                        {
                            IxtadorPolyline l4 = new IxtadorPolyline();
                            l4.Points.Add(new IxtadorPoint(p4));
                            l4.Points.Add(new IxtadorPoint(p1));

                            bezierList.Add(GetFittedBeziers(l4, error));
                        }
                    }
                    else
                    {
                        // A closed polyline gets a copy of its first point appended when the ends
                        // differ, so its closing edge is handled like any other edge.
                        if (polyline.IsClosed)
                        {
                            IxtadorPoint closeStart = polyline.Points[0];
                            IxtadorPoint closeEnd = polyline.Points[polyline.Points.Count - 1];
                            if (closeStart.X != closeEnd.X || closeStart.Y != closeEnd.Y || closeStart.Z != closeEnd.Z)
                                polyline.Points.Add(new IxtadorPoint(closeStart));
                        }
                        IxtadorPoint prevPoint = polyline.Points[0];
                        bool beziersConverted = false;              // if true the polyline has already been converted, therefore no need to convert
                        // Only the first segment longer than twice the error is isolated. The
                        // parts on either side go to the single-polyline overload, which does not
                        // scan again, so later long segments stay inside secondPart's fit.
                        for (int i = 1; i < polyline.Points.Count; i++)
                        {
                            IxtadorPoint currentPoint = polyline.Points[i];

                            // if the distance between two points is larger than twice the error value (meaning that part of the polyline is a straight line)
                            if (GetDistance(prevPoint, currentPoint) > (error * 2.0f))
                            {
                                // Needs conversion
                                IxtadorPolyline firstPart = new IxtadorPolyline();

                                // firstPart is points 0..i-1, and lineBetween is i-1..i.
                                // secondPart starts at i, so point i is shared with
                                // lineBetween.
                                for (int j = 0; j < i; j++)
                                {
                                    // firstPart and secondPart hold the input's own point objects,
                                    // while lineBetween gets copies.
                                    firstPart.Points.Add(polyline.Points[j]);
                                }

                                IxtadorPolyline lineBetween = new IxtadorPolyline();
                                lineBetween.Points.Add(new IxtadorPoint(polyline.Points[(i - 1)]));
                                lineBetween.Points.Add(new IxtadorPoint(polyline.Points[i]));

                                IxtadorPolyline secondPart = new IxtadorPolyline();
                                for (int j = i; j < polyline.Points.Count; j++)
                                {
                                    secondPart.Points.Add(polyline.Points[j]);
                                }

                                List<IxtadorBezierPath> currentSegmentList = new List<IxtadorBezierPath>();
                                // Parts of a single point are dropped rather than fitted.
                                if (firstPart.Points.Count > 1)
                                {
                                    currentSegmentList.Add(GetFittedBeziers(firstPart, error));
                                }

                                currentSegmentList.Add(GetFittedBeziers(lineBetween, error));

                                if (secondPart.Points.Count > 1)
                                {
                                    currentSegmentList.Add(GetFittedBeziers(secondPart, error));
                                }

                                // Paths enter bezierList in the order firstPart, lineBetween,
                                // secondPart, which keeps the input's order along the polyline.
                                bezierList.AddRange(currentSegmentList);

                                beziersConverted = true;

                                break;
                            }
                            prevPoint = polyline.Points[i];
                        }

                        // With no long segment, the whole polyline is fitted as one path, still
                        // carrying its closed flag.
                        if (!beziersConverted)
                        {
                            bezierList.Add(GetFittedBeziers(polyline, error));
                        }
                    }
                }
                else if (eachSelectedShape.ShapeType == IxtadorShapeType.Line)
                {
                    // The line's end points go into a temporary open polyline, so the line is
                    // fitted as a two-point span.
                    IxtadorLine line = eachSelectedShape as IxtadorLine;
                    IxtadorPolyline tempPolyLine = new IxtadorPolyline();
                    tempPolyLine.IsClosed = false;
                    tempPolyLine.Points.Add(line.StartPoint);
                    tempPolyLine.Points.Add(line.EndPoint);

                    bezierList.Add(GetFittedBeziers(tempPolyLine, error));
                }
            }

            return bezierList;
        }

        /// <summary>
        /// Builds one path from the curves of ConvertToBezier: the first curve's start point, then
        /// every curve's points after its first, because each curve starts on the end of the one
        /// before. ConnectionModes gets Smooth for the start and one Cusp per curve, so it has one
        /// more entry than there are curves.
        /// </summary>
        public IxtadorBezierPath GetFittedBeziers(IxtadorPolyline polyline, float error)
        {
            if (polyline.IsClosed)
            {
                IxtadorPoint first = polyline.Points[0];
                IxtadorPoint last = polyline.Points[polyline.Points.Count - 1];

                if (first.X != last.X || 
                    first.Y != last.Y ||
                    first.Z != last.Z)
                {
                    // Duplicating the first point brings the closing edge into the fit. This
                    // changes the caller's polyline.
                    polyline.Points.Add(new IxtadorPoint(polyline.Points[0]));
                }
            }

            List<IxtadorPolyline> beziers = ConvertToBezier(polyline, error);
            IxtadorBezierPath ixtadorBezier = (IxtadorBezierPath)ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);

            ixtadorBezier.Points.Add(new IxtadorPoint(beziers[0].Points[0]));
            ixtadorBezier.ConnectionModes.Add(BezierConnectionMode.Smooth);

            foreach (var eachBezier in beziers)
            {
                for (int i = 1; i < eachBezier.Points.Count; i++)
                {
                    ixtadorBezier.Points.Add(new IxtadorPoint(eachBezier.Points[i]));
                }
                ixtadorBezier.ConnectionModes.Add(BezierConnectionMode.Cusp);
            }
            return ixtadorBezier;
        }

        /// <summary>
        /// Wraps the given point objects in a new polyline without copying them. A false isClosed
        /// leaves the polyline's default closed flag.
        /// </summary>
        public IxtadorBezierPath GetFittedBeziers(IList<IxtadorPoint> points, float error, bool isClosed)
        {
            IxtadorPolyline p = new IxtadorPolyline();
            foreach (var x in points)
            {
                p.Points.Add(x);
            }
            if (isClosed) p.IsClosed = true;

            return GetFittedBeziers(p, error);
        }
    }
}
