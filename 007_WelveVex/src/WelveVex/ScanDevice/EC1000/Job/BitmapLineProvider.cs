using System.Drawing.Imaging;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface.Command;

namespace WelveVex.ScanDevice.EC1000.Job
{
    /// <summary>
    /// Reads a locked GDI+ bitmap. It assumes 4 bytes per pixel and keeps only byte 0 of each
    /// pixel, which is blue in 32bpp ARGB memory order.
    /// </summary>
    internal class BitmapLineProvider : RasterLineProvider
    {
        BitmapData bitmapData;

        public BitmapLineProvider(RasterScanCommand rasterScanCommand, BitmapData bitmapData)
            : base(rasterScanCommand)
        {
            this.bitmapData = bitmapData;

            switch (rasterScanCommand.RasterScanningDirection)
            {
                case RasterScanningDirection.TopToBottom:
                case RasterScanningDirection.BottomToTop: 
                    { 
                        TotalLineCount = bitmapData.Height; 
                        LineLength = bitmapData.Width; 
                        break; 
                    }
                case RasterScanningDirection.LeftToRight:
                case RasterScanningDirection.RightToLeft: 
                    { 
                        TotalLineCount = bitmapData.Width; 
                        LineLength = bitmapData.Height;
                        break; 
                    }
            }
        }

        /// <summary>
        /// Unlike the Magick providers, this does not cache the last line, so every call reads the
        /// bitmap again. bitmapData must stay locked while this runs.
        /// </summary>
        protected unsafe override void CalculateRasterLineData()
        {
            byte* p = (byte*)(void*)bitmapData.Scan0;

            if (RasterScanCommand.RasterScanningDirection == RasterScanningDirection.TopToBottom || RasterScanCommand.RasterScanningDirection == RasterScanningDirection.BottomToTop)
            {
                // Rows are Stride bytes apart. Stride can be larger than Width * 4.
                int lineIndex = ScanLineIndex * bitmapData.Stride;

                var scanLinePointer = p + lineIndex;

                if (ThisLineIsBackward)
                {
                    // i steps over whole pixels from the last to the first. LineData[0] takes the
                    // rightmost pixel.
                    for (var i = 4 * (LineLength - 1); i >= 0; i -= 4)
                        LineData[LineLength - (i / 4) - 1] = scanLinePointer[i];
                }
                else
                {
                    for (var i = 0; i < bitmapData.Stride; i += 4)
                        LineData[i / 4] = scanLinePointer[i];
                }

            }
            else
            {
                // Column ScanLineIndex starts 4 bytes per pixel into the first row. Each following
                // pixel in the column is one Stride further.
                var scanLinePointer = p + ScanLineIndex * 4;

                if (ThisLineIsBackward)
                {
                    // Backward vertical lines store the bottom pixel first.
                    for (var i = (LineLength - 1) * bitmapData.Stride; i >= 0; i -= bitmapData.Stride)
                        LineData[(LineLength - 1) - i / bitmapData.Stride] = scanLinePointer[i];
                }
                else
                {
                    for (var i = 0; i <= (LineLength - 1) * bitmapData.Stride; i += bitmapData.Stride)
                        LineData[i / bitmapData.Stride] = scanLinePointer[i];
                }
            }
        }
    }
}
