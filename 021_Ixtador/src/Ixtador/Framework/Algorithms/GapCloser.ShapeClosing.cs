/*
 * Closes an open polyline, path or elliptical arc whose two ends lie closer than gap, returning a
 * new closed shape chosen by the ClosingOption, or null when nothing is closed. For a polyline,
 * and for a path with a single polyline subpath, the Line option splits off the last segment and
 * passes it to Relongation with ExtendFirstThenClosed. A path with several subpaths goes to
 * AddLineSubpath, which tries candidate meeting points of the first and last subpaths and keeps
 * the one with the lowest GetBulge score. The Extension option goes to AddExtensionSubpath, which
 * trims or snaps one end. When these attempts return null, a copy with only IsClosed set is used
 * instead.
 */
using System;
using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;

namespace Ixtador.Framework.Algorithms
{
    public sealed partial class GapCloser
    {
				#region 多段线
				/// <summary>
				/// 闭合断开后绘图对象
				/// </summary>
				private static IxtadorShape ClosePolyline(IxtadorPolyline polyline, float gap, ClosingOption option, GapCloserElevationInfo elevInfo) {
						// Fewer than three points, or ends gap or more apart, fall through to the
						// final null.
						if (polyline.AllPoints.Count > 2) {
								if (polyline.AllPoints[polyline.AllPoints.Count - 1].Dis(polyline.AllPoints[0]) < gap) {
										IxtadorPolyline newPline = null;
										if (option == ClosingOption.Line) {
												// 用直线闭合
												IxtadorPolyline pPolyline = polyline.Clone() as IxtadorPolyline;
												// The clone loses its last point, and a line from
												// the second-last to the last point is handed to
												// Relongation to reattach it. For five points, the
												// clone keeps points 0 to 3 and the line runs from
												// point 3 to point 4.
												IxtadorLine line = Shapes.IxtadorShapeFactory.Create(IxtadorShapeType.IxtadorLine) as IxtadorLine;
												line.Start.Set(pPolyline.AllPoints[pPolyline.AllPoints.Count - 2]);
												line.End.Set(pPolyline.AllPoints[pPolyline.AllPoints.Count - 1]);
												pPolyline.AllPoints.RemoveRange(pPolyline.AllPoints.Count - 1, 1);
												newPline = Relongation(line, pPolyline, gap, elevInfo, ConnectionSide.ExtendFirstThenClosed);
												if (newPline != null) {
														if (newPline.AllPoints.Count > 2) {
																// The first point is dropped from the extended
																// result before it is marked closed; a result with
																// two or fewer points is not returned here.
																newPline.AllPoints.RemoveAt(0);
																newPline.IsClosed = true;
																return newPline;
														}
												}
										}
										else if (option == ClosingOption.Extension) {
												// 用延长线闭合
												if (polyline.AllPoints.Count > 2) {
														IxtadorPolyline pPolyline = polyline.Clone() as IxtadorPolyline;
														// Removing the last vertex, which lies within gap of
														// the first, makes the closing edge run from the
														// second-last vertex straight to the first.
														pPolyline.AllPoints.RemoveAt(pPolyline.AllPoints.Count - 1);
														pPolyline.IsClosed = true;
														return pPolyline;
												}
												else {
														return null;
												}
										}

										// OnlyClosed, or Line when Relongation returned null,
										// keeps every vertex and only sets IsClosed on a clone.
										if ((option == ClosingOption.OnlyClosed) ||
												((option == ClosingOption.Line) && (newPline == null))) {
												IxtadorPolyline pPolyline = polyline.Clone() as IxtadorPolyline;
												pPolyline.IsClosed = true;
												return pPolyline;
										}
								}
						}

						return null;
				}
				#endregion

				#region 路径
				/// <summary>
				/// 闭合断开后绘图对象
				/// </summary>
				private static IxtadorShape ClosePath(IxtadorPath path, float gap, ClosingOption option, GapCloserElevationInfo elevInfo) {
						IList<Subpath> subpaths = path.Path;
						IxtadorPath rPath = null;
						IxtadorPoint sp = path.StartPoint;
						IxtadorPoint ep = path.Path[path.Path.Count - 1].EndPoint;
						// For several subpaths the Line and Extension attempts run only after this
						// distance test; the single-subpath Line attempt below runs without it.
						if (subpaths.Count > 1) {
								// 当起始点和结尾点之间的距离小于设置的阈值，则首尾相连
								if (sp.Dis(ep) < gap) {
										if (option == ClosingOption.Line) {
												// A null result from either helper triggers the
												// flag-only fallback below.
												rPath = AddLineSubpath(path, gap);
										}
										else if (option == ClosingOption.Extension) {
												rPath = AddExtensionSubpath(path);
										}

										if ((option == ClosingOption.OnlyClosed) ||
												((rPath == null) && ((option == ClosingOption.Line) || (option == ClosingOption.Extension)))) {
												IxtadorPoint ssp = path.StartPoint;
												IxtadorPoint sep = subpaths[subpaths.Count - 1].EndPoint;
												if (ssp.Dis(sep) < gap) {
														rPath = (path.Clone()) as IxtadorPath;
														rPath.IsClosed = true;
												}
										}
								}
						}
						else if (subpaths.Count == 1) {
								if (option == ClosingOption.Line) {
										// One polyline subpath follows the ClosePolyline approach;
										// other subpath types and polylines with two or fewer
										// points go to the fallback.
										IxtadorShape s = GetNewSubpathShape(path, 0);
										if (s.ShapeType == IxtadorShapeType.IxtadorPolyline) {
												IxtadorPolyline plineNew = s.Clone() as IxtadorPolyline;
												if (plineNew.AllPoints.Count > 2) {
														IxtadorLine line = (Shapes.IxtadorShapeFactory.Create(IxtadorShapeType.IxtadorLine)) as IxtadorLine;
														line.Start.Set(plineNew.AllPoints[plineNew.AllPoints.Count - 2]);
														line.End.Set(plineNew.AllPoints[plineNew.AllPoints.Count - 1]);
														plineNew.AllPoints.RemoveRange(plineNew.AllPoints.Count - 1, 1);
														IxtadorPolyline plineExt = Relongation(line, plineNew, gap, elevInfo, ConnectionSide.ExtendFirstThenClosed);
														if (plineExt != null) {
																if (plineExt.AllPoints.Count > 2) {
																		// The first point of the extended polyline becomes
																		// the path start. The last point is then removed,
																		// and the polyline itself stays open because closing
																		// is recorded on the path.
																		IxtadorPoint startPoint = plineExt.AllPoints[0].CloneThis();
																		plineExt.IsClosed = false;
																		plineExt.AllPoints.RemoveAt(plineExt.AllPoints.Count - 1);
																		Subpath subpath = new PolylineSubpath(plineExt);
																		rPath = Shapes.IxtadorShapeFactory.Create(IxtadorShapeType.IxtadorPath) as IxtadorPath;
																		rPath.Path.Add(subpath);
																		rPath.MoveStartPoint(startPoint);
																		rPath.IsClosed = true;
																}
														}
												}
										}
								}

								// With a single subpath, Extension never trims and goes straight
								// to a flag-only copy made with CopyFrom.
								if ((option == ClosingOption.OnlyClosed) || (option == ClosingOption.Extension) ||
										((rPath == null) && (option == ClosingOption.Line))) {
										IxtadorPoint ssp = path.StartPoint;
										IxtadorPoint sep = path.Path[path.Path.Count - 1].EndPoint;
										if (ssp.Dis(sep) < gap) {
												rPath = Shapes.IxtadorShapeFactory.Create(IxtadorShapeType.IxtadorPath) as IxtadorPath;
												rPath.CopyFrom(path);
												rPath.IsClosed = true;
										}
								}
						}
						return rPath;
				}

				private static IxtadorPath AddLineSubpath(IxtadorPath path, float gap) {
						IxtadorPath rPath = null;
						// Editing a clone's subpath list keeps the SetShape calls below away from
						// the caller's path.
						IList<Subpath> subpaths = (path.Clone() as IxtadorPath).Path;
						IxtadorPath rPathClone = null;
						// bulge holds the lowest GetBulge score accepted so far. A candidate
						// replaces rPath only if it scores lower, and null is returned if none
						// qualifies.
						float bulge = float.MaxValue;
						if (subpaths[0].Type == SubpathType.Polyline) {
								if (subpaths[subpaths.Count - 1].Type == SubpathType.Polyline) {	// 首、末都是线段
										IxtadorPolyline l2 = GetNewSubpathShape(path, subpaths.Count - 1) as IxtadorPolyline;
										IxtadorPolyline l1 = GetNewSubpathShape(path, 0) as IxtadorPolyline;
										IxtadorPoint point = new IxtadorPoint();

										// Both polylines: the first segment of the first subpath
										// and the last segment of the last subpath are intersected
										// in 2D, and the intersection becomes the shared vertex.
										if (GeometryTool.GetIntersectionPoint2d(l1.AllPoints[0], l1.AllPoints[1],
														l2.AllPoints[l2.AllPoints.Count - 1], l2.AllPoints[l2.AllPoints.Count - 2], point) != IntersectionType.None) {
												// The intersection must lie within gap of both path
												// ends and within 0.001 of both lines before it
												// replaces the end vertices.
												if (point.Dis(l1.AllPoints[0]) < gap && point.Dis(l2.AllPoints[l2.AllPoints.Count - 1]) < gap) {
														float dis1 = GeometryTool.GetPointDistanceFromLine(point, l1.AllPoints[0], l1.AllPoints[1]);
														float dis2 = GeometryTool.GetPointDistanceFromLine(point, l2.AllPoints[l2.AllPoints.Count - 1], l2.AllPoints[l2.AllPoints.Count - 2]);
														if (dis1 < 0.001f && dis2 < 0.001f) {
																// 更改首线段
																l1.AllPoints.RemoveAt(0);
																l1.AllPoints.Insert(0, point);
																subpaths[0].SetShape(l1);
																// 更改末线段
																l2.AllPoints.RemoveAt(l2.AllPoints.Count - 1);
																l2.AllPoints.Add(point);
																subpaths[subpaths.Count - 1].SetShape(l2);
																// 获取添加的路径
																rPath = Shapes.IxtadorShapeFactory.Create(IxtadorShapeType.IxtadorPath) as IxtadorPath;
																AddPaths(rPath, subpaths);
																// The path starts at the meeting point, which now
																// ends the last subpath and begins the first.
																rPath.MoveStartPoint(point.CloneThis());
																rPath.IsClosed = true;
														}
												}
										}
								}
								else if (subpaths[subpaths.Count - 1].Type == SubpathType.EllipticalArc) { // 首线段，末椭圆弧
										IxtadorEllipticalArc arc2 = GetNewSubpathShape(path, subpaths.Count - 1) as IxtadorEllipticalArc;
										IxtadorPolyline l1 = GetNewSubpathShape(path, 0) as IxtadorPolyline;
										// lng1 is the copy that gets edited, while l1 stays
										// unchanged for the GetBulge comparison.
										IxtadorPolyline lng1 = l1.Clone() as IxtadorPolyline;
										if (arc2.ArcAngle != 0f) {
												if (lng1.AllPoints.Count > 1) {
														IxtadorLine line = Shapes.IxtadorShapeFactory.Create(IxtadorShapeType.IxtadorLine) as IxtadorLine;
														line.Start.Set(lng1.AllPoints[0]);
														line.End.Set(lng1.AllPoints[1]);
														List<float> pointer = new List<float>();
														// ComputeArcBuldgeList fills pointer with candidate
														// angle parameters on arc2, and each one is tried as
														// the meeting point with the first segment.
														ComputeArcBuldgeList(arc2, line, pointer);
														for (int i = 0; i < pointer.Count; ++i) {
																float tTemp = pointer[i];
																IxtadorPoint point = GetPoint(arc2, tTemp);
																IxtadorPoint pe = GetPoint(arc2, arc2.StartDegree + arc2.ArcAngle);
																float disPE = point.Dis(pe);
																// A candidate must lie within gap of the line start
																// and of arc2's end at StartDegree + ArcAngle, and
																// within 0.001 of the line.
																if (point.Dis(lng1.AllPoints[0]) < gap && disPE < gap) {
																		if (GeometryTool.GetPointDistanceFromLine(point, line.Start, line.End) < 0.001f) {
																				// 更改直线
																				lng1.AllPoints.RemoveAt(0);
																				lng1.AllPoints.Insert(0, point);
																				// lng1 and subpaths are reused across iterations, so
																				// each accepted candidate overwrites the previous
																				// edit.
																				subpaths[0].SetShape(lng1);
																				// 更改椭圆弧
																				IxtadorEllipticalArc arc2lng = GetNewSubpathEllipticalArc(arc2, tTemp, true);
																				// arc2lng, built at tTemp with the flag true, is
																				// what GetBulge and CheckBreaks judge; only its
																				// one-argument-overload result is stored in the
																				// subpath.
																				IxtadorEllipticalArc arc2lngReverseClone = GetNewSubpathEllipticalArc(arc2lng);
																				subpaths[subpaths.Count - 1].SetShape(arc2lngReverseClone);
																				// 获取修改路径
																				rPathClone = Shapes.IxtadorShapeFactory.Create(IxtadorShapeType.IxtadorPath) as IxtadorPath;
																				AddPaths(rPathClone, subpaths);
																				rPathClone.MoveStartPoint(point.CloneThis());
																				rPathClone.IsClosed = true;
																				float gap3 = GetBulge(l1, arc2, lng1, arc2lng);
																				if (CheckBreaks(arc2, arc2lng) && gap3 < bulge) {
																						bulge = gap3;
																						// rPathClone holds the same Subpath objects that
																						// later iterations change through SetShape, so the
																						// winner is cloned.
																						rPath = rPathClone.Clone() as IxtadorPath;
																				}
																		}
																}
														}
												}
										}
								}
						}
						else if (subpaths[0].Type == SubpathType.EllipticalArc) {
								if (subpaths[subpaths.Count - 1].Type == SubpathType.Polyline) { // 首椭圆弧，末线段
										IxtadorEllipticalArc arc1 = GetNewSubpathShape(path, 0) as IxtadorEllipticalArc;
										IxtadorPolyline l2 = GetNewSubpathShape(path, subpaths.Count - 1) as IxtadorPolyline;
										IxtadorPolyline lng2 = l2.Clone() as IxtadorPolyline;
										if (arc1.ArcAngle != 0f) {
												if (lng2.AllPoints.Count > 1) {
														IxtadorLine line = Shapes.IxtadorShapeFactory.Create(IxtadorShapeType.IxtadorLine) as IxtadorLine;
														// In the mirrored case the line is the last segment
														// of the last polyline, and candidates must lie near
														// its end point and near arc1's start.
														line.Start.Set(lng2.AllPoints[lng2.AllPoints.Count - 2]);
														line.End.Set(lng2.AllPoints[lng2.AllPoints.Count - 1]);
														List<float> pointer = new List<float>();
														ComputeArcBuldgeList(arc1, line, pointer);
														for (int i = 0; i < pointer.Count; ++i) {
																float tTemp = pointer[i];
																IxtadorPoint point = GetPoint(arc1, tTemp);
																IxtadorPoint ps = GetPoint(arc1, arc1.StartDegree);
																float disPS = point.Dis(ps);
																if (point.Dis(lng2.AllPoints[lng2.AllPoints.Count - 1]) < gap && disPS < gap) {
																		if (GeometryTool.GetPointDistanceFromLine(point, line.Start, line.End) < 0.001f) {
																				// 更改直线
																				lng2.AllPoints.RemoveAt(lng2.AllPoints.Count - 1);
																				lng2.AllPoints.Add(point);
																				subpaths[subpaths.Count - 1].SetShape(lng2);
																				// 更改椭圆弧
																				IxtadorEllipticalArc arc1lng = GetNewSubpathEllipticalArc(arc1, tTemp, false);
																				subpaths[0].SetShape(arc1lng);
																				// 获取修改路径
																				rPathClone = Shapes.IxtadorShapeFactory.Create(IxtadorShapeType.IxtadorPath) as IxtadorPath;
																				AddPaths(rPathClone, subpaths);
																				rPathClone.MoveStartPoint(point.CloneThis());
																				rPathClone.IsClosed = true;
																				float gap3 = GetBulge(l2, arc1, lng2, arc1lng);
																				if (CheckBreaks(arc1, arc1lng) && gap3 < bulge) {
																						bulge = gap3;
																						rPath = rPathClone.Clone() as IxtadorPath;
																				}
																		}
																}
														}
												}
										}
								}
								else if (subpaths[subpaths.Count - 1].Type == SubpathType.EllipticalArc) {// 首末都是椭圆弧
										IxtadorEllipticalArc arc1 = GetNewSubpathShape(path, 0) as IxtadorEllipticalArc;
										IxtadorEllipticalArc arc2 = GetNewSubpathShape(path, subpaths.Count - 1) as IxtadorEllipticalArc;
										List<float> pointer = new List<float>();
										// Candidates come from arc1, and GetArcPointer gives the
										// matching parameter tTemp2 on arc2 for the same point.
										ComputeArcBuldgeList(arc1, arc2, pointer);
										for (int i = 0; i < pointer.Count; ++i) {
												float tTemp = pointer[i];
												IxtadorPoint point = GetPoint(arc1, tTemp);
												float tTemp2 = GetArcPointer(arc2, point);
												IxtadorPoint ps = GetPoint(arc1, arc1.StartDegree);
												IxtadorPoint pe1 = GetPoint(arc2, arc2.StartDegree + arc2.ArcAngle);
												float disPS = point.Dis(ps);
												if (point.Dis(pe1) < gap && disPS < gap) {
														// The candidate must come before arc1's normalized
														// end in its sweep direction. For example, with
														// start 30 and sweep 90, end1 is 120, so 100 passes
														// and 150 is skipped.
														float end1 = GeometryTool.NormalizeAngle(arc1.StartDegree + arc1.ArcAngle);
														bool onArc1 = (arc1.ArcAngle >= 0f && GeometryTool.NormalizeAngle(tTemp) < end1) ||
																(arc1.ArcAngle < 0f && GeometryTool.NormalizeAngle(tTemp) > end1);
														if (!onArc1)
																continue;
														float start2 = GeometryTool.NormalizeAngle(arc2.StartDegree);
														// For the second arc, the matching parameter must
														// come after its normalized start in its sweep
														// direction.
														bool onArc2 = (arc2.ArcAngle >= 0f && GeometryTool.NormalizeAngle(tTemp2) > start2) ||
																(arc2.ArcAngle < 0f && GeometryTool.NormalizeAngle(tTemp2) < start2);
														if (!onArc2)
																continue;
														// 生成 两部分椭圆弧
														IxtadorEllipticalArc arc1lng = GetNewSubpathEllipticalArc(arc1, tTemp, false);
														subpaths[0].SetShape(arc1lng);
														IxtadorEllipticalArc arc2lng = GetNewSubpathEllipticalArc(arc2, tTemp2, true);
														IxtadorEllipticalArc arc2lngReverseClone = GetNewSubpathEllipticalArc(arc2lng);
														subpaths[subpaths.Count - 1].SetShape(arc2lngReverseClone);
														// 获取修改路径
														rPathClone = Shapes.IxtadorShapeFactory.Create(IxtadorShapeType.IxtadorPath) as IxtadorPath;
														AddPaths(rPathClone, subpaths);
														rPathClone.MoveStartPoint(point.CloneThis());
														rPathClone.IsClosed = true;
														// Both rebuilt arcs must pass CheckBreaks against
														// their originals before the score is compared.
														float gap2 = GetBulge(arc1, arc2, arc1lng, arc2lng);
														if (CheckBreaks(arc1, arc1lng) && CheckBreaks(arc2, arc2lng) && gap2 < bulge) {
																bulge = gap2;
																rPath = rPathClone.Clone() as IxtadorPath;
														}
												}
										}
								}
						}
						return rPath;
				}

				private static IxtadorPath AddExtensionSubpath(IxtadorPath path) {
						IxtadorPath rPath = null;
						IList<Subpath> subpaths = path.Path;
						// Only one end changes. The cases are tried in order: leading polyline,
						// trailing polyline, leading Bezier, trailing Bezier; anything else
						// returns null.
						if (subpaths[0].Type == SubpathType.Polyline) { // 首为线段，去头
								IxtadorPolyline plineTemp = GetNewSubpathShape(path, 0) as IxtadorPolyline;
								// With more than two points the first vertex is dropped and the
								// start moves to the new first vertex; otherwise the whole first
								// subpath is removed.
								if (plineTemp.AllPoints.Count > 2) {
										rPath = path.Clone() as IxtadorPath;
										plineTemp.AllPoints.RemoveAt(0);
										rPath.Path[0].SetShape(plineTemp);
										rPath.MoveStartPoint(plineTemp.AllPoints[0].CloneThis());
										rPath.IsClosed = true;
								}
								else {
										rPath = path.Clone() as IxtadorPath;
										// The start moves to the first subpath's end before
										// RemoveAt, because after removal Path[0] is a different
										// subpath.
										rPath.MoveStartPoint(rPath.Path[0].EndPoint.CloneThis());
										rPath.Path.RemoveAt(0);
										rPath.IsClosed = true;
								}
						}
						else if (subpaths[subpaths.Count - 1].Type == SubpathType.Polyline) { // 末为线段，去尾
								IxtadorPolyline plineTemp = GetNewSubpathShape(path, subpaths.Count - 1) as IxtadorPolyline;
								// The last vertex is dropped, or the whole last subpath when it
								// has two or fewer points; the start point is left as it is.
								if (plineTemp.AllPoints.Count > 2) {
										rPath = path.Clone() as IxtadorPath;
										plineTemp.AllPoints.RemoveAt(plineTemp.AllPoints.Count - 1);
										rPath.Path[rPath.Path.Count - 1].SetShape(plineTemp);
										rPath.IsClosed = true;
								}
								else {
										rPath = path.Clone() as IxtadorPath;
										rPath.Path.RemoveAt(rPath.Path.Count - 1);
										rPath.IsClosed = true;
								}
						}
						else if (subpaths[0].Type == SubpathType.Bezier) { // 首为贝塞尔曲线
								IxtadorBezierPath bezier = GetNewSubpathShape(path, 0) as IxtadorBezierPath;
								if (bezier.Points.Count >= 2) {
										rPath = path.Clone() as IxtadorPath;
										// The first Bezier point is snapped to the last subpath's
										// end point, and the path start moves there too.
										IxtadorPoint point = subpaths[subpaths.Count - 1].EndPoint.CloneThis();
										bezier.Points[0].Set(point);
										rPath.Path[0].SetShape(bezier);
										rPath.MoveStartPoint(point.CloneThis());
								}
						}
						else if (subpaths[subpaths.Count - 1].Type == SubpathType.Bezier) { // 末为贝塞尔曲线
								IxtadorBezierPath bezier = GetNewSubpathShape(path, subpaths.Count - 1) as IxtadorBezierPath;
								if (bezier.Points.Count >= 2) {
										rPath = path.Clone() as IxtadorPath;
										// A trailing Bezier instead has its last point snapped to
										// the path's start point.
										bezier.Points[bezier.Points.Count - 1].Set(path.StartPoint);
										rPath.Path[rPath.Path.Count - 1].SetShape(bezier);
								}
						}
						return rPath;
				}

				/// <summary>
				/// 将路径中子路径逐个添加
				/// </summary>
				private static void AddPaths(IxtadorPath path, IList<Subpath> paths) {
						// Subpaths are appended in list order as the same objects.
						for (int i = 0; i < paths.Count; ++i) {
								path.Path.Add(paths[i]);
						}
				}
				#endregion

				#region 椭圆弧

				/// <summary>
				/// 闭合断开后绘图对象
				/// </summary>
				private static IxtadorShape CloseArc(IxtadorEllipticalArc arc, float gap, ClosingOption option, GapCloserElevationInfo elevInfo) {
						// Both ends come from the start angle and from start plus sweep, so pe is
						// the end reached by the sweep in either direction.
						IxtadorPoint ps = GapCloser.GetPoint(arc, arc.StartDegree);
						IxtadorPoint pe = GapCloser.GetPoint(arc, arc.StartDegree + arc.ArcAngle);
						// Sweeps of 0.01 degrees or less in size return null.
						if (Math.Abs(arc.ArcAngle) > 1E-2f) {
								if (ps.Dis(pe) < gap) {
										if (option == ClosingOption.Line || option == ClosingOption.Extension) {
												// Line and Extension both turn the arc into a full
												// 360-degree shape starting at 0, using an Ellipse
												// manipulator for an elliptical arc or a Circle one
												// for a circular arc. Any other manipulator type
												// returns null.
												if (arc.Manipulator.ManipulatorType == IxtadorManipulatorType.EllipticalArc) {
														IxtadorEllipticalArc rArc = arc.Clone() as IxtadorEllipticalArc;
														rArc.Manipulator = IxtadorManipulatorFactory.Create(IxtadorManipulatorType.Ellipse);
														rArc.StartDegree = 0f;
														rArc.ArcAngle = 360f;
														return rArc;
												}
												if (arc.Manipulator.ManipulatorType == IxtadorManipulatorType.CircularArc) {
														IxtadorEllipticalArc rArc = arc.Clone() as IxtadorEllipticalArc;
														rArc.Manipulator = IxtadorManipulatorFactory.Create(IxtadorManipulatorType.Circle);
														rArc.StartDegree = 0f;
														rArc.ArcAngle = 360f;
														return rArc;
												}
										}
										else if (option == ClosingOption.OnlyClosed) {
												ps = GetPoint(arc, arc.StartDegree);
												pe = GetPoint(arc, arc.StartDegree + arc.ArcAngle);
												// OnlyClosed keeps the arc's sweep: a clone is
												// wrapped in a single-subpath path that starts at
												// the arc's start point and is closed by the path
												// flag.
												IxtadorPath rPath = Shapes.IxtadorShapeFactory.Create(IxtadorShapeType.IxtadorPath) as IxtadorPath;
												EllipticalArcSubpath subpath = new EllipticalArcSubpath(arc.Clone() as IxtadorEllipticalArc);
												rPath.Path.Add(subpath);
												rPath.MoveStartPoint(ps.CloneThis());
												rPath.IsClosed = true;
												return rPath;
										}
								}
						}

						return null;
				}

				#endregion
    }
}
