using System;
using System.ComponentModel;
using System.IO;

using Ixtador.Framework.Serialize;
using Ixtador.Framework.Util;

namespace Ixtador.Framework.Shapes
{
    /// <summary>
    /// An axis-aligned box given by two corner points: P1, the corner with the smallest X and Y
    /// (lower left, Left and Bottom), and P2, the corner with the largest (upper right, Right and
    /// Top). The corner properties hand out the live points, so setting their X or Y changes the
    /// rectangle. The parts name the two corners in several ways, with screen (top-left) or
    /// drawing (lower-left) wording; every name for the smallest corner returns P1 and every
    /// name for the largest returns P2.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(IxtadorRectangleConverter))]
    public class IxtadorRectangle : IBinarySerializable
    {
        #region members

        private IxtadorPoint _p1;
        private IxtadorPoint _p2;

        #endregion

        #region Constructors

        public IxtadorRectangle()
        {
            _p1 = new IxtadorPoint();
            _p2 = new IxtadorPoint();
        }

        /// <summary>
        /// Takes copies of the two corners, so the rectangle does not share them.
        /// </summary>
        public IxtadorRectangle(IxtadorPoint lowerLeft, IxtadorPoint upperRight)
        {
            _p1 = new IxtadorPoint(lowerLeft);
            _p2 = new IxtadorPoint(upperRight);
        }

        public IxtadorRectangle(float left, float right, float bottom, float top)
        {
            _p1 = new IxtadorPoint(left, bottom);
            _p2 = new IxtadorPoint(right, top);
        }

        public IxtadorRectangle(IxtadorRectangle rectangle)
            : this(rectangle._p1, rectangle._p2)
        {
        }

        #endregion

        #region Corners

        public IxtadorPoint P1
        {
            get { return _p1; }
            set { _p1 = value; }
        }

        public IxtadorPoint P2
        {
            get { return _p2; }
            set { _p2 = value; }
        }

        public IxtadorPoint LowerLeftCorner { get { return _p1; } set { _p1 = value; } }
        public IxtadorPoint LowerLeft { get { return _p1; } set { _p1 = value; } }
        public IxtadorPoint LowerLeftPoint { get { return _p1; } set { _p1 = value; } }
        public IxtadorPoint LLPoint { get { return _p1; } set { _p1 = value; } }
        public IxtadorPoint BottomLeft { get { return _p1; } set { _p1 = value; } }
        public IxtadorPoint LeftBottom { get { return _p1; } set { _p1 = value; } }
        public IxtadorPoint Min { get { return _p1; } set { _p1 = value; } }
        public IxtadorPoint MinPoint { get { return _p1; } set { _p1 = value; } }
        public IxtadorPoint MinimumPoint { get { return _p1; } set { _p1 = value; } }
        public IxtadorPoint TopLeft { get { return _p1; } set { _p1 = value; } }
        public IxtadorPoint TopLeftPoint { get { return _p1; } set { _p1 = value; } }
        public IxtadorPoint LeftTop { get { return _p1; } set { _p1 = value; } }
        public IxtadorPoint LeftTopPoint { get { return _p1; } set { _p1 = value; } }
        public IxtadorPoint UpperLeft { get { return _p1; } set { _p1 = value; } }
        public IxtadorPoint UpperLeftCorner { get { return _p1; } set { _p1 = value; } }
        public IxtadorPoint Location { get { return _p1; } set { _p1 = value; } }

        public IxtadorPoint UpperRightCorner { get { return _p2; } set { _p2 = value; } }
        public IxtadorPoint UpperRight { get { return _p2; } set { _p2 = value; } }
        public IxtadorPoint UpperRightPoint { get { return _p2; } set { _p2 = value; } }
        public IxtadorPoint URPoint { get { return _p2; } set { _p2 = value; } }
        public IxtadorPoint TopRight { get { return _p2; } set { _p2 = value; } }
        public IxtadorPoint TopRightCorner { get { return _p2; } set { _p2 = value; } }
        public IxtadorPoint RightTop { get { return _p2; } set { _p2 = value; } }
        public IxtadorPoint Max { get { return _p2; } set { _p2 = value; } }
        public IxtadorPoint MaxPoint { get { return _p2; } set { _p2 = value; } }
        public IxtadorPoint MaximumPoint { get { return _p2; } set { _p2 = value; } }
        public IxtadorPoint BottomRight { get { return _p2; } set { _p2 = value; } }
        public IxtadorPoint BottomRightPoint { get { return _p2; } set { _p2 = value; } }
        public IxtadorPoint RightBottom { get { return _p2; } set { _p2 = value; } }
        public IxtadorPoint RightBottomPoint { get { return _p2; } set { _p2 = value; } }
        public IxtadorPoint LowerRight { get { return _p2; } set { _p2 = value; } }
        public IxtadorPoint LowerRightCorner { get { return _p2; } set { _p2 = value; } }

        public IxtadorPoint GetMinimumCorner()
        {
            return _p1;
        }

        public IxtadorPoint GetMaximumCorner()
        {
            return _p2;
        }

        #endregion

        #region Measures

        public float Left { get { return _p1.X; } }
        public float Bottom { get { return _p1.Y; } }
        public float Right { get { return _p2.X; } }
        public float Top { get { return _p2.Y; } }

        public float Width
        {
            get { return _p2.X - _p1.X; }
        }

        public float Height
        {
            get { return _p2.Y - _p1.Y; }
        }

        public float width { get { return Width; } }
        public float height { get { return Height; } }

        /// <summary>
        /// The length of the diagonal between the corners.
        /// </summary>
        public float Diagonal { get { return (float)Math.Sqrt(Width * Width + Height * Height); } }

        /// <summary>
        /// A new point halfway between the corners.
        /// </summary>
        public IxtadorPoint Center
        {
            get { return IxtadorPoint.MidPoint(_p1, _p2); }
        }

        public IxtadorPoint CenterPoint { get { return Center; } }

        public float CenterX()
        {
            return (_p1.X + _p2.X) / 2;
        }

        public float CenterY()
        {
            return (_p1.Y + _p2.Y) / 2;
        }

        public IxtadorPointReadOnly GetReferencePoint(ReferencePositionStyle referenceStyle)
        {
            return ShapeUtil.FindPointOfTheBoundary(referenceStyle, this);
        }

        #endregion

        #region Tests

        /// <summary>
        /// True when the position lies inside or on the border.
        /// </summary>
        public bool Contains(float x, float y)
        {
            return x >= _p1.X && x <= _p2.X && y >= _p1.Y && y <= _p2.Y;
        }

        public bool Contains(IxtadorPoint point) { return Contains(point.X, point.Y); }
        public bool ContainsPoint(IxtadorPoint point) { return Contains(point.X, point.Y); }
        public bool Inside(IxtadorPoint point) { return Contains(point.X, point.Y); }
        public bool IsPointInRectangle(IxtadorPoint point) { return Contains(point.X, point.Y); }
        public bool PointIsInside(float x, float y) { return Contains(x, y); }
        public bool PointIsInside(IxtadorPoint point) { return Contains(point.X, point.Y); }
        public bool FullyContainThePoint(float x, float y) { return Contains(x, y); }

        /// <summary>
        /// True when the two rectangles share at least one point, borders included.
        /// </summary>
        public bool CrossesRectangle(IxtadorRectangle rectangle)
        {
            return rectangle._p1.X <= _p2.X && rectangle._p2.X >= _p1.X && rectangle._p1.Y <= _p2.Y && rectangle._p2.Y >= _p1.Y;
        }

        public bool IsOutside(IxtadorRectangle rectangle) { return !CrossesRectangle(rectangle); }

        /// <summary>
        /// True when some point of the segment start-end lies inside or on the rectangle.
        /// </summary>
        public bool IntersectsWithLineSegment(IxtadorPoint start, IxtadorPoint end)
        {
            if (Contains(start) || Contains(end))
            {
                return true;
            }
            IxtadorPoint corner1 = new IxtadorPoint(_p1.X, _p2.Y);
            IxtadorPoint corner2 = new IxtadorPoint(_p2.X, _p1.Y);
            return SegmentsMeet(start, end, _p1, corner1) || SegmentsMeet(start, end, corner1, _p2)
                || SegmentsMeet(start, end, _p2, corner2) || SegmentsMeet(start, end, corner2, _p1);
        }

        public bool CrossesLine(IxtadorPoint start, IxtadorPoint end) { return IntersectsWithLineSegment(start, end); }

        private static bool SegmentsMeet(IxtadorPoint a1, IxtadorPoint a2, IxtadorPoint b1, IxtadorPoint b2)
        {
            double d1 = Cross(b1, b2, a1);
            double d2 = Cross(b1, b2, a2);
            double d3 = Cross(a1, a2, b1);
            double d4 = Cross(a1, a2, b2);
            return ((d1 <= 0 && d2 >= 0) || (d1 >= 0 && d2 <= 0)) && ((d3 <= 0 && d4 >= 0) || (d3 >= 0 && d4 <= 0))
                && Math.Min(a1.X, a2.X) <= Math.Max(b1.X, b2.X) && Math.Min(b1.X, b2.X) <= Math.Max(a1.X, a2.X)
                && Math.Min(a1.Y, a2.Y) <= Math.Max(b1.Y, b2.Y) && Math.Min(b1.Y, b2.Y) <= Math.Max(a1.Y, a2.Y);
        }

        private static double Cross(IxtadorPoint origin, IxtadorPoint a, IxtadorPoint b)
        {
            return ((double)a.X - origin.X) * ((double)b.Y - origin.Y) - ((double)a.Y - origin.Y) * ((double)b.X - origin.X);
        }

        #endregion

        #region Operations

        public IxtadorRectangle Clone()
        {
            return new IxtadorRectangle(this);
        }

        /// <summary>
        /// Copies the corner coordinates; the corner objects of this rectangle stay.
        /// </summary>
        public void CopyFrom(IxtadorRectangle source)
        {
            _p1.CopyFrom(source._p1);
            _p2.CopyFrom(source._p2);
        }

        public void Move(float dx, float dy)
        {
            _p1.Move(dx, dy);
            _p2.Move(dx, dy);
        }

        /// <summary>
        /// The smallest rectangle holding both; neither is changed.
        /// </summary>
        public IxtadorRectangle Union(IxtadorRectangle rectangle)
        {
            return new IxtadorRectangle(
                Math.Min(_p1.X, rectangle._p1.X),
                Math.Min(_p1.Y, rectangle._p1.Y),
                Math.Max(_p2.X, rectangle._p2.X),
                Math.Max(_p2.Y, rectangle._p2.Y));
        }

        public override string ToString()
        {
            return string.Format("[{0} - {1}]", _p1, _p2);
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Lower-left corner, then upper-right corner, each as three singles.
        /// </summary>
        public void Serialize(BinaryWriter writer, float serializeVersion)
        {
            _p1.Serialize(writer);
            _p2.Serialize(writer);
        }

        public void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            _p1.Deserialize(reader);
            _p2.Deserialize(reader);
        }

        #endregion

        #region Statics

        public static IxtadorRectangle New() { return new IxtadorRectangle(); }
        public static IxtadorRectangle Create() { return new IxtadorRectangle(); }
        public static IxtadorRectangle GetRectangle() { return new IxtadorRectangle(); }

        /// <summary>
        /// A new rectangle with both corners at the origin each time.
        /// </summary>
        public static IxtadorRectangle Empty
        {
            get { return new IxtadorRectangle(); }
        }

        public static IxtadorRectangle Default
        {
            get { return new IxtadorRectangle(); }
        }

        /// <summary>
        /// Copies the source's corners into the destination (destination first).
        /// </summary>
        public static void Set(IxtadorRectangle destination, IxtadorRectangle source)
        {
            destination.CopyFrom(source);
        }

        public static IxtadorPointReadOnly GetReferencePoint(ReferencePositionStyle referenceStyle, IxtadorRectangle rectangle)
        {
            return rectangle.GetReferencePoint(referenceStyle);
        }

        /// <summary>
        /// True when value lies between low and high, both included.
        /// </summary>
        public static bool PointRectRelationShip(float value, float low, float high)
        {
            return value >= low && value <= high;
        }

        #endregion
    }
}
