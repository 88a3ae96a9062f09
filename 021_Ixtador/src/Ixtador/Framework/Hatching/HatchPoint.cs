/*
 * A mutable point with two coordinates. The parameterless constructor leaves both at 0.0. EqualXY
 * compares with exact ==, so points that are only nearly equal count as different. Clone returns
 * MCD.A applied to the current values.
 */
using A;
using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Hatching
{
	public class HatchPoint
	{
		double x;
		double y;
		public HatchPoint()
		{

		}

		public HatchPoint(double x, double y)
		{
			YBD.B(this, x);
			XBD.B(this, y);
		}

		public HatchPoint(IxtadorPoint ixtadorPoint)
		{
			YBD.B(this, FI.A(ixtadorPoint));
			XBD.B(this, DI.A(ixtadorPoint));
		}

		public double X
		{
			get
			{
				return x;
			}
			set
			{
				x = value;
			}
		}

		public double Y
		{
			get
			{
				return y;
			}
			set
			{
				y = value;
			}
		}

		public bool EqualXY(HatchPoint pt)
		{
			if (UBD.B(this) == UBD.A(pt))
			{
				return TBD.B(this) == TBD.A(pt);
			}
			return false;
		}

		internal HatchPoint Clone()
		{
			return MCD.A(UBD.B(this), TBD.B(this));
		}
	}
}
