namespace A
{
    using ScanMaster.Service;

    /// <summary>
    /// The tray cell editor (TrayCellEditorControl) as its canvas actions see it: UndoRedoTargetId is the id of its undo/redo
    /// target document, ApplyImageChange takes an image change, NotifyCellsChanged tells that the cells changed.
    /// </summary>
    internal interface ITrayCellEditor
    {
        int UndoRedoTargetId { get; }

        void ApplyImageChange(ImageExtensionParams request);

        void NotifyCellsChanged();

        /// <summary>
        /// Undoes (UndoImageEdit) or redoes (RedoImageEdit) the image edit of the image at imageIndex in the project's
        /// image list, as the cell editor's change command asks on undo and redo.
        /// </summary>
        void UndoImageEdit(int imageIndex);

        void RedoImageEdit(int imageIndex);
    }
}
