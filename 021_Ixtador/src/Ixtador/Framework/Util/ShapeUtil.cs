using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Ixtador.Framework.Util
{
    /// <summary>
    /// Collection of static methods for <see cref="IxtadorShape"/> and <see cref="IxtadorRectangle"/> instances.
    /// </summary>
    public sealed class ShapeUtil
    {
        private ShapeUtil()
        {

        }

        /// <summary>
        /// Returns a <see cref="IxtadorPoint"/> on the <see cref="IxtadorEllipticalArc"/> 
        /// specified by <paramref name="angle"/>.
        /// </summary>
        /// <param name="arc">The <see cref="IxtadorEllipticalArc"/> used to calculate the point.</param>
        /// <param name="angle">The angle in radians used to pick the point.</param>
        private static IxtadorPoint GetPointFromEllipticalArc(IxtadorEllipticalArc arc, float angle)
        {
            IxtadorPoint point = new IxtadorPoint();
            float maj = arc.MajorLength;
            // MinorAxis is used as a ratio of the major axis, not a length. Majoraxis 10 and
            // MinorAxis 0.5 give a minor semi-axis of 5.
            float min = arc.RatioMinorMajor * maj;
            // Parametric ellipse rotated by OrientationAngle: the point (maj*cos a, min*sin a) is
            // rotated, then offset by the center. Both angles are in radians.
            point.X = (float)(arc.Center.X + maj * Math.Cos(angle) * Math.Cos(arc.AxisAngle) -
                min * Math.Sin(angle) * Math.Sin(arc.AxisAngle));
            point.Y = (float)(arc.Center.Y + maj * Math.Cos(angle) * Math.Sin(arc.AxisAngle) +
                min * Math.Sin(angle) * Math.Cos(arc.AxisAngle));
            return point;
        }

        private static float GetMinimumSize(IxtadorRectangle sectionBoundary, SortDirection sortDirection) // minimum size of the matching shape section boundary to create anchor points
        {
            // This fallback applies only when sectionBoundary is null.
            float minimumSize = 313.0f; // allow anchor points no closer than 50 mils

            if (sectionBoundary != null)
            {
                switch (sortDirection)
                {
                    case SortDirection.LeftToRight:
                    case SortDirection.RightToLeft:
                        minimumSize = sectionBoundary.Width;
                        break;
                    case SortDirection.TopToBottom:
                    case SortDirection.BottomToTop:
                        minimumSize = sectionBoundary.Height;
                        break;
                }

                // A zero-width or zero-height boundary would give a zero strip size downstream, so
                // 1.0 is used instead.
                if (minimumSize <= 0.0)
                {
                    minimumSize = 1.0f; // minimum spacing of 1 mil
                }
            }

            return minimumSize;
        }

        private static void AddSectionBoxesHorizontalized(IxtadorRectangle sectionBoundary, float tolerancePercentage, SortDirection sortDirection, List<IxtadorRectangle> sectionBoxList)
        {
            // The percentage is capped at the full width, so any value above 100 gives one strip
            // covering the whole width plus a closing strip.
            float sectionWidth = sectionBoundary.Width;
            float executionLimit = sectionWidth * tolerancePercentage / 100.0f;
            if (executionLimit > sectionWidth)
            {
                executionLimit = sectionWidth;
            }
            float xPosition = 0.0f;
            // Truncates the strip count to whole strips. With width 1000 and 30 percent,
            // each strip is 300 wide and 1000/300 = 3.33 truncates to 3, so three strips of
            // 300 are added and then a last strip of 100 closes the remainder. With 25 percent the
            // count is 4, and the closing strip has zero width.
            int limit = (int)(sectionWidth / executionLimit);
            int index = 0;
            if (sortDirection == SortDirection.LeftToRight)
            {
                while (index < limit)
                {
                    IxtadorRectangle shapeBoundary = new IxtadorRectangle();
                    shapeBoundary.LowerLeftCorner.Set(sectionBoundary.LowerLeftCorner.X + xPosition, sectionBoundary.LowerLeftCorner.Y);
                    xPosition += executionLimit;
                    shapeBoundary.UpperRightCorner.Set(sectionBoundary.LowerLeftCorner.X + xPosition, sectionBoundary.UpperRightCorner.Y);
                    sectionBoxList.Add(shapeBoundary);
                    index++;
                }
                // The closing strip always runs from the last cut to the far edge. It is added
                // even when the loop has already reached that edge.
                IxtadorRectangle shapeBoundaryLast = new IxtadorRectangle();
                shapeBoundaryLast.LowerLeftCorner.Set(sectionBoundary.LowerLeftCorner.X + xPosition, sectionBoundary.LowerLeftCorner.Y);
                shapeBoundaryLast.UpperRightCorner.Set(sectionBoundary.UpperRightCorner.X, sectionBoundary.UpperRightCorner.Y);
                sectionBoxList.Add(shapeBoundaryLast);
            }
            else if (sortDirection == SortDirection.RightToLeft)
            {
                while (index < limit)
                {
                    IxtadorRectangle shapeBoundary = new IxtadorRectangle();
                    shapeBoundary.UpperRightCorner.Set(sectionBoundary.UpperRightCorner.X - xPosition, sectionBoundary.UpperRightCorner.Y);
                    xPosition += executionLimit;
                    shapeBoundary.LowerLeftCorner.Set(sectionBoundary.UpperRightCorner.X - xPosition, sectionBoundary.LowerLeftCorner.Y);
                    sectionBoxList.Add(shapeBoundary);
                    index++;
                }
                // Mirror of the left to right case. Cuts are measured leftward from the right
                // edge, and the closing strip always ends at the left edge.
                IxtadorRectangle shapeBoundaryLast = new IxtadorRectangle();
                shapeBoundaryLast.UpperRightCorner.Set(sectionBoundary.UpperRightCorner.X - xPosition, sectionBoundary.UpperRightCorner.Y);
                shapeBoundaryLast.LowerLeftCorner.Set(sectionBoundary.LowerLeftCorner.X, sectionBoundary.LowerLeftCorner.Y);
                sectionBoxList.Add(shapeBoundaryLast);
            }
        }

        private static void AddSectionBoxesVerticalized(IxtadorRectangle sectionBoundary, float tolerancePercentage, SortDirection sortDirection, List<IxtadorRectangle> sectionBoxList)
        {
            // The percentage is capped at the full height, so any value above 100 gives one strip
            // covering the whole height plus a closing strip.
            float sectionHeigth = sectionBoundary.Height;
            float executionLimit = sectionHeigth * tolerancePercentage / 100.0f;
            if (executionLimit > sectionHeigth)
            {
                executionLimit = sectionHeigth;
            }
            float yPosition = 0.0f;
            // Same truncation as the horizontal split. With height 500 and 40 percent the strip
            // height is 200, 500/200 = 2.5 gives two strips, reaching y + 400, and the
            // closing strip then covers the remaining 100.
            int limit = (int)(sectionHeigth / executionLimit);
            int index = 0;
            if (sortDirection == SortDirection.BottomToTop)
            {
                while (index < limit)
                {
                    IxtadorRectangle shapeBoundary = new IxtadorRectangle();
                    shapeBoundary.LowerLeftCorner.Set(sectionBoundary.LowerLeftCorner.X, sectionBoundary.LowerLeftCorner.Y + yPosition);
                    yPosition += executionLimit;
                    shapeBoundary.UpperRightCorner.Set(sectionBoundary.UpperRightCorner.X, sectionBoundary.LowerLeftCorner.Y + yPosition);
                    sectionBoxList.Add(shapeBoundary);
                    index++;
                }
                // The closing strip always reaches the top edge and is added even when its height
                // is zero.
                IxtadorRectangle shapeBoundaryLast = new IxtadorRectangle();
                shapeBoundaryLast.LowerLeftCorner.Set(sectionBoundary.LowerLeftCorner.X, sectionBoundary.LowerLeftCorner.Y + yPosition);
                shapeBoundaryLast.UpperRightCorner.Set(sectionBoundary.UpperRightCorner.X, sectionBoundary.UpperRightCorner.Y);
                sectionBoxList.Add(shapeBoundaryLast);
            }
            else if (sortDirection == SortDirection.TopToBottom)
            {
                while (index < limit)
                {
                    IxtadorRectangle shapeBoundary = new IxtadorRectangle();
                    shapeBoundary.UpperRightCorner.Set(sectionBoundary.UpperRightCorner.X, sectionBoundary.UpperRightCorner.Y - yPosition);
                    yPosition += executionLimit;
                    shapeBoundary.LowerLeftCorner.Set(sectionBoundary.LowerLeftCorner.X, sectionBoundary.UpperRightCorner.Y - yPosition);
                    sectionBoxList.Add(shapeBoundary);
                    index++;
                }
                // The closing strip always reaches the bottom edge of the section boundary.
                IxtadorRectangle shapeBoundaryLast = new IxtadorRectangle();
                shapeBoundaryLast.UpperRightCorner.Set(sectionBoundary.UpperRightCorner.X, sectionBoundary.UpperRightCorner.Y - yPosition);
                shapeBoundaryLast.LowerLeftCorner.Set(sectionBoundary.LowerLeftCorner.X, sectionBoundary.LowerLeftCorner.Y);
                sectionBoxList.Add(shapeBoundaryLast);
            }
        }

        private static IxtadorPoint[] GetAnchorPoints(IxtadorText textShape)
        {
            if (textShape.UpLeftBoundaryPoint != null) // alignment box exists
            {
                if (textShape.LowRightBoundaryPoint != null) // alignment box exists
                {
                    // The corners are in the text's unrotated frame. UR and LL are built by mixing
                    // the X and Y values of the two stored boundary points.
                    IxtadorPoint[] anchorPoints = new IxtadorPoint[4]; // UL, UR, LR, LL
                    Matrix rotationTransform = textShape.TransformationMatrix;
                    anchorPoints[0] = textShape.UpLeftBoundaryPoint; // UL

                    anchorPoints[1] = new IxtadorPoint(textShape.LowRightBoundaryPoint.X, textShape.UpLeftBoundaryPoint.Y); // UR

                    anchorPoints[2] = textShape.LowRightBoundaryPoint;  // LR

                    anchorPoints[3] = new IxtadorPoint(textShape.UpLeftBoundaryPoint.X, textShape.LowRightBoundaryPoint.Y); // LL

                    // The TransformationMatrix getter hands out a Matrix that this method disposes
                    // after use, so the getter must return a fresh instance and never a shared
                    // one.
                    PointUtil.TransformPoints(rotationTransform, anchorPoints);
                    rotationTransform.Dispose();
                    return anchorPoints;
                }
            }

            // Returns null unless both boundary points exist. Callers check for null before
            // indexing.
            return null;
        }

        private static IxtadorPoint FindIntersectionOfTwoLines(IxtadorPoint point11, IxtadorPoint point12, IxtadorPoint point21, IxtadorPoint point22, bool doExtend = false)
        {
            // The first pair gives an unbounded line; the second is a segment unless doExtend.
            IxtadorPoint intersection = new IxtadorPoint();
            IntersectionTypes type = PointUtil.CheckLineIntersection(point11, point12, point21, point22, intersection);
            bool onSecond = (type & (IntersectionTypes.InnerB | IntersectionTypes.OnStartB | IntersectionTypes.OnEndB)) != 0;

            return (type != IntersectionTypes.None && (doExtend || onSecond)) ? intersection : null;
        }

        /// <summary>
        /// forms the anchor point list of <paramref name="textShape"/>
        /// each midpoint is formed by linear averaging
        /// </summary>
        /// <param name="textShape"> text whose list of anchor points will be formed</param>
        /// <returns></returns>
        private static List<IxtadorPoint> GetAnchorPointListRaw(IxtadorText textShape)
        {
            // The X and Y values of CursorPosition are swapped when building each IxtadorPoint,
            // which is why Y appears first in every constructor below.
            CursorPosition[] anchorPoints = textShape.GetCursorPositionData();
            List<IxtadorPoint> anchorPointsTransformed = new List<IxtadorPoint>();

            CursorPosition previousAnchorPoint = new CursorPosition();

            for (int idx = 0; idx < anchorPoints.Length; idx++)
            {
                CursorPosition anchorPoint = anchorPoints[idx];

                // Each start point closes the previous line. The code adds the midpoint between
                // that line's start and its last anchor (only the Y values are averaged), then the
                // last anchor itself, and then the new start.
                if (anchorPoint.StartOfNewLine)
                {
                    if (idx != 0)
                    {
                        CursorPosition tempAnchorPoint = anchorPoints[idx - 1];
                        anchorPointsTransformed.Add(
                            new IxtadorPoint(
                                (previousAnchorPoint.StartY + tempAnchorPoint.StartY) / 2.0f,
                                previousAnchorPoint.StartX));

                        anchorPointsTransformed.Add(
                            new IxtadorPoint(tempAnchorPoint.StartY, tempAnchorPoint.StartX)); // inserting the end of the last line
                    }

                    previousAnchorPoint = anchorPoint;

                    anchorPointsTransformed.Add(new IxtadorPoint(anchorPoint.StartY, anchorPoint.StartX));
                }
                else if (idx == anchorPoints.Length - 1) // last line is added
                {
                    CursorPosition lastAnchorPoint = anchorPoints[idx];

                    anchorPointsTransformed.Add(
                            new IxtadorPoint((previousAnchorPoint.StartY + lastAnchorPoint.StartY) / 2.0f, previousAnchorPoint.StartX));

                    anchorPointsTransformed.Add(new IxtadorPoint(lastAnchorPoint.StartY, lastAnchorPoint.StartX));
                }
            }

            // The points are transformed in place into the text's rotated frame before the matrix
            // is disposed.
            Matrix rotationTransform = textShape.TransformationMatrix;

            foreach (var item in anchorPointsTransformed)
            {
                item.Transform(rotationTransform);
            }
            rotationTransform.Dispose();
            return anchorPointsTransformed;
        }

        /// <summary>
        /// Always succeeds, because a line always has both endpoints.
        /// </summary>
        private static bool GetStartEndPointsForLine(IxtadorLine line, IxtadorPoint startPoint, IxtadorPoint endPoint)
        {
            startPoint.CopyFrom(line.StartPoint);
            endPoint.CopyFrom(line.EndPoint);

            return true;
        }

        private static bool GetStartEndPointsForArc(IxtadorEllipticalArc arc, IxtadorPoint startPoint, IxtadorPoint endPoint)
        {
            IxtadorPoint start = GetPointFromEllipticalArc(arc, arc.StartAngle);
            IxtadorPoint end = GetPointFromEllipticalArc(arc, arc.StartAngle + arc.SweepAngle);
            startPoint.CopyFrom(start);
            endPoint.CopyFrom(end);

            return true;
        }

        private static bool GetStartEndPointsForPolyline(IxtadorPolyline polyline, IxtadorPoint startPoint, IxtadorPoint endPoint)
        {
            if (polyline.Vertices.Count > 1)
            {
                startPoint.CopyFrom(polyline.Vertices[0]);

                // A closed polyline ends where it starts, so both points are set from the first
                // vertex.
                IxtadorPoint end = polyline.IsClosed
                    ? polyline.Vertices[0]
                    : polyline.Vertices[polyline.Vertices.Count - 1];

                endPoint.CopyFrom(end);

                return true;
            }

            return false;
        }

        private static bool GetStartEndPointsForBezierPath(IxtadorBezierPath path, IxtadorPoint startPoint, IxtadorPoint endPoint)
        {
            IList<IxtadorPoint> points = path.Points;
            int count = points.Count;
            if (count > 1)
            {
                startPoint.CopyFrom(points[0]);
                endPoint.CopyFrom(points[points.Count - 1]);
                return true;
            }

            return false;
        }

        private static bool GetStartEndPointsForPath(IxtadorPath path, IxtadorPoint startPoint, IxtadorPoint endPoint)
        {
            IList<Subpath> subpathList = path.SubpathList;
            int count = subpathList.Count;
            // An empty path is reported as undeterminable.
            if (count > 0)
            {
                startPoint.CopyFrom(path.StartPoint);

                // A closed path returns to its StartPoint. Otherwise the path ends at the end of
                // its last subpath.
                IxtadorPoint end = path.Closed
                    ? path.StartPoint
                    : subpathList[count - 1].SubpathEndPoint;

                endPoint.CopyFrom(end);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Swaps the endpoints on the clone, so the line runs the other way.
        /// </summary>
        private static IxtadorLine GetDeepClonedLine(IxtadorLine original)
        {
            IxtadorLine clone = (IxtadorLine)original.Clone();
            clone.StartPoint = IxtadorPoint.Clone(original.EndPoint);
            clone.EndPoint = IxtadorPoint.Clone(original.StartPoint);

            return clone;
        }

        private static IxtadorEllipticalArc GetDeepClonedArc(IxtadorEllipticalArc original)
        {
            IxtadorEllipticalArc clone = (IxtadorEllipticalArc)original.Clone();
            // Swaps start and end by beginning at the old end angle and sweeping back. With start
            // 0.5 and sweep 1.0 the result is start 1.5 and sweep -1.0.
            clone.StartAngle = original.StartAngle + original.SweepAngle;
            clone.SweepAngle = -original.SweepAngle;
            return clone;
        }

        private static IxtadorBezierPath GetDeepClonedBezierPath(IxtadorBezierPath original)
        {
            IxtadorBezierPath clone = (IxtadorBezierPath)original.Clone();
            // The points are copied before Clear, because the reversal reads from the copy while
            // it refills the clone's own list.
            List<IxtadorPoint> points = new List<IxtadorPoint>(clone.Points);
            clone.Points.Clear();
            for (int index = points.Count - 1; index >= 0; index--)
            {
                clone.Points.Add(points[index]);
            }

            // The connection modes are reversed as well, so each one stays paired with the same
            // segment as the points.
            IList<BezierConnectionMode> connections = new List<BezierConnectionMode>(clone.ConnectionModes);

            clone.ConnectionModes.Clear();
            for (int index = connections.Count - 1; index >= 0; index--)
            {
                clone.ConnectionModes.Add(connections[index]);
            }

            return clone;
        }

        private static IxtadorPolyline GetDeepClonedPolyline(IxtadorPolyline original)
        {
            IxtadorPolyline clone = (IxtadorPolyline)original.Clone();
            // This reverses the clone's list in place. That reverses the original too whenever
            // Clone shares the Vertices.
            clone.Vertices.Reverse();
            return clone;
        }

        private static IxtadorPath GetDeepClonedPath(IxtadorPath original)
        {
            IxtadorPath clone = (IxtadorPath)original.Clone();
            IList<Subpath> originalSubpathList = original.SubpathList;
            List<Subpath> subpathList = new List<Subpath>();

            // The subpaths are walked from last to first, so the reversed path visits them in the
            // opposite order. Each subpath is reversed by GetReversedShape and then reversed again
            // by a type-specific clone.
            for (int index = originalSubpathList.Count - 1; index >= 0; index--)
            {
                IxtadorShape shapeReversed = GetReversedShape(original, index);
                // Subpath types other than Polyline, EllipticalArc and BezierPath are dropped from
                // the reversed path.
                if (originalSubpathList[index].SubpathType == SubpathType.Polyline)
                {
                    PolylineSubpath sub = new PolylineSubpath(GetDeepClonedPolyline((IxtadorPolyline)shapeReversed));
                    subpathList.Add(sub);
                }
                else if (originalSubpathList[index].SubpathType == SubpathType.EllipticalArc)
                {
                    EllipticalArcSubpath sub = new EllipticalArcSubpath(GetDeepClonedArc((IxtadorEllipticalArc)shapeReversed));
                    subpathList.Add(sub);
                }
                else if (originalSubpathList[index].SubpathType == SubpathType.BezierPath)
                {
                    BezierSubpath sub = new BezierSubpath(GetDeepClonedBezierPath((IxtadorBezierPath)shapeReversed));
                    subpathList.Add(sub);
                }
            }

            // The reversed path starts where the original ended. An empty SubpathList makes this
            // index -1.
            clone.StartPoint = new IxtadorPoint(originalSubpathList[originalSubpathList.Count - 1].SubpathEndPoint);
            clone.SubpathList.Clear();
            clone.AddSubpaths(subpathList);

            return clone;
        }

        private static IxtadorShape GetReversedShape(IxtadorPath path, int orderIdx)
        {
            IxtadorPoint endPoint = new IxtadorPoint();
            // A subpath starts at the end of the one before it. The first subpath starts at the
            // path's StartPoint.
            if (orderIdx == 0)
            {
                endPoint.CopyFrom(path.StartPoint);
            }
            else
            {
                endPoint.CopyFrom(path.SubpathList[orderIdx - 1].SubpathEndPoint); // last endPoint is now startPoint
            }

            return path.SubpathList[orderIdx].GetShape(endPoint);
        }

        /// <summary>
        /// TextUtil's names: a new shape from the shape factory, and the arc of a text-data arc
        /// record (relative end and centre, as a CBN arc command).
        /// </summary>
        public static IxtadorShape CreateIxtadorShape(IxtadorShapeType shapeType) { return Ixtador.Framework.Factory.ShapeFactory.CreateShape(shapeType); }
        public static IxtadorEllipticalArc GetEllipticalArcFromTextData(float currentX, float currentY, float relativeEndX, float relativeEndY, float relativeCenterX, float relativeCenterY) { return LogoUtil.ArcFromCbn(currentX, currentY, relativeEndX, relativeEndY, relativeCenterX, relativeCenterY); }

        /// <summary>
        /// Creates a deep clone of the specified shape list.
        /// </summary>
        /// <param name="shapeList">
        /// The shape list to clone.
        /// </param>
        /// <returns>
        /// A new shape list that is deeply cloned from the original shape list.
        /// </returns>
        public static IList<IxtadorShape> CreateDeepClone(IEnumerable<IxtadorShape> shapeList)
        {
            PagedList<IxtadorShape> result = new PagedList<IxtadorShape>();
            foreach (IxtadorShape shape in shapeList)
            {
                result.Add(shape.Clone());
            }

            return result;
        }

        /// <summary>
        /// Calculates the width of the boundary of the specified shape list.
        /// </summary>
        /// <param name="shapeList">
        /// The shape list.
        /// </param>
        /// <param name="width">
        /// The determined width.
        /// </param>
        /// <returns>
        /// true: the boundary was determined successfully
        /// false: the boundary was not determined
        /// </returns>
        public static bool BoundaryWidth(IEnumerable<IxtadorShape> shapeList, ref float width)
        {
            // The point objects are reused by every BoundaryLowerLeftCorner and BoundaryUpperRightCorner call.
            // The float sentinels mark that no shape has reported yet.
            IxtadorPoint pointMin = new IxtadorPoint(float.MaxValue, float.MaxValue);
            float xMin = float.MaxValue;

            IxtadorPoint pointMax = new IxtadorPoint(float.MinValue, float.MinValue);
            float xMax = float.MinValue;

            foreach (IxtadorShape shape in shapeList)
            {
                // Determining X-Width
                if (shape.BoundaryLowerLeftCorner(pointMin))
                {
                    if (pointMin.X < xMin)
                    {
                        xMin = pointMin.X;
                    }
                }

                if (shape.BoundaryUpperRightCorner(pointMax))
                {
                    if (pointMax.X > xMax)
                    {
                        xMax = pointMax.X;
                    }
                }
            }

            // An empty list, or a list where no shape reports coordinates, leaves width unchanged
            // and returns false.
            if (xMin != float.MaxValue && xMax != float.MinValue)
            {
                width = xMax - xMin;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Calculates the height of the boundary of the specified shape list.
        /// </summary>
        /// <param name="shapeList">
        /// The shape list.
        /// </param>
        /// <param name="height">
        /// The determined height.
        /// </param>
        /// <returns>
        /// true: the boundary was determined successfully
        /// false: the boundary was not determined
        /// </returns>
        public static bool BoundaryHeight(IEnumerable<IxtadorShape> shapeList, ref float height)
        {
            IxtadorPoint pointMin = new IxtadorPoint(float.MaxValue, float.MaxValue);
            float yMin = float.MaxValue;

            IxtadorPoint pointMax = new IxtadorPoint(float.MinValue, float.MinValue);
            float yMax = float.MinValue;

            foreach (IxtadorShape shape in shapeList)
            {
                // Determining Y-Height
                if (shape.BoundaryLowerLeftCorner(pointMin))
                {
                    if (pointMin.Y < yMin)
                    {
                        yMin = pointMin.Y;
                    }
                }

                if (shape.BoundaryUpperRightCorner(pointMax))
                {
                    if (pointMax.Y > yMax)
                    {
                        yMax = pointMax.Y;
                    }
                }
            }

            if (yMin != float.MaxValue && yMax != float.MinValue)
            {
                height = yMax - yMin;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines the boundary of the specified shape list and sets the resulting
        /// boundary in the specified shape boundary rectangle.
        /// </summary>
        /// <param name="shapeList">
        /// An <see cref="IList{T}"/> of <see cref="IxtadorShape"/> whose boundary needs to be determined.
        /// </param>
        /// <param name="shapeBoundary">
        /// A <see cref="IxtadorRectangle"/> containing the boundary of the specified <paramref name="shapeList"/>.
        /// </param>
        /// <returns>
        /// true if boundary was successfully determined; otherwise false.
        /// </returns>
        public static bool Boundary(IEnumerable<IxtadorShape> shapeList, IxtadorRectangle shapeBoundary)
        {
            IxtadorPoint pointMin = new IxtadorPoint(float.MaxValue, float.MaxValue);
            // Uses ±32000 as sentinels rather than the float limits. Coordinates beyond ±32000 are
            // never taken as a minimum or maximum, and a real extreme equal to 32000 or -32000 is
            // indistinguishable from "none found".
            float xMin = 32000.0F;
            float yMin = 32000.0F;

            IxtadorPoint pointMax = new IxtadorPoint(float.MinValue, float.MinValue);
            float xMax = -32000.0F;
            float yMax = -32000.0F;

            foreach (IxtadorShape shape in shapeList)
            {
                if (shape.BoundaryLowerLeftCorner(pointMin))
                {
                    if (pointMin.X < xMin)
                    {
                        xMin = pointMin.X;
                    }

                    if (pointMin.Y < yMin)
                    {
                        yMin = pointMin.Y;
                    }
                }

                if (shape.BoundaryUpperRightCorner(pointMax))
                {
                    if (pointMax.X > xMax)
                    {
                        xMax = pointMax.X;
                    }

                    if (pointMax.Y > yMax)
                    {
                        yMax = pointMax.Y;
                    }
                }
            }

            // All four sides must have been set. Otherwise shapeBoundary is left untouched.
            if (xMin != 32000.0F && yMin != 32000.0F && xMax != -32000.0F && yMax != -32000.0F)
            {
                shapeBoundary.LowerLeftCorner.X = xMin;
                shapeBoundary.LowerLeftCorner.Y = yMin;
                shapeBoundary.UpperRightCorner.X = xMax;
                shapeBoundary.UpperRightCorner.Y = yMax;
                return true;
            }

            return false;
        }

        /// <summary>
        /// best case complexity for the aglorithm above is O(n) where n is the number of shapes if the extreme pointes are 
        /// in the first shape- the worst case complexity is O(n) where all the shapes needs to be parsed. not in a N*N like scenario.
        /// </summary>
        /// <param name="shapeList"></param>
        /// <param name="shapeFlags"></param>
        /// <param name="shapeBoundary"></param>
        /// <returns></returns>
        public static bool BoundaryWithoutShapeFlags(
            IEnumerable<IxtadorShape> shapeList,
            IxtadorShapeFlags shapeFlags,
            IxtadorRectangle shapeBoundary)
        {
            IxtadorPoint pointMin = new IxtadorPoint(float.MaxValue, float.MaxValue);
            float xMin = 32000.0F;
            float yMin = 32000.0F;

            IxtadorPoint pointMax = new IxtadorPoint(float.MinValue, float.MinValue);
            float xMax = -32000.0F;
            float yMax = -32000.0F;

            foreach (IxtadorShape shape in shapeList)
            {
                // Skips any shape that has at least one of the given flags set.
                if ((shape.ShapeFlag & shapeFlags) == 0)
                {
                    if (shape.BoundaryLowerLeftCorner(pointMin))
                    {
                        if (pointMin.X < xMin)
                        {
                            xMin = pointMin.X;
                        }

                        if (pointMin.Y < yMin)
                        {
                            yMin = pointMin.Y;
                        }
                    }

                    if (shape.BoundaryUpperRightCorner(pointMax))
                    {
                        if (pointMax.X > xMax)
                        {
                            xMax = pointMax.X;
                        }

                        if (pointMax.Y > yMax)
                        {
                            yMax = pointMax.Y;
                        }
                    }
                }
            }

            if (xMin != 32000.0F && yMin != 32000.0F && xMax != -32000.0F && yMax != -32000.0F)
            {
                shapeBoundary.LowerLeftCorner.X = xMin;
                shapeBoundary.LowerLeftCorner.Y = yMin;
                shapeBoundary.UpperRightCorner.X = xMax;
                shapeBoundary.UpperRightCorner.Y = yMax;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines the boundary around all the shapes in the specified
        /// shape document.
        /// </summary>
        /// <param name="document">
        /// Shape document to compute the boundaries of.
        /// </param>
        /// <param name="shapeBoundary">
        /// On return, this instance will contain the computed boundary
        /// rectangle around the shape document.
        /// </param>
        /// <returns>
        /// true, if a valid shape boundary was determined; false otherwise.
        /// </returns>
        public static bool Boundary(ShapeDocument document, IxtadorRectangle shapeBoundary)
        {
            IxtadorPoint pointMin = new IxtadorPoint(float.MaxValue, float.MaxValue);
            float xMin = 32000.0F;
            float yMin = 32000.0F;

            IxtadorPoint pointMax = new IxtadorPoint(float.MinValue, float.MinValue);
            float xMax = -32000.0F;
            float yMax = -32000.0F;

            IList<IxtadorLayer> layerStack = document.LayerList;
            // Every layer is included, and shapes are taken in layer order.
            for (int index = 0; index < layerStack.Count; index++)
            {
                IList<IxtadorShape> shapeList = layerStack[index].ShapeList;
                for (int numShapes = 0; numShapes < shapeList.Count; numShapes++)
                {
                    IxtadorShape shape = shapeList[numShapes];

                    if (shape.BoundaryLowerLeftCorner(pointMin))
                    {
                        if (pointMin.X < xMin)
                        {
                            xMin = pointMin.X;
                        }

                        if (pointMin.Y < yMin)
                        {
                            yMin = pointMin.Y;
                        }
                    }

                    if (shape.BoundaryUpperRightCorner(pointMax))
                    {
                        if (pointMax.X > xMax)
                        {
                            xMax = pointMax.X;
                        }

                        if (pointMax.Y > yMax)
                        {
                            yMax = pointMax.Y;
                        }
                    }
                }
            }

            if (xMin != 32000.0F && yMin != 32000.0F && xMax != -32000.0F && yMax != -32000.0F)
            {
                shapeBoundary.LowerLeftCorner.X = xMin;
                shapeBoundary.LowerLeftCorner.Y = yMin;
                shapeBoundary.UpperRightCorner.X = xMax;
                shapeBoundary.UpperRightCorner.Y = yMax;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines the boundary around all the shapes in the specified
        /// shape document.
        /// </summary>
        /// <param name="document">
        /// Shape document to compute the boundaries of.
        /// </param>
        /// <param name="shapeFlags">
        /// Only consider shapes that do not have any of the specified
        /// shape flags.
        /// </param>
        /// <param name="shapeBoundary">
        /// On return, this instance will contain the computed boundary
        /// rectangle around the shape document.
        /// </param>
        /// <returns>
        /// true, if a valid shape boundary was determined; false otherwise.
        /// </returns>
        public static bool BoundaryWithoutShapeFlags(
            ShapeDocument document,
            IxtadorShapeFlags shapeFlags,
            IxtadorRectangle shapeBoundary)
        {
            IxtadorPoint pointMin = new IxtadorPoint(float.MaxValue, float.MaxValue);
            float xMin = 32000.0F;
            float yMin = 32000.0F;
            IxtadorPoint pointMax = new IxtadorPoint(float.MinValue, float.MinValue);
            float xMax = -32000.0F;
            float yMax = -32000.0F;
            IList<IxtadorLayer> layerStack = document.LayerList;
            for (int index = 0; index < layerStack.Count; index++)
            {
                IList<IxtadorShape> shapeList = layerStack[index].ShapeList;
                for (int numShapes = 0; numShapes < shapeList.Count; numShapes++)
                {
                    IxtadorShape shape = shapeList[numShapes];
                    // Skips shapes having any of the given flags, as in the list overload.
                    if ((shape.ShapeFlag & shapeFlags) == 0)
                    {
                        if (shape.BoundaryLowerLeftCorner(pointMin))
                        {
                            if (pointMin.X < xMin)
                            {
                                xMin = pointMin.X;
                            }

                            if (pointMin.Y < yMin)
                            {
                                yMin = pointMin.Y;
                            }
                        }

                        if (shape.BoundaryUpperRightCorner(pointMax))
                        {
                            if (pointMax.X > xMax)
                            {
                                xMax = pointMax.X;
                            }

                            if (pointMax.Y > yMax)
                            {
                                yMax = pointMax.Y;
                            }
                        }
                    }
                }
            }

            if (xMin != 32000.0F && yMin != 32000.0F && xMax != -32000.0F && yMax != -32000.0F)
            {
                shapeBoundary.LowerLeftCorner.X = xMin;
                shapeBoundary.LowerLeftCorner.Y = yMin;
                shapeBoundary.UpperRightCorner.X = xMax;
                shapeBoundary.UpperRightCorner.Y = yMax;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines the minimum x-coordinate of the boundary of the specified shapes.
        /// </summary>
        /// <param name="shapeList">
        /// The <see cref="IxtadorShape"/> objects to base the boundary calculation on.
        /// </param>
        /// <param name="minimumX">
        /// On return, this variable will contain the resulting minimum boundary X-coordinate.
        /// </param>
        /// <returns>
        /// true, if the boundary was valid; false otherwise.
        /// </returns>
        public static bool BoundaryMinimumX(IEnumerable<IxtadorShape> shapeList, ref float minimumX)
        {
            float boundary = 32000.0F;
            // xMin is passed by ref, so each shape sees the value left by the previous one. The
            // result relies on BoundaryMinimumX reporting a shape's own extreme rather than a running
            // minimum.
            float xMin = 32000.0F;

            foreach (IxtadorShape shape in shapeList)
            {
                if (shape.BoundaryMinimumX(ref xMin))
                {
                    if (xMin < boundary)
                    {
                        boundary = xMin;
                    }
                }
            }

            // Stays at the sentinel when the list is empty or no shape reports, in which case
            // minimumX is left unchanged.
            if (boundary != 32000.0F)
            {
                minimumX = boundary;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines the minimum y-coordinate of the boundary of the specified shapes.
        /// </summary>
        /// <param name="shapeList">
        /// The <see cref="IxtadorShape"/> objects to base the boundary calculation on.
        /// </param>
        /// <param name="minimumY">
        /// On return, this variable will contain the resulting minimum boundary Y-coordinate.
        /// </param>
        /// <returns>
        /// true, if the boundary was valid; false otherwise.
        /// </returns>
        public static bool BoundaryMinimumY(IEnumerable<IxtadorShape> shapeList, ref float minimumY)
        {
            float boundary = 32000.0F;
            float yMin = 32000.0F;

            foreach (IxtadorShape shape in shapeList)
            {
                if (shape.BoundaryMinimumY(ref yMin))
                {
                    if (yMin < boundary)
                    {
                        boundary = yMin;
                    }
                }
            }

            if (boundary != 32000.0F)
            {
                minimumY = boundary;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines the maximum x-coordinate of the boundary of the specified shapes.
        /// </summary>
        /// <param name="shapeList">
        /// The <see cref="IxtadorShape"/> objects to base the boundary calculation on.
        /// </param>
        /// <param name="maximumX">
        /// On return, this variable will contain the resulting maximum boundary X-coordinate.
        /// </param>
        /// <returns>
        /// true, if the boundary was valid; false otherwise.
        /// </returns>
        public static bool BoundaryMaximumX(IEnumerable<IxtadorShape> shapeList, ref float maximumX)
        {
            float boundary = -32000.0F;
            float xMax = -32000.0F;

            foreach (IxtadorShape shape in shapeList)
            {
                // xMax carries over between calls through ref, as in BoundaryMinimumX.
                if (shape.BoundaryMaximumX(ref xMax) && xMax > boundary)
                {
                    boundary = xMax;
                }
            }

            if (boundary != -32000.0F)
            {
                maximumX = boundary;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines the maximum y-coordinate of the boundary of the specified shapes.
        /// </summary>
        /// <param name="shapeList">
        /// The <see cref="IxtadorShape"/> objects to base the boundary calculation on.
        /// </param>
        /// <param name="maximumY">
        /// On return, this variable will contain the resulting maximum boundary Y-coordinate.
        /// </param>
        /// <returns>
        /// true, if the boundary was valid; false otherwise.
        /// </returns>
        public static bool BoundaryMaximumY(IEnumerable<IxtadorShape> shapeList, ref float maximumY)
        {
            float boundary = -32000.0F;
            float yMax = -32000.0F;

            foreach (IxtadorShape shape in shapeList)
            {
                if (shape.BoundaryMaximumY(ref yMax))
                {
                    if (yMax > boundary)
                    {
                        boundary = yMax;
                    }
                }
            }

            if (boundary != -32000.0F)
            {
                maximumY = boundary;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines the lower left corner of the boundary of the specified shapes.
        /// </summary>
        /// <param name="shapeList">
        /// The <see cref="IxtadorShape"/> objects to base the boundary calculation on.
        /// </param>
        /// <param name="lowerLeftCorner">
        /// On return, this parameter will hold the resulting lower left corner of
        /// the boundary.
        /// </param>
        /// <returns>
        /// true, if the lower left corner was valid; false otherwise.
        /// </returns>
        public static bool BoundaryLowerLeftCorner(IEnumerable<IxtadorShape> shapeList, IxtadorPoint lowerLeftCorner)
        {
            IxtadorPoint pointMin = new IxtadorPoint(float.MaxValue, float.MaxValue);
            float xMin = 32000.0F;
            float yMin = 32000.0F;

            foreach (IxtadorShape shape in shapeList)
            {
                if (shape.BoundaryLowerLeftCorner(pointMin))
                {
                    if (pointMin.X < xMin)
                    {
                        xMin = pointMin.X;
                    }

                    if (pointMin.Y < yMin)
                    {
                        yMin = pointMin.Y;
                    }
                }
            }

            if (xMin != 32000.0F && yMin != 32000.0F)
            {
                lowerLeftCorner.X = xMin;
                lowerLeftCorner.Y = yMin;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines the upper right corner of the boundary of the specified shapes.
        /// </summary>
        /// <param name="shapeList">
        /// The <see cref="IxtadorShape"/> objects to base the boundary calculation on.
        /// </param>
        /// <param name="upperRightCorner">
        /// On return, this parameter will hold the resulting upper right corner of
        /// the boundary.
        /// </param>
        /// <returns>
        /// true, if the upper right corner was valid; false otherwise.
        /// </returns>
        public static bool BoundaryUpperRightCorner(IEnumerable<IxtadorShape> shapeList, IxtadorPoint upperRightCorner)
        {
            IxtadorPoint pointMax = new IxtadorPoint(float.MinValue, float.MinValue);
            float xMax = -32000.0F;
            float yMax = -32000.0F;
            foreach (IxtadorShape shape in shapeList)
            {
                if (shape.BoundaryUpperRightCorner(pointMax))
                {
                    if (pointMax.X > xMax)
                    {
                        xMax = pointMax.X;
                    }

                    if (pointMax.Y > yMax)
                    {
                        yMax = pointMax.Y;
                    }
                }
            }

            if (xMax != -32000.0F && yMax != -32000.0F)
            {
                upperRightCorner.X = xMax;
                upperRightCorner.Y = yMax;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines the new start and end point of the specified shape.
        /// </summary>
        /// <param name="shape">
        /// The <see cref="IxtadorShape"/> instance to determine the start and end point of.
        /// </param>
        /// <param name="startPoint">
        /// The resulting start point of <paramref name="shape"/>.
        /// </param>
        /// <param name="endPoint">
        /// The resulting end point of <paramref name="shape"/>.
        /// </param>
        /// <returns>
        /// true, if the start and end point could be determined; false otherwise.
        /// </returns>
        public static bool UpdateEndPoints(IxtadorShape shape, IxtadorPoint startPoint, IxtadorPoint endPoint)
        {
            // Only shape types that have distinct ends are handled. Every other type, including
            // BezierSpline, returns false and leaves both points unchanged.
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.Line:
                    return GetStartEndPointsForLine((IxtadorLine)shape, startPoint, endPoint);

                case IxtadorShapeType.Polyline:
                    return GetStartEndPointsForPolyline((IxtadorPolyline)shape, startPoint, endPoint);

                case IxtadorShapeType.EllipticalArc:
                    return GetStartEndPointsForArc((IxtadorEllipticalArc)shape, startPoint, endPoint);

                case IxtadorShapeType.BezierPath:
                    return GetStartEndPointsForBezierPath((IxtadorBezierPath)shape, startPoint, endPoint);

                case IxtadorShapeType.Path:
                    return GetStartEndPointsForPath((IxtadorPath)shape, startPoint, endPoint);

                default:
                    break;
            }

            return false;
        }

        /// <summary>
        /// Returns a new <see cref="IxtadorShape"/> which is the deep clone of the specified source shape which would have the
        /// opposite direction of the <paramref name="shape"/>.
        /// </summary>
        /// <param name="shape">The shape to be cloned and whose direction would be reversed in the cloned copy.</param>
        public static IxtadorShape GetReversedShape(IxtadorShape shape)
        {
            // Returns null for any type not listed, so callers must check the result.
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.Line:
                    return GetDeepClonedLine((IxtadorLine)shape);
                case IxtadorShapeType.Polyline:
                    return GetDeepClonedPolyline((IxtadorPolyline)shape);
                case IxtadorShapeType.EllipticalArc:
                    return GetDeepClonedArc((IxtadorEllipticalArc)shape);

                case IxtadorShapeType.BezierPath:
                    return GetDeepClonedBezierPath((IxtadorBezierPath)shape);

                case IxtadorShapeType.Path:
                    return GetDeepClonedPath((IxtadorPath)shape);
                default:
                    break;
            }

            return null;
        }

        /// <summary>
        /// Marks the stroked, open-curve types. Everything else, including unknown types, has no
        /// length.
        /// </summary>
        internal static bool HasLength(IxtadorShape shape)
        {
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.Line:
                case IxtadorShapeType.Polyline:
                case IxtadorShapeType.EllipticalArc:
                case IxtadorShapeType.BezierPath:
                case IxtadorShapeType.Spline:
                case IxtadorShapeType.Path:
                    return true;
                case IxtadorShapeType.Text:
                case IxtadorShapeType.Dot:
                case IxtadorShapeType.Image:
                case IxtadorShapeType.Group:
                default:
                    break;
            }

            return false;
        }

        /// <summary>
        /// Moves the specified shapes by the specified increments.
        /// </summary>
        /// <param name="shapeList">
        /// <see cref="IList{T}"/> of <see cref="IxtadorShape"/> instance to move.
        /// </param>
        /// <param name="dx">
        /// Increment of the x-axis.
        /// </param>
        /// <param name="dy">
        /// Increment of the y-axis.
        /// </param>
        public static void Move(IEnumerable<IxtadorShape> shapeList, float dx, float dy)
        {
            foreach (IxtadorShape shape in shapeList)
            {
                shape.Move(dx, dy);
            }
        }

        /// <summary>
        /// Rotates the specified shapes about the origin of of the coordinate system by
        /// the specified <paramref name="angle"/>.
        /// </summary>
        /// <param name="shapeList">
        /// All shapes to rotate.
        /// </param>
        /// <param name="angle">
        /// The <paramref name="angle"/> to rotate around in <b>counterclockwise</b>
        /// direction.
        /// </param>
        public static void Rotate(IEnumerable<IxtadorShape> shapeList, float angle)
        {
            foreach (IxtadorShape shape in shapeList)
            {
                shape.Rotate(angle);
            }
        }

        /// <summary>
        /// Rotates the specified shapes about the specified reference point by
        /// the specified <paramref name="angle"/>.
        /// </summary>
        /// <param name="shapeList">
        /// All shapes to rotate.
        /// </param>
        /// <param name="angle">
        /// The <paramref name="angle"/> to rotate around in <b>counterclockwise</b>
        /// direction.
        /// </param>
        /// <param name="refPoint">
        /// The reference point to rotate around.
        /// </param>
        public static void Rotate(IEnumerable<IxtadorShape> shapeList, float angle, IxtadorPoint refPoint)
        {
            foreach (IxtadorShape shape in shapeList)
            {
                shape.Rotate(angle, refPoint);
            }
        }

        /// <summary>
        /// Scales the specified shapes from the origin of of the coordinate system.
        /// </summary>
        /// <param name="shapeList">
        /// The shapes to scale.
        /// </param>
        /// <param name="scaleFactor">
        /// Scalefactor by which the shape will be scaled.
        /// </param>
        public static void Scale(IEnumerable<IxtadorShape> shapeList, float scaleFactor)
        {
            foreach (IxtadorShape shape in shapeList)
            {
                shape.Scale(scaleFactor);
            }
        }

        /// <summary>
        /// Scales the specified shapes from the origin of of the coordinate system.
        /// </summary>
        /// <param name="shapeList">
        /// The shapes to scale.
        /// </param>
        /// <param name="scaleX">
        /// Scalefactor in x-direction.
        /// </param>
        /// <param name="scaleY">
        /// Scalefactor in y-direction.
        /// </param>
        public static void Scale(IEnumerable<IxtadorShape> shapeList, float scaleX, float scaleY)
        {
            foreach (IxtadorShape shape in shapeList)
            {
                shape.Scale(scaleX, scaleY);
            }
        }

        /// <summary>
        /// Scales the specified shapes from the specified center point.
        /// </summary>
        /// <param name="shapeList">
        /// The shapes to scale.
        /// </param>
        /// <param name="scaleX">
        /// Scalefactor in x-direction.
        /// </param>
        /// <param name="scaleY">
        /// <param name="refPoint">
        /// The reference point whose coordinates remain unchanged after the
        /// scaling operation.
        /// </param>
        /// Scalefactor in y-direction.
        /// </param>
        public static void Scale(IEnumerable<IxtadorShape> shapeList, float scaleX, float scaleY, IxtadorPoint refPoint)
        {
            foreach (IxtadorShape shape in shapeList)
            {
                shape.Scale(scaleX, scaleY, refPoint);
            }
        }

        /// <summary>
        /// Scales the specified shapes from the specified boundary and point.
        /// </summary>
        /// <param name="shapeList">
        /// The shapes to scale.
        /// </param>
        /// <param name="scaleX">
        /// Scalefactor in x-direction.
        /// </param>
        /// <param name="scaleY">
        /// <param name="shapeBoundary">
        /// The bounding rectangle of <paramref name="shapeList"/>.
        /// </param>
        /// <param name="refPoint">
        /// The reference point whose coordinates remain unchanged after the
        /// scaling operation.
        /// </param>
        /// Scalefactor in y-direction.
        /// </param>
        public static void Scale(IEnumerable<IxtadorShape> shapeList, float scaleX, float scaleY, IxtadorRectangle shapeBoundary, IxtadorPoint refPoint)
        {
            foreach (IxtadorShape shape in shapeList)
            {
                shape.Scale(scaleX, scaleY, shapeBoundary, refPoint);
            }
        }

        /// <summary>
        /// Transforms the specified shapes with the transformation operation defined by the specified
        /// coefficients.
        /// </summary>
        /// <param name="shapeList">The shape list to be transformed.</param>
        /// <param name="a">Coefficent to multiply the x-coordinates by.</param>
        /// <param name="b">Coefficent to multiply the x-coordinates by.</param>
        /// <param name="c">Coefficent to multiply the y-coordinates by.</param>
        /// <param name="d">Coefficent to multiply the y-coordinates by.</param>
        /// <param name="xShift">Value to add to the transformed x-coordinates.</param>
        /// <param name="yShift">Value to add to the transformed y-coordinates.</param>
        /// <returns>List of transformed shapes.</returns>
        public static IList<IxtadorShape> Transform(
            IEnumerable<IxtadorShape> shapeList,
            float a,
            float b,
            float c,
            float d,
            float xShift,
            float yShift)
        {
            // Returns new shapes from shape.Transform. Whether the inputs are modified depends on
            // that method, and the result is in input order.
            IList<IxtadorShape> transformedShapeList = new List<IxtadorShape>();
            foreach (IxtadorShape shape in shapeList)
            {
                IxtadorShape clone = shape.Transform(a, b, c, d, xShift, yShift);
                transformedShapeList.Add(clone);
            }

            return transformedShapeList;
        }

        /// <summary>
        /// Determines the boundary around the specified point list and sets the resulting
        /// boundary in the specified shape boundary rectangle.
        /// </summary>
        /// <param name="pointList">
        /// A <see cref="IList{T}"/> of <see cref="IxtadorPoint"/> whose boundary needs to be determined.
        /// </param>
        /// <param name="shapeBoundary">
        /// A <see cref="IxtadorRectangle"/> containing the boundary of the specified <paramref name="pointList"/>.
        /// </param>
        /// <returns>
        /// true if boundary was successfully determined; otherwise false.
        /// </returns>
        public static bool BoundaryOfPointList(IList<IxtadorPoint> pointList, IxtadorRectangle shapeBoundary)
        {
            if (pointList.Count > 0)
            {
                // Starts from the ±32000 sentinels. A list whose points all lie beyond those
                // limits therefore leaves sentinel values on some sides, even though the method
                // still returns true.
                shapeBoundary.LowerLeftCorner.X = 32000.0F;
                shapeBoundary.LowerLeftCorner.Y = 32000.0F;
                shapeBoundary.UpperRightCorner.X = -32000.0F;
                shapeBoundary.UpperRightCorner.Y = -32000.0F;
                for (int idx = 0; idx < pointList.Count; idx++)
                {
                    if (pointList[idx].X < shapeBoundary.LowerLeftCorner.X)
                    {
                        shapeBoundary.LowerLeftCorner.X = pointList[idx].X;
                    }

                    if (pointList[idx].Y < shapeBoundary.LowerLeftCorner.Y)
                    {
                        shapeBoundary.LowerLeftCorner.Y = pointList[idx].Y;
                    }

                    if (pointList[idx].X > shapeBoundary.UpperRightCorner.X)
                    {
                        shapeBoundary.UpperRightCorner.X = pointList[idx].X;
                    }

                    if (pointList[idx].Y > shapeBoundary.UpperRightCorner.Y)
                    {
                        shapeBoundary.UpperRightCorner.Y = pointList[idx].Y;
                    }
                }

                return true;
            }

            // With an empty list, shapeBoundary is left untouched.
            return false;
        }

        /// <summary>
        /// Gets the direction angle, in radians, of the edge from the first point to the second:
        /// turning a polyline by its negative lays that edge along the X axis.
        /// </summary>
        public static float CalculatePolylinePlaneZ(IxtadorPoint point1, IxtadorPoint point2)
        {
            return PointUtil.DirectionAngleTo(point1.X, point1.Y, point2);
        }

        /// <summary>
        /// Turns the polyline's vertices by the angle, in radians, counterclockwise about the
        /// center.
        /// </summary>
        public static void PolylineTrans(IxtadorPolyline polyline, float angle, IxtadorPoint center)
        {
            float centerX = center.X;
            float centerY = center.Y;
            float cos = (float)Math.Cos(angle);
            float sin = (float)Math.Sin(angle);
            foreach (IxtadorPoint vertex in polyline.Vertices)
            {
                float x = vertex.X - centerX;
                float y = vertex.Y - centerY;
                vertex.X = centerX + (x * cos) - (y * sin);
                vertex.Y = centerY + (x * sin) + (y * cos);
            }
        }

        /// <summary>
        /// Sets minimum to the smallest X and Y of the polyline's vertices; false when it has none.
        /// </summary>
        public static bool GetPolylineMinVertex(IxtadorPolyline polyline, IxtadorPoint minimum)
        {
            if (polyline.Vertices.Count == 0)
            {
                return false;
            }
            minimum.X = float.MaxValue;
            minimum.Y = float.MaxValue;
            foreach (IxtadorPoint vertex in polyline.Vertices)
            {
                minimum.X = Math.Min(minimum.X, vertex.X);
                minimum.Y = Math.Min(minimum.Y, vertex.Y);
            }
            return true;
        }

        /// <summary>
        /// Sets maximum to the largest X and Y of the polyline's vertices; false when it has none.
        /// </summary>
        public static bool GetPolylineMaxVertex(IxtadorPolyline polyline, IxtadorPoint maximum)
        {
            if (polyline.Vertices.Count == 0)
            {
                return false;
            }
            maximum.X = float.MinValue;
            maximum.Y = float.MinValue;
            foreach (IxtadorPoint vertex in polyline.Vertices)
            {
                maximum.X = Math.Max(maximum.X, vertex.X);
                maximum.Y = Math.Max(maximum.Y, vertex.Y);
            }
            return true;
        }

        /// <summary>
        /// Sets difference to the height of the polyline's vertices, largest Y less smallest Y;
        /// true when they differ.
        /// </summary>
        public static bool GetMaximumSubtractMinimumYCoordinate(IxtadorPolyline polyline, ref float difference)
        {
            IxtadorPoint minimum = new IxtadorPoint();
            IxtadorPoint maximum = new IxtadorPoint();
            if (!GetPolylineMinVertex(polyline, minimum) || !GetPolylineMaxVertex(polyline, maximum))
            {
                return false;
            }
            difference = maximum.Y - minimum.Y;
            return difference != 0f;
        }

        /// <summary>
        /// Determines if the X- and Y- Ranges of @a shapeToFind crosses or is inside of @a refRectangle
        /// </summary>
        /// <param name="shapeToFind">shape to find inside or crosses of @a refRectangle</param>
        /// <param name="refRectangle">reference rectangle</param>
        public static bool CrossesOrInsideRectangle(IxtadorRectangle shapeToFind, IxtadorRectangle refRectangle)
        {
            // Corners in order LL, LR, UR, UL. Each edge tested pairs consecutive corners, so the
            // edge from UL back to LL is never tested directly.
            List<IxtadorPoint> pointList = new List<IxtadorPoint>();
            pointList.Add(shapeToFind.LowerLeftCorner);
            pointList.Add(new IxtadorPoint(shapeToFind.UpperRightCorner.X, shapeToFind.LowerLeftCorner.Y));
            pointList.Add(shapeToFind.UpperRightCorner);
            pointList.Add(new IxtadorPoint(shapeToFind.LowerLeftCorner.X, shapeToFind.UpperRightCorner.Y));

            if (pointList.Count > 0)
            {
                // Any corner inside the reference rectangle counts as a hit.
                if (refRectangle.ContainsPoint(pointList[0]))
                {
                    return true;
                }

                for (int idx = 1; idx < pointList.Count; idx++)
                {
                    if (refRectangle.IntersectsWithLineSegment(pointList[idx - 1], pointList[idx]))
                    {
                        return true;
                    }

                    if (refRectangle.ContainsPoint(pointList[idx]))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Determines if the X- range of a rectangle is mutually exclusive with
        /// an X-range of another rectangle.
        /// </summary>
        /// <param name="rectangle1">Rectangle 1.</param>
        /// <param name="rectangle2">Rectangle 2.</param>
        /// <returns></returns>
        public static bool IsRectanglesAreMutuallyExclusive(IxtadorRectangle rectangle1, IxtadorRectangle rectangle2)
        {
            bool esit = false;
            // Only the X ranges are compared. Rectangles that touch at an edge are not exclusive,
            // because the test is strictly greater than.
            if (rectangle1.LowerLeftCorner.X > rectangle2.UpperRightCorner.X || rectangle2.LowerLeftCorner.X > rectangle1.UpperRightCorner.X)
            {
                esit = true;
            }

            return esit;
        }

        /// <summary>
        /// Finds a <see cref="IxtadorPointReadOnly"/> instance in the specified shape boundary rectangle according to the
        /// specified reference position.
        /// </summary>
        /// <param name="referenceStyle">The defined location of this <see cref="IxtadorShape"/>.</param>
        /// <param name="shapeBoundary">The bounding box araound the shape.</param>
        /// <returns>A <see cref="IxtadorPointReadOnly"/> based on the specified reference position and the boundary of the shape.</returns>
        public static IxtadorPointReadOnly FindPointOfTheBoundary(
            ReferencePositionStyle referenceStyle,
            IxtadorRectangle shapeBoundary)
        {
            // An unlisted style returns a default IxtadorPointReadOnly instead of null.
            IxtadorPointReadOnly pointFound = new IxtadorPointReadOnly();

            switch (referenceStyle)
            {
                case ReferencePositionStyle.CenterMiddle:
                    pointFound = new IxtadorPointReadOnly(
                        shapeBoundary.Center.X,
                        shapeBoundary.Center.Y,
                        shapeBoundary.Center.Z);
                    break;
                case ReferencePositionStyle.CenterLeft:
                    pointFound = new IxtadorPointReadOnly(
                        shapeBoundary.LowerLeftCorner.X,
                        shapeBoundary.Center.Y,
                        shapeBoundary.Center.Z);
                    break;
                case ReferencePositionStyle.CenterRight:
                    pointFound = new IxtadorPointReadOnly(
                        shapeBoundary.UpperRightCorner.X,
                        shapeBoundary.Center.Y,
                        shapeBoundary.Center.Z);
                    break;
                case ReferencePositionStyle.LowerLeft:
                    pointFound = new IxtadorPointReadOnly(
                        shapeBoundary.LowerLeftCorner.X,
                        shapeBoundary.LowerLeftCorner.Y,
                        shapeBoundary.LowerLeftCorner.Z);
                    break;
                case ReferencePositionStyle.LowerMiddle:
                    pointFound = new IxtadorPointReadOnly(
                        shapeBoundary.Center.X,
                        shapeBoundary.LowerLeftCorner.Y,
                        shapeBoundary.LowerLeftCorner.Z);
                    break;
                case ReferencePositionStyle.LowerRight:
                    pointFound = new IxtadorPointReadOnly(
                        shapeBoundary.UpperRightCorner.X,
                        shapeBoundary.LowerLeftCorner.Y,
                        shapeBoundary.LowerLeftCorner.Z);
                    break;
                case ReferencePositionStyle.UpperLeft:
                    pointFound = new IxtadorPointReadOnly(
                        shapeBoundary.LowerLeftCorner.X,
                        shapeBoundary.UpperRightCorner.Y,
                        shapeBoundary.UpperRightCorner.Z);
                    break;
                case ReferencePositionStyle.UpperMiddle:
                    pointFound = new IxtadorPointReadOnly(
                        shapeBoundary.Center.X,
                        shapeBoundary.UpperRightCorner.Y,
                        shapeBoundary.UpperRightCorner.Z);
                    break;
                case ReferencePositionStyle.UpperRight:
                    pointFound = new IxtadorPointReadOnly(
                        shapeBoundary.UpperRightCorner.X,
                        shapeBoundary.UpperRightCorner.Y,
                        shapeBoundary.UpperRightCorner.Z);
                    break;
                default:
                    break;
            }

            return pointFound;
        }

        /// <summary>
        /// Finds a <see cref="IxtadorPointReadOnly"/> instance in the specified shape according to the location specified by <paramref name="justificationType"/>.
        /// </summary>
        /// <param name="justificationType">
        /// The requested point location based on the shape boundary.
        /// </param>
        /// <param name="shape">
        /// The shape instance to calculate the point for.
        /// </param>
        /// <returns>
        /// A <see cref="IxtadorPoint"/> based on the specified <paramref name="justificationType"/>.
        /// </returns>
        public static IxtadorPointReadOnly FindPointOfShapeAccordingToBoundaryBox(
            ReferencePositionStyle justificationType,
            IxtadorShape shape)
        {
            IxtadorPointReadOnly justifyPoint = null;
            IxtadorRectangle boundary = new IxtadorRectangle();
            if (shape.Boundary(boundary))
            {
                // For the three Center styles, only text shapes get a point. Every other shape
                // returns null for those styles.
                if (justificationType == ReferencePositionStyle.CenterLeft
                    || justificationType == ReferencePositionStyle.CenterMiddle
                    || justificationType == ReferencePositionStyle.CenterRight)
                {
                    if (shape.ShapeType == IxtadorShapeType.Text)
                    {
                        IxtadorText textShape = (IxtadorText)shape;

                        // get anchor Points and full anchor points points
                        IList<IxtadorPoint> textShapePointsFrontEnd = GetAnchorPointListRaw(textShape);
                        IxtadorPoint[] anchorPoints = GetAnchorPoints(textShape);

                        if (anchorPoints != null && anchorPoints.Length > 2)
                        {
                            // These indices assume the raw anchor list ends with midpoint, end of
                            // the last line, and the closing pair. The list needs at least three
                            // entries, or the indexing throws.
                            IxtadorPoint upperLeft = textShapePointsFrontEnd[textShapePointsFrontEnd.Count - 2];
                            IxtadorPoint lowerLeft = textShapePointsFrontEnd[textShapePointsFrontEnd.Count - 3];

                            IxtadorPoint textShapeLeftBorderTemp = null;
                            switch (justificationType)
                            {
                                case ReferencePositionStyle.CenterLeft:
                                    // Do not intersect
                                    textShapeLeftBorderTemp = FindIntersectionOfTwoLines(upperLeft, lowerLeft, anchorPoints[0], anchorPoints[3]);
                                    break;
                                case ReferencePositionStyle.CenterMiddle:
                                    {
                                        // Both sides are extended to full lines so that the two
                                        // intersections exist, and their midpoint is the
                                        // horizontal center on that text line.
                                        IxtadorPoint shapeLeftBorder1 = FindIntersectionOfTwoLines(upperLeft, lowerLeft, anchorPoints[0], anchorPoints[3], true);
                                        IxtadorPoint shapeLeftBorder2 = FindIntersectionOfTwoLines(upperLeft, lowerLeft, anchorPoints[1], anchorPoints[2], true);
                                        textShapeLeftBorderTemp = IxtadorPoint.GetMidPoint(shapeLeftBorder1, shapeLeftBorder2);
                                        break;
                                    }

                                case ReferencePositionStyle.CenterRight:
                                    // Do not intersect
                                    textShapeLeftBorderTemp = FindIntersectionOfTwoLines(upperLeft, lowerLeft, anchorPoints[1], anchorPoints[2]);
                                    break;

                                default:
                                    break;
                            }

                            if (textShapeLeftBorderTemp != null)
                            {
                                justifyPoint = new IxtadorPointReadOnly(textShapeLeftBorderTemp.X, textShapeLeftBorderTemp.Y, textShapeLeftBorderTemp.Z);
                            }
                        }
                    }
                }
                else
                {
                    justifyPoint = FindPointOfTheBoundary(justificationType, boundary);
                }
            }

            return justifyPoint;
        }

        /// <summary>
        /// Calculates the section boundary based on the specified shape document boundary, the tolerance percentage
        /// and the sort direction.
        /// </summary>
        /// <param name="shapeDocumentBoundary">
        /// The boundary of the shape document being calculated.
        /// </param>
        /// <param name="tolerancePercentage">
        /// Factor used to calculate the boundary. The following formula will be used: width * tolerancePercenatage / 100.0f.
        /// </param>
        /// <param name="sortDirection">
        /// The direction of the sort operation.
        /// </param>
        /// <param name="sectionBoundary">
        /// The boundary of the matching shape section.
        /// </param>
        public static void CalculateSectionBoundary(
            IxtadorRectangle shapeDocumentBoundary,
            float tolerancePercentage,
            SortDirection sortDirection,
            IxtadorRectangle sectionBoundary)
        {
            if (shapeDocumentBoundary != null && sectionBoundary != null)
            {
                // defaulting to the whole shape document
                sectionBoundary.CopyFrom(shapeDocumentBoundary);

                // Because shapeDocumentBoundary is known to be non-null here, the 313 fallback in
                // GetMinimumSize never applies. Only a non-positive size is replaced, by 1.
                float executionDistance = GetMinimumSize(shapeDocumentBoundary, sortDirection);
                // A value above 100 percent is capped at the full size. With width 2000 and 10
                // percent, the section is 200 wide.
                float executionLimit = executionDistance * tolerancePercentage / 100.0f;

                if (executionLimit > executionDistance)
                {
                    executionLimit = executionDistance;
                }

                float sectionDistance = executionLimit;
                IxtadorPoint lowerLeftPoint = new IxtadorPoint();
                IxtadorPoint upperRightPoint = new IxtadorPoint();
                // Each case keeps the full extent of the cross axis and trims the sort axis to a
                // strip on the starting edge. An unknown direction leaves lowerLeft and upperRight
                // at their defaults, and those replace the copied corners.
                switch (sortDirection)
                {
                    case SortDirection.LeftToRight:
                        {
                            lowerLeftPoint.CopyFrom(shapeDocumentBoundary.LowerLeftCorner);
                            upperRightPoint.Set(
                                shapeDocumentBoundary.LowerLeftCorner.X + sectionDistance,
                                shapeDocumentBoundary.UpperRightCorner.Y);
                            break;
                        }

                    case SortDirection.RightToLeft:
                        {
                            lowerLeftPoint.Set(
                                shapeDocumentBoundary.UpperRightCorner.X - sectionDistance,
                                shapeDocumentBoundary.LowerLeftCorner.Y);
                            upperRightPoint.CopyFrom(shapeDocumentBoundary.UpperRightCorner);
                            break;
                        }

                    case SortDirection.TopToBottom:
                        {
                            lowerLeftPoint.Set(
                                shapeDocumentBoundary.LowerLeftCorner.X,
                                shapeDocumentBoundary.UpperRightCorner.Y - executionLimit);
                            upperRightPoint.CopyFrom(shapeDocumentBoundary.UpperRightCorner);
                            break;
                        }

                    case SortDirection.BottomToTop:
                        {
                            lowerLeftPoint.CopyFrom(shapeDocumentBoundary.LowerLeftCorner);
                            upperRightPoint.Set(
                                shapeDocumentBoundary.UpperRightCorner.X,
                                shapeDocumentBoundary.LowerLeftCorner.Y + executionLimit);
                            break;
                        }
                }

                sectionBoundary.LowerLeftCorner.CopyFrom(lowerLeftPoint);
                sectionBoundary.UpperRightCorner.CopyFrom(upperRightPoint);
            }
        }

        /// <summary>
        /// Calculates the start anchor-point according to the specified rectangle boundary, tolerance percentage
        /// sort direction and the start position style.
        /// </summary>
        /// <param name="shapeDocumentBoundary">
        /// The boundary of the shape document being sorted.
        /// </param>
        /// <param name="tolerancePercentage">
        /// The factor to calculate the resulting point.
        /// </param>
        /// <param name="sortDirection">
        /// The sort direction.
        /// </param>
        /// <param name="startPositionType">
        /// The location where the returned point is desired.
        /// </param>
        /// <param name="sectionBoundary">
        /// Section boundary matching the current anchor point.
        /// </param>
        /// <returns>
        /// The anchor point from where the shape document sort is started.
        /// </returns>
        public static IxtadorPoint CalculateStartLocation(
            IxtadorRectangle shapeDocumentBoundary,
            float tolerancePercentage,
            SortDirection sortDirection,
            ReferencePositionStyle startPositionType,
            IxtadorRectangle sectionBoundary)
        {
            IxtadorPoint anchorPoint = new IxtadorPoint();
            // With a null argument the point keeps its default coordinates and sectionBoundary is
            // not computed.
            if (shapeDocumentBoundary != null && sectionBoundary != null)
            {
                CalculateSectionBoundary(shapeDocumentBoundary, tolerancePercentage, sortDirection, sectionBoundary);

                IxtadorPoint lowerLeft = sectionBoundary.LowerLeftCorner;
                IxtadorPoint upperRight = sectionBoundary.UpperRightCorner;
                float width = sectionBoundary.Width;
                float heigth = sectionBoundary.Height;
                // The point is located on the first section strip, not on the whole document. An
                // unknown style leaves the point at its default.
                switch (startPositionType)
                {
                    case ReferencePositionStyle.LowerLeft:
                        anchorPoint.CopyFrom(lowerLeft);
                        break;
                    case ReferencePositionStyle.LowerMiddle:
                        anchorPoint.Set(lowerLeft.X + (width / 2.0f), lowerLeft.Y);
                        break;
                    case ReferencePositionStyle.LowerRight:
                        anchorPoint.Set(lowerLeft.X + width, lowerLeft.Y);
                        break;
                    case ReferencePositionStyle.CenterLeft:
                        anchorPoint.Set(lowerLeft.X, lowerLeft.Y + (heigth / 2.0f));
                        break;
                    case ReferencePositionStyle.CenterMiddle:
                        anchorPoint.Set(lowerLeft.X + (width / 2.0f), lowerLeft.Y + (heigth / 2.0f));
                        break;
                    case ReferencePositionStyle.CenterRight:
                        anchorPoint.Set(lowerLeft.X + width, lowerLeft.Y + (heigth / 2.0f));
                        break;
                    case ReferencePositionStyle.UpperLeft:
                        anchorPoint.Set(lowerLeft.X, upperRight.Y);
                        break;
                    case ReferencePositionStyle.UpperMiddle:
                        anchorPoint.Set(lowerLeft.X + (width / 2.0f), upperRight.Y);
                        break;
                    case ReferencePositionStyle.UpperRight:
                        anchorPoint.Set(lowerLeft.X + width, upperRight.Y);
                        break;
                    default:
                        break;
                }
            }

            return anchorPoint;
        }

        /// <summary>
        /// Gets the list of boundary boxes for every section.
        /// </summary>
        /// <param name="shapeDocumentBoundary">
        /// The boundary of the shape document being sorted.
        /// </param>
        /// <param name="tolerancePercentage">
        /// The factor to calculate the resulting point.
        /// </param>
        /// <param name="sortDirection">
        /// The sort direction.
        /// </param>
        public static IList<IxtadorRectangle> GetBoundaryList(
            IxtadorRectangle shapeDocumentBoundary,
            float tolerancePercentage,
            SortDirection sortDirection)
        {
            List<IxtadorRectangle> sectionBoxList = new List<IxtadorRectangle>();
            // A null boundary or an unknown direction gives an empty list.
            if (shapeDocumentBoundary != null)
            {
                switch (sortDirection)
                {
                    case SortDirection.LeftToRight:
                        {
                            AddSectionBoxesHorizontalized(shapeDocumentBoundary, tolerancePercentage, sortDirection, sectionBoxList);
                            break;
                        }

                    case SortDirection.RightToLeft:
                        {
                            AddSectionBoxesHorizontalized(shapeDocumentBoundary, tolerancePercentage, sortDirection, sectionBoxList);
                            break;
                        }

                    case SortDirection.TopToBottom:
                        {
                            AddSectionBoxesVerticalized(shapeDocumentBoundary, tolerancePercentage, sortDirection, sectionBoxList);
                            break;
                        }

                    case SortDirection.BottomToTop:
                        {
                            AddSectionBoxesVerticalized(shapeDocumentBoundary, tolerancePercentage, sortDirection, sectionBoxList);
                            break;
                        }
                }
            }

            return sectionBoxList;
        }
    }
}
