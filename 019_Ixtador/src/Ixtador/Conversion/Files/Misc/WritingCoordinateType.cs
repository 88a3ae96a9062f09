namespace Ixtador.Conversion.Files.Misc
{
    /// <summary>
    /// Whether a writer puts absolute coordinates or coordinates relative to the previous point.
    /// </summary>
    public enum WritingCoordinateType
    {
        Absolute,
        Relative
    }
}
