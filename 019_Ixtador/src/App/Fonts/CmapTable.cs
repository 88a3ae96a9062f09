/*
 * Maps character codes to glyph indices using a TrueType cmap table. The constructor reads every
 * subtable header, then seeks back to each subtable and fills fields for formats 0, 4 and 6,
 * skipping format 2 and unknown formats. Lookups first call GetEncodingIndex, which picks one
 * subtable and returns its format number, and then read the fields the matching reader filled.
 * Formats 4 and 6 share glyphIndexArray, and each format 4 subtable replaces the segment arrays,
 * so the last such subtable read decides a lookup.
 */
using Ixtador.Conversion.Files.Readers;
using Ixtador.Conversion.Files.Readers.PS;
using Ixtador.Conversion.Files.Readers.PS.Pdf.Fonts.TtfTables;

namespace App.Fonts
{
    /// <summary>
    /// Char2Glyph mapping table
    /// </summary>
    sealed class CmapTable
    {
        /// <summary>
        /// One row of 256 glyph indices per subtable, filled only by ReadFormat0Table; rows of
        /// other formats stay zero.
        /// </summary>
        private int[,] cmap;
        /// <summary>
        /// Format number of each subtable, taken from the subtable's first 16-bit word and indexed
        /// like platformIds.
        /// </summary>
        private int[] codeRanges;
        private int[] platformIds;
        private int[] endCount;
        private int[] startCount;
        private int[] delta;
        private int[] offset;

        /// <summary>
        /// For format 4 this holds the 16-bit words left in the subtable after the fixed arrays;
        /// for format 6 it is indexed directly by character code.
        /// </summary>
        private int[] glyphIndexArray;
        /// <summary>
        /// Per segment, the position in glyphIndexArray that corresponds to the segment's start
        /// code.
        /// </summary>
        private int[] glyphOffsets;

        private int segCount;
        /// <summary>
        /// Reader position at the start of the subtable being parsed; ReadFormat4TableNew subtracts
        /// it from the current position to count the bytes already consumed.
        /// </summary>
        private int cmap_length4;
        private BinaryFontReader fontFile2Reader;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="ttfFile2Reader"></param>
        public CmapTable(BinaryFontReader ttfFile2Reader)
        {
            fontFile2Reader = ttfFile2Reader;
            // A result of 0 means the font has no cmap table, so every array stays null and
            // lookups fall back to glyph 0.
            int offset = ttfFile2Reader.SeekToTable(TableType.Cmap);
            if (offset != 0)
            {
                int version = ttfFile2Reader.ReadUInt16(); //cmap version
                int tablesNumber = ttfFile2Reader.ReadUInt16(); //number of sub-tables
                int[] subTableOffsets = new int[tablesNumber];
                platformIds = new int[tablesNumber];
                int[] encodingIDs = new int[tablesNumber];
                codeRanges = new int[tablesNumber];
                cmap = new int[tablesNumber, 256];
                //read headers (each has 8 bytes)
                for (int i = 0; i < tablesNumber; i++)
                {
                    platformIds[i] = ttfFile2Reader.ReadUInt16();
                    encodingIDs[i] = ttfFile2Reader.ReadUInt16();
                    subTableOffsets[i] = ttfFile2Reader.ReadUInt32();
                }
                for (int k = 0; k < tablesNumber; k++)
                {
                    //jump to beginning of table
                    int initialTableOffset = ttfFile2Reader.SeekToTable(TableType.Cmap);
                    // Subtable offsets count from the start of the cmap table, so each pass seeks
                    // back to that start and skips forward. This lets subtables be read in header
                    // order whatever their order in the file.
                    ttfFile2Reader.Skip(subTableOffsets[k]);
                    cmap_length4 = ttfFile2Reader.GetPosition();
                    codeRanges[k] = ttfFile2Reader.ReadUInt16();
                    int cmapLength = 0; // Length
                    // Formats 0, 2, 4 and 6 have 16-bit length and language fields. Any other
                    // format is read as a reserved word followed by a 32-bit length and a 32-bit
                    // language.
                    if ((codeRanges[k] == 0) || (codeRanges[k] == 2) || (codeRanges[k] == 4) || (codeRanges[k] == 6))
                    {
                        cmapLength = ttfFile2Reader.ReadUInt16();
                        int LanguageID = ttfFile2Reader.ReadUInt16();
                    }
                    else
                    {
                        int Reserved = ttfFile2Reader.ReadUInt16();
                        cmapLength = ttfFile2Reader.ReadUInt32();
                        int LanguageID = ttfFile2Reader.ReadUInt32();
                    }
                    // A format 0 subtable is accepted only with length 262: 6 header bytes plus
                    // one glyph byte for each of 256 codes.
                    if ((codeRanges[k] == 0) && (cmapLength == 262))
                    {
                        ReadFormat0Table(k, ttfFile2Reader); //apple standard
                    }
                    else
                    {
                        if (codeRanges[k] == 2) //format 2: mixed 16/32 bit coding. e.g. Japanese
                        {
                            continue;
                        }
                        else if (codeRanges[k] == 4) //Microsoft standard
                        {
                            ReadFormat4TableNew(cmapLength, ttfFile2Reader);
                        }
                        else if (codeRanges[k] == 6)
                        {
                            ReadFormat6Table(k, ttfFile2Reader);
                        }
                        else if (codeRanges[k] == 12)
                        {
                            ReadFormat12Table(k, ttfFile2Reader);
                        }
                        else
                        {
                            //unknown cmap format, skipping ...
                            continue;
                        }
                    }
                }
            }
        }

        private static void ReadFormat12Table(int cmapIndex, BinaryFontReader ttfFile2Reader)
        {
            int nGroups = ttfFile2Reader.ReadUInt32();
            for (int i = 0; i < nGroups; i++)
            {
                int startCharCode = ttfFile2Reader.ReadUInt32();
                int endCharCode = ttfFile2Reader.ReadUInt32();
                int startGlyphCode = ttfFile2Reader.ReadUInt32();
            }
        }

        private void ReadFormat0Table(int cmapIndex, BinaryFontReader ttfFile2Reader)
        {
            //Max index is 256
            //Length is 256
            for (int i = 0; i < 256; i++)
            {
                // Code c maps to cmap[cmapIndex, c], so a row holds the whole subtable.
                int glInd = ttfFile2Reader.ReadByte();
                cmap[cmapIndex, i] = glInd;
            }
        }

        private void ReadFormat4TableNew(int size, BinaryFontReader ttfFile2Reader)
        {
            // The file stores twice the segment count; each segment then covers the codes from
            // startCount[i] through endCount[i].
            segCount = ttfFile2Reader.ReadUInt16() / 2; //read segment count (double)
            int unknown = ttfFile2Reader.ReadUInt16(); //searchRange
            int entryCount = ttfFile2Reader.ReadUInt16(); //entrySelector
            int rangeShift = ttfFile2Reader.ReadUInt16(); //rangeShift

            // Throws unless the three search fields agree with segCount, which guards the array
            // sizes read below.
            CheckSegCount(segCount, unknown, entryCount, rangeShift);
            endCount = new int[segCount];
            for (int i = 0; i < segCount; i++)
            {
                endCount[i] = ttfFile2Reader.ReadUInt16();
            }
            // A pad word separates endCount from startCount and must be consumed to keep the later
            // arrays aligned.
            int reserved = ttfFile2Reader.ReadUInt16();

            startCount = new int[segCount];
            for (int i = 0; i < segCount; i++)
            {
                startCount[i] = ttfFile2Reader.ReadUInt16();
            }
            delta = new int[segCount];
            for (int i = 0; i < segCount; i++)
            {
                // Deltas are signed, so one segment can shift codes down as well as up.
                delta[i] = ttfFile2Reader.ReadInt16();
            }
            offset = new int[segCount];
            for (int i = 0; i < segCount; i++)
            {
                offset[i] = ttfFile2Reader.ReadUInt16();
            }
            glyphOffsets = new int[segCount];
            int glyphOffset = 0;
            for (int i = 0; i < segCount; i++)
            {
                // A range offset counts bytes from its own entry, and glyphIndexArray starts right
                // after the last entry. For example, with segCount 4, segment 1 with offset 8
                // gives 8 / 2 - (4 - 1) = 1, so its start code reads glyphIndexArray[1].
                glyphOffsets[i] = offset[i] / 2 - (segCount - i);
            }

            int iii = ttfFile2Reader.GetPosition();
            int cmap_bytesRead = iii - cmap_length4;
            // Everything left in the subtable is taken as glyph ids. For example, a subtable of
            // length 100 with 80 bytes already read leaves 20 bytes, which is 10 entries.
            int cmap_RemainingBytes = size - cmap_bytesRead;
            int cmap_remainingRecords = cmap_RemainingBytes / 2;
            glyphIndexArray = new int[cmap_remainingRecords];
            for (int i = 0; i < cmap_remainingRecords; i++)
            {
                glyphIndexArray[i] = ttfFile2Reader.ReadUInt16();
            }
        }

        private void ReadFormat6Table(int cmapIndex, BinaryFontReader ttfFile2Reader)
        {
            int firstCode = ttfFile2Reader.ReadUInt16();
            int entryCount = ttfFile2Reader.ReadUInt16();

            // The array is sized so that a code can be used as an index directly. With firstCode
            // 32 and entryCount 95 it has 127 slots, and codes 0 to 31 stay 0.
            glyphIndexArray = new int[firstCode + entryCount];

            for (int i = 0; i < entryCount; i++)
            {
                int glind = ttfFile2Reader.ReadUInt16();
                glyphIndexArray[i + firstCode] = glind;
            }
        }

        private static void CheckSegCount(int segCount, int unknown, int entryCount, int rangeShift)
        {
            // Worked example for segCount 10: log2 gives 3.32, which floors to 3, so searchRange
            // must be 2 * 8 = 16, entrySelector must be log2(16 / 2) = 3 and rangeShift must be 20
            // - 16 = 4.
            double l2 = System.Math.Log(segCount, 2);
            int v = (int)System.Math.Floor(l2);
            double v1 = 2 * System.Math.Pow(2, v);
            if (unknown != (int)v1)
            {
                throw new FileReadingException(MessageStrings.TableCmapFlop);
            }
            v1 = System.Math.Log(unknown / 2d, 2);
            if (entryCount != (int)v1)
            {
                throw new FileReadingException(MessageStrings.TableCmapFlop);
            }
            v1 = (2 * segCount) - unknown;
            if (rangeShift != (int)v1)
            {
                throw new FileReadingException(MessageStrings.TableCmapFlop);
            }
        }

        /// <summary>
        /// Get a glyph.
        /// </summary>
        /// <param name="charCode"></param>
        /// <returns></returns>
        public int GetGlyphIndexByte(int charCode)
        {
            // GetEncodingIndex returns a format number, not a subtable index, so the format-0
            // branch below always reads row 0 of cmap.
            int rangeIndex = GetEncodingIndex();
            // Codes above 255 are replaced by code 0, which keeps the index inside a 256-wide row.
            if (charCode > 255)
            {
                charCode = 0;
            }
            int gliph = 0;
            if (rangeIndex == 0)
            {
                gliph = cmap[rangeIndex, charCode];
            }
            return gliph;
        }

        public int GetGlyphIndex(char charCode)
        {
            int intChar = charCode;
            int gliph = 0;
            int rangeInd = GetEncodingIndex();
            // Only codes below 255 with a selected format of 0 take the one-byte path; a missing
            // cmap table gives glyph 0 here.
            if (intChar < 255)
            {
                if (rangeInd == 0)
                {
                    gliph = 0;
                    if (cmap != null)
                    {
                        gliph = cmap[rangeInd, intChar];
                    }
                    return gliph;
                }
            }
            if ((gliph == 0) || (rangeInd == 4))
            {
                if (rangeInd != 6)
                {
                    // segCount is 0 when no format 4 subtable was read, so the loop is skipped and
                    // the glyph stays 0.
                    for (int i = 0; i < segCount; i++)
                    {
                        // Segments are scanned in file order and the first one whose range
                        // contains the code is used.
                        if ((endCount[i] >= intChar) && (startCount[i] <= intChar))
                        {
                            if (offset[i] == 0)
                            {
                                // With no range offset the glyph is the code plus the delta. For
                                // example, delta -29 and 'A' (65) give 36.
                                gliph = (delta[i] + intChar) % 65536;
                                break;
                            }
                            // Subtracting the segment's start code selects the entry for this code
                            // within the segment's run.
                            int index = glyphIndexArray[glyphOffsets[i] + (intChar - startCount[i])];
                            // A stored 0 means no glyph and is returned without the delta; any
                            // other value gets the delta and is masked to 16 bits.
                            gliph = index == 0 ? 0 : (index + delta[i]) & 0xFFFF;
                            break;
                        }
                    }
                }
            }
            if (rangeInd == 6)
            {
                // Codes past the end of the format 6 array map to glyph 0.
                if (intChar >= glyphIndexArray.Length)
                {
                    gliph = 0;
                }
                else
                {
                    gliph = glyphIndexArray[intChar];
                }
            }
            return gliph;
        }

        public int GetGlyphCount()
        {
            // Requires that a format 4 or 6 subtable was read, since otherwise the array was never
            // created.
            return glyphIndexArray.Length;
        }

        /// <summary>
        /// Return proper font cmap.
        /// </summary>
        /// <returns></returns>
        private int GetEncodingIndex()
        {
            // No cmap table was read, so 0 is returned and lookups take the format-0 path.
            if (codeRanges == null)
                return 0;
            else
            {
                int encodingIndex = 0;
                int ranges = 0;
                if (this.platformIds != null)
                    ranges = this.platformIds.Length;

                // Subtables are checked in header order: the first whose platform and format pair
                // is (3,1) or (1,0), or whose format is 4 or 6, is chosen. If none matches,
                // subtable 0 is used.
                for (int i = 0; i < ranges; i++)
                {
                    if ((platformIds[i] == 3) && (codeRanges[i] == 1))
                    {
                        encodingIndex = i;
                        break;
                    }
                    if ((platformIds[i] == 1) && (codeRanges[i] == 0))
                    { //Macintosh standard (1,0)
                        encodingIndex = i;
                        break;
                    }
                    if ((codeRanges[i] == 6) || (codeRanges[i] == 4))
                    {
                        encodingIndex = i;
                        break;
                    }
                }
                // The caller receives the chosen subtable's format and compares it with 0, 4 and
                // 6.
                return codeRanges[encodingIndex];
            }
        }
    }
}
