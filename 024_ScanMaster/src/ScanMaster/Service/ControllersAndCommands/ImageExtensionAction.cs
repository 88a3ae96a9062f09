namespace ScanMaster.Service.ControllersAndCommands
{
    /// <summary>
    /// The change an ImageExtensionParams record asks for on one image of a composite image; the
    /// editing actions also cast stored action codes to it.
    /// </summary>
    internal enum ImageExtensionAction
    {
        A,
        B,
        C,
        ChangeByScale,
        Move,
        Rotate,
        Scale,
        Undo,
        Redo
    }
}
