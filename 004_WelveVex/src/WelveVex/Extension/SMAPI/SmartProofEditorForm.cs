/*
 * Joins an open polyline or a line to a neighbouring shape, building one new shape whose pieces
 * run in an order set by the break method and closing option. The overload taking a plain shape
 * reads its ShapeType and forwards to the overload for that concrete type. The
 * polyline-with-Bezier and polyline-with-arc overloads assemble an IxtadorPath from a
 * PolylineSubpath plus Bezier or arc subpaths, while the line-with-polyline overload assembles a
 * new IxtadorPolyline. Polyline points are taken through DeepCopy and the arc through Clone rather
 * than used as passed. Inputs below each overload's point-count threshold, and option combinations
 * no branch handles, end in a null return, so callers must check for null.
 */
using Ixtador.Framework;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using System;
using System.Collections.Generic;

namespace WelveVex.Extension.SMAPI
{
    internal sealed partial class SmartProofEditorForm
    {
        #region Methods

        /// <summary>
        /// Combines an open polyline with a cubic Bezier path into one IxtadorPath. Tangential and
        /// Rectangular put the polyline piece first and end it at the Bezier path's first point.
        /// Mirroring and Radial put the Bezier segments first and start the polyline piece at the
        /// Bezier path's last point. Tangential and Radial reverse the polyline points, while
        /// Mirroring and Rectangular keep their stored order. BorderTangent drops one polyline end
        /// point. Any option other than NoClosing, BorderCutoff and BorderTangent leaves the result
        /// null.
        /// </summary>
        private static IxtadorShape BreakPolylineAtPointAndReplaceStart(IxtadorPolyline polyline,
            IxtadorBezierPath bezierPath, BreakMethod breakMethod, ClosingOption closingOption,
            IProgressIndicator progress)
        {
            // Stays null, and is returned as null, when the point-count check fails or no branch
            // matches the break method and closing option.
            IxtadorPath breakedPath = null;
            // Bezier points are read straight from the path and handed to DefineBezierSubpath as
            // they are; only the polyline points and the Bezier end points placed into the
            // polyline piece go through DeepCopy.
            IList<IxtadorPoint> pointsOfBezierPath = bezierPath.Points;
            List<IxtadorPoint> pointsOfPolyline = polyline.Points;

            // Needs at least six Bezier points, which gives the loops below at least one full
            // four-point segment, and at least three polyline points; otherwise null is returned.
            if (pointsOfBezierPath.Count > 5 && pointsOfPolyline.Count > 2)
            {
                List<IxtadorPoint> brokedPoints;
                IxtadorPoint pointAtBezierPath1; IxtadorPoint pointAtBezierPath2; IxtadorPoint pointAtBezierPath3;
                // Collects the polyline piece point by point; each branch fills it in its own
                // order, and only one branch runs per call.
                List<IxtadorPoint> projectedBrokedPoints = new List<IxtadorPoint>();
                // Each break method below builds its own layout; any other BreakMethod value
                // leaves the result null.
                if (breakMethod == BreakMethod.Tangential)
                {
                    #region Tangential
                    // NoClosing and BorderCutoff share one layout here; BorderTangent differs only
                    // in dropping one polyline end point.
                    if (closingOption == ClosingOption.NoClosing ||
                        closingOption == ClosingOption.BorderCutoff)
                    {
                        // Polyline piece first: the polyline reversed, then the Bezier path's
                        // first point, so the piece ends where the first Bezier segment begins.
                        // For polyline A, B, C and Bezier start P0, the piece is C, B, A, P0.
                        breakedPath = new IxtadorPath(IxtadorShapeType.BezierPath);
                        brokedPoints = pointsOfPolyline.DeepCopy();
                        brokedPoints.Reverse();
                        projectedBrokedPoints.AddRange(brokedPoints);
                        projectedBrokedPoints.Add(pointsOfBezierPath[0].DeepCopy());
                        // The path starts at the first point of the polyline piece, which after
                        // the reversal is the polyline's last point.
                        breakedPath.StartPoint = projectedBrokedPoints[0].DeepCopy();
                        PolylineSubpath projectedBrokedSubpath = projectedBrokedPoints.Subpath();
                        breakedPath.Subpaths.Add(projectedBrokedSubpath);
                        // Walks the Bezier points in steps of three, each segment taking points i
                        // to i+3, so neighbouring segments share an end point. With 7 points, i is
                        // 0 and 3, giving segments 0-3 and 3-6. With 8 points the same two
                        // segments are built and point 7 belongs to no segment.
                        for (int i = 0; i < pointsOfBezierPath.Count - 3; i = i + 3)
                        {
                            IxtadorPoint p0 = pointsOfBezierPath[i];
                            pointAtBezierPath1 = pointsOfBezierPath[i + 1];
                            pointAtBezierPath2 = pointsOfBezierPath[i + 2];
                            pointAtBezierPath3 = pointsOfBezierPath[i + 3];
                            BezierSubpath bezier = IxtadorShapeHandler.DefineBezierSubpath(
                                p0, pointAtBezierPath1, pointAtBezierPath2, pointAtBezierPath3);
                            breakedPath.Subpaths.Add(bezier);
                        }
                    }

                    else if (closingOption == ClosingOption.BorderTangent)
                    {
                        breakedPath = new IxtadorPath(IxtadorShapeType.BezierPath);
                        brokedPoints = pointsOfPolyline.DeepCopy();
                        // Same layout as the NoClosing and BorderCutoff branch, except the
                        // polyline's first point is removed before reversing, so for A, B, C the
                        // piece is C, B, P0.
                        brokedPoints.RemoveAt(0);
                        brokedPoints.Reverse();
                        projectedBrokedPoints.AddRange(brokedPoints);
                        projectedBrokedPoints.Add(pointsOfBezierPath[0].DeepCopy());
                        breakedPath.StartPoint = projectedBrokedPoints[0].DeepCopy();
                        PolylineSubpath projectedBrokedSubpath = projectedBrokedPoints.Subpath();
                        breakedPath.Subpaths.Add(projectedBrokedSubpath);

                        for (int i = 0; i < pointsOfBezierPath.Count - 3; i = i + 3)
                        {
                            IxtadorPoint p0 = pointsOfBezierPath[i];
                            pointAtBezierPath1 = pointsOfBezierPath[i + 1];
                            pointAtBezierPath2 = pointsOfBezierPath[i + 2];
                            pointAtBezierPath3 = pointsOfBezierPath[i + 3];
                            BezierSubpath bezier = IxtadorShapeHandler.DefineBezierSubpath(
                                p0, pointAtBezierPath1, pointAtBezierPath2, pointAtBezierPath3);
                            breakedPath.Subpaths.Add(bezier);
                        }
                    }
                    #endregion
                }

                else if (breakMethod == BreakMethod.Mirroring)
                {
                    #region Mirroring
                    if (closingOption == ClosingOption.NoClosing ||
                        closingOption == ClosingOption.BorderCutoff)
                    {
                        breakedPath = new IxtadorPath(IxtadorShapeType.BezierPath);
                        // Mirroring puts the Bezier segments first, built with the same
                        // step-of-three walk, and appends the polyline piece after them.
                        for (int i = 0; i < pointsOfBezierPath.Count - 3; i = i + 3)
                        {
                            IxtadorPoint p0 = pointsOfBezierPath[i];
                            pointAtBezierPath1 = pointsOfBezierPath[i + 1];
                            pointAtBezierPath2 = pointsOfBezierPath[i + 2];
                            pointAtBezierPath3 = pointsOfBezierPath[i + 3];
                            BezierSubpath bezier = IxtadorShapeHandler.DefineBezierSubpath(
                                p0, pointAtBezierPath1, pointAtBezierPath2, pointAtBezierPath3);
                            breakedPath.Subpaths.Add(bezier);
                        }

                        // The start point is the Bezier path's first point because the path now
                        // opens with a Bezier segment.
                        breakedPath.StartPoint = pointsOfBezierPath[0].DeepCopy();
                        // The polyline piece starts at the Bezier path's last point and then runs
                        // through the polyline in stored order, so for Bezier end Q and polyline
                        // A, B, C it is Q, A, B, C.
                        IxtadorPoint unproPoint = pointsOfBezierPath[pointsOfBezierPath.Count - 1];
                        projectedBrokedPoints.Add(unproPoint.DeepCopy());
                        brokedPoints = pointsOfPolyline.DeepCopy();
                        projectedBrokedPoints.AddRange(brokedPoints);
                        PolylineSubpath pro = projectedBrokedPoints.Subpath();
                        breakedPath.Subpaths.Add(pro);
                    }
                    else if (closingOption == ClosingOption.BorderTangent)
                    {
                        breakedPath = new IxtadorPath(IxtadorShapeType.BezierPath);
                        for (int i = 0; i < pointsOfBezierPath.Count - 3; i = i + 3)
                        {
                            IxtadorPoint p0 = pointsOfBezierPath[i];
                            pointAtBezierPath1 = pointsOfBezierPath[i + 1];
                            pointAtBezierPath2 = pointsOfBezierPath[i + 2];
                            pointAtBezierPath3 = pointsOfBezierPath[i + 3];
                            BezierSubpath bezier = IxtadorShapeHandler.DefineBezierSubpath(
                                p0, pointAtBezierPath1, pointAtBezierPath2, pointAtBezierPath3);
                            breakedPath.Subpaths.Add(bezier);
                        }
                        breakedPath.StartPoint = pointsOfBezierPath[0].DeepCopy();
                        IxtadorPoint unproPoint = pointsOfBezierPath[pointsOfBezierPath.Count - 1];
                        projectedBrokedPoints.Add(unproPoint.DeepCopy());
                        brokedPoints = pointsOfPolyline.DeepCopy();
                        // BorderTangent drops the polyline's first point, giving Q, B, C for the
                        // example above.
                        brokedPoints.RemoveAt(0);
                        projectedBrokedPoints.AddRange(brokedPoints);
                        PolylineSubpath projectedBrokedSubpath = projectedBrokedPoints.Subpath();
                        breakedPath.Subpaths.Add(projectedBrokedSubpath);
                    }
                    #endregion
                }

                else if (breakMethod == BreakMethod.Rectangular)
                {
                    #region Rectangular
                    if (closingOption == ClosingOption.NoClosing ||
                        closingOption == ClosingOption.BorderCutoff)
                    {
                        // Like the Tangential layout, but with the polyline in stored order: for
                        // A, B, C and Bezier start P0 the piece is A, B, C, P0, and the path
                        // starts at A.
                        breakedPath = new IxtadorPath(IxtadorShapeType.BezierPath);
                        brokedPoints = pointsOfPolyline.DeepCopy();
                        projectedBrokedPoints.AddRange(brokedPoints);
                        projectedBrokedPoints.Add(pointsOfBezierPath[0].DeepCopy());
                        breakedPath.StartPoint = projectedBrokedPoints[0].DeepCopy();
                        PolylineSubpath projectedBrokedSubpath = projectedBrokedPoints.Subpath();
                        breakedPath.Subpaths.Add(projectedBrokedSubpath);
                        for (int i = 0; i < pointsOfBezierPath.Count - 3; i = i + 3)
                        {
                            IxtadorPoint p0 = pointsOfBezierPath[i];
                            pointAtBezierPath1 = pointsOfBezierPath[i + 1];
                            pointAtBezierPath2 = pointsOfBezierPath[i + 2];
                            pointAtBezierPath3 = pointsOfBezierPath[i + 3];
                            BezierSubpath bezier = IxtadorShapeHandler.DefineBezierSubpath(
                                p0, pointAtBezierPath1, pointAtBezierPath2, pointAtBezierPath3);
                            breakedPath.Subpaths.Add(bezier);
                        }
                    }
                    else if (closingOption == ClosingOption.BorderTangent)
                    {
                        breakedPath = new IxtadorPath(IxtadorShapeType.BezierPath);
                        brokedPoints = pointsOfPolyline.DeepCopy();
                        // BorderTangent drops the polyline's last point, so the piece becomes A,
                        // B, P0.
                        brokedPoints.RemoveAt(brokedPoints.Count - 1);
                        projectedBrokedPoints.AddRange(brokedPoints);
                        projectedBrokedPoints.Add(pointsOfBezierPath[0].DeepCopy());
                        breakedPath.StartPoint = projectedBrokedPoints[0].DeepCopy();
                        PolylineSubpath projectedBrokedSubpath = projectedBrokedPoints.Subpath();
                        breakedPath.Subpaths.Add(projectedBrokedSubpath);
                        for (int i = 0; i < pointsOfBezierPath.Count - 3; i = i + 3)
                        {
                            IxtadorPoint p0 = pointsOfBezierPath[i];
                            pointAtBezierPath1 = pointsOfBezierPath[i + 1];
                            pointAtBezierPath2 = pointsOfBezierPath[i + 2];
                            pointAtBezierPath3 = pointsOfBezierPath[i + 3];
                            BezierSubpath bezier = IxtadorShapeHandler.DefineBezierSubpath(
                                p0, pointAtBezierPath1, pointAtBezierPath2, pointAtBezierPath3);
                            breakedPath.Subpaths.Add(bezier);
                        }
                    }
                    #endregion
                }

                else if (breakMethod == BreakMethod.Radial)
                {
                    #region Radial
                    if (closingOption == ClosingOption.NoClosing ||
                        closingOption == ClosingOption.BorderCutoff)
                    {
                        breakedPath = new IxtadorPath(IxtadorShapeType.BezierPath);
                        // Radial also puts the Bezier segments first, as in Mirroring.
                        for (int i = 0; i < pointsOfBezierPath.Count - 3; i = i + 3)
                        {
                            IxtadorPoint p0 = pointsOfBezierPath[i];
                            pointAtBezierPath1 = pointsOfBezierPath[i + 1];
                            pointAtBezierPath2 = pointsOfBezierPath[i + 2];
                            pointAtBezierPath3 = pointsOfBezierPath[i + 3];
                            BezierSubpath bezier = IxtadorShapeHandler.DefineBezierSubpath(
                                p0, pointAtBezierPath1, pointAtBezierPath2, pointAtBezierPath3);
                            breakedPath.Subpaths.Add(bezier);
                        }

                        breakedPath.StartPoint = pointsOfBezierPath[0].DeepCopy();
                        // The polyline piece starts at the Bezier path's last point and runs
                        // through the polyline reversed: Q, C, B, A.
                        IxtadorPoint unproPoint = pointsOfBezierPath[pointsOfBezierPath.Count - 1];
                        projectedBrokedPoints.Add(unproPoint.DeepCopy());
                        brokedPoints = pointsOfPolyline.DeepCopy();
                        brokedPoints.Reverse();
                        projectedBrokedPoints.AddRange(brokedPoints);
                        PolylineSubpath projectedBrokedSubpath = projectedBrokedPoints.Subpath();
                        breakedPath.Subpaths.Add(projectedBrokedSubpath);
                    }

                    else if (closingOption == ClosingOption.BorderTangent)
                    {
                        breakedPath = new IxtadorPath(IxtadorShapeType.BezierPath);
                        for (int i = 0; i < pointsOfBezierPath.Count - 3; i = i + 3)
                        {
                            IxtadorPoint p0 = pointsOfBezierPath[i];
                            pointAtBezierPath1 = pointsOfBezierPath[i + 1];
                            pointAtBezierPath2 = pointsOfBezierPath[i + 2];
                            pointAtBezierPath3 = pointsOfBezierPath[i + 3];
                            BezierSubpath bezier = IxtadorShapeHandler.DefineBezierSubpath(
                                p0, pointAtBezierPath1, pointAtBezierPath2, pointAtBezierPath3);
                            breakedPath.Subpaths.Add(bezier);
                        }

                        breakedPath.StartPoint = pointsOfBezierPath[0].DeepCopy();
                        IxtadorPoint unproPoint = pointsOfBezierPath[pointsOfBezierPath.Count - 1];
                        projectedBrokedPoints.Add(unproPoint.DeepCopy());
                        brokedPoints = pointsOfPolyline.DeepCopy();
                        // The last polyline point is removed before reversing, so the piece is Q,
                        // B, A.
                        brokedPoints.RemoveAt(brokedPoints.Count - 1);
                        brokedPoints.Reverse();
                        projectedBrokedPoints.AddRange(brokedPoints);
                        PolylineSubpath projectedBrokedSubpath = projectedBrokedPoints.Subpath();
                        breakedPath.Subpaths.Add(projectedBrokedSubpath);
                    }
                    #endregion
                }
            }
            return breakedPath;
        }

        /// <summary>
        /// Combines an open polyline with an elliptical arc into one IxtadorPath made of a polyline
        /// subpath and an arc subpath. The arc's start and end points serve as join points.
        /// Tangential and Radial end the polyline piece at the arc's start and then add the arc.
        /// Mirroring and Rectangular add the arc first and begin the polyline piece at the arc's
        /// end.
        /// </summary>
        private static IxtadorShape BreakPolylineAtPointAndReplaceStart(IxtadorPolyline polyline,
            IxtadorEllipticalArc ellipticalArc, BreakMethod breakMethod, float radius,
            ClosingOption closingOption, IProgressIndicator progress)
        {
            // Null unless the polyline has more than nine points and is open; also null when a
            // NoClosing delegation returns null or no branch matches.
            IxtadorPath breakedPath = null;
            // Pieces are gathered here in path order and added to the path with one AddRange at
            // the end of each branch.
            List<Subpath> subpaths = new List<Subpath>();
            if (polyline.Points.Count > 9 && !polyline.IsClosed())
            {
                // Join points come from EvaluatePoint: the start at StartingAngle and the end at
                // StartingAngle plus SweepAngle, so an arc starting at 90 with sweep 180 has its
                // end evaluated at 270.
                IxtadorPoint startPointOfArc = EvaluatePoint(ellipticalArc, ellipticalArc.StartingAngle);
                IxtadorPoint endPointOfArc = EvaluatePoint(ellipticalArc, ellipticalArc.StartingAngle + ellipticalArc.SweepAngle);

                if (breakMethod == BreakMethod.Tangential)
                {
                    // NoClosing is handed to BreakPolylineTangentialAndReplaceStart with
                    // KindOfClosing.NoClosing whatever the break method; the same call appears in
                    // all four method branches.
                    if (closingOption == ClosingOption.NoClosing)
                    {
                        breakedPath = BreakPolylineTangentialAndReplaceStart(polyline,
                            ellipticalArc, radius, KindOfClosing.NoClosing);
                    }
                    // BorderRadius always reaches this block, because breakedPath can only be set
                    // above when the option is NoClosing. A null NoClosing result is not retried
                    // here, since the option test fails. The else below belongs to this if, not to
                    // the NoClosing test.
                    if (closingOption == ClosingOption.BorderCutoff ||
                        (breakedPath == null && closingOption == ClosingOption.BorderRadius))
                    {
                        breakedPath = new IxtadorPath(IxtadorShapeType.BezierPath);
                        // The polyline is reversed and ends at the arc start, so the arc continues
                        // from the polyline's original first point: for A, B, C and arc start S
                        // the piece is C, B, A, S, followed by the arc.
                        List<IxtadorPoint> points = polyline.Points.DeepCopy();
                        points.Reverse();
                        // StartPoint is read before the arc start is appended, so it is the
                        // polyline's last point.
                        breakedPath.StartPoint = points[0].DeepCopy();
                        points.Add(startPointOfArc.DeepCopy());
                        PolylineSubpath projectedBrokedSubpath = points.Subpath();
                        subpaths.Add(projectedBrokedSubpath);
                        // The subpath wraps a Clone of the arc, not the instance passed in.
                        EllipticalArcSubpath arc = new EllipticalArcSubpath(
                            (IxtadorEllipticalArc)ellipticalArc.Clone());
                        subpaths.Add(arc);
                        breakedPath.Subpaths.AddRange(subpaths);
                    }
                    else if (closingOption == ClosingOption.BorderTangent)
                    {
                        breakedPath = new IxtadorPath(IxtadorShapeType.BezierPath);
                        List<IxtadorPoint> copiedAndExpandedPoints = polyline.Points.DeepCopy();
                        // BorderTangent drops the polyline's first point before reversing, giving
                        // C, B, S for the example above.
                        copiedAndExpandedPoints.RemoveAt(0);
                        copiedAndExpandedPoints.Reverse();
                        breakedPath.StartPoint = copiedAndExpandedPoints[0].DeepCopy();
                        copiedAndExpandedPoints.Add(startPointOfArc.DeepCopy());
                        PolylineSubpath projectedBrokedSubpath = copiedAndExpandedPoints.Subpath();
                        subpaths.Add(projectedBrokedSubpath);
                        EllipticalArcSubpath arc = new EllipticalArcSubpath(
                            (IxtadorEllipticalArc)ellipticalArc.Clone());
                        subpaths.Add(arc);
                        breakedPath.Subpaths.AddRange(subpaths);
                    }
                }
                else if (breakMethod == BreakMethod.Mirroring)
                {
                    if (closingOption == ClosingOption.NoClosing)
                    {
                        breakedPath = BreakPolylineTangentialAndReplaceStart(polyline,
                            ellipticalArc, radius, KindOfClosing.NoClosing);
                    }

                    if (closingOption == ClosingOption.BorderCutoff ||
                        (breakedPath == null && closingOption == ClosingOption.BorderRadius))
                    {
                        breakedPath = new IxtadorPath(IxtadorShapeType.BezierPath);
                        // Mirroring opens with the arc, so the path starts at the arc's start
                        // point.
                        breakedPath.StartPoint = startPointOfArc.DeepCopy();
                        EllipticalArcSubpath arc = new EllipticalArcSubpath(
                            (IxtadorEllipticalArc)ellipticalArc.Clone());
                        subpaths.Add(arc);
                        // The arc end is appended and the list reversed, so the polyline piece
                        // begins at the arc end and runs back through the polyline: for A, B, C
                        // and arc end E it is E, C, B, A.
                        List<IxtadorPoint> points = polyline.Points.DeepCopy();
                        points.Add(endPointOfArc.DeepCopy());
                        points.Reverse();
                        PolylineSubpath projectedBrokedSubpath = points.Subpath();
                        subpaths.Add(projectedBrokedSubpath);
                        breakedPath.Subpaths.AddRange(subpaths);
                    }

                    else if (closingOption == ClosingOption.BorderTangent)
                    {
                        breakedPath = new IxtadorPath(IxtadorShapeType.BezierPath);
                        breakedPath.StartPoint = startPointOfArc.DeepCopy();
                        EllipticalArcSubpath arc = new EllipticalArcSubpath(
                            (IxtadorEllipticalArc)ellipticalArc.Clone());
                        subpaths.Add(arc);
                        List<IxtadorPoint> copiedAndExpandedPoints = polyline.Points.DeepCopy();
                        // BorderTangent removes the polyline's last point before appending E and
                        // reversing, giving E, B, A.
                        copiedAndExpandedPoints.RemoveAt(copiedAndExpandedPoints.Count - 1);
                        copiedAndExpandedPoints.Add(endPointOfArc.DeepCopy());
                        copiedAndExpandedPoints.Reverse();
                        PolylineSubpath projectedSubpath = copiedAndExpandedPoints.Subpath();
                        subpaths.Add(projectedSubpath);
                        breakedPath.Subpaths.AddRange(subpaths);
                    }
                }
                else if (breakMethod == BreakMethod.Rectangular)
                {
                    if (closingOption == ClosingOption.NoClosing)
                    {
                        breakedPath = BreakPolylineTangentialAndReplaceStart(polyline,
                            ellipticalArc, radius, KindOfClosing.NoClosing);
                    }

                    if (closingOption == ClosingOption.BorderCutoff ||
                        (breakedPath == null && closingOption == ClosingOption.BorderRadius))
                    {
                        breakedPath = new IxtadorPath(IxtadorShapeType.BezierPath);
                        // Rectangular also opens with the arc; the polyline piece starts at the
                        // arc end and keeps the polyline's stored order: E, A, B, C.
                        breakedPath.StartPoint = startPointOfArc.DeepCopy();
                        EllipticalArcSubpath arc = new EllipticalArcSubpath(
                            (IxtadorEllipticalArc)ellipticalArc.Clone());
                        subpaths.Add(arc);
                        List<IxtadorPoint> points = new List<IxtadorPoint>();
                        points.Add(endPointOfArc.DeepCopy());
                        points.AddRange(polyline.Points.DeepCopy());
                        PolylineSubpath projectedSubpath = points.Subpath();
                        subpaths.Add(projectedSubpath);
                        breakedPath.Subpaths.AddRange(subpaths);
                    }

                    else if (closingOption == ClosingOption.BorderTangent)
                    {
                        breakedPath = new IxtadorPath(IxtadorShapeType.BezierPath);
                        breakedPath.StartPoint = startPointOfArc.DeepCopy();
                        EllipticalArcSubpath arc = new EllipticalArcSubpath(
                            (IxtadorEllipticalArc)ellipticalArc.Clone());
                        subpaths.Add(arc);
                        List<IxtadorPoint> brokedAndExpandedPoints = new List<IxtadorPoint>();
                        brokedAndExpandedPoints.Add(endPointOfArc.DeepCopy());
                        brokedAndExpandedPoints.AddRange(polyline.Points.DeepCopy());
                        // Index 1 is the polyline's first point, because index 0 holds the arc
                        // end, so the piece becomes E, B, C.
                        brokedAndExpandedPoints.RemoveAt(1);
                        PolylineSubpath projectedSubpath = brokedAndExpandedPoints.Subpath();
                        subpaths.Add(projectedSubpath);
                        breakedPath.Subpaths.AddRange(subpaths);
                    }
                }
                else if (breakMethod == BreakMethod.Radial)
                {
                    if (closingOption == ClosingOption.NoClosing)
                    {
                        breakedPath = BreakPolylineTangentialAndReplaceStart(polyline,
                            ellipticalArc, radius, KindOfClosing.NoClosing);
                    }

                    if (closingOption == ClosingOption.BorderCutoff ||
                        (breakedPath == null && closingOption == ClosingOption.BorderRadius))
                    {
                        breakedPath = new IxtadorPath(IxtadorShapeType.BezierPath);
                        // Radial keeps the polyline in stored order and ends it at the arc start
                        // before the arc: A, B, C, S. StartPoint is read before the arc start is
                        // appended, so it is A.
                        List<IxtadorPoint> points = polyline.Points.DeepCopy();
                        breakedPath.StartPoint = points[0].DeepCopy();
                        points.Add(startPointOfArc.DeepCopy());
                        PolylineSubpath projectedSubpath = points.Subpath();
                        subpaths.Add(projectedSubpath);
                        EllipticalArcSubpath arc = new EllipticalArcSubpath(
                            (IxtadorEllipticalArc)ellipticalArc.Clone());
                        subpaths.Add(arc);
                        breakedPath.Subpaths.AddRange(subpaths);
                    }

                    else if (closingOption == ClosingOption.BorderTangent)
                    {
                        breakedPath = new IxtadorPath(IxtadorShapeType.BezierPath);
                        List<IxtadorPoint> brokedAndExpandedPoints = polyline.Points.DeepCopy();
                        // BorderTangent drops the polyline's last point, so the piece is A, B, S.
                        brokedAndExpandedPoints.RemoveAt(brokedAndExpandedPoints.Count - 1);
                        breakedPath.StartPoint = brokedAndExpandedPoints[0].DeepCopy();
                        brokedAndExpandedPoints.Add(startPointOfArc.DeepCopy());
                        PolylineSubpath projectedSubpath = brokedAndExpandedPoints.Subpath();
                        subpaths.Add(projectedSubpath);
                        EllipticalArcSubpath arc = new EllipticalArcSubpath(
                            (IxtadorEllipticalArc)ellipticalArc.Clone());
                        subpaths.Add(arc);
                        breakedPath.Subpaths.AddRange(subpaths);
                    }
                }
            }

            return breakedPath;
        }

        /// <summary>
        /// Forwards a line and a shape to the overload for the shape's concrete type. The choice
        /// follows the ShapeType property rather than the runtime type, so each cast relies on
        /// ShapeType matching the object. The Bezier path case is called without radius. Shape
        /// types outside the five listed give null.
        /// </summary>
        private static IxtadorShape BreakPolylineAtPointAndReplaceStart(IxtadorLine line,
            IxtadorShape vectorDrawingItem, BreakMethod breakMethod, float radius,
            ClosingOption closingOption, IProgressIndicator progress)
        {
            IxtadorShapeType shapeType = vectorDrawingItem.ShapeType;
            switch (shapeType)
            {
                case IxtadorShapeType.Line:
                    return BreakPolylineAtPointAndReplaceStart(line,
                        (IxtadorLine)vectorDrawingItem, breakMethod, radius, closingOption,
                        progress);

                case IxtadorShapeType.Polyline:
                    return BreakPolylineAtPointAndReplaceStart(line,
                        (IxtadorPolyline)vectorDrawingItem, breakMethod, radius, closingOption,
                        progress);

                case IxtadorShapeType.EllipticalArc:
                    return BreakPolylineAtPointAndReplaceStart(line,
                        (IxtadorEllipticalArc)vectorDrawingItem, breakMethod, radius, closingOption,
                        progress);

                case IxtadorShapeType.BezierPath:
                    return BreakPolylineAtPointAndReplaceStart(line,
                        (IxtadorBezierPath)vectorDrawingItem, breakMethod, closingOption,
                        progress);

                case IxtadorShapeType.Path:
                    return BreakPolylineAtPointAndReplaceStart(line,
                        (IxtadorPath)vectorDrawingItem, breakMethod, radius, closingOption,
                        progress);
                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// Joins a line to an open polyline and returns a new IxtadorPolyline or null. Each break
        /// method measures one distance, from one end of the line to the second or second-to-last
        /// polyline point, and branches on whether it is exactly zero. A non-zero distance builds a
        /// layout chosen by closingOption. A zero distance always builds a polyline and, for
        /// NoClosingWithLine, also calls CutLine and ApplyBreakMethod.
        /// </summary>
        private static IxtadorShape BreakPolylineAtPointAndReplaceStart(IxtadorLine line,
            IxtadorPolyline polyline, BreakMethod breakMethod, float radius,
            ClosingOption closingOption, IProgressIndicator progress)
        {
            IxtadorPolyline replacedPolyline = null;
            // A polyline with fewer than four points, or a closed polyline, returns null.
            if (polyline.Points.Count > 3)
            {
                if (!polyline.IsClosed())
                {
                    // Distances are measured to Points[1] and Points[Count - 2], the second and
                    // second-to-last points, not the end points; for five points P0 to P4 these
                    // are P1 and P3. All four distances are computed, but each break method reads
                    // only one.
                    float distanceOfEndToPolylineStart = line.EndPoint.DistanceTo(polyline.Points[1]);
                    float distanceOfEndToPolylineEnd = line.EndPoint.DistanceTo(polyline.Points[polyline.Points.Count - 2]);
                    float distanceOfStartToPolylineStart = line.StartPoint.DistanceTo(polyline.Points[1]);
                    float distanceOfStartToPolylineEnd = line.StartPoint.DistanceTo(polyline.Points[polyline.Points.Count - 2]);

                    if (breakMethod == BreakMethod.Tangential)
                    {
                        // Tangential tests the line's end against the second point. The != 0
                        // comparison is exact, so only a point lying exactly on it takes the else
                        // branch.
                        if (distanceOfEndToPolylineStart != 0)
                        {
                            // The three option tests below are separate ifs. At most one matches a
                            // given option, and BorderTangent matches none, which leaves null.
                            if (closingOption == ClosingOption.NoClosing)
                            {
                                replacedPolyline = BreakPolylineTangentialAndReplaceStart(
                                    line, polyline, radius, progress, KindOfClosing.NoClosing);
                            }

                            // BorderRadius reaches this test because replacedPolyline can only be
                            // non-null here after the NoClosing call. The result is line start,
                            // line end, then the polyline, for example S, E, A, B, C.
                            if (closingOption == ClosingOption.BorderCutoff ||
                                (replacedPolyline == null && closingOption == ClosingOption.BorderRadius))
                            {
                                replacedPolyline = new IxtadorPolyline(IxtadorShapeType.Polyline);
                                replacedPolyline.Points.Add(line.StartPoint.DeepCopy());
                                replacedPolyline.Points.Add(line.EndPoint.DeepCopy());
                                List<IxtadorPoint> points = polyline.Points.DeepCopy();
                                replacedPolyline.Points.AddRange(points);
                            }
                            // Like the previous layout but without the line's end point: S, A, B,
                            // C.
                            if (closingOption == ClosingOption.NoClosingWithLine)
                            {
                                replacedPolyline = new IxtadorPolyline(IxtadorShapeType.Polyline);
                                replacedPolyline.Points.Add(line.StartPoint.DeepCopy());
                                List<IxtadorPoint> points = polyline.Points.DeepCopy();
                                replacedPolyline.Points.AddRange(points);
                            }
                        }
                        else
                        {
                            // Zero distance: the line start is put before the polyline, giving S,
                            // A, B, C whatever closingOption is.
                            replacedPolyline = new IxtadorPolyline(IxtadorShapeType.Polyline);
                            List<IxtadorPoint> points = polyline.Points.DeepCopy();
                            replacedPolyline.Points.Add(line.StartPoint.DeepCopy());
                            replacedPolyline.Points.AddRange(points);
                            // Only NoClosingWithLine goes further. CutLine receives the line end
                            // and start, the polyline's first two points, the line end again and a
                            // null float; ApplyBreakMethod then runs on the new polyline with the
                            // same break method.
                            if (closingOption == ClosingOption.NoClosingWithLine)
                            {
                                CutLine(line.EndPoint, line.StartPoint,
                                    polyline.Points[0], polyline.Points[1], line.EndPoint,
                                    new System.Nullable<float>(), progress);
                                ApplyBreakMethod(replacedPolyline, breakMethod, progress);
                            }
                        }
                    }
                    else if (breakMethod == BreakMethod.Mirroring)
                    {
                        // Mirroring tests the line's end against the second-to-last point.
                        if (distanceOfEndToPolylineEnd != 0)
                        {
                            if (closingOption == ClosingOption.NoClosing)
                            {
                                replacedPolyline = BreakPolylineTangentialAndReplaceStart(line,
                                    polyline, radius, progress, KindOfClosing.NoClosing);
                            }

                            if (closingOption == ClosingOption.BorderCutoff ||
                                (replacedPolyline == null && closingOption == ClosingOption.BorderRadius))
                            {
                                // Line start, line end, then the polyline reversed: S, E, C, B, A.
                                replacedPolyline = new IxtadorPolyline(IxtadorShapeType.Polyline);
                                replacedPolyline.Points.Add(line.StartPoint.DeepCopy());
                                replacedPolyline.Points.Add(line.EndPoint.DeepCopy());
                                List<IxtadorPoint> points = polyline.Points.DeepCopy();
                                points.Reverse();
                                replacedPolyline.Points.AddRange(points);
                            }

                            if (closingOption == ClosingOption.NoClosingWithLine)
                            {
                                // Same reversed layout without the line end: S, C, B, A.
                                replacedPolyline = new IxtadorPolyline(IxtadorShapeType.Polyline);
                                replacedPolyline.Points.Add(line.StartPoint.DeepCopy());
                                List<IxtadorPoint> points = polyline.Points.DeepCopy();
                                points.Reverse();
                                replacedPolyline.Points.AddRange(points);
                            }
                        }
                        else
                        {
                            // Zero distance: the line start is appended after the polyline, giving
                            // A, B, C, S.
                            replacedPolyline = new IxtadorPolyline(IxtadorShapeType.Polyline);
                            List<IxtadorPoint> points = polyline.Points.DeepCopy();
                            replacedPolyline.Points.AddRange(points);
                            replacedPolyline.Points.Add(line.StartPoint.DeepCopy());

                            // CutLine here takes the polyline's last and second-to-last points,
                            // with the line end and start in the same order as in the Tangential
                            // case.
                            if (closingOption == ClosingOption.NoClosingWithLine)
                            {
                                CutLine(line.EndPoint, line.StartPoint,
                                    polyline.Points[polyline.Points.Count - 1],
                                    polyline.Points[polyline.Points.Count - 2], line.EndPoint,
                                    new System.Nullable<float>(), progress);
                                ApplyBreakMethod(replacedPolyline, breakMethod, progress);
                            }
                        }
                    }

                    else if (breakMethod == BreakMethod.Rectangular)
                    {
                        // Rectangular tests the line's start against the second point and puts the
                        // line's end first in each layout.
                        if (distanceOfStartToPolylineStart != 0)
                        {
                            if (closingOption == ClosingOption.NoClosing)
                            {
                                replacedPolyline = BreakPolylineTangentialAndReplaceStart(
                                    line, polyline, radius, progress, KindOfClosing.NoClosing);
                            }
                            if (closingOption == ClosingOption.BorderCutoff ||
                                (replacedPolyline == null && closingOption == ClosingOption.BorderRadius))
                            {
                                // Line end, line start, then the polyline: E, S, A, B, C.
                                replacedPolyline = new IxtadorPolyline(IxtadorShapeType.Polyline);
                                replacedPolyline.Points.Add(line.EndPoint.DeepCopy());
                                replacedPolyline.Points.Add(line.StartPoint.DeepCopy());
                                List<IxtadorPoint> points = polyline.Points.DeepCopy();
                                replacedPolyline.Points.AddRange(points);
                            }

                            if (closingOption == ClosingOption.NoClosingWithLine)
                            {
                                // Same layout without the line start: E, A, B, C.
                                replacedPolyline = new IxtadorPolyline(IxtadorShapeType.Polyline);
                                replacedPolyline.Points.Add(line.EndPoint.DeepCopy());
                                List<IxtadorPoint> points = polyline.Points.DeepCopy();
                                replacedPolyline.Points.AddRange(points);
                            }
                        }
                        else
                        {
                            // Zero distance: E, A, B, C, whatever closingOption is.
                            replacedPolyline = new IxtadorPolyline(IxtadorShapeType.Polyline);
                            List<IxtadorPoint> brokedPoints = polyline.Points.DeepCopy();
                            replacedPolyline.Points.Add(line.EndPoint.DeepCopy());
                            replacedPolyline.Points.AddRange(brokedPoints);

                            // Compared with Tangential, CutLine's line arguments are swapped:
                            // start, end, the first two polyline points, then the line start.
                            if (closingOption == ClosingOption.NoClosingWithLine)
                            {
                                CutLine(line.StartPoint, line.EndPoint,
                                    polyline.Points[0], polyline.Points[1], line.StartPoint,
                                    default(System.Nullable<float>), progress);
                                ApplyBreakMethod(replacedPolyline, breakMethod, progress);
                            }
                        }
                    }

                    else if (breakMethod == BreakMethod.Radial)
                    {
                        // Radial tests the line's start against the second-to-last point.
                        if (distanceOfStartToPolylineEnd != 0)
                        {
                            if (closingOption == ClosingOption.NoClosing)
                            {
                                replacedPolyline = BreakPolylineTangentialAndReplaceStart(
                                    line, polyline, radius, progress, KindOfClosing.NoClosing);
                            }

                            if (closingOption == ClosingOption.BorderCutoff ||
                                (replacedPolyline == null && closingOption == ClosingOption.BorderRadius))
                            {
                                // Line end, line start, then the polyline reversed: E, S, C, B, A.
                                replacedPolyline = new IxtadorPolyline(IxtadorShapeType.Polyline);
                                replacedPolyline.Points.Add(line.EndPoint.DeepCopy());
                                replacedPolyline.Points.Add(line.StartPoint.DeepCopy());
                                List<IxtadorPoint> points = polyline.Points.DeepCopy();
                                points.Reverse();
                                replacedPolyline.Points.AddRange(points);
                            }

                            if (closingOption == ClosingOption.NoClosingWithLine)
                            {
                                // Same reversed layout without the line start: E, C, B, A.
                                replacedPolyline = new IxtadorPolyline(IxtadorShapeType.Polyline);
                                replacedPolyline.Points.Add(line.EndPoint.DeepCopy());
                                List<IxtadorPoint> points = polyline.Points.DeepCopy();
                                points.Reverse();
                                replacedPolyline.Points.AddRange(points);
                            }
                        }
                        else
                        {
                            // Zero distance: the polyline followed by the line end, giving A, B,
                            // C, E.
                            replacedPolyline = new IxtadorPolyline(IxtadorShapeType.Polyline);
                            List<IxtadorPoint> broedPoints = polyline.Points.DeepCopy();
                            replacedPolyline.Points.AddRange(broedPoints);
                            replacedPolyline.Points.Add(line.EndPoint.DeepCopy());

                            if (closingOption == ClosingOption.NoClosingWithLine)
                            {
                                // CutLine takes the line start and end, the last two polyline
                                // points from the end inward, and the line start.
                                CutLine(line.StartPoint, line.EndPoint,
                                    polyline.Points[polyline.Points.Count - 1],
                                    polyline.Points[polyline.Points.Count - 2], line.StartPoint,
                                    new System.Nullable<float>(), progress);
                                ApplyBreakMethod(replacedPolyline, breakMethod, progress);
                            }
                        }
                    }
                }
            }
            // Null when the polyline is too short or closed, when a NoClosing delegation returns
            // null, or when the option matched no layout.
            return replacedPolyline;
        }
        #endregion Methods
    }
}
