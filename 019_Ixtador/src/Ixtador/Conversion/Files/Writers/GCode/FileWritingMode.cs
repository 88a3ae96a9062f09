namespace Ixtador.Conversion.Files.Writers.GCode
{
    /// <summary>
    /// The writing mode a G-code writer setting carries.
    /// </summary>
    public enum FileWritingMode
    {
    }
}
