namespace A
{
    using ScanMaster.Data.Automation;
    using ScanMaster.ViewModel;
    using ScanMasterDesigner.Framework.Extensions;

    /// <summary>
    /// The project tree's folder of a project's automation object editors: a change of their
    /// selection updates the ribbon, whose automation tools follow the selected editor.
    /// </summary>
    internal sealed class AutomationObjectEditorGroupVM : AutomationFolderVM
    {
        private readonly TwoDScanProjectEditorVM scanProjectVM;

        public AutomationObjectEditorGroupVM(TwoDScanProjectEditorVM scanProjectVM, SyncedCollection<AutomationBase, AutomationObjectVM> automationObjectEditorVMCollection)
            : base(scanProjectVM, automationObjectEditorVMCollection)
        {
            this.scanProjectVM = scanProjectVM;
        }

        public void UpdateRibbonUIGroup()
        {
            if (scanProjectVM.TwoDScanProjectService != null)
            {
                scanProjectVM.TwoDScanProjectService.RefreshRibbon();
            }
        }
    }
}
