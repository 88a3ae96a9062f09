namespace A
{
    /// <summary>
    /// The kind of scan document the marking document builder (JLJ) makes; the members are those
    /// the callers name.
    /// </summary>
    internal enum PLJ
    {
        A,
        B,
        C
    }
}
