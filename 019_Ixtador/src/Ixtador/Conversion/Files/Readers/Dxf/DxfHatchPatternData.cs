/*
 * Describes one line of a hatch pattern definition: its angle, base point, X and Y offsets, and
 * dash lengths. DxfHatch.Clone rebuilds instances of this class field by field.
 */
using Ixtador.Framework.Shapes;
using System.Collections;
using System.Collections.Generic;

namespace Ixtador.Conversion.Files.Readers.Dxf
{
    internal sealed class DxfHatchPatternData
    {
        private double patternLineAngle;
        private IxtadorPoint basePoints;
        private float offsetX;
        private float offsetY;
        private IList<double> dashLength;
        private int numberOfDashLengthItems;
        /// <summary>
        /// Leaves BasePoints and DashLength null until they are set.
        /// </summary>
        public DxfHatchPatternData()
        {

        }

        public double PatternLineAngle
        {
            get { return patternLineAngle; }
            set { patternLineAngle = value; }
        }
        public IxtadorPoint BasePoints
        {
            get { return basePoints; }
            set { basePoints = value; }
        }
        public float OffsetX
        {
            get { return offsetX; }
            set { offsetX = value; }
        }
        public float OffsetY
        {
            get { return offsetY; }
            set { offsetY = value; }
        }
        public IList<double> DashLength
        {
            get { return dashLength; }
        }
        /// <summary>
        /// This count is kept separately from DashLength and is never checked against the list's
        /// Count.
        /// </summary>
        public int NumberOfDashLengthItems
        {
            get { return numberOfDashLengthItems; }
            set { numberOfDashLengthItems = value; }
        }

        /// <summary>
        /// Stores the given list rather than a copy, so a hatch clone built through this method
        /// shares it.
        /// </summary>
        public void SetLDashLength(IList<double> dashLength)
        {
            this.dashLength = dashLength;
        }
    }
}
