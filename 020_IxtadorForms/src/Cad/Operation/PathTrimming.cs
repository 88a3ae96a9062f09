/*
 * Trims an open IxtadorPath against a list of boundary shapes, removing the piece the user
 * clicked. PathIntersection starts a list of PathParameter values with the path's start and end,
 * adds every crossing found by the ComputePathIntersection overloads, sorts the list and converts
 * the click point into a PathParameter on the same path. PartitionTrimPath and LeftShape then find
 * which two neighbouring entries the click falls between, and rebuild zero, one or two new paths
 * from the subpaths outside that span. CycloidSubpath cuts the one subpath at each kept boundary,
 * covering lines, polylines, elliptical arcs and cubic Bézier segments. ConvertToPath wraps the
 * kept subpaths in a clone of the original, and a point passed by ref carries the new start point
 * from the cut to the piece.
 */
using System;
using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;

namespace Ixtador.Forms.Cad.Operation
{
    /// <summary>
    /// 패스 트리밍 연산을 제공합니다.
    /// </summary>
    public sealed class PathTrimming
    {
        #region private
        /// <summary>
        /// 오차범위를 나타냅니다.
        /// </summary>
        const float EPSILON = 1e-6f;

        /// <summary>
        /// <see cref="PathTrimming"/>의 새 인스턴스를 생성합니다.
        /// </summary>
        private PathTrimming() { }

        /// <summary>
        /// 교차점 목록과 클릭 위치의 <see cref="PathParameter"/>를 처리하여 사용자가 선택한 구간을 삭제하고 나머지 두 개의 객체로 분리합니다.
        /// </summary>
        /// <param name="trimPathOriginal">삭제할 경로를 입력합니다.</param>
        /// <param name="pathIntersect">정렬된 교차점 목록을 입력합니다.</param>
        /// <param name="culledPath">클릭위치를 변환한 <see cref="PathParameter"/>를 입력합니다.</param>
        /// <param name="trimedShape1">분리된 객체를 반환합니다.</param>
        /// <param name="trimedShape2">분리된 객체를 반환합니다.</param>
        /// <returns>원본 객체의 삭제여부를 반환합니다.</returns>
        private static bool PartitionTrimPath(IxtadorPath trimPathOriginal, List<PathParameter> pathIntersect, PathParameter culledPath, out IxtadorPath trimedShape1, out IxtadorPath trimedShape2)
        {
            // The flag stays false on every path here that returns without trimming, so the caller
            // gets no deletion when there are too few crossings or the path is closed.
            bool originalShapeDeleted = default;

            // Initialze always puts the path's start and end entries in the list, so a Count below
            // three means no boundary crossing was added; a list of exactly [start, end] has Count
            // 2 and yields no pieces.
            if (pathIntersect.Count < 3)
            {
                trimedShape1 = null;
                trimedShape2 = null;
            }

            else
            {
                // Only open paths are split here; a closed path takes the else branch and comes
                // back with both pieces null and the deletion flag false.
                if (!trimPathOriginal.IsClosed)
                {
                    // LeftShape assigns both out pieces and sets the flag through the ref
                    // argument. The list must already be sorted, because LeftShape reads its ends
                    // and neighbours by position and finds the click with BinarySearch.
                    LeftShape(trimPathOriginal, pathIntersect, culledPath, ref originalShapeDeleted, out trimedShape1, out trimedShape2);
                }
                else
                {
                    trimedShape1 = null;
                    trimedShape2 = null;
                }
            }
            // False means the original path stays as it is; true means a trim was decided, with
            // zero, one or two pieces in the out parameters.
            return originalShapeDeleted;
        }

        /// <summary>
        /// 분리된 객체를 생성합니다. 
        /// </summary>
        /// <param name="trimPathOriginal">삭제할 경로를 입력합니다.</param>
        /// <param name="pathParameters">경계가 되는 선분, 원호, 폴리선, 베지어곡선, 패스와의 교차점 정보를 담은 list를 입력합니다.</param>
        /// <param name="culledPath">clickPoint를 입력받아 PathParameter로 변환한 정보를 입력합니다.</param>
        /// <param name="originalShapeDeleted">삭제할 객체의 삭제여부를 bool값으로 반환합니다.</param>
        /// <param name="trim1">분리된 객체를 반환합니다.</param>
        /// <param name="trim2">분리된 객체를 반환합니다.</param>
        private static void LeftShape(IxtadorPath trimPathOriginal, List<PathParameter> pathParameters, PathParameter culledPath, ref bool originalShapeDeleted, out IxtadorPath trim1, out IxtadorPath trim2)
        {
            // Subpaths of the path being split, which PathIntersection passes in as a clone. They
            // are read by index whenever whole subpaths before or after a cut are copied into a
            // piece.
            IList<Subpath> subpaths = trimPathOriginal.Subpaths;
            // subpath1 collects the head piece or the single surviving piece; subpath2 is filled
            // only in the final branch, when the click lies between two crossings and both a head
            // and a tail survive.
            List<Subpath> subpath1 = new List<Subpath>();
            List<Subpath> subpath2 = new List<Subpath>();
            originalShapeDeleted = false;

            // notApplied stays true until one branch has produced a result. Each later block tests
            // it, so the first matching case, in the order written, decides the outcome and the
            // later ones are skipped.
            bool notApplied = true;

            int index;
            // Passed by ref to every CycloidSubpath call, which overwrites it. When a tail piece
            // is kept, the cut point left in it becomes that piece's StartPoint in ConvertToPath;
            // head pieces use the original StartPoint instead.
            IxtadorPoint thirdPointOnSubpath1 = trimPathOriginal.StartPoint.ToIxtadorPoint();

            // Entry 0 and the last entry are expected to be the start and end entries from
            // Initialze; the second and second-to-last entries are their nearest neighbours, which
            // may be crossings that equal the ends exactly.
            PathParameter firstPoint = pathParameters[0];
            PathParameter secondPoint = pathParameters[1];

            PathParameter lastPoint = pathParameters[pathParameters.Count - 1];
            PathParameter secondLastPoint = pathParameters[pathParameters.Count - 2];

            // A neighbour equal to the start entry in Path, Index and Value means a boundary
            // passes through the path's start point. That entry is then no real cut, and the first
            // usable crossing is entry 2.
            if ((firstPoint.Path == secondPoint.Path)
                && (firstPoint.Index == secondPoint.Index)
                && (firstPoint.Value == secondPoint.Value))
            {
                // Four entries with both ends doubled, [start, start, end, end], means the only
                // crossings sit on the two end points. Nothing lies between two real cuts, so the
                // whole path is removed and no pieces are returned.
                if ((pathParameters.Count == 4)
                    && (lastPoint.Path == secondLastPoint.Path)
                    && (lastPoint.Index == secondLastPoint.Index)
                    && (lastPoint.Value == secondLastPoint.Value))
                {
                    originalShapeDeleted = true;
                    notApplied = false;
                    trim1 = null;
                    trim2 = null;
                }
                else if ((pathParameters.Count == 3) && (notApplied == true))
                {
                    originalShapeDeleted = true;
                    notApplied = false;
                    trim1 = null;
                    trim2 = null;
                }
                else if ((IsOnStartPoint(culledPath, trimPathOriginal, true, true) && (culledPath.CompareTo(pathParameters[2]) < 0)) && (notApplied == true))
                {
                    // Path holds the index of the subpath that the crossing lies on. That subpath
                    // is cut and only its tail is kept, then every later subpath is appended
                    // unchanged.
                    index = pathParameters[2].Path;

                    subpath1.AddRange(CycloidSubpath(pathParameters[2], index, trimPathOriginal, ref thirdPointOnSubpath1, false));

                    for (int i = index + 1; i < subpaths.Count; i++)
                    {
                        subpath1.Add(subpaths[i]);
                    }

                    // thirdPointOnSubpath1 now holds the point CycloidSubpath recorded for the
                    // tail, so the new piece starts at the crossing rather than at the original
                    // start.
                    trim1 = ConvertToPath(trimPathOriginal, subpath1, thirdPointOnSubpath1);

                    trim2 = null;
                    // The flag is set whenever a result was produced, even when a piece is
                    // returned; only the paths that do not trim leave it false.
                    originalShapeDeleted = true;
                    notApplied = false;
                }
                else
                {
                    trim1 = null;
                    trim2 = null;
                }
            }
            else
            {
                // With no crossing on the start point both pieces are cleared here, so later
                // branches only need to overwrite them, and notApplied stays true for the checks
                // that follow.
                trim1 = null;
                trim2 = null;
            }

            // 종점이 경계점인 경우
            if (lastPoint.Path == secondLastPoint.Path && lastPoint.Index == secondLastPoint.Index && lastPoint.Value == secondLastPoint.Value && (notApplied == true))
            {
                // The same as the start case, at the other end: with [start, end, end] the only
                // crossing sits on the end point, so nothing remains and the path is deleted
                // outright.
                if (pathParameters.Count == 3)
                {
                    originalShapeDeleted = true;
                    notApplied = false;
                    trim1 = null;
                    trim2 = null;
                }
                else if ((IsOnStartPoint(culledPath, trimPathOriginal, false, true) && culledPath.CompareTo(pathParameters[pathParameters.Count - 3]) > 0))
                {
                    index = pathParameters[pathParameters.Count - 3].Path;

                    // Whole subpaths before the cut subpath are copied unchanged; the cut subpath
                    // then adds only its head, which ends at the crossing.
                    for (int i = 0; i < index; i++)
                    {
                        subpath1.Add(subpaths[i]);
                    }

                    subpath1.AddRange(CycloidSubpath(pathParameters[pathParameters.Count - 3], index, trimPathOriginal, ref thirdPointOnSubpath1, true));

                    // A head piece keeps the original StartPoint, so whatever the head cut left in
                    // thirdPointOnSubpath1 is not used here.
                    trim1 = ConvertToPath(trimPathOriginal, subpath1, trimPathOriginal.StartPoint);
                    trim2 = null;
                    originalShapeDeleted = true;
                    notApplied = false;
                }
                else
                {
                    trim1 = null;
                    trim2 = null;
                }
            }

            // General start case without a doubled start. The click lies on subpath 0 and is
            // ordered before entry 1, the first crossing, so the span from the path start to that
            // crossing is dropped and everything after it is kept.
            if (IsOnStartPoint(culledPath, trimPathOriginal, true, true) && culledPath.Path == 0 && (culledPath.CompareTo(pathParameters[1]) < 0 && (notApplied == true)))
            {
                index = pathParameters[1].Path;

                // CycloidSubpath returns the tail of the crossing subpath and records the crossing
                // as the point the new piece will start from.
                subpath1.AddRange(CycloidSubpath(pathParameters[1], index, trimPathOriginal, ref thirdPointOnSubpath1, false));

                for (int i = index + 1; i < subpaths.Count; i++)
                {
                    subpath1.Add(subpaths[i]);
                }

                trim1 = ConvertToPath(trimPathOriginal, subpath1, thirdPointOnSubpath1);
                trim2 = null;
                originalShapeDeleted = true;
                notApplied = false;
            }

            // The same case at the other end: a click on the last subpath of the open path,
            // ordered after entry Count-2, the last crossing, drops the span beyond that crossing
            // and keeps the head from the path start up to it.
            if (IsOnStartPoint(culledPath, trimPathOriginal, false, true) && culledPath.Path == (subpaths.Count - 1) && (culledPath.CompareTo(pathParameters[pathParameters.Count - 2]) > 0 && (notApplied == true)))
            {
                index = pathParameters[pathParameters.Count - 2].Path;

                for (int i = 0; i < index; i++)
                {
                    subpath1.Add(subpaths[i]);
                }

                subpath1.AddRange(CycloidSubpath(pathParameters[pathParameters.Count - 2], index, trimPathOriginal, ref thirdPointOnSubpath1, true));

                // As with every head piece, the original StartPoint is passed rather than the
                // point recorded by the cut.
                trim1 = ConvertToPath(trimPathOriginal, subpath1, trimPathOriginal.StartPoint);
                trim2 = null;
                originalShapeDeleted = true;
                notApplied = false;
            }

            // None of the end cases matched, so the click is taken to lie between two neighbouring
            // entries, which are found by binary search in the sorted list.
            if (notApplied == true)
            {
                if (pathParameters.Count == 3)
                {
                    // BinarySearch returns a non-negative index only when the click equals an
                    // entry exactly. In that case neither branch below runs: both pieces stay null
                    // and the deletion flag stays false.
                    int position = pathParameters.BinarySearch(culledPath);

                    if (position < 0)
                    {
                        // The bitwise complement gives the insertion index. With [start, cross,
                        // end], 1 means the click sorts between the start and the crossing, and 2
                        // means between the crossing and the end.
                        position = ~position;

                        // Click before the single crossing: the head is dropped, and the tail from
                        // the crossing to the path end becomes the only piece.
                        if (position == 1)
                        {
                            index = pathParameters[position].Path;

                            subpath1.AddRange(CycloidSubpath(pathParameters[position], index, trimPathOriginal, ref thirdPointOnSubpath1, false));
                            for (int i = index + 1; i < subpaths.Count; i++)
                            {
                                subpath1.Add(subpaths[i]);
                            }

                            trim1 = ConvertToPath(trimPathOriginal, subpath1, thirdPointOnSubpath1);
                        }

                        else if (position == 2)
                        {
                            // Click after the single crossing: entry position - 1 is the crossing
                            // itself, so the head from the path start up to it is kept and the
                            // tail is dropped.
                            index = pathParameters[position - 1].Path;

                            for (int i = 0; i < index; i++)
                            {
                                subpath1.Add(subpaths[i]);
                            }

                            subpath1.AddRange(CycloidSubpath(pathParameters[position - 1], index, trimPathOriginal, ref thirdPointOnSubpath1, true));

                            trim1 = ConvertToPath(trimPathOriginal, subpath1, trimPathOriginal.StartPoint);
                        }

                        // With one crossing at most one piece survives, and the return skips the
                        // branch for several crossings. An insertion index of 0 or 3 runs neither
                        // branch, so trim1 keeps the null set earlier while the flag is still set.
                        trim2 = null;

                        originalShapeDeleted = true;
                        notApplied = false;
                        return;
                    }
                }
                else
                {
                    // Strict bounds keep the click inside the path's own start and end entries, so
                    // the insertion index found below lies between 1 and Count-1.
                    if ((culledPath.CompareTo(pathParameters[0]) > 0) && (culledPath.CompareTo(pathParameters[pathParameters.Count - 1]) < 0))
                    {
                        int position = pathParameters.BinarySearch(culledPath);

                        if (position < 0)
                        {
                            position = ~position;

                            // Example: with entries [start, c1, c2, c3, end] and a click between
                            // c1 and c2, position is 2. The head from the start to c1 (entry
                            // position-1) becomes trim1, and the tail from c2 (entry position) to
                            // the end becomes trim2. Position 1 has no crossing before the click,
                            // so no head is built.
                            if (position > 1)
                            {
                                index = pathParameters[position - 1].Path;

                                for (int i = 0; i < index; i++)
                                {
                                    subpath1.Add(subpaths[i]);
                                }

                                subpath1.AddRange(CycloidSubpath(pathParameters[position - 1], index, trimPathOriginal, ref thirdPointOnSubpath1, true));

                                trim1 = ConvertToPath(trimPathOriginal, subpath1, trimPathOriginal.StartPoint);
                            }
                            // Position Count-1 means the click follows the last crossing, so no
                            // tail exists and trim2 keeps its earlier null.
                            if (position < pathParameters.Count - 1)
                            {
                                index = pathParameters[position].Path;

                                // The same ref point is reused: the head cut above overwrote it,
                                // and this tail cut overwrites it again with the crossing, which
                                // is the start trim2 is built with.
                                subpath2.AddRange(CycloidSubpath(pathParameters[position], index, trimPathOriginal, ref thirdPointOnSubpath1, false));
                                for (int i = index + 1; i < subpaths.Count; i++)
                                {
                                    subpath2.Add(subpaths[i]);
                                }

                                trim2 = ConvertToPath(trimPathOriginal, subpath2, thirdPointOnSubpath1);
                            }

                            // The deletion flag is set even when only one of the two pieces could
                            // be built.
                            originalShapeDeleted = true;
                            notApplied = false;
                        }
                    }
                }
            }
        }

        #region IsOnStartPoint

        /// <summary>
        /// <paramref name="pathParameter"/>가 해당 서브패스의 시점(또는 종점) 안쪽에 있는지 여부를 반환합니다. 원호인 경우 각도로, 그 외에는 0~1 범위로 판단합니다.
        /// </summary>
        /// <param name="pathParameter">판단할 위치를 입력합니다.</param>
        /// <param name="pathIntersectionOfSelection">위치가 속한 패스를 입력합니다.</param>
        /// <param name="negativePointGreaterThanZero">true이면 시점 기준, false이면 종점 기준으로 판단합니다.</param>
        /// <param name="firstPointIsIntersection">경계값을 포함할지 여부를 입력합니다.</param>
        static bool IsOnStartPoint(PathParameter pathParameter, IxtadorPath pathIntersectionOfSelection, bool negativePointGreaterThanZero, bool firstPointIsIntersection)
        {
            // Stays false when an arc parameter's subpath is not actually an IxtadorEllipticalArc.
            bool result = false;
            // Arc parameters are angles, so the bounds come from the arc's start angle and sweep
            // instead of the 0 to 1 range used for the other subpath kinds.
            if (pathParameter.SubpathType == SubpathType.EllipticalArc)
            {
                // The subpath is looked up by the parameter's Path index.
                IxtadorShape shape = PathUtil.FindSubShapeOfPath(pathIntersectionOfSelection, pathParameter.Path);
                if (shape is IxtadorEllipticalArc arc)
                {
                    if (negativePointGreaterThanZero)
                    {
                        // Start test: the value is compared with the normalized start angle. With
                        // the inclusive flag, which every call in this class passes as true, a
                        // value exactly on the start counts as inside.
                        float arcSA = IxtadorMath.NormalizeAngle(arc.StartAngle);
                        result = firstPointIsIntersection ? pathParameter.Value >= arcSA : pathParameter.Value > arcSA;
                    }
                    else
                    {
                        float arcSA = IxtadorMath.NormalizeAngle(arc.StartAngle);
                        // End test: start plus sweep is shifted by whole turns in the sweep
                        // direction until it is not behind the start. Initialze builds an arc's
                        // end entry the same way, so the bound here matches that entry.
                        float arcEA = arcSA + arc.SweepAngle;
                        if (arc.SweepAngle > 0)
                        {
                            while (arcEA < arcSA) { arcEA += IxtadorMath.TwoPI; }
                        }
                        else
                        {
                            while (arcEA > arcSA) { arcEA -= IxtadorMath.TwoPI; }
                        }

                        // Inclusive compare when the flag is true, strict otherwise; the
                        // comparison is the same for either sweep direction.
                        result = firstPointIsIntersection ? pathParameter.Value <= arcEA : pathParameter.Value < arcEA;
                    }
                }
            }
            else
            {
                if (negativePointGreaterThanZero)
                {
                    // Lines, polylines and Bézier paths use a parameter from 0 to 1: on the start
                    // side the value must be at least 0, on the end side at most 1, with strict
                    // bounds when the flag is false.
                    result = firstPointIsIntersection ? pathParameter.Value >= 0 : pathParameter.Value > 0;
                }
                else
                {
                    result = firstPointIsIntersection ? pathParameter.Value <= 1 : pathParameter.Value < 1;
                }
            }
            return result;
        }

        #endregion

        #region Convert subpaths to path

        /// <summary>
        /// 입력받은 패스를 복사하여 Subpath only 패스를 생성
        /// </summary>
        /// <param name="pathtoDuplicate">복사할 원본 패스.</param>
        /// <param name="subPathstoDuplicate">새 패스에 담을 Subpath 목록.</param>
        /// <param name="thirdPointOnSubpath">StartPoint 가 될 point를 입력하면 StartPoint가 바뀜.</param>
        static IxtadorPath ConvertToPath(IxtadorPath pathtoDuplicate, List<Subpath> subPathstoDuplicate, IxtadorPoint thirdPointOnSubpath)
        {
            // Stays null when there is nothing to keep; callers store that null as a missing
            // piece.
            IxtadorPath path = null;

            if (subPathstoDuplicate.Count > 0)
            {
                // Cloning carries the original's other properties over to the piece. Its subpaths
                // are then cleared and replaced, and its StartPoint is set from the given point,
                // which for a tail piece is the cut point.
                path = (IxtadorPath)pathtoDuplicate.Clone();
                path.Subpaths.Clear();
                path.StartPoint.Allocate(thirdPointOnSubpath);

                // Subpaths must be added after the clear, or the piece would keep all of the
                // original's subpaths in front of the kept ones.
                ConvertSubpaths(path, subPathstoDuplicate);
            }
            return path;
        }

        /// <summary>
        /// 분리된 객체를 SubPath 단위로 저장합니다.
        /// </summary>
        /// <param name="path">새로 생성할 패스</param>
        /// <param name="pathSlashIsPath">받은 path의 subpath 리스트</param>
        static void ConvertSubpaths(IxtadorPath path, List<Subpath> pathSlashIsPath)
        {
            int i = 0;
            // Appends in list order, so the new path's subpaths follow the order built by
            // LeftShape: whole subpaths and the cut subpath in their original sequence.
            while (i < pathSlashIsPath.Count)
            {
                path.Subpaths.Add(pathSlashIsPath[i]);
                i += 1;
            }
        }

        #endregion

        #region Cycloid Subpath

        /// <summary>
        /// 교차점에서 서브패스를 잘라 남는 부분을 생산합니다
        /// </summary>
        /// <param name="pathParameter">자를 위치를 입력합니다.</param>
        /// <param name="idx">객체의 인덱스를 입력합니다.</param>
        /// <param name="original">원본 패스를 입력합니다.</param>
        /// <param name="thirdPointOnSubpath1">잘린 부분의 시작점을 받는 객체입니다.</param>
        /// <param name="needLeftMove">시점 쪽 부분을 남길지 여부를 입력합니다.</param>
        /// <returns>잘린 Subpath 리스트를 반환합니다.</returns>
        private static List<Subpath> CycloidSubpath(PathParameter pathParameter, int idx, IxtadorPath original, ref IxtadorPoint thirdPointOnSubpath1, bool needLeftMove)
        {
            // Holds at most one subpath, the kept part of the cut subpath; it stays empty when a
            // cut produces nothing usable.
            List<Subpath> subpaths = new List<Subpath>();
            // The subpath at idx is taken from the path as a shape. The switch cuts it at
            // pathParameter.Value, keeping the part before the cut when needLeftMove is true and
            // the part after it when false.
            IxtadorShape shape = PathUtil.FindSubShapeOfPath(original, idx);

            switch (shape.ShapeType)
            {
                case IxtadorShapeType.Line:
                    IxtadorLine subpathAsIxtadorLine = (IxtadorLine)shape;
                    // Value is the line's own parameter; it is cast to float and passed with the
                    // line's two end points to get the cut point.
                    IxtadorPoint pointIntersect = IxtadorPoint.Interpolate((float)pathParameter.Value, subpathAsIxtadorLine.StartPoint, subpathAsIxtadorLine.EndPoint);

                    //새로운 선분
                    List<IxtadorPoint> intersection = new List<IxtadorPoint>();

                    if (needLeftMove)
                    {
                        // For the kept head the start point is recorded; for the kept tail the cut
                        // point is recorded. Only the tail case passes this value on as a new
                        // start.
                        thirdPointOnSubpath1.Allocate(subpathAsIxtadorLine.StartPoint);

                        intersection.Add(subpathAsIxtadorLine.StartPoint);
                        intersection.Add(pointIntersect);
                    }
                    else
                    {
                        thirdPointOnSubpath1.Allocate(pointIntersect);

                        intersection.Add(pointIntersect);
                        intersection.Add(subpathAsIxtadorLine.EndPoint);
                    }
                    //subPath에 추가할 새로 생성된 폴리 선분
                    if (intersection.Count > 0)
                    {
                        // A cut line always comes back as a two-point PolylineSubpath, start to
                        // cut or cut to end, not as a line subpath.
                        PolylineSubpath subpath = new PolylineSubpath(intersection);
                        subpaths.Add(subpath);
                    }
                    break;

                case IxtadorShapeType.Polyline:
                    IxtadorPolyline polyline = (IxtadorPolyline)shape;
                    List<IxtadorPoint> polylinePoints = polyline.Points;
                    // Index picks the polyline segment the cut falls on and Value the position
                    // along it. With points P0 to P3, segment 1 and value 0.5, the head is P0, P1
                    // and the point GetPoint returns, and the tail is that point, P2 and P3.
                    int segmentIndex = pathParameter.Index;
                    List<IxtadorPoint> newPoints = new List<IxtadorPoint>();

                    if (needLeftMove)
                    {
                        for (int k = 0; k <= segmentIndex; k++)
                        {
                            newPoints.Add(polylinePoints[k]);
                        }

                        IxtadorPoint pointOnPolyline = polyline.GetPoint(new PolylineParameter(segmentIndex, pathParameter.Value));
                        // If GetPoint returns null the cut point is left out, and the head ends at
                        // vertex segmentIndex.
                        if (pointOnPolyline != null)
                        {
                            newPoints.Add(pointOnPolyline);
                        }

                        if (newPoints.Count > 0)
                        {
                            // For a head this records the polyline's first vertex, which LeftShape
                            // does not use for head pieces.
                            thirdPointOnSubpath1.Allocate(newPoints[0]);
                            PolylineSubpath polylineSubpath = new PolylineSubpath(newPoints);
                            subpaths.Add(polylineSubpath);
                        }
                    }
                    else
                    {
                        IxtadorPoint pointOnPolyline = polyline.GetPoint(new PolylineParameter(segmentIndex, pathParameter.Value));
                        if (pointOnPolyline != null)
                        {
                            newPoints.Add(pointOnPolyline);
                        }

                        // Vertices after the cut segment's first vertex are kept; vertex
                        // segmentIndex itself lies before the cut and is dropped.
                        for (int k = segmentIndex + 1; k < polylinePoints.Count; k++)
                        {
                            newPoints.Add(polylinePoints[k]);
                        }

                        if (newPoints.Count > 0)
                        {
                            // When GetPoint succeeded, the first point of the tail is the cut
                            // point, so the kept tail starts at the crossing.
                            thirdPointOnSubpath1.Allocate(newPoints[0]);
                            PolylineSubpath polylineSubpath = new PolylineSubpath(newPoints);
                            subpaths.Add(polylineSubpath);
                        }
                    }
                    break;

                case IxtadorShapeType.EllipticalArc:
                    IxtadorEllipticalArc faultArc = (IxtadorEllipticalArc)shape;

                    // The cut angle is shifted by whole turns so that it lies on the sweep side of
                    // the normalized start. For a normalized start of 5.0, a positive sweep and a
                    // crossing at 0.5, the cut becomes 0.5 + 2π, about 6.78, giving a head sweep
                    // of about 1.78.
                    float cutAngle = (float)pathParameter.Value;
                    float startAngle = IxtadorMath.NormalizeAngle(faultArc.StartAngle);

                    if (faultArc.SweepAngle > 0)
                    {
                        while (cutAngle < startAngle) { cutAngle += IxtadorMath.TwoPI; }
                    }
                    else
                    {
                        while (cutAngle > startAngle) { cutAngle -= IxtadorMath.TwoPI; }
                    }

                    float actualStartAngle = 0f;
                    float actualSweepAngle = 0f;

                    if (needLeftMove)
                    {
                        actualStartAngle = startAngle;
                        // The head runs from the arc's own start to the cut, so its sweep has the
                        // same sign as the original sweep.
                        actualSweepAngle = cutAngle - startAngle;
                    }
                    else
                    {
                        actualStartAngle = cutAngle;
                        // The arc's end angle is normalized and then shifted by whole turns until
                        // it is at or past the cut in the sweep direction, so its difference from
                        // the cut is the sweep left after the cut.
                        float outlinedEndAngle = IxtadorMath.NormalizeAngle(faultArc.StartAngle + faultArc.SweepAngle);

                        if (faultArc.SweepAngle > 0)
                        {
                            while (outlinedEndAngle < actualStartAngle) { outlinedEndAngle += IxtadorMath.TwoPI; }
                        }
                        else
                        {
                            while (outlinedEndAngle > actualStartAngle) { outlinedEndAngle -= IxtadorMath.TwoPI; }
                        }
                        actualSweepAngle = outlinedEndAngle - cutAngle;
                    }

                    // A sweep of zero, or of a full turn or more in either direction, adds no
                    // subpath; the fallback after the switch then supplies the start point.
                    if ((actualSweepAngle > -IxtadorMath.TwoPI) && (actualSweepAngle < IxtadorMath.TwoPI) && (actualSweepAngle != 0))
                    {
                        // The new arc keeps the original centre, axis angle, major length and
                        // ratio, so it lies on the same ellipse.
                        EllipticalArcSubpath newCutSubpath = new EllipticalArcSubpath(actualStartAngle, actualSweepAngle, faultArc.CenterPoint, faultArc.AxisAngle, faultArc.MajorLength, faultArc.RatioMinorMajor);
                        subpaths.Add(newCutSubpath);

                        // The recorded point is the ellipse point at actualStartAngle, the start
                        // of the kept arc: the original arc start for a head, the cut for a tail.
                        IxtadorPoint endPoint = new IxtadorPoint(actualStartAngle, faultArc.AxisAngle, faultArc.MajorLength, faultArc.MajorLength * faultArc.RatioMinorMajor, faultArc.CenterPoint);
                        thirdPointOnSubpath1.Allocate(endPoint);
                    }
                    break;

                case IxtadorShapeType.BezierPath:
                    IList<IxtadorPoint> points = ((IxtadorBezierPath)shape).Points;

                    float location = (float)pathParameter.Value;

                    // Only the first four control points, the first cubic segment, are split at
                    // Value; the parameter's Index is not read here. A Bézier with fewer than four
                    // points adds nothing and takes the fallback below.
                    if (points.Count > 3)
                    {
                        List<IxtadorPoint> splitPoints = new List<IxtadorPoint>();
                        splitPoints.AddRange(BezierLocation(location, points[0], points[1], points[2], points[3], needLeftMove));

                        if (splitPoints.Count == 4)
                        {
                            BezierSubpath newSubpath = new BezierSubpath(splitPoints[0], splitPoints[1], splitPoints[2], splitPoints[3]);
                            subpaths.Add(newSubpath);
                            // The first control point of the split curve is the original start for
                            // a head and the split point for a tail.
                            thirdPointOnSubpath1.Allocate(splitPoints[0]);
                        }
                    }
                    break;
            }
            // When no subpath was produced, the point falls back to where subpath idx begins: the
            // path's StartPoint for the first subpath, otherwise the end point of the previous
            // subpath.
            if (subpaths.Count == 0)
            {
                thirdPointOnSubpath1.Allocate(idx == 0 ? original.StartPoint : original.Subpaths[idx - 1].SubpathEndPoint);
            }
            return subpaths;
        }

        /// <summary>
        /// 베지에 곡선을 <paramref name="location"/> 위치에서 나누어 한 쪽의 제어점 4개를 반환합니다.
        /// </summary>
        /// <param name="location">나눌 위치(0~1)</param>
        /// <param name="kluO">첫 번째 제어점</param>
        /// <param name="kluA">두 번째 제어점</param>
        /// <param name="kluB">세 번째 제어점</param>
        /// <param name="kluT">네 번째 제어점</param>
        /// <param name="needLeftMove">true이면 시점 쪽, false이면 종점 쪽 곡선을 반환합니다.</param>
        private static List<IxtadorPoint> BezierLocation(float location, IxtadorPoint kluO, IxtadorPoint kluA, IxtadorPoint kluB, IxtadorPoint kluT, bool needLeftMove)
        {
            List<IxtadorPoint> controlPoints = new List<IxtadorPoint>();
            controlPoints.Add(kluO);
            controlPoints.Add(kluA);
            controlPoints.Add(kluB);
            controlPoints.Add(kluT);

            // SubdivideBezier returns seven points: start, two left handles, split point, two
            // right handles, end. Removing indices 4 to 6 leaves the left curve's four control
            // points; removing 0 to 2 leaves the right curve's, and both share the split point.
            List<IxtadorPoint> points = SubdivideBezier(controlPoints, location);
            if (needLeftMove)
            {
                points.RemoveRange(4, 3);
            }
            else
            {
                points.RemoveRange(0, 3);
            }
            return points;
        }

        /// <summary>
        /// 베지에 곡선을 <paramref name="location"/> 위치에서 나눈 두 곡선의 제어점 7개를 반환합니다.
        /// </summary>
        /// <param name="controlPoints">제어점 4개</param>
        /// <param name="location">나눌 위치(0~1)</param>
        private static List<IxtadorPoint> SubdivideBezier(List<IxtadorPoint> controlPoints, float location)
        {
            IxtadorPoint[][] center = new IxtadorPoint[4][];
            // Level j holds 4 - j points. center[0] is created when j is 0, before any
            // center[0][j] write, so copying the control points in this same loop depends on that
            // order.
            for (int j = 0; j < center.Length; j++)
            {
                center[j] = new IxtadorPoint[4 - j];
                center[0][j] = controlPoints[j].Clone();
            }

            for (int i = 1; i < 4; i++)
            {
                for (int j = 0; j < 4 - i; j++)
                {
                    center[i][j] = new IxtadorPoint();

                    // One de Casteljau step: each point on level i blends its two neighbours on
                    // level i - 1 at the ratio location, 0 giving the left one and 1 the right
                    // one.
                    float x = center[i - 1][j].X * (1 - location) + center[i - 1][j + 1].X * location;
                    float y = center[i - 1][j].Y * (1 - location) + center[i - 1][j + 1].Y * location;

                    center[i][j].Set(x, y);
                }
            }

            // Example: control points (0,0), (0,2), (2,2), (2,0) split at 0.5 give (0,0), (0,1),
            // (0.5,1.5), (1,1.5), (1.5,1.5), (2,1), (2,0), which is the first point of each level,
            // then the last point of each level going back.
            List<IxtadorPoint> points = new List<IxtadorPoint>();
            points.Add(center[0][0]);
            points.Add(center[1][0]);
            points.Add(center[2][0]);
            points.Add(center[3][0]);
            points.Add(center[2][1]);
            points.Add(center[1][2]);
            points.Add(center[0][3]);

            return points;
        }

        #endregion

        #region Paramater calculation

        /// <summary>
        /// 원본 <paramref name="trimPath"/> 의 Subpath 별로 <paramref name="boundary"/> 에 대해 <paramref name="startSubpath"/> 인자로 넘겨진 해당 Subpath 부터 교차점을 계산
        /// </summary>
        /// <param name="trimPath">교차점을 찾는 Path</param>
        /// <param name="startSubpath"> 처음 시작하는 subpath index </param>
        /// <param name="boundary">경계 Path</param>
        /// <param name="pathIntersection">교차점을 담을 리스트</param>
        private static void ComputePathIntersection(IxtadorPath trimPath, int startSubpath, IxtadorPath boundary, List<PathParameter> pathIntersection)
        {
            var subpaths = trimPath.Subpaths;
            List<PathParameter> boundaryInters = new List<PathParameter>();
            // A closed path is visited up to index Count, one more than an open path, so
            // FindSubShapeOfPath is also asked for that extra index.
            int lastIndex = trimPath.IsClosed ? subpaths.Count : subpaths.Count - 1;

            // searchStart is true only when the given index equals the boundary's Id;
            // PathIntersection passes the trimmed path's own Id. When it is true the current
            // subpath index is handed to IntersectTwoShapes, otherwise -1 is passed for every
            // subpath.
            bool searchStart = startSubpath == boundary.Id;
            int i = -1;

            for (int si = 0; si <= lastIndex; si++)
            {
                IxtadorShape trimSub = PathUtil.FindSubShapeOfPath(trimPath, si);
                if (searchStart)
                    i = si;

                boundaryInters.Clear();

                switch (trimSub.ShapeType)
                {
                    case IxtadorShapeType.Line:
                        IxtadorLine line = (IxtadorLine)trimSub;
                        // A line whose two ends are equal is skipped, so a zero-length subpath
                        // adds no crossings.
                        if (IxtadorPoint.Equals(line.StartPoint, line.EndPoint))
                            continue;
                        List<float> params1 = new List<float>();
                        TrimShape.IntersectTwoShapes(line, boundary, i, params1);

                        for (int k = 0; k < params1.Count; k++)
                            pathIntersection.Add(new PathParameter(SubpathType.Polyline, si, 0, params1[k]));
                        break;

                    case IxtadorShapeType.EllipticalArc:
                        IxtadorEllipticalArc arc = (IxtadorEllipticalArc)trimSub;
                        List<float> parameters = new List<float>();
                        float startAngle = arc.StartAngle;
                        // An arc whose StartAngle equals its SweepAngle is skipped without a
                        // crossing search.
                        if (startAngle.Equals(arc.SweepAngle))
                            continue;

                        TrimShape.IntersectTwoShapes(arc, boundary, i, parameters);

                        // The sweep direction is stored with each arc crossing next to its angle
                        // value.
                        bool isPositive = arc.SweepAngle > 0;
                        for (int k = 0; k < parameters.Count; k++)
                            pathIntersection.Add(new PathParameter(SubpathType.EllipticalArc, si, 0, parameters[k], isPositive));
                        break;

                    case IxtadorShapeType.Polyline:
                        IxtadorPolyline polyline = (IxtadorPolyline)trimSub;
                        List<PolylineParameter> ppParams = new List<PolylineParameter>();
                        TrimShape.IntersectTwoShapes(polyline, trimPath.Id, boundary, i, ppParams);

                        for (int k = 0; k < ppParams.Count; k++)
                            pathIntersection.Add(new PathParameter(SubpathType.Polyline, si, ppParams[k].Index, ppParams[k].Location));
                        break;

                    case IxtadorShapeType.BezierPath:
                        IxtadorBezierPath bezier = (IxtadorBezierPath)trimSub;
                        List<BezierParameter> bezierParams = new List<BezierParameter>();
                        TrimShape.IntersectTwoShapes(bezier, boundary, i, bezierParams);

                        for (int k = 0; k < bezierParams.Count; k++)
                            pathIntersection.Add(new PathParameter(SubpathType.BezierPath, si, bezierParams[k].Segment, bezierParams[k].Location));
                        break;
                    default:
                        continue;
                }
            }
            return;
        }

        /// <summary>
        /// 원본 <paramref name="trimPath"/> 의 Subpath 별로 <paramref name="boundary"/> 에 대해 교차점을 계산
        /// </summary>
        /// <param name="trimPath">교차점을 찾는 Path</param>
        /// <param name="boundary">경계 선분</param>
        /// <param name="pathIntersection">교차점을 담을 리스트</param>
        private static void ComputePathIntersection(IxtadorPath trimPath, IxtadorLine boundary, List<PathParameter> pathIntersection)
        {
            IList<Subpath> subpaths = trimPath.Subpaths;
            // Same visiting range as the path overload. Crossings with this one line are appended
            // to the shared list without clearing it, so crossings from all boundaries build up in
            // one list.
            int lastIndex = trimPath.IsClosed ? subpaths.Count : subpaths.Count - 1;

            for (int i = 0; i <= lastIndex; i++) // 자를 대상 ( 최외곽 Path ) 의 SubPath 별로 ( Subpath 가 하나인 경우에도 Path 로서 취급 )
            {
                IxtadorShape trimSub = PathUtil.FindSubShapeOfPath(trimPath, i);
                switch (trimSub.ShapeType)
                {
                    case IxtadorShapeType.Line:
                        IxtadorLine line = (IxtadorLine)trimSub;
                        if (IxtadorPoint.Equals(line.StartPoint, line.EndPoint))
                            continue;
                        List<float> params1 = new List<float>();
                        TrimShape.IntersectTwoShapes(line, boundary, params1);

                        for (int k = 0; k < params1.Count; k++)
                            pathIntersection.Add(new PathParameter(SubpathType.Polyline, i, 0, params1[k]));
                        break;
                    case IxtadorShapeType.EllipticalArc:
                        IxtadorEllipticalArc arc = (IxtadorEllipticalArc)trimSub;
                        List<float> parameters = new List<float>();
                        float startAngle = arc.StartAngle;
                        if (startAngle.Equals(arc.SweepAngle))
                            continue;

                        TrimShape.IntersectTwoShapes(arc, boundary, parameters);

                        bool isPositive = arc.SweepAngle > 0;
                        for (int k = 0; k < parameters.Count; k++)
                            pathIntersection.Add(new PathParameter(SubpathType.Polyline, i, 0, parameters[k], isPositive));
                        break;
                    case IxtadorShapeType.Polyline:
                        IxtadorPolyline polyline = (IxtadorPolyline)trimSub;
                        List<PolylineParameter> polylineParameters = new List<PolylineParameter>();
                        // Unlike the path overload, no subpath index or path Id is passed along
                        // with the polyline here.
                        TrimShape.IntersectTwoShapes(polyline, boundary, polylineParameters);

                        for (int k = 0; k < polylineParameters.Count; k++)
                            pathIntersection.Add(new PathParameter(SubpathType.Polyline, i, polylineParameters[k].Index, polylineParameters[k].Location));
                        break;
                    case IxtadorShapeType.BezierPath:
                        IxtadorBezierPath bezier = (IxtadorBezierPath)trimSub;
                        List<BezierParameter> bezierParams = new List<BezierParameter>();
                        TrimShape.IntersectTwoShapes(bezier, boundary, bezierParams);

                        for (int k = 0; k < bezierParams.Count; k++)
                            pathIntersection.Add(new PathParameter(SubpathType.Polyline, i, bezierParams[k].Segment, bezierParams[k].Location));
                        break;
                    default:
                        continue;
                }
            }
        }

        /// <summary>
        /// 원본 <paramref name="trimPath"/> 의 Subpath 별로 <paramref name="boundary"/> 에 대해 교차점을 계산
        /// </summary>
        /// <param name="trimPath">교차점을 찾는 Path</param>
        /// <param name="boundary">경계 폴리선</param>
        /// <param name="main">교차점을 담을 리스트</param>
        private static void ComputePathIntersection(IxtadorPath trimPath, IxtadorPolyline boundary, List<PathParameter> main)
        {
            IList<Subpath> subpaths = trimPath.Subpaths;
            // Same visiting range and skip rules as the other overloads, with one polyline as the
            // boundary.
            int lastIndex = trimPath.IsClosed ? subpaths.Count : subpaths.Count - 1;

            for (int i = 0; i <= lastIndex; i++) // 자를 대상 ( 최외곽 Path ) 의 SubPath 별로 ( Subpath 가 하나인 경우에도 Path 로서 취급 )
            {
                IxtadorShape trimSub = PathUtil.FindSubShapeOfPath(trimPath, i);
                switch (trimSub.ShapeType)
                {
                    case IxtadorShapeType.Line:
                        IxtadorLine line = (IxtadorLine)trimSub;
                        if (IxtadorPoint.Equals(line.StartPoint, line.EndPoint))
                            continue;
                        List<float> params1 = new List<float>();
                        TrimShape.IntersectTwoShapes(line, boundary, params1);

                        for (int k = 0; k < params1.Count; k++)
                            main.Add(new PathParameter(SubpathType.Polyline, i, 0, params1[k]));
                        break;
                    case IxtadorShapeType.EllipticalArc:
                        IxtadorEllipticalArc arc = (IxtadorEllipticalArc)trimSub;
                        List<float> parameters = new List<float>();
                        float startAngle = arc.StartAngle;
                        if (startAngle.Equals(arc.SweepAngle))
                            continue;

                        TrimShape.IntersectTwoShapes(arc, boundary, parameters);

                        bool isPositive = arc.SweepAngle > 0;
                        for (int k = 0; k < parameters.Count; k++)
                            main.Add(new PathParameter(SubpathType.EllipticalArc, i, 0, parameters[k], isPositive));
                        break;
                    case IxtadorShapeType.Polyline:
                        IxtadorPolyline polyline = (IxtadorPolyline)trimSub;
                        List<PolylineParameter> ppParams = new List<PolylineParameter>();
                        // Here the subpath's own Id is passed, where the path overload passes the
                        // trimmed path's Id.
                        TrimShape.IntersectTwoShapes(polyline, polyline.Id, boundary, ppParams);

                        for (int k = 0; k < ppParams.Count; k++)
                            main.Add(new PathParameter(SubpathType.Polyline, i, ppParams[k].Index, ppParams[k].Location));
                        break;
                    case IxtadorShapeType.BezierPath:
                        IxtadorBezierPath bezier = (IxtadorBezierPath)trimSub;
                        List<BezierParameter> bezierParams = new List<BezierParameter>();
                        TrimShape.IntersectTwoShapes(bezier, boundary, bezierParams);

                        for (int k = 0; k < bezierParams.Count; k++)
                            main.Add(new PathParameter(SubpathType.BezierPath, i, bezierParams[k].Segment, bezierParams[k].Location));
                        break;
                    default:
                        continue;
                }
            }
        }

        /// <summary>
        /// 원본 Path 의 Subpath 별로 <paramref name="trimPath"/> 에 대해 경계식 <paramref name="boundary"/>와의 교차점을 계산
        /// </summary>
        /// <param name="trimPath">교차점을 찾는 Path</param>
        /// <param name="boundary">경계 원호</param>
        /// <param name="pathParameters">교차점을 담을 리스트</param>
        private static void ComputePathIntersection(IxtadorPath trimPath, IxtadorEllipticalArc boundary, List<PathParameter> pathParameters)
        {
            IList<Subpath> subpaths = trimPath.Subpaths;
            // Same visiting range and skip rules, with one elliptical arc as the boundary; every
            // crossing keeps the trimmed subpath's index, not the boundary's.
            int lastIndex = trimPath.IsClosed ? subpaths.Count : subpaths.Count - 1;

            for (int i = 0; i <= lastIndex; i++) // 자를 대상 ( 최외곽 Path ) 의 SubPath 별로 ( Subpath 가 하나인 경우에도 Path 로서 취급 )
            {
                IxtadorShape trimSub = PathUtil.FindSubShapeOfPath(trimPath, i);
                switch (trimSub.ShapeType)
                {
                    case IxtadorShapeType.Line:
                        IxtadorLine line = (IxtadorLine)trimSub;
                        if (IxtadorPoint.Equals(line.StartPoint, line.EndPoint))
                            continue;
                        List<float> params1 = new List<float>();
                        TrimShape.IntersectTwoShapes(line, boundary, params1);

                        for (int k = 0; k < params1.Count; k++)
                            pathParameters.Add(new PathParameter(SubpathType.Polyline, i, 0, params1[k]));
                        break;
                    case IxtadorShapeType.EllipticalArc:
                        IxtadorEllipticalArc arc = (IxtadorEllipticalArc)trimSub;

                        float startAngle = arc.StartAngle;

                        if (startAngle.Equals(arc.SweepAngle))
                            continue;

                        List<float> parameters = new List<float>();
                        TrimShape.IntersectTwoShapes(arc, boundary, parameters);

                        bool isPositive = arc.SweepAngle > 0;
                        for (int k = 0; k < parameters.Count; k++)
                            pathParameters.Add(new PathParameter(SubpathType.EllipticalArc, i, 0, parameters[k], isPositive));
                        break;
                    case IxtadorShapeType.Polyline:
                        IxtadorPolyline polyline = (IxtadorPolyline)trimSub;
                        List<PolylineParameter> polylineParameters = new List<PolylineParameter>();

                        TrimShape.IntersectTwoShapes(polyline, boundary, polylineParameters);

                        for (int k = 0; k < polylineParameters.Count; k++)
                            pathParameters.Add(new PathParameter(SubpathType.Polyline, i, polylineParameters[k].Index, polylineParameters[k].Location));
                        break;
                    case IxtadorShapeType.BezierPath:
                        IxtadorBezierPath bezier = (IxtadorBezierPath)trimSub;
                        List<BezierParameter> bezierParams = new List<BezierParameter>();

                        TrimShape.IntersectTwoShapes(bezier, boundary, bezierParams);

                        for (int k = 0; k < bezierParams.Count; k++)
                            pathParameters.Add(new PathParameter(SubpathType.BezierPath, i, bezierParams[k].Segment, bezierParams[k].Location));
                        break;
                    default:
                        continue;
                }
            }
        }

        /// <summary>
        /// 원본 Path 의 Subpath 별로 <paramref name="trimPath"/> 에 대해 경계식 <paramref name="boundary"/>와의 교차점을 계산
        /// </summary>
        /// <param name="trimPath">교차점을 찾는 Path</param>
        /// <param name="boundary">경계 베지어곡선</param>
        /// <param name="pathParameters">교차점을 담을 리스트</param>
        private static void ComputePathIntersection(IxtadorPath trimPath, IxtadorBezierPath boundary, List<PathParameter> pathParameters)
        {
            IList<Subpath> subpaths = trimPath.Subpaths;
            // Same visiting range and skip rules, with one Bézier path as the boundary.
            int lastIndex = trimPath.IsClosed ? subpaths.Count : subpaths.Count - 1;

            for (int i = 0; i <= lastIndex; i++) // 자를 대상 ( 최외곽 Path ) 의 SubPath 별로 ( Subpath 가 하나인 경우에도 Path 로서 취급 )
            {
                IxtadorShape trimSub = PathUtil.FindSubShapeOfPath(trimPath, i);
                switch (trimSub.ShapeType)
                {
                    case IxtadorShapeType.Line:
                        IxtadorLine line = (IxtadorLine)trimSub;
                        if (IxtadorPoint.Equals(line.StartPoint, line.EndPoint))
                            continue;
                        List<float> params1 = new List<float>();
                        TrimShape.IntersectTwoShapes(line, boundary, params1);

                        for (int k = 0; k < params1.Count; k++)
                            pathParameters.Add(new PathParameter(SubpathType.Polyline, i, 0, params1[k]));
                        break;
                    case IxtadorShapeType.EllipticalArc:
                        IxtadorEllipticalArc arc = (IxtadorEllipticalArc)trimSub;

                        float startAngle = arc.StartAngle;

                        if (startAngle.Equals(arc.SweepAngle))
                            continue;

                        List<float> parameters = new List<float>();
                        TrimShape.IntersectTwoShapes(arc, boundary, parameters);

                        bool isPositive = arc.SweepAngle > 0;
                        for (int k = 0; k < parameters.Count; k++)
                            pathParameters.Add(new PathParameter(SubpathType.EllipticalArc, i, 0, parameters[k], isPositive));
                        break;
                    case IxtadorShapeType.Polyline:
                        IxtadorPolyline polyline = (IxtadorPolyline)trimSub;
                        List<PolylineParameter> polylineParameters = new List<PolylineParameter>();

                        TrimShape.IntersectTwoShapes(polyline, boundary, polylineParameters);

                        for (int k = 0; k < polylineParameters.Count; k++)
                            pathParameters.Add(new PathParameter(SubpathType.Polyline, i, polylineParameters[k].Index, polylineParameters[k].Location));
                        break;
                    case IxtadorShapeType.BezierPath:
                        IxtadorBezierPath bezier = (IxtadorBezierPath)trimSub;
                        List<BezierParameter> bezierParams = new List<BezierParameter>();

                        TrimShape.IntersectTwoShapes(bezier, boundary, bezierParams);

                        for (int k = 0; k < bezierParams.Count; k++)
                            pathParameters.Add(new PathParameter(SubpathType.BezierPath, i, bezierParams[k].Segment, bezierParams[k].Location));
                        break;
                    default:
                        continue;
                }
            }
        }

        /// <summary>
        /// 시퀀스 PathParameter 에 패스의 시점과 종점을 추가합니다.
        /// </summary>
        /// <param name="trimPath">교차점을 찾는 Path</param>
        /// <param name="pathIntersection">시점과 종점을 담을 인터섹션 리스트</param>
        private static void Initialze(IxtadorPath trimPath, List<PathParameter> pathIntersection)
        {
            PathParameter first = new PathParameter();
            PathParameter last = new PathParameter();

            // The first entry describes the start of subpath 0: parameter 0 for lines, polylines
            // and Bézier paths, or the normalized start angle with its sweep direction for an arc.
            int index = 0;
            IxtadorShape shape = PathUtil.FindSubShapeOfPath(trimPath, index);
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.Line:
                    first.Set(SubpathType.Polyline, index, 0, 0);
                    break;
                case IxtadorShapeType.EllipticalArc:

                    IxtadorEllipticalArc faultyArc = (IxtadorEllipticalArc)shape;
                    float startAngle = IxtadorMath.NormalizeAngle(faultyArc.StartAngle);
                    bool isPositive = faultyArc.SweepAngle > 0;

                    first.Set(SubpathType.EllipticalArc, index, 0, startAngle, isPositive);
                    break;
                case IxtadorShapeType.Polyline:
                    first.Set(SubpathType.Polyline, index, 0, 0);
                    break;
                case IxtadorShapeType.BezierPath:
                    first.Set(SubpathType.BezierPath, index, 0, 0);
                    break;
                default:
                    // For any other shape kind the entry keeps the values of a new PathParameter.
                    break;
            }
            // The last entry uses the same final index as the intersection loops: Count for a
            // closed path, Count - 1 for an open one.
            index = trimPath.IsClosed ? trimPath.Subpaths.Count : trimPath.Subpaths.Count - 1;
            shape = PathUtil.FindSubShapeOfPath(trimPath, index);

            switch (shape.ShapeType)
            {
                case IxtadorShapeType.Line:
                    last.Set(SubpathType.Polyline, index, 0, 1);
                    break;
                case IxtadorShapeType.EllipticalArc:
                    IxtadorEllipticalArc arc = (IxtadorEllipticalArc)shape;
                    float startAngle = IxtadorMath.NormalizeAngle(arc.StartAngle);
                    // The end angle is shifted by whole turns in the same way IsOnStartPoint does
                    // it, so the stored end matches the bound that method checks.
                    float endAngle = startAngle + arc.SweepAngle;
                    while (arc.SweepAngle > 0 && endAngle < startAngle) { endAngle += IxtadorMath.TwoPI; }
                    while (arc.SweepAngle < 0 && endAngle > startAngle) { endAngle -= IxtadorMath.TwoPI; }
                    last.Set(SubpathType.Polyline, index, 0, endAngle);
                    break;
                case IxtadorShapeType.Polyline:
                    IxtadorPolyline polyline = (IxtadorPolyline)shape;
                    // The last vertex index and Value 1 mark the polyline's end; a polyline with
                    // four points gives Index 3.
                    last.Set(SubpathType.Polyline, index, polyline.Points.Count - 1, 1);
                    break;
                case IxtadorShapeType.BezierPath:
                    IxtadorBezierPath bezier = (IxtadorBezierPath)shape;
                    // Integer division turns the point count into a segment number: 7 points give
                    // 7 / 3 - 1 = 1, the second cubic segment.
                    last.Set(SubpathType.Polyline, index, bezier.Points.Count / 3 - 1, 1);
                    break;
                default:
                    break;
            }
            // The start entry goes in first and the end entry second; crossings are appended after
            // them, and the caller sorts the whole list.
            pathIntersection.Add(first);
            pathIntersection.Add(last);
        }
        #endregion

        #endregion

        /// <summary>
        /// 선분, 원호, 폴리선, 베지어곡선, 패스 객체를 입력받아 각각 <see cref="Ixtador.Framework.Shapes.IxtadorLine"/>, <see cref="Ixtador.Framework.Shapes.IxtadorEllipticalArc"/>, <see cref="Ixtador.Framework.Shapes.IxtadorPolyline"/>, <see cref="Ixtador.Framework.Shapes.IxtadorBezierPath"/>, <see cref="Ixtador.Framework.Shapes.IxtadorPath"/> 으로 형변환합니다.
        /// 경로버퍼를 클릭하여 얻은 <see cref="PathParameter"/>를 처리하여 사용자가 선택한 선분, 원호, 폴리선, 베지어곡선, 패스를 삭제하고 나머지 두 개의 객체로 분리합니다.
        /// </summary>
        /// <param name="trimPathOriginal">삭제할 경로를 입력합니다.</param>
        /// <param name="boundaryList">경계식으로 확장할 <see cref="Ixtador.Framework.Shapes.IxtadorShape"/>의 리스트를 입력합니다. 순서는 cad.Shapes의 순서를 따릅니다.</param>
        /// <param name="clickPoint">사용자가 설정한 클릭위치를 입력합니다.</param>
        /// <param name="originalShapeDelete">삭제할 객체의 삭제여부를 bool값으로 반환합니다.</param>
        /// <param name="trimResultShape1">분리된 객체를 반환합니다.</param>
        /// <param name="trimResultShape2">분리된 객체를 반환합니다.</param>
        public static void PathIntersection(IxtadorPath trimPathOriginal, IList<IxtadorShape> boundaryList, IxtadorPoint clickPoint, out bool originalShapeDelete, out IxtadorShape trimResultShape1, out IxtadorShape trimResultShape2)
        {
            // All outputs start cleared, so a path with no subpaths reports no deletion and no
            // pieces.
            originalShapeDelete = false;
            trimResultShape1 = null;
            trimResultShape2 = null;

            // Crossings with single-shape boundaries are searched on this clone, and the clone is
            // the path that gets split; the start and end entries, path boundaries and the click
            // conversion use the original.
            IxtadorPath trimPath = (IxtadorPath)trimPathOriginal.Clone();// 패스를 복사

            IList<Subpath> subpaths = trimPath.Subpaths;

            //원본 Path 기준으로 시점과 종점을 담아 교차점 목록을 초기화
            List<PathParameter> pathIntersection = new List<PathParameter>();
            Initialze(trimPathOriginal, pathIntersection);

            int idx1 = 0;
            while (idx1 < boundaryList.Count)
            {
                // Boundary kinds outside these five cases add no crossings.
                switch (boundaryList[idx1].ShapeType)
                {
                    case IxtadorShapeType.EllipticalArc:
                        IxtadorEllipticalArc boundaryShapeAsIxtadorEAF_01 = (IxtadorEllipticalArc)boundaryList[idx1];
                        // An arc boundary with zero sweep adds no crossings.
                        if (boundaryShapeAsIxtadorEAF_01.SweepAngle != 0)
                        {
                            ComputePathIntersection(trimPath, boundaryShapeAsIxtadorEAF_01, pathIntersection);
                        }
                        break;
                    case IxtadorShapeType.Line:
                        IxtadorLine boundaryShapeAsIxtadorLine_01 = (IxtadorLine)boundaryList[idx1];
                        // A line boundary whose two ends are equal adds no crossings.
                        if (!IxtadorPoint.Equals(boundaryShapeAsIxtadorLine_01.StartPoint, boundaryShapeAsIxtadorLine_01.EndPoint))
                        {
                            ComputePathIntersection(trimPath, boundaryShapeAsIxtadorLine_01, pathIntersection);
                        }
                        break;

                    case IxtadorShapeType.Polyline:
                        IxtadorPolyline boundaryShapeAsIxtadorPolyline_01 = (IxtadorPolyline)boundaryList[idx1];
                        ComputePathIntersection(trimPath, boundaryShapeAsIxtadorPolyline_01, pathIntersection);
                        break;
                    case IxtadorShapeType.BezierPath:
                        IxtadorBezierPath boundaryShapeAsIxtadorBezierPath_01 = (IxtadorBezierPath)boundaryList[idx1];
                        ComputePathIntersection(trimPath, boundaryShapeAsIxtadorBezierPath_01, pathIntersection);
                        break;
                    case IxtadorShapeType.Path:
                        IxtadorPath boundaryShapeAsIxtadorPath_01 = (IxtadorPath)boundaryList[idx1];
                        // A path boundary receives the original path and its Id; the path overload
                        // uses that Id to decide which subpath index it passes on.
                        ComputePathIntersection(trimPathOriginal, trimPathOriginal.Id, boundaryShapeAsIxtadorPath_01, pathIntersection);
                        break;
                }
                idx1++;
            }

            // Sorting must come before splitting: LeftShape reads neighbours by position and finds
            // the click with BinarySearch, which needs this order.
            pathIntersection.Sort();

            //나온 교차점들에 대하여 계산
            if (subpaths.Count > 0)
            {
                // The click point becomes a parameter on the original path, so it can be compared
                // with the entries in the same list.
                PathParameter culledPath = PathUtil.FindParameterOfPointOnPath(clickPoint, trimPathOriginal);

                // The clone is split; each piece is a new clone built by ConvertToPath, and null
                // stands for a missing piece.
                originalShapeDelete = PartitionTrimPath(trimPath, pathIntersection, culledPath, out IxtadorPath trimedShape1, out IxtadorPath trimedShape2);
                trimResultShape1 = trimedShape1;
                trimResultShape2 = trimedShape2;

            }
        }
    }
}
