/*
 * Describes a spiral around a center point, with pitch, inner and outer radii, rotation counts,
 * direction flags, angle and a segmentation error bound, and moves it through a binary stream.
 * Serialize writes one layout with the rotations as floats. Deserialize uses the version to decide
 * how to read the rotations and whether the error bound is present.
 */
using System.IO;
using WelveVex.ScanDevice.Base;

namespace WelveVex.ScanDevice.ScanInterface.Command
{
    public class SpiralScanCommand : ScanCommand
    {
        #region properties

        public Point3D CenterPoint
        {
            get;
            set;
        }

        public float Pitch
        {
            get;
            set;
        }
        public float InnerRadius
        {
            get;
            set;
        }
        public float OuterRadius
        {
            get;
            set;
        }
        public float Angle
        {
            get;
            set;
        }
        public float InnerRotations
        {
            get;
            set;
        }
        public float OuterRotations
        {
            get;
            set;
        }
        public bool Clockwise
        {
            get;
            set;
        }
        public bool Outwards
        {
            get;
            set;
        }
        public bool ReturnToStart
        {
            get;
            set;
        }
        public float MaximumSegmentationError
        {
            get;
            set;
        }
        #endregion
        #region overriden methods
        public override ScanCommandType ScanCommandType
        {
            get
            {
                return ScanCommandType.Spiral;
            }
        }

        /// <summary>
        /// Angle is written after the three flags rather than beside the radii. CenterPoint is
        /// dereferenced directly, so it has to be set first.
        /// </summary>
        public override void Serialize(BinaryWriter writer)
        {
            writer.Write(CenterPoint.X);
            writer.Write(CenterPoint.Y);
            writer.Write(CenterPoint.Z);
            writer.Write(Pitch);
            writer.Write(InnerRadius);
            writer.Write(OuterRadius);
            writer.Write(InnerRotations);
            writer.Write(OuterRotations);
            writer.Write(Clockwise);
            writer.Write(Outwards);
            writer.Write(ReturnToStart);
            writer.Write(Angle);
            writer.Write(MaximumSegmentationError);
        }

        public override void Deserialize(BinaryReader reader, float version)
        {
            CenterPoint = new Point3D(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
            Pitch = reader.ReadSingle();
            InnerRadius = reader.ReadSingle();
            OuterRadius = reader.ReadSingle();
            // Rotation counts are floats for versions from 24.04 up to but not including 25.0, and
            // for 25.01 and above. Other versions hold 32-bit integers that are widened to float.
            // For example, 24.03 and 25.0 read integers, while 24.04 and 25.01 read floats.
            if ((version >= 24.04f && version < 25.0f) || version >= 25.01f)
            {
                InnerRotations = reader.ReadSingle();
                OuterRotations = reader.ReadSingle();
            }
            else
            {
                InnerRotations = reader.ReadInt32();
                OuterRotations = reader.ReadInt32();
            }
            Clockwise = reader.ReadBoolean();
            Outwards = reader.ReadBoolean();
            ReturnToStart = reader.ReadBoolean();
            Angle = reader.ReadSingle();
            
            // Records before version 15.0 have no error bound, so they fall back to 0.01 instead
            // of the float default of 0.
            if (version >= 15.0f) //added in version 15.0
            {
                MaximumSegmentationError = reader.ReadSingle();
            }
            else
            {
                MaximumSegmentationError = 0.01f;
            }
        }
        #endregion
    }
}
