/*
 * Builds a single joined shape from a line and a second shape (another line, a path or a Bezier
 * path), given which pair of endpoints is closest and a ClosingOption. Each method first branches
 * on the closest type, which fixes the order in which the line and the other shape are walked so
 * that the touching ends meet. It then branches on the option. ExtendAndTrim hands the gap to
 * helper methods together with the shared conflictDataInfo. MakeItDiscontinuous keeps both
 * touching ends, so the gap becomes a straight segment. MakeItContinuous drops the line's touching
 * end. The methods share no state and only return new shapes; the path and Bezier joins can return
 * null.
 */
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using System;
using System.Collections.Generic;

namespace ScanMaster.Data.Util
{
    public sealed partial class JoiningAlgorithm
    {
        #region Join Line with Line

        /// <summary>
        /// Builds one polyline from two lines, starting at the far end of line1, passing through
        /// the touching ends and ending at the far end of line2. The closest-type argument picks
        /// which ends touch, so the caller must pass the pair that really is nearest. With
        /// ClosingOption.MakeItContinuous no gap vertex is added, so the result runs straight from line1's near
        /// end to line2's far end.
        /// </summary>
        static IxtadorShape JoinLineWithLine(IxtadorLine line1, IxtadorLine line2, ShapesClosestType line1ToLine2ClosestType, float closingTolerance, ClosingOption option, JoinConflictDataInfo conflictDataInfo)
        {
            // All four endpoint distances are computed up front, but each branch reads only the
            // one for its own touching pair. That value is compared with exactly zero, so any
            // nonzero gap, however small, counts as a gap and no tolerance is applied.
            float distanceStart1Start2 = line1.StartPoint.DistanceTo(line2.StartPoint);
            float distanceStart1End2 = line1.StartPoint.DistanceTo(line2.EndPoint);
            float distanceEnd1Start2 = line1.EndPoint.DistanceTo(line2.StartPoint);
            float distanceEnd1End2 = line1.EndPoint.DistanceTo(line2.EndPoint);
            // The result is always a fresh polyline from the factory. The cast relies on the
            // factory returning an IxtadorPolyline for the Polyline type.
            IxtadorPolyline joinedShape = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);

            // StartStart: line1 is walked backwards so that its start meets line2's start, and
            // line2 is then walked forwards to its end.
            if (line1ToLine2ClosestType == ShapesClosestType.StartStart)
            {
                // Points are added as Clone() results rather than the input instances, and the
                // same pattern is used for every vertex in this file.
                joinedShape.Vertices.Add(line1.EndPoint.Clone());
                joinedShape.Vertices.Add(line1.StartPoint.Clone());
                if (distanceStart1Start2 != 0)
                {
                    if (option == ClosingOption.ExtendAndTrim)
                    {
                        // For each line the touching end is passed first and the far end second;
                        // every branch keeps this order. The helper runs before line2's far end is
                        // appended below, so anything it adds to joinedShape sits between line1's
                        // near end and that far end.
                        LineLineExtendOrTrim(line1.StartPoint, line1.EndPoint, line2.StartPoint, line2.EndPoint, closingTolerance, conflictDataInfo, joinedShape);
                    }
                    else if (option == ClosingOption.MakeItDiscontinuous)
                    {
                        // MakeItDiscontinuous keeps line2's near end, so the gap becomes its own
                        // straight segment. MakeItContinuous reaches none of these inner branches
                        // and adds nothing here.
                        joinedShape.Vertices.Add(line2.StartPoint.Clone());
                    }
                }
                else if (option == ClosingOption.ExtendAndTrim)
                {
                    // When the ends already coincide under ExtendAndTrim, a conflict entry is still
                    // recorded, with the shared point as the joint and no second point.
                    UpdateConflictData(line1.StartPoint, line1.EndPoint, line2.StartPoint, line2.EndPoint, line1.StartPoint, null, conflictDataInfo);
                    UpdateResultShapeAndJoiningInfo(joinedShape, line1ToLine2ClosestType, conflictDataInfo);
                }
                // When the ends coincide, only line1's copy of the shared point is in the list, so
                // no repeated vertex appears. Line2's far end always closes the polyline.
                joinedShape.Vertices.Add(line2.EndPoint.Clone());
            }
            else if (line1ToLine2ClosestType == ShapesClosestType.StartEnd)
            {
                // StartEnd: line1 is walked backwards and line2 is also walked backwards, from its
                // touching end to its start. The result is line1.End, line1.Start, then optionally
                // line2.End, then line2.Start.
                joinedShape.Vertices.Add(line1.EndPoint.Clone());
                joinedShape.Vertices.Add(line1.StartPoint.Clone());
                if (distanceStart1End2 != 0)
                {
                    if (option == ClosingOption.ExtendAndTrim)
                    {
                        // Line2's points are swapped here because its end, not its start, is the
                        // touching end.
                        LineLineExtendOrTrim(line1.StartPoint, line1.EndPoint, line2.EndPoint, line2.StartPoint, closingTolerance, conflictDataInfo, joinedShape);
                    }
                    else if (option == ClosingOption.MakeItDiscontinuous)
                    {
                        joinedShape.Vertices.Add(line2.EndPoint.Clone());
                    }
                }
                else if (option == ClosingOption.ExtendAndTrim)
                {
                    UpdateConflictData(line1.StartPoint, line1.EndPoint, line2.EndPoint, line2.StartPoint, line1.StartPoint, null, conflictDataInfo);
                    UpdateResultShapeAndJoiningInfo(joinedShape, line1ToLine2ClosestType, conflictDataInfo);
                }
                joinedShape.Vertices.Add(line2.StartPoint.Clone());
            }
            else if (line1ToLine2ClosestType == ShapesClosestType.EndStart)
            {
                // EndStart: both lines are walked forwards. Example: line1 (0,0)-(10,0) and line2
                // (12,0)-(20,0), with a gap of 2. MakeItDiscontinuous gives
                // (0,0),(10,0),(12,0),(20,0), and MakeItContinuous gives (0,0),(10,0),(20,0).
                joinedShape.Vertices.Add(line1.StartPoint.Clone());
                joinedShape.Vertices.Add(line1.EndPoint.Clone());
                if (distanceEnd1Start2 != 0)
                {
                    if (option == ClosingOption.ExtendAndTrim)
                    {
                        LineLineExtendOrTrim(line1.EndPoint, line1.StartPoint, line2.StartPoint, line2.EndPoint, closingTolerance, conflictDataInfo, joinedShape);
                    }
                    else if (option == ClosingOption.MakeItDiscontinuous)
                    {
                        joinedShape.Vertices.Add(line2.StartPoint.Clone());
                    }
                }
                else if (option == ClosingOption.ExtendAndTrim)
                {
                    UpdateConflictData(line1.EndPoint, line1.StartPoint, line2.StartPoint, line2.EndPoint, line1.EndPoint, null, conflictDataInfo);
                    UpdateResultShapeAndJoiningInfo(joinedShape, line1ToLine2ClosestType, conflictDataInfo);
                }
                joinedShape.Vertices.Add(line2.EndPoint.Clone());
            }
            else if (line1ToLine2ClosestType == ShapesClosestType.EndEnd)
            {
                // EndEnd: line1 is walked forwards and line2 backwards, so the polyline ends at
                // line2's start.
                joinedShape.Vertices.Add(line1.StartPoint.Clone());
                joinedShape.Vertices.Add(line1.EndPoint.Clone());
                if (distanceEnd1End2 != 0)
                {
                    if (option == ClosingOption.ExtendAndTrim)
                    {
                        LineLineExtendOrTrim(line1.EndPoint, line1.StartPoint, line2.EndPoint, line2.StartPoint, closingTolerance, conflictDataInfo, joinedShape);
                    }
                    else if (option == ClosingOption.MakeItDiscontinuous)
                    {
                        joinedShape.Vertices.Add(line2.EndPoint.Clone());
                    }
                }
                else if (option == ClosingOption.ExtendAndTrim)
                {
                    UpdateConflictData(line1.EndPoint, line1.StartPoint, line2.EndPoint, line2.StartPoint, line1.EndPoint, null, conflictDataInfo);
                    UpdateResultShapeAndJoiningInfo(joinedShape, line1ToLine2ClosestType, conflictDataInfo);
                }
                joinedShape.Vertices.Add(line2.StartPoint.Clone());
            }
            // This is the last step and sees the finished vertex list. It also runs when the
            // closest type matches none of the four branches; in that case the polyline passed in
            // has no vertices.
            UpdateResultShapeAndJoiningInfo(joinedShape, line1ToLine2ClosestType, conflictDataInfo);

            return joinedShape;
        }

        #endregion

        #region Join Line with Path

        /// <summary>
        /// Joins a line onto the start or end of a path and returns a path. The line is prepended
        /// when it touches the path start and appended when it touches the path end. All edits are
        /// made on path.Clone() rather than on the path argument. If the first or last subpath is a
        /// polyline, the line's points are merged into it; otherwise a new polyline subpath is
        /// inserted or added. For ExtendAndTrim, the helper's result is used when it is non-null;
        /// otherwise the method falls back to the MakeItDiscontinuous steps.
        /// </summary>
        private static IxtadorShape JoinLineWithPath(IxtadorLine line, IxtadorPath path, ShapesClosestType lineToPathClosestType, float closingTolerance, ClosingOption option, JoinConflictDataInfo conflictDataInfo)
        {
            // Stays null, and is returned as null, when the path has no subpaths or the closest
            // type matches none of the four branches.
            IxtadorPath joinedShape = null;
            // Scratch list used only when the touched subpath is not a polyline, to build the new
            // polyline subpath. Only one option block runs per call, so the list is filled at most
            // once.
            var pathVertexList = new List<IxtadorPoint>();

            if (path.SubpathList.Count > 0)
            {
                // The start comes from the path's own StartPointOfPath and the end from the last
                // subpath's SubpathEndPoint. These are the points a newly made subpath has to
                // meet.
                IxtadorPoint pathStartPoint = path.StartPointOfPath;
                IxtadorPoint pathEndPoint = path.SubpathList[path.SubpathList.Count - 1].SubpathEndPoint;

                // StartStart: the line is prepended reversed, so its far end becomes the new start
                // of the path.
                if (lineToPathClosestType == ShapesClosestType.StartStart)
                {
                    if (option == ClosingOption.ExtendAndTrim)
                    {
                        // The helper may return null. The null check in the next condition then
                        // sends this case through the MakeItDiscontinuous steps.
                        joinedShape = FindPathShapeOfLinePathExtendTrimOption(line, path, closingTolerance, conflictDataInfo, GapClosingTypeOfLineArc.StartStart);
                    }

                    // This block runs for MakeItDiscontinuous, and for ExtendAndTrim only when the
                    // helper gave no shape.
                    if (option == ClosingOption.MakeItDiscontinuous || (joinedShape == null && option == ClosingOption.ExtendAndTrim))
                    {
                        joinedShape = (IxtadorPath)path.Clone();
                        // When the first subpath is already a polyline, the line is merged into it
                        // instead of adding a subpath.
                        if (joinedShape.SubpathList[0].SubpathType == SubpathType.Polyline)
                        {
                            var joiningPolyline = (IxtadorPolyline)FindShapeOfSubPath(joinedShape, 0);
                            // After this insert, index 1 holds the former first vertex, so the
                            // next check compares the line's start with the old path start. The
                            // start point is inserted only when the two differ, which avoids a
                            // repeated vertex.
                            joiningPolyline.Vertices.Insert(0, line.EndPoint.Clone());
                            if (!line.StartPoint.Equals(joiningPolyline.Vertices[1]))
                            {
                                joiningPolyline.Vertices.Insert(1, line.StartPoint.Clone());
                            }
                            // The edited polyline is stored back into subpath 0 with SetShape.
                            joinedShape.SubpathList[0].SetShape(joiningPolyline);
                            // StartPointOfPath is kept apart from the subpaths, so it has to move
                            // to the prepended vertex; otherwise it would still name the old
                            // start.
                            joinedShape.StartPointOfPath = joiningPolyline.Vertices[0].Clone();
                        }
                        else
                        {
                            // A new subpath runs from the line's far end to its near end, then on
                            // to pathStartPoint so that it meets the old first subpath. If the
                            // line start equals the path start, the list has only two points and
                            // already ends there.
                            pathVertexList.Add(line.EndPoint.Clone());
                            pathVertexList.Add(line.StartPoint.Clone());
                            if (!line.StartPoint.Equals(pathStartPoint))
                            {
                                pathVertexList.Add(pathStartPoint.Clone());
                            }
                            var pathToAdd = new PolylineSubpath(pathVertexList);
                            // Inserted at index 0 because it now precedes every existing subpath.
                            joinedShape.SubpathList.Insert(0, pathToAdd);
                            joinedShape.StartPointOfPath = pathVertexList[0].Clone();
                        }
                    }

                    // MakeItContinuous drops the line's near end, so the line's far end is joined to the path
                    // start by one straight segment.
                    if (option == ClosingOption.MakeItContinuous)
                    {
                        // The options are exclusive, so this block never overwrites a result from
                        // the blocks above.
                        joinedShape = (IxtadorPath)path.Clone();
                        if (joinedShape.SubpathList[0].SubpathType == SubpathType.Polyline)
                        {
                            var joiningPolyline = (IxtadorPolyline)FindShapeOfSubPath(joinedShape, 0);
                            // Only the line's far end is inserted, so the former first vertex
                            // follows it directly as one straight segment.
                            joiningPolyline.Vertices.Insert(0, line.EndPoint.Clone());
                            joinedShape.SubpathList[0].SetShape(joiningPolyline);
                            joinedShape.StartPointOfPath = joiningPolyline.Vertices[0].Clone();
                        }
                        else
                        {
                            // The same idea without a polyline to merge into: a two-point subpath
                            // from the line's far end to the path start.
                            pathVertexList.Add(line.EndPoint.Clone());
                            pathVertexList.Add(pathStartPoint.Clone());
                            var pathToAdd = new PolylineSubpath(pathVertexList);
                            joinedShape.SubpathList.Insert(0, pathToAdd);
                            joinedShape.StartPointOfPath = pathVertexList[0].Clone();
                        }
                    }
                }
                else if (lineToPathClosestType == ShapesClosestType.StartEnd)
                {
                    // StartEnd: the line is appended after the path end and walked forwards from
                    // its start. The path start does not change, so StartPointOfPath is not
                    // touched in this branch or in EndEnd.
                    if (option == ClosingOption.ExtendAndTrim)
                    {
                        joinedShape = FindPathShapeOfLinePathExtendTrimOption(line, path, closingTolerance, conflictDataInfo, GapClosingTypeOfLineArc.StartEnd);
                    }

                    if (option == ClosingOption.MakeItDiscontinuous || (joinedShape == null && option == ClosingOption.ExtendAndTrim))
                    {
                        joinedShape = (IxtadorPath)path.Clone();
                        if (joinedShape.SubpathList[joinedShape.SubpathList.Count - 1].SubpathType == SubpathType.Polyline)
                        {
                            var joiningPolyline = (IxtadorPolyline)FindShapeOfSubPath(joinedShape, joinedShape.SubpathList.Count - 1);
                            // Compares the line's start with the last vertex of the last polyline
                            // subpath, and skips it when the two are the same point.
                            if (!line.StartPoint.Equals(joiningPolyline.Vertices[joiningPolyline.Vertices.Count - 1]))
                            {
                                joiningPolyline.Vertices.Add(line.StartPoint.Clone());
                            }
                            joiningPolyline.Vertices.Add(line.EndPoint.Clone());
                            joinedShape.SubpathList[joinedShape.SubpathList.Count - 1].SetShape(joiningPolyline);
                        }
                        else
                        {
                            // The new subpath begins at pathEndPoint so that it continues from
                            // where the previous subpath ends.
                            pathVertexList.Add(pathEndPoint.Clone());
                            if (!line.StartPoint.Equals(pathEndPoint))
                            {
                                pathVertexList.Add(line.StartPoint.Clone());
                            }
                            pathVertexList.Add(line.EndPoint.Clone());
                            var pathToAdd = new PolylineSubpath(pathVertexList);
                            // Added at the end of SubpathList, after every existing subpath.
                            joinedShape.SubpathList.Add(pathToAdd);
                        }
                    }

                    if (option == ClosingOption.MakeItContinuous)
                    {
                        joinedShape = (IxtadorPath)path.Clone();
                        if (joinedShape.SubpathList[joinedShape.SubpathList.Count - 1].SubpathType == SubpathType.Polyline)
                        {
                            var joiningPolyline = (IxtadorPolyline)FindShapeOfSubPath(joinedShape, joinedShape.SubpathList.Count - 1);
                            // MakeItContinuous appends only the line's far end, joined to the old
                            // last vertex by one segment.
                            joiningPolyline.Vertices.Add(line.EndPoint.Clone());
                            joinedShape.SubpathList[joinedShape.SubpathList.Count - 1].SetShape(joiningPolyline);
                        }
                        else
                        {
                            // A two-point subpath from the path end to the line's far end.
                            pathVertexList.Add(pathEndPoint.Clone());
                            pathVertexList.Add(line.EndPoint.Clone());
                            var pathToAdd = new PolylineSubpath(pathVertexList);
                            joinedShape.SubpathList.Add(pathToAdd);
                        }
                    }
                }
                else if (lineToPathClosestType == ShapesClosestType.EndStart)
                {
                    // EndStart: the line is prepended walking forwards, so line.StartPoint becomes
                    // the new start of the path.
                    if (option == ClosingOption.ExtendAndTrim)
                    {
                        joinedShape = FindPathShapeOfLinePathExtendTrimOption(line, path, closingTolerance, conflictDataInfo, GapClosingTypeOfLineArc.EndStart);
                    }

                    if (option == ClosingOption.MakeItDiscontinuous || (joinedShape == null && option == ClosingOption.ExtendAndTrim))
                    {
                        joinedShape = (IxtadorPath)path.Clone();
                        if (joinedShape.SubpathList[0].SubpathType == SubpathType.Polyline)
                        {
                            var joiningPolyline = (IxtadorPolyline)FindShapeOfSubPath(joinedShape, 0);
                            // Example: the first polyline subpath is (5,5),(8,5) and the line is
                            // (0,5)-(4,5). Inserting gives (0,5),(5,5),(8,5), and because (4,5)
                            // differs from (5,5) it is inserted at index 1, giving
                            // (0,5),(4,5),(5,5),(8,5).
                            joiningPolyline.Vertices.Insert(0, line.StartPoint.Clone());
                            if (!line.EndPoint.Equals(joiningPolyline.Vertices[1]))
                            {
                                joiningPolyline.Vertices.Insert(1, line.EndPoint.Clone());
                            }
                            joinedShape.SubpathList[0].SetShape(joiningPolyline);
                            joinedShape.StartPointOfPath = joiningPolyline.Vertices[0].Clone();
                        }
                        else
                        {
                            // The line is walked start to end, then the subpath runs on to
                            // pathStartPoint unless the line's end already equals it.
                            pathVertexList.Add(line.StartPoint.Clone());
                            pathVertexList.Add(line.EndPoint.Clone());
                            if (!line.EndPoint.Equals(pathStartPoint))
                            {
                                pathVertexList.Add(pathStartPoint.Clone());
                            }
                            var pathToAdd = new PolylineSubpath(pathVertexList);
                            joinedShape.SubpathList.Insert(0, pathToAdd);
                            joinedShape.StartPointOfPath = pathVertexList[0].Clone();
                        }
                    }

                    if (option == ClosingOption.MakeItContinuous)
                    {
                        joinedShape = (IxtadorPath)path.Clone();
                        if (joinedShape.SubpathList[0].SubpathType == SubpathType.Polyline)
                        {
                            var joiningPolyline = (IxtadorPolyline)FindShapeOfSubPath(joinedShape, 0);
                            // Only the line's far end (its start here) is prepended, and
                            // StartPointOfPath follows it.
                            joiningPolyline.Vertices.Insert(0, line.StartPoint.Clone());
                            joinedShape.SubpathList[0].SetShape(joiningPolyline);
                            joinedShape.StartPointOfPath = joiningPolyline.Vertices[0].Clone();
                        }
                        else
                        {
                            pathVertexList.Add(line.StartPoint.Clone());
                            pathVertexList.Add(pathStartPoint.Clone());
                            var pathToAdd = new PolylineSubpath(pathVertexList);
                            joinedShape.SubpathList.Insert(0, pathToAdd);
                            joinedShape.StartPointOfPath = pathVertexList[0].Clone();
                        }
                    }
                }
                else if (lineToPathClosestType == ShapesClosestType.EndEnd)
                {
                    // EndEnd: the line is appended reversed, from its end back to its start.
                    if (option == ClosingOption.ExtendAndTrim)
                    {
                        joinedShape = FindPathShapeOfLinePathExtendTrimOption(line, path, closingTolerance, conflictDataInfo, GapClosingTypeOfLineArc.EndEnd);
                    }

                    if (option == ClosingOption.MakeItDiscontinuous || (joinedShape == null && option == ClosingOption.ExtendAndTrim))
                    {
                        joinedShape = (IxtadorPath)path.Clone();
                        if (joinedShape.SubpathList[joinedShape.SubpathList.Count - 1].SubpathType == SubpathType.Polyline)
                        {
                            var joiningPolyline = (IxtadorPolyline)FindShapeOfSubPath(joinedShape, joinedShape.SubpathList.Count - 1);
                            if (!line.EndPoint.Equals(joiningPolyline.Vertices[joiningPolyline.Vertices.Count - 1]))
                            {
                                // The line's touching end is added only when it differs from the
                                // polyline's last vertex.
                                joiningPolyline.Vertices.Add(line.EndPoint.Clone());
                            }
                            // The line's start is always the final vertex and the new end of the
                            // path.
                            joiningPolyline.Vertices.Add(line.StartPoint.Clone());
                            joinedShape.SubpathList[joinedShape.SubpathList.Count - 1].SetShape(joiningPolyline);
                        }
                        else
                        {
                            // The new subpath starts at pathEndPoint, passes the line's end if
                            // that is a different point, and finishes at the line's start.
                            pathVertexList.Add(pathEndPoint.Clone());
                            if (!line.EndPoint.Equals(pathEndPoint))
                            {
                                pathVertexList.Add(line.EndPoint.Clone());
                            }
                            pathVertexList.Add(line.StartPoint.Clone());
                            var pathToAdd = new PolylineSubpath(pathVertexList);
                            joinedShape.SubpathList.Add(pathToAdd);
                        }
                    }

                    if (option == ClosingOption.MakeItContinuous)
                    {
                        joinedShape = (IxtadorPath)path.Clone();
                        if (joinedShape.SubpathList[joinedShape.SubpathList.Count - 1].SubpathType == SubpathType.Polyline)
                        {
                            var joiningPolyline = (IxtadorPolyline)FindShapeOfSubPath(joinedShape, joinedShape.SubpathList.Count - 1);
                            // MakeItContinuous appends only the line's start, bridging straight
                            // from the old last vertex.
                            joiningPolyline.Vertices.Add(line.StartPoint.Clone());
                            joinedShape.SubpathList[joinedShape.SubpathList.Count - 1].SetShape(joiningPolyline);
                        }
                        else
                        {
                            pathVertexList.Add(pathEndPoint.Clone());
                            pathVertexList.Add(line.StartPoint.Clone());
                            var pathToAdd = new PolylineSubpath(pathVertexList);
                            joinedShape.SubpathList.Add(pathToAdd);
                        }
                    }
                }
            }
            // Null here means there were no subpaths or the closest type matched no branch.
            return joinedShape;
        }

        #endregion

        #region Join Line with BezierPath

        /// <summary>
        /// Builds a new path from a Bezier path's control points and a line. There is no
        /// extend/trim step here, so ExtendAndTrim behaves exactly like MakeItDiscontinuous. If there are no
        /// control points the method returns null, and any closest type outside the four handled
        /// ones also returns null.
        /// </summary>
        private static IxtadorShape JoinLineWithBezierPath(IxtadorLine line, IxtadorBezierPath bezierpath, ShapesClosestType lineToBezierPathClosestType, ClosingOption option, JoinConflictDataInfo conflictDataInfo)
        {
            // Remains null when there are no control points, or when neither the closest type nor
            // the option matches a branch.
            IxtadorPath joinedShape = null;
            var pathVertexList = new List<IxtadorPoint>();

            // Control point 0 is treated as the curve's start and the last control point as its
            // end, wherever the line is attached.
            IList<IxtadorPoint> bezierControlPoints = bezierpath.ControlPoints;
            if (bezierControlPoints.Count > 0)
            {
                // create bezierpath
                if (lineToBezierPathClosestType == ShapesClosestType.StartStart)
                {
                    if (option == ClosingOption.MakeItDiscontinuous || option == ClosingOption.ExtendAndTrim)
                    {
                        // Unlike the path join, a fresh path is built from the factory, and the
                        // Bezier path argument is only read.
                        joinedShape = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        pathVertexList.Add(line.EndPoint.Clone());
                        pathVertexList.Add(line.StartPoint.Clone());
                        // There is no equality check here, so if the line's start equals control
                        // point 0, the polyline repeats that point.
                        pathVertexList.Add(bezierControlPoints[0].Clone());

                        // The path starts at the line's far end, because the line comes before the
                        // curve.
                        joinedShape.StartPointOfPath = pathVertexList[0].Clone();
                        var pathToAdd = new PolylineSubpath(pathVertexList);
                        joinedShape.SubpathList.Add(pathToAdd);

                        // Cubic segments take control points in groups of four that share
                        // endpoints: points i, i+1, i+2 and i+3, with i stepping by 3. With 7
                        // points, i is 0 and then 3, giving segments 0-3 and 3-6. Fewer than 4
                        // points gives no segment. Control points are passed without Clone().
                        for (int i = 0; i < bezierControlPoints.Count - 3; i += 3)
                        {
                            IxtadorPoint p0 = bezierControlPoints[i];
                            IxtadorPoint p1 = bezierControlPoints[i + 1];
                            IxtadorPoint p2 = bezierControlPoints[i + 2];
                            IxtadorPoint p3 = bezierControlPoints[i + 3];
                            var bezierPathSeg = new BezierSubpath(p0, p1, p2, p3);
                            joinedShape.SubpathList.Add(bezierPathSeg);
                        }
                    }
                    else if (option == ClosingOption.MakeItContinuous)
                    {
                        joinedShape = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        pathVertexList.Add(line.EndPoint.Clone());
                        // MakeItContinuous leaves out the line's near end, so the line's far end is connected
                        // straight to the curve start.
                        pathVertexList.Add(bezierControlPoints[0].Clone());

                        joinedShape.StartPointOfPath = pathVertexList[0].Clone();
                        var pathToAdd = new PolylineSubpath(pathVertexList);
                        joinedShape.SubpathList.Add(pathToAdd);

                        // The same segment construction as above, placed after the two-point
                        // polyline.
                        for (int i = 0; i < bezierControlPoints.Count - 3; i += 3)
                        {
                            IxtadorPoint p0 = bezierControlPoints[i];
                            IxtadorPoint p1 = bezierControlPoints[i + 1];
                            IxtadorPoint p2 = bezierControlPoints[i + 2];
                            IxtadorPoint p3 = bezierControlPoints[i + 3];
                            var bezierPathSeg = new BezierSubpath(p0, p1, p2, p3);
                            joinedShape.SubpathList.Add(bezierPathSeg);
                        }
                    }
                }
                else if (lineToBezierPathClosestType == ShapesClosestType.StartEnd)
                {
                    if (option == ClosingOption.MakeItDiscontinuous || option == ClosingOption.ExtendAndTrim)
                    {
                        joinedShape = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        // StartEnd: the curve comes first, then the line walked forwards.
                        for (int i = 0; i < bezierControlPoints.Count - 3; i += 3)
                        {
                            IxtadorPoint p0 = bezierControlPoints[i];
                            IxtadorPoint p1 = bezierControlPoints[i + 1];
                            IxtadorPoint p2 = bezierControlPoints[i + 2];
                            IxtadorPoint p3 = bezierControlPoints[i + 3];
                            var bezierPathSeg = new BezierSubpath(p0, p1, p2, p3);
                            joinedShape.SubpathList.Add(bezierPathSeg);
                        }
                        // The path starts at control point 0, because the curve now comes first.
                        joinedShape.StartPointOfPath = bezierControlPoints[0].Clone();

                        // The joining polyline begins at the last control point, goes to the
                        // line's touching start, and ends at the line's far end.
                        pathVertexList.Add(bezierControlPoints[bezierControlPoints.Count - 1].Clone());
                        pathVertexList.Add(line.StartPoint.Clone());
                        pathVertexList.Add(line.EndPoint.Clone());

                        var pathToAdd = new PolylineSubpath(pathVertexList);
                        joinedShape.SubpathList.Add(pathToAdd);
                    }
                    else if (option == ClosingOption.MakeItContinuous)
                    {
                        joinedShape = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        for (int i = 0; i < bezierControlPoints.Count - 3; i += 3)
                        {
                            IxtadorPoint p0 = bezierControlPoints[i];
                            IxtadorPoint p1 = bezierControlPoints[i + 1];
                            IxtadorPoint p2 = bezierControlPoints[i + 2];
                            IxtadorPoint p3 = bezierControlPoints[i + 3];
                            var bezierPathSeg = new BezierSubpath(p0, p1, p2, p3);
                            joinedShape.SubpathList.Add(bezierPathSeg);
                        }
                        joinedShape.StartPointOfPath = bezierControlPoints[0].Clone();

                        // MakeItContinuous goes straight from the last control point to the line's
                        // far end.
                        pathVertexList.Add(bezierControlPoints[bezierControlPoints.Count - 1].Clone());
                        pathVertexList.Add(line.EndPoint.Clone());

                        var pathToAdd = new PolylineSubpath(pathVertexList);
                        joinedShape.SubpathList.Add(pathToAdd);
                    }
                }
                else if (lineToBezierPathClosestType == ShapesClosestType.EndStart)
                {
                    if (option == ClosingOption.MakeItDiscontinuous || option == ClosingOption.ExtendAndTrim)
                    {
                        joinedShape = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        // EndStart: the line is walked forwards into control point 0, again with
                        // no equality check on the touching point.
                        pathVertexList.Add(line.StartPoint.Clone());
                        pathVertexList.Add(line.EndPoint.Clone());
                        pathVertexList.Add(bezierControlPoints[0].Clone());

                        joinedShape.StartPointOfPath = pathVertexList[0].Clone();
                        var pathToAdd = new PolylineSubpath(pathVertexList);
                        joinedShape.SubpathList.Add(pathToAdd);

                        for (int i = 0; i < bezierControlPoints.Count - 3; i += 3)
                        {
                            IxtadorPoint p0 = bezierControlPoints[i];
                            IxtadorPoint p1 = bezierControlPoints[i + 1];
                            IxtadorPoint p2 = bezierControlPoints[i + 2];
                            IxtadorPoint p3 = bezierControlPoints[i + 3];
                            var bezierPathSeg = new BezierSubpath(p0, p1, p2, p3);
                            joinedShape.SubpathList.Add(bezierPathSeg);
                        }
                    }
                    else if (option == ClosingOption.MakeItContinuous)
                    {
                        joinedShape = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        // Only the line's far end (its start) is kept, joined straight to control
                        // point 0.
                        pathVertexList.Add(line.StartPoint.Clone());
                        pathVertexList.Add(bezierControlPoints[0].Clone());

                        joinedShape.StartPointOfPath = pathVertexList[0].Clone();
                        var pathToAdd = new PolylineSubpath(pathVertexList);
                        joinedShape.SubpathList.Add(pathToAdd);

                        for (int i = 0; i < bezierControlPoints.Count - 3; i += 3)
                        {
                            IxtadorPoint p0 = bezierControlPoints[i];
                            IxtadorPoint p1 = bezierControlPoints[i + 1];
                            IxtadorPoint p2 = bezierControlPoints[i + 2];
                            IxtadorPoint p3 = bezierControlPoints[i + 3];
                            var bezierPathSeg = new BezierSubpath(p0, p1, p2, p3);
                            joinedShape.SubpathList.Add(bezierPathSeg);
                        }
                    }
                }
                else if (lineToBezierPathClosestType == ShapesClosestType.EndEnd)
                {
                    if (option == ClosingOption.MakeItDiscontinuous || option == ClosingOption.ExtendAndTrim)
                    {
                        // EndEnd: the curve comes first, then the line reversed.
                        joinedShape = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        for (int i = 0; i < bezierControlPoints.Count - 3; i += 3)
                        {
                            IxtadorPoint p0 = bezierControlPoints[i];
                            IxtadorPoint p1 = bezierControlPoints[i + 1];
                            IxtadorPoint p2 = bezierControlPoints[i + 2];
                            IxtadorPoint p3 = bezierControlPoints[i + 3];
                            var bezierPathSeg = new BezierSubpath(p0, p1, p2, p3);
                            joinedShape.SubpathList.Add(bezierPathSeg);
                        }
                        joinedShape.StartPointOfPath = bezierControlPoints[0].Clone();

                        // The polyline runs from the last control point to the line's touching end
                        // and finishes at the line's start.
                        pathVertexList.Add(bezierControlPoints[bezierControlPoints.Count - 1].Clone());
                        pathVertexList.Add(line.EndPoint.Clone());
                        pathVertexList.Add(line.StartPoint.Clone());

                        var pathToAdd = new PolylineSubpath(pathVertexList);
                        joinedShape.SubpathList.Add(pathToAdd);
                    }
                    else if (option == ClosingOption.MakeItContinuous)
                    {
                        joinedShape = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        for (int i = 0; i < bezierControlPoints.Count - 3; i += 3)
                        {
                            IxtadorPoint p0 = bezierControlPoints[i];
                            IxtadorPoint p1 = bezierControlPoints[i + 1];
                            IxtadorPoint p2 = bezierControlPoints[i + 2];
                            IxtadorPoint p3 = bezierControlPoints[i + 3];
                            var bezierPathSeg = new BezierSubpath(p0, p1, p2, p3);
                            joinedShape.SubpathList.Add(bezierPathSeg);
                        }
                        joinedShape.StartPointOfPath = bezierControlPoints[0].Clone();

                        // MakeItContinuous drops the line's end and bridges straight from the last
                        // control point to the line's start.
                        pathVertexList.Add(bezierControlPoints[bezierControlPoints.Count - 1].Clone());
                        pathVertexList.Add(line.StartPoint.Clone());

                        var pathToAdd = new PolylineSubpath(pathVertexList);
                        joinedShape.SubpathList.Add(pathToAdd);
                    }
                }
            }
            // The new path, or null if there were no control points or no branch matched.
            return joinedShape;
        }

        #endregion
    }
}
