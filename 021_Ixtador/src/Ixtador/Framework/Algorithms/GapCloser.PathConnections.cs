/*
 * Joins a line, a polyline or an elliptical arc onto a chosen subpath of an IxtadorPath, and joins
 * two paths together, each method returning a new path or null. Each attach method reads the
 * path's subpath list once and uses the int value of the ConnectionSide argument to pick either a
 * fixed index or an index counted down from KT.A(subpaths). It then reads the tag of that subpath
 * with CU.A to choose a polyline join or an arc join, both done by overloads of GapCloser.A.
 * JoinPaths builds on AttachPolylineToPath and AttachArcToPath: it hands one subpath of its first
 * path to them with the second path, then splices what they return onto a path made from the
 * first.
 */
namespace Ixtador.Framework.Algorithms
{
	using System.Collections.Generic;
	using Ixtador.Framework.Shapes;

	public sealed partial class GapCloser
	{
		/// <summary>
		/// Returns null unless every check on its chosen branch passes; callers must test for null
		/// rather than expect the input path back. The path argument is only read here, and every
		/// change is made on result, which comes from AL.A(path) or GapCloser.D(path).
		/// </summary>
		private static IxtadorPath AttachLineToPath(IxtadorLine line, IxtadorPath path, float tolerance, GapCloserElevationInfo elevationInfo, GapCloser.ConnectionSide position)
		{
			// Stays null when position matches no branch, when the subpath tag is neither the
			// polyline value nor the arc value, or when the pair join fails.
			IxtadorPath result = null;
			// This list is read from the incoming path and used only for tests and index sums; the
			// edits below go to MT.A(result), not to this list.
			IList<Subpath> subpaths = global::A.MT.A(path);
			// Guards the whole method, so a path whose subpath list fails this test gives null
			// without calling the join helpers.
			if (global::A.KT.A(subpaths) > global::A.ID.A(56848))
			{
				// The first and third position branches use a fixed index and build result from
				// AL.A(path); the second and fourth branches count the index down from
				// KT.A(subpaths) and build result from GapCloser.D(path).
				if ((int)position == 0)
				{
					// A tag of 0 selects the polyline join; the else-if below tests for the arc
					// tag, and any other tag leaves result null.
					if ((int)global::A.CU.A(global::A.DU.A(subpaths, global::A.ID.A(56852))) == 0)
					{
						// The cast throws InvalidCastException if the element gpm returns is not
						// an IxtadorPolyline, so the tag test above must agree with the element's
						// real type.
						IxtadorPolyline polyline = (IxtadorPolyline)gpm(path, global::A.ID.A(56856));
						// Each branch passes its own ConnectionSide value, made from an int, on to
						// the pair join; the line, the polyline and the elevation data all go to
						// that one call.
						IxtadorPolyline joined = GapCloser.A(line, polyline, tolerance, elevationInfo, (GapCloser.ConnectionSide)global::A.ID.A(56860));
						if (joined != null)
						{
							// A non-null join is still dropped when this test on JI.A(joined)
							// fails, so the method can return null after a successful join.
							if (global::A.BI.A(global::A.JI.A(joined)) > global::A.ID.A(56864))
							{
								// Result is made only after the join has been checked, so no path
								// object is built for a failed attempt.
								result = (IxtadorPath)global::A.AL.A(path);
								// The value given to JBB.A is worked out from JI.A(joined), using
								// the same list that the test above just checked.
								global::A.JBB.A(result, global::A.QL.A(global::A.EI.A(global::A.JI.A(joined), global::A.ID.A(56868))));
								// OPD.A gets the subpath at the chosen index of result's own list
								// together with the joined polyline.
								global::A.OPD.A(global::A.DU.A(global::A.MT.A(result), global::A.ID.A(56872)), joined);
							}
						}
					}
					else if ((int)global::A.CU.A(global::A.DU.A(subpaths, global::A.ID.A(56876))) == global::A.ID.A(56880))
					{
						// Same cast rule as the polyline branch: the element must really be an
						// IxtadorEllipticalArc, or the cast throws.
						IxtadorEllipticalArc arc = (IxtadorEllipticalArc)gpm(path, global::A.ID.A(56884));
						// The arc overload of GapCloser.A takes no elevation data, so
						// elevationInfo is not used on this path.
						IxtadorPath joinedPath = GapCloser.A(line, arc, tolerance, (GapCloser.ConnectionSide)global::A.ID.A(56888));
						if (joinedPath != null)
						{
							result = (IxtadorPath)global::A.AL.A(path);
							// In the two fixed-index branches SZE.A runs before JBB.A; in the two
							// counted-from-the-end branches the order is JBB.A then SZE.A, so keep
							// each order as it stands when editing.
							global::A.SZE.A(global::A.MT.A(result), global::A.ID.A(56892));
							global::A.JBB.A(result, global::A.QL.A(global::A.MW.A(joinedPath)));
							// RZE.A is given result, an index, and the subpath list of the path
							// that the arc join returned.
							global::A.RZE.A(result, global::A.ID.A(56896), global::A.MT.A(joinedPath));
						}
					}
				}
				else if ((int)position == global::A.ID.A(56900))
				{
					// The index is KT.A(subpaths) less a value, so it moves with the size of the
					// list instead of being fixed.
					if ((int)global::A.CU.A(global::A.DU.A(subpaths, global::A.KT.A(subpaths) - global::A.ID.A(56904))) == 0)
					{
						// Same index expression as the tag test above, so the element cast here is
						// the one whose tag was checked.
						IxtadorPolyline polyline = (IxtadorPolyline)gpm(path, global::A.KT.A(subpaths) - global::A.ID.A(56908));
						IxtadorPolyline joined = GapCloser.A(line, polyline, tolerance, elevationInfo, (GapCloser.ConnectionSide)global::A.ID.A(56912));
						if (joined != null)
						{
							if (global::A.BI.A(global::A.JI.A(joined)) > global::A.ID.A(56916))
							{
								// Result comes from GapCloser.D(path) here, not from AL.A(path),
								// and the edits that follow work on that value.
								result = GapCloser.D(path);
								global::A.JBB.A(result, global::A.QL.A(global::A.EI.A(global::A.JI.A(joined), global::A.ID.A(56920))));
								global::A.OPD.A(global::A.DU.A(global::A.MT.A(result), global::A.ID.A(56924)), joined);
							}
						}
					}
					else if ((int)global::A.CU.A(global::A.DU.A(subpaths, global::A.KT.A(subpaths) - global::A.ID.A(56928))) == global::A.ID.A(56932))
					{
						// The element is read at the same counted-down index that the tag test
						// used.
						IxtadorEllipticalArc arc = (IxtadorEllipticalArc)gpm(path, global::A.KT.A(subpaths) - global::A.ID.A(56936));
						IxtadorPath joinedPath = GapCloser.A(line, arc, tolerance, (GapCloser.ConnectionSide)global::A.ID.A(56940));
						if (joinedPath != null)
						{
							// JBB.A runs before SZE.A in this branch, unlike the first position
							// branch.
							result = GapCloser.D(path);
							global::A.JBB.A(result, global::A.QL.A(global::A.MW.A(joinedPath)));
							global::A.SZE.A(global::A.MT.A(result), global::A.ID.A(56944));
							global::A.RZE.A(result, global::A.ID.A(56948), global::A.MT.A(joinedPath));
						}
					}
				}
				else if ((int)position == global::A.ID.A(56952))
				{
					// Same layout as the first position branch, but with its own ConnectionSide
					// value passed to the join.
					if ((int)global::A.CU.A(global::A.DU.A(subpaths, global::A.ID.A(56956))) == 0)
					{
						IxtadorPolyline polyline = (IxtadorPolyline)gpm(path, global::A.ID.A(56960));
						IxtadorPolyline joined = GapCloser.A(line, polyline, tolerance, elevationInfo, (GapCloser.ConnectionSide)global::A.ID.A(56964));
						if (joined != null)
						{
							if (global::A.BI.A(global::A.JI.A(joined)) > global::A.ID.A(56968))
							{
								result = (IxtadorPath)global::A.AL.A(path);
								global::A.JBB.A(result, global::A.QL.A(global::A.EI.A(global::A.JI.A(joined), global::A.ID.A(56972))));
								global::A.OPD.A(global::A.DU.A(global::A.MT.A(result), global::A.ID.A(56976)), joined);
							}
						}
					}
					else if ((int)global::A.CU.A(global::A.DU.A(subpaths, global::A.ID.A(56980))) == global::A.ID.A(56984))
					{
						IxtadorEllipticalArc arc = (IxtadorEllipticalArc)gpm(path, global::A.ID.A(56988));
						IxtadorPath joinedPath = GapCloser.A(line, arc, tolerance, (GapCloser.ConnectionSide)global::A.ID.A(56992));
						if (joinedPath != null)
						{
							result = (IxtadorPath)global::A.AL.A(path);
							global::A.SZE.A(global::A.MT.A(result), global::A.ID.A(56996));
							global::A.JBB.A(result, global::A.QL.A(global::A.MW.A(joinedPath)));
							global::A.RZE.A(result, global::A.ID.A(57000), global::A.MT.A(joinedPath));
						}
					}
				}
				else if ((int)position == global::A.ID.A(57004))
				{
					// Fourth position branch: counted-down index, with result from
					// GapCloser.D(path), like the second branch.
					if ((int)global::A.CU.A(global::A.DU.A(subpaths, global::A.KT.A(subpaths) - global::A.ID.A(57008))) == 0)
					{
						IxtadorPolyline polyline = (IxtadorPolyline)gpm(path, global::A.KT.A(subpaths) - global::A.ID.A(57012));
						IxtadorPolyline joined = GapCloser.A(line, polyline, tolerance, elevationInfo, (GapCloser.ConnectionSide)global::A.ID.A(57016));
						if (joined != null)
						{
							if (global::A.BI.A(global::A.JI.A(joined)) > global::A.ID.A(57020))
							{
								result = GapCloser.D(path);
								global::A.JBB.A(result, global::A.QL.A(global::A.EI.A(global::A.JI.A(joined), global::A.ID.A(57024))));
								global::A.OPD.A(global::A.DU.A(global::A.MT.A(result), global::A.ID.A(57028)), joined);
							}
						}
					}
					else if ((int)global::A.CU.A(global::A.DU.A(subpaths, global::A.KT.A(subpaths) - global::A.ID.A(57032))) == global::A.ID.A(57036))
					{
						IxtadorEllipticalArc arc = (IxtadorEllipticalArc)gpm(path, global::A.KT.A(subpaths) - global::A.ID.A(57040));
						IxtadorPath joinedPath = GapCloser.A(line, arc, tolerance, (GapCloser.ConnectionSide)global::A.ID.A(57044));
						if (joinedPath != null)
						{
							result = GapCloser.D(path);
							global::A.JBB.A(result, global::A.QL.A(global::A.MW.A(joinedPath)));
							global::A.SZE.A(global::A.MT.A(result), global::A.ID.A(57048));
							global::A.RZE.A(result, global::A.ID.A(57052), global::A.MT.A(joinedPath));
						}
					}
				}
			}
			// Null here means nothing was joined; a non-null value is the path that was edited
			// above.
			return result;
		}

		/// <summary>
		/// Same branch layout, guards and null rules as AttachLineToPath, but the piece being
		/// joined is a polyline; JoinPaths calls this method with a polyline subpath taken from its
		/// first path.
		/// </summary>
		private static IxtadorPath AttachPolylineToPath(IxtadorPolyline source, IxtadorPath path, float tolerance, GapCloserElevationInfo elevationInfo, GapCloser.ConnectionSide position)
		{
			IxtadorPath result = null;
			IList<Subpath> subpaths = global::A.MT.A(path);
			// A path whose subpath list fails this test gives null before any cast or join is
			// attempted.
			if (global::A.KT.A(subpaths) > global::A.ID.A(57056))
			{
				if ((int)position == 0)
				{
					if ((int)global::A.CU.A(global::A.DU.A(subpaths, global::A.ID.A(57060))) == 0)
					{
						// Throws InvalidCastException when the element at this index is not an
						// IxtadorPolyline, even though its tag said polyline.
						IxtadorPolyline polyline = (IxtadorPolyline)gpm(path, global::A.ID.A(57064));
						// Passes the source polyline first and the path's polyline second, with
						// the ConnectionSide value that belongs to this branch.
						IxtadorPolyline joined = GapCloser.A(source, polyline, tolerance, elevationInfo, (GapCloser.ConnectionSide)global::A.ID.A(57068));
						if (joined != null)
						{
							// Result is built only when this test on the joined polyline passes;
							// otherwise null comes back even though the join itself succeeded.
							if (global::A.BI.A(global::A.JI.A(joined)) > global::A.ID.A(57072))
							{
								result = (IxtadorPath)global::A.AL.A(path);
								global::A.JBB.A(result, global::A.QL.A(global::A.EI.A(global::A.JI.A(joined), global::A.ID.A(57076))));
								global::A.OPD.A(global::A.DU.A(global::A.MT.A(result), global::A.ID.A(57080)), joined);
							}
						}
					}
					else if ((int)global::A.CU.A(global::A.DU.A(subpaths, global::A.ID.A(57084))) == global::A.ID.A(57088))
					{
						IxtadorEllipticalArc arc = (IxtadorEllipticalArc)gpm(path, global::A.ID.A(57092));
						// Arc join without elevation data, which matches the arc overload's
						// signature.
						IxtadorPath joinedPath = GapCloser.A(source, arc, tolerance, (GapCloser.ConnectionSide)global::A.ID.A(57096));
						if (joinedPath != null)
						{
							result = (IxtadorPath)global::A.AL.A(path);
							global::A.SZE.A(global::A.MT.A(result), global::A.ID.A(57100));
							global::A.JBB.A(result, global::A.QL.A(global::A.MW.A(joinedPath)));
							global::A.RZE.A(result, global::A.ID.A(57104), global::A.MT.A(joinedPath));
						}
					}
				}
				else if ((int)position == global::A.ID.A(57108))
				{
					// Counted-down index: KT.A(subpaths) less a value, read again below for the
					// cast.
					if ((int)global::A.CU.A(global::A.DU.A(subpaths, global::A.KT.A(subpaths) - global::A.ID.A(57112))) == 0)
					{
						IxtadorPolyline polyline = (IxtadorPolyline)gpm(path, global::A.KT.A(subpaths) - global::A.ID.A(57116));
						IxtadorPolyline joined = GapCloser.A(source, polyline, tolerance, elevationInfo, (GapCloser.ConnectionSide)global::A.ID.A(57120));
						if (joined != null)
						{
							if (global::A.BI.A(global::A.JI.A(joined)) > global::A.ID.A(57124))
							{
								// Result comes from GapCloser.D(path) in this branch, the same as
								// in the matching branch of AttachLineToPath.
								result = GapCloser.D(path);
								global::A.JBB.A(result, global::A.QL.A(global::A.EI.A(global::A.JI.A(joined), global::A.ID.A(57128))));
								global::A.OPD.A(global::A.DU.A(global::A.MT.A(result), global::A.ID.A(57132)), joined);
							}
						}
					}
					else if ((int)global::A.CU.A(global::A.DU.A(subpaths, global::A.KT.A(subpaths) - global::A.ID.A(57136))) == global::A.ID.A(57140))
					{
						IxtadorEllipticalArc arc = (IxtadorEllipticalArc)gpm(path, global::A.KT.A(subpaths) - global::A.ID.A(57144));
						IxtadorPath joinedPath = GapCloser.A(source, arc, tolerance, (GapCloser.ConnectionSide)global::A.ID.A(57148));
						if (joinedPath != null)
						{
							// JBB.A then SZE.A, the same order as the counted-down arc branches of
							// AttachLineToPath.
							result = GapCloser.D(path);
							global::A.JBB.A(result, global::A.QL.A(global::A.MW.A(joinedPath)));
							global::A.SZE.A(global::A.MT.A(result), global::A.ID.A(57152));
							global::A.RZE.A(result, global::A.ID.A(57156), global::A.MT.A(joinedPath));
						}
					}
				}
				else if ((int)position == global::A.ID.A(57160))
				{
					// Fixed index with result from AL.A(path), the same as the first position
					// branch.
					if ((int)global::A.CU.A(global::A.DU.A(subpaths, global::A.ID.A(57164))) == 0)
					{
						IxtadorPolyline polyline = (IxtadorPolyline)gpm(path, global::A.ID.A(57168));
						IxtadorPolyline joined = GapCloser.A(source, polyline, tolerance, elevationInfo, (GapCloser.ConnectionSide)global::A.ID.A(57172));
						if (joined != null)
						{
							if (global::A.BI.A(global::A.JI.A(joined)) > global::A.ID.A(57176))
							{
								result = (IxtadorPath)global::A.AL.A(path);
								global::A.JBB.A(result, global::A.QL.A(global::A.EI.A(global::A.JI.A(joined), global::A.ID.A(57180))));
								global::A.OPD.A(global::A.DU.A(global::A.MT.A(result), global::A.ID.A(57184)), joined);
							}
						}
					}
					else if ((int)global::A.CU.A(global::A.DU.A(subpaths, global::A.ID.A(57188))) == global::A.ID.A(57192))
					{
						IxtadorEllipticalArc arc = (IxtadorEllipticalArc)gpm(path, global::A.ID.A(57196));
						IxtadorPath joinedPath = GapCloser.A(source, arc, tolerance, (GapCloser.ConnectionSide)global::A.ID.A(57200));
						if (joinedPath != null)
						{
							result = (IxtadorPath)global::A.AL.A(path);
							global::A.SZE.A(global::A.MT.A(result), global::A.ID.A(57204));
							global::A.JBB.A(result, global::A.QL.A(global::A.MW.A(joinedPath)));
							global::A.RZE.A(result, global::A.ID.A(57208), global::A.MT.A(joinedPath));
						}
					}
				}
				else if ((int)position == global::A.ID.A(57212))
				{
					// Last position branch; the index counts down from KT.A(subpaths).
					if ((int)global::A.CU.A(global::A.DU.A(subpaths, global::A.KT.A(subpaths) - global::A.ID.A(57216))) == 0)
					{
						IxtadorPolyline polyline = (IxtadorPolyline)gpm(path, global::A.KT.A(subpaths) - global::A.ID.A(57220));
						IxtadorPolyline joined = GapCloser.A(source, polyline, tolerance, elevationInfo, (GapCloser.ConnectionSide)global::A.ID.A(57224));
						if (joined != null)
						{
							if (global::A.BI.A(global::A.JI.A(joined)) > global::A.ID.A(57228))
							{
								result = GapCloser.D(path);
								global::A.JBB.A(result, global::A.QL.A(global::A.EI.A(global::A.JI.A(joined), global::A.ID.A(57232))));
								global::A.OPD.A(global::A.DU.A(global::A.MT.A(result), global::A.ID.A(57236)), joined);
							}
						}
					}
					else if ((int)global::A.CU.A(global::A.DU.A(subpaths, global::A.KT.A(subpaths) - global::A.ID.A(57240))) == global::A.ID.A(57244))
					{
						IxtadorEllipticalArc arc = (IxtadorEllipticalArc)gpm(path, global::A.KT.A(subpaths) - global::A.ID.A(57248));
						IxtadorPath joinedPath = GapCloser.A(source, arc, tolerance, (GapCloser.ConnectionSide)global::A.ID.A(57252));
						if (joinedPath != null)
						{
							result = GapCloser.D(path);
							global::A.JBB.A(result, global::A.QL.A(global::A.MW.A(joinedPath)));
							global::A.SZE.A(global::A.MT.A(result), global::A.ID.A(57256));
							global::A.RZE.A(result, global::A.ID.A(57260), global::A.MT.A(joinedPath));
						}
					}
				}
			}
			// Null when no branch completed.
			return result;
		}

		/// <summary>
		/// Joins an arc onto a chosen subpath of a path. No elevation data is passed, and both
		/// joins here return an IxtadorPath, so there is no length-style check like the one the
		/// polyline joins have.
		/// </summary>
		private static IxtadorPath AttachArcToPath(IxtadorEllipticalArc arc, IxtadorPath path, float tolerance, ConnectionSide position)
		{
			IxtadorPath result = null;
			IList<Subpath> subpaths = global::A.MT.A(path);
			// Same guard on the subpath list as the other attach methods.
			if (global::A.KT.A(subpaths) > global::A.ID.A(57264))
			{
				if ((int)position == 0)
				{
					// Tag 0 means the chosen subpath is a polyline; it goes into the
					// polyline-and-arc overload of GapCloser.A.
					if ((int)global::A.CU.A(global::A.DU.A(subpaths, global::A.ID.A(57268))) == 0)
					{
						// The path's polyline is the first argument and the incoming arc the
						// second, which is the reverse of AttachLineToPath, where the incoming
						// piece comes first.
						IxtadorPath joined = GapCloser.A((IxtadorPolyline)gpm(path, global::A.ID.A(57272)), arc, tolerance, (ConnectionSide)global::A.ID.A(57276));
						if (joined != null)
						{
							// The polyline-and-arc result is passed through GapCloser.D before
							// use; the arc-and-arc branch below uses its join result directly.
							IxtadorPath reversed = GapCloser.D(joined);
							result = (IxtadorPath)global::A.AL.A(path);
							// The edits are made on result, in the order SZE.A, JBB.A, RZE.A, with
							// the subpaths taken from the value of GapCloser.D(joined).
							global::A.SZE.A(global::A.MT.A(result), global::A.ID.A(57280));
							global::A.JBB.A(result, global::A.QL.A(global::A.MW.A(reversed)));
							global::A.RZE.A(result, global::A.ID.A(57284), global::A.MT.A(reversed));
						}
					}
					else if ((int)global::A.CU.A(global::A.DU.A(subpaths, global::A.ID.A(57288))) == global::A.ID.A(57292))
					{
						// The element at this index must be an IxtadorEllipticalArc, or the cast
						// throws.
						IxtadorEllipticalArc otherArc = (IxtadorEllipticalArc)gpm(path, global::A.ID.A(57296));
						// The incoming arc is the first argument and the path's arc the second.
						IxtadorPath joined = GapCloser.A(arc, otherArc, tolerance, (ConnectionSide)global::A.ID.A(57300));
						if (joined != null)
						{
							result = (IxtadorPath)global::A.AL.A(path);
							global::A.SZE.A(global::A.MT.A(result), global::A.ID.A(57304));
							global::A.JBB.A(result, global::A.QL.A(global::A.MW.A(joined)));
							global::A.RZE.A(result, global::A.ID.A(57308), global::A.MT.A(joined));
						}
					}
				}
				else if ((int)position == global::A.ID.A(57312))
				{
					if ((int)global::A.CU.A(global::A.DU.A(subpaths, global::A.KT.A(subpaths) - global::A.ID.A(57316))) == 0)
					{
						// Counted-down index; the polyline-and-arc join again puts the path's
						// polyline first.
						IxtadorPath joined = GapCloser.A((IxtadorPolyline)gpm(path, global::A.KT.A(subpaths) - global::A.ID.A(57320)), arc, tolerance, (ConnectionSide)global::A.ID.A(57324));
						if (joined != null)
						{
							// As in the first branch, the polyline-and-arc result goes through
							// GapCloser.D before it is spliced in.
							IxtadorPath reversed = GapCloser.D(joined);
							// Result comes from GapCloser.D(path) in the counted-down branches, as
							// in the other attach methods.
							result = GapCloser.D(path);
							global::A.SZE.A(global::A.MT.A(result), global::A.ID.A(57328));
							global::A.JBB.A(result, global::A.QL.A(global::A.MW.A(reversed)));
							global::A.RZE.A(result, global::A.ID.A(57332), global::A.MT.A(reversed));
						}
					}
					else if ((int)global::A.CU.A(global::A.DU.A(subpaths, global::A.KT.A(subpaths) - global::A.ID.A(57336))) == global::A.ID.A(57340))
					{
						IxtadorEllipticalArc otherArc = (IxtadorEllipticalArc)gpm(path, global::A.KT.A(subpaths) - global::A.ID.A(57344));
						IxtadorPath joined = GapCloser.A(arc, otherArc, tolerance, (ConnectionSide)global::A.ID.A(57348));
						if (joined != null)
						{
							// In this method every arc branch runs SZE.A before JBB.A, including
							// the counted-down ones, unlike the two methods above.
							result = GapCloser.D(path);
							global::A.SZE.A(global::A.MT.A(result), global::A.ID.A(57352));
							global::A.JBB.A(result, global::A.QL.A(global::A.MW.A(joined)));
							global::A.RZE.A(result, global::A.ID.A(57356), global::A.MT.A(joined));
						}
					}
				}
				else if ((int)position == global::A.ID.A(57360))
				{
					// Third position branch: fixed index, with result from AL.A(path).
					if ((int)global::A.CU.A(global::A.DU.A(subpaths, global::A.ID.A(57364))) == 0)
					{
						IxtadorPath joined = GapCloser.A((IxtadorPolyline)gpm(path, global::A.ID.A(57368)), arc, tolerance, (ConnectionSide)global::A.ID.A(57372));
						if (joined != null)
						{
							IxtadorPath reversed = GapCloser.D(joined);
							result = (IxtadorPath)global::A.AL.A(path);
							global::A.SZE.A(global::A.MT.A(result), global::A.ID.A(57376));
							global::A.JBB.A(result, global::A.QL.A(global::A.MW.A(reversed)));
							global::A.RZE.A(result, global::A.ID.A(57380), global::A.MT.A(reversed));
						}
					}
					else if ((int)global::A.CU.A(global::A.DU.A(subpaths, global::A.ID.A(57384))) == global::A.ID.A(57388))
					{
						IxtadorEllipticalArc otherArc = (IxtadorEllipticalArc)gpm(path, global::A.ID.A(57392));
						IxtadorPath joined = GapCloser.A(arc, otherArc, tolerance, (ConnectionSide)global::A.ID.A(57396));
						if (joined != null)
						{
							result = (IxtadorPath)global::A.AL.A(path);
							global::A.SZE.A(global::A.MT.A(result), global::A.ID.A(57400));
							global::A.JBB.A(result, global::A.QL.A(global::A.MW.A(joined)));
							global::A.RZE.A(result, global::A.ID.A(57404), global::A.MT.A(joined));
						}
					}
				}
				else if ((int)position == global::A.ID.A(57408))
				{
					// Fourth position branch: counted-down index, with result from
					// GapCloser.D(path).
					if ((int)global::A.CU.A(global::A.DU.A(subpaths, global::A.KT.A(subpaths) - global::A.ID.A(57412))) == 0)
					{
						IxtadorPath joined = GapCloser.A((IxtadorPolyline)gpm(path, global::A.KT.A(subpaths) - global::A.ID.A(57416)), arc, tolerance, (ConnectionSide)global::A.ID.A(57420));
						if (joined != null)
						{
							IxtadorPath reversed = GapCloser.D(joined);
							result = GapCloser.D(path);
							global::A.SZE.A(global::A.MT.A(result), global::A.ID.A(57424));
							global::A.JBB.A(result, global::A.QL.A(global::A.MW.A(reversed)));
							global::A.RZE.A(result, global::A.ID.A(57428), global::A.MT.A(reversed));
						}
					}
					else if ((int)global::A.CU.A(global::A.DU.A(subpaths, global::A.KT.A(subpaths) - global::A.ID.A(57432))) == global::A.ID.A(57436))
					{
						IxtadorEllipticalArc otherArc = (IxtadorEllipticalArc)gpm(path, global::A.KT.A(subpaths) - global::A.ID.A(57440));
						IxtadorPath joined = GapCloser.A(arc, otherArc, tolerance, (ConnectionSide)global::A.ID.A(57444));
						if (joined != null)
						{
							result = GapCloser.D(path);
							global::A.SZE.A(global::A.MT.A(result), global::A.ID.A(57448));
							global::A.JBB.A(result, global::A.QL.A(global::A.MW.A(joined)));
							global::A.RZE.A(result, global::A.ID.A(57452), global::A.MT.A(joined));
						}
					}
				}
			}
			// Null when position or tag matched no branch, or when the join returned null.
			return result;
		}

		/// <summary>
		/// Joins two paths. It reads one subpath of a path made from first, attaches that subpath
		/// to second with the helpers above, and returns null if either path fails its guard, if no
		/// branch matches, or if the helper returns null.
		/// </summary>
		private static IxtadorPath JoinPaths(IxtadorPath first, IxtadorPath second, float tolerance, GapCloserElevationInfo elevationInfo, GapCloser.ConnectionSide position)
		{
			IxtadorPath result = null;
			// Both paths must pass the same subpath-list test that the attach methods apply; the
			// first path is tested here and the second just below.
			if (global::A.KT.A(global::A.MT.A(first)) > global::A.ID.A(57456))
			{
				if (global::A.KT.A(global::A.MT.A(second)) > global::A.ID.A(57460))
				{
					IList<Subpath> subpaths;
					IxtadorPath source;
					// The first two position values build source with GapCloser.D(first); the last
					// two build it with AL.A(first).
					if ((int)position == 0)
					{
						source = GapCloser.D(first);
						subpaths = global::A.MT.A(source);
						// Subpaths here belong to source, not to first, so the index and the tag
						// are read from the value GapCloser.D returned.
						if ((int)global::A.CU.A(global::A.DU.A(subpaths, global::A.KT.A(subpaths) - global::A.ID.A(57464))) == 0)
						{
							// The chosen subpath of source is attached to the whole of second; any
							// cast, tag or guard failure inside AttachPolylineToPath shows up here
							// as null.
							IxtadorPath joined = GapCloser.AttachPolylineToPath((IxtadorPolyline)gpm(source, global::A.KT.A(subpaths) - global::A.ID.A(57468)), second, tolerance, elevationInfo, (GapCloser.ConnectionSide)global::A.ID.A(57472));
							if (joined != null)
							{
								// Result is built from source and then edited; first and second
								// are not passed to any of the editing calls.
								result = (IxtadorPath)global::A.AL.A(source);
								// SZE.A is given the same counted-down index that picked the
								// subpath, and this runs before HBB.A adds the joined subpaths.
								global::A.SZE.A(global::A.MT.A(result), global::A.KT.A(subpaths) - global::A.ID.A(57476));
								// HBB.A receives the whole subpath list of the path that the
								// attach helper returned.
								global::A.HBB.A(result, global::A.MT.A(joined));
							}
						}
						else if ((int)global::A.CU.A(global::A.DU.A(subpaths, global::A.KT.A(subpaths) - global::A.ID.A(57480))) == global::A.ID.A(57484))
						{
							// A subpath with the arc tag goes to AttachArcToPath, which takes no
							// elevation data.
							IxtadorPath joined = GapCloser.AttachArcToPath((IxtadorEllipticalArc)gpm(source, global::A.KT.A(subpaths) - global::A.ID.A(57488)), second, tolerance, (ConnectionSide)global::A.ID.A(57492));
							if (joined != null)
							{
								result = (IxtadorPath)global::A.AL.A(source);
								global::A.SZE.A(global::A.MT.A(result), global::A.KT.A(subpaths) - global::A.ID.A(57496));
								global::A.HBB.A(result, global::A.MT.A(joined));
							}
						}
					}
					else if ((int)position == global::A.ID.A(57500))
					{
						source = GapCloser.D(first);
						subpaths = global::A.MT.A(source);
						if ((int)global::A.CU.A(global::A.DU.A(subpaths, global::A.KT.A(subpaths) - global::A.ID.A(57504))) == 0)
						{
							IxtadorPath joined = GapCloser.AttachPolylineToPath((IxtadorPolyline)gpm(source, global::A.KT.A(subpaths) - global::A.ID.A(57508)), second, tolerance, elevationInfo, (GapCloser.ConnectionSide)global::A.ID.A(57512));
							if (joined != null)
							{
								result = (IxtadorPath)global::A.AL.A(source);
								global::A.SZE.A(global::A.MT.A(result), global::A.KT.A(subpaths) - global::A.ID.A(57516));
								global::A.HBB.A(result, global::A.MT.A(joined));
							}
						}
						else if ((int)global::A.CU.A(global::A.DU.A(subpaths, global::A.KT.A(subpaths) - global::A.ID.A(57520))) == global::A.ID.A(57524))
						{
							IxtadorPath joined = GapCloser.AttachArcToPath((IxtadorEllipticalArc)gpm(source, global::A.KT.A(subpaths) - global::A.ID.A(57528)), second, tolerance, (ConnectionSide)global::A.ID.A(57532));
							if (joined != null)
							{
								result = (IxtadorPath)global::A.AL.A(source);
								global::A.SZE.A(global::A.MT.A(result), global::A.KT.A(subpaths) - global::A.ID.A(57536));
								global::A.HBB.A(result, global::A.MT.A(joined));
							}
						}
					}
					// This starts a new if chain rather than continuing the else-if above, so its
					// position test runs even after the first chain has run; if both chains match,
					// the later value of result is kept.
					if ((int)position == global::A.ID.A(57540))
					{
						// In the last two position branches source comes from AL.A(first) instead
						// of GapCloser.D(first).
						source = (IxtadorPath)global::A.AL.A(first);
						subpaths = global::A.MT.A(source);
						if ((int)global::A.CU.A(global::A.DU.A(subpaths, global::A.KT.A(subpaths) - global::A.ID.A(57544))) == 0)
						{
							// Same attach-and-splice steps as the first chain, but working from
							// the source made by AL.A.
							IxtadorPath joined = GapCloser.AttachPolylineToPath((IxtadorPolyline)gpm(source, global::A.KT.A(subpaths) - global::A.ID.A(57548)), second, tolerance, elevationInfo, (GapCloser.ConnectionSide)global::A.ID.A(57552));
							if (joined != null)
							{
								result = (IxtadorPath)global::A.AL.A(source);
								global::A.SZE.A(global::A.MT.A(result), global::A.KT.A(subpaths) - global::A.ID.A(57556));
								global::A.HBB.A(result, global::A.MT.A(joined));
							}
						}
						else if ((int)global::A.CU.A(global::A.DU.A(subpaths, global::A.KT.A(subpaths) - global::A.ID.A(57560))) == global::A.ID.A(57564))
						{
							IxtadorPath joined = GapCloser.AttachArcToPath((IxtadorEllipticalArc)gpm(source, global::A.KT.A(subpaths) - global::A.ID.A(57568)), second, tolerance, (ConnectionSide)global::A.ID.A(57572));
							if (joined != null)
							{
								result = (IxtadorPath)global::A.AL.A(source);
								global::A.SZE.A(global::A.MT.A(result), global::A.KT.A(subpaths) - global::A.ID.A(57576));
								global::A.HBB.A(result, global::A.MT.A(joined));
							}
						}
					}
					else if ((int)position == global::A.ID.A(57580))
					{
						// Last branch: source from AL.A(first), then the same attach and splice
						// steps.
						source = (IxtadorPath)global::A.AL.A(first);
						subpaths = global::A.MT.A(source);
						if ((int)global::A.CU.A(global::A.DU.A(subpaths, global::A.KT.A(subpaths) - global::A.ID.A(57584))) == 0)
						{
							IxtadorPath joined = GapCloser.AttachPolylineToPath((IxtadorPolyline)gpm(source, global::A.KT.A(subpaths) - global::A.ID.A(57588)), second, tolerance, elevationInfo, (GapCloser.ConnectionSide)global::A.ID.A(57592));
							if (joined != null)
							{
								result = (IxtadorPath)global::A.AL.A(source);
								global::A.SZE.A(global::A.MT.A(result), global::A.KT.A(subpaths) - global::A.ID.A(57596));
								global::A.HBB.A(result, global::A.MT.A(joined));
							}
						}
						else if ((int)global::A.CU.A(global::A.DU.A(subpaths, global::A.KT.A(subpaths) - global::A.ID.A(57600))) == global::A.ID.A(57604))
						{
							IxtadorPath joined = GapCloser.AttachArcToPath((IxtadorEllipticalArc)gpm(source, global::A.KT.A(subpaths) - global::A.ID.A(57608)), second, tolerance, (ConnectionSide)global::A.ID.A(57612));
							if (joined != null)
							{
								result = (IxtadorPath)global::A.AL.A(source);
								global::A.SZE.A(global::A.MT.A(result), global::A.KT.A(subpaths) - global::A.ID.A(57616));
								global::A.HBB.A(result, global::A.MT.A(joined));
							}
						}
					}
				}
			}
			// Null unless both paths passed their guards and one branch produced a joined path.
			return result;
		}
	}
}
