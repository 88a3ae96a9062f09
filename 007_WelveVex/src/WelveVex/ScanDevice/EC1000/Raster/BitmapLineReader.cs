/*
 * Reads one raster line at a time out of a locked bitmap buffer, for the line-stepping logic in
 * RasterLineReader. Depending on the scanning direction, each line is either a bitmap row or a
 * bitmap column. Each pixel value is the first byte of a 4-byte pixel. The buffer is read by
 * pointer through Scan0, so the bitmap must stay locked while lines are loaded.
 */
using System.Drawing.Imaging;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface.Command;

namespace WelveVex.ScanDevice.EC1000.Raster {
    internal class BitmapLineReader : RasterLineReader {
        private BitmapData bitmapData;

        /// <summary>
        /// Horizontal scans take one bitmap row per line; left/right scans take one column, so
        /// width and height swap roles.
        /// </summary>
        public BitmapLineReader(RasterScanCommand command, BitmapData bitmapData) : base(command) {
            this.bitmapData = bitmapData;
            switch (command.RasterScanningDirection) {
                case RasterScanningDirection.TopToBottom:
                case RasterScanningDirection.BottomToTop:
                    LineCount = bitmapData.Height;
                    PixelsPerLine = bitmapData.Width;
                    break;
                case RasterScanningDirection.RightToLeft:
                case RasterScanningDirection.LeftToRight:
                    LineCount = bitmapData.Width;
                    PixelsPerLine = bitmapData.Height;
                    break;
            }
        }

        protected override unsafe void LoadLine() {
            var ptr = (byte*)(void*)bitmapData.Scan0;
            switch (Command.RasterScanningDirection) {
                case RasterScanningDirection.TopToBottom:
                case RasterScanningDirection.BottomToTop:
                    ptr += LineIndex * bitmapData.Stride;
                    if (Reversed) {
                        // Reversed reads from the last pixel's first byte back to byte 0, so
                        // PixelValues[0] holds the right-most pixel.
                        var offset = 4 * (PixelsPerLine - 1);
                        var pixel = 0;
                        while (offset >= 0) {
                            PixelValues[pixel] = ptr[offset];
                            offset -= 4;
                            pixel++;
                        }
                    } else {
                        var offset = 0;
                        int pixel;
                        for (pixel = 0; offset < bitmapData.Stride; offset += 4) {
                            PixelValues[pixel] = ptr[offset];
                            pixel++;
                        }
                    }

                    break;
                default: {
                    // A column line starts 4 bytes per column into the first row, then steps one
                    // stride per pixel down the bitmap.
                    ptr += LineIndex * 4;
                    if (Reversed) {
                        // Reversed starts in the bottom row, so PixelValues[0] holds the bottom
                        // pixel of the column.
                        var offset = (PixelsPerLine - 1) * bitmapData.Stride;
                        var pixel = 0;
                        while (offset >= 0) {
                            PixelValues[pixel] = ptr[offset];
                            offset -= bitmapData.Stride;
                            pixel++;
                        }
                    } else {
                        var offset = 0;
                        var pixel = 0;
                        while (offset <= (PixelsPerLine - 1) * bitmapData.Stride) {
                            PixelValues[pixel] = ptr[offset];
                            offset += bitmapData.Stride;
                            pixel++;
                        }
                    }

                    break;
                }
            }
        }
    }
}
