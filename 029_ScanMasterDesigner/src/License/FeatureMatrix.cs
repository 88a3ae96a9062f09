namespace ScanMasterDesigner.License
{
    /// <summary>
    /// The licensed features of the designer, by area.
    /// </summary>
    public static class FeatureMatrix
    {
        private static readonly MarkingFeatureMatrix marking = new MarkingFeatureMatrix();

        private static readonly ApplicationFeatureMatrix application = new ApplicationFeatureMatrix();

        public static MarkingFeatureMatrix Marking => marking;

        public static ApplicationFeatureMatrix Application => application;
    }
}
