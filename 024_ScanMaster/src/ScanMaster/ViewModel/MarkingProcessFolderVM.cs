/*
 * Project-tree folder node for marking processes: it holds and exposes the synced collection of
 * marking process view models it is given and takes its display name from the string table.
 */
using A;
using ScanMaster.Data.Image3D;
using ScanMasterDesigner.Framework.Extensions;
using System.Windows.Controls;

namespace ScanMaster.ViewModel
{
    class MarkingProcessFolderVM : TreeItemVMBase
    {
        public MarkingProcessFolderVM(TwoDScanProjectEditorVM scanProjectVM,
            SyncedCollection<MarkingProcess, MarkingProcessVM> markingProcessVMCollection) : base(scanProjectVM)
        {
            this.MarkingProcessVMCollection = markingProcessVMCollection;
        }

        public override string Name => StringTable.Get(159639);

        public SyncedCollection<MarkingProcess, MarkingProcessVM> MarkingProcessVMCollection { get; private set; }
    }
}
