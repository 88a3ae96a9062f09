using System;

using Ixtador.Framework.Util;

namespace Ixtador.Framework.Shapes
{
    /// <summary>
    /// Vector helpers that treat a IxtadorPoint as a vector. The void ones change the given point
    /// in place; angles are in radians.
    /// </summary>
    public static class IxtadorPointProperties
    {
        /// <summary>
        /// Adds (dx, dy) to the point.
        /// </summary>
        public static void VectorSum(IxtadorPoint point, float dx, float dy)
        {
            point.Move(dx, dy);
        }

        /// <summary>
        /// Multiplies X and Y of the point, as a vector from the origin.
        /// </summary>
        public static void ScalarMult(IxtadorPoint point, float factor)
        {
            point.Scale(factor);
        }

        public static void ScalarMult(IxtadorPoint point, float factorX, float factorY)
        {
            point.Scale(factorX, factorY);
        }

        /// <summary>
        /// Scales the point about refPoint.
        /// </summary>
        public static void ScalarMult(IxtadorPoint point, float factorX, float factorY, IxtadorPoint refPoint)
        {
            point.Scale(factorX, factorY, refPoint);
        }

        public static void RotateAboutOrigin(IxtadorPoint point, float angle)
        {
            point.Rotate(angle);
        }

        public static void RotateAboutPoint(IxtadorPoint point, float angle, IxtadorPoint center)
        {
            point.Rotate(angle, center);
        }

        /// <summary>
        /// Direction of the segment from start to end.
        /// </summary>
        public static float SegmentAngle(IxtadorPoint start, IxtadorPoint end)
        {
            return start.AngleTo(end);
        }

        /// <summary>
        /// Length of the segment from start to end.
        /// </summary>
        public static float PointLength(IxtadorPoint start, IxtadorPoint end)
        {
            return start.Distance(end);
        }

        /// <summary>
        /// Unsigned distance of the point from the line through lineStart at lineAngle.
        /// </summary>
        public static float DistanceToLine(IxtadorPoint lineStart, float lineAngle, IxtadorPoint point)
        {
            return lineStart.PerpendicularDistanceTo(lineAngle, point);
        }

        public static float ShortestDistanceFromPointToSegment(IxtadorPoint point, IxtadorPoint start, IxtadorPoint end)
        {
            return PointUtil.ShortestDistance(point, start, end);
        }
    }
}
