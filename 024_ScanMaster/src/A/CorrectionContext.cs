namespace A
{
    /// <summary>
    /// The correction object (bean) a 2D project uses; the session hands it out and the 2D project
    /// service applies its z offset to it.
    /// </summary>
    internal class CorrectionContext
    {
    }
}
