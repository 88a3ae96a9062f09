/*
 * Static helpers for tiling automation: they compute bounding boxes of shape documents while
 * leaving out one shape type, move a shared laser setting from a layer's shapes onto a layer, and
 * convert between a cell index and a row and column of a rectangular grid. They also reorder cell
 * documents into scan order, shift cell documents by per-cell offsets, read the selected cell's
 * shapes from an edit context, and join shapes. The largest part orders shapes for machining:
 * SortShapesDirectional and SortShapesByClosestPath turn shapes into PathOptimizerShapeDetail
 * entries through ShapePathHelper, order them with DirectionalOptimizer or PathOptimizer, append
 * the shapes that went to the remaining list, then reorder the points inside each DrillShape the
 * same way before adding each shape's Clone to the result. Every method declares its locals before
 * a try block and, on failure, hands the parameters and those locals to ErrorReporter and
 * rethrows.
 */
using A;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Drawing2D;
using System.Linq;
using Ixtador.Framework;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using ScanMaster.Data.Automation.Tiling;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Shapes;
using ScanMaster.Data.Util;
using ScanMaster.PropertyViewer;
using EncodedValues = global::A.ROK;
using EncodedStrings = global::A.QOK;
using ErrorReporter = global::A.QPK;
using ShapePathHelper = global::A.ShapeGeometryUtil;
using TilingCellDocumentBuilder = global::A.TilingCellDocumentBuilder;
using TilingEditContext = global::A.PartSizeTilingPanelVM;
using TilingCellSettings = global::A.IScanProjectContext;

namespace ScanMaster.Automation.Tiling
{
    /// <summary>
    /// All members are static, and the only field is a read-only string, so no call depends on an
    /// earlier one having run.
    /// </summary>
    public static class TilingUtil
    {
        /// <summary>
        /// Public, read-only and set once at type initialization from the EncodedStrings table.
        /// </summary>
        public static readonly string TilingCell_SourceStartingVertexPosition = EncodedStrings.A(253862);

        /// <summary>
        /// Reorders the drill points of a DrillShape in place. Any other shape type is left
        /// untouched. Points are sorted in their transformed position and stored back in the
        /// shape's untransformed coordinates.
        /// </summary>
        private static void SortDrillShapePointsDirectional(IxtadorShape shape, float sortTolerance, SortDirection direction)
        {
            // Locals are declared ahead of the try so the catch block can pass their last values
            // to ErrorReporter, including values set before the failure.
            DrillShape drillShape = null;
            Matrix matrix = null;
            List<PathOptimizerShapeDetail> detailList = null;
            IEnumerator<IxtadorDot> dotEnumerator = null;
            IxtadorDot dot = null;
            List<PathOptimizerShapeDetail>.Enumerator detailEnumerator = default(List<PathOptimizerShapeDetail>.Enumerator);
            IxtadorDot sortedDot = null;
            try
            {
                drillShape = shape as DrillShape;
                if (drillShape != null)
                {
                    // GetTransformedDrillDots reads this matrix before it is inverted in place
                    // below, so the dots must be built first; inverting earlier would sort the
                    // points in the wrong space.
                    matrix = DrillShapeSupportiveFunctions.GetTransformationMatrix(drillShape);
                    IList<IxtadorDot> transformedDots = GetTransformedDrillDots(drillShape, matrix);
                    detailList = new List<PathOptimizerShapeDetail>();
                    using (dotEnumerator = transformedDots.GetEnumerator())
                    {
                        while (dotEnumerator.MoveNext())
                        {
                            dot = dotEnumerator.Current;
                            // Each dot becomes a detail whose start and end points are both the
                            // dot's own position, so the optimizer treats it as a single point;
                            // the last argument is an encoded flag.
                            detailList.Add(new PathOptimizerShapeDetail(((IxtadorShape)dot).Clone(), new IxtadorPoint(dot.X, dot.Y), new IxtadorPoint(dot.X, dot.Y), EncodedValues.A(157714) != 0));
                        }
                    }
                    // Sort reorders detailList in place, and the loop below reads that order back;
                    // ReverseShape is supplied so the optimizer can reverse a shape.
                    DirectionalOptimizer.Sort(detailList, sortTolerance, direction, new Func<IxtadorShape, IxtadorShape>(ReverseShape));
                    // Inverting turns the forward transform into the map back to stored
                    // coordinates; a singular matrix, for example one with a zero scale on an
                    // axis, has no inverse, so Reset makes it the identity and the sorted points
                    // are stored at their transformed positions.
                    if (matrix.IsInvertible)
                    {
                        matrix.Invert();
                    }
                    else
                    {
                        matrix.Reset();
                    }
                    // The point list is cleared only after sorting has finished, so an exception
                    // thrown while building or sorting the details leaves the original points in
                    // place.
                    drillShape.DrillPointList.Clear();
                    using (detailEnumerator = detailList.GetEnumerator())
                    {
                        while (detailEnumerator.MoveNext())
                        {
                            sortedDot = (IxtadorDot)detailEnumerator.Current.Shape;
                            // A detail whose shape is not a IxtadorDot is skipped rather than added as
                            // a point.
                            if (sortedDot != null)
                            {
                                // TransformPoints works on a PointF array, so each point is
                                // wrapped in a one-element array and read back from index 0; Z is
                                // copied from the dot because the 2D matrix has no Z term.
                                System.Drawing.PointF[] rawPoint = new System.Drawing.PointF[] { new System.Drawing.PointF((float)sortedDot.X, (float)sortedDot.Y) };
                                matrix.TransformPoints(rawPoint);
                                drillShape.AddPoint(new IxtadorPoint(rawPoint[0].X, rawPoint[0].Y, sortedDot.Z));
                            }
                        }
                    }
                    // Matrix wraps a GDI+ resource, so it is disposed once the points have been
                    // written back.
                    matrix.Dispose();
                }
            }
            catch (Exception ex)
            {
                // throw; rethrows the same exception with its original stack trace, so callers see
                // the failure after it has been reported.
                ErrorReporter.H(ex, (object)shape, (object)sortTolerance, (object)direction, (object)drillShape, (object)matrix, (object)detailList, (object)dotEnumerator, (object)dot, (object)detailEnumerator, (object)sortedDot);
                throw;
            }
        }

        /// <summary>
        /// Follows the same steps as SortDrillShapePointsDirectional, but orders the transformed
        /// dots with SortShapesByClosestPath and forwards preserveGroups to it.
        /// SortShapesByClosestPath calls this method again for each shape it orders, including
        /// these dots, and the as-cast below returns at once for any shape that is not a
        /// DrillShape.
        /// </summary>
        private static void SortDrillShapePointsByClosestPath(IxtadorShape shape, bool preserveGroups)
        {
            DrillShape drillShape = null;
            Matrix matrix = null;
            List<IxtadorShape> dotShapes = null;
            IEnumerator<IxtadorDot> dotEnumerator = null;
            IxtadorDot dot = null;
            IEnumerator<IxtadorShape> sortedEnumerator = null;
            IxtadorDot sortedDot = null;
            try
            {
                drillShape = (shape as DrillShape);
                if (drillShape != null)
                {
                    matrix = DrillShapeSupportiveFunctions.GetTransformationMatrix(drillShape);
                    IList<IxtadorDot> transformedDots = GetTransformedDrillDots(drillShape, matrix);
                    dotShapes = new List<IxtadorShape>();
                    using (dotEnumerator = transformedDots.GetEnumerator())
                    {
                        while (dotEnumerator.MoveNext())
                        {
                            dot = dotEnumerator.Current;
                            dotShapes.Add(dot);
                        }
                    }
                    // The ordered shapes are still in transformed space; the inverted matrix below
                    // maps each one back before it is stored as a drill point.
                    IList<IxtadorShape> sortedShapes = SortShapesByClosestPath(dotShapes, preserveGroups);
                    if (matrix.IsInvertible)
                    {
                        matrix.Invert();
                    }
                    else
                    {
                        matrix.Reset();
                    }
                    // As in the directional variant, the stored points are replaced only after the
                    // order has been computed.
                    drillShape.DrillPointList.Clear();
                    using (sortedEnumerator = sortedShapes.GetEnumerator())
                    {
                        while (sortedEnumerator.MoveNext())
                        {
                            sortedDot = (IxtadorDot)sortedEnumerator.Current;
                            if (sortedDot != null)
                            {
                                System.Drawing.PointF[] rawPoint = new System.Drawing.PointF[] { new System.Drawing.PointF((float)sortedDot.X, (float)sortedDot.Y) };
                                matrix.TransformPoints(rawPoint);
                                drillShape.AddPoint(new IxtadorPoint(rawPoint[0].X, rawPoint[0].Y, sortedDot.Z));
                            }
                        }
                    }
                    matrix.Dispose();
                }
            }
            catch (Exception ex)
            {
                ErrorReporter.E(ex, (object)shape, (object)preserveGroups, (object)drillShape, (object)matrix, (object)dotShapes, (object)dotEnumerator, (object)dot, (object)sortedEnumerator, (object)sortedDot);
                throw;
            }
        }

        /// <summary>
        /// Wraps ShapePathHelper.ReverseShape as a Func that DirectionalOptimizer.Sort can call,
        /// adding error reporting around it.
        /// </summary>
        private static IxtadorShape ReverseShape(IxtadorShape shape)
        {
            try
            {
                return ShapePathHelper.ReverseShape(shape);
            }
            catch (Exception ex)
            {
                ErrorReporter.A(ex, (object)shape);
                throw;
            }
        }

        /// <summary>
        /// Applies the affine part of the matrix to every drill point: x' = m11*x + m21*y + offsetX
        /// and y' = m12*x + m22*y + offsetY, with Z copied unchanged. Example: with m11 = m22 = 1,
        /// m12 = m21 = 0 and an offset of (5, -2), the point (10, 3) becomes (15, 1).
        /// </summary>
        private static IList<IxtadorDot> GetTransformedDrillDots(DrillShape drillShape, Matrix matrix)
        {
            // The six affine values are read once into floats and reused for every point;
            // Matrix.Elements builds a new array on each read.
            float m11 = 0f;
            float m12 = 0f;
            float m21 = 0f;
            float m22 = 0f;
            float offsetX = 0f;
            float offsetY = 0f;
            List<IxtadorDot> dotList = null;
            List<DrillPoint>.Enumerator enumerator = default(List<DrillPoint>.Enumerator);
            DrillPoint current = default(DrillPoint);
            IxtadorDot ixtadorDot = null;
            float transformedX = 0f;
            float transformedY = 0f;
            try
            {
                m11 = matrix.Elements[EncodedValues.A(157718)];
                m12 = matrix.Elements[EncodedValues.A(157722)];
                m21 = matrix.Elements[EncodedValues.A(157726)];
                m22 = matrix.Elements[EncodedValues.A(157730)];
                offsetX = matrix.OffsetX;
                offsetY = matrix.OffsetY;
                // ToList takes a snapshot of DrillPointList, so the loop walks a separate list;
                // the source list is cleared later only by the callers.
                List<DrillPoint> drillPoints = drillShape.DrillPointList.ToList();
                dotList = new List<IxtadorDot>();
                using (enumerator = drillPoints.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        current = enumerator.Current;
                        // The factory call with an encoded type value must return an IxtadorDot,
                        // or the cast throws; each drill point gets its own new dot.
                        ixtadorDot = (IxtadorDot)ShapeFactory.CreateShape((IxtadorShapeType)EncodedValues.A(157734));
                        transformedX = m11 * current.X + m21 * current.Y + offsetX;
                        transformedY = m12 * current.X + m22 * current.Y + offsetY;
                        ixtadorDot.X = transformedX;
                        ixtadorDot.Y = transformedY;
                        ixtadorDot.Z = current.Z;
                        dotList.Add(ixtadorDot);
                    }
                }
                return dotList;
            }
            catch (Exception ex)
            {
                // The locals are packed into one object array at encoded positions and passed to
                // the reporter as a single argument.
                object[] obj = new object[EncodedValues.A(157738)];
                obj[EncodedValues.A(157742)] = drillShape;
                obj[EncodedValues.A(157746)] = matrix;
                obj[EncodedValues.A(157750)] = m11;
                obj[EncodedValues.A(157754)] = m12;
                obj[EncodedValues.A(157758)] = m21;
                obj[EncodedValues.A(157762)] = m22;
                obj[EncodedValues.A(157766)] = offsetX;
                obj[EncodedValues.A(157770)] = offsetY;
                obj[EncodedValues.A(157774)] = dotList;
                obj[EncodedValues.A(157778)] = enumerator;
                obj[EncodedValues.A(157782)] = current;
                obj[EncodedValues.A(157786)] = ixtadorDot;
                obj[EncodedValues.A(157790)] = transformedX;
                obj[EncodedValues.A(157794)] = transformedY;
                ErrorReporter.A(ex, obj);
                throw;
            }
        }

        /// <summary>
        /// Two passes over the document: the first stops at the first shape of one encoded type,
        /// and only if such a shape exists does the second collect every shape of a different type
        /// and measure them with ShapeUtil.Boundary. When no such shape exists, the document's own
        /// DocumentBoundingBox is returned in place of the new rectangle.
        /// </summary>
        public static IxtadorRectangle CalculateBoundingBoxForFilteredShapes(ShapeDocument shapeDocument)
        {
            IxtadorRectangle ixtadorRectangle = null;
            IEnumerator<IxtadorShape> enumerator = null;
            bool hasFilteredShapeType = false;
            List<IxtadorShape> filteredShapes = null;
            try
            {
                ixtadorRectangle = new IxtadorRectangle();
                enumerator = shapeDocument.GetEnumerator();
                hasFilteredShapeType = (EncodedValues.A(157798) != 0);
                filteredShapes = new List<IxtadorShape>();
                while (enumerator.MoveNext())
                {
                    if ((int)enumerator.Current.ShapeType == EncodedValues.A(157802))
                    {
                        hasFilteredShapeType = (EncodedValues.A(157806) != 0);
                        break;
                    }
                }
                // A fresh enumerator is needed because the first pass may have stopped partway
                // through the document.
                enumerator = shapeDocument.GetEnumerator();
                if (hasFilteredShapeType)
                {
                    while (enumerator.MoveNext())
                    {
                        if ((int)enumerator.Current.ShapeType != EncodedValues.A(157810))
                        {
                            filteredShapes.Add(enumerator.Current);
                        }
                    }
                    // Boundary fills ixtadorRectangle in place, so the rectangle created at the
                    // start is the one returned on this branch.
                    ShapeUtil.Boundary((IEnumerable<IxtadorShape>)filteredShapes, ixtadorRectangle);
                }
                else
                {
                    ixtadorRectangle = shapeDocument.DocumentBoundingBox;
                }
                return ixtadorRectangle;
            }
            catch (Exception ex)
            {
                ErrorReporter.C(ex, (object)shapeDocument, (object)ixtadorRectangle, (object)enumerator, (object)hasFilteredShapeType, (object)filteredShapes);
                throw;
            }
        }

        /// <summary>
        /// Runs the same two-pass scan as CalculateBoundingBoxForFilteredShapes against its own
        /// encoded type, but both branches measure with BoundaryWithoutShapeFlags and shapeFlags,
        /// so the result is always the rectangle created at the start and filled by ShapeUtil.
        /// </summary>
        public static IxtadorRectangle CalculateBoundingBoxForFilteredShapesWithoutShapeFlags(ShapeDocument shapeDocument, IxtadorShapeFlags shapeFlags)
        {
            IxtadorRectangle ixtadorRectangle = null;
            IEnumerator<IxtadorShape> enumerator = null;
            bool hasFilteredShapeType = false;
            List<IxtadorShape> filteredShapes = null;
            try
            {
                ixtadorRectangle = new IxtadorRectangle();
                enumerator = shapeDocument.GetEnumerator();
                hasFilteredShapeType = (EncodedValues.A(157814) != 0);
                filteredShapes = new List<IxtadorShape>();
                while (enumerator.MoveNext())
                {
                    if ((int)enumerator.Current.ShapeType == EncodedValues.A(157818))
                    {
                        hasFilteredShapeType = (EncodedValues.A(157822) != 0);
                        break;
                    }
                }
                // The enumerator is restarted because the first pass can break early.
                enumerator = shapeDocument.GetEnumerator();
                if (hasFilteredShapeType)
                {
                    while (enumerator.MoveNext())
                    {
                        if ((int)enumerator.Current.ShapeType != EncodedValues.A(157826))
                        {
                            filteredShapes.Add(enumerator.Current);
                        }
                    }
                    ShapeUtil.BoundaryWithoutShapeFlags((IEnumerable<IxtadorShape>)filteredShapes, shapeFlags, ixtadorRectangle);
                }
                else
                {
                    // No shape of the filtered type was found, so the whole document is passed as
                    // the shape sequence.
                    ShapeUtil.BoundaryWithoutShapeFlags(shapeDocument, shapeFlags, ixtadorRectangle);
                }
                return ixtadorRectangle;
            }
            catch (Exception ex)
            {
                ErrorReporter.F(ex, (object)shapeDocument, (object)shapeFlags, (object)ixtadorRectangle, (object)enumerator, (object)hasFilteredShapeType, (object)filteredShapes);
                throw;
            }
        }

        /// <summary>
        /// Checks whether all shapes in one layer carry the same laser properties as the first
        /// shape. If they do, each shape's own setting is set to null and the result of Clone on
        /// the first shape's properties is set on a layer instead. Any mismatch, a null document, a
        /// layer count other than the encoded value, or too few shapes leaves everything unchanged.
        /// </summary>
        public static void UpdateShapeDocumentLaserProperties(ShapeDocument shapeDocument)
        {
            IList<IxtadorShape> shapeList = null;
            bool allEqual = default(bool);
            LaserProperties firstLaserProperties = null;
            IEnumerator<IxtadorShape> enumerator = null;
            LaserProperties shapeLaserProperties = null;
            try
            {
                if (shapeDocument != null)
                {
                    // The merge is attempted only when the layer count equals an encoded value and
                    // the chosen layer's shape count exceeds another encoded value; other
                    // documents pass through untouched.
                    if (shapeDocument.LayerList.Count == EncodedValues.A(157830))
                    {
                        shapeList = shapeDocument.LayerList[EncodedValues.A(157834)].ShapeList;
                        if (shapeList.Count > EncodedValues.A(157838))
                        {
                            allEqual = (EncodedValues.A(157842) != 0);
                            // The first shape's properties are the reference that every shape in
                            // the list is compared with.
                            firstLaserProperties = LaserPropertiesUtilityFunctions.GetShapeLaserProperties(shapeList[EncodedValues.A(157846)]);
                            using (enumerator = shapeList.GetEnumerator())
                            {
                                while (enumerator.MoveNext())
                                {
                                    shapeLaserProperties = LaserPropertiesUtilityFunctions.GetShapeLaserProperties(enumerator.Current);
                                    if (!((LaserPropertyBase)firstLaserProperties).AreEqualLaserProperties((LaserPropertyBase)shapeLaserProperties))
                                    {
                                        allEqual = (EncodedValues.A(157850) != 0);
                                        // One mismatch is enough to abandon the merge, so the loop
                                        // stops at the first one.
                                        break;
                                    }
                                }
                            }
                            if (allEqual)
                            {
                                // The shape-level settings are cleared before the layer is set;
                                // the layer receives the result of Clone rather than the object
                                // read from the first shape.
                                using (enumerator = shapeList.GetEnumerator())
                                {
                                    while (enumerator.MoveNext())
                                    {
                                        LaserPropertiesUtilityFunctions.SetShapeLaserProperties(enumerator.Current, (LaserProperties)null);
                                    }
                                }
                                LaserPropertiesUtilityFunctions.SetLayerLaserProperties(shapeDocument.LayerList[EncodedValues.A(157854)], firstLaserProperties.Clone());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorReporter.F(ex, (object)shapeDocument, (object)shapeList, (object)allEqual, (object)firstLaserProperties, (object)enumerator, (object)shapeLaserProperties);
                throw;
            }
        }

        /// <summary>
        /// Treats the grid as filled column by column, with d = YPositions.Count minus an encoded
        /// constant cells per column: the column is cellIndex / d and the row is cellIndex % d.
        /// Example: d = 3 and cellIndex 7 give columnIndex 2 and rowIndex 1. When d is 0, the
        /// integer division throws DivideByZeroException, which is reported and rethrown. The ref
        /// parameters are assigned only when both lines succeed.
        /// </summary>
        public static void FindRowColumnIndex(RectangularCellTilingGrid tilingGrid, int cellIndex, ref int rowIndex, ref int columnIndex)
        {
            try
            {
                columnIndex = cellIndex / (tilingGrid.YPositions.Count - EncodedValues.A(157858));
                rowIndex = cellIndex % (tilingGrid.YPositions.Count - EncodedValues.A(157862));
            }
            catch (Exception ex)
            {
                ErrorReporter.E(ex, (object)tilingGrid, (object)cellIndex, (object)rowIndex, (object)columnIndex);
                throw;
            }
        }

        /// <summary>
        /// Computes columnIndex * d + rowIndex, with d taken from YPositions.Count minus its own
        /// encoded constant; when that constant matches the one in FindRowColumnIndex, the two
        /// round-trip, for example column 2 and row 1 with d = 3 give 2 * 3 + 1 = 7.
        /// </summary>
        public static int FindCellIndex(RectangularCellTilingGrid tilingGrid, int rowIndex, int columnIndex)
        {
            try
            {
                return columnIndex * (tilingGrid.YPositions.Count - EncodedValues.A(157866)) + rowIndex;
            }
            catch (Exception ex)
            {
                ErrorReporter.B(ex, (object)tilingGrid, (object)rowIndex, (object)columnIndex);
                throw;
            }
        }

        /// <summary>
        /// Returns the cell documents from GetClonedShapeDocumentList, placed at the slots that the
        /// grid's scan order gives them. The result is null when the grid has too few cells, when
        /// its type matches neither branch, or when the grid has no scan order. Slots that the
        /// order never names stay null, and an order entry outside the list's range throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal static IList<ShapeDocument> GetScanOrderedCellDocuments(TilingAutomationObject tilingAutomationObject)
        {
            TilingGridBase tilingGrid = null;
            List<ShapeDocument> orderedDocuments = null;
            IList<ShapeDocument> clonedShapeDocumentList = null;
            RectangularCellTilingGrid cellTilingGrid = null;
            int[][] tileScanningOrder = null;
            List<int> scanningOrderList = null;
            List<ShapeDocument> rectangularDocuments = null;
            int sourceIndex = 0;
            int fillIndex = 0;
            List<int>.Enumerator enumerator = default(List<int>.Enumerator);
            int cellIndex = 0;
            Collection<int> scanningOrder = null;
            List<ShapeDocument> mosaicDocuments = null;
            int mosaicSourceIndex = 0;
            int mosaicFillIndex = 0;
            IEnumerator<int> mosaicEnumerator = null;
            int mosaicCellIndex = 0;
            try
            {
                tilingGrid = tilingAutomationObject.TilingGrid;
                orderedDocuments = null;
                if (tilingGrid.TilingGridCellList.Count > EncodedValues.A(157870))
                {
                    clonedShapeDocumentList = GetClonedShapeDocumentList(tilingGrid.TilingGridCellList);
                    // Both grid types accepted here are handled through RectangularCellTilingGrid
                    // and its tile scanning order.
                    if (tilingGrid.TilingGridType == TilingGridType.RectangularCell || tilingGrid.TilingGridType == (TilingGridType)EncodedValues.A(157874))
                    {
                        cellTilingGrid = (tilingGrid as RectangularCellTilingGrid);
                        tileScanningOrder = cellTilingGrid.GetTileScanningOrder();
                        if (tileScanningOrder != null)
                        {
                            // GetScanningOrderAsList flattens the two-dimensional order using row
                            // and column counts taken from YPositions and XPositions, each reduced
                            // by an encoded constant.
                            scanningOrderList = new List<int>(CellScanInfo.GetScanningOrderAsList(tileScanningOrder, cellTilingGrid.YPositions.Count - EncodedValues.A(157878), cellTilingGrid.XPositions.Count - EncodedValues.A(157882)));
                            rectangularDocuments = new List<ShapeDocument>();
                            // Filling with nulls first creates slots that the indexed assignments
                            // below can write to in any order.
                            for (fillIndex = EncodedValues.A(157886); fillIndex < clonedShapeDocumentList.Count; fillIndex += EncodedValues.A(157890))
                            {
                                rectangularDocuments.Add(null);
                            }
                            sourceIndex = EncodedValues.A(157894);
                            using (enumerator = scanningOrderList.GetEnumerator())
                            {
                                while (enumerator.MoveNext())
                                {
                                    cellIndex = enumerator.Current;
                                    // Each scan-order entry names the slot for the next document
                                    // in source order; for example, with documents A, B and C
                                    // taken in that order and an order of [2, 0, 1], the slots end
                                    // as [B, C, A].
                                    rectangularDocuments[cellIndex] = clonedShapeDocumentList[sourceIndex];
                                    sourceIndex += EncodedValues.A(157898);
                                }
                            }
                            orderedDocuments = rectangularDocuments;
                        }
                    }
                    else if (tilingGrid.TilingGridType == (TilingGridType)EncodedValues.A(157902))
                    {
                        // This branch reads the grid as a MosaicCellTilingGrid and uses its
                        // ScanningOrder collection directly, with no flattening step.
                        scanningOrder = (tilingGrid as MosaicCellTilingGrid).ScanningOrder;
                        if (scanningOrder != null)
                        {
                            mosaicDocuments = new List<ShapeDocument>();
                            for (mosaicFillIndex = EncodedValues.A(157906); mosaicFillIndex < clonedShapeDocumentList.Count; mosaicFillIndex += EncodedValues.A(157910))
                            {
                                mosaicDocuments.Add(null);
                            }
                            mosaicSourceIndex = EncodedValues.A(157914);
                            using (mosaicEnumerator = scanningOrder.GetEnumerator())
                            {
                                while (mosaicEnumerator.MoveNext())
                                {
                                    mosaicCellIndex = mosaicEnumerator.Current;
                                    // The slots are filled as in the rectangular branch, so an
                                    // order entry names the slot for the next document in source
                                    // order.
                                    mosaicDocuments[mosaicCellIndex] = clonedShapeDocumentList[mosaicSourceIndex];
                                    mosaicSourceIndex += EncodedValues.A(157918);
                                }
                            }
                            orderedDocuments = mosaicDocuments;
                        }
                    }
                }
                return orderedDocuments;
            }
            catch (Exception ex)
            {
                object[] obj = new object[EncodedValues.A(157922)];
                obj[EncodedValues.A(157926)] = tilingAutomationObject;
                obj[EncodedValues.A(157930)] = tilingGrid;
                obj[EncodedValues.A(157934)] = orderedDocuments;
                obj[EncodedValues.A(157938)] = clonedShapeDocumentList;
                obj[EncodedValues.A(157942)] = cellTilingGrid;
                obj[EncodedValues.A(157946)] = tileScanningOrder;
                obj[EncodedValues.A(157950)] = scanningOrderList;
                obj[EncodedValues.A(157954)] = rectangularDocuments;
                obj[EncodedValues.A(157958)] = sourceIndex;
                obj[EncodedValues.A(157962)] = fillIndex;
                obj[EncodedValues.A(157966)] = enumerator;
                obj[EncodedValues.A(157970)] = cellIndex;
                obj[EncodedValues.A(157974)] = scanningOrder;
                obj[EncodedValues.A(157978)] = mosaicDocuments;
                obj[EncodedValues.A(157982)] = mosaicSourceIndex;
                obj[EncodedValues.A(157986)] = mosaicFillIndex;
                obj[EncodedValues.A(157990)] = mosaicEnumerator;
                obj[EncodedValues.A(157994)] = mosaicCellIndex;
                ErrorReporter.A(ex, obj);
                throw;
            }
        }

        /// <summary>
        /// Builds the cell documents through TilingCellDocumentBuilder, then calls Move on every
        /// shape of document i with the negated xOffsets[i] and yOffsets[i]. For example, offsets
        /// of 20 and 5 lead to Move(-20, -5) on each shape of that document. Both offset lists must
        /// have an entry for every document, or the indexer throws.
        /// </summary>
        internal static IList<ShapeDocument> GetCellDocumentsMovedToOrigin(TilingAutomationObject tilingAutomationObject, TilingCellSettings cellSettings, ILaserVariableService laserVariableService, List<float> xOffsets, List<float> yOffsets, bool optionEnabled)
        {
            IList<ShapeDocument> documentList = null;
            float offsetX = 0f;
            float offsetY = 0f;
            int index = 0;
            IEnumerator<IxtadorShape> enumerator = null;
            try
            {
                documentList = TilingCellDocumentBuilder.GetCellDocuments(tilingAutomationObject, cellSettings, laserVariableService, optionEnabled);
                // These starting values from EncodedValues.esw are overwritten on each pass and
                // appear only in an error report raised before the first pass.
                offsetX = EncodedValues.esw(157998);
                offsetY = EncodedValues.esw(158002);
                index = EncodedValues.A(158006);
                while (index < documentList.Count)
                {
                    offsetX = xOffsets[index];
                    offsetY = yOffsets[index];
                    enumerator = documentList[index].GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        enumerator.Current.Move(0f - offsetX, 0f - offsetY);
                    }
                    index += EncodedValues.A(158010);
                }
                return documentList;
            }
            catch (Exception ex)
            {
                object[] obj = new object[EncodedValues.A(158014)];
                obj[EncodedValues.A(158018)] = tilingAutomationObject;
                obj[EncodedValues.A(158022)] = cellSettings;
                obj[EncodedValues.A(158026)] = laserVariableService;
                obj[EncodedValues.A(158030)] = xOffsets;
                obj[EncodedValues.A(158034)] = yOffsets;
                obj[EncodedValues.A(158038)] = optionEnabled;
                obj[EncodedValues.A(158042)] = documentList;
                obj[EncodedValues.A(158046)] = offsetX;
                obj[EncodedValues.A(158050)] = offsetY;
                obj[EncodedValues.A(158054)] = index;
                obj[EncodedValues.A(158058)] = enumerator;
                ErrorReporter.A(ex, obj);
                throw;
            }
        }

        /// <summary>
        /// A null document gives an empty list rather than an exception; otherwise shapes are
        /// listed in the order the document's enumerator yields them.
        /// </summary>
        internal static IList<IxtadorShape> GetShapeList(ShapeDocument document)
        {
            List<IxtadorShape> list = null;
            IEnumerator<IxtadorShape> enumerator = null;
            try
            {
                list = new List<IxtadorShape>();
                if (document != null)
                {
                    enumerator = document.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        list.Add(enumerator.Current);
                    }
                }
                return list;
            }
            catch (Exception ex)
            {
                ErrorReporter.B(ex, (object)document, (object)list, (object)enumerator);
                throw;
            }
        }

        /// <summary>
        /// Appends the selected cell's shapes to the caller's list without clearing it first, and
        /// returns that cell's document. When the grid is synchronized with scan images, or no cell
        /// is selected, nothing is added and null is returned.
        /// </summary>
        internal static ShapeDocument GetSelectedCellShapesIfNotSynchronized(TilingEditContext editContext, IList<IxtadorShape> shapes)
        {
            ShapeDocument shapeDocument = null;
            IEnumerator<IxtadorShape> enumerator = null;
            try
            {
				shapeDocument = null;
				if (!editContext.TilingAutomationObject.TilingGrid.IsSynchronizedWithScanImages)
				{
					if (editContext.CellEditingVM.SelectedCellData != null)
					{
						shapeDocument = editContext.CellEditingVM.SelectedCellData.Document;
						if (shapeDocument != null)
						{
							enumerator = shapeDocument.GetEnumerator();
							while (enumerator.MoveNext())
							{
								shapes.Add(enumerator.Current);
							}
						}
					}
				}
				return shapeDocument;
            }
            catch (Exception ex)
            {
                ErrorReporter.E(ex, (object)editContext, (object)shapes, (object)shapeDocument, (object)enumerator);
                throw;
            }
        }

		/// <summary>
		/// Unlike GetSelectedCellShapesIfNotSynchronized, this does not consult the grid's
		/// synchronization flag; shapes are appended whenever a cell with a document is selected.
		/// </summary>
		internal static ShapeDocument GetSelectedCellShapes(TilingEditContext editContext, IList<IxtadorShape> shapes)
        {
            ShapeDocument shapeDocument = null;
            IEnumerator<IxtadorShape> enumerator = null;
            try
            {
				shapeDocument = null;
				TilingGridBase tilingGrid = editContext.TilingAutomationObject.TilingGrid;
				if (editContext.CellEditingVM.SelectedCellData != null)
				{
					shapeDocument = editContext.CellEditingVM.SelectedCellData.Document;
					if (shapeDocument != null)
					{
						enumerator = shapeDocument.GetEnumerator();
						while (enumerator.MoveNext())
						{
							shapes.Add(enumerator.Current);
						}
					}
				}
				return shapeDocument;
            }
            catch (Exception ex)
            {
                ErrorReporter.E(ex, (object)editContext, (object)shapes, (object)shapeDocument, (object)enumerator);
                throw;
            }
        }

        /// <summary>
        /// When the grid is synchronized with scan images, the caller receives a new empty list;
        /// otherwise it receives the grid's TilingGridCellList object itself.
        /// </summary>
        internal static IList<ShapeDocument> GetCellDocumentListIfNotSynchronized(TilingEditContext editContext)
        {
            IList<ShapeDocument> list = null;
            TilingGridBase tilingGrid = null;
            try
            {
                list = (IList<ShapeDocument>)new List<ShapeDocument>();
                tilingGrid = editContext.TilingAutomationObject.TilingGrid;
                if (!tilingGrid.IsSynchronizedWithScanImages)
                {
                    list = tilingGrid.TilingGridCellList;
                }
                return list;
            }
            catch (Exception ex)
            {
                ErrorReporter.B(ex, (object)editContext, (object)list, (object)tilingGrid);
                throw;
            }
        }

        /// <summary>
        /// Returns TilingGridCellList without the synchronization check made by
        /// GetCellDocumentListIfNotSynchronized.
        /// </summary>
        internal static IList<ShapeDocument> GetCellDocumentList(TilingEditContext editContext)
        {
            try
            {
                return editContext.TilingAutomationObject.TilingGrid.TilingGridCellList;
            }
            catch (Exception ex)
            {
                ErrorReporter.A(ex, (object)editContext);
                throw;
            }
        }

        /// <summary>
        /// Orders shapes by direction. The Clone of each input shape is collected into details, the
        /// details are sorted by DirectionalOptimizer, and when preserveGroups is false the members
        /// inside group details are sorted too. The shapes placed in remainingShapes are appended
        /// unsorted after the sorted ones. Each resulting shape then has its drill points sorted
        /// the same way before its Clone goes into the returned list.
        /// </summary>
        internal static IList<IxtadorShape> SortShapesDirectional(IList<IxtadorShape> shapes, bool preserveGroups, float sortTolerance, SortDirection direction)
        {
            List<PathOptimizerShapeDetail> detailList = null;
            IList<IxtadorShape> remainingShapes = null;
            IList<IxtadorShape> orderedShapes = null;
            IList<IxtadorShape> resultShapes = null;
            Unit unit = null;
            int boundaryIndex = 0;
            IEnumerator<IxtadorShape> enumerator = null;
            IxtadorRectangle ixtadorRectangle = null;
            PathOptimizerShapeDetail pathOptimizerShapeDetail = default(PathOptimizerShapeDetail);
            int detailIndex = 0;
            IxtadorShape remainingShape = null;
            IxtadorShape orderedShape = null;
            try
            {
                detailList = new List<PathOptimizerShapeDetail>();
                remainingShapes = new List<IxtadorShape>();
                orderedShapes = new List<IxtadorShape>();
                resultShapes = new List<IxtadorShape>();
                // One Unit of an encoded type is built here and shared by every
                // CollectPathOptimizerDetails call and by SortGroupShapes.
                unit = new Unit((UnitType)EncodedValues.A(158062));
                // boundaryIndex carries over between input shapes, so after each collection step
                // only the newly added details get their corners computed.
                boundaryIndex = EncodedValues.A(158066);
                using (enumerator = shapes.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        ShapePathHelper.CollectPathOptimizerDetails(enumerator.Current.Clone(), unit, preserveGroups, detailList, remainingShapes);
                        while (boundaryIndex < detailList.Count)
                        {
                            ixtadorRectangle = new IxtadorRectangle();
                            pathOptimizerShapeDetail = detailList[boundaryIndex];
                            // Corners are replaced only when Boundary reports success; otherwise
                            // the detail keeps the corners it already had.
                            if (ShapeUtil.Boundary(new List<IxtadorShape>
                            {
                                pathOptimizerShapeDetail.Shape
                            }, ixtadorRectangle))
                            {
                                pathOptimizerShapeDetail.LowerLeft = ixtadorRectangle.LowerLeftPoint;
                                pathOptimizerShapeDetail.UpperRight = ixtadorRectangle.UpperRightPoint;
                            }
                            boundaryIndex += EncodedValues.A(158070);
                        }
                    }
                }
                // The top-level order is fixed first; SortGroupShapes then reorders the members
                // inside each group without moving the groups in detailList.
                DirectionalOptimizer.Sort(detailList, sortTolerance, direction, new Func<IxtadorShape, IxtadorShape>(ReverseShape));
                if (!preserveGroups)
                {
                    SortGroupShapes(detailList, direction, sortTolerance, unit);
                }
                detailIndex = EncodedValues.A(158074);
                while (detailIndex < detailList.Count)
                {
                    orderedShapes.Add(detailList[detailIndex].Shape);
                    detailIndex += EncodedValues.A(158078);
                }
                // Shapes that went to remainingShapes are placed after all the sorted ones, in the
                // order they were collected.
                using (enumerator = remainingShapes.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        remainingShape = enumerator.Current;
                        orderedShapes.Add(remainingShape);
                    }
                }
                // The drill points are reordered in place before Clone is called, so the shape
                // added to the result carries the new point order.
                using (enumerator = orderedShapes.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        orderedShape = enumerator.Current;
                        SortDrillShapePointsDirectional(orderedShape, sortTolerance, direction);
                        resultShapes.Add(orderedShape.Clone());
                    }
                }
                return resultShapes;
            }
            catch (Exception ex)
            {
                object[] obj = new object[EncodedValues.A(158082)];
                obj[EncodedValues.A(158086)] = shapes;
                obj[EncodedValues.A(158090)] = preserveGroups;
                obj[EncodedValues.A(158094)] = sortTolerance;
                obj[EncodedValues.A(158098)] = direction;
                obj[EncodedValues.A(158102)] = detailList;
                obj[EncodedValues.A(158106)] = remainingShapes;
                obj[EncodedValues.A(158110)] = orderedShapes;
                obj[EncodedValues.A(158114)] = resultShapes;
                obj[EncodedValues.A(158118)] = unit;
                obj[EncodedValues.A(158122)] = boundaryIndex;
                obj[EncodedValues.A(158126)] = enumerator;
                obj[EncodedValues.A(158130)] = ixtadorRectangle;
                obj[EncodedValues.A(158134)] = pathOptimizerShapeDetail;
                obj[EncodedValues.A(158138)] = detailIndex;
                obj[EncodedValues.A(158142)] = remainingShape;
                obj[EncodedValues.A(158146)] = orderedShape;
                ErrorReporter.A(ex, obj);
                throw;
            }
        }

        /// <summary>
        /// Walks the sorted details and passes those whose shape type equals an encoded value to
        /// SortGroupShape, which casts each of them to IxtadorGroup.
        /// </summary>
        private static void SortGroupShapes(List<PathOptimizerShapeDetail> detailList, SortDirection direction, float sortTolerance, Unit unit)
        {
            List<PathOptimizerShapeDetail>.Enumerator enumerator = default(List<PathOptimizerShapeDetail>.Enumerator);
            PathOptimizerShapeDetail current = default(PathOptimizerShapeDetail);
            try
            {
                using (enumerator = detailList.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        current = enumerator.Current;
                        if ((int)current.Shape.ShapeType == EncodedValues.A(158150))
                        {
                            SortGroupShape(current, direction, sortTolerance, unit);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorReporter.F(ex, (object)detailList, (object)direction, (object)sortTolerance, (object)unit, (object)enumerator, (object)current);
                throw;
            }
        }

        /// <summary>
        /// Sorts one group's members with the steps of SortShapesDirectional, using an encoded
        /// preserveGroups flag and without the corner-filling step. It then replaces the contents
        /// of the group's ShapeList, so the change is made to the group held by groupDetail. The
        /// method does not call SortGroupShapes again.
        /// </summary>
        private static void SortGroupShape(PathOptimizerShapeDetail groupDetail, SortDirection direction, float sortTolerance, Unit unit)
        {
            List<PathOptimizerShapeDetail> detailList = null;
            IList<IxtadorShape> remainingShapes = null;
            IList<IxtadorShape> orderedShapes = null;
            IxtadorGroup ixtadorGroup = null;
            IEnumerator<IxtadorShape> enumerator = null;
            int detailIndex = 0;
            IxtadorShape remainingShape = null;
            IxtadorShape orderedShape = null;
            try
            {
                detailList = new List<PathOptimizerShapeDetail>();
                remainingShapes = new List<IxtadorShape>();
                orderedShapes = new List<IxtadorShape>();
                ixtadorGroup = (IxtadorGroup)groupDetail.Shape;
                using (enumerator = ixtadorGroup.ShapeList.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        ShapePathHelper.CollectPathOptimizerDetails(enumerator.Current.Clone(), unit, EncodedValues.A(158154) != 0, detailList, remainingShapes);
                    }
                }
                DirectionalOptimizer.Sort(detailList, sortTolerance, direction, new Func<IxtadorShape, IxtadorShape>(ReverseShape));
                for (detailIndex = EncodedValues.A(158158); detailIndex < detailList.Count; detailIndex += EncodedValues.A(158162))
                {
                    orderedShapes.Add(detailList[detailIndex].Shape);
                }
                using (enumerator = remainingShapes.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        remainingShape = enumerator.Current;
                        orderedShapes.Add(remainingShape);
                    }
                }
                // The group's list is cleared only after orderedShapes holds every member; the
                // entries added back are the Clone of each member after its drill points have been
                // sorted.
                ixtadorGroup.ShapeList.Clear();
                using (enumerator = orderedShapes.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        orderedShape = enumerator.Current;
                        SortDrillShapePointsDirectional(orderedShape, sortTolerance, direction);
                        ixtadorGroup.ShapeList.Add(orderedShape.Clone());
                    }
                }
            }
            catch (Exception ex)
            {
                object[] obj = new object[EncodedValues.A(158166)];
                obj[EncodedValues.A(158170)] = groupDetail;
                obj[EncodedValues.A(158174)] = direction;
                obj[EncodedValues.A(158178)] = sortTolerance;
                obj[EncodedValues.A(158182)] = unit;
                obj[EncodedValues.A(158186)] = detailList;
                obj[EncodedValues.A(158190)] = remainingShapes;
                obj[EncodedValues.A(158194)] = orderedShapes;
                obj[EncodedValues.A(158198)] = ixtadorGroup;
                obj[EncodedValues.A(158202)] = enumerator;
                obj[EncodedValues.A(158206)] = detailIndex;
                obj[EncodedValues.A(158210)] = remainingShape;
                obj[EncodedValues.A(158214)] = orderedShape;
                ErrorReporter.A(ex, obj);
                throw;
            }
        }

        /// <summary>
        /// Orders shapes along the path that PathOptimizer.FindClosestPath computes. Unlike
        /// SortShapesDirectional, the input shapes are collected without cloning, there is no
        /// corner-filling step, and group members are not sorted separately. Shapes that went to
        /// remainingShapes follow the path-ordered ones, and each shape's drill points are
        /// reordered by closest path before its Clone is returned.
        /// </summary>
        internal static IList<IxtadorShape> SortShapesByClosestPath(IList<IxtadorShape> shapes, bool preserveGroups)
        {
            IList<PathOptimizerShapeDetail> detailList = null;
            IList<IxtadorShape> remainingShapes = null;
            IList<IxtadorShape> resultShapes = null;
            IList<IxtadorShape> orderedShapes = null;
            Unit unit = null;
            IList<PathOptimizerShapeDetail> closestPath = null;
            IEnumerator<IxtadorShape> enumerator = null;
            int pathIndex = 0;
            IxtadorShape shape = null;
            IxtadorShape reversedShape = null;
            IxtadorShape remainingShape = null;
            IxtadorShape orderedShape = null;
            try
            {
                detailList = new List<PathOptimizerShapeDetail>();
                remainingShapes = new List<IxtadorShape>();
                resultShapes = new List<IxtadorShape>();
                orderedShapes = new List<IxtadorShape>();
                unit = new Unit((UnitType)EncodedValues.A(158218));
                using (enumerator = shapes.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        ShapePathHelper.CollectPathOptimizerDetails(enumerator.Current, unit, preserveGroups, detailList, remainingShapes);
                    }
                }
                // The returned list gives the visiting order; a detail marked ShapeReversed is
                // meant to be run from its end point.
                closestPath = PathOptimizer.FindClosestPath(detailList);
                for (pathIndex = EncodedValues.A(158222); pathIndex < closestPath.Count; pathIndex += EncodedValues.A(158226))
                {
                    shape = closestPath[pathIndex].Shape;
                    if (closestPath[pathIndex].ShapeReversed)
                    {
                        // The reversed shape replaces the detail's shape only when ReverseShape
                        // returns one; a null result keeps the original direction.
                        reversedShape = ShapePathHelper.ReverseShape(shape);
                        if (reversedShape != null)
                        {
                            closestPath[pathIndex].Shape = reversedShape;
                        }
                    }
                    orderedShapes.Add(closestPath[pathIndex].Shape);
                }
                using (enumerator = remainingShapes.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        remainingShape = enumerator.Current;
                        orderedShapes.Add(remainingShape);
                    }
                }
                using (enumerator = orderedShapes.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        orderedShape = enumerator.Current;
                        // The point reordering runs before Clone, so the returned shape carries
                        // the new drill-point order.
                        SortDrillShapePointsByClosestPath(orderedShape, preserveGroups);
                        resultShapes.Add(orderedShape.Clone());
                    }
                }
                return resultShapes;
            }
            catch (Exception ex)
            {
                object[] obj = new object[EncodedValues.A(158230)];
                obj[EncodedValues.A(158234)] = shapes;
                obj[EncodedValues.A(158238)] = preserveGroups;
                obj[EncodedValues.A(158242)] = detailList;
                obj[EncodedValues.A(158246)] = remainingShapes;
                obj[EncodedValues.A(158250)] = orderedShapes;
                obj[EncodedValues.A(158254)] = resultShapes;
                obj[EncodedValues.A(158258)] = unit;
                obj[EncodedValues.A(158262)] = closestPath;
                obj[EncodedValues.A(158266)] = enumerator;
                obj[EncodedValues.A(158270)] = pathIndex;
                obj[EncodedValues.A(158274)] = shape;
                obj[EncodedValues.A(158278)] = reversedShape;
                obj[EncodedValues.A(158282)] = remainingShape;
                obj[EncodedValues.A(158286)] = orderedShape;
                ErrorReporter.A(ex, obj);
                throw;
            }
        }

        /// <summary>
        /// Joins the shapes with the tolerance and style from joinOperationInfo. The elevation
        /// override is set only when IsOverrideElevation is true, and the laser conflict info
        /// always gets an encoded override flag and a new LaserProperties. The result lists the
        /// joined shapes first and then the shapes that were not joined; a null result from
        /// JoiningAlgorithm returns the input shapes in a new list.
        /// </summary>
        internal static IList<IxtadorShape> JoinShapes(IList<IxtadorShape> shapes, TilingJoinOperationInfo joinOperationInfo)
        {
            List<IxtadorShape> list = null;
            JoinConflictDataInfo joinConflictDataInfo = null;
            JoinResultInfo joinResultInfo = null;
            IEnumerator<JoinResultShapeData> enumerator = null;
            JoinResultShapeData current = null;
            IEnumerator<IxtadorShape> enumerator2 = null;
            IxtadorShape item = null;
            try
            {
                list = new List<IxtadorShape>();
                joinConflictDataInfo = new JoinConflictDataInfo();
                if (joinOperationInfo.IsOverrideElevation)
                {
                    joinConflictDataInfo.ElevationInfo.OverrideElevation = (EncodedValues.A(158290) != 0);
                    joinConflictDataInfo.ElevationInfo.Elevation = joinOperationInfo.ElevationValue;
                }
                joinConflictDataInfo.LaserInfo.OverrideLaserProperties = (EncodedValues.A(158294) != 0);
                joinConflictDataInfo.LaserInfo.CommonLaserProperties = new LaserProperties();
                joinResultInfo = JoiningAlgorithm.JoinShapes(shapes, joinOperationInfo.JoiningTolerance, joinOperationInfo.JoinStyle, joinConflictDataInfo);
                if (joinResultInfo != null)
                {
                    using (enumerator = joinResultInfo.ResultShapeDataList.GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            current = enumerator.Current;
                            list.Add(current.ResultShape);
                        }
                    }
                    using (enumerator2 = joinResultInfo.NonJoinedShapes.GetEnumerator())
                    {
                        while (enumerator2.MoveNext())
                        {
                            item = enumerator2.Current;
                            list.Add(item);
                        }
                    }
                }
                else
                {
                    // No join result is available, so the input shapes are returned in their
                    // original order.
                    list.AddRange(shapes);
                }
                return list;
            }
            catch (Exception ex)
            {
                ErrorReporter.E(ex, (object)shapes, (object)joinOperationInfo, (object)list, (object)joinConflictDataInfo, (object)joinResultInfo, (object)enumerator, (object)current, (object)enumerator2, (object)item);
                throw;
            }
        }

        /// <summary>
        /// Empties every layer but keeps the layers themselves; a document with no layers gets one
        /// new empty layer, so the method always leaves at least one layer.
        /// </summary>
        internal static void ClearShapeDocument(ShapeDocument document)
        {
            IEnumerator<IxtadorLayer> enumerator = null;
            try
            {
                using (enumerator = document.LayerList.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        enumerator.Current.ShapeList.Clear();
                    }
                }
                if (document.LayerList.Count == 0)
                {
                    document.LayerList.Add(new IxtadorLayer());
                }
            }
            catch (Exception ex)
            {
                ErrorReporter.D(ex, (object)document, (object)enumerator);
                throw;
            }
        }

        /// <summary>
        /// Calls TilingSupportiveFunctions.CloneShapeDocument on the source entries, walked by an
        /// encoded start index and step, and adds each result to a new list in that order; an empty
        /// source gives an empty list.
        /// </summary>
        public static IList<ShapeDocument> GetClonedShapeDocumentList(IList<ShapeDocument> sourceDocumentList)
        {
            IList<ShapeDocument> list = null;
            int i = 0;
            ShapeDocument item = null;
            try
            {
                list = new List<ShapeDocument>();
                for (i = EncodedValues.A(158298); i < sourceDocumentList.Count; i += EncodedValues.A(158302))
                {
                    item = TilingSupportiveFunctions.CloneShapeDocument(sourceDocumentList[i]);
                    list.Add(item);
                }
                return list;
            }
            catch (Exception ex)
            {
                ErrorReporter.E(ex, (object)sourceDocumentList, (object)list, (object)i, (object)item);
                throw;
            }
        }

        /// <summary>
        /// Keeps the shapes whose ShapeFlag, masked with an encoded value, is at most another
        /// encoded value, in the order the document's enumerator yields them; a null document makes
        /// GetEnumerator throw, and the exception is reported and rethrown.
        /// </summary>
        public static IList<IxtadorShape> GetMakableShapeList(ShapeDocument document)
        {
            List<IxtadorShape> list = null;
            IEnumerator<IxtadorShape> enumerator = null;
            IxtadorShape current = null;
            try
            {
                list = new List<IxtadorShape>();
                enumerator = document.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    current = enumerator.Current;
                    if (((int)current.ShapeFlag & EncodedValues.A(158306)) <= EncodedValues.A(158310))
                    {
                        list.Add(current);
                    }
                }
                return list;
            }
            catch (Exception ex)
            {
                ErrorReporter.E(ex, (object)document, (object)list, (object)enumerator, (object)current);
                throw;
            }
        }
    }
}
