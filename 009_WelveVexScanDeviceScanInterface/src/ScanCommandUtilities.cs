/*
 * Converts lists of hatch patterns to and from a binary stream. SerializeHatchPatternList writes a
 * count and then, for each pattern, an integer style tag followed by that style's fields through a
 * private writer. DeserializeHatchPatternList reads the count back, switches on each tag, creates
 * a fresh pattern object, fills it through the matching reader and appends it to the caller's
 * list. Booleans travel as 32-bit integers. The writers always emit the full layout, while the
 * readers take a version number and skip the fields that streams below 25.010 or 26.00 do not
 * carry, so field order must stay identical on both sides.
 */
using WelveVex.ScanDevice.Base;
using System.IO;

namespace WelveVex.ScanDevice.ScanInterface
{
    /// <summary>
    /// Helper methods for serializing and deserializing hatch pattern lists.
    /// </summary>
    internal static class ScanCommandUtilities
    {        
        /// <summary>
        /// Writes the line pattern.
        /// </summary>
        /// <param name="writer">
        /// The writer.
        /// </param>
        /// <param name="linePattern">
        /// The line pattern.
        /// </param>
        private static void WriteLinePattern(BinaryWriter writer, HatchPatternLine linePattern)
        {
            // The order of these writes is the wire layout, and ReadLinePattern reads the same
            // order. Reordering, adding or removing a field here without the same change in the
            // reader shifts every following value in the stream.
            writer.Write(linePattern.BorderGap);
            writer.Write(linePattern.Spacing);
            writer.Write(linePattern.Angle);
            writer.Write(linePattern.BaseX);
            writer.Write(linePattern.BaseY);
            // Enums are stored as their underlying int. The reader casts the int straight back
            // with no range check, so an unknown number becomes an undefined enum value rather
            // than an error.
            writer.Write((int)linePattern.CornerStyle);
            writer.Write((int)linePattern.BorderGapDirection);
            writer.Write((int)linePattern.LineStyle);
            writer.Write((int)linePattern.OffsetAlgorithm);
            ScanCommandUtilities.WriteBooleanProperty(writer, linePattern.WithOffset);
            ScanCommandUtilities.WriteBooleanProperty(writer, linePattern.ApplySmoothing);
            // This field is written whatever the target version, but the reader only consumes it
            // when the stream version is at least 25.010.
            writer.Write(linePattern.IndividualHatchLineRepeatCount);

            // These four incremental rotation values form one block. The reader only consumes this
            // block when the version is at least 26.00.
            ScanCommandUtilities.WriteBooleanProperty(writer, linePattern.IsIncrementalRotationEnabled);
            writer.Write(linePattern.IncrementalStepAngle);
            writer.Write(linePattern.IncrementalStartAngle);
            writer.Write(linePattern.IncrementalStepCount);
        }

        /// <summary>
        /// Writes the rectangular pattern.
        /// </summary>
        /// <param name="writer">
        /// The writer.
        /// </param>
        /// <param name="rectangularPattern">
        /// The rectangular pattern.
        /// </param>
        private static void WriteRectangularPattern(BinaryWriter writer, HatchPatternRectLine rectangularPattern)
        {
            // The first sixteen values repeat WriteLinePattern's layout exactly. The
            // rectangular-only fields follow after them.
            writer.Write(rectangularPattern.BorderGap);
            writer.Write(rectangularPattern.Spacing);
            writer.Write(rectangularPattern.Angle);
            writer.Write(rectangularPattern.BaseX);
            writer.Write(rectangularPattern.BaseY);
            writer.Write((int)rectangularPattern.CornerStyle);
            writer.Write((int)rectangularPattern.BorderGapDirection);
            writer.Write((int)rectangularPattern.LineStyle);
            writer.Write((int)rectangularPattern.OffsetAlgorithm);
            ScanCommandUtilities.WriteBooleanProperty(writer, rectangularPattern.WithOffset);
            ScanCommandUtilities.WriteBooleanProperty(writer, rectangularPattern.ApplySmoothing);
            writer.Write(rectangularPattern.IndividualHatchLineRepeatCount);

            ScanCommandUtilities.WriteBooleanProperty(writer, rectangularPattern.IsIncrementalRotationEnabled);
            writer.Write(rectangularPattern.IncrementalStepAngle);
            writer.Write(rectangularPattern.IncrementalStartAngle);
            writer.Write(rectangularPattern.IncrementalStepCount);

            // The rectangular-only tail comes after the incremental rotation block. The reader
            // therefore has to consume or skip the version-gated blocks before it reaches
            // StartOffset.
            writer.Write(rectangularPattern.StartOffset);
            writer.Write(rectangularPattern.EndOffset);
            writer.Write(rectangularPattern.LineReduction);
            ScanCommandUtilities.WriteBooleanProperty(writer, rectangularPattern.EqualizeDistance);
        }

        /// <summary>
        /// Writes the helix pattern.
        /// </summary>
        /// <param name="writer">
        /// The writer.
        /// </param>
        /// <param name="helixPattern">
        /// The helix pattern.
        /// </param>
        private static void WriteHelixPattern(BinaryWriter writer, HatchPatternHelix helixPattern)
        {
            // The helix layout is one float, three enum ints and the repeat count, with no boolean
            // fields.
            writer.Write(helixPattern.HelixGap);
            writer.Write((int)helixPattern.HelixStyle);
            writer.Write((int)helixPattern.CornerStyle);
            writer.Write((int)helixPattern.OffsetAlgorithm);
            writer.Write(helixPattern.IndividualHatchLineRepeatCount);
        }

        /// <summary>
        /// Writes the offset inner outer pattern.
        /// </summary>
        /// <param name="writer">
        /// The writer.
        /// </param>
        /// <param name="offsetInOutPattern">
        /// The offset in out pattern.
        /// </param>
        private static void WriteOffsetInOutPattern(BinaryWriter writer, HatchPatternOffsetInOut offsetInOutPattern)
        {
            // The gaps are written as floats and the counts as ints, ordered inside gap, inside
            // count, outside gap, outside count. ReadOffsetInOutPattern relies on that
            // alternation.
            writer.Write(offsetInOutPattern.InsideOffsetGap);
            writer.Write(offsetInOutPattern.InsideOffsetCount);
            writer.Write(offsetInOutPattern.OutsideOffsetGap);
            writer.Write(offsetInOutPattern.OutsideOffsetCount);
            writer.Write((int)offsetInOutPattern.CornerStyle);
            writer.Write((int)offsetInOutPattern.OffsetAlgorithm);
            writer.Write(offsetInOutPattern.IndividualHatchLineRepeatCount);
        }

        /// <summary>
        /// Writes the offset pattern.
        /// </summary>
        /// <param name="writer">
        /// The writer.
        /// </param>
        /// <param name="offsetPattern">
        /// The offset pattern.
        /// </param>
        private static void WriteOffsetPattern(BinaryWriter writer, HatchPatternOffset offsetPattern)
        {
            // Unlike the helix and in/out layouts, the offset layout carries the ApplySmoothing
            // flag, placed before the repeat count.
            writer.Write(offsetPattern.OffsetGap);
            writer.Write((int)offsetPattern.OffsetStyle);
            writer.Write((int)offsetPattern.CornerStyle);
            writer.Write((int)offsetPattern.OffsetAlgorithm);
            ScanCommandUtilities.WriteBooleanProperty(writer, offsetPattern.ApplySmoothing);            
            writer.Write(offsetPattern.IndividualHatchLineRepeatCount);
        }

        /// <summary>
        /// Writes the boolean property.
        /// </summary>
        /// <param name="writer">
        /// The writer.
        /// </param>
        /// <param name="property">
        /// The property.
        /// </param>
        private static void WriteBooleanProperty(BinaryWriter writer, bool property)
        {
            // The int literals select BinaryWriter.Write(int), so each boolean occupies four bytes
            // rather than the single byte Write(bool) would produce. ReadBooleanProperty reads it
            // back with ReadInt32 to match.
            if (property)
            {
                writer.Write(1);
            }
            else
            {
                writer.Write(0);
            }
        }

        /// <summary>
        /// Reads the boolean property.
        /// </summary>
        /// <param name="reader">
        /// The reader.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private static bool ReadBooleanProperty(BinaryReader reader)
        {
            bool result = false;
            // Only the exact value 1 yields true. A stored 0, 2 or -1 all read as false, and four
            // bytes are consumed in every case.
            if (reader.ReadInt32() == 1)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Reads the line pattern.
        /// </summary>
        /// <param name="reader">
        /// The reader.
        /// </param>
        /// <param name="linePattern">
        /// The line pattern.
        /// </param>
        private static void ReadLinePattern(BinaryReader reader, HatchPatternLine linePattern, float version)
        {
            linePattern.BorderGap = reader.ReadSingle();
            linePattern.Spacing = reader.ReadSingle();
            linePattern.Angle = reader.ReadSingle();
            linePattern.BaseX = reader.ReadSingle();
            linePattern.BaseY = reader.ReadSingle();
            linePattern.CornerStyle = (HatchCornerStyle)reader.ReadInt32();
            linePattern.BorderGapDirection = (HatchLineBorderGapDirection)reader.ReadInt32();
            linePattern.LineStyle = (HatchLineStyle)reader.ReadInt32();
            linePattern.OffsetAlgorithm = (HatchOffsetAlgorithm)reader.ReadInt32();
            linePattern.WithOffset = ScanCommandUtilities.ReadBooleanProperty(reader);
            linePattern.ApplySmoothing = ScanCommandUtilities.ReadBooleanProperty(reader);

            // Streams older than 25.010 do not contain the repeat count, so the property keeps
            // whatever value the new object was constructed with. For example, version 25.005
            // skips this block and the next one, and 25.5 reads the count but not the rotation
            // block.
            if (version >= 25.010f)
            {
                linePattern.IndividualHatchLineRepeatCount = reader.ReadInt32();
            }

            // Version 26.00 and later streams carry four incremental rotation values. Older
            // streams leave these properties at their constructed defaults.
            if (version >= 26.00f)
            {
                linePattern.IsIncrementalRotationEnabled = ScanCommandUtilities.ReadBooleanProperty(reader);
                linePattern.IncrementalStepAngle = reader.ReadSingle();
                linePattern.IncrementalStartAngle = reader.ReadSingle();
                linePattern.IncrementalStepCount = reader.ReadInt32();
            }
        }

        /// <summary>
        /// Reads the rectangular pattern.
        /// </summary>
        /// <param name="reader">
        /// The reader.
        /// </param>
        /// <param name="rectangularPattern">
        /// The rectangular pattern.
        /// </param>
        private static void ReadRectangularPattern(BinaryReader reader, HatchPatternRectLine rectangularPattern, float version)
        {
            rectangularPattern.BorderGap = reader.ReadSingle();
            rectangularPattern.Spacing = reader.ReadSingle();
            rectangularPattern.Angle = reader.ReadSingle();
            rectangularPattern.BaseX = reader.ReadSingle();
            rectangularPattern.BaseY = reader.ReadSingle();
            rectangularPattern.CornerStyle = (HatchCornerStyle)reader.ReadInt32();
            rectangularPattern.BorderGapDirection = (HatchLineBorderGapDirection)reader.ReadInt32();
            rectangularPattern.LineStyle = (HatchLineStyle)reader.ReadInt32();
            rectangularPattern.OffsetAlgorithm = (HatchOffsetAlgorithm)reader.ReadInt32();
            rectangularPattern.WithOffset = ScanCommandUtilities.ReadBooleanProperty(reader);
            rectangularPattern.ApplySmoothing = ScanCommandUtilities.ReadBooleanProperty(reader);

            if (version >= 25.010f)
            {
                rectangularPattern.IndividualHatchLineRepeatCount = reader.ReadInt32();
            }

            if (version >= 26.00f)
            {
                rectangularPattern.IsIncrementalRotationEnabled = ScanCommandUtilities.ReadBooleanProperty(reader);
                rectangularPattern.IncrementalStepAngle = reader.ReadSingle();
                rectangularPattern.IncrementalStartAngle = reader.ReadSingle();
                rectangularPattern.IncrementalStepCount = reader.ReadInt32();
            }

            // These four rectangular fields are read at every version, immediately after whichever
            // gated blocks applied. In a version 25.0 stream they directly follow ApplySmoothing.
            rectangularPattern.StartOffset = reader.ReadSingle();
            rectangularPattern.EndOffset = reader.ReadSingle();
            rectangularPattern.LineReduction = reader.ReadSingle();
            rectangularPattern.EqualizeDistance = ScanCommandUtilities.ReadBooleanProperty(reader);
        }

        /// <summary>
        /// Reads the helix pattern.
        /// </summary>
        /// <param name="reader">
        /// The reader.
        /// </param>
        /// <param name="helixPattern">
        /// The helix pattern.
        /// </param>
        private static void ReadHelixPattern(BinaryReader reader, HatchPatternHelix helixPattern, float version)
        {
            // The read order mirrors WriteHelixPattern: gap, helix style, corner style, offset
            // algorithm, then the version-gated repeat count.
            helixPattern.HelixGap = reader.ReadSingle();
            helixPattern.HelixStyle = (HelixStyle)reader.ReadInt32();
            helixPattern.CornerStyle = (HatchCornerStyle)reader.ReadInt32();
            helixPattern.OffsetAlgorithm = (HatchOffsetAlgorithm)reader.ReadInt32();

            if (version >= 25.010f)
            {
                // Only a NotImplementedException raised by the read or the property assignment is
                // swallowed, leaving the count at its default. Any other exception propagates to
                // the caller.
                try
                {
                    helixPattern.IndividualHatchLineRepeatCount = reader.ReadInt32();
                }
                catch (System.NotImplementedException)
                {
                    // ignore
                }
            }
        }

        /// <summary>
        /// Reads the offset inner outer pattern.
        /// </summary>
        /// <param name="reader">
        /// The reader.
        /// </param>
        /// <param name="offsetInOutPattern">
        /// The offset in out pattern.
        /// </param>
        private static void ReadOffsetInOutPattern(BinaryReader reader, HatchPatternOffsetInOut offsetInOutPattern, float version)
        {
            // Counts are read as ints and gaps as floats, in the alternating order
            // WriteOffsetInOutPattern produces.
            offsetInOutPattern.InsideOffsetGap = reader.ReadSingle();
            offsetInOutPattern.InsideOffsetCount = reader.ReadInt32();
            offsetInOutPattern.OutsideOffsetGap = reader.ReadSingle();
            offsetInOutPattern.OutsideOffsetCount = reader.ReadInt32();
            offsetInOutPattern.CornerStyle = (HatchCornerStyle)reader.ReadInt32();
            offsetInOutPattern.OffsetAlgorithm = (HatchOffsetAlgorithm)reader.ReadInt32();

            // This uses the same 25.010 gate and the same narrow catch as ReadHelixPattern.
            if (version >= 25.010f)
            {
                try
                {
                    offsetInOutPattern.IndividualHatchLineRepeatCount = reader.ReadInt32();
                }
                catch (System.NotImplementedException)
                {
                    // ignore
                }
            }            
        }

        /// <summary>
        /// Reads the offset pattern.
        /// </summary>
        /// <param name="reader">
        /// The reader.
        /// </param>
        /// <param name="offsetPattern">
        /// The offset pattern.
        /// </param>
        private static void ReadOffsetPattern(BinaryReader reader, HatchPatternOffset offsetPattern, float version)
        {
            // ApplySmoothing is read before the gated repeat count, matching WriteOffsetPattern.
            offsetPattern.OffsetGap = reader.ReadSingle();
            offsetPattern.OffsetStyle = (HatchOffsetStyle)reader.ReadInt32();
            offsetPattern.CornerStyle = (HatchCornerStyle)reader.ReadInt32();
            offsetPattern.OffsetAlgorithm = (HatchOffsetAlgorithm)reader.ReadInt32();
            offsetPattern.ApplySmoothing = ScanCommandUtilities.ReadBooleanProperty(reader);

            // This uses the same 25.010 gate and the same narrow catch as the helix and in/out
            // readers.
            if (version >= 25.010f)
            {
                try
                {
                    offsetPattern.IndividualHatchLineRepeatCount = reader.ReadInt32();
                }
                catch (System.NotImplementedException)
                {
                    // ignore
                }
            }
        }

        /// <summary>
        /// Serializes the hatch pattern list.
        /// </summary>
        /// <param name="writer">
        /// The writer.
        /// </param>
        /// <param name="hatchPatternList">
        /// The hatch pattern list.
        /// </param>
        public static void SerializeHatchPatternList(BinaryWriter writer, System.Collections.ObjectModel.ReadOnlyCollection<HatchPattern> hatchPatternList)
        {
            // The count is written as a 32-bit int before any pattern. An empty list therefore
            // produces just this single zero.
            writer.Write(hatchPatternList.Count);
            foreach (var pattern in hatchPatternList)
            {
                // The tag is written before the switch, so a style with no case below contributes
                // only its four-byte tag.
                writer.Write((int)pattern.Style);
                switch (pattern.Style)
                {
                    case HatchingStyle.Line:
                        // Line patterns get an extra boolean flag of 0 here, and rectangular
                        // patterns get 1 below. The deserializer reads this flag and discards it,
                        // since the style tag already selects the type.
                        ScanCommandUtilities.WriteBooleanProperty(writer, false);
                        // The cast assumes Style matches the object's runtime type. A mismatched
                        // pair throws InvalidCastException.
                        ScanCommandUtilities.WriteLinePattern(writer, (HatchPatternLine)pattern);
                        break;
                    case HatchingStyle.Rectangular:
                        ScanCommandUtilities.WriteBooleanProperty(writer, true);
                        ScanCommandUtilities.WriteRectangularPattern(writer, (HatchPatternRectLine)pattern);
                        break;
                    case HatchingStyle.OffsetFill:
                        ScanCommandUtilities.WriteOffsetPattern(writer, (HatchPatternOffset)pattern);
                        break;
                    case HatchingStyle.OffsetInOut:
                        ScanCommandUtilities.WriteOffsetInOutPattern(writer, (HatchPatternOffsetInOut)pattern);
                        break;
                    case HatchingStyle.Helix:
                        ScanCommandUtilities.WriteHelixPattern(writer, (HatchPatternHelix)pattern);
                        break;
                }
            }
        }

        /// <summary>
        /// Deserializes the hatch pattern list.
        /// </summary>
        /// <param name="reader">
        /// The reader.
        /// </param>
        /// <param name="version">
        /// The version.
        /// </param>
        /// <param name="hatchPatternList">
        /// The hatch pattern list.
        /// </param>
        public static void DeserializeHatchPatternList(
            BinaryReader reader,
            float version,
            System.Collections.Generic.IList<HatchPattern> hatchPatternList)
        {
            // A count of zero or a negative count skips the loop and appends nothing.
            int patternListCount = reader.ReadInt32();
            for (int i = 0; i < patternListCount; i++)
            {
                // The tag is read first and decides which reader consumes the bytes that follow.
                var patternStyle = (HatchingStyle)reader.ReadInt32();
                HatchPattern pattern = null;
                switch (patternStyle)
                {
                    case HatchingStyle.Line:
                        {
                            pattern = new HatchPatternLine();
                            // This consumes the four-byte line/rectangle flag so the reader starts
                            // at BorderGap. The value is not used.
                            ScanCommandUtilities.ReadBooleanProperty(reader);
                            ScanCommandUtilities.ReadLinePattern(reader, (HatchPatternLine)pattern, version);
                            break;
                        }
                    case HatchingStyle.Rectangular:
                        {
                            pattern = new HatchPatternRectLine();
                            // This discards the same flag as in the Line case, which was written
                            // as 1 for rectangular patterns.
                            ScanCommandUtilities.ReadBooleanProperty(reader);
                            ScanCommandUtilities.ReadRectangularPattern(reader, (HatchPatternRectLine)pattern, version);
                            break;
                        }
                    case HatchingStyle.OffsetFill:
                        {
                            pattern = new HatchPatternOffset();
                            ScanCommandUtilities.ReadOffsetPattern(reader, (HatchPatternOffset)pattern, version);
                            break;
                        }
                    case HatchingStyle.OffsetInOut:
                        {
                            pattern = new HatchPatternOffsetInOut();
                            ScanCommandUtilities.ReadOffsetInOutPattern(reader, (HatchPatternOffsetInOut)pattern, version);
                            break;
                        }
                    case HatchingStyle.Helix:
                        {
                            pattern = new HatchPatternHelix();
                            ScanCommandUtilities.ReadHelixPattern(reader, (HatchPatternHelix)pattern, version);
                            break;
                        }
                }
                // An unrecognised tag leaves pattern null, so nothing is appended and no bytes
                // beyond the tag are consumed for that entry.
                if (pattern != null)
                {
                    // Patterns are appended to the caller's list without clearing it first, so
                    // existing entries stay ahead of the new ones.
                    hatchPatternList.Add(pattern);
                }
            }
        }
    }
}
