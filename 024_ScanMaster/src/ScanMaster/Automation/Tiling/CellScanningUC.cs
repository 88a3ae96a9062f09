/*
 * Rebuilds and reads the scan order of a mosaic cell tiling grid whose cells are faces of a
 * half-edge structure. ResetTileScanningOrder lays an imaginary rows-by-columns grid of equal
 * rectangles over the structure's bounding box and ranks those rectangles with the grid's
 * CellScanInfo. It then gives each cell rectangle of the structure the rank of the imaginary
 * rectangle it overlaps most, and compacts those ranks into a 0-based permutation stored in
 * ScanningOrder. GetOrderedCenterXList and GetOrderedCenterYList use that ScanningOrder to list
 * face centroids in scan order, so they reflect the last reset. MscOrderStruct and its two
 * comparers carry the rank compaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Automation.Tiling;
using ScanMaster.Designer;
using A;

namespace ScanMaster.Automation.Tiling
{
    public static class MosaicCellTilingGridExtensions
    {
        public static void ResetTileScanningOrder(this MosaicCellTilingGrid mosaicCellTilingGrid)
        {
            #region Preparations
            var numberOfLinearCells = mosaicCellTilingGrid.HalfEdgeStructure.FaceList.Count - 1; //Not include the outer face, whose ID is 0.

            var rectangle = HalfEdgeTools.GetBoundingRectangle(mosaicCellTilingGrid.HalfEdgeStructure);
            // InitialRowCount is used as is only when it lies between 1 and the number of cells.
            // Otherwise, rows and columns are estimated from the bounding box's aspect ratio.
            var numberOfRows = mosaicCellTilingGrid.InitialRowCount;
            int numberOfColumns;
            if (numberOfRows < 1 || numberOfRows > numberOfLinearCells)
            {
                var aspectRatio = rectangle.Height / rectangle.Width;
                // Example: 7 cells in a box of width 2 and height 1 give aspectRatio 0.5 and
                // columnCount sqrt(14) ≈ 3.742. numberOfColumnsF is then 7 / 3.742 ≈ 1.871, which
                // gives 2 rows and 4 columns.
                var columnCount = Math.Sqrt(numberOfLinearCells / aspectRatio);
                var numberOfColumnsF = (double)numberOfLinearCells;
                // When columnCount is 1 or less, numberOfColumnsF stays at the cell count, so
                // there is one row per cell and a single column.
                if (columnCount > 1.0)
                    numberOfColumnsF = numberOfLinearCells / columnCount;
                numberOfRows = (int)Math.Ceiling(numberOfColumnsF);
                numberOfColumns = (int)Math.Ceiling(columnCount);
                // Continuing the example, 2 × 4 = 8 > 7. The fractions are 0.742 and 0.871, so
                // columns drop to 3, giving 6 rectangles: the result can end up below the cell
                // count.
                if (numberOfRows * numberOfColumns > numberOfLinearCells)
                {
                    var fraction1 = columnCount - Math.Floor(columnCount);
                    var fraction2 = numberOfColumnsF - Math.Floor(numberOfColumnsF);

                    //Decrease the one with the smaller fraction.
                    if (fraction1 > fraction2)
                        numberOfRows -= 1;
                    else
                        numberOfColumns -= 1;
                }
            }
            else
            {
                // Integer division: 10 cells with 3 rows give 3 columns, so 9 rectangles.
                numberOfColumns = numberOfLinearCells / numberOfRows;
            }

            // The rectangles are numbered column-major from the lower-left corner, which is the
            // index that scanningOrderInt is read against.
            var rectangles = GetRectangles(rectangle, numberOfRows, numberOfColumns);
            #endregion

            #region Generate scanning order matrix
            // Columns are passed before rows. Below, the flattened result is read as the scan
            // position for each generated rectangle index.
            int[][] indexOfCellArrayWithOriginalOrder = CellScanInfo.GetCellIndexes(numberOfColumns, numberOfRows,
                mosaicCellTilingGrid.CellScanInfo);

            int[] scanningOrderInt = null;
            scanningOrderInt =
                CellScanInfo.GetScanningOrderAsList(indexOfCellArrayWithOriginalOrder, numberOfRows, numberOfColumns)
                    .ToArray();
            #endregion

            // Starts as a copy, so any slot that no scan position targets keeps its original
            // rectangle.
            List<IxtadorRectangle> orderedRectangles = new List<IxtadorRectangle>(rectangles);

            for (int originalId = 0; originalId < orderedRectangles.Count; originalId++)
            {
                // Example: if scanningOrderInt is [2, 0, 1], rectangle 0 lands in slot 2,
                // rectangle 1 in slot 0 and rectangle 2 in slot 1.
                orderedRectangles[scanningOrderInt[originalId]] = rectangles[originalId];
            }

            #region Reorder the indices of the half-edge structure
            //The indices in the half-edge structure follows the order we created it initially. Now we
            //need to reorder it so that the indices will follow its scanning order.

            var list = HalfEdgeTools.GetBoundingRectangles(mosaicCellTilingGrid.HalfEdgeStructure);
            // This value is returned by GetIndexInOrderedList only as a fallback; the overlap
            // search otherwise decides the position.
            int startingIndex = 1;
            List<int> originalScanningOrder = new List<int>();

            foreach (var currentRectangle in list)
            {
                // Each cell rectangle is assigned the scan position of the imaginary rectangle it
                // overlaps most. Two cells can receive the same position.
                var indexInNewOrder = GetIndexInOrderedList(currentRectangle, orderedRectangles, startingIndex);
                originalScanningOrder.Add(indexInNewOrder);
                startingIndex += 1;
            }

            // The raw positions can repeat or leave gaps; this step turns them into distinct ranks
            // from 0 to count − 1.
            var scanningOrderAfterShuffling = GetOriginalScanningOrder(originalScanningOrder);

            // Clears the grid's order before appending, so the new entries are not added after
            // stale ones.
            mosaicCellTilingGrid.ResetScanningOrder();   
         
            for (int i = 0; i < originalScanningOrder.Count; i++)
            {
                mosaicCellTilingGrid.ScanningOrder.Add(scanningOrderAfterShuffling[i]);
            }
            #endregion
        }

        public static List<float> GetOrderedCenterXList(this MosaicCellTilingGrid mosaicCellTilingGrid)
        {
            #region Initialization
            var scanningOrder = mosaicCellTilingGrid.ScanningOrder;
            // Centroid i belongs to the same face as ScanningOrder[i]. ScanningOrder must be at
            // least this long, and its values must fall within range.
            var centerXList = HalfEdgeTools.GetFaceCentroidsX(mosaicCellTilingGrid.HalfEdgeStructure);
            var orderedCenterXList = new List<float>(centerXList);
            #endregion
            #region Reset X order
            for (int i = 0; i < centerXList.Count; i++)
            {
                var order = scanningOrder[i];
                // Example: scanning order [2, 0, 1] with centroids [a, b, c] produces [b, c, a].
                orderedCenterXList[order] = centerXList[i];
            }
            #endregion
            return orderedCenterXList;
        }

        public static List<float> GetOrderedCenterYList(this MosaicCellTilingGrid mosaicCellTilingGrid)
        {
            #region Initialization
            var scanningOrder = mosaicCellTilingGrid.ScanningOrder;
            var centerYList = HalfEdgeTools.GetFaceCentroidsY(mosaicCellTilingGrid.HalfEdgeStructure);
            var orderedCenterYList = new List<float>(centerYList);
            #endregion
            #region Reset Y order
            for (int i = 0; i < centerYList.Count; i++)
            {
                var order = scanningOrder[i];
                // Same inversion as the X list, applied to Y centroids.
                orderedCenterYList[order] = centerYList[i];
            }
            #endregion
            return orderedCenterYList;
        }

        private static List<IxtadorRectangle> GetRectangles(IxtadorRectangle rectangle, int numberOfRows, int numberOfColumns)
        {
            var lowerLeftX = rectangle.LowerLeftPoint.X;
            var lowerLeftY = rectangle.LowerLeftPoint.Y;
            // Every rectangle has the same size, so the cells tile the box exactly with no
            // overlap.
            var individualWidth = rectangle.Width / numberOfColumns;
            var individualHeight = rectangle.Height / numberOfRows;
            var rectangles = new List<IxtadorRectangle>();
            //New Rectangles with the order of rows then columns
            int counter = 0;
            // Columns form the outer loop, so the rectangle at row r and column c (both from 1)
            // ends up at index (c − 1) × numberOfRows + (r − 1).
            for (int col = 1; col <= numberOfColumns; col++)
            {
                for (int row = 1; row <= numberOfRows; row++)
                {
                    var left = lowerLeftX + (col - 1) * individualWidth;
                    var bottom = lowerLeftY + (row - 1) * individualHeight;
                    var right = left + individualWidth;
                    var top = bottom + individualHeight;
                    // The constructor takes left, right, bottom, top in that order, not two corner
                    // points.
                    var newRectangle = new IxtadorRectangle(left, right, bottom, top);
                    rectangles.Add(newRectangle);
                    counter += 1;
                }
            }
            return rectangles;
        }

        private static int GetIndexInOrderedList(IxtadorRectangle rectangle, List<IxtadorRectangle> orderedRectangles,
            int startingIndex)
        {
            // Only a strictly larger overlap replaces the best match, so ties go to the earliest
            // rectangle. If nothing overlaps, index stays at 0.
            var maxCoverage = 0f;

            var index = 0; IxtadorRectangle expectedRectangle = null;
            var counter = 0;
            foreach (var newRectangle in orderedRectangles)
            {
                var currentCoverage = ScanMaster.Geom.RectangleUtil.IntersectArea(rectangle, newRectangle, out expectedRectangle);
                if (currentCoverage > maxCoverage)
                {
                    maxCoverage = currentCoverage;
                    index = counter;
                }
                counter += 1;
            }
            if (index < 0)
                return startingIndex;
            return index;
        }

        private static List<int> GetOriginalScanningOrder(List<int> originalScanningOrder)
        {
            // Id records each entry's position in the input, so the list can be restored to input
            // order after ranking.
            var list = new List<MscOrderStruct>();
            var orderIndex = 0;
            foreach (var order in originalScanningOrder)
            {
                list.Add(new MscOrderStruct(orderIndex, order));
                orderIndex += 1;
            }

            var orderStruct = new OrderStructByOrder();
            // List.Sort is not stable, so entries that share a raw position get consecutive ranks
            // in an unspecified order.
            list.Sort(orderStruct);

            orderIndex = 0;
            foreach (var order in list)
            {
                // Example: raw positions [5, 0, 5, 2] sort to ids 1, 3, 0, 2 and get ranks 0, 1,
                // 2, 3. After sorting back by id, the result is [2, 0, 3, 1], where the ranks of
                // ids 0 and 2 may swap.
                order.MscOrder = orderIndex;
                orderIndex += 1;
            }

            var idStruct = new OrderStructById();
            // Sorting by Id puts the entries back in input order, so output i is the rank of input
            // entry i.
            list.Sort(idStruct);

            //Create the reordered list, ordered by ID
            var mscOrder = new List<int>();
            foreach (var mscStruct in list)
            {
                mscOrder.Add(mscStruct.MscOrder);
            }
            return mscOrder;
        }
    }

    /// <summary>
    /// This is a class, so changing MscOrder inside a foreach loop updates the object held in the
    /// list.
    /// </summary>
    class MscOrderStruct
    {
        public MscOrderStruct(int id, int mscOrder)
        {
            this.Id = id;
            this.MscOrder = mscOrder;
        }

        public int Id
        {
            get;
            private set;
        }

        public int MscOrder
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Orders entries ascending by Id. It is used to return ranked entries to their input order.
    /// </summary>
    class OrderStructById : IComparer<MscOrderStruct>
    {
        public int Compare(MscOrderStruct left, MscOrderStruct right)
        {
            if (left.Id > right.Id)
                return 1;
            if (left.Id < right.Id)
                return -1;
            return 0;
        }
    }

    /// <summary>
    /// Orders entries ascending by raw scan position before ranks are assigned.
    /// </summary>
    class OrderStructByOrder : IComparer<MscOrderStruct>
    {
        public int Compare(MscOrderStruct left, MscOrderStruct right)
        {
            if (left.MscOrder > right.MscOrder)
                return 1;
            if (left.MscOrder < right.MscOrder)
                return -1;
            return 0;
        }
    }
}
