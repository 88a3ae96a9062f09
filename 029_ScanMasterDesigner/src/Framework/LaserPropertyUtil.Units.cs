using System;
using Ixtador.Framework;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Shapes;

namespace ScanMasterDesigner.Framework
{
    /// <summary>
    /// Laser property helpers for a laser profile of other units, and the laser panel's labels
    /// that name the document's unit.
    /// </summary>
    public static partial class LaserPropertyUtil
    {
        /// <summary>
        /// Converts the angles (the break angle) from one angle unit to the other.
        /// </summary>
        public static void ConvertAngleUnits(LaserProperties laserProperties, AngleUnitType fromUnit, AngleUnitType toUnit)
        {
            if (fromUnit != toUnit)
            {
                laserProperties.BreakAngle *= toUnit == AngleUnitType.Radians ? (float)(Math.PI / 180.0) : (float)(180.0 / Math.PI);
            }
        }

        /// <summary>
        /// Converts the delays from one time unit to the other; the whole-number delays drop their
        /// fraction, as a drilling recipe's time unit change does.
        /// </summary>
        public static void ConvertTimeUnits(LaserProperties laserProperties, TimeUnitType fromUnit, TimeUnitType toUnit)
        {
            if (fromUnit == toUnit)
            {
                return;
            }
            float factor = toUnit == TimeUnitType.Microseconds ? 1000000f : 0.000001f;
            laserProperties.JumpDelay = (int)(laserProperties.JumpDelay * factor);
            laserProperties.LaserOnDelay = (int)(laserProperties.LaserOnDelay * factor);
            laserProperties.LaserOffDelay = (int)(laserProperties.LaserOffDelay * factor);
            laserProperties.MarkDelay = (int)(laserProperties.MarkDelay * factor);
            laserProperties.PolyDelay = (int)(laserProperties.PolyDelay * factor);
            laserProperties.PipelineDelay *= factor;
        }

        public static string GetMarkSpeedText(Unit unit)
        {
            return "Mark Speed (" + unit.UnitName + "/s)";
        }

        public static string GetJumpSpeedText(Unit unit)
        {
            return "Jump Speed (" + unit.UnitName + "/s)";
        }

        public static string GetMaxRadialErrorText(Unit unit)
        {
            return "Max Radial Error (" + unit.UnitName + ")";
        }

        public static string GetLissajousWobbleXWidthText(Unit unit)
        {
            return "X Width (" + unit.UnitName + ")";
        }

        public static string GetLissajousWobbleYWidthText(Unit unit)
        {
            return "Y Width (" + unit.UnitName + ")";
        }

        public static string GetCircularWobbleThickness(Unit unit)
        {
            return "Thickness (" + unit.UnitName + ")";
        }
    }
}
