using System;
using System.Collections.Generic;
using Ixtador.Framework.Shapes;

namespace Ixtador.Conversion.Files.Readers.PS.Pdf.Fonts.TtfTables
{
    /// <summary>
    /// A character is constructed using more than one glyph (point of a character). 
    /// This class holds a list of glyphs
    /// </summary>
    sealed class CompoundGlyph
    {
        #region Field(s)
        List<Glyph> compoundGlyph;
        int charWidth;
        int charAdvWidth;
        int leftSideBearing;
        char character;
        int minX;
        int maxX;
        int minY;
        int maxY;
        #endregion Field(s)

        #region Properties

        public int CharWidth
        {
            get { return charWidth; }
            set { charWidth = value; }
        }

        public int CharAdvWidth
        {
            set { charAdvWidth = value; }
        }
        public int LeftSideBearing
        {
            get { return leftSideBearing; }
            set { leftSideBearing = value; }
        }
        public char Character
        {
            set { character = value; }
        }
        public int MinX
        {
            set { minX = value; }
            get { return minX; }
        }
        public int MaxX
        {
            get { return maxX; }
            set { maxX = value; }
        }
        public int MinY
        {
            get { return minY; }
            set { minY = value; }
        }
        public int MaxY
        {
            get { return maxY; }
            set { maxY = value; }
        }
        #endregion Properties

        /// <summary>
        /// Constructor.
        /// </summary>
        public CompoundGlyph()
        {
            compoundGlyph = new List<Glyph>();
        }

        #region Method(s)
        /// <summary>
        /// Method to add a glyph to the list
        /// </summary>
        /// <param name="g">Glyph to be added</param>
        public void Add(Glyph g)
        {
            compoundGlyph.Add(g);
        }
        /// <summary>
        /// Method to add a glyph to the list
        /// </summary>
        /// <param name="g">Glyph to be added</param>
        public void Add(CompoundGlyph g)
        {
            for (int i = 0; i < g.Count; i++)
            {
                compoundGlyph.Add(g[i]);
            }
        }

        /// <summary>
        /// To access the underlying array elements (Glyph)
        /// </summary>
        /// <param name="i">index to access an element</param>
        /// <returns>Glyph</returns>
        public Glyph this[int i]
        {
            get { return compoundGlyph[i]; }
        }
        /// <summary>
        /// To ge the size of teh list returned from ttf file
        /// </summary>
        public int Count
        {
            get { return compoundGlyph.Count; }
        }
        public IList<Glyph> GetList()
        {
            return compoundGlyph;
        }

        /// <summary>
        /// Returns the four corners of the box: the union of the component boxes, moved left by the
        /// left side bearing and stretched right by the advance width minus the ink width.
        /// </summary>
        public float[] GetBoundingBox()
        {
            // The start values are the extremes of int so the first component always replaces
            // them. With no components they are never replaced, and the arithmetic below
            // overflows.
            var gx = Int32.MaxValue;
            var gy = Int32.MaxValue;
            var gw = Int32.MinValue;
            var gh = Int32.MinValue;
            for (int i = 0; i < compoundGlyph.Count; i++)
            {
                var bb = compoundGlyph[i].GetBoundingBox();
                if (gx > bb[0])
                {
                    gx = bb[0];
                }
                if (gy > bb[1])
                {
                    gy = bb[1];
                }
                if (gw < bb[2])
                {
                    gw = bb[2];
                }
                if (gh < bb[3])
                {
                    gh = bb[3];
                }
            }
            // Example: components spanning x 10 to 60 give an ink width of 50; with advance 70 and
            // bearing 10, the box runs from x 0 to 80.
            var dw = gw - gx;
            var aw = charAdvWidth - dw;
            gx -= LeftSideBearing;
            gw += (aw);
            // The corners go counter-clockwise from the bottom left: (gx,gy), (gw,gy), (gw,gh),
            // (gx,gh).
            return new float[] { gx, gy, gw, gy, gw, gh, gx, gh };
        }
        #endregion Method(s)
    }
}
