/*
 * Walks a raster scan command one line at a time. For each line it produces the start and end
 * points in device space and the pixel values along it, with subclasses supplying the pixel
 * values. Initialize must run after TotalLineCount and LineLength are set; it picks the scan
 * order, the line spacing and the line buffer. Each GetRasterDataAndMoveNext call fixes the line's
 * direction, computes its endpoints, has the subclass fill LineData, rotates and offsets the
 * endpoints, then advances the index until it leaves the range 0 to TotalLineCount - 1. In
 * serpentine mode the direction alternates from line to line.
 */
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface.Command;

namespace WelveVex.ScanDevice.EC1000.Job
{
    internal abstract class RasterLineProvider
    {
        private RasterScanCommand rasterScanCommand;
        private int scanLineIndex;  // start from 0 to totalLineCount - 1
        private bool serpentine;
        private bool backward;
        private bool lastLineIsBackward;
        private bool thisLineIsBackward;

        /// <summary>
        /// Step added to scanLineIndex after each line: +1 when scanning starts at index 0, -1 when
        /// it starts at the last index.
        /// </summary>
        private int lineIncrement;
        private int lineCount; // number of line in a laser move
        private int totalLineCount;
        private int lineLength;
        private Point3D startPoint;
        private Point3D endPoint;
        private ushort[] lineData;
        private float[] pixelPositionLineData;
        /// <summary>
        /// Distance between neighbouring lines along X and along Y, set by Initialize so that the
        /// lines span the full Width or Height.
        /// </summary>
        private float dx;
        private float dy;

        public bool CallBeforeRasterLineFunction
        {
            get
            {
                // Counts lines from the end where the scan starts and is true on the first line
                // and every lineCount-th line after it. Example: a descending scan with
                // TotalLineCount 10 and lineCount 5 gives positions 0 and 5 at indices 9 and 4, so
                // both are true.
                return (lineIncrement == 1 ? scanLineIndex : totalLineCount - 1 - scanLineIndex) % lineCount == 0;
            }
        }

        protected bool ThisLineIsBackward
        {
            get
            {
                return thisLineIsBackward;
            }
        }
        protected bool LastLineIsBackward
        {
            get
            {
                return lastLineIsBackward;
            }
        }
        public bool IsCurrentLineIsBackward
        {
            get
            {
                return thisLineIsBackward;
            }
        }

        protected RasterScanCommand RasterScanCommand
        {
            get
            {
                return rasterScanCommand;
            }
        }
        public int TotalLineCount
        {
            get
            {
                return totalLineCount;
            }
            set
            {
                totalLineCount = value;
            }
        }
        public int LineLength
        {
            get
            {
                return lineLength;
            }
            set
            {
                lineLength = value;
            }
        }
        public Point3D StartPoint
        {
            get { return startPoint; }
        }
        public Point3D EndPoint
        {
            get { return endPoint; }
        }
        public ushort[] LineData
        {
            get { return lineData; }
            protected set { lineData = value; }
        }
        public float[] PixelPositionLineData
        {
            get { return pixelPositionLineData; }
            protected set { pixelPositionLineData = value; }
        }
        public int ScanLineIndex
        {
            get { return scanLineIndex; }
            protected set { scanLineIndex = value; }
        }

        public RasterLineProvider(RasterScanCommand rasterScanCommand)
        {
            this.rasterScanCommand = rasterScanCommand;
            // Only Serpentine and Backward set a flag; any other pixel direction leaves both
            // false, so every line runs forward.
            serpentine = rasterScanCommand.PixelScanningDirection == PixelScanningDirection.Serpentine;
            backward = rasterScanCommand.PixelScanningDirection == PixelScanningDirection.Backward;
            startPoint = new Point3D();
            endPoint = new Point3D();
            PixelPositionLineData = null;
        }

        private void CalculateLineStartEnd()
        {
            switch (rasterScanCommand.RasterScanningDirection)
            {
                case RasterScanningDirection.TopToBottom:
                case RasterScanningDirection.BottomToTop:
                    // BottomToTop and TopToBottom share this: index 0 sits at the far Y edge, so with
                    // TotalLineCount 5 and lineCount 5, index 0 gives Location.Y + 4*dy.
                    var currentY = rasterScanCommand.Location.Y + dy * ((TotalLineCount - 1 - scanLineIndex) % lineCount);
                    if (thisLineIsBackward)
                    {
                        StartPoint.Copy(rasterScanCommand.Location.X + rasterScanCommand.Width, currentY,
                            rasterScanCommand.Location.Z);
                        EndPoint.Copy(rasterScanCommand.Location.X, currentY, rasterScanCommand.Location.Z);
                    }
                    else
                    {
                        StartPoint.Copy(rasterScanCommand.Location.X, currentY, rasterScanCommand.Location.Z);
                        EndPoint.Copy(rasterScanCommand.Location.X + rasterScanCommand.Width, currentY, rasterScanCommand.Location.Z);
                    }

                    break;
                default:
                    // Lines scanned left to right or right to left are columns, and X repeats
                    // every lineCount lines: with lineCount 5, index 7 sits at Location.X + 2*dx.
                    // A forward column runs from the top edge Y + Height down to Y.
                    var currentX = rasterScanCommand.Location.X + dx * (scanLineIndex % lineCount);
                    if (thisLineIsBackward)
                    {
                        StartPoint.Copy(currentX, rasterScanCommand.Location.Y, rasterScanCommand.Location.Z);
                        EndPoint.Copy(currentX, rasterScanCommand.Location.Y + rasterScanCommand.Height, rasterScanCommand.Location.Z);
                    }
                    else
                    {
                        StartPoint.Copy(currentX, rasterScanCommand.Location.Y + rasterScanCommand.Height, rasterScanCommand.Location.Z);
                        EndPoint.Copy(currentX, rasterScanCommand.Location.Y, rasterScanCommand.Location.Z);
                    }
                    break;
            }
        }

        private void RotateAndShiftLineStartEnd()
        {
            // Shifts both endpoints by half a pixel in Y before rotating; at 10 dots per unit this
            // adds 0.05.
            if (rasterScanCommand.AdjustPercPixelAlignment)
            {
                float halfPixelWidth = 0.5f / rasterScanCommand.DotsPerUnitLengthHorizontal;
                startPoint.Y += halfPixelWidth;
                endPoint.Y += halfPixelWidth;
            }
            // Rotation about the command's Location happens before the line offset, so the offset
            // is applied in unrotated device axes.
            startPoint.Rotate(rasterScanCommand.Angle, rasterScanCommand.Location);
            endPoint.Rotate(rasterScanCommand.Angle, rasterScanCommand.Location);
            // Backward lines have the offset subtracted and forward lines have it added, so the
            // two directions are displaced in opposite ways.
            if (thisLineIsBackward)
            {
                StartPoint.X -= rasterScanCommand.RasterLineOffsetX;
                StartPoint.Y -= rasterScanCommand.RasterLineOffsetY;
                EndPoint.X -= rasterScanCommand.RasterLineOffsetX;
                EndPoint.Y -= rasterScanCommand.RasterLineOffsetY;
            }
            else
            {
                StartPoint.X += rasterScanCommand.RasterLineOffsetX;
                StartPoint.Y += rasterScanCommand.RasterLineOffsetY;
                EndPoint.X += rasterScanCommand.RasterLineOffsetX;
                EndPoint.Y += rasterScanCommand.RasterLineOffsetY;
            }
        }
        /// <summary>
        /// Must run after TotalLineCount and LineLength are set, since it reads both to size
        /// LineData and to place the first index.
        /// </summary>
        public void Initialize()
        {
            switch (rasterScanCommand.RasterScanningDirection)
            {
                case RasterScanningDirection.TopToBottom:
                case RasterScanningDirection.LeftToRight:
                    this.scanLineIndex = 0;
                    lineIncrement = 1;
                    break;
                case RasterScanningDirection.BottomToTop:
                case RasterScanningDirection.RightToLeft:
                    this.scanLineIndex = totalLineCount - 1;
                    lineIncrement = -1;
                    break;
            }
            if (lineIncrement == 1)
                ScanLineIndex = 0;
            else
                ScanLineIndex = TotalLineCount - 1;
            // A single line gets zero spacing, which avoids dividing by zero. Otherwise Height 9
            // over 10 lines, for example, gives dy 1 and puts the last line at Location.Y + 9.
            if (totalLineCount == 1)
            {
                this.dx = 0;
                this.dy = 0;
            }
            else
            {
                this.dx = rasterScanCommand.Width / (totalLineCount - 1);
                this.dy = rasterScanCommand.Height / (totalLineCount - 1);
            }

            // In non-progressive mode, positions restart every LineCount lines through the modulo
            // in CalculateLineStartEnd and CallBeforeRasterLineFunction; otherwise a single group
            // covers every line.
            this.lineCount = rasterScanCommand.EnableNonProgressiveMode ? rasterScanCommand.LineCount : TotalLineCount;
            LineData = new ushort[this.LineLength];
            // Starting from false makes the first serpentine line backward, the second forward,
            // and so on.
            lastLineIsBackward = false;
        }
        public bool GetRasterDataAndMoveNext()
        {
            if (scanLineIndex < 0 || scanLineIndex > TotalLineCount - 1)
                return false;
            // Direction must be fixed first because both the endpoint and pixel calculations read
            // it. The index advances only after the subclass has read the current ScanLineIndex.
            thisLineIsBackward = backward || (serpentine && !lastLineIsBackward);
            CalculateLineStartEnd();
            CalculateRasterLineData();
            RotateAndShiftLineStartEnd();
            scanLineIndex = scanLineIndex + lineIncrement;
            // Recording this line's direction is what makes serpentine mode alternate on the next
            // call.
            lastLineIsBackward = thisLineIsBackward;

            return true;
        }
        /// <summary>
        /// Fills LineData for the current index without computing endpoints, advancing the index or
        /// updating lastLineIsBackward; NextScanLine does the advancing separately.
        /// </summary>
        public bool GetRasterLineData()
        {
            if (scanLineIndex < 0 || scanLineIndex > TotalLineCount - 1)
                return false;
            thisLineIsBackward = backward || (serpentine && !lastLineIsBackward);
            CalculateRasterLineData();
            return true;
        }

        public void NextScanLine()
        {
            scanLineIndex += lineIncrement;
        }
        /// <summary>
        /// Called with ScanLineIndex still on the current line and ThisLineIsBackward already set;
        /// must fill LineData for that line.
        /// </summary>
        protected abstract void CalculateRasterLineData();
    }
}
