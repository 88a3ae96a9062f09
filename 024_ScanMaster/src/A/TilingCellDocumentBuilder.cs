namespace A
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using Ixtador.Framework.DataStructures;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.Util;
    using ScanMaster.Automation.Tiling;
    using ScanMaster.Data.Automation.Tiling;
    using ScanMaster.Data.Image2D;
    using ScanMaster.Data.Laser;
    using ScanMaster.Data.Project;
    using ScanMaster.PropertyViewer;
    using ScanMaster.AppObject;
    using WelveVex.ScanDevice;
    using WelveVex.ScanDevice.Base;

    /// <summary>
    /// Builds the cells' documents of a tiling: the shapes of the tiling's scan images, given to
    /// the cells of its grid, kept in the tiling panel's cache (TilingCacheDataHolder) and handed to the grid.
    /// </summary>
    internal static class TilingCellDocumentBuilder
    {
        /// <summary>
        /// Gives the grid its cells' documents from the panel's cache: only when the grid needs a
        /// recalculation, or when forced while the grid follows the scan images.
        /// </summary>
        internal static void UpdateGridCells(PartSizeTilingPanelVM cache, IScanProjectContext context, ILaserVariableService laserVariableService, bool forceUpdate)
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
        internal static List<SectionedCellContent> SectionShapesIntoCells(TilingAutomationObject tiling, ScanProject project, ILaserVariableService laserVariableService, bool assignTrackingIds)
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
        internal static List<SectionedCellContent> KeepCellEdits(IList<ShapeDocument> editedDocuments, List<SectionedCellContent> sectionedCells, float tolerance)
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
        internal static List<ShapeDocument> CreateCellDocuments(List<SectionedCellContent> sectionedCells, ScanProject project, ILaserVariableService laserVariableService)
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
        /// Writes a tiling into the scan document the marking builds: one vector image per cell
        /// document of its grid (named by the tiling's variable, the cell's index and a suffix drawn
        /// for this call), holding the cell's markable shapes with their own laser properties, or
        /// else its layer's, moved to the cell's middle when the tiling's data are relative; then
        /// the tiling script over those images, from the part's script template (the XY table's
        /// when the tiling drives one) filled with the cells' middles, bounds, names, estimated
        /// cycle times and the tiling's hooks. The script's comment on the cycle times is MJJ's text.
        /// </summary>
        internal static void WriteToScanDocument(TilingAutomationObject tiling, IScanProjectContext context, ILaserVariableService laserVariableService, LaserSettings laserSettings, ScanDocument scanDocument)
        {
            if (tiling.TilingGrid == null)
            {
                return;
            }
            ScanProject project = context.ScanProject;
            IList<ShapeDocument> cellDocuments = tiling.TilingGrid.TilingGridCellList;
            IList<IxtadorPolyline> cells = GetCellPolygons(tiling.TilingGrid);
            RectangularCellTilingGrid rectangularGrid = tiling.TilingGrid as RectangularCellTilingGrid;
            IList<string> cellNames = rectangularGrid != null ? rectangularGrid.GetCellFriendlyNames() : ((MosaicCellTilingGrid)tiling.TilingGrid).CellFriendlyNames;
            string suffix = new Random().Next(1090000000, 1100000000).ToString(CultureInfo.InvariantCulture);
            DistanceUnit distanceUnit = VectorDocumentUtil.ConvertSourceUnitType(project.ProjectSettings.DefaultUnit.UnitType);
            StringBuilder[] lists = Enumerable.Range(0, 9).Select(i => new StringBuilder()).ToArray();
            for (int cellIndex = 0; cellIndex < cellDocuments.Count; cellIndex++)
            {
                string imageName = string.Format(CultureInfo.InvariantCulture, "{0}_{1}_{2}", tiling.VariableName, cellIndex, suffix);
                IxtadorRectangle cellBounds = new IxtadorRectangle();
                cells[cellIndex].Manipulator = Ixtador.Framework.Factory.ShapeFactory.GetManipulator(Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.Polyline);
                cells[cellIndex].Boundary(cellBounds);
                IxtadorPoint middle = cellBounds.Center;
                VectorImage vectorImage = scanDocument.CreateVectorImage(imageName, distanceUnit);
                IxtadorRectangle bounds = new IxtadorRectangle();
                bool hasBounds = false;
                foreach (IxtadorLayer layer in cellDocuments[cellIndex].LayerList)
                {
                    foreach (IxtadorShape cellShape in layer.ShapeList.Where(s => (s.ShapeFlag & IxtadorShapeFlags.NotMarkable) == 0))
                    {
                        IxtadorShape shape = cellShape.Clone();
                        if (tiling.TilingDataMode == TilingDataMode.Relative)
                        {
                            shape.Move(-middle.X, -middle.Y);
                        }
                        IxtadorRectangle shapeBounds = new IxtadorRectangle();
                        shape.Boundary(shapeBounds);
                        bounds = hasBounds ? bounds.Union(shapeBounds) : shapeBounds;
                        hasBounds = true;
                        LaserProperties laserProperties = LaserPropertiesUtilityFunctions.GetShapeLaserProperties(shape) ?? LaserPropertiesUtilityFunctions.GetLayerLaserProperties(layer);
                        VectorDocumentUtil.UpdateScanImageVectorDocument(laserSettings, shape, laserProperties, project, vectorImage, project.ProjectSettings.DefaultUnit, true);
                    }
                }
                object[] values = { middle.X, middle.Y, hasBounds ? bounds.LowerLeftPoint.X : middle.X, hasBounds ? bounds.LowerLeftPoint.Y : middle.Y, hasBounds ? bounds.Width : 0f, hasBounds ? bounds.Height : 0f, vectorImage.GetEstimatedCycleTime() };
                for (int i = 0; i < values.Length; i++)
                {
                    lists[i].Append(((float)values[i]).ToString(CultureInfo.InvariantCulture)).Append(",");
                }
                lists[7].Append("JUMP ").Append(imageName).Append(": \r\n");
                lists[8].Append("JUMP ").Append(cellIndex < cellNames.Count ? cellNames[cellIndex] : imageName).Append(": \r\n");
            }
            string beforeTilingName = string.Empty, afterTilingName = string.Empty, beforeTilingSize = string.Empty, afterTilingSize = string.Empty;
            string beforeCellAttributes = string.Empty, afterCellAttributes = string.Empty, beforeCellAppend = string.Empty, afterCellAppend = string.Empty;
            if (!string.IsNullOrEmpty(tiling.BeforeTilingFunctionName))
            {
                beforeTilingName = string.Format(CultureInfo.InvariantCulture, "and set_string(SRN_MID, SSTR_NAME_S, \"{0}\")", tiling.BeforeTilingFunctionName);
                beforeTilingSize = string.Format(CultureInfo.InvariantCulture, "struct_append(&{0}->Attributes, SRN_MID, SSTR_SIZE_S, \"FLOAT3,{1},{1},0.0\", empty_string, empty_string, empty_string, empty_string, empty_string, empty_string, empty_string)", tiling.BeforeTilingFunctionName, tiling.TotalPartSize);
            }
            if (!string.IsNullOrEmpty(tiling.AfterTilingFunctionName))
            {
                afterTilingName = string.Format(CultureInfo.InvariantCulture, "and set_string(SRN_MID, SSTR_NAME_S, \"{0}\")", tiling.AfterTilingFunctionName);
                afterTilingSize = string.Format(CultureInfo.InvariantCulture, "struct_append(&{0}->Attributes, SRN_MID, SSTR_SIZE_S, \"FLOAT3,{1},{1},0.0\", empty_string, empty_string, empty_string, empty_string, empty_string, empty_string, empty_string)", tiling.AfterTilingFunctionName, tiling.TotalPartSize);
            }
            if (!string.IsNullOrEmpty(tiling.BeforeCellFunctionName))
            {
                beforeCellAttributes = string.Format(CultureInfo.InvariantCulture, "&{0}->Attributes", tiling.BeforeCellFunctionName);
                beforeCellAppend = string.Format(CultureInfo.InvariantCulture, "struct_append({0}, SRN_MID, SSTR_SET_S, \"{1}\", empty_string, empty_string, empty_string, empty_string, empty_string, empty_string, empty_string)", tiling.VariableName, tiling.BeforeCellFunctionName);
            }
            if (!string.IsNullOrEmpty(tiling.AfterCellFunctionName))
            {
                afterCellAttributes = string.Format(CultureInfo.InvariantCulture, "&{0}->Attributes", tiling.AfterCellFunctionName);
                afterCellAppend = string.Format(CultureInfo.InvariantCulture, "struct_append({0}, SRN_MID, SSTR_SET_S, \"{1}\", empty_string, empty_string, empty_string, empty_string, empty_string, empty_string, empty_string)", tiling.VariableName, tiling.AfterCellFunctionName);
            }
            // The XY table's template takes its offsets after the middles and its name after the
            // cells' hooks.
            bool withXYTable = tiling.XYTableIdentity != null;
            List<object> arguments = new List<object> { tiling.VariableName, suffix, lists[7].ToString(), lists[0].ToString(), lists[1].ToString() };
            if (withXYTable)
            {
                arguments.AddRange(new object[] { tiling.TilingGrid.XYTableXOffset, tiling.TilingGrid.XYTableYOffset });
            }
            arguments.AddRange(new object[] { tiling.BeforeTilingFunctionName, tiling.AfterTilingFunctionName, tiling.BeforeCellFunctionName, tiling.AfterCellFunctionName });
            if (withXYTable)
            {
                arguments.Add(tiling.XYTableIdentity.Name);
            }
            arguments.AddRange(new object[] { beforeTilingName, afterTilingName, beforeCellAttributes, afterCellAttributes, beforeTilingSize, beforeCellAppend, afterCellAppend, afterTilingSize, lists[2], lists[3], lists[4], lists[5], lists[8].ToString(), MJJ.DynamicUIData_Comment_EstimatedCycleTimeInSeconds, lists[6] });
            scanDocument.Scripts.Add(new ScanningScriptChunk(string.Format(CultureInfo.InvariantCulture, "hostJobProperties.script{0}{1}", tiling.VariableName, suffix), TilingScript(withXYTable, arguments.ToArray())));
        }

        /// <summary>
        /// The tiling script: the part's template (the XY table's when the tiling drives one) filled
        /// with the tiling's values.
        /// </summary>
        internal static string TilingScript(bool withXYTable, object[] arguments)
        {
            string template;
            using (StreamReader reader = new StreamReader(typeof(TilingCellDocumentBuilder).Assembly.GetManifestResourceStream(withXYTable ? "ScanMaster.Automation.Tiling.01.baf" : "ScanMaster.Automation.Tiling.baf")))
            {
                template = reader.ReadToEnd();
            }
            return string.Format(CultureInfo.InvariantCulture, template, arguments);
        }

        /// <summary>
        /// The cells' documents of a tiling: the contents its scan images give its cells (SectionShapesIntoCells), one
        /// document each (CreateCellDocuments), in the project's unit.
        /// </summary>
        internal static IList<ShapeDocument> GetCellDocuments(TilingAutomationObject tiling, IScanProjectContext context, ILaserVariableService laserVariableService, bool assignTrackingIds)
        {
            return CreateCellDocuments(SectionShapesIntoCells(tiling, context.ScanProject, laserVariableService, assignTrackingIds), context.ScanProject, laserVariableService);
        }

        /// <summary>
        /// A new tiling takes the tiling preference's initial grid, of its type: its columns and
        /// rows of cells laid out on the project's canvas (the grid box the canvas takes for the
        /// project's factors, about the origin), each cell its share of the canvas, the
        /// preference's percentage of it or the preference's size (in the application's unit) by
        /// the grid's mode, scanned in the default order; a mosaic takes that grid's lines. Each
        /// cell gets its document from the project, as a recalculation makes them.
        /// </summary>
        internal static void TakeInitialGrid(TilingAutomationObject tiling, ScanMasterDesigner.Framework.ApplicationPreference preference, IScanProjectContext context)
        {
            TilingGridBase initialGrid = preference.TilingPreferences.TilingGrid;
            CellGridInfo info = initialGrid.CellGridInfo;
            ProjectSettings settings = context.ScanProject.ProjectSettings;
            float canvasWidth = 2f * ScanMasterDesigner.Framework.Limit.MAX_BEAM_X / settings.XFactor * settings.DefaultUnit.CustomUnitsPerInch;
            float canvasHeight = 2f * ScanMasterDesigner.Framework.Limit.MAX_BEAM_Y / settings.YFactor * settings.DefaultUnit.CustomUnitsPerInch;
            float cellWidth = canvasWidth / info.Columns;
            float cellHeight = canvasHeight / info.Rows;
            if (info.Mode == TilingMode.PercentageOfFOV)
            {
                cellWidth = canvasWidth * info.CellWidthPercentage / 100f;
                cellHeight = canvasHeight * info.CellHeightPercentage / 100f;
            }
            else if (info.Mode == TilingMode.Value)
            {
                cellWidth = Ixtador.Framework.Unit.ConvertToUnits(preference.ApplicationDefaultUnit, settings.DefaultUnit, info.CellWidthValue);
                cellHeight = Ixtador.Framework.Unit.ConvertToUnits(preference.ApplicationDefaultUnit, settings.DefaultUnit, info.CellHeightValue);
            }
            RectangularCellTilingGrid grid = initialGrid is LinearCellTilingGrid ? new LinearCellTilingGrid() : new RectangularCellTilingGrid();
            grid.CellGridInfo = info.Clone();
            grid.SetDefiningPoints(new IxtadorPoint(-cellWidth * info.Columns / 2f, -cellHeight * info.Rows / 2f), info.Columns, info.Rows, cellWidth, cellHeight);
            grid.UpdateScanningOrder();
            tiling.TilingGrid = grid;
            if (initialGrid is MosaicCellTilingGrid)
            {
                tiling.TilingGrid = grid.ConvertToMosaic();
                tiling.TilingGrid.CellGridInfo = grid.CellGridInfo;
            }
            tiling.TilingGrid.TilingGridCellList = GetCellDocuments(tiling, context, null, false);
        }

        /// <summary>
        /// The cells of a rectangular grid are made from its lines; a mosaic has its own.
        /// </summary>
        internal static IList<IxtadorPolyline> GetCellPolygons(TilingGridBase grid)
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
