namespace ScanMaster.NewStructure
{
    using RALVELIO;

    /// <summary>
    /// The 3D viewer's colours and anti-aliasing switch among the 2D project type's preferences,
    /// as the 3D project's viewer reads them (written from that caller: each colour is handed
    /// to the viewer's configuration as it stands).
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
