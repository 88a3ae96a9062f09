/*
 * Builds an advance width and a left side bearing for every glyph. The arrays are sized by the
 * glyph count from MaxpTable; the first numHmetrics glyphs read both values, and later glyphs
 * reuse the last width and read only a bearing. The counts come from HheaTable and MaxpTable,
 * which are constructed first and each seek the shared reader themselves before it is moved to the
 * hmtx table.
 */
using Ixtador.Conversion.Files.Readers;
using Ixtador.Conversion.Files.Readers.PS;
using Ixtador.Conversion.Files.Readers.PS.Pdf.Fonts.TtfTables;

namespace App.Fonts
{
    /// <summary>
    /// Horisontal metric table.
    /// </summary>
    sealed class HmtxTable
    {
        private int[] advancesWidth;
        private short[] leftSideBearings;



        public HmtxTable(BinaryFontReader fontFile2Reader)
        {
            HheaTable tableHhea = new HheaTable(fontFile2Reader);
            int numHmetrics = tableHhea.GetNumberOfHMetrics();

            MaxpTable maxpTable = new MaxpTable(fontFile2Reader);
            int maxpNumGlyphs = maxpTable.NumGlyphs;

            fontFile2Reader.SeekToTable(TableType.Hmtx);

            advancesWidth = new int[maxpNumGlyphs];
            leftSideBearings = new short[maxpNumGlyphs];

            // Each full record is 4 bytes, a width then a bearing; the bound on the array length
            // stops the loop at the glyph count.
            for (int i = 0; i < numHmetrics && i < advancesWidth.Length; i++)
            {
                advancesWidth[i] = fontFile2Reader.ReadUInt16();
                leftSideBearings[i] = fontFile2Reader.ReadInt16();
            }

            int tableTableSize = fontFile2Reader.GetTableLength(6);
            int tableHmtxSize = numHmetrics * 4;
            int tableRest = tableTableSize - tableHmtxSize;
            // Whatever follows the full records is read as 2-byte bearings. For example, a
            // 200-byte table with 40 records leaves 40 bytes, giving bearings for glyphs 40 to 59.
            int restOfTable = tableRest / 2;
            for (int i = numHmetrics; i < restOfTable + numHmetrics; i++)
            {
                if (i < advancesWidth.Length && numHmetrics > 0)
                {
                    // Glyphs after the last full record share its advance width.
                    advancesWidth[i] = advancesWidth[(numHmetrics - 1)];
                    this.leftSideBearings[i] = fontFile2Reader.ReadTableShort();
                }
            }
        }

        /// <summary>
        /// Get advance width
        /// </summary>
        /// <param name="indexGid"></param>
        /// <returns></returns>
        public int GetAdvanceWidth(int indexGid)
        {
            // An id beyond the table returns the width of glyph 0.
            if (indexGid >= this.advancesWidth.Length)
                return this.advancesWidth[0];
            else
                return advancesWidth[indexGid];
        }

        /// <summary>
        /// Get advance width minus left side bearing.
        /// </summary>
        /// <param name="indexGid"></param>
        /// <returns></returns>
        public int GetAdvanceMinusBearing(int indexGid)
        {
            // An id beyond the table returns 0 here rather than glyph 0's values.
            if ((indexGid >= advancesWidth.Length) || (indexGid > this.leftSideBearings.Length))
                return 0;
            else
                return (this.advancesWidth[indexGid] - this.leftSideBearings[indexGid]);
        }

        public int GetLeftSideBearing(int indexGid)
        {
            // An id beyond the table returns the bearing of glyph 0.
            if (indexGid >= leftSideBearings.Length)
                return leftSideBearings[0];
            else
                return leftSideBearings[indexGid];
        }
    }
}
