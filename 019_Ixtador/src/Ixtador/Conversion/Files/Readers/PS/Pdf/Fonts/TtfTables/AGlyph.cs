namespace Ixtador.Conversion.Files.Readers.PS.Pdf.Fonts.TtfTables
{
    /// <summary>
    /// The class holds the start and end location of a character within a ttf file.
    /// </summary>
    sealed class AGlyph
    {
        #region Fields
        int index;
        int startIndex;
        int endIndex;
        #endregion

        #region Properties
        public int Index
        {
            get { return index; }
        }
        public int StartIndex
        {
            get { return startIndex; }
        }
        public int EndIndex
        {
            get { return endIndex; }
        }
        #endregion properties

        #region Constructor
        /// <summary>
        /// Stores the location of an individual glyph for a character that exists within a ttf file.
        /// </summary>
        /// <param name="index">Index of a glyph</param>
        /// <param name="startIndex">The start Index.</param>
        /// <param name="endIndex">The End Index.</param>
        public AGlyph(int index, int startIndex, int endIndex)
        {
            this.index = index;
            this.startIndex = startIndex;
            this.endIndex = endIndex;
        }
        #endregion
    }
}
