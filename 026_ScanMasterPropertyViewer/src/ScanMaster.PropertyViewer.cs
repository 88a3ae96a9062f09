/*
 * Reconciles the three linked polar-array values (item count, angle between items, total angle)
 * once the user changes one of them while another stays locked, and also validates barcode and
 * text-shape text, recomputes laser settings that depend on modulation frequency, maps unit
 * systems, and converts raster resolution values. ValidAnglesAndNumberOfItemsOfPolarArray is the
 * public entry for the polar array: it checks the input for the locked item, derives one dependent
 * value, then hands over to CalculatePolarArrayLockedProperties, which uses the private angle and
 * count helpers. The resolution conversions take their factors from ResourceConstants, which loads
 * a byte block from an embedded manifest resource in its static constructor before the first read.
 * Shape extended properties are written through a helper that creates the property extender and
 * registers names when they are missing.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

using ScanMasterDesigner.Framework;

using WelveVex.ScanDevice.Base;

using Ixtador.Framework;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Shapes;

using ScanMaster.Data;
using ScanMaster.Data.Laser;
using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;
using BarcodeType = Ixtador.Framework.Barcode.BarcodeType;

namespace ScanMaster.PropertyViewer
{
    /// <summary>
    /// Stateless helpers for the property pages; every member is static and every polar-array value
    /// travels through ref parameters rather than fields.
    /// </summary>
    public static class ShapePropertyUtil
    {
        /// <summary>
        /// 2048 items, the upper bound published for a polar array's item count; the methods in
        /// this class do not compare against it.
        /// </summary>
        public static int NumberOfItemsMaximumValue 
        {
            get
            {                
                return 0x0800;
            }
        }

        public static int NumberOfItemsMinimumValue
        {
            get
            {
                // Two items is the smallest count published for a polar array.
                return 2;
            }
        }

        public static float AngleMaximumValue
        {
            get
            {
                // Bound for the total angle checked in the NumberOfItems branch below; the minimum
                // mirrors it at -36000.
                return 36000;
            }
        }

        public static float AngleMinimumValue
        {
            get
            {
                return -AngleMaximumValue;
            }
        }

        /// <summary>
        /// Returns true and rewrites the ref values once the locked item's input passes its check;
        /// otherwise returns false and sets errorMessage. A lockedItem outside the three handled
        /// states matches no case, so it returns false and leaves errorMessage untouched.
        /// </summary>
        public static bool ValidAnglesAndNumberOfItemsOfPolarArray(PolarArrayItemState lockedItem, PolarArrayItemState changingItem,
            ref int numberOfItems, ref float angleBetweenItems, ref float totalAngle, ref string errorMessage)
        {
            bool result = false;

            switch (lockedItem)
            {
                case PolarArrayItemState.TotalAngle:
                    // Zero items would make the division in ValidatePostionAngles meaningless, so
                    // it is rejected before any value is derived.
                    if (numberOfItems != 0)
                    {
                        // Recomputes the gap from the total, e.g. a total of 120 over 5 items
                        // gives 120 / 4 = 30.
                        ValidatePostionAngles(ref angleBetweenItems, totalAngle, numberOfItems);

                        result = true;
                        CalculatePolarArrayLockedProperties(lockedItem, changingItem, ref numberOfItems, ref angleBetweenItems, ref totalAngle);
                    }
                    else
                    {
                        errorMessage = global::A.VPK.ShapeProperty_ErrorMsg_NumberOfItemsCannotBeZero;
                    }
                        break;
                case PolarArrayItemState.AngleBetweenItems:
                    // A zero gap is rejected because CalculateNumberOfItems divides the total by
                    // it.
                    if (angleBetweenItems != 0.0f)
                    {
                        // Derives the count from the total, e.g. a total of 90 with a 30 gap gives
                        // |3| + 1 = 4 items.
                        CalculateNumberOfItems(ref numberOfItems, angleBetweenItems, totalAngle);

                        result = true;
                        CalculatePolarArrayLockedProperties(lockedItem, changingItem, ref numberOfItems, ref angleBetweenItems, ref totalAngle);
                    }
                    else
                    {
                        errorMessage = global::A.VPK.ShapeProperty_ErrorMsg_AngleCannotBeZero;
                    }
                    break;

                case PolarArrayItemState.NumberOfItems:
                    // Same rule as CalculateTotalAngle, done inline so the result can be
                    // range-checked before anything is written back: 5 items with a 30 gap give 4
                    // × 30 = 120, and 2 items with a 30 gap give 2 × 30 = 60.
                    float angle = angleBetweenItems * numberOfItems;

                    if ((numberOfItems != 2) && (angle != 0.0f))
                    {
                        angle = (numberOfItems - 1) * angleBetweenItems;
                    }

                    // Only a total inside ±36000 is accepted; on failure totalAngle keeps its
                    // incoming value and the message is formatted with both limits.
                    if ((angle >= AngleMinimumValue) && (angle <= AngleMaximumValue))
                    {
                        result = true;
                        totalAngle = angle;

                        CalculatePolarArrayLockedProperties(lockedItem, changingItem, ref numberOfItems, ref angleBetweenItems, ref totalAngle);
                    }
                    else
                    {
                        errorMessage = string.Format(CultureInfo.CurrentCulture,
                                       global::A.VPK.ShapeProperty_TotalAngleLimits, AngleMinimumValue, AngleMaximumValue);
                    }
                    break;
            }

            return result;
        }

        /// <summary>
        /// Makes the two values share one sign. With AngleBetweenItems the second argument is flipped,
        /// and with TotalAngle the first. Callers pass the locked item as the state, so when
        /// TotalAngle is locked the first argument (totalAngle) is the one negated.
        /// </summary>
        private static void _ValidateFeedDirection(PolarArrayItemState childPropertyState, ref float parent, ref float child)
        {
            switch (childPropertyState)
            {
                case PolarArrayItemState.AngleBetweenItems:
                    // A product below zero means the signs differ; a zero on either side leaves
                    // both values unchanged.
                    if ((parent * child) < 0.0)
                    {
                        child = -child;
                    }
                    break;

                case PolarArrayItemState.TotalAngle:
                    if ((parent * child) < 0.0)
                    {
                        parent = -parent;
                    }
                    break;
            }
        }

        /// <summary>
        /// The inverse of CalculateTotalAngle: a non-zero total with other than two items is split
        /// over n - 1 gaps, otherwise over n. For example, 120 or -120 over 5 items gives 30 or -30.
        /// </summary>
        private static void ValidatePostionAngles(ref float angleBetweenItems, float totalAngle, int numberOfItems)
        {
            // With exactly two items, or a zero total, the total is divided by the full count
            // instead of by the number of gaps.
            if (numberOfItems != 2 && totalAngle != 0.0f)
            {
                angleBetweenItems = totalAngle / (numberOfItems - 1);
            }
            else
            {
                angleBetweenItems = totalAngle / numberOfItems;
            }
        }

        /// <summary>
        /// Multiplies the gap by n - 1 gaps, except for two items or a zero product, where it
        /// multiplies by n. Example: 4 items at 30 give 90, and 2 items at 30 give 60.
        /// </summary>
        private static void CalculateTotalAngle(int numberOfItems, float angleBetweenItems, ref float totalAngle)
        {
            totalAngle = angleBetweenItems * numberOfItems;

            if (numberOfItems != 2 && totalAngle != 0.0f)
            {
                totalAngle = (numberOfItems - 1) * angleBetweenItems;
            }
        }

        /// <summary>
        /// The quotient is truncated toward zero before Abs is applied, so signs do not matter:
        /// -100 / 30 gives 3, plus 1 makes 4. A zero total always yields zero items.
        /// </summary>
        private static void CalculateNumberOfItems(ref int numberOfItems, float angleBetweenItems, float totalAngle)
        {
            if (totalAngle == 0.0f)
            {
                numberOfItems = Math.Abs((int)(totalAngle / angleBetweenItems));
            }
            else
            {
                numberOfItems = Math.Abs((int)(totalAngle / angleBetweenItems)) + 1;
            }
        }

        /// <summary>
        /// Brings the two unlocked values into agreement after one of them has changed. Any
        /// lockedItem and changingItem pair not handled below, including a pair where both are the
        /// same, leaves all three values as they are.
        /// </summary>
        private static void CalculatePolarArrayLockedProperties(PolarArrayItemState lockedItem, PolarArrayItemState changingItem,
                                ref int numberOfItems, ref float angleBetweenItems, ref float totalAngle)
        {
            if (lockedItem == PolarArrayItemState.TotalAngle)
            {
                switch (changingItem)
                {
                    case PolarArrayItemState.AngleBetweenItems:
                        // The gap is re-derived from the fixed total, then the total's sign is
                        // flipped if the two disagree.
                        ValidatePostionAngles(ref angleBetweenItems, totalAngle, numberOfItems);
                        _ValidateFeedDirection(lockedItem, ref totalAngle, ref angleBetweenItems);
                        break;
                    case PolarArrayItemState.NumberOfItems:
                        // The total is rebuilt from the new count and the current gap, then its
                        // sign is matched to the gap.
                        CalculateTotalAngle(numberOfItems, angleBetweenItems, ref totalAngle);
                        _ValidateFeedDirection(lockedItem, ref totalAngle, ref angleBetweenItems);
                        break;
                }
            }
            else if (lockedItem == PolarArrayItemState.AngleBetweenItems)
            {
                switch (changingItem)
                {
                    case PolarArrayItemState.TotalAngle:
                        // A round trip from the total to the gap and back to the total, so the
                        // total settles on the value implied by the count, e.g. 2 items and a
                        // total of 60 give a gap of 30 and a total of 60 again.
                        ValidatePostionAngles(ref angleBetweenItems, totalAngle, numberOfItems);
                        CalculateTotalAngle(numberOfItems, angleBetweenItems, ref totalAngle);
                        break;
                    case PolarArrayItemState.NumberOfItems:
                        CalculateTotalAngle(numberOfItems, angleBetweenItems, ref totalAngle);
                        // Here the gap is passed as the first argument and the total as the
                        // second, so with AngleBetweenItems it is the total that gets flipped to
                        // match the gap's sign.
                        _ValidateFeedDirection(lockedItem, ref angleBetweenItems, ref totalAngle);
                        break;
                }
            }
            else if (lockedItem == PolarArrayItemState.NumberOfItems)
            {
                switch (changingItem)
                {
                    case PolarArrayItemState.AngleBetweenItems:
                        // Rebuilds the total from the new gap and then recounts from that total; 5
                        // items at 30 give 120, and 120 / 30 + 1 = 5 keeps the count.
                        CalculateTotalAngle(numberOfItems, angleBetweenItems, ref totalAngle);
                        CalculateNumberOfItems(ref numberOfItems, angleBetweenItems, totalAngle);
                        break;
                    case PolarArrayItemState.TotalAngle:
                        // Recounts from the new total first, then rebuilds the total so it is a
                        // whole multiple of the gap: a total of 100 with a 30 gap gives 4 items
                        // and a total of 90.
                        CalculateNumberOfItems(ref numberOfItems, angleBetweenItems, totalAngle);
                        CalculateTotalAngle(numberOfItems, angleBetweenItems, ref totalAngle);
                        break;
                }
            }
        }

        /// <summary>
        /// Null or empty text is invalid. Otherwise the text is tried on a clone, so the caller's
        /// settings never receive the candidate text.
        /// </summary>
        public static bool ValidateBarcodeText(BarcodeSettings barcodeSettings, string text)
        {
            bool IsValidText = false;

            if (!string.IsNullOrEmpty(text))
            {
                IsValidText = true;
                BarcodeSettings newBarcodeSettings = barcodeSettings.Clone();
                newBarcodeSettings.Text = text;

                // The four types listed here are exempt from the '|' and ';' test below.
                bool is1DBarcode = (newBarcodeSettings.BarcodeType == BarcodeType.Upca ||
                                    newBarcodeSettings.BarcodeType == BarcodeType.Upce ||
                                    newBarcodeSettings.BarcodeType == BarcodeType.QRCode ||
                                    newBarcodeSettings.BarcodeType == BarcodeType.DataMatrix);

                string errorText = string.Empty;
                int errorMode = BarcodeErrorSupport.VALID;
                BarcodeData barcodeData = newBarcodeSettings.GetBarcodeData(out errorMode);

                // Text fails when no barcode data comes back, or when the data is empty and the
                // error mode is not VALID; data that is not empty passes even if an error mode was
                // reported.
                if (barcodeData == null || (barcodeData.FilledData.Length == 0 && errorMode != BarcodeErrorSupport.VALID))
                {
                    //Special characters are not supported for all 2D Barcode types.
                    if (!string.IsNullOrEmpty(text) && !is1DBarcode && (text.IndexOfAny(new char[] { '|', ';' }) >= 0))
                    {
                        IsValidText = false;
                    }
                    else
                    {
                        IsValidText = false;
                        errorText = BarcodeErrorSupport.GetBarcodeErrorText(errorMode);
                    }
                }
            }

            return IsValidText;
        }

        /// <summary>
        /// True when the text holds at least one character other than space, newline, carriage
        /// return or tab.
        /// </summary>
        public static bool ValidateTextShapeText(string text)
        {
            return ((FindTextIsEmptyOrWithOnlyWhiteSpaces(text)) == false);
        }

        /// <summary>
        /// Gets whether the text string is null or empty or with white spaces.
        /// </summary>
        /// <param name="textString">text string</param>
        /// <returns>True if text string is null or empty or with white spaces, else false.</returns>
        public static bool FindTextIsEmptyOrWithOnlyWhiteSpaces(string textString)
        {
            bool result = true;
            if (!string.IsNullOrEmpty(textString))
            {
                for (int index = 0; index < textString.Length; ++index)
                {
                    // Only these four characters count as blank, so other Unicode whitespace such
                    // as a non-breaking space makes the text count as content, unlike
                    // string.IsNullOrWhiteSpace.
                    if (textString[index] != ' ' && textString[index] != '\n' && textString[index] != '\r' && textString[index] != '\t')
                    {
                        result = false;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Writes results back into laserProperties in a fixed order: marking speed, modulation
        /// frequency, jump speed, then duty cycle. Each later calculation receives the same object
        /// after the earlier assignments, so reordering the steps can change what those
        /// calculations read.
        /// </summary>
        public static void UpdateModulationFrequencyRelatedLaserPoperties(IxtadorShape shape, LaserProperties laserProperties, 
                                                                          PolygonScanningHeadSettings polygonScanningHeadData, 
                                                                          Unit units)
        {           
            laserProperties.MarkingSpeed = LaserPropertiesUtilityFunctions.CalculateMarkingSpeeed(shape, laserProperties, 
                                                                                                  polygonScanningHeadData, units);
            float modulationFrequency = LaserPropertiesUtilityFunctions.CalculateModulationFrequency(shape, laserProperties, 
                                                                                                     polygonScanningHeadData, units);
            laserProperties.ModulationFrequency = modulationFrequency;
            laserProperties.JumpSpeed = LaserPropertiesUtilityFunctions.CalculateJumpSpeed(shape, laserProperties, 
                                                                                              polygonScanningHeadData, units);
            float dutyCycle = LaserPropertiesUtilityFunctions.CalculateDutyCycle(shape, laserProperties);
            // Both duty cycle channels receive the same computed value.
            laserProperties.DutyCycleOne = dutyCycle;
            laserProperties.DutyCycleTwo = dutyCycle;
        }

        /// <summary>
        /// Metric maps to millimeters and USStandard to inches; any other UnitType falls back to
        /// millimeters.
        /// </summary>
        public static DistanceUnit GetDistanceUnit(UnitType unitType)
        {
            DistanceUnit distanceUnit = DistanceUnit.Millimeters;
            
            switch (unitType)
            { 
                case UnitType.Metric:
                    distanceUnit = DistanceUnit.Millimeters;
                    break;
                case UnitType.USStandard:
                    distanceUnit = DistanceUnit.Inches;
                    break;
            }
            
            return distanceUnit;
        }

        /// <summary>
        /// Turns a value given in dots per inch into the destination style. The per-dot styles take
        /// the reciprocal, and the metric styles also scale by a factor read from the resource
        /// data. A zero input gives infinity for the per-dot styles, because float division does
        /// not throw.
        /// </summary>
        public static float GetDPIResolutionValue(float resolutionValue, RasterResolutionUnitStyle destinationStyle)
        {
            //Default is in DPI
            float dpiToRasterUnitOffset = resolutionValue;

            switch (destinationStyle)
            {
                case RasterResolutionUnitStyle.DotsPerInch:
                    dpiToRasterUnitOffset = resolutionValue;
                    break;

                case RasterResolutionUnitStyle.InchesPerDot:
                    // Inches per dot is the plain reciprocal of dots per inch, e.g. 200 gives
                    // 0.005.
                    dpiToRasterUnitOffset = 1 / resolutionValue;
                    break;

                case RasterResolutionUnitStyle.DotsPerMM:
                    dpiToRasterUnitOffset = (resolutionValue * ResourceConstants.ReadSingle(756));
                    break;

                case RasterResolutionUnitStyle.MMPerDot:
                    dpiToRasterUnitOffset = (1 / resolutionValue) * ResourceConstants.ReadSingle(764);
                    break;

                case RasterResolutionUnitStyle.MicronsPerDot:
                    dpiToRasterUnitOffset = (1 / resolutionValue) * ResourceConstants.ReadSingle(772);
                    break;

                // Unhandled styles return the input unchanged, the same as DotsPerInch.
                default:
                    dpiToRasterUnitOffset = resolutionValue;
                    break;
            }

            return dpiToRasterUnitOffset;
        }

        /// <summary>
        /// Converts toward dots per inch. It keeps the same case structure as
        /// GetDPIResolutionValue, but DotsPerMM divides by its stored factor, and every factor
        /// comes from its own resource offset.
        /// </summary>
        public static float ConvertDPIToResolutionValue(float resolutionValue, RasterResolutionUnitStyle destinationStyle)
        {
            //Default is in DPI
            float rasterunitTodpiOffset = resolutionValue;

            switch (destinationStyle)
            {
                case RasterResolutionUnitStyle.DotsPerInch:
                    rasterunitTodpiOffset = resolutionValue;
                    break;

                case RasterResolutionUnitStyle.InchesPerDot:
                    rasterunitTodpiOffset = (1 / resolutionValue);
                    break;

                case RasterResolutionUnitStyle.DotsPerMM:
                    rasterunitTodpiOffset = (resolutionValue / ResourceConstants.ReadSingle(780));
                    break;

                case RasterResolutionUnitStyle.MMPerDot:
                    rasterunitTodpiOffset = (1 / resolutionValue) * ResourceConstants.ReadSingle(788);
                    break;

                case RasterResolutionUnitStyle.MicronsPerDot:
                    rasterunitTodpiOffset = (1 / resolutionValue) * ResourceConstants.ReadSingle(796);
                    break;

                default:
                    rasterunitTodpiOffset = resolutionValue;
                    break;
            }

            return rasterunitTodpiOffset;
        }

        #region Private Methods
        /// <summary>
        /// Returns an offset for the given resolution style, built only from floats stored at fixed
        /// offsets in the resource data; DotsPerInch and any unhandled style return the first
        /// stored value.
        /// </summary>
        internal static float DotsPerInchOffsetFromRasterResolutionUnit(RasterResolutionUnitStyle rasterResolutionUnit)
        {
            float defaultOffset = ResourceConstants.ReadSingle(800);
            float divisor = ResourceConstants.ReadSingle(804);
            float dpiOffset = defaultOffset;

            switch (rasterResolutionUnit)
            {
                case RasterResolutionUnitStyle.DotsPerInch:
                    dpiOffset = defaultOffset;
                    break;

                case RasterResolutionUnitStyle.InchesPerDot:
                    dpiOffset = ResourceConstants.ReadSingle(808) / divisor;
                    break;

                case RasterResolutionUnitStyle.DotsPerMM:
                    dpiOffset = defaultOffset / ResourceConstants.ReadSingle(812);
                    break;
                case RasterResolutionUnitStyle.MMPerDot:
                    dpiOffset = ResourceConstants.ReadSingle(816) / divisor * ResourceConstants.ReadSingle(820);
                    break;

                case RasterResolutionUnitStyle.MicronsPerDot:
                    dpiOffset = ResourceConstants.ReadSingle(824) / divisor * ResourceConstants.ReadSingle(828);
                    break;

                default:
                    dpiOffset = defaultOffset;
                    break;
            }

            return dpiOffset;
        }

        /// <summary>
        /// Follows the same pattern as the method above, but reads its divisor and default from
        /// other offsets.
        /// </summary>
        internal static float InchPerDotOffsetFromRasterResolutionUnit(RasterResolutionUnitStyle rasterResolutionUnit)
        {
            float divisor = ResourceConstants.ReadSingle(832);
            float defaultOffset = ResourceConstants.ReadSingle(836);
            float dpiOffset = defaultOffset;

            switch (rasterResolutionUnit)
            {
                case RasterResolutionUnitStyle.DotsPerInch:
                    dpiOffset = defaultOffset;
                    break;

                case RasterResolutionUnitStyle.InchesPerDot:
                    dpiOffset = ResourceConstants.ReadSingle(840) / divisor;
                    break;

                case RasterResolutionUnitStyle.DotsPerMM:
                    dpiOffset = defaultOffset / ResourceConstants.ReadSingle(844);
                    break;

                case RasterResolutionUnitStyle.MMPerDot:
                    dpiOffset = ResourceConstants.ReadSingle(848) / divisor * ResourceConstants.ReadSingle(852);
                    break;

                case RasterResolutionUnitStyle.MicronsPerDot:
                    dpiOffset = ResourceConstants.ReadSingle(856) / divisor * ResourceConstants.ReadSingle(860);
                    break;

                default:
                    dpiOffset = defaultOffset;
                    break;
            }

            return dpiOffset;
        }
        #endregion // Private Methods

        /// <summary>
        /// Sets the shape's extended property of that name, registering it when the shape holds
        /// none yet (an imported shape may hold none).
        /// </summary>
        public static void UnProtectedSetProperties(IxtadorShape shape, string propertyName, object value)
        {
            // A shape that has no extender gets a fresh one, so the calls below can never run on a
            // null extender.
            if (shape.Extender == null)
            {
                shape.Extender = new PropertyExtender();
            }
            // Registering or setting depending on whether the name is already known lets the same
            // call handle both the first write and every later write.
            if (shape.Extender.IsPropertyRegistered(propertyName))
            {
                shape.Extender.SetProperty(propertyName, value);
            }
            else
            {
                shape.Extender.RegisterProperty(propertyName, value);
            }
        }

        /// <summary>
        /// Sets the shape's maximum segmentation error.
        /// </summary>
        public static void UnProtectedSetProperties(IxtadorShape shape, float maximumSegmentationError)
        {
            // The float is boxed to object and stored under the shared maximum segmentation error
            // property name.
            UnProtectedSetProperties(shape, ScanMaster.Data.Shapes.ExtendedPropertyNames.MaximumSegmentationErrorName, maximumSegmentationError);
        }
    }

    /// <summary>
    /// Holds one byte block, loaded once per application domain, and typed readers that interpret
    /// bytes at a caller-supplied offset.
    /// </summary>
    internal class ResourceConstants
    {
        internal static readonly byte[] data;

        static ResourceConstants()
        {
            if (data == null)
            {
                // The manifest resource name is kept Base64-encoded and turned into a string with
                // UTF-8 before the lookup.
                var resourceName = "U2Nhbk1hc3Rlci5Qcm9wZXJ0eVZpZXdlciU=";
                var nameBytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                // GetManifestResourceStream returns null when no resource has that name, and that
                // null is passed on as it is.
                Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                data = global::A.YVK.A(0, manifestResourceStream);
            }
        }

        /// <summary>
        /// BitConverter uses the machine's byte order and throws when fewer than 4 bytes (8 for the
        /// 64-bit readers) remain after the offset.
        /// </summary>
        internal static int ReadInt32(int offset) { return BitConverter.ToInt32(data, offset); }
        internal static long ReadInt64(int offset) { return BitConverter.ToInt64(data, offset); }
        internal static float ReadSingle(int offset) { return BitConverter.ToSingle(data, offset); }
        internal static double ReadDouble(int offset) { return BitConverter.ToDouble(data, offset); }

        /// <summary>
        /// Copies a length-prefixed run of bytes into destination. The length is a byte count and
        /// goes straight to Buffer.BlockCopy, so destination must be a primitive array with at
        /// least that many bytes.
        /// </summary>
        internal static void ReadArray(Array destination, int offset)
        {
            var length = 0;
            // High bit clear means a one-byte length of 0 to 127, and the data starts right after
            // it.
            if ((data[offset] & 0x80) == 0)
            {
                length = data[offset];
                offset++;
            }
            else if ((data[offset] & 0x40) == 0)
            {
                // Prefix 10 means a 14-bit length: -129 clears bit 7, so the bytes 0x81 0x02 give
                // (0x01 << 8) | 0x02 = 258.
                length = ((data[offset] & -129) << 8);
                length |= data[offset + 1];
                offset += 2;
            }
            else
            {
                // Prefix 11 means a 30-bit length in four bytes: -193 clears bits 7 and 6 of the
                // first byte before it is shifted up 24 bits.
                length = ((data[offset] & -193) << 24);
                length |= (data[offset + 1] << 16);
                length |= (data[offset + 2] << 8);
                length |= data[offset + 3];
                offset += 4;
            }
            // A zero length returns without copying anything.
            if (length < 1) return;
            Buffer.BlockCopy(data, offset, destination, 0, length);
        }
    }
}
