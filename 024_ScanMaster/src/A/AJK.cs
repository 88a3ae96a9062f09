namespace A
{
    using ScanMaster.Service;

    /// <summary>
    /// The tray cell editor (MIK) as its canvas actions see it: K is the id of its undo/redo
    /// target document, L takes an image change, M tells that the cells changed.
    /// </summary>
    internal interface AJK
    {
        int K { get; }

        void L(ImageExtensionParams request);

        void M();
    }
}
