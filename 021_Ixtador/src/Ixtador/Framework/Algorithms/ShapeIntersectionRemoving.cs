/*
 * Keeps each stretch of line, polyline or elliptical arc that lies inside the beam of another
 * curve only once, and puts the extra stretches in a separate overlap list. The beam is the band
 * of half the beam width on each side plus round end caps. RemoveIntersection copies non-curve
 * shapes straight to the result, splits each polyline where it returns over itself, and then
 * builds two sweep events per line, polyline segment and bounded arc. A sweep over those events
 * tests only pairs whose widened x-ranges meet, storing intervals on the later-entering shape's
 * ShapeData. RemoveOverlaps then cuts the shapes in sweep order, and after each cut recomputes its
 * partners' intervals against the pieces it kept.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
namespace Ixtador.Framework.Algorithms
{
    using Ixtador.Framework.Factory;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.Shapes.Manipulator;
    using Ixtador.Framework.Util;
    /// <summary>
    /// <para>Klassen inneholder algoritmen for å ta bort skjæringer mellom IxtadorShapes.</para>
    /// </summary>
    public sealed class ShapeIntersectionRemoving
    {
        /// <summary>
        /// Every member is static; the private constructor keeps code outside the class from
        /// creating an instance.
        /// </summary>
        private ShapeIntersectionRemoving()
        {
        }
        /// <summary>
        /// Shared by all calls: RemoveIntersection overwrites it with the drawing-size tolerance
        /// before any other step. JoinClosedParts, the ShapeExploder calls and
        /// AddEllipseCircleAngles then read it during that call.
        /// </summary>
        private static float tolerance = 0.001f;
        /// <summary>
        /// Partitions the input by type. Polylines, elliptical arcs and lines go as clones to
        /// curveShapes for overlap work, and every other type goes as a clone to otherShapes.
        /// RemoveIntersection passes its result list as otherShapes, so those shapes come through
        /// unchanged and ahead of all curve pieces. Later steps work on these clones rather than on
        /// the caller's shapes.
        /// </summary>
        private static void SplitShapes(List<IxtadorShape> shapes, List<IxtadorShape> otherShapes, List<IxtadorShape> curveShapes)
        {
            int i = 0;
            while (i < shapes.Count)
            {
                // This clone is only used to read the type; each branch stores its own clone of
                // the same input shape.
                IxtadorShape shape = shapes[i].Clone();
                if (shape.ShapeType == IxtadorShapeType.Polyline ||
                    shape.ShapeType == IxtadorShapeType.EllipticalArc ||
                    shape.ShapeType == IxtadorShapeType.Line)
                {
                    curveShapes.Add(shapes[i].Clone());
                }
                else
                {
                    otherShapes.Add(shapes[i].Clone());
                }
                i += 1;
            }
        }
        /// <summary>
        /// Splits one polyline where a later part runs back inside the beam of an earlier segment.
        /// The find method adds overlap pieces straight to overlapShapes and fills parts with the
        /// free pieces, which are then copied to result. removeCornerOverlaps picks the search:
        /// FindSelfOverlaps tests each segment against the rest of the polyline from two points on.
        /// FindSelfOverlapsKeepingCorners starts one point later unless the direction turns by a
        /// quarter turn there.
        /// </summary>
        private static void SplitPolylineAtSelfOverlaps(IxtadorPolyline polyline, float beamWidth, List<IxtadorShape> overlapShapes, List<IxtadorShape> result, bool removeCornerOverlaps)
        {
            // Receives only the free pieces of this polyline, so JoinClosedParts inside the
            // corner-keeping search sees no pieces of other shapes.
            List<IxtadorShape> parts = new List<IxtadorShape>();
            if (removeCornerOverlaps)
            {
                FindSelfOverlaps(polyline, beamWidth, overlapShapes, parts);
            }
            else
            {
                FindSelfOverlapsKeepingCorners(polyline, beamWidth, overlapShapes, parts);
            }
            bool converted = false;
            foreach (IxtadorShape part in parts)
            {
                // Reset for each piece so that a converted earlier piece does not stop a later one
                // from being stored.
                converted = false;
                IxtadorPolyline partPolyline = part as IxtadorPolyline;
                if (partPolyline != null)
                {
                    // A free piece with two points on an open run is one straight stretch, so it
                    // is rebuilt as a line with copies of both points. Closed pieces and longer
                    // ones stay polylines.
                    if (partPolyline.Points.Count == 2 && !partPolyline.IsClosed)
                    {
                        converted = true;
                        IxtadorLine line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                        line.X0Y0.CopyFrom(partPolyline.Points[0]);
                        line.X1Y1.CopyFrom(partPolyline.Points[1]);
                        result.Add(line);
                    }
                }
                if (!converted)
                {
                    result.Add(part);
                }
            }
        }
        /// <summary>
        /// Cuts a polyline at each vertex and at each place where a later part crosses the beam
        /// edge of an earlier segment, then classifies the pieces between those cuts. Vertices seed
        /// the position list, and the beam crossings of the rest of the polyline against each
        /// segment k are added. The list is sorted and handed to MarkOverlapsKeepingCorners.
        /// Overlap pieces are held locally and appended to overlapShapes only after JoinClosedParts
        /// may have merged the free pieces at the seam of a closed polyline.
        /// </summary>
        private static void FindSelfOverlapsKeepingCorners(IxtadorPolyline polyline, float beamWidth, List<IxtadorShape> overlapShapes, List<IxtadorShape> result)
        {
            List<IxtadorPoint> points = polyline.Points;
            IxtadorLine segment = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            List<IxtadorPoint> remainingPoints = new List<IxtadorPoint>();
            IxtadorPolyline remaining = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            List<PolylinePosition> positions = new List<PolylinePosition>();
            List<PolylinePosition> hits = new List<PolylinePosition>();
            PolylinePosition position = default(PolylinePosition);
            bool closingCornerFound = false;
            int segmentCount;
            List<IxtadorShape> overlapParts;
            int i = 0;
            // One position at fraction 0 per vertex makes every vertex a cut point, so each piece
            // between neighbouring sorted positions is straight.
            while (i < points.Count)
            {
                position.Fraction = 0.0;
                position.Segment = i;
                positions.Add(position);
                i += 1;
            }
            // A closed polyline also gets its closing end, (last segment, 1.0), which GetPoint
            // maps back to the first point; without it the closing segment would have no piece of
            // its own.
            if (polyline.IsClosed)
            {
                position.Fraction = 1.0;
                position.Segment = points.Count - 1;
                positions.Add(position);
            }
            // A closed polyline has as many segments as points because of its closing segment, an
            // open one has one fewer. The last segment is never the reference, since nothing after
            // it would be left to test.
            segmentCount = polyline.IsClosed ? points.Count : points.Count - 1;
            for (int k = 0; k < segmentCount - 1; k += 1)
            {
                // Indices are taken modulo the point count so that the closing segment of a closed
                // polyline ends at the first point.
                segment.X0Y0.CopyFrom(points[k % points.Count]);
                segment.X1Y1.CopyFrom(points[(k + 1) % points.Count]);
                bool startsWithCorner = false;
                remainingPoints.Clear();
                // Collects the points from k + 2 on, up to index segmentCount, which on a closed
                // polyline wraps to the first point again. Segment k + 1 shares a point with k and
                // is therefore never part of the tested rest.
                for (int j = k + 2; j <= segmentCount; j += 1)
                {
                    // For segment 0 of a closed polyline the wrap point is the first point, which
                    // also starts segment 0. It is kept only when the turn there is straight or
                    // exactly a quarter turn. Keeping it sets closingCornerFound, which later
                    // stops JoinClosedParts.
                    if (k == 0)
                    {
                        if (j == points.Count)
                        {
                            // Angle of the closing segment (last point to first) and of segment 0,
                            // compared within 0.001.
                            float angle = IxtadorPoint.Angle(points[(j - 1) % points.Count], points[j % points.Count]);
                            float nextAngle = IxtadorPoint.Angle(points[j % points.Count], points[(j + 1) % points.Count]);
                            if (!MathUtil.FloatEq(angle, nextAngle, 0.001f))
                            {
                                if (!MathUtil.FloatEq(angle + (float)(Math.PI / 2), nextAngle, 0.001f))
                                {
                                    continue;
                                }
                            }
                            remainingPoints.Add(points[j % points.Count].Clone());
                            closingCornerFound = true;
                            continue;
                        }
                    }
                    // Point k + 2 starts segment k + 2 and is kept only when the next direction
                    // equals this one plus π/2 within 0.001. Example: a segment at angle 0
                    // followed by one at π/2 keeps the point, one at π/4 drops it and the rest
                    // starts at k + 3.
                    if (j == k + 2)
                    {
                        float angle = IxtadorPoint.Angle(points[(j - 1) % points.Count], points[j % points.Count]);
                        float nextAngle = IxtadorPoint.Angle(points[j % points.Count], points[(j + 1) % points.Count]);
                        if (MathUtil.FloatEq(angle + (float)(Math.PI / 2), nextAngle, 0.001f))
                        {
                            remainingPoints.Add(points[j % points.Count].Clone());
                            startsWithCorner = true;
                        }
                    }
                    else
                    {
                        remainingPoints.Add(points[j % points.Count].Clone());
                    }
                }
                // Behandler avklippet mellom to hjørner som et element.
                if (remainingPoints.Count > 1)
                {
                    // The same remaining polyline and point list are reused for every k, so the
                    // hits are read inside this iteration before remainingPoints is cleared for
                    // the next one.
                    remaining.Points = remainingPoints;
                    hits.Clear();
                    FindBeamIntersections(remaining, segment, beamWidth, hits);
                    int h = 0;
                    while (h < hits.Count)
                    {
                        PolylinePosition hit = hits[h];
                        position.Fraction = hit.Fraction;
                        // hit.Segment counts from the first point of remaining, so it is shifted
                        // to the polyline's numbering. The shift is k + 2 when remaining starts at
                        // point k + 2 and k + 3 otherwise; for k = 1 without a corner, hit segment
                        // 0 becomes segment 4.
                        if (startsWithCorner)
                        {
                            position.Segment = hits[h].Segment + (k + 2);
                        }
                        else
                        {
                            position.Segment = hits[h].Segment + (k + 3);
                        }
                        positions.Add(position);
                        h += 1;
                    }
                }
            }
            // Sorting by segment, then fraction puts vertices and crossings in walking order.
            // Duplicates stay and form zero-length pieces, whose repeated point SplitByOverlaps
            // does not add twice.
            positions.Sort();
            overlapParts = new List<IxtadorShape>();
            MarkOverlapsKeepingCorners(polyline, positions, beamWidth, overlapParts, result);
            // Without a kept closing corner, the first and last free pieces of a closed polyline
            // meet at its first point and are joined. A single free piece with no overlaps is
            // replaced by the whole closed polyline.
            if (!closingCornerFound && polyline.IsClosed)
            {
                JoinClosedParts(polyline, overlapParts, result);
            }
            overlapShapes.AddRange(overlapParts.ToArray());
        }
        /// <summary>Kobler ihop de delene som ikke har noen skjæringer.</summary>
        private static void JoinClosedParts(IxtadorPolyline polyline, List<IxtadorShape> overlapParts, List<IxtadorShape> freeParts)
        {
            if (overlapParts.Count == 0)
            {
                if (freeParts.Count == 1)
                {
                    if (polyline.IsClosed && freeParts[0].ShapeType == IxtadorShapeType.Polyline)
                    {
                        freeParts.RemoveAt(0);
                        freeParts.Insert(0, polyline.Clone());
                    }
                    return;
                }
            }
            int last = freeParts.Count - 1;
            if (freeParts[0].ShapeType == IxtadorShapeType.Polyline)
            {
                if (freeParts[last].ShapeType == IxtadorShapeType.Polyline)
                {
                    List<IxtadorPoint> lastPoints = ((IxtadorPolyline)freeParts[last]).Points;
                    List<IxtadorPoint> firstPoints = ((IxtadorPolyline)freeParts[0]).Points;
                    if (MathUtil.FloatEq(firstPoints[0].X, lastPoints[lastPoints.Count - 1].X, tolerance))
                    {
                        if (MathUtil.FloatEq(firstPoints[0].Y, lastPoints[lastPoints.Count - 1].Y, tolerance))
                        {
                            // The last piece's final point is its shared end with the first piece,
                            // so only the points before it are put in front. Example: first
                            // (0,0),(1,0) and last (0,1),(0,0) give (0,1),(0,0),(1,0), and the
                            // last piece is dropped.
                            for (int i = 0; i < lastPoints.Count - 1; i += 1)
                            {
                                firstPoints.Insert(i, lastPoints[i].Clone());
                            }
                            ((IxtadorPolyline)freeParts[0]).Points = firstPoints;
                            freeParts.RemoveAt(last);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Marks overlapping pieces for the corner-keeping search in the same way MarkOverlaps
        /// does. A piece is the straight stretch between two neighbouring sorted positions. A later
        /// piece is flagged when its midpoint is closer than half the beam width to an earlier
        /// unflagged piece. The flags go to SplitByOverlaps, which groups runs of equal flags into
        /// polylines.
        /// </summary>
        private static void MarkOverlapsKeepingCorners(IxtadorPolyline polyline, List<PolylinePosition> positions, float beamWidth, List<IxtadorShape> overlapParts, List<IxtadorShape> freeParts)
        {
            IxtadorLine segment = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            IxtadorPoint midPoint, end;
            bool overlaps = false;
            // One flag per position. Flag i belongs to the piece from position i to i + 1, so the
            // final flag has no piece and is never set.
            bool[] isOverlap = new bool[positions.Count];
            int i = 0;
            while (i < positions.Count - 1)
            {
                isOverlap[i] = false;
                // Positions are sorted, so this reference is the stretch between two cut points,
                // not a whole polyline segment.
                segment.X0Y0 = GetPoint(positions[i], polyline);
                segment.X1Y1 = GetPoint(positions[i + 1], polyline);
                // Testing starts two pieces ahead, so the neighbouring piece, which shares an end
                // point with the reference, is never flagged by it.
                int j = i + 2;
                while (j < positions.Count - 1)
                {
                    IxtadorPoint start = GetPoint(positions[j], polyline);
                    end = GetPoint(positions[j + 1], polyline);
                    midPoint = IxtadorPoint.GetMidPoint(start, end);
                    overlaps = false;
                    // A null midpoint counts as no overlap.
                    if (midPoint != null)
                    {
                        overlaps = IsNearLine(midPoint, segment, beamWidth);
                    }
                    if (overlaps)
                    {
                        isOverlap[j] = true;
                    }
                    j += 1;
                }
                i += 1;
                // Moves the reference to the next unflagged piece. Flagged pieces are only ever
                // compared against and never used as reference, so the first pass along a stretch
                // stays free and later returns over it are flagged.
                for (; isOverlap[i]; i += 1)
                {
                    if (i == isOverlap.Length - 1)
                    {
                        i += 1;
                        break;
                    }
                }
            }
            SplitByOverlaps(positions, isOverlap, polyline, overlapParts, freeParts);
        }
        /// <summary>
        /// The same cut-and-classify pass as FindSelfOverlapsKeepingCorners, without the corner
        /// rules. Each segment k is tested against the whole polyline from point k + 2 on, skipping
        /// only the adjacent segment. JoinClosedParts is not called afterwards. MarkOverlaps and
        /// SplitByOverlaps send overlap pieces straight to overlapShapes and free pieces to result.
        /// </summary>
        private static void FindSelfOverlaps(IxtadorPolyline polyline, float beamWidth, List<IxtadorShape> overlapShapes, List<IxtadorShape> result)
        {
            List<IxtadorPoint> points = polyline.Points;
            IxtadorLine segment = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            List<IxtadorPoint> remainingPoints = new List<IxtadorPoint>();
            IxtadorPolyline remaining = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            List<PolylinePosition> positions = new List<PolylinePosition>();
            List<PolylinePosition> hits = new List<PolylinePosition>();
            PolylinePosition position = default(PolylinePosition);
            int segmentCount;
            int i = 0;
            while (i < points.Count)
            {
                position.Fraction = 0.0;
                position.Segment = i;
                positions.Add(position);
                i += 1;
            }
            if (polyline.IsClosed)
            {
                position.Fraction = 1.0;
                position.Segment = points.Count - 1;
                positions.Add(position);
            }
            segmentCount = polyline.IsClosed ? points.Count : points.Count - 1;
            for (int k = 0; k < segmentCount - 1; k += 1)
            {
                segment.X0Y0.CopyFrom(points[k % points.Count]);
                segment.X1Y1.CopyFrom(points[(k + 1) % points.Count]);
                remainingPoints.Clear();
                // Example with a closed polyline of 5 points and k = 1: j runs 3, 4 and 5,
                // collecting points 3, 4 and 0, which form segments 3 and 4 of the polyline.
                for (int j = k + 2; j <= segmentCount; j += 1)
                {
                    remainingPoints.Add(points[j % points.Count].Clone());
                }
                if (remainingPoints.Count > 1)
                {
                    remaining.Points = remainingPoints;
                    hits.Clear();
                    FindBeamIntersections(remaining, segment, beamWidth, hits);
                    int h = 0;
                    while (h < hits.Count)
                    {
                        PolylinePosition hit = hits[h];
                        position.Fraction = hit.Fraction;
                        // The hit segment counts from point k + 2, so adding k + 2 gives the index
                        // in the full polyline; for k = 1, hit segment 1 becomes segment 4.
                        position.Segment = hits[h].Segment + (k + 2);
                        positions.Add(position);
                        h += 1;
                    }
                }
            }
            // Interleaves the crossings with the vertex positions so that every piece between
            // neighbours is straight and in walking order.
            positions.Sort();
            MarkOverlaps(polyline, positions, beamWidth, overlapShapes, result);
        }
        /// <summary>
        /// Classifies each piece between neighbouring positions, starting with piece 0 as the
        /// reference. Each piece at least two ahead whose midpoint is closer than half the beam
        /// width to the reference is flagged, and the reference then moves to the next unflagged
        /// piece. Example with beam width 2: a polyline (0,0),(10,0),(10,0.5),(0,0.5) has return
        /// pieces whose midpoints lie 0.5 from the first segment. That is below 1, so they are
        /// flagged.
        /// </summary>
        private static void MarkOverlaps(IxtadorPolyline polyline, List<PolylinePosition> positions, float beamWidth, List<IxtadorShape> overlapParts, List<IxtadorShape> freeParts)
        {
            IxtadorLine segment = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            IxtadorPoint midPoint, end;
            bool overlaps = false;
            bool[] isOverlap = new bool[positions.Count];
            int i = 0;
            while (i < positions.Count - 1)
            {
                isOverlap[i] = false;
                // GetPoint interpolates both positions, so this reference is the straight stretch
                // between two cut points.
                segment.X0Y0 = GetPoint(positions[i], polyline);
                segment.X1Y1 = GetPoint(positions[i + 1], polyline);
                for (int j = i + 2; j < positions.Count - 1; j += 1)
                {
                    IxtadorPoint start = GetPoint(positions[j], polyline);
                    end = GetPoint(positions[j + 1], polyline);
                    midPoint = IxtadorPoint.GetMidPoint(start, end);
                    overlaps = false;
                    if (midPoint != null)
                    {
                        overlaps = IsNearLine(midPoint, segment, beamWidth);
                    }
                    if (overlaps)
                    {
                        isOverlap[j] = true;
                    }
                }
                i += 1;
                // Skips the flagged pieces to reach the next reference. The inner check pushes i
                // past the end if the last flag is reached while still flagged, which ends the
                // outer loop.
                for (; isOverlap[i]; i += 1)
                {
                    if (i == isOverlap.Length - 1)
                    {
                        i += 1;
                        break;
                    }
                }
            }
            SplitByOverlaps(positions, isOverlap, polyline, overlapParts, freeParts);
        }
        /// <summary>
        /// Walks the pieces in order, growing one point list for the current run of free or of
        /// overlap pieces and starting a new list when the flag changes. A finished run with at
        /// least two points becomes an open polyline cloned from the source and given the polyline
        /// manipulator. Overlap runs and free runs are collected separately and appended to
        /// overlapParts and freeParts only at the end.
        /// </summary>
        private static void SplitByOverlaps(List<PolylinePosition> positions, bool[] isOverlap, IxtadorPolyline polyline, List<IxtadorShape> overlapParts, List<IxtadorShape> freeParts)
        {
            List<IxtadorPoint> freePoints = new List<IxtadorPoint>();
            List<IxtadorPoint> overlapPoints = new List<IxtadorPoint>();
            List<IxtadorShape> freeShapes = new List<IxtadorShape>();
            List<IxtadorShape> overlapShapes = new List<IxtadorShape>();
            bool inOverlap = false;
            bool inFree = false;
            IxtadorPoint start, end;
            int i = 0;
            while (i < positions.Count - 1)
            {
                // On a closed polyline the last piece ends at the first point because GetPoint
                // wraps the segment index.
                start = GetPoint(positions[i], polyline);
                end = GetPoint(positions[i + 1], polyline);
                if (isOverlap[i])
                {
                    if (inFree)
                    {
                        if (freePoints.Count > 1)
                        {
                            // The clone keeps the source's other properties. It is reopened, gets
                            // the polyline manipulator and takes the run's points.
                            IxtadorPolyline part = (IxtadorPolyline)polyline.Clone();
                            part.IsClosed = false;
                            part.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Polyline);
                            part.Points = freePoints;
                            freeShapes.Add(part);
                        }
                        inFree = false;
                    }
                    if (inOverlap)
                    {
                        // While a run continues only the piece end is added, since its start is
                        // the previous piece's end; an end equal to the last stored point is not
                        // added again.
                        if (!overlapPoints[overlapPoints.Count - 1].Equals(end))
                        {
                            overlapPoints.Add(end);
                        }
                    }
                    else
                    {
                        // A new run starts at the piece start; a zero-length piece adds only that
                        // one point.
                        overlapPoints = new List<IxtadorPoint>();
                        overlapPoints.Add(start);
                        if (!start.Equals(end))
                        {
                            overlapPoints.Add(end);
                        }
                        inOverlap = true;
                    }
                }
                else
                {
                    if (inOverlap)
                    {
                        if (overlapPoints.Count > 1)
                        {
                            IxtadorPolyline part = (IxtadorPolyline)polyline.Clone();
                            part.IsClosed = false;
                            part.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Polyline);
                            part.Points = overlapPoints;
                            overlapShapes.Add(part);
                        }
                        inOverlap = false;
                    }
                    if (inFree)
                    {
                        if (!freePoints[freePoints.Count - 1].Equals(end))
                        {
                            freePoints.Add(end);
                        }
                    }
                    else
                    {
                        freePoints = new List<IxtadorPoint>();
                        freePoints.Add(start);
                        if (!start.Equals(end))
                        {
                            freePoints.Add(end);
                        }
                        inFree = true;
                    }
                }
                i += 1;
            }
            // The final run has no flag change after it, so it is closed here.
            if (inOverlap)
            {
                if (overlapPoints.Count > 1)
                {
                    IxtadorPolyline part = (IxtadorPolyline)polyline.Clone();
                    part.IsClosed = false;
                    part.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Polyline);
                    part.Points = overlapPoints;
                    overlapShapes.Add(part);
                }
                inOverlap = false;
            }
            else if (inFree)
            {
                List<IxtadorPoint> firstPoints;
                IxtadorPolyline part = (IxtadorPolyline)polyline.Clone();
                part.IsClosed = false;
                part.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Polyline);
                // When the last free run ends where the first free piece begins, the two are
                // joined. This happens on a closed polyline whose last piece returns to the first
                // point. The shared point is dropped from the run, the first piece's points
                // follow, and the joined piece takes the first slot. Example: run (5,0),(0,0) and
                // first piece (0,0),(2,0) give (5,0),(0,0),(2,0). Otherwise the run is appended as
                // its own piece.
                if (freeShapes.Count > 0)
                {
                    firstPoints = ((IxtadorPolyline)freeShapes[0]).Points;
                    if (firstPoints[0].Equals(freePoints[freePoints.Count - 1]))
                    {
                        freePoints.RemoveAt(freePoints.Count - 1);
                        freePoints.InsertRange(freePoints.Count, firstPoints);
                        freeShapes.RemoveAt(0);
                        part.Points = freePoints;
                        freeShapes.Insert(0, part);
                    }
                    else
                    {
                        part.Points = freePoints;
                        freeShapes.Add(part);
                    }
                }
                else
                {
                    part.Points = freePoints;
                    freeShapes.Add(part);
                }
                inFree = false;
            }
            overlapParts.AddRange(overlapShapes);
            freeParts.AddRange(freeShapes);
        }
        /// <summary>
        /// Collects, for each segment of polyline, the fractions where it crosses the beam outline
        /// around line, as positions of segment index and fraction. The segment index is in the
        /// polyline's own numbering. The callers shift that index to the source polyline and add
        /// the results to their cut positions. One factors list is cleared and reused per segment.
        /// </summary>
        private static void FindBeamIntersections(IxtadorPolyline polyline, IxtadorLine line, float beamWidth, List<PolylinePosition> positions)
        {
            List<IxtadorPoint> points = polyline.Points;
            IxtadorLine segment = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            List<double> factors = new List<double>();
            PolylinePosition position = default(PolylinePosition);
            for (int segmentCount = polyline.IsClosed ? points.Count : points.Count - 1, i = 0; i < segmentCount; i += 1)
            {
                segment.X0Y0.CopyFrom(points[i % points.Count]);
                segment.X1Y1.CopyFrom(points[(i + 1) % points.Count]);
                factors.Clear();
                FindLineBeamIntersections(segment, line, beamWidth, factors);
                int j = 0;
                while (j < factors.Count)
                {
                    position.Fraction = factors[j];
                    position.Segment = i;
                    positions.Add(position);
                    j += 1;
                }
            }
        }
        /// <summary>Finner skjæringer mellom en linje og området rundt en annen linje.</summary>
        private static void FindLineBeamIntersections(IxtadorLine line, IxtadorLine beamLine, float beamWidth, List<double> factors)
        {
            double angle = IxtadorPoint.Angle(beamLine.X0Y0, beamLine.X1Y1);
            double halfWidth = beamWidth / 2f;
            double xImpact = halfWidth * Math.Cos(angle);
            double yImpact = halfWidth * Math.Sin(angle);
            IxtadorLine upper = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            IxtadorLine lower = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            IxtadorEllipticalArc startCircle = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            IxtadorEllipticalArc endCircle = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            // The offset (-yImpact, xImpact) is perpendicular to the direction (cos angle, sin
            // angle) and has length halfWidth; the lower line uses the opposite offset.
            upper.X0Y0.X = beamLine.X0Y0.X - (float)yImpact;
            upper.X0Y0.Y = beamLine.X0Y0.Y + (float)xImpact;
            upper.X1Y1.X = beamLine.X1Y1.X - (float)yImpact;
            upper.X1Y1.Y = beamLine.X1Y1.Y + (float)xImpact;
            lower.X0Y0.X = beamLine.X0Y0.X + (float)yImpact;
            lower.X0Y0.Y = beamLine.X0Y0.Y - (float)xImpact;
            lower.X1Y1.X = beamLine.X1Y1.X + (float)yImpact;
            lower.X1Y1.Y = beamLine.X1Y1.Y - (float)xImpact;
            // Start angle 0, sweep 2π and ratio 1 make a full circle of radius halfWidth around
            // the start point; the end circle is built the same way.
            startCircle.StartAngle = 0f;
            startCircle.SweepAngle = (float)(2 * Math.PI);
            startCircle.CenterPoint = beamLine.X0Y0;
            startCircle.MajorLength = (float)halfWidth;
            startCircle.RatioMinorMajor = 1f;
            endCircle.StartAngle = 0f;
            endCircle.SweepAngle = (float)(2 * Math.PI);
            endCircle.CenterPoint = beamLine.X1Y1;
            endCircle.MajorLength = (float)halfWidth;
            endCircle.RatioMinorMajor = 1f;
            // Order of the four tests does not matter to the callers, which sort all positions
            // afterwards.
            AddLineIntersection(line, lower, factors);
            AddLineIntersection(line, upper, factors);
            AddEllipseIntersections(line, startCircle, factors);
            AddEllipseIntersections(line, endCircle, factors);
        }
        /// <summary>Finner skjæringer mellom to linjer.</summary>
        private static void AddLineIntersection(IxtadorLine line, IxtadorLine other, List<double> factors)
        {
            double numerator1 = (line.X0Y0.Y - other.X0Y0.Y) * (other.X1Y1.X - other.X0Y0.X);
            double numerator2 = (line.X0Y0.X - other.X0Y0.X) * (other.X1Y1.Y - other.X0Y0.Y);
            double denominator1 = (line.X1Y1.X - line.X0Y0.X) * (other.X1Y1.Y - other.X0Y0.Y);
            double denominator2 = (line.X1Y1.Y - line.X0Y0.Y) * (other.X1Y1.X - other.X0Y0.X);
            // Parallel lines give a zero denominator. In double arithmetic that yields an infinity
            // or NaN, which fails every range test below, so nothing is added.
            double alpha = (numerator1 - numerator2) / (denominator1 - denominator2);
            double numerator3 = (other.X0Y0.X - line.X0Y0.X) * (line.X1Y1.Y - line.X0Y0.Y);
            numerator2 = (other.X0Y0.Y - line.X0Y0.Y) * (line.X1Y1.X - line.X0Y0.X);
            denominator1 = (other.X1Y1.Y - other.X0Y0.Y) * (line.X1Y1.X - line.X0Y0.X);
            denominator2 = (other.X1Y1.X - other.X0Y0.X) * (line.X1Y1.Y - line.X0Y0.Y);
            double beta = (numerator3 - numerator2) / (denominator1 - denominator2);
            if (alpha >= 0.0)
            {
                if (alpha <= 1.0 && beta >= 0.0)
                {
                    if (beta <= 1.0)
                    {
                        factors.Add(alpha);
                    }
                }
            }
        }
        /// <summary>Finner skjæringer mellom ellipse eller bue med en linje.</summary>
        private static void AddEllipseIntersections(IxtadorLine line, IxtadorEllipticalArc ellipse, List<double> factors)
        {
            double radiusX = ellipse.MajorLength;
            double radiusY = ellipse.RatioMinorMajor * radiusX;
            IxtadorPoint center = new IxtadorPoint(ellipse.CenterPoint);
            // The center is rotated by minus the axis angle before it enters the equation.
            center.Rotate(-ellipse.AxisAngle);
            double squareY = Math.Pow(radiusX * (line.X1Y1.Y - line.X0Y0.Y), 2.0);
            double squareX = Math.Pow(radiusY * (line.X1Y1.X - line.X0Y0.X), 2.0);
            double linearY = 2.0 * Math.Pow(radiusX, 2.0) * (line.X1Y1.Y - line.X0Y0.Y) * (line.X0Y0.Y - center.Y);
            double linearX = 2.0 * Math.Pow(radiusY, 2.0) * (line.X1Y1.X - line.X0Y0.X) * (line.X0Y0.X - center.X);
            double radiusProduct = Math.Pow(radiusY, 2.0) * Math.Pow(radiusX, 2.0);
            double constantX = Math.Pow(radiusY * (line.X0Y0.X - center.X), 2.0);
            double constantY = Math.Pow(radiusX * (line.X0Y0.Y - center.Y), 2.0);
            double quadratic = squareY + squareX;
            double linear = linearY + linearX;
            double constant = constantX + constantY - radiusProduct;
            float[] coefficients = new float[3];
            coefficients[0] = (float)quadratic;
            coefficients[1] = (float)linear;
            coefficients[2] = (float)constant;
            ComplexNumber[] roots = null;
            // With non-zero radii both leading coefficients vanish only for a zero-length line;
            // then no root search is done and nothing is added.
            if (quadratic != 0.0 || linear != 0.0)
            {
                roots = MathUtil.FindRoot(coefficients);
                for (int i = 0; i < roots.Length; i += 1)
                {
                    // Only roots with an imaginary part of exactly zero count, and their real part
                    // is narrowed to float before the [0, 1] test.
                    if (roots[i].ImaginaryNumber == 0.0)
                    {
                        float root = (float)roots[i].RealNumber;
                        if (root >= 0f)
                        {
                            if (root <= 1f)
                            {
                                factors.Add(root);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Creates a ShapeData for each shape and two events per line, per polyline segment and per
        /// arc that has a boundary. All events are sorted by Position, with ties broken by shape
        /// hash. CollectShapeData then lists each ShapeData once, in the order its first event
        /// appears. RemoveOverlaps later processes the shapes in that order.
        /// </summary>
        private static void CreateSweepEvents(List<IxtadorShape> shapes, float beamWidth, List<SweepEvent> events, List<ShapeData> shapeDataList)
        {
            for (int i = 0; i < shapes.Count; i += 1)
            {
                IxtadorShape shape = shapes[i];
                ShapeData data = new ShapeData(shape);
                switch (shape.ShapeType)
                {
                    case IxtadorShapeType.Line:
                        AddLineEvents((IxtadorLine)shape, beamWidth, events, data);
                        break;
                    case IxtadorShapeType.Polyline:
                        AddPolylineEvents((IxtadorPolyline)shape, beamWidth, events, data);
                        break;
                    case IxtadorShapeType.EllipticalArc:
                        AddArcEvents((IxtadorEllipticalArc)shape, beamWidth, events, data);
                        break;
                }
            }
            events.Sort();
            CollectShapeData(events, shapeDataList);
        }
        /// <summary>
        /// Contains uses the default reference equality of ShapeData, so the two events of a line,
        /// or all the segment events of a polyline, add their shared ShapeData only once.
        /// </summary>
        private static void CollectShapeData(List<SweepEvent> events, List<ShapeData> shapeDataList)
        {
            int i = 0;
            while (i < events.Count)
            {
                ShapeData data = events[i].Data;
                if (!shapeDataList.Contains(data))
                {
                    shapeDataList.Add(data);
                }
                i += 1;
            }
        }
        /// <summary>
        /// Sweeps the sorted events. The first event of a line, polyline segment or arc gathers the
        /// active events of other shapes whose x-range meets its extent, and inserts it into the
        /// active list. Its second event finds the partner and removes it. Intervals are computed
        /// only on entry and against those candidates. So each pair whose event ranges overlap is
        /// tested once, by the member that enters later.
        /// </summary>
        private static void FindCandidates(List<SweepEvent> events, float beamWidth)
        {
            LinkedList<ActiveEntry> active = new LinkedList<ActiveEntry>();
            List<SweepEvent> candidates = new List<SweepEvent>();
            // Sorted again here; the sweep depends on ascending Position order.
            events.Sort();
            for (int i = 0; i < events.Count; i += 1)
            {
                SweepEvent sweepEvent = events[i];
                candidates.Clear();
                // A true result means a closing event that only removed its partner, so the
                // candidates it gathered are not used.
                if (!UpdateActiveList(sweepEvent, active, candidates, beamWidth))
                {
                    if (candidates.Count > 0)
                    {
                        CollectIntersections(sweepEvent, candidates, beamWidth);
                    }
                }
            }
        }
        /// <summary>
        /// Emits the final pieces in the order of shapeDataList, removing each processed shape from
        /// the list. Each shape is split by its stored intervals: overlap stretches go to
        /// overlapShapeList and free stretches to result. When a shape had intervals, the waiting
        /// shapes in its IntersectingShapes recompute their intervals against its free pieces only.
        /// A later shape is then trimmed only where this one was actually kept.
        /// </summary>
        private static void RemoveOverlaps(List<ShapeData> shapeDataList, float beamWidth, List<IxtadorShape> overlapShapeList, List<IxtadorShape> result)
        {
            List<IxtadorShape> parts = new List<IxtadorShape>();
            bool recalculate = false;
            bool onlyUndrawn = false;
            int lastCount = shapeDataList.Count;
            while (shapeDataList.Count > 0)
            {
                // onlyUndrawn is false while the count equals the one from the previous check.
                // When the count changed, lastCount takes the new value and only entries with an
                // undrawn interval are processed in that pass.
                if (lastCount == shapeDataList.Count)
                {
                    onlyUndrawn = false;
                }
                else
                {
                    onlyUndrawn = true;
                    lastCount = shapeDataList.Count;
                }
                int i = 0;
                while (i < shapeDataList.Count)
                {
                    ShapeData data = shapeDataList[i];
                    IxtadorShape shape = data.Shape;
                    if (!onlyUndrawn || HasUndrawnIntervals(shape.ShapeType, data))
                    {
                        recalculate = false;
                        parts.Clear();
                        switch (shape.ShapeType)
                        {
                            case IxtadorShapeType.Line:
                                // Removing the entry and stepping i back keeps the index on the
                                // entry that slides into this slot.
                                shapeDataList.RemoveAt(i);
                                SplitLine((IxtadorLine)shape, data.Intervals, overlapShapeList, parts);
                                if (data.Intervals.Count > 0)
                                {
                                    recalculate = true;
                                }
                                i -= 1;
                                break;
                            case IxtadorShapeType.Polyline:
                                shapeDataList.RemoveAt(i);
                                SplitPolylineByIntervals((IxtadorPolyline)shape, data.PolylineIntervals, overlapShapeList, parts);
                                if (data.PolylineIntervals.Count > 0)
                                {
                                    recalculate = true;
                                }
                                i -= 1;
                                break;
                            case IxtadorShapeType.EllipticalArc:
                                shapeDataList.RemoveAt(i);
                                SplitArc((IxtadorEllipticalArc)shape, data.Intervals, overlapShapeList, parts);
                                if (data.Intervals.Count > 0)
                                {
                                    recalculate = true;
                                }
                                i -= 1;
                                break;
                        }
                        result.AddRange(parts);
                        // A shape with no intervals is emitted whole, so intervals that other
                        // shapes hold against it stay valid and need no recalculation.
                        if (recalculate)
                        {
                            UpdateIntersectingShapes(data, shapeDataList, parts, beamWidth);
                        }
                    }
                    i += 1;
                }
            }
        }
        /// <summary>
        /// Reports whether any interval in the list that fits the type still has IsDrawn false,
        /// which means it came from the sweep and was not rebuilt against drawn pieces. Lines and
        /// arcs use Intervals, polylines use PolylineIntervals, and other types give false.
        /// </summary>
        private static bool HasUndrawnIntervals(IxtadorShapeType shapeType, ShapeData data)
        {
            bool result = false;
            if (shapeType == IxtadorShapeType.Line || shapeType == IxtadorShapeType.EllipticalArc)
            {
                List<ShapeInterval> intervals = data.Intervals;
                int i = 0;
                while (i < intervals.Count)
                {
                    if (!intervals[i].IsDrawn)
                    {
                        result = true;
                        break;
                    }
                    i += 1;
                }
            }
            else if (shapeType == IxtadorShapeType.Polyline)
            {
                List<PolylineShapeInterval> intervals = data.PolylineIntervals;
                int j = 0;
                while (j < intervals.Count)
                {
                    if (!intervals[j].IsDrawn)
                    {
                        result = true;
                        break;
                    }
                    j += 1;
                }
            }
            return result;
        }
        /// <summary>
        /// For every waiting shape that ContainsShape finds in the drawn shape's
        /// IntersectingShapes, replaces the intervals it holds against that shape. The new
        /// intervals are computed against parts, the free pieces just added to the result. Shapes
        /// already removed from shapeDataList are not touched.
        /// </summary>
        private static void UpdateIntersectingShapes(ShapeData data, List<ShapeData> shapeDataList, List<IxtadorShape> parts, float beamWidth)
        {
            List<IxtadorShape> intersectingShapes = data.IntersectingShapes;
            IxtadorShape drawnShape = data.Shape;
            int i = 0;
            while (i < shapeDataList.Count)
            {
                ShapeData other = shapeDataList[i];
                IxtadorShape otherShape = other.Shape;
                if (ContainsShape(otherShape, intersectingShapes))
                {
                    switch (otherShape.ShapeType)
                    {
                        case IxtadorShapeType.Line:
                            RecalculateLineIntervals(other, drawnShape, parts, beamWidth);
                            break;
                        case IxtadorShapeType.Polyline:
                            RecalculatePolylineIntervals(other, drawnShape, parts, beamWidth);
                            break;
                        case IxtadorShapeType.EllipticalArc:
                            RecalculateArcIntervals(other, drawnShape, parts, beamWidth);
                            break;
                    }
                }
                i += 1;
            }
        }
        /// <summary>
        /// Matching is by GetHashCode and not by reference, so the result depends on how
        /// IxtadorShape defines its hash.
        /// </summary>
        private static bool ContainsShape(IxtadorShape shape, List<IxtadorShape> shapes)
        {
            bool result = false;
            int i = 0;
            while (i < shapes.Count)
            {
                if (shapes[i].GetHashCode() == shape.GetHashCode())
                {
                    result = true;
                    break;
                }
                i += 1;
            }
            return result;
        }
        /// <summary>
        /// Scans the active list once. Meeting the partner of sweepEvent removes it and returns
        /// true. Otherwise the method collects every active event of another shape whose [Min, Max]
        /// meets this event's extent. It then inserts sweepEvent ordered by its Min key and returns
        /// false.
        /// </summary>
        private static bool UpdateActiveList(SweepEvent sweepEvent, LinkedList<ActiveEntry> active, List<SweepEvent> candidates, float beamWidth)
        {
            bool found = false;
            float alphaMin;
            float alphaMax;
            // The extent is widened by half the beam width while event Min and Max carry the full
            // width.
            GetExtent(sweepEvent, beamWidth, out alphaMin, out alphaMax);
            LinkedListNode<ActiveEntry> last = null;
            LinkedListNode<ActiveEntry> node = active.First;
            int shapeHash = sweepEvent.Shape.GetHashCode();
            while (node != null)
            {
                last = node;
                SweepEvent other = last.Value.Event;
                // The == operator compares shape hash and segment index, so this finds the other
                // event of the same line or segment rather than the same object.
                if (other == sweepEvent)
                {
                    active.Remove(node);
                    found = true;
                    break;
                }
                // Events whose shape has the same hash code are skipped, so segments of one
                // polyline are never paired with each other here.
                if (other.Shape.GetHashCode() != shapeHash)
                {
                    if (!(other.Max < alphaMin))
                    {
                        if (!(other.Min > alphaMax))
                        {
                            candidates.Add(other);
                        }
                    }
                }
                node = node.Next;
            }
            if (!found)
            {
                if (active.Count == 0)
                {
                    active.AddFirst(new ActiveEntry(sweepEvent, sweepEvent.Min));
                }
                else if (last != null)
                {
                    // last is the tail after a full scan. A Min below the tail's key walks back to
                    // the first entry with a smaller key and inserts after it. If no key is
                    // smaller, last ends at the head and the entry goes before it. Example: with
                    // keys 1, 4, 7, a new Min 5 goes after 4, a Min 0 goes before 1, and a Min of
                    // 4 goes after 1.
                    bool insertAfter = false;
                    if (sweepEvent.Min < last.Value.Key)
                    {
                        for (LinkedListNode<ActiveEntry> previous = last.Previous; !insertAfter && previous != null; previous = previous.Previous)
                        {
                            last = previous;
                            if (sweepEvent.Min > previous.Value.Key)
                            {
                                insertAfter = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        insertAfter = true;
                    }
                    if (insertAfter)
                    {
                        active.AddAfter(last, new ActiveEntry(sweepEvent, sweepEvent.Min));
                    }
                    else
                    {
                        active.AddBefore(last, new ActiveEntry(sweepEvent, sweepEvent.Min));
                    }
                }
            }
            return found;
        }
        /// <summary>Estimate min and max alpha which are the shapeIntersectionData values used for further investigation.</summary>
        private static void GetExtent(SweepEvent sweepEvent, float beamWidth, out float alphaMin, out float alphaMax)
        {
            alphaMin = -100f;
            alphaMax = -100f;
            IxtadorShape shape = sweepEvent.Shape;
            float halfWidth = beamWidth / 2f;
            float halfPi = (float)(Math.PI / 2);
            IxtadorLine line;
            float angle;
            List<IxtadorPoint> points;
            int startPointNo;
            IxtadorPoint pointStart, pointEnd;
            IxtadorRectangle rect;
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.Line:
                    line = (IxtadorLine)shape;
                    angle = IxtadorPoint.Angle(line.X0Y0, line.X1Y1);
                    if (angle >= -halfPi && angle < halfPi)
                    {
                        alphaMin = line.X0Y0.X - halfWidth;
                        alphaMax = line.X1Y1.X + halfWidth;
                        return;
                    }
                    alphaMin = line.X1Y1.X - halfWidth;
                    alphaMax = line.X0Y0.X + halfWidth;
                    return;
                case IxtadorShapeType.Polyline:
                    points = ((IxtadorPolyline)shape).Points;
                    startPointNo = sweepEvent.SegmentIndex;
                    pointStart = points[startPointNo];
                    // For the closing segment of a closed polyline the end wraps to point 0.
                    pointEnd = points[(startPointNo + 1) % points.Count];
                    angle = IxtadorPoint.Angle(pointStart, pointEnd);
                    if (angle >= -halfPi && angle < halfPi)
                    {
                        alphaMin = pointStart.X - halfWidth;
                        alphaMax = pointEnd.X + halfWidth;
                        return;
                    }
                    alphaMin = pointEnd.X - halfWidth;
                    alphaMax = pointStart.X + halfWidth;
                    return;
                case IxtadorShapeType.EllipticalArc:
                    rect = IxtadorRectangle.Create();
                    if (shape.Boundary(rect))
                    {
                        alphaMin = rect.MinPoint.X - halfWidth;
                        alphaMax = rect.MaxPoint.X + halfWidth;
                    }
                    return;
                default:
                    return;
            }
        }
        /// <summary>
        /// Returns true with both roots of a·x² + b·x + c only when the discriminant is strictly
        /// positive. A zero discriminant (touching) or a negative one returns false and leaves both
        /// outputs at -100. The first output takes the plus sign. Example: a 1, b -3, c 2 give
        /// discriminant 1 and the solutions 2 and 1. The discriminant is computed in float before
        /// it is widened to double.
        /// </summary>
        private static bool SolveQuadratic(float a, float b, float c, out float firstSolution, out float secondSolution)
        {
            bool result = false;
            firstSolution = -100f;
            secondSolution = -100f;
            double discriminant = b * b - 4f * a * c;
            if (discriminant > 0.0)
            {
                result = true;
                float root = (float)Math.Sqrt(discriminant);
                firstSolution = (-b + root) / (2f * a);
                secondSolution = (-b - root) / (2f * a);
            }
            return result;
        }
        /// <summary>
        /// Adds the two events of a line. Both carry the x-range between its end points widened by
        /// the full beam width. One event sits at the start point's Y lowered by beamWidth and the
        /// other at the end point's Y raised by it. When the angle is outside [-π/2, π/2) the end
        /// points swap roles. Example: (0,0)-(4,2) with width 1 and an angle in range gives x-range
        /// [-1, 5] and positions -1 and 3.
        /// </summary>
        private static void AddLineEvents(IxtadorLine line, float beamWidth, List<SweepEvent> events, ShapeData data)
        {
            float angle = IxtadorPoint.Angle(line.X0Y0, line.X1Y1);
            float halfPi = (float)(Math.PI / 2);
            float minY, maxX, maxY;
            SweepEvent first, second;
            if (angle >= -halfPi)
            {
                if (angle < halfPi)
                {
                    float minX = line.X0Y0.X - beamWidth;
                    minY = line.X0Y0.Y - beamWidth;
                    maxX = line.X1Y1.X + beamWidth;
                    maxY = line.X1Y1.Y + beamWidth;
                    first = new SweepEvent(minX, maxX, minY, line, data);
                    second = new SweepEvent(minX, maxX, maxY, line, data);
                    events.Add(first);
                    events.Add(second);
                    return;
                }
            }
            float otherMinX = line.X1Y1.X - beamWidth;
            float otherMinY = line.X1Y1.Y - beamWidth;
            float otherMaxX = line.X0Y0.X + beamWidth;
            float otherMaxY = line.X0Y0.Y + beamWidth;
            SweepEvent third = new SweepEvent(otherMinX, otherMaxX, otherMinY, line, data);
            SweepEvent fourth = new SweepEvent(otherMinX, otherMaxX, otherMaxY, line, data);
            events.Add(third);
            events.Add(fourth);
        }
        /// <summary>
        /// Rebuilds this line's intervals against drawnShape from the free pieces of that shape,
        /// choosing the overlap method by piece type. The results are fractions of this line, and
        /// AddIntervals tags them with drawnShape and marks them drawn.
        /// </summary>
        private static void RecalculateLineIntervals(ShapeData data, IxtadorShape drawnShape, List<IxtadorShape> parts, float beamWidth)
        {
            IxtadorLine line = (IxtadorLine)data.Shape;
            List<Interval> intervals = new List<Interval>();
            // Intervals from the sweep against the whole drawn shape are removed first so they are
            // replaced, not added to.
            RemoveIntervals(data, drawnShape);
            for (int i = 0; i < parts.Count; i += 1)
            {
                IxtadorShape part = parts[i];
                intervals.Clear();
                switch (part.ShapeType)
                {
                    case IxtadorShapeType.Line:
                        IxtadorLine partLine = (IxtadorLine)part;
                        FindOverlapIntervals(line.X0Y0, line.X1Y1, partLine.X0Y0, partLine.X1Y1, beamWidth, intervals);
                        AddIntervals(intervals, data, drawnShape);
                        break;
                    case IxtadorShapeType.Polyline:
                        IxtadorPolyline partPolyline = (IxtadorPolyline)part;
                        FindPolylineOverlapIntervals(line.X0Y0, line.X1Y1, partPolyline, beamWidth, intervals);
                        AddIntervals(intervals, data, drawnShape);
                        break;
                    case IxtadorShapeType.EllipticalArc:
                        IxtadorEllipticalArc partArc = (IxtadorEllipticalArc)part;
                        FindArcOverlapIntervals(line.X0Y0, line.X1Y1, partArc, beamWidth, intervals);
                        AddIntervals(intervals, data, drawnShape);
                        break;
                }
            }
        }
        /// <summary>
        /// Merges the intervals into covered stretches and the gaps between them, both as fractions
        /// of the line, and cuts a clone of the line for each. Covered ones go to overlapShapes and
        /// gaps to result. A line with no non-empty interval is passed on whole as a clone.
        /// </summary>
        private static void SplitLine(IxtadorLine line, List<ShapeInterval> shapeIntervals, List<IxtadorShape> overlapShapes, List<IxtadorShape> result)
        {
            List<Interval> merged = new List<Interval>();
            List<Interval> gaps = new List<Interval>();
            MergeIntervals(shapeIntervals, gaps, merged);
            List<IxtadorShape> overlapLines = CreateLines(merged, line);
            if (overlapLines.Count > 0)
            {
                overlapShapes.AddRange(overlapLines);
            }
            List<IxtadorShape> freeLines = CreateLines(gaps, line);
            if (freeLines.Count > 0)
            {
                result.AddRange(freeLines);
            }
            if (overlapLines.Count == 0)
            {
                if (freeLines.Count == 0)
                {
                    result.Add(line.Clone());
                }
            }
        }
        /// <summary>
        /// Sorts by start, then end, in place, and joins each interval that starts at or before the
        /// running end, extending the end when needed. Zero-length results are removed and gaps
        /// fill [0, 1] around what is left. Example: [0.2,0.4], [0.3,0.5] and [0.7,0.8] merge to
        /// [0.2,0.5] and [0.7,0.8], with gaps [0,0.2], [0.5,0.7] and [0.8,1].
        /// </summary>
        private static void MergeIntervals(List<ShapeInterval> shapeIntervals, List<Interval> gaps, List<Interval> merged)
        {
            List<Interval> joined = new List<Interval>();
            shapeIntervals.Sort();
            if (shapeIntervals.Count > 0)
            {
                float start = shapeIntervals[0].Start;
                float end = shapeIntervals[0].End;
                int i = 1;
                while (i < shapeIntervals.Count)
                {
                    // An interval starting exactly at the running end is joined too, so touching
                    // stretches become one.
                    if (shapeIntervals[i].Start <= end)
                    {
                        if (end < shapeIntervals[i].End)
                        {
                            end = shapeIntervals[i].End;
                        }
                    }
                    else
                    {
                        joined.Add(new Interval(start, end));
                        start = shapeIntervals[i].Start;
                        end = shapeIntervals[i].End;
                    }
                    i += 1;
                }
                joined.Add(new Interval(start, end));
                RemoveEmptyIntervals(joined);
                if (joined.Count > 0)
                {
                    Interval first = joined[0];
                    // A gap before the first stretch is added whenever its start differs from 0 at
                    // all; the same exact test against 1 applies at the end.
                    if (first.Start != 0f)
                    {
                        gaps.Add(new Interval(0f, joined[0].Start));
                    }
                    merged.Add(joined[0]);
                    for (int j = 1; j < joined.Count; j += 1)
                    {
                        merged.Add(joined[j]);
                        gaps.Add(new Interval(joined[j - 1].End, joined[j].Start));
                    }
                    if (joined[joined.Count - 1].End != 1f)
                    {
                        gaps.Add(new Interval(joined[joined.Count - 1].End, 1f));
                    }
                }
            }
        }
        /// <summary>
        /// Each interval becomes a clone of line with new end points at its start and end
        /// fractions, so the clone's other properties come from line. Example: interval [0.2, 0.5]
        /// on (0,0)-(10,0) gives (2,0)-(5,0).
        /// </summary>
        private static List<IxtadorShape> CreateLines(List<Interval> intervals, IxtadorLine line)
        {
            List<IxtadorShape> result = new List<IxtadorShape>();
            for (int i = 0; i < intervals.Count; i += 1)
            {
                IxtadorLine part = (IxtadorLine)line.Clone();
                Interval interval = intervals[i];
                part.X0Y0 = Interpolate(interval.Start, line.X0Y0, line.X1Y1);
                part.X1Y1 = Interpolate(intervals[i].End, line.X0Y0, line.X1Y1);
                result.Add(part);
            }
            return result;
        }
        /// <summary>
        /// Removes intervals whose start equals their end exactly; stepping i back after RemoveAt
        /// keeps the next item from being skipped.
        /// </summary>
        private static void RemoveEmptyIntervals(List<Interval> intervals)
        {
            int i = 0;
            while (i < intervals.Count)
            {
                Interval interval = intervals[i];
                if (interval.Start == intervals[i].End)
                {
                    intervals.RemoveAt(i);
                    i -= 1;
                }
                i += 1;
            }
        }
        /// <summary>
        /// Removes the intervals caused by shape, matched by reference through the object casts,
        /// unlike ContainsShape.
        /// </summary>
        private static void RemoveIntervals(ShapeData data, IxtadorShape shape)
        {
            List<ShapeInterval> intervals = data.Intervals;
            int i = 0;
            while (i < intervals.Count)
            {
                if ((object)intervals[i].Shape == (object)shape)
                {
                    intervals.RemoveAt(i);
                    i -= 1;
                }
                i += 1;
            }
        }
        /// <summary>
        /// Each new interval is tied to the shape that caused it and marked drawn, since it comes
        /// from pieces already in the result; HasUndrawnIntervals then no longer counts it.
        /// </summary>
        private static void AddIntervals(List<Interval> intervals, ShapeData data, IxtadorShape shape)
        {
            List<ShapeInterval> shapeIntervals = data.Intervals;
            for (int i = 0; i < intervals.Count; i += 1)
            {
                Interval interval = intervals[i];
                ShapeInterval shapeInterval = new ShapeInterval(shape, interval.Start, interval.End);
                shapeInterval.IsDrawn = true;
                shapeIntervals.Add(shapeInterval);
            }
        }
        /// <summary>
        /// Adds two events per segment, including the closing one of a closed polyline, each
        /// carrying its segment index. The Y bounds take the segment's end points in an order
        /// chosen by whether the angle lies in [0, π). The x bounds use the same choice with the
        /// range [-π/2, π/2). Both are widened by the full beam width.
        /// </summary>
        private static void AddPolylineEvents(IxtadorPolyline polyline, float beamWidth, List<SweepEvent> events, ShapeData data)
        {
            List<IxtadorPoint> points = polyline.Points;
            float minX, minY, maxX, maxY;
            int segmentCount = polyline.IsClosed ? points.Count : points.Count - 1;
            for (int i = 0; i < segmentCount; i += 1)
            {
                IxtadorPoint start = points[i];
                IxtadorPoint end = points[(i + 1) % points.Count];
                // Example: segment (0,0)-(3,4) with width 1 and an angle inside both ranges gives
                // y from -1 to 5 and x from -1 to 4.
                float angle = IxtadorPoint.Angle(start, end);
                if (angle >= 0f && angle < Math.PI)
                {
                    minY = start.Y - beamWidth;
                    maxY = end.Y + beamWidth;
                }
                else
                {
                    minY = end.Y - beamWidth;
                    maxY = start.Y + beamWidth;
                }
                float halfPi = (float)(Math.PI / 2);
                if (angle >= -halfPi && angle < halfPi)
                {
                    minX = start.X - beamWidth;
                    maxX = end.X + beamWidth;
                }
                else
                {
                    minX = end.X - beamWidth;
                    maxX = start.X + beamWidth;
                }
                SweepEvent first = new SweepEvent(minX, maxX, minY, polyline, i, data);
                SweepEvent second = new SweepEvent(minX, maxX, maxY, polyline, i, data);
                events.Add(first);
                events.Add(second);
            }
        }
        /// <summary>
        /// Polyline version of RecalculateLineIntervals. It drops the intervals held against
        /// drawnShape and rebuilds them from each free piece as positions on this polyline. The
        /// rebuilt intervals are tagged with drawnShape and marked drawn.
        /// </summary>
        private static void RecalculatePolylineIntervals(ShapeData data, IxtadorShape drawnShape, List<IxtadorShape> parts, float beamWidth)
        {
            IxtadorPolyline polyline = (IxtadorPolyline)data.Shape;
            List<PolylineInterval> intervals = new List<PolylineInterval>();
            RemovePolylineIntervals(data, drawnShape);
            int i = 0;
            while (i < parts.Count)
            {
                IxtadorShape part = parts[i];
                intervals.Clear();
                switch (part.ShapeType)
                {
                    case IxtadorShapeType.Line:
                        IxtadorLine partLine = (IxtadorLine)part;
                        FindPolylineOverlaps(polyline, partLine.X0Y0, partLine.X1Y1, beamWidth, intervals);
                        AddPolylineIntervals(intervals, data, drawnShape);
                        break;
                    case IxtadorShapeType.Polyline:
                        IxtadorPolyline partPolyline = (IxtadorPolyline)part;
                        FindPolylineOverlaps(polyline, partPolyline, beamWidth, intervals);
                        AddPolylineIntervals(intervals, data, drawnShape);
                        break;
                    case IxtadorShapeType.EllipticalArc:
                        IxtadorEllipticalArc partArc = (IxtadorEllipticalArc)part;
                        FindPolylineOverlaps(polyline, partArc, beamWidth, intervals);
                        AddPolylineIntervals(intervals, data, drawnShape);
                        break;
                }
                i += 1;
            }
        }
        /// <summary>
        /// Same as RemoveIntervals for the polyline interval list, also matched by reference.
        /// </summary>
        private static void RemovePolylineIntervals(ShapeData data, IxtadorShape shape)
        {
            List<PolylineShapeInterval> intervals = data.PolylineIntervals;
            int i = 0;
            while (i < intervals.Count)
            {
                if ((object)intervals[i].Shape == (object)shape)
                {
                    intervals.RemoveAt(i);
                    i -= 1;
                }
                i += 1;
            }
        }
        /// <summary>
        /// Same as AddIntervals for polyline intervals; each is marked drawn.
        /// </summary>
        private static void AddPolylineIntervals(List<PolylineInterval> intervals, ShapeData data, IxtadorShape shape)
        {
            List<PolylineShapeInterval> shapeIntervals = data.PolylineIntervals;
            int i = 0;
            while (i < intervals.Count)
            {
                PolylineInterval interval = intervals[i];
                PolylineShapeInterval shapeInterval = new PolylineShapeInterval(shape, interval.Start, interval.End);
                shapeInterval.IsDrawn = true;
                shapeIntervals.Add(shapeInterval);
                i += 1;
            }
        }
        /// <summary>
        /// For each segment of polyline, finds the fractions inside the beam around the line from
        /// lineStart to lineEnd. Each result is stored as an interval that starts and ends on that
        /// same segment, so an interval never spans segments here.
        /// </summary>
        private static void FindPolylineOverlaps(IxtadorPolyline polyline, IxtadorPoint lineStart, IxtadorPoint lineEnd, float beamWidth, List<PolylineInterval> polylineIntervals)
        {
            List<IxtadorPoint> points = polyline.Points;
            IxtadorPoint end;
            int segmentCount = polyline.IsClosed ? points.Count : points.Count - 1;
            List<Interval> intervals = new List<Interval>();
            for (int i = 0; i < segmentCount; i += 1)
            {
                IxtadorPoint start = points[i];
                end = points[(i + 1) % points.Count];
                intervals.Clear();
                FindOverlapIntervals(start, end, lineStart, lineEnd, beamWidth, intervals);
                if (intervals.Count > 0)
                {
                    PolylinePosition from = default(PolylinePosition);
                    PolylinePosition to = default(PolylinePosition);
                    from.Segment = i;
                    to.Segment = i;
                    int j = 0;
                    while (j < intervals.Count)
                    {
                        Interval interval = intervals[j];
                        from.Fraction = interval.Start;
                        to.Fraction = interval.End;
                        polylineIntervals.Add(new PolylineInterval(from, to));
                        j += 1;
                    }
                }
            }
        }
        /// <summary>
        /// Like the line overload, but each segment of polyline is tested against every segment of
        /// other. All intervals found for one segment are stored, possibly overlapping, and
        /// MergePolylineIntervals joins them later.
        /// </summary>
        private static void FindPolylineOverlaps(IxtadorPolyline polyline, IxtadorPolyline other, float beamWidth, List<PolylineInterval> polylineIntervals)
        {
            List<IxtadorPoint> points = polyline.Points;
            List<IxtadorPoint> otherPoints = other.Points;
            IxtadorPoint start, end, otherStart, otherEnd;
            int segmentCount = polyline.IsClosed ? points.Count : points.Count - 1;
            int otherSegmentCount = other.IsClosed ? otherPoints.Count : otherPoints.Count - 1;
            List<Interval> intervals = new List<Interval>();
            for (int i = 0; i < segmentCount; i += 1)
            {
                start = points[i];
                end = points[(i + 1) % points.Count];
                intervals.Clear();
                for (int j = 0; j < otherSegmentCount; j += 1)
                {
                    otherStart = otherPoints[j];
                    otherEnd = otherPoints[(j + 1) % otherPoints.Count];
                    FindOverlapIntervals(start, end, otherStart, otherEnd, beamWidth, intervals);
                }
                if (intervals.Count > 0)
                {
                    PolylinePosition from = default(PolylinePosition);
                    PolylinePosition to = default(PolylinePosition);
                    from.Segment = i;
                    to.Segment = i;
                    int k = 0;
                    while (k < intervals.Count)
                    {
                        Interval interval = intervals[k];
                        from.Fraction = interval.Start;
                        to.Fraction = interval.End;
                        polylineIntervals.Add(new PolylineInterval(from, to));
                        k += 1;
                    }
                }
            }
        }
        /// <summary>
        /// Like the line overload, with FindArcOverlapIntervals giving the fractions of each
        /// segment inside the beam around the arc.
        /// </summary>
        private static void FindPolylineOverlaps(IxtadorPolyline polyline, IxtadorEllipticalArc arc, float beamWidth, List<PolylineInterval> polylineIntervals)
        {
            List<IxtadorPoint> points = polyline.Points;
            IxtadorPoint end;
            int segmentCount = polyline.IsClosed ? points.Count : points.Count - 1;
            List<Interval> intervals = new List<Interval>();
            for (int i = 0; i < segmentCount; i += 1)
            {
                IxtadorPoint start = points[i];
                end = points[(i + 1) % points.Count];
                intervals.Clear();
                FindArcOverlapIntervals(start, end, arc, beamWidth, intervals);
                if (intervals.Count > 0)
                {
                    PolylinePosition from = default(PolylinePosition);
                    PolylinePosition to = default(PolylinePosition);
                    from.Segment = i;
                    to.Segment = i;
                    int j = 0;
                    while (j < intervals.Count)
                    {
                        Interval interval = intervals[j];
                        from.Fraction = interval.Start;
                        to.Fraction = interval.End;
                        polylineIntervals.Add(new PolylineInterval(from, to));
                        j += 1;
                    }
                }
            }
        }
        /// <summary>
        /// Uses the arc's bounding rectangle, widened by the full beam width on all sides, for the
        /// x-range and the two positions. If Boundary returns false no events are added, and the
        /// arc then has no ShapeData in the list RemoveOverlaps works from.
        /// </summary>
        private static void AddArcEvents(IxtadorEllipticalArc arc, float beamWidth, List<SweepEvent> events, ShapeData data)
        {
            IxtadorRectangle rect = IxtadorRectangle.Create();
            if (arc.Boundary(rect))
            {
                float minX = rect.MinPoint.X - beamWidth;
                float minY = rect.MinPoint.Y - beamWidth;
                float maxX = rect.MaxPoint.X + beamWidth;
                float maxY = rect.MaxPoint.Y + beamWidth;
                SweepEvent first = new SweepEvent(minX, maxX, minY, arc, data);
                SweepEvent second = new SweepEvent(minX, maxX, maxY, arc, data);
                events.Add(first);
                events.Add(second);
            }
        }
        /// <summary>
        /// Angle version of SplitLine. MergeArcIntervals gives covered angle ranges and gaps, and
        /// CreateArcs turns each into a clone of the arc with a new start and sweep. An arc with no
        /// non-empty interval is passed on whole.
        /// </summary>
        private static void SplitArc(IxtadorEllipticalArc arc, List<ShapeInterval> shapeIntervals, List<IxtadorShape> overlapShapes, List<IxtadorShape> result)
        {
            List<Interval> merged = new List<Interval>();
            List<Interval> gaps = new List<Interval>();
            MergeArcIntervals(arc, shapeIntervals, gaps, merged);
            List<IxtadorShape> overlapArcs = CreateArcs(merged, arc);
            if (overlapArcs.Count > 0)
            {
                overlapShapes.AddRange(overlapArcs);
            }
            List<IxtadorShape> freeArcs = CreateArcs(gaps, arc);
            if (freeArcs.Count > 0)
            {
                result.AddRange(freeArcs);
            }
            if (overlapArcs.Count == 0)
            {
                if (freeArcs.Count == 0)
                {
                    result.Add(arc.Clone());
                }
            }
        }
        /// <summary>
        /// Merges the angle intervals in the arc's sweep direction and derives gaps between the
        /// normalized start and the adjusted end. Full circles and ellipses whose covered ranges
        /// touch neither end have a free part that runs across the seam. Example: a circle starting
        /// at 0 with covered ranges [1,2] and [3,4] gets gaps [4,1] and [2,3].
        /// </summary>
        private static void MergeArcIntervals(IxtadorEllipticalArc arc, List<ShapeInterval> shapeIntervals, List<Interval> gaps, List<Interval> merged)
        {
            List<Interval> joined = new List<Interval>();
            shapeIntervals.Sort();
            if (shapeIntervals.Count > 0)
            {
                float start;
                float end;
                if (arc.SweepAngle > 0f)
                {
                    start = shapeIntervals[0].Start;
                    end = shapeIntervals[0].End;
                    int i = 1;
                    while (i < shapeIntervals.Count)
                    {
                        if (shapeIntervals[i].Start <= end)
                        {
                            if (end < shapeIntervals[i].End)
                            {
                                end = shapeIntervals[i].End;
                            }
                        }
                        else
                        {
                            joined.Add(new Interval(start, end));
                            start = shapeIntervals[i].Start;
                            end = shapeIntervals[i].End;
                        }
                        i += 1;
                    }
                }
                else
                {
                    // For a negative sweep the sorted list is reversed, so merging walks downward.
                    // An interval is joined when its start is at or above the running end, and the
                    // end then moves down.
                    shapeIntervals.Reverse();
                    start = shapeIntervals[0].Start;
                    end = shapeIntervals[0].End;
                    int j = 1;
                    while (j < shapeIntervals.Count)
                    {
                        if (shapeIntervals[j].Start >= end)
                        {
                            if (end > shapeIntervals[j].End)
                            {
                                end = shapeIntervals[j].End;
                            }
                        }
                        else
                        {
                            joined.Add(new Interval(start, end));
                            start = shapeIntervals[j].Start;
                            end = shapeIntervals[j].End;
                        }
                        j += 1;
                    }
                }
                joined.Add(new Interval(start, end));
                RemoveEmptyIntervals(joined);
                if (joined.Count > 0)
                {
                    // Normalizes start and end, then shifts the end by whole turns onto the sweep
                    // side of the start, so covered ranges can be compared with both ends.
                    float arcStart = MathUtil.GetAngleInZeroTo2PI(arc.StartAngle);
                    float arcEnd = MathUtil.GetAngleInZeroTo2PI(arc.StartAngle + arc.SweepAngle);
                    float adjustedEnd = AdjustEndAngle(arcStart, arc.SweepAngle, arcEnd);
                    bool wrapped = false;
                    if (arc.Manipulator.ManipulatorType == IxtadorManipulatorType.Circle || arc.Manipulator.ManipulatorType == IxtadorManipulatorType.Ellipse)
                    {
                        if (!MathUtil.FloatEq(joined[0].Start, arcStart, 0.001f))
                        {
                            Interval lastInterval = joined[joined.Count - 1];
                            if (!MathUtil.FloatEq(lastInterval.End, adjustedEnd, 0.001f))
                            {
                                wrapped = true;
                                Interval closing = joined[joined.Count - 1];
                                gaps.Add(new Interval(closing.End, joined[0].Start));
                                merged.Add(joined[0]);
                                for (int k = 1; k < joined.Count; k += 1)
                                {
                                    merged.Add(joined[k]);
                                    Interval previous = joined[k - 1];
                                    float previousEnd = previous.End;
                                    Interval current = joined[k];
                                    gaps.Add(new Interval(previousEnd, current.Start));
                                }
                            }
                        }
                    }
                    if (!wrapped)
                    {
                        Interval first = joined[0];
                        if (!MathUtil.FloatEq(first.Start, arcStart, 0.001f))
                        {
                            Interval firstJoined = joined[0];
                            gaps.Add(new Interval(arcStart, firstJoined.Start));
                        }
                        merged.Add(joined[0]);
                        for (int m = 1; m < joined.Count; m += 1)
                        {
                            merged.Add(joined[m]);
                            gaps.Add(new Interval(joined[m - 1].End, joined[m].Start));
                        }
                        Interval last = joined[joined.Count - 1];
                        if (!MathUtil.FloatEq(last.End, adjustedEnd, 0.001f))
                        {
                            Interval lastJoined = joined[joined.Count - 1];
                            gaps.Add(new Interval(lastJoined.End, adjustedEnd));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Full circles and ellipses turn into circular or elliptical arcs through the manipulator,
        /// since each piece is open. A piece starts at the interval start, and its sweep is end
        /// minus start with whole turns added or removed until it has the arc's sign. Example:
        /// interval [4, 1] on a positive arc gives start 4 and a sweep of about 3.28. A zero span
        /// stays zero.
        /// </summary>
        private static List<IxtadorShape> CreateArcs(List<Interval> intervals, IxtadorEllipticalArc arc)
        {
            List<IxtadorShape> result = new List<IxtadorShape>();
            float start;
            for (int i = 0; i < intervals.Count; i += 1)
            {
                IxtadorEllipticalArc part = (IxtadorEllipticalArc)arc.Clone();
                if (arc.Manipulator.ManipulatorType == IxtadorManipulatorType.Circle)
                {
                    part.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc);
                }
                else if (arc.Manipulator.ManipulatorType == IxtadorManipulatorType.Ellipse)
                {
                    part.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc);
                }
                Interval interval = intervals[i];
                start = interval.Start;
                Interval sameInterval = intervals[i];
                float end = sameInterval.End;
                part.StartAngle = start;
                float span = end - start;
                if (arc.SweepAngle >= 0f)
                {
                    while (span < 0f)
                    {
                        span += (float)(2 * Math.PI);
                    }
                }
                else
                {
                    while (span > 0f)
                    {
                        span -= (float)(2 * Math.PI);
                    }
                }
                part.SweepAngle = span;
                result.Add(part);
            }
            return result;
        }
        /// <summary>
        /// Moves endAngle by whole turns to the sweep side of startAngle. It goes up until it is
        /// not below the start for a non-negative span, and down until it is not above the start
        /// otherwise. Example: start 5.5 and end 0.5 with a positive span give about 6.78.
        /// </summary>
        private static float AdjustEndAngle(float startAngle, float angleSpan, float endAngle)
        {
            float result = endAngle;
            if (angleSpan >= 0f)
            {
                while (endAngle < startAngle)
                {
                    endAngle += (float)(2 * Math.PI);
                }
                result = endAngle;
            }
            else
            {
                while (endAngle > startAngle)
                {
                    endAngle -= (float)(2 * Math.PI);
                }
                result = endAngle;
            }
            return result;
        }
        /// <summary>
        /// Arc version of RecalculateLineIntervals. It drops the intervals held against drawnShape,
        /// computes angle intervals of this arc against each free piece, and adds them tagged with
        /// drawnShape and marked drawn.
        /// </summary>
        private static void RecalculateArcIntervals(ShapeData data, IxtadorShape drawnShape, List<IxtadorShape> parts, float beamWidth)
        {
            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)data.Shape;
            List<Interval> intervals = new List<Interval>();
            RemoveIntervals(data, drawnShape);
            int i = 0;
            while (i < parts.Count)
            {
                IxtadorShape part = parts[i];
                intervals.Clear();
                switch (part.ShapeType)
                {
                    case IxtadorShapeType.Line:
                        IxtadorLine partLine = (IxtadorLine)part;
                        FindArcLineOverlaps(arc, partLine, beamWidth, intervals);
                        break;
                    case IxtadorShapeType.Polyline:
                        IxtadorPolyline partPolyline = (IxtadorPolyline)part;
                        // -1 makes FindArcPolylineOverlaps test every segment of the piece.
                        FindArcPolylineOverlaps(arc, partPolyline, -1, beamWidth, intervals);
                        break;
                    case IxtadorShapeType.EllipticalArc:
                        IxtadorEllipticalArc partArc = (IxtadorEllipticalArc)part;
                        FindArcArcOverlaps(arc, partArc, beamWidth, intervals);
                        break;
                }
                if (intervals.Count > 0)
                {
                    AddIntervals(intervals, data, drawnShape);
                }
                i += 1;
            }
        }
        /// <summary>
        /// Routes by the entering shape's type. The handlers fill its ShapeData and register it
        /// with each candidate that produced an interval; other types are ignored.
        /// </summary>
        private static void CollectIntersections(SweepEvent sweepEvent, List<SweepEvent> candidates, float beamWidth)
        {
            switch (sweepEvent.Shape.ShapeType)
            {
                case IxtadorShapeType.Line:
                    CollectLineIntersections(sweepEvent, candidates, beamWidth);
                    return;
                case IxtadorShapeType.Polyline:
                    CollectPolylineIntersections(sweepEvent, candidates, beamWidth);
                    return;
                case IxtadorShapeType.EllipticalArc:
                    CollectArcIntersections(sweepEvent, candidates, beamWidth);
                    return;
                default:
                    return;
            }
        }
        /// <summary>
        /// For each candidate, finds the fractions of this line inside the candidate's beam. The
        /// candidate may be a whole line, the one polyline segment its event stands for, or an arc.
        /// Each interval is stored on this line's ShapeData with the candidate's shape as cause and
        /// IsDrawn left false. The line is also added to the candidate's IntersectingShapes, so it
        /// is recalculated if the candidate is cut.
        /// </summary>
        private static void CollectLineIntersections(SweepEvent sweepEvent, List<SweepEvent> candidates, float beamWidth)
        {
            if (candidates.Count > 0)
            {
                IxtadorLine line = (IxtadorLine)sweepEvent.Shape;
                List<Interval> intervals = new List<Interval>();
                int i = 0;
                while (i < candidates.Count)
                {
                    SweepEvent candidate = candidates[i];
                    IxtadorShape shape = candidate.Shape;
                    intervals.Clear();
                    switch (shape.ShapeType)
                    {
                        case IxtadorShapeType.Line:
                            IxtadorLine otherLine = (IxtadorLine)shape;
                            FindOverlapIntervals(line.X0Y0, line.X1Y1, otherLine.X0Y0, otherLine.X1Y1, beamWidth, intervals);
                            break;
                        case IxtadorShapeType.Polyline:
                            List<IxtadorPoint> points = ((IxtadorPolyline)candidate.Shape).Points;
                            // SegmentIndex is wrapped by the point count before use.
                            int segment = candidate.SegmentIndex % points.Count;
                            IxtadorPoint segmentStart = points[segment];
                            IxtadorPoint segmentEnd = points[(segment + 1) % points.Count];
                            FindOverlapIntervals(line.X0Y0, line.X1Y1, segmentStart, segmentEnd, beamWidth, intervals);
                            break;
                        case IxtadorShapeType.EllipticalArc:
                            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)shape;
                            FindArcOverlapIntervals(line.X0Y0, line.X1Y1, arc, beamWidth, intervals);
                            break;
                    }
                    if (intervals.Count > 0)
                    {
                        ShapeData data = sweepEvent.Data;
                        int j = 0;
                        while (j < intervals.Count)
                        {
                            Interval interval = intervals[j];
                            // Storing the candidate shape as cause lets RemoveIntervals find these
                            // later by reference.
                            data.Intervals.Add(new ShapeInterval(candidate.Shape, interval.Start, interval.End));
                            j += 1;
                        }
                        candidate.Data.IntersectingShapes.Add(line);
                    }
                    i += 1;
                }
            }
        }
        /// <summary>
        /// Finds the stretch of start–end inside the beam around otherStart–otherEnd as one
        /// fraction interval. Crossings with the two half-circle caps come first: the cap at
        /// otherStart spans π from angle + π/2, and the cap at otherEnd spans π from angle - π/2.
        /// With at most one cap crossing, the crossings with the band edges are added. AddInterval
        /// then gives a result only when exactly two fractions were found.
        /// </summary>
        private static void FindOverlapIntervals(IxtadorPoint start, IxtadorPoint end, IxtadorPoint otherStart, IxtadorPoint otherEnd, float beamWidth, List<Interval> intervals)
        {
            List<float> factors = new List<float>();
            float angle = IxtadorPoint.Angle(otherStart, otherEnd);
            float halfWidth = beamWidth / 2f;
            float otherX0 = otherStart.X;
            float otherY0 = otherStart.Y;
            float otherX1 = otherEnd.X;
            float otherY1 = otherEnd.Y;
            float x0 = start.X;
            float y0 = start.Y;
            float x1 = end.X;
            float y1 = end.Y;
            float halfPi = (float)(Math.PI / 2);
            AddCapIntersections(x0, y0, x1, y1, otherX0, otherY0, halfWidth, halfPi + angle, (float)Math.PI, factors);
            AddCapIntersections(x0, y0, x1, y1, otherX1, otherY1, halfWidth, -halfPi + angle, (float)Math.PI, factors);
            if (factors.Count <= 1)
            {
                AddBandIntersections(x0, y0, x1, y1, otherX0, otherY0, otherX1, otherY1, angle, factors, beamWidth);
            }
            AddInterval(factors, intervals);
        }
        /// <summary>
        /// Finds the fractions of start–end inside the beam around an arc, testing the caps at the
        /// arc's two end points first. For a circular arc, the segment and center are rotated by
        /// minus the axis angle and crossed with the outer circle. The inner circle is used too
        /// when the radius exceeds half the width, and only crossings within the arc's angles
        /// count. Any other arc is exploded into polylines with the shared tolerance, and those
        /// results go straight to intervals without being paired with the cap factors.
        /// </summary>
        private static void FindArcOverlapIntervals(IxtadorPoint start, IxtadorPoint end, IxtadorEllipticalArc arc, float beamWidth, List<Interval> intervals)
        {
            List<float> factors = new List<float>();
            float rotation = arc.AxisAngle;
            float startAngle = arc.StartAngle;
            float angleSpan = arc.SweepAngle;
            float endAngle = startAngle + angleSpan;
            float radius = arc.MajorLength;
            float secondRadius = arc.MajorLength;
            IxtadorPoint center = arc.CenterPoint;
            IxtadorPoint arcStart = new IxtadorPoint(startAngle, rotation, radius, secondRadius, center);
            IxtadorPoint arcEnd = new IxtadorPoint(endAngle, rotation, radius, secondRadius, center);
            float x0 = start.X;
            float y0 = start.Y;
            float x1 = end.X;
            float y1 = end.Y;
            float halfWidth = beamWidth / 2f;
            AddCapIntersections(x0, y0, x1, y1, arcStart.X, arcStart.Y, halfWidth, startAngle + rotation, -(float)Math.PI, factors);
            AddCapIntersections(x0, y0, x1, y1, arcEnd.X, arcEnd.Y, halfWidth, endAngle + rotation, (float)Math.PI, factors);
            if (arc.RatioMinorMajor == 1f)
            {
                float inverseRotation = -rotation;
                IxtadorPoint rotatedStart = start.Clone();
                IxtadorPoint rotatedEnd = end.Clone();
                IxtadorPoint rotatedCenter = center.Clone();
                rotatedStart.Rotate(inverseRotation);
                rotatedEnd.Rotate(inverseRotation);
                rotatedCenter.Rotate(inverseRotation);
                float outerRadius = radius + halfWidth;
                AddCircleIntersections(rotatedStart, rotatedEnd, outerRadius, rotatedCenter, startAngle, angleSpan, factors);
                if (radius > halfWidth)
                {
                    float innerRadius = radius - halfWidth;
                    AddCircleIntersections(rotatedStart, rotatedEnd, innerRadius, rotatedCenter, startAngle, angleSpan, factors);
                }
            }
            else
            {
                List<IxtadorShape> shapes = new List<IxtadorShape>();
                shapes.Add(arc);
                ShapeExplodeResult explodeResult = ShapeExploder.ExplodeShapes(shapes, ExplodeOption.DotsAndPolylines, false, tolerance);
                int i = 0;
                while (i < explodeResult.Shapes.Count)
                {
                    IxtadorShape shape = explodeResult.Shapes[i];
                    if (shape.ShapeType == IxtadorShapeType.Polyline)
                    {
                        IxtadorPolyline polyline = (IxtadorPolyline)shape;
                        FindPolylineOverlapIntervals(start, end, polyline, beamWidth, intervals);
                    }
                    i += 1;
                }
            }
            // Factors are paired only when their count is even. After sorting, each pair of
            // neighbours is taken as an entry and exit, pairs wholly below 0 or above 1 are
            // dropped, and the rest are clamped to [0, 1]. Example: -0.2, 0.3, 0.6 and 1.4 give
            // [0, 0.3] and [0.6, 1].
            if (factors.Count % 2 == 0)
            {
                factors.Sort();
                for (int j = 1; j < factors.Count; j += 2)
                {
                    float from = factors[j - 1];
                    float to = factors[j];
                    if (!(from < 0f) || !(to < 0f))
                    {
                        if (from > 1f)
                        {
                            if (to > 1f)
                            {
                                continue;
                            }
                        }
                        if (from < 0f)
                        {
                            from = 0f;
                        }
                        if (to > 1f)
                        {
                            to = 1f;
                        }
                        if (from < to)
                        {
                            intervals.Add(new Interval(from, to));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Solves |start + t(end - start) - center|² = radius² for t. Each root is kept when its
        /// point, seen from center, has an angle within startAngle and angleSpan (tolerance 0.001).
        /// Roots are not limited to [0, 1] here; the caller clamps them. Example: start (-2,0), end
        /// (2,0), center (0,0) and radius 1 give 16t² - 16t + 3, roots 0.75 and 0.25 at angles 0
        /// and π.
        /// </summary>
        private static void AddCircleIntersections(IxtadorPoint start, IxtadorPoint end, float radius, IxtadorPoint center, float startAngle, float angleSpan, List<float> factors)
        {
            float angleTolerance = 0.001f;
            float dx = end.X - start.X;
            float dy = end.Y - start.Y;
            float fx = start.X - center.X;
            float fy = start.Y - center.Y;
            float a = dx * dx + dy * dy;
            float b = 2f * (dx * fx + dy * fy);
            float c = fx * fx + fy * fy - radius * radius;
            float first, second;
            if (SolveQuadratic(a, b, c, out first, out second))
            {
                float factor = first;
                float x = factor * dx + fx;
                if (MathUtil.AngleOnOrInsideRange((float)Math.Atan2(factor * dy + fy, x), startAngle, angleSpan, angleTolerance))
                {
                    factors.Add(factor);
                }
                float otherFactor = second;
                x = otherFactor * dx + fx;
                if (MathUtil.AngleOnOrInsideRange((float)Math.Atan2(otherFactor * dy + fy, x), startAngle, angleSpan, angleTolerance))
                {
                    factors.Add(otherFactor);
                }
            }
        }
        /// <summary>
        /// Turns exactly two fractions into one interval inside [0, 1]. If one lies in [0, 1] the
        /// other is clamped; if both lie outside on opposite sides the whole segment is covered; if
        /// both lie on the same side nothing is added. The result runs low to high, and any other
        /// count adds nothing. Example: 0.667 and 0.333 give [0.333, 0.667], and -0.5 and 1.5 give
        /// [0, 1].
        /// </summary>
        private static void AddInterval(List<float> factors, List<Interval> intervals)
        {
            if (factors.Count == 2)
            {
                float first = factors[0];
                float second = factors[1];
                bool valid = false;
                if (first >= 0f && first <= 1f)
                {
                    valid = true;
                    if (second > 1f)
                    {
                        second = 1f;
                    }
                    else if (second < 0f)
                    {
                        second = 0f;
                    }
                }
                else if (second >= 0f && second <= 1f)
                {
                    valid = true;
                    if (first > 1f)
                    {
                        first = 1f;
                    }
                    else if (first < 0f)
                    {
                        first = 0f;
                    }
                }
                else if (first < 0f && second > 1f || second < 0f && first > 1f)
                {
                    valid = true;
                    first = 0f;
                    second = 1f;
                }
                if (valid)
                {
                    if (first < second)
                    {
                        intervals.Add(new Interval(first, second));
                        return;
                    }
                    intervals.Add(new Interval(second, first));
                }
            }
        }
        /// <summary>
        /// Adds the intervals of start–end against each segment of polyline, including the closing
        /// one of a closed polyline, to one list without merging.
        /// </summary>
        private static void FindPolylineOverlapIntervals(IxtadorPoint start, IxtadorPoint end, IxtadorPolyline polyline, float beamWidth, List<Interval> intervals)
        {
            List<IxtadorPoint> points = polyline.Points;
            IxtadorPoint segmentStart, segmentEnd;
            int segmentCount = polyline.IsClosed ? points.Count : points.Count - 1;
            for (int i = 0; i < segmentCount; i += 1)
            {
                segmentStart = points[i];
                segmentEnd = points[(i + 1) % points.Count];
                FindOverlapIntervals(start, end, segmentStart, segmentEnd, beamWidth, intervals);
            }
        }
        /// <summary>
        /// Writes the other segment as a·x + b·y + c = 0 with a = otherY0 - otherY1 and b = otherX1
        /// - otherX0. The band edges are where a·x + b·y + c equals ±halfWidth·|(a,b)|. A crossing
        /// counts only when its point, rotated by angle about otherStart and checked with
        /// GetParameter, lies in [0, 1]. Example: other (0,0)-(10,0), width 2 and segment
        /// (5,-3)-(5,3) give denominator 60, distance -30 and offset 10. The fractions are 0.667
        /// and 0.333, at (5,1) and (5,-1).
        /// </summary>
        private static void AddBandIntersections(float x0, float y0, float x1, float y1, float otherX0, float otherY0, float otherX1, float otherY1, float angle, List<float> factors, float beamWidth)
        {
            float halfWidth = beamWidth / 2f;
            float a = otherY0 - otherY1;
            float b = otherX1 - otherX0;
            float c = otherX0 * otherY1 - otherX1 * otherY0;
            float denominator = a * (x1 - x0) + b * (y1 - y0);
            float distance = a * x0 + b * y0 + c;
            float offset = halfWidth * (float)Math.Sqrt(a * a + b * b);
            float firstFactor = (offset - distance) / denominator;
            float secondFactor = (-offset - distance) / denominator;
            // With one cap factor already found, only the first band crossing that passes the
            // check is added, so the count reaches at most two.
            if (factors.Count == 1)
            {
                float x = firstFactor * (x1 - x0) + x0;
                float y = firstFactor * (y1 - y0) + y0;
                IxtadorPoint rotated = new IxtadorPoint(x, y); rotated.Rotate(angle, otherX0, otherY0);
                float parameter = rotated.GetParameter(new IxtadorPoint(otherX0, otherY0), new IxtadorPoint(otherX1, otherY1));
                if (parameter >= 0f)
                {
                    if (parameter <= 1f)
                    {
                        factors.Add(firstFactor);
                        return;
                    }
                }
                float otherX = secondFactor * (x1 - x0) + x0;
                float otherY = secondFactor * (y1 - y0) + y0;
                rotated = new IxtadorPoint(otherX, otherY); rotated.Rotate(angle, otherX0, otherY0);
                float otherParameter = rotated.GetParameter(new IxtadorPoint(otherX0, otherY0), new IxtadorPoint(otherX1, otherY1));
                if (otherParameter >= 0f)
                {
                    if (otherParameter <= 1f)
                    {
                        factors.Add(secondFactor);
                        return;
                    }
                }
            }
            else
            {
                float x = firstFactor * (x1 - x0) + x0;
                float y = firstFactor * (y1 - y0) + y0;
                IxtadorPoint rotated = new IxtadorPoint(x, y); rotated.Rotate(angle, otherX0, otherY0);
                float parameter = rotated.GetParameter(new IxtadorPoint(otherX0, otherY0), new IxtadorPoint(otherX1, otherY1));
                if (parameter >= 0f)
                {
                    if (parameter <= 1f)
                    {
                        factors.Add(firstFactor);
                    }
                }
                float otherX = secondFactor * (x1 - x0) + x0;
                float otherY = secondFactor * (y1 - y0) + y0;
                rotated = new IxtadorPoint(otherX, otherY); rotated.Rotate(angle, otherX0, otherY0);
                float otherParameter = rotated.GetParameter(new IxtadorPoint(otherX0, otherY0), new IxtadorPoint(otherX1, otherY1));
                if (otherParameter >= 0f && otherParameter <= 1f)
                {
                    factors.Add(secondFactor);
                }
            }
        }
        /// <summary>
        /// Like AddCircleIntersections for a cap limited to the half that runs angleSpan from
        /// startAngle. Every coefficient carries a common factor radius², which leaves the roots
        /// unchanged. Roots are filtered by angle only, not by range in t.
        /// </summary>
        private static void AddCapIntersections(float x0, float y0, float x1, float y1, float centerX, float centerY, float radius, float startAngle, float angleSpan, List<float> factors)
        {
            float radiusSquare = radius * radius;
            float dy = y1 - y0;
            float dx = x1 - x0;
            float fx = x0 - centerX;
            float fy = y0 - centerY;
            float a = radiusSquare * (dy * dy + dx * dx);
            float b = 2f * radiusSquare * (dy * fy + dx * fx);
            float c = radiusSquare * (fx * fx + fy * fy - radiusSquare);
            float first;
            float second;
            if (SolveQuadratic(a, b, c, out first, out second))
            {
                float factor = first;
                double x = factor * dx + fx;
                if (MathUtil.AngleOnOrInsideRange((float)Math.Atan2(factor * dy + fy, x), startAngle, angleSpan, 0.001f))
                {
                    factors.Add(factor);
                }
                factor = second;
                x = factor * dx + fx;
                if (MathUtil.AngleOnOrInsideRange((float)Math.Atan2(factor * dy + fy, x), startAngle, angleSpan, 0.001f))
                {
                    factors.Add(factor);
                }
            }
        }
        /// <summary>
        /// Like CollectLineIntersections for the one segment this event stands for, wrapped by the
        /// point count. Each interval is stored as a polyline interval that starts and ends on that
        /// segment, with the candidate's shape as cause. The polyline is registered with the
        /// candidate.
        /// </summary>
        private static void CollectPolylineIntersections(SweepEvent sweepEvent, List<SweepEvent> candidates, float beamWidth)
        {
            if (candidates.Count > 0)
            {
                IxtadorPolyline polyline = (IxtadorPolyline)sweepEvent.Shape;
                List<IxtadorPoint> points = polyline.Points;
                int segment = sweepEvent.SegmentIndex % points.Count;
                IxtadorPoint segmentStart = points[segment];
                IxtadorPoint segmentEnd = points[(segment + 1) % points.Count];
                List<Interval> intervals = new List<Interval>();
                for (int i = 0; i < candidates.Count; i += 1)
                {
                    SweepEvent candidate = candidates[i];
                    IxtadorShape shape = candidate.Shape;
                    intervals.Clear();
                    switch (shape.ShapeType)
                    {
                        case IxtadorShapeType.Line:
                            IxtadorLine line = (IxtadorLine)shape;
                            FindOverlapIntervals(segmentStart, segmentEnd, line.X0Y0, line.X1Y1, beamWidth, intervals);
                            break;
                        case IxtadorShapeType.Polyline:
                            List<IxtadorPoint> otherPoints = ((IxtadorPolyline)candidate.Shape).Points;
                            int otherSegment = candidate.SegmentIndex % otherPoints.Count;
                            IxtadorPoint otherStart = otherPoints[otherSegment];
                            IxtadorPoint otherEnd = otherPoints[(otherSegment + 1) % otherPoints.Count];
                            FindOverlapIntervals(segmentStart, segmentEnd, otherStart, otherEnd, beamWidth, intervals);
                            break;
                        case IxtadorShapeType.EllipticalArc:
                            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)shape;
                            FindArcOverlapIntervals(segmentStart, segmentEnd, arc, beamWidth, intervals);
                            break;
                    }
                    if (intervals.Count > 0)
                    {
                        ShapeData data = sweepEvent.Data;
                        PolylinePosition from = default(PolylinePosition);
                        PolylinePosition to = default(PolylinePosition);
                        from.Segment = segment;
                        to.Segment = segment;
                        for (int j = 0; j < intervals.Count; j += 1)
                        {
                            Interval interval = intervals[j];
                            from.Fraction = interval.Start;
                            to.Fraction = interval.End;
                            data.PolylineIntervals.Add(new PolylineShapeInterval(shape, from, to));
                        }
                        candidate.Data.IntersectingShapes.Add(polyline);
                    }
                }
            }
        }
        /// <summary>
        /// Merges the polyline intervals into covered stretches and gaps and builds a piece for
        /// each. Covered pieces go to overlapShapes and gaps to result. A polyline with no
        /// non-empty interval is passed on whole as a clone.
        /// </summary>
        private static void SplitPolylineByIntervals(IxtadorPolyline polyline, List<PolylineShapeInterval> shapeIntervals, List<IxtadorShape> overlapShapes, List<IxtadorShape> result)
        {
            List<PolylineInterval> merged = new List<PolylineInterval>();
            List<PolylineInterval> gaps = new List<PolylineInterval>();
            MergePolylineIntervals(polyline, shapeIntervals, gaps, merged);
            List<IxtadorShape> overlapParts = CreatePolylineParts(merged, polyline);
            if (overlapParts.Count > 0)
            {
                overlapShapes.AddRange(overlapParts);
            }
            List<IxtadorShape> freeParts = CreatePolylineParts(gaps, polyline);
            if (freeParts.Count > 0)
            {
                result.AddRange(freeParts);
            }
            if (overlapParts.Count == 0)
            {
                if (freeParts.Count == 0)
                {
                    result.Add(polyline.Clone());
                }
            }
        }
        /// <summary>
        /// Computes both end points with GetPoint and lets CreatePolylinePart fill in the vertices
        /// between them.
        /// </summary>
        private static List<IxtadorShape> CreatePolylineParts(List<PolylineInterval> intervals, IxtadorPolyline polyline)
        {
            List<IxtadorShape> result = new List<IxtadorShape>();
            for (int i = 0; i < intervals.Count; i += 1)
            {
                PolylineInterval interval = intervals[i];
                IxtadorPoint start = GetPoint(interval.Start, polyline);
                PolylineInterval endInterval = intervals[i];
                IxtadorPoint end = GetPoint(endInterval.End, polyline);
                IxtadorPolyline source = polyline;
                PolylineInterval startInterval = intervals[i];
                PolylinePosition from = startInterval.Start;
                PolylineInterval toInterval = intervals[i];
                IxtadorShape part = CreatePolylinePart(source, from, toInterval.End, start, end);
                result.Add(part);
            }
            return result;
        }
        /// <summary>
        /// Builds the piece from position from to position to. It holds the interpolated start, the
        /// vertices from point fromSegment + 1 through point toSegment, and the interpolated end.
        /// When to's segment comes before from's, the piece runs to the last point and continues
        /// from point 0. Within one segment the same wrap is used only on a closed polyline whose
        /// from fraction is larger. Example: from (1, 0.5) to (3, 0.25) gives the middle of segment
        /// 1, points 2 and 3, and the point a quarter along segment 3.
        /// </summary>
        private static IxtadorShape CreatePolylinePart(IxtadorPolyline polyline, PolylinePosition from, PolylinePosition to, IxtadorPoint start, IxtadorPoint end)
        {
            IxtadorPolyline part = null;
            int fromSegment = from.Segment;
            int toSegment = to.Segment;
            List<IxtadorPoint> points = polyline.Points;
            List<IxtadorPoint> partPoints = new List<IxtadorPoint>();
            if (fromSegment == toSegment)
            {
                if (from.Fraction <= to.Fraction || !polyline.IsClosed)
                {
                    partPoints.Add(start);
                    partPoints.Add(end);
                }
                else if (polyline.IsClosed)
                {
                    partPoints.Add(start);
                    int i = fromSegment + 1;
                    while (i < polyline.Points.Count)
                    {
                        partPoints.Add(points[i].Clone());
                        i += 1;
                    }
                    for (int j = 0; j <= toSegment; j += 1)
                    {
                        partPoints.Add(points[j].Clone());
                    }
                    partPoints.Add(end);
                }
            }
            else if (toSegment > fromSegment)
            {
                partPoints.Add(start);
                for (int k = fromSegment + 1; k <= toSegment; k += 1)
                {
                    partPoints.Add(points[k].Clone());
                }
                partPoints.Add(end);
            }
            else if (fromSegment > toSegment)
            {
                partPoints.Add(start);
                int m = fromSegment + 1;
                while (m < polyline.Points.Count)
                {
                    partPoints.Add(points[m].Clone());
                    m += 1;
                }
                for (int n = 0; n <= toSegment; n += 1)
                {
                    partPoints.Add(points[n].Clone());
                }
                partPoints.Add(end);
            }
            // Three or more points give an open polyline clone with the polyline manipulator;
            // exactly two give a new line from the factory.
            if (partPoints.Count > 2)
            {
                part = (IxtadorPolyline)polyline.Clone();
                part.IsClosed = false;
                part.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Polyline);
                part.Points = partPoints;
            }
            else if (partPoints.Count == 2)
            {
                IxtadorLine line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                line.X0Y0 = partPoints[0];
                line.X1Y1 = partPoints[1];
                return line;
            }
            return part;
        }
        /// <summary>
        /// Merges positions the way MergeIntervals merges fractions, ordered by segment and then
        /// fraction. An open polyline gets gaps between stretches, one from (0, 0.0) before the
        /// first stretch and one to (lastSegment, 1.0) after the last, each only when that end is
        /// not covered. A closed one gets gaps between stretches and always one from the last
        /// stretch's end to the first's start. Example for 3 open segments: stretches
        /// (0,0.5)-(1,0.2) and (2,0)-(2,0.5) give gaps (0,0)-(0,0.5), (1,0.2)-(2,0) and
        /// (2,0.5)-(2,1).
        /// </summary>
        private static void MergePolylineIntervals(IxtadorPolyline polyline, List<PolylineShapeInterval> shapeIntervals, List<PolylineInterval> gaps, List<PolylineInterval> merged)
        {
            List<PolylineInterval> joined = new List<PolylineInterval>();
            List<IxtadorPoint> points = polyline.Points;
            // Index of the last segment: the closing one for a closed polyline, else the one
            // ending at the last point.
            int lastSegment = polyline.IsClosed ? points.Count - 1 : points.Count - 2;
            shapeIntervals.Sort();
            if (shapeIntervals.Count > 0)
            {
                PolylinePosition start = shapeIntervals[0].Start;
                PolylinePosition end = shapeIntervals[0].End;
                int i = 1;
                while (i < shapeIntervals.Count)
                {
                    // Uses the PolylinePosition operators, which compare segment first and then
                    // fraction, so touching stretches are joined.
                    if (shapeIntervals[i].Start <= end)
                    {
                        if (end < shapeIntervals[i].End)
                        {
                            end = shapeIntervals[i].End;
                        }
                    }
                    else
                    {
                        joined.Add(new PolylineInterval(start, end));
                        start = shapeIntervals[i].Start;
                        end = shapeIntervals[i].End;
                    }
                    i += 1;
                }
                joined.Add(new PolylineInterval(start, end));
                RemoveEmptyPolylineIntervals(joined);
                if (joined.Count > 0)
                {
                    if (!polyline.IsClosed)
                    {
                        PolylineInterval first = joined[0];
                        PolylineInterval firstAgain = joined[0];
                        if (!(first.Start.Segment == 0 && firstAgain.Start.Fraction == 0.0))
                        {
                            PolylinePosition polylineStart = new PolylinePosition(0, 0.0);
                            PolylineInterval firstJoined = joined[0];
                            gaps.Add(new PolylineInterval(polylineStart, firstJoined.Start));
                        }
                        merged.Add(joined[0]);
                        int j = 1;
                        while (j < joined.Count)
                        {
                            merged.Add(joined[j]);
                            PolylineInterval previous = joined[j - 1];
                            gaps.Add(new PolylineInterval(previous.End, joined[j].Start));
                            j += 1;
                        }
                        PolylineInterval last = joined[joined.Count - 1];
                        if (last.End.Segment != lastSegment || joined[joined.Count - 1].End.Fraction != 1.0)
                        {
                            PolylineInterval lastJoined = joined[joined.Count - 1];
                            gaps.Add(new PolylineInterval(lastJoined.End, new PolylinePosition(lastSegment, 1.0)));
                        }
                    }
                    else
                    {
                        merged.Add(joined[0]);
                        int k = 1;
                        while (k < joined.Count)
                        {
                            merged.Add(joined[k]);
                            PolylineInterval previous = joined[k - 1];
                            PolylinePosition previousEnd = previous.End;
                            PolylineInterval current = joined[k];
                            gaps.Add(new PolylineInterval(previousEnd, current.Start));
                            k += 1;
                        }
                        PolylineInterval last = joined[joined.Count - 1];
                        PolylinePosition lastEnd = last.End;
                        PolylineInterval first = joined[0];
                        // The seam gap runs from the last end back to the first start, and
                        // CreatePolylinePart builds it through point 0.
                        gaps.Add(new PolylineInterval(lastEnd, first.Start));
                    }
                }
            }
        }
        /// <summary>
        /// Removes intervals whose start equals their end exactly, using the PolylinePosition
        /// equality.
        /// </summary>
        private static void RemoveEmptyPolylineIntervals(List<PolylineInterval> intervals)
        {
            int i = 0;
            while (i < intervals.Count)
            {
                PolylinePosition start = intervals[i].Start;
                PolylineInterval interval = intervals[i];
                if (start == interval.End)
                {
                    intervals.RemoveAt(i);
                    i -= 1;
                }
                i += 1;
            }
        }
        /// <summary>
        /// Like CollectLineIntersections for an entering arc, with intervals given as arc angles. A
        /// polyline candidate is tested only on the segment its event stands for.
        /// </summary>
        private static void CollectArcIntersections(SweepEvent sweepEvent, List<SweepEvent> candidates, float beamWidth)
        {
            if (candidates.Count > 0)
            {
                IxtadorEllipticalArc arc = (IxtadorEllipticalArc)sweepEvent.Shape;
                List<Interval> intervals = new List<Interval>();
                int i = 0;
                while (i < candidates.Count)
                {
                    SweepEvent candidate = candidates[i];
                    IxtadorShape shape = candidate.Shape;
                    intervals.Clear();
                    switch (shape.ShapeType)
                    {
                        case IxtadorShapeType.Line:
                            IxtadorLine line = (IxtadorLine)shape;
                            FindArcLineOverlaps(arc, line, beamWidth, intervals);
                            break;
                        case IxtadorShapeType.Polyline:
                            IxtadorPolyline polyline = (IxtadorPolyline)candidate.Shape;
                            // The segment index is passed as stored on the event, without
                            // wrapping.
                            int segment = candidate.SegmentIndex;
                            FindArcPolylineOverlaps(arc, polyline, segment, beamWidth, intervals);
                            break;
                        case IxtadorShapeType.EllipticalArc:
                            IxtadorEllipticalArc otherArc = (IxtadorEllipticalArc)shape;
                            FindArcArcOverlaps(arc, otherArc, beamWidth, intervals);
                            break;
                    }
                    if (intervals.Count > 0)
                    {
                        ShapeData data = sweepEvent.Data;
                        int j = 0;
                        while (j < intervals.Count)
                        {
                            Interval interval = intervals[j];
                            data.Intervals.Add(new ShapeInterval(candidate.Shape, interval.Start, interval.End));
                            j += 1;
                        }
                        candidate.Data.IntersectingShapes.Add(arc);
                    }
                    i += 1;
                }
            }
        }
        /// <summary>
        /// Works in the arc's axis frame: the segment and the center are rotated by minus the axis
        /// angle so the ellipse is axis-aligned. The two band edges of the segment's beam are
        /// crossed with the ellipse. So are the caps: from angle + π/2 sweeping +π at the start
        /// point, and sweeping -π at the end point. All results are parametric ellipse angles
        /// appended to angles.
        /// </summary>
        private static void AddArcSegmentAngles(IxtadorEllipticalArc arc, IxtadorPoint start, IxtadorPoint end, float beamWidth, List<float> angles)
        {
            float rotation = arc.AxisAngle;
            float radiusX = arc.MajorLength;
            float radiusY = arc.MajorLength * arc.RatioMinorMajor;
            IxtadorPoint center = arc.CenterPoint;
            float halfWidth = beamWidth / 2f;
            float inverseRotation = -rotation;
            IxtadorPoint rotatedStart = start.Clone();
            IxtadorPoint rotatedEnd = end.Clone();
            rotatedStart.Rotate(inverseRotation);
            rotatedEnd.Rotate(inverseRotation);
            // The beam direction is measured in the rotated frame; the offsets below are
            // perpendicular to it and have length halfWidth.
            float angle = IxtadorPoint.Angle(rotatedStart, rotatedEnd);
            float xImpact = halfWidth * (float)Math.Cos(angle);
            float yImpact = halfWidth * (float)Math.Sin(angle);
            IxtadorPoint rotatedCenter = center.Clone();
            rotatedCenter.Rotate(inverseRotation);
            float upperX0 = rotatedStart.X - (float)yImpact;
            float upperY0 = rotatedStart.Y + (float)xImpact;
            float upperX1 = rotatedEnd.X - (float)yImpact;
            float upperY1 = rotatedEnd.Y + (float)xImpact;
            float lowerX0 = rotatedStart.X + (float)yImpact;
            float lowerY0 = rotatedStart.Y - (float)xImpact;
            float lowerX1 = rotatedEnd.X + (float)yImpact;
            float lowerY1 = rotatedEnd.Y - (float)xImpact;
            AddEllipseLineAngles(rotatedCenter, radiusX, radiusY, lowerX0, lowerY0, lowerX1, lowerY1, angles);
            AddEllipseLineAngles(rotatedCenter, radiusX, radiusY, upperX0, upperY0, upperX1, upperY1, angles);
            float halfPi = (float)(Math.PI / 2);
            AddEllipseCircleAngles(arc, halfWidth, rotatedStart, halfPi + angle, (float)Math.PI, angles);
            AddEllipseCircleAngles(arc, halfWidth, rotatedEnd, halfPi + angle, -(float)Math.PI, angles);
        }
        private static void FindArcLineOverlaps(IxtadorEllipticalArc arc, IxtadorLine line, float beamWidth, List<Interval> intervals)
        {
            List<float> angles = new List<float>();
            IxtadorPoint start = line.X0Y0;
            IxtadorPoint end = line.X1Y1;
            AddArcSegmentAngles(arc, start, end, beamWidth, angles);
            AddArcIntervals(arc, line, -1, beamWidth, angles, intervals);
        }
        /// <summary>
        /// A circular other arc is handled exactly through its ring. Any other shape is exploded
        /// into polylines with the shared tolerance, and each of them is tested on all segments.
        /// </summary>
        private static void FindArcArcOverlaps(IxtadorEllipticalArc arc, IxtadorEllipticalArc other, float beamWidth, List<Interval> intervals)
        {
            if (other.RatioMinorMajor == 1f)
            {
                FindArcCircleOverlaps(arc, other, beamWidth, intervals);
                return;
            }
            List<IxtadorShape> shapes = new List<IxtadorShape>();
            shapes.Add(other);
            ShapeExplodeResult explodeResult = ShapeExploder.ExplodeShapes(shapes, ExplodeOption.DotsAndPolylines, false, tolerance);
            for (int i = 0; i < explodeResult.Shapes.Count; i += 1)
            {
                IxtadorPolyline polyline = (IxtadorPolyline)explodeResult.Shapes[i];
                FindArcPolylineOverlaps(arc, polyline, -1, beamWidth, intervals);
            }
        }
        /// <summary>
        /// With a segment index from a sweep event only that segment is tested. With -1 every
        /// segment is tested, each with its own angle list and index, so IsNearShape later measures
        /// only that segment.
        /// </summary>
        private static void FindArcPolylineOverlaps(IxtadorEllipticalArc arc, IxtadorPolyline polyline, int segmentIndex, float beamWidth, List<Interval> intervals)
        {
            List<float> angles = new List<float>();
            List<IxtadorPoint> points = polyline.Points;
            if (segmentIndex > -1)
            {
                IxtadorPoint start = points[segmentIndex];
                IxtadorPoint end = points[(segmentIndex + 1) % points.Count];
                AddArcSegmentAngles(arc, start, end, beamWidth, angles);
                AddArcIntervals(arc, polyline, segmentIndex, beamWidth, angles, intervals);
                return;
            }
            // A closed polyline gets points.Count + 1 as bound, so the last i wraps to point 0 and
            // the closing segment is tested.
            for (int count = polyline.IsClosed ? points.Count + 1 : points.Count, i = 1; i < count; i += 1)
            {
                angles.Clear();
                IxtadorPoint segmentStart = points[i - 1];
                IxtadorPoint segmentEnd = points[i % points.Count];
                AddArcSegmentAngles(arc, segmentStart, segmentEnd, beamWidth, angles);
                AddArcIntervals(arc, polyline, i - 1, beamWidth, angles, intervals);
            }
        }
        /// <summary>
        /// The beam around a circular arc is a ring between radius ± half width, limited to the
        /// arc's angles, plus caps at its ends. Those boundaries are crossed with arc, giving its
        /// parametric angles. The inner circle is skipped when the radius does not exceed half the
        /// width. The caps use the circle's start angle sweeping -π and its end angle sweeping +π.
        /// </summary>
        private static void FindArcCircleOverlaps(IxtadorEllipticalArc arc, IxtadorEllipticalArc circle, float beamWidth, List<Interval> intervals)
        {
            List<float> angles = new List<float>();
            float rotation = arc.AxisAngle;
            float circleRotation = circle.AxisAngle;
            float startAngle = circle.StartAngle;
            float angleSpan = circle.SweepAngle;
            float endAngle = startAngle + angleSpan;
            float radius = circle.MajorLength;
            IxtadorPoint center = circle.CenterPoint;
            // The circle's end points are computed in its own frame and then rotated into arc's
            // axis frame like the center.
            IxtadorPoint startPoint = new IxtadorPoint(startAngle, circleRotation, radius, radius, center);
            IxtadorPoint endPoint = new IxtadorPoint(endAngle, circleRotation, radius, radius, center);
            float halfWidth = beamWidth / 2f;
            float inverseRotation = -rotation;
            startPoint.Rotate(inverseRotation);
            endPoint.Rotate(inverseRotation);
            IxtadorPoint rotatedCenter = center.Clone();
            rotatedCenter.Rotate(inverseRotation);
            float pi = (float)Math.PI;
            float outerRadius = radius + halfWidth;
            AddEllipseCircleAngles(arc, outerRadius, rotatedCenter, startAngle + circleRotation, angleSpan, angles);
            if (radius > halfWidth)
            {
                float innerRadius = radius - halfWidth;
                AddEllipseCircleAngles(arc, innerRadius, rotatedCenter, startAngle + circleRotation, angleSpan, angles);
            }
            AddEllipseCircleAngles(arc, halfWidth, startPoint, startAngle + circleRotation, -pi, angles);
            AddEllipseCircleAngles(arc, halfWidth, endPoint, endAngle + circleRotation, pi, angles);
            AddArcIntervals(arc, circle, -1, beamWidth, angles, intervals);
        }
        /// <summary>
        /// Intersects the segment with the axis-aligned ellipse around center. It solves the
        /// quadratic in t of ((x - cx)/radiusX)² + ((y - cy)/radiusY)² = 1, multiplied by both
        /// radii squared. For roots in [0, 1], the angle atan2(y/radiusY, x/radiusX) is appended.
        /// Example: center (0,0), radii 2 and 1 and segment (-4,0.5)-(4,0.5) give roots of about
        /// 0.717 and 0.283, at angles of about π/6 and 5π/6.
        /// </summary>
        private static void AddEllipseLineAngles(IxtadorPoint center, float radiusX, float radiusY, float x0, float y0, float x1, float y1, List<float> angles)
        {
            float dx = x1 - x0;
            float dy = y1 - y0;
            float fx = x0 - center.X;
            float fy = y0 - center.Y;
            float a = radiusY * radiusY * dx * dx + radiusX * radiusX * dy * dy;
            float b = radiusY * radiusY * 2f * dx * fx + radiusX * radiusX * 2f * dy * fy;
            float c = radiusY * radiusY * fx * fx + radiusX * radiusX * fy * fy - radiusX * radiusX * radiusY * radiusY;
            float first, second;
            if (SolveQuadratic(a, b, c, out first, out second))
            {
                if (first >= 0f)
                {
                    if (first <= 1f)
                    {
                        float cosine = (first * dx + fx) / radiusX;
                        float angle = (float)Math.Atan2((first * dy + fy) / radiusY, cosine);
                        angles.Add(angle);
                    }
                }
                if (second >= 0f)
                {
                    if (second <= 1f)
                    {
                        float cosine = (second * dx + fx) / radiusX;
                        float angle = (float)Math.Atan2((second * dy + fy) / radiusY, cosine);
                        angles.Add(angle);
                    }
                }
            }
        }
        /// <summary>
        /// Finds ellipse angles θ where (ex + radiusX cos θ, ey + radiusY sin θ) lies on the circle
        /// of radius around center. The ellipse center is rotated by minus the axis angle first.
        /// Writing |E(θ) - C|² = radius² with u = tan(θ/2) gives a quartic c4..c0 stored highest
        /// first. Each real root gives θ = 2·atan(u). If the recomputed points differ beyond
        /// equalTolerance, θ + π is tried instead. An angle is kept only when the matching circle
        /// angle lies in startAngle and angleSpan.
        /// </summary>
        private static void AddEllipseCircleAngles(IxtadorEllipticalArc arc, float radius, IxtadorPoint center, float startAngle, float angleSpan, List<float> angles)
        {
            // The smaller of the shared tolerance and 0.001.
            float equalTolerance = tolerance < 0.001f ? tolerance : 0.001f;
            IxtadorPoint ellipseCenter = arc.CenterPoint.Clone();
            ellipseCenter.Rotate(-arc.AxisAngle);
            float radiusX = arc.MajorLength;
            float radiusY = arc.RatioMinorMajor * radiusX;
            // With cosine 1 and sine 0 the rotation terms vanish, so factorX and factorY both
            // equal radius².
            float cosine = 1f;
            float sine = 0f;
            float ellipseX = ellipseCenter.X;
            float ellipseY = ellipseCenter.Y;
            float circleX = center.X;
            float circleY = center.Y;
            float radius4 = radius * radius * radius * radius;
            float dx = ellipseX - circleX;
            float dy = ellipseY - circleY;
            float factorX = radius * radius * (cosine * cosine + sine * sine);
            float factorY = radius * radius * (sine * sine + cosine * cosine);
            float cosSquare = factorX * radiusX * radiusX;
            float sinSquare = factorY * radiusY * radiusY;
            float cosLinear = 2f * dx * factorX * radiusX;
            float sinLinear = 2f * dy * factorY * radiusY;
            float constant = factorX * dx * dx + factorY * dy * dy - radius4;
            float c4 = cosSquare + constant - cosLinear;
            float c3 = 2f * sinLinear;
            float c2 = 4f * sinSquare + 2f * constant - 2f * cosSquare;
            float c1 = 2f * sinLinear;
            float c0 = cosSquare + constant + cosLinear;
            float[] coefficients = new float[5];
            coefficients[0] = c4;
            coefficients[1] = c3;
            coefficients[2] = c2;
            coefficients[3] = c1;
            coefficients[4] = c0;
            // When only c0 is non-zero the quartic has nothing to solve, so no angles are added.
            if (c4 != 0f || (c3 != 0f || (c2 != 0f || c1 != 0f)))
            {
                ComplexNumber[] roots = MathUtil.FindRoot(coefficients);
                for (int i = 0; i < roots.Length; i += 1)
                {
                    if (roots[i].ImaginaryNumber == 0.0)
                    {
                        float angle = (float)(2.0 * Math.Atan(roots[i].RealNumber));
                        float oppositeAngle = angle + (float)Math.PI;
                        angle = MathUtil.GetAngleInZeroTo2PI((float)angle);
                        oppositeAngle = MathUtil.GetAngleInZeroTo2PI((float)oppositeAngle);
                        IxtadorPoint ellipsePoint = new IxtadorPoint();
                        float circleSin;
                        float circleCos;
                        IxtadorPoint circlePoint = new IxtadorPoint();
                        bool xIsEqual;
                        bool yIsEqual;
                        circleSin = (float)(-radius * sine * (dx + radiusX * Math.Cos(angle)) + radius * cosine * (dy + radiusY * Math.Sin(angle))) / (radius * radius * (sine * sine + cosine * cosine));
                        circleCos = (float)(radius * cosine * (dx + radiusX * Math.Cos(angle)) + radius * sine * (dy + radiusY * Math.Sin(angle))) / (radius * radius * (sine * sine + cosine * cosine));
                        float circleAngle = (float)Math.Atan2(circleSin, circleCos);
                        ellipsePoint.X = (float)(ellipseX + radiusX * Math.Cos(angle));
                        ellipsePoint.Y = (float)(ellipseY + radiusY * Math.Sin(angle));
                        circlePoint.X = (float)(circleX + radius * cosine * circleCos - radius * sine * circleSin);
                        circlePoint.Y = (float)(circleY + radius * sine * circleCos + radius * cosine * circleSin);
                        xIsEqual = MathUtil.FloatEq(ellipsePoint.X, circlePoint.X, equalTolerance);
                        yIsEqual = MathUtil.FloatEq(ellipsePoint.Y, circlePoint.Y, equalTolerance);
                        if (xIsEqual & yIsEqual)
                        {
                            if (MathUtil.AngleOnOrInsideRange(circleAngle, startAngle, angleSpan, equalTolerance))
                            {
                                angles.Add(angle);
                            }
                        }
                        else
                        {
                            ellipsePoint.X = (float)(ellipseX + radiusX * Math.Cos(oppositeAngle));
                            ellipsePoint.Y = (float)(ellipseY + radiusY * Math.Sin(oppositeAngle));
                            circleSin = (float)(-radius * sine * (dx + radiusX * Math.Cos(oppositeAngle)) + radius * cosine * (dy + radiusY * Math.Sin(oppositeAngle))) / (radius * radius * (sine * sine + cosine * cosine));
                            circleCos = (float)(radius * cosine * (dx + radiusX * Math.Cos(oppositeAngle)) + radius * sine * (dy + radiusY * Math.Sin(oppositeAngle))) / (radius * radius * (sine * sine + cosine * cosine));
                            circleAngle = (float)Math.Atan2(circleSin, circleCos);
                            circlePoint.X = circleX + radius * cosine * circleCos - radius * sine * circleSin;
                            circlePoint.Y = circleY + radius * sine * circleCos + radius * cosine * circleSin;
                            xIsEqual = MathUtil.FloatEq(ellipsePoint.X, circlePoint.X, equalTolerance);
                            yIsEqual = MathUtil.FloatEq(ellipsePoint.Y, circlePoint.Y, equalTolerance);
                            if (xIsEqual & yIsEqual)
                            {
                                if (MathUtil.AngleOnOrInsideRange(circleAngle, startAngle, angleSpan, equalTolerance))
                                {
                                    angles.Add(oppositeAngle);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Normalizes each angle and shifts it by whole turns onto the sweep side of the arc's
        /// normalized start. The angles are sorted in sweep direction, descending for a negative
        /// sweep. Each strictly progressing pair of neighbours is a candidate interval for
        /// AddArcInterval. Example: start 0, sweep π and angles 0.5, 2.0, 6.0 give the pairs (0.5,
        /// 2.0) and (2.0, 6.0).
        /// </summary>
        private static void AddArcIntervals(IxtadorEllipticalArc arc, IxtadorShape other, int segmentIndex, float beamWidth, List<float> angles, List<Interval> intervals)
        {
            float startAngle = arc.StartAngle;
            float angleSpan = arc.SweepAngle;
            float normalizedStart = MathUtil.GetAngleInZeroTo2PI(startAngle);
            int i = 0;
            float angle;
            while (i < angles.Count)
            {
                angle = MathUtil.GetAngleInZeroTo2PI(angles[i]);
                angles[i] = AdjustEndAngle(normalizedStart, angleSpan, angle);
                i += 1;
            }
            angles.Sort();
            if (angleSpan < 0f)
            {
                angles.Reverse();
            }
            int j = 1;
            while (j < angles.Count)
            {
                if (angleSpan > 0f && angles[j - 1] < angles[j] || angleSpan < 0f && angles[j - 1] > angles[j])
                {
                    AddArcInterval(arc, other, segmentIndex, beamWidth, angles[j - 1], angles[j], intervals);
                }
                j += 1;
            }
        }
        /// <summary>
        /// Skips pairs closer than 0.001 and pairs with neither end on the arc. The arc point
        /// halfway between the two angles is tested with IsNearShape; if it is near, the stretch
        /// from fromAngle to toAngle is added, clipped to the arc. If not, the point half a turn
        /// further on in the sweep direction is tested. If that one is near, the stretch from
        /// toAngle round to fromAngle is added instead.
        /// </summary>
        private static void AddArcInterval(IxtadorEllipticalArc arc, IxtadorShape other, int segmentIndex, float beamWidth, float fromAngle, float toAngle, List<Interval> intervals)
        {
            if (!MathUtil.FloatEq(fromAngle, toAngle, 0.001f))
            {
                float startAngle = arc.StartAngle;
                float angleSpan = arc.SweepAngle;
                // Uses the arc's raw start angle and sweep, not the normalized start.
                bool fromInside = MathUtil.AngleOnOrInsideRange(fromAngle, startAngle, angleSpan);
                bool toInside = MathUtil.AngleOnOrInsideRange(toAngle, startAngle, angleSpan);
                if (fromInside | toInside)
                {
                    float halfWidth = beamWidth / 2f;
                    if (IsNearShape(GetPointOnArc((double)((toAngle + fromAngle) / 2f), arc), other, segmentIndex, halfWidth))
                    {
                        AddClippedInterval(fromAngle, toAngle, fromInside, toInside, startAngle, angleSpan, intervals);
                        return;
                    }
                    float oppositeAngle;
                    if (arc.SweepAngle > 0f)
                    {
                        oppositeAngle = (float)Math.PI + (toAngle + fromAngle) / 2f;
                    }
                    else
                    {
                        oppositeAngle = -(float)Math.PI + (toAngle + fromAngle) / 2f;
                    }
                    if (IsNearShape(GetPointOnArc((double)oppositeAngle, arc), other, segmentIndex, halfWidth))
                    {
                        AddClippedInterval(toAngle, fromAngle, toInside, fromInside, startAngle, angleSpan, intervals);
                    }
                }
            }
        }
        /// <summary>
        /// Dispatches the distance test by shape type; a null point or any other type gives false,
        /// and segmentIndex only matters for polylines.
        /// </summary>
        private static bool IsNearShape(IxtadorPoint point, IxtadorShape shape, int segmentIndex, float lineWidth)
        {
            bool result = false;
            if (point != null)
            {
                switch (shape.ShapeType)
                {
                    case IxtadorShapeType.Line:
                        IxtadorLine line = (IxtadorLine)shape;
                        result = IsNearLine(point, line, lineWidth);
                        break;
                    case IxtadorShapeType.Polyline:
                        IxtadorPolyline polyline = (IxtadorPolyline)shape;
                        result = IsNearPolyline(point, polyline, segmentIndex, lineWidth);
                        break;
                    case IxtadorShapeType.EllipticalArc:
                        IxtadorEllipticalArc arc = (IxtadorEllipticalArc)shape;
                        result = IsNearArc(point, arc, lineWidth);
                        break;
                }
            }
            return result;
        }
        /// <summary>
        /// Measures the span from fromAngle to toAngle in the sweep direction by adding or removing
        /// whole turns. With both ends on the arc, the pair is stored as it is. With one end off
        /// the arc, the interval is cut at the arc start or, failing that, at the arc end,
        /// whichever lies within the swept span. If neither does, nothing is added.
        /// </summary>
        private static void AddClippedInterval(float fromAngle, float toAngle, bool fromInside, bool toInside, float startAngle, float angleSpan, List<Interval> intervals)
        {
            float endAngle = startAngle + angleSpan;
            float span = toAngle - fromAngle;
            if (angleSpan > 0f)
            {
                while (span < 0f)
                {
                    span += (float)(2 * Math.PI);
                }
            }
            else
            {
                while (span > 0f)
                {
                    span -= (float)(2 * Math.PI);
                }
            }
            if (!fromInside)
            {
                if (MathUtil.AngleOnOrInsideRange(startAngle, fromAngle, span))
                {
                    intervals.Add(new Interval(startAngle, toAngle));
                    return;
                }
                if (MathUtil.AngleOnOrInsideRange(endAngle, fromAngle, span))
                {
                    intervals.Add(new Interval(toAngle, endAngle));
                    return;
                }
            }
            else if (!toInside)
            {
                if (MathUtil.AngleOnOrInsideRange(startAngle, fromAngle, span))
                {
                    intervals.Add(new Interval(startAngle, fromAngle));
                    return;
                }
                if (MathUtil.AngleOnOrInsideRange(endAngle, fromAngle, span))
                {
                    intervals.Add(new Interval(fromAngle, endAngle));
                    return;
                }
            }
            else
            {
                intervals.Add(new Interval(fromAngle, toAngle));
            }
        }
        /// <summary>
        /// Parametric point of a rotated ellipse: (radiusX cos t, radiusY sin t) is rotated by the
        /// axis angle and moved to the center. Example: center (0,0), radii 2 and 1, axis angle π/2
        /// and t = 0 give about (0, 2).
        /// </summary>
        private static IxtadorPoint GetPointOnArc(double angle, IxtadorEllipticalArc arc)
        {
            float rotation = arc.AxisAngle;
            IxtadorPoint center = arc.CenterPoint;
            float radiusX = arc.MajorLength;
            float radiusY = arc.RatioMinorMajor * radiusX;
            double x = center.X + radiusX * Math.Cos(angle) * Math.Cos(rotation) - radiusY * Math.Sin(angle) * Math.Sin(rotation);
            double y = center.Y + radiusX * Math.Cos(angle) * Math.Sin(rotation) + radiusY * Math.Sin(angle) * Math.Cos(rotation);
            return new IxtadorPoint((float)x, (float)y);
        }
        /// <summary>
        /// True when the point is strictly closer than half of lineWidth, by the line's
        /// ShortestDistanceFromPoint.
        /// </summary>
        private static bool IsNearLine(IxtadorPoint point, IxtadorLine line, float lineWidth)
        {
            bool result = false;
            if (line.ShortestDistanceFromPoint(point) < lineWidth / 2f)
            {
                result = true;
            }
            return result;
        }
        /// <summary>
        /// With a segment index, only that segment is measured, wrapped by the point count; with
        /// -1, the whole polyline is.
        /// </summary>
        private static bool IsNearPolyline(IxtadorPoint point, IxtadorPolyline polyline, int segmentIndex, float lineWidth)
        {
            bool result = false;
            List<IxtadorPoint> points = polyline.Points;
            if (segmentIndex > -1)
            {
                IxtadorPoint start = points[segmentIndex % points.Count];
                IxtadorPoint end = points[(segmentIndex + 1) % points.Count];
                if (point.DistanceToSegment(start, end) < lineWidth / 2f)
                {
                    result = true;
                }
            }
            else if (polyline.ShortestDistanceFromPoint(point) < lineWidth / 2f)
            {
                result = true;
            }
            return result;
        }
        private static bool IsNearArc(IxtadorPoint point, IxtadorEllipticalArc arc, float lineWidth)
        {
            bool result = false;
            if (arc.ShortestDistanceFromPoint(point) < lineWidth / 2f)
            {
                result = true;
            }
            return result;
        }
        /// <summary>
        /// Interpolates along the position's segment with both indices taken modulo the point
        /// count, so (last segment, 1.0) on a closed polyline gives the first point.
        /// </summary>
        private static IxtadorPoint GetPoint(PolylinePosition position, IxtadorPolyline polyline)
        {
            List<IxtadorPoint> points = polyline.Points;
            int segment = position.Segment;
            return Interpolate(position.Fraction, points[segment % points.Count], points[(segment + 1) % points.Count]);
        }
        /// <summary>
        /// Example: factor 0.25 from (0,0) to (8,4) gives (2,1). The factor is not limited to [0,
        /// 1].
        /// </summary>
        private static IxtadorPoint Interpolate(double factor, IxtadorPoint start, IxtadorPoint end)
        {
            IxtadorPoint result = new IxtadorPoint();
            result.X = (float)(factor * (end.X - start.X)) + start.X;
            result.Y = (float)(factor * (end.Y - start.Y)) + start.Y;
            return result;
        }
        /// <summary>
        /// Removes the intersection and tangent overlap between Lines, EllipticalArcs and Arcs.
        /// </summary>
        public static List<IxtadorShape> RemoveIntersection(List<IxtadorShape> originalShapeList, float beamWidth, float toleranceAccordingToDrawingSize, List<IxtadorShape> overlapShapeList, bool removePolylineCornerOverlaps)
        {
            // Set first because the self-overlap joining, arc explosion and ellipse checks read it
            // later in this call.
            tolerance = toleranceAccordingToDrawingSize;
            List<IxtadorShape> result = new List<IxtadorShape>();
            List<IxtadorShape> curveShapes = new List<IxtadorShape>();
            // Non-curve shapes go straight into result, so they come first in the returned list,
            // followed by free curve pieces in processing order.
            SplitShapes(originalShapeList, result, curveShapes);
            List<IxtadorShape> parts = new List<IxtadorShape>();
            List<SweepEvent> events;
            List<ShapeData> shapeDataList;
            int i = 0;
            while (i < curveShapes.Count)
            {
                parts.Clear();
                // Each polyline is replaced in place by its free pieces, and its overlap pieces go
                // to overlapShapeList at once. An empty piece list leaves the polyline unchanged
                // in the list.
                if (curveShapes[i].ShapeType == IxtadorShapeType.Polyline)
                {
                    SplitPolylineAtSelfOverlaps((IxtadorPolyline)curveShapes[i], beamWidth, overlapShapeList, parts, removePolylineCornerOverlaps);
                }
                if (parts.Count > 0)
                {
                    curveShapes.RemoveAt(i);
                    curveShapes.InsertRange(i, parts);
                    // Moves i past the inserted pieces so they are not split again.
                    i += parts.Count - 1;
                }
                i += 1;
            }
            events = new List<SweepEvent>();
            shapeDataList = new List<ShapeData>();
            // The sweep works on the updated list, so split polylines take part only through their
            // free pieces.
            CreateSweepEvents(curveShapes, beamWidth, events, shapeDataList);
            FindCandidates(events, beamWidth);
            RemoveOverlaps(shapeDataList, beamWidth, overlapShapeList, result);
            return result;
        }
        /// <summary>
        /// One end of the vertical extent of a line, polyline segment or arc during the sweep. It
        /// carries the widened x-range in Min and Max, the sort key Position, the shape, the
        /// polyline segment index and the ShapeData that collects results. The segment index is 0
        /// when the first constructor is used.
        /// </summary>
        private class SweepEvent : IComparable<SweepEvent>
        {
            private float position;
            private float min;
            private float max;
            private IxtadorShape shape;
            private int segmentIndex;
            private ShapeData data;
            public SweepEvent(float min, float max, float position, IxtadorShape shape, ShapeData data)
            {
                this.shape = shape;
                this.position = position;
                this.min = min;
                this.max = max;
                this.data = data;
            }
            public SweepEvent(float min, float max, float position, IxtadorShape shape, int segmentIndex, ShapeData data)
            {
                this.shape = shape;
                this.position = position;
                this.min = min;
                this.max = max;
                this.data = data;
                this.segmentIndex = segmentIndex;
            }
            public float Position
            {
                get
                {
                    return position;
                }
            }
            public float Min
            {
                get
                {
                    return min;
                }
            }
            public float Max
            {
                get
                {
                    return max;
                }
            }
            public IxtadorShape Shape
            {
                get
                {
                    return shape;
                }
            }
            public int SegmentIndex
            {
                get
                {
                    return segmentIndex;
                }
            }
            public ShapeData Data
            {
                get
                {
                    return data;
                }
            }
            /// <summary>
            /// Orders by Position, then by the shape's hash code; the two events of one shape
            /// compare equal only when they share a position.
            /// </summary>
            public int CompareTo(SweepEvent other)
            {
                int result;
                if (Position == other.Position)
                {
                    if (Shape.GetHashCode() == other.Shape.GetHashCode())
                    {
                        result = 0;
                    }
                    else if (Shape.GetHashCode() < other.Shape.GetHashCode())
                    {
                        result = -1;
                    }
                    else
                    {
                        result = 1;
                    }
                }
                else if (Position < other.Position)
                {
                    result = -1;
                }
                else
                {
                    result = 1;
                }
                return result;
            }
            /// <summary>
            /// Equal when the shapes have the same hash code and the segment indices match. So both
            /// events of one line or one polyline segment are equal, which UpdateActiveList uses
            /// through == to find an item's partner.
            /// </summary>
            public override bool Equals(object obj)
            {
                SweepEvent other = (SweepEvent)obj;
                if (Shape.GetHashCode() == other.Shape.GetHashCode())
                {
                    if (SegmentIndex == other.SegmentIndex)
                    {
                        return true;
                    }
                }
                return false;
            }
            /// <summary>
            /// Same rule as Equals.
            /// </summary>
            public static bool operator ==(SweepEvent first, SweepEvent second)
            {
                if (first.Shape.GetHashCode() == second.Shape.GetHashCode())
                {
                    if (first.SegmentIndex == second.SegmentIndex)
                    {
                        return true;
                    }
                }
                return false;
            }
            public static bool operator !=(SweepEvent first, SweepEvent second)
            {
                if (first.Shape.GetHashCode() != second.Shape.GetHashCode() || first.SegmentIndex != second.SegmentIndex)
                {
                    return true;
                }
                return false;
            }
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }
        /// <summary>
        /// Entry of the sweep's active list; the key is the event's Min, by which UpdateActiveList
        /// keeps the list ordered.
        /// </summary>
        private class ActiveEntry : IComparable<ActiveEntry>
        {
            private float key;
            private SweepEvent sweepEvent;
            public ActiveEntry(SweepEvent sweepEvent, float key)
            {
                this.key = key;
                this.sweepEvent = sweepEvent;
            }
            public float Key
            {
                get
                {
                    return key;
                }
            }
            public SweepEvent Event
            {
                get
                {
                    return sweepEvent;
                }
            }
            public int CompareTo(ActiveEntry other)
            {
                int result;
                if (Key == other.Key)
                {
                    result = 0;
                }
                else if (Key < other.Key)
                {
                    result = -1;
                }
                else
                {
                    result = 1;
                }
                return result;
            }
        }
        /// <summary>
        /// A place on a polyline, given as segment index plus fraction along that segment. Ordering
        /// is by segment, then fraction, so (1, 0.9) comes before (2, 0.0). On a closed polyline
        /// (last segment, 1.0) and (0, 0.0) name the same point but compare as different.
        /// </summary>
        private struct PolylinePosition : IComparable<PolylinePosition>
        {
            public int Segment;
            public double Fraction;
            public PolylinePosition(int segment, double fraction)
            {
                Segment = segment;
                Fraction = fraction;
            }
            public int CompareTo(PolylinePosition other)
            {
                int result;
                if (other.Segment == Segment)
                {
                    if (Fraction == other.Fraction)
                    {
                        result = 0;
                    }
                    else if (Fraction < other.Fraction)
                    {
                        result = -1;
                    }
                    else
                    {
                        result = 1;
                    }
                }
                else if (Segment < other.Segment)
                {
                    result = -1;
                }
                else
                {
                    result = 1;
                }
                return result;
            }
            /// <summary>
            /// Gives "segment:fraction" in the invariant culture, for example "2:0.5".
            /// </summary>
            public override string ToString()
            {
                return Segment.ToString(CultureInfo.InvariantCulture) + ":" + Fraction.ToString(CultureInfo.InvariantCulture);
            }
            /// <summary>
            /// Fractions are compared exactly.
            /// </summary>
            public static bool operator ==(PolylinePosition first, PolylinePosition second)
            {
                if (first.Segment == second.Segment)
                {
                    return first.Fraction == second.Fraction;
                }
                return false;
            }
            public static bool operator !=(PolylinePosition first, PolylinePosition second)
            {
                if (first.Segment == second.Segment)
                {
                    return first.Fraction != second.Fraction;
                }
                return true;
            }
            public static bool operator <(PolylinePosition first, PolylinePosition second)
            {
                bool result = false;
                if (first.Segment < second.Segment)
                {
                    result = true;
                }
                else if (first.Segment == second.Segment && first.Fraction < second.Fraction)
                {
                    result = true;
                }
                return result;
            }
            public static bool operator >(PolylinePosition first, PolylinePosition second)
            {
                bool result = false;
                if (first.Segment > second.Segment)
                {
                    result = true;
                }
                else if (first.Segment == second.Segment && first.Fraction > second.Fraction)
                {
                    result = true;
                }
                return result;
            }
            public static bool operator <=(PolylinePosition first, PolylinePosition second)
            {
                bool result = false;
                if (first.Segment < second.Segment)
                {
                    result = true;
                }
                else if (first.Segment == second.Segment && first.Fraction <= second.Fraction)
                {
                    result = true;
                }
                return result;
            }
            public static bool operator >=(PolylinePosition first, PolylinePosition second)
            {
                bool result = false;
                if (first.Segment > second.Segment)
                {
                    result = true;
                }
                else if (first.Segment == second.Segment && first.Fraction >= second.Fraction)
                {
                    result = true;
                }
                return result;
            }
            public override bool Equals(object obj)
            {
                return this == (PolylinePosition)obj;
            }
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }
        /// <summary>
        /// Stretch of a polyline between two positions, ordered by start and then end. On a closed
        /// polyline End may come before Start, in which case the stretch crosses the seam at point
        /// 0.
        /// </summary>
        private struct PolylineInterval : IComparable<PolylineInterval>
        {
            public PolylinePosition Start;
            public PolylinePosition End;
            public PolylineInterval(PolylinePosition start, PolylinePosition end)
            {
                this.Start = start;
                this.End = end;
            }
            public int CompareTo(PolylineInterval other)
            {
                int result;
                if (other.Start == this.Start)
                {
                    if (End == other.End)
                    {
                        result = 0;
                    }
                    else if (End < other.End)
                    {
                        result = -1;
                    }
                    else
                    {
                        result = 1;
                    }
                }
                else if (this.Start < other.Start)
                {
                    result = -1;
                }
                else
                {
                    result = 1;
                }
                return result;
            }
            public override string ToString()
            {
                return Start.ToString() + ":" + End.ToString();
            }
        }
        /// <summary>
        /// Pair of line fractions or arc angles, ordered by start and then end; for an arc with
        /// negative sweep, Start may lie above End.
        /// </summary>
        private struct Interval : IComparable<Interval>
        {
            public float Start;
            public float End;
            public Interval(float start, float end)
            {
                this.Start = start;
                this.End = end;
            }
            public int CompareTo(Interval other)
            {
                int result;
                if (other.Start == this.Start)
                {
                    if (End == other.End)
                    {
                        result = 0;
                    }
                    else if (End < other.End)
                    {
                        result = -1;
                    }
                    else
                    {
                        result = 1;
                    }
                }
                else if (this.Start < other.Start)
                {
                    result = -1;
                }
                else
                {
                    result = 1;
                }
                return result;
            }
            public override string ToString()
            {
                return Start.ToString(CultureInfo.InvariantCulture) + ":" + End.ToString(CultureInfo.InvariantCulture);
            }
        }
        /// <summary>
        /// An interval of a line or arc that lies inside the beam of Shape. IsDrawn is false for
        /// intervals found in the sweep and true for those rebuilt against pieces already in the
        /// result.
        /// </summary>
        private class ShapeInterval : IComparable<ShapeInterval>
        {
            private IxtadorShape shape;
            private bool isDrawn;
            private float start;
            private float end;
            public ShapeInterval(IxtadorShape shape, float start, float end)
            {
                this.shape = shape;
                this.start = start;
                this.end = end;
            }
            public float Start
            {
                get
                {
                    return start;
                }
            }
            public float End
            {
                get
                {
                    return end;
                }
            }
            public bool IsDrawn
            {
                get
                {
                    return isDrawn;
                }
                set
                {
                    isDrawn = value;
                }
            }
            public IxtadorShape Shape
            {
                get
                {
                    return shape;
                }
            }
            /// <summary>
            /// Ordering by start and then end lets the merge methods sort the interval lists in
            /// place.
            /// </summary>
            public int CompareTo(ShapeInterval other)
            {
                int result;
                if (other.start == start)
                {
                    if (end == other.end)
                    {
                        result = 0;
                    }
                    else if (end < other.end)
                    {
                        result = -1;
                    }
                    else
                    {
                        result = 1;
                    }
                }
                else if (start < other.start)
                {
                    result = -1;
                }
                else
                {
                    result = 1;
                }
                return result;
            }
            public override string ToString()
            {
                return start.ToString(CultureInfo.InvariantCulture) + ":" + end.ToString(CultureInfo.InvariantCulture);
            }
        }
        /// <summary>
        /// Polyline counterpart of ShapeInterval, with positions instead of fractions or angles.
        /// </summary>
        private class PolylineShapeInterval : IComparable<PolylineShapeInterval>
        {
            private IxtadorShape shape;
            private bool isDrawn;
            private PolylinePosition start;
            private PolylinePosition end;
            public PolylineShapeInterval(IxtadorShape shape, PolylinePosition start, PolylinePosition end)
            {
                this.start = start;
                this.end = end;
                this.shape = shape;
            }
            public PolylinePosition Start
            {
                get
                {
                    return start;
                }
            }
            public PolylinePosition End
            {
                get
                {
                    return end;
                }
            }
            /// <summary>True hvis den modifiserende shapen er blitt tegnet inn</summary>
            public bool IsDrawn
            {
                set
                {
                    isDrawn = value;
                }
                get
                {
                    return isDrawn;
                }
            }
            public IxtadorShape Shape
            {
                get
                {
                    return shape;
                }
            }
            public int CompareTo(PolylineShapeInterval other)
            {
                int result;
                if (other.start == start)
                {
                    if (end == other.end)
                    {
                        result = 0;
                    }
                    else if (end < other.end)
                    {
                        result = -1;
                    }
                    else
                    {
                        result = 1;
                    }
                }
                else if (start < other.start)
                {
                    result = -1;
                }
                else
                {
                    result = 1;
                }
                return result;
            }
            public override string ToString()
            {
                return start.ToString() + ":" + end.ToString();
            }
        }
        /// <summary>Inneholder informasjon om skjæringer mellom en shape og andre shapes.</summary>
        private class ShapeData
        {
            private IxtadorShape shape;
            /// <summary>
            /// Fractions for lines and angles for arcs, each tied to the shape that caused it.
            /// </summary>
            private List<ShapeInterval> intervals;
            /// <summary>
            /// Filled only when the owning shape is a polyline.
            /// </summary>
            private List<PolylineShapeInterval> polylineIntervals;
            /// <summary>
            /// Shapes that stored intervals against this one during the sweep; when this shape is
            /// cut, those still waiting are recalculated against its free pieces.
            /// </summary>
            private List<IxtadorShape> intersectingShapes;
            public ShapeData(IxtadorShape shape)
            {
                this.shape = shape;
                intervals = new List<ShapeInterval>();
                polylineIntervals = new List<PolylineShapeInterval>();
                intersectingShapes = new List<IxtadorShape>();
            }
            public IxtadorShape Shape
            {
                get
                {
                    return shape;
                }
            }
            public List<ShapeInterval> Intervals
            {
                get
                {
                    return intervals;
                }
            }
            public List<PolylineShapeInterval> PolylineIntervals
            {
                get
                {
                    return polylineIntervals;
                }
            }
            public List<IxtadorShape> IntersectingShapes
            {
                get
                {
                    return intersectingShapes;
                }
            }
        }
    }
}
