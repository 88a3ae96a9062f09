/*
 * View model for the project-tree folder node that groups automation objects: it keeps the synced
 * collection of automation object view models passed to it and shows a display name looked up from
 * the string table.
 */
using A;
using System.Windows.Controls;
using ScanMaster.Data.Automation;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMaster.ViewModel
{
    class AutomationFolderVM : TreeItemVMBase
    {
        public AutomationFolderVM(TwoDScanProjectEditorVM scanProjectVM,
            SyncedCollection<AutomationBase, AutomationObjectVM> automationObjectEditorVMCollection) : base(scanProjectVM)
        {
            this.AutomationObjectEditorVMCollection = automationObjectEditorVMCollection;
        }

        public override string Name => StringTable.Get(159585);

        public SyncedCollection<AutomationBase, AutomationObjectVM> AutomationObjectEditorVMCollection { get; private set; }
    }
}
