namespace A
{
    /// <summary>
    /// The scan image editor's own commands that are not canvas operations (the image
    /// adjustments of the context menu, the jumps toggle), as its menu items and shortcuts tag
    /// them. Their values come from the part's hidden constants.
    /// </summary>
    internal enum ScanImageEditorCommand
    {
    }
}
