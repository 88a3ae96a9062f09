using Ixtador.Framework.Serialize;
using System.IO;

namespace ScanMaster.Data.SerialNumber
{
    /// <summary>
    /// Serial item that represents a date code.
    /// </summary>
    public class DateSerialItemData : SerialItemData
    {
        private string codeFormat;
        private int year;
        private int month;
        private int day;
        private bool isAdjustDateUsed;
        private bool isCustomFormatUsed;
        private int increment;
        private DateCodeModifyStyle modifyStyle;

        /// <summary>
        /// Description of the item.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Get or sets Date format.
        /// </summary>
        public string CodeFormat
        {
            get
            {
                return codeFormat;
            }
            set
            {
                codeFormat = value;
            }
        }

        /// <summary>
        /// Gets or sets year value.
        /// </summary>
        public int Year
        {
            get
            {
                return year;
            }
            set
            {
                year = value;
            }
        }

        /// <summary>
        /// Gets or sets month value.
        /// </summary>
        public int Month
        {
            get
            {
                return month;
            }
            set
            {
                month = value;
            }
        }

        /// <summary>
        /// Gets or sets day value.
        /// </summary>
        public int Day
        {
            get
            {
                return day;
            }
            set
            {
                day = value;
            }
        }

        /// <summary>
        /// Gets or sets increment value.
        /// </summary>
        public int Increment
        {
            get
            {
                return increment;
            }
            set
            {
                increment = value;
            }
        }

        /// <summary>
        /// Gets or sets Modify Date Style.
        /// </summary>
        public DateCodeModifyStyle ModifyStyle
        {
            get
            {
                return modifyStyle;
            }
            set
            {
                modifyStyle = value;
            }
        }

        /// <summary>
        /// Gets or sets a bool to used date tab setting in serial number.
        /// </summary>
        public bool IsAdjustDateUsed
        {
            get
            {
                return isAdjustDateUsed;
            }
            set
            {
                isAdjustDateUsed = value;
            }
        }

        /// <summary>
        /// Gets or sets a bool to used custom format in date code.
        /// </summary>
        public bool IsCustomFormatUsed
        {
            get
            {
                return isCustomFormatUsed;
            }
            set
            {
                isCustomFormatUsed = value;
            }
        }

        /// <summary>
        /// Gets item Description.
        /// </summary>
        public override string ItemText
        {
            get
            {
                return "Date : " + CodeFormat;
            }
        }

        /// <summary>
        /// Gets serial item type.
        /// </summary>
        public override SerialItemDataStyle SerialItemType
        {
            get
            {
                return SerialItemDataStyle.DateCode;
            }
        }

        /// <summary>
        /// Clone the object and return it.
        /// </summary>
        /// <returns>Serial Item Data.</returns>
        public override SerialItemData Clone()
        {
            var clone = new DateSerialItemData()
            {
                Year = Year,
                Month = Month,
                Day = Day,
                ModifyStyle = ModifyStyle,
                Increment = Increment,
                CodeFormat = CodeFormat,
                IsAdjustDateUsed = IsAdjustDateUsed,
                IsCustomFormatUsed = IsCustomFormatUsed,
                Description = Description
            };
            return clone;
        }

        /// <summary>
        /// Serializes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="serializeVersion">The serialize version.</param>
        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            // The write order and types must match Deserialize field for field. The format has no
            // field tags.
            writer.Write(Year);
            writer.Write(Month);
            writer.Write(Day);

            writer.Write((int)ModifyStyle);
            writer.Write(IsCustomFormatUsed);
            writer.Write(IsAdjustDateUsed);
            writer.Write(Increment);

            // CodeFormat is stored with the helper's byte encoding, but Description uses the
            // BinaryWriter length-prefixed string.
            SerializeHelper.SerializeStringAsBytes(writer, CodeFormat);

            // A null Description is written as an empty string, so it reads back as "" and not as
            // null.
            if (Description != null)
            {
                writer.Write(Description);
            }
            else
            {
                writer.Write(string.Empty);
            }
        }

        /// <summary>
        /// Deserializes the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="deserializeVersion">The deserialize version.</param>
        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            Year = reader.ReadInt32();
            Month = reader.ReadInt32();
            Day = reader.ReadInt32();
            ModifyStyle = (DateCodeModifyStyle)reader.ReadInt32();
            IsCustomFormatUsed = reader.ReadBoolean();
            IsAdjustDateUsed = reader.ReadBoolean();
            Increment = reader.ReadInt32();
            CodeFormat = SerializeHelper.DeserializeStringAsBytes(reader);

            // Description was added in version 41. Older data leaves it unchanged.
            if (deserializeVersion >= 41f)
            {
                Description = reader.ReadString();
            }
        }
    }
}
