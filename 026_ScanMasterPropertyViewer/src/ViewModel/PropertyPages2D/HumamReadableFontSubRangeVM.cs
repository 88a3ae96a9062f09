/*
 * A view model for one Unicode sub-range of a font, with every value held in the base class
 * property store. Setting IsChecked first raises FontSubRangeVMCheckChanged so a handler can veto
 * the change through AcceptChanges. Only an accepted change is stored; it then sets IsSelected to
 * the inverse of the check and raises its change notice, and checking a sub-range clears the
 * owning font's IsChecked. Setting Disabled to true clears IsSelected before Disabled itself is
 * stored.
 */
using System;
using System.Windows;
using ScanMasterDesigner.Framework.Wpf;
using WelveVex.ScanDevice.Base;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    public class HumamReadableFontSubRangeVM : PropertyStoreViewModelBase
    {
        #region Contructor
        /// <summary>
        /// The font passed in is stored as SelectedFont and is dereferenced whenever this sub-range
        /// is checked, so it must not be null if checking can happen.
        /// </summary>
        public HumamReadableFontSubRangeVM(HumamReadableFontVM fontVM)
        {
            SelectedFont = fontVM;
        }
        #endregion

        #region Properties
        public string UnicodeSubRangeName
        {
            get { return GetFromStore<string>(()=>UnicodeSubRangeName); }
            set { SetToStore<string>(()=>UnicodeSubRangeName,value); }
        }
        public bool IsChecked
        {
            get { return GetFromStore<bool>(() => IsChecked); }
            set 
            {
                // The args start with AcceptChanges true, so with no subscriber, or a subscriber
                // that leaves it alone, the change goes through.
                HumamReadableFontSubRangeEventArgs arg = new HumamReadableFontSubRangeEventArgs(this, value);
                if (FontSubRangeVMCheckChanged != null)
                    FontSubRangeVMCheckChanged(this,arg); //NOTE: this must be before the SetToStore line as SetToStore will validate (in the event handler)
                // A handler that set AcceptChanges to false leaves IsChecked, IsSelected and the
                // parent font untouched.
                if (arg.AcceptChanges)
                {
                    SetToStore<bool>(() => IsChecked, value);
                    // Checked and selected are kept opposite: checking gives IsSelected false,
                    // unchecking gives true.
                    this.IsSelected = (value) ? false : true;
                    RaisePropertyChanged<bool>(() => IsSelected);
                    // This reads back the value just stored, so only checking clears the
                    // font-level check; unchecking leaves the font as it is.
                    if(IsChecked)
                        SelectedFont.IsChecked = false;
                }
            }
        }
        public bool IsSelected
        {
            get { return GetFromStore<bool>(() => IsSelected); }
            set { SetToStore<bool>(() => IsSelected, value); }
        }
        public bool Disabled
        {
            get { return GetFromStore<bool>(() => Disabled); }
            set 
            {
                // This tests the new Disabled value, before the store is updated.
                if (value)
                {
                    this.IsSelected = false;
                }
                SetToStore<bool>(() => Disabled, value);
            }
        }
        public UnicodeRange UnicodeRange
        {
            get { return GetFromStore<UnicodeRange>(() => UnicodeRange); }
            set { SetToStore<UnicodeRange>(() => UnicodeRange, value); }
        }
        public HumamReadableFontVM SelectedFont
        {
            get { return GetFromStore<HumamReadableFontVM>(() => SelectedFont); }
            set { SetToStore<HumamReadableFontVM>(() => SelectedFont, value); }
        }
        public event EventHandler<HumamReadableFontSubRangeEventArgs> FontSubRangeVMCheckChanged;
        #endregion
    }

    /// <summary>
    /// Carries the sub-range and its proposed check value to handlers, which may set AcceptChanges
    /// to false to refuse the change.
    /// </summary>
    public class HumamReadableFontSubRangeEventArgs : EventArgs
    {
        public HumamReadableFontSubRangeEventArgs(HumamReadableFontSubRangeVM selectedSubRangeVM, bool isChecked)
        {
            this.FontSubRangeVM = selectedSubRangeVM;
            this.IsChecked = isChecked;
            this.AcceptChanges = true;
        }
        bool isChecked;
        public bool IsChecked
        {
            get { return isChecked; }
            set { isChecked = value;  }
        }

        private bool acceptChanges;
        public bool AcceptChanges
        {
            get { return acceptChanges; }
            set { acceptChanges = value; }
        }

        HumamReadableFontSubRangeVM _FontSubRangeVM;
        public HumamReadableFontSubRangeVM FontSubRangeVM
        {
            get { return _FontSubRangeVM; }
            set { _FontSubRangeVM = value; }
        }
    }
}
