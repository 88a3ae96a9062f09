using WelveVex.ScanDevice.Base;
using System;
using System.Collections.Generic;
using System.IO;

namespace WelveVex.ScanDevice.ScanInterface.Command
{
    /// <summary>
    /// Represents the command for polyline draw operation
    /// </summary>
    public class PolylineScanCommand : ScanCommand
    {
        private List<Point3D> vertices;
        private bool closed;

        /// <summary>
        /// Gets or sets a value indicating whether polyline should be closed
        /// </summary>
        public bool Closed
        {
            get
            {
                return this.closed;
            }
            set
            {
                this.closed = value;
            }
        }

        /// <summary>
        /// Gets the vertices
        /// </summary>
        public IList<Point3D> Vertices
        {
            // Returns the live list, so changes made through it are written by Serialize.
            get
            {
                return this.vertices;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public PolylineScanCommand()
        {
            this.vertices = new List<Point3D>();
        }

        /// <summary>
        /// Gets the command type
        /// </summary>
        public override ScanCommandType ScanCommandType
        {
            get
            {
                return ScanCommandType.Polyline;
            }
        }

        /// <summary>
        /// Deserializes the command from input reader
        /// </summary>
        public override void Deserialize(BinaryReader reader, float version)
        {
            this.closed = reader.ReadBoolean();
            int numberOfVertices = reader.ReadInt32();
            for (int i = 0; i < numberOfVertices; i++)
            {
                Point3D vertex = new Point3D();
                vertex.X = reader.ReadSingle();
                vertex.Y = reader.ReadSingle();
                vertex.Z = reader.ReadSingle();
                this.vertices.Add(vertex);
            }
        }

        /// <summary>
        /// Serializes the command to input writer
        /// </summary>
        public override void Serialize(BinaryWriter writer)
        {
            writer.Write(this.closed);
            // The count must come before the vertices, because the reader uses it to know how many
            // XYZ triples to read.
            writer.Write(this.vertices.Count);
            foreach (Point3D vertex in this.vertices)
            {
                writer.Write(vertex.X);
                writer.Write(vertex.Y);
                writer.Write(vertex.Z);
            }
        }
    }
}
