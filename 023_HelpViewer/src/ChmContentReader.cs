using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using HelpViewer.ViewModel;

namespace HelpViewer
{
    /// <summary>
    /// Reads the table of contents of a compiled help file (.chm): the sitemap (.hhc) stored in the
    /// file, its entries nested as its lists nest them. Each entry links to its page inside the
    /// help file in the form the web browser opens (mk:@MSITStore:file::/page).
    /// </summary>
    internal static class ChmContentReader
    {
        private const string ControlDataName = "::DataSpace/Storage/MSCompressed/ControlData";
        private const string ContentName = "::DataSpace/Storage/MSCompressed/Content";
        private const string ResetTableName = "::DataSpace/Storage/MSCompressed/Transform/{7FC28940-9D31-11D0-9B27-00A0C91E9C7C}/InstanceData/ResetTable";

        public static IList<ContentNode> Read(string chmFilePath)
        {
            byte[] file = File.ReadAllBytes(chmFilePath);
            Dictionary<string, ChmEntry> entries = ReadDirectory(file, out long contentOffset);

            ChmEntry sitemap = null;
            foreach (var entry in entries.Values)
            {
                if (entry.Name.EndsWith(".hhc", StringComparison.OrdinalIgnoreCase))
                {
                    sitemap = entry;
                    break;
                }
            }

            var nodes = new List<ContentNode>();
            if (sitemap == null)
            {
                return nodes;
            }

            byte[] data;
            if (sitemap.Section == 0)
            {
                data = Slice(file, contentOffset + sitemap.Offset, sitemap.Length);
            }
            else
            {
                byte[] content = Decompress(file, contentOffset, entries);
                data = Slice(content, sitemap.Offset, sitemap.Length);
            }

            ReadSitemap(Encoding.Default.GetString(data), "mk:@MSITStore:" + Path.GetFullPath(chmFilePath) + "::/", nodes);
            return nodes;
        }

        /// <summary>
        /// Builds the nodes from the sitemap's lists: an OBJECT of type text/sitemap is one entry,
        /// its Name and Local parameters its title and page; a list inside a list holds the
        /// children of the entry before it.
        /// </summary>
        private static void ReadSitemap(string sitemap, string linkPrefix, List<ContentNode> nodes)
        {
            var lists = new Stack<IList<ContentNode>>();
            ContentNode last = null;
            ContentNode current = null;
            var tokenizer = new HtmlTokenizer(sitemap);
            while (tokenizer.MoveNext())
            {
                string token = tokenizer.CurrentToken;
                string tag = Regex.Match(token, @"^</?\s*([A-Za-z]+)").Groups[1].Value.ToUpperInvariant();
                bool closing = token.StartsWith("</", StringComparison.Ordinal);
                Dictionary<string, string> attributes = ReadAttributes(token);

                if (tag == "UL")
                {
                    if (closing)
                    {
                        if (lists.Count > 0)
                        {
                            lists.Pop();
                        }
                    }
                    else
                    {
                        lists.Push(lists.Count == 0 || last == null ? (lists.Count == 0 ? nodes : lists.Peek()) : last.Children);
                        last = null;
                    }
                }
                else if (tag == "OBJECT" && !closing)
                {
                    string type;
                    current = attributes.TryGetValue("type", out type) && string.Equals(type, "text/sitemap", StringComparison.OrdinalIgnoreCase) ? new ContentNode() : null;
                }
                else if (tag == "PARAM" && current != null)
                {
                    string name, value;
                    if (attributes.TryGetValue("name", out name) && attributes.TryGetValue("value", out value))
                    {
                        if (string.Equals(name, "Name", StringComparison.OrdinalIgnoreCase))
                        {
                            current.Title = value;
                        }
                        else if (string.Equals(name, "Local", StringComparison.OrdinalIgnoreCase))
                        {
                            current.Link = linkPrefix + value.TrimStart('/');
                        }
                    }
                }
                else if (tag == "OBJECT" && current != null)
                {
                    (lists.Count > 0 ? lists.Peek() : nodes).Add(current);
                    last = current;
                    current = null;
                }
            }
        }

        private static Dictionary<string, string> ReadAttributes(string token)
        {
            var attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (Match match in Regex.Matches(token, "([A-Za-z]+)\\s*=\\s*(?:\"([^\"]*)\"|'([^']*)'|([^\\s>]+))"))
            {
                string value = match.Groups[2].Success ? match.Groups[2].Value : match.Groups[3].Success ? match.Groups[3].Value : match.Groups[4].Value;
                attributes[match.Groups[1].Value] = WebUtility.HtmlDecode(value);
            }

            return attributes;
        }

        #region The help file's storage

        private class ChmEntry
        {
            public string Name;
            public int Section;
            public long Offset;
            public long Length;
        }

        /// <summary>
        /// Reads the file names of the help file's directory (ITSF header, ITSP directory, PMGL
        /// listing chunks) with their section, offset and length.
        /// </summary>
        private static Dictionary<string, ChmEntry> ReadDirectory(byte[] file, out long contentOffset)
        {
            if (file.Length < 0x58 || Encoding.ASCII.GetString(file, 0, 4) != "ITSF")
            {
                throw new InvalidDataException("Not a compiled help file.");
            }

            int version = BitConverter.ToInt32(file, 4);
            long directoryOffset = BitConverter.ToInt64(file, 0x48);
            long directoryLength = BitConverter.ToInt64(file, 0x50);
            contentOffset = version >= 3 ? BitConverter.ToInt64(file, 0x58) : directoryOffset + directoryLength;

            int directory = (int)directoryOffset;
            if (Encoding.ASCII.GetString(file, directory, 4) != "ITSP")
            {
                throw new InvalidDataException("The help file has no directory.");
            }

            int headerLength = BitConverter.ToInt32(file, directory + 0x08);
            int chunkSize = BitConverter.ToInt32(file, directory + 0x10);
            int chunkCount = BitConverter.ToInt32(file, directory + 0x2C);

            var entries = new Dictionary<string, ChmEntry>(StringComparer.OrdinalIgnoreCase);
            for (int chunk = 0; chunk < chunkCount; chunk++)
            {
                int start = directory + headerLength + chunk * chunkSize;
                if (Encoding.ASCII.GetString(file, start, 4) != "PMGL")
                {
                    continue;
                }

                int end = start + chunkSize - BitConverter.ToInt32(file, start + 4);
                int position = start + 0x14;
                while (position < end)
                {
                    int nameLength = (int)ReadEncodedInteger(file, ref position);
                    var entry = new ChmEntry { Name = Encoding.UTF8.GetString(file, position, nameLength) };
                    position += nameLength;
                    entry.Section = (int)ReadEncodedInteger(file, ref position);
                    entry.Offset = ReadEncodedInteger(file, ref position);
                    entry.Length = ReadEncodedInteger(file, ref position);
                    entries[entry.Name] = entry;
                }
            }

            return entries;
        }

        /// <summary>
        /// A directory number: seven bits a byte, most significant first, the top bit set on every
        /// byte but the last.
        /// </summary>
        private static long ReadEncodedInteger(byte[] data, ref int position)
        {
            long value = 0;
            byte b;
            do
            {
                b = data[position++];
                value = (value << 7) | (uint)(b & 0x7F);
            }
            while ((b & 0x80) != 0);

            return value;
        }

        private static byte[] Slice(byte[] data, long offset, long length)
        {
            var slice = new byte[length];
            Array.Copy(data, offset, slice, 0, length);
            return slice;
        }

        /// <summary>
        /// Expands the compressed section (LZX, in frames of 32 KB, its state reset every
        /// reset interval as the section's control data gives it).
        /// </summary>
        private static byte[] Decompress(byte[] file, long contentOffset, Dictionary<string, ChmEntry> entries)
        {
            byte[] control = SectionZeroFile(file, contentOffset, entries, ControlDataName);
            byte[] resetTable = SectionZeroFile(file, contentOffset, entries, ResetTableName);
            byte[] compressed = SectionZeroFile(file, contentOffset, entries, ContentName);
            if (Encoding.ASCII.GetString(control, 4, 4) != "LZXC")
            {
                throw new InvalidDataException("The help file's compression is not LZX.");
            }

            long resetInterval = BitConverter.ToUInt32(control, 0x0C);
            long windowSize = BitConverter.ToUInt32(control, 0x10);
            if (BitConverter.ToUInt32(control, 0x08) == 2)
            {
                resetInterval *= LzxDecoder.FrameSize;
                windowSize *= LzxDecoder.FrameSize;
            }

            int windowBits = 15;
            while ((1L << windowBits) < windowSize)
            {
                windowBits++;
            }

            long length = BitConverter.ToInt64(resetTable, 0x10);
            return new LzxDecoder(compressed, windowBits, (int)(resetInterval / LzxDecoder.FrameSize)).Decode(length);
        }

        private static byte[] SectionZeroFile(byte[] file, long contentOffset, Dictionary<string, ChmEntry> entries, string name)
        {
            ChmEntry entry;
            if (!entries.TryGetValue(name, out entry))
            {
                throw new InvalidDataException("The help file lacks " + name + ".");
            }

            return Slice(file, contentOffset + entry.Offset, entry.Length);
        }

        #endregion

        #region LZX

        /// <summary>
        /// LZX decoder: verbatim, aligned offset and uncompressed blocks, bits read most
        /// significant first from 16-bit little-endian words, the input realigned to 16 bits after
        /// every frame, call translation (E8) undone on the output.
        /// </summary>
        private class LzxDecoder
        {
            public const int FrameSize = 0x8000;
            private const int MainTreeChars = 256;
            private const int LengthTreeSize = 249;
            private const int PretreeSize = 20;
            private const int AlignedTreeSize = 8;

            private static readonly int[] ExtraBits = new int[51];
            private static readonly int[] PositionBase = new int[51];

            private readonly byte[] input;
            private readonly int positionSlots;
            private readonly int resetInterval;
            private int inputPosition;
            private ulong bitBuffer;
            private int bitsLeft;

            private readonly byte[] mainLengths;
            private readonly byte[] lengthLengths = new byte[LengthTreeSize];
            private readonly byte[] alignedLengths = new byte[AlignedTreeSize];
            private Huffman mainTree;
            private Huffman lengthTree;
            private Huffman alignedTree;
            private int blockType;
            private long blockRemaining;
            private long blockLength;
            private uint r0, r1, r2;
            private bool headerRead;
            private bool intelStarted;
            private int intelFileSize;

            static LzxDecoder()
            {
                for (int i = 0, j = 0; i < ExtraBits.Length; i += 2)
                {
                    ExtraBits[i] = j;
                    if (i + 1 < ExtraBits.Length)
                    {
                        ExtraBits[i + 1] = j;
                    }

                    if (i != 0 && j < 17)
                    {
                        j++;
                    }
                }

                for (int i = 1; i < PositionBase.Length; i++)
                {
                    PositionBase[i] = PositionBase[i - 1] + (1 << ExtraBits[i - 1]);
                }
            }

            public LzxDecoder(byte[] input, int windowBits, int resetInterval)
            {
                this.input = input;
                this.resetInterval = resetInterval;
                positionSlots = windowBits == 21 ? 50 : windowBits == 20 ? 42 : windowBits * 2;
                mainLengths = new byte[MainTreeChars + positionSlots * 8];
            }

            public byte[] Decode(long length)
            {
                var window = new byte[length + 257];
                var output = new byte[length];
                long position = 0;
                for (long frame = 0; position < length; frame++)
                {
                    if (resetInterval == 0 ? frame == 0 : frame % resetInterval == 0)
                    {
                        ResetState();
                    }

                    if (!headerRead)
                    {
                        if (ReadBits(1) == 1)
                        {
                            intelFileSize = (int)((ReadBits(16) << 16) | ReadBits(16));
                        }

                        headerRead = true;
                    }

                    long frameStart = frame * FrameSize;
                    long frameEnd = Math.Min(frameStart + FrameSize, length);
                    while (position < frameEnd)
                    {
                        if (blockRemaining == 0)
                        {
                            ReadBlockHeader();
                        }

                        long run = Math.Min(blockRemaining, frameEnd - position);
                        blockRemaining -= run;
                        long end = position + run;
                        if (blockType == 3)
                        {
                            Array.Copy(input, inputPosition, window, position, run);
                            inputPosition += (int)run;
                            position = end;
                            if (blockRemaining == 0 && (blockLength & 1) == 1)
                            {
                                inputPosition++;
                            }
                        }
                        else
                        {
                            position = DecodeRun(window, position, end);
                            if (position > end)
                            {
                                blockRemaining -= position - end;
                            }
                        }
                    }

                    long outputEnd = Math.Min(frameStart + FrameSize, length);
                    Array.Copy(window, frameStart, output, frameStart, outputEnd - frameStart);
                    if (intelStarted && intelFileSize != 0 && frame < 32768 && outputEnd - frameStart > 10)
                    {
                        UndoCallTranslation(output, frameStart, outputEnd);
                    }

                    bitsLeft -= bitsLeft % 16;
                }

                return output;
            }

            private void ResetState()
            {
                r0 = r1 = r2 = 1;
                headerRead = false;
                blockType = 0;
                blockRemaining = 0;
                Array.Clear(mainLengths, 0, mainLengths.Length);
                Array.Clear(lengthLengths, 0, lengthLengths.Length);
            }

            private void ReadBlockHeader()
            {
                blockType = (int)ReadBits(3);
                blockLength = blockRemaining = (ReadBits(16) << 8) | ReadBits(8);
                switch (blockType)
                {
                    case 2:
                        for (int i = 0; i < AlignedTreeSize; i++)
                        {
                            alignedLengths[i] = (byte)ReadBits(3);
                        }

                        alignedTree = new Huffman(alignedLengths);
                        goto case 1;
                    case 1:
                        ReadLengths(mainLengths, 0, MainTreeChars);
                        ReadLengths(mainLengths, MainTreeChars, mainLengths.Length);
                        mainTree = new Huffman(mainLengths);
                        if (mainLengths[0xE8] != 0)
                        {
                            intelStarted = true;
                        }

                        ReadLengths(lengthLengths, 0, LengthTreeSize);
                        lengthTree = new Huffman(lengthLengths);
                        break;
                    case 3:
                        intelStarted = true;
                        if (bitsLeft % 16 != 0)
                        {
                            bitsLeft -= bitsLeft % 16;
                        }
                        else if (bitsLeft >= 16)
                        {
                            bitsLeft -= 16;
                        }
                        else
                        {
                            inputPosition += 2;
                        }

                        inputPosition -= bitsLeft / 8;
                        bitsLeft = 0;
                        bitBuffer = 0;
                        r0 = BitConverter.ToUInt32(input, inputPosition);
                        r1 = BitConverter.ToUInt32(input, inputPosition + 4);
                        r2 = BitConverter.ToUInt32(input, inputPosition + 8);
                        inputPosition += 12;
                        break;
                    default:
                        throw new InvalidDataException("Unknown LZX block type " + blockType + ".");
                }
            }

            /// <summary>
            /// Tree lengths, each coded through a pretree as a change from the length before
            /// (modulo 17), or as a run of zeros or of one changed length.
            /// </summary>
            private void ReadLengths(byte[] lengths, int first, int last)
            {
                var pretreeLengths = new byte[PretreeSize];
                for (int i = 0; i < PretreeSize; i++)
                {
                    pretreeLengths[i] = (byte)ReadBits(4);
                }

                var pretree = new Huffman(pretreeLengths);
                for (int x = first; x < last;)
                {
                    int z = pretree.Decode(this);
                    if (z == 17)
                    {
                        for (int y = (int)ReadBits(4) + 4; y > 0 && x < last; y--)
                        {
                            lengths[x++] = 0;
                        }
                    }
                    else if (z == 18)
                    {
                        for (int y = (int)ReadBits(5) + 20; y > 0 && x < last; y--)
                        {
                            lengths[x++] = 0;
                        }
                    }
                    else if (z == 19)
                    {
                        int y = (int)ReadBits(1) + 4;
                        z = lengths[x] - pretree.Decode(this);
                        if (z < 0)
                        {
                            z += 17;
                        }

                        for (; y > 0 && x < last; y--)
                        {
                            lengths[x++] = (byte)z;
                        }
                    }
                    else
                    {
                        z = lengths[x] - z;
                        if (z < 0)
                        {
                            z += 17;
                        }

                        lengths[x++] = (byte)z;
                    }
                }
            }

            private long DecodeRun(byte[] window, long position, long end)
            {
                while (position < end)
                {
                    int mainElement = mainTree.Decode(this);
                    if (mainElement < MainTreeChars)
                    {
                        window[position++] = (byte)mainElement;
                        continue;
                    }

                    mainElement -= MainTreeChars;
                    int matchLength = mainElement & 7;
                    if (matchLength == 7)
                    {
                        matchLength += lengthTree.Decode(this);
                    }

                    matchLength += 2;
                    int slot = mainElement >> 3;
                    uint matchOffset;
                    if (slot > 2)
                    {
                        int extra = ExtraBits[slot];
                        matchOffset = (uint)(PositionBase[slot] - 2);
                        if (blockType == 2 && extra >= 3)
                        {
                            matchOffset += ReadBits(extra - 3) << 3;
                            matchOffset += (uint)alignedTree.Decode(this);
                        }
                        else
                        {
                            matchOffset += ReadBits(extra);
                        }

                        r2 = r1;
                        r1 = r0;
                        r0 = matchOffset;
                    }
                    else if (slot == 0)
                    {
                        matchOffset = r0;
                    }
                    else if (slot == 1)
                    {
                        matchOffset = r1;
                        r1 = r0;
                        r0 = matchOffset;
                    }
                    else
                    {
                        matchOffset = r2;
                        r2 = r0;
                        r0 = matchOffset;
                    }

                    if (matchOffset > position || position + matchLength > window.Length)
                    {
                        throw new InvalidDataException("The help file's compressed data is damaged.");
                    }

                    for (int i = 0; i < matchLength; i++, position++)
                    {
                        window[position] = window[position - matchOffset];
                    }
                }

                return position;
            }

            private void UndoCallTranslation(byte[] output, long start, long end)
            {
                for (long i = start; i < end - 10; i++)
                {
                    if (output[i] != 0xE8)
                    {
                        continue;
                    }

                    int absolute = BitConverter.ToInt32(output, (int)i + 1);
                    int current = (int)i;
                    if (absolute >= -current && absolute < intelFileSize)
                    {
                        int relative = absolute >= 0 ? absolute - current : absolute + intelFileSize;
                        BitConverter.GetBytes(relative).CopyTo(output, i + 1);
                    }

                    i += 4;
                }
            }

            public uint ReadBits(int count)
            {
                if (count == 0)
                {
                    return 0;
                }

                EnsureBits(count);
                uint value = (uint)(bitBuffer >> (bitsLeft - count)) & (uint)((1L << count) - 1);
                bitsLeft -= count;
                return value;
            }

            private void EnsureBits(int count)
            {
                while (bitsLeft < count)
                {
                    int low = inputPosition < input.Length ? input[inputPosition] : 0;
                    int high = inputPosition + 1 < input.Length ? input[inputPosition + 1] : 0;
                    inputPosition += 2;
                    bitBuffer = (bitBuffer << 16) | (uint)((high << 8) | low);
                    bitsLeft += 16;
                }
            }
        }

        /// <summary>
        /// A canonical Huffman code given by its code lengths (shorter codes first, equal lengths
        /// in symbol order), decoded a bit at a time.
        /// </summary>
        private class Huffman
        {
            private readonly int[] counts = new int[17];
            private readonly int[] symbols;

            public Huffman(byte[] lengths)
            {
                symbols = new int[lengths.Length];
                foreach (byte length in lengths)
                {
                    counts[length]++;
                }

                var offsets = new int[17];
                for (int length = 1; length < 16; length++)
                {
                    offsets[length + 1] = offsets[length] + counts[length];
                }

                for (int symbol = 0; symbol < lengths.Length; symbol++)
                {
                    if (lengths[symbol] != 0)
                    {
                        symbols[offsets[lengths[symbol]]++] = symbol;
                    }
                }
            }

            public int Decode(LzxDecoder decoder)
            {
                int code = 0;
                int first = 0;
                int index = 0;
                for (int length = 1; length <= 16; length++)
                {
                    code |= (int)decoder.ReadBits(1);
                    int count = counts[length];
                    if (code - first < count)
                    {
                        return symbols[index + code - first];
                    }

                    index += count;
                    first += count;
                    first <<= 1;
                    code <<= 1;
                }

                throw new InvalidDataException("The help file's compressed data is damaged.");
            }
        }

        #endregion
    }
}
