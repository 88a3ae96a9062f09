namespace ScanMaster.PropertyViewer.ViewModel.Wobble
{
    /// <summary>
    /// The wobble editor's dialog texts: the three visibilities its panels bind to (as WPF reads
    /// them) and the three pattern types the add-wobble dialog offers (RWobbleAddViewModel's
    /// WobbleTypes: the predefined Lissajous curve, the custom table, the circular wobble).
    /// </summary>
    public static class AppDialogInfo
    {
        public const string AddWobbleVisible = "Visible";
        public const string AddWobbleVisibility = "Hidden";
        public const string AddWobbleCollapsed = "Collapsed";

        public const string WobbleLissajous = "Predefined";
        public const string WobbleTable = "Custom";
        public const string WobbleCircular = "Circular";
    }
}
