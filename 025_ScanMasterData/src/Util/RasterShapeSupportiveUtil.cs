/*
 * Computes speeds and frequencies for raster marking with a polygon scanning head. Two overloads
 * of CalculatePolygonScanningHeadMarkingSpeed derive a marking speed from facet count,
 * lines-per-second speed, scan field and an averaged X/Y scale, one reading the device
 * configuration and one reading a PolygonScanningHeadSettings object.
 * UpdatePolygonScanningHeadSettings copies configuration values into such a settings object and
 * then calls the settings overload to fill its MarkingSpeed, which
 * CalculatePolygonScanningHeadModulationFrequency and CalculateRasterMarkingSpeed read later.
 * Image values come from the ImageProperties entry registered on the raster image's extender.
 */
using System;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Shapes;

namespace ScanMaster.Data.Util
{
    /// <summary>
    /// This is a static class that contains supporting functions for raster shapes.
    /// </summary>
    public static class RasterShapeSupportiveUtil
    {
        #region Private Methods

        /// <summary>
        /// Picks DpiVertical for left-to-right and right-to-left scanning and DpiHorizontal for
        /// every other direction.
        /// </summary>
        public static float GetPixelPerInch(IxtadorImage rasterImage, ImageProperties imageProperties, Unit unit)
        {
            float pixelPerInch = 0;

            if ((imageProperties.RasterScanningDirection == RasterScanningDirection.LeftToRight) || (imageProperties.RasterScanningDirection == RasterScanningDirection.RightToLeft))
            {
                pixelPerInch = imageProperties.DpiVertical;
            }
            else
            {
                pixelPerInch = imageProperties.DpiHorizontal;
            }

            return pixelPerInch;
        }

        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// Calculates the polygon scanning head marking speed.
        /// </summary>
        /// <param name="configData">The configuration data.</param>
        /// <param name="currentUunit">The current unit.</param>
        public static float CalculatePolygonScanningHeadMarkingSpeed(DeviceConfigurationData configData, Unit currentUunit)
        {
            // Returned unchanged when the configuration has no polygon head data.
            var markingSpeed = 1000f;

            if (configData.PolygonScanningHeadData != null)
            {
                var discreateSpeedString = configData.PolygonScanningHeadData.DiscreteSpeedsInLinesPerSec;
                var discreateSpeedSelection = configData.PolygonScanningHeadData.DiscreteSpeedSelection;
                // Starts at 10 lines per second; an out-of-range DiscreteSpeedSelection keeps 10,
                // while an entry that fails to parse sets it to 0, because float.TryParse zeroes
                // its out value on failure.
                var speedInLinesPerSec = 10f;

                if (!string.IsNullOrEmpty(discreateSpeedString))
                {
                    var listDiscreateSpeeds = discreateSpeedString.Split(',');
                    // For "100,200,400" with selection 1 the speed becomes 200.
                    if (listDiscreateSpeeds.Length > discreateSpeedSelection)
                    {
                        _ = float.TryParse(listDiscreateSpeeds[discreateSpeedSelection], out speedInLinesPerSec);
                    }
                }

                // Degrees the mirror turns per facet; 8 facets give 45.
                var mirrorDegreesPerMove = 360 / configData.PolygonScanningHeadData.NumFacets;

                // SpeedControlMode 1 replaces the list value with VariableSpeedSetPoint; any other
                // mode keeps the list value.
                speedInLinesPerSec = (configData.PolygonScanningHeadData.SpeedControlMode == 1) ? configData.PolygonScanningHeadData.VariableSpeedSetPoint : speedInLinesPerSec;

                var mirrorDegreesPerSec = speedInLinesPerSec * mirrorDegreesPerMove;

                var secondsPerMirrorMove = 1 / mirrorDegreesPerSec;

                // Averages the X and Y scale factors and divides 2^24 (16,777,216) by that
                // average; an average of 1000 gives about 16,777 per millimetre.
                var xx = configData.MMToActuatorSpace.XX;
                var yy = configData.MMToActuatorSpace.YY;
                var gg = (xx + yy) / 2;
                var bitsPerMm = (1 << 24) / gg;
                var scanFieldInDegrees = configData.PolygonScanningHeadData.ScanFieldInDegrees;

                // Trace: 8 facets at 100 lines/s give 4500 degrees/s, so one move takes 1/4500 s;
                // a 30 degree field gives aa of about 0.00667 s, and with bitsPerMm 16,777.216 the
                // result bb is about 2,516,582, converted from millimetres into the current unit.
                var aa = secondsPerMirrorMove * scanFieldInDegrees;
                var bb = bitsPerMm / aa;
                markingSpeed = Unit.ConvertToUnits(new Unit(UnitType.Millimeter), currentUunit, bb);
            }

            return markingSpeed;
        }

        /// <summary>
        /// Calculates the polygon scanning head marking speed.
        /// </summary>
        /// <param name="polygonScanningHeadData">The PolygonScanningHeadSettings.</param>
        /// <param name="currentUunit">The current unit.</param>
        public static float CalculatePolygonScanningHeadMarkingSpeed(PolygonScanningHeadSettings polygonScanningHeadData, Unit currentUunit)
        {
            // Same computation as the configuration overload, but it returns 1000 unless the
            // settings exist and PolygonScanningEnabled is true, and takes the scale from XFactor
            // and YFactor.
            var markingSpeed = 1000f;

            if (polygonScanningHeadData != null && polygonScanningHeadData.PolygonScanningEnabled)
            {
                var discreateSpeedString = polygonScanningHeadData.DiscreteSpeedsInLinesPerSec;
                var discreateSpeedSelection = polygonScanningHeadData.DiscreteSpeedSelection;
                var speedInLinesPerSec = 10f;

                if (!string.IsNullOrEmpty(discreateSpeedString))
                {
                    var listDiscreateSpeeds = discreateSpeedString.Split(',');
                    if (listDiscreateSpeeds.Length > discreateSpeedSelection)
                    {
                        _ = float.TryParse(listDiscreateSpeeds[discreateSpeedSelection], out speedInLinesPerSec);
                    }
                }

                var mirrorDegreesPerMove = 360 / polygonScanningHeadData.NumFacets;

                speedInLinesPerSec = (polygonScanningHeadData.SpeedControlMode == 1) ? polygonScanningHeadData.VariableSpeedSetPoint : speedInLinesPerSec;

                var mirrorDegreesPerSec = speedInLinesPerSec * mirrorDegreesPerMove;

                var secondsPerMirrorMove = 1 / mirrorDegreesPerSec;

                var xx = polygonScanningHeadData.XFactor;
                var yy = polygonScanningHeadData.YFactor;
                var gg = (xx + yy) / 2;
                var bitsPerMm = (1 << 24) / gg;
                var scanFieldInDegrees = polygonScanningHeadData.ScanFieldInDegrees;

                var aa = secondsPerMirrorMove * scanFieldInDegrees;
                var bb = bitsPerMm / aa;
                markingSpeed = Unit.ConvertToUnits(new Unit(UnitType.Millimeter), currentUunit, bb);
            }

            return markingSpeed;
        }

        /// <summary>
        /// Calculates the polygon scanning head modulation frequency.
        /// </summary>
        /// <param name="rasterImage">The raster image.</param>
        /// <param name="laserProperties">The laser properties.</param>
        /// <param name="polygonScanningHeadData">The PolygonScanningHeadSettings.</param>
        /// <param name="unit">The unit.</param>
        public static float CalculatePolygonScanningHeadModulationFrequency(IxtadorImage rasterImage, LaserProperties laserProperties, PolygonScanningHeadSettings polygonScanningHeadData, Unit unit)
        {
            // The laser's own ModulationFrequency is returned unless the image has ImageProperties
            // registered and the polygon head is enabled.
            var modulationFrequency = laserProperties.ModulationFrequency;
            var imageProperties = rasterImage.Extender.GetProperty<ImageProperties>("ImageProperties");

            if (imageProperties != null && polygonScanningHeadData != null && polygonScanningHeadData.PolygonScanningEnabled)
            {
                // 10 pixels and 300 dpi stay in effect only for a scanning direction outside the
                // four handled cases.
                var numPixelsPerLine = 10f;
                var pixelPerInch = 300f;

                switch (imageProperties.RasterScanningDirection)
                {
                    case RasterScanningDirection.LeftToRight:
                    case RasterScanningDirection.RightToLeft:
                        numPixelsPerLine = rasterImage.ImageWidth;
                        pixelPerInch = imageProperties.DpiHorizontal;
                        break;

                    case RasterScanningDirection.TopToBottom:
                    case RasterScanningDirection.BottomToTop:
                        numPixelsPerLine = rasterImage.ImageHeight;
                        pixelPerInch = imageProperties.DpiVertical;
                        break;
                }

                // The pixel count is passed to ConvertToUnits as a length in unit, both here for
                // millimetres and below for inches in pixelsPerLinesPerInch.
                var imageWidthInMm = Unit.ConvertToUnits(unit, new Unit(UnitType.Millimeter), numPixelsPerLine);

                // numLinesPerInch multiplies both cc and bb, so it cancels; gg also appears in
                // both cc and linesPerSecond, leaving cc * numLinesPerInch / bb equal to
                // imageWidthInMm * 1e6 / markingSpeedInMmPerSec.
                var numLinesPerInch = 10f;
                var pixelsPerLinesPerInch = pixelPerInch * Unit.ConvertToUnits(unit, new Unit(UnitType.Inch), numPixelsPerLine);
                var xx = polygonScanningHeadData.XFactor;
                var yy = polygonScanningHeadData.YFactor;
                var gg = (xx + yy) / 2;
                var cc = imageWidthInMm * gg;
                var markingSpeedInMmPerSec = Unit.ConvertToUnits(unit, new Unit(UnitType.Millimeter), polygonScanningHeadData.MarkingSpeed);
                var linesPerSecond = gg * markingSpeedInMmPerSec * 1E-6f;

                var bb = linesPerSecond * numLinesPerInch;
                // Trace with unit millimetre, 254 pixels, 100 dpi, 1000 mm/s and no on-delay: the
                // first term is 254,000, pixelsPerLinesPerInch is 100 * 10 = 1000, ee is 254,000,
                // and the frequency is 1 / 0.254, about 3.94.
                var ee = (cc * numLinesPerInch / bb - laserProperties.LaserOnDelay) * 1000 / pixelsPerLinesPerInch;
                modulationFrequency = 1 / (ee * 1E-6f);
            }

            return modulationFrequency;
        }

        /// <summary>
        /// Updates the polygon scanning head settings.
        /// </summary>
        /// <param name="polygonScanningHeadData">The polygon scanning head data.</param>
        /// <param name="configData">The configuration data.</param>
        /// <param name="unit">The unit.</param>
        public static void UpdatePolygonScanningHeadSettings(PolygonScanningHeadSettings polygonScanningHeadData, DeviceConfigurationData configData, Unit unit)
        {
            if (polygonScanningHeadData == null)
            {
                polygonScanningHeadData = new PolygonScanningHeadSettings();
            }

            // Nothing is changed when the configuration has no polygon head data.
            if ((polygonScanningHeadData != null) && (configData.PolygonScanningHeadData != null))
            {
                polygonScanningHeadData.PolygonScanningEnabled = configData.PolygonScanningHeadData.IsPolygonScanningEnabled;

                // Without the polygon file in the control configuration only
                // PolygonScanningEnabled is updated; with it, every head parameter is copied
                // across.
                if (configData.PolygonScanningHeadData.IsPolygonFileUsedInControlConfig)
                {
                    polygonScanningHeadData.XFactor = configData.MMToActuatorSpace.XX;
                    polygonScanningHeadData.YFactor = configData.MMToActuatorSpace.YY;
                    polygonScanningHeadData.DiscreteSpeedSelection = configData.PolygonScanningHeadData.DiscreteSpeedSelection;
                    polygonScanningHeadData.DiscreteSpeedsInLinesPerSec = configData.PolygonScanningHeadData.DiscreteSpeedsInLinesPerSec;
                    polygonScanningHeadData.ScanFieldInDegrees = configData.PolygonScanningHeadData.ScanFieldInDegrees;
                    polygonScanningHeadData.NumFacets = configData.PolygonScanningHeadData.NumFacets;
                    polygonScanningHeadData.IsPolygonFileUsedInControlConfig = configData.PolygonScanningHeadData.IsPolygonFileUsedInControlConfig;
                    polygonScanningHeadData.SpeedControlMode = configData.PolygonScanningHeadData.SpeedControlMode;
                    polygonScanningHeadData.VariableSpeedSetPoint = configData.PolygonScanningHeadData.VariableSpeedSetPoint;
                    polygonScanningHeadData.VariableSpeedRange = configData.PolygonScanningHeadData.VariableSpeedRange;
                    // Runs after all copies and after the enabled flag is set, because the
                    // overload reads those fields; a disabled head stores 1000.
                    polygonScanningHeadData.MarkingSpeed = CalculatePolygonScanningHeadMarkingSpeed(polygonScanningHeadData, unit);
                }
            }
        }

        /// <summary>
        /// Calculates the raster marking speed.
        /// </summary>
        /// <param name="rasterImage">The raster image.</param>
        /// <param name="imageLaserProperties">The laser properties.</param>
        /// <param name="polygonScanningHeadData">The polygon scanning head data.</param>
        /// <param name="unit">The unit.</param>
        public static float CalculateRasterMarkingSpeed(IxtadorImage rasterImage, LaserProperties imageLaserProperties, PolygonScanningHeadSettings polygonScanningHeadData, Unit unit)
        {
            // The laser's MarkingSpeed is kept unless pixel modulation is Power or JumpAndFire;
            // ImageProperties must be registered, and for those two modes polygonScanningHeadData
            // must be non-null, as neither is checked here.
            var markingSpeed = imageLaserProperties.MarkingSpeed;
            var imageProperties = rasterImage.Extender.GetProperty<ImageProperties>("ImageProperties");

            if ((imageProperties.PixelModulation == PixelModulation.Power) || (imageProperties.PixelModulation == PixelModulation.JumpAndFire))
            {
                var isPolygonScanningEnabled = polygonScanningHeadData.PolygonScanningEnabled;
                if ((imageProperties.PixelModulation == PixelModulation.Power) && isPolygonScanningEnabled)
                {
                    // With polygon scanning enabled the polygon head drives the speed
                    markingSpeed = polygonScanningHeadData.MarkingSpeed;
                }
                else
                {
                    // Marking speed is derived from the modulation frequency
                    var pixelPerInch = GetPixelPerInch(rasterImage, imageProperties, unit);

                    var modulationFrequency = imageLaserProperties.ModulationFrequency;
                    // Trace: at 1000 Hz and 300 pixels per inch, 1000 / 1000 * 300 / 1,000,000
                    // gives 0.0003; with CustomUnitsPerInch of 25.4 the speed is 25.4 / 0.0003,
                    // about 84,667.
                    var timeBetweenTwoSampleinUs = 1000 / modulationFrequency * pixelPerInch / 1000000f;
                    markingSpeed = unit.CustomUnitsPerInch / timeBetweenTwoSampleinUs;
                }
            }
            return markingSpeed;
        }

        #endregion Public Methods
    }
}
