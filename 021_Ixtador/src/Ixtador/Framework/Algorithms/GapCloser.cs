/*
 * Joins two shapes at a chosen pair of endpoints and returns one combined shape, picking the code
 * path from the runtime shape type of each input. The general overload handles null inputs and
 * casts the first shape to its concrete type. The polyline overload then dispatches on the second
 * shape, and the overloads for each concrete pair build the result. A ClosureKind chooses which
 * endpoint of each shape meets the other, first or last of each. A ClosingOption chooses how they
 * meet: TRIM hands the work to intersection helpers, AUTO and ADD keep both endpoints so a
 * straight segment spans the gap, and CHAMFER drops the polyline's joining endpoint so the new
 * segment cuts that corner.
 */
namespace Ixtador.Framework.Algorithms
{
    using System.Collections.Generic;
    using Ixtador.Framework.Shapes;

    /// <summary>  
    /// The class has static methods that close gaps between 2 shapes.  
    /// The closed gap consists of single or multi-segments, depending on the closing option.  
    /// </summary>  
    public sealed partial class GapCloser
    {
        #region Constructor

        /// <summary>
        /// Private, so code outside the class cannot create instances; the gap-closing methods are
        /// called statically.
        /// </summary>
        private GapCloser()
        {

        }

        #endregion

        #region Private methods

        /// <summary>
        /// Entry point for any two shapes. It settles the null cases, then casts the first shape to
        /// its concrete type so overload resolution picks the method for that type; each of those
        /// may dispatch again on the second shape.
        /// </summary>
        private static IxtadorShape CloseGap(IxtadorShape sh_1, IxtadorShape sh_2, ClosureKind d_qc,
            float tolerance, ClosingOption closing_options, GapCloserElevationInfo elev_info)
        {
            // With no shapes there is nothing to join.
            if (sh_1 == null && sh_2 == null) return null;

            // When only one shape is present, the result is a clone of that shape rather than the
            // caller's own object.
            if (sh_1 == null) return sh_2.Clone();

            if (sh_2 == null) return sh_1.Clone();

            // Each case casts to the class that matches the reported shape type, so GetShapeType
            // and the runtime class must agree or the cast throws InvalidCastException.
            switch (sh_1.GetShapeType())
            {
                case IxtadorShapeType.LINE_SHAPE: return CloseGap((IxtadorLine)sh_1, sh_2, d_qc, tolerance, closing_options, elev_info);
                case IxtadorShapeType.POLYLINE_SHAPE: return CloseGap((IxtadorPolyline)sh_1, sh_2, d_qc, tolerance, closing_options, elev_info);
                case IxtadorShapeType.ELLIPTICAL_ARC_SHAPE: return CloseGap((IxtadorEllipticalArc)sh_1, sh_2, d_qc, tolerance, closing_options, elev_info);
                case IxtadorShapeType.IXTADOR_PATH_SHAPE: return CloseGap((IxtadorPath)sh_1, sh_2, d_qc, tolerance, closing_options, elev_info);
                // The Bezier path overload takes no tolerance argument, so tolerance is not passed
                // on for this shape type.
                case IxtadorShapeType.BEZIER_PATH_SHAPE: return CloseGap((IxtadorBezierPath)sh_1, sh_2, d_qc, closing_options, elev_info);
                default: break;
            }

            // Any shape type not listed in the switch produces null instead of an exception.
            return null;
        }

        /// <summary>
        /// Second-level dispatch for a polyline as the first shape: it casts the second shape to
        /// its concrete type and calls the matching pair overload with the same ClosureKind and
        /// options.
        /// </summary>
        private static IxtadorShape CloseGap(IxtadorPolyline pl_1, IxtadorShape sh_2, GapCloser.ClosureKind d_qc,
            float tolerance, ClosingOption closing_options, GapCloserElevationInfo elev_info)
        {
            // sh_2 is dereferenced with no null check here; the general overload returns before
            // this point when either shape is null.
            switch (sh_2.GetShapeType())
            {
                // The line overload takes the line first, so the shapes are swapped. The ClosureKind is
                // inverted so that each chosen endpoint still refers to the same shape after the
                // swap.
                case IxtadorShapeType.LINE_SHAPE: return CloseGap((IxtadorLine)sh_2, pl_1, InverseQC(d_qc), 
                    tolerance, closing_options, elev_info);

                // Polyline with polyline is handled directly below; the path case further down is
                // also in this document.
                case IxtadorShapeType.POLYLINE_SHAPE: return CloseGap(pl_1, (IxtadorPolyline)sh_2, d_qc, tolerance, 
                    closing_options, elev_info);

                case IxtadorShapeType.ELLIPTICAL_ARC_SHAPE: return CloseGap(pl_1, (IxtadorEllipticalArc)sh_2, d_qc, tolerance, 
                    closing_options, elev_info);

                case IxtadorShapeType.BEZIER_PATH_SHAPE: return CloseGap(pl_1, (IxtadorBezierPath)sh_2, d_qc, closing_options, elev_info);

                case IxtadorShapeType.IXTADOR_PATH_SHAPE: return CloseGap(pl_1, (IxtadorPath)sh_2, d_qc, tolerance, closing_options, elev_info);
                    
            }

            // Reached for any second-shape type that is not handled above.
            return null;
        }

        /// <summary>
        /// Joins two open polylines into a new polyline, choosing the endpoints by ClosureKind. The
        /// points are copied with ClonePoints, reordered with InversePoints so the two joining
        /// endpoints sit next to each other, and concatenated.
        /// </summary>
        private static IxtadorShape CloseGap(IxtadorPolyline pl_1, IxtadorPolyline pl_2, GapCloser.ClosureKind d_qc,
            float tolerance, ClosingOption closing_options, GapCloserElevationInfo elev_info)
        {
            // Both polylines need at least two points and must be open. Otherwise the method
            // returns null at the end. The two-point minimum also keeps the RemoveAt calls below
            // from emptying a list.
            if (pl_1.GetGeometryPoints().Count > 1 && pl_2.GetGeometryPoints().Count > 1 
                && !pl_1.IsClosed() && !pl_2.IsClosed())
            {
                // first and last points of both polylines  
                IxtadorPoint pl_1_first_p = pl_1.GetGeometryPoints()[0];
                IxtadorPoint pl_1_last_p = pl_1.GetGeometryPoints()[pl_1.GetGeometryPoints().Count - 1];
                IxtadorPoint pl_2_first_p = pl_2.GetGeometryPoints()[0];
                IxtadorPoint pl_2_last_p = pl_2.GetGeometryPoints()[pl_2.GetGeometryPoints().Count - 1];

                // All four endpoint distances are computed, but each ClosureKind branch reads only
                // its own one, and only to test whether the joining endpoints coincide exactly
                // (0f).
                float a1 = LocalMetricUtilities.DistanceBetweenPoints(pl_1_first_p, pl_2_first_p);
                float a2 = LocalMetricUtilities.DistanceBetweenPoints(pl_1_first_p, pl_2_last_p);
                float a3 = LocalMetricUtilities.DistanceBetweenPoints(pl_1_last_p, pl_2_first_p);
                float a4 = LocalMetricUtilities.DistanceBetweenPoints(pl_1_last_p, pl_2_last_p);

                // Stays null if TRIM finds no result, or if ClosureKind or the option matches no
                // branch; null is then returned.
                IxtadorPolyline gap_line = null;

                // ClosureKind is 1-1, the first point of pl_1 is joined to the first point of pl_2  
                if (d_qc == ClosureKind.one_1)
                {
                    // With TRIM, a null result from the helper is final, because the blocks below
                    // only run for AUTO, ADD and CHAMFER.
                    if (closing_options == ClosingOption.TRIM)
                    {
                        gap_line = GetTrimmedPolylinesIntersectionGap(pl_1, pl_2, tolerance, elev_info, PolylineIntersectorRule.MIN_DISTANCE_1);
                    }

                    // In every ClosureKind branch, AUTO always builds a joined polyline even when the
                    // endpoints are apart, and the straight segment between them closes the gap.
                    // ADD reaches this block only when gap_line is still null.
                    if (closing_options == ClosingOption.AUTO || (gap_line == null && closing_options == ClosingOption.ADD))
                    {
                        // Example with pl_1 = A,B,C and pl_2 = D,E: the result is C,B,A,D,E, and
                        // A–D is the segment that closes the gap.
                        gap_line = new IxtadorPolyline();

                        gap_line.GetGeometryPoints().AddRange(ServiceMethods.ClonePoints(pl_1.GetGeometryPoints()));
                        // Reversing puts pl_1's first point at the end of the list, right before
                        // pl_2's first point is appended.
                        ServiceMethods.InversePoints(gap_line.GetGeometryPoints());

                        // When the endpoints coincide exactly, the copy of pl_1's endpoint is
                        // dropped so the joint appears once: C,B,D,E. Any nonzero distance keeps
                        // both points.
                        if (a1 == 0f)
                        {
                            gap_line.GetGeometryPoints().RemoveAt(gap_line.GetGeometryPoints().Count - 1);
                        }

                        gap_line.GetGeometryPoints().AddRange(ServiceMethods.ClonePoints(pl_2.GetGeometryPoints()));
                    }
                    else if (closing_options == ClosingOption.CHAMFER)
                    {
                        // CHAMFER builds the same order as AUTO but always removes pl_1's joining
                        // endpoint, whatever the distance.
                        gap_line = new IxtadorPolyline();

                        gap_line.GetGeometryPoints().AddRange(ServiceMethods.ClonePoints(pl_1.GetGeometryPoints()));
                        ServiceMethods.InversePoints(gap_line.GetGeometryPoints());
                        // After the reversal, the last item is pl_1's first point. Removing it
                        // makes the new segment run from pl_1's second point straight to pl_2's
                        // first point: A,B,C + D,E gives C,B,D,E.
                        gap_line.GetGeometryPoints().RemoveAt(gap_line.GetGeometryPoints().Count - 1);
                        gap_line.GetGeometryPoints().AddRange(ServiceMethods.ClonePoints(pl_2.GetGeometryPoints()));
                    }
                }
                // ClosureKind is 1-2, the first point of pl_1 is joined to the last point of pl_2  
                else if (d_qc == ClosureKind.one_2)
                {
                    if (closing_options == ClosingOption.TRIM)
                    {
                        // The rule passed for each ClosureKind is not numbered in ClosureKind order: one_2 passes
                        // MIN_DISTANCE_3 and two_1 passes MIN_DISTANCE_2. Keep this pairing when
                        // changing either enum.
                        gap_line = GetTrimmedPolylinesIntersectionGap(pl_1, pl_2, tolerance, elev_info, PolylineIntersectorRule.MIN_DISTANCE_3);
                    }

                    // Example for one_2 with pl_1 = A,B,C and pl_2 = D,E: the result is C,B,A,E,D,
                    // so A is joined to E.
                    if (closing_options == ClosingOption.AUTO || (gap_line == null && closing_options == ClosingOption.ADD))
                    {
                        gap_line = new IxtadorPolyline();

                        gap_line.GetGeometryPoints().AddRange(ServiceMethods.ClonePoints(pl_1.GetGeometryPoints()));
                        ServiceMethods.InversePoints(gap_line.GetGeometryPoints());

                        if (a2 == 0f)
                        {
                            gap_line.GetGeometryPoints().RemoveAt(gap_line.GetGeometryPoints().Count - 1);
                        }

                        // pl_2 is reversed so that its last point comes right after pl_1's first
                        // point.
                        List<IxtadorPoint> points_pl_2 = ServiceMethods.ClonePoints(pl_2.GetGeometryPoints());
                        ServiceMethods.InversePoints(points_pl_2);
                        gap_line.GetGeometryPoints().AddRange(points_pl_2);
                    }
                    else if (closing_options == ClosingOption.CHAMFER)
                    {
                        gap_line = new IxtadorPolyline();

                        gap_line.GetGeometryPoints().AddRange(ServiceMethods.ClonePoints(pl_1.GetGeometryPoints()));
                        ServiceMethods.InversePoints(gap_line.GetGeometryPoints());
                        // Removes pl_1's first point, which sits at the end after the reversal,
                        // giving C,B,E,D.
                        gap_line.GetGeometryPoints().RemoveAt(gap_line.GetGeometryPoints().Count - 1);

                        List<IxtadorPoint> points_pl_2 = ServiceMethods.ClonePoints(pl_2.GetGeometryPoints());
                        ServiceMethods.InversePoints(points_pl_2);
                        gap_line.GetGeometryPoints().AddRange(points_pl_2);
                    }
                }
                // ClosureKind is 2-1, the last point of pl_1 is joined to the first point of pl_2  
                else if (d_qc == ClosureKind.two_1)
                {
                    if (closing_options == ClosingOption.TRIM)
                    {
                        gap_line = GetTrimmedPolylinesIntersectionGap(pl_1, pl_2, tolerance, elev_info, PolylineIntersectorRule.MIN_DISTANCE_2);
                    }

                    if (closing_options == ClosingOption.AUTO || (gap_line == null && closing_options == ClosingOption.ADD))
                    {
                        // For two_1 neither list is reversed: A,B,C,D,E, where pl_1's last point C
                        // meets pl_2's first point D.
                        gap_line = new IxtadorPolyline();

                        gap_line.GetGeometryPoints().AddRange(ServiceMethods.ClonePoints(pl_1.GetGeometryPoints()));

                        // No reversal here, so pl_1's joining endpoint is already the last item,
                        // and it is removed only when it coincides with D.
                        if (a3 == 0f)
                        {
                            gap_line.GetGeometryPoints().RemoveAt(gap_line.GetGeometryPoints().Count - 1);
                        }

                        gap_line.GetGeometryPoints().AddRange(ServiceMethods.ClonePoints(pl_2.GetGeometryPoints()));
                    }
                    else if (closing_options == ClosingOption.CHAMFER)
                    {
                        gap_line = new IxtadorPolyline();

                        gap_line.GetGeometryPoints().AddRange(ServiceMethods.ClonePoints(pl_1.GetGeometryPoints()));
                        // Drops C, pl_1's last point, giving A,B,D,E.
                        gap_line.GetGeometryPoints().RemoveAt(gap_line.GetGeometryPoints().Count - 1);
                        gap_line.GetGeometryPoints().AddRange(ServiceMethods.ClonePoints(pl_2.GetGeometryPoints()));
                    }
                }
                // ClosureKind is 2-2, the last point of pl_1 is joined to the last point of pl_2  
                else if (d_qc == ClosureKind.two_2)
                {
                    if (closing_options == ClosingOption.TRIM)
                    {
                        gap_line = GetTrimmedPolylinesIntersectionGap(pl_1, pl_2, tolerance, elev_info, PolylineIntersectorRule.MIN_DISTANCE_4);
                    }

                    if (closing_options == ClosingOption.AUTO || (gap_line == null && closing_options == ClosingOption.ADD))
                    {
                        gap_line = new IxtadorPolyline();

                        // For two_2, pl_1 is reversed to C,B,A and pl_2 is put in front of it.
                        gap_line.GetGeometryPoints().AddRange(ServiceMethods.ClonePoints(pl_1.GetGeometryPoints()));
                        ServiceMethods.InversePoints(gap_line.GetGeometryPoints());

                        // After the reversal, pl_1's last point C is at index 0, so the duplicate
                        // is removed from the front, not the end.
                        if (a4 == 0f)
                        {
                            gap_line.GetGeometryPoints().RemoveAt(0);
                        }

                        // Inserting pl_2 at the front gives D,E,C,B,A, so E meets C. Unlike the
                        // other kinds, this result begins at pl_2's first point.
                        gap_line.GetGeometryPoints().InsertRange(0, ServiceMethods.ClonePoints(pl_2.GetGeometryPoints()));
                    }
                    else if (closing_options == ClosingOption.CHAMFER)
                    {
                        gap_line = new IxtadorPolyline();

                        gap_line.GetGeometryPoints().AddRange(ServiceMethods.ClonePoints(pl_1.GetGeometryPoints()));
                        ServiceMethods.InversePoints(gap_line.GetGeometryPoints());
                        // Always removes C before pl_2 is inserted, giving D,E,B,A.
                        gap_line.GetGeometryPoints().RemoveAt(0);
                        gap_line.GetGeometryPoints().InsertRange(0, ServiceMethods.ClonePoints(pl_2.GetGeometryPoints()));
                    }
                }

                // The result is a new polyline, or null as described where gap_line is declared.
                return gap_line;
            }

            // Reached when a polyline has fewer than two points or either one is closed.
            return null;
        }

        /// <summary>
        /// Joins a polyline to a path. The path is cloned, and the polyline's points either extend
        /// the polygon-type subpath at the joining end or become a new PolylineSubpath placed first
        /// or last. Joins at the path's start also move its start point.
        /// </summary>
        private static IxtadorShape CloseGap(IxtadorPolyline pl_1, IxtadorPath pth_2, GapCloser.ClosureKind d_qc,
            float tolerance, ClosingOption closing_options, GapCloserElevationInfo elev_info)
        {
            // This is pl_1's own list, not a copy; every branch reads it only through ClonePoints
            // before changing anything.
            List<IxtadorPoint> pl_1_points = pl_1.GetGeometryPoints();
            List<IxtadorPoint> points;
            IxtadorPath gap_line = null;
            // Filled only by the non-polygon branch that runs, so each call uses it at most once.
            List<IxtadorPoint> subpath_points = new List<IxtadorPoint>();

            // Requires at least one subpath and at least two polyline points. Unlike the polyline
            // pair, closed state is not checked.
            if (pth_2.GetSubpaths().Count > 0 && pl_1_points.Count > 1)
            {
                // Both path endpoints are read from the original pth_2, the last one from its
                // final subpath. They are cloned when placed into a new subpath.
                IxtadorPoint pth_2_first_p = pth_2.GetFirstPoint();
                IxtadorPoint pth_2_last_p = pth_2.GetSubpaths()[pth_2.GetSubpaths().Count - 1].GetLastPoint();

                if (d_qc == ClosureKind.one_1)
                {
                    // For the path overload TRIM sits in its own if, so the AUTO/ADD branch never
                    // runs after TRIM. A null from GetTrimmedPolylinePathGapLine is returned as
                    // is.
                    if (closing_options == ClosingOption.TRIM)
                    {
                        gap_line = GetTrimmedPolylinePathGapLine(pl_1, pth_2, tolerance, elev_info, PolylineIntersectorRule.MIN_DISTANCE_1);
                    }
                    else if (closing_options == ClosingOption.AUTO || (gap_line == null && closing_options == ClosingOption.ADD))
                    {
                        // one_1 joins pl_1's first point to the path's start, so the work happens
                        // on subpath 0.
                        gap_line = (IxtadorPath)pth_2.Clone();
                        points = ServiceMethods.ClonePoints(pl_1_points);

                        // When the first subpath is polygon-type, pl_1's points go into that
                        // subpath's own point list and no subpath is added.
                        if (gap_line.GetSubpaths()[0].GetPathType() == ShapePathType.PATH_TYPE_POLYGON)
                        {
                            // The geometry of a polygon-type subpath is cast to IxtadorPolyline,
                            // and the cast throws if GetSubpathGeometry returns anything else.
                            IxtadorPolyline poly_path = (IxtadorPolyline)GetSubpathGeometry(gap_line, 0);

                            // Reversing puts pl_1's first point last, right before the existing
                            // polygon points, so that step of the polygon spans the gap.
                            ServiceMethods.InversePoints(points);
                            poly_path.GetGeometryPoints().InsertRange(0, points);

                            // The extended polyline is stored back on the subpath. The start point
                            // is then reset because the path now begins at pl_1's last point.
                            gap_line.GetSubpaths()[0].SetGeometry(poly_path);
                            gap_line.SetStartPoint(poly_path.GetGeometryPoints()[0].Clone());
                        }
                        else
                        {
                            // Example with pl_1 = A,B,C and path start P: the new subpath is
                            // C,B,A,P, inserted ahead of the others, and the start point becomes
                            // C.
                            ServiceMethods.InversePoints(points);
                            subpath_points.AddRange(points);
                            subpath_points.Add(pth_2_first_p.Clone());
                            PolylineSubpath subpath_geom = new PolylineSubpath(subpath_points);
                            gap_line.GetSubpaths().Insert(0, subpath_geom);
                            gap_line.SetStartPoint(subpath_points[0].Clone());
                        }
                    }
                    else if (closing_options == ClosingOption.CHAMFER)
                    {
                        gap_line = (IxtadorPath)pth_2.Clone();
                        points = ServiceMethods.ClonePoints(pl_1_points);

                        if (gap_line.GetSubpaths()[0].GetPathType() == ShapePathType.PATH_TYPE_POLYGON)
                        {
                            IxtadorPolyline poly_path = (IxtadorPolyline)GetSubpathGeometry(gap_line, 0);

                            // CHAMFER removes pl_1's first point A before the reversal, so the
                            // polygon gains C,B in front of its existing points.
                            points.RemoveAt(0);
                            ServiceMethods.InversePoints(points);
                            poly_path.GetGeometryPoints().InsertRange(0, points);

                            gap_line.GetSubpaths()[0].SetGeometry(poly_path);
                            gap_line.SetStartPoint(poly_path.GetGeometryPoints()[0].Clone());
                        }
                        else
                        {
                            // Same corner cut without a polygon: the new subpath is C,B,P.
                            points.RemoveAt(0);
                            ServiceMethods.InversePoints(points);
                            subpath_points.AddRange(points);
                            subpath_points.Add(pth_2_first_p.Clone());
                            PolylineSubpath subpath_geom = new PolylineSubpath(subpath_points);
                            gap_line.GetSubpaths().Insert(0, subpath_geom);
                            gap_line.SetStartPoint(subpath_points[0].Clone());
                        }
                    }
                }
                else if (d_qc == ClosureKind.one_2)
                {
                    if (closing_options == ClosingOption.TRIM)
                    {
                        gap_line = GetTrimmedPolylinePathGapLine(pl_1, pth_2, tolerance, elev_info, PolylineIntersectorRule.MIN_DISTANCE_3);
                    }
                    else if (closing_options == ClosingOption.AUTO || (gap_line == null && closing_options == ClosingOption.ADD))
                    {
                        // one_2 joins pl_1's first point to the path's end, so the work happens on
                        // the last subpath. Nothing is added at the front, so the start point
                        // stays as it was.
                        gap_line = (IxtadorPath)pth_2.Clone();
                        points = ServiceMethods.ClonePoints(pl_1_points);
                        int last_index = gap_line.GetSubpaths().Count - 1;

                        // last_index is read from the clone, which has as many subpaths as pth_2
                        // at this point.
                        if (gap_line.GetSubpaths()[last_index].GetPathType() == ShapePathType.PATH_TYPE_POLYGON)
                        {
                            IxtadorPolyline poly_path = (IxtadorPolyline)GetSubpathGeometry(gap_line, last_index);

                            // pl_1 is appended unreversed, so A follows the polygon's last point.
                            poly_path.GetGeometryPoints().AddRange(points);

                            gap_line.GetSubpaths()[last_index].SetGeometry(poly_path);
                        }
                        else
                        {
                            // With path end Q, the new subpath is Q,A,B,C, added after all
                            // existing subpaths.
                            subpath_points.Add(pth_2_last_p.Clone());
                            subpath_points.AddRange(points);
                            PolylineSubpath subpath_geom = new PolylineSubpath(subpath_points);
                            gap_line.GetSubpaths().Add(subpath_geom);
                        }
                    }
                    else if (closing_options == ClosingOption.CHAMFER)
                    {
                        gap_line = (IxtadorPath)pth_2.Clone();
                        points = ServiceMethods.ClonePoints(pl_1_points);
                        int last_index = gap_line.GetSubpaths().Count - 1;

                        if (gap_line.GetSubpaths()[last_index].GetPathType() == ShapePathType.PATH_TYPE_POLYGON)
                        {
                            IxtadorPolyline poly_path = (IxtadorPolyline)GetSubpathGeometry(gap_line, last_index);

                            // Removes A, pl_1's joining endpoint, so the polygon continues with
                            // B,C.
                            points.RemoveAt(0);
                            poly_path.GetGeometryPoints().AddRange(points);

                            gap_line.GetSubpaths()[last_index].SetGeometry(poly_path);
                        }
                        else
                        {
                            subpath_points.Add(pth_2_last_p.Clone());
                            // Gives the subpath Q,B,C.
                            points.RemoveAt(0);
                            subpath_points.AddRange(points);
                            PolylineSubpath subpath_geom = new PolylineSubpath(subpath_points);
                            gap_line.GetSubpaths().Add(subpath_geom);
                        }
                    }
                }
                else if (d_qc == ClosureKind.two_1)
                {
                    if (closing_options == ClosingOption.TRIM)
                    {
                        gap_line = GetTrimmedPolylinePathGapLine(pl_1, pth_2, tolerance, elev_info, PolylineIntersectorRule.MIN_DISTANCE_2);
                    }
                    else if (closing_options == ClosingOption.AUTO || (gap_line == null && closing_options == ClosingOption.ADD))
                    {
                        // two_1 joins pl_1's last point to the path's start, so pl_1 goes in front
                        // without reversal.
                        gap_line = (IxtadorPath)pth_2.Clone();
                        points = ServiceMethods.ClonePoints(pl_1_points);

                        if (gap_line.GetSubpaths()[0].GetPathType() == ShapePathType.PATH_TYPE_POLYGON)
                        {
                            IxtadorPolyline poly_path = (IxtadorPolyline)GetSubpathGeometry(gap_line, 0);

                            // The polygon now begins A,B,C followed by its existing points, and
                            // the start point becomes A.
                            poly_path.GetGeometryPoints().InsertRange(0, points);

                            gap_line.GetSubpaths()[0].SetGeometry(poly_path);
                            gap_line.SetStartPoint(poly_path.GetGeometryPoints()[0].Clone());
                        }
                        else
                        {
                            // The new subpath is A,B,C,P, inserted first, and the start point
                            // becomes A.
                            subpath_points.AddRange(points);
                            subpath_points.Add(pth_2_first_p.Clone());
                            PolylineSubpath subpath_geom = new PolylineSubpath(subpath_points);
                            gap_line.GetSubpaths().Insert(0, subpath_geom);
                            gap_line.SetStartPoint(subpath_points[0].Clone());
                        }
                    }
                    else if (closing_options == ClosingOption.CHAMFER)
                    {
                        gap_line = (IxtadorPath)pth_2.Clone();
                        points = ServiceMethods.ClonePoints(pl_1_points);

                        if (gap_line.GetSubpaths()[0].GetPathType() == ShapePathType.PATH_TYPE_POLYGON)
                        {
                            IxtadorPolyline poly_path = (IxtadorPolyline)GetSubpathGeometry(gap_line, 0);

                            // Removes C, pl_1's last point, which is its joining end; the polygon
                            // then begins A,B.
                            points.RemoveAt(points.Count - 1);
                            poly_path.GetGeometryPoints().InsertRange(0, points);

                            gap_line.GetSubpaths()[0].SetGeometry(poly_path);
                            gap_line.SetStartPoint(poly_path.GetGeometryPoints()[0].Clone());
                        }
                        else
                        {
                            // Gives A,B,P as the new first subpath.
                            points.RemoveAt(points.Count - 1);
                            subpath_points.AddRange(points);
                            subpath_points.Add(pth_2_first_p.Clone());
                            PolylineSubpath subpath_geom = new PolylineSubpath(subpath_points);
                            gap_line.GetSubpaths().Insert(0, subpath_geom);
                            gap_line.SetStartPoint(subpath_points[0].Clone());
                        }
                    }
                }
                else if (d_qc == ClosureKind.two_2)
                {
                    if (closing_options == ClosingOption.TRIM)
                    {
                        gap_line = GetTrimmedPolylinePathGapLine(pl_1, pth_2, tolerance, elev_info, PolylineIntersectorRule.MIN_DISTANCE_4);
                    }
                    else if (closing_options == ClosingOption.AUTO || (gap_line == null && closing_options == ClosingOption.ADD))
                    {
                        // two_2 joins pl_1's last point to the path's end, working on the last
                        // subpath. The start point is left unchanged.
                        gap_line = (IxtadorPath)pth_2.Clone();
                        points = ServiceMethods.ClonePoints(pl_1_points);
                        int last_index = gap_line.GetSubpaths().Count - 1;

                        if (gap_line.GetSubpaths()[last_index].GetPathType() == ShapePathType.PATH_TYPE_POLYGON)
                        {
                            IxtadorPolyline poly_path = (IxtadorPolyline)GetSubpathGeometry(gap_line, last_index);

                            // Reversal puts C right after the polygon's last point: existing
                            // points, then C,B,A.
                            ServiceMethods.InversePoints(points);
                            poly_path.GetGeometryPoints().AddRange(points);

                            gap_line.GetSubpaths()[last_index].SetGeometry(poly_path);
                        }
                        else
                        {
                            // Gives the subpath Q,C,B,A, added at the end.
                            subpath_points.Add(pth_2_last_p.Clone());
                            ServiceMethods.InversePoints(points);
                            subpath_points.AddRange(points);
                            PolylineSubpath subpath_geom = new PolylineSubpath(subpath_points);
                            gap_line.GetSubpaths().Add(subpath_geom);
                        }
                    }
                    else if (closing_options == ClosingOption.CHAMFER)
                    {
                        gap_line = (IxtadorPath)pth_2.Clone();
                        points = ServiceMethods.ClonePoints(pl_1_points);
                        int last_index = gap_line.GetSubpaths().Count - 1;

                        if (gap_line.GetSubpaths()[last_index].GetPathType() == ShapePathType.PATH_TYPE_POLYGON)
                        {
                            IxtadorPolyline poly_path = (IxtadorPolyline)GetSubpathGeometry(gap_line, last_index);

                            // C is removed before the reversal, so the polygon gains B,A.
                            points.RemoveAt(points.Count - 1);
                            ServiceMethods.InversePoints(points);
                            poly_path.GetGeometryPoints().AddRange(points);

                            gap_line.GetSubpaths()[last_index].SetGeometry(poly_path);
                        }
                        else
                        {
                            subpath_points.Add(pth_2_last_p.Clone());
                            // Gives the subpath Q,B,A.
                            points.RemoveAt(points.Count - 1);
                            ServiceMethods.InversePoints(points);
                            subpath_points.AddRange(points);
                            PolylineSubpath subpath_geom = new PolylineSubpath(subpath_points);
                            gap_line.GetSubpaths().Add(subpath_geom);
                        }
                    }
                }
            }

            // The result is null when the preconditions fail, when the ClosureKind or option matches no
            // branch, or when TRIM finds no result.
            return gap_line;
        }
        #endregion
    }
}
