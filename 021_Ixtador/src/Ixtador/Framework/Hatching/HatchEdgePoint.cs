/*
 * Represents a hatch point that lies on one or two hatch edges, and provides two comparison
 * functions for ordering such points. One orders them along the direction of the first point's
 * edge; the other orders them by raw position.
 */
namespace Ixtador.Framework.Hatching
{
    class HatchEdgePoint : HatchPoint
    {
        private HatchEdge edge0;
        private HatchEdge edge1;
        public HatchEdgePoint(double x, double y, HatchEdge firstEdge, HatchEdge secondEdge)
           : base(x, y)
        {
            Edge0 = firstEdge;
            Edge1 = secondEdge;
        }
        /// <summary>
        /// This overload leaves Edge1 null, so callers must not rely on a second edge being
        /// present.
        /// </summary>
        public HatchEdgePoint(double x, double y, HatchEdge firstEdge)
            : base(x, y)
        {
            Edge0 = firstEdge;
        }

        public HatchEdge Edge0
        {
            get
            {
                return edge0;
            }
            set
            {
                edge0 = value;
            }
        }

        public HatchEdge Edge1
        {
            get
            {
                return edge1;
            }
            set
            {
                edge1 = value;
            }
        }

        /// <summary>
        /// Uses only first.Edge0's direction and negates coordinates for the negative directions.
        /// For example, with NegativeX and X values 3 and 5 it compares -3 with -5, which reverses
        /// the order PositiveX would give.
        /// </summary>
        public static int CompareAlongEdge(HatchEdgePoint first, HatchEdgePoint second)
        {
            HatchEdge edge = first.Edge0;
            int result = 0;
            double value;
            switch (edge.Direction)
            {
                case HatchEdgeDirection.PositiveX:
                    value = first.X;
                    result = utiCheck.CompareWithTolerance(ref value, second.X);
                    break;
                case HatchEdgeDirection.NegativeX:
                    value = (0.0 - first.X);
                    result = utiCheck.CompareWithTolerance(ref value, (0.0 - second.X));
                    break;
                case HatchEdgeDirection.NegativeY:
                    value = (0.0 - first.Y);
                    result = utiCheck.CompareWithTolerance(ref value, (0.0 - second.Y));
                    break;
                case HatchEdgeDirection.PositiveY:
                    value = first.Y;
                    result = utiCheck.CompareWithTolerance(ref value, second.Y);
                    break;
            }
            // A Direction matching none of the four cases returns 0, so the points rank as equal.
            return result;
        }

        public static int CompareByPosition(HatchEdgePoint first, HatchEdgePoint second)
        {
            int result;
            double value;
            // X is tested here for exact equality, not through CompareWithTolerance. For example,
            // (1,2) against (1,5) falls through to comparing the Y values 2 and 5.
            if (first.X == second.X)
            {
                value = first.Y;
                result = utiCheck.CompareWithTolerance(ref value, second.Y);
            }
            else
            {
                value = first.X;
                result = utiCheck.CompareWithTolerance(ref value, second.X);
            }
            return result;
        }
    }
}
