/*
 * Holds the settings of one linear barcode mark and converts them to and from a binary stream.
 * Deserialize reads the fields in a fixed order and checks the version before reading later
 * fields: marking order from 13.08, human-readable data from 23.01 (with margins from 24.01), and
 * the serial number variable plus newline flag from 24.02. Serialize takes no version and always
 * writes every field in the newest layout, so its output has to be read back with version 24.02 or
 * later. Most strings are stored as an Int32 byte count followed by UTF-16 bytes. The hatch
 * pattern is stored as a type code followed by its own payload, and the code picks the concrete
 * class when reading.
 */
using WelveVex.ScanDevice.Base;
using System.IO;
using System.Text;

namespace WelveVex.ScanDevice.ScanInterface.Command
{
    /// <summary>
    /// Command to generate a barcode on the surface of a job
    /// </summary>
    public class LinearBarcodeScanCommand : ScanCommand
    {
        private WelveVex.ScanDevice.Base.BarcodeType barcodeType;
        private float height;
        private float width;
        private float printRatio;
        private string text;
        /// <summary>
        /// The constructor does not set this. Deserialize builds it from the stored type code, and
        /// Serialize reads its BarcodeHatchPatternType, so it has to be assigned before writing.
        /// </summary>
        private SciBarcodeHatchPattern hatchPattern;
        private float angle;
        private bool invertImage;
        private bool quietZone;
        private WelveVex.ScanDevice.Base.Point3D location;
        /// <summary>
        /// Only read for streams of version 13.08 or later. For older streams it keeps whatever
        /// value it had before the read, but Serialize always writes it.
        /// </summary>
        private WelveVex.ScanDevice.Base.MarkingOrder markingOrder; // script version 13.08
        /// <summary>
        /// The constructor creates a default instance. Deserialize sets it to null when a 23.01+
        /// stream flags no human-readable data, and Serialize then writes only a false flag.
        /// </summary>
        private WelveVex.ScanDevice.Base.BarcodeHumanReadableData humanReadableData; // script version 23.01
        private string variableName;
        
        /// <summary>
        /// Gets or sets the location
        /// </summary>
        public WelveVex.ScanDevice.Base.Point3D Location
        {
            get
            {
                return this.location;
            }
            set
            {
                this.location = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of variable to be referred in the Scan Job
        /// </summary>
        public string VariableName
        {
            get
            {
                return this.variableName;
            }
            set
            {
                this.variableName = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the type of barcode to be printed
        /// </summary>
        public WelveVex.ScanDevice.Base.BarcodeType BarcodeType
        {
            get
            {
                return this.barcodeType;
            }
            set
            {
                this.barcodeType = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of barcode in mm
        /// </summary>
        public float Height
        {
            get
            {
                return this.height;
            }
            set
            {
                this.height = value;
            }
        }

        /// <summary>
        /// Gets or sets the width of barcode in mm
        /// </summary>
        public float Width
        {
            get
            {
                return this.width;
            }
            set
            {
                this.width = value;
            }
        }

        /// <summary>
        /// Gets or sets the print ratio of 2D barcode
        /// <para>Print Ratio 0.5 to 4 inclusive</para>
        /// </summary>
        public float PrintRatio
        {
            get
            {
                return this.printRatio;
            }
            set
            {
                this.printRatio = value;
            }
        }

        /// <summary>
        /// Gets or sets the text of the barcode
        /// </summary>
        public string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                this.text = value;
            }
        }

        /// <summary>
        /// Gets or sets the barcode hatch pattern
        /// </summary>
        public SciBarcodeHatchPattern HatchPattern
        {
            get
            {
                return this.hatchPattern;
            }
            set
            {
                this.hatchPattern = value;
            }
        }

        /// <summary>
        /// Gets or sets rotation angle
        /// </summary>
        public float Angle
        {
            get
            {
                return this.angle;
            }
            set
            {
                this.angle = value;
            }
        }

        /// <summary>
        /// Gets or sets the invert image
        /// <para>True will invert the image white to black & black to white</para>
        /// </summary>
        public bool InvertImage
        {
            get
            {
                return this.invertImage;
            }
            set
            {
                this.invertImage = value;
            }
        }

        /// <summary>
        /// Gets or sets the quiet zone setting
        /// <para>True will include quiet zone area of 10x narrow element width around the barcode</para>
        /// </summary>
        public bool QuietZone
        {
            get
            {
                return this.quietZone;
            }
            set
            {
                this.quietZone = value;
            }
        }

        /// <summary>
        /// Gets or sets the marking order in job of barcode
        /// </summary>
        public MarkingOrder MarkingOrder
        {
            get
            {
                return this.markingOrder;
            }
            set
            {
                this.markingOrder = value;
            }
        }

        /// <summary>
        /// Gets or sets the human readable data of barcode
        /// </summary>
        public BarcodeHumanReadableData HumanReadableData
        {
            get
            {
                return this.humanReadableData;
            }
            set
            {
                this.humanReadableData = value;
            }
        }

        /// <summary>
        /// Gets or sets the serial number variable name. Evaluated prior to sending command to the device.
        /// </summary>
        public string SerialNumberVariableName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to ignore new line character while generating the barcode
        /// </summary>
        public bool IgnoreNewLineCharacter { get; set; }

        /// <summary>
        /// Reads fields in the same order that SerializeHumanReadableData writes them. The caller
        /// passes in a freshly created object, so fields skipped for pre-24.01 streams keep that
        /// object's defaults.
        /// </summary>
        private static void DeserializeHumanReadableData(BarcodeHumanReadableData barcodeHumanReadableData, BinaryReader reader, float version)
        {
            barcodeHumanReadableData.ShowHumanReadableText = reader.ReadBoolean();
            barcodeHumanReadableData.HatchType = (WelveVex.ScanDevice.Base.BarcodeHumanReadableHatchType)reader.ReadInt32();
            barcodeHumanReadableData.HatchLineGap = reader.ReadSingle();
            barcodeHumanReadableData.HatchLineAngle = reader.ReadSingle();
            barcodeHumanReadableData.TextHeight = reader.ReadSingle();
            // Uses BinaryReader's own length-prefixed string format, not the Int32 byte count plus
            // UTF-16 bytes used for the command's other strings. The writer side must match this.
            barcodeHumanReadableData.FontName = reader.ReadString();
            barcodeHumanReadableData.AutoCalculateTextHeight = reader.ReadBoolean();
            barcodeHumanReadableData.MarkingOrder = (WelveVex.ScanDevice.Base.MarkingOrder)reader.ReadInt32();
            if (version >= 24.01f)
            {
                barcodeHumanReadableData.JustifyText = reader.ReadBoolean();
                barcodeHumanReadableData.AutoCalculateTextMargin = reader.ReadBoolean();
                // A new margin object is created even when the next flag is false. After any
                // 24.01+ read, TextMargin is therefore non-null and holds default margins.
                barcodeHumanReadableData.TextMargin = new BarcodeHumanReadableTextMargin();
                // This presence flag is written by SerializeHumanReadableData before the four
                // margins. A true flag means top, bottom, left and right follow as four floats.
                if (reader.ReadBoolean())
                {
                    barcodeHumanReadableData.TextMargin.TopMargin = reader.ReadSingle();
                    barcodeHumanReadableData.TextMargin.BottomMargin = reader.ReadSingle();
                    barcodeHumanReadableData.TextMargin.LeftMargin = reader.ReadSingle();
                    barcodeHumanReadableData.TextMargin.RightMargin = reader.ReadSingle();
                }
            }
        }

        /// <summary>
        /// Serializes human readable data
        /// </summary>
        public static void SerializeHumanReadableData(BarcodeHumanReadableData barcodeHumanReadableData, BinaryWriter writer)
        {
            // Writes the full 24.01+ layout every time, including JustifyText,
            // AutoCalculateTextMargin and the margin block, so a reader with an older version
            // would stop reading early.
            writer.Write(barcodeHumanReadableData.ShowHumanReadableText);
            writer.Write((int)barcodeHumanReadableData.HatchType);
            writer.Write(barcodeHumanReadableData.HatchLineGap);
            writer.Write(barcodeHumanReadableData.HatchLineAngle);
            writer.Write(barcodeHumanReadableData.TextHeight);
            // BinaryWriter.Write(string) writes a length prefix and then UTF-8 bytes. It throws on
            // null, so FontName must be set before serializing.
            writer.Write(barcodeHumanReadableData.FontName);
            writer.Write(barcodeHumanReadableData.AutoCalculateTextHeight);
            writer.Write((int)barcodeHumanReadableData.MarkingOrder);
            writer.Write(barcodeHumanReadableData.JustifyText);
            writer.Write(barcodeHumanReadableData.AutoCalculateTextMargin);
            // Writes true and then the margins, and returns so that the false flag below is
            // written only when there is no margin object.
            if (barcodeHumanReadableData.TextMargin != null)
            {
                writer.Write(true);
                SerializeHumanReadableTextMargin(barcodeHumanReadableData.TextMargin, writer);
                return;
            }
            writer.Write(false);
        }

        /// <summary>
        /// Serializes human readable text margin data
        /// </summary>
        public static void SerializeHumanReadableTextMargin(BarcodeHumanReadableTextMargin textMargin, BinaryWriter writer)
        {
            // Writes the order that DeserializeHumanReadableData reads back: top, bottom, left,
            // right.
            writer.Write(textMargin.TopMargin);
            writer.Write(textMargin.BottomMargin);
            writer.Write(textMargin.LeftMargin);
            writer.Write(textMargin.RightMargin);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public LinearBarcodeScanCommand()
        {
            this.humanReadableData = new BarcodeHumanReadableData();
        }

        /// <summary>
        /// Gets the command type
        /// </summary>
        public override ScanCommandType ScanCommandType
        {
            get
            {
                return ScanCommandType.LinearBarcode;
            }
        }

        /// <summary>
        /// Turns the stored type code into an empty pattern object of the matching class, which
        /// then reads its own fields. It returns null for any value other than the four listed.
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

        /// <summary>
        /// Deserializes the command from input reader
        /// </summary>
        public override void Deserialize(BinaryReader reader, float version)
        {
            // The order of reads here must match Serialize exactly. Any field added on one side
            // without the other shifts every following field.
            this.barcodeType = (BarcodeType)reader.ReadInt32();

            this.location = new Point3D();
            this.location.X = reader.ReadSingle();
            this.location.Y = reader.ReadSingle();
            this.location.Z = reader.ReadSingle();

            this.height = reader.ReadSingle();
            this.width = reader.ReadSingle();
            this.angle = reader.ReadSingle();
            this.printRatio = reader.ReadSingle();
            this.invertImage = reader.ReadBoolean();
            this.quietZone = reader.ReadBoolean();
            // The type code comes before the pattern payload so that the right subclass exists
            // before its fields are read. Serialize writes it at the matching point.
            SciBarcodeHatchPatternType hatchPatternType = (SciBarcodeHatchPatternType)reader.ReadInt32();
            this.hatchPattern = CreateBarcodeHatchPattern(hatchPatternType);
            this.hatchPattern.Deserialize(reader, version);
            // The count is in bytes, not characters. With UTF-16, a text of "12345" is stored as
            // 10 followed by 10 bytes. A count of zero stands for an empty string.
            int barcodeContentLength = reader.ReadInt32();
            if (barcodeContentLength == 0)
            {
                this.text = string.Empty;
            }
            else
            {
                byte[] textBytes = reader.ReadBytes(barcodeContentLength);
                this.text = Encoding.Unicode.GetString(textBytes);
            }

            int variableNameLength = reader.ReadInt32();
            if (variableNameLength == 0)
            {
                this.variableName = string.Empty;
            }
            else
            {
                byte[] textBytes = reader.ReadBytes(variableNameLength);
                this.variableName = Encoding.Unicode.GetString(textBytes);
            }

            // For streams older than 13.08, nothing is read here and markingOrder keeps its prior
            // value.
            if (version >= 13.08f)
            {
                this.markingOrder = (MarkingOrder)reader.ReadInt32();
            }

            if (version >= 23.01f)
            {
                // A false flag means the stream has no human-readable data, so the property
                // becomes null rather than keeping the constructor's default instance.
                if (reader.ReadBoolean())
                {
                    this.humanReadableData = new BarcodeHumanReadableData();
                    DeserializeHumanReadableData(this.humanReadableData, reader, version);
                }
                else
                {
                    this.humanReadableData = null;
                }
            }

            // Both the serial number variable and the newline flag were added at 24.02. Older
            // streams leave them unchanged.
            if (version >= 24.02f)
            {
                int serialNumberVariableLength = reader.ReadInt32();
                if (serialNumberVariableLength == 0)
                {
                    this.SerialNumberVariableName = string.Empty;
                }
                else
                {
                    var textBytes = reader.ReadBytes(serialNumberVariableLength);
                    this.SerialNumberVariableName = Encoding.Unicode.GetString(textBytes);
                }

                this.IgnoreNewLineCharacter = reader.ReadBoolean();
            }
        }

        /// <summary>
        /// Serializes the command to input writer
        /// </summary>
        public override void Serialize(BinaryWriter writer)
        {
            // Writes the layout that Deserialize expects with version 24.02 or later, with no
            // version branches.
            writer.Write((int)this.barcodeType);

            writer.Write(this.location.X);
            writer.Write(this.location.Y);
            writer.Write(this.location.Z);

            writer.Write(this.height);
            writer.Write(this.width);
            writer.Write(this.angle);
            writer.Write(this.printRatio);
            writer.Write(this.invertImage);
            writer.Write(this.quietZone);
            writer.Write((int)this.hatchPattern.BarcodeHatchPatternType);
            this.hatchPattern.Serialize(writer);
            // Null and empty text both write a count of zero, so a null text is read back as an
            // empty string. The same holds for the variable name and the serial number variable
            // below.
            if (string.IsNullOrEmpty(this.text))
            {
                writer.Write(0);
            }
            else
            {
                byte[] contentBytes = Encoding.Unicode.GetBytes(this.text);
                writer.Write(contentBytes.Length);
                writer.Write(contentBytes);
            }

            if (string.IsNullOrEmpty(this.variableName))
            {
                writer.Write(0);
            }
            else
            {
                byte[] variableNameBytes = Encoding.Unicode.GetBytes(this.variableName);
                writer.Write(variableNameBytes.Length);
                writer.Write(variableNameBytes);
            }

            // Written unconditionally, to match the 13.08+ read.
            writer.Write((int)this.markingOrder);

            // This boolean is the presence flag that Deserialize reads at 23.01+ to decide between
            // reading data and setting null.
            if (this.humanReadableData != null)
            {
                writer.Write(true);
                SerializeHumanReadableData(this.humanReadableData, writer);
            }
            else
            {
                writer.Write(false);
            }

            if (string.IsNullOrEmpty(this.SerialNumberVariableName))
            {
                writer.Write(0);
            }
            else
            {
                byte[] serialNumberVariableBytes = Encoding.Unicode.GetBytes(this.SerialNumberVariableName);
                writer.Write(serialNumberVariableBytes.Length);
                writer.Write(serialNumberVariableBytes);
            }

            // This is the last field of the stream, the same as the last read in the 24.02 block
            // of Deserialize.
            writer.Write(this.IgnoreNewLineCharacter);
        }
    }
}
