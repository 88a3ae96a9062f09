/*
 * Reads the glyph count from the maxp table after its fixed version number, and leaves it 0 when
 * that table is absent.
 */
using Ixtador.Conversion.Files.Readers;
using Ixtador.Conversion.Files.Readers.PS;
using Ixtador.Conversion.Files.Readers.PS.Pdf.Fonts.TtfTables;

namespace App.Fonts
{
    /// <summary>
    /// Maximum profile table.
    /// </summary>
    sealed class MaxpTable
    {
        private int numGlyphs;
        public MaxpTable(BinaryFontReader fontFile2Reader)
        {
            int offset = fontFile2Reader.SeekToTable(TableType.Mapx);
            if (offset != 0)
            {
                float version = fontFile2Reader.ReadFixed();
                numGlyphs = fontFile2Reader.ReadUInt16();
            }
        }

        public int NumGlyphs
        {
            get { return numGlyphs; }
        }
    }
}
