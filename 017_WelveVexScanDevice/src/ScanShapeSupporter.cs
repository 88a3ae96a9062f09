/*
 * Converts scan shapes, their characters and their hatch patterns to and from a flat binary
 * stream, and builds the rendering framework's text, path text and barcode hatch objects from the
 * device-side models. Serialize and Deserialize switch on the shape's type and write or read each
 * field in a fixed order, so together they define one format: a field added to one must be added
 * at the same position in the other. The top-level shape's type code is not written here. Only
 * children of groups and hatch boundaries get a type code, and they are rebuilt through
 * ScanShapeCreator and read recursively. Reading fills an already constructed shape in place and
 * skips fields that streams below certain versions do not carry. The remaining helpers compute
 * midpoints, copy points, apply flip settings to a matrix and pick a raster image's lead pixel
 * color.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace WelveVex.ScanDevice
{
    #region ScanShapeSupporter

    /// <summary>
    /// provide some supportive functions related to ScanShape
    /// </summary>
    internal static class ScanShapeSupporter
    {
        /// <summary>
        /// Gets the font name.
        /// </summary>
        /// <param name="fontPath">The font path.</param>
        /// <returns></returns>
        private static void EnsureAvailable(BinaryReader reader, int count, int elementSize)
        {
            // Guards the length-prefixed reads in the raster image branch of Deserialize by
            // comparing the bytes an array would need with what the stream has left, before the
            // array is allocated and filled. The product is computed in long so a large count
            // cannot overflow int. For example, count 1,000,000 with elementSize 4 needs 4,000,000
            // bytes, so a stream with 100 bytes remaining throws EndOfStreamException before the
            // float array is created. Counts of zero or less and streams that cannot seek are not
            // checked here.
            Stream stream = reader.BaseStream;
            if (count > 0 && stream.CanSeek && (long)count * elementSize > stream.Length - stream.Position)
            {
                throw new EndOfStreamException();
            }
        }

        /// <summary>
        /// Used on the human-readable font name of linear barcodes after reading. When the name
        /// ends in .ovf, compared without regard to case, the directory part is dropped and only
        /// the file name with its extension is kept, so "fonts/Simplex.ovf" becomes "Simplex.ovf".
        /// Any other name, such as "Arial", is returned unchanged.
        /// </summary>
        private static string GetFontName(string fontPath)
        {
            string fontName = fontPath;
            // Path.GetExtension returns the dot and the extension, or an empty string when the
            // name has none, so a name without an extension never matches and is kept whole.
            if (System.IO.Path.GetExtension(fontPath).Equals(".Ovf", StringComparison.InvariantCultureIgnoreCase))
            {
                fontName = System.IO.Path.GetFileName(fontPath);
            }
            return fontName;
        }


        #region Text Shape Serialize
        /// <summary>
        /// Creates the character setting from character. 
        /// </summary>
        /// <param name="charInfo">The character info.</param>
        /// <returns></returns>
        private static Ixtador.Framework.Text.CharacterSetting CreateCharacterSetting(Character charInfo)
        {
            // Copies one device-side Character into a new framework CharacterSetting field by
            // field. GetIxtadorTextShape and GetIxtadorPathTextShape call it for every character
            // and then add shape-level hatch patterns and kerning to the result. The italic angle
            // becomes the oblique angle, Angle becomes the rotation, CharacterGap becomes the
            // horizontal gap and Height becomes the text height.
            Ixtador.Framework.Text.CharacterSetting character = new Ixtador.Framework.Text.CharacterSetting();
            character.BackwardCharacter = charInfo.Backward;
            character.Character = charInfo.CharacterUnicode;
            character.CharacterObliqueAngle = charInfo.ItalicAngle;
            character.CharacterRotation = charInfo.Angle;
            character.CharacterScaleX = charInfo.ScaleX;
            character.CharacterScaleY = charInfo.ScaleY;
            character.FontFaceName = charInfo.FontName;
            character.FontStyle = charInfo.FontStyle;
            // The character's own hatch patterns are cloned one by one, so the setting owns
            // separate instances, and editing a pattern on the returned setting leaves the source
            // character untouched. When the character has no list, the setting keeps whatever list
            // its constructor gave it.
            List<Ixtador.Framework.Hatch.HatchPattern> hatchPatternList = charInfo.HatchPatternListInternal;
            if (hatchPatternList != null)
            {
                List<Ixtador.Framework.Hatch.HatchPattern> cloneHatchPatternList = new List<Ixtador.Framework.Hatch.HatchPattern>();
                foreach (Ixtador.Framework.Hatch.HatchPattern pattern in hatchPatternList)
                {
                    cloneHatchPatternList.Add(pattern.Clone());
                }
                character.HatchPatternList = cloneHatchPatternList;
            }
            character.HorizontalCharGap = charInfo.CharacterGap;
            // The script mode is cast by its numeric value between the two enums. The mapping
            // therefore holds only while both enums give no script, subscript and superscript the
            // same numbers.
            character.ScriptMode = (Ixtador.Framework.Util.TextScript)charInfo.ScriptMode;
            character.SubscriptOffsetScale = charInfo.SubscriptOffsetScale;
            character.SubscriptScale = charInfo.SubscriptScale;
            character.SuperscriptOffsetScale = charInfo.SuperscriptOffsetScale;
            character.SuperscriptScale = charInfo.SuperscriptScale;
            character.TextHeight = charInfo.Height;
            character.UpsideDownCharacter = charInfo.UpsideDown;
            character.MarkingOrder = charInfo.MarkingOrder;
            return character;
        }

        /// <summary>
        /// Writes a hatch pattern list as a presence flag, an int count and then each pattern
        /// through SerializeHatchPattern; a null list writes only the false flag.
        /// DeserializeHatchPatternList reads the same layout. A list of two line patterns becomes
        /// true, 2 and then two flagged entries, each starting with its style code.
        /// </summary>
        private static void SerializeHatchPatternList(BinaryWriter writer, float serializeVersion, IEnumerable<WelveVex.ScanDevice.Base.HatchPattern> hatchPatternList)
        {
            if (hatchPatternList == null)
            {
                writer.Write(false);
                return;
            }
            writer.Write(true);

            // Count() walks the sequence once for the count and the foreach walks it again. The
            // sequence has to yield the same items both times for the stored count to match the
            // entries that follow.
            writer.Write(hatchPatternList.Count());
            foreach (WelveVex.ScanDevice.Base.HatchPattern hatchPattern in hatchPatternList)
            {
                SerializeHatchPattern(writer, serializeVersion, hatchPattern);
            }
        }

        /// <summary>
        /// Reads the layout written by SerializeHatchPatternList and always returns a list, empty
        /// when the presence flag was false, so callers can loop over it without a null check.
        /// Entries are added exactly as DeserializeHatchPattern returns them, and that includes
        /// null for a null entry or for a style the switch does not handle.
        /// </summary>
        private static IList<WelveVex.ScanDevice.Base.HatchPattern> DeserializeHatchPatternList(BinaryReader reader, float deserializeVersion)
        {
            IList<WelveVex.ScanDevice.Base.HatchPattern> hatchPatternList = new List<WelveVex.ScanDevice.Base.HatchPattern>();
            if (reader.ReadBoolean())
            {
                // The count comes straight from the stream; zero or a negative value runs no
                // iterations and leaves the list empty.
                int count = reader.ReadInt32();

                for (int i = 0; i < count; i++)
                {
                    WelveVex.ScanDevice.Base.HatchPattern pattern = DeserializeHatchPattern(reader, deserializeVersion);
                    hatchPatternList.Add(pattern);
                }
            }
            return hatchPatternList;
        }


        /// <summary>
        /// Writes one pattern as a not-null flag, the int style code and then the pattern's own
        /// fields. The style code lets DeserializeHatchPattern pick the concrete class before those
        /// fields are read, so it must come before them.
        /// </summary>
        private static void SerializeHatchPattern(BinaryWriter writer, float serializeVersion, WelveVex.ScanDevice.Base.HatchPattern hatchPattern)
        {
            if (hatchPattern == null)
            {
                writer.Write(false);
                return;
            }
            writer.Write(true);

            writer.Write((int)hatchPattern.Style);
            // The field order written here must match what the corresponding Deserialize reads for
            // the same style, because no lengths or field markers are stored.
            hatchPattern.Serialize(writer, serializeVersion);
        }

        /// <summary>
        /// Mirror of SerializeHatchPattern: reads the not-null flag and the style code, creates an
        /// empty instance of the concrete class for that style and lets it read its own fields. A
        /// false flag returns null without reading further.
        /// </summary>
        private static WelveVex.ScanDevice.Base.HatchPattern DeserializeHatchPattern(BinaryReader reader, float deserializeVersion)
        {
            WelveVex.ScanDevice.Base.HatchPattern hatchPattern = null;
            bool notNullHatchPattern = reader.ReadBoolean();
            if (notNullHatchPattern)
            {
                // Style codes are matched by numeric value. Line, OffsetFill, OffsetInOut, Helix
                // and Rectangular each map to one pattern class, and any other value leaves the
                // result null.
                WelveVex.ScanDevice.Base.HatchingStyle style = (WelveVex.ScanDevice.Base.HatchingStyle)reader.ReadInt32();
                switch (style)
                {
                    case WelveVex.ScanDevice.Base.HatchingStyle.Line:
                        WelveVex.ScanDevice.Base.HatchPatternLine lineHatchPattern = new WelveVex.ScanDevice.Base.HatchPatternLine();
                        lineHatchPattern.Deserialize(reader, deserializeVersion);
                        hatchPattern = lineHatchPattern;
                        break;
                    case WelveVex.ScanDevice.Base.HatchingStyle.OffsetFill:
                        WelveVex.ScanDevice.Base.HatchPatternOffset offsetHatchPattern = new WelveVex.ScanDevice.Base.HatchPatternOffset();
                        offsetHatchPattern.Deserialize(reader, deserializeVersion);
                        hatchPattern = offsetHatchPattern;
                        break;
                    case WelveVex.ScanDevice.Base.HatchingStyle.OffsetInOut:
                        WelveVex.ScanDevice.Base.HatchPatternOffsetInOut inOutHatchPattern = new WelveVex.ScanDevice.Base.HatchPatternOffsetInOut();
                        inOutHatchPattern.Deserialize(reader, deserializeVersion);
                        hatchPattern = inOutHatchPattern;
                        break;
                    case WelveVex.ScanDevice.Base.HatchingStyle.Helix:
                        WelveVex.ScanDevice.Base.HatchPatternHelix helixHatchPattern = new WelveVex.ScanDevice.Base.HatchPatternHelix();
                        helixHatchPattern.Deserialize(reader, deserializeVersion);
                        hatchPattern = helixHatchPattern;
                        break;

                    case WelveVex.ScanDevice.Base.HatchingStyle.Rectangular:
                        WelveVex.ScanDevice.Base.HatchPatternRectLine rectLineHatchPattern = new WelveVex.ScanDevice.Base.HatchPatternRectLine();
                        rectLineHatchPattern.Deserialize(reader, deserializeVersion);
                        hatchPattern = rectLineHatchPattern;
                        break;
                    default:
                        break;
                }
            }
            return hatchPattern;
        }


        /// <summary>
        /// Serializes the <see cref="BarcodeHatchPattern"/> object to the specified stream
        /// </summary>
        /// <param name="writer">The underlying stream.</param>
        /// <param name="barcodeHatchPattern">The barcode hatch pattern to serialize.</param>
        private static void SerializeBarcodeHatchPattern(BinaryWriter writer, float serializeVersion, BarcodeHatchPattern barcodeHatchPattern)
        {
            // Barcode hatch patterns use the same framing as area hatch patterns: a not-null flag,
            // the int pattern type and then the pattern's own fields, which
            // DeserializeBarcodeHatchPattern reads back in that order. A null pattern writes only
            // false, one byte.
            if (barcodeHatchPattern == null)
            {
                writer.Write(false);
                return;
            }

            writer.Write(true);
            writer.Write((int)barcodeHatchPattern.BarcodeHatchPatternType);
            barcodeHatchPattern.Serialize(writer);
        }

        /// <summary>
        /// Deserializes the <see cref="HatchPattern"/> object from the underlying stream.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>The barcode hatch pattern built from the data in the stream. <b>null</b> is returned if the <see cref="HatchPattern"/> object is <b>null</b>.</returns>
        private static BarcodeHatchPattern DeserializeBarcodeHatchPattern(BinaryReader reader, float deserializeVersion)
        {
            // Reads the flag and type written by SerializeBarcodeHatchPattern and builds the
            // matching class (line, helix, dot, circle or dot-circle) before letting it read its
            // own fields. A false flag, or a type code that matches no case, gives null, which the
            // barcode branches of Deserialize store as the shape's HatchPattern.
            BarcodeHatchPattern barcodeHatchPattern = null;
            bool notNullHatchPattern = reader.ReadBoolean();
            if (notNullHatchPattern)
            {
                BarcodeHatchPatternType barcodeHatchPatternType = (BarcodeHatchPatternType)reader.ReadInt32();
                switch (barcodeHatchPatternType)
                {
                    case BarcodeHatchPatternType.Line:
                        LineBarcodeHatchPattern lineBarcodeHatchPattern = new LineBarcodeHatchPattern();
                        lineBarcodeHatchPattern.Deserialize(reader, deserializeVersion);
                        barcodeHatchPattern = lineBarcodeHatchPattern;
                        break;
                    case BarcodeHatchPatternType.Helix:
                        HelixBarcodeHatchPattern helixBarcodeHatchPattern = new HelixBarcodeHatchPattern();
                        helixBarcodeHatchPattern.Deserialize(reader, deserializeVersion);
                        barcodeHatchPattern = helixBarcodeHatchPattern;
                        break;
                    case BarcodeHatchPatternType.Dot:
                        DotBarcodeHatchPattern dotBarcodeHatchPattern = new DotBarcodeHatchPattern();
                        dotBarcodeHatchPattern.Deserialize(reader, deserializeVersion);
                        barcodeHatchPattern = dotBarcodeHatchPattern;
                        break;
                    case BarcodeHatchPatternType.Circle:
                        CircleBarcodeHatchPattern circleBarcodeHatchPattern = new CircleBarcodeHatchPattern();
                        circleBarcodeHatchPattern.Deserialize(reader, deserializeVersion);
                        barcodeHatchPattern = circleBarcodeHatchPattern;
                        break;
                    case BarcodeHatchPatternType.DotCircle:
                        DotCircleBarcodeHatchPattern dotCircleBarcodeHatchPattern = new DotCircleBarcodeHatchPattern();
                        dotCircleBarcodeHatchPattern.Deserialize(reader, deserializeVersion);
                        barcodeHatchPattern = dotCircleBarcodeHatchPattern;
                        break;
                    default:
                        break;
                }
            }
            return barcodeHatchPattern;
        }

        /// <summary>
        /// Writes one character in the fixed order that the Character Deserialize reads: the font
        /// name as length-prefixed bytes through SerializeHelper, then height, font style as int,
        /// angle, X and Y scale, italic angle, gap, the three flags, the character itself and the
        /// script mode. Only text and arc text shapes call it, once per character after a count.
        /// </summary>
        private static void Serialize(this Character character, BinaryWriter writer)
        {
            Ixtador.Framework.Serialize.SerializeHelper.SerializeStringAsBytes(writer, character.FontName);
            writer.Write(character.Height);
            writer.Write((int)character.FontStyle);
            writer.Write(character.Angle);
            writer.Write(character.ScaleX);
            writer.Write(character.ScaleY);
            writer.Write(character.ItalicAngle);
            writer.Write(character.CharacterGap);
            writer.Write(character.Backward);
            writer.Write(character.UpsideDown);
            writer.Write(character.IncludeBorder);
            // BinaryWriter encodes a char with its own encoding, so the number of bytes depends on
            // the character. ReadChar on a reader that uses the same encoding consumes exactly
            // those bytes.
            writer.Write(character.CharacterUnicode);
            writer.Write((int)character.ScriptMode);
            // The scale and offset pair follows only for superscript or subscript, and a no-script
            // character record ends right after the mode. A superscript character with scale 0.6
            // and offset 0.4 therefore adds those two floats, in that order, to its record.
            if (character.ScriptMode == TextScript.Superscript)
            {
                writer.Write(character.SuperscriptScale);
                writer.Write(character.SuperscriptOffsetScale);
            }
            else if (character.ScriptMode == TextScript.Subscript)
            {
                writer.Write(character.SubscriptScale);
                writer.Write(character.SubscriptOffsetScale);
            }
        }

        /// <summary>
        /// Reads a character record back into an existing Character in the order the Character
        /// Serialize wrote it. deserializeVersion is accepted, but the layout read here does not
        /// change with it.
        /// </summary>
        private static void Deserialize(this Character character, BinaryReader reader, float deserializeVersion)
        {
            character.FontName = Ixtador.Framework.Serialize.SerializeHelper.DeserializeStringAsBytes(reader);
            character.Height = reader.ReadSingle();
            character.FontStyle = (System.Drawing.FontStyle)reader.ReadInt32();
            character.Angle = reader.ReadSingle();
            character.ScaleX = reader.ReadSingle();
            character.ScaleY = reader.ReadSingle();
            character.ItalicAngle = reader.ReadSingle();
            character.CharacterGap = reader.ReadSingle();
            character.Backward = reader.ReadBoolean();
            character.UpsideDown = reader.ReadBoolean();
            character.IncludeBorder = reader.ReadBoolean();
            character.CharacterUnicode = reader.ReadChar();
            TextScript script = (TextScript)reader.ReadInt32();

            // The script mode decides whether two more floats follow, exactly as on the writing
            // side. The mode and its pair are applied through the NoScript, Subscript and
            // Superscript calls rather than separate property sets. An unrecognised mode reads
            // nothing more, which matches the writer, since it writes a pair only for superscript
            // and subscript.
            switch (script)
            {
                case TextScript.NoScript:
                    character.NoScript();
                    break;
                case TextScript.Subscript:
                    float subscriptScale = reader.ReadSingle();
                    float subscriptOffsetScale = reader.ReadSingle();
                    character.Subscript(subscriptScale, subscriptOffsetScale);
                    break;
                case TextScript.Superscript:
                    float superscriptScale = reader.ReadSingle();
                    float superscriptOffsetScale = reader.ReadSingle();
                    character.Superscript(superscriptScale, superscriptOffsetScale);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Writes the style-specific fields of an area hatch pattern after SerializeHatchPattern
        /// has written the flag and style code. Each case casts to the class named by Style, so
        /// Style and the object's actual type must agree or the cast throws InvalidCastException.
        /// Styles without a case here, such as Rectangular, write no fields from this method.
        /// </summary>
        private static void Serialize(this WelveVex.ScanDevice.Base.HatchPattern hatchPattern, BinaryWriter writer, float serializeVersion)
        {

            switch (hatchPattern.Style)
            {
                // Helix records carry gap, helix style, corner style, offset algorithm, smoothing
                // and repeat count, the same sequence the Helix case of the reading extension
                // expects.
                case WelveVex.ScanDevice.Base.HatchingStyle.Helix:
                    WelveVex.ScanDevice.Base.HatchPatternHelix helixHatchPattern = (WelveVex.ScanDevice.Base.HatchPatternHelix)hatchPattern;
                    writer.Write(helixHatchPattern.HelixGap);
                    writer.Write((int)helixHatchPattern.HelixStyle);
                    writer.Write((int)helixHatchPattern.CornerStyle);
                    writer.Write((int)helixHatchPattern.OffsetAlgorithm);
                    writer.Write(helixHatchPattern.ApplySmoothing);
                    writer.Write(helixHatchPattern.IndividualHatchLineRepeatCount);

                    break;
                // Line patterns have the longest record here, sixteen fields from border gap to
                // incremental step count. The Line case of the reader guards none of its reads, so
                // every one of them must be present.
                case WelveVex.ScanDevice.Base.HatchingStyle.Line:
                    WelveVex.ScanDevice.Base.HatchPatternLine lineHatchPattern = (WelveVex.ScanDevice.Base.HatchPatternLine)hatchPattern;
                    writer.Write(lineHatchPattern.BorderGap);
                    writer.Write(lineHatchPattern.Spacing);
                    writer.Write(lineHatchPattern.Angle);
                    writer.Write(lineHatchPattern.BaseX);
                    writer.Write(lineHatchPattern.BaseY);
                    writer.Write((int)lineHatchPattern.CornerStyle);
                    writer.Write((int)lineHatchPattern.BorderGapDirection);
                    writer.Write((int)lineHatchPattern.LineStyle);
                    writer.Write((int)lineHatchPattern.OffsetAlgorithm);
                    writer.Write(lineHatchPattern.WithOffset);
                    writer.Write(lineHatchPattern.ApplySmoothing);
                    writer.Write(lineHatchPattern.IndividualHatchLineRepeatCount);
                    writer.Write(lineHatchPattern.IsIncrementalRotationEnabled);
                    writer.Write(lineHatchPattern.IncrementalStepAngle);
                    writer.Write(lineHatchPattern.IncrementalStartAngle);
                    writer.Write(lineHatchPattern.IncrementalStepCount);
                    break;
                // Offset fill and offset in-out records both end with corner style, offset
                // algorithm, smoothing and repeat count, after their own gap and count values.
                case WelveVex.ScanDevice.Base.HatchingStyle.OffsetFill:
                    WelveVex.ScanDevice.Base.HatchPatternOffset offsetHatchPattern = (WelveVex.ScanDevice.Base.HatchPatternOffset)hatchPattern;
                    writer.Write(offsetHatchPattern.OffsetGap);
                    writer.Write((int)offsetHatchPattern.OffsetStyle);
                    writer.Write((int)offsetHatchPattern.CornerStyle);
                    writer.Write((int)offsetHatchPattern.OffsetAlgorithm);
                    writer.Write(offsetHatchPattern.ApplySmoothing);
                    writer.Write(offsetHatchPattern.IndividualHatchLineRepeatCount);
                    break;
                case WelveVex.ScanDevice.Base.HatchingStyle.OffsetInOut:
                    WelveVex.ScanDevice.Base.HatchPatternOffsetInOut inOutHatchPattern = (WelveVex.ScanDevice.Base.HatchPatternOffsetInOut)hatchPattern;
                    writer.Write(inOutHatchPattern.InsideOffsetGap);
                    writer.Write(inOutHatchPattern.InsideOffsetCount);
                    writer.Write(inOutHatchPattern.OutsideOffsetGap);
                    writer.Write(inOutHatchPattern.OutsideOffsetCount);
                    writer.Write((int)inOutHatchPattern.CornerStyle);
                    writer.Write((int)inOutHatchPattern.OffsetAlgorithm);
                    writer.Write(inOutHatchPattern.ApplySmoothing);
                    writer.Write(inOutHatchPattern.IndividualHatchLineRepeatCount);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Reads the fields written by the matching Serialize extension, case for case in the same
        /// order, into a pattern whose concrete class DeserializeHatchPattern has already chosen
        /// from the style code. The version parameter is accepted but never consulted, so the
        /// layout is the same for every version.
        /// </summary>
        private static void Deserialize(this WelveVex.ScanDevice.Base.HatchPattern hatchPattern, BinaryReader reader, float serializeVersion)
        {
            switch (hatchPattern.Style)
            {
                case WelveVex.ScanDevice.Base.HatchingStyle.Line:
                    WelveVex.ScanDevice.Base.HatchPatternLine lineHatchPattern = (WelveVex.ScanDevice.Base.HatchPatternLine)hatchPattern;
                    lineHatchPattern.BorderGap = reader.ReadSingle();
                    lineHatchPattern.Spacing = reader.ReadSingle();
                    lineHatchPattern.Angle = reader.ReadSingle();
                    lineHatchPattern.BaseX = reader.ReadSingle();
                    lineHatchPattern.BaseY = reader.ReadSingle();
                    lineHatchPattern.CornerStyle = (WelveVex.ScanDevice.Base.HatchCornerStyle)reader.ReadInt32();
                    lineHatchPattern.BorderGapDirection = (WelveVex.ScanDevice.Base.HatchLineBorderGapDirection)reader.ReadInt32();
                    lineHatchPattern.LineStyle = (WelveVex.ScanDevice.Base.HatchLineStyle)reader.ReadInt32();
                    lineHatchPattern.OffsetAlgorithm = (WelveVex.ScanDevice.Base.HatchOffsetAlgorithm)reader.ReadInt32();
                    lineHatchPattern.WithOffset = reader.ReadBoolean();
                    lineHatchPattern.ApplySmoothing = reader.ReadBoolean();
                    lineHatchPattern.IndividualHatchLineRepeatCount = reader.ReadInt32();
                    lineHatchPattern.IsIncrementalRotationEnabled = reader.ReadBoolean();
                    lineHatchPattern.IncrementalStepAngle = reader.ReadSingle();
                    lineHatchPattern.IncrementalStartAngle = reader.ReadSingle();
                    lineHatchPattern.IncrementalStepCount = reader.ReadInt32();
                    break;
                case WelveVex.ScanDevice.Base.HatchingStyle.OffsetFill:
                    WelveVex.ScanDevice.Base.HatchPatternOffset offsetHatchPattern = (WelveVex.ScanDevice.Base.HatchPatternOffset)hatchPattern;
                    offsetHatchPattern.OffsetGap = reader.ReadSingle();
                    offsetHatchPattern.OffsetStyle = (WelveVex.ScanDevice.Base.HatchOffsetStyle)reader.ReadInt32();
                    offsetHatchPattern.CornerStyle = (WelveVex.ScanDevice.Base.HatchCornerStyle)reader.ReadInt32();
                    offsetHatchPattern.OffsetAlgorithm = (WelveVex.ScanDevice.Base.HatchOffsetAlgorithm)reader.ReadInt32();
                    offsetHatchPattern.ApplySmoothing = reader.ReadBoolean();
                    // ReadInt32 runs before the setter. If setting IndividualHatchLineRepeatCount
                    // throws NotImplementedException, the four bytes are already consumed and the
                    // stream stays aligned for the next field; only the value is dropped. Any
                    // other exception, including EndOfStreamException, still propagates.
                    try
                    {
                        offsetHatchPattern.IndividualHatchLineRepeatCount = reader.ReadInt32();
                    }
                    catch (NotImplementedException) { }
                    break;
                case WelveVex.ScanDevice.Base.HatchingStyle.OffsetInOut:
                    WelveVex.ScanDevice.Base.HatchPatternOffsetInOut inOutHatchPattern = (WelveVex.ScanDevice.Base.HatchPatternOffsetInOut)hatchPattern;
                    inOutHatchPattern.InsideOffsetGap = reader.ReadSingle();
                    inOutHatchPattern.InsideOffsetCount = reader.ReadInt32();
                    inOutHatchPattern.OutsideOffsetGap = reader.ReadSingle();
                    inOutHatchPattern.OutsideOffsetCount = reader.ReadInt32();
                    inOutHatchPattern.CornerStyle = (WelveVex.ScanDevice.Base.HatchCornerStyle)reader.ReadInt32();
                    inOutHatchPattern.OffsetAlgorithm = (WelveVex.ScanDevice.Base.HatchOffsetAlgorithm)reader.ReadInt32();
                    inOutHatchPattern.ApplySmoothing = reader.ReadBoolean();
                    // The same guarded last read as for offset fill: the int is consumed even when
                    // the in-out pattern's setter rejects it.
                    try
                    {
                        inOutHatchPattern.IndividualHatchLineRepeatCount = reader.ReadInt32();
                    }
                    catch (NotImplementedException) { }
                    break;
                case WelveVex.ScanDevice.Base.HatchingStyle.Helix:
                    WelveVex.ScanDevice.Base.HatchPatternHelix helixHatchPattern = (WelveVex.ScanDevice.Base.HatchPatternHelix)hatchPattern;
                    helixHatchPattern.HelixGap = reader.ReadSingle();
                    helixHatchPattern.HelixStyle = (WelveVex.ScanDevice.Base.HelixStyle)reader.ReadInt32();
                    helixHatchPattern.CornerStyle = (WelveVex.ScanDevice.Base.HatchCornerStyle)reader.ReadInt32();
                    helixHatchPattern.OffsetAlgorithm = (WelveVex.ScanDevice.Base.HatchOffsetAlgorithm)reader.ReadInt32();
                    helixHatchPattern.ApplySmoothing = reader.ReadBoolean();
                    // Helix records also end with the guarded repeat count, so a helix pattern
                    // whose setter throws NotImplementedException still leaves the reader
                    // positioned after its record.
                    try
                    {
                        helixHatchPattern.IndividualHatchLineRepeatCount = reader.ReadInt32();
                    }
                    catch (NotImplementedException) { }
                    break;
                default:
                    break;
            }
        }

        #endregion Text Shape Serialize

        /// <summary>
        /// A point is stored as its three coordinates X, Y and Z with no flag of its own. Every
        /// caller in this class writes a not-null flag before calling it, and the reader checks
        /// that flag before reading a point.
        /// </summary>
        private static void Serialize(this WelveVex.ScanDevice.Base.Point3D point3D, BinaryWriter writer)
        {
            writer.Write(point3D.X);
            writer.Write(point3D.Y);
            writer.Write(point3D.Z);
        }

        /// <summary>
        /// Overwrites the coordinates of an existing point in place, so the caller must pass a
        /// non-null instance. The shape branches either pass the shape's current point or create a
        /// new Point3D first.
        /// </summary>
        private static void Deserialize(this WelveVex.ScanDevice.Base.Point3D point3D, BinaryReader reader)
        {
            point3D.X = reader.ReadSingle();
            point3D.Y = reader.ReadSingle();
            point3D.Z = reader.ReadSingle();
        }

        /// <summary>
        /// Serialize the scan shape to the underlying stream
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="writer">The writer.</param>
        public static void Serialize(ScanShape shape, BinaryWriter writer, float serializeVersion)
        {
            // Writes the body of a shape according to its ShapeType, with no type code of its own.
            // Only group children and hatch boundaries get their type code written here before the
            // recursive call. Optional objects are preceded by a bool presence flag and
            // collections by an int count. serializeVersion is not used for the shape fields
            // themselves; it is passed on only to hatch pattern writers and manipulators, so every
            // field is written whatever version is given.
            switch (shape.ShapeType)
            {
                // Dot: three coordinates with no presence flag, read back directly into X, Y and
                // Z.
                case ScanShapeType.Dot:
                    DotShape dotShape = (DotShape)shape;
                    writer.Write(dotShape.X);
                    writer.Write(dotShape.Y);
                    writer.Write(dotShape.Z);
                    break;
                case ScanShapeType.Polyline:
                    PolylineShape polylineShape = (PolylineShape)shape;
                    // A null vertex list writes false, while an empty one writes true and count 0;
                    // both read back as a polyline that gains no vertices. Each vertex carries its
                    // own flag, so [p0, null, p2] writes count 3 and three flags, and the reader
                    // skips the null and adds two vertices.
                    if (polylineShape.VerticeList == null)
                    {
                        writer.Write(false);
                    }
                    else
                    {
                        writer.Write(true);
                        writer.Write(polylineShape.VerticeList.Count);
                        for (int i = 0; i < polylineShape.VerticeList.Count; ++i)
                        {
                            WelveVex.ScanDevice.Base.Point3D point = polylineShape.VerticeList[i];
                            if (point == null)
                            {
                                writer.Write(false);
                            }
                            else
                            {
                                writer.Write(true);
                                point.Serialize(writer);
                            }
                        }
                    }
                    // The compensation fields follow the vertices. The extension style is always
                    // written, but the reader takes it only from streams of version 32.01 or
                    // later.
                    writer.Write(polylineShape.Closed);
                    writer.Write(polylineShape.CutterCompensationWidth);
                    writer.Write((int)polylineShape.CutterCompensationDirection);
                    writer.Write((int)polylineShape.CutterCompensationExtensionStyle);
                    break;
                case ScanShapeType.Arc:
                    ArcShape arcShape = (ArcShape)shape;
                    // Arc, circle, ellipse and elliptical arc all begin with a flagged center
                    // point followed by their geometry. Arc also writes its number of turns before
                    // the compensation fields.
                    if (arcShape.CenterPoint == null)
                    {
                        writer.Write(false);
                    }
                    else
                    {
                        writer.Write(true);
                        arcShape.CenterPoint.Serialize(writer);
                    }
                    writer.Write(arcShape.Radius);
                    writer.Write(arcShape.StartAngle);
                    writer.Write(arcShape.SweepAngle);
                    writer.Write(arcShape.NumberOfTurns);
                    writer.Write(arcShape.CutterCompensationWidth);
                    writer.Write((int)arcShape.CutterCompensationDirection);
                    writer.Write((int)arcShape.CutterCompensationExtensionStyle);
                    break;
                // Circle writes compensation width and direction but no extension style, and the
                // Circle case of Deserialize reads the same fields after the center, radius and
                // direction flag.
                case ScanShapeType.Circle:
                    CircleShape circleShape = (CircleShape)shape;
                    if (circleShape.CenterPoint == null)
                    {
                        writer.Write(false);
                    }
                    else
                    {
                        writer.Write(true);
                        circleShape.CenterPoint.Serialize(writer);
                    }
                    writer.Write(circleShape.Radius);
                    writer.Write(circleShape.Clockwise);
                    writer.Write(circleShape.CutterCompensationWidth);
                    writer.Write((int)circleShape.CutterCompensationDirection);
                    break;
                // Ellipse stores its minor axis as a ratio of the major length and, like circle,
                // carries no extension style.
                case ScanShapeType.Ellipse:
                    EllipseShape ellipseShape = (EllipseShape)shape;
                    if (ellipseShape.CenterPoint == null)
                    {
                        writer.Write(false);
                    }
                    else
                    {
                        writer.Write(true);
                        ellipseShape.CenterPoint.Serialize(writer);
                    }
                    writer.Write(ellipseShape.MajorLength);
                    writer.Write(ellipseShape.RatioMinorMajor);
                    writer.Write(ellipseShape.Clockwise);
                    writer.Write(ellipseShape.StartAngle);
                    writer.Write(ellipseShape.MajorAxisAngle);
                    writer.Write(ellipseShape.CutterCompensationWidth);
                    writer.Write((int)ellipseShape.CutterCompensationDirection);
                    break;
                // Elliptical arc adds a sweep angle between start angle and major axis angle and
                // ends with the extension style, which the reader takes only from version 32.01
                // onward.
                case ScanShapeType.EllipticalArc:
                    EllipticalArcShape ellipticalArcShape = (EllipticalArcShape)shape;
                    if (ellipticalArcShape.CenterPoint == null)
                    {
                        writer.Write(false);
                    }
                    else
                    {
                        writer.Write(true);
                        ellipticalArcShape.CenterPoint.Serialize(writer);
                    }
                    writer.Write(ellipticalArcShape.MajorLength);
                    writer.Write(ellipticalArcShape.RatioMinorMajor);
                    writer.Write(ellipticalArcShape.Clockwise);
                    writer.Write(ellipticalArcShape.StartAngle);
                    writer.Write(ellipticalArcShape.SweepAngle);
                    writer.Write(ellipticalArcShape.MajorAxisAngle);
                    writer.Write(ellipticalArcShape.CutterCompensationWidth);
                    writer.Write((int)ellipticalArcShape.CutterCompensationDirection);
                    writer.Write((int)ellipticalArcShape.CutterCompensationExtensionStyle);
                    break;
                case ScanShapeType.Line:
                    LineShape lineShape = (LineShape)shape;
                    // Line writes its start and end as two independently flagged points, so either
                    // end can round-trip as null.
                    if (lineShape.StartPoint == null)
                    {
                        writer.Write(false);
                    }
                    else
                    {
                        writer.Write(true);
                        lineShape.StartPoint.Serialize(writer);
                    }
                    if (lineShape.EndPoint == null)
                    {
                        writer.Write(false);
                    }
                    else
                    {
                        writer.Write(true);
                        lineShape.EndPoint.Serialize(writer);
                    }
                    break;
                case ScanShapeType.BezierPath:
                    Degree3BezierShape degree3BezierShape = (Degree3BezierShape)shape;
                    // Bezier control points are written as a count and a flag per point but
                    // without an outer presence flag, so ControlPointList must not be null here.
                    // The compensation order differs from the polyline: direction, extension
                    // style, then width.
                    writer.Write(degree3BezierShape.ControlPointList.Count);
                    foreach (WelveVex.ScanDevice.Base.Point3D controlPoint in degree3BezierShape.ControlPointList)
                    {
                        if (controlPoint == null)
                        {
                            writer.Write(false);
                        }
                        else
                        {
                            writer.Write(true);
                            controlPoint.Serialize(writer);
                        }
                    }
                    writer.Write(degree3BezierShape.Closed);
                    writer.Write((int)degree3BezierShape.CutterCompensationDirection);
                    writer.Write((int)degree3BezierShape.CutterCompensationExtensionStyle);
                    writer.Write(degree3BezierShape.CutterCompensationWidth);
                    break;
                case ScanShapeType.DynamicText:
                    DynamicTextShape dynamicTextShape = (DynamicTextShape)shape;
                    // Dynamic text starts with two length-prefixed strings, the text and the font
                    // name, followed by a flagged location and then angle, scales, height and gap.
                    Ixtador.Framework.Serialize.SerializeHelper.SerializeStringAsBytes(writer, dynamicTextShape.Text);
                    Ixtador.Framework.Serialize.SerializeHelper.SerializeStringAsBytes(writer, dynamicTextShape.FontName);
                    if (dynamicTextShape.Location == null)
                    {
                        writer.Write(false);
                    }
                    else
                    {
                        writer.Write(true);
                        dynamicTextShape.Location.Serialize(writer);
                    }
                    writer.Write(dynamicTextShape.Angle);
                    writer.Write(dynamicTextShape.ScaleX);
                    writer.Write(dynamicTextShape.ScaleY);
                    writer.Write(dynamicTextShape.Height);
                    writer.Write(dynamicTextShape.CharacterGap);
                    writer.Write(dynamicTextShape.EvaluateVariableTags);
                    Ixtador.Framework.Serialize.SerializeHelper.SerializeStringAsBytes(writer, dynamicTextShape.VariableName);
                    writer.Write(dynamicTextShape.DotDurationInMicroseconds);
                    writer.Write((int)dynamicTextShape.MarkingOrder);
                    writer.Write((int)dynamicTextShape.ReferencePosition);
                    // The matrix is written as the six values of Elements, in the order m11, m12,
                    // m21, m22, dx, dy. This is the argument order the reader passes back to the
                    // Matrix constructor. A null matrix writes only false.
                    if (dynamicTextShape.TransformationMatrix == null)
                    {
                        writer.Write(false);
                    }
                    else
                    {
                        writer.Write(true);
                        writer.Write(dynamicTextShape.TransformationMatrix.Elements[0]);
                        writer.Write(dynamicTextShape.TransformationMatrix.Elements[1]);
                        writer.Write(dynamicTextShape.TransformationMatrix.Elements[2]);
                        writer.Write(dynamicTextShape.TransformationMatrix.Elements[3]);
                        writer.Write(dynamicTextShape.TransformationMatrix.Elements[4]);
                        writer.Write(dynamicTextShape.TransformationMatrix.Elements[5]);
                    }
                    // The primitive line hatch settings come next: its flag, then line space,
                    // repeat count, style and angle, written unconditionally, followed by the full
                    // hatch pattern list. HatchPattern is dereferenced without a check, so it must
                    // be set.
                    writer.Write(dynamicTextShape.IsPrimitiveLineHatchPatternSet);
                    writer.Write(dynamicTextShape.HatchPattern.LineSpace);
                    writer.Write(dynamicTextShape.HatchPattern.RepeatCount);
                    writer.Write((int)dynamicTextShape.HatchPattern.Style);
                    writer.Write(dynamicTextShape.HatchPattern.Angle);
                    SerializeHatchPatternList(writer, serializeVersion, dynamicTextShape.HatchPatternList);
                    break;
                // Dynamic arc text puts height, gap and elevation before the flagged center and
                // writes ScaleX last, after the hatch pattern list. The reader keeps that order,
                // so a new field placed anywhere else would shift every field behind it.
                case ScanShapeType.DynamicArcText:
                    DynamicArcTextShape dynamicArcTextShape = (DynamicArcTextShape)shape;
                    Ixtador.Framework.Serialize.SerializeHelper.SerializeStringAsBytes(writer, dynamicArcTextShape.Text);
                    Ixtador.Framework.Serialize.SerializeHelper.SerializeStringAsBytes(writer, dynamicArcTextShape.FontName);
                    writer.Write(dynamicArcTextShape.Height);
                    writer.Write(dynamicArcTextShape.CharacterGap);
                    writer.Write(dynamicArcTextShape.Elevation);
                    if (dynamicArcTextShape.Center == null)
                    {
                        writer.Write(false);
                    }
                    else
                    {
                        writer.Write(true);
                        dynamicArcTextShape.Center.Serialize(writer);
                    }
                    writer.Write(dynamicArcTextShape.Radius);
                    writer.Write(dynamicArcTextShape.StartAngle);
                    writer.Write(dynamicArcTextShape.Clockwise);
                    writer.Write((int)dynamicArcTextShape.Align);
                    writer.Write(dynamicArcTextShape.EvaluateVariableTags);
                    Ixtador.Framework.Serialize.SerializeHelper.SerializeStringAsBytes(writer, dynamicArcTextShape.VariableName);
                    writer.Write(dynamicArcTextShape.DotDurationInMicroseconds);
                    writer.Write((int)dynamicArcTextShape.MarkingOrder);
                    if (dynamicArcTextShape.TransformationMatrix == null)
                    {
                        writer.Write(false);
                    }
                    else
                    {
                        writer.Write(true);
                        writer.Write(dynamicArcTextShape.TransformationMatrix.Elements[0]);
                        writer.Write(dynamicArcTextShape.TransformationMatrix.Elements[1]);
                        writer.Write(dynamicArcTextShape.TransformationMatrix.Elements[2]);
                        writer.Write(dynamicArcTextShape.TransformationMatrix.Elements[3]);
                        writer.Write(dynamicArcTextShape.TransformationMatrix.Elements[4]);
                        writer.Write(dynamicArcTextShape.TransformationMatrix.Elements[5]);
                    }
                    writer.Write(dynamicArcTextShape.IsPrimitiveLineHatchPatternSet);
                    writer.Write(dynamicArcTextShape.HatchPattern.LineSpace);
                    writer.Write(dynamicArcTextShape.HatchPattern.RepeatCount);
                    writer.Write((int)dynamicArcTextShape.HatchPattern.Style);
                    writer.Write(dynamicArcTextShape.HatchPattern.Angle);
                    SerializeHatchPatternList(writer, serializeVersion, dynamicArcTextShape.HatchPatternList);
                    writer.Write(dynamicArcTextShape.ScaleX);
                    break;
                case ScanShapeType.Text:
                    TextShape textShape = (TextShape)shape;
                    // Text writes its characters first, as a flag, a count and one record per
                    // character, then its hatch pattern list, then the flagged location and box
                    // layout. Characters carry no null flag of their own, so every entry must be
                    // non-null.
                    if (textShape.Characters != null)
                    {
                        writer.Write(true);
                        writer.Write(textShape.Characters.Count);
                        foreach (Character character in textShape.Characters)
                        {
                            character.Serialize(writer);
                        }
                    }
                    else
                        writer.Write(false);

                    SerializeHatchPatternList(writer, serializeVersion, textShape.HatchPatternList);

                    if (textShape.Location == null)
                    {
                        writer.Write(false);
                    }
                    else
                    {
                        writer.Write(true);
                        textShape.Location.Serialize(writer);
                    }
                    writer.Write(textShape.TextBoxHeight);
                    writer.Write(textShape.TextBoxWidth);
                    writer.Write(textShape.Angle);
                    writer.Write(textShape.ScaleX);
                    writer.Write(textShape.ScaleY);
                    writer.Write(textShape.ItalicAngle);
                    writer.Write((int)textShape.HorizontalAlign);
                    writer.Write((int)textShape.VerticalAlign);
                    writer.Write(textShape.WordWrap);
                    writer.Write(textShape.LineSpace);
                    writer.Write((int)textShape.LineSpaceStyle);
                    break;
                // Arc text uses a different order from plain text: center, geometry and
                // transformation first, hatch patterns next and characters last. The reader
                // follows this order exactly.
                case ScanShapeType.ArcText:
                    ArcTextShape arcTextShape = (ArcTextShape)shape;
                    if (arcTextShape.Center == null)
                    {
                        writer.Write(false);
                    }
                    else
                    {
                        writer.Write(true);
                        arcTextShape.Center.Serialize(writer);
                    }
                    writer.Write(arcTextShape.Radius);
                    writer.Write(arcTextShape.Clockwise);
                    writer.Write(arcTextShape.StartAngle);
                    writer.Write((int)arcTextShape.Align);
                    writer.Write(arcTextShape.DotDurationInMicroseconds);
                    writer.Write(arcTextShape.ItalicAngle);
                    writer.Write(arcTextShape.ScaleX);
                    writer.Write(arcTextShape.ScaleY);
                    writer.Write(arcTextShape.Kerning);
                    if (arcTextShape.TransformationMatrix == null)
                    {
                        writer.Write(false);
                    }
                    else
                    {
                        writer.Write(true);
                        writer.Write(arcTextShape.TransformationMatrix.Elements[0]);
                        writer.Write(arcTextShape.TransformationMatrix.Elements[1]);
                        writer.Write(arcTextShape.TransformationMatrix.Elements[2]);
                        writer.Write(arcTextShape.TransformationMatrix.Elements[3]);
                        writer.Write(arcTextShape.TransformationMatrix.Elements[4]);
                        writer.Write(arcTextShape.TransformationMatrix.Elements[5]);
                    }

                    SerializeHatchPatternList(writer, serializeVersion, arcTextShape.HatchPatternList);

                    if (arcTextShape.Characters != null)
                    {
                        writer.Write(true);
                        writer.Write(arcTextShape.Characters.Count);
                        foreach (Character character in arcTextShape.Characters)
                        {
                            character.Serialize(writer);
                        }
                    }
                    else
                        writer.Write(false);
                    break;
                // Spiral: a flagged center, then pitch, inner and outer radius, inner and outer
                // rotations, three direction flags and an angle.
                case ScanShapeType.Spiral:
                    SpiralShape spiralShape = (SpiralShape)shape;
                    if (spiralShape.CenterPoint == null)
                    {
                        writer.Write(false);
                    }
                    else
                    {
                        writer.Write(true);
                        spiralShape.CenterPoint.Serialize(writer);
                    }
                    writer.Write(spiralShape.Pitch);
                    writer.Write(spiralShape.InnerRadius);
                    writer.Write(spiralShape.OuterRadius);
                    writer.Write(spiralShape.InnerRotations);
                    writer.Write(spiralShape.OuterRotations);
                    writer.Write(spiralShape.Clockwise);
                    writer.Write(spiralShape.Outwards);
                    writer.Write(spiralShape.ReturnToStart);
                    writer.Write(spiralShape.Angle);
                    break;
                // The four two-dimensional barcode kinds share a prefix with linear barcodes: flip
                // flags, angle, a flagged location and the text. The 2D kinds then share height,
                // invert, quiet zone, marking order, auto expand, the two scan directions and the
                // barcode hatch pattern before their own settings.
                case ScanShapeType.DataMatrix:
                    DataMatrixBarcodeShape dataMatrixBarcodeShape = (DataMatrixBarcodeShape)shape;
                    writer.Write(dataMatrixBarcodeShape.FlipHorizontally);
                    writer.Write(dataMatrixBarcodeShape.FlipVertically);
                    writer.Write(dataMatrixBarcodeShape.Angle);
                    if (dataMatrixBarcodeShape.Location != null)
                    {
                        writer.Write(true);
                        dataMatrixBarcodeShape.Location.Serialize(writer);
                    }
                    else
                        writer.Write(false);
                    Ixtador.Framework.Serialize.SerializeHelper.SerializeStringAsBytes(writer, dataMatrixBarcodeShape.Text);
                    writer.Write(dataMatrixBarcodeShape.Height);
                    writer.Write(dataMatrixBarcodeShape.InvertImage);
                    writer.Write(dataMatrixBarcodeShape.QuietZone);
                    writer.Write((int)dataMatrixBarcodeShape.MarkingOrder);
                    writer.Write(dataMatrixBarcodeShape.AutoExpand);
                    writer.Write((int)dataMatrixBarcodeShape.HatchingDirection);
                    writer.Write((int)dataMatrixBarcodeShape.HatchLineDirection);
                    // The barcode hatch pattern carries its own flag and type code, so a null
                    // pattern costs a single false.
                    SerializeBarcodeHatchPattern(writer, serializeVersion, dataMatrixBarcodeShape.HatchPattern);
                    writer.Write((int)dataMatrixBarcodeShape.DataMatrixFormat);
                    writer.Write((int)dataMatrixBarcodeShape.DataMatrixSize);
                    break;
                case ScanShapeType.LinearBarcode:
                    LinearBarcodeShape linearBarcodeShape = (LinearBarcodeShape)shape;
                    writer.Write(linearBarcodeShape.FlipHorizontally);
                    writer.Write(linearBarcodeShape.FlipVertically);
                    writer.Write(linearBarcodeShape.Angle);
                    if (linearBarcodeShape.Location != null)
                    {
                        writer.Write(true);
                        linearBarcodeShape.Location.Serialize(writer);
                    }
                    else
                        writer.Write(false);
                    Ixtador.Framework.Serialize.SerializeHelper.SerializeStringAsBytes(writer, linearBarcodeShape.Text);
                    // Linear barcodes place the symbology type right after the text and also write
                    // a width, and the human-readable block follows the hatch pattern.
                    writer.Write((int)linearBarcodeShape.BarcodeType);
                    writer.Write(linearBarcodeShape.Height);
                    writer.Write(linearBarcodeShape.Width);
                    writer.Write(linearBarcodeShape.InvertImage);
                    writer.Write(linearBarcodeShape.QuietZone);
                    writer.Write((int)linearBarcodeShape.MarkingOrder);
                    SerializeBarcodeHatchPattern(writer, serializeVersion, linearBarcodeShape.HatchPattern);
                    // HumanReadableData and its TextMargin are dereferenced without checks, so
                    // both must be set before serialising. On reading, a new margin object is
                    // created before its four values are read.
                    writer.Write(linearBarcodeShape.HumanReadableData.ShowHumanReadableText);
                    Ixtador.Framework.Serialize.SerializeHelper.SerializeStringAsBytes(writer, linearBarcodeShape.HumanReadableData.FontName);
                    writer.Write((int)linearBarcodeShape.HumanReadableData.HatchType);
                    writer.Write(linearBarcodeShape.HumanReadableData.HatchLineGap);
                    writer.Write(linearBarcodeShape.HumanReadableData.HatchLineAngle);
                    writer.Write(linearBarcodeShape.HumanReadableData.TextHeight);
                    writer.Write(linearBarcodeShape.HumanReadableData.AutoCalculateTextHeight);
                    writer.Write((int)linearBarcodeShape.HumanReadableData.MarkingOrder);
                    writer.Write(linearBarcodeShape.HumanReadableData.AutoCalculateTextMargin);
                    writer.Write(linearBarcodeShape.HumanReadableData.JustifyText);
                    writer.Write(linearBarcodeShape.HumanReadableData.TextMargin.TopMargin);
                    writer.Write(linearBarcodeShape.HumanReadableData.TextMargin.BottomMargin);
                    writer.Write(linearBarcodeShape.HumanReadableData.TextMargin.LeftMargin);
                    writer.Write(linearBarcodeShape.HumanReadableData.TextMargin.RightMargin);
                    // PrintRatio is the last field and is read back only from streams of version
                    // 31.02 or later.
                    writer.Write(linearBarcodeShape.PrintRatio);
                    break;
                case ScanShapeType.QRBarcode:
                    QRCodeBarcodeShape qrCodeBarcodeShape = (QRCodeBarcodeShape)shape;
                    writer.Write(qrCodeBarcodeShape.FlipHorizontally);
                    writer.Write(qrCodeBarcodeShape.FlipVertically);
                    writer.Write(qrCodeBarcodeShape.Angle);
                    if (qrCodeBarcodeShape.Location != null)
                    {
                        writer.Write(true);
                        qrCodeBarcodeShape.Location.Serialize(writer);
                    }
                    else
                        writer.Write(false);
                    Ixtador.Framework.Serialize.SerializeHelper.SerializeStringAsBytes(writer, qrCodeBarcodeShape.Text);
                    writer.Write(qrCodeBarcodeShape.Height);
                    writer.Write(qrCodeBarcodeShape.InvertImage);
                    writer.Write(qrCodeBarcodeShape.QuietZone);
                    writer.Write((int)qrCodeBarcodeShape.MarkingOrder);
                    writer.Write(qrCodeBarcodeShape.AutoExpand);
                    writer.Write((int)qrCodeBarcodeShape.HatchingDirection);
                    writer.Write((int)qrCodeBarcodeShape.HatchLineDirection);
                    SerializeBarcodeHatchPattern(writer, serializeVersion, qrCodeBarcodeShape.HatchPattern);
                    // QR and Micro QR both end with error correction, size, encoding mode and mask
                    // pattern as ints. The reader casts them to different enum types for the two
                    // kinds, so the numbers must be valid in each kind's own enum.
                    writer.Write((int)qrCodeBarcodeShape.ErrorCorrectionLevel);
                    writer.Write((int)qrCodeBarcodeShape.CodeSize);
                    writer.Write((int)qrCodeBarcodeShape.EncodingMode);
                    writer.Write((int)qrCodeBarcodeShape.MaskPattern);
                    break;
                case ScanShapeType.MicroQRBarcode:
                    MicroQRCodeBarcodeShape microQRCodeBarcodeShape = (MicroQRCodeBarcodeShape)shape;
                    writer.Write(microQRCodeBarcodeShape.FlipHorizontally);
                    writer.Write(microQRCodeBarcodeShape.FlipVertically);
                    writer.Write(microQRCodeBarcodeShape.Angle);
                    if (microQRCodeBarcodeShape.Location != null)
                    {
                        writer.Write(true);
                        microQRCodeBarcodeShape.Location.Serialize(writer);
                    }
                    else
                        writer.Write(false);
                    Ixtador.Framework.Serialize.SerializeHelper.SerializeStringAsBytes(writer, microQRCodeBarcodeShape.Text);
                    writer.Write(microQRCodeBarcodeShape.Height);
                    writer.Write(microQRCodeBarcodeShape.InvertImage);
                    writer.Write(microQRCodeBarcodeShape.QuietZone);
                    writer.Write((int)microQRCodeBarcodeShape.MarkingOrder);
                    writer.Write(microQRCodeBarcodeShape.AutoExpand);
                    writer.Write((int)microQRCodeBarcodeShape.HatchingDirection);
                    writer.Write((int)microQRCodeBarcodeShape.HatchLineDirection);
                    SerializeBarcodeHatchPattern(writer, serializeVersion, microQRCodeBarcodeShape.HatchPattern);
                    writer.Write((int)microQRCodeBarcodeShape.ErrorCorrectionLevel);
                    writer.Write((int)microQRCodeBarcodeShape.CodeSize);
                    writer.Write((int)microQRCodeBarcodeShape.EncodingMode);
                    writer.Write((int)microQRCodeBarcodeShape.MaskPattern);
                    break;
                // PDF417 and Macro PDF417 end with compaction mode, error correction level, row
                // and column counts and a width; the width is read back only from version 31.02
                // onward.
                case ScanShapeType.PdfBarcode:
                    PdfBarcodeShape pdfBarcodeShape = (PdfBarcodeShape)shape;
                    writer.Write(pdfBarcodeShape.FlipHorizontally);
                    writer.Write(pdfBarcodeShape.FlipVertically);
                    writer.Write(pdfBarcodeShape.Angle);
                    if (pdfBarcodeShape.Location != null)
                    {
                        writer.Write(true);
                        pdfBarcodeShape.Location.Serialize(writer);
                    }
                    else
                        writer.Write(false);
                    Ixtador.Framework.Serialize.SerializeHelper.SerializeStringAsBytes(writer, pdfBarcodeShape.Text);
                    writer.Write(pdfBarcodeShape.Height);
                    writer.Write(pdfBarcodeShape.InvertImage);
                    writer.Write(pdfBarcodeShape.QuietZone);
                    writer.Write((int)pdfBarcodeShape.MarkingOrder);
                    writer.Write(pdfBarcodeShape.AutoExpand);
                    writer.Write((int)pdfBarcodeShape.HatchingDirection);
                    writer.Write((int)pdfBarcodeShape.HatchLineDirection);
                    SerializeBarcodeHatchPattern(writer, serializeVersion, pdfBarcodeShape.HatchPattern);
                    writer.Write((int)pdfBarcodeShape.CompactMode);
                    writer.Write((int)pdfBarcodeShape.ErrorCorrectionLevel);
                    writer.Write(pdfBarcodeShape.NumberOfRows);
                    writer.Write(pdfBarcodeShape.NumberOfColumns);
                    writer.Write(pdfBarcodeShape.Width);
                    break;
                case ScanShapeType.MacroPDFBarcode:
                    MacroPdfBarcodeShape macroPdfBarcodeShape = (MacroPdfBarcodeShape)shape;
                    writer.Write(macroPdfBarcodeShape.FlipHorizontally);
                    writer.Write(macroPdfBarcodeShape.FlipVertically);
                    writer.Write(macroPdfBarcodeShape.Angle);
                    if (macroPdfBarcodeShape.Location != null)
                    {
                        writer.Write(true);
                        macroPdfBarcodeShape.Location.Serialize(writer);
                    }
                    else
                        writer.Write(false);
                    Ixtador.Framework.Serialize.SerializeHelper.SerializeStringAsBytes(writer, macroPdfBarcodeShape.Text);
                    writer.Write(macroPdfBarcodeShape.Height);
                    writer.Write(macroPdfBarcodeShape.InvertImage);
                    writer.Write(macroPdfBarcodeShape.QuietZone);
                    writer.Write((int)macroPdfBarcodeShape.MarkingOrder);
                    writer.Write(macroPdfBarcodeShape.AutoExpand);
                    writer.Write((int)macroPdfBarcodeShape.HatchingDirection);
                    writer.Write((int)macroPdfBarcodeShape.HatchLineDirection);
                    SerializeBarcodeHatchPattern(writer, serializeVersion, macroPdfBarcodeShape.HatchPattern);
                    writer.Write((int)macroPdfBarcodeShape.CompactMode);
                    writer.Write((int)macroPdfBarcodeShape.ErrorCorrectionLevel);
                    writer.Write(macroPdfBarcodeShape.NumberOfRows);
                    writer.Write(macroPdfBarcodeShape.NumberOfColumns);
                    writer.Write(macroPdfBarcodeShape.Width);
                    break;
                // A drill shape writes its execution mode, then each pattern as its type code
                // followed by type-specific fields, then every drill point. The pattern type code
                // is what the reader switches on to choose both the pattern class and how many
                // fields to read.
                case ScanShapeType.DrillShape:
                    DrillShape drillShape = (DrillShape)shape;

                    writer.Write((int)drillShape.PatternExecutionMode);
                    writer.Write(drillShape.DrillPatterns.Count);
                    foreach (WelveVex.ScanDevice.Base.DrillPattern drillPattern in drillShape.DrillPatterns)
                    {
                        writer.Write((int)drillPattern.PatternType);
                        switch (drillPattern.PatternType)
                        {
                            case WelveVex.ScanDevice.Base.DrillPatternType.JumpAndDrill:
                                WelveVex.ScanDevice.Base.JumpAndDrillShapePattern jumpAndDrillPattern = drillPattern as WelveVex.ScanDevice.Base.JumpAndDrillShapePattern;
                                writer.Write(jumpAndDrillPattern.LaserModulationDelay);
                                writer.Write(jumpAndDrillPattern.LaserPulseSkew);
                                writer.Write(jumpAndDrillPattern.LaserOffLag);
                                writer.Write(jumpAndDrillPattern.PulseWidth1);
                                writer.Write(jumpAndDrillPattern.PulseWidth2);
                                writer.Write(jumpAndDrillPattern.UsePulseBurstMode);
                                // Pulses are written only when burst mode is on and a list exists;
                                // otherwise a count of 0 is written. The reader always reads this
                                // count, so burst mode on with a null list comes back as burst
                                // mode on with no pulses. Each pulse adds on time, off time and
                                // iteration count.
                                if (jumpAndDrillPattern.UsePulseBurstMode && jumpAndDrillPattern.DrillPulseList != null)
                                {
                                    writer.Write(jumpAndDrillPattern.DrillPulseList.Count);
                                    foreach (var DrillPulses in jumpAndDrillPattern.DrillPulseList)
                                    {
                                        writer.Write(DrillPulses.PulseOnTime);
                                        writer.Write(DrillPulses.PulseOffTime);
                                        writer.Write(DrillPulses.PulseIterations);
                                    }
                                }
                                else
                                {
                                    writer.Write(0);
                                }
                                break;
                            case WelveVex.ScanDevice.Base.DrillPatternType.PointAndShoot:
                                WelveVex.ScanDevice.Base.PointAndShootDrillShapePattern pointAndShootDrillShapePattern = drillPattern as WelveVex.ScanDevice.Base.PointAndShootDrillShapePattern;
                                writer.Write(pointAndShootDrillShapePattern.LaserOnTime);
                                // Point and shoot writes its laser parameters before the burst
                                // flag and pulses. When deserializeVersion is below 32.03, the
                                // reader does not read the flag, the count or the pulses.
                                pointAndShootDrillShapePattern.LaserParameters.Serialize(writer);

                                writer.Write(pointAndShootDrillShapePattern.UsePulseBurstMode);
                                IList<WelveVex.ScanDevice.Base.DrillPulse> pulses = pointAndShootDrillShapePattern.DrillPulseList;
                                if (pointAndShootDrillShapePattern.UsePulseBurstMode && pulses != null)
                                {
                                    writer.Write(pulses.Count);
                                    foreach (var DrillPulses in pulses)
                                    {
                                        writer.Write(DrillPulses.PulseOnTime);
                                        writer.Write(DrillPulses.PulseOffTime);
                                        writer.Write(DrillPulses.PulseIterations);
                                    }
                                }
                                else
                                {
                                    writer.Write(0);
                                }
                                break;
                            case WelveVex.ScanDevice.Base.DrillPatternType.CircleShape:
                                WelveVex.ScanDevice.Base.CircleDrillShapePattern circleDrillShapePattern = drillPattern as WelveVex.ScanDevice.Base.CircleDrillShapePattern;
                                // Circle drill patterns store their booleans as int 1 or 0 rather
                                // than as BinaryWriter bools, and the reader treats only 1 as
                                // true.
                                writer.Write(circleDrillShapePattern.MinRadius);
                                writer.Write(circleDrillShapePattern.DeltaRadius);
                                //Use PointRadius as MaxRadius
                                if (circleDrillShapePattern.UsePointRadiusAsMaxRadius)
                                    writer.Write(1);
                                else
                                    writer.Write(0);
                                writer.Write(circleDrillShapePattern.MaxRadius);
                                writer.Write(circleDrillShapePattern.RevsPerCircle);
                                if (circleDrillShapePattern.IsClockwise)
                                    writer.Write(1);
                                else
                                    writer.Write(0);

                                //True means Concentric circles in the outward direction. False: Concentric circles in the inward direction
                                if (circleDrillShapePattern.IsConcentricCirclesEnabled)
                                    writer.Write(1);
                                else
                                    writer.Write(0);
                                circleDrillShapePattern.LaserParameters.Serialize(writer);
                                break;
                            case WelveVex.ScanDevice.Base.DrillPatternType.SpiralShape:
                                WelveVex.ScanDevice.Base.SpiralDrillShapePattern spiralDrillShapePattern = drillPattern as WelveVex.ScanDevice.Base.SpiralDrillShapePattern;
                                // Spiral drill patterns repeat the spiral shape's fields in the
                                // same order and end with their laser parameters.
                                writer.Write(spiralDrillShapePattern.Pitch);
                                writer.Write(spiralDrillShapePattern.InnerRadius);
                                writer.Write(spiralDrillShapePattern.OuterRadius);
                                writer.Write(spiralDrillShapePattern.InnerRotations);
                                writer.Write(spiralDrillShapePattern.OuterRotations);
                                writer.Write(spiralDrillShapePattern.Clockwise);
                                writer.Write(spiralDrillShapePattern.Outwards);
                                writer.Write(spiralDrillShapePattern.ReturnToStart);
                                writer.Write(spiralDrillShapePattern.Angle);
                                spiralDrillShapePattern.LaserParameters.Serialize(writer);
                                break;
                            default:
                                break;
                        }
                    }

                    // Drill points are written as X, Y, Z and radius after all patterns. The
                    // reader uses the radius only when the first applied pattern is a circle
                    // pattern.
                    writer.Write(drillShape.DrillPoints.Count);
                    foreach (ScanInterface.DrillPoint point in drillShape.DrillPoints)
                    {
                        writer.Write(point.X);
                        writer.Write(point.Y);
                        writer.Write(point.Z);
                        writer.Write(point.Radius);
                    }
                    break;
                case ScanShapeType.Hatch:
                    HatchShape hatchShape = (HatchShape)shape;
                    // A hatch shape writes its hatch patterns first, then its boundaries. Each
                    // non-null boundary carries its own type code before its body, so the reader
                    // can create the right shape class. Through the recursion a boundary can be
                    // any shape type, including another hatch or a group.
                    SerializeHatchPatternList(writer, serializeVersion, hatchShape.HatchPatternList);
                    if (hatchShape.BoundaryShapeList == null)
                    {
                        writer.Write(false);
                    }
                    else
                    {
                        writer.Write(true);
                        writer.Write(hatchShape.BoundaryShapeList.Count);
                        for (int i = 0; i < hatchShape.BoundaryShapeList.Count; ++i)
                        {
                            if (hatchShape.BoundaryShapeList[i] == null)
                            {
                                writer.Write(false);
                            }
                            else
                            {
                                writer.Write(true);
                                writer.Write((int)hatchShape.BoundaryShapeList[i].ShapeType);
                                Serialize(hatchShape.BoundaryShapeList[i], writer, serializeVersion);
                            }
                        }
                    }
                    break;
                case ScanShapeType.DashLine:
                    // Dash line writes the same two flagged points as line, followed by the dash
                    // and space lengths.
                    DashLineShape dashShape = (DashLineShape)shape;
                    if (dashShape.StartPoint == null)
                    {
                        writer.Write(false);
                    }
                    else
                    {
                        writer.Write(true);
                        dashShape.StartPoint.Serialize(writer);
                    }
                    if (dashShape.EndPoint == null)
                    {
                        writer.Write(false);
                    }
                    else
                    {
                        writer.Write(true);
                        dashShape.EndPoint.Serialize(writer);
                    }
                    writer.Write(dashShape.DashLength);
                    writer.Write(dashShape.SpaceLength);
                    break;
                case ScanShapeType.WaitForIO:
                    WaitForIOShape waitForShape = (WaitForIOShape)shape;
                    // Input/output and timing shapes are flat records. Wait for IO writes port and
                    // polarity as ints, followed by wait and debounce times. Write port writes a
                    // port and a value, and delay writes only its time.
                    writer.Write((int)waitForShape.Port);
                    writer.Write((int)waitForShape.TriggerPolarity);
                    writer.Write(waitForShape.WaitTime);
                    writer.Write(waitForShape.DebounceTime);
                    break;
                case ScanShapeType.WritePort:
                    WritePortShape writePortShape = (WritePortShape)shape;
                    writer.Write((int)writePortShape.Port);
                    writer.Write(writePortShape.Value);
                    break;
                case ScanShapeType.Delay:
                    DelayShape delayShape = (DelayShape)shape;
                    writer.Write(delayShape.Time);
                    break;
                case ScanShapeType.RasterImage:
                    RasterImageShape imageShape = (RasterImageShape)shape;
                    // Raster image writes geometry, a flagged location, timing and scan settings,
                    // then the length-prefixed image path, optional lead color, color range list,
                    // compressed image, energy profile, raw bytes and pixel positions, in the
                    // order the reader consumes them.
                    writer.Write(imageShape.Angle);
                    writer.Write(imageShape.Height);
                    writer.Write(imageShape.Width);
                    if (imageShape.Location == null)
                    {
                        writer.Write(false);
                    }
                    else
                    {
                        writer.Write(true);
                        imageShape.Location.Serialize(writer);
                    }
                    writer.Write(imageShape.DotsPerUnitLengthHorizontal);
                    writer.Write(imageShape.DotsPerUnitLengthVertical);
                    writer.Write(imageShape.LaserOnTime);
                    writer.Write(imageShape.LaserOffDelay);
                    writer.Write(imageShape.SettlingTime);
                    writer.Write(imageShape.LineCount);
                    writer.Write(imageShape.EnableNonProgressiveMode);
                    Ixtador.Framework.Serialize.SerializeHelper.SerializeStringAsBytes(writer, imageShape.FunctionName);
                    writer.Write((int)imageShape.PixelScanningDirection);
                    writer.Write((int)imageShape.RasterScanningDirection);
                    writer.Write((int)imageShape.PixelModulation);
                    writer.Write((int)imageShape.InterpolationAlgorithm);
                    Ixtador.Framework.Serialize.SerializeHelper.SerializeStringAsBytes(writer, imageShape.RasterImagePath);

                    int?hold = imageShape.LeadPixelsColor;
                    imageShape.LeadPixelsColor = hold;

                    hold = imageShape.LeadPixelsColor;

                    // The lead pixel color is nullable, so it is written as a presence flag
                    // followed by the int only when it has a value.
                    if (hold.HasValue)
                    {
                        writer.Write(true);
                        writer.Write(hold.Value);
                    }
                    else
                    {
                        writer.Write(false);
                    }

                    writer.Write(imageShape.OverrideSourceImageResolution);
                    writer.Write((int)imageShape.OutputImageColorDepth);
                    writer.Write(imageShape.AdjustPercPixelAlignment);
                    writer.Write(imageShape.PixelSkippingCount);
                    // A null range list writes count 0 and reads back as an empty list, since the
                    // reader clears the existing ranges before adding.
                    if (imageShape.SkippingColorRanges != null)
                    {
                        writer.Write(imageShape.SkippingColorRanges.Count);
                        foreach (var item in imageShape.SkippingColorRanges)
                        {
                            writer.Write(item.LowValue);
                            writer.Write(item.HighValue);
                        }
                    }
                    else
                    {
                        writer.Write(0);
                    }
                    // The image is encoded as BMP into memory, then copied through a DeflateStream
                    // at the fastest level into fileMemoryStream. The compressed byte count is
                    // written first, so the reader knows how many bytes to inflate. No image
                    // writes length 0.
                    if (imageShape.MagickImageData != null)
                    {
                        MemoryStream fileMemoryStream = new MemoryStream();
                        System.IO.Compression.DeflateStream compressionStream = new System.IO.Compression.DeflateStream(fileMemoryStream, System.IO.Compression.CompressionLevel.Fastest);
                        MemoryStream magickMemory = new MemoryStream();
                        imageShape.MagickImageData.Write(magickMemory, ImageMagick.MagickFormat.Bmp);
                        magickMemory.Seek(0, SeekOrigin.Begin);
                        magickMemory.CopyTo(compressionStream);
                        magickMemory.Close();
                        // Closing the DeflateStream flushes its last compressed block into
                        // fileMemoryStream, so ToArray must come after it or the tail of the data
                        // would be missing. ToArray still returns the contents after the
                        // DeflateStream's Close has also closed the MemoryStream.
                        compressionStream.Close();
                        var dataToSerialise = fileMemoryStream.ToArray();
                        if (dataToSerialise != null)
                        {
                            writer.Write(dataToSerialise.Length);
                            writer.Write(dataToSerialise, 0, dataToSerialise.Length);
                        }
                        else
                        {
                            writer.Write(0);
                        }
                        fileMemoryStream.Close();
                    }
                    else
                    {
                        writer.Write(0);
                    }
                    // Energy profile, raw image data and pixel positions share one layout: an int
                    // length, then the elements, with 0 written for null. The reader checks each
                    // length against the remaining stream through EnsureAvailable before
                    // allocating.
                    float[] energyProfile = imageShape.GetEnergyProfile();
                    if (energyProfile != null)
                    {
                        writer.Write(energyProfile.Length);
                        for (int i = 0; i < energyProfile.Length; ++i)
                        {
                            writer.Write(energyProfile[i]);
                        }
                    }
                    else
                    {
                        writer.Write(0);
                    }

                    if (imageShape.RawImageData != null)
                    {
                        writer.Write(imageShape.RawImageData.Length);
                        for (int i = 0; i < imageShape.RawImageData.Length; ++i)
                        {
                            // Raw bytes are written one Write(byte) call at a time, one byte each,
                            // matching the ReadByte loop on the reading side.
                            writer.Write(imageShape.RawImageData[i]);
                        }
                    }
                    else
                    {
                        writer.Write(0);
                    }

                    if (imageShape.PixelPositions != null)
                    {
                        writer.Write(imageShape.PixelPositions.Length);
                        for (int i = 0; i < imageShape.PixelPositions.Length; ++i)
                        {
                            writer.Write(imageShape.PixelPositions[i]);
                        }
                    }
                    else
                    {
                        writer.Write(0);
                    }

                    break;
                case ScanShapeType.GroupShape:
                    GroupShape groupShape = (GroupShape)shape;
                    // Group children are written as a count and then, per child, its type code
                    // followed by its body through a recursive call. Nested groups of any depth
                    // are flattened into the stream depth-first.
                    writer.Write(groupShape.ShapeList.Count);
                    foreach (ScanShape childShape in groupShape.ShapeList)
                    {
                        writer.Write((int)childShape.ShapeType);
                        Serialize(childShape, writer, serializeVersion);
                    }
                    break;
                default:
                    // Shape types without a case here are written only if the shape implements
                    // IScanShapeManipulator; otherwise nothing is written, and the reader's
                    // default case mirrors this.
                    IScanShapeManipulator manipulator = shape as IScanShapeManipulator;
                    if (manipulator != null)
                    {
                        manipulator.Serialize(writer, serializeVersion);
                    }
                    break;
            }
        }

        /// <summary>
        /// Deserializes the <see cref="ScanShape"/> from the underlying stream.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="reader">The reader.</param>
        public static void Deserialize(ScanShape shape, BinaryReader reader, float deserializeVersion)
        {
            // Fills an existing shape from the stream. The shape must already be of the class its
            // ShapeType names, as ScanShapeCreator.CreateShape produces for group children and
            // hatch boundaries. Reads follow Serialize field for field, but some fields are read
            // only when deserializeVersion is at least 31.02, 32.01 or 32.03. Streams below those
            // versions leave those properties at the shape's current values.
            switch (shape.ShapeType)
            {
                // Dot reads three coordinates straight into X, Y and Z.
                case ScanShapeType.Dot:
                    DotShape dot = (DotShape)shape;
                    dot.X = reader.ReadSingle();
                    dot.Y = reader.ReadSingle();
                    dot.Z = reader.ReadSingle();
                    break;
                case ScanShapeType.Polyline:
                    PolylineShape polyline = (PolylineShape)shape;
                    // Vertices are appended through AddVertex to whatever the polyline already
                    // holds, and flagged-null entries are skipped, so the vertex count can end up
                    // smaller than the stored count.
                    if (reader.ReadBoolean())
                    {
                        int vertexCount = reader.ReadInt32();
                        for (int i = 0; i < vertexCount; ++i)
                        {
                            if (reader.ReadBoolean())
                            {
                                WelveVex.ScanDevice.Base.Point3D vertex = new WelveVex.ScanDevice.Base.Point3D();
                                vertex.Deserialize(reader);
                                polyline.AddVertex(vertex);
                            }
                        }
                    }
                    polyline.Closed = reader.ReadBoolean();
                    polyline.CutterCompensationWidth = reader.ReadSingle();
                    polyline.CutterCompensationDirection = (WelveVex.ScanDevice.Base.CutterCompensationDirection)reader.ReadInt32();
                    // The extension style int exists only in streams of version 32.01 or later.
                    // For a version such as 32.0, the next bytes belong to whatever follows this
                    // shape and must not be consumed here.
                    if (deserializeVersion >= 32.01f)
                    {
                        polyline.CutterCompensationExtensionStyle = (WelveVex.ScanDevice.Base.CutterCompensationExtensionStyle)reader.ReadInt32();
                    }
                    break;
                case ScanShapeType.Arc:
                    ArcShape arc = (ArcShape)shape;
                    if (reader.ReadBoolean())
                    {
                        // The center is read into the arc's existing CenterPoint instance, which
                        // therefore must not be null before this call; a false flag replaces it
                        // with null instead.
                        arc.CenterPoint.Deserialize(reader);
                    }
                    else
                    {
                        arc.CenterPoint = null;
                    }
                    arc.Radius = reader.ReadSingle();
                    arc.StartAngle = reader.ReadSingle();
                    arc.SweepAngle = reader.ReadSingle();
                    arc.NumberOfTurns = reader.ReadSingle();
                    // For streams before 32.01, the compensation width, direction and extension
                    // style are all skipped and the arc keeps its current values. A version of
                    // exactly 32.01 reads all three, since the comparison is greater-or-equal.
                    if (deserializeVersion >= 32.01f)
                    {
                        arc.CutterCompensationWidth = reader.ReadSingle();
                        arc.CutterCompensationDirection = (WelveVex.ScanDevice.Base.CutterCompensationDirection)reader.ReadInt32();
                        arc.CutterCompensationExtensionStyle = (WelveVex.ScanDevice.Base.CutterCompensationExtensionStyle)reader.ReadInt32();
                    }
                    break;
                case ScanShapeType.Circle:
                    // Circle mirrors its writer with no version gate: center, radius, direction
                    // flag, then compensation width and direction.
                    CircleShape circle = (CircleShape)shape;
                    if (reader.ReadBoolean())
                    {
                        circle.CenterPoint.Deserialize(reader);
                    }
                    else
                    {
                        circle.CenterPoint = null;
                    }
                    circle.Radius = reader.ReadSingle();
                    circle.Clockwise = reader.ReadBoolean();
                    circle.CutterCompensationWidth = reader.ReadSingle();
                    circle.CutterCompensationDirection = (WelveVex.ScanDevice.Base.CutterCompensationDirection)reader.ReadInt32();
                    break;
                case ScanShapeType.Ellipse:
                    EllipseShape ellipse = (EllipseShape)shape;
                    if (reader.ReadBoolean())
                    {
                        // When the flag is false, the ellipse keeps its existing CenterPoint
                        // rather than having it set to null as arc and circle do.
                        ellipse.CenterPoint.Deserialize(reader);
                    }
                    ellipse.MajorLength = reader.ReadSingle();
                    ellipse.RatioMinorMajor = reader.ReadSingle();
                    ellipse.Clockwise = reader.ReadBoolean();
                    ellipse.StartAngle = reader.ReadSingle();
                    ellipse.MajorAxisAngle = reader.ReadSingle();
                    ellipse.CutterCompensationWidth = reader.ReadSingle();
                    ellipse.CutterCompensationDirection = (WelveVex.ScanDevice.Base.CutterCompensationDirection)reader.ReadInt32();
                    break;
                case ScanShapeType.EllipticalArc:
                    EllipticalArcShape ellipticalArc = (EllipticalArcShape)shape;
                    if (reader.ReadBoolean())
                    {
                        ellipticalArc.CenterPoint.Deserialize(reader);
                    }
                    ellipticalArc.MajorLength = reader.ReadSingle();
                    ellipticalArc.RatioMinorMajor = reader.ReadSingle();
                    ellipticalArc.Clockwise = reader.ReadBoolean();
                    ellipticalArc.StartAngle = reader.ReadSingle();
                    ellipticalArc.SweepAngle = reader.ReadSingle();
                    ellipticalArc.MajorAxisAngle = reader.ReadSingle();
                    ellipticalArc.CutterCompensationWidth = reader.ReadSingle();
                    ellipticalArc.CutterCompensationDirection = (WelveVex.ScanDevice.Base.CutterCompensationDirection)reader.ReadInt32();
                    if (deserializeVersion >= 32.01f)
                    {
                        ellipticalArc.CutterCompensationExtensionStyle = (WelveVex.ScanDevice.Base.CutterCompensationExtensionStyle)reader.ReadInt32();
                    }
                    break;
                case ScanShapeType.Line:
                    LineShape line = (LineShape)shape;
                    // Both endpoints are read into the line's existing point objects, and a false
                    // flag sets that endpoint to null.
                    if (reader.ReadBoolean())
                    {
                        line.StartPoint.Deserialize(reader);
                    }
                    else
                    {
                        line.StartPoint = null;
                    }
                    if (reader.ReadBoolean())
                    {
                        line.EndPoint.Deserialize(reader);
                    }
                    else
                    {
                        line.EndPoint = null;
                    }
                    break;
                case ScanShapeType.BezierPath:
                    Degree3BezierShape bezierPath = (Degree3BezierShape)shape;
                    // The control point count has no outer presence flag, matching the writer.
                    // Each point is created fresh and appended through AddControlPoint.
                    int count = reader.ReadInt32();
                    for (int i = 0; i < count; ++i)
                    {
                        if (reader.ReadBoolean())
                        {
                            WelveVex.ScanDevice.Base.Point3D controlPoint = new WelveVex.ScanDevice.Base.Point3D();
                            controlPoint.Deserialize(reader);
                            bezierPath.AddControlPoint(controlPoint);
                        }
                    }
                    bezierPath.Closed = reader.ReadBoolean();
                    bezierPath.CutterCompensationDirection = (WelveVex.ScanDevice.Base.CutterCompensationDirection)reader.ReadInt32();
                    bezierPath.CutterCompensationExtensionStyle = (WelveVex.ScanDevice.Base.CutterCompensationExtensionStyle)reader.ReadInt32();
                    bezierPath.CutterCompensationWidth = reader.ReadSingle();
                    break;
                case ScanShapeType.DynamicText:
                    DynamicTextShape dynamicText = (DynamicTextShape)shape;
                    dynamicText.Text = Ixtador.Framework.Serialize.SerializeHelper.DeserializeStringAsBytes(reader);
                    dynamicText.FontName = Ixtador.Framework.Serialize.SerializeHelper.DeserializeStringAsBytes(reader);
                    // A false location flag leaves the current Location untouched.
                    if (reader.ReadBoolean())
                    {
                        dynamicText.Location.Deserialize(reader);
                    }
                    dynamicText.Angle = reader.ReadSingle();
                    dynamicText.ScaleX = reader.ReadSingle();
                    dynamicText.ScaleY = reader.ReadSingle();
                    dynamicText.Height = reader.ReadSingle();
                    dynamicText.CharacterGap = reader.ReadSingle();
                    dynamicText.EvaluateVariableTags = reader.ReadBoolean();
                    dynamicText.VariableName = Ixtador.Framework.Serialize.SerializeHelper.DeserializeStringAsBytes(reader);
                    dynamicText.DotDurationInMicroseconds = reader.ReadInt32();
                    dynamicText.MarkingOrder = (WelveVex.ScanDevice.Base.MarkingOrder)reader.ReadInt32();
                    dynamicText.ReferencePosition = (WelveVex.ScanDevice.Base.ReferencePositionType)reader.ReadInt32();
                    // The six floats are passed to the Matrix constructor in the order Elements
                    // gave them when written, rebuilding the same affine transform. A false flag
                    // keeps the current matrix.
                    if (reader.ReadBoolean())
                    {
                        float m11 = reader.ReadSingle();
                        float m12 = reader.ReadSingle();
                        float m21 = reader.ReadSingle();
                        float m22 = reader.ReadSingle();
                        float dx = reader.ReadSingle();
                        float dy = reader.ReadSingle();
                        dynamicText.TransformationMatrix = new System.Drawing.Drawing2D.Matrix(m11, m12, m21, m22, dx, dy);
                    }
                    // The flag is held in a local and assigned only after the hatch patterns have
                    // been added. Whatever AddHatchPattern does to the flag, the value from the
                    // stream is the one the shape ends with.
                    bool isPrimitiveLineHatchPatternSet = reader.ReadBoolean();
                    dynamicText.HatchPattern.LineSpace = reader.ReadSingle();
                    dynamicText.HatchPattern.RepeatCount = reader.ReadInt32();
                    dynamicText.HatchPattern.Style = (WelveVex.ScanDevice.Base.HatchLineStyle)reader.ReadInt32();
                    dynamicText.HatchPattern.Angle = (float)reader.ReadSingle();
                    IList<WelveVex.ScanDevice.Base.HatchPattern> presentdynamicTextpatternList = DeserializeHatchPatternList(reader, deserializeVersion);
                    foreach (WelveVex.ScanDevice.Base.HatchPattern pattern in presentdynamicTextpatternList)
                    {
                        dynamicText.AddHatchPattern(pattern);
                    }
                    dynamicText.IsPrimitiveLineHatchPatternSet = isPrimitiveLineHatchPatternSet;

                    break;
                case ScanShapeType.DynamicArcText:
                    // The order here must stay aligned with the DynamicArcText case of Serialize,
                    // which places elevation before the center.
                    DynamicArcTextShape dynamicArcText = (DynamicArcTextShape)shape;
                    dynamicArcText.Text = Ixtador.Framework.Serialize.SerializeHelper.DeserializeStringAsBytes(reader);
                    dynamicArcText.FontName = Ixtador.Framework.Serialize.SerializeHelper.DeserializeStringAsBytes(reader);
                    dynamicArcText.Height = reader.ReadSingle();
                    dynamicArcText.CharacterGap = reader.ReadSingle();
                    dynamicArcText.Elevation = reader.ReadSingle();
                    if (reader.ReadBoolean())
                    {
                        dynamicArcText.Center.Deserialize(reader);
                    }
                    dynamicArcText.Radius = reader.ReadSingle();
                    dynamicArcText.StartAngle = reader.ReadSingle();
                    dynamicArcText.Clockwise = reader.ReadBoolean();
                    dynamicArcText.Align = (WelveVex.ScanDevice.Base.ArcTextAlign)reader.ReadInt32();
                    dynamicArcText.EvaluateVariableTags = reader.ReadBoolean();
                    dynamicArcText.VariableName = Ixtador.Framework.Serialize.SerializeHelper.DeserializeStringAsBytes(reader);
                    dynamicArcText.DotDurationInMicroseconds = reader.ReadInt32();
                    dynamicArcText.MarkingOrder = (WelveVex.ScanDevice.Base.MarkingOrder)reader.ReadInt32();
                    if (reader.ReadBoolean())
                    {
                        float m11 = reader.ReadSingle();
                        float m12 = reader.ReadSingle();
                        float m21 = reader.ReadSingle();
                        float m22 = reader.ReadSingle();
                        float dx = reader.ReadSingle();
                        float dy = reader.ReadSingle();
                        dynamicArcText.TransformationMatrix = new System.Drawing.Drawing2D.Matrix(m11, m12, m21, m22, dx, dy);
                    }
                    // The local declared in the dynamic text case is reused here. C# switch
                    // sections share one scope, so declaring it again would not compile.
                    isPrimitiveLineHatchPatternSet = reader.ReadBoolean();
                    dynamicArcText.HatchPattern.LineSpace = reader.ReadSingle();
                    dynamicArcText.HatchPattern.RepeatCount = reader.ReadInt32();
                    dynamicArcText.HatchPattern.Style = (WelveVex.ScanDevice.Base.HatchLineStyle)reader.ReadInt32();
                    dynamicArcText.HatchPattern.Angle = (float)reader.ReadSingle();
                    IList<WelveVex.ScanDevice.Base.HatchPattern> presentdynamicArcTextpatternList = DeserializeHatchPatternList(reader, deserializeVersion);
                    foreach (WelveVex.ScanDevice.Base.HatchPattern pattern in presentdynamicArcTextpatternList)
                    {
                        dynamicArcText.AddHatchPattern(pattern);
                    }
                    dynamicArcText.IsPrimitiveLineHatchPatternSet = isPrimitiveLineHatchPatternSet;
                    // ScaleX is the last field of a dynamic arc text record, after the hatch
                    // pattern list.
                    dynamicArcText.ScaleX = reader.ReadSingle();
                    break;
                case ScanShapeType.Text:
                    TextShape textShape = (TextShape)shape;
                    if (reader.ReadBoolean())
                    {
                        // Each character record is read into a new Character and appended to the
                        // shape's existing Characters collection.
                        int charCount = reader.ReadInt32();
                        for (int i = 0; i < charCount; ++i)
                        {
                            Character character = new Character();
                            character.Deserialize(reader, deserializeVersion);
                            if (character != null)
                            {
                                textShape.Characters.Add(character);
                            }
                        }
                    }

                    IList<WelveVex.ScanDevice.Base.HatchPattern> presenttextpatternList = DeserializeHatchPatternList(reader, deserializeVersion);
                    foreach (WelveVex.ScanDevice.Base.HatchPattern pattern in presenttextpatternList)
                    {
                        textShape.AddHatchPattern(pattern);
                    }

                    if (reader.ReadBoolean())
                    {
                        textShape.Location.Deserialize(reader);
                    }
                    else
                    {
                        // Unlike dynamic text, a false flag here sets Location to null.
                        textShape.Location = null;
                    }
                    textShape.TextBoxHeight = reader.ReadSingle();
                    textShape.TextBoxWidth = reader.ReadSingle();
                    textShape.Angle = reader.ReadSingle();
                    textShape.ScaleX = reader.ReadSingle();
                    textShape.ScaleY = reader.ReadSingle();
                    textShape.ItalicAngle = reader.ReadSingle();
                    textShape.HorizontalAlign = (WelveVex.ScanDevice.TextHorizontalAlign)reader.ReadInt32();
                    textShape.VerticalAlign = (WelveVex.ScanDevice.TextVerticalAlign)reader.ReadInt32();
                    textShape.WordWrap = reader.ReadBoolean();
                    textShape.LineSpace = reader.ReadSingle();
                    textShape.LineSpaceStyle = (WelveVex.ScanDevice.TextLineSpaceStyle)reader.ReadInt32();
                    break;
                case ScanShapeType.ArcText:
                    // As with dynamic text, a false center flag leaves Center as it is.
                    ArcTextShape arcTextShape = (ArcTextShape)shape;
                    if (reader.ReadBoolean())
                    {
                        arcTextShape.Center.Deserialize(reader);
                    }
                    arcTextShape.Radius = reader.ReadSingle();
                    arcTextShape.Clockwise = reader.ReadBoolean();
                    arcTextShape.StartAngle = reader.ReadSingle();
                    arcTextShape.Align = (WelveVex.ScanDevice.Base.ArcTextAlign)reader.ReadInt32();
                    arcTextShape.DotDurationInMicroseconds = reader.ReadInt32();
                    arcTextShape.ItalicAngle = reader.ReadSingle();
                    arcTextShape.ScaleX = reader.ReadSingle();
                    arcTextShape.ScaleY = reader.ReadSingle();
                    arcTextShape.Kerning = reader.ReadBoolean();
                    if (reader.ReadBoolean())
                    {
                        float m11 = reader.ReadSingle();
                        float m12 = reader.ReadSingle();
                        float m21 = reader.ReadSingle();
                        float m22 = reader.ReadSingle();
                        float dx = reader.ReadSingle();
                        float dy = reader.ReadSingle();
                        arcTextShape.TransformationMatrix = new System.Drawing.Drawing2D.Matrix(m11, m12, m21, m22, dx, dy);
                    }

                    // In arc text the hatch patterns come before the characters, the reverse of
                    // the plain text layout.
                    IList<WelveVex.ScanDevice.Base.HatchPattern> presentarcTextpatternList = DeserializeHatchPatternList(reader, deserializeVersion);
                    foreach (WelveVex.ScanDevice.Base.HatchPattern pattern in presentarcTextpatternList)
                    {
                        arcTextShape.AddHatchPattern(pattern);
                    }

                    if (reader.ReadBoolean())
                    {
                        int charCount = reader.ReadInt32();
                        for (int i = 0; i < charCount; ++i)
                        {
                            Character character = new Character();
                            character.Deserialize(reader, deserializeVersion);
                            if (character != null)
                            {
                                arcTextShape.Characters.Add(character);
                            }
                        }
                    }
                    break;
                case ScanShapeType.Spiral:
                    SpiralShape spiralShape = (SpiralShape)shape;
                    // A false flag keeps the spiral's current center.
                    if (reader.ReadBoolean())
                    {
                        spiralShape.CenterPoint.Deserialize(reader);
                    }
                    spiralShape.Pitch = reader.ReadSingle();
                    spiralShape.InnerRadius = reader.ReadSingle();
                    spiralShape.OuterRadius = reader.ReadSingle();
                    spiralShape.InnerRotations = reader.ReadSingle();
                    spiralShape.OuterRotations = reader.ReadSingle();
                    spiralShape.Clockwise = reader.ReadBoolean();
                    spiralShape.Outwards = reader.ReadBoolean();
                    spiralShape.ReturnToStart = reader.ReadBoolean();
                    spiralShape.Angle = reader.ReadSingle();
                    break;
                case ScanShapeType.DataMatrix:
                    DataMatrixBarcodeShape dataMatrixBarcodeShape = (DataMatrixBarcodeShape)shape;
                    dataMatrixBarcodeShape.FlipHorizontally = reader.ReadBoolean();
                    dataMatrixBarcodeShape.FlipVertically = reader.ReadBoolean();
                    dataMatrixBarcodeShape.Angle = reader.ReadSingle();
                    if (reader.ReadBoolean())
                    {
                        // Barcode locations are read into a newly created point, so the shape
                        // needs no preset Location, and a false flag sets it to null.
                        dataMatrixBarcodeShape.Location = new WelveVex.ScanDevice.Base.Point3D();
                        dataMatrixBarcodeShape.Location.Deserialize(reader);
                    }
                    else
                        dataMatrixBarcodeShape.Location = null;
                    dataMatrixBarcodeShape.Text = Ixtador.Framework.Serialize.SerializeHelper.DeserializeStringAsBytes(reader);
                    dataMatrixBarcodeShape.Height = reader.ReadSingle();
                    dataMatrixBarcodeShape.InvertImage = reader.ReadBoolean();
                    dataMatrixBarcodeShape.QuietZone = reader.ReadBoolean();
                    dataMatrixBarcodeShape.MarkingOrder = (WelveVex.ScanDevice.Base.MarkingOrder)reader.ReadInt32();
                    dataMatrixBarcodeShape.AutoExpand = reader.ReadBoolean();
                    dataMatrixBarcodeShape.HatchingDirection = (WelveVex.ScanDevice.Base.BarcodeScanDirection)reader.ReadInt32();
                    dataMatrixBarcodeShape.HatchLineDirection = (WelveVex.ScanDevice.Base.BarcodeScanDirection)reader.ReadInt32();
                    dataMatrixBarcodeShape.HatchPattern = DeserializeBarcodeHatchPattern(reader, deserializeVersion);
                    dataMatrixBarcodeShape.DataMatrixFormat = (WelveVex.ScanDevice.Base.DataMatrixFormat)reader.ReadInt32();
                    dataMatrixBarcodeShape.DataMatrixSize = (WelveVex.ScanDevice.Base.DataMatrixSize)reader.ReadInt32();
                    break;
                case ScanShapeType.LinearBarcode:
                    LinearBarcodeShape linearBarcodeShape = (LinearBarcodeShape)shape;
                    linearBarcodeShape.FlipHorizontally = reader.ReadBoolean();
                    linearBarcodeShape.FlipVertically = reader.ReadBoolean();
                    linearBarcodeShape.Angle = reader.ReadSingle();
                    if (reader.ReadBoolean())
                    {
                        linearBarcodeShape.Location = new WelveVex.ScanDevice.Base.Point3D();
                        linearBarcodeShape.Location.Deserialize(reader);
                    }
                    else
                        linearBarcodeShape.Location = null;
                    linearBarcodeShape.Text = Ixtador.Framework.Serialize.SerializeHelper.DeserializeStringAsBytes(reader);
                    linearBarcodeShape.BarcodeType = (WelveVex.ScanDevice.Base.BarcodeType)reader.ReadInt32();
                    linearBarcodeShape.Height = reader.ReadSingle();
                    linearBarcodeShape.Width = reader.ReadSingle();
                    linearBarcodeShape.InvertImage = reader.ReadBoolean();
                    linearBarcodeShape.QuietZone = reader.ReadBoolean();
                    linearBarcodeShape.MarkingOrder = (WelveVex.ScanDevice.Base.MarkingOrder)reader.ReadInt32();
                    linearBarcodeShape.HatchPattern = DeserializeBarcodeHatchPattern(reader, deserializeVersion);
                    linearBarcodeShape.HumanReadableData.ShowHumanReadableText = reader.ReadBoolean();
                    // The font name is passed through GetFontName, so a stored .ovf path is
                    // reduced to its file name while other names are kept.
                    string fontName = Ixtador.Framework.Serialize.SerializeHelper.DeserializeStringAsBytes(reader);
                    linearBarcodeShape.HumanReadableData.FontName = GetFontName(fontName);
                    linearBarcodeShape.HumanReadableData.HatchType = (WelveVex.ScanDevice.Base.BarcodeHumanReadableHatchType)reader.ReadInt32();
                    linearBarcodeShape.HumanReadableData.HatchLineGap = reader.ReadSingle();
                    linearBarcodeShape.HumanReadableData.HatchLineAngle = reader.ReadSingle();
                    linearBarcodeShape.HumanReadableData.TextHeight = reader.ReadSingle();
                    linearBarcodeShape.HumanReadableData.AutoCalculateTextHeight = reader.ReadBoolean();
                    linearBarcodeShape.HumanReadableData.MarkingOrder = (WelveVex.ScanDevice.Base.MarkingOrder)reader.ReadInt32();
                    linearBarcodeShape.HumanReadableData.AutoCalculateTextMargin = reader.ReadBoolean();
                    linearBarcodeShape.HumanReadableData.JustifyText = reader.ReadBoolean();
                    // A new margin object replaces the existing one before its four floats are
                    // read.
                    linearBarcodeShape.HumanReadableData.TextMargin = new WelveVex.ScanDevice.Base.BarcodeHumanReadableTextMargin();
                    linearBarcodeShape.HumanReadableData.TextMargin.TopMargin = reader.ReadSingle();
                    linearBarcodeShape.HumanReadableData.TextMargin.BottomMargin = reader.ReadSingle();
                    linearBarcodeShape.HumanReadableData.TextMargin.LeftMargin = reader.ReadSingle();
                    linearBarcodeShape.HumanReadableData.TextMargin.RightMargin = reader.ReadSingle();
                    // PrintRatio exists only in streams of version 31.02 or later; for earlier
                    // streams the shape keeps its current ratio.
                    if (deserializeVersion >= 31.02f)
                    {
                        linearBarcodeShape.PrintRatio = reader.ReadSingle();
                    }
                    break;
                case ScanShapeType.QRBarcode:
                    QRCodeBarcodeShape qrCodeBarcodeShape = (QRCodeBarcodeShape)shape;
                    qrCodeBarcodeShape.FlipHorizontally = reader.ReadBoolean();
                    qrCodeBarcodeShape.FlipVertically = reader.ReadBoolean();
                    qrCodeBarcodeShape.Angle = reader.ReadSingle();
                    if (reader.ReadBoolean())
                    {
                        qrCodeBarcodeShape.Location = new WelveVex.ScanDevice.Base.Point3D();
                        qrCodeBarcodeShape.Location.Deserialize(reader);
                    }
                    else
                        qrCodeBarcodeShape.Location = null;
                    qrCodeBarcodeShape.Text = Ixtador.Framework.Serialize.SerializeHelper.DeserializeStringAsBytes(reader);
                    qrCodeBarcodeShape.Height = reader.ReadSingle();
                    qrCodeBarcodeShape.InvertImage = reader.ReadBoolean();
                    qrCodeBarcodeShape.QuietZone = reader.ReadBoolean();
                    qrCodeBarcodeShape.MarkingOrder = (WelveVex.ScanDevice.Base.MarkingOrder)reader.ReadInt32();
                    qrCodeBarcodeShape.AutoExpand = reader.ReadBoolean();
                    qrCodeBarcodeShape.HatchingDirection = (WelveVex.ScanDevice.Base.BarcodeScanDirection)reader.ReadInt32();
                    qrCodeBarcodeShape.HatchLineDirection = (WelveVex.ScanDevice.Base.BarcodeScanDirection)reader.ReadInt32();
                    qrCodeBarcodeShape.HatchPattern = DeserializeBarcodeHatchPattern(reader, deserializeVersion);
                    // The QR case casts these four ints to the QR enums, while the Micro QR case
                    // casts the same positions to the Micro QR enums.
                    qrCodeBarcodeShape.ErrorCorrectionLevel = (WelveVex.ScanDevice.Base.QRCodeErrorCorrectionLevel)reader.ReadInt32();
                    qrCodeBarcodeShape.CodeSize = (WelveVex.ScanDevice.Base.QRCodeSize)reader.ReadInt32();
                    qrCodeBarcodeShape.EncodingMode = (WelveVex.ScanDevice.Base.QRCodeEncodingMode)reader.ReadInt32();
                    qrCodeBarcodeShape.MaskPattern = (WelveVex.ScanDevice.Base.QRCodeMaskPattern)reader.ReadInt32();
                    break;
                case ScanShapeType.MicroQRBarcode:
                    MicroQRCodeBarcodeShape microQRCodeBarcodeShape = (MicroQRCodeBarcodeShape)shape;
                    microQRCodeBarcodeShape.FlipHorizontally = reader.ReadBoolean();
                    microQRCodeBarcodeShape.FlipVertically = reader.ReadBoolean();
                    microQRCodeBarcodeShape.Angle = reader.ReadSingle();
                    if (reader.ReadBoolean())
                    {
                        microQRCodeBarcodeShape.Location = new WelveVex.ScanDevice.Base.Point3D();
                        microQRCodeBarcodeShape.Location.Deserialize(reader);
                    }
                    else
                        microQRCodeBarcodeShape.Location = null;
                    microQRCodeBarcodeShape.Text = Ixtador.Framework.Serialize.SerializeHelper.DeserializeStringAsBytes(reader);
                    microQRCodeBarcodeShape.Height = reader.ReadSingle();
                    microQRCodeBarcodeShape.InvertImage = reader.ReadBoolean();
                    microQRCodeBarcodeShape.QuietZone = reader.ReadBoolean();
                    microQRCodeBarcodeShape.MarkingOrder = (WelveVex.ScanDevice.Base.MarkingOrder)reader.ReadInt32();
                    microQRCodeBarcodeShape.AutoExpand = reader.ReadBoolean();
                    microQRCodeBarcodeShape.HatchingDirection = (WelveVex.ScanDevice.Base.BarcodeScanDirection)reader.ReadInt32();
                    microQRCodeBarcodeShape.HatchLineDirection = (WelveVex.ScanDevice.Base.BarcodeScanDirection)reader.ReadInt32();
                    microQRCodeBarcodeShape.HatchPattern = DeserializeBarcodeHatchPattern(reader, deserializeVersion);
                    microQRCodeBarcodeShape.ErrorCorrectionLevel = (WelveVex.ScanDevice.Base.MicroQRCodeErrorCorrectionLevel)reader.ReadInt32();
                    microQRCodeBarcodeShape.CodeSize = (WelveVex.ScanDevice.Base.MicroQRCodeSize)reader.ReadInt32();
                    microQRCodeBarcodeShape.EncodingMode = (WelveVex.ScanDevice.Base.MicroQRCodeEncodingMode)reader.ReadInt32();
                    microQRCodeBarcodeShape.MaskPattern = (WelveVex.ScanDevice.Base.MicroQRCodeMaskPattern)reader.ReadInt32();
                    break;
                case ScanShapeType.PdfBarcode:
                    PdfBarcodeShape pdfBarcodeShape = (PdfBarcodeShape)shape;
                    pdfBarcodeShape.FlipHorizontally = reader.ReadBoolean();
                    pdfBarcodeShape.FlipVertically = reader.ReadBoolean();
                    pdfBarcodeShape.Angle = reader.ReadSingle();
                    if (reader.ReadBoolean())
                    {
                        pdfBarcodeShape.Location = new WelveVex.ScanDevice.Base.Point3D();
                        pdfBarcodeShape.Location.Deserialize(reader);
                    }
                    else
                        pdfBarcodeShape.Location = null;
                    pdfBarcodeShape.Text = Ixtador.Framework.Serialize.SerializeHelper.DeserializeStringAsBytes(reader);
                    pdfBarcodeShape.Height = reader.ReadSingle();
                    pdfBarcodeShape.InvertImage = reader.ReadBoolean();
                    pdfBarcodeShape.QuietZone = reader.ReadBoolean();
                    pdfBarcodeShape.MarkingOrder = (WelveVex.ScanDevice.Base.MarkingOrder)reader.ReadInt32();
                    pdfBarcodeShape.AutoExpand = reader.ReadBoolean();
                    pdfBarcodeShape.HatchingDirection = (WelveVex.ScanDevice.Base.BarcodeScanDirection)reader.ReadInt32();
                    pdfBarcodeShape.HatchLineDirection = (WelveVex.ScanDevice.Base.BarcodeScanDirection)reader.ReadInt32();
                    pdfBarcodeShape.HatchPattern = DeserializeBarcodeHatchPattern(reader, deserializeVersion);
                    pdfBarcodeShape.CompactMode = (WelveVex.ScanDevice.Base.Pdf417CompactionMode)reader.ReadInt32();
                    pdfBarcodeShape.ErrorCorrectionLevel = (WelveVex.ScanDevice.Base.Pdf417ErrorCorrectionLevel)reader.ReadInt32();
                    pdfBarcodeShape.NumberOfRows = reader.ReadInt32();
                    pdfBarcodeShape.NumberOfColumns = reader.ReadInt32();
                    if (deserializeVersion >= 31.02f)
                    {
                        pdfBarcodeShape.Width = reader.ReadSingle();
                    }
                    break;
                case ScanShapeType.MacroPDFBarcode:
                    MacroPdfBarcodeShape macroPdfBarcodeShape = (MacroPdfBarcodeShape)shape;
                    macroPdfBarcodeShape.FlipHorizontally = reader.ReadBoolean();
                    macroPdfBarcodeShape.FlipVertically = reader.ReadBoolean();
                    macroPdfBarcodeShape.Angle = reader.ReadSingle();
                    if (reader.ReadBoolean())
                    {
                        macroPdfBarcodeShape.Location = new WelveVex.ScanDevice.Base.Point3D();
                        macroPdfBarcodeShape.Location.Deserialize(reader);
                    }
                    else
                        macroPdfBarcodeShape.Location = null;
                    macroPdfBarcodeShape.Text = Ixtador.Framework.Serialize.SerializeHelper.DeserializeStringAsBytes(reader);
                    macroPdfBarcodeShape.Height = reader.ReadSingle();
                    macroPdfBarcodeShape.InvertImage = reader.ReadBoolean();
                    macroPdfBarcodeShape.QuietZone = reader.ReadBoolean();
                    macroPdfBarcodeShape.MarkingOrder = (WelveVex.ScanDevice.Base.MarkingOrder)reader.ReadInt32();
                    macroPdfBarcodeShape.AutoExpand = reader.ReadBoolean();
                    macroPdfBarcodeShape.HatchingDirection = (WelveVex.ScanDevice.Base.BarcodeScanDirection)reader.ReadInt32();
                    macroPdfBarcodeShape.HatchLineDirection = (WelveVex.ScanDevice.Base.BarcodeScanDirection)reader.ReadInt32();
                    macroPdfBarcodeShape.HatchPattern = DeserializeBarcodeHatchPattern(reader, deserializeVersion);
                    macroPdfBarcodeShape.CompactMode = (WelveVex.ScanDevice.Base.MacroPdf417CompactionMode)reader.ReadInt32();
                    macroPdfBarcodeShape.ErrorCorrectionLevel = (WelveVex.ScanDevice.Base.MacroPdf417ErrorCorrectionLevel)reader.ReadInt32();
                    macroPdfBarcodeShape.NumberOfRows = reader.ReadInt32();
                    macroPdfBarcodeShape.NumberOfColumns = reader.ReadInt32();
                    if (deserializeVersion >= 31.02f)
                    {
                        macroPdfBarcodeShape.Width = reader.ReadSingle();
                    }
                    break;
                case ScanShapeType.DrillShape:
                    DrillShape drillShape = (DrillShape)shape;

                    //Read PatternExecutionMode
                    int val = reader.ReadInt32();
                    //Read no of patterns in list
                    int patterncount = reader.ReadInt32();

                    // Patterns are collected into two lists by kind. Jump-and-drill patterns,
                    // including pulse burst mode ones, go in one list, and controlled patterns
                    // (point and shoot, circle and spiral) go in the other, because SetPattern is
                    // called with only one of them.
                    List<WelveVex.ScanDevice.Base.JumpAndDrillShapePattern> listJumpDrillPattern = new List<WelveVex.ScanDevice.Base.JumpAndDrillShapePattern>();
                    List<WelveVex.ScanDevice.Base.ControlledDrillPattern> listControlledDrillPattern = new List<WelveVex.ScanDevice.Base.ControlledDrillPattern>();
                    for (int j = 0; j < patterncount; j++)
                    {
                        WelveVex.ScanDevice.Base.DrillPatternType pattenType = (WelveVex.ScanDevice.Base.DrillPatternType)reader.ReadInt32();
                        switch (pattenType)
                        {
                            case WelveVex.ScanDevice.Base.DrillPatternType.JumpAndDrill:
                            // A PulseBurstMode type code is read with the same layout as
                            // JumpAndDrill and produces a JumpAndDrillShapePattern.
                            case WelveVex.ScanDevice.Base.DrillPatternType.PulseBurstMode:
                                WelveVex.ScanDevice.Base.JumpAndDrillShapePattern jumpAndDrillPattern = new WelveVex.ScanDevice.Base.JumpAndDrillShapePattern();

                                jumpAndDrillPattern.LaserModulationDelay = reader.ReadSingle();
                                jumpAndDrillPattern.LaserPulseSkew = reader.ReadSingle();
                                jumpAndDrillPattern.LaserOffLag = reader.ReadSingle();
                                jumpAndDrillPattern.PulseWidth1 = reader.ReadSingle();
                                jumpAndDrillPattern.PulseWidth2 = reader.ReadSingle();
                                jumpAndDrillPattern.UsePulseBurstMode = reader.ReadBoolean();
                                {
                                    // The pulse count is read whatever UsePulseBurstMode says,
                                    // because the writer always writes a count, 0 when no pulses
                                    // were stored.
                                    int DrillPulseCount = reader.ReadInt32();
                                    for (int k = 0; k < DrillPulseCount; k++)
                                    {
                                        WelveVex.ScanDevice.Base.DrillPulse DrillPulse = new WelveVex.ScanDevice.Base.DrillPulse();
                                        DrillPulse.PulseOnTime = reader.ReadSingle();
                                        DrillPulse.PulseOffTime = reader.ReadSingle();
                                        DrillPulse.PulseIterations = reader.ReadInt32();
                                        jumpAndDrillPattern.DrillPulseList.Add(DrillPulse);
                                    }
                                }

                                listJumpDrillPattern.Add(jumpAndDrillPattern);
                                break;
                            case WelveVex.ScanDevice.Base.DrillPatternType.PointAndShoot:
                                WelveVex.ScanDevice.Base.PointAndShootDrillShapePattern pointAndShootDrillPattern = new WelveVex.ScanDevice.Base.PointAndShootDrillShapePattern();
                                pointAndShootDrillPattern.LaserOnTime = reader.ReadSingle();

                                pointAndShootDrillPattern.LaserParameters = new WelveVex.ScanDevice.Base.LaserParameters();
                                pointAndShootDrillPattern.LaserParameters.Deserialize(reader);

                                listControlledDrillPattern.Add(pointAndShootDrillPattern);

                                // Burst mode and pulses are read only from version 32.03. The
                                // pattern was already added to the list above, so these values
                                // still reach the same object.
                                if (deserializeVersion >= 32.03f)
                                {
                                    pointAndShootDrillPattern.UsePulseBurstMode = reader.ReadBoolean();
                                    int DrillPulseCount = reader.ReadInt32();
                                    for (int k = 0; k < DrillPulseCount; k++)
                                    {
                                        WelveVex.ScanDevice.Base.DrillPulse DrillPulse = new WelveVex.ScanDevice.Base.DrillPulse();
                                        DrillPulse.PulseOnTime = reader.ReadSingle();
                                        DrillPulse.PulseOffTime = reader.ReadSingle();
                                        DrillPulse.PulseIterations = reader.ReadInt32();
                                        pointAndShootDrillPattern.AddDrillPulse(DrillPulse);
                                    }
                                }
                                break;
                            case WelveVex.ScanDevice.Base.DrillPatternType.CircleShape:
                                WelveVex.ScanDevice.Base.CircleDrillShapePattern circleDrillPattern = new WelveVex.ScanDevice.Base.CircleDrillShapePattern();
                                circleDrillPattern.MinRadius = reader.ReadSingle();
                                circleDrillPattern.DeltaRadius = reader.ReadSingle();
                                // Booleans here are ints, and only the value 1 counts as true, so
                                // 0 or any other number yields false.
                                if (reader.ReadInt32() == 1)
                                {
                                    //Use PointRadius as MaxRadius
                                    circleDrillPattern.UsePointRadiusAsMaxRadius = true;
                                }
                                else
                                {
                                    circleDrillPattern.UsePointRadiusAsMaxRadius = false;
                                }

                                circleDrillPattern.MaxRadius = reader.ReadSingle();
                                circleDrillPattern.RevsPerCircle = reader.ReadSingle();

                                int val2 = reader.ReadInt32();
                                if (val2 == 1)
                                {
                                    circleDrillPattern.IsClockwise = true;
                                }
                                else
                                {
                                    circleDrillPattern.IsClockwise = false;
                                }

                                //True means Concentric circles in the outward direction. False: Concentric circles in the inward direction
                                if (reader.ReadInt32() == 1)
                                {
                                    circleDrillPattern.IsConcentricCirclesEnabled = true;
                                }
                                else
                                {
                                    circleDrillPattern.IsConcentricCirclesEnabled = false;
                                }
                                circleDrillPattern.LaserParameters = new WelveVex.ScanDevice.Base.LaserParameters();
                                circleDrillPattern.LaserParameters.Deserialize(reader);

                                listControlledDrillPattern.Add(circleDrillPattern);
                                break;
                            case WelveVex.ScanDevice.Base.DrillPatternType.SpiralShape:
                                WelveVex.ScanDevice.Base.SpiralDrillShapePattern spiralDrillPattern = new WelveVex.ScanDevice.Base.SpiralDrillShapePattern();
                                spiralDrillPattern.Pitch = reader.ReadSingle();
                                spiralDrillPattern.InnerRadius = reader.ReadSingle();
                                spiralDrillPattern.OuterRadius = reader.ReadSingle();
                                spiralDrillPattern.InnerRotations = reader.ReadSingle();
                                spiralDrillPattern.OuterRotations = reader.ReadSingle();
                                spiralDrillPattern.Clockwise = reader.ReadBoolean();
                                spiralDrillPattern.Outwards = reader.ReadBoolean();
                                spiralDrillPattern.ReturnToStart = reader.ReadBoolean();
                                spiralDrillPattern.Angle = reader.ReadSingle();
                                spiralDrillPattern.LaserParameters = new WelveVex.ScanDevice.Base.LaserParameters();
                                spiralDrillPattern.LaserParameters.Deserialize(reader);

                                listControlledDrillPattern.Add(spiralDrillPattern);
                                break;
                            default:
                                break;
                        }
                    }
                    // When any controlled pattern was read, only the controlled list is applied
                    // and jump-and-drill patterns from the same stream are not. Otherwise the jump
                    // list, possibly empty, is applied.
                    if (listControlledDrillPattern.Count > 0)
                        drillShape.SetPattern(listControlledDrillPattern);
                    else
                        drillShape.SetPattern(listJumpDrillPattern);
                    //Read DrillPoints
                    int patternPointCount = reader.ReadInt32();
                    // The first applied pattern decides how every drill point is added. With no
                    // patterns, the points are added as jump-and-drill points.
                    WelveVex.ScanDevice.Base.DrillPatternType drillPatternType = WelveVex.ScanDevice.Base.DrillPatternType.JumpAndDrill;

                    if (drillShape.DrillPatterns.Count > 0)
                        drillPatternType = drillShape.DrillPatterns[0].PatternType;

                    for (var i = 0; i < patternPointCount; i++)
                    {
                        WelveVex.ScanDevice.Base.Point3D point3D = new WelveVex.ScanDevice.Base.Point3D();
                        point3D.X = reader.ReadSingle();
                        point3D.Y = reader.ReadSingle();
                        point3D.Z = reader.ReadSingle();
                        // The fourth float is the radius the writer stored. It is passed on only
                        // for circle patterns; the other kinds consume it without using it.
                        float spotSize = reader.ReadSingle();

                        switch (drillPatternType)
                        {
                            case WelveVex.ScanDevice.Base.DrillPatternType.PointAndShoot:
                                drillShape.AddPointAndShootPoint(point3D);
                                break;
                            case WelveVex.ScanDevice.Base.DrillPatternType.JumpAndDrill:
                            case WelveVex.ScanDevice.Base.DrillPatternType.PulseBurstMode:
                                drillShape.AddJumpAndDrillPoint(point3D);
                                break;
                            case WelveVex.ScanDevice.Base.DrillPatternType.CircleShape:
                                drillShape.AddCirclePoint(point3D, spotSize);
                                break;
                            case WelveVex.ScanDevice.Base.DrillPatternType.SpiralShape:
                                drillShape.AddSpiralPoint(point3D.X, point3D.Y, point3D.Z);
                                break;
                            // Tracer, alignment spot and any type without its own case all add the
                            // point as a point-and-shoot point.
                            case WelveVex.ScanDevice.Base.DrillPatternType.Tracer:
                                drillShape.AddPointAndShootPoint(point3D);
                                break;
                            case WelveVex.ScanDevice.Base.DrillPatternType.AlignmentSpot:
                                drillShape.AddPointAndShootPoint(point3D);
                                break;
                            default:
                                drillShape.AddPointAndShootPoint(point3D);
                                break;
                        }
                    }
                    break;
                case ScanShapeType.Hatch:
                    HatchShape hatchShape = (HatchShape)shape;

                    // Hatch patterns are added first. Then each non-null boundary is created from
                    // its type code and read recursively before it is attached, so the hatch shape
                    // receives fully read boundaries.
                    IList<WelveVex.ScanDevice.Base.HatchPattern> patternList = DeserializeHatchPatternList(reader, deserializeVersion);
                    foreach (WelveVex.ScanDevice.Base.HatchPattern pattern in patternList)
                    {
                        hatchShape.AddHatchPattern(pattern);
                    }

                    if (reader.ReadBoolean())
                    {
                        int boundaryShapeCount = reader.ReadInt32();
                        for (int i = 0; i < boundaryShapeCount; ++i)
                        {
                            if (reader.ReadBoolean())
                            {
                                ScanShape boundaryShape = ScanShapeCreator.CreateShape((ScanShapeType)reader.ReadInt32());
                                Deserialize(boundaryShape, reader, deserializeVersion);
                                hatchShape.AddBoundaryShape(boundaryShape);
                            }
                        }
                    }
                    break;
                case ScanShapeType.DashLine:
                    DashLineShape dashShape = (DashLineShape)shape;
                    if (reader.ReadBoolean())
                    {
                        dashShape.StartPoint.Deserialize(reader);
                    }
                    else
                    {
                        dashShape.StartPoint = null;
                    }
                    if (reader.ReadBoolean())
                    {
                        dashShape.EndPoint.Deserialize(reader);
                    }
                    else
                    {
                        dashShape.EndPoint = null;
                    }
                    dashShape.DashLength = reader.ReadSingle();
                    dashShape.SpaceLength = reader.ReadSingle();
                    break;
                case ScanShapeType.WaitForIO:
                    WaitForIOShape waitForIO = (WaitForIOShape)shape;
                    waitForIO.Port = (WelveVex.ScanDevice.Base.WaitForIOPort)reader.ReadInt32();
                    waitForIO.TriggerPolarity = (WelveVex.ScanDevice.Base.WaitForIOTriggerPolarity)reader.ReadInt32();
                    // Wait and debounce times are ints on both sides of the format.
                    waitForIO.WaitTime = reader.ReadInt32();
                    waitForIO.DebounceTime = reader.ReadInt32();
                    break;
                case ScanShapeType.WritePort:
                    WritePortShape writePort = (WritePortShape)shape;
                    writePort.Port = (WritePort)reader.ReadInt32();
                    writePort.Value = reader.ReadInt32();
                    break;
                case ScanShapeType.Delay:
                    DelayShape delay = (DelayShape)shape;
                    delay.Time = reader.ReadInt32();
                    break;
                case ScanShapeType.RasterImage:
                    RasterImageShape imageShape = (RasterImageShape)shape;
                    // Raster fields are read in the writer's order: geometry, location, timing,
                    // scanning settings, path, lead color and ranges, then the four
                    // length-prefixed blocks.
                    imageShape.Angle = reader.ReadSingle();
                    imageShape.Height = reader.ReadSingle();
                    imageShape.Width = reader.ReadSingle();
                    // The location is read into the existing Location object, and a false flag
                    // sets it to null.
                    if (reader.ReadBoolean())
                    {
                        imageShape.Location.Deserialize(reader);
                    }
                    else
                    {
                        imageShape.Location = null;
                    }
                    imageShape.DotsPerUnitLengthHorizontal = reader.ReadSingle();
                    imageShape.DotsPerUnitLengthVertical = reader.ReadSingle();
                    imageShape.LaserOnTime = reader.ReadSingle();
                    imageShape.LaserOffDelay = reader.ReadSingle();
                    imageShape.SettlingTime = reader.ReadSingle();
                    imageShape.LineCount = reader.ReadInt32();
                    imageShape.EnableNonProgressiveMode = reader.ReadBoolean();
                    imageShape.FunctionName = Ixtador.Framework.Serialize.SerializeHelper.DeserializeStringAsBytes(reader);
                    imageShape.PixelScanningDirection = (WelveVex.ScanDevice.Base.PixelScanningDirection)reader.ReadInt32();
                    imageShape.RasterScanningDirection = (WelveVex.ScanDevice.Base.RasterScanningDirection)reader.ReadInt32();
                    imageShape.PixelModulation = (WelveVex.ScanDevice.Base.PixelModulation)reader.ReadInt32();
                    imageShape.InterpolationAlgorithm = (WelveVex.ScanDevice.Base.RasterInterpolationAlgorithm)reader.ReadInt32();
                    imageShape.RasterImagePath = Ixtador.Framework.Serialize.SerializeHelper.DeserializeStringAsBytes(reader);
                    if (reader.ReadBoolean())
                    {
                        imageShape.LeadPixelsColor = reader.ReadInt32();
                    }
                    else
                    {
                        imageShape.LeadPixelsColor = null;
                    }
                    imageShape.OverrideSourceImageResolution = reader.ReadBoolean();
                    imageShape.OutputImageColorDepth = (WelveVex.ScanDevice.Base.OutputImageColorDepthStyle)reader.ReadInt32();

                    imageShape.AdjustPercPixelAlignment = reader.ReadBoolean();
                    imageShape.PixelSkippingCount = reader.ReadInt32();
                    // Existing ranges are cleared first so the shape ends with exactly the stored
                    // ranges. The count block below runs even when the count is 0.
                    imageShape.SkippingColorRanges.Clear();
                    {
                        int rangeCount = reader.ReadInt32();
                        for (int i = 0; i < rangeCount; ++i)
                        {
                            WelveVex.ScanDevice.Base.SkippingColorRange skippingColorRange = new WelveVex.ScanDevice.Base.SkippingColorRange();
                            skippingColorRange.LowValue = reader.ReadInt32();
                            skippingColorRange.HighValue = reader.ReadInt32();
                            imageShape.SkippingColorRanges.Add(skippingColorRange);
                        }
                    }

                    //Magick Image Data
                    int magickImageDataLength = reader.ReadInt32();
                    // A positive length means compressed image bytes follow. After EnsureAvailable
                    // confirms they are present, they are read into memory, inflated through a
                    // DeflateStream into a second stream, rewound and handed to MagickImage. A
                    // length of 0 or less sets the image to null.
                    if (magickImageDataLength > 0)
                    {
                        EnsureAvailable(reader, magickImageDataLength, sizeof(byte));
                        MemoryStream memoryStream = new MemoryStream(reader.ReadBytes(magickImageDataLength));
                        System.IO.Compression.DeflateStream compressionStream = new System.IO.Compression.DeflateStream(memoryStream, System.IO.Compression.CompressionMode.Decompress);
                        MemoryStream restreammemory = new MemoryStream();
                        compressionStream.CopyTo(restreammemory);
                        // CopyTo leaves the stream positioned after the copied data, so it is
                        // rewound before MagickImage reads it.
                        restreammemory.Seek(0, SeekOrigin.Begin);
                        imageShape.MagickImageData = new ImageMagick.MagickImage(restreammemory);
                        restreammemory.Close();
                        compressionStream.Close();
                        memoryStream.Close();
                    }
                    else
                    {
                        imageShape.MagickImageData = null;
                    }

                    //Energy Profile
                    int efCount = reader.ReadInt32();
                    // For a count of 0 or less, SetEnergyProfile is not called and the shape keeps
                    // its current profile. A positive count is checked against the remaining bytes
                    // at sizeof(float) each before the array is allocated.
                    if (efCount > 0)
                    {
                        EnsureAvailable(reader, efCount, sizeof(float));
                        float[] energyProfile = new float[efCount];
                        for (int i = 0; i < efCount; ++i)
                        {
                            energyProfile[i] = reader.ReadSingle();
                        }
                        imageShape.SetEnergyProfile(energyProfile);
                    }

                    int rawImageDataLength = reader.ReadInt32();
                    // For a length of 0 or less, RawImageData becomes null, matching the 0 the
                    // writer emits for null.
                    if (rawImageDataLength > 0)
                    {
                        EnsureAvailable(reader, rawImageDataLength, sizeof(byte));
                        imageShape.RawImageData = new byte[rawImageDataLength];
                        for (int i = 0; i < rawImageDataLength; ++i)
                        {
                            imageShape.RawImageData[i] = reader.ReadByte();
                        }
                    }
                    else
                    {
                        imageShape.RawImageData = null;
                    }

                    // Pixel positions follow the same length-checked pattern as the energy
                    // profile, but a count of 0 or less sets the property to null.
                    int num = reader.ReadInt32();
                    if (num > 0)
                    {
                        EnsureAvailable(reader, num, sizeof(float));
                        imageShape.PixelPositions = new float[num];
                        for (int i = 0; i < num; ++i)
                        {
                            imageShape.PixelPositions[i] = reader.ReadSingle();
                        }
                    }
                    else
                    {
                        imageShape.PixelPositions = null;
                    }
                    break;
                case ScanShapeType.GroupShape:
                    GroupShape group = (GroupShape)shape;
                    // Each child's type code is read first to create the right shape class. The
                    // child is fully read before AddShape, and the recursion handles nested
                    // groups.
                    int childCount = reader.ReadInt32();
                    for (int i = 0; i < childCount; ++i)
                    {
                        ScanShape childShape = ScanShapeCreator.CreateShape((ScanShapeType)reader.ReadInt32());
                        Deserialize(childShape, reader, deserializeVersion);
                        group.AddShape(childShape);
                    }
                    break;
                default:
                    // Shape types without a case read their own body through
                    // IScanShapeManipulator; a shape without that interface consumes nothing.
                    IScanShapeManipulator manipulator = shape as IScanShapeManipulator;
                    if (manipulator != null)
                    {
                        manipulator.Deserialize(reader, deserializeVersion);
                    }
                    break;
            }
        }

        #region Copy and shared stuff

        /// <summary>
        /// Averages each coordinate of the two points into a new point, so (0, 0, 0) and (2, 4, 6)
        /// give (1, 2, 3). Neither input is changed.
        /// </summary>
        public static WelveVex.ScanDevice.Base.Point3D MidPoint(WelveVex.ScanDevice.Base.Point3D pt0, WelveVex.ScanDevice.Base.Point3D pt1)
        {
            WelveVex.ScanDevice.Base.Point3D mid = new WelveVex.ScanDevice.Base.Point3D(
                (pt0.X + pt1.X) / 2, (pt0.Y + pt1.Y) / 2, (pt0.Z + pt1.Z) / 2);
            return mid;
        }

        /// <summary>
        /// Returns a new point with the same X, Y and Z, so later changes to the copy do not reach
        /// the original.
        /// </summary>
        public static WelveVex.ScanDevice.Base.Point3D Clone(this WelveVex.ScanDevice.Base.Point3D point)
        {
            return new WelveVex.ScanDevice.Base.Point3D(point.X, point.Y, point.Z);
        }

        /// <summary>
        /// Applies a flip setting to a shape's transformation matrix around the center of the
        /// shape's bounding box. When BoundaryHelper reports no boundary, nothing is done.
        /// </summary>
        public static void UpdateFlipping(ScanShape shape, System.Drawing.Drawing2D.Matrix shapeTransformationMatrix, WelveVex.ScanDevice.Base.FlipType flippingStyle)
        {
            BoundingBox boundingBox = new BoundingBox();
            if (BoundaryHelper.Boundary(shape, boundingBox))
            {
                Ixtador.Framework.Shapes.FlipStyleFlags flipStyle = Ixtador.Framework.Shapes.FlipStyleFlags.None;

                // The device flip type is mapped to framework flags. Flipping both ways combines
                // the two flags with bitwise OR, and any unlisted value falls through default to
                // None.
                switch (flippingStyle)
                {
                    default:
                    case WelveVex.ScanDevice.Base.FlipType.None:
                        flipStyle = Ixtador.Framework.Shapes.FlipStyleFlags.None;
                        break;
                    case WelveVex.ScanDevice.Base.FlipType.Horizontal:
                        flipStyle = Ixtador.Framework.Shapes.FlipStyleFlags.Horizontal;
                        break;
                    case WelveVex.ScanDevice.Base.FlipType.Vertical:
                        flipStyle = Ixtador.Framework.Shapes.FlipStyleFlags.Vertical;
                        break;
                    case WelveVex.ScanDevice.Base.FlipType.HorizontalAndVertical:
                        flipStyle = Ixtador.Framework.Shapes.FlipStyleFlags.Horizontal | Ixtador.Framework.Shapes.FlipStyleFlags.Vertical;
                        break;
                }
                // None needs no update, so the framework call is made only for an actual flip,
                // passing the matrix and the X and Y of the box center.
                if (flipStyle != Ixtador.Framework.Shapes.FlipStyleFlags.None)
                {
                    Ixtador.Framework.Util.TextUtil.UpdateFlipping(flipStyle, shapeTransformationMatrix, boundingBox.Center.X, boundingBox.Center.Y);
                }
            }
        }

        /// <summary>
        /// Returns the lead pixel color for a raster image. An explicit LeadPixelsColor wins;
        /// otherwise the index of the smallest energy profile entry is used, and 0 when the profile
        /// is empty.
        /// </summary>
        public static int GetLeadPixelsColorOfRasterImageShape(RasterImageShape imageShape)
        {
            int leadColor = 0;
            if (imageShape.LeadPixelsColor.HasValue)
            {
                leadColor = imageShape.LeadPixelsColor.Value;
            }
            else
            {
                float[] energyProfile = imageShape.GetEnergyProfile();
                if (energyProfile.Length > 0)
                {
                    int minIndex = 0;
                    float min = energyProfile[minIndex];
                    // The search finds the minimum but stops at the first entry equal to 0, and a
                    // first entry of 0 skips the loop. For [0.8, 0.3, 0.5] the minimum is at index
                    // 1, so the lead color is 1; for [0.8, 0, 0.2] the loop stops at index 1. Ties
                    // keep the earlier index because the comparison is strict.
                    if (min != 0)
                    {
                        for (int i = 1; i < energyProfile.Length; ++i)
                        {
                            if (energyProfile[i] < min)
                            {
                                minIndex = i;
                                min = energyProfile[i];
                                if (min == 0)
                                {
                                    break;
                                }
                            }
                        }
                    }

                    // The index of the minimum, not the energy value itself, is returned as the
                    // color.
                    leadColor = minIndex;
                }
            }
            return leadColor;
        }

        #endregion Copy and shared stuff
        #region Barcode Shape

        /// <summary>
        /// Generates the <see cref="Ixtador.Framework.Barcode.BarcodeHatchPattern"/> object from the underlying <see cref="BarcodeHatchPattern"/> object.
        /// </summary>
        /// <param name="pattern">The pattern object from which the <see cref="Ixtador.Framework.Barcode.BarcodeHatchPattern"/> object is generated from.</param>
        /// <param name="dotDuration">The dot duration for the pattern.</param>
        /// <returns>A newly instanced <see cref="Ixtador.Framework.Barcode.BarcodeHatchPattern"/> object. <b>null</b> is returned if the BarcodeHatchPatternType is invalid.</returns>
        public static Ixtador.Framework.Barcode.BarcodeHatchPattern GenerateBarcodeHatchPattern(BarcodeHatchPattern pattern, out int dotDuration)
        {
            // Maps a device-side barcode hatch pattern to the framework class of the same kind.
            // dotDuration is set to 0 first and changed only for dot and dot-circle patterns, the
            // two kinds that carry a duration, so callers always get a defined value.
            dotDuration = 0;
            switch (pattern.BarcodeHatchPatternType)
            {
                case BarcodeHatchPatternType.Line:
                    Ixtador.Framework.Barcode.LineBarcodeHatchPattern lineBarcodeHatchPattern = new Ixtador.Framework.Barcode.LineBarcodeHatchPattern();
                    LineBarcodeHatchPattern _lineBarcodeHatchPattern = pattern as LineBarcodeHatchPattern;
                    // The line space becomes the framework spacing. For helix patterns, the same
                    // LineSpace value becomes the pitch instead.
                    lineBarcodeHatchPattern.Spacing = _lineBarcodeHatchPattern.LineSpace;
                    lineBarcodeHatchPattern.Serpentine = _lineBarcodeHatchPattern.Serpentine;
                    lineBarcodeHatchPattern.Vertical = _lineBarcodeHatchPattern.Vertical;
                    lineBarcodeHatchPattern.MergeCells = _lineBarcodeHatchPattern.MergeCells;
                    return lineBarcodeHatchPattern;
                case BarcodeHatchPatternType.Helix:
                    HelixBarcodeHatchPattern helixBarcodeHatchPattern = pattern as HelixBarcodeHatchPattern;
                    Ixtador.Framework.Barcode.HelixBarcodeHatchPattern helixBarcodeHatchPatternProperty = new Ixtador.Framework.Barcode.HelixBarcodeHatchPattern();
                    helixBarcodeHatchPatternProperty.Pitch = helixBarcodeHatchPattern.LineSpace;
                    return helixBarcodeHatchPatternProperty;
                case BarcodeHatchPatternType.Dot:
                    DotBarcodeHatchPattern dotBarcodeHatchPattern = pattern as DotBarcodeHatchPattern;
                    Ixtador.Framework.Barcode.DotBarcodeHatchPattern dotBarcodeHatchPatternProperty = new Ixtador.Framework.Barcode.DotBarcodeHatchPattern();
                    dotDuration = dotBarcodeHatchPattern.DotDuration;
                    return dotBarcodeHatchPatternProperty;
                case BarcodeHatchPatternType.Circle:
                    CircleBarcodeHatchPattern circleBarcodeHatchPattern = pattern as CircleBarcodeHatchPattern;
                    Ixtador.Framework.Barcode.CircleBarcodeHatchPattern circleBarcodeHatchPatternProperty = new Ixtador.Framework.Barcode.CircleBarcodeHatchPattern();
                    circleBarcodeHatchPatternProperty.CircleRadius = circleBarcodeHatchPattern.CircleRadius;
                    return circleBarcodeHatchPatternProperty;
                case BarcodeHatchPatternType.DotCircle:
                    DotCircleBarcodeHatchPattern dotCircleBarcodeHatchPattern = pattern as DotCircleBarcodeHatchPattern;
                    Ixtador.Framework.Barcode.DotCircleBarcodeHatchPattern dotCircleBarcodeHatchPatternProperty = new Ixtador.Framework.Barcode.DotCircleBarcodeHatchPattern();
                    dotCircleBarcodeHatchPatternProperty.CircleRadius = dotCircleBarcodeHatchPattern.CircleRadius;
                    dotCircleBarcodeHatchPatternProperty.DotsPerCircle = dotCircleBarcodeHatchPattern.DotsPerCircle;
                    dotDuration = dotCircleBarcodeHatchPattern.DotDuration;
                    return dotCircleBarcodeHatchPatternProperty;
                // An unmatched type returns null, with dotDuration still 0.
                default:
                    return null;
            }
        }
        #endregion
        #region For writing 
        /// <summary>
        /// Builds a framework text shape from a device text shape. It copies the location and
        /// layout, converts the hatch patterns, turns each character into a CharacterSetting and
        /// generates RTF from those settings as the text. Location, TransformationMatrix,
        /// HatchPatternList and Characters are all dereferenced, so all must be non-null.
        /// </summary>
        public static Ixtador.Framework.Shapes.IxtadorText GetIxtadorTextShape(this TextShape textShape)
        {
            Ixtador.Framework.Shapes.IxtadorText ixtadorText = Ixtador.Framework.Factory.ShapeFactory.CreateShape(Ixtador.Framework.Shapes.IxtadorShapeType.Text) as Ixtador.Framework.Shapes.IxtadorText;
            // If the factory returns the shape without an extender, a new one is attached before
            // any property is set.
            if (ixtadorText.Extender == null)
            {
                ixtadorText.Extender = new Ixtador.Framework.Shapes.PropertyExtender();
            }

            ixtadorText.SetLocation(new Ixtador.Framework.Shapes.IxtadorPoint(textShape.Location.X, textShape.Location.Y, textShape.Location.Z));
            ixtadorText.TextAngle = textShape.Angle;
            ixtadorText.ItalicAngle = textShape.ItalicAngle;
            ixtadorText.ScaleX = textShape.ScaleX;
            ixtadorText.ScaleY = textShape.ScaleY;
            ixtadorText.TextBoxHeight = textShape.TextBoxHeight;
            ixtadorText.TextBoxWidth = textShape.TextBoxWidth;
            ixtadorText.LineSpace = textShape.LineSpace;
            ixtadorText.LineSpaceStyle = (Ixtador.Framework.Util.TextLineSpaceStyle)textShape.LineSpaceStyle;
            ixtadorText.HorizontalAlign = (Ixtador.Framework.Util.TextHorizontalAlign)textShape.HorizontalAlign;
            ixtadorText.VerticalAlign = (Ixtador.Framework.Util.TextVerticalAlign)textShape.VerticalAlign;
            ixtadorText.WordWrap = textShape.WordWrap;
            // Cloning the matrix gives the framework shape its own copy, so later changes to
            // either matrix do not affect the other.
            ixtadorText.TransformationMatrix = textShape.TransformationMatrix.Clone();

            // The converted list is built once, and its pattern objects are added to every
            // character below. All characters therefore share the same framework pattern
            // instances, after any character-level patterns cloned by CreateCharacterSetting.
            List<Ixtador.Framework.Hatch.HatchPattern> frameworkPatternList = new List<Ixtador.Framework.Hatch.HatchPattern>();
            foreach (var pattern in textShape.HatchPatternList)
            {
                frameworkPatternList.Add(WelveVex.ScanDevice.Base.HatchPatternExtensions.ToFrameworkTextShapeHatchPattern(pattern, textShape.Angle));
            }

            List<Ixtador.Framework.Text.CharacterSetting> characterlist = new List<Ixtador.Framework.Text.CharacterSetting>();
            foreach (var charInfo in textShape.Characters)
            {
                Ixtador.Framework.Text.CharacterSetting cha = CreateCharacterSetting(charInfo);
                cha.HatchPatternList.AddRange(frameworkPatternList);
                // Kerning is a shape-level setting copied onto each character's AutoKerning.
                cha.AutoKerning = textShape.Kerning;
                characterlist.Add(cha);
            }

            Ixtador.Framework.Text.RtfGenerator generator = new Ixtador.Framework.Text.RtfGenerator();
            // The text is stored as RTF built from the per-character settings, so each character's
            // font, scale, script and hatch settings travel inside the text string.
            ixtadorText.Text = generator.GenerateRtf(characterlist);

            return ixtadorText;

        }

        /// <summary>
        /// Builds a framework path text shape whose path is a full circle around the arc text's
        /// center: an elliptical arc with the circle manipulator, a major length equal to the
        /// radius, a minor-to-major ratio of 1 and a sweep of 2π radians from the arc text's start
        /// angle. Center, HatchPatternList, TransformationMatrix and Characters are all
        /// dereferenced, so all must be set.
        /// </summary>
        public static Ixtador.Framework.Shapes.IxtadorPathText GetIxtadorPathTextShape(ArcTextShape arcTextShape)
        {

            Ixtador.Framework.Shapes.IxtadorPathText ixtadorPathText = Ixtador.Framework.Factory.ShapeFactory.CreateShape(Ixtador.Framework.Shapes.IxtadorShapeType.PathText) as Ixtador.Framework.Shapes.IxtadorPathText;
            if (ixtadorPathText.Extender == null)
            {
                ixtadorPathText.Extender = new Ixtador.Framework.Shapes.PropertyExtender();
            }

            Ixtador.Framework.Shapes.IxtadorEllipticalArc pathShape = Ixtador.Framework.Factory.ShapeFactory.CreateShape(Ixtador.Framework.Shapes.IxtadorShapeType.EllipticalArc) as Ixtador.Framework.Shapes.IxtadorEllipticalArc;
            pathShape.Manipulator = Ixtador.Framework.Factory.ShapeFactory.GetManipulator(Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.Circle);
            pathShape.MajorLength = arcTextShape.Radius;
            pathShape.CenterPoint.Copy(arcTextShape.Center.X, arcTextShape.Center.Y, arcTextShape.Center.Z);
            pathShape.RatioMinorMajor = 1.0f;
            pathShape.StartAngle = arcTextShape.StartAngle;
            pathShape.SweepAngle = (float)(2 * Math.PI);

            ixtadorPathText.Path = pathShape;


            ixtadorPathText.TextAlign = (Ixtador.Framework.Util.PathTextAlign)arcTextShape.Align;
            // With the sweep just set to +2π, pathClockwise is false whenever SweepAngle returns
            // what was assigned. A clockwise arc text then gets EndToStart and a counter-clockwise
            // one StartToEnd. The branches also cover a negative sweep.
            bool pathClockwise = pathShape.SweepAngle < 0;
            if (arcTextShape.Clockwise)
            {
                if (pathClockwise)
                {
                    ixtadorPathText.TextDirection = Ixtador.Framework.Util.PathTextDirection.StartToEnd;
                }
                else
                {
                    ixtadorPathText.TextDirection = Ixtador.Framework.Util.PathTextDirection.EndToStart;
                }
            }
            else
            {
                if (pathClockwise)
                {
                    ixtadorPathText.TextDirection = Ixtador.Framework.Util.PathTextDirection.EndToStart;
                }
                else
                {
                    ixtadorPathText.TextDirection = Ixtador.Framework.Util.PathTextDirection.StartToEnd;
                }
            }

            // Here patterns go through ToFrameworkHatchPattern without the text angle, unlike
            // plain text. As there, one converted list is shared by all characters.
            List<Ixtador.Framework.Hatch.HatchPattern> frameworkPatternList = new List<Ixtador.Framework.Hatch.HatchPattern>();
            foreach (var pattern in arcTextShape.HatchPatternList)
            {
                frameworkPatternList.Add(WelveVex.ScanDevice.Base.HatchPatternExtensions.ToFrameworkHatchPattern(pattern));
            }

            ixtadorPathText.ItalicAngle = arcTextShape.ItalicAngle;
            ixtadorPathText.TransformationMatrix = arcTextShape.TransformationMatrix.Clone();

            List<Ixtador.Framework.Text.CharacterSetting> characterlist = new List<Ixtador.Framework.Text.CharacterSetting>();
            foreach (var charInfo in arcTextShape.Characters)
            {
                Ixtador.Framework.Text.CharacterSetting charSetting = CreateCharacterSetting(charInfo);
                charSetting.HatchPatternList.AddRange(frameworkPatternList);
                // Shape scales multiply the character's own scales, so a character ScaleX of 1.2
                // on a shape ScaleX of 0.5 ends at 0.6.
                charSetting.CharacterScaleX *= arcTextShape.ScaleX;
                charSetting.CharacterScaleY *= arcTextShape.ScaleY;
                // Oblique angles combine through their tangents, which adds the horizontal shears
                // of the two slants. For example, 0.1 and 0.2 radians give atan(0.1003 + 0.2027),
                // about 0.294 radians, slightly less than their sum of 0.3. The shape's
                // ItalicAngle is also assigned to the path text itself above.
                charSetting.CharacterObliqueAngle = (float)(Math.Atan(Math.Tan(charSetting.CharacterObliqueAngle) + Math.Tan(arcTextShape.ItalicAngle)));
                charSetting.AutoKerning = arcTextShape.Kerning;
                characterlist.Add(charSetting);
            }

            Ixtador.Framework.Text.RtfGenerator generator = new Ixtador.Framework.Text.RtfGenerator();
            ixtadorPathText.Text = generator.GenerateRtf(characterlist);

            return ixtadorPathText;
        }

        #endregion        
    }

    #endregion ScanShapeSupporter
}
