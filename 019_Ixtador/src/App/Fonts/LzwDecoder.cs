namespace App.Fonts
{
    using System;
    using System.IO;

    /// <summary>
    /// LZW filter
    /// </summary>
    internal sealed class LzwDecoder : IStreamConverter
    {
        /// <summary>
        /// End of data value.
        /// </summary>
        private const int EOD = 257;

        /// <summary>
        /// Clear signal.
        /// </summary>
        private const int CLEAR_SIGNAL = 256;

        /// <summary>
        /// String table of the decoder.
        /// </summary>
        private byte[][] magicTable;

        /// <summary>
        /// Current bits per symbol.
        /// </summary>
        private int BITS_PER_SYMBOL;

        /// <summary>
        /// Position of next free entry in the table.
        /// </summary>
        private int NEXT_FREE_POSIT;

        /// <summary>
        /// Byte we are now looking at.
        /// </summary>
        private int BYTE_POSITION;

        /// <summary>
        /// Bit we are now looking at within the current byte.
        /// </summary>
        private int BIT_POSITION;

        /// <summary>
        /// Encoded source data.
        /// </summary>
        private byte[] magicData;

        /// <summary>
        /// Initializes an instance of LzwDecoder
        /// </summary>
        public LzwDecoder()
        {
            // Initializes the table with 4096 entries
            this.magicTable = new byte[4096][];

            // sets the BITS_PER_SYMBOL to 9
            this.BITS_PER_SYMBOL = 9;

            // sets the NEXT_FREE_POSIT to 258
            this.NEXT_FREE_POSIT = 258;

            // Codes 0..255 map to single bytes, and 256 (clear) and 257 (end of data) have no
            // entries, so new entries start at 258.
            for (int num = 0; num < 256; num++)
            {
                // Initialize each single-byte entry of the magicTable
                this.magicTable[num] = new byte[1];
                this.magicTable[num][0] = (byte)num;
            }

            // sets the NEXT_FREE_POSIT to 258
            this.NEXT_FREE_POSIT = 258;
            // and sets BITS_PER_SYMBOL to 9
            this.BITS_PER_SYMBOL = 9;
        }

        /// <summary>
        /// Restores the current symbols length to 9-bit length and  NEXT_FREE_POSIT to 258
        /// </summary>
        private void ClearTable()
        {
            // set the NEXT_FREE_POSIT to 258
            this.NEXT_FREE_POSIT = 258;

            // set the BITS_PER_SYMBOL to 9
            this.BITS_PER_SYMBOL = 9;
        }

        /// <summary>
        /// Get the following symbol from the data stream
        /// </summary>
        private int GetNextCode()
        {
            // Take the current BITS_PER_SYMBOL and make it the desired bits 
            int num = this.BITS_PER_SYMBOL;

            // Set the result equal to zero (0) 
            int num2 = 0;

            // Return -1 when the end of magicData is reached
            if (BYTE_POSITION >= this.magicData.Length - 1)
            {
                // -1 means the data ran out, and ConvertToStream treats this as an error. Empty
                // input returns -1 at once.
                return -1;
            }

            // Loop through the number of desired bits and continue to grab the desired target bits
            while (num > 0)
            {
                // create the con variable with the value of magicData at the index of BYTE_POSITION
                int num3 = this.magicData[BYTE_POSITION];

                // Number of bits left in the current byte
                int num4 = 8 - this.BIT_POSITION;

                // Check if num4 is greater that num (bitsToGet)
                if (num4 > num)
                {
                    // if true then take num (bitsToGet) and apply it to num4
                    num4 = num;
                }

                // Extract the bits and add them to the result
                num2 |= (num3 >> (8 - this.BIT_POSITION - num4) & 255 >> (8 - num4)) << (num - num4);

                // Take num and subtract num4 and bit this back to num 
                num -= num4;

                // Increment BIT_POSITION with num4 
                this.BIT_POSITION += num4;

                // Checks if BIT_POSITION is greater than or equal to 8
                if (this.BIT_POSITION >= 8)
                {
                    // Take BIT_POSITION and make it equal to zero (0)
                    this.BIT_POSITION = 0;

                    // Increment BYTE_POSITION by 1
                    BYTE_POSITION++;
                }
            }

            // Return the value 
            return num2;
        }

        /// <summary>
        /// LZW Decoder
        /// </summary>
        public MemoryStream ConvertToStream(byte[] b)
        {
            // The output stream is closed by the finally block only when decoding throws before
            // the handover.
            MemoryStream memoryStream = null;
            MemoryStream memoryStream2 = null;
            try
            {
                // Initializes a new instance of the IO.MemoryStream class without specifying a memory space
                memoryStream = new MemoryStream();

                // Set the source equal to magicData
                this.magicData = b;
                // The bit reader is reset on every call, so the same instance can decode several
                // inputs.
                this.BYTE_POSITION = 0;
                this.BIT_POSITION = 0;
                // Only the counters are reset; old entries above 257 remain until they are
                // overwritten.
                this.ClearTable();

                // Treating the previous code as a clear signal makes the first real code write its
                // entry without adding a table entry.
                int cCode = CLEAR_SIGNAL;

                // The loop ends only at the end-of-data code or by throwing.
                while (true)
                {
                    // Initializes a opCode and equals cCode
                    int opCode = cCode;

                    // Grabs the next code and passes it to cCode
                    cCode = this.GetNextCode();

                    if (cCode == -1)
                    {
                        // Input that ends before an end-of-data code is rejected rather than
                        // returned partly decoded.
                        throw new Ixtador.Conversion.Files.Readers.FileReadingException("Error Decoding LZW");
                    }
                    else if (cCode == EOD)
                    {
                        // Bytes after the end-of-data code are never read.
                        break;
                    }
                    else if (cCode == CLEAR_SIGNAL)
                    {
                        // Clear the table and restore to defaults inside method ClearTable
                        this.ClearTable();
                    }
                    else if (cCode > this.NEXT_FREE_POSIT || (cCode == this.NEXT_FREE_POSIT && opCode == CLEAR_SIGNAL))
                    {
                        // The code refers to a table entry that has not been defined yet
                        throw new Ixtador.Conversion.Files.Readers.FileReadingException("Error Decoding LZW");
                    }
                    else if (opCode == CLEAR_SIGNAL)
                    {
                        // Takes the magicTable as an index of cCode and  writes it to the current memory stream
                        memoryStream.Write(this.magicTable[cCode], 0, this.magicTable[cCode].Length);
                    }
                    else
                    {
                        // Checks the cCode is less than  NEXT_FREE_POSIT
                        if (cCode < this.NEXT_FREE_POSIT)
                        {
                            // Take magicTable as an index of cCode and then write the data 
                            memoryStream.Write(this.magicTable[cCode], 0, this.magicTable[cCode].Length);

                            // New table entry
                            byte[] array = new byte[this.magicTable[opCode].Length + 1];

                            // Copies array elements and sets the range of the elements
                            Array.Copy(this.magicTable[opCode], 0, array, 0, this.magicTable[opCode].Length);

                            // Appends the first byte of the entry at cCode
                            array[this.magicTable[opCode].Length] = this.magicTable[cCode][0];

                            // Stores the new entry in the magicTable at index NEXT_FREE_POSIT and moves to the next position, as long as the table is not full
                            if (this.NEXT_FREE_POSIT < this.magicTable.Length)
                            {
                                // When the table holds 4096 entries, no more are stored. After
                                // each new entry, the width grows once NEXT_FREE_POSIT reaches one
                                // below a power of two, e.g. at 511 it becomes 10 bits, up to a
                                // maximum of 12.
                                this.magicTable[this.NEXT_FREE_POSIT++] = array;
                            }
                        }
                        else
                        {
                            // This branch handles a code equal to the next free slot: its entry is
                            // the previous entry plus that entry's own first byte, e.g. "ab"
                            // becomes "aba".
                            byte[] array2 = new byte[this.magicTable[opCode].Length + 1];

                            // Copies array elements and sets the range of the elements
                            Array.Copy(this.magicTable[opCode], 0, array2, 0, this.magicTable[opCode].Length);

                            // Appends the first byte of the new entry itself
                            array2[this.magicTable[opCode].Length] = array2[0];

                            // Writes a block of bytes to the current memory stream using data read from the buffer source.
                            memoryStream.Write(array2, 0, array2.Length);

                            // Stores the new entry in the magicTable at index NEXT_FREE_POSIT and moves to the next position
                            this.magicTable[this.NEXT_FREE_POSIT++] = array2;
                        }

                        // check if this.NEXT_FREE_POSIT is greater than the bouns of the table 
                        if (this.NEXT_FREE_POSIT >= (1 << this.BITS_PER_SYMBOL) - 1)
                        {
                            // Checks if BITS_PER_SYMBOL is smaller than 12
                            if (this.BITS_PER_SYMBOL < 12)
                            {
                                // Takes value of BITS_PER_SYMBOL and increments it by 1
                                this.BITS_PER_SYMBOL++;
                            }
                        }
                    }
                }
                // Ownership passes to the caller, so the finally block skips the returned stream.
                memoryStream2 = memoryStream;
                memoryStream = null;
            }
            finally
            {
                // Close memoryStream
                if (memoryStream != null)
                {
                    memoryStream.Close();
                }
            }
            // The stream is returned positioned at its end.
            return memoryStream2;
        }
    }
}
