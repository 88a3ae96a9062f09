/*
 * Stores a subpath index, a segment index, a float parameter value and a sweep flag for one end of
 * a lead. LILOProperties keeps one for the start and one for the end, and copies and serializes
 * them field by field.
 */
using IxtadorFramework = Ixtador.Framework;
using Ixtador.Framework.Shapes;
using System.IO;

namespace ScanMaster.Data.LILO
{
    public class LILOParameter
    {
        int segmentIndex;
        float parameterValue;
        int subpathIndex;
        bool positiveSweep;

        public int SegmentIndex
        {
            get { return segmentIndex; }
            set { segmentIndex = value; }
        }

        public float ParameterValue
        {
            get { return parameterValue; }
            set { parameterValue = value; }
        }

        public int SubpathIndex
        {
            get { return subpathIndex; }
            set { subpathIndex = value; }
        }

        public bool PositiveSweep
        {
            get { return positiveSweep; }
            set { positiveSweep = value; }
        }

        public void Copy(LILOParameter source)
        {
            this.segmentIndex = source.segmentIndex;
            this.parameterValue = source.parameterValue;
            this.subpathIndex = source.subpathIndex;
            this.positiveSweep = source.positiveSweep;
        }

        /// <summary>
        /// Writes 13 bytes: an int segment index, a float parameter, an int subpath index and a
        /// one-byte bool. Deserialize reads the same sequence, and neither method looks at its
        /// version argument.
        /// </summary>
        public void Serialize(System.IO.BinaryWriter writer, float serializeVersion)
        {
            writer.Write(this.segmentIndex);
            writer.Write(this.parameterValue);
            writer.Write(this.subpathIndex);
            writer.Write(this.positiveSweep);
        }

        public void Deserialize(System.IO.BinaryReader reader, float deserializeVersion)
        {
            this.segmentIndex = reader.ReadInt32();
            this.parameterValue = reader.ReadSingle();
            this.subpathIndex = reader.ReadInt32();
            this.positiveSweep = reader.ReadBoolean();
        }
    }
}
