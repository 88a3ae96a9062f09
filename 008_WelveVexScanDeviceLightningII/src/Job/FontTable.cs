using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Lorderia.Hardware.ScanDevice.ScanInterface;
using WelveVex.ScanDevice.Base;

namespace WelveVex.ScanDevice.LightningII.Job
{
    /// <summary>
    /// FontTable
    /// </summary>
    class FontTable
    {
        /// <summary>
        /// The start indexes
        /// </summary>
        private List<int> startIndexes;
        /// <summary>
        /// The font files
        /// </summary>
        private List<MemoryStream> fontFiles;
        /// <summary>
        /// Gets or sets the fonts.
        /// </summary>
        /// <value>
        /// The fonts.
        /// </value>
        public List<MemoryStream> FontFiles
        {
            get { return fontFiles; }
            set { fontFiles = value; }
        }
        /// <summary>
        /// The font file count
        /// </summary>
        private int fontFileCount;
        /// <summary>
        /// Initializes a new instance of the <see cref="FontTable"/> class.
        /// </summary>
        public FontTable()
        {
            startIndexes = new List<int>();
            this.FontFiles = new List<MemoryStream>();
        }
        /// <summary>
        /// Serializes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void Serialize(BinaryWriter writer)
        {
            //this stream contains the sum of the image files
            MemoryStream tempMemoryStream = new MemoryStream();
            BinaryWriter tempBinaryWriter = new BinaryWriter(tempMemoryStream, Encoding.ASCII);
            // Offsets are made absolute by adding the writer's position at the moment the table
            // starts.
            int startIndex = (int)writer.BaseStream.Position;

            fontFileCount = fontFiles.Count;

            // The header is the count plus count+1 zero ints. Only the first count slots are
            // filled with offsets. With 2 fonts the header is 16 bytes, so the first font starts
            // at startIndex+16.
            tempBinaryWriter.Write(fontFileCount);
            //Write dummy entries
            for (int i = 0; i <= fontFileCount; i++)
            {
                tempBinaryWriter.Write(0);
            }
            for (int i = 0; i < fontFileCount; i++)
            {
                // Each recorded offset is relative to the start of the temporary stream.
                startIndexes.Add((int)tempBinaryWriter.BaseStream.Position);
                byte[] currentBytes = fontFiles[i].ToArray();
                tempBinaryWriter.Write(currentBytes);
                //Write allways multiple of four bytes
                while ((tempBinaryWriter.BaseStream.Position % 4) != 0)
                {
                    // Every font is padded with zeros up to a 4-byte boundary before the next one
                    // begins.
                    tempBinaryWriter.Write((byte)0);
                }
            }

            byte[] arrayBytes = tempMemoryStream.ToArray();

            //Add the start indexes
            for (int i = 0; i < fontFileCount; i++)
            {
                // Offset slot i is patched at byte 4+4*i, just after the count field.
                Array.Copy(BitConverter.GetBytes(startIndexes[i] + startIndex), 0, arrayBytes, 4 + i * 4, 4);
            }
            writer.Write(arrayBytes);
        }

        public void CreateFontMemory(IEnumerable<EmbeddedFont> embeddedFonts)
        {
            foreach (EmbeddedFont ef in embeddedFonts)
            {
                MemoryStream font = new MemoryStream();
                OvfWriter ovfWriter = new OvfWriter();
                // One font file is added per embedded font, in enumeration order, and that order
                // sets its table slot.
                font = ovfWriter.CreateFont(ef.FontName, ef.FontStyle, GetCharIds(ef.UnicodeRanges));
                FontFiles.Add(font);
            }
        }
        private static IList<char> GetCharIds(IEnumerable<UnicodeRange> unicodeRanges)
        {
            List<char> charIds = new List<char>();

            foreach (UnicodeRange unicodeRange in unicodeRanges)
            {
                // The ranges are inclusive at both ends, so a range from 'A' to 'C' adds three
                // characters.
                for (int c = unicodeRange.StartingCharacter; c <= unicodeRange.EndingCharacter; c++)
                {
                    charIds.Add((char)c);
                }
            }

            // Sorting puts duplicates from overlapping ranges next to each other. The backward
            // pass below then removes them without disturbing indexes it has yet to visit.
            charIds.Sort();

            // only keep unique characters.
            // This works because list is already sorted.
            for (int i = charIds.Count - 1; i > 0; --i)
            {
                if (charIds[i] == charIds[i - 1]) charIds.RemoveAt(i);
            }

            return charIds;
        }
    }
}
