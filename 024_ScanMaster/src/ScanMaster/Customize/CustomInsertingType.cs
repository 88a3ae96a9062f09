/*
 * Insertion modes numbered from 1001 after None (0), so DashLineSLA ends at 1007.
 */
namespace ScanMaster.Customize
{
    /// <summary>
    /// Custom insertation mode
    /// </summary>
    public enum CustomInsertingType
    {
        None, LogoUnScaled = 1001, RasterImage, DrillShape, DrillShapeUnScaled, RasterImageUnscaled, DashLine2Pt, DashLineSLA
    }
}
