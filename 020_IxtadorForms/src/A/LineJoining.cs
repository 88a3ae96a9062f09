/*
 * Joins a line either to another line or to a polyline for which FKC.A does not hold. It either
 * bridges two parallel pieces with a circular arc of sweep magnitude pi, or trims two non-parallel
 * pieces around a fillet arc. Join dispatches by shape type to JoinLines or JoinLineToPolyline.
 * Each of those compares the two YKC.A angles under XKC.A with 0.01f, both directly and after
 * adding pi to one of them. A match goes to JoinParallelLines or JoinParallelSegment. Otherwise
 * the fillet path runs: FilletLines or FilletLineToPolyline searches bisectors through
 * FindBisectorLine and builds the geometry in BuildLineFillet or BuildSegmentFillet. New pieces
 * and replaced originals are passed to ES.A with the caller's addedShapes and removedShapes lists.
 * The returned line is always a separate new line, never one of the shapes handed to addedShapes.
 */
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using System;
using System.Collections.Generic;
using DataStructures = Ixtador.Framework.DataStructures;

namespace A
{
    /// <summary>
    /// Holds only static methods and no fields, so every call works solely on its arguments and on
    /// the two lists it is given.
    /// </summary>
    internal sealed class LineJoining
    {
        /// <summary>
        /// Private so the class cannot be constructed from outside; all use goes through the static
        /// Join.
        /// </summary>
        private LineJoining()
        {
        }

        /// <summary>
        /// Joins two plain lines. A parallel pair, with matching or opposite angles, is bridged by
        /// JoinParallelLines; anything else goes to FilletLines. Returns the new line or null. On a
        /// parallel success both inputs are passed to removedShapes here, while FilletLines does
        /// its own removal.
        /// </summary>
        private static IxtadorLine JoinLines(IxtadorLine firstLine, IxtadorLine secondLine, IxtadorPoint pickPoint, List<IxtadorShape> addedShapes, List<IxtadorShape> removedShapes)
        {
            IxtadorLine result = null;
            // Both angles are taken from each line's start toward its end, so they depend on the
            // order of the line's points; the pi test below is what lets two lines drawn in
            // opposite directions still count as parallel.
            float firstAngle = YKC.A(firstLine.StartPoint, firstLine.EndPoint);
            float secondAngle = YKC.A(secondLine.StartPoint, secondLine.EndPoint);
            // The first test catches lines running the same way; the second, with pi added to
            // firstAngle, catches a second line whose points are ordered the other way.
            if (XKC.A(firstAngle, secondAngle, 0.01f) || XKC.A(firstAngle + 3.1415927f, secondAngle, 0.01f))
            {
                if (XKC.A(firstAngle, secondAngle, 0.01f))
                {
                    result = LineJoining.JoinParallelLines(firstLine, secondLine, pickPoint, addedShapes);
                }
                else
                {
                    // Opposite case: an LKC.A copy of secondLine gets secondLine's end as its
                    // start and its start as its end through MM.A. JoinParallelLines therefore
                    // receives a pair whose ends are ordered alike, while removedShapes still
                    // receives secondLine itself rather than the copy.
                    IxtadorLine reversedLine = (IxtadorLine)LKC.A(secondLine);
                    MM.A(reversedLine.StartPoint, secondLine.EndPoint);
                    MM.A(reversedLine.EndPoint, secondLine.StartPoint);
                    result = LineJoining.JoinParallelLines(firstLine, reversedLine, pickPoint, addedShapes);
                }
                // Only a non-null result passes the inputs to removedShapes, so a failed parallel
                // join leaves that list untouched by this method.
                if (result != null)
                {
                    ES.A(removedShapes, firstLine);
                    ES.A(removedShapes, secondLine);
                }
            }
            else
            {
                // Non-parallel lines: FilletLines uses pickPoint as the reference point for
                // choosing the bisector and fills both lists itself on success.
                result = LineJoining.FilletLines(firstLine, secondLine, pickPoint, addedShapes, removedShapes);
            }
            return result;
        }

        /// <summary>
        /// Joins a line to the first or last segment of a polyline, whichever is nearest to
        /// polylinePickPoint. A pick nearest an interior segment leaves endSegment null, and the
        /// method returns null with handled still false. handled becomes true only on the fillet
        /// path; a parallel join returns with it false.
        /// </summary>
        private static IxtadorLine JoinLineToPolyline(IxtadorLine line, IxtadorPolyline polyline, IxtadorPoint linePickPoint, IxtadorPoint polylinePickPoint, List<IxtadorShape> addedShapes, List<IxtadorShape> removedShapes, out bool handled)
        {
            handled = false;
            List<IxtadorPoint> points = GKC.A(polyline);
            IxtadorLine result = null;
            bool joined = false;
            bool parallel = false;
            // A polyline needs at least two points to have a segment, and GetNearestSegmentIndex
            // reads entries 0 and 1 without checking.
            if (ZIC.A(points) >= 2)
            {
                IxtadorLine endSegment = null;
                int segmentIndex = 0;
                // Index i stands for the segment from point i to point i+1, so 0 is the first
                // segment and count-2 the last; with exactly two points both are 0 and the first
                // branch wins.
                segmentIndex = LineJoining.GetNearestSegmentIndex(polyline, polylinePickPoint);
                // For the first segment endSegment runs from point 0 inward to point 1. For the
                // last it runs from the final point inward to the one before. Either way its
                // StartPoint is the polyline's outer vertex at that end.
                if (segmentIndex == 0)
                {
                    endSegment = (IxtadorLine)KS.A(IxtadorShapeType.Line);
                    endSegment.StartPoint = BPC.A(DKC.A(points, 0));
                    endSegment.EndPoint = BPC.A(DKC.A(points, 1));
                }
                else if (segmentIndex == ZIC.A(points) - 2)
                {
                    endSegment = (IxtadorLine)KS.A(IxtadorShapeType.Line);
                    endSegment.StartPoint = BPC.A(DKC.A(points, ZIC.A(points) - 1));
                    endSegment.EndPoint = BPC.A(DKC.A(points, ZIC.A(points) - 2));
                }
                if (endSegment != null)
                {
                    float segmentAngle = YKC.A(endSegment.StartPoint, endSegment.EndPoint);
                    float lineAngle = YKC.A(line.StartPoint, line.EndPoint);
                    // Same two-way parallel test as in JoinLines, here between the end segment and
                    // the line; a line pointing the other way is replaced by a reordered LKC.A
                    // copy before JoinParallelSegment.
                    if (XKC.A(segmentAngle, lineAngle, 0.01f) || XKC.A(segmentAngle + 3.1415927f, lineAngle, 0.01f))
                    {
                        if (XKC.A(segmentAngle, lineAngle, 0.01f))
                        {
                            result = LineJoining.JoinParallelSegment(endSegment, line, polyline, segmentIndex, addedShapes);
                        }
                        else
                        {
                            IxtadorLine reversedLine = (IxtadorLine)LKC.A(line);
                            MM.A(reversedLine.StartPoint, line.EndPoint);
                            MM.A(reversedLine.EndPoint, line.StartPoint);
                            result = LineJoining.JoinParallelSegment(endSegment, reversedLine, polyline, segmentIndex, addedShapes);
                        }
                        // parallel is set from the angle test alone, so the removal below happens
                        // whatever JoinParallelSegment returned.
                        parallel = true;
                    }
                    if (parallel)
                    {
                        // The original polyline and the original line, not the reordered copy, are
                        // the ones passed to removedShapes.
                        ES.A(removedShapes, polyline);
                        ES.A(removedShapes, line);
                        joined = true;
                    }
                    else
                    {
                        // Fillet path. The pick points change places to match
                        // FilletLineToPolyline's parameter order, which takes the polyline pick
                        // first. handled is then forced to true, overriding a false from the
                        // callee when it found no end segment. The callee's result, possibly null,
                        // is returned as is.
                        result = LineJoining.FilletLineToPolyline(line, polyline, polylinePickPoint, linePickPoint, addedShapes, removedShapes, out handled);
                        handled = true;
                        joined = true;
                    }
                }
            }
            // joined stays false only when no end segment was chosen, and result is already null
            // in that case.
            if (!joined)
            {
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Bridges two parallel lines whose angles match. One piece is kept or trimmed from each
        /// line, and the pieces are linked by a circular arc whose diameter spans the gap between
        /// firstPart.EndPoint and secondPart.StartPoint. Where pickPoint falls along firstLine
        /// decides whether the start side or the end side of the pair is bridged. Every branch sets
        /// built, so the shapes are always added and a line is always returned.
        /// </summary>
        private static IxtadorLine JoinParallelLines(IxtadorLine firstLine, IxtadorLine secondLine, IxtadorPoint pickPoint, List<IxtadorShape> addedShapes)
        {
            IxtadorLine result = null;
            float angle = YKC.A(firstLine.StartPoint, firstLine.EndPoint);
            // Each point named XOnY is PYC.A of a point against the other line's start and the
            // shared angle. The two ratios of firstLine's ends along secondLine, tested against 0
            // and 1 below, decide per end which line supplies that end of the pieces and of the
            // returned line.
            IxtadorPoint firstStartOnSecond = PYC.A(secondLine.StartPoint, angle, firstLine.StartPoint);
            float firstStartRatio = BKC.A(firstStartOnSecond, secondLine.StartPoint, secondLine.EndPoint);
            IxtadorPoint firstEndOnSecond = PYC.A(secondLine.StartPoint, angle, firstLine.EndPoint);
            float firstEndRatio = BKC.A(firstEndOnSecond, secondLine.StartPoint, secondLine.EndPoint);
            IxtadorPoint secondStartOnFirst = PYC.A(firstLine.StartPoint, angle, secondLine.StartPoint);
            IxtadorPoint secondEndOnFirst = PYC.A(firstLine.StartPoint, angle, secondLine.EndPoint);
            // pickRatio below 0.5 selects the start side for the bridge; 0.5 and above selects the
            // end side.
            float pickRatio = BKC.A(PYC.A(firstLine.StartPoint, angle, pickPoint), firstLine.StartPoint, firstLine.EndPoint);
            IxtadorLine firstPart = (IxtadorLine)LKC.A(firstLine);
            IxtadorLine secondPart = (IxtadorLine)LKC.A(secondLine);
            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)KS.A(IxtadorShapeType.EllipticalArc);
            bool built = false;
            if (pickRatio < 0.5)
            {
                // Start side. With firstStartRatio >= 0, firstPart runs from firstLine's end to
                // secondStartOnFirst and secondPart is secondLine as drawn. Otherwise firstPart is
                // firstLine reversed and secondPart starts at firstStartOnSecond. In both cases
                // the arc joins the two start-side points.
                if (firstStartRatio >= 0f)
                {
                    firstPart.StartPoint = firstLine.EndPoint;
                    firstPart.EndPoint = secondStartOnFirst;
                    secondPart.StartPoint = secondLine.StartPoint;
                    secondPart.EndPoint = secondLine.EndPoint;
                    built = true;
                }
                else
                {
                    firstPart.StartPoint = firstLine.EndPoint;
                    firstPart.EndPoint = firstLine.StartPoint;
                    secondPart.StartPoint = firstStartOnSecond;
                    secondPart.EndPoint = secondLine.EndPoint;
                    built = true;
                }
            }
            else if (firstEndRatio <= 1f)
            {
                // End side with firstEndRatio <= 1: firstPart keeps firstLine's start and ends at
                // secondEndOnFirst, and secondPart is secondLine reversed, so the arc links the
                // two end-side points.
                firstPart.StartPoint = firstLine.StartPoint;
                firstPart.EndPoint = secondEndOnFirst;
                secondPart.StartPoint = secondLine.EndPoint;
                secondPart.EndPoint = secondLine.StartPoint;
                built = true;
            }
            else
            {
                // End side with firstEndRatio above 1: firstLine is kept whole and secondPart runs
                // from firstEndOnSecond back to secondLine's start.
                firstPart.StartPoint = firstLine.StartPoint;
                firstPart.EndPoint = firstLine.EndPoint;
                secondPart.StartPoint = firstEndOnSecond;
                secondPart.EndPoint = secondLine.StartPoint;
                built = true;
            }
            if (built)
            {
                // The centre is ZXC.A of the two points the arc must join, and the radius is half
                // their YXC.A value (a value of 6 gives radius 3). RatioMinorMajor of 1 keeps the
                // elliptical arc circular.
                IxtadorPoint centre = ZXC.A(firstPart.EndPoint, secondPart.StartPoint);
                arc.CenterPoint = centre;
                arc.Radius = YXC.A(firstPart.EndPoint, secondPart.StartPoint) / 2f;
                arc.RatioMinorMajor = 1f;
                // StartAngle is taken from the centre toward firstPart.EndPoint. The sweep is +pi
                // when YDE.A of the centre against firstPart is positive and -pi otherwise,
                // including exactly 0.
                float endTheta = YKC.A(centre, firstPart.EndPoint);
                float arcPointingDirection;
                if (YDE.A(centre, firstPart.StartPoint, firstPart.EndPoint) > 0f)
                {
                    arcPointingDirection = 3.1415927f;
                }
                else
                {
                    arcPointingDirection = -3.1415927f;
                }
                arc.StartAngle = endTheta;
                arc.SweepAngle = arcPointingDirection;
                arc.Manipulator = RSD.A(IxtadorManipulatorType.CircularArc);
                // The shapes are passed in the order first piece, arc, second piece, which follows
                // the chain from firstPart.EndPoint across the arc to secondPart.StartPoint.
                ES.A(addedShapes, firstPart);
                ES.A(addedShapes, arc);
                ES.A(addedShapes, secondPart);
                result = (IxtadorLine)KS.A(IxtadorShapeType.Line);
                // The returned line's start comes from firstLine's start and its partner on
                // secondLine when firstStartRatio is negative, else from secondLine's start and
                // its partner on firstLine. Its end switches the same way on firstEndRatio above
                // 1.
                if (firstStartRatio < 0f)
                {
                    result.StartPoint = ZXC.A(firstLine.StartPoint, firstStartOnSecond);
                }
                else
                {
                    result.StartPoint = ZXC.A(secondLine.StartPoint, secondStartOnFirst);
                }
                if (firstEndRatio > 1f)
                {
                    result.EndPoint = ZXC.A(firstLine.EndPoint, firstEndOnSecond);
                }
                else
                {
                    result.EndPoint = ZXC.A(secondLine.EndPoint, secondEndOnFirst);
                }
            }
            return result;
        }

        /// <summary>
        /// Parallel join of a line to a polyline end segment. The polyline is rebuilt as a new
        /// polyline rather than trimmed to a segment piece. Only the segment's start ratio along
        /// line picks the branch, and no pick point is used. segmentIndex must be 0 or count-2; any
        /// other value leaves newPoints empty.
        /// </summary>
        private static IxtadorLine JoinParallelSegment(IxtadorLine segment, IxtadorLine line, IxtadorPolyline polyline, int segmentIndex, List<IxtadorShape> addedShapes)
        {
            IxtadorLine result = null;
            float angle = YKC.A(segment.StartPoint, segment.EndPoint);
            IxtadorPoint segmentStartOnLine = PYC.A(line.StartPoint, angle, segment.StartPoint);
            float segmentStartRatio = BKC.A(segmentStartOnLine, line.StartPoint, line.EndPoint);
            IxtadorPoint segmentEndOnLine = PYC.A(line.StartPoint, angle, segment.EndPoint);
            float segmentEndRatio = BKC.A(segmentEndOnLine, line.StartPoint, line.EndPoint);
            IxtadorPoint lineStartOnSegment = PYC.A(segment.StartPoint, angle, line.StartPoint);
            IxtadorPoint lineEndOnSegment = PYC.A(segment.StartPoint, angle, line.EndPoint);
            // segmentPart is never passed to addedShapes; only its StartPoint is used, as the
            // second end of the arc.
            IxtadorLine segmentPart = (IxtadorLine)KS.A(IxtadorShapeType.Line);
            IxtadorLine linePart = (IxtadorLine)LKC.A(line);
            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)KS.A(IxtadorShapeType.EllipticalArc);
            bool built = false;
            List<IxtadorPoint> points = GKC.A(polyline);
            List<IxtadorPoint> newPoints = CPC.A();
            IxtadorPolyline newPolyline = (IxtadorPolyline)KS.A(IxtadorShapeType.Polyline);
            // With segmentStartRatio >= 0, linePart is the line reversed, ending at
            // line.StartPoint where the arc begins. The new point list opens with
            // lineStartOnSegment.
            if (segmentStartRatio >= 0f)
            {
                segmentPart.EndPoint = segment.EndPoint;
                segmentPart.StartPoint = lineStartOnSegment;
                linePart.EndPoint = line.StartPoint;
                linePart.StartPoint = line.EndPoint;
                // Index 0: lineStartOnSegment replaces point 0 and points 1 to n-1 follow. Last
                // segment: every point from n-1 down to 0 follows. With four points and index 2
                // that gives P', p3, p2, p1, p0.
                if (segmentIndex == 0)
                {
                    APC.A(newPoints, lineStartOnSegment);
                    for (int i = 1; i < ZIC.A(points); i++)
                    {
                        APC.A(newPoints, BPC.A(DKC.A(points, i)));
                    }
                }
                else if (segmentIndex == ZIC.A(points) - 2)
                {
                    APC.A(newPoints, lineStartOnSegment);
                    for (int j = ZIC.A(points) - 1; j >= 0; j--)
                    {
                        APC.A(newPoints, BPC.A(DKC.A(points, j)));
                    }
                }
                built = true;
            }
            else
            {
                // Otherwise segmentPart is the whole segment and linePart runs from line's end to
                // segmentStartOnLine. The polyline's points are copied unchanged, in order for
                // index 0 and reversed for the last segment, so the list starts at the joined end
                // either way.
                segmentPart.EndPoint = segment.EndPoint;
                segmentPart.StartPoint = segment.StartPoint;
                linePart.EndPoint = segmentStartOnLine;
                linePart.StartPoint = line.EndPoint;
                if (segmentIndex == 0)
                {
                    for (int k = 0; k < ZIC.A(points); k++)
                    {
                        APC.A(newPoints, BPC.A(DKC.A(points, k)));
                    }
                }
                else if (segmentIndex == ZIC.A(points) - 2)
                {
                    for (int l = ZIC.A(points) - 1; l >= 0; l--)
                    {
                        APC.A(newPoints, BPC.A(DKC.A(points, l)));
                    }
                }
                built = true;
            }
            if (built)
            {
                // HZD.A receives the assembled list. The arc then joins linePart.EndPoint and
                // segmentPart.StartPoint, using the same centre, half-distance radius and
                // plus-or-minus pi rule as JoinParallelLines.
                HZD.A(newPolyline, newPoints);
                IxtadorPoint centre = ZXC.A(linePart.EndPoint, segmentPart.StartPoint);
                arc.CenterPoint = centre;
                arc.Radius = YXC.A(linePart.EndPoint, segmentPart.StartPoint) / 2f;
                arc.RatioMinorMajor = 1f;
                float endTheta = YKC.A(centre, linePart.EndPoint);
                float arcPointingDirection;
                if (YDE.A(centre, linePart.StartPoint, linePart.EndPoint) > 0f)
                {
                    arcPointingDirection = 3.1415927f;
                }
                else
                {
                    arcPointingDirection = -3.1415927f;
                }
                arc.StartAngle = endTheta;
                arc.SweepAngle = arcPointingDirection;
                arc.Manipulator = RSD.A(IxtadorManipulatorType.CircularArc);
                ES.A(addedShapes, linePart);
                ES.A(addedShapes, arc);
                // Passed in the order line piece, arc, new polyline; the caller JoinLineToPolyline
                // passes the old polyline and the line to removedShapes.
                ES.A(addedShapes, newPolyline);
                result = (IxtadorLine)KS.A(IxtadorShapeType.Line);
                // The returned line is built as in JoinParallelLines, with segment in the
                // first-line role and line in the second.
                if (segmentStartRatio < 0f)
                {
                    result.StartPoint = ZXC.A(segment.StartPoint, segmentStartOnLine);
                }
                else
                {
                    result.StartPoint = ZXC.A(line.StartPoint, lineStartOnSegment);
                }
                if (segmentEndRatio > 1f)
                {
                    result.EndPoint = ZXC.A(segment.EndPoint, segmentEndOnLine);
                }
                else
                {
                    result.EndPoint = ZXC.A(line.EndPoint, lineEndOnSegment);
                }
            }
            return result;
        }

        /// <summary>
        /// Fillets a line to a polyline end. It picks the end segment as JoinLineToPolyline does
        /// and lets FindSegmentFillet choose the bisector and build the arc and trimmed line. It
        /// then rebuilds the polyline so that it finishes at filletStart. handled turns true as
        /// soon as an end segment exists, even when no fillet is found; the lists change only when
        /// a fillet line is returned.
        /// </summary>
        private static IxtadorLine FilletLineToPolyline(IxtadorLine line, IxtadorPolyline polyline, IxtadorPoint polylinePickPoint, IxtadorPoint linePickPoint, List<IxtadorShape> addedShapes, List<IxtadorShape> removedShapes, out bool handled)
        {
            IxtadorLine result = null;
            handled = false;
            IxtadorPoint filletStart = null;
            IxtadorLine trimmedLine = null;
            IxtadorEllipticalArc arc = null;
            IxtadorPolyline newPolyline = (IxtadorPolyline)KS.A(IxtadorShapeType.Polyline);
            IxtadorLine endSegment = null;
            List<IxtadorPoint> points = GKC.A(polyline);
            List<IxtadorPoint> newPoints = CPC.A();
            IxtadorPoint intercept = OM.A();
            int segmentIndex = LineJoining.GetNearestSegmentIndex(polyline, polylinePickPoint);
            if (segmentIndex == 0)
            {
                endSegment = (IxtadorLine)KS.A(IxtadorShapeType.Line);
                endSegment.StartPoint = BPC.A(DKC.A(points, 0));
                endSegment.EndPoint = BPC.A(DKC.A(points, 1));
            }
            else if (segmentIndex == ZIC.A(points) - 2)
            {
                endSegment = (IxtadorLine)KS.A(IxtadorShapeType.Line);
                endSegment.StartPoint = BPC.A(DKC.A(points, ZIC.A(points) - 1));
                endSegment.EndPoint = BPC.A(DKC.A(points, ZIC.A(points) - 2));
            }
            if (endSegment != null)
            {
                handled = true;
                // intercept is the GetIntercept point of endSegment and line; below it only feeds
                // the two-point choice of which original point to keep.
                intercept = LineJoining.GetIntercept(endSegment, line);
                result = LineJoining.FindSegmentFillet(endSegment, polyline, line, linePickPoint, out filletStart, out trimmedLine, out arc);
                if (result != null)
                {
                    // filletRatio places filletStart along endSegment, whose start is the
                    // polyline's outer vertex; it is read only in the two-point branch.
                    float filletRatio = BKC.A(filletStart, endSegment.StartPoint, endSegment.EndPoint);
                    // Two points: with filletRatio inside [0, 1], endSegment.StartPoint is kept.
                    // Beyond either end, the ratio of filletStart between one original point and
                    // intercept decides which original point survives. filletStart is appended
                    // after it.
                    if (ZIC.A(points) == 2)
                    {
                        if (filletRatio >= 0f && filletRatio <= 1f)
                        {
                            APC.A(newPoints, endSegment.StartPoint);
                        }
                        else if (filletRatio > 1f)
                        {
                            float interceptRatio = BKC.A(filletStart, endSegment.StartPoint, intercept);
                            if (interceptRatio >= 0f && interceptRatio <= 1f)
                            {
                                APC.A(newPoints, endSegment.StartPoint);
                            }
                            else
                            {
                                APC.A(newPoints, endSegment.EndPoint);
                            }
                        }
                        else
                        {
                            float interceptRatio = BKC.A(filletStart, endSegment.EndPoint, intercept);
                            if (interceptRatio >= 0f && interceptRatio <= 1f)
                            {
                                APC.A(newPoints, endSegment.EndPoint);
                            }
                            else
                            {
                                APC.A(newPoints, endSegment.StartPoint);
                            }
                        }
                        APC.A(newPoints, filletStart);
                    }
                    else if (segmentIndex == 0)
                    {
                        // First segment: points n-1 down to 1, then filletStart, so point 0 is
                        // dropped and the order is reversed; p0, p1, p2, p3 becomes p3, p2, p1, F.
                        for (int i = ZIC.A(points) - 1; i > 0; i--)
                        {
                            APC.A(newPoints, BPC.A(DKC.A(points, i)));
                        }
                        APC.A(newPoints, filletStart);
                    }
                    else if (segmentIndex == ZIC.A(points) - 2)
                    {
                        // Last segment: points 0 to n-2, then filletStart, replacing the last
                        // point; p0, p1, p2, p3 becomes p0, p1, p2, F.
                        for (int j = 0; j < ZIC.A(points) - 1; j++)
                        {
                            APC.A(newPoints, BPC.A(DKC.A(points, j)));
                        }
                        APC.A(newPoints, filletStart);
                    }
                    // New polyline, arc and trimmed line are passed to addedShapes; the original
                    // polyline and line go to removedShapes.
                    HZD.A(newPolyline, newPoints);
                    ES.A(addedShapes, newPolyline);
                    ES.A(addedShapes, arc);
                    ES.A(addedShapes, trimmedLine);
                    ES.A(removedShapes, polyline);
                    ES.A(removedShapes, line);
                }
            }
            return result;
        }

        /// <summary>
        /// Searches for a fillet between a polyline end segment and a line. For each of the first
        /// two bisectors it tries the segment reversed with the line forward, then with the line
        /// reversed, stopping at the first FindBisectorLine success. The endpoint locals are
        /// overwritten only while result is null, so after the loop they and bisectorAngle hold the
        /// pairing that succeeded. BuildSegmentFillet then decides acceptance, and a false from it
        /// turns the result back to null.
        /// </summary>
        private static IxtadorLine FindSegmentFillet(IxtadorLine segment, IxtadorPolyline polyline, IxtadorLine line, IxtadorPoint referencePoint, out IxtadorPoint filletStart, out IxtadorLine trimmedLine, out IxtadorEllipticalArc arc)
        {
            filletStart = null;
            trimmedLine = null;
            arc = null;
            bool built = false;
            IxtadorLine result = null;
            float bisectorAngle = 0f;
            IxtadorPoint segmentStart = null;
            IxtadorPoint lineStart = null;
            IxtadorPoint segmentEnd = null;
            IxtadorPoint lineEnd = null;
            IxtadorPoint intercept = LineJoining.GetIntercept(segment, line);
            DataStructures.LineEquation[] bisectors = WYD.A(segment, line);
            // An empty bisector array returns null at once; the loop below reads indices 0 and 1.
            if (bisectors.Length != 0)
            {
                for (int i = 0; i < 2; i++)
                {
                    if (result == null)
                    {
                        // segmentStart is always segment.EndPoint, the vertex one step in from the
                        // polyline's outer end; only the line's orientation varies between the two
                        // attempts.
                        segmentStart = segment.EndPoint;
                        lineStart = line.StartPoint;
                        segmentEnd = segment.StartPoint;
                        lineEnd = line.EndPoint;
                        result = LineJoining.FindBisectorLine(segment, line, segmentStart, lineStart, segmentEnd, lineEnd, bisectors[i], intercept, referencePoint, out bisectorAngle);
                    }
                    if (result == null)
                    {
                        segmentStart = segment.EndPoint;
                        lineStart = line.EndPoint;
                        segmentEnd = segment.StartPoint;
                        lineEnd = line.StartPoint;
                        result = LineJoining.FindBisectorLine(segment, line, segmentStart, lineStart, segmentEnd, lineEnd, bisectors[i], intercept, referencePoint, out bisectorAngle);
                    }
                }
                if (result != null)
                {
                    // pointCount is the polyline's ZIC.A point count, which switches
                    // BuildSegmentFillet into its two-point rules when it equals 2.
                    built = LineJoining.BuildSegmentFillet(segmentStart, segmentEnd, lineStart, lineEnd, intercept, referencePoint, ZIC.A(GKC.A(polyline)), bisectorAngle, line, out filletStart, out trimmedLine, out arc);
                }
                if (!built)
                {
                    result = null;
                }
            }
            return result;
        }

        /// <summary>
        /// Builds the fillet arc and a trimmed LKC.A copy of line for the segment-to-line case, and
        /// returns whether the tangent points fall where the fillet can be kept. The arc starts at
        /// firstTangent; filletStart is that segment-side tangent point, which the caller appends
        /// to the new polyline. arc and trimmedLine are assigned even on failure, so the return
        /// value must be checked before they are used.
        /// </summary>
        private static bool BuildSegmentFillet(IxtadorPoint firstStart, IxtadorPoint firstEnd, IxtadorPoint secondStart, IxtadorPoint secondEnd, IxtadorPoint intercept, IxtadorPoint referencePoint, int pointCount, float bisectorAngle, IxtadorLine line, out IxtadorPoint filletStart, out IxtadorLine trimmedLine, out IxtadorEllipticalArc arc)
        {
            bool result = false;
            arc = (IxtadorEllipticalArc)KS.A(IxtadorShapeType.EllipticalArc);
            float firstAngle = YKC.A(firstStart, firstEnd);
            float secondAngle = YKC.A(secondStart, secondEnd);
            // The centre is PYC.A of referencePoint about intercept along bisectorAngle, and each
            // tangent point is PYC.A of that centre against one line. The radius is the YXC.A
            // value from the centre to the first tangent only.
            IxtadorPoint centre = PYC.A(intercept, bisectorAngle, referencePoint);
            IxtadorPoint firstTangent = PYC.A(firstStart, firstAngle, centre);
            IxtadorPoint secondTangent = PYC.A(secondStart, secondAngle, centre);
            float radius = YXC.A(centre, firstTangent);
            filletStart = null;
            float interceptOnFirst = BKC.A(intercept, firstStart, firstEnd);
            float interceptOnSecond = BKC.A(intercept, secondStart, secondEnd);
            float firstTangentRatio = BKC.A(firstTangent, firstStart, firstEnd);
            float secondTangentRatio = BKC.A(secondTangent, secondStart, secondEnd);
            float firstTangentRatioToIntercept = BKC.A(firstTangent, firstStart, intercept);
            float secondTangentRatioToIntercept = BKC.A(secondTangent, secondStart, intercept);
            float endTheta = YKC.A(centre, firstTangent);
            // The IMF.A sweep is brought into [-pi, pi] by one 2pi step: 4.0 becomes 4.0 - 6.2832
            // = -2.2832, and -3.5 becomes 2.7832. The arc therefore never sweeps more than half a
            // turn.
            float sweep = IMF.A(centre, firstTangent, secondTangent);
            if (sweep > 3.141592653589793)
            {
                sweep -= 6.2831855f;
            }
            else if (sweep < -3.141592653589793)
            {
                sweep += 6.2831855f;
            }
            arc.CenterPoint = centre;
            arc.Radius = radius;
            arc.RatioMinorMajor = 1f;
            arc.StartAngle = endTheta;
            arc.SweepAngle = sweep;
            arc.Manipulator = RSD.A(IxtadorManipulatorType.CircularArc);
            // Whichever case succeeds sets trimmedLine's ends, and its start is always
            // secondTangent, next to where the arc ends.
            trimmedLine = (IxtadorLine)LKC.A(line);
            // Two points: filletStart is set before any test. The line is accepted when intercept
            // lies within it and secondTangent does too, keeping the end on the tangent's side of
            // intercept. It is also accepted when intercept lies past the line's end and
            // secondTangent lies between secondStart and intercept.
            if (pointCount == 2)
            {
                filletStart = firstTangent;
                if (interceptOnSecond >= 0f && interceptOnSecond <= 1f)
                {
                    if (secondTangentRatio >= 0f && secondTangentRatio <= 1f)
                    {
                        if (secondTangentRatio >= interceptOnSecond)
                        {
                            MM.A(trimmedLine.StartPoint, secondTangent);
                            MM.A(trimmedLine.EndPoint, secondEnd);
                        }
                        else
                        {
                            MM.A(trimmedLine.StartPoint, secondTangent);
                            MM.A(trimmedLine.EndPoint, secondStart);
                        }
                        result = true;
                    }
                }
                else if (interceptOnSecond > 1f)
                {
                    secondTangentRatioToIntercept = BKC.A(secondTangent, secondStart, intercept);
                    if (secondTangentRatioToIntercept >= 0f && secondTangentRatioToIntercept <= 1f)
                    {
                        MM.A(trimmedLine.StartPoint, secondTangent);
                        MM.A(trimmedLine.EndPoint, secondStart);
                        result = true;
                    }
                }
            }
            else
            {
                // Longer polylines with intercept inside the segment also need firstTangent inside
                // it. The line rules then match the two-point case, and filletStart is set only on
                // success.
                if (interceptOnFirst >= 0f && interceptOnFirst <= 1f && firstTangentRatio >= 0f && firstTangentRatio <= 1f)
                {
                    if (interceptOnSecond >= 0f && interceptOnSecond <= 1f)
                    {
                        if (secondTangentRatio >= 0f && secondTangentRatio <= 1f)
                        {
                            if (secondTangentRatio >= interceptOnSecond)
                            {
                                MM.A(trimmedLine.StartPoint, secondTangent);
                                MM.A(trimmedLine.EndPoint, secondEnd);
                            }
                            else
                            {
                                MM.A(trimmedLine.StartPoint, secondTangent);
                                MM.A(trimmedLine.EndPoint, secondStart);
                            }
                            result = true;
                        }
                    }
                    else if (interceptOnSecond > 1f)
                    {
                        secondTangentRatioToIntercept = BKC.A(secondTangent, secondStart, intercept);
                        if (secondTangentRatioToIntercept >= 0f && secondTangentRatioToIntercept <= 1f)
                        {
                            MM.A(trimmedLine.StartPoint, secondTangent);
                            MM.A(trimmedLine.EndPoint, secondStart);
                            result = true;
                        }
                    }
                    if (result)
                    {
                        filletStart = OM.A();
                        filletStart = firstTangent;
                    }
                }
                // Intercept beyond the segment's end: firstTangent must lie between firstStart and
                // intercept. trimmedLine then runs from secondTangent to whichever line end has
                // secondTangent between it and intercept. An intercept before the segment's start
                // matches neither block and returns false.
                if (interceptOnFirst > 1f && firstTangentRatioToIntercept >= 0f && firstTangentRatioToIntercept <= 1f)
                {
                    if (interceptOnSecond >= 0f && interceptOnSecond <= 1f)
                    {
                        if (secondTangentRatioToIntercept >= 0f && secondTangentRatioToIntercept <= 1f)
                        {
                            filletStart = OM.A();
                            filletStart = firstTangent;
                            trimmedLine.StartPoint = secondTangent;
                            trimmedLine.EndPoint = secondStart;
                            result = true;
                        }
                        else
                        {
                            secondTangentRatioToIntercept = BKC.A(secondTangent, secondEnd, intercept);
                            if (secondTangentRatioToIntercept >= 0f && secondTangentRatioToIntercept <= 1f)
                            {
                                filletStart = OM.A();
                                filletStart = firstTangent;
                                trimmedLine.StartPoint = secondTangent;
                                trimmedLine.EndPoint = secondEnd;
                                result = true;
                            }
                        }
                    }
                    else if (interceptOnSecond > 1f)
                    {
                        if (secondTangentRatioToIntercept >= 0f && secondTangentRatioToIntercept <= 1f)
                        {
                            filletStart = OM.A();
                            filletStart = firstTangent;
                            trimmedLine.StartPoint = secondTangent;
                            trimmedLine.EndPoint = secondStart;
                            result = true;
                        }
                    }
                    else if (interceptOnSecond < 0f)
                    {
                        secondTangentRatioToIntercept = BKC.A(secondTangent, secondEnd, intercept);
                        if (secondTangentRatioToIntercept >= 0f && secondTangentRatioToIntercept <= 1f)
                        {
                            filletStart = OM.A();
                            filletStart = firstTangent;
                            trimmedLine.StartPoint = secondTangent;
                            trimmedLine.EndPoint = secondEnd;
                            result = true;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Fillets two non-parallel lines. For each of the first two bisectors it tries four
        /// orientation pairs (both forward, second reversed, first reversed, both reversed) until
        /// FindBisectorLine returns a line, so at most eight attempts are made. As in
        /// FindSegmentFillet, the locals keep the winning pairing. Only when BuildLineFillet
        /// succeeds are both originals passed to removedShapes and the bisector line returned.
        /// </summary>
        private static IxtadorLine FilletLines(IxtadorLine firstLine, IxtadorLine secondLine, IxtadorPoint referencePoint, List<IxtadorShape> addedShapes, List<IxtadorShape> removedShapes)
        {
            bool built = false;
            IxtadorLine result = null;
            float bisectorAngle = 0f;
            IxtadorPoint firstStart = null;
            IxtadorPoint secondStart = null;
            IxtadorPoint firstEnd = null;
            IxtadorPoint secondEnd = null;
            IxtadorPoint intercept = LineJoining.GetIntercept(firstLine, secondLine);
            DataStructures.LineEquation[] bisectors = WYD.A(firstLine, secondLine);
            // No bisectors means null without either list being touched.
            if (bisectors.Length != 0)
            {
                for (int i = 0; i < 2; i++)
                {
                    if (result == null)
                    {
                        firstStart = firstLine.StartPoint;
                        secondStart = secondLine.StartPoint;
                        firstEnd = firstLine.EndPoint;
                        secondEnd = secondLine.EndPoint;
                        result = LineJoining.FindBisectorLine(firstLine, secondLine, firstStart, secondStart, firstEnd, secondEnd, bisectors[i], intercept, referencePoint, out bisectorAngle);
                    }
                    if (result == null)
                    {
                        firstStart = firstLine.StartPoint;
                        secondStart = secondLine.EndPoint;
                        firstEnd = firstLine.EndPoint;
                        secondEnd = secondLine.StartPoint;
                        result = LineJoining.FindBisectorLine(firstLine, secondLine, firstStart, secondStart, firstEnd, secondEnd, bisectors[i], intercept, referencePoint, out bisectorAngle);
                    }
                    if (result == null)
                    {
                        firstStart = firstLine.EndPoint;
                        secondStart = secondLine.StartPoint;
                        firstEnd = firstLine.StartPoint;
                        secondEnd = secondLine.EndPoint;
                        result = LineJoining.FindBisectorLine(firstLine, secondLine, firstStart, secondStart, firstEnd, secondEnd, bisectors[i], intercept, referencePoint, out bisectorAngle);
                    }
                    if (result == null)
                    {
                        firstStart = firstLine.EndPoint;
                        secondStart = secondLine.EndPoint;
                        firstEnd = firstLine.StartPoint;
                        secondEnd = secondLine.StartPoint;
                        result = LineJoining.FindBisectorLine(firstLine, secondLine, firstStart, secondStart, firstEnd, secondEnd, bisectors[i], intercept, referencePoint, out bisectorAngle);
                    }
                }
                if (result != null)
                {
                    built = LineJoining.BuildLineFillet(firstStart, firstEnd, secondStart, secondEnd, firstLine, secondLine, intercept, referencePoint, bisectorAngle, addedShapes);
                }
                if (built)
                {
                    ES.A(removedShapes, firstLine);
                    ES.A(removedShapes, secondLine);
                }
                if (!built)
                {
                    result = null;
                }
            }
            return result;
        }

        /// <summary>
        /// Builds the arc and both trimmed lines for a two-line fillet, with centre, tangents and
        /// sweep worked out as in BuildSegmentFillet. The cases split first by where intercept
        /// falls on the first line (inside, past its end, before its start) and then on the second.
        /// firstPart always ends at firstTangent and secondPart always starts at secondTangent, so
        /// the chain meets the arc at both tangents.
        /// </summary>
        private static bool BuildLineFillet(IxtadorPoint firstStart, IxtadorPoint firstEnd, IxtadorPoint secondStart, IxtadorPoint secondEnd, IxtadorLine firstLine, IxtadorLine secondLine, IxtadorPoint intercept, IxtadorPoint referencePoint, float bisectorAngle, List<IxtadorShape> addedShapes)
        {
            bool result = false;
            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)KS.A(IxtadorShapeType.EllipticalArc);
            float firstAngle = YKC.A(firstStart, firstEnd);
            float secondAngle = YKC.A(secondStart, secondEnd);
            IxtadorPoint centre = PYC.A(intercept, bisectorAngle, referencePoint);
            IxtadorPoint firstTangent = PYC.A(firstStart, firstAngle, centre);
            IxtadorPoint secondTangent = PYC.A(secondStart, secondAngle, centre);
            float radius = YXC.A(centre, firstTangent);
            float interceptOnFirst = BKC.A(intercept, firstStart, firstEnd);
            float interceptOnSecond = BKC.A(intercept, secondStart, secondEnd);
            float firstTangentRatio = BKC.A(firstTangent, firstStart, firstEnd);
            float secondTangentRatio = BKC.A(secondTangent, secondStart, secondEnd);
            float firstTangentRatioToIntercept = BKC.A(firstTangent, firstStart, intercept);
            float secondTangentRatioToIntercept = BKC.A(secondTangent, secondStart, intercept);
            float endTheta = YKC.A(centre, firstTangent);
            float sweep = IMF.A(centre, firstTangent, secondTangent);
            if (sweep > 3.141592653589793)
            {
                sweep -= 6.2831855f;
            }
            else if (sweep < -3.141592653589793)
            {
                sweep += 6.2831855f;
            }
            arc.CenterPoint = centre;
            arc.Radius = radius;
            arc.RatioMinorMajor = 1f;
            arc.StartAngle = endTheta;
            arc.SweepAngle = sweep;
            arc.Manipulator = RSD.A(IxtadorManipulatorType.CircularArc);
            IxtadorLine firstPart = (IxtadorLine)LKC.A(firstLine);
            IxtadorLine secondPart = (IxtadorLine)LKC.A(secondLine);
            // Intercept inside the first line: firstTangent must be inside too, and firstPart
            // keeps the end on firstTangent's side of intercept. This branch tests with >=, while
            // the two sibling branches below use >, so an exact tie picks different ends.
            if (interceptOnFirst >= 0f && interceptOnFirst <= 1f)
            {
                if (firstTangentRatio >= 0f && firstTangentRatio <= 1f)
                {
                    // Second-line rules: intercept inside it needs secondTangent inside as well.
                    // Intercept past its end or before its start needs secondTangent between
                    // intercept and the opposite end, which then becomes secondPart's far end.
                    if (interceptOnSecond >= 0f && interceptOnSecond <= 1f)
                    {
                        if (secondTangentRatio >= 0f && secondTangentRatio <= 1f)
                        {
                            if (firstTangentRatio >= interceptOnFirst)
                            {
                                MM.A(firstPart.StartPoint, firstEnd);
                                MM.A(firstPart.EndPoint, firstTangent);
                            }
                            else
                            {
                                MM.A(firstPart.StartPoint, firstStart);
                                MM.A(firstPart.EndPoint, firstTangent);
                            }
                            if (secondTangentRatio >= interceptOnSecond)
                            {
                                MM.A(secondPart.StartPoint, secondTangent);
                                MM.A(secondPart.EndPoint, secondEnd);
                            }
                            else
                            {
                                MM.A(secondPart.StartPoint, secondTangent);
                                MM.A(secondPart.EndPoint, secondStart);
                            }
                            result = true;
                        }
                    }
                    else if (interceptOnSecond > 1f)
                    {
                        secondTangentRatioToIntercept = BKC.A(secondTangent, secondStart, intercept);
                        if (secondTangentRatioToIntercept >= 0f && secondTangentRatioToIntercept <= 1f)
                        {
                            if (firstTangentRatio > interceptOnFirst)
                            {
                                MM.A(firstPart.StartPoint, firstEnd);
                                MM.A(firstPart.EndPoint, firstTangent);
                            }
                            else
                            {
                                MM.A(firstPart.StartPoint, firstStart);
                                MM.A(firstPart.EndPoint, firstTangent);
                            }
                            MM.A(secondPart.StartPoint, secondTangent);
                            MM.A(secondPart.EndPoint, secondStart);
                            result = true;
                        }
                    }
                    else if (interceptOnSecond < 0f)
                    {
                        secondTangentRatioToIntercept = BKC.A(secondTangent, secondEnd, intercept);
                        if (secondTangentRatioToIntercept >= 0f && secondTangentRatioToIntercept <= 1f)
                        {
                            if (firstTangentRatio > interceptOnFirst)
                            {
                                MM.A(firstPart.StartPoint, firstEnd);
                                MM.A(firstPart.EndPoint, firstTangent);
                            }
                            else
                            {
                                MM.A(firstPart.StartPoint, firstStart);
                                MM.A(firstPart.EndPoint, firstTangent);
                            }
                            MM.A(secondPart.StartPoint, secondTangent);
                            MM.A(secondPart.EndPoint, secondEnd);
                            result = true;
                        }
                    }
                }
            }
            else if (interceptOnFirst > 1f)
            {
                // Intercept past the first line's end: firstTangent must lie between firstStart
                // and intercept; on success firstPart runs from firstStart to firstTangent.
                firstTangentRatioToIntercept = BKC.A(firstTangent, firstStart, intercept);
                if (firstTangentRatioToIntercept >= 0f && firstTangentRatioToIntercept <= 1f)
                {
                    if (interceptOnSecond >= 0f && interceptOnSecond <= 1f)
                    {
                        if (secondTangentRatio >= 0f && secondTangentRatio <= 1f)
                        {
                            if (secondTangentRatio > interceptOnSecond)
                            {
                                MM.A(secondPart.StartPoint, secondTangent);
                                MM.A(secondPart.EndPoint, secondEnd);
                            }
                            else
                            {
                                MM.A(secondPart.StartPoint, secondTangent);
                                MM.A(secondPart.EndPoint, secondStart);
                            }
                            result = true;
                        }
                    }
                    else if (interceptOnSecond > 1f)
                    {
                        secondTangentRatioToIntercept = BKC.A(secondTangent, secondStart, intercept);
                        if (secondTangentRatioToIntercept >= 0f && secondTangentRatioToIntercept <= 1f)
                        {
                            MM.A(secondPart.StartPoint, secondTangent);
                            MM.A(secondPart.EndPoint, secondStart);
                            result = true;
                        }
                    }
                    else if (interceptOnSecond < 0f)
                    {
                        secondTangentRatioToIntercept = BKC.A(secondTangent, secondEnd, intercept);
                        if (secondTangentRatioToIntercept >= 0f && secondTangentRatioToIntercept <= 1f)
                        {
                            MM.A(secondPart.StartPoint, secondTangent);
                            MM.A(secondPart.EndPoint, secondEnd);
                            result = true;
                        }
                    }
                    if (result)
                    {
                        MM.A(firstPart.StartPoint, firstStart);
                        MM.A(firstPart.EndPoint, firstTangent);
                    }
                }
            }
            else if (interceptOnFirst < 0f)
            {
                // Intercept before the first line's start: the test measures from firstEnd to
                // intercept instead, and on success firstPart runs from firstEnd to firstTangent.
                firstTangentRatioToIntercept = BKC.A(firstTangent, firstEnd, intercept);
                if (firstTangentRatioToIntercept >= 0f && firstTangentRatioToIntercept <= 1f)
                {
                    if (interceptOnSecond >= 0f && interceptOnSecond <= 1f)
                    {
                        if (secondTangentRatio >= 0f && secondTangentRatio <= 1f)
                        {
                            if (secondTangentRatio > interceptOnSecond)
                            {
                                MM.A(secondPart.StartPoint, secondTangent);
                                MM.A(secondPart.EndPoint, secondEnd);
                            }
                            else
                            {
                                MM.A(secondPart.StartPoint, secondTangent);
                                MM.A(secondPart.EndPoint, secondStart);
                            }
                            result = true;
                        }
                    }
                    else if (interceptOnSecond > 1f)
                    {
                        secondTangentRatioToIntercept = BKC.A(secondTangent, secondStart, intercept);
                        if (secondTangentRatioToIntercept >= 0f && secondTangentRatioToIntercept <= 1f)
                        {
                            MM.A(secondPart.StartPoint, secondTangent);
                            MM.A(secondPart.EndPoint, secondStart);
                            result = true;
                        }
                    }
                    else if (interceptOnSecond < 0f)
                    {
                        secondTangentRatioToIntercept = BKC.A(secondTangent, secondEnd, intercept);
                        if (secondTangentRatioToIntercept >= 0f && secondTangentRatioToIntercept <= 1f)
                        {
                            MM.A(secondPart.StartPoint, secondTangent);
                            MM.A(secondPart.EndPoint, secondEnd);
                            result = true;
                        }
                    }
                    if (result)
                    {
                        MM.A(firstPart.StartPoint, firstEnd);
                        MM.A(firstPart.EndPoint, firstTangent);
                    }
                }
            }
            // Nothing reaches addedShapes unless a case succeeded; the arc is left out when SJC.A
            // gives exactly 0, while both line pieces are still added.
            if (result)
            {
                ES.A(addedShapes, firstPart);
                if (SJC.A(arc) != 0f)
                {
                    ES.A(addedShapes, arc);
                }
                ES.A(addedShapes, secondPart);
            }
            return result;
        }

        /// <summary>
        /// Tests one bisector against one orientation of the two lines. Returns a line from
        /// intercept to the nearer of the two crossings, or null. The ratios of intercept and of
        /// the reference point's PYC.A images decide which endpoint of each line pairs with the
        /// bisector. bisectorAngle is set from intercept toward the chosen bisector point whenever
        /// that point exists, even if null is returned.
        /// </summary>
        private static IxtadorLine FindBisectorLine(IxtadorLine firstLine, IxtadorLine secondLine, IxtadorPoint firstStart, IxtadorPoint secondStart, IxtadorPoint firstEnd, IxtadorPoint secondEnd, DataStructures.LineEquation bisector, IxtadorPoint intercept, IxtadorPoint referencePoint, out float bisectorAngle)
        {
            bisectorAngle = 0f;
            IxtadorPoint bisectorPoint = OM.A();
            IxtadorLine bisectorLine = null;
            DataStructures.LineEquation firstEquation = FZD.A();
            DataStructures.LineEquation secondEquation = FZD.A();
            IxtadorPoint firstCrossing = OM.A();
            IxtadorPoint secondCrossing = OM.A();
            IxtadorPoint referenceOnSecond;
            float firstAngle = YKC.A(firstStart, firstEnd);
            float secondAngle = YKC.A(secondStart, secondEnd);
            IxtadorPoint referenceOnFirst = PYC.A(firstStart, firstAngle, referencePoint);
            referenceOnSecond = PYC.A(secondStart, secondAngle, referencePoint);
            float interceptOnFirst = BKC.A(intercept, firstStart, firstEnd);
            float interceptOnSecond = BKC.A(intercept, secondStart, secondEnd);
            float referenceOnFirstRatio = BKC.A(referenceOnFirst, firstStart, firstEnd);
            float referenceOnSecondRatio = BKC.A(referenceOnSecond, secondStart, secondEnd);
            // Exact float equality for the corner layouts (0 on the first and 1 on the second, or
            // the reverse) is checked before the range cases, which would otherwise also catch
            // them.
            if (interceptOnFirst == 0f && interceptOnSecond == 1f)
            {
                bisectorPoint = EZD.A(bisector, firstEnd, secondStart);
                firstEquation = DZD.A(firstLine, firstEnd);
                secondEquation = DZD.A(secondLine, secondStart);
            }
            else if (interceptOnFirst == 1f && interceptOnSecond == 0f)
            {
                bisectorPoint = EZD.A(bisector, firstStart, secondEnd);
                firstEquation = DZD.A(firstLine, firstStart);
                secondEquation = DZD.A(secondLine, secondEnd);
            }
            else if (interceptOnFirst <= 0f && interceptOnSecond <= 0f)
            {
                // Both intercept ratios at or below 0: the ends of both lines are used.
                bisectorPoint = EZD.A(bisector, firstEnd, secondEnd);
                firstEquation = DZD.A(firstLine, firstEnd);
                secondEquation = DZD.A(secondLine, secondEnd);
            }
            else if (interceptOnFirst <= 0f && interceptOnSecond >= 0f && interceptOnSecond <= 1f)
            {
                // Intercept at or before the first line's start and within the second: the
                // reference point's ratio on the second line, compared with intercept's, picks
                // secondStart when it is lower and secondEnd otherwise.
                if (referenceOnSecondRatio < interceptOnSecond)
                {
                    bisectorPoint = EZD.A(bisector, firstEnd, secondStart);
                    firstEquation = DZD.A(firstLine, firstEnd);
                    secondEquation = DZD.A(secondLine, secondStart);
                }
                else
                {
                    bisectorPoint = EZD.A(bisector, firstEnd, secondEnd);
                    firstEquation = DZD.A(firstLine, firstEnd);
                    secondEquation = DZD.A(secondLine, secondEnd);
                }
            }
            else if (interceptOnFirst <= 0f && interceptOnSecond > 1f)
            {
                bisectorPoint = EZD.A(bisector, firstEnd, secondStart);
                firstEquation = DZD.A(firstLine, firstEnd);
                secondEquation = DZD.A(secondLine, secondStart);
            }
            else if (interceptOnSecond < 0f && interceptOnFirst >= 0f && interceptOnFirst <= 1f)
            {
                // Mirror of the case above: intercept before the second line and within the first,
                // with the reference point's ratio on the first line picking firstStart or
                // firstEnd.
                if (referenceOnFirstRatio < interceptOnFirst)
                {
                    bisectorPoint = EZD.A(bisector, firstStart, secondEnd);
                    firstEquation = DZD.A(firstLine, firstStart);
                    secondEquation = DZD.A(secondLine, secondEnd);
                }
                else
                {
                    bisectorPoint = EZD.A(bisector, firstEnd, secondEnd);
                    firstEquation = DZD.A(firstLine, firstEnd);
                    secondEquation = DZD.A(secondLine, secondEnd);
                }
            }
            else if (interceptOnSecond <= 0f && interceptOnFirst > 1f)
            {
                bisectorPoint = EZD.A(bisector, firstStart, secondEnd);
                firstEquation = DZD.A(firstLine, firstStart);
                secondEquation = DZD.A(secondLine, secondEnd);
            }
            else
            {
                // Every remaining layout uses both start points.
                bisectorPoint = EZD.A(bisector, firstStart, secondStart);
                firstEquation = DZD.A(firstLine, firstStart);
                secondEquation = DZD.A(secondLine, secondStart);
            }
            if (bisectorPoint != null)
            {
                DataStructures.LineEquation firstLineEquation = AZD.A(firstLine);
                DataStructures.LineEquation secondLineEquation = AZD.A(secondLine);
                double referenceSideFirst = BZD.A(firstLineEquation, referencePoint);
                double referenceSideSecond = BZD.A(secondLineEquation, referencePoint);
                firstCrossing = CZD.A(firstEquation, bisector);
                secondCrossing = CZD.A(secondEquation, bisector);
                bisectorAngle = YKC.A(intercept, bisectorPoint);
                double pointSideFirst = BZD.A(firstLineEquation, bisectorPoint);
                double pointSideSecond = BZD.A(secondLineEquation, bisectorPoint);
                // Side test. For each line, the product of its BZD.A value at referencePoint and
                // at bisectorPoint must be non-negative, so the two values share a sign or one is
                // zero. Otherwise this bisector and orientation is rejected.
                if (referenceSideFirst * pointSideFirst >= 0.0 && referenceSideSecond * pointSideSecond >= 0.0)
                {
                    float firstDistance = 0f;
                    float secondDistance = 0f;
                    bisectorLine = (IxtadorLine)KS.A(IxtadorShapeType.Line);
                    MM.A(bisectorLine.StartPoint, intercept);
                    if (firstCrossing != null)
                    {
                        firstDistance = YXC.A(intercept, firstCrossing);
                    }
                    if (secondCrossing != null)
                    {
                        secondDistance = YXC.A(intercept, secondCrossing);
                    }
                    if (firstCrossing != null && secondCrossing != null)
                    {
                        // The nearer crossing by YXC.A from intercept wins, and a tie goes to the
                        // first line's crossing. With both crossings null the line is dropped and
                        // null returned.
                        if (firstDistance <= secondDistance)
                        {
                            MM.A(bisectorLine.EndPoint, firstCrossing);
                        }
                        else
                        {
                            MM.A(bisectorLine.EndPoint, secondCrossing);
                        }
                    }
                    else if (firstCrossing != null)
                    {
                        MM.A(bisectorLine.EndPoint, firstCrossing);
                    }
                    else if (secondCrossing != null)
                    {
                        MM.A(bisectorLine.EndPoint, secondCrossing);
                    }
                    else
                    {
                        bisectorLine = null;
                    }
                }
            }
            return bisectorLine;
        }

        /// <summary>
        /// Finds where the two lines' extensions cross as a ratio along firstLine. The ratio is t =
        /// (startOffsetY*secondDeltaX - startOffsetX*secondDeltaY) / (firstDeltaX*secondDeltaY -
        /// firstDeltaY*secondDeltaX), and Interpolate turns it into a point between firstLine's
        /// start and end.
        /// </summary>
        private static IxtadorPoint GetIntercept(IxtadorLine firstLine, IxtadorLine secondLine)
        {
            OM.A();
            float startOffsetY = 0f;
            float secondDeltaX = 0f;
            float startOffsetX = 0f;
            float secondDeltaY = 0f;
            float firstDeltaX = 0f;
            float firstNumerator = 0f;
            float secondNumerator = 0f;
            float firstDenominator = 0f;
            float secondDenominator = 0f;
            startOffsetY = KK.A(firstLine.StartPoint) - KK.A(secondLine.StartPoint);
            secondDeltaX = LK.A(secondLine.EndPoint) - LK.A(secondLine.StartPoint);
            startOffsetX = LK.A(firstLine.StartPoint) - LK.A(secondLine.StartPoint);
            secondDeltaY = KK.A(secondLine.EndPoint) - KK.A(secondLine.StartPoint);
            firstDeltaX = LK.A(firstLine.EndPoint) - LK.A(firstLine.StartPoint);
            float firstDeltaY = KK.A(firstLine.EndPoint) - KK.A(firstLine.StartPoint);
            firstNumerator = startOffsetY * secondDeltaX;
            secondNumerator = startOffsetX * secondDeltaY;
            firstDenominator = firstDeltaX * secondDeltaY;
            secondDenominator = firstDeltaY * secondDeltaX;
            // The ratio is not clamped, so a crossing beyond either end of firstLine comes back as
            // a point outside it, which the callers' ratio tests against 0 and 1 depend on. A zero
            // denominator does not throw in float division; it yields an infinite or NaN ratio
            // that Interpolate passes on.
            return LineJoining.Interpolate((firstNumerator - secondNumerator) / (firstDenominator - secondDenominator), firstLine.StartPoint, firstLine.EndPoint);
        }

        /// <summary>
        /// Returns the index of the segment whose TZC.A value against point is smallest, where
        /// index i is the segment from point i to point i+1. At least two points are required.
        /// </summary>
        private static int GetNearestSegmentIndex(IxtadorPolyline polyline, IxtadorPoint point)
        {
            float distance;
            int result;
            List<IxtadorPoint> points = GKC.A(polyline);
            IxtadorLine segment = (IxtadorLine)KS.A(IxtadorShapeType.Line);
            segment.StartPoint = BPC.A(DKC.A(points, 0));
            segment.EndPoint = BPC.A(DKC.A(points, 1));
            float nearestDistance = TZC.A(segment, point);
            result = 0;
            // When FKC.A holds, the loop runs one step further and the modulo wraps the last
            // segment back to point 0. With four points, i = 2 and 3 test segments 1 and 2, and i
            // = 4 adds segment 3 from p3 to p0.
            int pointLimit = FKC.A(polyline) ? ZIC.A(points) + 1 : ZIC.A(points);
            for (int i = 2; i < pointLimit; i++)
            {
                segment.StartPoint = BPC.A(DKC.A(points, (i - 1) % ZIC.A(points)));
                segment.EndPoint = BPC.A(DKC.A(points, i % ZIC.A(points)));
                distance = TZC.A(segment, point);
                // Strict < keeps the earliest segment on ties, so a point equally near segments 0
                // and 2 reports 0.
                if (distance < nearestDistance)
                {
                    nearestDistance = distance;
                    result = i - 1;
                }
            }
            return result;
        }

        /// <summary>
        /// Computes start + ratio*(end - start) per coordinate. Ratio 0.5 between (0,0) and (4,2)
        /// gives (2,1), and ratio 1.5 gives (6,3), so values outside [0, 1] land past the ends.
        /// </summary>
        private static IxtadorPoint Interpolate(float ratio, IxtadorPoint start, IxtadorPoint end)
        {
            IxtadorPoint ixtadorPoint = OM.A();
            ixtadorPoint.X = ratio * (end.X - start.X) + start.X;
            ixtadorPoint.Y = ratio * (end.Y - start.Y) + start.Y;
            return ixtadorPoint;
        }

        /// <summary>
        /// Public entry point: joins line to shape and returns the new line, or null when nothing
        /// was joined. A shape that is the same object as line, a polyline for which FKC.A holds,
        /// or a type other than Line or Polyline gives null. handled is true for the Line path,
        /// left to JoinLineToPolyline for longer polylines, and left false on the two-point
        /// polyline path. After a success, arc receives an LKC.A copy of an EllipticalArc entry
        /// from addedShapes.
        /// </summary>
        public static IxtadorLine Join(IxtadorLine line, IxtadorShape shape, IxtadorPoint pickPoint, IxtadorPoint shapePickPoint, List<IxtadorShape> addedShapes, List<IxtadorShape> removedShapes, out IxtadorEllipticalArc arc, out bool handled)
        {
            arc = null;
            IxtadorLine result = null;
            handled = false;
            // Joining a line to itself is refused before any shape type is examined.
            if (!object.ReferenceEquals(line, shape))
            {
                IxtadorShapeType type = shape.ShapeType;
                if (type != IxtadorShapeType.Polyline)
                {
                    if (type == IxtadorShapeType.Line)
                    {
                        IxtadorLine otherLine = (IxtadorLine)shape;
                        result = LineJoining.JoinLines(line, otherLine, pickPoint, addedShapes, removedShapes);
                        handled = true;
                    }
                }
                else
                {
                    IxtadorPolyline polyline = (IxtadorPolyline)shape;
                    if (!FKC.A(polyline))
                    {
                        // A two-point polyline is treated as a line: a temporary line is given its
                        // two points through MM.A and JoinLines does the work.
                        if (ZIC.A(GKC.A(polyline)) == 2)
                        {
                            IxtadorLine polylineLine = (IxtadorLine)KS.A(IxtadorShapeType.Line);
                            MM.A(polylineLine.StartPoint, DKC.A(GKC.A(polyline), 0));
                            MM.A(polylineLine.EndPoint, DKC.A(GKC.A(polyline), 1));
                            result = LineJoining.JoinLines(line, polylineLine, pickPoint, addedShapes, removedShapes);
                            // JoinLines passed the temporary line, not the polyline, to
                            // removedShapes. Since the caller never held that temporary line, each
                            // entry that DMF.A matches against polylineLine has its index passed
                            // with the polyline to QKF.A.
                            if (result != null)
                            {
                                if (ON.A(addedShapes) > 0)
                                {
                                    if (ON.A(removedShapes) > 0)
                                    {
                                        for (int i = 0; i < ON.A(removedShapes); i++)
                                        {
                                            if (DMF.A(polylineLine, MN.A(removedShapes, i)))
                                            {
                                                QKF.A(removedShapes, i, polyline);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (ZIC.A(GKC.A(polyline)) > 2)
                        {
                            // More than two points: JoinLineToPolyline handles it and sets handled
                            // itself; one or zero points fall through with null.
                            result = LineJoining.JoinLineToPolyline(line, polyline, pickPoint, shapePickPoint, addedShapes, removedShapes, out handled);
                        }
                    }
                }
                if (result != null)
                {
                    // The whole addedShapes list is scanned, including entries the caller had
                    // before this call, and each EllipticalArc match overwrites arc, so the last
                    // one wins.
                    for (int j = 0; j < ON.A(addedShapes); j++)
                    {
                        if (XR.A(MN.A(addedShapes, j)) == IxtadorShapeType.EllipticalArc)
                        {
                            IxtadorEllipticalArc addedArc = (IxtadorEllipticalArc)MN.A(addedShapes, j);
                            arc = (IxtadorEllipticalArc)LKC.A(addedArc);
                        }
                    }
                }
            }
            return result;
        }
    }
}
