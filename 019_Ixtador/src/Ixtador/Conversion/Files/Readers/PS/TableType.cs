namespace Ixtador.Conversion.Files.Readers.PS
{
    /// <summary>
    /// Tables of a TrueType font file; the value indexes the reader's table offsets.
    /// </summary>
    public enum TableType
    {
        Cmap,
        Glyf,
        Head,
        Hhea,
        Hmtx,
        Loca,
        Mapx,
        Post
    }
}
