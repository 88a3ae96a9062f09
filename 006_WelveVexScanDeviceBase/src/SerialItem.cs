using System;

namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Defines a serial item
    /// </summary>
    public class SerialItem
    {
        /// <summary>
        /// The serial item type property
        /// </summary>
        [SmapiCppIncluded]
        public virtual SerialItemStyle SerialItemType
        {
            // The base class has no setter and no value of its own, so a plain SerialItem reports
            // the default style; subclasses override this.
            get;
        }
    }

    /// <summary>
    /// Defines a new line serial item
    /// </summary>
    public class NewLineSerialItem : SerialItem
    {
        /// <summary>
        /// The serial item type property
        /// </summary>
        [SmapiCppIgnored]
        public override SerialItemStyle SerialItemType
        {
            get
            {
                return SerialItemStyle.NewLine;
            }
        }
    }

    /// <summary>
    /// Defines a time serial item
    /// </summary>
    public class TimeSerialItem : SerialItem
    {
        /// <summary>
        /// The code format property
        /// </summary>
        [SmapiCppIncluded]
        public string CodeFormat {get; set;}

        /// <summary>
        /// The second property
        /// </summary>
        [SmapiCppIncluded]
        public int Second {get; set;}

        /// <summary>
        /// The minute property
        /// </summary>
        [SmapiCppIncluded]
        public int Minute {get; set;}

        /// <summary>
        /// The hour property
        /// </summary>
        [SmapiCppIncluded]
        public int Hour {get; set;}

        /// <summary>
        /// The increment seconds property
        /// </summary>
        [SmapiCppIncluded]
        public int IncrementSeconds {get; set;}

        /// <summary>
        /// The increment minutes property
        /// </summary>
        [SmapiCppIncluded]
        public int IncrementMinutes {get; set;}

        /// <summary>
        /// The increment hours property
        /// </summary>
        [SmapiCppIncluded]
        public int IncrementHours {get; set;}

        /// <summary>
        /// The use current time property
        /// </summary>
        [SmapiCppIncluded]
        public bool UseCurrentTime {get; set;}

        /// <summary>
        /// The serial item type property
        /// </summary>
        [SmapiCppIgnored]
        public override SerialItemStyle SerialItemType
        {
            get
            {
                return SerialItemStyle.TimeCode;
            }
        }

        /// <summary>
        /// Initializes a new instance of the TimeSerialItem class
        /// </summary>
        public TimeSerialItem()
        {
            // A time item made without a time defaults to using the current time.
            UseCurrentTime = true;
            CodeFormat = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the TimeSerialItem class
        /// </summary>
        /// <param name="second">The second</param>
        /// <param name="minute">The minute</param>
        /// <param name="hour">The hour</param>
        public TimeSerialItem(int second, int minute, int hour)
        {
            // Supplying an explicit time turns off the use of the current time.
            UseCurrentTime = false;
            CodeFormat = string.Empty;

            Second = second;
            Minute = minute;
            Hour = hour;
        }

        /// <summary>
        /// This method lets you adjust the hour
        /// </summary>
        /// <param name="numberOfHours">The number of hours</param>
        [SmapiCppIncluded]
        public void AdjustHour(int numberOfHours)
        {
            // This replaces the stored offset rather than adding to it, so calling it twice keeps
            // only the last value.
            IncrementHours = numberOfHours;
        }

        /// <summary>
        /// This method lets you adjust the minute
        /// </summary>
        /// <param name="numberOfMinutes">The number of minutes</param>
        [SmapiCppIncluded]
        public void AdjustMinute(int numberOfMinutes)
        {
            // Like AdjustHour, this replaces the offset rather than adding to it.
            IncrementMinutes = numberOfMinutes;
        }

        /// <summary>
        /// This method lets you adjust the second
        /// </summary>
        /// <param name="numberOfSeconds">The number of seconds</param>
        [SmapiCppIncluded]
        public void AdjustSecond(int numberOfSeconds)
        {
            // Like AdjustHour, this replaces the offset rather than adding to it.
            IncrementSeconds = numberOfSeconds;
        }

    }

    /// <summary>
    /// Defines a User Serial Item
    /// </summary>
    public class UserSerialItem:SerialItem
    {        
        /// <summary>
        /// The serial item type property
        /// </summary>
        [SmapiCppIgnored]
        public override SerialItemStyle SerialItemType
        {
            get
            {
                return SerialItemStyle.UserName;
            }
        }
    }

    /// <summary>
    /// Defines a number serial item
    /// </summary>
    public class NumberSerialItem : SerialItem
    {
        /// <summary>
        ///  This property gets or sets the current number.
        /// </summary>
        [SmapiCppIncluded]
        public float CurrentNumber { get; set; }

        /// <summary>
        /// This property gets or sets the end number.
        /// </summary>
        [SmapiCppIncluded]
        public float EndNumber { get; set; }

        /// <summary>
        ///  This property gets or sets the alphanumeric values filter explicitly.
        /// </summary>
        [SmapiCppIncluded]
        public string FilterText { get; set; }

        /// <summary>
        /// This property sets fixed length for each increment values.
        /// </summary>
        [SmapiCppIncluded]
        public int FixedLength { get; set; }

        /// <summary>
        /// This property sets the next number sequence.
        /// </summary>
        [SmapiCppIncluded]
        public float Increment { get; set; }

        /// <summary>
        /// Indicates whether the current number is enabled.
        /// </summary>
        [SmapiCppIgnored]
        public bool IsCurrentNumberEnabled { get; set; }

        /// <summary>
        /// Indicates whether the end number is enabled.
        /// </summary>
        [SmapiCppIgnored]
        public bool IsEndNumberEnabled { get; set; }

        /// <summary>
        /// Indicates whether the number needs to removed leading zero.
        /// </summary>
        [SmapiCppIgnored]
        public bool IsRemoveLeadingZero { get; set; }

        /// <summary>
        /// This property gets or sets the number representation system.
        /// </summary>
        [SmapiCppIncluded]
        public NumberSystemStyle NumarelRepresentation { get; set; }

        /// <summary>
        /// This property specifies number to be repeated on how many times.
        /// </summary>
        [SmapiCppIncluded]
        public int RepeatCount { get; set; }

        /// <summary>
        /// This property gets or sets the reset number value at the specified time.
        /// Time 1
        /// </summary>
        [SmapiCppIncluded]
        public ResetNumberAt ResetTime1 { get; set; }

        /// <summary>
        /// This property gets or sets the reset number value at the specified time.
        /// Time 2
        /// </summary>
        [SmapiCppIncluded]
        public ResetNumberAt ResetTime2 { get; set; }

        /// <summary>
        /// This property gets or sets the reset number value at the specified time.
        /// Time 3
        /// </summary>
        [SmapiCppIncluded]
        public ResetNumberAt ResetTime3 { get; set; }

        /// <summary>
        /// This property gets or sets the start number.
        /// </summary>
        [SmapiCppIncluded]
        public float StartNumber { get; set; }

        /// <summary>
        /// The serial item type property
        /// </summary>
        [SmapiCppIgnored]
        public override SerialItemStyle SerialItemType
        {
            get
            {
                return SerialItemStyle.Number;
            }
        }

        /// <summary>
        /// Initializes a new instance of the NumberSerialItem class
        /// </summary>
        public NumberSerialItem()
        {
            // These are the defaults a new item starts with; they are also the values that
            // pre-Version1001 records keep for any field those records did not store.
            this.StartNumber = 5F;
            this.CurrentNumber = 7F;
            this.EndNumber = 20F;
            this.FilterText = string.Empty;
            this.FixedLength = 2;
            this.Increment = 2F;
            this.IsCurrentNumberEnabled = false;
            this.IsEndNumberEnabled = false;
            this.IsRemoveLeadingZero = false;
            this.NumarelRepresentation = NumberSystemStyle.Decimal;
            this.RepeatCount = 1;
            // The three reset times are never null after construction, so the serializer always
            // writes their time fields.
            this.ResetTime1 = new ResetNumberAt();
            this.ResetTime2 = new ResetNumberAt();
            this.ResetTime3 = new ResetNumberAt();
        }
    }

    /// <summary>
    /// Defines a reset number instance
    /// </summary>
    public class ResetNumberAt
    {
        #region Public Properties

        /// <summary>
        /// The hour property
        /// </summary>
        [SmapiCppIncluded]
        public int Hour { get; set; }

        /// <summary>
        /// The minute property
        /// </summary>
        [SmapiCppIncluded]
        public int Minute { get; set; }

        /// <summary>
        /// The second property
        /// </summary>
        [SmapiCppIncluded]
        public int Second { get; set; }

        /// <summary>
        /// The is enabled property
        /// </summary>
        [SmapiCppIncluded]
        public bool IsEnabled { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ResetNumberAt class
        /// </summary>
        public ResetNumberAt()
        {
        }

        /// <summary>
        /// Instance of the object created. Also initalizes the hour, minute and second
        /// </summary>
        /// <param name="hour">
        /// The hour parameter is the hour of the day on the 24 hour time system. This parameter is the hour component of the time at which the reset number will occur.
        /// </param>
        /// <param name="minute">
        /// The minute parameter is the minute of the hour. This parameter is the minute component of the time at which the reset number will occur.
        /// </param>
        /// <param name="second">
        /// The second parameter is the second of the minute. This parameter is the second component of the time at which the reset number will occur.
        /// </param>
        public ResetNumberAt(int hour, int minute, int second)
        {
            // The values are not checked against a 24 hour clock or a 60 minute range.
            this.Hour = hour;
            this.Minute = minute;
            this.Second = second;
        }

        #endregion
    }
}
