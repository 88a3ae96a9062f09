/*
 * Draws a dashed red overlay of the travel segments between consecutive shapes of the tiled cell
 * documents, plus the point-to-point route through drill shapes, with an arrowhead at each
 * segment's midpoint. RequestRebuild only marks the cached point list stale. When the path is
 * visible, DrawOnTopOfShapes rebuilds it through RebuildPath. RebuildPath either walks every cell
 * document or, through AddSelectedCellPath, only the selected cell, seeded with the end of the
 * cell scanned before it. AddShapePath splits groups and exploded shapes into parts, while AddJump
 * and AddDrillPath append start/end pairs to pathPoints and share one lastEnd point between calls.
 * Initialize must supply the action receiver before the first visible draw, because unit lookup
 * and arrow sizing go through it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixtador.Framework;
using Ixtador.Framework.Util;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Algorithms;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.CustomShape;
using ScanMaster.Data.Util;
using ScanMaster.Data.Shapes;
using ScanMaster.Automation.Tiling;
using ScanMaster.Data.Automation.Tiling;
namespace A;
/// <summary>
/// Every member wraps its body in a try/catch that passes the exception, this instance and the
/// method's locals to a QPK method, then rethrows with throw;. That keeps the original stack trace,
/// and no handler recovers.
/// </summary>
internal class TilingJumpsOverlay : ICustomShape
{
    /// <summary>
    /// View model that supplies the tiling mode, grid, selected cell and synchronization flags read
    /// by RebuildPath and AddSelectedCellPath.
    /// </summary>
    private PartSizeTilingPanelVM tilingView;
    /// <summary>
    /// Cached segment endpoints, always appended two at a time as start then end, so the draw loop
    /// can read them as consecutive pairs.
    /// </summary>
    private List<System.Drawing.PointF> pathPoints;
    /// <summary>
    /// Set by RequestRebuild and cleared after a rebuild in DrawOnTopOfShapes, so pathPoints is
    /// recomputed at most once per repaint.
    /// </summary>
    private bool isPathDirty;
    /// <summary>
    /// Stays unset until Initialize runs; DrawArrowHead and AddShapePath dereference it for
    /// pixel-to-real conversion and document units.
    /// </summary>
    private IActionReceiver actionReceiver;
    private IScanProjectContext services;
    public TilingJumpsOverlay(PartSizeTilingPanelVM tilingView, IScanProjectContext services)
    {
        this.tilingView = tilingView;
        this.services = services;
        pathPoints = new List<System.Drawing.PointF>();
        // The initial dirty state comes from a constant; if it is false, nothing is built until
        // RequestRebuild is called.
        isPathDirty = ROK.A(149470) != 0;
    }

    private bool IsPathVisible
    {
        get
        {
            try
            {
                // Read on every draw, so toggling the ribbon setting takes effect on the next
                // repaint without any notification to this overlay.
                return services.TwoDScanProjectService.Ribbon2DManager.TilingViewFirstEnabled;
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }
    }

    private bool IsSynchronizationNeeded
    {
        get
        {
            try
            {
                // When true, RebuildPath takes its first branch and ignores the grid's own
                // synchronization state.
                return tilingView.IsSynchronizedWithScanImagesNeed;
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }
    }

    private void DrawArrowHead(IShapeDraw graphics, float x1, float y1, float x2, float y2)
    {
        IxtadorPoint midPoint = default;
        float angle = default;
        float size = default;
        IxtadorPoint upperWing = default;
        IxtadorPoint lowerWing = default;
        try
        {
            // The arrow tip sits at the segment midpoint rather than at its end, so it stays
            // visible even when the end is covered by the next shape.
            midPoint = PointUtil.MidPoint(x1, y1, x2, y2);
            angle = PointUtil.DirectionAngleTo(x1, y1, x2, y2);
            // The arrow size comes from the environment's hotspot pixel size, converted by the
            // action receiver into drawing distance.
            size = actionReceiver.DistanceToReal(actionReceiver.Environment.HotspotPixelSize);
            // Both wings are built behind the tip along the negative x axis, one above and one
            // below. Rotating them about the midpoint by the segment's direction angle turns the
            // chevron to follow the segment.
            upperWing = new IxtadorPoint(midPoint.X - size, midPoint.Y + size / ROK.esw(149178));
            lowerWing = new IxtadorPoint(midPoint.X - size, midPoint.Y - size / ROK.esw(149182));
            upperWing.Rotate(angle, midPoint);
            lowerWing.Rotate(angle, midPoint);
            graphics.DrawLine(upperWing, midPoint);
            graphics.DrawLine(lowerWing, midPoint);
        }
        catch (Exception ex)
        {
            object[] obj = new object[ROK.A(149186)];
            obj[ROK.A(149190)] = this;
            obj[ROK.A(149194)] = graphics;
            obj[ROK.A(149198)] = x1;
            obj[ROK.A(149202)] = y1;
            obj[ROK.A(149206)] = x2;
            obj[ROK.A(149210)] = y2;
            obj[ROK.A(149214)] = midPoint;
            obj[ROK.A(149218)] = angle;
            obj[ROK.A(149222)] = size;
            obj[ROK.A(149226)] = upperWing;
            obj[ROK.A(149230)] = lowerWing;
            QPK.A(ex, obj);
            throw;
        }
    }

    private void AddShapePath(IxtadorShape shape, IxtadorPoint lastEnd)
    {
        float tolerance = default;
        IxtadorPoint start = default;
        IxtadorPoint end = default;
        IxtadorShapeType shapeType = default;
        IEnumerator<IxtadorShape> children = default;
        IxtadorShape child = default;
        try
        {
            // The tolerance is used only when exploding shapes in the second branch.
            tolerance = ROK.esw(149234);
            start = new IxtadorPoint();
            end = new IxtadorPoint();
            shapeType = shape.ShapeType;
            // In this branch the shape is treated as an IxtadorGroup, and its direct children are
            // walked in list order.
            if ((int)shapeType == ROK.A(149238))
            {
                children = ((IxtadorGroup)shape)
                    .ShapeList
                    .GetEnumerator();
                try
                {
                    while (children.MoveNext())
                    {
                        child = children.Current;
                        // start and end are reused output points that GetShapeEndPoints fills. A
                        // child whose endpoints cannot be found adds no jump and leaves lastEnd
                        // unchanged, but it still gets its drill path checked.
                        if (ShapeGeometryUtil.GetShapeEndPoints(child, actionReceiver.Document.Units, start, end))
                        {
                            AddJump(start, end, lastEnd);
                        }

                        AddDrillPath(child);
                    }
                }
                finally
                {
                    if (children != null)
                    {
                        children.Dispose();
                    }
                }
            }
            else if ((int)shapeType == ROK.A(149242))
            {
                // Exploded pieces record only jumps between them; unlike the other branches, no
                // drill path is added here.
                children = ShapeExploder.ExplodeShapes(shape, (ExplodeOption)ROK.A(149246),
                    ROK.A(149250) != 0, tolerance)
                    .ResultShapes
                    .GetEnumerator();
                try
                {
                    while (children.MoveNext())
                    {
                        if (ShapeGeometryUtil.GetShapeEndPoints(children.Current, actionReceiver.Document.Units, start, end))
                        {
                            AddJump(start, end, lastEnd);
                        }
                    }
                }
                finally
                {
                    if (children != null)
                    {
                        children.Dispose();
                    }
                }
            }
            else
            {
                // A plain shape adds its jump first and then its drill route, so drill segments
                // follow the jump into the shape in pathPoints.
                if (ShapeGeometryUtil.GetShapeEndPoints(shape, actionReceiver.Document.Units, start, end))
                {
                    AddJump(start, end, lastEnd);
                }

                AddDrillPath(shape);
            }
        }
        catch (Exception ex)
        {
            QPK.E(ex, this, shape, lastEnd, tolerance, start, end, shapeType, children, child);
            throw;
        }
    }

    private void RebuildPath()
    {
        bool drawAllTiles = default;
        IxtadorPoint lastEnd = default;
        IEnumerator<ShapeDocument> documents = default;
        IList<IxtadorShape> shapes = default;
        IEnumerator<IxtadorShape> shapeEnumerator = default;
        IxtadorShape shape = default;
        try
        {
            drawAllTiles = ROK.A(149254) != 0;
            lastEnd = new IxtadorPoint();
            // pathPoints is cleared before AddSelectedCellPath runs, because that method clears
            // the list itself after seeding its own lastEnd. Calling it after the all-tiles walk
            // would wipe that walk.
            pathPoints.Clear();
            // The view mode and synchronization state decide whether only the selected cell is
            // traced, every cell is traced, or both. Each branch sets drawAllTiles from its own
            // constant.
            if (IsSynchronizationNeeded)
            {
                drawAllTiles = ROK.A(149258) != 0;
                if ((int)tilingView.TilingViewMode == ROK.A(149262))
                {
                    drawAllTiles = ROK.A(149266) != 0;
                    AddSelectedCellPath();
                }
            }
            else if ((int)tilingView.TilingViewMode == ROK.A(149270))
            {
                // In this mode the selected cell is traced only when the grid is out of sync with
                // the scan images and a cell is actually selected.
                if (!tilingView.TilingAutomationObject.TilingGrid.IsSynchronizedWithScanImages &&
                    tilingView.CellEditingVM.SelectedCellData != null)
                {
                    AddSelectedCellPath();
                }
            }
            else if ((int)tilingView.TilingViewMode == 0)
            {
                drawAllTiles = ROK.A(149274) != 0;
            }

            // One lastEnd spans all documents, so the end of one cell's last shape connects by a
            // jump to the first shape of the next cell in list order.
            if (drawAllTiles)
            {
                documents = ScanMaster.Automation.Tiling.TilingUtil.GetCellDocumentList(tilingView)
                    .GetEnumerator();
                try
                {
                    while (documents.MoveNext())
                    {
                        shapes = ScanMaster.Automation.Tiling.TilingUtil.GetShapeList(documents.Current);
                        if (shapes.Count > ROK.A(149278))
                        {
                            shapeEnumerator = shapes.GetEnumerator();
                            try
                            {
                                while (shapeEnumerator.MoveNext())
                                {
                                    shape = shapeEnumerator.Current;
                                    // Shapes with the masked ShapeFlag bit set are left out of the
                                    // path entirely, and so are any drill points inside them.
                                    if (((int)shape.ShapeFlag & ROK.A(149282)) == 0)
                                    {
                                        AddShapePath(shape, lastEnd);
                                    }
                                }
                            }
                            finally
                            {
                                if (shapeEnumerator != null)
                                {
                                    shapeEnumerator.Dispose();
                                }
                            }
                        }
                    }
                }
                finally
                {
                    if (documents != null)
                    {
                        documents.Dispose();
                    }
                }
            }
        }
        catch (Exception ex)
        {
            QPK.D(ex, this, drawAllTiles, lastEnd, documents, shapes, shapeEnumerator, shape);
            throw;
        }
    }

    private void AddSelectedCellPath()
    {
        IxtadorPoint lastEnd = default;
        int cellIndex = default;
        IList<ShapeDocument> documents = default;
        RectangularCellTilingGrid rectangularGrid = default;
        MosaicCellTilingGrid mosaicGrid = default;
        List<int> scanningOrder = default;
        int[][] tileOrder = default;
        int current = default, previous = default;
        bool found = default;
        IList<IxtadorShape> currentShapes = default, previousShapes = default;
        int shapeIndex = default;
        IxtadorShape previousShape = default;
        IEnumerator<IxtadorShape> shapeEnumerator = default;
        IxtadorShape shape = default;
        try
        {
            lastEnd = new IxtadorPoint();
            // Precondition: SelectedCellData must be set. Only the branch of RebuildPath that
            // checks it guarantees this.
            cellIndex = tilingView.CellEditingVM.SelectedCellData.CellIndex;
            // The documents are in scan order, so indexing them by a value from scanningOrder
            // picks the cell at that scan position.
            documents = ScanMaster.Automation.Tiling.TilingUtil.GetScanOrderedCellDocuments(tilingView.TilingAutomationObject);
            TilingGridBase grid = tilingView.TilingAutomationObject.TilingGrid;
            rectangularGrid = grid as RectangularCellTilingGrid;
            mosaicGrid = grid as MosaicCellTilingGrid;
            scanningOrder = null;
            // Rectangular grids derive the order from their tile order and position counts, and
            // mosaic grids expose it directly. Any other grid type leaves scanningOrder null, and
            // nothing is added.
            if (rectangularGrid != null)
            {
                tileOrder = rectangularGrid.GetTileScanningOrder();
                if (tileOrder != null)
                {
                    scanningOrder = new List<int>(CellScanInfo
                        .GetScanningOrderAsList(tileOrder, rectangularGrid
                            .YPositions.Count - ROK.A(149286),
                            rectangularGrid.XPositions.Count - ROK.A(149290)));
                }
            }
            else if (mosaicGrid != null)
            {
                scanningOrder = mosaicGrid.ScanningOrder.ToList();
            }

            if (scanningOrder != null)
            {
                // current is the selected cell's scan position, and previous walks back through
                // cells scanned earlier, newest first.
                current = scanningOrder[cellIndex];
                previous = current - ROK.A(149298);
                found = ROK.A(149302) != 0;
                // Both loops stop as soon as one usable shape is found, so only the last unflagged
                // shape of the closest earlier non-empty cell is used.
                for (; !found && previous > ROK.A(149334); previous -= ROK.A(149330))
                {
                    previousShapes = ScanMaster.Automation.Tiling.TilingUtil.GetShapeList(documents[previous]);
                    if (previousShapes.Count > ROK.A(149306))
                    {
                        shapeIndex = previousShapes.Count - ROK.A(149310);
                        for (; !found && shapeIndex > ROK.A(149326); shapeIndex -= ROK.A(149322))
                        {
                            previousShape = previousShapes[shapeIndex];
                            if (((int)previousShape.ShapeFlag & ROK.A(149314)) == 0)
                            {
                                // This shape is processed only to move the local lastEnd to its
                                // end. Clearing pathPoints afterwards discards its own jump and
                                // drill segments, so the selected cell's first jump starts where
                                // the previous cell finished.
                                AddShapePath(previousShape, lastEnd);
                                pathPoints.Clear();
                                found = ROK.A(149318) != 0;
                            }
                        }
                    }
                }

                // The selected cell's shapes are then traced in list order from that seeded
                // lastEnd.
                currentShapes = ScanMaster.Automation.Tiling.TilingUtil.GetShapeList(documents[current]);
                if (currentShapes.Count > ROK.A(149338))
                {
                    shapeEnumerator = currentShapes.GetEnumerator();
                    try
                    {
                        while (shapeEnumerator.MoveNext())
                        {
                            shape = shapeEnumerator.Current;
                            if (((int)shape.ShapeFlag & ROK.A(149342)) == 0)
                            {
                                AddShapePath(shape, lastEnd);
                            }
                        }
                    }
                    finally
                    {
                        if (shapeEnumerator != null)
                        {
                            shapeEnumerator.Dispose();
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            object[] obj = new object[ROK.A(149346)];
            obj[ROK.A(149350)] = this;
            obj[ROK.A(149354)] = lastEnd;
            obj[ROK.A(149358)] = cellIndex;
            obj[ROK.A(149362)] = documents;
            obj[ROK.A(149366)] = rectangularGrid;
            obj[ROK.A(149370)] = mosaicGrid;
            obj[ROK.A(149374)] = scanningOrder;
            obj[ROK.A(149378)] = tileOrder;
            obj[ROK.A(149382)] = current;
            obj[ROK.A(149386)] = previous;
            obj[ROK.A(149390)] = found;
            obj[ROK.A(149394)] = currentShapes;
            obj[ROK.A(149398)] = previousShapes;
            obj[ROK.A(149402)] = shapeIndex;
            obj[ROK.A(149406)] = previousShape;
            obj[ROK.A(149410)] = shapeEnumerator;
            obj[ROK.A(149414)] = shape;
            QPK.A(ex, obj);
            throw;
        }
    }

    private void AddJump(IxtadorPoint start, IxtadorPoint end, IxtadorPoint lastEnd)
    {
        try
        {
            // A jump is recorded only when the new shape does not start where the previous one
            // ended. For example, lastEnd (5,5) and start (5,5) add nothing, while start (8,5)
            // adds the pair (5,5)→(8,5).
            if (lastEnd != null && !lastEnd.EqualXY(start))
            {
                // Each point is stored as a PointF struct, so later changes to lastEnd or start do
                // not alter points already in the list.
                pathPoints.Add(lastEnd.ToPointF());
                pathPoints.Add(start.ToPointF());
            }

            // lastEnd is updated in place for every shape, even when no jump was added, because
            // callers pass the same instance for the whole walk.
            lastEnd.Copy(end);
        }
        catch (Exception ex)
        {
            QPK.E(ex, this, start, end, lastEnd);
            throw;
        }
    }

    private void AddDrillPath(IxtadorShape shape)
    {
        DrillShape drillShape = default;
        PagedList<DrillPoint> drillPoints = default;
        IxtadorPoint from = default, to = default;
        System.Drawing.Drawing2D.Matrix matrix = default;
        int index = default;
        try
        {
            // Non-drill shapes are ignored here, so every caller can pass any shape.
            drillShape = shape as DrillShape;
            if (drillShape != null)
            {
                drillPoints = drillShape.DrillPointList;
                from = new IxtadorPoint();
                to = new IxtadorPoint();
                if (drillPoints.Count > ROK.A(149418))
                {
                    // Drill points are stored untransformed, so each point goes through the
                    // shape's transformation matrix before being added.
                    matrix = DrillShapeSupportiveFunctions
                        .GetTransformationMatrix(drillShape);
                    // from is seeded with one drill point, and each step adds the segment from→to
                    // and then advances from to to, chaining the points in list order.
                    from.Copy(drillPoints[ROK.A(149422)]);
                    from.Transform(matrix);
                    index = ROK.A(149426);
                    while (index < drillPoints.Count)
                    {
                        to.Copy(drillPoints[index]);
                        to.Transform(matrix);
                        pathPoints.Add(from.ToPointF());
                        pathPoints.Add(to.ToPointF());
                        from.Copy(to);
                        index += ROK.A(149430);
                    }

                    // The matrix is a GDI+ Matrix and is disposed once the loop ends.
                    matrix.Dispose();
                }
            }
        }
        catch (Exception ex)
        {
            QPK.G(ex, this, shape, drillShape, drillPoints, from, to, matrix, index);
            throw;
        }
    }

    public void RequestRebuild()
    {
        try
        {
            // This only sets the flag; the heavy walk happens in DrawOnTopOfShapes.
            isPathDirty = ROK.A(149434) != 0;
        }
        catch (Exception ex)
        {
            QPK.A(ex, this);
            throw;
        }
    }

    public void Initialize(IActionReceiver actReceiver)
    {
        try
        {
            // Only stores the receiver; no path is built here.
            actionReceiver = actReceiver;
        }
        catch (Exception ex)
        {
            QPK.D(ex, this, actReceiver);
            throw;
        }
    }

    public void DrawOnTopOfSnapping(IShapeDraw graphics)
    {
        // The overlay draws nothing in this layer; the method exists to satisfy ICustomShape.
        try
        {
        }
        catch (Exception ex)
        {
            QPK.D(ex, this, graphics);
            throw;
        }
    }

    public void DrawOnTopOfActions(IShapeDraw graphics)
    {
        // Empty layer hook kept only for the interface.
        try
        {
        }
        catch (Exception ex)
        {
            QPK.D(ex, this, graphics);
            throw;
        }
    }

    /// <summary>
    /// Draws the scanning path once per repaint, and only while the path is switched on. The path
    /// is rebuilt lazily here, not when RequestRebuild() is called, so several invalidations between repaints
    /// cost one rebuild. While the path is hidden, it stays stale until it is shown again.
    /// </summary>
    public void DrawOnTopOfShapes(IShapeDraw graphics)
    {
        int index = default;
        System.Drawing.PointF point = default;
        try
        {
            if (IsPathVisible)
            {
                if (isPathDirty)
                {
                    RebuildPath();
                    isPathDirty = ROK.A(149438) != 0;
                }

                // Dash mode and red colour apply to every segment and arrowhead below, and dash
                // mode is turned off again after the loop.
                graphics.EnableDashMode();
                graphics.SetDrawingColor(IxtadorColor.Red);
                index = ROK.A(149442);
                // Each iteration reads a start point at index and an end point at a fixed offset
                // from it, then draws the line and its arrowhead. This relies on pathPoints
                // holding whole start/end pairs.
                for (; index < pathPoints.Count; index += ROK.A(149462))
                {
                    point = pathPoints[(index + ROK.A(149450))];
                    graphics.DrawLine(pathPoints[index].X, pathPoints[index].Y,
                        pathPoints[(index + ROK.A(149446))].X,
                        point.Y);
                    point = pathPoints[(index + ROK.A(149458))];
                    DrawArrowHead(graphics, pathPoints[index].X, pathPoints[index].Y,
                        pathPoints[(index + ROK.A(149454))].X,
                        point.Y);
                }

                graphics.DisableDashMode();
            }
        }
        catch (Exception ex)
        {
            QPK.E(ex, this, graphics, index, point);
            throw;
        }
    }

    public void DrawOnTopOfAxis(IShapeDraw graphics)
    {
        // Empty layer hook kept only for the interface.
        try
        {
        }
        catch (Exception ex)
        {
            QPK.D(ex, this, graphics);
            throw;
        }
    }

    public void DrawOnTopOfGrid(IShapeDraw graphics)
    {
        // Empty layer hook kept only for the interface.
        try
        {
        }
        catch (Exception ex)
        {
            QPK.D(ex, this, graphics);
            throw;
        }
    }

    public void DrawOnBottom(IShapeDraw graphics)
    {
        // Empty layer hook kept only for the interface.
        try
        {
        }
        catch (Exception ex)
        {
            QPK.D(ex, this, graphics);
            throw;
        }
    }

    public IAction GetEditingAction()
    {
        try
        {
            // No editing action is offered, so the overlay cannot be edited interactively.
            return null;
        }
        catch (Exception ex)
        {
            QPK.A(ex, this);
            throw;
        }
    }

    public bool SelectShape(IxtadorPoint point)
    {
        try
        {
            // Returns a fixed value whatever point is passed, so hit-testing never depends on the
            // drawn path.
            return ROK.A(149466) != 0;
        }
        catch (Exception ex)
        {
            QPK.D(ex, this, point);
            throw;
        }
    }
}
