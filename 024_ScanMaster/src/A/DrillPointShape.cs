/*
 * Wraps a DrillPoint so the Ixtador framework can treat it as a shape, and attaches a
 * DrillPointShapeManipulator to answer its geometry queries.
 */
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Shapes;

namespace A
{
	internal class DrillPointShape : IxtadorShape
	{
		public DrillPoint Point
		{
			get
			{
				return drillPoint;
			}
			set
			{
				drillPoint = value;
			}
		}

		public override IxtadorShapeType ShapeType
		{
			get
			{
				return (IxtadorShapeType)ROK.A(65675);
			}
		}

		public DrillPointShape(DrillPoint point)
		{
			Point = point;
			Manipulator = new DrillPointShapeManipulator();
		}

		protected override void CopyShape(IxtadorShape sourceShape)
		{
			// The cast throws InvalidCastException for any other shape type, and values are copied
			// into the existing DrillPoint, so anything else holding that object sees the change.
			DrillPointShape source = (DrillPointShape)sourceShape;
			Point.X = source.Point.X;
			Point.Y = source.Point.Y;
			Point.Z = source.Point.Z;
			Point.Radius = source.Point.Radius;
		}

		private const int ShapeExtent = 5000;

		private DrillPoint drillPoint;
	}
}
