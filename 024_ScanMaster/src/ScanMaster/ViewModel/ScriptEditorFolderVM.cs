/*
 * Project-tree folder node for scripts: it holds the synced collection that pairs script chunks
 * with script editor view models and gives a display name from the string table.
 */
using A;
using ScanMaster.Data.Script;
using ScanMasterDesigner.Framework.Extensions;
using System.Windows.Controls;

namespace ScanMaster.ViewModel
{
    class ScriptEditorFolderVM : TreeItemVMBase
    {
        public ScriptEditorFolderVM(TwoDScanProjectEditorVM scanProjectVM,
            SyncedCollection<ScriptChunk, ScriptEditorVM> scriptEditorVMCollection) : base(scanProjectVM)
        {
            this.ScriptEditorVMCollection = scriptEditorVMCollection;
        }

        public override string Name => StringTable.Get(159693);

        public SyncedCollection<ScriptChunk, ScriptEditorVM> ScriptEditorVMCollection { get; private set; }
    }
}
