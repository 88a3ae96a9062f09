/*
 * Builds a closing shape that joins a bow opener line to a power rail, where the rail is a line, a
 * general path or a Bezier path, and returns it as an IxtadorShape. The connection value picks
 * which bow end meets which rail end, and the bow's other end is put at the outer end of the
 * result. The closing option picks an arc bridge, a Hermite-style join that keeps both bow points,
 * or a direct join. The line overload builds a polyline, uses the arc helpers AddArcPoints and
 * ComputeArc, and finishes with AdjustClosing. The path and Bezier overloads return a path, or
 * null when the rail is empty or too short, or when no branch matches.
 */
using Ixtador.Framework.Shapes;
using System.Collections.Generic;

namespace A
{
    sealed partial class ClosingShapeBuilder
    {
        /// <summary>
        /// Create a closing shape for a bow opener line and a power rail line,
        /// which can consist out of different types of shapes, like paths,
        /// lines, polylines, beziers.
        /// </summary>
        /// <param name="bowOpener">The bow opener line.</param>
        /// <param name="powerRail">The power rail line.</param>
        /// <param name="connection">The end points of both lines that are connected.</param>
        /// <param name="draftAngle">The draft angle of the bow opener.</param>
        /// <param name="closing">The closing type, direct connections, bold, etc.</param>
        /// <param name="drawingContext">The drawing context, must contains values
        /// about the scale, unit and default thickness.</param>
        static IxtadorShape CreateClosing(IxtadorLine bowOpener, IxtadorLine powerRail, LineConnection connection, float draftAngle,
            Ixtador.Framework.Algorithms.ClosingOption closing, DrawingContext drawingContext)
        {
            // Only the distance for the chosen connection is read, and only in a test against
            // exactly zero. Because float values are compared exactly, a tiny nonzero gap still
            // takes the bridging branch.
            float startToStart = IxtadorPoint.Cdist(bowOpener.Point1, powerRail.Point1);
            float startToEnd = IxtadorPoint.Cdist(bowOpener.Point1, powerRail.Point2);
            float endToStart = IxtadorPoint.Cdist(bowOpener.Point2, powerRail.Point1);
            float endToEnd = IxtadorPoint.Cdist(bowOpener.Point2, powerRail.Point2);

            // Points are appended in drawing order, so the order of the Add calls below is the
            // order of the finished polyline.
            IxtadorPolyline closingShape =
                (IxtadorPolyline)IxtadorProcessor.CreateShape(IxtadorShapeType.Polyline);

            // StartToStart joins bow Point1 to rail Point1. Example with bow (0,0)-(0,10), rail
            // (5,0)-(5,10) and Direct: the points become (0,10), (0,0), (5,0), (5,10) before
            // AdjustClosing runs.
            if (connection == LineConnection.StartToStart)
            {
                closingShape.Points.Add(bowOpener.Point2.Clone());
                closingShape.Points.Add(bowOpener.Point1.Clone());
                // A nonzero gap needs a bridge. Only Arc and Direct add bridge points here; any
                // other closing value, such as Hermite, adds nothing, so the polyline runs from
                // bow Point1 straight to rail Point2.
                if (startToStart != 0)
                {
                    if (closing == Ixtador.Framework.Algorithms.ClosingOption.Arc)
                    {
                        // The arguments are the connected bow end, the bow's other end, the
                        // connected rail end, the rail's far end and the draft angle. The polyline
                        // is passed in, so any points the helper adds fall between bow Point1 and
                        // the rail Point2 appended after this block.
                        AddArcPoints(bowOpener.Point1, bowOpener.Point2, powerRail.Point1,
                            powerRail.Point2, draftAngle, drawingContext, closingShape);
                    }
                    else if (closing == Ixtador.Framework.Algorithms.ClosingOption.Direct)
                    {
                        // Direct adds the connected rail end itself, so the gap becomes one
                        // straight segment.
                        closingShape.Points.Add(powerRail.Point1.Clone());
                    }
                }
                else
                {
                    // With a zero gap, bow Point1 is treated as the shared corner and Direct adds
                    // nothing. Arc calls ComputeArc with the same end order, the corner point and
                    // null, and does not use a return value.
                    if (closing == Ixtador.Framework.Algorithms.ClosingOption.Arc)
                    {
                        ComputeArc(bowOpener.Point1, bowOpener.Point2, powerRail.Point1,
                            powerRail.Point2, bowOpener.Point1, null, drawingContext);
                        // At this point the polyline holds only the two bow points. AdjustClosing
                        // runs on it now and again at the end of the method, once the rail's far
                        // end has been added.
                        AdjustClosing(closingShape, connection, drawingContext);
                    }
                }
                // The rail end away from the connection ends every StartToStart result.
                closingShape.Points.Add(powerRail.Point2.Clone());
            }
            else if (connection == LineConnection.StartToEnd)
            {
                closingShape.Points.Add(bowOpener.Point2.Clone());
                closingShape.Points.Add(bowOpener.Point1.Clone());

                // The gap is measured from bow Point1 to rail Point2, the pair this connection
                // joins.
                if (startToEnd != 0)
                {
                    if (closing == Ixtador.Framework.Algorithms.ClosingOption.Arc)
                    {
                        // Rail Point2 comes first here because it is the connected rail end.
                        AddArcPoints(bowOpener.Point1, bowOpener.Point2, powerRail.Point2,
                            powerRail.Point1, draftAngle, drawingContext, closingShape);
                    }
                    else if (closing == Ixtador.Framework.Algorithms.ClosingOption.Direct)
                    {
                        closingShape.Points.Add(powerRail.Point2.Clone());
                    }
                }
                else
                {
                    // Same as the StartToStart zero-gap case, but with the rail ends swapped.
                    if (closing == Ixtador.Framework.Algorithms.ClosingOption.Arc)
                    {
                        ComputeArc(bowOpener.Point1, bowOpener.Point2, powerRail.Point2,
                            powerRail.Point1, bowOpener.Point1, null, drawingContext);
                        AdjustClosing(closingShape, connection, drawingContext);
                    }
                }
                // The rail's unconnected Point1 closes the shape.
                closingShape.Points.Add(powerRail.Point1.Clone());
            }
            else if (connection == LineConnection.EndToStart)
            {
                closingShape.Points.Add(bowOpener.Point1.Clone());
                closingShape.Points.Add(bowOpener.Point2.Clone());

                // Gap from bow Point2 to rail Point1.
                if (endToStart != 0)
                {
                    if (closing == Ixtador.Framework.Algorithms.ClosingOption.Arc)
                    {
                        // Bow Point2 leads the arguments because it is the connected bow end.
                        AddArcPoints(bowOpener.Point2, bowOpener.Point1, powerRail.Point1,
                            powerRail.Point2, draftAngle, drawingContext, closingShape);
                    }
                    else if (closing == Ixtador.Framework.Algorithms.ClosingOption.Direct)
                    {
                        closingShape.Points.Add(powerRail.Point1.Clone());
                    }
                }
                else
                {
                    // Zero gap: bow Point2 is passed as the corner point.
                    if (closing == Ixtador.Framework.Algorithms.ClosingOption.Arc)
                    {
                        ComputeArc(bowOpener.Point2, bowOpener.Point1, powerRail.Point1,
                            powerRail.Point2, bowOpener.Point2, null, drawingContext);
                        AdjustClosing(closingShape, connection, drawingContext);
                    }
                }
                // The rail's far end, Point2, closes this branch.
                closingShape.Points.Add(powerRail.Point2.Clone());
            }
            else if (connection == LineConnection.EndToEnd)
            {
                closingShape.Points.Add(bowOpener.Point1.Clone());
                closingShape.Points.Add(bowOpener.Point2.Clone());

                if (endToEnd != 0)
                {
                    if (closing == Ixtador.Framework.Algorithms.ClosingOption.Arc)
                    {
                        // Both connected ends, bow Point2 and rail Point2, lead their pairs of
                        // arguments.
                        AddArcPoints(bowOpener.Point2, bowOpener.Point1, powerRail.Point2,
                            powerRail.Point1, draftAngle, drawingContext, closingShape);
                    }
                    else if (closing == Ixtador.Framework.Algorithms.ClosingOption.Direct)
                    {
                        closingShape.Points.Add(powerRail.Point2.Clone());
                    }
                }
                else
                {
                    if (closing == Ixtador.Framework.Algorithms.ClosingOption.Arc)
                    {
                        // Zero gap: bow Point2 is again the corner point.
                        ComputeArc(bowOpener.Point2, bowOpener.Point1, powerRail.Point2,
                            powerRail.Point1, bowOpener.Point2, null, drawingContext);
                        AdjustClosing(closingShape, connection, drawingContext);
                    }
                }
                closingShape.Points.Add(powerRail.Point1.Clone());
            }

            // Runs for every connection value. If none of the four branches matched, it runs on an
            // empty polyline and that empty polyline is returned.
            AdjustClosing(closingShape, connection, drawingContext);

            // The polyline is returned typed as the general shape.
            return closingShape;
        }

        /// <summary>
        /// Path overload. It starts from the result of powerRail.Clone() and either extends the
        /// first or last subpath when that subpath is a polyline, or inserts a new polyline
        /// subpath. Start connections prepend and end connections append. The result is null when
        /// the rail has no subpaths, or when no connection or closing branch matches.
        /// </summary>
        static IxtadorShape CreateClosing(IxtadorLine bowOpener, IxtadorPath powerRail, LineConnection connection, float draftAngle,
            Ixtador.Framework.Algorithms.ClosingOption closing, DrawingContext drawingContext)
        {
            // Stays null unless one of the branches below assigns it.
            IxtadorPath closingPath = null;

            // Scratch list for the else branches. At most one block fills it per call, because the
            // Hermite and Direct blocks require different closing values.
            List<IxtadorPoint> points = new List<IxtadorPoint>();

            // An empty rail skips every branch, so the method returns null.
            if (powerRail.Subpaths.Count > 0)
            {
                // Rail endpoints used when a new subpath is added: the path's first point and the
                // last point of its final subpath.
                IxtadorPoint railStart = powerRail.FirstPoint;
                IxtadorPoint railEnd = powerRail.Subpaths[powerRail.Subpaths.Count - 1].LastPoint;

                // StartToStart: bow Point1 meets the rail's start, so the bow points go in front
                // of the rail.
                if (connection == LineConnection.StartToStart)
                {
                    // Arc
                    if (closing == Ixtador.Framework.Algorithms.ClosingOption.Arc)
                    {
                        // If this returns null, closingPath stays null and the Hermite block below
                        // runs as a fallback for Arc.
                        closingPath = TryCreateArcClosing(bowOpener, powerRail, draftAngle, drawingContext,
                            ArcConnection.StartToStart);
                    }

                    // Hermit
                    if (closing == Ixtador.Framework.Algorithms.ClosingOption.Hermite ||
                        (closingPath == null &&
                            closing == Ixtador.Framework.Algorithms.ClosingOption.Arc))
                    {
                        // Reached for Hermite, or for Arc when no arc path could be built. Both
                        // bow points are kept in front of the rail.
                        closingPath = (IxtadorPath)powerRail.Clone();
                        // If the first subpath is a polyline, it is extended in place. Otherwise a
                        // separate polyline subpath is put in front of it.
                        if (closingPath.Subpaths[0].SubpathType ==
                            SubpathType.Polyline)
                        {
                            // Index 0 is used because the join happens at the rail's first
                            // subpath.
                            IxtadorPolyline polyline = (IxtadorPolyline)ToPolyline(closingPath, 0);
                            // Inserting at index 0 twice leaves the order Point2, Point1, then the
                            // rail points, which are pushed back in the list.
                            // The test uses index 0 because the rail's first point is still there.
                            // Skipping a point equal to the rail start avoids a zero-length segment.
                            if (!IxtadorPoint.Same(bowOpener.Point1, polyline.Points[0]))
                            {
                                polyline.Points.Insert(0, bowOpener.Point1.Clone());
                            }
                            polyline.Points.Insert(0, bowOpener.Point2.Clone());

                            // Stores the edited polyline back as the subpath's shape.
                            closingPath.Subpaths[0].Shape = polyline;
                            // The path now starts at bow Point2, so StartPoint must move with it.
                            closingPath.StartPoint = polyline.Points[0].Clone();
                        }
                        else
                        {
                            // Example: bow Point1 (0,0), Point2 (0,10), railStart (0,0). Same
                            // holds, so points is [(0,10), (0,0)]; this subpath ends where the
                            // rail begins.
                            points.Add(bowOpener.Point2.Clone());
                            points.Add(bowOpener.Point1.Clone());
                            if (!IxtadorPoint.Same(bowOpener.Point1, railStart))
                                points.Add(railStart.Clone());

                            PolylineSubpath subpath = new PolylineSubpath(points);
                            // Inserting at index 0 puts the new segment before the rail's original
                            // first subpath.
                            closingPath.Subpaths.Insert(0, subpath);
                            closingPath.StartPoint = points[0].Clone();
                        }
                    }

                    // No adjusments
                    if (closing == Ixtador.Framework.Algorithms.ClosingOption.Direct)
                    {
                        // Direct keeps only the bow's far end, Point2, and joins it straight to
                        // the rail start. There is no Same test, and bow Point1 is not added.
                        closingPath = (IxtadorPath)powerRail.Clone();
                        if (closingPath.Subpaths[0].SubpathType ==
                            SubpathType.Polyline)
                        {
                            IxtadorPolyline polyline = (IxtadorPolyline)ToPolyline(closingPath, 0);
                            // Point2 becomes the new first point, ahead of the rail's former first
                            // point.
                            polyline.Points.Insert(0, bowOpener.Point2.Clone());
                            closingPath.Subpaths[0].Shape = polyline;
                            closingPath.StartPoint = polyline.Points[0].Clone();
                        }
                        else
                        {
                            // Two-point segment from bow Point2 to the rail start.
                            points.Add(bowOpener.Point2.Clone());
                            points.Add(railStart.Clone());

                            PolylineSubpath subpath = new PolylineSubpath(points);
                            closingPath.Subpaths.Insert(0, subpath);
                            closingPath.StartPoint = points[0].Clone();
                        }
                    }
                }
                else if (connection == LineConnection.StartToEnd)
                {
                    // Arc
                    if (closing == Ixtador.Framework.Algorithms.ClosingOption.Arc)
                    {
                        // StartToEnd: bow Point1 meets the rail's end, so the bow points are
                        // appended after the rail.
                        closingPath = TryCreateArcClosing(bowOpener, powerRail, draftAngle, drawingContext,
                            ArcConnection.StartToEnd);
                    }

                    // Hermit
                    if (closing == Ixtador.Framework.Algorithms.ClosingOption.Hermite ||
                        (closingPath == null &&
                            closing == Ixtador.Framework.Algorithms.ClosingOption.Arc))
                    {
                        // Works on the last subpath because the join is at the rail's end.
                        // StartPoint is not touched, since the path still begins at the rail's
                        // start.
                        closingPath = (IxtadorPath)powerRail.Clone();
                        if (closingPath.Subpaths[
                            closingPath.Subpaths.Count - 1].SubpathType ==
                            SubpathType.Polyline)
                        {
                            IxtadorPolyline polyline = (IxtadorPolyline)ToPolyline(closingPath,
                                closingPath.Subpaths.Count - 1);
                            // Compares with the current last point, the rail's end, and skips a
                            // duplicate bow Point1.
                            if (!IxtadorPoint.Same(bowOpener.Point1, polyline.Points[
                                polyline.Points.Count - 1]))
                            {
                                polyline.Points.Add(bowOpener.Point1.Clone());
                            }
                            // Bow Point2, the far end, finishes the path.
                            polyline.Points.Add(bowOpener.Point2.Clone());

                            closingPath.Subpaths[
                                closingPath.Subpaths.Count - 1].Shape = polyline;
                        }
                        else
                        {
                            // The new subpath begins at railEnd so it continues from where the
                            // rail stops.
                            points.Add(railEnd.Clone());
                            if (!IxtadorPoint.Same(bowOpener.Point1, railEnd))
                                points.Add(bowOpener.Point1.Clone());
                            points.Add(bowOpener.Point2.Clone());

                            PolylineSubpath subpath = new PolylineSubpath(points);
                            // Added at the end, after the rail's last subpath.
                            closingPath.Subpaths.Add(subpath);
                        }
                    }

                    // No adjusments
                    if (closing == Ixtador.Framework.Algorithms.ClosingOption.Direct)
                    {
                        // Direct appends only bow Point2 and leaves out Point1.
                        closingPath = (IxtadorPath)powerRail.Clone();
                        if (closingPath.Subpaths[
                            closingPath.Subpaths.Count - 1].SubpathType ==
                            SubpathType.Polyline)
                        {
                            IxtadorPolyline polyline = (IxtadorPolyline)ToPolyline(closingPath,
                                closingPath.Subpaths.Count - 1);
                            polyline.Points.Add(bowOpener.Point2.Clone());
                            closingPath.Subpaths[
                                closingPath.Subpaths.Count - 1].Shape = polyline;
                        }
                        else
                        {
                            // Two-point segment from the rail end to bow Point2.
                            points.Add(railEnd.Clone());
                            points.Add(bowOpener.Point2.Clone());

                            PolylineSubpath subpath = new PolylineSubpath(points);
                            closingPath.Subpaths.Add(subpath);
                        }
                    }
                }
                else if (connection == LineConnection.EndToStart)
                {
                    // Arc
                    if (closing == Ixtador.Framework.Algorithms.ClosingOption.Arc)
                    {
                        // EndToStart: bow Point2 meets the rail's start. This mirrors StartToStart
                        // with the bow's two points swapped.
                        closingPath = TryCreateArcClosing(bowOpener, powerRail, draftAngle, drawingContext,
                            ArcConnection.EndToStart);
                    }

                    // Hermit
                    if (closing == Ixtador.Framework.Algorithms.ClosingOption.Hermite ||
                        (closingPath == null &&
                            closing == Ixtador.Framework.Algorithms.ClosingOption.Arc))
                    {
                        closingPath = (IxtadorPath)powerRail.Clone();
                        if (closingPath.Subpaths[0].SubpathType ==
                            SubpathType.Polyline)
                        {
                            IxtadorPolyline polyline = (IxtadorPolyline)ToPolyline(closingPath, 0);
                            // The rail's first point sits at index 0. The opener's Point2 is added
                            // only if it differs from that point.
                            if (!IxtadorPoint.Same(bowOpener.Point2, polyline.Points[0]))
                            {
                                polyline.Points.Insert(0, bowOpener.Point2.Clone());
                            }
                            // Bow Point1, the far end, becomes the path's first point.
                            polyline.Points.Insert(0, bowOpener.Point1.Clone());

                            closingPath.Subpaths[0].Shape = polyline;
                            // The path now starts at bow Point1.
                            closingPath.StartPoint = polyline.Points[0].Clone();
                        }
                        else
                        {
                            // Order is bow Point1, bow Point2, then railStart unless Point2
                            // already matches it.
                            points.Add(bowOpener.Point1.Clone());
                            points.Add(bowOpener.Point2.Clone());
                            if (!IxtadorPoint.Same(bowOpener.Point2, railStart))
                                points.Add(railStart.Clone());

                            PolylineSubpath subpath = new PolylineSubpath(points);
                            // Put before the rail's first subpath, with StartPoint moved to bow
                            // Point1.
                            closingPath.Subpaths.Insert(0, subpath);
                            closingPath.StartPoint = points[0].Clone();
                        }
                    }

                    // No adjusments
                    if (closing == Ixtador.Framework.Algorithms.ClosingOption.Direct)
                    {
                        // Direct joins bow Point1 straight to the rail start without bow Point2.
                        closingPath = (IxtadorPath)powerRail.Clone();
                        if (closingPath.Subpaths[0].SubpathType ==
                            SubpathType.Polyline)
                        {
                            IxtadorPolyline polyline = (IxtadorPolyline)ToPolyline(closingPath, 0);
                            polyline.Points.Insert(0, bowOpener.Point1.Clone());
                            closingPath.Subpaths[0].Shape = polyline;
                            closingPath.StartPoint = polyline.Points[0].Clone();
                        }
                        else
                        {
                            // Two-point segment from bow Point1 to the rail start.
                            points.Add(bowOpener.Point1.Clone());
                            points.Add(railStart.Clone());

                            PolylineSubpath subpath = new PolylineSubpath(points);
                            closingPath.Subpaths.Insert(0, subpath);
                            closingPath.StartPoint = points[0].Clone();
                        }
                    }
                }
                else if (connection == LineConnection.EndToEnd)
                {
                    // Arc
                    if (closing == Ixtador.Framework.Algorithms.ClosingOption.Arc)
                    {
                        // EndToEnd: bow Point2 meets the rail's end. This mirrors StartToEnd with
                        // the bow's points swapped.
                        closingPath = TryCreateArcClosing(bowOpener, powerRail, draftAngle, drawingContext,
                            ArcConnection.EndToEnd);
                    }

                    // Hermit
                    if (closing == Ixtador.Framework.Algorithms.ClosingOption.Hermite ||
                        (closingPath == null &&
                            closing == Ixtador.Framework.Algorithms.ClosingOption.Arc))
                    {
                        // Appends to the last subpath, so StartPoint stays at the rail's start.
                        closingPath = (IxtadorPath)powerRail.Clone();
                        if (closingPath.Subpaths[
                            closingPath.Subpaths.Count - 1].SubpathType ==
                            SubpathType.Polyline)
                        {
                            IxtadorPolyline polyline = (IxtadorPolyline)ToPolyline(closingPath,
                                closingPath.Subpaths.Count - 1);
                            // Skips bow Point2 if it matches the rail's last point.
                            if (!IxtadorPoint.Same(bowOpener.Point2, polyline.Points[
                                polyline.Points.Count - 1]))
                            {
                                polyline.Points.Add(bowOpener.Point2.Clone());
                            }
                            // Bow Point1, the far end, ends the path.
                            polyline.Points.Add(bowOpener.Point1.Clone());

                            closingPath.Subpaths[
                                closingPath.Subpaths.Count - 1].Shape = polyline;
                        }
                        else
                        {
                            // Order is railEnd, bow Point2 unless it matches railEnd, then bow
                            // Point1.
                            points.Add(railEnd.Clone());
                            if (!IxtadorPoint.Same(bowOpener.Point2, railEnd))
                                points.Add(bowOpener.Point2.Clone());
                            points.Add(bowOpener.Point1.Clone());

                            PolylineSubpath subpath = new PolylineSubpath(points);
                            closingPath.Subpaths.Add(subpath);
                        }
                    }

                    // No adjusments
                    if (closing == Ixtador.Framework.Algorithms.ClosingOption.Direct)
                    {
                        // Direct appends only bow Point1.
                        closingPath = (IxtadorPath)powerRail.Clone();
                        if (closingPath.Subpaths[
                            closingPath.Subpaths.Count - 1].SubpathType ==
                            SubpathType.Polyline)
                        {
                            IxtadorPolyline polyline = (IxtadorPolyline)ToPolyline(closingPath,
                                closingPath.Subpaths.Count - 1);
                            polyline.Points.Add(bowOpener.Point1.Clone());
                            closingPath.Subpaths[
                                closingPath.Subpaths.Count - 1].Shape = polyline;
                        }
                        else
                        {
                            // Two-point segment from the rail end to bow Point1.
                            points.Add(railEnd.Clone());
                            points.Add(bowOpener.Point1.Clone());

                            PolylineSubpath subpath = new PolylineSubpath(points);
                            closingPath.Subpaths.Add(subpath);
                        }
                    }
                }
            }

            // Null when the rail was empty, or when connection or closing matched no branch.
            return closingPath;
        }

        /// <summary>
        /// Bezier overload. It builds a new path from the rail's point list instead of cloning a
        /// path, and takes no draft angle. Arc and Hermite give the same result here, and unlike
        /// the path overload there is no Same test for duplicate points.
        /// </summary>
        static IxtadorShape CreateClosing(IxtadorLine bowOpener, IxtadorBezierPath powerRail, LineConnection connection,
            Ixtador.Framework.Algorithms.ClosingOption closing, DrawingContext drawingContext)
        {
            // Stays null unless a matching branch creates the path.
            IxtadorPath closingPath = null;

            // The loops below read this list as cubic segments that share endpoints: points 0-3,
            // then 3-6, and so on.
            IList<IxtadorPoint> railPoints = powerRail.Points;

            // Needs at least five points. A four-point rail, a single cubic segment, fails this
            // test and the method returns null.
            if (railPoints.Count > 4)
            {
                // Reused by every segment loop. Only the end point is declared inside the loop.
                IxtadorPoint start,
                    control1,
                    control2;

                List<IxtadorPoint> points = new List<IxtadorPoint>();

                // StartToStart: a polyline from the bow's far end through its connected end to the
                // rail start comes before the curve segments.
                if (connection == LineConnection.StartToStart)
                {
                    // Auto (Bezier)
                    if (closing == Ixtador.Framework.Algorithms.ClosingOption.Arc ||
                        closing == Ixtador.Framework.Algorithms.ClosingOption.Hermite)
                    {
                        // An empty path from the processor, filled in drawing order.
                        closingPath = (IxtadorPath)IxtadorProcessor.CreateShape(
                            IxtadorShapeType.Path);

                        // Example with seven rail points r0..r6 and Arc: [P2, P1, r0], then
                        // segments r0-r3 and r3-r6, with StartPoint P2.
                        points.Add(bowOpener.Point2.Clone());
                        points.Add(bowOpener.Point1.Clone());
                        points.Add(railPoints[0].Clone());
                        closingPath.StartPoint = points[0].Clone();

                        PolylineSubpath lineSubpath = new PolylineSubpath(points);
                        closingPath.Subpaths.Add(lineSubpath);

                        // Index steps by three while index < Count-3. With seven points, 0 and 3
                        // pass and 6 stops. With five points, only index 0 runs and r4 is not in
                        // any segment.
                        for (int index = 0;
                            index < railPoints.Count - 3; index += 3)
                        {
                            start = railPoints[index];
                            control1 = railPoints[index + 1];
                            control2 = railPoints[index + 2];
                            var end = railPoints[index + 3];
                            BezierSubpath bezierSubpath =
                                new BezierSubpath(start, control1, control2, end);
                            closingPath.Subpaths.Add(bezierSubpath);
                        }
                    }

                    // Auto (Line)
                    else if (closing == Ixtador.Framework.Algorithms.ClosingOption.Direct)
                    {
                        // Direct keeps only bow Point2 before the rail start.
                        closingPath = (IxtadorPath)IxtadorProcessor.CreateShape(
                            IxtadorShapeType.Path);

                        points.Add(bowOpener.Point2.Clone());
                        // Bow Point1 is left out, so the segment runs straight from Point2 to r0.
                        points.Add(railPoints[0].Clone());
                        closingPath.StartPoint = points[0].Clone();

                        PolylineSubpath lineSubpath = new PolylineSubpath(points);
                        closingPath.Subpaths.Add(lineSubpath);

                        for (int index = 0;
                            index < railPoints.Count - 3; index += 3)
                        {
                            start = railPoints[index];
                            control1 = railPoints[index + 1];
                            control2 = railPoints[index + 2];
                            var end = railPoints[index + 3];
                            BezierSubpath bezierSubpath =
                                new BezierSubpath(start, control1, control2, end);
                            closingPath.Subpaths.Add(bezierSubpath);
                        }
                    }
                }
                else if (connection == LineConnection.StartToEnd)
                {
                    // Auto (Bezier)
                    if (closing == Ixtador.Framework.Algorithms.ClosingOption.Arc ||
                        closing == Ixtador.Framework.Algorithms.ClosingOption.Hermite)
                    {
                        // StartToEnd: the curve segments come first and the bow points are
                        // appended after them.
                        closingPath = (IxtadorPath)IxtadorProcessor.CreateShape(
                            IxtadorShapeType.Path);

                        for (int index = 0;
                            index < railPoints.Count - 3; index += 3)
                        {
                            start = railPoints[index];
                            control1 = railPoints[index + 1];
                            control2 = railPoints[index + 2];
                            var end = railPoints[index + 3];
                            BezierSubpath bezierSubpath =
                                new BezierSubpath(start, control1, control2, end);
                            closingPath.Subpaths.Add(bezierSubpath);
                        }

                        // The path begins with the rail, so StartPoint is the rail's first point.
                        closingPath.StartPoint = railPoints[0].Clone();
                        // The line starts from the list's last point. It meets the last segment's
                        // end only when Count-1 is a multiple of three. With seven points both are
                        // r6; with five, the segments end at r3 and the line starts at r4.
                        points.Add(
                            railPoints[railPoints.Count - 1].Clone());
                        // Connected bow end first, then the far end Point2, which ends the shape.
                        points.Add(bowOpener.Point1.Clone());
                        points.Add(bowOpener.Point2.Clone());
                        PolylineSubpath lineSubpath = new PolylineSubpath(points);
                        closingPath.Subpaths.Add(lineSubpath);
                    }

                    // Auto (Line)
                    else if (closing == Ixtador.Framework.Algorithms.ClosingOption.Direct)
                    {
                        // Same curve construction as above, closed by a Direct line.
                        closingPath = (IxtadorPath)IxtadorProcessor.CreateShape(
                            IxtadorShapeType.Path);

                        for (int index = 0;
                            index < railPoints.Count - 3; index += 3)
                        {
                            start = railPoints[index];
                            control1 = railPoints[index + 1];
                            control2 = railPoints[index + 2];
                            var end = railPoints[index + 3];
                            BezierSubpath bezierSubpath = new BezierSubpath(start,
                                control1, control2, end);
                            closingPath.Subpaths.Add(bezierSubpath);
                        }

                        // Path start is the rail's first point.
                        closingPath.StartPoint = railPoints[0].Clone();
                        points.Add(
                            railPoints[railPoints.Count - 1].Clone());
                        // Direct goes from the rail's last point straight to bow Point2 and skips
                        // Point1.
                        points.Add(bowOpener.Point2.Clone());
                        PolylineSubpath lineSubpath = new PolylineSubpath(points);
                        closingPath.Subpaths.Add(lineSubpath);
                    }
                }
                else if (connection == LineConnection.EndToStart)
                {
                    // Auto (Bezier)
                    if (closing == Ixtador.Framework.Algorithms.ClosingOption.Arc ||
                        closing == Ixtador.Framework.Algorithms.ClosingOption.Hermite)
                    {
                        // EndToStart: bow Point2 is connected, so the lead-in polyline runs
                        // Point1, Point2, r0.
                        closingPath = (IxtadorPath)IxtadorProcessor.CreateShape(
                            IxtadorShapeType.Path);

                        points.Add(bowOpener.Point1.Clone());
                        points.Add(bowOpener.Point2.Clone());
                        points.Add(railPoints[0].Clone());
                        // Path starts at bow Point1, the far end.
                        closingPath.StartPoint = points[0].Clone();

                        PolylineSubpath lineSubpath = new PolylineSubpath(points);
                        closingPath.Subpaths.Add(lineSubpath);

                        // Same segment walk as the other branches.
                        for (int index = 0;
                            index < railPoints.Count - 3; index += 3)
                        {
                            start = railPoints[index];
                            control1 = railPoints[index + 1];
                            control2 = railPoints[index + 2];
                            var end =
                                railPoints[index + 3];

                            BezierSubpath bezierSubpath = new BezierSubpath(start,
                                control1, control2, end);
                            closingPath.Subpaths.Add(bezierSubpath);
                        }
                    }

                    // Auto (Line)
                    else if (closing == Ixtador.Framework.Algorithms.ClosingOption.Direct)
                    {
                        // Direct: only bow Point1 leads to the rail start.
                        closingPath = (IxtadorPath)IxtadorProcessor.CreateShape(
                            IxtadorShapeType.Path);

                        points.Add(bowOpener.Point1.Clone());
                        points.Add(railPoints[0].Clone());
                        // StartPoint is bow Point1.
                        closingPath.StartPoint = points[0].Clone();

                        PolylineSubpath lineSubpath = new PolylineSubpath(points);
                        closingPath.Subpaths.Add(lineSubpath);

                        // Curve segments follow the two-point lead-in.
                        for (int index = 0;
                            index < railPoints.Count - 3; index += 3)
                        {
                            start = railPoints[index];
                            control1 = railPoints[index + 1];
                            control2 = railPoints[index + 2];
                            var end = railPoints[index + 3];
                            BezierSubpath bezierSubpath = new BezierSubpath(start,
                                control1, control2, end);
                            closingPath.Subpaths.Add(bezierSubpath);
                        }
                    }
                }
                else if (connection == LineConnection.EndToEnd)
                {
                    // Auto (Bezier)
                    if (closing == Ixtador.Framework.Algorithms.ClosingOption.Arc ||
                        closing == Ixtador.Framework.Algorithms.ClosingOption.Hermite)
                    {
                        // EndToEnd: curves first, then a polyline from the rail's last point
                        // through bow Point2 to bow Point1.
                        closingPath = (IxtadorPath)IxtadorProcessor.CreateShape(
                            IxtadorShapeType.Path);

                        for (int index = 0;
                            index < railPoints.Count - 3; index += 3)
                        {
                            start = railPoints[index];
                            control1 = railPoints[index + 1];
                            control2 = railPoints[index + 2];
                            var end = railPoints[index + 3];
                            BezierSubpath bezierSubpath = new BezierSubpath(start,
                                control1, control2, end);
                            closingPath.Subpaths.Add(bezierSubpath);
                        }

                        // The path begins at the rail's first point.
                        closingPath.StartPoint = railPoints[0].Clone();
                        // The same join rule on Count-1 applies as in StartToEnd.
                        points.Add(railPoints[railPoints.Count - 1].Clone());
                        points.Add(bowOpener.Point2.Clone());
                        points.Add(bowOpener.Point1.Clone());
                        PolylineSubpath lineSubpath = new PolylineSubpath(points);
                        closingPath.Subpaths.Add(lineSubpath);
                    }

                    // Auto (Line)
                    else if (closing == Ixtador.Framework.Algorithms.ClosingOption.Direct)
                    {
                        // Direct ends with a straight line from the rail's last point to bow
                        // Point1.
                        closingPath = (IxtadorPath)IxtadorProcessor.CreateShape(
                            IxtadorShapeType.Path);

                        for (int index = 0;
                            index < railPoints.Count - 3; index += 3)
                        {
                            start = railPoints[index];
                            control1 = railPoints[index + 1];
                            control2 = railPoints[index + 2];
                            var end = railPoints[index + 3];
                            BezierSubpath bezierSubpath = new BezierSubpath(start,
                                control1, control2, end);
                            closingPath.Subpaths.Add(bezierSubpath);
                        }

                        closingPath.StartPoint = railPoints[0].Clone();
                        // Bow Point2 is left out; the line runs from the rail end straight to
                        // Point1.
                        points.Add(railPoints[railPoints.Count - 1].Clone());
                        points.Add(bowOpener.Point1.Clone());
                        PolylineSubpath lineSubpath = new PolylineSubpath(points);
                        closingPath.Subpaths.Add(lineSubpath);
                    }
                }
            }

            // Null when the rail had four or fewer points, or when no connection or closing branch
            // matched.
            return closingPath;
        }
    }
}
