using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using A;
using Ixtador.Framework;
using Ixtador.ScanMaster.DigitalAlignment;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMasterDesigner.Framework
{
	/// <summary>
	/// The device explorer: one item per device the scanning service detected, the device
	/// selected in it, and the controller's reset and restart commands for that device. Its view
	/// is DeviceExplorerView.
	/// </summary>
	internal class DeviceExplorerViewModel : IView
	{
		private readonly IApplicationService m_ApplicationService;

		private readonly IScanningService m_ScanningService;

		public DeviceExplorerViewModel(IApplicationService applicationService, IScanningService scanningService)
		{
			m_ApplicationService = applicationService;
			m_ScanningService = scanningService;
			Items = new ObservableCollection<DeviceExplorerItemViewModel>();
			RefreshItems();
			// The service reports list and status changes from its own threads; the bound items
			// change on the main thread.
			scanningService.DeviceStatusChanged += (sender, e) => DispatcherHelper.BeginInvokeOnMain(new Action(RefreshItems));
		}

		public ScanningDevice[] Devices => m_ScanningService.GetDetectedDevices();

		public ObservableCollection<DeviceExplorerItemViewModel> Items { get; }

		public ScanningDevice SelectedDevice { get; set; }

		/// <summary>
		/// The service whose selected device the items' commands act on.
		/// </summary>
		internal ScanMasterDesigner.Designer.ScanningService ScanningService => m_ScanningService as ScanMasterDesigner.Designer.ScanningService;

		public DelegateCommand ResetControllerCommand => new DelegateCommand(() => ScanningService.ResetSelectedDevice(UIConstants.DeviceResetType.Controller), CanResetDevice);

		public DelegateCommand ResetScannerCommand => new DelegateCommand(() => ScanningService.ResetSelectedDevice(UIConstants.DeviceResetType.Scanhead), CanResetDevice);

		public DelegateCommand RestartControllerCommand => new DelegateCommand(() => ScanningService.RestartSelectedDeviceController(), CanResetDevice);

		/// <summary>
		/// Opens the test-fire dialog on the selected device, metric unless the application works
		/// in inches.
		/// </summary>
		public void EnterLaserDiagnos()
		{
			UnitType unitType = m_ApplicationService.ApplicationPreference.ApplicationDefaultUnit.UnitType == UnitType.Inch ? UnitType.USStandard : UnitType.Metric;
			using (UXK dialog = new UXK(m_ApplicationService, new Unit(unitType)))
			{
				dialog.ShowDialog();
			}
		}

		/// <summary>
		/// Selects the device the scanning service selected last, or nothing when that device is
		/// not among the detected ones.
		/// </summary>
		public void SelectLastDevice()
		{
			ScanningDevice last = m_ScanningService.SelectedDevice;
			SelectedDevice = Array.IndexOf(Devices, last) >= 0 ? last : null;
			RaiseSelectionChanged();
		}

		/// <summary>
		/// An item selected in the view becomes the explorer's device and is passed to the service.
		/// </summary>
		public void SelectDeviceCommand(DeviceExplorerItemViewModel item)
		{
			SelectedDevice = item.ScanningDevice;
			ScanningService.SelectDevice(item.ScanningDevice);
			RaiseSelectionChanged();
		}

		public DeviceExplorerItemViewModel GetSelectedDeviceItem()
		{
			return SelectedDevice == null ? null : Items.FirstOrDefault(item => item.ScanningDevice == SelectedDevice);
		}

		public DataTemplate Template => new DataTemplate { VisualTree = new FrameworkElementFactory(typeof(DeviceExplorerView)) };

		public object ViewModel => this;

		/// <summary>
		/// Resetting and restarting need a selected, connected device.
		/// </summary>
		private bool CanResetDevice()
		{
			DeviceExplorerItemViewModel item = GetSelectedDeviceItem();
			return item != null && item.CanDoUiLogic();
		}

		/// <summary>
		/// Keeps the items of devices still detected, drops the others and adds the new ones.
		/// </summary>
		private void RefreshItems()
		{
			ScanningDevice[] devices = Devices;
			for (int i = Items.Count - 1; i >= 0; i--)
			{
				if (Array.IndexOf(devices, Items[i].ScanningDevice) < 0)
				{
					Items.RemoveAt(i);
				}
			}
			foreach (ScanningDevice device in devices)
			{
				if (!Items.Any(item => item.ScanningDevice == device))
				{
					Items.Add(new DeviceExplorerItemViewModel(this) { ScanningDevice = device });
				}
			}
		}

		private void RaiseSelectionChanged()
		{
			foreach (DeviceExplorerItemViewModel item in Items)
			{
				item._parent_PropertyChanged();
			}
		}
	}
}
