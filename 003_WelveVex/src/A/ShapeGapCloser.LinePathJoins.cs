/*
 * Joins an IxtadorLine onto an IxtadorPath or an IxtadorBezierPath for ShapeGapCloser, and returns
 * the result as a path. In both methods, side picks the end of the path that takes the line and
 * the order of the line's KZ and MZ points. closingOption then picks whether both line points or
 * only one are used. JoinLineWithPath edits or adds a subpath on the result of MMD.A(path), and it
 * can hand off to FindPathShapeOfLinePathExtendTrimOption. JoinLineWithBezierPath builds a new
 * path from line points and groups of bezierPath points. Both pass their arguments and locals to
 * QJ.A on any exception and then rethrow it.
 */
using System;
using System.Collections.Generic;
using WelveVex.Extension;
using WelveVex.ScanDevice;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;

namespace A
{
	internal sealed partial class ShapeGapCloser
	{
		/// <summary>
		/// Joins line to path on the given side and returns a new IxtadorPath, or null when path has
		/// too few subpaths or when no branch matches side and closingOption. distance and options
		/// are used only by the B offset join.
		/// </summary>
		private static IxtadorShape JoinLineWithPath(IxtadorLine line, IxtadorPath path, ShapesClosestType side, float distance, ClosingOption closingOption, QC options)
		{
			// All locals are declared before the try, including one polyline/subpath pair per
			// branch, so the catch block can still read them. A branch that does not run leaves
			// its pair null.
			IxtadorPath ixtadorPath = null;
			List<IxtadorPoint> list = null;
			IxtadorPoint endPoint = default(IxtadorPoint);
			IxtadorPoint lastPoint = default(IxtadorPoint);
			IxtadorPolyline ixtadorPolyline = null;
			PolylineSubpath polylineSubpath = null;
			IxtadorPolyline ixtadorPolyline2 = null;
			PolylineSubpath polylineSubpath2 = null;
			IxtadorPolyline ixtadorPolyline3 = null;
			PolylineSubpath polylineSubpath3 = null;
			IxtadorPolyline ixtadorPolyline4 = null;
			PolylineSubpath polylineSubpath4 = null;
			IxtadorPolyline ixtadorPolyline5 = null;
			PolylineSubpath polylineSubpath5 = null;
			IxtadorPolyline ixtadorPolyline6 = null;
			PolylineSubpath polylineSubpath6 = null;
			IxtadorPolyline ixtadorPolyline7 = null;
			PolylineSubpath polylineSubpath7 = null;
			IxtadorPolyline ixtadorPolyline8 = null;
			PolylineSubpath polylineSubpath8 = null;
			try
			{
				// list is shared by the else branches below. They fill it only when the targeted
				// subpath fails the default(SubpathType) test.
				list = HND.A();
				if (BND.A(XMD.A(path)) > RI.A(20124))
				{
					endPoint = GND.A(path);
					// lastPoint is derived by FND.A from the subpath at the count minus a fixed
					// offset, that is, counted back from the end. endPoint feeds the front-end
					// branches and lastPoint feeds the back-end ones.
					lastPoint = FND.A(AND.A(XMD.A(path), BND.A(XMD.A(path)) - RI.A(20128)));
					// The default side and the side tested third mirror each other. Both edit a
					// subpath chosen by a fixed index from the start and both re-set ixtadorPath
					// through DND. This side lays the KZ point before the MZ point, and the other
					// side reverses them.
					if (side == default(ShapesClosestType))
					{
						// Only this option calls FindPathShapeOfLinePathExtendTrimOption. Its
						// result may be null, which the next condition checks.
						if (closingOption == (ClosingOption)RI.A(20132))
						{
							ixtadorPath = FindPathShapeOfLinePathExtendTrimOption(line, path, distance, options, (GapClosingTypeOfLineArc)RI.A(20136));
						}
						// ixtadorPath == null is true here when the extend/trim call above did not
						// run or returned null. So a failed extend/trim can still reach the
						// rebuilding code if closingOption matches the second value.
						if (closingOption == (ClosingOption)RI.A(20140) || (ixtadorPath == null && closingOption == (ClosingOption)RI.A(20144)))
						{
							// Rebuilding starts from MMD.A(path) rather than from path, and it
							// replaces any extend/trim result assigned just above.
							ixtadorPath = (IxtadorPath)MMD.A(path);
							// If the front subpath is of default(SubpathType), the line is merged
							// into its existing polyline. Otherwise a new polyline subpath is
							// inserted by END at a fixed index.
							if (CND.A(AND.A(XMD.A(ixtadorPath), RI.A(20148))) == default(SubpathType))
							{
								ixtadorPolyline = (IxtadorPolyline)emm(ixtadorPath, RI.A(20152));
								NND.A(LW.A(ixtadorPolyline), RI.A(20156), WBB.A(KZ.A(line)));
								// The MZ point is inserted only when IDD does not match it with
								// the polyline point now at the checked index. The else branch
								// uses the same IDD guard before adding endPoint.
								if (!IDD.A(MZ.A(line), KW.A(LW.A(ixtadorPolyline), RI.A(20160))))
								{
									NND.A(LW.A(ixtadorPolyline), RI.A(20164), WBB.A(MZ.A(line)));
								}
								// The edited polyline must be written back into the subpath slot.
								// emm's result alone is not part of ixtadorPath.
								ZMD.A(AND.A(XMD.A(ixtadorPath), RI.A(20168)), ixtadorPolyline);
								// DND receives a point of the edited polyline at a fixed index.
								// That point is read after both inserts, so the index refers to
								// the updated point order.
								DND.A(ixtadorPath, WBB.A(KW.A(LW.A(ixtadorPolyline), RI.A(20172))));
							}
							else
							{
								// Example of the order built here: KZ point, MZ point, then
								// endPoint unless IDD matches it with the MZ point. The result is
								// a two- or three-point polyline.
								QW.A(list, WBB.A(KZ.A(line)));
								QW.A(list, WBB.A(MZ.A(line)));
								if (!IDD.A(MZ.A(line), endPoint))
								{
									QW.A(list, WBB.A(endPoint));
								}
								polylineSubpath = YMD.A(list);
								END.A(XMD.A(ixtadorPath), RI.A(20176), polylineSubpath);
								DND.A(ixtadorPath, WBB.A(KW.A(list, RI.A(20180))));
							}
						}
						// This is a separate if, not an else-if. When it matches, it starts again
						// from MMD.A(path) and replaces whatever the earlier branches assigned. It
						// adds only the KZ point, with no IDD check.
						if (closingOption == (ClosingOption)RI.A(20184))
						{
							ixtadorPath = (IxtadorPath)MMD.A(path);
							if (CND.A(AND.A(XMD.A(ixtadorPath), RI.A(20188))) == default(SubpathType))
							{
								ixtadorPolyline2 = (IxtadorPolyline)emm(ixtadorPath, RI.A(20192));
								NND.A(LW.A(ixtadorPolyline2), RI.A(20196), WBB.A(KZ.A(line)));
								ZMD.A(AND.A(XMD.A(ixtadorPath), RI.A(20200)), ixtadorPolyline2);
								DND.A(ixtadorPath, WBB.A(KW.A(LW.A(ixtadorPolyline2), RI.A(20204))));
							}
							else
							{
								// The new subpath here is just the KZ point followed by endPoint.
								QW.A(list, WBB.A(KZ.A(line)));
								QW.A(list, WBB.A(endPoint));
								polylineSubpath2 = YMD.A(list);
								END.A(XMD.A(ixtadorPath), RI.A(20208), polylineSubpath2);
								DND.A(ixtadorPath, WBB.A(KW.A(list, RI.A(20212))));
							}
						}
					}
					else if (side == (ShapesClosestType)RI.A(20216))
					{
						if (closingOption == (ClosingOption)RI.A(20220))
						{
							ixtadorPath = FindPathShapeOfLinePathExtendTrimOption(line, path, distance, options, (GapClosingTypeOfLineArc)RI.A(20224));
						}
						if (closingOption == (ClosingOption)RI.A(20228) || (ixtadorPath == null && closingOption == (ClosingOption)RI.A(20232)))
						{
							ixtadorPath = (IxtadorPath)MMD.A(path);
							// The subpath count is read again from ixtadorPath, not path, so the
							// index follows whatever MMD.A returned.
							if (CND.A(AND.A(XMD.A(ixtadorPath), BND.A(XMD.A(ixtadorPath)) - RI.A(20236))) == default(SubpathType))
							{
								ixtadorPolyline3 = (IxtadorPolyline)emm(ixtadorPath, BND.A(XMD.A(ixtadorPath)) - RI.A(20240));
								// The point compared here is indexed from IX.A of the polyline
								// minus a fixed offset. The MZ point is appended only when IDD
								// does not match the two.
								if (!IDD.A(MZ.A(line), KW.A(LW.A(ixtadorPolyline3), IX.A(LW.A(ixtadorPolyline3)) - RI.A(20244))))
								{
									QW.A(LW.A(ixtadorPolyline3), WBB.A(MZ.A(line)));
								}
								// The KZ point is appended last in every case, so in this branch
								// the polyline ends at the KZ point.
								QW.A(LW.A(ixtadorPolyline3), WBB.A(KZ.A(line)));
								ZMD.A(AND.A(XMD.A(ixtadorPath), BND.A(XMD.A(ixtadorPath)) - RI.A(20248)), ixtadorPolyline3);
							}
							else
							{
								// Example: lastPoint, then the MZ point unless IDD matches it with
								// lastPoint, then the KZ point. WMD adds the result as a further
								// subpath with no index argument, unlike END on the front sides.
								QW.A(list, WBB.A(lastPoint));
								if (!IDD.A(MZ.A(line), lastPoint))
								{
									QW.A(list, WBB.A(MZ.A(line)));
								}
								QW.A(list, WBB.A(KZ.A(line)));
								polylineSubpath3 = YMD.A(list);
								WMD.A(XMD.A(ixtadorPath), polylineSubpath3);
							}
						}
						// As on the default side, this separate if rebuilds from MMD.A(path),
						// overrides earlier results and joins only one line point, here KZ.
						if (closingOption == (ClosingOption)RI.A(20252))
						{
							ixtadorPath = (IxtadorPath)MMD.A(path);
							if (CND.A(AND.A(XMD.A(ixtadorPath), BND.A(XMD.A(ixtadorPath)) - RI.A(20256))) == default(SubpathType))
							{
								ixtadorPolyline4 = (IxtadorPolyline)emm(ixtadorPath, BND.A(XMD.A(ixtadorPath)) - RI.A(20260));
								QW.A(LW.A(ixtadorPolyline4), WBB.A(KZ.A(line)));
								ZMD.A(AND.A(XMD.A(ixtadorPath), BND.A(XMD.A(ixtadorPath)) - RI.A(20264)), ixtadorPolyline4);
							}
							else
							{
								QW.A(list, WBB.A(lastPoint));
								QW.A(list, WBB.A(KZ.A(line)));
								polylineSubpath4 = YMD.A(list);
								WMD.A(XMD.A(ixtadorPath), polylineSubpath4);
							}
						}
					}
					else if (side == (ShapesClosestType)RI.A(20268))
					{
						if (closingOption == (ClosingOption)RI.A(20272))
						{
							ixtadorPath = FindPathShapeOfLinePathExtendTrimOption(line, path, distance, options, (GapClosingTypeOfLineArc)RI.A(20276));
						}
						if (closingOption == (ClosingOption)RI.A(20280) || (ixtadorPath == null && closingOption == (ClosingOption)RI.A(20284)))
						{
							ixtadorPath = (IxtadorPath)MMD.A(path);
							if (CND.A(AND.A(XMD.A(ixtadorPath), RI.A(20288))) == default(SubpathType))
							{
								ixtadorPolyline5 = (IxtadorPolyline)emm(ixtadorPath, RI.A(20292));
								NND.A(LW.A(ixtadorPolyline5), RI.A(20296), WBB.A(MZ.A(line)));
								if (!IDD.A(KZ.A(line), KW.A(LW.A(ixtadorPolyline5), RI.A(20300))))
								{
									NND.A(LW.A(ixtadorPolyline5), RI.A(20304), WBB.A(KZ.A(line)));
								}
								ZMD.A(AND.A(XMD.A(ixtadorPath), RI.A(20308)), ixtadorPolyline5);
								DND.A(ixtadorPath, WBB.A(KW.A(LW.A(ixtadorPolyline5), RI.A(20312))));
							}
							else
							{
								// Example: MZ point, KZ point, then endPoint unless IDD matches it
								// with the KZ point.
								QW.A(list, WBB.A(MZ.A(line)));
								QW.A(list, WBB.A(KZ.A(line)));
								if (!IDD.A(KZ.A(line), endPoint))
								{
									QW.A(list, WBB.A(endPoint));
								}
								polylineSubpath5 = YMD.A(list);
								END.A(XMD.A(ixtadorPath), RI.A(20316), polylineSubpath5);
								DND.A(ixtadorPath, WBB.A(KW.A(list, RI.A(20320))));
							}
						}
						if (closingOption == (ClosingOption)RI.A(20324))
						{
							ixtadorPath = (IxtadorPath)MMD.A(path);
							if (CND.A(AND.A(XMD.A(ixtadorPath), RI.A(20328))) == default(SubpathType))
							{
								ixtadorPolyline6 = (IxtadorPolyline)emm(ixtadorPath, RI.A(20332));
								NND.A(LW.A(ixtadorPolyline6), RI.A(20336), WBB.A(MZ.A(line)));
								ZMD.A(AND.A(XMD.A(ixtadorPath), RI.A(20340)), ixtadorPolyline6);
								DND.A(ixtadorPath, WBB.A(KW.A(LW.A(ixtadorPolyline6), RI.A(20344))));
							}
							else
							{
								QW.A(list, WBB.A(MZ.A(line)));
								QW.A(list, WBB.A(endPoint));
								polylineSubpath6 = YMD.A(list);
								END.A(XMD.A(ixtadorPath), RI.A(20348), polylineSubpath6);
								DND.A(ixtadorPath, WBB.A(KW.A(list, RI.A(20352))));
							}
						}
					}
					else if (side == (ShapesClosestType)RI.A(20356))
					{
						if (closingOption == (ClosingOption)RI.A(20360))
						{
							ixtadorPath = FindPathShapeOfLinePathExtendTrimOption(line, path, distance, options, (GapClosingTypeOfLineArc)RI.A(20364));
						}
						if (closingOption == (ClosingOption)RI.A(20368) || (ixtadorPath == null && closingOption == (ClosingOption)RI.A(20372)))
						{
							ixtadorPath = (IxtadorPath)MMD.A(path);
							if (CND.A(AND.A(XMD.A(ixtadorPath), BND.A(XMD.A(ixtadorPath)) - RI.A(20376))) == default(SubpathType))
							{
								ixtadorPolyline7 = (IxtadorPolyline)emm(ixtadorPath, BND.A(XMD.A(ixtadorPath)) - RI.A(20380));
								if (!IDD.A(KZ.A(line), KW.A(LW.A(ixtadorPolyline7), IX.A(LW.A(ixtadorPolyline7)) - RI.A(20384))))
								{
									QW.A(LW.A(ixtadorPolyline7), WBB.A(KZ.A(line)));
								}
								QW.A(LW.A(ixtadorPolyline7), WBB.A(MZ.A(line)));
								ZMD.A(AND.A(XMD.A(ixtadorPath), BND.A(XMD.A(ixtadorPath)) - RI.A(20388)), ixtadorPolyline7);
							}
							else
							{
								// Example: lastPoint, then the KZ point unless IDD matches it with
								// lastPoint, then the MZ point.
								QW.A(list, WBB.A(lastPoint));
								if (!IDD.A(KZ.A(line), lastPoint))
								{
									QW.A(list, WBB.A(KZ.A(line)));
								}
								QW.A(list, WBB.A(MZ.A(line)));
								polylineSubpath7 = YMD.A(list);
								WMD.A(XMD.A(ixtadorPath), polylineSubpath7);
							}
						}
						if (closingOption == (ClosingOption)RI.A(20392))
						{
							ixtadorPath = (IxtadorPath)MMD.A(path);
							if (CND.A(AND.A(XMD.A(ixtadorPath), BND.A(XMD.A(ixtadorPath)) - RI.A(20396))) == default(SubpathType))
							{
								ixtadorPolyline8 = (IxtadorPolyline)emm(ixtadorPath, BND.A(XMD.A(ixtadorPath)) - RI.A(20400));
								QW.A(LW.A(ixtadorPolyline8), WBB.A(MZ.A(line)));
								ZMD.A(AND.A(XMD.A(ixtadorPath), BND.A(XMD.A(ixtadorPath)) - RI.A(20404)), ixtadorPolyline8);
							}
							else
							{
								QW.A(list, WBB.A(lastPoint));
								QW.A(list, WBB.A(MZ.A(line)));
								polylineSubpath8 = YMD.A(list);
								WMD.A(XMD.A(ixtadorPath), polylineSubpath8);
							}
						}
					}
				}
				// ixtadorPath can be null here even when a side matched, if only the extend/trim
				// branch ran and it returned null.
				return ixtadorPath;
			}
			catch (Exception ex)
			{
				// The array holds every argument and every local, so QJ.A receives the state at
				// the moment of failure. The bare throw; then rethrows the original exception and
				// keeps its stack trace.
				object[] obj = new object[RI.A(20408)];
				obj[RI.A(20412)] = line;
				obj[RI.A(20416)] = path;
				obj[RI.A(20420)] = side;
				obj[RI.A(20424)] = distance;
				obj[RI.A(20428)] = closingOption;
				obj[RI.A(20432)] = options;
				obj[RI.A(20436)] = ixtadorPath;
				obj[RI.A(20440)] = list;
				obj[RI.A(20444)] = endPoint;
				obj[RI.A(20448)] = lastPoint;
				obj[RI.A(20452)] = ixtadorPolyline;
				obj[RI.A(20456)] = polylineSubpath;
				obj[RI.A(20460)] = ixtadorPolyline2;
				obj[RI.A(20464)] = polylineSubpath2;
				obj[RI.A(20468)] = ixtadorPolyline3;
				obj[RI.A(20472)] = polylineSubpath3;
				obj[RI.A(20476)] = ixtadorPolyline4;
				obj[RI.A(20480)] = polylineSubpath4;
				obj[RI.A(20484)] = ixtadorPolyline5;
				obj[RI.A(20488)] = polylineSubpath5;
				obj[RI.A(20492)] = ixtadorPolyline6;
				obj[RI.A(20496)] = polylineSubpath6;
				obj[RI.A(20500)] = ixtadorPolyline7;
				obj[RI.A(20504)] = polylineSubpath7;
				obj[RI.A(20508)] = ixtadorPolyline8;
				obj[RI.A(20512)] = polylineSubpath8;
				QJ.A(ex, obj);
				throw;
			}
		}

		/// <summary>
		/// Joins line to bezierPath on the given side by building a new IxtadorPath from SW.A. The
		/// path combines one polyline subpath, made from line points and one bezierPath point, with
		/// Bezier subpaths rebuilt from groups of bezierPath points. Returns null when the
		/// bezierPath point count is not above the threshold or when no branch matches side and
		/// closingOption. It has no extend/trim step and no distance parameter, and options is used
		/// only in the failure report.
		/// </summary>
		private static IxtadorShape JoinLineWithBezierPath(IxtadorLine line, IxtadorBezierPath bezierPath, ShapesClosestType side, ClosingOption closingOption, QC options)
		{
			// controlPoint1, controlPoint2, endPoint and the loop counters live outside the try so
			// the catch can report them. startPoint is declared inside each loop and is not
			// reported.
			IxtadorPath ixtadorPath = null;
			IList<IxtadorPoint> list = null;
			IxtadorPoint controlPoint1 = default(IxtadorPoint);
			IxtadorPoint controlPoint2 = default(IxtadorPoint);
			IxtadorPoint endPoint = default(IxtadorPoint);
			List<IxtadorPoint> list2 = null;
			PolylineSubpath polylineSubpath = null;
			int i = 0;
			BezierSubpath bezierSubpath = null;
			PolylineSubpath polylineSubpath2 = null;
			int j = 0;
			BezierSubpath bezierSubpath2 = null;
			PolylineSubpath polylineSubpath3 = null;
			int k = 0;
			BezierSubpath bezierSubpath3 = null;
			PolylineSubpath polylineSubpath4 = null;
			int l = 0;
			BezierSubpath bezierSubpath4 = null;
			PolylineSubpath polylineSubpath5 = null;
			int m = 0;
			BezierSubpath bezierSubpath5 = null;
			PolylineSubpath polylineSubpath6 = null;
			int n = 0;
			BezierSubpath bezierSubpath6 = null;
			PolylineSubpath polylineSubpath7 = null;
			int num = 0;
			BezierSubpath bezierSubpath7 = null;
			PolylineSubpath polylineSubpath8 = null;
			int num2 = 0;
			BezierSubpath bezierSubpath8 = null;
			try
			{
				// list holds the points read from bezierPath by OO.A, and the loops consume it in
				// fixed-size groups.
				list = OO.A(bezierPath);
				if (YBB.A(list) > RI.A(20516))
				{
					// list2 gathers the points of the single polyline subpath built in whichever
					// branch runs.
					list2 = HND.A();
					if (side == default(ShapesClosestType))
					{
						// Two closingOption values share the two-line-point form here. The else-if
						// offers the single-point form, and any other value leaves ixtadorPath
						// null.
						if (closingOption == (ClosingOption)RI.A(20520) || closingOption == (ClosingOption)RI.A(20524))
						{
							// On the front sides, the polyline subpath goes through WMD before the
							// Bezier loop, and DND is given a point of list2.
							ixtadorPath = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(20528));
							QW.A(list2, WBB.A(KZ.A(line)));
							QW.A(list2, WBB.A(MZ.A(line)));
							QW.A(list2, WBB.A(XBB.A(list, RI.A(20532))));
							DND.A(ixtadorPath, WBB.A(KW.A(list2, RI.A(20536))));
							polylineSubpath = YMD.A(list2);
							WMD.A(XMD.A(ixtadorPath), polylineSubpath);
							// Each pass reads a start point, two control points and an end point
							// at fixed offsets from i, and creates a BezierSubpath with IND.A. i
							// advances by a fixed step until it reaches the point count minus a
							// fixed offset.
							i = RI.A(20540);
							while (i < YBB.A(list) - RI.A(20560))
							{
								IxtadorPoint startPoint = XBB.A(list, i);
								controlPoint1 = XBB.A(list, i + RI.A(20544));
								controlPoint2 = XBB.A(list, i + RI.A(20548));
								endPoint = XBB.A(list, i + RI.A(20552));
								bezierSubpath = IND.A(startPoint, controlPoint1, controlPoint2, endPoint);
								WMD.A(XMD.A(ixtadorPath), bezierSubpath);
								i += RI.A(20556);
							}
						}
						else if (closingOption == (ClosingOption)RI.A(20564))
						{
							ixtadorPath = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(20568));
							QW.A(list2, WBB.A(KZ.A(line)));
							QW.A(list2, WBB.A(XBB.A(list, RI.A(20572))));
							DND.A(ixtadorPath, WBB.A(KW.A(list2, RI.A(20576))));
							polylineSubpath2 = YMD.A(list2);
							WMD.A(XMD.A(ixtadorPath), polylineSubpath2);
							// This for loop does the same group-by-group Bezier rebuild as the
							// while loop in the other branch, with the same start, step and bound
							// structure.
							for (j = RI.A(20580); j < YBB.A(list) - RI.A(20600); j += RI.A(20596))
							{
								IxtadorPoint startPoint = XBB.A(list, j);
								controlPoint1 = XBB.A(list, j + RI.A(20584));
								controlPoint2 = XBB.A(list, j + RI.A(20588));
								endPoint = XBB.A(list, j + RI.A(20592));
								bezierSubpath2 = IND.A(startPoint, controlPoint1, controlPoint2, endPoint);
								WMD.A(XMD.A(ixtadorPath), bezierSubpath2);
							}
						}
					}
					else if (side == (ShapesClosestType)RI.A(20604))
					{
						if (closingOption == (ClosingOption)RI.A(20608) || closingOption == (ClosingOption)RI.A(20612))
						{
							ixtadorPath = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(20616));
							k = RI.A(20620);
							while (k < YBB.A(list) - RI.A(20640))
							{
								IxtadorPoint startPoint = XBB.A(list, k);
								controlPoint1 = XBB.A(list, k + RI.A(20624));
								controlPoint2 = XBB.A(list, k + RI.A(20628));
								endPoint = XBB.A(list, k + RI.A(20632));
								bezierSubpath3 = IND.A(startPoint, controlPoint1, controlPoint2, endPoint);
								WMD.A(XMD.A(ixtadorPath), bezierSubpath3);
								k += RI.A(20636);
							}
							// DND takes a point of list rather than of list2 here, because the
							// Bezier subpaths were added before any polyline.
							DND.A(ixtadorPath, WBB.A(XBB.A(list, RI.A(20644))));
							// Example of the polyline built here: the list point at the count
							// minus a fixed offset, then the MZ point, then the KZ point. The
							// single-point option below keeps only KZ after that list point.
							QW.A(list2, WBB.A(XBB.A(list, YBB.A(list) - RI.A(20648))));
							QW.A(list2, WBB.A(MZ.A(line)));
							QW.A(list2, WBB.A(KZ.A(line)));
							polylineSubpath3 = YMD.A(list2);
							WMD.A(XMD.A(ixtadorPath), polylineSubpath3);
						}
						else if (closingOption == (ClosingOption)RI.A(20652))
						{
							ixtadorPath = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(20656));
							l = RI.A(20660);
							while (l < YBB.A(list) - RI.A(20680))
							{
								IxtadorPoint startPoint = XBB.A(list, l);
								controlPoint1 = XBB.A(list, l + RI.A(20664));
								controlPoint2 = XBB.A(list, l + RI.A(20668));
								endPoint = XBB.A(list, l + RI.A(20672));
								bezierSubpath4 = IND.A(startPoint, controlPoint1, controlPoint2, endPoint);
								WMD.A(XMD.A(ixtadorPath), bezierSubpath4);
								l += RI.A(20676);
							}
							DND.A(ixtadorPath, WBB.A(XBB.A(list, RI.A(20684))));
							QW.A(list2, WBB.A(XBB.A(list, YBB.A(list) - RI.A(20688))));
							QW.A(list2, WBB.A(KZ.A(line)));
							polylineSubpath4 = YMD.A(list2);
							WMD.A(XMD.A(ixtadorPath), polylineSubpath4);
						}
					}
					else if (side == (ShapesClosestType)RI.A(20692))
					{
						if (closingOption == (ClosingOption)RI.A(20696) || closingOption == (ClosingOption)RI.A(20700))
						{
							ixtadorPath = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(20704));
							QW.A(list2, WBB.A(MZ.A(line)));
							QW.A(list2, WBB.A(KZ.A(line)));
							QW.A(list2, WBB.A(XBB.A(list, RI.A(20708))));
							DND.A(ixtadorPath, WBB.A(KW.A(list2, RI.A(20712))));
							polylineSubpath5 = YMD.A(list2);
							WMD.A(XMD.A(ixtadorPath), polylineSubpath5);
							m = RI.A(20716);
							while (m < YBB.A(list) - RI.A(20736))
							{
								IxtadorPoint startPoint = XBB.A(list, m);
								controlPoint1 = XBB.A(list, m + RI.A(20720));
								controlPoint2 = XBB.A(list, m + RI.A(20724));
								endPoint = XBB.A(list, m + RI.A(20728));
								bezierSubpath5 = IND.A(startPoint, controlPoint1, controlPoint2, endPoint);
								WMD.A(XMD.A(ixtadorPath), bezierSubpath5);
								m += RI.A(20732);
							}
						}
						else if (closingOption == (ClosingOption)RI.A(20740))
						{
							ixtadorPath = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(20744));
							QW.A(list2, WBB.A(MZ.A(line)));
							QW.A(list2, WBB.A(XBB.A(list, RI.A(20748))));
							DND.A(ixtadorPath, WBB.A(KW.A(list2, RI.A(20752))));
							polylineSubpath6 = YMD.A(list2);
							WMD.A(XMD.A(ixtadorPath), polylineSubpath6);
							n = RI.A(20756);
							while (n < YBB.A(list) - RI.A(20776))
							{
								IxtadorPoint startPoint = XBB.A(list, n);
								controlPoint1 = XBB.A(list, n + RI.A(20760));
								controlPoint2 = XBB.A(list, n + RI.A(20764));
								endPoint = XBB.A(list, n + RI.A(20768));
								bezierSubpath6 = IND.A(startPoint, controlPoint1, controlPoint2, endPoint);
								WMD.A(XMD.A(ixtadorPath), bezierSubpath6);
								n += RI.A(20772);
							}
						}
					}
					else if (side == (ShapesClosestType)RI.A(20780))
					{
						if (closingOption == (ClosingOption)RI.A(20784) || closingOption == (ClosingOption)RI.A(20788))
						{
							ixtadorPath = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(20792));
							num = RI.A(20796);
							while (num < YBB.A(list) - RI.A(20816))
							{
								IxtadorPoint startPoint = XBB.A(list, num);
								controlPoint1 = XBB.A(list, num + RI.A(20800));
								controlPoint2 = XBB.A(list, num + RI.A(20804));
								endPoint = XBB.A(list, num + RI.A(20808));
								bezierSubpath7 = IND.A(startPoint, controlPoint1, controlPoint2, endPoint);
								WMD.A(XMD.A(ixtadorPath), bezierSubpath7);
								num += RI.A(20812);
							}
							DND.A(ixtadorPath, WBB.A(XBB.A(list, RI.A(20820))));
							QW.A(list2, WBB.A(XBB.A(list, YBB.A(list) - RI.A(20824))));
							QW.A(list2, WBB.A(KZ.A(line)));
							QW.A(list2, WBB.A(MZ.A(line)));
							polylineSubpath7 = YMD.A(list2);
							WMD.A(XMD.A(ixtadorPath), polylineSubpath7);
						}
						else if (closingOption == (ClosingOption)RI.A(20828))
						{
							ixtadorPath = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(20832));
							for (num2 = RI.A(20836); num2 < YBB.A(list) - RI.A(20856); num2 += RI.A(20852))
							{
								IxtadorPoint startPoint = XBB.A(list, num2);
								controlPoint1 = XBB.A(list, num2 + RI.A(20840));
								controlPoint2 = XBB.A(list, num2 + RI.A(20844));
								endPoint = XBB.A(list, num2 + RI.A(20848));
								bezierSubpath8 = IND.A(startPoint, controlPoint1, controlPoint2, endPoint);
								WMD.A(XMD.A(ixtadorPath), bezierSubpath8);
							}
							DND.A(ixtadorPath, WBB.A(XBB.A(list, RI.A(20860))));
							QW.A(list2, WBB.A(XBB.A(list, YBB.A(list) - RI.A(20864))));
							QW.A(list2, WBB.A(MZ.A(line)));
							polylineSubpath8 = YMD.A(list2);
							WMD.A(XMD.A(ixtadorPath), polylineSubpath8);
						}
					}
				}
				return ixtadorPath;
			}
			catch (Exception ex)
			{
				// Failure handling matches JoinLineWithPath. Every argument and local, including
				// all eight loop counters, goes to QJ.A before the exception is rethrown.
				object[] obj = new object[RI.A(20868)];
				obj[RI.A(20872)] = line;
				obj[RI.A(20876)] = bezierPath;
				obj[RI.A(20880)] = side;
				obj[RI.A(20884)] = closingOption;
				obj[RI.A(20888)] = options;
				obj[RI.A(20892)] = ixtadorPath;
				obj[RI.A(20896)] = list;
				obj[RI.A(20900)] = controlPoint1;
				obj[RI.A(20904)] = controlPoint2;
				obj[RI.A(20908)] = endPoint;
				obj[RI.A(20912)] = list2;
				obj[RI.A(20916)] = polylineSubpath;
				obj[RI.A(20920)] = i;
				obj[RI.A(20924)] = bezierSubpath;
				obj[RI.A(20928)] = polylineSubpath2;
				obj[RI.A(20932)] = j;
				obj[RI.A(20936)] = bezierSubpath2;
				obj[RI.A(20940)] = polylineSubpath3;
				obj[RI.A(20944)] = k;
				obj[RI.A(20948)] = bezierSubpath3;
				obj[RI.A(20952)] = polylineSubpath4;
				obj[RI.A(20956)] = l;
				obj[RI.A(20960)] = bezierSubpath4;
				obj[RI.A(20964)] = polylineSubpath5;
				obj[RI.A(20968)] = m;
				obj[RI.A(20972)] = bezierSubpath5;
				obj[RI.A(20976)] = polylineSubpath6;
				obj[RI.A(20980)] = n;
				obj[RI.A(20984)] = bezierSubpath6;
				obj[RI.A(20988)] = polylineSubpath7;
				obj[RI.A(20992)] = num;
				obj[RI.A(20996)] = bezierSubpath7;
				obj[RI.A(21000)] = polylineSubpath8;
				obj[RI.A(21004)] = num2;
				obj[RI.A(21008)] = bezierSubpath8;
				QJ.A(ex, obj);
				throw;
			}
		}
	}
}
