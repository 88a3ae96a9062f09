using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml;
using Ixtador.Framework;
using ScanMaster.Data.Laser;
using ScanMasterDesigner.Framework.Wpf;
using WelveVex.ScanDevice.Base;

namespace ScanMasterDesigner
{
    /// <summary>
    /// The model of the laser settings dialog (LaserSettingsEditorView): the laser types read from
    /// the profile folder's laser files, sorted by name, each edited by its LaserSettingVM, the one
    /// selected, and the names that open projects use. Committing writes each laser type back to
    /// the file it was read from.
    /// </summary>
    public class LaserSettingsViewModel : PropertyStoreViewModelBase
    {
        private readonly Dictionary<LaserSettingVM, string> laserSettingsFiles = new Dictionary<LaserSettingVM, string>();

        public LaserSettingsViewModel(Collection<string> usedLaserSettingNames, Unit applicationUnit, float defaultNormalSpeed, bool isReverseMappingFromFrequencyToWaveformEnabled)
        {
            this.UsedLaserSettingNames = usedLaserSettingNames;
            this.ApplicationUnit = applicationUnit;
            this.DefaultNormalSpeed = defaultNormalSpeed;
            this.IsReverseMappingFromFrequencyToWaveformEnabled = isReverseMappingFromFrequencyToWaveformEnabled;
            this.LaserSettingsList = new ObservableCollection<LaserSettingVM>();
            this.CommitChangesCommand = new DelegateCommand(this.CommitChanges);
        }

        public Collection<string> UsedLaserSettingNames { get; private set; }

        public Unit ApplicationUnit { get; private set; }

        public float DefaultNormalSpeed { get; private set; }

        public bool IsReverseMappingFromFrequencyToWaveformEnabled { get; private set; }

        public ObservableCollection<LaserSettingVM> LaserSettingsList { get; private set; }

        public LaserSettingVM SelectedLaserSettingsVM
        {
            get { return GetFromStore(() => SelectedLaserSettingsVM); }
            set { SetToStore(() => SelectedLaserSettingsVM, value); }
        }

        /// <summary>
        /// Writes every laser type of the dialog to its file.
        /// </summary>
        public DelegateCommand CommitChangesCommand { get; private set; }

        /// <summary>
        /// Reads the laser types of the profile folder's Laser folder, the marking field's base
        /// width (the preference's XFactor, as the marking area page reads it) in the application
        /// unit, and selects the preferred one.
        /// </summary>
        public void InitializeViewModel(string preferredLaserType)
        {
            float baseFieldWidth = Unit.ConvertToUnits(new Unit(UnitType.Millimeter), this.ApplicationUnit, 65536.0f / MainframeApplication.Instance.ApplicationPreference.XFactor);
            this.InitializeViewModel(Path.Combine(ApplicationFolders.ProfileFolder, "Laser"), preferredLaserType, baseFieldWidth);
        }

        /// <summary>
        /// Reads each laser file (*.lsr) of the folder; a file that does not read, or that names a
        /// laser type already read, is left out, as the application's loading does. Selects the
        /// preferred laser type, or the first when that name is not among them.
        /// </summary>
        public void InitializeViewModel(string laserFolder, string preferredLaserType, float markingFieldBaseWidth)
        {
            SortedList<string, string> files = new SortedList<string, string>(StringComparer.CurrentCultureIgnoreCase);
            Dictionary<string, LaserSettings> laserTypes = new Dictionary<string, LaserSettings>(StringComparer.CurrentCultureIgnoreCase);
            this.LaserSettingsList.Clear();
            this.laserSettingsFiles.Clear();
            if (Directory.Exists(laserFolder))
            {
                foreach (string file in Directory.GetFiles(laserFolder, "*.lsr"))
                {
                    LaserSettings laserSettings = null;
                    try
                    {
                        laserSettings = LaserSettings.Deserialize(file);
                    }
                    catch (InvalidOperationException)
                    {
                    }
                    catch (XmlException)
                    {
                    }
                    if (laserSettings != null && laserSettings.Laser.Name != null && !files.ContainsKey(laserSettings.Laser.Name))
                    {
                        laserTypes.Add(laserSettings.Laser.Name, laserSettings);
                        files.Add(laserSettings.Laser.Name, file);
                    }
                }
            }
            LaserSettingVM selected = null;
            foreach (KeyValuePair<string, string> file in files)
            {
                LaserSettingVM laserSettingVM = new LaserSettingVM(markingFieldBaseWidth, this.IsReverseMappingFromFrequencyToWaveformEnabled);
                laserSettingVM.LaserSettingsViewModel = this;
                laserSettingVM.LaserSettings = laserTypes[file.Key];
                laserSettingVM.LaserName = file.Key;
                this.LaserSettingsList.Add(laserSettingVM);
                this.laserSettingsFiles.Add(laserSettingVM, file.Value);
                if (string.Equals(file.Key, preferredLaserType, StringComparison.Ordinal))
                {
                    selected = laserSettingVM;
                }
            }
            if (selected == null && this.LaserSettingsList.Count > 0)
            {
                selected = this.LaserSettingsList[0];
            }
            this.SelectedLaserSettingsVM = selected;
        }

        /// <summary>
        /// Whether a laser type other than the selected one has the name.
        /// </summary>
        public bool LaserNameAlreadyTaken(string laserName)
        {
            foreach (LaserSettingVM laserSettingVM in this.LaserSettingsList)
            {
                if (laserSettingVM != this.SelectedLaserSettingsVM && string.Equals(laserSettingVM.LaserName, laserName, StringComparison.Ordinal))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Shows the laser types' names and the selected one again.
        /// </summary>
        public void RefreshUI()
        {
            RaisePropertyChanged(() => LaserSettingsList);
            RaisePropertyChanged(() => SelectedLaserSettingsVM);
        }

        private void CommitChanges()
        {
            foreach (LaserSettingVM laserSettingVM in this.LaserSettingsList)
            {
                laserSettingVM.LaserSettings.Serialize(this.laserSettingsFiles[laserSettingVM]);
            }
        }
    }
}
