/*
 * Joins two open contour pieces at chosen ends, producing a single IxtadorPath, or a merged
 * elliptical arc, for extend-and-trim gap closing. The path-level methods find the subpath,
 * polyline or arc, that sits at the end named by the closing type. Where needed they first reverse
 * a path so that end is last or first. They pass that one shape to a shape-pair helper of the
 * partial class and splice the returned subpaths back in. The joining methods return null when no
 * join is found. The remaining helpers merge two arcs of one ellipse, re-aim an arc from a given
 * angle to one of its ends, and turn a point on an arc back into an angle.
 */
using System;
using System.Collections.Generic;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Util;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Algorithms;

namespace ScanMaster.Data.Util
{
    public sealed partial class JoiningAlgorithm
    {
        /// <summary>
        /// 図形とパス描画図形の方向を考慮せずにEllipticalArcとPathの接続点を求める。
        /// pathの始点とEnd部分の方向をそろえて計算している。
        /// </summary>
        /// <param name="ellipticalArc"></param>
        /// <param name="path"></param>
        /// <param name="closingTolerance"></param>
        /// <returns></returns>
        private static IxtadorPath FindPathShapeOfEllipticalArcPathExtendTrimOption(
            IxtadorEllipticalArc ellipticalArc, IxtadorPath path, float closingTolerance, GapClosingTypeOfLineArc closingType)
        {
            // Stays null unless the chosen end subpath is a polyline or elliptical arc and the
            // matching helper finds a join. Empty paths, other subpath types and unmatched closing
            // types all return null.
            IxtadorPath modifiedLinePath = null;
            IxtadorShape subpath;
            // Only read here, to inspect the types of the first and last subpaths; the edits are
            // made on a clone or a reversed copy of path.
            IList<Subpath> subpathList = path.SubpathList;
            IxtadorPath reversedLinePath;

            // Pathは中の描画図形を逆にしないといくので逆にする
            if (subpathList.Count > 0)
            {
                // ArcのStart部分とPathの図形を操作
                if (closingType == GapClosingTypeOfLineArc.StartStart)
                {
                    // 最初の図形が直線だったら
                    if (subpathList[0].SubpathType == SubpathType.Polyline)
                    {
                        subpath = FindShapeOfSubPath(path, 0);
                        // The helper takes the polyline first and the arc second, so the closing
                        // type names the polyline's end before the arc's. With both at their
                        // starts, StartStart passes through unchanged.
                        IxtadorPath reversedLinePathTemp = FindPathShapeOfPolylineEllipticalArcExtendTrimOption((IxtadorPolyline)subpath, ellipticalArc,
                            closingTolerance, GapClosingTypeOfLineArc.StartStart);
                        if (reversedLinePathTemp != null)
                        {
                            // The helper's result is reversed. Its start point then replaces the
                            // path's start point, so the path begins where the reversed piece
                            // begins.
                            reversedLinePath = GetReversedPath(reversedLinePathTemp);
                            modifiedLinePath = (IxtadorPath)path.Clone();
                            // Removes the original first polyline. The reversed joined piece is
                            // inserted at index 0 in its place, and the remaining subpaths keep
                            // their order.
                            modifiedLinePath.SubpathList.RemoveAt(0);
                            modifiedLinePath.StartPointOfPath = reversedLinePath.StartPointOfPath.Clone();
                            modifiedLinePath.InsertSubpaths(0, reversedLinePath.SubpathList);
                        }
                    }
                    // 最初の図形が円弧だったら
                    else if (subpathList[0].SubpathType == SubpathType.EllipticalArc)
                    {
                        // The arc-arc helper takes the given arc first, in the same order as this
                        // method, so the closing type is forwarded as is. Its result is inserted
                        // without reversal.
                        IxtadorEllipticalArc ellipticalArc2 = (IxtadorEllipticalArc)FindShapeOfSubPath(path, 0);
                        IxtadorPath ellipicalArcPath = FindPathShapeOfEllipticalArcEllipticalArcExtendTrimOption(ellipticalArc, ellipticalArc2,
                            closingTolerance, GapClosingTypeOfLineArc.StartStart);
                        if (ellipicalArcPath != null)
                        {
                            // Same splice as the polyline branch: remove the first subpath, adopt
                            // the helper's start point, then insert its subpaths in front.
                            modifiedLinePath = (IxtadorPath)path.Clone();
                            modifiedLinePath.SubpathList.RemoveAt(0);
                            modifiedLinePath.StartPointOfPath = ellipicalArcPath.StartPointOfPath.Clone();
                            modifiedLinePath.InsertSubpaths(0, ellipicalArcPath.SubpathList);
                        }
                    }
                }
                // ArcのStart部分とPathのEnd部分を操作
                else if (closingType == GapClosingTypeOfLineArc.StartEnd)
                {
                    // 最後の図形が直線だったら
                    if (subpathList[subpathList.Count - 1].SubpathType == SubpathType.Polyline)
                    {
                        // The path's end is being joined, so the last subpath is the one handed to
                        // the helper.
                        subpath = FindShapeOfSubPath(path, subpathList.Count - 1);
                        // Arc start meets polyline end. Because the polyline is the first
                        // argument, the pair is given as EndStart.
                        IxtadorPath reversedLinePathTemp = FindPathShapeOfPolylineEllipticalArcExtendTrimOption((IxtadorPolyline)subpath, ellipticalArc,
                            closingTolerance, GapClosingTypeOfLineArc.EndStart);
                        if (reversedLinePathTemp != null)
                        {
                            reversedLinePath = GetReversedPath(reversedLinePathTemp);
                            // The whole path is reversed so its former end becomes its start.
                            // Index 0 of the reversed copy is then replaced, which relies on
                            // reversal also reversing subpath order. The returned path runs
                            // opposite to the input path.
                            modifiedLinePath = GetReversedPath(path);
                            modifiedLinePath.SubpathList.RemoveAt(0);
                            modifiedLinePath.StartPointOfPath = reversedLinePath.StartPointOfPath.Clone();
                            modifiedLinePath.InsertSubpaths(0, reversedLinePath.SubpathList);
                        }
                    }
                    // 最後の図形が円弧だったら
                    else if (subpathList[subpathList.Count - 1].SubpathType == SubpathType.EllipticalArc)
                    {
                        // The arc order matches this method's arguments, so StartEnd is forwarded
                        // unchanged.
                        IxtadorEllipticalArc ellipticalArc2 = (IxtadorEllipticalArc)FindShapeOfSubPath(path, subpathList.Count - 1);
                        IxtadorPath ellipicalArcPath = FindPathShapeOfEllipticalArcEllipticalArcExtendTrimOption(ellipticalArc, ellipticalArc2,
                            closingTolerance, GapClosingTypeOfLineArc.StartEnd);
                        if (ellipicalArcPath != null)
                        {
                            // Reversed as in the polyline branch so the subpath being replaced
                            // sits at index 0. The helper's result is inserted as returned.
                            modifiedLinePath = GetReversedPath(path);
                            modifiedLinePath.SubpathList.RemoveAt(0);
                            modifiedLinePath.StartPointOfPath = ellipicalArcPath.StartPointOfPath.Clone();
                            modifiedLinePath.InsertSubpaths(0, ellipicalArcPath.SubpathList);
                        }
                    }
                }
                // ArcのEnd部分とPathのStart部分を操作
                else if (closingType == GapClosingTypeOfLineArc.EndStart)
                {
                    // 最初の図形が直線だったら
                    if (subpathList[0].SubpathType == SubpathType.Polyline)
                    {
                        subpath = FindShapeOfSubPath(path, 0);
                        // Arc end meets polyline start. With the polyline as the first argument,
                        // the pair becomes StartEnd.
                        IxtadorPath reversedLinePathTemp = FindPathShapeOfPolylineEllipticalArcExtendTrimOption((IxtadorPolyline)subpath, ellipticalArc,
                            closingTolerance, GapClosingTypeOfLineArc.StartEnd);
                        if (reversedLinePathTemp != null)
                        {
                            reversedLinePath = GetReversedPath(reversedLinePathTemp);
                            // The path keeps its direction here, because the subpath being
                            // replaced is already its first one.
                            modifiedLinePath = (IxtadorPath)path.Clone();
                            modifiedLinePath.SubpathList.RemoveAt(0);
                            modifiedLinePath.StartPointOfPath = reversedLinePath.StartPointOfPath.Clone();
                            modifiedLinePath.InsertSubpaths(0, reversedLinePath.SubpathList);
                        }
                    }
                    // 最初の図形が円弧だったら
                    else if (subpathList[0].SubpathType == SubpathType.EllipticalArc)
                    {
                        IxtadorEllipticalArc ellipticalArc2 = (IxtadorEllipticalArc)FindShapeOfSubPath(path, 0);
                        IxtadorPath ellipicalArcPath = FindPathShapeOfEllipticalArcEllipticalArcExtendTrimOption(ellipticalArc, ellipticalArc2,
                            closingTolerance, GapClosingTypeOfLineArc.EndStart);
                        if (ellipicalArcPath != null)
                        {
                            modifiedLinePath = (IxtadorPath)path.Clone();
                            modifiedLinePath.SubpathList.RemoveAt(0);
                            modifiedLinePath.StartPointOfPath = ellipicalArcPath.StartPointOfPath.Clone();
                            modifiedLinePath.InsertSubpaths(0, ellipicalArcPath.SubpathList);
                        }
                    }
                }
                // ArcのEnd部分とPathのEnd部分を操作
                else if (closingType == GapClosingTypeOfLineArc.EndEnd)
                {
                    // 最後の図形が直線だったら
                    if (subpathList[subpathList.Count - 1].SubpathType == SubpathType.Polyline)
                    {
                        subpath = FindShapeOfSubPath(path, subpathList.Count - 1);
                        // Both sides are end points, so EndEnd reads the same in either argument
                        // order.
                        IxtadorPath reversedLinePathTemp = FindPathShapeOfPolylineEllipticalArcExtendTrimOption((IxtadorPolyline)subpath, ellipticalArc,
                            closingTolerance, GapClosingTypeOfLineArc.EndEnd);
                        if (reversedLinePathTemp != null)
                        {
                            reversedLinePath = GetReversedPath(reversedLinePathTemp);
                            // As in the StartEnd case, the path is reversed so that its former
                            // last subpath is removed from index 0 and replaced.
                            modifiedLinePath = GetReversedPath(path);
                            modifiedLinePath.SubpathList.RemoveAt(0);
                            modifiedLinePath.StartPointOfPath = reversedLinePath.StartPointOfPath.Clone();
                            modifiedLinePath.InsertSubpaths(0, reversedLinePath.SubpathList);
                        }
                    }
                    // 最後の図形が円弧だったら
                    else if (subpathList[subpathList.Count - 1].SubpathType == SubpathType.EllipticalArc)
                    {
                        IxtadorEllipticalArc ellipticalArc2 = (IxtadorEllipticalArc)FindShapeOfSubPath(path, subpathList.Count - 1);
                        IxtadorPath ellipicalArcPath = FindPathShapeOfEllipticalArcEllipticalArcExtendTrimOption(ellipticalArc, ellipticalArc2,
                            closingTolerance, GapClosingTypeOfLineArc.EndEnd);
                        if (ellipicalArcPath != null)
                        {
                            modifiedLinePath = GetReversedPath(path);
                            modifiedLinePath.SubpathList.RemoveAt(0);
                            modifiedLinePath.StartPointOfPath = ellipicalArcPath.StartPointOfPath.Clone();
                            modifiedLinePath.InsertSubpaths(0, ellipicalArcPath.SubpathList);
                        }
                    }
                }
            }

            // Null when no branch produced a join.
            return modifiedLinePath;
        }

        /// <summary>
        /// Path1のStart部分、もしくはEnd部分とPath2
        /// （内部がコネクトされていることが前提）
        /// のStart部分、もしくはEnd部分を延長もしくはカットして接続する
        /// </summary>
        /// <param name="path1"></param>
        /// <param name="path2"></param>
        /// <param name="closingTolerance"></param>
        /// <param name="conflictDataInfo"></param>
        /// <param name="closingType"></param>
        private static IxtadorPath FindPathShapeOfPathPathExtendTrimOption(
            IxtadorPath path1, IxtadorPath path2, float closingTolerance,
            JoinConflictDataInfo conflictDataInfo, GapClosingTypeOfLineArc closingType)
        {
            // Null is returned if either path has no subpaths, if the subpath at path1's join end
            // is neither a polyline nor an arc, or if the helper finds no join.
            IxtadorPath result = null;

            // The last subpath of path1 is indexed at Count - 1 below, so an empty path1 would
            // throw; an empty path2 is rejected here as well.
            if (path1.SubpathList.Count > 0 && path2.SubpathList.Count > 0)
            {
                IxtadorShape subpath;
                IList<Subpath> subpathList;
                IxtadorPath reversedLinePath;

                // Path1のStart部分とPath2のStart部分を操作
                if (closingType == GapClosingTypeOfLineArc.StartStart)
                {
                    // Reversing path1 moves its start to its end, so every branch works on the
                    // last subpath of the working copy. Path1's side is therefore always passed to
                    // the helpers as End.
                    reversedLinePath = GetReversedPath(path1);
                    subpathList = reversedLinePath.SubpathList;
                    if (subpathList[subpathList.Count - 1].SubpathType == SubpathType.Polyline)
                    {
                        subpath = FindShapeOfSubPath(reversedLinePath, subpathList.Count - 1);
                        // Path1's former start, now its end, is joined to path2's start, so the
                        // helper gets EndStart.
                        IxtadorPath lines1IntersectionTemp = FindPathShapeOfPolylinePathExtendTrimOption(
                            (IxtadorPolyline)subpath, path2, closingTolerance, conflictDataInfo, GapClosingTypeOfLineArc.EndStart);
                        if (lines1IntersectionTemp != null)
                        {
                            // The working copy's last subpath is replaced by the helper's
                            // subpaths. The result keeps the working copy's start point, which is
                            // path1's former end.
                            result = (IxtadorPath)reversedLinePath.Clone();
                            result.SubpathList.RemoveAt(subpathList.Count - 1);
                            result.AddSubpaths(lines1IntersectionTemp.SubpathList);
                        }
                    }
                    else if (subpathList[subpathList.Count - 1].SubpathType == SubpathType.EllipticalArc)
                    {
                        // The arc-path helper defined above handles this case; with EndStart it
                        // joins the arc's end to path2's first subpath.
                        IxtadorPath lines1IntersectionTemp = FindPathShapeOfEllipticalArcPathExtendTrimOption(
                            (IxtadorEllipticalArc)FindShapeOfSubPath(reversedLinePath, subpathList.Count - 1),
                            path2, closingTolerance, GapClosingTypeOfLineArc.EndStart);
                        if (lines1IntersectionTemp != null)
                        {
                            result = (IxtadorPath)reversedLinePath.Clone();
                            result.SubpathList.RemoveAt(subpathList.Count - 1);
                            result.AddSubpaths(lines1IntersectionTemp.SubpathList);
                        }
                    }
                }
                // Path1のStart部分とPath2のEnd部分を操作
                else if (closingType == GapClosingTypeOfLineArc.StartEnd)
                {
                    // Path1 is reversed as in StartStart. Its former start meets path2's end, so
                    // the pair is passed as EndEnd.
                    reversedLinePath = GetReversedPath(path1);
                    subpathList = reversedLinePath.SubpathList;
                    if (subpathList[subpathList.Count - 1].SubpathType == SubpathType.Polyline)
                    {
                        subpath = FindShapeOfSubPath(reversedLinePath, subpathList.Count - 1);
                        // Same polyline join as in StartStart, now against path2's end.
                        IxtadorPath lines1IntersectionTemp = FindPathShapeOfPolylinePathExtendTrimOption(
                            (IxtadorPolyline)subpath, path2, closingTolerance, conflictDataInfo, GapClosingTypeOfLineArc.EndEnd);
                        if (lines1IntersectionTemp != null)
                        {
                            result = (IxtadorPath)reversedLinePath.Clone();
                            result.SubpathList.RemoveAt(subpathList.Count - 1);
                            result.AddSubpaths(lines1IntersectionTemp.SubpathList);
                        }
                    }
                    else if (subpathList[subpathList.Count - 1].SubpathType == SubpathType.EllipticalArc)
                    {
                        // With EndEnd, the arc-path helper reverses path2 so that its end subpath
                        // comes first.
                        IxtadorPath lines1IntersectionTemp = FindPathShapeOfEllipticalArcPathExtendTrimOption(
                            (IxtadorEllipticalArc)FindShapeOfSubPath(reversedLinePath, subpathList.Count - 1),
                            path2, closingTolerance, GapClosingTypeOfLineArc.EndEnd);
                        if (lines1IntersectionTemp != null)
                        {
                            result = (IxtadorPath)reversedLinePath.Clone();
                            result.SubpathList.RemoveAt(subpathList.Count - 1);
                            result.AddSubpaths(lines1IntersectionTemp.SubpathList);
                        }
                    }
                }

                // Path1のEnd部分とPath2のStart部分を操作
                if (closingType == GapClosingTypeOfLineArc.EndStart)
                {
                    // Path1's end is already its last subpath, so it is only cloned, not reversed.
                    // The closing types are distinct values, so at most one of the two if-chains
                    // takes a branch.
                    reversedLinePath = (IxtadorPath)path1.Clone();
                    subpathList = reversedLinePath.SubpathList;
                    if (subpathList[subpathList.Count - 1].SubpathType == SubpathType.Polyline)
                    {
                        subpath = FindShapeOfSubPath(reversedLinePath, subpathList.Count - 1);
                        // EndStart is forwarded unchanged, because path1 keeps its direction here.
                        IxtadorPath lines1IntersectionTemp = FindPathShapeOfPolylinePathExtendTrimOption(
                            (IxtadorPolyline)subpath, path2, closingTolerance, conflictDataInfo, GapClosingTypeOfLineArc.EndStart);
                        if (lines1IntersectionTemp != null)
                        {
                            result = (IxtadorPath)reversedLinePath.Clone();
                            result.SubpathList.RemoveAt(subpathList.Count - 1);
                            result.AddSubpaths(lines1IntersectionTemp.SubpathList);
                        }
                    }
                    else if (subpathList[subpathList.Count - 1].SubpathType == SubpathType.EllipticalArc)
                    {
                        IxtadorPath lines1IntersectionTemp = FindPathShapeOfEllipticalArcPathExtendTrimOption(
                            (IxtadorEllipticalArc)FindShapeOfSubPath(reversedLinePath, subpathList.Count - 1),
                            path2, closingTolerance, GapClosingTypeOfLineArc.EndStart);
                        if (lines1IntersectionTemp != null)
                        {
                            result = (IxtadorPath)reversedLinePath.Clone();
                            result.SubpathList.RemoveAt(subpathList.Count - 1);
                            result.AddSubpaths(lines1IntersectionTemp.SubpathList);
                        }
                    }
                }
                // Path1のEnd部分とPath2のEnd部分を操作
                else if (closingType == GapClosingTypeOfLineArc.EndEnd)
                {
                    // Cloned without reversal for the same reason as in EndStart.
                    reversedLinePath = (IxtadorPath)path1.Clone();
                    subpathList = reversedLinePath.SubpathList;
                    if (subpathList[subpathList.Count - 1].SubpathType == SubpathType.Polyline)
                    {
                        subpath = FindShapeOfSubPath(reversedLinePath, subpathList.Count - 1);
                        // EndEnd is forwarded unchanged.
                        IxtadorPath lines1IntersectionTemp = FindPathShapeOfPolylinePathExtendTrimOption(
                            (IxtadorPolyline)subpath, path2, closingTolerance, conflictDataInfo, GapClosingTypeOfLineArc.EndEnd);
                        if (lines1IntersectionTemp != null)
                        {
                            result = (IxtadorPath)reversedLinePath.Clone();
                            result.SubpathList.RemoveAt(subpathList.Count - 1);
                            result.AddSubpaths(lines1IntersectionTemp.SubpathList);
                        }
                    }
                    else if (subpathList[subpathList.Count - 1].SubpathType == SubpathType.EllipticalArc)
                    {
                        // With EndEnd, the arc-path helper reverses path2 so that its end joins
                        // path1's end.
                        IxtadorPath lines1IntersectionTemp = FindPathShapeOfEllipticalArcPathExtendTrimOption(
                            (IxtadorEllipticalArc)FindShapeOfSubPath(reversedLinePath, subpathList.Count - 1),
                            path2, closingTolerance, GapClosingTypeOfLineArc.EndEnd);
                        if (lines1IntersectionTemp != null)
                        {
                            result = (IxtadorPath)reversedLinePath.Clone();
                            result.SubpathList.RemoveAt(subpathList.Count - 1);
                            result.AddSubpaths(lines1IntersectionTemp.SubpathList);
                        }
                    }
                }
            }

            // Null when no branch produced a join.
            return result;
        }

        /// <summary>
        /// ClosingOpstionに従ってPath-EllipticalArc-Pathを結んだPathを算出する
        /// </summary>
        /// <param name="modifiedPath1"></param>
        /// <param name="modifiedPath2"></param>
        /// <param name="option"></param>
        /// <returns></returns>
        private static IxtadorPath FindResultPathOfPathPathIntersectionAsShortestDistanceAtEndStart(
            IxtadorPath modifiedPath1, IxtadorPath modifiedPath2, ClosingOption option)
        {
            // Null unless option is one of the three listed. The subpath lists are indexed without
            // a count check, so both paths must have at least one subpath.
            IxtadorPath result = null;

            // SetShape and RemoveAt below act on the lists and subpaths read from the inputs, not
            // on copies made here.
            IList<Subpath> subpathList1 = modifiedPath1.SubpathList;
            IList<Subpath> subpathList2 = modifiedPath2.SubpathList;
            // Used only when both sides are arcs, to hold the two points of the bridging segment.
            List<IxtadorPoint> pointList = new List<IxtadorPoint>();
            List<Subpath> subPathList = new List<Subpath>();

            if (option == ClosingOption.ExtendAndTrim || option == ClosingOption.MakeItDiscontinuous || option == ClosingOption.MakeItContinuous)
            {
                // PathとPathの接合処理
                if (subpathList1[subpathList1.Count - 1].SubpathType == SubpathType.Polyline && subpathList2[0].SubpathType == SubpathType.Polyline)
                {
                    IxtadorPolyline linePath1 = (IxtadorPolyline)FindShapeOfSubPath(modifiedPath1, subpathList1.Count - 1);
                    IxtadorPolyline linePath2 = (IxtadorPolyline)FindShapeOfSubPath(modifiedPath2, 0);
                    // Appending path2's first polyline vertices to path1's last polyline merges
                    // the two into one polyline. The gap becomes the straight segment between
                    // them. Example: [(0,0),(1,0)] plus [(2,0),(3,0)] gives
                    // [(0,0),(1,0),(2,0),(3,0)].
                    linePath1.Vertices.AddRange(PointUtil.CreateClone(linePath2.Vertices));
                    // Stores the extended polyline back into the subpath so that the list copied
                    // below carries the added vertices.
                    subpathList1[subpathList1.Count - 1].SetShape(linePath1);
                    // The merged polyline already contains these vertices, so path2's first
                    // subpath is dropped so they are not drawn twice.
                    subpathList2.RemoveAt(0);
                    subPathList.AddRange(subpathList1);
                    subPathList.AddRange(subpathList2);
                    result = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                    // The new path starts where path1 starts. Path2's start point is not kept,
                    // because path2's remaining subpaths continue from the merged polyline.
                    result.StartPointOfPath = modifiedPath1.StartPointOfPath.Clone();
                    result.AddSubpaths(subPathList);
                }
                // Polyline-Ellipse
                else if (subpathList1[subpathList1.Count - 1].SubpathType == SubpathType.Polyline)
                {
                    IxtadorPolyline reversedLinePath1 = (IxtadorPolyline)FindShapeOfSubPath(modifiedPath1, subpathList1.Count - 1);
                    // Polyline then arc: path2's start point is added as the last vertex, so a
                    // straight segment reaches the start of the arc.
                    reversedLinePath1.Vertices.Add(modifiedPath2.StartPointOfPath.Clone());
                    subpathList1[subpathList1.Count - 1].SetShape(reversedLinePath1);
                    subPathList.AddRange(subpathList1);
                    subPathList.AddRange(subpathList2);
                    result = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                    result.StartPointOfPath = modifiedPath1.StartPointOfPath.Clone();
                    result.AddSubpaths(subPathList);
                }
                // Ellipse-Polyline
                else if (subpathList2[0].SubpathType == SubpathType.Polyline)
                {
                    IxtadorPolyline linePath2 = (IxtadorPolyline)FindShapeOfSubPath(modifiedPath2, 0);
                    // Arc then polyline: the arc's end point is inserted as the polyline's first
                    // vertex, bridging from the end of the arc.
                    linePath2.Vertices.Insert(0, subpathList1[subpathList1.Count - 1].SubpathEndPoint.Clone());
                    subpathList2[0].SetShape(linePath2);
                    subPathList.AddRange(subpathList1);
                    subPathList.AddRange(subpathList2);
                    result = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                    result.StartPointOfPath = modifiedPath1.StartPointOfPath.Clone();
                    result.AddSubpaths(subPathList);
                }
                // Ellipse同士の場合は直線で接続する
                else
                {
                    // Two arcs meet and neither can take an extra vertex. A new two-point polyline
                    // subpath, from the first arc's end to path2's start, is placed between them.
                    pointList.Add(subpathList1[subpathList1.Count - 1].SubpathEndPoint.Clone());
                    pointList.Add(modifiedPath2.StartPointOfPath.Clone());
                    PolylineSubpath polyLineSubpath = new PolylineSubpath(pointList);
                    subPathList.AddRange(subpathList1);
                    subPathList.Add(polyLineSubpath);
                    subPathList.AddRange(subpathList2);
                    result = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                    result.StartPointOfPath = modifiedPath1.StartPointOfPath.Clone();
                    result.AddSubpaths(subPathList);
                }
            }

            // Null for any option outside the three handled ones.
            return result;
        }

        /// <summary>
        /// EllipticalArc同士が包含関係にない場合に独自の判定方法でCrossPointを求める
        /// </summary>
        /// <param name="ellipticalArc1"></param>
        /// <param name="ellipticalArc2"></param>
        /// <param name="closingTolerance"></param>
        /// <param name="closingType"></param>
        /// <returns></returns>
        private static IxtadorEllipticalArc FindEllipticalArcOfJoiningTwoArcs(
            IxtadorEllipticalArc ellipticalArc1, IxtadorEllipticalArc ellipticalArc2,
            float closingTolerance, GapClosingTypeOfLineArc closingType)
        {
            // Null unless all of these hold: the arcs share a manipulator type, have exactly equal
            // major length and minor/major ratio, the chosen ends lie within closingTolerance, and
            // the sweep signs fit the closing type. Centre and axis angle are not compared; only
            // the distance between endpoints is.
            IxtadorEllipticalArc intersecionPoints = null;

            // Keep the input start angles; only clones are edited below. startAngleQuater holds
            // the same value as backupStartAngle2.
            float backupStartAngle1 = ellipticalArc1.StartAngle;
            float backupStartAngle2 = ellipticalArc2.StartAngle;
            float startAngleQuater = ellipticalArc2.StartAngle;

            // 同じタイプで、長径と縦横比が同じ場合
            if (ellipticalArc1.Manipulator.ManipulatorType == ellipticalArc2.Manipulator.ManipulatorType
                && ellipticalArc1.MajorLength == ellipticalArc2.MajorLength
                && ellipticalArc1.RatioMinorMajor == ellipticalArc2.RatioMinorMajor)
            {
                IxtadorPoint startPoint = GetPointOfEllipticalArc(ellipticalArc1, ellipticalArc1.StartAngle);
                IxtadorPoint startPoint2 = GetPointOfEllipticalArc(ellipticalArc2, ellipticalArc2.StartAngle);

                // The end point is found by moving from StartAngle by the signed sweep, so a
                // negative sweep ends on the opposite side.
                IxtadorPoint endPoint = GetPointOfEllipticalArc(ellipticalArc1, ellipticalArc1.StartAngle + ellipticalArc1.SweepAngle);
                IxtadorPoint endPoint2 = GetPointOfEllipticalArc(ellipticalArc2, ellipticalArc2.StartAngle + ellipticalArc2.SweepAngle);

                // ArcのStart部分とArc2のStart部分を操作
                if (closingType == GapClosingTypeOfLineArc.StartStart)
                {
                    // Two starts can only be chained when the arcs run in opposite directions,
                    // which the negative product checks. A zero sweep fails every sign test.
                    if (MathUtil.FloatEq(startPoint.DistanceTo(startPoint2), 0, closingTolerance)
                        && ellipticalArc1.SweepAngle*ellipticalArc2.SweepAngle<0)
                    {
                        intersecionPoints = (IxtadorEllipticalArc)ellipticalArc1.Clone();
                        intersecionPoints.StartAngle = startAngleQuater + ellipticalArc2.SweepAngle;
                        // The merged arc begins at arc2's end and covers both sweeps. Because
                        // the signs are opposite, the subtraction adds their sizes in arc1's
                        // direction. Example: sweeps 1.0 and -0.5 give 1.5.
                        intersecionPoints.SweepAngle = ellipticalArc1.SweepAngle - ellipticalArc2.SweepAngle;
                    }
                }
                // ArcのStart部分とArc2のEnd部分を操作
                else if (closingType == GapClosingTypeOfLineArc.StartEnd)
                {
                    // Arc2's end meeting arc1's start needs both arcs to run the same way. The
                    // merged arc starts at arc2's start and covers both sweeps. Example: arc2
                    // start 0, sweep 1, and arc1 start 1, sweep 0.5 give start 0, sweep 1.5.
                    if (MathUtil.FloatEq(startPoint.DistanceTo(endPoint2), 0, closingTolerance)
                        && ellipticalArc1.SweepAngle*ellipticalArc2.SweepAngle>0)
                    {
                        intersecionPoints = (IxtadorEllipticalArc)ellipticalArc1.Clone();
                        intersecionPoints.StartAngle = backupStartAngle2;
                        intersecionPoints.SweepAngle = ellipticalArc2.SweepAngle + ellipticalArc1.SweepAngle;
                    }
                }
                // ArcのEnd部分とArc2のStart部分を操作
                else if (closingType == GapClosingTypeOfLineArc.EndStart)
                {
                    // Arc1 continues into arc2, so arc1's start is kept and the two same-signed
                    // sweeps are added.
                    if (MathUtil.FloatEq(endPoint.DistanceTo(startPoint2), 0, closingTolerance)
                        && ellipticalArc1.SweepAngle * ellipticalArc2.SweepAngle > 0)
                    {
                        intersecionPoints = (IxtadorEllipticalArc)ellipticalArc1.Clone();
                        intersecionPoints.StartAngle = backupStartAngle1;
                        intersecionPoints.SweepAngle = ellipticalArc1.SweepAngle + ellipticalArc2.SweepAngle;
                    }
                }
                // ArcのEnd部分とArc2のEnd部分を操作
                if (closingType == GapClosingTypeOfLineArc.EndEnd)
                {
                    // Two ends meeting need opposite directions. The merged arc keeps arc1's start
                    // and runs on to arc2's start. Example: arc1 start 0, sweep 1, and arc2 start
                    // 1.5, sweep -0.5 give sweep 1.5, ending at 1.5.
                    if (MathUtil.FloatEq(endPoint.DistanceTo(endPoint2), 0, closingTolerance)
                        && ellipticalArc1.SweepAngle * ellipticalArc2.SweepAngle < 0)
                    {
                        intersecionPoints = (IxtadorEllipticalArc)ellipticalArc1.Clone();
                        intersecionPoints.StartAngle = backupStartAngle1;
                        intersecionPoints.SweepAngle = ellipticalArc1.SweepAngle - ellipticalArc2.SweepAngle;
                    }
                }

                // 円弧のスイープ角度が2Pi超過のため、調整する
                if (intersecionPoints != null && Math.Abs(intersecionPoints.SweepAngle) > Math.PI * 2)
                {
                    // A merged sweep beyond a full turn overlaps itself. The point at the merged
                    // end is compared with the point one full turn from the start; if they
                    // coincide within tolerance, the overlap counts as closing the curve.
                    IxtadorPoint updatedEndPoint = GetPointOfEllipticalArc(intersecionPoints, intersecionPoints.StartAngle + intersecionPoints.SweepAngle);
                    IxtadorPoint updatedEndPoint2 = GetPointOfEllipticalArc(intersecionPoints, (float)(intersecionPoints.StartAngle + Math.PI * 2));

                    if(MathUtil.FloatEq(updatedEndPoint.DistanceTo(updatedEndPoint2), 0, closingTolerance))
                    {
                        // The sweep is set to exactly 2π. Arc manipulators are swapped for the
                        // closed Ellipse or Circle manipulator, and any other manipulator type is
                        // kept.
                        intersecionPoints.SweepAngle = (float)(Math.PI * 2);
                        if (intersecionPoints.Manipulator.ManipulatorType == IxtadorManipulatorType.EllipticalArc)
                        {
                            intersecionPoints.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Ellipse);
                        }
                        else if (intersecionPoints.Manipulator.ManipulatorType == IxtadorManipulatorType.CircularArc)
                        {
                            intersecionPoints.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Circle);
                        }
                    }
                    else
                    {
                        // Any other overlap beyond a full turn is rejected. A sweep of exactly 2π
                        // never reaches this block, because the test above is strict.
                        intersecionPoints = null;
                    }
                    
                }
            }
            // Null when the arcs did not match or an overlap was rejected; otherwise a clone of
            // arc1 with the merged angles.
            return intersecionPoints;
        }


        /// <summary>
        /// 中心点、半径は同じで角度だけ異なるEllipticalArcに対して、theta引数の角度に一番近い場所を選択する。
        /// </summary>
        /// <param name="arc"></param>
        /// <param name="theta"></param>
        /// <returns></returns>
        private static IxtadorEllipticalArc GetUpdatedArc(IxtadorEllipticalArc arc, float theta, bool nearToStart)
        {
            // Works on a clone, so arc is left unchanged. The result always runs from theta to one
            // of the original ends.
            IxtadorEllipticalArc updatedArc = (IxtadorEllipticalArc)arc.Clone();
            float startAngle;
            float endAngle;
            bool isCCW = true;

            // With nearToStart, theta replaces the start and the original end is kept, in the
            // original direction. Otherwise theta starts an arc that runs back to the original
            // start, so the direction flips.
            if (nearToStart)
            {
                isCCW = arc.SweepAngle > 0;
                startAngle = MathUtil.GetAngleInZeroTo2PI(theta);
                endAngle = MathUtil.GetAngleInZeroTo2PI(arc.StartAngle + arc.SweepAngle);
            }
            else
            {
                isCCW = !(arc.SweepAngle > 0);
                startAngle = MathUtil.GetAngleInZeroTo2PI(theta);
                endAngle = MathUtil.GetAngleInZeroTo2PI(arc.StartAngle);
            }

            // 終点も始点と同じ方向になるように調整し、
            // 始点と終点が同じ場合もあるので、終点は始点より大きいことのチェックを
            // 先に配置して処理している。
            if (isCCW)
            {
                // Counterclockwise: the first loop pulls endAngle down to at most startAngle, and
                // the second raises it to the first value at or above startAngle. The sweep ends
                // in [0, 2π), and equal angles give 0. Example: start 0.5, end 0.2 leaves end at
                // about 6.483, so the sweep is about 5.983.
                while ((endAngle - startAngle) > 0)
                {
                    endAngle -= (float)(Math.PI * 2);
                }
                while ((endAngle - startAngle) < 0)
                {
                    endAngle += (float)(Math.PI * 2);
                }
            }
            else
            {
                // Clockwise mirror of the loops above, leaving the sweep in (-2π, 0]. Example:
                // start 0.2, end 0.5 becomes about -5.783, so the sweep is about -5.983.
                while ((endAngle - startAngle) < 0)
                {
                    endAngle += (float)(Math.PI * 2);
                }
                while ((endAngle - startAngle) > 0)
                {
                    endAngle -= (float)(Math.PI * 2);
                }
            }

            // Theta's normalized value becomes the start. The adjusted end fixes the sweep's sign
            // and size.
            updatedArc.StartAngle = startAngle;
            updatedArc.SweepAngle = endAngle - startAngle;

            return updatedArc;
        }

        /// <summary>
        /// IxtadorArcと、そのArc上にあるGsiPointが引数として与えられたときに、
        /// PointからGsiArcの角度を返す。
        /// </summary>
        /// <param name="arc"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        private static float GetAngleOfPointOfArc(IxtadorEllipticalArc arc, IxtadorPoint point)
        {
            // 楕円アークの傾き角を考慮
            float s = (float)Math.Sin(arc.AxisAngle);
            // s and c rotate the offset from the centre by -AxisAngle, into a frame whose x axis
            // points along AxisAngle.
            float c = (float)Math.Cos(arc.AxisAngle);
            // 楕円アークの長軸に沿った方向．楕円アークの傾き角を考慮
            float xcosTheta = -(point.X - arc.CenterPoint.X) * s + (point.Y - arc.CenterPoint.Y) * c;
            // 楕円アークの短軸に沿った方向．楕円アークの傾き角を考慮
            float xsinTheta = (point.X - arc.CenterPoint.X) * c + (point.Y - arc.CenterPoint.Y) * s;
            // Atan2 of the perpendicular component over the along-axis component gives the point's
            // angle from the axis direction, between -π and π. Nothing is divided by the axis
            // lengths, so this is the polar angle in that frame. Example: AxisAngle 0, centre
            // (0,0), point (0,2) gives atan2(2, 0) = π/2.
            return (float)Math.Atan2(xcosTheta, xsinTheta);
        }
    }
}
