using WelveVex.ScanDevice.Base;
using System.IO;

namespace WelveVex.ScanDevice.ScanInterface.Command
{
    /// <summary>
    /// Represents the command for elliptical arc draw operation
    /// </summary>
    public class EllipticalArcScanCommand : ScanCommand
    {
        private WelveVex.ScanDevice.Base.Point3D centerPoint;
        private float axisAngle;
        private float ratioMinorMajor;
        private float majorAxisLength;
        private float startAngle;
        private float sweepAngle;
        private float maximumSegmentationError;

        /// <summary>
        /// Gets or sets the axis angle
        /// </summary>
        public float AxisAngle
        {
            get
            {
                return this.axisAngle;
            }
            set
            {
                this.axisAngle = value;
            }
        }

        /// <summary>
        /// Gets or sets the  ratio minor major
        /// </summary>
        public float RatioMinorMajor
        {
            get
            {
                return this.ratioMinorMajor;
            }
            set
            {
                this.ratioMinorMajor = value;
            }
        }

        /// <summary>
        /// Gets or sets the  majorAxisLength
        /// </summary>
        public float MajorAxisLength
        {
            get
            {
                return this.majorAxisLength;
            }
            set
            {
                this.majorAxisLength = value;
            }
        }

        /// <summary>
        /// Gets or sets the  start angle
        /// </summary>
        public float StartAngle
        {
            get
            {
                return this.startAngle;
            }
            set
            {
                this.startAngle = value;
            }
        }

        /// <summary>
        /// Gets or sets the  sweepAngle
        /// </summary>
        public float SweepAngle
        {
            get
            {
                return this.sweepAngle;
            }
            set
            {
                this.sweepAngle = value;
            }
        }

        /// <summary>
        /// Gets or sets the  center point
        /// </summary>
        public WelveVex.ScanDevice.Base.Point3D CenterPoint
        {
            get
            {
                return this.centerPoint;
            }
            set
            {
                this.centerPoint = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum segmentation error
        /// </summary>
        public float MaximumSegmentationError
        {
            get
            {
                return maximumSegmentationError;
            }
            set
            {
                this.maximumSegmentationError = value;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public EllipticalArcScanCommand()
        {
            // The center point is created once and then filled in place by Deserialize, so callers
            // holding the CenterPoint reference see the loaded values.
            this.centerPoint = new Point3D();
        }

        /// <summary>
        /// Gets the command type
        /// </summary>
        public override ScanCommandType ScanCommandType
        {
            get
            {
                return ScanCommandType.EllipticalArc;
            }
        }

        /// <summary>
        /// Deserializes the command from input reader
        /// </summary>
        public override void Deserialize(BinaryReader reader, float version)
        {
            this.centerPoint.X = reader.ReadSingle();
            this.centerPoint.Y = reader.ReadSingle();
            this.centerPoint.Z = reader.ReadSingle();
            this.axisAngle = reader.ReadSingle();
            this.majorAxisLength = reader.ReadSingle();
            this.ratioMinorMajor = reader.ReadSingle();
            this.startAngle = reader.ReadSingle();
            this.sweepAngle = reader.ReadSingle();
            this.maximumSegmentationError = reader.ReadSingle();
        }

        /// <summary>
        /// Serializes the command to input writer
        /// </summary>
        public override void Serialize(BinaryWriter writer)
        {
            writer.Write(this.centerPoint.X);
            writer.Write(this.centerPoint.Y);
            writer.Write(this.centerPoint.Z);
            writer.Write(this.axisAngle);
            writer.Write(this.majorAxisLength);
            writer.Write(this.ratioMinorMajor);
            writer.Write(this.startAngle);
            writer.Write(this.sweepAngle);
            writer.Write(this.maximumSegmentationError);
        }
    }
}
