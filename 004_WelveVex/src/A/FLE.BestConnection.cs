/*
 * Joins a line or a polyline to an elliptical arc, and splices such a join into the first or last
 * subpath of an existing path. The line–arc and polyline–arc A overloads run the same search. For
 * each parameter that FLE.A writes into a list for the arc and a line, they build a candidate
 * path. The candidate must lie within tolerance of a line end and an arc end, both chosen by
 * direction. Among candidates the two-arc A overload accepts, they keep the one with the lowest
 * score from the four-shape A overload. B chooses the front or back subpath of a path by direction
 * and rebuilds the path around the piece returned for it. All methods are static and share no
 * state, and the three path-returning methods return null when nothing qualifies.
 */
using System;
using System.Collections.Generic;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Shapes;
namespace A
{
internal sealed partial class FLE
{
    /// <summary>
    /// Returns the best candidate path, a polyline subpath followed by an arc subpath, or null if
    /// no parameter passes both the tolerance test and the two-arc check.
    /// </summary>
    private static IxtadorPath A(IxtadorLine line, IxtadorEllipticalArc ellipticalArc, float tolerance, ALE direction)
    {
        System.Collections.Generic.List<float> lineParameters = NPG.A();
        // FLE.A fills lineParameters, and the loop below walks whatever it leaves there; an empty
        // list skips the loop and leaves result null.
        FLE.A(ellipticalArc, line, lineParameters);
        float b, c;
        IxtadorPoint point;
        IxtadorEllipticalArc arc;
        // One points list serves every iteration; JRG.A is applied to it at the top of each pass
        // before it is refilled.
        System.Collections.Generic.List<IxtadorPoint> points = SHF.A();
        IxtadorPath ixtadorPath = null;
        IxtadorPath result = null;
        // num holds the lowest score accepted so far. A candidate must score strictly below it, so
        // on a tie the earlier parameter wins.
        System.Single num = JNE.dtf(14832);
        for (System.Int32 i = JNE.A(14836); i < LPG.A(lineParameters); i += JNE.A(14936))
        {
            System.Single x = KPG.A(lineParameters, i);
            // point2 is the single point per parameter that every branch tests and joins to.
            IxtadorPoint point2 = FLE.A(ellipticalArc, x);
            JRG.A(points);
            // The four direction values pick which line end is tested (RDF or PDF) and which arc
            // point is tested (QEF alone, or QEF plus NEF).
            if ((int)direction == JNE.A(14840))
            {
                point = FLE.A(ellipticalArc, QEF.A(ellipticalArc));
                // c measures point2 against the arc point at QEF; b measures it against the line's
                // RDF end.
                c = BKF.A(point2, point);
                b = BKF.A(point2, RDF.A(line));
                // Both tests are strict, so a value equal to tolerance rejects the parameter.
                if (b < tolerance && c < tolerance)
                {
                    ixtadorPath = (IxtadorPath)XAF.A((IxtadorShapeType)JNE.A(14848));
                    // Since b was measured at the RDF end, the polyline runs from the other end,
                    // PDF, to point2.
                    VAF.A(points, VJF.A(PDF.A(line)));
                    VAF.A(points, VJF.A(point2));
                    // The path's start is read from points at a fixed index, after both points are
                    // in the list.
                    AJH.A(ixtadorPath, VJF.A(PAF.A(points, JNE.A(14852))));
                    IxtadorPolyline s1Polyline = (IxtadorPolyline)XAF.A((IxtadorShapeType)JNE.A(14856));
                    ZHH.A(QAF.A(s1Polyline), points);
                    PolylineSubpath s1PolylineSubPath = RJH.A(s1Polyline);
                    // The polyline subpath reaches TIH.A before the arc subpath, and that is the
                    // order the two parts are handed to the path's subpath list.
                    TIH.A(UIH.A(ixtadorPath), s1PolylineSubPath);
                    // The candidate arc comes from FLE.A with parameter x and a flag taken from a
                    // JNE constant.
                    arc = FLE.A(ellipticalArc, x, JNE.A(14860) != 0);
                    EllipticalArcSubpath s1EllipseArcSubpath = GJH.A(arc);
                    TIH.A(UIH.A(ixtadorPath), s1EllipseArcSubpath);
                    // The score pairs the input line with the new polyline and the input arc with
                    // the new arc.
                    System.Single distB = FLE.A(line, ellipticalArc, s1Polyline, arc);
                    // A low score alone does not win: the two-arc overload must also accept the
                    // new arc against the original.
                    if (FLE.A(ellipticalArc, arc))
                    {
                        if (distB < num)
                        {
                            num = distB;
                            // The stored result goes through LHF.A rather than holding the working
                            // ixtadorPath reference.
                            result = (IxtadorPath)LHF.A(ixtadorPath);
                        }
                    }
                }
            }
            else if ((int)direction == JNE.A(14864))
            {
                // Mirror of the first branch: the tolerance test uses the PDF end, so the polyline
                // starts from RDF.
                point = FLE.A(ellipticalArc, QEF.A(ellipticalArc));
                c = BKF.A(point2, point);
                b = BKF.A(point2, PDF.A(line));
                if (b < tolerance && c < tolerance)
                {
                    ixtadorPath = (IxtadorPath)XAF.A((IxtadorShapeType)JNE.A(14872));
                    VAF.A(points, VJF.A(RDF.A(line)));
                    VAF.A(points, VJF.A(point2));
                    AJH.A(ixtadorPath, VJF.A(PAF.A(points, JNE.A(14876))));
                    IxtadorPolyline s2Polyline = (IxtadorPolyline)XAF.A((IxtadorShapeType)JNE.A(14880));
                    ZHH.A(QAF.A(s2Polyline), points);
                    PolylineSubpath s2PolylineSubpath = RJH.A(s2Polyline);
                    TIH.A(UIH.A(ixtadorPath), s2PolylineSubpath);
                    arc = FLE.A(ellipticalArc, x, JNE.A(14884) != 0);
                    EllipticalArcSubpath s2EllipticalArcSubpath = GJH.A(arc);
                    TIH.A(UIH.A(ixtadorPath), s2EllipticalArcSubpath);
                    System.Single distB2 = FLE.A(line, ellipticalArc, s2Polyline, arc);
                    if (FLE.A(ellipticalArc, arc))
                    {
                        if (distB2 < num)
                        {
                            num = distB2;
                            result = (IxtadorPath)LHF.A(ixtadorPath);
                        }
                    }
                }
            }
            else if ((int)direction == JNE.A(14888))
            {
                // This branch and the next test against the arc point at QEF plus NEF rather than
                // at QEF alone.
                point = FLE.A(ellipticalArc, QEF.A(ellipticalArc) + NEF.A(ellipticalArc));
                c = BKF.A(point2, point);
                b = BKF.A(point2, RDF.A(line));
                if (b < tolerance && c < tolerance)
                {
                    ixtadorPath = (IxtadorPath)XAF.A((IxtadorShapeType)JNE.A(14896));
                    VAF.A(points, VJF.A(PDF.A(line)));
                    VAF.A(points, VJF.A(point2));
                    AJH.A(ixtadorPath, VJF.A(PAF.A(points, JNE.A(14900))));
                    IxtadorPolyline s3Polyline = (IxtadorPolyline)XAF.A((IxtadorShapeType)JNE.A(14904));
                    ZHH.A(QAF.A(s3Polyline), points);
                    PolylineSubpath s3PolylineSubpath = RJH.A(s3Polyline);
                    TIH.A(UIH.A(ixtadorPath), s3PolylineSubpath);
                    arc = FLE.A(ellipticalArc, x, JNE.A(14908) != 0);
                    EllipticalArcSubpath s3EllipticalArcSubpath = GJH.A(arc);
                    TIH.A(UIH.A(ixtadorPath), s3EllipticalArcSubpath);
                    System.Single distB3 = FLE.A(line, ellipticalArc, s3Polyline, arc);
                    if (FLE.A(ellipticalArc, arc))
                    {
                        if (distB3 < num)
                        {
                            num = distB3;
                            result = (IxtadorPath)LHF.A(ixtadorPath);
                        }
                    }
                }
            }
            else if ((int)direction == JNE.A(14912))
            {
                point = FLE.A(ellipticalArc, QEF.A(ellipticalArc) + NEF.A(ellipticalArc));
                c = BKF.A(point2, point);
                // Same arc point as the previous branch, but the line test uses PDF, so the
                // polyline starts from RDF.
                b = BKF.A(point2, PDF.A(line));
                if (b < tolerance && c < tolerance)
                {
                    ixtadorPath = (IxtadorPath)XAF.A((IxtadorShapeType)JNE.A(14920));
                    VAF.A(points, VJF.A(RDF.A(line)));
                    VAF.A(points, VJF.A(point2));
                    AJH.A(ixtadorPath, VJF.A(PAF.A(points, JNE.A(14924))));
                    IxtadorPolyline s4Polyline = (IxtadorPolyline)XAF.A((IxtadorShapeType)JNE.A(14928));
                    ZHH.A(QAF.A(s4Polyline), points);
                    PolylineSubpath s4PolylineSubpath = RJH.A(s4Polyline);
                    TIH.A(UIH.A(ixtadorPath), s4PolylineSubpath);
                    arc = FLE.A(ellipticalArc, x, JNE.A(14932) != 0);
                    EllipticalArcSubpath s4EllipticalArcSubpath = GJH.A(arc);
                    TIH.A(UIH.A(ixtadorPath), s4EllipticalArcSubpath);
                    System.Single distB4 = FLE.A(line, ellipticalArc, s4Polyline, arc);
                    if (FLE.A(ellipticalArc, arc))
                    {
                        if (distB4 < num)
                        {
                            num = distB4;
                            result = (IxtadorPath)LHF.A(ixtadorPath);
                        }
                    }
                }
            }
        }
        // Null when the loop ran no iterations or no candidate passed.
        return result;
    }
    /// <summary>
    /// Same search as the line–arc overload, but the join keeps the polyline's points. A temporary
    /// line built from two points at one end of the polyline stands in for the line.
    /// </summary>
    private static IxtadorPath A(IxtadorPolyline polyline, IxtadorEllipticalArc ellipticalArc, System.Single tolerance, ALE direction)
    {
        System.Collections.Generic.List<IxtadorPoint> points = QAF.A(polyline);
        IxtadorPath result = null;
        IxtadorPath ixtadorPath = null;
        // Too few points leaves result null without any search.
        if (UBF.A(points) > JNE.A(14940))
        {
            System.Collections.Generic.List<System.Single> lineParameters = NPG.A();
            IxtadorLine line = (IxtadorLine)XAF.A((IxtadorShapeType)JNE.A(14944));
            // Direction 0 and one JNE value take the temporary line's two points from fixed front
            // indices; the two other values take them counted back from the last point.
            if ((int)direction == 0 || (int)direction == JNE.A(14948))
            {
                KJH.A(RDF.A(line), PAF.A(points, JNE.A(14956)));
                KJH.A(PDF.A(line), PAF.A(points, JNE.A(14960)));
            }
            else if ((int)direction == JNE.A(14964) || (int)direction == JNE.A(14968))
            {
                KJH.A(RDF.A(line), PAF.A(points, UBF.A(points) - JNE.A(14976)));
                KJH.A(PDF.A(line), PAF.A(points, UBF.A(points) - JNE.A(14980)));
            }
            // The parameters are found against the temporary two-point line, not the whole
            // polyline.
            FLE.A(ellipticalArc, line, lineParameters);
            IxtadorPoint point2, point3;
            IxtadorEllipticalArc arc;
            System.Collections.Generic.List<IxtadorPoint> points2;
            System.Single num;
            System.Single num2;
            System.Collections.Generic.List<IxtadorPoint> points3 = SHF.A();
            System.Single num3 = JNE.dtf(14984);
            for (System.Int32 i = JNE.A(14988); i < LPG.A(lineParameters); i += JNE.A(15104))
            {
                System.Single x = KPG.A(lineParameters, i);
                IxtadorPoint point = FLE.A(ellipticalArc, x);
                JRG.A(points3);
                // points2 is obtained anew from QIH.A(points) on every pass, and all edits below
                // go to points2.
                points2 = QIH.A(points);
                if ((int)direction == JNE.A(14992))
                {
                    point2 = FLE.A(ellipticalArc, QEF.A(ellipticalArc));
                    num2 = BKF.A(point, point2);
                    // num is measured against a line end and num2 against the chosen arc point;
                    // both must fall below tolerance.
                    num = BKF.A(point, RDF.A(line));
                    if (num < tolerance && num2 < tolerance)
                    {
                        ixtadorPath = (IxtadorPath)XAF.A((IxtadorShapeType)JNE.A(15000));
                        // Front-end branches apply RIH.A at a fixed index and then SIH.A before
                        // appending the arc point.
                        RIH.A(points2, JNE.A(15004));
                        SIH.A(points2);
                        VAF.A(points2, VJF.A(point));
                        AJH.A(ixtadorPath, VJF.A(PAF.A(points2, JNE.A(15008))));
                        IxtadorPolyline s1Polyline = (IxtadorPolyline)XAF.A((IxtadorShapeType)JNE.A(15012));
                        ZHH.A(QAF.A(s1Polyline), points2);
                        PolylineSubpath s1PolylineSubPath1 = RJH.A(s1Polyline);
                        TIH.A(UIH.A(ixtadorPath), s1PolylineSubPath1);
                        arc = FLE.A(ellipticalArc, x, JNE.A(15016) != 0);
                        EllipticalArcSubpath s1EllipseArcSubpath1 = GJH.A(arc);
                        TIH.A(UIH.A(ixtadorPath), s1EllipseArcSubpath1);
                        // The score compares the caller's original polyline, not the temporary
                        // line, with the new polyline.
                        System.Single distB = FLE.A(polyline, ellipticalArc, s1Polyline, arc);
                        if (FLE.A(ellipticalArc, arc))
                        {
                            if (distB < num3)
                            {
                                num3 = distB;
                                result = (IxtadorPath)LHF.A(ixtadorPath);
                            }
                        }
                    }
                }
                else if ((int)direction == JNE.A(15020))
                {
                    point2 = FLE.A(ellipticalArc, QEF.A(ellipticalArc));
                    num2 = BKF.A(point, point2);
                    num = BKF.A(point, PDF.A(line));
                    if (num < tolerance && num2 < tolerance)
                    {
                        ixtadorPath = (IxtadorPath)XAF.A((IxtadorShapeType)JNE.A(15028));
                        // Back-end branches apply RIH.A at an index counted from the end of
                        // points2 and skip SIH.A before appending the arc point.
                        RIH.A(points2, UBF.A(points2) - JNE.A(15032));
                        VAF.A(points2, VJF.A(point));
                        AJH.A(ixtadorPath, VJF.A(PAF.A(points2, JNE.A(15036))));
                        IxtadorPolyline s2Polyline = (IxtadorPolyline)XAF.A((IxtadorShapeType)JNE.A(15040));
                        ZHH.A(QAF.A(s2Polyline), points2);
                        PolylineSubpath s2PolylineSubpath1 = RJH.A(s2Polyline);
                        TIH.A(UIH.A(ixtadorPath), s2PolylineSubpath1);
                        arc = FLE.A(ellipticalArc, x, JNE.A(15044) != 0);
                        EllipticalArcSubpath s2EllipticalArcSubpath1 = GJH.A(arc);
                        TIH.A(UIH.A(ixtadorPath), s2EllipticalArcSubpath1);
                        System.Single distB2 = FLE.A(polyline, ellipticalArc, s2Polyline, arc);
                        if (FLE.A(ellipticalArc, arc))
                        {
                            if (distB2 < num3)
                            {
                                num3 = distB2;
                                result = (IxtadorPath)LHF.A(ixtadorPath);
                            }
                        }
                    }
                }
                else if ((int)direction == JNE.A(15048))
                {
                    // Same point handling as the first branch, but the arc is tested at QEF plus
                    // NEF.
                    point3 = FLE.A(ellipticalArc, QEF.A(ellipticalArc) + NEF.A(ellipticalArc));
                    num2 = BKF.A(point, point3);
                    num = BKF.A(point, RDF.A(line));
                    if (num < tolerance && num2 < tolerance)
                    {
                        ixtadorPath = (IxtadorPath)XAF.A((IxtadorShapeType)JNE.A(15056));
                        RIH.A(points2, JNE.A(15060));
                        SIH.A(points2);
                        VAF.A(points2, VJF.A(point));
                        AJH.A(ixtadorPath, VJF.A(PAF.A(points2, JNE.A(15064))));
                        IxtadorPolyline s3Polyline = (IxtadorPolyline)XAF.A((IxtadorShapeType)JNE.A(15068));
                        ZHH.A(QAF.A(s3Polyline), points2);
                        PolylineSubpath s3PolylineSubpath1 = RJH.A(s3Polyline);
                        TIH.A(UIH.A(ixtadorPath), s3PolylineSubpath1);
                        arc = FLE.A(ellipticalArc, x, JNE.A(15072) != 0);
                        EllipticalArcSubpath s3EllipticalArcSubpath1 = GJH.A(arc);
                        TIH.A(UIH.A(ixtadorPath), s3EllipticalArcSubpath1);
                        System.Single distB3 = FLE.A(polyline, ellipticalArc, s3Polyline, arc);
                        if (FLE.A(ellipticalArc, arc))
                        {
                            if (distB3 < num3)
                            {
                                num3 = distB3;
                                result = (IxtadorPath)LHF.A(ixtadorPath);
                            }
                        }
                    }
                }
                else if ((int)direction == JNE.A(15076))
                {
                    point3 = FLE.A(ellipticalArc, QEF.A(ellipticalArc) + NEF.A(ellipticalArc));
                    num2 = BKF.A(point, point3);
                    num = BKF.A(point, PDF.A(line));
                    if (num < tolerance && num2 < tolerance)
                    {
                        ixtadorPath = (IxtadorPath)XAF.A((IxtadorShapeType)JNE.A(15084));
                        RIH.A(points2, UBF.A(points2) - JNE.A(15088));
                        VAF.A(points2, VJF.A(point));
                        AJH.A(ixtadorPath, VJF.A(PAF.A(points2, JNE.A(15092))));
                        IxtadorPolyline s4Polyline = (IxtadorPolyline)XAF.A((IxtadorShapeType)JNE.A(15096));
                        ZHH.A(QAF.A(s4Polyline), points2);
                        PolylineSubpath s4PolylineSubpath1 = RJH.A(s4Polyline);
                        TIH.A(UIH.A(ixtadorPath), s4PolylineSubpath1);
                        arc = FLE.A(ellipticalArc, x, JNE.A(15100) != 0);
                        EllipticalArcSubpath s4EllipticalArcSubpath1 = GJH.A(arc);
                        TIH.A(UIH.A(ixtadorPath), s4EllipticalArcSubpath1);
                        System.Single distB4 = FLE.A(polyline, ellipticalArc, s4Polyline, arc);
                        if (FLE.A(ellipticalArc, arc))
                        {
                            if (distB4 < num3)
                            {
                                num3 = distB4;
                                result = (IxtadorPath)LHF.A(ixtadorPath);
                            }
                        }
                    }
                }
            }
        }
        // Null for short polylines, for a direction matching no branch, or when no candidate
        // passed.
        return result;
    }
    /// <summary>
    /// Scores how far a candidate pair is from an original pair; callers keep lower scores. SJH.A
    /// is read from each shape. Example: values 10 and 7 for the first pair and 4 and 6 for the
    /// second give ESE.A(3) + ESE.A(-2).
    /// </summary>
    private static System.Single A(IxtadorShape originalFirst, IxtadorShape originalSecond, IxtadorShape candidateFirst, IxtadorShape candidateSecond)
    {
        System.Single firstPnt_X = SJH.A(originalFirst);
        System.Single secPnt_X = SJH.A(candidateFirst);
        System.Single firstPnt_Y = SJH.A(originalSecond);
        System.Single secPnt_Y = SJH.A(candidateSecond);
        System.Double dist_X = ESE.A(firstPnt_X - secPnt_X);
        System.Double dist_Y = ESE.A(firstPnt_Y - secPnt_Y);
        // Each ESE.A result is a double and is narrowed to float separately before the two are
        // added.
        System.Single distPntsResult = (System.Single)dist_X + (System.Single)dist_Y;

        return distPntsResult;
    }
    /// <summary>
    /// Decides whether a candidate arc is kept, based on the NEF values of the two arcs.
    /// </summary>
    private static System.Boolean A(IxtadorEllipticalArc original, IxtadorEllipticalArc candidate)
    {
        System.Boolean result = JNE.A(15224) != 0;
        System.Single num = JNE.dtf(15228);
        // When both NEF values fall on the same side of the threshold, num is their difference;
        // otherwise it is their sum. Example: original 90 and candidate 30 give 30 - 90 = -60 on
        // the same side, and 30 + 90 = 120 across it.
        num = ((NEF.A(original) >= JNE.dtf(15232) && NEF.A(candidate) >= JNE.dtf(15236)) || (NEF.A(original) < JNE.dtf(15240) && NEF.A(candidate) < JNE.dtf(15244)) ? (NEF.A(candidate) - NEF.A(original)) : (NEF.A(candidate) + NEF.A(original)));

        // Only when ESE.A(num) exceeds the JNE.dtg threshold does result take the second
        // constant's truth value; otherwise the first constant stands.
        if (ESE.A(num) > JNE.dtg(15256))
        {
            result = JNE.A(15264) != 0;
        }
        return result;
    }
    /// <summary>
    /// Extends path at its front or back subpath toward line and returns the rebuilt path, or null
    /// if the subpath count is too low or the chosen subpath yields nothing.
    /// </summary>
    private static IxtadorPath B(IxtadorLine line, IxtadorPath path, System.Single tolerance, TKE options, ALE direction)
    {
        IxtadorPath result = null;
        System.Collections.Generic.IList<Subpath> subpaths = UIH.A(path);
        if (YIH.A(subpaths) > JNE.A(15268))
        {
            // Two direction values act on a subpath at a fixed front index; the other two act on
            // one counted back from the last subpath.
            if ((int)direction == JNE.A(15272))
            {
                // ZIH.A reads the subpath's kind. One value sends it to the polyline handling and
                // another to the arc handling; any other kind leaves result null.
                if ((int)ZIH.A(XIH.A(subpaths, JNE.A(15276))) == JNE.A(15280))
                {
                    // The cast relies on the ZIH.A check above; if dud returned another shape
                    // type, it would throw InvalidCastException.
                    IxtadorPolyline s1Polyline = (IxtadorPolyline)dud(path, JNE.A(15284));
                    // The inner call gets a fixed ALE value from JNE, not this method's direction.
                    IxtadorPolyline s1Polyline2 = FLE.A(line, s1Polyline, tolerance, options, (ALE)JNE.A(15288));
                    // The new polyline is used only when it is non-null and has more points than
                    // the JNE minimum.
                    if (s1Polyline2 != null && UBF.A(QAF.A(s1Polyline2)) > JNE.A(15292))
                    {
                        // Front-end branches copy path through LHF.A; back-end branches use FLE.D
                        // instead.
                        result = (IxtadorPath)LHF.A(path);
                        AJH.A(result, VJF.A(PAF.A(QAF.A(s1Polyline2), JNE.A(15300))));
                        // WIH.A puts the new polyline into the rebuilt path's subpath at the same
                        // index, after the start is taken from that polyline's first point.
                        WIH.A(XIH.A(UIH.A(result), JNE.A(15304)), s1Polyline2);
                    }
                }
                else if ((int)ZIH.A(XIH.A(subpaths, JNE.A(15308))) == JNE.A(15312))
                {
                    IxtadorEllipticalArc s2EllipseArc = (IxtadorEllipticalArc)dud(path, JNE.A(15316));
                    // Arc subpaths go to the line–arc overload in this file, which returns a whole
                    // path or null.
                    IxtadorPath s2Path = FLE.A(line, s2EllipseArc, tolerance, (ALE)JNE.A(15320));
                    if (s2Path != null)
                    {
                        result = (IxtadorPath)LHF.A(path);
                        // UJH.A acts on the subpath at the index, the start point comes from KTG.A
                        // of the returned path, and TJH.A places the returned path's subpaths at
                        // that index.
                        UJH.A(UIH.A(result), JNE.A(15324));
                        AJH.A(result, VJF.A(KTG.A(s2Path)));
                        TJH.A(result, JNE.A(15328), UIH.A(s2Path));
                    }
                }
            }
            else if ((int)direction == JNE.A(15332))
            {
                // Back end: the index is computed from the subpath count, so the path needs at
                // least as many subpaths as that offset.
                if ((int)ZIH.A(XIH.A(subpaths, YIH.A(subpaths) - JNE.A(15336))) == JNE.A(15340))
                {
                    IxtadorPolyline s3Polyline = (IxtadorPolyline)dud(path, YIH.A(subpaths) - JNE.A(15344));
                    IxtadorPolyline s3Polyline2 = FLE.A(line, s3Polyline, tolerance, options, (ALE)JNE.A(15348));
                    if (s3Polyline2 != null && UBF.A(QAF.A(s3Polyline2)) > JNE.A(15352))
                    {
                        // FLE.D supplies the result here, not LHF.A as in the front-end branches.
                        result = FLE.D(path);
                        AJH.A(result, VJF.A(PAF.A(QAF.A(s3Polyline2), JNE.A(15360))));
                        WIH.A(XIH.A(UIH.A(result), JNE.A(15364)), s3Polyline2);
                    }
                }
                else if ((int)ZIH.A(XIH.A(subpaths, YIH.A(subpaths) - JNE.A(15368))) == JNE.A(15372))
                {
                    IxtadorEllipticalArc s4EllipseArc = (IxtadorEllipticalArc)dud(path, YIH.A(subpaths) - JNE.A(15376));
                    IxtadorPath s4Path = FLE.A(line, s4EllipseArc, tolerance, (ALE)JNE.A(15380));
                    if (s4Path != null)
                    {
                        result = FLE.D(path);
                        // In back-end arc branches the start is set before UJH.A runs, the reverse
                        // of the front-end arc branches.
                        AJH.A(result, VJF.A(KTG.A(s4Path)));
                        UJH.A(UIH.A(result), JNE.A(15384));
                        TJH.A(result, JNE.A(15388), UIH.A(s4Path));
                    }
                }
            }
            else if ((int)direction == JNE.A(15392))
            {
                // Same front-end handling as the first direction value, with its own ALE constant
                // passed to the inner calls.
                if ((int)ZIH.A(XIH.A(subpaths, JNE.A(15396))) == JNE.A(15400))
                {
                    IxtadorPolyline s5Polyline = (IxtadorPolyline)dud(path, JNE.A(15404));
                    IxtadorPolyline s5Polyline2 = FLE.A(line, s5Polyline, tolerance, options, (ALE)JNE.A(15408));
                    if (s5Polyline2 != null && UBF.A(QAF.A(s5Polyline2)) > JNE.A(15412))
                    {
                        result = (IxtadorPath)LHF.A(path);
                        AJH.A(result, VJF.A(PAF.A(QAF.A(s5Polyline2), JNE.A(15420))));
                        WIH.A(XIH.A(UIH.A(result), JNE.A(15424)), s5Polyline2);
                    }
                }
                else if ((int)ZIH.A(XIH.A(subpaths, JNE.A(15428))) == JNE.A(15432))
                {
                    IxtadorEllipticalArc s6EllipseArc = (IxtadorEllipticalArc)dud(path, JNE.A(15436));
                    IxtadorPath s6Path = FLE.A(line, s6EllipseArc, tolerance, (ALE)JNE.A(15440));
                    if (s6Path != null)
                    {
                        result = (IxtadorPath)LHF.A(path);
                        UJH.A(UIH.A(result), JNE.A(15444));
                        AJH.A(result, VJF.A(KTG.A(s6Path)));
                        TJH.A(result, JNE.A(15448), UIH.A(s6Path));
                    }
                }
            }
            else if ((int)direction == JNE.A(15452))
            {
                // Same back-end handling as the second direction value, with its own ALE constant
                // passed to the inner calls.
                if ((int)ZIH.A(XIH.A(subpaths, YIH.A(subpaths) - JNE.A(15456))) == JNE.A(15460))
                {
                    IxtadorPolyline s7Polyline = (IxtadorPolyline)dud(path, YIH.A(subpaths) - JNE.A(15464));
                    IxtadorPolyline s7Polyline2 = FLE.A(line, s7Polyline, tolerance, options, (ALE)JNE.A(15468));
                    if (s7Polyline2 != null && UBF.A(QAF.A(s7Polyline2)) > JNE.A(15472))
                    {
                        result = FLE.D(path);
                        AJH.A(result, VJF.A(PAF.A(QAF.A(s7Polyline2), JNE.A(15480))));
                        WIH.A(XIH.A(UIH.A(result), JNE.A(15484)), s7Polyline2);
                    }
                }
                else if ((int)ZIH.A(XIH.A(subpaths, YIH.A(subpaths) - JNE.A(15488))) == JNE.A(15492))
                {
                    IxtadorEllipticalArc s8EllipseArc = (IxtadorEllipticalArc)dud(path, YIH.A(subpaths) - JNE.A(15496));
                    IxtadorPath s8Path = FLE.A(line, s8EllipseArc, tolerance, (ALE)JNE.A(15500));
                    if (s8Path != null)
                    {
                        result = FLE.D(path);
                        AJH.A(result, VJF.A(KTG.A(s8Path)));
                        UJH.A(UIH.A(result), JNE.A(15504));
                        TJH.A(result, JNE.A(15508), UIH.A(s8Path));
                    }
                }
            }
        }
        // Null whenever no branch produced a rebuilt path.
        return result;
    }
}
}
