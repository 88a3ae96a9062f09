using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Defines a serial number
    /// </summary>
    public class SerialNumber
    {
        /// <summary>
        /// Serial Number Version 10
        /// </summary>
        public const float Version1000 = 10;

        /// <summary>
        /// Serial Number Version 10.01
        /// </summary>
        public const float Version1001 = 10.01f;

        /// <summary>
        /// The name property
        /// </summary>
        public string Name {get; private set;}

        /// <summary>
        /// The serial item list property
        /// </summary>
        public IList<SerialItem> SerialItemList { get; set; }

        /// <summary>
        /// The latest version
        /// </summary>
        public static float LatestVersion
        {
            // The version written first by Serialize, so raising it changes what Deserialize
            // expects to read back.
            get
            {
                return Version1001;
            }
        }

        /// <summary>
        /// Serializes a string as number of bytes and string
        /// </summary>
        /// <param name="writer">BinaryWriter instance</param>
        /// <param name="text">Text to serialize</param>
        void SerializeStringAsBytes(BinaryWriter writer, string text)
        {
            // Null and empty both write a zero count, so either one reads back as an empty string,
            // never null.
            if (string.IsNullOrEmpty(text))
            {
                writer.Write (0);
                return;
            }

             // The prefix is a byte count of UTF-16 text, not a character count: "AB" writes 4 and
             // then 4 bytes.
             byte[] bytes = Encoding.Unicode.GetBytes (text);
             writer.Write (bytes.Length);
             writer.Write (bytes);
         }

        /// <summary>
        /// Deserializes a string from a set of bytes
        /// </summary>
        /// <param name="reader">BinaryReader instance</param>
        /// <returns>Returns the deserialized string</returns>
        string DeserializeStringAsBytes(BinaryReader reader)
        {
            string value = string.Empty;

            // A zero count returns at once without reading any bytes, matching the single zero
            // written for null or empty text.
            int count = reader.ReadInt32();
            if (0 == count)
            {
                value = string.Empty;
                return value;
            }

            // ReadBytes may return fewer bytes than asked for at the end of the stream, and the
            // string is then built from what came back.
            byte[] bytes = reader.ReadBytes(count);
            value = Encoding.Unicode.GetString(bytes);
            return value;
        }

        /// <summary>
        /// Serializes the number reset
        /// </summary>
        /// <param name="writer">BinaryWriter instance</param>
        /// <param name="resetData">The ResetNumberAt instance</param>
        void SerializeNumberResetData(BinaryWriter writer, ResetNumberAt resetData)
        {
            // The enabled flag is written first, and a null reset counts as disabled.
            writer.Write(null != resetData && resetData.IsEnabled);

            // A presence flag follows, and the three time fields come after it only when it is
            // true, so the reader must test the same flag.
            if (null != resetData)
            {
                writer.Write(true);
                writer.Write(resetData.Hour);
                writer.Write(resetData.Minute);
                writer.Write(resetData.Second);
            }
            else
                writer.Write(false);
        }

        /// <summary>
        /// Deserializes the number reset
        /// </summary>
        /// <param name="reader">BinaryReader instance</param>
        /// <param name="resetData">The ResetNumberAt instance</param>
        /// <param name="version">The version</param>
        void DeserializeNumberResetData(BinaryReader reader, ResetNumberAt resetData, float version)
        {
            // The order here mirrors SerializeNumberResetData: the enabled flag, then the presence
            // flag, then hour, minute and second only if present.
            resetData.IsEnabled = reader.ReadBoolean();

            // With no stored time, the target keeps whatever hour, minute and second it already
            // held.
            if(reader.ReadBoolean())
            {
                int hour = reader.ReadInt32();
                int minute = reader.ReadInt32();
                int second = reader.ReadInt32();

                resetData.Hour = hour;
                resetData.Minute = minute;
                resetData.Second = second;
            }
        }

        /// <summary>
        /// Initializes a new instance of the SerialNumber class
        /// </summary>
        /// <param name="name">The serial number name</param>
        public SerialNumber(string name)
        {
            // Only null is refused; an empty name is accepted.
            if(null == name)
                throw new System.ArgumentNullException("name");

            this.Name = name; 
            this.SerialItemList = new List<SerialItem>();
        }

        /// <summary>
        /// Initializes a new instance of the SerialNumber class
        /// </summary>
        /// <param name="serialNumber">The SerialNumber instance</param>
        public SerialNumber(SerialNumber serialNumber):this(serialNumber.Name)
        {
            
            // The items themselves are shared with the source, not copied, so changing an item
            // through one list shows in the other.
            for(int i = 0; i < serialNumber.SerialItemList.Count; i++)
            {
                this.SerialItemList.Add(serialNumber.SerialItemList[i]);
            }

        }

        /// <summary>
        /// This method lets you serialize the serial number
        /// </summary>
        /// <param name="writer">The BinaryWriter instance</param>
        public void Serialize(BinaryWriter writer)
        {
            // Every record begins with a float version, followed by the name and then the item
            // count.
            writer.Write(LatestVersion);
            SerializeStringAsBytes(writer, Name);

			// A null list is written as a count of zero, so it reads back as an empty list.
			if (null != SerialItemList)
			{
				writer.Write (SerialItemList.Count);

				for (int i = 0; i < SerialItemList.Count; i++)
				{
					SerialItem item = SerialItemList [i];
					// The type code comes before each item's fields so that the reader knows which
					// field layout follows.
					writer.Write ((int) item.SerialItemType);

					switch (item.SerialItemType)
					{
						case SerialItemStyle.FixedText:
							{
								TextSerialItem itemText = (TextSerialItem)item;
								SerializeStringAsBytes (writer, itemText.Text);
							}
							break;
						// User name and new line items store only their type code and have no
						// field data.
						case SerialItemStyle.UserName:
							{
								UserSerialItem itemUserName = (UserSerialItem)item;
							}
							break;
						case SerialItemStyle.NewLine:
							{
								NewLineSerialItem itemNewLine = new NewLineSerialItem();
							}
							break;
						case SerialItemStyle.Number:
							{
								NumberSerialItem itemNumber = (NumberSerialItem)item;
								// The write order of these fields has to match the read order in
								// both Deserialize methods exactly.
								writer.Write (itemNumber.StartNumber);
								writer.Write (itemNumber.CurrentNumber);
								writer.Write (itemNumber.EndNumber);
								string filterText = itemNumber.FilterText;
								// The filter text is always written in the current format; readers
								// of records older than Version1001 skip it.
								SerializeStringAsBytes (writer, filterText);
								writer.Write (itemNumber.FixedLength);
								writer.Write (itemNumber.Increment);
								writer.Write (itemNumber.IsCurrentNumberEnabled);
								writer.Write (itemNumber.IsEndNumberEnabled);
								writer.Write (itemNumber.IsRemoveLeadingZero);
								writer.Write ((int) itemNumber.NumarelRepresentation);
								writer.Write (itemNumber.RepeatCount);
								SerializeNumberResetData(writer, itemNumber.ResetTime1);
								SerializeNumberResetData(writer, itemNumber.ResetTime2);
								SerializeNumberResetData(writer, itemNumber.ResetTime3);
							}
							break;
						case SerialItemStyle.DateCode:
							{
								DateSerialItem itemDate = (DateSerialItem)item;
								// The date fields are written even when the current date is in
								// use, so the record has the same layout either way.
								writer.Write (itemDate.UseCurrentDate);
								writer.Write (itemDate.Year);
								writer.Write (itemDate.Month);
								writer.Write (itemDate.Day);
                                SerializeStringAsBytes(writer, itemDate.CodeFormat);
								writer.Write (itemDate.IncrementYears);
								writer.Write (itemDate.IncrementMonths);
								writer.Write (itemDate.IncrementWeeks);
								writer.Write (itemDate.IncrementDays);
							}
							break;
						case SerialItemStyle.TimeCode:
							{
								TimeSerialItem itemTime = (TimeSerialItem)item;
								writer.Write (itemTime.UseCurrentTime);
								writer.Write (itemTime.Hour);
								writer.Write (itemTime.Minute);
								writer.Write (itemTime.Second);
                                SerializeStringAsBytes(writer, itemTime.CodeFormat);
								writer.Write (itemTime.IncrementHours);
								writer.Write (itemTime.IncrementMinutes);
								writer.Write (itemTime.IncrementSeconds);
							}
							break;
					}
				}
			}
			else
			{
				writer.Write (0);
			}
		}

        /// <summary>
        /// Deserializes the serial number
        /// </summary>
        /// <param name="reader">The BinaryReader instance</param>
        public void Deserialize(BinaryReader reader)
        {
            //Reading the version
            float version = reader.ReadSingle();
            
            //Read the name
            Name = DeserializeStringAsBytes(reader);

            //Reading No of items
            int count = reader.ReadInt32();

			for (int i = 0; i < count; i++)
			{
				// The type code is read from the stream and not checked, so an unknown code adds
				// no item and reads none of its fields, leaving the reader misaligned for whatever
				// follows.
				SerialItemStyle serialItemStyle = (SerialItemStyle)reader.ReadInt32 ();
				SerialItem item = null;

				switch (serialItemStyle)
				{
					case SerialItemStyle.FixedText:
						{
                            TextSerialItem itemText = new TextSerialItem();
                            itemText.Text = DeserializeStringAsBytes(reader);
							item = itemText;
						}
						break;
					case SerialItemStyle.UserName:
						{
							UserSerialItem itemUserName = new UserSerialItem();
							item = itemUserName;
						}
						break;
					case SerialItemStyle.NewLine:
						{
							NewLineSerialItem itemNewLine = new NewLineSerialItem();
							item = itemNewLine;
						}
						break;
					case SerialItemStyle.Number:
						{
							NumberSerialItem itemNumber = new NumberSerialItem();
							itemNumber.StartNumber = reader.ReadSingle ();
							itemNumber.CurrentNumber = reader.ReadSingle ();
							itemNumber.EndNumber = reader.ReadSingle ();


                            // Records older than Version1001 carry no filter text, so in that case
                            // the item keeps the empty default from its constructor.
                            if (version >= Version1001)
                            {
                                itemNumber.FilterText = DeserializeStringAsBytes(reader);
                            }

                            
							itemNumber.FixedLength = reader.ReadInt32 ();
							itemNumber.Increment = reader.ReadSingle ();
							itemNumber.IsCurrentNumberEnabled = reader.ReadBoolean ();
							itemNumber.IsEndNumberEnabled = reader.ReadBoolean ();
							itemNumber.IsRemoveLeadingZero = reader.ReadBoolean ();
							itemNumber.NumarelRepresentation = (NumberSystemStyle)reader.ReadInt32 ();

							itemNumber.RepeatCount = reader.ReadInt32 ();
                            // Fresh reset objects are made first because the reset reader only
                            // fills in an existing instance.
                            itemNumber.ResetTime1 = new ResetNumberAt();
                            DeserializeNumberResetData(reader, itemNumber.ResetTime1, version);
                            itemNumber.ResetTime2 = new ResetNumberAt();
                            DeserializeNumberResetData(reader, itemNumber.ResetTime2, version);
                            itemNumber.ResetTime3 = new ResetNumberAt();
                            DeserializeNumberResetData(reader, itemNumber.ResetTime3, version);

							item = itemNumber;

						}
						break;
					case SerialItemStyle.DateCode:
						{
							DateSerialItem itemDate = null;
							// The year, month and day are read in the order they were written, and
							// only afterwards is the constructor chosen, so that the stream stays
							// aligned in both cases.
							bool useCurrentDate = reader.ReadBoolean ();

							int year = reader.ReadInt32 ();
							int month = reader.ReadInt32 ();
							int day = reader.ReadInt32 ();

							if (useCurrentDate)
							{
								itemDate = new DateSerialItem ();
							}
							else
							{
								// The constructor takes day, month, year, which is the reverse of
								// the stored order.
								itemDate = new DateSerialItem (day, month, year);
							}

							itemDate.UseCurrentDate = useCurrentDate;
                            itemDate.CodeFormat = DeserializeStringAsBytes(reader);
							itemDate.IncrementYears = reader.ReadInt32 ();
							itemDate.IncrementMonths = reader.ReadInt32 ();
							itemDate.IncrementWeeks = reader.ReadInt32 ();
							itemDate.IncrementDays = reader.ReadInt32 ();

							item = itemDate;
						}
						break;
					case SerialItemStyle.TimeCode:
						{
							// The first instance made here is replaced in both branches below.
							TimeSerialItem itemTime = new TimeSerialItem ();
							bool useCurrentTime = reader.ReadBoolean ();

							int hour = reader.ReadInt32 ();
							int minute = reader.ReadInt32 ();
							int second = reader.ReadInt32 ();

							if (useCurrentTime)
							{
								itemTime = new TimeSerialItem ();
							}
							else
							{
								// The constructor takes second, minute, hour, which is the reverse
								// of the stored order.
								itemTime = new TimeSerialItem (second, minute, hour);
							}

							itemTime.UseCurrentTime = useCurrentTime;
                            itemTime.CodeFormat = DeserializeStringAsBytes(reader);
							itemTime.IncrementHours = reader.ReadInt32 ();
							itemTime.IncrementMinutes = reader.ReadInt32 ();
							itemTime.IncrementSeconds = reader.ReadInt32 ();

							item = itemTime;
						}
						break;
				}

				// A null item comes only from an unknown type code, and it is dropped instead of
				// being added to the list.
				if (null != item)
				{
					// Items are appended, so reading into an object that already holds items keeps
					// the old ones.
					SerialItemList.Add (item);
				}
			}
		}

        /// <summary>
        /// This method lets you deserialize the serial number
        /// </summary>
        /// <param name="reader">The BinaryReader instance</param>
        /// <param name="version">The version</param>
        public void Deserialize(BinaryReader reader, float version)
        {
            // In this overload the version comes from the caller and is not read from the stream;
            // at 31 or below the record is taken to have no version prefix of its own.
            if (version <= 31)
            {
                //Read the name
                Name = DeserializeStringAsBytes(reader);

                //Reading No of items
                int count = reader.ReadInt32();

                for (int i = 0; i < count; i++)
                {
                    SerialItemStyle serialItemStyle = (SerialItemStyle)reader.ReadInt32();
                    SerialItem item = null;

                    switch (serialItemStyle)
                    {
                        case SerialItemStyle.FixedText:
                            {
                                TextSerialItem itemText = new TextSerialItem();
                                itemText.Text = DeserializeStringAsBytes(reader);
                                item = itemText;
                            }
                            break;
                        case SerialItemStyle.UserName:
                            {
                                UserSerialItem itemUserName = new UserSerialItem();
                                item = itemUserName;
                            }
                            break;
                        case SerialItemStyle.NewLine:
                            {
                                NewLineSerialItem itemNewLine = new NewLineSerialItem();
                                item = itemNewLine;
                            }
                            break;
                        case SerialItemStyle.Number:
                            {
                                NumberSerialItem itemNumber = new NumberSerialItem();
                                itemNumber.StartNumber = reader.ReadSingle();
                                itemNumber.CurrentNumber = reader.ReadSingle();
                                itemNumber.EndNumber = reader.ReadSingle();
                                // In this format the filter text is always present, with no check
                                // of its version.
                                itemNumber.FilterText = DeserializeStringAsBytes(reader);
                                itemNumber.FixedLength = reader.ReadInt32();
                                itemNumber.Increment = reader.ReadSingle();
                                itemNumber.IsCurrentNumberEnabled = reader.ReadBoolean();
                                itemNumber.IsEndNumberEnabled = reader.ReadBoolean();
                                itemNumber.IsRemoveLeadingZero = reader.ReadBoolean();
                                itemNumber.NumarelRepresentation = (NumberSystemStyle)reader.ReadInt32();

                                itemNumber.RepeatCount = reader.ReadInt32();

                                itemNumber.ResetTime1 = new ResetNumberAt();
                                DeserializeNumberResetData(reader, itemNumber.ResetTime1, version);
                                itemNumber.ResetTime2 = new ResetNumberAt();
                                DeserializeNumberResetData(reader, itemNumber.ResetTime2, version);
                                itemNumber.ResetTime3 = new ResetNumberAt();
                                DeserializeNumberResetData(reader, itemNumber.ResetTime3, version);

                                item = itemNumber;

                            }
                            break;
                        case SerialItemStyle.DateCode:
                            {
                                DateSerialItem itemDate = null;
                                bool useCurrentDate = reader.ReadBoolean();

                                int year = reader.ReadInt32();
                                int month = reader.ReadInt32();
                                int day = reader.ReadInt32();

                                if (useCurrentDate)
                                {
                                    itemDate = new DateSerialItem();
                                }
                                else
                                {
                                    itemDate = new DateSerialItem(day, month, year);
                                }

                                itemDate.UseCurrentDate = useCurrentDate;
                                itemDate.CodeFormat = DeserializeStringAsBytes(reader);
                                itemDate.IncrementYears = reader.ReadInt32();
                                itemDate.IncrementMonths = reader.ReadInt32();
                                itemDate.IncrementWeeks = reader.ReadInt32();
                                itemDate.IncrementDays = reader.ReadInt32();

                                item = itemDate;
                            }
                            break;
                        case SerialItemStyle.TimeCode:
                            {
                                TimeSerialItem itemTime = new TimeSerialItem();
                                bool useCurrentTime = reader.ReadBoolean();

                                int hour = reader.ReadInt32();
                                int minute = reader.ReadInt32();
                                int second = reader.ReadInt32();

                                if (useCurrentTime)
                                {
                                    itemTime = new TimeSerialItem();
                                }
                                else
                                {
                                    itemTime = new TimeSerialItem(second, minute, hour);
                                }

                                itemTime.UseCurrentTime = useCurrentTime;
                                itemTime.CodeFormat = DeserializeStringAsBytes(reader);
                                itemTime.IncrementHours = reader.ReadInt32();
                                itemTime.IncrementMinutes = reader.ReadInt32();
                                itemTime.IncrementSeconds = reader.ReadInt32();

                                item = itemTime;
                            }
                            break;
                    }

                    if (null != item)
                    {
                        SerialItemList.Add(item);
                    }
                }
            }
            else
            {
                // Above 31 the record is taken to carry its own version, so the reading goes to
                // the overload that reads that prefix first.
                Deserialize(reader);
            }
        }

    }

    /// <summary>
    /// Defines a serial number extended
    /// </summary>
public class SerialNumberEx
{
    /// <summary>
    /// Gets the serial number instance
    /// </summary>
    public SerialNumber SerialNumber { get; private set; }

	/// <summary>
	/// This property is used to define whether the new line character is considered a marking alignment character or not.
	/// Setting this property to false means the new line character will be printed as a new line and the marking alignment is adjusted accordingly.
	/// Setting this property to true means the new line character will be ignored and not printed as if it was a character that is to be marked.
	/// The marking alignment here is relative to the line that will be updated with the serial number - it is used in the context of serialization-on-the-fly.
	/// The marking alignment can be set using ScanDevice.OrientMarkingAlignment after all the other properties like ScanDevice.ScanHead are set.
	/// It is not affected by this property and thus has the same behaviour as while printing.
	/// This property will have no effect while printing or on a text header/footer.
	/// </summary>
	[SmapiCppIncluded]
    public bool IgnoreNewLineCharacter { get; set; }

    /// <summary>
    /// Initializes a new instance of the SerialNumberEx class
    /// </summary>
    /// <param name="serialNumber">The SerialNumber instance</param>
	public SerialNumberEx(SerialNumber serialNumber)
    {
        // The instance is held by reference, not copied.
        this.SerialNumber = serialNumber;
		this.IgnoreNewLineCharacter = false;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="SerialNumberEx"/> class.
	/// </summary>
	/// <param name="serialNumber">The SerialNumber instance</param>
	/// <param name="isIgnoreNewLineCharacter">Whether the new line character is ignored</param>
	public SerialNumberEx (SerialNumber serialNumber, bool isIgnoreNewLineCharacter)
	{
		this.SerialNumber = serialNumber;
		this.IgnoreNewLineCharacter = isIgnoreNewLineCharacter;
	}
}
}
