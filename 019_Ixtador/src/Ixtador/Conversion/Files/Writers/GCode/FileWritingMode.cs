namespace Ixtador.Conversion.Files.Writers.GCode
{
    /// <summary>
    /// The writing mode a G-code writer setting carries. No caller names a mode, so it has no
    /// members yet.
    /// </summary>
    public enum FileWritingMode
    {
    }
}
