namespace ScanMaster.PropertyViewer.Default
{
    /// <summary>
    /// The page setting the polyline page reads as Default.Default and passes as its setters'
    /// preserveReferencePosition. It is off, so the page edits as the other pages do.
    /// </summary>
    internal static class Default
    {
        public static bool IsMultipleSelection { get; set; }
    }
}
