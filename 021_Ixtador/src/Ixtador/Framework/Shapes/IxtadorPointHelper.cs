using System;
using System.Collections.Generic;

using Ixtador.Framework.Util;

namespace Ixtador.Framework.Shapes
{
    /// <summary>
    /// Point operations of the polyline manipulator; each changes the given point in place.
    /// </summary>
    public static class IxtadorPointHelper
    {
        public static float Distance(IxtadorPoint point1, IxtadorPoint point2) { return point1.Distance(point2); }

        /// <summary>
        /// Distance from the point to the segment start-end.
        /// </summary>
        public static float DistanceFromPointOnLine(IxtadorPoint point, IxtadorPoint start, IxtadorPoint end) { return point.DistanceToSegment(start, end); }

        /// <summary>
        /// Shifts the point by (dx, dy).
        /// </summary>
        public static void Set(IxtadorPoint point, float dx, float dy) { point.Move(dx, dy); }
        public static void RotateAroundToZero(IxtadorPoint point, float angle) { point.Rotate(angle); }
        public static void RotateAroundReferencePoint(IxtadorPoint point, float angle, IxtadorPoint refPoint) { point.Rotate(angle, refPoint); }
        public static void Scale(IxtadorPoint point, float scaleFactor) { point.Scale(scaleFactor); }
        public static void Scale(IxtadorPoint point, float scaleX, float scaleY) { point.Scale(scaleX, scaleY); }
        public static void Scale(IxtadorPoint point, float scaleX, float scaleY, IxtadorPoint refPoint) { point.Scale(scaleX, scaleY, refPoint); }
        public static void Transform(IxtadorPoint point, float m11, float m12, float m21, float m22, float dx, float dy) { point.Transform(m11, m12, m21, m22, dx, dy); }
    }
}
