using System.Drawing;
using System.Drawing.Drawing2D;

namespace Ixtador.Framework.Shapes
{
    /// <summary>
    /// An axis-aligned box given by two opposite corners, in whatever order they come.
    /// </summary>
    public class IxtadorBoundaryBox
    {
        private readonly IxtadorPoint lowerLeft;
        private readonly IxtadorPoint upperRight;

        public IxtadorBoundaryBox(IxtadorPointReadOnly corner1, IxtadorPointReadOnly corner2)
            : this(new IxtadorPoint(corner1), new IxtadorPoint(corner2))
        {
        }

        public IxtadorBoundaryBox(IxtadorPoint corner1, IxtadorPoint corner2)
        {
            lowerLeft = new IxtadorPoint(System.Math.Min(corner1.X, corner2.X), System.Math.Min(corner1.Y, corner2.Y));
            upperRight = new IxtadorPoint(System.Math.Max(corner1.X, corner2.X), System.Math.Max(corner1.Y, corner2.Y));
        }

        /// <summary>
        /// True when this box and the rectangle overlap, edges included.
        /// </summary>
        public bool CrossesBoundaryBox(IxtadorRectangle rect)
        {
            return lowerLeft.X <= rect.Right && upperRight.X >= rect.Left && lowerLeft.Y <= rect.Top && upperRight.Y >= rect.Bottom;
        }

        /// <summary>
        /// True when this box lies within the rectangle, edges included.
        /// </summary>
        public bool InsideBoundaryBox(IxtadorRectangle rect)
        {
            return rect.Contains(lowerLeft) && rect.Contains(upperRight);
        }

        /// <summary>
        /// The four edges of the box mapped by the matrix, as consecutive start and end points.
        /// The box has no separate points, so isolatedPoints is empty.
        /// </summary>
        public PointF[] GetBoundary2(Matrix matrix, out PointF[] isolatedPoints)
        {
            PointF[] corners =
            {
                new PointF(lowerLeft.X, lowerLeft.Y),
                new PointF(upperRight.X, lowerLeft.Y),
                new PointF(upperRight.X, upperRight.Y),
                new PointF(lowerLeft.X, upperRight.Y)
            };
            matrix.TransformPoints(corners);
            PointF[] edges = new PointF[8];
            for (int i = 0; i < 4; i++)
            {
                edges[2 * i] = corners[i];
                edges[2 * i + 1] = corners[(i + 1) % 4];
            }
            isolatedPoints = new PointF[0];
            return edges;
        }
    }
}
