namespace A
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Ixtador.Framework.DataStructures;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.Util;
    using ScanMaster.Automation.Tiling;
    using ScanMaster.Data.Automation.Tiling;
    using ScanMaster.Data.Image2D;
    using ScanMaster.Data.Laser;
    using ScanMaster.Data.Project;
    using ScanMaster.PropertyViewer;

    /// <summary>
    /// Builds the cells' documents of a tiling: the shapes of the tiling's scan images, given to
    /// the cells of its grid, kept in the tiling panel's cache (GMK) and handed to the grid.
    /// </summary>
    internal static class FMK
    {
        /// <summary>
        /// Gives the grid its cells' documents from the panel's cache: only when the grid needs a
        /// recalculation, or when forced while the grid follows the scan images.
        /// </summary>
        internal static void A(CLK cache, HKJ context, ILaserVariableService laserVariableService, bool forceUpdate)
        {
            TilingAutomationObject tiling = cache.TilingAutomationObject;
            if (!(tiling.TilingGrid.IsSynchronizedWithScanImages && forceUpdate) && !tiling.RecalculateTilingGridNeed)
            {
                return;
            }
            tiling.TilingGrid.TilingGridCellList.Clear();
            foreach (ShapeDocument document in cache.TilingCacheDataHolder.DocumentListWithoutOrder)
            {
                tiling.TilingGrid.TilingGridCellList.Add(document);
            }
        }

        /// <summary>
        /// The shapes of the tiling's scan images, one content per cell of its grid (in the order
        /// of the grid's faces, the outer face left out): a copy of each shape, in the project's
        /// unit and with the laser properties it marks with, goes to the cell that holds the
        /// middle of its bounds; a shape outside every cell is left out. Shapes are not cut at the
        /// cells' borders. With tracking, a copy keeps its shape's tracking number, a shape without
        /// one getting the next free number first.
        /// </summary>
        internal static List<SectionedCellContent> B(TilingAutomationObject tiling, ScanProject project, ILaserVariableService laserVariableService, bool assignTrackingIds)
        {
            IList<IxtadorPolyline> cells = GetCellPolygons(tiling.TilingGrid);
            List<SectionedCellContent> result = cells.Select(cell => new SectionedCellContent()).ToList();
            List<ScanImage> scanImages = project.ScanImageList.Where(scanImage => tiling.ScanImageIds.Contains(scanImage.Id)).ToList();
            int nextTrackingId = scanImages.SelectMany(scanImage => scanImage.ShapeDocument.LayerList).SelectMany(layer => layer.ShapeList).Select(shape => shape.TrackingId).DefaultIfEmpty(0).Max() + 1;
            foreach (ScanImage scanImage in scanImages)
            {
                float scale = Ixtador.Framework.Unit.ConvertToUnits(scanImage.ShapeDocument.Units, project.ProjectSettings.DefaultUnit, 1f);
                foreach (IxtadorLayer layer in scanImage.ShapeDocument.LayerList)
                {
                    foreach (IxtadorShape shape in layer.ShapeList)
                    {
                        if (assignTrackingIds && shape.TrackingId <= 0)
                        {
                            shape.TrackingId = nextTrackingId++;
                        }
                        IxtadorShape cellShape = shape.Clone();
                        cellShape.Scale(scale, scale, new IxtadorPoint());
                        if (assignTrackingIds)
                        {
                            cellShape.TrackingId = shape.TrackingId;
                        }
                        IxtadorRectangle bounds = new IxtadorRectangle();
                        cellShape.Boundary(bounds);
                        IxtadorPoint middle = bounds.Center;
                        for (int i = 0; i < cells.Count; i++)
                        {
                            if (PolylineUtil.IsPointInsidePolyline(cells[i], middle))
                            {
                                LaserProperties laserProperties = LaserPropertiesUtilityFunctions.GetShapeLaserProperties(shape, layer, scanImage);
                                LaserPropertiesUtilityFunctions.SetShapeLaserProperties(cellShape, laserProperties == null ? null : laserProperties.Clone());
                                result[i].Shapes.Add(cellShape);
                                break;
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The fresh cells' contents with the user's edits of the cells kept: a shape of an edited
        /// cell document whose tracking number matches a fresh shape of that cell passes its laser
        /// properties on to it and puts it first, in the edited order; the fresh shapes left follow.
        /// When the counts differ the fresh contents stay as they are.
        /// </summary>
        internal static List<SectionedCellContent> A(IList<ShapeDocument> editedDocuments, List<SectionedCellContent> sectionedCells, float tolerance)
        {
            if (editedDocuments == null || sectionedCells == null || editedDocuments.Count != sectionedCells.Count)
            {
                return sectionedCells;
            }
            List<SectionedCellContent> result = new List<SectionedCellContent>();
            for (int i = 0; i < editedDocuments.Count; i++)
            {
                SectionedCellContent merged = new SectionedCellContent();
                List<IxtadorShape> fresh = new List<IxtadorShape>(sectionedCells[i].Shapes);
                foreach (IxtadorShape edited in editedDocuments[i].LayerList.SelectMany(layer => layer.ShapeList))
                {
                    IxtadorShape match = edited.TrackingId > 0 ? fresh.FirstOrDefault(shape => shape.TrackingId == edited.TrackingId) : null;
                    if (match != null)
                    {
                        LaserProperties laserProperties = LaserPropertiesUtilityFunctions.GetShapeLaserProperties(edited);
                        if (laserProperties != null)
                        {
                            LaserPropertiesUtilityFunctions.SetShapeLaserProperties(match, laserProperties.Clone());
                        }
                        merged.Shapes.Add(match);
                        fresh.Remove(match);
                    }
                }
                merged.Shapes.AddRange(fresh);
                result.Add(merged);
            }
            return result;
        }

        /// <summary>
        /// One document per cell content, in the project's unit, its shapes on the first layer.
        /// </summary>
        internal static List<ShapeDocument> A(List<SectionedCellContent> sectionedCells, ScanProject project, ILaserVariableService laserVariableService)
        {
            List<ShapeDocument> documents = new List<ShapeDocument>();
            foreach (SectionedCellContent cell in sectionedCells)
            {
                ShapeDocument document = new ShapeDocument();
                document.Units = project.ProjectSettings.DefaultUnit;
                document.LayerList[0].AddShapes(cell.Shapes);
                documents.Add(document);
            }
            return documents;
        }

        /// <summary>
        /// The cells' documents of a tiling: the contents its scan images give its cells (B), one
        /// document each (A), in the project's unit.
        /// </summary>
        internal static IList<ShapeDocument> A(TilingAutomationObject tiling, HKJ context, ILaserVariableService laserVariableService, bool assignTrackingIds)
        {
            return A(B(tiling, context.ScanProject, laserVariableService, assignTrackingIds), context.ScanProject, laserVariableService);
        }

        /// <summary>
        /// The cells of a rectangular grid are made from its lines; a mosaic has its own.
        /// </summary>
        private static IList<IxtadorPolyline> GetCellPolygons(TilingGridBase grid)
        {
            HalfEdgeStructure structure = new HalfEdgeStructure();
            RectangularCellTilingGrid rectangularGrid = grid as RectangularCellTilingGrid;
            MosaicCellTilingGrid mosaicGrid = grid as MosaicCellTilingGrid;
            if (rectangularGrid != null)
            {
                structure.GridInitialize(rectangularGrid.XPositions.ToArray(), rectangularGrid.YPositions.ToArray());
            }
            else if (mosaicGrid != null && mosaicGrid.HalfEdgeStructure != null)
            {
                structure = mosaicGrid.HalfEdgeStructure;
            }
            return structure.GetPolygons(true);
        }
    }
}
