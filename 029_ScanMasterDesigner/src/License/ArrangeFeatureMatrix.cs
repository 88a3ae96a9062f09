namespace ScanMasterDesigner.License
{
    /// <summary>
    /// The arrange features the marking designer checks; their ids continue the plain numbering of
    /// the device, shape and measure tool features (1 to 29).
    /// </summary>
    public sealed class ArrangeFeatureMatrix
    {
        internal ArrangeFeatureMatrix() { }

        private static FeatureInfo Generate(int featureId, string featureName)
        {
            return new FeatureInfo("Arrange", featureId, featureName);
        }

        public FeatureInfo AlignLeft => Generate(44, "Align Left");
        public FeatureInfo AlignRight => Generate(45, "Align Right");
        public FeatureInfo AlignTop => Generate(46, "Align Top");
        public FeatureInfo AlignBottom => Generate(47, "Align Bottom");
        public FeatureInfo AlignCenters => Generate(48, "Align Centers");
        public FeatureInfo AlignCentersHorizontally => Generate(49, "Align Centers Horizontally");
        public FeatureInfo AlignCentersVertically => Generate(50, "Align Centers Vertically");
        public FeatureInfo MakeSameWidth => Generate(51, "Make Same Width");
        public FeatureInfo MakeSameHeight => Generate(52, "Make Same Height");
        public FeatureInfo MakeSameSize => Generate(53, "Make Same Size");
        public FeatureInfo DistributeHorizontally => Generate(54, "Distribute Horizontally");
        public FeatureInfo DistributeHorizontallyLeftEdges => Generate(55, "Distribute Horizontally Left Edges");
        public FeatureInfo DistributeHorizontallyCenters => Generate(56, "Distribute Horizontally Centers");
        public FeatureInfo DistributeHorizontallyRightEdges => Generate(57, "Distribute Horizontally Right Edges");
        public FeatureInfo DistributeVertically => Generate(58, "Distribute Vertically");
        public FeatureInfo DistributeVerticallyTopEdges => Generate(59, "Distribute Vertically Top Edges");
        public FeatureInfo DistributeVerticallyCenters => Generate(60, "Distribute Vertically Centers");
        public FeatureInfo DistributeVerticallyBottomEdges => Generate(61, "Distribute Vertically Bottom Edges");
    }
}
