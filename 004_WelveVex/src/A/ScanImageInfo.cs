/*
 * Exposes a shape document and its laser parameters as read-only properties over readonly fields,
 * with no setters.
 */
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Shapes;

namespace A
{
	internal class ScanImageInfo
	{
		private readonly ShapeDocument shapeDocument;

		private readonly LaserParameters laserParameters;

		public ShapeDocument ShapeDocument
		{
			get
			{
				return this.shapeDocument;
			}
		}

		public LaserParameters LaserParameters
		{
			get
			{
				return this.laserParameters;
			}
		}
	}
}
