namespace ScanMaster.NewStructure
{
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;
    using Ixtador.Forms.Cad;
    using Ixtador.Forms.Cad.Snap;

    /// <summary>
    /// Snap settings for the 2D designer; enum values are stored in XML as integer attributes
    /// through the *Serialize properties.
    /// </summary>
    public class SnappingInfo
    {
        private SnapTypes snapTypes;
        private Ixtador.Forms.Cad.Snap.ObjectSnappingTypes objectSnappingTypes;
        private bool enforceGridSnapping;

        public SnappingInfo()
        {
            // Snapping starts disabled with no object snap types, so a fresh preference set never
            // snaps until the user turns it on.
            snapTypes = SnapTypes.Disabled;
            objectSnappingTypes = Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.None;
        }

        /// <summary>
        /// Gets or sets the snap types.
        /// </summary>
        [XmlIgnore]
        public SnapTypes SnapTypes
        {
            get { return snapTypes; }
            set { snapTypes = value; }
        }

        /// <summary>
        /// Gets or sets the snap types serialization value. This should only be used during serialization and deserialization operations.
        /// </summary>
        [XmlAttribute("SnapTypes")]
        public int SnapTypesSerialize
        {
            // The enum is written as its integer value, so renumbering SnapTypes members would
            // change what saved files load as.
            get { return (int)snapTypes; }
            set { snapTypes = (SnapTypes)value; }
        }

        /// <summary>
        /// Gets or sets the object snapping types.
        /// </summary>
        [XmlIgnore]
        public Ixtador.Forms.Cad.Snap.ObjectSnappingTypes ObjectSnappingTypes
        {
            get { return objectSnappingTypes; }
            set { objectSnappingTypes = value; }
        }
        /// <summary>
        /// Gets or sets the object snapping types serialization value. This should only be used during serialization and deserialization operations.
        /// </summary>
        [XmlAttribute("ObjectSnappingTypes")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Approved")]
        public int ObjectSnappingTypesSerialize
        {
            // Same integer round trip as SnapTypesSerialize; saved values depend on the numeric
            // values of ObjectSnappingTypes.
            get { return (int)objectSnappingTypes; }
            set { objectSnappingTypes = (Ixtador.Forms.Cad.Snap.ObjectSnappingTypes)value; }
        }
        public bool EnforceGridSnapping
        {
            get { return enforceGridSnapping; }
            set { enforceGridSnapping = value; }
        }
        /// <summary>
        /// Creates a deep copy of the current instance
        /// </summary>
        public SnappingInfo Clone()
        {
            // All fields are value types, so a memberwise copy gives a fully independent instance.
            return new SnappingInfo
            {
                SnapTypes = snapTypes,
                ObjectSnappingTypes = objectSnappingTypes,
                EnforceGridSnapping = enforceGridSnapping
            };
        }
    }
}
