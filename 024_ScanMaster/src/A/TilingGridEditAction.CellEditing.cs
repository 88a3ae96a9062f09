namespace A
{
    using System.Collections.Generic;
    using Ixtador.Framework.Shapes;
    using ScanMaster.Automation.Tiling;

    /// <summary>
    /// Cell editing of the tiling grid's edit action
    /// </summary>
    internal partial class TilingGridEditAction
    {
        /// <summary>
        /// Gets the working copy of the tiling grid, which the tiling controller gives the cells
        /// chosen for the marking head
        /// </summary>
        internal ScanMaster.Data.Automation.Tiling.MosaicCellTilingGrid EditingGrid
        {
            get
            {
                return editingGrid;
            }
        }

        /// <summary>
        /// Edits the cell under the click location: the tiling controller's cell editor takes the
        /// cell's document and its index in the grid's cells
        /// </summary>
        internal void A()
        {
            // Face n of the grid is the cell at index n - 1 of the grid's cell documents; the
            // outer face 0 is no cell.
            int faceNumber = FindFaceIncludingOuterFace(clickLocation.X, clickLocation.Y);
            if (faceNumber > 0)
            {
                // The cells' documents are brought up to date first, as for adding cells.
                if (tilingController.IsRecalculationDue())
                {
                    tilingController.RecalculateNow();
                }

                IList<ShapeDocument> documents = tilingAutomationObject.TilingGrid.TilingGridCellList;
                int cellIndex = faceNumber - 1;

                // A cell whose document the tiling has not yet made is not edited.
                if (cellIndex < documents.Count)
                {
                    CellData cell = new CellData();
                    cell.Document = documents[cellIndex];
                    cell.CellIndex = cellIndex;
                    tilingController.CellEditingVM.SelectedCellData = cell;
                }
            }
        }
    }
}
