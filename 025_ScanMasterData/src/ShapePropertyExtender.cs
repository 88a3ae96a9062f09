using System;
using System.IO;
using Ixtador.Framework.Serialize;
using Ixtador.Framework.Shapes;

namespace ScanMaster.Data
{
    /// <summary>
    /// A named property that can be attached to a shape. It supports binary serialization and deep
    /// copying through Clone.
    /// </summary>
    [Serializable]
    public sealed class ShapePropertyExtender : IPropertyType, IBinarySerializable, ICloneable
    {
        /// <summary>
        /// PropertyType for SampleProperty
        /// </summary>
        public const Int32 ExtendedPropertiesPropertyType = 20017;

        /// <summary>
        /// The key under which a shape's property extender holds its name extender.
        /// </summary>
        public const String NAME_ID = "Name";

        #region Version Constants

        /// <summary>
        /// This is the format version written into the binary stream. Its value is 10.0.
        /// </summary>
        private const Single Version1000 = 10.0f;

        #endregion

        #region Unserialized Properties
        /// <summary>
        /// The Version that should be used when serializing on this system.
        /// </summary>
        private static Single LatestVersion
        {
            get { return Version1000; }
        }

        #endregion

        #region SampleProperty Properties
        private String name;

        /// <summary>
        /// Name of this Extended Property
        /// </summary>
        public String Name
        {
            get { return name; }
            set { name = value; }
        }
        #endregion

        #region SampleProperty Methods

        public ShapePropertyExtender()
        {
            // Every new instance starts with a non-null placeholder name.
            name = "SampleName";
        }

        #endregion // SampleProperty Methods
 
        #region IBinarySerializable Members

        /// <summary>
        /// Serializes the object.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void Serialize(BinaryWriter writer, Single serializeVersion)
        {
            // The latest version is always written, whatever serializeVersion was passed.
            // Deserialize expects this Single before the name, so the two methods must keep the
            // same field order.
            writer.Write(LatestVersion);
            SerializeHelper.SerializeStringAsBytes(writer, name);
        }

        /// <summary>
        /// Deserializes the object.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="deserializeVersion">The ShapePropertyExtender's Version used to de-serialize the object.</param>
        public void Deserialize(BinaryReader reader, Single deserializeVersion)
        {
            // This reads the version Single that Serialize writes. It has to be consumed even
            // though it is not used, so that the string read lines up.
            Single version = reader.ReadSingle();
            Name = SerializeHelper.DeserializeStringAsBytes(reader);
        }
        #endregion

        #region ICloneable and IShapeCopy Members

        /// <summary>
        /// Only Name is copied. Any field added later must be added here as well, or Clone will
        /// drop it.
        /// </summary>
        public void Copy(ShapePropertyExtender source)
        {
            Name = source.Name;

        }
        #region ICloneable Members

        public ShapePropertyExtender Clone()
        {
            ShapePropertyExtender clone = new ShapePropertyExtender();
            clone.Copy(this);
            return clone;
        }
        #endregion

        #endregion ICloneable Members

        #region IPropertyType Members

        /// <summary>
        /// Gets the type of the property.
        /// </summary>
        public Int32 PropertyType
        {
            // Fixed identifier 20017, shared by every instance of this class.
            get { return ExtendedPropertiesPropertyType; }
        }

        #endregion
        # region ICloneable Members
        /// <summary>
        /// The explicit interface implementation sends the untyped ICloneable call to the typed
        /// Clone, so both return the same kind of copy.
        /// </summary>
        Object ICloneable.Clone()
        {
            return Clone();
        }
        #endregion


    }
}
