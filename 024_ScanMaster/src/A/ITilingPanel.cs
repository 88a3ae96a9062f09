namespace A
{
    /// <summary>
    /// The tiling panel PartSizeTilingPanelVM as the parts it hands itself to know it; it declares no member.
    /// </summary>
    internal interface ITilingPanel
    {
    }
}
