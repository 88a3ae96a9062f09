/*
 * Describes a PDF417 barcode to mark (size, angle, position, text, fill pattern and encoding
 * options) and writes or reads it as a flat binary record. The hatch pattern is stored as a 32-bit
 * type tag followed by the pattern's own data. On reading, CreateBarcodeHatchPattern turns the tag
 * into an empty object of the matching class, and that object then reads its data. Strings are
 * stored as a 32-bit byte count followed by UTF-16 little-endian bytes. Deserialize branches on
 * the version to read older layouts, while Serialize writes the single layout that Deserialize
 * expects at version 24.02 and above.
 */
using WelveVex.ScanDevice.Base;
using System.IO;
using System.Text;

namespace WelveVex.ScanDevice.ScanInterface.Command
{
    public class Pdf417BarcodeScanCommand : ScanCommand
    {
        #region overriden members

        public override ScanCommandType ScanCommandType
        {
            get
            {
                return ScanCommandType.Pdf417;
            }
        }

        #endregion

        #region properties

        public float Height
        {
            get;
            set;
        }

        public float Width
        {
            get;
            set;
        }

        public float Angle
        {
            get;
            set;
        }

        public Point3D Location
        {
            get;
            set;
        }

        public SciBarcodeHatchPattern HatchPattern
        {
            get;
            set;
        }

        public string Text
        {
            get;
            set;
        }

        public bool InvertImage
        {
            get;
            set;
        }

        public float PrintRatio
        {
            get;
            set;
        }

        public int NumberOfRows
        {
            get;
            set;
        }

        public int NumberOfColumns
        {
            get;
            set;
        }

        public bool QuietZone
        {
            get;
            set;
        }

        public bool AutoExpand
        {
            get;
            set;
        }

        public bool IncludeOutline
        {
            get;
            set;
        }

        public Pdf417CompactionMode CompactionMode
        {
            get;
            set;
        }

        public Pdf417ErrorCorrectionLevel ErrorCorrectionLevel
        {
            get;
            set;
        }


        public MarkingOrder MarkingOrder
        {
            get;
            set;
        }

        public string VariableName
        {
            get;
            set;
        }

        public BarcodeScanDirection HatchLineDirection
        {
            get;
            set;
        }

        public BarcodeScanDirection HatchingDirection
        {
            get;
            set;
        }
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

        #region override methods

        /// <summary>
        /// Field order here defines the record, so each write needs a matching read at the same
        /// position in Deserialize. HatchPattern and Location are dereferenced directly, so both
        /// have to be set before calling.
        /// </summary>
        public override void Serialize(BinaryWriter writer)
        {
            writer.Write(Height);
            writer.Write(Width);
            writer.Write(Angle);
            writer.Write(Location.X);
            writer.Write(Location.Y);
            writer.Write(Location.Z);
            writer.Write((int)HatchPattern.BarcodeHatchPatternType);
            HatchPattern.Serialize(writer);

            // Null and empty text both become a zero length with no bytes, so either one reads
            // back as string.Empty. Otherwise the prefix counts bytes, not characters: "AB"
            // encodes to 4 bytes and is written as 4 followed by those 4 bytes.
            if (string.IsNullOrEmpty(Text))
            {
                writer.Write(0);
            }
            else
            {
                var data = Encoding.Unicode.GetBytes(Text);
                writer.Write(data.Length);
                writer.Write(data);
            }

            writer.Write(InvertImage);
            writer.Write(PrintRatio);
            writer.Write(NumberOfRows);
            writer.Write(NumberOfColumns);
            writer.Write(QuietZone);
            writer.Write(AutoExpand);
            writer.Write(IncludeOutline);
            writer.Write((int)CompactionMode);
            writer.Write((int)ErrorCorrectionLevel);
            writer.Write((int)MarkingOrder);

            if (string.IsNullOrEmpty(VariableName))
            {
                writer.Write(0);
            }
            else
            {
                var data = Encoding.Unicode.GetBytes(VariableName);
                writer.Write(data.Length);
                writer.Write(data);
            }
            writer.Write((int)HatchingDirection);
            writer.Write((int)HatchLineDirection);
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

        public override void Deserialize(BinaryReader reader,float version)
        {
            // Records at version 20.02 or older begin with one extra 32-bit value that is read and
            // discarded. For any version above that, reading starts directly with Height.
            if(version <= 20.02f)
            {
                reader.ReadInt32();
            }
            Height = reader.ReadSingle();
            Width = reader.ReadSingle();
            Angle = reader.ReadSingle();
            // C# evaluates arguments left to right, so the three reads fill X, Y and Z in stream
            // order.
            Location = new Point3D(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
            SciBarcodeHatchPatternType hatchPatternType = (SciBarcodeHatchPatternType)reader.ReadInt32();
            // The pattern object is created from the tag first and then reads its own fields; it
            // is handed the version as well.
            HatchPattern = CreateBarcodeHatchPattern(hatchPatternType);
            HatchPattern.Deserialize(reader,version);

            // A zero length means no bytes follow and gives string.Empty. Any other value is the
            // number of UTF-16 bytes to read, so a length of 6 yields three characters.
            int length = reader.ReadInt32();
            if (length == 0)
            {
                Text = string.Empty;
            }
            else
            {
                var textdata = reader.ReadBytes(length);
                Text = Encoding.Unicode.GetString(textdata);
            }

            InvertImage = reader.ReadBoolean();
            PrintRatio = reader.ReadSingle();
            NumberOfRows = reader.ReadInt32();
            NumberOfColumns = reader.ReadInt32();
            QuietZone = reader.ReadBoolean();
            AutoExpand = reader.ReadBoolean();
            IncludeOutline = reader.ReadBoolean();
            CompactionMode = (Pdf417CompactionMode)reader.ReadInt32();
            ErrorCorrectionLevel = (Pdf417ErrorCorrectionLevel)reader.ReadInt32();
            MarkingOrder = (MarkingOrder)reader.ReadInt32();
            var variableNameLength = reader.ReadInt32();
            if (variableNameLength == 0)
            {
                VariableName = string.Empty;
            }
            else
            {
                var data = reader.ReadBytes(variableNameLength);
                VariableName = Encoding.Unicode.GetString(data);
            }
            // The two direction fields exist from version 24.0 on. For older records they keep
            // whatever values the object already had, which is the enum default of 0 on a new
            // instance.
            if (version >= 24.0f)
            {
                HatchingDirection = (BarcodeScanDirection)reader.ReadInt32();
                HatchLineDirection = (BarcodeScanDirection)reader.ReadInt32();
            }

            // From 24.02 on, the serial number variable name (stored like Text) and the new-line
            // flag follow. A 24.01 record therefore reads the directions but stops before these
            // two fields.
            if(version >= 24.02f)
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

        #endregion

        #region private helper methods

        /// <summary>
        /// Maps the tag read from the stream to a new, empty pattern of the matching class, so the
        /// caller can let it deserialize itself. Each of the four listed tags has its own class.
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
    }
}
