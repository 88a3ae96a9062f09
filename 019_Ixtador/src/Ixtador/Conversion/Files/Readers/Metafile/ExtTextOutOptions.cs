namespace Ixtador.Conversion.Files.Readers.Metafile
{

    /// <summary>
    /// Describes how an extended text out should be done
    /// Note: these values not are equal to Win32 ETO Options (which can be combined), see MSDN
    /// </summary>
    internal enum ExtTextOutOptions
    {
        /// <summary>
        /// write text using defined text color and fill opaque rectangle for behind it
        /// </summary>
        EtoOpaque = 0x0002,

        /// <summary>
        /// clip the text within the rectangle
        /// </summary>
        EtoClipped = 0x0004,

        /// <summary>
        /// read as glpyh index
        /// </summary>
        EtoGlypthIndex = 0x0010,

        /// <summary>
        /// RTL reading mode
        /// </summary>
        EtoRtlReading = 0x0080,

        /// <summary>
        /// parse neumaric characters with locale numbers
        /// </summary>
        EtoNeumaricsLocal = 0x0400,

        /// <summary>
        /// parse neumaric characters with latin numbers
        /// </summary>
        EtoNeumaricsLatin = 0x0800,

        /// <summary>        
        /// this is an accepted value for ETO Options, just for denote
        /// that text will not be shown and it will be used for calculation
        /// for logical bounding boxes, defined in bounding rectangle
        /// </summary>
        EtoPdy = 0x2000
    }
}
