using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Ixtador.Framework.Shapes
{
    /// <summary>
    /// The axis-aligned box between two corners given in any order: the simple text's CBN
    /// extents, or the box of one outline segment that the simple text manipulator tests against
    /// a selection rectangle.
    /// </summary>
    public class IxtadorBoundaryBox
    {
        private readonly IxtadorRectangle _box;

        public IxtadorBoundaryBox(IxtadorPointReadOnly corner1, IxtadorPointReadOnly corner2)
            : this(new IxtadorPoint(corner1), new IxtadorPoint(corner2))
        {
        }

        public IxtadorBoundaryBox(IxtadorPoint corner1, IxtadorPoint corner2)
        {
            _box = new IxtadorRectangle(Math.Min(corner1.X, corner2.X), Math.Min(corner1.Y, corner2.Y),
                Math.Max(corner1.X, corner2.X), Math.Max(corner1.Y, corner2.Y));
        }

        /// <summary>
        /// The box's four edges through the matrix, as consecutive endpoint pairs. A box of no
        /// size has no edges: its one point comes back through separatePoints.
        /// </summary>
        public PointF[] GetBoundary2(Matrix matrix, out PointF[] separatePoints)
        {
            PointF lowerLeft = new PointF(_box.Left, _box.Bottom);
            if (_box.Width == 0 && _box.Height == 0)
            {
                separatePoints = new[] { lowerLeft };
                matrix.TransformPoints(separatePoints);
                return new PointF[0];
            }

            PointF lowerRight = new PointF(_box.Right, _box.Bottom);
            PointF upperRight = new PointF(_box.Right, _box.Top);
            PointF upperLeft = new PointF(_box.Left, _box.Top);
            PointF[] edges = { lowerLeft, lowerRight, lowerRight, upperRight, upperRight, upperLeft, upperLeft, lowerLeft };
            matrix.TransformPoints(edges);
            separatePoints = new PointF[0];
            return edges;
        }

        /// <summary>
        /// True when the box overlaps the rectangle without lying wholly inside it.
        /// </summary>
        public bool CrossesBoundaryBox(IxtadorRectangle rect)
        {
            return rect.CrossesRectangle(_box) && !InsideBoundaryBox(rect);
        }

        /// <summary>
        /// True when the whole box lies inside the rectangle, borders included.
        /// </summary>
        public bool InsideBoundaryBox(IxtadorRectangle rect)
        {
            return rect.Contains(_box.LowerLeft) && rect.Contains(_box.UpperRight);
        }
    }
}
