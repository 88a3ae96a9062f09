using System;
using Ixtador.Framework;


namespace Ixtador.Framework.Util
{
    /// <summary>
    /// Describes the segment and U value of a position on a Bezier curve.
    /// </summary>
    public struct BezierParameter : IComparable<BezierParameter>
    {
        #region Fields
        /// <summary>
        /// Comparison orders by this index first, so sorting parameters yields positions in curve
        /// order.
        /// </summary>
        int _segment;  // The index of the Bezier segment.
        double _u;     // The U value on the Bezier segment;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        public BezierParameter(int segment, double u)
        {
            this._segment = segment;
            this._u = u;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the segment index.
        /// </summary>
        public int Segment
        {
            get { return _segment; }
            set { _segment = value; }
        }

        /// <summary>
        /// Gets or sets the U value.
        /// </summary>
        public double U
        {
            get { return _u; }
            set { _u = value; }
        }

        /// <summary>
        /// IntersectionUtil's names for Segment and U.
        /// </summary>
        public int BezierSegmentIndex { get { return Segment; } set { Segment = value; } }
        public double BezierSegmentParameter { get { return U; } set { U = value; } }
        public int PointIndex { get { return Segment; } set { Segment = value; } }
        public double Proportion { get { return U; } set { U = value; } }
        public double Location { get { return U; } set { U = value; } }
        #endregion

        #region Methods
        /// <summary>
        /// Gets the friendly string representation of this object.
        /// </summary>
        public override string ToString()
        {
            // U is formatted with the current culture, so the decimal separator can vary between
            // machines.
            return String.Concat("Segment: ", _segment.ToString(), "; ", "U: ", _u.ToString());
        }
        #endregion
        
        #region IComparable<BezierParameter>
        /// <summary>
        /// Compares two parameters.
        /// </summary>
        /// <param name="other">The parameter to compare against.</param>
        /// <returns>The icomparable result.  (-1, 0, or 1)</returns>
        public int CompareTo(BezierParameter other)
        {
            // The segment decides and U only breaks ties, so (1, 0.9) sorts before (2, 0.1). U
            // values are compared by double.CompareTo, which places NaN before every number.
            if (_segment != other._segment) { return _segment.CompareTo(other._segment); }
                return this.U.CompareTo(other.U);
        }
        #endregion

    }
}
