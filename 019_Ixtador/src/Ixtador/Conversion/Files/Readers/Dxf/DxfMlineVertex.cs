/*
 * Holds one MLINE vertex as plain settable values: a base point, a miter direction, a segment
 * direction and a list of offsets. DxfMline.ProcessMline places each line point at the base point
 * plus Offsets[k] along the miter angle, reading offsets in pairs at k and k+1 for even k.
 */
using System.Collections.Generic;

namespace Ixtador.Conversion.Files.Readers.Dxf
{
    /// <summary>
    /// Mline vertex.
    /// </summary>
    internal sealed class DxfMlineVertex
    {
        private double baseX;
        private double baseY;
        private double baseZ;
        /// <summary>
        /// DxfMline uses only the Atan2 angle of the Y and X parts, so the pair need not have unit
        /// length.
        /// </summary>
        private double miterDirectionX;
        private double miterDirectionY;
        private double segmentDirectionX;
        private double segmentDirectionY;
        /// <summary>
        /// DxfMline indexes this up to 2 * LinesCount - 1, so it must hold at least that many
        /// entries.
        /// </summary>
        private List<double> offsets;

        public double BaseX
        {
            get { return baseX; }
            set { baseX = value; }
        }

        public double BaseY
        {
            get { return baseY; }
            set { baseY = value; }
        }

        public double BaseZ
        {
            get { return baseZ; }
            set { baseZ = value; }
        }

        public double MiterDirectionX
        {
            get { return miterDirectionX; }
            set { miterDirectionX = value; }
        }

        public double MiterDirectionY
        {
            get { return miterDirectionY; }
            set { miterDirectionY = value; }
        }

        public double SegmentDirectionX
        {
            get { return segmentDirectionX; }
            set { segmentDirectionX = value; }
        }

        public double SegmentDirectionY
        {
            get { return segmentDirectionY; }
            set { segmentDirectionY = value; }
        }

        /// <summary>
        /// There is no setter, so callers fill the live list created by the constructor.
        /// </summary>
        public IList<double> Offsets
        {
            get { return offsets; }
        }

        public DxfMlineVertex()
        {
            offsets = new List<double>();
        }
    }
}
