using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Ixtador.Framework;
using ScanMaster.Data.Laser;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMasterDesigner
{
    /// <summary>
    /// The model of the laser settings dialog (LaserSettingsEditorView): the laser types the
    /// application loaded from its profile folder, sorted by name, the one selected, and the
    /// names that open projects use.
    /// </summary>
    public class LaserSettingsViewModel : PropertyStoreViewModelBase
    {
        public LaserSettingsViewModel(Collection<string> usedLaserSettingNames, Unit applicationUnit, float defaultNormalSpeed, bool isReverseMappingFromFrequencyToWaveformEnabled)
        {
            this.UsedLaserSettingNames = usedLaserSettingNames;
            this.ApplicationUnit = applicationUnit;
            this.DefaultNormalSpeed = defaultNormalSpeed;
            this.IsReverseMappingFromFrequencyToWaveformEnabled = isReverseMappingFromFrequencyToWaveformEnabled;
            this.LaserSettingsList = new ObservableCollection<LaserSettings>();
        }

        public Collection<string> UsedLaserSettingNames { get; private set; }

        public Unit ApplicationUnit { get; private set; }

        public float DefaultNormalSpeed { get; private set; }

        public bool IsReverseMappingFromFrequencyToWaveformEnabled { get; private set; }

        public ObservableCollection<LaserSettings> LaserSettingsList { get; private set; }

        public LaserSettings SelectedLaserSettings
        {
            get { return GetFromStore(() => SelectedLaserSettings); }
            set { SetToStore(() => SelectedLaserSettings, value); }
        }

        /// <summary>
        /// Fills the list from the application's laser types and selects the preferred one, or
        /// the first when that name is not among them.
        /// </summary>
        public void InitializeViewModel(string preferredLaserType)
        {
            this.InitializeViewModel(MainframeApplication.Instance.AvailableLaserTypes, preferredLaserType);
        }

        internal void InitializeViewModel(Hashtable laserTypes, string preferredLaserType)
        {
            List<string> names = new List<string>();
            this.LaserSettingsList.Clear();
            if (laserTypes != null)
            {
                foreach (string name in laserTypes.Keys)
                {
                    names.Add(name);
                }
            }
            names.Sort(StringComparer.CurrentCultureIgnoreCase);
            LaserSettings selected = null;
            foreach (string name in names)
            {
                LaserSettings laserSettings = (LaserSettings)laserTypes[name];
                this.LaserSettingsList.Add(laserSettings);
                if (string.Equals(name, preferredLaserType, StringComparison.Ordinal))
                {
                    selected = laserSettings;
                }
            }
            if (selected == null && this.LaserSettingsList.Count > 0)
            {
                selected = this.LaserSettingsList[0];
            }
            this.SelectedLaserSettings = selected;
        }
    }
}
