using Ixtador.Framework.Shapes;

namespace ScanMaster.Automation.Tiling
{
    /// <summary>
    /// A cell of a tiling grid as its editor shows it: the cell's document and its row, column
    /// and index in the grid.
    /// </summary>
    public class CellData
    {
        public ShapeDocument Document { get; set; }

        public int RowIndex { get; set; }

        public int ColumnIndex { get; set; }

        public int CellIndex { get; set; }
    }
}
