namespace ScanMaster.Automation.TrayMarking
{
    /// <summary>
    /// The owner of a scan image list's entries (ImageTemplateColumnItem): told when an entry's
    /// tick changes, so the ticked images reach the cells it edits.
    /// </summary>
    interface ImageTemplateColumnResource
    {
        void HandleSelectedChanged();
    }
}
