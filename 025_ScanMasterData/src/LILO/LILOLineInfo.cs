/*
 * Holds the straight-line form of a lead-in/lead-out setting: an angle and a lead length for each
 * end. LILOUserInputInfo creates it as the default lead shape. It passes through the LILOShapeInfo
 * base for serialization, copying and comparison, and is chosen by the LILOType.Line tag.
 */
using Ixtador.Framework.Shapes;
using IxtadorFramework = Ixtador.Framework;
using System.IO;

namespace ScanMaster.Data.LILO
{
    public class LILOLineInfo : LILOShapeInfo
    {
        float startPointAngle;
        float endPointAngle;
        float startLILOLength;
        float endLILOLength;

        public float StartPointAngle
        {
            get { return startPointAngle; }
            set { startPointAngle = value; }
        }

        public float EndPointAngle
        {
            get { return endPointAngle; }
            set { endPointAngle = value; }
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

        public LILOLineInfo()
        { }

        public override LILOType ShapeType
        {
            get { return LILOType.Line; }
        }

        /// <summary>
        /// Writes four floats, 16 bytes in all, in the order start angle, end angle, start length,
        /// end length. Deserialize must read them in the same order, and neither method uses its
        /// version argument.
        /// </summary>
        public override void Serialize(System.IO.BinaryWriter writer, float serializeVersion)
        {
            writer.Write(startPointAngle);
            writer.Write(endPointAngle);
            writer.Write(startLILOLength);
            writer.Write(endLILOLength);
        }

        public override void Deserialize(System.IO.BinaryReader reader, float deserializeVersion)
        {
            startPointAngle = reader.ReadSingle();
            endPointAngle = reader.ReadSingle();
            startLILOLength = reader.ReadSingle();
            endLILOLength = reader.ReadSingle();
        }

        /// <summary>
        /// Throws InvalidCastException if source is not a line info. The callers shown create the
        /// target from source.ShapeType, so the types agree.
        /// </summary>
        public override void Copy(LILOShapeInfo source)
        {
            LILOLineInfo sourceLineInfo = (LILOLineInfo)source;
            this.StartPointAngle = sourceLineInfo.StartPointAngle;
            this.EndPointAngle = sourceLineInfo.EndPointAngle;
            this.StartLILOLength = sourceLineInfo.StartLILOLength;
            this.EndLILOLength = sourceLineInfo.EndLILOLength;
        }

        /// <summary>
        /// Compares all four values with exact float equality. LILOShapeInfo.Equals reaches this
        /// only when both ShapeType values are Line.
        /// </summary>
        public override bool IsInfoEquals(LILOShapeInfo info)
        {
            bool isEqual = false;
            LILOLineInfo lineInfo = (LILOLineInfo)info;

            if (StartLILOLength == lineInfo.StartLILOLength && StartPointAngle == lineInfo.StartPointAngle
                && EndLILOLength == lineInfo.EndLILOLength && EndPointAngle == lineInfo.EndPointAngle)
            {
                isEqual = true;
            }

            return isEqual;
        }
    }
}
