namespace App.Fonts
{
    using System.IO;

    /// <summary>
    /// Filter for encodings that are not supported
    /// </summary>
    internal sealed class UnsupportedFilter : IStreamConverter
    {
        /// <summary>
        /// Initializes an instance of UnsupportedFilter
        /// </summary>
        public UnsupportedFilter()
        {
        }

        /// <summary>
        /// Always fails, the encoding cannot be decoded
        /// </summary>
        public MemoryStream ConvertToStream(byte[] b)
        {
            // Every call fails with a FileReadingException, so selecting this filter always aborts
            // reading the stream.
            throw new Ixtador.Conversion.Files.Readers.FileReadingException(StringTable.A(8358));
        }
    }
}
