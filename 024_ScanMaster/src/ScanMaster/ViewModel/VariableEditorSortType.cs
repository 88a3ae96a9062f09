namespace ScanMaster.ViewModel
{
    /// <summary>
    /// All is the first value, 0, and shows variables of every kind.
    /// </summary>
    public enum VariableEditorSortType
    {
        All,
        SerialNumber,
        Laser,
        DynamicBarcode,
        DynamicText,
        DynamicPathText,
    }
}
