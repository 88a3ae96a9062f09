/*
 * Joins an elliptical arc to a subpath path, a Bézier path or a second elliptical arc, producing
 * one new path whose pieces run end to end. Each arc's two ends come from GetPointOfEllipticalArc
 * at StartAngle and at StartAngle + SweepAngle. The closest type names which end of the first
 * shape meets which end of the second. That choice fixes the order of the pieces and which of them
 * are reversed, so that one piece ends where the next begins. Gaps are bridged by a two-point
 * polyline subpath or by an extra vertex on a neighbouring polyline. For ExtendAndTrim, and for
 * MakeItContinuous on two arcs, helper joins are tried first, and the straight-gap build is the
 * fallback.
 */
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using System;
using System.Collections.Generic;

namespace ScanMaster.Data.Util
{
    /// <summary>
    /// Stroke join geometry algorithm.
    /// </summary>
    public sealed partial class JoiningAlgorithm
    {
        #region --- static method ---

        /// <summary>
        /// The algorithm of joining an elliptical arc and a path together. 
        /// </summary>
        /// <param name="ellipticalArc">Elliptical arc.</param>
        /// <param name="path">Path.</param>
        /// <param name="arcToPathClosestType">The closest point pair type of ellipticalArc and path.</param>
        /// <param name="closingTolerance">Closing tolerance.</param>
        /// <param name="option">Closing option.</param>
        /// <param name="conflictDataInfo">Conflict data info.</param>
        /// <returns>Return free shape resulted from joining.</returns>
        private static IxtadorShape JoinEllipticalArcWithPath(IxtadorEllipticalArc ellipticalArc, IxtadorPath path, ShapesClosestType arcToPathClosestType, float closingTolerance, ClosingOption option, JoinConflictDataInfo conflictDataInfo)
        {
            // The start point is found by evaluating the arc at its StartAngle; the end point
            // below is found at StartAngle + SweepAngle, so the two ends follow the arc's own
            // direction of travel.
            IxtadorPoint arcStartPoint = JoiningAlgorithm.GetPointOfEllipticalArc(ellipticalArc, ellipticalArc.StartAngle); //Closest start point of the arc
            IxtadorPoint arcEndPoint = JoiningAlgorithm.GetPointOfEllipticalArc(ellipticalArc, ellipticalArc.StartAngle + ellipticalArc.SweepAngle); //Closest end point of the arc
            // Stays null unless one branch below builds or receives a path. It is null when the
            // path has no subpaths, when the closest type matches none of the four branches, or
            // when the option matches none of the tested values.
            IxtadorPath resultPath = null;
            // Only one branch fills this list, with exactly two points: one end of the gap and
            // then the other, in the order the result path travels.
            List<IxtadorPoint> gapLinelistPoint = new List<IxtadorPoint>();
            // The branches index SubpathList[0] and SubpathList[Count - 1], so an empty path skips
            // all joining and null is returned, even for ExtendAndTrim.
            if (path.SubpathList.Count > 0)
            {
                IxtadorPoint pathStartPoint = path.StartPointOfPath; //Closest start point of the path
                IxtadorPoint pathEndPoint = path.SubpathList[path.SubpathList.Count - 1].SubpathEndPoint; //Closest end point of the path
                // The result is built from this list of subpath clones, so inserting the arc and
                // the gap pieces here leaves path.SubpathList as it was.
                List<Subpath> pathTempSubPathList = new List<Subpath>();
                for (int i = 0; i < path.SubpathList.Count; i++)
                {
                    pathTempSubPathList.Add(path.SubpathList[i].Clone());
                }
                // In the closest type, the first word names the arc's end and the second word
                // names the path's end. StartStart links arcStartPoint with pathStartPoint, EndEnd
                // links arcEndPoint with pathEndPoint, and so on.
                if (arcToPathClosestType == ShapesClosestType.StartStart)
                {
                    //Path extend trim optioin
                    if (option == ClosingOption.ExtendAndTrim)
                    {
                        // ExtendAndTrim tries the extend/trim join first. The plain extend join below
                        // runs only if that attempt returns null.
                        resultPath = FindPathShapeOfEllipticalArcPathExtendTrimOption(ellipticalArc, path, closingTolerance, GapClosingTypeOfLineArc.StartStart);
                    }
                    //MakeItDiscontinuous option
                    if (option == ClosingOption.MakeItDiscontinuous || option == ClosingOption.MakeItContinuous || (resultPath == null && option == ClosingOption.ExtendAndTrim))
                    {
                        // This also runs for MakeItDiscontinuous and MakeItContinuous. Under ExtendAndTrim it is the fallback
                        // when the extend/trim attempt fails.
                        resultPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        // The arc goes before the path and is reversed, so it runs from
                        // arcEndPoint to arcStartPoint. It therefore finishes at the end that
                        // meets the path's start.
                        EllipticalArcSubpath tempEllipticalArcSubPath = new EllipticalArcSubpath(JoiningAlgorithm.GetReversedArc(ellipticalArc));
                        // When the first subpath is a polyline, no separate gap subpath is made.
                        // arcStartPoint becomes that polyline's first vertex, so its new first
                        // segment spans the gap.
                        if (path.SubpathList[0].SubpathType == SubpathType.Polyline) //First subpath is polyline
                        {
                            IxtadorPolyline firstPolyline = (IxtadorPolyline)JoiningAlgorithm.FindShapeOfSubPath(path, 0);
                            // Inserting at index 0 makes the polyline start at the arc's finishing
                            // point, giving continuous travel from the arc into the path.
                            firstPolyline.Vertices.Insert(0, arcStartPoint.Clone());
                            pathTempSubPathList[0].SetShape(firstPolyline); //if you operate the original "path",the "path" will be changed,this is a clone of "path"
                            // The arc goes in front only after the polyline has been replaced at
                            // index 0. Index 0 still refers to that polyline until this insert
                            // shifts it to index 1.
                            pathTempSubPathList.Insert(0, tempEllipticalArcSubPath);
                        }
                        else
                        {
                            // The gap runs from arcStartPoint to pathStartPoint, which is the
                            // direction the result travels from the reversed arc into the path.
                            gapLinelistPoint.Add(arcStartPoint.Clone());
                            gapLinelistPoint.Add(pathStartPoint.Clone());
                            PolylineSubpath tempPolylineSubPath = new PolylineSubpath(gapLinelistPoint);
                            pathTempSubPathList.Insert(0, tempPolylineSubPath);
                            // Two inserts at index 0 land in reverse order. For example, [B1, B2]
                            // becomes [gap, B1, B2] and then [arc, gap, B1, B2].
                            pathTempSubPathList.Insert(0, tempEllipticalArcSubPath);
                        }
                        // The path begins where the reversed arc begins, which is the arc's
                        // original end point.
                        resultPath.StartPointOfPath = arcEndPoint.Clone();
                        resultPath.AddSubpaths(pathTempSubPathList);
                    }
                }
                else if (arcToPathClosestType == ShapesClosestType.StartEnd)
                {
                    //Path extend trim option
                    if (option == ClosingOption.ExtendAndTrim)
                    {
                        // The StartEnd case asks the extend/trim helper for the same pairing. A
                        // null return drops through to the gap build below.
                        resultPath = FindPathShapeOfEllipticalArcPathExtendTrimOption(ellipticalArc, path, closingTolerance, GapClosingTypeOfLineArc.StartEnd);
                    }
                    //MakeItDiscontinuous option   
                    if (option == ClosingOption.MakeItDiscontinuous || option == ClosingOption.MakeItContinuous || (resultPath == null && option == ClosingOption.ExtendAndTrim))
                    {
                        resultPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        // The path keeps its own direction and comes first. Its end meets
                        // arcStartPoint, so the arc is appended unreversed and runs from its start
                        // to its end.
                        EllipticalArcSubpath tempEllipticalArcSubPath = new EllipticalArcSubpath((IxtadorEllipticalArc)ellipticalArc.Clone());
                        // A final polyline subpath is extended rather than followed by a separate
                        // gap piece.
                        if (path.SubpathList[path.SubpathList.Count - 1].SubpathType == SubpathType.Polyline) //Last subpath is polyline
                        {
                            IxtadorPolyline lastPolyline = (IxtadorPolyline)JoiningAlgorithm.FindShapeOfSubPath(path, path.SubpathList.Count - 1);
                            // Appending arcStartPoint as the last vertex makes the polyline's last
                            // segment reach the arc's start.
                            lastPolyline.Vertices.Add(arcStartPoint.Clone());
                            pathTempSubPathList[pathTempSubPathList.Count - 1].SetShape(lastPolyline); //if you operate the original "path",the "path" will be changed,this is a clone of "path"
                            pathTempSubPathList.Add(tempEllipticalArcSubPath);
                        }
                        else
                        {
                            // The gap runs from the path's last point to arcStartPoint, and the
                            // forward arc is then added after it.
                            gapLinelistPoint.Add(pathEndPoint.Clone());
                            gapLinelistPoint.Add(arcStartPoint.Clone());
                            PolylineSubpath tempPolylineSubPath = new PolylineSubpath(gapLinelistPoint);
                            pathTempSubPathList.Add(tempPolylineSubPath);
                            pathTempSubPathList.Add(tempEllipticalArcSubPath);
                        }
                        // The original path leads unchanged, so the result starts at the path's
                        // own start point.
                        resultPath.StartPointOfPath = pathStartPoint.Clone();
                        resultPath.AddSubpaths(pathTempSubPathList);
                    }
                }
                else if (arcToPathClosestType == ShapesClosestType.EndStart)
                {
                    //Path extend trim option
                    if (option == ClosingOption.ExtendAndTrim)
                    {
                        // The EndStart case asks the extend/trim helper for the same pairing. A
                        // null return drops through to the gap build below.
                        resultPath = FindPathShapeOfEllipticalArcPathExtendTrimOption(ellipticalArc, path, closingTolerance, GapClosingTypeOfLineArc.EndStart);
                    }
                    //MakeItDiscontinuous option   
                    if (option == ClosingOption.MakeItDiscontinuous || option == ClosingOption.MakeItContinuous || (resultPath == null && option == ClosingOption.ExtendAndTrim))
                    {
                        resultPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        // Here the arc's end meets the path's start, so the arc stays forward and
                        // goes in front, finishing at arcEndPoint.
                        EllipticalArcSubpath tempEllipticalArcSubPath = new EllipticalArcSubpath((IxtadorEllipticalArc)ellipticalArc.Clone());
                        if (path.SubpathList[0].SubpathType == SubpathType.Polyline) //First subpath is polyline
                        {
                            IxtadorPolyline firstPolyline = (IxtadorPolyline)JoiningAlgorithm.FindShapeOfSubPath(path, 0);
                            // arcEndPoint becomes the polyline's first vertex, so the polyline
                            // continues from where the forward arc stops.
                            firstPolyline.Vertices.Insert(0, arcEndPoint.Clone());
                            pathTempSubPathList[0].SetShape(firstPolyline); //if you operate the original "path",the "path" will be changed,this is a clone of "path"
                            pathTempSubPathList.Insert(0, tempEllipticalArcSubPath);
                        }
                        else
                        {
                            // The gap runs from arcEndPoint to pathStartPoint. The two inserts
                            // below at index 0 give the order arc, gap, original subpaths.
                            gapLinelistPoint.Add(arcEndPoint.Clone());
                            gapLinelistPoint.Add(pathStartPoint.Clone());
                            PolylineSubpath tempPolylineSubPath = new PolylineSubpath(gapLinelistPoint);
                            pathTempSubPathList.Insert(0, tempPolylineSubPath);
                            pathTempSubPathList.Insert(0, tempEllipticalArcSubPath);
                        }
                        // The forward arc leads, so the result starts at the arc's start point.
                        resultPath.StartPointOfPath = arcStartPoint.Clone();
                        resultPath.AddSubpaths(pathTempSubPathList);
                    }
                }
                else if (arcToPathClosestType == ShapesClosestType.EndEnd)
                {
                    //Path extend trim option
                    if (option == ClosingOption.ExtendAndTrim)
                    {
                        // The EndEnd case asks the extend/trim helper for the same pairing. A null
                        // return drops through to the gap build below.
                        resultPath = FindPathShapeOfEllipticalArcPathExtendTrimOption(ellipticalArc, path, closingTolerance, GapClosingTypeOfLineArc.EndEnd);
                    }
                    //MakeItDiscontinuous option   
                    if (option == ClosingOption.MakeItDiscontinuous || option == ClosingOption.MakeItContinuous || (resultPath == null && option == ClosingOption.ExtendAndTrim))
                    {
                        resultPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        // The path leads in its own direction and ends near arcEndPoint. The arc
                        // is reversed so it starts at arcEndPoint and finishes at arcStartPoint.
                        EllipticalArcSubpath tempEllipticalArcSubPath = new EllipticalArcSubpath(JoiningAlgorithm.GetReversedArc(ellipticalArc));
                        if (path.SubpathList[path.SubpathList.Count - 1].SubpathType == SubpathType.Polyline) //Last subpath is polyline
                        {
                            IxtadorPolyline lastPolyline = (IxtadorPolyline)JoiningAlgorithm.FindShapeOfSubPath(path, path.SubpathList.Count - 1);
                            // arcEndPoint is appended to the last polyline, whose new final
                            // segment meets the reversed arc's starting point.
                            lastPolyline.Vertices.Add(arcEndPoint.Clone());
                            pathTempSubPathList[pathTempSubPathList.Count - 1].SetShape(lastPolyline); //if you operate the original "path",the "path" will be changed,this is a clone of "path"
                            pathTempSubPathList.Add(tempEllipticalArcSubPath);
                        }
                        else
                        {
                            // The gap runs from the path's end to arcEndPoint, where the reversed
                            // arc added next begins.
                            gapLinelistPoint.Add(pathEndPoint.Clone());
                            gapLinelistPoint.Add(arcEndPoint.Clone());
                            PolylineSubpath tempPolylineSubPath = new PolylineSubpath(gapLinelistPoint);
                            pathTempSubPathList.Add(tempPolylineSubPath);
                            pathTempSubPathList.Add(tempEllipticalArcSubPath);
                        }

                        // The path leads unchanged, so its own start point is the start of the
                        // result.
                        resultPath.StartPointOfPath = pathStartPoint.Clone();
                        resultPath.AddSubpaths(pathTempSubPathList);
                    }
                }
            }
            // The result may be a helper's ExtendAndTrim path or a built gap path, or null in the
            // cases noted above.
            return resultPath;
        }

        /// <summary>
        /// The algorithm of joining an elliptical arc and a bezier path together. 
        /// </summary>
        /// <param name="ellipticalArc">Elliptical arc.</param>
        /// <param name="bezierpath">Path.</param>
        /// <param name="arcToBezierPathClosestType">The closest point pair type of ellipticalArc and bezierpath.</param>
        /// <param name="option">Closing option.</param>
        /// <param name="conflictDataInfo">Conflict data info.</param>
        /// <returns>Return free shape resulted from joining.</returns>
        private static IxtadorShape JoinEllipticalArcWithBezierPath(IxtadorEllipticalArc ellipticalArc, IxtadorBezierPath bezierpath, ShapesClosestType arcToBezierPathClosestType, ClosingOption option, JoinConflictDataInfo conflictDataInfo)
        {
            // Stays null when there are no control points, when the closest type matches no
            // branch, or when the option matches none of the tested values.
            IxtadorPath joinedPath = null;
            IList<IxtadorPoint> controlPoints = bezierpath.ControlPoints;
            List<IxtadorPoint> clonedControlPoints;
            IxtadorPoint arcStartPoint = JoiningAlgorithm.GetPointOfEllipticalArc(ellipticalArc, ellipticalArc.StartAngle); //Closest start point of the arc
            IxtadorPoint arcEndPoint = JoiningAlgorithm.GetPointOfEllipticalArc(ellipticalArc, ellipticalArc.StartAngle + ellipticalArc.SweepAngle); //Closest end point of the arc
            // An empty control point list skips every branch. With one to three points the loops
            // add no Bézier segment, but the gap line still uses the first or last point.
            if (controlPoints.Count > 0)
            {
                // One branch fills this list with the two ends of the gap, in travel order.
                List<IxtadorPoint> gapLinelistPoint = new List<IxtadorPoint>();
                // All three tested options build the same straight-gap join for a Bézier path. No
                // extend/trim helper is tried, even for ExtendAndTrim.
                if (arcToBezierPathClosestType == ShapesClosestType.StartStart)
                {
                    //MakeItDiscontinuous...
                    if (option == ClosingOption.MakeItDiscontinuous || option == ClosingOption.ExtendAndTrim || option == ClosingOption.MakeItContinuous)
                    {
                        joinedPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);

                        // add bezier sub-paths
                        clonedControlPoints = PointUtil.CreateClone(controlPoints);
                        // Reversing the point order of a cubic Bézier traces the same curve
                        // backwards. The Bézier then ends at its original first point, which meets
                        // arcStartPoint.
                        clonedControlPoints.Reverse();

                        // The points are read as one start point followed by triples of two
                        // controls and an endpoint. For example, 7 points give segments from
                        // indices 0–3 and 3–6, and the loop stops at i = 6 because 6 < 4 is false.
                        for (int i = 0; i < clonedControlPoints.Count - 3; i += 3)
                        {
                            IxtadorPoint pointA = clonedControlPoints[i];
                            IxtadorPoint pointB = clonedControlPoints[i + 1];
                            IxtadorPoint pointC = clonedControlPoints[i + 2];
                            IxtadorPoint pointD = clonedControlPoints[i + 3];
                            BezierSubpath bezierPath = new BezierSubpath(pointA, pointB, pointC, pointD);
                            joinedPath.SubpathList.Add(bezierPath);
                        }

                        // After the reversal, the first point is the original last control point,
                        // so the joined path starts there.
                        joinedPath.StartPointOfPath = clonedControlPoints[0].Clone();

                        // add polyline sub-path
                        gapLinelistPoint.Add(clonedControlPoints[clonedControlPoints.Count - 1].Clone());
                        // The gap goes from the Bézier's original start to arcStartPoint. The arc
                        // added next runs forward from that point.
                        gapLinelistPoint.Add(arcStartPoint.Clone());
                        PolylineSubpath gapPath = new PolylineSubpath(gapLinelistPoint);
                        joinedPath.SubpathList.Add(gapPath);

                        // add arc sub-path
                        EllipticalArcSubpath arcPath = new EllipticalArcSubpath((IxtadorEllipticalArc)ellipticalArc.Clone());
                        joinedPath.SubpathList.Add(arcPath);
                    }
                }
                else if (arcToBezierPathClosestType == ShapesClosestType.StartEnd)
                {
                    //MakeItDiscontinuous...
                    if (option == ClosingOption.MakeItDiscontinuous || option == ClosingOption.ExtendAndTrim || option == ClosingOption.MakeItContinuous)
                    {
                        // In the StartEnd case the Bézier stays in its own order. Its last control
                        // point is the end that meets arcStartPoint.
                        joinedPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);

                        // add bezier sub-paths
                        clonedControlPoints = PointUtil.CreateClone(controlPoints);

                        // This loop follows the same grouping of control points into segments,
                        // without reversing them first.
                        for (int i = 0; i < clonedControlPoints.Count - 3; i += 3)
                        {
                            IxtadorPoint pointA = clonedControlPoints[i];
                            IxtadorPoint pointB = clonedControlPoints[i + 1];
                            IxtadorPoint pointC = clonedControlPoints[i + 2];
                            IxtadorPoint pointD = clonedControlPoints[i + 3];
                            BezierSubpath bezierPath = new BezierSubpath(pointA, pointB, pointC, pointD);
                            joinedPath.SubpathList.Add(bezierPath);
                        }

                        joinedPath.StartPointOfPath = clonedControlPoints[0].Clone();

                        // add polyline sub-path
                        gapLinelistPoint.Add(clonedControlPoints[clonedControlPoints.Count - 1].Clone());
                        // The gap links the Bézier's final point to the arc's start, and the
                        // forward arc follows.
                        gapLinelistPoint.Add(arcStartPoint.Clone());
                        PolylineSubpath gapPath = new PolylineSubpath(gapLinelistPoint);
                        joinedPath.SubpathList.Add(gapPath);

                        // add arc sub-path
                        EllipticalArcSubpath arcPath = new EllipticalArcSubpath((IxtadorEllipticalArc)ellipticalArc.Clone());
                        joinedPath.SubpathList.Add(arcPath);
                    }
                }
                else if (arcToBezierPathClosestType == ShapesClosestType.EndStart)
                {
                    //MakeItDiscontinuous...
                    if (option == ClosingOption.MakeItDiscontinuous || option == ClosingOption.ExtendAndTrim || option == ClosingOption.MakeItContinuous)
                    {
                        joinedPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        // The arc leads in its own direction, so the result starts at
                        // arcStartPoint and the arc finishes at arcEndPoint.
                        joinedPath.StartPointOfPath = arcStartPoint.Clone();

                        // add arc path
                        EllipticalArcSubpath arcPath = new EllipticalArcSubpath((IxtadorEllipticalArc)ellipticalArc.Clone());
                        joinedPath.SubpathList.Add(arcPath);

                        // add polyline sub-path
                        clonedControlPoints = PointUtil.CreateClone(controlPoints);
                        // The gap runs from arcEndPoint to the first control point, where the
                        // unreversed Bézier begins.
                        gapLinelistPoint.Add(arcEndPoint.Clone());
                        gapLinelistPoint.Add(clonedControlPoints[0].Clone());
                        PolylineSubpath gapPath = new PolylineSubpath(gapLinelistPoint);
                        joinedPath.SubpathList.Add(gapPath);

                        // add bezier paths
                        for (int i = 0; i < clonedControlPoints.Count - 3; i += 3)
                        {
                            IxtadorPoint pointA = clonedControlPoints[i];
                            IxtadorPoint pointB = clonedControlPoints[i + 1];
                            IxtadorPoint pointC = clonedControlPoints[i + 2];
                            IxtadorPoint pointD = clonedControlPoints[i + 3];
                            BezierSubpath bezierPath = new BezierSubpath(pointA, pointB, pointC, pointD);
                            joinedPath.SubpathList.Add(bezierPath);
                        }
                    }
                }
                else if (arcToBezierPathClosestType == ShapesClosestType.EndEnd)
                {
                    //MakeItDiscontinuous...
                    if (option == ClosingOption.MakeItDiscontinuous || option == ClosingOption.ExtendAndTrim || option == ClosingOption.MakeItContinuous)
                    {
                        joinedPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        // The arc again leads forward and ends at arcEndPoint, which here meets
                        // the Bézier's original last point.
                        joinedPath.StartPointOfPath = arcStartPoint.Clone();

                        // add arc path
                        EllipticalArcSubpath arcPath = new EllipticalArcSubpath((IxtadorEllipticalArc)ellipticalArc.Clone());
                        joinedPath.SubpathList.Add(arcPath);

                        // reverse bezier control points
                        clonedControlPoints = PointUtil.CreateClone(controlPoints);
                        // After reversing, index 0 holds the original last control point. The gap
                        // can reach it, and the Bézier then runs back toward its original start.
                        clonedControlPoints.Reverse();

                        // add polyline sub-path
                        gapLinelistPoint.Add(arcEndPoint.Clone());
                        gapLinelistPoint.Add(clonedControlPoints[0].Clone());
                        PolylineSubpath gapPath = new PolylineSubpath(gapLinelistPoint);
                        joinedPath.SubpathList.Add(gapPath);

                        // add bezier paths
                        for (int i = 0; i < clonedControlPoints.Count - 3; i += 3)
                        {
                            IxtadorPoint pointA = clonedControlPoints[i];
                            IxtadorPoint pointB = clonedControlPoints[i + 1];
                            IxtadorPoint pointC = clonedControlPoints[i + 2];
                            IxtadorPoint pointD = clonedControlPoints[i + 3];
                            BezierSubpath bezierPath = new BezierSubpath(pointA, pointB, pointC, pointD);
                            joinedPath.SubpathList.Add(bezierPath);
                        }
                    }
                }
            }
            return joinedPath;
        }

        /// <summary>
        /// The algorithm of joining an elliptical arc and a another elliptical arc together. 
        /// </summary>
        /// <param name="ellipticalArc1">Elliptical arc one.</param>
        /// <param name="ellipticalArc2">Elliptical arc two.</param>
        /// <param name="arc1Toarc2ClosestType">The closest point pair type of ellipticalArc1 and ellipticalArc2.</param>
        /// <param name="closingTolerance">Closing tolerance.</param>
        /// <param name="option">Closing option.</param>
        /// <param name="conflictDataInfo">Conflict data info.</param>
        /// <returns>Return free shape resulted from joining.</returns>
        private static IxtadorShape JoinEllipticalArcWithEllipticalArc(IxtadorEllipticalArc ellipticalArc1, IxtadorEllipticalArc ellipticalArc2, ShapesClosestType arc1Toarc2ClosestType, float closingTolerance, ClosingOption option, JoinConflictDataInfo conflictDataInfo)
        {
            // Holds whatever shape the arc-joining or extend/trim helper returns. It takes
            // precedence over resultPath at the end.
            IxtadorShape resultShape = null;
            // The straight-gap fallback path. It is built only for MakeItDiscontinuous or after
            // both helpers returned null.
            IxtadorPath resultPath = null;
            IxtadorPoint arc1StartPoint = JoiningAlgorithm.GetPointOfEllipticalArc(ellipticalArc1, ellipticalArc1.StartAngle); //Closest start point of ellipticalArc1
            IxtadorPoint arc1EndPoint = JoiningAlgorithm.GetPointOfEllipticalArc(ellipticalArc1, ellipticalArc1.StartAngle + ellipticalArc1.SweepAngle);//Closest end point of ellipticalArc1
            IxtadorPoint arc2StartPoint = JoiningAlgorithm.GetPointOfEllipticalArc(ellipticalArc2, ellipticalArc2.StartAngle);//Closest start point of ellipticalArc2
            IxtadorPoint arc2EndPoint = JoiningAlgorithm.GetPointOfEllipticalArc(ellipticalArc2, ellipticalArc2.StartAngle + ellipticalArc2.SweepAngle);//Closest end point of ellipticalArc2
            // This list is filled by one branch with the two gap ends in travel order.
            List<IxtadorPoint> gapLinelistPoint = new List<IxtadorPoint>();
            // This list collects the fallback's three pieces in order: first arc, gap line, second
            // arc.
            List<Subpath> tempSubpath = new List<Subpath>();
            // For two arcs, ExtendAndTrim and MakeItContinuous try three joins in order: a joining arc, then
            // extend/trim, then a straight gap line. A later try runs only when the earlier ones
            // returned null.
            if (arc1Toarc2ClosestType == ShapesClosestType.StartStart)
            {
                //Free gap shape option 
                if (option == ClosingOption.ExtendAndTrim || option == ClosingOption.MakeItContinuous)
                {
                    // The joining-arc helper is called first for the StartStart case. A non-null
                    // result stops the later tries.
                    resultShape = FindEllipticalArcOfJoiningTwoArcs(ellipticalArc1, ellipticalArc2, closingTolerance, GapClosingTypeOfLineArc.StartStart);
                }
                //Shortest gap shape option
                if (option == ClosingOption.ExtendAndTrim || option == ClosingOption.MakeItContinuous)
                {
                    if (resultShape == null)
                    {
                        // The extend/trim helper for StartStart runs only when no joining arc was
                        // found.
                        resultShape = FindPathShapeOfEllipticalArcEllipticalArcExtendTrimOption(ellipticalArc1, ellipticalArc2, closingTolerance, GapClosingTypeOfLineArc.StartStart);
                    }
                }
                //MakeItDiscontinuous option
                if (option == ClosingOption.MakeItDiscontinuous || ((option == ClosingOption.MakeItContinuous || option == ClosingOption.ExtendAndTrim) && resultShape == null))
                {
                    // MakeItDiscontinuous comes straight here without either helper. The other two
                    // options arrive here only when both helpers returned null.
                    resultPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                    // arc1 is traversed backwards in this case, so the path starts at arc1's end
                    // point.
                    resultPath.StartPointOfPath = arc1EndPoint.Clone();
                    IxtadorEllipticalArc tempArc = (IxtadorEllipticalArc)ellipticalArc1.Clone(); //Opreate the orginal ellipticalArc1,the solution is to clone ellipticalArc1
                    // The arc is reversed in place on a clone. The start moves to the old end and
                    // the sweep is negated. For example, StartAngle 30 and SweepAngle 90 become
                    // 120 and -90, which run back from the 120 point to the 30 point, that is to
                    // arc1StartPoint.
                    tempArc.StartAngle = ellipticalArc1.StartAngle + ellipticalArc1.SweepAngle;
                    tempArc.SweepAngle = -ellipticalArc1.SweepAngle;
                    EllipticalArcSubpath tempEllipticalArcSubPathOne = new EllipticalArcSubpath(tempArc);
                    tempSubpath.Add(tempEllipticalArcSubPathOne);
                    // The gap joins the reversed arc1's finishing point to arc2's start, and arc2
                    // then runs forward.
                    gapLinelistPoint.Add(arc1StartPoint.Clone());
                    gapLinelistPoint.Add(arc2StartPoint.Clone());
                    PolylineSubpath tempPolylineSubPath = new PolylineSubpath(gapLinelistPoint);
                    tempSubpath.Add(tempPolylineSubPath);
                    EllipticalArcSubpath tempEllipticalArcSubPathTwo = new EllipticalArcSubpath((IxtadorEllipticalArc)ellipticalArc2.Clone());
                    tempSubpath.Add(tempEllipticalArcSubPathTwo);
                    resultPath.AddSubpaths(tempSubpath);
                }
            }
            else if (arc1Toarc2ClosestType == ShapesClosestType.StartEnd)
            {
                //Free gap shape option
                if (option == ClosingOption.ExtendAndTrim || option == ClosingOption.MakeItContinuous)
                {
                    // The joining-arc helper is called first for the StartEnd case. A non-null
                    // result stops the later tries.
                    resultShape = FindEllipticalArcOfJoiningTwoArcs(ellipticalArc1, ellipticalArc2, closingTolerance, GapClosingTypeOfLineArc.StartEnd);
                }
                //Shortest gap shape option
                if (option == ClosingOption.ExtendAndTrim || option == ClosingOption.MakeItContinuous)
                {
                    if (resultShape == null)
                    {
                        // The extend/trim helper for StartEnd runs only when no joining arc was
                        // found.
                        resultShape = FindPathShapeOfEllipticalArcEllipticalArcExtendTrimOption(ellipticalArc1, ellipticalArc2, closingTolerance, GapClosingTypeOfLineArc.StartEnd);
                    }
                }
                //MakeItDiscontinuous option
                if (option == ClosingOption.MakeItDiscontinuous || ((option == ClosingOption.MakeItContinuous || option == ClosingOption.ExtendAndTrim) && resultShape == null))
                {
                    resultPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                    // arc2's end meets arc1's start, so arc2 leads. The order is arc2 forward, a
                    // gap from arc2EndPoint to arc1StartPoint, then arc1 forward, and neither arc
                    // needs reversing.
                    resultPath.StartPointOfPath = arc2StartPoint.Clone();
                    EllipticalArcSubpath tempEllipticalArcSubPathTwo = new EllipticalArcSubpath(ellipticalArc2);
                    tempSubpath.Add(tempEllipticalArcSubPathTwo);
                    gapLinelistPoint.Add(arc2EndPoint.Clone());
                    gapLinelistPoint.Add(arc1StartPoint.Clone());
                    PolylineSubpath tempPolylineSubPath = new PolylineSubpath(gapLinelistPoint);
                    tempSubpath.Add(tempPolylineSubPath);
                    EllipticalArcSubpath tempEllipticalArcSubPathOne = new EllipticalArcSubpath(ellipticalArc1);
                    tempSubpath.Add(tempEllipticalArcSubPathOne);
                    resultPath.AddSubpaths(tempSubpath);
                }
            }
            else if (arc1Toarc2ClosestType == ShapesClosestType.EndStart)
            {
                //Free gap shape option
                if (option == ClosingOption.ExtendAndTrim || option == ClosingOption.MakeItContinuous)
                {
                    // The joining-arc helper is called first for the EndStart case. A non-null
                    // result stops the later tries.
                    resultShape = FindEllipticalArcOfJoiningTwoArcs(ellipticalArc1, ellipticalArc2, closingTolerance, GapClosingTypeOfLineArc.EndStart);
                }
                //Shortest gap shape option
                if (option == ClosingOption.ExtendAndTrim || option == ClosingOption.MakeItContinuous)
                {
                    if (resultShape == null)
                    {
                        // The extend/trim helper for EndStart runs only when no joining arc was
                        // found.
                        resultShape = FindPathShapeOfEllipticalArcEllipticalArcExtendTrimOption(ellipticalArc1, ellipticalArc2, closingTolerance, GapClosingTypeOfLineArc.EndStart);
                    }
                }
                //MakeItDiscontinuous option
                if (option == ClosingOption.MakeItDiscontinuous || ((option == ClosingOption.MakeItContinuous || option == ClosingOption.ExtendAndTrim) && resultShape == null))
                {
                    resultPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                    // Here arc1's end meets arc2's start, so both arcs keep their direction: arc1,
                    // a gap from arc1EndPoint to arc2StartPoint, then arc2.
                    resultPath.StartPointOfPath = arc1StartPoint.Clone();
                    EllipticalArcSubpath tempEllipticalArcSubPathOne = new EllipticalArcSubpath(ellipticalArc1);
                    tempSubpath.Add(tempEllipticalArcSubPathOne);
                    gapLinelistPoint.Add(arc1EndPoint.Clone());
                    gapLinelistPoint.Add(arc2StartPoint.Clone());
                    PolylineSubpath tempPolylineSubPath = new PolylineSubpath(gapLinelistPoint);
                    tempSubpath.Add(tempPolylineSubPath);
                    EllipticalArcSubpath tempEllipticalArcSubPathTwo = new EllipticalArcSubpath(ellipticalArc2);
                    tempSubpath.Add(tempEllipticalArcSubPathTwo);
                    resultPath.AddSubpaths(tempSubpath);
                }
            }
            else if (arc1Toarc2ClosestType == ShapesClosestType.EndEnd)
            {
                //Free gap shape option
                if (option == ClosingOption.ExtendAndTrim || option == ClosingOption.MakeItContinuous)
                {
                    // The joining-arc helper is called first for the EndEnd case. A non-null
                    // result stops the later tries.
                    resultShape = FindEllipticalArcOfJoiningTwoArcs(ellipticalArc1, ellipticalArc2, closingTolerance, GapClosingTypeOfLineArc.EndEnd);
                }
                //Shortest gap shape option
                if (option == ClosingOption.ExtendAndTrim || option == ClosingOption.MakeItContinuous)
                {
                    if (resultShape == null)
                    {
                        // The extend/trim helper for EndEnd runs only when no joining arc was
                        // found.
                        resultShape = FindPathShapeOfEllipticalArcEllipticalArcExtendTrimOption(ellipticalArc1, ellipticalArc2, closingTolerance, GapClosingTypeOfLineArc.EndEnd);
                    }
                }
                //MakeItDiscontinuous option
                if (option == ClosingOption.MakeItDiscontinuous || ((option == ClosingOption.MakeItContinuous || option == ClosingOption.ExtendAndTrim) && resultShape == null))
                {
                    resultPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                    // arc1 leads forward and ends at arc1EndPoint. The gap then goes to
                    // arc2EndPoint, so arc2 must run backwards from there.
                    resultPath.StartPointOfPath = arc1StartPoint.Clone();
                    EllipticalArcSubpath tempEllipticalArcSubPathOne = new EllipticalArcSubpath((IxtadorEllipticalArc)ellipticalArc1.Clone());
                    tempSubpath.Add(tempEllipticalArcSubPathOne);
                    gapLinelistPoint.Add(arc1EndPoint.Clone());
                    gapLinelistPoint.Add(arc2EndPoint.Clone());
                    PolylineSubpath tempPolylineSubPath = new PolylineSubpath(gapLinelistPoint);
                    tempSubpath.Add(tempPolylineSubPath);
                    IxtadorEllipticalArc tempArc = (IxtadorEllipticalArc)ellipticalArc2.Clone(); //Opreate the orginal ellipticalArc2,the solution is to clone ellipticalArc2
                    // This is the same hand reversal as for arc1 in the StartStart case. The clone
                    // now starts at the old end angle and sweeps back to arc2StartPoint.
                    tempArc.StartAngle = ellipticalArc2.StartAngle + ellipticalArc2.SweepAngle;
                    tempArc.SweepAngle = -ellipticalArc2.SweepAngle;
                    EllipticalArcSubpath tempEllipticalArcSubPathTwo = new EllipticalArcSubpath(tempArc);
                    tempSubpath.Add(tempEllipticalArcSubPathTwo);
                    resultPath.AddSubpaths(tempSubpath);
                }
            }
            // When no helper produced a shape, the fallback path is returned. If the closest type
            // or option matched nothing, both are null and null is returned.
            if (resultShape == null)
            {
                resultShape = resultPath;
            }
            return resultShape;
        }
        #endregion --- end ---

    }
}
