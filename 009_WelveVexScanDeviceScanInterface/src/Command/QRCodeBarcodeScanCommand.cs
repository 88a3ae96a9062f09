/*
 * Describes a QR code to mark (height, angle, position, text, error correction, size, encoding,
 * mask, fill pattern and marking options) and writes or reads it as one binary record. Serialize
 * writes a single layout. Deserialize reads the same fields in the same order but skips or adds
 * fields depending on the version, so older records still load. The hatch pattern travels as a
 * 32-bit type tag followed by its own data, and strings as a 32-bit byte count followed by UTF-16
 * little-endian bytes. The field order differs from the PDF417 command; for example, InvertImage
 * comes right after Angle here.
 */
using WelveVex.ScanDevice.Base;
using System.IO;
using System.Text;

namespace WelveVex.ScanDevice.ScanInterface.Command
{
    public class QRCodeBarcodeScanCommand : ScanCommand
    {
        #region private fields

        private float height;
        private string text;
        private SciBarcodeHatchPattern hatchPattern;
        private float angle;
        private bool invertImage;
        private Point3D location;
        private QRCodeErrorCorrectionLevel errorCorrectionLevel;
        private QRCodeSize codeSize;
        private QRCodeEncodingMode encodingMode;
        private QRCodeMaskPattern maskPattern;
        private bool quietZone;
        private bool autoExpand;
        private MarkingOrder markingOrder;
        private BarcodeScanDirection hatchLineDirection;
        private BarcodeScanDirection hatchingDirection;
        private string variableName;
        #endregion

        #region properties

        public Point3D Location
        {
            get
            {
                return location;
            }
            set
            {
                location = value;
            }
        }

        public string VariableName
        {
            get
            {
                return variableName;
            }
            set
            {
                variableName = value;
            }
        }

        public float Height
        {
            get
            {
                return height;
            }
            set
            {
                height = value;
            }
        }

        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
        }

        public SciBarcodeHatchPattern HatchPattern
        {
            get
            {
                return hatchPattern;
            }
            set
            {
                hatchPattern = value;
            }
        }

        public float Angle
        {
            get
            {
                return angle;
            }
            set
            {
                angle = value;
            }
        }

        public bool InvertImage
        {
            get
            {
                return invertImage;
            }
            set
            {
                invertImage = value;
            }
        }

        public bool QuietZone
        {
            get
            {
                return quietZone;
            }
            set
            {
                quietZone = value;
            }
        }
        public bool AutoExpand
        {
            get
            {
                return autoExpand;
            }
            set
            {
                autoExpand = value;
            }
        }

        public QRCodeErrorCorrectionLevel ErrorCorrectionLevel
        {
            get
            {
                return errorCorrectionLevel;
            }
            set
            {
                errorCorrectionLevel = value;
            }
        }

        public QRCodeSize CodeSize
        {
            get
            {
                return codeSize;
            }
            set
            {
                codeSize = value;
            }
        }

        public QRCodeEncodingMode Mode
        {
            get
            {
                return encodingMode;
            }
            set
            {
                encodingMode = value;
            }
        }

        public QRCodeMaskPattern Mask
        {
            get
            {
                return maskPattern;
            }
            set
            {
                maskPattern = value;
            }
        }

        public MarkingOrder MarkingOrder
        {
            get
            {
                return markingOrder;
            }
            set
            {
                markingOrder = value;
            }
        }

        public BarcodeScanDirection HatchLineDirection
        {
            get
            {
                return hatchLineDirection;
            }
            set
            {
                hatchLineDirection = value;
            }
        }

        public BarcodeScanDirection HatchingDirection
        {
            get
            {
                return hatchingDirection;
            }
            set
            {
                hatchingDirection = value;
            }
        }

        /// <summary>
        /// Unlike the other properties, these two are auto-properties. They are still written by
        /// Serialize, but Deserialize reads them back only from version 24.02 on.
        /// </summary>
        public string SerialNumberVariableName
        {
            get;
            set;
        }

        public bool IgnoreNewLineCharacter
        {
            get;
            set;
        }
        #endregion

        #region constructors

        public QRCodeBarcodeScanCommand()
        {
        }
        #endregion

        #region overriden methods

        public override ScanCommandType ScanCommandType
        {
            get
            {
                return ScanCommandType.QRCode;
            }
        }

        #endregion

        #region private helper methods

        /// <summary>
        /// Same mapping as in the PDF417 command: the tag read from the stream picks the class of
        /// an empty pattern, which then reads its own data.
        /// </summary>
        private static SciBarcodeHatchPattern CreateBarcodeHatchPattern(SciBarcodeHatchPatternType hatchPatternType)
        {
            switch (hatchPatternType)
            {
                case SciBarcodeHatchPatternType.Dot:
                    return new SciDotBarcodeHatchPattern();
                case SciBarcodeHatchPatternType.Helix:
                    return new SciHelixBarcodeHatchPattern();
                case SciBarcodeHatchPatternType.Line:
                    return new SciLineBarcodeHatchPattern();
                case SciBarcodeHatchPatternType.Circle:
                    return new SciCircleBarcodeHatchPattern();
                default:
                    return null;
            }
        }
        #endregion

        #region methods

        public override void Deserialize(BinaryReader reader,float version)
        {
            // Records at version 20.02 or older start with an extra 32-bit value that is skipped;
            // newer ones start with the height.
            if(version <=20.02f)
            {
                reader.ReadInt32();
            }
            height = reader.ReadSingle();
            angle = reader.ReadSingle();
            // InvertImage is read straight after Angle and before the location, which has to match
            // the write order in Serialize.
            invertImage = reader.ReadBoolean();
            // A fresh point is created on each read, so a Point3D previously assigned through
            // Location is replaced rather than changed.
            location = new Point3D();
            location.X = reader.ReadSingle();
            location.Y = reader.ReadSingle();
            location.Z = reader.ReadSingle();
            // The four QR settings are stored as 32-bit integers and cast back to their enums with
            // no range check, so an unknown number becomes an unnamed enum value.
            errorCorrectionLevel = (QRCodeErrorCorrectionLevel)reader.ReadInt32();
            codeSize = (QRCodeSize)reader.ReadInt32();
            encodingMode = (QRCodeEncodingMode)reader.ReadInt32();
            maskPattern = (QRCodeMaskPattern)reader.ReadInt32();
            quietZone = reader.ReadBoolean();
            autoExpand = reader.ReadBoolean();
            // The pattern tag comes after the two flags. The object built from it reads its own
            // fields and is given the version too.
            SciBarcodeHatchPatternType hatchPatternType = (SciBarcodeHatchPatternType)reader.ReadInt32();
            hatchPattern = CreateBarcodeHatchPattern(hatchPatternType);
            hatchPattern.Deserialize(reader,version);

            // A zero byte count gives string.Empty. Otherwise that many bytes are decoded as
            // UTF-16, so a count of 10 yields five characters.
            int length = reader.ReadInt32();
            if (length == 0)
            {
                text = string.Empty;
            }
            else
            {
                var textData = reader.ReadBytes(length);
                text = Encoding.Unicode.GetString(textData);
            }
            // The variable name follows the text in the same count-plus-bytes form.
            var variableNameLength = reader.ReadInt32();
            if (variableNameLength == 0)
            {
                variableName = string.Empty;
            }
            else
            {
                var data = reader.ReadBytes(variableNameLength);
                variableName = Encoding.Unicode.GetString(data);
            }

            // The marking order is present only from version 13.08 on. An older record leaves the
            // field as it was, which is the enum's zero value on a new instance.
            if (version >= 13.08f)
            {
                markingOrder = (MarkingOrder)reader.ReadInt32();
            }

            if(version >= 24.0f)
            {
                // Hatching direction is read before hatch line direction, the same order Serialize
                // uses.
                hatchingDirection = (BarcodeScanDirection)reader.ReadInt32();
                hatchLineDirection = (BarcodeScanDirection)reader.ReadInt32();
            }
            // From 24.02 on, the serial number variable name and the new-line flag close the
            // record. For example, a 24.0 or 24.01 record reads the directions but neither of
            // these, while a 13.08 record stops after the marking order.
            if (version >= 24.02f)
            {
                int serialNumberVariableNameLength = reader.ReadInt32();
                if (serialNumberVariableNameLength == 0)
                {
                    SerialNumberVariableName = string.Empty;
                }
                else
                {
                    var data = reader.ReadBytes(serialNumberVariableNameLength);
                    SerialNumberVariableName = Encoding.Unicode.GetString(data);
                }
                IgnoreNewLineCharacter = reader.ReadBoolean();
            }
        }
        /// <summary>
        /// Writes every field, including those that Deserialize reads only for certain versions, so
        /// the output matches what Deserialize expects for version 24.02 and above. The hatch
        /// pattern and location are dereferenced directly and have to be set before calling.
        /// </summary>
        public override void Serialize(BinaryWriter writer)
        {
            writer.Write(height);
            writer.Write(angle);
            writer.Write(invertImage);
            writer.Write(location.X);
            writer.Write(location.Y);
            writer.Write(location.Z);
            writer.Write((int)errorCorrectionLevel);
            writer.Write((int)codeSize);
            writer.Write((int)encodingMode);
            writer.Write((int)maskPattern);
            writer.Write(quietZone);
            writer.Write(autoExpand);
            writer.Write((int)hatchPattern.BarcodeHatchPatternType);
            hatchPattern.Serialize(writer);
            // Null and empty text both produce a zero count with no bytes, which Deserialize turns
            // into string.Empty, so null comes back as an empty string.
            if (string.IsNullOrEmpty(text))
            {
                writer.Write(0);
            }
            else
            {
                var textData = Encoding.Unicode.GetBytes(text);
                writer.Write(textData.Length);
                writer.Write(textData);
            }

            if(string.IsNullOrEmpty(variableName))
            {
                writer.Write(0);
            }
            else
            {
                var data = Encoding.Unicode.GetBytes(variableName);
                writer.Write(data.Length);
                writer.Write(data);
            }

            // The marking order and both directions are always written as 32-bit integers, with
            // hatching direction first.
            writer.Write((int)markingOrder);
            writer.Write((int)hatchingDirection);
            writer.Write((int)hatchLineDirection);
            // Same count-plus-bytes form as the text, followed by the one-byte new-line flag.
            if (string.IsNullOrEmpty(SerialNumberVariableName))
            {
                writer.Write(0);
            }
            else
            {
                var data = Encoding.Unicode.GetBytes(SerialNumberVariableName);
                writer.Write(data.Length);
                writer.Write(data);
            }
            writer.Write(IgnoreNewLineCharacter);
        }
        #endregion
    }
}
