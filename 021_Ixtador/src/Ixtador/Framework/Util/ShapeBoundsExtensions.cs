using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Util
{
    /// <summary>
    /// A shape's bounding rectangle and its edges, centre and size, read through
    /// IxtadorShape.Boundary as ShapeArrangeUtil asks for them; each is false when the shape has
    /// no boundary, leaving the value as it was.
    /// </summary>
    public static class ShapeBoundsExtensions
    {
        public static bool GetBoundRect(this IxtadorShape shape, IxtadorRectangle rect)
        {
            return shape.Boundary(rect);
        }

        public static bool GetLeft(this IxtadorShape shape, ref float left)
        {
            IxtadorRectangle rect = new IxtadorRectangle();
            if (!shape.Boundary(rect)) return false;
            left = rect.Left;
            return true;
        }

        public static bool GetRight(this IxtadorShape shape, ref float right)
        {
            IxtadorRectangle rect = new IxtadorRectangle();
            if (!shape.Boundary(rect)) return false;
            right = rect.Right;
            return true;
        }

        public static bool GetTop(this IxtadorShape shape, ref float top)
        {
            IxtadorRectangle rect = new IxtadorRectangle();
            if (!shape.Boundary(rect)) return false;
            top = rect.Top;
            return true;
        }

        public static bool GetBottom(this IxtadorShape shape, ref float bottom)
        {
            IxtadorRectangle rect = new IxtadorRectangle();
            if (!shape.Boundary(rect)) return false;
            bottom = rect.Bottom;
            return true;
        }

        public static bool GetWidth(this IxtadorShape shape, ref float width)
        {
            IxtadorRectangle rect = new IxtadorRectangle();
            if (!shape.Boundary(rect)) return false;
            width = rect.Width;
            return true;
        }

        public static bool GetHeight(this IxtadorShape shape, ref float height)
        {
            IxtadorRectangle rect = new IxtadorRectangle();
            if (!shape.Boundary(rect)) return false;
            height = rect.Height;
            return true;
        }

        /// <summary>
        /// Copies the centre of the bounding rectangle into the point.
        /// </summary>
        public static bool GetCenter(this IxtadorShape shape, IxtadorPoint center)
        {
            IxtadorRectangle rect = new IxtadorRectangle();
            if (!shape.Boundary(rect)) return false;
            center.CopyFrom(rect.Center);
            return true;
        }
    }
}
