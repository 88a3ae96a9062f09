namespace Ixtador.Conversion.Files.Readers
{
    /// <summary>
    /// format of the drill file
    /// </summary>
    internal enum FileFormat
    {
        /// <summary>
        /// format 1
        /// </summary>
        Format1,

        /// <summary>
        /// format 2
        /// </summary>
        Format2
    }
}
