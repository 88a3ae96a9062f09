using WelveVex.ScanDevice.Base;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;

namespace WelveVex.ScanDevice.ScanInterface.Command
{
    /// <summary>
    /// Command to draw text on the surface of a job
    /// </summary>
    public class DynamicTextScanCommand : ScanCommand
    {
        private WelveVex.ScanDevice.Base.Point3D location;
        private float textHeight;
        private string variableName;
        private string defaultText;
        private bool evaluateVariableTags;
        private string fontName;
        private float interCharacterGap;
        private float scaleX;
        private float scaleY;
        private float rotationAngle;
        private int dotDurationInMicroseconds;
        /// <summary>
        /// The comments on these fields give the format version in which each was added to the
        /// stream.
        /// </summary>
        private MarkingOrder markingOrder; // version 13.08
        private LineHatchPattern hatchPattern; // version 13.08
        private ReferencePositionType referencePosition; // version 24.03
        private List<HatchPattern> patternList;
        private float textBoxHeight;
        private float textBoxWidth;
        private Point3D textBoxLocation;
        private SInfTextHorizontalAlign textHorizontalAlign;
        private SInfTextVerticalAlign textVerticalAlign;

        /// <summary>
        /// Gets or sets the location to render the text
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
        /// Gets or sets the text height in millimetre
        /// </summary>
        public float TextHeight
        {
            get
            {
                return this.textHeight;
            }
            set
            {
                this.textHeight = value;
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
        /// Gets or sets the default static text. This would be use when variable name does not match any available variable name (data source).
        /// </summary>
        public string DefaultText
        {
            get
            {
                return this.defaultText;
            }
            set
            {
                this.defaultText = value;
            }
        }

        /// <summary>
        /// Gets or sets the setting to evaluate the variable tags in the variable value
        /// </summary>
        public bool EvaluateVariableTags
        {
            get
            {
                return this.evaluateVariableTags;
            }
            set
            {
                this.evaluateVariableTags = value;
            }
        }

        /// <summary>
        /// Gets or sets the font name
        /// </summary>
        public string FontName
        {
            get
            {
                return this.fontName;
            }
            set
            {
                this.fontName = value;
            }
        }

        /// <summary>
        /// Gets or sets the setting to control the additianal spacing between characters
        /// </summary>
        public float InterCharacterGap
        {
            get
            {
                return this.interCharacterGap;
            }
            set
            {
                this.interCharacterGap = value;
            }
        }

        /// <summary>
        /// Gets or sets the X scaling factor
        /// </summary>
        public float ScaleX
        {
            get
            {
                return this.scaleX;
            }
            set
            {
                this.scaleX = value;
            }
        }

        /// <summary>
        /// Gets or sets the Y scaling factor
        /// </summary>
        public float ScaleY
        {
            get
            {
                return this.scaleY;
            }
            set
            {
                this.scaleY = value;
            }
        }

        /// <summary>
        /// Gets or sets the angle of rotation
        /// </summary>
        public float RotationAngle
        {
            get
            {
                return this.rotationAngle;
            }
            set
            {
                this.rotationAngle = value;
            }
        }

        /// <summary>
        /// Gets the command type
        /// </summary>
        public override ScanCommandType ScanCommandType
        {
            get
            {
                return ScanCommandType.DynamicText;
            }
        }
        
        /// <summary>
        /// Gets or sets the dot duration in microseconds
        /// </summary>
        public int DotDurationInMicroseconds
        {
            get
            {
                return this.dotDurationInMicroseconds;
            }
            set
            {
                this.dotDurationInMicroseconds = value;
            }
        }

        /// <summary>
        /// Gets or sets the marking order in job of text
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
        /// Gets or sets the hatch pattern
        /// </summary>
        public LineHatchPattern HatchPattern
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
        /// Gets or sets the serial number variable name.Evaluated prior to sending command to the device.
        /// </summary>
        public string SerialNumberVariableName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to ignore new line character while generating the text
        /// </summary>
        public bool IgnoreNewLineCharacter { get; set; }

        /// <summary>
        /// Gets or sets the reference position
        /// </summary>
        public ReferencePositionType ReferencePosition
        {
            get
            {
                return this.referencePosition;
            }

            set
            {
                this.referencePosition = value;
            }
        }

        /// <summary>
        /// Gets or sets the transformation matrix
        /// </summary>
        public Matrix TransformationMatrix { get; set; }

        /// <summary>
        /// Gets the hatch pattern list
        /// <para>It represents the hatch patterns available in scan buffer data.</para> 
        /// <para>User can change the hatch pattern with available hatch patterns to have different style for text drawing</para>
        /// </summary>
        public ReadOnlyCollection<HatchPattern> HatchPatternList
        {
            get
            {
                // Returns a read-only copy, so patterns added or replaced afterwards are not seen
                // by a collection that was taken earlier.
                return new List<HatchPattern>(this.patternList).AsReadOnly();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether scan command has a primitive line hatch pattern created by LineHatchPattern
        /// </summary>
        public bool IsPrimitiveLineHatchPatternSet { get; set; }

        /// <summary>
        /// Gets or sets the text box height
        /// </summary>
        public float TextBoxHeight
        {
            get
            {
                return this.textBoxHeight;
            }

            set
            {
                this.textBoxHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets the text box width
        /// </summary>
        public float TextBoxWidth
        {
            get
            {
                return this.textBoxWidth;
            }

            set
            {
                this.textBoxWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets the text box location
        /// </summary>
        public Point3D TextBoxLocation
        {
            get
            {
                return this.textBoxLocation;
            }

            set
            {
                this.textBoxLocation = value;
            }
        }

        /// <summary>
        /// Gets or sets the text haorizontal alignment
        /// </summary>
        public SInfTextHorizontalAlign TextHorizontalAlign
        {
            get
            {
                return this.textHorizontalAlign;
            }

            set
            {
                this.textHorizontalAlign = value;
            }
        }

        /// <summary>
        /// Gets or sets the text vertical alignment
        /// </summary>
        public SInfTextVerticalAlign TextVerticalAlign
        {
            get
            {
                return this.textVerticalAlign;
            }

            set
            {
                this.textVerticalAlign = value;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public DynamicTextScanCommand()
        {
            this.hatchPattern = new LineHatchPattern();
            this.patternList = new List<HatchPattern>();
            this.IsPrimitiveLineHatchPatternSet = false;
            // Streams older than 13.08 carry no marking order, so this default is the value they
            // load with.
            this.markingOrder = MarkingOrder.BeforeOtherText; // default marking order for backward compatibility
        }

        /// <summary>
        /// Adds hatch patterns to the command
        /// </summary>
        /// <param name="patterns">Hatch pattern list to add</param>
        public void AddPatterns(IList<HatchPattern> patterns)
        {
            this.patternList.AddRange(patterns);
        }

        /// <summary>
        /// Deserializes the command from input reader
        /// </summary>
        public override void Deserialize(BinaryReader reader, float version)
        {
            this.textHeight = reader.ReadSingle();
            this.interCharacterGap = reader.ReadSingle();
            this.location = new Point3D();
            this.location.X = reader.ReadSingle();
            this.location.Y = reader.ReadSingle();
            this.location.Z = reader.ReadSingle();
            this.scaleX = reader.ReadSingle();
            this.scaleY = reader.ReadSingle();
            this.rotationAngle = reader.ReadSingle();
            this.evaluateVariableTags = reader.ReadBoolean();
            // Strings are stored as an Int32 UTF-16 byte count followed by the bytes. For example,
            // "Arial" is stored as 10 followed by 10 bytes. A count of 0 gives an empty string.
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

            int defaultTextLength = reader.ReadInt32();
            if (defaultTextLength == 0)
            {
                this.defaultText = string.Empty;
            }
            else
            {
                byte[] textBytes = reader.ReadBytes(defaultTextLength);
                this.defaultText = Encoding.Unicode.GetString(textBytes);
            }

            int fontNameLength = reader.ReadInt32();
            if (fontNameLength == 0)
            {
                this.fontName = string.Empty;
            }
            else
            {
                byte[] textBytes = reader.ReadBytes(fontNameLength);
                this.fontName = Encoding.Unicode.GetString(textBytes);
            }

            // Backward compatibility
            if (version >= 13.07f)
            {
                this.dotDurationInMicroseconds = reader.ReadInt32();
            }

            if (version >= 13.08f)
            {
                this.markingOrder = (WelveVex.ScanDevice.Base.MarkingOrder)reader.ReadInt32();
                // The hatch pattern data follows the marking order directly and is read without
                // passing the version.
                this.hatchPattern.Deserialize(reader);
            }

            if (version >= 24.02f)
            {
                var serialNumberVariableLength = reader.ReadInt32();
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

            if (version >= 24.03f)
            {
                this.referencePosition = (ReferencePositionType)reader.ReadInt32();
            }

            // Streams from 25.00 up to, but not including, 31.01 hold an extra Int32 that is read
            // only to stay aligned with the following fields; its value is discarded.
            if (version >= 25.00f && version < 31.01f)
            {
                reader.ReadInt32();
            }

            // The six elements are stored in the order of Matrix.Elements: m11, m12, m21, m22, dx,
            // dy. The identity transform is 1, 0, 0, 1, 0, 0.
            if (version >= 31.01f)
            {
                this.TransformationMatrix = new Matrix();
                float[] elements = new float[6];
                elements[0] = reader.ReadSingle();
                elements[1] = reader.ReadSingle();
                elements[2] = reader.ReadSingle();
                elements[3] = reader.ReadSingle();
                elements[4] = reader.ReadSingle();
                elements[5] = reader.ReadSingle();
                this.TransformationMatrix = new Matrix(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5]);
            }
            else
            {
                // Older jobs store no matrix; they get the identity, so the job builders that
                // read its elements do not fail on them.
                this.TransformationMatrix = new Matrix();
            }

            if (version >= 31.04f)
            {
                // Replaces the existing pattern list rather than appending to it, so patterns
                // added before loading are dropped.
                this.patternList = new List<HatchPattern>();
                ScanCommandUtilities.DeserializeHatchPatternList(reader, version, this.patternList);
            }
        }

        /// <summary>
        /// Serializes the command to input writer
        /// </summary>
        public override void Serialize(BinaryWriter writer)
        {
            writer.Write(this.textHeight);
            writer.Write(this.interCharacterGap);
            writer.Write(this.location.X);
            writer.Write(this.location.Y);
            writer.Write(this.location.Z);
            writer.Write(this.scaleX);
            writer.Write(this.scaleY);
            writer.Write(this.rotationAngle);
            writer.Write(this.evaluateVariableTags);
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

            if (string.IsNullOrEmpty(this.defaultText))
            {
                writer.Write(0);
            }
            else
            {
                byte[] defaultTextBytes = Encoding.Unicode.GetBytes(this.defaultText);
                writer.Write(defaultTextBytes.Length);
                writer.Write(defaultTextBytes);
            }

            if (string.IsNullOrEmpty(this.fontName))
            {
                writer.Write(0);
            }
            else
            {
                byte[] fontNameBytes = Encoding.Unicode.GetBytes(this.fontName);
                writer.Write(fontNameBytes.Length);
                writer.Write(fontNameBytes);
            }

            // Backward compatibility
            writer.Write(this.dotDurationInMicroseconds); // v13.7
            writer.Write((int)this.markingOrder); // v13.8
            this.hatchPattern.Serialize(writer);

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

            writer.Write(this.IgnoreNewLineCharacter);
            writer.Write((int)this.referencePosition);

            // Matrix.Elements returns a new array on each access, so these six reads each build
            // one. The order must match the constructor call in Deserialize.
            Matrix matrix = this.TransformationMatrix ?? new Matrix();
            writer.Write(matrix.Elements[0]);
            writer.Write(matrix.Elements[1]);
            writer.Write(matrix.Elements[2]);
            writer.Write(matrix.Elements[3]);
            writer.Write(matrix.Elements[4]);
            writer.Write(matrix.Elements[5]);

            // Writes the copy returned by HatchPatternList, in the order it is read back by
            // DeserializeHatchPatternList.
            ScanCommandUtilities.SerializeHatchPatternList(writer, this.HatchPatternList);
        }
    }
}
