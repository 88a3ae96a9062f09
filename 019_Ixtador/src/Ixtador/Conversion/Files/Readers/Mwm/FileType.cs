namespace Ixtador.Conversion.Files.Readers.Mwm
{

    /// <summary>
    /// describes  file type to be parsed
    /// </summary>    
    internal enum FileType
    {
        /// <summary>
        /// standard mwm file format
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
        /// enhanced mwm file format
        /// </summary>
        Enhanced,

        /// <summary>
        /// any other format
        /// </summary>
        Unknown
    }
}
