/*
 * Represents one row of a rule matrix with four permission flags: add/remove, view, modify and
 * export. The flags are linked: clearing add/remove clears the other three, setting view sets
 * add/remove, and clearing view clears modify and export. These cascades run with SupressUIEvents
 * raised, so nested setters skip UpdateChildCellsState and only the setter the caller touched
 * forwards its value there. A containing ChildFeatureItem drives whole-row changes through
 * SelectAllCells.
 */
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMasterDesigner.Framework.UsersAndGroups;


public partial class RowItem : PropertyStoreViewModelBase
{
    #region fields

    /// <summary>
    /// Backing flag for SupressUIEvents. While it is true, the flag setters still store values and
    /// cascade but do not call UpdateChildCellsState.
    /// </summary>
    private bool supressUiEvents;

    #endregion

    #region properties

    public bool SupressUIEvents
    {
        get
            {
                return this.supressUiEvents;
            }
        set
            {
                this.supressUiEvents = value;
            }
    }

    public FeatureItem ParentItem
    {
        get
            {
                return this.GetFromStore<FeatureItem>(() => this.ParentItem);
            }
        set
            {
                this.SetToStore<FeatureItem>(() => this.ParentItem, value);
            }
    }

    public ChildFeatureItem RowParentItem
    {
        get
            {
                return this.GetFromStore<ChildFeatureItem>(() => this.RowParentItem);
            }
        set
            {
                this.SetToStore<ChildFeatureItem>(() => this.RowParentItem, value);
            }
    }

    public bool AddRemoveIsSelected
    {
        get
            {
                return this.GetFromStore<bool>(() => this.AddRemoveIsSelected);
            }
        set
            {
                this.SetToStore<bool>(() => this.AddRemoveIsSelected, value);
                // Runs after the store write. With false it clears View, Modify and Export; with
                // true nothing else changes.
                this.UpdateParentItemState(value);
                if (!this.SupressUIEvents)
                {
                    this.UpdateChildCellsState(new bool?(value));
                }
            }
    }

    public bool ViewIsSelected
    {
        get
            {
                return this.GetFromStore<bool>(() => this.ViewIsSelected);
            }
        set
            {
                this.SetToStore<bool>(() => this.ViewIsSelected, value);
                // Example: setting View to true also sets AddRemove to true, while setting it to
                // false clears Modify and Export and leaves AddRemove as it was.
                this.UpdateAddRemoveState(value);
                if (!this.SupressUIEvents)
                {
                    this.UpdateChildCellsState(new bool?(value));
                }
            }
    }

    public bool ModifyIsSelected
    {
        get
            {
                return this.GetFromStore<bool>(() => this.ModifyIsSelected);
            }
        set
            {
                this.SetToStore<bool>(() => this.ModifyIsSelected, value);
                if (!this.SupressUIEvents)
                {
                    this.UpdateChildCellsState(new bool?(value));
                }
            }
    }

    public bool ExportIsSelected
    {
        get
            {
                return this.GetFromStore<bool>(() => this.ExportIsSelected);
            }
        set
            {
                this.SetToStore<bool>(() => this.ExportIsSelected, value);
                if (!this.SupressUIEvents)
                {
                    this.UpdateChildCellsState(new bool?(value));
                }
            }
    }

    public string Feature
    {
        get
            {
                // Rows without a rule feature show the resource text for the root permission
                // instead of a feature name.
                return this.RuleFeature is not null ? this.RuleFeature.Name : Properties.Resources.DynamicUiData_RuleMatrix_RootPermission;
            }
    }

    public Feature RuleFeature
    {
        get
            {
                return this.GetFromStore<Feature>(() => this.RuleFeature);
            }
        set
            {
                this.SetToStore<Feature>(() => this.RuleFeature, value);
            }
    }

    #endregion

    #region constructors/destructors

    public RowItem() { }

    #endregion

    #region methods

    /// <summary>
    /// Sets all four flags to the same value with events suppressed, so none of them calls
    /// UpdateChildCellsState. Afterward SupressUIEvents is false, whatever it was before the call.
    /// </summary>
    public void SelectAllCells(bool select)
    {
        this.SupressUIEvents = true;
        // AddRemove goes first. With false, its cascade already clears the other three flags; with
        // true, the View setter that follows sets it to true again.
        this.AddRemoveIsSelected = @select;
        this.ViewIsSelected = @select;
        this.ModifyIsSelected = @select;
        this.ExportIsSelected = @select;
        this.SupressUIEvents = false;
    }

    private void UpdateAddRemoveState(bool? updatedValue)
    {
        bool? state = updatedValue;
        bool combined = true;
        if (state.HasValue)
        {
            ChildFeatureItem parentItem = this.RowParentItem;
            if (parentItem is not null)
            {
                if (state.Value)
                {
                    // all rows must be selected
                    foreach (RowItem rowItem in parentItem.RowItems)
                    {
                        if (!rowItem.IsSelected.HasValue)
                        {
                            state = null;
                            break;
                        }
                        combined = combined & rowItem.IsSelected.Value;
                    }
                }
                else
                {
                    // any row selected
                    combined = false;
                    foreach (RowItem rowItem in parentItem.RowItems)
                    {
                        if (!rowItem.IsSelected.HasValue)
                        {
                            state = null;
                            break;
                        }
                        combined = combined | rowItem.IsSelected.Value;
                    }
                }
            }
        }

        if (state.HasValue)
        {
            bool value = state.Value;
            if (value ^ combined)
            {
                state = null;
            }
            else
            {
                state = new bool?(value);
            }
        }

        this.ParentItem.IsSelected = state;
    }

    /// <summary>
    /// Changes only the flags of this row, and only when the value is false. It saves and restores
    /// the suppression flag so that a caller that was already suppressing keeps it.
    /// </summary>
    private void UpdateParentItemState(bool updatedValue)
    {
        if (!updatedValue)
        {
            bool wasSuppressed = this.SupressUIEvents;
            this.SupressUIEvents = true;
            // Setting View to false here also triggers UpdateAddRemoveState(false), which clears
            // Modify and Export a first time; the next two lines write the same false values
            // again.
            this.ViewIsSelected = updatedValue;
            this.ModifyIsSelected = updatedValue;
            this.ExportIsSelected = updatedValue;
            this.SupressUIEvents = wasSuppressed;
        }
    }

    /// <summary>
    /// Chosen by the View setter, which passes a bool. It restores the caller's suppression state
    /// once done.
    /// </summary>
    private void UpdateAddRemoveState(bool updatedValue)
    {
        bool wasSuppressed = this.SupressUIEvents;
        this.SupressUIEvents = true;
        if (!updatedValue)
        {
            this.ModifyIsSelected = updatedValue;
            this.ExportIsSelected = updatedValue;
        }
        else
        {
            // This cannot loop back: AddRemove set to true leaves UpdateParentItemState with
            // nothing to do, and suppression keeps it from calling UpdateChildCellsState.
            this.AddRemoveIsSelected = updatedValue;
        }
        this.SupressUIEvents = wasSuppressed;
    }

    #endregion
}
