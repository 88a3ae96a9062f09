/*
 * Trims line and polyline shapes so that no two of them overlap within a band of beamWidth, and
 * collects each stretch it cuts away into overlappedShapeList. RemoveAllOverlaps, the only public
 * method, first explodes polylines of more than two points by cutting each leading segment against
 * the rest of its own polyline. It then compares every pair j<k of the resulting shapes through
 * ExplodeTwoShape, which dispatches by shape type. Parallel segments are split by CheckOverlap and
 * SplitOverlap on their projected ranges, and crossing segments by LineToLine on the beam-width
 * band. Surviving pieces come back through a ref list that the driver splices into its list,
 * steered by the returned RemovingResult, and shapes are changed in place.
 */
using Ixtador.Framework.Shapes;
using System;
using System.Collections.Generic;

namespace Ixtador.Forms.Cad.Operation
{
    /// <summary>
    /// 겹침 제거
    /// </summary>
    public sealed class LineOverlapRemoving
    {
        /// <summary>
        /// 범위 비교 허용 오차
        /// </summary>
        private static double tolerance = 0.01;

        /// <summary>
        /// Private constructor, so the class is only used through its static methods.
        /// </summary>
        private LineOverlapRemoving()
        {
        }

        /// <summary>
        /// 점이 두개를 넘는 폴리라인을 분해한다
        /// </summary>
        /// <param name="sourceShape"></param>
        /// <param name="beamWidth"></param>
        /// <param name="overlappedShapeList"></param>
        private static List<IxtadorShape> ExplodePolyLineTOLine(IxtadorShape sourceShape, float beamWidth, List<IxtadorShape> overlappedShapeList)
        {
            // Stays null for lines and for polylines of two or fewer points, and RemoveAllOverlaps
            // reads null as leaving the shape where it is.
            List<IxtadorShape> lineList = null;

            //type이 폴리라인일 경우
            if (sourceShape.ShapeType == IxtadorShapeType.Polyline)
            {
                IxtadorPolyline polyline = (IxtadorPolyline)sourceShape;

                //포인트가 두개 초과일경우 분해
                if (polyline.GeometryPoints.Count > 2)
                {
                    // Exploding consumes the polyline's GeometryPoints one point per pass; see
                    // ExplodePolyline.
                    lineList = ExplodePolyline(polyline, beamWidth, overlappedShapeList);
                }
            }

            return lineList;
        }

        /// <summary>
        ///  두 도형의 겹침을 제거한다.
        /// </summary>
        /// <param name="sourceShape"></param>
        /// <param name="targetShape"></param>
        /// <returns></returns>
        private static RemovingResult ExplodeTwoShape(IxtadorShape sourceShape, IxtadorShape targetShape, ref List<IxtadorShape> newList, float beamWidth, List<IxtadorShape> overlappedShapeList)
        {
            // Chooses the handling by the first (cutting) shape's type. A shape that is neither a
            // polyline nor a line yields AllRemoved, which makes RemoveAllOverlaps drop the second
            // shape from its list.
            switch (sourceShape.ShapeType)
            {
                case IxtadorShapeType.Polyline:
                    return RemoveLineToPolyline((IxtadorPolyline)sourceShape, targetShape, ref newList, beamWidth, overlappedShapeList);
                case IxtadorShapeType.Line:
                    return RemoveLineToLine((IxtadorLine)sourceShape, targetShape, ref newList, beamWidth, overlappedShapeList);
                default:
                    return RemovingResult.AllRemoved;
            }
        }

        /// <summary>
        /// 분해된 라인들을 리스트에 넣는다.
        /// </summary>
        /// <param name="line"></param>
        /// <param name="addedIndex"></param>
        /// <param name="lists"></param>
        private static void ApplyExplodedResult(IList<IxtadorShape> line, int addedIndex, IList<IxtadorShape> lists)
        {
            // Inserts the pieces in list order starting at addedIndex, so the first piece lands at
            // addedIndex and everything previously there shifts right by lists.Count; an empty
            // lists leaves line untouched.
            int index = 0;
            foreach (var item in lists)
            {
                line.Insert(addedIndex + index, item);
                index++;
            }
        }

        /// <summary>
        ///  라인과 도형의 겹침 없앰
        /// </summary>
        /// <param name="line"></param>
        /// <param name="lines"></param>
        /// <returns></returns>
        private static RemovingResult RemoveLineToLine(IxtadorLine line, IxtadorShape lines, ref List<IxtadorShape> newList, float beamWidth, List<IxtadorShape> overlappedShapeList)
        {
            switch (lines.ShapeType)
            {
                case IxtadorShapeType.Line:
                    return RemoveLineToLine(line, (IxtadorLine)lines, ref newList, beamWidth, overlappedShapeList);

                // A line against a polyline answers AllRemained, which makes RemoveAllOverlaps
                // swap the pair so that the polyline becomes the cutting shape in
                // RemoveLineToPolyline.
                case IxtadorShapeType.Polyline:
                    return RemovingResult.AllRemained;

                // Any other target type reports AllRemoved and is dropped by the caller.
                default:
                    return RemovingResult.AllRemoved;
            }
        }

        /// <summary>
        ///  라인과 라인의 겹침 없앰
        /// </summary>
        /// <param name="currentLine"></param>
        /// <param name="nextLine"></param>
        /// <returns></returns>
        private static RemovingResult RemoveLineToLine(IxtadorLine currentLine, IxtadorLine nextLine, ref List<IxtadorShape> newList, float beamWidth, List<IxtadorShape> overlappedShapeList)
        {
            IxtadorLine remainLine;
            IxtadorLine overlappedLine;
            // Changed is the default, so Inside, Same and Covered, and crossing lines that
            // LineToLine leaves uncut, all report Changed. With Same or Covered nothing is added
            // to newList, so the caller removes the target without a replacement.
            RemovingResult lineToLineResult = RemovingResult.Changed;

            // CheckOverlap acts only on parallel lines within half the beam width. It can shorten
            // nextLine in place, and it hands back the split-off piece in remainLine and the cut
            // stretch in overlappedLine.
            OverlapState state = CheckOverlap(currentLine, ref nextLine, beamWidth, out remainLine, out overlappedLine);
            // Read after CheckOverlap, so it tests the trimmed target; a zero-length target skips
            // the crossing check below and is not re-added.
            bool nextLined = isLined(nextLine);

            //겹친 구간은 겹침 리스트에 보관
            if (overlappedLine != null)
            {
                // Zero-length overlaps are not recorded.
                if (isLined(overlappedLine))
                {
                    overlappedShapeList.Add(overlappedLine);
                }
            }

            switch (state)
            {
                // Inside: the source sits within the target's span, so the target was cut into two
                // pieces, remainLine on one side and nextLine on the other; each goes back only if
                // it still has length.
                case OverlapState.Inside:
                    if (isLined(remainLine))
                    {
                        newList.Add(remainLine);
                    }
                    if (nextLined)
                    {
                        newList.Add(nextLine);
                    }
                    break;

                // These states, including None for non-parallel lines, continue to LineToLine with
                // the target as CheckOverlap left it. For exactly parallel pairs LineToLine finds
                // no band crossing and only re-adds the target.
                case OverlapState.OverlapEnd:
                case OverlapState.OverlapStart:
                case OverlapState.None:
                case OverlapState.Parallel:
                    if (nextLined)
                    {
                        //교차하는 선의 배근폭 구간 처리
                        lineToLineResult = LineToLine(currentLine, ref nextLine, beamWidth, out remainLine, out overlappedLine);

                        // When LineToLine returns AllRemained (the crossing lies on nextLine but
                        // beyond currentLine's ends), nothing is added and the caller swaps the
                        // roles of the pair.
                        if (lineToLineResult == RemovingResult.Changed)
                        {
                            if (remainLine != null)
                            {
                                if (isLined(remainLine))
                                {
                                    newList.Add(remainLine);
                                }
                            }

                            // LineToLine sets nextLine to null when the whole target lies inside
                            // the band. nextLined was computed earlier, so this null check is what
                            // keeps a removed target out of newList.
                            if (nextLine != null)
                            {
                                if (nextLined)
                                {
                                    newList.Add(nextLine);
                                }
                            }

                            if (overlappedLine != null)
                            {
                                if (isLined(overlappedLine))
                                {
                                    overlappedShapeList.Add(overlappedLine);
                                }
                            }
                        }
                    }
                    break;
            }

            // AllRemained can only come from LineToLine; every other path returns Changed.
            return lineToLineResult;
        }

        /// <summary>
        ///  교차하는 두 라인에서 배근폭 구간을 잘라낸다.
        /// </summary>
        /// <param name="subtarget"></param>
        /// <param name="subsource"></param>
        /// <param name="beamWidth"></param>
        /// <param name="remainLine"></param>
        /// <param name="overlappedLine"></param>
        /// <returns></returns>
        private static RemovingResult LineToLine(IxtadorLine subtarget, ref IxtadorLine subsource, float beamWidth, out IxtadorLine remainLine, out IxtadorLine overlappedLine)
        {
            // Finds where the two segments' lines meet and, when the crossing falls within
            // subtarget, cuts the stretch of subsource lying within beamWidth/2 of subtarget's
            // infinite line. subsource is changed through ref: shortened, moved or set to null.
            // remainLine gets the part before the band only when the band lies wholly inside
            // subsource.
            RemovingResult lineToLineResult = RemovingResult.Changed;
            remainLine = null;
            overlappedLine = null;

            double targetRatio = 0;
            double sourceRatio = 0;

            // targetRatio is the parameter along subtarget (0 at its start, 1 at its end) where
            // subsource's line crosses it, computed as (N1 - N2) / (D1 - D2). Example: subtarget
            // (0,0)-(10,0) and subsource (5,-5)-(5,5) give N1 = 0, N2 = -50, D1 = 100 and D2 = 0,
            // so targetRatio = 0.5.
            double targetNumerator1 = (subtarget.StartPoint.Y - subsource.StartPoint.Y) * (subsource.EndPoint.X - subsource.StartPoint.X);
            double targetNumerator2 = (subtarget.StartPoint.X - subsource.StartPoint.X) * (subsource.EndPoint.Y - subsource.StartPoint.Y);
            double targetDenominator1 = (subtarget.EndPoint.X - subtarget.StartPoint.X) * (subsource.EndPoint.Y - subsource.StartPoint.Y);
            double targetDenominator2 = (subtarget.EndPoint.Y - subtarget.StartPoint.Y) * (subsource.EndPoint.X - subsource.StartPoint.X);

            // Equal denominators mean parallel or zero-length segments, and the ratio then stays
            // 0. The band denominator computed below works out to the same difference, so it is
            // zero too and nothing is cut.
            if (targetDenominator1 != targetDenominator2)
            {
                targetRatio = (targetNumerator1 - targetNumerator2) / (targetDenominator1 - targetDenominator2);
            }

            // sourceRatio is the matching parameter along subsource; in the example sN1 = 0, sN2 =
            // -50 and sD1 = 100, giving 0.5, the midpoint of the vertical line.
            double sourceNumerator1 = (subsource.StartPoint.X - subtarget.StartPoint.X) * (subtarget.EndPoint.Y - subtarget.StartPoint.Y);
            double sourceNumerator2 = (subsource.StartPoint.Y - subtarget.StartPoint.Y) * (subtarget.EndPoint.X - subtarget.StartPoint.X);
            double sourceDenominator1 = (subsource.EndPoint.Y - subsource.StartPoint.Y) * (subtarget.EndPoint.X - subtarget.StartPoint.X);
            double sourceDenominator2 = (subsource.EndPoint.X - subsource.StartPoint.X) * (subtarget.EndPoint.Y - subtarget.StartPoint.Y);

            if (sourceDenominator1 != sourceDenominator2)
            {
                sourceRatio = (sourceNumerator1 - sourceNumerator2) / (sourceDenominator1 - sourceDenominator2);
            }

            // Cutting happens only when the crossing lies on subtarget itself. A crossing beyond
            // subtarget's ends but on subsource returns AllRemained, and a crossing off both
            // segments changes nothing and returns Changed.
            if (targetRatio >= 0 && targetRatio <= 1)
            {
                // The cut is skipped when both cross products are below 1e-05, for instance when
                // subtarget starts exactly at subsource's start point, where both are zero.
                if (!(Math.Abs(targetNumerator1) < 1e-05) || !(Math.Abs(targetNumerator2) < 1e-05))
                {
                    // (dx, dy) is a normal of subtarget, and c completes the line equation dx*x +
                    // dy*y + c = 0 through subtarget's points; in the example dx = 0, dy = 10 and
                    // c = 0.
                    double dx = subtarget.StartPoint.Y - subtarget.EndPoint.Y;
                    double dy = -(subtarget.StartPoint.X - subtarget.EndPoint.X);
                    double c = subtarget.StartPoint.Y * (subtarget.StartPoint.X - subtarget.EndPoint.X) - subtarget.StartPoint.X * (subtarget.StartPoint.Y - subtarget.EndPoint.Y);
                    // Scaling by the normal's length turns beamWidth/2 into the value that dx*x +
                    // dy*y + c takes on the two offset lines bounding the band: with beamWidth 2
                    // the example gives 1 * 10 = 10.
                    double halfWidth = (double)(beamWidth / 2f) * (double)(float)Math.Sqrt((dx * dx) + (dy * dy));
                    // denominator is how the line equation changes per unit of subsource's
                    // parameter, and offset is its value at subsource's start; in the example they
                    // are 10 * 10 = 100 and 10 * -5 = -50.
                    double denominator = dx * (subsource.EndPoint.X - subsource.StartPoint.X) + dy * (subsource.EndPoint.Y - subsource.StartPoint.Y);
                    double offset = dx * subsource.StartPoint.X + dy * subsource.StartPoint.Y + c;

                    if (denominator != 0)
                    {
                        // t1 and t2 are the parameters on subsource where it meets the +halfWidth
                        // and -halfWidth offset lines: (10 + 50) / 100 = 0.6 and (50 - 10) / 100 =
                        // 0.4 in the example, which are the points (5,1) and (5,-1).
                        double t1 = (halfWidth - offset) / denominator;
                        double t2 = -(halfWidth + offset) / denominator;

                        IxtadorPoint startPoint = GetBeamWidthPoint((float)t1, subsource.StartPoint, subsource.EndPoint);
                        IxtadorPoint endPoint = GetBeamWidthPoint((float)t2, subsource.StartPoint, subsource.EndPoint);

                        // overlappedLine is created whenever the band denominator is non-zero; if
                        // none of the cases below applies, it keeps two freshly constructed
                        // points.
                        overlappedLine = new IxtadorLine();

                        // Both crossings inside subsource: the band is cut out of its middle. In
                        // the example t1 = 0.6 > t2 = 0.4, so the else branch makes overlappedLine
                        // (5,-1)-(5,1), makes remainLine (5,-5)-(5,-1) and moves subsource's start
                        // to (5,1).
                        if (t1 >= 0 && t1 <= 1 && t2 >= 0 && t2 <= 1)
                        {
                            //배근폭 구간이 소스라인 안에 있는 경우
                            remainLine = new IxtadorLine();

                            // Orders the cut so that overlappedLine runs in subsource's direction;
                            // remainLine keeps subsource's start and ends where the band begins,
                            // and subsource resumes where the band ends.
                            if (t1 < t2)
                            {
                                overlappedLine.StartPoint.SetPoint(startPoint);
                                overlappedLine.EndPoint.SetPoint(endPoint);
                                remainLine.StartPoint.SetPoint(subsource.StartPoint);
                                remainLine.EndPoint = startPoint;
                                subsource.StartPoint = endPoint;
                            }
                            else
                            {
                                overlappedLine.StartPoint.SetPoint(endPoint);
                                overlappedLine.EndPoint.SetPoint(startPoint);
                                remainLine.StartPoint.SetPoint(subsource.StartPoint);
                                remainLine.EndPoint = endPoint;
                                subsource.StartPoint = startPoint;
                            }
                        }
                        else if (t1 >= 0 && t1 <= 1)
                        {
                            // Only one boundary crosses subsource, so one end of it lies in the
                            // band. sourceRatio, where subsource crosses subtarget's centre line,
                            // tells which end: if t1 comes before it, the band runs from t1 onward
                            // and the end is cut off; otherwise the start is.
                            if (t1 < sourceRatio)
                            {
                                overlappedLine.StartPoint.SetPoint(startPoint);
                                overlappedLine.EndPoint.SetPoint(subsource.EndPoint);
                                subsource.EndPoint = startPoint;
                            }
                            else
                            {
                                overlappedLine.StartPoint.SetPoint(subsource.StartPoint);
                                overlappedLine.EndPoint.SetPoint(startPoint);
                                subsource.StartPoint = startPoint;
                            }
                        }
                        else if (t2 >= 0 && t2 <= 1)
                        {
                            // Same choice for the other boundary line.
                            if (t2 < sourceRatio)
                            {
                                overlappedLine.StartPoint.SetPoint(endPoint);
                                overlappedLine.EndPoint.SetPoint(subsource.EndPoint);
                                subsource.EndPoint = endPoint;
                            }
                            else
                            {
                                overlappedLine.StartPoint.SetPoint(subsource.StartPoint);
                                overlappedLine.EndPoint.SetPoint(endPoint);
                                subsource.StartPoint = endPoint;
                            }
                        }
                        else if (!(sourceRatio <= 0 && t1 <= 0 && t2 <= 0) &&
                                 !(sourceRatio >= 1 && t1 >= 1 && t2 >= 1) &&
                                 ((!(t1 < -50d) && !(t1 > 50d)) || (!(t2 < -50d) && !(t2 > 50d))))
                        {
                            //소스라인 전체가 배근폭 안에 있는 경우
                            overlappedLine.StartPoint.SetPoint(subsource.StartPoint);
                            // Reached when no boundary crosses subsource, the whole of it is not
                            // on one side (sourceRatio and both t at or below 0, or all at or
                            // above 1), and at least one of t1 or t2 lies within ±50. Example: t1
                            // = -0.5, t2 = 1.5 and sourceRatio = 0.5 put all of subsource in the
                            // band.
                            overlappedLine.EndPoint.SetPoint(subsource.EndPoint);
                            // A null subsource tells RemoveLineToLine and RemovePolylineToPolyline
                            // that nothing of the target remains.
                            subsource = null;
                        }
                    }
                }
            }
            else if (sourceRatio >= 0 && sourceRatio <= 1)
            {
                // The crossing lies on subsource but past subtarget's ends; AllRemained asks
                // RemoveAllOverlaps to retry with the roles swapped, while
                // RemovePolylineToPolyline ignores the returned value.
                lineToLineResult = RemovingResult.AllRemained;
            }

            return lineToLineResult;
        }

        /// <summary>
        /// 라인 위의 비율 위치의 점을 구한다.
        /// </summary>
        /// <param name="ratio"></param>
        /// <param name="startPoint"></param>
        /// <param name="endPoint"></param>
        /// <returns></returns>
        private static IxtadorPoint GetBeamWidthPoint(float ratio, IxtadorPoint startPoint, IxtadorPoint endPoint)
        {
            // Linear interpolation: ratio 0 gives startPoint, 1 gives endPoint, and values outside
            // 0..1 extend the line, so ratio 0.6 on (5,-5)-(5,5) gives (5,1). The ratio parameter
            // is a float, so LineToLine's double parameters lose precision first.
            IxtadorPoint point = new IxtadorPoint();
            point.X = ratio * (endPoint.X - startPoint.X) + startPoint.X;
            point.Y = ratio * (endPoint.Y - startPoint.Y) + startPoint.Y;
            return point;
        }

        /// <summary>
        ///  폴리라인과 도형의 겹침 없앰
        /// </summary>
        /// <param name="currentLine">소스 폴리라인</param>
        /// <param name="nextLine">타겟 도형</param>
        /// <param name="newList">결과를 채울 반환용 레퍼런스 리스트</param>
        /// <param name="beamWidth">배근폭</param>
        /// <returns></returns>
        private static RemovingResult RemoveLineToPolyline(IxtadorPolyline currentLine, IxtadorShape nextLine, ref List<IxtadorShape> newList, float beamWidth, List<IxtadorShape> overlappedShapeList)
        {
            // A polyline source is compared segment by segment against the target, so a line
            // target is first wrapped into a two-point polyline.
            switch (nextLine.ShapeType)
            {
                case IxtadorShapeType.Polyline:
                    return RemovePolylineToPolyline(currentLine, (IxtadorPolyline)nextLine, ref newList, beamWidth, overlappedShapeList);

                case IxtadorShapeType.Line:
                    IxtadorPolyline nextPolyline = new IxtadorPolyline();
                    IxtadorLine line = (IxtadorLine)nextLine;
                    nextPolyline.GeometryPoints.Add(line.StartPoint);
                    nextPolyline.GeometryPoints.Add(line.EndPoint);
                    return RemovePolylineToPolyline(currentLine, nextPolyline, ref newList, beamWidth, overlappedShapeList);

                // Any other target type reports AllRemoved and is dropped by the caller.
                default:
                    return RemovingResult.AllRemoved;
            }
        }

        /// <summary>
        ///  폴리라인과 폴리라인의 겹침 없앰
        /// </summary>
        /// <param name="currentLine"></param>
        /// <param name="nextPolyline"></param>
        /// <param name="newList"></param>
        /// <param name="beamWidth"></param>
        /// <param name="overlappedShapeList"></param>
        /// <returns></returns>
        private static RemovingResult RemovePolylineToPolyline(IxtadorPolyline currentLine, IxtadorPolyline nextPolyline, ref List<IxtadorShape> newList, float beamWidth, List<IxtadorShape> overlappedShapeList)
        {
            // resultList gathers the target's surviving pieces as polylines. It starts with the
            // target polyline itself and is only ever inserted into, never shrunk, so the target
            // object and every built piece reach newList at the end.
            List<IxtadorShape> resultList = new List<IxtadorShape>();
            // Stays Changed unless some segment pair is Same or Covered, in which case AllRemoved
            // is returned; the caller removes the target in both cases.
            RemovingResult tmpResult = RemovingResult.Changed;
            // currentShape and nextShape are reused scratch lines whose points are overwritten for
            // every segment pair; nextShape can be trimmed or nulled through ref by CheckOverlap
            // and LineToLine.
            IxtadorLine currentShape = new IxtadorLine();
            IxtadorLine nextShape = new IxtadorLine();
            IxtadorLine remainLine;
            // newPolyline is the piece being built from accepted target segments; AddPolylinePoint
            // extends it while new segments touch it and starts a new piece otherwise.
            IxtadorPolyline newPolyline = new IxtadorPolyline();

            resultList.Add(nextPolyline);

            // resultList.Count is re-read on each pass and resultList[i] for each source segment,
            // so a piece inserted at i becomes the polyline compared against the following source
            // segments.
            for (int i = 0; i < resultList.Count; i++)
            {
                // Walks the source polyline's segments j to j+1; the check below stops at the last
                // point, so a polyline with n points gives n - 1 segments.
                for (int j = 0; j < currentLine.GeometryPoints.Count; j++)
                {
                    //루프 끝까지 갔을 경우 break
                    if (j + 1 >= currentLine.GeometryPoints.Count)
                    {
                        break;
                    }

                    currentShape.StartPoint.SetPoint(currentLine.GeometryPoints[j]);
                    currentShape.EndPoint.SetPoint(currentLine.GeometryPoints[j + 1]);

                    //경계 검사
                    if (i >= resultList.Count)
                    {
                        break;
                    }

                    nextPolyline = (IxtadorPolyline)resultList[i];

                    // Walks the target piece's segments k to k+1; a piece of a single point has no
                    // segments.
                    for (int k = 0; k < nextPolyline.GeometryPoints.Count; k++)
                    {
                        if (nextPolyline.GeometryPoints.Count == 1 ||
                            k + 1 >= nextPolyline.GeometryPoints.Count)
                        {
                            break;
                        }

                        // LineToLine sets nextShape to null when a whole target segment falls in
                        // the band, so a fresh line is made before the next segment is loaded.
                        if (nextShape == null)
                        {
                            nextShape = new IxtadorLine();
                        }

                        nextShape.StartPoint.SetPoint(nextPolyline.GeometryPoints[k]);
                        nextShape.EndPoint.SetPoint(nextPolyline.GeometryPoints[k + 1]);

                        IxtadorLine overlappedLine;
                        // CheckOverlap may shorten nextShape in place, and it returns Parallel for
                        // parallel segments farther apart than half the beam width.
                        OverlapState state = CheckOverlap(currentShape, ref nextShape, beamWidth, out remainLine, out overlappedLine);

                        // Every parallel outcome, including Parallel without overlap, is handled
                        // in this branch; non-parallel segments and parallel ones whose ranges do
                        // not meet (None) go to the crossing check.
                        if (state != OverlapState.None)
                        {
                            if (overlappedLine != null && isLined(overlappedLine))
                            {
                                overlappedShapeList.Add(overlappedLine);
                            }

                            switch (state)
                            {
                                case OverlapState.Covered:
                                case OverlapState.Same:
                                    // A fully covered target segment contributes nothing: the
                                    // piece built so far is stored at i and a new piece is begun,
                                    // so the gap splits the output.
                                    tmpResult = RemovingResult.AllRemoved;
                                    if (newPolyline.GeometryPoints.Count > 0 && !resultList.Contains(newPolyline))
                                    {
                                        resultList.Insert(i, newPolyline);
                                    }
                                    newPolyline = new IxtadorPolyline();
                                    break;

                                // The source segment lies within the target segment, which
                                // CheckOverlap has split into remainLine and the shortened
                                // nextShape; both are appended.
                                case OverlapState.Inside:
                                    if (isLined(remainLine))
                                    {
                                        resultList = AddPolylinePoint(resultList, ref newPolyline, remainLine, i);
                                    }
                                    if (isLined(nextShape))
                                    {
                                        resultList = AddPolylinePoint(resultList, ref newPolyline, nextShape, i);
                                    }
                                    break;

                                // The target segment was shortened at one end, or left as it was
                                // for plain Parallel, and is appended.
                                case OverlapState.OverlapEnd:
                                case OverlapState.OverlapStart:
                                case OverlapState.Parallel:
                                    if (isLined(nextShape))
                                    {
                                        resultList = AddPolylinePoint(resultList, ref newPolyline, nextShape, i);
                                    }
                                    break;
                            }
                        }
                        else if (isLined(nextShape))
                        {
                            // The returned RemovingResult is not used here; only the pieces that
                            // LineToLine leaves are appended.
                            LineToLine(currentShape, ref nextShape, beamWidth, out remainLine, out overlappedLine);

                            if (remainLine != null)
                            {
                                if (isLined(remainLine))
                                {
                                    resultList = AddPolylinePoint(resultList, ref newPolyline, remainLine, i);
                                }
                            }

                            if (nextShape != null)
                            {
                                if (isLined(nextShape))
                                {
                                    resultList = AddPolylinePoint(resultList, ref newPolyline, nextShape, i);
                                }
                            }

                            if (overlappedLine != null)
                            {
                                if (isLined(overlappedLine))
                                {
                                    overlappedShapeList.Add(overlappedLine);
                                }
                            }

                            if (nextShape != null)
                            {
                                resultList = AddPolylinePoint(resultList, ref newPolyline, nextShape, i);
                            }
                        }
                    }

                    // After all target segments are compared with one source segment, the piece
                    // being built is stored at i, ahead of the polyline just scanned, and a new
                    // piece is begun for the next source segment.
                    if (newPolyline.GeometryPoints.Count > 0 && !resultList.Contains(newPolyline))
                    {
                        resultList.Insert(i, newPolyline);
                    }

                    newPolyline = new IxtadorPolyline();
                }
            }

            if (resultList.Count > 0)
            {
                newList.AddRange(resultList);
            }

            return tmpResult;
        }

        /// <summary>
        ///  두 라인의 겹침 상태를 판단하고 겹친 구간을 분리한다.
        /// </summary>
        /// <param name="currentLine"></param>
        /// <param name="nextLine"></param>
        /// <param name="beamWidth"></param>
        /// <param name="remainLine"></param>
        /// <param name="overlappedLine"></param>
        /// <returns></returns>
        private static OverlapState CheckOverlap(IxtadorLine currentLine, ref IxtadorLine nextLine, float beamWidth, out IxtadorLine remainLine, out IxtadorLine overlappedLine)
        {
            // Handles only parallel segments: non-parallel pairs return None, with remainLine a
            // fresh empty line and overlappedLine null. Parallel pairs farther apart than
            // beamWidth/2 return Parallel; nearer ones have current's endpoints projected onto
            // next and are classified by SplitOverlap, which can shorten nextLine through ref.
            overlappedLine = null;
            bool isReversed = false;
            double zeroAngle = 0d;
            // π rounded to two decimals (3.14); angles are compared with it after the same
            // rounding.
            double piAngle = Math.Round(Math.PI, 2);
            double distance;
            IxtadorPoint startPoint = new IxtadorPoint();
            IxtadorPoint endPoint = new IxtadorPoint();
            // newLine becomes remainLine, and it only gets real points in SplitOverlap's Inside
            // case.
            IxtadorLine newLine = new IxtadorLine();
            OverlapState state = OverlapState.None;

            if (IsParallel(currentLine, nextLine))
            {
                state = OverlapState.Parallel;

                //두 라인이 모두 수직인 경우
                if (Math.Round(Math.Abs(currentLine.StartPoint.X - currentLine.EndPoint.X), 2) <= 0.01 &&
                    Math.Round(Math.Abs(nextLine.StartPoint.X - nextLine.EndPoint.X), 2) <= 0.01)
                {
                    // Both lines count as vertical when their X extents round to at most 0.01; the
                    // gap is then the plain X difference, rounded to four decimals.
                    distance = Math.Round(Math.Abs(currentLine.StartPoint.X - nextLine.StartPoint.X), 4);

                    // Example: vertical lines at x = 0 and x = 0.4 with beamWidth 1 are 0.4 apart,
                    // within the half width of 0.5, so they are split on their Y ranges.
                    if (distance <= beamWidth / 2f)
                    {
                        // For vertical lines current's own endpoints serve as the projected
                        // points, since SplitOverlap compares only their Y values.
                        startPoint.SetPoint(currentLine.StartPoint.Clone());
                        endPoint.SetPoint(currentLine.EndPoint.Clone());
                        state = SplitOverlap(currentLine, ref nextLine, distance, startPoint, endPoint, out newLine, true, false, out overlappedLine);
                    }
                }
                else
                {
                    float currentAngle = currentLine.StartPoint.GetAngle(currentLine.EndPoint);
                    float nextAngle = nextLine.StartPoint.GetAngle(nextLine.EndPoint);

                    // currentSlope and nextSlope come out as dy/dx for each line. isReversed is
                    // set only when both are negative, and TrimLine uses it to swap which end it
                    // trims for OverlapStart and OverlapEnd.
                    double currentDy = currentLine.EndPoint.Y - currentLine.StartPoint.Y;
                    double currentDx = -1f * (currentLine.EndPoint.X - currentLine.StartPoint.X);
                    double nextDy = nextLine.EndPoint.Y - nextLine.StartPoint.Y;
                    double nextDx = -1f * (nextLine.EndPoint.X - nextLine.StartPoint.X);

                    double currentSlope = -(currentDy / currentDx);
                    double nextSlope = -(nextDy / nextDx);

                    if (Math.Sign(currentSlope) == -1 && Math.Sign(nextSlope) == -1)
                    {
                        isReversed = true;
                    }

                    // The larger of the two GetDistanceToLine results for next's endpoints is
                    // kept, so both of next's ends must be within beamWidth/2 for any split.
                    double startDistance = currentLine.StartPoint.GetDistanceToLine(currentAngle, nextLine.StartPoint);
                    double endDistance = currentLine.StartPoint.GetDistanceToLine(currentAngle, nextLine.EndPoint);

                    if (startDistance < endDistance)
                    {
                        distance = endDistance;
                    }
                    else
                    {
                        distance = startDistance;
                    }

                    if (distance <= beamWidth / 2f)
                    {
                        // Collinear pairs (distance under 1e-06), and pairs whose angles are
                        // exactly 0 or round to 3.14, take current's X with next's Y as projected
                        // points. Every other pair uses GetEllipsePoint, the foot of the
                        // perpendicular from each of current's endpoints onto next's line.
                        if (distance < 1e-06 ||
                            (currentAngle == zeroAngle && nextAngle == zeroAngle ||
                            (currentAngle == zeroAngle && Math.Round(nextAngle, 2) == piAngle ||
                            (Math.Round(currentAngle, 2) == piAngle && nextAngle == zeroAngle ||
                            Math.Round(currentAngle, 2) == piAngle && Math.Round(nextAngle, 2) == piAngle))))
                        {
                            startPoint = new IxtadorPoint(currentLine.StartPoint.X, nextLine.StartPoint.Y);
                            endPoint = new IxtadorPoint(currentLine.EndPoint.X, nextLine.EndPoint.Y);
                        }
                        else
                        {
                            startPoint = GetEllipsePoint(currentLine.StartPoint, nextLine);
                            endPoint = GetEllipsePoint(currentLine.EndPoint, nextLine);
                        }

                        // isVertical false makes SplitOverlap compare X ranges.
                        state = SplitOverlap(currentLine, ref nextLine, distance, startPoint, endPoint, out newLine, false, isReversed, out overlappedLine);
                    }
                }
            }

            remainLine = newLine;
            return state;
        }

        /// <summary>
        ///  투영된 범위에 따라 타겟라인을 분리한다.
        /// </summary>
        /// <param name="currentLine"></param>
        /// <param name="nextLine"></param>
        /// <param name="distance"></param>
        /// <param name="startPoint"></param>
        /// <param name="endPoint"></param>
        /// <param name="remainLine"></param>
        /// <param name="isVertical"></param>
        /// <param name="isReversed"></param>
        /// <param name="overlappedLine"></param>
        /// <returns></returns>
        private static OverlapState SplitOverlap(IxtadorLine currentLine, ref IxtadorLine nextLine, double distance, IxtadorPoint startPoint, IxtadorPoint endPoint, out IxtadorLine remainLine, bool isVertical, bool isReversed, out IxtadorLine overlappedLine)
        {
            // Compares current's projected range [pointMin, pointMax] with nextLine's range
            // [lineMin, lineMax] on one axis (Y when isVertical, X otherwise). The cases are tried
            // in order: Same, Inside, Covered, OverlapEnd, OverlapStart, then None. Inside,
            // OverlapEnd and OverlapStart shorten nextLine, and Inside also returns the other side
            // as remainLine.
            overlappedLine = null;
            IxtadorLine newLine = new IxtadorLine();
            OverlapState state = OverlapState.None;
            float pointMin;
            float pointMax;
            float lineMax;
            float lineMin;

            GetRanges(startPoint, endPoint, nextLine, isVertical, out pointMin, out pointMax, out lineMax, out lineMin);

            // The gaps are rounded to four decimals and matched against tolerance (0.01), so ends
            // within 0.01 of each other count as equal.
            double minGap = Math.Round(Math.Abs(pointMin - lineMin), 4);
            double maxGap = Math.Round(Math.Abs(pointMax - lineMax), 4);

            // Example on X: point range [0, 10.005] and line range [0, 10] give gaps 0 and 0.005,
            // both within 0.01, so the state is Same and the whole target becomes the overlap.
            if (minGap <= tolerance && maxGap <= tolerance)
            {
                //범위가 같은 경우
                overlappedLine = new IxtadorLine();
                state = OverlapState.Same;
                overlappedLine.StartPoint.SetPoint(nextLine.StartPoint.Clone());
                overlappedLine.EndPoint.SetPoint(nextLine.EndPoint.Clone());
            }
            else if (pointMin > lineMin && pointMax < lineMax ||
                     (pointMin > lineMin && maxGap <= tolerance || minGap <= tolerance && pointMax < lineMax))
            {
                //소스라인이 타겟라인 안에 있는 경우 타겟라인을 둘로 나눔
                state = OverlapState.Inside;
                // Example: point range [2, 4] inside line range [0, 10] is Inside, as is a range
                // with one end matching within tolerance and the other end inside. newLine starts
                // as a copy of the target, so the two trims below leave the pieces on either side
                // of the source.
                newLine.StartPoint.SetPoint(nextLine.StartPoint.Clone());
                newLine.EndPoint.SetPoint(nextLine.EndPoint.Clone());

                if (isVertical)
                {
                    // The first trim's cut is overwritten by the second call; for vertical lines
                    // the overlap is then rebuilt at the piece's X, between current's start and
                    // end Y values.
                    newLine = TrimVertical(currentLine, newLine, OverlapState.OverlapEnd, out overlappedLine);
                    nextLine = TrimVertical(currentLine, nextLine, OverlapState.OverlapStart, out overlappedLine);
                    overlappedLine.StartPoint.SetPoint(newLine.StartPoint.X, currentLine.StartPoint.Y);
                    overlappedLine.EndPoint.SetPoint(newLine.StartPoint.X, currentLine.EndPoint.Y);
                }
                else
                {
                    newLine = TrimLine(currentLine, newLine, distance, isReversed, OverlapState.OverlapEnd, out overlappedLine);
                    nextLine = TrimLine(currentLine, nextLine, distance, isReversed, OverlapState.OverlapStart, out overlappedLine);

                    // When the lines are practically collinear (distance rounds to at most 0.01),
                    // the overlap is current itself; otherwise it is current's projection onto the
                    // target.
                    if (Math.Round(distance, 2) <= 0.01)
                    {
                        overlappedLine = new IxtadorLine();
                        overlappedLine.StartPoint.SetPoint(currentLine.StartPoint.Clone());
                        overlappedLine.EndPoint.SetPoint(currentLine.EndPoint.Clone());
                    }
                    else
                    {
                        overlappedLine.StartPoint.SetPoint(startPoint.Clone());
                        overlappedLine.EndPoint.SetPoint(endPoint.Clone());
                    }
                }
            }
            else if (pointMin < lineMin && pointMax > lineMax ||
                     (pointMin < lineMin && maxGap <= tolerance || minGap <= tolerance && pointMax > lineMax))
            {
                //타겟라인이 소스라인에 덮이는 경우
                state = OverlapState.Covered;
                // Covered: the projected source spans the whole target, e.g. [0, 10] over [2, 4].
                // Nothing of the target is kept, and both callers drop it.
                overlappedLine = new IxtadorLine();
                overlappedLine.StartPoint.SetPoint(nextLine.StartPoint.Clone());
                overlappedLine.EndPoint.SetPoint(nextLine.EndPoint.Clone());
            }
            else if (pointMin < lineMax && pointMax > lineMax || pointMin < lineMax && pointMax >= lineMax)
            {
                // OverlapEnd: the source reaches over the target's larger end, e.g. point range
                // [8, 12] against line range [0, 10], and the target is trimmed at that end.
                state = OverlapState.OverlapEnd;

                if (isVertical)
                {
                    nextLine = TrimVertical(currentLine, nextLine, OverlapState.OverlapEnd, out overlappedLine);
                }
                else
                {
                    nextLine = TrimLine(currentLine, nextLine, distance, isReversed, OverlapState.OverlapEnd, out overlappedLine);
                }
            }
            else if (pointMin < lineMin && pointMax > lineMin ||
                     (pointMin <= lineMin && pointMax > lineMin || pointMin < lineMin && pointMax >= lineMin))
            {
                // OverlapStart: the mirror case, e.g. [-2, 3] against [0, 10], trimming the
                // smaller end.
                state = OverlapState.OverlapStart;

                if (isVertical)
                {
                    nextLine = TrimVertical(currentLine, nextLine, OverlapState.OverlapStart, out overlappedLine);
                }
                else
                {
                    nextLine = TrimLine(currentLine, nextLine, distance, isReversed, OverlapState.OverlapStart, out overlappedLine);
                }
            }

            // Disjoint ranges such as [12, 15] against [0, 10] match no case and return None,
            // leaving nextLine untouched.
            remainLine = newLine;
            return state;
        }

        /// <summary>
        /// 두 점과 라인의 좌표 범위를 구한다.
        /// </summary>
        /// <param name="startPoint"></param>
        /// <param name="endPoint"></param>
        /// <param name="line"></param>
        /// <param name="useY">true면 Y좌표, false면 X좌표</param>
        /// <param name="pointMin"></param>
        /// <param name="pointMax"></param>
        /// <param name="lineMax"></param>
        /// <param name="lineMin"></param>
        private static void GetRanges(IxtadorPoint startPoint, IxtadorPoint endPoint, IxtadorLine line, bool useY, out float pointMin, out float pointMax, out float lineMax, out float lineMin)
        {
            // Orders each pair of values so that min ≤ max whatever the order of the points; the
            // out parameters list lineMax before lineMin.
            float lineStart;
            float lineEnd;
            float pointStart;
            float pointEnd;

            // useY receives SplitOverlap's isVertical flag: vertical pairs are compared on Y, and
            // all others on X.
            if (useY)
            {
                lineStart = line.StartPoint.Y;
                lineEnd = line.EndPoint.Y;
                pointStart = startPoint.Y;
                pointEnd = endPoint.Y;
            }
            else
            {
                lineStart = line.StartPoint.X;
                lineEnd = line.EndPoint.X;
                pointStart = startPoint.X;
                pointEnd = endPoint.X;
            }

            if (lineStart > lineEnd)
            {
                lineMax = lineStart;
                lineMin = lineEnd;
            }
            else
            {
                lineMin = lineStart;
                lineMax = lineEnd;
            }

            if (pointStart > pointEnd)
            {
                pointMax = pointStart;
                pointMin = pointEnd;
                return;
            }

            pointMax = pointEnd;
            pointMin = pointStart;
        }

        /// <summary>
        /// 두 라인이 평행한지 검사
        /// </summary>
        /// <param name="currentLine"></param>
        /// <param name="nextLine"></param>
        /// <returns></returns>
        private static bool IsParallel(IxtadorLine currentLine, IxtadorLine nextLine)
        {
            // Parallel means the direction angles agree within 0.01, or differ by π within 0.01,
            // so lines running in opposite directions also count.
            float currentAngle = currentLine.StartPoint.GetAngle(currentLine.EndPoint);
            float nextAngle = nextLine.StartPoint.GetAngle(nextLine.EndPoint);

            if (currentAngle.EqualsApximate(nextAngle, 0.01f) || (currentAngle + (float)Math.PI).EqualsApximate(nextAngle, 0.01f) ||
                (currentAngle - (float)Math.PI).EqualsApximate(nextAngle, 0.01f))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 수직 라인의 겹친 끝을 소스라인 끝 높이로 자른다.
        /// </summary>
        /// <param name="currentLine"></param>
        /// <param name="nextLine"></param>
        /// <param name="state"></param>
        /// <param name="cutLine">잘려 나간 구간</param>
        /// <returns></returns>
        private static IxtadorLine TrimVertical(IxtadorLine currentLine, IxtadorLine nextLine, OverlapState state, out IxtadorLine cutLine)
        {
            // Moves one end of the vertical target to the Y of one of current's ends, keeps its X,
            // and returns the same nextLine object; cutLine runs from the old end to the new one.
            // Which end moves depends on state and on the signs of both angles. If either sign is
            // 0, no branch matches and nextLine comes back unchanged, with cutLine between two
            // fresh points.
            cutLine = new IxtadorLine();
            IxtadorPoint cutStart = new IxtadorPoint();
            IxtadorPoint cutEnd = new IxtadorPoint();
            float currentAngle = currentLine.StartPoint.GetAngle(currentLine.EndPoint);
            float nextAngle = nextLine.StartPoint.GetAngle(nextLine.EndPoint);

            if (Math.Sign(currentAngle) == -1 && Math.Sign(nextAngle) == -1)
            {
                if (state == OverlapState.OverlapEnd)
                {
                    cutStart = nextLine.StartPoint.Clone();
                    nextLine.StartPoint.SetPoint(nextLine.StartPoint.X, currentLine.EndPoint.Y);
                    cutEnd = nextLine.StartPoint.Clone();
                }
                else if (state == OverlapState.OverlapStart)
                {
                    cutStart = nextLine.EndPoint.Clone();
                    nextLine.EndPoint.SetPoint(nextLine.EndPoint.X, currentLine.StartPoint.Y);
                    cutEnd = nextLine.EndPoint.Clone();
                }
            }
            else if (Math.Sign(currentAngle) == 1 && Math.Sign(nextAngle) == 1)
            {
                if (state == OverlapState.OverlapEnd)
                {
                    cutStart = nextLine.EndPoint.Clone();
                    nextLine.EndPoint.SetPoint(nextLine.EndPoint.X, currentLine.StartPoint.Y);
                    cutEnd = nextLine.EndPoint.Clone();
                }
                else if (state == OverlapState.OverlapStart)
                {
                    cutStart = nextLine.StartPoint.Clone();
                    nextLine.StartPoint.SetPoint(nextLine.StartPoint.X, currentLine.EndPoint.Y);
                    cutEnd = nextLine.StartPoint.Clone();
                }
            }
            else if (Math.Sign(currentAngle) == 1 && Math.Sign(nextAngle) == -1)
            {
                if (state == OverlapState.OverlapEnd)
                {
                    cutStart = nextLine.StartPoint.Clone();
                    nextLine.StartPoint.SetPoint(nextLine.StartPoint.X, currentLine.StartPoint.Y);
                    cutEnd = nextLine.StartPoint.Clone();
                }
                else if (state == OverlapState.OverlapStart)
                {
                    cutStart = nextLine.EndPoint.Clone();
                    nextLine.EndPoint.SetPoint(nextLine.EndPoint.X, currentLine.EndPoint.Y);
                    cutEnd = nextLine.EndPoint.Clone();
                }
            }
            else if (Math.Sign(currentAngle) == -1 && Math.Sign(nextAngle) == 1)
            {
                if (state == OverlapState.OverlapEnd)
                {
                    cutStart = nextLine.EndPoint.Clone();
                    nextLine.EndPoint.SetPoint(nextLine.EndPoint.X, currentLine.EndPoint.Y);
                    cutEnd = nextLine.EndPoint.Clone();
                }
                else if (state == OverlapState.OverlapStart)
                {
                    cutStart = nextLine.StartPoint.Clone();
                    nextLine.StartPoint.SetPoint(nextLine.StartPoint.X, currentLine.StartPoint.Y);
                    cutEnd = nextLine.StartPoint.Clone();
                }
            }

            cutLine.StartPoint.SetPoint(cutStart);
            cutLine.EndPoint.SetPoint(cutEnd);
            return nextLine;
        }

        /// <summary>
        /// 점에서 라인에 내린 수선의 발을 구한다.
        /// </summary>
        /// <param name="point"></param>
        /// <param name="line"></param>
        /// <returns></returns>
        private static IxtadorPoint GetEllipsePoint(IxtadorPoint point, IxtadorLine line)
        {
            // Foot of the perpendicular from point to the line's infinite extension. With the
            // line's slope m and intercept b, the perpendicular through point has intercept p = y
            // + x/m, and solving both gives x = m(p - b)/(m² + 1) and y = (m²p + b)/(m² + 1).
            // Example: point (0,2) onto (0,0)-(2,2) has m = 1, b = 0 and p = 2, giving (1,1).
            IxtadorPoint result = new IxtadorPoint();
            float slope = (line.EndPoint.Y - line.StartPoint.Y) / (line.EndPoint.X - line.StartPoint.X);
            float intercept = line.StartPoint.Y - line.StartPoint.X * slope;
            float pointIntercept = point.Y + point.X / slope;

            // A horizontal line has m = 0, where p is not usable, so the foot is the point's X at
            // the line's Y.
            if (slope == 0d)
            {
                result.X = point.X;
                result.Y = line.StartPoint.Y;
            }
            else
            {
                result.X = slope * (pointIntercept - intercept) / (slope * slope + 1f);
                result.Y = (slope * slope * pointIntercept + intercept) / (slope * slope + 1f);
            }

            return result;
        }

        /// <summary>
        /// 기울어진 라인의 겹친 끝을 소스라인 끝점의 투영점으로 자른다.
        /// </summary>
        /// <param name="currentLine"></param>
        /// <param name="nextLine"></param>
        /// <param name="distance"></param>
        /// <param name="isReversed"></param>
        /// <param name="state"></param>
        /// <param name="cutLine">잘려 나간 구간</param>
        /// <returns></returns>
        private static IxtadorLine TrimLine(IxtadorLine currentLine, IxtadorLine nextLine, double distance, bool isReversed, OverlapState state, out IxtadorLine cutLine)
        {
            // Counterpart of TrimVertical for non-vertical lines. It moves one end of nextLine
            // onto the projection of one of current's endpoints, or onto that endpoint itself when
            // distance is 0, and returns the same nextLine; cutLine runs from the old end to the
            // new one. When no branch matches, nextLine is returned unchanged.
            cutLine = new IxtadorLine();
            double zeroAngle = 0d;
            double piAngle = Math.Round(Math.PI, 2);
            IxtadorPoint cutStart = new IxtadorPoint();
            IxtadorPoint cutEnd = new IxtadorPoint();
            float currentAngle = currentLine.StartPoint.GetAngle(currentLine.EndPoint);
            float nextAngle = nextLine.StartPoint.GetAngle(nextLine.EndPoint);

            // isReversed with OverlapEnd is handled like OverlapStart without it, and the else
            // branch takes the other pair, so a pair of negative slopes mirrors which end of
            // nextLine is moved.
            if (isReversed && state == OverlapState.OverlapEnd || !isReversed && state == OverlapState.OverlapStart)
            {
                // An angle that rounds to 3.14 is positive, yet here it is routed together with
                // negative angles because those tests come first. An angle of exactly 0 has sign 0
                // and is matched only by value, together with positive angles.
                if (Math.Sign(currentAngle) == -1 && Math.Sign(nextAngle) == -1 || Math.Round(currentAngle, 2) == piAngle && Math.Round(nextAngle, 2) == piAngle)
                {
                    cutStart = nextLine.EndPoint.Clone();
                    nextLine.EndPoint.SetPoint(GetEllipsePoint(currentLine.StartPoint, nextLine, distance));
                    cutEnd = nextLine.EndPoint.Clone();
                }
                else if (Math.Sign(currentAngle) == -1 && Math.Sign(nextAngle) == 1 || Math.Round(currentAngle, 2) == piAngle && nextAngle == zeroAngle)
                {
                    cutStart = nextLine.StartPoint.Clone();
                    nextLine.StartPoint.SetPoint(GetEllipsePoint(currentLine.StartPoint, nextLine, distance));
                    cutEnd = nextLine.StartPoint.Clone();
                }
                else if (Math.Sign(currentAngle) == 1 && Math.Sign(nextAngle) == 1 || currentAngle == zeroAngle && nextAngle == zeroAngle)
                {
                    cutStart = nextLine.StartPoint.Clone();
                    nextLine.StartPoint.SetPoint(GetEllipsePoint(currentLine.EndPoint, nextLine, distance));
                    cutEnd = nextLine.StartPoint.Clone();
                }
                else if (Math.Sign(currentAngle) == 1 && Math.Sign(nextAngle) == -1 || currentAngle == zeroAngle && Math.Round(nextAngle, 2) == piAngle)
                {
                    cutStart = nextLine.EndPoint.Clone();
                    nextLine.EndPoint.SetPoint(GetEllipsePoint(currentLine.EndPoint, nextLine, distance));
                    cutEnd = nextLine.EndPoint.Clone();
                }
            }
            else if (!isReversed && state == OverlapState.OverlapEnd || isReversed && state == OverlapState.OverlapStart)
            {
                if (Math.Sign(currentAngle) == -1 && Math.Sign(nextAngle) == -1 || Math.Round(currentAngle, 2) == piAngle && Math.Round(nextAngle, 2) == piAngle)
                {
                    cutStart = nextLine.StartPoint.Clone();
                    nextLine.StartPoint.SetPoint(GetEllipsePoint(currentLine.EndPoint, nextLine, distance));
                    cutEnd = nextLine.StartPoint.Clone();
                }
                else if (Math.Sign(currentAngle) == -1 && Math.Sign(nextAngle) == 1 || Math.Round(currentAngle, 2) == piAngle && nextAngle == zeroAngle)
                {
                    cutStart = nextLine.EndPoint.Clone();
                    nextLine.EndPoint.SetPoint(GetEllipsePoint(currentLine.EndPoint, nextLine, distance));
                    cutEnd = nextLine.EndPoint.Clone();
                }
                else if (Math.Sign(currentAngle) == 1 && Math.Sign(nextAngle) == 1 || currentAngle == zeroAngle && nextAngle == zeroAngle)
                {
                    cutStart = nextLine.EndPoint.Clone();
                    nextLine.EndPoint.SetPoint(GetEllipsePoint(currentLine.StartPoint, nextLine, distance));
                    cutEnd = nextLine.EndPoint.Clone();
                }
                else if (Math.Sign(currentAngle) == 1 && Math.Sign(nextAngle) == -1 || currentAngle == zeroAngle && Math.Round(nextAngle, 2) == piAngle)
                {
                    cutStart = nextLine.StartPoint.Clone();
                    nextLine.StartPoint.SetPoint(GetEllipsePoint(currentLine.StartPoint, nextLine, distance));
                    cutEnd = nextLine.StartPoint.Clone();
                }
            }

            cutLine.StartPoint.SetPoint(cutStart);
            cutLine.EndPoint.SetPoint(cutEnd);
            return nextLine;
        }

        /// <summary>
        /// 거리가 있으면 수선의 발을, 없으면 점 그대로를 반환한다.
        /// </summary>
        /// <param name="point"></param>
        /// <param name="line"></param>
        /// <param name="distance"></param>
        /// <returns></returns>
        private static IxtadorPoint GetEllipsePoint(IxtadorPoint point, IxtadorLine line, double distance)
        {
            // When distance is 0 or less, the passed point object itself is returned; otherwise a
            // new projected point is returned.
            if (distance > 0d)
            {
                return GetEllipsePoint(point, line);
            }

            return point;
        }

        /// <summary>
        /// 라인의 시작점과 끝점이 다른지 검사
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        private static bool isLined(IxtadorLine line)
        {
            // True only when the start and end points are not equal by Equals.
            return !line.StartPoint.Equals(line.EndPoint);
        }

        /// <summary>
        /// 라인을 작업중인 폴리라인에 이어 붙이거나 새 폴리라인을 시작한다.
        /// </summary>
        /// <param name="resultList"></param>
        /// <param name="newPolyline"></param>
        /// <param name="line"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        private static List<IxtadorShape> AddPolylinePoint(List<IxtadorShape> resultList, ref IxtadorPolyline newPolyline, IxtadorLine line, int index)
        {
            // Zero-length lines are ignored. A line that shares neither endpoint with newPolyline
            // closes it (storing it at index if it has points and is not already in resultList)
            // and starts a new two-point piece. A line that shares an endpoint appends its other
            // endpoint. resultList is changed in place and returned.
            if (isLined(line))
            {
                bool touchStart = isTouchPolyLine(newPolyline, line.StartPoint);
                bool touchEnd = isTouchPolyLine(newPolyline, line.EndPoint);

                //닿지 않으면 새 폴리라인 시작
                if (!(touchStart | touchEnd))
                {
                    // Example, with points matched by Equals: piece (0,0)-(1,0) and line
                    // (5,0)-(6,0) share no point, so the old piece is inserted at index and
                    // newPolyline becomes (5,0)-(6,0); a following line (6,0)-(7,0) touches at its
                    // start and adds (7,0).
                    if (newPolyline.GeometryPoints.Count > 0 && !resultList.Contains(newPolyline))
                    {
                        resultList.Insert(index, newPolyline);
                    }

                    newPolyline = new IxtadorPolyline();
                    newPolyline.GeometryPoints.Add(line.StartPoint.Clone());
                    newPolyline.GeometryPoints.Add(line.EndPoint.Clone());
                }
                else if (touchStart)
                {
                    // The touch test looks at every point of the piece, not only its last one, but
                    // the other endpoint is always added at the end, and only when it is not
                    // already the last point.
                    if (newPolyline.GeometryPoints.Count > 0)
                    {
                        if (!newPolyline.GeometryPoints[newPolyline.GeometryPoints.Count - 1].Equals(line.EndPoint))
                        {
                            newPolyline.GeometryPoints.Add(line.EndPoint.Clone());
                        }
                    }
                }
                else if (touchEnd)
                {
                    if (newPolyline.GeometryPoints.Count > 0)
                    {
                        if (!newPolyline.GeometryPoints[newPolyline.GeometryPoints.Count - 1].Equals(line.StartPoint))
                        {
                            newPolyline.GeometryPoints.Add(line.StartPoint.Clone());
                        }
                    }
                }
            }

            return resultList;
        }

        /// <summary>
        /// 폴리라인이 점을 포함하는지 검사
        /// </summary>
        /// <param name="polyline"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        private static bool isTouchPolyLine(IxtadorPolyline polyline, IxtadorPoint point)
        {
            // Linear scan using Equals; an empty polyline touches nothing, so the first line given
            // to AddPolylinePoint or ExplodePolyline starts a new piece.
            bool result = false;

            for (int i = 0; i < polyline.GeometryPoints.Count; i++)
            {
                if (polyline.GeometryPoints[i].Equals(point))
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        ///  폴리라인을 구간별로 떼어 내면서 남은 폴리라인과의 겹침을 제거하여 분해
        /// </summary>
        /// <param name="sourcePolyline"></param>
        /// <param name="beamWidth"></param>
        /// <param name="lines"></param>
        private static List<IxtadorShape> ExplodePolyline(IxtadorPolyline sourcePolyline, float beamWidth, List<IxtadorShape> lines)
        {
            // Consumes sourcePolyline from the front. Each pass detaches the first segment, drops
            // the first point and cuts that segment against the remaining points, so the loop ends
            // with one point left. The first surviving piece of each segment is chained into
            // tmpPolyline while consecutive pieces share a point, and a gap closes the chain into
            // results.
            List<IxtadorShape> results = new List<IxtadorShape>();  //결과 값 리스트
            List<IxtadorShape> removedList = new List<IxtadorShape>();
            // tmpPolyline is the chain being built; it starts empty, so the first segment always
            // opens a new chain.
            IxtadorPolyline tmpPolyline = new IxtadorPolyline();

            while (sourcePolyline.GeometryPoints.Count > 1)
            {
                //첫 구간을 라인으로 떼어 냄
                IxtadorLine tmpLine = new IxtadorLine();
                tmpLine.StartPoint.SetPoint(sourcePolyline.GeometryPoints[0].Clone());
                tmpLine.EndPoint.SetPoint(sourcePolyline.GeometryPoints[1].Clone());
                // The polyline passed in is shortened here, one point per pass.
                sourcePolyline.GeometryPoints.Remove(sourcePolyline.GeometryPoints[0]);

                // The remaining points act as the cutting source and the detached segment as the
                // target, so the segment loses whatever lies within the beam width of the rest of
                // the polyline; the cut stretches are appended to lines.
                RemoveLineToPolyline(sourcePolyline, tmpLine, ref removedList, beamWidth, lines);

                if (removedList.Count > 0)
                {
                    // The chain is built from removedList[0] alone, using its first two points.
                    IxtadorPolyline removedPolyline = (IxtadorPolyline)removedList[0];
                    bool touchStart = isTouchPolyLine(tmpPolyline, removedPolyline.GeometryPoints[0]);
                    bool touchEnd = isTouchPolyLine(tmpPolyline, removedPolyline.GeometryPoints[1]);

                    // If neither point is already in tmpPolyline, the finished chain goes to
                    // results and a new one starts with these two points; otherwise the point that
                    // is not shared is appended.
                    if (!(touchStart | touchEnd))
                    {
                        if (tmpPolyline.GeometryPoints.Count > 0)
                        {
                            results.Add(tmpPolyline);
                        }

                        tmpPolyline = new IxtadorPolyline();
                        tmpPolyline.GeometryPoints.Add(removedPolyline.GeometryPoints[0].Copy());
                        tmpPolyline.GeometryPoints.Add(removedPolyline.GeometryPoints[1].Copy());
                    }
                    else if (touchStart)
                    {
                        tmpPolyline.GeometryPoints.Add(removedPolyline.GeometryPoints[1].Copy());
                    }
                    else if (touchEnd)
                    {
                        tmpPolyline.GeometryPoints.Add(removedPolyline.GeometryPoints[0].Copy());
                    }

                    removedList.Clear();
                }
                else
                {
                    if (tmpPolyline.GeometryPoints.Count > 0)
                    {
                        results.Add(tmpPolyline);
                    }

                    tmpPolyline = new IxtadorPolyline();
                }
            }

            //마지막 라인이 담기지 않았을 경우
            if (tmpPolyline.GeometryPoints.Count > 0)
            {
                // The last chain is added unless it is already in results.
                if (!results.Contains(tmpPolyline))
                {
                    results.Add(tmpPolyline);
                }
            }

            //분해된 라인배열 반환
            return results;
        }

        /// <summary>
        /// 겹침 제거
        /// </summary>
        /// <param name="sourceShapeList"></param>
        /// <param name="beamWidth"></param>
        /// <param name="overlappedShapeList"></param>
        /// <returns></returns>
        public static IList<IxtadorShape> RemoveAllOverlaps(List<IxtadorShape> sourceShapeList, float beamWidth, List<IxtadorShape> overlappedShapeList)
        {
            // Results is a new list with the same entries as sourceShapeList, and it is what the
            // method returns; overlappedShapeList collects every cut stretch on the way.
            IList<IxtadorShape> Results = new List<IxtadorShape>(sourceShapeList);
            List<IxtadorShape> removedNextShapes;

            //폴리라인 분해
            for (int i = 0; i < Results.Count; i++)
            {
                IxtadorShape curRemoved = Results[i];

                // Only polylines with more than two points come back non-null; lines and two-point
                // polylines stay where they are.
                removedNextShapes = ExplodePolyLineTOLine(curRemoved, beamWidth, overlappedShapeList);

                if (removedNextShapes != null)
                {
                    // The polyline is removed and its pieces are inserted starting at i.
                    Results.Remove(curRemoved);
                    ApplyExplodedResult(Results, i, removedNextShapes);
                    removedNextShapes.Clear();
                }
            }

            //선끼리의 겹침 제거
            for (int j = 0; j < Results.Count; j++)
            {
                // Each j gets a fresh buffer; ExplodeTwoShape appends the target's surviving
                // pieces to it, and it is cleared after each splice.
                removedNextShapes = new List<IxtadorShape>();
                IxtadorShape currRemovedShape = Results[j];

                // Compares shape j with every later shape k; Results.Count is re-read, so pieces
                // inserted during the scan count toward the bound.
                for (int k = j + 1; k < Results.Count; k++)
                {
                    IxtadorShape sourceShape = Results[k];

                    // currRemovedShape is the shape that cuts and sourceShape the shape being cut.
                    RemovingResult removingResult = ExplodeTwoShape(currRemovedShape, sourceShape, ref removedNextShapes, beamWidth, overlappedShapeList);

                    // AllRemained means the first attempt left nothing to cut, for a line facing a
                    // polyline or a crossing beyond the cutting line's ends. The pair is retried
                    // with k as the cutter and j as the target, and that call's pieces go in at j.
                    if (removingResult == RemovingResult.AllRemained)
                    {
                        //순서를 바꿔 다시 처리
                        currRemovedShape = Results[k];
                        sourceShape = Results[j];

                        removingResult = ExplodeTwoShape(currRemovedShape, sourceShape, ref removedNextShapes, beamWidth, overlappedShapeList);

                        ApplyExplodedResult(Results, j, removedNextShapes);
                        removedNextShapes.Clear();

                        // After the swap sourceShape is the shape that was at j. A Changed result
                        // removes it from Results below, while currRemovedShape keeps pointing to
                        // it for the remaining k.
                        currRemovedShape = sourceShape;
                    }
                    else
                    {
                        // Normal case: the target's surviving pieces are inserted at k, ahead of
                        // the original target.
                        ApplyExplodedResult(Results, k, removedNextShapes);
                        removedNextShapes.Clear();
                    }

                    // Changed and AllRemoved both remove the original target, which the inserted
                    // pieces replace; only AllRemoved steps k back, so the entry moving into k is
                    // not skipped. AllRemained from the retry leaves both shapes in place.
                    if (removingResult == RemovingResult.Changed)
                    {
                        Results.Remove(sourceShape);
                    }
                    else if (removingResult == RemovingResult.AllRemoved)
                    {
                        Results.Remove(sourceShape);
                        k--;
                    }
                }
            }

            // Results holds the remaining lines and polylines, and overlaps found along the way
            // have been appended to overlappedShapeList.
            return Results;
        }

        /// <summary>
        /// How a pair comparison ended, as RemoveAllOverlaps reads it: AllRemained retries with the
        /// roles swapped, Changed replaces the target by the buffered pieces, and AllRemoved does
        /// the same and also steps the inner index back.
        /// </summary>
        private enum RemovingResult : int
        {
            AllRemained = 0,
            Changed = 1,
            AllRemoved = 2,
        }

        /// <summary>
        /// Result of CheckOverlap and SplitOverlap for two segments, named from the target's side
        /// along the compared axis. Parallel alone means parallel but farther apart than half the
        /// beam width; SplitOverlap never returns it.
        /// </summary>
        private enum OverlapState : int
        {
            /// <summary>
            /// 소스라인이 타겟라인 안에 있음</summary>
            Inside = 0,
            /// <summary>
            /// 타겟라인이 소스라인에 덮임</summary>
            Covered = 1,
            /// <summary>
            /// 타겟라인 큰 쪽 끝이 겹침</summary>
            OverlapEnd = 2,
            /// <summary>
            /// 타겟라인 작은 쪽 끝이 겹침</summary>
            OverlapStart = 3,
            /// <summary>
            /// 범위가 같음</summary>
            Same = 4,
            /// <summary>
            /// 겹침 없음</summary>
            None = 5,
            /// <summary>
            /// 평행</summary>
            Parallel = 6,
        }
    }
}
