namespace ScanMaster.NewStructure
{
    using RALVELIO;

    /// <summary>
    /// The designer's colours, kept with the 2D project type preference; the 3D viewer's setup
    /// reads them.
    /// </summary>
    public class PreferredDesignerColors
    {
        public ColorRgb ObjectColor { get; set; }

        public ColorRgb RulerColor { get; set; }

        public ColorRgb RulerTextColor { get; set; }

        public ColorRgb MarkingAreaColor { get; set; }

        public ColorRgb MarkingAreaLineColor { get; set; }

        public ColorRgb BackgroundGradientTopColor { get; set; }

        public ColorRgb BackgroundGradientBottomColor { get; set; }

        public ColorRgb GridColor { get; set; }

        public ColorRgb SurfaceMarkingLogoColor { get; set; }

        public bool IsAntiAliasingEnabled { get; set; }
    }
}
