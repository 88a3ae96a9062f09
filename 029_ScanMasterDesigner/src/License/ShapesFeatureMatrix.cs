/*
 * Exposes each drawing-shape license feature as a property that returns a FeatureInfo with the
 * category "Shapes", its own id and a display name. Every getter goes through Generate, so each
 * read builds a new object.
 */
namespace ScanMasterDesigner.License
{
    public sealed class ShapesFeatureMatrix
    {
        /// <summary>
        /// Internal, so only code in this assembly can create the matrix.
        /// </summary>
        internal ShapesFeatureMatrix() { }

        private static FeatureInfo Generate(int featureId, string featureName)
        {
            return new FeatureInfo("Shapes", featureId, featureName);
        }

        /// <summary>
        /// The ids run from 10 to 28 in a row, with no gaps. They do not overlap the device-control
        /// ids 1 to 6 or the measure-tools id 29.
        /// </summary>
        public FeatureInfo Dot => Generate(10, "Dot");
        public FeatureInfo Line => Generate(11, "Line");
        public FeatureInfo Circle => Generate(12, "Circle");
        public FeatureInfo Arc => Generate(13, "Arc");
        public FeatureInfo Ellipse => Generate(14, "Ellipse");
        public FeatureInfo EllipticalArc => Generate(15, "Elliptical Arc");
        public FeatureInfo Polyline => Generate(16, "Polyline");
        public FeatureInfo SymmetricPolygon => Generate(17, "Symmetric Polygon");
        public FeatureInfo Rectangle => Generate(18, "Rectangle");
        public FeatureInfo Bezier => Generate(19, "Bezier");
        public FeatureInfo Path => Generate(20, "Path");
        public FeatureInfo Text => Generate(21, "Text");
        public FeatureInfo PathText => Generate(22, "Path Text");
        public FeatureInfo Barcode => Generate(23, "Barcode");
        public FeatureInfo Spiral => Generate(24, "Spiral");
        public FeatureInfo Raster => Generate(25, "Raster");
        /// <summary>
        /// The delay and port entries also carry the "Shapes" category.
        /// </summary>
        public FeatureInfo SleepDelay => Generate(26, "Sleep Delay");
        public FeatureInfo WaitForIODelay => Generate(27, "Wait For IO Delay");
        public FeatureInfo WritePort => Generate(28, "Write Port");
    }
}
