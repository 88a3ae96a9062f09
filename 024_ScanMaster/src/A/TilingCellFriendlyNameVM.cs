namespace A
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using ScanMaster.Data.Automation.Tiling;
    using ScanMasterDesigner.Framework.Wpf;

    /// <summary>
    /// The names of a tiling's cells as its panel lists them: a rectangular grid's row by row, a
    /// mosaic's in its cells' order.
    /// </summary>
    internal sealed class TilingCellFriendlyNameVM : PropertyStoreViewModelBase
    {
        private readonly PartSizeTilingPanelVM panel;

        public TilingCellFriendlyNameVM(PartSizeTilingPanelVM panel)
        {
            this.panel = panel;
            CellFriendlyNames = new ObservableCollection<string>();
        }

        public ObservableCollection<string> CellFriendlyNames { get; private set; }

        /// <summary>
        /// Reads the names again from the tiling's grid.
        /// </summary>
        public void ReloadNames()
        {
            CellFriendlyNames.Clear();
            TilingGridBase grid = panel.TilingAutomationObject.TilingGrid;
            RectangularCellTilingGrid rectangularGrid = grid as RectangularCellTilingGrid;
            MosaicCellTilingGrid mosaicGrid = grid as MosaicCellTilingGrid;
            if (rectangularGrid != null && rectangularGrid.RowFriendlyNames != null)
            {
                foreach (IList<string> row in rectangularGrid.RowFriendlyNames)
                {
                    foreach (string name in row)
                    {
                        CellFriendlyNames.Add(name);
                    }
                }
            }
            else if (mosaicGrid != null && mosaicGrid.CellFriendlyNames != null)
            {
                foreach (string name in mosaicGrid.CellFriendlyNames)
                {
                    CellFriendlyNames.Add(name);
                }
            }
        }

        /// <summary>
        /// An undo or redo may have renamed cells: the names are read again.
        /// </summary>
        public void OnUndoOrRedo()
        {
            ReloadNames();
        }
    }
}
