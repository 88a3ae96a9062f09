namespace A
{
    using ScanMasterDesigner.Framework;
    using ScanMasterDesigner.Framework.Wpf;
    using ScanMasterDesigner.Framework.Wpf.Controls.Ribbon;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;

    /// <summary>
    /// The owner the test-fire dialog (UXK) holds the selected device's lock under. It is no
    /// project: it has no view, ribbon, commands or files, and closes whenever asked.
    /// </summary>
    internal class LaserDiagnosticLockOwner : IProjectEditor
    {
        private readonly ObservableCollection<RibbonTabData> ribbonTabDataCollection = new ObservableCollection<RibbonTabData>();
        private readonly ObservableCollection<ContextualRibbonTabGroupData> contextualRibbonTabGroupDataCollection = new ObservableCollection<ContextualRibbonTabGroupData>();
        private readonly List<ProjectContextMenuItem> contextMenuItems = new List<ProjectContextMenuItem>();

        public string ProjectName
        {
            get { return string.Empty; }
        }

        public IProjectTypeManager ProjectTypeManager
        {
            get { return null; }
        }

        public ObservableCollection<RibbonTabData> RibbonTabDataCollection
        {
            get { return this.ribbonTabDataCollection; }
        }

        public ObservableCollection<ContextualRibbonTabGroupData> ContextualRibbonTabGroupDataCollection
        {
            get { return this.contextualRibbonTabGroupDataCollection; }
        }

        public FrameworkElement View
        {
            get { return null; }
        }

        public IList<ProjectContextMenuItem> ContextMenuItems
        {
            get { return this.contextMenuItems; }
        }

        public DelegateCommand CloseProjectCommand
        {
            get { return null; }
        }

        public string SelectedDeviceUniqueName { get; set; }

        public void Selecting()
        {
        }

        public void Selected()
        {
        }

        public void Deselecting()
        {
        }

        public bool RequestClose(bool isSelfClosed)
        {
            return true;
        }

        public bool RequestClose(bool isSelfClosed, ref ProjectClosingOption dirtyProjectSavingOption)
        {
            return true;
        }

        public void RequestAutoSave()
        {
        }

        public void SaveProjectOnCrashing(string savingFolder)
        {
        }

        public System.Windows.Forms.ToolStripItem[] GetTabContextMenuItems()
        {
            return new System.Windows.Forms.ToolStripItem[0];
        }

        public void DispatchShortcutKeyCommand(string command)
        {
        }

        public bool CanExecuteCommand(string command)
        {
            return false;
        }

        public void NavigateToScriptError(string chunkName, int lineNumber)
        {
        }

        public void HighlightScriptError(string scriptName, int lineNumber)
        {
        }
    }
}
