/*
 * Defines three groups of threshold tests over IxtadorShape, each with the form
 * bool(IxtadorShape). Every method first compares shape.ShapeType with the group's stored type
 * (eio, eir or eiu) and returns false on a mismatch. On a match it casts the shape and compares
 * one value with a float threshold (eip, eis or eiv). That value is a start or end coordinate or
 * length for lines, a base point coordinate for dots, and a location coordinate or angle for
 * barcodes. Tolerance tests use the bpd member of a ShapeSelectionFilter, and any exception goes
 * to QPK.D before being rethrown.
 */
using System;
using System.Xml.Serialization;
using Ixtador.Framework.Shapes;
using ScanMaster;
using System.Windows.Media.Media3D;
using DevComponents.DotNetBar;
using Ixtador.Framework;

namespace A
{
	internal partial class ShapeSelectionFilter
	{
		private sealed partial class LinePredicates
		{
			/// <summary>
			/// Measures the segment length as EndPoint.DistanceTo(StartPoint). The negated test
			/// yields 1 when the length is above eip and 0 otherwise, and the result is true only
			/// when that integer equals what ROK.A(167537) returns. Example: endpoints (0,0) and
			/// (3,4) give length 5, so with eip 4 the integer is 1 and with eip 5 it is 0.
			/// </summary>
			internal bool X(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						// The cast to IxtadorLine happens only after the type check, so other kinds of
						// shape are never cast here. A shape that reports eio but is not a IxtadorLine
						// throws InvalidCastException, which the catch logs and rethrows.
						return (!(((IxtadorLine)(object)shape).EndPoint.DistanceTo(((IxtadorLine)(object)shape).StartPoint) <= eip) ? 1 : 0) == ROK.A(167537);
					}
					return false;
				}
				catch (Exception exception)
				{
					// QPK.D receives the exception, this predicate object and the shape. The bare
					// throw then rethrows the same exception with its original stack trace, so the
					// caller still sees the failure; every method below handles errors the same
					// way.
					QPK.D(exception, this, shape);
					throw;
				}
			}

			/// <summary>
			/// True when the length lies strictly within bpd of eip. Example: length 5, eip 5.2 and
			/// bpd 0.5 give |−0.2| = 0.2 &lt; 0.5, so true; eip 6 gives 1, which is not below 0.5,
			/// so false. If bpd is 0 or negative the absolute value can never be below it, so the
			/// result is false.
			/// </summary>
			internal bool Y(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						return Math.Abs(((IxtadorLine)(object)shape).EndPoint.DistanceTo(((IxtadorLine)(object)shape).StartPoint) - eip) < eiq.bpd;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			/// <summary>
			/// Compares StartPoint.X with eip. The integer is 1 for X above eip and 0 for X at or
			/// below it, and that integer is matched against ROK.A(167549). Example: X 12 with eip
			/// 10 gives 1.
			/// </summary>
			internal bool Z(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						if (shape.ShapeType == eio)
						{
							return (!(((IxtadorLine)(object)shape).StartPoint.X <= eip) ? 1 : 0) == ROK.A(167549);
						}
						return false;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			/// <summary>
			/// A strict test, so a start X exactly equal to eip returns false. Example: X 9.9 with
			/// eip 10 is true, and X 10 is false.
			/// </summary>
			internal bool AB(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						if (shape.ShapeType == eio)
						{
							return ((IxtadorLine)(object)shape).StartPoint.X < eip;
						}
						return false;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			/// <summary>
			/// The negated &gt;= makes the integer 1 when start X is below eip. It is then matched
			/// against ROK.A(167569).
			/// </summary>
			internal bool BB(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						if (shape.ShapeType == eio)
						{
							return (!(((IxtadorLine)(object)shape).StartPoint.X >= eip) ? 1 : 0) == ROK.A(167569);
						}
						return false;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			/// <summary>
			/// A strict test, so a start X equal to eip is false.
			/// </summary>
			internal bool CB(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						if (shape.ShapeType == eio)
						{
							return ((IxtadorLine)(object)shape).StartPoint.X > eip;
						}
						return false;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			/// <summary>
			/// True when start X is farther than bpd from eip. Example: X 11, eip 10 and bpd 0.5
			/// give 1 &gt; 0.5, so true. A difference exactly equal to bpd is false here and is
			/// also false under a strict-closeness test like Y.
			/// </summary>
			internal bool DB(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						if (shape.ShapeType == eio)
						{
							return Math.Abs(((IxtadorLine)(object)shape).StartPoint.X - eip) > eiq.bpd;
						}
						return false;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			/// <summary>
			/// Applies the pattern of Z to StartPoint.Y instead of X, matching the 0 or 1 against
			/// ROK.A(167597).
			/// </summary>
			internal bool EB(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						if (shape.ShapeType == eio)
						{
							return (!(((IxtadorLine)(object)shape).StartPoint.Y <= eip) ? 1 : 0) == ROK.A(167597);
						}
						return false;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			internal bool FB(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						if (shape.ShapeType == eio)
						{
							return ((IxtadorLine)(object)shape).StartPoint.Y < eip;
						}
						return false;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			/// <summary>
			/// The integer is 1 when start Y is below eip. It is compared with ROK.A(167617).
			/// </summary>
			internal bool GB(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						if (shape.ShapeType == eio)
						{
							return (!(((IxtadorLine)(object)shape).StartPoint.Y >= eip) ? 1 : 0) == ROK.A(167617);
						}
						return false;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			/// <summary>
			/// True only when start Y differs from eip by more than bpd. Example: Y 3, eip 5 and
			/// bpd 1 give 2 &gt; 1, so true.
			/// </summary>
			internal bool HB(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						if (shape.ShapeType == eio)
						{
							return Math.Abs(((IxtadorLine)(object)shape).StartPoint.Y - eip) > eiq.bpd;
						}
						return false;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			/// <summary>
			/// Switches to EndPoint.X and checks the shape type once. The integer is 1 when end X
			/// is above eip, and it is matched against ROK.A(167637).
			/// </summary>
			internal bool IB(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						return (!(((IxtadorLine)(object)shape).EndPoint.X <= eip) ? 1 : 0) == ROK.A(167637);
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			/// <summary>
			/// A strict test on end X, so an end X equal to eip is false.
			/// </summary>
			internal bool JB(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						return ((IxtadorLine)(object)shape).EndPoint.X < eip;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			/// <summary>
			/// The integer is 1 when end X is below eip. It is compared with ROK.A(167657).
			/// </summary>
			internal bool KB(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						return (!(((IxtadorLine)(object)shape).EndPoint.X >= eip) ? 1 : 0) == ROK.A(167657);
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			internal bool LB(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						return ((IxtadorLine)(object)shape).EndPoint.X > eip;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			/// <summary>
			/// Example: end X 4.2, eip 4 and bpd 0.1 give 0.2 &gt; 0.1, so true. With bpd 0.2 the
			/// difference equals bpd and the result is false.
			/// </summary>
			internal bool MB(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						return Math.Abs(((IxtadorLine)(object)shape).EndPoint.X - eip) > eiq.bpd;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			/// <summary>
			/// The integer is 1 when end Y is above eip. It is matched against ROK.A(167685).
			/// </summary>
			internal bool NB(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						if (shape.ShapeType == eio)
						{
							return (!(((IxtadorLine)(object)shape).EndPoint.Y <= eip) ? 1 : 0) == ROK.A(167685);
						}
						return false;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			internal bool OB(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						return ((IxtadorLine)(object)shape).EndPoint.Y < eip;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			/// <summary>
			/// The integer is 1 when end Y is below eip. It is compared with ROK.A(167705).
			/// </summary>
			internal bool PB(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						return (!(((IxtadorLine)(object)shape).EndPoint.Y >= eip) ? 1 : 0) == ROK.A(167705);
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			internal bool QB(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						return ((IxtadorLine)(object)shape).EndPoint.Y > eip;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			/// <summary>
			/// The distance test on EndPoint.Y, true when end Y differs from eip by more than bpd.
			/// </summary>
			internal bool RB(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						return Math.Abs(((IxtadorLine)(object)shape).EndPoint.Y - eip) > eiq.bpd;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			/// <summary>
			/// Evaluates the same length expression as X but matches the integer against
			/// ROK.A(167733). The two methods therefore agree only when both ROK.A calls return the
			/// same value.
			/// </summary>
			internal bool SB(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						return (!(((IxtadorLine)(object)shape).EndPoint.DistanceTo(((IxtadorLine)(object)shape).StartPoint) <= eip) ? 1 : 0) == ROK.A(167733);
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			/// <summary>
			/// Example: endpoints (0,0) and (3,4) give 5 &lt; 6, so true. A line whose endpoints
			/// coincide has length 0, which passes for any positive eip.
			/// </summary>
			internal bool TB(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						return ((IxtadorLine)(object)shape).EndPoint.DistanceTo(((IxtadorLine)(object)shape).StartPoint) < eip;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			/// <summary>
			/// The integer is 1 when the length is below eip. It is matched against ROK.A(167753).
			/// </summary>
			internal bool UB(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						return (!(((IxtadorLine)(object)shape).EndPoint.DistanceTo(((IxtadorLine)(object)shape).StartPoint) >= eip) ? 1 : 0) == ROK.A(167753);
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			/// <summary>
			/// Strict, so a length exactly equal to eip returns false.
			/// </summary>
			internal bool VB(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						return ((IxtadorLine)(object)shape).EndPoint.DistanceTo(((IxtadorLine)(object)shape).StartPoint) > eip;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			/// <summary>
			/// Uses the same closeness test as Y, evaluated in a second method. As in Y, a bpd of 0
			/// or less makes the result false for every line.
			/// </summary>
			internal bool WB(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						return Math.Abs(((IxtadorLine)(object)shape).EndPoint.DistanceTo(((IxtadorLine)(object)shape).StartPoint) - eip) < eiq.bpd;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}
		}

		/// <summary>
		/// Holds the type, threshold and filter reference that its methods read on each call, so
		/// changing a field after creation affects later results.
		/// </summary>
		private sealed class DotPositionPredicates
		{
			/// <summary>
			/// Only shapes whose ShapeType equals this value reach the cast to IxtadorDot; every
			/// other shape yields false.
			/// </summary>
			public IxtadorShapeType eir;

			/// <summary>
			/// The threshold compared with BasePoint.X or BasePoint.Y. Because it is a float, a NaN
			/// value makes every plain comparison false.
			/// </summary>
			public float eis;

			/// <summary>
			/// Read only for bpd in E, J, O and T. If it is null, those four methods throw
			/// NullReferenceException for matching shapes, and that exception goes through the same
			/// catch and rethrow.
			/// </summary>
			public ShapeSelectionFilter eit;

			/// <summary>
			/// A strict test on base X, so a dot lying exactly on eis is excluded.
			/// </summary>
			internal bool A(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eir)
					{
						return ((IxtadorDot)(object)shape).BasePoint.X > eis;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			/// <summary>
			/// The integer is 1 when base X is below eis, and it is matched against ROK.A(167785).
			/// If eis is NaN the &gt;= test is false, so the integer becomes 1, whereas C returns
			/// false in that case.
			/// </summary>
			internal bool B(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eir)
					{
						return (!(((IxtadorDot)(object)shape).BasePoint.X >= eis) ? 1 : 0) == ROK.A(167785);
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			internal bool C(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eir)
					{
						return ((IxtadorDot)(object)shape).BasePoint.X < eis;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			internal bool D(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eir)
					{
						return (!(((IxtadorDot)(object)shape).BasePoint.X <= eis) ? 1 : 0) == ROK.A(167797);
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			/// <summary>
			/// Example: base X 10.3, eis 10 and bpd 0.5 give 0.3 &lt; 0.5, so true. With base X
			/// 10.5 the difference equals bpd and the result is false.
			/// </summary>
			internal bool E(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eir)
					{
						return Math.Abs(((IxtadorDot)(object)shape).BasePoint.X - eis) < eit.bpd;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			/// <summary>
			/// Begins the BasePoint.Y versions of A through E, in the same order.
			/// </summary>
			internal bool F(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eir)
					{
						return ((IxtadorDot)(object)shape).BasePoint.Y > eis;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			/// <summary>
			/// The integer is 1 when base Y is below eis. It is matched against ROK.A(167813).
			/// </summary>
			internal bool G(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eir)
					{
						return (!(((IxtadorDot)(object)shape).BasePoint.Y >= eis) ? 1 : 0) == ROK.A(167813);
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			internal bool H(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eir)
					{
						return ((IxtadorDot)(object)shape).BasePoint.Y < eis;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			/// <summary>
			/// The integer is 1 when base Y is above eis. It is compared with ROK.A(167825).
			/// </summary>
			internal bool I(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eir)
					{
						return (!(((IxtadorDot)(object)shape).BasePoint.Y <= eis) ? 1 : 0) == ROK.A(167825);
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			/// <summary>
			/// True when base Y is strictly within bpd of eis.
			/// </summary>
			internal bool J(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eir)
					{
						return Math.Abs(((IxtadorDot)(object)shape).BasePoint.Y - eis) < eit.bpd;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			/// <summary>
			/// Applies the same negated test as D but compares with ROK.A(167837), so K and D agree
			/// only if both ROK.A calls return the same value.
			/// </summary>
			internal bool K(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eir)
					{
						if (shape.ShapeType == eir)
						{
							return (!(((IxtadorDot)(object)shape).BasePoint.X <= eis) ? 1 : 0) == ROK.A(167837);
						}
						return false;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			/// <summary>
			/// Returns the same result as C for every shape. The extra type check re-reads a field
			/// that was just read.
			/// </summary>
			internal bool L(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eir)
					{
						if (shape.ShapeType == eir)
						{
							return ((IxtadorDot)(object)shape).BasePoint.X < eis;
						}
						return false;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			/// <summary>
			/// The negated test from B, matched against ROK.A(167857) instead.
			/// </summary>
			internal bool M(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eir)
					{
						if (shape.ShapeType == eir)
						{
							return (!(((IxtadorDot)(object)shape).BasePoint.X >= eis) ? 1 : 0) == ROK.A(167857);
						}
						return false;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			internal bool N(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eir)
					{
						if (shape.ShapeType == eir)
						{
							return ((IxtadorDot)(object)shape).BasePoint.X > eis;
						}
						return false;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			/// <summary>
			/// The inverse-tolerance test on base X. Example: X 12, eis 10 and bpd 1 give 2 &gt; 1,
			/// so true.
			/// </summary>
			internal bool O(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eir)
					{
						if (shape.ShapeType == eir)
						{
							return Math.Abs(((IxtadorDot)(object)shape).BasePoint.X - eis) > eit.bpd;
						}
						return false;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			/// <summary>
			/// The integer is 1 when base Y is above eis. It is matched against ROK.A(167885).
			/// </summary>
			internal bool P(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eir)
					{
						if (shape.ShapeType == eir)
						{
							return (!(((IxtadorDot)(object)shape).BasePoint.Y <= eis) ? 1 : 0) == ROK.A(167885);
						}
						return false;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			internal bool Q(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eir)
					{
						if (shape.ShapeType == eir)
						{
							return ((IxtadorDot)(object)shape).BasePoint.Y < eis;
						}
						return false;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			/// <summary>
			/// The integer is 1 when base Y is below eis. It is compared with ROK.A(167905).
			/// </summary>
			internal bool R(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eir)
					{
						if (shape.ShapeType == eir)
						{
							return (!(((IxtadorDot)(object)shape).BasePoint.Y >= eis) ? 1 : 0) == ROK.A(167905);
						}
						return false;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			internal bool S(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eir)
					{
						if (shape.ShapeType == eir)
						{
							return ((IxtadorDot)(object)shape).BasePoint.Y > eis;
						}
						return false;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			/// <summary>
			/// True when base Y is farther than bpd from eis. A difference exactly equal to bpd
			/// gives false here and also in J.
			/// </summary>
			internal bool T(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eir)
					{
						if (shape.ShapeType == eir)
						{
							return Math.Abs(((IxtadorDot)(object)shape).BasePoint.Y - eis) > eit.bpd;
						}
						return false;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}
		}

		private sealed partial class BarcodePredicates
		{
			/// <summary>
			/// Only barcodes whose ShapeType equals this value reach the cast to IxtadorBarcode.
			/// </summary>
			public IxtadorShapeType eiu;

			/// <summary>
			/// Used unchanged for the Location comparisons. K and L pass it through WBK.A before
			/// comparing it with Angle.
			/// </summary>
			public float eiv;

			/// <summary>
			/// Supplies bpd for E and J. If it is null, a matching shape throws inside the try.
			/// </summary>
			public ShapeSelectionFilter eiw;

			/// <summary>
			/// Strictly greater on Location X. The cast to IxtadorBarcode only happens after the type
			/// check, and a mismatched object throws and is logged.
			/// </summary>
			internal bool A(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eiu)
					{
						return ((IxtadorBarcode)(object)shape).Location.X > eiv;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			/// <summary>
			/// The integer is 1 when Location.X is below eiv. It is matched against ROK.A(167937).
			/// </summary>
			internal bool B(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eiu)
					{
						return (!(((IxtadorBarcode)(object)shape).Location.X >= eiv) ? 1 : 0) == ROK.A(167937);
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			internal bool C(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eiu)
					{
						return ((IxtadorBarcode)(object)shape).Location.X < eiv;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			/// <summary>
			/// The integer is 1 when Location.X is above eiv. It is compared with ROK.A(167949).
			/// </summary>
			internal bool D(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eiu)
					{
						return (!(((IxtadorBarcode)(object)shape).Location.X <= eiv) ? 1 : 0) == ROK.A(167949);
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			/// <summary>
			/// Example: Location.X 7.1, eiv 7 and bpd 0.2 give 0.1 &lt; 0.2, so true.
			/// </summary>
			internal bool E(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eiu)
					{
						return Math.Abs(((IxtadorBarcode)(object)shape).Location.X - eiv) < eiw.bpd;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			internal bool F(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eiu)
					{
						return ((IxtadorBarcode)(object)shape).Location.Y > eiv;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			/// <summary>
			/// Begins the Location.Y versions. The integer is 1 when Y is below eiv, and it is
			/// matched against ROK.A(167965).
			/// </summary>
			internal bool G(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eiu)
					{
						return (!(((IxtadorBarcode)(object)shape).Location.Y >= eiv) ? 1 : 0) == ROK.A(167965);
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			internal bool H(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eiu)
					{
						return ((IxtadorBarcode)(object)shape).Location.Y < eiv;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			internal bool I(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eiu)
					{
						return (!(((IxtadorBarcode)(object)shape).Location.Y <= eiv) ? 1 : 0) == ROK.A(167977);
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			/// <summary>
			/// True when Location.Y is strictly within bpd of eiv. A bpd of 0 or less makes it
			/// false for every barcode.
			/// </summary>
			internal bool J(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eiu)
					{
						return Math.Abs(((IxtadorBarcode)(object)shape).Location.Y - eiv) < eiw.bpd;
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			/// <summary>
			/// Angle is compared with WBK.A(eiv), not with eiv itself. The threshold for angles can
			/// therefore differ from the raw value used by the Location tests on the same object.
			/// </summary>
			internal bool K(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eiu)
					{
						return ((IxtadorBarcode)(object)shape).Angle > WBK.A(eiv);
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}

			/// <summary>
			/// The integer is 1 when Angle is below the converted threshold WBK.A(eiv). It is then
			/// matched against ROK.A(167993).
			/// </summary>
			internal bool L(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eiu)
					{
						return (!(((IxtadorBarcode)(object)shape).Angle >= WBK.A(eiv)) ? 1 : 0) == ROK.A(167993);
					}
					return false;
				}
				catch (Exception exception)
				{
					QPK.D(exception, this, shape);
					throw;
				}
			}
		}
	}
}
