using System;
using System.Collections.Generic;

using Ixtador.Framework.Util;

namespace Ixtador.Framework.Shapes
{
    /// <summary>
    /// Point operations of the circular arc manipulator; each changes the given point in place.
    /// </summary>
    public static class IxtadorPointManipulator
    {
        public static void Move(IxtadorPoint point, float dx, float dy) { point.Move(dx, dy); }
        public static void Rotate(IxtadorPoint point, float angle) { point.Rotate(angle); }
        public static void Rotate(IxtadorPoint point, float angle, IxtadorPoint refPoint) { point.Rotate(angle, refPoint); }
        public static void Scale(IxtadorPoint point, float scaleX, float scaleY) { point.Scale(scaleX, scaleY); }
        public static void Scale(IxtadorPoint point, float scaleX, float scaleY, IxtadorPoint refPoint) { point.Scale(scaleX, scaleY, refPoint); }
        public static void Transform(IxtadorPoint point, float m11, float m12, float m21, float m22, float dx, float dy) { point.Transform(m11, m12, m21, m22, dx, dy); }
        public static void SetTo(IxtadorPoint point, float x, float y) { point.Set(x, y); }
        public static void X(IxtadorPoint point, float x) { point.X = x; }
        public static void Y(IxtadorPoint point, float y) { point.Y = y; }
        public static float PointToPointDistance(IxtadorPoint point1, IxtadorPoint point2) { return point1.Distance(point2); }
        public static float PointToPointDistance(IxtadorPoint point, float x, float y) { return point.Distance(x, y); }

        /// <summary>
        /// Direction from the center towards the point, in radians.
        /// </summary>
        public static float AngularPosition(IxtadorPoint center, IxtadorPoint point) { return center.AngleTo(point); }
    }
}
