using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Input;
using WelveVex.ScanDevice;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;

namespace Ixtador.ScanMaster.DigitalAlignment
{
    /// <summary>
    /// Item in the device explorer list. ImageUri, ImageUriToolTip and ScanningDevice live in the
    /// property store. Every Can* check looks at the parent's selected device, not at this item's
    /// own ScanningDevice, so a non-selected item reports the state of whichever device is
    /// selected.
    /// </summary>
    internal class DeviceExplorerItemViewModel : PropertyStoreViewModelBase
    {
        /// <summary>
        /// The parent ViewModel of this <see cref="DeviceExplorerItemViewModel"/> instance.
        /// </summary>
        private DeviceExplorerViewModel _parent;

        #region ctor

        /// <summary>
        /// Constructor of a <see cref="DeviceExplorerItemViewModel"/> instance.
        /// </summary>
        /// <param name="parent">The parent Viewmodel of this instance.</param>
        public DeviceExplorerItemViewModel(DeviceExplorerViewModel parent)
        {
            // Every command and check dereferences the parent, so it must not be null.
            this._parent = parent;
            // Keeps the external tool menu in step with preference edits; the handler re-raises
            // ExternalTools and IsExternalToolEnabled.
            ApplicationPreference.Instance.ApplicationPreferenceChanged += this.Instance_ApplicationPreferenceChanged;
        }

        #endregion ctor

        #region public members

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                // Worked out on each read, not stored, so it is false while nothing is selected.
                // It only changes when the parent calls _parent_PropertyChanged.
                return null != this._parent.SelectedDevice && this._parent.SelectedDevice == this.ScanningDevice;
            }
            // Only a true value has an effect. Deselection happens when another item selects
            // itself through the parent.
            set
            {
                if (value)
                {
                    this._parent.SelectDeviceCommand(this);
                }
            }
        }

        /// <summary>
        /// Gets or sets the image URI.
        /// </summary>
        public Uri ImageUri
        {
            get { return GetFromStore(() => this.ImageUri); }
            set { SetToStore(() => this.ImageUri, value); }
        }

        /// <summary>
        /// Gets or sets the image URI tool tip.
        /// </summary>
        public string ImageUriToolTip
        {
            get { return GetFromStore(() => this.ImageUriToolTip); }
            set { SetToStore(() => this.ImageUriToolTip, value); }
        }

        #endregion public members

        #region properties

        /// <summary>
        /// Gets or sets a scanning device.
        /// </summary>
        public ScanningDevice ScanningDevice
        {
            get { return GetFromStore(() => this.ScanningDevice); }
            set { SetToStore(() => this.ScanningDevice, value); }
        }

        /// <summary>
        /// Gets a command to trigger enter to job manager.
        /// </summary>
        public DelegateCommand ManageJobsCommand
        {
            get
            {
                // Each read builds a new command, and its CanExecute is evaluated whenever it is
                // queried.
                return new DelegateCommand(() =>
                {
                    this._parent.ScanningService.ShowDeviceSettings();
                }, () => this.CanManageJobs());
            }
        }

        /// <summary>
        /// Gets the list of external tools.
        /// </summary>
        public List<ExternalTool> ExternalTools
        {
            // Returns a new list on every read, so callers can change it without touching the
            // stored preferences.
            get
            {
                List<ExternalTool> controlledExternalTools = new List<ExternalTool>();
                foreach (ExternalTool externalTool in ApplicationPreference.Instance.ExternalTools)
                {
                    controlledExternalTools.Add(externalTool);
                }

                return controlledExternalTools;
            }
        }

        /// <summary>
        ///  Gets a value indicating whether external tool at least one is enabled.
        /// </summary>
        public bool IsExternalToolEnabled
        {
            get
            {
                bool isExternalToolEnabled = false;
                // Stops at the first tool marked for the device menu; an empty tool collection
                // gives false.
                foreach (ExternalTool externalTool in ApplicationPreference.Instance.ExternalTools)
                {
                    if (externalTool.ShowInDeviceMenu)
                    {
                        isExternalToolEnabled = true;
                        break;
                    }
                }

                return isExternalToolEnabled;
            }
        }

        /// <summary>
        /// Gets a command to trigger start external tool process.
        /// </summary>
        public ICommand ExternalToolCommand
        {
            get
            {
                // The command parameter must be an ExternalTool, because OpenProcessTool casts it.
                return new DelegateCommand<object>(OpenProcessTool);
            }
        }

        /// <summary>
        /// Gets the menu icon.
        /// </summary>
        public Bitmap MenuIcon
        {
            get
            {
                // Reading this needs at least one configured external tool.
                ExternalTool tool = this.ExternalTools[0]; // here, we need only the first external tool file
                return GetIconFromPath(tool);
            }
        }

        /// <summary>
        /// Gets a command to trigger view IO status.
        /// </summary>
        public DelegateCommand IoStatusCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    this._parent.ScanningService.ShowDeviceTool();
                }, () => this.CanViewIOStatus);
            }
        }

        /// <summary>
        /// Gets a command to trigger enter to Configuration Manager.
        /// </summary>
        public DelegateCommand DeviceConfigurationCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    this._parent.ScanningService.ShowDevicePropertyPages();
                }, () => this.CanViewConfigurations);
            }
        }

        /// <summary>
        /// Gets a command to trigger enter to Device Info.
        /// </summary>
        public DelegateCommand DeviceInformationCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    this._parent.ScanningService.ShowDeviceInformation();
                });
            }
        }

        /// <summary>
        /// Gets a command to trigger reset the device controller.
        /// </summary>
        public DelegateCommand ResetControllerCommand
        {
            get
            {
                // The reset and restart commands are shared with the parent, so the parent decides
                // their enabled state and this item does not.
                return this._parent.ResetControllerCommand;
            }
        }

        /// <summary>
        /// Gets a command to trigger reset the device scanner.
        /// </summary>
        public DelegateCommand ResetScannerCommand
        {
            get
            {
                return this._parent.ResetScannerCommand;
            }
        }

        /// <summary>
        /// Gets a command to trigger restart the device controller.
        /// </summary>
        public DelegateCommand RestartControllerCommand
        {
            get
            {
                return this._parent.RestartControllerCommand;
            }
        }

        /// <summary>
        /// Gets a command to trigger enter to Laser Diagnos.
        /// </summary>
        public DelegateCommand LaserDiagnosCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    this._parent.EnterLaserDiagnos();
                }, () => this.CanDoLaserDiagnostic);
            }
        }

        /// <summary>
        /// Gets a command to trigger connect to the device.
        /// </summary>
        public DelegateCommand ConnectCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    this._parent.ScanningService.ConnectSelectedDevice();
                }, () => this.CanConnect);
            }
        }

        /// <summary>
        /// Gets a command to trigger load configuration data (via sync configuration data).
        /// </summary>
        public DelegateCommand LoadConfigurationDataCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    this._parent.ScanningService.LoadConfigurationFromSelectedDevice();
                }, () => this.CanSyncConfigurationData);
            }
        }

        /// <summary>
        /// Gets a value indicating whether load configuration data from scan device is enabled.
        /// </summary>
        public bool CanLoadConfigurationDataFromScanDevice
        {
            get
            {
                bool result = false;
                DeviceExplorerItemViewModel selected = this._parent.GetSelectedDeviceItem();
                // Either Modify or ViewConfiguration permission is enough. After that the answer
                // comes from the scanning service, and no connection state is checked here.
                if (UserManager.IsFeatureAllowed(RuleMatrix.DeviceManageRule.DeviceConfiguration.Modify) || UserManager.IsFeatureAllowed(RuleMatrix.DeviceManageRule.DeviceConfiguration.ViewConfiguration))
                {
                    if (selected != null)
                    {
                        result = this._parent.ScanningService.CanLoadConfigurationFromSelectedDevice;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Gets a command to trigger disconnect to the device.
        /// </summary>
        public DelegateCommand DisconnectCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    this._parent.ScanningService.DisconnectSelectedDevice();
                }, () => this.CanChangeConnection);
            }
        }

        /// <summary>
        /// Gets a value indicating whether load configuration data is enabled.
        /// </summary>
        public bool CanLoadConfigurationData
        {
            get
            {
                // Same rule as the configuration command: connected or upgrading, plus the
                // ViewConfiguration permission.
                return this.CanViewConfigurations;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the selected device is connected or upgrading and not scanning.
        /// </summary>
        public bool CanExposeDeviceFunctionalities
        {
            get
            {
                var result = false;
                var selectedDevice = this._parent.GetSelectedDeviceItem();
                if (selectedDevice != null)
                {
                    // The status is a snapshot taken on each read, and a null snapshot counts as
                    // unavailable.
                    var deviceStatus = this._parent.ScanningService.GetDeviceStatusSnapshot(selectedDevice.ScanningDevice);
                    if (null != deviceStatus)
                    {
                        if (deviceStatus.ConnectionStatus == ConnectionStatus.Connected)
                        {
                            // Scanning blocks these functions even while the device is connected
                            // or upgrading.
                            if (deviceStatus.ScanningStatus == DocumentScanningStatus.NotScanning)
                            {
                                result = true;
                            }
                        }
                    }
                }

                return result;
            }
        }

        #endregion properties

        #region private methods

        /// <summary>
        /// Starts the tool's Command through the shell. A Win32Exception, for example when the file
        /// cannot be found, is shown to the user, and any other exception propagates.
        /// </summary>
        private void OpenProcessTool(object item)
        {
            try
            {
                Process.Start(((ExternalTool)item).Command);
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                var result = MessageBoxUtil.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Returns null when Command is not an existing file path. Otherwise the associated icon is
        /// drawn at its own size, e.g. 32x32, onto a new bitmap.
        /// </summary>
        private static Bitmap GetIconFromPath(object item)
        {
            var fileName = ((ExternalTool)item).Command;
            Bitmap bitmap = null;

            if (File.Exists(fileName))
            {
                var ico = System.Drawing.Icon.ExtractAssociatedIcon(fileName);
                bitmap = new Bitmap(ico.Width, ico.Height);
                var grap = Graphics.FromImage(bitmap);
                grap.DrawIcon(ico, 0, 0);
                grap.Dispose();
            }

            return bitmap;
        }

        /// <summary>
        /// Requires the status to be Connected, so IO status is off while the device is upgrading.
        /// </summary>
        private bool CanViewIOStatus
        {
            get
            {
                if (CanDoUiLogic())
                {
                    return UserManager.IsFeatureAllowed((Feature)RuleMatrix.DeviceManageRule.IOPinStatus.ViewIOSatus);
                }

                return false;
            }
        }

        /// <summary>
        /// Connected, then the ViewConfiguration permission.
        /// </summary>
        private bool CanViewConfigurations
        {
            get
            {
                if (IsDeviceConnectedOrUpgrading())
                {
                    return UserManager.IsFeatureAllowed(RuleMatrix.DeviceManageRule.DeviceConfiguration.ViewConfiguration);
                }

                return false;
            }
        }

        /// <summary>
        /// Same Connected-only rule as IO status, then the LaserDiagnostic permission.
        /// </summary>
        private bool CanDoLaserDiagnostic
        {
            get
            {
                if (CanDoUiLogic())
                {
                    return UserManager.IsFeatureAllowed((Feature)RuleMatrix.DeviceManageRule.LaserDiagnostic);
                }

                return false;
            }
        }

        private bool CanConnect
        {
            get
            {
                if (CanDeviceConnect)
                {
                    return UserManager.IsFeatureAllowed((Feature)RuleMatrix.DeviceManageRule.ConnectionChange);
                }

                return false;
            }
        }

        private bool CanDeviceConnect
        {
            get
            {
                var result = false;
                var selectedDevice = this._parent.GetSelectedDeviceItem();
                if (selectedDevice != null)
                {
                    var connectionStatus = this._parent.ScanningService.GetDeviceStatusSnapshot(selectedDevice.ScanningDevice);
                    var isTargetAvailable = selectedDevice.ScanningDevice.IsReachable;
                    if (null != connectionStatus)
                    {
                        if ((connectionStatus.ConnectionStatus == ConnectionStatus.Connected) &&
                            isTargetAvailable)
                        {
                            result = true;
                        }
                    }
                }

                return result;
            }
        }

        private bool CanDisconnect
        {
            get
            {
                return this.IsDeviceConnectedOrUpgrading();
            }
        }

        /// <summary>
        /// Disconnect needs both a connected or upgrading device and the ConnectionChange
        /// permission.
        /// </summary>
        private bool CanChangeConnection
        {
            get
            {
                if (CanDisconnect)
                {
                    return UserManager.IsFeatureAllowed((Feature)RuleMatrix.DeviceManageRule.ConnectionChange);
                }

                return false;
            }
        }

        /// <summary>
        /// Connected or upgrading, plus the SyncConfigurationData permission.
        /// </summary>
        private bool CanSyncConfigurationData
        {
            get
            {
                if (IsDeviceConnectedOrUpgrading())
                {
                    return UserManager.IsFeatureAllowed((Feature)RuleMatrix.DeviceManageRule.SyncConfigurationData);
                }

                return false;
            }
        }
        #endregion private methods

        #region instance event handlers

        /// <summary>
        /// ExternalTools and IsExternalToolEnabled are computed from the preferences on each read,
        /// so they must be re-raised for bindings to refresh.
        /// </summary>
        private void Instance_ApplicationPreferenceChanged(object sender, ApplicationPreferenceChangedEventArgs e)
        {
            this.RaisePropertyChanged(() => this.ExternalTools);
            this.RaisePropertyChanged(() => this.IsExternalToolEnabled);
        }

        #endregion instance event handlers

        #region public methods

        /// <summary>
        /// Gets a value indicating whether the selected device is connected.
        /// </summary>
        public bool CanDoUiLogic()
        {
            // Only Connected counts here; Upgrading or a null snapshot gives false.
            var result = false;
            var selectedDevice = this._parent.GetSelectedDeviceItem();
            if (selectedDevice != null)
            {
                var connectionStatus = this._parent.ScanningService.GetDeviceStatusSnapshot(selectedDevice.ScanningDevice);
                if (null != connectionStatus && connectionStatus.ConnectionStatus == ConnectionStatus.Connected)
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Gets a value indicating whether the selected device is connected or upgrading.
        /// </summary>
        public bool IsDeviceConnectedOrUpgrading()
        {
            // False when nothing is selected or the service returns no status snapshot.
            var result = false;
            var selectedDevice = this._parent.GetSelectedDeviceItem();
            if (selectedDevice != null)
            {
                var connectionStatus = this._parent.ScanningService.GetDeviceStatusSnapshot(selectedDevice.ScanningDevice);
                if (null != connectionStatus)
                {
                    if (connectionStatus.ConnectionStatus == ConnectionStatus.Connected)
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets a value indicating whether jobs of the selected device can be managed.
        /// </summary>
        public bool CanManageJobs()
        {
            bool result = false;
            // The connection check comes first because the device class lookup below needs a
            // selected device.
            if (!IsDeviceConnectedOrUpgrading())
            {
                result = false;
            }
            else
            {
                // Non-null here, because IsDeviceConnectedOrUpgrading already returned false when
                // nothing was selected.
                var selectedDevice = this._parent.GetSelectedDeviceItem();
                string deviceClass = this._parent.ScanningService.GetDeviceClass(selectedDevice.ScanningDevice);
                // The device class is matched against resource strings, ignoring case, so any
                // other class never gets job management.
                bool isSC500 = string.Compare(ScanMasterDesigner.Resources.NonLocalizingResources.DeviceExplorerDeviceTypeSC500, deviceClass, StringComparison.OrdinalIgnoreCase) == 0;
                bool isLightningII = string.Compare(ScanMasterDesigner.Resources.NonLocalizingResources.DeviceExplorerDeviceTypeLightningII, deviceClass, StringComparison.OrdinalIgnoreCase) == 0;
                if (isSC500 | isLightningII)
                {
                    result = true;
                }
            }

            // The permission is consulted only after the device state and type qualify.
            if (result)
            {
                return UserManager.IsFeatureAllowed((Feature)RuleMatrix.DeviceManageRule.ManageJobs);
            }

            return false;
        }

        #endregion public methods

        #region instance event handlers

        /// <summary>
        /// Handle on device explorer property changed event.
        /// </summary>
        public void _parent_PropertyChanged()
        {
            // Called by the parent when its selection changes, so bindings re-read the computed
            // IsSelected.
            this.RaisePropertyChanged(() => this.IsSelected);
        }

        #endregion instance event handlers
    }
}
