/*
 * Holds the running state of an Excellon drill-file read: units, zero notation, reading mode, a
 * unit conversion factor, offsets, current coordinates, feed rate and the tool list. A parser sets
 * these properties as commands arrive. The units setter and the offset setters carry logic, while
 * the rest store values as given. The reading mode must be set before the offsets, because it
 * decides whether an offset replaces or adds to the stored value.
 */
namespace Ixtador.Conversion.Files.Readers.DrillFile
{
    using System.Collections.Generic;
    using App.Fonts;

    public sealed class ExcellonStatusInfo
    {
        private LockState excellonZeroSupression;
        private SelectionState inchesModel;
        private ClosureState readingModel;
        private float excellonDecimalFormat;
        private SideKind filesNotation;
        private List<ToolInformation> toolList;
        private ToolInformation currentTool;
        private float xAxisOffset;
        private float yAxisOffset;
        private float coordinateX;
        private float coordinateY;
        private float coordinateZ;
        private float feedRate;

        public ExcellonStatusInfo()
        {
            this.excellonZeroSupression = LockState.Unlocked;
            this.inchesModel = SelectionState.Unselected;
            this.readingModel = ClosureState.Open;
            // The factor starts at 100 while the units are Unselected, and CheckModifyStandard
            // resets it to this same value.
            this.excellonDecimalFormat = 100.0f;
            this.xAxisOffset = 0.0f;
            this.yAxisOffset = 0.0f;
            this.filesNotation = SideKind.Left;
            this.coordinateX = 0.0f;
            this.coordinateY = 0.0f;
            this.coordinateZ = 0.0f;
            this.feedRate = 0.0f;
            this.toolList = new List<ToolInformation>();
        }

        internal LockState ZerosNotation
        {
            get { return this.excellonZeroSupression; }
            set { this.excellonZeroSupression = value; }
        }

        internal SelectionState InchesMillimeters
        {
            get { return this.inchesModel; }
            // Setting the units to or from Unselected recomputes StandRelatedUnitToMilsConverter,
            // so any value assigned to that property beforehand is rescaled or overwritten here.
            set
            {
                bool wasUnselected = this.inchesModel == SelectionState.Unselected;
                this.inchesModel = value;
                // Going from Unselected to a selected value, or to Unselected from any value,
                // triggers the recompute; switching between two selected values does not.
                if (wasUnselected || value == SelectionState.Unselected)
                {
                    this.CheckModifyStandard();
                }
            }
        }

        internal ClosureState ReadingAbsoluteIncrementalModel
        {
            get { return this.readingModel; }
            set { this.readingModel = value; }
        }

        internal float StandRelatedUnitToMilsConverter
        {
            get { return this.excellonDecimalFormat; }
            set { this.excellonDecimalFormat = value; }
        }

        internal float OffsetX
        {
            get { return this.xAxisOffset; }
            set
            {
                // When the reading mode is Open, each assignment replaces the offset; otherwise it
                // is added, so with an offset of 2, assigning 3 gives 5.
                if (this.ReadingAbsoluteIncrementalModel == ClosureState.Open)
                {
                    this.xAxisOffset = value;
                }
                else
                {
                    this.xAxisOffset += value;
                }
            }
        }

        internal float OffsetY
        {
            get { return this.yAxisOffset; }
            set
            {
                // Same rule as OffsetX, applied to the Y offset.
                if (this.ReadingAbsoluteIncrementalModel == ClosureState.Open)
                {
                    this.yAxisOffset = value;
                }
                else
                {
                    this.yAxisOffset += value;
                }
            }
        }

        internal SideKind FilesNotation
        {
            get { return this.filesNotation; }
            set { this.filesNotation = value; }
        }

        internal float CoordinateX
        {
            get { return this.coordinateX; }
            set { this.coordinateX = value; }
        }

        internal float CoordinateY
        {
            get { return this.coordinateY; }
            set { this.coordinateY = value; }
        }

        internal float CoordinateZ
        {
            get { return this.coordinateZ; }
            set { this.coordinateZ = value; }
        }

        internal float FeedRate
        {
            get { return this.feedRate; }
            set { this.feedRate = value; }
        }

        /// <summary>
        /// CurrentTool stays null until a tool is assigned.
        /// </summary>
        internal ToolInformation CurrentTool
        {
            get { return this.currentTool; }
            set { this.currentTool = value; }
        }

        internal List<ToolInformation> ToolList
        {
            get { return this.toolList; }
            // The getter returns the live list and the setter replaces it by reference, so callers
            // share whichever list is stored.
            set { this.toolList = value; }
        }

        /// <summary>
        /// Each call while a selected state is set multiplies the current factor; the units setter
        /// only calls it when leaving or entering Unselected.
        /// </summary>
        private void CheckModifyStandard()
        {
            if (this.inchesModel == SelectionState.Unselected)
            {
                this.excellonDecimalFormat = 100.0f;
            }
            else
            {
                // The product is computed in double and truncated to an integer, so 100 becomes
                // 2540, while 3.3 becomes 83 rather than 83.82.
                this.excellonDecimalFormat = (int)(this.excellonDecimalFormat * 25.4);
            }
        }
    }
}
