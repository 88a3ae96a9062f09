using System.Collections.Generic;

namespace Ixtador.Conversion.Files.Readers.PS.Pdf.Filters
{
    /// <summary>
    /// Decodes CCITT fax data (ITU-T T.4 one- and two-dimensional coding, T.6 coding) into a
    /// bitmap of one bit per pixel, rows of (width + 7) / 8 bytes, the leftmost pixel in the
    /// highest bit and black pixels set.
    /// </summary>
    internal sealed class TIFFFaxDecoder
    {
        private const int White = 0;
        private const int Black = 1;

        private static readonly Dictionary<string, int> WhiteCodes = new Dictionary<string, int>();
        private static readonly Dictionary<string, int> BlackCodes = new Dictionary<string, int>();

        private readonly int fillOrder;
        private readonly int width;
        private byte[] data;
        private int bitPosition;

        static TIFFFaxDecoder()
        {
            string[] whiteTerminating =
            {
                "00110101", "000111", "0111", "1000", "1011", "1100", "1110", "1111", "10011", "10100",
                "00111", "01000", "001000", "000011", "110100", "110101", "101010", "101011", "0100111", "0001100",
                "0001000", "0010111", "0000011", "0000100", "0101000", "0101011", "0010011", "0100100", "0011000", "00000010",
                "00000011", "00011010", "00011011", "00010010", "00010011", "00010100", "00010101", "00010110", "00010111", "00101000",
                "00101001", "00101010", "00101011", "00101100", "00101101", "00000100", "00000101", "00001010", "00001011", "01010010",
                "01010011", "01010100", "01010101", "00100100", "00100101", "01011000", "01011001", "01011010", "01011011", "01001010",
                "01001011", "00110010", "00110011", "00110100"
            };
            string[] whiteMakeup =
            {
                "11011", "10010", "010111", "0110111", "00110110", "00110111", "01100100", "01100101", "01101000", "01100111",
                "011001100", "011001101", "011010010", "011010011", "011010100", "011010101", "011010110", "011010111", "011011000", "011011001",
                "011011010", "011011011", "010011000", "010011001", "010011010", "011000", "010011011"
            };
            string[] blackTerminating =
            {
                "0000110111", "010", "11", "10", "011", "0011", "0010", "00011", "000101", "000100",
                "0000100", "0000101", "0000111", "00000100", "00000111", "000011000", "0000010111", "0000011000", "0000001000", "00001100111",
                "00001101000", "00001101100", "00000110111", "00000101000", "00000010111", "00000011000", "000011001010", "000011001011", "000011001100", "000011001101",
                "000001101000", "000001101001", "000001101010", "000001101011", "000011010010", "000011010011", "000011010100", "000011010101", "000011010110", "000011010111",
                "000001101100", "000001101101", "000011011010", "000011011011", "000001010100", "000001010101", "000001010110", "000001010111", "000001100100", "000001100101",
                "000001010010", "000001010011", "000000100100", "000000110111", "000000111000", "000000100111", "000000101000", "000001011000", "000001011001", "000000101011",
                "000000101100", "000001011010", "000001100110", "000001100111"
            };
            string[] blackMakeup =
            {
                "0000001111", "000011001000", "000011001001", "000001011011", "000000110011", "000000110100", "000000110101", "0000001101100", "0000001101101", "0000001001010",
                "0000001001011", "0000001001100", "0000001001101", "0000001110010", "0000001110011", "0000001110100", "0000001110101", "0000001110110", "0000001110111", "0000001010010",
                "0000001010011", "0000001010100", "0000001010101", "0000001011010", "0000001011011", "0000001100100", "0000001100101"
            };
            string[] extendedMakeup =
            {
                "00000001000", "00000001100", "00000001101", "000000010010", "000000010011", "000000010100", "000000010101",
                "000000010110", "000000010111", "000000011100", "000000011101", "000000011110", "000000011111"
            };

            for (int i = 0; i < 64; i++)
            {
                WhiteCodes.Add(whiteTerminating[i], i);
                BlackCodes.Add(blackTerminating[i], i);
            }

            for (int i = 0; i < 27; i++)
            {
                WhiteCodes.Add(whiteMakeup[i], (i + 1) * 64);
                BlackCodes.Add(blackMakeup[i], (i + 1) * 64);
            }

            for (int i = 0; i < extendedMakeup.Length; i++)
            {
                WhiteCodes.Add(extendedMakeup[i], 1792 + (i * 64));
                BlackCodes.Add(extendedMakeup[i], 1792 + (i * 64));
            }
        }

        /// <summary>
        /// A decoder for rows of w pixels; fill order 1 reads each byte from its highest bit,
        /// fill order 2 from its lowest.
        /// </summary>
        public TIFFFaxDecoder(int fillOrder, int w, int h)
        {
            this.fillOrder = fillOrder;
            this.width = w;
        }

        /// <summary>
        /// Decodes rows coded one-dimensionally (modified Huffman).
        /// </summary>
        public void Decode1D(byte[] buffer, byte[] compData, int startX, int height)
        {
            this.Start(compData);
            for (int row = 0; row < height && !this.AtEnd(); row++)
            {
                this.SkipEndOfLines();
                this.WriteRow(buffer, row, this.DecodeRow1D());
            }
        }

        /// <summary>
        /// Decodes rows of T.4 two-dimensional coding: each row starts with a tag bit, 1 for a
        /// one-dimensionally coded row and 0 for a row coded against the row above.
        /// </summary>
        public void Decode2D(byte[] buffer, byte[] compData, int startX, int height, long tiffT4Options)
        {
            this.Start(compData);
            List<int> reference = new List<int>();
            for (int row = 0; row < height && !this.AtEnd(); row++)
            {
                this.SkipEndOfLines();
                List<int> changes = this.ReadBit() == 1 ? this.DecodeRow1D() : this.DecodeRow2D(reference);
                this.WriteRow(buffer, row, changes);
                reference = changes;
            }
        }

        /// <summary>
        /// Decodes rows of T.6 coding: every row coded against the row above, the first against a
        /// white row.
        /// </summary>
        public void DecodeT6(byte[] buffer, byte[] compData, int startX, int height, long tiffT6Options)
        {
            this.Start(compData);
            List<int> reference = new List<int>();
            for (int row = 0; row < height && !this.AtEnd(); row++)
            {
                List<int> changes = this.DecodeRow2D(reference);
                this.WriteRow(buffer, row, changes);
                reference = changes;
            }
        }

        private void Start(byte[] compData)
        {
            this.data = compData;
            this.bitPosition = 0;
        }

        private bool AtEnd()
        {
            return this.bitPosition >= this.data.Length * 8;
        }

        private int ReadBit()
        {
            if (this.AtEnd())
            {
                throw new FileReadingException("The fax data ends inside a row.");
            }

            int value = this.data[this.bitPosition >> 3];
            int bit = this.bitPosition & 7;
            this.bitPosition++;
            return this.fillOrder == 2 ? (value >> bit) & 1 : (value >> (7 - bit)) & 1;
        }

        /// <summary>
        /// Skips end-of-line codes (eleven or more zero bits and a one).
        /// </summary>
        private void SkipEndOfLines()
        {
            while (true)
            {
                int start = this.bitPosition;
                int zeros = 0;
                while (!this.AtEnd() && this.PeekBit() == 0)
                {
                    this.bitPosition++;
                    zeros++;
                }

                if (zeros >= 11 && !this.AtEnd())
                {
                    this.bitPosition++;
                }
                else
                {
                    this.bitPosition = start;
                    return;
                }
            }
        }

        private int PeekBit()
        {
            int value = this.data[this.bitPosition >> 3];
            int bit = this.bitPosition & 7;
            return this.fillOrder == 2 ? (value >> bit) & 1 : (value >> (7 - bit)) & 1;
        }

        /// <summary>
        /// Reads one run length: makeup codes followed by a terminating code.
        /// </summary>
        private int ReadRun(int color)
        {
            Dictionary<string, int> codes = color == White ? WhiteCodes : BlackCodes;
            int total = 0;
            while (true)
            {
                string code = string.Empty;
                int length;
                do
                {
                    code += this.ReadBit() == 1 ? "1" : "0";
                    if (code.Length > 13)
                    {
                        throw new FileReadingException("The fax data holds an unknown run code.");
                    }
                }
                while (!codes.TryGetValue(code, out length));

                total += length;
                if (length < 64)
                {
                    return total;
                }
            }
        }

        /// <summary>
        /// Decodes a one-dimensionally coded row into its changing elements.
        /// </summary>
        private List<int> DecodeRow1D()
        {
            List<int> changes = new List<int>();
            int position = 0;
            int color = White;
            while (position < this.width)
            {
                position += this.ReadRun(color);
                if (position < this.width)
                {
                    changes.Add(position);
                }

                color = 1 - color;
            }

            return changes;
        }

        /// <summary>
        /// Decodes a row coded against the reference row (pass, horizontal and vertical modes).
        /// </summary>
        private List<int> DecodeRow2D(List<int> reference)
        {
            List<int> changes = new List<int>();
            int a0 = -1;
            int color = White;
            while (a0 < this.width)
            {
                int b1Index = FindB1(reference, a0, color);
                int b1 = b1Index < reference.Count ? reference[b1Index] : this.width;
                int b2 = b1Index + 1 < reference.Count ? reference[b1Index + 1] : this.width;

                int offset;
                string mode = this.ReadMode(out offset);
                if (mode == "P")
                {
                    a0 = b2;
                }
                else if (mode == "H")
                {
                    int start = a0 < 0 ? 0 : a0;
                    int first = start + this.ReadRun(color);
                    int second = first + this.ReadRun(1 - color);
                    AddChange(changes, first, this.width);
                    AddChange(changes, second, this.width);
                    a0 = second;
                }
                else
                {
                    int a1 = b1 + offset;
                    AddChange(changes, a1, this.width);
                    a0 = a1;
                    color = 1 - color;
                }
            }

            return changes;
        }

        /// <summary>
        /// Reads a two-dimensional mode code: "P" (pass), "H" (horizontal) or "V" with the offset
        /// of a1 from b1.
        /// </summary>
        private string ReadMode(out int offset)
        {
            offset = 0;
            if (this.ReadBit() == 1)
            {
                return "V";
            }

            if (this.ReadBit() == 1)
            {
                // 011 is VR1, 010 is VL1
                offset = this.ReadBit() == 1 ? 1 : -1;
                return "V";
            }

            if (this.ReadBit() == 1)
            {
                return "H";
            }

            if (this.ReadBit() == 1)
            {
                return "P";
            }

            if (this.ReadBit() == 1)
            {
                // 000011 is VR2, 000010 is VL2
                offset = this.ReadBit() == 1 ? 2 : -2;
                return "V";
            }

            if (this.ReadBit() == 1)
            {
                // 0000011 is VR3, 0000010 is VL3
                offset = this.ReadBit() == 1 ? 3 : -3;
                return "V";
            }

            throw new FileReadingException("The fax data holds an unknown mode code.");
        }

        /// <summary>
        /// The first changing element of the reference row right of a0 whose new colour is the
        /// opposite of the current colour: changes at even places turn black, at odd places white.
        /// </summary>
        private static int FindB1(List<int> reference, int a0, int color)
        {
            int i = color == White ? 0 : 1;
            while (i < reference.Count && reference[i] <= a0)
            {
                i += 2;
            }

            return i;
        }

        private static void AddChange(List<int> changes, int position, int width)
        {
            if (position < width)
            {
                changes.Add(position);
            }
        }

        /// <summary>
        /// Sets the black pixels of a row: those from each even changing element to the next.
        /// </summary>
        private void WriteRow(byte[] buffer, int row, List<int> changes)
        {
            int rowBytes = (this.width + 7) / 8;
            int rowStart = row * rowBytes;
            for (int i = 0; i < changes.Count; i += 2)
            {
                int end = i + 1 < changes.Count ? changes[i + 1] : this.width;
                for (int x = changes[i]; x < end; x++)
                {
                    int index = rowStart + (x >> 3);
                    if (index < buffer.Length)
                    {
                        buffer[index] |= (byte)(0x80 >> (x & 7));
                    }
                }
            }
        }
    }
}
