namespace Ixtador.Conversion.Files.Readers.PS
{
    /// <summary>
    /// Render mode of an Illustrator text (the values 0 to 7 as the file writes them); any higher
    /// value is UnhandledByLorderia.
    /// </summary>
    public enum TextState
    {
        Filled = 0,
        Stroked = 1,
        FilledAndStroked = 2,
        Invisible = 3,
        FilledAndClipped = 4,
        StrokedAndClipped = 5,
        FilledStrokedAndClipped = 6,
        Clipped = 7,
        UnhandledByLorderia = 8
    }
}
