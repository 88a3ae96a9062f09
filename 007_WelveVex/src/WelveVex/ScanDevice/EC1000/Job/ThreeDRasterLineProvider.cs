using System;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface.Command;
using ImageMagick;
using System.Collections.Generic;

namespace WelveVex.ScanDevice.EC1000.Job
{
    /// <summary>
    /// Line provider that also gives a 3D position for each pixel. pixelLocations holds x, y, z per
    /// grid node, in rows of widthOfGrid nodes. Nodes lie every pixelSkippingCount + 1 pixels, and
    /// positions between nodes are found by bilinear interpolation.
    /// </summary>
    internal class ThreeDRasterLineProvider : RasterLineProvider
    {
        MagickImage imageData;
        float[] pixelLocations;
        int pixelSkippingCount;
        int lastScannedLine;
        int srcPixelIndexMultiplier;
        IPixelCollection<byte> pixelCash;

        public ThreeDRasterLineProvider(RasterScanCommand rasterScanCommand, MagickImage imageData, float[] pixelLocations, int pixelSkippingCount)
            : base(rasterScanCommand)
        {
            this.pixelCash = imageData.GetPixels();
            this.srcPixelIndexMultiplier = (int)pixelCash.Channels;
            this.imageData = imageData;
            this.pixelLocations = pixelLocations;
            this.pixelSkippingCount = pixelSkippingCount;
            switch (rasterScanCommand.RasterScanningDirection)
            {
                case RasterScanningDirection.TopToBottom:
                case RasterScanningDirection.BottomToTop:
                {
                    this.TotalLineCount = (int)imageData.Height;
                    this.LineLength = (int)imageData.Width;
                    break;
                }
                case RasterScanningDirection.LeftToRight:
                case RasterScanningDirection.RightToLeft:
                {
                    this.TotalLineCount = (int)imageData.Width;
                    this.LineLength = (int)imageData.Height;
                    break;
                }
            }
            this.lastScannedLine = -1;
        }
        
        protected override void CalculateRasterLineData()
        {
            // Positions and pixel bytes are only recomputed when the line index changes.
            if (lastScannedLine != ScanLineIndex)
            {
                if (RasterScanCommand.RasterScanningDirection == RasterScanningDirection.TopToBottom || RasterScanCommand.RasterScanningDirection == RasterScanningDirection.BottomToTop)
                {
                    CalculateRasterLineDataHorizontalScanning();
                }
                else
                {
                    CalculateRasterLineDataVerticalScanning();
                }
                lastScannedLine = ScanLineIndex;
            }
        }

        private void CalculateRasterLineDataVerticalScanning()
        {
            var pixels = imageData.GetPixels();

            List<float> positionList = new List<float>();
            if (ThisLineIsBackward)
            {
                VerticalBottomToTopScanning(positionList);
            }
            else
            {
                VerticalTopToBottomScanning(positionList);
            }
            PixelPositionLineData = positionList.ToArray();
        }

        /// <summary>
        /// Loads the four corners of one grid cell: 0 = (last x, last y), 1 = (next x, last y), 2 =
        /// (next x, next y), 3 = (last x, next y). h0/h3 and w0/w1 are their pixel rows and
        /// columns. Each node takes 3 floats, so node (row r, column c) starts at (r * widthOfGrid
        /// + c) * 3.
        /// </summary>
        private static void UpdateGridValues(int xGridIndexLast, int yGridIndexLast,  int yGridIndexNext, int xGridIndexNext, int skippingIndex,float[] positionArray, int widthOfGrid,
            ref int h0, ref int h3, ref int w0,ref int w1,
            ref float x0, ref float y0, ref float z0, ref float x1, ref float y1, ref float z1, ref float x2, ref float y2, ref float z2, ref float x3, ref float y3, ref float z3)
        {
            h0 = yGridIndexLast * skippingIndex;
            h3 = yGridIndexNext * skippingIndex;
            w0 = xGridIndexLast * skippingIndex;
            w1 = xGridIndexNext * skippingIndex;

            // For example, widthOfGrid 4 and node (1, 2) starts at index (1 * 4 + 2) * 3 = 18.
            int arrayIndex = (yGridIndexLast * widthOfGrid + xGridIndexLast) * 3;
            x0 = positionArray[arrayIndex + 0]; y0 = positionArray[arrayIndex + 1]; z0 = positionArray[arrayIndex + 2];
            arrayIndex = (yGridIndexLast * widthOfGrid + xGridIndexNext) * 3;
            x1 = positionArray[arrayIndex + 0]; y1 = positionArray[arrayIndex + 1]; z1 = positionArray[arrayIndex + 2];
            arrayIndex = (yGridIndexNext * widthOfGrid + xGridIndexNext) * 3;
            x2 = positionArray[arrayIndex + 0]; y2 = positionArray[arrayIndex + 1]; z2 = positionArray[arrayIndex + 2];
            arrayIndex = (yGridIndexNext * widthOfGrid + xGridIndexLast) * 3;
            x3 = positionArray[arrayIndex + 0]; y3 = positionArray[arrayIndex + 1]; z3 = positionArray[arrayIndex + 2];
        }

        private void VerticalBottomToTopScanning(List<float> positionList)
        {
            int skippingIndex = pixelSkippingCount + 1;
            // Nodes in a row. Example: width 10 and skippingIndex 3 give 9 / 3 + 1 = 4 nodes, at
            // 0, 3, 6, 9. Width 11 gives a remainder, so a 5th node covers the last pixels.
            int widthOfGrid = ((int)imageData.Width - 1) / skippingIndex + 1;
            if (((int)imageData.Width - 1) % skippingIndex != 0)
                widthOfGrid++;

            int heightOfGrid = ((int)imageData.Height - 1) / skippingIndex + 1;
            if (((int)imageData.Height - 1) % skippingIndex != 0)
                heightOfGrid++;

            // The column being scanned lies between grid columns xGridIndexLast and
            // xGridIndexNext. If next falls outside the grid, no positions are made for this line.
            int xGridIndexLast = ScanLineIndex / skippingIndex;
            int xGridIndexNext = ScanLineIndex / skippingIndex + 1;

            // Bottom-to-top starts in the last grid row and moves toward row 0.
            int yGridIndexLast = heightOfGrid - 1;
            int yGridIndexNext = yGridIndexLast - 1;

            if (xGridIndexNext <= widthOfGrid - 1)
            {
                int h0 = 0, h3 = 0, w0 = 0, w1 = 0; //height and width of the grid gap
                float x0 = 0f, y0 = 0f, z0 = 0f, x1 = 0f, y1 = 0f, z1 = 0f, x2 = 0f, y2 = 0f, z2 = 0f, x3 = 0f, y3 = 0f, z3 = 0f; //location information for all the points
                UpdateGridValues(xGridIndexLast, yGridIndexLast, yGridIndexNext, xGridIndexNext, skippingIndex, pixelLocations, widthOfGrid,
                    ref h0, ref h3, ref w0, ref w1,
                    ref x0, ref y0, ref z0, ref x1, ref y1, ref z1, ref x2, ref y2, ref z2, ref x3, ref y3, ref z3);
                
                // First interpolates across columns at ScanLineIndex to get one point on each cell
                // edge row (01 and 23). The loop then interpolates between those along the column.
                // w1 - w0 equals skippingIndex, so it is never zero.
                float x01 = (x1 - x0) * (ScanLineIndex - w0) / (w1 - w0) + x0;
                float y01 = (y1 - y0) * (ScanLineIndex - w0) / (w1 - w0) + y0;
                float z01 = (z1 - z0) * (ScanLineIndex - w0) / (w1 - w0) + z0;

                float x23 = (x2 - x3) * (ScanLineIndex - w0) / (w1 - w0) + x3;
                float y23 = (y2 - y3) * (ScanLineIndex - w0) / (w1 - w0) + y3;
                float z23 = (z2 - z3) * (ScanLineIndex - w0) / (w1 - w0) + z3;
                int w = (int)imageData.Height - 1;

                var pixelBytes = pixelCash.GetArea(ScanLineIndex, 0, 1, (uint)LineLength);

                // j walks up from the bottom row. Positions are appended in that order, so the
                // list runs bottom to top.
                for (int j = w; j >= 0 && xGridIndexNext < widthOfGrid; j--)
                {
                    try
                    {
                        LineData[j] = pixelBytes[(w - j) * srcPixelIndexMultiplier]; //Get the color of the pixel
                        // h3 - h0 is negative here, because the next grid row lies above the last
                        // one.
                        float x = (x23 - x01) * (j - h0) / (h3 - h0) + x01;
                        float y = (y23 - y01) * (j - h0) / (h3 - h0) + y01;
                        float z = (z23 - z01) * (j - h0) / (h3 - h0) + z01;
                        positionList.Add(x);
                        positionList.Add(y);
                        positionList.Add(z);
                        
                        // On reaching the next grid row, the cell moves up one row and both edge
                        // points are interpolated again.
                        if (j == yGridIndexNext * skippingIndex)
                        {
                            yGridIndexLast = yGridIndexNext;
                            yGridIndexNext--;
                            // Stops once row 0 has been passed. The rows not yet visited then get
                            // no position, so the list can be shorter than LineLength * 3.
                            if (yGridIndexNext < 0)
                            {
                                break;
                            }
                            UpdateGridValues(xGridIndexLast, yGridIndexLast, yGridIndexNext, xGridIndexNext, skippingIndex, pixelLocations, widthOfGrid,
                               ref h0, ref h3, ref w0, ref w1,
                               ref x0, ref y0, ref z0, ref x1, ref y1, ref z1, ref x2, ref y2, ref z2, ref x3, ref y3, ref z3);

                            x01 = (x1 - x0) * (ScanLineIndex - w0) / (w1 - w0) + x0;
                            y01 = (y1 - y0) * (ScanLineIndex - w0) / (w1 - w0) + y0;
                            z01 = (z1 - z0) * (ScanLineIndex - w0) / (w1 - w0) + z0;

                            x23 = (x2 - x3) * (ScanLineIndex - w0) / (w1 - w0) + x3;
                            y23 = (y2 - y3) * (ScanLineIndex - w0) / (w1 - w0) + y3;
                            z23 = (z2 - z3) * (ScanLineIndex - w0) / (w1 - w0) + z3;
                        }
                    }
                    catch (Exception)
                    {
                        Console.WriteLine("Error");
                    }
                }
            }
        }

        private void VerticalTopToBottomScanning(List<float> positionList)
        {
            int skippingIndex = pixelSkippingCount + 1;
            int widthOfGrid = ((int)imageData.Width - 1) / skippingIndex + 1;
            if (((int)imageData.Width - 1) % skippingIndex != 0)
                widthOfGrid++;

            int heightOfGrid = ((int)imageData.Height - 1) / skippingIndex + 1;
            if (((int)imageData.Height - 1) % skippingIndex != 0)
                heightOfGrid++;

            int xGridIndexLast = ScanLineIndex / skippingIndex;
            int xGridIndexNext = ScanLineIndex / skippingIndex + 1;

            // Top-to-bottom starts in grid rows 0 and 1. Because of this, the first
            // UpdateGridValues needs heightOfGrid of at least 2.
            int yGridIndexLast = 0;
            int yGridIndexNext = 1;

            int h0 = 0, h3 = 0, w0 = 0, w1 = 0; //height and width of the grid gap
            float x0 = 0f, y0 = 0f, z0 = 0f, x1 = 0f, y1 = 0f, z1 = 0f, x2 = 0f, y2 = 0f, z2 = 0f, x3 = 0f, y3 = 0f, z3 = 0f; //location information for all the points
            UpdateGridValues(xGridIndexLast, yGridIndexLast, yGridIndexNext, xGridIndexNext, skippingIndex, pixelLocations, widthOfGrid,
               ref h0, ref h3, ref w0, ref w1,
               ref x0, ref y0, ref z0, ref x1, ref y1, ref z1, ref x2, ref y2, ref z2, ref x3, ref y3, ref z3);
            
            float x01 = (x1 - x0) * (ScanLineIndex - w0) / (w1 - w0) + x0;
            float y01 = (y1 - y0) * (ScanLineIndex - w0) / (w1 - w0) + y0;
            float z01 = (z1 - z0) * (ScanLineIndex - w0) / (w1 - w0) + z0;

            float x23 = (x2 - x3) * (ScanLineIndex - w0) / (w1 - w0) + x3;
            float y23 = (y2 - y3) * (ScanLineIndex - w0) / (w1 - w0) + y3;
            float z23 = (z2 - z3) * (ScanLineIndex - w0) / (w1 - w0) + z3;

            var pixelBytes = pixelCash.GetArea(ScanLineIndex, 0, 1, (uint)LineLength);

            for (int i = 0; i < imageData.Height && xGridIndexNext < widthOfGrid; i++)
            {
                try
                {
                    LineData[i] = pixelBytes[(i) * srcPixelIndexMultiplier]; //Get the color of the pixel
                    float x = (x23 - x01) * (i - h0) / (h3 - h0) + x01;
                    float y = (y23 - y01) * (i - h0) / (h3 - h0) + y01;
                    float z = (z23 - z01) * (i - h0) / (h3 - h0) + z01;
                    positionList.Add(x);
                    positionList.Add(y);
                    positionList.Add(z);
                    
                    // Crossing a grid row moves the cell down one row. Reaching heightOfGrid stops
                    // the loop, so rows after the last node get no positions.
                    if (i == yGridIndexNext * skippingIndex)
                    {
                        yGridIndexLast = yGridIndexNext;
                        yGridIndexNext++;
                        if (yGridIndexNext == heightOfGrid)
                        {
                            break;
                        }

                        UpdateGridValues(xGridIndexLast, yGridIndexLast, yGridIndexNext, xGridIndexNext, skippingIndex, pixelLocations, widthOfGrid,
                               ref h0, ref h3, ref w0, ref w1,
                               ref x0, ref y0, ref z0, ref x1, ref y1, ref z1, ref x2, ref y2, ref z2, ref x3, ref y3, ref z3);
                        
                        x01 = (x1 - x0) * (ScanLineIndex - w0) / (w1 - w0) + x0;
                        y01 = (y1 - y0) * (ScanLineIndex - w0) / (w1 - w0) + y0;
                        z01 = (z1 - z0) * (ScanLineIndex - w0) / (w1 - w0) + z0;

                        x23 = (x2 - x3) * (ScanLineIndex - w0) / (w1 - w0) + x3;
                        y23 = (y2 - y3) * (ScanLineIndex - w0) / (w1 - w0) + y3;
                        z23 = (z2 - z3) * (ScanLineIndex - w0) / (w1 - w0) + z3;
                    }
                }
                catch (Exception)
                {
                    Console.WriteLine("Error");
                }
            }
        }
        
        private void HoriZontalFowardScanning(List<float> positionList)
        {
            int skippingIndex = pixelSkippingCount + 1;
            int widthOfGrid = ((int)imageData.Width - 1) / skippingIndex + 1;
            if (((int)imageData.Width - 1) % skippingIndex != 0)
                widthOfGrid++;

            int heightOfGrid = ((int)imageData.Height - 1) / skippingIndex + 1;
            if (((int)imageData.Height - 1) % skippingIndex != 0)
                heightOfGrid++;

            int xGridIndexLast = 0, xGridIndexNext = 1;

            //because the pixel points is the centor of pixel,
            //the value of yGridIndex should be limited to be less than heightOfGrid.
            int yGridIndexLast = ScanLineIndex / skippingIndex;
            int yGridIndexNext = ScanLineIndex / skippingIndex + 1;
            if (yGridIndexNext > heightOfGrid - 1 && ScanLineIndex < imageData.Height)
            {
                yGridIndexNext--;
                yGridIndexLast--;
            }

            if (yGridIndexNext <= heightOfGrid - 1)
            {
                int h0 = 0, h3 = 0, w0 = 0, w1 = 0; //height and width of the grid gap
                float x0 = 0f, y0 = 0f, z0 = 0f, x1 = 0f, y1 = 0f, z1 = 0f, x2 = 0f, y2 = 0f, z2 = 0f, x3 = 0f, y3 = 0f, z3 = 0f; //location information for all the points
                UpdateGridValues(xGridIndexLast, yGridIndexLast, yGridIndexNext, xGridIndexNext, skippingIndex, pixelLocations, widthOfGrid,
                    ref h0, ref h3, ref w0, ref w1,
                    ref x0, ref y0, ref z0, ref x1, ref y1, ref z1, ref x2, ref y2, ref z2, ref x3, ref y3, ref z3);
                
                // Interpolates down the cell's left (0 to 3) and right (1 to 2) edges at row
                // ScanLineIndex. The loop then interpolates between them across the row.
                float x01 = (x3 - x0) * (ScanLineIndex - h0) / (h3 - h0) + x0;
                float y01 = (y3 - y0) * (ScanLineIndex - h0) / (h3 - h0) + y0;
                float z01 = (z3 - z0) * (ScanLineIndex - h0) / (h3 - h0) + z0;

                float x23 = (x2 - x1) * (ScanLineIndex - h0) / (h3 - h0) + x1;
                float y23 = (y2 - y1) * (ScanLineIndex - h0) / (h3 - h0) + y1;
                float z23 = (z2 - z1) * (ScanLineIndex - h0) / (h3 - h0) + z1;
                
                var pixelBytes = pixelCash.GetArea(0, ScanLineIndex, (uint)LineLength, 1);

                for (int j = 0; j < LineLength; j++)
                {
                    LineData[j] = pixelBytes[j * srcPixelIndexMultiplier]; //Get the color of the pixel

                    float x = (x23 - x01) * (j - w0) / (w1 - w0) + x01;
                    float y = (y23 - y01) * (j - w0) / (w1 - w0) + y01;
                    float z = (z23 - z01) * (j - w0) / (w1 - w0) + z01;
                    positionList.Add(x);
                    positionList.Add(y);
                    positionList.Add(z);

                    // On reaching the next grid column, the cell moves one column right. When the
                    // last node is passed the loop ends, and any pixels after it get no position.
                    if (j == xGridIndexNext * skippingIndex)
                    {
                        xGridIndexLast = xGridIndexNext;
                        xGridIndexNext++;
                        if (xGridIndexNext == widthOfGrid)
                        {
                            break;
                        }

                        UpdateGridValues(xGridIndexLast, yGridIndexLast, yGridIndexNext, xGridIndexNext, skippingIndex, pixelLocations, widthOfGrid,
                            ref h0, ref h3, ref w0, ref w1,
                            ref x0, ref y0, ref z0, ref x1, ref y1, ref z1, ref x2, ref y2, ref z2, ref x3, ref y3, ref z3);
                        
                        x01 = (x3 - x0) * (ScanLineIndex - h0) / (h3 - h0) + x0;
                        y01 = (y3 - y0) * (ScanLineIndex - h0) / (h3 - h0) + y0;
                        z01 = (z3 - z0) * (ScanLineIndex - h0) / (h3 - h0) + z0;

                        x23 = (x2 - x1) * (ScanLineIndex - h0) / (h3 - h0) + x1;
                        y23 = (y2 - y1) * (ScanLineIndex - h0) / (h3 - h0) + y1;
                        z23 = (z2 - z1) * (ScanLineIndex - h0) / (h3 - h0) + z1;
                    }
                }
            }
        }

        private void HoriZontalBackwardScanning(List<float> positionList)
        {
            int skippingIndex = pixelSkippingCount + 1;
            int widthOfGrid = ((int)imageData.Width - 1) / skippingIndex + 1;
            if (((int)imageData.Width - 1) % skippingIndex != 0)
                widthOfGrid++;

            int heightOfGrid = ((int)imageData.Height - 1) / skippingIndex + 1;
            if (((int)imageData.Height - 1) % skippingIndex != 0)
                heightOfGrid++;

            //because the pixel points is the centor of pixel,
            //the value of yGridIndex should be limited to be less than heightOfGrid.
            int yGridIndexLast = ScanLineIndex / skippingIndex;
            int yGridIndexNext = ScanLineIndex / skippingIndex + 1;

            if (yGridIndexNext <= heightOfGrid - 1)
            {
                // Backward scanning starts in the last grid column and moves left. w1 - w0 is then
                // negative, which keeps the interpolation direction right.
                int xGridIndexLast = widthOfGrid - 1;
                int xGridIndexNext = xGridIndexLast - 1;

                int h0 = 0, h3 = 0, w0 = 0, w1 = 0; //height and width of the grid gap
                float x0 = 0f, y0 = 0f, z0 = 0f, x1 = 0f, y1 = 0f, z1 = 0f, x2 = 0f, y2 = 0f, z2 = 0f, x3 = 0f, y3 = 0f, z3 = 0f; //location information for all the points
                UpdateGridValues(xGridIndexLast, yGridIndexLast, yGridIndexNext, xGridIndexNext, skippingIndex, pixelLocations, widthOfGrid,
                    ref h0, ref h3, ref w0, ref w1,
                    ref x0, ref y0, ref z0, ref x1, ref y1, ref z1, ref x2, ref y2, ref z2, ref x3, ref y3, ref z3);
                
                float x01 = (x3 - x0) * (ScanLineIndex - h0) / (h3 - h0) + x0;
                float y01 = (y3 - y0) * (ScanLineIndex - h0) / (h3 - h0) + y0;
                float z01 = (z3 - z0) * (ScanLineIndex - h0) / (h3 - h0) + z0;

                float x23 = (x2 - x1) * (ScanLineIndex - h0) / (h3 - h0) + x1;
                float y23 = (y2 - y1) * (ScanLineIndex - h0) / (h3 - h0) + y1;
                float z23 = (z2 - z1) * (ScanLineIndex - h0) / (h3 - h0) + z1;

                int w = (int)imageData.Width - 1;

                var pixelBytes = pixelCash.GetArea(0, ScanLineIndex, (uint)LineLength, 1);
                // Positions are appended from right to left, matching the scan direction of this
                // line.
                for (int j = w; j >= 0; j--)
                {
                    LineData[j] = pixelBytes[(w - j) * srcPixelIndexMultiplier]; //Get the color of the pixel
                    float x = (x23 - x01) * (j - w0) / (w1 - w0) + x01;
                    float y = (y23 - y01) * (j - w0) / (w1 - w0) + y01;
                    float z = (z23 - z01) * (j - w0) / (w1 - w0) + z01;
                    positionList.Add(x);
                    positionList.Add(y);
                    positionList.Add(z);

                    if (j == xGridIndexNext * skippingIndex)
                    {
                        xGridIndexLast = xGridIndexNext;
                        xGridIndexNext--;
                        // Stops once grid column 0 has been passed.
                        if (xGridIndexNext < 0)
                        {
                            break;
                        }

                        UpdateGridValues(xGridIndexLast, yGridIndexLast, yGridIndexNext, xGridIndexNext, skippingIndex, pixelLocations, widthOfGrid,
                            ref h0, ref h3, ref w0, ref w1,
                            ref x0, ref y0, ref z0, ref x1, ref y1, ref z1, ref x2, ref y2, ref z2, ref x3, ref y3, ref z3);
                        
                        x01 = (x3 - x0) * (ScanLineIndex - h0) / (h3 - h0) + x0;
                        y01 = (y3 - y0) * (ScanLineIndex - h0) / (h3 - h0) + y0;
                        z01 = (z3 - z0) * (ScanLineIndex - h0) / (h3 - h0) + z0;

                        x23 = (x2 - x1) * (ScanLineIndex - h0) / (h3 - h0) + x1;
                        y23 = (y2 - y1) * (ScanLineIndex - h0) / (h3 - h0) + y1;
                        z23 = (z2 - z1) * (ScanLineIndex - h0) / (h3 - h0) + z1;
                    }
                }
            }
        }

        private void CalculateRasterLineDataHorizontalScanning()
        {
            List<float> positionList = new List<float>();
            if (ThisLineIsBackward)
            {
                HoriZontalBackwardScanning(positionList);
            }
            else
            {
                HoriZontalFowardScanning(positionList);
            }
            PixelPositionLineData = positionList.ToArray();
        }
    }
}
