/*
 * Presents a preferences page for choosing which scanning devices connect automatically and which
 * one is the default. The constructor first copies the saved auto-connect entries from
 * ApplicationPreference.Instance into view models, then appends any detected device not already
 * listed, and each view model points back to this editor. The selected device drives
 * AutoConnectSelectedDevice and IsDefaultDevice. Changing the default writes to the preferences at
 * once, but the auto-connect list is only written back when CommitValues runs.
 */
using ScanMasterDesigner.Framework;
using System.Collections.ObjectModel ;
using System.Windows;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.ApplicationPreferenceControls.ViewModel;
using ScanMasterDesigner.ApplicationPreferenceControls.View;
using ScanMasterDesigner; 

namespace ScanMasterDesigner.Preferences
{
    class AutoConnectPreferenceEditor : PropertyStoreViewModelBase, IProjectTypePreferenceEditor
    {
        IApplicationService applicationService;

        public AutoConnectPreferenceEditor(IApplicationService applicationService)
        {
            // The collection must exist and the service must be set before loading, because
            // LoadAutoConnectDevices adds to this collection and reads the scanning service and
            // preferences.
            AutoConnectDevices = new ObservableCollection<AutoConnectDeviceVM>();
            this.ApplicationServices = applicationService;
            this.LoadAutoConnectDevices();
            
        }

        IApplicationService ApplicationServices
        {
            get { return applicationService; }
            set { applicationService = value; }
        }

        ObservableCollection<AutoConnectDeviceVM> autoConnectDevices;

        public ObservableCollection<AutoConnectDeviceVM> AutoConnectDevices
        {
            get { return autoConnectDevices; }
            private set { autoConnectDevices = value; }
        }

        public ApplicationPreference ApplicationPreferences
        {
            get { return ApplicationServices.ApplicationPreference; }
        }

        

        public bool IsPropertyEditable
        {
            // This is evaluated on every read, so it follows the current user's rights rather than
            // a value cached at construction.
            get { return UserManager.IsFeatureAllowed(RuleMatrix.ApplicationRule.ModifyApplicationPreference.Controlers); }
        }

        

        /// <summary>
        /// Rebuilds the stored list from scratch in collection order and keeps only items whose
        /// AutoConnect is on. For example, a detected device left unticked is not saved. The
        /// default device is saved even if its AutoConnect is off.
        /// </summary>
        void SaveAutoConnectDevices()
        {
            ApplicationPreferences.AutoConnectDeviceList.Clear();
            foreach (AutoConnectDeviceVM item in AutoConnectDevices)
            {
                if (item.AutoConnect)
                {
                    ApplicationPreferences.AutoConnectDeviceList.Add(item.DeviceInfo);
                }
            }
            ApplicationPreferences.DefaultSelectedDevice = defaultDevice;
        }

        AutoConnectDeviceVM selectedDevice;

        public AutoConnectDeviceVM SelectedDevice
        {
            get { return selectedDevice; }
            set 
            { 
                selectedDevice = value;
                // The two dependent properties are computed from the selection, so they are raised
                // here to keep bindings in step.
                RaisePropertyChanged<AutoConnectDeviceVM>(() => SelectedDevice);
                RaisePropertyChanged<bool>(() => AutoConnectSelectedDevice);
                RaisePropertyChanged<bool>(() => IsDefaultDevice);
            }
        }

        

        public bool AutoConnectSelectedDevice
        {
            get 
            {
                if (SelectedDevice != null)
                    return SelectedDevice.AutoConnect;
                return false; 
            }
        }

        /// <summary>
        /// Holds the chosen default device, or null when there is none.
        /// </summary>
        ScanningDeviceAutoConnectInfo defaultDevice;

        public bool IsDefaultDevice
        {
            get
            {
                // The match is by UniqueName rather than by reference, because the view models
                // hold fresh copies, not the stored preference objects.
                return selectedDevice != null && defaultDevice != null && selectedDevice.DeviceInfo != null
                    && selectedDevice.DeviceInfo.UniqueName == defaultDevice.UniqueName;
            }
            set
            {
                // With no selection, the assignment is ignored and no change is raised.
                if (selectedDevice != null)
                {
                    if (value == true)
                    {
                        defaultDevice = selectedDevice.DeviceInfo;
                    }
                    else
                        defaultDevice = null;

                    RaisePropertyChanged<bool>(() => IsDefaultDevice);
                    // Unlike the auto-connect list, the default is pushed to the preferences
                    // immediately rather than on commit.
                    ApplicationPreferences.DefaultSelectedDevice = defaultDevice;
                }
            }
        }

        public void LoadAutoConnectDevices()
        {
            foreach (var item in ApplicationPreference.Instance.AutoConnectDeviceList)
            {
                // Each saved entry is copied field by field into a new info object, so the view
                // models never hold the stored entries themselves.
                AutoConnectDeviceVM m1 = new AutoConnectDeviceVM(new ScanningDeviceAutoConnectInfo()
                {
                    NotifyOnFailure = item.NotifyOnFailure,
                    RetryTimeout = item.RetryTimeout,
                    UniqueName = item.UniqueName,
                    FriendlyName = item.FriendlyName,
                }, true);

                m1.PreferenceVM = this;
                AutoConnectDevices.Add(m1);

            }
            var detected = ApplicationServices.ScanningService.GetDetectedDevices();
            for (int i = 0; i < detected.Length; i++)
            {
                var d = detected[i];
                // This is a linear search by UniqueName. For example, with A saved and A and B
                // detected, only B is appended, with notification off and a retry timeout of 30.
                bool found = false;
                foreach (var item in AutoConnectDevices)
                {
                    if (item.DeviceInfo.UniqueName == d.DeviceUniqueName)
                    {
                        found = true; break;
                    }
                }

                if (!found)
                {
                    AutoConnectDeviceVM vm = new AutoConnectDeviceVM(new ScanningDeviceAutoConnectInfo()
                    {
                        NotifyOnFailure = false,
                        RetryTimeout = 30,
                        UniqueName = d.DeviceUniqueName,
                        FriendlyName = d.DeviceFriendlyName
                    });

                    this.AutoConnectDevices.Add(vm);
                    vm.PreferenceVM = this;
                }
            }

            // The default is read after the list is built, and IsDefaultDevice later compares it
            // to list items by name.
            defaultDevice = ApplicationPreferences.DefaultSelectedDevice;
        }


        public string CategoryName
        {
            get { return LocalizingResources.ApplicationPreferences_Hardware; }
        }

        public void CommitValues()
        {
            SaveAutoConnectDevices();
        }

        public string ItemName
        {
            get { return LocalizingResources.ApplicationPreferences_AutoConnect; }
        }

        /// <summary>
        /// No checks are made, so committing is never blocked.
        /// </summary>
        public bool ValidateValues()
        {
            return true;
        }

        public System.Windows.DataTemplate Template
        {
            get
            {
                // A new template is built on each read. Its visual tree creates an
                // AutoConnectPreferenceView, which receives this editor through ViewModel.
                DataTemplate template = new DataTemplate();
                FrameworkElementFactory factory = new FrameworkElementFactory(typeof(AutoConnectPreferenceView));

                template.VisualTree = factory;
                return template;
            }
        }

        public object ViewModel
        {
            get { return this; }
        }
    }
}
