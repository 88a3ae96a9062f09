using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Ixtador.Conversion.Files.Readers.PS.Pdf
{
    /// <summary>
    /// The cross-reference table of a PDF file: where each numbered object starts. Objects are read
    /// from the file the first time they are asked for and kept in an object list. Only classic
    /// "xref" sections are read; the newest section's entry of an object wins over older ones.
    /// </summary>
    internal class XRefTable
    {
        private readonly StreamReader reader;
        private readonly Dictionary<PdfIndirectReference, long> offsets;
        private readonly PdfObjectList objectList;

        public XRefTable(StreamReader reader)
        {
            this.reader = reader;
            this.offsets = new Dictionary<PdfIndirectReference, long>();
            this.objectList = new PdfObjectList();
        }

        /// <summary>
        /// Reads the xref section at the byte offset and leaves the reader just after the "trailer"
        /// keyword, where the trailer dictionary follows.
        /// </summary>
        public void ReadXRefTable(int offset)
        {
            reader.BaseStream.Seek(offset, SeekOrigin.Begin);
            reader.DiscardBufferedData();
            string line = ReadNonBlankLine();
            if (line == null || !line.StartsWith("xref", StringComparison.Ordinal))
            {
                throw new FileReadingException("No cross-reference table at offset " + offset.ToString(CultureInfo.InvariantCulture) + ".");
            }

            while ((line = ReadNonBlankLine()) != null && !line.StartsWith("trailer", StringComparison.Ordinal))
            {
                // A subsection header gives the first object number and the count of entries.
                string[] header = Split(line);
                int first = int.Parse(header[0], CultureInfo.InvariantCulture);
                int count = int.Parse(header[1], CultureInfo.InvariantCulture);
                for (int i = 0; i < count; i++)
                {
                    string[] entry = Split(ReadNonBlankLine());
                    // Entries are "offset generation n" for objects in use, "... f" for free ones.
                    if (entry.Length >= 3 && entry[2] == "n")
                    {
                        PdfIndirectReference reference = new PdfIndirectReference(first + i, int.Parse(entry[1], CultureInfo.InvariantCulture));
                        if (!offsets.ContainsKey(reference))
                        {
                            offsets.Add(reference, long.Parse(entry[0], CultureInfo.InvariantCulture));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the older xref section named by a trailer's Prev entry.
        /// </summary>
        public void ReadPreviousXRefTable(object prevObject)
        {
            PdfNumber prev = (PdfNumber)((PdfDictionaryNode)prevObject).Object;
            ReadXRefTable((int)prev.Value);
        }

        /// <summary>
        /// Returns the numbered object (the wrapper of the value), or null when the table has no
        /// entry for the reference.
        /// </summary>
        public PdfObject FindAndGetIndirectObject(PdfIndirectReference reference)
        {
            PdfObject found = objectList.FindKey(reference);
            if (found == null)
            {
                long offset;
                if (!offsets.TryGetValue(reference, out offset))
                {
                    return null;
                }

                PdfIndirectObject indirectObject = ReadObjectAt(offset, reference);
                objectList.Add(new PdfObjectListNode(reference, indirectObject));
                found = indirectObject;
            }

            return found;
        }

        /// <summary>
        /// Returns the value of the numbered object, or null when it is not in the table.
        /// </summary>
        public PdfObject FindAndGetPdfObject(PdfIndirectReference reference)
        {
            PdfIndirectObject indirectObject = (PdfIndirectObject)FindAndGetIndirectObject(reference);
            return indirectObject == null ? null : indirectObject.Object;
        }

        public PdfDictionary FindAndGetPdfDictionary(PdfIndirectReference reference)
        {
            return FindAndGetPdfObject(reference) as PdfDictionary;
        }

        /// <summary>
        /// Parses "n g obj value endobj" at the offset; a dictionary followed by "stream" becomes a
        /// stream holding the Length bytes that follow the keyword's line break.
        /// </summary>
        private PdfIndirectObject ReadObjectAt(long offset, PdfIndirectReference reference)
        {
            Stream stream = reader.BaseStream;
            long position = stream.Position;
            stream.Seek(offset, SeekOrigin.Begin);
            StringBuilder text = new StringBuilder();
            int b;
            string content;
            int streamKeyword = -1;
            while ((b = stream.ReadByte()) != -1)
            {
                text.Append((char)b);
                content = text.ToString();
                if (content.EndsWith("endobj", StringComparison.Ordinal))
                {
                    break;
                }

                if (content.EndsWith("stream", StringComparison.Ordinal) && !content.EndsWith("endstream", StringComparison.Ordinal))
                {
                    streamKeyword = content.Length - "stream".Length;
                    break;
                }
            }

            content = text.ToString();
            int objKeyword = content.IndexOf("obj", StringComparison.Ordinal);
            int valueEnd = streamKeyword >= 0 ? streamKeyword : Math.Max(objKeyword + 3, content.Length - "endobj".Length);
            // Line breaks and tabs count as spaces, as the dictionary parsers expect.
            char[] valueChars = content.Substring(objKeyword + 3, valueEnd - objKeyword - 3)
                .Replace('\r', ' ').Replace('\n', ' ').Replace('\t', ' ').Replace('\f', ' ').Trim().ToCharArray();
            int length;
            PdfObject value = valueChars.Length > 0 ? PdfObject.CreateObject(valueChars, 0, out length) : null;

            if (streamKeyword >= 0 && value is PdfDictionary)
            {
                // The data starts after CR LF or LF that ends the "stream" line.
                b = stream.ReadByte();
                if (b == '\r')
                {
                    b = stream.ReadByte();
                }

                if (b != '\n')
                {
                    stream.Seek(-1, SeekOrigin.Current);
                }

                long dataStart = stream.Position;
                PdfDictionary dictionary = (PdfDictionary)value;
                PdfObject lengthObject = ((PdfDictionaryNode)dictionary.ObjectList["Length"]).Object;
                if (lengthObject.TypeOfPdfObject == PdfObjectType.IndirectReference)
                {
                    lengthObject = FindAndGetPdfObject((PdfIndirectReference)lengthObject);
                }

                byte[] data = new byte[(int)((PdfNumber)lengthObject).Value];
                stream.Seek(dataStart, SeekOrigin.Begin);
                int read = 0;
                while (read < data.Length)
                {
                    int count = stream.Read(data, read, data.Length - read);
                    if (count <= 0)
                    {
                        throw new FileReadingException("The stream of object " + reference.ToString() + " is truncated.");
                    }

                    read += count;
                }

                value = new PdfStream(data, dictionary);
            }

            stream.Seek(position, SeekOrigin.Begin);
            reader.DiscardBufferedData();
            PdfIndirectObject indirectObject = new PdfIndirectObject(reference.Number, reference.Generation);
            indirectObject.Object = value;
            return indirectObject;
        }

        private string ReadNonBlankLine()
        {
            string line;
            while ((line = reader.ReadLine()) != null && line.Trim().Length == 0)
            {
            }

            return line == null ? null : line.Trim();
        }

        private static string[] Split(string line)
        {
            return line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
