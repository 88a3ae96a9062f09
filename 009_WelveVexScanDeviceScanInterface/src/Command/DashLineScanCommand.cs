/*
 * Describes a dashed straight segment from a start point to an end point, with dash and gap
 * lengths, and copies it to and from a binary stream. Serialize and Deserialize share one fixed
 * layout of eight 4-byte floats: start X, Y, Z, end X, Y, Z, dash length, then space length. The
 * two methods have to keep the same order, and the version argument is not consulted.
 */
using WelveVex.ScanDevice.Base;
using System.IO;

namespace WelveVex.ScanDevice.ScanInterface.Command
{
    public class DashLineScanCommand : ScanCommand
    {
        #region private fields
        private Point3D startPoint;
        private Point3D endpoint;
        private float dashLength;
        private float spaceLength;
        #endregion

        #region constructor methods
        /// <summary>
        /// Both points are created up front because Deserialize assigns their coordinates one at a
        /// time instead of building new points.
        /// </summary>
        public DashLineScanCommand()
        {
            startPoint = new Point3D();
            endpoint = new Point3D();
        }
        #endregion

        #region overriden methods
        public override ScanCommandType ScanCommandType
        {
            get
            {
                return ScanCommandType.DashLine;
            }
        }
        #endregion

        #region public  methods
        /// <summary>
        /// Reads exactly 32 bytes, eight floats, for every version. If the stream holds fewer,
        /// BinaryReader throws partway through, and the fields read before that point have already
        /// been overwritten.
        /// </summary>
        public override void Deserialize(BinaryReader reader, float version)
        {
            startPoint.X = reader.ReadSingle();
            startPoint.Y = reader.ReadSingle();
            startPoint.Z = reader.ReadSingle();
            endpoint.X = reader.ReadSingle();
            endpoint.Y = reader.ReadSingle();
            endpoint.Z = reader.ReadSingle();
            dashLength = reader.ReadSingle();
            spaceLength = reader.ReadSingle();
        }

        public override void Serialize(BinaryWriter writer)
        {
            writer.Write(startPoint.X);
            writer.Write(startPoint.Y);
            writer.Write(startPoint.Z);
            writer.Write(endpoint.X);
            writer.Write(endpoint.Y);
            writer.Write(endpoint.Z);
            writer.Write(dashLength);
            writer.Write(spaceLength);
        }
        #endregion

        #region properties

        public Point3D StartPoint
        {
            get
            {
                return startPoint;
            }
            set
            {
                startPoint = value;
            }
        }
        public Point3D Endpoint
        {
            get
            {
                return endpoint;
            }
            set
            {
                endpoint = value;
            }
        }
        public float DashLength
        {
            get
            {
                return dashLength;
            }
            set
            {
                dashLength = value;
            }
        }
        public float SpaceLength
        {
            get
            {
                return spaceLength;
            }
            set
            {
                spaceLength = value;
            }
        }
        #endregion
    }
}
