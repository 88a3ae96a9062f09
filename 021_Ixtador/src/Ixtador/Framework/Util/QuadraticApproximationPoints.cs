using Ixtador.Framework;

namespace Ixtador.Framework.Util
{
    /// <summary>
    /// Describes the approximation detail when approximation a Bezier segment.
    /// </summary>
    public struct BezierApproximationDetail
    {
        /// <summary>
        /// Pairs a cubic segment with the five points approximating it. Both are structs, so each
        /// is held as its own copy.
        /// </summary>
        QuadraticApproximationPoints _approximatedPoints;
        CubicBezierPoints _bezierPoints;
        
        /// <summary>
        /// Constructor, takes the approximation detail.
        /// </summary>
        public BezierApproximationDetail(CubicBezierPoints bezierPoints, QuadraticApproximationPoints approximatedPoints)
        {
            _approximatedPoints = approximatedPoints;
            _bezierPoints = bezierPoints;
            
        }

        /// <summary>
        /// Gets or sets the approximated points.
        /// </summary>
        public QuadraticApproximationPoints ApproximatedPoints
        {
            // The getter returns a copy. Changing a field of the returned value does not change
            // this detail; assign a whole new value through the setter instead.
            get { return _approximatedPoints; }
            set { _approximatedPoints = value; }
        }

        /// <summary>
        /// Gets or sets the Bezier points.
        /// </summary>
        public CubicBezierPoints BezierPoints
        {
            get { return _bezierPoints; }
            set { _bezierPoints = value; }
        }
    }


    /// <summary>
    /// Describes the points on a quadratic curve which approximates a Bezier segment.
    /// </summary>
    public struct QuadraticApproximationPoints
    {
        /// <summary>
        /// Fields hold the x and y pairs for all five points first and the z values last. The
        /// constructor takes x, y, z per point, so match values by name, not by position.
        /// </summary>
        float x_p0;     // The X coordinate of the first point.
        float y_p0;     // The Y coordinate of the first point.
        float x_p1;     // The X coordinate of the second point.
        float y_p1;     // The Y coordinate of the second point.
        float x_p2;     // The X coordinate of the third point.
        float y_p2;     // The Y coordinate of the third point.
        float x_p3;     // The X coordinate of the forth point.
        float y_p3;     // The Y coordinate of the forth point.
        float x_p4;     // The X coordinate of the fifth point.
        float y_p4;     // The Y coordinate of the fifth point.
        float z_p0;     // The Z coordinate of the first point.
        float z_p1;     // The Z coordinate of the second point.
        float z_p2;     // The Z coordinate of the third point.
        float z_p3;     // The Z coordinate of the forth point.
        float z_p4;     // The Z coordinate of the fifth point.

        /// <summary>
        /// Constructor, takes the coordinates of five points.
        /// </summary>
        public QuadraticApproximationPoints(float xP0, float yP0, float zP0, float xP1, float yP1, float zP1, float xP2, float yP2, float zP2,
            float xP3, float yP3, float zP3, float xP4, float yP4, float zP4)
        {
            // Argument order is x, y, z per point, while assignment follows the field layout.
            // Adding a point means updating the parameter list, these lines and the field block
            // together.
            this.x_p0 = xP0; this.y_p0 = yP0; this.x_p1 = xP1; this.y_p1 = yP1;
            this.x_p2 = xP2; this.y_p2 = yP2; this.x_p3 = xP3; this.y_p3 = yP3;
            this.x_p4 = xP4; this.y_p4 = yP4; this.z_p0 = zP0; this.z_p1 = zP1;
            this.z_p2 = zP2; this.z_p3 = zP3; this.z_p4 = zP4;
        }

        /// <summary>
        /// Gets the x_p0.
        /// </summary>
        public float XP0
        {
            // There are no setters, so a value never changes after construction. A default
            // instance has all fifteen coordinates at zero.
            get { return x_p0; }
        }

        /// <summary>
        /// Gets the y_p0.
        /// </summary>
        public float YP0
        {
            get { return y_p0; }
        }
    
        /// <summary>
        /// Gets the x_p1.
        /// </summary>
        public float XP1
        {
            get { return x_p1; }
        }

        /// <summary>
        /// Gets the y_p1.
        /// </summary>
        public float YP1
        {
            get { return y_p1; }
        }

        /// <summary>
        /// Gets the x_p2.
        /// </summary>
        public float XP2
        {
            get { return x_p2; }
        }

        /// <summary>
        /// Gets the y_p2.
        /// </summary>
        public float YP2
        {
            get { return y_p2; }
        }
        /// <summary>
        /// Gets the x_p3.
        /// </summary>
        public float XP3
        {
            get { return x_p3; }
        }

        /// <summary>
        /// Gets the y_p3.
        /// </summary>
        public float YP3
        {
            get { return y_p3; }
        }        
        /// <summary>
        /// Gets the x_p4
        /// </summary>
        public float XP4
        {
            get { return x_p4; }
        }

        /// <summary>
        /// Gets the y_p4
        /// </summary>
        public float YP4
        {
            get { return y_p4; }
        }        
        /// <summary>
        /// Gets the z_p0
        /// </summary>
        public float ZP0
        {
            get { return z_p0; }
        }
        /// <summary>
        /// Gets the z_p1
        /// </summary>
        public float ZP1
        {
            get { return z_p1; }
        }
        /// <summary>
        /// Gets the z_p2
        /// </summary>
        public float ZP2
        {
            get { return z_p2; }
        }
        /// <summary>
        /// Gets the z_p3
        /// </summary>
        public float ZP3
        {
            get { return z_p3; }
        }
        /// <summary>
        /// Gets the z_p4
        /// </summary>
        public float ZP4
        {
            get { return z_p4; }
        }
    }

    /// <summary>
    /// Describes a cubic Bezier segment.
    /// </summary>
    public struct CubicBezierPoints
    {
        /// <summary>
        /// Points 0 and 3 are the segment's endpoints; points 1 and 2 are its control points. As in
        /// the quadratic struct, all z values follow the x and y pairs.
        /// </summary>
        float x_p0;     // The X coordinate of the first point.
        float y_p0;     // The Y coordinate of the first point.
        float x_p1;     // The X coordinate of the second control point.
        float y_p1;     // The Y coordinate of the second control point.
        float x_p2;     // The X coordinate of the third control point.
        float y_p2;     // The Y coordinate of the third control point.
        float x_p3;     // The X coordinate of the fourth point.
        float y_p3;     // The Y coordinate of the fourth point.
        float z_p0;     // The Z coordinate of the first point.
        float z_p1;     // The Z coordinate of the second control point.
        float z_p2;     // The Z coordinate of the third control point.
        float z_p3;     // The Z coordinate of the fourth point.

        /// <summary>
        /// Constructor, takes the coordinates of four points.
        /// </summary>
        public CubicBezierPoints(float xP0, float yP0, float zP0, float xP1, float yP1, float zP1, float xP2, float yP2, float zP2,
            float xP3, float yP3, float zP3)
        {
            // Parameters come as x, y, z per point; the fields are stored in a different order, so
            // keep the names aligned when editing.
            this.x_p0 = xP0; this.y_p0 = yP0; this.x_p1 = xP1; this.y_p1 = yP1;
            this.x_p2 = xP2; this.y_p2 = yP2; this.x_p3 = xP3; this.y_p3 = yP3;
            this.z_p0 = zP0; this.z_p1 = zP1; this.z_p2 = zP2; this.z_p3 = zP3;
        }

        /// <summary>
        /// Gets the x_p0.
        /// </summary>
        public float XP0
        {
            // Read-only like the quadratic points. To change a segment, construct a new value and
            // assign it through BezierApproximationDetail.BezierPoints.
            get { return x_p0; }
        }

        /// <summary>
        /// Gets the y_p0.
        /// </summary>
        public float YP0
        {
            get { return y_p0; }
        }
    
        /// <summary>
        /// Gets the x_p1.
        /// </summary>
        public float XP1
        {
            get { return x_p1; }
        }

        /// <summary>
        /// Gets the y_p1.
        /// </summary>
        public float YP1
        {
            get { return y_p1; }
        }

        /// <summary>
        /// Gets the x_p2.
        /// </summary>
        public float XP2
        {
            get { return x_p2; }
        }

        /// <summary>
        /// Gets the y_p2.
        /// </summary>
        public float YP2
        {
            get { return y_p2; }
        }        
        
        /// <summary>
        /// Gets the x_p3
        /// </summary>
        public float XP3
        {
            get { return x_p3; }
        }

        /// <summary>
        /// Gets the y_p3
        /// </summary>
        public float YP3
        {
            get { return y_p3; }
        }

        /// <summary>
        /// Gets the z_p0
        /// </summary>
        public float ZP0
        {
            get { return z_p0; }
        }
        /// <summary>
        /// Gets the z_p1
        /// </summary>
        public float ZP1
        {
            get { return z_p1; }
        }
        /// <summary>
        /// Gets the z_p2
        /// </summary>
        public float ZP2
        {
            get { return z_p2; }
        }
        /// <summary>
        /// Gets the z_p3
        /// </summary>
        public float ZP3
        {
            get { return z_p3; }
        }
    }
}
