/*
 * Holds shape-selection predicates for ShapeSelectionFilter, each taking an IxtadorShape and
 * returning whether it passes. The nested classes keep the comparison value in public fields, so
 * those fields must be set before a predicate runs; every call reads them afresh. Each method
 * first screens the shape, either by comparing ShapeType with an integer from ROK.A, by WBK.D or
 * WBK.C, or by matching the field ein. It then compares polyline data with the field, or hands the
 * shape, two QOK.A keys and the float field to the filter's A or B method. Shapes that fail the
 * screen get the fixed answer ROK.A(n) != 0, and any exception goes to QPK.D with the predicate
 * and shape before `throw;` rethrows it with its stack trace intact.
 */
using System;
using Ixtador.Framework.Shapes;

namespace A;

internal partial class ShapeSelectionFilter
{
	private sealed partial class PolylineClosedPredicates
	{
		/// <summary>
		/// Gates twice on ShapeType and then tests the polyline's Closed flag against the field
		/// eih. The flag test becomes 0 or 1 and is compared with a looked-up integer, so the
		/// answer is the plain test, its negation, or false, depending on that integer.
		/// </summary>
		internal bool B(IxtadorShape shape)
		{
			try
			{
				// The cast to IxtadorPolyline below relies on this type check passing. A shape of
				// another type reaching the cast throws InvalidCastException, which is logged and
				// rethrown.
				if ((int)shape.ShapeType == ROK.A(166449))
				{
					if ((int)shape.ShapeType == ROK.A(166453))
					{
						// Worked case: if Closed equals eih, the left side is 1 and the method
						// returns true only when ROK.A(166457) yields 1. If Closed differs, the
						// left side is 0 and the method returns true only when that value is 0.
						return (((IxtadorPolyline)shape).Closed == eih ? 1 : 0) == ROK.A(166457);
					}
					// Reached when the outer type check passes but the inner one fails. The answer
					// is true for any nonzero looked-up value.
					return ROK.A(166461) != 0;
				}
				// Answer for shapes of any other type, computed without touching the polyline, so
				// no cast is attempted.
				return ROK.A(166465) != 0;
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, shape);
				throw;
			}
		}
	}

	/// <summary>
	/// Vertex-count tests against the shared threshold eii. Each method first checks ShapeType
	/// against its own looked-up integer and only then casts to IxtadorPolyline, so the cast
	/// depends on that check.
	/// </summary>
	private sealed class VertexCountPredicates
	{
		/// <summary>
		/// Threshold compared with Vertices.Count; no method in this class writes it, so the caller
		/// must assign it beforehand. An unset field stays 0, and a strict comparison like Count
		/// &gt; 0 then passes any polyline with at least one vertex.
		/// </summary>
		public int eii;

		/// <summary>
		/// Strict greater-than test: with eii = 4, a polyline of 5 vertices passes and one of 4
		/// fails.
		/// </summary>
		internal bool A(IxtadorShape shape)
		{
			try
			{
				if ((int)shape.ShapeType == ROK.A(166469))
				{
					return ((IxtadorPolyline)shape).Vertices.Count > eii;
				}
				// Non-polyline answer; it comes from the looked-up integer, not from the vertex
				// count, so it is the same for every shape that fails the check.
				return ROK.A(166473) != 0;
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, shape);
				throw;
			}
		}

		/// <summary>
		/// Turns the strict less-than result into 0 or 1 and compares it with a looked-up integer.
		/// If that value is 0, this acts as Count &gt;= eii; if it is 1, as Count &lt; eii.
		/// </summary>
		internal bool B(IxtadorShape shape)
		{
			try
			{
				if ((int)shape.ShapeType == ROK.A(166477))
				{
					// Example with eii = 4 and 6 vertices: 6 < 4 is false, giving 0, so the method
					// returns true only when ROK.A(166481) yields 0.
					return (((IxtadorPolyline)shape).Vertices.Count < eii ? 1 : 0) == ROK.A(166481);
				}
				return ROK.A(166485) != 0;
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, shape);
				throw;
			}
		}

		/// <summary>
		/// Strict less-than test: with eii = 4, a count of 3 passes, while 4 and 5 fail.
		/// </summary>
		internal bool C(IxtadorShape shape)
		{
			try
			{
				if ((int)shape.ShapeType == ROK.A(166489))
				{
					return ((IxtadorPolyline)shape).Vertices.Count < eii;
				}
				return ROK.A(166493) != 0;
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, shape);
				throw;
			}
		}

		/// <summary>
		/// Negation-style form of A: the greater-than result as 0 or 1 is matched against a
		/// looked-up integer. A value of 0 makes this behave as Count &lt;= eii.
		/// </summary>
		internal bool D(IxtadorShape shape)
		{
			try
			{
				if ((int)shape.ShapeType == ROK.A(166497))
				{
					return (((IxtadorPolyline)shape).Vertices.Count > eii ? 1 : 0) == ROK.A(166501);
				}
				return ROK.A(166505) != 0;
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, shape);
				throw;
			}
		}

		/// <summary>
		/// Exact-count test: only a polyline whose vertex count equals eii passes the main branch.
		/// </summary>
		internal bool E(IxtadorShape shape)
		{
			try
			{
				if ((int)shape.ShapeType == ROK.A(166509))
				{
					// Count and eii are both int, so no rounding is involved; with eii = 3,
					// exactly three vertices returns true.
					return ((IxtadorPolyline)shape).Vertices.Count == eii;
				}
				return ROK.A(166513) != 0;
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, shape);
				throw;
			}
		}

		/// <summary>
		/// Checks ShapeType twice, against two looked-up integers. The count comparison runs only
		/// when the shape satisfies both checks.
		/// </summary>
		internal bool F(IxtadorShape shape)
		{
			try
			{
				if ((int)shape.ShapeType == ROK.A(166517))
				{
					if ((int)shape.ShapeType == ROK.A(166521))
					{
						// The greater-than result as 0 or 1 is compared with a looked-up integer,
						// giving either Count > eii or its negation for shapes that pass both type
						// checks.
						return (((IxtadorPolyline)shape).Vertices.Count > eii ? 1 : 0) == ROK.A(166525);
					}
					// Answer when only the outer type check passes.
					return ROK.A(166529) != 0;
				}
				return ROK.A(166533) != 0;
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, shape);
				throw;
			}
		}

		/// <summary>
		/// Two-stage type gate around a strict less-than test; a count equal to eii fails.
		/// </summary>
		internal bool G(IxtadorShape shape)
		{
			try
			{
				if ((int)shape.ShapeType == ROK.A(166537))
				{
					if ((int)shape.ShapeType == ROK.A(166541))
					{
						return ((IxtadorPolyline)shape).Vertices.Count < eii;
					}
					return ROK.A(166545) != 0;
				}
				return ROK.A(166549) != 0;
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, shape);
				throw;
			}
		}

		/// <summary>
		/// Two-stage type gate. The less-than result as 0 or 1 is matched against a looked-up
		/// integer, giving either Count &lt; eii or Count &gt;= eii.
		/// </summary>
		internal bool H(IxtadorShape shape)
		{
			try
			{
				if ((int)shape.ShapeType == ROK.A(166553))
				{
					if ((int)shape.ShapeType == ROK.A(166557))
					{
						return (((IxtadorPolyline)shape).Vertices.Count < eii ? 1 : 0) == ROK.A(166561);
					}
					return ROK.A(166565) != 0;
				}
				return ROK.A(166569) != 0;
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, shape);
				throw;
			}
		}

		/// <summary>
		/// Two-stage type gate around a strict less-than test, read against the same eii as the
		/// other methods.
		/// </summary>
		internal bool I(IxtadorShape shape)
		{
			try
			{
				if ((int)shape.ShapeType == ROK.A(166573))
				{
					if ((int)shape.ShapeType == ROK.A(166577))
					{
						return ((IxtadorPolyline)shape).Vertices.Count < eii;
					}
					return ROK.A(166581) != 0;
				}
				return ROK.A(166585) != 0;
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, shape);
				throw;
			}
		}

		/// <summary>
		/// Two-stage type gate around the equality test. The result as 0 or 1 is compared with a
		/// looked-up integer, so this can express either Count == eii or Count != eii.
		/// </summary>
		internal bool J(IxtadorShape shape)
		{
			try
			{
				if ((int)shape.ShapeType == ROK.A(166589))
				{
					if ((int)shape.ShapeType == ROK.A(166593))
					{
						return (((IxtadorPolyline)shape).Vertices.Count == eii ? 1 : 0) == ROK.A(166597);
					}
					return ROK.A(166601) != 0;
				}
				return ROK.A(166605) != 0;
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, shape);
				throw;
			}
		}
	}

	/// <summary>
	/// Predicates that screen with WBK.D and then delegate to the filter's A method. Methods A to Y
	/// cover five first keys (QOK.A 196965, 196980, 213161, 213188, 213215) crossed with five
	/// second keys (213140, 213143, 213148, 213151, 213156). Methods Z to XB repeat the same 25
	/// pairs in the same order, with the delegated result passed through a 0-or-1 comparison.
	/// </summary>
	private sealed class ACK
	{
		/// <summary>
		/// Filter whose A method does the real comparison; it must be assigned before any predicate
		/// runs, or the delegated call throws NullReferenceException, which is logged and rethrown.
		/// </summary>
		public ShapeSelectionFilter eij;

		/// <summary>
		/// Float passed unchanged as the third argument to every eij.A call; no method in this
		/// class changes it.
		/// </summary>
		public float eik;

		/// <summary>
		/// First key 196965 with second key 213140; the comparison itself lives entirely in eij.A.
		/// </summary>
		internal bool A(IxtadorShape shape)
		{
			try
			{
				if (WBK.D(shape))
				{
					return eij.A(shape, QOK.A(196965), eik, QOK.A(213140));
				}
				// Shapes rejected by WBK.D never reach eij.A and get this fixed looked-up answer.
				return ROK.A(166609) != 0;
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
				if (WBK.D(shape))
				{
					return eij.A(shape, QOK.A(196965), eik, QOK.A(213143));
				}
				return ROK.A(166613) != 0;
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
				if (WBK.D(shape))
				{
					return eij.A(shape, QOK.A(196965), eik, QOK.A(213148));
				}
				return ROK.A(166617) != 0;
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
				if (WBK.D(shape))
				{
					return eij.A(shape, QOK.A(196965), eik, QOK.A(213151));
				}
				return ROK.A(166621) != 0;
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
				if (WBK.D(shape))
				{
					return eij.A(shape, QOK.A(196965), eik, QOK.A(213156));
				}
				return ROK.A(166625) != 0;
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, shape);
				throw;
			}
		}

		/// <summary>
		/// Starts the second group of five: first key 196980, with the second key cycling through
		/// the same five values as methods A to E.
		/// </summary>
		internal bool F(IxtadorShape shape)
		{
			try
			{
				if (WBK.D(shape))
				{
					return eij.A(shape, QOK.A(196980), eik, QOK.A(213140));
				}
				return ROK.A(166629) != 0;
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
				if (WBK.D(shape))
				{
					return eij.A(shape, QOK.A(196980), eik, QOK.A(213143));
				}
				return ROK.A(166633) != 0;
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
				if (WBK.D(shape))
				{
					return eij.A(shape, QOK.A(196980), eik, QOK.A(213148));
				}
				return ROK.A(166637) != 0;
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
				if (WBK.D(shape))
				{
					return eij.A(shape, QOK.A(196980), eik, QOK.A(213151));
				}
				return ROK.A(166641) != 0;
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
				if (WBK.D(shape))
				{
					return eij.A(shape, QOK.A(196980), eik, QOK.A(213156));
				}
				return ROK.A(166645) != 0;
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, shape);
				throw;
			}
		}

		/// <summary>
		/// Starts the third group: first key 213161, with second key 213140.
		/// </summary>
		internal bool K(IxtadorShape shape)
		{
			try
			{
				if (WBK.D(shape))
				{
					return eij.A(shape, QOK.A(213161), eik, QOK.A(213140));
				}
				return ROK.A(166649) != 0;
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
				if (WBK.D(shape))
				{
					return eij.A(shape, QOK.A(213161), eik, QOK.A(213143));
				}
				return ROK.A(166653) != 0;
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
				if (WBK.D(shape))
				{
					return eij.A(shape, QOK.A(213161), eik, QOK.A(213148));
				}
				return ROK.A(166657) != 0;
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
				if (WBK.D(shape))
				{
					return eij.A(shape, QOK.A(213161), eik, QOK.A(213151));
				}
				return ROK.A(166661) != 0;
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
				if (WBK.D(shape))
				{
					return eij.A(shape, QOK.A(213161), eik, QOK.A(213156));
				}
				return ROK.A(166665) != 0;
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, shape);
				throw;
			}
		}

		/// <summary>
		/// Starts the fourth group: first key 213188, with second key 213140.
		/// </summary>
		internal bool P(IxtadorShape shape)
		{
			try
			{
				if (WBK.D(shape))
				{
					return eij.A(shape, QOK.A(213188), eik, QOK.A(213140));
				}
				return ROK.A(166669) != 0;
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
				if (WBK.D(shape))
				{
					return eij.A(shape, QOK.A(213188), eik, QOK.A(213143));
				}
				return ROK.A(166673) != 0;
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
				if (WBK.D(shape))
				{
					return eij.A(shape, QOK.A(213188), eik, QOK.A(213148));
				}
				return ROK.A(166677) != 0;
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
				if (WBK.D(shape))
				{
					return eij.A(shape, QOK.A(213188), eik, QOK.A(213151));
				}
				return ROK.A(166681) != 0;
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
				if (WBK.D(shape))
				{
					return eij.A(shape, QOK.A(213188), eik, QOK.A(213156));
				}
				return ROK.A(166685) != 0;
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, shape);
				throw;
			}
		}

		/// <summary>
		/// Starts the fifth group: first key 213215, with second key 213140; methods V to Y step
		/// through the remaining second keys.
		/// </summary>
		internal bool U(IxtadorShape shape)
		{
			try
			{
				if (WBK.D(shape))
				{
					return eij.A(shape, QOK.A(213215), eik, QOK.A(213140));
				}
				return ROK.A(166689) != 0;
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
				if (WBK.D(shape))
				{
					return eij.A(shape, QOK.A(213215), eik, QOK.A(213143));
				}
				return ROK.A(166693) != 0;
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
				if (WBK.D(shape))
				{
					return eij.A(shape, QOK.A(213215), eik, QOK.A(213148));
				}
				return ROK.A(166697) != 0;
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
				if (WBK.D(shape))
				{
					return eij.A(shape, QOK.A(213215), eik, QOK.A(213151));
				}
				return ROK.A(166701) != 0;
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
				if (WBK.D(shape))
				{
					return eij.A(shape, QOK.A(213215), eik, QOK.A(213156));
				}
				return ROK.A(166705) != 0;
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, shape);
				throw;
			}
		}

		/// <summary>
		/// Same key pair as A, but WBK.D is checked twice, and eij.A's result as 0 or 1 is compared
		/// with a looked-up integer. If that value is 0, the method returns the opposite of A for
		/// the same shape.
		/// </summary>
		internal bool Z(IxtadorShape shape)
		{
			try
			{
				if (WBK.D(shape))
				{
					if (WBK.D(shape))
					{
						// Trace: if eij.A returns false, the left side is 0, so the method returns
						// true only when ROK.A(166709) yields 0. Any value other than 0 or 1 makes
						// it false whatever eij.A says.
						return (eij.A(shape, QOK.A(196965), eik, QOK.A(213140)) ? 1 : 0) == ROK.A(166709);
					}
					// Answer when the first WBK.D call passes and the second does not; this only
					// differs from the branch above if WBK.D can answer differently for the same
					// shape.
					return ROK.A(166713) != 0;
				}
				return ROK.A(166717) != 0;
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, shape);
				throw;
			}
		}

		/// <summary>
		/// Key pair 196965 with 213143, mirroring B, with its result matched against a looked-up
		/// integer.
		/// </summary>
		internal bool AB(IxtadorShape shape)
		{
			try
			{
				if (WBK.D(shape))
				{
					if (WBK.D(shape))
					{
						return (eij.A(shape, QOK.A(196965), eik, QOK.A(213143)) ? 1 : 0) == ROK.A(166721);
					}
					return ROK.A(166725) != 0;
				}
				return ROK.A(166729) != 0;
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
				if (WBK.D(shape))
				{
					if (WBK.D(shape))
					{
						return (eij.A(shape, QOK.A(196965), eik, QOK.A(213148)) ? 1 : 0) == ROK.A(166733);
					}
					return ROK.A(166737) != 0;
				}
				return ROK.A(166741) != 0;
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
				if (WBK.D(shape))
				{
					if (WBK.D(shape))
					{
						return (eij.A(shape, QOK.A(196965), eik, QOK.A(213151)) ? 1 : 0) == ROK.A(166745);
					}
					return ROK.A(166749) != 0;
				}
				return ROK.A(166753) != 0;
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
				if (WBK.D(shape))
				{
					if (WBK.D(shape))
					{
						return (eij.A(shape, QOK.A(196965), eik, QOK.A(213156)) ? 1 : 0) == ROK.A(166757);
					}
					return ROK.A(166761) != 0;
				}
				return ROK.A(166765) != 0;
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, shape);
				throw;
			}
		}

		/// <summary>
		/// Starts the mirrored 196980 group, pairing with second key 213140 like F.
		/// </summary>
		internal bool EB(IxtadorShape shape)
		{
			try
			{
				if (WBK.D(shape))
				{
					if (WBK.D(shape))
					{
						return (eij.A(shape, QOK.A(196980), eik, QOK.A(213140)) ? 1 : 0) == ROK.A(166769);
					}
					return ROK.A(166773) != 0;
				}
				return ROK.A(166777) != 0;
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
				if (WBK.D(shape))
				{
					if (WBK.D(shape))
					{
						return (eij.A(shape, QOK.A(196980), eik, QOK.A(213143)) ? 1 : 0) == ROK.A(166781);
					}
					return ROK.A(166785) != 0;
				}
				return ROK.A(166789) != 0;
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
				if (WBK.D(shape))
				{
					if (WBK.D(shape))
					{
						return (eij.A(shape, QOK.A(196980), eik, QOK.A(213148)) ? 1 : 0) == ROK.A(166793);
					}
					return ROK.A(166797) != 0;
				}
				return ROK.A(166801) != 0;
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
				if (WBK.D(shape))
				{
					if (WBK.D(shape))
					{
						return (eij.A(shape, QOK.A(196980), eik, QOK.A(213151)) ? 1 : 0) == ROK.A(166805);
					}
					return ROK.A(166809) != 0;
				}
				return ROK.A(166813) != 0;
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
				if (WBK.D(shape))
				{
					if (WBK.D(shape))
					{
						return (eij.A(shape, QOK.A(196980), eik, QOK.A(213156)) ? 1 : 0) == ROK.A(166817);
					}
					return ROK.A(166821) != 0;
				}
				return ROK.A(166825) != 0;
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, shape);
				throw;
			}
		}

		/// <summary>
		/// Starts the mirrored 213161 group, pairing with second key 213140 like K.
		/// </summary>
		internal bool JB(IxtadorShape shape)
		{
			try
			{
				if (WBK.D(shape))
				{
					if (WBK.D(shape))
					{
						return (eij.A(shape, QOK.A(213161), eik, QOK.A(213140)) ? 1 : 0) == ROK.A(166829);
					}
					return ROK.A(166833) != 0;
				}
				return ROK.A(166837) != 0;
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
				if (WBK.D(shape))
				{
					if (WBK.D(shape))
					{
						return (eij.A(shape, QOK.A(213161), eik, QOK.A(213143)) ? 1 : 0) == ROK.A(166841);
					}
					return ROK.A(166845) != 0;
				}
				return ROK.A(166849) != 0;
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
				if (WBK.D(shape))
				{
					if (WBK.D(shape))
					{
						return (eij.A(shape, QOK.A(213161), eik, QOK.A(213148)) ? 1 : 0) == ROK.A(166853);
					}
					return ROK.A(166857) != 0;
				}
				return ROK.A(166861) != 0;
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
				if (WBK.D(shape))
				{
					if (WBK.D(shape))
					{
						return (eij.A(shape, QOK.A(213161), eik, QOK.A(213151)) ? 1 : 0) == ROK.A(166865);
					}
					return ROK.A(166869) != 0;
				}
				return ROK.A(166873) != 0;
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
				if (WBK.D(shape))
				{
					if (WBK.D(shape))
					{
						return (eij.A(shape, QOK.A(213161), eik, QOK.A(213156)) ? 1 : 0) == ROK.A(166877);
					}
					return ROK.A(166881) != 0;
				}
				return ROK.A(166885) != 0;
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, shape);
				throw;
			}
		}

		/// <summary>
		/// Starts the mirrored 213188 group, pairing with second key 213140 like P.
		/// </summary>
		internal bool OB(IxtadorShape shape)
		{
			try
			{
				if (WBK.D(shape))
				{
					if (WBK.D(shape))
					{
						return (eij.A(shape, QOK.A(213188), eik, QOK.A(213140)) ? 1 : 0) == ROK.A(166889);
					}
					return ROK.A(166893) != 0;
				}
				return ROK.A(166897) != 0;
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
				if (WBK.D(shape))
				{
					if (WBK.D(shape))
					{
						return (eij.A(shape, QOK.A(213188), eik, QOK.A(213143)) ? 1 : 0) == ROK.A(166901);
					}
					return ROK.A(166905) != 0;
				}
				return ROK.A(166909) != 0;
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
				if (WBK.D(shape))
				{
					if (WBK.D(shape))
					{
						return (eij.A(shape, QOK.A(213188), eik, QOK.A(213148)) ? 1 : 0) == ROK.A(166913);
					}
					return ROK.A(166917) != 0;
				}
				return ROK.A(166921) != 0;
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
				if (WBK.D(shape))
				{
					if (WBK.D(shape))
					{
						return (eij.A(shape, QOK.A(213188), eik, QOK.A(213151)) ? 1 : 0) == ROK.A(166925);
					}
					return ROK.A(166929) != 0;
				}
				return ROK.A(166933) != 0;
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
				if (WBK.D(shape))
				{
					if (WBK.D(shape))
					{
						return (eij.A(shape, QOK.A(213188), eik, QOK.A(213156)) ? 1 : 0) == ROK.A(166937);
					}
					return ROK.A(166941) != 0;
				}
				return ROK.A(166945) != 0;
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, shape);
				throw;
			}
		}

		/// <summary>
		/// Starts the mirrored 213215 group, pairing with second key 213140 like U.
		/// </summary>
		internal bool TB(IxtadorShape shape)
		{
			try
			{
				if (WBK.D(shape))
				{
					if (WBK.D(shape))
					{
						return (eij.A(shape, QOK.A(213215), eik, QOK.A(213140)) ? 1 : 0) == ROK.A(166949);
					}
					return ROK.A(166953) != 0;
				}
				return ROK.A(166957) != 0;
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
				if (WBK.D(shape))
				{
					if (WBK.D(shape))
					{
						return (eij.A(shape, QOK.A(213215), eik, QOK.A(213143)) ? 1 : 0) == ROK.A(166961);
					}
					return ROK.A(166965) != 0;
				}
				return ROK.A(166969) != 0;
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
				if (WBK.D(shape))
				{
					if (WBK.D(shape))
					{
						return (eij.A(shape, QOK.A(213215), eik, QOK.A(213148)) ? 1 : 0) == ROK.A(166973);
					}
					return ROK.A(166977) != 0;
				}
				return ROK.A(166981) != 0;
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
				if (WBK.D(shape))
				{
					if (WBK.D(shape))
					{
						return (eij.A(shape, QOK.A(213215), eik, QOK.A(213151)) ? 1 : 0) == ROK.A(166985);
					}
					return ROK.A(166989) != 0;
				}
				return ROK.A(166993) != 0;
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, shape);
				throw;
			}
		}

		/// <summary>
		/// Last mirrored pair: 213215 with 213156, the same arguments as Y.
		/// </summary>
		internal bool XB(IxtadorShape shape)
		{
			try
			{
				if (WBK.D(shape))
				{
					if (WBK.D(shape))
					{
						return (eij.A(shape, QOK.A(213215), eik, QOK.A(213156)) ? 1 : 0) == ROK.A(166997);
					}
					return ROK.A(167001) != 0;
				}
				return ROK.A(167005) != 0;
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, shape);
				throw;
			}
		}
	}

	private sealed partial class BCK
	{
		/// <summary>
		/// Filter whose B method receives the delegated comparison; it must be set before use.
		/// </summary>
		public ShapeSelectionFilter eil;

		/// <summary>
		/// Float forwarded as the third argument to eil.B.
		/// </summary>
		public float eim;

		/// <summary>
		/// Shape type that methods B to E require; a shape of any other type takes the fixed
		/// fallback answer without calling eil.B.
		/// </summary>
		public IxtadorShapeType ein;

		/// <summary>
		/// Screens with WBK.C rather than ein, then calls eil.B with first key 205447 and second
		/// key 213140.
		/// </summary>
		internal bool A(IxtadorShape shape)
		{
			try
			{
				if (WBK.C(shape))
				{
					return eil.B(shape, QOK.A(205447), eim, QOK.A(213140));
				}
				return ROK.A(167009) != 0;
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, shape);
				throw;
			}
		}

		/// <summary>
		/// Screens by exact equality of ShapeType with ein, so this changes with the field, unlike
		/// A's WBK.C check. The call uses key 205447 with second key 213143.
		/// </summary>
		internal bool B(IxtadorShape shape)
		{
			try
			{
				// A null shape throws here when ShapeType is read; the catch block logs and
				// rethrows it.
				if (shape.ShapeType == ein)
				{
					return eil.B(shape, QOK.A(205447), eim, QOK.A(213143));
				}
				return ROK.A(167013) != 0;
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
				if (shape.ShapeType == ein)
				{
					return eil.B(shape, QOK.A(205447), eim, QOK.A(213148));
				}
				return ROK.A(167017) != 0;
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
				if (shape.ShapeType == ein)
				{
					return eil.B(shape, QOK.A(205447), eim, QOK.A(213151));
				}
				return ROK.A(167021) != 0;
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
				if (shape.ShapeType == ein)
				{
					return eil.B(shape, QOK.A(205447), eim, QOK.A(213156));
				}
				return ROK.A(167025) != 0;
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, shape);
				throw;
			}
		}

		/// <summary>
		/// Returns to WBK.C screening, but with first key 205466 paired with second key 213140.
		/// </summary>
		internal bool F(IxtadorShape shape)
		{
			try
			{
				if (WBK.C(shape))
				{
					return eil.B(shape, QOK.A(205466), eim, QOK.A(213140));
				}
				return ROK.A(167029) != 0;
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, shape);
				throw;
			}
		}
	}
}
