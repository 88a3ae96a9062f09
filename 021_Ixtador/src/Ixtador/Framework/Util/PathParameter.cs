namespace Ixtador.Framework.Util
{
	using System;
	using Ixtador.Framework.Shapes;

	/// <summary>
	/// Represents a point on a path by the subpath index, the segment index on that subpath
	/// and the parametric value on that segment.
	/// Implements <see cref="IComparable"/> to allow sorting by position along the path.
	/// </summary>
	public struct PathParameter : IComparable<PathParameter>
	{
		SubpathType _subpathType;
		int _subpathIndex;
		int _segmentIndex;
		double _parameter;
		bool _positiveSweep;

		public PathParameter(SubpathType subpathType, int subpathIndex, int segmentIndex, double parameter)
		{
			_subpathType = subpathType;
			_subpathIndex = subpathIndex;
			_segmentIndex = segmentIndex;
			_parameter = parameter;
			_positiveSweep = false;
		}

		/// <summary>
		/// For an elliptical arc subpath the parameter is its angle, and positiveSweep tells
		/// whether the arc sweeps counterclockwise.
		/// </summary>
		public PathParameter(SubpathType subpathType, int subpathIndex, int segmentIndex, double parameter, bool positiveSweep)
			: this(subpathType, subpathIndex, segmentIndex, parameter)
		{
			_positiveSweep = positiveSweep;
		}

		/// <summary>
		/// Gets or sets the type of the subpath.
		/// </summary>
		public SubpathType SubpathType
		{
			get { return _subpathType; }
			set { _subpathType = value; }
		}

		/// <summary>
		/// Gets or sets the index of the subpath on the path.
		/// </summary>
		public int SubpathIndex
		{
			get { return _subpathIndex; }
			set { _subpathIndex = value; }
		}

		/// <summary>
		/// Gets or sets the index of the segment on the subpath.
		/// </summary>
		public int SegmentIndex
		{
			get { return _segmentIndex; }
			set { _segmentIndex = value; }
		}

		/// <summary>
		/// Gets or sets the parametric value on the segment.
		/// </summary>
		public double Parameter
		{
			get { return _parameter; }
			set { _parameter = value; }
		}

		/// <summary>
		/// IntersectionUtil's name for SegmentIndex.
		/// </summary>
		public int Index { get { return SegmentIndex; } set { SegmentIndex = value; } }

		/// <summary>
		/// The lead-in/lead-out code's names for SegmentIndex and Parameter.
		/// </summary>
		public int Segment { get { return SegmentIndex; } set { SegmentIndex = value; } }

		public double Value { get { return Parameter; } set { Parameter = value; } }

		/// <summary>
		/// The polyline bridge's name for SubpathIndex.
		/// </summary>
		public int PointIndex { get { return SubpathIndex; } set { SubpathIndex = value; } }

		public int Path { get { return SubpathIndex; } set { SubpathIndex = value; } }

		public void Set(SubpathType subpathType, int subpathIndex, int segmentIndex, double parameter, bool positiveSweep = false) { this = new PathParameter(subpathType, subpathIndex, segmentIndex, parameter, positiveSweep); }

		/// <summary>
		/// Whether the elliptical arc the parameter lies on sweeps counterclockwise.
		/// </summary>
		public bool PositiveSweep
		{
			get { return _positiveSweep; }
			set { _positiveSweep = value; }
		}

		/// <summary>
		/// Orders by subpath index, then by segment index, then by parameter.
		/// </summary>
		public int CompareTo(PathParameter other)
		{
			if (_subpathIndex != other._subpathIndex)
				return _subpathIndex.CompareTo(other._subpathIndex);
			if (_segmentIndex != other._segmentIndex)
				return _segmentIndex.CompareTo(other._segmentIndex);
			return _parameter.CompareTo(other._parameter);
		}
	}
}
