/*
 * A rectangular tiling grid whose cells lie in a single line and which reports itself as the
 * LinearCell type. Its copy constructor accepts any RectangularCellTilingGrid, so Clone and
 * callers holding a plain rectangular grid use one copying path. That path duplicates positions,
 * scan settings, sizing, marking-head selection, friendly names and cell shapes.
 */
using System.Collections.Generic;
using Ixtador.Framework.Serialize;
using Ixtador.Framework.DataStructures;
using ScanMaster.Data.Util;
using Ixtador.Framework.Shapes;

namespace ScanMaster.Data.Automation.Tiling
{
    #region LinearCellTilingGrid
    public class LinearCellTilingGrid : RectangularCellTilingGrid
    {

        #region Public Jumper

        public override TilingGridType TilingGridType
        {
            get { return TilingGridType.LinearCell; }
        }

        public override TilingGridBase Clone()
        {
            return new LinearCellTilingGrid(this);
        }

        //it is linear, hence here orientation takes an on importance
        //it will be either strictly horizontal or strictly vertical
        public bool IsHorizontal
        {
            get
            {
                // Only CellArrangeMode.Horizontal counts as horizontal; every other arrange mode
                // reads as vertical.
                return CellGridInfo.CellArrangeMode == CellArrangeMode.Horizontal;
            }
        }
        #endregion

        #region Constructors

        public LinearCellTilingGrid()
        {
        }

        //clone the LinearCellTilingGrid instance
        public LinearCellTilingGrid(RectangularCellTilingGrid rectangularGrid)
        {
            // Positions are appended to the lists this instance already holds rather than
            // assigned. Scan settings and sizing go through their Clone methods, so later edits to
            // either grid's CellScanInfo or CellGridInfo do not reach the other.
            foreach (float x in rectangularGrid.XPositions)
                XPositions.Add(x);

            foreach (float y in rectangularGrid.YPositions)
                YPositions.Add(y);

            CellScanInfo = rectangularGrid.CellScanInfo.Clone();

            SetTileScanningOrder(rectangularGrid.GetTileScanningOrder());

            XYTableXOffset = rectangularGrid.XYTableXOffset;
            XYTableYOffset = rectangularGrid.XYTableYOffset;
            CellGridInfo = rectangularGrid.CellGridInfo.Clone();
            MarkingHeadSelectionMode = rectangularGrid.MarkingHeadSelectionMode;
            MarkingHeadSelectedRowIndex = rectangularGrid.MarkingHeadSelectedRowIndex;
            MarkingHeadSelectedColumnIndex = rectangularGrid.MarkingHeadSelectedColumnIndex;
            // Friendly names are rebuilt as new inner lists, so the two grids share no list
            // objects.
            RowFriendlyNames.Clear();
            foreach (IList<string> list in rectangularGrid.RowFriendlyNames)
            {
                List<string> newList = new List<string>();
                RowFriendlyNames.Add(newList);
                foreach (string str in list)
                    newList.Add(str);
            }
            IsColumnSizeEditable = rectangularGrid.IsColumnSizeEditable;
            IsRowSizeEditable = rectangularGrid.IsRowSizeEditable;
            MarkingHeadSelectedFaceNumberList.Clear();
            for (int i = 0; i < rectangularGrid.MarkingHeadSelectedFaceNumberList.Count; i++)
            {
                MarkingHeadSelectedFaceNumberList.Add(rectangularGrid.MarkingHeadSelectedFaceNumberList[i]);
            }
            IsSynchronizedWithScanImages = rectangularGrid.IsSynchronizedWithScanImages;
            // The list is cleared first so it ends up holding one copy of each source cell, in
            // source order.
            TilingGridCellList.Clear();
            for (int i = 0; i < rectangularGrid.TilingGridCellList.Count; i++)
            {
                TilingGridCellList.Add(TilingSupportiveFunctions.CloneShapeDocument(rectangularGrid.TilingGridCellList[i]));
            }
        }

        #endregion
    }
    #endregion
}
