/*
 * Finds where each glyph's outline data lies in a font file and keeps one entry for each glyph
 * whose data is not empty. The constructor does all the work, using the glyph count from maxp and
 * the index format from head to read loca. Callers then read the results through GetLocations.
 */
using Ixtador.Conversion.Files.Readers.PS;
using System.Collections;
using System.Collections.Generic;

namespace App.Fonts
{
    internal sealed class GlyphLocations
    {
        private int numGlyphs;

        private Hashtable glyphOffsets;

        private List<GlyphMetrics2> locations;

        private int[] boundingBox;

        private int unitsPerEm;

        public GlyphLocations(BinaryFontReader reader)
        {
            int locaTable = reader.SeekToTable(TableType.Loca);
            int glyfOffset = reader.GetTableOffset(TableType.Glyf);
            unitsPerEm = 1;
            glyphOffsets = new Hashtable();
            locations = new List<GlyphMetrics2>();
            // A zero result from SeekToTable leaves the list empty, boundingBox null and
            // unitsPerEm at 1.
            if (locaTable != 0)
            {
                MaxpTable maxpTable = new MaxpTable(reader);
                numGlyphs = maxpTable.NumGlyphs;
                HeadTable headTable = new HeadTable(reader);
                int indexToLocFormat = headTable.GetIndexToLocFormat();
                unitsPerEm = headTable.GetFlags();
                boundingBox = headTable.GetBoundingBox();
                LocaTable locaTableReader = new LocaTable(reader, numGlyphs, indexToLocFormat);
                int[] array = locaTableReader.GetGlyphOffsets();
                for (int i = 0; i < numGlyphs; i++)
                {
                    // Equal neighbouring offsets mean the glyph has no outline, so it is skipped.
                    // For example, offsets 0, 0, 40 skip glyph 0 and give glyph 1 the span 0 to
                    // 40.
                    if (array[i] != array[i + 1])
                    {
                        glyphOffsets.Add(i, glyfOffset + array[i]);
                        // Loca offsets count from the start of glyf, so adding glyfOffset turns
                        // them into absolute file positions.
                        GlyphMetrics2 item = new GlyphMetrics2(i, glyfOffset + array[i], glyfOffset + array[i + 1]);
                        locations.Add(item);
                    }
                }
            }
        }

        public IList<GlyphMetrics2> GetLocations()
        {
            return locations;
        }

        public int GetUnitsPerEm()
        {
            return unitsPerEm;
        }
    }
}
