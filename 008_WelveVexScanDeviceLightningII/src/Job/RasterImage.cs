/*
 * Converts one raster scan command into a binary record. It builds a line provider, rasterizing
 * the source image into a locked grayscale bitmap first unless raw image data is given. It writes
 * a header of modulation, timing and line-length fields, then a 256-entry energy map. Then it
 * writes each raster line that has a nonzero pixel as segments with start and end coordinates,
 * lead pixels and optional 3D position triplets. Serialize drives the sequence and releases the
 * bitmap at its end; segment bounds come from FindPixelRanges and are widened or merged per
 * modulation before writing.
 */
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface.Command;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Security.Permissions;
using System.Text;
using Ixtador.Framework.Util;

namespace WelveVex.ScanDevice.LightningII.Job
{
    /// <summary>
    /// Holds the command and command set for one image plus the temporary bitmap created during
    /// Serialize; Dispose releases that bitmap if Serialize did not already.
    /// </summary>
    internal class RasterImage : IDisposable
    {
        private int id;
        private RasterScanCommand rasterScanCommand;
        private ScanInterface.ScanCommandSet scanCommandSet;
        /// <summary>
        /// Read-only lock on interpolateBitmap taken by CalculatePixelData and handed to the
        /// bitmap-based line providers; it stays valid only until Cleanup unlocks it.
        /// </summary>
        private BitmapData bitmapData;
        /// <summary>
        /// Rescaled grayscale copy of the source image; non-null only between CalculatePixelData
        /// and Cleanup or Dispose.
        /// </summary>
        private Bitmap interpolateBitmap;

        public int Id
        {
            get
            {
                return id;
            }
        }

        /// <summary>
        /// Inclusive index span into one raster line; ToString prints it as "[start, end]" with
        /// invariant culture.
        /// </summary>
        private class PixelRange
        {
            private int startIndex;
            private int endIndex;

            public int StartIndex
            {
                get
                {
                    return startIndex;
                }
                set
                {
                    startIndex = value;
                }
            }

            public int EndIndex
            {
                get
                {
                    return endIndex;
                }
                set
                {
                    endIndex = value;
                }
            }

            public PixelRange(int startIndex, int endIndex)
            {
                this.startIndex = startIndex;
                this.endIndex = endIndex;
            }

            public PixelRange()
            {
            }

            public override string ToString()
            {
                return string.Format(System.Globalization.CultureInfo.InvariantCulture, "[{0}, {1}]", startIndex, endIndex);
            }
        }

        public RasterImage(RasterScanCommand rasterScanCommand, int id, ScanInterface.ScanCommandSet scanCommandSet)
        {
            this.id = id;
            this.rasterScanCommand = rasterScanCommand;
            this.scanCommandSet = scanCommandSet;
        }

        /// <summary>
        /// Writes the record in a fixed field order, so the reader must consume fields in exactly
        /// this sequence and any inserted or reordered write shifts every later field. It ends with
        /// Cleanup, which disposes the bitmap the line provider reads, so one call per instance.
        /// </summary>
        [EnvironmentPermissionAttribute(SecurityAction.LinkDemand, Unrestricted = true)]
        public void Serialize(BinaryWriter writer, Version version)
        {
            // Created first because building it rasterizes the image and sets LineLength, which
            // the header below needs.
            var rasterLineProvider = GetRasterLineProvider();
            var pixelModulation = rasterScanCommand.PixelModulation;

            writer.Write((int)0xD005);

            // The modulation value goes into the top two bits of a 16-bit word; the switch below
            // fills the low bits.
            ushort shiftValue = (ushort)((ushort)(int)pixelModulation << 14);
            float pulsePeriod = Math.Max(rasterScanCommand.DotsPerUnitLengthHorizontal, rasterScanCommand.DotsPerUnitLengthVertical);
            // Lead distances become pixel counts using the larger of the two dot densities,
            // rounded up to a multiple of four: (4 - n % 4) % 4 adds 3 to 13, giving 16, and adds
            // 0 to 12.
            var leadInPixelCount = (int)(Math.Ceiling(rasterScanCommand.LeadIn * pulsePeriod));
            leadInPixelCount += (4 - (leadInPixelCount % 4)) % 4;

            var leadOutPixelCount = (int)(Math.Ceiling(rasterScanCommand.LeadOut * pulsePeriod));
            leadOutPixelCount += (4 - (leadOutPixelCount % 4)) % 4;
            var extraPixelCount = leadInPixelCount + leadOutPixelCount;

            // FourBitGray keeps only the low two bits of the port; Grayscale keeps the low 14 bits
            // of the laser-on time, so 20000 becomes 3616 (20000 - 16384). Other modes leave the
            // low bits zero.
            switch (pixelModulation)
            {
                case PixelModulation.FourBitGray:
                    var portValue = (int)rasterScanCommand.Port;
                    shiftValue += (ushort)(portValue & 0x3);
                    break;

                case PixelModulation.Grayscale:
                    var laserOnTimeValue = (ushort)rasterScanCommand.LaserOnTime;
                    shiftValue += (ushort)(laserOnTimeValue & 0x3fff);
                    break;
            }
            writer.Write((ushort)shiftValue);
            // The flag is 1 only when the command carries at least one pixel position.
            var support3D = rasterScanCommand.PixelPositions != null && rasterScanCommand.PixelPositions.Length > 0;
            writer.Write(support3D ? 1 : 0);
            // This 16-bit field depends on mode: for Grayscale, bit 2 marks raw 16-bit image data
            // and the low bits hold 0 for the Auto port or the port value plus one; Bitmap sends
            // its laser-on time; other modes send zero.
            if (pixelModulation == PixelModulation.Grayscale)
            {
                var modulationConfiguration =
                    (ushort)(((rasterScanCommand.Port == PowerPort.Auto) ? 0 : ((int)(rasterScanCommand.Port) + 1)));

                writer.Write((ushort)(((rasterScanCommand.RawImageData == null ? 0 : 1) << 2) | modulationConfiguration));
            }
            else if (pixelModulation == PixelModulation.Bitmap)
            {
                writer.Write((ushort)rasterScanCommand.LaserOnTime);
            }
            else
            {
                writer.Write((ushort)0);
            }

            // The declared line length includes the lead-in and lead-out pixels computed above.
            writer.Write((int)(rasterLineProvider.LineLength + extraPixelCount));
            writer.Write((int)(rasterScanCommand.PulsePeriod));
            writer.Write(rasterScanCommand.SettlingTime);
            writer.Write(rasterScanCommand.LaserOffDelay);

            // Write the function name
            if (rasterScanCommand.EnableNonProgressiveMode && !string.IsNullOrEmpty(rasterScanCommand.FunctionName))
            {
                var utf8Name = Encoding.UTF8.GetBytes(rasterScanCommand.FunctionName);
                writer.Write((int)utf8Name.Length);
                writer.Write(utf8Name);
                // Pads after the name bytes to the next 4-byte boundary of the stream position, so
                // alignment is measured from the stream's start, not from the record's.
                while (writer.BaseStream.Position % 4 != 0)
                {
                    writer.Write((byte)0);
                }
            }
            else
            {
                writer.Write((int)0);
            }
            // The non-progressive flag is written whether or not a name was written.
            writer.Write((int)(rasterScanCommand.EnableNonProgressiveMode ? 1 : 0));

            // Write pixel map
            WritePixelMap(writer);

            // Lines follow the 256-byte pixel map; Cleanup has to come after this because
            // bitmap-backed providers read bitmapData until the last line.
            SerializePixelData(rasterLineProvider, writer);

            Cleanup();
        }

        /// <summary>
        /// Unlocks before disposing, since the lock from CalculatePixelData belongs to this bitmap;
        /// setting the field to null makes a later Dispose do nothing.
        /// </summary>
        private void Cleanup()
        {
            if (interpolateBitmap != null)
            {
                interpolateBitmap.UnlockBits(bitmapData);
                interpolateBitmap.Dispose();
                interpolateBitmap = null;
            }
        }

        /// <summary>
        /// A non-null PixelPositions array selects the 3D provider and a missing RawImageData
        /// selects the bitmap provider, both after rasterizing the image into bitmapData. Otherwise
        /// lines come straight from the raw data and no bitmap is created. Initialize is called
        /// here so the provider's index, spacing and buffer are ready.
        /// </summary>
        private RasterLineProvider GetRasterLineProvider()
        {
            RasterLineProvider rasterLineProvider = null;
            if (rasterScanCommand.PixelPositions != null)
            {
                CalculatePixelData();
                rasterLineProvider = new ThreeDRasterLineProvider(rasterScanCommand, bitmapData,
                    rasterScanCommand.PixelPositions,
                    rasterScanCommand.PixelSkippingCount);

            }
            else if (rasterScanCommand.RawImageData == null)
            {
                CalculatePixelData();
                rasterLineProvider = new BitmapLineProvider(rasterScanCommand, bitmapData);
            }
            else
            {
                rasterLineProvider = new RawDataLineProvider(rasterScanCommand);
            }
            rasterLineProvider.Initialize();
            return rasterLineProvider;
        }

        /// <summary>
        /// NextRasterLineIsValid fills LineData for the current index without advancing. An
        /// all-zero line is skipped by NextScanLine without computing geometry or touching
        /// serpentine state. Any nonzero pixel leads MoveNext to compute its end points, recompute
        /// its data and advance. The loop ends once the index leaves the line range.
        /// </summary>
        private void SerializePixelData(RasterLineProvider rasterLineProvider, BinaryWriter writer)
        {
            while (rasterLineProvider.NextRasterLineIsValid())
            {
                var hasValidPixels = false;
                for (var i = 0; i < rasterLineProvider.LineData.Length; i++)
                {
                    hasValidPixels |= rasterLineProvider.LineData[i] != 0;
                }

                if (hasValidPixels)
                {
                    rasterLineProvider.MoveNext();
                    SerializeRasterLine(rasterLineProvider.StartPoint,
                        rasterLineProvider.EndPoint,
                        rasterLineProvider.LineData,
                        rasterLineProvider.PixelPositionLineData,
                        rasterLineProvider.IsCurrentLineIsBackward,
                        writer,
                        rasterLineProvider.CallBeforeRasterLineFunction);
                }
                else
                {
                    rasterLineProvider.NextScanLine();
                }
            }
        }

        /// <summary>
        /// Writes one scan line as segments, each with start and end coordinates extended by the
        /// lead pixels, a pixel count, the pixel values and optional 3D positions; the leading
        /// marker is written only when the provider flags the line.
        /// </summary>
        private void SerializeRasterLine(Point3D startPoint,
            Point3D endPoint,
            ushort[] rasterLine,
            float[] pixelLocationLine,
            bool lineIsBackward,
            BinaryWriter writer,
            bool callBeforeRasterLineFunction)
        {
            // Pixels per unit of this line is rasterLine.Length divided by this length, which sets
            // the lead pixel counts below, again rounded up to a multiple of four.
            var lineLengthInInch = PointUtil.Distance(startPoint.X, startPoint.Y, endPoint.X, endPoint.Y);
            var pixelRanges = FindPixelRanges(rasterScanCommand.PixelModulation, rasterLine);
            var leadInPixelCount = (int)(Math.Ceiling((rasterLine.Length / lineLengthInInch) * rasterScanCommand.LeadIn));
            leadInPixelCount += (4 - (leadInPixelCount % 4)) % 4;
            var leadOutPixelCount = (int)(Math.Ceiling((rasterLine.Length / lineLengthInInch) * rasterScanCommand.LeadOut));
            leadOutPixelCount += (4 - (leadOutPixelCount % 4)) % 4;

            // For these two modes FindPixelRanges yields at most one range, which is widened until
            // its length is a multiple of four, growing the end first and then the start, both
            // bounded by the line. On a 10-pixel line, [3, 8] has 6 pixels; the end grows to 9 (7
            // pixels, line end reached), then the start drops to 2, giving 8.
            if (rasterScanCommand.PixelModulation == PixelModulation.HalfToneBitmap ||
                rasterScanCommand.PixelModulation == PixelModulation.FourBitGray)
            {
                if (pixelRanges.Count > 1)
                {
                    var merged = new PixelRange();
                    merged.StartIndex = pixelRanges[0].StartIndex;
                    merged.EndIndex = pixelRanges[pixelRanges.Count - 1].EndIndex;
                    pixelRanges.Clear();
                    pixelRanges.Add(merged);
                }
                while (pixelRanges.Count > 0 && ((pixelRanges[0].EndIndex - pixelRanges[0].StartIndex + 1) % 4 != 0) &&
                       (pixelRanges[0].EndIndex < (rasterLine.Length - 1)))
                {
                    pixelRanges[0].EndIndex++;
                }

                while (pixelRanges.Count > 0 && ((pixelRanges[0].EndIndex - pixelRanges[0].StartIndex + 1) % 4 != 0) &&
                       (pixelRanges[0].StartIndex > 0))
                {
                    pixelRanges[0].StartIndex--;
                }
            }
            else if (rasterScanCommand.PixelModulation == PixelModulation.Grayscale ||
                     rasterScanCommand.PixelModulation == PixelModulation.Bitmap)
            {
                // Converts the jump delay into an equivalent pixel count on this line, at least
                // 10: JumpDelay times pixel count over the time to cross the line at JumpSpeed,
                // scaled by 1e6. Delay 100, 1000 pixels, length 2 and speed 1000 give 100 * 1000 /
                // 2000 = 50.
                var jumpingPixels = 0;
                jumpingPixels = (int)(scanCommandSet.JumpDelay * rasterLine.Length /
                                    ((1.0f / scanCommandSet.JumpSpeed * lineLengthInInch) * 1e6f));
                jumpingPixels = Math.Max(10, jumpingPixels);

                // Ranges separated by fewer than jumpingPixels are joined; walking from the end
                // keeps RemoveAt from shifting ranges not yet visited. With a threshold of 50, [0,
                // 99] and [130, 200] become [0, 200].
                for (var i = pixelRanges.Count - 1; i > 0; i--)
                {
                    if ((pixelRanges[i].StartIndex - pixelRanges[i - 1].EndIndex) < jumpingPixels)
                    {
                        pixelRanges[i - 1].EndIndex = pixelRanges[i].EndIndex;
                        pixelRanges.RemoveAt(i);
                    }
                }

            }

            float lineLength = rasterLine.Length;

            if (callBeforeRasterLineFunction)
            {
                writer.Write((int)0xD006);
            }
            for (var pixelRangeIndex = 0; pixelRangeIndex < pixelRanges.Count; pixelRangeIndex++)
            {
                var pixelRange = pixelRanges[pixelRangeIndex];
                // Linear interpolation where index 0 maps to startPoint and index Length - 1 to
                // endPoint; subtracting the lead-in moves the start before the first pixel. With
                // 101 pixels, StartIndex 20, lead-in 4 and X from 0 to 10: 0 + 16 / 100 * 10 =
                // 1.6.
                float x = startPoint.X + (pixelRange.StartIndex - leadInPixelCount) / (lineLength - 1.0f) * (endPoint.X - startPoint.X);
                float y = startPoint.Y + (pixelRange.StartIndex - leadInPixelCount) / (lineLength - 1.0f) * (endPoint.Y - startPoint.Y);
                float z = startPoint.Z + (pixelRange.StartIndex - leadInPixelCount) / (lineLength - 1.0f) * (endPoint.Z - startPoint.Z);
                IList<float> pixelLocationOfRasterLine = null;
                // The corrected list does not depend on the range, so every range of the line gets
                // the same 3D points.
                if (rasterScanCommand.RasterScanningDirection == RasterScanningDirection.X
                    || rasterScanCommand.RasterScanningDirection == RasterScanningDirection.NegX)
                {
                    pixelLocationOfRasterLine = CalculateCorrectedPixelLocationLineHorizontally(pixelLocationLine, leadInPixelCount, leadOutPixelCount, lineIsBackward);
                }
                else
                {
                    pixelLocationOfRasterLine = CalculateCorrectedPixelLocationLineVertically(pixelLocationLine, leadInPixelCount, leadOutPixelCount, lineIsBackward);
                }

                // When the list holds at least one triplet, its first point replaces the
                // interpolated start.
                if (pixelLocationOfRasterLine != null && pixelLocationOfRasterLine.Count >= 3)
                {
                    x = pixelLocationOfRasterLine[0];
                    y = pixelLocationOfRasterLine[1];
                    z = pixelLocationOfRasterLine[2];
                }
                writer.Write((int)0xB000);
                writer.Write(x);
                writer.Write(y);
                writer.Write(z);

                // The end coordinate uses the same interpolation past EndIndex by the lead-out
                // count and is not replaced by 3D data.
                x = startPoint.X + (pixelRange.EndIndex + leadOutPixelCount) / (lineLength - 1.0f) * (endPoint.X - startPoint.X);
                y = startPoint.Y + (pixelRange.EndIndex + leadOutPixelCount) / (lineLength - 1.0f) * (endPoint.Y - startPoint.Y);
                z = startPoint.Z + (pixelRange.EndIndex + leadOutPixelCount) / (lineLength - 1.0f) * (endPoint.Z - startPoint.Z);
                writer.Write((int)0xD107);
                writer.Write(x);
                writer.Write(y);
                writer.Write(z);

                // With 3D data the count is the number of position triplets, lead points included;
                // otherwise it is the range length plus both lead counts.
                if (pixelLocationOfRasterLine != null)
                {
                    writer.Write((int)(pixelLocationOfRasterLine.Count / 3));
                }
                else
                {
                    writer.Write((int)(pixelRange.EndIndex - pixelRange.StartIndex + 1 + leadInPixelCount + leadOutPixelCount));
                }


                var leadPixelColor = rasterScanCommand.LeadPixelsColor;
                // Raw image data is written as 16-bit samples; bitmap-derived data is narrowed to
                // one byte per pixel. In both cases LeadPixelsColor fills the lead pixels at
                // either end.
                if (rasterScanCommand.RawImageData != null)
                {
                    for (var i = 0; i < leadInPixelCount; i++)
                    {
                        writer.Write((ushort)leadPixelColor);
                    }

                    for (var i = pixelRange.StartIndex; i <= pixelRange.EndIndex; i++)
                    {
                        writer.Write(rasterLine[i]);
                    }

                    for (var i = 0; i < leadOutPixelCount; i++)
                    {
                        writer.Write((ushort)leadPixelColor);
                    }
                }
                else
                {
                    for (var i = 0; i < leadInPixelCount; i++)
                    {
                        writer.Write((byte)leadPixelColor);
                    }

                    var startIndex = pixelRange.StartIndex;
                    var endIndex = pixelRange.EndIndex;
                    // With 3D positions, the pixel bytes run from the first to the last position
                    // entry rather than over the range.
                    if (pixelLocationLine != null)
                    {
                        startIndex = 0;
                        endIndex = pixelLocationLine.Length / 3 - 1;
                    }

                    for (var i = startIndex; i <= endIndex; i++)
                    {
                        writer.Write((byte)rasterLine[i]);
                    }

                    for (var i = 0; i < leadOutPixelCount; i++)
                    {
                        writer.Write((byte)leadPixelColor);
                    }
                }

                while (writer.BaseStream.Position % 4 != 0) writer.Write((byte)0);

                // The 3D positions follow the 4-byte-aligned pixel bytes as consecutive x, y, z
                // floats.
                if (pixelLocationOfRasterLine != null)
                {
                    for (var i = 0; i < pixelLocationOfRasterLine.Count; i++)
                    {
                        writer.Write(pixelLocationOfRasterLine[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the 3D position list for a line scanned along Y: lead-in triplets, then all given
        /// triplets, then lead-out triplets. Lead-in starts from the first Y moved by leadIn over
        /// the vertical density, up for forward lines and down for backward ones, and uses the
        /// slope between the first two triplets. Lead-out starts from the last Y and uses the last
        /// two. Returns null when no positions are given; otherwise at least two triplets are
        /// needed.
        /// </summary>
        private IList<float> CalculateCorrectedPixelLocationLineVertically(float[] pixelLocationLine,
            int leadInPixelCount,
            int leadOutPixelCount,
            bool lineIsBackward)
        {
            IList<float> updatedPixelLoactionLine = null;
            if (pixelLocationLine != null && pixelLocationLine.Length > 0)
            {
                updatedPixelLoactionLine = new List<float>();
                //Update lead in
                var val = pixelLocationLine[1];
                var currentStartY = val;
                if (!lineIsBackward)
                {
                    currentStartY += leadInPixelCount / rasterScanCommand.DotsPerUnitLengthVertical;
                }
                else
                {
                    currentStartY -= leadInPixelCount / rasterScanCommand.DotsPerUnitLengthVertical;
                }
                UpdateLeadInOutLocationValuesVertically(pixelLocationLine,
                    0,
                    3,
                    leadInPixelCount,
                    currentStartY,
                    updatedPixelLoactionLine,
                    lineIsBackward);

                for (var i = 0; i < pixelLocationLine.Length; i++)
                {
                    updatedPixelLoactionLine.Add(pixelLocationLine[i]);
                }


                val = pixelLocationLine[pixelLocationLine.Length - 2];
                UpdateLeadInOutLocationValuesVertically(pixelLocationLine,
                    pixelLocationLine.Length - 6,
                    pixelLocationLine.Length - 3,
                    leadOutPixelCount,
                    val,
                    updatedPixelLoactionLine,
                    lineIsBackward);

            }
            return updatedPixelLoactionLine;
        }


        /// <summary>
        /// Horizontal counterpart: X is stepped and Y, Z follow their slopes against X. Lead-in X
        /// starts leadIn over the horizontal density before the first X on forward lines and after
        /// it on backward ones; lead-out begins at the last X. For first X 10, density 100, lead-in
        /// 8, forward: the start is 9.92, giving points 9.92, 9.93 up to 9.99.
        /// </summary>
        private IList<float> CalculateCorrectedPixelLocationLineHorizontally(float[] pixelLocationLine,
            int leadInPixelCount,
            int leadOutPixelCount,
            bool lineIsBackward)
        {
            IList<float> updatedPixelLoactionLine = null;
            if (pixelLocationLine != null && pixelLocationLine.Length > 0)
            {

                updatedPixelLoactionLine = new List<float>();
                // Update lead in 
                var val = pixelLocationLine[0];
                var currentStartX = val;
                if (!lineIsBackward)
                {
                    currentStartX -= leadInPixelCount / rasterScanCommand.DotsPerUnitLengthHorizontal;
                }
                else
                {
                    currentStartX += leadInPixelCount / rasterScanCommand.DotsPerUnitLengthHorizontal;
                }

                UpdateLeadInOutLocationValuesHorizontally(pixelLocationLine,
                                                            0,
                                                            3,
                                                            leadInPixelCount,
                                                            currentStartX,
                                                            updatedPixelLoactionLine,
                                                            lineIsBackward);

                for (var i = 0; i < pixelLocationLine.Length; i++)
                {
                    updatedPixelLoactionLine.Add(pixelLocationLine[i]);
                }

                val = pixelLocationLine[pixelLocationLine.Length - 3];
                UpdateLeadInOutLocationValuesHorizontally(pixelLocationLine,
                                                                pixelLocationLine.Length - 6,
                                                                pixelLocationLine.Length - 3,
                                                                leadOutPixelCount,
                                                                val,
                                                                updatedPixelLoactionLine,
                                                                lineIsBackward);
            }
            return updatedPixelLoactionLine;
        }

        /// <summary>
        /// Appends leadInOutPixelCount triplets. Step i moves i over the density along X from
        /// currentStartX, negated for backward lines. Y and Z move by that distance times their
        /// slope between the triplets at startIndex and endIndex. When those two X values match,
        /// both slopes fall back to 1. A count of zero adds nothing.
        /// </summary>
        private void UpdateLeadInOutLocationValuesHorizontally(float[] pixelLocationLine,
                                                                int startIndex, 
                                                                int endIndex,
                                                                int leadInOutPixelCount,
                                                                float currentStartX,
                                                                IList<float> updatedPixelLoactionLine,
                                                                bool lineIsBackward)
        {
            if (leadInOutPixelCount > 0)
            {
                var finalX = pixelLocationLine[startIndex];
                var finalY = pixelLocationLine[startIndex + 1];
                var finalZ = pixelLocationLine[startIndex + 2];
                var x = pixelLocationLine[endIndex];
                var y = pixelLocationLine[endIndex+1];
                var z = pixelLocationLine[endIndex + 2];
                var zDiff = 1f;
                var yDiff = 1f;
                if (x != finalX)
                {
                    zDiff = (z - finalZ)/ (x - finalX);
                    yDiff = (y - finalY)/ (x - finalX);
                }

                for (var i = 0; i < leadInOutPixelCount; i++)
                {
                    var leadDis = i / rasterScanCommand.DotsPerUnitLengthHorizontal;
                    if(lineIsBackward)
                    {
                        leadDis *= -1;
                    }
                    updatedPixelLoactionLine.Add(currentStartX + leadDis);
                    updatedPixelLoactionLine.Add(finalY + leadDis * yDiff);
                    updatedPixelLoactionLine.Add(finalZ + leadDis * zDiff);
                }
            }
        }

        /// <summary>
        /// Same as the horizontal version with the axes swapped: Y steps from currentStartY, and X
        /// and Z follow slopes against Y. Here the step is negated on forward lines rather than
        /// backward ones.
        /// </summary>
        private void UpdateLeadInOutLocationValuesVertically(float[] pixelLocationLine,
                                                                int startIndex,
                                                                int endIndex,
                                                                int leadInOutPixelCount,
                                                                float currentStartY,
                                                                IList<float> updatedPixelLoactionLine,
                                                                bool lineIsBackward)
        {
            if (leadInOutPixelCount > 0)
            {
                var finalX = pixelLocationLine[startIndex];
                var finalY = pixelLocationLine[startIndex + 1];
                var finalZ = pixelLocationLine[startIndex + 2];
                var x = pixelLocationLine[endIndex];
                var y = pixelLocationLine[endIndex + 1];
                var z = pixelLocationLine[endIndex + 2];
                var zDiff = 1f;
                var xDiff = 1f;
                if (y != finalY)
                {
                    zDiff = (z - finalZ) / (y - finalY);
                    xDiff = (x - finalX) / (y - finalY);
                }

                for (var i = 0; i < leadInOutPixelCount; i++)
                {
                    var leadDis = i / rasterScanCommand.DotsPerUnitLengthVertical;
                    if (!lineIsBackward)
                    {
                        leadDis *= -1;
                    }
                    updatedPixelLoactionLine.Add(finalX + leadDis * xDiff);
                    updatedPixelLoactionLine.Add(currentStartY + leadDis);
                    updatedPixelLoactionLine.Add(finalZ + leadDis * zDiff);
                }
            }
        }

        /// <summary>
        /// A color is skipped when it lies in any configured range, bounds inclusive and in either
        /// order. (c - low) * (c - high) is zero or negative only between the bounds: with low 0
        /// and high 10 it gives -25 for 5 and 24 for 12.
        /// </summary>
        private bool IsSkippingColor(int color)
        {
            var needSkipping = false;
            foreach (var newColorRange in rasterScanCommand.SkippingColorRanges)
            {
                if ((color - newColorRange.LowValue) * (color - newColorRange.HighValue) <= 0)
                {
                    needSkipping = true;
                    break;
                }
            }
            return needSkipping;
        }

        /// <summary>
        /// Finds spans of non-skipped pixels. For most modes each run is its own range, closed at
        /// the pixel before a skipped one or at the last pixel. For HalfToneBitmap and FourBitGray,
        /// a single range runs from the first to the last non-skipped pixel, gaps included. An
        /// all-skipped line gives an empty list in both cases.
        /// </summary>
        private List<PixelRange> FindPixelRanges(PixelModulation pixelModulation, ushort[] rasterLine)
        {
            var pixelRanges = new List<PixelRange>();
            var startedPixel = false;
            var pixelRangeStart = 0;
            if (pixelModulation != PixelModulation.HalfToneBitmap && pixelModulation != PixelModulation.FourBitGray)
            {
                for (var i = 0; i < rasterLine.Length; i++)
                {
                    if (startedPixel)
                    {
                        if (IsSkippingColor(rasterLine[i]))
                        {
                            pixelRanges.Add(new PixelRange(pixelRangeStart, i - 1));
                            startedPixel = false;
                        }
                        else if (i == rasterLine.Length - 1)
                        {
                            pixelRanges.Add(new PixelRange(pixelRangeStart, i));
                            startedPixel = false;
                        }
                    }
                    else
                    {
                        if (!IsSkippingColor(rasterLine[i]))
                        {
                            startedPixel = true;
                            pixelRangeStart = i;
                        }
                    }
                }
            }
            else
            {
                for (var i = 0; i < rasterLine.Length; i++)
                {
                    if (!IsSkippingColor(rasterLine[i]))
                    {
                        pixelRangeStart = i;
                        break;
                    }
                }

                for (var i = rasterLine.Length - 1; i >= 0; i--)
                {
                    if (!IsSkippingColor(rasterLine[i]))
                    {
                        pixelRanges.Add(new PixelRange(pixelRangeStart, i));
                        break;
                    }
                }

            }

            return pixelRanges;
        }

        /// <summary>
        /// Writes 256 bytes mapping each pixel value through the energy profile to 0..255.
        /// HalfToneBitmap truncates while the others round, so 0.5 gives 127 versus 128; other
        /// modulations write no map.
        /// </summary>
        private void WritePixelMap(BinaryWriter writer)
        {
            var pixelModulation = rasterScanCommand.PixelModulation;

            var profile = rasterScanCommand.GetEnergyProfile();

            switch (pixelModulation)
            {
                case PixelModulation.HalfToneBitmap:
                    for (var i = 0; i < 256; i++)
                    {
                        var adaptedValue = (byte)(profile[i] * 255);
                        writer.Write(adaptedValue);
                    }
                    return;

                case PixelModulation.FourBitGray:
                    for (var i = 0; i < 256; i++)
                    {
                        var adaptedValue = (byte)Math.Round(profile[i] * 255);
                        writer.Write(adaptedValue);
                    }
                    return;

                case PixelModulation.Grayscale:
                    {
                        for (var i = 0; i < 256; i++)
                        {
                            var adaptedValue = (byte)Math.Round(profile[i] * 255);
                            writer.Write(adaptedValue);
                        }
                    }
                    return;
                case PixelModulation.Bitmap:
                    {
                        for (var i = 0; i < 256; i++)
                        {
                            var adaptedValue = (byte)Math.Round(profile[i] * 255);
                            writer.Write(adaptedValue);
                        }
                        return;
                    }
            }
        }

        /// <summary>
        /// Draws the source image into a new 32-bit bitmap sized to the physical area at the
        /// command's dot densities, converting it to gray, and leaves it locked read-only in
        /// bitmapData for the line providers.
        /// </summary>
        [EnvironmentPermission(SecurityAction.LinkDemand, Unrestricted = true)]
        private void CalculatePixelData()
        {
            var dotsPerUnitLengthHorizontal = rasterScanCommand.DotsPerUnitLengthHorizontal;
            var dotsPerUnitLengthVertical = rasterScanCommand.DotsPerUnitLengthVertical;
            var pixelModulation = rasterScanCommand.PixelModulation;

            double totalPixelWidth = dotsPerUnitLengthHorizontal * rasterScanCommand.Width;
            double totalPixelHeight = dotsPerUnitLengthVertical * rasterScanCommand.Height;

            // A size above this pixel count is shrunk on both axes by the square root of the
            // excess, keeping the aspect ratio: 10000 by 10000 (1e8 pixels) shrinks by about 1.092
            // to about 9159 by 9159.
            int maxPixelCount = 83886080;

            if (totalPixelHeight * totalPixelWidth > maxPixelCount)
            {
                double ratio = totalPixelHeight * totalPixelWidth / maxPixelCount;
                totalPixelHeight = totalPixelHeight / Math.Sqrt(ratio);
                totalPixelWidth = totalPixelWidth / Math.Sqrt(ratio);
            }

            totalPixelHeight = (int)Math.Round(totalPixelHeight);
            totalPixelWidth = (int)Math.Round(totalPixelWidth);

            // These modes round both dimensions up to a multiple of four, so 1001 becomes 1004.
            if(pixelModulation == PixelModulation.FourBitGray || pixelModulation == PixelModulation.HalfToneBitmap)
            {
                totalPixelWidth += (((4 - (totalPixelWidth % 4)) % 4));
                totalPixelHeight += (((4 - (totalPixelHeight % 4)) % 4));
            }

            interpolateBitmap = new Bitmap((int)totalPixelWidth, (int)totalPixelHeight, PixelFormat.Format32bppRgb);


            var graphics = Graphics.FromImage(interpolateBitmap);

            graphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;   // Faster than SourceOver but not the same
            graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            // Nearest-neighbor copies source pixel values when scaling instead of blending
            // neighbors.
            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
            graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
       
            // Each output color channel becomes 0.3 R + 0.59 G + 0.11 B of the source, so all
            // three carry the same gray value; alpha passes through.
            ColorMatrix grayscaleMatrix = new ColorMatrix(
                                                        new float[][]
                                                        {
                                                            new float[] { 0.3f, .3f, .3f, 0, 0 },
                                                            new float[] { 0.59f, .59f, .59f, 0, 0 },
                                                            new float[] { .11f, .11f, .11f, 0, 0 },
                                                            new float[] { 0, 0, 0, 1, 0 },
                                                            new float[] { 0, 0, 0, 0, 1 }
                                                        });

            ImageAttributes imaageAttributes = new ImageAttributes();
            imaageAttributes.SetColorMatrix(grayscaleMatrix);
            // The in-memory image is used when GetBitmap returns one; only on null is the image
            // loaded from RasterImagePath.
            using (var sourceBitmap = ImageUtil.GetBitmap(rasterScanCommand.MagickImageData) ?? new Bitmap(rasterScanCommand.RasterImagePath))
            {
                graphics.DrawImage(sourceBitmap, new Rectangle(0, 0, interpolateBitmap.Width, interpolateBitmap.Height),
                    0, 0, sourceBitmap.Width, sourceBitmap.Height, GraphicsUnit.Pixel, imaageAttributes);
            }
            graphics.Dispose();

            // The lock is held until Cleanup, so the pixels stay readable for the whole
            // serialization.
            bitmapData = interpolateBitmap.LockBits(
                new Rectangle(0, 0, interpolateBitmap.Width, interpolateBitmap.Height),
                ImageLockMode.ReadOnly,
                PixelFormat.Format32bppRgb);
        }


        /// <summary>
        /// Releases the bitmap if Serialize ended before Cleanup ran; after a completed Serialize
        /// the field is already null and nothing happens.
        /// </summary>
        public void Dispose()
        {
            if (interpolateBitmap != null)
            {
                interpolateBitmap.Dispose();
                interpolateBitmap = null;
            }
        }
    }
}
