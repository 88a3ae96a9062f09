/*
 * Turns one raster scan command into a binary record for the EC1000 device. The record starts with
 * a header: marker state, port and modulation fields, the full pixel count per line, timing values
 * and an optional function name. A 256-byte energy map and the per-line records follow, and their
 * order depends on IsSupportVersion4_2_54. Serialize picks a RasterLineProvider (3D positions, raw
 * data, or an ImageMagick image resampled to the command's dot density) and hands it to
 * SerializePixelData. SerializePixelData drops lines whose pixels all map to zero energy.
 * SerializeRasterLine splits or merges each remaining line into pixel ranges and writes
 * coordinates, lead pixels and optional corrected 3D positions. The static TimeEstimationState is
 * shared across lines: it accumulates an estimated time and the last end point, and while its flag
 * is set the pixel bytes are left out.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using WelveVex.ScanDevice.ScanInterface;
using WelveVex.ScanDevice.ScanInterface.Command;
using WelveVex.ScanDevice.Base;
using System.Collections.Generic;
using Ixtador.Framework.Util;
using ImageMagick;
using System.Text;
using System.Security.Permissions;

namespace WelveVex.ScanDevice.EC1000.Job
{
    /// <summary>
    /// The raster image of the EC1000 device.
    /// </summary>
    internal class RasterImage : IDisposable
    {
        #region Private constants

        /// <summary>
        /// RASTER_DATA identifier code
        /// </summary>
        const int RASTER_DATA = 0xD005;

        /// <summary>
        /// CALL_BEFORE_RASTER_LINE identifier code
        /// </summary>
        const int CALL_BEFORE_RASTER_LINE = 0xD006;

        /// <summary>
        /// RASTER_LINE_DATA identifier code
        /// </summary>
        const int RASTER_LINE_DATA = 0xD107;

        /// <summary>
        /// SET_MARKER identifier code
        /// </summary>
        const int SET_MARKER = 0xB000;

        /// <summary>
        /// FOLLOWED_BY_POLYGON_SYNC identifier code
        /// </summary>
        const int FOLLOWED_BY_POLYGON_SYNC = 0x1065;

        /// <summary>
        /// Declared as ushort so it is written as two bytes, the same width as the port and
        /// laser-on values that the other modulations put in that slot.
        /// </summary>
        const ushort PREPROCESSING_ASSIGN = 0x00;

        #endregion



        #region Private variables

        /// <summary>
        /// Raster image id
        /// </summary>
        int id;

        /// <summary>
        /// The raster scan command.
        /// </summary>
        RasterScanCommand rasterScanCommand;

        /// <summary>
        /// Supplies JumpDelay, JumpSpeed, MarkingSpeed, MarkDelay and LaserOnDelay, which drive the
        /// range-merge threshold and the time estimate.
        /// </summary>
        ScanCommandSet scanCommandSet;

        /// <summary>
        /// The locked data of the interpolated bitmap.
        /// </summary>
        BitmapData bitmapData;

        /// <summary>
        /// The interpolated bitmap.
        /// </summary>
        Bitmap interpolateBitmap;
        #endregion

        public int Id
        {
            get { return id; }
        }

        /// <summary>
        /// Creates a new instance of the <see cref="RasterImage"/> class.
        /// </summary>
        public RasterImage(RasterScanCommand rasterScanCommand, int id, ScanCommandSet scanCommandSet)
        {
            // The constructor only stores references; image loading, resampling and writing all
            // wait until Serialize.
            this.id = id;
            this.rasterScanCommand = rasterScanCommand;
            this.scanCommandSet = scanCommandSet;
        }

        /// <summary>
        /// Serializes the data to the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        [EnvironmentPermission(SecurityAction.LinkDemand, Unrestricted = true)]
        public void Serialize(BinaryWriter writer, System.Version version)
        {
            // The provider is built and initialized first because its LineLength feeds the pixel
            // count written in the header; building it may load and resample the image.
            RasterLineProvider rasterLineProvider = GetRasterLineProvider();
            PixelModulation curPixelModulation = rasterScanCommand.PixelModulation;

            writer.Write(RASTER_DATA);

            // The modulation value goes into the top bits, shifted by 12 on 4.2.54 and by 14
            // otherwise. A modulation of numeric value 2 gives 0x2000 or 0x8000. With the 14-bit
            // shift only values 0 to 3 survive the ushort cast.
            ushort setMarkerState = (ushort)(((ushort)curPixelModulation) << (VersionProvider.IsSupportVersion4_2_54(version) ? 12 : 14));


            // The larger density is used so that lead lengths become pixel counts on the finer
            // axis; SerializeRasterLine repeats the same formula.
            float maxDotsPerUnitLength = Math.Max(rasterScanCommand.DotsPerUnitLengthHorizontal, rasterScanCommand.DotsPerUnitLengthVertical);

            // Ceiling rounds any fraction of a pixel up. LeadIn 0.25 at 10 dots per unit gives
            // 2.5, so the count is 3.
            int leadInPixelCount = (int)(Math.Ceiling((float)rasterScanCommand.LeadIn * maxDotsPerUnitLength));
            int leadOutPixelCount = (int)(Math.Ceiling((float)rasterScanCommand.LeadOut * maxDotsPerUnitLength));


            // In PulseWidth and Power modes, the lead-out is padded so the full line length is a
            // multiple of 4 pixels, or 32 pixels for 1-bit output. For example, 3 + 50 + 3 = 56
            // pixels at 1-bit gives a remainder of 24, so 8 pixels are added. SerializeRasterLine
            // repeats this same padding, and the two must stay in step.
            if (rasterScanCommand.PixelModulation == PixelModulation.PulseWidth ||
                rasterScanCommand.PixelModulation == PixelModulation.Power)
            {
                int pixelCountMultipleForAlignment = 4;
                if (rasterScanCommand.OutputImageColorDepth == OutputImageColorDepthStyle.OneBpp)
                {
                    pixelCountMultipleForAlignment = 32;
                }

                int pixelCountOfLine = leadInPixelCount + rasterLineProvider.LineLength + leadOutPixelCount;

                int remainder = pixelCountOfLine % pixelCountMultipleForAlignment;
                if (remainder != 0)
                {
                    leadOutPixelCount += pixelCountMultipleForAlignment - remainder;
                }
            }

            // This is the full per-line pixel count, lead pixels and padding included. For the
            // 56-pixel 1-bit example above it becomes 64, and it is written as an int further
            // down.
            int rasterReduceCount = leadInPixelCount + rasterLineProvider.LineLength + leadOutPixelCount;

            //Set marker
            switch (curPixelModulation)
            {
                case PixelModulation.Power:
                    // Only ports with numeric values 1, 2 and 4 are accepted here; they map to
                    // indexes 0, 1 and 2, and any other value throws before anything is written.
                    int originalPort = (int)rasterScanCommand.Port;
                    int miniPort;
                    switch ((int)rasterScanCommand.Port)
                    {
                        case 1:
                            miniPort = 0;
                            break;
                        case 2:
                            miniPort = 1;
                            break;
                        case 4:
                            miniPort = 2;
                            break;
                        default:
                            throw new Exception("not support port");
                    }

                    if (VersionProvider.IsSupportVersion4_2_54(version))
                    {
                        // The mode starts at bit 12 here, so the index in bits 0-1 and the port
                        // bits in 10-11 do not overlap it, and addition acts like OR. Port 2 adds
                        // 1 plus (2 & 3) << 10 = 0x800.
                        setMarkerState += (ushort)(miniPort & 0x03);
                        setMarkerState += (ushort)((originalPort & 0x03) << 10);
                    }
                    else
                    {
                        // The older layout keeps only the low two bits of the raw port value in
                        // bits 0-1.
                        setMarkerState += (ushort)(originalPort & 0x03);
                    }
                    break;
                // PulseWidth, and any modulation not listed such as JumpAndFire, leave only the
                // mode bits in the marker state.
                case PixelModulation.PulseWidth:
                    break;
                case PixelModulation.LaserOnTime:
                    // The cast to ushort drops anything above 16 bits before the version-dependent
                    // mask is applied.
                    ushort laserOnTime = (ushort)rasterScanCommand.LaserOnTime;
                    // The laser-on time is masked to the bits below the mode: 12 bits on 4.2.54
                    // firmware, where the mode starts at bit 12, otherwise 14 bits.
                    setMarkerState += (ushort)(laserOnTime & (VersionProvider.IsSupportVersion4_2_54(version) ? 0x0FFF : 0x3FFF));
                    break;
            }
            // The marker state is two bytes, whereas the code that precedes it is four.
            writer.Write(setMarkerState);


            // An empty positions array counts as no positions for this flag, which is written as a
            // four-byte int.
            bool hasPixelPositions = (rasterScanCommand.PixelPositions != null && rasterScanCommand.PixelPositions.Length > 0);
            writer.Write(hasPixelPositions ? 1 : 0);

            // The colour depth enum is written as its integer value in four bytes.
            writer.Write((int)rasterScanCommand.OutputImageColorDepth);
            ushort pixelDataType;
            switch (curPixelModulation)
            {
                case PixelModulation.LaserOnTime:
                    {
                        // The port is written offset by one. Bit 2
                        // flags that raw image data is supplied.
                        ushort next = (ushort)((int)rasterScanCommand.Port + 1);
                        // Port 2 with raw image data gives next = 3 and (1 << 2) | 3 = 7; without
                        // raw data the value is 3.
                        ushort dummy = (ushort)((rasterScanCommand.RawImageData != null ? 1 : 0) << 2 | next);
                        writer.Write(dummy); //pierce ext option
                    }
                    break;
                case PixelModulation.Power:
                    // Power mode reuses this two-byte slot for the laser-on time, truncated to 16
                    // bits.
                    writer.Write((ushort)rasterScanCommand.LaserOnTime);//padding
                    break;
                default:
                    // PulseWidth and JumpAndFire land here and write PREPROCESSING_ASSIGN as a
                    // two-byte zero.
                    pixelDataType = PREPROCESSING_ASSIGN;
                    writer.Write(pixelDataType);
                    break;
            }

            // The pixel count is written as a four-byte int.
            writer.Write(rasterReduceCount);
            // Each timing value is written at the width of its property type, so changing a
            // property's type changes the record layout.
            writer.Write(rasterScanCommand.PulsePeriod);
            writer.Write(rasterScanCommand.SettlingTime);
            writer.Write(rasterScanCommand.LaserOffDelay);

            // A name is written only when non-progressive mode is on and the name is non-empty; in
            // every other case a zero length stands in for it.
            if (!rasterScanCommand.EnableNonProgressiveMode || string.IsNullOrEmpty(rasterScanCommand.FunctionName))
            {
                writer.Write(0);
            }
            else
            {
                // The length prefix counts UTF-8 bytes, not characters, so a name with one
                // two-byte character has a length of 2.
                byte[] temp = Encoding.UTF8.GetBytes(rasterScanCommand.FunctionName);
                writer.Write(temp.Length);

                writer.Write(temp);

                // Padding aligns the absolute stream position, not the offset inside this record.
                // A 5-byte name that ends at position 109 gets 3 zero bytes, reaching 112.
                while (writer.BaseStream.Position % 4 != 0)
                {
                    writer.Write((byte)0);
                }
            }

            // The 4.2.54 layout puts an extra zero int and the non-progressive flag before the
            // energy map and lines; the older layout writes the flag after all lines.
            if (VersionProvider.IsSupportVersion4_2_54(version))
            {
                writer.Write(0);
                writer.Write(rasterScanCommand.EnableNonProgressiveMode ? 1 : 0);
                WritePixelMap(writer);
                SerializePixelData(rasterScanCommand, rasterLineProvider, writer);
            }
            else
            {
                WritePixelMap(writer);
                SerializePixelData(rasterScanCommand, rasterLineProvider, writer);
                writer.Write(rasterScanCommand.EnableNonProgressiveMode ? 1 : 0);
            }

            // This releases the interpolated bitmap only if CalculatePixelData created one;
            // otherwise it does nothing.
            Cleanup();
        }

        /// <summary>
        /// Cleans up the variables.
        /// </summary>
        private void Cleanup()
        {
            // Setting the field to null makes a repeated Cleanup or a later Dispose skip the
            // bitmap.
            if (interpolateBitmap != null)
            {
                interpolateBitmap.UnlockBits(bitmapData);
                interpolateBitmap.Dispose();
                interpolateBitmap = null;
            }
        }

        /// <summary>
        /// Determines whether the data is 3D data or not.
        /// </summary>
        /// <returns><c>true</c> if the data is 3D data.</returns>
        private bool IsThreeDData()
        {
            // Any non-null positions array, even an empty one, selects the 3D path.
            bool isThreeDData = false;
            if (rasterScanCommand.PixelPositions != null)
            {
                isThreeDData = true;
            }

            return isThreeDData;
        }

        /// <summary>
        /// Gets a raster line provider.
        /// </summary>
        /// <returns>A raster line provider.</returns>
        private RasterLineProvider GetRasterLineProvider()
        {
            // Sources are tried in a fixed order: 3D positions, raw data, an in-memory
            // MagickImage, then the image file path. The 3D and file-path branches read the file
            // when MagickImageData is null.
            RasterLineProvider rasterLineProvider = null;
            if (IsThreeDData())
            {
                // CalculatePixelDataForMagickImage returns a resized or cloned grayscale copy, so
                // the command's own image is left as it is.
                MagickImage img = CalculatePixelDataForMagickImage(rasterScanCommand.MagickImageData, rasterScanCommand.OverrideSourceImageResolution);
                rasterLineProvider = new ThreeDRasterLineProvider(this.rasterScanCommand, img, rasterScanCommand.PixelPositions, rasterScanCommand.PixelSkippingCount);
            }
            else if (rasterScanCommand.RawImageData != null)
            {
                rasterLineProvider = new RawDataLineProvider(rasterScanCommand);
            }
            else if (rasterScanCommand.MagickImageData != null)
            {
                MagickImage img = CalculatePixelDataForMagickImage(rasterScanCommand.MagickImageData, rasterScanCommand.OverrideSourceImageResolution);
                rasterLineProvider = new HighDensityLineProvider(this.rasterScanCommand, img);
            }
            else
            {
                if (!string.IsNullOrEmpty(rasterScanCommand.RasterImagePath))
                {
                    MagickImage img = CalculatePixelDataForMagickImage(null, rasterScanCommand.OverrideSourceImageResolution);
                    rasterLineProvider = new HighDensityLineProvider(this.rasterScanCommand, img);
                }
            }

            // The provider is initialized here, before SerializePixelData starts asking it for
            // lines.
            rasterLineProvider.Initialize();
            return rasterLineProvider;
        }

        /// <summary>
        /// Serializes the pixel data.
        /// </summary>
        /// <param name="rasterLineProvider">A raster line provider.</param>
        /// <param name="writer">The writer.</param>
        private void SerializePixelData(RasterScanCommand rasterScanCommand, RasterLineProvider rasterLineProvider, BinaryWriter writer)
        {
            // Only the first line that is actually written gets doPolygonSync, so only that line's
            // range records carry the FOLLOWED_BY_POLYGON_SYNC block.
            bool firstRasterLine = true;
            float[] energyProfile = rasterScanCommand.GetEnergyProfile();
            // After the energy check, each pass calls exactly one of GetRasterDataAndMoveNext or
            // NextScanLine.
            while (rasterLineProvider.GetRasterLineData())
            {
                bool drawable = false;
                for (int i = 0; i < rasterLineProvider.LineData.Length; ++i)
                {
                    ushort colorCodeOfIndex = rasterLineProvider.LineData[i];
                    // Codes above 255 are clamped for the lookup, so 300 reads entry 255. The
                    // profile needs at least 256 entries, the same number WritePixelMap reads, and
                    // one non-zero entry is enough to make the line drawable.
                    drawable |= (energyProfile[Math.Min(255, (int)colorCodeOfIndex)] != (float)0.0);
                }

                if (drawable)
                {
                    // The provider properties passed below are read after this call, so they
                    // reflect whatever state it leaves.
                    rasterLineProvider.GetRasterDataAndMoveNext();

                    SerializeRasterLine(
                            rasterScanCommand,
                            rasterLineProvider.StartPoint,
                            rasterLineProvider.EndPoint,
                            rasterLineProvider.LineData,
                            rasterLineProvider.PixelPositionLineData,
                            rasterLineProvider.IsCurrentLineIsBackward,
                            writer,
                            rasterLineProvider.CallBeforeRasterLineFunction,
                            firstRasterLine
                        );
                    firstRasterLine = false;
                }
                else
                {
                    // A line with no energy writes nothing at all, not even the
                    // CALL_BEFORE_RASTER_LINE code.
                    rasterLineProvider.NextScanLine();
                }
            }
        }

        /// <summary>
        /// Serializes the raster line.
        /// </summary>
        /// <param name="startPoint">The start point of the line.</param>
        /// <param name="endPoint">The end point of the line.</param>
        /// <param name="rasterLine">The raster line data.</param>
        /// <param name="pixelLocationLine">The pixel location line.</param>
        /// <param name="lineIsBackward">if set to <c>true</c> the line is backward.</param>
        /// <param name="writer">The writer.</param>
        /// <param name="callBeforeRasterLineFunction">if set to <c>true</c> the call before raster line code is written.</param>
        private void SerializeRasterLine(RasterScanCommand rasterScanCommand, Point3D startPoint, Point3D endPoint, ushort[] rasterLine, float[] pixelLocationLine, Boolean lineIsBackward, BinaryWriter writer, bool callBeforeRasterLineFunction, bool doPolygonSync)
        {
            OutputImageColorDepthStyle outputImageColorDepthStyle = rasterScanCommand.OutputImageColorDepth;
            // Only X and Y enter this distance, which feeds the merge threshold for LaserOnTime
            // and JumpAndFire.
            float dist = PointUtil.Distance(startPoint.X, startPoint.Y, endPoint.X, endPoint.Y);

            // Ranges use rasterLine indexes and exclude lead pixels; lead pixels are added when
            // coordinates and lengths are derived below.
            List<PixelRange> pixelRangeList = FindPixelRanges(rasterScanCommand.PixelModulation, rasterLine);

            float maxDotsPerUnitLength = Math.Max(rasterScanCommand.DotsPerUnitLengthHorizontal, rasterScanCommand.DotsPerUnitLengthVertical);

            int leadInPixelCount = (int)(Math.Ceiling((float)rasterScanCommand.LeadIn * maxDotsPerUnitLength));
            int leadOutPixelCount = (int)(Math.Ceiling((float)rasterScanCommand.LeadOut * maxDotsPerUnitLength));

            // Despite its name, this is the pixel-count multiple used for alignment, matching
            // Serialize: 4, or 32 for 1-bit output.
            int pixelSizeInBits = 4;
            //should be 32 if out rasterScanCommand.OutputImageColorDepth == OneBpp;
            if (outputImageColorDepthStyle == OutputImageColorDepthStyle.OneBpp)
            {
                pixelSizeInBits = 32;
            }

            if (rasterScanCommand.PixelModulation == PixelModulation.PulseWidth ||
                rasterScanCommand.PixelModulation == PixelModulation.Power)
            {
                // The lead-out is padded again here with the same rule Serialize used for the
                // header count.
                int pixelCountOfLine = leadInPixelCount + rasterLine.Length + leadOutPixelCount;

                int remainder = pixelCountOfLine % pixelSizeInBits;
                if (remainder != 0)
                {
                    leadOutPixelCount += pixelSizeInBits - remainder;
                }

                if (pixelRangeList.Count > 1)
                {
                    PixelRange tempPixelRange = new PixelRange();
                    tempPixelRange.StartIndex = pixelRangeList[0].StartIndex;
                    tempPixelRange.EndIndex = pixelRangeList[pixelRangeList.Count - 1].EndIndex;

                    pixelRangeList.Clear();

                    pixelRangeList.Add(tempPixelRange);
                }

                // The end is grown first and stops at the last pixel; the start is then grown
                // backward. With a 12-pixel line and multiple 4, range [5,10] grows its end to 11
                // (7 pixels) and then its start to 4 (8 pixels).
                while (pixelRangeList.Count > 0 && ((pixelRangeList[0].EndIndex - pixelRangeList[0].StartIndex + 1) % pixelSizeInBits) != 0)
                {
                    if (pixelRangeList[0].EndIndex < rasterLine.Length - 1)
                        pixelRangeList[0].EndIndex++;
                    else
                        break;
                }

                while (pixelRangeList.Count > 0 && ((pixelRangeList[0].EndIndex - pixelRangeList[0].StartIndex + 1) % pixelSizeInBits) != 0)
                {
                    if (pixelRangeList[0].StartIndex > 0)
                        pixelRangeList[0].StartIndex--;
                    else
                        break;
                }
            }
            else if (rasterScanCommand.PixelModulation == PixelModulation.LaserOnTime ||
                     rasterScanCommand.PixelModulation == PixelModulation.JumpAndFire)
            {
                int tempThreshold = 0;
                // The threshold is the number of pixels crossed at jump speed during one jump
                // delay. With JumpDelay 100, 1000 pixels, dist 50 and JumpSpeed 1000, it is 100 *
                // 1000 / 50000 = 2, which the next line raises to 10.
                tempThreshold = (int)(scanCommandSet.JumpDelay * rasterLine.Length / (1.0f / scanCommandSet.JumpSpeed * dist * 1000000));
                tempThreshold = Math.Max(10, tempThreshold);

                // The loop walks backward so that RemoveAt does not shift entries still to be
                // visited. Ranges [0,20] and [25,40] have a gap of 5, below 10, and become [0,40],
                // so the skipped pixels between them are written too.
                for (int i = pixelRangeList.Count - 1; i > 0; i--)
                {
                    if (pixelRangeList[i].StartIndex - pixelRangeList[i - 1].EndIndex < tempThreshold)
                    {
                        pixelRangeList[i - 1].EndIndex = pixelRangeList[i].EndIndex;
                        pixelRangeList.RemoveAt(i);
                    }
                }
            }

            // A float count makes the interpolation divisions below floating point; the pixelCount
            // == 1 branches avoid dividing by zero.
            float pixelCount = rasterLine.Length;

            // The code is written once per line, before the first range record.
            if (callBeforeRasterLineFunction)
            {
                writer.Write(CALL_BEFORE_RASTER_LINE);
            }

            for (int pixelRangeIndex = 0; pixelRangeIndex < pixelRangeList.Count; pixelRangeIndex++)
            {
                RasterImage.PixelRange pixelRange = pixelRangeList[pixelRangeIndex];

                float startPointX, startPointY, startPointZ;
                if (pixelCount == 1)
                {
                    // With a single pixel there is no step to divide by, so the index offset
                    // multiplies the whole start-to-end vector.
                    startPointX = startPoint.X + (pixelRange.StartIndex - leadInPixelCount) * (endPoint.X - startPoint.X);
                    startPointY = startPoint.Y + (pixelRange.StartIndex - leadInPixelCount) * (endPoint.Y - startPoint.Y);
                    startPointZ = startPoint.Z + (pixelRange.StartIndex - leadInPixelCount) * (endPoint.Z - startPoint.Z);
                }
                else
                {
                    // Positions are interpolated as start + (index - leadIn) / (N - 1) * (end -
                    // start). With N = 101, leadIn 5 and StartIndex 0, t is -0.05, so the range
                    // begins 5% of the line before startPoint.
                    startPointX = startPoint.X + (pixelRange.StartIndex - leadInPixelCount) / (pixelCount - 1.0f) * (endPoint.X - startPoint.X);
                    startPointY = startPoint.Y + (pixelRange.StartIndex - leadInPixelCount) / (pixelCount - 1.0f) * (endPoint.Y - startPoint.Y);
                    startPointZ = startPoint.Z + (pixelRange.StartIndex - leadInPixelCount) / (pixelCount - 1.0f) * (endPoint.Z - startPoint.Z);
                }

                IList<float> correctedPixelLocationLine = null;
                // Top-to-bottom and bottom-to-top scanning correct the 3D positions along X; any
                // other direction corrects along Y.
                if (rasterScanCommand.RasterScanningDirection == RasterScanningDirection.TopToBottom ||
                    rasterScanCommand.RasterScanningDirection == RasterScanningDirection.BottomToTop)
                {
                    correctedPixelLocationLine = CalculateCorrectedPixelLocationLineHorizontally(pixelLocationLine, leadInPixelCount, leadOutPixelCount, lineIsBackward);
                }
                else
                {
                    correctedPixelLocationLine = CalculateCorrectedPixelLocationLineVertically(pixelLocationLine, leadInPixelCount, leadOutPixelCount, lineIsBackward);
                }

                if (correctedPixelLocationLine != null && correctedPixelLocationLine.Count >= 3)
                {
                    // When corrected positions exist, their first triple replaces the interpolated
                    // start, which covers the lead-in start.
                    startPointX = correctedPixelLocationLine[0];
                    startPointY = correctedPixelLocationLine[1];
                    startPointZ = correctedPixelLocationLine[2];
                }

                //startP Vector3. x,y,z
                writer.Write(SET_MARKER);
                writer.Write(startPointX);
                writer.Write(startPointY);
                writer.Write(startPointZ);

                float endPointX, endPointY, endPointZ;
                if (pixelCount == 1)
                {
                    // The single-pixel case ignores the range and places the end 1 + leadOut steps
                    // along the vector.
                    endPointX = startPoint.X + (1 + leadOutPixelCount) * (endPoint.X - startPoint.X);
                    endPointY = startPoint.Y + (1 + leadOutPixelCount) * (endPoint.Y - startPoint.Y);
                    endPointZ = startPoint.Z + (1 + leadOutPixelCount) * (endPoint.Z - startPoint.Z);
                }
                else
                {
                    // The end extends leadOut pixels past EndIndex. With N = 101, EndIndex 100 and
                    // leadOut 5, t is 1.05.
                    endPointX = startPoint.X + (pixelRange.EndIndex + leadOutPixelCount) / (pixelCount - 1.0f) * (endPoint.X - startPoint.X);
                    endPointY = startPoint.Y + (pixelRange.EndIndex + leadOutPixelCount) / (pixelCount - 1.0f) * (endPoint.Y - startPoint.Y);
                    endPointZ = startPoint.Z + (pixelRange.EndIndex + leadOutPixelCount) / (pixelCount - 1.0f) * (endPoint.Z - startPoint.Z);
                }

                // Range [10,49] with 5 lead-in and 7 lead-out pixels gives 40 + 5 + 7 = 52 pixels.
                int imageLength = pixelRange.EndIndex - pixelRange.StartIndex + 1 + leadInPixelCount + leadOutPixelCount;

                if (doPolygonSync)
                {
                    // The sync block carries only the X extent and the pixel count, the count
                    // written as a float.
                    writer.Write(FOLLOWED_BY_POLYGON_SYNC);
                    writer.Write(startPointX);
                    writer.Write(endPointX);
                    writer.Write((float)imageLength);
                }

                //endP Vector3. X,Y,Z
                writer.Write(RASTER_LINE_DATA);
                writer.Write(endPointX);
                writer.Write(endPointY);
                writer.Write(endPointZ);

                // Under time estimation the coordinates are still written and only the pixel
                // payload further down is skipped. Only PulseWidth adds time, but every modulation
                // updates the last position.
                if (TimeEstimationState.CalculateTimeEstimation)
                {
                    if (rasterScanCommand.PixelModulation == PixelModulation.PulseWidth)
                    {
                        float deltaX = endPointX - startPointX;
                        float deltaY = endPointY - startPointY;
                        float deltaZ = endPointZ - startPointZ;

                        // This is the 3D length of the marked segment; lastLineMoveDis is the jump
                        // from the previous segment's end to this start, and the very first
                        // segment has no jump.
                        float dis = (float)Math.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);

                        float lastLineMoveDis = 0.0f;
                        if (!TimeEstimationState.FirstLine)
                        {
                            float lastLinedeltaX = TimeEstimationState.LastX - startPointX;
                            float lastLinedeltaY = TimeEstimationState.LastY - startPointY;
                            float lastLinedeltaZ = TimeEstimationState.LastZ - startPointZ;
                            lastLineMoveDis = (float)Math.Sqrt(lastLinedeltaX * lastLinedeltaX + lastLinedeltaY * lastLinedeltaY + lastLinedeltaZ * lastLinedeltaZ);
                        }
                        else
                        {
                            TimeEstimationState.FirstLine = false;
                        }

                        float speed1 = scanCommandSet.MarkingSpeed;
                        float speed2 = scanCommandSet.JumpSpeed;
                        // Delays are held in microseconds and converted to seconds. The negative
                        // laser-on delay is converted the same way.
                        float markDelay = (float)(scanCommandSet.MarkDelay * 0.000001);
                        float jumpDelay = (float)(scanCommandSet.JumpDelay * 0.000001);

                        if (scanCommandSet.LaserOnDelay < 0)
                        {
                            TimeEstimationState.EstimatedTime += (float)(-scanCommandSet.LaserOnDelay * 0.000001);
                        }

                        TimeEstimationState.EstimatedTime += jumpDelay + markDelay;
                        // Each range adds both delays plus mark and jump travel times. A 10-unit
                        // mark at speed 1000 (0.01), a 5-unit jump at 2000 (0.0025) and delays of
                        // 100 and 50 add 0.01265.
                        TimeEstimationState.EstimatedTime += dis / speed1 + lastLineMoveDis / speed2;
                    }

                    TimeEstimationState.LastX = endPointX;
                    TimeEstimationState.LastY = endPointY;
                    TimeEstimationState.LastZ = endPointZ;
                }

                // With corrected positions the count is the number of position triples; otherwise
                // it is the pixel count.
                if (correctedPixelLocationLine != null)
                {
                    writer.Write(correctedPixelLocationLine.Count / 3);
                }
                else
                {
                    writer.Write(imageLength);// x
                }

                int leadPixelsColor = rasterScanCommand.LeadPixelsColor;
                float[] energyProfile = rasterScanCommand.GetEnergyProfile();

                // The lead colour's energy is scaled to 0-255 and truncated. It is used only for
                // 1-bit lead pixels, where above 0x80 means a set bit: energy 0.6 gives 153, so
                // those bits are 1.
                int toEnergy = (int)(energyProfile[leadPixelsColor] * 0xFF);
                // Raw data writes each pixel as a two-byte code with no energy mapping or bit
                // packing; lead pixels are the lead colour as a ushort.
                if (rasterScanCommand.RawImageData != null)
                {
                    if (!TimeEstimationState.CalculateTimeEstimation)
                    {
                        for (int i = 0; i < leadInPixelCount; ++i)
                        {
                            writer.Write((ushort)leadPixelsColor);
                        }

                        for (int i = pixelRange.StartIndex; i <= pixelRange.EndIndex; i++)
                        {
                            writer.Write(rasterLine[i]);
                        }

                        for (int i = 0; i < leadOutPixelCount; ++i)
                        {
                            writer.Write((ushort)leadPixelsColor);
                        }
                    }
                }
                else
                {
                    if (!TimeEstimationState.CalculateTimeEstimation)
                    {
                        // In 1-bit mode, bits are packed LSB first across lead-in, body and
                        // lead-out without restarting, so 3 lead-in pixels fill bits 0-2 and the
                        // first 5 body pixels fill bits 3-7 of the same byte.
                        byte data = 0;
                        int index = 0;

                        for (int i = 0; i < leadInPixelCount; ++i)
                        {
                            if (outputImageColorDepthStyle == OutputImageColorDepthStyle.OneBpp)
                            {
                                data |= (byte)((toEnergy > 0x80 ? 1 : 0) << index++);
                                if (index == 8)
                                {
                                    index = 0;
                                    writer.Write(data);
                                    data = 0;
                                }
                            }
                            else
                            {
                                // Outside 1-bit mode each pixel is one byte, the lead colour
                                // truncated to 8 bits.
                                data = (byte)leadPixelsColor;
                                writer.Write(data);
                            }
                        }

                        int startIndex = pixelRange.StartIndex;
                        int endIndex = pixelRange.EndIndex;
                        // With 3D positions, the pixels run from the first to the last position
                        // index, not over the range.
                        if (pixelLocationLine != null)
                        {
                            startIndex = 0;
                            endIndex = pixelLocationLine.Length / 3 - 1;
                        }

                        // raster line per index.
                        for (int i = startIndex; i <= endIndex; ++i)
                        {
                            // The byte cast keeps the low 8 bits of the code, so 300 becomes 44;
                            // 1-bit mode then maps that through the energy profile.
                            byte colorCodeOfIndex = (byte)(rasterLine[i]);

                            if (outputImageColorDepthStyle == OutputImageColorDepthStyle.OneBpp)
                            {
                                // Energy is scaled to 0-255 and truncated, and the bit is set only
                                // above 0x80: 0.5 gives 127, so the bit stays 0.
                                colorCodeOfIndex = (byte)(energyProfile[colorCodeOfIndex] * 0xFF);
                                data |= (byte)((colorCodeOfIndex > 0x80 ? 1 : 0) << index++);
                                if (index == 8)
                                {
                                    index = 0;
                                    writer.Write(data);
                                    data = 0;
                                }
                            }
                            else
                            {
                                writer.Write(colorCodeOfIndex);
                            }
                        }

                        for (int i = 0; i < leadOutPixelCount; ++i)
                        {
                            // raster line per index.
                            if (outputImageColorDepthStyle == OutputImageColorDepthStyle.OneBpp)
                            {
                                data |= (byte)((toEnergy > 0x80 ? 1 : 0) << index++);
                                if (index == 8)
                                {
                                    index = 0;
                                    writer.Write(data);
                                    data = 0;
                                }
                            }
                            else
                            {
                                data = (byte)leadPixelsColor;
                                writer.Write(data);
                            }
                        }

                        // The partial last byte is flushed with its unused high bits left zero. A
                        // 60-pixel line writes 7 full bytes plus one byte holding 4 bits.
                        if ((index != 0) && (outputImageColorDepthStyle == OutputImageColorDepthStyle.OneBpp))
                        {
                            writer.Write(data);
                        }
                    }
                }

                // Each range record is padded to a four-byte stream boundary before any position
                // floats follow.
                while (writer.BaseStream.Position % 4 != 0)
                {
                    writer.Write((byte)0);
                }

                if (correctedPixelLocationLine != null)
                {
                    for (int i = 0; i < correctedPixelLocationLine.Count; ++i)
                    {
                        // Each corrected position is a four-byte float, so the alignment from the
                        // padding above carries through.
                        writer.Write(correctedPixelLocationLine[i]);
                    }
                }
            }
        }
        /// <summary>
        /// This builds a new flat x,y,z list from lead-in triples, then every original triple, then
        /// lead-out triples, and returns null when there are no positions. With lead pixels, the
        /// input needs at least two triples, since slopes come from the first and last pairs.
        /// </summary>
        private IList<float> CalculateCorrectedPixelLocationLineVertically(float[] pixelLocationLine, int leadInPixelCount, int leadOutPixelCount, bool lineIsBackward)
        {
            IList<float> correctedPixelLocationLine = null;
            if (pixelLocationLine != null && pixelLocationLine.Length > 0)
            {
                correctedPixelLocationLine = new List<float>();
                float startPointY = pixelLocationLine[1];
                // Although named currentStartX, this holds a Y value. Forward lines start
                // leadIn/density above the first Y: Y0 = 10, leadIn 4, density 8 gives 10.5, and
                // the helper steps down through 10.5, 10.375, 10.25 and 10.125.
                float currentStartX = startPointY;

                if (!lineIsBackward)
                {
                    currentStartX += leadInPixelCount / rasterScanCommand.DotsPerUnitLengthVertical;
                }
                else
                {
                    currentStartX -= leadInPixelCount / rasterScanCommand.DotsPerUnitLengthVertical;
                }

                UpdateLeadInOutLocationValuesVertically(pixelLocationLine, 0, 3, leadInPixelCount, currentStartX, correctedPixelLocationLine, lineIsBackward, false);

                for (int i = 0; i < pixelLocationLine.Length; ++i)
                {
                    correctedPixelLocationLine.Add(pixelLocationLine[i]);
                }

                // The lead-out continues from the last triple's Y, with slopes taken from the last
                // two triples.
                startPointY = pixelLocationLine[pixelLocationLine.Length - 2];
                UpdateLeadInOutLocationValuesVertically(pixelLocationLine, pixelLocationLine.Length - 6, pixelLocationLine.Length - 3, leadOutPixelCount, startPointY, correctedPixelLocationLine, lineIsBackward, true);
            }
            return correctedPixelLocationLine;
        }

        /// <summary>
        /// This is the X-axis twin of the vertical method: forward lines start leadIn/density
        /// before the first X. X0 = 20, leadIn 4, density 8 gives lead-in X values 19.5, 19.625,
        /// 19.75 and 19.875.
        /// </summary>
        private IList<float> CalculateCorrectedPixelLocationLineHorizontally(float[] pixelLocationLine, int leadInPixelCount, int leadOutPixelCount, bool lineIsBackward)
        {
            IList<float> correctedPixelLocationLine = null;
            if (pixelLocationLine != null && pixelLocationLine.Length > 0)
            {
                correctedPixelLocationLine = new List<float>();
                float startPointX = pixelLocationLine[0];
                float currentStartX = startPointX;

                if (!lineIsBackward)
                {
                    currentStartX -= leadInPixelCount / rasterScanCommand.DotsPerUnitLengthHorizontal;
                }
                else
                {
                    currentStartX += leadInPixelCount / rasterScanCommand.DotsPerUnitLengthHorizontal;
                }

                UpdateLeadInOutLocationValuesHorizontally(pixelLocationLine, 0, 3, leadInPixelCount, currentStartX, correctedPixelLocationLine, lineIsBackward, false);

                for (int i = 0; i < pixelLocationLine.Length; ++i)
                {
                    correctedPixelLocationLine.Add(pixelLocationLine[i]);
                }

                // The lead-out starts from the last triple's X and steps one pixel at a time
                // beyond it.
                startPointX = pixelLocationLine[pixelLocationLine.Length - 3];
                UpdateLeadInOutLocationValuesHorizontally(pixelLocationLine, pixelLocationLine.Length - 6, pixelLocationLine.Length - 3, leadOutPixelCount, startPointX, correctedPixelLocationLine, lineIsBackward, true);
            }
            return correctedPixelLocationLine;
        }

        private void UpdateLeadInOutLocationValuesHorizontally(float[] pixelLocationLine, int startIndex, int endIndex, int leadInOutPixelCount, float currentStartX, IList<float> updatedPixelLoactionLine, bool lineIsBackward, bool leadOut)
        {
            // A zero or negative count adds nothing, and then the pixelLocationLine indexes are
            // never read.
            if (leadInOutPixelCount > 0)
            {
                float startX = pixelLocationLine[startIndex];
                float startY = pixelLocationLine[startIndex + 1];
                float startZ = pixelLocationLine[startIndex + 2];
                float endX = pixelLocationLine[endIndex];
                float endY = pixelLocationLine[endIndex + 1];
                float endZ = pixelLocationLine[endIndex + 2];

                float deltaZ = 1.0f;
                float deltaY = 1.0f;
                // The Y and Z slopes are per unit of X; when both X values match, they fall back
                // to 1.0 rather than 0.
                if (endX != startX)
                {
                    deltaZ = (endZ - startZ) / (endX - startX);
                    deltaY = (endY - startY) / (endX - startX);
                }

                int starIndex = 0;
                int count = leadInOutPixelCount;

                // The lead-out runs i from 1 to the count, so its first point is one pixel past
                // the last position; the lead-in runs 0 to count - 1 and stops one pixel short of
                // the first position.
                if (leadOut)
                {
                    ++starIndex;
                    ++count;
                }

                for (int i = starIndex; i < count; ++i)
                {
                    float increaseX = i / rasterScanCommand.DotsPerUnitLengthHorizontal;
                    if (lineIsBackward)
                    {
                        // Backward lines step toward smaller X, so the lead-in sits after the
                        // first X in that direction.
                        increaseX *= -1;
                    }

                    updatedPixelLoactionLine.Add(currentStartX + increaseX);
                    updatedPixelLoactionLine.Add(startY + increaseX * deltaY);
                    updatedPixelLoactionLine.Add(startZ + increaseX * deltaZ);
                }
            }
        }

        private void UpdateLeadInOutLocationValuesVertically(float[] pixelLocationLine, int startIndex, int endIndex, int leadInOutPixelCount, float currentStartY, IList<float> updatedPixelLoactionLine, bool lineIsBackward, bool leadOut)
        {
            if (leadInOutPixelCount > 0)
            {
                float startX = pixelLocationLine[startIndex];
                float startY = pixelLocationLine[startIndex + 1];
                float startZ = pixelLocationLine[startIndex + 2];
                float endX = pixelLocationLine[endIndex];
                float endY = pixelLocationLine[endIndex + 1];
                float endZ = pixelLocationLine[endIndex + 2];

                float deltaZ = 1.0f;
                float deltaX = 1.0f;
                // The X and Z slopes are per unit of Y; when both Y values match, they fall back
                // to 1.0.
                if (endY != startY)
                {
                    deltaZ = (endZ - startZ) / (endY - startY);
                    deltaX = (endX - startX) / (endY - startY);
                }

                int starIndex = 0;
                int count = leadInOutPixelCount;

                float direction = 1.0f;
                // Forward lines step toward smaller Y (direction -1), which matches the caller
                // placing the lead-in start above the first Y.
                if (!lineIsBackward)
                {
                    direction = -1;
                }

                if (leadOut)
                {
                    ++starIndex;
                    ++count;
                }
                else
                {
                    // For the lead-in, X and Z are moved back along the slope so its points sit on
                    // the extended line. With deltaX 0.5, leadIn 4, density 8 and direction -1,
                    // startX grows by 0.25.
                    startX -= direction * deltaX * leadInOutPixelCount / rasterScanCommand.DotsPerUnitLengthVertical;
                    startZ -= direction * deltaZ * leadInOutPixelCount / rasterScanCommand.DotsPerUnitLengthVertical;
                }

                for (int i = starIndex; i < count; ++i)
                {
                    float increaseY = i / rasterScanCommand.DotsPerUnitLengthVertical;
                    increaseY = increaseY * direction;

                    updatedPixelLoactionLine.Add(startX + increaseY * deltaX);
                    updatedPixelLoactionLine.Add(currentStartY + increaseY);
                    updatedPixelLoactionLine.Add(startZ + increaseY * deltaZ);
                }
            }
        }

        /// <summary>
        /// Determines if the color is set as a skipping color or not.
        /// </summary>
        /// <param name="color">The color.</param>
        /// <returns>True if the color is a skipping color.</returns>
        private bool IsSkippingColor(int color)
        {
            bool isSkippingColor = false;
            foreach (SkippingColorRange skippingColorRange in rasterScanCommand.SkippingColorRanges)
            {
                // The product is at most zero exactly when color lies between the two bounds
                // inclusive, in either order. With range 200..255, 230 and 255 count as skipping
                // and 100 does not; an empty range list returns false.
                if ((color - skippingColorRange.LowValue) * (color - skippingColorRange.HighValue) <= 0)
                {
                    isSkippingColor = true;
                    break;
                }
            }

            return isSkippingColor;
        }

        /// <summary>
        /// Finds the pixel spans.
        /// </summary>
        /// <param name="pixelModulation">The pixel modulation.</param>
        /// <param name="rasterLine">The raster line.</param>
        /// <returns>Pixel spans</returns>
        private List<PixelRange> FindPixelRanges(PixelModulation pixelModulation, ushort[] rasterLine)
        {
            // Ranges hold inclusive indexes, and start is reused from one run to the next.
            List<PixelRange> pixelRangeList = new List<PixelRange>();
            bool inSpan = false;
            int start = 0;
            // LaserOnTime and JumpAndFire collect every run of non-skipped pixels. A run that reaches the
            // last pixel is closed there.
            if (pixelModulation != PixelModulation.PulseWidth && pixelModulation != PixelModulation.Power)
            {
                // Pixels marked skip S and normal N in the order S,N,N,S,N,N give the ranges [1,2]
                // and [4,5].
                for (int i = 0; i < rasterLine.Length; ++i)
                {
                    if (inSpan)
                    {
                        if (IsSkippingColor(rasterLine[i]))
                        {
                            pixelRangeList.Add(new PixelRange(start, i - 1));
                            inSpan = false;
                        }
                        else if (i == rasterLine.Length - 1)
                        {
                            pixelRangeList.Add(new PixelRange(start, i));
                            inSpan = false;
                        }
                    }
                    else
                    {
                        if (!IsSkippingColor(rasterLine[i]))
                        {
                            inSpan = true;
                            start = i;
                        }
                    }
                }
            }
            else
            {
                // PulseWidth and Power keep one range from the first to the last non-skipped
                // pixel, skipped pixels in between included, so S,N,S,N,S gives [1,3]. A line that
                // is all skipped gives an empty list.
                for (int i = 0; i < rasterLine.Length; ++i)
                {
                    if (!IsSkippingColor(rasterLine[i]))
                    {
                        start = i;
                        break;
                    }
                }

                for (int i = rasterLine.Length - 1; i >= 0; --i)
                {
                    if (!IsSkippingColor(rasterLine[i]))
                    {
                        pixelRangeList.Add(new PixelRange(start, i));
                        break;
                    }
                }
            }

            return pixelRangeList;
        }

        /// <summary>
        /// Writes the energy map of the pixel modulation.
        /// </summary>
        /// <param name="writer">The writer.</param>
        private void WritePixelMap(BinaryWriter writer)
        {
            // Each handled modulation writes exactly 256 bytes, one per colour code, and any other
            // modulation writes none. PulseWidth truncates while the others round, so energy 0.5
            // becomes 127 for PulseWidth and 128 for the others.
            PixelModulation curPixelModulation = rasterScanCommand.PixelModulation;
            float[] energyProfile = rasterScanCommand.GetEnergyProfile();
            switch (curPixelModulation)
            {
                case PixelModulation.PulseWidth:
                    for (int i = 0; i < 256; ++i)
                    {
                        byte converedEnergyValue = (byte)(energyProfile[i] * 255.0f);
                        writer.Write(converedEnergyValue);
                    }
                    break;
                case PixelModulation.Power:
                    for (short i = 0; i < 256; ++i)
                    {
                        byte converedEnergyValue = (byte)(Math.Round(energyProfile[i] * 255.0f));
                        writer.Write(converedEnergyValue);
                    }
                    break;
                case PixelModulation.JumpAndFire:
                    for (int i = 0; i < 256; ++i)
                    {
                        byte converedEnergyValue = (byte)(Math.Round(energyProfile[i] * 255.0f));
                        writer.Write(converedEnergyValue);
                    }
                    break;
                case PixelModulation.LaserOnTime:
                    for (int i = 0; i < 256; ++i)
                    {
                        byte converedEnergyValue = (byte)(Math.Round(energyProfile[i] * 255.0f));
                        writer.Write(converedEnergyValue);
                    }
                    break;
            }
        }

        /// <summary>
        /// Gets the pixel interpolation method of the raster interpolation algorithm.
        /// </summary>
        /// <returns>The pixel interpolation method.</returns>
        private PixelInterpolateMethod GetMagickImagePixelInterpolationAlgorithm()
        {
            // Both bicubic choices map to Catrom and both bilinear choices to Bilinear; any value
            // not listed falls back to Nearest.
            PixelInterpolateMethod result = PixelInterpolateMethod.Nearest;

            switch (rasterScanCommand.InterpolationAlgorithm)
            {
                case RasterInterpolationAlgorithm.Bicubic:
                case RasterInterpolationAlgorithm.HighQualityBicubic:
                    result = PixelInterpolateMethod.Catrom;
                    break;
                case RasterInterpolationAlgorithm.Bilinear:
                case RasterInterpolationAlgorithm.HighQualityBilinear:
                    result = PixelInterpolateMethod.Bilinear;
                    break;
                case RasterInterpolationAlgorithm.NearestNeighbor:
                    result = PixelInterpolateMethod.Nearest;
                    break;
                case RasterInterpolationAlgorithm.Average:
                    result = PixelInterpolateMethod.Average;
                    break;
                case RasterInterpolationAlgorithm.Average16:
                    result = PixelInterpolateMethod.Average16;
                    break;
                case RasterInterpolationAlgorithm.Average9:
                    result = PixelInterpolateMethod.Average9;
                    break;
                case RasterInterpolationAlgorithm.Background:
                    result = PixelInterpolateMethod.Background;
                    break;
                case RasterInterpolationAlgorithm.Blend:
                    result = PixelInterpolateMethod.Blend;
                    break;
                case RasterInterpolationAlgorithm.Integer:
                    result = PixelInterpolateMethod.Integer;
                    break;
                case RasterInterpolationAlgorithm.Mesh:
                    result = PixelInterpolateMethod.Mesh;
                    break;
                case RasterInterpolationAlgorithm.Spline:
                    result = PixelInterpolateMethod.Spline;
                    break;
            }

            return result;
        }

        MagickImage CalculatePixelDataForMagickImage(MagickImage sourceImage, bool overrideSourceImageResolution)
        {
            MagickImage interpolateMagickImage = null;

            if (overrideSourceImageResolution)
            {
                float newDotsPerUnitLengthHorizontal = this.rasterScanCommand.DotsPerUnitLengthHorizontal;
                float newDotsPerUnitLengthVertical = this.rasterScanCommand.DotsPerUnitLengthVertical;

                // The target size is dots per unit times the command's width and height.
                double newWidth = newDotsPerUnitLengthHorizontal * rasterScanCommand.Width;
                double newHeight = newDotsPerUnitLengthVertical * rasterScanCommand.Height;
                int maxBitmapSize = 83886080;
                // When the pixel product exceeds the cap, each side is divided by the square root
                // of the excess, which keeps the aspect ratio. 10000 x 10000 divides by about
                // 1.0918, giving about 9159 x 9159.
                if (newHeight * newWidth > maxBitmapSize)
                {
                    double scale = (newHeight * newWidth) / maxBitmapSize;
                    newHeight /= Math.Sqrt(scale);
                    newWidth /= Math.Sqrt(scale);
                }

                newHeight = (int)Math.Round(newHeight);
                newWidth = (int)Math.Round(newWidth);

                // The image is resampled only when it must be loaded from the file or its size
                // differs; otherwise a plain clone is returned.
                if (sourceImage == null || newWidth != sourceImage.Width || newHeight != sourceImage.Height)
                {
                    if (sourceImage == null)
                    {
                        interpolateMagickImage = new MagickImage(this.rasterScanCommand.RasterImagePath);
                    }
                    else
                    {
                        // The resize works on a clone, so the command's MagickImage keeps its
                        // original size.
                        interpolateMagickImage = (MagickImage)sourceImage.Clone();
                    }

                    int localNewWidth = (int)newWidth;
                    // A side that rounds to zero is clamped to one pixel, so InterpolativeResize
                    // always gets a non-zero size.
                    if (localNewWidth == 0)
                    {
                        localNewWidth = 1;
                    }

                    int localNewheight = (int)newHeight;
                    if (localNewheight == 0)
                    {
                        localNewheight = 1;
                    }

                    PixelInterpolateMethod interpolationAlgorithm = GetMagickImagePixelInterpolationAlgorithm();

                    // InterpolativeResize sets the exact width and height using the chosen pixel
                    // interpolation.
                    interpolateMagickImage.InterpolativeResize((uint)localNewWidth, (uint)localNewheight, interpolationAlgorithm);
                }
                else
                {
                    interpolateMagickImage = (MagickImage)sourceImage.Clone();
                }
            }
            else if (sourceImage == null)
            {
                // Without a resolution override the image keeps its native size, loaded from the
                // file path when no image was passed.
                interpolateMagickImage = new MagickImage(this.rasterScanCommand.RasterImagePath);
            }
            else
            {
                interpolateMagickImage = (MagickImage)sourceImage.Clone();
            }

            // An image with more than one channel is converted to grayscale, so the providers read
            // a single intensity.
            if (interpolateMagickImage.ChannelCount > 1)
            {
                interpolateMagickImage.ColorSpace = ColorSpace.Gray;
            }

            return interpolateMagickImage;
        }

        /// <summary>
        /// Calculates the pixel data.
        /// </summary>
        [EnvironmentPermission(SecurityAction.LinkDemand, Unrestricted = true)]
        private void CalculatePixelData()
        {
            // This applies the same density sizing and pixel-count cap as
            // CalculatePixelDataForMagickImage, but builds a System.Drawing bitmap.
            float newDotsPerUnitLengthHorizontal = this.rasterScanCommand.DotsPerUnitLengthHorizontal;
            float newDotsPerUnitLengthVertical = this.rasterScanCommand.DotsPerUnitLengthVertical;

            PixelModulation curPixelModulation = rasterScanCommand.PixelModulation;

            double newWidth = newDotsPerUnitLengthHorizontal * rasterScanCommand.Width;
            double newHeight = newDotsPerUnitLengthVertical * rasterScanCommand.Height;
            int maxBitmapSize = 83886080;

            if (newHeight * newWidth > maxBitmapSize)
            {
                double scale = (newHeight * newWidth) / maxBitmapSize;
                newHeight /= Math.Sqrt(scale);
                newWidth /= Math.Sqrt(scale);
            }

            newHeight = (int)Math.Round(newHeight);
            newWidth = (int)Math.Round(newWidth);

            if (curPixelModulation == PixelModulation.PulseWidth ||
                 curPixelModulation == PixelModulation.Power)
            {
                // PulseWidth and Power round each side up to a multiple of 4: 1021 becomes 1024,
                // and 1024 stays as it is.
                newWidth += (4 - newWidth % 4) % 4;
                newHeight += (4 - newHeight % 4) % 4;
            }

            interpolateBitmap = new Bitmap((int)newWidth, (int)newHeight, PixelFormat.Format32bppRgb);

            Graphics g = Graphics.FromImage(interpolateBitmap);
            g.CompositingMode = CompositingMode.SourceCopy;
            g.CompositingQuality = CompositingQuality.HighQuality;
            g.SmoothingMode = SmoothingMode.HighQuality;

            // Only the five System.Drawing modes are mapped; other algorithms keep the Graphics
            // default.
            switch (rasterScanCommand.InterpolationAlgorithm)
            {
                case RasterInterpolationAlgorithm.Bicubic:
                    g.InterpolationMode = InterpolationMode.Bicubic;
                    break;
                case RasterInterpolationAlgorithm.Bilinear:
                    g.InterpolationMode = InterpolationMode.Bilinear;
                    break;
                case RasterInterpolationAlgorithm.HighQualityBicubic:
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    break;
                case RasterInterpolationAlgorithm.HighQualityBilinear:
                    g.InterpolationMode = InterpolationMode.HighQualityBilinear;
                    break;
                case RasterInterpolationAlgorithm.NearestNeighbor:
                    g.InterpolationMode = InterpolationMode.NearestNeighbor;
                    break;
            }

            g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;

            // Each output colour channel becomes 0.30 R + 0.59 G + 0.11 B, while alpha passes
            // through.
            ColorMatrix matrix = new ColorMatrix(new float[][]{
                    new float[]{ 0.30f, 0.30f, 0.30f, 0f, 0f },
                    new float[]{ 0.59f, 0.59f, 0.59f, 0f, 0f },
                    new float[]{ 0.11f, 0.11f, 0.11f, 0f, 0f },
                    new float[]{ 0f,    0f,    0f,    1f, 0f },
                    new float[]{ 0f,    0f,    0f,    0f, 1f }
                });

            ImageAttributes attributes = new ImageAttributes();
            attributes.SetColorMatrix(matrix);

            g.Dispose();

            // The bits stay locked read-only until Cleanup unlocks them after serialization.
            bitmapData = interpolateBitmap.LockBits(new Rectangle(0, 0, interpolateBitmap.Width, interpolateBitmap.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppRgb);
        }

        public void Dispose()
        {
            // Once Serialize has run Cleanup the field is null, and this does nothing.
            if (interpolateBitmap != null)
            {
                interpolateBitmap.Dispose();
                interpolateBitmap = null;
            }
        }

        /// <summary>
        /// Holds a pixel span.
        /// </summary>
        class PixelRange
        {
            /// <summary>
            /// Both indexes are inclusive, so a range's length is EndIndex - StartIndex + 1; the
            /// setters let SerializeRasterLine widen and merge ranges in place.
            /// </summary>
            private int startIndex;

            public int StartIndex
            {
                get { return startIndex; }
                set { startIndex = value; }
            }
            private int endIndex;

            public int EndIndex
            {
                get { return endIndex; }
                set { endIndex = value; }
            }

            public PixelRange(int startIndex, int endIndex)
            {
                this.startIndex = startIndex;
                this.endIndex = endIndex;
            }

            /// <summary>
            /// The parameterless form leaves both indexes at 0 until they are set.
            /// </summary>
            public PixelRange()
            {
            }

            public override string ToString()
            {
                // Range [4,11] formats as "[4, 11]" in every culture.
                return string.Format(System.Globalization.CultureInfo.InvariantCulture, "[{0}, {1}]", startIndex, endIndex);
            }
        }
    }
}
