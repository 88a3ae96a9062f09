using System.Collections.ObjectModel;
using System.IO;
using ScanMasterDesigner.Framework.Hardware;
using ScanMasterDesigner.Framework.Wpf;
using WelveVex.ScanDevice.Base;

namespace A
{
    /// <summary>
    /// Model of the hardware import dialog (HardwareImportView): the profiles in the hardware
    /// library, one of which the hardware page imports.
    /// </summary>
    internal class HardwareImportViewModel : PropertyStoreViewModelBase
    {
        public HardwareImportViewModel(HardwarePreferencesViewModel hardwarePreferencesVM)
        {
            Profiles = new ObservableCollection<HardwareProfile>();
            // Profiles that do not load are skipped, as the application's own hardware list does.
            foreach (string file in Directory.GetFiles(ApplicationFolders.HardwareLibrary, "*.smdHardware", SearchOption.TopDirectoryOnly))
            {
                HardwareProfile profile = HardwareProfile.LoadHardwareProfile(file);
                if (profile != null)
                {
                    Profiles.Add(profile);
                }
            }
        }

        public ObservableCollection<HardwareProfile> Profiles { get; }

        public HardwareProfile SelectedProfile
        {
            get { return GetFromStore(() => SelectedProfile); }
            set { SetToStore(() => SelectedProfile, value); }
        }

        /// <summary>
        /// The profile to import: the one selected when the dialog was accepted.
        /// </summary>
        public HardwareProfile GetImportedProfile()
        {
            return SelectedProfile;
        }
    }
}
