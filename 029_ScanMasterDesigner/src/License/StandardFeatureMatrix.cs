namespace ScanMasterDesigner.License
{
    /// <summary>
    /// The standard features the marking designer checks; their ids continue the plain numbering of
    /// the device, shape and measure tool features (1 to 29).
    /// </summary>
    public sealed class StandardFeatureMatrix
    {
        internal StandardFeatureMatrix() { }

        private static FeatureInfo Generate(int featureId, string featureName)
        {
            return new FeatureInfo("Standard", featureId, featureName);
        }

        public FeatureInfo NewScanProject => Generate(30, "New Scan Project");
        public FeatureInfo OpenScanProject => Generate(31, "Open Scan Project");
        public FeatureInfo SaveScanProject => Generate(32, "Save Scan Project");
        public FeatureInfo NewScanImage => Generate(33, "New Scan Image");
        public FeatureInfo UndoRedo => Generate(34, "Undo Redo");
        public FeatureInfo Cut => Generate(35, "Cut");
        public FeatureInfo Copy => Generate(36, "Copy");
        public FeatureInfo Paste => Generate(37, "Paste");
        public FeatureInfo Delete => Generate(38, "Delete");
    }
}
