namespace A
{
    using Ixtador.Framework.UndoRedo;

    /// <summary>
    /// The tiling panel's cell editing: the editor of a cell's shapes, whose canvas keeps its own
    /// undo stack apart from the panel's.
    /// </summary>
    internal sealed class DLK
    {
        public DLK()
        {
            TilingCellEditorControl = new TilingCellEditorControl();
        }

        public TilingCellEditorControl TilingCellEditorControl { get; private set; }

        public UndoRedoStack UndoRedoStack
        {
            get { return TilingCellEditorControl.Canvas.UndoRedoStack; }
        }

        /// <summary>
        /// The cell chosen for editing (its document and place in the grid); none until a cell
        /// is chosen.
        /// </summary>
        public ScanMaster.Automation.Tiling.CellData SelectedCellData { get; set; }
    }
}
