using System;
using System.Drawing;
using System.IO;
using Ixtador.Framework.Serialize;

namespace ScanMaster.Data.Laser
{
    /// <summary>
    /// A named set of laser settings of a project, with the colour its shapes are drawn in. Laser
    /// properties linked to it read their values from it.
    /// </summary>
    [Serializable]
    public class LaserVariable : IBinarySerializable
    {
        public LaserVariable()
        {
            LaserProperties = new LaserVariableProperties();
            Color = Color.Black;
            Active = true;
        }

        /// <summary>
        /// The variable takes a copy of the given settings and their variable name.
        /// </summary>
        public LaserVariable(LaserProperties laserProperties, Color color) : this()
        {
            LaserProperties.CopyBaseProperties(laserProperties);
            LaserProperties.VariableName = laserProperties.VariableName;
            Color = color;
        }

        public LaserVariableProperties LaserProperties { get; private set; }

        public Color Color { get; set; }

        public bool Active { get; set; }

        public LaserVariable Clone()
        {
            LaserVariable clone = new LaserVariable();
            clone.LaserProperties = LaserProperties.Clone();
            clone.Color = Color;
            clone.Active = Active;
            return clone;
        }

        public void Serialize(BinaryWriter writer, float serializeVersion)
        {
            LaserProperties.Serialize(writer, serializeVersion);
            writer.Write(Color.ToArgb());
            writer.Write(Active);
        }

        public void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            LaserProperties.Deserialize(reader, deserializeVersion);
            Color = Color.FromArgb(reader.ReadInt32());
            Active = reader.ReadBoolean();
        }
    }
}
