/*
 * Joins a line or a polyline with a second shape into one shape, with the branch chosen by a
 * connection value and a closing option. JoinLineWithShape reads the second shape's type through
 * XAB.A and hands the line to the join method for that type. The line joins shown here build an
 * IxtadorPolyline by adding points to it in turn. The polyline and elliptical arc join builds an
 * IxtadorPath whose subpaths list holds one polyline piece and one arc piece. In the arc and
 * polyline joins, one closing option first tries an ExtendTrimOption finder, and a null result
 * lets a second option value run the plain chaining branch. Each method passes the exception, its
 * arguments and its locals to a QJ call and then rethrows.
 */
using System;
using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using ClosingOption = Ixtador.Framework.Algorithms.ClosingOption;

namespace A
{
    internal sealed partial class ShapeGapCloser
    {
        /// <summary>
        /// Joins a polyline and an elliptical arc into one IxtadorPath. The polyline piece and the arc
        /// piece are added as subpaths in the order the connection value selects. The result is
        /// null when no branch builds a path.
        /// </summary>
        private static IxtadorShape JoinPolylineWithEllipticalArc(IxtadorPolyline polyline, IxtadorEllipticalArc arc, ShapesClosestType connection, float distance, ClosingOption closingOption, QC options)
        {
            // All locals are declared before the try and start as null or default, so the catch
            // block can pass each of them to QJ.A with whatever value it held when the exception
            // was thrown.
            IxtadorPath path = null;
            List<Subpath> subpaths = null;
            IxtadorPoint arcStart = default(IxtadorPoint);
            IxtadorPoint arcEnd = default(IxtadorPoint);
            List<IxtadorPoint> points1 = null;
            PolylineSubpath polylinePart1 = null;
            EllipticalArcSubpath arcPart1 = null;
            List<IxtadorPoint> closedPoints1 = null;
            PolylineSubpath closedPolylinePart1 = null;
            EllipticalArcSubpath closedArcPart1 = null;
            EllipticalArcSubpath arcPart2 = null;
            PolylineSubpath polylinePart2 = null;
            EllipticalArcSubpath closedArcPart2 = null;
            PolylineSubpath closedPolylinePart2 = null;
            EllipticalArcSubpath arcPart3 = null;
            PolylineSubpath polylinePart3 = null;
            EllipticalArcSubpath closedArcPart3 = null;
            PolylineSubpath closedPolylinePart3 = null;
            List<IxtadorPoint> points4 = null;
            PolylineSubpath polylinePart4 = null;
            EllipticalArcSubpath arcPart4 = null;
            List<IxtadorPoint> closedPoints4 = null;
            PolylineSubpath closedPolylinePart4 = null;
            EllipticalArcSubpath closedArcPart4 = null;

            try
            {
                path = null;
                // subpaths is created once, before any test, and only the single branch that
                // builds a path adds to it, so it ends up holding that branch's two pieces in that
                // branch's order.
                subpaths = MND.A();

                // IX.A of LW.A(polyline) must exceed RI.A(19380) and HZ.A(polyline) must be false;
                // if either test fails, no branch runs and path is returned as null.
                if (IX.A(LW.A(polyline)) > RI.A(19380))
                {
                    if (!HZ.A(polyline))
                    {
                        // Both arc points are computed before the connection test. arcStart is
                        // used by every branch that builds a path, and arcEnd only by the second
                        // and third connection branches. arcEnd is taken at ZZ.A(arc) plus
                        // XZ.A(arc), where arcStart is taken at ZZ.A(arc) alone.
                        arcStart = ShapeGapCloser.GetPointOfEllipticalArc(arc, ZZ.A(arc));
                        arcEnd = ShapeGapCloser.GetPointOfEllipticalArc(arc, ZZ.A(arc) + XZ.A(arc));

                        // connection is compared with 0 and then with three RI.A values in turn. A
                        // connection that matches none of them leaves path null.
                        if (connection == 0)
                        {
                            // FindPathShapeOfPolylineEllipticalArcExtendTrimOption is tried only
                            // under this option value, and it is passed this connection's
                            // GapClosingTypeOfLineArc value. The null test that follows handles a
                            // null result.
                            if (closingOption == (ClosingOption)RI.A(19384))
                            {
                                path = ShapeGapCloser.FindPathShapeOfPolylineEllipticalArcExtendTrimOption(polyline, arc, distance, (GapClosingTypeOfLineArc)RI.A(19388));
                            }

                            // The second test is a fallback. When the closing option is
                            // RI.A(19396) and path is still null, whether or not FindPathShapeOfPolylineEllipticalArcExtendTrimOption ran above,
                            // the joined path is built here.
                            if (closingOption == (ClosingOption)RI.A(19392) || (path is null && closingOption == (ClosingOption)RI.A(19396)))
                            {
                                // The explicit cast throws InvalidCastException if SW.A returns
                                // some other shape type, and the catch block reports that and
                                // rethrows.
                                path = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(19400));
                                points1 = TMD.A(LW.A(polyline));

                                // VMD.A is called on points1 before KW.A reads from it for DND.A,
                                // so the value handed to the path is read from points1 after that
                                // call, not from the polyline as given.
                                VMD.A(points1);

                                DND.A(path, WBB.A(KW.A(points1, RI.A(19404))));
                                // QW.A receives points1 only after KW.A has read from it for
                                // DND.A.
                                QW.A(points1, WBB.A(arcStart));

                                polylinePart1 = YMD.A(points1);

                                // In this branch the polyline piece goes into subpaths before the
                                // arc piece, and the fourth branch keeps that order. The second
                                // and third connection branches add the arc piece first.
                                KND.A(subpaths, polylinePart1);

                                // The arc piece is built from MMD.A(arc) cast back to
                                // IxtadorEllipticalArc, so that cast throws if MMD.A returns
                                // another shape type.
                                arcPart1 = LND.A((IxtadorEllipticalArc)MMD.A(arc));

                                KND.A(subpaths, arcPart1);

                                // JND.A receives the path and the whole subpaths list only after
                                // both pieces have been added.
                                JND.A(path, subpaths);
                            }
                            else if (closingOption == (ClosingOption)RI.A(19408))
                            {
                                // This option is an else branch of the combined test above, so it
                                // is checked only when that test is false.
                                path = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(19412));
                                closedPoints1 = TMD.A(LW.A(polyline));

                                // The only difference from the sequence above is this UMD.A call
                                // on closedPoints1, made before VMD.A. Every other step runs in
                                // the same order.
                                UMD.A(closedPoints1, RI.A(19416));
                                VMD.A(closedPoints1);
                                DND.A(path, WBB.A(KW.A(closedPoints1, RI.A(19420))));
                                QW.A(closedPoints1, WBB.A(arcStart));

                                closedPolylinePart1 = YMD.A(closedPoints1);

                                KND.A(subpaths, closedPolylinePart1);

                                closedArcPart1 = LND.A((IxtadorEllipticalArc)MMD.A(arc));

                                KND.A(subpaths, closedArcPart1);

                                JND.A(path, subpaths);
                            }
                        }
                        else if (connection == (ShapesClosestType)RI.A(19424))
                        {
                            if (closingOption == (ClosingOption)RI.A(19428))
                            {
                                path = ShapeGapCloser.FindPathShapeOfPolylineEllipticalArcExtendTrimOption(polyline, arc, distance, (GapClosingTypeOfLineArc)RI.A(19432));
                            }

                            if (closingOption == (ClosingOption)RI.A(19436) || (path is null && closingOption == (ClosingOption)RI.A(19440)))
                            {
                                path = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(19444));
                                // Here DND.A receives arcStart rather than a value read from the
                                // polyline points, in line with the arc-first order of this
                                // branch.
                                DND.A(path, WBB.A(arcStart));

                                arcPart2 = LND.A((IxtadorEllipticalArc)MMD.A(arc));

                                KND.A(subpaths, arcPart2);

                                // points2 is declared inside this branch, so unlike points1 and
                                // points4 it is not among the values the catch block passes to
                                // QJ.A.
                                List<IxtadorPoint> points2 = TMD.A(LW.A(polyline));

                                // arcEnd goes to QW.A before VMD.A is called on points2. The first
                                // connection branch does the opposite, calling VMD.A first and
                                // QW.A last.
                                QW.A(points2, WBB.A(arcEnd));
                                VMD.A(points2);

                                polylinePart2 = YMD.A(points2);

                                KND.A(subpaths, polylinePart2);
                                JND.A(path, subpaths);
                            }
                            else if (closingOption == (ClosingOption)RI.A(19448))
                            {
                                path = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(19452));
                                DND.A(path, WBB.A(arcStart));

                                closedArcPart2 = LND.A((IxtadorEllipticalArc)MMD.A(arc));

                                KND.A(subpaths, closedArcPart2);

                                List<IxtadorPoint> closedPoints2 = TMD.A(LW.A(polyline));

                                // The UMD.A argument is IX.A(closedPoints2) minus RI.A(19456),
                                // worked out from the list as it stands before QW.A and VMD.A are
                                // called on it.
                                UMD.A(closedPoints2, IX.A(closedPoints2) - RI.A(19456));
                                QW.A(closedPoints2, WBB.A(arcEnd));
                                VMD.A(closedPoints2);

                                closedPolylinePart2 = YMD.A(closedPoints2);

                                KND.A(subpaths, closedPolylinePart2);
                                JND.A(path, subpaths);
                            }
                        }
                        else if (connection == (ShapesClosestType)RI.A(19460))
                        {
                            if (closingOption == (ClosingOption)RI.A(19464))
                            {
                                path = ShapeGapCloser.FindPathShapeOfPolylineEllipticalArcExtendTrimOption(polyline, arc, distance, (GapClosingTypeOfLineArc)RI.A(19468));
                            }

                            if (closingOption == (ClosingOption)RI.A(19472) || (path is null && closingOption == (ClosingOption)RI.A(19476)))
                            {
                                path = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(19480));
                                DND.A(path, WBB.A(arcStart));

                                arcPart3 = LND.A((IxtadorEllipticalArc)MMD.A(arc));

                                KND.A(subpaths, arcPart3);

                                // points3 starts from HND.A rather than from TMD.A of the
                                // polyline. arcEnd is given to QW.A first, and the polyline's
                                // points are passed to RFD.A after it. No VMD.A call is made in
                                // this branch.
                                List<IxtadorPoint> points3 = HND.A();

                                QW.A(points3, WBB.A(arcEnd));
                                RFD.A(points3, TMD.A(LW.A(polyline)));

                                polylinePart3 = YMD.A(points3);

                                KND.A(subpaths, polylinePart3);
                                JND.A(path, subpaths);
                            }
                            else if (closingOption == (ClosingOption)RI.A(19484))
                            {
                                path = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(19488));
                                DND.A(path, WBB.A(arcStart));

                                closedArcPart3 = LND.A((IxtadorEllipticalArc)MMD.A(arc));

                                KND.A(subpaths, closedArcPart3);

                                List<IxtadorPoint> closedPoints3 = HND.A();

                                QW.A(closedPoints3, WBB.A(arcEnd));
                                RFD.A(closedPoints3, TMD.A(LW.A(polyline)));
                                // In this closed variant UMD.A runs last, after RFD.A, with the
                                // fixed argument RI.A(19492). The second branch's closed variant
                                // instead passes a value worked out from IX.A before its other
                                // calls.
                                UMD.A(closedPoints3, RI.A(19492));

                                closedPolylinePart3 = YMD.A(closedPoints3);

                                KND.A(subpaths, closedPolylinePart3);
                                JND.A(path, subpaths);
                            }
                        }
                        else if (connection == (ShapesClosestType)RI.A(19496))
                        {
                            if (closingOption == (ClosingOption)RI.A(19500))
                            {
                                path = ShapeGapCloser.FindPathShapeOfPolylineEllipticalArcExtendTrimOption(polyline, arc, distance, (GapClosingTypeOfLineArc)RI.A(19504));
                            }

                            if (closingOption == (ClosingOption)RI.A(19508) || (path is null && closingOption == (ClosingOption)RI.A(19512)))
                            {
                                path = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(19516));
                                // The steps follow the first connection branch, but VMD.A is not
                                // called on points4.
                                points4 = TMD.A(LW.A(polyline));

                                DND.A(path, WBB.A(KW.A(points4, RI.A(19520))));
                                QW.A(points4, WBB.A(arcStart));

                                polylinePart4 = YMD.A(points4);

                                KND.A(subpaths, polylinePart4);

                                arcPart4 = LND.A((IxtadorEllipticalArc)MMD.A(arc));

                                KND.A(subpaths, arcPart4);
                                JND.A(path, subpaths);
                            }
                            else if (closingOption == (ClosingOption)RI.A(19524))
                            {
                                path = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(19528));
                                closedPoints4 = TMD.A(LW.A(polyline));

                                // UMD.A is called with IX.A(closedPoints4) minus RI.A(19532)
                                // before KW.A reads from the list for DND.A, so that read sees the
                                // list as it stands after the UMD.A call.
                                UMD.A(closedPoints4, IX.A(closedPoints4) - RI.A(19532));
                                DND.A(path, WBB.A(KW.A(closedPoints4, RI.A(19536))));
                                QW.A(closedPoints4, WBB.A(arcStart));

                                closedPolylinePart4 = YMD.A(closedPoints4);

                                KND.A(subpaths, closedPolylinePart4);

                                closedArcPart4 = LND.A((IxtadorEllipticalArc)MMD.A(arc));

                                KND.A(subpaths, closedArcPart4);
                                JND.A(path, subpaths);
                            }
                        }
                    }
                }

                // path is returned as the branch that ran left it. It is null when the guards
                // fail, when connection matches no branch, or when no option test either builds or
                // finds a path.
                return path;
            }
            catch (Exception ex)
            {
                // Every argument and every local declared before the try is passed to QJ.A in
                // declaration order. The bare throw then rethrows the original exception with its
                // stack trace intact.
                QJ.A(ex, new object[]
                {
                    polyline, arc, connection, distance, closingOption, options, path, subpaths, arcStart, arcEnd,
                    points1, polylinePart1, arcPart1, closedPoints1, closedPolylinePart1, closedArcPart1,
                    arcPart2, polylinePart2, closedArcPart2, closedPolylinePart2,
                    arcPart3, polylinePart3, closedArcPart3, closedPolylinePart3,
                    points4, polylinePart4, arcPart4, closedPoints4, closedPolylinePart4, closedArcPart4
                });
                throw;
            }
        }

        /// <summary>
        /// The shape is routed by its type. XAB.A(shape) minus RI.A(19664) selects a join method,
        /// and shape is cast to that method's parameter type. JoinLineWithBezierPath is the only
        /// target that is not given distance.
        /// </summary>
        private static IxtadorShape JoinLineWithShape(IxtadorLine line, IxtadorShape shape, ShapesClosestType connection, float distance, ClosingOption closingOption, QC options)
        {
            IxtadorShapeType shapeType = default(IxtadorShapeType);

            try
            {
                // shapeType is kept in a local outside the switch so the catch can report it. It
                // stays at its default if XAB.A itself throws.
                shapeType = XAB.A(shape);

                // Example: if (int)shapeType equals RI.A(19664) plus 2, the case is 2 and
                // JoinLineWithLine runs. An offset of 3, a negative offset, or one above 5 returns
                // null without calling any join.
                switch ((int)shapeType - RI.A(19664))
                {
                    case 2:
                        // Each cast throws InvalidCastException if shape is not of the target
                        // type, and the catch below reports it and rethrows.
                        return ShapeGapCloser.JoinLineWithLine(line, (IxtadorLine)shape, connection, distance, closingOption, options);
                    case 0:
                        return ShapeGapCloser.JoinLineWithPolyline(line, (IxtadorPolyline)shape, connection, distance, closingOption, options);
                    case 1:
                        return ShapeGapCloser.JoinLineWithEllipticalArc(line, (IxtadorEllipticalArc)shape, connection, distance, closingOption, options);
                    case 5:
                        return ShapeGapCloser.JoinLineWithBezierPath(line, (IxtadorBezierPath)shape, connection, closingOption, options);
                    case 4:
                        return ShapeGapCloser.JoinLineWithPath(line, (IxtadorPath)shape, connection, distance, closingOption, options);
                    default:
                        return null;
                }
            }
            catch (Exception ex)
            {
                // Unlike the other methods, this one reports through QJ.D with the values passed
                // as separate arguments rather than in an object array.
                QJ.D(ex, line, shape, connection, distance, closingOption, options, shapeType);
                throw;
            }
        }

        /// <summary>
        /// Joins a line and a polyline into one IxtadorPolyline, or returns null when the polyline
        /// fails the count or HZ.A test, or when no connection branch matches.
        /// </summary>
        private static IxtadorShape JoinLineWithPolyline(IxtadorLine line, IxtadorPolyline polyline, ShapesClosestType connection, float distance, ClosingOption closingOption, QC options)
        {
            // As in the other joins, every local starts at its default outside the try so the
            // catch can report its value at the moment of failure.
            IxtadorPolyline result = null;
            float gap1 = 0f;
            float gap2 = 0f;
            float gap3 = 0f;
            float gap4 = 0f;
            List<IxtadorPoint> joinedPoints1 = null;
            List<IxtadorPoint> closedPoints1 = null;
            List<IxtadorPoint> separatePoints1 = null;
            float? emptyValue = null;
            List<IxtadorPoint> joinedPoints2 = null;
            List<IxtadorPoint> closedPoints2 = null;
            List<IxtadorPoint> separatePoints2 = null;
            List<IxtadorPoint> joinedPoints3 = null;
            List<IxtadorPoint> closedPoints3 = null;
            List<IxtadorPoint> separatePoints3 = null;
            List<IxtadorPoint> joinedPoints4 = null;
            List<IxtadorPoint> closedPoints4 = null;
            List<IxtadorPoint> separatePoints4 = null;

            try
            {
                result = null;

                // This is the same guard as in JoinPolylineWithEllipticalArc, with its own RI.A
                // threshold. A polyline that fails it gives a null result.
                if (IX.A(LW.A(polyline)) > RI.A(19668))
                {
                    if (!HZ.A(polyline))
                    {
                        // All four gaps are computed before the connection test. Each one passes
                        // MZ.A(line) or KZ.A(line) to ACB.A with a KW.A read of LW.A(polyline).
                        // Each connection branch reads only its own gap: gap1 for connection 0,
                        // then gap2, gap3 and gap4 for the next three values.
                        gap1 = ACB.A(MZ.A(line), KW.A(LW.A(polyline), RI.A(19672)));
                        gap2 = ACB.A(MZ.A(line), KW.A(LW.A(polyline), IX.A(LW.A(polyline)) - RI.A(19676)));
                        gap3 = ACB.A(KZ.A(line), KW.A(LW.A(polyline), RI.A(19680)));
                        gap4 = ACB.A(KZ.A(line), KW.A(LW.A(polyline), IX.A(LW.A(polyline)) - RI.A(19684)));

                        if (connection == 0)
                        {
                            // A gap equal to the RI.eiu value takes the else branch, where the
                            // points are chained without the ShapeGapCloser.A attempt.
                            if (gap1 != RI.eiu(19688))
                            {
                                // Under this option
                                // FindPolylineShapeOfLinePolylineExtendTrimOption is tried first.
                                // Unlike the path finder in the arc join, it also receives
                                // options.
                                if (closingOption == (ClosingOption)RI.A(19692))
                                {
                                    result = ShapeGapCloser.FindPolylineShapeOfLinePolylineExtendTrimOption(line, polyline, distance, options, (GapClosingTypeOfLineArc)RI.A(19696));
                                }

                                // The combined test mirrors the one in the arc join. A null result
                                // under RI.A(19704) leads to chaining KZ.A(line), then MZ.A(line),
                                // then the polyline's points into result.
                                if (closingOption == (ClosingOption)RI.A(19700) || (result is null && closingOption == (ClosingOption)RI.A(19704)))
                                {
                                    result = (IxtadorPolyline)SW.A((IxtadorShapeType)RI.A(19708));
                                    QW.A(LW.A(result), WBB.A(KZ.A(line)));
                                    QW.A(LW.A(result), WBB.A(MZ.A(line)));

                                    joinedPoints1 = TMD.A(LW.A(polyline));

                                    RFD.A(LW.A(result), joinedPoints1);
                                }

                                // This is a separate if, not an else if, so it is tested even
                                // after the branches above have run. When its value matches,
                                // result is replaced by a new polyline holding only KZ.A(line)
                                // followed by the polyline's points.
                                if (closingOption == (ClosingOption)RI.A(19712))
                                {
                                    result = (IxtadorPolyline)SW.A((IxtadorShapeType)RI.A(19716));
                                    QW.A(LW.A(result), WBB.A(KZ.A(line)));

                                    closedPoints1 = TMD.A(LW.A(polyline));

                                    RFD.A(LW.A(result), closedPoints1);
                                }
                            }
                            else
                            {
                                // In the equal-gap case result is created before any option is
                                // tested. It gets KZ.A(line) followed by the polyline's points,
                                // without MZ.A(line), whatever the closing option.
                                result = (IxtadorPolyline)SW.A((IxtadorShapeType)RI.A(19720));

                                separatePoints1 = TMD.A(LW.A(polyline));

                                QW.A(LW.A(result), WBB.A(KZ.A(line)));
                                RFD.A(LW.A(result), separatePoints1);

                                // The return value of the ShapeGapCloser.A call below is not used. emptyValue
                                // is reset to null before every such call, so a null float? is
                                // always passed.
                                if (closingOption == (ClosingOption)RI.A(19724))
                                {
                                    emptyValue = null;
                                    ShapeGapCloser.A(MZ.A(line), KZ.A(line), KW.A(LW.A(polyline), RI.A(19728)), KW.A(LW.A(polyline), RI.A(19732)), MZ.A(line), emptyValue, options);
                                    // ShapeGapCloser.A(result, connection, options) is called only
                                    // under this option. Under any other option, result is
                                    // returned exactly as chained above.
                                    ShapeGapCloser.A(result, connection, options);
                                }
                            }
                        }
                        else if (connection == (ShapesClosestType)RI.A(19736))
                        {
                            if (gap2 != RI.eiu(19740))
                            {
                                if (closingOption == (ClosingOption)RI.A(19744))
                                {
                                    result = ShapeGapCloser.FindPolylineShapeOfLinePolylineExtendTrimOption(line, polyline, distance, options, (GapClosingTypeOfLineArc)RI.A(19748));
                                }

                                if (closingOption == (ClosingOption)RI.A(19752) || (result is null && closingOption == (ClosingOption)RI.A(19756)))
                                {
                                    result = (IxtadorPolyline)SW.A((IxtadorShapeType)RI.A(19760));
                                    QW.A(LW.A(result), WBB.A(KZ.A(line)));
                                    QW.A(LW.A(result), WBB.A(MZ.A(line)));

                                    joinedPoints2 = TMD.A(LW.A(polyline));

                                    // The second connection differs from the first only in reading
                                    // gap2 and in calling VMD.A on joinedPoints2 before RFD.A adds
                                    // those points to result.
                                    VMD.A(joinedPoints2);
                                    RFD.A(LW.A(result), joinedPoints2);
                                }

                                if (closingOption == (ClosingOption)RI.A(19764))
                                {
                                    result = (IxtadorPolyline)SW.A((IxtadorShapeType)RI.A(19768));
                                    QW.A(LW.A(result), WBB.A(KZ.A(line)));

                                    closedPoints2 = TMD.A(LW.A(polyline));

                                    VMD.A(closedPoints2);
                                    RFD.A(LW.A(result), closedPoints2);
                                }
                            }
                            else
                            {
                                result = (IxtadorPolyline)SW.A((IxtadorShapeType)RI.A(19772));

                                separatePoints2 = TMD.A(LW.A(polyline));

                                // In the equal-gap case the order is reversed. The polyline's
                                // points go in through RFD.A first, and KZ.A(line) is added after
                                // them.
                                RFD.A(LW.A(result), separatePoints2);
                                QW.A(LW.A(result), WBB.A(KZ.A(line)));

                                if (closingOption == (ClosingOption)RI.A(19776))
                                {
                                    emptyValue = null;
                                    // The two KW.A reads here take IX.A(LW.A(polyline)) minus an
                                    // RI.A value, where the first connection passed fixed RI.A
                                    // arguments.
                                    ShapeGapCloser.A(MZ.A(line), KZ.A(line), KW.A(LW.A(polyline), IX.A(LW.A(polyline)) - RI.A(19780)), KW.A(LW.A(polyline), IX.A(LW.A(polyline)) - RI.A(19784)), MZ.A(line), emptyValue, options);
                                    ShapeGapCloser.A(result, connection, options);
                                }
                            }
                        }
                        else if (connection == (ShapesClosestType)RI.A(19788))
                        {
                            if (gap3 != RI.eiu(19792))
                            {
                                if (closingOption == (ClosingOption)RI.A(19796))
                                {
                                    result = ShapeGapCloser.FindPolylineShapeOfLinePolylineExtendTrimOption(line, polyline, distance, options, (GapClosingTypeOfLineArc)RI.A(19800));
                                }

                                if (closingOption == (ClosingOption)RI.A(19804) || (result is null && closingOption == (ClosingOption)RI.A(19808)))
                                {
                                    result = (IxtadorPolyline)SW.A((IxtadorShapeType)RI.A(19812));
                                    // The third and fourth connections add MZ.A(line) and then
                                    // KZ.A(line), the reverse of the order used by the first two
                                    // connections.
                                    QW.A(LW.A(result), WBB.A(MZ.A(line)));
                                    QW.A(LW.A(result), WBB.A(KZ.A(line)));

                                    joinedPoints3 = TMD.A(LW.A(polyline));

                                    RFD.A(LW.A(result), joinedPoints3);
                                }

                                if (closingOption == (ClosingOption)RI.A(19816))
                                {
                                    result = (IxtadorPolyline)SW.A((IxtadorShapeType)RI.A(19820));
                                    // This single-point variant keeps MZ.A(line), where the first
                                    // connection's variant keeps KZ.A(line).
                                    QW.A(LW.A(result), WBB.A(MZ.A(line)));

                                    closedPoints3 = TMD.A(LW.A(polyline));

                                    RFD.A(LW.A(result), closedPoints3);
                                }
                            }
                            else
                            {
                                result = (IxtadorPolyline)SW.A((IxtadorShapeType)RI.A(19824));

                                separatePoints3 = TMD.A(LW.A(polyline));

                                QW.A(LW.A(result), WBB.A(MZ.A(line)));
                                RFD.A(LW.A(result), separatePoints3);

                                if (closingOption == (ClosingOption)RI.A(19828))
                                {
                                    emptyValue = null;
                                    // KZ.A(line) is passed first and again as the fifth argument,
                                    // in the places where the first connection passes MZ.A(line).
                                    ShapeGapCloser.A(KZ.A(line), MZ.A(line), KW.A(LW.A(polyline), RI.A(19832)), KW.A(LW.A(polyline), RI.A(19836)), KZ.A(line), emptyValue, options);
                                    ShapeGapCloser.A(result, connection, options);
                                }
                            }
                        }
                        else if (connection == (ShapesClosestType)RI.A(19840))
                        {
                            if (gap4 != RI.eiu(19844))
                            {
                                if (closingOption == (ClosingOption)RI.A(19848))
                                {
                                    result = ShapeGapCloser.FindPolylineShapeOfLinePolylineExtendTrimOption(line, polyline, distance, options, (GapClosingTypeOfLineArc)RI.A(19852));
                                }

                                if (closingOption == (ClosingOption)RI.A(19856) || (result is null && closingOption == (ClosingOption)RI.A(19860)))
                                {
                                    result = (IxtadorPolyline)SW.A((IxtadorShapeType)RI.A(19864));
                                    QW.A(LW.A(result), WBB.A(MZ.A(line)));
                                    QW.A(LW.A(result), WBB.A(KZ.A(line)));

                                    joinedPoints4 = TMD.A(LW.A(polyline));

                                    // As in the second connection, VMD.A runs on joinedPoints4
                                    // before RFD.A adds those points to result.
                                    VMD.A(joinedPoints4);
                                    RFD.A(LW.A(result), joinedPoints4);
                                }

                                if (closingOption == (ClosingOption)RI.A(19868))
                                {
                                    result = (IxtadorPolyline)SW.A((IxtadorShapeType)RI.A(19872));
                                    QW.A(LW.A(result), WBB.A(MZ.A(line)));

                                    closedPoints4 = TMD.A(LW.A(polyline));

                                    VMD.A(closedPoints4);
                                    RFD.A(LW.A(result), closedPoints4);
                                }
                            }
                            else
                            {
                                result = (IxtadorPolyline)SW.A((IxtadorShapeType)RI.A(19876));

                                separatePoints4 = TMD.A(LW.A(polyline));

                                // The polyline's points come first and MZ.A(line) is added after
                                // them, mirroring the equal-gap case of the second connection.
                                RFD.A(LW.A(result), separatePoints4);
                                QW.A(LW.A(result), WBB.A(MZ.A(line)));

                                if (closingOption == (ClosingOption)RI.A(19880))
                                {
                                    emptyValue = null;
                                    ShapeGapCloser.A(KZ.A(line), MZ.A(line), KW.A(LW.A(polyline), IX.A(LW.A(polyline)) - RI.A(19884)), KW.A(LW.A(polyline), IX.A(LW.A(polyline)) - RI.A(19888)), KZ.A(line), emptyValue, options);
                                    ShapeGapCloser.A(result, connection, options);
                                }
                            }
                        }
                    }
                }

                // In the equal-gap branches result is never null, because it is created before any
                // option is tested. Elsewhere it can be null when a guard fails, when connection
                // matches nothing, or when no option test builds or finds a polyline.
                return result;
            }
            catch (Exception ex)
            {
                // The report array groups the locals by connection branch, so at most one branch's
                // group can hold non-null points.
                QJ.A(ex, new object[]
                {
                    line, polyline, connection, distance, closingOption, options, result, gap1, gap2, gap3, gap4,
                    joinedPoints1, closedPoints1, separatePoints1, emptyValue,
                    joinedPoints2, closedPoints2, separatePoints2,
                    joinedPoints3, closedPoints3, separatePoints3,
                    joinedPoints4, closedPoints4, separatePoints4
                });
                throw;
            }
        }

        /// <summary>
        /// Joins two lines into one IxtadorPolyline. Unlike the other overloads, the result is never
        /// null.
        /// </summary>
        private static IxtadorShape JoinLineWithLine(IxtadorLine line, IxtadorLine other, ShapesClosestType connection, float distance, ClosingOption closingOption, QC options)
        {
            // The four distances combine MZ.A or KZ.A of line with MZ.A or KZ.A of other. Each
            // connection branch reads only one of them.
            float firstToFirst = 0f;
            float firstToSecond = 0f;
            float secondToFirst = 0f;
            float secondToSecond = 0f;
            IxtadorPolyline result = null;
            float? emptyValue = null;

            try
            {
                firstToFirst = ACB.A(MZ.A(line), MZ.A(other));
                firstToSecond = ACB.A(MZ.A(line), KZ.A(other));
                secondToFirst = ACB.A(KZ.A(line), MZ.A(other));
                secondToSecond = ACB.A(KZ.A(line), KZ.A(other));

                // The result exists before any branch runs. A connection value that matches no
                // branch returns it with no points added by the branches, after the final ShapeGapCloser.A
                // call.
                result = (IxtadorPolyline)SW.A((IxtadorShapeType)RI.A(19992));

                // Every connection branch follows the same pattern. Two points of line are added,
                // the options may add a middle point or call a helper, and one point of other is
                // always added last.
                if (connection == 0)
                {
                    // For connection 0 the chain is KZ.A(line), MZ.A(line), an optional middle
                    // point, then KZ.A(other).
                    QW.A(LW.A(result), WBB.A(KZ.A(line)));
                    QW.A(LW.A(result), WBB.A(MZ.A(line)));

                    // When firstToFirst differs from RI.eiu(19996), the option decides what
                    // happens. One value calls the seven-argument ShapeGapCloser.A overload that
                    // receives distance and result, another adds MZ.A(other) directly, and any
                    // other value adds nothing in the middle.
                    if (firstToFirst != RI.eiu(19996))
                    {
                        if (closingOption == (ClosingOption)RI.A(20000))
                        {
                            ShapeGapCloser.A(MZ.A(line), KZ.A(line), MZ.A(other), KZ.A(other), distance, options, result);
                        }
                        else if (closingOption == (ClosingOption)RI.A(20004))
                        {
                            // Example: with connection 0, firstToFirst not equal to RI.eiu(19996)
                            // and this option, the points added are KZ.A(line), MZ.A(line),
                            // MZ.A(other) and then KZ.A(other), four in all.
                            QW.A(LW.A(result), WBB.A(MZ.A(other)));
                        }
                    }
                    else if (closingOption == (ClosingOption)RI.A(20008))
                    {
                        // When the distance equals RI.eiu(19996), only the option RI.A(20008) does
                        // anything here. Apart from the final point, no point of other is added.
                        emptyValue = null;
                        ShapeGapCloser.A(MZ.A(line), KZ.A(line), MZ.A(other), KZ.A(other), MZ.A(line), emptyValue, options);
                        // This ShapeGapCloser.A call is made inside the branch and again after the connection
                        // branches, so on this path it runs twice.
                        ShapeGapCloser.A(result, connection, options);
                    }

                    QW.A(LW.A(result), WBB.A(KZ.A(other)));
                }
                else if (connection == (ShapesClosestType)RI.A(20012))
                {
                    // The second connection adds the points of line in the same order as the first
                    // but uses other in reverse. KZ.A(other) is the middle candidate and
                    // MZ.A(other) comes last.
                    QW.A(LW.A(result), WBB.A(KZ.A(line)));
                    QW.A(LW.A(result), WBB.A(MZ.A(line)));

                    if (firstToSecond != RI.eiu(20016))
                    {
                        if (closingOption == (ClosingOption)RI.A(20020))
                        {
                            ShapeGapCloser.A(MZ.A(line), KZ.A(line), KZ.A(other), MZ.A(other), distance, options, result);
                        }
                        else if (closingOption == (ClosingOption)RI.A(20024))
                        {
                            QW.A(LW.A(result), WBB.A(KZ.A(other)));
                        }
                    }
                    else if (closingOption == (ClosingOption)RI.A(20028))
                    {
                        emptyValue = null;
                        ShapeGapCloser.A(MZ.A(line), KZ.A(line), KZ.A(other), MZ.A(other), MZ.A(line), emptyValue, options);
                        ShapeGapCloser.A(result, connection, options);
                    }

                    QW.A(LW.A(result), WBB.A(MZ.A(other)));
                }
                else if (connection == (ShapesClosestType)RI.A(20032))
                {
                    // The third and fourth connections add MZ.A(line) before KZ.A(line), and their
                    // helper calls pass KZ.A(line) first and MZ.A(line) second.
                    QW.A(LW.A(result), WBB.A(MZ.A(line)));
                    QW.A(LW.A(result), WBB.A(KZ.A(line)));

                    if (secondToFirst != RI.eiu(20036))
                    {
                        if (closingOption == (ClosingOption)RI.A(20040))
                        {
                            ShapeGapCloser.A(KZ.A(line), MZ.A(line), MZ.A(other), KZ.A(other), distance, options, result);
                        }
                        else if (closingOption == (ClosingOption)RI.A(20044))
                        {
                            QW.A(LW.A(result), WBB.A(MZ.A(other)));
                        }
                    }
                    else if (closingOption == (ClosingOption)RI.A(20048))
                    {
                        emptyValue = null;
                        ShapeGapCloser.A(KZ.A(line), MZ.A(line), MZ.A(other), KZ.A(other), KZ.A(line), emptyValue, options);
                        ShapeGapCloser.A(result, connection, options);
                    }

                    QW.A(LW.A(result), WBB.A(KZ.A(other)));
                }
                else if (connection == (ShapesClosestType)RI.A(20052))
                {
                    // In the fourth connection the middle candidate is KZ.A(other) and the final
                    // point is MZ.A(other).
                    QW.A(LW.A(result), WBB.A(MZ.A(line)));
                    QW.A(LW.A(result), WBB.A(KZ.A(line)));

                    if (secondToSecond != RI.eiu(20056))
                    {
                        if (closingOption == (ClosingOption)RI.A(20060))
                        {
                            ShapeGapCloser.A(KZ.A(line), MZ.A(line), KZ.A(other), MZ.A(other), distance, options, result);
                        }
                        else if (closingOption == (ClosingOption)RI.A(20064))
                        {
                            QW.A(LW.A(result), WBB.A(KZ.A(other)));
                        }
                    }
                    else if (closingOption == (ClosingOption)RI.A(20068))
                    {
                        emptyValue = null;
                        ShapeGapCloser.A(KZ.A(line), MZ.A(line), KZ.A(other), MZ.A(other), KZ.A(line), emptyValue, options);
                        ShapeGapCloser.A(result, connection, options);
                    }

                    QW.A(LW.A(result), WBB.A(MZ.A(other)));
                }

                // This call runs for every connection value, including one that matched no branch,
                // so result always goes through it before it is returned.
                ShapeGapCloser.A(result, connection, options);

                return result;
            }
            catch (Exception ex)
            {
                QJ.A(ex, new object[]
                {
                    line, other, connection, distance, closingOption, options,
                    firstToFirst, firstToSecond, secondToFirst, secondToSecond, result, emptyValue
                });
                // After QJ.A has received the arguments, the four distances, result and
                // emptyValue, the bare throw passes the original exception on to the caller.
                throw;
            }
        }
    }
}
