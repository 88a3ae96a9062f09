/*
 * Gathers the state of one shape-joining edit. That state covers elevation and laser settings, the
 * lines and points recorded as conflicts, the current combination of two parts, and a single
 * result part. The constructor creates every member, so a new instance has empty lists and default
 * sub-objects rather than nulls. Each setter swaps in the given object by reference, with no copy
 * and no null check.
 */
using System.Collections.Generic;
using Ixtador.Framework.Shapes;

namespace A
{
	internal class ShapeJoiningModificationInfo
	{
		private ShapeElevationInfo elevationInfo;

		private ShapeLaserInfo laserInfo;

		private List<IxtadorLine> conflictedShapeEdgeList;

		private List<IxtadorPoint> conflictedIntersectionPointList;

		/// <summary>
		/// Holds two parts built from the same part type as ResultJoiningInfo, so a part's CopyFrom
		/// can move values between them.
		/// </summary>
		private ShapeJoiningCombinationInfo currentJoiningInfo;

		/// <summary>
		/// A single part, created empty; IsShapeInfoExist starts false.
		/// </summary>
		private ShapeJoiningPartInfo resultJoiningInfo;

		public ShapeJoiningModificationInfo()
		{
			this.elevationInfo = new ShapeElevationInfo();
			this.laserInfo = new ShapeLaserInfo();
			this.conflictedShapeEdgeList = new List<IxtadorLine>();
			this.conflictedIntersectionPointList = new List<IxtadorPoint>();
			this.currentJoiningInfo = new ShapeJoiningCombinationInfo();
			this.resultJoiningInfo = new ShapeJoiningPartInfo();
		}

		public ShapeElevationInfo ElevationInfo
		{
			get
			{
				return this.elevationInfo;
			}
			set
			{
				this.elevationInfo = value;
			}
		}

		public ShapeLaserInfo LaserInfo
		{
			get
			{
				return this.laserInfo;
			}
			set
			{
				this.laserInfo = value;
			}
		}

		public List<IxtadorLine> ConflictedShapeEdgeList
		{
			get
			{
				return this.conflictedShapeEdgeList;
			}
			set
			{
				this.conflictedShapeEdgeList = value;
			}
		}

		public List<IxtadorPoint> ConflictedIntersectionPointList
		{
			get
			{
				return this.conflictedIntersectionPointList;
			}
			set
			{
				this.conflictedIntersectionPointList = value;
			}
		}

		public ShapeJoiningCombinationInfo CurrentJoiningInfo
		{
			get
			{
				return this.currentJoiningInfo;
			}
			set
			{
				this.currentJoiningInfo = value;
			}
		}

		public ShapeJoiningPartInfo ResultJoiningInfo
		{
			get
			{
				return this.resultJoiningInfo;
			}
			set
			{
				this.resultJoiningInfo = value;
			}
		}
	}
}
