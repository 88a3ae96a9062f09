/*
 * Project-tree folder node for scanner hardware profiles: it wraps the synced collection of
 * hardware profile item view models it receives and supplies a display name from a string table
 * lookup.
 */
using A;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Hardware;
using System.Windows.Controls;

namespace ScanMaster.ViewModel
{
    class ScannerHardwareFolderVM : TreeItemVMBase
    {
        public ScannerHardwareFolderVM(TwoDScanProjectEditorVM scanProjectVM,
            SyncedCollection<HardwareProfileIdentity, HardwareProfileItemVM> hardwareProfileIdentityVMCollection) : base(scanProjectVM)
        {
            this.HardwareProfileIdentityVMCollection = hardwareProfileIdentityVMCollection;
        }

        public override string Name => StringTable.Get(159622);

        public SyncedCollection<HardwareProfileIdentity, HardwareProfileItemVM> HardwareProfileIdentityVMCollection { get; private set; }
    }
}
