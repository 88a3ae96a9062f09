/*
 * Stores an elevation together with a set of laser parameters. CopyFrom takes the elevation
 * directly. When the source has parameters, it builds a fresh LaserParameters and passes it with
 * the source's set to BJE.A, so the two instances are never shared; a null source set makes the
 * target null.
 */
using WelveVex.ScanDevice.Base;

namespace A
{
	internal class ShapeJoiningInfo
	{
		private float elevation;

		private LaserParameters shapeLaserProperties;

		public ShapeJoiningInfo()
		{
			this.shapeLaserProperties = new LaserParameters();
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

		public LaserParameters ShapeLaserProperties
		{
			get
			{
				return this.shapeLaserProperties;
			}
			set
			{
				this.shapeLaserProperties = value;
			}
		}

		public void CopyFrom(ShapeJoiningInfo source)
		{
			this.elevation = source.elevation;
			bool hasLaserProperties = source.shapeLaserProperties != null;
			if (hasLaserProperties)
			{
				this.shapeLaserProperties = new LaserParameters();
				BJE.A(this.shapeLaserProperties, source.shapeLaserProperties);
			}
			else
			{
				this.shapeLaserProperties = null;
			}
		}
	}
}
