namespace Ixtador.Conversion.Files.Readers.Metafile
{

    /// <summary>
    /// describes  file type to be parsed
    /// </summary>    
    internal enum FileType
    {
        /// <summary>
        /// standard metafile format
        /// </summary>
        Standard,

        /// <summary>
        /// placeable windows metafile
        /// </summary>
        Placeable,

        /// <summary>
        /// clipboard windows metafile
        /// </summary>
        Clipboard,

        /// <summary>
        /// enhanced metafile format
        /// </summary>
        Enhanced,

        /// <summary>
        /// any other format
        /// </summary>
        Unknown
    }
}
