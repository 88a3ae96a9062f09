/*
 * Opens a DWG file or stream with a BinaryReader and reads only its first six bytes into a local
 * character array; no shapes are added to the document. ReadFile calls ReadAndPostProcess, which
 * checks the target document, runs ReadDwgFile and closes the reader. A read that doesn't throw
 * therefore returns true. ConvertByteValueToInt assembles little-endian integers from a byte
 * buffer.
 */
namespace Ixtador.Conversion.Files.Readers
{
    using System;
    using System.IO;

    using Ixtador.Conversion.Files.Misc;

    [FileConversionComponent(ConversionType.Read, typeof(DwgReader), "DWG")]
    public class DwgReader : FileReader, IDisposable
    {
        private BinaryReader binaryReader;
        private bool isDisposed;

        public DwgReader()
        {
        }

        protected override bool ReadFile(Stream stream)
        {
            bool flag = false;

            try
            {
                this.binaryReader = new BinaryReader(stream);
                
                flag = this.ReadAndPostProcess();
                stream.Close();
            }
            catch (IOException)
            {
                throw;
            }

            return flag;
        }

        protected override bool ReadFile(string filePath)
        {
            bool flag = false;

            if (File.Exists(filePath))
            {
                try
                {
                    Stream fileStream = null;

                    try
                    {
                        // FileMode.Open throws if the file is gone after the Exists check; the
                        // finally block closes the stream even when reading throws.
                        fileStream = new FileStream(filePath, FileMode.Open);
                        this.binaryReader = new BinaryReader(fileStream);

                        flag = this.ReadAndPostProcess();
                    }
                    finally
                    {
                        if (fileStream != null)
                        {
                            fileStream.Close();
                        }
                    }
                }
                catch (IOException)
                {
                    throw;
                }
            }
            else
            {
                throw new FileReadingException("FileNotFound");
            }

            return flag;
        }

        protected override void OnAfterPreprocessedData()
        {
            base.OnAfterPreprocessedData();
        }

        protected override void OnAfterPostProcessedData()
        {
            base.OnAfterPostProcessedData();
        }

        private bool ReadAndPostProcess()
        {
            bool flag = true;

            if (this.DocumentOfShapes != null)
            {
                try
                {
                    this.ReadDwgFile();
                    flag = true;
                }
                catch (FileReadingException)
                {
                    throw;
                }
            }
            else
            {
                // A null DocumentOfShapes throws instead of returning false.
                throw new FileReadingException("DwgFileShapes");
            }

            if (this.binaryReader != null)
            {
                this.binaryReader.Close();
            }

            return flag;
        }

        private void ReadDwgFile()
        {
            this.ReadDwgSection();
        }

        private void ReadDwgSection()
        {
            byte[] buff = new byte[6];
            char[] id = new char[6];
            int counter = 0;
            // If fewer than six bytes are available, the unread positions of buff stay zero.
            int bytesRead = this.binaryReader.BaseStream.Read(buff, 0, 6);

            do
            {
                // Each byte becomes one char by its value, so 0x41 becomes 'A'.
                id[counter] = (char)buff[counter];
                counter++;
            }
            while (counter < 6);
        }

        protected static int ConvertByteValueToInt(byte[] buff, int start, int numberOfBytes)
        {
            // Bytes are read little-endian: the highest-addressed byte goes in first, and each
            // lower byte is shifted in below it. For bytes 0x34, 0x12 with start 0 and count 2,
            // result starts as 0x12 and then becomes 0x1234, which is 4660.
            int result = buff[start + numberOfBytes - 1];

            for (int i = start + numberOfBytes - 2; i >= start; i--)
            {
                result <<= 8;
                result |= buff[i];
            }

            // Two-byte values are sign-extended through short, so bytes 0xFF, 0xFF give -1 instead
            // of 65535. Four bytes fill the int directly, and other counts are not sign-extended.
            if (numberOfBytes == 2)
            {
                result = (short)result;
            }

            return result;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!this.isDisposed)
            {
                if (disposing)
                {
                    if (this.binaryReader != null)
                    {
                        ((IDisposable)this.binaryReader).Dispose();
                    }

                    if (this.binaryReader != null)
                    {
                        ((IDisposable)this.binaryReader).Dispose();
                    }
                }
            }

            this.isDisposed = true;
        }

        ~DwgReader()
        {
            this.Dispose(false);
        }
    }
}
