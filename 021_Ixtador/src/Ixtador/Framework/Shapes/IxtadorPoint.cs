using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

using Ixtador.Framework.Serialize;
using Ixtador.Framework.Util;

namespace Ixtador.Framework.Shapes
{
    /// <summary>
    /// A mutable 3D point of the drawing space. Shapes hold their points by reference and change
    /// them in place, so every copy that must stay apart is made with Clone. Its binary form is
    /// always three singles: X, Y, Z. Angles are in radians, measured by Atan2 from the X axis.
    /// Equals and == compare the coordinates exactly; the EqualXY family compares within a
    /// tolerance, by default the point's VectorTolerance.
    /// The parts call the same operation under several names; each name below forwards to one
    /// implementation, so all of them behave alike.
    /// </summary>
    [Serializable()]
    public class IxtadorPoint : IBinarySerializable
    {
        #region members

        public const float GSIPOINT_EPSILON = 0.0001f;
        public const float INFINITY = float.MaxValue;

        private float _x;
        private float _y;
        private float _z;
        private float _vectorTolerance = GSIPOINT_EPSILON;

        #endregion

        #region Constructors

        public IxtadorPoint()
        {
        }

        public IxtadorPoint(float x, float y)
        {
            _x = x;
            _y = y;
        }

        public IxtadorPoint(float x, float y, float z)
        {
            _x = x;
            _y = y;
            _z = z;
        }

        public IxtadorPoint(IxtadorPoint point)
        {
            CopyFrom(point);
            _vectorTolerance = point._vectorTolerance;
        }

        public IxtadorPoint(IxtadorPointReadOnly point)
            : this(point.X, point.Y, point.Z)
        {
        }

        /// <summary>
        /// The point at parameter t along start-end: start at 0, end at 1.
        /// </summary>
        public IxtadorPoint(double t, IxtadorPoint start, IxtadorPoint end)
        {
            _x = (float)(start.X + t * (end.X - start.X));
            _y = (float)(start.Y + t * (end.Y - start.Y));
            _z = (float)(start.Z + t * (end.Z - start.Z));
        }

        /// <summary>
        /// The point at the given angle of an ellipse with the two radii, turned by rotationAngle
        /// around its center: (r1 cos a, r2 sin a) rotated, then moved to center.
        /// </summary>
        public IxtadorPoint(float angle, float rotationAngle, float radius1, float radius2, IxtadorPoint center)
        {
            double px = radius1 * Math.Cos(angle);
            double py = radius2 * Math.Sin(angle);
            double cos = Math.Cos(rotationAngle);
            double sin = Math.Sin(rotationAngle);
            _x = (float)(center.X + px * cos - py * sin);
            _y = (float)(center.Y + px * sin + py * cos);
            _z = center.Z;
        }

        #endregion

        #region Coordinates

        public float X
        {
            get { return _x; }
            set { _x = value; }
        }

        public float Y
        {
            get { return _y; }
            set { _y = value; }
        }

        public float Z
        {
            get { return _z; }
            set { _z = value; }
        }

        public float Xc { get { return _x; } set { _x = value; } }
        public float Yc { get { return _y; } set { _y = value; } }
        public float Zc { get { return _z; } set { _z = value; } }
        public float x { get { return _x; } set { _x = value; } }
        public float y { get { return _y; } set { _y = value; } }
        public float CurrentX { get { return _x; } set { _x = value; } }
        public float CurrentY { get { return _y; } set { _y = value; } }
        public float XValue { get { return _x; } set { _x = value; } }
        public float YValue { get { return _y; } set { _y = value; } }
        public float ZValue { get { return _z; } set { _z = value; } }
        public float XAxisPosition { get { return _x; } set { _x = value; } }
        public float YAxisPosition { get { return _y; } set { _y = value; } }
        public float Depth { get { return _z; } set { _z = value; } }
        public float Units { get { return _z; } set { _z = value; } }
        public float ZOS { get { return _z; } set { _z = value; } }

        public float GetX()
        {
            return _x;
        }

        public float GetY()
        {
            return _y;
        }

        /// <summary>
        /// The distance under which the EqualXY family treats two points as one. Joined points
        /// take the tolerance of the path they join, so they are matched the same way.
        /// </summary>
        public float VectorTolerance
        {
            get { return _vectorTolerance; }
        }

        public void SetVectorTolerance(float tolerance)
        {
            _vectorTolerance = tolerance;
        }

        /// <summary>
        /// A line parameter carried along with an intersection point.
        /// </summary>
        public float DragType { get; set; }

        public float MaxArcRadius { get; set; }

        #endregion

        #region Setting

        public void Set(float x, float y)
        {
            _x = x;
            _y = y;
        }

        public void Set(float x, float y, float z)
        {
            _x = x;
            _y = y;
            _z = z;
        }

        /// <summary>
        /// Copies X, Y and Z of the source into this point; the tolerance stays.
        /// </summary>
        public void CopyFrom(IxtadorPoint source)
        {
            _x = source._x;
            _y = source._y;
            _z = source._z;
        }

        public void Set(IxtadorPoint source) { CopyFrom(source); }
        public void Assign(IxtadorPoint source) { CopyFrom(source); }
        public void Copy(IxtadorPoint source) { CopyFrom(source); }
        public void Copy(float x, float y) { Set(x, y); }
        public void Copy(float x, float y, float z) { Set(x, y, z); }
        public void SetValue(IxtadorPoint source) { CopyFrom(source); }
        public void SetValue(float x, float y) { Set(x, y); }
        public void SetLocation(IxtadorPoint source) { CopyFrom(source); }
        public void SetLocation(float x, float y) { Set(x, y); }
        public void SetPoint(IxtadorPoint source) { CopyFrom(source); }
        public void SetPoint(float x, float y) { Set(x, y); }
        public void UpdatePoint(IxtadorPoint source) { CopyFrom(source); }
        public void Allocate(IxtadorPoint source) { CopyFrom(source); }
        public void SetXY(float x, float y) { Set(x, y); }
        public void SetInitialValues(float x, float y) { Set(x, y); }
        public void SetTo(float x, float y, float z) { Set(x, y, z); }
        public void MoveTo(float x, float y) { Set(x, y); }
        public void MoveTo(IxtadorPoint target) { CopyFrom(target); }

        public void SetX(float x)
        {
            _x = x;
        }

        public void SetY(float y)
        {
            _y = y;
        }

        #endregion

        #region Copies

        /// <summary>
        /// A new point with the same coordinates and tolerance; changing it never changes this.
        /// </summary>
        public IxtadorPoint Clone()
        {
            return new IxtadorPoint(this);
        }

        public IxtadorPoint Copy() { return Clone(); }
        public IxtadorPoint CloneThis() { return Clone(); }
        public IxtadorPoint CloneObject() { return Clone(); }
        public IxtadorPoint CloneToIxtadorPoint() { return Clone(); }
        public IxtadorPoint DeepCopy() { return Clone(); }
        public IxtadorPoint GetClone() { return Clone(); }
        public IxtadorPoint ToIxtadorPoint() { return Clone(); }
        public IxtadorPoint ToPointQ() { return Clone(); }
        public IxtadorPoint ConvergeToPoint() { return Clone(); }
        public IxtadorPoint PlainPoint { get { return Clone(); } }
        public IxtadorPoint AsIxtadorPoint { get { return Clone(); } }

        /// <summary>
        /// A copy that keeps X and Y and drops Z to 0.
        /// </summary>
        public IxtadorPoint Clone2D()
        {
            return new IxtadorPoint(_x, _y);
        }

        public IxtadorPointReadOnly AsReadOnly()
        {
            return new IxtadorPointReadOnly(this);
        }

        public IxtadorPointReadOnly ToReadOnly() { return AsReadOnly(); }

        public IxtadorPointW AsIxtadorPointW
        {
            get { return new IxtadorPointW(_x, _y); }
        }

        public PointF ToPointF()
        {
            return new PointF(_x, _y);
        }

        /// <summary>
        /// Rounds to the nearest whole pixel.
        /// </summary>
        public Point ToPoint()
        {
            return new Point((int)Math.Round(_x), (int)Math.Round(_y));
        }

        #endregion

        #region Moving

        public void Move(float dx, float dy)
        {
            _x += dx;
            _y += dy;
        }

        public void Move(float dx, float dy, float dz)
        {
            Move(dx, dy);
            _z += dz;
        }

        public void Offset(float dx, float dy) { Move(dx, dy); }
        public void OffsetPoint(float dx, float dy) { Move(dx, dy); }
        public void Translate(float dx, float dy) { Move(dx, dy); }
        public void Shift(float dx, float dy) { Move(dx, dy); }
        public void Fix(float dx, float dy) { Move(dx, dy); }

        /// <summary>
        /// Turns the point by angle radians, counter-clockwise, around the origin.
        /// </summary>
        public void Rotate(float angle)
        {
            Rotate(angle, 0.0f, 0.0f);
        }

        public void Rotate(float angle, float centerX, float centerY)
        {
            double cos = Math.Cos(angle);
            double sin = Math.Sin(angle);
            double dx = _x - centerX;
            double dy = _y - centerY;
            _x = (float)(centerX + dx * cos - dy * sin);
            _y = (float)(centerY + dx * sin + dy * cos);
        }

        public void Rotate(float angle, IxtadorPoint center) { Rotate(angle, center.X, center.Y); }

        /// <summary>
        /// Turns the point counter-clockwise around the origin by the angle whose sine and cosine
        /// are given; a negated sine turns it the other way.
        /// </summary>
        public void Rotate(float sin, float cos)
        {
            float x = _x;
            _x = x * cos - _y * sin;
            _y = x * sin + _y * cos;
        }

        public void RotatePoint(float angle, IxtadorPoint center) { Rotate(angle, center.X, center.Y); }
        public void TurnPoint(float angle, IxtadorPoint center) { Rotate(angle, center.X, center.Y); }

        /// <summary>
        /// Scales X and Y about the origin.
        /// </summary>
        public void Scale(float scaleFactor)
        {
            Scale(scaleFactor, scaleFactor);
        }

        public void Scale(float scaleX, float scaleY)
        {
            _x *= scaleX;
            _y *= scaleY;
        }

        public void Scale(float scaleX, float scaleY, IxtadorPoint refPoint)
        {
            _x = refPoint.X + (_x - refPoint.X) * scaleX;
            _y = refPoint.Y + (_y - refPoint.Y) * scaleY;
        }

        /// <summary>
        /// Applies the matrix to X and Y; Z stays.
        /// </summary>
        public void Transform(Matrix matrix)
        {
            PointF[] points = new PointF[] { new PointF(_x, _y) };
            matrix.TransformPoints(points);
            _x = points[0].X;
            _y = points[0].Y;
        }

        public void ApplyMatrix(Matrix matrix) { Transform(matrix); }

        /// <summary>
        /// Applies the affine matrix given by its elements in Matrix order:
        /// x' = m11 x + m21 y + dx, y' = m12 x + m22 y + dy.
        /// </summary>
        public void Transform(float m11, float m12, float m21, float m22, float dx, float dy)
        {
            float x = _x;
            _x = m11 * x + m21 * _y + dx;
            _y = m12 * x + m22 * _y + dy;
        }

        #endregion

        #region Measuring

        /// <summary>
        /// Distance in the XY plane.
        /// </summary>
        public float Distance(float x, float y)
        {
            return PointUtil.Distance(_x, _y, x, y);
        }

        public float Distance(IxtadorPoint point) { return Distance(point.X, point.Y); }
        public float Dis(IxtadorPoint point) { return Distance(point.X, point.Y); }
        public float DistanceTo(IxtadorPoint point) { return Distance(point.X, point.Y); }
        public float DistanceTo(float x, float y) { return Distance(x, y); }
        public float DistanceFrom(IxtadorPoint point) { return Distance(point.X, point.Y); }
        public float GetDistance(IxtadorPoint point) { return Distance(point.X, point.Y); }
        public float GetDistanceTo(IxtadorPoint point) { return Distance(point.X, point.Y); }

        public float SquaredDistanceTo(IxtadorPoint point)
        {
            return PointUtil.DistanceSquared(_x, _y, point.X, point.Y);
        }

        /// <summary>
        /// Distance to the segment start-end; past an end, the distance to that end.
        /// </summary>
        public float DistanceToSegment(IxtadorPoint start, IxtadorPoint end)
        {
            return PointUtil.ShortestDistance(this, start, end);
        }

        /// <summary>
        /// Where this point lies along start-end (0 at start, 1 at end), as IntersectionUtil's callers read it.
        /// </summary>
        public float DistanceFromPoint(IxtadorPoint start, IxtadorPoint end) { return GetParameter(start, end); }
        public float DistanceFrom(IxtadorPoint start, IxtadorPoint end) { return DistanceToSegment(start, end); }
        public float DistanceTo(IxtadorPoint start, IxtadorPoint end) { return DistanceToSegment(start, end); }
        public float DistanceToEdge(float x1, float y1, float x2, float y2) { return PointUtil.ShortestDistance(this, x1, y1, x2, y2); }
        public float PointToSegmentDistanceF(float x1, float y1, float x2, float y2) { return PointUtil.ShortestDistance(this, x1, y1, x2, y2); }

        /// <summary>
        /// Unsigned distance from the point to the line through this point at the given angle.
        /// </summary>
        public float PerpendicularDistanceTo(float lineAngle, IxtadorPoint point)
        {
            return (float)Math.Abs(-(point.X - _x) * Math.Sin(lineAngle) + (point.Y - _y) * Math.Cos(lineAngle));
        }

        public float GetDistanceToLine(float lineAngle, IxtadorPoint point) { return PerpendicularDistanceTo(lineAngle, point); }

        /// <summary>
        /// Where this point lies along start-end: 0 at start, 1 at end (projection onto the line).
        /// </summary>
        public float GetParameter(IxtadorPoint start, IxtadorPoint end)
        {
            float dx = end.X - start.X;
            float dy = end.Y - start.Y;
            float lengthSquared = dx * dx + dy * dy;
            if (lengthSquared == 0)
            {
                return 0.0f;
            }
            return ((_x - start.X) * dx + (_y - start.Y) * dy) / lengthSquared;
        }

        public float GetTValueWithinTwoPointEqation(IxtadorPoint start, IxtadorPoint end) { return GetParameter(start, end); }

        /// <summary>
        /// Direction from this point towards the other, in radians (-PI to PI).
        /// </summary>
        public float AngleTo(IxtadorPoint point)
        {
            return PointUtil.DirectionAngleTo(_x, _y, point);
        }

        public float GetAngle(IxtadorPoint point) { return AngleTo(point); }
        public float GetDirection(IxtadorPoint point) { return AngleTo(point); }
        public float DirectionAngleTo(IxtadorPoint point) { return AngleTo(point); }
        public float AngleInRadian(IxtadorPoint point) { return AngleTo(point); }
        public float AngleAgainstXAxis(IxtadorPoint point) { return AngleTo(point); }
        public float PointAngle(IxtadorPoint point) { return AngleTo(point); }
        public float AngleBetweenPoints(IxtadorPoint point) { return AngleTo(point); }

        /// <summary>
        /// The angle of this point, taken as relative to an ellipse center, in the ellipse's own
        /// parameter: Atan2(y / radiusY, x / radiusX).
        /// </summary>
        public float GetEllipticAngle(float radiusX, float radiusY)
        {
            return (float)Math.Atan2(_y / radiusY, _x / radiusX);
        }

        public float getAngleOnEllipse(float radiusX, float radiusY) { return GetEllipticAngle(radiusX, radiusY); }

        public float AngleDegree(float radiusX, float radiusY)
        {
            return (float)(GetEllipticAngle(radiusX, radiusY) * 180.0 / Math.PI);
        }

        /// <summary>
        /// True when both X and Y lie within threshold of the given position.
        /// </summary>
        public bool InsideThresholdBox(float x, float y, float threshold)
        {
            return Math.Abs(_x - x) <= threshold && Math.Abs(_y - y) <= threshold;
        }

        #endregion

        #region Equality

        /// <summary>
        /// True when X and Y each differ by no more than tolerance.
        /// </summary>
        public bool EqualXY(IxtadorPoint point, float tolerance)
        {
            return point != null && Math.Abs(_x - point._x) <= tolerance && Math.Abs(_y - point._y) <= tolerance;
        }

        public bool EqualXYZ(IxtadorPoint point, float tolerance)
        {
            return EqualXY(point, tolerance) && Math.Abs(_z - point._z) <= tolerance;
        }

        public bool EqualXY(IxtadorPoint point) { return EqualXY(point, _vectorTolerance); }
        public bool EqualXY(float x, float y) { return Math.Abs(_x - x) <= _vectorTolerance && Math.Abs(_y - y) <= _vectorTolerance; }
        public bool EqualXYZ(IxtadorPoint point) { return EqualXYZ(point, _vectorTolerance); }
        public bool EqualPoint(IxtadorPoint point) { return EqualXY(point, _vectorTolerance); }
        public bool IsEqual(IxtadorPoint point) { return EqualXY(point, _vectorTolerance); }
        public bool IsEqual(IxtadorPoint point, float tolerance) { return EqualXY(point, tolerance); }
        public bool IsEqualTo(IxtadorPoint point) { return EqualXY(point, _vectorTolerance); }
        public bool PointEquals(IxtadorPoint point) { return EqualXY(point, _vectorTolerance); }

        /// <summary>
        /// Exact comparison of X, Y and Z.
        /// </summary>
        public override bool Equals(object obj)
        {
            IxtadorPoint point = obj as IxtadorPoint;
            return point != null && _x == point._x && _y == point._y && _z == point._z;
        }

        public override int GetHashCode()
        {
            return _x.GetHashCode() ^ (_y.GetHashCode() * 397) ^ (_z.GetHashCode() * 7919);
        }

        public static bool operator ==(IxtadorPoint point1, IxtadorPoint point2)
        {
            if (ReferenceEquals(point1, null))
            {
                return ReferenceEquals(point2, null);
            }
            return point1.Equals(point2);
        }

        public static bool operator !=(IxtadorPoint point1, IxtadorPoint point2)
        {
            return !(point1 == point2);
        }

        #endregion

        public override string ToString()
        {
            return string.Format("({0},{1},{2})", _x, _y, _z);
        }

        #region Serialization

        public void Serialize(BinaryWriter writer)
        {
            writer.Write(_x);
            writer.Write(_y);
            writer.Write(_z);
        }

        public void Deserialize(BinaryReader reader)
        {
            _x = reader.ReadSingle();
            _y = reader.ReadSingle();
            _z = reader.ReadSingle();
        }

        // The layout does not depend on the version.
        void IBinarySerializable.Serialize(BinaryWriter writer, float serializeVersion)
        {
            Serialize(writer);
        }

        void IBinarySerializable.Deserialize(BinaryReader reader, float deserializeVersion)
        {
            Deserialize(reader);
        }

        #endregion

        #region Statics

        public static IxtadorPoint New() { return new IxtadorPoint(); }
        public static IxtadorPoint New(float x, float y) { return new IxtadorPoint(x, y); }
        public static IxtadorPoint New(float x, float y, float z) { return new IxtadorPoint(x, y, z); }
        public static IxtadorPoint Create() { return new IxtadorPoint(); }
        public static IxtadorPoint Create(float x, float y) { return new IxtadorPoint(x, y); }
        public static IxtadorPoint Create(float x, float y, float z) { return new IxtadorPoint(x, y, z); }
        public static IxtadorPoint Create(IxtadorPoint point) { return new IxtadorPoint(point); }
        public static IxtadorPoint CreateFromXY(float x, float y) { return new IxtadorPoint(x, y); }
        public static IxtadorPoint CreateIxtadorPoint(float x, float y) { return new IxtadorPoint(x, y); }
        public static IxtadorPoint CreatePoint(float x, float y) { return new IxtadorPoint(x, y); }
        public static IxtadorPoint CreateFromPoint(IxtadorPoint point) { return new IxtadorPoint(point); }
        public static IxtadorPoint FromVertex(IxtadorPoint point) { return new IxtadorPoint(point); }
        public static IxtadorPoint Clone(IxtadorPoint point) { return new IxtadorPoint(point); }

        /// <summary>
        /// A new point at the origin each time, so changing it changes no other point.
        /// </summary>
        public static IxtadorPoint Zero
        {
            get { return new IxtadorPoint(); }
        }

        public static List<IxtadorPoint> CreateVertices()
        {
            return new List<IxtadorPoint>();
        }

        public static List<IxtadorPoint> CloneList(IEnumerable<IxtadorPoint> points) { return PointUtil.CreateClone(points); }
        public static List<IxtadorPoint> ClonePoints(IEnumerable<IxtadorPoint> points) { return PointUtil.CreateClone(points); }

        /// <summary>
        /// Copies the source into the destination (destination first).
        /// </summary>
        public static void Assign(IxtadorPoint destination, IxtadorPoint source) { destination.CopyFrom(source); }
        public static void Copy(IxtadorPoint destination, IxtadorPoint source) { destination.CopyFrom(source); }
        public static void FromPoint(IxtadorPoint destination, IxtadorPoint source) { destination.CopyFrom(source); }
        public static void CopyFromPoint(IxtadorPoint destination, IxtadorPoint source) { destination.CopyFrom(source); }
        public static void Set(IxtadorPoint destination, IxtadorPoint source) { destination.CopyFrom(source); }
        public static void MoveTo(IxtadorPoint destination, IxtadorPoint target) { destination.CopyFrom(target); }
        public static void Set(IxtadorPoint destination, float x, float y) { destination.Set(x, y); }

        /// <summary>
        /// Turns the point by angle radians around the origin.
        /// </summary>
        public static void Add(IxtadorPoint point, float angle) { point.Rotate(angle); }

        public static float Distance(IxtadorPoint point1, IxtadorPoint point2) { return point1.Distance(point2); }
        public static float DistanceBetween(IxtadorPoint point1, IxtadorPoint point2) { return point1.Distance(point2); }
        public static float DistancePointToPoint(IxtadorPoint point1, IxtadorPoint point2) { return point1.Distance(point2); }
        public static float GetDistanceFromPoints(IxtadorPoint point1, IxtadorPoint point2) { return point1.Distance(point2); }
        public static float GetDistance(IxtadorPoint point1, IxtadorPoint point2) { return point1.Distance(point2); }
        public static float Cdist(IxtadorPoint point1, IxtadorPoint point2) { return point1.Distance(point2); }
        public static float CalculateDistance(IxtadorPoint point, float x, float y) { return point.Distance(x, y); }
        public static float DistanceBetweenTwoPoints(IxtadorPoint point, float x, float y) { return point.Distance(x, y); }
        public static float GetDistanceBetweenPoints(IxtadorPoint point, float x, float y) { return point.Distance(x, y); }
        public static float QuickDistance(IxtadorPoint point, float x, float y) { return point.Distance(x, y); }

        /// <summary>
        /// Distance of the point from the line through start at the given angle.
        /// </summary>
        public static float GetDistanceFromPoints(IxtadorPoint start, float lineAngle, IxtadorPoint point) { return start.PerpendicularDistanceTo(lineAngle, point); }

        /// <summary>
        /// Direction from the first point towards the second, in radians.
        /// </summary>
        public static float Angle(IxtadorPoint from, IxtadorPoint to) { return from.AngleTo(to); }
        public static float AngleBetween(IxtadorPoint from, IxtadorPoint to) { return from.AngleTo(to); }
        public static float FindAngle(IxtadorPoint from, IxtadorPoint to) { return from.AngleTo(to); }
        public static float Calc(IxtadorPoint from, IxtadorPoint to) { return from.AngleTo(to); }

        /// <summary>
        /// The foot of the perpendicular from point onto the line through start at lineAngle.
        /// </summary>
        public static IxtadorPoint Calc(IxtadorPoint start, float lineAngle, IxtadorPoint point)
        {
            double cos = Math.Cos(lineAngle);
            double sin = Math.Sin(lineAngle);
            double t = (point.X - start.X) * cos + (point.Y - start.Y) * sin;
            return new IxtadorPoint((float)(start.X + t * cos), (float)(start.Y + t * sin), start.Z);
        }

        public static IxtadorPoint MidPoint(IxtadorPoint point1, IxtadorPoint point2)
        {
            return new IxtadorPoint((point1.X + point2.X) / 2, (point1.Y + point2.Y) / 2, (point1.Z + point2.Z) / 2);
        }

        public static IxtadorPoint Middle(IxtadorPoint point1, IxtadorPoint point2) { return MidPoint(point1, point2); }
        public static IxtadorPoint GetMidPoint(IxtadorPoint point1, IxtadorPoint point2) { return MidPoint(point1, point2); }
        public static IxtadorPoint CreateMiddlePoint(IxtadorPoint point1, IxtadorPoint point2) { return MidPoint(point1, point2); }

        /// <summary>
        /// The point at t along start-end: start at 0, end at 1, beyond them outside 0 to 1.
        /// </summary>
        public static IxtadorPoint Interpolate(float t, IxtadorPoint start, IxtadorPoint end)
        {
            return new IxtadorPoint(t, start, end);
        }

        /// <summary>
        /// True when the two points are one within the first point's tolerance.
        /// </summary>
        public static bool Same(IxtadorPoint point1, IxtadorPoint point2) { return point1.EqualXY(point2); }
        public static bool IsInstance(IxtadorPoint point1, IxtadorPoint point2) { return point1.EqualXY(point2); }
        public static bool IsNearlyEqual(IxtadorPoint point1, IxtadorPoint point2) { return point1.EqualXY(point2); }

        /// <summary>
        /// True when value lies between the two bounds, in either order.
        /// </summary>
        public static bool CheckRange(float bound1, float value, float bound2)
        {
            return (bound1 <= value && value <= bound2) || (bound2 <= value && value <= bound1);
        }

        /// <summary>
        /// True when the point lies on or inside the axis-aligned ellipse with these radii around
        /// the origin; radii of 0 leave only the origin itself.
        /// </summary>
        public static bool IsPointInEllipse(IxtadorPoint point, float radiusX, float radiusY)
        {
            if (radiusX == 0 || radiusY == 0)
            {
                return Math.Abs(point.X) <= GSIPOINT_EPSILON && Math.Abs(point.Y) <= GSIPOINT_EPSILON;
            }
            double nx = point.X / radiusX;
            double ny = point.Y / radiusY;
            return nx * nx + ny * ny <= 1.0;
        }

        /// <summary>
        /// True when angle lies on the sweep from startAngle over sweepAngle (either sign),
        /// with the angles taken modulo 2 PI.
        /// </summary>
        public static bool IsPointInShapeRadius(float angle, float startAngle, float sweepAngle)
        {
            double twoPi = 2.0 * Math.PI;
            double from = sweepAngle >= 0 ? startAngle : startAngle + sweepAngle;
            double offset = (angle - from) % twoPi;
            if (offset < 0)
            {
                offset += twoPi;
            }
            return offset <= Math.Abs(sweepAngle) + GSIPOINT_EPSILON || Math.Abs(sweepAngle) >= twoPi;
        }

        public static IntersectionTypes Intersect(IxtadorPoint startA, IxtadorPoint endA, IxtadorPoint startB, IxtadorPoint endB, IxtadorPoint intersectionPoint)
        {
            return PointUtil.CheckLineIntersection(startA, endA, startB, endB, intersectionPoint);
        }

        public static void TransformPoints(Matrix matrix, IxtadorPoint[] points)
        {
            PointUtil.TransformPoints(matrix, points);
        }

        #endregion
    }
}
