/*
 * Reads or writes values on a stream in a binary layout, in one direction chosen at construction.
 * Objects implementing IArchiveSerialization are handed the archive and make the Write or Read
 * calls themselves, so the order of those calls sets the format. Numbers are written by
 * BinaryWriter and read back through BitConverter from the same byte counts, while strings and
 * chars are read in a length- and marker-prefixed form that Read(out string) and Read(out char)
 * decode together.
 */
using System;
using System.Linq;
using System.Text;
using System.Xaml;
using System.IO;

namespace WinMarkProConverter
{
    public class Archive
    {
        /// <summary>
        /// Read(out char) sets this to false when the 16-bit value it reads is below 256.
        /// </summary>
        public bool isUnicodeFile = false;
        protected BinaryWriter writer;
        protected BinaryReader reader;
        protected ArchiveOp op;

        /// <summary>
        /// Only one stream wrapper is created: load gets a reader, any other op a writer. The other
        /// field stays null, so Read calls need a load archive and Write calls a non-load one, or
        /// they throw NullReferenceException.
        /// </summary>
        public Archive(Stream _stream, ArchiveOp _op)
        {
            this.op = _op;
            if (_op == ArchiveOp.load) this.reader = new BinaryReader(_stream);
            else this.writer = new BinaryWriter(_stream);
        }

        /// <summary>
        /// True only for ArchiveOp.store.
        /// </summary>
        public bool IsStoring()
        {
            if (this.op == ArchiveOp.store)
            {
                return true;
            }
            return false;
        }

        public void Serialize(IArchiveSerialization obj)
        {
            obj.Serialize(this);
        }

        public void Write(char ch)
        {
            // Convert.ToInt16 throws OverflowException for chars above U+7FFF; other chars go out
            // as two bytes.
            this.writer.Write(Convert.ToInt16(ch));
        }

        public void Write(UInt16 n)
        {
            this.writer.Write(n);
        }

        public void Write(Int16 n)
        {
            this.writer.Write(n);
        }

        public void Write(UInt32 n)
        {
            this.writer.Write(n);
        }

        public void Write(Int32 n)
        {
            this.writer.Write(n);
        }

        public void Write(UInt64 n)
        {
            this.writer.Write(n);
        }

        public void Write(Int64 n)
        {
            this.writer.Write(n);
        }

        public void Write(Single d)
        {
            this.writer.Write(d);
        }

        public void Write(Double d)
        {
            this.writer.Write(d);
        }

        public void Write(Decimal d)
        {
            // ToOACurrency scales by 10,000 into an Int64, so 1.5m becomes 15000 and digits past
            // four decimal places are rounded; Read(out Decimal) reverses the scaling.
            Int64 oACurrency = Decimal.ToOACurrency(d);
            this.writer.Write(oACurrency);
        }

        public void Write(DateTime dt)
        {
            // ToBinary keeps the DateTime's Kind along with its ticks, and Read(out DateTime)
            // restores both with FromBinary.
            this.writer.Write(dt.ToBinary());
        }

        public void Write(bool b)
        {
            this.writer.Write(b);
        }

        public void Write(string s)
        {
            // A four-byte character count precedes the characters, which the writer encodes with
            // its own encoding; with the default UTF-8, "é" writes count 1 followed by two bytes.
            this.writer.Write(Convert.ToInt32(s.Length));
            this.writer.Write(s.ToCharArray());
        }

        public void Write(Guid guid)
        {
            byte[] byteArray = guid.ToByteArray();
            // Writes the 16 raw bytes with no length prefix; Read(out Guid) reads exactly 16.
            this.Write(byteArray);
        }

        public void Write(byte[] buffer)
        {
            this.writer.Write(buffer);
        }

        public void Read(out string str)
        {
            int num = 0x118;
            // The first byte is the byte length unless it is 0xFE, in which case the length comes
            // from Read(out char). Example: a first byte of 0x05 reads five bytes and decodes them
            // as UTF-8.
            byte b = this.reader.ReadByte();
            if (b == 0xFE)
            {
                char ch;
                Read(out ch);
                num = Convert.ToInt32(ch);
            }
            else num = Convert.ToInt32(b);
            char[] chars = new char[num];
            byte[] bytes = this.reader.ReadBytes(num);

            chars = Encoding.UTF8.GetString(bytes).ToCharArray();
            StringBuilder b1 = new StringBuilder();
            b1.Append(chars);
            str = b1.ToString();
            // NUL characters anywhere in the decoded text are removed, not only trailing ones.
            str = str.Replace("\0", string.Empty);

        }

        public void Read(out UInt16 nUInt)
        {
            byte[] bytes = new byte[2];
            // Bytes the stream cannot supply stay zero, so a short read yields a partly zero
            // value; the same holds for each fixed-size Read below.
            int num = this.reader.Read(bytes, 0, 2);
            nUInt = BitConverter.ToUInt16(bytes, 0);
        }

        public void Read(out Int16 nInt)
        {
            byte[] bytes = new byte[2];
            int num = this.reader.Read(bytes, 0, 2);
            nInt = BitConverter.ToInt16(bytes, 0);
        }

        public void Read(out UInt32 nUInt)
        {
            byte[] bytes = new byte[4];
            int num = this.reader.Read(bytes, 0, 4);
            nUInt = BitConverter.ToUInt32(bytes, 0);
        }

        public void Read(out Int32 nInt)
        {
            byte[] bytes = new byte[4];
            int num = this.reader.Read(bytes, 0, 4);
            nInt = BitConverter.ToInt32(bytes, 0);
        }

        public void Read(out UInt64 nUInt)
        {
            byte[] bytes = new byte[8];
            int num = this.reader.Read(bytes, 0, 8);
            nUInt = BitConverter.ToUInt64(bytes, 0);
        }

        public void Read(out Int64 nInt)
        {
            byte[] bytes = new byte[8];
            int num = this.reader.Read(bytes, 0, 8);
            nInt = BitConverter.ToInt64(bytes, 0);
        }

        public void Read(out char ch)
        {
            Int16 _ch = 00;
            Read(out _ch);

            // A value of 256 or more is returned as that char. Otherwise one more byte is read, a
            // byte of 0xFF reads a further 16-bit value in its place, and the result is doubled.
            // Example: 0x0041 followed by byte 0x03 returns char 6.
            if (_ch < 256)
            {
                this.isUnicodeFile = false;
                _ch = this.reader.ReadByte();
                if (_ch == 0xFF)
                {
                    Read(out _ch);
                }
                _ch *= 2;
            }
            ch = Convert.ToChar(_ch);
        }

        public void Read(out Single d)
        {
            byte[] bytes = new byte[4];
            int num = this.reader.Read(bytes, 0, 4);
            d = BitConverter.ToSingle(bytes, 0);
        }

        public void Read(out Double d)
        {
            byte[] bytes = new byte[8];
            int num = this.reader.Read(bytes, 0, 8);
            d = BitConverter.ToDouble(bytes, 0);
        }

        public void Read(out Decimal d)
        {
            byte[] bytes = new byte[8];
            int num = this.reader.Read(bytes, 0, 8);
            Int64 num2 = BitConverter.ToInt64(bytes, 0);
            d = Decimal.FromOACurrency(num2);
        }

        public void Read(out DateTime dt)
        {
            Int64 num;
            this.Read(out num);
            dt = DateTime.FromBinary(num);
        }

        public void Read(out bool b)
        {
            byte[] bytes = new byte[1];
            int num = this.reader.Read(bytes, 0, 1);
            // BitConverter.ToBoolean gives true for any nonzero byte.
            b = BitConverter.ToBoolean(bytes, 0);
        }

        public void Read(out Guid guid)
        {
            byte[] buffer = new byte[0x10];
            this.Read(out buffer, 0x10);
            guid = new Guid(buffer);
        }

        /// <summary>
        /// The buffer is allocated here, so the array passed in by Read(out Guid) is replaced; a
        /// short stream leaves its tail zero.
        /// </summary>
        public void Read(out byte[] buffer, int bufferSize)
        {
            buffer = new byte[bufferSize];
            int count = this.reader.Read(buffer, 0, bufferSize);
        }
    }
}
