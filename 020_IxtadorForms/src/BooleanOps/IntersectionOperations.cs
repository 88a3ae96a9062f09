/*
 * Cuts shapes along a narrow band around the segment p1–p2 and rejoins the outer parts of a line
 * with the parts of a second shape across that band. The public IntersectCollectionWithLine that
 * takes p1, p2 and offset skips a shape paired with itself. It then hands off to
 * IntersectLineWithOtherShape, which builds the two band edges, finds where line A crosses each
 * one, asks the PolylineOperations, EllipseOperations, BezierOperations or PathOperations test
 * where shape B crosses them, and dispatches on B's ShapeType. Each builder orders A's endpoints
 * by comparing A's two crossing parameters. It then emits polylines or paths that run from an end
 * of A to a crossing on one edge, onto B, and out again, appending them to the caller's
 * resultShapes list. No state is kept between calls, and a false result means nothing was
 * appended.
 */
using System;
using System.Collections.Generic;
using Ixtador.Framework;
using Ixtador.Framework.DataStructures;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Util;

namespace Ixtador.Forms.BooleanOps
{
    /// <summary>
    /// Holds no fields. Each method works only on its arguments and reports through its return
    /// value and through the resultShapes list it appends to.
    /// </summary>
    internal static class IntersectionOperations
    {
        /// <summary>
        /// Intersects line with another shape
        /// </summary>
        private static bool IntersectLineWithOtherShape(IxtadorLine ixtadorLineA, IxtadorShape ixtadorShapeB, IxtadorPoint p1, IxtadorPoint p2, float offset, List<IxtadorShape> resultShapes)
        {
            // Stays false unless a builder is reached. The method returns false when line A misses
            // either band edge, when shape B misses them, or when B's ShapeType is none of the
            // five handled cases; in all of these, resultShapes is not touched.
            bool bRqt = false;
            // The two edges of the band, one built from p1–p2 with +offset and one with -offset.
            // Each crossing parameter found against equation is later paired with lineParamA, and
            // each one found against equationn with lineParamB, so the builders can connect
            // crossings that lie on the same edge.
            LineEquation equation = BasicGeometry.GetLineEquation(p1, p2, offset);
            LineEquation equationn = BasicGeometry.GetLineEquation(p1, p2, -offset);

            float lineParamA;
            float lineParamB;
            // lineParamA is where line A meets the +offset edge and lineParamB where it meets the
            // -offset edge. If either edge misses A, shape B is never examined.
            if (IntersectBoundingQuadsLineLine(ixtadorLineA, equation, equationn, out lineParamA, out lineParamB))
            {
                switch (ixtadorShapeB.ShapeType)
                {
                    // Line against line: B's crossings come from the same routine as A's, so lpa
                    // lies on the same edge as lineParamA and lpb on the same edge as lineParamB.
                    case IxtadorShapeType.Line:
                        {
                            IxtadorLine line = (IxtadorLine)ixtadorShapeB;
                            float lpa;
                            float lpb;
                            if (IntersectBoundingQuadsLineLine(line, equation, equationn, out lpa, out lpb))
                                return IntersectLineWithOtherLine(ixtadorLineA, line, lineParamA, lineParamB, lpa, lpb,  resultShapes);
                        }
                        break;
                    case IxtadorShapeType.Polyline:
                        {
                            IxtadorPolyline polyline = (IxtadorPolyline)ixtadorShapeB;
                            PolylineParameter lpa_a;
                            PolylineParameter lpa_b;
                            // For polyline, ellipse, Bezier and path the test also takes p2. Its
                            // two out values are handed on in the same order as lineParamA and
                            // lineParamB, and each builder treats the first as the partner of
                            // lineParamA.
                            if (PolylineOperations.IntersectBoundingQuadsLinePolyline(polyline, p2,  equation, equationn, out lpa_a, out lpa_b))
                                return  IntersectLineWithPolyline(ixtadorLineA, polyline, lineParamA, lineParamB, lpa_a, lpa_b,  resultShapes);
                        }
                        break;
                    case IxtadorShapeType.Ellipse:
                        {
                            IxtadorEllipticalArc ellipse = (IxtadorEllipticalArc)ixtadorShapeB;
                            float hpa;
                            float hpb;
                            if (EllipseOperations.IntersectBoundingQuadsLineEllipse(ellipse, p2, equation, equationn, out hpa, out hpb))
                                return IntersectLineWithEllipse(ixtadorLineA, ellipse, lineParamA, lineParamB, hpa, hpb,resultShapes);
                        }
                        break;
                    case IxtadorShapeType.Bezier:
                        {
                            IxtadorBezierPath bezier = (IxtadorBezierPath)ixtadorShapeB;
                            BezierParameter lineBezierPramA;
                            BezierParameter lineBezierParamB;
                            // Bezier and path results go through the public
                            // IntersectCollectionWithLine overloads, which send closed and open
                            // shapes B to different builders via IsClosed().
                            if (BezierOperations.IntersectBoundingQuadsLineBezier(bezier, p2, equation, equationn, out lineBezierPramA, out lineBezierParamB))
                                return IntersectCollectionWithLine(ixtadorLineA, bezier, lineParamA, lineParamB, lineBezierPramA, lineBezierParamB,  resultShapes);
                        }
                        break;
                    case IxtadorShapeType.Path:
                        {
                            IxtadorPath path = (IxtadorPath)ixtadorShapeB;
                            PathParameter lineRathA;
                            PathParameter lineRathB;
                            if (PathOperations.IntersectBoundingQuadsLinePath(path, p2, equation, equationn, out lineRathA, out lineRathB))
                            {
                                return IntersectCollectionWithLine(ixtadorLineA, path, lineParamA, lineParamB, lineRathA, lineRathB, resultShapes);
                            }
                        }
                        break;
                }
            }

            // Reached only when a bounding test failed or the shape type is not handled, so false
            // here always means nothing was added.
            return bRqt;
        }
        /// <summary>
        /// Intersects line with line
        /// </summary>
        private static bool IntersectLineWithOtherLine(IxtadorLine ixtadorLineA, IxtadorLine ixtadorLineB, float lineParamA, float lineParamB, float lineParamC, float lineParamD, List<IxtadorShape> resultShapes)
        {
            // p1/p2 are A's ends and p3/p4 are B's ends, each pair swapped when its +offset
            // crossing has the larger parameter. For example lineParamA = 0.7 and lineParamB = 0.3
            // give p1 = A.P2 and p2 = A.P1, so p1 starts the polyline that passes the crossing at
            // 0.7.
            IxtadorPoint p1 = ixtadorLineA.P1.Copy();
            IxtadorPoint p2 = ixtadorLineA.P2.Copy();
            IxtadorPoint p3 = ixtadorLineB.P1.Copy();
            IxtadorPoint p4 = ixtadorLineB.P2.Copy();
            if (lineParamA > lineParamB)
            {
                p1 = ixtadorLineA.P2.Copy();
                p2 = ixtadorLineA.P1.Copy();
              
            }
            if (lineParamC > lineParamD)
            {
                p3 = ixtadorLineB.P2.Copy();
                p4 = ixtadorLineB.P1.Copy();
            }
             

            // First result follows the +offset edge: from A's end p1 to A's crossing at
            // lineParamA, straight across to B's crossing at lineParamC, then on to B's end p3.
            // The stretch of either line between the two edges belongs to neither result.
            IxtadorPolyline polyline1 = (IxtadorPolyline)IxtadorShape.CreateShape(IxtadorShapeType.Polyline);
            polyline1.PolylinePoints.Add(p1);
            // Crossing points are evaluated against the unswapped ixtadorLineA.P1 and P2, so each
            // parameter keeps its meaning even when p1 and p2 were swapped above.
            IxtadorPoint p = BasicGeometry.GetPointFromPolyParameter(lineParamA, ixtadorLineA.P1, ixtadorLineA.P2);
            polyline1.PolylinePoints.Add(p);
            IxtadorPoint p5 = BasicGeometry.GetPointFromPolyParameter(lineParamC, ixtadorLineB.P1, ixtadorLineB.P2);
            polyline1.PolylinePoints.Add(p5);
            polyline1.PolylinePoints.Add(p3);
            // Second result does the same along the -offset edge. It starts at B's other end p4,
            // passes B's crossing at lineParamD and A's crossing at lineParamB, and ends at A's
            // other end p2.
            IxtadorPolyline polyline2 = (IxtadorPolyline)IxtadorShape.CreateShape(IxtadorShapeType.Polyline);
            polyline2.PolylinePoints.Add(p4);
            IxtadorPoint p6 = BasicGeometry.GetPointFromPolyParameter(lineParamD, ixtadorLineB.P1, ixtadorLineB.P2);
            polyline2.PolylinePoints.Add(p6);
            IxtadorPoint p7 = BasicGeometry.GetPointFromPolyParameter(lineParamB, ixtadorLineA.P1, ixtadorLineA.P2);
            polyline2.PolylinePoints.Add(p7);
            polyline2.PolylinePoints.Add(p2);
            resultShapes.Add(polyline1);
            resultShapes.Add(polyline2);
         

            // Always true, having appended exactly two polylines.
            return true;
        }
        /// <summary>
        /// Intersects line with closed bezier paths
        /// </summary>
        private static bool IntersectLineWithBezier(IxtadorLine ixtadorLineA, IxtadorBezierPath ixtadorBezierPath, float lineParamA, float lineParamB, BezierParameter bezierParamA, BezierParameter bezierParamB, List<IxtadorShape> resultShapes)
        {
            // res records whether crossing A is no later than crossing B along the curve, per
            // BezierParameter.CompareTo. Only the general case below uses it, to pick the split
            // and break directions.
            bool res = false;
            IxtadorPoint leftStart = ixtadorLineA.P1.Copy();
            IxtadorPoint rightStart = ixtadorLineA.P2.Copy();
            if (bezierParamA.CompareTo(bezierParamB) <= 0)
            {
                res = true;
            }
            // Decides which end of A starts the result (leftStart) and which ends it (rightStart),
            // by the same parameter comparison as the other builders.
            if (lineParamA > lineParamB)
            {
                leftStart = ixtadorLineA.P2.Copy();
                rightStart = ixtadorLineA.P1.Copy();
            }
            // Index of the last cubic segment. A path of 3n+1 control points has n segments, and
            // integer division gives (3n+1)/3 - 1 = n - 1. For 13 points that is 13/3 - 1 = 3, so
            // the segments are 0 to 3 and the last starts at point 9.
            int bezierSeqCount = ixtadorBezierPath.BezierPoints.Count / 3 - 1;
            IList<IxtadorPoint> bezierPoints = ixtadorBezierPath.BezierPoints;
            IxtadorPath rightPath;
            // Case where the +offset crossing is on the first segment and the -offset crossing on
            // the last. The single output walks the segments in increasing order from A's segment
            // to B's segment.
            if (bezierParamA.Index == 0 && bezierParamB.Index == bezierSeqCount)
            {
                // The output starts at leftStart. It runs along a polyline to A's crossing on the
                // line and then to the crossing on the curve. After the curve pieces it returns
                // through the matching polyline to rightStart.
                rightPath = (IxtadorPath)IxtadorShape.CreateShape(IxtadorShapeType.Path);
                rightPath.StartPoint = leftStart.Copy();
                List<IxtadorPoint> leftPolylinePoints = new List<IxtadorPoint>();
                leftPolylinePoints.Add(leftStart);
                IxtadorPoint p1 = BasicGeometry.GetPointFromPolyParameter(lineParamA, ixtadorLineA.P1, ixtadorLineA.P2);
                leftPolylinePoints.Add(p1);
                IxtadorPoint p2 = OtherOperations.ConvertPathParameter(bezierParamA, ixtadorBezierPath);
                leftPolylinePoints.Add(p2);
                rightPath.Paths.Add(new PolylineSubpath(leftPolylinePoints));
                // sub3 is the first control point of A's segment (Index * 3), which here is 0. The
                // segment's four control points are copied out so that this segment alone can be
                // split at A.T.
                int sub3 = bezierParamA.Index * 3;
                List<IxtadorPoint> subBezierPoints = new List<IxtadorPoint>();
                subBezierPoints.Add(bezierPoints[sub3]);
                subBezierPoints.Add(bezierPoints[sub3 + 1]);
                subBezierPoints.Add(bezierPoints[sub3 + 2]);
                subBezierPoints.Add(bezierPoints[sub3 + 3]);
                // A split piece is used only when SplitBezier yields exactly four control points;
                // otherwise that partial segment is left out of the path. This piece is reversed,
                // so its control points run opposite to the order SplitBezier returns.
                List<IxtadorPoint> newSub3BezierPoints = BezierOperations.SplitBezier(subBezierPoints, (float)bezierParamA.T, false);
                if (newSub3BezierPoints.Count == 4)
                {
                    newSub3BezierPoints.Reverse();
                    BezierSubpath bezierSubpath = new BezierSubpath(newSub3BezierPoints[0], newSub3BezierPoints[1], newSub3BezierPoints[2], newSub3BezierPoints[3]);
                    rightPath.Paths.Add(bezierSubpath);
                }
                // Adds the whole segments after A's and before the last one. With 13 points, i
                // takes 3 and 6 and stops before 7, adding segments 1 and 2. The last segment,
                // starting at point 9, is the split piece added next.
                for (int i = sub3 + 3; i < bezierPoints.Count - 6; i += 3)
                {
                    BezierSubpath sp = new BezierSubpath(bezierPoints[i], bezierPoints[i + 1], bezierPoints[i + 2], bezierPoints[i + 3]);
                    rightPath.Paths.Add(sp);
                }
                int sub4 = bezierParamB.Index * 3;
                subBezierPoints.Clear();
                subBezierPoints.Add(bezierPoints[sub4]);
                subBezierPoints.Add(bezierPoints[sub4 + 1]);
                subBezierPoints.Add(bezierPoints[sub4 + 2]);
                subBezierPoints.Add(bezierPoints[sub4 + 3]);
                // B's segment is split at B.T with the opposite flag from A's, and the piece is
                // added in the order returned.
                newSub3BezierPoints = BezierOperations.SplitBezier(subBezierPoints, (float)bezierParamB.T, true);
                if (newSub3BezierPoints.Count == 4)
                {
                    BezierSubpath sp2 = new BezierSubpath(newSub3BezierPoints[0], newSub3BezierPoints[1], newSub3BezierPoints[2], newSub3BezierPoints[3]);
                    rightPath.Paths.Add(sp2);
                }
                // Closing polyline from the curve crossing at B to the line crossing at lineParamB
                // and then to rightStart, so the path ends at the other end of A.
                List<IxtadorPoint> rightPolylinePoints = new List<IxtadorPoint>();
                IxtadorPoint p3 = OtherOperations.ConvertPathParameter(bezierParamB, ixtadorBezierPath);
                rightPolylinePoints.Add(p3);
                IxtadorPoint p4 = BasicGeometry.GetPointFromPolyParameter(lineParamB, ixtadorLineA.P1, ixtadorLineA.P2);
                rightPolylinePoints.Add(p4);
                rightPolylinePoints.Add(rightStart);
                rightPath.Paths.Add(new PolylineSubpath(rightPolylinePoints));
                resultShapes.Add(rightPath);
            }
            else if (bezierParamA.Index == bezierSeqCount && bezierParamB.Index == 0)
            {
                // Mirror case: A is on the last segment and B on the first, so the curve is walked
                // backwards. The split piece of A's segment is reversed, earlier whole segments
                // follow with reversed control points, and the first segment is split at B.
                rightPath = (IxtadorPath)IxtadorShape.CreateShape(IxtadorShapeType.Path);
                rightPath.StartPoint = leftStart.Copy();
                List<IxtadorPoint> leftPolylinePoints = new List<IxtadorPoint>();
                leftPolylinePoints.Add(leftStart);
                IxtadorPoint p1 = BasicGeometry.GetPointFromPolyParameter(lineParamA, ixtadorLineA.P1, ixtadorLineA.P2);
                leftPolylinePoints.Add(p1);
                IxtadorPoint p2 = OtherOperations.ConvertPathParameter(bezierParamA, ixtadorBezierPath);
                leftPolylinePoints.Add(p2);
                rightPath.Paths.Add(new PolylineSubpath(leftPolylinePoints));
                int sub3 = bezierParamA.Index * 3;
                List<IxtadorPoint> subBezierPoints = new List<IxtadorPoint>();
                subBezierPoints.Add(bezierPoints[sub3]);
                subBezierPoints.Add(bezierPoints[sub3 + 1]);
                subBezierPoints.Add(bezierPoints[sub3 + 2]);
                subBezierPoints.Add(bezierPoints[sub3 + 3]);
                List<IxtadorPoint> newSub3BezierPoints = BezierOperations.SplitBezier(subBezierPoints, (float)bezierParamA.T, true);
                if (newSub3BezierPoints.Count == 4)
                {
                    newSub3BezierPoints.Reverse();
                    BezierSubpath sp = new BezierSubpath(newSub3BezierPoints[0], newSub3BezierPoints[1], newSub3BezierPoints[2], newSub3BezierPoints[3]);
                    rightPath.Paths.Add(sp);
                }
                // Walks backward from A's segment. With 13 points sub3 is 9: i = 9 adds points
                // 9,8,7,6 (segment 2), and i = 6 adds 6,5,4,3 (segment 1). The loop stops before
                // segment 0, which is split at B next.
                for (int i = sub3; i >= 6; i -= 3)
                {
                    BezierSubpath sp2 = new BezierSubpath(bezierPoints[i], bezierPoints[i - 1], bezierPoints[i - 2], bezierPoints[i - 3]);
                    rightPath.Paths.Add(sp2);
                }
                int sub4 = bezierParamB.Index * 3;
                subBezierPoints.Clear();
                subBezierPoints.Add(bezierPoints[sub4]);
                subBezierPoints.Add(bezierPoints[sub4 + 1]);
                subBezierPoints.Add(bezierPoints[sub4 + 2]);
                subBezierPoints.Add(bezierPoints[sub4 + 3]);
                newSub3BezierPoints = BezierOperations.SplitBezier(subBezierPoints, (float)bezierParamB.T, false);
                if (newSub3BezierPoints.Count == 4)
                {
                    BezierSubpath sp3 = new BezierSubpath(newSub3BezierPoints[0], newSub3BezierPoints[1], newSub3BezierPoints[2], newSub3BezierPoints[3]);
                    rightPath.Paths.Add(sp3);
                }
                List<IxtadorPoint> rightPolylinePoints = new List<IxtadorPoint>();
                IxtadorPoint p3 = OtherOperations.ConvertPathParameter(bezierParamB, ixtadorBezierPath);
                rightPolylinePoints.Add(p3);
                IxtadorPoint p4 = BasicGeometry.GetPointFromPolyParameter(lineParamB, ixtadorLineA.P1, ixtadorLineA.P2);
                rightPolylinePoints.Add(p4);
                rightPolylinePoints.Add(rightStart);
                rightPath.Paths.Add(new PolylineSubpath(rightPolylinePoints));
                resultShapes.Add(rightPath);
            }
            else
            {
                // General case, with the crossings on any other pair of segments.
                // BezierOperations.SplitBezier supplies the curve pieces leaving A in the
                // direction chosen by res. GetBezierClosingSubpaths supplies the pieces reaching B
                // in the opposite direction plus the polyline to rightStart, all in one path.
                rightPath = (IxtadorPath)IxtadorShape.CreateShape(IxtadorShapeType.Path);
                rightPath.StartPoint = leftStart.Copy();
                List<IxtadorPoint> leftPolylinePoints = new List<IxtadorPoint>();
                leftPolylinePoints.Add(leftStart);
                IxtadorPoint p1 = BasicGeometry.GetPointFromPolyParameter(lineParamA, ixtadorLineA.P1, ixtadorLineA.P2);
                leftPolylinePoints.Add(p1);
                IxtadorPoint p2 = OtherOperations.ConvertPathParameter(bezierParamA, ixtadorBezierPath);
                leftPolylinePoints.Add(p2);
                rightPath.Paths.Add(new PolylineSubpath(leftPolylinePoints));
                List<BezierSubpath> splitBezierPointsA = BezierOperations.SplitBezier(bezierParamA, res, ixtadorBezierPath);
                for (int i = 0; i < splitBezierPointsA.Count; i++)
                {
                    rightPath.Paths.Add(splitBezierPointsA[i]);
                }
                IxtadorPoint pd = BasicGeometry.GetPointFromPolyParameter(lineParamB, ixtadorLineA.P1, ixtadorLineA.P2);
                IxtadorPoint subParam;
                // subParam receives the curve's first or last control point but is only tested for
                // null here. The path's StartPoint stays at leftStart.
                List<Subpath> resampleSubpaths = GetBezierClosingSubpaths(bezierParamB, pd, rightStart, ixtadorBezierPath, !res, out subParam);
                if (resampleSubpaths.Count > 0 && subParam != null)
                {
                    for (int i = 0; i < resampleSubpaths.Count; i++)
                    {
                        rightPath.Paths.Add(resampleSubpaths[i]);
                    }
                }
                resultShapes.Add(rightPath);
            }
            // True in all three cases, each of which appends one path.
            return true;
        }
        /// <summary>
        /// Builds the bezier segments from the break point and the polyline leading back to the line
        /// </summary>
        private static List<Subpath> GetBezierClosingSubpaths(BezierParameter bezierParam, IxtadorPoint linePoint, IxtadorPoint lineEnd, IxtadorBezierPath ixtadorBezierPath, bool breakDirection, out IxtadorPoint startPoint)
        {
            // Returns BreakBezier's pieces at bezierParam, followed by a polyline from the curve
            // point at bezierParam through linePoint to lineEnd. That polyline is always appended,
            // so the returned list is never empty.
            List<Subpath> subpaths = new List<Subpath>();
            // startPoint is a copy of the curve's first control point when breakDirection is true
            // and of its last otherwise. The open-curve caller uses it as the start of its second
            // output path.
            if (breakDirection)
            {
                startPoint = ixtadorBezierPath.BezierPoints[0].Copy();
            }
            else
            {
                startPoint = ixtadorBezierPath.BezierPoints[ixtadorBezierPath.BezierPoints.Count - 1].Copy();
            }
            List<BezierSubpath> bezierSubpaths = BezierOperations.BreakBezier(bezierParam, breakDirection, ixtadorBezierPath);
            for (int i = 0; i < bezierSubpaths.Count; i++)
            {
                subpaths.Add(bezierSubpaths[i]);
            }
            List<IxtadorPoint> closingPoints = new List<IxtadorPoint>();
            IxtadorPoint p = OtherOperations.ConvertPathParameter(bezierParam, ixtadorBezierPath);
            closingPoints.Add(p);
            closingPoints.Add(linePoint);
            closingPoints.Add(lineEnd);
            subpaths.Add(new PolylineSubpath(closingPoints));
            return subpaths;
        }
        /// <summary>
        /// Intersects Line with closed Path
        /// </summary>
        private static bool IntersectPathWithLine(IxtadorLine ixtadorLineA, IxtadorPath ixtadorPath, float lineParamA, float lineParamB, PathParameter pathParamA, PathParameter pathParamB, List<IxtadorShape> resultShapes)
        {
            IList<Subpath> ixtadorPathSubpaths = ixtadorPath.Paths;
            List<Subpath> breakPath = new List<Subpath>();
            bool breakDirection = false;
            IxtadorPoint leftStart = ixtadorLineA.P1.Copy();
            IxtadorPoint rightStart = ixtadorLineA.P2.Copy();
            // Normalises the order so pathParamA is never after pathParamB. When it is, the path
            // parameters and the line parameters are swapped together, so each path crossing stays
            // paired with the line crossing on the same edge. Both branches set breakDirection to
            // true, so !breakDirection below passes false.
            if (pathParamA.CompareTo(pathParamB) <= 0)
            {
                breakDirection = true;
            }
            else
            {
                PathParameter tmpPathParam2 = pathParamA;
                pathParamA = pathParamB;
                pathParamB = tmpPathParam2;
                float tmpParam3 = lineParamA;
                lineParamA = lineParamB;
                lineParamB = tmpParam3;
                breakDirection = true;
            }
            // Endpoint order is decided after the swap, so leftStart is tied to the possibly
            // swapped lineParamA.
            if (lineParamA > lineParamB)
            {
                leftStart = ixtadorLineA.P2.Copy();
                rightStart = ixtadorLineA.P1.Copy();
            }
            // SubpathIndex is compared with Paths.Count, the same index GetSubpathFromPath passes
            // to GetSubpath.
            int pathsCount = ixtadorPathSubpaths.Count;
            // Crossings on subpath 0 and on subpath Paths.Count, producing one path from
            // leftStart. It runs a polyline into A's crossing, then SplitPath's pieces from A
            // (flag false), then GetPath's start portion of B's subpath up to B.T, then a polyline
            // from B's crossing out to rightStart.
            if (pathParamA.SubpathIndex == 0 && pathParamB.SubpathIndex == pathsCount)
            {
                IxtadorPath leftPath = (IxtadorPath)IxtadorShape.CreateShape(IxtadorShapeType.Path);
                leftPath.StartPoint = leftStart.Copy();
                List<IxtadorPoint> leftPolylinePoints = new List<IxtadorPoint>();
                leftPolylinePoints.Add(leftStart);
                IxtadorPoint p1 = BasicGeometry.GetPointFromPolyParameter(lineParamA, ixtadorLineA.P1, ixtadorLineA.P2);
                leftPolylinePoints.Add(p1);
                IxtadorPoint p2 = PathAlgorithms.ConvertPathParameter(ixtadorPath, pathParamA);
                leftPolylinePoints.Add(p2);
                breakPath.Add(new PolylineSubpath(leftPolylinePoints));
                // tangentPoint is passed by ref through SplitPath and GetPath, and each may
                // overwrite it. GetPath copies a point of its piece into it.
                IxtadorPoint tangentPoint = new IxtadorPoint();
                breakPath.AddRange(PathOperations.SplitPath(pathParamA, !breakDirection, ixtadorPath, ref tangentPoint));
                breakPath.AddRange(GetPath(pathParamB, pathParamB.SubpathIndex, ixtadorPath, ref tangentPoint, true));
                List<IxtadorPoint> rightPolylinePoints = new List<IxtadorPoint>();
                IxtadorPoint p3 = PathAlgorithms.ConvertPathParameter(ixtadorPath, pathParamB);
                rightPolylinePoints.Add(p3);
                IxtadorPoint p4 = BasicGeometry.GetPointFromPolyParameter(lineParamB, ixtadorLineA.P1, ixtadorLineA.P2);
                rightPolylinePoints.Add(p4);
                rightPolylinePoints.Add(rightStart);
                breakPath.Add(new PolylineSubpath(rightPolylinePoints));
                for (int i = 0; i < breakPath.Count; i++)
                {
                    leftPath.Paths.Add(breakPath[i]);
                }
                resultShapes.Add(leftPath);
            }
            else if (pathParamA.SubpathIndex == pathsCount && pathParamB.SubpathIndex == 0)
            {
                // Mirror case, producing one path from rightStart. It enters the path at B, takes
                // SplitPath's pieces from B (flag true), then the start portion of A's subpath,
                // and leaves at A toward leftStart.
                IxtadorPath rightPath = (IxtadorPath)IxtadorShape.CreateShape(IxtadorShapeType.Path);
                rightPath.StartPoint = rightStart.Copy();
                List<IxtadorPoint> rightPolylinePoints = new List<IxtadorPoint>();
                rightPolylinePoints.Add(rightStart);
                IxtadorPoint p1 = BasicGeometry.GetPointFromPolyParameter(lineParamB, ixtadorLineA.P1, ixtadorLineA.P2);
                rightPolylinePoints.Add(p1);
                IxtadorPoint p2 = PathAlgorithms.ConvertPathParameter(ixtadorPath, pathParamB);
                rightPolylinePoints.Add(p2);
                breakPath.Add(new PolylineSubpath(rightPolylinePoints));
                IxtadorPoint tangentPoint = new IxtadorPoint();
                breakPath.AddRange(PathOperations.SplitPath(pathParamB, breakDirection, ixtadorPath, ref tangentPoint));
                breakPath.AddRange(GetPath(pathParamA, pathParamA.SubpathIndex, ixtadorPath, ref tangentPoint, true));
                List<IxtadorPoint> leftPolylinePoints = new List<IxtadorPoint>();
                IxtadorPoint p3 = PathAlgorithms.ConvertPathParameter(ixtadorPath, pathParamA);
                leftPolylinePoints.Add(p3);
                IxtadorPoint p4 = BasicGeometry.GetPointFromPolyParameter(lineParamA, ixtadorLineA.P1, ixtadorLineA.P2);
                leftPolylinePoints.Add(p4);
                leftPolylinePoints.Add(leftStart);
                breakPath.Add(new PolylineSubpath(leftPolylinePoints));
                for (int i = 0; i < breakPath.Count; i++)
                {
                    rightPath.Paths.Add(breakPath[i]);
                }
                resultShapes.Add(rightPath);
            }
            else
            {
                // Any other pair of subpaths. The result starts at rightStart and enters at B,
                // then takes SplitPath's pieces from B (flag false) and the polyline form of
                // subpath Paths.Count from GetSubpathFromPath. It then takes BreakPath's pieces at
                // A (flag true) and leaves at A toward leftStart.
                IxtadorPath rightPath = (IxtadorPath)IxtadorShape.CreateShape(IxtadorShapeType.Path);
                rightPath.StartPoint = rightStart.Copy();
                List<IxtadorPoint> rightPolylinePoints = new List<IxtadorPoint>();
                rightPolylinePoints.Add(rightStart);
                IxtadorPoint p1 = BasicGeometry.GetPointFromPolyParameter(lineParamB, ixtadorLineA.P1, ixtadorLineA.P2);
                rightPolylinePoints.Add(p1);
                IxtadorPoint p2 = PathAlgorithms.ConvertPathParameter(ixtadorPath, pathParamB);
                rightPolylinePoints.Add(p2);
                breakPath.Add(new PolylineSubpath(rightPolylinePoints));
                IxtadorPoint tangentPoint = new IxtadorPoint();
                breakPath.AddRange(PathOperations.SplitPath(pathParamB, !breakDirection, ixtadorPath, ref tangentPoint));
                breakPath.Add(GetSubpathFromPath(ixtadorPath));
                breakPath.AddRange(PathOperations.BreakPath(pathParamA, breakDirection, ixtadorPath, ref tangentPoint));
                List<IxtadorPoint> leftPolylinePoints = new List<IxtadorPoint>();
                IxtadorPoint p3 = PathAlgorithms.ConvertPathParameter(ixtadorPath, pathParamA);
                leftPolylinePoints.Add(p3);
                IxtadorPoint p4 = BasicGeometry.GetPointFromPolyParameter(lineParamA, ixtadorLineA.P1, ixtadorLineA.P2);
                leftPolylinePoints.Add(p4);
                leftPolylinePoints.Add(leftStart);
                breakPath.Add(new PolylineSubpath(leftPolylinePoints));
                for (int i = 0; i < breakPath.Count; i++)
                {
                    rightPath.Paths.Add(breakPath[i]);
                }
                resultShapes.Add(rightPath);
            }

            // True in every case, with exactly one path appended.
            return true;
        }
        private  static  Subpath GetSubpathFromPath(IxtadorPath path)
        {
            // Starts as an empty PolylineSubpath and is replaced only when the subpath at index
            // Paths.Count is a polyline. For any other type the empty one is returned, and the
            // caller adds it to its path as it is.
            PolylineSubpath rt = new PolylineSubpath();
            IList<Subpath> paths = path.Paths;
            IxtadorShape temp = path.GetSubpath(paths.Count);
            if (temp.ShapeType == IxtadorShapeType.Polyline)
            {
                rt = new PolylineSubpath((IxtadorPolyline)temp);
            }
            return rt;
        }
        private static List<Subpath> GetPath(PathParameter pathResampleParam, int breakSubpathIndex, IxtadorPath ixtadorPath, ref IxtadorPoint tangent,bool isStart)
        {
            // Returns at most one subpath: the part of subpath breakSubpathIndex before the break
            // (isStart) or after it. It also writes a point of that part into tangent. For a type
            // other than line, polyline, ellipse or Bezier, the list is empty and tangent is left
            // unchanged.
            List<Subpath> path = new List<Subpath>();
            IxtadorShape subShape = ixtadorPath.GetSubpath(breakSubpathIndex);
            switch (subShape.ShapeType )
            {
                case IxtadorShapeType.Line:
                    {
                        IxtadorLine ixtadorLineA = (IxtadorLine)subShape;
                        // For a line subpath, T is a parameter along P1–P2 that gives the break
                        // point.
                        IxtadorPoint p = BasicGeometry.GetPointFromPolyParameter((float)pathResampleParam.T, ixtadorLineA.P1, ixtadorLineA.P2);
                        List<IxtadorPoint> polylinePoints = new List<IxtadorPoint>();
                        // isStart keeps P1 up to the break point and copies P1 into tangent.
                        // Otherwise the piece runs from the break point to P2, and tangent gets
                        // P2.
                        if (isStart)
                        {
                            IxtadorPoint.CopyFromPoint(tangent, ixtadorLineA.P1);
                            polylinePoints.Add(ixtadorLineA.P1);
                            polylinePoints.Add(p);
                        }
                        else
                        {
                            IxtadorPoint.CopyFromPoint(tangent, ixtadorLineA.P2);
                            polylinePoints.Add(p);
                            polylinePoints.Add(ixtadorLineA.P2);
                        }
                        if (polylinePoints.Count > 0)
                        {
                            PolylineSubpath polylineSubpath = new PolylineSubpath(polylinePoints);
                            path.Add(polylineSubpath);
                        }
                        break;
                    }
                case IxtadorShapeType.Polyline:
                    {
                        IxtadorPolyline ixtadorPolylineA = (IxtadorPolyline)subShape;
                        List<IxtadorPoint> ixtadorPolylinePoints = ixtadorPolylineA.PolylinePoints;
                        // Index names the segment that holds the break, between points Index and
                        // Index + 1. With 5 points and Index 2, the start piece is points 0,1,2
                        // plus the break point. The end piece is the break point plus points 3 and
                        // 4.
                        int breakIndexA = pathResampleParam.Index;
                        List<IxtadorPoint> localPoints = new List<IxtadorPoint>();
                        if (isStart)
                        {
                            for (int i = 0; i <= breakIndexA; i++)
                            {
                                localPoints.Add(ixtadorPolylinePoints[i]);
                            }
                            IxtadorPoint p = OtherOperations.GetPointFromPolyParameter(ixtadorPolylineA, new PolylineParameter(breakIndexA, pathResampleParam.T));
                            // The break point is added only when GetPointFromPolyParameter returns
                            // a point; without it the piece ends or starts at a vertex.
                            if (p != null)
                            {
                                localPoints.Add(p);
                            }
                            if (localPoints.Count > 0)
                            {
                                // tangent receives the first point of the kept piece.
                                IxtadorPoint.CopyFromPoint(tangent, localPoints[0]);
                                PolylineSubpath polylineSubpath2 = new PolylineSubpath(localPoints);
                                path.Add(polylineSubpath2);
                            }
                        }
                        else
                        {
                            IxtadorPoint p = OtherOperations.GetPointFromPolyParameter(ixtadorPolylineA, new PolylineParameter(breakIndexA, pathResampleParam.T));
                            if (p != null)
                            {
                                localPoints.Add(p);
                            }
                            for (int i = breakIndexA + 1; i < ixtadorPolylinePoints.Count; i++)
                            {
                                localPoints.Add(ixtadorPolylinePoints[i]);
                            }
                            if (localPoints.Count > 0)
                            {
                                IxtadorPoint.CopyFromPoint(tangent, localPoints[0]);
                                PolylineSubpath polylineSubpath3 = new PolylineSubpath(localPoints);
                                path.Add(polylineSubpath3);
                            }
                        }
                        break;
                    }
                case IxtadorShapeType.Ellipse:
                    {
                        IxtadorEllipticalArc ellipseA = (IxtadorEllipticalArc)subShape;
                        // T is an angle on the arc, shifted by whole turns until it lies on the
                        // sweep side of the normalised start angle top. That means at or above top
                        // for a positive sweep and at or below it for a negative one. With top =
                        // 1.0, a positive Angle and T = 0.5, T becomes 0.5 + 2π ≈ 6.78.
                        float ellipseParamB = (float)pathResampleParam.T;
                        float top = BasicGeometry.NormalizeAngle(ellipseA.StartAngle);
                        if (ellipseA.Angle > 0f)
                        {
                            while (ellipseParamB < top)
                            {
                                ellipseParamB += (float)Math.PI * 2f;
                            }
                        }
                        else
                        {
                            while (ellipseParamB > top)
                            {
                                ellipseParamB -= (float)Math.PI * 2f;
                            }
                        }

                        float startArcParamA = 0f;
                        float arcAngleA = 0f;
                        // The start piece runs from top to T; in the example its sweep is 6.78 -
                        // 1.0 ≈ 5.78. The end piece starts at T and sweeps to the arc's end angle,
                        // which is itself shifted by whole turns to lie beyond T in the sweep
                        // direction.
                        if (isStart)
                        {
                            startArcParamA = top;
                            arcAngleA = ellipseParamB - top;

                        }
                        else
                        {
                            startArcParamA = ellipseParamB;
                            float endArcParamA = BasicGeometry.NormalizeAngle(ellipseA.StartAngle + ellipseA.Angle);
                            if (ellipseA.Angle > 0f)
                            {
                                while (endArcParamA < startArcParamA)
                                {
                                    endArcParamA += (float)Math.PI * 2f;
                                }
                            }
                            else
                            {
                                while (endArcParamA > startArcParamA)
                                {
                                    endArcParamA -= (float)Math.PI * 2f;
                                }
                            }
                            arcAngleA = endArcParamA - ellipseParamB;
                        }
                        EllipticalArcSubpath arcSubpathA = new EllipticalArcSubpath(startArcParamA, arcAngleA, ellipseA.Rotation, ellipseA.CenterPoint, ellipseA.MinorAxis, ellipseA.MajorAxis);
                        path.Add(arcSubpathA);
                        // tangent becomes the point at the start angle of the emitted arc,
                        // computed with the same ellipse arguments used throughout this file.
                        IxtadorPoint pTemp = BasicGeometry.GetPointFromEllipseParameter(startArcParamA, ellipseA.CenterPoint, ellipseA.MinorAxis, ellipseA.MinorAxis * ellipseA.MajorAxis, ellipseA.Rotation);
                        IxtadorPoint.CopyFromPoint(tangent, pTemp);
                    }
                    break;
                case IxtadorShapeType.Bezier:
                    {
                        // Only the first four control points are read, so the piece comes from the
                        // subpath's first cubic segment split at T. With fewer than four points,
                        // or if the split does not yield four, nothing is added and tangent is
                        // unchanged.
                        IList<IxtadorPoint> ixtadorBezierPointsA = ((IxtadorBezierPath)subShape).BezierPoints;
                        float bezierParamA;
                        bezierParamA = (float)pathResampleParam.T;
                        if (ixtadorBezierPointsA.Count > 3)
                        {
                            List<IxtadorPoint> localPoints2 = new List<IxtadorPoint>();
                            localPoints2.AddRange(BezierOperations.SplitBezier(bezierParamA, ixtadorBezierPointsA[0], ixtadorBezierPointsA[1], ixtadorBezierPointsA[2], ixtadorBezierPointsA[3], isStart));
                            if (localPoints2.Count == 4)
                            {
                                BezierSubpath subpathA = new BezierSubpath(localPoints2[0], localPoints2[1], localPoints2[2], localPoints2[3]);
                                path.Add(subpathA);
                                IxtadorPoint.CopyFromPoint(tangent, localPoints2[0]);
                            }
                        }
                        break;
                    }
            }
            return path;
        }
        /// <summary>
        /// Intersects a line with another shape unless both are the same shape
        /// </summary>
        public static bool IntersectCollectionWithLine(IxtadorLine ixtadorLineA, IxtadorShape ixtadorShapeB, IxtadorPoint p1, IxtadorPoint p2, float offset, List<IxtadorShape> resultShapes)
        {
            // Shapes are compared by reference, so a line paired with itself yields false and adds
            // nothing. An equal but distinct line object is still intersected.
            bool ret = false;
            if (ixtadorLineA != ixtadorShapeB)
            {
                ret = IntersectLineWithOtherShape(ixtadorLineA, ixtadorShapeB, p1, p2, offset, resultShapes);
            }
            return ret;
        }
        /// <summary>
        /// Intersects 2 lines
        /// </summary>
        public static bool IntersectBoundingQuadsLineLine(IxtadorLine ixtadorLineA, LineEquation equation, LineEquation equationn, out float lineParamA, out float lineParamB)
        {
            // Collects the parameters along ixtadorLineA where each band edge meets it and keeps
            // only the first one found for each edge. When either edge yields none, both outs stay
            // 0 and the result is false.
            bool retFlag = false;
            lineParamA = 0f;
            lineParamB = 0f;
            List<float> paramsForLineA = new List<float>();
            List<float> paramsForLineB = new List<float>();
            BasicGeometry.IntersectLineAndQuad(equation, ixtadorLineA, wantLineParam: true, paramsForLineA);
            BasicGeometry.IntersectLineAndQuad(equationn, ixtadorLineA, wantLineParam: true, paramsForLineB);
            if (paramsForLineA.Count > 0 && paramsForLineB.Count > 0)
            {
                lineParamA = paramsForLineA[0];
                lineParamB = paramsForLineB[0];
                retFlag = true;
            }
            return retFlag;
        }
        /// <summary>
        /// Intersect Bezier and Line
        /// </summary>
        public static bool IntersectCollectionWithLine(IxtadorLine ixtadorLineA, IxtadorBezierPath ixtadorBezierPath, float lineParamA, float lineParamB, BezierParameter bezierParamA, BezierParameter bezierParamB, List<IxtadorShape> resultShapes)
        {
            // A closed curve gets the single stitched path from IntersectLineWithBezier. An open
            // curve continues below and yields up to two paths.
            if (ixtadorBezierPath.IsClosed())
                return IntersectLineWithBezier(ixtadorLineA, ixtadorBezierPath, lineParamA, lineParamB, bezierParamA, bezierParamB, resultShapes);
            bool res = false;
            IxtadorPoint leftStart = ixtadorLineA.P1.Copy();
            IxtadorPoint rightStart = ixtadorLineA.P2.Copy();
            // res is true when crossing A is no later than crossing B along the curve. It sets the
            // direction of the pieces taken at A, and !res sets the direction at B.
            if (bezierParamA.CompareTo(bezierParamB) <= 0)
            {
                res = true;
            }
            if (lineParamA > lineParamB)
            {
                leftStart = ixtadorLineA.P2.Copy();
                rightStart = ixtadorLineA.P1.Copy();
            }
            IxtadorPath bezierPath;
            // First output: from leftStart along a polyline to the line and curve crossings at A,
            // then the curve pieces SplitBezier returns from A in direction res.
            bezierPath = (IxtadorPath)IxtadorShape.CreateShape(IxtadorShapeType.Path);
            bezierPath.StartPoint = leftStart.Copy();
            List<IxtadorPoint> leftPolylinePoints = new List<IxtadorPoint>();
            leftPolylinePoints.Add(leftStart);
            IxtadorPoint p1 = BasicGeometry.GetPointFromPolyParameter(lineParamA, ixtadorLineA.P1, ixtadorLineA.P2);
            leftPolylinePoints.Add(p1);
            IxtadorPoint p2 = OtherOperations.ConvertPathParameter(bezierParamA, ixtadorBezierPath);
            leftPolylinePoints.Add(p2);
            bezierPath.Paths.Add(new PolylineSubpath(leftPolylinePoints));
            List<BezierSubpath> bezierSubpathsA = BezierOperations.SplitBezier(bezierParamA, res, ixtadorBezierPath);
            int ddd = 0;
            while (ddd < bezierSubpathsA.Count)
            {
                bezierPath.Paths.Add(bezierSubpathsA[ddd]);
                ddd++;
            }
            resultShapes.Add(bezierPath);
            IxtadorPoint p4 = BasicGeometry.GetPointFromPolyParameter(lineParamB, ixtadorLineA.P1, ixtadorLineA.P2);
            IxtadorPoint fromPoint;
            // Second output: BreakBezier's pieces at B in the opposite direction, then a polyline
            // from the curve crossing at B to the line crossing and rightStart. It starts at the
            // curve's first control point when res is false and at its last when res is true.
            List<Subpath> resampleSubpaths = GetBezierClosingSubpaths(bezierParamB, p4, rightStart, ixtadorBezierPath, !res, out fromPoint);
            IxtadorPath  bezierPath2 = (IxtadorPath)IxtadorShape.CreateShape(IxtadorShapeType.Path);
            bezierPath2.StartPoint = fromPoint.Copy();
            // The closing list always holds at least its polyline, so the second path is appended
            // whenever fromPoint is not null.
            if (resampleSubpaths.Count > 0 && fromPoint != null)
            {
                for (int i = 0; i < resampleSubpaths.Count; i++)
                {
                    bezierPath2.Paths.Add(resampleSubpaths[i]);
                }
                resultShapes.Add(bezierPath2);
            }
            return true;
        }
        /// <summary>
        /// Intersects line with Polyline
        /// </summary>
        public static bool IntersectLineWithPolyline(IxtadorLine ixtadorLineA, IxtadorPolyline ixtadorPolylineB, float lineParamA, float lineParamB, PolylineParameter polylineParamA, PolylineParameter polylineParamB, List<IxtadorShape> resultShapes)
        {
            bool resFlag = false;
            IxtadorPoint leftStart = ixtadorLineA.P1.Copy();
            IxtadorPoint rightStart = ixtadorLineA.P2.Copy();
            // resFlag is true when crossing A is no later than crossing B along the polyline (per
            // PolylineParameter.CompareTo). It decides which way the vertices are walked.
            if (polylineParamA.CompareTo(polylineParamB) <= 0)
            {
                resFlag = true;
            }
            if (lineParamA > lineParamB)
            {
                leftStart = ixtadorLineA.P2.Copy();
                rightStart = ixtadorLineA.P1.Copy();
            }
            // Closed polyline: one output leaves the line at A, walks the ring to B, and re-enters
            // the line at B. The vertices lying between the two crossings in index order are
            // dropped.
            if (ixtadorPolylineB.Closed)
            {
                if (resFlag)
                {
                    IxtadorPolyline splitPolyA = (IxtadorPolyline)IxtadorShape.CreateShape(IxtadorShapeType.Polyline);
                    splitPolyA.PolylinePoints.Add(leftStart);
                    IxtadorPoint p1 = BasicGeometry.GetPointFromPolyParameter(lineParamA, ixtadorLineA.P1, ixtadorLineA.P2);
                    splitPolyA.PolylinePoints.Add(p1);
                    IxtadorPoint p2 = OtherOperations.GetPointFromPolyParameter(ixtadorPolylineB, polylineParamA);
                    splitPolyA.PolylinePoints.Add(p2);
                    // Walks backward through the wrap. With 6 points, A.Index 1 and B.Index 3, the
                    // ring points kept are 1,0,5,4, and points 2 and 3 are omitted.
                    for (int i = polylineParamA.Index; i >= 0; i--)
                    {
                        splitPolyA.PolylinePoints.Add(ixtadorPolylineB.PolylinePoints[i].Copy());
                    }
                    for (int i = ixtadorPolylineB.PolylinePoints.Count - 1; i > polylineParamB.Index; i--)
                    {
                        splitPolyA.PolylinePoints.Add(ixtadorPolylineB.PolylinePoints[i].Copy());
                    }
                    IxtadorPoint p3 = OtherOperations.GetPointFromPolyParameter(ixtadorPolylineB, polylineParamB);
                    splitPolyA.PolylinePoints.Add(p3);
                    IxtadorPoint p4 = BasicGeometry.GetPointFromPolyParameter(lineParamB, ixtadorLineA.P1, ixtadorLineA.P2);
                    splitPolyA.PolylinePoints.Add(p4);
                    splitPolyA.PolylinePoints.Add(rightStart);

                    resultShapes.Add(splitPolyA);
                }
                else
                {
                    IxtadorPolyline splitPolyB = (IxtadorPolyline)IxtadorShape.CreateShape(IxtadorShapeType.Polyline);
                    splitPolyB.PolylinePoints.Add(leftStart);
                    IxtadorPoint p1 = BasicGeometry.GetPointFromPolyParameter(lineParamA, ixtadorLineA.P1, ixtadorLineA.P2);
                    splitPolyB.PolylinePoints.Add(p1);
                    IxtadorPoint p2 = OtherOperations.GetPointFromPolyParameter(ixtadorPolylineB, polylineParamA);
                    splitPolyB.PolylinePoints.Add(p2);
                    // Walks forward through the wrap. With 6 points, A.Index 3 and B.Index 1, the
                    // kept points are 4,5,0,1, and points 2 and 3 are omitted.
                    for (int i = polylineParamA.Index + 1; i < ixtadorPolylineB.PolylinePoints.Count; i++)
                    {
                        splitPolyB.PolylinePoints.Add(ixtadorPolylineB.PolylinePoints[i].Copy());
                    }
                    for (int i = 0; i <= polylineParamB.Index; i++)
                    {
                        splitPolyB.PolylinePoints.Add(ixtadorPolylineB.PolylinePoints[i].Copy());
                    }
                    IxtadorPoint p3 = OtherOperations.GetPointFromPolyParameter(ixtadorPolylineB, polylineParamB);
                    splitPolyB.PolylinePoints.Add(p3);
                    IxtadorPoint p4 = BasicGeometry.GetPointFromPolyParameter(lineParamB, ixtadorLineA.P1, ixtadorLineA.P2);
                    splitPolyB.PolylinePoints.Add(p4);
                    splitPolyB.PolylinePoints.Add(rightStart);

                    resultShapes.Add(splitPolyB);
                }
            }
            else if (resFlag)
            {
                // Open polyline with A before B gives two outputs. The first runs from leftStart
                // into A and back through points A.Index down to 0. The second runs from the last
                // point down to just past B.Index, then B's crossing and out to rightStart. With 6
                // points, A.Index 1 and B.Index 3, they carry points 1,0 and 5,4.
                IxtadorPolyline splitPolyA = (IxtadorPolyline)IxtadorShape.CreateShape(IxtadorShapeType.Polyline);
                splitPolyA.PolylinePoints.Add(leftStart);
                IxtadorPoint p1 = BasicGeometry.GetPointFromPolyParameter(lineParamA, ixtadorLineA.P1, ixtadorLineA.P2);
                splitPolyA.PolylinePoints.Add(p1);
                IxtadorPoint p2 = OtherOperations.GetPointFromPolyParameter(ixtadorPolylineB, polylineParamA);
                splitPolyA.PolylinePoints.Add(p2);
                for (int i = polylineParamA.Index; i >= 0; i--)
                {
                    splitPolyA.PolylinePoints.Add(ixtadorPolylineB.PolylinePoints[i].Copy());
                }
                IxtadorPolyline splitPolyB = (IxtadorPolyline)IxtadorShape.CreateShape(IxtadorShapeType.Polyline);
                for (int i = ixtadorPolylineB.PolylinePoints.Count - 1; i > polylineParamB.Index; i--)
                {
                    splitPolyB.PolylinePoints.Add(ixtadorPolylineB.PolylinePoints[i].Copy());
                }
                IxtadorPoint p5 = OtherOperations.GetPointFromPolyParameter(ixtadorPolylineB, polylineParamB);
                splitPolyB.PolylinePoints.Add(p5);
                IxtadorPoint p6 = BasicGeometry.GetPointFromPolyParameter(lineParamB, ixtadorLineA.P1, ixtadorLineA.P2);
                splitPolyB.PolylinePoints.Add(p6);
                splitPolyB.PolylinePoints.Add(rightStart);

                resultShapes.Add(splitPolyA);
                resultShapes.Add(splitPolyB);
            }
            else
            {
                // A after B: the first output follows the points after A.Index to the end, and the
                // second takes points 0 to B.Index before re-entering the line at B. With 6
                // points, A.Index 3 and B.Index 1, that is 4,5 and 0,1.
                IxtadorPolyline splitPolyA = (IxtadorPolyline)IxtadorShape.CreateShape(IxtadorShapeType.Polyline);
                splitPolyA.PolylinePoints.Add(leftStart);
                IxtadorPoint p1 = BasicGeometry.GetPointFromPolyParameter(lineParamA, ixtadorLineA.P1, ixtadorLineA.P2);
                splitPolyA.PolylinePoints.Add(p1);
                IxtadorPoint p2 = OtherOperations.GetPointFromPolyParameter(ixtadorPolylineB, polylineParamA);
                splitPolyA.PolylinePoints.Add(p2);
                for (int i = polylineParamA.Index + 1; i < ixtadorPolylineB.PolylinePoints.Count; i++)
                {
                    splitPolyA.PolylinePoints.Add(ixtadorPolylineB.PolylinePoints[i].Copy());
                }
                IxtadorPolyline splitPolyB = (IxtadorPolyline)IxtadorShape.CreateShape(IxtadorShapeType.Polyline);
                for (int i = 0; i <= polylineParamB.Index; i++)
                {
                    splitPolyB.PolylinePoints.Add(ixtadorPolylineB.PolylinePoints[i].Copy());
                }
                IxtadorPoint p5 = OtherOperations.GetPointFromPolyParameter(ixtadorPolylineB, polylineParamB);
                splitPolyB.PolylinePoints.Add(p5);
                IxtadorPoint p6 = BasicGeometry.GetPointFromPolyParameter(lineParamB, ixtadorLineA.P1, ixtadorLineA.P2);
                splitPolyB.PolylinePoints.Add(p6);
                splitPolyB.PolylinePoints.Add(rightStart);

                resultShapes.Add(splitPolyA);
                resultShapes.Add(splitPolyB);
            }
            // Always true, with one polyline appended when the input is closed and two when it is
            // open.
            return true;
        }
        /// <summary>
        /// Intersects line with ellipse
        /// </summary>
        public static bool IntersectLineWithEllipse(IxtadorLine ixtadorLineA, IxtadorEllipticalArc ixtadorEllipticalArc, float lineParamA, float lineParamB, float ellipseParamA, float ellipseParamB, List<IxtadorShape> resultShapes)
        {
            // Circles and circular arcs, chosen by manipulator type, get one path: into the curve
            // at A, a single arc from A to B, and out at B to rightStart.
            if (ixtadorEllipticalArc.Manipulator.ManipulatorType == IxtadorManipulatorType.Circle || ixtadorEllipticalArc.Manipulator.ManipulatorType == IxtadorManipulatorType.ArcCircle)
            {
                IxtadorPoint leftStart = ixtadorLineA.P1.Copy();
                IxtadorPoint rightStart = ixtadorLineA.P2.Copy();
                if (lineParamA > lineParamB)
                {
                    leftStart = ixtadorLineA.P2.Copy();
                    rightStart = ixtadorLineA.P1.Copy();
                }
                IxtadorPath rightPath = (IxtadorPath)IxtadorShape.CreateShape(IxtadorShapeType.Path);
                rightPath.StartPoint = leftStart.Copy();
                List<IxtadorPoint> leftPolylinePoints = new List<IxtadorPoint>();
                leftPolylinePoints.Add(leftStart);
                IxtadorPoint p1 = BasicGeometry.GetPointFromPolyParameter(lineParamA, ixtadorLineA.P1, ixtadorLineA.P2);
                leftPolylinePoints.Add(p1);
                IxtadorPoint p2 = BasicGeometry.GetPointFromEllipseParameter(ellipseParamA, ixtadorEllipticalArc.CenterPoint, ixtadorEllipticalArc.MinorAxis, ixtadorEllipticalArc.MinorAxis * ixtadorEllipticalArc.MajorAxis, ixtadorEllipticalArc.Rotation);
                leftPolylinePoints.Add(p2);
                rightPath.Paths.Add(new PolylineSubpath(leftPolylinePoints));
                float startArcAngle = ellipseParamA;
                // The sweep is forced to be at least π in size: a difference B - A smaller than π
                // is replaced by the long way round. With A = 0.2 and B = 1.0, the sweep 0.8
                // becomes 0.8 - 2π ≈ -5.48, and a sweep of -0.5 becomes ≈ 5.78. A sweep already π
                // or more is kept.
                float arcAngle = ellipseParamB - ellipseParamA;
                if (Math.Abs(arcAngle) < (float)Math.PI)
                {
                    if (arcAngle > 0f)
                    {
                        arcAngle -= (float)Math.PI * 2f;
                    }
                    else
                    {
                        arcAngle += (float)Math.PI * 2f;
                    }
                }
                rightPath.Paths.Add(new EllipticalArcSubpath(startArcAngle, arcAngle, ixtadorEllipticalArc.Rotation, ixtadorEllipticalArc.CenterPoint, ixtadorEllipticalArc.MinorAxis, ixtadorEllipticalArc.MajorAxis));
                List<IxtadorPoint> rightPolylinePoints = new List<IxtadorPoint>();
                IxtadorPoint p3 = BasicGeometry.GetPointFromEllipseParameter(ellipseParamB, ixtadorEllipticalArc.CenterPoint, ixtadorEllipticalArc.MinorAxis, ixtadorEllipticalArc.MinorAxis * ixtadorEllipticalArc.MajorAxis, ixtadorEllipticalArc.Rotation);
                rightPolylinePoints.Add(p3);
                IxtadorPoint p4 = BasicGeometry.GetPointFromPolyParameter(lineParamB, ixtadorLineA.P1, ixtadorLineA.P2);
                rightPolylinePoints.Add(p4);
                rightPolylinePoints.Add(rightStart);
                rightPath.Paths.Add(new PolylineSubpath(rightPolylinePoints));
                resultShapes.Add(rightPath);
            }
            else
            {
                // Other ellipses: IsArcCounterClockwise picks the direction. The first path takes
                // SplitEllipseArc's piece leaving A in that direction. The second takes
                // BreakEllipseArc's piece at B in the opposite direction and then leaves at B
                // toward rightStart.
                bool breakDirection = EllipseOperations.IsArcCounterClockwise(ellipseParamA, ellipseParamB, ixtadorEllipticalArc);
                IxtadorPoint leftStart = ixtadorLineA.P1.Copy();
                IxtadorPoint rightStart = ixtadorLineA.P2.Copy();
                if (lineParamA > lineParamB)
                {
                    leftStart = ixtadorLineA.P2.Copy();
                    rightStart = ixtadorLineA.P1.Copy();
                }
                IxtadorPath rightPath = (IxtadorPath)IxtadorShape.CreateShape(IxtadorShapeType.Path);
                rightPath.StartPoint = leftStart.Copy();
                List<IxtadorPoint> leftPolylinePoints = new List<IxtadorPoint>();
                leftPolylinePoints.Add(leftStart);
                IxtadorPoint p1 = BasicGeometry.GetPointFromPolyParameter(lineParamA, ixtadorLineA.P1, ixtadorLineA.P2);
                leftPolylinePoints.Add(p1);
                IxtadorPoint p2 = BasicGeometry.GetPointFromEllipseParameter(ellipseParamA, ixtadorEllipticalArc.CenterPoint, ixtadorEllipticalArc.MinorAxis, ixtadorEllipticalArc.MinorAxis * ixtadorEllipticalArc.MajorAxis, ixtadorEllipticalArc.Rotation);
                leftPolylinePoints.Add(p2);
                rightPath.Paths.Add(new PolylineSubpath(leftPolylinePoints));
                EllipticalArcSubpath arcSubpathA = EllipseOperations.SplitEllipseArc(ellipseParamA, breakDirection, ixtadorEllipticalArc);
                rightPath.Paths.Add(arcSubpathA);
                IxtadorPath subpath = (IxtadorPath)IxtadorShape.CreateShape(IxtadorShapeType.Path);
                // Start of the second path: the point at the arc's end angle (StartAngle + Angle)
                // when breakDirection is true, otherwise the point at StartAngle.
                IxtadorPoint pa = breakDirection ? BasicGeometry.GetPointFromEllipseParameter(ixtadorEllipticalArc.StartAngle + ixtadorEllipticalArc.Angle, ixtadorEllipticalArc.CenterPoint, ixtadorEllipticalArc.MinorAxis, ixtadorEllipticalArc.MinorAxis * ixtadorEllipticalArc.MajorAxis, ixtadorEllipticalArc.Rotation) : BasicGeometry.GetPointFromEllipseParameter(ixtadorEllipticalArc.StartAngle, ixtadorEllipticalArc.CenterPoint, ixtadorEllipticalArc.MinorAxis, ixtadorEllipticalArc.MinorAxis * ixtadorEllipticalArc.MajorAxis, ixtadorEllipticalArc.Rotation);
                subpath.StartPoint = pa;
                EllipticalArcSubpath arcSubpathB = EllipseOperations.BreakEllipseArc(ellipseParamB, !breakDirection, ixtadorEllipticalArc);
                subpath.Paths.Add(arcSubpathB);
                List<IxtadorPoint> rightPolylinePoints = new List<IxtadorPoint>();
                IxtadorPoint p3 = BasicGeometry.GetPointFromEllipseParameter(ellipseParamB, ixtadorEllipticalArc.CenterPoint, ixtadorEllipticalArc.MinorAxis, ixtadorEllipticalArc.MinorAxis * ixtadorEllipticalArc.MajorAxis, ixtadorEllipticalArc.Rotation);
                rightPolylinePoints.Add(p3);
                IxtadorPoint p4 = BasicGeometry.GetPointFromPolyParameter(lineParamB, ixtadorLineA.P1, ixtadorLineA.P2);
                rightPolylinePoints.Add(p4);
                rightPolylinePoints.Add(rightStart);
                subpath.Paths.Add(new PolylineSubpath(rightPolylinePoints));
                resultShapes.Add(rightPath);
                resultShapes.Add(subpath);
            }
            // True in both branches, with one path appended for circles and two for other
            // ellipses.
            return true;
        }
        /// <summary>
        /// Intersect Path And Line
        /// </summary>
        public static bool IntersectCollectionWithLine(IxtadorLine ixtadorLineA, IxtadorPath ixtadorPath, float lineParamA, float lineParamB, PathParameter pathParamA, PathParameter pathParamB, List<IxtadorShape> resultShapes)
        {
            // A closed path gets the single stitched path from IntersectPathWithLine. An open path
            // continues below and yields up to two paths.
            if (ixtadorPath.IsClosed())
                return IntersectPathWithLine(ixtadorLineA, ixtadorPath, lineParamA, lineParamB, pathParamA, pathParamB, resultShapes);
            bool breakDirection = false;
            IxtadorPoint leftStart = ixtadorLineA.P1.Copy();
            IxtadorPoint rightStart = ixtadorLineA.P2.Copy();
            // Same normalisation as the closed case: path and line parameters are swapped together
            // when A is after B. breakDirection ends up true either way.
            if (pathParamA.CompareTo(pathParamB) <= 0)
            {
                breakDirection = true;
            }
            else
            {
                PathParameter ps = pathParamA;
                pathParamA = pathParamB;
                pathParamB = ps;
                float f = lineParamA;
                lineParamA = lineParamB;
                lineParamB = f;
                breakDirection = true;
            }
            if (lineParamA > lineParamB)
            {
                leftStart = ixtadorLineA.P2.Copy();
                rightStart = ixtadorLineA.P1.Copy();
            }
            IxtadorPoint tangentPoint = new IxtadorPoint();
            // BreakPath receives tangentPoint by ref, and the value it leaves there becomes
            // fromPoint, the start of the first output. The output then runs through BreakPath's
            // pieces and a polyline from the path crossing at A to the line crossing and
            // leftStart.
            List<Subpath> breakPath = PathOperations.BreakPath(pathParamA, breakDirection, ixtadorPath, ref tangentPoint);
            IxtadorPoint fromPoint = tangentPoint.Copy();
            List<IxtadorPoint> leftPolylinePoints = new List<IxtadorPoint>();
            IxtadorPoint p2 = PathAlgorithms.ConvertPathParameter(ixtadorPath, pathParamA);
            leftPolylinePoints.Add(p2);
            IxtadorPoint p1 = BasicGeometry.GetPointFromPolyParameter(lineParamA, ixtadorLineA.P1, ixtadorLineA.P2);
            leftPolylinePoints.Add(p1);
            leftPolylinePoints.Add(leftStart);
            breakPath.Add(new PolylineSubpath(leftPolylinePoints));
            // breakPath always holds at least the polyline just added, so the first path is
            // appended whenever fromPoint is not null.
            if (breakPath.Count > 0 && fromPoint != null)
            {
                IxtadorPath leftPath = (IxtadorPath)IxtadorShape.CreateShape(IxtadorShapeType.Path);
                leftPath.StartPoint = fromPoint;
                for (int i = 0; i < breakPath.Count; i++)
                {
                    leftPath.Paths.Add(breakPath[i]);
                }
                resultShapes.Add(leftPath);
            }

            // Second output: from rightStart to the line crossing at B, then the path crossing at
            // B, then SplitPath's pieces from B with flag false.
            List<Subpath> resampleSubpaths = new List<Subpath>();
            List<IxtadorPoint> rightPolylinePoints = new List<IxtadorPoint>();
            rightPolylinePoints.Add(rightStart);
            IxtadorPoint p3 = BasicGeometry.GetPointFromPolyParameter(lineParamB, ixtadorLineA.P1, ixtadorLineA.P2);
            rightPolylinePoints.Add(p3);
            IxtadorPoint p4 = PathAlgorithms.ConvertPathParameter(ixtadorPath, pathParamB);
            rightPolylinePoints.Add(p4);
            resampleSubpaths.Add(new PolylineSubpath(rightPolylinePoints));
            // The second path starts at rightStart, the first point of its polyline, rather than
            // at tangentPoint.
            fromPoint = rightPolylinePoints[0].Copy();
            // tangentPoint still holds BreakPath's value when it is passed in, and SplitPath may
            // overwrite it.
            resampleSubpaths.AddRange(PathOperations.SplitPath(pathParamB, !breakDirection, ixtadorPath, ref tangentPoint));
            if (resampleSubpaths.Count > 0 && tangentPoint != null)
            {
                IxtadorPath path = (IxtadorPath)IxtadorShape.CreateShape(IxtadorShapeType.Path);
                path.StartPoint = fromPoint;
                for (int i = 0; i < resampleSubpaths.Count; i++)
                {
                    path.Paths.Add(resampleSubpaths[i]);
                }
                resultShapes.Add(path);
            }
            // Always true, having appended up to two paths.
            return true;
        }
    }
}
