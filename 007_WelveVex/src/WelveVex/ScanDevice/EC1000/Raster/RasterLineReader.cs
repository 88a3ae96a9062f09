/*
 * Shared line stepping for raster scans. Subclasses set LineCount and PixelsPerLine in their
 * constructors and fill PixelValues, and optionally PixelCorrections, in LoadLine. This class
 * walks the line index, decides each line's direction and computes its start and end points. Reset
 * must run before the first NextLine, because it sets the step, block size, spacing and
 * PixelValues buffer.
 */
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface.Command;

namespace WelveVex.ScanDevice.EC1000.Raster {
    internal abstract class RasterLineReader {
        private RasterScanCommand command;

        private int lineIndex;

        private bool alternateLines;

        private bool reverseLines;

        private bool previousReversed;

        private bool reversed;

        /// <summary>
        /// +1 or -1 per line, set by Reset from the raster direction.
        /// </summary>
        private int lineStep;

        /// <summary>
        /// Lines per block; positions and IsBlockStart repeat every linesPerBlock lines.
        /// </summary>
        private int linesPerBlock;

        private int lineCount;

        private int pixelsPerLine;

        private Point3D startPoint;

        private Point3D endPoint;

        private ushort[] pixelValues;

        private float[] pixelCorrections;

        private float lineSpacingX;

        private float lineSpacingY;

        protected abstract void LoadLine();

        public RasterLineReader(RasterScanCommand command) {
            this.command = command;
            // Serpentine scanning runs every second line backward; Backward reverses every line.
            alternateLines = command.PixelScanningDirection == PixelScanningDirection.Serpentine;
            reverseLines = command.PixelScanningDirection == PixelScanningDirection.Backward;
            startPoint = new Point3D();
            endPoint = new Point3D();
            PixelCorrections = null;
        }

        /// <summary>
        /// With blocks of 4 lines, indexes 0, 4 and 8 are block starts.
        /// </summary>
        public bool IsBlockStart => ((lineIndex % linesPerBlock) == 0);

        protected bool Reversed => reversed;

        protected bool PreviousReversed => previousReversed;

        public bool IsReversed => reversed;

        protected RasterScanCommand Command => command;

        public int LineCount {
            get => lineCount;
            set => lineCount = value;
        }

        public int PixelsPerLine {
            get => pixelsPerLine;
            set => pixelsPerLine = value;
        }

        public Point3D StartPoint => startPoint;

        public Point3D EndPoint => endPoint;

        public ushort[] PixelValues {
            get => pixelValues;
            protected set => pixelValues = value;
        }

        public float[] PixelCorrections {
            get => pixelCorrections;
            protected set => pixelCorrections = value;
        }

        public int LineIndex {
            get => lineIndex;
            protected set => lineIndex = value;
        }


        private void UpdateLinePoints() {
            
            float y;
            if (command.RasterScanningDirection == RasterScanningDirection.TopToBottom || command.RasterScanningDirection == RasterScanningDirection.BottomToTop) {
            y = command.Location.Y + lineSpacingY * ((LineCount - 1 - lineIndex) % linesPerBlock);
                if (reversed) {
                    startPoint.Copy(command.Location.X + (float)command.Width, y, command.Location.Z);
                    endPoint.Copy(command.Location.X, y, command.Location.Z);
                } else {
                    startPoint.Copy(command.Location.X, y, command.Location.Z);
                    endPoint.Copy(command.Location.X + (float)command.Width, y, command.Location.Z);
                }
            } else {
                // Column lines advance in x from Location.X; a forward column runs from Location.Y
                // + Height down to Location.Y.
                float x = command.Location.X + lineSpacingX * (lineIndex % linesPerBlock);
                if (reversed) {
                    startPoint.Copy(x, command.Location.Y, command.Location.Z);
                    endPoint.Copy(x, command.Location.Y + (float)command.Height, command.Location.Z);
                } else {
                    startPoint.Copy(x, command.Location.Y + (float)command.Height, command.Location.Z);
                    endPoint.Copy(x, command.Location.Y, command.Location.Z);
                }
            }
        }

        private void ApplyLineOffsets() {
            if (command.AdjustPercPixelAlignment) {
                // Half a pixel along Y; for example, 10 dots per unit gives 0.05.
                float halfPixel = 0.5f / command.DotsPerUnitLengthHorizontal;
                startPoint.Y += halfPixel;
                endPoint.Y += halfPixel;
            }

            // Rotation is about the command's Location and happens before the raster line offset,
            // so that offset is added in unrotated axes.
            startPoint.Rotate(command.Angle, command.Location);
            endPoint.Rotate(command.Angle, command.Location);
            if (reversed) {
                startPoint.X -= command.RasterLineOffsetX;
                startPoint.Y -= command.RasterLineOffsetY;
                endPoint.X -= command.RasterLineOffsetX;
                endPoint.Y -= command.RasterLineOffsetY;
            } else {
                startPoint.X += command.RasterLineOffsetX;
                startPoint.Y += command.RasterLineOffsetY;
                endPoint.X += command.RasterLineOffsetX;
                endPoint.Y += command.RasterLineOffsetY;
            }
        }


        public void Reset() {
            switch (command.RasterScanningDirection) {
                case RasterScanningDirection.LeftToRight:
                case RasterScanningDirection.TopToBottom:
                    lineIndex = 0;
                    lineStep = 1;
                    break;
                case RasterScanningDirection.BottomToTop:
                case RasterScanningDirection.RightToLeft:
                    // Bottom-to-top and right-to-left scans start from the last line and step
                    // toward 0.
                    lineIndex = lineCount - 1;
                    lineStep = -1;
                    break;
            }

            if (lineStep == 1) {
                LineIndex = 0;
            } else {
                LineIndex = LineCount - 1;
            }

            // With a single line there is no gap to divide by, so both spacings are 0.
            if (lineCount == 1) {
                lineSpacingX = 0f;
                lineSpacingY = 0f;
            } else {
                // Both spacings are computed, but only one is used, depending on whether lines run
                // horizontally or vertically.
                lineSpacingX = command.Width / (lineCount - 1);
                lineSpacingY = command.Height / (lineCount - 1);
            }

            // Non-progressive mode splits the lines into blocks of the command's LineCount;
            // otherwise one block holds every line.
            linesPerBlock = (command.EnableNonProgressiveMode ? command.LineCount : LineCount);
            // PixelValues is sized here, so PixelsPerLine must be set before Reset.
            PixelValues = new ushort[PixelsPerLine];
            // With Serpentine, this makes the first line after Reset run reversed.
            previousReversed = false;
        }

        /// <summary>
        /// Returns false once the index has stepped past either end. Points are computed before
        /// LoadLine and offsets after it, and the index advances last, so LoadLine sees the line
        /// being emitted.
        /// </summary>
        public bool NextLine() {
            if (lineIndex < 0 || lineIndex > LineCount - 1) {
                return false;
            }

            reversed = (reverseLines || (alternateLines && !previousReversed));
            UpdateLinePoints();
            this.LoadLine();
            ApplyLineOffsets();
            lineIndex += lineStep;
            previousReversed = reversed;
            return true;
        }

        /// <summary>
        /// Loads pixels for the current index without computing points, advancing or updating
        /// previousReversed, so a later NextLine on the same index picks the same direction.
        /// </summary>
        public bool LoadCurrentLine() {
            if (lineIndex < 0 || lineIndex > LineCount - 1) {
                return false;
            }

            reversed = (reverseLines || (alternateLines && !previousReversed));
            this.LoadLine();
            return true;
        }

        /// <summary>
        /// Advances without touching previousReversed, so a skipped line does not flip the
        /// serpentine direction.
        /// </summary>
        public void SkipLine() {
            lineIndex += lineStep;
        }
    }
}
