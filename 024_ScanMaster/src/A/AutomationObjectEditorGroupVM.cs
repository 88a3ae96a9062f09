namespace A
{
    /// <summary>
    /// The group of a project's automation object editors: a change of their selection updates
    /// the ribbon, whose automation tools follow the selected editor.
    /// </summary>
    internal sealed class AutomationObjectEditorGroupVM
    {
        private readonly QPJ scanProjectVM;

        public AutomationObjectEditorGroupVM(QPJ scanProjectVM)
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
