using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface.Svi;
using Ixtador.Framework.Barcode;
using System.Collections.Generic;

namespace WelveVex.ScanDevice.ScanInterface
{
    /// <summary>
    /// Utilities related to scanning images.
    /// </summary>
    public static class ScanningImageUtilities
    {
        /// <summary>
        /// This is the byte count that is the limit used to determine if an image should be streamed when scanning it.
        /// </summary>
        public const int StreamedImageByteCountLimit = 40 * 1024;

        /// <summary>
        /// A limit, below which we shouldn't care about streaming to reduce overhead.
        /// </summary>
        public const int NoNeedStreamingLimit = 32 * 1024;
        
        /// <summary>
        /// The streamed image initialization message sent when preparing to scan a streamed image.
        /// </summary>
        public const string StreamedImageInitRequest = "0F3CC959AC48427A8BFDE3F476F9133C_StreamImageInit";

        /// <summary>
        /// The streamed image initialization success message sent after being prepared to scan a streamed image.
        /// </summary>
        public const string StreamedImageInitSuccessAck = "0F3CC959AC48427A8BFDE3F476F9133C_StreamImageInitSuccess";

        /// <summary>
        /// The streamed image initialization failure message sent when unable to prepare to scan a streamed image.
        /// </summary>
        public const string StreamedImageInitFailedAck = "0F3CC959AC48427A8BFDE3F476F9133C_StreamImageInitFailed";

        /// <summary>
        /// The streamed image get data message sent to retrive streaming data for a streamed image.
        /// </summary>
        public const string StreamedImageGetDataRequest = "0F3CC959AC48427A8BFDE3F476F9133C_StreamImageGetData";

        /// <summary>
        /// The streamed image get data success message sent with the data requested for streaming.
        /// </summary>
        public const string StreamedImageGetDataSuccessAck = "0F3CC959AC48427A8BFDE3F476F9133C_StreamImageGetDataSuccess";

        /// <summary>
        /// The streamed image get data failure message sent when unable to retrieve the requested data to stream.
        /// </summary>
        public const string StreamedImageGetDataFailedAck = "0F3CC959AC48427A8BFDE3F476F9133C_StreamImageGetDataFailed";

        /// <summary>
        /// Exports the to SVI.
        /// </summary>
        /// <param name="scanCommandSet">
        /// The scan command set.
        /// </param>
        /// <param name="distanceUnitType">
        /// Type of the distance unit.
        /// </param>
        /// <param name="requiredLicenseKeys">
        /// The required license keys.
        /// </param>
        /// <param name="simulatedSkyWritingEnabled">
        /// Flag, indicating whether or not skywriting is simulated.
        /// </param>
        /// <returns>
        /// The <see cref="byte"/> - The image file as a byte array.
        /// </returns>
        public static byte[] ExportToSvi(ScanCommandSet scanCommandSet, DistanceUnit distanceUnitType, IEnumerable<int> requiredLicenseKeys, bool simulatedSkyWritingEnabled)
        {
            // A fresh writer per call; the result is one complete image for the single command
            // set.
            SviWriter writer = new SviWriter();
            return writer.Serialize(scanCommandSet, distanceUnitType, requiredLicenseKeys, simulatedSkyWritingEnabled);
        }

        /// <summary>
        /// Exports to SVI.
        /// </summary>
        /// <param name="scanCommandSets">
        /// The scan command sets.
        /// </param>
        /// <param name="distanceUnitType">
        /// Type of the distance unit.
        /// </param>
        /// <param name="requiredLicenseKeys">
        /// The required license keys.
        /// </param>
        /// <param name="simulatedSkyWritingEnabled">
        /// Flag, indicating whether or not skywriting is simulated.
        /// </param>
        /// <returns>
        /// The <see cref="byte"/> - The image file as a byte array.
        /// </returns>
        public static byte[] ExportToSvi(IEnumerable<ScanCommandSet> scanCommandSets, DistanceUnit distanceUnitType, IEnumerable<int> requiredLicenseKeys, bool simulatedSkyWritingEnabled)
        {
            // Each set is serialized as a complete image and the byte arrays are concatenated
            // without separators or a count.
            List<byte> resultList = new List<byte>();

            // One writer is reused for all sets, so any state it keeps between Serialize calls
            // carries over from set to set.
            SviWriter writer = new SviWriter();
            foreach (ScanCommandSet scanCommandSet in scanCommandSets)
            {
                byte[] scanCommandByteArray = writer.Serialize(scanCommandSet, distanceUnitType, requiredLicenseKeys, simulatedSkyWritingEnabled);
                resultList.AddRange(scanCommandByteArray);
            }

            // An empty sequence of sets yields an empty array.
            return resultList.ToArray();
        }

        /// <summary>
        /// Generates a barcode hatch pattern.
        /// </summary>
        /// <param name="pattern">
        /// The SCI barcode hatch pattern.
        /// </param>
        /// <param name="dotDuration">
        /// Out parameter, duration of dot when a dot pattern.
        /// </param>
        /// <returns>
        /// The <see cref="Ixtador.Framework.Barcode.BarcodeHatchPattern"/>
        /// </returns>
        public static BarcodeHatchPattern GenerateBarcodeHatchPattern(SciBarcodeHatchPattern pattern, out int dotDuration)
        {
            // Stays 0 for line, helix and circle patterns; only dot patterns set a duration.
            dotDuration = 0;

            // Each case uses as for the downcast, so a type field that disagrees with the object's
            // real type gives a null and a NullReferenceException on the next line.
            switch (pattern.BarcodeHatchPatternType)
            {
                case SciBarcodeHatchPatternType.Line:
                    var barcodeLinePattern = new LineBarcodeHatchPattern();
                    var scibarcodeLinePattern = pattern as SciLineBarcodeHatchPattern;
                    barcodeLinePattern.LineSpace = scibarcodeLinePattern.LineSpace;
                    barcodeLinePattern.Serpentine = scibarcodeLinePattern.Serpentine;
                    barcodeLinePattern.Vertical = scibarcodeLinePattern.Vertical;
                    return barcodeLinePattern;

                case SciBarcodeHatchPatternType.Helix:
                    var barcodeHelixPattern = new HelixBarcodeHatchPattern();
                    var sciHelixBarcodeHatchPattern = pattern as SciHelixBarcodeHatchPattern;
                    barcodeHelixPattern.LineSpace = sciHelixBarcodeHatchPattern.LineSpace;
                    return barcodeHelixPattern;

                case SciBarcodeHatchPatternType.Dot:
                    // The dot pattern carries no settings of its own; its duration goes back
                    // through the out parameter instead.
                    var barcodeDotPattern = new DotBarcodeHatchPattern();
                    var sciDotBarcodeHatchPattern = pattern as SciDotBarcodeHatchPattern;
                    dotDuration = sciDotBarcodeHatchPattern.DotDuration;
                    return barcodeDotPattern;

                case SciBarcodeHatchPatternType.Circle:
                    var barcodeCirclePattern = new CircleBarcodeHatchPattern();
                    var sciCircleBarcodeHatchPattern = pattern as SciCircleBarcodeHatchPattern;
                    barcodeCirclePattern.CircleRadius = sciCircleBarcodeHatchPattern.CircleRadius;
                    return barcodeCirclePattern;

                case SciBarcodeHatchPatternType.DotCircle:
                    // Sets radius and dots per circle on the pattern and returns its duration
                    // separately, like the plain dot case.
                    var barcodeDotCircetePattern = new DotCircleBarcodeHatchPattern();
                    var sciDotCircleBarcodeHatchPattern = pattern as SciDotCircleBarcodeHatchPattern;
                    barcodeDotCircetePattern.CircleRadius = sciDotCircleBarcodeHatchPattern.CircleRadius;
                    barcodeDotCircetePattern.DotsPerCircle = sciDotCircleBarcodeHatchPattern.DotsPerCircle;
                    dotDuration = sciDotCircleBarcodeHatchPattern.DotDuration;
                    return barcodeDotCircetePattern;

            }

            // Returned for a pattern type not handled above; callers must check for null.
            return null;
        }

        /// <summary>
        /// Converts to IXTADOR hatch pattern
        /// </summary>
        /// <param name="hatchPattern">
        /// The hatch pattern.
        /// </param>
        /// <returns>
        /// The <see cref="Ixtador.Framework.Hatch.HatchPattern"/>.
        /// </returns>
        public static Ixtador.Framework.Hatch.HatchPattern ConvertToIxtadorHatchPattern(ScanDevice.Base.HatchPattern hatchPattern)
        {
            // As in GenerateBarcodeHatchPattern, a Style that disagrees with the object's actual
            // type makes the as cast null and the next member access throw.
            switch (hatchPattern.Style)
            {
                case Base.HatchingStyle.Helix:
                    {
                        ScanDevice.Base.HatchPatternHelix helix = hatchPattern as ScanDevice.Base.HatchPatternHelix;
                        var item = new Ixtador.Framework.Hatch.HatchPatternHelix()
                        {
                            HelixGap = helix.HelixGap,
                            CornerStyle = (Ixtador.Framework.Hatch.HatchCornerStyle)helix.CornerStyle,
                            OffsetAlgorithm = (Ixtador.Framework.Hatch.HatchOffsetAlgorithm)helix.OffsetAlgorithm,
                            HelixStyle = (Ixtador.Framework.Hatch.HelixStyle)helix.HelixStyle
                        };
                        // ApplySmoothing and the repeat count are copied here for every style,
                        // including helix, whose binary record in ScanCommandUtilities stores no
                        // smoothing flag.
                        item.ApplySmoothing = helix.ApplySmoothing;                        
                        item.IndividualHatchLineRepeatCount = helix.IndividualHatchLineRepeatCount;
                        return item;
                    }
                case Base.HatchingStyle.Line:
                    {
                        ScanDevice.Base.HatchPatternLine line = hatchPattern as ScanDevice.Base.HatchPatternLine;
                        // Incremental rotation settings are not copied to the framework line
                        // pattern.
                        Ixtador.Framework.Hatch.HatchPatternLine item = new Ixtador.Framework.Hatch.HatchPatternLine()
                        {
                            Angle = line.Angle,
                            BaseX = line.BaseX,
                            BaseY = line.BaseY,
                            BorderGap = line.BorderGap,
                            BorderGapDirection = (Ixtador.Framework.Hatch.HatchLineBorderGapDirection)line.BorderGapDirection,
                            CornerStyle = (Ixtador.Framework.Hatch.HatchCornerStyle)line.CornerStyle,
                            LineStyle = (Ixtador.Framework.Hatch.HatchLineStyle)line.LineStyle,
                            Spacing = line.Spacing,
                            WithOffset = line.WithOffset,
                            OffsetAlgorithm = (Ixtador.Framework.Hatch.HatchOffsetAlgorithm)line.OffsetAlgorithm,

                        };
                        item.ApplySmoothing = line.ApplySmoothing;                        
                        item.IndividualHatchLineRepeatCount = line.IndividualHatchLineRepeatCount;
                        return item;
                    }
                case Base.HatchingStyle.Rectangular:
                    {
                        ScanDevice.Base.HatchPatternRectLine rectLine = hatchPattern as ScanDevice.Base.HatchPatternRectLine;
                        // Incremental rotation settings are not copied here either, only the base
                        // line and rectangular fields.
                        Ixtador.Framework.Hatch.HatchPatternRectLine item = new Ixtador.Framework.Hatch.HatchPatternRectLine()
                        {
                            StartOffset = rectLine.StartOffset,
                            EndOffset = rectLine.EndOffset,
                            EqualizeDistance = rectLine.EqualizeDistance,
                            LineReduction = rectLine.LineReduction,
                            Angle = rectLine.Angle,
                            BaseX = rectLine.BaseX,
                            BaseY = rectLine.BaseY,
                            BorderGap = rectLine.BorderGap,
                            BorderGapDirection = (Ixtador.Framework.Hatch.HatchLineBorderGapDirection)rectLine.BorderGapDirection,
                            CornerStyle = (Ixtador.Framework.Hatch.HatchCornerStyle)rectLine.CornerStyle,
                            LineStyle = (Ixtador.Framework.Hatch.HatchLineStyle)rectLine.LineStyle,
                            Spacing = rectLine.Spacing,
                            WithOffset = rectLine.WithOffset,
                            OffsetAlgorithm = (Ixtador.Framework.Hatch.HatchOffsetAlgorithm)rectLine.OffsetAlgorithm
                        };
                        item.ApplySmoothing = rectLine.ApplySmoothing;                        
                        item.IndividualHatchLineRepeatCount = rectLine.IndividualHatchLineRepeatCount;
                        return item;
                    }
                case Base.HatchingStyle.OffsetFill:
                    {
                        ScanDevice.Base.HatchPatternOffset offset = hatchPattern as ScanDevice.Base.HatchPatternOffset;
                        var item = new Ixtador.Framework.Hatch.HatchPatternOffset()
                        {
                            OffsetGap = offset.OffsetGap,
                            CornerStyle = (Ixtador.Framework.Hatch.HatchCornerStyle)offset.CornerStyle,
                            OffsetAlgorithm = (Ixtador.Framework.Hatch.HatchOffsetAlgorithm)offset.OffsetAlgorithm,
                            OffsetStyle = (Ixtador.Framework.Hatch.HatchOffsetStyle)offset.OffsetStyle,
                        };
                        item.ApplySmoothing = offset.ApplySmoothing;                        
                        item.IndividualHatchLineRepeatCount = offset.IndividualHatchLineRepeatCount;
                        return item;
                    }
                case Base.HatchingStyle.OffsetInOut:
                    {
                        ScanDevice.Base.HatchPatternOffsetInOut offsetInOut = hatchPattern as ScanDevice.Base.HatchPatternOffsetInOut;
                        var item = new Ixtador.Framework.Hatch.HatchPatternOffsetInOut()
                        {
                            InsideOffsetCount = offsetInOut.InsideOffsetCount,
                            InsideOffsetGap = offsetInOut.InsideOffsetGap,
                            OutsideOffsetCount = offsetInOut.OutsideOffsetCount,
                            OutsideOffsetGap = offsetInOut.OutsideOffsetGap,
                            CornerStyle = (Ixtador.Framework.Hatch.HatchCornerStyle)offsetInOut.CornerStyle,
                            OffsetAlgorithm = (Ixtador.Framework.Hatch.HatchOffsetAlgorithm)offsetInOut.OffsetAlgorithm
                        };
                        item.ApplySmoothing = offsetInOut.ApplySmoothing;                        
                        item.IndividualHatchLineRepeatCount = offsetInOut.IndividualHatchLineRepeatCount;
                        return item;
                    }

                // Unknown styles give null rather than an exception.
                default:
                    {
                        return null;
                    }
            }

        }
    }
}
