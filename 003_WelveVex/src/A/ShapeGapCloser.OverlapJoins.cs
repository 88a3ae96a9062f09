/*
 * Joins pairs of shapes into one combined shape at a chosen pair of ends: two elliptical arcs, a
 * line and a polyline, two polylines, or a line and an elliptical arc. The two-arc join picks its
 * handling from the closing style, and the bracket, polygon and rectangle styles build an arc,
 * connector, arc path itself. The polyline-to-polyline join becomes a line-to-polyline join by
 * using the end segment of the first polyline as the line, and it then puts that polyline's other
 * points back in front of the result. The line-to-arc join tests each candidate arc parameter,
 * builds a path of a shortened line and a trimmed arc, and keeps the candidate with the smallest
 * overlap. GetPointOfEllipticalArc gives points on an arc to the two-arc and line-to-arc joins,
 * and each method passes its parameters and locals to Debugger.Handle before it rethrows an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using Ixtador.Framework;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using WelveVex.ScanDevice;

namespace A
{
    sealed partial class ShapeGapCloser
    {
        #region Shape2ShapeOverlap

        /// <summary>
        /// Joins two arcs into one shape for the given meeting position and closing style. Auto and
        /// ClosePath go to ShapeGapCloser.B, AreaFilling and Border go to the area helper, and Bracket, Polygon
        /// and Rectangle build a path of arc, straight connector and arc. Any other style, or a
        /// helper that finds nothing, returns null.
        /// </summary>
        static IxtadorShape JoinEllipticalArcWithEllipticalArc(IxtadorEllipticalArc firstArc, IxtadorEllipticalArc secondArc, ShapesClosestType position, float tolerance, ClosingOption closingOption, QC context)
        {
            // Every local is declared before the try so that the catch block can still reach it
            // and report it; a null here means the method failed before that step.
            IxtadorShape result = null;
            IxtadorPath path = null;
            IxtadorPoint firstStart = null, firstEnd = null, secondStart = null, secondEnd = null;
            List<IxtadorPoint> points = null;
            List<Subpath> subpaths = null;
            EllipticalArcSubpath reversedFirstSubpath = null;
            PolylineSubpath firstConnector = null;
            EllipticalArcSubpath secondSubpathA = null, secondSubpathB = null;
            PolylineSubpath secondConnector = null;
            EllipticalArcSubpath firstSubpathB = null, firstSubpathC = null;
            PolylineSubpath thirdConnector = null;
            EllipticalArcSubpath secondSubpathC = null, firstSubpathD = null;
            PolylineSubpath fourthConnector = null;
            EllipticalArcSubpath reversedSecondSubpath = null;

            try
            {
                // The four end points come from evaluating each arc at StartAngle and at
                // StartAngle + SweepAngle. They serve as the path start points and the connector
                // ends below, and a negative sweep simply swaps which end is reached first.
                firstStart = ShapeGapCloser.GetPointOfEllipticalArc(firstArc, firstArc.StartAngle);
                firstEnd = ShapeGapCloser.GetPointOfEllipticalArc(firstArc, firstArc.StartAngle + firstArc.SweepAngle);
                secondStart = ShapeGapCloser.GetPointOfEllipticalArc(secondArc, secondArc.StartAngle);
                secondEnd = ShapeGapCloser.GetPointOfEllipticalArc(secondArc, secondArc.StartAngle + secondArc.SweepAngle);

                points = new List<IxtadorPoint>();
                subpaths = new List<Subpath>();

                #region FirstPointare
                // Position A: first arc reversed, then a connector between the two start points,
                // then the second arc forward. It passes GapClosingTypeOfLineArc.B to ShapeGapCloser.B and GapClosingTypeOfLineArc.C to the area helper.
                if (position == ShapesClosestType.A)
                {
                    // closingOption holds a single value, so at most one of the three style groups
                    // below can match. With Auto or ClosePath, whatever ShapeGapCloser.B returns
                    // is the final answer.
                    if ((closingOption == ClosingOption.ClosingOptionAuto) || (closingOption == ClosingOption.ClosingOptionClosePath))
                    {
                        result = ShapeGapCloser.B(firstArc, secondArc, tolerance, GapClosingTypeOfLineArc.B);
                    }
                    if ((closingOption == ClosingOption.ClosingOptionAreaFilling) || (closingOption == ClosingOption.ClosingOptionBorder))
                    {
                        if (result == null)
                        {
                            result = ShapeGapCloser.FindPathShapeOfEllipticalArcEllipticalArcExtendTrimOption(firstArc, secondArc, tolerance, GapClosingTypeOfLineArc.C);
                        }
                    }
                    if (((closingOption == ClosingOption.ClosingOptionBracket) || (closingOption == ClosingOption.ClosingOptionPolygon) || (closingOption == ClosingOption.ClosingOptionRectangle)) && (result == null))
                    {
                        // A new GpfShape of the path type is cast to IxtadorPath. Its Subpaths are
                        // set only once, at the end of the branch, from the local list.
                        path = (IxtadorPath)(new GpfShape(IxtadorShapeType.ShapeTypePath));
                        path.StartPoint = (IxtadorPoint)(firstEnd.Clone());

                        IxtadorEllipticalArc reversedArc = (IxtadorEllipticalArc)(firstArc.Clone());
                        // Reversing keeps the same stretch of ellipse and walks it the other way.
                        // For example, StartAngle 0.5 and SweepAngle 1.0 become StartAngle 1.5 and
                        // SweepAngle -1.0, so the subpath goes from firstEnd back to firstStart,
                        // which matches path.StartPoint.
                        reversedArc.StartAngle = firstArc.StartAngle + firstArc.SweepAngle;
                        reversedArc.SweepAngle = -firstArc.SweepAngle;
                        reversedFirstSubpath = new EllipticalArcSubpath(reversedArc);
                        subpaths.Add(reversedFirstSubpath);

                        // The connector is a two-point polyline from the first arc's start, where
                        // the reversed arc ends, to the second arc's start, where the forward
                        // second arc begins, so each piece starts where the one before it ended.
                        points.Add((IxtadorPoint)(firstStart.Clone()));
                        points.Add((IxtadorPoint)(secondStart.Clone()));
                        firstConnector = new PolylineSubpath(points);
                        subpaths.Add(firstConnector);

                        secondSubpathA = new EllipticalArcSubpath((IxtadorEllipticalArc)(secondArc.Clone()));
                        subpaths.Add(secondSubpathA);

                        path.Subpaths = subpaths;
                    }
                }
                #endregion FirstPointare
                #region SecondPointare
                else if (position == ShapesClosestType.B)
                {
                    // Position B passes GapClosingTypeOfLineArc.A to ShapeGapCloser.B and
                    // GapClosingTypeOfLineArc.E to the area helper. Its path runs the second arc
                    // forward, connects secondEnd to firstStart, and then runs the first arc
                    // forward.
                    if ((closingOption == ClosingOption.ClosingOptionAuto) || (closingOption == ClosingOption.ClosingOptionClosePath))
                    {
                        result = ShapeGapCloser.B(firstArc, secondArc, tolerance, GapClosingTypeOfLineArc.A);
                    }
                    if ((closingOption == ClosingOption.ClosingOptionAreaFilling) || (closingOption == ClosingOption.ClosingOptionBorder))
                    {
                        if (result == null)
                        {
                            result = ShapeGapCloser.FindPathShapeOfEllipticalArcEllipticalArcExtendTrimOption(firstArc, secondArc, tolerance, GapClosingTypeOfLineArc.E);
                        }
                    }
                    if (((closingOption == ClosingOption.ClosingOptionBracket) || (closingOption == ClosingOption.ClosingOptionPolygon) || (closingOption == ClosingOption.ClosingOptionRectangle)) && (result == null))
                    {
                        path = (IxtadorPath)(new GpfShape(IxtadorShapeType.ShapeTypePath));
                        // The path starts at secondStart because the second arc is the first piece
                        // here.
                        path.StartPoint = (IxtadorPoint)(secondStart.Clone());

                        secondSubpathB = new EllipticalArcSubpath(secondArc);
                        subpaths.Add(secondSubpathB);

                        points.Add((IxtadorPoint)(secondEnd.Clone()));
                        points.Add((IxtadorPoint)(firstStart.Clone()));
                        secondConnector = new PolylineSubpath(points);
                        subpaths.Add(secondConnector);

                        firstSubpathB = new EllipticalArcSubpath(firstArc);
                        subpaths.Add(firstSubpathB);

                        path.Subpaths = subpaths;
                    }
                }
                #endregion SecondPointare
                #region ThirdPointare
                else if (position == ShapesClosestType.C)
                {
                    // Position C passes GapClosingTypeOfLineArc.D to ShapeGapCloser.B and
                    // GapClosingTypeOfLineArc.B to the area helper. Its path runs the first arc
                    // forward, connects firstEnd to secondStart, and then runs the second arc
                    // forward.
                    if ((closingOption == ClosingOption.ClosingOptionAuto) || (closingOption == ClosingOption.ClosingOptionClosePath))
                    {
                        result = ShapeGapCloser.B(firstArc, secondArc, tolerance, GapClosingTypeOfLineArc.D);
                    }
                    if ((closingOption == ClosingOption.ClosingOptionAreaFilling) || (closingOption == ClosingOption.ClosingOptionBorder))
                    {
                        if (result == null)
                        {
                            result = ShapeGapCloser.FindPathShapeOfEllipticalArcEllipticalArcExtendTrimOption(firstArc, secondArc, tolerance, GapClosingTypeOfLineArc.B);
                        }
                    }
                    if (((closingOption == ClosingOption.ClosingOptionBracket) || (closingOption == ClosingOption.ClosingOptionPolygon) || (closingOption == ClosingOption.ClosingOptionRectangle)) && (result == null))
                    {
                        path = (IxtadorPath)(new GpfShape(IxtadorShapeType.ShapeTypePath));
                        path.StartPoint = (IxtadorPoint)(firstStart.Clone());

                        firstSubpathC = new EllipticalArcSubpath(firstArc);
                        subpaths.Add(firstSubpathC);

                        points.Add((IxtadorPoint)(firstEnd.Clone()));
                        points.Add((IxtadorPoint)(secondStart.Clone()));
                        thirdConnector = new PolylineSubpath(points);
                        subpaths.Add(thirdConnector);

                        secondSubpathC = new EllipticalArcSubpath(secondArc);
                        subpaths.Add(secondSubpathC);

                        path.Subpaths = subpaths;
                    }
                }
                #endregion ThirdPointare
                #region FourthPointare
                else if (position == ShapesClosestType.D)
                {
                    // Position D passes GapClosingTypeOfLineArc.C to ShapeGapCloser.B and
                    // GapClosingTypeOfLineArc.E to the area helper. Its path runs the first arc
                    // forward, connects firstEnd to secondEnd, and then runs the second arc
                    // reversed so that it finishes at secondStart.
                    if ((closingOption == ClosingOption.ClosingOptionAuto) || (closingOption == ClosingOption.ClosingOptionClosePath))
                    {
                        result = ShapeGapCloser.B(firstArc, secondArc, tolerance, GapClosingTypeOfLineArc.C);
                    }
                    if ((closingOption == ClosingOption.ClosingOptionAreaFilling) || (closingOption == ClosingOption.ClosingOptionBorder))
                    {
                        if (result == null)
                        {
                            result = ShapeGapCloser.FindPathShapeOfEllipticalArcEllipticalArcExtendTrimOption(firstArc, secondArc, tolerance, GapClosingTypeOfLineArc.E);
                        }
                    }
                    if (((closingOption == ClosingOption.ClosingOptionBracket) || (closingOption == ClosingOption.ClosingOptionPolygon) || (closingOption == ClosingOption.ClosingOptionRectangle)) && (result == null))
                    {
                        path = (IxtadorPath)(new GpfShape(IxtadorShapeType.ShapeTypePath));
                        path.StartPoint = (IxtadorPoint)(firstStart.Clone());

                        firstSubpathD = new EllipticalArcSubpath((IxtadorEllipticalArc)(firstArc.Clone()));
                        subpaths.Add(firstSubpathD);

                        points.Add((IxtadorPoint)(firstEnd.Clone()));
                        points.Add((IxtadorPoint)(secondEnd.Clone()));
                        fourthConnector = new PolylineSubpath(points);
                        subpaths.Add(fourthConnector);

                        // The reversal works as in position A: the new start is the old end angle
                        // and the sweep is negated.
                        IxtadorEllipticalArc reversedArc = (IxtadorEllipticalArc)(secondArc.Clone());
                        reversedArc.StartAngle = secondArc.StartAngle + secondArc.SweepAngle;
                        reversedArc.SweepAngle = -secondArc.SweepAngle;
                        reversedSecondSubpath = new EllipticalArcSubpath(reversedArc);
                        subpaths.Add(reversedSecondSubpath);

                        path.Subpaths = subpaths;
                    }
                }
                #endregion FourthPointare

                // path is only set in the bracket, polygon and rectangle branches. It stays null
                // for the other styles and for any position outside A to D, and in those cases the
                // method returns null.
                if (result == null)
                {
                    result = path;
                }

                return result;

            }
            catch (Exception ex)
            {
                #region Catch

                // The array gathers the parameters and every intermediate value, including those
                // still null, so that Debugger.Handle receives the whole state at the moment of
                // failure.
                object[] arguments = new object[]
                   {
                    firstArc, secondArc, position, tolerance, closingOption, context, result, path, firstStart, firstEnd,
                    secondStart, secondEnd, points, subpaths, reversedFirstSubpath, firstConnector, secondSubpathA, secondSubpathB, secondConnector, firstSubpathB,
                    firstSubpathC, thirdConnector, secondSubpathC, firstSubpathD, fourthConnector, reversedSecondSubpath
                   };
                Debugger.Handle(ex, arguments);

                // A bare throw rethrows the same exception and keeps its original stack trace, so
                // callers still see the failure.
                throw;
                #endregion Catch
            }
        }

        /// <summary>
        /// Returns the point at ellipse parameter angle, in radians, on the arc's full ellipse. The
        /// arc's start and sweep do not limit the result, so angles outside the sweep give points
        /// on the rest of the ellipse.
        /// </summary>
        static IxtadorPoint GetPointOfEllipticalArc(IxtadorEllipticalArc arc, float angle)
        {
            // These are declared outside the try so that the catch can report the radii that were
            // computed before a failure.
            float radius = 0;
            float minorRadius = 0;

            try
            {
                // Only X, Y and PointType of the point from RW.A() are set below.
                IxtadorPoint point = RW.A();

                radius = arc.Radius;
                // The second semi-axis is AxisRatio times Radius. For example, Radius 4 and
                // AxisRatio 0.25 give 1.
                minorRadius = arc.AxisRatio * radius;

                // This is the standard rotated ellipse: (Radius cos t, minor sin t) is rotated by
                // Direction and moved to Center. With Center (0,0), Radius 2, AxisRatio 0.5 and
                // Direction 0, angle π/2 gives (0, 1). With Direction π/2, angle 0 gives (0, 2).
                // The parameter equals the polar angle only when AxisRatio is 1.
                point.X = (float)(arc.Center.X + radius * Math.Cos(angle) * Math.Cos(arc.Direction) - minorRadius * Math.Sin(angle) * Math.Sin(arc.Direction));
                point.Y = (float)(arc.Center.Y + radius * Math.Cos(angle) * Math.Sin(arc.Direction) + minorRadius * Math.Sin(angle) * Math.Cos(arc.Direction));

                // The result takes its PointType from the arc's center.
                point.PointType = arc.Center.PointType;

                return point;
            }
            catch (Exception ex)
            {
                #region Catch

                object[] arguments = new object[]
                   {
                    arc, angle, radius, minorRadius
                   };
                Debugger.Handle(ex, arguments);

                throw;
                #endregion Catch
            }

        }
        /// <summary>
        /// Builds a polyline that begins at one end of the line and joins the polyline's first
        /// subpath at one of its ends. The polyline needs at least two points, because its first
        /// two or last two points are indexed directly. The result is built by ShapeGapCloser.A
        /// through ref, so it may be a different object after that call.
        /// </summary>
        static IxtadorPolyline FindPolylineShapeOfLinePolylineExtendTrimOption(IxtadorLine line, IxtadorPolyline polyline, float tolerance, QC context, GapClosingTypeOfLineArc area)
        {
            IxtadorPolyline result = null;
            List<IxtadorPoint> startForward = null, startReversed = null, endForward = null, endReversed = null;

            try
            {
                // GapClosingTypeOfLineArc.A and GapClosingTypeOfLineArc.B start the result at the line start, and GapClosingTypeOfLineArc.C and GapClosingTypeOfLineArc.D start it at
                // the line end. A and C join the polyline at its first point, and B and D join it
                // at its last point.
                if (area == GapClosingTypeOfLineArc.A)
                {
                    #region Area

                    result = (IxtadorPolyline)(new GpfShape(IxtadorShapeType.ShapeTypePolyline));
                    // A clone of the line start seeds the result, so the result does not hold the
                    // line's own point object.
                    result.Subpaths[0].Add((IxtadorPoint)(line.LineStart.Clone()));

                    // Because the list is a new copy, the Reverse calls in the B and D branches
                    // reorder only the copy and never the polyline's own subpath.
                    startForward = new List<IxtadorPoint>(polyline.Subpaths[0]);
                    // In every branch the second line argument is the point the result starts
                    // from. The polyline arguments are its joining point and that point's
                    // neighbour, followed by the point list ordered to begin at the joining point.
                    ShapeGapCloser.A(line.LineEnd, line.LineStart, polyline.Subpaths[0][0], polyline.Subpaths[0][1], startForward, tolerance, context, ref result);
                    #endregion Area
                }
                else if (area == GapClosingTypeOfLineArc.B)
                {
                    #region Area
                    result = (IxtadorPolyline)(new GpfShape(IxtadorShapeType.ShapeTypePolyline));
                    result.Subpaths[0].Add((IxtadorPoint)(line.LineStart.Clone()));

                    startReversed = new List<IxtadorPoint>(polyline.Subpaths[0]);
                    startReversed.Reverse();
                    // For the last-point join, the last point and the one before it are passed,
                    // and the reversed copy makes the list begin at that last point.
                    ShapeGapCloser.A(line.LineEnd, line.LineStart, polyline.Subpaths[0][polyline.Subpaths[0].Count - 1], polyline.Subpaths[0][polyline.Subpaths[0].Count - 2], startReversed, tolerance, context, ref result);
                    #endregion Area
                }
                else if (area == GapClosingTypeOfLineArc.C)
                {
                    #region Area

                    result = (IxtadorPolyline)(new GpfShape(IxtadorShapeType.ShapeTypePolyline));
                    result.Subpaths[0].Add((IxtadorPoint)(line.LineEnd.Clone()));

                    endForward = new List<IxtadorPoint>(polyline.Subpaths[0]);
                    ShapeGapCloser.A(line.LineStart, line.LineEnd, polyline.Subpaths[0][0], polyline.Subpaths[0][1], endForward, tolerance, context, ref result);
                    #endregion Area
                }
                else if (area == GapClosingTypeOfLineArc.D)
                {
                    #region Area

                    result = (IxtadorPolyline)(new GpfShape(IxtadorShapeType.ShapeTypePolyline));
                    result.Subpaths[0].Add((IxtadorPoint)(line.LineEnd.Clone()));

                    endReversed = new List<IxtadorPoint>(polyline.Subpaths[0]);
                    endReversed.Reverse();
                    // This is the same last-point join as GapClosingTypeOfLineArc.B, but the
                    // result starts from the line end.
                    ShapeGapCloser.A(line.LineStart, line.LineEnd, polyline.Subpaths[0][polyline.Subpaths[0].Count - 1], polyline.Subpaths[0][polyline.Subpaths[0].Count - 2], endReversed, tolerance, context, ref result);
                    #endregion Area
                }

                // This call runs after whichever branch matched, with the result as it stands, and
                // receives the same area value.
                ShapeGapCloser.A(result, area, context);
                return result;
            }
            catch (Exception ex)
            {
                #region Catch

                object[] arguments = new object[]
                   {
                    line, polyline, tolerance, context, area, result, startForward, startReversed, endForward, endReversed
                   };
                Debugger.Handle(ex, arguments);

                throw;
                #endregion Catch
            }

        }
        /// <summary>
        /// Turns a polyline-to-polyline join into a line-to-polyline join. The end segment of first
        /// that faces the join acts as the line, and the rest of first's points are put in front of
        /// the returned polyline.
        /// </summary>
        static IxtadorPolyline FindPolylineShapeOfPolylinePolylineExtendTrimOption(IxtadorPolyline first, IxtadorPolyline second, float tolerance, QC context, GapClosingTypeOfLineArc area)
        {
            IxtadorLine line = null;
            IxtadorPolyline result = null;
            List<IxtadorPoint> points = null;

            try
            {
                line = (IxtadorLine)(new GpfShape(IxtadorShapeType.ShapeTypeLine));
                // The new list lets the RemoveRange and Reverse calls below leave first's own
                // subpath unchanged, while the point objects themselves are shared with first.
                points = new List<IxtadorPoint>(first.Subpaths[0]);

                // first needs more than two points and second more than five. For example, a
                // two-point first or a five-point second skips everything and returns null.
                if (points.Count > 2)
                {
                    if (second.Subpaths[0].Count > 5)
                    {
                        #region Polyline

                        if (area == GapClosingTypeOfLineArc.A)
                        {
                            #region Area
                            // For A and B the line is first's opening segment, from points[0] to
                            // points[1]. The line holds these point objects, not copies.
                            line.LineEnd = points[1];
                            line.LineStart = points[0];

                            result = FindPolylineShapeOfLinePolylineExtendTrimOption(line, second, tolerance, context, GapClosingTypeOfLineArc.A);

                            if (result != null)
                            {
                                if (points.Count > 2)
                                {
                                    // Example: first is [P0,P1,P2,P3]. Removing P0 and reversing
                                    // gives [P3,P2,P1], and inserting that ahead of the result's
                                    // leading clone of P0 gives [P3,P2,P1,P0,…], so the path walks
                                    // first backwards into the join.
                                    points.RemoveRange(0, 1);
                                    points.Reverse();

                                    result.Subpaths[0].InsertRange(0, points);
                                }
                            }
                            #endregion Area
                        }
                        else if (area == GapClosingTypeOfLineArc.B)
                        {
                            #region Area
                            line.LineEnd = points[1];
                            line.LineStart = points[0];
                            result = FindPolylineShapeOfLinePolylineExtendTrimOption(line, second, tolerance, context, GapClosingTypeOfLineArc.B);

                            if (result != null)
                            {
                                if (points.Count > 2)
                                {
                                    points.RemoveRange(0, 1);
                                    points.Reverse();

                                    result.Subpaths[0].InsertRange(0, points);
                                }
                            }
                            #endregion Area
                        }
                        else if (area == GapClosingTypeOfLineArc.C)
                        {
                            #region Area
                            // For C and D the line is first's closing segment, from its
                            // next-to-last point to its last point.
                            line.LineEnd = points[points.Count - 1];
                            line.LineStart = points[points.Count - 2];
                            result = FindPolylineShapeOfLinePolylineExtendTrimOption(line, second, tolerance, context, GapClosingTypeOfLineArc.C);

                            if (result != null)
                            {

                                if (points.Count > 2)
                                {
                                    // Example: first is [P0,P1,P2,P3]. Dropping P3 leaves
                                    // [P0,P1,P2], which goes ahead of the result's leading clone
                                    // of P3, so the path runs P0,P1,P2,P3 and then into second.
                                    points.RemoveRange(points.Count - 1, 1);
                                    result.Subpaths[0].InsertRange(0, points);
                                }
                            }
                            #endregion Area
                        }
                        else if (area == GapClosingTypeOfLineArc.D)
                        {
                            #region Area
                            line.LineEnd = points[points.Count - 1];
                            line.LineStart = points[points.Count - 2];
                            result = FindPolylineShapeOfLinePolylineExtendTrimOption(line, second, tolerance, context, GapClosingTypeOfLineArc.D);

                            if (result != null)
                            {
                                if (points.Count > 2)
                                {
                                    points.RemoveRange(points.Count - 1, 1);
                                    // Same as for GapClosingTypeOfLineArc.C: the leading points of first are kept in
                                    // their own order ahead of its last point.
                                    result.Subpaths[0].InsertRange(0, points);
                                }
                            }
                            #endregion Area
                        }
                        #endregion Polyline
                    }
                }
                // result is still null here when the size guards fail, when area is not A to D, or
                // when the inner join returned null.
                return result;

            }
            catch (Exception ex)
            {
                #region Catch

                object[] arguments = new object[]
                   {
                    first, second, tolerance, context, area, line, result, points
                   };
                Debugger.Handle(ex, arguments);

                throw;
                #endregion Catch
            }
        }
       
        /// <summary>
        /// Überdeckung der beiden Flächen, wenn sie sich schneiden, ansonsten null.
        /// Überdeckung, bedeutet keine Schnittstelle soll entstehen. Das Element
        /// ist zu verkürzen.
        /// </summary>
        /// <param name="line">IxtadorLine</param>
        /// <param name="arc">IxtadorEllipticalArc</param>
        /// <returns>IxtadorPath</returns>
        static IxtadorPath FindPathShapeOfLineEllipticalArcExtendTrimOption(IxtadorLine line, IxtadorEllipticalArc arc, float tolerance, GapClosingTypeOfLineArc area)
        {
            // As in the other methods, the locals sit outside the try so that the catch can report
            // each candidate's intermediate state.
            List<float> angles = null;
            float arcPointDistance = 0;
            IxtadorPoint arcPoint = null;
            IxtadorEllipticalArc trimmedArc = null;
            List<IxtadorPoint> points = null;
            IxtadorPath bestPath = null;
            float bestOverlap = 0;
            int index = 0;
            float angle = 0;
            IxtadorPoint intersection = null;
            IxtadorPath path = null;
            IxtadorPolyline firstPolyline = null;
            PolylineSubpath firstPolylineSubpath = null;
            EllipticalArcSubpath firstArcSubpath = null;
            float firstOverlap = 0;
            IxtadorPolyline secondPolyline = null;
            PolylineSubpath secondPolylineSubpath = null;
            EllipticalArcSubpath secondArcSubpath = null;
            float secondOverlap = 0;
            IxtadorPolyline thirdPolyline = null;
            PolylineSubpath thirdPolylineSubpath = null;
            EllipticalArcSubpath thirdArcSubpath = null;
            float thirdOverlap = 0;
            IxtadorPolyline fourthPolyline = null;
            PolylineSubpath fourthPolylineSubpath = null;
            EllipticalArcSubpath fourthArcSubpath = null;
            float fourthOverlap = 0;

            try
            {
                // Candidate parameters come from ShapeGapCloser.A(arc, line, angles). With no candidates the
                // loop is skipped and null is returned.
                angles = new List<float>();
                ShapeGapCloser.A(arc, line, angles);

                points = new List<IxtadorPoint>();
                bestPath = null;
                // A candidate can win only if its overlap is below this starting bound of 1000, so
                // larger overlaps are never returned.
                bestOverlap = 1000;

                for (index = 0; index < angles.Count; index++)
                {
                    angle = angles[index];
                    // The candidate parameter is turned into a point on the arc's ellipse. Each
                    // area branch then checks this point against one end of the line and one end
                    // of the arc.
                    intersection = ShapeGapCloser.GetPointOfEllipticalArc(arc, angle);
                    // The points list is reused for every candidate, so it is emptied before the
                    // next two-point polyline is built.
                    points.Clear();

                    if (area == GapClosingTypeOfLineArc.A)
                    {
                        #region Area

                        // For GapClosingTypeOfLineArc.A the candidate is checked against the arc's
                        // start point.
                        arcPoint = ShapeGapCloser.GetPointOfEllipticalArc(arc, arc.StartAngle);
                        arcPointDistance = intersection.DistanceTo(arcPoint);

                        // Both distances must be strictly below tolerance. For example, with
                        // tolerance 0.5, distances of 0.3 to LineEnd and 0.2 to the arc start
                        // pass, but a distance of exactly 0.5 fails, and a tolerance of 0 rejects
                        // every candidate.
                        if ((intersection.DistanceTo(line.LineEnd) < tolerance) && (arcPointDistance < tolerance))
                        {
                            path = (IxtadorPath)(new GpfShape(IxtadorShapeType.ShapeTypePath));
                            // The line becomes a segment from its far end, LineStart, to the
                            // intersection, so it ends exactly where the trimmed arc takes over.
                            points.Add((IxtadorPoint)(line.LineStart.Clone()));
                            points.Add((IxtadorPoint)(intersection.Clone()));
                            path.StartPoint = (IxtadorPoint)(points[0].Clone());

                            firstPolyline = (IxtadorPolyline)(new GpfShape(IxtadorShapeType.ShapeTypePolyline));
                            firstPolyline.Subpaths[0].AddRange(points);
                            firstPolylineSubpath = new PolylineSubpath(firstPolyline);
                            path.Subpaths.Add(firstPolylineSubpath);
                            // The arc piece is ShapeGapCloser.A(arc, angle, true), built from the
                            // candidate parameter.
                            trimmedArc = ShapeGapCloser.A(arc, angle, true);
                            firstArcSubpath = new EllipticalArcSubpath(trimmedArc);
                            path.Subpaths.Add(firstArcSubpath);
                            // The overlap score is the value ChangedLengthOfShapes gives for the
                            // original line and arc together with their replacements.
                            firstOverlap = ShapeGapCloser.ChangedLengthOfShapes(line, arc, firstPolyline, trimmedArc);

                            // A candidate counts only when ShapeGapCloser.EllipticalArcModificationCanBeAccepted(arc, trimmedArc) holds. Among
                            // those the smallest overlap wins, and a later candidate with an equal
                            // overlap does not replace it.
                            if (ShapeGapCloser.EllipticalArcModificationCanBeAccepted(arc, trimmedArc) && firstOverlap < bestOverlap)
                            {
                                bestOverlap = firstOverlap;
                                // A clone is stored, so the best result is held in its own object
                                // apart from path, which is rebuilt for the next candidate.
                                bestPath = (IxtadorPath)(path.Clone());
                            }
                        }
                        #endregion Area
                    }
                    else if (area == GapClosingTypeOfLineArc.B)
                    {
                        #region Area

                        // For GapClosingTypeOfLineArc.B the checks use the line start and the arc
                        // start, and the polyline runs from LineEnd to the intersection.
                        arcPoint = ShapeGapCloser.GetPointOfEllipticalArc(arc, arc.StartAngle);
                        arcPointDistance = intersection.DistanceTo(arcPoint);

                        if ((intersection.DistanceTo(line.LineStart) < tolerance) && (arcPointDistance < tolerance))
                        {
                            path = (IxtadorPath)(new GpfShape(IxtadorShapeType.ShapeTypePath));
                            points.Add((IxtadorPoint)(line.LineEnd.Clone()));
                            points.Add((IxtadorPoint)(intersection.Clone()));
                            path.StartPoint = (IxtadorPoint)(points[0].Clone());

                            secondPolyline = (IxtadorPolyline)(new GpfShape(IxtadorShapeType.ShapeTypePolyline));
                            secondPolyline.Subpaths[0].AddRange(points);
                            secondPolylineSubpath = new PolylineSubpath(secondPolyline);
                            path.Subpaths.Add(secondPolylineSubpath);
                            trimmedArc = ShapeGapCloser.A(arc, angle, true);
                            secondArcSubpath = new EllipticalArcSubpath(trimmedArc);
                            path.Subpaths.Add(secondArcSubpath);
                            secondOverlap = ShapeGapCloser.ChangedLengthOfShapes(line, arc, secondPolyline, trimmedArc);

                            if (ShapeGapCloser.EllipticalArcModificationCanBeAccepted(arc, trimmedArc) && secondOverlap < bestOverlap)
                            {
                                bestOverlap = secondOverlap;
                                bestPath = (IxtadorPath)(path.Clone());
                            }
                        }
                        #endregion Area
                    }
                    else if (area == GapClosingTypeOfLineArc.C)
                    {
                        #region Area
                        // For GapClosingTypeOfLineArc.C the arc end, at StartAngle + SweepAngle,
                        // replaces the arc start, while the line is matched at LineEnd as in A.
                        arcPoint = ShapeGapCloser.GetPointOfEllipticalArc(arc, arc.StartAngle + arc.SweepAngle);
                        arcPointDistance = intersection.DistanceTo(arcPoint);

                        if ((intersection.DistanceTo(line.LineEnd) < tolerance) && (arcPointDistance < tolerance))
                        {
                            path = (IxtadorPath)(new GpfShape(IxtadorShapeType.ShapeTypePath));
                            points.Add((IxtadorPoint)(line.LineStart.Clone()));
                            points.Add((IxtadorPoint)(intersection.Clone()));
                            path.StartPoint = (IxtadorPoint)(points[0].Clone());

                            thirdPolyline = (IxtadorPolyline)(new GpfShape(IxtadorShapeType.ShapeTypePolyline));
                            thirdPolyline.Subpaths[0].AddRange(points);
                            thirdPolylineSubpath = new PolylineSubpath(thirdPolyline);
                            path.Subpaths.Add(thirdPolylineSubpath);
                            trimmedArc = ShapeGapCloser.A(arc, angle, true);
                            thirdArcSubpath = new EllipticalArcSubpath(trimmedArc);
                            path.Subpaths.Add(thirdArcSubpath);
                            thirdOverlap = ShapeGapCloser.ChangedLengthOfShapes(line, arc, thirdPolyline, trimmedArc);

                            if (ShapeGapCloser.EllipticalArcModificationCanBeAccepted(arc, trimmedArc) && thirdOverlap < bestOverlap)
                            {
                                bestOverlap = thirdOverlap;
                                bestPath = (IxtadorPath)(path.Clone());
                            }
                        }
                        #endregion Area
                    }
                    else if (area == GapClosingTypeOfLineArc.D)
                    {
                        #region Area
                        // For GapClosingTypeOfLineArc.D the checks use the arc end and the line
                        // start, and the polyline runs from LineEnd to the intersection.
                        arcPoint = ShapeGapCloser.GetPointOfEllipticalArc(arc, arc.StartAngle + arc.SweepAngle);
                        arcPointDistance = intersection.DistanceTo(arcPoint);

                        if ((intersection.DistanceTo(line.LineStart) < tolerance) && (arcPointDistance < tolerance))
                        {
                            path = (IxtadorPath)(new GpfShape(IxtadorShapeType.ShapeTypePath));
                            points.Add((IxtadorPoint)(line.LineEnd.Clone()));
                            points.Add((IxtadorPoint)(intersection.Clone()));
                            path.StartPoint = (IxtadorPoint)(points[0].Clone());

                            fourthPolyline = (IxtadorPolyline)(new GpfShape(IxtadorShapeType.ShapeTypePolyline));
                            fourthPolyline.Subpaths[0].AddRange(points);
                            fourthPolylineSubpath = new PolylineSubpath(fourthPolyline);
                            path.Subpaths.Add(fourthPolylineSubpath);
                            trimmedArc = ShapeGapCloser.A(arc, angle, true);
                            fourthArcSubpath = new EllipticalArcSubpath(trimmedArc);
                            path.Subpaths.Add(fourthArcSubpath);
                            fourthOverlap = ShapeGapCloser.ChangedLengthOfShapes(line, arc, fourthPolyline, trimmedArc);

                            if (ShapeGapCloser.EllipticalArcModificationCanBeAccepted(arc, trimmedArc) && fourthOverlap < bestOverlap)
                            {
                                bestOverlap = fourthOverlap;
                                bestPath = (IxtadorPath)(path.Clone());
                            }
                        }
                        #endregion Area
                    }
                }
                // The return is null when there are no candidates, when none passes the tolerance,
                // acceptance and bound checks, or when area is not A to D.
                return bestPath;

            }
            catch (Exception ex)
            {
                #region Catch

                // Every candidate's polyline, subpaths and overlap are listed, so the report shows
                // how far the evaluation got before it failed.
                object[] arguments = new object[]
                   {
                    line, arc, tolerance, area, angles, arcPointDistance, arcPoint, trimmedArc, points, bestPath,
                    bestOverlap, index, angle, intersection, path, firstPolyline, firstPolylineSubpath, firstArcSubpath, firstOverlap, secondPolyline,
                    secondPolylineSubpath, secondArcSubpath, secondOverlap, thirdPolyline, thirdPolylineSubpath, thirdArcSubpath, thirdOverlap, fourthPolyline, fourthPolylineSubpath, fourthArcSubpath,
                    fourthOverlap
                   };
                Debugger.Handle(ex, arguments);

                throw;
                #endregion Catch
            }

        }
        #endregion Shape2ShapeOverlap

    }
}
