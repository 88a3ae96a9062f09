/*
 * Joins two shapes into one IxtadorPath so that the pair of endpoints named by a ShapesClosestType
 * value meet, ordering and reversing the pieces so the result can be traced in one direction. The
 * ClosingOption picks the layout: ExtendAndTrim first asks a Find…ExtendTrimOption helper for a
 * combined result and falls back to a direct layout when that gives null, while the other options
 * go straight to a layout. JoinPathWithShape and JoinBezierpathWithShape route by the second
 * shape's type to a pairwise join method. When they pass the operands in swapped order, they first
 * convert the closest type with GetReversedTypeOfTheShapeClosestType. Unrouted shape types,
 * unmatched closest types and, in JoinPathWithPath, empty paths give null.
 */
using Ixtador.Framework;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using System.Collections.Generic;

namespace ScanMaster.Data.Util
{
    public sealed partial class JoiningAlgorithm
    {
        /// <summary>
        /// Builds a path from the line and a clone of the arc, laid out so that the line end and
        /// arc end named by lineToArcClosestType meet. In the discontinuous layout the polyline
        /// keeps both line points and adds a segment from the near line point to the arc's near
        /// end. In the continuous layout the near line point is left out, so the polyline runs
        /// straight from the far line point to the arc end. Only one closest-type block can match,
        /// so the shared point and subpath lists are still empty when a branch fills them.
        /// </summary>
        private static IxtadorShape JoinLineWithEllipticalArc(IxtadorLine line, IxtadorEllipticalArc ellipticalArc,
            ShapesClosestType lineToArcClosestType, float closingTolerance, ClosingOption option,
            JoinConflictDataInfo conflictDataInfo)
        {
            // The arc's endpoints are evaluated at its start angle and at start plus sweep; with
            // StartAngle 30 and SweepAngle 90 the end point lies at angle 120.
            IxtadorPoint ellipticalArcStartPoint = GetPointOfEllipticalArc(ellipticalArc, ellipticalArc.StartAngle);
            IxtadorPoint ellipticalArcEndPoint = GetPointOfEllipticalArc(ellipticalArc, ellipticalArc.StartAngle + ellipticalArc.SweepAngle);
            IxtadorPath resultPath = null;
            List<IxtadorPoint> pointList = new List<IxtadorPoint>();
            List<Subpath> subPathList = new List<Subpath>();

            // StartStart: the line is traversed backwards, from its end point to its start point,
            // so its start meets the arc start and the arc subpath then follows in its own
            // direction.
            if (lineToArcClosestType == ShapesClosestType.StartStart)
            {
                if (option == ClosingOption.ExtendAndTrim)
                {
                    resultPath = FindPathShapeOfLineEllipticalArcExtendTrimOption(line, ellipticalArc,
                        closingTolerance, GapClosingTypeOfLineArc.StartStart);
                }
                // ExtendAndTrim tries the combined closing first, and falls back to the trim layout
                // below when that returns null. resultPath starts null, so MakeItDiscontinuous always takes this
                // branch.
                if (option == ClosingOption.MakeItDiscontinuous || (resultPath == null && option == ClosingOption.ExtendAndTrim))
                {
                    // StartPointOfPath repeats the first polyline point, so the path opens exactly
                    // where the polyline begins.
                    resultPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                    resultPath.StartPointOfPath = line.EndPoint.Clone();

                    // Three points: the line's two ends in reverse order and then the arc start,
                    // giving the line plus a joining segment from the line start to the arc start.
                    pointList.Add(line.EndPoint.Clone());
                    pointList.Add(line.StartPoint.Clone());
                    pointList.Add(ellipticalArcStartPoint.Clone());
                    PolylineSubpath polyLineSubPath = new PolylineSubpath(pointList);
                    subPathList.Add(polyLineSubPath);
                    EllipticalArcSubpath ellipticalArcSubPath = new EllipticalArcSubpath((IxtadorEllipticalArc)
                        ellipticalArc.Clone());
                    subPathList.Add(ellipticalArcSubPath);
                    resultPath.AddSubpaths(subPathList);
                }
                else if (option == ClosingOption.MakeItContinuous)
                {
                    resultPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                    resultPath.StartPointOfPath = line.EndPoint.Clone();

                    // Only two points: the line start is dropped, so the single segment runs from
                    // the line's far end directly to the arc start and takes the place of the line
                    // itself.
                    pointList.Add(line.EndPoint.Clone());
                    pointList.Add(ellipticalArcStartPoint.Clone());
                    PolylineSubpath polyLineSubPath = new PolylineSubpath(pointList);
                    subPathList.Add(polyLineSubPath);
                    EllipticalArcSubpath ellipticalArcSubPath = new EllipticalArcSubpath((IxtadorEllipticalArc)
                        ellipticalArc.Clone());
                    subPathList.Add(ellipticalArcSubPath);
                    resultPath.AddSubpaths(subPathList);
                }
            }

            // EndEnd: the arc comes first in its own direction, then the polyline runs from the
            // arc's end to the line end and back along the line to its start, so only the line is
            // reversed.
            if (lineToArcClosestType == ShapesClosestType.EndEnd)
            {
                if (option == ClosingOption.ExtendAndTrim)
                {
                    resultPath = FindPathShapeOfLineEllipticalArcExtendTrimOption(line, ellipticalArc,
                        closingTolerance, GapClosingTypeOfLineArc.EndEnd);
                }
                if (option == ClosingOption.MakeItDiscontinuous || (resultPath == null && option == ClosingOption.ExtendAndTrim))
                {
                    resultPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                    // The path opens at the arc start because the arc subpath is added before the
                    // polyline.
                    resultPath.StartPointOfPath = ellipticalArcStartPoint.Clone();

                    EllipticalArcSubpath ellipticalArcSubPath = new EllipticalArcSubpath((IxtadorEllipticalArc)
                        ellipticalArc.Clone());
                    subPathList.Add(ellipticalArcSubPath);
                    // The polyline begins at the arc end, where the arc subpath finishes, so the
                    // two subpaths connect at that point.
                    pointList.Add(ellipticalArcEndPoint.Clone());
                    pointList.Add(line.EndPoint.Clone());
                    pointList.Add(line.StartPoint.Clone());
                    PolylineSubpath polyLineSubPath = new PolylineSubpath(pointList);
                    subPathList.Add(polyLineSubPath);
                    resultPath.AddSubpaths(subPathList);
                }
                else if (option == ClosingOption.MakeItContinuous)
                {
                    resultPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                    resultPath.StartPointOfPath = ellipticalArcStartPoint.Clone();

                    EllipticalArcSubpath ellipticalArcSubPath = new EllipticalArcSubpath((IxtadorEllipticalArc)
                        ellipticalArc.Clone());
                    subPathList.Add(ellipticalArcSubPath);
                    // The line end point is left out, so the arc end connects straight to the far
                    // line point, the line start.
                    pointList.Add(ellipticalArcEndPoint.Clone());
                    pointList.Add(line.StartPoint.Clone());
                    PolylineSubpath polyLineSubPath = new PolylineSubpath(pointList);
                    subPathList.Add(polyLineSubPath);
                    resultPath.AddSubpaths(subPathList);
                }
            }
            // StartEnd: arc first, then the polyline from the arc end to the line start and on to
            // the line end, so both shapes keep their own direction.
            if (lineToArcClosestType == ShapesClosestType.StartEnd)
            {
                if (option == ClosingOption.ExtendAndTrim)
                {
                    resultPath = FindPathShapeOfLineEllipticalArcExtendTrimOption(line, ellipticalArc,
                        closingTolerance, GapClosingTypeOfLineArc.StartEnd);
                }
                if (option == ClosingOption.MakeItDiscontinuous || (resultPath == null && option == ClosingOption.ExtendAndTrim))
                {
                    resultPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                    resultPath.StartPointOfPath = ellipticalArcStartPoint.Clone();

                    EllipticalArcSubpath ellipticalArcSubPath = new EllipticalArcSubpath((IxtadorEllipticalArc)
                        ellipticalArc.Clone());
                    subPathList.Add(ellipticalArcSubPath);
                    pointList.Add(ellipticalArcEndPoint.Clone());
                    pointList.Add(line.StartPoint.Clone());
                    pointList.Add(line.EndPoint.Clone());
                    PolylineSubpath polyLineSubPath = new PolylineSubpath(pointList);
                    subPathList.Add(polyLineSubPath);
                    resultPath.AddSubpaths(subPathList);
                }
                else if (option == ClosingOption.MakeItContinuous)
                {
                    resultPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                    resultPath.StartPointOfPath = ellipticalArcStartPoint.Clone();

                    EllipticalArcSubpath ellipticalArcSubPath = new EllipticalArcSubpath((IxtadorEllipticalArc)
                        ellipticalArc.Clone());
                    subPathList.Add(ellipticalArcSubPath);
                    // Without the line start, the polyline goes from the arc end directly to the
                    // line end.
                    pointList.Add(ellipticalArcEndPoint.Clone());
                    pointList.Add(line.EndPoint.Clone());
                    PolylineSubpath polyLineSubPath = new PolylineSubpath(pointList);
                    subPathList.Add(polyLineSubPath);
                    resultPath.AddSubpaths(subPathList);
                }
            }
            // EndStart: the line in its own direction from start to end, then a segment to the arc
            // start, then the arc.
            if (lineToArcClosestType == ShapesClosestType.EndStart)
            {
                if (option == ClosingOption.ExtendAndTrim)
                {
                    resultPath = FindPathShapeOfLineEllipticalArcExtendTrimOption(line, ellipticalArc,
                        closingTolerance, GapClosingTypeOfLineArc.EndStart);
                }
                if (option == ClosingOption.MakeItDiscontinuous || (resultPath == null && option == ClosingOption.ExtendAndTrim))
                {
                    resultPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                    // The path opens at the line start, the line end that is far from the arc.
                    resultPath.StartPointOfPath = line.StartPoint.Clone();

                    pointList.Add(line.StartPoint.Clone());
                    pointList.Add(line.EndPoint.Clone());
                    pointList.Add(ellipticalArcStartPoint.Clone());
                    PolylineSubpath polyLineSubPath = new PolylineSubpath(pointList);
                    subPathList.Add(polyLineSubPath);
                    EllipticalArcSubpath ellipticalArcSubPath = new EllipticalArcSubpath((IxtadorEllipticalArc)
                        ellipticalArc.Clone());
                    subPathList.Add(ellipticalArcSubPath);
                    resultPath.AddSubpaths(subPathList);
                }
                else if (option == ClosingOption.MakeItContinuous)
                {
                    resultPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                    resultPath.StartPointOfPath = line.StartPoint.Clone();

                    // The line end is dropped; the only segment runs from the line start to the
                    // arc start.
                    pointList.Add(line.StartPoint.Clone());
                    pointList.Add(ellipticalArcStartPoint.Clone());
                    PolylineSubpath polyLineSubPath = new PolylineSubpath(pointList);
                    subPathList.Add(polyLineSubPath);
                    EllipticalArcSubpath ellipticalArcSubPath = new EllipticalArcSubpath((IxtadorEllipticalArc)
                        ellipticalArc.Clone());
                    subPathList.Add(ellipticalArcSubPath);
                    resultPath.AddSubpaths(subPathList);
                }
            }
            // The result is null when no closest type matched, or when the option is none of
            // ExtendAndTrim, MakeItDiscontinuous or MakeItContinuous.
            return resultPath;
        }

        /// <summary>
        /// Joins a path with a shape of a supported type by handing off to the pairwise method for
        /// that type. Line, polyline, elliptical arc and Bezier path are passed first, so the
        /// closest type goes through GetReversedTypeOfTheShapeClosestType to describe the ends in
        /// that order. A second path keeps the original order and closest type.
        /// </summary>
        private static IxtadorShape JoinPathWithShape(IxtadorPath path, IxtadorShape shape, ShapesClosestType pathToShapeClosestType,
          float closingTolerance, ClosingOption option, JoinConflictDataInfo conflictDataInfo)
        {
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.Line:
                    return JoinLineWithPath((IxtadorLine)shape, path, GetReversedTypeOfTheShapeClosestType(pathToShapeClosestType), closingTolerance,
                        option, conflictDataInfo);
                case IxtadorShapeType.Polyline:
                    return JoinPolylineWithPath((IxtadorPolyline)shape, path, GetReversedTypeOfTheShapeClosestType(pathToShapeClosestType),
                        closingTolerance, option, conflictDataInfo);
                case IxtadorShapeType.EllipticalArc:
                    return JoinEllipticalArcWithPath((IxtadorEllipticalArc)shape, path, GetReversedTypeOfTheShapeClosestType(pathToShapeClosestType),
                        closingTolerance, option, conflictDataInfo);
                // The Bezier-path join takes no closingTolerance, so the tolerance is not passed
                // on here.
                case IxtadorShapeType.BezierPath:
                    return JoinBezierPathWithPath((IxtadorBezierPath)shape, path, GetReversedTypeOfTheShapeClosestType(pathToShapeClosestType),
                        option, conflictDataInfo);
                case IxtadorShapeType.Path:
                    return JoinPathWithPath(path, (IxtadorPath)shape, pathToShapeClosestType,
                        closingTolerance, option, conflictDataInfo);
                // Any other shape type gives null, meaning no join is produced.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Joins two paths at the ends named by path1ToPath2ClosestType. The fallback helper
        /// FindResultPathOfPathPathIntersectionAsShortestDistanceAtEndStart is handed two paths
        /// arranged so that the end of the first meets the start of the second. Each case below
        /// rearranges the inputs into that form. It passes clones, or reversed paths from
        /// GetReversedPath, in place of path1 and path2 themselves.
        /// </summary>
        private static IxtadorShape JoinPathWithPath(IxtadorPath path1, IxtadorPath path2, ShapesClosestType path1ToPath2ClosestType,
            float closingTolerance, ClosingOption option, JoinConflictDataInfo conflictDataInfo)
        {
            IxtadorPath resultPath = null;
            IList<Subpath> subPathOfPath1 = path1.SubpathList;
            IList<Subpath> subPathOfPath2 = path2.SubpathList;
            // If either path has no subpaths, every case is skipped and the result is null.
            if (subPathOfPath1.Count > 0 && subPathOfPath2.Count > 0)
            {
                if (path1ToPath2ClosestType == ShapesClosestType.StartStart)
                {
                    if (option == ClosingOption.ExtendAndTrim)
                    {
                        // Unlike the line–arc join, the path–path ExtendAndTrim helper also
                        // receives conflictDataInfo.
                        resultPath = FindPathShapeOfPathPathExtendTrimOption(path1, path2, closingTolerance, conflictDataInfo,
                            GapClosingTypeOfLineArc.StartStart);
                    }
                    // MakeItDiscontinuous and MakeItContinuous skip the combined closing and go straight to the
                    // end-to-start join; the option is passed on, so that helper decides between
                    // trimming and extending.
                    if (option == ClosingOption.MakeItDiscontinuous || option == ClosingOption.MakeItContinuous || (resultPath == null && option == ClosingOption.ExtendAndTrim))
                    {
                        if (path1ToPath2ClosestType == ShapesClosestType.StartStart)
                        {
                            // Reversing path1 turns its start into its end, so it meets path2's
                            // start; with path1 A→B and path2 C→D where A is near C, the helper
                            // gets B→A then C→D.
                            IxtadorPath reversedPath1 = GetReversedPath(path1);
                            IxtadorPath clonedPath2 = (IxtadorPath)path2.Clone();
                            resultPath = FindResultPathOfPathPathIntersectionAsShortestDistanceAtEndStart(reversedPath1, clonedPath2, option);
                        }
                    }
                }
                else if (path1ToPath2ClosestType == ShapesClosestType.StartEnd)
                {
                    if (option == ClosingOption.ExtendAndTrim)
                    {
                        resultPath = FindPathShapeOfPathPathExtendTrimOption(path1, path2, closingTolerance, conflictDataInfo,
                            GapClosingTypeOfLineArc.StartEnd);
                    }
                    if (option == ClosingOption.MakeItDiscontinuous || option == ClosingOption.MakeItContinuous || (resultPath == null && option == ClosingOption.ExtendAndTrim))
                    {
                        if (path1ToPath2ClosestType == ShapesClosestType.StartEnd)
                        {
                            IxtadorPath clonedPath1 = (IxtadorPath)path1.Clone();
                            IxtadorPath clonedPath2 = (IxtadorPath)path2.Clone();
                            // StartEnd means path2's end meets path1's start, so path2 goes first
                            // and neither path needs reversing.
                            resultPath = FindResultPathOfPathPathIntersectionAsShortestDistanceAtEndStart(clonedPath2, clonedPath1, option);
                        }
                    }
                }
                else if (path1ToPath2ClosestType == ShapesClosestType.EndStart)
                {
                    if (option == ClosingOption.ExtendAndTrim)
                    {
                        resultPath = FindPathShapeOfPathPathExtendTrimOption(path1, path2, closingTolerance, conflictDataInfo,
                            GapClosingTypeOfLineArc.EndStart);
                    }
                    if (option == ClosingOption.MakeItDiscontinuous || option == ClosingOption.MakeItContinuous || (resultPath == null && option == ClosingOption.ExtendAndTrim))
                    {
                        if (path1ToPath2ClosestType == ShapesClosestType.EndStart)
                        {
                            IxtadorPath clonedPath1 = (IxtadorPath)path1.Clone();
                            IxtadorPath clonedPath2 = (IxtadorPath)path2.Clone();
                            // EndStart already matches the helper's end-to-start form, so the
                            // clones go in their original order.
                            resultPath = FindResultPathOfPathPathIntersectionAsShortestDistanceAtEndStart(clonedPath1, clonedPath2, option);
                        }
                    }
                }
                else if (path1ToPath2ClosestType == ShapesClosestType.EndEnd)
                {
                    if (option == ClosingOption.ExtendAndTrim)
                    {
                        resultPath = FindPathShapeOfPathPathExtendTrimOption(path1, path2, closingTolerance, conflictDataInfo,
                            GapClosingTypeOfLineArc.EndEnd);
                    }
                    if (option == ClosingOption.MakeItDiscontinuous || option == ClosingOption.MakeItContinuous || (resultPath == null && option == ClosingOption.ExtendAndTrim))
                    {
                        if (path1ToPath2ClosestType == ShapesClosestType.EndEnd)
                        {
                            IxtadorPath clonedPath1 = (IxtadorPath)path1.Clone();
                            IxtadorPath reversedPath2 = GetReversedPath(path2);
                            // EndEnd: reversing path2 turns its end into its start, which path1's
                            // end then meets.
                            resultPath = FindResultPathOfPathPathIntersectionAsShortestDistanceAtEndStart(clonedPath1, reversedPath2, option);
                        }
                    }
                }
            }
            // Null also results when the closest type matches none of the four cases, or the
            // option is none of the three handled options.
            return resultPath;
        }

        /// <summary>
        /// Same dispatch as JoinPathWithShape but for a Bezier path, and no route takes a closing
        /// tolerance. Line, polyline and arc go first with the closest type reversed. A path or a
        /// second Bezier path follows the Bezier path with the closest type unchanged.
        /// </summary>
        private static IxtadorShape JoinBezierpathWithShape(IxtadorBezierPath bezierPath, IxtadorShape shape,
           ShapesClosestType bezierPathToShapeClosestType, ClosingOption option, JoinConflictDataInfo conflictDataInfo)
        {
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.Line:
                    return JoinLineWithBezierPath((IxtadorLine)shape, bezierPath, GetReversedTypeOfTheShapeClosestType(bezierPathToShapeClosestType),
                        option, conflictDataInfo);
                case IxtadorShapeType.Polyline:
                    return JoinPolylineWithBezierPath((IxtadorPolyline)shape, bezierPath,
                        GetReversedTypeOfTheShapeClosestType(bezierPathToShapeClosestType), option, conflictDataInfo);
                case IxtadorShapeType.EllipticalArc:
                    return JoinEllipticalArcWithBezierPath((IxtadorEllipticalArc)shape, bezierPath,
                        GetReversedTypeOfTheShapeClosestType(bezierPathToShapeClosestType), option, conflictDataInfo);
                case IxtadorShapeType.Path:
                    return JoinBezierPathWithPath(bezierPath, (IxtadorPath)shape, bezierPathToShapeClosestType,
                        option, conflictDataInfo);
                case IxtadorShapeType.BezierPath:
                    return JoinBezierPathWithBezierpath(bezierPath, (IxtadorBezierPath)shape, bezierPathToShapeClosestType,
                        option, conflictDataInfo);
                // Unhandled shape types return null.
                default:
                    return null;
            }
        }
    }
}
