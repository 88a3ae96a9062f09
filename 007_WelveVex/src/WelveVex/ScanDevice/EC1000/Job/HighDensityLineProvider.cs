using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface.Command;
using ImageMagick;

namespace WelveVex.ScanDevice.EC1000.Job
{
    /// <summary>
    /// Turns one scan line of a MagickImage into one byte per pixel. Only the first channel of each
    /// pixel is read, so a gray image gives its intensity.
    /// </summary>
    internal class HighDensityLineProvider : RasterLineProvider
    {
        /// <summary>
        /// Fetched once in the constructor and reused for every line, so the image must stay alive
        /// and unchanged while this provider is used.
        /// </summary>
        IPixelCollection<byte> pixelCash;
        int srcPixelIndexMultiplier;
        int lastScannedLine;

        public HighDensityLineProvider(RasterScanCommand rasterScanCommand, MagickImage image)
            : base(rasterScanCommand)
        {
            this.pixelCash = image.GetPixels();
            // Bytes per pixel in the arrays from GetArea. Pixel i starts at i * channels; for
            // example, with 3 channels pixel 5 starts at byte 15.
            this.srcPixelIndexMultiplier = (int)pixelCash.Channels;
            switch (rasterScanCommand.RasterScanningDirection)
            {
                case RasterScanningDirection.TopToBottom:
                case RasterScanningDirection.BottomToTop:
                {
                    // Horizontal scanning gives one line per image row; vertical scanning swaps
                    // the roles, so a line is a column.
                    this.TotalLineCount = (int)image.Height;
                    this.LineLength = (int)image.Width;
                    break;
                }
                case RasterScanningDirection.LeftToRight:
                case RasterScanningDirection.RightToLeft:
                {
                    this.TotalLineCount = (int)image.Width;
                    this.LineLength = (int)image.Height;
                    break;
                }
            }
            // -1 never equals a line index, so the first call always fills LineData.
            this.lastScannedLine = -1;
        }

        protected override void CalculateRasterLineData()
        {
            // Only recomputes when the line changes. Asking twice for the same line reuses
            // LineData as it is.
            if (lastScannedLine != ScanLineIndex)
            {
                if (RasterScanCommand.RasterScanningDirection == RasterScanningDirection.TopToBottom || RasterScanCommand.RasterScanningDirection == RasterScanningDirection.BottomToTop)
                {
                    var line = ScanLineIndex;
                    var bytes = pixelCash.GetArea(0, line, (uint)LineLength, 1);

                    // A backward line is stored reversed: LineData[0] takes the last pixel of the
                    // row.
                    if (ThisLineIsBackward)
                    {
                        for (var i = LineLength - 1; i >= 0; i--)
                            LineData[LineLength - 1 - i] = bytes[i * srcPixelIndexMultiplier];
                    }
                    else
                    {
                        for (var i = 0; i < LineLength; i++)
                            LineData[i] = bytes[i * srcPixelIndexMultiplier];
                    }
                }
                else
                {
                    // Reads column ScanLineIndex as a 1-pixel-wide area LineLength pixels tall, so
                    // consecutive pixels are again channels bytes apart.
                    var bytes = pixelCash.GetArea(ScanLineIndex, 0, 1, (uint)LineLength);

                    if (ThisLineIsBackward)
                    {
                        for (var i = LineLength - 1; i >= 0; i--)
                            LineData[LineLength - 1 - i] = bytes[i * srcPixelIndexMultiplier];
                    }
                    else
                    {
                        for (var i = 0; i <= LineLength - 1; i++)
                            LineData[i] = bytes[i * srcPixelIndexMultiplier];
                    }
                }
                lastScannedLine = ScanLineIndex;
            }
        }
    }
}
