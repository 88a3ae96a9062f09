/*
 * Turns a sequence of CharacterSetting records into one RTF-style string: a font table, a
 * hatch-pattern table, a fixed color table, indent values and then a run of characters whose
 * formatting is written as control words. GenerateRtf is the entry point. It snapshots the input
 * and gathers the distinct fonts and hatch patterns into lists; each item's position in those
 * lists is the number referenced later. It then writes the header tables and the character run
 * into one shared StringBuilder. The run starts with a full dump of the first character's
 * formatting, and for each character after that only the properties that differ from a running
 * copy are written. Numbers go out either as decimal digits or as the hex of their four
 * little-endian float bytes, depending on which AppendValue overload the value's type selects.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Ixtador.Framework.Text
{
    /// <summary>
    /// All per-call state is kept in fields that GenerateRtf resets at its start. One instance can
    /// therefore be reused for calls made one after another, but two overlapping calls would write
    /// into the same builder and lists.
    /// </summary>
    public class RtfGenerator
    {
        /// <summary>
        /// Distinct font names in first-seen order; a font's position here is the N written as \fN,
        /// both in the font table and in the character run.
        /// </summary>
        private List<string> fonts;
        /// <summary>
        /// Snapshot of the input taken by GenerateRtf, so the caller's enumerable is enumerated
        /// only once per call.
        /// </summary>
        private List<CharacterSetting> characters;
        /// <summary>
        /// Values written by WriteTabStops, each scaled by 1440 and truncated; unlike the other
        /// lists, this one is not cleared between calls.
        /// </summary>
        private List<float> indentPositions;
        /// <summary>
        /// Single output buffer that every writer method appends to; its content only forms a valid
        /// document when the methods run in the order GenerateRtf calls them.
        /// </summary>
        private StringBuilder builder;
        /// <summary>
        /// Distinct hatch patterns in first-seen order, matched with ==; a pattern's position is
        /// both its \fN number in the file table and the number written after \xeeb_ in the run.
        /// </summary>
        private List<Ixtador.Framework.Hatch.HatchPattern> hatchPatterns;
        public RtfGenerator()
        {
            this.fonts = new List<string>();
            this.builder = new StringBuilder();
            this.indentPositions = new List<float>();
            this.hatchPatterns = new List<Ixtador.Framework.Hatch.HatchPattern>();
        }
        /// <summary>
        /// Must be non-null when GenerateRtf runs, because WriteTabStops enumerates it. The
        /// caller's list is stored, not copied, so later changes to it show up in the next output.
        /// </summary>
        public List<float> IndentPositions{get{ return this.indentPositions;}set{ this.indentPositions = value;}}
        /// <summary>
        /// Alias that reads and writes the same field through IndentPositions.
        /// </summary>
        public List<float> IndentPosition{get{ return this.IndentPositions;}set{ this.IndentPositions = value;}}
        public static RtfGenerator CreateInstance() { return new RtfGenerator(); }
        /// <summary>
        /// False leaves the hatch patterns out of the rtf (no hatch table, no references).
        /// </summary>
        public bool IncludeHatch { get; set; } = true;
        /// <summary>
        /// Delegates straight to GenerateRtf, so both entry points produce the same string and
        /// share the same instance state.
        /// </summary>
        public string Generate(IEnumerable<CharacterSetting> characterList) { return GenerateRtf(characterList); }

        /// <summary>
        /// Opens an RTF group; every call needs a matching closing brace, which GenerateRtf appends
        /// at the end.
        /// </summary>
        private void OpenGroup()
        {
            this.builder.Append('{');
        }
        /// <summary>
        /// Always writes the same fixed color table group; no colors from the characters are added
        /// to it.
        /// </summary>
        private void WriteColorTable()
        {
            this.builder.Append("{\\colortbl ;}");
        }
        /// <summary>
        /// Writes one \fi control word per stored value, scaled by 1440 and truncated toward zero:
        /// 0.5 gives \fi720 and 1.25 gives \fi1800. An empty list writes nothing.
        /// </summary>
        private void WriteTabStops()
        {
            foreach (var item in this.indentPositions)
            {
                this.builder.Append("\\fi");
                this.builder.Append((int)(item * 1440));
            }
        }
        /// <summary>
        /// Writes one {\fN\fnil\fcharset0 name;} entry per collected font, with N the list index,
        /// so it must run after CollectFonts; with no fonts the group is just {\*\fonttbl}.
        /// </summary>
        private void WriteFontTable()
        {
            this.builder.Append("{\\*\\fonttbl");
            for (int i = 0; i < this.fonts.Count; i += 1)
            {
                var font = this.fonts[i];
                this.builder.Append("{\\f");
                this.builder.Append(i);
                this.builder.Append("\\fnil\\fcharset0 ");
                this.builder.Append(EscapeFontName(font));
                this.builder.Append(";");
                this.builder.Append("}");
            }
            this.builder.Append("}");
        }
        /// <summary>
        /// Copies the name and adds an extra backslash after any backslash that is followed by a
        /// character other than a backslash. So a\b becomes a\\b, while a\\b becomes a\\\b, because
        /// only the second backslash gets the extra one. An empty name returns empty, and a null
        /// name throws when its Length is read.
        /// </summary>
        private static string EscapeFontName(string text)
        {
            var escaped = new StringBuilder();
            for (int i = 0; i < text.Length; i += 1)
            {
                escaped.Append(text[i]);
                // The last character has no follower, so the check is skipped for it and a
                // trailing backslash stays single.
                if (i < text.Length - 1)
                {
                    if (text[i] == '\\')
                    {
                        if (text[i + 1] != '\\')
                        {
                            escaped.Append('\\');
                        }
                    }
                }
            }
            return escaped.ToString();
        }
        /// <summary>
        /// Writes one {\fN ... \fileend&lt;ReferenceId&gt;;} entry per collected pattern, with N
        /// the pattern's position, which is the same number the run uses to refer to it. The switch
        /// chooses which properties to write from Style and casts to the matching subtype, so a
        /// pattern whose runtime type does not match its Style throws InvalidCastException. A Style
        /// none of the cases handles writes only the \fileend part.
        /// </summary>
        private void WriteHatchTable()
        {
            this.builder.Append("{\\*\\filetbl");
            for (int i = 0; i < this.hatchPatterns.Count; i++)
            {
                this.builder.Append("{\\f");
                this.builder.Append(i);
                var hp = this.hatchPatterns[i];
                switch (hp.Style)
                {
                    case Ixtador.Framework.Hatch.HatchingStyle.Line:
                        var hpl = (Ixtador.Framework.Hatch.HatchPatternLine)hp;
                        // Each AppendValue call writes the control word followed by either decimal
                        // digits or the value's float bytes in hex; which of the two depends on
                        // the overload the property's type selects.
                        this.AppendValue("\\filetype", hpl.HatchLineType);
                        this.AppendValue("\\filename", hpl.PatternFileName);
                        this.AppendValue("\\fileangle", hpl.PatternAngle);
                        this.AppendValue("\\filerotationangle", hpl.PatternRotationAngle);
                        this.AppendValue("\\filelineangle", hpl.PatternLineAngle);
                        this.AppendValue("\\filefacesize", hpl.PatternFaceSize);
                        this.AppendValue("\\filelinesmax", hpl.MaximumNumberOfLines);
                        this.AppendValue("\\filelinespacing", hpl.MinimumLineSpacing);
                        this.AppendValue("\\filesegmentsperline", hpl.MinimumNumberOfSegmentsPerLine);
                        this.AppendValue("\\filepropertyid", hpl.AddInteriorBoundaries);
                        // Booleans are mapped to 1 or 0 here so the int overload writes them as a
                        // single digit.
                        this.AppendValue("\\filesolidfill", hpl.IsSolidFill ? 1 : 0);
                        this.AppendValue("\\filebackgroundcolor", hpl.BackgroundColor);
                        this.AppendValue("\\filehatchcolor", hpl.HatchColor);
                        this.AppendValue("\\filehatchtransparency", hpl.HatchTransparency);
                        this.AppendValue("\\fileapplyforxref", hpl.ApplyForXref ? 1 : 0);
                        this.AppendValue("\\fileisassociative", hpl.IsAssociative ? 1 : 0);
                        break;
                    case Ixtador.Framework.Hatch.HatchingStyle.Offset:
                        var hpo = (Ixtador.Framework.Hatch.HatchPatternOffset)hp;
                        this.AppendValue("\\fileguid", hpo.ReferenceId);
                        // Writes the enum's underlying number, which in this branch is always that
                        // of Offset, since Style chose this case.
                        this.AppendValue("\\filestyle", (int)hpo.Style);
                        this.AppendValue("\\filedirection", hpo.OffsetDirection);
                        this.AppendValue("\\filestart", hpo.OffsetStart);
                        this.AppendValue("\\fileboundary", hpo.AddInteriorBoundaries);
                        this.AppendValue("\\filehideboundary", hpo.HideBoundaryLoops ? 0 : 1);
                        if (hpo.IsAssociative)
                        {
                            this.AppendValue("\\fileisassociative", 1);
                        }
                        else
                        {
                            this.AppendValue("\\fileisassociative", 0);
                        }
                        break;
                    case Ixtador.Framework.Hatch.HatchingStyle.OffsetInOut:
                        var hpoio = (Ixtador.Framework.Hatch.HatchPatternOffsetInOut)hp;
                        this.AppendValue("\\fileincomingangle", hpoio.IncomingAngle);
                        this.AppendValue("\\fileoutgoingangle", hpoio.OutgoingAngle);
                        this.AppendValue("\\fileanglenoise", hpoio.AngleNoise);
                        this.AppendValue("\\filedistancenoise", hpoio.DistanceNoise);
                        this.AppendValue("\\filestart", hpoio.OffsetStart);
                        this.AppendValue("\\filedepthlimit", hpoio.DepthLimit);
                        this.AppendValue("\\fileboundary", hpoio.AddInteriorBoundaries);
                        if (hpoio.IsAssociative)
                        {
                            this.AppendValue("\\fileisassociative", 1);
                        }
                        else
                        {
                            this.AppendValue("\\fileisassociative", 0);
                        }
                        break;
                    case Ixtador.Framework.Hatch.HatchingStyle.Helix:
                        var hph = (Ixtador.Framework.Hatch.HatchPatternHelix)hp;
                        this.AppendValue("\\filedensity", hph.InstanceDensity);
                        this.AppendValue("\\filestrategy", hph.VerticalPlacementStrategy);
                        this.AppendValue("\\fileisflip", hph.IsFlip);
                        this.AppendValue("\\fileboundary", hph.AddInteriorBoundaries);
                        if (hph.IsAssociative)
                        {
                            this.AppendValue("\\fileisassociative", 1);
                        }
                        else
                        {
                            this.AppendValue("\\fileisassociative", 0);
                        }
                        break;
                }
                // Every entry, whatever its Style, ends with the pattern's ReferenceId and a
                // semicolon before the group closes.
                this.builder.Append("\\fileend");
                this.builder.Append(this.hatchPatterns[i].ReferenceId);
                this.builder.Append(";");
                this.builder.Append('}');
            }
            this.builder.Append("}");
        }
        /// <summary>
        /// Writes the control word immediately followed by the decimal digits, with no delimiter:
        /// ("\\b", 1) gives \b1, and a negative value keeps its minus sign.
        /// </summary>
        private void AppendValue(string control, int value)
        {
            this.builder.Append(control);
            this.builder.Append(value);
        }
        /// <summary>
        /// Writes the first character's full formatting, then walks every character, the first one
        /// included. For each, it writes only the properties that differ from the running copy and
        /// then writes the character itself. With an empty list nothing is written, leaving an
        /// empty inner group.
        /// </summary>
        private void WriteCharacters()
        {
            if (this.characters.Count > 0)
            {
                // The clone is the running state that WriteChanges updates in place, so the
                // input's first item is not modified by those updates.
                CharacterSetting firstSetting = this.characters[0].Clone();
                WriteSetting(firstSetting);
                // Starting at 0 compares the first character against its own clone, which normally
                // writes no changes for it.
                for (int i = 0; i < this.characters.Count; i += 1)
                {
                    bool changed = WriteChanges(firstSetting, this.characters[i]);
                    // A space ends the last control word so the text that follows is not read as
                    // part of it; when nothing changed, no separator is written.
                    if (changed)
                    {
                        this.builder.Append(" ");
                    }
                    // A character with a non-empty Comment is written as a {\*\rtfcomment text}
                    // group in place of its character code, and the comment text is appended
                    // without escaping.
                    if (!string.IsNullOrEmpty(this.characters[i].Comment))
                    {
                        this.builder.Append("{");
                        this.builder.Append("\\*\\rtfcomment");
                        this.builder.Append(" ");
                        this.builder.Append(this.characters[i].Comment);
                        this.builder.Append("}");
                    }
                    else if(this.characters[i].CharacterCode == (int)SpecialAutocadCharacter.OpeningBracket)
                    {
                        this.builder.Append("\\");
                        this.builder.Append((char)SpecialAutocadCharacter.OpeningBracket);
                    }
                    else if (this.characters[i].CharacterCode == (int)SpecialAutocadCharacter.ClosingBracket)
                    {
                        this.builder.Append("\\");
                        this.builder.Append((char)SpecialAutocadCharacter.ClosingBracket);
                    }
                    else if(this.characters[i].CharacterCode == (int)RtfSpecialCharacter.BackSlash ||
                        this.characters[i].CharacterCode == (int)RtfSpecialCharacter.OpeningRtfCommand ||
                        this.characters[i].CharacterCode == (int)RtfSpecialCharacter.ClosingRtfCommand ||
                        this.characters[i].CharacterCode == (int)RtfSpecialCharacter.Space ||
                        this.characters[i].CharacterCode == (int)RtfSpecialCharacter.Semicolon)
                    {
                        this.builder.Append("\\");
                        this.builder.Append(this.characters[i].CharacterCode);
                    }
                    else
                    {
                        int characterCode = this.characters[i].CharacterCode;
                        // Codes at or above the StackSeparator value are written with a \' prefix
                        // and their hex digits; lower codes are appended as the character itself.
                        if (characterCode >= CharacterSetting.StackSeparator)
                        {
                            // x2 gives at least two lowercase hex digits, so 233 becomes \'e9,
                            // while a code above 255 such as 300 produces more digits, \'12c.
                            var escaped = "\\\'" + characterCode.ToString("x2", CultureInfo.InvariantCulture);
                            this.builder.Append(escaped);
                        }
                        else
                        {
                            this.builder.Append(this.characters[i].CharacterCode);
                        }
                    } 
                }
            }
        }
        /// <summary>
        /// Compares each property of next against current in a fixed order. For each difference it
        /// writes a control word and copies the new value into current, so current always reflects
        /// what has been written so far. Returns true when anything was written so the caller can
        /// add a separating space. The order of the checks is the order of the control words in the
        /// output.
        /// </summary>
        private bool WriteChanges(CharacterSetting current, CharacterSetting next)
        {
            bool changed = false;
            if (current.Font != next.Font)
            {
                this.builder.Append("\\f");
                // IndexOf searches the list CollectFonts built from these same characters, so the
                // font is found there.
                this.builder.Append(this.fonts.IndexOf(next.Font));
                current.Font = next.Font;
                changed = true;
            }
            if (current.Color != next.Color)
            {
                // The Blue bit decides only whether \cb is followed by a space, and the
                // IgnoreColor bit below does the same for \ignore.
                if ((next.Color & ColorMask.Blue) > 0)
                {
                    this.builder.Append("\\cb");
                }
                else
                {
                    this.builder.Append("\\cb");
                    this.builder.Append(" ");
                }
                if ((next.Color & ColorMask.IgnoreColor) > 0)
                {
                    this.builder.Append("\\ignore");
                }
                else
                {
                    this.builder.Append("\\ignore");
                    this.builder.Append(" ");
                }
                changed = true;
                current.Color = next.Color;
            }
            if (current.HatchPatternIndex != next.HatchPatternIndex)
            {
                // The hatch pattern index is written through WriteRaisedOffset, as a raise amount
                // followed by its float bytes.
                this.WriteRaisedOffset(next.HatchPatternIndex);
                current.HatchPatternIndex = next.HatchPatternIndex;
                changed = true;
            }
            if (current.Bold != next.Bold)
            {
                this.AppendValue("\\b", next.Bold);
                current.Bold = next.Bold;
                changed = true;
            }
            if (current.Italic != next.Italic)
            {
                this.AppendValue("\\i", next.Italic);
                current.Italic = next.Italic;
                changed = true;
            }
            if (current.Height != next.Height)
            {
                this.AppendValue("\\fs", next.Height);
                current.Height = next.Height;
                changed = true;
            }
            if (current.Width != next.Width)
            {
                this.AppendValue("\\wf", next.Width);
                current.Width = next.Width;
                changed = true;
            }
            if (current.VerticalOffset != next.VerticalOffset)
            {
                this.WriteVerticalOffset(next.VerticalOffset);
                current.VerticalOffset = next.VerticalOffset;
                changed = true;
            }
            if (current.BreadthTop != next.BreadthTop)
            {
                this.AppendValue("\\wabovef", next.BreadthTop);
                current.BreadthTop = next.BreadthTop;
                changed = true;
            }
            if (current.BreadthBottom != next.BreadthBottom)
            {
                this.AppendValue("\\wbelowf", next.BreadthBottom);
                current.BreadthBottom = next.BreadthBottom;
                changed = true;
            }
            if (current.BreadthRight != next.BreadthRight)
            {
                this.AppendValue("\\wrightf", next.BreadthRight);
                current.BreadthRight = next.BreadthRight;
                changed = true;
            }
            if (current.BreadthLeft != next.BreadthLeft)
            {
                this.AppendValue("\\wleftf", next.BreadthLeft);
                current.BreadthLeft = next.BreadthLeft;
                changed = true;
            }
            if (current.TextJustification != next.TextJustification)
            {
                // Any justification other than Center or Right is written as \ql here.
                if (next.TextJustification == TextJustificationType.Center)
                {
                    this.builder.Append("\\qc");
                }
                else if (next.TextJustification == TextJustificationType.Right)
                {
                    this.builder.Append("\\qr");
                }
                else
                {
                    this.builder.Append("\\ql");
                }
                current.TextJustification = next.TextJustification;
                changed = true;
            }
            if (current.Overline != next.Overline)
            {
                if (next.Overline)
                {
                    this.builder.Append("\\o");
                }
                else
                {
                    this.builder.Append("\\o");
                    this.builder.Append(" ");
                }
                current.Overline = next.Overline;
                changed = true;
            }
            if (current.Strike != next.Strike)
            {
                if (next.Strike)
                {
                    this.builder.Append("\\v");
                }
                else
                {
                    this.builder.Append("\\v");
                    this.builder.Append(" ");
                }
                current.Strike = next.Strike;
                changed = true;
            }
            if (current.MarkingStyle != next.MarkingStyle)
            {
                // MarkingStyle is written by its enum name, so the output reads \xeem_ followed by
                // that name's text.
                this.builder.Append("\\xeem");
                this.builder.Append("_");
                this.builder.Append(next.MarkingStyle.ToString());
                current.MarkingStyle = next.MarkingStyle;
                changed = true;
            }
            if (current.VerticalContinue != next.VerticalContinue)
            {
                if (next.VerticalContinue)
                {
                    this.builder.Append("\\xeeic");
                }
                else
                {
                    this.builder.Append("\\xeeic");
                    this.builder.Append(" ");
                }
                current.VerticalContinue = next.VerticalContinue;
                changed = true;
            }
            // SequenceEqual compares the lists item by item, so a different list holding the same
            // patterns in the same order counts as unchanged; a null list on either side throws
            // ArgumentNullException.
            if(!Enumerable.SequenceEqual(current.HatchPatternIndices, next.HatchPatternIndices))
            {
                this.builder.Append("\\xeeb");
                this.builder.Append("_");
                // Each pattern is written as _j; where j is its position in hatchPatterns, so
                // patterns at 0 and 2 give \xeeb__0;_2;. A pattern not found in that list writes
                // nothing, which is the case for every pattern when IncludeHatch is false.
                for (int i = 0; i < next.HatchPatternIndices.Count; i += 1)
                {
                    for (int j = 0; j < this.hatchPatterns.Count; j += 1)
                    {
                        if (this.hatchPatterns[j] == next.HatchPatternIndices[i])
                        {
                            this.builder.Append($"_{j};");
                            break;
                        }
                    }
                }
                // Stores next's list reference, so later comparisons run against that same list
                // object.
                current.HatchPatternIndices = next.HatchPatternIndices;
                changed = true;
            }
            if (!Enumerable.SequenceEqual(current.IndentPositions, next.IndentPositions))
            {
                this.WriteIndentPositions(next);
                current.IndentPositions = next.IndentPositions;
                changed = true;
            }
            return changed;
        }
        /// <summary>
        /// Writes a {\f1 ...} group holding each indent value as four little-endian IEEE 754 bytes
        /// in uppercase hex: [1.0] gives {\f1 0000803F}, and an empty list gives {\f1 }.
        /// </summary>
        private void WriteIndentPositions(CharacterSetting setting)
        {
            this.builder.Append("{");
            this.builder.Append("\\f1");
            this.builder.Append(" ");
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            foreach (float position in setting.IndentPositions)
            {
                writer.Write(position);
            }
            // characters were not being written, force end stream but not close stream
            writer.Flush();
            stream.Flush();
            // ToArray copies the whole stream regardless of its position, so no rewind is needed
            // before reading the bytes.
            byte[] bytes = stream.ToArray();
            for (int i = 0; i < bytes.Length; i += 1)
            {
                this.builder.Append(bytes[i].ToString("X2", CultureInfo.InvariantCulture));
            }
            this.builder.Append("}");
        }
        /// <summary>
        /// Writes every tracked property unconditionally to set the starting state before the first
        /// character, in an order that differs from WriteChanges. Booleans become the control word
        /// with or without a trailing space, and the hatch list and indents are written the same
        /// way WriteChanges writes them.
        /// </summary>
        private void WriteSetting(CharacterSetting setting)
        {
            this.builder.Append(string.Format(CultureInfo.InvariantCulture, "\\f"));
            // The first character's font is always in the list, because CollectFonts added every
            // character's font.
            this.builder.Append(this.fonts.IndexOf(setting.Font));
            if ((setting.Color & ColorMask.Blue) > 0)
            {
                this.builder.Append("\\cb");
            }
            else
            {
                this.builder.Append("\\cb");
                this.builder.Append(" ");
            }
            if ((setting.Color & ColorMask.IgnoreColor) > 0)
            {
                this.builder.Append("\\ignore");
            }
            else
            {
                this.builder.Append("\\ignore");
                this.builder.Append(" ");
            }
            WriteRaisedOffset(setting.HatchPatternIndex);
            this.AppendValue("\\b", setting.Bold);
            this.AppendValue("\\i", setting.Italic);
            this.AppendValue("\\fs", setting.Height);
            this.AppendValue("\\wf", setting.Width);
            this.WriteVerticalOffset(setting.VerticalOffset);
            if (setting.Overline)
            {
                this.builder.Append("\\o");
            }
            else
            {
                this.builder.Append("\\o");
                this.builder.Append(" ");
            }
            if (setting.Strike)
            {
                this.builder.Append("\\v");
            }
            else
            {
                this.builder.Append("\\v");
                this.builder.Append(" ");
            }
            if (setting.VerticalContinue)
            {
                this.builder.Append("\\xeeic");
            }
            else
            {
                this.builder.Append("\\xeeic");
                this.builder.Append(" ");
            }
            this.builder.Append("\\xeem");
            this.builder.Append("_");
            MarkingOrder markingStyle = setting.MarkingStyle;
            this.builder.Append(markingStyle.ToString());
            this.builder.Append("\\xeeb");
            this.builder.Append("_");
            for (int i = 0; i < setting.HatchPatternIndices.Count; i += 1)
            {
                for (int j = 0; j < this.hatchPatterns.Count; j += 1)
                {
                    if (this.hatchPatterns[j] == setting.HatchPatternIndices[i])
                    {
                        this.builder.Append($"_{j};");
                        break;
                    }
                }
            }
            this.AppendValue("\\wbelowf", setting.BreadthBottom);
            this.AppendValue("\\wabovef", setting.BreadthTop);
            this.AppendValue("\\wleftf", setting.BreadthLeft);
            this.AppendValue("\\wrightf", setting.BreadthRight);
            // Only Center, Right and Left write a control word; any other value writes none here.
            if (setting.TextJustification == TextJustificationType.Center)
            {
                this.builder.Append("\\qc");
            }
            else if (setting.TextJustification == TextJustificationType.Right)
            {
                this.builder.Append("\\qr");
            }
            else if (setting.TextJustification == TextJustificationType.Left)
            {
                this.builder.Append("\\ql");
            }
            this.WriteIndentPositions(setting);
        }
        private void WriteVerticalOffset(float offset)
        {
            this.builder.Append("\\up");
            this.builder.Append((int)((offset * 2 * 12) / 10.0));
            this.builder.Append("\\dn");
            this.builder.Append((int)((offset * 2 * 12) / 10.0));
            this.AppendValue("\\xeets", offset);
        }
        private void WriteRaisedOffset(float offset)
        {
            this.builder.Append("\\up");
            this.builder.Append((int)((offset * 2 * 12) / 10.0));
            this.builder.Append("\\dn0\\xeets");
            this.AppendFloatBytes(offset);
        }
        /// <summary>
        /// Float overload: the control word is followed by the value's four bytes in hex rather
        /// than digits, so ("\\fs", 1.0f) gives \fs0000803F.
        /// </summary>
        private void AppendValue(string control, float value)
        {
            this.builder.Append(control);
            this.AppendFloatBytes(value);
        }
        /// <summary>
        /// BinaryWriter stores a float as four little-endian bytes, so every value becomes exactly
        /// eight uppercase hex digits; -1.0f gives 000080BF.
        /// </summary>
        private void AppendFloatBytes(float value)
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(value);
            // characters were not being written, force end stream but not close stream
            writer.Flush();
            stream.Flush();
            byte[] bytes = stream.ToArray();
            for (int i = 0; i < bytes.Length; i += 1)
            {
                this.builder.Append(bytes[i].ToString("X2", CultureInfo.InvariantCulture));
            }
        }
        /// <summary>
        /// Rebuilds the font list in order of first appearance, testing with IndexOf so each name
        /// appears once; fonts A, B, A give A index 0 and B index 1.
        /// </summary>
        private void CollectFonts()
        {
            this.fonts.Clear();
            foreach (var character in this.characters)
            {
                if(this.fonts.IndexOf(character.Font) < 0)
                {
                    this.fonts.Add(character.Font);
                }
            }
        }
        /// <summary>
        /// Clears first so patterns from an earlier call do not carry over. When IncludeHatch is
        /// false the list stays empty, so the file table and every \xeeb list carry no entries.
        /// </summary>
        private void CollectHatchPatterns()
        {
            this.hatchPatterns.Clear();
            if (!this.IncludeHatch)
            {
                return;
            }
            foreach (var character in this.characters)
            {
                for (int i = 0; i < character.HatchPatternIndices.Count; i++)
                {
                    if(!this.ContainsHatchPattern(character.HatchPatternIndices[i]))
                    {
                        this.hatchPatterns.Add(character.HatchPatternIndices[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Matches with == rather than Equals, so two pattern objects count as the same only as far
        /// as HatchPattern's == treats them so.
        /// </summary>
        private bool ContainsHatchPattern(Ixtador.Framework.Hatch.HatchPattern pattern)
        {
            for (int i = 0; i < this.hatchPatterns.Count; i += 1)
            {
                if(this.hatchPatterns[i] == pattern)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The order of steps matters: the font and hatch lists must be filled before anything is
        /// written, because both the header tables and the per-character control words refer to
        /// positions in them. Clearing the builder first keeps repeated calls on one instance
        /// independent.
        /// </summary>
        public string GenerateRtf(IEnumerable<CharacterSetting> characterList)
        {
            // ToList enumerates the input exactly once; a null input throws ArgumentNullException
            // here.
            this.characters = characterList.ToList();
            this.builder.Clear();
            this.CollectFonts();
            this.CollectHatchPatterns();
            this.OpenGroup();
            this.WriteFontTable();
            // With IncludeHatch false this still writes the {\*\filetbl} group, only with no
            // entries.
            this.WriteHatchTable();
            this.WriteColorTable();
            this.WriteTabStops();
            StringFormat.ResetProperties();
            // A second group is opened for the character run. The closing braces below close this
            // group and then the outer one.
            this.OpenGroup();
            this.WriteCharacters();
            this.builder.Append("}");
            this.builder.Append("}");
            return (this.builder.ToString());
        }
    }
}
