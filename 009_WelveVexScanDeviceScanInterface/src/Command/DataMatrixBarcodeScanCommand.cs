/*
 * Holds the settings for marking one Data Matrix barcode and converts them to and from a binary
 * stream. Deserialize reads the fields in a fixed order and uses the stored format version to
 * decide whether the later fields exist. Serialize always writes every field in that same order,
 * so a stream written here is read back in full only at version 24.02 or higher. The hatch
 * pattern's type code comes before its own data and decides which pattern class is built. Strings
 * are stored as an Int32 byte count followed by UTF-16 little-endian bytes.
 */
using System;
using System.Text;
using System.IO;
using WelveVex.ScanDevice.Base;

namespace WelveVex.ScanDevice.ScanInterface.Command
{
    /// <summary>
    /// Most public properties pass straight through to the private fields at the end of the class
    /// and do no checks.
    /// </summary>
    public class DataMatrixBarcodeScanCommand : ScanCommand
    {
        public Point3D Location
        {
            get { return location; }
            set { location = value; }
        }
        
        public string VariableName
        {
            get { return variableName; }
            set { variableName = value; }
        }

        public DataMatrixSize DataMatrixSize
        {
            get { return dataMatrixSize; }
            set { dataMatrixSize = value; }
        }

        public float Height
        {
            get { return height; }
            set { height = value; }
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public SciBarcodeHatchPattern HatchPattern
        {
            get { return hatchPattern; }
            set { hatchPattern = value; }
        }

        public float Angle
        {
            get { return angle; }
            set { angle = value; }
        }

        public bool InvertImage
        {
            get { return invertImage; }
            set { invertImage = value; }
        }

        public bool QuietZone
        {
            get { return quietZone; }
            set { quietZone = value; }
        }

        public DataMatrixFormat DataMatrixFormat
        {
            get { return dataMatrixFormat; }
            set { dataMatrixFormat = value; }
        }

        public bool AutoExpand
        {
            get { return autoExpand; }
            set { autoExpand = value; }
        }

        public MarkingOrder MarkingOrder
        {
            get { return markingOrder; }
            set { markingOrder = value; }
        }

        public BarcodeScanDirection HatchLineDirection
        {
            get { return hatchLineDirection; }
            set { hatchLineDirection = value; }
        }
        public BarcodeScanDirection HatchingDirection
        {
            get { return hatchingDirection; }
            set { hatchingDirection = value; }
        }

        /// <summary>
        /// Stored only in streams of version 24.02 or later, together with IgnoreNewLineCharacter.
        /// </summary>
        public string SerialNumberVariableName { get; set; }

        public bool IgnoreNewLineCharacter { get; set; }

        /// <summary>
        /// Serialize does not write this and Deserialize does not read it, so a command built by
        /// Deserialize keeps the false set in the constructor.
        /// </summary>
        public bool IsSemiT70516Type { get; set; }

        public DataMatrixBarcodeScanCommand() 
        {
            IsSemiT70516Type = false;
        }
        /// <summary>
        /// Always reports DataMatrix, whatever the field values are.
        /// </summary>
        public override ScanCommandType ScanCommandType
        {
            get { return ScanCommandType.DataMatrix; }
        }

        /// <summary>
        /// Maps the stored hatch type code to a new, empty pattern object, which then reads its own
        /// fields. A code outside the five listed cases yields null.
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
                case SciBarcodeHatchPatternType.DotCircle:
                    return new SciDotCircleBarcodeHatchPattern();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Reads the fields in exactly the order Serialize writes them. Fields missing from an
        /// older stream keep their current values, which are the defaults on a new object. For
        /// example, a version 13.08 stream ends after markingOrder, so the two directions and the
        /// serial-number fields are not read.
        /// </summary>
        public override void Deserialize(BinaryReader reader, float version)
        {
            height = reader.ReadSingle();
            angle = reader.ReadSingle();
            invertImage = reader.ReadBoolean();
            location = new Point3D();
            location.X = reader.ReadSingle();
            location.Y = reader.ReadSingle();
            location.Z = reader.ReadSingle();
            dataMatrixFormat = (DataMatrixFormat)reader.ReadInt32();
            dataMatrixSize = (DataMatrixSize)reader.ReadInt32();
            autoExpand = reader.ReadBoolean();
            quietZone = reader.ReadBoolean();

            // The type code must be read first so that the right subclass exists before its fields
            // are read. The version is passed on so the pattern can apply its own version checks.
            SciBarcodeHatchPatternType hatchPatternType = (SciBarcodeHatchPatternType)reader.ReadInt32();
            hatchPattern = CreateBarcodeHatchPattern(hatchPatternType);
            hatchPattern.Deserialize(reader, version);

            // A count of 0 means empty text. Otherwise the count is in bytes, not characters, so 6
            // bytes decode to 3 UTF-16 characters.
            int textStrLen = reader.ReadInt32();
            if (textStrLen == 0)
            {
                text = string.Empty;
            }
            else
            {
                byte[] buffer = reader.ReadBytes(textStrLen);
                text = Encoding.Unicode.GetString(buffer);
            }
            int variableStrLen = reader.ReadInt32();
            if (variableStrLen == 0)
            {
                variableName = string.Empty;
            }
            else
            {
                var buffer = reader.ReadBytes(variableStrLen);
                variableName = Encoding.Unicode.GetString(buffer);
            }
            // Marking order was added to the format at 13.08.
            if(version >= 13.08f)
            {
                markingOrder = (MarkingOrder)reader.ReadInt32(); 
            }
            // Hatching direction is stored before hatch line direction, and Serialize keeps the
            // same order.
            if (version >= 24f)
            {
                hatchingDirection = (BarcodeScanDirection)reader.ReadInt32();
                hatchLineDirection = (BarcodeScanDirection)reader.ReadInt32();
            }
            if (version >= 24.02f)
            {
                int serialNumberVariableNameStrlen = reader.ReadInt32();
                if (serialNumberVariableNameStrlen == 0)
                {
                    SerialNumberVariableName = string.Empty;
                }
                else
                {
                    var buffer = reader.ReadBytes(serialNumberVariableNameStrlen);
                    SerialNumberVariableName = Encoding.Unicode.GetString(buffer);
                }
                IgnoreNewLineCharacter = reader.ReadBoolean();
            }
        }

        /// <summary>
        /// Writes the newest layout and takes no version argument. Location and hatchPattern must
        /// be set, because their members are read directly.
        /// </summary>
        public override void Serialize(BinaryWriter writer)
        {
            writer.Write(height);
            writer.Write(angle);
            writer.Write(invertImage);
            writer.Write(location.X);
            writer.Write(location.Y);
            writer.Write(location.Z);
            writer.Write((int)dataMatrixFormat);
            writer.Write((int)dataMatrixSize);
            writer.Write(autoExpand);
            writer.Write(quietZone);
            // The code is taken from the pattern object itself, so Deserialize can pick the same
            // subclass through CreateBarcodeHatchPattern.
            writer.Write((int)hatchPattern.BarcodeHatchPatternType);
            hatchPattern.Serialize(writer);
            // Null text and empty text are both written as a zero count and read back as an empty
            // string. For example, "AB" is written as the count 4 followed by 4 bytes.
            if (string.IsNullOrEmpty(text))
            {
                writer.Write(0);
            }
            else
            {
                Byte[] buffer = Encoding.Unicode.GetBytes(text);
                writer.Write(buffer.Length);
                writer.Write(buffer);
            }
            if (string.IsNullOrEmpty(variableName))
            {
                writer.Write(0);
            }
            else
            {
                Byte[] buffer = Encoding.Unicode.GetBytes(variableName);
                writer.Write(buffer.Length);
                writer.Write(buffer);
            }
            // Everything from here on is written unconditionally, so it lines up with the reader
            // only at version 24.02 and later.
            writer.Write((int)markingOrder);

            writer.Write((int)hatchingDirection);
            writer.Write((int)hatchLineDirection);

            if (string.IsNullOrEmpty(SerialNumberVariableName))
            {
                writer.Write(0);
            }
            else
            {
                var buffer = Encoding.Unicode.GetBytes(SerialNumberVariableName);
                writer.Write(buffer.Length);
                writer.Write(buffer);
            }
            writer.Write(IgnoreNewLineCharacter);
        }

        private float height;
        private String text;
        private SciBarcodeHatchPattern hatchPattern;
        private float angle;
        private bool invertImage;
        private Point3D location;
        private DataMatrixFormat dataMatrixFormat;
        private DataMatrixSize dataMatrixSize;
        private string variableName;
        private bool autoExpand;
        private bool quietZone;
        private MarkingOrder markingOrder;
        private BarcodeScanDirection hatchLineDirection;
        private BarcodeScanDirection hatchingDirection;
    }
}
