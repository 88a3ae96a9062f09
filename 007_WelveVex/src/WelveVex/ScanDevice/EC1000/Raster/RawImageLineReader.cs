/*
 * Reads raster lines from the command's raw image bytes: 16-bit samples stored row by row,
 * imageWidth samples per row, decoded with BitConverter in the machine's byte order. As in the
 * other readers, rows or columns become lines depending on the scanning direction.
 */
using System;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface.Command;

namespace WelveVex.ScanDevice.EC1000.Raster {
    internal class RawImageLineReader : RasterLineReader {
        private int imageWidth;

        private int imageHeight;

        public RawImageLineReader(RasterScanCommand command) : base(command) {
            // Pixel dimensions are the physical size times the dot density; for example, width
            // 25.4 at 10 dots per unit gives 254. Math.Round rounds halves to even, so 12.5
            // becomes 12.
            imageWidth = (int)Math.Round(command.Width * command.DotsPerUnitLengthHorizontal);
            imageHeight = (int)Math.Round(command.Height * command.DotsPerUnitLengthVertical);
            switch (command.RasterScanningDirection) {
                case RasterScanningDirection.TopToBottom:
                case RasterScanningDirection.BottomToTop:
                    LineCount = imageHeight;
                    PixelsPerLine = imageWidth;
                    break;
                case RasterScanningDirection.RightToLeft:
                case RasterScanningDirection.LeftToRight:
                    LineCount = imageWidth;
                    PixelsPerLine = imageHeight;
                    break;
            }
        }

        protected override void LoadLine() {
            var rawImageData = Command.RawImageData;
            switch (Command.RasterScanningDirection) {
                case RasterScanningDirection.TopToBottom:
                case RasterScanningDirection.BottomToTop:
                    if (Reversed) {
                        var offset = (LineIndex * imageWidth + PixelsPerLine - 1) * 2;
                        var firstOffset = LineIndex * imageWidth * 2;
                        var pixel = 0;
                        while (offset >= firstOffset) {
                            PixelValues[pixel] = BitConverter.ToUInt16(rawImageData, offset);
                            offset -= 2;
                            pixel++;
                        }
                    } else {
                        var offset = LineIndex * imageWidth * 2;
                        var lastOffset = (LineIndex * imageWidth + PixelsPerLine - 1) * 2;
                        var pixel = 0;
                        while (offset <= lastOffset) {
                            PixelValues[pixel] = BitConverter.ToUInt16(rawImageData, offset);
                            offset += 2;
                            pixel++;
                        }
                    }

                    break;
                default:
                    if (Reversed) {
                        // Column line LineIndex starts at byte LineIndex * 2 and steps one row
                        // (imageWidth * 2 bytes) per pixel. For example, imageWidth 100,
                        // imageHeight 50 and column 3 run from byte 6 to (3 + 100 * 49) * 2 =
                        // 9806. Reversed starts at that last row.
                        var offset = (LineIndex + imageWidth * (imageHeight - 1)) * 2;
                        var firstOffset = LineIndex * 2;
                        var pixel = 0;
                        while (offset >= firstOffset) {
                            PixelValues[pixel] = BitConverter.ToUInt16(rawImageData, offset);
                            offset -= imageWidth * 2;
                            pixel++;
                        }
                    } else {
                        var offset = LineIndex * 2;
                        var lastOffset = (LineIndex + imageWidth * (imageHeight - 1)) * 2;
                        var pixel = 0;
                        while (offset <= lastOffset) {
                            PixelValues[pixel] = BitConverter.ToUInt16(rawImageData, offset);
                            offset += imageWidth * 2;
                            pixel++;
                        }
                    }

                    break;
            }
        }
    }
}
