namespace Ixtador.Conversion.Files.Algorithms
{
    /// <summary>
    /// When a processing algorithm runs: before (Pre) or after (Post) the reader's own
    /// post-processing hook.
    /// </summary>
    public enum ProcessingType
    {
        Pre,
        Post
    }
}
