/*
 * Describes a cubic Bézier path as a list of 3D control points plus a maximum segmentation error,
 * and stores both in a binary stream. The stream holds a point count, then X, Y and Z as
 * single-precision floats for each point, then the error value. No field depends on the stream
 * version.
 */
using System;
using System.Collections.Generic;
using System.IO;
using WelveVex.ScanDevice.Base;

namespace WelveVex.ScanDevice.ScanInterface.Command
{
    public class Degree3BezierPathScanCommand : ScanCommand
    {
        public float MaximumSegmentationError
        {
            get { return maximumSegmentationError; }
            set { maximumSegmentationError = value; }
        }
        public  IList<Point3D> ControlPoints
        {
            get { return controlPoints; }
        }

        public Degree3BezierPathScanCommand()
        {
            controlPoints = new List<Point3D>();
        }

        public override ScanCommandType ScanCommandType
        {
            get { return ScanCommandType.Degree3Bezier; }
        }

        /// <summary>
        /// Points are appended to the list created in the constructor. Reading into a command that
        /// already holds points keeps the old points in front of the new ones.
        /// </summary>
        public override void Deserialize(BinaryReader reader, float version)
        {
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                Point3D point = new Point3D();
                point.X = reader.ReadSingle();
                point.Y = reader.ReadSingle();
                point.Z = reader.ReadSingle();
                controlPoints.Add(point);
            }
            maximumSegmentationError = reader.ReadSingle();
        }

        public override void Serialize(BinaryWriter writer)
        {
            writer.Write(controlPoints.Count);
            foreach (Point3D point in controlPoints)
            {
                writer.Write(point.X);
                writer.Write(point.Y);
                writer.Write(point.Z);
            }
            writer.Write(maximumSegmentationError);
        }

        private List<Point3D> controlPoints;
        private float maximumSegmentationError;
    }
}
