/*
 * Holds one intersection position on a shape: a subshape index, a segment index and a numeric
 * parameter along that segment. Alias properties expose the same three fields under other names,
 * and instances sort by subshape index, then by parameter.
 */
using System;
using System.Globalization;

namespace Ixtador.Framework.Util
{
    public struct ShapeIntersectionParameter : IComparable<ShapeIntersectionParameter>
    {
        private int _subShapeIndex;

        public int SubShapeIndex
        {
            get { return _subShapeIndex; }
            set { _subShapeIndex = value; }
        }

        private int _segment;

        public int Segment
        {
            get { return _segment; }
            set { _segment = value; }
        }

        private double _Value;

        public double Value
        {
            get { return _Value; }
            set { _Value = value; }
        }

        /// <summary>
        /// IntersectionUtil's names: the segment, the value on it, and a path's subpath index.
        /// </summary>
        public int FirstPolylineIndex { get { return Segment; } set { Segment = value; } }
        public double FirstParameter { get { return Value; } set { Value = value; } }
        public int SecondPolylineIndex { get { return SubShapeIndex; } set { SubShapeIndex = value; } }

        public override string ToString()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // The subshape index is built into the format string itself, leaving only {0} for the
            // parameter; both numbers use invariant formatting, so Value 0.5 and SubShapeIndex 2
            // give "Parameter:0.5, SubShapeIndex:2".
            string format = "Parameter:{0}, SubShapeIndex:" + this.SubShapeIndex.ToString(CultureInfo.InvariantCulture);
            return string.Format(culture, format, Value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Segment is not compared, so two instances with the same subshape index and Value compare
        /// as 0 even on different segments; for example, (sub 1, 0.2) sorts after (sub 0, 0.9).
        /// </summary>
        public int CompareTo(ShapeIntersectionParameter other)
        {
            if (SubShapeIndex == other.SubShapeIndex)
            {
                return this.Value.CompareTo(other.Value);
            }
            else
            {
                return this.SubShapeIndex.CompareTo(other.SubShapeIndex);
            }
        }
    }
}
