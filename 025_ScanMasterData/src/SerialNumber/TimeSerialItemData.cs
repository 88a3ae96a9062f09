namespace ScanMaster.Data.SerialNumber
{
    using System;
    using System.IO;
    using Ixtador.Framework.Serialize;

    public class TimeSerialItemData : SerialItemData
    {
        #region Properties

        /// <summary>
        /// Gets or sets the code format.
        /// </summary>
        /// <value>The code format.</value>
        private string codeFormat;
        /// <summary>
        /// Gets or sets the code format.
        /// </summary>
        /// <value>The code format.</value>
        public string CodeFormat
        {
            get { return this.codeFormat; }
            set { this.codeFormat = value; }
        }

        /// <summary>
        /// Hour 
        /// </summary>        
        private int hour;

        /// <summary>
        /// Hour 
        /// </summary>        
        public int Hour
        {
            get { return this.hour; }
            set { this.hour = value; }
        }

        /// <summary>
        /// Minute
        /// </summary>        
        private int minute;

        /// <summary>
        /// Minute
        /// </summary>        
        public int Minute
        {
            get { return this.minute; }
            set { this.minute = value; }
        }

        /// <summary>
        /// Second
        /// </summary>
        private int second;

        /// <summary>
        /// Second
        /// </summary>
        public int Second
        {
            get { return this.second; }
            set { this.second = value; }
        }

        /// <summary>
        /// is Adjust Date Used
        /// </summary>
        private bool isAdjustDateUsed;

        /// <summary>
        /// is Custom Format Used
        /// </summary>
        private bool isCustomFormatUsed;

        /// <summary>
        /// increment
        /// </summary>
        private int increment;

        /// <summary>
        /// increment
        /// </summary>
        public int Increment
        {
            get { return this.increment; }
            set { this.increment = value; }
        }

        /// <summary>
        /// modifyStyle
        /// </summary>
        private TimeCodeModifyStyle modifyStyle;

        /// <summary>
        /// modifyStyle
        /// </summary>
        public TimeCodeModifyStyle ModifyStyle
        {
            get { return this.modifyStyle; }
            set { this.modifyStyle = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is adjust date used].
        /// </summary>
        /// <value><c>true</c> if [is adjust date used]; otherwise, <c>false</c>.</value>
        public bool IsAdjustDateUsed
        {
            get { return this.isAdjustDateUsed; }
            set { this.isAdjustDateUsed = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is custom format used].
        /// </summary>
        /// <value><c>true</c> if [is custom format used]; otherwise, <c>false</c>.</value>
        public bool IsCustomFormatUsed
        {
            get { return this.isCustomFormatUsed; }
            set { this.isCustomFormatUsed = value; }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; set; }
        #endregion Properties

        /// <summary>
        /// Gets Item Text
        /// </summary>
        public override string ItemText
        {
            get
            {
                return "Time : " + CodeFormat;
            }
        }

        /// <summary>
        /// Gets Serial Item Type
        /// </summary>
        public override SerialItemDataStyle SerialItemType
        {
            get { return SerialItemDataStyle.TimeCode; }
        }

        /// <summary>
        /// Clone Serialization Item
        /// </summary>
        /// <returns>SerializationItem</returns>
        public override SerialItemData Clone()
        {
            TimeSerialItemData clone = new TimeSerialItemData();
            clone.Hour = Hour;
            clone.Minute = Minute;
            clone.Second = Second;
            clone.ModifyStyle = ModifyStyle;
            clone.Increment = Increment;
            clone.CodeFormat = CodeFormat;
            clone.IsAdjustDateUsed = IsAdjustDateUsed;
            clone.IsCustomFormatUsed = IsCustomFormatUsed;
            clone.Description = Description;
            return clone;
        }

        #region IBinarySerializable Methods
        /// <summary>
        /// Field order must match Deserialize. Description uses BinaryWriter's own string format,
        /// not the helper, so the reader must use ReadString.
        /// </summary>
        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            writer.Write(Hour);
            writer.Write(Minute);
            writer.Write(Second);
            writer.Write((int)ModifyStyle);
            writer.Write(IsCustomFormatUsed);
            writer.Write(IsAdjustDateUsed);
            writer.Write(Increment);
            SerializeHelper.SerializeStringAsBytes(writer, this.CodeFormat);

            // Null is written as an empty string, so a null Description loads back as empty, not
            // null.
            if (this.Description != null)
            {
                writer.Write(this.Description);
            }
            else
            {
                writer.Write(string.Empty);
            }
        }

        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            Hour = reader.ReadInt32();
            Minute = reader.ReadInt32();
            Second = reader.ReadInt32();
            ModifyStyle = (TimeCodeModifyStyle) reader.ReadInt32();
            IsCustomFormatUsed = reader.ReadBoolean();
            IsAdjustDateUsed = reader.ReadBoolean();
            Increment = reader.ReadInt32();
            CodeFormat = SerializeHelper.DeserializeStringAsBytes(reader);

            // Data older than 41.00 has no Description and leaves it null.
            if (deserializeVersion >= 41.00f)
            {
                this.Description = reader.ReadString();
            }
        }
        #endregion
    }

    /// <summary>
    /// Serializable Item Representation of the current user in unique serialization method.
    /// </summary>
    public class UserSerialItemData : SerialItemData
    {
        public override string ItemText
        {
            get
            {
                return "Current User";
            }
        }

        public override SerialItemDataStyle SerialItemType
        {
            get { return SerialItemDataStyle.UserName; }
        }

        public override SerialItemData Clone()
        {
            UserSerialItemData serializationItemData = new UserSerialItemData();
            return serializationItemData;
        }

        #region ISerializable Implementation
        /// <summary>
        /// The user item holds no data; only its type code, written by the owning variable, is
        /// stored.
        /// </summary>
        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
        }

        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
        }
        #endregion
    }
}
