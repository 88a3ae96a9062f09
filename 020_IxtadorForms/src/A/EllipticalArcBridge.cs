/*
 * Builds new path outlines that join an elliptical arc to another shape, or to itself, between two
 * LineEquation values made from two picked points and a width. CreateBridge is the entry point.
 * When the shape is the arc itself, BridgeSelf finds where both lines cross the arc and
 * SplitArc/AddArcPieces cut it into paths. Otherwise BridgeToShape finds the arc's crossing angles
 * with TryGetBridgeAngles and dispatches on XR.A(shape) to a builder for lines, polylines, arcs,
 * Bezier paths or paths. Each builder chains elliptical-arc subpaths from CreateArcBetween,
 * CreateArcToAngle and CreateArcFromAngle with two-point polyline subpaths and pieces of the other
 * shape, then appends the finished paths to the caller's results list.
 */
using Ixtador.Framework.DataStructures;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Util;
using System;
using System.Collections.Generic;

namespace A {
    /// <summary>
    /// A stateless holder of static helpers. Every method works only on its arguments and the
    /// results list it is given.
    /// </summary>
    internal sealed class EllipticalArcBridge {
        /// <summary>
        /// The constructor is private, so no code outside the class can create an instance. All
        /// members are used through the type.
        /// </summary>
        private EllipticalArcBridge() {
        }

        /// <summary>
        /// Handles the case where the target is a different shape. Angles on the arc are always
        /// taken from firstPoint. Each branch first locates its own parameters near secondPoint, or
        /// near nothing for lines, and only builds when both lookups succeed. Shape types not
        /// listed in the switch leave flag false and add nothing.
        /// </summary>
        private static bool BridgeToShape(IxtadorEllipticalArc arc, IxtadorShape shape, IxtadorPoint firstPoint, IxtadorPoint secondPoint,
            float width, List<IxtadorShape> results) {
            var flag = false;

            // Both LineEquation values come from the same two points, with width and then -width.
            // The arc and the target shape are cut by this same pair of lines, so their crossing
            // parameters correspond.
            var lineEquation = LIF.A(firstPoint, secondPoint, width);
            var lineEquation2 = LIF.A(firstPoint, secondPoint, -width);

            // A failure here skips the switch entirely, so the target shape is never inspected
            // when the arc yields no usable angle pair.
            if (TryGetBridgeAngles(arc, firstPoint, lineEquation, lineEquation2, out var start, out var end)) {
                switch (XR.A(shape)) {
                    case IxtadorShapeType.Line: {
                        var line = (IxtadorLine)shape;
                        // TryGetBridgeValues receives only the two lines and no picked point,
                        // unlike the polyline, arc, Bezier and path lookups below.
                        if (LineBridge.TryGetBridgeValues(line, lineEquation, lineEquation2, out var t, out var t2)) {
                            flag = LineBridge.CopyWithArc(line, arc, t, t2, start, end, results);
                        }

                        break;
                    }
                    case IxtadorShapeType.Polyline: {
                        var polyline = (IxtadorPolyline)shape;
                        if (PolylineBridge.TryGetBridgeParameters(polyline, secondPoint, lineEquation, lineEquation2, out var start2, out var end2)) {
                            flag = PolylineBridge.CopyWithArc(polyline, arc, start2, end2, start, end, results);
                        }

                        break;
                    }
                    case IxtadorShapeType.EllipticalArc: {
                        var ixtadorEllipticalArc = (IxtadorEllipticalArc)shape;
                        // The second arc reuses TryGetBridgeAngles, anchored at secondPoint. This
                        // gives start3/end3 in the same form as start/end for BridgeArcToArc.
                        if (TryGetBridgeAngles(ixtadorEllipticalArc, secondPoint, lineEquation, lineEquation2, out var start3, out var end3)) {
                            flag = BridgeArcToArc(arc, ixtadorEllipticalArc, start, end, start3, end3, results);
                        }

                        break;
                    }
                    case IxtadorShapeType.BezierPath: {
                        var bezierPath = (IxtadorBezierPath)shape;
                        if (BezierPathBridge.TryGetBridgeParameters(bezierPath, secondPoint, lineEquation, lineEquation2, out var start4, out var end4)) {
                            flag = BridgeArcToBezier(arc, bezierPath, start, end, start4, end4, results);
                        }

                        break;
                    }
                    case IxtadorShapeType.Path: {
                        var path = (IxtadorPath)shape;
                        if (PathBridge.TryGetBridgeParameters(path, secondPoint, lineEquation, lineEquation2, out var start5, out var end5)) {
                            flag = BridgeArcToPath(arc, path, start, end, start5, end5, results);
                        }

                        break;
                    }
                }
            }

            // Stays false for an unlisted shape type, for a failed angle or parameter lookup, or
            // when the chosen builder itself returns false.
            return flag;
        }

        /// <summary>
        /// Joins two elliptical arcs. The four branches depend on whether each arc's manipulator
        /// type is Circle or Ellipse. The result is one path when at least one of the two is of
        /// that type, and two paths when neither is. Every branch adds to results, so the method
        /// always returns true.
        /// </summary>
        private static bool BridgeArcToArc(IxtadorEllipticalArc arc, IxtadorEllipticalArc other, float startAngle, float endAngle,
            float otherStartAngle, float otherEndAngle, List<IxtadorShape> results) {
            // flag is true when otherStartAngle is met before otherEndAngle going from
            // FJC.A(other) in the direction of CHC.A(other)'s sign. The part beyond
            // otherStartAngle then links to FJC.A(other), and the part beyond otherEndAngle links
            // to FJC.A(other) + CHC.A(other). flag2 says the same for arc.
            var flag = IsInArcOrder(otherStartAngle, otherEndAngle, other);
            var flag2 = IsInArcOrder(startAngle, endAngle, arc);

            // Both arcs are Circle or Ellipse, so both keep their long side, and the four pieces
            // form one loop: arc from startAngle to endAngle, segment across, other arc from
            // otherEndAngle back to otherStartAngle, then a segment back to the first point.
            if ((HOD.A(IOD.A(arc)) == IxtadorManipulatorType.Circle
                 || HOD.A(IOD.A(arc)) == IxtadorManipulatorType.Ellipse)
                && (HOD.A(IOD.A(other)) == IxtadorManipulatorType.Circle
                    || HOD.A(IOD.A(other)) == IxtadorManipulatorType.Ellipse)) {
                var path = (IxtadorPath)KS.A(IxtadorShapeType.Path);
                // p is the KFE.A point at startAngle. It is the path's first point and is reused
                // as the last vertex, which closes the loop.
                var p = KFE.A(startAngle, IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                CAE.A(path, p);
                // CreateArcBetween keeps the long way round between the two angles, so the part
                // lying between the bridge lines is left out.
                var l = CreateArcBetween(startAngle, endAngle, arc);
                NIF.A(UKC.A(path), l);
                var list = new List<IxtadorPoint>();
                var value = KFE.A(endAngle, IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                list.Add(value);
                var value2 = KFE.A(otherEndAngle, IKC.A(other), SJC.A(other), SJC.A(other) * RJC.A(other), QJC.A(other));
                list.Add(value2);
                NIF.A(UKC.A(path), new PolylineSubpath(list));
                var l2 = CreateArcBetween(otherEndAngle, otherStartAngle, other);
                NIF.A(UKC.A(path), l2);
                var list2 = new List<IxtadorPoint>();
                var value3 = KFE.A(otherStartAngle, IKC.A(other), SJC.A(other), SJC.A(other) * RJC.A(other), QJC.A(other));
                list2.Add(value3);
                list2.Add(p);
                NIF.A(UKC.A(path), new PolylineSubpath(list2));
                results.Add(path);
            } else if (HOD.A(IOD.A(arc)) == IxtadorManipulatorType.Circle
                       || HOD.A(IOD.A(arc)) == IxtadorManipulatorType.Ellipse) {
                // Only arc is Circle or Ellipse. The path runs along other's kept part up to
                // otherEndAngle, across to arc at endAngle, along arc's long side back to
                // startAngle, across to other at otherStartAngle, and out along other's remaining
                // part.
                var path2 = (IxtadorPath)KS.A(IxtadorShapeType.Path);
                IxtadorPoint value4 = null;
                // The first point must be the endpoint of other that CreateArcToAngle(…, !flag, …)
                // starts from. With flag true both use FJC.A(other) + CHC.A(other); otherwise both
                // use FJC.A(other).
                if (flag) {
                    value4 = KFE.A(FJC.A(other) + CHC.A(other), IKC.A(other), SJC.A(other), SJC.A(other) * RJC.A(other), QJC.A(other));
                } else {
                    value4 = KFE.A(FJC.A(other), IKC.A(other), SJC.A(other), SJC.A(other) * RJC.A(other), QJC.A(other));
                }

                CAE.A(path2, value4);
                var l3 = CreateArcToAngle(otherEndAngle, !flag, other);
                NIF.A(UKC.A(path2), l3);
                var list3 = new List<IxtadorPoint>();
                var value5 = KFE.A(otherEndAngle, IKC.A(other), SJC.A(other), SJC.A(other) * RJC.A(other), QJC.A(other));
                list3.Add(value5);
                var value6 = KFE.A(endAngle, IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                list3.Add(value6);
                NIF.A(UKC.A(path2), new PolylineSubpath(list3));
                var l4 = CreateArcBetween(endAngle, startAngle, arc);
                NIF.A(UKC.A(path2), l4);
                var list4 = new List<IxtadorPoint>();
                var value7 = KFE.A(startAngle, IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                list4.Add(value7);
                var value8 = KFE.A(otherStartAngle, IKC.A(other), SJC.A(other), SJC.A(other) * RJC.A(other), QJC.A(other));
                list4.Add(value8);
                NIF.A(UKC.A(path2), new PolylineSubpath(list4));
                // useStart is flag, so this piece ends at FJC.A(other) when flag is true, the
                // endpoint that lies beyond otherStartAngle.
                var l5 = CreateArcFromAngle(otherStartAngle, flag, other);
                NIF.A(UKC.A(path2), l5);
                results.Add(path2);
            } else if (HOD.A(IOD.A(other)) == IxtadorManipulatorType.Circle
                       || HOD.A(IOD.A(other)) == IxtadorManipulatorType.Ellipse) {
                // Mirror of the branch above: only other is Circle or Ellipse, so arc supplies the
                // outer parts and other supplies its long side from otherEndAngle to
                // otherStartAngle.
                var path3 = (IxtadorPath)KS.A(IxtadorShapeType.Path);
                IxtadorPoint value9 = null;
                if (flag2) {
                    value9 = KFE.A(FJC.A(arc) + CHC.A(arc), IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                } else {
                    value9 = KFE.A(FJC.A(arc), IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                }

                CAE.A(path3, value9);
                var l6 = CreateArcToAngle(endAngle, !flag2, arc);
                NIF.A(UKC.A(path3), l6);
                var list5 = new List<IxtadorPoint>();
                var value10 = KFE.A(endAngle, IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                list5.Add(value10);
                var value11 = KFE.A(otherEndAngle, IKC.A(other), SJC.A(other), SJC.A(other) * RJC.A(other), QJC.A(other));
                list5.Add(value11);
                NIF.A(UKC.A(path3), new PolylineSubpath(list5));
                var l7 = CreateArcBetween(otherEndAngle, otherStartAngle, other);
                NIF.A(UKC.A(path3), l7);
                var list6 = new List<IxtadorPoint>();
                var value12 = KFE.A(otherStartAngle, IKC.A(other), SJC.A(other), SJC.A(other) * RJC.A(other), QJC.A(other));
                list6.Add(value12);
                var value13 = KFE.A(startAngle, IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                list6.Add(value13);
                NIF.A(UKC.A(path3), new PolylineSubpath(list6));
                var l8 = CreateArcFromAngle(startAngle, flag2, arc);
                NIF.A(UKC.A(path3), l8);
                results.Add(path3);
            } else {
                // Neither arc is Circle or Ellipse, so no single loop exists. Two open paths are
                // built, and each one carries one end of each arc and one bridge segment.
                var path4 = (IxtadorPath)KS.A(IxtadorShapeType.Path);
                IxtadorPoint value14 = null;
                if (flag2) {
                    value14 = KFE.A(FJC.A(arc) + CHC.A(arc), IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                } else {
                    value14 = KFE.A(FJC.A(arc), IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                }

                CAE.A(path4, value14);
                var l9 = CreateArcToAngle(endAngle, !flag2, arc);
                NIF.A(UKC.A(path4), l9);
                var list7 = new List<IxtadorPoint>();
                var value15 = KFE.A(endAngle, IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                list7.Add(value15);
                var value16 = KFE.A(otherEndAngle, IKC.A(other), SJC.A(other), SJC.A(other) * RJC.A(other), QJC.A(other));
                list7.Add(value16);
                NIF.A(UKC.A(path4), new PolylineSubpath(list7));
                var l10 = CreateArcFromAngle(otherEndAngle, !flag, other);
                NIF.A(UKC.A(path4), l10);
                // path5 starts at the endpoint of other that path4 did not reach. When flag is
                // true, path4 ends at FJC.A(other) + CHC.A(other) and path5 starts at
                // FJC.A(other).
                var path5 = (IxtadorPath)KS.A(IxtadorShapeType.Path);
                IxtadorPoint value17 = null;
                if (flag) {
                    value17 = KFE.A(FJC.A(other), IKC.A(other), SJC.A(other), SJC.A(other) * RJC.A(other), QJC.A(other));
                } else {
                    value17 = KFE.A(FJC.A(other) + CHC.A(other), IKC.A(other), SJC.A(other), SJC.A(other) * RJC.A(other), QJC.A(other));
                }

                CAE.A(path5, value17);
                var l11 = CreateArcToAngle(otherStartAngle, flag, other);
                NIF.A(UKC.A(path5), l11);
                var list8 = new List<IxtadorPoint>();
                var value18 = KFE.A(otherStartAngle, IKC.A(other), SJC.A(other), SJC.A(other) * RJC.A(other), QJC.A(other));
                list8.Add(value18);
                var value19 = KFE.A(startAngle, IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                list8.Add(value19);
                NIF.A(UKC.A(path5), new PolylineSubpath(list8));
                var l12 = CreateArcFromAngle(startAngle, flag2, arc);
                NIF.A(UKC.A(path5), l12);
                results.Add(path4);
                results.Add(path5);
            }

            // Every branch has already appended at least one path, so there is no failure outcome
            // here.
            return true;
        }

        /// <summary>
        /// Joins an arc that is not Circle or Ellipse to a Bezier path for which DSD.A is true,
        /// making one path. It runs from an arc endpoint, along the arc to startAngle, across to
        /// the Bezier, through the Bezier to endParameter, back across to endAngle, and along the
        /// arc to its other endpoint.
        /// </summary>
        private static bool BridgeArcToClosedBezier(IxtadorEllipticalArc arc, IxtadorBezierPath bezier, float startAngle,
            float endAngle, BezierParameter startParameter, BezierParameter endParameter, List<IxtadorShape> results) {
            // With flag true, the start value is FJC.A(arc). This is the same endpoint that
            // CreateArcToAngle(startAngle, flag, arc) starts from, so the first piece begins
            // exactly at the path's first point.
            var flag = IsInArcOrder(startAngle, endAngle, arc);
            IxtadorPoint value = null;
            if (flag) {
                value = KFE.A(FJC.A(arc), IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
            } else {
                value = KFE.A(FJC.A(arc) + CHC.A(arc), IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
            }

            var flag2 = false;
            // flag2 records the QIF.A comparison of the two parameters. It is used only in the
            // general case at the end to choose the direction of the Bezier pieces.
            if (QIF.A(ref startParameter, endParameter) <= 0) {
                flag2 = true;
            }

            // num is the index of the last cubic segment, where segment k uses points 3k to 3k+3.
            // For example, 13 points give 13 / 3 - 1 = 3, so segments 0 to 3.
            var num = AKC.A(bezier).Count / 3 - 1;
            var pts = AKC.A(bezier);
            // The two parameters sit on the first and the last segment. The path then walks
            // forward through the middle segments instead of through the pieces next to the point
            // where the Bezier's ends meet.
            if (NJC.A(ref startParameter) == 0 && NJC.A(ref endParameter) == num) {
                var path = (IxtadorPath)KS.A(IxtadorShapeType.Path);
                CAE.A(path, BPC.A(value));
                var l = CreateArcToAngle(startAngle, flag, arc);
                NIF.A(UKC.A(path), l);
                var list = new List<IxtadorPoint>();
                var value2 = KFE.A(startAngle, IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                list.Add(value2);
                var value3 = PIF.A(startParameter, bezier);
                list.Add(value3);
                NIF.A(UKC.A(path), new PolylineSubpath(list));
                // num2 is the first point index of the segment holding startParameter. The four
                // points copied from there form that segment.
                var num2 = NJC.A(ref startParameter) * 3;
                var list2 = new List<IxtadorPoint>();
                list2.Add(pts[num2]);
                list2.Add(pts[num2 + 1]);
                list2.Add(pts[num2 + 2]);
                list2.Add(pts[num2 + 3]);
                // Only the part of the start segment on the far side of startParameter is kept. It
                // is used only when the split returns four points, and IHF.A is applied to that
                // list before the BezierSubpath is built.
                var list3 = BezierPathBridge.SplitHalfEndingAtT(list2, (float)LJC.A(ref startParameter), false);
                if (list3.Count == 4) {
                    IHF.A(list3);
                    var l2 = new BezierSubpath(list3[0], list3[1], list3[2], list3[3]);
                    NIF.A(UKC.A(path), l2);
                }

                // The loop copies the whole segments strictly between the first and the last. With
                // 13 points and num2 = 0, i takes the values 3 and 6 (segments 1 and 2), and i = 9
                // fails i < 7, leaving segment 3 to the split below.
                for (var i = num2 + 3; i < pts.Count - 6; i += 3) {
                    var l3 = new BezierSubpath(pts[i], pts[i + 1], pts[i + 2], pts[i + 3]);
                    NIF.A(UKC.A(path), l3);
                }

                num2 = NJC.A(ref endParameter) * 3;
                list2.Clear();
                list2.Add(pts[num2]);
                list2.Add(pts[num2 + 1]);
                list2.Add(pts[num2 + 2]);
                list2.Add(pts[num2 + 3]);
                // The end segment is split with true, the opposite of the start split, so the
                // piece leading up to endParameter is kept.
                list3 = BezierPathBridge.SplitHalfEndingAtT(list2, (float)LJC.A(ref endParameter), true);
                if (list3.Count == 4) {
                    var l4 = new BezierSubpath(list3[0], list3[1], list3[2], list3[3]);
                    NIF.A(UKC.A(path), l4);
                }

                var list4 = new List<IxtadorPoint>();
                var value4 = PIF.A(endParameter, bezier);
                list4.Add(value4);
                var value5 = KFE.A(endAngle, IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                list4.Add(value5);
                NIF.A(UKC.A(path), new PolylineSubpath(list4));
                var l5 = CreateArcFromAngle(endAngle, !flag, arc);
                NIF.A(UKC.A(path), l5);
                results.Add(path);
            } else if (NJC.A(ref startParameter) == num && NJC.A(ref endParameter) == 0) {
                var path2 = (IxtadorPath)KS.A(IxtadorShapeType.Path);
                CAE.A(path2, BPC.A(value));
                var l6 = CreateArcToAngle(startAngle, flag, arc);
                NIF.A(UKC.A(path2), l6);
                var list5 = new List<IxtadorPoint>();
                var value6 = KFE.A(startAngle, IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                list5.Add(value6);
                var value7 = PIF.A(startParameter, bezier);
                list5.Add(value7);
                NIF.A(UKC.A(path2), new PolylineSubpath(list5));
                var num3 = NJC.A(ref startParameter) * 3;
                var list6 = new List<IxtadorPoint>();
                list6.Add(pts[num3]);
                list6.Add(pts[num3 + 1]);
                list6.Add(pts[num3 + 2]);
                list6.Add(pts[num3 + 3]);
                var list7 = BezierPathBridge.SplitHalfEndingAtT(list6, (float)LJC.A(ref startParameter), true);
                if (list7.Count == 4) {
                    IHF.A(list7);
                    var l7 = new BezierSubpath(list7[0], list7[1], list7[2], list7[3]);
                    NIF.A(UKC.A(path2), l7);
                }

                // num4 starts at the first point of the start segment and steps down by 3. Each
                // pass adds points num4 to num4-3 reversed. With num3 = 9 this adds segments 2 and
                // 1, and stops before segment 0, which the end split handles.
                for (var num4 = num3; num4 >= 6; num4 -= 3) {
                    var l8 = new BezierSubpath(pts[num4], pts[num4 - 1], pts[num4 - 2], pts[num4 - 3]);
                    NIF.A(UKC.A(path2), l8);
                }

                num3 = NJC.A(ref endParameter) * 3;
                list6.Clear();
                list6.Add(pts[num3]);
                list6.Add(pts[num3 + 1]);
                list6.Add(pts[num3 + 2]);
                list6.Add(pts[num3 + 3]);
                list7 = BezierPathBridge.SplitHalfEndingAtT(list6, (float)LJC.A(ref endParameter), false);
                if (list7.Count == 4) {
                    var l9 = new BezierSubpath(list7[0], list7[1], list7[2], list7[3]);
                    NIF.A(UKC.A(path2), l9);
                }

                var list8 = new List<IxtadorPoint>();
                var value8 = PIF.A(endParameter, bezier);
                list8.Add(value8);
                var value9 = KFE.A(endAngle, IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                list8.Add(value9);
                NIF.A(UKC.A(path2), new PolylineSubpath(list8));
                var l10 = CreateArcFromAngle(endAngle, !flag, arc);
                NIF.A(UKC.A(path2), l10);
                results.Add(path2);
            } else {
                // Any other placement of the parameters uses the BezierPathBridge helpers. flag2
                // and its negation set the direction of the pieces after startParameter and before
                // endParameter.
                var path3 = (IxtadorPath)KS.A(IxtadorShapeType.Path);
                CAE.A(path3, BPC.A(value));
                var l11 = CreateArcToAngle(startAngle, flag, arc);
                NIF.A(UKC.A(path3), l11);
                var list9 = new List<IxtadorPoint>();
                var value10 = KFE.A(startAngle, IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                list9.Add(value10);
                var value11 = PIF.A(startParameter, bezier);
                list9.Add(value11);
                NIF.A(UKC.A(path3), new PolylineSubpath(list9));
                var list10 = BezierPathBridge.GetSubpathsFromParameter(startParameter, flag2, bezier);
                for (var j = 0; j < list10.Count; j++) {
                    NIF.A(UKC.A(path3), list10[j]);
                }

                var list11 = BezierPathBridge.GetSubpathsToParameter(endParameter, !flag2, bezier);
                for (var k = 0; k < list11.Count; k++) {
                    NIF.A(UKC.A(path3), list11[k]);
                }

                var list12 = new List<IxtadorPoint>();
                var value12 = PIF.A(endParameter, bezier);
                list12.Add(value12);
                var value13 = KFE.A(endAngle, IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                list12.Add(value13);
                NIF.A(UKC.A(path3), new PolylineSubpath(list12));
                var l12 = CreateArcFromAngle(endAngle, !flag, arc);
                NIF.A(UKC.A(path3), l12);
                results.Add(path3);
            }

            return true;
        }

        /// <summary>
        /// Returns the arc piece from startAngle to endAngle that goes the long way round, so the
        /// swept size is always at least π. If the difference is under π in size, it is turned into
        /// its complement: start 0, end 1 gives sweep 1 - 2π ≈ -5.283. Equal angles give a full
        /// turn of +2π. A difference of π or more is kept as it is.
        /// </summary>
        private static EllipticalArcSubpath CreateArcBetween(float startAngle, float endAngle, IxtadorEllipticalArc arc) {
            var start = startAngle;
            var num = endAngle - startAngle;
            if (Math.Abs(num) < (float)Math.PI) {
                if (num > 0f) {
                    num -= (float)Math.PI * 2f;
                } else {
                    num += (float)Math.PI * 2f;
                }
            }

            return new EllipticalArcSubpath(start, num, QJC.A(arc), IKC.A(arc), SJC.A(arc), RJC.A(arc));
        }

        /// <summary>
        /// Bridges to a path selected by TKC.A in BridgeArcToPath. A Circle or Ellipse arc goes to
        /// BridgeClosedArcToClosedPath. Any other arc yields one open path, with arc endpoint, arc
        /// to endAngle, segment, the path from endParameter round to startParameter, segment, then
        /// arc from startAngle to the other endpoint.
        /// </summary>
        private static bool BridgeToClosedPath(IxtadorEllipticalArc arc, IxtadorPath path, float startAngle, float endAngle,
            bool fromArcEnd, PathParameter startParameter, PathParameter endParameter, List<IxtadorShape> results) {
            var flag = false;
            if (HOD.A(IOD.A(arc)) == IxtadorManipulatorType.Ellipse
                || HOD.A(IOD.A(arc)) == IxtadorManipulatorType.Circle) {
                flag = BridgeClosedArcToClosedPath(arc, path, startAngle, endAngle, startParameter, endParameter, results);
            } else {
                flag = true;
                var p = OM.A();
                var list = new List<Subpath>();
                var p2 = OM.A();
                var num = endAngle;
                var num2 = startAngle;
                // fromArcEnd picks which arc endpoint the path starts from. It must agree with the
                // !fromArcEnd passed to CreateArcToAngle below: when true, both use FJC.A(arc) +
                // CHC.A(arc).
                if (fromArcEnd) {
                    p2 = KFE.A(FJC.A(arc) + CHC.A(arc), IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                } else {
                    p2 = KFE.A(FJC.A(arc), IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                }

                var l = CreateArcToAngle(num, !fromArcEnd, arc);
                list.Add(l);
                var list2 = new List<IxtadorPoint>();
                var value = KFE.A(num, IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                list2.Add(value);
                var value2 = SIF.A(path, endParameter);
                list2.Add(value2);
                var l2 = new PolylineSubpath(list2);
                list.Add(l2);
                // Subpaths after endParameter are added first, then the TIF.A piece built from the
                // path's own subpaths, then the subpaths up to startParameter. This order carries
                // the outline round the far side of the path. p is passed by ref to both helper
                // calls.
                RIF.A(list, PathBridge.GetSubpathsFromParameter(endParameter, false, path, ref p));

                var l3 = TIF.A(RKC.A(path, SKC.A(UKC.A(path))));
                list.Add(l3);
                RIF.A(list, PathBridge.GetSubpathsToParameter(startParameter, true, path, ref p));

                var list3 = new List<IxtadorPoint>();
                var value3 = SIF.A(path, startParameter);
                list3.Add(value3);
                var value4 = KFE.A(num2, IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                list3.Add(value4);
                var l4 = new PolylineSubpath(list3);
                list.Add(l4);
                // Ends at the arc endpoint opposite p2. For example, fromArcEnd true starts at
                // FJC.A(arc) + CHC.A(arc) and ends here at FJC.A(arc).
                var l5 = CreateArcFromAngle(startAngle, fromArcEnd, arc);
                list.Add(l5);
                if (list.Count > 0 && p2 != null) {
                    // The new path comes from LKC.A(path) rather than KS.A, so it is derived from
                    // the source path. Its subpaths go through IHE.A before the collected pieces
                    // are appended, and its start point is set from p2 through MM.A on
                    // VOC.A(newPath).
                    var newPath = (IxtadorPath)LKC.A(path);
                    MM.A(VOC.A(newPath), p2);
                    IHE.A(UKC.A(newPath));
                    // false here, as in the other branches whose result is an open run between two
                    // arc endpoints.
                    MHE.A(newPath, false);
                    for (var i = 0; i < list.Count; i++) {
                        NIF.A(UKC.A(newPath), list[i]);
                    }

                    results.Add(newPath);
                }
            }

            return flag;
        }

        /// <summary>
        /// A Circle or Ellipse arc joined to a path selected as closed. It makes one path: arc long
        /// side from startAngle to endAngle, segment to endParameter, the path round past the TIF.A
        /// piece to startParameter. No segment from the startParameter point back to p2 is
        /// appended.
        /// </summary>
        private static bool BridgeClosedArcToClosedPath(IxtadorEllipticalArc arc, IxtadorPath path, float startAngle,
            float endAngle, PathParameter startParameter, PathParameter endParameter, List<IxtadorShape> results) {
            var flag = true;
            var p = OM.A();
            var list = new List<Subpath>();
            var p2 = OM.A();
            var num = endAngle;
            // p2 is the point at startAngle, so the path starts where the first arc piece starts.
            p2 = KFE.A(startAngle, IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
            var l = CreateArcBetween(startAngle, num, arc);
            list.Add(l);
            var list2 = new List<IxtadorPoint>();
            var value = KFE.A(num, IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
            list2.Add(value);
            var value2 = SIF.A(path, endParameter);
            list2.Add(value2);
            var l2 = new PolylineSubpath(list2);
            list.Add(l2);
            RIF.A(list, PathBridge.GetSubpathsFromParameter(endParameter, false, path, ref p));

            var l3 = TIF.A(RKC.A(path, SKC.A(UKC.A(path))));
            list.Add(l3);
            RIF.A(list, PathBridge.GetSubpathsToParameter(startParameter, true, path, ref p));

            if (list.Count > 0 && p2 != null) {
                var newPath = (IxtadorPath)LKC.A(path);
                MM.A(VOC.A(newPath), p2);
                IHE.A(UKC.A(newPath));
                // This branch passes true to MHE.A, unlike the open-result branches, which pass
                // false.
                MHE.A(newPath, true);
                for (var i = 0; i < list.Count; i++) {
                    NIF.A(UKC.A(newPath), list[i]);
                }

                results.Add(newPath);
            }

            return flag;
        }

        /// <summary>
        /// Bridges to a path not selected as closed. A Circle or Ellipse arc goes to
        /// BridgeClosedArcToOpenPath. Any other arc yields two open paths: arc endpoint to endAngle
        /// and across into the path from endParameter onward, then the path up to startParameter
        /// and across to startAngle and on to the other arc endpoint.
        /// </summary>
        private static bool BridgeToOpenPath(IxtadorEllipticalArc arc, IxtadorPath path, float startAngle, float endAngle,
            bool fromArcEnd, PathParameter startParameter, PathParameter endParameter, List<IxtadorShape> results) {
            var flag = false;
            if (HOD.A(IOD.A(arc)) == IxtadorManipulatorType.Ellipse
                || HOD.A(IOD.A(arc)) == IxtadorManipulatorType.Circle) {
                flag = BridgeClosedArcToOpenPath(arc, path, startAngle, endAngle, startParameter, endParameter, results);
            } else {
                flag = true;
                var p = OM.A();
                var list = new List<Subpath>();
                var p2 = OM.A();
                var num = endAngle;
                if (fromArcEnd) {
                    p2 = KFE.A(FJC.A(arc) + CHC.A(arc), IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                } else {
                    p2 = KFE.A(FJC.A(arc), IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                }

                var l = CreateArcToAngle(num, !fromArcEnd, arc);
                list.Add(l);
                var list2 = new List<IxtadorPoint>();
                var value = KFE.A(num, IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                list2.Add(value);
                var value2 = SIF.A(path, endParameter);
                list2.Add(value2);
                var l2 = new PolylineSubpath(list2);
                list.Add(l2);
                RIF.A(list, PathBridge.GetSubpathsFromParameter(endParameter, false, path, ref p));

                // The first path is finished and added before p2 is reused below, so its start has
                // already been taken from p2 through MM.A.
                if (list.Count > 0 && p2 != null) {
                    var newPath = (IxtadorPath)LKC.A(path);
                    MM.A(VOC.A(newPath), p2);
                    IHE.A(UKC.A(newPath));
                    MHE.A(newPath, false);
                    for (var i = 0; i < list.Count; i++) {
                        NIF.A(UKC.A(newPath), list[i]);
                    }

                    results.Add(newPath);
                }

                // Collects the second path's leading pieces. p is handed by ref to
                // GetSubpathsToParameter first, and only after that does MM.A(p2, p) feed p2 into
                // the second path's start.
                var list3 = new List<Subpath>();
                RIF.A(list3, PathBridge.GetSubpathsToParameter(startParameter, true, path, ref p));

                // Runs after the first path has used p2 and after GetSubpathsToParameter has had
                // p. Moving it earlier would change the first path's start point.
                MM.A(p2, p);
                var list4 = new List<IxtadorPoint>();
                var value3 = SIF.A(path, startParameter);
                list4.Add(value3);
                var value4 = KFE.A(startAngle, IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                list4.Add(value4);
                var l3 = new PolylineSubpath(list4);
                list3.Add(l3);
                var l4 = CreateArcFromAngle(startAngle, fromArcEnd, arc);
                list3.Add(l4);
                if (list3.Count > 0 && p2 != null) {
                    var path2 = (IxtadorPath)LKC.A(path);
                    MM.A(VOC.A(path2), p2);
                    IHE.A(UKC.A(path2));
                    MHE.A(path2, false);
                    for (var j = 0; j < list3.Count; j++) {
                        NIF.A(UKC.A(path2), list3[j]);
                    }

                    results.Add(path2);
                }
            }

            return flag;
        }

        /// <summary>
        /// A Circle or Ellipse arc joined to an open path gives one open path: the path up to
        /// startParameter, across to startAngle, the arc's long side to endAngle, across to
        /// endParameter, and the rest of the path.
        /// </summary>
        private static bool BridgeClosedArcToOpenPath(IxtadorEllipticalArc arc, IxtadorPath path, float startAngle,
            float endAngle, PathParameter startParameter, PathParameter endParameter, List<IxtadorShape> results) {
            var flag = true;
            var p = OM.A();
            var p2 = OM.A();
            var list = new List<Subpath>();
            // This runs before MM.A(p2, p), so the start point taken from p reflects this by-ref
            // call.
            RIF.A(list, PathBridge.GetSubpathsToParameter(startParameter, true, path, ref p));

            MM.A(p2, p);
            var num = endAngle;
            var x = startAngle;
            var list2 = new List<IxtadorPoint>();
            var value = SIF.A(path, startParameter);
            list2.Add(value);
            var value2 = KFE.A(x, IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
            list2.Add(value2);
            var l = new PolylineSubpath(list2);
            list.Add(l);
            // The long side is kept because CreateArcBetween never returns a sweep under π in
            // size.
            var l2 = CreateArcBetween(x, num, arc);
            list.Add(l2);
            var list3 = new List<IxtadorPoint>();
            var value3 = KFE.A(num, IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
            list3.Add(value3);
            var value4 = SIF.A(path, endParameter);
            list3.Add(value4);
            var l3 = new PolylineSubpath(list3);
            list.Add(l3);
            RIF.A(list, PathBridge.GetSubpathsFromParameter(endParameter, false, path, ref p));

            if (list.Count > 0 && p2 != null) {
                var newPath = (IxtadorPath)LKC.A(path);
                MM.A(VOC.A(newPath), p2);
                IHE.A(UKC.A(newPath));
                MHE.A(newPath, false);
                for (var i = 0; i < list.Count; i++) {
                    NIF.A(UKC.A(newPath), list[i]);
                }

                results.Add(newPath);
            }

            return flag;
        }

        /// <summary>
        /// Bridges an arc with itself. Both picked points are taken through the same
        /// IKC.A/QJC.A-based steps and LAE.A. Only when BTD.A accepts both values with FJC.A and
        /// CHC.A are the two lines built and their crossings with the arc used to cut it. Otherwise
        /// nothing is added and false is returned.
        /// </summary>
        private static bool BridgeSelf(IxtadorEllipticalArc arc, IxtadorPoint firstPoint, IxtadorPoint secondPoint, float width,
            List<IxtadorShape> results) {
            var flag = false;
            // BPC.A is applied to each point before ZL.A and AAE.A, and only the result of BPC.A
            // is passed on to those calls.
            var point = BPC.A(firstPoint);
            ZL.A(point, -IKC.A(arc));
            AAE.A(point, -LK.A(QJC.A(arc)), -KK.A(QJC.A(arc)));
            var point2 = BPC.A(secondPoint);
            ZL.A(point2, -IKC.A(arc));
            AAE.A(point2, -LK.A(QJC.A(arc)), -KK.A(QJC.A(arc)));
            var num = (float)LAE.A(point, SJC.A(arc), SJC.A(arc) * RJC.A(arc));
            var num2 = (float)LAE.A(point2, SJC.A(arc), SJC.A(arc) * RJC.A(arc));
            if (BTD.A(num, FJC.A(arc), CHC.A(arc))
                && BTD.A(num2, FJC.A(arc), CHC.A(arc))) {
                var lineEquation = LIF.A(firstPoint, secondPoint, width);
                var lineEquation2 = LIF.A(firstPoint, secondPoint, -width);
                var list = new List<float>();
                var list2 = new List<float>();
                // Succeeds only when each line crosses the arc exactly twice. That guarantees
                // SplitArc's check of at least two angles per list passes.
                flag = FindIntersectionAngles(arc, lineEquation, lineEquation2, list, list2);
                if (flag) {
                    var res = SplitArc(arc, list, list2, results);
                }
            }

            return flag;
        }

        /// <summary>
        /// Orders both angle lists with QIB.A, reverses them when CHC.A(arc) is negative, then
        /// picks which list leads. If ESD.A places firstAngles[0] within the sweep from FJC.A(arc)
        /// to secondAngles[0], the lists are passed as given. Otherwise they are swapped, so
        /// AddArcPieces always receives first the list that ESD.A found in that span.
        /// </summary>
        private static bool SplitArc(IxtadorEllipticalArc arc, List<float> firstAngles, List<float> secondAngles,
            List<IxtadorShape> results) {
            var flag = false;
            if (firstAngles.Count >= 2 && secondAngles.Count >= 2) {
                QIB.A(firstAngles);
                QIB.A(secondAngles);
                // The lists are reversed so that index order follows the arc's direction when
                // CHC.A(arc) is negative.
                if (CHC.A(arc) < 0f) {
                    firstAngles.Reverse();
                    secondAngles.Reverse();
                }

                flag = true;
                var num = FJC.A(arc);
                var num2 = EJC.A(secondAngles[0]);
                // The sweep goes from the raw FJC.A(arc) to the EJC.A value of secondAngles[0],
                // turning in the direction of CHC.A(arc)'s sign (see ComputeSweep).
                var num3 = ComputeSweep(num, num2, CHC.A(arc) > 0f);
                if (ESD.A(firstAngles[0], num, num3)) {
                    AddArcPieces(arc, firstAngles, secondAngles, results);
                } else {
                    AddArcPieces(arc, secondAngles, firstAngles, results);
                }
            }

            return flag;
        }

        /// <summary>
        /// Cuts the arc into two paths. If ESD.A finds firstAngles[1] also within the span before
        /// secondAngles[0], each list's two angles bound one arc piece, and both paths pass true to
        /// MHE.A. Otherwise the first path runs from the arc's start to firstAngles[0], crosses
        /// straight to firstAngles[1], and goes on to the arc's end, and the second path is the
        /// piece between the secondAngles pair.
        /// </summary>
        private static void AddArcPieces(IxtadorEllipticalArc arc, List<float> firstAngles, List<float> secondAngles,
            List<IxtadorShape> results) {
            var flag = CHC.A(arc) > 0f;
            var num = FJC.A(arc);
            var num2 = EJC.A(secondAngles[0]);
            var num3 = ComputeSweep(num, num2, CHC.A(arc) > 0f);
            IxtadorPath ixtadorPath;
            if (ESD.A(firstAngles[1], num, num3)) {
                ixtadorPath = (IxtadorPath)KS.A(IxtadorShapeType.Path);
                var num4 = EJC.A(firstAngles[0]);
                num2 = EJC.A(firstAngles[1]);
                // Each piece's sweep is measured in the arc's own direction, so it lies in [0, 2π)
                // when CHC.A(arc) > 0 and in (-2π, 0] otherwise.
                num3 = ComputeSweep(num4, num2, flag);
                var p = KFE.A(num4, IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                CAE.A(ixtadorPath, BPC.A(p));
                var l = new EllipticalArcSubpath(num4, num3, QJC.A(arc), IKC.A(arc), SJC.A(arc), RJC.A(arc));
                NIF.A(UKC.A(ixtadorPath), l);
                MHE.A(ixtadorPath, true);
                var ixtadorPath2 = (IxtadorPath)KS.A(IxtadorShapeType.Path);
                num4 = EJC.A(secondAngles[0]);
                num2 = EJC.A(secondAngles[1]);
                num3 = ComputeSweep(num4, num2, flag);
                p = KFE.A(num4, IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                CAE.A(ixtadorPath2, BPC.A(p));
                var l2 = new EllipticalArcSubpath(num4, num3, QJC.A(arc), IKC.A(arc), SJC.A(arc), RJC.A(arc));
                NIF.A(UKC.A(ixtadorPath2), l2);
                MHE.A(ixtadorPath2, true);
                results.Add(ixtadorPath);
                results.Add(ixtadorPath2);
                return;
            }

            // The first path holds the arc's two outer parts joined by a straight segment between
            // the firstAngles points. It is not passed to MHE.A.
            IxtadorPath ixtadorPath3 = (IxtadorPath)KS.A(IxtadorShapeType.Path);
            var num5 = EJC.A(FJC.A(arc));
            num2 = EJC.A(firstAngles[0]);
            num3 = ComputeSweep(num5, num2, flag);
            var p2 = KFE.A(num5, IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
            CAE.A(ixtadorPath3, BPC.A(p2));
            var l3 = new EllipticalArcSubpath(num5, num3, QJC.A(arc), IKC.A(arc), SJC.A(arc), RJC.A(arc));
            NIF.A(UKC.A(ixtadorPath3), l3);
            // The polyline vertices come from the firstAngles values as stored, while the arc
            // pieces around them use EJC.A of the same angles.
            var list = new List<IxtadorPoint>();
            var value = KFE.A(firstAngles[0], IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
            var value2 = KFE.A(firstAngles[1], IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
            list.Add(value);
            list.Add(value2);
            var l4 = new PolylineSubpath(list);
            NIF.A(UKC.A(ixtadorPath3), l4);
            num2 = EJC.A(firstAngles[1]);
            // num now holds the EJC.A value of FJC.A(arc) + CHC.A(arc), so the last piece runs
            // from firstAngles[1] to that angle.
            num = EJC.A(FJC.A(arc) + CHC.A(arc));
            num3 = ComputeSweep(num2, num, flag);
            var l5 = new EllipticalArcSubpath(num2, num3, QJC.A(arc), IKC.A(arc), SJC.A(arc), RJC.A(arc));
            NIF.A(UKC.A(ixtadorPath3), l5);
            IxtadorPath ixtadorPath4 = (IxtadorPath)KS.A(IxtadorShapeType.Path);
            num5 = EJC.A(secondAngles[0]);
            num2 = EJC.A(secondAngles[1]);
            num3 = ComputeSweep(num5, num2, flag);
            p2 = KFE.A(num5, IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
            CAE.A(ixtadorPath4, BPC.A(p2));
            var l6 = new EllipticalArcSubpath(num5, num3, QJC.A(arc), IKC.A(arc), SJC.A(arc), RJC.A(arc));
            NIF.A(UKC.A(ixtadorPath4), l6);
            MHE.A(ixtadorPath4, true);
            results.Add(ixtadorPath3);
            results.Add(ixtadorPath4);
        }

        /// <summary>
        /// Signed sweep from startAngle to endAngle in one chosen direction. positive gives a value
        /// in [0, 2π), and otherwise a value in (-2π, 0]. For example, start 1, end 0.5, positive
        /// gives 0.5 + 2π - 1 ≈ 5.783. Equal angles give 0.
        /// </summary>
        private static float ComputeSweep(float startAngle, float endAngle, bool positive) {
            var result = 0f;
            result = NormalizeAngle(endAngle, startAngle, positive) - startAngle;
            return result;
        }

        /// <summary>
        /// LKF.A fills a temporary list for each line. Output lists are filled only when both lines
        /// give exactly two angles. A tangent or missing line leaves the outputs untouched and
        /// returns false.
        /// </summary>
        private static bool FindIntersectionAngles(IxtadorEllipticalArc arc, LineEquation firstLine, LineEquation secondLine,
            List<float> firstAngles, List<float> secondAngles) {
            var flag = false;
            var list = new List<float>();
            var list2 = new List<float>();
            LKF.A(firstLine, arc, true, list);
            LKF.A(secondLine, arc, true, list2);
            // Requiring exactly two crossings per line gives SplitArc and AddArcPieces their four
            // indices 0 and 1 in each list.
            if (list.Count == 2 && list2.Count == 2) {
                NormalizeAnglesToArc(list, arc);
                NormalizeAnglesToArc(list2, arc);
                flag = true;
                firstAngles.AddRange(list);
                secondAngles.AddRange(list2);
            }

            return flag;
        }

        /// <summary>
        /// Shifts angle by whole turns of 2π into a window of width 2π bounded by reference.
        /// positive gives [reference, reference + 2π), and otherwise (reference - 2π, reference].
        /// For example, angle 7, reference 0, positive drops to 0.717 then to -5.566, then rises
        /// back to 0.717. Each loop moves one 2π step per pass.
        /// </summary>
        private static float NormalizeAngle(float angle, float reference, bool positive) {
            // The first loop overshoots below reference and the second brings the value back up,
            // which fixes the lower bound. The other branch does the same in reverse.
            if (positive) {
                while (angle > reference) {
                    angle -= (float)Math.PI * 2f;
                }

                while (angle < reference) {
                    angle += (float)Math.PI * 2f;
                }
            } else {
                while (angle < reference) {
                    angle += (float)Math.PI * 2f;
                }

                while (angle > reference) {
                    angle -= (float)Math.PI * 2f;
                }
            }

            return angle;
        }

        /// <summary>
        /// Brings every angle into the window starting at EJC.A(FJC.A(arc)), in the direction given
        /// by the sign of CHC.A(arc), then orders the list with QIB.A. Both branches run the same
        /// loop; only the direction value passed to NormalizeAngle differs.
        /// </summary>
        private static void NormalizeAnglesToArc(List<float> angles, IxtadorEllipticalArc arc) {
            var num = EJC.A(FJC.A(arc));
            var num2 = 0f;
            var flag = CHC.A(arc) > 0f;
            if (flag) {
                for (var i = 0; i < angles.Count; i++) {
                    num2 = angles[i];
                    angles[i] = NormalizeAngle(num2, num, flag);
                }
            } else {
                for (var j = 0; j < angles.Count; j++) {
                    num2 = angles[j];
                    angles[j] = NormalizeAngle(num2, num, flag);
                }
            }

            QIB.A(angles);
        }

        /// <summary>
        /// Public entry point. When shape is the arc itself (compared with ==), the self bridge
        /// cuts the arc. Otherwise BridgeToShape joins it to the other shape. The result is
        /// whatever the chosen routine returns, and any paths are appended to results.
        /// </summary>
        public static bool CreateBridge(IxtadorEllipticalArc arc, IxtadorShape shape, IxtadorPoint firstPoint, IxtadorPoint secondPoint,
            float width, List<IxtadorShape> results) {
            var flag = false;
            if (arc == shape) {
                flag = BridgeSelf(arc, firstPoint, secondPoint, width, results);
            } else {
                flag = BridgeToShape(arc, shape, firstPoint, secondPoint, width, results);
            }

            return flag;
        }

        /// <summary>
        /// Finds the pair of crossing angles, one from each line, that sits around the picked
        /// point. Both outputs are 0 and the result is false unless BTD.A accepts the point's LAE.A
        /// value and both lines cross the arc.
        /// </summary>
        public static bool TryGetBridgeAngles(IxtadorEllipticalArc arc, IxtadorPoint point, LineEquation firstLine,
            LineEquation secondLine, out float startAngle, out float endAngle) {
            var result = false;
            startAngle = 0f;
            endAngle = 0f;
            // The point is taken through IOC.A with the negated IKC.A(arc) and QJC.A(arc), then
            // AAE.A. BridgeSelf instead uses ZL.A with only the negated IKC.A(arc) in this first
            // step.
            var localPoint = BPC.A(point);
            IOC.A(localPoint, -IKC.A(arc), QJC.A(arc));
            AAE.A(localPoint, -LK.A(QJC.A(arc)), -KK.A(QJC.A(arc)));
            var num = (float)LAE.A(localPoint, SJC.A(arc), SJC.A(arc) * RJC.A(arc));
            if (BTD.A(num, FJC.A(arc), CHC.A(arc))) {
                var list = new List<float>();
                var list2 = new List<float>();
                LKF.A(firstLine, arc, true, list);
                LKF.A(secondLine, arc, true, list2);
                // Both lines must cross the arc at least once, and LKF.A fills each list
                // separately. The angles are then normalized with EJC.A and ordered by QIB.A
                // before the pairs are compared.
                if (list.Count > 0 && list2.Count > 0) {
                    var num2 = EJC.A(num);
                    NormalizeAngles(list);
                    NormalizeAngles(list2);
                    var num3 = -1;
                    var num4 = -1;
                    var num5 = float.MaxValue;
                    // Every pair (i, j) is tried. A pair qualifies when ESD.A places the point's
                    // angle num2 within the span from list[i] with sweep XLF.A(list2[j] -
                    // list[i]). The qualifying pair with the smallest absolute span wins, and on a
                    // tie the pair found first in i-then-j order is kept, because the test uses a
                    // strict <.
                    for (var i = 0; i < list.Count; i++) {
                        for (var j = 0; j < list2.Count; j++) {
                            var num6 = XLF.A(list2[j] - list[i]);
                            if (ESD.A(num2, list[i], num6) && Math.Abs(num6) < num5) {
                                num3 = i;
                                num4 = j;
                                num5 = Math.Abs(num6);
                            }
                        }
                    }

                    // The indices stay -1 when no pair qualifies, so the method returns false even
                    // though both lines crossed the arc.
                    if (num3 >= 0 && num4 >= 0) {
                        startAngle = list[num3];
                        endAngle = list2[num4];
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// True when firstAngle is met before secondAngle going from FJC.A(arc) in the direction of
        /// CHC.A(arc)'s sign. When CHC.A(arc) &gt; 0, both angles are moved into [FJC, FJC + 2π)
        /// and true means first &lt; second; otherwise both go into (FJC - 2π, FJC] and true means
        /// first &gt; second. For example, FJC 0, positive, first -1 becomes 5.283 and second stays
        /// 1, giving false. Equal angles give false.
        /// </summary>
        public static bool IsInArcOrder(float firstAngle, float secondAngle, IxtadorEllipticalArc arc) {
            var result = false;
            if (CHC.A(arc) > 0f) {
                while (firstAngle > FJC.A(arc)) {
                    firstAngle -= (float)Math.PI * 2f;
                }

                while (firstAngle < FJC.A(arc)) {
                    firstAngle += (float)Math.PI * 2f;
                }

                while (secondAngle > FJC.A(arc)) {
                    secondAngle -= (float)Math.PI * 2f;
                }

                while (secondAngle < FJC.A(arc)) {
                    secondAngle += (float)Math.PI * 2f;
                }

                if (firstAngle < secondAngle) {
                    result = true;
                }
            } else {
                while (firstAngle < FJC.A(arc)) {
                    firstAngle += (float)Math.PI * 2f;
                }

                while (firstAngle > FJC.A(arc)) {
                    firstAngle -= (float)Math.PI * 2f;
                }

                while (secondAngle < FJC.A(arc)) {
                    secondAngle += (float)Math.PI * 2f;
                }

                while (secondAngle > FJC.A(arc)) {
                    secondAngle -= (float)Math.PI * 2f;
                }

                if (firstAngle > secondAngle) {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the arc piece that starts at angle and ends at one endpoint of arc. useStart
        /// true targets FJC.A(arc) and false targets FJC.A(arc) + CHC.A(arc). The direction is
        /// chosen so the piece stays on the arc's extent. For example, FJC 0, CHC 2, angle 1:
        /// useStart true gives sweep -1 (back to 0), and false gives sweep +1 (on to 2).
        /// </summary>
        public static EllipticalArcSubpath CreateArcFromAngle(float angle, bool useStart, IxtadorEllipticalArc arc) {
            var flag = CHC.A(arc) < 0f;
            var num = FJC.A(arc);
            if (!useStart) {
                num = FJC.A(arc) + CHC.A(arc);
                flag = CHC.A(arc) > 0f;
            }

            // The endpoint is shifted by whole turns into [angle, angle + 2π) when flag is true,
            // and into (angle - 2π, angle] otherwise, so num - angle has the sign flag chose.
            if (flag) {
                while (num > angle) {
                    num -= (float)Math.PI * 2f;
                }

                while (num < angle) {
                    num += (float)Math.PI * 2f;
                }
            } else {
                while (num < angle) {
                    num += (float)Math.PI * 2f;
                }

                while (num > angle) {
                    num -= (float)Math.PI * 2f;
                }
            }

            var num2 = num - angle;
            return new EllipticalArcSubpath(angle, num2, QJC.A(arc), IKC.A(arc), SJC.A(arc), RJC.A(arc));
        }

        /// <summary>
        /// Returns the arc piece that starts at an endpoint of arc (FJC.A(arc) when useStart is
        /// true, otherwise FJC.A(arc) + CHC.A(arc)) and ends at angle. Here angle is the value
        /// moved by whole turns. For example, FJC 0, CHC 2, angle 1: useStart true gives start 0,
        /// sweep +1, and false gives start 2, sweep -1.
        /// </summary>
        public static EllipticalArcSubpath CreateArcToAngle(float angle, bool useStart, IxtadorEllipticalArc arc) {
            var flag = CHC.A(arc) > 0f;
            var num = FJC.A(arc);
            if (!useStart) {
                num = FJC.A(arc) + CHC.A(arc);
                flag = CHC.A(arc) < 0f;
            }

            if (flag) {
                while (angle > num) {
                    angle -= (float)Math.PI * 2f;
                }

                while (angle < num) {
                    angle += (float)Math.PI * 2f;
                }
            } else {
                while (angle < num) {
                    angle += (float)Math.PI * 2f;
                }

                while (angle > num) {
                    angle -= (float)Math.PI * 2f;
                }
            }

            var num2 = angle - num;
            return new EllipticalArcSubpath(num, num2, QJC.A(arc), IKC.A(arc), SJC.A(arc), RJC.A(arc));
        }

        /// <summary>
        /// Joins an arc to a Bezier path. A Circle or Ellipse arc gives one path through the
        /// Bezier's outer parts and the arc's long side. Otherwise, when DSD.A(bezier) is true, the
        /// work goes to BridgeArcToClosedBezier, and in any other case two open paths are built,
        /// each with one Bezier part and one arc end.
        /// </summary>
        public static bool BridgeArcToBezier(IxtadorEllipticalArc arc, IxtadorBezierPath bezier, float startAngle, float endAngle,
            BezierParameter startParameter, BezierParameter endParameter, List<IxtadorShape> results) {
            var flag = false;
            var flag2 = IsInArcOrder(startAngle, endAngle, arc);
            var flag3 = false;
            // flag3 is true when QIF.A puts startParameter at or before endParameter. It selects
            // the Bezier end the output starts from and the direction of the pieces on each side.
            if (QIF.A(ref startParameter, endParameter) <= 0) {
                flag3 = true;
            }

            IxtadorPoint value;
            // With flag3, output starts at the Bezier's first point and otherwise at its last
            // point, so the piece up to startParameter begins at that end.
            if (flag3) {
                value = BPC.A(AKC.A(bezier)[0]);
            } else {
                var pts = AKC.A(bezier);
                value = BPC.A(pts[pts.Count - 1]);
            }

            // Circle or Ellipse arc: the path runs from the Bezier end to startParameter, across
            // to startAngle, along CreateArcBetween's long side to endAngle, back across to
            // endParameter, and through the remaining Bezier pieces.
            if (HOD.A(IOD.A(arc)) == IxtadorManipulatorType.Circle
                || HOD.A(IOD.A(arc)) == IxtadorManipulatorType.Ellipse) {
                var path = (IxtadorPath)KS.A(IxtadorShapeType.Path);
                CAE.A(path, BPC.A(value));
                var list = BezierPathBridge.GetSubpathsToParameter(startParameter, flag3, bezier);
                for (var i = 0; i < list.Count; i++) {
                    NIF.A(UKC.A(path), list[i]);
                }

                var list2 = new List<IxtadorPoint>();
                var value2 = PIF.A(startParameter, bezier);
                list2.Add(value2);
                var value3 = KFE.A(startAngle, IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                list2.Add(value3);
                var l = new PolylineSubpath(list2);
                NIF.A(UKC.A(path), l);
                var l2 = CreateArcBetween(startAngle, endAngle, arc);
                NIF.A(UKC.A(path), l2);
                var list3 = new List<IxtadorPoint>();
                var value4 = KFE.A(endAngle, IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                list3.Add(value4);
                var value5 = PIF.A(endParameter, bezier);
                list3.Add(value5);
                var l3 = new PolylineSubpath(list3);
                NIF.A(UKC.A(path), l3);
                var list4 = BezierPathBridge.GetSubpathsFromParameter(endParameter, !flag3, bezier);
                for (var j = 0; j < list4.Count; j++) {
                    NIF.A(UKC.A(path), list4[j]);
                }

                // MHE.A gets true only when DSD.A(bezier) holds; otherwise MHE.A is not called on
                // this path.
                if (DSD.A(bezier)) {
                    MHE.A(path, true);
                }

                results.Add(path);
                flag = true;
            } else if (DSD.A(bezier)) {
                flag = BridgeArcToClosedBezier(arc, bezier, startAngle, endAngle, startParameter, endParameter, results);
            } else {
                // Neither case above applies. path2 holds the Bezier part before startParameter
                // and the arc from startAngle to the arc endpoint selected by flag2.
                var path2 = (IxtadorPath)KS.A(IxtadorShapeType.Path);
                CAE.A(path2, BPC.A(value));
                var list5 = BezierPathBridge.GetSubpathsToParameter(startParameter, flag3, bezier);
                for (var k = 0; k < list5.Count; k++) {
                    NIF.A(UKC.A(path2), list5[k]);
                }

                var list6 = new List<IxtadorPoint>();
                var value6 = PIF.A(startParameter, bezier);
                list6.Add(value6);
                var value7 = KFE.A(startAngle, IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                list6.Add(value7);
                var l4 = new PolylineSubpath(list6);
                NIF.A(UKC.A(path2), l4);
                var l5 = CreateArcFromAngle(startAngle, flag2, arc);
                NIF.A(UKC.A(path2), l5);
                // path3 starts at the opposite arc endpoint. value is reassigned so that it
                // matches where CreateArcToAngle(endAngle, !flag2, arc) begins, and the path then
                // runs across to endParameter and through the rest of the Bezier.
                var path3 = (IxtadorPath)KS.A(IxtadorShapeType.Path);
                if (flag2) {
                    value = KFE.A(FJC.A(arc) + CHC.A(arc), IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                } else {
                    value = KFE.A(FJC.A(arc), IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                }

                CAE.A(path3, BPC.A(value));
                var l6 = CreateArcToAngle(endAngle, !flag2, arc);
                NIF.A(UKC.A(path3), l6);
                var list7 = new List<IxtadorPoint>();
                var value8 = KFE.A(endAngle, IKC.A(arc), SJC.A(arc), SJC.A(arc) * RJC.A(arc), QJC.A(arc));
                list7.Add(value8);
                var value9 = PIF.A(endParameter, bezier);
                list7.Add(value9);
                var l7 = new PolylineSubpath(list7);
                NIF.A(UKC.A(path3), l7);
                var list8 = BezierPathBridge.GetSubpathsFromParameter(endParameter, !flag3, bezier);
                for (var l = 0; l < list8.Count; l++) {
                    NIF.A(UKC.A(path3), list8[l]);
                }

                results.Add(path2);
                results.Add(path3);
                flag = true;
            }

            return flag;
        }

        /// <summary>
        /// Orders the inputs, works out which arc end the output starts from, then passes to the
        /// closed or open builder according to TKC.A(path).
        /// </summary>
        public static bool BridgeArcToPath(IxtadorEllipticalArc arc, IxtadorPath path, float startAngle, float endAngle,
            PathParameter startParameter, PathParameter endParameter, List<IxtadorShape> results) {
            var flag = false;
            var flag2 = false;
            var num = BJF.A(ref startParameter, endParameter);
            // When BJF.A puts startParameter after endParameter, both parameters and both angles
            // are swapped together, so each angle stays paired with the parameter found by the
            // same line.
            if (num > 0) {
                var pathParameter = startParameter;
                startParameter = endParameter;
                endParameter = pathParameter;
                var num2 = startAngle;
                startAngle = endAngle;
                endAngle = num2;
            }

            // fromArcEnd is true when startAngle ≤ endAngle on an arc with positive CHC.A, or
            // startAngle > endAngle otherwise. For example, CHC 1.5, start 0.2, end 0.9 gives
            // true. A CHC.A of exactly 0 counts as not positive.
            num = startAngle.CompareTo(endAngle);
            var flag3 = CHC.A(arc) > 0f;
            if ((flag3 && num <= 0) || (!flag3 && num > 0)) {
                flag2 = true;
            }

            if (TKC.A(path)) {
                flag = BridgeToClosedPath(arc, path, startAngle, endAngle, flag2, startParameter, endParameter, results);
            } else {
                flag = BridgeToOpenPath(arc, path, startAngle, endAngle, flag2, startParameter, endParameter, results);
            }

            return flag;
        }

        /// <summary>
        /// Replaces each angle with its EJC.A value, then orders the list with QIB.A. The list is
        /// changed in place, and an empty list is left as it is.
        /// </summary>
        public static void NormalizeAngles(List<float> angles) {
            for (var i = 0; i < angles.Count; i++) {
                var num = EJC.A(angles[i]);
                angles[i] = num;
            }

            QIB.A(angles);
        }
    }
}
