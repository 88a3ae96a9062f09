/*
 * Holds an elevation, a flag for overriding it, and a list of current elevations. The list starts
 * empty rather than null, and its setter accepts any IList without a null check.
 */
using System.Collections.Generic;

namespace A
{
	internal class ShapeElevationInfo
	{
		public ShapeElevationInfo()
		{
			this.currentElevationList = new List<float>();
		}

		public float Elevation
		{
			get
			{
				return this.elevation;
			}
			set
			{
				this.elevation = value;
			}
		}

		public bool OverrideElevation
		{
			get
			{
				return this.overrideElevation;
			}
			set
			{
				this.overrideElevation = value;
			}
		}

		public IList<float> CurrentElevationList
		{
			get
			{
				return this.currentElevationList;
			}
			set
			{
				this.currentElevationList = value;
			}
		}

		private float elevation;

		private bool overrideElevation;

		private IList<float> currentElevationList;
	}
}
