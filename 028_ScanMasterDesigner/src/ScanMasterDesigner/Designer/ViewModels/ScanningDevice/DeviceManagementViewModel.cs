using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using WelveVex.ScanDevice;

namespace ScanMasterDesigner.Designer.ViewModels.ScanningDevice
{
    /// <summary>
    /// ViewModel class to handle the functionalities of device management
    /// </summary>
    internal class DeviceManagementViewModel : PropertyStoreViewModelBase, IView
    {
        IApplicationService _application;
        ScanningService _scanningService;
        ScanningDeviceAutoConnectInfo _selectedScanningDevice;
        /// <summary>
        /// ScanningService.
        /// </summary>
        internal ScanningService ScanningService
        {
            get
            {
                return _scanningService;
            }
        }
        /// <summary>
        /// Collection of items 
        /// </summary>
        private ObservableCollection<ScanningDeviceViewModel> _detectedScanningDevices;
        /// <summary>
        /// Gets and Sets the detected scanning devices collection 
        /// </summary>
        public ObservableCollection<ScanningDeviceViewModel> DetectedScanningDevices
        {
            get
            {
                return _detectedScanningDevices;
            }
            set
            {
                _detectedScanningDevices = value;
            }
        }
        /// <summary>
        /// Gets selected scanning device.
        /// </summary>
        public ScanningDeviceViewModel SelectedDeviceVM
        {
            get
            {
                return GetSelectedDeviceVM();
            }
        }

        #region Commands
        /// <summary>
        /// Command to start Job management.
        /// </summary>
        public DelegateCommand ManageJobsCommand
        {
            // A new command instance is created on every read. A binding keeps whichever instance
            // it read, and two reads never return the same object.
            get { return new DelegateCommand(OnManageJobs, CanManageJob); }
        }

        /// <summary>
        /// Command to start IO monitoring.
        /// </summary>
        public DelegateCommand IoStatusCommand
        {
            get { return new DelegateCommand(OnIoMonitoring, CanDoIOmonitoring); }
        }

        /// <summary>
        /// Command to show device configuration.
        /// </summary>
        public DelegateCommand DeviceConfigurationCommand
        {
            get { return new DelegateCommand(OnConfigureDevice, CanShowConfiguration); }
        }

        /// <summary>
        /// Command to start laser diagnosis.
        /// </summary>
        public DelegateCommand LaserDiagnosCommand
        {
            get { return new DelegateCommand(OnLaserDiagnostic, CanDoLasrDiagnostic); }
        }

        /// <summary>
        /// Command to show device information.
        /// </summary>
        public DelegateCommand DeviceInformationCommand
        {
            get { return new DelegateCommand(OnDeviceInformation, CanShowDeviceInfo); }
        }

        /// <summary>
        /// Command to reset controller.
        /// </summary>
        public DelegateCommand ResetControllerCommand
        {
            get { return new DelegateCommand(OnResetCTC, CanResetController); }
        }

        /// <summary>
        /// Command to reset scanner.
        /// </summary>
        public DelegateCommand ResetScannerCommand
        {
            get { return new DelegateCommand(OnResetScanner, CanResetScanner); }
        }

        /// <summary>
        /// Command to restart controller.
        /// </summary>
        public DelegateCommand RestartControllerCommand
        {
            get { return new DelegateCommand(OnRestartController, CanRestartController); }
        }

        /// <summary>
        /// Command to rescan devices.
        /// </summary>
        public DelegateCommand RescanDevicesCommand
        {
            get { return new DelegateCommand(OnReScanDevices, CanRescanDevices); }
        }
        #endregion Commands

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="app">app is the ApplicationService service.</param>
        /// <param name="scanningService">ScanningService instance.</param>
        public DeviceManagementViewModel(IApplicationService app, ScanningService scanningService)
        {
            _detectedScanningDevices = new ObservableCollection<ScanningDeviceViewModel>();
            _application = app;
            _scanningService = scanningService;
            // The preferred device is read once, here. Later changes to the preference are not
            // seen by this view model.
            _selectedScanningDevice = _application.ApplicationPreference.DefaultSelectedDevice;
            // These handlers are attached before the first load. Any of these events raised
            // afterwards queues a refresh on the main thread.
            scanningService.DeviceSelectionChanged += OnDeviceSelectionChanged;
            scanningService.DeviceStatusChanged += OnDeviceStatusChanged;
            scanningService.RescanAllecompleted += ScanningService_RescanAllecompleted;
            ReloadDevices();
        }

        private void ScanningService_RescanAllecompleted(object sender, EventArgs e)
        {
            // The reload is queued to the main thread because it rebuilds the bound collection.
            // The raising thread does not wait for it to finish.
            DispatcherHelper.BeginInvokeOnMain(new Action(OnScanningServiceRescanAllecompleted));
        }

        private void OnDeviceStatusChanged(object sender, EventArgs e)
        {
            // Status updates are queued the same way, because they set bound properties on the
            // view models.
            DispatcherHelper.BeginInvokeOnMain(new Action(OnDeviceStatusChangedOnMain));
        }

        private void OnDeviceSelectionChanged(object sender, EventArgs e)
        {
            DispatcherHelper.BeginInvokeOnMain(new Action(OnDeviceSelectionChangedOnMain));
        }

        private void OnDeviceStatusChanged()
        {
            UpdateDeviceStatus();
        }

        private void OnDeviceSelectionChanged()
        {
        }

        private void ReloadDevices()
        {
            ScanMasterDesigner.Framework.ScanningDevice[] availableScanners = null;
            int index = 0;
            ScanMasterDesigner.Framework.ScanningDevice device = null;
            ScanningDeviceViewModel devicevm = null;
            // Every reload rebuilds all view models. State kept on a previous item, such as its
            // status icon, is lost until UpdateDeviceStatus runs below.
            _detectedScanningDevices.Clear();
            availableScanners = _scanningService.GetDetectedDevices();
            for (index = 0; index < availableScanners.Length; index += 1)
            {
                device = availableScanners[index];
                devicevm = new ScanningDeviceViewModel(this);
                devicevm.ScanningDevice = device;
                // This is a reference comparison, so the item is marked only if the service
                // returns the same instance it holds as selected.
                if (device == _scanningService.SelectedDevice)
                {
                    devicevm.IsSelected = true;
                }
                _detectedScanningDevices.Add(devicevm);
            }
            // The default selection is applied first, then the icons and tooltips are set for the
            // new items.
            OnDeviceCountChanged();
            UpdateDeviceStatus();
        }

        private void UpdateDeviceStatus()
        {
            ScanMasterDesigner.Framework.ScanningDevice[] availableScanners = null;
            int index = 0;
            availableScanners = _scanningService.GetDetectedDevices();
            // Each detected device is compared against every view model, so the cost grows with
            // the product of both counts.
            for (index = 0; index < availableScanners.Length; index += 1)
            {
                foreach (ScanningDeviceViewModel item in _detectedScanningDevices)
                {
                    // Devices are matched to view models by unique name, ignoring case. Detected
                    // devices with no view model are skipped.
                    if (string.Compare(availableScanners[index].DeviceUniqueName, item.ScanningDevice.DeviceUniqueName, StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        // Connected devices get ready, busy or not-ready icons. The other
                        // connection states map to connecting, disconnecting or off.
                        if (availableScanners[index].ConnectionStatus == ConnectionStatus.CONNECTED)
                        {
                            if (availableScanners[index].ScanningStatus == DocumentScanningStatus.SCANNING_READY)
                            {
                                item.ImageUri = new Uri(StringConstants.SCANNING_DEVICE_CONNECTIONSTATUS_ON_IMAGE, UriKind.Relative);
                                item.ImageUriToolTip = StringResources.Instance.SCANNING_DEVICE_CTC_CONNECTED_READY;
                            }
                            else if (availableScanners[index].ScanningStatus == DocumentScanningStatus.SCANNING_RUNNING)
                            {
                                item.ImageUri = new Uri(StringConstants.SCANNING_DEVICE_CONNECTIONSTATUS_BUSY_IMAGE, UriKind.Relative);
                                item.ImageUriToolTip = StringResources.Instance.SCANNING_DEVICE_CTC_CONNECTED_BUSY;
                            }
                            else
                            {
                                item.ImageUri = new Uri(StringConstants.SCANNING_DEVICE_CONNECTIONSTATUS_NOTREADY_IMAGE, UriKind.Relative);
                                item.ImageUriToolTip = StringResources.Instance.SCANNING_DEVICE_CTC_CONNECTED_NOTREADY;
                                // The project name is kept only while the device is connected and
                                // ready or busy. Every other state clears it.
                                item.ScanningDevice.ProjectName = string.Empty;
                            }
                        }
                        else if (availableScanners[index].ConnectionStatus == ConnectionStatus.CONNECTING)
                        {
                            item.ImageUri = new Uri(StringConstants.SCANNING_DEVICE_CONNECTIONSTATUS_CONNECTING_IMAGE, UriKind.Relative);
                            item.ImageUriToolTip = StringResources.Instance.SCANNING_DEVICE_CONNECTIONSTATUS_CONNECTING;
                            item.ScanningDevice.ProjectName = string.Empty;
                        }
                        else if (availableScanners[index].ConnectionStatus == ConnectionStatus.DISCONNECTING)
                        {
                            item.ImageUri = new Uri(StringConstants.SCANNING_DEVICE_CONNECTIONSTATUS_DISCONNECTING_IMAGE, UriKind.Relative);
                            item.ImageUriToolTip = StringResources.Instance.SCANNING_DEVICE_CONNECTIONSTATUS_DISCONNECTING;
                            item.ScanningDevice.ProjectName = string.Empty;
                        }
                        else
                        {
                            item.ImageUri = new Uri(StringConstants.SCANNING_DEVICE_CONNECTIONSTATUS_OFF_IMAGE, UriKind.Relative);
                            item.ImageUriToolTip = StringResources.Instance.SCANNING_DEVICE_CONNECTIONSTATUS_DISCONNECTED;
                            item.ScanningDevice.ProjectName = string.Empty;
                        }
                        // Only the first view model with a matching name is updated for each
                        // detected device.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Checks whether jobs can be managed on the selected device.
        /// </summary>
        /// <returns>returns true if a connected device is selected, job management is allowed and the device can start a job; otherwise false.</returns>
        private bool IsAuthanticatedDevice()
        {
            if (IsDeviceSelected())
            {
                // The && short-circuits, so StartJob is called only when the user may manage jobs.
                // It runs again on every CanExecute query, not once per selection.
                return (UserManager.IsFeatureAllowed(RuleMatrix.DeviceManageRule.ManageJobs) && SelectedDeviceVM.StartJob());
            }
            return false;
        }

        /// <summary>
        /// Checks whether IO status of the selected device can be viewed.
        /// </summary>
        /// <returns>returns true if the application has access to the selected device and viewing IO status is allowed; otherwise false.</returns>
        private bool IsAuthanticatedDeviceForIOScan()
        {
            // IO status and laser diagnostic depend on the device granting application access, not
            // on the connection check used by the other commands.
            if (HasAppAccess())
            {
                return (UserManager.IsFeatureAllowed(RuleMatrix.DeviceManageRule.IOPinStatus.ViewIOSatus));
            }
            return false;
        }

        /// <summary>
        /// Checks whether the configuration of the selected device can be viewed.
        /// </summary>
        /// <returns>true if a connected device is selected and viewing configuration is allowed</returns>
        private bool IsConfigurationAllowed()
        {
            if (IsDeviceSelected())
            {
                return (UserManager.IsFeatureAllowed(RuleMatrix.DeviceManageRule.DeviceConfiguration.ViewConfiguration));
            }
            return false;
        }

        /// <summary>
        /// Checks whether laser diagnostic is allowed for the selected device.
        /// </summary>
        /// <returns>true if the application has access to the selected device and laser diagnostic is allowed</returns>
        private bool IsLaserDiagnosticAllowed()
        {
            if (HasAppAccess())
            {
                return UserManager.IsFeatureAllowed(RuleMatrix.DeviceManageRule.LaserDiagnostic);
            }
            return false;
        }

        /// <summary>
        /// Checks whether any scanning device has been detected.
        /// </summary>
        /// <returns>true if at least one device is detected</returns>
        private bool HasDetectedDevices()
        {
            if (this.DetectedScanningDevices.Count == 0)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Checks whether a device is selected
        /// </summary>
        /// <returns>true if device is selected</returns>
        private bool IsDeviceSelected()
        {
            // A device counts as selected only if it is also connected. A selected but
            // disconnected device gives false.
            if (this.SelectedDeviceVM != null)
            {
                return this.SelectedDeviceVM.IsConnected();
            }
            return false;
        }

        /// <summary>
        /// Checks whether the application has access
        /// </summary>
        /// <returns>true if the application has access</returns>
        private bool HasAppAccess()
        {
            if (this.SelectedDeviceVM != null)
            {
                return this.SelectedDeviceVM.HasAppAccess();
            }
            return false;
        }
        /// <summary>
        /// Adjusts the default selected device logic
        /// </summary>
        private void AdjustDefaultSelectedDeviceLogic()
        {
            ScanningDeviceViewModel selectedDevice = null;
            if (_selectedScanningDevice != null)
            {
                foreach (ScanningDeviceViewModel item in _detectedScanningDevices)
                {
                    // The preferred device is matched by exact, case-sensitive name. If a
                    // preferred device is set but was not detected, nothing is selected, even when
                    // other devices are in the list.
                    if (item.ScanningDevice.DeviceUniqueName == _selectedScanningDevice.UniqueName)
                    {
                        selectedDevice = item;
                        break;
                    }
                }
            }
            else if (_detectedScanningDevices.Count > 0)
            {
                selectedDevice = _detectedScanningDevices[0];
            }
            if (selectedDevice != null)
            {
                selectedDevice.IsSelected = true;
            }
        }

        #region "Templates"
        /// <summary>
        /// Gets template for the view
        /// </summary>
        public DataTemplate Template
        {
            get
            {
                DataTemplate template = null;
                FrameworkElementFactory factory = null;
                template = new DataTemplate();
                // A new template is built on each read, and its visual tree is a single
                // DeviceManagementView.
                factory = new FrameworkElementFactory(typeof(DeviceManagementView));
                template.VisualTree = factory;
                return template;
            }
        }
        #endregion
        /// <summary>
        /// This is used to get seleciton device view model
        /// </summary>
        /// <returns>returns scaning devicve vie mode object</returns>
        public ScanningDeviceViewModel GetSelectedDeviceVM()
        {
            // The selection is resolved in two steps: from the editor manager's unique name to a
            // device, then by reference to its view model. The result is null if the manager is
            // missing, the name is empty, or the device is no longer in the list.
            ScanMasterDesigner.Framework.ScanningDevice selectedDevice = null;
            ScanningDeviceViewModel devicevm = null, selecteddevicevm = null;
            selectedDevice = SelectedDevice;
            if (selectedDevice != null)
            {
                foreach (ScanningDeviceViewModel item in _detectedScanningDevices)
                {
                    devicevm = item;
                    if (devicevm.ScanningDevice == selectedDevice)
                    {
                        selecteddevicevm = devicevm;
                        break;
                    }
                }
            }
            return selecteddevicevm;
        }

        /// <summary>
        /// This is used to seleciton change
        /// </summary>
        /// <param name="deviceVM">deviceVM as the ScanningDeviceViewModel</param>
        public void OnSelectionChanged(ScanningDeviceViewModel deviceVM)
        {
            // The device is activated first. Its project editor, if any, then becomes the active
            // editor, and every item re-reads its selected state.
            bool b = _scanningService.ActivateDevice(deviceVM.ScanningDevice);
            if (deviceVM.ScanningDevice.ProjectEditor != null)
            {
                _application.ProjectEditorManager.ActiveProjectEditor = deviceVM.ScanningDevice.ProjectEditor;
            }
            foreach (ScanningDeviceViewModel item in this.DetectedScanningDevices)
            {
                item.RefreshIsSelected();
            }
            // Bindings on SelectedDeviceVM re-query it, which looks the selection up again through
            // the editor manager.
            this.RaisePropertyChanged(() => SelectedDeviceVM);
        }

        /// <summary>
        /// This is used to return the ViewModel for the view
        /// </summary>
        /// <returns>object ViewModel.</returns>
        public object ViewModel
        {
            get
            {
                return (this);
            }
        }
        /// <summary>
        /// This is used to device configuration
        /// </summary>
        public void OnDeviceConfiguration()
        {
            if (_scanningService.SelectedDevice != null)
            {
                // ShowDialog is modal and blocks until the dialog is closed.
                DevicePropertyDlg ofrm = new DevicePropertyDlg(_application, _application.ApplicationPreference.ApplicationDefaultUnit);
                System.Windows.Forms.DialogResult result = ofrm.ShowDialog();
            }
        }

        /// <summary>
        /// Gets scanning device.(ScanningDevice)
        /// </summary>
        public ScanMasterDesigner.Framework.ScanningDevice SelectedDevice
        {
            get
            {
                ScanMasterDesigner.Framework.ScanningDevice deviceToReturn = null;
                string selectedDeviceName = null;
                ScanningDeviceViewModel devicevm = null;
                deviceToReturn = null;
                // Without an editor manager no device can be selected, so the property returns
                // null.
                if (_application.ProjectEditorManager != null)
                {
                    selectedDeviceName = _application.ProjectEditorManager.SelectedDeviceUniqueName;
                    if (!string.IsNullOrEmpty(selectedDeviceName))
                    {
                        foreach (ScanningDeviceViewModel item in _detectedScanningDevices)
                        {
                            devicevm = item;
                            if (devicevm.ScanningDevice.DeviceUniqueName == selectedDeviceName)
                            {
                                deviceToReturn = devicevm.ScanningDevice;
                                break;
                            }
                        }
                    }
                }
                return deviceToReturn;
            }
        }

        /// <summary>
        /// Adjusts the scanner device logic
        /// </summary>
        public void OnDeviceCountChanged()
        {
            // Refreshes the default collection view so that any sorting or filtering is applied
            // again to the rebuilt list.
            CollectionViewSource.GetDefaultView(_detectedScanningDevices).Refresh();
            if (_detectedScanningDevices.Count > 0)
            {
                // A default is chosen only when the current selection no longer resolves to a
                // listed device. An existing valid selection is left alone.
                if (GetSelectedDeviceVM() == null)
                {
                    this.AdjustDefaultSelectedDeviceLogic();
                }
            }
            // This is raised even when the list is empty, so bindings see a null selected device.
            this.RaisePropertyChanged(() => this.SelectedDeviceVM);
        }

        #region Command Handlers

        /// <summary>
        /// Event handler for ManageJobsCommand
        /// </summary>
        private void OnManageJobs()
        {
            _scanningService.DoJobsManagement();
        }

        /// <summary>
        /// Determines whether ManageJobsCommand can execute
        /// </summary>
        private bool CanManageJob()
        {
            return IsAuthanticatedDevice();
        }

        /// <summary>
        /// Event handler for IoStatusCommand
        /// </summary>
        private void OnIoMonitoring()
        {
            _scanningService.DoIOMonitoring();
        }

        /// <summary>
        /// Determines whether IoStatusCommand can execute
        /// </summary>
        private bool CanDoIOmonitoring()
        {
            return IsAuthanticatedDeviceForIOScan();
        }

        /// <summary>
        /// Event handler for DeviceConfigurationCommand
        /// </summary>
        private void OnConfigureDevice()
        {
            _scanningService.DoLaserDiagnosis();
        }

        /// <summary>
        /// Determines whether DeviceConfigurationCommand can execute
        /// </summary>
        private bool CanShowConfiguration()
        {
            return IsConfigurationAllowed();
        }

        /// <summary>
        /// Event handler for LaserDiagnosCommand
        /// </summary>
        private void OnLaserDiagnostic()
        {
            this.OnDeviceConfiguration();
        }

        /// <summary>
        /// Determines whether LaserDiagnosCommand can execute
        /// </summary>
        private bool CanDoLasrDiagnostic()
        {
            return IsLaserDiagnosticAllowed();
        }

        /// <summary>
        /// Event handler for DeviceInformationCommand
        /// </summary>
        private void OnDeviceInformation()
        {
            _scanningService.ShowDeviceInfo();
        }

        /// <summary>
        /// Determines whether DeviceInformationCommand can execute
        /// </summary>
        private bool CanShowDeviceInfo()
        {
            // Device information is enabled whenever any device is detected, whether or not one is
            // selected.
            return HasDetectedDevices();
        }

        /// <summary>
        /// Event handler for ResetControllerCommand
        /// </summary>
        private void OnResetCTC()
        {
            _scanningService.ResetDevice("ResetCTC");
        }

        /// <summary>
        /// Determines whether ResetControllerCommand can execute
        /// </summary>
        private bool CanResetController()
        {
            // Resetting and restarting require a selected, connected device.
            return IsDeviceSelected();
        }

        /// <summary>
        /// Event handler for ResetScannerCommand
        /// </summary>
        private void OnResetScanner()
        {
            _scanningService.ResetDevice("ResetScanner");
        }

        /// <summary>
        /// Determines whether ResetScannerCommand can execute
        /// </summary>
        private bool CanResetScanner()
        {
            return IsDeviceSelected();
        }

        /// <summary>
        /// Event handler for RestartControllerCommand
        /// </summary>
        private void OnRestartController()
        {
            _scanningService.RestartDevice();
        }

        /// <summary>
        /// Determines whether RestartControllerCommand can execute
        /// </summary>
        private bool CanRestartController()
        {
            return IsDeviceSelected();
        }

        /// <summary>
        /// Event handler for RescanDevicesCommand
        /// </summary>
        private void OnReScanDevices()
        {
            // If the selected device can be disconnected, it is disconnected before the rescan
            // starts. The list itself is rebuilt later, when the service raises its
            // rescan-completed event.
            if (SelectedDeviceVM != null)
            {
                if (SelectedDeviceVM.DisconnectCommand.CanExecute(null))
                {
                    SelectedDeviceVM.DisconnectCommand.Execute(null);
                }
            }
            _scanningService.Rescan();
        }

        /// <summary>
        /// Determines whether RescanDevicesCommand can execute
        /// </summary>
        private bool CanRescanDevices()
        {
            // Rescanning is enabled only while no connected device is selected. A selected device
            // that is not connected still allows it.
            return (IsDeviceSelected() == false);
        }

        #endregion Command Handlers

        private void OnScanningServiceRescanAllecompleted()
        {
            ReloadDevices();
        }

        private void OnDeviceStatusChangedOnMain()
        {
            OnDeviceStatusChanged();
        }

        private void OnDeviceSelectionChangedOnMain()
        {
            OnDeviceSelectionChanged();
        }
    }
}
