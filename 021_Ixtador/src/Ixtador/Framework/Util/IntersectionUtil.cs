/*
 * Finds where an infinite line, given as a LineEquation with coefficients A, B and C, meets lines,
 * polylines, elliptical arcs, cubic Bézier paths and compound paths. It reports each hit either as
 * a point or as a shape-specific parameter: a segment index plus fraction, an arc angle, or a
 * subpath index plus segment data. Public entry points switch on ShapeType and on flags that
 * decide whether hits must lie strictly inside the target shape and strictly inside the given line
 * segment. Private helpers walk segments, solve the arc or Bézier equation, and drop hits within
 * MathHelper.ZeroTolerance of a segment's ends. Path searches run the per-shape helpers on each
 * subpath and wrap their results in PathParameter values. FindPointOnShape turns the
 * ShapeIntersectionParameter records written by FindLineIntersectionsWithShape back into points,
 * so both must agree on which field holds what.
 */
using Ixtador.Framework.DataStructures;
using Ixtador.Framework.Shapes;
using System;
using System.Collections.Generic;

namespace Ixtador.Framework.Util
{
    public sealed partial class IntersectionUtil
    {
        /// <summary>
        /// Private constructor keeps the class from being instantiated; every member in this part
        /// is static.
        /// </summary>
        private IntersectionUtil()
        {
        }

        #region FindLineIntersectionWithSomeShape

        /// <summary>
        /// Strict polyline walk: appends a PolylineParameter (segment index, fraction along that
        /// segment) for each segment the line crosses strictly between its end vertices. Results go
        /// into the caller's list in segment order, after whatever the list already holds.
        /// </summary>
        private static void FindLinePolyLindeIntersectionsStartEndExactlyOnShape(LineEquation lineEquation, IxtadorPolyline polylineToFindIntersect, IList<PolylineParameter> intersectionPointParameterList)
        {
            //Create intersection point list, go to every segment of line and find intersection points with lineEquation
            var polylinePointList = polylineToFindIntersect.Point2DList;

            // A closed polyline has one segment per point, the last wrapping back to point 0; an
            // open one has one fewer. For 4 points, closed gives segments 0-1, 1-2, 2-3 and 3-0,
            // while open gives only the first three. With an empty open list the count is -1 and
            // the loop does not run.
            var polylinePointListCount = polylineToFindIntersect.IsClosed ? polylinePointList.Count : polylinePointList.Count - 1;
            for (int i = 0; i < polylinePointListCount; i = i + 1)
            {
                // The modulo only matters on the closing segment of a closed polyline, where i + 1
                // equals the point count and wraps to 0.
                var intersectionPoint = lineEquation.Intersection(polylinePointList[i], polylinePointList[(i + 1) % polylinePointList.Count]);
                // A null result means this segment yields no intersection point, so nothing is
                // recorded for it.
                if (intersectionPoint == null)
                    continue;
                // The returned value is treated as the hit's position along the segment, 0 at
                // point i and 1 at the next point, as the range check below shows.
                var t = intersectionPoint.DistanceFromPoint(polylinePointList[i], polylinePointList[(i + 1) % polylinePointList.Count]);
                // Hits within ZeroTolerance of either end, or beyond them, are dropped. A line
                // passing exactly through a shared vertex gets t near 1 on one segment and near 0
                // on the next, so neither segment reports it. A hit at t = 0.5 on segment 2
                // becomes PolylineParameter(2, 0.5).
                if (t < MathHelper.ZeroTolerance || t > 1 - MathHelper.ZeroTolerance)
                    continue;
                intersectionPointParameterList.Add(new PolylineParameter(i, t));
            }
        }

        /// <summary>
        /// Segment walk used when the caller does not ask for hits strictly on the shape. It counts
        /// segments the same way as the strict variant and appends each accepted hit as segment
        /// index and fraction.
        /// </summary>
        private static void FindLinePolylineIntersectionsWhetherOnShapeOrNot(LineEquation lineEquation, IxtadorPolyline polylineToFindIntersect, IList<PolylineParameter> intersectionPointParameterList)
        {
            //Create intersection point list, go to every segment of line and find intersection points with lineEquation
            var polylinePointList = polylineToFindIntersect.Point2DList;

            var polylinePointListCount = polylineToFindIntersect.IsClosed ? polylinePointList.Count : polylinePointList.Count - 1;
            for (int i = 0; i < polylinePointListCount; i = i + 1)
            {
                var intersectionPoint = lineEquation.Intersection(polylinePointList[i], polylinePointList[(i + 1) % polylinePointList.Count]);
                if (intersectionPoint == null)
                    continue;
                // t is the hit's fraction along segment i. It is compared against ZeroTolerance
                // and 1 - ZeroTolerance in the branch below.
                var t = intersectionPoint.DistanceFromPoint(polylinePointList[i], polylinePointList[(i + 1) % polylinePointList.Count]);

                if (i != 0 || i != polylinePointListCount)
                {
                    if (t >= MathHelper.ZeroTolerance && t <= 1 - MathHelper.ZeroTolerance)
                        intersectionPointParameterList.Add(new PolylineParameter(i, t));
                }
                else
                {
                    intersectionPointParameterList.Add(new PolylineParameter(i, t));
                }
            }
        }

        /// <summary>
        /// Point-returning overload used by FindIntersectionWithLine. It applies no fraction test,
        /// so every non-null point that Intersection returns for a segment is appended, in segment
        /// order.
        /// </summary>
        private static void FindLinePolyLindeIntersectionsStartEndExactlyOnShape(LineEquation lineEquation, IxtadorPolyline polylineToFindIntersect, IList<IxtadorPoint> intersectionPointList)
        {
            var polylinePointList = polylineToFindIntersect.Point2DList;

            // Closed polylines add the wrap-around segment from the last point back to the first.
            var polylinePointListCount = polylineToFindIntersect.IsClosed ? polylinePointList.Count : polylinePointList.Count - 1;
            for (int i = 0; i < polylinePointListCount; i = i + 1)
            {
                var intersectionPoint = lineEquation.Intersection(polylinePointList[i], polylinePointList[(i + 1) % polylinePointList.Count]);
                if (intersectionPoint == null)
                    continue;
                intersectionPointList.Add(intersectionPoint);
            }
        }

        /// <summary>
        /// Appends the points where the line meets the ellipse underlying the arc. Each root is
        /// turned into a point without checking it against the arc's start and end angles;
        /// FindLineIntersectionsWithEllipticalArc is the variant that performs that check.
        /// </summary>
        public static void LineEllipticalArcIntersection(LineEquation lineEquation, IxtadorEllipticalArc arcToFindIntersect, IList<IxtadorPoint> intersectionPointList)
        {
            // The ellipse and the line are both rotated by minus the arc's rotation so that the
            // ellipse axes align with x and y. The rotation is applied to the clone rather than to
            // the argument.
            var ellipticalArc = (IxtadorEllipticalArc)arcToFindIntersect.Clone();

            //Make math easier
            ellipticalArc.Rotate(-arcToFindIntersect.RotationAngle);
            var newLineEquation = lineEquation.Rotate(-arcToFindIntersect.RotationAngle);

            // bx is the semi-axis along x after the rotation, and ay is the one along y, equal to
            // Radius scaled by Ratio. For Radius 10 and Ratio 0.5, bx = 10 and ay = 5.
            var bx = ellipticalArc.Radius;
            var ay = ellipticalArc.Radius * ellipticalArc.Ratio;

            var lineEquationA = newLineEquation.A;
            var lineEquationB = newLineEquation.B;
            var lineEquationC = newLineEquation.C;

            var centerX = ellipticalArc.Center.X;
            var centerY = ellipticalArc.Center.Y;

            // Substituting the axis-aligned parametric point x = cx + bx·cosθ, y = cy + ay·sinθ
            // into A·x + B·y + C = 0 gives A·bx·cosθ + B·ay·sinθ + (A·cx + B·cy + C) = 0. These
            // three values are the cosθ coefficient, the sinθ coefficient and the constant of that
            // equation.
            var constantCoeffX2 = lineEquationA * bx;
            var constantCoeffY2 = lineEquationB * ay;
            var constantCoeffValue = lineEquationA * centerX + lineEquationB * centerY + lineEquationC;

            double root1, root2;
            // SolveQuadratic reports whether solutions exist; when it returns false no points are
            // added. Its two outputs are used as angles θ on the ellipse.
            if (MathHelper.SolveQuadratic(constantCoeffX2, constantCoeffY2, constantCoeffValue, out root1, out root2))
            {
                // Both roots are converted even when they are equal, so a single touching point
                // can be appended twice.
                List<double> intPointList = new List<double>();
                intPointList.Add(root1);
                intPointList.Add(root2);

                for (int i = 0; i < intPointList.Count; i += 1)
                {
                    // Points are built from the original arc's rotation angle, semi-axes and
                    // center rather than from the rotated clone.
                    var intPt = new IxtadorPoint((float)intPointList[i], arcToFindIntersect.RotationAngle, arcToFindIntersect.Radius, arcToFindIntersect.Radius * arcToFindIntersect.Ratio, arcToFindIntersect.Center);
                    if (intPt == null)
                        continue;
                    intersectionPointList.Add(intPt);
                }
            }
        }

        /// <summary>
        /// Strict Bézier search. The path's point list is read in blocks of four control points,
        /// one cubic segment each. Every root strictly inside (ZeroTolerance, 1 - ZeroTolerance)
        /// becomes a BezierParameter of segment index and t.
        /// </summary>
        private static void FindLinePolylineIntersectionsStartEndExactlyOnShape(LineEquation lineEquation, IxtadorBezierPath bezierPath, IList<BezierParameter> bezierParameterList)
        {
            // One scratch list is reused for every segment and cleared before each solve.
            var segmentTList = new List<double>();
            var pointList = bezierPath.Point2DList;

            // Segments do not share control points: segment k uses points 4k to 4k+3, so i / 4 is
            // the segment index. With 8 points the loop runs for i = 0 and 4. With 9 points it
            // still runs only for i = 0 and 4, because i = 8 fails i < 6, and the ninth point is
            // ignored. Fewer than 4 points means no segments.
            for (int i = 0; i < pointList.Count - 3; i += 4)
            {
                segmentTList.Clear();
                FindLineBezierSegmentIntersectionPoint(lineEquation, pointList[i], pointList[i + 1], pointList[i + 2], pointList[i + 3], segmentTList);

                if (segmentTList.Count <= 0)
                    continue;

                for (int j = 0; j < segmentTList.Count; j += 1)
                {
                    // Roots are raw cubic solutions and may lie outside [0, 1]. The tolerance test
                    // rejects those, and also rejects hits at a segment's ends and therefore at
                    // joints between segments.
                    var t = segmentTList[j];

                    //Reject segment edge points if they are
                    if (t < MathHelper.ZeroTolerance || t > 1 - MathHelper.ZeroTolerance)
                        continue;

                    var param = new BezierParameter(i / 4, t);

                    bezierParameterList.Add(param);
                }
            }
        }

        /// <summary>
        /// Bézier search used when hits need not lie strictly on the shape. It walks the same
        /// four-point blocks and turns real roots into BezierParameter values.
        /// </summary>
        private static void FindLinePolylineIntersectionsWhetherOnShapeOrNot(LineEquation lineEquation, IxtadorBezierPath bezierPath, IList<BezierParameter> bezierParameterList)
        {
            var segmentTList = new List<double>();
            var pointList = bezierPath.Point2DList;

            // segmentEndIndex is the start index of the last four-point block when the count is a
            // multiple of four, for example 4 for 8 points.
            var segmentEndIndex = pointList.Count - 4;

            for (int i = 0; i < pointList.Count - 3; i += 4)
            {
                segmentTList.Clear();
                FindLineBezierSegmentIntersectionPoint(lineEquation, pointList[i], pointList[i + 1], pointList[i + 2], pointList[i + 3], segmentTList);

                if (segmentTList.Count <= 0)
                    continue;

                for (int j = 0; j < segmentTList.Count; j += 1)
                {
                    var t = segmentTList[j];

                    if (i != 0 || i != segmentEndIndex)
                    {
                        if (t < MathHelper.ZeroTolerance || t > 1 - MathHelper.ZeroTolerance)
                            continue;

                        var param = new BezierParameter(i / 4, t);
                        bezierParameterList.Add(param);
                    }
                    else
                    {
                        var param = new BezierParameter(i / 4, t);
                        bezierParameterList.Add(param);
                    }
                }
            }
        }

        /// <summary>
        /// Solves the line equation along one cubic segment p0..p3 and appends the t of each real
        /// root to intersectionPointTList. Roots are not limited to [0, 1], so callers filter them.
        /// </summary>
        private static void FindLineBezierSegmentIntersectionPoint(LineEquation lineEquation, IxtadorPoint p0, IxtadorPoint p1, IxtadorPoint p2, IxtadorPoint p3, IList<double> intersectionPointTList)
        {
            //This is cubic bezier curve

            var a = lineEquation.A;
            var b = lineEquation.B;
            var c = lineEquation.C;

            // Writing the segment as B(t) = (1-t)³p0 + 3(1-t)²t·p1 + 3(1-t)t²·p2 + t³p3 and
            // putting it into A·x + B·y + C = 0 yields a cubic in t. This pair holds the x and y
            // parts of its t³ coefficient, -p0 + 3p1 - 3p2 + p3 scaled by A or B.
            var constCoeffT0 = -p0.X * a + 3 * p1.X * a - 3 * p2.X * a + p3.X * a;
            var constCoeffT1 = -p0.Y * b + 3 * p1.Y * b - 3 * p2.Y * b + p3.Y * b;

            // The x and y parts of the t² coefficient, 3p0 - 6p1 + 3p2 scaled by A or B.
            var constCoeffT2 = 3 * p0.X * a - 6 * p1.X * a + 3 * p2.X * a;
            var constCoeffT3 = 3 * p0.Y * b - 6 * p1.Y * b + 3 * p2.Y * b;

            var constCoeffT4 = 3 * p0.X * a + 3 * p1.X * a;
            var constCoeffT5 = 3 * p0.Y * b + 3 * p1.Y * b;

            // The constant term is the line equation evaluated at p0, which is the curve's value
            // at t = 0.
            var constCoeffValue = p0.X * a + p0.Y * b + c;

            // Coefficients are ordered from the t³ term down to the constant. The x and y parts
            // are summed because both contribute to the same power of t.
            double[] fourthOrderPolynomialCoeffs = { constCoeffT0 + constCoeffT1, constCoeffT2 + constCoeffT3, constCoeffT4 + constCoeffT5, constCoeffValue };
            // When every t-dependent coefficient is exactly zero, the left side does not depend on
            // t, so no roots are sought and nothing is appended.
            if (constCoeffT0 + constCoeffT1 == 0 && constCoeffT2 + constCoeffT3 == 0 && constCoeffT4 + constCoeffT5 == 0) return;
            var roots = MathHelper.SolveAllRootsFourthOrderPolynomialEquation(fourthOrderPolynomialCoeffs);

            for (int i = 0; i < roots.Length; i += 1)
            {
                // Only roots whose imaginary part is exactly zero are kept; a complex root has no
                // point on the curve.
                if (roots[i].ImaginaryNumber != 0)
                    continue;
                var root = roots[i].RealNumber;
                intersectionPointTList.Add(root);
            }
        }

        /// <summary>
        /// Strict path search. Each subpath's hits are found with the matching strict helper and
        /// wrapped into PathParameter values carrying the subpath index. All of them are then
        /// sorted and appended to pathParameterList.
        /// </summary>
        private static void FindLinePathIntersectionsStartEndExactlyOnShape(LineEquation lineEquation, IxtadorPath path, IList<PathParameter> pathParameterList)
        {
            // Scratch lists come from shared pools. The per-type lists are cleared before each use
            // because one instance serves every subpath of that type.
            var polylinePointParamList = DataStructures.Pool.PolylineParameterListPool.Instance.Get();
            var arcAngleList = DataStructures.Pool.FloatListPool.Instance.Get();
            var bezierParameterList = DataStructures.Pool.BezierParameterListPool.Instance.Get();
            var intPointParamList = DataStructures.Pool.PathParameterListPool.Instance.Get();

            var subpathList = path.Subpaths;

            var subpathListCount = path.IsClosed ? subpathList.Count : subpathList.Count - 1;
            for (int i = 0; i <= subpathListCount; i += 1)
            {
                // Subpaths for which GetSubpath returns null are skipped.
                var subpath = path.GetSubpath(i);
                if (subpath == null)
                    continue;

                switch (subpath.ShapeType)
                {
                    case IxtadorShapeType.Polyline:
                        {
                            polylinePointParamList.Clear();
                            FindLinePolyLindeIntersectionsStartEndExactlyOnShape(lineEquation, (IxtadorPolyline)subpath, polylinePointParamList);

                            for (int j = 0; j < polylinePointParamList.Count; j += 1)
                            {
                                intPointParamList.Add(new PathParameter(SubpathType.Polyline, i, polylinePointParamList[j].Index, polylinePointParamList[j].Parameter));
                            }
                            break;
                        }

                    case IxtadorShapeType.EllipticalArc:
                        {
                            arcAngleList.Clear();
                            var enlipticalArc = (IxtadorEllipticalArc)subpath;
                            // Passing true keeps only angles strictly between the arc's start and
                            // end angles.
                            FindLineIntersectionsWithEllipticalArc(lineEquation, enlipticalArc, true, arcAngleList);
                            for (int j = 0; j < arcAngleList.Count; j += 1)
                            {
                                // Each accepted angle is converted into a PathParameter for
                                // subpath i by EllipticalArcMath.
                                var intParam = EllipticalArcMath.FindEllipticalArcIntersectionParameter(enlipticalArc, arcAngleList[j], i);
                                intPointParamList.Add(intParam);
                            }
                            break;
                        }

                    case IxtadorShapeType.BezierPath:
                        {
                            bezierParameterList.Clear();
                            // Bézier subpaths use the strict four-point-block search; each result
                            // keeps its segment index and t.
                            FindLinePolylineIntersectionsStartEndExactlyOnShape(lineEquation, (IxtadorBezierPath)subpath, bezierParameterList);
                            for (int j = 0; j < bezierParameterList.Count; j += 1)
                            {
                                intPointParamList.Add(new PathParameter(SubpathType.BezierPath, i, bezierParameterList[j].BezierSegmentIndex, bezierParameterList[j].BezierSegmentParameter));
                            }
                            break;
                        }

                    // Other subpath types contribute nothing; continue moves on to the next
                    // subpath.
                    default:
                        continue;
                }
            }

            // Sorting uses PathParameter's own ordering, so output follows that order rather than
            // the order in which subpaths were visited.
            intPointParamList.Sort();
            for (int j = 0; j < intPointParamList.Count; j += 1)
            {
                pathParameterList.Add(intPointParamList[j]);
            }
        }

        /// <summary>
        /// Non-strict path search. Interior subpaths of an open path are filtered strictly. The
        /// first and last subpaths of an open path, and every subpath of a closed one, use the
        /// non-strict helpers. Results are appended unsorted, in subpath order.
        /// </summary>
        private static void FindLinePathIntersectionsWhetherOnShapeOrNot(LineEquation lineEquation, IxtadorPath path, IList<PathParameter> pathParameterList)
        {
            var polylinePointParamList = DataStructures.Pool.PolylineParameterListPool.Instance.Get();
            var arcAngleList = DataStructures.Pool.FloatListPool.Instance.Get();
            var bezierParameterList = DataStructures.Pool.BezierParameterListPool.Instance.Get();

            var subpathList = path.Subpaths;

            var subpathListCount = path.IsClosed ? subpathList.Count : subpathList.Count - 1;

            var isEndPointExact = false;

            for (int i = 0; i <= subpathListCount; i += 1)
            {
                // For an open path whose subpathListCount is 2, i = 0 gives false, i = 1 gives
                // true and i = 2 gives false. For a closed path the value is false for every i. It
                // is passed below as the on-shape flag.
                isEndPointExact = (path.IsClosed || (i == 0 || i == subpathListCount)) ? false : true;
                var subpath = path.GetSubpath(i);
                if (subpath == null)
                    continue;

                switch (subpath.ShapeType)
                {
                    case IxtadorShapeType.Polyline:
                        {
                            polylinePointParamList.Clear();
                            // Goes through the public polyline entry so that the flag picks the
                            // strict or non-strict segment walk.
                            FindLineIntersectionsWithPolyline(lineEquation, (IxtadorPolyline)subpath, isEndPointExact, polylinePointParamList);

                            for (int j = 0; j < polylinePointParamList.Count; j += 1)
                            {
                                pathParameterList.Add(new PathParameter(SubpathType.Polyline, i, polylinePointParamList[j].Index, polylinePointParamList[j].Parameter));
                            }
                            break;
                        }

                    case IxtadorShapeType.EllipticalArc:
                        {
                            arcAngleList.Clear();
                            var enlipticalArc = (IxtadorEllipticalArc)subpath;
                            // The arc's angle filter applies only when isEndPointExact is true.
                            FindLineIntersectionsWithEllipticalArc(lineEquation, enlipticalArc, isEndPointExact, arcAngleList);
                            for (int j = 0; j < arcAngleList.Count; j += 1)
                            {
                                var intParam = EllipticalArcMath.FindEllipticalArcIntersectionParameter(enlipticalArc, arcAngleList[j], i);
                                pathParameterList.Add(intParam);
                            }
                            break;
                        }

                    case IxtadorShapeType.BezierPath:
                        {
                            bezierParameterList.Clear();
                            FindLineIntersectionsWithBezierPath(lineEquation, (IxtadorBezierPath)subpath, isEndPointExact, bezierParameterList);
                            for (int j = 0; j < bezierParameterList.Count; j += 1)
                            {
                                pathParameterList.Add(new PathParameter(SubpathType.BezierPath, i, bezierParameterList[j].BezierSegmentIndex, bezierParameterList[j].BezierSegmentParameter));
                            }
                            break;
                        }

                    default:
                        continue;
                }
            }
        }

        /// <summary>
        /// Returns points rather than parameters. Lines, polylines and arcs use helpers that apply
        /// no parameter range test here. Bézier paths and paths are searched strictly on the shape
        /// and converted back to points with GetPoint. Other shape types add nothing.
        /// </summary>
        public static void FindIntersectionWithLine(LineEquation lineEquation, IxtadorShape shapeToFindIntersect, IList<IxtadorPoint> intersectionPointList)
        {
            switch (shapeToFindIntersect.ShapeType)
            {
                case IxtadorShapeType.Line:
                    {
                        // Intersection returning null means no point; only non-null points are
                        // added.
                        var intersectionPoint = lineEquation.Intersection((IxtadorLine)shapeToFindIntersect);
                        if (intersectionPoint != null)
                            intersectionPointList.Add(intersectionPoint);
                        break;
                    }
                case IxtadorShapeType.Polyline:
                    {
                        FindLinePolyLindeIntersectionsStartEndExactlyOnShape(lineEquation, (IxtadorPolyline)shapeToFindIntersect, intersectionPointList);
                        break;
                    }
                case IxtadorShapeType.EllipticalArc:
                    {
                        IntersectionUtil.LineEllipticalArcIntersection(lineEquation, (IxtadorEllipticalArc)shapeToFindIntersect, intersectionPointList);
                        break;
                    }
                case IxtadorShapeType.BezierPath:
                    {
                        var bezierPath = (IxtadorBezierPath)shapeToFindIntersect;
                        // Parameters are collected in a pooled list, and each is mapped to a point
                        // on the same Bézier path.
                        var bezierParamList = DataStructures.Pool.BezierParameterListPool.Instance.Get();

                        FindLineIntersectionsWithBezierPath(lineEquation, bezierPath, true, bezierParamList);

                        for (int i = 0; i < bezierParamList.Count; i += 1)
                        {
                            var intersectionPoint = bezierPath.GetPoint(bezierParamList[i]);
                            if (intersectionPoint != null)
                                intersectionPointList.Add(intersectionPoint);
                        }

                        break;
                    }
                case IxtadorShapeType.Path:
                    {
                        var path = (IxtadorPath)shapeToFindIntersect;
                        var pathParamList = DataStructures.Pool.PathParameterListPool.Instance.Get();

                        // Path hits come from the strict path search, so they arrive sorted by
                        // PathParameter before conversion.
                        FindLineIntersectionsWithPath(lineEquation, path, true, pathParamList);

                        for (int i = 0; i < pathParamList.Count; i += 1)
                        {
                            var intersectionPoint = path.GetPoint(pathParamList[i]);
                            if (intersectionPoint != null)
                                intersectionPointList.Add(intersectionPoint);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Writes the fraction along lineToFindIntersect, 0 at StartPoint and 1 at EndPoint, of the
        /// point where the line equation meets it. With the on-shape flag, fractions outside
        /// (ZeroTolerance, 1 - ZeroTolerance) are discarded, so a hit at an endpoint is not
        /// reported. Without it, fractions beyond the segment, such as -0.5 or 2, are kept.
        /// </summary>
        public static void FindLineIntersectionsWithLine(LineEquation lineEquation, IxtadorLine lineToFindIntersect, bool findIntersectionOnlyOnShape, IList<float> intersectionTList)
        {
            var intersectionPoint = lineEquation.Intersection(lineToFindIntersect);

            if (intersectionPoint == null)
                return;
            var t = intersectionPoint.DistanceFromPoint(lineToFindIntersect.StartPoint, lineToFindIntersect.EndPoint);
            if (findIntersectionOnlyOnShape)
            {
                if (t < MathHelper.ZeroTolerance || t > 1 - MathHelper.ZeroTolerance)
                    return;
                intersectionTList.Add(t);
            }
            else
                intersectionTList.Add(t);
        }

        /// <summary>
        /// Selects the strict or non-strict polyline walk; both append PolylineParameter values to
        /// the given list.
        /// </summary>
        public static void FindLineIntersectionsWithPolyline(LineEquation lineEquation, IxtadorPolyline polylineToFindIntersect, bool findIntersectionOnlyOnShape, IList<PolylineParameter> intersectionPointParameterList)
        {
            if (findIntersectionOnlyOnShape)
            {
                FindLinePolyLindeIntersectionsStartEndExactlyOnShape(lineEquation, polylineToFindIntersect, intersectionPointParameterList);
            }
            else
                FindLinePolylineIntersectionsWhetherOnShapeOrNot(lineEquation, polylineToFindIntersect, intersectionPointParameterList);
        }

        /// <summary>
        /// Writes the angles θ, in the arc's own axis-aligned frame, where the line meets the
        /// ellipse. The equation setup matches LineEllipticalArcIntersection.
        /// </summary>
        public static void FindLineIntersectionsWithEllipticalArc(LineEquation lineEquation, IxtadorEllipticalArc arcToFindIntersect, bool findIntersectionOnlyOnShape, IList<float> intersectionThetaList)
        {
            //Make math easier
            var ellipticalArc = (IxtadorEllipticalArc)arcToFindIntersect.Clone();
            ellipticalArc.Rotate(-arcToFindIntersect.RotationAngle);
            var newLineEquation = lineEquation.Rotate(-arcToFindIntersect.RotationAngle);

            var bx = ellipticalArc.Radius;
            var ay = ellipticalArc.Radius * ellipticalArc.Ratio;

            var lineEquationA = newLineEquation.A;
            var lineEquationB = newLineEquation.B;
            var lineEquationC = newLineEquation.C;

            var centerX = ellipticalArc.Center.X;
            var centerY = ellipticalArc.Center.Y;

            var constantCoeffX2 = lineEquationA * bx;
            var constantCoeffY2 = lineEquationB * ay;
            var constantCoeffValue = lineEquationA * centerX + lineEquationB * centerY + lineEquationC;

            double root1, root2;
            if (MathHelper.SolveQuadratic(constantCoeffX2, constantCoeffY2, constantCoeffValue, out root1, out root2))
            {
                if (findIntersectionOnlyOnShape)
                {
                    // Each root is checked on its own against the rotated clone's start and end
                    // angles, so zero, one or both may be kept. When the roots coincide and pass,
                    // the same angle is added twice.
                    if (EllipticalArcMath.IsAngleStrictBetweenStartEndAngle(root1, ellipticalArc.StartAngle, ellipticalArc.EndAngle))
                    {
                        intersectionThetaList.Add((float)root1);
                    }
                    if (EllipticalArcMath.IsAngleStrictBetweenStartEndAngle(root2, ellipticalArc.StartAngle, ellipticalArc.EndAngle))
                    {
                        intersectionThetaList.Add((float)root2);
                    }
                }
                else
                {
                    // Without the on-shape flag both roots are kept, including any outside the
                    // arc's span.
                    intersectionThetaList.Add((float)root1);
                    intersectionThetaList.Add((float)root2);
                }
            }
        }

        /// <summary>
        /// Selects the strict or non-strict Bézier search by flag; results are BezierParameter
        /// values of segment index and t.
        /// </summary>
        public static void FindLineIntersectionsWithBezierPath(LineEquation lineEquation, IxtadorBezierPath bezierPath, bool findIntersectionOnlyOnShape, IList<BezierParameter> bezierParameterList)
        {
            if (findIntersectionOnlyOnShape)
            {
                FindLinePolylineIntersectionsStartEndExactlyOnShape(lineEquation, bezierPath, bezierParameterList);
            }
            else
                FindLinePolylineIntersectionsWhetherOnShapeOrNot(lineEquation, bezierPath, bezierParameterList);
        }

        /// <summary>
        /// Selects the strict path search, which sorts its results, or the non-strict one, which
        /// appends them in subpath order.
        /// </summary>
        public static void FindLineIntersectionsWithPath(LineEquation lineEquation, IxtadorPath path, bool findIntersectionOnlyOnShape, IList<PathParameter> pathParameterList)
        {
            if (findIntersectionOnlyOnShape)
            {
                FindLinePathIntersectionsStartEndExactlyOnShape(lineEquation, path, pathParameterList);
            }
            else
                FindLinePathIntersectionsWhetherOnShapeOrNot(lineEquation, path, pathParameterList);
        }

        /// <summary>
        /// Turns a ShapeIntersectionParameter back into a point, reading its fields the way
        /// FindLineIntersectionsWithShape writes them. FirstPolylineIndex is a segment index,
        /// FirstParameter is a segment fraction or arc angle, and SecondPolylineIndex is the
        /// subpath index for paths. Returns null for shape types without a conversion here.
        /// </summary>
        public static IxtadorPoint FindPointOnShape(IxtadorShape shape, ShapeIntersectionParameter intersectionParameter)
        {
            IxtadorPoint intersectionPoint = null;
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.Polyline:
                    {
                        var polyline = shape as IxtadorPolyline;
                        // Segment index and fraction are rebuilt into a PolylineParameter for the
                        // polyline's own lookup.
                        var polylineParameter = new PolylineParameter(intersectionParameter.FirstPolylineIndex, intersectionParameter.FirstParameter);
                        intersectionPoint = polyline.GetPoint(polylineParameter);
                        break;
                    }
                case IxtadorShapeType.EllipticalArc:
                    {
                        var ellipticalArc = shape as IxtadorEllipticalArc;
                        // FirstParameter is taken as the angle θ produced by the arc search and
                        // mapped through the arc's rotation, semi-axes and center.
                        intersectionPoint = new IxtadorPoint((float)intersectionParameter.FirstParameter, ellipticalArc.RotationAngle, ellipticalArc.Radius,
                            ellipticalArc.Radius * ellipticalArc.Ratio, ellipticalArc.Center);
                        break;
                    }
                case IxtadorShapeType.Line:
                    {
                        var line = shape as IxtadorLine;
                        // FirstParameter is the fraction along the line from StartPoint at 0 to
                        // EndPoint at 1.
                        intersectionPoint = new IxtadorPoint((float)intersectionParameter.FirstParameter, line.StartPoint, line.EndPoint);
                        break;
                    }
                case IxtadorShapeType.Path:
                    {
                        var path = shape as IxtadorPath;
                        // The subpath type that PathParameter needs is read from the path itself,
                        // since the record does not store it.
                        var subpathIndex = intersectionParameter.SecondPolylineIndex;
                        PathParameter pathParam = new PathParameter(path.Subpaths[subpathIndex].SubpathType, subpathIndex, intersectionParameter.FirstPolylineIndex, intersectionParameter.FirstParameter);
                        intersectionPoint = path.GetPoint(pathParam);
                        break;
                    }
                case IxtadorShapeType.BezierPath:
                    {
                        var bezierPath = shape as IxtadorBezierPath;
                        intersectionPoint = bezierPath.GetPoint(new BezierParameter(intersectionParameter.FirstPolylineIndex, intersectionParameter.FirstParameter));
                        break;
                    }
                // These shape types have no conversion, so the method returns null for them.
                case IxtadorShapeType.None:
                    break;
                case IxtadorShapeType.Dot:
                    break;
                case IxtadorShapeType.Spline:
                    break;
                case IxtadorShapeType.Group:
                    break;
                case IxtadorShapeType.Text:
                    break;
                case IxtadorShapeType.PathText:
                    break;
                case IxtadorShapeType.Spiral:
                    break;
                case IxtadorShapeType.ConstructionLine:
                    break;
                case IxtadorShapeType.Logo:
                    break;
                case IxtadorShapeType.Barcode:
                    break;
                case IxtadorShapeType.Hatch:
                    break;
                case IxtadorShapeType.RectangularArray:
                    break;
                case IxtadorShapeType.PolarArray:
                    break;
                case IxtadorShapeType.SimpleText:
                    break;
                case IxtadorShapeType.ThreeDFace:
                    break;
                case IxtadorShapeType.HeightMap:
                    break;
                default:
                    break;
            }

            return intersectionPoint;
        }

        /// <summary>
        /// Core line-versus-shape search. The given segment becomes a LineEquation and the
        /// shape-specific search runs with findIntersectionOnlyOnShape. Each hit is turned into a
        /// point to measure its fraction t along the given line; with findIntersectionOnlyOnLine,
        /// only t in [ZeroTolerance, 1 - ZeroTolerance] survives. Results are
        /// ShapeIntersectionParameter records appended to the caller's list. Shape types other than
        /// polyline, arc, line, path and Bézier path add nothing.
        /// </summary>
        public static void FindLineIntersectionsWithShape(IxtadorLine line, IxtadorShape shapeToFindIntersect, bool findIntersectionOnlyOnLine, bool findIntersectionOnlyOnShape, IList<ShapeIntersectionParameter> intersectionParameterList)
        {
            var lineEquation = new LineEquation(line);
            switch (shapeToFindIntersect.ShapeType)
            {
                case IxtadorShapeType.Polyline:
                    {
                        var polyline = (IxtadorPolyline)shapeToFindIntersect;
                        // The pooled list only holds intermediate parameters; its contents are
                        // copied into records and never handed to the caller.
                        var polylineParameterList = DataStructures.Pool.PolylineParameterListPool.Instance.Get();
                        FindLineIntersectionsWithPolyline(lineEquation, polyline, findIntersectionOnlyOnShape, polylineParameterList);
                        for (int i = 0; i < polylineParameterList.Count; i += 1)
                        {
                            var polylinePoint = polyline.GetPoint(polylineParameterList[i]);
                            // t is measured along the given line, 0 at StartPoint and 1 at
                            // EndPoint. A hit at the segment midpoint gives 0.5 and is kept; one
                            // at the start point gives 0 and is dropped when
                            // findIntersectionOnlyOnLine is set.
                            var t = polylinePoint.DistanceFromPoint(line.StartPoint, line.EndPoint);
                            if (findIntersectionOnlyOnLine)
                            {
                                if (t >= MathHelper.ZeroTolerance && t <= 1 - MathHelper.ZeroTolerance)
                                    intersectionParameterList.Add(new ShapeIntersectionParameter { FirstPolylineIndex = polylineParameterList[i].Index, FirstParameter = polylineParameterList[i].Parameter });
                            }
                            else
                                intersectionParameterList.Add(new ShapeIntersectionParameter { FirstPolylineIndex = polylineParameterList[i].Index, FirstParameter = polylineParameterList[i].Parameter });
                        }
                        break;
                    }
                case IxtadorShapeType.EllipticalArc:
                    {
                        var ellipticalArc = (IxtadorEllipticalArc)shapeToFindIntersect;
                        var arcThetaList = DataStructures.Pool.FloatListPool.Instance.Get();
                        FindLineIntersectionsWithEllipticalArc(lineEquation, ellipticalArc, findIntersectionOnlyOnShape, arcThetaList);
                        for (int i = 0; i < arcThetaList.Count; i += 1)
                        {
                            // The angle is mapped back to a point only to measure t on the given
                            // line. The record stores the angle itself and leaves
                            // FirstPolylineIndex at its default.
                            var ellipticalArcPoint = new IxtadorPoint(arcThetaList[i], ellipticalArc.RotationAngle, ellipticalArc.Radius,
                                ellipticalArc.Radius * ellipticalArc.Ratio, ellipticalArc.Center);
                            var t = ellipticalArcPoint.DistanceFromPoint(line.StartPoint, line.EndPoint);
                            if (findIntersectionOnlyOnLine)
                            {
                                if (t >= MathHelper.ZeroTolerance && t <= 1 - MathHelper.ZeroTolerance)
                                    intersectionParameterList.Add(new ShapeIntersectionParameter { FirstParameter = arcThetaList[i] });
                            }
                            else
                                intersectionParameterList.Add(new ShapeIntersectionParameter { FirstParameter = arcThetaList[i] });
                        }
                        break;
                    }
                case IxtadorShapeType.Line:
                    {
                        var lineToFindIntersection = (IxtadorLine)shapeToFindIntersect;
                        var lineThetaList = DataStructures.Pool.FloatListPool.Instance.Get();
                        FindLineIntersectionsWithLine(lineEquation, lineToFindIntersection, findIntersectionOnlyOnShape, lineThetaList);
                        for (int i = 0; i < lineThetaList.Count; i += 1)
                        {
                            // The record keeps the fraction along lineToFindIntersect, not the
                            // fraction t along the given line.
                            var linePoint = new IxtadorPoint(lineThetaList[i], lineToFindIntersection.StartPoint, lineToFindIntersection.EndPoint);
                            var t = linePoint.DistanceFromPoint(line.StartPoint, line.EndPoint);
                            if (findIntersectionOnlyOnLine)
                            {
                                if (t >= MathHelper.ZeroTolerance && t <= 1 - MathHelper.ZeroTolerance)
                                    intersectionParameterList.Add(new ShapeIntersectionParameter { FirstParameter = lineThetaList[i] });
                            }
                            else
                                intersectionParameterList.Add(new ShapeIntersectionParameter { FirstParameter = lineThetaList[i] });
                        }
                        break;
                    }
                case IxtadorShapeType.Path:
                    {
                        var path = (IxtadorPath)shapeToFindIntersect;
                        var pathParameterList = DataStructures.Pool.PathParameterListPool.Instance.Get();
                        FindLineIntersectionsWithPath(lineEquation, path, findIntersectionOnlyOnShape, pathParameterList);
                        for (int i = 0; i < pathParameterList.Count; i += 1)
                        {
                            // Each path record stores segment index, fraction and subpath index,
                            // matching what the Path case of FindPointOnShape reads.
                            var pathPoint = path.GetPoint(pathParameterList[i]);
                            var t = pathPoint.DistanceFromPoint(line.StartPoint, line.EndPoint);
                            if (findIntersectionOnlyOnLine)
                            {
                                if (t >= MathHelper.ZeroTolerance && t <= 1 - MathHelper.ZeroTolerance)
                                    intersectionParameterList.Add(new ShapeIntersectionParameter { FirstPolylineIndex = pathParameterList[i].Index, FirstParameter = pathParameterList[i].Parameter, SecondPolylineIndex = pathParameterList[i].SubpathIndex });
                            }
                            else
                                intersectionParameterList.Add(new ShapeIntersectionParameter { FirstPolylineIndex = pathParameterList[i].Index, FirstParameter = pathParameterList[i].Parameter, SecondPolylineIndex = pathParameterList[i].SubpathIndex });
                        }
                        break;
                    }
                case IxtadorShapeType.BezierPath:
                    {
                        var bezierPath = (IxtadorBezierPath)shapeToFindIntersect;
                        var bezierParameterList = DataStructures.Pool.BezierParameterListPool.Instance.Get();
                        FindLineIntersectionsWithBezierPath(lineEquation, bezierPath, findIntersectionOnlyOnShape, bezierParameterList);
                        for (int i = 0; i < bezierParameterList.Count; i += 1)
                        {
                            // Bézier records store the segment index in FirstPolylineIndex and the
                            // segment t in FirstParameter, as the BezierPath case of
                            // FindPointOnShape expects.
                            var bezierPathPoint = bezierPath.GetPoint(bezierParameterList[i]);
                            var t = bezierPathPoint.DistanceFromPoint(line.StartPoint, line.EndPoint);
                            if (findIntersectionOnlyOnLine)
                            {
                                if (t >= MathHelper.ZeroTolerance && t <= 1 - MathHelper.ZeroTolerance)
                                    intersectionParameterList.Add(new ShapeIntersectionParameter { FirstPolylineIndex = bezierParameterList[i].BezierSegmentIndex, FirstParameter = bezierParameterList[i].BezierSegmentParameter });
                            }
                            else
                                intersectionParameterList.Add(new ShapeIntersectionParameter { FirstPolylineIndex = bezierParameterList[i].BezierSegmentIndex, FirstParameter = bezierParameterList[i].BezierSegmentParameter });
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Keeps only hits strictly inside both the given line and the shape.
        /// </summary>
        public static void FindLineIntersectionsWithShapeIntersectsOnlyOnBothShapes(IxtadorLine line, IxtadorShape shapeToFindIntersect, IList<ShapeIntersectionParameter> intersectionParameterList)
        {
            FindLineIntersectionsWithShape(line, shapeToFindIntersect, true, true, intersectionParameterList);
        }

        /// <summary>
        /// Always restricts hits to the given line; the caller decides whether they must also lie
        /// strictly on the shape.
        /// </summary>
        public static void FindLineIntersectionsWithShapeIntersectsOnlyOnGivenLine(IxtadorLine line, IxtadorShape shapeToFindIntersect, bool findIntersectionOnlyOnShape, IList<ShapeIntersectionParameter> intersectionParameterList)
        {
            FindLineIntersectionsWithShape(line, shapeToFindIntersect, true, findIntersectionOnlyOnShape, intersectionParameterList);
        }

        #endregion FindLineIntersectionWithSomeShape
    }
}
