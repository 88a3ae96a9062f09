/*
 * Tracks one font's embedding choices, meaning which named Unicode sub-ranges and which single
 * custom characters are selected, and writes them back into a shared list of EmbeddingFont
 * entries. UnicodeSubRangeList is built once, on first read, by seeding each range's checked state
 * from the text box list first and then from the project-level list. DisplayedUnicodeSubRanges
 * filters that cached list again on every read, using the search text and ViewSelectedFonts.
 * SaveToProject merges the checked ranges into editingProjectLevelEmbedList, and SaveToproject
 * then swaps in fresh custom-character entries. A font entry left with nothing selected is removed
 * from the list.
 */
using ScanMaster.Data.Project;
using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;
using ScanMasterDesigner.Framework.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using WelveVex.ScanDevice.Base;

namespace ScanMaster.ProjectSettingsEditor.ViewModel
{
    /// <summary>
    /// Values are kept through GetFromStore/SetToStore, except the sub-range cache and the custom
    /// text, which live in private fields.
    /// </summary>
    public class ApplicationFontVM : PropertyStoreViewModelBase
    {

        #region Fields

        /// <summary>
        /// Null until UnicodeSubRangeList is first read. While it stays null, SaveToProject writes
        /// nothing.
        /// </summary>
        Collection<UnicodeSubRangeVM> unicodeSubRange;
        /// <summary>
        /// Only read here; a match in this list wins over the project-level list when seeding
        /// checked state.
        /// </summary>
        List<EmbeddingFont> textBoxEmbedList;
        /// <summary>
        /// Held by reference and changed in place by SaveToProject and SaveToproject, so the caller
        /// sees every edit.
        /// </summary>
        Collection<EmbeddingFont> editingProjectLevelEmbedList;
        /// <summary>
        /// Null means the text has not been built yet. The getter fills it once from the
        /// project-level list.
        /// </summary>
        string customRangeText;
        /// <summary>
        /// A single instance that is cleared and refilled on every read, so bindings always hold
        /// the same collection object.
        /// </summary>
        ObservableCollection<UnicodeSubRangeVM> displayedUnicodeSubRanges;

        #endregion
        #region Constructor

        /// <summary>
        /// Both lists are stored as given, without copies. FontName should be set before
        /// UnicodeSubRangeList is first read, because the cached list is built from the name at
        /// that moment.
        /// </summary>
        public ApplicationFontVM(List<EmbeddingFont> textBoxEmbedList, Collection<EmbeddingFont> editingProjectLevelEmbedList)
        {
            this.textBoxEmbedList = textBoxEmbedList;
            this.editingProjectLevelEmbedList = editingProjectLevelEmbedList;
            displayedUnicodeSubRanges = new ObservableCollection<UnicodeSubRangeVM>();
        }

        #endregion

        #region Properties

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
                // IsSelected is set to true whether the value is true or false, and its change is
                // raised by hand.
                SetToStore(() => IsChecked, value);
                //If font is checked, it should be selected too.
                this.IsSelected = true;
                this.RaisePropertyChanged(() => this.IsSelected);
                //If font is not checked, uncheck all the unicode sub ranges and custom text
                if (!value)
                {
                    this.CustomRangeText = string.Empty;
                    // Setting the search text through its setter also raises a change for
                    // DisplayedUnicodeSubRanges.
                    this.UnicodeSubRangeSearchText = string.Empty;
                    // This loops over whatever the last read of DisplayedUnicodeSubRanges left in
                    // the field. Under a filter, only those items are unchecked.
                    foreach (UnicodeSubRangeVM unicodeSubRange in displayedUnicodeSubRanges)
                    {
                        unicodeSubRange.IsChecked = false;
                    }
                }
            }
        }

        public bool IsSelected
        {
            get { return GetFromStore(() => IsSelected); }
            set { SetToStore(() => IsSelected, value); }
        }

        /// <summary>
        /// Used by the UI to display all fonts or selected fonts only
        /// </summary>
        public bool ViewSelectedFonts
        {
            get { return GetFromStore(() => ViewSelectedFonts); }
            set
            {
                // Only the no-search branch of DisplayedUnicodeSubRanges looks at this flag, so
                // changing it has no effect while search text is present.
                SetToStore(() => ViewSelectedFonts, value);
                this.RaisePropertyChanged(() => this.DisplayedUnicodeSubRanges);
            }
        }

        //Used to disable or enable ApplicationFontVM in UI. One font can be disabled if it's value can only be set from Project Settings Editor
        public bool Disabled
        {
			get { return GetFromStore(() => Disabled); }
            set { SetToStore(() => Disabled, value); }
        }

        public Collection<UnicodeSubRangeVM> UnicodeSubRangeList
        {
            get
            {
                // Built once. Later changes to FontName or to either source list are not reflected
                // until a new instance is created.
                if (unicodeSubRange == null)
                {
                    unicodeSubRange = new Collection<UnicodeSubRangeVM>();
                    EmbeddingUnicodeSubRange curRange;
                    bool fontHasThisRange;
                    UnicodeSubRangeVM curUnicodeRange;
                    bool alreadyAdded;

                    // Supplies the full catalogue of named sub-ranges, which is the candidate set
                    // for this font.
                    EmbeddingFontRangeData curEmbedUcData = new EmbeddingFontRangeData();

                    //Get all the ranges, mark as disabled, if not present in sample font
                    foreach (EmbeddingUnicodeSubRange item in curEmbedUcData.EmbeddingUnicodeSubRangeList)
                    {
                        curRange = item;
                        fontHasThisRange = false;
                        //Check if font has this range
                        if (UnicodeRangeUtilityFunctions.FontHasUnicodeRange(this.FontName, curRange.UnicodeRange.StartingCharacter, curRange.UnicodeRange.EndingCharacter))
                        {
                            fontHasThisRange = true;
                        }
                        curUnicodeRange = new UnicodeSubRangeVM(this);
                        curUnicodeRange.UnicodeSubRangeName = curRange.UnicodeSubRangeName;
                        alreadyAdded = false;

                        // The first entry whose name matches exactly and which has this range
                        // selected marks it checked and enabled, and the project-level list is
                        // then skipped.
                        foreach (EmbeddingFont font in textBoxEmbedList)
                        {
                            if (string.Compare(this.FontName, font.FontName, StringComparison.Ordinal) == 0)
                            {

                                if (font.UnicodeRangeSelected(curRange))
                                {
                                    curUnicodeRange.IsChecked = true;
                                    curUnicodeRange.Disabled = false;

                                    alreadyAdded = true;

                                    //once the unicode range has been added, break free from this foreach loop
                                    break;
                                }
                            }
                        }

                        if (!alreadyAdded)
                        {
                            // This fallback only sets IsChecked; Disabled keeps whatever the new
                            // item started with.
                            foreach (EmbeddingFont font in editingProjectLevelEmbedList)
                            {
                                if (string.Compare(this.FontName, font.FontName, StringComparison.Ordinal) == 0)
                                {
                                    if (font.UnicodeRangeSelected(curRange))
                                    {
                                        curUnicodeRange.IsChecked = true;

                                        break;
                                    }
                                }
                            }
                        }

                        //if the font has the unicode range or the unicode range has been selected, then add it
                        if (!(fontHasThisRange || curUnicodeRange.IsChecked))
                        {
                            continue;
                        }

                        //this check has to be done after the IsChecked property is set
                        if (!fontHasThisRange)
                        {
                            // A disabled item stays checked, so SaveToProject still writes it
                            // back.
                            curUnicodeRange.Disabled = true;
                        }
                        unicodeSubRange.Add(curUnicodeRange);
                    }
                }
                return unicodeSubRange;
            }
        }

        public string CustomRangeText
        {
            get
            {
                // Built once; after that only the setter changes the value.
                if (customRangeText == null)
                {
                    customRangeText = string.Empty;
                    //As project gets loaded first time, it s creating string with all the selected chars, 
                    //once user clicks ok button, the string is set back and property is called again with edit action.
                    foreach (EmbeddingFont font in editingProjectLevelEmbedList)
                    {
                        // Only the first entry whose name matches exactly is read, because of the
                        // break below.
                        if (string.Compare(this.FontName, font.FontName, StringComparison.Ordinal) == 0)
                        {
                            foreach (EmbeddingUnicodeSubRange item in font.FontEmbedData.EmbeddingUnicodeSubRangeList)
                            {
                                if (item.CustomRange)
                                {
                                    // Each custom entry's range is expanded character by
                                    // character. For example, a range 'a'..'c' adds "abc".
                                    // SaveToproject later stores each character as its own entry.
                                    List<char> unicodeList = GenerateCharListFrom(item.UnicodeRange);
                                    for (int i = 0; i < unicodeList.Count; i++)
                                    {
                                        customRangeText = customRangeText + unicodeList[i];
                                    }
                                }
                            }
                            break;
                        }
                    }
                }
                return customRangeText;
            }
            set
            {
                // Stored only in the field, not the property store. SaveToProject reads it back
                // through this property.
                customRangeText = value;
                this.RaisePropertyChanged(() => this.CustomRangeText);
            }
        }

        public string UnicodeSubRangeSearchText
        {
            get { return GetFromStore(() => UnicodeSubRangeSearchText); }
            set
            {
                SetToStore(() => UnicodeSubRangeSearchText, value);
                this.RaisePropertyChanged(() => this.DisplayedUnicodeSubRanges);
            }
        }

        public ObservableCollection<UnicodeSubRangeVM> DisplayedUnicodeSubRanges
        {
            get
            {
                // Every read clears and refills the shared collection.
                displayedUnicodeSubRanges.Clear();
                if (string.IsNullOrEmpty(this.UnicodeSubRangeSearchText))
                {
                    foreach (UnicodeSubRangeVM item in UnicodeSubRangeList)
                    {
                        // With no search text, either every item is shown or, when
                        // ViewSelectedFonts is on, only checked items.
                        if (ViewSelectedFonts)
                        {
                            if (item.IsChecked)
                            {
                                displayedUnicodeSubRanges.Add(item);
                            }
                        }
                        else
                        {
                            displayedUnicodeSubRanges.Add(item);
                        }
                    }
                    //Return whole list
                }
                else
                {
                    // Items whose name starts with the search text (case-sensitive) are inserted
                    // at the front, in list order. Other items containing the text anywhere,
                    // ignoring case, are appended. For example, "Alpha X" goes to the front for
                    // the search "Alp", while "Beta Alpha" and, for the search "alp", "Alpha X"
                    // are appended.
                    int index = 0;
                    //Get list based on filtering criteria
                    foreach (UnicodeSubRangeVM item in UnicodeSubRangeList)
                    {
                        if (item.UnicodeSubRangeName.StartsWith(this.UnicodeSubRangeSearchText, StringComparison.Ordinal))
                        {
                            displayedUnicodeSubRanges.Insert(index, item);
                            index++;
                            continue;
                        }
                        if (item.UnicodeSubRangeName.IndexOf(this.UnicodeSubRangeSearchText, StringComparison.OrdinalIgnoreCase) > -1)
                        {
                            displayedUnicodeSubRanges.Add(item);
                        }
                    }
                }
                return displayedUnicodeSubRanges;
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Meant to run when the user confirms. It writes this font's choices into
        /// editingProjectLevelEmbedList.
        /// </summary>
        internal void SaveToProject()
        {
            bool fontAlreadyPresentinList, unicodeRangesPresent;
            // If the sub-range list was never built, nothing is written, not even the custom text.
            if (unicodeSubRange != null)
            {
                // Becomes true once any checked range or any custom text exists; it decides
                // whether the font's entry survives.
                unicodeRangesPresent = false;
                //Save Unicode ranges
                if (this.IsChecked)
                {
                    // Runs only while the font is checked. An unchecked font falls through with
                    // the flag false and its entry is removed below.
                    foreach (UnicodeSubRangeVM curUnicodeSubRange in unicodeSubRange)
                    {
                        if (curUnicodeSubRange.IsChecked)
                        {
                            fontAlreadyPresentinList = false;
                            foreach (EmbeddingFont editingProjectLevelEmbeddedFont in editingProjectLevelEmbedList)
                            {
                                // Here names are compared ignoring case, while the other lookups
                                // in this class use exact ordinal comparison.
                                if (string.Compare(editingProjectLevelEmbeddedFont.FontName, this.FontName, StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    fontAlreadyPresentinList = true;
                                    editingProjectLevelEmbeddedFont.SelectUnicodeRange(curUnicodeSubRange.UnicodeSubRangeName, true);
                                    break;
                                }
                            }

                            if (!fontAlreadyPresentinList)
                            {
                                // No entry exists yet, so one is created holding just this range.
                                // Later checked ranges then find it through the loop above.
                                EmbeddingFont curFont = new EmbeddingFont();
                                curFont.FontName = this.FontName;
                                curFont.SelectUnicodeRange(curUnicodeSubRange.UnicodeSubRangeName, true);
                                editingProjectLevelEmbedList.Add(curFont);
                            }
                            unicodeRangesPresent = true;
                        }
                        else
                        {
                            // An unchecked range is deselected on the first entry with an exactly
                            // matching name, if there is one.
                            EmbeddingFont existingFont = editingProjectLevelEmbedList.Where(FindMatchingFont).FirstOrDefault();
                            if (existingFont != null)
                            {
                                existingFont.SelectUnicodeRange(curUnicodeSubRange.UnicodeSubRangeName, false);
                            }
                        }
                    }

                    // Custom characters alone are enough to keep the font. SaveToproject is then
                    // called with them, even when empty.
                    if (!unicodeRangesPresent)
                    {
                        unicodeRangesPresent = !string.IsNullOrEmpty(this.CustomRangeText);
                    }

                    //Either font has unicode ranges or custom text range, save it in project.
                    SaveToproject(this.FontName, this.CustomRangeText.ToCharArray());
                }

                // Reached when the font is unchecked, or checked but with no ranges and no custom
                // text. The first entry with an exactly matching name is removed.
                if (!unicodeRangesPresent)
                {
                    EmbeddingFont existingFontName = editingProjectLevelEmbedList.Where(FindMatchingFontForRemove).FirstOrDefault();
                    if (existingFontName != null)
                    {
                        editingProjectLevelEmbedList.Remove(existingFontName);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces every custom-character entry of the first exactly matching font with one entry
        /// per character in selectedRanges, creating the font entry if it is missing.
        /// </summary>
        void SaveToproject(string fontName, char[] selectedRanges)
        {
            bool fontNameFoundInProject = false, unicodeSubRangePresent = false;
            for (int i = 0; i < editingProjectLevelEmbedList.Count; i++)
            {
                EmbeddingFont embedFont = editingProjectLevelEmbedList[i];
                if (string.Compare(embedFont.FontName, fontName, StringComparison.Ordinal) == 0)
                {
                    fontNameFoundInProject = true;
                    //remove existing custom ranges except any unicode range remaining
                    for (int j = embedFont.FontEmbedData.EmbeddingUnicodeSubRangeList.Count - 1; j >= 0; j--)
                    {
                        if (embedFont.FontEmbedData.EmbeddingUnicodeSubRangeList[j].CustomRange)
                        {
                            embedFont.FontEmbedData.EmbeddingUnicodeSubRangeList.RemoveAt(j);
                        }
                        else
                        {
                            if (!unicodeSubRangePresent)
                            {
                                if (embedFont.FontEmbedData.EmbeddingUnicodeSubRangeList[j].Selected)
                                {
                                    unicodeSubRangePresent = true;
                                }
                            }
                        }
                    }

                    //save new ranges into project
                    if (selectedRanges.Length > 0)
                    {
                        // Each character becomes its own range with the same start and end, named
                        // "-" and flagged custom. For "ab", that gives 'a'..'a' and 'b'..'b'.
                        foreach (char item in selectedRanges)
                        {
                            EmbeddingUnicodeSubRange ucRange = new EmbeddingUnicodeSubRange();
                            ucRange.CustomRange = true;
                            ucRange.Selected = true;
                            ucRange.UnicodeRange = new UnicodeRange(item, item);
                            ucRange.UnicodeSubRangeName = "-";
                            embedFont.FontEmbedData.EmbeddingUnicodeSubRangeList.Add(ucRange);
                        }
                        break;
                    }
                    else
                    {
                        //if unicode range is present, break as we have already set the new list.
                        if (unicodeSubRangePresent)
                        {
                            // With no new characters, the entry is kept if a selected named range
                            // remains.
                            break;
                        }
                        else
                        {
                            //Remove font from embedded list
                            editingProjectLevelEmbedList.RemoveAt(i);
                            // Only reached after the entry with neither custom characters nor a
                            // selected named range was removed above.
                            break;
                        }
                    }
                }
            }

            // Runs only when no entry matched exactly. A new entry is added even when
            // selectedRanges is empty.
            if (!fontNameFoundInProject)
            {
                EmbeddingFont newFont = new EmbeddingFont();
                newFont.FontName = fontName;
                foreach (char curChar in selectedRanges)
                {
                    EmbeddingUnicodeSubRange ucRange = new EmbeddingUnicodeSubRange();
                    ucRange.CustomRange = true;
                    ucRange.Selected = true;
                    ucRange.UnicodeRange = new UnicodeRange(curChar, curChar);
                    ucRange.UnicodeSubRangeName = "-";
                    newFont.FontEmbedData.EmbeddingUnicodeSubRangeList.Add(ucRange);
                }

                editingProjectLevelEmbedList.Add(newFont);
            }
        }

        /// <summary>
        /// Returns every character from StartingCharacter to EndingCharacter inclusive, or an empty
        /// list when the start is past the end.
        /// </summary>
        private static List<char> GenerateCharListFrom(UnicodeRange unicodeRange)
        {
            List<char> charList = new List<char>();
            int unicodeRangeStart = unicodeRange.StartingCharacter;
            while (unicodeRangeStart <= unicodeRange.EndingCharacter)
            {
                charList.Add((char)unicodeRangeStart);
                unicodeRangeStart = unicodeRangeStart + 1;
            }
            return charList;
        }

        /// <summary>
        /// Predicate for Where in SaveToProject. It compares names exactly, using the current
        /// FontName.
        /// </summary>
        bool FindMatchingFont(EmbeddingFont embedFont)
        {
            return (string.Compare(embedFont.FontName, FontName, StringComparison.Ordinal) == 0);
        }

        /// <summary>
        /// Same exact name test as FindMatchingFont; it is used when choosing the entry to remove.
        /// </summary>
        bool FindMatchingFontForRemove(EmbeddingFont embedFont)
        {
            return (string.Compare(embedFont.FontName, FontName, StringComparison.Ordinal) == 0);
        }

        #endregion
    }
}
