/*
 * A plain record of one font's lookup results, filled through its setters by FontTreeStructure's
 * constructor and read back by callers. It does no parsing or checking of its own, so each value
 * is exactly what that constructor stored.
 */
using System.Collections;
using App.Fonts;
namespace Ixtador.Conversion.Files.Readers.PS.Pdf.Fonts
{
    /// <summary>
    /// class for storing information about the font looked from a 
    /// particular page, looked up from the resource structures.
    /// </summary>
    sealed class LoadedFont
    {
        #region Fields
        /// <summary>
        /// The mapping returned by PdfStream.GetCharacters for the ToUnicode stream; empty when the
        /// font has none.
        /// </summary>
        Hashtable cMapTable;
        /// <summary>
        /// Bytes per character code for that table; it is 2 unless a ToUnicode stream set it.
        /// </summary>
        int noOfBytesInCMapTable;
        // TTF file having font information.
        BinaryFontReader currentFontFile2;
        string baseFontName;
        /// <summary>
        /// Holds 256 entries indexed by character code, not by position in the PDF Widths array.
        /// </summary>
        double[] glyphsWidthsArray;
        int widthStart;
        /// <summary>
        /// LastChar as read, or 0; it does not size the widths array.
        /// </summary>
        int widthEnd;
        /// <summary>
        /// Null for fonts whose Encoding is absent or a plain name.
        /// </summary>
        string[] differences;
        PdfFontEncoding fontEncoding;
        string tagName;
        PdfFontSubType fontSubType;
        bool isIdentityCMap;
        /// <summary>
        /// Maps each glyph name to its content-stream text, with one char per byte.
        /// </summary>
        Hashtable charProcs;

        public Hashtable CharProcs
        {
            get { return charProcs; }
            set { charProcs = value; }
        }

        public Hashtable CMapTable
        {
            get { return cMapTable; }
            set { cMapTable = value; }
        }
        public int NoOfBytesInCMapTable
        {
            get { return noOfBytesInCMapTable; }
            set { noOfBytesInCMapTable = value; }
        }
        public BinaryFontReader CurrentFontFile2
        {
            get { return currentFontFile2; }
            set { currentFontFile2 = value; }
        }
        public string BaseFontName
        {
            get { return baseFontName; }
            set { baseFontName = value; }
        }
        public double[] GlyphsWidthsArray
        {
            get { return glyphsWidthsArray; }
            set { glyphsWidthsArray = value; }
        }
        public int WidthStart
        {
            get { return widthStart; }
            set { widthStart = value; }
        }
        public int WidthEnd
        {
            get { return widthEnd; }
            set { widthEnd = value; }
        }
        public string[] Differences
        {
            get { return differences; }
            set { differences = value; }
        }
        public PdfFontEncoding FontEncoding
        {
            get { return fontEncoding; }
            set { fontEncoding = value; }
        }
        public string TagName
        {
            get { return tagName; }
            set { tagName = value; }
        }
        public PdfFontSubType FontSubType
        {
            get { return fontSubType; }
            set { fontSubType = value; }
        }
        public bool IsIdentityCMap
        {
            get { return isIdentityCMap; }
            set { isIdentityCMap = value; }
        }
        #endregion fields
    }
}
