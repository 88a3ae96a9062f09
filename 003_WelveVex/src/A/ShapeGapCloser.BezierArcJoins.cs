/*
 * Joins two open shapes into one IxtadorPath that runs from a chosen start point through the first
 * shape, across the gap, and through the second. ShapesClosestType picks which ends meet and in
 * what order. ClosingOption picks how the ends meet: a two-point polyline connector, a PND.A call
 * on the two touching points, a path from ShapeGapCloser.A, or an arc point added to a
 * neighbouring polyline. JoinEllipticalArcWithShape dispatches on the other shape's type to the
 * join methods. The three builder methods return null when a guard fails or no branch matches. On
 * failure each one records its parameters and locals and rethrows.
 */
using System.Collections.Generic;
using ixtador = Ixtador.Framework.Shapes;
using gsy = Ixtador.Framework.Shapes;

namespace A
{
    internal sealed partial class ShapeGapCloser
    {
         /// <summary>
         /// Reads both point lists with OO.A and picks endpoints by position. The outer arm is
         /// chosen by direction and the inner arm by closingOption. One closingOption pair adds a
         /// two-point connector between the touching ends. The remaining handled value adds none
         /// and calls PND.A on points of the two copies instead. context is not read on the success
         /// path; it only goes into the failure record.
         /// </summary>
         private static gsy.IxtadorShape JoinBezierPathWithBezierpath(gsy.IxtadorBezierPath first, gsy.IxtadorBezierPath second, ShapesClosestType direction, Ixtador.Framework.Algorithms.ClosingOption closingOption, QC context)
        {
            // Every local is declared before the try and set to default so the catch block can
            // read each one. Any local not yet reached when an exception occurs is recorded with
            // its default value.
            gsy.IxtadorPath path = default(gsy.IxtadorPath);
            IList<ixtador::IxtadorPoint> firstPoints = default(IList<ixtador::IxtadorPoint>);
            IList<ixtador::IxtadorPoint> secondPoints = default(IList<ixtador::IxtadorPoint>);
            ixtador::IxtadorPoint firstStart = default(ixtador::IxtadorPoint);
            ixtador::IxtadorPoint firstEnd = default(ixtador::IxtadorPoint);
            ixtador::IxtadorPoint secondStart = default(ixtador::IxtadorPoint);
            ixtador::IxtadorPoint secondEnd = default(ixtador::IxtadorPoint);
            List<ixtador::IxtadorPoint> connectorPoints = default(List<ixtador::IxtadorPoint>);
            List<ixtador::Subpath> subpaths = default(List<ixtador::Subpath>);
            ixtador::IxtadorBezierPath firstCopy = default(ixtador::IxtadorBezierPath);
            ixtador::IxtadorBezierPath secondCopy = default(ixtador::IxtadorBezierPath);
            List<ixtador::Subpath> firstSubpaths = default(List<ixtador::Subpath>);
            List<ixtador::Subpath> secondSubpaths = default(List<ixtador::Subpath>);
            ixtador::PolylineSubpath connector0 = default(ixtador::PolylineSubpath);
            ixtador::PolylineSubpath connector1 = default(ixtador::PolylineSubpath);
            ixtador::PolylineSubpath connector2 = default(ixtador::PolylineSubpath);
            ixtador::PolylineSubpath connector3 = default(ixtador::PolylineSubpath);
            try
            {
                // null stays the result unless an arm below assigns path, so short point lists, an
                // unmatched direction or an unmatched closingOption all return null at the end.
                path = null;
                firstPoints = OO.A(first);
                secondPoints = OO.A(second);

                // The endpoint reads below use YBB.A's result minus a constant as an index. They
                // run only after both length checks pass; if either list fails its check, nothing
                // is read and null is returned.
                if (YBB.A(firstPoints) > RI.A(21680))
                {
                    if (YBB.A(secondPoints) > RI.A(21684))
                    {
                        // The start points are read at a fixed position, and the end points at a
                        // position counted back from the end of each list, so the same code works
                        // for lists of any length that pass the guards.
                        firstStart = XBB.A(firstPoints, RI.A(21688));
                        firstEnd = XBB.A(firstPoints, YBB.A(firstPoints) - RI.A(21692));
                        secondStart = XBB.A(secondPoints, RI.A(21696));
                        secondEnd = XBB.A(secondPoints, YBB.A(secondPoints) - RI.A(21700));
                        // Both lists are created fresh on each call and only one arm runs, so
                        // connectorPoints holds exactly the two points added in whichever
                        // connector arm is taken.
                        connectorPoints = HND.A();
                        subpaths = MND.A();

                        // direction is compared as an int, the first arm against the literal 0 and
                        // the others against RI.A values. Because this is an else-if chain, at
                        // most one arm runs per call.
                        if ((int)direction == 0)
                        {
                            // Two closingOption values share the connector build. The value tested
                            // at the else-if takes the no-connector build, and any other value
                            // leaves path null.
                            if ((int)closingOption == RI.A(21704) || (int)closingOption == RI.A(21708))
                            {
                                // SW.A's result is cast to IxtadorPath. If it is any other shape
                                // the cast throws InvalidCastException, which the catch records
                                // and rethrows.
                                path = (gsy.IxtadorPath)SW.A((gsy.IxtadorShapeType)RI.A(21712));
                                // This branch copies first with ShapeGapCloser.B while the other pieces go
                                // through MMD.A. The outline starts at firstEnd and the join
                                // leaves from firstStart, so the subpaths taken from firstCopy
                                // must carry the outline between those two points.
                                firstCopy = ShapeGapCloser.B(first);
                                firstSubpaths = ShapeGapCloser.A(firstCopy);
                                OND.A(subpaths, firstSubpaths);
                                // The order of the OND.A and KND.A calls is the order the pieces
                                // reach JND.A: first's subpaths, then the connector from
                                // firstStart to secondStart, then second's subpaths.
                                QW.A(connectorPoints, WBB.A(firstStart));
                                QW.A(connectorPoints, WBB.A(secondStart));
                                connector0 = YMD.A(connectorPoints);
                                KND.A(subpaths, connector0);
                                secondCopy = (ixtador::IxtadorBezierPath)MMD.A(second);
                                secondSubpaths = ShapeGapCloser.A(secondCopy);
                                OND.A(subpaths, secondSubpaths);
                                // DND.A receives firstEnd as it is, whereas connector points pass
                                // through WBB.A first. DND.A runs before JND.A hands over the
                                // assembled list.
                                DND.A(path, firstEnd);
                                JND.A(path, subpaths);
                            }
                            else if ((int)closingOption == RI.A(21716))
                            {
                                // With this option no connector is built, so the two copies'
                                // subpaths go into the list back to back.
                                path = (gsy.IxtadorPath)SW.A((gsy.IxtadorShapeType)RI.A(21720));
                                firstCopy = ShapeGapCloser.B(first);
                                firstSubpaths = ShapeGapCloser.A(firstCopy);
                                OND.A(subpaths, firstSubpaths);
                                secondCopy = (ixtador::IxtadorBezierPath)MMD.A(second);
                                // PND.A is given points read from the copies, not from first and
                                // second, and is called before ShapeGapCloser.A(secondCopy).
                                // Moving it after that call would let the subpaths be built
                                // without it. The first argument is at a fixed position in
                                // secondCopy; the second is counted back from the end of
                                // firstCopy's points.
                                PND.A(XBB.A(OO.A(secondCopy), RI.A(21724)), XBB.A(OO.A(firstCopy), YBB.A(OO.A(firstCopy)) - RI.A(21728)));
                                secondSubpaths = ShapeGapCloser.A(secondCopy);
                                OND.A(subpaths, secondSubpaths);
                                DND.A(path, firstEnd);
                                JND.A(path, subpaths);
                            }
                        }
                        else if ((int)direction == RI.A(21732))
                        {
                            // Second arm: second is drawn before first, the connector runs from
                            // secondEnd to firstStart, and the path is seeded with secondStart.
                            // Both copies come from MMD.A here.
                            if ((int)closingOption == RI.A(21736) || (int)closingOption == RI.A(21740))
                            {
                                path = (gsy.IxtadorPath)SW.A((gsy.IxtadorShapeType)RI.A(21744));
                                secondCopy = (ixtador::IxtadorBezierPath)MMD.A(second);
                                secondSubpaths = ShapeGapCloser.A(secondCopy);
                                OND.A(subpaths, secondSubpaths);
                                QW.A(connectorPoints, WBB.A(secondEnd));
                                QW.A(connectorPoints, WBB.A(firstStart));
                                connector1 = YMD.A(connectorPoints);
                                KND.A(subpaths, connector1);
                                firstCopy = (ixtador::IxtadorBezierPath)MMD.A(first);
                                firstSubpaths = ShapeGapCloser.A(firstCopy);
                                OND.A(subpaths, firstSubpaths);
                                // The path is seeded with secondStart because second's subpaths
                                // come first in the list.
                                DND.A(path, secondStart);
                                JND.A(path, subpaths);
                            }
                            else if ((int)closingOption == RI.A(21748))
                            {
                                path = (gsy.IxtadorPath)SW.A((gsy.IxtadorShapeType)RI.A(21752));
                                secondCopy = (ixtador::IxtadorBezierPath)MMD.A(second);
                                secondSubpaths = ShapeGapCloser.A(secondCopy);
                                OND.A(subpaths, secondSubpaths);
                                firstCopy = (ixtador::IxtadorBezierPath)MMD.A(first);
                                // The roles are swapped from the first arm. PND.A gets a
                                // fixed-position point of firstCopy and a point counted back from
                                // the end of secondCopy, because the gap is now between second's
                                // tail and first's head.
                                PND.A(XBB.A(OO.A(firstCopy), RI.A(21756)), XBB.A(OO.A(secondCopy), YBB.A(OO.A(secondCopy)) - RI.A(21760)));
                                firstSubpaths = ShapeGapCloser.A(firstCopy);
                                OND.A(subpaths, firstSubpaths);
                                DND.A(path, secondStart);
                                JND.A(path, subpaths);
                            }
                        }
                        else if ((int)direction == RI.A(21764))
                        {
                            // Third arm: first is drawn first, the connector runs from firstEnd to
                            // secondStart, and the path is seeded with firstStart.
                            if ((int)closingOption == RI.A(21768) || (int)closingOption == RI.A(21772))
                            {
                                path = (gsy.IxtadorPath)SW.A((gsy.IxtadorShapeType)RI.A(21776));
                                firstCopy = (ixtador::IxtadorBezierPath)MMD.A(first);
                                firstSubpaths = ShapeGapCloser.A(firstCopy);
                                OND.A(subpaths, firstSubpaths);
                                QW.A(connectorPoints, WBB.A(firstEnd));
                                QW.A(connectorPoints, WBB.A(secondStart));
                                connector2 = YMD.A(connectorPoints);
                                KND.A(subpaths, connector2);
                                secondCopy = (ixtador::IxtadorBezierPath)MMD.A(second);
                                secondSubpaths = ShapeGapCloser.A(secondCopy);
                                OND.A(subpaths, secondSubpaths);
                                DND.A(path, firstStart);
                                JND.A(path, subpaths);
                            }
                            else if ((int)closingOption == RI.A(21780))
                            {
                                path = (gsy.IxtadorPath)SW.A((gsy.IxtadorShapeType)RI.A(21784));
                                firstCopy = (ixtador::IxtadorBezierPath)MMD.A(first);
                                firstSubpaths = ShapeGapCloser.A(firstCopy);
                                OND.A(subpaths, firstSubpaths);
                                secondCopy = (ixtador::IxtadorBezierPath)MMD.A(second);
                                // Same argument layout as at 75: the secondCopy point at a fixed
                                // position and the firstCopy point counted back from its end. The
                                // call again comes before secondCopy's subpaths are taken.
                                PND.A(XBB.A(OO.A(secondCopy), RI.A(21788)), XBB.A(OO.A(firstCopy), YBB.A(OO.A(firstCopy)) - RI.A(21792)));
                                secondSubpaths = ShapeGapCloser.A(secondCopy);
                                OND.A(subpaths, secondSubpaths);
                                DND.A(path, firstStart);
                                JND.A(path, subpaths);
                            }
                        }
                        else if ((int)direction == RI.A(21796))
                        {
                            // Fourth arm: the connector runs from firstEnd to secondEnd, so the
                            // second shape is entered from its far end. The seed point is
                            // firstStart.
                            if ((int)closingOption == RI.A(21800) || (int)closingOption == RI.A(21804))
                            {
                                path = (gsy.IxtadorPath)SW.A((gsy.IxtadorShapeType)RI.A(21808));
                                firstCopy = (ixtador::IxtadorBezierPath)MMD.A(first);
                                firstSubpaths = ShapeGapCloser.A(firstCopy);
                                OND.A(subpaths, firstSubpaths);
                                QW.A(connectorPoints, WBB.A(firstEnd));
                                QW.A(connectorPoints, WBB.A(secondEnd));
                                connector3 = YMD.A(connectorPoints);
                                KND.A(subpaths, connector3);
                                // Here second is copied with ShapeGapCloser.B because the join ends at
                                // secondEnd. Its subpaths have to continue the outline from that
                                // end.
                                secondCopy = ShapeGapCloser.B(second);
                                secondSubpaths = ShapeGapCloser.A(secondCopy);
                                OND.A(subpaths, secondSubpaths);
                                DND.A(path, firstStart);
                                JND.A(path, subpaths);
                            }
                            else if ((int)closingOption == RI.A(21812))
                            {
                                path = (gsy.IxtadorPath)SW.A((gsy.IxtadorShapeType)RI.A(21816));
                                firstCopy = (ixtador::IxtadorBezierPath)MMD.A(first);
                                firstSubpaths = ShapeGapCloser.A(firstCopy);
                                OND.A(subpaths, firstSubpaths);
                                // As at 161, this arm takes second through ShapeGapCloser.B rather
                                // than MMD.A. PND.A then reads its point from that result.
                                secondCopy = ShapeGapCloser.B(second);
                                PND.A(XBB.A(OO.A(secondCopy), RI.A(21820)), XBB.A(OO.A(firstCopy), YBB.A(OO.A(firstCopy)) - RI.A(21824)));
                                secondSubpaths = ShapeGapCloser.A(secondCopy);
                                OND.A(subpaths, secondSubpaths);
                                DND.A(path, firstStart);
                                JND.A(path, subpaths);
                            }
                        }
                    }
                }
                // Reached both when an arm built a path and when the guards or branch tests
                // skipped every arm; the latter returns the null set at 31.
                return path;
            }
            catch (System.Exception ex)
            {
                // Stores the 22 parameters and locals in declaration order, at slots given by
                // RI.A, and passes them to QJ.A with the exception. The bare throw rethrows the
                // same exception with its stack trace, so the caller still sees the failure and no
                // value is returned.
                var temp = new object[RI.A(21828)];
                temp[RI.A(21832)] = first;
                temp[RI.A(21836)] = second;
                temp[RI.A(21840)] = direction;
                temp[RI.A(21844)] = closingOption;
                temp[RI.A(21848)] = context;
                temp[RI.A(21852)] = path;
                temp[RI.A(21856)] = firstPoints;
                temp[RI.A(21860)] = secondPoints;
                temp[RI.A(21864)] = firstStart;
                temp[RI.A(21868)] = firstEnd;
                temp[RI.A(21872)] = secondStart;
                temp[RI.A(21876)] = secondEnd;
                temp[RI.A(21880)] = connectorPoints;
                temp[RI.A(21884)] = subpaths;
                temp[RI.A(21888)] = firstCopy;
                temp[RI.A(21892)] = secondCopy;
                temp[RI.A(21896)] = firstSubpaths;
                temp[RI.A(21900)] = secondSubpaths;
                temp[RI.A(21904)] = connector0;
                temp[RI.A(21908)] = connector1;
                temp[RI.A(21912)] = connector2;
                temp[RI.A(21916)] = connector3;
                QJ.A(ex, temp);
                throw;
            }
        }
         /// <summary>
         /// Routes an arc and a shape of any type to the join for that type, using XAB.A's shape
         /// type. Shape types without a case return null. Each cast assumes XAB.A's type matches
         /// the shape's runtime type; if it does not, the cast throws InvalidCastException, which
         /// is recorded and rethrown.
         /// </summary>
         private static gsy.IxtadorShape JoinEllipticalArcWithShape(gsy.IxtadorEllipticalArc arc, gsy.IxtadorShape shape, ShapesClosestType direction, float tolerance, Ixtador.Framework.Algorithms.ClosingOption closingOption, QC context)
        {
            // Declared outside the try so QJ.D can receive it. If XAB.A itself throws, the default
            // value is what gets recorded.
            ixtador::IxtadorShapeType shapeType = default(ixtador::IxtadorShapeType);
            try
            {
                shapeType = XAB.A(shape);
                // The case labels are offsets from RI.A(21920), not raw enum values, so adding a
                // shape type means adding its offset here.
                switch ((int)shapeType - RI.A(21920))
                {
                    case 2:
                        // For lines and polylines the other shape goes first and the arc second,
                        // so direction is passed through ShapeGapCloser.E and not used as it is.
                        return ShapeGapCloser.JoinLineWithEllipticalArc((ixtador::IxtadorLine)shape, arc, ShapeGapCloser.E(direction), tolerance, closingOption, context);
                    case 0:
                        // Same reordering as the line case: the polyline comes first, so direction
                        // goes through ShapeGapCloser.E.
                        return ShapeGapCloser.JoinPolylineWithEllipticalArc((ixtador::IxtadorPolyline)shape, arc, ShapeGapCloser.E(direction), tolerance, closingOption, context);
                    case 1:
                        // With two arcs the given arc stays first and direction is passed
                        // unchanged.
                        return ShapeGapCloser.JoinEllipticalArcWithEllipticalArc(arc, (ixtador::IxtadorEllipticalArc)shape, direction, tolerance, closingOption, context);
                    case 5:
                        // The Bezier join takes no tolerance, so tolerance is dropped for this
                        // case.
                        return ShapeGapCloser.JoinEllipticalArcWithBezierPath(arc, (ixtador::IxtadorBezierPath)shape, direction, closingOption, context);
                    case 4:
                        // The path join keeps the arc first and direction unchanged, and also
                        // passes tolerance.
                        return ShapeGapCloser.JoinEllipticalArcWithPath(arc, (ixtador::IxtadorPath)shape, direction, tolerance, closingOption, context);
                }
                // Covers every shape type offset without a case label above.
                return null;
            }
            catch (System.Exception ex)
            {
                // Unlike the other methods, the values go to QJ.D as separate arguments rather
                // than in an object array; the original exception is still rethrown.
                QJ.D(ex, arc, shape, direction, tolerance, closingOption, context, shapeType);
                throw;
            }
        }
         /// <summary>
         /// Rebuilds sourcePath's subpaths into a new list and attaches the arc to one of its ends.
         /// For one closingOption value the method first tries ShapeGapCloser.A with a
         /// GapClosingTypeOfLineArc. Otherwise, or when that returns null for the fallback value,
         /// it builds the path by hand. When the touching subpath's CND.A type equals
         /// default(SubpathType), the arc point goes into that subpath's polyline; otherwise a
         /// two-point connector is added.
         /// </summary>
         private static gsy.IxtadorShape JoinEllipticalArcWithPath(gsy.IxtadorEllipticalArc arc, gsy.IxtadorPath sourcePath, ShapesClosestType direction, float tolerance, Ixtador.Framework.Algorithms.ClosingOption closingOption, QC context)
        {
            ixtador::IxtadorPoint arcStart = default(ixtador::IxtadorPoint);
            ixtador::IxtadorPoint arcEnd = default(ixtador::IxtadorPoint);
            ixtador::IxtadorPath path = default(ixtador::IxtadorPath);
            List<ixtador::IxtadorPoint> connectorPoints = default(List<ixtador::IxtadorPoint>);
            ixtador::EllipticalArcSubpath arcSubpath = default(ixtador::EllipticalArcSubpath);
            ixtador::IxtadorPoint pathStart = default(ixtador::IxtadorPoint);
            ixtador::IxtadorPoint pathEnd = default(ixtador::IxtadorPoint);
            List<ixtador::Subpath> subpaths = default(List<ixtador::Subpath>);
            int index = default(int);
            ixtador::IxtadorPolyline polyline0 = default(ixtador::IxtadorPolyline);
            ixtador::PolylineSubpath connector0 = default(ixtador::PolylineSubpath);
            ixtador::IxtadorPolyline polyline1 = default(ixtador::IxtadorPolyline);
            ixtador::PolylineSubpath connector1 = default(ixtador::PolylineSubpath);
            ixtador::IxtadorPolyline polyline2 = default(ixtador::IxtadorPolyline);
            ixtador::PolylineSubpath connector2 = default(ixtador::PolylineSubpath);
            ixtador::IxtadorPolyline polyline3 = default(ixtador::IxtadorPolyline);
            ixtador::PolylineSubpath connector3 = default(ixtador::PolylineSubpath);
            try
            {
                // Both points come from GetPointOfEllipticalArc. arcEnd is evaluated at ZZ.A(arc)
                // plus XZ.A(arc); for values 30 and 90 it would be taken at 120. Both are computed
                // before the guard, so they are computed even when null is returned.
                arcStart = ShapeGapCloser.GetPointOfEllipticalArc(arc, ZZ.A(arc));
                arcEnd = ShapeGapCloser.GetPointOfEllipticalArc(arc, ZZ.A(arc) + XZ.A(arc));
                path = null;
                connectorPoints = HND.A();
                // The guard is on the count of XMD.A(sourcePath). If the count does not pass,
                // pathStart, pathEnd and subpaths stay default and null is returned.
                if (BND.A(XMD.A(sourcePath)) > RI.A(21924))
                {
                    pathStart = GND.A(sourcePath);
                    // pathEnd is read through FND.A from the subpath counted back from the end of
                    // the list, while pathStart comes straight from sourcePath through GND.A.
                    pathEnd = FND.A(AND.A(XMD.A(sourcePath), BND.A(XMD.A(sourcePath)) - RI.A(21928)));
                    subpaths = MND.A();
                    index = RI.A(21932);
                    // Each subpath from the starting index on passes through UND.A before going
                    // into subpaths. JND.A later receives this list, not XMD.A(sourcePath).
                    for (; index < BND.A(XMD.A(sourcePath)); index += RI.A(21936))
                        KND.A(subpaths, UND.A(AND.A(XMD.A(sourcePath), index)));
                    if ((int)direction == 0)
                    {
                        // Only this closingOption value calls ShapeGapCloser.A. If that call
                        // returns a path, it is the result and the subpaths list built above goes
                        // unused.
                        if ((int)closingOption == RI.A(21940))
                            path = ShapeGapCloser.A(arc, sourcePath, tolerance, (ShapeGapCloser.GapClosingTypeOfLineArc)RI.A(21944));
                        if ((int)closingOption == RI.A(21948) || (int)closingOption == RI.A(21952) || path == null && (int)closingOption == RI.A(21956))
                        {
                            path = (gsy.IxtadorPath)SW.A((gsy.IxtadorShapeType)RI.A(21960));
                            // arcSubpath is built by LND.A from ShapeGapCloser.A(arc) rather than
                            // from an MMD.A copy; the fourth arm makes the same choice at 367.
                            arcSubpath = LND.A(ShapeGapCloser.A(arc));
                            // CND.A reads the type of the subpath at a fixed front position. Only
                            // when it equals default(SubpathType) is the arc point placed into
                            // that subpath's polyline instead of getting a separate connector.
                            if (CND.A(AND.A(XMD.A(sourcePath), RI.A(21964))) == default(ixtador::SubpathType))
                            {
                                // emm's result is cast to IxtadorPolyline; a different runtime
                                // type throws. ZMD.A then applies the changed polyline0 to the
                                // subpath QND.A returns from subpaths, so the change reaches the
                                // list given to JND.A.
                                polyline0 = (ixtador::IxtadorPolyline)emm(sourcePath, RI.A(21968));
                                // NND.A puts arcStart at a given position in the polyline's point
                                // list from LW.A rather than appending it; the second and fourth
                                // arms append with QW.A instead.
                                NND.A(LW.A(polyline0), RI.A(21972), WBB.A(arcStart));
                                ZMD.A(QND.A(subpaths, RI.A(21976)), polyline0);
                                // Both this arm and the else use TND.A with RI.A positions rather
                                // than appending. The arc goes in at the front side of the path's
                                // subpaths, unlike the second and fourth arms, which append with
                                // KND.A.
                                TND.A(subpaths, RI.A(21980), arcSubpath);
                            }
                            else
                            {
                                // The connector runs from arcStart to pathStart, linking the arc
                                // to the head of the path.
                                QW.A(connectorPoints, WBB.A(arcStart));
                                QW.A(connectorPoints, WBB.A(pathStart));
                                connector0 = YMD.A(connectorPoints);
                                TND.A(subpaths, RI.A(21984), connector0);
                                TND.A(subpaths, RI.A(21988), arcSubpath);
                            }
                            // The path is seeded with arcEnd, since in this arm the arc leads into
                            // the path's start.
                            DND.A(path, WBB.A(arcEnd));
                            JND.A(path, subpaths);
                        }
                    }
                    else if ((int)direction == RI.A(21992))
                    {
                        // Second arm: the arc attaches at the path's tail. The arc comes from an
                        // MMD.A copy, and arcStart is appended after the path's last points.
                        if ((int)closingOption == RI.A(21996))
                            path = ShapeGapCloser.A(arc, sourcePath, tolerance, (ShapeGapCloser.GapClosingTypeOfLineArc)RI.A(22000));
                        if ((int)closingOption == RI.A(22004) || (int)closingOption == RI.A(22008) || path == null && (int)closingOption == RI.A(22012))
                        {
                            path = (gsy.IxtadorPath)SW.A((gsy.IxtadorShapeType)RI.A(22016));
                            arcSubpath = LND.A((ixtador::IxtadorEllipticalArc)MMD.A(arc));
                            // The type check counts back from the end of sourcePath's subpath
                            // list, matching the end that pathEnd was read from.
                            if (CND.A(AND.A(XMD.A(sourcePath), BND.A(XMD.A(sourcePath)) - RI.A(22020))) == default(ixtador::SubpathType))
                            {
                                polyline1 = (ixtador::IxtadorPolyline)emm(sourcePath, BND.A(XMD.A(sourcePath)) - RI.A(22024));
                                QW.A(LW.A(polyline1), WBB.A(arcStart));
                                ZMD.A(QND.A(subpaths, RND.A(subpaths) - RI.A(22028)), polyline1);
                                KND.A(subpaths, arcSubpath);
                            }
                            else
                            {
                                // The connector runs from pathEnd to arcStart and is appended
                                // before the arc, so the path's subpaths, the connector and the
                                // arc follow in that order.
                                QW.A(connectorPoints, WBB.A(pathEnd));
                                QW.A(connectorPoints, WBB.A(arcStart));
                                connector1 = YMD.A(connectorPoints);
                                KND.A(subpaths, connector1);
                                KND.A(subpaths, arcSubpath);
                            }
                            // The path starts at pathStart because sourcePath's own subpaths lead
                            // in this arm.
                            DND.A(path, WBB.A(pathStart));
                            JND.A(path, subpaths);
                        }
                    }
                    else if ((int)direction == RI.A(22032))
                    {
                        // Third arm: like the first, the arc sits at the head of the path, but
                        // arcEnd touches the path, so arcStart seeds the path at 353.
                        if ((int)closingOption == RI.A(22036))
                            path = ShapeGapCloser.A(arc, sourcePath, tolerance, (ShapeGapCloser.GapClosingTypeOfLineArc)RI.A(22040));
                        if ((int)closingOption == RI.A(22044) || (int)closingOption == RI.A(22048) || path == null && (int)closingOption == RI.A(22052))
                        {
                            path = (gsy.IxtadorPath)SW.A((gsy.IxtadorShapeType)RI.A(22056));
                            arcSubpath = LND.A((ixtador::IxtadorEllipticalArc)MMD.A(arc));
                            if (CND.A(AND.A(XMD.A(sourcePath), RI.A(22060))) == default(ixtador::SubpathType))
                            {
                                polyline2 = (ixtador::IxtadorPolyline)emm(sourcePath, RI.A(22064));
                                // arcEnd is placed into the leading polyline here, where the first
                                // arm used arcStart.
                                NND.A(LW.A(polyline2), RI.A(22068), WBB.A(arcEnd));
                                ZMD.A(QND.A(subpaths, RI.A(22072)), polyline2);
                                TND.A(subpaths, RI.A(22076), arcSubpath);
                            }
                            else
                            {
                                // The connector runs from arcEnd to pathStart and is inserted at a
                                // front position, as in the first arm.
                                QW.A(connectorPoints, WBB.A(arcEnd));
                                QW.A(connectorPoints, WBB.A(pathStart));
                                connector2 = YMD.A(connectorPoints);
                                TND.A(subpaths, RI.A(22080), connector2);
                                TND.A(subpaths, RI.A(22084), arcSubpath);
                            }
                            DND.A(path, WBB.A(arcStart));
                            JND.A(path, subpaths);
                        }
                    }
                    else if ((int)direction == RI.A(22088))
                    {
                        // Fourth arm: the arc attaches at the path's tail through arcEnd. It
                        // appends either to the last polyline or to a connector from pathEnd to
                        // arcEnd.
                        if ((int)closingOption == RI.A(22092))
                            path = ShapeGapCloser.A(arc, sourcePath, tolerance, (ShapeGapCloser.GapClosingTypeOfLineArc)RI.A(22096));
                        if ((int)closingOption == RI.A(22100) || (int)closingOption == RI.A(22104) || path == null && (int)closingOption == RI.A(22108))
                        {
                            path = (gsy.IxtadorPath)SW.A((gsy.IxtadorShapeType)RI.A(22112));
                            // This branch and the first one convert the arc through ShapeGapCloser.A before
                            // LND.A, while the other two use an MMD.A copy. The choice decides
                            // which arc end meets the join.
                            arcSubpath = LND.A(ShapeGapCloser.A(arc));
                            if (CND.A(AND.A(XMD.A(sourcePath), BND.A(XMD.A(sourcePath)) - RI.A(22116))) == default(ixtador::SubpathType))
                            {
                                polyline3 = (ixtador::IxtadorPolyline)emm(sourcePath, BND.A(XMD.A(sourcePath)) - RI.A(22120));
                                // QW.A appends arcEnd as the polyline's last point, so the
                                // polyline now runs into the arc.
                                QW.A(LW.A(polyline3), WBB.A(arcEnd));
                                ZMD.A(QND.A(subpaths, RND.A(subpaths) - RI.A(22124)), polyline3);
                                KND.A(subpaths, arcSubpath);
                            }
                            else
                            {
                                // The connector from pathEnd to arcEnd is appended after the
                                // path's subpaths and before arcSubpath.
                                QW.A(connectorPoints, WBB.A(pathEnd));
                                QW.A(connectorPoints, WBB.A(arcEnd));
                                connector3 = YMD.A(connectorPoints);
                                KND.A(subpaths, connector3);
                                KND.A(subpaths, arcSubpath);
                            }
                            // As in the second arm, the path starts at pathStart.
                            DND.A(path, WBB.A(pathStart));
                            JND.A(path, subpaths);
                        }
                    }
                }
                // null when the subpath count check fails, when direction or closingOption matches
                // no arm, or when the closingOption at the guarded call gets null and is not the
                // fallback value.
                return path;
            }
            catch (System.Exception ex)
            {
                // Stores 23 values: the parameters, then the locals in declaration order.
                // tolerance and index are boxed into the object array. QJ.A receives them with the
                // exception before the bare throw rethrows it unchanged.
                var temp = new object[RI.A(22128)];
                temp[RI.A(22132)] = arc;
                temp[RI.A(22136)] = sourcePath;
                temp[RI.A(22140)] = direction;
                temp[RI.A(22144)] = tolerance;
                temp[RI.A(22148)] = closingOption;
                temp[RI.A(22152)] = context;
                temp[RI.A(22156)] = arcStart;
                temp[RI.A(22160)] = arcEnd;
                temp[RI.A(22164)] = path;
                temp[RI.A(22168)] = connectorPoints;
                temp[RI.A(22172)] = arcSubpath;
                temp[RI.A(22176)] = pathStart;
                temp[RI.A(22180)] = pathEnd;
                temp[RI.A(22184)] = subpaths;
                temp[RI.A(22188)] = index;
                temp[RI.A(22192)] = polyline0;
                temp[RI.A(22196)] = connector0;
                temp[RI.A(22200)] = polyline1;
                temp[RI.A(22204)] = connector1;
                temp[RI.A(22208)] = polyline2;
                temp[RI.A(22212)] = connector2;
                temp[RI.A(22216)] = polyline3;
                temp[RI.A(22220)] = connector3;
                QJ.A(ex, temp);
                throw;
            }
        }
         /// <summary>
         /// Turns the Bezier path's points into BezierSubpath segments, each built by IND.A from a
         /// window of four points, and joins the arc to them with a two-point connector. The first
         /// two direction arms put the segments first and the arc last. The other two put the arc
         /// first. Three closingOption values are handled in every arm and all build the same path;
         /// any other value returns null.
         /// </summary>
         private static gsy.IxtadorShape JoinEllipticalArcWithBezierPath(gsy.IxtadorEllipticalArc arc, gsy.IxtadorBezierPath bezierPath, ShapesClosestType direction, Ixtador.Framework.Algorithms.ClosingOption closingOption, QC context)
        {
            ixtador::IxtadorPath path = default(ixtador::IxtadorPath);
            IList<ixtador::IxtadorPoint> bezierPoints = default(IList<ixtador::IxtadorPoint>);
            List<ixtador::IxtadorPoint> points = default(List<ixtador::IxtadorPoint>);
            ixtador::IxtadorPoint arcStart = default(ixtador::IxtadorPoint);
            ixtador::IxtadorPoint arcEnd = default(ixtador::IxtadorPoint);
            ixtador::IxtadorPoint control1 = default(ixtador::IxtadorPoint);
            ixtador::IxtadorPoint control2 = default(ixtador::IxtadorPoint);
            // control1, control2 and segmentEnd are declared outside the loops so the failure
            // record holds the last window read. segmentStart is declared inside each loop and is
            // not recorded.
            ixtador::IxtadorPoint segmentEnd = default(ixtador::IxtadorPoint);
            List<ixtador::IxtadorPoint> connectorPoints = default(List<ixtador::IxtadorPoint>);
            ixtador::PolylineSubpath connector0 = default(ixtador::PolylineSubpath);
            ixtador::EllipticalArcSubpath arcSubpath0 = default(ixtador::EllipticalArcSubpath);
            int index0 = default(int);
            ixtador::BezierSubpath bezierSubpath0 = default(ixtador::BezierSubpath);
            ixtador::PolylineSubpath connector1 = default(ixtador::PolylineSubpath);
            ixtador::EllipticalArcSubpath arcSubpath1 = default(ixtador::EllipticalArcSubpath);
            int index1 = default(int);
            ixtador::BezierSubpath bezierSubpath1 = default(ixtador::BezierSubpath);
            ixtador::EllipticalArcSubpath arcSubpath2 = default(ixtador::EllipticalArcSubpath);
            ixtador::PolylineSubpath connector2 = default(ixtador::PolylineSubpath);
            int index2 = default(int);
            ixtador::BezierSubpath bezierSubpath2 = default(ixtador::BezierSubpath);
            ixtador::EllipticalArcSubpath arcSubpath3 = default(ixtador::EllipticalArcSubpath);
            ixtador::PolylineSubpath connector3 = default(ixtador::PolylineSubpath);
            int index3 = default(int);
            ixtador::BezierSubpath bezierSubpath3 = default(ixtador::BezierSubpath);
            try
            {
                path = null;
                bezierPoints = OO.A(bezierPath);

                // Computed the same way as in JoinEllipticalArcWithPath, from ZZ.A(arc) and
                // ZZ.A(arc) plus XZ.A(arc), and before the point count guard.
                arcStart = ShapeGapCloser.GetPointOfEllipticalArc(arc, ZZ.A(arc));
                arcEnd = ShapeGapCloser.GetPointOfEllipticalArc(arc, ZZ.A(arc) + XZ.A(arc));
                // Only the Bezier point count is checked; if it does not pass, connectorPoints
                // stays default and null is returned.
                if (YBB.A(bezierPoints) > RI.A(22224))
                {
                    connectorPoints = HND.A();
                    if ((int)direction == 0)
                    {
                        if ((int)closingOption == RI.A(22228) || (int)closingOption == RI.A(22232) || (int)closingOption == RI.A(22236))
                        {
                            path = (gsy.IxtadorPath)SW.A((gsy.IxtadorShapeType)RI.A(22240));
                            // points is the list TMD.A returns. VMD.A is called on points, not on
                            // bezierPoints, and only in the first and fourth arms; the other two
                            // use points in the order TMD.A gives.
                            points = TMD.A(bezierPoints);
                            VMD.A(points);
                            index0 = RI.A(22244);
                            // Each pass reads index0 plus three offsets. These reads stay within
                            // points only if the constant subtracted in the bound is at least the
                            // largest offset, so changing an offset needs a matching change to the
                            // bound.
                            while (index0 < IX.A(points) - RI.A(22264))
                            {
                                ixtador::IxtadorPoint segmentStart = KW.A(points, index0);
                                control1 = KW.A(points, index0 + RI.A(22248));
                                control2 = KW.A(points, index0 + RI.A(22252));
                                segmentEnd = KW.A(points, index0 + RI.A(22256));
                                bezierSubpath0 = IND.A(segmentStart, control1, control2, segmentEnd);
                                // WMD.A adds each segment straight to XMD.A(path); no separate
                                // subpath list is built in this method.
                                WMD.A(XMD.A(path), bezierSubpath0);
                                index0 += RI.A(22260);
                            }
                            // DND.A runs after the segments are already added, seeding the path
                            // with the point at a fixed position of points.
                            DND.A(path, WBB.A(KW.A(points, RI.A(22268))));
                            // The connector runs from a point counted back from the end of points
                            // to arcStart. The arc copy is appended after it, so the order is
                            // segments, connector, arc.
                            QW.A(connectorPoints, WBB.A(KW.A(points, IX.A(points) - RI.A(22272))));
                            QW.A(connectorPoints, WBB.A(arcStart));
                            connector0 = YMD.A(connectorPoints);
                            WMD.A(XMD.A(path), connector0);
                            arcSubpath0 = LND.A((ixtador::IxtadorEllipticalArc)MMD.A(arc));
                            WMD.A(XMD.A(path), arcSubpath0);
                        }
                    }
                    else if ((int)direction == RI.A(22276))
                    {
                        // Same as the first arm except that VMD.A is not called, so segment order
                        // and the connector's source point follow TMD.A's order.
                        if ((int)closingOption == RI.A(22280) || (int)closingOption == RI.A(22284) || (int)closingOption == RI.A(22288))
                        {
                            path = (gsy.IxtadorPath)SW.A((gsy.IxtadorShapeType)RI.A(22292));
                            points = TMD.A(bezierPoints);
                            index1 = RI.A(22296);
                            while (index1 < IX.A(points) - RI.A(22316))
                            {
                                ixtador::IxtadorPoint segmentStart = KW.A(points, index1);
                                control1 = KW.A(points, index1 + RI.A(22300));
                                control2 = KW.A(points, index1 + RI.A(22304));
                                segmentEnd = KW.A(points, index1 + RI.A(22308));
                                bezierSubpath1 = IND.A(segmentStart, control1, control2, segmentEnd);
                                WMD.A(XMD.A(path), bezierSubpath1);
                                index1 += RI.A(22312);
                            }
                            DND.A(path, WBB.A(KW.A(points, RI.A(22320))));
                            QW.A(connectorPoints, WBB.A(KW.A(points, IX.A(points) - RI.A(22324))));
                            QW.A(connectorPoints, WBB.A(arcStart));
                            connector1 = YMD.A(connectorPoints);
                            WMD.A(XMD.A(path), connector1);
                            arcSubpath1 = LND.A((ixtador::IxtadorEllipticalArc)MMD.A(arc));
                            WMD.A(XMD.A(path), arcSubpath1);
                        }
                    }
                    else if ((int)direction == RI.A(22328))
                    {
                        // Third arm: the path is seeded with arcStart before anything else is
                        // added. The arc comes first, then a connector from arcEnd to a
                        // fixed-position point of points, then the segments.
                        if ((int)closingOption == RI.A(22332) || (int)closingOption == RI.A(22336) || (int)closingOption == RI.A(22340))
                        {
                            path = (gsy.IxtadorPath)SW.A((gsy.IxtadorShapeType)RI.A(22344));
                            DND.A(path, WBB.A(arcStart));
                            arcSubpath2 = LND.A((ixtador::IxtadorEllipticalArc)MMD.A(arc));
                            WMD.A(XMD.A(path), arcSubpath2);
                            points = TMD.A(bezierPoints);
                            QW.A(connectorPoints, WBB.A(arcEnd));
                            QW.A(connectorPoints, WBB.A(KW.A(points, RI.A(22348))));
                            connector2 = YMD.A(connectorPoints);
                            WMD.A(XMD.A(path), connector2);
                            index2 = RI.A(22352);
                            // Same bound rule as at 465: the subtracted constant must cover the
                            // largest offset read below.
                            while (index2 < IX.A(points) - RI.A(22372))
                            {
                                ixtador::IxtadorPoint segmentStart = KW.A(points, index2);
                                control1 = KW.A(points, index2 + RI.A(22356));
                                control2 = KW.A(points, index2 + RI.A(22360));
                                segmentEnd = KW.A(points, index2 + RI.A(22364));
                                bezierSubpath2 = IND.A(segmentStart, control1, control2, segmentEnd);
                                WMD.A(XMD.A(path), bezierSubpath2);
                                index2 += RI.A(22368);
                            }
                        }
                    }
                    else if ((int)direction == RI.A(22376))
                    {
                        // Fourth arm: same layout as the third, but VMD.A is called on points
                        // first, so the connector's target is the point at that position after
                        // VMD.A.
                        if ((int)closingOption == RI.A(22380) || (int)closingOption == RI.A(22384) || (int)closingOption == RI.A(22388))
                        {
                            path = (gsy.IxtadorPath)SW.A((gsy.IxtadorShapeType)RI.A(22392));
                            DND.A(path, WBB.A(arcStart));
                            arcSubpath3 = LND.A((ixtador::IxtadorEllipticalArc)MMD.A(arc));
                            WMD.A(XMD.A(path), arcSubpath3);
                            points = TMD.A(bezierPoints);
                            VMD.A(points);
                            QW.A(connectorPoints, WBB.A(arcEnd));
                            QW.A(connectorPoints, WBB.A(KW.A(points, RI.A(22396))));
                            connector3 = YMD.A(connectorPoints);
                            WMD.A(XMD.A(path), connector3);
                            index3 = RI.A(22400);
                            // Written as a for loop, but it steps the same way as the while loops
                            // in the other arms.
                            for (; index3 < IX.A(points) - RI.A(22420); index3 += RI.A(22416))
                            {
                                ixtador::IxtadorPoint segmentStart = KW.A(points, index3);
                                control1 = KW.A(points, index3 + RI.A(22404));
                                control2 = KW.A(points, index3 + RI.A(22408));
                                segmentEnd = KW.A(points, index3 + RI.A(22412));
                                bezierSubpath3 = IND.A(segmentStart, control1, control2, segmentEnd);
                                WMD.A(XMD.A(path), bezierSubpath3);
                            }
                        }
                    }
                }
                // null when the point count check fails or when direction or closingOption matches
                // no arm.
                return path;
            }
            catch (System.Exception ex)
            {
                // Stores 30 values: the parameters, then each arm's own connector, arc subpath,
                // index and last segment. Because each arm uses numbered locals, the record shows
                // which arm was running. QJ.A gets them with the exception, and the bare throw
                // rethrows it.
                var temp = new object[RI.A(22424)];
                temp[RI.A(22428)] = arc;
                temp[RI.A(22432)] = bezierPath;
                temp[RI.A(22436)] = direction;
                temp[RI.A(22440)] = closingOption;
                temp[RI.A(22444)] = context;
                temp[RI.A(22448)] = path;
                temp[RI.A(22452)] = bezierPoints;
                temp[RI.A(22456)] = points;
                temp[RI.A(22460)] = arcStart;
                temp[RI.A(22464)] = arcEnd;
                temp[RI.A(22468)] = control1;
                temp[RI.A(22472)] = control2;
                temp[RI.A(22476)] = segmentEnd;
                temp[RI.A(22480)] = connectorPoints;
                temp[RI.A(22484)] = connector0;
                temp[RI.A(22488)] = arcSubpath0;
                temp[RI.A(22492)] = index0;
                temp[RI.A(22496)] = bezierSubpath0;
                temp[RI.A(22500)] = connector1;
                temp[RI.A(22504)] = arcSubpath1;
                temp[RI.A(22508)] = index1;
                temp[RI.A(22512)] = bezierSubpath1;
                temp[RI.A(22516)] = arcSubpath2;
                temp[RI.A(22520)] = connector2;
                temp[RI.A(22524)] = index2;
                temp[RI.A(22528)] = bezierSubpath2;
                temp[RI.A(22532)] = arcSubpath3;
                temp[RI.A(22536)] = connector3;
                temp[RI.A(22540)] = index3;
                temp[RI.A(22544)] = bezierSubpath3;
                QJ.A(ex, temp);
                throw;
            }
        }
    }
}
