namespace App.Fonts
{
    using Ixtador.Conversion.Files.Readers.PS.Pdf.Fonts.TtfTables;
    using System.IO;

    /// <summary>
    /// CCITTFAX filter.
    /// </summary>
    internal sealed class CcittFaxDecoder : IStreamConverter
    {
        /// <summary>
        /// Initializes an instance of CcittFaxDecoder
        /// </summary>
        public CcittFaxDecoder()
        {
        }

        /// <summary>
        /// CCITTFAX Decoder
        /// </summary>
        public MemoryStream ConvertToStream(byte[] b)
        {
            // The image geometry comes from InlineImage, not from the input bytes, so it must be
            // set before this call. Columns is the row width in pixels.
            int sourcePointerBits = InlineImage.Columns;
            int sourcePointer = InlineImage.Rows;
            int height = InlineImage.Height;
            int kVal = InlineImage.Kvalue;
            // rowWidthBits ends up as the whole output size in bytes, with each row padded to
            // whole bytes. For example, 10 columns give 2 bytes per row, and 8 rows give 16 bytes.
            int rowWidthBits = 0;
            // No T4 options are ever set, so the 2D and T6 decoders always receive 0.
            long tiffT4Options = 0;

            MemoryStream memoryStream = null;
            MemoryStream memoryStream2 = null;

            try
            {
                // Initializes a new instance of the IO.MemoryStream class without specifying a memory space
                memoryStream = new MemoryStream();

                // Checks that rows and height is greater than 0 (this takes the minimum value of them)
                if (sourcePointer > 0 && height > 0)
                {
                    // When both counts are positive the smaller wins, e.g. Rows 100 and Height 80
                    // decode 80 rows.
                    sourcePointer = System.Math.Min(sourcePointer, height);
                }
                else
                {
                    // Otherwise the larger is used, e.g. Rows 0 and Height 50 give 50. A negative
                    // result makes the array allocation below throw.
                    sourcePointer = System.Math.Max(sourcePointer, height);
                }

                // Calculates the size of the decompressed data in bytes
                rowWidthBits = ((sourcePointerBits + 7) / 8) * sourcePointer;

                // Initializes a dewCompressedData array 
                byte[] deCompressedData = new byte[rowWidthBits];

                // Initializes an instance of TIFFFaxDecoder 
                Ixtador.Conversion.Files.Readers.PS.Pdf.Filters.TIFFFaxDecoder decoder = new Ixtador.Conversion.Files.Readers.PS.Pdf.Filters.TIFFFaxDecoder(1, sourcePointerBits, sourcePointer);

                // K selects the scheme: 0 for pure 1D, positive for mixed 1D/2D, negative for T6.
                if (kVal == 0)
                {
                    // Run the decoder on  1D 
                    decoder.Decode1D(deCompressedData, b, 0, sourcePointer);
                }
                else if (kVal > 0)
                {
                    // Run the decode on 2D encoded data
                    decoder.Decode2D(deCompressedData, b, 0, sourcePointer, tiffT4Options);
                }
                else if (kVal < 0)
                {
                    // Run the decode on 2D encoded data
                    decoder.DecodeT6(deCompressedData, b, 0, sourcePointer, tiffT4Options);
                }

                // The full buffer is written even if the decoder fills fewer rows; untouched bytes
                // remain zero.
                memoryStream.Write(deCompressedData, 0, deCompressedData.Length);

                // Ownership moves to the caller, so the finally block leaves the returned stream
                // open.
                memoryStream2 = memoryStream;
                memoryStream = null;
            }
            finally
            {
                // Closes memoryStream
                if (memoryStream != null)
                {
                    memoryStream.Close();
                }
            }
            return memoryStream2;
        }
    }
}
