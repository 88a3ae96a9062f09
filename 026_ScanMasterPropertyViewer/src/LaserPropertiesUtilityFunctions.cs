using Ixtador.Framework;
using Ixtador.Framework.Shapes;

using ScanMaster.Data;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Util;

namespace ScanMaster.PropertyViewer
{
    /// <summary>
    /// The laser values that follow a shape's modulation frequency. A raster image takes them from
    /// the raster and polygon scanning head rules of RasterShapeSupportiveUtil; any other shape
    /// keeps the values of its laser properties.
    /// </summary>
    public static class LaserPropertiesUtilityFunctions
    {
        public static float CalculateMarkingSpeeed(IxtadorShape shape, LaserProperties laserProperties,
                                                   PolygonScanningHeadSettings polygonScanningHeadData, Unit units)
        {
            IxtadorImage image = shape as IxtadorImage;
            return image != null
                ? RasterShapeSupportiveUtil.CalculateRasterMarkingSpeed(image, laserProperties, polygonScanningHeadData, units)
                : laserProperties.MarkingSpeed;
        }

        public static float CalculateModulationFrequency(IxtadorShape shape, LaserProperties laserProperties,
                                                         PolygonScanningHeadSettings polygonScanningHeadData, Unit units)
        {
            IxtadorImage image = shape as IxtadorImage;
            return image != null
                ? RasterShapeSupportiveUtil.CalculatePolygonScanningHeadModulationFrequency(image, laserProperties, polygonScanningHeadData, units)
                : laserProperties.ModulationFrequency;
        }

        /// <summary>
        /// Nothing gives a jump speed that follows the frequency: the laser's own stays.
        /// </summary>
        public static float CalculateJumpSpeed(IxtadorShape shape, LaserProperties laserProperties,
                                               PolygonScanningHeadSettings polygonScanningHeadData, Unit units)
        {
            return laserProperties.JumpSpeed;
        }

        /// <summary>
        /// Nothing gives a duty cycle that follows the frequency: channel one's stays, and the
        /// caller gives it to both channels.
        /// </summary>
        public static float CalculateDutyCycle(IxtadorShape shape, LaserProperties laserProperties)
        {
            return laserProperties.DutyCycleOne;
        }
    }
}
