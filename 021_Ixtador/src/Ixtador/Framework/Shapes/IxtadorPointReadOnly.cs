using System;

namespace Ixtador.Framework.Shapes
{
    /// <summary>
    /// A point that cannot be changed once made: shapes hand it out for their locations and
    /// corners, so a caller reading it cannot move the shape through it. ToIxtadorPoint gives
    /// a changeable copy.
    /// </summary>
    [Serializable()]
    public class IxtadorPointReadOnly
    {
        #region members

        private readonly float _x;
        private readonly float _y;
        private readonly float _z;

        #endregion

        public IxtadorPointReadOnly()
        {
        }

        public IxtadorPointReadOnly(float x, float y, float z)
        {
            _x = x;
            _y = y;
            _z = z;
        }

        public IxtadorPointReadOnly(IxtadorPoint point)
            : this(point.X, point.Y, point.Z)
        {
        }

        public float X
        {
            get { return _x; }
        }

        public float Y
        {
            get { return _y; }
        }

        public float Z
        {
            get { return _z; }
        }

        public float DisplayCoordinateX { get { return _x; } }
        public float DisplayCoordinateY { get { return _y; } }
        public float XOrdinate { get { return _x; } }
        public float YOrdinate { get { return _y; } }
        public float U { get { return _x; } }
        public float V { get { return _y; } }

        public IxtadorPoint ToIxtadorPoint()
        {
            return new IxtadorPoint(_x, _y, _z);
        }

        public IxtadorPoint ClonePoint() { return ToIxtadorPoint(); }

        /// <summary>
        /// Both conversions copy, so the read-only point never shares an object with a
        /// changeable one.
        /// </summary>
        public static implicit operator IxtadorPointReadOnly(IxtadorPoint point)
        {
            return ReferenceEquals(point, null) ? null : new IxtadorPointReadOnly(point);
        }

        public static implicit operator IxtadorPoint(IxtadorPointReadOnly point)
        {
            return ReferenceEquals(point, null) ? null : point.ToIxtadorPoint();
        }

        public override string ToString()
        {
            return string.Format("({0},{1},{2})", _x, _y, _z);
        }
    }
}
