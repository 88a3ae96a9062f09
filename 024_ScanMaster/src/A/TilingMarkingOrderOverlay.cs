namespace A
{
    using System.Collections.Generic;
    using Ixtador.Forms.Cad;
    using Ixtador.Forms.Cad.CustomShape;
    using Ixtador.Framework;
    using Ixtador.Framework.Shapes;
    using ScanMaster.Data.Automation.Tiling;

    /// <summary>
    /// The tiling's marking order on the tiling panel's canvas: while the ribbon's marking order
    /// view is on, a line from each cell's centre to the centre of the cell marked after it.
    /// </summary>
    internal sealed class TilingMarkingOrderOverlay : ICustomShape
    {
        private readonly PartSizeTilingPanelVM tilingView;

        private readonly IScanProjectContext services;

        public TilingMarkingOrderOverlay(PartSizeTilingPanelVM tilingView, IScanProjectContext services)
        {
            this.tilingView = tilingView;
            this.services = services;
        }

        /// <summary>
        /// The centres of the grid's cells in the order they are marked: a cell's entry in the
        /// grid's scanning order is its place in that order. A grid without a scanning order gives
        /// none.
        /// </summary>
        internal static IList<IxtadorPoint> GetCellCentresInMarkingOrder(TilingGridBase grid)
        {
            List<IxtadorPoint> centres = new List<IxtadorPoint>();
            IList<int> scanningOrder = null;
            RectangularCellTilingGrid rectangularGrid = grid as RectangularCellTilingGrid;
            MosaicCellTilingGrid mosaicGrid = grid as MosaicCellTilingGrid;
            if (rectangularGrid != null && rectangularGrid.GetTileScanningOrder() != null)
            {
                scanningOrder = rectangularGrid.GetScanningOrder();
            }
            else if (mosaicGrid != null && mosaicGrid.ScanningOrder != null)
            {
                scanningOrder = mosaicGrid.ScanningOrder;
            }
            if (scanningOrder == null)
            {
                return centres;
            }
            IList<IxtadorPolyline> cells = TilingCellDocumentBuilder.GetCellPolygons(grid);
            IxtadorPoint[] orderedCentres = new IxtadorPoint[cells.Count];
            for (int i = 0; i < cells.Count && i < scanningOrder.Count; i++)
            {
                orderedCentres[scanningOrder[i]] = GetCentre(cells[i]);
            }
            foreach (IxtadorPoint centre in orderedCentres)
            {
                if (centre != null)
                {
                    centres.Add(centre);
                }
            }
            return centres;
        }

        /// <summary>
        /// The middle of the cell's bounds, read from its corners.
        /// </summary>
        private static IxtadorPoint GetCentre(IxtadorPolyline cell)
        {
            float minX = float.MaxValue;
            float minY = float.MaxValue;
            float maxX = float.MinValue;
            float maxY = float.MinValue;
            foreach (IxtadorPoint vertex in cell.Vertices)
            {
                minX = System.Math.Min(minX, vertex.X);
                minY = System.Math.Min(minY, vertex.Y);
                maxX = System.Math.Max(maxX, vertex.X);
                maxY = System.Math.Max(maxY, vertex.Y);
            }
            return new IxtadorPoint((minX + maxX) / 2f, (minY + maxY) / 2f);
        }

        public void Initialize(IActionReceiver actReceiver)
        {
        }

        public void DrawOnTopOfShapes(IShapeDraw graphics)
        {
            if (!services.TwoDScanProjectService.Ribbon2DManager.TilingViewThirdEnabled || tilingView.TilingAutomationObject.TilingGrid == null)
            {
                return;
            }
            IList<IxtadorPoint> centres = GetCellCentresInMarkingOrder(tilingView.TilingAutomationObject.TilingGrid);
            graphics.SetDrawingColor(IxtadorColor.Blue);
            for (int i = 1; i < centres.Count; i++)
            {
                graphics.DrawLine(centres[i - 1], centres[i]);
            }
        }

        public void DrawOnTopOfSnapping(IShapeDraw graphics)
        {
        }

        public void DrawOnTopOfActions(IShapeDraw graphics)
        {
        }

        public void DrawOnTopOfAxis(IShapeDraw graphics)
        {
        }

        public void DrawOnTopOfGrid(IShapeDraw graphics)
        {
        }

        public void DrawOnBottom(IShapeDraw graphics)
        {
        }

        public IAction GetEditingAction()
        {
            return null;
        }

        public bool SelectShape(IxtadorPoint point)
        {
            return false;
        }
    }
}
