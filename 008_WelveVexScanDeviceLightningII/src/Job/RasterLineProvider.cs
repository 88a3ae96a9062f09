/*
 * Walks the raster lines of a scan command one at a time, giving each line's pixel values, start
 * and end points and direction; subclasses fill LineData in CalculateRasterLineData.
 * TotalLineCount and LineLength must be set before Initialize, which picks the start index and
 * step from the scanning direction. Initialize also spaces the lines evenly over the area and
 * allocates the line buffer. Callers then alternate NextRasterLineIsValid with MoveNext or
 * NextScanLine; only MoveNext computes geometry and records the direction used for serpentine
 * scanning.
 */
using System;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface.Command;

namespace WelveVex.ScanDevice.LightningII.Job
{
    internal abstract class RasterLineProvider
    {
        private RasterScanCommand rasterScanCommand;
        private int scanLineIndex;
        private bool serpentine;
        private bool backward;
        private bool lastLineIsBackward;
        private bool thisLineIsBackward;

        private int lineIncrement;
        private int lineCount;
        private int totalLineCount;
        private int lineLength;

        private Point3D startPoint;
        private Point3D endPoint;

        private ushort[] lineData;
        private float[] pixelPositionLineData;

        private float dx;
        private float dy;
        /// <summary>
        /// True at the first line of each group of lineCount lines, counted in scan order; with
        /// non-progressive mode off lineCount equals the total, so only the first line qualifies.
        /// It reads scanLineIndex as it stands, which MoveNext has already advanced.
        /// </summary>
        public bool CallBeforeRasterLineFunction
        {
            get
            {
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
            get
            {
                return startPoint;
            }
        }

        public Point3D EndPoint
        {
            get
            {
                return endPoint;
            }
        }

        public ushort[] LineData
        {
            get
            {
                return lineData;
            }
            protected set
            {
                lineData = value;
            }
        }

        public float[] PixelPositionLineData
        {
            get
            {
                return pixelPositionLineData;
            }
            protected set
            {
                pixelPositionLineData = value;
            }
        }

        public int ScanLineIndex
        {
            get
            {
                return scanLineIndex;
            }
            protected set
            {
                scanLineIndex = value;
            }
        }
        public RasterLineProvider(RasterScanCommand rasterScanCommand)
        {
            this.rasterScanCommand = rasterScanCommand;
            this.serpentine = rasterScanCommand.PixelScanningDirection == PixelScanningDirection.Serpentine;
            this.backward = rasterScanCommand.PixelScanningDirection == PixelScanningDirection.Backward;
            this.startPoint = new Point3D();
            this.endPoint = new Point3D();
            PixelPositionLineData = null;
        }

        /// <summary>
        /// Places the unrotated line on the area's grid. For X directions lines run horizontally
        /// with Y counted down from the top: 5 lines over height 4 give dy 1, so index 0 sits at Y
        /// + 4 and index 4 at Y. For Y directions X counts up from the left, and forward lines run
        /// from top to bottom. The modulo by lineCount wraps positions in non-progressive mode, and
        /// backward lines swap start and end.
        /// </summary>
        private void CalculateLineStartEnd()
        {
            if (rasterScanCommand.RasterScanningDirection == RasterScanningDirection.NegX ||
                   rasterScanCommand.RasterScanningDirection == RasterScanningDirection.X)
            {
                var scanlineStartY = rasterScanCommand.Location.Y + dy * ((TotalLineCount - 1 - scanLineIndex) % lineCount);
                if (thisLineIsBackward)
                {
                    this.StartPoint.Copy(rasterScanCommand.Location.X + rasterScanCommand.Width, scanlineStartY, rasterScanCommand.Location.Z);
                    this.EndPoint.Copy(rasterScanCommand.Location.X, scanlineStartY, rasterScanCommand.Location.Z);
                }
                else
                {
                    this.StartPoint.Copy(rasterScanCommand.Location.X, scanlineStartY, rasterScanCommand.Location.Z);
                    this.EndPoint.Copy(rasterScanCommand.Location.X + rasterScanCommand.Width, scanlineStartY, rasterScanCommand.Location.Z);
                }
            }
            else
            {
                var scanlineStartX = rasterScanCommand.Location.X + dx * (scanLineIndex % lineCount);

                if (thisLineIsBackward)
                {
                    this.StartPoint.Copy(scanlineStartX, rasterScanCommand.Location.Y, rasterScanCommand.Location.Z);
                    this.EndPoint.Copy(scanlineStartX, rasterScanCommand.Location.Y + rasterScanCommand.Height, rasterScanCommand.Location.Z);
                }
                else
                {
                    this.StartPoint.Copy(scanlineStartX, rasterScanCommand.Location.Y + rasterScanCommand.Height, rasterScanCommand.Location.Z);
                    this.EndPoint.Copy(scanlineStartX, rasterScanCommand.Location.Y, rasterScanCommand.Location.Z);
                }
            }
        }

        /// <summary>
        /// Rotates both points about Location by Angle, then applies the line offset, subtracted
        /// for backward lines so the two directions are shifted opposite ways.
        /// </summary>
        private void RotateAndShiftLineStartEnd()
        {
            this.StartPoint.Rotate(rasterScanCommand.Angle, rasterScanCommand.Location);
            this.EndPoint.Rotate(rasterScanCommand.Angle, rasterScanCommand.Location);

            if (thisLineIsBackward)
            {
                this.StartPoint.X -= rasterScanCommand.RasterLineOffsetX;
                this.StartPoint.Y -= rasterScanCommand.RasterLineOffsetY;
                this.EndPoint.X -= rasterScanCommand.RasterLineOffsetX;
                this.EndPoint.Y -= rasterScanCommand.RasterLineOffsetY;
            }
            else
            {
                this.StartPoint.X += rasterScanCommand.RasterLineOffsetX;
                this.StartPoint.Y += rasterScanCommand.RasterLineOffsetY;
                this.EndPoint.X += rasterScanCommand.RasterLineOffsetX;
                this.EndPoint.Y += rasterScanCommand.RasterLineOffsetY;
            }
        }
        public void Initialize()
        {
            switch (rasterScanCommand.RasterScanningDirection)
            {
                case RasterScanningDirection.X:
                case RasterScanningDirection.Y:
                    this.scanLineIndex = 0;
                    this.lineIncrement = 1;
                    break;
                case RasterScanningDirection.NegX:
                case RasterScanningDirection.NegY:
                    this.scanLineIndex = totalLineCount - 1;
                    this.lineIncrement = -1;
                    break;
            }
            if (lineIncrement == 1)
            {
                this.ScanLineIndex = 0;
            }
            else
            {
                this.ScanLineIndex = TotalLineCount - 1;
            }
            // The spacing is divided over totalLineCount - 1 gaps (at least one), so the first and
            // last lines sit on the edges of the area.
            var gapCount = totalLineCount > 1 ? totalLineCount - 1 : 1;
            this.dx = rasterScanCommand.Width / gapCount;
            this.dy = rasterScanCommand.Height / gapCount;
            this.lineCount = rasterScanCommand.EnableNonProgressiveMode ? rasterScanCommand.LineCount : TotalLineCount;
            this.LineData = new ushort[LineLength];
            lastLineIsBackward = false;
        }

        /// <summary>
        /// Direction is set first because CalculateLineStartEnd uses it; data is computed before
        /// rotation, and the index advances last. Returns false without changing state once the
        /// index is out of range.
        /// </summary>
        public bool MoveNext()
        {
            if (scanLineIndex < 0 || scanLineIndex > TotalLineCount - 1)
            {
                return false;
            }
            // Backward mode makes every line backward. Serpentine flips relative to the last line
            // passed through MoveNext, so the first line is backward and skipped empty lines do
            // not change the alternation.
            thisLineIsBackward = backward || (serpentine && !lastLineIsBackward);

            CalculateLineStartEnd();

            CalculateRasterLineData();

            RotateAndShiftLineStartEnd();

            scanLineIndex += lineIncrement;

            lastLineIsBackward = thisLineIsBackward;

            return true;
        }

        /// <summary>
        /// Computes the current line's data without advancing or moving the end points, then remaps
        /// every value through the energy profile, clamped to index 255 and scaled to 0..255, so a
        /// line whose values all map to zero counts as empty.
        /// </summary>
        public bool NextRasterLineIsValid()
        {
            if (scanLineIndex < 0 || scanLineIndex > TotalLineCount - 1)
            {
                return false;
            }

            thisLineIsBackward = backward || (serpentine && !lastLineIsBackward);

            CalculateRasterLineData();

            var profile = rasterScanCommand.GetEnergyProfile();

            for (var i = 0; i < LineData.Length; i++)
            {
                LineData[i] = (ushort)((profile[(int)Math.Min(255, (int)LineData[i])]) * 255.0f);
            }
            return true;
        }

        /// <summary>
        /// Skips one line in scan order, leaving the direction state as it is.
        /// </summary>
        public void NextScanLine()
        {
            scanLineIndex += lineIncrement;
        }

        /// <summary>
        /// Fills LineData for scanLineIndex; both callers set ThisLineIsBackward before calling it.
        /// </summary>
        protected abstract void CalculateRasterLineData();
    }
}
