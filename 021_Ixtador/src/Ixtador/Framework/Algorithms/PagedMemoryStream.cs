/*
 * Keeps a growable, seekable byte stream in memory as a list of fixed-size pages (4096 bytes by
 * default) instead of one contiguous array. Writes allocate pages on demand through
 * _MakePageForPosition and push length forward when they pass it, while reads are clamped to
 * length. Both split a request across pages by turning the absolute position into a page number
 * and an offset within that page. Position and length are held as int, and GetDataChunks copies
 * the data out page by page, with the last chunk trimmed to length.
 */
using System;
using System.Collections.Generic;
using System.IO;


namespace Ixtador.Framework.Algorithms
{
    public class PagedMemoryStream : Stream
    {
        /// <summary>
        /// Bytes per page, fixed at construction.
        /// </summary>
        private int pageSize;

        private List<byte[]> pages;

        /// <summary>
        /// Count of bytes considered written; the allocated page space can be larger.
        /// </summary>
        private int length;

        private int position;

        public PagedMemoryStream()
            : this(pageSize: 4096)
        {
        }

        public PagedMemoryStream(int pageSize)
        {
            this.pageSize = pageSize;

            this.pages = new List<byte[]>();
        }

        public override bool CanRead
        {
            get { return true; }
        }

        public override bool CanSeek
        {
            get { return true; }
        }

        public override bool CanWrite
        {
            get { return true; }
        }

        /// <summary>
        /// Adds zeroed pages until byte index position lies inside allocated space. With pageSize
        /// 4096 and position 4096, one page is not enough, so a second page is added.
        /// </summary>
        private void _MakePageForPosition(int position)
        {
            if (pageSize * pages.Count <= position)
            {
                while (pageSize * pages.Count <= position)
                {
                    pages.Add(new byte[pageSize]);
                }
            }
        }

        /// <summary>
        /// Nothing to flush: all data lives in the page arrays.
        /// </summary>
        public override void Flush()
        {
        }

        public override long Length
        {
            get { return length; }
        }

        public override long Position
        {
            get { return position; }
            // The value is cast to int to match the int position field.
            set { position = (int)value; }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (length == 0)
            {
                return 0;
            }

            // Clamps to the bytes left before length, so a position at or past length yields 0.
            if (count + position > length)
            {
                count = Math.Max(0, length - position);
            }

            for (int i = 0; i < count;)
            {
                var currentPositionAbsolute = position + i;
                var currentPosition = currentPositionAbsolute / pageSize;

                var listBytes = pages[currentPosition];

                // iMax is where this request ends within the current page, capped at the page end.
                // With pageSize 4096, position 4000 and count 200, page 0 copies offsets 4000 to
                // 4095 (96 bytes); page 1 then gets iMax = min(4096, 4200 - 4096) = 104 and copies
                // 104 more.
                var iMax = Math.Min(pageSize, position + count - currentPosition * pageSize);

                for (int j = currentPositionAbsolute % pageSize; j < iMax; j = j + 1, ++i)
                {
                    buffer[offset + i] = listBytes[j];
                }
            }

            position = position + count;

            return count;
        }

        public override int ReadByte()
        {
            // Returns -1 at or past length, which is the Stream end-of-data value.
            if (position > length - 1)
            {
                return -1;
            }

            var currentPosition = position / pageSize;

            var read = pages[currentPosition][position % pageSize];

            position = position + 1;

            return read;
        }

        public override void WriteByte(byte value)
        {
            // Allocates the page for this byte first, so writing past length or after a forward
            // seek works, and any skipped bytes stay zero.
            _MakePageForPosition(position);

            var currentPosition = position / pageSize;

            pages[currentPosition][position % pageSize] = value;

            position = position + 1;

            if (length < position)
            {
                length = position;
            }
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    position = (int)offset;
                    break;

                case SeekOrigin.Current:
                    position = position + (int)offset;
                    break;

                case SeekOrigin.End:
                    // Here End is taken as one past the last byte (length).
                    position = length + (int)offset;
                    break;
            }

            return position;
        }

        public override void SetLength(long value)
        {
            // Only grows page space; pages lying above a smaller length are kept.
            _MakePageForPosition((int)value);

            length = (int)value;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // Covers index position + count, one past the last written byte, so a write that ends
            // exactly on a page boundary also allocates the following page.
            _MakePageForPosition(position + count);

            for (int i = 0; i < count;)
            {
                var currentPositionAbsolute = position + i;
                var currentPosition = currentPositionAbsolute / pageSize;

                var listBytes = pages[currentPosition];

                // Uses the same per-page split as Read.
                var iMax = Math.Min(pageSize, position + count - currentPosition * pageSize);

                for (int j = currentPositionAbsolute % pageSize; j < iMax; j = j + 1, ++i)
                {
                    listBytes[j] = buffer[offset + i];
                }
            }

            position = position + count;

            if (length < position)
            {
                length = position;
            }
        }

        /// <summary>
        /// Returns copies of the pages, with every chunk but the last at full page size.
        /// </summary>
        public IList<byte[]> GetDataChunks()
        {
            List<byte[]> dataChunks = new List<byte[]>();
            for (int page = 0; page < pages.Count - 1; ++page)
            {
                byte[] pageBytes = new byte[pageSize];
                Array.Copy(pages[page], pageBytes, pageSize);
                dataChunks.Add(pageBytes);
            }

            if (pages.Count > 0)
            {
                // The last chunk holds only the bytes of length that fall in the final page. If a
                // write ended exactly at 4096 and so allocated a second page, bytesLeft is max(0,
                // min(4096, 4096 - 4096)) = 0 and an empty chunk is added.
                int bytesLeft = Math.Max(0, Math.Min(pageSize, length - (pages.Count - 1) * pageSize));
                byte[] lastPageBytes = new byte[bytesLeft];
                Array.Copy(pages[pages.Count - 1], lastPageBytes, bytesLeft);
                dataChunks.Add(lastPageBytes);
            }
            return dataChunks;
        }
    }
}
