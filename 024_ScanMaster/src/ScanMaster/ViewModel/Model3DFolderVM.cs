/*
 * Project-tree folder node for 3D models: it keeps the synced collection of Model3D editor view
 * models passed in and returns a display name read from the string table.
 */
using A;
using ScanMaster.Data.Image3D;
using ScanMasterDesigner.Framework.Extensions;
using System.Windows.Controls;

namespace ScanMaster.ViewModel
{
    class Model3DFolderVM : TreeItemVMBase
    {
        public Model3DFolderVM(TwoDScanProjectEditorVM scanProjectVM,
            SyncedCollection<Model3D, ScanMaster.AutoBuild.Model3DEditorVM> model3DVMCollection) : base(scanProjectVM)
        {
            this.Model3DVMCollection = model3DVMCollection;
        }

        public override string Name => StringTable.Get(159674);

        public SyncedCollection<Model3D, ScanMaster.AutoBuild.Model3DEditorVM> Model3DVMCollection { get; private set; }
    }
}
