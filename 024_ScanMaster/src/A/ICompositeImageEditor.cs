namespace A
{
    using ScanMaster.Service;

    /// <summary>
    /// The composite image editor as its image editing actions see it: the id of its undo/redo
    /// target document, and ApplyImageChange, which takes the change made to one image.
    /// </summary>
    internal interface ICompositeImageEditor
    {
        int UndoRedoTargetDocumentId { get; }

        void ApplyImageChange(ImageExtensionParams change);
    }
}
