/*
 * Builds a description of one font used by a PDF page and exposes glyph outlines from an embedded
 * font program. PdfFontLoader finds a named font in a resource dictionary through an ITextSink,
 * resolving indirect references as it goes. It gathers the encoding, differences, widths,
 * ToUnicode mappings, subtype, char procs and any embedded font program into a FontProperties
 * object. The embedded program is wrapped in a BinaryFontReader, which parses a table directory
 * when constructed and then serves big-endian and fixed-point reads from a movable cursor.
 * GlyphOutlines keeps one reader and the glyph table built from it in static fields and turns a
 * glyph chosen by char, code or index into IxtadorShape lists with advance widths and bounds.
 */
using Ixtador.Conversion.Files.Readers.PS;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace App.Fonts
{


    /// <summary>
    /// Cursor-based reader over an in-memory font program. The constructor parses the table
    /// directory at offset 0 and records the offset and length of each recognised table in fixed
    /// slots. After that, callers either seek to a table or set the position themselves, then pull
    /// values with the Read methods. Every Read method advances the cursor by the number of bytes
    /// it consumed. Multi-byte values are assembled most significant byte first.
    /// </summary>
    internal sealed class BinaryFontReader
    {
        /// <summary>
        /// The whole font program as passed in. Every read indexes this array directly, so a read
        /// past its end throws IndexOutOfRangeException rather than returning a default.
        /// </summary>
        private byte[] data;

        /// <summary>
        /// Index of the next byte to read. It starts at 0 so that the constructor's directory parse
        /// begins at the start of the data.
        /// </summary>
        private int position = 0;

        /// <summary>
        /// One slot per recognised table tag, filled by ReadTableDirectory. A slot whose tag never
        /// appears in the directory keeps 0.
        /// </summary>
        private int[] tableOffsets = new int[15];

        /// <summary>
        /// Lengths parallel to tableOffsets, indexed by the same slot number.
        /// </summary>
        private int[] tableLengths = new int[15];

        public BinaryFontReader(byte[] data)
        {
            // The directory is parsed at once, so offsets are ready as soon as construction
            // finishes. Afterwards the cursor sits just past the directory: 12 header bytes plus
            // 16 bytes per record, which is 172 for 10 tables.
            this.data = data; ReadTableDirectory();
        }

        public void SetPosition(int position)
        {
            this.position = position;
        }

        public int GetPosition()
        {
            return position;
        }

        /// <summary>
        /// The enum's numeric value is used directly as the slot index, so it must lie between 0
        /// and 14.
        /// </summary>
        public int GetTableOffset(Ixtador.Conversion.Files.Readers.PS.TableType table)
        {
            return tableOffsets[(int)table];
        }

        /// <summary>
        /// Raw slot access for callers that hold a slot number rather than a TableType.
        /// </summary>
        public int GetOffsetByIndex(int index)
        {
            return tableOffsets[index];
        }

        public int GetTableLength(int index)
        {
            return tableLengths[index];
        }

        /// <summary>
        /// Moves the cursor to the table's recorded offset and returns it. For a table absent from
        /// the directory this is offset 0, the start of the file.
        /// </summary>
        public int SeekToTable(Ixtador.Conversion.Files.Readers.PS.TableType table)
        {
            position = tableOffsets[(int)table];
            return position;
        }

        /// <summary>
        /// A negative count moves the cursor backwards. No range check happens until the next read.
        /// </summary>
        public void Skip(int count)
        {
            position += count;
        }

        /// <summary>
        /// Because data is a byte array, the result is always in the range 0 to 255, the same as
        /// ReadByte.
        /// </summary>
        public int ReadSignedByte()
        {
            int value = data[position];
            position++;
            return value;
        }

        public int ReadByte()
        {
            int value = data[position];
            position++;
            if (value < 0)
            {
                value = 256 + value;
            }

            return value;
        }

        /// <summary>
        /// Reads a 16.16 fixed-point number from four bytes: a signed 16-bit integer part followed
        /// by an unsigned 16-bit fraction. For example, bytes 00 01 80 00 give 1 + 32768/65536 =
        /// 1.5.
        /// </summary>
        public float ReadFixed()
        {
            int integerPart = (data[position] & 255) * 256 + (data[position + 1] & 255);
            // Converts the unsigned 16-bit integer part to a negative value. For example, FF FF
            // becomes 65535 - 65536 = -1.
            if (integerPart > 32768)
            {
                integerPart -= 65536;
            }

            position += 2;
            int fractionPart = (data[position] & 255) * 256 + (data[position + 1] & 255);
            position += 2;
            float result = integerPart + fractionPart / 65536f;
            return result;
        }

        /// <summary>
        /// Maps each byte straight to the char with the same code, so byte 0xE9 becomes U+00E9. No
        /// text decoding is applied.
        /// </summary>
        public char ReadChar()
        {
            char result = (char)data[position];
            position++;
            return result;
        }

        /// <summary>
        /// Reads a one-byte length followed by that many single-byte chars, advancing the cursor by
        /// length + 1. A zero length returns an empty string after consuming one byte.
        /// </summary>
        public string ReadPascalString()
        {
            int length = data[position] & 255;
            position++;
            string text = string.Empty;
            for (int i = 0; i < length; i++)
            {
                text += ReadChar();
            }

            return text;
        }

        /// <summary>
        /// The two bytes are combined into an unsigned value and then narrowed, so 0xFFFF comes
        /// back as -1 and 0x0102 as 258.
        /// </summary>
        public short ReadInt16()
        {
            return (short)ReadBigEndian(2);
        }

        /// <summary>
        /// Four bytes are packed into an int. Values of 2^31 or more therefore come back negative;
        /// 0xFF000000 reads as -16777216.
        /// </summary>
        public int ReadInt32()
        {
            return ReadBigEndian(4);
        }

        public int ReadInt64()
        {
            return ReadBigEndian(8);
        }

        /// <summary>
        /// Returns 0 to 65535, because the int result is not narrowed to short.
        /// </summary>
        public int ReadUInt16()
        {
            return ReadBigEndian(2);
        }

        public int ReadUInt32()
        {
            return ReadBigEndian(4);
        }

        public int ReadUInt64()
        {
            return ReadBigEndian(8);
        }

        /// <summary>
        /// Reads a 2.14 fixed-point value: 16 bits divided by 16384, with the top bit as the sign.
        /// </summary>
        public float ReadF2Dot14()
        {
            int value = ((data[position] & 255) << 8) + (data[position + 1] & 255);
            position += 2;
            // The exact patterns 0xC000 and 0x4000 return -1 and 1 directly.
            if (value == 49152)
            {
                return -1f;
            }

            if (value == 16384)
            {
                return 1f;
            }

            // Negative patterns are brought into the signed range first. For example, 0xE000 =
            // 57344 gives (57344 - 65536)/16384 = -0.5, while 0x2000 gives 8192/16384 = 0.5.
            bool isNegative = (value & 32768) == 32768f;
            if (isNegative)
            {
                return (value - 65536) / 16384f;
            }

            return value / 16384f;
        }

        /// <summary>
        /// Same single-byte char mapping as ReadPascalString, but the caller supplies the length.
        /// The cursor advances by exactly that many bytes.
        /// </summary>
        public string ReadString(int length)
        {
            string text = string.Empty;
            for (int i = 0; i < length; i++)
            {
                text += ReadChar();
            }

            return text;
        }

        /// <summary>
        /// Reinterprets the unsigned 16-bit value as signed, giving the same result as ReadInt16.
        /// </summary>
        public short ReadShort()
        {
            return (short)ReadUInt16();
        }

        public short ReadTableShort()
        {
            return ReadInt16();
        }

        public short ReadTableShortAlt()
        {
            return ReadInt16();
        }

        /// <summary>
        /// Parses the directory at the current position, which is 0 when called from the
        /// constructor. The header is a 32-bit version and four 16-bit counts, followed by one
        /// 16-byte record per table holding a tag, checksum, offset and length.
        /// </summary>
        private void ReadTableDirectory()
        {
            // Only tableCount is used. The other header fields are read just to step the cursor
            // past them to the first record.
            int version = ReadUInt32();
            int tableCount = ReadUInt16();
            int searchRange = ReadUInt16();
            int entrySelector = ReadUInt16();
            int rangeShift = ReadUInt16();
            // All four fields of each record are read even when the tag is not recognised, so the
            // next iteration starts on a record boundary.
            for (int i = 0; i < tableCount; i++)
            {
                string tag = ReadTag();
                int checksum = ReadUInt32();
                int offset = ReadUInt32();
                int length = ReadUInt32();
                // -1 marks an unrecognised tag, which is skipped without storing anything.
                int tableIndex = -1;
                // String.Equals compares ordinally and is case-sensitive, so a tag must match its
                // looked-up string exactly to be assigned a slot.
                if (tag.Equals(StringTable.Get(8514)))
                {
                    tableIndex = 1;
                }
                else if (tag.Equals(StringTable.Get(8523)))
                {
                    tableIndex = 0;
                }
                else if (tag.Equals(StringTable.Get(8532)))
                {
                    tableIndex = 2;
                }
                else if (tag.Equals(StringTable.Get(8541)))
                {
                    tableIndex = 3;
                }
                else if (tag.Equals(StringTable.Get(8550)))
                {
                    tableIndex = 4;
                }
                else if (tag.Equals(StringTable.Get(8559)))
                {
                    tableIndex = 5;
                }
                else if (tag.Equals(StringTable.Get(8568)))
                {
                    tableIndex = 6;
                }
                else if (tag.Equals(StringTable.Get(1617)))
                {
                    tableIndex = 7;
                }
                else if (tag.Equals(StringTable.Get(8577)))
                {
                    tableIndex = 8;
                }
                else if (tag.Equals(StringTable.Get(8586)))
                {
                    tableIndex = 9;
                }
                else if (tag.Equals(StringTable.Get(8593)))
                {
                    tableIndex = 10;
                }
                else if (tag.Equals(StringTable.Get(8602)))
                {
                    tableIndex = 11;
                }
                else if (tag.Equals(StringTable.Get(8611)))
                {
                    tableIndex = 12;
                }
                else if (tag.Equals(StringTable.Get(1359)))
                {
                    tableIndex = 13;
                }
                else if (tag.Equals(StringTable.Get(8620)))
                {
                    tableIndex = 14;
                }

                // If the same tag appears twice, the later record overwrites the earlier offset
                // and length.
                if (tableIndex != -1)
                {
                    tableOffsets[tableIndex] = offset;
                    tableLengths[tableIndex] = length;
                }
            }
        }

        /// <summary>
        /// Shifts each byte into place, most significant first. For count 2 and bytes 01 02, this
        /// gives (1 &lt;&lt; 8) + 2 = 258.
        /// </summary>
        private int ReadBigEndian(int count)
        {
            int value = 0;
            for (int i = 0; i < count; i++)
            {
                value += ReadByte() << 8 * (count - 1 - i);
            }

            return value;
        }

        /// <summary>
        /// A record tag is always exactly four single-byte chars, matching the record layout read
        /// by ReadTableDirectory.
        /// </summary>
        private string ReadTag()
        {
            StringBuilder stringBuilder = new StringBuilder();
            for (int i = 0; i < 4; i++)
            {
                stringBuilder.Append(ReadChar());
            }

            return stringBuilder.ToString();
        }
    }

    /// <summary>
    /// Static glyph service for a single font at a time. Initialize stores a reader and builds the
    /// glyph table from it. Every GetShapes overload then looks up a GlyphOutline, has a fresh
    /// GlyphShapeBuilder convert it into shapes, and copies metrics into the caller's ref or array
    /// arguments.
    /// </summary>
    internal static class GlyphOutlines
    {
        /// <summary>
        /// Shared by every caller in the process. A second Initialize replaces the font for
        /// everyone.
        /// </summary>
        private static BinaryFontReader reader = null;

        private static GlyphTable glyphTable = null;

        /// <summary>
        /// Glyph ids as returned by the glyph table during Initialize. GetCharCodes hands out this
        /// same list instance.
        /// </summary>
        private static IList<int> charCodes = null;

        private static PostTable postTable = null;

        /// <summary>
        /// Must run before any other member. Until then glyphTable is null and every lookup throws
        /// NullReferenceException. The glyph table is built before its ids are read, which is why
        /// the steps run in this order.
        /// </summary>
        public static void Initialize(BinaryFontReader fontReader)
        {
            reader = fontReader;
            glyphTable = new GlyphTable(reader);
            charCodes = glyphTable.GetGlyphIds();
            postTable = new PostTable(fontReader);
        }

        public static IList<int> GetCharCodes()
        {
            return charCodes;
        }

        /// <summary>
        /// Copies the outline's bounding quad into the caller's array, which must have at least as
        /// many elements as the quad or an IndexOutOfRangeException is thrown. It then returns the
        /// outline's shapes.
        /// </summary>
        public static IList<IxtadorShape> GetShapes(char character, float[] bounds)
        {
            GlyphOutline outline = glyphTable.GetGlyphByChar(character);
            float[] quad = outline.ComputeBoundingQuad();
            GlyphShapeBuilder builder = new GlyphShapeBuilder();
            // Copies element by element into the caller's array instead of replacing it, so the
            // caller keeps its own array instance.
            for (int i = 0; i < quad.Length; i++)
            {
                bounds[i] = quad[i];
            }

            builder.AddOutline(outline);
            IList<IxtadorShape> result = builder.GetShapes();
            return result;
        }

        /// <summary>
        /// Looks the glyph up by code and reports its advance width. Bounds are written into eight
        /// slots, so the caller's array needs at least 8 elements.
        /// </summary>
        public static IList<IxtadorShape> GetShapes(int code, ref double advanceWidth, ref float[] bounds)
        {
            int left = 0;
            int right = 0;
            int bottom = 0;
            GlyphOutline outline = glyphTable.GetGlyphByCode(code);
            advanceWidth = outline.AdvanceWidth;
            left = outline.BoundsLeft;
            right = outline.BoundsRight;
            bottom = outline.BoundsBottom;
            int top = outline.BoundsTop;
            // The slots are written in this order: left, right, bottom, right, bottom, top, left,
            // top. Readers of the array depend on these positions.
            bounds[0] = left;
            bounds[1] = right;
            bounds[2] = bottom;
            bounds[3] = right;
            bounds[4] = bottom;
            bounds[5] = top;
            bounds[6] = left;
            bounds[7] = top;
            GlyphShapeBuilder builder = new GlyphShapeBuilder();
            builder.AddOutline(outline);
            IList<IxtadorShape> result = builder.GetShapes();
            return result;
        }

        /// <summary>
        /// Same as the code-based overload except that the glyph is chosen by character through
        /// GetGlyphByChar.
        /// </summary>
        public static IList<IxtadorShape> GetShapes(char character, ref double advanceWidth, ref float[] bounds)
        {
            GlyphOutline outline = glyphTable.GetGlyphByChar(character);
            advanceWidth = outline.AdvanceWidth;
            int left = outline.BoundsLeft;
            int right = outline.BoundsRight;
            int bottom = outline.BoundsBottom;
            int top = outline.BoundsTop;
            bounds[0] = left;
            bounds[1] = right;
            bounds[2] = bottom;
            bounds[3] = right;
            bounds[4] = bottom;
            bounds[5] = top;
            bounds[6] = left;
            bounds[7] = top;
            GlyphShapeBuilder builder = new GlyphShapeBuilder();
            builder.AddOutline(outline);
            IList<IxtadorShape> result = builder.GetShapes();
            return result;
        }

        /// <summary>
        /// Index-based lookup that reports only the advance width and produces no bounds.
        /// </summary>
        public static IList<IxtadorShape> GetShapes(int index, ref double advanceWidth)
        {
            GlyphOutline outline = glyphTable.GetGlyphByIndex(index);
            GlyphShapeBuilder builder = new GlyphShapeBuilder();
            advanceWidth = outline.AdvanceWidth;
            builder.AddOutline(outline);
            return builder.GetShapes();
        }

        /// <summary>
        /// Passes the shapes and the caller's two points to ShapeUtil's corner helpers.
        /// </summary>
        public static void GetBounds(IList<IxtadorShape> shapes, ref IxtadorPoint lowerLeft, ref IxtadorPoint upperRight)
        {
            bool hasLowerLeft = ShapeUtil.BoundaryLowerLeftCorner(shapes, lowerLeft);
            bool hasUpperRight = ShapeUtil.BoundaryUpperRightCorner(shapes, upperRight);
        }

        /// <summary>
        /// Delegates to the glyph table's RenderAllGlyphs, so it requires Initialize to have run
        /// first.
        /// </summary>
        public static void Reset()
        {
            glyphTable.RenderAllGlyphs();
        }

        public static int GetGlyphCount()
        {
            return glyphTable.GetIndexFormat();
        }
    }

    /// <summary>
    /// Collects everything known about one font resource in a single constructor call. Dictionary
    /// entries are often indirect references, so most loaders resolve them through the ITextSink
    /// and unwrap the indirect object before checking the type. When an entry is missing or has an
    /// unexpected shape, the loaders fall back to empty results rather than failing.
    /// </summary>
    internal sealed class PdfFontLoader
    {
        private ITextSink reader;

        private Ixtador.Conversion.Files.Readers.PS.Pdf.PdfDictionary resources;

        /// <summary>
        /// Stays Undefined unless LoadEncoding finds a parseable encoding name.
        /// </summary>
        private PdfFontEncoding encoding = PdfFontEncoding.Undefined;

        /// <summary>
        /// Remains null when the font has no encoding dictionary. FontProperties.Differences is
        /// then null rather than empty.
        /// </summary>
        private string[] differences;

        /// <summary>
        /// Default code length, used when no ToUnicode stream is parsed. LoadToUnicodeMap
        /// overwrites it through an out parameter.
        /// </summary>
        private int codeLength = 2;

        private bool usesCMap = false;

        /// <summary>
        /// Remains 0 when the font dictionary has no first-char entry. LoadWidths then places
        /// widths starting at code 0.
        /// </summary>
        private int firstChar = 0;

        private int lastChar;

        private FontProperties info = new FontProperties();

        public FontProperties Info
        {
            get
            {
                return info;
            }
        }

        /// <summary>
        /// Each info property that copies a field is assigned only after the loader that sets that
        /// field has run. The font dictionary is resolved once and shared by all loaders.
        /// </summary>
        public PdfFontLoader(ITextSink reader, Ixtador.Conversion.Files.Readers.PS.Pdf.PdfDictionary resources, string fontName)
        {
            this.resources = resources;
            this.reader = reader;
            Ixtador.Conversion.Files.Readers.PS.Pdf.PdfDictionary fontDictionary = GetFontDictionary(fontName);
            info.ResourceName = fontName;
            // Fills the encoding and differences fields, which are copied on the next two lines.
            LoadEncoding(fontDictionary);
            info.Differences = differences;
            info.Encoding = encoding;
            info.BaseFontName = GetBaseFontName(fontDictionary);
            info.FontFile = LoadFontFile(fontDictionary);
            // Parsing the ToUnicode stream sets codeLength and usesCMap, so this call must stay
            // before those fields are copied.
            info.ToUnicodeMap = LoadToUnicodeMap(fontDictionary);
            // Also sets firstChar and lastChar, which are copied into info immediately afterwards.
            info.Widths = LoadWidths(fontDictionary);
            info.FirstChar = firstChar;
            info.LastChar = lastChar;
            info.CodeLength = codeLength;
            info.SubType = GetSubType(fontDictionary);
            info.UsesCMap = usesCMap;
            info.CharProcs = LoadCharProcs(fontDictionary);
        }

        /// <summary>
        /// Looks up the font sub-dictionary of the resources through the sink. Returns null when
        /// the entry is not a dictionary.
        /// </summary>
        private Ixtador.Conversion.Files.Readers.PS.Pdf.PdfDictionary GetFontResources()
        {
            Ixtador.Conversion.Files.Readers.PS.Pdf.PdfDictionary result = null;
            Ixtador.Conversion.Files.Readers.PS.Pdf.PdfObject pdfObject = reader.GetEntry(resources, StringTable.Get(8629));
            if (pdfObject.TypeOfPdfObject == PdfObjectType.Dictionary)
            {
                result = (Ixtador.Conversion.Files.Readers.PS.Pdf.PdfDictionary)pdfObject;
            }

            return result;
        }

        /// <summary>
        /// Returns the font's dictionary or, when it cannot be found, an empty Font-typed
        /// dictionary. Later lookups then see missing entries instead of null.
        /// </summary>
        private Ixtador.Conversion.Files.Readers.PS.Pdf.PdfDictionary GetFontDictionary(string fontName)
        {
            // A one-character prefix matching the looked-up string is stripped before the key
            // lookup. An empty fontName makes Substring throw ArgumentOutOfRangeException.
            string prefix = fontName.Substring(0, 1);
            if (prefix == StringTable.Get(8638))
            {
                fontName = fontName.Substring(1, fontName.Length - 1);
            }

            Ixtador.Conversion.Files.Readers.PS.Pdf.PdfDictionary fontResources = GetFontResources();
            Ixtador.Conversion.Files.Readers.PS.Pdf.PdfDictionary fontDictionary = new Ixtador.Conversion.Files.Readers.PS.Pdf.PdfDictionary(PdfDictionaryType.Font);
            if (fontResources != null)
            {
                PdfDictionaryEntry entry = (PdfDictionaryEntry)fontResources.ObjectList[fontName];
                if (entry != null)
                {
                    Ixtador.Conversion.Files.Readers.PS.Pdf.PdfObject pdfObject = entry.CurrentPdfObject;
                    // Only an indirect reference that resolves to an indirect object replaces the
                    // empty default. An entry of any other form leaves the default in place.
                    if (pdfObject.TypeOfPdfObject == PdfObjectType.IndirectReference)
                    {
                        pdfObject = reader.Resolve((Ixtador.Conversion.Files.Readers.PS.Pdf.PdfIndirectReference)pdfObject);
                        if (pdfObject.TypeOfPdfObject == PdfObjectType.PdfObject)
                        {
                            pdfObject = ((PdfIndirectObject)pdfObject).Reference;
                            fontDictionary = (Ixtador.Conversion.Files.Readers.PS.Pdf.PdfDictionary)pdfObject;
                        }
                    }
                }
            }

            return fontDictionary;
        }

        /// <summary>
        /// Returns an empty string when the entry is absent. A present entry is cast to PdfName, so
        /// it must be a name.
        /// </summary>
        private static string GetBaseFontName(Ixtador.Conversion.Files.Readers.PS.Pdf.PdfDictionary fontDictionary)
        {
            string result = string.Empty;
            PdfDictionaryEntry entry = (PdfDictionaryEntry)fontDictionary.ObjectList[StringTable.Get(8641)];
            if (entry != null)
            {
                Ixtador.Conversion.Files.Readers.PS.Pdf.PdfObject pdfObject = entry.CurrentPdfObject;
                result = ((PdfName)pdfObject).Text;
            }

            return result;
        }

        /// <summary>
        /// Looks for the descriptor entry on the font itself. Failing that, it looks in the first
        /// element of the descendant array. Returns null only when neither the descriptor key nor
        /// the descendant key exists. Any other failure returns an empty dictionary.
        /// </summary>
        private Ixtador.Conversion.Files.Readers.PS.Pdf.PdfDictionary GetFontDescriptor(Ixtador.Conversion.Files.Readers.PS.Pdf.PdfDictionary fontDictionary)
        {
            Ixtador.Conversion.Files.Readers.PS.Pdf.PdfDictionary descriptor = new Ixtador.Conversion.Files.Readers.PS.Pdf.PdfDictionary(PdfDictionaryType.Font);
            PdfDictionaryEntry entry = (PdfDictionaryEntry)fontDictionary.ObjectList[StringTable.Get(8658)];
            // The descriptor may sit one level down, in the dictionary referenced by the first
            // descendant entry.
            if (entry == null)
            {
                PdfDictionaryEntry descendantsEntry = (PdfDictionaryEntry)fontDictionary.ObjectList[StringTable.Get(8687)];
                if (descendantsEntry == null)
                {
                    descriptor = null;
                }
                else
                {
                    Ixtador.Conversion.Files.Readers.PS.Pdf.PdfObject descendants = descendantsEntry.CurrentPdfObject;
                    if (descendants.TypeOfPdfObject == PdfObjectType.Array)
                    {
                        PdfArray array = (PdfArray)descendants;
                        // Only the first element is checked, and only when it is an indirect
                        // reference. Direct dictionaries in the array are not examined.
                        if (array.Items.Count > 0 && array.Items[0].TypeOfPdfObject == PdfObjectType.IndirectReference)
                        {
                            Ixtador.Conversion.Files.Readers.PS.Pdf.PdfObject pdfObject = reader.Resolve((Ixtador.Conversion.Files.Readers.PS.Pdf.PdfIndirectReference)array.Items[0]);
                            if (pdfObject != null && pdfObject.TypeOfPdfObject == PdfObjectType.PdfObject)
                            {
                                pdfObject = ((PdfIndirectObject)pdfObject).Reference;
                                entry = (PdfDictionaryEntry)((Ixtador.Conversion.Files.Readers.PS.Pdf.PdfDictionary)pdfObject).ObjectList[StringTable.Get(8658)];
                            }
                        }
                    }
                }
            }

            // entry is set either directly from the font dictionary or from the descendant, and
            // both are resolved the same way.
            if (entry != null)
            {
                descriptor = ResolveFontDescriptor(entry);
            }

            return descriptor;
        }

        /// <summary>
        /// Starts from an empty dictionary and replaces it only when the entry is an indirect
        /// reference resolving to an indirect object. A direct value yields the empty dictionary.
        /// </summary>
        private Ixtador.Conversion.Files.Readers.PS.Pdf.PdfDictionary ResolveFontDescriptor(PdfDictionaryEntry entry)
        {
            Ixtador.Conversion.Files.Readers.PS.Pdf.PdfDictionary descriptor = new Ixtador.Conversion.Files.Readers.PS.Pdf.PdfDictionary(PdfDictionaryType.Font);
            if (entry != null)
            {
                Ixtador.Conversion.Files.Readers.PS.Pdf.PdfObject pdfObject = entry.CurrentPdfObject;
                if (pdfObject.TypeOfPdfObject == PdfObjectType.IndirectReference)
                {
                    Ixtador.Conversion.Files.Readers.PS.Pdf.PdfObject resolved = reader.Resolve((Ixtador.Conversion.Files.Readers.PS.Pdf.PdfIndirectReference)pdfObject);
                    if (resolved != null && resolved.TypeOfPdfObject == PdfObjectType.PdfObject)
                    {
                        Ixtador.Conversion.Files.Readers.PS.Pdf.PdfObject content = ((PdfIndirectObject)resolved).Reference;
                        descriptor = (Ixtador.Conversion.Files.Readers.PS.Pdf.PdfDictionary)content;
                    }
                }
            }

            return descriptor;
        }

        /// <summary>
        /// Returns a BinaryFontReader over the embedded program's data, or null when there is no
        /// descriptor, no file entry, or the entry does not lead to a stream.
        /// </summary>
        private BinaryFontReader LoadFontFile(Ixtador.Conversion.Files.Readers.PS.Pdf.PdfDictionary fontDictionary)
        {
            BinaryFontReader fontReader = null;
            Ixtador.Conversion.Files.Readers.PS.Pdf.PdfDictionary descriptor = GetFontDescriptor(fontDictionary);
            // Null is only possible when GetFontDescriptor found neither key. An empty descriptor
            // instead falls through to a failed key lookup and also ends in null.
            if (descriptor == null)
            {
                return null;
            }

            PdfDictionaryEntry entry = (PdfDictionaryEntry)descriptor.ObjectList[StringTable.Get(8718)];
            if (entry != null)
            {
                Ixtador.Conversion.Files.Readers.PS.Pdf.PdfObject pdfObject = entry.CurrentPdfObject;
                if (pdfObject.TypeOfPdfObject == PdfObjectType.IndirectReference)
                {
                    pdfObject = reader.Resolve((Ixtador.Conversion.Files.Readers.PS.Pdf.PdfIndirectReference)pdfObject);
                    if (pdfObject.TypeOfPdfObject == PdfObjectType.PdfObject)
                    {
                        pdfObject = ((PdfIndirectObject)pdfObject).Reference;
                    }

                    // The stream's GetData result is handed to BinaryFontReader, whose constructor
                    // parses the table directory immediately.
                    if (pdfObject.TypeOfPdfObject == PdfObjectType.Stream)
                    {
                        PdfStreamObject stream = (PdfStreamObject)pdfObject;
                        Ixtador.Conversion.Files.Readers.PS.Pdf.PdfDictionary streamDictionary = ((PdfStreamObject)pdfObject).StreamDictionary;
                        PdfDictionaryEntry filterEntry = (PdfDictionaryEntry)streamDictionary.ObjectList[StringTable.Get(8737)];
                        byte[] array = stream.GetData();
                        fontReader = new BinaryFontReader(array);
                    }
                }
            }

            return fontReader;
        }

        /// <summary>
        /// Maps each glyph-procedure key to the content of its stream as a string. Returns an empty
        /// table when the entry is missing or is not a dictionary.
        /// </summary>
        private Hashtable LoadCharProcs(Ixtador.Conversion.Files.Readers.PS.Pdf.PdfDictionary fontDictionary)
        {
            PdfDictionaryEntry entry = (PdfDictionaryEntry)fontDictionary.ObjectList[StringTable.Get(8750)];
            Hashtable hashtable = new Hashtable();
            if (entry != null)
            {
                Ixtador.Conversion.Files.Readers.PS.Pdf.PdfObject pdfObject = entry.CurrentPdfObject;
                if (pdfObject.TypeOfPdfObject == PdfObjectType.IndirectReference)
                {
                    pdfObject = reader.Resolve((Ixtador.Conversion.Files.Readers.PS.Pdf.PdfIndirectReference)pdfObject);
                    if (pdfObject.TypeOfPdfObject == PdfObjectType.PdfObject)
                    {
                        pdfObject = ((PdfIndirectObject)pdfObject).Reference;
                    }
                }

                // The procedures dictionary is accepted either directly or through an indirect
                // reference.
                if (pdfObject.TypeOfPdfObject == PdfObjectType.Dictionary)
                {
                    Ixtador.Conversion.Files.Readers.PS.Pdf.PdfDictionary procDictionary = (Ixtador.Conversion.Files.Readers.PS.Pdf.PdfDictionary)pdfObject;
                    foreach (string item in procDictionary.ObjectList.Keys)
                    {
                        pdfObject = (procDictionary.ObjectList[item] as PdfDictionaryEntry).CurrentPdfObject;
                        // Entries are kept only when they are indirect references leading to
                        // streams. Any other entry is skipped without adding a key.
                        if (pdfObject.TypeOfPdfObject == PdfObjectType.IndirectReference)
                        {
                            pdfObject = reader.Resolve((Ixtador.Conversion.Files.Readers.PS.Pdf.PdfIndirectReference)pdfObject);
                            if (pdfObject.TypeOfPdfObject == PdfObjectType.PdfObject)
                            {
                                pdfObject = ((PdfIndirectObject)pdfObject).Reference;
                            }

                            if (pdfObject.TypeOfPdfObject == PdfObjectType.Stream)
                            {
                                PdfStreamObject stream = (PdfStreamObject)pdfObject;
                                Ixtador.Conversion.Files.Readers.PS.Pdf.PdfDictionary streamDictionary = ((PdfStreamObject)pdfObject).StreamDictionary;
                                PdfDictionaryEntry filterEntry = (PdfDictionaryEntry)streamDictionary.ObjectList[StringTable.Get(8737)];
                                byte[] array;
                                // Without a filter entry the stored bytes are used as they are.
                                // With one, GetData supplies the bytes.
                                if (filterEntry == null)
                                {
                                    array = ((PdfStreamObject)pdfObject).StreamValue;
                                }
                                else
                                {
                                    array = stream.GetData();
                                }

                                string text = string.Empty;
                                if (array != null)
                                {
                                    // Each byte becomes the char with the same code, so the string
                                    // has exactly one char per byte.
                                    for (int i = 0; i < array.Length; i++)
                                    {
                                        text += (char)array[i];
                                    }
                                }

                                // Keys come from a single dictionary's key set, so each is added
                                // once and Hashtable.Add does not meet a duplicate.
                                hashtable.Add(item, text);
                            }
                        }
                    }
                }
            }

            return hashtable;
        }

        /// <summary>
        /// Returns the mappings from the ToUnicode stream, or an empty table when the entry is
        /// missing or not an indirect stream. In that case codeLength and usesCMap keep their
        /// previous values.
        /// </summary>
        private Hashtable LoadToUnicodeMap(Ixtador.Conversion.Files.Readers.PS.Pdf.PdfDictionary fontDictionary)
        {
            PdfDictionaryEntry entry = (PdfDictionaryEntry)fontDictionary.ObjectList[StringTable.Get(8769)];
            Hashtable hashtable = new Hashtable();
            if (entry != null)
            {
                Ixtador.Conversion.Files.Readers.PS.Pdf.PdfObject pdfObject = entry.CurrentPdfObject;
                if (pdfObject.TypeOfPdfObject == PdfObjectType.IndirectReference)
                {
                    pdfObject = reader.Resolve((Ixtador.Conversion.Files.Readers.PS.Pdf.PdfIndirectReference)pdfObject);
                    if (pdfObject.TypeOfPdfObject == PdfObjectType.PdfObject)
                    {
                        pdfObject = ((PdfIndirectObject)pdfObject).Reference;
                    }

                    if (pdfObject.TypeOfPdfObject == PdfObjectType.Stream)
                    {
                        PdfStreamObject stream = (PdfStreamObject)pdfObject;
                        Ixtador.Conversion.Files.Readers.PS.Pdf.PdfDictionary streamDictionary = ((PdfStreamObject)pdfObject).StreamDictionary;
                        PdfDictionaryEntry filterEntry = (PdfDictionaryEntry)streamDictionary.ObjectList[StringTable.Get(8737)];
                        byte[] array;
                        if (filterEntry == null)
                        {
                            array = ((PdfStreamObject)pdfObject).StreamValue;
                        }
                        else
                        {
                            array = stream.GetData();
                        }

                        if (array != null)
                        {
                            // ParseCMapMappings supplies both the table and the code length and
                            // CMap flag, which go straight into the loader's fields.
                            hashtable = PdfStreamObject.ParseCMapMappings(array, out codeLength, out usesCMap);
                        }
                    }
                }
            }

            return hashtable;
        }

        /// <summary>
        /// Handles two forms of the encoding entry. The first is a direct value parsed as an
        /// encoding name. The second is an indirect dictionary whose base-encoding entry supplies
        /// the name and whose differences array is copied into strings.
        /// </summary>
        private void LoadEncoding(Ixtador.Conversion.Files.Readers.PS.Pdf.PdfDictionary fontDictionary)
        {
            PdfDictionaryEntry entry = (PdfDictionaryEntry)fontDictionary.ObjectList[StringTable.Get(8788)];
            if (entry != null)
            {
                Ixtador.Conversion.Files.Readers.PS.Pdf.PdfObject pdfObject = entry.CurrentPdfObject;
                if (pdfObject.TypeOfPdfObject == PdfObjectType.IndirectReference)
                {
                    Ixtador.Conversion.Files.Readers.PS.Pdf.PdfObject resolved = reader.Resolve((Ixtador.Conversion.Files.Readers.PS.Pdf.PdfIndirectReference)pdfObject);
                    if (resolved != null && resolved.TypeOfPdfObject == PdfObjectType.PdfObject)
                    {
                        Ixtador.Conversion.Files.Readers.PS.Pdf.PdfObject content = ((PdfIndirectObject)resolved).Reference;
                        Ixtador.Conversion.Files.Readers.PS.Pdf.PdfDictionary encodingDictionary = (Ixtador.Conversion.Files.Readers.PS.Pdf.PdfDictionary)content;
                        // When present, the base-encoding value replaces the indirect reference so
                        // that the check at the end can parse it. Without it, pdfObject stays a
                        // reference and no encoding is set.
                        PdfDictionaryEntry baseEncodingEntry = (PdfDictionaryEntry)encodingDictionary.ObjectList[StringTable.Get(8805)];
                        if (baseEncodingEntry != null)
                        {
                            pdfObject = baseEncodingEntry.CurrentPdfObject;
                        }

                        PdfDictionaryEntry differencesEntry = (PdfDictionaryEntry)encodingDictionary.ObjectList[StringTable.Get(8830)];
                        // A missing differences entry gives an empty array rather than null.
                        IList<Ixtador.Conversion.Files.Readers.PS.Pdf.PdfObject> list = differencesEntry == null ? new List<Ixtador.Conversion.Files.Readers.PS.Pdf.PdfObject>() : ((PdfArray)differencesEntry.CurrentPdfObject).Items;
                        differences = new string[list.Count];
                        for (int i = 0; i < list.Count; i++)
                        {
                            Ixtador.Conversion.Files.Readers.PS.Pdf.PdfObject item = list[i];
                            if (item == null)
                            {
                                differences[i] = null;
                            }
                            else if (item.TypeOfPdfObject == PdfObjectType.Number)
                            {
                                differences[i] = ((PdfNumber)item).Value.ToString(CultureInfo.InvariantCulture);
                            }
                            else if (item.TypeOfPdfObject == PdfObjectType.Name)
                            {
                                differences[i] = ((PdfName)item).Text;
                            }
                        }
                    }
                }

                // Only a direct value reaches Enum.Parse. Unresolved references and dictionaries
                // are skipped, leaving encoding Undefined.
                if (pdfObject != null && pdfObject.TypeOfPdfObject != PdfObjectType.IndirectReference && pdfObject.TypeOfPdfObject != PdfObjectType.Dictionary)
                {
                    string text = pdfObject.ToString();
                    // One specific name is replaced by another before parsing, so that it maps
                    // onto an existing enum member.
                    if (text == StringTable.Get(8853))
                    {
                        text = StringTable.Get(8874);
                    }

                    // Enum.Parse is case-sensitive here and throws ArgumentException when no
                    // PdfFontEncoding member has this name.
                    encoding = (PdfFontEncoding)Enum.Parse(typeof(PdfFontEncoding), text);
                }
            }
        }

        /// <summary>
        /// Returns Undefined when the entry is missing or of an unhandled type. Otherwise the name
        /// is parsed with Enum.Parse, which throws ArgumentException on an unknown name.
        /// </summary>
        private PdfFontSubType GetSubType(Ixtador.Conversion.Files.Readers.PS.Pdf.PdfDictionary fontDictionary)
        {
            PdfFontSubType result = PdfFontSubType.Undefined;
            PdfDictionaryEntry entry = (PdfDictionaryEntry)fontDictionary.ObjectList[StringTable.Get(8893)];
            if (entry != null)
            {
                Ixtador.Conversion.Files.Readers.PS.Pdf.PdfObject pdfObject = entry.CurrentPdfObject;
                // For an indirect reference, the subtype name is read from an entry inside the
                // referenced dictionary rather than from the reference itself.
                if (pdfObject != null && pdfObject.TypeOfPdfObject == PdfObjectType.IndirectReference)
                {
                    Ixtador.Conversion.Files.Readers.PS.Pdf.PdfObject resolved = reader.Resolve((Ixtador.Conversion.Files.Readers.PS.Pdf.PdfIndirectReference)pdfObject);
                    if (resolved != null && resolved.TypeOfPdfObject == PdfObjectType.PdfObject)
                    {
                        Ixtador.Conversion.Files.Readers.PS.Pdf.PdfObject content = ((PdfIndirectObject)resolved).Reference;
                        Ixtador.Conversion.Files.Readers.PS.Pdf.PdfDictionary subTypeDictionary = (Ixtador.Conversion.Files.Readers.PS.Pdf.PdfDictionary)content;
                        PdfDictionaryEntry subTypeEntry = (PdfDictionaryEntry)subTypeDictionary.ObjectList[StringTable.Get(8908)];
                        pdfObject = subTypeEntry.CurrentPdfObject;
                        string subTypeName = ((PdfName)pdfObject).Text;
                        result = (PdfFontSubType)Enum.Parse(typeof(PdfFontSubType), subTypeName);
                    }
                }
                else if (pdfObject != null && pdfObject.TypeOfPdfObject == PdfObjectType.Name)
                {
                    string subTypeName = ((PdfName)pdfObject).Text;
                    result = (PdfFontSubType)Enum.Parse(typeof(PdfFontSubType), subTypeName);
                }
                else if (pdfObject != null && pdfObject.TypeOfPdfObject == PdfObjectType.Number)
                {
                    // A number is appended to a fixed prefix before parsing, so a value of 1 looks
                    // up the prefix followed by "1".
                    string name = StringTable.Get(8923) + ((PdfNumber)pdfObject).Value;
                    result = (PdfFontSubType)Enum.Parse(typeof(PdfFontSubType), name);
                }
            }

            return result;
        }

        /// <summary>
        /// Builds a 256-entry width table indexed by character code, starting at FirstChar, and
        /// records FirstChar and LastChar in the fields. Codes with no width stay 0.
        /// </summary>
        private double[] LoadWidths(Ixtador.Conversion.Files.Readers.PS.Pdf.PdfDictionary fontDictionary)
        {
            // The size is fixed regardless of FirstChar or LastChar, so codes 256 and above cannot
            // hold a width.
            double[] array = new double[256];
            int first = 0;
            PdfDictionaryEntry firstCharEntry = (PdfDictionaryEntry)fontDictionary.ObjectList[StringTable.Get(8932)];
            if (firstCharEntry != null)
            {
                // The number is truncated toward zero by the int cast.
                first = (int)((PdfNumber)firstCharEntry.CurrentPdfObject).Value;
                firstChar = first;
            }

            PdfDictionaryEntry lastCharEntry = (PdfDictionaryEntry)fontDictionary.ObjectList[StringTable.Get(8951)];
            if (lastCharEntry != null)
            {
                // Remains at the default 0 when the entry is absent.
                lastChar = (int)((PdfNumber)lastCharEntry.CurrentPdfObject).Value;
            }

            PdfDictionaryEntry widthsEntry = (PdfDictionaryEntry)fontDictionary.ObjectList[StringTable.Get(8968)];
            if (widthsEntry != null)
            {
                Ixtador.Conversion.Files.Readers.PS.Pdf.PdfObject pdfObject = widthsEntry.CurrentPdfObject;
                if (pdfObject.TypeOfPdfObject == PdfObjectType.IndirectReference)
                {
                    pdfObject = reader.Resolve((Ixtador.Conversion.Files.Readers.PS.Pdf.PdfIndirectReference)pdfObject);
                    if (pdfObject.TypeOfPdfObject == PdfObjectType.PdfObject)
                    {
                        pdfObject = ((PdfIndirectObject)pdfObject).Reference;
                        if (pdfObject.TypeOfPdfObject == PdfObjectType.Array)
                        {
                            PdfArray widths = (PdfArray)pdfObject;
                            IList<Ixtador.Conversion.Files.Readers.PS.Pdf.PdfObject> list = widths.Items;
                            for (int i = 0; i < list.Count; i++)
                            {
                                // Width i belongs to code FirstChar + i. With FirstChar 32 and
                                // three widths, slots 32, 33 and 34 are filled. Anything outside 0
                                // to 255 is dropped.
                                int index = i + first;
                                if (index >= 0 && index < array.Length)
                                {
                                    array[index] = ((PdfNumber)list[i]).Value;
                                }
                            }
                        }
                    }
                }
                else if (pdfObject.TypeOfPdfObject == PdfObjectType.Array)
                {
                    PdfArray widths = (PdfArray)pdfObject;
                    IList<Ixtador.Conversion.Files.Readers.PS.Pdf.PdfObject> list = widths.Items;
                    for (int j = 0; j < list.Count; j++)
                    {
                        int index = j + first;
                        if (index >= 0 && index < array.Length)
                        {
                            array[index] = ((PdfNumber)list[j]).Value;
                        }
                    }
                }
            }

            return array;
        }
    }

    /// <summary>
    /// Plain holder for the values PdfFontLoader gathers. Every property is a get/set pass-through
    /// with no validation, and the loader fills each one in its constructor.
    /// </summary>
    internal sealed class FontProperties
    {
        /// <summary>
        /// Mappings produced by ParseCMapMappings. This table is empty when the font has no usable
        /// ToUnicode stream.
        /// </summary>
        private Hashtable toUnicodeMap;

        private int codeLength;

        /// <summary>
        /// Null when no embedded program was found through the descriptor.
        /// </summary>
        private BinaryFontReader fontFile;

        private string baseFontName;

        /// <summary>
        /// 256 widths indexed by character code when filled by PdfFontLoader.
        /// </summary>
        private double[] widths;

        private int firstChar;

        private int lastChar;

        /// <summary>
        /// Raw differences entries in array order: numbers as invariant-culture strings and names
        /// as their text.
        /// </summary>
        private string[] differences;

        private PdfFontEncoding encoding;

        private string resourceName;

        private PdfFontSubType subType;

        private bool usesCMap;

        /// <summary>
        /// Keys from the procedures dictionary, each mapped to its stream bytes as a
        /// one-char-per-byte string.
        /// </summary>
        private Hashtable charProcs;

        public Hashtable CharProcs
        {
            get
            {
                return charProcs;
            }
            set
            {
                charProcs = value;
            }
        }

        public Hashtable ToUnicodeMap
        {
            get
            {
                return toUnicodeMap;
            }
            set
            {
                toUnicodeMap = value;
            }
        }

        public int CodeLength
        {
            get
            {
                return codeLength;
            }
            set
            {
                codeLength = value;
            }
        }

        public BinaryFontReader FontFile
        {
            get
            {
                return fontFile;
            }
            set
            {
                fontFile = value;
            }
        }

        public string BaseFontName
        {
            get
            {
                return baseFontName;
            }
            set
            {
                baseFontName = value;
            }
        }

        public double[] Widths
        {
            get
            {
                return widths;
            }
            set
            {
                widths = value;
            }
        }

        public int FirstChar
        {
            get
            {
                return firstChar;
            }
            set
            {
                firstChar = value;
            }
        }

        public int LastChar
        {
            get
            {
                return lastChar;
            }
            set
            {
                lastChar = value;
            }
        }

        public string[] Differences
        {
            get
            {
                return differences;
            }
            set
            {
                differences = value;
            }
        }

        public PdfFontEncoding Encoding
        {
            get
            {
                return encoding;
            }
            set
            {
                encoding = value;
            }
        }

        public string ResourceName
        {
            get
            {
                return resourceName;
            }
            set
            {
                resourceName = value;
            }
        }

        public PdfFontSubType SubType
        {
            get
            {
                return subType;
            }
            set
            {
                subType = value;
            }
        }

        public bool UsesCMap
        {
            get
            {
                return usesCMap;
            }
            set
            {
                usesCMap = value;
            }
        }
    }
}
