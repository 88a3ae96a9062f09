/*
 * Joins two open shapes (a line, a polyline or an elliptical arc) into one polyline or path by
 * extending or trimming them to meet, for a given pairing of start and end points
 * (GapClosingTypeOfLineArc). Line–polyline joins pass the joined end of the line and the end
 * segment of the polyline to LinePolylineLineExtendOrTrim. Polyline–polyline joins reuse that by
 * treating the first polyline's end segment as a line and then putting its other vertices back in
 * front. Joins with an elliptical arc intersect the line or end segment with the arc's ellipse and
 * try each intersection angle. A candidate counts only if its point lies within closingTolerance
 * of both joined ends and EllipticalArcModificationCanBeAccepted approves the new arc; among
 * those, the one with the smallest ChangedLengthOfShapes value wins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixtador.Framework.Shapes;
using System.Windows.Media.Media3D;
using Ixtador.Framework.Util;
using Ixtador.Framework.Factory;

namespace ScanMaster.Data.Util
{
    /// <summary>
    /// A class with static methodes to join Lines or Polylines or Arcs with conflict handling.
    /// </summary>
    public sealed partial class JoiningAlgorithm
    {
        /// <summary>
        /// Returns the point on the arc's full ellipse at parameter theta, in radians since it goes
        /// to Math.Cos and Math.Sin. The point need not lie inside the arc's own sweep. For
        /// example, with AxisAngle 0 and theta 0, the result is the center moved by MajorLength
        /// along X.
        /// </summary>
        private static IxtadorPoint GetPointOfEllipticalArc(IxtadorEllipticalArc ellipticalArc, float theta)
        {
            IxtadorPoint point = new IxtadorPoint();
            float majorLength = ellipticalArc.MajorLength;
            // The minor semi-axis is the major one scaled by RatioMinorMajor, e.g. MajorLength 10
            // and ratio 0.5 give 5.
            float minorLength = ellipticalArc.RatioMinorMajor * majorLength;

            // Takes the unrotated ellipse offset (major·cos θ, minor·sin θ), rotates it by
            // AxisAngle and adds the center. X and Y are built from the same rotation, so both
            // lines must change together.
            point.X = (float)(ellipticalArc.CenterPoint.X + majorLength * Math.Cos(theta) * Math.Cos(ellipticalArc.AxisAngle) - minorLength * Math.Sin(theta) * Math.Sin(ellipticalArc.AxisAngle));
            point.Y = (float)(ellipticalArc.CenterPoint.Y + majorLength * Math.Cos(theta) * Math.Sin(ellipticalArc.AxisAngle) + minorLength * Math.Sin(theta) * Math.Cos(ellipticalArc.AxisAngle));
            // The ellipse is treated as planar at the center's height, so every returned point has
            // the center's Z.
            point.Z = ellipticalArc.CenterPoint.Z;

            return point;
        }
        /// <summary>
        /// Builds one polyline that starts at the line's far end and continues into the polyline
        /// from the joined end. The polyline must have at least two vertices, because its end
        /// segment is indexed directly. If closingType matches none of the four branches,
        /// updatedPolyline stays null when it reaches UpdateResultShapeAndJoiningInfo.
        /// </summary>
        private static IxtadorPolyline FindPolylineShapeOfLinePolylineExtendTrimOption(IxtadorLine line, IxtadorPolyline polyline, float closingTolerance,
                                                                                   JoinConflictDataInfo conflictDataInfo, GapClosingTypeOfLineArc closingType)
        {
            IxtadorPolyline updatedPolyline = null;

            // In every branch the seeded vertex is the line end that is not being joined. The
            // first point passed is the joined line end, followed by the joint vertex of the
            // polyline and its neighbour.
            if (closingType == GapClosingTypeOfLineArc.StartStart)
            {
                // Connect line and polyline.
                updatedPolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                // Seeds the result with the line's end point, because its start point is the one
                // moved onto the polyline.
                updatedPolyline.Vertices.Add(line.EndPoint.Clone());
                // Works on a clone, so any changes made while joining are not written into the
                // polyline passed in.
                List<IxtadorPoint> vertices = PointUtil.CreateClone(polyline.Vertices);
                // updatedPolyline is passed by ref, so the callee can append to it or replace it.
                // The seeded vertex must already be in place when it runs.
                LinePolylineLineExtendOrTrim(line.StartPoint, line.EndPoint, polyline.Vertices[0],
                                             polyline.Vertices[1], vertices, closingTolerance, conflictDataInfo, ref updatedPolyline);
            }
            else if (closingType == GapClosingTypeOfLineArc.StartEnd)
            {
                // Connect line and polyline.
                updatedPolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                updatedPolyline.Vertices.Add(line.EndPoint.Clone());
                List<IxtadorPoint> vertices = PointUtil.CreateClone(polyline.Vertices);
                // The vertex list is reversed so that it begins at the polyline's end point, the
                // joint. That lets the callee handle this case the same way as a start joint.
                vertices.Reverse();
                LinePolylineLineExtendOrTrim(line.StartPoint, line.EndPoint, polyline.Vertices[polyline.Vertices.Count - 1],
                                             polyline.Vertices[polyline.Vertices.Count - 2], vertices, closingTolerance, conflictDataInfo, ref updatedPolyline);
            }
            else if (closingType == GapClosingTypeOfLineArc.EndStart)
            {
                // Connect polyline and line.
                updatedPolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                // For joins at the line's end, the start point is the far vertex that is kept.
                updatedPolyline.Vertices.Add(line.StartPoint.Clone());
                List<IxtadorPoint> vertices = PointUtil.CreateClone(polyline.Vertices);
                LinePolylineLineExtendOrTrim(line.EndPoint, line.StartPoint, polyline.Vertices[0], polyline.Vertices[1],
                                             vertices, closingTolerance, conflictDataInfo, ref updatedPolyline);
            }
            else if (closingType == GapClosingTypeOfLineArc.EndEnd)
            {
                // Connect polyline and line.
                updatedPolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                updatedPolyline.Vertices.Add(line.StartPoint.Clone());
                List<IxtadorPoint> vertices = PointUtil.CreateClone(polyline.Vertices);
                vertices.Reverse();
                LinePolylineLineExtendOrTrim(line.EndPoint, line.StartPoint, polyline.Vertices[polyline.Vertices.Count - 1],
                                             polyline.Vertices[polyline.Vertices.Count - 2], vertices, closingTolerance,
                                             conflictDataInfo, ref updatedPolyline);
            }

            // Runs for every branch with the finished polyline, so a caller always gets a result
            // that has been through this update.
            UpdateResultShapeAndJoiningInfo(updatedPolyline, closingType, conflictDataInfo);
            return updatedPolyline;
        }
        /// <summary>
        /// Handles polyline–polyline joins by cutting polyline1's joined end segment out as a line.
        /// That line and polyline2 are joined through
        /// FindPolylineShapeOfLinePolylineExtendTrimOption, and polyline1's other vertices are then
        /// put back in front. Returns null when either polyline has fewer than two vertices, when
        /// closingType matches no branch, or when the line join returns null.
        /// </summary>
        private static IxtadorPolyline FindPolylineShapeOfPolylinePolylineExtendTrimOption(IxtadorPolyline polyline1, IxtadorPolyline polyline2,
                                                             float closingTolerance, JoinConflictDataInfo conflictDataInfo, GapClosingTypeOfLineArc closingType)
        {
            // One scratch line is reused as polyline1's end segment; only its points are copied in
            // by each branch.
            IxtadorLine line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            IxtadorPolyline updatedPolyline = null;
            // A cloned vertex list, so RemoveRange and Reverse below do not alter polyline1.
            List<IxtadorPoint> vertices = PointUtil.CreateClone(polyline1.Vertices);

            // Both shapes need a segment at the joined end; with one vertex or none the method
            // returns null.
            if ((vertices.Count > 1) && (polyline2.Vertices.Count > 1))
            {
                if (closingType == GapClosingTypeOfLineArc.StartStart)
                {
                    // Line-Polyline.
                    line.StartPoint.Copy(vertices[0]);
                    // For start joints the segment is vertex 0 to vertex 1. The line-polyline
                    // result therefore begins at vertex 1, the line's end point.
                    line.EndPoint.Copy(vertices[1]);
                    // The same closingType is passed on, because the scratch line's start or end
                    // plays the role of polyline1's start or end.
                    updatedPolyline = FindPolylineShapeOfLinePolylineExtendTrimOption(line, polyline2, closingTolerance,
                                                                                      conflictDataInfo, GapClosingTypeOfLineArc.StartStart);

                    if ((updatedPolyline != null) && (vertices.Count > 1))
                    {
                        // Drops vertex 0 and vertex 1: vertex 1 is already the first vertex of the
                        // result, and vertex 0 has been replaced by the joint.
                        vertices.RemoveRange(0, 2);
                        // Reversed so that polyline1 leads into the joint. For example, with A B C
                        // D joined at the start, C D becomes D C, and the result reads D C B
                        // followed by polyline2.
                        vertices.Reverse();
                        // Inserted at index 0, ahead of the seeded vertex 1 that the line join
                        // placed first.
                        updatedPolyline.Vertices.InsertRange(0, vertices);
                    }
                }
                else if (closingType == GapClosingTypeOfLineArc.StartEnd)
                {
                    // Line-Polyline.
                    line.StartPoint.Copy(vertices[0]);
                    line.EndPoint.Copy(vertices[1]);
                    updatedPolyline = FindPolylineShapeOfLinePolylineExtendTrimOption(line, polyline2, closingTolerance,
                                                                                      conflictDataInfo, GapClosingTypeOfLineArc.StartEnd);

                    if ((updatedPolyline != null) && (vertices.Count > 1))
                    {
                        vertices.RemoveRange(0, 2);
                        vertices.Reverse();
                        updatedPolyline.Vertices.InsertRange(0, vertices);
                    }
                }
                else if (closingType == GapClosingTypeOfLineArc.EndStart)
                {
                    // Polyline-Line.
                    line.StartPoint.Copy(vertices[vertices.Count - 2]);
                    // For end joints the segment is the last two vertices. The result then begins
                    // at the second-to-last vertex, the line's start point.
                    line.EndPoint.Copy(vertices[vertices.Count - 1]);                    
                    updatedPolyline = FindPolylineShapeOfLinePolylineExtendTrimOption(line, polyline2, closingTolerance,
                                                                                      conflictDataInfo, GapClosingTypeOfLineArc.EndStart);

                    if ((updatedPolyline != null) && (vertices.Count > 1))
                    {
                        // Drops the last two vertices, since the second-to-last is already in the
                        // result and the last is replaced by the joint. For example, A B C D
                        // leaves A B, giving A B C followed by polyline2, with no reversal needed.
                        vertices.RemoveRange(vertices.Count - 2, 2);
                        updatedPolyline.Vertices.InsertRange(0, vertices);
                    }
                }
                else if (closingType == GapClosingTypeOfLineArc.EndEnd)
                {
                    // Polyline-Line.
                    line.StartPoint.Copy(vertices[vertices.Count - 2]);
                    line.EndPoint.Copy(vertices[vertices.Count - 1]);
                    updatedPolyline = FindPolylineShapeOfLinePolylineExtendTrimOption(line, polyline2, closingTolerance,
                                                                                      conflictDataInfo, GapClosingTypeOfLineArc.EndEnd);

                    if ((updatedPolyline != null) && (vertices.Count > 1))
                    {
                        vertices.RemoveRange(vertices.Count - 2, 2);
                        updatedPolyline.Vertices.InsertRange(0, vertices);
                    }
                }
            }

            return updatedPolyline;
        }
        /// <summary>
        /// Joins a line with an elliptical arc by moving the line's joined end onto an intersection
        /// of the line with the arc's ellipse. It returns a path made of a two-point polyline
        /// subpath and an adjusted arc subpath, or null when no intersection passes the tests.
        /// </summary>
        private static IxtadorPath FindPathShapeOfLineEllipticalArcExtendTrimOption(IxtadorLine line, IxtadorEllipticalArc ellipticalArc,
                                                                                float closingTolerance, GapClosingTypeOfLineArc closingType)
        {
            // Filled by EllipticalArcLineIntersection with ellipse parameters (angles), not
            // points. GetPointOfEllipticalArc turns each one into a point.
            List<float> intersectionPoints = new List<float>();

            EllipticalArcLineIntersection(ellipticalArc, line, intersectionPoints);

            IxtadorPath minimumPath = null;
            IxtadorPath updatedPath = null;
            // Starts at float.MaxValue, so the first accepted candidate always becomes the current
            // minimum.
            float shapeLengthMininum = float.MaxValue;

            float distanceBetweenConnectedShapes;
            IxtadorPoint arcEndPoint;
            IxtadorEllipticalArc updatedEllipticalArc;
            List<IxtadorPoint> lineVertices = new List<IxtadorPoint>();
            // Each intersection angle is a separate candidate. The loop keeps the accepted one
            // with the smallest total length; on a tie the earlier one stays because the test is
            // strict.
            for (int i = 0; i < intersectionPoints.Count; i++)
            {
                float theta = intersectionPoints[i];
                IxtadorPoint pointOfArc = GetPointOfEllipticalArc(ellipticalArc, theta);

                // The scratch list is reused, and clearing it does not empty earlier polylines.
                // Their AddRange copied the point references into their own vertex lists.
                lineVertices.Clear();

                if (closingType == GapClosingTypeOfLineArc.StartStart)
                {
                    // Trim/extend line to one of its intersection points with elliptical arc so that line and elliptical arc can be connected
                    // on their start points.
                    arcEndPoint = GetPointOfEllipticalArc(ellipticalArc, ellipticalArc.StartAngle);
                    // Despite its name, arcEndPoint here holds the arc's start point, since a
                    // Start closing type joins the arc at StartAngle.
                    distanceBetweenConnectedShapes = pointOfArc.DistanceTo(arcEndPoint);

                    // Both distances must be strictly below the tolerance, so a tolerance of 0
                    // rejects every candidate. For example, with tolerance 0.5, a point 0.2 from
                    // the line's start and 0.3 from the arc's start is accepted.
                    if ((pointOfArc.DistanceTo(line.StartPoint) < closingTolerance) && (distanceBetweenConnectedShapes < closingTolerance))
                    {
                        updatedPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        // The line's end point is the far end kept. The new segment runs from it
                        // to the intersection point, which replaces the line's start.
                        lineVertices.Add(line.EndPoint.Clone());
                        lineVertices.Add(pointOfArc.Clone());
                        // The path starts at the kept line end, so it runs line first, then arc.
                        updatedPath.StartPointOfPath = lineVertices[0].Clone();

                        // Add polyline part of the path.
                        IxtadorPolyline polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);                        
                        // The polyline subpath is added before the arc subpath, and this order
                        // follows the path's direction from StartPointOfPath.
                        polyline.Vertices.AddRange(lineVertices);
                        PolylineSubpath polylineSubpath = new PolylineSubpath(polyline);
                        updatedPath.SubpathList.Add(polylineSubpath);

                        // Add elliptical arc part of the path.
                        updatedEllipticalArc = GetUpdatedArc(ellipticalArc, theta, true);                        
                        // GetUpdatedArc gets true in the Start closing types, where the arc joins
                        // at its start, and false in the End closing types.
                        EllipticalArcSubpath ellipticalArcSubpath = new EllipticalArcSubpath(updatedEllipticalArc);
                        updatedPath.SubpathList.Add(ellipticalArcSubpath);

                        // The length is computed from the original pair and the modified pair. It
                        // is only used when the arc modification is accepted.
                        float lengthOfAllShapes = ChangedLengthOfShapes(line, ellipticalArc, polyline, updatedEllipticalArc);
                        // A candidate inside the tolerances can still be dropped here, if the
                        // reshaped arc is not acceptable.
                        if (EllipticalArcModificationCanBeAccepted(ellipticalArc, updatedEllipticalArc))
                        {
                            if (lengthOfAllShapes < shapeLengthMininum)
                            {
                                // Keep the shortest shape.
                                shapeLengthMininum = lengthOfAllShapes;
                                // A clone is stored, so minimumPath stays as chosen while later
                                // candidates build new paths.
                                minimumPath = (IxtadorPath)updatedPath.Clone();
                            }
                        }
                    }
                }
                else if (closingType == GapClosingTypeOfLineArc.EndStart)
                {
                    // Trim/extend line to one of its intersection points with elliptical arc so that line and elliptical arc can be connected
                    // on the line's end point and the arc's start point.
                    arcEndPoint = GetPointOfEllipticalArc(ellipticalArc, ellipticalArc.StartAngle);
                    distanceBetweenConnectedShapes = pointOfArc.DistanceTo(arcEndPoint);

                    // Same test as the start-start case, but measured from the line's end point,
                    // which is the end that moves in this closing type.
                    if ((pointOfArc.DistanceTo(line.EndPoint) < closingTolerance) && (distanceBetweenConnectedShapes < closingTolerance))
                    {
                        updatedPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        lineVertices.Add(line.StartPoint.Clone());
                        lineVertices.Add(pointOfArc.Clone());
                        updatedPath.StartPointOfPath = lineVertices[0].Clone();

                        // Add polyline part of the path.
                        IxtadorPolyline polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                        polyline.Vertices.AddRange(lineVertices);
                        PolylineSubpath polylineSubpath = new PolylineSubpath(polyline);
                        updatedPath.SubpathList.Add(polylineSubpath);

                        // Add elliptical arc part of the path.
                        updatedEllipticalArc = GetUpdatedArc(ellipticalArc, theta, true);
                        // Uses true again, since the arc is still joined at its start angle.
                        EllipticalArcSubpath ellipticalArcSubpath = new EllipticalArcSubpath(updatedEllipticalArc);
                        updatedPath.SubpathList.Add(ellipticalArcSubpath);

                        float lengthOfAllShapes = ChangedLengthOfShapes(line, ellipticalArc, polyline, updatedEllipticalArc);
                        if (EllipticalArcModificationCanBeAccepted(ellipticalArc, updatedEllipticalArc))
                        {
                            if (lengthOfAllShapes < shapeLengthMininum)
                            {
                                // Keep the shortest shape.
                                shapeLengthMininum = lengthOfAllShapes;
                                minimumPath = (IxtadorPath)updatedPath.Clone();
                            }
                        }
                    }
                }
                else if (closingType == GapClosingTypeOfLineArc.StartEnd)
                {
                    // Trim/extend line to one of its intersection points with elliptical arc so that line and elliptical arc can be connected
                    // on the line's start point and the arc's end point.
                    arcEndPoint = GetPointOfEllipticalArc(ellipticalArc, ellipticalArc.StartAngle + ellipticalArc.SweepAngle);
                    // End closing types compare against the arc's end, at StartAngle + SweepAngle.
                    distanceBetweenConnectedShapes = pointOfArc.DistanceTo(arcEndPoint);

                    // The line's start moves here, so its end point stays as the path start.
                    if ((pointOfArc.DistanceTo(line.StartPoint) < closingTolerance) && (distanceBetweenConnectedShapes < closingTolerance))
                    {
                        updatedPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        lineVertices.Add(line.EndPoint.Clone());
                        lineVertices.Add(pointOfArc.Clone());
                        updatedPath.StartPointOfPath = lineVertices[0].Clone();

                        // Add polyline part of the path.
                        IxtadorPolyline polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                        polyline.Vertices.AddRange(lineVertices);
                        PolylineSubpath polylineSubpath = new PolylineSubpath(polyline);
                        updatedPath.SubpathList.Add(polylineSubpath);

                        // Add elliptical arc part of the path.
                        updatedEllipticalArc = GetUpdatedArc(ellipticalArc, theta, false);
                        // The arc is joined at its end here, matching the false passed to
                        // GetUpdatedArc.
                        EllipticalArcSubpath ellipticalArcSubpath = new EllipticalArcSubpath(updatedEllipticalArc);
                        updatedPath.SubpathList.Add(ellipticalArcSubpath);

                        float lengthOfAllShapes = ChangedLengthOfShapes(line, ellipticalArc, polyline, updatedEllipticalArc);
                        if (EllipticalArcModificationCanBeAccepted(ellipticalArc, updatedEllipticalArc))
                        {
                            if (lengthOfAllShapes < shapeLengthMininum)
                            {
                                // Keep the shortest shape.
                                shapeLengthMininum = lengthOfAllShapes;
                                minimumPath = (IxtadorPath)updatedPath.Clone();
                            }
                        }
                    }
                }
                else if (closingType == GapClosingTypeOfLineArc.EndEnd)
                {
                    // Trim/extend line to one of its intersection points with elliptical arc so that line and elliptical arc can be connected
                    // on their end points.
                    arcEndPoint = GetPointOfEllipticalArc(ellipticalArc, ellipticalArc.StartAngle + ellipticalArc.SweepAngle);
                    distanceBetweenConnectedShapes = pointOfArc.DistanceTo(arcEndPoint);

                    if ((pointOfArc.DistanceTo(line.EndPoint) < closingTolerance) && (distanceBetweenConnectedShapes < closingTolerance))
                    {
                        updatedPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                        lineVertices.Add(line.StartPoint.Clone());
                        lineVertices.Add(pointOfArc.Clone());
                        updatedPath.StartPointOfPath = lineVertices[0].Clone();

                        // Add polyline part of the path.
                        IxtadorPolyline polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                        polyline.Vertices.AddRange(lineVertices);
                        PolylineSubpath polylineSubpath = new PolylineSubpath(polyline);
                        updatedPath.SubpathList.Add(polylineSubpath);

                        // Add elliptical arc part of the path.
                        updatedEllipticalArc = GetUpdatedArc(ellipticalArc, theta, false);
                        EllipticalArcSubpath ellipticalArcSubpath = new EllipticalArcSubpath(updatedEllipticalArc);
                        updatedPath.SubpathList.Add(ellipticalArcSubpath);

                        float lengthOfAllShapes = ChangedLengthOfShapes(line, ellipticalArc, polyline, updatedEllipticalArc);
                        if (EllipticalArcModificationCanBeAccepted(ellipticalArc, updatedEllipticalArc))
                        {
                            if (lengthOfAllShapes < shapeLengthMininum)
                            {
                                // Keep the shortest shape.
                                shapeLengthMininum = lengthOfAllShapes;
                                minimumPath = (IxtadorPath)updatedPath.Clone();
                            }
                        }
                    }
                }
            }

            // Null when the line does not meet the ellipse, or when no intersection met both
            // tolerances and the acceptance test.
            return minimumPath;
        }
        /// <summary>
        /// Like the line–arc join, but the intersection uses the polyline's end segment at the
        /// joined end. The polyline subpath keeps all other vertices, with the joined end vertex
        /// replaced by the intersection point. Returns null for polylines with fewer than two
        /// vertices or when no candidate is accepted.
        /// </summary>
        private static IxtadorPath FindPathShapeOfPolylineEllipticalArcExtendTrimOption(IxtadorPolyline polyline, IxtadorEllipticalArc ellipticalArc,
                                                                                    float closingTolerance, GapClosingTypeOfLineArc closingType)
        {
            // This is the polyline's own list; it is only read here, and every edit is made on a
            // clone.
            List<IxtadorPoint> vertices = polyline.Vertices;
            IxtadorPath minimumPath = null;
            IxtadorPath updatedPath = null;

            // A polyline needs at least two vertices to give an end segment to intersect with the
            // arc.
            if (vertices.Count > 1)
            {
                List<float> intersectionPoints = new List<float>();
                // The end segment is copied into a new line, so the intersection only tests that
                // segment's line, not the whole polyline.
                IxtadorLine line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                if ((closingType == GapClosingTypeOfLineArc.StartStart) || (closingType == GapClosingTypeOfLineArc.StartEnd))
                {
                    // Start closing types use the first segment, vertex 0 to vertex 1, so
                    // line.StartPoint is the polyline's start vertex.
                    line.StartPoint.Copy(vertices[0]);
                    line.EndPoint.Copy(vertices[1]);
                }
                else if ((closingType == GapClosingTypeOfLineArc.EndEnd) || (closingType == GapClosingTypeOfLineArc.EndStart))
                {
                    // End closing types use the last segment, so line.EndPoint is the polyline's
                    // last vertex.
                    line.StartPoint.Copy(vertices[vertices.Count - 2]);
                    line.EndPoint.Copy(vertices[vertices.Count - 1]);
                }
                // The intersection angles are computed once, before the loop, from the chosen end
                // segment.
                EllipticalArcLineIntersection(ellipticalArc, line, intersectionPoints);
                float distanceBetweenConnectedShapes;
                IxtadorPoint lineEndPoint;
                IxtadorEllipticalArc updatedEllipticalArc;
                List<IxtadorPoint> lineVertices = new List<IxtadorPoint>();
                // Starts at float.MaxValue, so the first accepted candidate is always kept.
                float shapeLengthMininum = float.MaxValue;

                for (int i = 0; i < intersectionPoints.Count; i++)
                {
                    float theta = intersectionPoints[i];
                    IxtadorPoint pointOfArc = GetPointOfEllipticalArc(ellipticalArc, theta);
                    lineVertices.Clear();
                    // A fresh copy for each candidate, because the branches below remove vertices
                    // from the list and reorder it.
                    lineVertices = PointUtil.CreateClone(vertices);

                    if (closingType == GapClosingTypeOfLineArc.StartStart)
                    {
                        // Trim/extend line to one of its intersection points with elliptical arc so that polyline and elliptical arc can be connected
                        // on their start points.
                        lineEndPoint = GetPointOfEllipticalArc(ellipticalArc, ellipticalArc.StartAngle);
                        // lineEndPoint holds the arc's start point here, which is the arc end
                        // joined in this closing type.
                        distanceBetweenConnectedShapes = pointOfArc.DistanceTo(lineEndPoint);

                        // The joint is tested against the polyline's start vertex and the arc's
                        // start; both distances must be strictly under the tolerance.
                        if ((pointOfArc.DistanceTo(line.StartPoint) < closingTolerance) && (distanceBetweenConnectedShapes < closingTolerance))
                        {
                            updatedPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                            // Removes the start vertex; the intersection point takes its place at
                            // the joint.
                            lineVertices.RemoveAt(0);
                            // Reversed so the polyline ends at the joint next to the arc. For
                            // example, A B C becomes C B, then C B P once the intersection P is
                            // appended.
                            lineVertices.Reverse();
                            // The intersection point is last, so the polyline subpath ends exactly
                            // where the adjusted arc begins its join.
                            lineVertices.Add(pointOfArc.Clone());
                            // The path starts at the first vertex after reordering. That is the
                            // polyline's far end, the original last vertex in start joins.
                            updatedPath.StartPointOfPath = lineVertices[0].Clone();

                            // Add polyline part of the path.
                            IxtadorPolyline resultedPolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                            resultedPolyline.Vertices.AddRange(lineVertices);
                            PolylineSubpath polylineSubpath = new PolylineSubpath(resultedPolyline);
                            updatedPath.SubpathList.Add(polylineSubpath);

                            // Add elliptical arc part of the path.
                            updatedEllipticalArc = GetUpdatedArc(ellipticalArc, theta, true);
                            EllipticalArcSubpath ellipticalArcSubpath = new EllipticalArcSubpath(updatedEllipticalArc);
                            updatedPath.SubpathList.Add(ellipticalArcSubpath);

                            // The length comparison uses the original polyline and the rebuilt
                            // one, so trims and extensions of all segments are weighed the same
                            // way.
                            float lengthOfAllShapes = ChangedLengthOfShapes(polyline, ellipticalArc, resultedPolyline, updatedEllipticalArc);
                            if (EllipticalArcModificationCanBeAccepted(ellipticalArc, updatedEllipticalArc))
                            {
                                if (lengthOfAllShapes < shapeLengthMininum)
                                {
                                    // Keep the shortest shape.
                                    shapeLengthMininum = lengthOfAllShapes;
                                    minimumPath = (IxtadorPath)updatedPath.Clone();
                                }
                            }
                        }
                    }
                    else if (closingType == GapClosingTypeOfLineArc.EndStart)
                    {
                        // Trim/extend line to one of its intersection points with elliptical arc so that polyline and elliptical arc can be connected
                        // on the polyline's end point and the arc's start point.
                        lineEndPoint = GetPointOfEllipticalArc(ellipticalArc, ellipticalArc.StartAngle);
                        distanceBetweenConnectedShapes = pointOfArc.DistanceTo(lineEndPoint);

                        if ((pointOfArc.DistanceTo(line.EndPoint) < closingTolerance) && (distanceBetweenConnectedShapes < closingTolerance))
                        {
                            updatedPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                            // For end joins no reversal is needed: the last vertex is replaced
                            // directly. For example, A B C becomes A B P.
                            lineVertices.RemoveAt(lineVertices.Count - 1);
                            // The appended intersection point becomes the joint shared with the
                            // arc.
                            lineVertices.Add(pointOfArc.Clone());
                            updatedPath.StartPointOfPath = lineVertices[0].Clone();

                            // Add polyline part of the path.
                            IxtadorPolyline resultedPolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                            resultedPolyline.Vertices.AddRange(lineVertices);
                            PolylineSubpath polylineSubpath = new PolylineSubpath(resultedPolyline);
                            updatedPath.SubpathList.Add(polylineSubpath);

                            // Add elliptical arc part of the path.
                            updatedEllipticalArc = GetUpdatedArc(ellipticalArc, theta, true);
                            EllipticalArcSubpath ellipticalArcSubpath = new EllipticalArcSubpath(updatedEllipticalArc);
                            updatedPath.SubpathList.Add(ellipticalArcSubpath);

                            float lengthOfAllShapes = ChangedLengthOfShapes(polyline, ellipticalArc, resultedPolyline, updatedEllipticalArc);
                            if (EllipticalArcModificationCanBeAccepted(ellipticalArc, updatedEllipticalArc))
                            {
                                if (lengthOfAllShapes < shapeLengthMininum)
                                {
                                    // Keep the shortest shape.
                                    shapeLengthMininum = lengthOfAllShapes;
                                    minimumPath = (IxtadorPath)updatedPath.Clone();
                                }
                            }
                        }
                    }
                    else if (closingType == GapClosingTypeOfLineArc.StartEnd)
                    {
                        // Trim/extend line to one of its intersection points with elliptical arc so that polyline and elliptical arc can be connected
                        // on the polyline's start point and the arc's end point.
                        lineEndPoint = GetPointOfEllipticalArc(ellipticalArc, ellipticalArc.StartAngle + ellipticalArc.SweepAngle);
                        distanceBetweenConnectedShapes = pointOfArc.DistanceTo(lineEndPoint);

                        if ((pointOfArc.DistanceTo(line.StartPoint) < closingTolerance) && (distanceBetweenConnectedShapes < closingTolerance))
                        {
                            updatedPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                            // Same reordering as start-start: the polyline's start vertex is
                            // dropped and the rest is reversed to end at the joint.
                            lineVertices.RemoveAt(0);
                            lineVertices.Reverse();
                            lineVertices.Add(pointOfArc.Clone());
                            updatedPath.StartPointOfPath = lineVertices[0].Clone();

                            // Add polyline part of the path.
                            IxtadorPolyline resultedPolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                            resultedPolyline.Vertices.AddRange(lineVertices);
                            PolylineSubpath polylineSubpath = new PolylineSubpath(resultedPolyline);
                            updatedPath.SubpathList.Add(polylineSubpath);

                            // Add elliptical arc part of the path.
                            updatedEllipticalArc = GetUpdatedArc(ellipticalArc, theta, false);
                            // The arc was adjusted with false because this closing type joins the
                            // arc at its end.
                            EllipticalArcSubpath ellipticalArcSubpath = new EllipticalArcSubpath(updatedEllipticalArc);
                            updatedPath.SubpathList.Add(ellipticalArcSubpath);

                            float lengthOfAllShapes = ChangedLengthOfShapes(polyline, ellipticalArc, resultedPolyline, updatedEllipticalArc);
                            if (EllipticalArcModificationCanBeAccepted(ellipticalArc, updatedEllipticalArc))
                            {
                                if (lengthOfAllShapes < shapeLengthMininum)
                                {
                                    // Keep the shortest shape.
                                    shapeLengthMininum = lengthOfAllShapes;
                                    minimumPath = (IxtadorPath)updatedPath.Clone();
                                }
                            }
                        }
                    }
                    else if (closingType == GapClosingTypeOfLineArc.EndEnd)
                    {
                        // Trim/extend line to one of its intersection points with elliptical arc so that polyline and elliptical arc can be connected
                        // on their end points.
                        lineEndPoint = GetPointOfEllipticalArc(ellipticalArc, ellipticalArc.StartAngle + ellipticalArc.SweepAngle);
                        distanceBetweenConnectedShapes = pointOfArc.DistanceTo(lineEndPoint);

                        if ((pointOfArc.DistanceTo(line.EndPoint) < closingTolerance) && (distanceBetweenConnectedShapes < closingTolerance))
                        {
                            updatedPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                            // Drops the polyline's last vertex, which the intersection point then
                            // replaces.
                            lineVertices.RemoveAt(lineVertices.Count - 1);
                            lineVertices.Add(pointOfArc.Clone());
                            updatedPath.StartPointOfPath = lineVertices[0].Clone();

                            // Add polyline part of the path.
                            IxtadorPolyline resultedPolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                            resultedPolyline.Vertices.AddRange(lineVertices);
                            PolylineSubpath polylineSubpath = new PolylineSubpath(resultedPolyline);
                            updatedPath.SubpathList.Add(polylineSubpath);

                            // Add elliptical arc part of the path.
                            updatedEllipticalArc = GetUpdatedArc(ellipticalArc, theta, false);
                            // The arc subpath follows the polyline subpath, so the path runs from
                            // the polyline's first vertex into the arc's end.
                            EllipticalArcSubpath ellipticalArcSubpath = new EllipticalArcSubpath(updatedEllipticalArc);
                            updatedPath.SubpathList.Add(ellipticalArcSubpath);

                            float lengthOfAllShapes = ChangedLengthOfShapes(polyline, ellipticalArc, resultedPolyline, updatedEllipticalArc);
                            if (EllipticalArcModificationCanBeAccepted(ellipticalArc, updatedEllipticalArc))
                            {
                                if (lengthOfAllShapes < shapeLengthMininum)
                                {
                                    // Keep the shortest shape.
                                    shapeLengthMininum = lengthOfAllShapes;
                                    minimumPath = (IxtadorPath)updatedPath.Clone();
                                }
                            }
                        }
                    }
                }
            }

            // Null when the polyline is too short, the segment does not meet the ellipse, or no
            // intersection met both tolerances and the acceptance test.
            return minimumPath;
        }
    }
}
