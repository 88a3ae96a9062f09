/*
 * Joins two open shapes into one IxtadorPath that bridges the gap between them. The first shape is
 * a Bezier path or an elliptical arc, and the second is an IxtadorPath or another Bezier path.
 * Each joiner reads the gap end points of both shapes and uses the ClosureKind to set the order.
 * It then builds a list of Subpath objects: the first shape's pieces, something to span the gap,
 * and the other shape's pieces. The ClosingOption decides what spans the gap: a new two-point
 * polyline, an adjoining polyline stretched by one vertex, a Bezier anchor moved so no bridge is
 * needed, or for arcs a FarthesPoints join. EllipticalToShape routes an arc to the joiner for the
 * other shape's type, and inputs that are too short or combinations with no branch give null.
 */
using Ixtador.Framework.Shapes;
using System.Collections.Generic;
using System.Linq;

namespace Ixtador.Framework.Algorithms
{
    public sealed partial class GapCloser
    {
        /// <summary>
        /// Joins a Bezier path to an IxtadorPath. The curve's gap ends are bezierPoints[2] and
        /// bezierPoints[Count - 3]. The path's gap ends are its first point and the last point of
        /// its second-to-last entry. Returns null unless the path has at least two entries and the
        /// curve more than four points. It also returns null when qc or gapOption matches none of
        /// the branches below.
        /// </summary>
        private static IxtadorShape BezierToPath(IxtadorBezierPath overall, IxtadorPath ixtadorPath, ClosureKind qc, ClosingOption gapOption, GapCloserElevationInfo elevationInfo)
        {
            // bezierPoints is read only for its count and the two gap end points. The branches
            // edit and parse newOverall, which comes from ReverseIfNecessary or Clone.
            var bezierPoints = overall.Points();
            IxtadorPath newPath = null;

            // Holds the two end points of a bridging polyline. Only the branches where the
            // neighbouring subpath is not a polyline fill it, each with exactly two points.
            List<IxtadorPoint> pts = new List<IxtadorPoint>();

            if (ixtadorPath.Points.Count > 1)
            {
                // More than four points keeps both indices 2 and Count - 3 valid. With 5 points
                // both name index 2, and with 7 points they are 2 and 4.
                if (bezierPoints.Count > 4)
                {
                    IxtadorBezierPath newOverall;
                    var beginOverall = bezierPoints[2];
                    var endOverall = bezierPoints[bezierPoints.Count - 3];
                    var beginPath = ixtadorPath.First();
                    // The path's end is taken from the entry before the final one. With three
                    // entries in Points this is Points[1].LastPoint().
                    var endPath = ixtadorPath.Points[ixtadorPath.Points.Count - 2].LastPoint();
                    // closedPath starts as the path's own subpaths, so each branch only adds the
                    // curve and the gap span at its front or back.
                    var closedPath = new List<Subpath>();
                    // Points[0] is skipped, so closedPath[k] holds Points[k + 1]. This is why the
                    // code below addresses the first real subpath as closedPath[0] but reads it as
                    // Points[1] or gpm(ixtadorPath, 1).
                    for (int i = 1; i < ixtadorPath.Points.Count; i++)
                        closedPath.Add(ixtadorPath.Points[i].AsEllipticalArc());

                    // ChangeFirst puts the curve in front of the path. The gap lies between
                    // beginOverall and beginPath, and the result starts at endOverall.
                    if (qc == ClosureKind.ChangeFirst)
                    {
                        if (gapOption == ClosingOption.CloseFirstAsIs ||
                            gapOption == ClosingOption.CloseFirstAsPolyline)
                        {
                            // CloseFirstAsIs and CloseFirstAsPolyline take the same route. The
                            // result is created as IxtadorShapeType.Both here, while the Bezier
                            // branch creates IxtadorShapeType.Path; either is cast to IxtadorPath.
                            newPath = (IxtadorPath)IxtadorShape.Create(IxtadorShapeType.Both);
                            // The curve goes through ReverseIfNecessary before parsing, as in
                            // ChangeSecond. ChangeLast and ChangeBoth clone it unchanged instead.
                            newOverall = GapCloser.ReverseIfNecessary(overall);
                            var bezierPortions = GapCloser.ParseBezierPath(newOverall);

                            // When the first real subpath is already a polyline, its first vertex
                            // is replaced by beginOverall. That polyline then spans the gap itself
                            // and no extra subpath is needed.
                            if (ixtadorPath.Points[1].Segment == IxtadorShapeSegment.Polyline)
                            {
                                // The cast relies on the Segment test just above. The edited
                                // polyline is written back into closedPath[0].
                                var polylineSubPathIxtadorPoints = (IxtadorPolyline)gpm(ixtadorPath, 1);
                                polylineSubPathIxtadorPoints.Points[0] = beginOverall.Polyline();
                                closedPath[0].Shape = polylineSubPathIxtadorPoints;
                                // Inserting at 0 puts the Bezier portions ahead of the edited
                                // polyline, giving curve, polyline, then the rest of the path.
                                closedPath.InsertRange(0, bezierPortions);
                            }
                            else
                            {
                                // Otherwise a two-point polyline from beginOverall to beginPath
                                // bridges the gap. It is inserted first, and the Bezier portions
                                // are then inserted in front of it, so the order is curve, bridge,
                                // path.
                                pts.Add(beginOverall.Polyline());
                                pts.Add(beginPath.Polyline());
                                var convertedPath = pts.Polyline();
                                closedPath.Insert(0, convertedPath);
                                closedPath.InsertRange(0, bezierPortions);
                            }

                            // The start point handed to AddFirst is endOverall, the curve end away
                            // from the gap. The assembled list is then assigned to Points.
                            newPath.AddFirst(endOverall.Polyline());
                            newPath.Points = closedPath;
                        }
                        else if (gapOption == ClosingOption.CloseFirstAsBezier)
                        {
                            // CloseFirstAsBezier needs no bridge. The anchor at Count - 3 of the
                            // curve is moved onto beginPath, so the curve itself ends at the
                            // path's start. This Set runs before ParseBezierPath, so the parsed
                            // portions carry the moved point.
                            newPath = (IxtadorPath)IxtadorShape.Create(IxtadorShapeType.Path);
                            newOverall = GapCloser.ReverseIfNecessary(overall);
                            newOverall.Points()[newOverall.Points().Count - 3].Set(beginPath);
                            var bezierPortions = GapCloser.ParseBezierPath(newOverall);
                            closedPath.InsertRange(0, bezierPortions);
                            newPath.AddFirst(endOverall.Polyline());
                            newPath.Points = closedPath;
                        }
                    }
                    else if (qc == ClosureKind.ChangeLast)
                    {
                        // ChangeLast puts the path first and appends the curve. The gap lies
                        // between endPath and beginOverall, and the result starts at beginPath.
                        if (gapOption == ClosingOption.CloseFirstAsIs ||
                          gapOption == ClosingOption.CloseFirstAsPolyline)
                        {
                            newPath = (IxtadorPath)IxtadorShape.Create(IxtadorShapeType.Both);
                            // The curve is cloned, not reversed, so beginOverall stays the end
                            // that meets the path.
                            newOverall = overall.Clone() as IxtadorBezierPath;
                            var bezierPortions = GapCloser.ParseBezierPath(newOverall);

                            // A trailing polyline is extended instead of adding a bridge:
                            // beginOverall becomes its new last vertex. closedPath[Count - 1]
                            // holds that same final entry.
                            if (ixtadorPath.Points[ixtadorPath.Points.Count - 1].Segment == IxtadorShapeSegment.Polyline)
                            {
                                var polylineSubPathIxtadorPoints = (IxtadorPolyline)gpm(ixtadorPath, ixtadorPath.Points.Count - 1);
                                polylineSubPathIxtadorPoints.Points.Add(beginOverall.Polyline());
                                closedPath[closedPath.Count - 1].Shape = polylineSubPathIxtadorPoints;
                                closedPath.AddRange(bezierPortions);
                            }
                            else
                            {
                                // Bridge from the path's end to the curve's start, appended before
                                // the curve's portions.
                                pts.Add(endPath.Polyline());
                                pts.Add(beginOverall.Polyline());
                                var convertedPath = pts.Polyline();
                                closedPath.Add(convertedPath);
                                closedPath.AddRange(bezierPortions);
                            }

                            // The result starts at beginPath, the path end away from the gap.
                            newPath.AddFirst(beginPath.Polyline());
                            newPath.Points = closedPath;
                        }
                        else if (gapOption == ClosingOption.CloseFirstAsBezier)
                        {
                            newPath = (IxtadorPath)IxtadorShape.Create(IxtadorShapeType.Path);
                            newOverall = overall.Clone() as IxtadorBezierPath;
                            // Points()[2], the curve anchor used as beginOverall, is moved onto
                            // endPath before parsing. The curve therefore begins exactly where the
                            // path ends.
                            newOverall.Points()[2].Set(endPath);
                            var bezierPortions = GapCloser.ParseBezierPath(newOverall);
                            closedPath.AddRange(bezierPortions);
                            newPath.AddFirst(beginPath.Polyline());
                            newPath.Points = closedPath;
                        }
                    }
                    else if (qc == ClosureKind.ChangeBoth)
                    {
                        // ChangeBoth puts the unreversed curve in front of the path. Here the gap
                        // is between endOverall and beginPath, and the result starts at
                        // beginOverall.
                        if (gapOption == ClosingOption.CloseFirstAsIs ||
                          gapOption == ClosingOption.CloseFirstAsPolyline)
                        {
                            newPath = (IxtadorPath)IxtadorShape.Create(IxtadorShapeType.Both);
                            newOverall = overall.Clone() as IxtadorBezierPath;
                            var bezierPortions = GapCloser.ParseBezierPath(newOverall);

                            if (ixtadorPath.Points[1].Segment == IxtadorShapeSegment.Polyline)
                            {
                                var polylineSubPathIxtadorPoints = (IxtadorPolyline)gpm(ixtadorPath, 1);
                                // The first polyline vertex becomes endOverall, the curve end that
                                // meets the path in this case.
                                polylineSubPathIxtadorPoints.Points[0] = endOverall.Polyline();
                                closedPath[0].Shape = polylineSubPathIxtadorPoints;
                                closedPath.InsertRange(0, bezierPortions);
                            }
                            else
                            {
                                // Bridge from endOverall to beginPath. The curve portions are then
                                // inserted ahead of it.
                                pts.Add(endOverall.Polyline());
                                pts.Add(beginPath.Polyline());
                                var convertedPath = pts.Polyline();
                                closedPath.Insert(0, convertedPath);
                                closedPath.InsertRange(0, bezierPortions);
                            }

                            newPath.AddFirst(beginOverall.Polyline());
                            newPath.Points = closedPath;
                        }
                        else if (gapOption == ClosingOption.CloseFirstAsBezier)
                        {
                            // The anchor at Count - 3, used as endOverall, is set to beginPath to
                            // join the curve's end to the path's start without a bridge.
                            newPath = (IxtadorPath)IxtadorShape.Create(IxtadorShapeType.Path);
                            newOverall = overall.Clone() as IxtadorBezierPath;
                            var bezierPortions = GapCloser.ParseBezierPath(newOverall);
                            newOverall.Points()[newOverall.Points().Count - 3].Set(beginPath);
                            closedPath.InsertRange(0, bezierPortions);
                            newPath.AddFirst(beginOverall.Polyline());
                            newPath.Points = closedPath;
                        }
                    }
                    else if (qc == ClosureKind.ChangeSecond)
                    {
                        // ChangeSecond appends the curve after the path, passed through
                        // ReverseIfNecessary. The gap is between endPath and endOverall, and the
                        // result starts at beginPath.
                        if (gapOption == ClosingOption.CloseFirstAsIs ||
                          gapOption == ClosingOption.CloseFirstAsPolyline)
                        {
                            newPath = (IxtadorPath)IxtadorShape.Create(IxtadorShapeType.Both);
                            newOverall = GapCloser.ReverseIfNecessary(overall);
                            var bezierPortions = GapCloser.ParseBezierPath(newOverall);

                            if (ixtadorPath.Points[ixtadorPath.Points.Count - 1].Segment == IxtadorShapeSegment.Polyline)
                            {
                                var polylineSubPathIxtadorPoints = (IxtadorPolyline)gpm(ixtadorPath, ixtadorPath.Points.Count - 1);
                                // The trailing polyline gains endOverall as its last vertex, and
                                // closedPath's last slot is updated to match.
                                polylineSubPathIxtadorPoints.Points.Add(endOverall.Polyline());
                                closedPath[closedPath.Count - 1].Shape = polylineSubPathIxtadorPoints;
                                closedPath.AddRange(bezierPortions);
                            }
                            else
                            {
                                // Bridge from the path's end to endOverall, followed by the curve
                                // portions.
                                pts.Add(endPath.Polyline());
                                pts.Add(endOverall.Polyline());
                                var convertedPath = pts.Polyline();
                                closedPath.Add(convertedPath);
                                closedPath.AddRange(bezierPortions);
                            }

                            newPath.AddFirst(beginPath.Polyline());
                            newPath.Points = closedPath;
                        }
                        else if (gapOption == ClosingOption.CloseFirstAsBezier)
                        {
                            newPath = (IxtadorPath)IxtadorShape.Create(IxtadorShapeType.Path);
                            newOverall = GapCloser.ReverseIfNecessary(overall);
                            var bezierPortions = GapCloser.ParseBezierPath(newOverall);
                            // Anchor 2 of newOverall is set to endPath so the appended curve
                            // starts at the path's end.
                            newOverall.Points()[2].Set(endPath);
                            closedPath.AddRange(bezierPortions);
                            newPath.AddFirst(beginPath.Polyline());
                            newPath.Points = closedPath;
                        }
                    }
                }
            }

            // Null when either size test fails or when qc and gapOption match no branch.
            return newPath;
        }

        /// <summary>
        /// Joins two Bezier paths, each of which must have more than four points; each curve's gap
        /// ends are its points [2] and [Count - 3]. Unlike BezierToPath, closedPath starts empty
        /// and both curves enter as parsed portions. The order of the AddRange calls alone sets
        /// their order in the result.
        /// </summary>
        private static IxtadorShape BezierToBezier(IxtadorBezierPath overall, IxtadorBezierPath ixtadorBezierPath, ClosureKind qc, ClosingOption gapOption, GapCloserElevationInfo elevationInfo)
        {
            IxtadorPath newPath = null;
            var bezierPoints = overall.Points();
            var bezierPathPoints = ixtadorBezierPath.Points();

            if (bezierPoints.Count > 4)
            {
                if (bezierPathPoints.Count > 4)
                {
                    var beginOverall = bezierPoints[2];
                    var endOverall = bezierPoints[bezierPoints.Count - 3];
                    var beginPath = bezierPathPoints[2];
                    var endPath = bezierPathPoints[bezierPathPoints.Count - 3];
                    List<IxtadorPoint> pts = new List<IxtadorPoint>();
                    var closedPath = new List<Subpath>();

                    // ChangeFirst: overall goes first via ReverseIfNecessary, then a bridge from
                    // beginOverall to beginPath, then the second curve. The result starts at
                    // endOverall.
                    if (qc == ClosureKind.ChangeFirst)
                    {
                        if (gapOption == ClosingOption.CloseFirstAsIs || gapOption == ClosingOption.CloseFirstAsPolyline)
                        {
                            newPath = (IxtadorPath)IxtadorShape.Create(IxtadorShapeType.Both);
                            var newOverall = GapCloser.ReverseIfNecessary(overall);
                            var bezierPortions = GapCloser.ParseBezierPath(newOverall);
                            closedPath.AddRange(bezierPortions);
                            // The bridge joins the start anchor of overall to the start anchor of
                            // the second curve. It is added between the two sets of portions.
                            pts.Add(beginOverall.Polyline());
                            pts.Add(beginPath.Polyline());
                            var convertedBezierPath = pts.Polyline();
                            closedPath.Add(convertedBezierPath);
                            var newBezierPath = ixtadorBezierPath.Clone() as IxtadorBezierPath;
                            var convertedNewBezierPath = GapCloser.ParseBezierPath(newBezierPath);
                            closedPath.AddRange(convertedNewBezierPath);
                            // AddFirst receives the point itself here, while BezierToPath passes
                            // its Polyline() form.
                            newPath.AddFirst(endOverall);
                            newPath.Points = closedPath;
                        }
                        else if (gapOption == ClosingOption.CloseFirstAsBezier)
                        {
                            newPath = (IxtadorPath)IxtadorShape.Create(IxtadorShapeType.Path);
                            var newOverall = GapCloser.ReverseIfNecessary(overall);
                            var bezierPortions = GapCloser.ParseBezierPath(newOverall);
                            closedPath.AddRange(bezierPortions);
                            var newIxtadorBezierPath = ixtadorBezierPath.Clone() as IxtadorBezierPath;
                            // The second curve's start anchor is set to the last anchor of
                            // newOverall, which is read after ReverseIfNecessary. The two curves
                            // then meet with no bridge, and the edit is made before that curve is
                            // parsed.
                            newIxtadorBezierPath.Points()[2].Set(newOverall.Points()[newOverall.Points().Count - 3]);
                            var convertedIxtadorPath = GapCloser.ParseBezierPath(newIxtadorBezierPath);
                            closedPath.AddRange(convertedIxtadorPath);
                            newPath.AddFirst(endOverall);
                            newPath.Points = closedPath;
                        }
                    }
                    else if (qc == ClosureKind.ChangeLast)
                    {
                        // ChangeLast: the second curve comes first, then a bridge from endPath to
                        // beginOverall, then overall. The result starts at beginPath.
                        if (gapOption == ClosingOption.CloseFirstAsIs || gapOption == ClosingOption.CloseFirstAsPolyline)
                        {
                            newPath = (IxtadorPath)IxtadorShape.Create(IxtadorShapeType.Both);
                            var newIxtadorBezierPath = ixtadorBezierPath.Clone() as IxtadorBezierPath;
                            var bezierPortions = GapCloser.ParseBezierPath(newIxtadorBezierPath);
                            closedPath.AddRange(bezierPortions);
                            pts.Add(endPath.Polyline());
                            pts.Add(beginOverall.Polyline());
                            var convertedBezierPath = pts.Polyline();
                            closedPath.Add(convertedBezierPath);
                            var newOverall = overall.Clone() as IxtadorBezierPath;
                            var convertedNewBezierPath = GapCloser.ParseBezierPath(newOverall);
                            closedPath.AddRange(convertedNewBezierPath);
                            newPath.AddFirst(beginPath);
                            newPath.Points = closedPath;
                        }
                        else if (gapOption == ClosingOption.CloseFirstAsBezier)
                        {
                            newPath = (IxtadorPath)IxtadorShape.Create(IxtadorShapeType.Path);
                            var newIxtadorBezierPath = ixtadorBezierPath.Clone() as IxtadorBezierPath;
                            var cnvrtdIxtadorBezierPath = GapCloser.ParseBezierPath(newIxtadorBezierPath);
                            closedPath.AddRange(cnvrtdIxtadorBezierPath);
                            var newOverall = overall.Clone() as IxtadorBezierPath;
                            // overall's start anchor is moved onto the second curve's last anchor
                            // before parsing, so the curves meet without a bridge.
                            newOverall.Points()[2].Set(newIxtadorBezierPath.Points()[newIxtadorBezierPath.Points().Count - 3]);
                            var convertedNewBezierPath = GapCloser.ParseBezierPath(newOverall);
                            closedPath.AddRange(convertedNewBezierPath);
                            newPath.AddFirst(beginPath);
                            newPath.Points = closedPath;
                        }
                    }
                    else if (qc == ClosureKind.ChangeBoth)
                    {
                        // ChangeBoth: overall is cloned unreversed and comes first, then a bridge
                        // from endOverall to beginPath, then the second curve. The result starts
                        // at beginOverall.
                        if (gapOption == ClosingOption.CloseFirstAsIs || gapOption == ClosingOption.CloseFirstAsPolyline)
                        {
                            newPath = (IxtadorPath)IxtadorShape.Create(IxtadorShapeType.Both);
                            var newOverall = overall.Clone() as IxtadorBezierPath;
                            var bezierPortions = GapCloser.ParseBezierPath(newOverall);
                            closedPath.AddRange(bezierPortions);
                            pts.Add(endOverall.Polyline());
                            pts.Add(beginPath.Polyline());
                            var convertedBezierPath = pts.Polyline();
                            closedPath.Add(convertedBezierPath);
                            var newBezierPath = ixtadorBezierPath.Clone() as IxtadorBezierPath;
                            var convertedNewBezierPath = GapCloser.ParseBezierPath(newBezierPath);
                            closedPath.AddRange(convertedNewBezierPath);
                            newPath.AddFirst(beginOverall);
                            newPath.Points = closedPath;
                        }
                        else if (gapOption == ClosingOption.CloseFirstAsBezier)
                        {
                            newPath = (IxtadorPath)IxtadorShape.Create(IxtadorShapeType.Path);
                            var newOverall = overall.Clone() as IxtadorBezierPath;
                            var bezierPortions = GapCloser.ParseBezierPath(newOverall);
                            closedPath.AddRange(bezierPortions);
                            var newIxtadorBezierPath = ixtadorBezierPath.Clone() as IxtadorBezierPath;
                            // The second curve's start anchor is set to overall's last anchor,
                            // joining the two directly.
                            newIxtadorBezierPath.Points()[2].Set(newOverall.Points()[newOverall.Points().Count - 3]);
                            var cnvrtdIxtadorBezierPath = GapCloser.ParseBezierPath(newIxtadorBezierPath);
                            closedPath.AddRange(cnvrtdIxtadorBezierPath);
                            newPath.AddFirst(beginOverall);
                            newPath.Points = closedPath;
                        }
                    }
                    else if (qc == ClosureKind.ChangeSecond)
                    {
                        // ChangeSecond: overall comes first, then a bridge from endOverall to
                        // endPath. endPath is the second curve's own last anchor, and that curve
                        // is passed through ReverseIfNecessary rather than cloned before it is
                        // appended.
                        if (gapOption == ClosingOption.CloseFirstAsIs || gapOption == ClosingOption.CloseFirstAsPolyline)
                        {
                            newPath = (IxtadorPath)IxtadorShape.Create(IxtadorShapeType.Both);
                            var newOverall = overall.Clone() as IxtadorBezierPath;
                            var bezierPortions = GapCloser.ParseBezierPath(newOverall);
                            closedPath.AddRange(bezierPortions);
                            pts.Add(endOverall.Polyline());
                            pts.Add(endPath.Polyline());
                            var convertedBezierPath = pts.Polyline();
                            closedPath.Add(convertedBezierPath);
                            var newBezierPath = GapCloser.ReverseIfNecessary(ixtadorBezierPath);
                            var convertedNewBezierPath = GapCloser.ParseBezierPath(newBezierPath);
                            closedPath.AddRange(convertedNewBezierPath);
                            newPath.AddFirst(beginOverall);
                            newPath.Points = closedPath;
                        }
                        else if (gapOption == ClosingOption.CloseFirstAsBezier)
                        {
                            newPath = (IxtadorPath)IxtadorShape.Create(IxtadorShapeType.Path);
                            var newOverall = overall.Clone() as IxtadorBezierPath;
                            var bezierPortions = GapCloser.ParseBezierPath(newOverall);
                            closedPath.AddRange(bezierPortions);
                            var newBezierPath = GapCloser.ReverseIfNecessary(ixtadorBezierPath);
                            // The start anchor of the curve returned by ReverseIfNecessary is set
                            // to overall's last anchor before parsing.
                            newBezierPath.Points()[2].Set(newOverall.Points()[newOverall.Points().Count - 3]);
                            var convertedNewBezierPath = GapCloser.ParseBezierPath(newBezierPath);
                            closedPath.AddRange(convertedNewBezierPath);
                            newPath.AddFirst(beginOverall);
                            newPath.Points = closedPath;
                        }
                    }
                }
            }

            // Null when either curve has four or fewer points or no branch matches.
            return newPath;
        }

        /// <summary>
        /// Routes an arc join by the other shape's type. The Line and Polyline joiners take that
        /// shape first and the arc second, so qc is passed through SwapQC to match the swapped
        /// argument order. The arc, Bezier and path joiners take the arc first with qc unchanged,
        /// and only the Bezier one receives no threshold. Any other type returns null.
        /// </summary>
        private static IxtadorShape EllipticalToShape(IxtadorEllipticalArc overall, IxtadorShape shape, ClosureKind qc, float threshold, ClosingOption gapOption, GapCloserElevationInfo elevationInfo)
        {
            var shapeType = shape.ShapeType;
            switch (shapeType)
            {
                case IxtadorShapeType.Line:
                    return GapCloser.LineToElliptical((IxtadorLine)shape, overall, GapCloser.SwapQC(qc), threshold, gapOption, elevationInfo);
                case IxtadorShapeType.Polyline:
                    return GapCloser.PolylineToElliptical((IxtadorPolyline)shape, overall, GapCloser.SwapQC(qc), threshold, gapOption, elevationInfo);
                case IxtadorShapeType.EllipticalArc:
                    return GapCloser.EllipticalToElliptical(overall, (IxtadorEllipticalArc)shape, qc, threshold, gapOption, elevationInfo);
                case IxtadorShapeType.BezierPath:
                    return GapCloser.EllipticalToBezier(overall, (IxtadorBezierPath)shape, qc, gapOption, elevationInfo);
                case IxtadorShapeType.Path:
                    return GapCloser.EllipticalToIxtadorPath(overall, (IxtadorPath)shape, qc, threshold, gapOption, elevationInfo);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Joins an elliptical arc to an IxtadorPath in the same orders as BezierToPath, but the
        /// arc enters as a single subpath. Its gap ends are computed from its angles rather than
        /// read from a point list. threshold is used only for CloseWithFarthestPoints. Returns null
        /// when the path has fewer than two entries or no branch matches.
        /// </summary>
        private static IxtadorShape EllipticalToIxtadorPath(IxtadorEllipticalArc overall, IxtadorPath ixtadorPath, ClosureKind qc, float threshold, ClosingOption gapOption, GapCloserElevationInfo elevationInfo)
        {
            // Gap ends are points at the arc's angles. With StartAngle 30 and SweepAngle 90,
            // beginOverall is the point at 30 and endOverall the point at 30 + 90 = 120.
            var beginOverall = GapCloser.PointOnArc(overall, overall.StartAngle);
            var endOverall = GapCloser.PointOnArc(overall, overall.StartAngle + overall.SweepAngle);
            IxtadorPath newPath = null;

            List<IxtadorPoint> pts = new List<IxtadorPoint>();

            // Only the path's size is checked. There is no size test for the arc.
            if (ixtadorPath.Points.Count > 1)
            {
                var beginPath = ixtadorPath.First();
                var endPath = ixtadorPath.Points[ixtadorPath.Points.Count - 2].LastPoint();
                var closedPath = new List<Subpath>();
                // Filled the same way as in BezierToPath. The arc is added later as one subpath at
                // the front or back.
                for (int i = 1; i < ixtadorPath.Points.Count; i++)
                    closedPath.Add(ixtadorPath.Points[i].AsEllipticalArc());

                if (qc == ClosureKind.ChangeFirst)
                {
                    // CloseWithFarthestPoints hands the whole join to FarthesPoints. Its result,
                    // null included, is what the method returns, because that option matches none
                    // of the tests that follow.
                    if (gapOption == ClosingOption.CloseWithFarthestPoints)
                    {
                        newPath = GapCloser.FarthesPoints(overall, ixtadorPath, threshold, GapCloser.ConnectionSide.ChangeFront);
                    }

                    // CloseFirstAsIs, CloseFirstAsPolyline and CloseFirstAsLine build the same
                    // sequence below. Other options, CloseFirstAsBezier among them, leave newPath
                    // null.
                    if (gapOption == ClosingOption.CloseFirstAsIs || gapOption == ClosingOption.CloseFirstAsPolyline || 
                        (newPath == null && gapOption == ClosingOption.CloseFirstAsLine))
                    {
                        newPath = (IxtadorPath)IxtadorShape.Create(IxtadorShapeType.Both);
                        // ReverseIfNecessary then AsSubpath turns the whole arc into one subpath,
                        // instead of the list of portions a Bezier yields.
                        var elliptical = GapCloser.ReverseIfNecessary(overall).AsSubpath();
                        
                        // create the proper shape (type) of second part based on starting point of gap
                        if (ixtadorPath.Points[1].Segment == IxtadorShapeSegment.Polyline)
                        {
                            var firstPolyline = (IxtadorPolyline)gpm(ixtadorPath, 1);
                            // The first polyline vertex becomes beginOverall, so that polyline
                            // spans the gap.
                            firstPolyline.Points[0] = beginOverall.Polyline();
                            closedPath[0].Shape = firstPolyline;
                            // The arc goes ahead of the edited polyline: arc, polyline, rest of
                            // the path.
                            closedPath.Insert(0, elliptical);
                        }
                        else
                        {
                            // Two-point bridge from beginOverall to beginPath. It is inserted
                            // first and the arc then goes in front of it.
                            pts.Add(beginOverall.Polyline());
                            pts.Add(beginPath.Polyline());
                            var newPolyline = pts.Polyline();
                            closedPath.Insert(0, newPolyline);
                            closedPath.Insert(0, elliptical);
                        }

                        // The result starts at endOverall, the arc end away from the gap.
                        newPath.AddFirst(endOverall.Polyline());
                        newPath.Points = closedPath;
                    }
                }
                else if (qc == ClosureKind.ChangeLast)
                {
                    if (gapOption == ClosingOption.CloseWithFarthestPoints)
                    {
                        // ChangeLast uses ConnectionSide.ChangeBack for the farthest-points join.
                        newPath = FarthesPoints(overall, ixtadorPath, threshold, GapCloser.ConnectionSide.ChangeBack);
                    }

                    if (gapOption == ClosingOption.CloseFirstAsIs || gapOption == ClosingOption.CloseFirstAsPolyline ||
                        (newPath == null && gapOption == ClosingOption.CloseFirstAsLine))
                    {
                        newPath = (IxtadorPath)IxtadorShape.Create(IxtadorShapeType.Both);
                        // The arc is cloned without reversal, so its start at beginOverall meets
                        // the path's end.
                        var elliptical = (overall.Clone() as IxtadorEllipticalArc).AsSubpath();

                        // create the proper shape (type) of second part based on starting point of gap
                        if (ixtadorPath.Points[ixtadorPath.Points.Count - 1].Segment == IxtadorShapeSegment.Polyline)
                        {
                            var lastPolyline = (IxtadorPolyline)gpm(ixtadorPath, ixtadorPath.Points.Count - 1);
                            // The trailing polyline gains beginOverall as its last vertex, and
                            // closedPath's last slot is updated to it before the arc is appended.
                            lastPolyline.Points.Add(beginOverall.Polyline());
                            closedPath[closedPath.Count - 1].Shape = lastPolyline;
                            closedPath.Add(elliptical);
                        }
                        else
                        {
                            // Bridge from the path's end to the arc's start, then the arc.
                            pts.Add(endPath.Polyline());
                            pts.Add(beginOverall.Polyline());
                            var newPolyline = pts.Polyline();
                            closedPath.Add(newPolyline);
                            closedPath.Add(elliptical);
                        }

                        // The result starts at beginPath.
                        newPath.AddFirst(beginPath.Polyline());
                        newPath.Points = closedPath;
                    }
                }
                else if (qc == ClosureKind.ChangeBoth)
                {
                    if (gapOption == ClosingOption.CloseWithFarthestPoints)
                    {
                        // ChangeBoth uses ConnectionSide.ChangeBoth for the farthest-points join.
                        newPath = FarthesPoints(overall, ixtadorPath, threshold, GapCloser.ConnectionSide.ChangeBoth);
                    }

                    if (gapOption == ClosingOption.CloseFirstAsIs || gapOption == ClosingOption.CloseFirstAsPolyline ||
                        (newPath == null && gapOption == ClosingOption.CloseFirstAsLine))
                    {
                        newPath = (IxtadorPath)IxtadorShape.Create(IxtadorShapeType.Both);
                        // Unreversed arc placed in front. Its end at endOverall meets the path's
                        // start.
                        var elliptical = (overall.Clone() as IxtadorEllipticalArc).AsSubpath();

                        // create the proper shape (type) of second part based on starting point of gap
                        if (ixtadorPath.Points[1].Segment == IxtadorShapeSegment.Polyline)
                        {
                            var firstPolyline = (IxtadorPolyline)gpm(ixtadorPath, 1);
                            // The first polyline vertex becomes endOverall, so that polyline spans
                            // the gap to the path.
                            firstPolyline.Points[0] = endOverall.Polyline();
                            closedPath[0].Shape = firstPolyline;
                            closedPath.Insert(0, elliptical);
                        }
                        else
                        {
                            // Bridge from endOverall to beginPath. The arc is then inserted ahead
                            // of it.
                            pts.Add(endOverall.Polyline());
                            pts.Add(beginPath.Polyline());
                            var newPolyline = pts.Polyline();
                            closedPath.Insert(0, newPolyline);
                            closedPath.Insert(0, elliptical);
                        }

                        // The result starts at beginOverall.
                        newPath.AddFirst(beginOverall.Polyline());
                        newPath.Points = closedPath;
                    }
                }
                else if (qc == ClosureKind.ChangeSecond)
                {
                    if (gapOption == ClosingOption.CloseWithFarthestPoints)
                    {
                        newPath = GapCloser.FarthesPoints(overall, ixtadorPath, threshold, GapCloser.ConnectionSide.ChangeFront);
                    }

                    if (gapOption == ClosingOption.CloseFirstAsIs || gapOption == ClosingOption.CloseFirstAsPolyline ||
                        (newPath == null && gapOption == ClosingOption.CloseFirstAsLine))
                    {
                        newPath = (IxtadorPath)IxtadorShape.Create(IxtadorShapeType.Both);
                        // The arc goes through ReverseIfNecessary and is appended after the path.
                        // The gap is between endPath and endOverall.
                        var elliptical = GapCloser.ReverseIfNecessary(overall).AsSubpath();

                        // create the proper shape (type) of second part based on starting point of gap
                        if (ixtadorPath.Points[ixtadorPath.Points.Count - 1].Segment == IxtadorShapeSegment.Polyline)
                        {
                            var lastPolyline = (IxtadorPolyline)gpm(ixtadorPath, ixtadorPath.Points.Count - 1);
                            // The trailing polyline gains endOverall as its last vertex before the
                            // arc is appended.
                            lastPolyline.Points.Add(endOverall.Polyline());
                            closedPath[closedPath.Count - 1].Shape = lastPolyline;
                            closedPath.Add(elliptical);
                        }
                        else
                        {
                            // Bridge from the path's end to endOverall, followed by the arc.
                            pts.Add(endPath.Polyline());
                            pts.Add(endOverall.Polyline());
                            var newPolyline = pts.Polyline();
                            closedPath.Add(newPolyline);
                            closedPath.Add(elliptical);
                        }

                        // The result starts at beginPath, the path end away from the gap.
                        newPath.AddFirst(beginPath.Polyline());
                        newPath.Points = closedPath;
                    }
                }
            }

            // Null when the path has fewer than two entries, when FarthesPoints returned null, or
            // when qc and gapOption match no branch.
            return newPath;
        }
    }
}
