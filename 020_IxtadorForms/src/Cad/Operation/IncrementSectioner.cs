/*
 * Overlays a regular grid of nodes on the extent of the drawing's exploded shapes, runs a
 * horizontal and a vertical incremental sectioner over that grid, and, once both report a zero
 * result, turns their paths into line segments that are built into a half-edge mesh and appended
 * to the drawing. Initialize must run first: it sets the receiver, collects and explodes shapes,
 * builds the grid, starts a one-second timer, wires the settings object and creates both
 * sectioners, which are handed the same grid, radius and ant parameters. RunAnts refines or reruns
 * the sectioners and picks Draw or Draw3 for the final mesh. Draw(IShapeDraw) paints progress
 * while either sectioner is non-zero. Escape, Terminate and Dispose stop the timer and release the
 * settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Ixtador.Forms.Cad.CustomShape;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.DataStructures;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;

namespace Ixtador.Forms.Cad.Operation
{
    /// <summary>
    /// 点阵散点分割动作
    /// </summary>
    public class IncrementSectioner : IAction, IDisposable
    {
        //分割的区域
        private float x1, y1, x2, y2;     //斜率曲线范围
        /// <summary>
        /// Spacing between neighbouring grid nodes, 0.4 at construction. RunAnts halves it on each
        /// refinement pass and SettingChanged may replace it. MakeCalcGrid divides the area span by
        /// it, so it also sets how many nodes the grid has.
        /// </summary>
        private float radius;//节点步长
        /// <summary>
        /// Lower corner of the computed area, refreshed by every MakeCalcGrid call; node (0, 0) is
        /// created from its values.
        /// </summary>
        private IxtadorPoint minPoint;//区域最小点
        /// <summary>
        /// Upper corner of the computed area; MakeCalcGrid may push it outward so the area is never
        /// smaller than the y1 and y2 minimum spans.
        /// </summary>
        private IxtadorPoint maxPoint;//区域最大点
        /// <summary>
        /// Created in Initialize with a 1000 ms interval. It is disabled when the run finishes,
        /// when the over-size warning is shown, on Escape and on Terminate, and it is disposed in
        /// Dispose.
        /// </summary>
        private Timer timer;//绘制线条计时器
        /// <summary>
        /// Receiver passed to Initialize; every view invalidation, drawing lookup, menu change and
        /// line-width query goes through it, so nothing else may run before Initialize sets it.
        /// </summary>
        private IActionReceiver accepter;//动作对象
        /// <summary>
        /// Node array indexed [i, j]. The first index follows the GetX direction from minPoint and
        /// the second follows GetY. Each MakeCalcGrid call replaces it with a new array.
        /// </summary>
        private GridPoint[,] pointGrid;//节点栅格
        /// <summary>
        /// Node count along the first grid index, ceil(span / radius) + 1, so both ends of the span
        /// get a node.
        /// </summary>
        private int gridXCount;//节点栅格x个数
        /// <summary>
        /// Node count along the second grid index, derived the same way as gridXCount.
        /// </summary>
        private int gridYCount;//节点栅格y个数
        /// <summary>
        /// The constructor overwrites this initializer with 0.99 before any sectioner is created.
        /// </summary>
        private double iantsRho = 0.7;//蚂蚁信息素衰减比
        /// <summary>
        /// Also used as an integer divisor when RunAnts computes the repulsion-point count, so a
        /// zero here would throw DivideByZeroException there.
        /// </summary>
        private int iantsAlpha = 10;//蚂蚁alpha
        private double iantsBelta = 1;//蚂蚁贝塔
        private double iantsQ = 3;//蚂蚁Q
        /// <summary>
        /// Divisor for grid shading in Draw(IShapeDraw); each repaint replaces it with the
        /// horizontal sectioner's PathSum.
        /// </summary>
        private double pitchColor = 255;
        /// <summary>
        /// Segments produced by exploding every layer's shapes in Initialize; MakeCalcGrid reads
        /// them for the area limits and for marking grid nodes.
        /// </summary>
        private IList<IxtadorShape> shapeList;
        /// <summary>
        /// Settings object bound to the timer in Initialize; its change, reset and completion
        /// events drive SettingChanged, ResetCalculateList and SettingCompleted.
        /// </summary>
        private IncrementSectionerSettings settings = null;

        /// <summary>
        /// Created in Initialize and recreated in RunAnts. An IAntPath of zero counts as finished
        /// when RunAnts, Draw and Draw(IShapeDraw) decide what to do.
        /// </summary>
        private HorizontalIncrementalSectioner horIncrementSet = null; //水平增量计算
        /// <summary>
        /// Vertical counterpart of horIncrementSet; its IHorAntPath value plays the same
        /// finished-at-zero role.
        /// </summary>
        private VerticalIncrementalSectioner vecIncrementSet = null;   //竖直增量计算

        /// <summary>
        /// Only seeds defaults: x1/y1 go to the horizontal sectioner and x2/y2 to the vertical one.
        /// No grid, timer or sectioner exists until Initialize runs.
        /// </summary>
        public IncrementSectioner()
        {
            radius = 0.4f;
            x1 = 1;
            y1 = 2;
            x2 = 1;
            y2 = 3;
            iantsRho = 0.99;
            iantsAlpha = 10;
            iantsBelta = 1;
            iantsQ = 3;
        }

        /// <summary>
        /// 生成节点栅格
        /// </summary>
        private void MakeCalcGrid()
        {
            // The limit rectangle and shapeList feed DrawingLimit, and the corner points are read
            // after Calc has run on them.
            IxtadorRectangle limit = Entry.Drawing.GetLandMarkLimit();
            bool result = Entry.DrawingLimit.Calc(shapeList, limit);
            minPoint = Entry.DrawingLimit.MinPoint(limit);
            maxPoint = Entry.DrawingLimit.MaxPoint(limit);

            // Enforces a minimum span of y1 along GetX. For example, minPoint at 0 and maxPoint at
            // 0.5 with y1 = 2 pass 0 + 2 = 2 to FS.Set for maxPoint.
            if (Entry.KK.GetX(maxPoint) - Entry.KK.GetX(minPoint) < y1)
                Entry.FS.Set(maxPoint, Entry.KK.GetX(minPoint) + y1);
            // Same minimum-span rule along GetY, using y2 (3 by default) and IS.Set.
            if (Entry.LK.GetY(maxPoint) - Entry.LK.GetY(minPoint) < y2)
                Entry.IS.Set(maxPoint, Entry.LK.GetY(minPoint) + y2);

            // For example, a span of 2 at radius 0.5 gives ceil(4) + 1 = 5 nodes. A span of 2.1
            // gives ceil(4.2) + 1 = 6, so the last node can lie past maxPoint, and float rounding
            // of the quotient can add one more.
            gridXCount = (int)Math.Ceiling((Entry.KK.GetX(maxPoint) - Entry.KK.GetX(minPoint)) / radius) + 1;
            gridYCount = (int)Math.Ceiling((Entry.LK.GetY(maxPoint) - Entry.LK.GetY(minPoint)) / radius) + 1;

            // The array is sized from the counts just computed, so the loops below fill every cell
            // exactly once.
            pointGrid = Entry.GridPointEF.Init(gridXCount, gridYCount);

            // Positions are accumulated by repeated float addition of radius rather than computed
            // as min + i * radius, so far nodes may drift slightly from exact multiples.
            float x = Entry.KK.GetX(minPoint);
            for (int i = 0; i < gridXCount; i++)
            {
                // The second coordinate restarts at minPoint for each column, so every column
                // covers the same range.
                float y = Entry.LK.GetY(minPoint);
                for (int j = 0; j < gridYCount; j++)
                {
                    // Each node is also given its own indices i and j, which LineHop and LineVec
                    // later read back to step to a neighbouring node.
                    Entry.GridPointEF.Set(pointGrid, i, j, Entry.GridPointEF.Create(y, x, i, j));
                    y += radius;
                }
                x += radius;
            }

            // Marking runs only after every cell is filled, since it walks the whole grid against
            // shapeList.
            Entry.MarkupOp.MarkupGrid(pointGrid, shapeList);
        }

        /// <summary>
        /// One step of the sectioner loop: it optionally refines the grid, reruns whichever
        /// sectioners are still non-zero, and builds the final mesh once both report zero. A
        /// repulsion-point count above 100000 shows a warning and disables the timer.
        /// </summary>
        public void RunAnts()
        {
            // A positive-infinity IAntPath skips refinement. Otherwise any non-zero result halves
            // radius and rebuilds pointGrid before the sectioners are recreated on it; for
            // example, 0.4 becomes 0.2, roughly doubling the node count along each axis.
            if (horIncrementSet.IAntPath != double.PositiveInfinity)
            {
                if (horIncrementSet.IAntPath != 0 || vecIncrementSet.IHorAntPath != 0)
                {
                    //蚂蚁计算完成，对精度继续调整
                    radius *= (float)(1.0f / (2));
                    MakeCalcGrid();
                }
            }
            // The replacement sectioner is initialized with the current radius and grid, so it
            // always works on the grid rebuilt just above.
            if (horIncrementSet.IAntPath != 0)
            {
                //第一个蚂蚁--------------------
                horIncrementSet = new HorizontalIncrementalSectioner();
                horIncrementSet.Initialize(x1, y1, radius, pointGrid, iantsAlpha, iantsBelta, iantsQ, iantsRho);
                //计算斥力点数量
                int angleAllCount = ((int)Math.Ceiling((y1 - x1) / radius)) * gridXCount * gridYCount / iantsAlpha;
                horIncrementSet.Culculate(pointGrid, 20, angleAllCount);
                Entry.View.InvalidateView(accepter, InvalidateViewLevels.ActionLayers, true);
                // Above 100000 the warning from resource 50777 is shown and the timer is disabled,
                // ending further steps; the calculation has already run by then.
                if (angleAllCount > 100000)
                {
                    // Right-to-left cultures get right-aligned RTL reading in the message box;
                    // other cultures get no extra options.
                    MessageBoxOptions defaultOptions = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft
                        ? MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading
                        : 0;
                    DialogResult dialogResult = Entry.MessageBox.Show(Entry.ResourceLoader.Load(50777),
                        Entry.Application.GetAppNameWithoutSuffix(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
                        MessageBoxDefaultButton.Button1, defaultOptions);
                    Entry.Timer.SetEnable(timer, false);
                }
            }

            //第二个蚂蚁--------------------
            if (vecIncrementSet.IHorAntPath != 0 || horIncrementSet.IAntPath != 0)
            {
                vecIncrementSet = new VerticalIncrementalSectioner();
                vecIncrementSet.Initialize(x2, y2, radius, pointGrid, iantsAlpha, iantsBelta, iantsQ, iantsRho);
                //计算斥力点数量
                int angleAllCount = ((int)Math.Ceiling((y2 - x2) / radius)) * gridXCount * gridYCount / iantsAlpha;
                vecIncrementSet.Culculate(pointGrid, 20, angleAllCount);
                Entry.View.InvalidateView(accepter, InvalidateViewLevels.ActionLayers, true);
                if (angleAllCount > 100000)
                {
                    MessageBoxOptions defaultOptions = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft
                        ? MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading
                        : 0;
                    DialogResult dialogResult = Entry.MessageBox.Show(Entry.ResourceLoader.Load(50777),
                        Entry.Application.GetAppNameWithoutSuffix(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
                        MessageBoxDefaultButton.Button1, defaultOptions);
                    Entry.Timer.SetEnable(timer, false);
                }
            }

            // Both results must be zero before the mesh is built. The timer is disabled first so
            // no later step starts on top of the drawing work.
            if (horIncrementSet.IAntPath == 0)
            {
                if (vecIncrementSet.IHorAntPath == 0)
                {
                    //停止计时器----------------------   
                    Entry.Timer.SetEnable(timer, false);

                    // The sectioner with the smaller MinCount decides how the paths are trimmed; a
                    // tie goes to Draw.
                    if (horIncrementSet.MinCount <= vecIncrementSet.MinCount)
                        Draw();
                    else
                        Draw3();
                    //停止计时器----------------------   
                    Entry.Timer.SetEnable(timer, false);
                }
            }
        }

        /// <summary>
        /// Builds the final mesh with the vertical paths trimmed. The steps are: collect path
        /// polylines and the two start-point borders, trim the vertical paths, derive the remaining
        /// two borders from path end points, split every crossing, convert all polylines to
        /// segments, build a half-edge structure and append it to the drawing as a poly mesh.
        /// </summary>
        private void Draw()
        {
            List<IxtadorPoint> listPs1 = Entry.CPC.Get();
            List<IxtadorPoint> listPs2 = Entry.CPC.Get();
            List<IxtadorPoint> listPs3 = Entry.CPC.Get();
            // listPs1 to listPs4 become the four border polylines of the area; each starts empty
            // from CPC.Get.
            List<IxtadorPoint> listPs4 = Entry.CPC.Get();

            List<List<IxtadorPoint>> list_hor = Entry.ZEF.Get();
            List<List<IxtadorPoint>> list_ver = Entry.ZEF.Get();
            // listPs1 first receives each horizontal path's start node; node (0, 0) is then
            // inserted at its front and node (gridXCount - 1, 0) appended, closing the border
            // along the first index.
            this.LineHop(list_hor, listPs1, Entry.YEF.GetPointGrid(horIncrementSet));
            Entry.JJE.Add(listPs1, 0, Entry.VEF.AddD(Entry.WEF.GetPoint(pointGrid, 0, 0)));
            Entry.APC.Add(listPs1, Entry.VEF.AddD(Entry.WEF.GetPoint(pointGrid, gridXCount - 1, 0)));

            // listPs2 is built the same way from the vertical paths, framed by node (0, 0) and
            // node (0, gridYCount - 1).
            this.LineVec(list_ver, listPs2, Entry.XEF.GetPointGrid(vecIncrementSet));
            Entry.JJE.Add(listPs2, 0, Entry.VEF.AddD(Entry.WEF.GetPoint(pointGrid, 0, 0)));
            Entry.APC.Add(listPs2, Entry.VEF.AddD(Entry.WEF.GetPoint(pointGrid, 0, gridYCount - 1)));
            // Trimming must come before GetLineHor and GetLineVec below, because those two read
            // path end points to build the remaining borders.
            this.GetLineRight(list_ver);
            this.GetLineVec(list_ver);
            this.GetLineHor(listPs3, list_hor, list_ver);
            this.GetLineVec(listPs4, list_hor, list_ver);
            //求交点
            CheckIntersection(list_hor, list_ver);

            // Each polyline adds one segment per consecutive point pair, so a list with fewer than
            // two points adds none.
            List<IxtadorShape> shapes = Entry.LS.Get();
            ListLineToShape(listPs1, shapes);
            ListLineToShape(listPs2, shapes);
            ListLineToShape(listPs3, shapes);
            ListLineToShape(listPs4, shapes);
            foreach (List<IxtadorPoint> L in list_hor)
                ListLineToShape(L, shapes);
            foreach (List<IxtadorPoint> L in list_ver)
                ListLineToShape(L, shapes);
            // The half-edge structure is built from every segment at once; the poly mesh is then
            // bound to the receiver and appended to its drawing.
            HalfEdgeStructure structure = Entry.REF.Create(shapes);
            VitragePolyMesh polyMesh = Entry.QEF.Create();
            Entry.PEF.SetHalfEdgeStructure(polyMesh, structure);
            Entry.OEF.SetAccepter(polyMesh, accepter);
            Entry.NEF.Append(Entry.SZC.GetDrawing(accepter), polyMesh);
        }

        /// <summary>
        /// Same pipeline as Draw, except that the horizontal paths are trimmed with GetLine2 and
        /// GetLineHor(list) instead of trimming the vertical paths.
        /// </summary>
        private void Draw3()
        {
            List<IxtadorPoint> listPs1 = Entry.CPC.Get();
            List<IxtadorPoint> listPs2 = Entry.CPC.Get();
            List<IxtadorPoint> listPs3 = Entry.CPC.Get();
            List<IxtadorPoint> listPs4 = Entry.CPC.Get();

            List<List<IxtadorPoint>> list_hor = Entry.ZEF.Get();
            List<List<IxtadorPoint>> list_ver = Entry.ZEF.Get();
            this.LineHop(list_hor, listPs1, Entry.YEF.GetPointGrid(horIncrementSet));
            Entry.JJE.Add(listPs1, 0, Entry.VEF.AddD(Entry.WEF.GetPoint(pointGrid, 0, 0)));
            Entry.APC.Add(listPs1, Entry.VEF.AddD(Entry.WEF.GetPoint(pointGrid, gridXCount - 1, 0)));

            this.LineVec(list_ver, listPs2, Entry.XEF.GetPointGrid(vecIncrementSet));
            Entry.JJE.Add(listPs2, 0, Entry.VEF.AddD(Entry.WEF.GetPoint(pointGrid, 0, 0)));
            Entry.APC.Add(listPs2, Entry.VEF.AddD(Entry.WEF.GetPoint(pointGrid, 0, gridYCount - 1)));
            // Here list_hor is passed into parameters named list_ver, so both trims act on the
            // horizontal paths.
            this.GetLine2(list_hor);
            this.GetLineHor(list_hor);
            this.GetLineHor(listPs3, list_hor, list_ver);
            this.GetLineVec(listPs4, list_hor, list_ver);
            //求交点
            CheckIntersection(list_hor, list_ver);

            List<IxtadorShape> shapes = Entry.LS.Get();
            ListLineToShape(listPs1, shapes);
            ListLineToShape(listPs2, shapes);
            ListLineToShape(listPs3, shapes);
            ListLineToShape(listPs4, shapes);
            foreach (List<IxtadorPoint> L in list_hor)
                ListLineToShape(L, shapes);
            foreach (List<IxtadorPoint> L in list_ver)
                ListLineToShape(L, shapes);
            HalfEdgeStructure structure = Entry.REF.Create(shapes);
            VitragePolyMesh polyMesh = Entry.QEF.Create();
            Entry.PEF.SetHalfEdgeStructure(polyMesh, structure);
            Entry.OEF.SetAccepter(polyMesh, accepter);
            Entry.NEF.Append(Entry.SZC.GetDrawing(accepter), polyMesh);
        }

        /// <summary>
        /// Converts n points into n - 1 line shapes joining each point to the next, in list order,
        /// and adds them to shapes.
        /// </summary>
        private static void ListLineToShape(List<IxtadorPoint> points, List<IxtadorShape> shapes)
        {
            for (int i = 0; i < Entry.ZIC.GetCount(points) - 1; i++)
            {
                IxtadorLine line = (IxtadorLine)Entry.KS.AllocateShape(IxtadorShapeType.Line);
                Entry.MM.SetP1(Entry.JS.GetGeometry(line), Entry.DKC.GetValue(points, i));
                Entry.MM.SetP1(Entry.GS.GetGeometry(line), Entry.DKC.GetValue(points, i + 1));
                Entry.ES.AddToList(shapes, line);
            }
        }

        /// <summary>
        /// Splits polylines where they meet. Collinear overlaps inside each family are handled
        /// first, then every horizontal segment is tested against every vertical segment, so the
        /// cost grows with the product of the two segment counts. interPoint is one buffer that
        /// each Intersection call fills.
        /// </summary>
        private static void CheckIntersection(List<List<IxtadorPoint>> list_hor, List<List<IxtadorPoint>> list_vec)
        {
            CheckIntersectionHor(list_hor);
            CheckIntersectionVec(list_vec);
            IxtadorPoint interPoint = Entry.OM.Create();
            foreach (var hopLine in list_hor)
            {
                // Walks indices downward so inserting at p1 cannot shift the lower, not yet
                // visited, points of hopLine.
                for (int p1 = Entry.ZIC.GetCount(hopLine) - 1; p1 > 0; --p1)
                {
                    var p1Value = Entry.DKC.GetValue(hopLine, p1);
                    var p1MinusValue = Entry.DKC.GetValue(hopLine, p1 - 1);

                    foreach (var vecLine in list_vec)
                    {
                        for (int p2 = Entry.ZIC.GetCount(vecLine) - 1; p2 > 0; --p2)
                        {
                            var p2Value = Entry.DKC.GetValue(vecLine, p2);
                            var p2MinusValue = Entry.DKC.GetValue(vecLine, p2 - 1);

                            var type = Entry.AFF.Intersection(p1Value, p1MinusValue, p2Value, p2MinusValue, interPoint);
                            // A point is inserted when the result is Ingore, or when Cross is set
                            // together with LeftEdgeCross or RightEdgeCross, or when VerticalCross
                            // is set together with TopEdgeCross or BottomEdgeCross. The expression
                            // is the negation of "neither combination holds".
                            if (type == IntersectionTypes.Ingore
                                || !(((type & IntersectionTypes.Cross) <= 0
                                        || ((type & IntersectionTypes.LeftEdgeCross) <= 0
                                            && (type & IntersectionTypes.RightEdgeCross) <= 0))
                                    && ((type & IntersectionTypes.VerticalCross) <= 0
                                        || ((type & IntersectionTypes.TopEdgeCross) <= 0
                                            && (type & IntersectionTypes.BottomEdgeCross) <= 0))))
                            {
                                // Inserting at p1 places the crossing before p1Value. The segment
                                // start then moves to the crossing and p1 is incremented so it
                                // still indexes p1Value, which keeps later crossings on this
                                // segment ordered. The next outer step then tests the remaining
                                // piece from the crossing back to the old p1 - 1 point.
                                Entry.JJE.Add(hopLine, p1, Entry.JKC.GetPoint(interPoint));
                                p1MinusValue = Entry.JKC.GetPoint(interPoint);
                                p1++;

                                // The vertical line receives the same crossing at p2, before
                                // p2Value, so both polylines share the vertex.
                                Entry.JJE.Add(vecLine, p2, Entry.JKC.GetPoint(interPoint));
                            }

                            // Collinear case: both segments have the same GetY value. Each
                            // endpoint lying within the other segment's GetX range, as judged by
                            // PXE.InRange, is inserted into the other polyline.
                            if (Entry.LK.GetY(p2Value) == Entry.LK.GetY(p2MinusValue))
                            {
                                if (Entry.LK.GetY(p2Value) == Entry.LK.GetY(p1Value))
                                {
                                    if (Entry.LK.GetY(p1Value) == Entry.LK.GetY(p1MinusValue))
                                    {
                                        if (Entry.PXE.InRange(Entry.KK.GetX(p2Value), Entry.KK.GetX(p1MinusValue), Entry.KK.GetX(p1Value)))
                                            Entry.JJE.Add(hopLine, p1, Entry.JKC.GetPoint(p2Value));
                                        if (Entry.PXE.InRange(Entry.KK.GetX(p2MinusValue), Entry.KK.GetX(p1MinusValue), Entry.KK.GetX(p1Value)))
                                            Entry.JJE.Add(hopLine, p1, Entry.JKC.GetPoint(p2MinusValue));
                                        if (Entry.PXE.InRange(Entry.KK.GetX(p1Value), Entry.KK.GetX(p2MinusValue), Entry.KK.GetX(p2Value)))
                                            Entry.JJE.Add(vecLine, p2, Entry.JKC.GetPoint(p1Value));
                                        if (Entry.PXE.InRange(Entry.KK.GetX(p1MinusValue), Entry.KK.GetX(p2MinusValue), Entry.KK.GetX(p2Value)))
                                            Entry.JJE.Add(vecLine, p2, Entry.JKC.GetPoint(p1MinusValue));
                                    }
                                }
                            }

                            // Same collinear handling for segments whose endpoints share a GetX
                            // value, with ranges compared along GetY.
                            if (Entry.KK.GetX(p2Value) == Entry.KK.GetX(p2MinusValue))
                            {
                                if (Entry.KK.GetX(p2Value) == Entry.KK.GetX(p1Value))
                                {
                                    if (Entry.KK.GetX(p1Value) == Entry.KK.GetX(p1MinusValue))
                                    {
                                        if (Entry.PXE.InRange(Entry.LK.GetY(p2Value), Entry.LK.GetY(p1MinusValue), Entry.LK.GetY(p1Value)))
                                            Entry.JJE.Add(hopLine, p1, Entry.JKC.GetPoint(p2Value));
                                        if (Entry.PXE.InRange(Entry.LK.GetY(p2MinusValue), Entry.LK.GetY(p1MinusValue), Entry.LK.GetY(p1Value)))
                                            Entry.JJE.Add(hopLine, p1, Entry.JKC.GetPoint(p2MinusValue));
                                        if (Entry.PXE.InRange(Entry.LK.GetY(p1Value), Entry.LK.GetY(p2MinusValue), Entry.LK.GetY(p2Value)))
                                            Entry.JJE.Add(vecLine, p2, Entry.JKC.GetPoint(p1Value));
                                        if (Entry.PXE.InRange(Entry.LK.GetY(p1MinusValue), Entry.LK.GetY(p2MinusValue), Entry.LK.GetY(p2Value)))
                                            Entry.JJE.Add(vecLine, p2, Entry.JKC.GetPoint(p1MinusValue));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only segments whose two endpoints have equal GetY values take part. Each is compared
        /// with every such segment in every horizontal list, its own list and itself included, and
        /// endpoints are inserted at i + 1 or i2 + 1 under the strict comparisons below.
        /// </summary>
        private static void CheckIntersectionHor(List<List<IxtadorPoint>> list_hor)
        {
            foreach (var hoverLine in list_hor)
            {
                for (int i = 0; i < Entry.ZIC.GetCount(hoverLine) - 1; ++i)
                {
                    var l1p1 = Entry.DKC.GetValue(hoverLine, i);
                    var l1p2 = Entry.DKC.GetValue(hoverLine, i + 1);
                    if (Entry.LK.GetY(l1p1) != Entry.LK.GetY(l1p2))
                        continue;

                    foreach (var otherHoverLine in list_hor)
                    {
                        for (int i2 = 0; i2 < Entry.ZIC.GetCount(otherHoverLine) - 1; ++i2)
                        {
                            var l2p1 = Entry.DKC.GetValue(otherHoverLine, i2);
                            var l2p2 = Entry.DKC.GetValue(otherHoverLine, i2 + 1);

                            if (Entry.LK.GetY(l2p1) != Entry.LK.GetY(l2p2))
                                continue;

                            if (Entry.LK.GetY(l2p1) > Entry.LK.GetY(l1p1) && Entry.LK.GetY(l2p1) < Entry.LK.GetY(l1p2))
                                Entry.JJE.Add(hoverLine, i + 1, Entry.JKC.GetPoint(l2p1));
                            if (Entry.LK.GetY(l2p2) > Entry.LK.GetY(l1p1) && Entry.LK.GetY(l2p2) < Entry.LK.GetY(l1p2))
                                Entry.JJE.Add(hoverLine, i + 1, Entry.JKC.GetPoint(l2p2));
                            if (Entry.LK.GetY(l1p1) > Entry.LK.GetY(l2p1) && Entry.LK.GetY(l1p1) < Entry.LK.GetY(l2p2))
                                Entry.JJE.Add(otherHoverLine, i2 + 1, Entry.JKC.GetPoint(l1p1));
                            if (Entry.LK.GetY(l1p2) > Entry.LK.GetY(l2p1) && Entry.LK.GetY(l1p2) < Entry.LK.GetY(l2p2))
                                Entry.JJE.Add(otherHoverLine, i2 + 1, Entry.JKC.GetPoint(l1p2));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Counterpart of CheckIntersectionHor for segments whose endpoints share a GetX value,
        /// inserting at i + 1 or i2 + 1 under strict GetX comparisons.
        /// </summary>
        private static void CheckIntersectionVec(List<List<IxtadorPoint>> list_vec)
        {
            foreach (var vecLine in list_vec)
            {
                for (int i = 0; i < Entry.ZIC.GetCount(vecLine) - 1; ++i)
                {
                    var l1p1 = Entry.DKC.GetValue(vecLine, i);
                    var l1p2 = Entry.DKC.GetValue(vecLine, i + 1);
                    if (Entry.KK.GetX(l1p1) != Entry.KK.GetX(l1p2))
                        continue;

                    foreach (var otherVecLine in list_vec)
                    {
                        for (int i2 = 0; i2 < Entry.ZIC.GetCount(otherVecLine) - 1; ++i2)
                        {
                            var l2p1 = Entry.DKC.GetValue(otherVecLine, i2);
                            var l2p2 = Entry.DKC.GetValue(otherVecLine, i2 + 1);

                            if (Entry.KK.GetX(l2p1) != Entry.KK.GetX(l2p2))
                                continue;

                            if (Entry.KK.GetX(l2p1) > Entry.KK.GetX(l1p1))
                            {
                                if (Entry.KK.GetX(l2p1) < Entry.KK.GetX(l1p2))
                                    Entry.JJE.Add(vecLine, i + 1, Entry.JKC.GetPoint(l2p1));
                            }

                            if (Entry.KK.GetX(l2p2) > Entry.KK.GetX(l1p1) && Entry.KK.GetX(l2p2) < Entry.KK.GetX(l1p2))
                                Entry.JJE.Add(vecLine, i + 1, Entry.JKC.GetPoint(l2p2));

                            if (Entry.KK.GetX(l1p1) > Entry.KK.GetX(l2p1))
                            {
                                if (Entry.KK.GetX(l1p1) < Entry.KK.GetX(l2p2))
                                    Entry.JJE.Add(otherVecLine, i2 + 1, Entry.JKC.GetPoint(l1p1));
                            }

                            if (Entry.KK.GetX(l1p2) > Entry.KK.GetX(l2p1))
                            {
                                if (Entry.KK.GetX(l1p2) < Entry.KK.GetX(l2p2))
                                    Entry.JJE.Add(otherVecLine, i2 + 1, Entry.JKC.GetPoint(l1p2));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the border list passed as list_ver (listPs3 in Draw and Draw3) from the vertical
        /// paths in list_ver1 and the horizontal paths in list_hor. It adds the two far-corner
        /// nodes, every vertical-path point whose GetY equals the CFF.X value of node (0,
        /// gridYCount - 1), and each horizontal path's last point, then sorts the result by GetX.
        /// </summary>
        private void GetLineHor(List<IxtadorPoint> list_ver, List<List<IxtadorPoint>> list_hor, List<List<IxtadorPoint>> list_ver1)
        {
            Entry.APC.Add(list_ver, Entry.VEF.AddD(Entry.WEF.GetPoint(pointGrid, 0, gridYCount - 1)));
            Entry.APC.Add(list_ver, Entry.VEF.AddD(Entry.WEF.GetPoint(pointGrid, gridXCount - 1, gridYCount - 1)));
            float xmin = (float)Entry.CFF.X(Entry.WEF.GetPoint(pointGrid, 0, gridYCount - 1));
            foreach (List<IxtadorPoint> list in list_ver1)
            {
                for (int index = 0; index < Entry.ZIC.GetCount(list); ++index)
                {
                    if (Entry.LK.GetY(Entry.DKC.GetValue(list, index)) == (double)xmin)
                        Entry.APC.Add(list_ver, Entry.DKC.GetValue(list, index));
                }
            }

            // Each horizontal list must be non-empty, since its element at count - 1 is read.
            foreach (List<IxtadorPoint> list in list_hor)
                Entry.APC.Add(list_ver, Entry.DKC.GetValue(list, Entry.ZIC.GetCount(list) - 1));
            // After sorting, ListLineToShape joins neighbours in GetX order, so the border runs as
            // one chain from one end to the other.
            Entry.BFF.Sort(list_ver, new Comparison<IxtadorPoint>(CompareByX));
        }

        /// <summary>
        /// Builds the border list passed as list_ver (listPs4) from the corner nodes (gridXCount -
        /// 1, 0) and (gridXCount - 1, gridYCount - 1), the places where horizontal paths enter or
        /// leave the value xmax1, and each vertical path's last point, then sorts by GetY.
        /// </summary>
        private void GetLineVec(List<IxtadorPoint> list_ver, List<List<IxtadorPoint>> list_hor, List<List<IxtadorPoint>> list_ver1)
        {
            Entry.APC.Add(list_ver, Entry.VEF.AddD(Entry.WEF.GetPoint(pointGrid, gridXCount - 1, 0)));
            Entry.APC.Add(list_ver, Entry.VEF.AddD(Entry.WEF.GetPoint(pointGrid, gridXCount - 1, gridYCount - 1)));
            float xmax1 = (float)Entry.DFF.X(Entry.WEF.GetPoint(pointGrid, gridXCount - 1, 0));
            foreach (List<IxtadorPoint> list in list_hor)
            {
                // The flag tracks whether the current point's GetX equals xmax1. For GetX values
                // [5, 5, 3, 3, 5] with xmax1 = 5: index 1 adds element 1 (leaving), and index 3
                // adds element 4 (entering). Element 0 and the final index are never tested as the
                // current point.
                bool flag = Entry.KK.GetX(Entry.DKC.GetValue(list, 0)) == (double)xmax1;
                for (int index = 1; index < Entry.ZIC.GetCount(list) - 1; ++index)
                {
                    if (flag)
                    {
                        if (Entry.KK.GetX(Entry.DKC.GetValue(list, index + 1)) != (double)xmax1)
                        {
                            Entry.APC.Add(list_ver, Entry.DKC.GetValue(list, index));
                            flag = false;
                        }
                    }
                    else if (Entry.KK.GetX(Entry.DKC.GetValue(list, index + 1)) == (double)xmax1)
                    {
                        Entry.APC.Add(list_ver, Entry.DKC.GetValue(list, index + 1));
                        flag = true;
                    }
                }
            }

            foreach (List<IxtadorPoint> list in list_ver1)
                Entry.APC.Add(list_ver, Entry.DKC.GetValue(list, Entry.ZIC.GetCount(list) - 1));
            Entry.BFF.Sort(list_ver, new Comparison<IxtadorPoint>(CompareByY));
        }

        /// <summary>
        /// Ascending comparison used by the sorts above. Equal values give 0, and so does any pair
        /// involving NaN, since both tests are false.
        /// </summary>
        private int CompareByY(IxtadorPoint point1, IxtadorPoint point2)
        {
            if (Entry.LK.GetY(point1) < Entry.LK.GetY(point2))
                return -1;
            return Entry.LK.GetY(point1) > Entry.LK.GetY(point2) ? 1 : 0;
        }

        /// <summary>
        /// Ascending comparison on GetX values with the same equal and NaN behaviour as CompareByY.
        /// </summary>
        private int CompareByX(IxtadorPoint point1, IxtadorPoint point2)
        {
            if (Entry.KK.GetX(point1) < Entry.KK.GetX(point2))
                return -1;
            return Entry.KK.GetX(point1) > Entry.KK.GetX(point2) ? 1 : 0;
        }

        /// <summary>
        /// Trims each vertical path against the limit xmax1, walking from the last point toward the
        /// first. Runs beyond the limit are removed, the point where a run crosses outward gets a
        /// new point built by GM.Create at the limit, and the point where it comes back is passed
        /// to IS.Set with the limit.
        /// </summary>
        private void GetLineVec(List<List<IxtadorPoint>> list_ver)
        {
            float xmax1 = (float)Entry.CFF.X(Entry.WEF.GetPoint(pointGrid, 0, gridYCount - 1));
            foreach (List<IxtadorPoint> listPs in list_ver)
            {
                int index = Entry.ZIC.GetCount(listPs) - 1;
                // For example, GetY values [1, 3, 3, 1] with limit 2. The flag starts true because
                // the last value, 1, is within the limit. Index 3 inserts a point before it. Index
                // 2 is removed. Index 1 is passed to IS.Set because its predecessor, 1, is within
                // the limit.
                bool flag = Entry.LK.GetY(Entry.DKC.GetValue(listPs, index)) <= (double)xmax1;
                for (index = Entry.ZIC.GetCount(listPs) - 1; index > 0; --index)
                {
                    if (flag)
                    {
                        if (Entry.LK.GetY(Entry.DKC.GetValue(listPs, index - 1)) > (double)xmax1)
                        {
                            IxtadorPoint demoPoint = Entry.GM.Create(xmax1, Entry.KK.GetX(Entry.DKC.GetValue(listPs, index)));
                            // Inserting at index moves the current point up by one, and the next
                            // --index lands on the predecessor, which is beyond the limit.
                            Entry.JJE.Add(listPs, index, demoPoint);
                            flag = false;
                        }
                    }
                    else if (Entry.LK.GetY(Entry.DKC.GetValue(listPs, index - 1)) <= (double)xmax1)
                    {
                        Entry.IS.Set(Entry.DKC.GetValue(listPs, index), xmax1);
                        flag = true;
                    }
                    else
                        Entry.HTD.Remove(listPs, index);
                }

                // The first point is never the current point in the loop, so it is checked and
                // removed here if it lies beyond the limit.
                if (Entry.LK.GetY(Entry.DKC.GetValue(listPs, 0)) > (double)xmax1)
                    Entry.HTD.Remove(listPs, 0);
            }
        }

        //水平左边界  竖直上边界
        private void GetLineHor(List<List<IxtadorPoint>> list_ver)
        {
            // Each vertical path's last point is passed to IS.Set with the CFF.X value of node (0,
            // gridYCount - 1); Draw3 applies this to the horizontal paths after GetLine2.
            float xmax1 = (float)Entry.CFF.X(Entry.WEF.GetPoint(pointGrid, 0, gridYCount - 1));
            //水平边界与竖直路径交点
            foreach (List<IxtadorPoint> listPs in list_ver)
                Entry.IS.Set(Entry.DKC.GetValue(listPs, Entry.ZIC.GetCount(listPs) - 1), xmax1);
        }

        //水平右边界  竖直下边界
        private void GetLineRight(List<List<IxtadorPoint>> list_ver)
        {
            // Each path's last point is passed to FS.Set with the DFF.X value of node (gridXCount
            // - 1, 0); every list must be non-empty.
            float xmin1 = (float)Entry.DFF.X(Entry.WEF.GetPoint(pointGrid, gridXCount - 1, 0));
            foreach (List<IxtadorPoint> listPs in list_ver)
                Entry.FS.Set(Entry.DKC.GetValue(listPs, Entry.ZIC.GetCount(listPs) - 1), xmin1);
        }

        /// <summary>
        /// Same backward trimming walk as GetLineVec(list), but it compares GetX values against
        /// xmin1 and builds inserted points from the current GetY and xmin1. Lists are visited from
        /// last to first.
        /// </summary>
        private void GetLine2(List<List<IxtadorPoint>> list_ver)
        {
            float xmin1 = (float)Entry.DFF.X(Entry.WEF.GetPoint(pointGrid, gridXCount - 1, 0));
            //出边界-----------------------
            for (int index1 = Entry.FFF.GetCount(list_ver) - 1; index1 >= 0; --index1)
            {
                List<IxtadorPoint> listPs = Entry.EFF.GetFormValue(list_ver, index1);
                int index2 = Entry.ZIC.GetCount(listPs) - 1;
                bool flag = Entry.KK.GetX(Entry.DKC.GetValue(listPs, index2)) <= (double)xmin1;
                for (index2 = Entry.ZIC.GetCount(listPs) - 1; index2 > 0; --index2)
                {
                    if (flag)
                    {
                        if (Entry.KK.GetX(Entry.DKC.GetValue(listPs, index2 - 1)) > (double)xmin1)
                        {
                            IxtadorPoint demoPoint = Entry.GM.Create(Entry.LK.GetY(Entry.DKC.GetValue(listPs, index2)), xmin1);
                            Entry.JJE.Add(listPs, index2, demoPoint);
                            flag = false;
                        }
                    }
                    else if (Entry.KK.GetX(Entry.DKC.GetValue(listPs, index2 - 1)) <= (double)xmin1)
                    {
                        Entry.FS.Set(Entry.DKC.GetValue(listPs, index2), xmin1);
                        flag = true;
                    }
                    else
                        Entry.HTD.Remove(listPs, index2);
                }
                if (Entry.KK.GetX(Entry.DKC.GetValue(listPs, 0)) > (double)xmin1)
                    Entry.HTD.Remove(listPs, 0);
            }
        }

        /// <summary>
        /// 求水平网格点所构成的曲线
        /// </summary>
        /// <param name="list_hor"></param>
        /// <param name="listPs"></param>
        /// <param name="grid"></param>
        private void LineHop(List<List<IxtadorPoint>> list_hor, List<IxtadorPoint> listPs, GridPoint[,] grid)
        {
            // Each path must hold at least two nodes, because nodes 0 and 1 are read
            // unconditionally. The path's last node is never visited by the loop; a grid neighbour
            // is appended instead.
            foreach (List<PathNode> nodes in Entry.RFF.GetUnmarkedAntPathHop(horIncrementSet))
            {
                //对路径上的点清理
                List<IxtadorPoint> list = Entry.CPC.Get();

                PathNode node1 = Entry.NFF.GetNode(nodes, 0);
                PathNode node2 = Entry.NFF.GetNode(nodes, 1);
                //首节点
                Entry.APC.Add(list, Entry.LFF.GetPoint(node1));
                Entry.APC.Add(listPs, Entry.LFF.GetPoint(node1));

                // Compression alternates between two coordinates. While checkAdd is true, nodes
                // sharing node2's DFF.X value are skipped; the first node that differs causes
                // node2's point to be kept, and the test switches to CFF.X. Only corner points
                // where the run changes direction are emitted.
                bool checkAdd = true;
                for (int i = 2; i < Entry.MFF.GetCount(nodes) - 1; i++)
                {
                    if (checkAdd)
                    {
                        if (Entry.DFF.X(Entry.JFF.GetPosition(node2)) == Entry.DFF.X(Entry.JFF.GetPosition(Entry.NFF.GetNode(nodes, i))))
                            node2 = Entry.NFF.GetNode(nodes, i);
                        else
                        {
                            Entry.APC.Add(list, Entry.LFF.GetPoint(node2));
                            node2 = Entry.NFF.GetNode(nodes, i);
                            checkAdd = false;
                        }
                    }
                    else
                    {
                        if (Entry.CFF.X(Entry.JFF.GetPosition(node2)) == Entry.CFF.X(Entry.JFF.GetPosition(Entry.NFF.GetNode(nodes, i))))
                            node2 = Entry.NFF.GetNode(nodes, i);
                        else
                        {
                            Entry.APC.Add(list, Entry.LFF.GetPoint(node2));
                            node2 = Entry.NFF.GetNode(nodes, i);
                            checkAdd = true;
                        }
                    }
                }

                // A run that was open on the CFF.X test still has its corner pending in node2, so
                // that corner is added here.
                if (!checkAdd)
                    Entry.APC.Add(list, Entry.LFF.GetPoint(node2));
                // The polyline ends at the grid node whose second index is one past node2's, read
                // from node2's own indices; this fails for a node2 already on the last index.
                Entry.APC.Add(list, Entry.VEF.AddD(Entry.WEF.GetPoint(grid, Entry.KFF.GetX(Entry.JFF.GetPosition(node2)), Entry.IFF.GetY(Entry.JFF.GetPosition(node2)) + 1)));

                Entry.HFF.Add(list_hor, list);
            }
        }

        /// <summary>
        /// 路径（竖直方向的点）
        /// </summary>
        /// <param name="list_ver"></param>
        /// <param name="listPs"></param>
        /// <param name="grid"></param>
        private void LineVec(List<List<IxtadorPoint>> list_ver, List<IxtadorPoint> listPs, GridPoint[,] grid)
        {
            // Same corner compression as LineHop, with the two coordinate tests in the opposite
            // order, and the closing node taken one step further along the first grid index.
            foreach (List<PathNode> nodes in Entry.QFF.GetUnmarkedAntPathVec(vecIncrementSet))
            {
                //对路径上的点清理
                List<IxtadorPoint> list = Entry.CPC.Get();

                PathNode node1 = Entry.NFF.GetNode(nodes, 0);
                PathNode node2 = Entry.NFF.GetNode(nodes, 1);
                //首节点
                Entry.APC.Add(list, Entry.LFF.GetPoint(node1));
                // A start node joins the listPs border only when its CFF.X value is below that of
                // node (0, gridYCount - 1).
                if (Entry.CFF.X(Entry.JFF.GetPosition(node1)) < Entry.CFF.X(Entry.WEF.GetPoint(pointGrid, 0, gridYCount - 1)))
                    Entry.APC.Add(listPs, Entry.LFF.GetPoint(node1));

                bool checkAdd = true;
                for (int i = 2; i < Entry.MFF.GetCount(nodes) - 1; i++)
                {
                    if (checkAdd)
                    {
                        if (Entry.CFF.X(Entry.JFF.GetPosition(node2)) == Entry.CFF.X(Entry.JFF.GetPosition(Entry.NFF.GetNode(nodes, i))))
                            node2 = Entry.NFF.GetNode(nodes, i);
                        else
                        {
                            Entry.APC.Add(list, Entry.LFF.GetPoint(node2));
                            node2 = Entry.NFF.GetNode(nodes, i);
                            checkAdd = false;
                        }
                    }
                    else
                    {
                        if (Entry.DFF.X(Entry.JFF.GetPosition(node2)) == Entry.DFF.X(Entry.JFF.GetPosition(Entry.NFF.GetNode(nodes, i))))
                            node2 = Entry.NFF.GetNode(nodes, i);
                        else
                        {
                            Entry.APC.Add(list, Entry.LFF.GetPoint(node2));
                            node2 = Entry.NFF.GetNode(nodes, i);
                            checkAdd = true;
                        }
                    }
                }

                if (!checkAdd)
                    Entry.APC.Add(list, Entry.LFF.GetPoint(node2));
                Entry.APC.Add(list, Entry.VEF.AddD(Entry.WEF.GetPoint(grid, Entry.KFF.GetX(Entry.JFF.GetPosition(node2)) + 1, Entry.IFF.GetY(Entry.JFF.GetPosition(node2)))));

                Entry.HFF.Add(list_ver, list);
            }
        }

        /// <summary>
        /// Forwards each tick to Entry.Timer.TimeTick with this action.
        /// </summary>
        private void TimerTick(object sender, EventArgs e)
        {
            Entry.Timer.TimeTick(this);
        }

        /// <summary>
        /// Raised by Escape in KeyDown and by Terminate, each time with arguments from CQB.Create.
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        /// <summary>
        /// The order matters here. shapeList must exist before MakeCalcGrid, and the grid and
        /// radius must exist before the sectioners and settings receive them. The timer is a
        /// System.Windows.Forms.Timer, whose Tick is raised on the UI message loop, so no tick can
        /// interleave with this method when it is called on the UI thread.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver)
        {
            accepter = actReceiver;
            List<IxtadorShape> shapes = Entry.LS.Get();
            foreach (IxtadorLayer layer in Entry.HL.GetLayers(Entry.XT.GetDrawing(accepter)))
                Entry.XPB.AddRange(shapes, Entry.ZQ.GetShapes(layer));
            // Every layer's shapes are exploded into segments with the 0.2 argument, and the
            // resulting shapes replace any earlier shapeList.
            ShapeExplodeResult explodeResult = Entry.EGF.Explode(shapes, ExplodeOption.ExplodeEntityToSegment, true, 0.2f);
            shapeList = Entry.DGF.GetShapes(explodeResult);

            MakeCalcGrid();
            timer = Entry.CGF.Init();
            Entry.AEB.SetInterval(timer, 1000);
            Entry.ACD.SetEnable(timer, true);
            Entry.QFB.AddListener(timer, new EventHandler(TimerTick));
            settings = Entry.BGF.GetSettings(timer);
            Entry.AGF.SetSplitSize(settings, radius);
            Entry.ZFF.SetRho(settings, iantsBelta);
            Entry.YFF.SetQ(settings, iantsQ);
            Entry.XFF.SetAlpha(settings, iantsAlpha);
            Entry.WFF.SetIantsRho(settings, iantsRho);
            // Three settings events are wired: value changes, a list reset and completion.
            Entry.VFF.AddListener(settings, new EventHandler(SettingChanged));
            Entry.UFF.AddListener(settings, new EventHandler(ResetCalculateList));
            Entry.TFF.AddListener(settings, new EventHandler(SettingCompleted));

            // The view point is shifted by the negated left and bottom of the settings panel
            // before it becomes the panel's top-left view point.
            IxtadorPoint viewPoint = Entry.ZWC.GetViewPoint(accepter, Entry.DX.GetWidth(accepter), Entry.CX.GetHeight(accepter));
            Entry.AAE.Set(viewPoint, -Entry.QP.GetLeft(settings), -Entry.SP.GetBottom(settings));
            Entry.RP.SetTopLeftViewPoint(settings, Entry.YWC.GetSimpleView(viewPoint));
            Entry.UWC.AppendMenu(accepter, settings);

            //初始化网格点
            horIncrementSet = new HorizontalIncrementalSectioner();
            // Only the horizontal sectioner subscribes Invalidate, so its Event triggers repaints;
            // the vertical one created below gets no handler here.
            horIncrementSet.Initialize(x1, y1, radius, pointGrid, iantsAlpha, iantsBelta, iantsQ, iantsRho);
            //捕捉
            horIncrementSet.Event += new EventHandler(Invalidate);
            //初始化网格点
            vecIncrementSet = new VerticalIncrementalSectioner();
            vecIncrementSet.Initialize(x2, y2, radius, pointGrid, iantsAlpha, iantsBelta, iantsQ, iantsRho);
        }

        /// <summary>
        /// Repaints only the action layers, which is where Draw(IShapeDraw) renders progress.
        /// </summary>
        private void Invalidate(object sender, EventArgs e)
        {
            Entry.View.InvalidateView(accepter, InvalidateViewLevels.ActionLayers, true);
        }

        /// <summary>
        /// Completing the settings ends the action through FGF.Terminate.
        /// </summary>
        private void SettingCompleted(object sender, EventArgs e)
        {
            Entry.FGF.Terminate(this);
        }

        private void ResetCalculateList(object sender, EventArgs e)
        {
        }

        //细节重置
        private void SettingChanged(object sender, EventArgs e)
        {
            // A new split size is stored in radius only. The grid is rebuilt on the next
            // refinement pass in RunAnts, and sectioners created there pick the value up.
            if (radius != Entry.OGF.GetSplitSize(settings))
            {
                radius = (float)Entry.OGF.GetSplitSize(settings);
            }
            iantsBelta = Entry.NGF.GetRho(settings);
            iantsQ = Entry.MGF.GetQ(settings);
            iantsAlpha = Entry.LGF.GetAlpha(settings);
            iantsRho = Entry.KGF.GetIantsRho(settings);

            // The new parameters are pushed to the horizontal sectioner only; the vertical
            // sectioner receives them when RunAnts next recreates it.
            Entry.JGF.SetRho(horIncrementSet, iantsBelta);
            Entry.IGF.SetQ(horIncrementSet, iantsQ);
            Entry.HGF.SetAlpha(horIncrementSet, iantsAlpha);
            Entry.GGF.SetIantsRho(horIncrementSet, iantsRho);

            Entry.View.InvalidateView(accepter, InvalidateViewLevels.ActionLayers, true);
        }

        /// <summary>
        /// 绘制
        /// </summary>
        public void Draw(IShapeDraw graphics)
        {
            // The two status texts at the end are always drawn. The grid and path overlay is drawn
            // only while either sectioner is still non-zero.
            float px, py, px2, py2;
            if (horIncrementSet.IAntPath != 0 || vecIncrementSet.IHorAntPath != 0)
            {
                //画出针对网格点赋颜色
                pitchColor = horIncrementSet.PathSum;
                // Loops stop one short of each count, so every cell draws the edges from node (i,
                // j) toward (i, j + 1) and (i + 1, j); edges along the last row and column are not
                // drawn.
                for (int i = 0; i < gridXCount - 1; i++)
                {
                    for (int j = 0; j < gridYCount - 1; j++)
                    {
                        float x1 = Entry.CFF.X(Entry.WEF.GetPoint(pointGrid, i, j));
                        float y1 = Entry.DFF.X(Entry.WEF.GetPoint(pointGrid, i, j));

                        float x2 = Entry.CFF.X(Entry.WEF.GetPoint(pointGrid, i, j + 1));
                        float y2 = Entry.DFF.X(Entry.WEF.GetPoint(pointGrid, i, j + 1));
                        // Grey level is markup / PathSum * 255, truncated and capped at 255. For
                        // example, markup 50 with PathSum 100 gives 127.
                        int color = (int)(Entry.TGF.GetMarkupValue(Entry.VGF.GetNode(Entry.WEF.GetPoint(pointGrid, i, j))) / pitchColor * 255);
                        color = Math.Min(color, 255);
                        Entry.EM.SetColor(graphics, Entry.SGF.ToArgb(color, color, color));
                        Entry.PM.DrawLine(graphics, x1, y1, x2, y2);
                        x2 = Entry.CFF.X(Entry.WEF.GetPoint(pointGrid, i + 1, j));
                        y2 = Entry.DFF.X(Entry.WEF.GetPoint(pointGrid, i + 1, j));
                        color = (int)(Entry.TGF.GetMarkupValue(Entry.UGF.GetNode(Entry.WEF.GetPoint(pointGrid, i, j))) / pitchColor * 255);
                        color = Math.Min(color, 255);
                        Entry.EM.SetColor(graphics, Entry.SGF.ToArgb(color, color, color));
                        Entry.PM.DrawLine(graphics, x1, y1, x2, y2);
                    }
                }
                //网格线
                Entry.BM.SetLineWidth(graphics, Entry.CM.GetLineWidth(accepter, 2f));
                Entry.EM.SetColor(graphics, Entry.XQD.Red());

                foreach (List<PathNode> nodes in Entry.RFF.GetUnmarkedAntPathHop(horIncrementSet))
                {
                    for (int i = 0; i < Entry.MFF.GetCount(nodes) - 1; i++)
                    {
                        px = Entry.CFF.X(Entry.JFF.GetPosition(Entry.NFF.GetNode(nodes, i)));
                        py = Entry.DFF.X(Entry.JFF.GetPosition(Entry.NFF.GetNode(nodes, i)));

                        px2 = Entry.CFF.X(Entry.JFF.GetPosition(Entry.NFF.GetNode(nodes, i + 1)));
                        py2 = Entry.DFF.X(Entry.JFF.GetPosition(Entry.NFF.GetNode(nodes, i + 1)));

                        Entry.PM.DrawLine(graphics, px, py, px2, py2);
                    }
                }
                foreach (List<PathNode> nodes in Entry.QFF.GetUnmarkedAntPathVec(vecIncrementSet))
                {
                    for (int i = 0; i < Entry.MFF.GetCount(nodes) - 1; i++)
                    {
                        px = Entry.CFF.X(Entry.JFF.GetPosition(Entry.NFF.GetNode(nodes, i)));
                        py = Entry.DFF.X(Entry.JFF.GetPosition(Entry.NFF.GetNode(nodes, i)));

                        px2 = Entry.CFF.X(Entry.JFF.GetPosition(Entry.NFF.GetNode(nodes, i + 1)));
                        py2 = Entry.DFF.X(Entry.JFF.GetPosition(Entry.NFF.GetNode(nodes, i + 1)));

                        Entry.PM.DrawLine(graphics, px, py, px2, py2);
                    }
                }
                Entry.EM.SetColor(graphics, Entry.ZLC.BLue());
                foreach (List<PathNode> nodes in Entry.RGF.GetMarkedAntPathHop(horIncrementSet))
                {
                    for (int i = 0; i < Entry.MFF.GetCount(nodes) - 1; i++)
                    {
                        px = Entry.CFF.X(Entry.JFF.GetPosition(Entry.NFF.GetNode(nodes, i)));
                        py = Entry.DFF.X(Entry.JFF.GetPosition(Entry.NFF.GetNode(nodes, i)));

                        px2 = Entry.CFF.X(Entry.JFF.GetPosition(Entry.NFF.GetNode(nodes, i + 1)));
                        py2 = Entry.DFF.X(Entry.JFF.GetPosition(Entry.NFF.GetNode(nodes, i + 1)));

                        Entry.PM.DrawLine(graphics, px, py, px2, py2);
                    }
                }
                foreach (List<PathNode> nodes in Entry.QGF.GetMarkedAntPathVec(vecIncrementSet))
                {
                    for (int i = 0; i < Entry.MFF.GetCount(nodes) - 1; i++)
                    {
                        px = Entry.CFF.X(Entry.JFF.GetPosition(Entry.NFF.GetNode(nodes, i)));
                        py = Entry.DFF.X(Entry.JFF.GetPosition(Entry.NFF.GetNode(nodes, i)));

                        px2 = Entry.CFF.X(Entry.JFF.GetPosition(Entry.NFF.GetNode(nodes, i + 1)));
                        py2 = Entry.DFF.X(Entry.JFF.GetPosition(Entry.NFF.GetNode(nodes, i + 1)));

                        Entry.PM.DrawLine(graphics, px, py, px2, py2);
                    }
                }
            }
            // The width is reset to 1 so later drawing is not left at width 2. The texts show the
            // horizontal sectioner's IAntPath and LoopCount, positioned by the numeric arguments.
            Entry.BM.SetLineWidth(graphics, Entry.CM.GetLineWidth(accepter, 1f));
            Entry.BSC.DrawTextCenter(graphics, Entry.ResourceLoader.Load(6876), FontStyle.Regular, 5.2f, 0f, 0.4f, 0f, horIncrementSet.IAntPath.ToString(CultureInfo.CurrentCulture));
            Entry.BSC.DrawTextCenter(graphics, Entry.ResourceLoader.Load(6876), FontStyle.Regular, 5.7f, 0f, 0.4f, 0f, horIncrementSet.LoopCount.ToString(CultureInfo.CurrentCulture));
        }

        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            // Only Escape is handled. It discards the settings, stops the timer, recovers the
            // drawing and raises ActionCompleted; other keys are ignored.
            if (Entry.QZ.GetKeyCode(keyEventArgs) == Keys.Escape)
            {
                Entry.CXC.Discard(accepter, settings);
                Entry.ACD.SetEnable(timer, false);
                Entry.XGF.Recover(Entry.SZC.GetDrawing(accepter));
                if (ActionCompleted != null)
                    ActionCompleted(this, Entry.CQB.Create());
            }
        }

        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Runs the same cleanup as Escape, with recovery first, and raises ActionCompleted when a
        /// handler is attached.
        /// </summary>
        public void Terminate()
        {
            Entry.XGF.Recover(Entry.SZC.GetDrawing(accepter));
            Entry.CXC.Discard(accepter, settings);
            Entry.ACD.SetEnable(timer, false);
            if (ActionCompleted != null)
                ActionCompleted(this, Entry.CQB.Create());
        }

        /// <summary>
        /// Set once Dispose(bool) has run, so later calls release nothing again.
        /// </summary>
        private bool hasDispose = false;

        /// <summary>
        /// Releases the timer and settings through Dispose(true), then passes this object to
        /// MK.SuppressFinalize.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            Entry.MK.SuppressFinalize(this);
        }

        /// <summary>
        /// Managed resources (the timer and settings wrappers) are released only when disposing is
        /// true and only on the first call. Null checks cover a Dispose that comes before
        /// Initialize.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!hasDispose)
            {
                if (disposing)
                {
                    // 释放托管资源
                    if (timer != null)
                    {
                        Entry.XAB.Dispose(timer);
                    }
                    if (settings != null)
                    {
                        Entry.XAB.Dispose(settings);
                    }
                }
            }
            hasDispose = true;
        }

    }
}
