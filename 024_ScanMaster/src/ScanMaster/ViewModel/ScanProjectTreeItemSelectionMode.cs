namespace ScanMaster.ViewModel
{
    /// <summary>
    /// Partially lets a tree node show that only some of its children are selected.
    /// </summary>
    public enum ScanProjectTreeItemSelectionMode
    { 
        None,
        Full,
        Partially
    }
}
