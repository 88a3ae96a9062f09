namespace Ixtador.Conversion.Files.Readers.PS
{
    /// <summary>
    /// Kind of an Illustrator text object: point, area or path text, each also written vertically.
    /// </summary>
    public enum TextType
    {
        PointText,
        AreaText,
        PathText,
        VerticalPointText,
        VerticalAreaText,
        VerticalPathText
    }
}
