using Ixtador.Framework;
using ScanMaster.Data.Laser;

namespace ScanMasterDesigner.Framework
{
    /// <summary>
    /// Laser property helpers: scaling the distance-based properties when a shape or document
    /// changes size or unit.
    /// </summary>
    public static partial class LaserPropertyUtil
    {
        /// <summary>
        /// Multiplies the properties that are distances (or distances per time) by the factor: the
        /// jump and marking speeds, the wobble thickness and the maximum radial error, the same
        /// ones the laser properties scale when they leave a laser variable.
        /// </summary>
        public static void ScaleLaserProperties(LaserPropertyBase laserProperties, float factor)
        {
            if (laserProperties == null)
            {
                return;
            }
            laserProperties.JumpSpeed *= factor;
            laserProperties.MarkingSpeed *= factor;
            laserProperties.WobbleThickness *= factor;
            laserProperties.MaxRadialError *= factor;
        }

        /// <summary>
        /// Scales the distance-based properties from one unit to another (a speed of 100 mm/s
        /// becomes about 3.937 in/s).
        /// </summary>
        public static void ScaleLaserProperties(LaserPropertyBase laserProperties, Unit fromUnit, Unit toUnit)
        {
            ScaleLaserProperties(laserProperties, Unit.ConvertToUnits(fromUnit, toUnit, 1f));
        }
    }
}
