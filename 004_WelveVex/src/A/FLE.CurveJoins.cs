/*
 * Builds one IxtadorPath from two shapes for a chosen BLE position and ClosingOption. The
 * supported pairs are a line with an elliptical arc, two paths, a Bezier path with a path, and two
 * Bezier paths. Two dispatchers read the other shape's type and forward to the matching pair
 * method; position goes through E whenever the other shape becomes the first argument. Each pair
 * method picks one of four position blocks by comparing position with JNE.A values, then one of
 * two closingOption branches, which differ in how the shapes are connected. Every built path gets
 * its start point from AJH.A and its subpaths from EJH.A, and the order in which subpaths are
 * added fixes the tracing order. A null result can come from a failed guard, an unsupported shape
 * type or no matching branch.
 */
using System.Collections.Generic;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;

namespace A;

internal sealed partial class FLE
{
    /// <summary>
    /// Combines a line and an elliptical arc into one path, with the vertex order set by position.
    /// In the first closingOption branch of each block, the connecting polyline lists both line
    /// points and one arc end. In the second branch it keeps a single line point, so the polyline
    /// runs straight from that point to the arc. In every branch the arc goes in as its own
    /// subpath, made by GJH.A from LHF.A(arc) cast back to an arc.
    /// </summary>
    private static IxtadorShape A(IxtadorLine line, IxtadorEllipticalArc arc, BLE position, float tolerance, ClosingOption closingOption, TKE options)
    {
        // arcStart is A(arc, t) at t = QEF.A(arc). arcEnd, on the next line, uses t = QEF.A(arc) +
        // NEF.A(arc); if QEF.A gave 30 and NEF.A gave 90, arcEnd would be evaluated at 120.
        IxtadorPoint arcStart = A(arc, QEF.A(arc));
        IxtadorPoint arcEnd = A(arc, QEF.A(arc) + NEF.A(arc));
        // path stays null unless a block below assigns it. vertices and subpaths are created once
        // and filled by whichever branch runs.
        IxtadorPath path = null;
        List<IxtadorPoint> vertices = SHF.A();
        List<Subpath> subpaths = HJH.A();
        // In this block the path starts at the line's PDF.A point and traces the line, then a link
        // to arcStart, then the arc.
        if ((int)position == JNE.A(13144))
        {
            // When closingOption matches this value, the overload A(line, arc, tolerance, ALE)
            // runs first. Its result feeds the null check in the next test, and it is overwritten
            // if the next branch builds a path.
            if ((int)closingOption == JNE.A(13148))
            {
                path = A(line, arc, tolerance, (ALE)JNE.A(13152));
            }
            // Entry test. If closingOption equals the first value, JNE.A(13168) decides. Otherwise
            // a non-null path from the step above yields JNE.A(13164). Only when path is still
            // null does a match on the third value give a literal 1. A zero result falls through
            // to the else-if below.
            if (((int)closingOption == JNE.A(13156) ? JNE.A(13168) : path != null ? JNE.A(13164) : (int)closingOption == JNE.A(13160) ? 1 : 0) != 0)
            {
                path = (IxtadorPath)XAF.A((IxtadorShapeType)JNE.A(13172));
                // The start point is the same PDF.A point that opens the polyline, so the first
                // subpath begins exactly where the path begins.
                AJH.A(path, VJF.A(PDF.A(line)));
                VAF.A(vertices, VJF.A(PDF.A(line)));
                VAF.A(vertices, VJF.A(RDF.A(line)));
                VAF.A(vertices, VJF.A(arcStart));
                // The polyline holds PDF.A, RDF.A and arcStart in that order. It is added before
                // the arc subpath, so tracing goes along the line, bridges to arcStart, then
                // follows the arc.
                Subpath subpath = VIH.A(vertices);
                FJH.A(subpaths, subpath);
                Subpath subpath2 = GJH.A((IxtadorEllipticalArc)LHF.A(arc));
                FJH.A(subpaths, subpath2);
                EJH.A(path, subpaths);
            }
            else if ((int)closingOption == JNE.A(13176))
            {
                path = (IxtadorPath)XAF.A((IxtadorShapeType)JNE.A(13180));
                AJH.A(path, VJF.A(PDF.A(line)));
                VAF.A(vertices, VJF.A(PDF.A(line)));
                VAF.A(vertices, VJF.A(arcStart));
                Subpath subpath3 = VIH.A(vertices);
                FJH.A(subpaths, subpath3);
                Subpath subpath4 = GJH.A((IxtadorEllipticalArc)LHF.A(arc));
                FJH.A(subpaths, subpath4);
                EJH.A(path, subpaths);
            }
        }
        // Here the arc comes first. The path starts at arcStart and follows the arc, then a
        // polyline runs from arcEnd through PDF.A and then RDF.A.
        if ((int)position == JNE.A(13184))
        {
            if ((int)closingOption == JNE.A(13188))
            {
                path = A(line, arc, tolerance, (ALE)JNE.A(13192));
            }
            // Same three-way test as in the first block, with this block's own JNE.A values.
            if (((int)closingOption == JNE.A(13196) ? JNE.A(13208) : path != null ? JNE.A(13204) : (int)closingOption == JNE.A(13200) ? 1 : 0) != 0)
            {
                path = (IxtadorPath)XAF.A((IxtadorShapeType)JNE.A(13212));
                AJH.A(path, VJF.A(arcStart));
                Subpath subpath5 = GJH.A((IxtadorEllipticalArc)LHF.A(arc));
                FJH.A(subpaths, subpath5);
                VAF.A(vertices, VJF.A(arcEnd));
                VAF.A(vertices, VJF.A(PDF.A(line)));
                VAF.A(vertices, VJF.A(RDF.A(line)));
                Subpath subpath6 = VIH.A(vertices);
                FJH.A(subpaths, subpath6);
                EJH.A(path, subpaths);
            }
            else if ((int)closingOption == JNE.A(13216))
            {
                path = (IxtadorPath)XAF.A((IxtadorShapeType)JNE.A(13220));
                AJH.A(path, VJF.A(arcStart));
                Subpath subpath7 = GJH.A((IxtadorEllipticalArc)LHF.A(arc));
                FJH.A(subpaths, subpath7);
                VAF.A(vertices, VJF.A(arcEnd));
                VAF.A(vertices, VJF.A(RDF.A(line)));
                Subpath subpath8 = VIH.A(vertices);
                FJH.A(subpaths, subpath8);
                EJH.A(path, subpaths);
            }
        }
        // Like the previous block, but the line points are visited in the other order: arcEnd,
        // RDF.A, then PDF.A.
        if ((int)position == JNE.A(13224))
        {
            if ((int)closingOption == JNE.A(13228))
            {
                path = A(line, arc, tolerance, (ALE)JNE.A(13232));
            }
            if (((int)closingOption == JNE.A(13236) ? JNE.A(13248) : path != null ? JNE.A(13244) : (int)closingOption == JNE.A(13240) ? 1 : 0) != 0)
            {
                path = (IxtadorPath)XAF.A((IxtadorShapeType)JNE.A(13252));
                AJH.A(path, VJF.A(arcStart));
                Subpath subpath9 = GJH.A((IxtadorEllipticalArc)LHF.A(arc));
                FJH.A(subpaths, subpath9);
                VAF.A(vertices, VJF.A(arcEnd));
                VAF.A(vertices, VJF.A(RDF.A(line)));
                VAF.A(vertices, VJF.A(PDF.A(line)));
                Subpath subpath10 = VIH.A(vertices);
                FJH.A(subpaths, subpath10);
                EJH.A(path, subpaths);
            }
            else if ((int)closingOption == JNE.A(13256))
            {
                path = (IxtadorPath)XAF.A((IxtadorShapeType)JNE.A(13260));
                AJH.A(path, VJF.A(arcStart));
                Subpath subpath11 = GJH.A((IxtadorEllipticalArc)LHF.A(arc));
                FJH.A(subpaths, subpath11);
                VAF.A(vertices, VJF.A(arcEnd));
                VAF.A(vertices, VJF.A(PDF.A(line)));
                Subpath subpath12 = VIH.A(vertices);
                FJH.A(subpaths, subpath12);
                EJH.A(path, subpaths);
            }
        }
        // Mirrors the first block starting from the RDF.A point. The polyline is RDF.A, PDF.A and
        // arcStart, followed by the arc.
        if ((int)position == JNE.A(13264))
        {
            if ((int)closingOption == JNE.A(13268))
            {
                path = A(line, arc, tolerance, (ALE)JNE.A(13272));
            }
            if (((int)closingOption == JNE.A(13276) ? JNE.A(13288) : path != null ? JNE.A(13284) : (int)closingOption == JNE.A(13280) ? 1 : 0) != 0)
            {
                path = (IxtadorPath)XAF.A((IxtadorShapeType)JNE.A(13292));
                AJH.A(path, VJF.A(RDF.A(line)));
                VAF.A(vertices, VJF.A(RDF.A(line)));
                VAF.A(vertices, VJF.A(PDF.A(line)));
                VAF.A(vertices, VJF.A(arcStart));
                Subpath subpath13 = VIH.A(vertices);
                FJH.A(subpaths, subpath13);
                Subpath subpath14 = GJH.A((IxtadorEllipticalArc)LHF.A(arc));
                FJH.A(subpaths, subpath14);
                EJH.A(path, subpaths);
            }
            else if ((int)closingOption == JNE.A(13296))
            {
                path = (IxtadorPath)XAF.A((IxtadorShapeType)JNE.A(13300));
                AJH.A(path, VJF.A(RDF.A(line)));
                VAF.A(vertices, VJF.A(RDF.A(line)));
                VAF.A(vertices, VJF.A(arcStart));
                Subpath subpath15 = VIH.A(vertices);
                FJH.A(subpaths, subpath15);
                Subpath subpath16 = GJH.A((IxtadorEllipticalArc)LHF.A(arc));
                FJH.A(subpaths, subpath16);
                EJH.A(path, subpaths);
            }
        }
        // Null if position matched no block. It holds the A(line, arc, tolerance, ALE) result if
        // that call ran and no later branch replaced it.
        return path;
    }

    /// <summary>
    /// Dispatcher for a path paired with another shape. The type value is rebased by JNE.A(13304),
    /// so the cases are small offsets. For example, a shape whose type value is JNE.A(13304) + 4
    /// goes to C as a second path. Offset 3 and any unlisted offset return null.
    /// </summary>
    private static IxtadorShape A(IxtadorPath path, IxtadorShape other, BLE position, float tolerance, ClosingOption closingOption, TKE options)
    {
        IxtadorShapeType shapeType = VFF.A(other);
        switch ((int)shapeType - JNE.A(13304))
        {
            // For line, polyline, arc and Bezier, the other shape becomes the first argument and
            // path the second, so position goes through E. The path-path case keeps the order and
            // passes position unchanged.
            case 2:
                return A((IxtadorLine)other, path, E(position), tolerance, closingOption, options);
            case 0:
                return A((IxtadorPolyline)other, path, E(position), tolerance, closingOption, options);
            case 1:
                return A((IxtadorEllipticalArc)other, path, E(position), tolerance, closingOption, options);
            case 5:
                // The Bezier overload takes no tolerance, so tolerance is not forwarded here. This
                // call and the path case of the Bezier dispatcher both reach the Bezier-path
                // overload below, from opposite sides.
                return A((IxtadorBezierPath)other, path, E(position), closingOption, options);
            case 4:
                return C(path, (IxtadorPath)other, position, tolerance, closingOption, options);
            default:
                return null;
        }
    }

    /// <summary>
    /// Joins two paths by preparing each with D or LHF.A and handing both to the three-argument A
    /// overload. Which input gets D, and the argument order, depend on position.
    /// </summary>
    private static IxtadorShape C(IxtadorPath first, IxtadorPath second, BLE position, float tolerance, ClosingOption closingOption, TKE options)
    {
        IxtadorPath ixtadorPath = null;
        IList<Subpath> subpaths = UIH.A(first);
        IList<Subpath> subpaths2 = UIH.A(second);
        // Guard. When the first subpath count exceeds JNE.A(13308), the second must exceed
        // JNE.A(13312) or null is returned. When it does not exceed it, JNE.A(13316) alone
        // decides.
        if ((YIH.A(subpaths) <= JNE.A(13308) ? JNE.A(13316) : YIH.A(subpaths2) > JNE.A(13312) ? 1 : 0) == 0)
        {
            return ixtadorPath;
        }
        // Unlike the line-arc method, the position tests here form an else-if chain, so at most
        // one block runs.
        if ((int)position == JNE.A(13320))
        {
            if ((int)closingOption == JNE.A(13324))
            {
                ixtadorPath = A(first, second, tolerance, options, (ALE)JNE.A(13328));
            }
            // Same form of test as in the line-arc method, except that two closingOption values
            // both lead to the JNE.A(13348) term.
            if (((int)closingOption == JNE.A(13332) || (int)closingOption == JNE.A(13336) ? JNE.A(13348) : ixtadorPath != null ? JNE.A(13344) : (int)closingOption == JNE.A(13340) ? 1 : 0) != 0)
            {
                // In the first block, D is applied to first and LHF.A to second, and they are
                // passed in that order.
                IxtadorPath sourcePath = D(first);
                IxtadorPath ixtadorPath2 = (IxtadorPath)LHF.A(second);
                ixtadorPath = A(sourcePath, ixtadorPath2, closingOption);
            }
        }
        else if ((int)position == JNE.A(13352))
        {
            if ((int)closingOption == JNE.A(13356))
            {
                ixtadorPath = A(first, second, tolerance, options, (ALE)JNE.A(13360));
            }
            if (((int)closingOption == JNE.A(13364) || (int)closingOption == JNE.A(13368) ? JNE.A(13380) : ixtadorPath != null ? JNE.A(13376) : (int)closingOption == JNE.A(13372) ? 1 : 0) != 0)
            {
                IxtadorPath sourcePath = (IxtadorPath)LHF.A(first);
                IxtadorPath ixtadorPath2 = (IxtadorPath)LHF.A(second);
                // In the second block the order is swapped: the LHF.A result of second goes ahead
                // of that of first.
                ixtadorPath = A(ixtadorPath2, sourcePath, closingOption);
            }
        }
        else if ((int)position == JNE.A(13384))
        {
            if ((int)closingOption == JNE.A(13388))
            {
                ixtadorPath = A(first, second, tolerance, options, (ALE)JNE.A(13392));
            }
            if (((int)closingOption == JNE.A(13396) || (int)closingOption == JNE.A(13400) ? JNE.A(13412) : ixtadorPath != null ? JNE.A(13408) : (int)closingOption == JNE.A(13404) ? 1 : 0) != 0)
            {
                // In the third block first stays ahead of second, and both go through LHF.A.
                IxtadorPath sourcePath = (IxtadorPath)LHF.A(first);
                IxtadorPath ixtadorPath2 = (IxtadorPath)LHF.A(second);
                ixtadorPath = A(sourcePath, ixtadorPath2, closingOption);
            }
        }
        else if ((int)position == JNE.A(13416))
        {
            if ((int)closingOption == JNE.A(13420))
            {
                ixtadorPath = A(first, second, tolerance, options, (ALE)JNE.A(13424));
            }
            if (((int)closingOption == JNE.A(13428) || (int)closingOption == JNE.A(13432) ? JNE.A(13444) : ixtadorPath != null ? JNE.A(13440) : (int)closingOption == JNE.A(13436) ? 1 : 0) != 0)
            {
                IxtadorPath sourcePath = (IxtadorPath)LHF.A(first);
                // In the fourth block D is applied to second instead of first.
                IxtadorPath ixtadorPath2 = D(second);
                ixtadorPath = A(sourcePath, ixtadorPath2, closingOption);
            }
        }
        // Null if the guard failed or no position matched. It is also null if the closing test was
        // zero and the earlier A call gave null.
        return ixtadorPath;
    }

    /// <summary>
    /// Dispatcher for a Bezier path paired with another shape, using the same offset scheme based
    /// on JNE.A(13448). No tolerance is passed to any target. A path or Bezier as other keeps
    /// bezierPath as the first argument with position unchanged. Line, polyline and arc put other
    /// first and pass E(position).
    /// </summary>
    private static IxtadorShape A(IxtadorBezierPath bezierPath, IxtadorShape other, BLE position, ClosingOption closingOption, TKE options)
    {
        IxtadorShapeType shapeType = VFF.A(other);
        switch ((int)shapeType - JNE.A(13448))
        {
            case 2:
                return A((IxtadorLine)other, bezierPath, E(position), closingOption, options);
            case 0:
                return A((IxtadorPolyline)other, bezierPath, E(position), closingOption, options);
            case 1:
                return A((IxtadorEllipticalArc)other, bezierPath, E(position), closingOption, options);
            case 4:
                return A(bezierPath, (IxtadorPath)other, position, closingOption, options);
            case 5:
                return A(bezierPath, (IxtadorBezierPath)other, position, closingOption, options);
            default:
                return null;
        }
    }

    /// <summary>
    /// Joins a Bezier path with a path. The result holds PJH.A copies of the path's subpaths plus
    /// the Bezier's subpaths, in each case given by the single-argument A. The link between the
    /// shapes is either a two-point bridge subpath, a point added to a neighbouring polyline, or a
    /// Bezier end point moved by KJH.A. B prepares the Bezier in the first and fourth blocks, LHF.A
    /// in the other two.
    /// </summary>
    private static IxtadorShape A(IxtadorBezierPath bezierPath, IxtadorPath path, BLE position, ClosingOption closingOption, TKE options)
    {
        IList<IxtadorPoint> list = TSE.A(bezierPath);
        IxtadorPath ixtadorPath = null;
        List<IxtadorPoint> vertices = SHF.A();
        // Guard. If the path has more subpaths than JNE.A(13452), the Bezier must have more points
        // than JNE.A(13456) or null is returned. Otherwise JNE.A(13460) decides.
        if ((YIH.A(UIH.A(path)) <= JNE.A(13452) ? JNE.A(13460) : ZJF.A(list) > JNE.A(13456) ? 1 : 0) == 0)
        {
            return ixtadorPath;
        }
        // Point names used below: ixtadorPoint and ixtadorPoint2 are the Bezier's first and last control
        // points. ixtadorPoint3 is the path start. ixtadorPoint4 is the end of the path's last subpath.
        IxtadorPoint ixtadorPoint = YJF.A(list, JNE.A(13464));
        IxtadorPoint ixtadorPoint2 = YJF.A(list, ZJF.A(list) - JNE.A(13468));
        IxtadorPoint ixtadorPoint3 = KTG.A(path);
        IxtadorPoint ixtadorPoint4 = CJH.A(XIH.A(UIH.A(path), YIH.A(UIH.A(path)) - JNE.A(13472)));
        // subpaths collects PJH.A of each of the path's subpaths in index order. Every later edit
        // in this method works on this list, not on UIH.A(path).
        List<Subpath> subpaths = HJH.A();
        for (int i = JNE.A(13476); i < YIH.A(UIH.A(path)); i += JNE.A(13480))
        {
            FJH.A(subpaths, PJH.A(XIH.A(UIH.A(path), i)));
        }
        // In the first block the result starts at the Bezier's last control point, ixtadorPoint2.
        // The Bezier's first control point is linked to the path start.
        if ((int)position == JNE.A(13484))
        {
            // Two closingOption values lead in: the first defers to JNE.A(13496), and only the
            // second gives a literal 1. A zero result sends closingOption to the moved-point
            // branch below.
            if (((int)closingOption == JNE.A(13488) ? JNE.A(13496) : (int)closingOption == JNE.A(13492) ? 1 : 0) != 0)
            {
                ixtadorPath = (IxtadorPath)XAF.A((IxtadorShapeType)JNE.A(13500));
                IxtadorBezierPath sourcePath = B(bezierPath);
                List<Subpath> subpatsFromBezierPath = A(sourcePath);
                // If the subpath at index JNE.A(13504) has ZIH.A value JNE.A(13508), the polyline
                // from dud gets the Bezier's first control point through QBG.A at index
                // JNE.A(13516). It is then passed with that list entry to WIH.A, so no separate
                // bridge subpath is built.
                if ((int)ZIH.A(XIH.A(UIH.A(path), JNE.A(13504))) == JNE.A(13508))
                {
                    IxtadorPolyline ixtadorPolyline = (IxtadorPolyline)dud(path, JNE.A(13512));
                    QBG.A(QAF.A(ixtadorPolyline), JNE.A(13516), VJF.A(ixtadorPoint));
                    WIH.A(LJH.A(subpaths, JNE.A(13520)), ixtadorPolyline);
                    NJH.A(subpaths, JNE.A(13524), subpatsFromBezierPath);
                }
                else
                {
                    // Otherwise a two-point bridge from the Bezier's first control point to the
                    // path start is passed to OJH.A, and the Bezier subpaths then go to NJH.A.
                    VAF.A(vertices, VJF.A(ixtadorPoint));
                    VAF.A(vertices, VJF.A(ixtadorPoint3));
                    Subpath subpath = VIH.A(vertices);
                    OJH.A(subpaths, JNE.A(13528), subpath);
                    NJH.A(subpaths, JNE.A(13532), subpatsFromBezierPath);
                }
                AJH.A(ixtadorPath, VJF.A(ixtadorPoint2));
                EJH.A(ixtadorPath, subpaths);
            }
            else if ((int)closingOption == JNE.A(13536))
            {
                ixtadorPath = (IxtadorPath)XAF.A((IxtadorShapeType)JNE.A(13540));
                IxtadorBezierPath sourcePath = B(bezierPath);
                // Second closing branch: no bridge is made. KJH.A sets the last point of the
                // B(bezierPath) list to the path start before the subpaths are taken from it.
                KJH.A(YJF.A(TSE.A(sourcePath), ZJF.A(TSE.A(sourcePath)) - JNE.A(13544)), ixtadorPoint3);
                List<Subpath> subpatsFromBezierPath = A(sourcePath);
                NJH.A(subpaths, JNE.A(13548), subpatsFromBezierPath);
                AJH.A(ixtadorPath, VJF.A(ixtadorPoint2));
                EJH.A(ixtadorPath, subpaths);
            }
        }
        else if ((int)position == JNE.A(13552))
        {
            if (((int)closingOption == JNE.A(13556) ? JNE.A(13564) : (int)closingOption == JNE.A(13560) ? 1 : 0) != 0)
            {
                ixtadorPath = (IxtadorPath)XAF.A((IxtadorShapeType)JNE.A(13568));
                IxtadorBezierPath ixtadorBezierPath = (IxtadorBezierPath)LHF.A(bezierPath);
                List<Subpath> subpatsFromBezierPath = A(ixtadorBezierPath);
                // Tests the subpath at an index counted back from the subpath count. On a ZIH.A
                // match the Bezier's first control point is added with VAF.A to that polyline.
                // MJH.A then gives the list slot that WIH.A receives.
                if ((int)ZIH.A(XIH.A(UIH.A(path), YIH.A(UIH.A(path)) - JNE.A(13572))) == JNE.A(13576))
                {
                    IxtadorPolyline ixtadorPolyline = (IxtadorPolyline)dud(path, YIH.A(UIH.A(path)) - JNE.A(13580));
                    VAF.A(QAF.A(ixtadorPolyline), VJF.A(ixtadorPoint));
                    WIH.A(LJH.A(subpaths, MJH.A(subpaths) - JNE.A(13584)), ixtadorPolyline);
                    JJH.A(subpaths, subpatsFromBezierPath);
                }
                else
                {
                    // Otherwise the bridge runs from ixtadorPoint4 to the Bezier's first control
                    // point, and is added before the Bezier subpaths are added by JJH.A.
                    VAF.A(vertices, VJF.A(ixtadorPoint4));
                    VAF.A(vertices, VJF.A(ixtadorPoint));
                    Subpath subpath2 = VIH.A(vertices);
                    FJH.A(subpaths, subpath2);
                    JJH.A(subpaths, subpatsFromBezierPath);
                }
                AJH.A(ixtadorPath, VJF.A(ixtadorPoint3));
                EJH.A(ixtadorPath, subpaths);
            }
            else if ((int)closingOption == JNE.A(13588))
            {
                ixtadorPath = (IxtadorPath)XAF.A((IxtadorShapeType)JNE.A(13592));
                IxtadorBezierPath ixtadorBezierPath = (IxtadorBezierPath)LHF.A(bezierPath);
                // Instead of a bridge, the Bezier point at index JNE.A(13596) is set to
                // ixtadorPoint4 before conversion.
                KJH.A(YJF.A(TSE.A(ixtadorBezierPath), JNE.A(13596)), ixtadorPoint4);
                List<Subpath> subpatsFromBezierPath = A(ixtadorBezierPath);
                JJH.A(subpaths, subpatsFromBezierPath);
                AJH.A(ixtadorPath, VJF.A(ixtadorPoint3));
                EJH.A(ixtadorPath, subpaths);
            }
        }
        else if ((int)position == JNE.A(13600))
        {
            if (((int)closingOption == JNE.A(13604) ? JNE.A(13612) : (int)closingOption == JNE.A(13608) ? 1 : 0) != 0)
            {
                ixtadorPath = (IxtadorPath)XAF.A((IxtadorShapeType)JNE.A(13616));
                IxtadorBezierPath ixtadorBezierPath = (IxtadorBezierPath)LHF.A(bezierPath);
                List<Subpath> subpatsFromBezierPath = A(ixtadorBezierPath);
                if ((int)ZIH.A(XIH.A(UIH.A(path), JNE.A(13620))) == JNE.A(13624))
                {
                    IxtadorPolyline ixtadorPolyline = (IxtadorPolyline)dud(path, JNE.A(13628));
                    // Same first-subpath test as in the first block, but the point inserted with
                    // QBG.A is the Bezier's last control point.
                    QBG.A(QAF.A(ixtadorPolyline), JNE.A(13632), VJF.A(ixtadorPoint2));
                    WIH.A(LJH.A(subpaths, JNE.A(13636)), ixtadorPolyline);
                    NJH.A(subpaths, JNE.A(13640), subpatsFromBezierPath);
                }
                else
                {
                    VAF.A(vertices, VJF.A(ixtadorPoint2));
                    VAF.A(vertices, VJF.A(ixtadorPoint3));
                    Subpath subpath3 = VIH.A(vertices);
                    OJH.A(subpaths, JNE.A(13644), subpath3);
                    NJH.A(subpaths, JNE.A(13648), subpatsFromBezierPath);
                }
                AJH.A(ixtadorPath, VJF.A(ixtadorPoint));
                EJH.A(ixtadorPath, subpaths);
            }
            else if ((int)closingOption == JNE.A(13652))
            {
                ixtadorPath = (IxtadorPath)XAF.A((IxtadorShapeType)JNE.A(13656));
                IxtadorBezierPath ixtadorBezierPath = (IxtadorBezierPath)LHF.A(bezierPath);
                // The last control point of the Bezier is moved onto the path start before the
                // Bezier is converted to subpaths, so the two touch directly.
                KJH.A(YJF.A(TSE.A(ixtadorBezierPath), ZJF.A(TSE.A(ixtadorBezierPath)) - JNE.A(13660)), ixtadorPoint3);
                List<Subpath> subpatsFromBezierPath = A(ixtadorBezierPath);
                NJH.A(subpaths, JNE.A(13664), subpatsFromBezierPath);
                AJH.A(ixtadorPath, VJF.A(ixtadorPoint));
                EJH.A(ixtadorPath, subpaths);
            }
        }
        else if ((int)position == JNE.A(13668))
        {
            if (((int)closingOption == JNE.A(13672) ? JNE.A(13680) : (int)closingOption == JNE.A(13676) ? 1 : 0) != 0)
            {
                ixtadorPath = (IxtadorPath)XAF.A((IxtadorShapeType)JNE.A(13684));
                IxtadorBezierPath sourcePath = B(bezierPath);
                List<Subpath> subpatsFromBezierPath = A(sourcePath);
                // Same last-subpath test as in the second block. A match appends ixtadorPoint2 to
                // that polyline instead of building a bridge.
                if ((int)ZIH.A(XIH.A(UIH.A(path), YIH.A(UIH.A(path)) - JNE.A(13688))) == JNE.A(13692))
                {
                    IxtadorPolyline ixtadorPolyline = (IxtadorPolyline)dud(path, YIH.A(UIH.A(path)) - JNE.A(13696));
                    VAF.A(QAF.A(ixtadorPolyline), VJF.A(ixtadorPoint2));
                    WIH.A(LJH.A(subpaths, MJH.A(subpaths) - JNE.A(13700)), ixtadorPolyline);
                    JJH.A(subpaths, subpatsFromBezierPath);
                }
                else
                {
                    VAF.A(vertices, VJF.A(ixtadorPoint4));
                    VAF.A(vertices, VJF.A(ixtadorPoint2));
                    Subpath subpath4 = VIH.A(vertices);
                    FJH.A(subpaths, subpath4);
                    JJH.A(subpaths, subpatsFromBezierPath);
                }
                AJH.A(ixtadorPath, VJF.A(ixtadorPoint3));
                EJH.A(ixtadorPath, subpaths);
            }
            else if ((int)closingOption == JNE.A(13704))
            {
                ixtadorPath = (IxtadorPath)XAF.A((IxtadorShapeType)JNE.A(13708));
                IxtadorBezierPath sourcePath = B(bezierPath);
                List<Subpath> subpatsFromBezierPath = A(sourcePath);
                // Moved-point variant: the point at index JNE.A(13712) of the B(bezierPath) list
                // is set to ixtadorPoint4.
                KJH.A(YJF.A(TSE.A(sourcePath), JNE.A(13712)), ixtadorPoint4);
                JJH.A(subpaths, subpatsFromBezierPath);
                AJH.A(ixtadorPath, VJF.A(ixtadorPoint3));
                EJH.A(ixtadorPath, subpaths);
            }
        }
        // Null when the guard failed or no position and closing branch matched.
        return ixtadorPath;
    }

    /// <summary>
    /// Joins two Bezier paths. Each block converts one Bezier, adds a link, then converts the
    /// other. B prepares first in the first block and second in the last block; LHF.A is used in
    /// every other case.
    /// </summary>
    private static IxtadorShape A(IxtadorBezierPath first, IxtadorBezierPath second, BLE position, ClosingOption closingOption, TKE options)
    {
        IxtadorPath ixtadorPath = null;
        IList<IxtadorPoint> list = TSE.A(first);
        IList<IxtadorPoint> list2 = TSE.A(second);
        // Guard. If first has more points than JNE.A(13716), second must have more than
        // JNE.A(13720) or null is returned. Otherwise JNE.A(13724) decides.
        if ((ZJF.A(list) <= JNE.A(13716) ? JNE.A(13724) : ZJF.A(list2) > JNE.A(13720) ? 1 : 0) == 0)
        {
            return ixtadorPath;
        }
        // ixtadorPoint and ixtadorPoint2 are the first and last points of the first Bezier. ixtadorPoint3 and
        // ixtadorPoint4 are the first and last points of the second.
        IxtadorPoint ixtadorPoint = YJF.A(list, JNE.A(13728));
        IxtadorPoint ixtadorPoint2 = YJF.A(list, ZJF.A(list) - JNE.A(13732));
        IxtadorPoint ixtadorPoint3 = YJF.A(list2, JNE.A(13736));
        IxtadorPoint ixtadorPoint4 = YJF.A(list2, ZJF.A(list2) - JNE.A(13740));
        List<IxtadorPoint> vertices = SHF.A();
        List<Subpath> subpaths = HJH.A();
        // The first block adds first's subpaths, then a bridge, then second's, and starts the path
        // at ixtadorPoint2.
        if ((int)position == JNE.A(13744))
        {
            if (((int)closingOption == JNE.A(13748) ? JNE.A(13756) : (int)closingOption == JNE.A(13752) ? 1 : 0) != 0)
            {
                ixtadorPath = (IxtadorPath)XAF.A((IxtadorShapeType)JNE.A(13760));
                IxtadorBezierPath ixtadorBezierPath = B(first);
                List<Subpath> subpatsFromBezierPath = A(ixtadorBezierPath);
                JJH.A(subpaths, subpatsFromBezierPath);
                // Bridge from the first Bezier's first point to the second Bezier's first point. B
                // is applied to the first Bezier, and the path starts at ixtadorPoint2.
                VAF.A(vertices, VJF.A(ixtadorPoint));
                VAF.A(vertices, VJF.A(ixtadorPoint3));
                Subpath subpath = VIH.A(vertices);
                FJH.A(subpaths, subpath);
                IxtadorBezierPath ixtadorBezierPath2 = (IxtadorBezierPath)LHF.A(second);
                List<Subpath> subpatsFromBezierPath2 = A(ixtadorBezierPath2);
                JJH.A(subpaths, subpatsFromBezierPath2);
                AJH.A(ixtadorPath, ixtadorPoint2);
                EJH.A(ixtadorPath, subpaths);
            }
            else if ((int)closingOption == JNE.A(13764))
            {
                ixtadorPath = (IxtadorPath)XAF.A((IxtadorShapeType)JNE.A(13768));
                IxtadorBezierPath ixtadorBezierPath = B(first);
                List<Subpath> subpatsFromBezierPath = A(ixtadorBezierPath);
                JJH.A(subpaths, subpatsFromBezierPath);
                IxtadorBezierPath ixtadorBezierPath2 = (IxtadorBezierPath)LHF.A(second);
                // Moved-point variant: second's point at index JNE.A(13772) is set to the last
                // point of the B(first) list, so no bridge subpath is built.
                KJH.A(YJF.A(TSE.A(ixtadorBezierPath2), JNE.A(13772)), YJF.A(TSE.A(ixtadorBezierPath), ZJF.A(TSE.A(ixtadorBezierPath)) - JNE.A(13776)));
                List<Subpath> subpatsFromBezierPath2 = A(ixtadorBezierPath2);
                JJH.A(subpaths, subpatsFromBezierPath2);
                AJH.A(ixtadorPath, ixtadorPoint2);
                EJH.A(ixtadorPath, subpaths);
            }
        }
        else if ((int)position == JNE.A(13780))
        {
            if (((int)closingOption == JNE.A(13784) ? JNE.A(13792) : (int)closingOption == JNE.A(13788) ? 1 : 0) != 0)
            {
                ixtadorPath = (IxtadorPath)XAF.A((IxtadorShapeType)JNE.A(13796));
                IxtadorBezierPath ixtadorBezierPath2 = (IxtadorBezierPath)LHF.A(second);
                List<Subpath> subpatsFromBezierPath2 = A(ixtadorBezierPath2);
                JJH.A(subpaths, subpatsFromBezierPath2);
                VAF.A(vertices, VJF.A(ixtadorPoint4));
                VAF.A(vertices, VJF.A(ixtadorPoint));
                Subpath subpath2 = VIH.A(vertices);
                FJH.A(subpaths, subpath2);
                IxtadorBezierPath ixtadorBezierPath = (IxtadorBezierPath)LHF.A(first);
                List<Subpath> subpatsFromBezierPath = A(ixtadorBezierPath);
                JJH.A(subpaths, subpatsFromBezierPath);
                AJH.A(ixtadorPath, ixtadorPoint3);
                EJH.A(ixtadorPath, subpaths);
            }
            else if ((int)closingOption == JNE.A(13800))
            {
                ixtadorPath = (IxtadorPath)XAF.A((IxtadorShapeType)JNE.A(13804));
                IxtadorBezierPath ixtadorBezierPath2 = (IxtadorBezierPath)LHF.A(second);
                List<Subpath> subpatsFromBezierPath2 = A(ixtadorBezierPath2);
                JJH.A(subpaths, subpatsFromBezierPath2);
                IxtadorBezierPath ixtadorBezierPath = (IxtadorBezierPath)LHF.A(first);
                // first's point at index JNE.A(13808) is set to the last point of second's list,
                // replacing the bridge.
                KJH.A(YJF.A(TSE.A(ixtadorBezierPath), JNE.A(13808)), YJF.A(TSE.A(ixtadorBezierPath2), ZJF.A(TSE.A(ixtadorBezierPath2)) - JNE.A(13812)));
                List<Subpath> subpatsFromBezierPath = A(ixtadorBezierPath);
                JJH.A(subpaths, subpatsFromBezierPath);
                AJH.A(ixtadorPath, ixtadorPoint3);
                EJH.A(ixtadorPath, subpaths);
            }
        }
        else if ((int)position == JNE.A(13816))
        {
            if (((int)closingOption == JNE.A(13820) ? JNE.A(13828) : (int)closingOption == JNE.A(13824) ? 1 : 0) != 0)
            {
                ixtadorPath = (IxtadorPath)XAF.A((IxtadorShapeType)JNE.A(13832));
                IxtadorBezierPath ixtadorBezierPath = (IxtadorBezierPath)LHF.A(first);
                List<Subpath> subpatsFromBezierPath = A(ixtadorBezierPath);
                JJH.A(subpaths, subpatsFromBezierPath);
                VAF.A(vertices, VJF.A(ixtadorPoint2));
                VAF.A(vertices, VJF.A(ixtadorPoint3));
                Subpath subpath3 = VIH.A(vertices);
                FJH.A(subpaths, subpath3);
                IxtadorBezierPath ixtadorBezierPath2 = (IxtadorBezierPath)LHF.A(second);
                List<Subpath> subpatsFromBezierPath2 = A(ixtadorBezierPath2);
                JJH.A(subpaths, subpatsFromBezierPath2);
                AJH.A(ixtadorPath, ixtadorPoint);
                EJH.A(ixtadorPath, subpaths);
            }
            else if ((int)closingOption == JNE.A(13836))
            {
                ixtadorPath = (IxtadorPath)XAF.A((IxtadorShapeType)JNE.A(13840));
                IxtadorBezierPath ixtadorBezierPath = (IxtadorBezierPath)LHF.A(first);
                List<Subpath> subpatsFromBezierPath = A(ixtadorBezierPath);
                JJH.A(subpaths, subpatsFromBezierPath);
                IxtadorBezierPath ixtadorBezierPath2 = (IxtadorBezierPath)LHF.A(second);
                // second's point at index JNE.A(13844) is set to first's last point, replacing the
                // bridge.
                KJH.A(YJF.A(TSE.A(ixtadorBezierPath2), JNE.A(13844)), YJF.A(TSE.A(ixtadorBezierPath), ZJF.A(TSE.A(ixtadorBezierPath)) - JNE.A(13848)));
                List<Subpath> subpatsFromBezierPath2 = A(ixtadorBezierPath2);
                JJH.A(subpaths, subpatsFromBezierPath2);
                AJH.A(ixtadorPath, ixtadorPoint);
                EJH.A(ixtadorPath, subpaths);
            }
        }
        else if ((int)position == JNE.A(13852))
        {
            if (((int)closingOption == JNE.A(13856) ? JNE.A(13864) : (int)closingOption == JNE.A(13860) ? 1 : 0) != 0)
            {
                ixtadorPath = (IxtadorPath)XAF.A((IxtadorShapeType)JNE.A(13868));
                IxtadorBezierPath ixtadorBezierPath = (IxtadorBezierPath)LHF.A(first);
                List<Subpath> subpatsFromBezierPath = A(ixtadorBezierPath);
                JJH.A(subpaths, subpatsFromBezierPath);
                VAF.A(vertices, VJF.A(ixtadorPoint2));
                VAF.A(vertices, VJF.A(ixtadorPoint4));
                Subpath subpath4 = VIH.A(vertices);
                FJH.A(subpaths, subpath4);
                IxtadorBezierPath ixtadorBezierPath2 = B(second);
                List<Subpath> subpatsFromBezierPath2 = A(ixtadorBezierPath2);
                JJH.A(subpaths, subpatsFromBezierPath2);
                AJH.A(ixtadorPath, ixtadorPoint);
                EJH.A(ixtadorPath, subpaths);
            }
            else if ((int)closingOption == JNE.A(13872))
            {
                ixtadorPath = (IxtadorPath)XAF.A((IxtadorShapeType)JNE.A(13876));
                IxtadorBezierPath ixtadorBezierPath = (IxtadorBezierPath)LHF.A(first);
                List<Subpath> subpatsFromBezierPath = A(ixtadorBezierPath);
                JJH.A(subpaths, subpatsFromBezierPath);
                IxtadorBezierPath ixtadorBezierPath2 = B(second);
                // The first point of the B(second) list is set to first's last point before
                // second's subpaths are produced.
                KJH.A(YJF.A(TSE.A(ixtadorBezierPath2), JNE.A(13880)), YJF.A(TSE.A(ixtadorBezierPath), ZJF.A(TSE.A(ixtadorBezierPath)) - JNE.A(13884)));
                List<Subpath> subpatsFromBezierPath2 = A(ixtadorBezierPath2);
                JJH.A(subpaths, subpatsFromBezierPath2);
                AJH.A(ixtadorPath, ixtadorPoint);
                EJH.A(ixtadorPath, subpaths);
            }
        }
        // Null when the guard failed or no position and closing branch matched.
        return ixtadorPath;
    }
}
