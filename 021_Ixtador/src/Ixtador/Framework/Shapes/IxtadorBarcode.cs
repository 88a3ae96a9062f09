/*
 * Holds a barcode shape's settings object along with its placement: location, angle and two flip
 * flags. CopyShape and Deserialize both rebuild the settings as the concrete subclass that matches
 * its BarcodeType before filling it, so the same type-to-class mapping appears three times and a
 * new barcode type needs an entry in each. Binary serialization has two layouts chosen by version.
 * Below 3.0 the angle and coordinates are written as doubles; from 3.0 the angle is a float and
 * the point writes the location behind a presence flag. Deserialize must read fields in exactly
 * the order Serialize writes them.
 */
using System;
using System.Linq;

using Ixtador.Framework.Barcode;
using Ixtador.Framework.Serialize;

namespace Ixtador.Framework.Shapes
{
	/// <summary>
	/// IxtadorShape for generating linear barcode (UPC, EAN etc.).
	/// </summary>
	public class IxtadorBarcode : IxtadorShape, IBinarySerializable
	{
        #region members

        /// <summary>
        /// Mirror flags that are copied and serialized along with the angle; they play no part in
        /// GetBarcodeData.
        /// </summary>
        bool _flipHorizontally;
        bool _flipVertically;

        /// <summary>
        /// Created in the constructor so CopyShape can copy coordinates into it with CopyFrom;
        /// reading the 3.0 layout can set it to null.
        /// </summary>
        IxtadorPoint _location;
        float _angle;

        /// <summary>
        /// Starts as linear settings; CopyShape and Deserialize replace it with a fresh instance of
        /// the subclass that matches the stored BarcodeType.
        /// </summary>
        BarcodeSettings _barcodeSettings;

        #endregion

        // ctor
        public IxtadorBarcode() : base()
        {
            _location = new IxtadorPoint();
            _barcodeSettings = new LinearBarcodeSettings();
            SetReferencePointStyle(ReferencePositionStyle.BottomLeft, false);
        }

        #region properties

        /// <summary>
        /// Shape type (Dxf, etc)
        /// </summary>
        public override IxtadorShapeType ShapeType
        {
            get { return IxtadorShapeType.Barcode; }
        }

        /// <summary>
        /// Barcode pattern type and point data
        /// </summary>
        public BarcodeSettings BarcodeSettings
        {
            get { return _barcodeSettings; }
            set { _barcodeSettings = value; }
        }

        /// <summary>
        /// Get barcode data that generate from current barcode settings.
        /// </summary>
        /// <param name="errorIndex">Index of error occurred during generating barcode data.</param>
        /// <returns>BarcodeData instance.</returns>
        public BarcodeData GetBarcodeData(out int errorIndex)
        {
            int ei;
            // The settings object does the generation, so BarcodeSettings must be non-null here;
            // errorIndex is passed back exactly as the settings report it.
            BarcodeData bc = this.BarcodeSettings.GetBarcodeData(out ei);
            errorIndex = ei;
            return bc;
        }

        public bool FlipHorizontally
        {
            get { return _flipHorizontally; }
            set { _flipHorizontally = value; }
        }

        public bool FlipVertically
        {
            get { return _flipVertically; }
            set { _flipVertically = value; }
        }

        public IxtadorPoint Location
        {
            get { return _location; }
            set { _location = value; }
        }

        public float Angle
        {
            get { return _angle; }
            set { _angle = value; }
        }

        #endregion

        #region members the manipulators use

        /// <summary>
        /// Alternate names for the properties above. Each reads and writes the same backing fields,
        /// and BarcodeSetting has no setter.
        /// </summary>
        public BarcodeSettings BarcodeSetting { get { return BarcodeSettings; } }
        public IxtadorPoint Position { get { return Location; } set { Location = value; } }
        public bool FlipHorizontal { get { return FlipHorizontally; } set { FlipHorizontally = value; } }
        public bool FlipVertical { get { return FlipVertically; } set { FlipVertically = value; } }

        #endregion

        #region operations

        /// <summary>
        /// The settings object is recreated to match the source's BarcodeType, so that Copy
        /// receives an instance of the same settings subclass. Any type not tested below becomes
        /// LinearBarcodeSettings.
        /// </summary>
        protected override void CopyShape(IxtadorShape sourceShape)
        {
            // The cast requires the source to be an IxtadorBarcode.
            IxtadorBarcode barcode = (IxtadorBarcode)sourceShape;
            if (barcode.BarcodeSettings.BarcodeType == BarcodeType.BarModule2D)
                this.BarcodeSettings = new BarModule2DSettings();
            else if (barcode.BarcodeSettings.BarcodeType == BarcodeType.DataMatrix)
                this.BarcodeSettings = new DataMatrixSettings();
            else if (barcode.BarcodeSettings.BarcodeType == BarcodeType.SEMI_T7_0516)
                this.BarcodeSettings = new SEMI_T7_0516Settings();
            else if (barcode.BarcodeSettings.BarcodeType == BarcodeType.QRCode)
                this.BarcodeSettings = new QRCodeSettings();
            else if (barcode.BarcodeSettings.BarcodeType == BarcodeType.Code2D)
                this.BarcodeSettings = new Code2DSettings();
            else if (barcode.BarcodeSettings.BarcodeType == BarcodeType.MicroQRCode)
                this.BarcodeSettings = new MicroQRCodeSettings();
            else if (barcode.BarcodeSettings.BarcodeType == BarcodeType.PDF417)
                this.BarcodeSettings = new PDF417BarcodeSetting();
            else if (barcode.BarcodeSettings.BarcodeType == BarcodeType.MacroPDF417)
                this.BarcodeSettings = new MacroPDF417BarcodeSetting();
            else
                this.BarcodeSettings = new LinearBarcodeSettings();

            // Copy runs only after the matching instance exists, so the values land in an object
            // of the source's class. The location is filled through CopyFrom on this shape's
            // existing point rather than by assigning the source's point object.
            this.BarcodeSettings.Copy(barcode.BarcodeSettings);
            this.Location.CopyFrom(barcode.Location);
            this.FlipHorizontally = barcode.FlipHorizontally;
            this.FlipVertically = barcode.FlipVertically;
            this.Angle = barcode.Angle;
        }

        #endregion

        #region serialization

        public override void Serialize(System.IO.BinaryWriter writer, float serializeVersion)
        {
            // Example: version 2.5 takes this branch and writes the angle as an 8-byte double;
            // version 3.0 takes the other branch and writes it as a 4-byte float.
            if (serializeVersion < 3.0f)
            {
                base.Serialize(writer, serializeVersion);
                writer.Write(_flipHorizontally);
                writer.Write(_flipVertically);
                writer.Write((double)_angle);
                // This layout has no presence flag for the location: two doubles follow only when
                // a location exists, and Deserialize reads them only when its own location is
                // non-null.
                if (_location != null)
                {
                    writer.Write((double)_location.X);
                    writer.Write((double)_location.Y);
                }

                if (_barcodeSettings != null)
                {
                    // The flag and the BarcodeType integer come before the settings' own data, so
                    // the reader can create the right subclass before calling its Deserialize.
                    writer.Write(true);
                    //Save the type for corect deserialization
                    writer.Write((int)_barcodeSettings.BarcodeType);
                    _barcodeSettings.Serialize(writer, serializeVersion);

                }
                else
                {
                    writer.Write(false);
                }
            }
            else
            {
                base.Serialize(writer, serializeVersion);
                writer.Write(_flipHorizontally);
                writer.Write(_flipVertically);
                writer.Write(_angle);
                // From 3.0 a boolean records whether a location follows, and the point writes its
                // own fields.
                if (_location != null)
                {
                    writer.Write(true);
                    _location.Serialize(writer);
                }
                else
                {
                    writer.Write(false);
                }

                if (_barcodeSettings != null)
                {
                    writer.Write(true);
                    //Save the type for corect deserialization
                    writer.Write((int)_barcodeSettings.BarcodeType);
                    _barcodeSettings.Serialize(writer, serializeVersion);

                }
                else
                {
                    writer.Write(false);
                }
            }
        }

        public override void Deserialize(System.IO.BinaryReader reader, float deserializeVersion)
        {
            // Base fields come first, matching Serialize. The version test must pick the same
            // branch the writer used; a 2.x stream read as 3.0 would misread the width of the
            // angle and every field after it.
            base.Deserialize(reader, deserializeVersion);
            if (deserializeVersion < 3.0f)
            {
                _flipHorizontally = reader.ReadBoolean();
                _flipVertically = reader.ReadBoolean();
                // This layout stored the angle as a double, so it is narrowed back to float here.
                _angle = (float)reader.ReadDouble();
                if (_location != null)
                {
                    _location.X = (float)reader.ReadDouble();
                    _location.Y = (float)reader.ReadDouble();
                }
                
                if (reader.ReadBoolean())
                {
                    // Any integer not matched below, including values outside the enum, yields
                    // LinearBarcodeSettings. This chain must stay in step with CopyShape and with
                    // the 3.0 branch.
                    BarcodeType barcodeType = (BarcodeType)reader.ReadInt32();
                    if (barcodeType == BarcodeType.BarModule2D)
                        this._barcodeSettings = new BarModule2DSettings();
                    else if (barcodeType == BarcodeType.DataMatrix)
                        this._barcodeSettings = new DataMatrixSettings();
                    else if (barcodeType == BarcodeType.SEMI_T7_0516)
                        this._barcodeSettings = new SEMI_T7_0516Settings();
                    else if (barcodeType == BarcodeType.QRCode)
                        this._barcodeSettings = new QRCodeSettings();
                    else if (barcodeType == BarcodeType.Code2D)
                        this._barcodeSettings = new Code2DSettings();
                    else if (barcodeType == BarcodeType.MicroQRCode)
                        this._barcodeSettings = new MicroQRCodeSettings();
                    else if (barcodeType == BarcodeType.PDF417)
                        this._barcodeSettings = new PDF417BarcodeSetting();
                    else if (barcodeType == BarcodeType.MacroPDF417)
                        this._barcodeSettings = new MacroPDF417BarcodeSetting();
                    else
                        this._barcodeSettings = new LinearBarcodeSettings();
                    this._barcodeSettings.Deserialize(reader, deserializeVersion);
                }
                else
                {
                    // A false flag leaves the shape with no settings, and GetBarcodeData then
                    // throws NullReferenceException until settings are assigned.
                    this._barcodeSettings = null;
                }
                
            }
            else
            {
                _flipHorizontally = reader.ReadBoolean();
                _flipVertically = reader.ReadBoolean();
                _angle = reader.ReadSingle();
                // The location is read into the existing point object; a false flag sets it to
                // null.
                if (reader.ReadBoolean())
                {
                    _location.Deserialize(reader);
                }
                else
                {
                    _location = null;
                }

                if (reader.ReadBoolean())
                {
                    BarcodeType barcodeType = (BarcodeType)reader.ReadInt32();
                    if (barcodeType == BarcodeType.BarModule2D)
                        this._barcodeSettings = new BarModule2DSettings();
                    else if (barcodeType == BarcodeType.DataMatrix)
                        this._barcodeSettings = new DataMatrixSettings();
                    else if (barcodeType == BarcodeType.SEMI_T7_0516)
                        this._barcodeSettings = new SEMI_T7_0516Settings();
                    else if (barcodeType == BarcodeType.QRCode)
                        this._barcodeSettings = new QRCodeSettings();
                    else if (barcodeType == BarcodeType.Code2D)
                        this._barcodeSettings = new Code2DSettings();
                    else if (barcodeType == BarcodeType.MicroQRCode)
                        this._barcodeSettings = new MicroQRCodeSettings();
                    else if (barcodeType == BarcodeType.PDF417)
                        this._barcodeSettings = new PDF417BarcodeSetting();
                    else if (barcodeType == BarcodeType.MacroPDF417)
                        this._barcodeSettings = new MacroPDF417BarcodeSetting();
                    else
                        this._barcodeSettings = new LinearBarcodeSettings();
                    this._barcodeSettings.Deserialize(reader, deserializeVersion);
                }
                else
                {
                    this._barcodeSettings = null;
                }
            }
        }
        #endregion
    }
}
