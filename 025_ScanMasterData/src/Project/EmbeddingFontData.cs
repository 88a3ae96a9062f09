namespace ScanMaster.Data.Project
{
    using System;
    using System.IO;
    using System.Linq;

    using WelveVex.ScanDevice.Base;

    using Ixtador.Framework.Serialize;

    /// <summary>
    /// For an embedding font, need to know the particular char of the font
    /// embedding
    /// </summary>
    public class EmbeddingFont : IBinarySerializable
    {
        #region Properties

        /// <summary>
        /// Font Name
        /// </summary>
        private string fontName;

        /// <summary>
        /// Font Name
        /// </summary>
        public string FontName
        {
            get { return fontName; }
            set { fontName = value; }
        }

        /// <summary>
        /// Which portion of the font want to be embedded
        /// </summary>
        private EmbeddingFontRangeData fontEmbedData;

        /// <summary>
        /// Which portion of the font want to be embedded
        /// </summary>
        public EmbeddingFontRangeData FontEmbedData
        {
            get { return fontEmbedData; }
            set { fontEmbedData = value; }
        }
        #endregion

        #region IBinaySeriouzable Methods

        /// <summary>
        /// Field order, name then range data, must match Deserialize.
        /// </summary>
        public void Serialize(BinaryWriter writer)
        {
            // Font Name
            SerializeHelper.SerializeStringAsBytes(writer, this.FontName);

            // Embedding Data
            this.fontEmbedData.Serialize(writer);
        }

        public void Serialize(BinaryWriter writer, float serializeVersion)
        {
            this.Serialize(writer);
        }

        public void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            this.FontName = SerializeHelper.DeserializeStringAsBytes(reader);
            // Reads into the existing range data object, which the constructor creates, so it must
            // not be null here.
            this.fontEmbedData.Deserialize(reader, deserializeVersion);
        }

        #endregion
        #region Methods

        /// <summary>
        /// Main Constructor
        /// </summary>
        public EmbeddingFont()
        {
            this.fontEmbedData = new EmbeddingFontRangeData();
        }

        /// <summary>
        /// Clone itself
        /// </summary>
        /// <returns>Clone</returns>
        public EmbeddingFont Clone()
        {
            // The range data is cloned so edits to the copy leave the original untouched.
            return new EmbeddingFont
            {
                fontName = this.FontName,
                fontEmbedData = this.fontEmbedData.Clone()
            };
        }

        /// <summary>
        /// Return if the Unicode sub range is used
        /// It basically check the 'selected' member of EmbeddingUnicodeSubRange
        /// of fontEmbedData
        /// </summary>
        /// <param name="unicodeSubRange">Unicode sub range</param>
        /// <returns>True if selected</returns>
        public bool UnicodeRangeSelected(EmbeddingUnicodeSubRange unicodeSubRange)
        {
            foreach (EmbeddingUnicodeSubRange c in this.FontEmbedData.EmbeddingUnicodeSubRangeList)
            {
                if (string.Compare(c.UnicodeSubRangeName, unicodeSubRange.UnicodeSubRangeName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return c.Selected;
                }
            }
            return false;
        }

        /// <summary>
        /// Select a Unicode sub range in fontEmbedData, if selected is true.
        /// If selected is false, the unicode sub range entry willn't remove from 
        /// the list (leaving it available to the dialog), rather it been "unselected".
        /// </summary>
        /// <param name="unicodeSubRangeName">name of the Unicode sub range</param>
        /// <param name="selected">Whether it should be sleted</param>
        public void SelectUnicodeRange(string unicodeSubRangeName, bool selected)
        {
            foreach (EmbeddingUnicodeSubRange c in this.fontEmbedData.EmbeddingUnicodeSubRangeList)
            {
                if (string.Compare(c.UnicodeSubRangeName, unicodeSubRangeName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    c.Selected = selected;
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Unicode sub range used to serialize
    /// Unicode range which user likes to embed in firmware
    /// </summary>
    public class EmbeddingUnicodeSubRange
    {
        #region Properties

        /// <summary>
        /// The name of the UnicodeSubRange.
        /// </summary>
        private string unicodeSubRangeName;

        /// <summary>
        /// The name of the UnicodeSubRange.
        /// </summary>
        public string UnicodeSubRangeName
        {
            get { return unicodeSubRangeName; }
            set { unicodeSubRangeName = value; }
        }

        /// <summary>
        /// The references to the unicode range
        /// </summary>
        private WelveVex.ScanDevice.Base.UnicodeRange unicodeRange;

        /// <summary>
        /// The references to the unicode range
        /// </summary>
        public WelveVex.ScanDevice.Base.UnicodeRange UnicodeRange
        {
            get { return unicodeRange; }
            set { unicodeRange = value; }
        }

        /// <summary>
        /// The bool which represents if this range should be embedded in the dev
        /// </summary>
        private bool selected;

        /// <summary>
        /// The bool which represents if this range should be embedded in the dev
        /// </summary>
        public bool Selected
        {
            get { return selected; }
            set { selected = value; }
        }

        /// <summary>
        /// customRagen Whether UnicodeSubRange use customRange
        /// </summary>
        private bool customRange;

        /// <summary>
        /// customRange Whether UnicodeSubRange use customRange
        /// </summary>
        public bool CustomRange
        {
            get { return customRange; }
            set { customRange = value; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Main Constructor.
        /// </summary>
        /// <param name="startingCharacter"> The start of the range</param>
        /// <param name="endingCharacter">The end of the range</param>
        /// <param name="unicodeSubRange">The name of the ranged characters</param>
        /// <param name="selected">true for selected, false if not</param>
        public EmbeddingUnicodeSubRange(
            char startingCharacter,
            char endingCharacter,
            string unicodeSubRange,
            bool selected)
        {
            // CustomRange is left false; callers that need it set it afterwards, as Clone does.
            this.unicodeSubRangeName = unicodeSubRange;
            this.unicodeRange =
                new WelveVex.ScanDevice.Base.UnicodeRange(startingCharacter, endingCharacter);
            this.selected = selected;
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public EmbeddingUnicodeSubRange()
        {
            this.unicodeRange = new UnicodeRange();
        }

        /// <summary>
        /// Checks if the new value is within the range of mine.
        /// </summary>
        /// <param name="start">the start value</param>
        /// <param name="end">the end value</param>
        /// <returns>true or false</returns>
        public bool ValueInMySet(int start, int end)
        {
            if (this.unicodeRange.StartingCharacter <= start && this.unicodeRange.EndingCharacter >= end)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks if the new value is equal to mine.
        /// </summary>
        /// <param name="start">the start value</param>
        /// <param name="end">the end value</param>
        /// <returns>true or false</returns>
        public bool ValueIsMySet(int start, int end)
        {
            if (this.unicodeRange.StartingCharacter == start && this.unicodeRange.EndingCharacter == end)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Serialize to file
        /// </summary>
        /// <param name="writer">the BinaryWriter</param>
        public void Serialize(BinaryWriter writer)
        {
            // Selected is not written, so a loaded range always comes back unselected unless set
            // elsewhere.
            SerializeHelper.SerializeStringAsBytes(writer, this.UnicodeSubRangeName);

            // Each character is stored as a 16-bit code unit, matching char's size.
            writer.Write((ushort)this.UnicodeRange.StartingCharacter);
            writer.Write((ushort)this.UnicodeRange.EndingCharacter);
            writer.Write(customRange);
        }

        /// <summary>
        /// De-serialize from file.
        /// </summary>
        /// <param name="reader">the BinaryReader</param>
        /// <param name="currentVersion">The Version being used</param>
        public void Deserialize(BinaryReader reader, float currentVersion)
        {
            this.UnicodeSubRangeName = SerializeHelper.DeserializeStringAsBytes(reader);

            this.UnicodeRange.StartingCharacter = (char)reader.ReadUInt16();
            this.UnicodeRange.EndingCharacter = (char)reader.ReadUInt16();

            // The custom flag exists only from version 12.01; older data leaves it false.
            if (currentVersion >= 12.01f)
            {
                customRange = reader.ReadBoolean();
            }
        }

        /// <summary>
        /// Clone itself
        /// </summary>
        /// <returns>Clone</returns>
        public EmbeddingUnicodeSubRange Clone()
        {
            return new EmbeddingUnicodeSubRange(
                this.UnicodeRange.StartingCharacter,
                this.UnicodeRange.EndingCharacter,
                this.UnicodeSubRangeName,
                this.Selected) { customRange = this.customRange };
        }
        #endregion
    }
}
