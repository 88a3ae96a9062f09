namespace ScanMaster.NewStructure
{
    /// <summary>
    /// The drawing import of another version: the type manager makes one before a WinMark drawing
    /// is read into the project (the project's editor reads it) and uses nothing of it.
    /// </summary>
    internal class ImportHelper
    {
    }
}
