/*
 * Holds the settings of a numeric serial number item: start, current and end values, step, repeat
 * count, padding, number system and three reset-time entries. The constructor gives every field a
 * default and creates the three ResetNumberInfo objects, which Clone and Serialize use without
 * null checks. Serialize and Deserialize must keep the same order: three floats, the filter string
 * through SerializeHelper, length, increment, three flags, the number system as an int, repeat
 * count, three reset blocks, then Description. Clone copies each value and asks each reset entry
 * for its own copy.
 */
using Ixtador.Framework.Serialize;
using System.IO;

namespace ScanMaster.Data.SerialNumber
{
    /// <summary>
    /// Serial Number as an integer value.
    /// </summary>
    public class NumberSerialItemData : SerialItemData
    {
        /// <summary>
        /// Switches CurrentNumber and EndNumber on; IsCurrentNumberEnabled also decides which
        /// number ItemText shows.
        /// </summary>
        private bool isCurrentNumberEnabled;
        private bool isEndNumberEnabled;
        private bool isRemoveLeadingZero;

        /// <summary>
        /// These values are float, which holds every whole number exactly only up to 16,777,216;
        /// larger odd serials round to a neighbouring representable value.
        /// </summary>
        private float currentNumber;
        private float endNumber;
        private string filterText;
        private int fixedLength;
        private float increment;

        /// <summary>
        /// Stored in the stream as its int value, so renumbering or reordering NumberSystemStyle
        /// members changes how saved data is read back.
        /// </summary>
        private NumberSystemStyle numarelRepresentation;
        private int repeatCount;
        /// <summary>
        /// Must be non-null when Clone or Serialize runs, since both call into each reset entry
        /// directly.
        /// </summary>
        private ResetNumberInfo resetTime1;
        private ResetNumberInfo resetTime2;
        private ResetNumberInfo resetTime3;
        private float startNumber;

        /// <summary>
        /// Written last by Serialize, with null written as an empty string, so a save and load
        /// turns null into "".
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets Current serial number.
        /// </summary>
        public float CurrentNumber
        {
            get
            {
                return currentNumber;
            }
            set
            {
                currentNumber = value;
            }
        }

        /// <summary>
        /// Gets or sets end serial number.
        /// </summary>
        public float EndNumber
        {
            get
            {
                return endNumber;
            }
            set
            {
                endNumber = value;
            }
        }

        /// <summary>
        /// Gets or sets filter character.
        /// </summary>
        public string FilterText
        {
            get
            {
                return filterText;
            }
            set
            {
                filterText = value;
            }
        }

        /// <summary>
        /// Gets or sets fixed length serial.
        /// </summary>
        public int FixedLength
        {
            get
            {
                return fixedLength;
            }
            set
            {
                fixedLength = value;
            }
        }

        /// <summary>
        /// Gets or sets serial number increment value.
        /// </summary>
        public float Increment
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
        /// Gets or sets a value indicating whether [current number enabled].
        /// </summary>
        public bool IsCurrentNumberEnabled
        {
            get
            {
                return isCurrentNumberEnabled;
            }
            set
            {
                isCurrentNumberEnabled = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [end number enabled].
        /// </summary>
        public bool IsEndNumberEnabled
        {
            get
            {
                return isEndNumberEnabled;
            }
            set
            {
                isEndNumberEnabled = value;
            }
        }

        /// <summary>
        /// Gets or sets is Remove leading zero.
        /// </summary>
        public bool IsRemoveLeadingZero
        {
            get
            {
                return isRemoveLeadingZero;
            }
            set
            {
                isRemoveLeadingZero = value;
            }
        }

        /// <summary>
        /// Gets or sets Serial number number system.
        /// </summary>
        public NumberSystemStyle NumarelRepresentation
        {
            get
            {
                return numarelRepresentation;
            }
            set
            {
                numarelRepresentation = value;
            }
        }

        /// <summary>
        /// Gets or sets Repeat count.
        /// </summary>
        public int RepeatCount
        {
            get
            {
                return repeatCount;
            }
            set
            {
                repeatCount = value;
            }
        }

        /// <summary>
        /// Gets or sets ResetNumberInfo.
        /// </summary>
        public ResetNumberInfo ResetTime1
        {
            get
            {
                return resetTime1;
            }
            set
            {
                resetTime1 = value;
            }
        }

        /// <summary>
        /// Gets or sets ResetNumberInfo.
        /// </summary>
        public ResetNumberInfo ResetTime2
        {
            get
            {
                return resetTime2;
            }
            set
            {
                resetTime2 = value;
            }
        }

        /// <summary>
        /// Gets or sets ResetNumberInfo.
        /// </summary>
        public ResetNumberInfo ResetTime3
        {
            get
            {
                return resetTime3;
            }
            set
            {
                resetTime3 = value;
            }
        }

        /// <summary>
        /// Gets or sets start serial number.
        /// </summary>
        public float StartNumber
        {
            get
            {
                return startNumber;
            }
            set
            {
                startNumber = value;
            }
        }

        /// <summary>
        /// Gets item Description.
        /// </summary>
        public override string ItemText
        {
            get
            {
                // Shows StartNumber unless IsCurrentNumberEnabled is set; with the constructor
                // defaults this gives "SN : 5", or "SN : 7" once the flag is on, since a whole
                // float prints without decimals.
                var str = "SN : ";
                var number = StartNumber;
                if (isCurrentNumberEnabled)
                {
                    number = CurrentNumber;
                }

                return str + number.ToString();
            }
        }

        /// <summary>
        /// Gets serial item type.
        /// </summary>
        public override SerialItemDataStyle SerialItemType
        {
            get
            {
                return SerialItemDataStyle.SerialNumeber;
            }
        }

        /// <summary>
        /// Clone the object and return it.
        /// </summary>
        /// <returns>Serial Item Data.</returns>
        public override SerialItemData Clone()
        {
            // ResetNumberInfo.Clone keeps IsEnabled and only the hour, minute and second of
            // ResetTime, placed on a fixed date, so the date part of a reset time is not carried
            // into the copy.
            var clone = new NumberSerialItemData()
            {
                StartNumber = StartNumber,
                CurrentNumber = CurrentNumber,
                EndNumber = EndNumber,
                FilterText = FilterText,
                FixedLength = FixedLength,
                Increment = Increment,
                IsCurrentNumberEnabled = IsCurrentNumberEnabled,
                IsEndNumberEnabled = IsEndNumberEnabled,
                IsRemoveLeadingZero = IsRemoveLeadingZero,
                NumarelRepresentation = NumarelRepresentation,
                RepeatCount = RepeatCount,
                ResetTime1 = ResetTime1.Clone(),
                ResetTime2 = ResetTime2.Clone(),
                ResetTime3 = ResetTime3.Clone(),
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
            // The write order defines the stream layout and must match Deserialize; each float and
            // int takes four bytes and each bool one.
            writer.Write(StartNumber);
            writer.Write(CurrentNumber);
            writer.Write(EndNumber);

            // FilterText goes through SerializeHelper rather than BinaryWriter.Write(string), so
            // Deserialize must read it with the matching helper call.
            SerializeHelper.SerializeStringAsBytes(writer, FilterText);
            writer.Write(FixedLength);
            writer.Write(Increment);

            writer.Write(IsCurrentNumberEnabled);
            writer.Write(IsEndNumberEnabled);
            writer.Write(IsRemoveLeadingZero);
            writer.Write((int) NumarelRepresentation);
            writer.Write(RepeatCount);

            // ResetNumberInfo writes each block as its enabled flag, a constant true marker, then
            // hour, minute and second as ints: 14 bytes per block.
            ResetTime1.Serialize(writer, serializeVersion);
            ResetTime2.Serialize(writer, serializeVersion);
            ResetTime3.Serialize(writer, serializeVersion);

            // Description is written whatever serializeVersion is, while Deserialize reads it only
            // for version 41 or above, so both sides must be given versions on the same side of 41
            // for the streams to line up.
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
            // Reads in exactly the order Serialize writes; a skipped or swapped field shifts every
            // later read.
            StartNumber = reader.ReadSingle();
            CurrentNumber = reader.ReadSingle();
            EndNumber = reader.ReadSingle();
            FilterText = SerializeHelper.DeserializeStringAsBytes(reader);

            FixedLength = reader.ReadInt32();
            Increment = reader.ReadSingle();
            IsCurrentNumberEnabled = reader.ReadBoolean();
            IsEndNumberEnabled = reader.ReadBoolean();
            IsRemoveLeadingZero = reader.ReadBoolean();
            NumarelRepresentation = (NumberSystemStyle) reader.ReadInt32();
            RepeatCount = reader.ReadInt32();
            // A fresh entry is created before each read, so its ResetTime stays the default
            // DateTime when the marker flag reads false.
            ResetTime1 = new ResetNumberInfo();
            ResetTime1.Deserialize(reader, deserializeVersion);
            ResetTime2 = new ResetNumberInfo();
            ResetTime2.Deserialize(reader, deserializeVersion);
            ResetTime3 = new ResetNumberInfo();
            ResetTime3.Deserialize(reader, deserializeVersion);

            // Streams below version 41 carry no Description, so the property keeps whatever value
            // it had before this call.
            if (deserializeVersion >= 41f)
            {
                Description = reader.ReadString();
            }
        }

        /// <summary>
        /// Initializes a new instance of the NumberSerialItemData class.
        /// </summary>
        public NumberSerialItemData()
        {
            // Defaults: start 5, current 7, end 20, step 2, fixed length 2, decimal, repeat 1; the
            // reset entries are created here so Clone and Serialize find them on any new instance.
            StartNumber = 5;
            CurrentNumber = 7;
            EndNumber = 20;
            FilterText = string.Empty;
            FixedLength = 2;
            Increment = 2;
            IsCurrentNumberEnabled = false;
            IsEndNumberEnabled = false;
            IsRemoveLeadingZero = false;
            NumarelRepresentation = NumberSystemStyle.Decimal;
            RepeatCount = 1;
            ResetTime1 = new ResetNumberInfo();
            ResetTime2 = new ResetNumberInfo();
            ResetTime3 = new ResetNumberInfo();
        }
    }
}
