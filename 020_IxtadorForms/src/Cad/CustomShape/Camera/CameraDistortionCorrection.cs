using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Ixtador.Forms.Cad.CustomShape.Camera
{
    /// <summary>
    /// Straightens camera frames with a calibration grid. The grid holds, row by row, where the
    /// circles of the calibration plate lie in the camera image; the circles are a fixed number of
    /// millimetres apart on the plate. The corrected frame puts them on a square lattice at the
    /// given resolution, sampling each output pixel from the grid cell around it.
    /// </summary>
    public sealed class CameraDistortionCorrection
    {
        private VideoFrameData output;

        /// <summary>
        /// Returns the corrected 24-bit frame. Frames are bottom-up rows, as DirectShow delivers
        /// them; grid points are in image coordinates (top-down). The returned buffer is reused
        /// for the next frame.
        /// </summary>
        public unsafe VideoFrameData correct(VideoFrameData data, int pointsHorizontal, int pointsVertical, int dotsPerInch, Point[][] grid, float gapInMillimetres)
        {
            float cell = gapInMillimetres / 25.4f * dotsPerInch;
            int width = Math.Max(1, (int)(cell * (pointsHorizontal - 1)));
            int height = Math.Max(1, (int)(cell * (pointsVertical - 1)));
            int outputStride = (width * 3 + 3) & ~3;
            if (output == null || output.Stride != width || output.FrameHeight != height)
            {
                if (output != null)
                {
                    Marshal.FreeHGlobal(output.Buffer);
                }
                output = new VideoFrameData { Stride = width, FrameHeight = height, BitCount = 24, BufferSize = outputStride * height };
                output.Buffer = Marshal.AllocHGlobal(output.BufferSize);
            }
            int bytesPerPixel = data.BitCount / 8;
            int sourceStride = (data.Stride * bytesPerPixel + 3) & ~3;
            byte* source = (byte*)data.Buffer.ToPointer();
            byte* target = (byte*)output.Buffer.ToPointer();
            for (int y = 0; y < height; y++)
            {
                float gy = Math.Min(y / cell, pointsVertical - 1.001f);
                int row = (int)gy;
                float fy = gy - row;
                byte* targetRow = target + (height - 1 - y) * outputStride;
                for (int x = 0; x < width; x++)
                {
                    float gx = Math.Min(x / cell, pointsHorizontal - 1.001f);
                    int column = (int)gx;
                    float fx = gx - column;
                    Point p00 = grid[row][column], p01 = grid[row][column + 1];
                    Point p10 = grid[row + 1][column], p11 = grid[row + 1][column + 1];
                    float sx = (p00.X * (1 - fx) + p01.X * fx) * (1 - fy) + (p10.X * (1 - fx) + p11.X * fx) * fy;
                    float sy = (p00.Y * (1 - fx) + p01.Y * fx) * (1 - fy) + (p10.Y * (1 - fx) + p11.Y * fx) * fy;
                    int ix = (int)(sx + 0.5f);
                    int iy = (int)(sy + 0.5f);
                    byte* pixel = targetRow + x * 3;
                    if (ix < 0 || iy < 0 || ix >= data.Stride || iy >= data.FrameHeight)
                    {
                        pixel[0] = pixel[1] = pixel[2] = 0;
                        continue;
                    }
                    byte* from = source + (data.FrameHeight - 1 - iy) * sourceStride + ix * bytesPerPixel;
                    pixel[0] = from[0];
                    pixel[1] = from[1];
                    pixel[2] = from[2];
                }
            }
            return output;
        }
    }
}
