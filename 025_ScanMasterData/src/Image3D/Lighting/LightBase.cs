/*
 * Base of the light types. It holds a name and a WPF color and writes them in a shared binary
 * block that each subclass puts in front of its own fields. CommonSerialize writes the type tag,
 * but CommonDeserialize does not read it, so the reader must already be past the tag when
 * Deserialize is called.
 */
using System.IO;
using System.Text;
using System.Windows.Media;

namespace ScanMaster.Data.Image3D.Lighting
{
    public abstract class LightBase
    {
        public abstract ThreeDCore.LightType LightType { get; }

        public Color Color { get; set; }

        public string Name { get; set; }

        #region Initialization

        /// <summary>
        /// New lights start opaque white; Name stays null until it is set.
        /// </summary>
        protected LightBase()
        {
            this.Color = Color.FromRgb(255, 255, 255);
        }

        #endregion

        #region Methods

        public abstract void Serialize(BinaryWriter writer);

        public abstract void Deserialize(BinaryReader reader);

        /// <summary>
        /// Name must not be null, because Encoding.Unicode.GetBytes throws on null. The name is
        /// stored as a byte count followed by UTF-16 bytes, so "Key" becomes 6 and then 6 bytes.
        /// The color follows as bytes in A, B, G, R order, then as scRGB floats in the same order.
        /// </summary>
        protected void CommonSerialize(BinaryWriter writer)
        {
            writer.Write((int)this.LightType);
            var nameBytes = Encoding.Unicode.GetBytes(Name);
            writer.Write(nameBytes.Length);
            writer.Write(nameBytes);
            writer.Write(this.Color.A);writer.Write(Color.B);writer.Write(Color.G);writer.Write(Color.R);
            writer.Write(this.Color.ScA);writer.Write(Color.ScB);writer.Write(Color.ScG);writer.Write(Color.ScR);
        }

        protected void CommonDeserialize(BinaryReader reader)
        {
            int len = reader.ReadInt32();
            if (len <= 0)
            {
                this.Name = string.Empty;
            }
            else
            {
                var nameBytes = reader.ReadBytes(len);
                this.Name = Encoding.Unicode.GetString(nameBytes);
            }
            // The scRGB floats are assigned after the bytes, and each WPF Color setter also
            // updates the other form, so the float values decide the final color.
            Color color = new Color();
            color.A = reader.ReadByte(); color.B = reader.ReadByte(); color.G = reader.ReadByte(); color.R = reader.ReadByte();
            color.ScA = reader.ReadSingle(); color.ScB = reader.ReadSingle(); color.ScG = reader.ReadSingle(); color.ScR = reader.ReadSingle();
            this.Color = color;
        }
        #endregion
        protected virtual void Copy(LightBase source)
        {
            this.Color = source.Color;
            this.Name = source.Name;
        }

        public abstract LightBase Clone();   
    }

}
