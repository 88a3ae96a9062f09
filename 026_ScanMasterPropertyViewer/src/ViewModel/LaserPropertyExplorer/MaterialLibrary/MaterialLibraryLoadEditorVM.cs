using System.IO;
using System.Linq;
using Ixtador.Framework;
using ScanMaster.Data.Laser;
using ScanMaster.PropertyViewer.View.LaserPropertyExplorer.MaterialLibrary;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Laser;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;
using WelveVex.ScanDevice.Base;

namespace ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer.MaterialLibrary
{
    /// <summary>
    /// The material library editor: the library's folders and laser profiles, the item chosen in
    /// it, and the material and process lists the profiles name. The designer keeps it as its
    /// laser configuration editor and opens it to load a profile onto shapes.
    /// </summary>
    public class MaterialLibraryLoadEditorVM : PropertyStoreViewModelBase, ILaserConfigurationEditor, ILaserPropertyViewService, IMaterialLibraryViewService
    {
        /// <summary>
        /// The factory laser profile, in the profile folder.
        /// </summary>
        public const string FACTORY_PROFILE_FILE = "FactoryProfile.xml";

        private MaterialManager materialManager;

        private bool isReverseMappingFromFrequencyToWaveformEnabled;

        public MaterialLibraryLoadEditorVM(IApplicationService applicationService, Unit unit, bool showModulationAsFrequency, bool isReverseMappingFromFrequencyToWaveformEnabled)
        {
            this.ApplicationServices = applicationService;
            this.Units = unit;
            this.ShowModulationAsFrequency = showModulationAsFrequency;
            this.isReverseMappingFromFrequencyToWaveformEnabled = isReverseMappingFromFrequencyToWaveformEnabled;
            this.materialManager = new MaterialManager();
        }

        public IApplicationService ApplicationServices { get; private set; }

        public LaserProfileLibrary LaserProfileLibrary
        {
            get { return this.materialManager.LaserProfileLibrary; }
        }

        /// <summary>
        /// The library's top folder with its folders and profiles, read from disk when first
        /// asked for.
        /// </summary>
        public MaterialLibraryFolderVM RootFolder
        {
            get
            {
                if (GetFromStore(() => this.RootFolder) == null)
                {
                    CreateItemCollection();
                }
                return GetFromStore(() => this.RootFolder);
            }
            private set { SetToStore(() => this.RootFolder, value); }
        }

        /// <summary>
        /// The folder or profile chosen in the library; a loaded profile is a LaserProfileVM.
        /// </summary>
        public MaterialLibraryMenuItemVM SelectedItem
        {
            get { return GetFromStore(() => this.SelectedItem); }
            set { SetToStore(() => this.SelectedItem, value); }
        }

        #region ILaserConfigurationEditor

        public bool EnableSelectProfileButton
        {
            get { return GetFromStore(() => this.EnableSelectProfileButton); }
            set { SetToStore(() => this.EnableSelectProfileButton, value); }
        }

        /// <summary>
        /// Takes the preference page's settings and reads the library again.
        /// </summary>
        public void LoadLaserConfigurationEditor(IApplicationService services, Unit unit, string preferredLaserType, ScanMaster.Data.ProfileSaveOption laserProfileSaveMode, bool showModulationAsFrequency, bool isReverseMappingFromFrequencyToWaveformEnabled)
        {
            this.ApplicationServices = services;
            this.Units = unit;
            this.ShowModulationAsFrequency = showModulationAsFrequency;
            this.isReverseMappingFromFrequencyToWaveformEnabled = isReverseMappingFromFrequencyToWaveformEnabled;
            this.materialManager = new MaterialManager();
            this.SelectedItem = null;
            this.RootFolder = null;
        }

        public bool ShowConfigurationWidow()
        {
            var editor = new MaterialLibraryDialogEditor { DataContext = this };
            return WindowHelper.ShowDialog(editor) == true;
        }

        #endregion ILaserConfigurationEditor

        #region ILaserPropertyViewService

        public Unit Units { get; private set; }

        /// <summary>
        /// The available laser type the chosen profile names, as the save dialog finds it; null
        /// when none is chosen or known.
        /// </summary>
        public LaserSettings LaserSettings
        {
            get
            {
                var profile = this.SelectedItem as LaserProfileVM;
                if (profile == null || this.ApplicationServices == null)
                {
                    return null;
                }
                return this.ApplicationServices.AvailableLaserTypes.Values.OfType<LaserSettings>().FirstOrDefault(laser => laser.Laser.Name.Equals(profile.SelectedLaser));
            }
        }

        public bool ShowModulationAsFrequency { get; private set; }

        public bool ShowRepeatCount
        {
            get { return false; }
        }

        /// <summary>
        /// The marking field's width in Units, worked out from the preferences' X factor as the
        /// save dialog does from the project's.
        /// </summary>
        public float MarkingFieldBaseWidth
        {
            get
            {
                float markingFieldWidthInMM = 100.17f / ApplicationPreference.Instance.XFactor;
                return Unit.ConvertToUnits(Unit.Millimeters, Units, markingFieldWidthInMM);
            }
        }

        public bool IsEditingAllowed
        {
            get { return UserManager.IsFeatureAllowed((Feature)RuleMatrix.DesignCanvasRule.ModifyProperties.LaserProperty); }
        }

        public void OnLaserPropertyValueChanging()
        {
        }

        public void OnLaserPropertyValueChanged()
        {
        }

        #endregion ILaserPropertyViewService

        #region IMaterialLibraryViewService

        /// <summary>
        /// Reads the library folder again: each folder before its profiles, as the laser panel
        /// lists them.
        /// </summary>
        public void CreateItemCollection()
        {
            string libraryPath = Path.Combine(ApplicationFolders.ProfileFolder, "Laser Profiles");
            Directory.CreateDirectory(libraryPath);
            var root = new MaterialLibraryFolderVM(libraryPath, this);
            AddItems(libraryPath, root);
            this.RootFolder = root;
        }

        /// <summary>
        /// Chooses the item at filePath; nothing is chosen when the library has none there.
        /// </summary>
        public void SelectItemInItemList(string filePath)
        {
            var item = FindItem(this.RootFolder, filePath);
            if (item != null)
            {
                item.IsSelected = true;
            }
            this.SelectedItem = item;
        }

        #endregion IMaterialLibraryViewService

        private void AddItems(string path, MaterialLibraryFolderVM folder)
        {
            var selectionCommand = new DelegateCommand<MaterialLibraryMenuItemVM>(this.OnItemSelected);
            foreach (string directory in Directory.GetDirectories(path))
            {
                var subFolder = new MaterialLibraryFolderVM(directory, this) { SelectionCommand = selectionCommand };
                subFolder.SetMaterialLibraryLoadEditorVM(this);
                AddItems(directory, subFolder);
                folder.AddMaterialLibraryMenuItems(subFolder);
            }
            foreach (string file in Directory.GetFiles(path, "*" + PropertyViewerDotNetBar.Resources.MaterialLibray_ProfileFileExtension))
            {
                var profile = new LaserProfileVM(this, this.isReverseMappingFromFrequencyToWaveformEnabled) { FilePath = file, SelectionCommand = selectionCommand };
                profile.SetMaterialLibraryLoadEditorVM(this);
                folder.AddMaterialLibraryMenuItems(profile);
            }
        }

        /// <summary>
        /// A chosen profile is read from its file, so the editor holds its values.
        /// </summary>
        private void OnItemSelected(MaterialLibraryMenuItemVM item)
        {
            (item as LaserProfileVM)?.LoadFromFile();
            this.SelectedItem = item;
        }

        private static MaterialLibraryMenuItemVM FindItem(MaterialLibraryFolderVM folder, string filePath)
        {
            foreach (var item in folder.Items)
            {
                if (item.FilePath == filePath)
                {
                    return item;
                }
                var subFolder = item as MaterialLibraryFolderVM;
                var found = subFolder == null ? null : FindItem(subFolder, filePath);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
