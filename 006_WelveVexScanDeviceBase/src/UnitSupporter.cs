using System;

namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// It defines the unit supporter class
    /// </summary>
    static class UnitSupporter
    {
        #region Internal Methods
        /// <summary>
        /// Convert method to convert units
        /// </summary>
        /// <param name="sourceUnit">
        /// Distance unit of the source
        /// </param>
        /// <param name="destinationUnit">
        /// Distance unit of the destination
        /// </param>
        /// <param name="valueToConvert">
        /// Units in float to convert
        /// </param>
        /// <returns>
        /// distance unit the of the destination
        /// </returns>
        internal static float ConvertToUnits(DistanceUnit sourceUnit, DistanceUnit destinationUnit, float valueToConvert)
        {
            // Only millimetres and inches are converted; any other pair, or two equal units,
            // leaves the value unchanged.
            float scaleFactor = 1;

            if (sourceUnit != destinationUnit)
            {
                if (destinationUnit == DistanceUnit.Inches && sourceUnit == DistanceUnit.Millimeters)
                {
                    // For example, 25.4 millimetres becomes 1 inch.
                    scaleFactor = (1 / 25.4f);
                }
                else if (destinationUnit == DistanceUnit.Millimeters && sourceUnit == DistanceUnit.Inches)
                {
                    scaleFactor = 25.4f;
                }
            }
            return valueToConvert * scaleFactor;
        }

        /// <summary>
        /// Convert method returns the units in angle
        /// </summary>
        /// <param name="sourceUnit">
        /// The source unit to convert
        /// </param>
        /// <param name="destinationUnit">
        /// The unit of destination
        /// </param>
        /// <param name="valueToConvert">
        /// The value of the unit to convert
        /// </param>
        /// <returns>
        /// The angle unit to convert
        /// </returns>
        private static float ConvertToUnits(AngleUnit sourceUnit, AngleUnit destinationUnit, float valueToConvert)
        {
            float scaleFactor = 1;

            if (sourceUnit != destinationUnit)
            {
                if (destinationUnit == AngleUnit.Radians && sourceUnit == AngleUnit.Degrees)
                {
                    // For example, 180 degrees becomes about 3.14159 radians, with float
                    // precision.
                    scaleFactor = (float)(1 * Math.PI / 180);
                }
                else if (destinationUnit == AngleUnit.Degrees && sourceUnit == AngleUnit.Radians)
                {
                    scaleFactor = (float)(180 / Math.PI);
                }
            }
            return valueToConvert * scaleFactor;
        }

        /// <summary>
        /// The ConvertToUnits is used to convert the units given in time unit 
        /// </summary>
        /// <param name="sourceUnit">
        /// A time unit from the speed unit 
        /// </param>
        /// <param name="destinationUnit">
        /// A time unit to the speed unit
        /// </param>
        /// <param name="valueToConvert">
        /// A value tells the conversion 
        /// </param>
        private static float ConvertToUnits(TimeUnit sourceUnit, TimeUnit destinationUnit, float valueToConvert)
        {
            float scaleFactor = 1;

            if (sourceUnit != destinationUnit)
            {
                if (destinationUnit == TimeUnit.Microseconds && sourceUnit == TimeUnit.Seconds)
                {
                    // For example, 0.5 seconds becomes 500000 microseconds. Any other pair of
                    // units keeps a factor of 1.
                    scaleFactor = (1 * 1000000);
                }
                else if (destinationUnit == TimeUnit.Seconds && sourceUnit == TimeUnit.Microseconds)
                {
                    scaleFactor = (1 * 1f / 1000000);
                }
            }
            return valueToConvert * scaleFactor;
        }

        /// <summary>
        /// The ConvertDistanceUnits is used to convert the units given in distance unit 
        /// </summary>
        /// <param name="hatchPattern">
        /// A type of HatchPattern 
        /// </param>
        /// <param name="scaleFactor">
        /// A scale factor
        /// </param>

        private static void ConvertDistanceUnits(HatchPattern hatchPattern, float scaleFactor)
        {
            switch (hatchPattern.Style)
            {
                case HatchingStyle.Line:
                    // The style decides the cast, so a style that does not match the object's type
                    // gives null from "as", and the next line then throws.
                    HatchPatternLine hpLine = hatchPattern as HatchPatternLine;
                    
                    // These fields are scaled in place, so converting twice compounds the scaling.
                    hpLine.BorderGap *= scaleFactor;
                    hpLine.Spacing *= scaleFactor;
                    hpLine.BaseX *= scaleFactor;
                    hpLine.BaseY *= scaleFactor;
                    break;
                case HatchingStyle.OffsetFill:
                    HatchPatternOffset hpOffsetFill = hatchPattern as HatchPatternOffset;
                    hpOffsetFill.OffsetGap *= scaleFactor;
                    break;
                case HatchingStyle.OffsetInOut:
                    HatchPatternOffsetInOut hpOffsetInOut = hatchPattern as HatchPatternOffsetInOut;
                    
                    hpOffsetInOut.InsideOffsetGap *= scaleFactor;
                    hpOffsetInOut.OutsideOffsetGap *= scaleFactor;

                    break;
                case HatchingStyle.Helix:
                    HatchPatternHelix hphelix = hatchPattern as HatchPatternHelix;
                    hphelix.HelixGap *= scaleFactor;
                    break;
                case HatchingStyle.Rectangular:
                    HatchPatternRectLine hpRect = hatchPattern as HatchPatternRectLine;
                    
                    hpRect.BorderGap *= scaleFactor;
                    hpRect.Spacing *= scaleFactor;
                    hpRect.BaseX *= scaleFactor;
                    hpRect.BaseY *= scaleFactor;
                    hpRect.StartOffset *= scaleFactor;
                    hpRect.EndOffset *= scaleFactor;
                    hpRect.LineReduction *= scaleFactor;

                    break;
            }
        }

        /// <summary>
        /// The ConvertAngleUnits is used to convert the units given in angle unit 
        /// </summary>
        /// <param name="hatchPattern">
        /// A type of HatchPattern 
        /// </param>
        /// <param name="scaleFactor">
        /// A scale factor 
        /// </param>
        private static void ConvertAngleUnits(HatchPattern hatchPattern, float scaleFactor)
        {
            // Only line and rectangular styles have an angle; other styles are left unchanged.
            switch (hatchPattern.Style)
            {
                case HatchingStyle.Line:
                    HatchPatternLine hpLine = hatchPattern as HatchPatternLine;
                    hpLine.Angle *= scaleFactor;
                    break;
                case HatchingStyle.Rectangular:
                    HatchPatternRectLine hpRect = hatchPattern as HatchPatternRectLine;
                    hpRect.Angle *= scaleFactor;
                    break;
            }
        }
        #endregion
        #region Private Methods

        /// <summary>
        /// Convert distance units - takes a LaserParameters instance and a scaling factor
        /// </summary>
        /// <param name="laserParameters">
        /// An instance of LaserParameters
        /// </param>
        /// <param name="scaleFactor">
        /// A scale factor
        /// </param>
        private static void ConvertDistanceUnits(LaserParameters laserParameters, float scaleFactor)
        {
            // The speeds are scaled by the distance factor alone, with no change to their time
            // base.
            laserParameters.JumpSpeed *= scaleFactor;
            laserParameters.MarkingSpeed *= scaleFactor;
            laserParameters.WobbleThickness *= scaleFactor;
            laserParameters.MaxRadialError *= scaleFactor; 
        }
        /// <summary>
        /// Convert distance units - takes a RasterParameters instance and a scaling factor
        /// </summary>
        /// <param name="rasterParameters">
        /// An instance of RasterParameters
        /// </param>
        /// <param name="scaleFactor">
        /// A scale factor
        /// </param>
        private static void ConvertDistanceUnits(RasterParameters rasterParameters, float scaleFactor)
        {
            rasterParameters.PixelModulation.LeadIn *= scaleFactor;
            rasterParameters.PixelModulation.LeadOut *= scaleFactor;
        }

        /// <summary>
        /// Convert angle units - takes a LaserParameters instance and a scaling factor
        /// </summary>
        /// <param name="laserParameters">
        /// A parameter specifying an instance of LaserParameters
        /// </param>
        /// <param name="scaleFactor">
        /// A parameter specifying the scale factor used to convert the angle unit
        /// </param>
        private static void ConvertAngleUnits(LaserParameters laserParameters, float scaleFactor)
        {
            laserParameters.BreakAngle *= scaleFactor;
        }

        /// <summary>
        /// Convert time units - takes a LaserParameters instance and a scaling factor.
        /// </summary>
        /// <param name="laserParameters">
        /// A parameter specifying an instance of LaserParameters
        /// </param>
        /// <param name="scaleFactor">
        /// A parameter specifying the scale factor used to convert the time unit
        /// </param>
        private static void ConvertTimeUnits(LaserParameters laserParameters, float scaleFactor)
        {
            // The integer delays are truncated to whole numbers after scaling, so microseconds to
            // seconds makes 250 become 0; PipelineDelay is a float and keeps its fractional part.
            laserParameters.JumpDelay = (int)(laserParameters.JumpDelay * scaleFactor);
            laserParameters.LaserOnDelay = (int)(laserParameters.LaserOnDelay * scaleFactor);
            laserParameters.LaserOffDelay = (int)(laserParameters.LaserOffDelay * scaleFactor);
            laserParameters.MarkDelay = (int)(laserParameters.MarkDelay * scaleFactor);
            laserParameters.PolyDelay = (int)(laserParameters.PolyDelay * scaleFactor);
            laserParameters.PipelineDelay = laserParameters.PipelineDelay * scaleFactor;
        }
#endregion

        #region Public Methods

        /// <summary>
        /// ConvertToUnits method will commence the unit conversion
        /// </summary>
        /// <param name="hatchPattern">
        /// A type of hatch pattern
        /// </param>
        /// <param name="destinationUnit">
        /// Distance unit of the destination
        /// </param>
        public static void ConvertToUnits(HatchPattern hatchPattern, DistanceUnit destinationUnit)
        {
            // The factor is taken by converting 1, and then applied to every distance field. The
            // unit property on the pattern itself is not changed here.
            float scaleFactor = ConvertToUnits(hatchPattern.DistanceUnit, destinationUnit, 1);

            ConvertDistanceUnits(hatchPattern, scaleFactor);
        }

        /// <summary>
        /// The ConvertToUnits is used to convert the units given in angle unit 
        /// </summary>
        /// <param name="hatchPattern">
        /// A type of HatchPattern 
        /// </param>
        /// <param name="angleUnit">
        /// The angle unit to convert to 
        /// </param>
        public static void ConvertToUnits(HatchPattern hatchPattern, AngleUnit angleUnit)
        {
            float scaleFactor = ConvertToUnits(hatchPattern.AngleUnit, angleUnit, 1);

            ConvertAngleUnits(hatchPattern, scaleFactor);
        }

        /// <summary>
        /// ConvertToUnits method takes a LaserParameters instance and the distance unit to convert to
        /// </summary>
        /// <param name="laserParameters">
        /// An instance of LaserParameters
        /// </param>
        /// <param name="destinationUnit">
        /// A destination unit of type DistanceUnit
        /// </param>
        public static void ConvertToUnits(LaserParameters laserParameters, DistanceUnit destinationUnit)
        {
            float scaleFactor = ConvertToUnits(laserParameters.DistanceUnit, destinationUnit, 1);

            ConvertDistanceUnits(laserParameters, scaleFactor);
        }

        /// <summary>
        /// ConvertToUnits method takes a LaserParameters instance and the angle unit to convert to
        /// </summary>
        /// <param name="laserParameters">
        /// A parameter specifying an instance of LaserParameters
        /// </param>
        /// <param name="angleUnit">
        /// A parameter specifying the angle unit used to convert
        /// </param>
        public static void ConvertToUnits(LaserParameters laserParameters, AngleUnit angleUnit)
        {
            float scaleFactor = ConvertToUnits(laserParameters.AngleUnit, angleUnit, 1);

            ConvertAngleUnits(laserParameters, scaleFactor);
        }

        /// <summary>
        /// ConvertToUnit method takes a LaserParameters instance and the time unit to convert to
        /// </summary>
        /// <param name="laserParameters">
        /// A parameter specifying an instance of LaserParameters
        /// </param>
        /// <param name="timeUnit">
        /// A parameter specifying the time unit used to convert
        /// </param>
        public static void ConvertToUnits(LaserParameters laserParameters, TimeUnit timeUnit)
        {
            // Only the delays change; the TimeUnit property stays as it was, so the caller has to
            // update it.
            float scaleFactor = ConvertToUnits(laserParameters.TimeUnit, timeUnit, 1);

            ConvertTimeUnits(laserParameters, scaleFactor);
        }

        /// <summary>
        /// ConvertToUnits method takes a RasterParameters instance and the distance unit to convert to
        /// </summary>
        /// <param name="rasterParameters">
        /// An instance of RasterParameters
        /// </param>
        /// <param name="destinationUnit">
        /// A destination unit of type DistanceUnit
        /// </param>
        public static void ConvertToUnits(RasterParameters rasterParameters, DistanceUnit destinationUnit)
        {
            float scaleFactor = ConvertToUnits(rasterParameters.DistanceUnit, destinationUnit, 1);

            ConvertDistanceUnits(rasterParameters, scaleFactor);
        }

        /// <summary>
        /// Convert Angle Units - convert from the current angle unit to the required angle unit
        /// </summary>
        /// <param name="currentAngleUnit">
        /// A parameter specifying the current angle unit from which to 
        /// convert from
        /// </param>
        /// <param name="requiredAngleUnit">
        /// A parameter specifying the required angle unit to convert to
        /// </param>
        /// <param name="angleValue">
        /// A parameter specifying the angle value that will be converted
        /// </param>
        /// <returns>
        /// Returns the converted angle value
        /// </returns>
        internal static float ConvertAngleUnits(AngleUnit currentAngleUnit, AngleUnit requiredAngleUnit, float angleValue)
        {
            float output = angleValue;

            if (currentAngleUnit != requiredAngleUnit)
            {
                if (currentAngleUnit == AngleUnit.Degrees && requiredAngleUnit == AngleUnit.Radians)
                {
                    // The same conversion as the private overload, but this computes directly on
                    // the given value rather than on a factor.
                    output = angleValue * (float)Math.PI / 180f;
                }
                else if (currentAngleUnit == AngleUnit.Radians && requiredAngleUnit == AngleUnit.Degrees)
                {
                    output = Convert.ToSingle(angleValue * 180f / Math.PI);
                }
            }
            return output;
        }
        #endregion
}
}
