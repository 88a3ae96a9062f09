/*
 * Closes open paths, elliptical arcs and Bezier paths whose ends lie within a tolerance, and
 * supports the endpoint search used to join open shapes. CreateTree places each joinable shape's
 * start and end points in a TwoDTree as two TreeElements that point at each other through Pair.
 * ExtractNonAddedShape picks the next unused shape, ExtractClosestShape finds the nearest unused
 * endpoint to a given point, and UpdateTreeElementAsAddedShape retires a shape once it is used.
 * All three share the ShapeAdded flags stored on the tree elements, and each one marks or checks
 * both ends of a shape together. The closing helpers return a new closed shape, or null when no
 * rule applies. The laser helpers fall back from shape to layer to scan image.
 */
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.DataStructures;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using Newtonsoft.Json;
using ScanMaster.Data.Laser;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ScanMaster.Data.Image2D;

namespace ScanMaster.Data.Util
{
    public sealed partial class JoiningAlgorithm
    {
        /// <summary>
        /// Closes a path by dropping or snapping one end instead of meeting the ends at a new
        /// point. The cases are tried in a fixed order: first subpath a polyline, then last subpath
        /// a polyline, then first a Bezier, then last a Bezier. Only the first case that matches is
        /// used. Returns null when no case matches, or when the chosen Bezier has fewer than four
        /// control points.
        /// </summary>
        private static IxtadorPath ShiftOneEndOfPathClosing(IxtadorPath path)
        {
            IxtadorPath newPath = null;

            IList<Subpath> subPathList = path.SubpathList;
            if (subPathList[0].SubpathType == SubpathType.Polyline)
            {
                // The vertex edit below is made on this shape object and then stored into the
                // clone's first subpath through SetShape.
                IxtadorPolyline firstPolyline = (IxtadorPolyline)FindShapeOfSubPath(path, 0);

                // With more than two vertices, only the first vertex is dropped. For example A,B,C
                // becomes B,C, and B becomes the new start of the path.
                if (firstPolyline.Vertices.Count > 2)
                {
                    newPath = (IxtadorPath)path.Clone();
                    firstPolyline.Vertices.RemoveAt(0);
                    newPath.SubpathList[0].SetShape(firstPolyline);
                    newPath.StartPointOfPath = firstPolyline.Vertices[0].Clone();
                    newPath.Closed = true;
                }
                else
                {
                    // A polyline of two vertices or fewer would become degenerate, so the whole
                    // first subpath is removed. The path then starts where that subpath ended.
                    newPath = (IxtadorPath)path.Clone();
                    newPath.StartPointOfPath = newPath.SubpathList[0].SubpathEndPoint.Clone();
                    newPath.SubpathList.RemoveAt(0);
                    newPath.Closed = true;
                }
            }
            else if (subPathList[subPathList.Count - 1].SubpathType == SubpathType.Polyline)
            {
                IxtadorPolyline lastPolylinee = (IxtadorPolyline)FindShapeOfSubPath(path, subPathList.Count - 1);

                // Dropping the last vertex leaves StartPointOfPath unchanged, so no start point
                // update is needed in this branch.
                if (lastPolylinee.Vertices.Count > 2)
                {
                    newPath = (IxtadorPath)path.Clone();
                    lastPolylinee.Vertices.RemoveAt(lastPolylinee.Vertices.Count - 1);
                    newPath.SubpathList[newPath.SubpathList.Count - 1].SetShape(lastPolylinee);
                    newPath.Closed = true;
                }
                else
                {
                    // The whole last subpath is removed. The path's start is untouched because the
                    // removed piece was at the far end.
                    newPath = (IxtadorPath)path.Clone();
                    newPath.SubpathList.RemoveAt(newPath.SubpathList.Count - 1);
                    newPath.Closed = true;
                }
            }
            else if (subPathList[0].SubpathType == SubpathType.BezierPath)
            {
                IxtadorBezierPath bezierPath = (IxtadorBezierPath)FindShapeOfSubPath(path, 0);

                // Four control points is the smallest count this method treats as a Bezier it can
                // edit. Below that, newPath stays null.
                if (bezierPath.ControlPoints.Count >= 4)
                {
                    newPath = (IxtadorPath)path.Clone();
                    // The end point is read from the original path's last subpath. Copying it into
                    // the first control point makes the curve begin exactly where the path ends.
                    IxtadorPoint point = subPathList[subPathList.Count - 1].SubpathEndPoint.Clone();
                    bezierPath.ControlPoints[0].Copy(point);
                    newPath.SubpathList[0].SetShape(bezierPath);
                    // The start point moves to match the shifted control point.
                    newPath.StartPointOfPath = point.Clone();
                    newPath.Closed = true;
                }
            }
            else if (subPathList[subPathList.Count - 1].SubpathType == SubpathType.BezierPath)
            {
                IxtadorBezierPath bezierPath = (IxtadorBezierPath)FindShapeOfSubPath(path, subPathList.Count - 1);

                if (bezierPath.ControlPoints.Count >= 4)
                {
                    newPath = (IxtadorPath)path.Clone();
                    // The last control point is set to the path's start point, so the curve ends
                    // where the path begins.
                    bezierPath.ControlPoints[bezierPath.ControlPoints.Count - 1].Copy(path.StartPointOfPath);
                    newPath.SubpathList[newPath.SubpathList.Count - 1].SetShape(bezierPath);
                    newPath.Closed = true;
                }
            }

            return newPath;
        }

        /// <summary>
        /// Closes a path by extending or trimming its first and last subpaths to a common
        /// intersection point. Only these end pairs are handled: polyline and polyline, polyline
        /// first with arc last, arc first with polyline last, and arc and arc. Any other pair
        /// returns null. A point is accepted only when it lies within closingTolerance of both ends
        /// it replaces. For the arc cases, the candidate with the smallest ChangedLengthOfShapes is
        /// kept, provided it also passes EllipticalArcModificationCanBeAccepted.
        /// </summary>
        private static IxtadorPath ExtendOrTrimOfPathClosing(IxtadorPath path, float closingTolerance)
        {
            IxtadorPath newPath = null;
            // The edits below call SetShape on the subpaths of a clone, while the shapes
            // themselves are read from the original path through FindShapeOfSubPath.
            IList<Subpath> subPathList = ((IxtadorPath)path.Clone()).SubpathList;
            IxtadorPath pathWithoutModification = null;

            // Despite its name, this holds the smallest length change found so far. It starts at
            // MaxValue so that the first acceptable candidate always wins.
            float diffOfLineLengthMax = float.MaxValue;

            if (subPathList[0].SubpathType == SubpathType.Polyline)
            {
                if (subPathList[subPathList.Count - 1].SubpathType == SubpathType.Polyline)
                {
                    IxtadorPolyline lastLine = (IxtadorPolyline)FindShapeOfSubPath(path, subPathList.Count - 1);
                    IxtadorPolyline firstLine = (IxtadorPolyline)FindShapeOfSubPath(path, 0);
                    IxtadorPoint closingPt = new IxtadorPoint();

                    // The first segment runs V0→V1 and the last segment is taken backwards, from
                    // the final vertex toward the one before it. Both segments therefore start at
                    // the ends being closed. The intersection must exist and lie within tolerance
                    // of both of those end vertices.
                    if (PointUtil.CheckLineIntersection(firstLine.Vertices[0], firstLine.Vertices[1], lastLine.Vertices[lastLine.Vertices.Count - 1], lastLine.Vertices[lastLine.Vertices.Count - 2], closingPt) != IntersectionTypes.None && closingPt.DistanceTo(firstLine.Vertices[0]) < closingTolerance &&
                        closingPt.DistanceTo(lastLine.Vertices[lastLine.Vertices.Count - 1]) < closingTolerance)
                    {
                        float param1 = PointUtil.FindParametricTOfAPointOnLine(closingPt, firstLine.Vertices[0], firstLine.Vertices[1]);
                        float param2 = PointUtil.FindParametricTOfAPointOnLine(closingPt, lastLine.Vertices[lastLine.Vertices.Count - 1], lastLine.Vertices[lastLine.Vertices.Count - 2]);

                        // Each parameter is measured along a segment given from its end vertex
                        // toward its neighbour. A value under 1 means the point does not pass the
                        // neighbouring vertex. Negative values, which extend the segment, and
                        // values from 0 up to 1, which trim it, both pass.
                        if (param1 < 1 && param2 < 1)
                        {
                            // The end vertex is replaced by the intersection point, not moved
                            // after it, so the vertex count stays the same.
                            firstLine.Vertices.RemoveAt(0);
                            firstLine.Vertices.Insert(0, closingPt);
                            subPathList[0].SetShape(firstLine);

                            lastLine.Vertices.RemoveAt(lastLine.Vertices.Count - 1);
                            lastLine.Vertices.Add(closingPt);
                            subPathList[subPathList.Count - 1].SetShape(lastLine);

                            // This branch yields a single candidate, so it writes straight to the
                            // result without the length comparison that the arc branches use.
                            pathWithoutModification = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                            AddSubpathListToGivenPAath(pathWithoutModification, subPathList);
                            pathWithoutModification.StartPointOfPath = closingPt.Clone();
                            pathWithoutModification.Closed = true;
                        }
                    }
                }
                else if (subPathList[subPathList.Count - 1].SubpathType == SubpathType.EllipticalArc)
                {
                    IxtadorEllipticalArc lastEllipticalArc = (IxtadorEllipticalArc)FindShapeOfSubPath(path, subPathList.Count - 1);
                    IxtadorPolyline firstLine = (IxtadorPolyline)FindShapeOfSubPath(path, 0);
                    IxtadorPolyline firstLineMod = (IxtadorPolyline)firstLine.Clone();

                    // A zero sweep gives a degenerate arc, and fewer than two vertices gives no
                    // first segment to extend. Either case skips this branch and leaves the result
                    // null.
                    if (lastEllipticalArc.SweepAngle != 0 && firstLineMod.Vertices.Count > 1)
                    {
                        // The polyline's first segment is wrapped as a line shape so that
                        // EllipticalArcLineIntersection can be used. The values it returns are arc
                        // parameters, which GetPointOfEllipticalArc turns into points.
                        IxtadorLine simulatedLine = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                        simulatedLine.StartPoint.Copy(firstLineMod.Vertices[0]);
                        simulatedLine.EndPoint.Copy(firstLineMod.Vertices[1]);
                        List<float> intersectionValues = new List<float>();
                        EllipticalArcLineIntersection(lastEllipticalArc, simulatedLine, intersectionValues);
                        foreach (float intersection in intersectionValues)
                        {
                            // Each intersection is tested against the arc's end point, at
                            // StartAngle + SweepAngle, because the arc is the last subpath and its
                            // end meets the polyline's start.
                            IxtadorPoint intersectionPt = GetPointOfEllipticalArc(lastEllipticalArc, intersection);
                            IxtadorPoint endPoint = GetPointOfEllipticalArc(lastEllipticalArc, lastEllipticalArc.StartAngle + lastEllipticalArc.SweepAngle);
                            float diffClosingPointAndEllipticalArcEndPoint = intersectionPt.DistanceTo(endPoint);
                            if (intersectionPt.DistanceTo(firstLineMod.Vertices[0]) < closingTolerance && diffClosingPointAndEllipticalArcEndPoint < closingTolerance &&
                                PointUtil.FindParametricTOfAPointOnLine(intersectionPt, simulatedLine.StartPoint, simulatedLine.EndPoint) < 1)
                            {
                                // firstLineMod is a clone, so firstLine keeps its original
                                // geometry for the ChangedLengthOfShapes comparison below.
                                firstLineMod.Vertices.RemoveAt(0);
                                firstLineMod.Vertices.Insert(0, intersectionPt);
                                subPathList[0].SetShape(firstLineMod);

                                // GetUpdatedArc is called with false here but with true where the
                                // arc is the first subpath. The updated arc is compared against
                                // the original for acceptance, while the reversed copy is the one
                                // stored in the path.
                                IxtadorEllipticalArc updatedArc = GetUpdatedArc(lastEllipticalArc, intersection, false);
                                IxtadorEllipticalArc reversedArc = GetReversedArc(updatedArc);
                                subPathList[subPathList.Count - 1].SetShape(reversedArc);

                                newPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                                AddSubpathListToGivenPAath(newPath, subPathList);
                                newPath.StartPointOfPath = intersectionPt.Clone();
                                newPath.Closed = true;

                                float changeOfLength = ChangedLengthOfShapes(firstLine, lastEllipticalArc, firstLineMod, updatedArc);

                                // A candidate is kept only if the arc change is acceptable and it
                                // changes length less than every earlier candidate. For example,
                                // candidates with changes of 0.3 then 0.1 keep the second, and a
                                // later 0.2 is rejected.
                                if (EllipticalArcModificationCanBeAccepted(lastEllipticalArc, updatedArc) && changeOfLength < diffOfLineLengthMax)
                                {
                                    diffOfLineLengthMax = changeOfLength;
                                    // The clone freezes this candidate, because newPath is rebuilt
                                    // from the same subPathList on the next iteration.
                                    pathWithoutModification = (IxtadorPath)newPath.Clone();
                                }
                            }
                        }
                    }
                }
            }
            else if (subPathList[0].SubpathType == SubpathType.EllipticalArc)
            {
                if (subPathList[subPathList.Count - 1].SubpathType == SubpathType.Polyline)
                {
                    IxtadorEllipticalArc firstEllipticalArc = (IxtadorEllipticalArc)FindShapeOfSubPath(path, 0);
                    IxtadorPolyline lastLine = (IxtadorPolyline)FindShapeOfSubPath(path, subPathList.Count - 1);
                    IxtadorPolyline lastLineMod = (IxtadorPolyline)lastLine.Clone();

                    if (firstEllipticalArc.SweepAngle != 0 && lastLineMod.Vertices.Count > 1)
                    {
                        IxtadorLine simulatedLine = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                        // The simulated line runs from the polyline's last vertex toward the one
                        // before it. Its parameter is therefore measured from the end being
                        // closed, as in the polyline–polyline case.
                        simulatedLine.StartPoint.Copy(lastLineMod.Vertices[lastLineMod.Vertices.Count - 1]);
                        simulatedLine.EndPoint.Copy(lastLineMod.Vertices[lastLineMod.Vertices.Count - 2]);
                        List<float> intersectionValues = new List<float>();
                        EllipticalArcLineIntersection(firstEllipticalArc, simulatedLine, intersectionValues);
                        foreach (float intersection in intersectionValues)
                        {
                            IxtadorPoint intersectionPt = GetPointOfEllipticalArc(firstEllipticalArc, intersection);
                            // The arc is first in the path, so intersections are tested against
                            // its start point, at StartAngle.
                            IxtadorPoint startPoint = GetPointOfEllipticalArc(firstEllipticalArc, firstEllipticalArc.StartAngle);
                            float diffClosingPointAndEllipticalArcStartPoint = intersectionPt.DistanceTo(startPoint);

                            if (intersectionPt.DistanceTo(lastLineMod.Vertices[lastLineMod.Vertices.Count - 1]) < closingTolerance && diffClosingPointAndEllipticalArcStartPoint < closingTolerance &&
                                PointUtil.FindParametricTOfAPointOnLine(intersectionPt, simulatedLine.StartPoint, simulatedLine.EndPoint) < 1)
                            {
                                lastLineMod.Vertices.RemoveAt(lastLineMod.Vertices.Count - 1);
                                lastLineMod.Vertices.Add(intersectionPt);
                                subPathList[subPathList.Count - 1].SetShape(lastLineMod);

                                // The true flag goes with the arc being the first subpath. The arc
                                // is stored as updated, without reversing.
                                IxtadorEllipticalArc updatedArc = GetUpdatedArc(firstEllipticalArc, intersection, true);
                                subPathList[0].SetShape(updatedArc);

                                newPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                                AddSubpathListToGivenPAath(newPath, subPathList);
                                newPath.StartPointOfPath = intersectionPt.Clone();
                                newPath.Closed = true;

                                float changeOfLength = ChangedLengthOfShapes(lastLine, firstEllipticalArc, lastLineMod, updatedArc);

                                if (EllipticalArcModificationCanBeAccepted(firstEllipticalArc, updatedArc) && changeOfLength < diffOfLineLengthMax)
                                {
                                    diffOfLineLengthMax = changeOfLength;
                                    pathWithoutModification = (IxtadorPath)newPath.Clone();
                                }
                            }
                        }
                    }
                }
                else if (subPathList[subPathList.Count - 1].SubpathType == SubpathType.EllipticalArc)
                {
                    IxtadorEllipticalArc firstEllipticalArc = (IxtadorEllipticalArc)FindShapeOfSubPath(path, 0);
                    IxtadorEllipticalArc lastEllipticalArc = (IxtadorEllipticalArc)FindShapeOfSubPath(path, subPathList.Count - 1);

                    List<float> intersectionValues = new List<float>();
                    // The intersection values are parameters on the first arc. anglFirstArc,
                    // despite its name, is the angle of the same point measured on the last arc.
                    EllipticalArcEllipticalArcIntersection(firstEllipticalArc, lastEllipticalArc, intersectionValues);
                    foreach (float intersection in intersectionValues)
                    {
                        IxtadorPoint intersectionPt = GetPointOfEllipticalArc(firstEllipticalArc, intersection);
                        float anglFirstArc = GetAngleOfPointOfArc(lastEllipticalArc, intersectionPt);
                        IxtadorPoint startPointFirstArc = GetPointOfEllipticalArc(firstEllipticalArc, firstEllipticalArc.StartAngle);
                        IxtadorPoint endPointSecondArc = GetPointOfEllipticalArc(lastEllipticalArc, lastEllipticalArc.StartAngle + lastEllipticalArc.SweepAngle);

                        float diffClosingPointAndEllipticalArcStartPoint = intersectionPt.DistanceTo(startPointFirstArc);

                        // The point must be within tolerance of the first arc's start and of the
                        // last arc's end, which are the two ends that meet to close the path.
                        if (intersectionPt.DistanceTo(endPointSecondArc) < closingTolerance && diffClosingPointAndEllipticalArcStartPoint < closingTolerance)
                        {
                            // Both angles are normalised to [0, 2π) before comparing. With a
                            // positive sweep, the intersection must be below the first arc's end
                            // angle; with a negative sweep, above it. For example, start 0 and
                            // sweep π/2 give an end of about 1.571, so 0.1 passes and 2.0 fails.
                            if ((firstEllipticalArc.SweepAngle >= 0 && MathUtil.GetAngleInZeroTo2PI(intersection) < MathUtil.GetAngleInZeroTo2PI(firstEllipticalArc.StartAngle + firstEllipticalArc.SweepAngle)) ||
                                (firstEllipticalArc.SweepAngle < 0 && MathUtil.GetAngleInZeroTo2PI(intersection) > MathUtil.GetAngleInZeroTo2PI(firstEllipticalArc.StartAngle + firstEllipticalArc.SweepAngle)))
                            {
                                // The same kind of test is applied to the last arc, but against
                                // its start angle. The direction of the comparison again flips
                                // with the sign of its sweep.
                                if ((lastEllipticalArc.SweepAngle >= 0 && MathUtil.GetAngleInZeroTo2PI(anglFirstArc) < MathUtil.GetAngleInZeroTo2PI(lastEllipticalArc.StartAngle))
                                    || (lastEllipticalArc.SweepAngle < 0 && MathUtil.GetAngleInZeroTo2PI(anglFirstArc) > MathUtil.GetAngleInZeroTo2PI(lastEllipticalArc.StartAngle)))
                                {
                                    IxtadorEllipticalArc updatedArc = GetUpdatedArc(firstEllipticalArc, intersection, true);
                                    subPathList[0].SetShape(updatedArc);

                                    // The last arc is cut at its own angle for the point, not at
                                    // the first arc's parameter, and is then reversed before it is
                                    // stored.
                                    IxtadorEllipticalArc updatedEllipticalArc = GetUpdatedArc(lastEllipticalArc, anglFirstArc, false);
                                    IxtadorEllipticalArc reversedArc = GetReversedArc(updatedEllipticalArc);
                                    subPathList[subPathList.Count - 1].SetShape(reversedArc);

                                    newPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                                    AddSubpathListToGivenPAath(newPath, subPathList);
                                    newPath.StartPointOfPath = intersectionPt.Clone();
                                    newPath.Closed = true;

                                    float changeOfLength = ChangedLengthOfShapes(firstEllipticalArc, lastEllipticalArc, updatedArc, updatedEllipticalArc);

                                    // Both arc changes must pass the acceptance check before the
                                    // summed length change is compared with the best candidate so
                                    // far.
                                    if (EllipticalArcModificationCanBeAccepted(firstEllipticalArc, updatedArc) && EllipticalArcModificationCanBeAccepted(lastEllipticalArc, updatedEllipticalArc) && changeOfLength < diffOfLineLengthMax)
                                    {
                                        diffOfLineLengthMax = changeOfLength;
                                        pathWithoutModification = (IxtadorPath)newPath.Clone();
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return pathWithoutModification;
        }

        /// <summary>
        /// Appends the given Subpath objects themselves, in list order, to the path's SubpathList.
        /// The path then holds the same subpath references as the list.
        /// </summary>
        private static void AddSubpathListToGivenPAath(IxtadorPath path, IList<Subpath> subPathList)
        {
            for (int i = 0; i < subPathList.Count; ++i)
            {
                path.SubpathList.Add(subPathList[i]);
            }
        }

        /// <summary>
        /// Closes an elliptical arc whose sweep is more than half a turn and whose ends are within
        /// closingTolerance. Returns null otherwise, or when ExtendAndTrim or MakeItContinuous meets some other
        /// manipulator type.
        /// </summary>
        private static IxtadorShape CloseEllipticalArc(IxtadorEllipticalArc ellipticalArc, float closingTolerance,
                                                ClosingOption option, JoinConflictDataInfo conflictDataInfo)
        {
            IxtadorPoint startPoint = GetPointOfEllipticalArc(ellipticalArc, ellipticalArc.StartAngle);
            IxtadorPoint endPoint = GetPointOfEllipticalArc(ellipticalArc, ellipticalArc.StartAngle + ellipticalArc.SweepAngle);

            // The sweep must exceed half a turn in either direction, because Math.Abs allows
            // negative sweeps. For example, a sweep of 3.5 rad with ends 0.01 apart and a
            // tolerance of 0.05 qualifies, while a sweep of 3.0 rad never does.
            if (Math.Abs(ellipticalArc.SweepAngle) > (float)Math.PI && startPoint.DistanceTo(endPoint) < closingTolerance)
            {
                if (option == ClosingOption.ExtendAndTrim || option == ClosingOption.MakeItContinuous)
                {
                    // A circular arc becomes a full circle and an elliptical arc becomes a full
                    // ellipse. The clone keeps the arc's other properties and changes only the
                    // manipulator, the start angle and the sweep.
                    if (ellipticalArc.Manipulator.ManipulatorType == Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.CircularArc)
                    {
                        IxtadorEllipticalArc closedArc = (IxtadorEllipticalArc)ellipticalArc.Clone();
                        closedArc.Manipulator = ShapeFactory.GetManipulator(Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.Circle);
                        closedArc.StartAngle = 0;
                        closedArc.SweepAngle = (float)(2 * Math.PI);
                        return closedArc;
                    }
                    else if (ellipticalArc.Manipulator.ManipulatorType == Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.EllipticalArc)
                    {
                        IxtadorEllipticalArc closedArc = (IxtadorEllipticalArc)ellipticalArc.Clone();
                        closedArc.Manipulator = ShapeFactory.GetManipulator(Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.Ellipse);
                        closedArc.StartAngle = 0;
                        closedArc.SweepAngle = (float)(2 * Math.PI);
                        return closedArc;
                    }
                }
                else if (option == ClosingOption.MakeItDiscontinuous)
                {
                    // MakeItDiscontinuous keeps the arc's geometry unchanged and wraps it in a closed path
                    // instead of turning it into a full ellipse.
                    startPoint = GetPointOfEllipticalArc(ellipticalArc, ellipticalArc.StartAngle);
                    endPoint = GetPointOfEllipticalArc(ellipticalArc, ellipticalArc.StartAngle + ellipticalArc.SweepAngle);
                    // The result is a one-subpath path holding a clone of the arc, starting at the
                    // arc's start point and marked as closed.
                    IxtadorPath path = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                    EllipticalArcSubpath newArcSubpath = new EllipticalArcSubpath((IxtadorEllipticalArc)ellipticalArc.Clone());
                    path.SubpathList.Add(newArcSubpath);
                    path.StartPointOfPath = startPoint.Clone();
                    path.Closed = true;
                    return path;
                }
            }

            return null;
        }

        /// <summary>
        /// MakeItDiscontinuous and ExtendAndTrim wrap the Bezier in a closed path. MakeItContinuous snaps the last control
        /// point onto the first. Returns null below four control points or when the ends are too
        /// far apart.
        /// </summary>
        private static IxtadorShape CloseBezierPath(IxtadorBezierPath bezierPath, float closingTolerance,
                                                ClosingOption option, JoinConflictDataInfo conflictDataInfo)
        {
            if (bezierPath.ControlPoints.Count >= 4)
            {
                // These are the control point objects themselves, used only for the distance test.
                // The start of the new path is cloned separately below.
                IxtadorPoint startPoint = bezierPath.ControlPoints[0];
                IxtadorPoint endPoint = bezierPath.ControlPoints[bezierPath.ControlPoints.Count - 1];

                if (startPoint.DistanceTo(endPoint) < closingTolerance)
                {
                    if (option == ClosingOption.MakeItDiscontinuous || option == ClosingOption.ExtendAndTrim)
                    {
                        IxtadorPath path = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        // The Bezier is split into subpaths from a clone, so the input shape is
                        // not touched by building the path.
                        List<Subpath> subpaths = GetBezierSubPathListOfBezierPathShape((IxtadorBezierPath)bezierPath.Clone());
                        path.AddSubpaths(subpaths);
                        path.StartPointOfPath = bezierPath.ControlPoints[0].Clone();
                        path.Closed = true;
                        return path;
                    }
                    else if (option == ClosingOption.MakeItContinuous && bezierPath.ControlPoints[0].DistanceTo(bezierPath.ControlPoints[bezierPath.ControlPoints.Count - 1]) < closingTolerance)
                    {
                        IxtadorBezierPath path = (IxtadorBezierPath)bezierPath.Clone();
                        // Copying the first control point into the last makes the ends coincide
                        // exactly. The result stays a Bezier path, not a closed path object.
                        path.ControlPoints[path.ControlPoints.Count - 1].Copy(path.ControlPoints[0]);
                        return path;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the next shape whose tree elements are not yet marked as added, and marks both
        /// of its ends as added. If the caller keeps the enumerator between calls, the scan resumes
        /// where the last call stopped. A single Reset lets elements before that position be found.
        /// Returns null only after a full pass from the start finds nothing.
        /// </summary>
        private static IxtadorShape ExtractNonAddedShape(IEnumerator<ITwoDTreeElement> enumerator)
        {
            bool resetted = false;
            IxtadorShape shape = null;

            while (true)
            {
                if (enumerator.MoveNext())
                {
                    // A shape appears twice in the tree, once for each end. Marking the element
                    // and its Pair together ensures the second end is skipped later.
                    if (((TreeElement)enumerator.Current).ShapeAdded)
                    {
                        continue;
                    }

                    shape = ((TreeElement)enumerator.Current).Shape;
                    ((TreeElement)enumerator.Current).ShapeAdded = true;
                    ((TreeElement)enumerator.Current).Pair.ShapeAdded = true;
                    break;
                }
                else
                {
                    if (resetted)
                    {
                        // this statement is possible when all shapes were added to tree and joined
                        shape = null;
                        break;
                    }
                    else
                    {
                        // Reset is used at most once per call, which bounds the loop to two passes
                        // over the tree.
                        enumerator.Reset();
                        resetted = true;
                    }
                }
            }

            return shape;
        }

        /// <summary>
        /// Builds the endpoint tree and splits the input into two lists. Each input shape lands in
        /// exactly one of them, in input order. A shape goes into the tree only when
        /// IsShapeNeedToJoin accepts it and ShapeUtil.UpdateEndPoints returns true.
        /// </summary>
        private static TwoDTree CreateTree(IEnumerable<IxtadorShape> shapeListToJoin, IList<IxtadorShape> shapeListNotAddedToTree,
                                    IList<IxtadorShape> shapeListAddedToTree)
        {
            TwoDTree tree = new TwoDTree();

            // These two point objects are passed to UpdateEndPoints and then to the TreeElement
            // constructors for every shape, not created per shape.
            IxtadorPoint startPoint = new IxtadorPoint();
            IxtadorPoint endPoint = new IxtadorPoint();

            bool shapeAddedToTree = false;
            foreach (IxtadorShape shape in shapeListToJoin)
            {
                shapeAddedToTree = false;

                if (IsShapeNeedToJoin(shape) && ShapeUtil.UpdateEndPoints(shape, startPoint, endPoint))
                {
                    TreeElement startTreeNode = new TreeElement(startPoint, shape, PointType.StartPoint);
                    TreeElement endTreeNode = new TreeElement(endPoint, shape, PointType.EndPoint);

                    // The paired links let any routine that marks one end as added mark the
                    // opposite end of the same shape as well.
                    startTreeNode.Pair = endTreeNode;
                    endTreeNode.Pair = startTreeNode;

                    tree.AddElement(startTreeNode);
                    tree.AddElement(endTreeNode);

                    shapeAddedToTree = true;
                }

                if (!shapeAddedToTree)
                {
                    shapeListNotAddedToTree.Add(shape);
                }
                else
                {
                    shapeListAddedToTree.Add(shape);
                }
            }

            return tree;
        }

        /// <summary>
        /// Lines always need joining. Polylines, Bezier paths and paths need it only when they are
        /// open. Arcs need it only while their manipulator is an elliptical or circular arc, not a
        /// full ellipse or circle. Every other shape type returns false.
        /// </summary>
        private static bool IsShapeNeedToJoin(IxtadorShape shape)
        {
            bool needToJoin = false;

            switch (shape.ShapeType)
            {
                case IxtadorShapeType.Line:
                    needToJoin = true;
                    break;
                case IxtadorShapeType.Polyline:
                    needToJoin = !((IxtadorPolyline)shape).Closed;
                    break;
                case IxtadorShapeType.EllipticalArc:
                    IxtadorEllipticalArc arc = (IxtadorEllipticalArc)shape;
                    needToJoin = arc.Manipulator.ManipulatorType == Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.EllipticalArc ||
                                        arc.Manipulator.ManipulatorType == Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.CircularArc;
                    break;
                case IxtadorShapeType.BezierPath:
                    needToJoin = !BezierUtil.IsBezierClosed((IxtadorBezierPath)shape);
                    break;
                case IxtadorShapeType.Path:
                    needToJoin = !((IxtadorPath)shape).Closed;
                    break;
            }

            return needToJoin;
        }

        /// <summary>
        /// Searches the tree within closingTolerance of pointOnShape1 and takes the unused endpoint
        /// with the smallest distance. Elements of shape1 itself are filtered only through
        /// ShapeAdded, not by identity. When nothing qualifies, the parameterless
        /// ClosestShapeDetail is returned.
        /// </summary>
        private static ClosestShapeDetail ExtractClosestShape(TwoDTree tree, IxtadorShape shape1, IxtadorPoint pointOnShape1, PointType pointTypeOfPointOnShape1, float closingTolerance)
        {
            ClosestShapeDetail shapesClosestElement = new ClosestShapeDetail();

            IxtadorShape closeShape = null;
            TreeElement closeTreeElement = null;

            float distance;
            float minDistanse = Single.PositiveInfinity;
            foreach (TreeElement treeElement in tree.NearestSet(pointOnShape1.X, pointOnShape1.Y, closingTolerance))
            {
                if (!treeElement.ShapeAdded)
                {
                    distance = pointOnShape1.DistanceTo(treeElement.X, treeElement.Y);
                    if (distance < minDistanse)
                    {
                        closeTreeElement = treeElement;
                        closeShape = treeElement.Shape;
                        minDistanse = distance;
                    }
                }
            }

            // The distance must be strictly below the tolerance, so an endpoint at exactly
            // closingTolerance is not accepted even if NearestSet returned it.
            if (closeShape != null && minDistanse < closingTolerance)
            {
                // The type names shape1's end first and the found element's end second. For
                // example, shape1's end point meeting another shape's start point gives EndStart.
                ShapesClosestType closestType = ShapesClosestType.StartStart;
                if (pointTypeOfPointOnShape1 == PointType.StartPoint && closeTreeElement.PointType == PointType.StartPoint)
                {
                    closestType = ShapesClosestType.StartStart;
                }
                else if (pointTypeOfPointOnShape1 == PointType.StartPoint && closeTreeElement.PointType == PointType.EndPoint)
                {
                    closestType = ShapesClosestType.StartEnd;
                }
                else if (pointTypeOfPointOnShape1 == PointType.EndPoint && closeTreeElement.PointType == PointType.StartPoint)
                {
                    closestType = ShapesClosestType.EndStart;
                }
                else if (pointTypeOfPointOnShape1 == PointType.EndPoint && closeTreeElement.PointType == PointType.EndPoint)
                {
                    closestType = ShapesClosestType.EndEnd;
                }

                shapesClosestElement = new ClosestShapeDetail(shape1, closeShape, closeTreeElement, closestType, minDistanse, true);
            }

            return shapesClosestElement;
        }

        /// <summary>
        /// Marks both ends of a shape, so neither ExtractNonAddedShape nor ExtractClosestShape will
        /// select it again.
        /// </summary>
        private static void UpdateTreeElementAsAddedShape(TreeElement treeElemet)
        {
            treeElemet.ShapeAdded = true;
            treeElemet.Pair.ShapeAdded = true;
        }


        /// <summary>
        /// Get the shape's laser properties if available else return null
        /// </summary>
        private static LaserProperties GetShapeSpecificLaserProperties(IxtadorShape shape)
        {
            LaserProperties p = null;
            // Returns null when the shape has no extender or when the extender has no laser
            // properties registered.
            if (shape.Extender != null && shape.Extender.IsPropertyRegistered(LaserProperties.LaserPropertiesPropertyName))
            {
                p = shape.Extender.GetProperty<LaserProperties>(LaserProperties.LaserPropertiesPropertyName);
            }
            return p;
        }
        /// <summary>
        /// Get the shape's laser properties in the following order of priority i.e. if not found then go to next
        /// - Shape's laser properties
        /// - Layer's laser properties
        /// - Master laser properties
        /// </summary>
        private static LaserProperties GetShapeLaserProperties(IxtadorShape shape, JoinCloserLaserInfo laserinfo)
        {
            LaserProperties p = GetShapeSpecificLaserProperties(shape);
            // The layer lookup runs only when the caller allows it and a scan image is present. If
            // the shape cannot be found in the scan image's document, the result stays null even
            // though the master properties exist.
            if (p == null && laserinfo.CanCheckForParentLaserProperties && laserinfo.ScanImage != null)
            {
                Ixtador.Framework.Shapes.CompositeIndex shapeIndex = (new ShapeCompositeIndexSearcher(laserinfo.ScanImage.ShapeDocument).FindShapeIndex(shape));

                if (shapeIndex != null)
                {
                    // The shape's LayerIndex selects the layer. GetLayerLaserProperties then falls
                    // back to the scan image's master properties if that layer has none of its
                    // own.
                    p = JoiningAlgorithm.GetLayerLaserProperties(laserinfo.ScanImage.ShapeDocument.LayerList[shapeIndex.LayerIndex], laserinfo.ScanImage);
                }
            }
            return p;
        }
        /// <summary>
        /// Returns the layer's own laser properties when it has an extender with them registered,
        /// and otherwise the scan image's LaserProperties.
        /// </summary>
        public static LaserProperties GetLayerLaserProperties(IxtadorLayer layer, ScanImage scanImage)
        {
            LaserProperties p = null;
            if (layer.Extender != null && layer.Extender.IsPropertyRegistered(LaserProperties.LaserPropertiesPropertyName))
            {
                p = layer.Extender.GetProperty<LaserProperties>(LaserProperties.LaserPropertiesPropertyName);
            }
            if (p == null)
            {
                p = scanImage.LaserProperties;
            }
            return p;
        }
    }
}
