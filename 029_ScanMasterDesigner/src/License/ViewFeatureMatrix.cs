namespace ScanMasterDesigner.License
{
    /// <summary>
    /// The view features the marking designer checks; their ids continue the plain numbering of
    /// the device, shape and measure tool features (1 to 29).
    /// </summary>
    public sealed class ViewFeatureMatrix
    {
        internal ViewFeatureMatrix() { }

        private static FeatureInfo Generate(int featureId, string featureName)
        {
            return new FeatureInfo("View", featureId, featureName);
        }

        public FeatureInfo Pan => Generate(39, "Pan");
        public FeatureInfo ZoomAll => Generate(40, "Zoom All");
        public FeatureInfo ZoomInOut => Generate(41, "Zoom In Out");
        public FeatureInfo ZoomWindow => Generate(42, "Zoom Window");
        public FeatureInfo ZoomToSelectedShape => Generate(43, "Zoom To Selected Shape");
    }
}
