namespace A
{
    /// <summary>
    /// The kind of scan document the marking document builder (ScanDocumentBuilder) makes.
    /// </summary>
    internal enum ScanDocumentKind
    {
        A,
        B,
        C
    }
}
