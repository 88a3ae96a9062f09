using System;
using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.DataStructures
{
    public partial class HalfEdgeStructure
    {
        /// <summary>
        /// True when the two lines have the same two end points, in either direction, within the
        /// tolerance.
        /// </summary>
        private static bool IsSameLine(IxtadorLine line, IxtadorLine other, float epsilon)
        {
            return (IsSamePoint(line.StartPoint, other.StartPoint, epsilon) && IsSamePoint(line.EndPoint, other.EndPoint, epsilon)) ||
                   (IsSamePoint(line.StartPoint, other.EndPoint, epsilon) && IsSamePoint(line.EndPoint, other.StartPoint, epsilon));
        }

        private static bool IsSamePoint(IxtadorPoint point, IxtadorPoint other, float epsilon)
        {
            return Math.Abs(point.X - other.X) <= epsilon && Math.Abs(point.Y - other.Y) <= epsilon;
        }
    }
}
