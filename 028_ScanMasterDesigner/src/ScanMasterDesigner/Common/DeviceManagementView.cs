/*
 * Keeps a WPF view model of the scanning devices the scanning service has detected, wrapping each
 * ScanningDevice in a ScanningDeviceViewModel held in an observable collection. Service events for
 * the detected list, device status and selection are queued onto the main thread through
 * DispatcherHelper.BeginInvokeOnMain, where the list is rebuilt or the status icons are updated.
 * The selected device is found by matching the project editor manager's SelectedDeviceUniqueName
 * against the wrapped devices. When nothing matches, the default auto-connect device from
 * preferences, or else the first device, is marked selected. Commands forward to the scanning
 * service, and every method and accessor except the constructor attaches its state through
 * ExceptionReporter.AddState and rethrows.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Data;
using WelveVex.ScanDevice;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMasterDesigner.Common
{
	internal partial class DeviceManagementView : PropertyStoreViewModelBase, IView
	{
		private IApplicationService applicationService;

		private ICompanyScanningService _scanningService;

		/// <summary>
		/// Read once in the constructor and not re-read anywhere here, so later preference changes
		/// do not affect which device is auto-selected.
		/// </summary>
		private ScanningDeviceAutoConnectInfo defaultAutoConnectDeviceInfo;

		/// <summary>
		/// Hidden from the debugger; the public DetectedScanningDevices property exposes the same
		/// instance.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ObservableCollection<ScanningDeviceViewModel> _detectedScanningDevices;

		/// <summary>
		/// The collection has to exist before the first refresh, which clears and fills it. That
		/// first refresh runs synchronously on the constructing thread, unlike the event-driven
		/// refreshes, which are queued to the main thread.
		/// </summary>
		public DeviceManagementView(IApplicationService applicationService, ICompanyScanningService scanningService)
		{
			DetectedScanningDevices = new ObservableCollection<ScanningDeviceViewModel>();
			this.applicationService = applicationService;
			_scanningService = scanningService;
			// ApplicationPreference must be non-null when this view is built, or construction
			// throws.
			defaultAutoConnectDeviceInfo = this.applicationService.ApplicationPreference.DefaultSelectedDevice;
			scanningService.DeviceSelectionChanged += OnSelectedDeviceChanged;
			scanningService.DeviceStatusChanged += OnSelectedDeviceStatusChanged;
			scanningService.DetectedDevicesChanged += OnDetectedDevicesChanged;
			refreshDetectedDevice();
		}

		internal ICompanyScanningService ScanningService
		{
			get
			{
				try
				{
					return _scanningService;
				}
				catch (Exception ex)
				{
					ExceptionReporter.AddState(ex, this);
					throw;
				}
			}
		}

		/// <summary>
		/// The setter only swaps the reference and raises no change notification, so bindings keep
		/// observing the instance they first received.
		/// </summary>
		public ObservableCollection<ScanningDeviceViewModel> DetectedScanningDevices
		{
			get
			{
				try
				{
					return _detectedScanningDevices;
				}
				catch (Exception ex)
				{
					ExceptionReporter.AddState(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					_detectedScanningDevices = value;
				}
				catch (Exception ex)
				{
					ExceptionReporter.AddState(ex, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// Computed on every read by GetSelectedDeviceVM; bound views learn of changes only through
		/// the RaisePropertyChanged calls in refreshCollectionView and OnBeforeEditProject.
		/// </summary>
		public ScanningDeviceViewModel SelectedDeviceVM
		{
			get
			{
				try
				{
					return GetSelectedDeviceVM();
				}
				catch (Exception ex)
				{
					ExceptionReporter.AddState(ex, this);
					throw;
				}
			}
		}

		/// <summary>
		/// Each read builds a new DelegateCommand, so every binding evaluation gets a distinct
		/// command instance with its own CanExecute pairing.
		/// </summary>
		public DelegateCommand ManageJobsCommand
		{
			get
			{
				try
				{
					return new DelegateCommand(ExecuteManageJobsCommand, CanManageJobs);
				}
				catch (Exception ex)
				{
					ExceptionReporter.AddState(ex, this);
					throw;
				}
			}
		}

		public DelegateCommand IoStatusCommand
		{
			get
			{
				try
				{
					return new DelegateCommand(ExecuteIoStaus, CanIoStatus);
				}
				catch (Exception ex)
				{
					ExceptionReporter.AddState(ex, this);
					throw;
				}
			}
		}

		public DelegateCommand DeviceConfigurationCommand
		{
			get
			{
				try
				{
					return new DelegateCommand(ExecuteDeviceConfiguration, CanDeviceConfiguration);
				}
				catch (Exception ex)
				{
					ExceptionReporter.AddState(ex, this);
					throw;
				}
			}
		}

		public DelegateCommand LaserDiagnosCommand
		{
			get
			{
				try
				{
					return new DelegateCommand(ExecuteLaserDiagnos, CanLaserDiagnos);
				}
				catch (Exception ex)
				{
					ExceptionReporter.AddState(ex, this);
					throw;
				}
			}
		}

		public DelegateCommand DeviceInformationCommand
		{
			get
			{
				try
				{
					return new DelegateCommand(ExecuteDeviceInformation, CanDeviceInformation);
				}
				catch (Exception ex)
				{
					ExceptionReporter.AddState(ex, this);
					throw;
				}
			}
		}

		public DelegateCommand ResetControllerCommand
		{
			get
			{
				try
				{
					return new DelegateCommand(ExecuteResetControllerCommand, CanResetControllerDevice);
				}
				catch (Exception ex)
				{
					ExceptionReporter.AddState(ex, this);
					throw;
				}
			}
		}

		public DelegateCommand ResetScannerCommand
		{
			get
			{
				try
				{
					return new DelegateCommand(ExecuteResetScannerCommand, CanResetScanDevice);
				}
				catch (Exception ex)
				{
					ExceptionReporter.AddState(ex, this);
					throw;
				}
			}
		}

		public DelegateCommand RescanDevicesCommand
		{
			get
			{
				try
				{
					return new DelegateCommand(ExecuteRescanDevicesCommand, CanExecuteRescanDevices);
				}
				catch (Exception ex)
				{
					ExceptionReporter.AddState(ex, this);
					throw;
				}
			}
		}

		/// <summary>
		/// The service may raise this off the UI thread; the rebuild is queued asynchronously, so
		/// the handler returns before the collection changes, and exceptions thrown by the queued
		/// work are not caught here.
		/// </summary>
		private void OnDetectedDevicesChanged(object sender, EventArgs e)
		{
			try
			{
				DispatcherHelper.BeginInvokeOnMain(new Action(refreshDetectedDeviceOnMain));
			}
			catch (Exception ex)
			{
				ExceptionReporter.AddState(ex, this, sender, e);
				throw;
			}
		}

		private void OnSelectedDeviceStatusChanged(object sender, EventArgs e)
		{
			try
			{
				DispatcherHelper.BeginInvokeOnMain(new Action(updateDeviceStatusOnMain));
			}
			catch (Exception ex)
			{
				ExceptionReporter.AddState(ex, this, sender, e);
				throw;
			}
		}

		private void OnSelectedDeviceChanged(object sender, EventArgs e)
		{
			try
			{
				DispatcherHelper.BeginInvokeOnMain(new Action(updateSelectedDeviceOnMain));
			}
			catch (Exception ex)
			{
				ExceptionReporter.AddState(ex, this, sender, e);
				throw;
			}
		}

		/// <summary>
		/// Only retargets icons and tooltips of existing items; it does not add or remove entries.
		/// </summary>
		private void updateDeviceStatus()
		{
			try
			{
				UpdateDeviceImageStatus();
			}
			catch (Exception ex)
			{
				ExceptionReporter.AddState(ex, this);
				throw;
			}
		}

		private void updateSelectedDevice()
		{
			try
			{
			}
			catch (Exception ex)
			{
				ExceptionReporter.AddState(ex, this);
				throw;
			}
		}

		private void refreshDetectedDevice()
		{
			try
			{
				// The list is rebuilt from scratch, so every view model is replaced and any
				// per-item state on the old ones is lost.
				DetectedScanningDevices.Clear();
				ScanningDevice[] detectedDevices = _scanningService.GetDetectedDevices();
				foreach (ScanningDevice scanningDevice in detectedDevices)
				{
					ScanningDeviceViewModel scanningDeviceViewModel = new ScanningDeviceViewModel(this);
					scanningDeviceViewModel.ScanningDevice = scanningDevice;
					// Compared by reference with the service's selected device, not by unique
					// name.
					if (scanningDevice == _scanningService.SelectedDevice)
					{
						scanningDeviceViewModel.IsSelected = true;
					}
					_detectedScanningDevices.Add(scanningDeviceViewModel);
				}
				// refreshCollectionView may auto-select a device before the icons are assigned.
				refreshCollectionView();
				UpdateDeviceImageStatus();
			}
			catch (Exception ex)
			{
				ExceptionReporter.AddState(ex, this);
				throw;
			}
		}

		/// <summary>
		/// Fetches the detected list again and pairs each device with a view model by
		/// case-insensitive unique name, stopping at the first match; devices with no matching view
		/// model are skipped. Example: a connected device whose ScanningStatus is Scanning gets the
		/// scanning image and the "Scanning" tooltip, and its ProjectName is kept.
		/// </summary>
		private void UpdateDeviceImageStatus()
		{
			try
			{
				ScanningDevice[] detectedDevices = _scanningService.GetDetectedDevices();
				for (int i = 0; i < detectedDevices.Length; i++)
				{
					foreach (ScanningDeviceViewModel current in DetectedScanningDevices)
					{
						if (string.Compare(detectedDevices[i].DeviceUniqueName, current.ScanningDevice.DeviceUniqueName, StringComparison.OrdinalIgnoreCase) == 0)
						{
							if (detectedDevices[i].ConnectionStatus == eDeviceConnectionStatus.Connected)
							{
								if (detectedDevices[i].ScanningStatus == eScanningStatus.Ready)
								{
									current.ImageUri = new Uri("Images/1596710540_26_128x128.png", UriKind.Relative);
									current.ImageUriToolTip = "Ready";
								}
								else if (detectedDevices[i].ScanningStatus == eScanningStatus.Scanning)
								{
									current.ImageUri = new Uri("Images/1596710540_28_128x128.png", UriKind.Relative);
									current.ImageUriToolTip = "Scanning";
								}
								else
								{
									current.ImageUri = new Uri("Images/1596710540_25_128x128.png", UriKind.Relative);
									current.ImageUriToolTip = "Error";
									// Every state except connected Ready or Scanning clears the
									// device's ProjectName.
									current.ScanningDevice.ProjectName = string.Empty;
								}
							}
							else if (detectedDevices[i].ConnectionStatus == eDeviceConnectionStatus.Failed)
							{
								current.ImageUri = new Uri("Images/1596710540_29_128x128.png", UriKind.Relative);
								current.ImageUriToolTip = "Connection failed";
								current.ScanningDevice.ProjectName = string.Empty;
							}
							else if (detectedDevices[i].ConnectionStatus == eDeviceConnectionStatus.WrongController)
							{
								current.ImageUri = new Uri("Images/1596710540_60_128x128.png", UriKind.Relative);
								current.ImageUriToolTip = "Wrong Controller";
								current.ScanningDevice.ProjectName = string.Empty;
							}
							else
							{
								current.ImageUri = new Uri("Images/1596710540_27_128x128.png", UriKind.Relative);
								current.ImageUriToolTip = "Unknown";
								current.ScanningDevice.ProjectName = string.Empty;
							}
							break;
						}
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionReporter.AddState(ex, this);
				throw;
			}
		}

		/// <summary>
		/// True only when no devices are listed; CanDeviceInformation uses the negation.
		/// </summary>
		private bool CanRescanDevices()
		{
			try
			{
				return DetectedScanningDevices.Count == 0;
			}
			catch (Exception ex)
			{
				ExceptionReporter.AddState(ex, this);
				throw;
			}
		}

		private bool CanManageAutoConnectDevices()
		{
			try
			{
				bool result;
				// With no resolvable selection the answer is false; the selected view model is
				// looked up again on each read of SelectedDeviceVM.
				if (SelectedDeviceVM != null)
				{
					result = SelectedDeviceVM.CanManageAutoConnectDevices();
				}
				else
				{
					result = false;
				}
				return result;
			}
			catch (Exception ex)
			{
				ExceptionReporter.AddState(ex, this);
				throw;
			}
		}

		private bool CanManageProjects()
		{
			try
			{
				bool result;
				if (SelectedDeviceVM != null)
				{
					result = SelectedDeviceVM.CanManageProjects();
				}
				else
				{
					result = false;
				}
				return result;
			}
			catch (Exception ex)
			{
				ExceptionReporter.AddState(ex, this);
				throw;
			}
		}

		/// <summary>
		/// If a default auto-connect device is configured, only a device with that exact name is
		/// selected, and none is selected when it is absent, even if others exist. Example: default
		/// "A", detected "B" and "C" leaves nothing selected; with no default, "B" is selected.
		/// </summary>
		private void selecteDeviceInfoceIfNeeded()
		{
			try
			{
				ScanningDeviceViewModel scanningDeviceViewModel = null;
				if (defaultAutoConnectDeviceInfo != null)
				{
					foreach (ScanningDeviceViewModel current in DetectedScanningDevices)
					{
						// Plain == is an ordinal, case-sensitive comparison, unlike the
						// case-insensitive match in UpdateDeviceImageStatus.
						if (current.ScanningDevice.DeviceUniqueName == defaultAutoConnectDeviceInfo.UniqueName)
						{
							scanningDeviceViewModel = current;
							break;
						}
					}
				}
				else if (DetectedScanningDevices.Count > 0)
				{
					scanningDeviceViewModel = DetectedScanningDevices[0];
				}
				if (scanningDeviceViewModel != null)
				{
					scanningDeviceViewModel.IsSelected = true;
				}
			}
			catch (Exception ex)
			{
				ExceptionReporter.AddState(ex, this);
				throw;
			}
		}

		/// <summary>
		/// Each read creates a new DataTemplate whose visual tree is a DeviceManagementControl.
		/// </summary>
		public DataTemplate Template
		{
			get
			{
				try
				{
					DataTemplate dataTemplate = new DataTemplate();
					FrameworkElementFactory factory = new FrameworkElementFactory(typeof(DeviceManagementControl));
					dataTemplate.VisualTree = factory;
					return dataTemplate;
				}
				catch (Exception ex)
				{
					ExceptionReporter.AddState(ex, this);
					throw;
				}
			}
		}

		/// <summary>
		/// Resolves in two steps: the device by name through SelectedDevice, then its view model by
		/// reference. It returns null when there is no project editor manager, the name is empty,
		/// or no listed device matches.
		/// </summary>
		public ScanningDeviceViewModel GetSelectedDeviceVM()
		{
			try
			{
				ScanningDevice selectedDevice = SelectedDevice;
				if (selectedDevice != null)
				{
					foreach (ScanningDeviceViewModel current in DetectedScanningDevices)
					{
						if (current.ScanningDevice == selectedDevice)
						{
							return current;
						}
					}
				}
				return null;
			}
			catch (Exception ex)
			{
				ExceptionReporter.AddState(ex, this);
				throw;
			}
		}

		public void OnBeforeEditProject(ScanningDeviceViewModel deviceVM)
		{
			try
			{
				// Loads the device file through the service before the device's ProjectEditor is
				// checked.
				bool flag = _scanningService.LoadDeviceFile(deviceVM.ScanningDevice);
				if (deviceVM.ScanningDevice.ProjectEditor != null)
				{
					// The device's editor becomes the application's active project editor only
					// when the device has one.
					applicationService.ProjectEditorManager.ActiveProjectEditor = deviceVM.ScanningDevice.ProjectEditor;
				}
				// Every item re-evaluates its selection flag, and the selection change is
				// announced afterwards, so bindings read the updated state.
				foreach (ScanningDeviceViewModel current in DetectedScanningDevices)
				{
					current.RefreshIsSelected();
				}
				RaisePropertyChanged(() => this.SelectedDeviceVM);
			}
			catch (Exception ex)
			{
				ExceptionReporter.AddState(ex, this, deviceVM);
				throw;
			}
		}

		public object ViewModel
		{
			get
			{
				try
				{
					return this;
				}
				catch (Exception ex)
				{
					ExceptionReporter.AddState(ex, this);
					throw;
				}
			}
		}

		/// <summary>
		/// Guarded by the service's own SelectedDevice rather than this class's SelectedDevice
		/// property; the form opens modally and blocks until closed.
		/// </summary>
		public void ShowLaserDiagnos()
		{
			try
			{
				if (_scanningService.SelectedDevice != null)
				{
					DeviceInformationForm deviceInformationForm = new DeviceInformationForm(applicationService, applicationService.ApplicationPreference.ApplicationDefaultUnit);
					deviceInformationForm.ShowDialog();
				}
			}
			catch (Exception ex)
			{
				ExceptionReporter.AddState(ex, this);
				throw;
			}
		}

		/// <summary>
		/// Derived from the project editor manager's selected name and searched only among listed
		/// devices, so a named device that is not currently listed yields null.
		/// </summary>
		public ScanningDevice SelectedDevice
		{
			get
			{
				try
				{
					ScanningDevice result = null;
					if (applicationService.ProjectEditorManager != null)
					{
						string text = applicationService.ProjectEditorManager.SelectedDeviceUniqueName;
						if (string.IsNullOrEmpty(text) == false)
						{
							foreach (ScanningDeviceViewModel current in DetectedScanningDevices)
							{
								if (current.ScanningDevice.DeviceUniqueName == text)
								{
									result = current.ScanningDevice;
									break;
								}
							}
						}
					}
					return result;
				}
				catch (Exception ex)
				{
					ExceptionReporter.AddState(ex, this);
					throw;
				}
			}
		}

		public void refreshCollectionView()
		{
			try
			{
				// Refreshes the collection's default view so bound lists re-read the items.
				CollectionViewSource.GetDefaultView(DetectedScanningDevices).Refresh();
				// Auto-selection runs only when devices exist and none currently resolves as
				// selected; the change notification is raised either way.
				if (DetectedScanningDevices.Count > 0 && SelectedDeviceVM == null)
				{
					selecteDeviceInfoceIfNeeded();
				}
				RaisePropertyChanged(() => this.SelectedDeviceVM);
			}
			catch (Exception ex)
			{
				ExceptionReporter.AddState(ex, this);
				throw;
			}
		}

		private void ExecuteManageJobsCommand()
		{
			try
			{
				_scanningService.ManageJobOnEcs();
			}
			catch (Exception ex)
			{
				ExceptionReporter.AddState(ex, this);
				throw;
			}
		}

		private bool CanManageJobs()
		{
			try
			{
				return CanManageJobsOnEcs();
			}
			catch (Exception ex)
			{
				ExceptionReporter.AddState(ex, this);
				throw;
			}
		}

		private void ExecuteIoStaus()
		{
			try
			{
				_scanningService.ShowIoStatus();
			}
			catch (Exception ex)
			{
				ExceptionReporter.AddState(ex, this);
				throw;
			}
		}

		private bool CanIoStatus()
		{
			try
			{
				return CanShowIoStatus();
			}
			catch (Exception ex)
			{
				ExceptionReporter.AddState(ex, this);
				throw;
			}
		}

		private void ExecuteDeviceConfiguration()
		{
			try
			{
				_scanningService.ShowDeviceConfiguration();
			}
			catch (Exception ex)
			{
				ExceptionReporter.AddState(ex, this);
				throw;
			}
		}

		private bool CanDeviceConfiguration()
		{
			try
			{
				return CanShowDeviceConfiguration();
			}
			catch (Exception ex)
			{
				ExceptionReporter.AddState(ex, this);
				throw;
			}
		}

		private void ExecuteLaserDiagnos()
		{
			try
			{
				ShowLaserDiagnos();
			}
			catch (Exception ex)
			{
				ExceptionReporter.AddState(ex, this);
				throw;
			}
		}

		private bool CanLaserDiagnos()
		{
			try
			{
				return CanManageTransports();
			}
			catch (Exception ex)
			{
				ExceptionReporter.AddState(ex, this);
				throw;
			}
		}

		private void ExecuteDeviceInformation()
		{
			try
			{
				_scanningService.ShowDeviceInformation();
			}
			catch (Exception ex)
			{
				ExceptionReporter.AddState(ex, this);
				throw;
			}
		}

		private bool CanDeviceInformation()
		{
			try
			{
				return !CanRescanDevices();
			}
			catch (Exception ex)
			{
				ExceptionReporter.AddState(ex, this);
				throw;
			}
		}

		/// <summary>
		/// The string argument tells ResetDevice which reset to perform; its handling is up to the
		/// scanning service.
		/// </summary>
		private void ExecuteResetControllerCommand()
		{
			try
			{
				ScanningService.ResetDevice("ResetController");
			}
			catch (Exception ex)
			{
				ExceptionReporter.AddState(ex, this);
				throw;
			}
		}

		private bool CanResetControllerDevice()
		{
			try
			{
				// Enabled under the same condition as project management on the selected device,
				// with false when none is selected.
				return CanManageProjects();
			}
			catch (Exception ex)
			{
				ExceptionReporter.AddState(ex, this);
				throw;
			}
		}

		private void ExecuteResetScannerCommand()
		{
			try
			{
				ScanningService.ResetDevice("ResetScanners");
			}
			catch (Exception ex)
			{
				ExceptionReporter.AddState(ex, this);
				throw;
			}
		}

		private bool CanResetScanDevice()
		{
			try
			{
				return CanManageProjects();
			}
			catch (Exception ex)
			{
				ExceptionReporter.AddState(ex, this);
				throw;
			}
		}

		private bool CanExecuteRescanDevices()
		{
			try
			{
				// Equivalent to returning CanManageProjects() directly.
				return CanManageProjects() ? true : false;
			}
			catch (Exception ex)
			{
				ExceptionReporter.AddState(ex, this);
				throw;
			}
		}

		/// <summary>
		/// Runs on the main thread when queued by OnDetectedDevicesChanged.
		/// </summary>
		private void refreshDetectedDeviceOnMain()
		{
			try
			{
				refreshDetectedDevice();
			}
			catch (Exception ex)
			{
				ExceptionReporter.AddState(ex, this);
				throw;
			}
		}

		/// <summary>
		/// Runs on the main thread when queued by OnSelectedDeviceStatusChanged.
		/// </summary>
		private void updateDeviceStatusOnMain()
		{
			try
			{
				updateDeviceStatus();
			}
			catch (Exception ex)
			{
				ExceptionReporter.AddState(ex, this);
				throw;
			}
		}

		/// <summary>
		/// Runs on the main thread when queued by OnSelectedDeviceChanged.
		/// </summary>
		private void updateSelectedDeviceOnMain()
		{
			try
			{
				updateSelectedDevice();
			}
			catch (Exception ex)
			{
				ExceptionReporter.AddState(ex, this);
				throw;
			}
		}
	}
}
