namespace A
{
    using Ixtador.Forms.Cad;
    using ScanMasterDesigner.Framework.Wpf.Controls.Ribbon;

    /// <summary>
    /// The canvas a tiling cell's shapes are edited on, with the lists of its undo and redo
    /// history.
    /// </summary>
    internal sealed class TilingCellEditorControl
    {
        public TilingCellEditorControl()
        {
            Canvas = new Ixtador.Forms.Canvas();
            UndoHistoryData = new UndoRedoHistoryVM();
            RedoHistoryData = new UndoRedoHistoryVM();
        }

        public Ixtador.Forms.Canvas Canvas { get; private set; }

        public UndoRedoHistoryVM UndoHistoryData { get; private set; }

        public UndoRedoHistoryVM RedoHistoryData { get; private set; }

        /// <summary>
        /// Rebuilds the history lists from the canvas's undo stack.
        /// </summary>
        public void UpdateHistoryData()
        {
            UndoHistoryData.UpdateHistory(Canvas.UndoRedoStack.UndoHistory);
            RedoHistoryData.UpdateHistory(Canvas.UndoRedoStack.RedoHistory);
        }

        /// <summary>
        /// Redraws the cell after the panel's undo or redo changed the grid.
        /// </summary>
        public void Redraw()
        {
            Canvas.InvalidateView(InvalidateViewLevels.All);
        }
    }
}
