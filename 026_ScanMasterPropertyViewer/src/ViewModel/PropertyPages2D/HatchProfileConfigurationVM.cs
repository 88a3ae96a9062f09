using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ixtador.Framework;
using ScanMaster.Data.Laser;
using ScanMaster.PropertyViewer.View.Hatch;
using ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer;
using ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer.MaterialLibrary;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;
using WelveVex.ScanDevice.Base;
using HatchPattern = Ixtador.Framework.Hatch.HatchPattern;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    /// <summary>
    /// The hatch profile editor: the hatch profiles' folders and profiles, the profile chosen, and
    /// the material and process lists the profiles name. The hatch profile configurator opens it.
    /// </summary>
    public class HatchProfileConfigurationVM : PropertyStoreViewModelBase, ILaserPropertyViewService, IHatchProfileViewService, IHatchLibraryViewService
    {
        private readonly IList<HatchPattern> defaultHatchPatternProperties;

        private readonly float laserBeamWidthInMM;

        private readonly float xFactor;

        private readonly MaterialManager materialManager;

        public HatchProfileConfigurationVM(IApplicationService services, bool showCloseButton, Unit unit, float laserBeamWidthInMM, IList<HatchPattern> defaultHatchPatternProperties, float xFactor)
        {
            this.ApplicationServices = services;
            this.ShowCloseButton = showCloseButton;
            this.Units = unit;
            this.laserBeamWidthInMM = laserBeamWidthInMM;
            this.defaultHatchPatternProperties = defaultHatchPatternProperties;
            this.xFactor = xFactor;
            this.materialManager = new MaterialManager();
        }

        public IApplicationService ApplicationServices { get; private set; }

        /// <summary>
        /// Whether the window offers a close button (when a default hatch profile must be chosen).
        /// </summary>
        public bool ShowCloseButton { get; private set; }

        public LaserProfileLibrary LaserProfileLibrary
        {
            get { return this.materialManager.LaserProfileLibrary; }
        }

        /// <summary>
        /// The hatch profiles' top folder with its folders and profiles, read from disk when first
        /// asked for.
        /// </summary>
        public HatchProfileFolderVM RootFolder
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
        /// The hatch profile chosen; null when none is.
        /// </summary>
        public HatchProfileVM SelectedLaserProfileVM
        {
            get { return GetFromStore(() => this.SelectedLaserProfileVM); }
            set { SetToStore(() => this.SelectedLaserProfileVM, value); }
        }

        /// <summary>
        /// Chooses the profile the window's tree hands it.
        /// </summary>
        public DelegateCommand<HatchProfileVM> SelectProfileCommand
        {
            get { return new DelegateCommand<HatchProfileVM>(profile => this.SelectedLaserProfileVM = profile); }
        }

        public bool ShowConfigurationWidow()
        {
            var view = new HatchProfileConfigurationView { DataContext = this };
            return WindowHelper.ShowDialog(view) == true;
        }

        #region ILaserPropertyViewService

        public Unit Units { get; private set; }

        /// <summary>
        /// The available laser type the chosen profile names; null when none is chosen or known.
        /// </summary>
        public LaserSettings LaserSettings
        {
            get
            {
                var profile = this.SelectedLaserProfileVM;
                if (profile == null || this.ApplicationServices == null)
                {
                    return null;
                }
                return this.ApplicationServices.AvailableLaserTypes.Values.OfType<LaserSettings>().FirstOrDefault(laser => laser.Laser.Name.Equals(profile.SelectedLaser));
            }
        }

        public bool ShowModulationAsFrequency
        {
            get { return ApplicationPreference.Instance.ShowModulationAsFrequency; }
        }

        public bool ShowRepeatCount
        {
            get { return false; }
        }

        /// <summary>
        /// The marking field's width in Units, from the X factor given, as the material library
        /// save dialog works it out.
        /// </summary>
        public float MarkingFieldBaseWidth
        {
            get { return Unit.ConvertToUnits(Unit.Millimeters, Units, 100.17f / this.xFactor); }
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

        /// <summary>
        /// A pattern of the chosen profile changed: the profile holds the edit.
        /// </summary>
        public void HatchProfilePropertyChanged()
        {
            RaisePropertyChanged(() => this.SelectedLaserProfileVM);
        }

        #region IHatchLibraryViewService

        /// <summary>
        /// Reads the hatch profile folder again: each folder before its profiles.
        /// </summary>
        public void CreateItemCollection()
        {
            string folderPath = Path.Combine(ApplicationFolders.ProfileFolder, FileNameResources.HatchProfileFolderPath);
            Directory.CreateDirectory(folderPath);
            var root = new HatchProfileFolderVM(folderPath, this);
            AddItems(folderPath, root);
            this.RootFolder = root;
        }

        /// <summary>
        /// Chooses the profile at filePath; none when no profile is there.
        /// </summary>
        public void SelectItemInItemList(string filePath)
        {
            var item = FindItem(this.RootFolder, filePath);
            if (item != null)
            {
                item.IsSelected = true;
            }
            this.SelectedLaserProfileVM = item as HatchProfileVM;
        }

        #endregion IHatchLibraryViewService

        private void AddItems(string path, HatchProfileFolderVM folder)
        {
            foreach (string directory in Directory.GetDirectories(path))
            {
                var subFolder = new HatchProfileFolderVM(directory, this);
                AddItems(directory, subFolder);
                folder.Items.Add(subFolder);
            }
            foreach (string file in Directory.GetFiles(path, "*" + PropertyViewerDotNetBar.Resources.HatchProfile_ProfileFileExtension))
            {
                folder.Items.Add(new HatchProfileVM(this, this, this.defaultHatchPatternProperties, this.Units, this.laserBeamWidthInMM) { FilePath = file });
            }
        }

        private static HatchProfileMenuItemVM FindItem(HatchProfileFolderVM folder, string filePath)
        {
            foreach (var item in folder.Items)
            {
                if (item.FilePath == filePath)
                {
                    return item;
                }
                var subFolder = item as HatchProfileFolderVM;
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
