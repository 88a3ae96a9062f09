/*
 * Builds the per-font view model for Unicode sub-ranges and keeps its own values in the shared
 * property store through GetFromStore and SetToStore. UnicodeSubRangeList is built once, on first
 * read. It takes each entry of EmbeddingFontRangeData and asks
 * UnicodeRangeUtilityFunctions.FontHasUnicodeRange whether the font named by FontName covers it.
 * DisplayedUnicodeSubRanges filters that cached list by search text or by checked state into one
 * reused observable collection. Check changes from each child sub-range view model are re-raised
 * to FontVMChanged subscribers with this object as sender.
 */
using System;
using System.Collections.Generic;
using ScanMasterDesigner.Framework.Wpf;
using System.Collections.ObjectModel;
using ScanMaster.Data.Project;
using WelveVex.ScanDevice.Base;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    public class HumamReadableFontVM : PropertyStoreViewModelBase
    {
        /// <summary>
        /// Lazily built cache of the sub-range view models; it is null until UnicodeSubRangeList is
        /// first read and is never rebuilt afterwards.
        /// </summary>
        private Collection<HumamReadableFontSubRangeVM> _UnicodeSubRangeList;
        private string _CustomRangeText;
        /// <summary>
        /// A single instance that every read of DisplayedUnicodeSubRanges clears and refills, so a
        /// bound view keeps the same collection object.
        /// </summary>
        private ObservableCollection<HumamReadableFontSubRangeVM> _DisplayingSubsetsVMList;

        /// <summary>
        /// Backing delegate for the FontVMChanged event accessors; it stays null until a handler is
        /// added.
        /// </summary>
        private EventHandler<HumamReadableFontSubRangeEventArgs> _HumamReadableFontVMChanged;

        public HumamReadableFontVM()
        {
            _DisplayingSubsetsVMList = new ObservableCollection<HumamReadableFontSubRangeVM>();
        }

        public string FontName
        {
            get { return GetFromStore(() => FontName); }
            set { SetToStore(() => FontName, value); }
        }

        public bool IsChecked
        {
            get { return GetFromStore(() => IsChecked); }
            set
            {
                SetToStore(() => IsChecked, value);
                // Mirrors the checked state into IsSelected and raises its change, so a binding on
                // IsSelected follows IsChecked.
                IsSelected = value;
                RaisePropertyChanged(() => IsSelected);

                // Unchecking the font resets its custom range text and search text and unchecks
                // its sub-ranges.
                if (!value)
                {
                    CustomRangeText = string.Empty;
                    UnicodeSubRangeSearchText = string.Empty;
                    // Only the entries in the last-built display list are unchecked, not every
                    // entry of UnicodeSubRangeList.
                    foreach (HumamReadableFontSubRangeVM aHumamReadableFontSubRangeVMevent in _DisplayingSubsetsVMList)
                    {
                        aHumamReadableFontSubRangeVMevent.IsChecked = false;
                    }

                }
            }
        }

        public bool IsSelected
        {
            get
            { return GetFromStore(() => IsSelected); }
            set
            {
                SetToStore(() => IsSelected, value);
            }
        }
                
        public bool ViewSelectedFonts
        {
            get { return GetFromStore(() => ViewSelectedFonts); }
            set
            {
                SetToStore(() => ViewSelectedFonts, value);
                // The displayed list depends on this flag, so the view is told to read
                // DisplayedUnicodeSubRanges again.
                RaisePropertyChanged(() => DisplayedUnicodeSubRanges);
            }
        }

        public bool Disabled
        {
            get { return GetFromStore(() => Disabled); }
            set { SetToStore(() => Disabled, value); }
        }
        
        public Collection<HumamReadableFontSubRangeVM> UnicodeSubRangeList   
        {
            get
            {
                // The list is built once from the FontName value at that moment; a later change of
                // FontName does not rebuild it.
                if (_UnicodeSubRangeList == null)
                {
                    _UnicodeSubRangeList = new Collection<HumamReadableFontSubRangeVM>();
                    foreach (EmbeddingUnicodeSubRange aUnicodeSubRange in new EmbeddingFontRangeData().EmbeddingUnicodeSubRangeList)
                    {
                        bool HumamReadableFontSubRangeVMChecked = false;
                        // A sub-range counts as supported when any font range overlaps its
                        // inclusive start and end characters.
                        if (UnicodeRangeUtilityFunctions.FontHasUnicodeRange(FontName, aUnicodeSubRange.UnicodeRange.StartingCharacter, aUnicodeSubRange.UnicodeRange.EndingCharacter))
                        {
                            HumamReadableFontSubRangeVMChecked = true;
                        }
                        HumamReadableFontSubRangeVM aHumamReadableFontSubRangeVM = new HumamReadableFontSubRangeVM(this)
                        {
                            UnicodeSubRangeName = aUnicodeSubRange.UnicodeSubRangeName,
                            UnicodeRange = new UnicodeRange(aUnicodeSubRange.UnicodeRange.StartingCharacter, aUnicodeSubRange.UnicodeRange.EndingCharacter),

                        };
                        // Each child's check change is passed on through
                        // aHumamReadableFontSubRangeVM_FontSubRangeVMCheckChanged to FontVMChanged
                        // subscribers.
                        aHumamReadableFontSubRangeVM.FontSubRangeVMCheckChanged += new EventHandler<HumamReadableFontSubRangeEventArgs>(aHumamReadableFontSubRangeVM_FontSubRangeVMCheckChanged);
                        // A sub-range is listed only when the font covers it or the new child
                        // already reports itself checked; any other sub-range is dropped.
                        if ((HumamReadableFontSubRangeVMChecked || aHumamReadableFontSubRangeVM.IsChecked))
                        {
                            // A child kept only because it is checked, and not because the font
                            // covers it, is explicitly set enabled.
                            if (!HumamReadableFontSubRangeVMChecked)
                            {
                                aHumamReadableFontSubRangeVM.Disabled = false;
                            }
                            _UnicodeSubRangeList.Add(aHumamReadableFontSubRangeVM);
                        }
                    }
                }
                return _UnicodeSubRangeList;
            }
        }

        void aHumamReadableFontSubRangeVM_FontSubRangeVMCheckChanged(object sender, HumamReadableFontSubRangeEventArgs e)
        {
            // Re-raises the child's event args unchanged, with this font view model as sender;
            // nothing happens when no handler is attached.
            if (_HumamReadableFontVMChanged != null)
            {
                _HumamReadableFontVMChanged(this, e);
            }
        }

        public string CustomRangeText
        {
            get
            {
                // Null is turned into an empty string on read, so callers never see null.
                if (_CustomRangeText == null)
                {
                    _CustomRangeText = string.Empty;
                }
                return _CustomRangeText;
            }
            set
            {
                _CustomRangeText = value;
                RaisePropertyChanged(()=> CustomRangeText);
            }
        }

        public string UnicodeSubRangeSearchText
        {
            get
            {
                return GetFromStore(() => UnicodeSubRangeSearchText);
            }
            set
            {
                SetToStore(() => UnicodeSubRangeSearchText, value);
                // Search text drives the filter, so the displayed list is announced as changed.
                RaisePropertyChanged(() => DisplayedUnicodeSubRanges);
            }
        }

        public ObservableCollection<HumamReadableFontSubRangeVM> DisplayedUnicodeSubRanges
        {
            get
            {
                // Every read rebuilds the list from UnicodeSubRangeList, so the result always
                // matches the current search text and flag.
                _DisplayingSubsetsVMList.Clear();
                if (string.IsNullOrEmpty(UnicodeSubRangeSearchText))
                {
                    foreach (HumamReadableFontSubRangeVM aSubRange in UnicodeSubRangeList)
                    {
                        // ViewSelectedFonts is applied only when there is no search text; a search
                        // shows matches whether or not they are checked.
                        if (ViewSelectedFonts)
                        {
                            if (aSubRange.IsChecked)
                            {
                                _DisplayingSubsetsVMList.Add(aSubRange);
                            }
                        }
                        else
                        {
                            _DisplayingSubsetsVMList.Add(aSubRange);
                        }
                    }
                }
                else
                {
                    // Prefix matches are inserted at CurrentIndex, which keeps them in source
                    // order ahead of the other substring matches. For "lat" over Basic Latin,
                    // Latin-1 Supplement and Latin Extended-A, the result is Latin-1 Supplement,
                    // Latin Extended-A, Basic Latin.
                    int CurrentIndex = 0;
                    foreach (HumamReadableFontSubRangeVM aSubRange in UnicodeSubRangeList)
                    {
                        if (aSubRange.UnicodeSubRangeName.StartsWith(UnicodeSubRangeSearchText, StringComparison.CurrentCultureIgnoreCase))
                        {
                            _DisplayingSubsetsVMList.Insert(CurrentIndex, aSubRange);
                            CurrentIndex++;
                        }
                        else
                        {
                            if (aSubRange.UnicodeSubRangeName.IndexOf(UnicodeSubRangeSearchText, StringComparison.CurrentCultureIgnoreCase) > -1)
                            {
                                _DisplayingSubsetsVMList.Add(aSubRange); 
                            }
                        }
                    }
                }
                return _DisplayingSubsetsVMList;
            }
        }

        public event EventHandler<HumamReadableFontSubRangeEventArgs> FontVMChanged
        {
            // Handlers are stored on the private delegate that the child-event forwarder invokes.
            add { _HumamReadableFontVMChanged += value; }
            remove { _HumamReadableFontVMChanged -= value; }
        }

        /// <summary>
        /// Both ends are inclusive: start 0x41 and end 0x43 give 'A', 'B', 'C'. An end below the
        /// start gives an empty list.
        /// </summary>
        private static List<char> GetCharacterViaUnicodeRange(UnicodeRange aUnicodeRange)
        {
            List<char> UnicodeRangeChars = new List<char>();
            for (int i = aUnicodeRange.StartingCharacter; i <= aUnicodeRange.EndingCharacter;i++ )
            {
                UnicodeRangeChars.Add((char)i);
            }
            return UnicodeRangeChars;
        }
    }
}
