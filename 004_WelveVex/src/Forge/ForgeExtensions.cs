/*
 * Joins open shapes whose endpoints lie within a gap width of one another, or closes a single
 * shape whose own two ends nearly meet. _calculateIntersectionPolygon first sorts the input. Each
 * open shape with latent endpoints is registered in a TwoDTree as a linked IN/OUT element pair.
 * Every other shape is reported unchanged. It then walks chains: around the current shape's
 * endpoints it looks for the nearest unused element within gapWidth, marks that element's shape as
 * used, and hands both shapes to a connect step whose result becomes the current shape. When no
 * partner joins, the shape goes through an extension step, and the walk moves on to the matched
 * target or to the next unused tree element. The Used flags on paired elements are the shared
 * state that keeps a shape from being joined twice.
 */
using System;
using System.Collections.Generic;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.DataStructures;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;

namespace Forge
{
    internal sealed partial class ForgeExtensions
    {
        /// <summary>
        /// Makes a path's two open ends meet where its first and last subpaths cross, returning the
        /// rebuilt path or null. Work happens on a copy of path. Linear/linear, linear/arc,
        /// arc/linear and arc/arc pairings of first and last subpath are handled. A crossing
        /// qualifies only if it lies within gapWidth of both open ends. In the arc cases, several
        /// crossings can qualify; the one kept has the smallest IntersectionDistance below 1.2e-4
        /// and yields pieces that pass IsSubarc.
        /// </summary>
        private static IxtadorPath TrimArcPath(IxtadorPath path, float gapWidth)
        {
            // Holds the candidate built for the current crossing; only candidates promoted into
            // extendedPath are returned.
            IxtadorPath trimmedPath = null;

            // Every SetShape below writes into this one list, and each candidate path is assembled
            // from it.
            var pathCopySubpaths = path.CopyShape().Subpaths;

            IxtadorPath extendedPath = null;
            // Acceptance ceiling and running best at once: an arc-case candidate must have
            // IntersectionDistance below this value, which then drops to that distance. The
            // linear/linear case does not consult it.
            var minimumDistance = 1.2e-4f;

            // The first subpath is the one whose start is moved; the last subpath is the one whose
            // end is moved.
            if (pathCopySubpaths[0].SubpathType == SubpathType.Linear)
            {
                if (pathCopySubpaths[pathCopySubpaths.Count - 1].SubpathType == SubpathType.Linear)
                {
                    // "base" is the last subpath and "test" the first, so the crossing is between
                    // test's first segment and base's last segment.
                    var baseSubpath = (IxtadorPolyline)CopySubpath(path, pathCopySubpaths.Count - 1);
                    var testSubpath = (IxtadorPolyline)CopySubpath(path, 0);

                    IxtadorPoint intersectionPoint = new IxtadorPoint();
                    // The two points given per side are the first two points of the first polyline
                    // and the last two points of the last polyline; any result other than
                    // NoIntersection goes on to the distance checks.
                    if (Ixtador.Framework.Algorithms.IntersectionOperations.TryComputeIntersectionPoints(testSubpath[0], testSubpath[1],
                                                             baseSubpath[baseSubpath.Count - 2], baseSubpath[baseSubpath.Count - 1],
                                                             intersectionPoint) != IntersectionTypes.NoIntersection)
                    {
                        // Both the first polyline's start and the last polyline's end must be
                        // within gapWidth of the crossing, so only small gaps are closed.
                        if (IxtadorPoint2D.EuclideanDistance(intersectionPoint, testSubpath[0]) < gapWidth)
                        {
                            if (IxtadorPoint2D.EuclideanDistance(intersectionPoint, baseSubpath[baseSubpath.Count - 1]) < gapWidth)
                            {
                                // Both coincidence values must be below 1.0f before either end is
                                // moved.
                                var distAtTestPolyline0 = IxtadorPoint2D.CoincidenceDistances(intersectionPoint, testSubpath[0], testSubpath[1]);
                                var distAtBasePolylineEnd = IxtadorPoint2D.CoincidenceDistances(intersectionPoint, baseSubpath[baseSubpath.Count - 2], baseSubpath[baseSubpath.Count - 1]);
                                if (distAtTestPolyline0 < 1.0f)
                                {
                                    if (distAtBasePolylineEnd < 1.0f)
                                    {
                                        // Remove-then-insert at index 0 swaps the start point for
                                        // the crossing while keeping the point count unchanged.
                                        testSubpath.RemovePoint(0);
                                        testSubpath.InsertPoint(0, intersectionPoint);
                                        pathCopySubpaths[0].SetShape(testSubpath);

                                        // Same swap at the tail: the last point becomes the
                                        // crossing, so both ends now coincide.
                                        baseSubpath.RemovePoint(baseSubpath.Count - 1);
                                        baseSubpath.AddPoint(intersectionPoint);
                                        pathCopySubpaths[pathCopySubpaths.Count - 1].SetShape(baseSubpath);

                                        // A straight pair gives a single crossing, so the path is
                                        // taken directly without the minimumDistance comparison
                                        // used in the arc cases.
                                        extendedPath = (IxtadorPath)IxtadorShapeFactory.CreateShape(IxtadorShapeType.IxtadorPath);
                                        ForgeExtensions.AddSubpaths(extendedPath, pathCopySubpaths);
                                        // The path now begins at the shared crossing point rather
                                        // than at the original start.
                                        extendedPath.StartPoint = new IxtadorPoint(intersectionPoint);
                                        extendedPath.YInverted = false;
                                    }
                                }
                            }
                        }
                    }
                }
                else if (pathCopySubpaths[pathCopySubpaths.Count - 1].SubpathType == SubpathType.EllipticalArc)
                {
                    // The first subpath is a polyline and the last is an arc: the crossing is
                    // between the polyline's first segment and the arc.
                    var baseArc = (IxtadorEllipticalArc)CopySubpath(path, pathCopySubpaths.Count - 1);
                    var testSubpath = (IxtadorPolyline)CopySubpath(path, 0);
                    // testPolyline is the copy that gets edited; testSubpath stays as it was so
                    // IntersectionDistance can compare before and after.
                    var testPolyline = (IxtadorPolyline)testSubpath.CopyShape();

                    // An arc with zero sweep has no points to intersect, so it is skipped.
                    if (baseArc.IncludedAngle != 0)
                    {
                        // At least two points are needed to form the first segment as a line.
                        if (testPolyline.Count > 1)
                        {
                            var line = (IxtadorLine)IxtadorShapeFactory.CreateShape(IxtadorShapeType.IxtadorLine);
                            line.StartPoint.CopyFrom(testPolyline[0]);
                            line.EndPoint.CopyFrom(testPolyline[1]);

                            var intersections = new List<float>();
                            // Fills intersections with float values; each is later passed to
                            // GetPoint as an angle on baseArc.
                            TryComputeIntersectionPoint(baseArc, line, intersections);

                            foreach (var i in intersections)
                            {
                                var interPoint1 = GetPoint(baseArc, i);
                                // The arc's end sits at StartingAngle + IncludedAngle; this is the
                                // open end that must be near the crossing.
                                var endPoint1 = GetPoint(baseArc, baseArc.StartingAngle + baseArc.IncludedAngle);
                                var distFromTestPolylineStart = IxtadorPoint2D.EuclideanDistance(interPoint1, testPolyline[0]);
                                var distFromBaseArcEnd = IxtadorPoint2D.EuclideanDistance(interPoint1, endPoint1);
                                // The crossing must be within gapWidth of both the polyline start
                                // and the arc end.
                                if (distFromTestPolylineStart < gapWidth)
                                {
                                    if (distFromBaseArcEnd < gapWidth)
                                    {
                                        // Only the polyline side gets a coincidence check here;
                                        // the arc side relies on the distance test and on IsSubarc
                                        // below.
                                        var distAtTestPolylineStart = IxtadorPoint2D.CoincidenceDistances(interPoint1, line.StartPoint, line.EndPoint);
                                        if (distAtTestPolylineStart < 1.0f)
                                        {
                                            testPolyline.RemovePoint(0);
                                            testPolyline.InsertPoint(0, interPoint1);
                                            pathCopySubpaths[0].SetShape(testPolyline);

                                            // GetArc with true gives the piece kept as the new
                                            // last subpath; it is normalized before being stored,
                                            // while IsSubarc and IntersectionDistance see the
                                            // unnormalized piece.
                                            var rightPart = GetArc(baseArc, i, true);
                                            pathCopySubpaths[pathCopySubpaths.Count - 1].SetShape(NormalizeArc(rightPart));

                                            //create path to report
                                            trimmedPath = (IxtadorPath)IxtadorShapeFactory.CreateShape(IxtadorShapeType.IxtadorPath);
                                            AddSubpaths(trimmedPath, pathCopySubpaths);
                                            trimmedPath.StartPoint = new IxtadorPoint(interPoint1);
                                            trimmedPath.YInverted = false;

                                            // Measures how far the edited pieces are from the
                                            // originals; smaller values mean the candidate changes
                                            // the shape less.
                                            var distFromPath = IntersectionDistance(testSubpath, baseArc, testPolyline, rightPart);

                                            // A piece that is not a subarc of the original arc
                                            // would add geometry, so the candidate is dropped.
                                            if (IsSubarc(baseArc, rightPart))
                                            {
                                                if (distFromPath < minimumDistance)
                                                {
                                                    minimumDistance = distFromPath;
                                                    // The best candidate so far is saved as its own
                                                    // shape; trimmedPath is rebuilt on the next
                                                    // crossing.
                                                    extendedPath = (IxtadorPath)trimmedPath.CopyShape();
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            else if (pathCopySubpaths[0].SubpathType == SubpathType.EllipticalArc)
            {
                // Mirror of the previous case: the first subpath is an arc and the last a
                // polyline, so the arc's start and the polyline's last segment are used.
                if (pathCopySubpaths[pathCopySubpaths.Count - 1].SubpathType == SubpathType.Linear)
                {
                    var baseArc = (IxtadorEllipticalArc)CopySubpath(path, 0);
                    var testSubpath = (IxtadorPolyline)CopySubpath(path, pathCopySubpaths.Count - 1);
                    var testPolyline = (IxtadorPolyline)testSubpath.CopyShape();
                    if (baseArc.IncludedAngle != 0)
                    {
                        if (testPolyline.Count > 1)
                        {
                            var line = (IxtadorLine)IxtadorShapeFactory.CreateShape(IxtadorShapeType.IxtadorLine);
                            // The line is the polyline's final segment, running from its
                            // second-to-last to its last point.
                            line.StartPoint.CopyFrom(testPolyline[testPolyline.Count - 2]);
                            line.EndPoint.CopyFrom(testPolyline[testPolyline.Count - 1]);

                            var intersections = new List<float>();
                            TryComputeIntersectionPoint(baseArc, line, intersections);

                            foreach (var i in intersections)
                            {
                                var translatedIntersectionPoint = GetPoint(baseArc, i);
                                var arcStartPoint = GetPoint(baseArc, baseArc.StartingAngle);
                                // The first distance is measured to the arc's start point and the
                                // second to the polyline's last point; both must be below
                                // gapWidth.
                                var distFromTestPolyline = IxtadorPoint2D.EuclideanDistance(translatedIntersectionPoint, arcStartPoint);
                                var distFromBaseArc = IxtadorPoint2D.EuclideanDistance(translatedIntersectionPoint, testPolyline[testPolyline.Count - 1]);
                                if (distFromTestPolyline < gapWidth)
                                {
                                    if (distFromBaseArc < gapWidth)
                                    {
                                        var distAtTestPolylineEnd = IxtadorPoint2D.CoincidenceDistances(translatedIntersectionPoint, testPolyline[testPolyline.Count - 2], testPolyline[testPolyline.Count - 1]);
                                        if (distAtTestPolylineEnd < 1.0f)
                                        {

                                            // The last point is replaced by the crossing, so the
                                            // polyline now ends where the arc will begin.
                                            testPolyline.RemovePoint(testPolyline.Count - 1);
                                            testPolyline.AddPoint(translatedIntersectionPoint);
                                            pathCopySubpaths[pathCopySubpaths.Count - 1].SetShape(testPolyline);

                                            // GetArc with false gives the piece kept as the first
                                            // subpath; unlike the linear/arc case, it is stored
                                            // without NormalizeArc.
                                            var firstPart = GetArc(baseArc, i, false);
                                            pathCopySubpaths[0].SetShape(firstPart);

                                            //create path to report
                                            trimmedPath = (IxtadorPath)IxtadorShapeFactory.CreateShape(IxtadorShapeType.IxtadorPath);
                                            AddSubpaths(trimmedPath, pathCopySubpaths);
                                            trimmedPath.StartPoint = new IxtadorPoint(translatedIntersectionPoint);
                                            trimmedPath.YInverted = false;

                                            // Same selection rule as in the linear/arc case:
                                            // subarc check first, then the lowest distance below
                                            // the running minimum.
                                            var distFromPath = IntersectionDistance(testSubpath, baseArc, testPolyline, firstPart);
                                            if (IsSubarc(baseArc, firstPart))
                                            {
                                                if (distFromPath < minimumDistance)
                                                {
                                                    minimumDistance = distFromPath;
                                                    extendedPath = (IxtadorPath)trimmedPath.CopyShape();
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else if (pathCopySubpaths[pathCopySubpaths.Count - 1].SubpathType == SubpathType.EllipticalArc)
                {
                    // Both ends are arcs: the first (test) arc's start and the last (base) arc's
                    // end must meet at a crossing of the two arcs.
                    var testArc = (IxtadorEllipticalArc)CopySubpath(path, 0);
                    var baseArc = (IxtadorEllipticalArc)CopySubpath(path, pathCopySubpaths.Count - 1);
                    var intersections = new List<float>();
                    // Each value found is used as an angle on testArc; the matching angle on
                    // baseArc comes from GetCurrentElementIndex.
                    TryComputeIntersectionPoint(testArc, baseArc, intersections);
                    foreach (var i2 in intersections)
                    {
                        var trialPoint = GetPoint(testArc, i2);
                        // elementIndex is used below as an angle on baseArc, both in the range
                        // check and in GetArc.
                        var elementIndex = GetCurrentElementIndex(baseArc, trialPoint);
                        var pt1 = GetPoint(testArc, testArc.StartingAngle);

                        //check distance to other arc

                        var pt4 = GetPoint(baseArc, baseArc.StartingAngle + baseArc.IncludedAngle);

                        // pt4 is the end of the base arc and pt1 the start of the test arc; the
                        // crossing must be within gapWidth of each.
                        var distanceToOtherEdge = IxtadorPoint2D.EuclideanDistance(trialPoint, pt4);
                        var distanceToThisEdge = IxtadorPoint2D.EuclideanDistance(trialPoint, pt1);

                        if (distanceToOtherEdge < gapWidth)
                        {
                            if (distanceToThisEdge < gapWidth)
                            {
                                // The crossing angle must lie before the test arc's end angle in
                                // its sweep direction. For example, with a non-negative sweep
                                // whose normalized end is 1.5, a crossing at normalized 1.2 passes
                                // and one at 1.7 fails. A negative sweep reverses the comparison.
                                if (((testArc.IncludedAngle >= 0) &&
                                     (Ixtador.Framework.Util.Util.NormalizeAngle(i2) < Ixtador.Framework.Util.Util.NormalizeAngle(testArc.StartingAngle + testArc.IncludedAngle)))
                                    || ((testArc.IncludedAngle < 0) && (Ixtador.Framework.Util.Util.NormalizeAngle(i2) > Ixtador.Framework.Util.Util.NormalizeAngle(testArc.StartingAngle + testArc.IncludedAngle))))
                                {
                                    // Likewise, the angle on the base arc must lie past its
                                    // starting angle in its sweep direction, so the kept piece
                                    // runs from the crossing toward the base arc's end.
                                    if (((baseArc.IncludedAngle >= 0) &&
                                        (Ixtador.Framework.Util.Util.NormalizeAngle(elementIndex) > Ixtador.Framework.Util.Util.NormalizeAngle(baseArc.StartingAngle))) ||
                                          ((baseArc.IncludedAngle < 0) && (Ixtador.Framework.Util.Util.NormalizeAngle(elementIndex) < Ixtador.Framework.Util.Util.NormalizeAngle(baseArc.StartingAngle))))
                                    {

                                        //build the two paths
                                        var newFirstArc = GetArc(testArc, i2, false);
                                        pathCopySubpaths[0].SetShape(newFirstArc);
                                        // Only the second arc is normalized before storing; the
                                        // unnormalized pieces go to IntersectionDistance and
                                        // IsSubarc.
                                        var newSecondArc = GetArc(baseArc, elementIndex, true);
                                        pathCopySubpaths[pathCopySubpaths.Count - 1].SetShape(NormalizeArc(newSecondArc));

                                        //create path to report
                                        trimmedPath = (IxtadorPath)IxtadorShapeFactory.CreateShape(IxtadorShapeType.IxtadorPath);
                                        AddSubpaths(trimmedPath, pathCopySubpaths);
                                        trimmedPath.StartPoint = new IxtadorPoint(trialPoint);
                                        trimmedPath.YInverted = false;

                                        var distFromPath = IntersectionDistance(testArc, baseArc, newFirstArc, newSecondArc);

                                        // Both new arcs must be subarcs of their originals before
                                        // the distance comparison can accept the candidate.
                                        if (IsSubarc(testArc, newFirstArc) && IsSubarc(baseArc, newSecondArc))
                                        {
                                            if (distFromPath < minimumDistance)
                                            {
                                                minimumDistance = distFromPath;
                                                extendedPath = (IxtadorPath)trimmedPath.CopyShape();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Null when no crossing qualified, or when the first subpath is neither linear nor an
            // elliptical arc.
            return extendedPath;
        }

        /// <summary>
        /// Appends the given subpath objects to path.Subpaths in list order, so the first subpath
        /// stays first.
        /// </summary>
        private static void AddSubpaths(IxtadorPath path, IList<Subpath> subpaths)
        {
            for (var i = 0; i < subpaths.Count; i++)
            {
                path.Subpaths.Add(subpaths[i]);
            }
        }


        /// <summary>
        /// Handles a lone arc whose two ends are closer than spacing. Under the trim options, an
        /// arc with either of the two circular manipulator types becomes a copy swept through a
        /// full turn from angle 0. Under ConnectUsingStraightLines, the result is a path holding a
        /// copy of the arc as its only subpath. All other cases return null.
        /// </summary>
        private static IxtadorShape _extendArc(IxtadorEllipticalArc arc, float spacing, ClosingOption closingOption, ShapeClosingOptions fillOptions)
        {
            // Ends are taken at StartingAngle and at StartingAngle + IncludedAngle.
            IxtadorPoint endpoint0 = GetPoint(arc, arc.StartingAngle);
            var endpoint1 = GetPoint(arc, arc.StartingAngle + arc.IncludedAngle);

            // A sweep of at most 1e-3 radians in magnitude is treated as a single point and left
            // unclosed.
            if (Math.Abs(arc.IncludedAngle) > 1.0e-3f)   //Zero IncludedAngle = single point
            {
                // Only a gap narrower than spacing is closed.
                if (IxtadorPoint2D.EuclideanDistance(endpoint0, endpoint1) < spacing)
                {
                    // Both trim variants take the full-circle route; the fillet variant behaves
                    // the same as plain trim here.
                    if ((closingOption == ClosingOption.ExtendEndPointsUsingTrim) ||
                        (closingOption == ClosingOption.ExtendEndPointsUsingTrimAndFillet))
                    {
                        // The manipulator type is set again on the copy; arcs with other
                        // manipulator types fall through to null.
                        if (arc.ManipulatorFactory.ManipulatorType == IxtadorManipulatorType.CircularArcWith3PointsAndEndpoints)
                        {
                            var result = (IxtadorEllipticalArc)arc.CopyShape();
                            result.SetIxtadorManipulator(new IxtadorManipulatorFactory(IxtadorManipulatorType.CircularArcWith3PointsAndEndpoints));
                            // The result keeps the copied geometry but gets a start of 0 and a
                            // full-turn sweep.
                            result.StartingAngle = 0;
                            result.IncludedAngle = (float)(2.0 * Math.PI);
                            return result;
                        }

                        if (arc.ManipulatorFactory.ManipulatorType == IxtadorManipulatorType.CircularArcWithCenterAndEndpoints)
                        {
                            var result = (IxtadorEllipticalArc)arc.CopyShape();
                            result.SetIxtadorManipulator(new IxtadorManipulatorFactory(IxtadorManipulatorType.CircularArcWithCenterAndEndpoints));
                            result.StartingAngle = 0;
                            result.IncludedAngle = (float)(2.0 * Math.PI);

                            return result;
                        }
                    }

                    else
                    {
                        // Only ConnectUsingStraightLines is handled here;
                        // ConnectUsingStraightLinesAndFillet on an arc returns null.
                        if (closingOption == ClosingOption.ConnectUsingStraightLines)
                        {
                            endpoint0 = GetPoint(arc, arc.StartingAngle);
                            endpoint1 = GetPoint(arc, arc.StartingAngle + arc.IncludedAngle);

                            var result = (IxtadorPath)IxtadorShapeFactory.CreateShape(IxtadorShapeType.IxtadorPath);

                            var arcSubpath = new EllipticalArcSubpath((IxtadorEllipticalArc)arc.CopyShape());

                            result.Subpaths.Add(arcSubpath);
                            // The path starts at the arc's start point, so it runs through the arc
                            // exactly as the arc ran.
                            result.StartPoint = new IxtadorPoint(endpoint0);
                            result.YInverted = false;
                            return result;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Handles a lone Bezier path whose first and last control points are closer than spacing.
        /// Either connect option turns a copy into a path built from its subpaths. Plain
        /// ExtendEndPointsUsingTrim instead moves the copy's second-to-last control point onto its
        /// second control point, provided those two are also closer than spacing. Anything else
        /// returns null.
        /// </summary>
        private static IxtadorShape _extendBezier(IxtadorBezierPath bezierCurve, float spacing, ClosingOption closingOption, ShapeClosingOptions fillOptions)
        {
            if (bezierCurve.ControlPoints.Count >= 1)
            {
                // The curve's ends are taken as its first and last control points.
                var endpoint0 = bezierCurve.ControlPoints[0];
                var endpoint1 = bezierCurve.ControlPoints[bezierCurve.ControlPoints.Count - 1];

                if (IxtadorPoint2D.EuclideanDistance(endpoint0, endpoint1) < spacing)
                {
                    if ((closingOption == ClosingOption.ConnectUsingStraightLines) ||
                        (closingOption == ClosingOption.ConnectUsingStraightLinesAndFillet))
                    {
                        var result = (IxtadorPath)IxtadorShapeFactory.CreateShape(IxtadorShapeType.IxtadorPath);
                        var subpaths = ConvertToSubpaths((IxtadorBezierPath)bezierCurve.CopyShape());

                        result.AddSubpaths(subpaths);
                        result.StartPoint = new IxtadorPoint(endpoint0);
                        result.YInverted = false;
                        return result;
                    }
                    // Only plain trim is handled here; ExtendEndPointsUsingTrimAndFillet returns
                    // null for a Bezier.
                    if (closingOption == ClosingOption.ExtendEndPointsUsingTrim)
                    {
                        if (IxtadorPoint2D.EuclideanDistance(bezierCurve.ControlPoints[1],
                                                         bezierCurve.ControlPoints[bezierCurve.ControlPoints.Count - 2]) < spacing)
                        {
                            // For four control points, index 2 takes the coordinates of index 1,
                            // so the tangents at both ends line up.
                            var result = (IxtadorBezierPath)bezierCurve.CopyShape();
                            result.ControlPoints[result.ControlPoints.Count - 2].CopyFrom(
                                result.ControlPoints[1]);
                            return result;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the shape of the next unused tree element and marks it and its pair used, so
        /// both endpoints of that shape leave the pool. When the enumerator runs out, it is reset
        /// once and scanned again from the start. A second run-out returns null, which ends the
        /// walk in _calculateIntersectionPolygon.
        /// </summary>
        private static IxtadorShape ExtendNextShape(IEnumerator<ITwoDTreeElement> enumerator)
        {
            var firstPass = false;
            IxtadorShape shape = null;

            while (true)
            {
                if (enumerator.MoveNext())
                {
                    // The tree holds only _intersectionElement objects, as added by
                    // InitializeIntersection.
                    var current = (_intersectionElement)enumerator.Current;
                    if (current.Used)
                    {
                        continue;
                    }
                    shape = current.Shape;
                    current.Used = true;
                    // The pair is marked too, so the shape's other endpoint cannot be found later
                    // as a partner.
                    current.Pair.Used = true;
                    break;
                }
                else if (firstPass)
                {
                    shape = null;
                    break;
                }
                // firstPass becomes true after the first reset, so the next exhaustion takes the
                // null branch instead of looping forever.
                enumerator.Reset();
                firstPass = true;
            }
            return shape;
        }

        /// <summary>
        /// Builds the endpoint tree and splits shapes into two lists. Shapes that are open and
        /// report latent endpoints go into the tree and into intersectionCandidateList. All others
        /// go to nonIntersectionCandidateList. Each candidate contributes exactly two tree
        /// elements.
        /// </summary>
        private static TwoDTree InitializeIntersection(IEnumerable<IxtadorShape> shapes, IList<IxtadorShape> nonIntersectionCandidateList, IList<IxtadorShape> intersectionCandidateList)
        {
            var tree = new TwoDTree();
            // These two points are filled again for every shape by GetLatentEndPoints.
            var pointIn = new IxtadorPoint();
            var pointOut = new IxtadorPoint();
            var isIntersectionCandidate = false;

            foreach (var shape in shapes)
            {
                isIntersectionCandidate = false;

                if (_endPointOpen(shape))
                {
                    // An open shape that reports no latent endpoints is treated as a
                    // non-candidate.
                    if (shape.GetLatentEndPoints(pointIn, pointOut))
                    {
                        // IN marks the start-side endpoint and OUT the end-side one; cross-linking
                        // through Pair lets one call mark both as used.
                        var treeIn = new _intersectionElement(pointIn, shape, INOUT.IN);
                        var treeOut = new _intersectionElement(pointOut, shape, INOUT.OUT);
                        treeIn.Pair = treeOut;
                        treeOut.Pair = treeIn;

                        tree.AddElement(treeIn);
                        tree.AddElement(treeOut);
                        isIntersectionCandidate = true;
                    }
                }

                if (isIntersectionCandidate)
                {
                    intersectionCandidateList.Add(shape);
                }

                else
                {
                    nonIntersectionCandidateList.Add(shape);
                }
            }

            return tree;
        }

        /// <summary>
        /// Decides which shapes have free ends. A line always does. A polyline, Bezier path or path
        /// has free ends when not closed. An arc has them only with one of the two circular
        /// manipulator types, whatever its sweep. Any other shape type yields false.
        /// </summary>
        private static bool _endPointOpen(IxtadorShape shape)
        {
            var result = false;

            var shapeType = shape.ShapeType;
            switch (shapeType)
            {
                case IxtadorShapeType.IxtadorLine:
                    result = true;
                    break;

                case IxtadorShapeType.IxtadorPolyline:
                    {
                        var polyline = (IxtadorPolyline)shape;
                        result = polyline.IsClosed() ? false : true;
                    }
                    break;

                case IxtadorShapeType.Arc:
                    {
                        var arc = shape as IxtadorEllipticalArc;
                        result = (arc.ManipulatorFactory.ManipulatorType == IxtadorManipulatorType.CircularArcWith3PointsAndEndpoints ||
                                   arc.ManipulatorFactory.ManipulatorType == IxtadorManipulatorType.CircularArcWithCenterAndEndpoints);
                    }
                    break;

                case IxtadorShapeType.IxtadorBezierPath:
                    {
                        var bezier = (IxtadorBezierPath)shape;
                        result = bezier.IsClosed() ? false : true;
                    }
                    break;

                case IxtadorShapeType.IxtadorPath:
                    {
                        var path = ((IxtadorPath)shape);
                        result = path.IsClosed() ? false : true;
                    }
                    break;
            }

            return result;
        }

        /// <summary>
        /// Among unused tree elements near compareToPoint, finds the closest one within gapWidth
        /// and describes the match. When nothing qualifies, the default-constructed check is
        /// returned. inOut tells which end of source is being matched.
        /// </summary>
        private static _intersectionCheck _findNearestIntersectionCandidate(TwoDTree tree, IxtadorShape source, IxtadorPoint compareToPoint, INOUT inOut, float gapWidth)
        {
            var result = new _intersectionCheck();

            IxtadorShape nearestIntersectionCandidate = null;
            _intersectionElement intersectionElement = null;
            // Sentinel larger than any real distance, so the first unused element found always
            // becomes the nearest.
            var nearestDistance = 1.0e30f;
            // The tree query is bounded by gapWidth, but the strict test below still applies.
            var elements = tree.QueryTree(compareToPoint.XAxisPosition, compareToPoint.YAxisPosition, gapWidth);
            for (var i = 0; i < elements.Length; i++)
            {
                var element = (_intersectionElement)elements[i];
                // Used elements belong to shapes already consumed, including the current shape's
                // own endpoints.
                if (!element.Used)
                {
                    var distance = IxtadorPoint2D.EuclideanDistance(compareToPoint, element.XAxisPosition, element.YAxisPosition);
                    if (distance < nearestDistance)
                    {
                        intersectionElement = element;
                        nearestIntersectionCandidate = element.Shape;
                        nearestDistance = distance;
                    }
                }
            }

            // The distance must be strictly less than gapWidth; a gap exactly equal to it is not
            // joined.
            if (nearestIntersectionCandidate != null && nearestDistance < gapWidth)
            {
                // The kind combines which end of the source and which end of the target meet; for
                // example, the source's OUT end near the target's IN end gives EndToStart.
                var connectionKind = ConnectionKind.None;
                if (inOut == INOUT.IN && intersectionElement.InOut == INOUT.IN)
                {
                    connectionKind = ConnectionKind.StartToStart;
                }
                else if (inOut == INOUT.IN && intersectionElement.InOut == INOUT.OUT)
                {
                    connectionKind = ConnectionKind.StartToEnd;
                }
                else if (inOut == INOUT.OUT && intersectionElement.InOut == INOUT.IN)
                {
                    connectionKind = ConnectionKind.EndToStart;
                }
                else if (inOut == INOUT.OUT && intersectionElement.InOut == INOUT.OUT)
                {
                    connectionKind = ConnectionKind.EndToEnd;
                }

                result = new _intersectionCheck(source, nearestIntersectionCandidate, intersectionElement, connectionKind, nearestDistance, true);
            }

            return result;
        }

        /// <summary>
        /// Retires a shape from matching by flagging both of its endpoint elements.
        /// </summary>
        private static void _markAsUsed(_intersectionElement element)
        {
            element.Used = true;
            element.Pair.Used = true;
        }

        /// <summary>
        /// Returns null when the shape has no properties or lacks the laser parameter key.
        /// </summary>
        private static LaserParameters _getLaserParameterFromShape(IxtadorShape shape)
        {
            LaserParameters laserParameters = null;

            if (shape.Properties != null)
            {
                if (shape.Properties.ContainsKey(LaserParameters.PropertiesKey))
                {
                    laserParameters = shape.Properties.GetProperty<LaserParameters>(LaserParameters.PropertiesKey);
                }
            }

            return laserParameters;
        }

        /// <summary>
        /// Falls back to layer settings only when the shape has no own parameters, FillSolid is
        /// set, a device library exists, and the shape belongs to a composite of the active layer.
        /// Otherwise the result stays null.
        /// </summary>
        private static LaserParameters _getLaserParameterFromShape(IxtadorShape shape, FillOptions fillOptions)
        {
            var shapeLaserParameter = _getLaserParameterFromShape(shape);
            if (shapeLaserParameter == null)
            {
                if (fillOptions.FillSolid)
                {
                    if (fillOptions.DeviceLibrary != null)
                    {
                        var shapeCompositeIndex = fillOptions.DeviceLibrary.ActiveLayer.Composites.GetCompositeIndex(shape);
                        if (shapeCompositeIndex != null)
                        {
                            shapeLaserParameter = GetCurrentSettings(
                                fillOptions.DeviceLibrary.ActiveLayer.LayerStates.GetLayerState(shapeCompositeIndex.LayerType),
                                fillOptions.DeviceLibrary);
                        }
                    }
                }
            }

            return shapeLaserParameter;
        }


        /// <summary>
        /// Layer properties win; when they carry no laser parameters, the current parameters from
        /// fillOptions are returned instead.
        /// </summary>
        public static LaserParameters _getLaserParameterFromLayer(IxtadorLayer layer, LaserOptions fillOptions)
        {
            LaserParameters result = null;

            if (layer.Properties != null)
            {
                if (layer.Properties.ContainsKey(LaserParameters.PropertiesKey))
                {
                    result = layer.Properties.GetProperty<LaserParameters>(LaserParameters.PropertiesKey);
                }
            }

            if (result == null)
            {
                result = fillOptions.GetCurrentLaserParameters();
            }

            return result;
        }

        /// <summary>
        /// Stores the parameters as a string under the shared key. A missing properties container
        /// is created first, and an existing entry is overwritten rather than added twice. Nothing
        /// happens when the flag is false or laserParameters is null.
        /// </summary>
        private static void _assignLaserParameters(IxtadorShape shape, LaserParameters laserParameters, bool assignLaserParameters)
        {
            if (assignLaserParameters)
            {
                if (laserParameters != null)
                {
                    if (shape.Properties == null)
                    {
                        shape.Properties = new IxtadorPropertyExtender();
                    }

                    if (shape.Properties.ContainsKey(LaserParameters.PropertiesKey))
                    {
                        shape.Properties[LaserParameters.PropertiesKey] = Ixtador.Framework.Util.Util.ConvertToString(laserParameters);
                    }
                    else
                    {
                        shape.Properties.Add(LaserParameters.PropertiesKey, Ixtador.Framework.Util.Util.ConvertToString(laserParameters));
                    }
                }
            }
        }

        /// <summary>
        /// Resolves parameters from sourceForLaserParameters, with the fill-options fallback, and
        /// then CreateDefault when both are null. The result is written onto shape. A null shape is
        /// left alone.
        /// </summary>
        private static void _assignLaserParameters(IxtadorShape shape, IxtadorShape sourceForLaserParameters, FillOptions fillOptions, bool assignLaserParameters)
        {
            if (shape != null)
            {
                if (assignLaserParameters)
                {
                    var laserParameters = _getLaserParameterFromShape(sourceForLaserParameters, fillOptions);
                    if (laserParameters == null)
                    {
                        laserParameters = LaserParameters.CreateDefault();
                    }
                    _assignLaserParameters(shape, laserParameters, assignLaserParameters);
                }
            }
        }

        /// <summary>
        /// Walks chains of open shapes, joining each shape to its nearest unused neighbour within
        /// gapWidth until none is left. Shapes that cannot take part, and chain starts that neither
        /// join nor extend, go to UnchangedShapes. Consumed originals and finished chain results go
        /// to ProcessedShapes. The loop ends when ExtendNextShape finds no unused element.
        /// </summary>
        public static IntersectionPolygonResult _calculateIntersectionPolygon(IEnumerable<IxtadorShape> shapes, float gapWidth, ClosingOption closingOption, ShapeClosingOptions fillOptions)
        {
            var result = new IntersectionPolygonResult();

            IxtadorShape currentShape = null;
            var pointIn = new IxtadorPoint();
            var pointOut = new IxtadorPoint();

            var nonIntersectionCandidateList = Ixtador.Framework.Util.Util.CreateList<IxtadorShape>();
            var intersectionCandidateList = Ixtador.Framework.Util.Util.CreateList<IxtadorShape>();
            // Fills both candidate lists and returns the tree of endpoint elements for the open
            // shapes.
            var tree = InitializeIntersection(shapes, nonIntersectionCandidateList, intersectionCandidateList);

            // Shapes without free ends are reported before any chain is built.
            foreach (var shape in nonIntersectionCandidateList)
            {
                result.UnchangedShapes.Add(shape);
            }

            // One enumerator is shared with ExtendNextShape, so finding the first chain and
            // finding later chain starts advance the same position.
            var enumerator = tree.GetEnumerator();
            IPropertyExtender globalProperties = null;

            _intersectionElement firstElement;
            // Skips used elements; an empty tree, or one with every element used, returns with
            // only the unchanged shapes.
            do
            {
                if (!enumerator.MoveNext())
                {
                    return result;
                }
                firstElement = (_intersectionElement)enumerator.Current;
            }
            while (firstElement.Used);

            currentShape = firstElement.Shape;
            // The starting shape's own endpoints are retired so the nearest-neighbour search
            // cannot match the shape with itself.
            firstElement.Used = true;
            firstElement.Pair.Used = true;

            var isFirstShape = true;
            IxtadorShape extendedShape = null;
            IxtadorShape targetShape = null;
            IxtadorShape sourceShape = null;
            var inOut = MATCHING_INOUT.NO_MATCH;
            var isStartConnected = false;
            var isEndConnected = false;
            // Options start as a copy of fillOptions and are reset at the top of every iteration.
            var options = new ShapeClosingOptions();
            _copyOptions(options, fillOptions);
            var assignLaserParameters = _shouldAssignLaserParameters(intersectionCandidateList, options.AssignLaserParameters);

            while (currentShape != null)
            {
                extendedShape = null;
                targetShape = null;
                sourceShape = currentShape;

                if (globalProperties == null && isFirstShape && currentShape.Properties != null)
                {
                    // Properties are taken from the first shape of the first chain. A shape
                    // without properties is skipped.
                    globalProperties = currentShape.Properties.Clone();
                }

                _resetOptions(options);

                // currentShape may be a joined shape that is not in the tree; its latent endpoints
                // are computed afresh.
                if (sourceShape.GetLatentEndPoints(pointIn, pointOut))
                {
                    // Both ends are searched. On a match, the chosen check supplies the source and
                    // target for the connection.
                    var resultInCheck = _findNearestIntersectionCandidate(tree, sourceShape, pointIn, INOUT.IN, gapWidth);
                    var resultOutCheck = _findNearestIntersectionCandidate(tree, sourceShape, pointOut, INOUT.OUT, gapWidth);

                    // When both ends have partners, the IN end wins only when strictly nearer. For
                    // example, 0.2 against 0.3 picks IN, while 0.3 against 0.3 picks OUT.
                    if (resultInCheck.Applicable && resultOutCheck.Applicable)
                    {
                        if (resultInCheck.Distance < resultOutCheck.Distance)
                        {
                            inOut = MATCHING_INOUT.IN_WITH_IN;
                        }
                        else
                        {
                            inOut = MATCHING_INOUT.IN_WITH_OUT;
                        }
                    }
                    else
                    {
                        if (resultInCheck.Applicable)
                        {
                            inOut = MATCHING_INOUT.IN_WITH_IN;
                        }
                        else if (resultOutCheck.Applicable)
                        {
                            inOut = MATCHING_INOUT.IN_WITH_OUT;
                        }
                        else
                        {
                            inOut = MATCHING_INOUT.NO_MATCH;
                            extendedShape = null;
                        }
                    }

                    // Starts from the IN check's kind and is overwritten in each match case;
                    // NO_MATCH leaves it unused.
                    var connectionKind = resultInCheck.ConnectionKind;
                    switch (inOut)
                    {
                        case MATCHING_INOUT.IN_WITH_IN:
                            {
                                sourceShape = resultInCheck.Source;
                                targetShape = resultInCheck.Target;
                                // The target is retired before connecting, so it stays out of the
                                // pool even if _connectShapes returns null.
                                _markAsUsed(resultInCheck.TargetElement);
                                connectionKind = resultInCheck.ConnectionKind;
                                extendedShape = _connectShapes(resultInCheck.Source, resultInCheck.Target, isFirstShape, ref connectionKind, gapWidth, closingOption, options);
                            }
                            break;

                        case MATCHING_INOUT.IN_WITH_OUT:
                            {
                                sourceShape = resultOutCheck.Source;
                                targetShape = resultOutCheck.Target;
                                _markAsUsed(resultOutCheck.TargetElement);
                                connectionKind = resultOutCheck.ConnectionKind;
                                extendedShape = _connectShapes(resultOutCheck.Source, resultOutCheck.Target, isFirstShape, ref connectionKind, gapWidth, closingOption, options);
                            }
                            break;
                    }

                    // A successful join makes the combined shape current, so the next iteration
                    // looks for a partner at the ends of the growing chain.
                    if (extendedShape != null)
                    {
                        // The chain's first source is recorded once; each later target is recorded
                        // as it is joined.
                        if (isFirstShape && sourceShape != null)
                        {
                            result.ProcessedShapes.Add(sourceShape);
                            isFirstShape = false;
                        }

                        if (targetShape != null)
                        {
                            result.ProcessedShapes.Add(targetShape);
                        }

                        currentShape = extendedShape;

                        if (assignLaserParameters)
                        {
                            _collectLaserParameters(sourceShape, targetShape, isFirstShape, options);
                            _applyLaserParameters(extendedShape, options, connectionKind, assignLaserParameters);
                        }

                        _updateOptions(options, ref isStartConnected, ref isEndConnected, fillOptions);
                    }
                    else
                    {
                        // No join happened, whether from no partner or a failed connection, so the
                        // lone shape gets a chance to close on itself.
                        extendedShape = _extendShape(sourceShape, gapWidth, closingOption, options, assignLaserParameters);
                        if (extendedShape != null)
                        {
                            if (isFirstShape)
                            {
                                result.ProcessedShapes.Add(sourceShape);
                                isFirstShape = false;
                            }

                            if (assignLaserParameters)
                            {
                                _collectLaserParameters(sourceShape, isFirstShape, closingOption, options);
                                _applyLaserParameters(extendedShape, options, ConnectionKind.None, assignLaserParameters);
                            }

                            _updateOptions(options, ref isStartConnected, ref isEndConnected, fillOptions);
                            // A chain ending in an extension is reported through _addToResult
                            // instead of being added to a list directly.
                            _addToResult(extendedShape, ref globalProperties, ref isStartConnected, ref isEndConnected, result.ProcessedShapes);
                        }
                        else if (isFirstShape)
                        {
                            result.UnchangedShapes.Add(sourceShape);
                            isFirstShape = false;
                        }
                        else
                        {
                            // A chain that had joined earlier but cannot grow further is handed to
                            // _addToResult as it stands.
                            _addToResult(sourceShape, ref globalProperties, ref isStartConnected, ref isEndConnected, result.ProcessedShapes);
                        }

                        // If a partner matched but the connection failed, that target starts the
                        // next chain; otherwise the next unused tree element does.
                        if (targetShape != null)
                        {
                            currentShape = targetShape;
                            isFirstShape = true;
                        }
                        else
                        {
                            currentShape = ExtendNextShape(enumerator);
                            isFirstShape = true;
                        }

                        _updateOptions(options, ref isStartConnected, ref isEndConnected);
                    }
                }
                else
                {
                    // A shape without latent endpoints ends its chain here in the same way as the
                    // no-extension case.
                    if (isFirstShape)
                    {
                        result.UnchangedShapes.Add(sourceShape);
                        isFirstShape = false;
                    }
                    else
                    {
                        _addToResult(sourceShape, ref globalProperties, ref isStartConnected, ref isEndConnected, result.ProcessedShapes);
                    }

                    currentShape = ExtendNextShape(enumerator);
                    isFirstShape = true;
                    _updateOptions(options, ref isStartConnected, ref isEndConnected);
                }
            }

            // Reached only when ExtendNextShape returns null, meaning every endpoint element has
            // been used.
            return result;
        }


        private partial class _intersectionElement : ITwoDTreeElement
        {
            /// <summary>
            /// The shape whose endpoint this element marks.
            /// </summary>
            private IxtadorShape _shape;
            /// <summary>
            /// The element for the same shape's other endpoint; the two are marked used together.
            /// </summary>
            private _intersectionElement _pair;
            /// <summary>
            /// Which end of the shape this element marks; combined with the searching end, it sets
            /// the ConnectionKind.
            /// </summary>
            private INOUT _inOut;
            /// <summary>
            /// Coordinates compared against the query point when measuring distance in
            /// _findNearestIntersectionCandidate.
            /// </summary>
            private float _xAxisPosition;
            private float _yAxisPosition;
            /// <summary>
            /// Shared availability flag: once set, the element is skipped by the search, by
            /// ExtendNextShape and by the start-of-walk loop.
            /// </summary>
            private bool _used;
        }
    }
}
