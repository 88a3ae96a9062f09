/*
 * Reads a raw image buffer of 16-bit values stored row by row and hands it out one scan line at a
 * time. The constructor turns the command's physical size and dot densities into pixel dimensions.
 * It then sets the number of lines and the length of each line from the scan direction.
 * CalculateRasterLineData copies line ScanLineIndex into LineData, walking the buffer from the far
 * end when ThisLineIsBackward is set.
 */
using System;

using WelveVex.ScanDevice.ScanInterface.Command;

namespace WelveVex.ScanDevice.LightningII.Job
{
    /// <summary>
    /// This class holds and updates the pixel data for every scan line for raw data rasters
    /// </summary>
    internal class RawDataLineProvider : RasterLineProvider
    {
        private int pixelWidth;

        private int pixelHeight;

        /// <summary>
        /// Constructor
        /// </summary>
        public RawDataLineProvider(RasterScanCommand rasterScanCommand)
            : base(rasterScanCommand)
        {
            // Physical size times dots per unit, rounded with Math.Round's default
            // round-half-to-even rule: a width of 10 at 12.5 dots per unit gives 125 pixels, and a
            // product of exactly 2.5 gives 2.
            pixelWidth = (int)Math.Round(rasterScanCommand.Width * rasterScanCommand.DotsPerUnitLengthHorizontal);
            pixelHeight = (int)Math.Round(rasterScanCommand.Height * rasterScanCommand.DotsPerUnitLengthVertical);
            switch (rasterScanCommand.RasterScanningDirection)
            {
                case WelveVex.ScanDevice.Base.RasterScanningDirection.Horizontal:
                case WelveVex.ScanDevice.Base.RasterScanningDirection.HorizontalUnidirection:
                    TotalLineCount = pixelHeight;
                    LineLength = pixelWidth;
                    break;
                case WelveVex.ScanDevice.Base.RasterScanningDirection.Vertical:
                case WelveVex.ScanDevice.Base.RasterScanningDirection.VerticalUnidirection:
                    TotalLineCount = pixelWidth;
                    LineLength = pixelHeight;
                    break;
                // Any other direction leaves TotalLineCount and LineLength untouched by this
                // constructor.
                default:
                    break;
            }
        }

        /// <summary>
        /// Updates the line data in the raster
        /// </summary>
        protected override void CalculateRasterLineData()
        {
            // The buffer must hold pixelWidth * pixelHeight two-byte values, read by BitConverter
            // in the machine's byte order. Pixel (row r, column c) starts at byte (r * pixelWidth
            // + c) * 2.
            byte[] rasterData = RasterScanCommand.RawImageData;
            if (RasterScanCommand.RasterScanningDirection == WelveVex.ScanDevice.Base.RasterScanningDirection.Horizontal || RasterScanCommand.RasterScanningDirection == WelveVex.ScanDevice.Base.RasterScanningDirection.HorizontalUnidirection)
            {
                if (ThisLineIsBackward)
                {
                    // Backward row: reads from the last pixel of the row down to the first, so
                    // LineData[0] is the rightmost pixel. With pixelWidth 4 and row 2, the bytes
                    // read are 22, 20, 18, 16.
                    int bit = (ScanLineIndex * pixelWidth + LineLength - 1) * 2;
                    int lastBit = ScanLineIndex * pixelWidth * 2;
                    int index = 0;
                    while (bit >= lastBit)
                    {
                        LineData[index] = BitConverter.ToUInt16(rasterData, bit);
                        bit -= 2;
                        index++;
                    }
                }
                else
                {
                    // Forward row: with pixelWidth 4 and row 2, the bytes read are 16, 18, 20, 22,
                    // giving LineLength values.
                    int bit = ScanLineIndex * pixelWidth * 2;
                    int lastBit = (ScanLineIndex * pixelWidth + LineLength - 1) * 2;
                    int index = 0;
                    while (bit <= lastBit)
                    {
                        LineData[index] = BitConverter.ToUInt16(rasterData, bit);
                        bit += 2;
                        index++;
                    }
                }
            }
            else
            {
                // Vertical Scanning
                if (ThisLineIsBackward)
                {
                    // Backward column: starts at the bottom row and steps up one row, pixelWidth *
                    // 2 bytes, at a time. With pixelWidth 4, pixelHeight 3 and column 1, the bytes
                    // read are 18, 10, 2.
                    int bit = (ScanLineIndex + pixelWidth * (pixelHeight - 1)) * 2;
                    int endBit = ScanLineIndex * 2;
                    int index = 0;
                    while (bit >= endBit)
                    {
                        LineData[index] = BitConverter.ToUInt16(rasterData, bit);
                        bit -= pixelWidth * 2;
                        index++;
                    }
                }
                else
                {
                    int bit = ScanLineIndex * 2;
                    int endBit = (ScanLineIndex + pixelWidth * (pixelHeight - 1)) * 2;
                    int index = 0;
                    while (bit <= endBit)
                    {
                        LineData[index] = BitConverter.ToUInt16(rasterData, bit);
                        bit += pixelWidth * 2;
                        index++;
                    }
                }
            }
        }
    }
}
