namespace ScanMasterDesigner.Framework.UsersAndGroups;

public partial class RowItem
{
    /// <summary>
    /// Checked when all four rights of the row are, cleared when none is, else mixed (null).
    /// </summary>
    public bool? IsSelected
    {
        get
        {
            int count = (this.AddRemoveIsSelected ? 1 : 0) + (this.ViewIsSelected ? 1 : 0) + (this.ModifyIsSelected ? 1 : 0) + (this.ExportIsSelected ? 1 : 0);
            return count == 4 ? true : count == 0 ? false : (bool?)null;
        }
    }

    /// <summary>
    /// After a right of the row changed, shows the new state of its rows on the parent item
    /// without pushing it back down to the rows.
    /// </summary>
    private void UpdateChildCellsState(bool? updatedValue)
    {
        this.RaisePropertyChanged(() => this.IsSelected);
        this.ParentItem.ChildItemChanging = true;
        this.UpdateAddRemoveState(updatedValue);
        this.ParentItem.ChildItemChanging = false;
    }
}
