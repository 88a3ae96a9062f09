/*
 * Tests single shapes for a selection filter, each method taking one shape and returning a bool.
 * BCK's predicates first gate the shape, either by comparing its ShapeType with ein or by calling
 * WBK.C. Shapes that pass the gate go to eil.B with eim and two QOK.A values. LinePredicates
 * compares a line's start point, end point or length with the threshold eip, and uses the owning
 * filter's bpd as the tolerance for near-equality tests. In both classes a shape that fails the
 * gate gets a fixed answer derived from ROK.A. Every method catches any exception, hands it with
 * the instance and the shape to QPK.D, and rethrows it.
 */
using System;
using Ixtador.Framework.Shapes;

namespace A
{
	internal partial class ShapeSelectionFilter
	{
		private sealed partial class BCK
		{
			/// <summary>
			/// G returns eil.B's answer for shapes whose ShapeType equals ein and a fixed answer
			/// for all others. G through J pass the same first QOK.A argument and differ only in
			/// the second. L–O, Q–T and V–Y repeat that same sequence of second arguments with
			/// other first arguments, so within each group eil.B is asked the same kind of question
			/// with one varying parameter.
			/// </summary>
			internal bool G(IxtadorShape shape)
			{
				try
				{
					// The type test comes before the call, so this method hands eil.B only shapes
					// whose type equals ein.
					if (shape.ShapeType == ein)
					{
						return eil.B(shape, QOK.A(205466), eim, QOK.A(213143));
					}
					// ROK.A yields an int, and the comparison with zero turns it into a bool. A
					// nonzero value lets non-matching shapes pass, and zero rejects them. Each
					// method passes its own ROK.A argument, so this default can differ from one
					// method to the next.
					return ROK.A(167033) != 0;
				}
				catch (Exception ex)
				{
					// A null shape fails at the ShapeType read with a NullReferenceException and
					// lands here as well. QPK.D receives the exception, this predicate instance
					// and the shape. The bare throw then rethrows the same exception with its
					// stack trace kept, so the failure still reaches the caller.
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool H(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == ein)
					{
						return eil.B(shape, QOK.A(205466), eim, QOK.A(213148));
					}
					return ROK.A(167037) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool I(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == ein)
					{
						return eil.B(shape, QOK.A(205466), eim, QOK.A(213151));
					}
					return ROK.A(167041) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool J(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == ein)
					{
						return eil.B(shape, QOK.A(205466), eim, QOK.A(213156));
					}
					return ROK.A(167045) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool K(IxtadorShape shape)
			{
				try
				{
					// K, P and U gate on WBK.C(shape) instead of on ShapeType equality. Which
					// shapes reach eil.B here therefore depends on WBK.C, not on ein. Their second
					// QOK.A argument appears in this class only in WBK-gated methods.
					if (WBK.C(shape))
					{
						return eil.B(shape, QOK.A(196471), eim, QOK.A(213140));
					}
					return ROK.A(167049) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool L(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == ein)
					{
						return eil.B(shape, QOK.A(196471), eim, QOK.A(213143));
					}
					return ROK.A(167053) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool M(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == ein)
					{
						return eil.B(shape, QOK.A(196471), eim, QOK.A(213148));
					}
					return ROK.A(167057) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool N(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == ein)
					{
						return eil.B(shape, QOK.A(196471), eim, QOK.A(213151));
					}
					return ROK.A(167061) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool O(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == ein)
					{
						return eil.B(shape, QOK.A(196471), eim, QOK.A(213156));
					}
					return ROK.A(167065) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool P(IxtadorShape shape)
			{
				try
				{
					if (WBK.C(shape))
					{
						return eil.B(shape, QOK.A(196080), eim, QOK.A(213140));
					}
					return ROK.A(167069) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool Q(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == ein)
					{
						return eil.B(shape, QOK.A(196080), eim, QOK.A(213143));
					}
					return ROK.A(167073) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool R(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == ein)
					{
						return eil.B(shape, QOK.A(196080), eim, QOK.A(213148));
					}
					return ROK.A(167077) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool S(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == ein)
					{
						return eil.B(shape, QOK.A(196080), eim, QOK.A(213151));
					}
					return ROK.A(167081) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool T(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == ein)
					{
						return eil.B(shape, QOK.A(196080), eim, QOK.A(213156));
					}
					return ROK.A(167085) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool U(IxtadorShape shape)
			{
				try
				{
					if (WBK.C(shape))
					{
						return eil.B(shape, QOK.A(195909), eim, QOK.A(213140));
					}
					return ROK.A(167089) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool V(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == ein)
					{
						return eil.B(shape, QOK.A(195909), eim, QOK.A(213143));
					}
					return ROK.A(167093) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool W(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == ein)
					{
						return eil.B(shape, QOK.A(195909), eim, QOK.A(213148));
					}
					return ROK.A(167097) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool X(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == ein)
					{
						return eil.B(shape, QOK.A(195909), eim, QOK.A(213151));
					}
					return ROK.A(167101) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool Y(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == ein)
					{
						return eil.B(shape, QOK.A(195909), eim, QOK.A(213156));
					}
					return ROK.A(167105) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			/// <summary>
			/// Z and every method after it in this class call WBK.C(shape) twice with the same
			/// argument. The inner fallback is reached only when the two calls return different
			/// results.
			/// </summary>
			internal bool Z(IxtadorShape shape)
			{
				try
				{
					if (WBK.C(shape))
					{
						if (WBK.C(shape))
						{
							// eil.B's bool becomes 1 or 0 and is compared with ROK.A(167109). If
							// ROK.A returns 1, the method returns eil.B's answer. If it returns 0,
							// the method returns the opposite. Any other value makes the result
							// false for every shape that reaches this line.
							return (eil.B(shape, QOK.A(205447), eim, QOK.A(213140)) ? 1 : 0) == ROK.A(167109);
						}
						return ROK.A(167113) != 0;
					}
					// Shapes rejected by the outer WBK.C check get ROK.A(167117) != 0 as their
					// fixed answer, following the same nonzero rule as the single-check methods.
					return ROK.A(167117) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool AB(IxtadorShape shape)
			{
				try
				{
					if (WBK.C(shape))
					{
						if (WBK.C(shape))
						{
							return (eil.B(shape, QOK.A(205447), eim, QOK.A(213143)) ? 1 : 0) == ROK.A(167121);
						}
						return ROK.A(167125) != 0;
					}
					return ROK.A(167129) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool BB(IxtadorShape shape)
			{
				try
				{
					if (WBK.C(shape))
					{
						if (WBK.C(shape))
						{
							return (eil.B(shape, QOK.A(205447), eim, QOK.A(213148)) ? 1 : 0) == ROK.A(167133);
						}
						return ROK.A(167137) != 0;
					}
					return ROK.A(167141) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool CB(IxtadorShape shape)
			{
				try
				{
					if (WBK.C(shape))
					{
						if (WBK.C(shape))
						{
							return (eil.B(shape, QOK.A(205447), eim, QOK.A(213151)) ? 1 : 0) == ROK.A(167145);
						}
						return ROK.A(167149) != 0;
					}
					return ROK.A(167153) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool DB(IxtadorShape shape)
			{
				try
				{
					if (WBK.C(shape))
					{
						if (WBK.C(shape))
						{
							// DB passes eil.B exactly the same arguments as Z and differs only in
							// the ROK.A values it compares with and falls back to. In the same way
							// IB repeats EB, NB repeats JB, SB repeats OB, and XB repeats TB.
							return (eil.B(shape, QOK.A(205447), eim, QOK.A(213140)) ? 1 : 0) == ROK.A(167157);
						}
						return ROK.A(167161) != 0;
					}
					return ROK.A(167165) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			/// <summary>
			/// EB through IB use the same first QOK.A argument as G–J, but in the doubly gated,
			/// ROK-compared form. JB–NB, OB–SB and TB–XB do the same for the first arguments of
			/// L–O, Q–T and V–Y. Z–DB use a first argument that none of the single-check methods
			/// pass.
			/// </summary>
			internal bool EB(IxtadorShape shape)
			{
				try
				{
					if (WBK.C(shape))
					{
						if (WBK.C(shape))
						{
							return (eil.B(shape, QOK.A(205466), eim, QOK.A(213140)) ? 1 : 0) == ROK.A(167169);
						}
						return ROK.A(167173) != 0;
					}
					return ROK.A(167177) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool FB(IxtadorShape shape)
			{
				try
				{
					if (WBK.C(shape))
					{
						if (WBK.C(shape))
						{
							return (eil.B(shape, QOK.A(205466), eim, QOK.A(213143)) ? 1 : 0) == ROK.A(167181);
						}
						return ROK.A(167185) != 0;
					}
					return ROK.A(167189) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool GB(IxtadorShape shape)
			{
				try
				{
					if (WBK.C(shape))
					{
						if (WBK.C(shape))
						{
							return (eil.B(shape, QOK.A(205466), eim, QOK.A(213148)) ? 1 : 0) == ROK.A(167193);
						}
						return ROK.A(167197) != 0;
					}
					return ROK.A(167201) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool HB(IxtadorShape shape)
			{
				try
				{
					if (WBK.C(shape))
					{
						if (WBK.C(shape))
						{
							return (eil.B(shape, QOK.A(205466), eim, QOK.A(213151)) ? 1 : 0) == ROK.A(167205);
						}
						return ROK.A(167209) != 0;
					}
					return ROK.A(167213) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool IB(IxtadorShape shape)
			{
				try
				{
					if (WBK.C(shape))
					{
						if (WBK.C(shape))
						{
							return (eil.B(shape, QOK.A(205466), eim, QOK.A(213140)) ? 1 : 0) == ROK.A(167217);
						}
						return ROK.A(167221) != 0;
					}
					return ROK.A(167225) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool JB(IxtadorShape shape)
			{
				try
				{
					if (WBK.C(shape))
					{
						if (WBK.C(shape))
						{
							return (eil.B(shape, QOK.A(196471), eim, QOK.A(213140)) ? 1 : 0) == ROK.A(167229);
						}
						return ROK.A(167233) != 0;
					}
					return ROK.A(167237) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool KB(IxtadorShape shape)
			{
				try
				{
					if (WBK.C(shape))
					{
						if (WBK.C(shape))
						{
							return (eil.B(shape, QOK.A(196471), eim, QOK.A(213143)) ? 1 : 0) == ROK.A(167241);
						}
						return ROK.A(167245) != 0;
					}
					return ROK.A(167249) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool LB(IxtadorShape shape)
			{
				try
				{
					if (WBK.C(shape))
					{
						if (WBK.C(shape))
						{
							return (eil.B(shape, QOK.A(196471), eim, QOK.A(213148)) ? 1 : 0) == ROK.A(167253);
						}
						return ROK.A(167257) != 0;
					}
					return ROK.A(167261) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool MB(IxtadorShape shape)
			{
				try
				{
					if (WBK.C(shape))
					{
						if (WBK.C(shape))
						{
							return (eil.B(shape, QOK.A(196471), eim, QOK.A(213151)) ? 1 : 0) == ROK.A(167265);
						}
						return ROK.A(167269) != 0;
					}
					return ROK.A(167273) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool NB(IxtadorShape shape)
			{
				try
				{
					if (WBK.C(shape))
					{
						if (WBK.C(shape))
						{
							return (eil.B(shape, QOK.A(196471), eim, QOK.A(213140)) ? 1 : 0) == ROK.A(167277);
						}
						return ROK.A(167281) != 0;
					}
					return ROK.A(167285) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool OB(IxtadorShape shape)
			{
				try
				{
					if (WBK.C(shape))
					{
						if (WBK.C(shape))
						{
							return (eil.B(shape, QOK.A(196080), eim, QOK.A(213140)) ? 1 : 0) == ROK.A(167289);
						}
						return ROK.A(167293) != 0;
					}
					return ROK.A(167297) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool PB(IxtadorShape shape)
			{
				try
				{
					if (WBK.C(shape))
					{
						if (WBK.C(shape))
						{
							return (eil.B(shape, QOK.A(196080), eim, QOK.A(213143)) ? 1 : 0) == ROK.A(167301);
						}
						return ROK.A(167305) != 0;
					}
					return ROK.A(167309) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool QB(IxtadorShape shape)
			{
				try
				{
					if (WBK.C(shape))
					{
						if (WBK.C(shape))
						{
							return (eil.B(shape, QOK.A(196080), eim, QOK.A(213148)) ? 1 : 0) == ROK.A(167313);
						}
						return ROK.A(167317) != 0;
					}
					return ROK.A(167321) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool RB(IxtadorShape shape)
			{
				try
				{
					if (WBK.C(shape))
					{
						if (WBK.C(shape))
						{
							return (eil.B(shape, QOK.A(196080), eim, QOK.A(213151)) ? 1 : 0) == ROK.A(167325);
						}
						return ROK.A(167329) != 0;
					}
					return ROK.A(167333) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool SB(IxtadorShape shape)
			{
				try
				{
					if (WBK.C(shape))
					{
						if (WBK.C(shape))
						{
							return (eil.B(shape, QOK.A(196080), eim, QOK.A(213140)) ? 1 : 0) == ROK.A(167337);
						}
						return ROK.A(167341) != 0;
					}
					return ROK.A(167345) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool TB(IxtadorShape shape)
			{
				try
				{
					if (WBK.C(shape))
					{
						if (WBK.C(shape))
						{
							return (eil.B(shape, QOK.A(195909), eim, QOK.A(213140)) ? 1 : 0) == ROK.A(167349);
						}
						return ROK.A(167353) != 0;
					}
					return ROK.A(167357) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool UB(IxtadorShape shape)
			{
				try
				{
					if (WBK.C(shape))
					{
						if (WBK.C(shape))
						{
							return (eil.B(shape, QOK.A(195909), eim, QOK.A(213143)) ? 1 : 0) == ROK.A(167361);
						}
						return ROK.A(167365) != 0;
					}
					return ROK.A(167369) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool VB(IxtadorShape shape)
			{
				try
				{
					if (WBK.C(shape))
					{
						if (WBK.C(shape))
						{
							return (eil.B(shape, QOK.A(195909), eim, QOK.A(213148)) ? 1 : 0) == ROK.A(167373);
						}
						return ROK.A(167377) != 0;
					}
					return ROK.A(167381) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool WB(IxtadorShape shape)
			{
				try
				{
					if (WBK.C(shape))
					{
						if (WBK.C(shape))
						{
							return (eil.B(shape, QOK.A(195909), eim, QOK.A(213151)) ? 1 : 0) == ROK.A(167385);
						}
						return ROK.A(167389) != 0;
					}
					return ROK.A(167393) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool XB(IxtadorShape shape)
			{
				try
				{
					if (WBK.C(shape))
					{
						if (WBK.C(shape))
						{
							return (eil.B(shape, QOK.A(195909), eim, QOK.A(213140)) ? 1 : 0) == ROK.A(167397);
						}
						return ROK.A(167401) != 0;
					}
					return ROK.A(167405) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}
		}

		private sealed partial class LinePredicates
		{
			/// <summary>
			/// Shape type a shape must have before any test below looks at its geometry. Every test
			/// casts the matching shapes to IxtadorLine.
			/// </summary>
			public IxtadorShapeType eio;

			/// <summary>
			/// The single threshold shared by all tests in this class. It is compared with a start
			/// or end coordinate or with the distance between the two points, so it must be set
			/// before any test is called.
			/// </summary>
			public float eip;

			/// <summary>
			/// Owning filter. E, J, O and T read its bpd as their tolerance. If this field is null
			/// when one of those tests sees a matching shape, the read throws a
			/// NullReferenceException, which is reported and rethrown.
			/// </summary>
			public ShapeSelectionFilter eiq;

			/// <summary>
			/// A is the strict greater-than test on StartPoint.X. Each coordinate gets five tests
			/// in the same order: strictly greater, the negated greater-or-equal form, strictly
			/// less, the negated less-or-equal form, and within tolerance. Shapes of any other type
			/// get ROK.A(167409) != 0 instead.
			/// </summary>
			internal bool A(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						// The cast to IxtadorLine relies on eio naming a line type. If eio names a
						// type whose shapes are not IxtadorLine, the cast throws InvalidCastException,
						// which is reported and rethrown.
						return ((IxtadorLine)shape).StartPoint.X > eip;
					}
					return ROK.A(167409) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool B(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						// !(X >= eip) is true when X is below eip, and also when either value is
						// NaN. Turned into 1 or 0, it is compared with ROK.A(167413). A result of
						// 1 gives a below test and a result of 0 gives an at-or-above test. For
						// example, X = 3 and eip = 5 give 1, so the method returns true only if
						// ROK.A returns 1.
						return (!(((IxtadorLine)shape).StartPoint.X >= eip) ? 1 : 0) == ROK.A(167413);
					}
					return ROK.A(167417) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool C(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						// Strict comparison, so an X exactly equal to eip fails both A and C.
						return ((IxtadorLine)shape).StartPoint.X < eip;
					}
					return ROK.A(167421) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool D(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						// !(X <= eip) is true when X is above eip and is then matched against
						// ROK.A(167425), the same way B does on the other side. For example, X = 7
						// and eip = 5 give 1.
						return (!(((IxtadorLine)shape).StartPoint.X <= eip) ? 1 : 0) == ROK.A(167425);
					}
					return ROK.A(167429) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool E(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						// Near-equality with the strict bound bpd. With eip = 10 and bpd = 0.5, X
						// = 10.2 gives 0.2 < 0.5 and passes, while X = 10.5 gives exactly 0.5 and
						// fails. A bpd of zero or less lets nothing pass, because an absolute
						// value is never below zero.
						return Math.Abs(((IxtadorLine)shape).StartPoint.X - eip) < eiq.bpd;
					}
					return ROK.A(167433) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool F(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						// F through J repeat A through E on StartPoint.Y, using the same eip and
						// the same bpd.
						return ((IxtadorLine)shape).StartPoint.Y > eip;
					}
					return ROK.A(167437) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool G(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						// Same negated form as B, applied to StartPoint.Y and matched against
						// ROK.A(167441).
						return (!(((IxtadorLine)shape).StartPoint.Y >= eip) ? 1 : 0) == ROK.A(167441);
					}
					return ROK.A(167445) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool H(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						return ((IxtadorLine)shape).StartPoint.Y < eip;
					}
					return ROK.A(167449) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool I(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						return (!(((IxtadorLine)shape).StartPoint.Y <= eip) ? 1 : 0) == ROK.A(167453);
					}
					return ROK.A(167457) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool J(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						// A tolerance test on the Y coordinate of the start point. With eip = 2
						// and bpd = 1, Y = 2.9 passes and Y = 3 fails.
						return Math.Abs(((IxtadorLine)shape).StartPoint.Y - eip) < eiq.bpd;
					}
					return ROK.A(167461) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool K(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						// K through O apply the five coordinate tests to EndPoint.X, and P through
						// T apply them to EndPoint.Y. The threshold eip is the same one the
						// start-point tests use.
						return ((IxtadorLine)shape).EndPoint.X > eip;
					}
					return ROK.A(167465) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool L(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						// With EndPoint.X = 4 and eip = 4, !(4 >= 4) is false, giving 0. The
						// method is then true only if ROK.A(167469) returns 0.
						return (!(((IxtadorLine)shape).EndPoint.X >= eip) ? 1 : 0) == ROK.A(167469);
					}
					return ROK.A(167473) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool M(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						return ((IxtadorLine)shape).EndPoint.X < eip;
					}
					return ROK.A(167477) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool N(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						return (!(((IxtadorLine)shape).EndPoint.X <= eip) ? 1 : 0) == ROK.A(167481);
					}
					return ROK.A(167485) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool O(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						// Values within bpd on either side of eip pass and the two boundaries
						// fail. With eip = 0 and bpd = 2, any EndPoint.X strictly between -2 and 2
						// is accepted.
						return Math.Abs(((IxtadorLine)shape).EndPoint.X - eip) < eiq.bpd;
					}
					return ROK.A(167489) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool P(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						// EndPoint.Y tests, mirroring F through J on the end point.
						return ((IxtadorLine)shape).EndPoint.Y > eip;
					}
					return ROK.A(167493) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool Q(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						return (!(((IxtadorLine)shape).EndPoint.Y >= eip) ? 1 : 0) == ROK.A(167497);
					}
					return ROK.A(167501) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool R(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						return ((IxtadorLine)shape).EndPoint.Y < eip;
					}
					return ROK.A(167505) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool S(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						// Negated less-or-equal form on EndPoint.Y. With Y = 6 and eip = 5 it
						// yields 1, which is compared with ROK.A(167509).
						return (!(((IxtadorLine)shape).EndPoint.Y <= eip) ? 1 : 0) == ROK.A(167509);
					}
					return ROK.A(167513) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool T(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						return Math.Abs(((IxtadorLine)shape).EndPoint.Y - eip) < eiq.bpd;
					}
					return ROK.A(167517) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool U(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						// U, V and W compare the value EndPoint.DistanceTo(StartPoint) returns
						// with eip. They have no tolerance test. For example, if DistanceTo yields
						// 5 and eip is 4, U returns true. The shape is cast to IxtadorLine once
						// for each endpoint.
						return ((IxtadorLine)shape).EndPoint.DistanceTo(((IxtadorLine)shape).StartPoint) > eip;
					}
					return ROK.A(167521) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool V(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						// The length counterpart of B. It is 1 when the length is below eip or
						// either value is NaN, and that 1 or 0 is compared with ROK.A(167525).
						return (!(((IxtadorLine)shape).EndPoint.DistanceTo(((IxtadorLine)shape).StartPoint) >= eip) ? 1 : 0) == ROK.A(167525);
					}
					return ROK.A(167529) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}

			internal bool W(IxtadorShape shape)
			{
				try
				{
					if (shape.ShapeType == eio)
					{
						// W is the strict less-than counterpart of U. A length exactly equal to
						// eip fails both U and W.
						return ((IxtadorLine)shape).EndPoint.DistanceTo(((IxtadorLine)shape).StartPoint) < eip;
					}
					return ROK.A(167533) != 0;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, shape);
					throw;
				}
			}
		}
	}
}
