/*
 * Reads raster lines from an ImageMagick image and, for every pixel on the line, bilinearly
 * interpolates an X/Y/Z correction from a coarse grid of correction nodes. LoadLine picks a row or
 * a column according to the scanning direction and reuses the last result when the same line index
 * is asked for again. It fills PixelValues with the first channel of each pixel and
 * PixelCorrections with three floats per pixel, in the same order. The four Load*Forward/Reversed
 * walks share one scheme. Each finds the grid cell around the line and interpolates the cell's two
 * bounding grid lines at the line's position. It then walks the pixels, moving to the next cell
 * whenever a grid node is crossed.
 */
using System.Collections.Generic;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface.Command;
using ImageMagick;

namespace WelveVex.ScanDevice.EC1000.Raster {
    internal class MagickImageLineReader : RasterLineReader {
        private MagickImage image;

        /// <summary>
        /// Correction nodes stored row-major as X, Y, Z triples; node (row, column) starts at index
        /// 3 * (row * gridColumns + column).
        /// </summary>
        private float[] correctionGrid;

        /// <summary>
        /// Nodes sit every gridInterval + 1 pixels in both directions.
        /// </summary>
        private int gridInterval;

        /// <summary>
        /// Line index whose data currently sits in PixelValues and PixelCorrections; -1 means
        /// nothing has been loaded yet.
        /// </summary>
        private int loadedLineIndex;

        /// <summary>
        /// Values per pixel in the byte arrays returned by GetArea, used as the stride when picking
        /// each pixel's first channel.
        /// </summary>
        private int channelCount;

        /// <summary>
        /// Pixel collection taken once in the constructor and reused for every line read.
        /// </summary>
        private IPixelCollection<byte> pixels;

        public MagickImageLineReader(RasterScanCommand command, MagickImage image, float[] correctionGrid, int gridInterval) : base(command) {
            pixels = image.GetPixels();
            channelCount = (int)pixels.Channels;

            this.image = image;
            this.correctionGrid = correctionGrid;
            this.gridInterval = gridInterval;
            // Horizontal scans read image rows as lines; left/right scans read image columns, so
            // width and height swap.
            switch (command.RasterScanningDirection) {
                case RasterScanningDirection.TopToBottom:
                case RasterScanningDirection.BottomToTop:
                    LineCount = (int)image.Height;
                    PixelsPerLine = (int)image.Width;
                    break;
                case RasterScanningDirection.RightToLeft:
                case RasterScanningDirection.LeftToRight:
                    LineCount = (int)image.Width;
                    PixelsPerLine = (int)image.Height;
                    break;
            }
            loadedLineIndex = -1;
        }

        protected override void LoadLine() {
            // The cache is keyed on LineIndex alone, so loading the same index twice (as
            // LoadCurrentLine followed by NextLine does) reads the image once.
            if (loadedLineIndex != LineIndex) {
                switch (Command.RasterScanningDirection) {
                    case RasterScanningDirection.TopToBottom:
                    case RasterScanningDirection.BottomToTop:
                        LoadRow();
                        break;
                    default:
                        LoadColumn();
                        break;
                }

                loadedLineIndex = LineIndex;
            }
        }

        /// <summary>
        /// Column counterpart of LoadRow: picks the walk direction from Reversed and stores the
        /// collected corrections.
        /// </summary>
        private void LoadColumn() {
            image.GetPixels();

            // Collects three floats per pixel, in the order the pixels are walked, to become
            // PixelCorrections.
            var list = new List<float>();
            if (Reversed) {
                LoadColumnReversed(list);
            } else {
                LoadColumnForward(list);
            }

            PixelCorrections = list.ToArray();
        }

        /// <summary>
        /// Looks up the four nodes of the cell bounded by grid rows row1, row2 and grid columns
        /// column1, column2. It returns their X/Y/Z values and the pixel positions of those grid
        /// lines (index times cellSize). The parameter order is column1, row1, row2, column2, and
        /// every caller follows it. For example, cellSize 11, gridColumns 10, row1 1 and column1 2
        /// give row1Pixel 11, column1Pixel 22 and r1c1 at grid index 3 * (1 * 10 + 2) = 36. The
        /// pairs may come in descending order, as the reversed walks pass them.
        /// </summary>
        private static void GetGridCell(int column1, int row1, int row2, int column2, int cellSize, float[] grid, int gridColumns, ref int row1Pixel, ref int row2Pixel, ref int column1Pixel, ref int column2Pixel, ref float r1c1X, ref float r1c1Y, ref float r1c1Z, ref float r1c2X, ref float r1c2Y, ref float r1c2Z, ref float r2c2X, ref float r2c2Y, ref float r2c2Z, ref float r2c1X, ref float r2c1Y, ref float r2c1Z) {
            row1Pixel = row1 * cellSize;
            row2Pixel = row2 * cellSize;
            column1Pixel = column1 * cellSize;
            column2Pixel = column2 * cellSize;
            int index = 3 * (row1 * gridColumns + column1);
            r1c1X = grid[index];
            r1c1Y = grid[index + 1];
            r1c1Z = grid[index + 2];
            index = 3 * (row1 * gridColumns + column2);
            r1c2X = grid[index];
            r1c2Y = grid[index + 1];
            r1c2Z = grid[index + 2];
            index = 3 * (row2 * gridColumns + column2);
            r2c2X = grid[index];
            r2c2Y = grid[index + 1];
            r2c2Z = grid[index + 2];
            index = 3 * (row2 * gridColumns + column1);
            r2c1X = grid[index];
            r2c1Y = grid[index + 1];
            r2c1Z = grid[index + 2];
        }

        /// <summary>
        /// Fills one image column (LineIndex is its x position), walked bottom to top: it starts in
        /// the bottom cell and steps up one grid row each time a node row is crossed.
        /// </summary>
        private void LoadColumnReversed(List<float> corrections) {
            var cellSize = gridInterval + 1;
            // Counts enough node columns for the last node to sit at or past the last pixel. Width
            // 100 with cellSize 11 gives 99 / 11 + 1 = 10 nodes, ending at pixel 99. Width 105
            // gives 10 plus one for the remainder, so 11 nodes, ending at pixel 110.
            var gridColumns = ((int)image.Width - 1) / cellSize + 1;
            if ((image.Width - 1) % cellSize != 0) {
                gridColumns++;
            }

            // Node rows are counted the same way from the image height.
            var gridRows = ((int)image.Height - 1) / cellSize + 1;
            if ((image.Height - 1) % cellSize != 0) {
                gridRows++;
            }

            // The cell's left and right grid columns around this column.
            var column1 = LineIndex / cellSize;
            var column2 = LineIndex / cellSize + 1;
            // The walk starts in the bottom cell, with row1 below row2.
            var row1 = gridRows - 1;
            var row2 = row1 - 1;
            // On or past the last node column, the pair shifts back one column so the line stays
            // inside the last cell. For example, width 100, cellSize 11 and LineIndex 99 give
            // columns 9 and 10, shifted to 8 and 9, with factor (99 - 88) / 11 = 1.
            if (column2 > gridColumns - 1 && column1 > 0) {
                column2--;
                column1--;
            }
            // When no right-hand node column exists, nothing is read and PixelCorrections ends up
            // empty.
            if (column2 <= gridColumns - 1) {
                var row1Pixel = default(int);
                var row2Pixel = default(int);
                var column1Pixel = default(int);
                var column2Pixel = default(int);
                var r1c1X = default(float);
                var r1c1Y = default(float);
                var r1c1Z = default(float);
                var r1c2X = default(float);
                var r1c2Y = default(float);
                var r1c2Z = default(float);
                var r2c2X = default(float);
                var r2c2Y = default(float);
                var r2c2Z = default(float);
                var r2c1X = default(float);
                var r2c1Y = default(float);
                var r2c1Z = default(float);
                GetGridCell(column1, row1, row2, column2, cellSize, correctionGrid, gridColumns, ref row1Pixel, ref row2Pixel, ref column1Pixel, ref column2Pixel, ref r1c1X, ref r1c1Y, ref r1c1Z, ref r1c2X, ref r1c2Y, ref r1c2Z, ref r2c2X, ref r2c2Y, ref r2c2Z, ref r2c1X, ref r2c1Y, ref r2c1Z);
                // Interpolates across the cell at this column's x for both grid rows. The product
                // is a float before the division, so the factor is not truncated to an integer.
                var row1X = (r1c2X - r1c1X) * (LineIndex - column1Pixel) / (column2Pixel - column1Pixel) + r1c1X;
                var row1Y = (r1c2Y - r1c1Y) * (LineIndex - column1Pixel) / (column2Pixel - column1Pixel) + r1c1Y;
                var row1Z = (r1c2Z - r1c1Z) * (LineIndex - column1Pixel) / (column2Pixel - column1Pixel) + r1c1Z;
                var row2X = (r2c2X - r2c1X) * (LineIndex - column1Pixel) / (column2Pixel - column1Pixel) + r2c1X;
                var row2Y = (r2c2Y - r2c1Y) * (LineIndex - column1Pixel) / (column2Pixel - column1Pixel) + r2c1Y;
                var row2Z = (r2c2Z - r2c1Z) * (LineIndex - column1Pixel) / (column2Pixel - column1Pixel) + r2c1Z;
                var lastPixel = image.Height - 1;
                // GetArea returns the column as an area one pixel wide and PixelsPerLine high,
                // channelCount bytes per pixel, top pixel first.
                byte[] columnData = pixels.GetArea(LineIndex, 0, 1, (uint)PixelsPerLine);

                // The walk ends through the break at pixel 0, once the grid row above row 0 would
                // be needed.
                for (var i = lastPixel; i >= 0 && column2 < gridColumns; i--) {
                    try {
                        // PixelValues[i] gets the pixel in image row lastPixel - i, so entry k of
                        // PixelValues and triple k of the corrections both belong to row lastPixel
                        // - k, bottom pixel first.
                        PixelValues[i] = columnData[((lastPixel - i) * channelCount)];
                        // Interpolates between the two grid rows. row1Pixel is the larger, so
                        // numerator and denominator are both negative or zero, and the factor
                        // still runs from 0 at row1 to 1 at row2.
                        float x = (row2X - row1X) * (i - row1Pixel) / (row2Pixel - row1Pixel) + row1X;
                        float y = (row2Y - row1Y) * (i - row1Pixel) / (row2Pixel - row1Pixel) + row1Y;
                        float z = (row2Z - row1Z) * (i - row1Pixel) / (row2Pixel - row1Pixel) + row1Z;
                        corrections.Add(x);
                        corrections.Add(y);
                        corrections.Add(z);
                        // The walk moves to the next cell up only on the pixel lying exactly on
                        // grid row row2; every other pixel keeps the current interpolated rows.
                        if (i != row2 * cellSize) {
                            continue;
                        }

                        row1 = row2;
                        row2--;
                        if (row2 < 0) {
                            break;
                        }

                        // Loads the new cell's corner nodes and re-interpolates its two grid rows
                        // at this column.
                        GetGridCell(column1, row1, row2, column2, cellSize, correctionGrid, gridColumns, ref row1Pixel, ref row2Pixel, ref column1Pixel, ref column2Pixel, ref r1c1X, ref r1c1Y, ref r1c1Z, ref r1c2X, ref r1c2Y, ref r1c2Z, ref r2c2X, ref r2c2Y, ref r2c2Z, ref r2c1X, ref r2c1Y, ref r2c1Z);
                        row1X = (r1c2X - r1c1X) * (LineIndex - column1Pixel) / (column2Pixel - column1Pixel) + r1c1X;
                        row1Y = (r1c2Y - r1c1Y) * (LineIndex - column1Pixel) / (column2Pixel - column1Pixel) + r1c1Y;
                        row1Z = (r1c2Z - r1c1Z) * (LineIndex - column1Pixel) / (column2Pixel - column1Pixel) + r1c1Z;
                        row2X = (r2c2X - r2c1X) * (LineIndex - column1Pixel) / (column2Pixel - column1Pixel) + r2c1X;
                        row2Y = (r2c2Y - r2c1Y) * (LineIndex - column1Pixel) / (column2Pixel - column1Pixel) + r2c1Y;
                        row2Z = (r2c2Z - r2c1Z) * (LineIndex - column1Pixel) / (column2Pixel - column1Pixel) + r2c1Z;
                        continue;
                    } catch (System.Exception) {
                        System.Console.WriteLine("");
                    }
                }
            }
        }

        /// <summary>
        /// Same walk as LoadColumnReversed, but top to bottom from grid rows 0 and 1, moving down a
        /// cell each time the pixel on row2 is passed. Entry i of PixelValues and triple i of the
        /// corrections are image row i.
        /// </summary>
        private void LoadColumnForward(List<float> corrections) {
            var cellSize = gridInterval + 1;
            var gridColumns = ((int)image.Width - 1) / cellSize + 1;
            if ((image.Width - 1) % cellSize != 0) {
                gridColumns++;
            }

            var gridRows = ((int)image.Height - 1) / cellSize + 1;
            if ((image.Height - 1) % cellSize != 0) {
                gridRows++;
            }

            var column1 = LineIndex / cellSize;
            var column2 = LineIndex / cellSize + 1;
            var row1 = 0;
            var row2 = 1;
            // Same shift into the last cell as in the reversed column walk.
            if (column2 > gridColumns - 1 && column1 > 0) {
                column2--;
                column1--;
            }
            var row1Pixel = default(int);
            var row2Pixel = default(int);
            var column1Pixel = default(int);
            var column2Pixel = default(int);
            var r1c1X = default(float);
            var r1c1Y = default(float);
            var r1c1Z = default(float);
            var r1c2X = default(float);
            var r1c2Y = default(float);
            var r1c2Z = default(float);
            var r2c2X = default(float);
            var r2c2Y = default(float);
            var r2c2Z = default(float);
            var r2c1X = default(float);
            var r2c1Y = default(float);
            var r2c1Z = default(float);
            // Corner nodes of the first cell, then its two grid rows interpolated at this column.
            GetGridCell(column1, row1, row2, column2, cellSize, correctionGrid, gridColumns, ref row1Pixel, ref row2Pixel, ref column1Pixel, ref column2Pixel, ref r1c1X, ref r1c1Y, ref r1c1Z, ref r1c2X, ref r1c2Y, ref r1c2Z, ref r2c2X, ref r2c2Y, ref r2c2Z, ref r2c1X, ref r2c1Y, ref r2c1Z);
            var row1X = (r1c2X - r1c1X) * (LineIndex - column1Pixel) / (column2Pixel - column1Pixel) + r1c1X;
            var row1Y = (r1c2Y - r1c1Y) * (LineIndex - column1Pixel) / (column2Pixel - column1Pixel) + r1c1Y;
            var row1Z = (r1c2Z - r1c1Z) * (LineIndex - column1Pixel) / (column2Pixel - column1Pixel) + r1c1Z;
            var row2X = (r2c2X - r2c1X) * (LineIndex - column1Pixel) / (column2Pixel - column1Pixel) + r2c1X;
            var row2Y = (r2c2Y - r2c1Y) * (LineIndex - column1Pixel) / (column2Pixel - column1Pixel) + r2c1Y;
            var row2Z = (r2c2Z - r2c1Z) * (LineIndex - column1Pixel) / (column2Pixel - column1Pixel) + r2c1Z;

            byte[] columnData = pixels.GetArea(LineIndex, 0, 1, (uint)PixelsPerLine);
            for (var i = 0; i < image.Height && column2 < gridColumns; i++) {
                try {
                    PixelValues[i] = columnData[(i * channelCount)];
                    var x = (row2X - row1X) * (i - row1Pixel) / (row2Pixel - row1Pixel) + row1X;
                    var y = (row2Y - row1Y) * (i - row1Pixel) / (row2Pixel - row1Pixel) + row1Y;
                    var z = (row2Z - row1Z) * (i - row1Pixel) / (row2Pixel - row1Pixel) + row1Z;
                    corrections.Add(x);
                    corrections.Add(y);
                    corrections.Add(z);
                    if (i != row2 * cellSize) {
                        continue;
                    }

                    row1 = row2;
                    row2++;
                    // Stops once the next cell would start below the last node row. At that point
                    // i is the last image row, because the grid's last node row lies at or below
                    // it.
                    if (row2 == gridRows) {
                        break;
                    }

                    GetGridCell(column1, row1, row2, column2, cellSize, correctionGrid, gridColumns, ref row1Pixel, ref row2Pixel, ref column1Pixel, ref column2Pixel, ref r1c1X, ref r1c1Y, ref r1c1Z, ref r1c2X, ref r1c2Y, ref r1c2Z, ref r2c2X, ref r2c2Y, ref r2c2Z, ref r2c1X, ref r2c1Y, ref r2c1Z);
                    row1X = (r1c2X - r1c1X) * (LineIndex - column1Pixel) / (column2Pixel - column1Pixel) + r1c1X;
                    row1Y = (r1c2Y - r1c1Y) * (LineIndex - column1Pixel) / (column2Pixel - column1Pixel) + r1c1Y;
                    row1Z = (r1c2Z - r1c1Z) * (LineIndex - column1Pixel) / (column2Pixel - column1Pixel) + r1c1Z;
                    row2X = (r2c2X - r2c1X) * (LineIndex - column1Pixel) / (column2Pixel - column1Pixel) + r2c1X;
                    row2Y = (r2c2Y - r2c1Y) * (LineIndex - column1Pixel) / (column2Pixel - column1Pixel) + r2c1Y;
                    row2Z = (r2c2Z - r2c1Z) * (LineIndex - column1Pixel) / (column2Pixel - column1Pixel) + r2c1Z;
                    continue;
                } catch (System.Exception) {
                    System.Console.WriteLine("");
                }
            }


        }

        /// <summary>
        /// Fills one image row (LineIndex is its y position), left to right. The roles swap
        /// relative to the column walks: the cell's two grid columns are interpolated at this row's
        /// y, then values are interpolated across x, moving right one cell at each node column.
        /// Entry i of PixelValues and triple i of the corrections are image column i.
        /// </summary>
        private void LoadRowForward(List<float> corrections) {
            var cellSize = gridInterval + 1;
            var gridColumns = ((int)image.Width - 1) / cellSize + 1;
            if ((image.Width - 1) % cellSize != 0) {
                gridColumns++;
            }

            var gridRows = ((int)image.Height - 1) / cellSize + 1;
            if ((image.Height - 1) % cellSize != 0) {
                gridRows++;
            }

            var row1 = LineIndex / cellSize;
            var row2 = LineIndex / cellSize + 1;
            // On or past the last node row, the pair shifts back one row so the line interpolates
            // inside the last cell.
            if (row2 > gridRows - 1 && LineIndex < image.Height) {
                row2--;
                row1--;
            }

            if (row2 <= gridRows - 1) {
                var column1 = 0;
                var column2 = 1;
                var row1Pixel = default(int);
                var row2Pixel = default(int);
                var column1Pixel = default(int);
                var column2Pixel = default(int);
                var r1c1X = default(float);
                var r1c1Y = default(float);
                var r1c1Z = default(float);
                var r1c2X = default(float);
                var r1c2Y = default(float);
                var r1c2Z = default(float);
                var r2c2X = default(float);
                var r2c2Y = default(float);
                var r2c2Z = default(float);
                var r2c1X = default(float);
                var r2c1Y = default(float);
                var r2c1Z = default(float);
                GetGridCell(column1, row1, row2, column2, cellSize, correctionGrid, gridColumns, ref row1Pixel, ref row2Pixel, ref column1Pixel, ref column2Pixel, ref r1c1X, ref r1c1Y, ref r1c1Z, ref r1c2X, ref r1c2Y, ref r1c2Z, ref r2c2X, ref r2c2Y, ref r2c2Z, ref r2c1X, ref r2c1Y, ref r2c1Z);
                // Interpolates down the cell at this row's y along both grid columns, giving the
                // values at the cell's left and right edges.
                var column1X = (r2c1X - r1c1X) * (LineIndex - row1Pixel) / (row2Pixel - row1Pixel) + r1c1X;
                var column1Y = (r2c1Y - r1c1Y) * (LineIndex - row1Pixel) / (row2Pixel - row1Pixel) + r1c1Y;
                var column1Z = (r2c1Z - r1c1Z) * (LineIndex - row1Pixel) / (row2Pixel - row1Pixel) + r1c1Z;
                var column2X = (r2c2X - r1c2X) * (LineIndex - row1Pixel) / (row2Pixel - row1Pixel) + r1c2X;
                var column2Y = (r2c2Y - r1c2Y) * (LineIndex - row1Pixel) / (row2Pixel - row1Pixel) + r1c2Y;
                var column2Z = (r2c2Z - r1c2Z) * (LineIndex - row1Pixel) / (row2Pixel - row1Pixel) + r1c2Z;
                // GetArea returns the row as PixelsPerLine pixels, one row high, channelCount
                // bytes each, left pixel first.
                byte[] rowData = pixels.GetArea(0, LineIndex, (uint)PixelsPerLine, 1);
                // Unlike the column walks, no exception is caught here, so any failure leaves
                // LoadLine.
                for (var i = 0; i < PixelsPerLine; i++) {
                    PixelValues[i] = rowData[i * channelCount];
                    float x = (column2X - column1X) * (i - column1Pixel) / (column2Pixel - column1Pixel) + column1X;
                    float y = (column2Y - column1Y) * (i - column1Pixel) / (column2Pixel - column1Pixel) + column1Y;
                    float z = (column2Z - column1Z) * (i - column1Pixel) / (column2Pixel - column1Pixel) + column1Z;
                    corrections.Add(x);
                    corrections.Add(y);
                    corrections.Add(z);
                    if (i != column2 * cellSize) {
                        continue;
                    }

                    column1 = column2;
                    column2++;
                    // Stops when the next cell would lie past the last node column, which only
                    // happens at the last image column.
                    if (column2 == gridColumns) {
                        break;
                    }

                    GetGridCell(column1, row1, row2, column2, cellSize, correctionGrid, gridColumns, ref row1Pixel, ref row2Pixel, ref column1Pixel, ref column2Pixel, ref r1c1X, ref r1c1Y, ref r1c1Z, ref r1c2X, ref r1c2Y, ref r1c2Z, ref r2c2X, ref r2c2Y, ref r2c2Z, ref r2c1X, ref r2c1Y, ref r2c1Z);
                    column1X = (r2c1X - r1c1X) * (LineIndex - row1Pixel) / (row2Pixel - row1Pixel) + r1c1X;
                    column1Y = (r2c1Y - r1c1Y) * (LineIndex - row1Pixel) / (row2Pixel - row1Pixel) + r1c1Y;
                    column1Z = (r2c1Z - r1c1Z) * (LineIndex - row1Pixel) / (row2Pixel - row1Pixel) + r1c1Z;
                    column2X = (r2c2X - r1c2X) * (LineIndex - row1Pixel) / (row2Pixel - row1Pixel) + r1c2X;
                    column2Y = (r2c2Y - r1c2Y) * (LineIndex - row1Pixel) / (row2Pixel - row1Pixel) + r1c2Y;
                    column2Z = (r2c2Z - r1c2Z) * (LineIndex - row1Pixel) / (row2Pixel - row1Pixel) + r1c2Z;
                    continue;
                }
            }
        }

        /// <summary>
        /// Same as LoadRowForward but walked right to left. It starts in the right-most cell, with
        /// column1 right of column2, and steps one cell left at each node column. Entry k of
        /// PixelValues and triple k of the corrections belong to image column lastPixel - k.
        /// </summary>
        private void LoadRowReversed(List<float> corrections) {
            var cellSize = gridInterval + 1;
            var gridColumns = ((int)image.Width - 1) / cellSize + 1;
            if ((image.Width - 1) % cellSize != 0) {
                gridColumns++;
            }

            var gridRows = ((int)image.Height - 1) / cellSize + 1;
            if ((image.Height - 1) % cellSize != 0) {
                gridRows++;
            }

            var row1 = LineIndex / cellSize;
            var row2 = LineIndex / cellSize + 1;
            // As in the forward row path, the pair is moved back one row on the last grid row.
            if (row2 > gridRows - 1 && row1 > 0) {
                row2--;
                row1--;
            }

            if (row2 <= gridRows - 1) {
                // Starts at the right-most node column; for example, 11 node columns give column1
                // 10 and column2 9.
                int column1 = gridColumns - 1;
                var column2 = column1 - 1;
                var row1Pixel = default(int);
                var row2Pixel = default(int);
                var column1Pixel = default(int);
                var column2Pixel = default(int);
                var r1c1X = default(float);
                var r1c1Y = default(float);
                var r1c1Z = default(float);
                var r1c2X = default(float);
                var r1c2Y = default(float);
                var r1c2Z = default(float);
                var r2c2X = default(float);
                var r2c2Y = default(float);
                var r2c2Z = default(float);
                var r2c1X = default(float);
                var r2c1Y = default(float);
                var r2c1Z = default(float);
                GetGridCell(column1, row1, row2, column2, cellSize, correctionGrid, gridColumns, ref row1Pixel, ref row2Pixel, ref column1Pixel, ref column2Pixel, ref r1c1X, ref r1c1Y, ref r1c1Z, ref r1c2X, ref r1c2Y, ref r1c2Z, ref r2c2X, ref r2c2Y, ref r2c2Z, ref r2c1X, ref r2c1Y, ref r2c1Z);
                var column1X = (r2c1X - r1c1X) * (LineIndex - row1Pixel) / (row2Pixel - row1Pixel) + r1c1X;
                var column1Y = (r2c1Y - r1c1Y) * (LineIndex - row1Pixel) / (row2Pixel - row1Pixel) + r1c1Y;
                var column1Z = (r2c1Z - r1c1Z) * (LineIndex - row1Pixel) / (row2Pixel - row1Pixel) + r1c1Z;
                var column2X = (r2c2X - r1c2X) * (LineIndex - row1Pixel) / (row2Pixel - row1Pixel) + r1c2X;
                var column2Y = (r2c2Y - r1c2Y) * (LineIndex - row1Pixel) / (row2Pixel - row1Pixel) + r1c2Y;
                var column2Z = (r2c2Z - r1c2Z) * (LineIndex - row1Pixel) / (row2Pixel - row1Pixel) + r1c2Z;
                var lastPixel = image.Width - 1;

                byte[] rowData = pixels.GetArea(0, LineIndex, (uint)PixelsPerLine, 1);

                for (var i = lastPixel; i >= 0; i--) {
                    PixelValues[i] = rowData[((lastPixel - i) * channelCount)];
                    // column1Pixel is the larger, so both parts of the factor are negative or
                    // zero, and it runs from 0 at column1 to 1 at column2.
                    var x = (column2X - column1X) * (i - column1Pixel) / (column2Pixel - column1Pixel) + column1X;
                    var y = (column2Y - column1Y) * (i - column1Pixel) / (column2Pixel - column1Pixel) + column1Y;
                    var z = (column2Z - column1Z) * (i - column1Pixel) / (column2Pixel - column1Pixel) + column1Z;
                    corrections.Add(x);
                    corrections.Add(y);
                    corrections.Add(z);
                    if (i != column2 * cellSize) {
                        continue;
                    }

                    column1 = column2;
                    column2--;
                    // The walk ends at pixel 0, once the left-most node column has been passed.
                    if (column2 < 0) {
                        break;
                    }

                    GetGridCell(column1, row1, row2, column2, cellSize, correctionGrid, gridColumns, ref row1Pixel, ref row2Pixel, ref column1Pixel, ref column2Pixel, ref r1c1X, ref r1c1Y, ref r1c1Z, ref r1c2X, ref r1c2Y, ref r1c2Z, ref r2c2X, ref r2c2Y, ref r2c2Z, ref r2c1X, ref r2c1Y, ref r2c1Z);
                    column1X = (r2c1X - r1c1X) * (LineIndex - row1Pixel) / (row2Pixel - row1Pixel) + r1c1X;
                    column1Y = (r2c1Y - r1c1Y) * (LineIndex - row1Pixel) / (row2Pixel - row1Pixel) + r1c1Y;
                    column1Z = (r2c1Z - r1c1Z) * (LineIndex - row1Pixel) / (row2Pixel - row1Pixel) + r1c1Z;
                    column2X = (r2c2X - r1c2X) * (LineIndex - row1Pixel) / (row2Pixel - row1Pixel) + r1c2X;
                    column2Y = (r2c2Y - r1c2Y) * (LineIndex - row1Pixel) / (row2Pixel - row1Pixel) + r1c2Y;
                    column2Z = (r2c2Z - r1c2Z) * (LineIndex - row1Pixel) / (row2Pixel - row1Pixel) + r1c2Z;
                }
            }
        }

        /// <summary>
        /// Fills PixelValues and PixelCorrections for a row line, picking the walk direction from
        /// Reversed.
        /// </summary>
        private void LoadRow() {
            List<float> list = new List<float>();
            if (Reversed) {
                LoadRowReversed(list);
            } else {
                LoadRowForward(list);
            }
            PixelCorrections = list.ToArray();
        }
    }
}
