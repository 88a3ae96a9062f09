using WelveVex.ScanDevice.Base;
using System.IO;

namespace WelveVex.ScanDevice.ScanInterface.Command
{
    /// <summary>
    /// Represents the command for line draw operation
    /// </summary>
    public class LineScanCommand : ScanCommand
    {
        private Point3D startPoint;
        private Point3D endpoint;

        /// <summary>
        /// Gets or sets the start point
        /// </summary>
        public Point3D StartPoint
        {
            get
            {
                return this.startPoint;
            }
            set
            {
                this.startPoint = value;
            }
        }

        /// <summary>
        /// Gets or sets the end point
        /// </summary>
        public Point3D Endpoint
        {
            get
            {
                return this.endpoint;
            }
            set
            {
                this.endpoint = value;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public LineScanCommand()
        {
            // Both points exist from construction so Deserialize can set their coordinates
            // directly.
            this.startPoint = new Point3D();
            this.endpoint = new Point3D();
        }

        /// <summary>
        /// Gets the command type
        /// </summary>
        public override ScanCommandType ScanCommandType
        {
            get
            {
                return ScanCommandType.Line;
            }
        }

        /// <summary>
        /// Deserializes the command from input reader
        /// </summary>
        public override void Deserialize(BinaryReader reader, float version)
        {
            this.startPoint.X = reader.ReadSingle();
            this.startPoint.Y = reader.ReadSingle();
            this.startPoint.Z = reader.ReadSingle();
            this.endpoint.X = reader.ReadSingle();
            this.endpoint.Y = reader.ReadSingle();
            this.endpoint.Z = reader.ReadSingle();
        }

        /// <summary>
        /// Serializes the command to input writer
        /// </summary>
        public override void Serialize(BinaryWriter writer)
        {
            writer.Write(this.startPoint.X);
            writer.Write(this.startPoint.Y);
            writer.Write(this.startPoint.Z);
            writer.Write(this.endpoint.X);
            writer.Write(this.endpoint.Y);
            writer.Write(this.endpoint.Z);
        }
    }
}
