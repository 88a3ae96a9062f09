namespace Ixtador.Conversion.Files.Readers.Metafile
{

    /// <summary>
    /// enumeration for describing object types that are being in use
    /// </summary>
    /// <remarks>currently not all object types are supported</remarks>
    internal enum ObjectType
    {
        /// <summary>
        /// no object specified
        /// </summary>
        None = 0,

        /// <summary>
        /// pen type
        /// </summary>
        Pen,

        /// <summary>
        /// font type
        /// </summary>
        Font,

        /// <summary>
        /// brush type
        /// </summary>
        Brush,

        /// <summary>
        /// palette type
        /// </summary>
        Palette,

        /// <summary>
        /// region type
        /// </summary>
        Region,

        /// <summary>
        /// color space
        /// </summary>
        ColorSpace
    }

}
