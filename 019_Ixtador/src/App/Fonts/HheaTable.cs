/*
 * Reads the horizontal header table field by field in file order. The only value exposed is the
 * count of full metric records, which HmtxTable uses to size its reading. If the table is absent,
 * every field, including that count, stays 0.
 */
using Ixtador.Conversion.Files.Readers;
using Ixtador.Conversion.Files.Readers.PS;
using Ixtador.Conversion.Files.Readers.PS.Pdf.Fonts.TtfTables;

namespace App.Fonts
{
    /// <summary>
    /// Horisontal header table
    /// </summary>
    sealed class HheaTable
    {
        private int recordID;
        private short unitsPerEm;
        private short yMax;
        private short yMin;
        private short descender;
        private short XMaxExtet;
        private short caretSlopeRise;
        private short caretSlopeRun;
        private short caretOffset;
        private short reserved1;
        private short reserved2;
        private short metricDataFormat;
        private int numberOfHmtxEntries;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fontFile2Reader"></param>
        public HheaTable(BinaryFontReader fontFile2Reader)
        {
            int offset = fontFile2Reader.SeekToTable(TableType.Hhea);
            if (offset != 0)
            {
                // The reads take 4 bytes, then ten 16-bit fields, then four reserved words, then
                // two more words, which is 36 bytes in all and ends on the metric count.
                recordID = fontFile2Reader.ReadUInt32();
                unitsPerEm = fontFile2Reader.ReadTableShort();
                this.yMax = fontFile2Reader.ReadTableShort();
                this.yMin = fontFile2Reader.ReadTableShort();
                this.descender = fontFile2Reader.ReadShort();
                XMaxExtet = fontFile2Reader.ReadTableShort();
                this.caretSlopeRise = fontFile2Reader.ReadTableShort();
                this.caretSlopeRun = fontFile2Reader.ReadTableShort();
                this.caretOffset = fontFile2Reader.ReadInt16();
                this.reserved1 = fontFile2Reader.ReadInt16();
                this.reserved2 = fontFile2Reader.ReadTableShort();

                // Four reserved words are skipped so the reader lands on the metric data format.
                for (int i = 0; i < 4; i++)
                {
                    int zero = fontFile2Reader.ReadUInt16();
                }

                this.metricDataFormat = fontFile2Reader.ReadInt16();
                // The last field of the table; HmtxTable reads this many width and bearing pairs.
                numberOfHmtxEntries = fontFile2Reader.ReadUInt16();
            }
        }

        /// <summary>
        /// Get number of horizontal entries.
        /// </summary>
        /// <returns></returns>
        public int GetNumberOfHMetrics()
        {
            return numberOfHmtxEntries;
        }
    }
}
