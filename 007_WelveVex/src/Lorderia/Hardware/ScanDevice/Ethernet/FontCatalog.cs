using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using WelveVex.ScanDevice.Base;
using Lorderia.Hardware.ScanDevice.ScanInterface;

namespace Lorderia.Hardware.ScanDevice.Ethernet
{
    /// <summary>
    /// Lays out fonts as a count, an offset table, then each font padded to four bytes; offsets are
    /// absolute positions in the destination stream.
    /// </summary>
    internal class FontCatalog
    {
        private int _numberOfFonts;
        private List<int> _fontLocations;
        private List<MemoryStream> _fonts;

        public FontCatalog()
        {
            _fontLocations = new List<int>();
            Fonts = new List<MemoryStream>();
        }

        public List<MemoryStream> Fonts
        {
            get { return _fonts; }
            set { _fonts = value; }
        }

        public void WriteTo(BinaryWriter binWriter)
        {
            // Create a memory stream for the font catalog
            MemoryStream mc = new MemoryStream();
            BinaryWriter binWriterC = new BinaryWriter(mc, Encoding.ASCII);

            // save the position so we can adjust the catalog values accodingly when we are done.
            int catalogPosition = (int)binWriter.BaseStream.Position;

            _numberOfFonts = _fonts.Count;
            // Write out the number of fonts 
            binWriterC.Write(_numberOfFonts);

            // Write out all fonts offsets of 0 into the binary data, where the offsets should go
            for (int i = 0; i <= _numberOfFonts; i++)
            {
                binWriterC.Write(0);
            }

            // Write out the fonts and save off their starting locations.
            for (int i = 0; i < _numberOfFonts; i++)
            {
                // Offsets are relative to the catalog start here; the base is added later.
                _fontLocations.Add((int)binWriterC.BaseStream.Position);
                // convert the font memory stream to a bit packed byte array
                byte[] bitPackedData = _fonts[i].ToArray();
                binWriterC.Write(bitPackedData);

                //Now Pad the byte data to a multiple of four
                while ((binWriterC.BaseStream.Position % 4) != 0)
                {
                    binWriterC.Write((byte)0);
                }
            }

            // Convert the catalog to a bit packed byte array
            Byte[] bb = mc.ToArray();

            // Write the font location values (adjusted for catalog position in binWriter.BaseStream)
            // into the catalog memory stream data
            for (int i = 0; i < _numberOfFonts; i++)
            {
                // Slot i sits at byte 4 + 4i, just after the count word; with the catalog at
                // position 100 and a font at catalog offset 16, it stores 116.
                Array.Copy(BitConverter.GetBytes(_fontLocations[i] + catalogPosition), 0, bb, (4 + (i * 4)), 4);
            }

            binWriter.Write(bb);
        }

        public void BuildEthFonts(IEnumerable<EmbeddedFont> fonts)
        {
            foreach (var font in fonts)
            {
                MemoryStream mem = new MemoryStream();
                DTGFreeTypeSupport freeTypeSupport = new DTGFreeTypeSupport();
                // The stream created just above is replaced by the one this call returns.
                mem = freeTypeSupport.BuildEthFont(font.FontName, font.FontStyle, BuildCharacterCodeArray(font.UnicodeRanges));
                _fonts.Add(mem);
            }
        }

        /// <summary>
        /// Expands every range into characters, then sorts and removes duplicates so overlapping
        /// ranges yield each code once.
        /// </summary>
        private static IList<char> BuildCharacterCodeArray(IEnumerable<UnicodeRange> unicodeRanges)
        {
            List<char> characters = new List<char>();
            foreach (UnicodeRange unicodeRange in unicodeRanges)
            {
                int c = unicodeRange.StartingCharacter;
                // The counter is an int so that an ending character of U+FFFF is passed rather
                // than wrapping to zero, and the loop ends.
                while (c <= unicodeRange.EndingCharacter)
                {
                    characters.Add((char)c);
                    c++;
                }
            }
            characters.Sort();
            
            // Walking backward lets RemoveAt drop a duplicate without skipping the next
            // comparison.
            for (int i = characters.Count - 1; i > 0; i--)
            {
                if (characters[i] == characters[i-1])
                {
                    characters.RemoveAt(i);
                }
            }

            return characters;
        }
    }
}
