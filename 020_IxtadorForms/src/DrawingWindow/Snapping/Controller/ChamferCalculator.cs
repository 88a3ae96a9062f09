/*
 * Cuts a corner of one or two polylines with a straight edge, in three modes: the cut placed
 * through a snap point, set by one distance from the corner, or set by two distances. Each public
 * CreateChamfer accepts only polylines and routes to an open, closed or two-polyline method. That
 * method picks the segments nearest firstPoint and secondPoint, copies them into oriented scratch
 * lines and passes them to the matching ChamferLines overload, which rejects parallel lines, finds
 * both cut points and fills PointData. The caller then rebuilds a cloned polyline's vertices,
 * adding the clone to newShapes and the original to replacedShapes. The returned line starts at
 * the corner and is built from an angle bisector, not along the cut.
 */
using System;
using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.DataStructures;
using Ixtador.Framework.Util;
using Ixtador.Framework.Shapes.Manipulator;

namespace Ixtador.Forms.DrawingWindow.Snapping.Controller
{
    /// <summary>
    /// Class that contains static functions that cut the corner between two polyline segments with a straight edge.
    /// </summary>
    internal sealed class ChamferCalculator
    {
        /// <summary>
        /// Tolerance for treating two line directions as equal or opposite in the ChamferLines
        /// overloads. The angles are compared after adding Math.PI, so they are in radians, and
        /// 0.01 is roughly 0.57 degrees.
        /// </summary>
        private const float AngleTolerance = 0.01f;

        /// <summary>
        /// The private constructor keeps the class from being instantiated; every member is static.
        /// </summary>
        private ChamferCalculator() {}

        #region Chamfer placed by the snap point

        /// <summary>
        /// Chamfers a corner of one open polyline with the cut passing through snapPoint. Two
        /// pairings are handled: neighbouring segments, whose shared vertex is the corner, and the
        /// first and last segments, whose lines are extended to meet and whose result becomes
        /// closed. Any other pair, including both picks on the same segment, leaves the result null
        /// and both lists untouched. On success, a clone with rebuilt vertices goes into newShapes
        /// and polylineShape into replacedShapes.
        /// </summary>
        private static IxtadorLine ChamferOpenPolyline(IxtadorPolyline polylineShape, IxtadorPoint snapPoint, IxtadorPoint firstPoint, IxtadorPoint secondPoint, List<IxtadorShape> newShapes, List<IxtadorShape> replacedShapes, out PointData pointData)
        {
            // pointData stays null when no branch below reaches ChamferLines, for example when
            // both picks land on the same segment.
            pointData = null;

            IxtadorLine chamferLine = null;

            // points is only read. Every vertex copied into newPoints is cloned first, so the
            // original polyline's geometry is left as it was.
            List<IxtadorPoint> points = IxtadorPolylineHelper.GetPolylinePoints(polylineShape);
            List<IxtadorPoint> newPoints = IxtadorPointsListHelper.CreateIxtadorPointsList();

            // Segment i joins points[i] and points[i + 1]; see GetClosestSegmentIndex. The segment
            // picked by firstPoint becomes firstLine, so it decides which cut point is
            // chamferPointOne.
            int firstIndex = GetClosestSegmentIndex(polylineShape, firstPoint);
            int secondIndex = GetClosestSegmentIndex(polylineShape, secondPoint);

            // These scratch lines only receive copied coordinates. Each branch orients them so
            // that a line's start is the vertex away from the corner, which is the direction the
            // chamfer helpers measure in, from the corner toward the start.
            IxtadorLine firstLine = (IxtadorLine)ShapeHelper.CreateIxtadorShape(IxtadorShapeType.kLine);
            IxtadorLine secondLine = (IxtadorLine)ShapeHelper.CreateIxtadorShape(IxtadorShapeType.kLine);

            // The result is built on a clone so that it keeps the original's other properties.
            // Only its vertex list changes, plus its closed flag in the first/last branches.
            IxtadorPolyline tempShape = (IxtadorPolyline)IxtadorPolylineHelper.Clone(polylineShape);

            IxtadorPoint chamferPointOne;
            IxtadorPoint chamferPointTwo;

            // Neighbouring segments with firstPoint on the earlier one. The corner is
            // points[firstIndex + 1], which is the same vertex as points[secondIndex].
            if (firstIndex == secondIndex - 1)
            {
                // firstLine runs from points[firstIndex] to the corner, and secondLine runs from
                // points[secondIndex + 1] back to the same corner, so both end points are the
                // shared vertex.
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex + 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex + 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex));

                // firstLine's end point is passed as the corner; for neighbouring segments it is
                // the shared vertex itself.
                chamferLine = ChamferLines(firstLine, secondLine, LineHelper.GetIxtadorEndPoint(firstLine), snapPoint, out chamferPointOne, out chamferPointTwo, out pointData);

                if (chamferLine != null)
                {
                    // Keep vertices 0 through firstIndex, replace the corner with the two cut
                    // points, then keep the rest. Example with P0..P3, firstIndex 0 and
                    // secondIndex 1: the result is P0, C1, C2, P2, P3, so the corner P1 disappears
                    // and the vertex count grows by one.
                    for (int i = 0; i < firstIndex + 1; i++)
                    {
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                    }

                    // chamferPointOne lies on firstLine, the earlier segment, and chamferPointTwo
                    // lies on the later one, so this order keeps the path running forward.
                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));
                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));

                    for (int i = secondIndex + 1; i < IxtadorPointsListHelper.GetIxtadorPointsListCount(points); i++)
                    {
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                    }
                }
            }
            else if (firstIndex == secondIndex + 1)
            {
                // Both lines are again oriented to end at the corner: firstLine comes from
                // points[firstIndex + 1] and secondLine from points[secondIndex].
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex + 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex + 1));

                chamferLine = ChamferLines(firstLine, secondLine, LineHelper.GetIxtadorEndPoint(firstLine), snapPoint, out chamferPointOne, out chamferPointTwo, out pointData);

                if (chamferLine != null)
                {
                    // Same splice as above, but chamferPointTwo now lies on the earlier segment
                    // and so comes first. Example with secondIndex 0 and firstIndex 1 on P0..P3:
                    // P0, C2, C1, P2, P3.
                    for (int i = 0; i < secondIndex + 1; i++)
                    {
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                    }

                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));
                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));

                    for (int i = firstIndex + 1; i < IxtadorPointsListHelper.GetIxtadorPointsListCount(points); i++)
                    {
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                    }
                }
            }
            else if (firstIndex == 0 && secondIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(points) - 2)
            {
                // firstLine runs from points[1] out to the free start points[0], and secondLine
                // runs from points[count - 2] out to the free end. Each line therefore points
                // toward the corner that is to be formed beyond it.
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex + 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex + 1));

                // The clone is marked closed before the check below. If no chamfer results,
                // newPoints stays empty and the clone is never added to newShapes.
                IxtadorPolylineHelper.SetIsClosed(tempShape, true);

                // The intersection is taken on the infinite lines through the two segments; see
                // GetLinesIntersectionPoint.
                IxtadorPoint intersectionPoint = GetLinesIntersectionPoint(firstLine, secondLine);

                // Position of the intersection along each line, measured from its start. A
                // negative value means the lines meet on the far side of the start, opposite the
                // free end, and the pair is rejected.
                float firstParameter = DataArithmetic.GetIxtadorPointDotProduct(intersectionPoint, LineHelper.GetIxtadorStartPoint(firstLine), LineHelper.GetIxtadorEndPoint(firstLine));
                float secondParameter = DataArithmetic.GetIxtadorPointDotProduct(intersectionPoint, LineHelper.GetIxtadorStartPoint(secondLine), LineHelper.GetIxtadorEndPoint(secondLine));

                // A position of exactly 0 is accepted here, whereas ChamferPolylines requires both
                // positions to be strictly positive.
                if (intersectionPoint != null && firstParameter >= 0f && secondParameter >= 0f)
                {
                    // Here the corner handed to ChamferLines is the computed intersection, not a
                    // vertex of the polyline.
                    chamferLine = ChamferLines(firstLine, secondLine, intersectionPoint, snapPoint, out chamferPointOne, out chamferPointTwo, out pointData);

                    if (chamferLine != null)
                    {
                        // Both free end vertices are dropped and the interior vertices 1..count-2
                        // are kept; the cut points then close the loop. Example with P0..P3,
                        // firstIndex 0 and secondIndex 2: P1, P2, C2, C1, and the closing edge
                        // runs from C1 to P1 along the old first segment's line.
                        for (int i = 1; i < IxtadorPointsListHelper.GetIxtadorPointsListCount(points) - 1; i++)
                        {
                            IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                        }

                        // C2 lies on the last segment's line, so it follows P[count-2]. C1 lies on
                        // the first segment's line, so it comes last and leads back to P1.
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));
                    }
                }
            }
            else if (firstIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(points) - 2 && secondIndex == 0)
            {
                // firstLine runs from points[count - 2] out to the free end, and secondLine runs
                // from points[1] out to points[0].
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex + 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex + 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex));

                IxtadorPolylineHelper.SetIsClosed(tempShape, true);

                IxtadorPoint intersectionPoint = GetLinesIntersectionPoint(firstLine, secondLine);

                float firstParameter = DataArithmetic.GetIxtadorPointDotProduct(intersectionPoint, LineHelper.GetIxtadorStartPoint(firstLine), LineHelper.GetIxtadorEndPoint(firstLine));
                float secondParameter = DataArithmetic.GetIxtadorPointDotProduct(intersectionPoint, LineHelper.GetIxtadorStartPoint(secondLine), LineHelper.GetIxtadorEndPoint(secondLine));

                if (intersectionPoint != null && firstParameter >= 0f && secondParameter >= 0f)
                {
                    chamferLine = ChamferLines(firstLine, secondLine, intersectionPoint, snapPoint, out chamferPointOne, out chamferPointTwo, out pointData);

                    if (chamferLine != null)
                    {
                        // Same interior vertices, but the cut points are swapped because C1 now
                        // lies on the last segment's line. With P0..P3 the result is P1, P2, C1,
                        // C2.
                        for (int i = 1; i < IxtadorPointsListHelper.GetIxtadorPointsListCount(points) - 1; i++)
                        {
                            IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                        }

                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));
                    }
                }
            }

            // newPoints is filled only after a successful ChamferLines, so more than one point
            // means the chamfer succeeded and the clone can take the original's place.
            if (IxtadorPointsListHelper.GetIxtadorPointsListCount(newPoints) > 1)
            {
                IxtadorPolylineHelper.SetIxtadorPolylinePoints(tempShape, newPoints);

                ShapeListHelper.AddIxtadorShapeToList(newShapes, tempShape);
            }

            // The original is reported as replaced in the same cases in which the clone is added
            // above.
            if (chamferLine != null)
            {
                ShapeListHelper.AddIxtadorShapeToList(replacedShapes, polylineShape);
            }

            // The returned line is the bisector-based segment from ChamferLines, or null when no
            // chamfer was made.
            return chamferLine;
        }

        /// <summary>
        /// Chamfers a corner of one closed polyline with the cut passing through snapPoint. In a
        /// closed polyline with n vertices, segment n-1 joins the last vertex back to points[0], so
        /// every handled corner lies between neighbouring segments. The branches differ only in
        /// where that corner falls in the vertex list. The new list is rotated so that it starts
        /// and ends with the cut points, which makes the closing edge the chamfer. Non-neighbouring
        /// picks return null and leave both lists alone.
        /// </summary>
        private static IxtadorLine ChamferClosedPolyline(IxtadorPolyline polylineShape, IxtadorPoint snapPoint, IxtadorPoint firstPoint, IxtadorPoint secondPoint, List<IxtadorShape> newShapes, List<IxtadorShape> replacedShapes, out PointData pointData)
        {
            pointData = null;

            IxtadorLine chamferLine = null;

            List<IxtadorPoint> points = IxtadorPolylineHelper.GetPolylinePoints(polylineShape);
            List<IxtadorPoint> newPoints = IxtadorPointsListHelper.CreateIxtadorPointsList();

            int firstIndex = GetClosestSegmentIndex(polylineShape, firstPoint);
            int secondIndex = GetClosestSegmentIndex(polylineShape, secondPoint);

            IxtadorLine firstLine = (IxtadorLine)ShapeHelper.CreateIxtadorShape(IxtadorShapeType.kLine);
            IxtadorLine secondLine = (IxtadorLine)ShapeHelper.CreateIxtadorShape(IxtadorShapeType.kLine);

            // Only the closed-polyline methods add this hidden manipulator to the clone, and they
            // add it before any branch is tried.
            IxtadorPolyline tempShape = (IxtadorPolyline)IxtadorPolylineHelper.Clone(polylineShape);
            ShapeHelper.AddManipulator(tempShape, ManipulatorHelper.CreateIxtadorManipulator(IxtadorManipulatorType.kHidden));

            IxtadorPoint chamferPointOne;
            IxtadorPoint chamferPointTwo;

            // Corner at points[0], between segment 0 and the closing segment n-1. Their indices
            // differ by n-1, so the general neighbour tests at the end of the chain would not
            // match them; that is why this wrap-around pair is tested here.
            if (firstIndex == 0 && secondIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(points) - 1)
            {
                // Both lines end at points[0]: firstLine comes from points[1] and secondLine from
                // points[n-1].
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex + 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, 0));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, 0));

                chamferLine = ChamferLines(firstLine, secondLine, LineHelper.GetIxtadorEndPoint(firstLine), snapPoint, out chamferPointOne, out chamferPointTwo, out pointData);

                if (chamferLine != null)
                {
                    // The list becomes C1, P1..P[n-1], C2, and the closed shape's final edge from
                    // C2 to C1 is the chamfer. Square example P0..P3: C1, P1, P2, P3, C2, which is
                    // one vertex more than before.
                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));

                    for (int i = firstIndex + 1; i < secondIndex + 1; i++)
                    {
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                    }

                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));
                }
            }
            else if (secondIndex == 0 && firstIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(points) - 1)
            {
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, 0));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex + 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, 0));

                chamferLine = ChamferLines(firstLine, secondLine, LineHelper.GetIxtadorEndPoint(firstLine), snapPoint, out chamferPointOne, out chamferPointTwo, out pointData);

                if (chamferLine != null)
                {
                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));

                    for (int i = secondIndex + 1; i < firstIndex + 1; i++)
                    {
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                    }

                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));
                }
            }
            else if (firstIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(points) - 2 && secondIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(points) - 1)
            {
                // firstLine runs from P[n-2] to the corner, and secondLine runs from P0 to the
                // corner along the closing segment.
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex + 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, 0));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex));

                chamferLine = ChamferLines(firstLine, secondLine, LineHelper.GetIxtadorEndPoint(firstLine), snapPoint, out chamferPointOne, out chamferPointTwo, out pointData);

                if (chamferLine != null)
                {
                    // The list becomes C2, P0..P[n-2], C1. C2, on the closing segment's line,
                    // precedes P0, and C1, on segment n-2, follows P[n-2]. Square example: C2, P0,
                    // P1, P2, C1.
                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));

                    for (int i = 0; i < firstIndex + 1; i++)
                    {
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                    }

                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));
                }
            }
            else if (firstIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(points) - 1 && secondIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(points) - 2)
            {
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, 0));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex + 1));

                chamferLine = ChamferLines(firstLine, secondLine, LineHelper.GetIxtadorEndPoint(firstLine), snapPoint, out chamferPointOne, out chamferPointTwo, out pointData);

                if (chamferLine != null)
                {
                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));

                    for (int i = 0; i < secondIndex + 1; i++)
                    {
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                    }

                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));
                }
            }
            else if (firstIndex == secondIndex - 1)
            {
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex + 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex + 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex));

                chamferLine = ChamferLines(firstLine, secondLine, LineHelper.GetIxtadorEndPoint(firstLine), snapPoint, out chamferPointOne, out chamferPointTwo, out pointData);

                if (chamferLine != null)
                {
                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));

                    // The two loops walk from just after the corner to the end of the list, then
                    // wrap to the start. The corner vertex itself is never copied.
                    for (int i = secondIndex + 1; i < IxtadorPointsListHelper.GetIxtadorPointsListCount(points); i++)
                    {
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                    }

                    for (int i = 0; i < firstIndex + 1; i++)
                    {
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                    }

                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));
                }
            }
            else if (firstIndex == secondIndex + 1)
            {
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex + 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex + 1));

                chamferLine = ChamferLines(firstLine, secondLine, LineHelper.GetIxtadorEndPoint(firstLine), snapPoint, out chamferPointOne, out chamferPointTwo, out pointData);

                if (chamferLine != null)
                {
                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));

                    for (int i = firstIndex + 1; i < IxtadorPointsListHelper.GetIxtadorPointsListCount(points); i++)
                    {
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                    }

                    for (int i = 0; i < secondIndex + 1; i++)
                    {
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                    }

                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));
                }
            }

            // Here both lists are updated together, and only when newPoints was built, which
            // happens only after a successful chamfer.
            if (IxtadorPointsListHelper.GetIxtadorPointsListCount(newPoints) > 1)
            {
                IxtadorPolylineHelper.SetIxtadorPolylinePoints(tempShape, newPoints);

                ShapeListHelper.AddIxtadorShapeToList(newShapes, tempShape);
                ShapeListHelper.AddIxtadorShapeToList(replacedShapes, polylineShape);
            }

            return chamferLine;
        }

        /// <summary>
        /// Joins two different open polylines with a chamfer between one end segment of each. Each
        /// picked segment must be the first or last of its polyline; otherwise its line stays null
        /// and nothing happens. The corner is where the two end segments' lines meet. The result is
        /// one polyline cloned from firstPolyline, running through the first polyline minus its
        /// joined end vertex, across the cut, then through the second polyline minus its joined end
        /// vertex.
        /// </summary>
        private static IxtadorLine ChamferPolylines(IxtadorPolyline firstPolyline, IxtadorPolyline secondPolyline, IxtadorPoint snapPoint, IxtadorPoint firstPoint, IxtadorPoint secondPoint, List<IxtadorShape> newShapes, List<IxtadorShape> replacedShapes, out PointData pointData)
        {
            pointData = null;

            IxtadorLine chamferLine = null;
            List<IxtadorPoint> newPoints = IxtadorPointsListHelper.CreateIxtadorPointsList();
            // The joined result is a clone of the first polyline, so it carries that polyline's
            // properties; the second polyline contributes only its vertices.
            IxtadorPolyline tempShape = (IxtadorPolyline)IxtadorPolylineHelper.Clone(firstPolyline);
            List<IxtadorPoint> firstPoints = IxtadorPolylineHelper.GetPolylinePoints(firstPolyline);
            List<IxtadorPoint> secondPoints = IxtadorPolylineHelper.GetPolylinePoints(secondPolyline);

            int firstIndex = GetClosestSegmentIndex(firstPolyline, firstPoint);
            int secondIndex = GetClosestSegmentIndex(secondPolyline, secondPoint);

            IxtadorLine firstLine = null;
            IxtadorLine secondLine = null;

            IxtadorPoint chamferPointOne = null;
            IxtadorPoint chamferPointTwo = null;

            // Segment 0 is the start segment, so the line runs from P1 out to the free start P0. A
            // two-point polyline has count - 2 equal to 0, so it is always treated as joined at
            // its start.
            if (firstIndex == 0)
            {
                firstLine = (IxtadorLine)ShapeHelper.CreateIxtadorShape(IxtadorShapeType.kLine);
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(firstPoints, 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(firstPoints, 0));
            }
            else if (firstIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(firstPoints) - 2)
            {
                firstLine = (IxtadorLine)ShapeHelper.CreateIxtadorShape(IxtadorShapeType.kLine);
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(firstPoints, IxtadorPointsListHelper.GetIxtadorPointsListCount(firstPoints) - 2));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(firstPoints, IxtadorPointsListHelper.GetIxtadorPointsListCount(firstPoints) - 1));
            }

            // The second polyline's picked segment is oriented the same way, pointing toward its
            // free end.
            if (secondIndex == 0)
            {
                secondLine = (IxtadorLine)ShapeHelper.CreateIxtadorShape(IxtadorShapeType.kLine);
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(secondPoints, 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(secondPoints, 0));
            }
            else if (secondIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(secondPoints) - 2)
            {
                secondLine = (IxtadorLine)ShapeHelper.CreateIxtadorShape(IxtadorShapeType.kLine);
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(secondPoints, IxtadorPointsListHelper.GetIxtadorPointsListCount(secondPoints) - 2));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(secondPoints, IxtadorPointsListHelper.GetIxtadorPointsListCount(secondPoints) - 1));
            }

            if (firstLine != null && secondLine != null)
            {
                // With both lines pointing toward their free ends, the corner must lie ahead of
                // each line's start.
                IxtadorPoint intersectionPoint = GetLinesIntersectionPoint(firstLine, secondLine);

                float firstParameter = DataArithmetic.GetIxtadorPointDotProduct(intersectionPoint, LineHelper.GetIxtadorStartPoint(firstLine), LineHelper.GetIxtadorEndPoint(firstLine));
                float secondParameter = DataArithmetic.GetIxtadorPointDotProduct(intersectionPoint, LineHelper.GetIxtadorStartPoint(secondLine), LineHelper.GetIxtadorEndPoint(secondLine));

                // Both positions must be strictly positive. If the lines meet exactly at either
                // start, or behind it, no chamfer is made, and pointData keeps the null set at the
                // top.
                if (firstParameter > 0f && secondParameter > 0f)
                {
                    chamferLine = ChamferLines(firstLine, secondLine, intersectionPoint, snapPoint, out chamferPointOne, out chamferPointTwo, out pointData);
                }

                if (chamferLine != null)
                {
                    // Both picks at the starts: the first polyline is walked backwards from its
                    // last vertex down to P1, then the cut follows, then the second polyline from
                    // its P1 onward; both P0 vertices are dropped. Example with A0..A2 and B0..B2:
                    // A2, A1, C1, C2, B1, B2.
                    if (firstIndex == 0 && secondIndex == 0)
                    {
                        for (int i = IxtadorPointsListHelper.GetIxtadorPointsListCount(firstPoints) - 1; i > 0; i--)
                        {
                            IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(firstPoints, i)));
                        }

                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));

                        for (int i = 1; i < IxtadorPointsListHelper.GetIxtadorPointsListCount(secondPoints); i++)
                        {
                            IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(secondPoints, i)));
                        }
                    }
                    else if (firstIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(firstPoints) - 2 && secondIndex == 0)
                    {
                        for (int i = 0; i < IxtadorPointsListHelper.GetIxtadorPointsListCount(firstPoints) - 1; i++)
                        {
                            IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(firstPoints, i)));
                        }

                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));

                        for (int i = 1; i < IxtadorPointsListHelper.GetIxtadorPointsListCount(secondPoints); i++)
                        {
                            IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(secondPoints, i)));
                        }
                    }

                    // This test continues the chain above; its conditions concern the second
                    // polyline's end rather than its start.
                    else if (firstIndex == 0 && secondIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(secondPoints) - 2)
                    {
                        for (int i = IxtadorPointsListHelper.GetIxtadorPointsListCount(firstPoints) - 1; i > 0; i--)
                        {
                            IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(firstPoints, i)));
                        }

                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));

                        // The second polyline is walked backwards from B[m-2] to B0, which drops
                        // its last vertex. With A0..A2 and B0..B2 the result is A2, A1, C1, C2,
                        // B1, B0.
                        for (int i = IxtadorPointsListHelper.GetIxtadorPointsListCount(secondPoints) - 2; i >= 0; i--)
                        {
                            IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(secondPoints, i)));
                        }
                    }
                    else if (firstIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(firstPoints) - 2 && secondIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(secondPoints) - 2)
                    {
                        for (int i = 0; i < IxtadorPointsListHelper.GetIxtadorPointsListCount(firstPoints) - 1; i++)
                        {
                            IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(firstPoints, i)));
                        }

                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));

                        for (int i = IxtadorPointsListHelper.GetIxtadorPointsListCount(secondPoints) - 2; i >= 0; i--)
                        {
                            IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(secondPoints, i)));
                        }
                    }

                    // Each line exists only for a first or last segment, so one of the four
                    // layouts above always applies here, and newPoints holds at least the two cut
                    // points.
                    if (IxtadorPointsListHelper.GetIxtadorPointsListCount(newPoints) > 1)
                    {
                        IxtadorPolylineHelper.SetIxtadorPolylinePoints(tempShape, newPoints);
                        ShapeListHelper.AddIxtadorShapeToList(newShapes, tempShape);
                    }

                    // Both inputs are reported as replaced because their vertices now live in the
                    // single joined clone.
                    ShapeListHelper.AddIxtadorShapeToList(replacedShapes, firstPolyline);
                    ShapeListHelper.AddIxtadorShapeToList(replacedShapes, secondPolyline);
                }
            }

            return chamferLine;
        }

        /// <summary>
        /// Hands the two lines to ChamferNonParallelLines unless they are parallel. The direction
        /// of each line is its angle from start to end. Equal angles within AngleTolerance mean the
        /// lines run the same way; an angle equal to the first plus pi means they run opposite
        /// ways. In both cases there is no corner to cut, and the method returns null with all
        /// outputs null.
        /// </summary>
        private static IxtadorLine ChamferLines(IxtadorLine firstLine, IxtadorLine secondLine, IxtadorPoint cornerPoint, IxtadorPoint snapPoint, out IxtadorPoint chamferPointOne, out IxtadorPoint chamferPointTwo, out PointData pointData)
        {
            chamferPointOne = null;
            chamferPointTwo = null;
            pointData = null;

            IxtadorLine chamferLine = null;

            float firstAngle = DataArithmetic.GetAngleBetweenIxtadorPoints(LineHelper.GetIxtadorStartPoint(firstLine), LineHelper.GetIxtadorEndPoint(firstLine));
            float secondAngle = DataArithmetic.GetAngleBetweenIxtadorPoints(LineHelper.GetIxtadorStartPoint(secondLine), LineHelper.GetIxtadorEndPoint(secondLine));

            // Directions within 0.01 of each other, as measured by GetAngleBetweenIxtadorPoints,
            // count as parallel.
            if (!MathExtension.IsFloatEqual(firstAngle, secondAngle, AngleTolerance))
            {
                // The second test catches lines that point in opposite directions, whose angles
                // differ by pi.
                if (!MathExtension.IsFloatEqual(firstAngle + (float)Math.PI, secondAngle, AngleTolerance))
                {
                    chamferLine = ChamferNonParallelLines(firstLine, secondLine, cornerPoint, snapPoint, out chamferPointOne, out chamferPointTwo, out pointData);
                }
            }

            return chamferLine;
        }

        /// <summary>
        /// Finds the chamfer through snapPoint as a cut perpendicular to an angle bisector of the
        /// two lines. From the bisectors returned by GetIxtadorAngleBisectorEquations, the first
        /// one that GetBisectorSegment accepts is used; that is the one lying on snapPoint's side
        /// of both lines. If FindChamferPoints cannot place both cut points on the lines, the
        /// bisector is dropped and null is returned. A non-null result therefore always comes with
        /// cut points and pointData.
        /// </summary>
        private static IxtadorLine ChamferNonParallelLines(IxtadorLine firstLine, IxtadorLine secondLine, IxtadorPoint cornerPoint, IxtadorPoint snapPoint, out IxtadorPoint chamferPointOne, out IxtadorPoint chamferPointTwo, out PointData pointData)
        {
            pointData = null;
            chamferPointOne = null;
            chamferPointTwo = null;

            IxtadorLine bisectorSegment = null;
            bool pointWasFound = false;

            // An empty array means no bisector is available, and the method returns null.
            LineEquation[] bisectors = DataArithmetic.GetIxtadorAngleBisectorEquations(firstLine, secondLine);

            if (bisectors.Length != 0)
            {
                // The loop reads indices 0 and 1, so a non-empty array is expected to hold two
                // bisectors. Once one segment is accepted, the other bisector is not tried.
                for (int i = 0; i < 2; i++)
                {
                    if (bisectorSegment == null)
                    {
                        bisectorSegment = GetBisectorSegment(firstLine, secondLine, cornerPoint, bisectors[i], snapPoint);
                    }
                }

                if (bisectorSegment != null)
                {
                    pointWasFound = FindChamferPoints(firstLine, secondLine, cornerPoint, snapPoint, bisectorSegment, out chamferPointOne, out chamferPointTwo, out pointData);
                }

                // A bisector on the right side whose cut points fall outside the lines still
                // yields null, so callers receive a line only together with usable cut points.
                if (!pointWasFound)
                {
                    bisectorSegment = null;
                }
            }

            return bisectorSegment;
        }

        /// <summary>
        /// Tests one bisector and, when it lies on snapPoint's side of both lines, returns a
        /// segment that starts at the corner and follows it. The test point is where the bisector
        /// crosses the line through the two lines' start points, which are the vertices away from
        /// the corner. A null crossing skips this bisector.
        /// </summary>
        private static IxtadorLine GetBisectorSegment(IxtadorLine firstLine, IxtadorLine secondLine, IxtadorPoint cornerPoint, LineEquation bisector, IxtadorPoint snapPoint)
        {
            IxtadorPoint firstStart = LineHelper.GetIxtadorStartPoint(firstLine);
            IxtadorPoint secondStart = LineHelper.GetIxtadorStartPoint(secondLine);
            IxtadorLine bisectorSegment = null;

            IxtadorPoint bisectorPoint = DataArithmetic.GetIxtadorIntersectionPointWithLine(bisector, firstStart, secondStart);

            if (bisectorPoint != null)
            {
                LineEquation firstEquation = DataArithmetic.GetIxtadorLineSegmentLineEquation(firstLine);
                LineEquation secondEquation = DataArithmetic.GetIxtadorLineSegmentLineEquation(secondLine);

                // The sign of a line equation at a point tells which side of that line the point
                // lies on; the products below compare those sides.
                double snapSideFirst = DataArithmetic.GetEquationValueSignAtIxtadorPoint(firstEquation, snapPoint);
                double snapSideSecond = DataArithmetic.GetEquationValueSignAtIxtadorPoint(secondEquation, snapPoint);
                // Direction from the corner toward the crossing point. It is computed here but
                // used only when the side test passes.
                float angle = DataArithmetic.GetAngleBetweenIxtadorPoints(cornerPoint, bisectorPoint);
                double pointSideFirst = DataArithmetic.GetEquationValueSignAtIxtadorPoint(firstEquation, bisectorPoint);
                double pointSideSecond = DataArithmetic.GetEquationValueSignAtIxtadorPoint(secondEquation, bisectorPoint);

                // Both points must be on the same side of each line
                if (snapSideFirst * pointSideFirst >= 0d && snapSideSecond * pointSideSecond >= 0d)
                {
                    IxtadorPoint segmentEnd;

                    // The segment end is derived by GetIxtadorPointAtAngle from whichever start
                    // point is nearer to the corner; on equal distances the second line's start is
                    // used. FindChamferPoints later uses only the segment's start and its
                    // direction.
                    float firstDistance = DataArithmetic.GetIxtadorPointDistance(cornerPoint, firstStart);
                    float secondDistance = DataArithmetic.GetIxtadorPointDistance(cornerPoint, secondStart);

                    if (firstDistance < secondDistance)
                    {
                        segmentEnd = DataArithmetic.GetIxtadorPointAtAngle(cornerPoint, angle, firstStart);
                    }
                    else
                    {
                        segmentEnd = DataArithmetic.GetIxtadorPointAtAngle(cornerPoint, angle, secondStart);
                    }

                    // The segment starts at the corner, and FindChamferPoints measures the
                    // bisector direction from this start.
                    bisectorSegment = (IxtadorLine)ShapeHelper.CreateIxtadorShape(IxtadorShapeType.kLine);
                    IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(bisectorSegment), cornerPoint);
                    IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(bisectorSegment), segmentEnd);
                }
            }

            return bisectorSegment;
        }

        /// <summary>
        /// Places the cut for the snap mode. A line perpendicular to the bisector, through a point
        /// derived from snapPoint on the bisector, is intersected with both lines. Because the cut
        /// is perpendicular to the bisector, it meets both lines at equal distances from the
        /// corner, so the chamfer is symmetric. The method returns true, with pointData filled,
        /// only when both cut points lie between the corner and the respective line's start.
        /// </summary>
        private static bool FindChamferPoints(IxtadorLine firstLine, IxtadorLine secondLine, IxtadorPoint cornerPoint, IxtadorPoint snapPoint, IxtadorLine bisectorSegment, out IxtadorPoint chamferPointOne, out IxtadorPoint chamferPointTwo, out PointData pointData)
        {
            chamferPointOne = null;
            chamferPointTwo = null;
            pointData = null;

            bool pointWasFound = false;

            LineEquation bisectorEquation = DataArithmetic.GetIxtadorLineSegmentLineEquation(bisectorSegment);
            LineEquation firstEquation = DataArithmetic.GetIxtadorLineSegmentLineEquation(firstLine);
            LineEquation secondEquation = DataArithmetic.GetIxtadorLineSegmentLineEquation(secondLine);

            // Example: corner (0, 0), lines along the positive x and y axes, bisector y = x. If
            // the point taken on the bisector is (1.5, 1.5), the perpendicular is x + y = 3, and
            // the cut points are (3, 0) and (0, 3).
            float angle = DataArithmetic.GetAngleBetweenIxtadorPoints(LineHelper.GetIxtadorStartPoint(bisectorSegment), LineHelper.GetIxtadorEndPoint(bisectorSegment));
            IxtadorPoint projectedPoint = DataArithmetic.GetIxtadorPointAtAngle(LineHelper.GetIxtadorStartPoint(bisectorSegment), angle, snapPoint);
            LineEquation perpendicularEquation = DataArithmetic.GetPerpendicularIxtadorLineEquation(bisectorEquation, projectedPoint);

            // If either intersection comes back null, the check below fails and the method returns
            // false with all outputs null.
            chamferPointOne = DataArithmetic.GetIxtadorIntersectionPoint(firstEquation, perpendicularEquation);
            chamferPointTwo = DataArithmetic.GetIxtadorIntersectionPoint(secondEquation, perpendicularEquation);

            if (chamferPointOne != null && chamferPointTwo != null)
            {
                // Positions are measured from the corner toward each line's start, with 0 at the
                // corner and 1 at the start vertex. With starts at (10, 0) and (0, 10) the example
                // gives 0.3 for both and is accepted. A snap point that pushes the cut past a
                // start vertex gives a value above 1 and is rejected.
                float firstParameter = DataArithmetic.GetIxtadorPointDotProduct(chamferPointOne, cornerPoint, LineHelper.GetIxtadorStartPoint(firstLine));
                float secondParameter = DataArithmetic.GetIxtadorPointDotProduct(chamferPointTwo, cornerPoint, LineHelper.GetIxtadorStartPoint(secondLine));

                if (firstParameter >= 0f && firstParameter <= 1f && secondParameter >= 0f && secondParameter <= 1f)
                {
                    pointWasFound = true;

                    // TempDistance1 and TempDistance2 are the distances from the corner to each
                    // cut point; with the symmetric cut they are equal, 3 and 3 in the example.
                    // OriginalPoint records the corner, which in the first/last and two-polyline
                    // cases is the computed intersection rather than a vertex.
                    pointData = new PointData();
                    pointData.TempPoint1 = chamferPointOne;
                    pointData.TempDistance1 = DataArithmetic.GetIxtadorPointDistance(cornerPoint, chamferPointOne);
                    pointData.TempPoint2 = chamferPointTwo;
                    pointData.TempDistance2 = DataArithmetic.GetIxtadorPointDistance(cornerPoint, chamferPointTwo);
                    pointData.OriginalPoint = cornerPoint;
                    pointData.IsValid = true;
                }
            }

            return pointWasFound;
        }

        #endregion

        #region Chamfer with one distance

        /// <summary>
        /// Open-polyline chamfer with the first cut point at a fixed distance from the corner and
        /// the second set by the snap point. The case selection, line orientation and vertex
        /// splicing follow the snap-placed open overload exactly. Only the ChamferLines overload
        /// differs, and it receives distance.
        /// </summary>
        private static IxtadorLine ChamferOpenPolyline(IxtadorPolyline polylineShape, float distance, IxtadorPoint snapPoint, IxtadorPoint firstPoint, IxtadorPoint secondPoint, List<IxtadorShape> newShapes, List<IxtadorShape> replacedShapes, out PointData pointData)
        {
            pointData = null;

            IxtadorLine chamferLine = null;

            List<IxtadorPoint> points = IxtadorPolylineHelper.GetPolylinePoints(polylineShape);
            List<IxtadorPoint> newPoints = IxtadorPointsListHelper.CreateIxtadorPointsList();

            // The distance is laid off along the segment picked by firstPoint, not the one picked
            // by secondPoint, so the order of the two picks changes the result.
            int firstIndex = GetClosestSegmentIndex(polylineShape, firstPoint);
            int secondIndex = GetClosestSegmentIndex(polylineShape, secondPoint);

            IxtadorLine firstLine = (IxtadorLine)ShapeHelper.CreateIxtadorShape(IxtadorShapeType.kLine);
            IxtadorLine secondLine = (IxtadorLine)ShapeHelper.CreateIxtadorShape(IxtadorShapeType.kLine);

            IxtadorPolyline tempShape = (IxtadorPolyline)IxtadorPolylineHelper.Clone(polylineShape);

            IxtadorPoint chamferPointOne;
            IxtadorPoint chamferPointTwo;

            // Neighbour case: the corner is points[firstIndex + 1], and the distance is laid off
            // from it back along segment firstIndex.
            if (firstIndex == secondIndex - 1)
            {
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex + 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex + 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex));

                chamferLine = ChamferLines(firstLine, secondLine, distance, LineHelper.GetIxtadorEndPoint(firstLine), snapPoint, out chamferPointOne, out chamferPointTwo, out pointData);

                if (chamferLine != null)
                {
                    // Splice as in the other overloads. Example with P0..P3, firstIndex 1 and
                    // secondIndex 2, corner P2: P0, P1, C1, C2, P3.
                    for (int i = 0; i < firstIndex + 1; i++)
                    {
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                    }

                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));
                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));

                    for (int i = secondIndex + 1; i < IxtadorPointsListHelper.GetIxtadorPointsListCount(points); i++)
                    {
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                    }
                }
            }
            else if (firstIndex == secondIndex + 1)
            {
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex + 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex + 1));

                chamferLine = ChamferLines(firstLine, secondLine, distance, LineHelper.GetIxtadorEndPoint(firstLine), snapPoint, out chamferPointOne, out chamferPointTwo, out pointData);

                if (chamferLine != null)
                {
                    // With secondIndex 1 and firstIndex 2 on P0..P3 the list is P0, P1, C2, C1,
                    // P3. C2 lies on the earlier segment, so it comes first.
                    for (int i = 0; i < secondIndex + 1; i++)
                    {
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                    }

                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));
                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));

                    for (int i = firstIndex + 1; i < IxtadorPointsListHelper.GetIxtadorPointsListCount(points); i++)
                    {
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                    }
                }
            }
            else if (firstIndex == 0 && secondIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(points) - 2)
            {
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex + 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex + 1));

                IxtadorPolylineHelper.SetIsClosed(tempShape, true);

                // Same intersection and position tests as the snap-placed overload. When they
                // fail, chamferLine and pointData both stay null.
                IxtadorPoint intersectionPoint = GetLinesIntersectionPoint(firstLine, secondLine);

                float firstParameter = DataArithmetic.GetIxtadorPointDotProduct(intersectionPoint, LineHelper.GetIxtadorStartPoint(firstLine), LineHelper.GetIxtadorEndPoint(firstLine));
                float secondParameter = DataArithmetic.GetIxtadorPointDotProduct(intersectionPoint, LineHelper.GetIxtadorStartPoint(secondLine), LineHelper.GetIxtadorEndPoint(secondLine));

                if (intersectionPoint != null && firstParameter >= 0f && secondParameter >= 0f)
                {
                    chamferLine = ChamferLines(firstLine, secondLine, distance, intersectionPoint, snapPoint, out chamferPointOne, out chamferPointTwo, out pointData);

                    if (chamferLine != null)
                    {
                        // The free ends are dropped and the loop is closed. For P0..P4 with
                        // firstIndex 0 and secondIndex 3, the list is P1, P2, P3, C2, C1.
                        for (int i = 1; i < IxtadorPointsListHelper.GetIxtadorPointsListCount(points) - 1; i++)
                        {
                            IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                        }

                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));
                    }
                }
            }
            else if (firstIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(points) - 2 && secondIndex == 0)
            {
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex + 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex + 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex));

                IxtadorPolylineHelper.SetIsClosed(tempShape, true);

                IxtadorPoint intersectionPoint = GetLinesIntersectionPoint(firstLine, secondLine);

                float firstParameter = DataArithmetic.GetIxtadorPointDotProduct(intersectionPoint, LineHelper.GetIxtadorStartPoint(firstLine), LineHelper.GetIxtadorEndPoint(firstLine));
                float secondParameter = DataArithmetic.GetIxtadorPointDotProduct(intersectionPoint, LineHelper.GetIxtadorStartPoint(secondLine), LineHelper.GetIxtadorEndPoint(secondLine));

                if (intersectionPoint != null && firstParameter >= 0f && secondParameter >= 0f)
                {
                    chamferLine = ChamferLines(firstLine, secondLine, distance, intersectionPoint, snapPoint, out chamferPointOne, out chamferPointTwo, out pointData);

                    if (chamferLine != null)
                    {
                        for (int i = 1; i < IxtadorPointsListHelper.GetIxtadorPointsListCount(points) - 1; i++)
                        {
                            IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                        }

                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));
                    }
                }
            }

            // pointData can be non-null even when nothing is added here, because the distance
            // helpers set it to report whether the distance itself could be laid off.
            if (IxtadorPointsListHelper.GetIxtadorPointsListCount(newPoints) > 1)
            {
                IxtadorPolylineHelper.SetIxtadorPolylinePoints(tempShape, newPoints);

                ShapeListHelper.AddIxtadorShapeToList(newShapes, tempShape);
            }

            // The original is reported as replaced in the same cases in which the clone is added.
            if (chamferLine != null)
            {
                ShapeListHelper.AddIxtadorShapeToList(replacedShapes, polylineShape);
            }

            return chamferLine;
        }

        /// <summary>
        /// Closed-polyline chamfer with one fixed distance. The six corner cases, their order and
        /// the rotated vertex layouts match the snap-placed closed overload, with distance passed
        /// to ChamferLines. The distance is laid off along the segment that firstPoint picked.
        /// </summary>
        private static IxtadorLine ChamferClosedPolyline(IxtadorPolyline polylineShape, float distance, IxtadorPoint snapPoint, IxtadorPoint firstPoint, IxtadorPoint secondPoint, List<IxtadorShape> newShapes, List<IxtadorShape> replacedShapes, out PointData pointData)
        {
            pointData = null;

            IxtadorLine chamferLine = null;

            List<IxtadorPoint> points = IxtadorPolylineHelper.GetPolylinePoints(polylineShape);
            List<IxtadorPoint> newPoints = IxtadorPointsListHelper.CreateIxtadorPointsList();

            int firstIndex = GetClosestSegmentIndex(polylineShape, firstPoint);
            int secondIndex = GetClosestSegmentIndex(polylineShape, secondPoint);

            IxtadorLine firstLine = (IxtadorLine)ShapeHelper.CreateIxtadorShape(IxtadorShapeType.kLine);
            IxtadorLine secondLine = (IxtadorLine)ShapeHelper.CreateIxtadorShape(IxtadorShapeType.kLine);

            IxtadorPolyline tempShape = (IxtadorPolyline)IxtadorPolylineHelper.Clone(polylineShape);
            // As in the other closed overloads, the clone receives a hidden manipulator before any
            // case is tried.
            ShapeHelper.AddManipulator(tempShape, ManipulatorHelper.CreateIxtadorManipulator(IxtadorManipulatorType.kHidden));

            IxtadorPoint chamferPointOne;
            IxtadorPoint chamferPointTwo;

            // Corner at points[0]: the distance is measured from P0 along segment 0 toward P1.
            if (firstIndex == 0 && secondIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(points) - 1)
            {
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex + 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, 0));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, 0));

                chamferLine = ChamferLines(firstLine, secondLine, distance, LineHelper.GetIxtadorEndPoint(firstLine), snapPoint, out chamferPointOne, out chamferPointTwo, out pointData);

                if (chamferLine != null)
                {
                    // The result is C1, P1..P[n-1], C2. For a triangle P0..P2 that is C1, P1, P2,
                    // C2.
                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));

                    for (int i = firstIndex + 1; i < secondIndex + 1; i++)
                    {
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                    }

                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));
                }
            }
            else if (secondIndex == 0 && firstIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(points) - 1)
            {
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, 0));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex + 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, 0));

                chamferLine = ChamferLines(firstLine, secondLine, distance, LineHelper.GetIxtadorEndPoint(firstLine), snapPoint, out chamferPointOne, out chamferPointTwo, out pointData);

                if (chamferLine != null)
                {
                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));

                    for (int i = secondIndex + 1; i < firstIndex + 1; i++)
                    {
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                    }

                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));
                }
            }
            else if (firstIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(points) - 2 && secondIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(points) - 1)
            {
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex + 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, 0));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex));

                chamferLine = ChamferLines(firstLine, secondLine, distance, LineHelper.GetIxtadorEndPoint(firstLine), snapPoint, out chamferPointOne, out chamferPointTwo, out pointData);

                if (chamferLine != null)
                {
                    // The result is C2, P0..P[n-2], C1. Triangle example: C2, P0, P1, C1.
                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));

                    for (int i = 0; i < firstIndex + 1; i++)
                    {
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                    }

                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));
                }
            }
            else if (firstIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(points) - 1 && secondIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(points) - 2)
            {
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, 0));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex + 1));

                chamferLine = ChamferLines(firstLine, secondLine, distance, LineHelper.GetIxtadorEndPoint(firstLine), snapPoint, out chamferPointOne, out chamferPointTwo, out pointData);

                if (chamferLine != null)
                {
                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));

                    for (int i = 0; i < secondIndex + 1; i++)
                    {
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                    }

                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));
                }
            }
            else if (firstIndex == secondIndex - 1)
            {
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex + 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex + 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex));

                chamferLine = ChamferLines(firstLine, secondLine, distance, LineHelper.GetIxtadorEndPoint(firstLine), snapPoint, out chamferPointOne, out chamferPointTwo, out pointData);

                if (chamferLine != null)
                {
                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));

                    for (int i = secondIndex + 1; i < IxtadorPointsListHelper.GetIxtadorPointsListCount(points); i++)
                    {
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                    }

                    for (int i = 0; i < firstIndex + 1; i++)
                    {
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                    }

                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));
                }
            }
            else if (firstIndex == secondIndex + 1)
            {
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex + 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex + 1));

                chamferLine = ChamferLines(firstLine, secondLine, distance, LineHelper.GetIxtadorEndPoint(firstLine), snapPoint, out chamferPointOne, out chamferPointTwo, out pointData);

                if (chamferLine != null)
                {
                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));

                    for (int i = firstIndex + 1; i < IxtadorPointsListHelper.GetIxtadorPointsListCount(points); i++)
                    {
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                    }

                    for (int i = 0; i < secondIndex + 1; i++)
                    {
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                    }

                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));
                }
            }

            // Both lists change together, and only after a chamfer. When nothing changes,
            // pointData may still carry the result of the distance check.
            if (IxtadorPointsListHelper.GetIxtadorPointsListCount(newPoints) > 1)
            {
                IxtadorPolylineHelper.SetIxtadorPolylinePoints(tempShape, newPoints);

                ShapeListHelper.AddIxtadorShapeToList(newShapes, tempShape);
                ShapeListHelper.AddIxtadorShapeToList(replacedShapes, polylineShape);
            }

            return chamferLine;
        }

        /// <summary>
        /// Joins two open polylines at their picked end segments with a one-distance chamfer. The
        /// end-segment tests, the strict intersection check and the four joined vertex layouts are
        /// those of the snap-placed overload. The distance is measured along the first polyline's
        /// end segment line, starting from the computed intersection.
        /// </summary>
        private static IxtadorLine ChamferPolylines(IxtadorPolyline firstPolyline, IxtadorPolyline secondPolyline, float distance, IxtadorPoint snapPoint, IxtadorPoint firstPoint, IxtadorPoint secondPoint, List<IxtadorShape> newShapes, List<IxtadorShape> replacedShapes, out PointData pointData)
        {
            pointData = null;

            IxtadorLine chamferLine = null;
            List<IxtadorPoint> newPoints = IxtadorPointsListHelper.CreateIxtadorPointsList();
            IxtadorPolyline tempShape = (IxtadorPolyline)IxtadorPolylineHelper.Clone(firstPolyline);
            List<IxtadorPoint> firstPoints = IxtadorPolylineHelper.GetPolylinePoints(firstPolyline);
            List<IxtadorPoint> secondPoints = IxtadorPolylineHelper.GetPolylinePoints(secondPolyline);

            int firstIndex = GetClosestSegmentIndex(firstPolyline, firstPoint);
            int secondIndex = GetClosestSegmentIndex(secondPolyline, secondPoint);

            IxtadorLine firstLine = null;
            IxtadorLine secondLine = null;

            IxtadorPoint chamferPointOne = null;
            IxtadorPoint chamferPointTwo = null;

            // Start segment of the first polyline: the line runs from A1 out to A0.
            if (firstIndex == 0)
            {
                firstLine = (IxtadorLine)ShapeHelper.CreateIxtadorShape(IxtadorShapeType.kLine);
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(firstPoints, 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(firstPoints, 0));
            }
            else if (firstIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(firstPoints) - 2)
            {
                firstLine = (IxtadorLine)ShapeHelper.CreateIxtadorShape(IxtadorShapeType.kLine);
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(firstPoints, IxtadorPointsListHelper.GetIxtadorPointsListCount(firstPoints) - 2));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(firstPoints, IxtadorPointsListHelper.GetIxtadorPointsListCount(firstPoints) - 1));
            }

            if (secondIndex == 0)
            {
                secondLine = (IxtadorLine)ShapeHelper.CreateIxtadorShape(IxtadorShapeType.kLine);
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(secondPoints, 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(secondPoints, 0));
            }
            else if (secondIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(secondPoints) - 2)
            {
                secondLine = (IxtadorLine)ShapeHelper.CreateIxtadorShape(IxtadorShapeType.kLine);
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(secondPoints, IxtadorPointsListHelper.GetIxtadorPointsListCount(secondPoints) - 2));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(secondPoints, IxtadorPointsListHelper.GetIxtadorPointsListCount(secondPoints) - 1));
            }

            // Both polylines must have been picked on an end segment.
            if (firstLine != null && secondLine != null)
            {
                IxtadorPoint intersectionPoint = GetLinesIntersectionPoint(firstLine, secondLine);

                float firstParameter = DataArithmetic.GetIxtadorPointDotProduct(intersectionPoint, LineHelper.GetIxtadorStartPoint(firstLine), LineHelper.GetIxtadorEndPoint(firstLine));
                float secondParameter = DataArithmetic.GetIxtadorPointDotProduct(intersectionPoint, LineHelper.GetIxtadorStartPoint(secondLine), LineHelper.GetIxtadorEndPoint(secondLine));

                // Both positions must be strictly positive; otherwise chamferLine stays null and
                // nothing is added to either list.
                if (firstParameter > 0f && secondParameter > 0f)
                {
                    chamferLine = ChamferLines(firstLine, secondLine, distance, intersectionPoint, snapPoint, out chamferPointOne, out chamferPointTwo, out pointData);
                }

                if (chamferLine != null)
                {
                    // Start-start join: A reversed down to A1, then the cut, then B from B1.
                    // Example with A0..A2 and B0..B2: A2, A1, C1, C2, B1, B2.
                    if (firstIndex == 0 && secondIndex == 0)
                    {
                        for (int i = IxtadorPointsListHelper.GetIxtadorPointsListCount(firstPoints) - 1; i > 0; i--)
                        {
                            IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(firstPoints, i)));
                        }

                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));

                        for (int i = 1; i < IxtadorPointsListHelper.GetIxtadorPointsListCount(secondPoints); i++)
                        {
                            IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(secondPoints, i)));
                        }
                    }
                    else if (firstIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(firstPoints) - 2 && secondIndex == 0)
                    {
                        for (int i = 0; i < IxtadorPointsListHelper.GetIxtadorPointsListCount(firstPoints) - 1; i++)
                        {
                            IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(firstPoints, i)));
                        }

                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));

                        for (int i = 1; i < IxtadorPointsListHelper.GetIxtadorPointsListCount(secondPoints); i++)
                        {
                            IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(secondPoints, i)));
                        }
                    }

                    // This test continues the chain above; it tests the second polyline's last
                    // segment rather than its first.
                    else if (firstIndex == 0 && secondIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(secondPoints) - 2)
                    {
                        for (int i = IxtadorPointsListHelper.GetIxtadorPointsListCount(firstPoints) - 1; i > 0; i--)
                        {
                            IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(firstPoints, i)));
                        }

                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));

                        // Start-end join: B is walked backwards from B[m-2]. Example: A2, A1, C1,
                        // C2, B1, B0.
                        for (int i = IxtadorPointsListHelper.GetIxtadorPointsListCount(secondPoints) - 2; i >= 0; i--)
                        {
                            IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(secondPoints, i)));
                        }
                    }
                    else if (firstIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(firstPoints) - 2 && secondIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(secondPoints) - 2)
                    {
                        for (int i = 0; i < IxtadorPointsListHelper.GetIxtadorPointsListCount(firstPoints) - 1; i++)
                        {
                            IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(firstPoints, i)));
                        }

                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));

                        for (int i = IxtadorPointsListHelper.GetIxtadorPointsListCount(secondPoints) - 2; i >= 0; i--)
                        {
                            IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(secondPoints, i)));
                        }
                    }

                    if (IxtadorPointsListHelper.GetIxtadorPointsListCount(newPoints) > 1)
                    {
                        IxtadorPolylineHelper.SetIxtadorPolylinePoints(tempShape, newPoints);
                        ShapeListHelper.AddIxtadorShapeToList(newShapes, tempShape);
                    }

                    // Both originals are replaced by the single joined polyline.
                    ShapeListHelper.AddIxtadorShapeToList(replacedShapes, firstPolyline);
                    ShapeListHelper.AddIxtadorShapeToList(replacedShapes, secondPolyline);
                }
            }

            return chamferLine;
        }

        /// <summary>
        /// Parallel filter for the one-distance mode, applying the same rule as the snap-placed
        /// overload and forwarding distance. When it rejects the pair, pointData stays null; this
        /// differs from the distance failures reported inside ChamferNonParallelLines, which always
        /// create a PointData.
        /// </summary>
        private static IxtadorLine ChamferLines(IxtadorLine firstLine, IxtadorLine secondLine, float distance, IxtadorPoint cornerPoint, IxtadorPoint snapPoint, out IxtadorPoint chamferPointOne, out IxtadorPoint chamferPointTwo, out PointData pointData)
        {
            chamferPointOne = null;
            chamferPointTwo = null;
            pointData = null;

            IxtadorLine chamferLine = null;

            float firstAngle = DataArithmetic.GetAngleBetweenIxtadorPoints(LineHelper.GetIxtadorStartPoint(firstLine), LineHelper.GetIxtadorEndPoint(firstLine));
            float secondAngle = DataArithmetic.GetAngleBetweenIxtadorPoints(LineHelper.GetIxtadorStartPoint(secondLine), LineHelper.GetIxtadorEndPoint(secondLine));

            if (!MathExtension.IsFloatEqual(firstAngle, secondAngle, AngleTolerance))
            {
                if (!MathExtension.IsFloatEqual(firstAngle + (float)Math.PI, secondAngle, AngleTolerance))
                {
                    chamferLine = ChamferNonParallelLines(firstLine, secondLine, distance, cornerPoint, snapPoint, out chamferPointOne, out chamferPointTwo, out pointData);
                }
            }

            return chamferLine;
        }

        /// <summary>
        /// Lays off the distance on firstLine to get chamferPointOne. It then uses a bisector only
        /// to confirm that snapPoint lies on the correct side of both lines. chamferPointTwo is
        /// taken where the line from chamferPointOne through snapPoint meets secondLine, so the
        /// snap point sets the angle of the cut while the first cut point stays fixed.
        /// </summary>
        private static IxtadorLine ChamferNonParallelLines(IxtadorLine firstLine, IxtadorLine secondLine, float distance, IxtadorPoint cornerPoint, IxtadorPoint snapPoint, out IxtadorPoint chamferPointOne, out IxtadorPoint chamferPointTwo, out PointData pointData)
        {
            pointData = null;
            chamferPointOne = null;
            chamferPointTwo = null;

            IxtadorLine bisectorSegment = null;
            bool pointWasFound = false;

            // chamferPointOne stays null when the distance cannot be laid off between the corner
            // and firstLine's start.
            GetPointAtDistance(firstLine, distance, cornerPoint, out chamferPointOne);

            if (chamferPointOne != null)
            {
                LineEquation[] bisectors = DataArithmetic.GetIxtadorAngleBisectorEquations(firstLine, secondLine);

                // An empty bisector array skips straight to the not-found handling below.
                if (bisectors.Length != 0)
                {
                    for (int i = 0; i < 2; i++)
                    {
                        if (bisectorSegment == null)
                        {
                            bisectorSegment = GetBisectorSegment(firstLine, secondLine, cornerPoint, chamferPointOne, bisectors[i], snapPoint);
                        }
                    }

                    if (bisectorSegment != null)
                    {
                        // chamferPointTwo depends on snapPoint, not on the bisector segment. The
                        // segment only gates this step and becomes the return value.
                        pointWasFound = FindSecondChamferPoint(secondLine, cornerPoint, snapPoint, chamferPointOne, out chamferPointTwo, out pointData);
                    }

                    if (!pointWasFound)
                    {
                        bisectorSegment = null;
                    }
                }

                // The distance fitted but no valid second point was found. pointData is a fresh
                // object with IsValid true and no cut points, which sets it apart from the
                // distance failure below.
                if (!pointWasFound)
                {
                    bisectorSegment = null;
                    pointData = new PointData();
                    pointData.IsValid = true;
                }
            }
            else
            {
                // The distance could not be laid off, so pointData reports IsValid false and
                // carries no points.
                pointData = new PointData();
                pointData.IsValid = false;
            }

            return bisectorSegment;
        }

        /// <summary>
        /// Finds the point on the line through firstLine's start and end that lies at the given
        /// distance from the corner and between the line's start and the corner. If there is none,
        /// distancePoint stays null. Writing the point as start + t(end - start), the squared
        /// distance to the corner gives a quadratic in t, whose coefficients are built below.
        /// </summary>
        private static void GetPointAtDistance(IxtadorLine line, float distance, IxtadorPoint cornerPoint, out IxtadorPoint distancePoint)
        {
            distancePoint = null;

            IxtadorPoint linePoint = null;

            IxtadorPoint lineStart = LineHelper.GetIxtadorStartPoint(line);
            IxtadorPoint lineEnd = LineHelper.GetIxtadorEndPoint(line);

            // delta is the line's direction vector, and offset is the vector from the corner to
            // the line's start.
            double deltaX = (double)KnownPropertyHelper.GetX(lineEnd) - (double)KnownPropertyHelper.GetX(lineStart);
            double deltaY = (double)KnownPropertyHelper.GetY(lineEnd) - (double)KnownPropertyHelper.GetY(lineStart);
            double offsetX = (double)KnownPropertyHelper.GetX(lineStart) - (double)KnownPropertyHelper.GetX(cornerPoint);
            double offsetY = (double)KnownPropertyHelper.GetY(lineStart) - (double)KnownPropertyHelper.GetY(cornerPoint);

            // Quadratic in the line parameter for the points at the given distance from the corner
            double a = deltaX * deltaX + deltaY * deltaY;
            // Expanding |offset + t delta|^2 = distance^2 gives a t^2 + b t + c = 0. Example:
            // start (10, 0), end and corner at (0, 0), distance 3: a = 100, b = -200, c = 91, and
            // the roots are t = 0.7 and t = 1.3.
            double b = 2d * deltaX * offsetX + 2d * deltaY * offsetY;
            double c = offsetX * offsetX + offsetY * offsetY - distance * distance;

            double[] coefficients = new double[] { a, b, c };

            // a and b both zero means a zero-length line, where t has no effect, so no root is
            // sought and the result stays null.
            if (a != 0d || b != 0d)
            {
                ComplexNumber[] roots = PolynomialHelper.GetRoots(coefficients);

                for (int i = 0; i < roots.Length; i++)
                {
                    // Only real roots are points on the line. A circle of radius distance that
                    // misses the line gives complex roots and no point.
                    if (ComplexNumberHelper.GetImaginaryPart(ref roots[i]) == 0d)
                    {
                        float parameter = (float)ComplexNumberHelper.GetRealPart(ref roots[i]);
                        linePoint = GetPointOnLine(parameter, lineStart, lineEnd);

                        // t >= 0 keeps the point on the end side of the start. In the example both
                        // roots pass: t = 0.7 gives (3, 0) and t = 1.3 gives (-3, 0).
                        if (parameter >= 0f && linePoint != null)
                        {
                            // Position of the candidate along start to corner. (3, 0) gives 0.7
                            // and is accepted; (-3, 0) gives 1.3, beyond the corner, and is
                            // rejected. With distance 12 the roots are -0.2 and 2.2, both
                            // rejected, so a distance longer than the start-to-corner gap yields
                            // null.
                            float cornerParameter = DataArithmetic.GetIxtadorPointDotProduct(linePoint, lineStart, cornerPoint);

                            if (cornerParameter >= 0f && cornerParameter <= 1f)
                            {
                                // The first accepted root is returned at once; any later root is
                                // not examined.
                                distancePoint = IxtadorPointHelper.Clone(linePoint);
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tests a bisector for the one-distance mode. It is crossed with the line through
        /// chamferPointOne and secondLine's start, and accepted when that crossing lies on
        /// snapPoint's side of both lines. The returned segment runs from the corner to the
        /// crossing itself, unlike the snap-placed version, which derives its end from a start
        /// point.
        /// </summary>
        private static IxtadorLine GetBisectorSegment(IxtadorLine firstLine, IxtadorLine secondLine, IxtadorPoint cornerPoint, IxtadorPoint chamferPointOne, LineEquation bisector, IxtadorPoint snapPoint)
        {
            IxtadorPoint secondStart = LineHelper.GetIxtadorStartPoint(secondLine);
            IxtadorLine bisectorSegment = null;

            IxtadorPoint bisectorPoint = DataArithmetic.GetIxtadorIntersectionPointWithLine(bisector, chamferPointOne, secondStart);

            if (bisectorPoint != null)
            {
                LineEquation firstEquation = DataArithmetic.GetIxtadorLineSegmentLineEquation(firstLine);
                LineEquation secondEquation = DataArithmetic.GetIxtadorLineSegmentLineEquation(secondLine);

                double snapSideFirst = DataArithmetic.GetEquationValueSignAtIxtadorPoint(firstEquation, snapPoint);
                double snapSideSecond = DataArithmetic.GetEquationValueSignAtIxtadorPoint(secondEquation, snapPoint);
                double pointSideFirst = DataArithmetic.GetEquationValueSignAtIxtadorPoint(firstEquation, bisectorPoint);
                double pointSideSecond = DataArithmetic.GetEquationValueSignAtIxtadorPoint(secondEquation, bisectorPoint);

                // A zero sign, meaning either point lies on the line, counts as being on the same
                // side.
                if (snapSideFirst * pointSideFirst >= 0d && snapSideSecond * pointSideSecond >= 0d)
                {
                    bisectorSegment = (IxtadorLine)ShapeHelper.CreateIxtadorShape(IxtadorShapeType.kLine);
                    IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(bisectorSegment), cornerPoint);
                    IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(bisectorSegment), bisectorPoint);
                }
            }

            return bisectorSegment;
        }

        /// <summary>
        /// Takes the line from chamferPointOne through snapPoint and crosses it with secondLine's
        /// line. Example: corner (0, 0), chamferPointOne (3, 0) and snapPoint (2, 1) give a cut
        /// with slope -1, which meets the y axis at (0, 3).
        /// </summary>
        private static bool FindSecondChamferPoint(IxtadorLine secondLine, IxtadorPoint cornerPoint, IxtadorPoint snapPoint, IxtadorPoint chamferPointOne, out IxtadorPoint chamferPointTwo, out PointData pointData)
        {
            chamferPointTwo = null;
            pointData = null;

            bool pointWasFound = false;

            IxtadorPoint secondStart = LineHelper.GetIxtadorStartPoint(secondLine);

            LineEquation secondEquation = DataArithmetic.GetIxtadorLineSegmentLineEquation(secondLine);
            LineEquation chamferEquation = DataArithmetic.GetIxtadorLineEquation(chamferPointOne, snapPoint);

            chamferPointTwo = DataArithmetic.GetIxtadorIntersectionPoint(chamferEquation, secondEquation);

            // Position of the crossing from the corner toward secondLine's start. With that start
            // at (0, 10) the example gives 0.3. Values outside 0 to 1 put the second cut point
            // behind the corner or past the start vertex, and the method returns false.
            float parameter = DataArithmetic.GetIxtadorPointDotProduct(chamferPointTwo, cornerPoint, secondStart);

            if (parameter >= 0f)
            {
                if (parameter <= 1f)
                {
                    pointWasFound = true;

                    // Unlike the symmetric snap-placed cut, TempDistance1 is the requested
                    // distance and TempDistance2 follows from snapPoint. In the example both are
                    // 3, but snapPoint (2, 2) would give the cut point (0, 6) and a second
                    // distance of 6.
                    pointData = new PointData();
                    pointData.TempPoint1 = chamferPointOne;
                    pointData.TempDistance1 = DataArithmetic.GetIxtadorPointDistance(cornerPoint, chamferPointOne);
                    pointData.TempPoint2 = chamferPointTwo;
                    pointData.TempDistance2 = DataArithmetic.GetIxtadorPointDistance(cornerPoint, chamferPointTwo);
                    pointData.OriginalPoint = cornerPoint;
                    pointData.IsValid = true;
                }
            }

            return pointWasFound;
        }

        #endregion

        #region Chamfer with two distances

        /// <summary>
        /// Open-polyline chamfer with a separate distance on each line: firstDistance along the
        /// segment firstPoint picked and secondDistance along the segment secondPoint picked. Case
        /// selection, line orientation and vertex splicing are those of the other open overloads;
        /// only the ChamferLines overload differs.
        /// </summary>
        private static IxtadorLine ChamferOpenPolyline(IxtadorPolyline polylineShape, float firstDistance, float secondDistance, IxtadorPoint snapPoint, IxtadorPoint firstPoint, IxtadorPoint secondPoint, List<IxtadorShape> newShapes, List<IxtadorShape> replacedShapes, out PointData pointData)
        {
            pointData = null;

            IxtadorLine chamferLine = null;

            List<IxtadorPoint> points = IxtadorPolylineHelper.GetPolylinePoints(polylineShape);
            List<IxtadorPoint> newPoints = IxtadorPointsListHelper.CreateIxtadorPointsList();

            int firstIndex = GetClosestSegmentIndex(polylineShape, firstPoint);
            int secondIndex = GetClosestSegmentIndex(polylineShape, secondPoint);

            IxtadorLine firstLine = (IxtadorLine)ShapeHelper.CreateIxtadorShape(IxtadorShapeType.kLine);
            IxtadorLine secondLine = (IxtadorLine)ShapeHelper.CreateIxtadorShape(IxtadorShapeType.kLine);

            IxtadorPolyline tempShape = (IxtadorPolyline)IxtadorPolylineHelper.Clone(polylineShape);

            IxtadorPoint chamferPointOne;
            IxtadorPoint chamferPointTwo;

            // Neighbour case: firstDistance is laid off from the shared vertex along segment
            // firstIndex, and secondDistance along segment secondIndex.
            if (firstIndex == secondIndex - 1)
            {
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex + 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex + 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex));

                chamferLine = ChamferLines(firstLine, secondLine, firstDistance, secondDistance, LineHelper.GetIxtadorEndPoint(firstLine), snapPoint, out chamferPointOne, out chamferPointTwo, out pointData);

                if (chamferLine != null)
                {
                    // Example with P0..P3, firstIndex 0 and secondIndex 1: P0, C1, C2, P2, P3,
                    // where C1 is firstDistance and C2 is secondDistance from P1.
                    for (int i = 0; i < firstIndex + 1; i++)
                    {
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                    }

                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));
                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));

                    for (int i = secondIndex + 1; i < IxtadorPointsListHelper.GetIxtadorPointsListCount(points); i++)
                    {
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                    }
                }
            }
            else if (firstIndex == secondIndex + 1)
            {
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex + 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex + 1));

                chamferLine = ChamferLines(firstLine, secondLine, firstDistance, secondDistance, LineHelper.GetIxtadorEndPoint(firstLine), snapPoint, out chamferPointOne, out chamferPointTwo, out pointData);

                if (chamferLine != null)
                {
                    // Example with secondIndex 0 and firstIndex 1: P0, C2, C1, P2, P3.
                    for (int i = 0; i < secondIndex + 1; i++)
                    {
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                    }

                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));
                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));

                    for (int i = firstIndex + 1; i < IxtadorPointsListHelper.GetIxtadorPointsListCount(points); i++)
                    {
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                    }
                }
            }
            else if (firstIndex == 0 && secondIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(points) - 2)
            {
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex + 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex + 1));

                IxtadorPolylineHelper.SetIsClosed(tempShape, true);

                IxtadorPoint intersectionPoint = GetLinesIntersectionPoint(firstLine, secondLine);

                float firstParameter = DataArithmetic.GetIxtadorPointDotProduct(intersectionPoint, LineHelper.GetIxtadorStartPoint(firstLine), LineHelper.GetIxtadorEndPoint(firstLine));
                float secondParameter = DataArithmetic.GetIxtadorPointDotProduct(intersectionPoint, LineHelper.GetIxtadorStartPoint(secondLine), LineHelper.GetIxtadorEndPoint(secondLine));

                // Both positions may be zero but not negative; otherwise no chamfer is made and
                // pointData stays null.
                if (intersectionPoint != null && firstParameter >= 0f && secondParameter >= 0f)
                {
                    chamferLine = ChamferLines(firstLine, secondLine, firstDistance, secondDistance, intersectionPoint, snapPoint, out chamferPointOne, out chamferPointTwo, out pointData);

                    if (chamferLine != null)
                    {
                        // Example with P0..P3, firstIndex 0 and secondIndex 2: P1, P2, C2, C1, and
                        // the clone is closed.
                        for (int i = 1; i < IxtadorPointsListHelper.GetIxtadorPointsListCount(points) - 1; i++)
                        {
                            IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                        }

                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));
                    }
                }
            }
            else if (firstIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(points) - 2 && secondIndex == 0)
            {
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex + 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex + 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex));

                IxtadorPolylineHelper.SetIsClosed(tempShape, true);

                IxtadorPoint intersectionPoint = GetLinesIntersectionPoint(firstLine, secondLine);

                float firstParameter = DataArithmetic.GetIxtadorPointDotProduct(intersectionPoint, LineHelper.GetIxtadorStartPoint(firstLine), LineHelper.GetIxtadorEndPoint(firstLine));
                float secondParameter = DataArithmetic.GetIxtadorPointDotProduct(intersectionPoint, LineHelper.GetIxtadorStartPoint(secondLine), LineHelper.GetIxtadorEndPoint(secondLine));

                if (intersectionPoint != null && firstParameter >= 0f && secondParameter >= 0f)
                {
                    chamferLine = ChamferLines(firstLine, secondLine, firstDistance, secondDistance, intersectionPoint, snapPoint, out chamferPointOne, out chamferPointTwo, out pointData);

                    if (chamferLine != null)
                    {
                        for (int i = 1; i < IxtadorPointsListHelper.GetIxtadorPointsListCount(points) - 1; i++)
                        {
                            IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                        }

                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));
                    }
                }
            }

            // Only a successful chamfer fills newPoints; pointData can still be set when the
            // distances did not fit.
            if (IxtadorPointsListHelper.GetIxtadorPointsListCount(newPoints) > 1)
            {
                IxtadorPolylineHelper.SetIxtadorPolylinePoints(tempShape, newPoints);

                ShapeListHelper.AddIxtadorShapeToList(newShapes, tempShape);
            }

            if (chamferLine != null)
            {
                ShapeListHelper.AddIxtadorShapeToList(replacedShapes, polylineShape);
            }

            return chamferLine;
        }

        /// <summary>
        /// Closed-polyline chamfer with two distances. The corner cases, their order and the
        /// rotated layouts are those of the other closed overloads, with both distances forwarded
        /// to ChamferLines.
        /// </summary>
        private static IxtadorLine ChamferClosedPolyline(IxtadorPolyline polylineShape, float firstDistance, float secondDistance, IxtadorPoint snapPoint, IxtadorPoint firstPoint, IxtadorPoint secondPoint, List<IxtadorShape> newShapes, List<IxtadorShape> replacedShapes, out PointData pointData)
        {
            pointData = null;

            IxtadorLine chamferLine = null;

            List<IxtadorPoint> points = IxtadorPolylineHelper.GetPolylinePoints(polylineShape);
            List<IxtadorPoint> newPoints = IxtadorPointsListHelper.CreateIxtadorPointsList();

            int firstIndex = GetClosestSegmentIndex(polylineShape, firstPoint);
            int secondIndex = GetClosestSegmentIndex(polylineShape, secondPoint);

            IxtadorLine firstLine = (IxtadorLine)ShapeHelper.CreateIxtadorShape(IxtadorShapeType.kLine);
            IxtadorLine secondLine = (IxtadorLine)ShapeHelper.CreateIxtadorShape(IxtadorShapeType.kLine);

            IxtadorPolyline tempShape = (IxtadorPolyline)IxtadorPolylineHelper.Clone(polylineShape);
            ShapeHelper.AddManipulator(tempShape, ManipulatorHelper.CreateIxtadorManipulator(IxtadorManipulatorType.kHidden));

            IxtadorPoint chamferPointOne;
            IxtadorPoint chamferPointTwo;

            // Corner at points[0]: firstDistance goes along segment 0 and secondDistance along the
            // closing segment.
            if (firstIndex == 0 && secondIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(points) - 1)
            {
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex + 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, 0));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, 0));

                chamferLine = ChamferLines(firstLine, secondLine, firstDistance, secondDistance, LineHelper.GetIxtadorEndPoint(firstLine), snapPoint, out chamferPointOne, out chamferPointTwo, out pointData);

                if (chamferLine != null)
                {
                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));

                    for (int i = firstIndex + 1; i < secondIndex + 1; i++)
                    {
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                    }

                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));
                }
            }
            else if (secondIndex == 0 && firstIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(points) - 1)
            {
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, 0));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex + 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, 0));

                chamferLine = ChamferLines(firstLine, secondLine, firstDistance, secondDistance, LineHelper.GetIxtadorEndPoint(firstLine), snapPoint, out chamferPointOne, out chamferPointTwo, out pointData);

                if (chamferLine != null)
                {
                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));

                    for (int i = secondIndex + 1; i < firstIndex + 1; i++)
                    {
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                    }

                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));
                }
            }
            else if (firstIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(points) - 2 && secondIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(points) - 1)
            {
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex + 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, 0));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex));

                chamferLine = ChamferLines(firstLine, secondLine, firstDistance, secondDistance, LineHelper.GetIxtadorEndPoint(firstLine), snapPoint, out chamferPointOne, out chamferPointTwo, out pointData);

                if (chamferLine != null)
                {
                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));

                    for (int i = 0; i < firstIndex + 1; i++)
                    {
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                    }

                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));
                }
            }
            else if (firstIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(points) - 1 && secondIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(points) - 2)
            {
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, 0));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex + 1));

                chamferLine = ChamferLines(firstLine, secondLine, firstDistance, secondDistance, LineHelper.GetIxtadorEndPoint(firstLine), snapPoint, out chamferPointOne, out chamferPointTwo, out pointData);

                if (chamferLine != null)
                {
                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));

                    for (int i = 0; i < secondIndex + 1; i++)
                    {
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                    }

                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));
                }
            }
            else if (firstIndex == secondIndex - 1)
            {
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex + 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex + 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex));

                chamferLine = ChamferLines(firstLine, secondLine, firstDistance, secondDistance, LineHelper.GetIxtadorEndPoint(firstLine), snapPoint, out chamferPointOne, out chamferPointTwo, out pointData);

                if (chamferLine != null)
                {
                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));

                    for (int i = secondIndex + 1; i < IxtadorPointsListHelper.GetIxtadorPointsListCount(points); i++)
                    {
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                    }

                    for (int i = 0; i < firstIndex + 1; i++)
                    {
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                    }

                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));
                }
            }
            else if (firstIndex == secondIndex + 1)
            {
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex + 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(points, firstIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(points, secondIndex + 1));

                chamferLine = ChamferLines(firstLine, secondLine, firstDistance, secondDistance, LineHelper.GetIxtadorEndPoint(firstLine), snapPoint, out chamferPointOne, out chamferPointTwo, out pointData);

                if (chamferLine != null)
                {
                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));

                    for (int i = firstIndex + 1; i < IxtadorPointsListHelper.GetIxtadorPointsListCount(points); i++)
                    {
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                    }

                    for (int i = 0; i < secondIndex + 1; i++)
                    {
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(points, i)));
                    }

                    IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));
                }
            }

            // Both lists change only after a successful chamfer.
            if (IxtadorPointsListHelper.GetIxtadorPointsListCount(newPoints) > 1)
            {
                IxtadorPolylineHelper.SetIxtadorPolylinePoints(tempShape, newPoints);

                ShapeListHelper.AddIxtadorShapeToList(newShapes, tempShape);
                ShapeListHelper.AddIxtadorShapeToList(replacedShapes, polylineShape);
            }

            return chamferLine;
        }

        /// <summary>
        /// Joins two open polylines at end segments with firstDistance on the first polyline's end
        /// line and secondDistance on the second's. Both distances are measured from the
        /// intersection of the two end segment lines. The layouts and the strict position check
        /// match the other two-polyline overloads.
        /// </summary>
        private static IxtadorLine ChamferPolylines(IxtadorPolyline firstPolyline, IxtadorPolyline secondPolyline, float firstDistance, float secondDistance, IxtadorPoint snapPoint, IxtadorPoint firstPoint, IxtadorPoint secondPoint, List<IxtadorShape> newShapes, List<IxtadorShape> replacedShapes, out PointData pointData)
        {
            pointData = null;

            IxtadorLine chamferLine = null;
            List<IxtadorPoint> newPoints = IxtadorPointsListHelper.CreateIxtadorPointsList();
            IxtadorPolyline tempShape = (IxtadorPolyline)IxtadorPolylineHelper.Clone(firstPolyline);
            List<IxtadorPoint> firstPoints = IxtadorPolylineHelper.GetPolylinePoints(firstPolyline);
            List<IxtadorPoint> secondPoints = IxtadorPolylineHelper.GetPolylinePoints(secondPolyline);

            int firstIndex = GetClosestSegmentIndex(firstPolyline, firstPoint);
            int secondIndex = GetClosestSegmentIndex(secondPolyline, secondPoint);

            IxtadorLine firstLine = null;
            IxtadorLine secondLine = null;

            IxtadorPoint chamferPointOne = null;
            IxtadorPoint chamferPointTwo = null;

            // A first-segment pick orients the line from A1 out to A0; a last-segment pick orients
            // it from A[n-2] out to A[n-1].
            if (firstIndex == 0)
            {
                firstLine = (IxtadorLine)ShapeHelper.CreateIxtadorShape(IxtadorShapeType.kLine);
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(firstPoints, 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(firstPoints, 0));
            }
            else if (firstIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(firstPoints) - 2)
            {
                firstLine = (IxtadorLine)ShapeHelper.CreateIxtadorShape(IxtadorShapeType.kLine);
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(firstPoints, IxtadorPointsListHelper.GetIxtadorPointsListCount(firstPoints) - 2));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(firstLine), IxtadorPointsListHelper.GetIxtadorPoint(firstPoints, IxtadorPointsListHelper.GetIxtadorPointsListCount(firstPoints) - 1));
            }

            if (secondIndex == 0)
            {
                secondLine = (IxtadorLine)ShapeHelper.CreateIxtadorShape(IxtadorShapeType.kLine);
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(secondPoints, 1));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(secondPoints, 0));
            }
            else if (secondIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(secondPoints) - 2)
            {
                secondLine = (IxtadorLine)ShapeHelper.CreateIxtadorShape(IxtadorShapeType.kLine);
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(secondPoints, IxtadorPointsListHelper.GetIxtadorPointsListCount(secondPoints) - 2));
                IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(secondLine), IxtadorPointsListHelper.GetIxtadorPoint(secondPoints, IxtadorPointsListHelper.GetIxtadorPointsListCount(secondPoints) - 1));
            }

            if (firstLine != null && secondLine != null)
            {
                IxtadorPoint intersectionPoint = GetLinesIntersectionPoint(firstLine, secondLine);

                float firstParameter = DataArithmetic.GetIxtadorPointDotProduct(intersectionPoint, LineHelper.GetIxtadorStartPoint(firstLine), LineHelper.GetIxtadorEndPoint(firstLine));
                float secondParameter = DataArithmetic.GetIxtadorPointDotProduct(intersectionPoint, LineHelper.GetIxtadorStartPoint(secondLine), LineHelper.GetIxtadorEndPoint(secondLine));

                // Strictly positive positions are required before any distance is laid off.
                if (firstParameter > 0f && secondParameter > 0f)
                {
                    chamferLine = ChamferLines(firstLine, secondLine, firstDistance, secondDistance, intersectionPoint, snapPoint, out chamferPointOne, out chamferPointTwo, out pointData);
                }

                if (chamferLine != null)
                {
                    // Start-start join: with three points each, A2, A1, C1, C2, B1, B2.
                    if (firstIndex == 0 && secondIndex == 0)
                    {
                        for (int i = IxtadorPointsListHelper.GetIxtadorPointsListCount(firstPoints) - 1; i > 0; i--)
                        {
                            IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(firstPoints, i)));
                        }

                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));

                        for (int i = 1; i < IxtadorPointsListHelper.GetIxtadorPointsListCount(secondPoints); i++)
                        {
                            IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(secondPoints, i)));
                        }
                    }
                    else if (firstIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(firstPoints) - 2 && secondIndex == 0)
                    {
                        for (int i = 0; i < IxtadorPointsListHelper.GetIxtadorPointsListCount(firstPoints) - 1; i++)
                        {
                            IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(firstPoints, i)));
                        }

                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));

                        for (int i = 1; i < IxtadorPointsListHelper.GetIxtadorPointsListCount(secondPoints); i++)
                        {
                            IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(secondPoints, i)));
                        }
                    }

                    // This test continues the chain above; it tests the second polyline's last segment.
                    else if (firstIndex == 0 && secondIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(secondPoints) - 2)
                    {
                        for (int i = IxtadorPointsListHelper.GetIxtadorPointsListCount(firstPoints) - 1; i > 0; i--)
                        {
                            IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(firstPoints, i)));
                        }

                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));

                        // Start-end join: B is walked backwards from B[m-2], giving A2, A1, C1,
                        // C2, B1, B0.
                        for (int i = IxtadorPointsListHelper.GetIxtadorPointsListCount(secondPoints) - 2; i >= 0; i--)
                        {
                            IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(secondPoints, i)));
                        }
                    }
                    else if (firstIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(firstPoints) - 2 && secondIndex == IxtadorPointsListHelper.GetIxtadorPointsListCount(secondPoints) - 2)
                    {
                        for (int i = 0; i < IxtadorPointsListHelper.GetIxtadorPointsListCount(firstPoints) - 1; i++)
                        {
                            IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(firstPoints, i)));
                        }

                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointOne));
                        IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(chamferPointTwo));

                        for (int i = IxtadorPointsListHelper.GetIxtadorPointsListCount(secondPoints) - 2; i >= 0; i--)
                        {
                            IxtadorPointsListHelper.AddIxtadorPointToList(newPoints, IxtadorPointHelper.Clone(IxtadorPointsListHelper.GetIxtadorPoint(secondPoints, i)));
                        }
                    }

                    if (IxtadorPointsListHelper.GetIxtadorPointsListCount(newPoints) > 1)
                    {
                        IxtadorPolylineHelper.SetIxtadorPolylinePoints(tempShape, newPoints);
                        ShapeListHelper.AddIxtadorShapeToList(newShapes, tempShape);
                    }

                    // Both originals are replaced by the joined clone.
                    ShapeListHelper.AddIxtadorShapeToList(replacedShapes, firstPolyline);
                    ShapeListHelper.AddIxtadorShapeToList(replacedShapes, secondPolyline);
                }
            }

            return chamferLine;
        }

        /// <summary>
        /// Parallel filter for the two-distance mode, with both distances forwarded. A rejected
        /// pair leaves pointData null.
        /// </summary>
        private static IxtadorLine ChamferLines(IxtadorLine firstLine, IxtadorLine secondLine, float firstDistance, float secondDistance, IxtadorPoint cornerPoint, IxtadorPoint snapPoint, out IxtadorPoint chamferPointOne, out IxtadorPoint chamferPointTwo, out PointData pointData)
        {
            chamferPointOne = null;
            chamferPointTwo = null;
            pointData = null;

            IxtadorLine chamferLine = null;

            float firstAngle = DataArithmetic.GetAngleBetweenIxtadorPoints(LineHelper.GetIxtadorStartPoint(firstLine), LineHelper.GetIxtadorEndPoint(firstLine));
            float secondAngle = DataArithmetic.GetAngleBetweenIxtadorPoints(LineHelper.GetIxtadorStartPoint(secondLine), LineHelper.GetIxtadorEndPoint(secondLine));

            if (!MathExtension.IsFloatEqual(firstAngle, secondAngle, AngleTolerance))
            {
                if (!MathExtension.IsFloatEqual(firstAngle + (float)Math.PI, secondAngle, AngleTolerance))
                {
                    chamferLine = ChamferNonParallelLines(firstLine, secondLine, firstDistance, secondDistance, cornerPoint, snapPoint, out chamferPointOne, out chamferPointTwo, out pointData);
                }
            }

            return chamferLine;
        }

        /// <summary>
        /// Lays off each distance on its own line, so both cut points are fixed before any bisector
        /// is tried. The bisector and snapPoint only decide whether the chamfer is accepted and
        /// which line is returned. Both distances must fit; otherwise pointData reports IsValid
        /// false.
        /// </summary>
        private static IxtadorLine ChamferNonParallelLines(IxtadorLine firstLine, IxtadorLine secondLine, float firstDistance, float secondDistance, IxtadorPoint cornerPoint, IxtadorPoint snapPoint, out IxtadorPoint chamferPointOne, out IxtadorPoint chamferPointTwo, out PointData pointData)
        {
            pointData = null;
            chamferPointOne = null;
            chamferPointTwo = null;

            IxtadorLine bisectorSegment = null;
            bool pointWasFound = false;

            // Example: corner (0, 0), lines running to (10, 0) and (0, 10), distances 3 and 5:
            // chamferPointOne is (3, 0) and chamferPointTwo is (0, 5).
            GetPointAtDistance(firstLine, firstDistance, cornerPoint, out chamferPointOne);
            GetPointAtDistance(secondLine, secondDistance, cornerPoint, out chamferPointTwo);

            if (chamferPointOne != null && chamferPointTwo != null)
            {
                LineEquation[] bisectors = DataArithmetic.GetIxtadorAngleBisectorEquations(firstLine, secondLine);

                if (bisectors.Length != 0)
                {
                    for (int i = 0; i < 2; i++)
                    {
                        if (bisectorSegment == null)
                        {
                            bisectorSegment = GetBisectorSegment(firstLine, secondLine, cornerPoint, chamferPointOne, chamferPointTwo, bisectors[i], snapPoint);
                        }
                    }

                    if (bisectorSegment != null)
                    {
                        // FillChamferData always returns true, so once a bisector segment is
                        // accepted the chamfer succeeds.
                        pointWasFound = FillChamferData(cornerPoint, chamferPointOne, chamferPointTwo, out pointData);
                    }

                    if (!pointWasFound)
                    {
                        bisectorSegment = null;
                    }
                }

                // The distances fitted but no bisector matched snapPoint's side. pointData is then
                // valid but holds no points.
                if (!pointWasFound)
                {
                    bisectorSegment = null;
                    pointData = new PointData();
                    pointData.IsValid = true;
                }
            }
            else
            {
                pointData = new PointData();
                pointData.IsValid = false;
            }

            return bisectorSegment;
        }

        /// <summary>
        /// Crosses the bisector with the line through both fixed cut points and accepts it when
        /// that crossing lies on snapPoint's side of both lines. In the example the bisector y = x
        /// meets the cut from (3, 0) to (0, 5) at (15/8, 15/8), and a snap point such as (1, 1)
        /// passes. The other bisector, y = -x, meets it at (7.5, -7.5), below the x axis, so that
        /// one is rejected.
        /// </summary>
        private static IxtadorLine GetBisectorSegment(IxtadorLine firstLine, IxtadorLine secondLine, IxtadorPoint cornerPoint, IxtadorPoint chamferPointOne, IxtadorPoint chamferPointTwo, LineEquation bisector, IxtadorPoint snapPoint)
        {
            IxtadorLine bisectorSegment = null;

            IxtadorPoint bisectorPoint = DataArithmetic.GetIxtadorIntersectionPointWithLine(bisector, chamferPointOne, chamferPointTwo);

            if (bisectorPoint != null)
            {
                LineEquation firstEquation = DataArithmetic.GetIxtadorLineSegmentLineEquation(firstLine);
                LineEquation secondEquation = DataArithmetic.GetIxtadorLineSegmentLineEquation(secondLine);

                double snapSideFirst = DataArithmetic.GetEquationValueSignAtIxtadorPoint(firstEquation, snapPoint);
                double snapSideSecond = DataArithmetic.GetEquationValueSignAtIxtadorPoint(secondEquation, snapPoint);
                double pointSideFirst = DataArithmetic.GetEquationValueSignAtIxtadorPoint(firstEquation, bisectorPoint);
                double pointSideSecond = DataArithmetic.GetEquationValueSignAtIxtadorPoint(secondEquation, bisectorPoint);

                if (snapSideFirst * pointSideFirst >= 0d && snapSideSecond * pointSideSecond >= 0d)
                {
                    bisectorSegment = (IxtadorLine)ShapeHelper.CreateIxtadorShape(IxtadorShapeType.kLine);
                    IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorStartPoint(bisectorSegment), cornerPoint);
                    IxtadorPointHelper.CopyIxtadorPoint(LineHelper.GetIxtadorEndPoint(bisectorSegment), bisectorPoint);
                }
            }

            return bisectorSegment;
        }

        /// <summary>
        /// Packs the two cut points, their distances from the corner and the corner into a valid
        /// PointData. The distances are recomputed from the points, so they reflect the geometry
        /// actually found: 3 and 5 in the example.
        /// </summary>
        private static bool FillChamferData(IxtadorPoint cornerPoint, IxtadorPoint chamferPointOne, IxtadorPoint chamferPointTwo, out PointData pointData)
        {
            bool pointWasFound = true;

            float firstDistance = DataArithmetic.GetIxtadorPointDistance(cornerPoint, chamferPointOne);
            float secondDistance = DataArithmetic.GetIxtadorPointDistance(cornerPoint, chamferPointTwo);

            pointData = new PointData();
            pointData.TempPoint1 = chamferPointOne;
            pointData.TempDistance1 = firstDistance;
            pointData.TempPoint2 = chamferPointTwo;
            pointData.TempDistance2 = secondDistance;
            pointData.OriginalPoint = cornerPoint;
            pointData.IsValid = true;

            return pointWasFound;
        }

        #endregion

        #region IxtadorLine Helpers

        /// <summary>
        /// Intersects the infinite lines through both segments and returns the point on firstLine's
        /// line, as start + t(end - start). With s the starts and d the directions, t = ((s1 -
        /// s2).x d2.y - (s1 - s2).y d2.x) / (d1.y d2.x - d1.x d2.y).
        /// </summary>
        private static IxtadorPoint GetLinesIntersectionPoint(IxtadorLine firstLine, IxtadorLine secondLine)
        {
            float startDiffX = KnownPropertyHelper.GetX(LineHelper.GetIxtadorStartPoint(firstLine)) - KnownPropertyHelper.GetX(LineHelper.GetIxtadorStartPoint(secondLine));
            float secondDeltaY = KnownPropertyHelper.GetY(LineHelper.GetIxtadorEndPoint(secondLine)) - KnownPropertyHelper.GetY(LineHelper.GetIxtadorStartPoint(secondLine));
            float startDiffY = KnownPropertyHelper.GetY(LineHelper.GetIxtadorStartPoint(firstLine)) - KnownPropertyHelper.GetY(LineHelper.GetIxtadorStartPoint(secondLine));
            float secondDeltaX = KnownPropertyHelper.GetX(LineHelper.GetIxtadorEndPoint(secondLine)) - KnownPropertyHelper.GetX(LineHelper.GetIxtadorStartPoint(secondLine));
            float firstDeltaY = KnownPropertyHelper.GetY(LineHelper.GetIxtadorEndPoint(firstLine)) - KnownPropertyHelper.GetY(LineHelper.GetIxtadorStartPoint(firstLine));
            float firstDeltaX = KnownPropertyHelper.GetX(LineHelper.GetIxtadorEndPoint(firstLine)) - KnownPropertyHelper.GetX(LineHelper.GetIxtadorStartPoint(firstLine));

            float numeratorOne = startDiffX * secondDeltaY;
            float numeratorTwo = startDiffY * secondDeltaX;
            float dividerOne = firstDeltaY * secondDeltaX;
            float dividerTwo = firstDeltaX * secondDeltaY;

            // Example: first line (4, 0) to (2, 0), second line (0, 3) to (0, 1). The numerators
            // are -8 and 0 and the dividers 0 and 4, so t = -8 / -4 = 2, giving (0, 0). Parallel
            // lines make the divider zero, and float division then gives an infinite or NaN t
            // rather than an exception.
            return GetPointOnLine((numeratorOne - numeratorTwo) / (dividerOne - dividerTwo), LineHelper.GetIxtadorStartPoint(firstLine), LineHelper.GetIxtadorEndPoint(firstLine));
        }

        /// <summary>
        /// Returns the index i of the segment from points[i] to points[i + 1] that is nearest to
        /// point. For a closed polyline, the closing segment from the last vertex back to points[0]
        /// counts as index count - 1. Segment 0 is read unconditionally, so the polyline needs at
        /// least two points.
        /// </summary>
        private static int GetClosestSegmentIndex(IxtadorPolyline polylineShape, IxtadorPoint point)
        {
            List<IxtadorPoint> points = IxtadorPolylineHelper.GetPolylinePoints(polylineShape);

            float smallestDistance = DataArithmetic.GetIxtadorPointToSegmentDistance(point, IxtadorPointsListHelper.GetIxtadorPoint(points, 0), IxtadorPointsListHelper.GetIxtadorPoint(points, 1));
            int index = 0;

            // For a closed polyline the loop runs one step further, and the modulo wraps index
            // count to points[0]. Example with four closed points: limit is 5, and i = 2, 3, 4
            // test segments 1, 2 and 3, the last being P3 to P0.
            int limit = IxtadorPolylineHelper.GetIsClosed(polylineShape) ? IxtadorPointsListHelper.GetIxtadorPointsListCount(points) + 1 : IxtadorPointsListHelper.GetIxtadorPointsListCount(points);

            for (int i = 2; i < limit; i++)
            {
                float distanceToSegment = DataArithmetic.GetIxtadorPointToSegmentDistance(point, IxtadorPointsListHelper.GetIxtadorPoint(points, (i - 1) % IxtadorPointsListHelper.GetIxtadorPointsListCount(points)), IxtadorPointsListHelper.GetIxtadorPoint(points, i % IxtadorPointsListHelper.GetIxtadorPointsListCount(points)));

                // Strict less-than keeps the lower index on ties, so a pick exactly on a shared
                // vertex resolves to the earlier segment; in a closed polyline, a pick on P0
                // resolves to segment 0.
                if (distanceToSegment < smallestDistance)
                {
                    smallestDistance = distanceToSegment;
                    index = i - 1;
                }
            }

            return index;
        }

        #endregion

        #region IxtadorPoint

        /// <summary>
        /// Linear interpolation between start and end: t = 0 gives start, t = 1 gives end, and
        /// values outside that range extend the line. Example: t = 0.7 from (10, 0) to (0, 0) gives
        /// (3, 0).
        /// </summary>
        private static IxtadorPoint GetPointOnLine(float parameter, IxtadorPoint start, IxtadorPoint end)
        {
            IxtadorPoint tempIxtadorPoint = IxtadorPointHelper.CreateIxtadorPoint();

            KnownPropertyHelper.SetY(tempIxtadorPoint, parameter * (KnownPropertyHelper.GetY(end) - KnownPropertyHelper.GetY(start)) + KnownPropertyHelper.GetY(start));
            KnownPropertyHelper.SetX(tempIxtadorPoint, parameter * (KnownPropertyHelper.GetX(end) - KnownPropertyHelper.GetX(start)) + KnownPropertyHelper.GetX(start));

            return tempIxtadorPoint;
        }

        #endregion

        /// <summary>
        /// Public entry for the snap-placed chamfer. polylineShape is searched with firstPoint and
        /// shape with secondPoint, and the cut passes through snapPoint. Only polyline shapes are
        /// handled; anything else returns null, with pointData null and both lists untouched.
        /// </summary>
        public static IxtadorLine CreateChamfer(IxtadorPolyline polylineShape, IxtadorShape shape, IxtadorPoint snapPoint, IxtadorPoint firstPoint, IxtadorPoint secondPoint, List<IxtadorShape> newShapes,
            List<IxtadorShape> replacedShapes, out PointData pointData)
        {
            pointData = null;

            IxtadorLine chamferLine = null;

            switch (ShapeHelper.GetIxtadorShapeType(shape))
            {
                case IxtadorShapeType.kPolyline:
                    IxtadorPolyline shapePolyline = (IxtadorPolyline)shape;

                    // Reference equality: both picks on the same polyline object mean a corner
                    // within it. The closed flag then selects the rotating variant or the splicing
                    // variant.
                    if (ReferenceEquals(polylineShape, shapePolyline))
                    {
                        if (IxtadorPolylineHelper.GetIsClosed(polylineShape))
                        {
                            chamferLine = ChamferClosedPolyline(polylineShape, snapPoint, firstPoint, secondPoint, newShapes, replacedShapes, out pointData);
                        }
                        else
                        {
                            chamferLine = ChamferOpenPolyline(polylineShape, snapPoint, firstPoint, secondPoint, newShapes, replacedShapes, out pointData);
                        }
                    }
                    else if (!IxtadorPolylineHelper.GetIsClosed(polylineShape))
                    {
                        if (!IxtadorPolylineHelper.GetIsClosed(shapePolyline))
                        {
                            chamferLine = ChamferPolylines(polylineShape, shapePolyline, snapPoint, firstPoint, secondPoint, newShapes, replacedShapes, out pointData);
                        }
                    }

                    break;
            }

            return chamferLine;
        }

        /// <summary>
        /// Public entry for the one-distance chamfer. It dispatches as the snap-placed overload
        /// does, with distance laid off along the segment picked by firstPoint.
        /// </summary>
        public static IxtadorLine CreateChamfer(IxtadorPolyline polylineShape, IxtadorShape shape, float distance, IxtadorPoint snapPoint, IxtadorPoint firstPoint, IxtadorPoint secondPoint, List<IxtadorShape> newShapes,
            List<IxtadorShape> replacedShapes, out PointData pointData)
        {
            pointData = null;

            IxtadorLine chamferLine = null;

            switch (ShapeHelper.GetIxtadorShapeType(shape))
            {
                case IxtadorShapeType.kPolyline:
                    IxtadorPolyline shapePolyline = (IxtadorPolyline)shape;

                    if (ReferenceEquals(polylineShape, shapePolyline))
                    {
                        if (IxtadorPolylineHelper.GetIsClosed(polylineShape))
                        {
                            chamferLine = ChamferClosedPolyline(polylineShape, distance, snapPoint, firstPoint, secondPoint, newShapes, replacedShapes, out pointData);
                        }
                        else
                        {
                            chamferLine = ChamferOpenPolyline(polylineShape, distance, snapPoint, firstPoint, secondPoint, newShapes, replacedShapes, out pointData);
                        }
                    }
                    else if (!IxtadorPolylineHelper.GetIsClosed(polylineShape) && !IxtadorPolylineHelper.GetIsClosed(shapePolyline))
                    {
                        chamferLine = ChamferPolylines(polylineShape, shapePolyline, distance, snapPoint, firstPoint, secondPoint, newShapes, replacedShapes, out pointData);
                    }

                    break;
            }

            return chamferLine;
        }

        /// <summary>
        /// Public entry for the two-distance chamfer: firstDistance applies to the segment picked
        /// by firstPoint and secondDistance to the segment picked by secondPoint. Dispatch is as in
        /// the other overloads.
        /// </summary>
        public static IxtadorLine CreateChamfer(IxtadorPolyline polylineShape, IxtadorShape shape, float firstDistance, float secondDistance, IxtadorPoint snapPoint, IxtadorPoint firstPoint, IxtadorPoint secondPoint, List<IxtadorShape> newShapes,
            List<IxtadorShape> replacedShapes, out PointData pointData)
        {
            pointData = null;

            IxtadorLine chamferLine = null;

            switch (ShapeHelper.GetIxtadorShapeType(shape))
            {
                case IxtadorShapeType.kPolyline:
                    IxtadorPolyline shapePolyline = (IxtadorPolyline)shape;

                    if (ReferenceEquals(polylineShape, shapePolyline))
                    {
                        if (IxtadorPolylineHelper.GetIsClosed(polylineShape))
                        {
                            chamferLine = ChamferClosedPolyline(polylineShape, firstDistance, secondDistance, snapPoint, firstPoint, secondPoint, newShapes, replacedShapes, out pointData);
                        }
                        else
                        {
                            chamferLine = ChamferOpenPolyline(polylineShape, firstDistance, secondDistance, snapPoint, firstPoint, secondPoint, newShapes, replacedShapes, out pointData);
                        }
                    }
                    else if (!IxtadorPolylineHelper.GetIsClosed(polylineShape))
                    {
                        if (!IxtadorPolylineHelper.GetIsClosed(shapePolyline))
                        {
                            chamferLine = ChamferPolylines(polylineShape, shapePolyline, firstDistance, secondDistance, snapPoint, firstPoint, secondPoint, newShapes, replacedShapes, out pointData);
                        }
                    }

                    break;
            }

            return chamferLine;
        }
    }
}
