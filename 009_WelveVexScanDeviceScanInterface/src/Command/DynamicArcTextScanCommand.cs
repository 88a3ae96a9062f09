/*
 * Holds the settings for text marked along a circular arc and converts them to and from a binary
 * stream. Deserialize reads a fixed sequence of fields and uses the stored format version to
 * decide whether the later ones exist. Serialize always writes the newest layout. Strings use an
 * Int32 byte count followed by UTF-16 little-endian bytes; null and empty are both stored as a
 * zero count. Besides the single line hatch pattern, the command keeps a separate list of hatch
 * patterns. That list is filled by AddPatterns or Deserialize and is exposed only as a read-only
 * copy.
 */
using WelveVex.ScanDevice.Base;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.IO;
using System.Drawing.Drawing2D;

namespace WelveVex.ScanDevice.ScanInterface.Command
{
    public class DynamicArcTextScanCommand : ScanCommand
    {
        public Point3D Center
        {
            get { return center; }
            set { center = value; }
        }

        public float Radius
        {
            get { return radius; }
            set { radius = value; }
        }

        public bool Clockwise
        {
            get { return clockwise; }
            set { clockwise = value; }
        }

        public float StartAngle
        {
            get { return startAngle; }
            set { startAngle = value; }
        }

        public ArcTextAlign TextAlign
        {
            get { return textAlign; }
            set { textAlign = value; }
        }

        public float InterCharacterGap
        {
            get { return interCharacterGap; }
            set { interCharacterGap = value; }
        }

        public string FontName
        {
            get { return fontName; }
            set { fontName = value; }
        }

        public bool EvaluateVariableTags
        {
            get { return evaluateVariableTags; }
            set { evaluateVariableTags = value; }
        }

        public string DefaultText
        {
            get { return defaultText; }
            set { defaultText = value; }
        }
        public string VariableName
        {
            get { return variableName; }
            set { variableName = value; }
        }

        public float TextHeight
        {
            get { return textHeight; }
            set { textHeight = value; }
        }

        public float Elevation
        {
            get { return elevation; }
            set { elevation = value; }
        }

        public int DotDurationInMicroseconds
        {
            get { return dotDurationInMicroseconds; }
            set{dotDurationInMicroseconds = value;}
        }

        public override ScanCommandType ScanCommandType
        {
            get { return ScanCommandType.DynamicArcText; }
        }

        public MarkingOrder MarkingOrder
        {
            get { return markingOrder; }
            set { markingOrder = value; }
        }

        public LineHatchPattern HatchPattern
        {
            get { return hatchPattern; }
            set { hatchPattern = value; }
        }

        public string SerialNumberVariableName { get; set; }

        public bool IgnoreNewLineCharacter { get; set; }

        public Matrix TransformationMatrix { get; set; }

        private List<HatchPattern> patternList;
        /// <summary>
        /// Each read builds a new read-only list from a copy of the field. Patterns added later
        /// through AddPatterns do not appear in a list that was already handed out.
        /// </summary>
        public ReadOnlyCollection<HatchPattern> HatchPatternList
        {
            get { return new List<HatchPattern>(patternList).AsReadOnly(); }
        }

        public bool IsPrimitiveLineHatchPatternSet { get; set;}

        public float ScaleX
        {
            get { return scaleX; }
            set { scaleX = value; }
        }

        /// <summary>
        /// Starts with a new line hatch pattern and an empty pattern list, so both are still usable
        /// after reading a stream older than 13.08 or 31.04. TransformationMatrix stays null until
        /// it is set or deserialized.
        /// </summary>
        public DynamicArcTextScanCommand()
        {
            hatchPattern = new LineHatchPattern();
            patternList = new List<HatchPattern>();
            IsPrimitiveLineHatchPatternSet = false;
            markingOrder = MarkingOrder.AllVectorsFollowHatchPattern;
        }

        /// <summary>
        /// Appends to the existing list and keeps duplicates. AddRange throws on a null argument.
        /// </summary>
        public void AddPatterns(IList<HatchPattern> patterns)
        {
            this.patternList.AddRange(patterns);
        }

        /// <summary>
        /// Reads the fields in Serialize's order. Each version test marks where a field entered the
        /// format, and fields missing from an older stream keep their current values. For example,
        /// a 13.07 stream supplies the dot duration but not the marking order or hatch pattern, so
        /// those keep the constructor defaults.
        /// </summary>
        public override void Deserialize(BinaryReader reader, float version)
        {
            textHeight = reader.ReadSingle();
            interCharacterGap = reader.ReadSingle();
            center = new Point3D();
            center.X = reader.ReadSingle();
            center.Y = reader.ReadSingle();
            center.Z = reader.ReadSingle();
            radius = reader.ReadSingle();
            startAngle = reader.ReadSingle();
            clockwise = reader.ReadBoolean();
            textAlign = (ArcTextAlign)reader.ReadInt32();
            evaluateVariableTags = reader.ReadBoolean();
            if ( version >= 10.01f )
            {
                elevation = reader.ReadSingle();
            }
            int variableNameLength = reader.ReadInt32();
            if (variableNameLength == 0)
            {
                variableName = string.Empty;
            }
            else
            {
                var buffer = reader.ReadBytes(variableNameLength);
                variableName = Encoding.Unicode.GetString(buffer);
            }
            int defaultTextLength = reader.ReadInt32();
            if (defaultTextLength == 0)
            {
                defaultText = string.Empty;
            }
            else 
            {
                var buffer = reader.ReadBytes(defaultTextLength);
                defaultText = Encoding.Unicode.GetString(buffer);
            }
            int fontNameLength = reader.ReadInt32();
            if (fontNameLength == 0)
            {
                fontName = string.Empty;
            }
            else
            {
                var buffer = reader.ReadBytes(fontNameLength);
                fontName = Encoding.Unicode.GetString(buffer);
            }

            if (version >= 13.07f)
            {
                dotDurationInMicroseconds = reader.ReadInt32();
            }
            if (version >= 13.08f)
            {
                markingOrder = (MarkingOrder)reader.ReadInt32();
                // The line hatch pattern reads its own fields right after the marking order, and
                // it is given no version.
                hatchPattern.Deserialize(reader);
            }
            if (version >= 24.02f)
            {
                int serialNumberVariableNameLength = reader.ReadInt32();
                if (serialNumberVariableNameLength == 0)
                {
                    SerialNumberVariableName = string.Empty;
                }
                else
                {
                    var buffer = reader.ReadBytes(serialNumberVariableNameLength);
                    SerialNumberVariableName = Encoding.Unicode.GetString(buffer);
                }
                IgnoreNewLineCharacter = reader.ReadBoolean();
            }
            //This flag needs to be handled only until 31.00 versiosn logs are not been used
            if (version >= 25.00f && version < 31.01f )
            {
                // The value is read only to step past its four bytes; it is not stored.
                var isRotateGlyphs = reader.ReadInt32();
            }
            if (version >= 31.01f)
            {
                TransformationMatrix = new Matrix();
                // The six values come in the order of Matrix.Elements: M11, M12, M21, M22, then
                // the X and Y offsets. This matches what Serialize writes.
                var m11 = reader.ReadSingle();
                var m12 = reader.ReadSingle();
                var m21 = reader.ReadSingle();
                var m22 = reader.ReadSingle();
                var dx = reader.ReadSingle();
                var dy = reader.ReadSingle();
                TransformationMatrix = new Matrix(m11, m12, m21, m22, dx, dy);
            }
            else
            {
                // Older jobs store no matrix; they get the identity, so the job builders that
                // read its elements do not fail on them.
                TransformationMatrix = new Matrix();
            }
            if( version >= 31.04f )
            {
                // The list is replaced, so for streams of 31.04 or later any patterns added before
                // Deserialize are dropped. Older streams leave the list as it was.
                patternList = new List<HatchPattern>();
                ScanCommandUtilities.DeserializeHatchPatternList(reader, version, patternList);
            }
            // ScaleX is stored from 31.07 up to but not including 32.00, and again from 32.03 on.
            // For example, a 32.01 stream has no ScaleX, so the field keeps its current value.
            if( (version >= 31.07f && version < 32.00f) || version >= 32.03f )
            {
                scaleX = reader.ReadSingle();
            }
        }

        /// <summary>
        /// Always writes the newest layout, including elevation, the matrix, the pattern list and
        /// ScaleX. When TransformationMatrix is not set, the identity matrix is written.
        /// </summary>
        public override void Serialize(BinaryWriter writer)
        {
            writer.Write(textHeight);
            writer.Write(interCharacterGap);
            writer.Write(center.X);
            writer.Write(center.Y);
            writer.Write(center.Z);
            writer.Write(radius);
            writer.Write(startAngle);
            writer.Write(clockwise);
            writer.Write((int)textAlign);
            writer.Write(evaluateVariableTags);
            // Elevation is written unconditionally, because the writer always produces the newest
            // layout.
            writer.Write(elevation);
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
            if (string.IsNullOrEmpty(defaultText))
            {
                writer.Write(0);
            }
            else
            {
                Byte[] buffer = Encoding.Unicode.GetBytes(defaultText);
                writer.Write(buffer.Length);
                writer.Write(buffer);
            }
            if (string.IsNullOrEmpty(fontName))
            {
                writer.Write(0);
            }
            else
            {
                Byte[] buffer = Encoding.Unicode.GetBytes(fontName);
                writer.Write(buffer.Length);
                writer.Write(buffer);
            }

            // Dot duration, marking order and the line hatch pattern fill the positions that
            // readers at 13.07 and 13.08 expect.
            writer.Write(dotDurationInMicroseconds);
            writer.Write((int)markingOrder);
            hatchPattern.Serialize(writer);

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

            // Elements returns M11, M12, M21, M22, dx, dy. The fallback array is the identity
            // matrix in that same order.
            var matrixElements = TransformationMatrix != null
                ? TransformationMatrix.Elements
                : new float[] { 1f, 0f, 0f, 1f, 0f, 0f };
            writer.Write(matrixElements[0]);
            writer.Write(matrixElements[1]);
            writer.Write(matrixElements[2]);
            writer.Write(matrixElements[3]);
            writer.Write(matrixElements[4]);
            writer.Write(matrixElements[5]);

            // The list is written through the shared helper whose counterpart Deserialize uses to
            // read it back.
            ScanCommandUtilities.SerializeHatchPatternList(writer, HatchPatternList);
            // Written last, matching its position in Deserialize.
            writer.Write(scaleX);
        }

        private float textHeight;
        private string variableName;
        private string defaultText;
        private string fontName;
        private float interCharacterGap;
        private Point3D center;
        private float radius;
        private float startAngle;
        private float elevation;
        private int dotDurationInMicroseconds;
        private bool clockwise;
        private ArcTextAlign textAlign;
        private bool evaluateVariableTags;
        private MarkingOrder markingOrder;
        private LineHatchPattern hatchPattern;
        private float scaleX;
    }
}
