/*
 * Two static helpers of ShapeGapCloser join the point list of a polyline to a second shape and
 * return the joined result as an IxtadorPath, or null when a guard or branch test fails. Each one
 * first checks two values taken from its inputs against thresholds from RI.A, then picks an arm by
 * side and, inside it, by closing. The path helper works on the shape that MMD.A returns for path:
 * it either changes the subpath at the chosen end or places a new PolylineSubpath built from the
 * list joined. The Bézier helper builds a new shape through SW.A, adding the polyline subpath and
 * one BezierSubpath for each loop pass. In both, extension holds the list from TMD.A(points),
 * which UMD.A and VMD.A may change before it is spliced in, and any exception goes to QJ.A with a
 * snapshot of every argument and local before it is rethrown.
 */
using System;
using System.Collections.Generic;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Geometry2D;
using Ixtador.Framework.Shapes;

namespace A
{
	internal sealed partial class ShapeGapCloser
	{
		/// <summary>
		/// Attaches the points of polyline to path on the end chosen by side, in the form chosen by
		/// closing. Edits go to result, which comes from MMD.A(path) or ShapeGapCloser.B, never to path by
		/// name. Returns null when either guard below fails or when side and closing match no
		/// branch.
		/// </summary>
		private static IxtadorShape JoinPolylineWithPath(IxtadorPolyline polyline, IxtadorPath path, ShapeGapCloser.ShapesClosestType side, float distance, ClosingOption closing, QC context)
		{
			// Every local is declared here with a default value so the catch block can read all of
			// them; C# would reject a read in catch of a local whose first assignment sits inside
			// the try.
			List<IxtadorPoint> points = default(List<IxtadorPoint>);
			List<IxtadorPoint> extension = default(List<IxtadorPoint>);
			IxtadorPath result = default(IxtadorPath);
			List<IxtadorPoint> joined = default(List<IxtadorPoint>);
			IxtadorPoint firstPoint = default(IxtadorPoint);
			IxtadorPoint lastPoint = default(IxtadorPoint);
			IxtadorPolyline polyline1 = default(IxtadorPolyline);
			PolylineSubpath subpath1 = default(PolylineSubpath);
			IxtadorPolyline polyline2 = default(IxtadorPolyline);
			PolylineSubpath subpath2 = default(PolylineSubpath);
			IxtadorPolyline polyline3 = default(IxtadorPolyline);
			PolylineSubpath subpath3 = default(PolylineSubpath);
			IxtadorPolyline polyline4 = default(IxtadorPolyline);
			PolylineSubpath subpath4 = default(PolylineSubpath);
			IxtadorPolyline polyline5 = default(IxtadorPolyline);
			PolylineSubpath subpath5 = default(PolylineSubpath);
			IxtadorPolyline polyline6 = default(IxtadorPolyline);
			PolylineSubpath subpath6 = default(PolylineSubpath);
			IxtadorPolyline polyline7 = default(IxtadorPolyline);
			PolylineSubpath subpath7 = default(PolylineSubpath);
			IxtadorPolyline polyline8 = default(IxtadorPolyline);
			PolylineSubpath subpath8 = default(PolylineSubpath);
			try
			{
				points = LW.A(polyline);
				result = null;
				// joined is created before side is known, and only the arms that build a new
				// subpath fill it; the other arms leave it as HND.A returned it.
				joined = HND.A();
				// Both guards must pass, or the method returns the null set just above. The end
				// index used for lastPoint, the count from BND.A less an RI.A value, is computed
				// only once this first test has passed.
				if (BND.A(XMD.A(path)) > RI.A(18444))
				{
					if (IX.A(points) > RI.A(18448))
					{
						// firstPoint and lastPoint are read from path, not from result, so they
						// hold the end points of the shape as passed in. The arms for the default
						// side and for the side tested third link through firstPoint, and the
						// other two sides link through lastPoint.
						firstPoint = GND.A(path);
						lastPoint = FND.A(AND.A(XMD.A(path), BND.A(XMD.A(path)) - RI.A(18452)));
						// Four side values are tested: the default and three from RI.A. Any other
						// value, or a closing value that matches none of an arm's three tests,
						// leaves result null.
						if (side == default(ShapeGapCloser.ShapesClosestType))
						{
							if (closing == (ClosingOption)RI.A(18456))
							{
								// This closing value hands the whole job to ShapeGapCloser.B; only this call
								// uses distance.
								result = ShapeGapCloser.B(polyline, path, distance, context, (ShapeGapCloser.GapClosingTypeOfLineArc)RI.A(18460));
							}
							else if (closing == (ClosingOption)RI.A(18464) || (result == null && closing == (ClosingOption)RI.A(18468)))
							{
								// The cast throws InvalidCastException if MMD.A returns something
								// other than an IxtadorPath, and that exception then goes through
								// the catch block.
								result = (IxtadorPath)MMD.A(path);
								extension = TMD.A(points);
								// When the subpath at this index has the default SubpathType, it
								// is changed through the IxtadorPolyline from emm and stored back
								// with ZMD.A. Otherwise a new PolylineSubpath is built from joined
								// and handed to END.A at an index. The cast of emm's return throws
								// if it is not an IxtadorPolyline.
								if (CND.A(AND.A(XMD.A(result), RI.A(18472))) == default(SubpathType))
								{
									polyline1 = (IxtadorPolyline)emm(result, RI.A(18476));
									VMD.A(extension);
									// VMD.A runs on extension before SMD.A receives it, so SMD.A
									// gets the list as VMD.A left it.
									SMD.A(LW.A(polyline1), RI.A(18480), extension);
									ZMD.A(AND.A(XMD.A(result), RI.A(18484)), polyline1);
									// DND.A comes last in this arm, after ZMD.A has stored
									// polyline1 back at its index.
									DND.A(result, WBB.A(KW.A(LW.A(polyline1), RI.A(18488))));
								}
								else
								{
									VMD.A(extension);
									// joined takes extension's contents through RFD.A before
									// firstPoint goes in through QW.A, and YMD.A then builds the
									// subpath from the list in that state.
									RFD.A(joined, extension);
									QW.A(joined, WBB.A(firstPoint));
									subpath1 = YMD.A(joined);
									END.A(XMD.A(result), RI.A(18492), subpath1);
									// KW.A reads from joined itself, the same list the new subpath
									// was built from.
									DND.A(result, WBB.A(KW.A(joined, RI.A(18496))));
								}
							}
							else if (closing == (ClosingOption)RI.A(18500))
							{
								// This arm repeats the previous one, adding a UMD.A call with a
								// fixed RI.A index that runs on extension before VMD.A.
								result = (IxtadorPath)MMD.A(path);
								extension = TMD.A(points);
								if (CND.A(AND.A(XMD.A(result), RI.A(18504))) == default(SubpathType))
								{
									polyline2 = (IxtadorPolyline)emm(result, RI.A(18508));
									UMD.A(extension, RI.A(18512));
									VMD.A(extension);
									SMD.A(LW.A(polyline2), RI.A(18516), extension);
									ZMD.A(AND.A(XMD.A(result), RI.A(18520)), polyline2);
									DND.A(result, WBB.A(KW.A(LW.A(polyline2), RI.A(18524))));
								}
								else
								{
									UMD.A(extension, RI.A(18528));
									VMD.A(extension);
									RFD.A(joined, extension);
									QW.A(joined, WBB.A(firstPoint));
									subpath2 = YMD.A(joined);
									END.A(XMD.A(result), RI.A(18532), subpath2);
									DND.A(result, WBB.A(KW.A(joined, RI.A(18536))));
								}
							}
						}
						else if (side == (ShapeGapCloser.ShapesClosestType)RI.A(18540))
						{
							if (closing == (ClosingOption)RI.A(18544))
							{
								// This is the same hand-off as on the default side, with this
								// side's own RI.A value cast to GapClosingTypeOfLineArc.
								result = ShapeGapCloser.B(polyline, path, distance, context, (ShapeGapCloser.GapClosingTypeOfLineArc)RI.A(18548));
							}
							else if (closing == (ClosingOption)RI.A(18552) || (result == null && closing == (ClosingOption)RI.A(18556)))
							{
								result = (IxtadorPath)MMD.A(path);
								extension = TMD.A(points);
								// The index here is BND.A of result's subpaths less an RI.A value,
								// recomputed at each use, so it follows result rather than path.
								// The arms on this side make no DND.A call, and a new subpath goes
								// to WMD.A instead of END.A.
								if (CND.A(AND.A(XMD.A(result), BND.A(XMD.A(result)) - RI.A(18560))) == default(SubpathType))
								{
									polyline3 = (IxtadorPolyline)emm(result, BND.A(XMD.A(result)) - RI.A(18564));
									// RFD.A works directly on the point list of polyline3, and
									// ZMD.A stores it back at the index computed the same way.
									RFD.A(LW.A(polyline3), extension);
									ZMD.A(AND.A(XMD.A(result), BND.A(XMD.A(result)) - RI.A(18568)), polyline3);
								}
								else
								{
									// Here lastPoint goes into joined before extension, the
									// reverse of the order on the sides that use firstPoint.
									QW.A(joined, WBB.A(lastPoint));
									RFD.A(joined, extension);
									subpath3 = YMD.A(joined);
									WMD.A(XMD.A(result), subpath3);
								}
							}
							else if (closing == (ClosingOption)RI.A(18572))
							{
								result = (IxtadorPath)MMD.A(path);
								extension = TMD.A(points);
								if (CND.A(AND.A(XMD.A(result), BND.A(XMD.A(result)) - RI.A(18576))) == default(SubpathType))
								{
									polyline4 = (IxtadorPolyline)emm(result, BND.A(XMD.A(result)) - RI.A(18580));
									// UMD.A takes a fixed RI.A index on this side. The sides
									// tested third and fourth use IX.A(extension) less a value.
									UMD.A(extension, RI.A(18584));
									RFD.A(LW.A(polyline4), extension);
									ZMD.A(AND.A(XMD.A(result), BND.A(XMD.A(result)) - RI.A(18588)), polyline4);
								}
								else
								{
									QW.A(joined, WBB.A(lastPoint));
									UMD.A(extension, RI.A(18592));
									RFD.A(joined, extension);
									subpath4 = YMD.A(joined);
									WMD.A(XMD.A(result), subpath4);
								}
							}
						}
						else if (side == (ShapeGapCloser.ShapesClosestType)RI.A(18596))
						{
							// This side has the same structure as the default side, with
							// firstPoint, END.A and DND.A, but neither of its two splicing arms
							// calls VMD.A.
							if (closing == (ClosingOption)RI.A(18600))
							{
								result = ShapeGapCloser.B(polyline, path, distance, context, (ShapeGapCloser.GapClosingTypeOfLineArc)RI.A(18604));
							}
							else if (closing == (ClosingOption)RI.A(18608) || (result == null && closing == (ClosingOption)RI.A(18612)))
							{
								result = (IxtadorPath)MMD.A(path);
								extension = TMD.A(points);
								if (CND.A(AND.A(XMD.A(result), RI.A(18616))) == default(SubpathType))
								{
									polyline5 = (IxtadorPolyline)emm(result, RI.A(18620));
									SMD.A(LW.A(polyline5), RI.A(18624), extension);
									ZMD.A(AND.A(XMD.A(result), RI.A(18628)), polyline5);
									DND.A(result, WBB.A(KW.A(LW.A(polyline5), RI.A(18632))));
								}
								else
								{
									RFD.A(joined, extension);
									QW.A(joined, WBB.A(firstPoint));
									subpath5 = YMD.A(joined);
									END.A(XMD.A(result), RI.A(18636), subpath5);
									DND.A(result, WBB.A(KW.A(joined, RI.A(18640))));
								}
							}
							else if (closing == (ClosingOption)RI.A(18644))
							{
								result = (IxtadorPath)MMD.A(path);
								extension = TMD.A(points);
								if (CND.A(AND.A(XMD.A(result), RI.A(18648))) == default(SubpathType))
								{
									polyline6 = (IxtadorPolyline)emm(result, RI.A(18652));
									// The index for UMD.A comes from IX.A(extension), read after
									// TMD.A has filled extension, so it depends on that list and
									// not on a fixed value.
									UMD.A(extension, IX.A(extension) - RI.A(18656));
									SMD.A(LW.A(polyline6), RI.A(18660), extension);
									ZMD.A(AND.A(XMD.A(result), RI.A(18664)), polyline6);
									DND.A(result, WBB.A(KW.A(LW.A(polyline6), RI.A(18668))));
								}
								else
								{
									UMD.A(extension, IX.A(extension) - RI.A(18672));
									RFD.A(joined, extension);
									QW.A(joined, WBB.A(firstPoint));
									subpath6 = YMD.A(joined);
									END.A(XMD.A(result), RI.A(18676), subpath6);
									DND.A(result, WBB.A(KW.A(joined, RI.A(18680))));
								}
							}
						}
						else if (side == (ShapeGapCloser.ShapesClosestType)RI.A(18684))
						{
							// This side has the same structure as the second side, with lastPoint
							// and WMD.A, and it adds a VMD.A call before each splice.
							if (closing == (ClosingOption)RI.A(18688))
							{
								result = ShapeGapCloser.B(polyline, path, distance, context, (ShapeGapCloser.GapClosingTypeOfLineArc)RI.A(18692));
							}
							else if (closing == (ClosingOption)RI.A(18696) || (result == null && closing == (ClosingOption)RI.A(18700)))
							{
								result = (IxtadorPath)MMD.A(path);
								extension = TMD.A(points);
								if (CND.A(AND.A(XMD.A(result), BND.A(XMD.A(result)) - RI.A(18704))) == default(SubpathType))
								{
									polyline7 = (IxtadorPolyline)emm(result, BND.A(XMD.A(result)) - RI.A(18708));
									VMD.A(extension);
									RFD.A(LW.A(polyline7), extension);
									ZMD.A(AND.A(XMD.A(result), BND.A(XMD.A(result)) - RI.A(18712)), polyline7);
								}
								else
								{
									QW.A(joined, WBB.A(lastPoint));
									VMD.A(extension);
									RFD.A(joined, extension);
									subpath7 = YMD.A(joined);
									WMD.A(XMD.A(result), subpath7);
								}
							}
							else if (closing == (ClosingOption)RI.A(18716))
							{
								result = (IxtadorPath)MMD.A(path);
								extension = TMD.A(points);
								if (CND.A(AND.A(XMD.A(result), BND.A(XMD.A(result)) - RI.A(18720))) == default(SubpathType))
								{
									polyline8 = (IxtadorPolyline)emm(result, BND.A(XMD.A(result)) - RI.A(18724));
									// UMD.A runs before VMD.A, so VMD.A acts on the list after
									// UMD.A has changed it.
									UMD.A(extension, IX.A(extension) - RI.A(18728));
									VMD.A(extension);
									RFD.A(LW.A(polyline8), extension);
									ZMD.A(AND.A(XMD.A(result), BND.A(XMD.A(result)) - RI.A(18732)), polyline8);
								}
								else
								{
									QW.A(joined, WBB.A(lastPoint));
									UMD.A(extension, IX.A(extension) - RI.A(18736));
									VMD.A(extension);
									RFD.A(joined, extension);
									subpath8 = YMD.A(joined);
									WMD.A(XMD.A(result), subpath8);
								}
							}
						}
					}
				}
				// result is the shape from MMD.A or from ShapeGapCloser.B, or null when a guard
				// fails or no arm matches.
				return result;
			}
			catch (Exception ex)
			{
				// The array is sized by RI.A and filled at RI.A indices with every argument and
				// local. Locals not reached before the failure still hold their defaults, which
				// shows how far the method got.
				object[] array = new object[RI.A(18740)];
				array[RI.A(18744)] = polyline;
				array[RI.A(18748)] = path;
				array[RI.A(18752)] = side;
				array[RI.A(18756)] = distance;
				array[RI.A(18760)] = closing;
				array[RI.A(18764)] = context;
				array[RI.A(18768)] = points;
				array[RI.A(18772)] = extension;
				array[RI.A(18776)] = result;
				array[RI.A(18780)] = joined;
				array[RI.A(18784)] = firstPoint;
				array[RI.A(18788)] = lastPoint;
				array[RI.A(18792)] = polyline1;
				array[RI.A(18796)] = subpath1;
				array[RI.A(18800)] = polyline2;
				array[RI.A(18804)] = subpath2;
				array[RI.A(18808)] = polyline3;
				array[RI.A(18812)] = subpath3;
				array[RI.A(18816)] = polyline4;
				array[RI.A(18820)] = subpath4;
				array[RI.A(18824)] = polyline5;
				array[RI.A(18828)] = subpath5;
				array[RI.A(18832)] = polyline6;
				array[RI.A(18836)] = subpath6;
				array[RI.A(18840)] = polyline7;
				array[RI.A(18844)] = subpath7;
				array[RI.A(18848)] = polyline8;
				array[RI.A(18852)] = subpath8;
				QJ.A(ex, array);
				// A bare throw rethrows the same exception with its stack trace intact, so callers
				// see the original error after QJ.A has received it.
				throw;
			}
		}

		/// <summary>
		/// Joins the polyline's points to the control points of bezierPath and returns a new shape
		/// from SW.A; bezierPath is read only through OO.A. This method has no distance parameter
		/// and never calls ShapeGapCloser.B.
		/// </summary>
		private static IxtadorShape JoinPolylineWithBezierPath(IxtadorPolyline polyline, IxtadorBezierPath bezierPath, ShapeGapCloser.ShapesClosestType side, ClosingOption closing, QC context)
		{
			IxtadorPath result = default(IxtadorPath);
			IList<IxtadorPoint> bezierPoints = default(IList<IxtadorPoint>);
			List<IxtadorPoint> points = default(List<IxtadorPoint>);
			List<IxtadorPoint> extension = default(List<IxtadorPoint>);
			IxtadorPoint control1 = default(IxtadorPoint);
			IxtadorPoint control2 = default(IxtadorPoint);
			IxtadorPoint endPoint = default(IxtadorPoint);
			List<IxtadorPoint> joined = default(List<IxtadorPoint>);
			PolylineSubpath polylineSubpath1 = default(PolylineSubpath);
			int index1 = default(int);
			BezierSubpath bezierSubpath1 = default(BezierSubpath);
			PolylineSubpath polylineSubpath2 = default(PolylineSubpath);
			int index2 = default(int);
			BezierSubpath bezierSubpath2 = default(BezierSubpath);
			PolylineSubpath polylineSubpath3 = default(PolylineSubpath);
			int index3 = default(int);
			BezierSubpath bezierSubpath3 = default(BezierSubpath);
			PolylineSubpath polylineSubpath4 = default(PolylineSubpath);
			int index4 = default(int);
			BezierSubpath bezierSubpath4 = default(BezierSubpath);
			PolylineSubpath polylineSubpath5 = default(PolylineSubpath);
			int index5 = default(int);
			BezierSubpath bezierSubpath5 = default(BezierSubpath);
			PolylineSubpath polylineSubpath6 = default(PolylineSubpath);
			int index6 = default(int);
			BezierSubpath bezierSubpath6 = default(BezierSubpath);
			PolylineSubpath polylineSubpath7 = default(PolylineSubpath);
			int index7 = default(int);
			BezierSubpath bezierSubpath7 = default(BezierSubpath);
			PolylineSubpath polylineSubpath8 = default(PolylineSubpath);
			int index8 = default(int);
			BezierSubpath bezierSubpath8 = default(BezierSubpath);
			try
			{
				result = null;
				bezierPoints = OO.A(bezierPath);
				points = LW.A(polyline);
				// The point count of bezierPoints from YBB.A and the count of points from IX.A
				// must both pass their thresholds, or the method returns null.
				if (YBB.A(bezierPoints) > RI.A(18856))
				{
					if (IX.A(points) > RI.A(18860))
					{
						joined = HND.A();
						if (side == default(ShapeGapCloser.ShapesClosestType))
						{
							// Two closing values share this branch. This overload has no distance
							// and no path through ShapeGapCloser.B.
							if (closing == (ClosingOption)RI.A(18864) || closing == (ClosingOption)RI.A(18868))
							{
								// The shape is created by SW.A from an IxtadorShapeType given by
								// RI.A, and the cast throws if the created shape is not an
								// IxtadorPath.
								result = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(18872));
								extension = TMD.A(points);
								VMD.A(extension);
								RFD.A(joined, extension);
								// After extension, the Bézier point at a fixed RI.A index goes
								// into joined, so the list for the polyline subpath includes that
								// curve point.
								QW.A(joined, WBB.A(XBB.A(bezierPoints, RI.A(18876))));
								DND.A(result, WBB.A(KW.A(joined, RI.A(18880))));
								polylineSubpath1 = YMD.A(joined);
								// The polyline subpath goes to WMD.A before the loop adds any
								// Bézier subpath, so on this side it comes ahead of the curve
								// pieces in result.
								WMD.A(XMD.A(result), polylineSubpath1);
								index1 = RI.A(18884);
								// The bound YBB.A(bezierPoints) less a value is checked before
								// each pass. Each pass reads the point at index1 and three offsets
								// from it and builds one BezierSubpath with IND.A. If the count
								// never exceeds the starting index plus that value, the body does
								// not run and result holds only the polyline subpath.
								while (index1 < YBB.A(bezierPoints) - RI.A(18904))
								{
									// startPoint is local to the loop and so is missing from the
									// catch snapshot. control1, control2 and endPoint are
									// method-level locals, so the snapshot shows the last segment
									// that was read.
									IxtadorPoint startPoint = XBB.A(bezierPoints, index1);
									control1 = XBB.A(bezierPoints, index1 + RI.A(18888));
									control2 = XBB.A(bezierPoints, index1 + RI.A(18892));
									endPoint = XBB.A(bezierPoints, index1 + RI.A(18896));
									bezierSubpath1 = IND.A(startPoint, control1, control2, endPoint);
									WMD.A(XMD.A(result), bezierSubpath1);
									index1 += RI.A(18900);
								}
							}
							else if (closing == (ClosingOption)RI.A(18908))
							{
								result = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(18912));
								extension = TMD.A(points);
								// This arm matches the previous one, apart from the UMD.A call
								// with a fixed index that runs before VMD.A.
								UMD.A(extension, RI.A(18916));
								VMD.A(extension);
								RFD.A(joined, extension);
								QW.A(joined, WBB.A(XBB.A(bezierPoints, RI.A(18920))));
								DND.A(result, WBB.A(KW.A(joined, RI.A(18924))));
								polylineSubpath2 = YMD.A(joined);
								WMD.A(XMD.A(result), polylineSubpath2);
								index2 = RI.A(18928);
								while (index2 < YBB.A(bezierPoints) - RI.A(18948))
								{
									IxtadorPoint startPoint = XBB.A(bezierPoints, index2);
									control1 = XBB.A(bezierPoints, index2 + RI.A(18932));
									control2 = XBB.A(bezierPoints, index2 + RI.A(18936));
									endPoint = XBB.A(bezierPoints, index2 + RI.A(18940));
									bezierSubpath2 = IND.A(startPoint, control1, control2, endPoint);
									WMD.A(XMD.A(result), bezierSubpath2);
									index2 += RI.A(18944);
								}
							}
						}
						else if (side == (ShapeGapCloser.ShapesClosestType)RI.A(18952))
						{
							if (closing == (ClosingOption)RI.A(18956) || closing == (ClosingOption)RI.A(18960))
							{
								// On this side the curve pieces are added first. After that, DND.A
								// receives a fixed Bézier point, joined starts with the Bézier
								// point at the count less a value, and the polyline subpath is
								// added last.
								result = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(18964));
								index3 = RI.A(18968);
								while (index3 < YBB.A(bezierPoints) - RI.A(18988))
								{
									IxtadorPoint startPoint = XBB.A(bezierPoints, index3);
									control1 = XBB.A(bezierPoints, index3 + RI.A(18972));
									control2 = XBB.A(bezierPoints, index3 + RI.A(18976));
									endPoint = XBB.A(bezierPoints, index3 + RI.A(18980));
									bezierSubpath3 = IND.A(startPoint, control1, control2, endPoint);
									WMD.A(XMD.A(result), bezierSubpath3);
									index3 += RI.A(18984);
								}
								DND.A(result, WBB.A(XBB.A(bezierPoints, RI.A(18992))));
								QW.A(joined, WBB.A(XBB.A(bezierPoints, YBB.A(bezierPoints) - RI.A(18996))));
								extension = TMD.A(points);
								RFD.A(joined, extension);
								polylineSubpath3 = YMD.A(joined);
								WMD.A(XMD.A(result), polylineSubpath3);
							}
							else if (closing == (ClosingOption)RI.A(19000))
							{
								result = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(19004));
								index4 = RI.A(19008);
								// This for loop steps and stops the same way as the while loops in
								// the other arms.
								for (; index4 < YBB.A(bezierPoints) - RI.A(19028); index4 += RI.A(19024))
								{
									IxtadorPoint startPoint = XBB.A(bezierPoints, index4);
									control1 = XBB.A(bezierPoints, index4 + RI.A(19012));
									control2 = XBB.A(bezierPoints, index4 + RI.A(19016));
									endPoint = XBB.A(bezierPoints, index4 + RI.A(19020));
									bezierSubpath4 = IND.A(startPoint, control1, control2, endPoint);
									WMD.A(XMD.A(result), bezierSubpath4);
								}
								DND.A(result, WBB.A(XBB.A(bezierPoints, RI.A(19032))));
								QW.A(joined, WBB.A(XBB.A(bezierPoints, YBB.A(bezierPoints) - RI.A(19036))));
								extension = TMD.A(points);
								UMD.A(extension, RI.A(19040));
								RFD.A(joined, extension);
								polylineSubpath4 = YMD.A(joined);
								WMD.A(XMD.A(result), polylineSubpath4);
							}
						}
						else if (side == (ShapeGapCloser.ShapesClosestType)RI.A(19044))
						{
							if (closing == (ClosingOption)RI.A(19048) || closing == (ClosingOption)RI.A(19052))
							{
								// This side has the same structure as the default side but makes
								// no VMD.A call.
								result = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(19056));
								extension = TMD.A(points);
								RFD.A(joined, extension);
								QW.A(joined, WBB.A(XBB.A(bezierPoints, RI.A(19060))));
								DND.A(result, WBB.A(KW.A(joined, RI.A(19064))));
								polylineSubpath5 = YMD.A(joined);
								WMD.A(XMD.A(result), polylineSubpath5);
								index5 = RI.A(19068);
								while (index5 < YBB.A(bezierPoints) - RI.A(19088))
								{
									IxtadorPoint startPoint = XBB.A(bezierPoints, index5);
									control1 = XBB.A(bezierPoints, index5 + RI.A(19072));
									control2 = XBB.A(bezierPoints, index5 + RI.A(19076));
									endPoint = XBB.A(bezierPoints, index5 + RI.A(19080));
									bezierSubpath5 = IND.A(startPoint, control1, control2, endPoint);
									WMD.A(XMD.A(result), bezierSubpath5);
									index5 += RI.A(19084);
								}
							}
							else if (closing == (ClosingOption)RI.A(19092))
							{
								result = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(19096));
								extension = TMD.A(points);
								// The index for UMD.A comes from extension's own size through
								// IX.A, not from a fixed RI.A value.
								UMD.A(extension, IX.A(extension) - RI.A(19100));
								RFD.A(joined, extension);
								QW.A(joined, WBB.A(XBB.A(bezierPoints, RI.A(19104))));
								DND.A(result, WBB.A(KW.A(joined, RI.A(19108))));
								polylineSubpath6 = YMD.A(joined);
								WMD.A(XMD.A(result), polylineSubpath6);
								index6 = RI.A(19112);
								while (index6 < YBB.A(bezierPoints) - RI.A(19132))
								{
									IxtadorPoint startPoint = XBB.A(bezierPoints, index6);
									control1 = XBB.A(bezierPoints, index6 + RI.A(19116));
									control2 = XBB.A(bezierPoints, index6 + RI.A(19120));
									endPoint = XBB.A(bezierPoints, index6 + RI.A(19124));
									bezierSubpath6 = IND.A(startPoint, control1, control2, endPoint);
									WMD.A(XMD.A(result), bezierSubpath6);
									index6 += RI.A(19128);
								}
							}
						}
						else if (side == (ShapeGapCloser.ShapesClosestType)RI.A(19136))
						{
							if (closing == (ClosingOption)RI.A(19140) || closing == (ClosingOption)RI.A(19144))
							{
								// This side has the same structure as the second side and adds
								// VMD.A before extension is copied into joined.
								result = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(19148));
								index7 = RI.A(19152);
								while (index7 < YBB.A(bezierPoints) - RI.A(19172))
								{
									IxtadorPoint startPoint = XBB.A(bezierPoints, index7);
									control1 = XBB.A(bezierPoints, index7 + RI.A(19156));
									control2 = XBB.A(bezierPoints, index7 + RI.A(19160));
									endPoint = XBB.A(bezierPoints, index7 + RI.A(19164));
									bezierSubpath7 = IND.A(startPoint, control1, control2, endPoint);
									WMD.A(XMD.A(result), bezierSubpath7);
									index7 += RI.A(19168);
								}
								DND.A(result, WBB.A(XBB.A(bezierPoints, RI.A(19176))));
								QW.A(joined, WBB.A(XBB.A(bezierPoints, YBB.A(bezierPoints) - RI.A(19180))));
								extension = TMD.A(points);
								VMD.A(extension);
								RFD.A(joined, extension);
								polylineSubpath7 = YMD.A(joined);
								WMD.A(XMD.A(result), polylineSubpath7);
							}
							else if (closing == (ClosingOption)RI.A(19184))
							{
								result = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(19188));
								index8 = RI.A(19192);
								while (index8 < YBB.A(bezierPoints) - RI.A(19212))
								{
									IxtadorPoint startPoint = XBB.A(bezierPoints, index8);
									control1 = XBB.A(bezierPoints, index8 + RI.A(19196));
									control2 = XBB.A(bezierPoints, index8 + RI.A(19200));
									endPoint = XBB.A(bezierPoints, index8 + RI.A(19204));
									bezierSubpath8 = IND.A(startPoint, control1, control2, endPoint);
									WMD.A(XMD.A(result), bezierSubpath8);
									index8 += RI.A(19208);
								}
								DND.A(result, WBB.A(XBB.A(bezierPoints, RI.A(19216))));
								QW.A(joined, WBB.A(XBB.A(bezierPoints, YBB.A(bezierPoints) - RI.A(19220))));
								extension = TMD.A(points);
								// UMD.A runs before VMD.A, so VMD.A works on the list after UMD.A
								// has changed it.
								UMD.A(extension, IX.A(extension) - RI.A(19224));
								VMD.A(extension);
								RFD.A(joined, extension);
								polylineSubpath8 = YMD.A(joined);
								WMD.A(XMD.A(result), polylineSubpath8);
							}
						}
					}
				}
				// result is null unless both guards passed and side and closing matched an arm.
				// Otherwise it is the shape built here from SW.A.
				return result;
			}
			catch (Exception ex)
			{
				// The snapshot also records index1 through index8. A nonzero value among them
				// shows which arm's loop ran and how far it got before the failure.
				object[] array = new object[RI.A(19228)];
				array[RI.A(19232)] = polyline;
				array[RI.A(19236)] = bezierPath;
				array[RI.A(19240)] = side;
				array[RI.A(19244)] = closing;
				array[RI.A(19248)] = context;
				array[RI.A(19252)] = result;
				array[RI.A(19256)] = bezierPoints;
				array[RI.A(19260)] = points;
				array[RI.A(19264)] = extension;
				array[RI.A(19268)] = control1;
				array[RI.A(19272)] = control2;
				array[RI.A(19276)] = endPoint;
				array[RI.A(19280)] = joined;
				array[RI.A(19284)] = polylineSubpath1;
				array[RI.A(19288)] = index1;
				array[RI.A(19292)] = bezierSubpath1;
				array[RI.A(19296)] = polylineSubpath2;
				array[RI.A(19300)] = index2;
				array[RI.A(19304)] = bezierSubpath2;
				array[RI.A(19308)] = polylineSubpath3;
				array[RI.A(19312)] = index3;
				array[RI.A(19316)] = bezierSubpath3;
				array[RI.A(19320)] = polylineSubpath4;
				array[RI.A(19324)] = index4;
				array[RI.A(19328)] = bezierSubpath4;
				array[RI.A(19332)] = polylineSubpath5;
				array[RI.A(19336)] = index5;
				array[RI.A(19340)] = bezierSubpath5;
				array[RI.A(19344)] = polylineSubpath6;
				array[RI.A(19348)] = index6;
				array[RI.A(19352)] = bezierSubpath6;
				array[RI.A(19356)] = polylineSubpath7;
				array[RI.A(19360)] = index7;
				array[RI.A(19364)] = bezierSubpath7;
				array[RI.A(19368)] = polylineSubpath8;
				array[RI.A(19372)] = index8;
				array[RI.A(19376)] = bezierSubpath8;
				QJ.A(ex, array);
				throw;
			}
		}
	}
}
