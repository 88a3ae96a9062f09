/*
 * Describes a circle by its center, its radius and the largest allowed deviation when it is broken
 * into segments. It is stored as five 4-byte floats: center X, Y, Z, radius, then that error
 * bound. The version argument is ignored, so every record uses the same 20-byte layout.
 */
using System.IO;
using WelveVex.ScanDevice.Base;

namespace WelveVex.ScanDevice.ScanInterface.Command
{
    public class PrecisionCircleScanCommand : ScanCommand
    {
        #region private fields
        private Point3D centerPoint;
        private float radius;
        private float maximumSegmentationError;
        #endregion

        #region properties
        public float Radius
        {
            get
            {
                return radius;
            }
            set
            {
                radius = value;
            }
        }

        public Point3D CenterPoint
        {
            get
            {
                return centerPoint;
            }
            set
            {
                centerPoint = value;
            }
        }
        public float MaximumSegmentationError
        {
            get
            {
                return maximumSegmentationError;
            }
            set
            {
                maximumSegmentationError = value;
            }
        }
        #endregion

        #region constructor methods
        /// <summary>
        /// The center is created here because Deserialize fills its coordinates in place rather
        /// than assigning a new point.
        /// </summary>
        public PrecisionCircleScanCommand()
        {
            centerPoint = new Point3D();
        }
        #endregion

        #region overriden methods
        public override ScanCommandType ScanCommandType
        {
            get
            {
                return ScanCommandType.PrecisionCircle;
            }
        }

        public override void Deserialize(BinaryReader reader, float version)
        {
            centerPoint.X = reader.ReadSingle();
            centerPoint.Y = reader.ReadSingle();
            centerPoint.Z = reader.ReadSingle();
            radius = reader.ReadSingle();
            maximumSegmentationError = reader.ReadSingle();
        }

        /// <summary>
        /// Writes in the same order Deserialize reads. Radius and the error bound are written as
        /// given, with no range check.
        /// </summary>
        public override void Serialize(BinaryWriter writer)
        {
            writer.Write(centerPoint.X);
            writer.Write(centerPoint.Y);
            writer.Write(centerPoint.Z);
            writer.Write(radius);
            writer.Write(maximumSegmentationError);
        }
        #endregion
    }
}
