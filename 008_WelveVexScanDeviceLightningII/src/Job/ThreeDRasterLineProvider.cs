/*
 * Produces, for each raster scan line, the intensity values and a matching list of 3D positions.
 * Intensities come from a locked bitmap at four bytes per pixel. Positions come from bilinear
 * interpolation inside a coarse grid of points sampled every pixelSkippingCount pixels.
 * CalculateRasterLineData picks one of four walkers by scan direction and ThisLineIsBackward; each
 * fills LineData for ScanLineIndex and appends three floats per pixel to a list that becomes
 * PixelPositionLineData. The walkers share UpdateGridValues, which loads the current grid cell's
 * four corners and is called again whenever the walk crosses into the next cell.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;

using WelveVex.ScanDevice.ScanInterface.Command;

namespace WelveVex.ScanDevice.LightningII.Job
{
    /// <summary>
    /// This class holds and updates the pixel data for every scan line for raster
    /// </summary>
    internal class ThreeDRasterLineProvider : RasterLineProvider
    {
        /// <summary>
        /// Locked bitmap read through Scan0 and Stride. Each pixel is taken to occupy four bytes,
        /// and only the first byte of each pixel is copied into LineData.
        /// </summary>
        private BitmapData bitmapData;

        /// <summary>
        /// Grid of 3D points stored as consecutive float triplets in row-major order, with Width /
        /// pixelSkippingCount + 1 nodes per row. A 100-pixel-wide bitmap with spacing 10 has 11
        /// nodes per row, and node (row 2, column 3) starts at index 3 * (2 * 11 + 3) = 75. Every
        /// node a walker reaches must be present.
        /// </summary>
        private float[] pixelLocations;

        /// <summary>
        /// Pixel distance between neighbouring grid nodes in both directions. It must be positive,
        /// since zero makes the grid-size integer divisions throw DivideByZeroException.
        /// </summary>
        private int pixelSkippingCount;

        /// <summary>
        /// Constructor
        /// </summary>
        public ThreeDRasterLineProvider(RasterScanCommand rasterScanCommand, BitmapData bitmapData, float[] pixelLocations, int pixelSkippingCount)
            : base(rasterScanCommand)
        {
            this.bitmapData = bitmapData;
            this.pixelLocations = pixelLocations;
            this.pixelSkippingCount = pixelSkippingCount;
            // Horizontal directions walk bitmap rows, giving Height lines of Width pixels.
            // Vertical directions walk columns, giving Width lines of Height pixels. Any other
            // direction leaves both values untouched by this constructor.
            switch (rasterScanCommand.RasterScanningDirection)
            {
                case WelveVex.ScanDevice.Base.RasterScanningDirection.Horizontal:
                case WelveVex.ScanDevice.Base.RasterScanningDirection.HorizontalUnidirection:
                    TotalLineCount = bitmapData.Height;
                    LineLength = bitmapData.Width;
                    break;
                case WelveVex.ScanDevice.Base.RasterScanningDirection.Vertical:
                case WelveVex.ScanDevice.Base.RasterScanningDirection.VerticalUnidirection:
                    TotalLineCount = bitmapData.Width;
                    LineLength = bitmapData.Height;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Updates the line data in the raster
        /// </summary>
        protected override void CalculateRasterLineData()
        {
            // Any direction other than the two horizontal values is handled as vertical.
            if (RasterScanCommand.RasterScanningDirection == WelveVex.ScanDevice.Base.RasterScanningDirection.Horizontal || RasterScanCommand.RasterScanningDirection == WelveVex.ScanDevice.Base.RasterScanningDirection.HorizontalUnidirection)
            {
                CalculateRasterLineDataHorizontalScanning();
            }
            else 
            {
                CalculateRasterLineDataVerticalScanning();
            }
        }

        private unsafe void CalculateRasterLineDataVerticalScanning()
        {
            var pResult = (byte*)bitmapData.Scan0;
            List<float> positionList = new List<float>();
            if (ThisLineIsBackward)
            {
                VerticalBottomToTopScanning(positionList);
            }
            else
            {
                VerticalTopToBottomScanning(positionList);
            }

            // The list holds three floats per pixel written, in walk order; when the walker writes
            // nothing the array is empty.
            PixelPositionLineData = positionList.ToArray();
        }

        /// <summary>
        /// Loads the four corner nodes of one grid cell and that cell's pixel bounds. The second
        /// and third index arguments select grid rows (giving h0 and h3); the first and fourth
        /// select grid columns (giving w0 and w1). Corner 0 is (row last, column last), 1 is (row
        /// last, column next), 2 is (row next, column next) and 3 is (row next, column last). So
        /// 0-1 and 3-2 run along a row, and 0-3 and 1-2 run along a column.
        /// </summary>
        private static void UpdateGridValues(int xGridIndexLast, int yGridIndexLast, int yGridIndexNext, int xGridIndexNext, int skippingIndex, float[] positionArray, int widthOfGrid, ref int h0, ref int h3, ref int w0, ref int w1, ref float x0, ref float y0, ref float z0, ref float x1, ref float y1, ref float z1, ref float x2, ref float y2, ref float z2, ref float x3, ref float y3, ref float z3)
        {
            h0 = yGridIndexLast * skippingIndex;
            h3 = yGridIndexNext * skippingIndex;
            w0 = xGridIndexLast * skippingIndex;
            w1 = xGridIndexNext * skippingIndex;
            // Triplet offset of a node: three floats per node, rows of widthOfGrid nodes. Row 1,
            // column 4 with widthOfGrid 11 gives 3 * 15 = 45.
            int gridValueIndex = 3 * (yGridIndexLast * widthOfGrid + xGridIndexLast); // () = operation precendence
            x0 = positionArray[gridValueIndex];
            y0 = positionArray[gridValueIndex + 1];
            z0 = positionArray[gridValueIndex + 2];
            gridValueIndex = 3 * (yGridIndexLast * widthOfGrid + xGridIndexNext);
            x1 = positionArray[gridValueIndex];
            y1 = positionArray[gridValueIndex + 1];
            z1 = positionArray[gridValueIndex + 2];
            gridValueIndex = 3 * (yGridIndexNext * widthOfGrid + xGridIndexNext);
            x2 = positionArray[gridValueIndex];
            y2 = positionArray[gridValueIndex + 1];
            z2 = positionArray[gridValueIndex + 2];
            gridValueIndex = 3 * (yGridIndexNext * widthOfGrid + xGridIndexLast);
            x3 = positionArray[gridValueIndex];
            y3 = positionArray[gridValueIndex + 1];
            z3 = positionArray[gridValueIndex + 2];
        }

        /// <summary>
        /// Vertical walk for a backward line: fills bitmap column ScanLineIndex, starting at the
        /// bottom grid row and moving up one cell at a time.
        /// </summary>
        private unsafe void VerticalBottomToTopScanning(List<float> positionList)
        {
            int xGridSpacing = pixelSkippingCount;
            // Grid dimensions include the node at pixel 0, hence the + 1: a 100 by 60 bitmap with
            // spacing 10 gives an 11 by 7 grid.
            int widthOfGrid = bitmapData.Width / xGridSpacing + 1;
            int heightOfGrid = bitmapData.Height / xGridSpacing + 1;
            // The scan column lies between grid columns xGridIndexLast and xGridIndexNext; column
            // 23 with spacing 10 lies between grid columns 2 and 3.
            int xGridIndexLast = ScanLineIndex / xGridSpacing;
            int xGridIndexNext = ScanLineIndex / xGridSpacing + 1;
            int yGridIndexLast = heightOfGrid - 1; // start form bottom
            int yGridIndexNext = yGridIndexLast - 1;
            // Columns with no grid column to their right are skipped, leaving LineData unchanged
            // and adding no positions. With Width 105 and spacing 10 the grid has 11 columns, so
            // columns 100 to 104 are skipped.
            if (xGridIndexNext <= (widthOfGrid - 1))
            {
                int h0 = 0;
                int h3 = 0;
                int w0 = 0;
                int w1 = 0;
                float x0 = 0;
                float y0 = 0;
                float z0 = 0;
                float x1 = 0;
                float y1 = 0;
                float z1 = 0;
                float x2 = 0;
                float y2 = 0;
                float z2 = 0;
                float x3 = 0;
                float y3 = 0;
                float z3 = 0;

                UpdateGridValues(xGridIndexLast, yGridIndexLast, yGridIndexNext, xGridIndexNext, xGridSpacing, pixelLocations, widthOfGrid, ref h0, ref h3, ref w0, ref w1, ref x0, ref y0, ref z0, ref x1, ref y1, ref z1, ref x2, ref y2, ref z2, ref x3, ref y3, ref z3);
                // First step interpolates along the two grid rows bounding the cell, by
                // (ScanLineIndex - w0) / (w1 - w0). The first three values are the triplet
                // components on row yGridIndexLast and the last three are those on row
                // yGridIndexNext. Column 23 in a cell from 20 to 30 gives 0.3.
                var x03 = (x1 - x0) * (ScanLineIndex - w0) / (w1 - w0) + x0;
                var x30 = (y1 - y0) * (ScanLineIndex - w0) / (w1 - w0) + y0;
                var x23 = (z1 - z0) * (ScanLineIndex - w0) / (w1 - w0) + z0;
                var x12 = (x2 - x3) * (ScanLineIndex - w0) / (w1 - w0) + x3;
                var x21 = (y2 - y3) * (ScanLineIndex - w0) / (w1 - w0) + y3;
                var x32 = (z2 - z3) * (ScanLineIndex - w0) / (w1 - w0) + z3;
                // Highest pixel row handled, one above the bottom grid row's pixel row: with
                // Height 100 or 105 and spacing 10, the bottom grid row is 10, so rows 99 down to
                // 0 are visited.
                int lineSize = yGridIndexLast * xGridSpacing - 1;
                for (int j = lineSize; j >= 0 && xGridIndexNext < widthOfGrid; j--)
                {
                    try
                    {
                        // LineData[j] is filled from bitmap row lineSize - j, while the position
                        // computed below is for row j; with lineSize 99, LineData[99] receives row
                        // 0.
                        var pResult = (byte*)bitmapData.Scan0 + (lineSize - j) * bitmapData.Stride;
                        LineData[j] = pResult[ScanLineIndex * 4];
                        // Second step interpolates along the column between the two row results by
                        // (j - h0) / (h3 - h0). Here h0 is the larger row, so with h0 100 and h3
                        // 90, row 99 gives 0.1. The values are appended as the first, second and
                        // third triplet components.
                        var y = (x12 - x03) * (j - h0) / (h3 - h0) + x03;
                        var z = (x21 - x30) * (j - h0) / (h3 - h0) + x30;
                        var x = (x32 - x23) * (j - h0) / (h3 - h0) + x23;
                        positionList.Add(y);
                        positionList.Add(z);
                        positionList.Add(x);
                        // On reaching the pixel row of the next grid row, that row becomes current
                        // and the corners are reloaded, so the boundary pixel itself is computed
                        // with the cell just left. Stepping past grid row 0 ends the walk at j =
                        // 0.
                        if (j == yGridIndexNext * xGridSpacing)
                        {
                            yGridIndexLast = yGridIndexNext;
                            yGridIndexNext--;
                            if (yGridIndexNext < 0)
                            {
                                break;
                            }

                            UpdateGridValues(xGridIndexLast, yGridIndexLast, yGridIndexNext, xGridIndexNext, xGridSpacing, pixelLocations, widthOfGrid, ref h0, ref h3, ref w0, ref w1, ref x0, ref y0, ref z0, ref x1, ref y1, ref z1, ref x2, ref y2, ref z2, ref x3, ref y3, ref z3);
                            x03 = (x1 - x0) * (ScanLineIndex - w0) / (w1 - w0) + x0;
                            x30 = (y1 - y0) * (ScanLineIndex - w0) / (w1 - w0) + y0;
                            x23 = (z1 - z0) * (ScanLineIndex - w0) / (w1 - w0) + z0;
                            x12 = (x2 - x3) * (ScanLineIndex - w0) / (w1 - w0) + x3;
                            x21 = (y2 - y3) * (ScanLineIndex - w0) / (w1 - w0) + y3;
                            x32 = (z2 - z3) * (ScanLineIndex - w0) / (w1 - w0) + z3;
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Error");
                    }
                }
            }
        }

        /// <summary>
        /// Vertical walk for a forward line: fills column ScanLineIndex from bitmap row 0 downward,
        /// starting in the cell between grid rows 0 and 1.
        /// </summary>
        private unsafe void VerticalTopToBottomScanning(List<float> positionList)
        {
            int xGridSpacing = pixelSkippingCount;
            int widthOfGrid = bitmapData.Width / xGridSpacing + 1;
            int heightOfGrid = bitmapData.Height / xGridSpacing + 1;
            int xGridIndexLast = ScanLineIndex / xGridSpacing;
            int xGridIndexNext = ScanLineIndex / xGridSpacing + 1;
            int yGridIndexLast = 0;
            int yGridIndexNext = 1;
            int h0 = 0;
            int h3 = 0;
            int w0 = 0;
            int w1 = 0;
            float x0 = 0;
            float y0 = 0;
            float z0 = 0;
            float x1 = 0;
            float y1 = 0;
            float z1 = 0;
            float x2 = 0;
            float y2 = 0;
            float z2 = 0;
            float x3 = 0;
            float y3 = 0;
            float z3 = 0;

            UpdateGridValues(xGridIndexLast, yGridIndexLast, yGridIndexNext, xGridIndexNext, xGridSpacing, pixelLocations, widthOfGrid, ref h0, ref h3, ref w0, ref w1, ref x0, ref y0, ref z0, ref x1, ref y1, ref z1, ref x2, ref y2, ref z2, ref x3, ref y3, ref z3);
            var x03 = (x1 - x0) * (ScanLineIndex - w0) / (w1 - w0) + x0;
            var x30 = (y1 - y0) * (ScanLineIndex - w0) / (w1 - w0) + y0;
            var x23 = (z1 - z0) * (ScanLineIndex - w0) / (w1 - w0) + z0;
            var x12 = (x2 - x3) * (ScanLineIndex - w0) / (w1 - w0) + x3;
            var x21 = (y2 - y3) * (ScanLineIndex - w0) / (w1 - w0) + y3;
            var x32 = (z2 - z3) * (ScanLineIndex - w0) / (w1 - w0) + z3;

            // The xGridIndexNext test plays the role of the backward walk's guard: a column with
            // no grid column to its right runs zero iterations, so nothing is written.
            for (int j = 0; j < bitmapData.Height && xGridIndexNext < widthOfGrid; j++)
            {
                if (ScanLineIndex == 105 && j == 0)
                {
                    Console.WriteLine("debug");
                }
                try
                {
                    // Bitmap row j starts j * Stride bytes after Scan0, and the scan column's byte
                    // is at ScanLineIndex * 4 within it; here the LineData index and the bitmap
                    // row match.
                    var pResult = (byte*)bitmapData.Scan0 + j * bitmapData.Stride;
                    LineData[j] = pResult[ScanLineIndex * 4];
                    // Fraction down the column is (j - h0) / (h3 - h0); row 13 in a cell from 10
                    // to 20 gives 0.3.
                    var y = (x12 - x03) * (j - h0) / (h3 - h0) + x03;
                    var z = (x21 - x30) * (j - h0) / (h3 - h0) + x30;
                    var x = (x32 - x23) * (j - h0) / (h3 - h0) + x23;
                    positionList.Add(y);
                    positionList.Add(z);
                    positionList.Add(x);
                    // Crossing onto grid row yGridIndexNext moves to the next cell after the
                    // boundary row is computed. With Height 105 and spacing 10 no further grid row
                    // exists at row 100, so rows 101 to 104 are not written; with Height 100 the
                    // loop ends at row 99 first.
                    if (j == yGridIndexNext * xGridSpacing)
                    {
                        yGridIndexLast = yGridIndexNext;
                        yGridIndexNext++;
                        if (yGridIndexNext == heightOfGrid)
                        {
                            break;
                        }

                        UpdateGridValues(xGridIndexLast, yGridIndexLast, yGridIndexNext, xGridIndexNext, xGridSpacing, pixelLocations, widthOfGrid, ref h0, ref h3, ref w0, ref w1, ref x0, ref y0, ref z0, ref x1, ref y1, ref z1, ref x2, ref y2, ref z2, ref x3, ref y3, ref z3);
                        x03 = (x1 - x0) * (ScanLineIndex - w0) / (w1 - w0) + x0;
                        x30 = (y1 - y0) * (ScanLineIndex - w0) / (w1 - w0) + y0;
                        x23 = (z1 - z0) * (ScanLineIndex - w0) / (w1 - w0) + z0;
                        x12 = (x2 - x3) * (ScanLineIndex - w0) / (w1 - w0) + x3;
                        x21 = (y2 - y3) * (ScanLineIndex - w0) / (w1 - w0) + y3;
                        x32 = (z2 - z3) * (ScanLineIndex - w0) / (w1 - w0) + z3;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error");
                }
            }
        }

        /// <summary>
        /// Horizontal walk for a forward line: fills bitmap row ScanLineIndex from column 0
        /// rightward, one grid cell at a time.
        /// </summary>
        private unsafe void HoriZontalFowardScanning(List<float> positionList)
        {
            int xGridSpacing = pixelSkippingCount;
            int widthOfGrid = bitmapData.Width / xGridSpacing + 1;
            int heightOfGrid = bitmapData.Height / xGridSpacing + 1;
            // ScanLineIndex is a pixel row here, so these two indices bracket it between two grid
            // rows.
            int xGridIndexLast = ScanLineIndex / xGridSpacing;
            int xGridIndexNext = ScanLineIndex / xGridSpacing + 1;
            // Rows with no grid row below them are skipped with nothing written; with Height 105
            // and spacing 10, rows 100 to 104 are skipped.
            if (xGridIndexNext <= (heightOfGrid - 1))
            {
                int yGridIndexLast = 0;
                int yGridIndexNext = 1;
                int h0 = 0;
                int h3 = 0;
                int w0 = 0;
                int w1 = 0;
                float x0 = 0;
                float y0 = 0;
                float z0 = 0;
                float x1 = 0;
                float y1 = 0;
                float z1 = 0;
                float x2 = 0;
                float y2 = 0;
                float z2 = 0;
                float x3 = 0;
                float y3 = 0;
                float z3 = 0;
                // Grid-row indices go into UpdateGridValues' second and third arguments and
                // grid-column indices into its first and fourth. So h0 and h3 bracket the scan
                // row, and w0 and w1 bracket the current pixel column.
                UpdateGridValues(yGridIndexLast, xGridIndexLast, xGridIndexNext, yGridIndexNext, xGridSpacing, pixelLocations, widthOfGrid, ref h0, ref h3, ref w0, ref w1, ref x0, ref y0, ref z0, ref x1, ref y1, ref z1, ref x2, ref y2, ref z2, ref x3, ref y3, ref z3);
                // First step interpolates down the two grid columns bounding the cell (corners 0
                // to 3 and 1 to 2) at the scan row, by (ScanLineIndex - h0) / (h3 - h0); row 47 in
                // a cell from 40 to 50 gives 0.7.
                var y03 = (x3 - x0) * (ScanLineIndex - h0) / (h3 - h0) + x0;
                var y30 = (y3 - y0) * (ScanLineIndex - h0) / (h3 - h0) + y0;
                var y23 = (z3 - z0) * (ScanLineIndex - h0) / (h3 - h0) + z0;
                var y12 = (x2 - x1) * (ScanLineIndex - h0) / (h3 - h0) + x1;
                var y21 = (y2 - y1) * (ScanLineIndex - h0) / (h3 - h0) + y1;
                var y32 = (z2 - z1) * (ScanLineIndex - h0) / (h3 - h0) + z1;

                // Start of bitmap row ScanLineIndex; pixel j is the four bytes at j * 4.
                var pResult = (byte*)bitmapData.Scan0 + ScanLineIndex * bitmapData.Stride;
                for (int j = 0; j < LineLength; j++)
                {
                    LineData[j] = pResult[j * 4];
                    // Second step interpolates across the row between the two column results by (j
                    // - w0) / (w1 - w0), then appends the first, second and third triplet
                    // components in that order.
                    var x = (y12 - y03) * (j - w0) / (w1 - w0) + y03;
                    var z = (y21 - y30) * (j - w0) / (w1 - w0) + y30;
                    var y = (y32 - y23) * (j - w0) / (w1 - w0) + y23;
                    positionList.Add(x);
                    positionList.Add(z);
                    positionList.Add(y);
                    // Cell advance along columns, as in the vertical walks. With Width 105 and
                    // spacing 10 the walk stops after column 100, leaving columns 101 to 104
                    // unwritten; with Width 100 the loop ends at column 99 first.
                    if (j == yGridIndexNext * xGridSpacing)
                    {
                        yGridIndexLast = yGridIndexNext;
                        yGridIndexNext++;
                        if (yGridIndexNext == widthOfGrid)
                        {
                            break;
                        }

                        UpdateGridValues(yGridIndexLast, xGridIndexLast, xGridIndexNext, yGridIndexNext, xGridSpacing, pixelLocations, widthOfGrid, ref h0, ref h3, ref w0, ref w1, ref x0, ref y0, ref z0, ref x1, ref y1, ref z1, ref x2, ref y2, ref z2, ref x3, ref y3, ref z3);
                        y03 = (x3 - x0) * (ScanLineIndex - h0) / (h3 - h0) + x0;
                        y30 = (y3 - y0) * (ScanLineIndex - h0) / (h3 - h0) + y0;
                        y23 = (z3 - z0) * (ScanLineIndex - h0) / (h3 - h0) + z0;
                        y12 = (x2 - x1) * (ScanLineIndex - h0) / (h3 - h0) + x1;
                        y21 = (y2 - y1) * (ScanLineIndex - h0) / (h3 - h0) + y1;
                        y32 = (z2 - z1) * (ScanLineIndex - h0) / (h3 - h0) + z1;
                    }
                }
            }
        }

        /// <summary>
        /// Horizontal walk for a backward line: starts in the rightmost grid cell and moves left
        /// one cell at a time.
        /// </summary>
        private unsafe void HoriZontalBackwardScanning(List<float> positionList)
        {
            int xGridSpacing = pixelSkippingCount;
            int widthOfGrid = bitmapData.Width / xGridSpacing + 1;
            int heightOfGrid = bitmapData.Height / xGridSpacing + 1;
            int xGridIndexLast = ScanLineIndex / xGridSpacing;
            int xGridIndexNext = ScanLineIndex / xGridSpacing + 1;
            if (xGridIndexNext <= (heightOfGrid - 1))
            {
                // The rightmost grid column is taken as the last one and its left neighbour as the
                // next, so w0 is greater than w1 and each fraction still runs from 0 at w0 to 1 at
                // w1.
                int yGridIndexLast = widthOfGrid - 1;
                int yGridIndexNext = yGridIndexLast - 1;
                int h0 = 0;
                int h3 = 0;
                int w0 = 0;
                int w1 = 0;
                float x0 = 0;
                float y0 = 0;
                float z0 = 0;
                float x1 = 0;
                float y1 = 0;
                float z1 = 0;
                float x2 = 0;
                float y2 = 0;
                float z2 = 0;
                float x3 = 0;
                float y3 = 0;
                float z3 = 0;
                UpdateGridValues(yGridIndexLast, xGridIndexLast, xGridIndexNext, yGridIndexNext, xGridSpacing, pixelLocations, widthOfGrid, ref h0, ref h3, ref w0, ref w1, ref x0, ref y0, ref z0, ref x1, ref y1, ref z1, ref x2, ref y2, ref z2, ref x3, ref y3, ref z3);
                var y03 = (x3 - x0) * (ScanLineIndex - h0) / (h3 - h0) + x0;
                var y30 = (y3 - y0) * (ScanLineIndex - h0) / (h3 - h0) + y0;
                var y23 = (z3 - z0) * (ScanLineIndex - h0) / (h3 - h0) + z0;
                var y12 = (x2 - x1) * (ScanLineIndex - h0) / (h3 - h0) + x1;
                var y21 = (y2 - y1) * (ScanLineIndex - h0) / (h3 - h0) + y1;
                var y32 = (z2 - z1) * (ScanLineIndex - h0) / (h3 - h0) + z1;
                // Highest pixel column handled, one left of the rightmost grid column's pixel
                // column: Width 100 or 105 with spacing 10 both give 99.
                int lineSize = (widthOfGrid - 1) * xGridSpacing - 1;
                var pResult = (byte*)bitmapData.Scan0 + ScanLineIndex * bitmapData.Stride;
                for (int j = lineSize; j >= 0; j--)
                {
                    // LineData[j] receives bitmap column lineSize - j, while the position below is
                    // for column j and is appended from j = lineSize downward. With lineSize 99,
                    // LineData[99] gets column 0 and the first triplet is for column 99, at
                    // fraction (99 - 100) / (90 - 100) = 0.1.
                    LineData[j] = pResult[(lineSize - j) * 4];
                    var x = (y12 - y03) * (j - w0) / (w1 - w0) + y03;
                    var z = (y21 - y30) * (j - w0) / (w1 - w0) + y30;
                    var y = (y32 - y23) * (j - w0) / (w1 - w0) + y23;
                    positionList.Add(x);
                    positionList.Add(z);
                    positionList.Add(y);

                    // Passing grid column yGridIndexNext moves one cell to the left; the walk ends
                    // once grid column 0 is reached at j = 0.
                    if (j == yGridIndexNext * xGridSpacing)
                    {
                        yGridIndexLast = yGridIndexNext;
                        yGridIndexNext--;
                        if (yGridIndexNext < 0)
                        {
                            break;
                        }

                        UpdateGridValues(yGridIndexLast, xGridIndexLast, xGridIndexNext, yGridIndexNext, xGridSpacing, pixelLocations, widthOfGrid, ref h0, ref h3, ref w0, ref w1, ref x0, ref y0, ref z0, ref x1, ref y1, ref z1, ref x2, ref y2, ref z2, ref x3, ref y3, ref z3);
                        y03 = (x3 - x0) * (ScanLineIndex - h0) / (h3 - h0) + x0;
                        y30 = (y3 - y0) * (ScanLineIndex - h0) / (h3 - h0) + y0;
                        y23 = (z3 - z0) * (ScanLineIndex - h0) / (h3 - h0) + z0;
                        y12 = (x2 - x1) * (ScanLineIndex - h0) / (h3 - h0) + x1;
                        y21 = (y2 - y1) * (ScanLineIndex - h0) / (h3 - h0) + y1;
                        y32 = (z2 - z1) * (ScanLineIndex - h0) / (h3 - h0) + z1;
                    }
                }
            }
        }

        /// <summary>
        /// Entry for horizontal lines: the chosen walker fills LineData and the position list
        /// together.
        /// </summary>
        private unsafe void CalculateRasterLineDataHorizontalScanning()
        {
            var pResult = (byte*)bitmapData.Scan0;
            List<float> positionList = new List<float>();
            if (ThisLineIsBackward)
            {
                HoriZontalBackwardScanning(positionList);
            }
            else
            {
                HoriZontalFowardScanning(positionList);
            }

            PixelPositionLineData = positionList.ToArray(); // this order must match order in this.LineData
            if (positionList.Count > 9600)
            {
                Console.WriteLine("large:error");
            }
        }
    }
}
