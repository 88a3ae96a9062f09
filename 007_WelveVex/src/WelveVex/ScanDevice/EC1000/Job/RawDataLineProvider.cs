/*
 * Reads one line at a time from a raw image of 16-bit pixels, stored row by row at two bytes each,
 * into LineData. The constructor converts the command's physical size into pixel counts and
 * decides whether scan lines are image rows or columns. CalculateRasterLineData then copies the
 * row or column at ScanLineIndex, reversed when the line runs backward.
 */
using System;
using WelveVex.ScanDevice.ScanInterface.Command;

namespace WelveVex.ScanDevice.EC1000.Job
{
    internal class RawDataLineProvider : RasterLineProvider
    {
        private int pixelWidth;
        private int pixelHeight;

        public RawDataLineProvider(RasterScanCommand rasterScanCommand):base(rasterScanCommand)
        {
            // Pixel counts are physical size times resolution, rounded: Width 2.5 at 100 dots per
            // unit gives 250.
            pixelWidth = (int)Math.Round(rasterScanCommand.Width * rasterScanCommand.DotsPerUnitLengthHorizontal);
            pixelHeight = (int)Math.Round(rasterScanCommand.Height * rasterScanCommand.DotsPerUnitLengthVertical);
            // Horizontal scanning makes each line an image row; vertical scanning makes each line
            // a column.
            switch (rasterScanCommand.RasterScanningDirection)
            {
                case Base.RasterScanningDirection.TopToBottom:
                case Base.RasterScanningDirection.BottomToTop:
                    this.TotalLineCount = pixelHeight;
                    this.LineLength = pixelWidth;
                    break;
                case Base.RasterScanningDirection.LeftToRight:
                case Base.RasterScanningDirection.RightToLeft:
                    this.TotalLineCount = pixelWidth;
                    this.LineLength = pixelHeight;
                    break;
            }
        }

        protected override void CalculateRasterLineData()
        {
            var rawImageData = RasterScanCommand.RawImageData;

            switch (RasterScanCommand.RasterScanningDirection)
            {
                case Base.RasterScanningDirection.TopToBottom:
                case Base.RasterScanningDirection.BottomToTop:
                    // Backward rows are read from their last pixel down, so LineData[0] holds the
                    // row's rightmost pixel. Example: with pixelWidth 4, index 2 reads byte
                    // offsets 22, 20, 18 and 16, which are pixels 11 down to 8.
                    if (ThisLineIsBackward)
                    {
                        var sourceStart = (ScanLineIndex * pixelWidth + LineLength - 1) * 2;
                        var sourceEnd = (ScanLineIndex * pixelWidth) * 2;
                        var i = 0;
                        while (sourceStart >= sourceEnd)
                        {
                            // BitConverter reads the two bytes in the platform's byte order.
                            LineData[i] = BitConverter.ToUInt16(rawImageData, sourceStart);
                            sourceStart -= 2;
                            i += 1;
                        }
                    }
                    else
                    {
                        // Forward rows copy LineLength consecutive pixels starting at byte offset
                        // index * pixelWidth * 2.
                        var sourceStart = ScanLineIndex * pixelWidth * 2;
                        var sourceEnd = (ScanLineIndex * pixelWidth + LineLength - 1) * 2;
                        var i = 0;
                        while (sourceStart <= sourceEnd)
                        {
                            LineData[i] = BitConverter.ToUInt16(rawImageData, sourceStart);
                            sourceStart += 2;
                            i += 1;
                        }
                    }
                    break;
                // Columns step pixelWidth * 2 bytes per pixel. Example: with pixelWidth 4,
                // pixelHeight 3 and index 1, a forward read takes offsets 2, 10 and 18, while a
                // backward read starts at the bottom row, offset 18, and ends at 2.
                default:
                    if (ThisLineIsBackward)
                    {
                        var sourceStart = (ScanLineIndex + pixelWidth * (pixelHeight - 1)) * 2;
                        var sourceEnd = (ScanLineIndex) * 2;
                        var i = 0;
                        while (sourceStart >= sourceEnd)
                        {
                            LineData[i] = BitConverter.ToUInt16(rawImageData, sourceStart);
                            sourceStart -= pixelWidth * 2;
                            i += 1;
                        }
                    }
                    else
                    {
                        var sourceStart = ScanLineIndex * 2;
                        var sourceEnd = (ScanLineIndex + pixelWidth * (pixelHeight - 1)) * 2;
                        var i = 0;
                        while (sourceStart <= sourceEnd)
                        {
                            LineData[i] = BitConverter.ToUInt16(rawImageData, sourceStart);
                            sourceStart += pixelWidth * 2;
                            i += 1;
                        }
                    }
                    break;
            }
        }
    }
}
