namespace A
{
    using ScanMaster.Service;

    /// <summary>
    /// The tray cell editor (TrayCellEditorControl) as its canvas actions see it: K is the id of its undo/redo
    /// target document, L takes an image change, M tells that the cells changed.
    /// </summary>
    internal interface ITrayCellEditor
    {
        int K { get; }

        void L(ImageExtensionParams request);

        void M();

        /// <summary>
        /// Undoes (N) or redoes (O) the image edit of the image at imageIndex in the project's
        /// image list, as the cell editor's change command asks on undo and redo.
        /// </summary>
        void N(int imageIndex);

        void O(int imageIndex);
    }
}
