/*
 * A view model for one date-code part of a serial number, shown through DateCodeItemView. Its
 * constructor fills default values from ConstantTable and loads the list of predefined date
 * formats. Initialize(SerialItemData) copies a DateSerialItemData into the bound properties, and
 * GenerateSerializationItem writes them back and returns it. Each property is kept in the base
 * class store, and a changed value raises CanCommit. The format list must be loaded before
 * Initialize(SerialItemData) runs, because a saved predefined format is found by matching its
 * caption against that list.
 */
using A;
using System;
using System.Collections.Generic;
using System.Linq;
using ScanMaster.Data.SerialNumber;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;

namespace ScanMaster.SerialNumber.ViewModel
{
    [DataTemplateView(typeof(ScanMaster.SerialNumber.View.DateCodeItemView))]
    public class DateCodeItemVM : SerialItemVM
    {
        /// <summary>
        /// Holds the item from Initialize(SerialItemData), so GenerateSerializationItem updates and
        /// returns that same object instead of creating a new one.
        /// </summary>
        DateSerialItemData _dateSerialItemData;
        List<DateTimeDataProvider> _dateFormatList;
        /// <summary>
        /// Holds the preview text for CustomCodeFormat. It is only recomputed when CustomCodeFormat
        /// actually changes.
        /// </summary>
        string _customCodeFormatText;

        internal DateCodeItemVM()
        {
            this.SerializeStyle = (SerialItemDataStyle)ConstantTable.Get(45999);

            // The list must exist before Initialize, because LoadDateItems fills it in place.
            this._dateFormatList = new List<DateTimeDataProvider>();

            this.Initialize();
        }

        #region Actual Used Properties
        public SerialItemDataStyle SerializeStyle
        {
            get { return GetFromStore(() => SerializeStyle); }
            set
            {
                if (SetToStore(() => SerializeStyle, value))
                    RaisePropertyChanged(() => CanCommit);
            }
        }
        public int Year
        {
            get { return GetFromStore(() => Year); }
            set
            {
                if (SetToStore(() => Year, value))
                    RaisePropertyChanged(() => CanCommit);
            }
        }
        public int Month
        {
            get { return GetFromStore(() => Month); }
            set
            {
                if (SetToStore(() => Month, value))
                    RaisePropertyChanged(() => CanCommit);
            }
        }
        public int Day
        {
            get { return GetFromStore(() => Day); }
            set
            {
                if (SetToStore(() => Day, value))
                    RaisePropertyChanged(() => CanCommit);
            }
        }
        public int Increment
        {
            get { return GetFromStore(() => Increment); }
            set
            {
                if (SetToStore(() => Increment, value))
                    RaisePropertyChanged(() => CanCommit);
            }
        }
        public DateCodeModifyStyle ModifyCodeStyle
        {
            get { return GetFromStore(() => ModifyCodeStyle); }
            set
            {
                if (SetToStore(() => ModifyCodeStyle, value))
                    RaisePropertyChanged(() => CanCommit);
            }
        }
        public int AdjustValue
        {
            get { return GetFromStore(() => AdjustValue); }
            set
            {
                if (SetToStore(() => AdjustValue, value))
                    RaisePropertyChanged(() => CanCommit);
            }
        }
        public string ItemDescription
        {
            get { return GetFromStore(() => ItemDescription); }
            set
            {
                if (SetToStore(() => ItemDescription, value))
                    RaisePropertyChanged(() => CanCommit);
            }
        }
        public bool IsPredefineModeUse
        {
            get { return GetFromStore(() => IsPredefineModeUse); }
            set
            {
                if (SetToStore(() => IsPredefineModeUse, value))
                    RaisePropertyChanged(() => CanCommit);

                // Raised even when the flag did not change, because the SelectedDateFormat getter
                // depends on this flag.
                RaisePropertyChanged(() => SelectedDateFormat);
            }
        }
        public bool IsAdjustDateEnabled
        {
            get { return GetFromStore(() => IsAdjustDateEnabled); }
            set
            {
                if (SetToStore(() => IsAdjustDateEnabled, value))
                    RaisePropertyChanged(() => CanCommit);
            }
        }
        
        public List<DateTimeDataProvider> DateFormatList
        {
            get { return this._dateFormatList; }
        }
        public DateTimeDataProvider SelectedDateFormat
        {
            // Outside predefined mode this returns null, but the stored selection is kept, so
            // switching back to predefined mode shows the earlier choice again.
            get { return IsPredefineModeUse ? GetFromStore(() => SelectedDateFormat) : null; }
            set
            {
                if (SetToStore(() => SelectedDateFormat, value))
                    RaisePropertyChanged(() => CanCommit);
            }
        }
        public string CustomCodeFormat
        {
            get { return GetFromStore(() => CustomCodeFormat); }
            set
            {
                string currentFormattedDate;
                // The preview is only rebuilt when SetToStore reports a change. CanCommit and the
                // preview text are raised in every case.
                if (SetToStore(() => CustomCodeFormat, value))
                {                                        
                    currentFormattedDate = SerialItemVMSupportiveFunctions.GetCurrentFomatedDate(CustomCodeFormat);
                    _customCodeFormatText = currentFormattedDate;
                }                    

                RaisePropertyChanged(() => CanCommit);
                RaisePropertyChanged(() => CustomCodeFormatText);
            }
        }
        public string CustomCodeFormatText
        {
            get { return _customCodeFormatText; }            
        }

        #endregion

        void Initialize()
        {
            this.Year = ConstantTable.Get(45967);
            this.Day = ConstantTable.Get(45971);
            this.Month = ConstantTable.Get(45975);
            this.ModifyCodeStyle = (DateCodeModifyStyle)ConstantTable.Get(45979);
            this.CustomCodeFormat = string.Empty;
            this.Increment = ConstantTable.Get(45983);
            // Predefined mode is on when the ConstantTable value is not zero.
            this.IsPredefineModeUse = (ConstantTable.Get(45987) != 0);

            SerialItemVMSupportiveFunctions.LoadDateItems(_dateFormatList);
            // Defaults to the first loaded format. If LoadDateItems added nothing, FirstOrDefault
            // gives null and no format is selected.
            this.SelectedDateFormat = _dateFormatList.FirstOrDefault();

        }
        public override void Initialize(SerialItemData item)
        {
            string customFormat = null;

            // A direct cast, so an item of any other type throws InvalidCastException. A null item
            // gets past the cast and then fails on the next line.
            _dateSerialItemData = (DateSerialItemData)item;

            this.Year = _dateSerialItemData.Year;
            this.Month = _dateSerialItemData.Month;
            this.Day = _dateSerialItemData.Day;
            this.IsAdjustDateEnabled = _dateSerialItemData.IsAdjustDateUsed;
            this.ModifyCodeStyle = _dateSerialItemData.ModifyStyle;
            this.Increment = _dateSerialItemData.Increment;
            this.ItemDescription = _dateSerialItemData.Description;
            // The custom-format flag is turned into 0 or 1 and compared with a ConstantTable
            // value. Predefined mode is on only when the two are equal.
            this.IsPredefineModeUse = ((_dateSerialItemData.IsCustomFormatUsed ? 1 : 0) == ConstantTable.Get(45991));

            customFormat = _dateSerialItemData.CodeFormat;
            if (this.IsPredefineModeUse)
            {
                // An empty or null format, or a caption with no exact case-sensitive match, leaves
                // SelectedDateFormat at its earlier value. That is normally the first list entry
                // set by the constructor.
                if (!string.IsNullOrEmpty(customFormat))
                {
                    foreach (DateTimeDataProvider p in _dateFormatList)
                    {
                        if (string.Equals(p.FormatCaption, customFormat))
                        {
                            this.SelectedDateFormat = p;

                            break;
                        }
                    }
                }
            }
            else
                this.CustomCodeFormat = customFormat;
        }
        public override SerialItemData GenerateSerializationItem()
        {
            string s2 = null;

            // Without an earlier Initialize call a fresh object is built. Otherwise the loaded
            // item is changed in place.
            if (_dateSerialItemData == null)
                _dateSerialItemData = new DateSerialItemData();

            this._dateSerialItemData.Year = Year;
            this._dateSerialItemData.Day = Day;
            this._dateSerialItemData.Month = Month;

            this._dateSerialItemData.IsAdjustDateUsed = IsAdjustDateEnabled;

            this._dateSerialItemData.ModifyStyle = ModifyCodeStyle;
            this._dateSerialItemData.Increment = Increment;
            // This mirrors the comparison in Initialize(SerialItemData), but against another
            // ConstantTable value.
            this._dateSerialItemData.IsCustomFormatUsed = ((this.IsPredefineModeUse ? 1 : 0) == ConstantTable.Get(45995));
            s2 = string.Empty;
            // In predefined mode with no selection, CodeFormat is saved as an empty string. In
            // custom mode it is saved as whatever CustomCodeFormat holds, which can be null if the
            // loaded item had a null format.
            if (this.IsPredefineModeUse)
            {
                if (this.SelectedDateFormat != null)
                {
                    s2 = this.SelectedDateFormat.FormatCaption;
                }
            }
            else s2 = this.CustomCodeFormat;

            this._dateSerialItemData.CodeFormat = s2;
            this._dateSerialItemData.Description = ItemDescription;

            return _dateSerialItemData;
        }

    }
}
