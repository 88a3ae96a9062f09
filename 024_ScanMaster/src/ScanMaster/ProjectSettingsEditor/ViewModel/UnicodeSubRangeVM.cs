/*
 * A view model for one Unicode subrange, paired with an application font view model, where every
 * property is read from and written to a shared property store. Checking the subrange also marks
 * it selected and unchecks the paired font, while disabling it clears its selection.
 */
using WelveVex.ScanDevice.Base;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMaster.ProjectSettingsEditor.ViewModel;

public class UnicodeSubRangeVM : PropertyStoreViewModelBase
{
    public string UnicodeSubRangeName
    {
        get
        {
            return GetFromStore(() => UnicodeSubRangeName);
        }
        set
        {
            SetToStore(() => UnicodeSubRangeName, value);
        }
    }

    public bool IsChecked
    {
        get
        {
            return GetFromStore(() => IsChecked);
        }
        set
        {
            // The store is written first, so the IsChecked test below reads the new value. Any
            // write, true or false, marks the entry selected and raises the IsSelected change.
            SetToStore(() => IsChecked, (bool)value);
            IsSelected = true;
            RaisePropertyChanged(() => IsSelected);
            if (IsChecked)
            {
                // Only checking clears the font's check; unchecking leaves the font as it is.
                SelectedFont.IsChecked = false;
            }
        }
    }

    public bool IsSelected
    {
        get
        {
            return GetFromStore(() => IsSelected);
        }
        set
        {
            SetToStore(() => IsSelected, (bool)value);
        }
    }

    public bool Disabled
    {
        get
        {
            return GetFromStore(() => Disabled);
        }
        set
        {
            // This tests the new value, before the store is updated, so disabling a subrange
            // clears its selection.
            if (value)
            {
                IsSelected = false;
            }
            SetToStore(() => Disabled, (bool)value);
        }
    }

    public UnicodeRange UnicodeRange
    {
        get
        {
            return GetFromStore(() => UnicodeRange);
        }
        set
        {
            SetToStore(() => UnicodeRange, value);
        }
    }

    public ApplicationFontVM SelectedFont
    {
        get
        {
            return GetFromStore(() => SelectedFont);
        }
        set
        {
            SetToStore(() => SelectedFont, value);
        }
    }

    public UnicodeSubRangeVM(ApplicationFontVM appFontVM)
    {
        // This font is the one the IsChecked setter unchecks, unless SelectedFont is later
        // replaced.
        SelectedFont = appFontVM;
    }
}
