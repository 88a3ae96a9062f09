using System.Collections.Generic;
using System.Drawing;
using Ixtador.Framework.Shapes;
using WelveVex.Extension.SMAPI.Operation;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;

namespace WelveVex.Extension.SMAPI
{
    /// <summary>
    /// The point and list helpers the 2D model calls: the layers' reference point, and the list
    /// and vector steps of its convex hull.
    /// </summary>
    internal static class Model2DExtensions
    {
        /// <summary>
        /// The point of the layers' bounding box at the reference position, or null when the
        /// layers have no shapes with bounds.
        /// </summary>
        internal static IxtadorPointReadOnly GetReferencePoint(this IList<IxtadorLayer> layers, ReferencePositionType referenceStyle)
        {
            IxtadorRectangle boundingBox = new IxtadorRectangle();
            return OperationHelper.GetBoundingBox(layers, boundingBox)
                ? IxtadorRectangle.GetReferencePoint(BoundaryHelper.GetReferenceStyle(referenceStyle), boundingBox) : null;
        }

        /// <summary>
        /// The points without repeats, in their first order.
        /// </summary>
        internal static List<PointF> UnRepeat(this List<PointF> points)
        {
            List<PointF> result = new List<PointF>();
            foreach (PointF point in points)
            {
                if (!result.Contains(point))
                {
                    result.Add(point);
                }
            }
            return result;
        }

        internal static PointF PeekFirst(this List<PointF> points)
        {
            return points[0];
        }

        internal static PointF PeekLast(this List<PointF> points)
        {
            return points[points.Count - 1];
        }

        internal static void PushFirst(this List<PointF> points, PointF point)
        {
            points.Insert(0, point);
        }

        internal static void PushLast(this List<PointF> points, PointF point)
        {
            points.Add(point);
        }

        /// <summary>
        /// The vector from other to point.
        /// </summary>
        internal static PointF Minus(this PointF point, PointF other)
        {
            return new PointF(point.X - other.X, point.Y - other.Y);
        }

        /// <summary>
        /// The cross product of two vectors (positive for a left turn from the first to the
        /// second).
        /// </summary>
        internal static float CutProduct(this PointF vector, PointF other)
        {
            return vector.X * other.Y - vector.Y * other.X;
        }
    }

    internal static class Utility
    {
        // The height given to the 2D model's outline points, which have none.
        internal const float FLOAT_PLACE_HOLDER = 0f;
    }
}
