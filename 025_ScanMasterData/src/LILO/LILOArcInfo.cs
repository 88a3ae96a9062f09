/*
 * Holds the arc form of a lead-in/lead-out setting: a sweep direction flag, a lead length for the
 * start and for the end, and an arc radius for each end. It plugs into the LILOShapeInfo base, so
 * LILOUserInputInfo and LILOProperties can create it from a LILOType.Arc tag and then serialize,
 * copy and compare it without knowing the concrete class.
 */
using IxtadorFramework = Ixtador.Framework;
using Ixtador.Framework.Shapes;
using System.IO;

namespace ScanMaster.Data.LILO
{
    public class LILOArcInfo : LILOShapeInfo
    {
        bool positiveSweep;
        float startArcRadius;
        float endArcRadius;
        float startLILOLength;
        float endLILOLength;
        public bool PositiveSweep
        {
            get { return positiveSweep; }
            set { positiveSweep = value; }
        }

        public float StartLILOLength
        {
            get { return startLILOLength; }
            set { startLILOLength = value; }
        }

        public float EndLILOLength
        {
            get { return endLILOLength; }
            set { endLILOLength = value; }
        }

        public LILOArcInfo()
        {
        }

        public float StartArcRadius
        {
            get { return startArcRadius; }
            set { startArcRadius = value; }
        }

        public float EndArcRadius
        {
            get { return endArcRadius; }
            set { endArcRadius = value; }
        }

        public override LILOType ShapeType
        {
            get { return LILOType.Arc; }
        }

        /// <summary>
        /// Writes 17 bytes: one byte for the flag, then four floats. Deserialize reads them back in
        /// exactly this order, so the two methods must change together. The version argument is not
        /// consulted.
        /// </summary>
        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            writer.Write(positiveSweep);
            writer.Write(startLILOLength);
            writer.Write(endLILOLength);
            writer.Write(startArcRadius);
            writer.Write(endArcRadius);
        }

        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            positiveSweep = reader.ReadBoolean();
            startLILOLength = reader.ReadSingle();
            endLILOLength = reader.ReadSingle();
            startArcRadius = reader.ReadSingle();
            endArcRadius = reader.ReadSingle();
        }

        /// <summary>
        /// The cast throws InvalidCastException unless source is an arc. The callers shown build
        /// the target from the source's ShapeType first, so the two types match.
        /// </summary>
        public override void Copy(LILOShapeInfo source)
        {
            LILOArcInfo sourceArcInfo = (LILOArcInfo)source;
            this.PositiveSweep = sourceArcInfo.PositiveSweep;
            this.StartLILOLength = sourceArcInfo.StartLILOLength;
            this.EndLILOLength = sourceArcInfo.EndLILOLength;
            this.startArcRadius = sourceArcInfo.startArcRadius;
            this.endArcRadius = sourceArcInfo.endArcRadius;
        }

        /// <summary>
        /// Uses exact float equality, so 1.0f and 1.0000001f count as different.
        /// LILOShapeInfo.Equals calls this only after checking that both ShapeType values are
        /// equal, so the cast holds there.
        /// </summary>
        public override bool IsInfoEquals(LILOShapeInfo info)
        {
            bool isEqual = false;
            LILOArcInfo arcInfo = (LILOArcInfo)info;

            if (StartLILOLength == arcInfo.StartLILOLength && PositiveSweep == arcInfo.PositiveSweep
                && EndLILOLength == arcInfo.EndLILOLength
                && StartArcRadius == arcInfo.StartArcRadius && EndArcRadius == arcInfo.EndArcRadius)
            {
                isEqual = true;
            }

            return isEqual;
        }
    }
}
