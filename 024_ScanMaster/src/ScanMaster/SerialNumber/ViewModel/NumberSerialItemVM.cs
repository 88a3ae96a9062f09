/*
 * Edits the settings of a numeric serial item: start, increment, end and current values, repeat
 * count, fixed length, number system, filter text, a description and three reset times. Each value
 * is kept in the base class store. Initialize copies a NumberSerialItemData into these properties,
 * and GenerateSerializationItem writes them back into that same object and returns it. The
 * constructor sets defaults first, so the properties hold values even before any data is loaded.
 * Almost every setter refreshes CanCommit when its value actually changes, so editing any field
 * updates whether the item can be committed.
 */
using System;
using ScanMaster.Data.SerialNumber;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using ScanMaster.SerialNumber.View;

namespace ScanMaster.SerialNumber.ViewModel
{
    /// <summary>
    /// Names NumberSerialItemView as the view that displays this view model.
    /// </summary>
    [DataTemplateView(typeof(NumberSerialItemView))]
    public class NumberSerialItemVM : SerialItemVM
    {
        /// <summary>
        /// Holds the data object loaded by Initialize, which GenerateSerializationItem writes into
        /// and returns. It stays null until one of those two methods runs.
        /// </summary>
        NumberSerialItemData _item;

        public NumberSerialItemVM()
        {
            // Initialize never changes SerializeStyle, so it keeps this value after data is
            // loaded.
            SerializeStyle = SerialItemDataStyle.SerialNumeber;

            Inilitalize();
        }


        /// <summary>
        /// Like most properties below, the setter raises a change notice for CanCommit only when
        /// SetToStore reports that the stored value changed. Setting the same value again raises
        /// nothing.
        /// </summary>
        public SerialItemDataStyle SerializeStyle { get => GetFromStore(() => SerializeStyle); set { if (SetToStore(() => SerializeStyle, value)) RaisePropertyChanged(() => this.CanCommit); } }


        public float StartNumber { get => GetFromStore(() => StartNumber); set { if (SetToStore(() => StartNumber, value)) RaisePropertyChanged(() => this.CanCommit); } }

        public float Increment { get => GetFromStore(() => Increment); set { if (SetToStore(() => Increment, value)) RaisePropertyChanged(() => this.CanCommit); } }

        public float EndNumber { get => GetFromStore(() => EndNumber); set { if (SetToStore(() => EndNumber, value)) RaisePropertyChanged(() => this.CanCommit); } }

        public float CurrentNumber { get => GetFromStore(() => CurrentNumber); set { if (SetToStore(() => CurrentNumber, value)) RaisePropertyChanged(() => this.CanCommit); } }

        public int RepeatCount { get => GetFromStore(() => RepeatCount); set { if (SetToStore(() => RepeatCount, value)) RaisePropertyChanged(() => this.CanCommit); } }


        public int FixedLength { get => GetFromStore(() => FixedLength); set { if (SetToStore(() => FixedLength, value)) RaisePropertyChanged(() => this.CanCommit); } }

        public String ItemDescription { get => GetFromStore(() => ItemDescription); set { if (SetToStore(() => ItemDescription, value)) RaisePropertyChanged(() => this.CanCommit); } }

        public bool IsEndNumberEnabled { get => GetFromStore(() => IsEndNumberEnabled); set { if (SetToStore(() => IsEndNumberEnabled, value)) RaisePropertyChanged(() => this.CanCommit); } }

        public bool IsCurrentNumberEnabled { get => GetFromStore(() => IsCurrentNumberEnabled); set { if (SetToStore(() => IsCurrentNumberEnabled, value)) RaisePropertyChanged(() => this.CanCommit); } }

        public bool IsFormattingEnabled { get => GetFromStore(() => IsFormattingEnabled); set { if (SetToStore(() => IsFormattingEnabled, value)) RaisePropertyChanged(() => this.CanCommit); } }


        public NumberSystemStyle SelectedNumberSystem { get => GetFromStore(() => SelectedNumberSystem); set { if (SetToStore(() => SelectedNumberSystem, value)) RaisePropertyChanged(() => this.CanCommit); } }

        public String Filters { get => GetFromStore(() => Filters); set { if (SetToStore(() => Filters, value)) RaisePropertyChanged(() => this.CanCommit); } }


        // Reset Business
        public bool IsReset1Enabled { get => GetFromStore(() => IsReset1Enabled); set { if (SetToStore(() => IsReset1Enabled, value)) RaisePropertyChanged(() => this.CanCommit); } }

        public bool IsReset2Enabled { get => GetFromStore(() => IsReset2Enabled); set { if (SetToStore(() => IsReset2Enabled, value)) RaisePropertyChanged(() => this.CanCommit); } }

        public bool IsReset3Enabled { get => GetFromStore(() => IsReset3Enabled); set { if (SetToStore(() => IsReset3Enabled, value)) RaisePropertyChanged(() => this.CanCommit); } }

        
        /// <summary>
        /// Unlike the other properties, these two section flags raise their own change notice on
        /// every set, even when the value is unchanged, and never touch CanCommit.
        /// </summary>
        public bool FilterSectionVisible { get => GetFromStore(() => FilterSectionVisible); set { SetToStore(() => FilterSectionVisible, value); RaisePropertyChanged(() => FilterSectionVisible); } }
       
        public bool ResetSectionVisible { get => GetFromStore(() => ResetSectionVisible); set { SetToStore(() => ResetSectionVisible, value); RaisePropertyChanged(() => ResetSectionVisible); } }

        public DateTime SelectedsReset1Time { get => GetFromStore(() => SelectedsReset1Time); set { if (SetToStore(() => SelectedsReset1Time, value)) RaisePropertyChanged(() => this.CanCommit); } }

        public DateTime SelectedsReset2Time { get => GetFromStore(() => SelectedsReset2Time); set { if (SetToStore(() => SelectedsReset2Time, value)) RaisePropertyChanged(() => this.CanCommit); } }

        public DateTime SelectedsReset3Time { get => GetFromStore(() => SelectedsReset3Time); set { if (SetToStore(() => SelectedsReset3Time, value)) RaisePropertyChanged(() => this.CanCommit); } }


        /// <summary>
        /// 初始化入口
        /// </summary>
        void Inilitalize()
        {
            //Tips: 可设定初始值, 但是项目加载数据时, 会赋新值, 不会用这些
            StartNumber = 0;
            CurrentNumber = 1;
            EndNumber = 1;
            // This default of 5 matches the fallback Initialize uses when the stored length is
            // zero or less.
            FixedLength = 5;
            Increment = 1;
            IsCurrentNumberEnabled = false;
            IsEndNumberEnabled = false;
            SelectedNumberSystem = NumberSystemStyle.Decimal;
            RepeatCount = 1;
            FilterSectionVisible = true;
            ResetSectionVisible = true;
        }

        /// <summary>
        /// The cast throws if the item is not a NumberSerialItemData. The object is kept in _item
        /// so that later saves write back into it.
        /// </summary>
        public override void Initialize(SerialItemData item)
        {
            _item = (NumberSerialItemData)item;

            StartNumber = _item.StartNumber;
            CurrentNumber = _item.CurrentNumber;
            EndNumber = _item.EndNumber;
            Filters = _item.FilterText;

            // A stored FixedLength of zero or less means padding is off. For example, a stored 8
            // shows 8 with formatting on. A stored 0 turns formatting off and shows 5 in the
            // length field.
            if (_item.FixedLength > 0)
            {
                FixedLength = _item.FixedLength;
                IsFormattingEnabled = true;
            }
            else
            {
                FixedLength = 5;
                IsFormattingEnabled = false;
            }

            Increment = _item.Increment;
            IsCurrentNumberEnabled = _item.IsCurrentNumberEnabled;
            IsEndNumberEnabled = _item.IsEndNumberEnabled;
            SelectedNumberSystem = _item.NumarelRepresentation;
            RepeatCount = _item.RepeatCount;
            IsReset1Enabled = _item.ResetTime1.IsEnabled;
            SelectedsReset1Time = _item.ResetTime1.ResetTime;
            IsReset2Enabled = _item.ResetTime2.IsEnabled;
            SelectedsReset2Time = _item.ResetTime2.ResetTime;
            IsReset3Enabled = _item.ResetTime3.IsEnabled;
            SelectedsReset3Time = _item.ResetTime3.ResetTime;
            ItemDescription = _item.Description;
        }

        /// <summary>
        /// If Initialize was never called, this creates a new data object on the first call and
        /// reuses it on later calls.
        /// </summary>
        public override SerialItemData GenerateSerializationItem()
        {
            if (_item == null) _item = new NumberSerialItemData();

            _item.StartNumber = StartNumber;
            _item.CurrentNumber = CurrentNumber;
            _item.EndNumber = EndNumber;
            _item.FilterText = Filters;

            // This reverses the mapping in Initialize. When formatting is off, the shown length
            // (for example 5) is discarded and 0 is stored, so loading the item again gives
            // formatting off.
            if (IsFormattingEnabled)
            {
                _item.FixedLength = this.FixedLength;
            }
            else
            {
                _item.FixedLength = 0;
            }

            _item.Increment = this.Increment;
            _item.IsCurrentNumberEnabled = this.IsCurrentNumberEnabled;
            _item.IsEndNumberEnabled = this.IsEndNumberEnabled;
            _item.NumarelRepresentation = this.SelectedNumberSystem;
            _item.RepeatCount = this.RepeatCount;
            _item.Description = ItemDescription;

            // Each reset slot gets a new ResetNumberInfo built from only its enabled flag and
            // time, replacing whatever object the slot held before.
            _item.ResetTime1 = new ResetNumberInfo
            {
                IsEnabled = this.IsReset1Enabled,
                ResetTime = SelectedsReset1Time                
            };
            _item.ResetTime2 = new ResetNumberInfo
            {
                IsEnabled = this.IsReset2Enabled,
                ResetTime = SelectedsReset2Time
            };
            _item.ResetTime3 = new ResetNumberInfo
            {
                IsEnabled = this.IsReset3Enabled,
                ResetTime = SelectedsReset3Time
            };

            // The same instance is returned each time, so the caller and this view model share one
            // object, and later calls overwrite its fields.
            return _item;
        }
    }


}
