/*
 * View model behind the time-code serialization item view, holding the hour, minute, second,
 * increment, modify style and format choice as stored, change-notifying properties. The
 * constructor fills defaults and loads the list of predefined time formats. Initialize copies a
 * TimeSerialItemData into the properties, and GenerateSerializationItem writes them back into that
 * same data object, creating one only if none was given. The format is kept either as the caption
 * of a selected predefined entry or as a custom format string, chosen by IsPredefineModeUse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ScanMaster.Data.SerialNumber;

namespace ScanMaster.SerialNumber.ViewModel
{
    using ScanMaster.Data.SerialNumber;
    using global::ScanMasterDesigner.Framework.Wpf.Controls.Docking;
    using View;

    /// <summary>
    /// Time code serialization item view model class. This class exposes the time code serialization
    /// item properties.
    /// </summary>
    [DataTemplateView(typeof(TimeCodeItemView))]
    public class TimeCodeItemVM : SerialItemVM
    {
        #region     Private Members

        /// <summary>
        /// Data object from the last Initialize call; GenerateSerializationItem writes into and
        /// returns this instance, so edits reach the caller's object rather than a copy.
        /// </summary>
        TimeSerialItemData _timeSerializeItem;
        List<DateTimeDataProvider> _timeFormatList;
        /// <summary>
        /// Cached preview of CustomCodeFormat, recalculated only inside that property's setter, so
        /// it reflects the time at the last format change.
        /// </summary>
        string _customTimeCode;
        #endregion  //Private Members

        #region     Constructors

        internal TimeCodeItemVM()
            : base()
        {
            // The style and the empty list are set before InitializeViewModel runs, because that
            // method fills _timeFormatList and selects from it.
            SerializeStyle = SerialItemDataStyle.TimeCode;
            _timeFormatList = new List<DateTimeDataProvider>();

            // Call initialization funtion.
            InitializeViewModel();
        }

        #endregion  //Constructors

        #region     Properties

        #region Bond/Release
        /// <summary>
        /// Gets or sets the serializing style of the time code.
        /// </summary>
        public SerialItemDataStyle SerializeStyle
        {
            set
            {
                // Each setter in this class raises CanCommit only when SetToStore reports a
                // change, so re-assigning the same value sends no notification.
                if(SetToStore(() => SerializeStyle, value))
                {
                    RaisePropertyChanged(() => CanCommit);
                }
            }
            get { return GetFromStore(() => SerializeStyle); }
        }

        /// <summary>
        /// Gets or sets the time hour value.
        /// </summary>
        public int Hour
        {
            get { return GetFromStore(() => Hour); }
            set
            {
                if (SetToStore(() => Hour, value))
                {
                    RaisePropertyChanged(() => CanCommit);
                }
            }
        }

        /// <summary>
        /// Gets or sets the minutes value.
        /// </summary>
        public int Minute
        {
            get { return GetFromStore(() => Minute); }
            set
            {
                if (SetToStore(() => Minute, value))
                {
                    RaisePropertyChanged(() => CanCommit);
                }
            }
        }

        /// <summary>
        /// Gets or sets the seconds value.
        /// </summary>
        public int Second
        {
            get { return GetFromStore(() => Second); }
            set
            {
                if (SetToStore(() => Second, value))
                {
                    RaisePropertyChanged(() => CanCommit);
                }
            }
        }

        /// <summary>
        /// Gets or sets the increment step size.
        /// </summary>
        public int Increment
        {
            get { return GetFromStore(() => Increment); }
            set
            {
                if (SetToStore(() => Increment, value))
                {
                    RaisePropertyChanged(() => CanCommit);
                }
            }
        }

        /// <summary>
        /// Gets or sets the predefined time code format.
        /// </summary>
        public string CodeFormat
        {
            get { return GetFromStore(() => CodeFormat); }
            set 
            {
                if (SetToStore(() => CodeFormat, value))
                {
                    RaisePropertyChanged(() => CanCommit);
                }
            }
        }

        public TimeCodeModifyStyle ModifyCodeStyle
        {
            get { return GetFromStore(() => ModifyCodeStyle); }
            set
            {
                if (SetToStore(() => ModifyCodeStyle, value))
                {
                    RaisePropertyChanged(() => CanCommit);
                }
            }
        }

        /// <summary>
        /// Adjustment value about hour, minute, and second.
        /// </summary>
        public int AdjustValue
        {
            get { return GetFromStore(() => AdjustValue); }
            set
            {
                if (SetToStore(() => AdjustValue, value))
                {
                    RaisePropertyChanged(() => CanCommit);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value that indicates predefined mode or custom mode.
        /// </summary>
        public bool IsPredefineModeUse
        {
            get { return GetFromStore(() => IsPredefineModeUse); }
            set
            {
                if (SetToStore(() => IsPredefineModeUse, value))
                {
                    RaisePropertyChanged(() => CanCommit);
                }

                // Raised even when the value did not change, because the SelectedTimeFormat getter
                // depends on this mode flag and bindings must re-read it.
                RaisePropertyChanged(() => SelectedTimeFormat);
            }
        }

        /// <summary>
        /// Saved to and loaded from the data object's IsAdjustDateUsed flag.
        /// </summary>
        public bool IsAdjustDateEnabled
        {
            get { return GetFromStore(() => IsAdjustDateEnabled); }
            set
            {
                if (SetToStore(() => IsAdjustDateEnabled, value))
                {
                    RaisePropertyChanged(() => CanCommit);
                }
            }
        }
        #endregion

        #region No Bond/No Release

        /// <summary>
        /// Returns the same list instance that InitializeViewModel filled; it is not copied.
        /// </summary>
        public List<DateTimeDataProvider> TimeFormatList
        {
            get { return _timeFormatList; }
        }

        public DateTimeDataProvider SelectedTimeFormat
        {
            // In custom mode this returns null, but the stored selection is kept, so switching
            // back to predefined mode restores the earlier choice.
            get { return (IsPredefineModeUse) ? GetFromStore(() => SelectedTimeFormat) : null; }
            set
            {
                if (SetToStore(() => SelectedTimeFormat, value))
                {
                    RaisePropertyChanged(() => CanCommit);
                }
            }
        }

        /// <summary>
        /// Gets or sets the custom time code format.
        /// </summary>
        public string CustomCodeFormat
        {
            get { return GetFromStore(() => CustomCodeFormat); }
            set
            {
                if (SetToStore(() => CustomCodeFormat, value))
                {
                    // The preview text is rebuilt from the new format here and only here;
                    // CustomCodeFormatText then raises its own notification.
                    _customTimeCode = SerialItemVMSupportiveFunctions.GetCurrentFomatedTime(this.CustomCodeFormat);
                    RaisePropertyChanged(() => CanCommit);
                    RaisePropertyChanged(() => CustomCodeFormatText);
                }
            }
        }

        /// <summary>
        /// Gets the custom code format as text.
        /// </summary>
        public string CustomCodeFormatText
        {
            get { return _customTimeCode; }
        }

        /// <summary>
        /// Gets or sets the item description.
        /// </summary>
        public string ItemDescription
        {
            get { return GetFromStore(() => ItemDescription); }
            set
            {
                if (SetToStore(() => ItemDescription, value))
                {
                    RaisePropertyChanged(() => CanCommit);
                }
            }
        }
        #endregion

        #endregion  //Properties

        #region     Methods

        /// <summary>
        /// Initialize the view model.
        /// </summary>
        void InitializeViewModel()
        {
            // Defaults give 12:00:00 with an increment of 15 and predefined mode. Assigning
            // string.Empty to CustomCodeFormat goes through its setter, which also computes the
            // first preview text.
            Hour = 12;
            Second = 0;
            Minute = 0;
            ModifyCodeStyle = TimeCodeModifyStyle.RevertToMidnight;
            CustomCodeFormat = string.Empty;
            Increment = 15;
            IsPredefineModeUse = true;

            SerialItemVMSupportiveFunctions.LoadTimeItems(_timeFormatList);
            // FirstOrDefault yields null if LoadTimeItems added nothing, leaving no selection.
            SelectedTimeFormat = _timeFormatList.FirstOrDefault();
        }

        /// <summary>
        /// The item must be a TimeSerialItemData; the as-cast yields null for any other type and
        /// the next line then dereferences it.
        /// </summary>
        public override void Initialize(SerialItemData item)
        {
            _timeSerializeItem = item as TimeSerialItemData;

            Hour = _timeSerializeItem.Hour;
            Minute = _timeSerializeItem.Minute;
            Second = _timeSerializeItem.Second;
            IsAdjustDateEnabled = _timeSerializeItem.IsAdjustDateUsed;
            ModifyCodeStyle = _timeSerializeItem.ModifyStyle;
            Increment = _timeSerializeItem.Increment;
            ItemDescription = _timeSerializeItem.Description;
            // The mode is set before the format is read, because the branch below depends on it
            // and the SelectedTimeFormat getter returns null in custom mode.
            IsPredefineModeUse = (_timeSerializeItem.IsCustomFormatUsed == false);

            string format = _timeSerializeItem.CodeFormat;
            if(IsPredefineModeUse)
            {
                // A null or empty format, or a caption that matches no list entry, leaves the
                // current selection, which is the default first entry from InitializeViewModel
                // unless changed since.
                if(string.IsNullOrEmpty(format) == false)
                {
                    foreach(DateTimeDataProvider timeFormat in _timeFormatList)
                    {
                        // Matching is by caption with string.Equals, an exact, case-sensitive
                        // comparison; the first match wins.
                        if(string.Equals(timeFormat.FormatCaption, format))
                        {
                            SelectedTimeFormat = timeFormat;
                            break;
                        }
                    }
                }
            }
            else
            {
                // Going through the property setter refreshes the preview text as well. In
                // predefined mode CustomCodeFormat is left untouched, keeping whatever value it
                // held before.
                CustomCodeFormat = format;
            }
        }

        public override SerialItemData GenerateSerializationItem()
        {
            // Without a prior Initialize call a fresh data object is created and kept, so later
            // calls keep returning that same instance.
            if(_timeSerializeItem == null)
            {
                _timeSerializeItem = new TimeSerialItemData();
            }

            _timeSerializeItem.Hour = Hour;
            _timeSerializeItem.Minute = Minute;
            _timeSerializeItem.Second = Second;
            _timeSerializeItem.IsAdjustDateUsed = IsAdjustDateEnabled;
            _timeSerializeItem.ModifyStyle = ModifyCodeStyle;
            _timeSerializeItem.Increment = Increment;
            _timeSerializeItem.Description = ItemDescription;
            // The stored flag is the inverse of IsPredefineModeUse, matching how Initialize reads
            // it back.
            _timeSerializeItem.IsCustomFormatUsed = (IsPredefineModeUse == false);

            // Stays empty when predefined mode has no selected entry.
            string format = string.Empty;
            if(IsPredefineModeUse)
            {
                if(SelectedTimeFormat != null)
                {
                    // The caption, not a format pattern, is saved; Initialize finds the entry
                    // again by comparing against FormatCaption.
                    format = SelectedTimeFormat.FormatCaption;
                }
            }
            else
            {
                format = CustomCodeFormat;
            }

            // In custom mode the raw custom string is stored, so the same CodeFormat field holds
            // either a caption or a pattern depending on IsCustomFormatUsed.
            _timeSerializeItem.CodeFormat = format;

            return _timeSerializeItem;
        }

        #endregion  //Methods
    }
}
