namespace A
{
    using Ixtador.Framework.UndoRedo;

    /// <summary>
    /// The tiling panel's cell editing: the editor of a cell's shapes, whose canvas keeps its own
    /// undo stack apart from the panel's.
    /// </summary>
    internal sealed class TilingCellEditingVM
    {
        private ScanMaster.Automation.Tiling.CellData selectedCellData;

        public TilingCellEditingVM()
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
        /// is chosen. The editor's canvas shows the cell's document, so its edits are undone on
        /// the editor's stack.
        /// </summary>
        public ScanMaster.Automation.Tiling.CellData SelectedCellData
        {
            get { return selectedCellData; }
            set
            {
                selectedCellData = value;
                TilingCellEditorControl.Canvas.Document = value != null ? value.Document : null;
            }
        }
    }
}
