/*
 * Joins geometry pieces end to end: a polyline or an elliptical arc with a path, two paths with
 * each other, and two arcs into one. The path-to-path join takes a subpath counted back from the
 * end of a working copy of the first path. It hands that subpath, by its SubpathType, to
 * B(polyline, path, …) or A(arc, path, …), which pick a subpath of the other path from its front
 * or back according to the KKE value and call the pairwise join helpers. A successful join is
 * spliced into a new path object, while a failed one leaves the result null. The methods are
 * static and touch no fields, and the last two re-aim an arc's angles and turn a point into a
 * value relative to an arc.
 */
namespace A;

internal sealed partial class PKE
{
	/// <summary>
	/// Joins a polyline to one end of path. The KKE value picks one of four cases: two read a
	/// subpath at a YME.A index from the front of path's list, and two read one at the count minus
	/// a YME.A offset. A subpath whose type is the enum's zero value is cast to a polyline and
	/// joined through A(polyline, polyline, …). One whose type equals a second YME.A value is cast
	/// to an arc and joined through A(polyline, arc, …). Any other type, an unmatched KKE value, a
	/// short list or a null join leaves the result null.
	/// </summary>
	private static Ixtador.Framework.Shapes.IxtadorPath B(Ixtador.Framework.Shapes.IxtadorPolyline polyline, Ixtador.Framework.Shapes.IxtadorPath path, float tolerance, DKE options, KKE connection)
	{
		Ixtador.Framework.Shapes.IxtadorPath ixtadorPath = null;
		// Subpath types and indices are read from this list of the input path, while the edits
		// below go through the subpath list of the new object returned by WDH.A or D.
		System.Collections.Generic.IList<Ixtador.Framework.Shapes.Subpath> list = IEH.A(path);
		// A list not longer than the YME.A threshold skips every case, so null is returned.
		if (MEH.A(list) > YME.A(12680))
		{
			// In the front cases, the type test, the cast and the write-back each take their index
			// from their own YME.A call rather than from the list's count.
			if ((int)connection == 0)
			{
				if (NEH.A(LEH.A(list, YME.A(12684))) == (Ixtador.Framework.Shapes.SubpathType)0)
				{
					// The cast depends on the type test above, because a non-null subpath that is
					// not a polyline would make it throw.
					Ixtador.Framework.Shapes.IxtadorPolyline ixtadorPolyline = (Ixtador.Framework.Shapes.IxtadorPolyline)(object)dsf(path, YME.A(12688));
					// The KKE handed down is fixed for this call site, so the inner join's mode
					// depends only on which case was chosen, not on connection's value itself.
					Ixtador.Framework.Shapes.IxtadorPolyline ixtadorPolyline2 = A(polyline, ixtadorPolyline, tolerance, options, (KKE)YME.A(12692));
					// A join counts only if it returned a polyline whose LBF.A measure of its
					// IAF.A value exceeds the YME.A threshold. The other cases test the same two
					// conditions with nested ifs, which behaves the same.
					if (ixtadorPolyline2 != null && LBF.A(IAF.A(ixtadorPolyline2)) > YME.A(12696))
					{
						// The front cases build the result on WDH.A(path), and the back cases use
						// D(path) instead.
						ixtadorPath = (Ixtador.Framework.Shapes.IxtadorPath)(object)WDH.A(path);
						// OEH.A gets a value picked by HAF.A from the merged polyline's IAF.A
						// value and converted by XGF.A, so the new path takes it from the join
						// result rather than from path.
						OEH.A(ixtadorPath, XGF.A(HAF.A(IAF.A(ixtadorPolyline2), YME.A(12700))));
						// KEH.A then hands the merged polyline to the subpath at a YME.A index of
						// the new path's list.
						KEH.A(LEH.A(IEH.A(ixtadorPath), YME.A(12704)), ixtadorPolyline2);
					}
				}
				else if ((int)NEH.A(LEH.A(list, YME.A(12708))) == YME.A(12712))
				{
					// This arc branch joins through A(polyline, arc, …), which returns a whole
					// path, so its subpaths are spliced in rather than handed to a single subpath.
					Ixtador.Framework.Shapes.IxtadorEllipticalArc ixtadorEllipticalArc = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)(object)dsf(path, YME.A(12716));
					Ixtador.Framework.Shapes.IxtadorPath ixtadorPath2 = A(polyline, ixtadorEllipticalArc, tolerance, (KKE)YME.A(12720));
					if (ixtadorPath2 != null)
					{
						ixtadorPath = (Ixtador.Framework.Shapes.IxtadorPath)(object)WDH.A(path);
						// In this front case IFH.A runs before OEH.A, while the back arc cases run
						// them in the other order. Both pass the join result's full subpath list
						// to HFH.A.
						IFH.A(IEH.A(ixtadorPath), YME.A(12724));
						OEH.A(ixtadorPath, XGF.A(HSG.A(ixtadorPath2)));
						HFH.A(ixtadorPath, YME.A(12728), IEH.A(ixtadorPath2));
					}
				}
			}
			else if ((int)connection == YME.A(12732))
			{
				// In the back cases the index is the count minus a YME.A value, so the subpath is
				// located relative to the current end of path's list.
				if (NEH.A(LEH.A(list, MEH.A(list) - YME.A(12736))) == (Ixtador.Framework.Shapes.SubpathType)0)
				{
					Ixtador.Framework.Shapes.IxtadorPolyline ixtadorPolyline3 = (Ixtador.Framework.Shapes.IxtadorPolyline)(object)dsf(path, MEH.A(list) - YME.A(12740));
					Ixtador.Framework.Shapes.IxtadorPolyline ixtadorPolyline4 = A(polyline, ixtadorPolyline3, tolerance, options, (KKE)YME.A(12744));
					if (ixtadorPolyline4 != null)
					{
						if (LBF.A(IAF.A(ixtadorPolyline4)) > YME.A(12748))
						{
							// D(path), not WDH.A(path), supplies the result object in both back
							// cases.
							ixtadorPath = D(path);
							OEH.A(ixtadorPath, XGF.A(HAF.A(IAF.A(ixtadorPolyline4), YME.A(12752))));
							KEH.A(LEH.A(IEH.A(ixtadorPath), YME.A(12756)), ixtadorPolyline4);
						}
					}
				}
				else if ((int)NEH.A(LEH.A(list, MEH.A(list) - YME.A(12760))) == YME.A(12764))
				{
					Ixtador.Framework.Shapes.IxtadorEllipticalArc ixtadorEllipticalArc2 = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)(object)dsf(path, MEH.A(list) - YME.A(12768));
					Ixtador.Framework.Shapes.IxtadorPath ixtadorPath3 = A(polyline, ixtadorEllipticalArc2, tolerance, (KKE)YME.A(12772));
					if (ixtadorPath3 != null)
					{
						ixtadorPath = D(path);
						OEH.A(ixtadorPath, XGF.A(HSG.A(ixtadorPath3)));
						IFH.A(IEH.A(ixtadorPath), YME.A(12776));
						HFH.A(ixtadorPath, YME.A(12780), IEH.A(ixtadorPath3));
					}
				}
			}
			else if ((int)connection == YME.A(12784))
			{
				if (NEH.A(LEH.A(list, YME.A(12788))) == (Ixtador.Framework.Shapes.SubpathType)0)
				{
					Ixtador.Framework.Shapes.IxtadorPolyline ixtadorPolyline5 = (Ixtador.Framework.Shapes.IxtadorPolyline)(object)dsf(path, YME.A(12792));
					Ixtador.Framework.Shapes.IxtadorPolyline ixtadorPolyline6 = A(polyline, ixtadorPolyline5, tolerance, options, (KKE)YME.A(12796));
					if (ixtadorPolyline6 != null)
					{
						if (LBF.A(IAF.A(ixtadorPolyline6)) > YME.A(12800))
						{
							ixtadorPath = (Ixtador.Framework.Shapes.IxtadorPath)(object)WDH.A(path);
							OEH.A(ixtadorPath, XGF.A(HAF.A(IAF.A(ixtadorPolyline6), YME.A(12804))));
							KEH.A(LEH.A(IEH.A(ixtadorPath), YME.A(12808)), ixtadorPolyline6);
						}
					}
				}
				else if ((int)NEH.A(LEH.A(list, YME.A(12812))) == YME.A(12816))
				{
					Ixtador.Framework.Shapes.IxtadorEllipticalArc ixtadorEllipticalArc3 = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)(object)dsf(path, YME.A(12820));
					Ixtador.Framework.Shapes.IxtadorPath ixtadorPath4 = A(polyline, ixtadorEllipticalArc3, tolerance, (KKE)YME.A(12824));
					if (ixtadorPath4 != null)
					{
						ixtadorPath = (Ixtador.Framework.Shapes.IxtadorPath)(object)WDH.A(path);
						IFH.A(IEH.A(ixtadorPath), YME.A(12828));
						OEH.A(ixtadorPath, XGF.A(HSG.A(ixtadorPath4)));
						HFH.A(ixtadorPath, YME.A(12832), IEH.A(ixtadorPath4));
					}
				}
			}
			else if ((int)connection == YME.A(12836))
			{
				if (NEH.A(LEH.A(list, MEH.A(list) - YME.A(12840))) == (Ixtador.Framework.Shapes.SubpathType)0)
				{
					Ixtador.Framework.Shapes.IxtadorPolyline ixtadorPolyline7 = (Ixtador.Framework.Shapes.IxtadorPolyline)(object)dsf(path, MEH.A(list) - YME.A(12844));
					Ixtador.Framework.Shapes.IxtadorPolyline ixtadorPolyline8 = A(polyline, ixtadorPolyline7, tolerance, options, (KKE)YME.A(12848));
					if (ixtadorPolyline8 != null)
					{
						if (LBF.A(IAF.A(ixtadorPolyline8)) > YME.A(12852))
						{
							ixtadorPath = D(path);
							OEH.A(ixtadorPath, XGF.A(HAF.A(IAF.A(ixtadorPolyline8), YME.A(12856))));
							KEH.A(LEH.A(IEH.A(ixtadorPath), YME.A(12860)), ixtadorPolyline8);
						}
					}
				}
				else if ((int)NEH.A(LEH.A(list, MEH.A(list) - YME.A(12864))) == YME.A(12868))
				{
					Ixtador.Framework.Shapes.IxtadorEllipticalArc ixtadorEllipticalArc4 = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)(object)dsf(path, MEH.A(list) - YME.A(12872));
					Ixtador.Framework.Shapes.IxtadorPath ixtadorPath5 = A(polyline, ixtadorEllipticalArc4, tolerance, (KKE)YME.A(12876));
					if (ixtadorPath5 != null)
					{
						ixtadorPath = D(path);
						OEH.A(ixtadorPath, XGF.A(HSG.A(ixtadorPath5)));
						IFH.A(IEH.A(ixtadorPath), YME.A(12880));
						HFH.A(ixtadorPath, YME.A(12884), IEH.A(ixtadorPath5));
					}
				}
			}
		}
		// The result is null unless one of the eight routes (four cases, polyline or arc) produced
		// a join.
		return ixtadorPath;
	}

	/// <summary>
	/// Joins an elliptical arc to one end of path, with the same four KKE cases and front or back
	/// subpath choice as B(polyline, path, …). A polyline subpath is joined through A(polyline,
	/// arc, …), with the path's polyline first and the incoming arc second, and that result is
	/// passed through D before splicing. An arc subpath goes through A(arc, arc, …), and its result
	/// is spliced as returned.
	/// </summary>
	private static Ixtador.Framework.Shapes.IxtadorPath A(Ixtador.Framework.Shapes.IxtadorEllipticalArc arc, Ixtador.Framework.Shapes.IxtadorPath path, float tolerance, KKE connection)
	{
		Ixtador.Framework.Shapes.IxtadorPath ixtadorPath = null;
		System.Collections.Generic.IList<Ixtador.Framework.Shapes.Subpath> list = IEH.A(path);
		if (MEH.A(list) > YME.A(12888))
		{
			if ((int)connection == 0)
			{
				if (NEH.A(LEH.A(list, YME.A(12892))) == (Ixtador.Framework.Shapes.SubpathType)0)
				{
					Ixtador.Framework.Shapes.IxtadorPath ixtadorPath2 = A((Ixtador.Framework.Shapes.IxtadorPolyline)(object)dsf(path, YME.A(12896)), arc, tolerance, (KKE)YME.A(12900));
					if (ixtadorPath2 != null)
					{
						// Only polyline join results go through D; the arc join results below are
						// used directly.
						Ixtador.Framework.Shapes.IxtadorPath ixtadorPath3 = D(ixtadorPath2);
						// Front cases build on WDH.A(path) and back cases on D(path), as in
						// B(polyline, path, …).
						ixtadorPath = (Ixtador.Framework.Shapes.IxtadorPath)(object)WDH.A(path);
						IFH.A(IEH.A(ixtadorPath), YME.A(12904));
						OEH.A(ixtadorPath, XGF.A(HSG.A(ixtadorPath3)));
						HFH.A(ixtadorPath, YME.A(12908), IEH.A(ixtadorPath3));
					}
				}
				else if ((int)NEH.A(LEH.A(list, YME.A(12912))) == YME.A(12916))
				{
					Ixtador.Framework.Shapes.IxtadorEllipticalArc ixtadorEllipticalArc = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)(object)dsf(path, YME.A(12920));
					Ixtador.Framework.Shapes.IxtadorPath ixtadorPath4 = A(arc, ixtadorEllipticalArc, tolerance, (KKE)YME.A(12924));
					if (ixtadorPath4 != null)
					{
						ixtadorPath = (Ixtador.Framework.Shapes.IxtadorPath)(object)WDH.A(path);
						IFH.A(IEH.A(ixtadorPath), YME.A(12928));
						OEH.A(ixtadorPath, XGF.A(HSG.A(ixtadorPath4)));
						HFH.A(ixtadorPath, YME.A(12932), IEH.A(ixtadorPath4));
					}
				}
			}
			else if ((int)connection == YME.A(12936))
			{
				if (NEH.A(LEH.A(list, MEH.A(list) - YME.A(12940))) == (Ixtador.Framework.Shapes.SubpathType)0)
				{
					Ixtador.Framework.Shapes.IxtadorPath ixtadorPath5 = A((Ixtador.Framework.Shapes.IxtadorPolyline)(object)dsf(path, MEH.A(list) - YME.A(12944)), arc, tolerance, (KKE)YME.A(12948));
					if (ixtadorPath5 != null)
					{
						Ixtador.Framework.Shapes.IxtadorPath ixtadorPath6 = D(ixtadorPath5);
						ixtadorPath = D(path);
						// In every case of this method IFH.A is applied to the new list before
						// OEH.A and HFH.A run.
						IFH.A(IEH.A(ixtadorPath), YME.A(12952));
						OEH.A(ixtadorPath, XGF.A(HSG.A(ixtadorPath6)));
						HFH.A(ixtadorPath, YME.A(12956), IEH.A(ixtadorPath6));
					}
				}
				else if ((int)NEH.A(LEH.A(list, MEH.A(list) - YME.A(12960))) == YME.A(12964))
				{
					Ixtador.Framework.Shapes.IxtadorEllipticalArc ixtadorEllipticalArc2 = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)(object)dsf(path, MEH.A(list) - YME.A(12968));
					Ixtador.Framework.Shapes.IxtadorPath ixtadorPath7 = A(arc, ixtadorEllipticalArc2, tolerance, (KKE)YME.A(12972));
					if (ixtadorPath7 != null)
					{
						ixtadorPath = D(path);
						IFH.A(IEH.A(ixtadorPath), YME.A(12976));
						OEH.A(ixtadorPath, XGF.A(HSG.A(ixtadorPath7)));
						HFH.A(ixtadorPath, YME.A(12980), IEH.A(ixtadorPath7));
					}
				}
			}
			else if ((int)connection == YME.A(12984))
			{
				if (NEH.A(LEH.A(list, YME.A(12988))) == (Ixtador.Framework.Shapes.SubpathType)0)
				{
					Ixtador.Framework.Shapes.IxtadorPath ixtadorPath8 = A((Ixtador.Framework.Shapes.IxtadorPolyline)(object)dsf(path, YME.A(12992)), arc, tolerance, (KKE)YME.A(12996));
					if (ixtadorPath8 != null)
					{
						Ixtador.Framework.Shapes.IxtadorPath ixtadorPath9 = D(ixtadorPath8);
						ixtadorPath = (Ixtador.Framework.Shapes.IxtadorPath)(object)WDH.A(path);
						IFH.A(IEH.A(ixtadorPath), YME.A(13000));
						OEH.A(ixtadorPath, XGF.A(HSG.A(ixtadorPath9)));
						HFH.A(ixtadorPath, YME.A(13004), IEH.A(ixtadorPath9));
					}
				}
				else if ((int)NEH.A(LEH.A(list, YME.A(13008))) == YME.A(13012))
				{
					Ixtador.Framework.Shapes.IxtadorEllipticalArc ixtadorEllipticalArc3 = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)(object)dsf(path, YME.A(13016));
					Ixtador.Framework.Shapes.IxtadorPath ixtadorPath10 = A(arc, ixtadorEllipticalArc3, tolerance, (KKE)YME.A(13020));
					if (ixtadorPath10 != null)
					{
						ixtadorPath = (Ixtador.Framework.Shapes.IxtadorPath)(object)WDH.A(path);
						IFH.A(IEH.A(ixtadorPath), YME.A(13024));
						OEH.A(ixtadorPath, XGF.A(HSG.A(ixtadorPath10)));
						HFH.A(ixtadorPath, YME.A(13028), IEH.A(ixtadorPath10));
					}
				}
			}
			else if ((int)connection == YME.A(13032))
			{
				if (NEH.A(LEH.A(list, MEH.A(list) - YME.A(13036))) == (Ixtador.Framework.Shapes.SubpathType)0)
				{
					Ixtador.Framework.Shapes.IxtadorPath ixtadorPath11 = A((Ixtador.Framework.Shapes.IxtadorPolyline)(object)dsf(path, MEH.A(list) - YME.A(13040)), arc, tolerance, (KKE)YME.A(13044));
					if (ixtadorPath11 != null)
					{
						Ixtador.Framework.Shapes.IxtadorPath ixtadorPath12 = D(ixtadorPath11);
						ixtadorPath = D(path);
						IFH.A(IEH.A(ixtadorPath), YME.A(13048));
						OEH.A(ixtadorPath, XGF.A(HSG.A(ixtadorPath12)));
						HFH.A(ixtadorPath, YME.A(13052), IEH.A(ixtadorPath12));
					}
				}
				else if ((int)NEH.A(LEH.A(list, MEH.A(list) - YME.A(13056))) == YME.A(13060))
				{
					Ixtador.Framework.Shapes.IxtadorEllipticalArc ixtadorEllipticalArc4 = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)(object)dsf(path, MEH.A(list) - YME.A(13064));
					Ixtador.Framework.Shapes.IxtadorPath ixtadorPath13 = A(arc, ixtadorEllipticalArc4, tolerance, (KKE)YME.A(13068));
					if (ixtadorPath13 != null)
					{
						ixtadorPath = D(path);
						IFH.A(IEH.A(ixtadorPath), YME.A(13072));
						OEH.A(ixtadorPath, XGF.A(HSG.A(ixtadorPath13)));
						HFH.A(ixtadorPath, YME.A(13076), IEH.A(ixtadorPath13));
					}
				}
			}
		}
		// The result is null when the list is too short, connection matches no case, the subpath
		// is neither polyline nor arc, or the inner join returned null.
		return ixtadorPath;
	}

	/// <summary>
	/// Joins two whole paths. A subpath counted back from the end of a working copy of first is
	/// joined to second through B(polyline, path, …) or A(arc, path, …), and those pick the
	/// matching subpath of second. The result is a further WDH.A copy of the working path: IFH.A is
	/// applied to its list at an end-relative index, and SEH.A then gets the join result's
	/// subpaths.
	/// </summary>
	private static Ixtador.Framework.Shapes.IxtadorPath A(Ixtador.Framework.Shapes.IxtadorPath first, Ixtador.Framework.Shapes.IxtadorPath second, float tolerance, DKE options, KKE connection)
	{
		Ixtador.Framework.Shapes.IxtadorPath ixtadorPath = null;
		// Both paths must have more subpaths than their YME.A thresholds, or null comes back
		// without any copy being made.
		if (MEH.A(IEH.A(first)) > YME.A(13080) && MEH.A(IEH.A(second)) > YME.A(13084))
		{
			if ((int)connection == 0)
			{
				// The first two KKE cases make the working path with D(first), and the last two
				// use WDH.A(first).
				Ixtador.Framework.Shapes.IxtadorPath ixtadorPath2 = D(first);
				// list belongs to the working path, so its count drives every end-relative index
				// in this case, including the one used on the later copy.
				System.Collections.Generic.IList<Ixtador.Framework.Shapes.Subpath> list = IEH.A(ixtadorPath2);
				if (NEH.A(LEH.A(list, MEH.A(list) - YME.A(13088))) == (Ixtador.Framework.Shapes.SubpathType)0)
				{
					// The KKE passed down is fixed per call site, so second is searched in a mode
					// chosen by this case rather than by connection's value itself.
					Ixtador.Framework.Shapes.IxtadorPath ixtadorPath3 = B((Ixtador.Framework.Shapes.IxtadorPolyline)(object)dsf(ixtadorPath2, MEH.A(list) - YME.A(13092)), second, tolerance, options, (KKE)YME.A(13096));
					if (ixtadorPath3 != null)
					{
						ixtadorPath = (Ixtador.Framework.Shapes.IxtadorPath)(object)WDH.A(ixtadorPath2);
						// IFH.A acts on the copy's list, but the index is still computed from the
						// working path's count.
						IFH.A(IEH.A(ixtadorPath), MEH.A(list) - YME.A(13100));
						// SEH.A receives the subpaths of the join result, which the inner method
						// built from a copy of second.
						SEH.A(ixtadorPath, IEH.A(ixtadorPath3));
					}
				}
				else if ((int)NEH.A(LEH.A(list, MEH.A(list) - YME.A(13104))) == YME.A(13108))
				{
					Ixtador.Framework.Shapes.IxtadorPath ixtadorPath4 = A((Ixtador.Framework.Shapes.IxtadorEllipticalArc)(object)dsf(ixtadorPath2, MEH.A(list) - YME.A(13112)), second, tolerance, (KKE)YME.A(13116));
					if (ixtadorPath4 != null)
					{
						ixtadorPath = (Ixtador.Framework.Shapes.IxtadorPath)(object)WDH.A(ixtadorPath2);
						IFH.A(IEH.A(ixtadorPath), MEH.A(list) - YME.A(13120));
						SEH.A(ixtadorPath, IEH.A(ixtadorPath4));
					}
				}
			}
			else if ((int)connection == YME.A(13124))
			{
				Ixtador.Framework.Shapes.IxtadorPath ixtadorPath5 = D(first);
				System.Collections.Generic.IList<Ixtador.Framework.Shapes.Subpath> list = IEH.A(ixtadorPath5);
				if (NEH.A(LEH.A(list, MEH.A(list) - YME.A(13128))) == (Ixtador.Framework.Shapes.SubpathType)0)
				{
					Ixtador.Framework.Shapes.IxtadorPath ixtadorPath6 = B((Ixtador.Framework.Shapes.IxtadorPolyline)(object)dsf(ixtadorPath5, MEH.A(list) - YME.A(13132)), second, tolerance, options, (KKE)YME.A(13136));
					if (ixtadorPath6 != null)
					{
						ixtadorPath = (Ixtador.Framework.Shapes.IxtadorPath)(object)WDH.A(ixtadorPath5);
						IFH.A(IEH.A(ixtadorPath), MEH.A(list) - YME.A(13140));
						SEH.A(ixtadorPath, IEH.A(ixtadorPath6));
					}
				}
				else if ((int)NEH.A(LEH.A(list, MEH.A(list) - YME.A(13144))) == YME.A(13148))
				{
					Ixtador.Framework.Shapes.IxtadorPath ixtadorPath7 = A((Ixtador.Framework.Shapes.IxtadorEllipticalArc)(object)dsf(ixtadorPath5, MEH.A(list) - YME.A(13152)), second, tolerance, (KKE)YME.A(13156));
					if (ixtadorPath7 != null)
					{
						ixtadorPath = (Ixtador.Framework.Shapes.IxtadorPath)(object)WDH.A(ixtadorPath5);
						IFH.A(IEH.A(ixtadorPath), MEH.A(list) - YME.A(13160));
						SEH.A(ixtadorPath, IEH.A(ixtadorPath7));
					}
				}
			}
			// This test opens a new if chain, so it runs even when an earlier case already set
			// ixtadorPath, and a match here replaces that result.
			if ((int)connection == YME.A(13164))
			{
				Ixtador.Framework.Shapes.IxtadorPath ixtadorPath8 = (Ixtador.Framework.Shapes.IxtadorPath)(object)WDH.A(first);
				System.Collections.Generic.IList<Ixtador.Framework.Shapes.Subpath> list = IEH.A(ixtadorPath8);
				if (NEH.A(LEH.A(list, MEH.A(list) - YME.A(13168))) == (Ixtador.Framework.Shapes.SubpathType)0)
				{
					Ixtador.Framework.Shapes.IxtadorPath ixtadorPath9 = B((Ixtador.Framework.Shapes.IxtadorPolyline)(object)dsf(ixtadorPath8, MEH.A(list) - YME.A(13172)), second, tolerance, options, (KKE)YME.A(13176));
					if (ixtadorPath9 != null)
					{
						ixtadorPath = (Ixtador.Framework.Shapes.IxtadorPath)(object)WDH.A(ixtadorPath8);
						IFH.A(IEH.A(ixtadorPath), MEH.A(list) - YME.A(13180));
						SEH.A(ixtadorPath, IEH.A(ixtadorPath9));
					}
				}
				else if ((int)NEH.A(LEH.A(list, MEH.A(list) - YME.A(13184))) == YME.A(13188))
				{
					Ixtador.Framework.Shapes.IxtadorPath ixtadorPath10 = A((Ixtador.Framework.Shapes.IxtadorEllipticalArc)(object)dsf(ixtadorPath8, MEH.A(list) - YME.A(13192)), second, tolerance, (KKE)YME.A(13196));
					if (ixtadorPath10 != null)
					{
						ixtadorPath = (Ixtador.Framework.Shapes.IxtadorPath)(object)WDH.A(ixtadorPath8);
						IFH.A(IEH.A(ixtadorPath), MEH.A(list) - YME.A(13200));
						SEH.A(ixtadorPath, IEH.A(ixtadorPath10));
					}
				}
			}
			else if ((int)connection == YME.A(13204))
			{
				Ixtador.Framework.Shapes.IxtadorPath ixtadorPath11 = (Ixtador.Framework.Shapes.IxtadorPath)(object)WDH.A(first);
				System.Collections.Generic.IList<Ixtador.Framework.Shapes.Subpath> list = IEH.A(ixtadorPath11);
				if (NEH.A(LEH.A(list, MEH.A(list) - YME.A(13208))) == (Ixtador.Framework.Shapes.SubpathType)0)
				{
					Ixtador.Framework.Shapes.IxtadorPath ixtadorPath12 = B((Ixtador.Framework.Shapes.IxtadorPolyline)(object)dsf(ixtadorPath11, MEH.A(list) - YME.A(13212)), second, tolerance, options, (KKE)YME.A(13216));
					if (ixtadorPath12 != null)
					{
						ixtadorPath = (Ixtador.Framework.Shapes.IxtadorPath)(object)WDH.A(ixtadorPath11);
						IFH.A(IEH.A(ixtadorPath), MEH.A(list) - YME.A(13220));
						SEH.A(ixtadorPath, IEH.A(ixtadorPath12));
					}
				}
				else if ((int)NEH.A(LEH.A(list, MEH.A(list) - YME.A(13224))) == YME.A(13228))
				{
					Ixtador.Framework.Shapes.IxtadorPath ixtadorPath13 = A((Ixtador.Framework.Shapes.IxtadorEllipticalArc)(object)dsf(ixtadorPath11, MEH.A(list) - YME.A(13232)), second, tolerance, (KKE)YME.A(13236));
					if (ixtadorPath13 != null)
					{
						ixtadorPath = (Ixtador.Framework.Shapes.IxtadorPath)(object)WDH.A(ixtadorPath11);
						IFH.A(IEH.A(ixtadorPath), MEH.A(list) - YME.A(13240));
						SEH.A(ixtadorPath, IEH.A(ixtadorPath13));
					}
				}
			}
		}
		// The result is null when either path is too short, no case matches, the end subpath is
		// neither polyline nor arc, or the inner join fails.
		return ixtadorPath;
	}

	/// <summary>
	/// Concatenates first and second for three ClosingOption values, bridging first's end subpath
	/// (count minus a YME.A offset) and a subpath of second at a YME.A index. Which bridge is used
	/// depends on which of the two has SubpathType zero: both, only first's, only second's, or
	/// neither. The last case adds a new PolylineSubpath between them. Each result is a fresh PAF.A
	/// path whose subpath list is built from list and list2 and whose OEH.A value comes from first.
	/// </summary>
	private static Ixtador.Framework.Shapes.IxtadorPath A(Ixtador.Framework.Shapes.IxtadorPath first, Ixtador.Framework.Shapes.IxtadorPath second, Ixtador.Framework.Algorithms.ClosingOption closingOption)
	{
		Ixtador.Framework.Shapes.IxtadorPath ixtadorPath = null;
		System.Collections.Generic.IList<Ixtador.Framework.Shapes.Subpath> list = IEH.A(first);
		System.Collections.Generic.IList<Ixtador.Framework.Shapes.Subpath> list2 = IEH.A(second);
		System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint> list3 = AIF.A();
		System.Collections.Generic.List<Ixtador.Framework.Shapes.Subpath> list4 = VEH.A();
		// Any other ClosingOption returns null before any join step runs.
		if ((int)closingOption != YME.A(13244) && (int)closingOption != YME.A(13248) && (int)closingOption != YME.A(13252))
		{
			return ixtadorPath;
		}
		if (NEH.A(LEH.A(list, MEH.A(list) - YME.A(13256))) == (Ixtador.Framework.Shapes.SubpathType)0 && NEH.A(LEH.A(list2, YME.A(13260))) == (Ixtador.Framework.Shapes.SubpathType)0)
		{
			Ixtador.Framework.Shapes.IxtadorPolyline ixtadorPolyline = (Ixtador.Framework.Shapes.IxtadorPolyline)(object)dsf(first, MEH.A(list) - YME.A(13264));
			Ixtador.Framework.Shapes.IxtadorPolyline ixtadorPolyline2 = (Ixtador.Framework.Shapes.IxtadorPolyline)(object)dsf(second, YME.A(13268));
			// LDH.A is given first's polyline's IAF.A value and EEH.A of second's, and KEH.A then
			// hands the updated polyline back to its subpath in list.
			LDH.A(IAF.A(ixtadorPolyline), EEH.A(IAF.A(ixtadorPolyline2)));
			KEH.A(LEH.A(list, MEH.A(list) - YME.A(13272)), ixtadorPolyline);
			// Only this branch applies IFH.A to second's list before the lists are combined.
			IFH.A(list2, YME.A(13276));
			// In every branch XEH.A is given list before list2, which fixes the order in which the
			// two inputs' subpaths reach list4.
			XEH.A(list4, list);
			XEH.A(list4, list2);
			// The result is a new object from PAF.A rather than a copy of first; OEH.A takes its
			// value from first through HSG.A and XGF.A.
			ixtadorPath = (Ixtador.Framework.Shapes.IxtadorPath)(object)PAF.A((Ixtador.Framework.Shapes.IxtadorShapeType)YME.A(13280));
			OEH.A(ixtadorPath, XGF.A(HSG.A(first)));
			SEH.A(ixtadorPath, list4);
		}
		else if (NEH.A(LEH.A(list, MEH.A(list) - YME.A(13284))) == (Ixtador.Framework.Shapes.SubpathType)0)
		{
			Ixtador.Framework.Shapes.IxtadorPolyline ixtadorPolyline3 = (Ixtador.Framework.Shapes.IxtadorPolyline)(object)dsf(first, MEH.A(list) - YME.A(13288));
			// Here only first's end subpath is a polyline. NAF.A, the same call that fills list3
			// in the last branch, gets that polyline's IAF.A value and a value derived from
			// second.
			NAF.A(IAF.A(ixtadorPolyline3), XGF.A(HSG.A(second)));
			KEH.A(LEH.A(list, MEH.A(list) - YME.A(13292)), ixtadorPolyline3);
			XEH.A(list4, list);
			XEH.A(list4, list2);
			ixtadorPath = (Ixtador.Framework.Shapes.IxtadorPath)(object)PAF.A((Ixtador.Framework.Shapes.IxtadorShapeType)YME.A(13296));
			OEH.A(ixtadorPath, XGF.A(HSG.A(first)));
			SEH.A(ixtadorPath, list4);
		}
		else if (NEH.A(LEH.A(list2, YME.A(13300))) == (Ixtador.Framework.Shapes.SubpathType)0)
		{
			Ixtador.Framework.Shapes.IxtadorPolyline ixtadorPolyline4 = (Ixtador.Framework.Shapes.IxtadorPolyline)(object)dsf(second, YME.A(13304));
			// Here only second's subpath is a polyline. UZF.A puts a value from first's end
			// subpath (QEH.A then XGF.A) into that polyline's IAF.A value at a YME.A index.
			UZF.A(IAF.A(ixtadorPolyline4), YME.A(13308), XGF.A(QEH.A(LEH.A(list, MEH.A(list) - YME.A(13312)))));
			KEH.A(LEH.A(list2, YME.A(13316)), ixtadorPolyline4);
			XEH.A(list4, list);
			XEH.A(list4, list2);
			ixtadorPath = (Ixtador.Framework.Shapes.IxtadorPath)(object)PAF.A((Ixtador.Framework.Shapes.IxtadorShapeType)YME.A(13320));
			OEH.A(ixtadorPath, XGF.A(HSG.A(first)));
			SEH.A(ixtadorPath, list4);
		}
		else
		{
			// Neither is a polyline, so NAF.A is called twice on list3: first with a value from
			// first's end subpath, then with one from second through HSG.A.
			NAF.A(list3, XGF.A(QEH.A(LEH.A(list, MEH.A(list) - YME.A(13324)))));
			NAF.A(list3, XGF.A(HSG.A(second)));
			// JEH.A turns those two points into the bridging PolylineSubpath.
			Ixtador.Framework.Shapes.PolylineSubpath polylineSubpath = JEH.A(list3);
			XEH.A(list4, list);
			// TEH.A is called between the two XEH.A calls, so the bridge is added after first's
			// subpaths go in and before second's do.
			TEH.A(list4, polylineSubpath);
			XEH.A(list4, list2);
			ixtadorPath = (Ixtador.Framework.Shapes.IxtadorPath)(object)PAF.A((Ixtador.Framework.Shapes.IxtadorShapeType)YME.A(13328));
			OEH.A(ixtadorPath, XGF.A(HSG.A(first)));
			SEH.A(ixtadorPath, list4);
		}
		return ixtadorPath;
	}

	/// <summary>
	/// Merges two elliptical arcs when they share the RQF.A(SQF.A) value, KEF.A and IEF.A, and the
	/// chosen pair of end points passes the JFH.A tolerance test. The KKE value picks the pair from
	/// the points at GEF.A and at GEF.A + DEF.A of each arc. Each case also checks the product of
	/// the two DEF.A values against a YME.drl value. The merge is a WDH.A copy of first with new
	/// HVF.A and GVF.A values, and a final check may reset GVF.A or discard the merge.
	/// </summary>
	private static Ixtador.Framework.Shapes.IxtadorEllipticalArc B(Ixtador.Framework.Shapes.IxtadorEllipticalArc first, Ixtador.Framework.Shapes.IxtadorEllipticalArc second, float tolerance, KKE connection)
	{
		Ixtador.Framework.Shapes.IxtadorEllipticalArc ixtadorEllipticalArc = null;
		// num is first's start angle, num2 holds second's start angle and num3 holds second's end
		// angle. Each branch uses one of them as the merged start.
		float num = GEF.A(first);
		float num2 = GEF.A(second);
		float num3 = GEF.A(second) + DEF.A(second);
		// A mismatch in any of these three values returns null before any point is computed.
		if (RQF.A(SQF.A(first)) == RQF.A(SQF.A(second)) && KEF.A(first) == KEF.A(second) && IEF.A(first) == IEF.A(second))
		{
			// The two-argument A overload gives points at GEF.A and at GEF.A + DEF.A of each arc:
			// ixtadorPoint and ixtadorPoint3 for first, ixtadorPoint2 and ixtadorPoint4 for
			// second.
			Ixtador.Framework.Shapes.IxtadorPoint ixtadorPoint = A(first, GEF.A(first));
			Ixtador.Framework.Shapes.IxtadorPoint ixtadorPoint2 = A(second, GEF.A(second));
			Ixtador.Framework.Shapes.IxtadorPoint ixtadorPoint3 = A(first, GEF.A(first) + DEF.A(first));
			Ixtador.Framework.Shapes.IxtadorPoint ixtadorPoint4 = A(second, GEF.A(second) + DEF.A(second));
			if ((int)connection == 0)
			{
				// Case zero compares the two GEF.A points and wants the DEF.A product below a
				// YME.drl value, while the next two cases use greater-than instead.
				if (JFH.A(DHF.A(ixtadorPoint, ixtadorPoint2), YME.drl(13332), tolerance) && DEF.A(first) * DEF.A(second) < YME.drl(13336))
				{
					ixtadorEllipticalArc = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)(object)WDH.A(first);
					HVF.A(ixtadorEllipticalArc, num3);
					// The new GVF.A value is the difference of the DEF.A values, so DEF.A values
					// 30 and -20 give 30 - (-20) = 50.
					GVF.A(ixtadorEllipticalArc, DEF.A(first) - DEF.A(second));
				}
			}
			else if ((int)connection == YME.A(13340))
			{
				// This case compares first's GEF.A point with second's GEF.A + DEF.A point. The
				// merged GVF.A value is the sum, so 30 and 20 give 50, and HVF.A comes from num2.
				if (JFH.A(DHF.A(ixtadorPoint, ixtadorPoint4), YME.drl(13344), tolerance) && DEF.A(first) * DEF.A(second) > YME.drl(13348))
				{
					ixtadorEllipticalArc = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)(object)WDH.A(first);
					HVF.A(ixtadorEllipticalArc, num2);
					GVF.A(ixtadorEllipticalArc, DEF.A(second) + DEF.A(first));
				}
			}
			else if ((int)connection == YME.A(13352) && JFH.A(DHF.A(ixtadorPoint3, ixtadorPoint2), YME.drl(13356), tolerance) && DEF.A(first) * DEF.A(second) > YME.drl(13360))
			{
				// This case compares first's GEF.A + DEF.A point with second's GEF.A point, takes
				// HVF.A from num and sets GVF.A to the sum of the DEF.A values.
				ixtadorEllipticalArc = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)(object)WDH.A(first);
				HVF.A(ixtadorEllipticalArc, num);
				GVF.A(ixtadorEllipticalArc, DEF.A(first) + DEF.A(second));
			}
			// This case starts a separate if, so it is tested whatever the chain above did. It
			// compares both GEF.A + DEF.A points, wants the product below a YME.drl value, and
			// uses num with the difference of the DEF.A values.
			if ((int)connection == YME.A(13364) && JFH.A(DHF.A(ixtadorPoint3, ixtadorPoint4), YME.drl(13368), tolerance) && DEF.A(first) * DEF.A(second) < YME.drl(13372))
			{
				ixtadorEllipticalArc = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)(object)WDH.A(first);
				HVF.A(ixtadorEllipticalArc, num);
				GVF.A(ixtadorEllipticalArc, DEF.A(first) - DEF.A(second));
			}
			// The follow-up check runs only when WRE.A of the merged DEF.A exceeds a YME.drm
			// value; otherwise the merge is returned as built.
			if (ixtadorEllipticalArc != null && WRE.A(DEF.A(ixtadorEllipticalArc)) > YME.drm(13376))
			{
				Ixtador.Framework.Shapes.IxtadorPoint ixtadorPoint5 = A(ixtadorEllipticalArc, GEF.A(ixtadorEllipticalArc) + DEF.A(ixtadorEllipticalArc));
				// The second point sits at GEF.A plus a YME.drm value, cast to float for the angle
				// overload.
				Ixtador.Framework.Shapes.IxtadorPoint ixtadorPoint6 = A(ixtadorEllipticalArc, (float)(GEF.A(ixtadorEllipticalArc) + YME.drm(13384)));
				// If the two points pass the tolerance test, the merge is kept with GVF.A set to a
				// YME.drl value; if they fail, null is returned.
				if (JFH.A(DHF.A(ixtadorPoint5, ixtadorPoint6), YME.drl(13392), tolerance))
				{
					GVF.A(ixtadorEllipticalArc, YME.drl(13396));
					// OVF.A is called only for two RQF.A(SQF.A) values, each with a PVF.A
					// manipulator of its own type; any other value leaves OVF.A uncalled.
					if ((int)RQF.A(SQF.A(ixtadorEllipticalArc)) == YME.A(13400))
					{
						OVF.A(ixtadorEllipticalArc, PVF.A((Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType)YME.A(13404)));
					}
					else if ((int)RQF.A(SQF.A(ixtadorEllipticalArc)) == YME.A(13408))
					{
						OVF.A(ixtadorEllipticalArc, PVF.A((Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType)YME.A(13412)));
					}
				}
				else
				{
					ixtadorEllipticalArc = null;
				}
			}
		}
		return ixtadorEllipticalArc;
	}

	/// <summary>
	/// Returns a WDH.A copy of arc with HVF.A set to num2 = KFH.A(startAngle) and GVF.A set to num3
	/// - num2. num3 starts as KFH.A of arc's GEF.A + DEF.A when fromEnd is true, or of its GEF.A
	/// otherwise, and is shifted in YME.drl steps around num2. The sign test on arc's DEF.A picks
	/// the loop order, which fixes the sign of the resulting GVF.A value.
	/// </summary>
	private static Ixtador.Framework.Shapes.IxtadorEllipticalArc A(Ixtador.Framework.Shapes.IxtadorEllipticalArc arc, float startAngle, bool fromEnd)
	{
		Ixtador.Framework.Shapes.IxtadorEllipticalArc ixtadorEllipticalArc = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)(object)WDH.A(arc);
		int num;
		float num2;
		float num3;
		bool result;
		if (fromEnd)
		{
			// result only feeds num, and num takes one of two YME.A values depending on whether
			// DEF.A exceeds a YME.drl value.
			result = DEF.A(arc) > YME.drl(13420);
			num = (result ? YME.A(13428) : YME.A(13424));
			num2 = KFH.A(startAngle);
			num3 = KFH.A((GEF.A(arc) + DEF.A(arc)));
		}
		else
		{
			result = DEF.A(arc) > YME.drl(13432);
			num = (result ? YME.A(13440) : YME.A(13436));
			num2 = KFH.A(startAngle);
			num3 = KFH.A(GEF.A(arc));
		}
		// When num is non-zero, num3 is lowered until it is at most num2 and then raised. The last
		// loop exits only once num3 is not below num2, so num3 - num2 ends up zero or more; a NaN
		// skips both loops.
		if (num != 0)
		{
			while (num3 > num2)
			{
				num3 -= (float)YME.drl(13444);
			}
			while (num3 < num2)
			{
				num3 += (float)YME.drl(13448);
			}
		}
		else
		{
			// This is the mirror order: raise first, then lower. The last loop exits only once
			// num3 is not above num2, so the difference is zero or less.
			while (num3 < num2)
			{
				num3 += (float)YME.drl(13452);
			}
			while (num3 > num2)
			{
				num3 -= (float)YME.drl(13456);
			}
		}
		// HVF.A gets KFH.A of the caller's startAngle, not arc's own GEF.A.
		HVF.A(ixtadorEllipticalArc, num2);
		GVF.A(ixtadorEllipticalArc, num3 - num2);
		return ixtadorEllipticalArc;
	}

	/// <summary>
	/// Relates point to the arc. The offset from MEF.A(arc) is combined with a = YGF.A(BEF.A(arc))
	/// and b = ZGF.A(BEF.A(arc)), and ZGG.A turns the two results into the returned float.
	/// </summary>
	private static float B(Ixtador.Framework.Shapes.IxtadorEllipticalArc arc, Ixtador.Framework.Shapes.IxtadorPoint point)
	{
		float a = (float)YGF.A(BEF.A(arc));
		float b = (float)ZGF.A(BEF.A(arc));
		// With ΔT and ΔS the TPE.A and SPE.A differences, dx = -ΔT·a + ΔS·b and dy = ΔT·b + ΔS·a.
		// For example ΔS = 3, ΔT = 4, a = 1 and b = 0 give dx = -4 and dy = 3. dx² + dy² equals
		// (ΔS² + ΔT²)(a² + b²), so the offset's length is kept when a² + b² = 1.
		float dx = -(TPE.A(point) - TPE.A(MEF.A(arc))) * a + (SPE.A(point) - SPE.A(MEF.A(arc))) * b;
		float dy = (TPE.A(point) - TPE.A(MEF.A(arc))) * b + (SPE.A(point) - SPE.A(MEF.A(arc))) * a;
		return (float)ZGG.A(dx, dy);
	}
}
