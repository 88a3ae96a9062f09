using System.IO.Compression;

namespace App.Fonts
{
    using System.IO;

    /// <summary>
    /// Flate filter
    /// </summary>
    internal sealed class FlateDecoder : IStreamConverter
    {
        /// <summary>
        /// Initializes an instance of FlateDecoder
        /// </summary>
        public FlateDecoder()
        {
        }

        /// <summary>
        /// Flate Decoder
        /// </summary>
        public MemoryStream ConvertToStream(byte[] b)
        {
            // memoryStream holds the compressed copy and is always closed. memoryStream2 collects
            // the output and is closed only if decoding fails.
            MemoryStream memoryStream = null;
            MemoryStream memoryStream2 = null;
            MemoryStream memoryStream3 = null;
            try
            {
                // Initializes a new instance of the IO.MemoryStream class without specifying a memory space
                memoryStream = new MemoryStream();
                // The first two input bytes are skipped below because DeflateStream reads raw
                // deflate data without the two-byte zlib header. Input shorter than two bytes
                // makes that write throw.
                memoryStream2 = new MemoryStream();

                // Writes a block of bytes to the current memory stream using data read from the buffer source.
                memoryStream.Write(b, 2,b.Length - 2);

                // Run method Seek
                long num = memoryStream.Seek(0L, SeekOrigin.Begin);

                // Create a new Deflate stream and use Decompress as constructor variable 
                DeflateStream deflateStream = new DeflateStream(memoryStream, CompressionMode.Decompress, false);

                // Initializes a num2 and num3 
                int num2 = 0;
                int num3 = 0;

                // Reading stops only when Read returns 0, and a zero-length write at the end has
                // no effect.
                do
                {
                    // Initializes a buffer with a new array 
                    byte[] buffer = new byte[100];
                    // Up to 100 bytes are read, the count is assigned to num3
                    num3 = deflateStream.Read(buffer, 0, buffer.Length);

                    // Accumulate the byte count found 
                    num2 += num3;

                    // Writes a block of bytes to the current memory stream using data read from the buffer source.
                    memoryStream2.Write(buffer, 0, num3);

                } while (num3 > 0);

                // Hands the decompressed stream over to the caller
                memoryStream3 = memoryStream2;
                // Nulling the local keeps the finally block from closing the returned stream.
                memoryStream2 = null;
            }
            finally
            {
                // Closes the current Streamer
                if (memoryStream != null)
                {
                    memoryStream.Close();
                }
                if (memoryStream2 != null)
                {
                    memoryStream2.Close();
                }
            }
            // The returned stream is positioned at its end, so the caller must seek before
            // reading.
            return memoryStream3;
        }
    }
}
