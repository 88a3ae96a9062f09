/*
 * View model for one entry of the material library menu. It holds a profile file path, a selection
 * flag kept in the property store, and a command that is raised with the item. ImageSource picks a
 * machine icon when the path is the factory profile and a folder icon otherwise. The owning
 * load-editor view model is attached afterwards through SetMaterialLibraryLoadEditorVM.
 */
using ScanMaster.PropertyViewer.View.LaserPropertyExplorer.MaterialLibrary;
using ScanMasterDesigner.Framework.Wpf;
using System;
using System.IO;

namespace ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer.MaterialLibrary
{
    public class MaterialLibraryMenuItemVM : PropertyStoreViewModelBase
    {
        /// <summary>
        /// The separator before an item's own name in its FilePath.
        /// </summary>
        public static readonly string SeparatorChar = Path.DirectorySeparatorChar.ToString();

        public MaterialLibraryMenuItemVM()
        {

        }

        public MaterialLibraryLoadEditorVM MaterialLibraryLoadEditorVM { get; set; }

        public string FilePath { get; set; }

        public bool IsSelected
        {
            get { return GetFromStore<bool>(() => IsSelected); }
            set { SetToStore<bool>(() => IsSelected, value); }
        }

        public Uri ImageSource
        {
            get
            {
                var factoryProfile = Path.Combine(WelveVex.ScanDevice.Base.ApplicationFolders.ProfileFolder, MaterialLibraryLoadEditorVM.FACTORY_PROFILE_FILE);
                // This is an exact string comparison, so a path naming the same file with
                // different case or separators gets the folder icon.
                if (FilePath == factoryProfile)
                {
                    return new Uri(@"/ScanMaster.PropertyViewer;component/Images/MachineIcon.png", UriKind.Relative);
                }
                return new Uri(@"/ScanMaster.PropertyViewer;component/Images/OpenFolder.png", UriKind.Relative);
            }
        }

        public DelegateCommand<MaterialLibraryMenuItemVM> SelectionCommand { get; set; }

        public void SetMaterialLibraryLoadEditorVM(MaterialLibraryLoadEditorVM materialLibraryLoadEditorVM)
        {
            this.MaterialLibraryLoadEditorVM = materialLibraryLoadEditorVM;
        }
    }
}
