using System.IO;
using ScanMasterDesigner.Framework.Wpf;
using WelveVex.ScanDevice.Base;

namespace ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer.MaterialLibrary
{
    /// <summary>
    /// The save profile dialog's view model: the name the profile is saved under in the material
    /// library.
    /// </summary>
    public class MaterialLibrarySaveViewModel : PropertyStoreViewModelBase
    {
        public MaterialLibrarySaveViewModel(MaterialLibrarySaveVM materialLibrarySaveVM)
        {
            this.MaterialLibrarySaveVM = materialLibrarySaveVM;
        }

        /// <summary>
        /// The profile, material and process lists being saved.
        /// </summary>
        public MaterialLibrarySaveVM MaterialLibrarySaveVM { get; private set; }

        public string ProfileName
        {
            get { return GetFromStore(() => this.ProfileName); }
            set { SetToStore(() => this.ProfileName, value); }
        }

        /// <summary>
        /// The profile's file in the library folder; empty while no name is given.
        /// </summary>
        public string FilePath
        {
            get
            {
                if (string.IsNullOrEmpty(this.ProfileName))
                {
                    return string.Empty;
                }
                return Path.Combine(ApplicationFolders.ProfileFolder, "Laser Profiles", this.ProfileName + PropertyViewerDotNetBar.Resources.MaterialLibray_ProfileFileExtension);
            }
        }
    }
}
