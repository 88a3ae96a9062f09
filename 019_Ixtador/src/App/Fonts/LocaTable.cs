/*
 * Reads the loca table into an array of glyph data offsets, one more entry than tableSize, so that
 * glyph i spans index[i] to index[i + 1]. Format 1 stores 32-bit offsets, and any other format
 * stores 16-bit values that are halved, so they are doubled here. The table length must match
 * exactly, or the constructor throws; without a loca table the array stays all zero.
 */
using Ixtador.Conversion.Files.Readers;
using Ixtador.Conversion.Files.Readers.PS;
using Ixtador.Conversion.Files.Readers.PS.Pdf.Fonts.TtfTables;

namespace App.Fonts
{
    /// <summary>
    /// Table Loca. Index to location
    /// </summary>
    sealed class LocaTable
    {
        private int[] index;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="fontFile2Reader"></param>
        /// <param name="tableSize"></param>
        /// <param name="indexToLocationFormat"></param>
        public LocaTable(BinaryFontReader fontFile2Reader, int tableSize, int indexToLocationFormat)
        {
            int i = fontFile2Reader.SeekToTable(TableType.Loca); //offset to the loca table
            int length = fontFile2Reader.GetTableLength(3); //length
            // The extra last entry marks the end of the final glyph's data.
            index = new int[tableSize + 1];
            index[0] = 0;

            if (i != 0)
            {
                //LONG offsets
                if (indexToLocationFormat == 1)
                {
                    // 32-bit entries need 4 bytes each. For example, 100 glyphs require a 404-byte
                    // table.
                    if ((length / 4) != (tableSize + 1))
                    {
                        throw new FileReadingException(MessageStrings.TableLocaSomePtrFlop);
                    }
                    for (int k = 0; k <= tableSize; k++)
                    {
                        index[k] = fontFile2Reader.ReadUInt32();
                    }
                    return;
                }//SHORT offsets (stored halved)
                else if ((length / 2) != (tableSize + 1))
                {
                    throw new FileReadingException(MessageStrings.TableLocaSomePtrFlop);
                }
                for (int k = 0; k <= tableSize; k++)
                {
                    // Doubling restores byte offsets; a stored 50 means byte 100.
                    index[k] = fontFile2Reader.ReadUInt16() * 2;
                }
            }
        }

        /// <summary>
        /// Get index array.
        /// </summary>
        /// <returns></returns>
        public int[] GetGlyphOffsets()
        {
            return index;
        }
    }
}
