namespace ScanMaster.PropertyViewer.ViewModel.Wobble
{
    /// <summary>
    /// The wobble editor's constants that no file gives: the time plots' default frequencies and
    /// circular speed, the period it starts with, a new Lissajous pattern's phase, a new table
    /// pattern's five control points, the recipe file prefix and folder and the applied wobble's
    /// name. Read by name from the part's own resource, in the shape of its resource classes; the
    /// resource is not shipped, so every read throws.
    /// </summary>
    internal static class WobbleEditorConstants
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ScanMaster.PropertyViewer.ViewModel.Wobble.WobbleEditorConstants", typeof(WobbleEditorConstants).Assembly);
                }
                return resourceMan;
            }
        }

        internal static float LissajousTimePlotDefaultFreqInHz { get { return (float)ResourceManager.GetObject("LissajousTimePlotDefaultFreqInHz"); } }
        internal static float CircularTimePlotDefaultSpeedInMM { get { return (float)ResourceManager.GetObject("CircularTimePlotDefaultSpeedInMM"); } }
        internal static float CircularTimePlotDefaultFreqInHz { get { return (float)ResourceManager.GetObject("CircularTimePlotDefaultFreqInHz"); } }
        internal static float CircularPeriodChangeValue { get { return (float)ResourceManager.GetObject("CircularPeriodChangeValue"); } }
        internal static float LissajousDefaultPhase { get { return (float)ResourceManager.GetObject("LissajousDefaultPhase"); } }

        internal static double CPointsInitialX1Value { get { return (double)ResourceManager.GetObject("CPointsInitialX1Value"); } }
        internal static double CPointsInitialY1Value { get { return (double)ResourceManager.GetObject("CPointsInitialY1Value"); } }
        internal static double CPointsInitialX2Value { get { return (double)ResourceManager.GetObject("CPointsInitialX2Value"); } }
        internal static double CPointsInitialY2Value { get { return (double)ResourceManager.GetObject("CPointsInitialY2Value"); } }
        internal static double CPointsInitialX3Value { get { return (double)ResourceManager.GetObject("CPointsInitialX3Value"); } }
        internal static double CPointsInitialY3Value { get { return (double)ResourceManager.GetObject("CPointsInitialY3Value"); } }
        internal static double CPointsInitialX4Value { get { return (double)ResourceManager.GetObject("CPointsInitialX4Value"); } }
        internal static double CPointsInitialY4Value { get { return (double)ResourceManager.GetObject("CPointsInitialY4Value"); } }
        internal static double CPointsInitialX5Value { get { return (double)ResourceManager.GetObject("CPointsInitialX5Value"); } }
        internal static double CPointsInitialY5Value { get { return (double)ResourceManager.GetObject("CPointsInitialY5Value"); } }

        internal static string WobbleRecipeName { get { return ResourceManager.GetString("WobbleRecipeName"); } }
        internal static string WobbleRecipeFolderName { get { return ResourceManager.GetString("WobbleRecipeFolderName"); } }
        internal static string AppliedWobbleName { get { return ResourceManager.GetString("AppliedWobbleName"); } }
    }
}
