/*
 * Reads the font header table and keeps four things: the flags word, the 16-bit value after it,
 * the four bounding-box values and the loca format. The remaining header fields are read only to
 * move past them. Without a head table, bbox stays all zero, fUnits stays 1 and the loca format
 * stays 0.
 */
using Ixtador.Conversion.Files.Readers;
using Ixtador.Conversion.Files.Readers.PS;
using Ixtador.Conversion.Files.Readers.PS.Pdf.Fonts.TtfTables;

namespace App.Fonts
{
    /// <summary>
    /// Head table.
    /// </summary>
    sealed class HeadTable
    {
        private int flags;
        private int[] bbox;
        private int fUnits;
        private int indexToLocFormat;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="fontFile2Reader"></param>
        public HeadTable(BinaryFontReader fontFile2Reader)
        {
            bbox = new int[4];
            // Defaulting to 1 keeps a nonzero value when the table is absent.
            fUnits = 1;
            int headerAddress = fontFile2Reader.SeekToTable(TableType.Head);
            if (headerAddress != 0)
            {
                //version,
                int versionNumber = fontFile2Reader.ReadUInt32();
                //fontRevision,
                int fontRevisionNumber = fontFile2Reader.ReadUInt32();

                //checkSumAdjustment
                int checkSum = fontFile2Reader.ReadUInt32();
                //magicNumber,
                int magicNumber = fontFile2Reader.ReadUInt32();

                flags = fontFile2Reader.ReadUInt16();
                fUnits = fontFile2Reader.ReadUInt16();
                //created,modified
                for (int k = 0; k < 2; k++)
                {
                    // The created and modified dates are 64-bit values, read only to reach the
                    // bounding box.
                    fontFile2Reader.ReadUInt64(); //8 bytes each
                }

                for (int k = 0; k < 4; k++)
                {
                    bbox[k] = fontFile2Reader.ReadTableShortAlt();
                }

                for (int k = 0; k < 3; k++)
                {
                    // Three 16-bit fields lie between the bounding box and the loca format; they
                    // are read and discarded.
                    int fsYs = fontFile2Reader.ReadUInt16();
                }

                // LocaTable reads 32-bit offsets when this is 1 and halved 16-bit offsets
                // otherwise.
                indexToLocFormat = fontFile2Reader.ReadUInt16();
            }
        }

        /// <summary>
        /// Get index to location format
        /// </summary>
        /// <returns></returns>
        public int GetIndexToLocFormat()
        {
            return this.indexToLocFormat;
        }
        /// <summary>
        /// Boundaries for X and Y values
        /// </summary>
        /// <returns></returns>
        public int[] GetBoundingBox()
        {
            return this.bbox;
        }

        public int GetFlags()
        {
            return this.fUnits;
        }
    }
}
