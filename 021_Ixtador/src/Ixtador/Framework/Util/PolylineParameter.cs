namespace Ixtador.Framework.Util
{
	using System;

	/// <summary>
	/// Represents a point on a polyline by specifying the segment index
	/// and the parametric t-value on that segment.
	/// Implements <see cref="IComparable"/> to allow sorting by position
	/// </summary>
	public struct PolylineParameter : IComparable<PolylineParameter>
	{
		/// <summary>
		/// A default value is segment 0 with t 0, the start of the first segment.
		/// </summary>
		int _segment;
		double _t;

		public PolylineParameter(int segment, double t)
		{
			_segment = segment;
			_t = t;
		}

		/// <summary>
		/// Gets or sets the parametric polyline segment index
		/// </summary>
		public int Segment
		{
			get { return _segment; }
			set { _segment = value; }
		}

		/// <summary>
		/// Gets or sets the t-value on the segment. 0 &lt;= t &lt;= 1.
		/// </summary>
		public double T
		{
			get { return _t; }
			set { _t = value; }
		}

		/// <summary>
		/// IntersectionUtil's names for Segment and T.
		/// </summary>
		public int Index { get { return Segment; } set { Segment = value; } }
		public double Parameter { get { return T; } set { T = value; } }
		public int PointIndex { get { return Segment; } set { Segment = value; } }
		public double Proportion { get { return T; } set { T = value; } }
		public double Location { get { return T; } set { T = value; } }
		public int CubicNumber { get { return Segment; } set { Segment = value; } }
		public double Position { get { return T; } set { T = value; } }

		/// <summary>
		/// String representation of the parameter
		/// </summary>
		public override string ToString()
		{
			// The text shows the segment and then t after the "T=" prefix.
			return string.Format("T={0},{1}", _segment, _t);
		}

		/// <summary>
		/// Compares two parameters.
		/// </summary>
		/// <param name="other">The other <see cref="PolylineParameter"/> to compare with.</param>
		/// <returns>
		/// -1 if this parameter preceeds another in order of position, 1 if it follows
		/// or 0 if both refer to the same place.
		/// </returns>
		public int CompareTo(PolylineParameter other)
		{
			// Orders by segment index first and only then by t, so segment 1 with t 0 sorts after
			// segment 0 with t 1 even where they are the same vertex.
			if (_segment == other._segment)
				return _t.CompareTo(other._t);
			else
				return _segment.CompareTo(other._segment);
		}
	}
}
