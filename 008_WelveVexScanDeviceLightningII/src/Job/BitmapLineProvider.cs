/*
 * Extracts one raster line at a time from a locked bitmap and copies the byte at offset 0 of each
 * 4-byte pixel into LineData. The constructor maps the scanning direction onto rows or columns,
 * which sets the line count and the line length. CalculateRasterLineData then walks the row or
 * column at ScanLineIndex, forward or in reverse as ThisLineIsBackward says. Reads go straight
 * through Scan0, so the bitmap data must stay locked while lines are read.
 */
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface.Command;
using System.Drawing.Imaging;

namespace WelveVex.ScanDevice.LightningII.Job
{
    /// <summary>
    /// Provides raster line data read from locked bitmap data.
    /// </summary>
    internal class BitmapLineProvider : RasterLineProvider
    {
        /// <summary>
        /// The bitmap data
        /// </summary>
        private BitmapData bitmapData;

        /// <summary>
        /// Initializes a new instance of the <see cref="BitmapLineProvider"/> class.
        /// </summary>
        /// <param name="rasterScanCommand">The raster scan command.</param>
        /// <param name="bitmapData">The bitmap data.</param>
        public BitmapLineProvider(RasterScanCommand rasterScanCommand, BitmapData bitmapData)
            : base(rasterScanCommand)
        {
            this.bitmapData = bitmapData;
            // Row-wise directions treat each row as a line, so a 200x50 bitmap gives 50 lines of
            // 200 pixels, while column-wise directions give 200 lines of 50; any other direction
            // leaves both values unset here.
            switch (rasterScanCommand.RasterScanningDirection)
            {
                case RasterScanningDirection.LeftToRightTopToBottom:
                case RasterScanningDirection.RightToLeftTopToBottom:
                    this.TotalLineCount = bitmapData.Height;
                    this.LineLength = bitmapData.Width;
                    break;
                case RasterScanningDirection.TopToBottomLeftToRight:
                case RasterScanningDirection.BottomToTopLeftToRight:
                    this.TotalLineCount = bitmapData.Width;
                    this.LineLength = bitmapData.Height;
                    break;
            }
        }

        /// <summary>
        /// Calculates the raster line data.
        /// </summary>
        protected unsafe override void CalculateRasterLineData()
        {
            byte* basePtr = (byte*)bitmapData.Scan0.ToPointer();
            if (this.RasterScanCommand.RasterScanningDirection == RasterScanningDirection.LeftToRightTopToBottom ||
                this.RasterScanCommand.RasterScanningDirection == RasterScanningDirection.RightToLeftTopToBottom)
            {
                // Start of row ScanLineIndex, where Stride is the byte length of one row.
                byte* linePtr = basePtr + this.ScanLineIndex * bitmapData.Stride;
                if (this.ThisLineIsBackward)
                {
                    // The reverse walk starts at the last pixel's first byte: with LineLength 3, i
                    // runs 8, 4, 0 while k fills 0, 1, 2.
                    int i = (this.LineLength - 1) * 4;
                    int k = 0;
                    while (i >= 0)
                    {
                        this.LineData[k] = linePtr[i];
                        i -= 4;
                        k += 1;
                    }
                }
                else
                {
                    int i = 0; int k = 0;
                    // Steps one 4-byte pixel at a time through the row's Stride bytes.
                    while (i < bitmapData.Stride)
                    {
                        this.LineData[k] = linePtr[i];
                        i += 4;
                        k += 1;
                    }
                }
            }
            else
            {
                // Points at column ScanLineIndex in the top row; adding Stride then moves down one
                // row within the same column.
                byte* linePtr = (byte*)(basePtr + this.ScanLineIndex * 4);
                if (this.ThisLineIsBackward)
                {
                    // Starts on the column's last row, so the line is read bottom to top; with
                    // LineLength 3 and Stride 40, i runs 80, 40, 0.
                    int i = (this.LineLength - 1) * bitmapData.Stride;
                    int k = 0;
                    while (i >= 0)
                    {
                        this.LineData[k] = linePtr[i];
                        i -= bitmapData.Stride;
                        k += 1;
                    }
                }
                else
                {
                    int i = 0;
                    int k = 0;
                    // The bound is inclusive so that the last row, at (LineLength - 1) * Stride,
                    // is read too.
                    while (i <= (this.LineLength - 1) * bitmapData.Stride)
                    {
                        this.LineData[k] = linePtr[i];
                        i += bitmapData.Stride;
                        k += 1;
                    }
                }
            }
        }
    }
}
