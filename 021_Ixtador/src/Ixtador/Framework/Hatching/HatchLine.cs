/*
 * A hatch result line defined by two points. Both fields start null because the constructor sets
 * neither, and either can be replaced at any time.
 */
using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Hatching
{
	class HatchLine : HatchResultShape
	{
		HatchPoint startPoint;
		HatchPoint endPoint;
		public HatchLine()
		{
		}

		public HatchPoint StartPoint
		{
			get
			{
				return this.startPoint;
			}
			set
			{
				this.startPoint = value;
			}
		}

		public HatchPoint EndPoint
		{
			get
			{
				return this.endPoint;
			}
			set
			{
				this.endPoint = value;
			}
		}

		public override IxtadorShapeType ShapeType
		{
			get
			{
				// Always reports the hatch result line type, whatever the endpoints are.
				return IxtadorShapeType.HatchResultLine;
			}
		}
	}
}
