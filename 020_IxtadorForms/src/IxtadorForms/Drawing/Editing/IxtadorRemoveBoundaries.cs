/*
 * Cuts away the part of a polyline that lies between the crossings nearest a picked point, as a
 * trim command in a drawing editor does. Trim is the only public entry. It removes duplicate
 * vertices from a clone, then seeds a list of (segment index, parameter) stops with the polyline's
 * start and end. The FindIntersections overloads add the points where lines, elliptical arcs,
 * polylines, Bezier paths or paths cross it. The pick is turned into the same (index, parameter)
 * form and goes to TrySplit with the sorted list. TrySplit hands open polylines to SplitOpen and
 * closed ones to SplitClosed, which build the kept pieces. SnapToBounds and AddInterpolationValue
 * make stops near vertices exact and limit duplicates there.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Util;
using Ixtador.Framework.DataStructures;
using Ixtador.Framework.Factory;

namespace IxtadorForms.Drawing.Editing
{
    /// <summary>
    ///     Modify  shapes for exclude some of it boundaries 
    /// </summary>
    internal sealed class IxtadorRemoveBoundaries
    {
        /// <summary>
        ///     Tolerance used for interpolation values
        /// </summary>
        private const float Tolerance = 1e-06f;

        #region Private

        /// <summary>
        ///     Internal constructor to prevent Instantiation
        /// </summary>
        private IxtadorRemoveBoundaries() { }

        /// <summary>
        ///     Returns the point at the given interpolation value between two points
        /// </summary>
        /// <param name="s">The interpolation value.</param>
        /// <param name="p0">The start point.</param>
        /// <param name="p1">The end point.</param>
        /// <returns>The interpolated point</returns>
        private static IxtadorPoint Interpolate(float s, IxtadorPoint p0, IxtadorPoint p1) {
            // Linear interpolation: s = 0 gives p0 and s = 1 gives p1. For p0 (0,0), p1 (4,8) and
            // s = 0.25 the result is (1,2). The split methods use it to turn a stored (segment,
            // parameter) stop back into the crossing point on the polyline.
            var pi = IxtadorPoint.New();
            pi.X = s * (p1.X - p0.X) + p0.X;
            pi.Y = s * (p1.Y - p0.Y) + p0.Y;
            return pi;
        }




        /// <summary>
        ///     Finds the intersections of the polyline with a line
        /// </summary>
        /// <param name="polyline">The polyline.</param>
        /// <param name="pShape">The line.</param>
        /// <param name="iInterpolationValues">The i interpolation values.</param>
        private static void FindIntersections(IxtadorPolyline polyline, IxtadorLine pShape, List<SegmentInterpolationValue> iInterpolationValues) {

            // Each polyline segment from point i-1 to point i is tested against the line. A
            // crossing is stored under segment index i-1 with its parameter along that segment, so
            // 0 is the segment's start vertex and 1 its end vertex.
            var vect = polyline.Points;

            // With fewer than two points there is no segment to cross.
            if(vect.Count <= 1) {
                return;
            }
            // Open segments first; the closing segment of a closed polyline is handled after the
            // loop.
            for(var i = 1; i < vect.Count; i++) {

                // Zero-length segments are skipped, because a parameter along them has no meaning.
                if(vect[i].Equals(vect[i - 1])) {
                    continue;
                }

                double interpolationValue;
                double theParameter;


                // Intersection is given both point pairs; a null result skips this segment.
                var iPoint = LineEquation.Intersection(vect[i - 1], vect[i], pShape.StartPoint, pShape.EndPoint);

                if(iPoint == null) {
                    continue;

                }
                // Both parameters are checked. Only a point within [0, 1] (plus Tolerance) on the
                // polyline segment and on the cutting line lies on both. A parameter of 1.3 on the
                // cutting line, for example, means the lines meet beyond its end point, and the
                // crossing is dropped.
                interpolationValue = iPoint.GetParameter(vect[i - 1], vect[i]);
                theParameter = iPoint.GetParameter(pShape.StartPoint, pShape.EndPoint);
                if(!(interpolationValue >= -Tolerance)
                    || !(interpolationValue <= 1 + Tolerance)
                    || !(theParameter >= -Tolerance)
                    || !(theParameter <= 1 + Tolerance)) {
                    continue;
                }

                // Snapping before storing makes a crossing at a vertex exactly 0 or 1, which
                // AddInterpolationValue needs for its duplicate counting.
                interpolationValue = SnapToBounds((float)interpolationValue);
                AddInterpolationValue(iInterpolationValues, (float)interpolationValue, i - 1, vect);
            }

            // A closed polyline also has the segment from its last point back to its first; its
            // crossings are stored under index Count - 1.
            if(polyline.Closed) {
                int length = vect.Count;
                // When the last point repeats the first, the closing segment has zero length and
                // is skipped.
                if(vect[0].Equals(vect[length - 1])) {
                    return;
                }
                // Same test as in the loop, with the closing segment running from the last point
                // to point 0.
                var iPoint = LineEquation.Intersection(vect[length - 1], vect[0], pShape.StartPoint, pShape.EndPoint);

                if(iPoint == null) {
                    return;
                }

                double interpolationValue;
                double theParameter;
                interpolationValue = iPoint.GetParameter(vect[length - 1], vect[0]);
                theParameter = iPoint.GetParameter(pShape.StartPoint, pShape.EndPoint);
                if(!(interpolationValue >= -Tolerance)
                    || !(interpolationValue <= 1 + Tolerance)
                    || !(theParameter >= -Tolerance)
                    || !(theParameter <= 1 + Tolerance)) {
                    return;
                }

                interpolationValue = SnapToBounds((float)interpolationValue);
                AddInterpolationValue(iInterpolationValues, (float)interpolationValue, length - 1, vect);
            }
        }



        /// <summary>
        ///     Finds the intersections of the polyline with another polyline
        /// </summary>
        /// <param name="polyline">The polyline.</param>
        /// <param name="pTrim">The index of the polyline being trimmed.</param>
        /// <param name="trimPolyline">The other polyline.</param>
        /// <param name="iInterpolationValues">The i interpolation values.</param>
        private static void FindIntersections(IxtadorPolyline polyline, int pTrim, IxtadorPolyline trimPolyline, List<SegmentInterpolationValue> iInterpolationValues) {
            // Compares each segment of polyline with each segment of trimPolyline. Crossings are
            // stored only by their parameter along polyline's segment; the parameter on the other
            // segment only checks that the point lies on both.
            var points = polyline.Points;
            var trimPoints = trimPolyline.Points;

            float t1;
            float t2;




            // Angle tolerance for calling two closing segments parallel or opposite. It is
            // compared with AngleTo results, to which Math.PI is added below.
            float iD = 0.01f;
            if(trimPoints.Count <= 1) {
                return;
            }

            // sameShape is true when the cutting polyline carries the Id passed as pTrim. Trim
            // passes the trimmed polyline's own Id, so this marks a polyline crossed with itself.
            // Segments that share a vertex would then report that vertex as a crossing, so such
            // pairs are skipped below.
            var sameShape = pTrim == trimPolyline.Id;

            // The outer loop walks trim segments j (points j-1 to j); the inner loop walks
            // polyline segments i (points i-1 to i).
            for(var j = 1; j < trimPoints.Count; j++) {
                if(points.Count > 1) {
                    for(var i = 1; i < points.Count; i++) {

                        // In a self-test, j = i is the same segment and j = i - 1 or i + 1 are its
                        // neighbours. For example, i = 3 skips j = 2, 3 and 4.
                        if(sameShape && (j >= i - 1) && (j <= i + 1)) {
                            continue;
                        }
                        // Also skipped in a self-test: pairs joined end to start through equal
                        // points, which would only report that joint.
                        if(sameShape && (points[i].Equals(trimPoints[j - 1]) || trimPoints[j].Equals(points[i - 1]))) {
                            continue;
                        }
                        // Zero-length segments on either side give no usable parameter.
                        if(points[i].Equals(points[i - 1])) {
                            continue;
                        }
                        if(trimPoints[j].Equals(trimPoints[j - 1])) {
                            continue;
                        }

                        // A null result from Intersection skips the pair.
                        var iPoint = LineEquation.Intersection(points[i - 1], points[i], trimPoints[j - 1], trimPoints[j]);
                        if(iPoint == null) {
                            continue;
                        }

                        // interpolationValue1 is the position on the polyline's segment and
                        // interpolationValue2 the position on the trim segment. Both must lie
                        // within [0, 1], give or take Tolerance.
                        var interpolationValue1 = iPoint.GetParameter(points[i - 1], points[i]);
                        var interpolationValue2 = iPoint.GetParameter(trimPoints[j - 1], trimPoints[j]);
                        if(interpolationValue1 < -Tolerance
                            || interpolationValue1 > 1 + Tolerance
                            || interpolationValue2 < -Tolerance
                            || interpolationValue2 > 1 + Tolerance) {
                            continue;
                        }
                        interpolationValue1 = SnapToBounds((float)interpolationValue1);

                        AddInterpolationValue(iInterpolationValues, (float)interpolationValue1, i - 1, points);
                    }
                    // The polyline's closing segment (last point to point 0) is tested inside the
                    // j loop, so it meets each trim segment once.
                    if(polyline.Closed) {
                        var iCount = points.Count;

                        // In a self-test, trim segment 1 and the last trim segment touch the
                        // closing segment at vertex 0 or the last vertex and are skipped. So are
                        // trim segments joined to it through equal points.
                        var skip = sameShape && (j == 1 || j == trimPoints.Count - 1
                            || points[0].Equals(trimPoints[j - 1]) || trimPoints[j].Equals(points[iCount - 1]));

                        if(!skip && !points[0].Equals(points[iCount - 1]) && !trimPoints[j].Equals(trimPoints[j - 1])) {
                            // Closing-segment pairs get a direction check first. If the two
                            // directions agree within iD, either way round, the segments count as
                            // parallel and no crossing is sought.
                            t1 = points[iCount - 1].AngleTo(points[0]);
                            t2 = trimPoints[j - 1].AngleTo(trimPoints[j]);
                            if(!MathUtil.AngleEq(t1, t2, iD) && !MathUtil.AngleEq(t1 + (float)Math.PI, t2, iD)) {
                                var iPoint = LineEquation.Intersection(points[iCount - 1], points[0], trimPoints[j - 1], trimPoints[j]);
                                if(iPoint != null) {
                                    var interpolationValue1 = iPoint.GetParameter(points[iCount - 1], points[0]);
                                    var interpolationValue2 = iPoint.GetParameter(trimPoints[j - 1], trimPoints[j]);
                                    if(!(interpolationValue1 < -Tolerance)
                                        && !(interpolationValue1 > 1 + Tolerance)
                                        && !(interpolationValue2 < -Tolerance)
                                        && !(interpolationValue2 > 1 + Tolerance)) {
                                        // Stored under index iCount - 1, the closing segment.
                                        interpolationValue1 = SnapToBounds((float)interpolationValue1);
                                        AddInterpolationValue(iInterpolationValues, (float)interpolationValue1, iCount - 1, points);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // A closed trim polyline adds its own closing segment (trimCount - 1 to 0), which is
            // tested against each segment of the polyline.
            if(trimPolyline.Closed) {
                int trimCount = trimPoints.Count;
                if(points.Count > 1) {
                    for(var i = 1; i < points.Count; i++) {
                        // In a self-test, polyline segment 1 and the last polyline segment touch
                        // that closing segment at vertex 0 or the last vertex.
                        if(sameShape && (i == 1 || i == points.Count - 1)) {
                            continue;
                        }

                        // Also skipped in a self-test: segments joined to the trim closing segment
                        // through equal points.
                        if(sameShape && (points[i].Equals(trimPoints[trimCount - 1]) || trimPoints[0].Equals(points[i - 1]))) {
                            continue;
                        }

                        if(points[i].Equals(points[i - 1])) {
                            continue;
                        }

                        // A trim polyline whose last point repeats its first has a zero-length
                        // closing segment.
                        if(trimPoints[0].Equals(trimPoints[trimCount - 1])) {
                            continue;
                        }

                        var iPoint = LineEquation.Intersection(points[i - 1], points[i], trimPoints[trimCount - 1], trimPoints[0]);

                        if(iPoint == null) {
                            continue;

                        }
                        var interpolationValue1 = iPoint.GetParameter(points[i - 1], points[i]);
                        var interpolationValue2 = iPoint.GetParameter(trimPoints[trimCount - 1], trimPoints[0]);
                        if(interpolationValue1 < -Tolerance || interpolationValue1 > 1 + Tolerance
                            || interpolationValue2 < -Tolerance
                            || interpolationValue2 > 1 + Tolerance) {
                            continue;
                        }

                        interpolationValue1 = SnapToBounds((float)interpolationValue1);
                        AddInterpolationValue(iInterpolationValues, (float)interpolationValue1, i - 1, points);
                    }

                    // Last pair: both closing segments, when both polylines are closed.
                    if(polyline.Closed) {
                        var iCount = points.Count;

                        // In a self-test, equal point counts are taken to mean both closing
                        // segments are the same one, so the pair is skipped.
                        var skip = sameShape && (trimCount == iCount
                            || points[0].Equals(trimPoints[trimCount - 1]) || trimPoints[0].Equals(points[iCount - 1]));

                        if(!skip && !points[0].Equals(points[iCount - 1]) && !trimPoints[0].Equals(trimPoints[trimCount - 1])) {
                            t1 = points[iCount - 1].AngleTo(points[0]);
                            t2 = trimPoints[trimCount - 1].AngleTo(trimPoints[0]);
                            if(!MathUtil.AngleEq(t1, t2, iD) && !MathUtil.AngleEq(t1 + (float)Math.PI, t2, iD)) {
                                var iPoint = LineEquation.Intersection(points[iCount - 1], points[0], trimPoints[trimCount - 1], trimPoints[0]);

                                if(iPoint != null) {
                                    var interpolationValue1 = iPoint.GetParameter(points[iCount - 1], points[0]);
                                    var interpolationValue2 = iPoint.GetParameter(trimPoints[trimCount - 1], trimPoints[0]);
                                    if(!(interpolationValue1 < -Tolerance) && !(interpolationValue1 > 1 + Tolerance)
                                        && !(interpolationValue2 < -Tolerance)
                                        && !(interpolationValue2 > 1 + Tolerance)) {
                                        interpolationValue1 = SnapToBounds((float)interpolationValue1);
                                        AddInterpolationValue(iInterpolationValues, (float)interpolationValue1, iCount - 1, points);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }






        /// <summary>
        ///     Finds the intersections of the polyline with an elliptical arc
        /// </summary>
        /// <param name="polyline">The polyline.</param>
        /// <param name="pShape">The elliptical arc.</param>
        /// <param name="iInterpolationValues">The i interpolation values.</param>
        private static void FindIntersections(IxtadorPolyline polyline, IxtadorEllipticalArc pShape, List<SegmentInterpolationValue> iInterpolationValues) {
            double radiusX;
            double radiusY;

            // Works on clones, so the caller's shapes are not rotated. Both clones are rotated by
            // the negative of the arc's rotation angle so the ellipse axes line up with x and y,
            // as the axis-aligned equation below needs. A parameter along a segment does not
            // change under rotation, so the stored values still fit the unrotated polyline.
            var pt1 = (IxtadorPolyline)polyline.Clone();
            pt1.Rotate(-pShape.RotationAngle);
            var pe = (IxtadorEllipticalArc)pShape.Clone();
            pe.Rotate(-pShape.RotationAngle);
            // Semi-axes used in the equation: MajorLength along x and RatioMinorMajor times it
            // along y.
            radiusX = pe.MajorLength;
            radiusY = pe.RatioMinorMajor * radiusX;

            // The rotated clone's points are in the same order as the polyline's, so segment
            // indices carry over.
            var vect = pt1.Points;

            if(vect.Count > 1) {
                for(var i = 1; i < vect.Count; i++) {
                    double a1;
                    double b1;
                    double c1;

                    double s1;
                    double s2;
                    double s3;
                    double s4;

                    // The segment is P(t) = P0 + t·(a1, b1), with (s1, s2) its start relative to
                    // the ellipse centre.
                    a1 = vect[i].X - vect[i - 1].X;
                    b1 = vect[i].Y - vect[i - 1].Y;
                    s1 = vect[i - 1].X - pe.Center.X;
                    s2 = vect[i - 1].Y - pe.Center.Y;


                    // Putting P(t) into ry²(x - cx)² + rx²(y - cy)² = rx²ry² gives s3·t² + s4·t +
                    // c1 = 0. Example: a circle of radius 1 at the origin and the segment (-2,0)
                    // to (2,0) give a1 = 4, b1 = 0, s1 = -2, s2 = 0. That is 16t² - 16t + 3 = 0,
                    // with roots 0.25 and 0.75, the points (-1,0) and (1,0).
                    s3 = radiusY * radiusY * a1 * a1 + radiusX * radiusX * b1 * b1;
                    s4 = radiusY * radiusY * 2 * a1 * s1 + radiusX * radiusX * 2 * b1 * s2;
                    c1 = radiusY * radiusY * s1 * s1 + radiusX * radiusX * s2 * s2 - radiusX * radiusX * radiusY * radiusY;

                    var forSolve = new[] { (float)s3, (float)s4, (float)c1 };


                    // All-zero coefficients carry no equation and are skipped. Otherwise FindRoot
                    // returns the roots as complex numbers.
                    if(s3 != 0 || s4 != 0 || c1 != 0) {
                        var iSolve = MathUtil.FindRoot(forSolve);

                        for(var k = 0; k < iSolve.Length; k++) {


                            // A root with an imaginary part is not a point where the line meets
                            // the ellipse.
                            if(iSolve[k].ImaginaryNumber != 0) {
                                continue;
                            }

                            var tBo = (float)iSolve[k].RealNumber;


                            // Only roots within the segment, t in [0, 1] give or take Tolerance,
                            // are crossings.
                            if(tBo < -Tolerance || tBo > 1 + Tolerance) {
                                continue;
                            }
                            // The ellipse's own angle at the crossing, atan2(y/ry, x/rx), decides
                            // whether the point lies in the arc's range from StartAngle over
                            // SweepAngle. In the example above, the roots give the angles π and 0.
                            var xt = (tBo * a1 + s1) / radiusX;
                            var t = (float)Math.Atan2((tBo * b1 + s2) / radiusY, xt);
                            if(!MathUtil.AngleOnOrInsideRange(t, (float)pe.StartAngle, (float)pe.SweepAngle, Tolerance)) {
                                continue;
                            }

                            tBo = SnapToBounds(tBo);
                            // Stored under segment index i - 1 of the rotated clone, which is the
                            // same segment of the caller's polyline.
                            AddInterpolationValue(iInterpolationValues, tBo, i - 1, vect);
                        }
                    }
                }

                // The same quadratic for the closing segment from the last point to point 0,
                // stored under index n - 1.
                if(pt1.Closed) {
                    double a1;
                    double b1;
                    double c1;

                    double s1;
                    double s2;
                    double s3;
                    double s4;
                    int n = vect.Count;

                    a1 = vect[0].X - vect[n - 1].X;
                    b1 = vect[0].Y - vect[n - 1].Y;
                    s1 = vect[n - 1].X - pe.Center.X;
                    s2 = vect[n - 1].Y - pe.Center.Y;

                    s3 = radiusY * radiusY * a1 * a1 + radiusX * radiusX * b1 * b1;
                    s4 = radiusY * radiusY * 2 * a1 * s1 + radiusX * radiusX * 2 * b1 * s2;
                    c1 = radiusY * radiusY * s1 * s1 + radiusX * radiusX * s2 * s2 - radiusX * radiusX * radiusY * radiusY;

                    var forSolve = new[] { (float)s3, (float)s4, (float)c1 };

                    if(s3 != 0 || s4 != 0) {
                        var iSolve = MathUtil.FindRoot(forSolve);

                        for(var k = 0; k < iSolve.Length; k++) {
                            if(iSolve[k].ImaginaryNumber != 0) {
                                continue;
                            }

                            var tBo = (float)iSolve[k].RealNumber;

                            if(tBo < -Tolerance || tBo > 1 + Tolerance) {
                                continue;
                            }
                            var xt = (tBo * a1 + s1) / radiusX;
                            var t = (float)Math.Atan2((tBo * b1 + s2) / radiusY, xt);
                            if(!MathUtil.AngleOnOrInsideRange(t, (float)pe.StartAngle, (float)pe.SweepAngle, Tolerance)) {
                                continue;
                            }
                            tBo = SnapToBounds(tBo);
                            AddInterpolationValue(iInterpolationValues, tBo, n - 1, vect);

                        }
                    }
                }
            }
        }




        /// <summary>
        ///     Finds the intersections of the polyline with the parts of a path
        /// </summary>
        /// <param name="polyline">The polyline.</param>
        /// <param name="pTrim">The index of the polyline being trimmed.</param>
        /// <param name="pShape">The path.</param>
        /// <param name="iInterpolationValues">The i interpolation values.</param>
        private static void FindIntersections(IxtadorPolyline polyline, int pTrim, IxtadorPath pShape, List<SegmentInterpolationValue> iInterpolationValues) {
            // Walks the path's sub-shapes by index and sends each one to the overload for its
            // type, so a path cuts the polyline as its pieces would one by one.
            var subPaths = pShape.Subpaths;
            // The loop runs to rang inclusive. A closed path visits indices 0 to Count, one more
            // than its subpath count, and an open path visits 0 to Count - 1; FindSubShapeOfPath
            // turns each index into a shape.
            var rang = pShape.Closed ? subPaths.Count : subPaths.Count - 1;
            for(var subPathItr = 0; subPathItr <= rang; ++subPathItr) {
                var pathItr = PathUtil.FindSubShapeOfPath(pShape, subPathItr);

                switch(pathItr.ShapeType) {

                    case IxtadorShapeType.EllipticalArc:
                        var ellipticalArc = (IxtadorEllipticalArc)pathItr;
                        // Zero-sweep arcs and zero-length lines have no extent to cross and are
                        // dropped. Sub-shapes of other types fall through the switch without
                        // effect.
                        if(ellipticalArc.SweepAngle == 0) {
                            continue;
                        }
                        FindIntersections(polyline, ellipticalArc, iInterpolationValues);
                        continue;

                    case IxtadorShapeType.Line:
                        var iLine = (IxtadorLine)pathItr;
                        if(iLine.StartPoint.Equals(iLine.EndPoint)) {
                            continue;
                        }
                        FindIntersections(polyline, iLine, iInterpolationValues);
                        continue;

                    case IxtadorShapeType.Polyline:
                        var polyLine = (IxtadorPolyline)pathItr;
                        // pTrim is passed on, so the self-test skips of the polyline overload
                        // apply here too.
                        FindIntersections(polyline, pTrim, polyLine, iInterpolationValues);
                        continue;

                    case IxtadorShapeType.BezierPath:
                        var bezier = (IxtadorBezierPath)pathItr;
                        FindIntersections(polyline, bezier, iInterpolationValues);
                        break;
                }
            }
        }




        /// <summary>
        ///     Snaps values close to 0 or 1 onto these bounds
        /// </summary>
        private static float SnapToBounds(float value) {
            // Uses FloatEq with Tolerance: 0.9999995 becomes exactly 1 and 3e-7 becomes exactly 0,
            // and other values pass unchanged. Exact 0 and 1 let AddInterpolationValue recognise
            // crossings at vertices with == tests.
            if(MathUtil.FloatEq(value, 0, Tolerance)) {
                value = 0;
            }
            else if(MathUtil.FloatEq(value, 1, Tolerance)) {
                value = 1;
            }
            return value;
        }




        /// <summary>
        ///     Adds an interpolation value unless the segment end is already present
        /// </summary>
        /// <param name="iInterpolationValues">The interpolation values.</param>
        /// <param name="interpolationValue">The interpolation value.</param>
        /// <param name="i">The segment index.</param>
        /// <param name="v3Array">The polyline points.</param>
        private static void AddInterpolationValue(List<SegmentInterpolationValue> iInterpolationValues, float interpolationValue,
                 int i, List<IxtadorPoint> v3Array) {


            // cSecondSt counts the stops already on segment i at parameter 0 (its start vertex),
            // and cFirstSt those at 1 (its end vertex). bFirstSt and bSecondSt say whether one
            // more stop of each kind may be added.
            bool bFirstSt = false;
            bool bSecondSt = false;
            int cFirstSt = 0;
            int cSecondSt = 0;
            var sValue = new SegmentInterpolationValue();

            for(var j = 0; j < iInterpolationValues.Count; j++) {
                if(i == iInterpolationValues[j].Index) {
                    if(iInterpolationValues[j].InterpolationValue == 0) {
                        cSecondSt++;
                    }

                    if(iInterpolationValues[j].InterpolationValue == 1) {
                        cFirstSt++;
                    }
                }
            }

            // Segment 0 already holds the start stop (0, 0) from Trim, so it may take one more
            // stop at 0; other segments take only a first one. For example, a crossing at vertex 0
            // is stored once, and a further crossing there is dropped.
            if(cSecondSt < 2 && i == 0) {
                bFirstSt = true;
            }
            else if(cSecondSt < 1) {
                bFirstSt = true;
            }
            // In the same way, segment Count - 2 may take a second stop at 1; the end stop of an
            // open polyline, (Count - 2, 1), already sits there. Other segments take only a first
            // one.
            if(cFirstSt < 2 && i == v3Array.Count - 2) {
                bSecondSt = true;
            }
            else if(cFirstSt < 1) {
                bSecondSt = true;
            }
            // Values strictly between 0 and 1 are stored even when equal to an existing stop.
            // Values outside [0, 1] are not stored.
            if(interpolationValue == 0) {
                if(bFirstSt) {
                    sValue.InterpolationValue = interpolationValue;
                    sValue.Index = i;
                    iInterpolationValues.Add(sValue);

                }
            } else if(interpolationValue == 1) {
                if(bSecondSt) {
                    sValue.InterpolationValue = interpolationValue;
                    sValue.Index = i;
                    iInterpolationValues.Add(sValue);
                }
            } else if(interpolationValue > 0 && interpolationValue < 1) {
                sValue.InterpolationValue = interpolationValue;
                sValue.Index = i;
                iInterpolationValues.Add(sValue);
            }
        }




        /// <summary>
        ///     Splits the polyline at the intersections around the given value
        /// </summary>
        /// <param name="polyline">The polyline.</param>
        /// <param name="iInterpolationValues">The i interpolation values.</param>
        /// <param name="interpolationValue">The picked value.</param>
        /// <param name="division">The division.</param>
        /// <param name="division2">The division2.</param>
        /// <returns>Whether the polyline was split</returns>
        private static bool TrySplit(IxtadorPolyline polyline, List<SegmentInterpolationValue> iInterpolationValues,
            SegmentInterpolationValue interpolationValue, out IxtadorPolyline division, out IxtadorPolyline division2) {


            // With only the two stops from Trim there is no crossing to cut at. Fewer than three
            // stops returns false, with both divisions null.
            bool result = false;
            if(iInterpolationValues.Count >= 3) {
                // Closed polylines need the wrap-around cases of SplitClosed; open ones need the
                // end cases of SplitOpen.
                if(polyline.Closed == false) {
                    SplitOpen(polyline, iInterpolationValues, interpolationValue, out result, out division, out division2);

                }
                else {
                    SplitClosed(polyline, iInterpolationValues, interpolationValue, out result, out division, out division2);
                }
            } else {

                division = null;
                division2 = null;
            }

            return result;
        }




        /// <summary>
        ///     Splits a closed polyline at the intersections around the given value
        /// </summary>
        /// <param name="iPolyline">The polyline.</param>
        /// <param name="iInterpolationValues">The i interpolation values.</param>
        /// <param name="interpolationValue">The value.</param>
        /// <param name="confir">if set to <c>true</c> [confir].</param>
        /// <param name="division">The division.</param>
        /// <param name="division2">The division2.</param>
        private static void SplitClosed(IxtadorPolyline iPolyline, List<SegmentInterpolationValue> iInterpolationValues,
            SegmentInterpolationValue interpolationValue, out bool confir, out IxtadorPolyline division,
            out IxtadorPolyline division2) {


            // The sorted list starts with (0, 0) at vertex 0 and ends with (Count - 1, 1), the end
            // of the closing segment, which is vertex 0 again. The real crossings lie between
            // these two stops.
            var vect = iPolyline.Points;
            confir = false;


            // BinarySearch compares with SegmentInterpolationValue.CompareTo on the sorted list. A
            // non-negative result means the pick coincides with a stored stop; then nothing is
            // cut, the divisions are null and confir is false.
            var position = iInterpolationValues.BinarySearch(interpolationValue);

            if(position < 0) {
                var list = new List<IxtadorPoint>();

                // ~position is where the pick would be inserted, so list[position - 1] < pick <
                // list[position]. It is clamped to 1..Count-1 so that the neighbours used below
                // exist.
                position = ~position;
                if(position == 0) {
                    position = 1;
                } else if(position == iInterpolationValues.Count) {
                    position = iInterpolationValues.Count - 1;
                }
                int end;
                int iBegin;

                int j;
                int k;
                int m;

                // The pick lies between the last crossing and the end stop, so the removed stretch
                // wraps through vertex 0. The kept open polyline runs from the first crossing,
                // list[1], forward to the last crossing, list[position - 1].
                if(position == iInterpolationValues.Count - 1) {

                    var seg = iInterpolationValues[1];
                    iBegin = seg.Index;
                    seg = iInterpolationValues[position - 1];
                    j = seg.Index;

                    division = (IxtadorPolyline)iPolyline.Clone();

                    // end and k are the vertex after each crossing's segment, wrapping to 0 when
                    // that segment is the closing one.
                    if(iBegin == vect.Count - 1) {
                        end = 0;
                    }
                    else {
                        end = iBegin + 1;
                    }

                    if(j == vect.Count - 1) {
                        k = 0;
                    }

                    else {
                        k = j + 1;
                    }



                    var seg2 = iInterpolationValues[1];
                    list.Add(Interpolate(seg2.InterpolationValue, vect[iBegin], vect[end]));

                    // Vertices strictly between the two crossings, in polyline order.
                    for(m = iBegin + 1; m < j + 1; m++) {
                        list.Add(vect[m]);
                    }

                    var seg3 = iInterpolationValues[position - 1];
                    list.Add(Interpolate(seg3.InterpolationValue, vect[j], vect[k]));

                    // The clone keeps the shape's other properties and gets the new points. It is
                    // made open with a polyline manipulator, because the kept piece no longer
                    // forms a loop.
                    division.Points = list;
                    division.Closed = false;
                    division.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Polyline);
                    confir = true;
                    division2 = null;

                    return;
                }


                int n;
                int q;
                int r;
                int s;
                int t;

                // The pick lies between the start stop and the first crossing. The removed stretch
                // again wraps through vertex 0, so the kept piece is the same one, from list[1] to
                // the last crossing, list[Count - 2].
                if(position == 1) {
                    var seg = iInterpolationValues[position];
                    n = seg.Index;
                    var seg2 = iInterpolationValues[iInterpolationValues.Count - 2];
                    q = seg2.Index;
                    // s and r wrap to vertex 0 when a crossing lies on the closing segment.
                    if(n == vect.Count - 1) {
                        s = 0;
                    } else {
                        s = n + 1;
                    }

                    if(q == vect.Count - 1) {
                        r = 0;
                    }

                    else {
                        r = q + 1;
                    }
                    division = (IxtadorPolyline)iPolyline.Clone();
                    var at = iInterpolationValues[position];
                    list.Add(Interpolate(at.InterpolationValue, vect[n], vect[s]));
                    for(t = n + 1; t < q + 1; t++) {
                        list.Add(vect[t]);
                    }
                    list.Add(Interpolate(iInterpolationValues[iInterpolationValues.Count - 2].InterpolationValue, vect[q], vect[r]));
                    division.Points = list;
                    division.Closed = false;
                    division.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Polyline);
                    confir = true;
                    division2 = null;

                } else {
                    int u;
                    int v;
                    int w;
                    int x;
                    int y;
                    int z;
                    var seg = iInterpolationValues[position - 1];
                    // The pick lies between two real crossings. The stretch between them is
                    // removed, and the kept piece starts at the later crossing, runs to the last
                    // vertex, wraps through vertices 0..u and ends at the earlier crossing.
                    // Example: a square v0..v3 with stops (0,0), (1,0.5), (3,0.5), (3,1) and pick
                    // (2,0.3) gives position 2, u = 1, v = 3 and w = 0. The result is the midpoint
                    // of v3-v0, v0, v1, the midpoint of v1-v2, so the stretch through v2 and v3 is
                    // gone.
                    if(interpolationValue.CompareTo(seg) > 0) {
                        var seg2 = iInterpolationValues[position];
                        if(interpolationValue.CompareTo(seg2) < 0) {
                            division = (IxtadorPolyline)iPolyline.Clone();
                            var seg3 = iInterpolationValues[position - 1];
                            u = seg3.Index;
                            var seg4 = iInterpolationValues[position];
                            v = seg4.Index;
                            if(u == vect.Count - 1) {
                                x = 0;
                            } else {
                                x = u + 1;
                            }

                            if(v == vect.Count - 1) {
                                w = 0;
                            }

                            else {
                                w = v + 1;
                            }

                            var at = iInterpolationValues[position];
                            
                            // Start point: the crossing after the pick, on segment v.
                            list.Add(Interpolate(at.InterpolationValue, vect[v], vect[w]));

                            for(y = v + 1; y < vect.Count; y++) {
                                list.Add(vect[y]);
                            }

                            // Wraps around: vertices 0 up to and including u, the segment holding
                            // the crossing before the pick.
                            for(z = 0; z <= u; z++) {
                                list.Add(vect[z]);
                            }
                            seg = iInterpolationValues[position - 1];
                            list.Add(Interpolate(seg.InterpolationValue, vect[u], vect[x]));

                            division.Points = list;
                            division.Closed = false;
                            division.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Polyline);
                            confir = true;
                            division2 = null;

                            return;
                        }
                    }

                    var seg5 = iInterpolationValues[position - 1];
                    iBegin = seg5.Index;
                    var seg6 = iInterpolationValues[position];
                    var iEnd = seg6.Index;

                    int e1;
                    int e2;
                    if(iBegin == vect.Count - 1) {
                        e2 = 0;
                    }
                    else {
                        e2 = iBegin + 1;
                    }
                    if(iEnd == vect.Count - 1) {
                        e1 = 0;
                    }

                    else {
                        e1 = iEnd + 1;
                    }

                    division = (IxtadorPolyline)iPolyline.Clone();
                    var first = iInterpolationValues[position - 1];
                    list.Add(Interpolate(first.InterpolationValue, vect[iBegin], vect[iBegin + 1]));
                    for(int e = e2; e < iEnd; e++) {
                        list.Add(vect[e]);
                    }

                    seg6 = iInterpolationValues[position];
                    list.Add(Interpolate(seg6.InterpolationValue, vect[iEnd], vect[e1]));
                    division.Points = list;
                    division.Closed = false;
                    division.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Polyline);
                    confir = true;
                    division2 = null;

                }
                return;
            }

            division = null;
            division2 = null;
        }




        /// <summary>
        ///     Splits an open polyline at the intersections around the given value
        /// </summary>
        /// <param name="iPolyline">The polyline.</param>
        /// <param name="iInterpolationValues">The i interpolation values.</param>
        /// <param name="interpolationValue">The value.</param>
        /// <param name="confir">if set to <c>true</c> [confir].</param>
        /// <param name="division">The division.</param>
        /// <param name="division2">The division2.</param>
        private static void SplitOpen(IxtadorPolyline iPolyline, List<SegmentInterpolationValue> iInterpolationValues,
            SegmentInterpolationValue interpolationValue, out bool confir, out IxtadorPolyline division,
            out IxtadorPolyline division2) {


            // For an open polyline the sorted list runs from (0, 0), the first vertex, to (Count -
            // 2, 1), the last vertex, with the crossings between them. isOpen stays true until one
            // of the cases below has produced a result, and later cases test it, so the first case
            // that matches decides.
            var vect = iPolyline.Points;
            var list = new List<IxtadorPoint>();
            var list2 = new List<IxtadorPoint>();
            confir = false;

            bool isOpen = true;


            var seg = iInterpolationValues[0];

            // Compares parameters only. list[1] also having value 0 means the first crossing sits
            // on the start vertex of its segment, for example a crossing exactly at the polyline's
            // start.
            if(seg.InterpolationValue == iInterpolationValues[1].InterpolationValue) {
                float fst = iInterpolationValues[iInterpolationValues.Count - 1].InterpolationValue;
                var seg2 = iInterpolationValues[iInterpolationValues.Count - 2];
                var fd = seg2.InterpolationValue;
                // With three stops, or with four stops where list[2] is also at parameter 1, the
                // crossings sit on vertices and nothing is left to keep. Success is reported with
                // both divisions null.
                if(iInterpolationValues.Count == 4 && fst == fd) {
                    confir = true;
                    isOpen = false;
                    division = null;
                    division2 = null;
                }
                else if(iInterpolationValues.Count == 3) {
                    confir = true;
                    isOpen = false;
                    division = null;
                    division2 = null;
                }
                else if(interpolationValue.InterpolationValue >= 0 && interpolationValue.CompareTo(iInterpolationValues[2]) < 0) {
                    division = (IxtadorPolyline)iPolyline.Clone();
                    int n = iInterpolationValues[2].Index;
                    list.Add(Interpolate(iInterpolationValues[2].InterpolationValue, vect[n], vect[n + 1]));
                    for(int i = n + 1; i < vect.Count; i++) {
                        list.Add(vect[i]);
                    }
                    division.Points = list;
                    division.Closed = false;
                    division.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Polyline);
                    division2 = null;
                    confir = true;
                    isOpen = false;
                }
                else {
                    division = null;
                    division2 = null;
                }
            }
            else {
                division = null;
                division2 = null;
            }

            var ch = iInterpolationValues[iInterpolationValues.Count - 1];
            var lastValue = ch.InterpolationValue;
            var beforeLast = iInterpolationValues[iInterpolationValues.Count - 2];
            // Mirror case at the end: list[Count - 2] is also at parameter 1, so the last crossing
            // sits on a segment's end vertex.
            if(lastValue == beforeLast.InterpolationValue && isOpen) {
                if(iInterpolationValues.Count == 3) {
                    confir = true;
                    isOpen = false;
                    division = null;
                    division2 = null;
                } else if(interpolationValue.InterpolationValue <= 1
                    && interpolationValue.CompareTo(iInterpolationValues[iInterpolationValues.Count - 3]) > 0) {
                    division = (IxtadorPolyline)iPolyline.Clone();
                    int n = iInterpolationValues[iInterpolationValues.Count - 3].Index;
                    for(int i = 0; i <= n; i++) {
                        list.Add(vect[i]);
                    }
                    ch = iInterpolationValues[iInterpolationValues.Count - 3];
                    list.Add(Interpolate(ch.InterpolationValue, vect[n], vect[n + 1]));
                    division.Points = list;
                    division.Closed = false;
                    division.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Polyline);
                    division2 = null;
                    confir = true;
                    isOpen = false;
                } else {
                    division = null;
                    division2 = null;
                }
            }
            // The pick lies before the first real crossing. The start stretch
            // is dropped.
            if((interpolationValue.CompareTo(iInterpolationValues[0]) >= 0 && interpolationValue.CompareTo(iInterpolationValues[1]) < 0) && isOpen) {
                // Kept piece: the first crossing, then every vertex after its segment up to the
                // end.
                division = (IxtadorPolyline)iPolyline.Clone();
                int n = iInterpolationValues[1].Index;
                list.Add(Interpolate(iInterpolationValues[1].InterpolationValue, vect[n], vect[n + 1]));
                for(int i = n + 1; i < vect.Count; i++) {
                    list.Add(vect[i]);
                }
                division.Points = list;
                division.Closed = false;
                division.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Polyline);
                division2 = null;
                confir = true;
                isOpen = false;
            }
            // The pick lies after the last real crossing. The end stretch is
            // dropped.
            if(interpolationValue.CompareTo(iInterpolationValues[iInterpolationValues.Count - 1]) <= 0) {
                if(interpolationValue.CompareTo(iInterpolationValues[iInterpolationValues.Count - 2]) > 0 && isOpen) {
                    // Kept piece: vertices 0..n, then the last crossing on segment n.
                    division = (IxtadorPolyline)iPolyline.Clone();
                    var n = iInterpolationValues[iInterpolationValues.Count - 2].Index;
                    for(int i = 0; i <= n; i++) {
                        list.Add(vect[i]);
                    }
                    seg = iInterpolationValues[iInterpolationValues.Count - 2];
                    list.Add(Interpolate(seg.InterpolationValue, vect[n], vect[n + 1]));
                    division.Points = list;
                    division.Closed = false;
                    division.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Polyline);
                    division2 = null;
                    confir = true;
                    isOpen = false;
                }
            }
            // No end case matched. With three stops, the single crossing list[1] splits the
            // polyline and the side holding the pick is dropped: insertion index 1 keeps from the
            // crossing to the end, and 2 keeps from the start to the crossing.
            if(isOpen) {
                if(iInterpolationValues.Count == 3) {
                    var position = iInterpolationValues.BinarySearch(interpolationValue);
                    if(position < 0) {
                        position = ~position;

                        if(position == 1) {
                            division = (IxtadorPolyline)iPolyline.Clone();
                            var n = iInterpolationValues[position].Index;
                            list.Add(Interpolate(iInterpolationValues[position].InterpolationValue, vect[n], vect[n + 1]));
                            for(int i = n + 1; i < vect.Count; i++) {
                                list.Add(vect[i]);
                            }
                            division.Points = list;
                            division.Closed = false;
                            division.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Polyline);

                        } else if(position == 2) {
                            division = (IxtadorPolyline)iPolyline.Clone();
                            var n = iInterpolationValues[position - 1].Index;
                            for(int i = 0; i <= n; i++) {
                                list.Add(vect[i]);
                            }
                            list.Add(Interpolate(iInterpolationValues[position - 1].InterpolationValue, vect[n], vect[n + 1]));
                            division.Points = list;
                            division.Closed = false;
                            division.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Polyline);
                        }
                        division2 = null;
                        confir = true;
                        isOpen = false;
                        return;
                    }
                } else if(interpolationValue.CompareTo(iInterpolationValues[0]) > 0) {
                    if(interpolationValue.CompareTo(iInterpolationValues[iInterpolationValues.Count - 1]) < 0) {
                        var position = iInterpolationValues.BinarySearch(interpolationValue);
                        if(position < 0) {
                            position = ~position;
                            division = (IxtadorPolyline)iPolyline.Clone();
                            var n = iInterpolationValues[position - 1].Index;
                            for(int i = 0; i <= n; i++) {
                                list.Add(vect[i]);
                            }
                            list.Add(Interpolate(iInterpolationValues[position - 1].InterpolationValue, vect[n], vect[n + 1]));
                            division.Points = list;
                            division.Closed = false;
                            division.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Polyline);


                            // Second piece: from the crossing after the pick to the polyline's
                            // end.
                            division2 = (IxtadorPolyline)iPolyline.Clone();
                            n = iInterpolationValues[position].Index;
                            list2.Add(Interpolate(iInterpolationValues[position].InterpolationValue, vect[n], vect[n + 1]));
                            for(int i = n + 1; i < vect.Count; i++) {
                                list2.Add(vect[i]);
                            }
                            division2.Points = list2;
                            division2.Closed = false;
                            division2.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Polyline);
                            confir = true;
                            isOpen = false;
                        }
                    }
                }
            }
        }




        /// <summary>
        ///     Finds the intersections of the polyline with a bezier path
        /// </summary>
        /// <param name="polyline">The polyline.</param>
        /// <param name="pShape">The bezier path.</param>
        /// <param name="iInterpolationValues">The i interpolation values.</param>
        private static void FindIntersections(IxtadorPolyline polyline, IxtadorBezierPath pShape, List<SegmentInterpolationValue> iInterpolationValues) {
            // A Bezier path needs at least four control points to hold one cubic piece. Each
            // non-degenerate polyline segment is passed on with its index, including the closing
            // segment of a closed polyline.
            var vect = polyline.Points;
            var bezierPoints = pShape.Points;
            if(vect.Count > 1 && bezierPoints.Count > 3) {
                for(var i = 1; i < vect.Count; i++) {
                    if(!vect[i].Equals(vect[i - 1])) {
                        FindIntersections(vect[i - 1], vect[i], pShape, i - 1, vect, iInterpolationValues);
                    }
                }

                if(polyline.Closed) {
                    int n = vect.Count;
                    if(!vect[0].Equals(vect[n - 1])) {
                        FindIntersections(vect[n - 1], vect[0], pShape, n - 1, vect, iInterpolationValues);
                    }
                }
            }
        }




        /// <summary>
        ///     Finds the intersections of a polyline segment with a bezier path
        /// </summary>
        /// <param name="p0">The segment start.</param>
        /// <param name="p1">The segment end.</param>
        /// <param name="p">The bezier path.</param>
        /// <param name="i">The segment index.</param>
        /// <param name="v3Array">The polyline points.</param>
        /// <param name="iInterpolationValues">The i interpolation values.</param>
        private static void FindIntersections(IxtadorPoint p0, IxtadorPoint p1, IxtadorBezierPath p, int i, List<IxtadorPoint> v3Array, List<SegmentInterpolationValue> iInterpolationValues) {
            var vect = p.Points;
            if(vect.Count > 3) {
                // Cubic pieces share end points: control points c..c+3 for c = 0, 3, 6, and so on.
                // Seven points give the pieces 0-3 and 3-6.
                for(var c = 0; c < vect.Count - 3; c += 3) {
                    FindIntersections(p0, p1, vect[c], vect[c + 1], vect[c + 2], vect[c + 3], i, v3Array, iInterpolationValues);
                }
            }
        }



        /// <summary>
        ///     Finds the intersections of a polyline segment with a cubic bezier curve
        /// </summary>
        /// <param name="start">The segment start.</param>
        /// <param name="end">The segment end.</param>
        /// <param name="b0">The first bezier point.</param>
        /// <param name="b1">The second bezier point.</param>
        /// <param name="b2">The third bezier point.</param>
        /// <param name="b3">The fourth bezier point.</param>
        /// <param name="t">The segment index.</param>
        /// <param name="v3Array">The polyline points.</param>
        /// <param name="iInterpolationValues">The i interpolation values.</param>
        private static void FindIntersections(IxtadorPoint start, IxtadorPoint end, IxtadorPoint b0, IxtadorPoint b1, IxtadorPoint b2,
            IxtadorPoint b3, int t, List<IxtadorPoint> v3Array, List<SegmentInterpolationValue> iInterpolationValues) {

            // (s1, n1) is the segment start and (dx, d1) its direction.
            float s1 = start.X;
            float n1 = start.Y;
            float z1 = end.X;

            float d1 = end.Y - n1;
            float dx = z1 - s1;

            var vr = new List<float>();
            // FindBezierLineIntersection fills vr with curve parameters v. Only those within [0,
            // 1] lie on this cubic piece.
            BezierUtil.FindBezierLineIntersection(start, end, b0, b1, b2, b3, vr);
            for(int i = 0; i < vr.Count; i++) {
                float v = vr[i];

                if(v < -Tolerance || v > 1 + Tolerance) {
                    continue;
                }

                // The crossing point is the cubic evaluated at v in Bernstein form. Its parameter
                // b on the segment comes from x, or from y when the segment is vertical. Example:
                // v = 0.5 weights the control points 0.125, 0.375, 0.375 and 0.125, and an x of 4
                // on the segment (0,0)-(10,0) gives b = 0.4. When both dx and d1 are zero, b stays
                // 0.
                float b = 0f;
                if(dx != 0) {
                    b = ((1 - v) * (1 - v) * (1 - v) * b0.X + 3 * v * (1 - v) * (1 - v) * b1.X
                        + 3 * v * v * (1 - v) * b2.X + v * v * v * b3.X - s1) / dx;
                } else if(d1 != 0) {
                    b = ((1 - v) * (1 - v) * (1 - v) * b0.Y + 3 * v * (1 - v) * (1 - v) * b1.Y
                        + 3 * v * v * (1 - v) * b2.Y + v * v * v * b3.Y - n1) / d1;
                }

                // A b outside [0, 1] means the curve meets the line through the segment beyond the
                // segment's ends.
                if(!(b >= -Tolerance && b <= 1 + Tolerance)) {
                    continue;
                }
                b = SnapToBounds(b);
                AddInterpolationValue(iInterpolationValues, b, t, v3Array);
            }
        }



        /// <summary>
        ///     Removes the part of the polyline between the intersections around the given location
        /// </summary>
        /// <param name="polyline">The polyline.</param>
        /// <param name="iShapes">The i shapes.</param>
        /// <param name="location">The picked location.</param>
        /// <param name="confir">if set to <c>true</c> [confir].</param>
        /// <param name="division">The division.</param>
        /// <param name="division2">The division2.</param>
        public static void Trim(IxtadorPolyline polyline, List<IxtadorShape> iShapes, IxtadorPoint location, out bool confir,
            out IxtadorShape division, out IxtadorShape division2) {


            // Outputs default to "no cut"; confir stays false unless TrySplit succeeds. With fewer
            // than two points, nothing else happens.
            confir = false;
            division = null;
            division2 = null;

            // All work happens on a clone, so the passed polyline is not modified, and the
            // resulting pieces are built from the clone.
            var trimmed = (IxtadorPolyline)polyline.Clone();

            var vect = trimmed.Points;


            // Removes repeated points: each point equal to its direct predecessor, and, on a
            // closed polyline only, a last point equal to the first, since the closing segment
            // already joins them. j-- rechecks the point that moves into slot j, so a run like A,
            // A, A shrinks to one A.
            for(var i = 0; i < trimmed.Points.Count; i++) {
                for(var j = i + 1; j < trimmed.Points.Count; j++) {
                    if(!vect[j].Equals(vect[i])) {
                        continue;
                    }
                    if(i == 0 && j == trimmed.Points.Count - 1) { // closing point only on closed polylines
                        if(!trimmed.Closed) {
                            continue;
                        }
                    } else if(j != i + 1) {
                        continue;
                    }

                    trimmed.Points.RemoveAt(j);
                    j--;
                }
            }

            // Seeds the stop list with the start (0, 0) and an end stop at parameter 1 on the last
            // segment. These bound the crossings so that the split methods find neighbours around
            // the pick. Add stores a copy of the struct, so changing confirm afterwards builds the
            // second stop without touching the first.
            var confirm = new SegmentInterpolationValue();
            var iInterpolationValues = new List<SegmentInterpolationValue>();


            confirm.InterpolationValue = 0;
            confirm.Index = 0;
            iInterpolationValues.Add(confirm);
            confirm.InterpolationValue = 1;


            // On a closed polyline the last segment is the closing one, index Count - 1; on an
            // open one it is Count - 2.
            if(trimmed.Closed) {
                confirm.Index = vect.Count - 1;
            }
            else {
                confirm.Index = vect.Count - 2;
            }
            iInterpolationValues.Add(confirm);


            // Each cutting shape adds its crossings through the overload for its type, and shapes
            // of other types are ignored. polyline.Id lets the polyline and path overloads
            // recognise the trimmed polyline itself in the list.
            for(int i = 0; i < iShapes.Count; i++) {
                IxtadorEllipticalArc ell;
                IxtadorLine line;
                IxtadorPolyline pInput;
                IxtadorBezierPath ban;

                switch(iShapes[i].ShapeType) {
                    case IxtadorShapeType.EllipticalArc:
                        ell = (IxtadorEllipticalArc)iShapes[i];
                        if(ell.SweepAngle == 0) {
                            continue;
                        }
                        FindIntersections(trimmed, ell, iInterpolationValues);
                        continue;

                    case IxtadorShapeType.Line:
                        line = (IxtadorLine)iShapes[i];
                        if(line.StartPoint.Equals(line.EndPoint)) {
                            continue;
                        }
                        FindIntersections(trimmed, line, iInterpolationValues);
                        continue;

                    case IxtadorShapeType.Polyline:
                        pInput = (IxtadorPolyline)iShapes[i];
                        FindIntersections(trimmed, polyline.Id, pInput, iInterpolationValues);
                        continue;

                    case IxtadorShapeType.BezierPath:
                        ban = (IxtadorBezierPath)iShapes[i];
                        FindIntersections(trimmed, ban, iInterpolationValues);
                        continue;

                    case IxtadorShapeType.Path:
                        var path = (IxtadorPath)iShapes[i];
                        FindIntersections(trimmed, polyline.Id, path, iInterpolationValues);
                        break;
                }
            }

            // Sorting by (segment index, parameter) puts the stops in order along the polyline.
            // The BinarySearch and neighbour logic of the split methods depend on this order.
            iInterpolationValues.Sort();
            var segmentLine = new IxtadorLine();

            // The pick becomes a stop as well: the segment nearest to location, plus location's
            // parameter along that segment.
            if(vect.Count > 1) {
                segmentLine.StartPoint = vect[0];
                segmentLine.EndPoint = vect[1];
                var dd = segmentLine.ShortestDistanceFromPoint(location);
                int locat = 0;
                float st1;

                for(var i = 2; i < vect.Count; i++) {
                    segmentLine.StartPoint = vect[i - 1];
                    segmentLine.EndPoint = vect[i];
                    var distance = segmentLine.ShortestDistanceFromPoint(location);
                    // Only a strictly smaller distance replaces the current one, so on a tie the
                    // earlier segment is kept.
                    if(distance < dd) {
                        dd = distance;
                        locat = i - 1;
                    }
                }


                // A closed polyline may also pick its closing segment, whose end wraps to vertex
                // 0.
                if(trimmed.Closed) {
                    segmentLine.StartPoint = vect[vect.Count - 1];
                    segmentLine.EndPoint = vect[0];
                    var distance = segmentLine.ShortestDistanceFromPoint(location);
                    if(distance < dd) {
                        dd = distance;
                        locat = vect.Count - 1;
                    }

                    int locat1;

                    if(locat == vect.Count - 1) {
                        locat1 = 0;
                    }
                    else {
                        locat1 = locat + 1;
                    }
                    st1 = (float)location.GetParameter(vect[locat], vect[locat1]);
                }
                else {
                    st1 = (float)location.GetParameter(vect[locat], vect[locat + 1]);
                }

                var s1 = new SegmentInterpolationValue();
                s1.InterpolationValue = st1;
                s1.Index = locat;
                IxtadorPolyline first;
                IxtadorPolyline second;
                // confir reports whether a cut was made. first and second are the kept pieces, and
                // either may be null even when confir is true.
                confir = TrySplit(trimmed, iInterpolationValues, s1, out first, out second);
                division = first;
                division2 = second;
            }
        }




        /// <summary>
        ///     Interpolation value on a polyline segment
        /// </summary>
        private struct SegmentInterpolationValue : IComparable<SegmentInterpolationValue>
        {
            /// <summary>
            ///     The segment index
            /// </summary>
            public int Index;

            /// <summary>
            ///     The interpolation value on the segment
            /// </summary>
            public float InterpolationValue;

            /// <summary>
            ///     Compares by segment index, then by interpolation value
            /// </summary>
            /// <param name="other">The other value.</param>
            /// <returns>The comparison result</returns>
            public int CompareTo(SegmentInterpolationValue other) {
                // Orders stops along the polyline by segment index first, then parameter, for
                // example (0, 0.5) < (1, 0.2) < (1, 0.7). List.Sort and BinarySearch in the
                // enclosing class rely on this order.
                int result;
                if(other.Index == Index) {
                    if(InterpolationValue == other.InterpolationValue) {
                        result = 0;
                    } else if(InterpolationValue < other.InterpolationValue) {
                        result = -1;
                    } else {
                        result = 1;
                    }
                } else if(Index < other.Index) {
                    result = -1;
                } else {
                    result = 1;
                }
                return result;
            }

            /// <summary>
            ///     Returns a string that represents this value
            /// </summary>
            /// <returns>The string</returns>
            public override string ToString() {
                // Index text followed by the parameter text, both in invariant culture so the
                // result does not depend on the current locale.
                return string.Concat(Index.ToString(CultureInfo.InvariantCulture), "",
                    InterpolationValue.ToString("", CultureInfo.InvariantCulture));
            }
        }
        #endregion
    }
}
