/*
 * Wraps one scanning device's auto-connect information as a bindable view-model row. The flag,
 * retry timeout and failure-notification setting are properties that raise change notifications,
 * and the timeout and notification setting read and write straight through to the wrapped device
 * info. Setting the flag also makes this row the selected device of its parent preference view
 * model, when one is attached.
 */
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;
using System.Windows;
using System.Windows.Controls;

namespace ScanMasterDesigner.ApplicationPreferenceControls.ViewModel
{
    public class AutoConnectDeviceVM : PropertyStoreViewModelBase
    {
        private bool _autoConnect;
        private ScanningDeviceAutoConnectInfo _deviceInfo;
        private AutoConnectPreferenceVM _PreferenceVM;

        public AutoConnectDeviceVM()
        {
            _deviceInfo = null;

            // Device info was just set to null, so this check returns false and a row built this
            // way starts with auto-connect off.
            _autoConnect = ShouldAutoConnectDevice();

        }

        public AutoConnectDeviceVM(ScanningDeviceAutoConnectInfo deviceInfo, bool autoConnect)
        {
            _deviceInfo = deviceInfo;
            _autoConnect = autoConnect;
        }

        /// <summary>
        /// The flag keeps its default of false; it is not looked up in the preferences.
        /// </summary>
        public AutoConnectDeviceVM(ScanningDeviceAutoConnectInfo deviceInfo)
        {
            _deviceInfo = deviceInfo;
        }

        /// <summary>
        /// Whether the preferences list this entry's device for auto-connection; an entry without
        /// device information is not listed.
        /// </summary>
        private bool ShouldAutoConnectDevice()
        {
            if (_deviceInfo == null)
                return false;
            // Matching is by UniqueName only, and the first match ends the scan, so duplicate
            // entries change nothing.
            foreach (var item in ApplicationPreference.Instance.AutoConnectDeviceList)
            {
                if (item.UniqueName == _deviceInfo.UniqueName)
                    return true;
            }
            return false;
        }

        public ScanningDeviceAutoConnectInfo DeviceInfo
        {
            get
            {
                return _deviceInfo;
            }

            set
            {
                _deviceInfo = value;

                RaisePropertyChanged(() => DeviceInfo);
            }
        }

        public bool AutoConnect
        {
            get
            {
                return _autoConnect;
            }

            set
            {
                _autoConnect = value;

                RaisePropertyChanged(() => AutoConnect);
                // NotifyOnFailure is announced together with the flag, so bindings on it re-read
                // its value.
                RaisePropertyChanged(() => NotifyOnFailure);
                // Without a parent, only the notifications above fire.
                if(PreferenceVM != null)
                {
                    PreferenceVM.SelectedDevice = this;
                    RaisePropertyChanged(() => PreferenceVM.SelectedDevice);
                    // SelectedDevice is now this row, so this raises the parent's
                    // AutoConnectSelectedDevice change through this row.
                    PreferenceVM.SelectedDevice.RaisePropertyChanged(()=> PreferenceVM.AutoConnectSelectedDevice);
                }
                
            }
        }

        internal AutoConnectPreferenceVM PreferenceVM
        {
            get
            {
                return _PreferenceVM;
            }

            set
            {
                _PreferenceVM = value;

                      

            }
        }

        public string Name
        {
            get
            {
                // Name, RetryTimeout and NotifyOnFailure dereference DeviceInfo, so a row without
                // device info throws when they are read.
                return DeviceInfo.FriendlyName;
            }
        }

        public int RetryTimeout
        {
            get
            {
                return DeviceInfo.RetryTimeout;
            }

            set
            {
                // The timeout is stored on the device info object, not in this row.
                DeviceInfo.RetryTimeout = value;

                RaisePropertyChanged(() => RetryTimeout);
            }
        }

        public bool NotifyOnFailure
        {
            get
            {
                return DeviceInfo.NotifyOnFailure;
            }

            set
            {
                DeviceInfo.NotifyOnFailure = value;
                RaisePropertyChanged(() => NotifyOnFailure);
            }
        }
    }
}
