using System;
using System.IO;

namespace ScanMaster.Data.SerialNumber
{
    /// <summary>
    /// Defines the reset time information of a serial number.
    /// </summary>
    public class ResetNumberInfo
    {
        private DateTime resetTime;
        private bool isEnabled;

        /// <summary>
        /// Gets or sets reset time.
        /// </summary>
        public DateTime ResetTime
        {
            get
            {
                return resetTime;
            }
            set
            {
                resetTime = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is enabled.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                isEnabled = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the ResetNumberInfo class.
        /// </summary>
        public ResetNumberInfo()
        {
            // The default DateTime has a time of 00:00:00.
            ResetTime = default(DateTime);
        }

        /// <summary>
        /// Deep copy of this object
        /// </summary>
        public ResetNumberInfo Clone()
        {
            var result = new ResetNumberInfo();
            result.IsEnabled = IsEnabled;
            var hour = ResetTime.Hour;
            var minute = ResetTime.Minute;
            var second = ResetTime.Second;
            // Only the time of day is kept. The date part is fixed, so two reset times compare by
            // clock time only.
            result.ResetTime = new DateTime(2018, 5, 3, hour, minute, second);

            return result;
        }

        /// <summary>
        /// Serializes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="serializeVersion">The serialize version.</param>
        public void Serialize(BinaryWriter writer, float serializeVersion)
        {
            writer.Write(IsEnabled);

            // A presence flag that Deserialize checks. It is always written as true, so the time
            // fields always follow.
            writer.Write(true);
            writer.Write(ResetTime.Hour);
            writer.Write(ResetTime.Minute);
            writer.Write(ResetTime.Second);
        }

        /// <summary>
        /// Deserializes the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="deserializeVersion">The deserialize version.</param>
        public void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            IsEnabled = reader.ReadBoolean();

            // When the flag is false, no time fields follow and the existing ResetTime is kept.
            if (reader.ReadBoolean())
            {
                var hour = reader.ReadInt32();
                var minute = reader.ReadInt32();
                var second = reader.ReadInt32();
                // Hour, minute and second must be valid, or the DateTime constructor throws.
                ResetTime = new DateTime(2018, 5, 3, hour, minute, second);
            }
        }
    }
}
