namespace App.Fonts
{
    using System;
    using System.IO;

    /// <summary>
    /// ASCII85 filter
    /// </summary>
    internal sealed class Ascii85Decoder : IStreamConverter
    {
        /// <summary>
        /// Initializes an instance of Ascii85Decoder
        /// </summary>
        public Ascii85Decoder()
        {
        }

        /// <summary>
        /// ASCII85 Decoder
        /// </summary>
        public MemoryStream ConvertToStream(byte[] b)
        {
            // The stream stays in memoryStream until it is handed over, so the finally block
            // closes it only when an exception stops decoding first.
            MemoryStream memoryStream = null;
            MemoryStream memoryStream2 = null;
            try
            {
                // Initializes a new instance of the IO.MemoryStream class without specifying a memory space
                memoryStream = new MemoryStream();

                // Charactercount counts the number of characters
                int characterCount = 0;

                // Buffer contains the numbers calculated from the character count
                int[] buffer = new int [5];

                // Loop through the sources array
                int i;
                // After the loop ends, characterCount holds the number of digits in an unfinished
                // last group (0 to 4).
                for (i = 0; i < b.Length; i++)
                {
                    // Bitwise AND operation on sourcePositionValue 
                    int sourcePositionValue = b[i] & 255;

                    // Only '!'..'u' (33..117), 'z' and '~' are processed; whitespace and any other
                    // byte are skipped silently.
                    if ((sourcePositionValue >= 33 && sourcePositionValue <= 117) || sourcePositionValue == 122 || sourcePositionValue == 126)
                    {
                        // '~' is taken as the start of the end marker, so any bytes after it are
                        // ignored.
                        if (sourcePositionValue == 126)
                        {
                            break;
                        }
                        else if (sourcePositionValue != 32)
                        {
                            // 'z' stands for four zero bytes only at the start of a group.
                            if (sourcePositionValue == 122 && characterCount == 0)
                            {
                                // A 'z' at the start of a group stands for four zero bytes
                                memoryStream.WriteByte(0);
                                memoryStream.WriteByte(0);
                                memoryStream.WriteByte(0);
                                memoryStream.WriteByte(0);
                            }
                            else
                            {
                                // Place the current value in sourcePosition  and increase the total the character count
                                buffer[characterCount] = sourcePositionValue - 33;
                                // Each digit is stored as its value 0..84.
                                characterCount++;
                                // When you reached 5 characters
                                if (characterCount == 5)
                                {
                                    // The count resets before the group is written, so the next
                                    // character starts a new group.
                                    characterCount = 0;

                                    // Calculate the group total 
                                    int groupTotal = 0;

                                    for (int s = 0; s < 5; s++)
                                    {
                                        // The digits are read big-endian in base 85, e.g. "!!!!#"
                                        // gives 0,0,0,0,2, so groupTotal is 2 and the bytes are 00
                                        // 00 00 02. Totals above int.MaxValue wrap, but the low 32
                                        // bits are still correct, and they are all that gets
                                        // written.
                                        groupTotal = (groupTotal * 85) + buffer[s];
                                    }
                                    // Writes the four bytes of the group to memoryStream 
                                    memoryStream.WriteByte((byte)(groupTotal >> 24));
                                    memoryStream.WriteByte((byte)(groupTotal >> 16));
                                    memoryStream.WriteByte((byte)(groupTotal >> 8));
                                    memoryStream.WriteByte((byte)groupTotal);
                                }
                            }
                        }
                    }
                }

                // Initializes value
                int value = 0;

                // A last group of n digits writes n-1 bytes, and a single leftover digit writes
                // nothing. The added constants are powers of 85 (614125 = 85^3, 7225 = 85^2)
                // standing in for the absent digits.
                if (characterCount == 2)
                {
                    value = (buffer[0] * 85 * 85 * 85 * 85) + (buffer[1] * 85 * 85 * 85) + 614125 + 7225 + 85;
                    memoryStream.WriteByte((byte)(value >> 24));
                }
                else if (characterCount == 3)
                {
                    value = (buffer[0] * 85 * 85 * 85 * 85) + (buffer[1] * 85 * 85 * 85) + (buffer[2] * 85 * 85) + 7225 + 85;
                    memoryStream.WriteByte((byte)(value >> 24));
                    memoryStream.WriteByte((byte)(value >> 16));
                }
                else if (characterCount == 4)
                {
                    value = (buffer[0] * 85 * 85 * 85 * 85) + (buffer[1] * 85 * 85 * 85) + (buffer[2] * 85 * 85) + buffer[3] * 85 + 85;
                    memoryStream.WriteByte((byte)(value >> 24));
                    memoryStream.WriteByte((byte)(value >> 16));
                    memoryStream.WriteByte((byte)(value >> 8));
                }
                // Hands the stream to the caller and nulls the local, so the finally block does
                // not close the returned stream.
                memoryStream2 = memoryStream;
                memoryStream = null;
            }
            finally
            {
                // Closes the memory stream
                if (memoryStream != null)
                {
                    memoryStream.Close();
                }
            }
            // The returned stream's position is at its end, so the caller must seek to 0 before
            // reading.
            return memoryStream2;
        }
    }
}
