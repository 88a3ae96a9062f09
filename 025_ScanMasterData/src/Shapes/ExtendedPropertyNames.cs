/*
 * Constant strings that name a shape's extended properties; because they are const, their values
 * are copied into each calling assembly at compile time.
 */
using Ixtador.Framework.DataStructures;


namespace ScanMaster.Data.Shapes
{
    public static class ExtendedPropertyNames 
    {
        public const string NameOfTheShape = "ExtendedShapeProperties";

        public const string AngleName = "Angle";
        public const string BarcodeProperties = "BarcodeProperties";
        public const string ImageProperties = "ImageProperties";
        /// <summary>
        /// The value carries an Ms suffix that the constant's name leaves out.
        /// </summary>
        public const string DotDurationName = "DotDurationMs";
        public const string Elevation = "Elevation";
        public const string MaximumSegmentationErrorName = "MaximumSegmentationError";
        /// <summary>
        /// This value contains a space, and so does LILOInformation's.
        /// </summary>
        public const string CutterCompensation = "Cutter Compensation";
        public const string HatchPatternGap = "HatchPatternGapProperties";
        public const string HatchPatternOffsetInOutGap = "HatchPatternOffsetInOutGapProperties";
        public const string VisualGroup = "VisualGroup";
        /// <summary>
        /// The value spells Shapewise with a lowercase w, unlike the constant's name.
        /// </summary>
        public const string PreserveShapeWiseRepetitions = "PreserveShapewiseRepetitions";
        public const string LILOInformation = "LILO Information";
        public const string SkipMarkingProperties = "SkipMarkingProperties";
    }
}
