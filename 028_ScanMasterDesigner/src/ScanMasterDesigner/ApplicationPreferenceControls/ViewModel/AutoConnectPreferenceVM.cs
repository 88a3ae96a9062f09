/*
 * Builds the editable auto-connect device list for a preferences page and writes the choices back
 * to the application preferences. Construction runs InitializeData, which merges the saved
 * auto-connect devices with the devices currently detected by the scanning service into one
 * observable list of row view models. The view binds to the selected row and the default-device
 * flag. CommitValues replaces the saved list with the rows marked for auto-connect and stores the
 * chosen default device. The template property supplies the view that is shown for this editor.
 */
using ScanMasterDesigner.ApplicationPreferenceControls.View;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace ScanMasterDesigner.ApplicationPreferenceControls.ViewModel
{
    class AutoConnectPreferenceVM : PropertyStoreViewModelBase, IProjectTypePreferenceEditor
    {
        #region Private Data Members

        IApplicationService m_applicationServices = null;
        /// <summary>
        /// Pending default device. It is loaded at the end of InitializeData, changed through
        /// IsDefaultDevice, and written back on commit. It may be null.
        /// </summary>
        ScanningDeviceAutoConnectInfo m_defaultDevice = null;
        AutoConnectDeviceVM m_selectedItem = null;
        /// <summary>
        /// One row per device, with saved devices first and newly detected ones after them. Each
        /// row gets PreferenceVM set to this.
        /// </summary>
        ObservableCollection<AutoConnectDeviceVM> m_autoConnectDevices = new ObservableCollection<AutoConnectDeviceVM>();

        #endregion Private Data Members

        #region Construction

        public AutoConnectPreferenceVM(IApplicationService applicationServices)
        {
            ApplicationServices = applicationServices;
            // The service must be assigned before this call, because InitializeData reads
            // ApplicationServices for detected devices and the stored default.
            InitializeData();
        }

        #endregion Construction

        #region Public Properties

        IApplicationService ApplicationServices
        {
            get
            {
                return m_applicationServices;
            }
            set
            {
                m_applicationServices = value;
            }
        }

        public ObservableCollection<AutoConnectDeviceVM> AutoConnectDevices
        {
            get
            {
                return m_autoConnectDevices;
            }
            private set
            {
                m_autoConnectDevices = value;
            }
        }

        public ApplicationPreference ApplicationPreferences
        {
            get
            {
                return ApplicationServices.ApplicationPreference;
            }
        }

        public bool IsPropertyEditable
        {
            get
            {
                // The rule value is cast to Feature and checked against the current user's
                // permissions.
                return UserManager.IsFeatureAllowed((Feature)RuleMatrix.ApplicationRule.ModifyApplicationPreference.Controlers);
            }
        }
        #endregion Properties

        #region Private Methods

        private void InternalCommitValues()
        {
            try
            {
                // The list is cleared and rebuilt, so rows with AutoConnect off are dropped. For
                // example, rows A(on) and B(off) save only A.
                ApplicationPreferences.AutoConnectDeviceList.Clear();
                foreach (var device in AutoConnectDevices)
                {
                    if (device.AutoConnect)
                    {
                        ApplicationPreferences.AutoConnectDeviceList.Add(device.DeviceInfo);
                    }
                }

                ApplicationPreferences.DefaultSelectedDevice = m_defaultDevice;
            }
            catch
            {
                throw;
            }
        }
        #endregion

        public AutoConnectDeviceVM SelectedDevice
        {
            get
            {
                return m_selectedItem;
            }
            set
            {
                // Both AutoConnectSelectedDevice and IsDefaultDevice are computed from the
                // selection, so they are re-raised here to refresh their bindings.
                m_selectedItem = value;
                RaisePropertyChanged(() => SelectedDevice);
                RaisePropertyChanged(() => AutoConnectSelectedDevice);
                RaisePropertyChanged(() => IsDefaultDevice);
            }
        }

        public Boolean AutoConnectSelectedDevice
        {
            get
            {
                if(SelectedDevice != null)
                    return SelectedDevice.AutoConnect;
                return false;
            }
        }

        public Boolean IsDefaultDevice
        {
            get
            {
                // A row reports as default only if its DeviceInfo equals the pending default under
                // == and it is also set to auto-connect.
                if(m_selectedItem != null)
                    return ((m_selectedItem.DeviceInfo == m_defaultDevice) && m_selectedItem.AutoConnect);
                return false;
            }
            set
            {
                // With no row selected, the setter does nothing and the stored default stays as it
                // is.
                if (m_selectedItem != null)
                {
                    if (value)
                    {
                        m_defaultDevice = m_selectedItem.DeviceInfo;
                    }
                    else
                    {
                        m_defaultDevice = null;
                    }
                    RaisePropertyChanged(() => IsDefaultDevice);
                    // The default is pushed to ApplicationPreferences at once, not only when
                    // CommitValues runs.
                    ApplicationPreferences.DefaultSelectedDevice = m_defaultDevice;
                }
            }
        }

        #region IProjectTypePreferenceEditor

        public string CategoryName
        {
            get { return LocalizingResources.ApplicationPreferences_Hardware; }
        }

        public void InitializeData()
        {
            // Saved entries are read from the ApplicationPreference singleton and copied into new
            // info objects. The true argument marks each row as auto-connect.
            foreach (var device in ScanMasterDesigner.Framework.ApplicationPreference.Instance.AutoConnectDeviceList)
            {
                AutoConnectDeviceVM VM = new AutoConnectDeviceVM(new ScanningDeviceAutoConnectInfo
                {
                    NotifyOnFailure = device.NotifyOnFailure,
                    RetryTimeout = device.RetryTimeout,
                    UniqueName = device.UniqueName,
                    FriendlyName = device.FriendlyName

                }, true);
                VM.PreferenceVM = this;
                AutoConnectDevices.Add(VM);
            }
            ScanningDevice[] detectedScanningDevices = ApplicationServices.ScanningService.GetDetectedDevices();
            for (int index = 0; index < detectedScanningDevices.Length; index++)
            {
                ScanningDevice scanningDevice = detectedScanningDevices[index];
                bool isAlreadyAdded = false;
                // Detected devices are matched to existing rows by unique name. For example, with
                // saved A and detected A and B, only B is added.
                foreach (var addedDevice in AutoConnectDevices)
                {
                    if (addedDevice.DeviceInfo.UniqueName == scanningDevice.DeviceUniqueName)
                    {
                        isAlreadyAdded = true;
                        break;
                    }
                }
                if (!isAlreadyAdded)
                {
                    // New detected devices start with NotifyOnFailure off and a RetryTimeout of
                    // 3000. The two-argument constructor is not used here.
                    AutoConnectDeviceVM VM = new AutoConnectDeviceVM(new ScanningDeviceAutoConnectInfo
                    {
                        NotifyOnFailure = false,
                        RetryTimeout = 3000,
                        UniqueName = scanningDevice.DeviceUniqueName,
                        FriendlyName = scanningDevice.DeviceFriendlyName
                    });
                    AutoConnectDevices.Add(VM);
                    VM.PreferenceVM = this;
                }
            }

            // The default is read after the rows are built. It is not matched to any row here.
            m_defaultDevice = ApplicationPreferences.DefaultSelectedDevice;
        }

        public void CommitValues()
        {
            InternalCommitValues();
        }

        public string ItemName
        {
            get { return LocalizingResources.ApplicationPreferences_AutoConnect; }
        }

        public Boolean ValidateValues()
        {
            // No input is rejected.
            return true;
        }

        public DataTemplate Template
        {
            get
            {
                // A new template is built on every get. Its visual tree creates an
                // AutoConnectPreferenceView.
                DataTemplate template = new DataTemplate();

                FrameworkElementFactory childFactory = new FrameworkElementFactory(typeof(AutoConnectPreferenceView));

                template.VisualTree = childFactory;
                return template;
            }
        }

        public object ViewModel
        {
            get
            {
                // The editor serves as its own view model.
                return this;
            }
        }

        #endregion

    }
}
