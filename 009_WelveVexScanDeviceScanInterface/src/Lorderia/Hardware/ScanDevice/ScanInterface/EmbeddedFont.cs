using WelveVex.ScanDevice.Base;
using System.Collections.Generic;
using System.IO;

namespace Lorderia.Hardware.ScanDevice.ScanInterface
{
    /// <summary>
    /// Represents a font to be used on the engine itself.
    /// </summary>
    public class EmbeddedFont
    {
        private string fontName;
        private List<UnicodeRange> unicodeRanges;
        private System.Drawing.FontStyle fontStyle;

        /// <summary>
        /// Gets the ranges of unicode characters that this font supports.
        /// </summary>
        public IList<UnicodeRange> UnicodeRanges
        {
            get { return unicodeRanges; }
        }

        /// <summary>
        /// Gets the name of this font.
        /// </summary>
        public string FontName
        {
            get { return fontName; }
        }

        /// <summary>
        /// Gets the <see cref="System.Drawing.FontStyle"/> for this font.
        /// </summary>
        public System.Drawing.FontStyle FontStyle
        {
            get { return fontStyle; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EmbeddedFont"/> class.
        /// </summary>
        /// <param name="fontName">Name of the font.</param>
        /// <param name="fontStyle">The font style.</param>
        /// <param name="unicodeRanges">The unicode ranges that this font supports.</param>
        public EmbeddedFont(string fontName, System.Drawing.FontStyle fontStyle, IEnumerable<UnicodeRange> unicodeRanges)
        {
            this.fontName = fontName;
            this.fontStyle = fontStyle;
            // The ranges are copied into a new list, so later changes to the caller's collection
            // do not reach this font.
            this.unicodeRanges = new List<UnicodeRange>(unicodeRanges);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EmbeddedFont"/> class with a single unicode range.
        /// </summary>
        /// <param name="fontName">Name of the font.</param>
        /// <param name="fontStyle">The font style.</param>
        /// <param name="unicodeRange">The unicode range that this font supports.</param>
        public EmbeddedFont(string fontName, System.Drawing.FontStyle fontStyle, UnicodeRange unicodeRange)
        {
            this.fontName = fontName;
            this.fontStyle = fontStyle;
            this.unicodeRanges = new List<UnicodeRange>();
            this.unicodeRanges.Add(unicodeRange);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EmbeddedFont"/> class.
        /// </summary>
        public EmbeddedFont()
        {
        }
        /// <summary>
        /// Deserializes the arguments for this object from the stream.
        /// </summary>
        /// <param name="reader">The binary reader that holds data for this object.</param>
        public void Deserialize(BinaryReader reader)
        {
            // The name is stored as a byte count followed by UTF-16 bytes, so a count of 4 means
            // two characters; zero means no bytes follow.
            int length = reader.ReadInt32();
            if (length == 0)
            {
                // A zero length reads back as an empty name, never null, so a null name written by
                // Serialize returns as empty.
                fontName = string.Empty;
            }
            else
            {
                byte[] fontNameBytes = reader.ReadBytes(length);
                this.fontName = System.Text.Encoding.Unicode.GetString(fontNameBytes);
            }

            // Any existing ranges are replaced rather than added to, so calling this on a used
            // instance gives only the stream's ranges.
            this.unicodeRanges = new List<UnicodeRange>();
            int numRanges = reader.ReadInt32();
            for (int i = 0; i < numRanges; i++)
            {
                UnicodeRange range = new UnicodeRange();
                // Each bound is stored as a 32-bit integer and narrowed to a char, so only values
                // up to 0xFFFF come back unchanged.
                range.StartingCharacter = (char)reader.ReadInt32();
                range.EndingCharacter = (char)reader.ReadInt32();
                unicodeRanges.Add(range);
            }

        }

        /// <summary>
        /// Serializes all the arguments for this object to the stream.
        /// </summary>
        /// <param name="writer">The binary writer that holds data for this object.</param>
        public void Serialize(BinaryWriter writer)
        {
            // Null and empty names both write a zero length, matching the zero-length branch in
            // Deserialize.
            if (string.IsNullOrEmpty(fontName))
            {
                writer.Write(0);
            }
            else
            {
                // The length written is the byte count, not the character count: "Ab" gives 4
                // bytes.
                byte[] fontNameBuffer = System.Text.Encoding.Unicode.GetBytes(fontName);
                writer.Write(fontNameBuffer.Length);
                writer.Write(fontNameBuffer);
            }
            // The range count comes before the pairs, and each pair is start then end, the order
            // Deserialize reads them in.
            writer.Write(unicodeRanges.Count);
            foreach (UnicodeRange range in unicodeRanges)
            {
                writer.Write((int)range.StartingCharacter);
                writer.Write((int)range.EndingCharacter);
            }
        }
    }
}
