namespace ScanMaster.Customize
{
    using ScanMaster.Data;
    using ScanMaster.Data.Laser;
    using ScanMaster.Data.LILO;
    using ScanMaster.Data.Shapes;

    /// <summary>
    /// The property types the designer adds to shapes, by the type codes their classes declare.
    /// </summary>
    public enum ShapeTypeValues
    {
        ShapeLaser = LaserProperties.LaserPropertiesPropertyType,
        ShapeString = TextProperties.TextPropertiesPropertyType,
        ShapeImage = ImageProperties.ImagePropertiesPropertyType,
        ShapeCutterCompensation = CutterCompensationProperties.CutterCompensationPropertyType,
        ShapeHatchPatternGap = HatchPatternGapProperties.HatchPatternGapPropertyType,
        ShapeHatchPatternOffsetInOut = HatchPatternOffsetInOutProperties.HatchPatternOffsetInOutPropertyType,
        ShapeExtender = ShapePropertyExtender.ExtendedPropertiesPropertyType,
        ShapeLILO = LILOProperties.LILOPropertyType,
        ShapeSkipMarking = SkipMarkingProperties.SkipMarkingPropertyType,
        ShapeBarcode = BarcodeProperties.BarcodePropertiesPropertyType
    }
}
