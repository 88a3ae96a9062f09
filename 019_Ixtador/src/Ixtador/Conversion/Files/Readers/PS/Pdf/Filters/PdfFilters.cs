using System.IO;
using App.Fonts;

namespace Ixtador.Conversion.Files.Readers.PS.Pdf.Filters
{
    /// <summary>
    /// ASCIIHexDecode: pairs of hexadecimal digits give one byte each; white space is skipped, '>'
    /// ends the data and a lone last digit is read as if followed by 0.
    /// </summary>
    internal sealed class AsciiHexDecode : IPdfFilter
    {
        public MemoryStream Decode(byte[] dataArray)
        {
            MemoryStream decoded = new MemoryStream();
            int high = -1;
            foreach (byte b in dataArray)
            {
                if (b == '>')
                {
                    break;
                }

                int digit = HexValue(b);
                if (digit < 0)
                {
                    continue;
                }

                if (high < 0)
                {
                    high = digit;
                }
                else
                {
                    decoded.WriteByte((byte)((high << 4) | digit));
                    high = -1;
                }
            }

            if (high >= 0)
            {
                decoded.WriteByte((byte)(high << 4));
            }

            return decoded;
        }

        private static int HexValue(byte b)
        {
            if (b >= '0' && b <= '9') return b - '0';
            if (b >= 'a' && b <= 'f') return b - 'a' + 10;
            if (b >= 'A' && b <= 'F') return b - 'A' + 10;
            return -1;
        }
    }

    /// <summary>
    /// ASCII85Decode, done by the part's ASCII85 decoder.
    /// </summary>
    internal sealed class Ascii85Decode : IPdfFilter
    {
        public MemoryStream Decode(byte[] dataArray)
        {
            return new Ascii85Decoder().ConvertToStream(dataArray);
        }
    }

    /// <summary>
    /// LZWDecode, done by the part's LZW decoder.
    /// </summary>
    internal sealed class LzwDecode : IPdfFilter
    {
        public MemoryStream Decode(byte[] dataArray)
        {
            return new LzwDecoder().ConvertToStream(dataArray);
        }
    }

    /// <summary>
    /// FlateDecode, done by the part's flate decoder.
    /// </summary>
    internal sealed class FlateDecode : IPdfFilter
    {
        public MemoryStream Decode(byte[] dataArray)
        {
            return new FlateDecoder().ConvertToStream(dataArray);
        }
    }
}
