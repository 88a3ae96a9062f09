/*
 * Geometry helpers for axis-aligned IxtadorRectangle values given by a lower-left point plus width
 * and height. Two methods test a line segment against a rectangle through the rectangle's own
 * methods. IntersectArea computes the overlap of two rectangles and its area, and GetBounds builds
 * the smallest rectangle around a polyline's vertices. The methods share no state, and both that
 * build rectangles use the (left, right, bottom, top) constructor order.
 */
using System;
using System.Linq;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Factory;
using System.Windows.Forms;
namespace ScanMaster.Geom
{
    internal static class RectangleUtil
    {
        /// <summary>
        /// True when some point of the segment from (x1, y1) to (x2, y2) lies inside or on the
        /// rectangle.
        /// </summary>
        public static bool CrossesRectangle(float x1, float y1, float x2, float y2, IxtadorRectangle rect)
        {
            return rect.IntersectsWithLineSegment(new IxtadorPoint(x1, y1), new IxtadorPoint(x2, y2));
        }

        /// <summary>
        /// True when the whole segment lies inside or on the rectangle, which for a rectangle
        /// means both its ends do.
        /// </summary>
        public static bool InsideRectangle(float x1, float y1, float x2, float y2, IxtadorRectangle rect)
        {
            return rect.Contains(x1, y1) && rect.Contains(x2, y2);
        }

        /// <summary>
        /// Returns the overlap area and, in intersection, the overlapping rectangle, or null when
        /// the area is zero. Example: first at (0, 0) size 4x3 and second at (2, 1) size 5x5 give x
        /// spans [0, 4] and [2, 7], overlap [2, 4], width 2; y spans [0, 3] and [1, 6], overlap [1,
        /// 3], height 2; area 4.
        /// </summary>
        public static float IntersectArea(IxtadorRectangle first, IxtadorRectangle second, out IxtadorRectangle intersection)
        {
            float left1, right1, bottom1, top1, left2, right2, bottom2, top2, overlapLeft, overlapRight, overlapBottom, overlapTop, width, height;
            try
            {

                left1 = first.LowerLeftPoint.X;
                right1 = first.LowerLeftPoint.X + first.Width;
                bottom1 = first.LowerLeftPoint.Y;
                top1 = first.LowerLeftPoint.Y + first.Height;
                left2 = second.LowerLeftPoint.X;
                right2 = second.LowerLeftPoint.X + second.Width;
                bottom2 = second.LowerLeftPoint.Y;
                top2 = second.LowerLeftPoint.Y + second.Height;

                overlapLeft = 0;
                overlapRight = 0;
                overlapBottom = 0;
                overlapTop = 0;
                width = 0;
                height = 0;

                // Spans that only touch, such as right1 equal to left2, pass this test but give a
                // width of 0, so edge contact counts as no intersection.
                if (right1 < left2 || left1 > right2)
                {
                    width = 0;
                }
                else
                {
                    overlapLeft = Math.Max(left1, left2);
                    overlapRight = Math.Min(right1, right2);
                    width = Math.Max(0, overlapRight - overlapLeft);
                }

                // When the vertical spans miss, height keeps its initial 0, so the product below
                // is 0 whatever width holds.
                if (top1 < bottom2 || bottom1 > top2)
                {
                    width = 0;
                }
                else
                {
                    overlapBottom = Math.Max(bottom1, bottom2);
                    overlapTop = Math.Min(top1, top2);
                    height = Math.Max(0, overlapTop - overlapBottom);
                }
                // Width and height are never negative, so the product is positive only for a true
                // overlap; every other case returns 0 with a null intersection.
                if (width * height > 0)
                {
                    intersection = new IxtadorRectangle(overlapLeft, overlapRight, overlapBottom, overlapTop);
                    return width * height;
                }
                else
                {
                    intersection = null;
                    return width * height;
                }

            }
            catch (Exception exp)
            {
                throw;
            }
        }



        /// <summary>
        /// Returns the smallest axis-aligned rectangle holding every vertex, or null for a null
        /// polyline or one with no vertices. Example: vertices (3, 1), (1, 4), (5, 2) give left 1,
        /// right 5, bottom 1, top 4.
        /// </summary>
        public static IxtadorRectangle GetBounds(IxtadorPolyline polyline)
        {
            Ixtador.Framework.Shapes.IxtadorRectangle result = default;
            float left, bottom, right, top; int i;
            float x, y;
            try
            {

                result = null;

                if (polyline != null)
                {
                    if (polyline.Vertices.Count > 0)
                    {
                        // Seeding all four edges from the first vertex keeps left <= right and
                        // bottom <= top throughout, which is why the else-if branches below need
                        // only one test each.
                        left = polyline.Vertices[0].X;
                        bottom = polyline.Vertices[0].Y;
                        right = left;//right
                        top = bottom;//top
                        for (i = 0; i < polyline.Vertices.Count; i += 1)
                        {
                            x = polyline.Vertices[i].X;
                            y = polyline.Vertices[i].Y;
                            if (x <= left)
                            {
                                left = x;
                            }
                            else if (x > right)
                            {
                                right = x;
                            }
                            if (y <= bottom)
                            {
                                bottom = y;
                            }
                            else if (y > top)
                            {
                                top = y;
                            }
                        }
                        result = new IxtadorRectangle(left, right, bottom, top);
                    }
                }
                return result;

            }
            catch (Exception exc)
            {
                throw;
            }
        }
    }
}
