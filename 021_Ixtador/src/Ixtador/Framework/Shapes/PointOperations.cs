using System;
using System.Collections.Generic;

using Ixtador.Framework.Util;

namespace Ixtador.Framework.Shapes
{
    /// <summary>
    /// Point operations of the 3D face manipulator; the void ones change the given point in place.
    /// </summary>
    public static class PointOperations
    {
        public static bool AreEqual(IxtadorPoint point1, IxtadorPoint point2) { return point1.EqualXY(point2); }
        public static void ShiftPoint(IxtadorPoint point, float dx, float dy) { point.Move(dx, dy); }
        public static void Rotate(IxtadorPoint point, float angle) { point.Rotate(angle); }
        public static void Rotate(IxtadorPoint point, float angle, IxtadorPoint refPoint) { point.Rotate(angle, refPoint); }
        public static void Scale(IxtadorPoint point, float scaleFactor) { point.Scale(scaleFactor); }
        public static void Scale(IxtadorPoint point, float scaleX, float scaleY) { point.Scale(scaleX, scaleY); }
        public static void Scale(IxtadorPoint point, float scaleX, float scaleY, IxtadorPoint refPoint) { point.Scale(scaleX, scaleY, refPoint); }
        public static void Transform(IxtadorPoint point, float m11, float m12, float m21, float m22, float dx, float dy) { point.Transform(m11, m12, m21, m22, dx, dy); }
        public static float ShortestDistanceToLineSegment(IxtadorPoint point, IxtadorPoint start, IxtadorPoint end) { return point.DistanceToSegment(start, end); }
    }
}
