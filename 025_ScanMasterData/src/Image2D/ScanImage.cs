namespace ScanMaster.Data.Image2D
{
    #region using

    using System;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.IO;
    using System.Linq;

    using global::ScanMaster.Data.Laser;

    using Ixtador.Framework;
    using Ixtador.Framework.Serialize;
    using Ixtador.Framework.Shapes;

    using ScanMaster.Data.Project;

    #endregion

    /// <summary>
    /// 2 d image must be added using this type only, since it do calculate the image area
    /// as it added to the list
    /// </summary>
    public class ScanImage : IBinarySerializable
    {
        #region Methods

        /// <summary>
        /// Version numbers are compared as floats, so each new format step must be strictly greater
        /// than the last; Deserialize reads a field only when the stored version is at or above the
        /// step that added it.
        /// </summary>
        private const float Version1000 = 10.00f;
        private const float Version1001 = 10.01f;
        private const float Version1002 = 10.02f;
        private const float Version2000 = 20.00f;
        private const float Version2001 = 20.01f; // License Keys
        private const float Version2002 = 20.02f; // scan image tracking IDs.

        #endregion enums

        #region campo Properties

        private string documentName;

        /// <summary>
        /// File for the file extension, it may not appear with the file name
        /// </summary>
        public string DocumentName
        {
            get
            {
                return documentName;
            }

            set
            {
                documentName = value;
            }
        }

        /// <summary>
        /// Shape Document defining the image features
        /// </summary>
        private ShapeDocument shapeDocument;

        /// <summary>
        /// Shape Document defining the image features
        /// </summary>
        public ShapeDocument ShapeDocument
        {
            get
            {
                return this.shapeDocument;
            }
            set
            {
                this.shapeDocument = value;
            }
        }

        private LaserProperties laserProperties;

        /// <summary>
        /// Laser properties used when the image is marked.
        /// </summary>
        public LaserProperties LaserProperties
        {
            get
            {
                return laserProperties;
            }
            set
            {
                laserProperties = value;
            }
        }

        private ScanImageAttributes scanImageFlags;

        public ScanImageAttributes ScanImageAttributes
        {
            get
            {
                return scanImageFlags;
            }
            set
            {
                scanImageFlags = value;
            }
        }

        /// <summary>
        /// Gets or sets a value representing if this image can be streamed when marking.
        /// </summary>
        public bool IsStreamed { get; set; }

        /// <summary>
        /// Gets unique identify of the scan image.
        /// </summary>
        public Guid Id { get; private set; }

        /// <summary>
        /// Serialize always writes this version, so raising it requires adding the matching read
        /// branch in Deserialize first.
        /// </summary>
        private static float LatestVersion
        {
            get { return Version2002; }
        }

        /// <summary>
        /// Scan image tracking Id.
        /// </summary>
        private int trackingId = int.MinValue;
        /// <summary>
        /// Gets the scan image tracking Id.
        /// </summary>
        public int TrackingId
        {
            get
            {
                return this.trackingId;
            }

            set
            {
                this.trackingId = value;
            }
        }

        /// <summary>
        /// Shape tracking Id max.
        /// </summary>
        /// <value>
        /// The Shape tracking Id max.
        /// </value>
        private int shapeTrackingIdMax = int.MinValue;
        /// <summary>
        /// Gets the Shape tracking Id max.
        /// </summary>
        public int ShapeTrackingIdMax
        {
            get
            {
                return this.shapeTrackingIdMax;
            }

            set
            {
                this.shapeTrackingIdMax = value;
            }
        }
        #endregion campo Properties

        #region constructors

        /// <summary>
        /// projectSettings must not be null; the new image takes its default unit and streaming
        /// flag from it and starts with a fresh Guid.
        /// </summary>
        public ScanImage(ProjectSettings projectSettings)
        {
            Id = System.Guid.NewGuid();
            ShapeDocument = new ShapeDocument();
            shapeDocument.Units = projectSettings.DefaultUnit;
            // Assumes a new ShapeDocument already holds at least one layer; the first layer is
            // named with the localized prefix plus 1.
            ShapeDocument.LayerList[0].LayerName = LocalizingResources.DefaultLayerNamePrefix + 1.ToString(CultureInfo.CurrentCulture);
            LaserProperties = new LaserProperties();

            documentName = string.Empty;
            IsStreamed = projectSettings.EnableImageStreamingByDefault;
            RequiredDeviceLicenseKeys = new ObservableCollection<DeviceLicenseKey>();
        }

        #endregion constructors

        #region License key Class Definitions

        /// <summary>
        /// Gets the required device license keys.
        /// </summary>
        /// <value>
        /// The required device license keys.
        /// </value>
        public ObservableCollection<DeviceLicenseKey> RequiredDeviceLicenseKeys { get; private set; }
        #endregion License key Class Definitions
        #region Serialization Methods

        /// <summary>
        /// Field order here must match Deserialize exactly, since the format has no field tags; any
        /// new field goes at the end with a new version.
        /// </summary>
        public void Serialize(BinaryWriter writer)
        {
            writer.Write(ScanImage.LatestVersion); // 10.00
            SerializeHelper.SerializeStringAsBytes(writer, documentName); //10.00
            ShapeDocument.Serialize(writer); // BinarySerializable
            // Laser properties get the image version so their own fields can be versioned by the
            // same number.
            LaserProperties.Serialize(writer, ScanImage.LatestVersion);
            writer.Write((Int32)this.scanImageFlags); //  10.01
            writer.Write(IsStreamed);   // 10.02
            // Always 16 bytes, so the reader can take a fixed-length Guid without a length prefix.
            writer.Write(this.Id.ToByteArray(), 0, 16); // 20.00 GUID;

            //License Keys
            writer.Write(RequiredDeviceLicenseKeys.Count); // 20.01
            foreach (DeviceLicenseKey requiredLicenseKey in RequiredDeviceLicenseKeys)
            {
                writer.Write((int)requiredLicenseKey);
            }

            //ScanImageAttributes // 20.02
            writer.Write(trackingId);
            writer.Write(shapeTrackingIdMax);
        }

        public void Deserialize(BinaryReader reader)
        {
            // The version read here, not the caller's version, drives every optional field that
            // follows.
            float streamingVersion = reader.ReadSingle();
            documentName = SerializeHelper.DeserializeStringAsBytes(reader);
            ShapeDocument.Deserialize(reader);
            LaserProperties.Deserialize(reader, streamingVersion);
            // Strictly greater than 10.00 rather than >= 10.01, which gives the same result for
            // the defined versions.
            if (streamingVersion > ScanImage.Version1000)
            {
                this.scanImageFlags = (ScanImageAttributes)reader.ReadInt32(); // add in 10.01
            }

            if (streamingVersion >= ScanImage.Version1002)
            {
                IsStreamed = reader.ReadBoolean();
            }

            if (streamingVersion >= ScanImage.Version2000)
            {
                // Images older than 20.00 keep the new Guid made by the constructor.
                this.Id = new System.Guid(reader.ReadBytes(16));
            }

            // Deserialize 360 License data
            if (streamingVersion >= ScanImage.Version2001)
            {
                int requiredLicenseKeyCount = reader.ReadInt32();
                for (int index = 0; index < requiredLicenseKeyCount; index++)
                {
                    // Keys are appended to the existing collection, so deserializing into an image
                    // that already has keys yields duplicates.
                    RequiredDeviceLicenseKeys.Add((DeviceLicenseKey)reader.ReadInt32());
                }
            }

            //ScanImageAttributes
            if (streamingVersion >= ScanImage.Version2002)
            {
                this.trackingId = reader.ReadInt32();
                this.shapeTrackingIdMax = reader.ReadInt32();
            }
        }

        /// <summary>
        /// The version argument is ignored; the image always writes its own latest version.
        /// </summary>
        public void Serialize(BinaryWriter writer, float serializeVersion)
        {
            Serialize(writer);
        }

        public void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            Deserialize(reader);
        }

        #endregion

        #region public methods

        /// <summary>
        /// Makes a copy of this scan image
        /// </summary>
        public ScanImage Clone(ProjectSettings projectSettings)
        {
            // The copy keeps this image's Id rather than its fresh one, so source and clone share
            // identity.
            ScanImage scanImageCopy = new ScanImage(projectSettings);

            scanImageCopy.LaserProperties = LaserProperties.Clone();
            scanImageCopy.documentName = documentName;

            // The shape document is deep-copied through a binary round trip instead of a member
            // copy; Position is reset to 0 before reading back.
            MemoryStream stream = new MemoryStream();
            stream.Position = 0;
            BinaryWriter writer = new BinaryWriter(stream);
            shapeDocument.Serialize(writer);
            stream.Position = 0;
            BinaryReader reader = new BinaryReader(stream);
            scanImageCopy.shapeDocument.Deserialize(reader);

            scanImageCopy.scanImageFlags = scanImageFlags;
            scanImageCopy.Id = this.Id;
            scanImageCopy.IsStreamed = this.IsStreamed;

            //copy 360 license keys
            foreach (DeviceLicenseKey licenseKey in this.RequiredDeviceLicenseKeys)
            {
                scanImageCopy.RequiredDeviceLicenseKeys.Add(licenseKey);
            }

            return scanImageCopy;
        }

        #endregion public methods

        /// <summary>
        /// Copies of the shapes of the image's layers, scaled from the document's unit into unit;
        /// the image's own shapes are left as they are.
        /// </summary>
        public System.Collections.Generic.List<IxtadorShape> GetShapes(Unit unit)
        {
            float scale = Unit.ConvertToUnits(ShapeDocument.Units, unit, 1f);
            System.Collections.Generic.List<IxtadorShape> shapes = new System.Collections.Generic.List<IxtadorShape>();
            foreach (IxtadorLayer layer in ShapeDocument.LayerList)
            {
                foreach (IxtadorShape shape in layer.ShapeList)
                {
                    IxtadorShape copy = shape.Clone();
                    copy.Scale(scale, scale, new IxtadorPoint());
                    shapes.Add(copy);
                }
            }
            return shapes;
        }
    }
}
