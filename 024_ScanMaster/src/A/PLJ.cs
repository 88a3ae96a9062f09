namespace A
{
    /// <summary>
    /// The kind of scan document the marking document builder (ScanDocumentBuilder) makes.
    /// </summary>
    internal enum PLJ
    {
        A,
        B,
        C
    }
}
