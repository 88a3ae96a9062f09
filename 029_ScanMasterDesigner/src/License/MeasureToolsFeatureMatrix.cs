/*
 * Exposes the only measure-tools license feature, Linear. It is a FeatureInfo with the category
 * "Measure Tools" and id 29, built anew on each read.
 */
namespace ScanMasterDesigner.License
{
    public sealed class MeasureToolsFeatureMatrix
    {
        internal MeasureToolsFeatureMatrix() { }

        private static FeatureInfo Generate(int featureId, string featureName)
        {
            return new FeatureInfo("Measure Tools", featureId, featureName);
        }

        public FeatureInfo Linear => Generate(29, "Linear");
    }
}
