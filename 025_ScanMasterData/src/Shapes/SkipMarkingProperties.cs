/*
 * Path-optimization settings for marking a shape, stored as property type 20019: whether
 * optimization is on, the sort direction and the start position style. Serialize writes a float
 * version and the three values, and Deserialize reads them back in the same order. Copy, the typed
 * Clone and the ICloneable Clone all carry the same three values.
 */
using System;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Serialize;
using System.IO;
using Ixtador.Framework.Algorithms;
using ScanMaster.Data.Shapes;

namespace ScanMaster.Data.Shapes
{
    /// <summary>
    /// Defines skip-marking of the shape.
    /// </summary>
    public class SkipMarkingProperties : ICloneable, IPropertyType, IBinarySerializable
    {
        public const int SkipMarkingPropertyType = 20019;
        public static readonly string PropertyName = "SkipMarkingProperties";
        const float Version3200 = 32.0f;

        #region public Properties

        /// <summary>
        /// Gets or sets whether path optimization is active.
        /// </summary>
        public bool IsPathOptimizeEnabled { get; set; }

        /// <summary>
        /// Gets or sets direction of the segments when sorting shapes.
        /// </summary>
        public SortDirection SortDirection { get; set; }

        /// <summary>
        /// Gets or sets starting position of path optimization.
        /// </summary>
        public ReferencePositionStyle StartPositionType { get; set; }
        /// <summary>
        /// Written ahead of the data as the float 32.0.
        /// </summary>
        internal static float LatestVersion
        {
            get { return Version3200; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Defaults are optimization on, Auto sort direction and Automatic start position.
        /// </summary>
        public SkipMarkingProperties()
        {
            IsPathOptimizeEnabled = true;
            SortDirection = SortDirection.Auto;
            StartPositionType = ReferencePositionStyle.Automatic;
        }

        #endregion

        #region Public Method

        public void Copy(SkipMarkingProperties source)
        {
            this.IsPathOptimizeEnabled = source.IsPathOptimizeEnabled;
            this.SortDirection = source.SortDirection;
            this.StartPositionType = source.StartPositionType;
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Creates a cloned copy of the SkipMarkingProperties
        /// </summary>
        /// <returns>cloned SkipMarkingProperties</returns>
        public SkipMarkingProperties Clone()
        {
            SkipMarkingProperties clone = new SkipMarkingProperties();
            clone.Copy(this);
            return clone;
        }

        #endregion

        #region IBinarySerializable Members

        /// <summary>
        /// Writes 13 bytes: the float version, a one-byte bool and the two enums as ints. The
        /// serializeVersion argument is not consulted.
        /// </summary>
        public void Serialize(System.IO.BinaryWriter writer, float serializeVersion)
        {
            writer.Write(SkipMarkingProperties.LatestVersion);
            writer.Write(this.IsPathOptimizeEnabled);
            writer.Write((int)this.SortDirection);
            writer.Write((int)this.StartPositionType);
        }

        /// <summary>
        /// Reads the version only to move past it, and every stream is read with the same
        /// three-value layout.
        /// </summary>
        public void Deserialize(System.IO.BinaryReader reader, float deserializeVersion)
        {
            float version = reader.ReadSingle();
            this.IsPathOptimizeEnabled = reader.ReadBoolean();
            this.SortDirection = (SortDirection)reader.ReadInt32();
            this.StartPositionType = (ReferencePositionStyle)reader.ReadInt32();
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Explicit interface member, so ICloneable callers get an object while direct callers use
        /// the typed Clone.
        /// </summary>
        object ICloneable.Clone()
        {
            return this.Clone();
        }

        #endregion

        #region IPropertyType Members

        /// <summary>
        /// Gets the property type of the SkipMarkingProperties.
        /// </summary>
        public int PropertyType
        {
            get { return SkipMarkingPropertyType; }
        }

        #endregion
    }
}
