/*
 * Polls one scanning device's status and shows its digital input and output pins in a window,
 * grouped by category, along with two MOTF positions and the XY2 and GSB status numbers. The
 * constructor enables digital I/O status on the device service, waits, and captures the selected
 * device. OpenWindow builds the view, does a first refresh, then starts a Windows Forms timer
 * whose ticks rebuild the pin categories from a fresh snapshot. It also subscribes to device
 * service events, which Dispose unsubscribes. The commands touch the timer and view, so OpenWindow
 * must run before they are used.
 */
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using ScanMasterDesigner;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Wpf;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

namespace A
{
	internal class DigitalIOStatusViewModel : PropertyStoreViewModelBase, IDisposable
	{
		private HYK deviceService;

		/// <summary>
		/// Read from SelectedDevice only in the constructor, so every later snapshot, disconnect
		/// check and pin item refers to this device even if the service's selection changes.
		/// </summary>
		private ScanMasterDesigner.Framework.ScanningDevice device;

		/// <summary>
		/// Created in OpenWindow and null until then.
		/// </summary>
		private Timer refreshTimer;

		private ScanMasterDesigner.IOBitStatusView view;

		/// <summary>
		/// Kept in a plain field rather than the property store. Starts at 1.5 from the
		/// constructor.
		/// </summary>
		private float refreshRateMinimumValue;

		private bool disposed;

		public ScanMasterDesigner.Framework.Wpf.DelegateCommand SetRefreshRateCommand
		{
			get
			{
				try
				{
					// Each read of the property builds a new command instance wrapping
					// SetRefreshRate.
					return new ScanMasterDesigner.Framework.Wpf.DelegateCommand(SetRefreshRate);
				}
				catch (Exception exception)
				{
					// Every member follows this pattern: the exception is passed to CBL together
					// with the current values, then rethrown unchanged so callers still see it.
					CBL.A(exception, this);
					throw;
				}
			}
		}

		public ScanMasterDesigner.Framework.Wpf.DelegateCommand CancelCommand
		{
			get
			{
				try
				{
					return new ScanMasterDesigner.Framework.Wpf.DelegateCommand(Cancel);
				}
				catch (Exception exception)
				{
					CBL.A(exception, this);
					throw;
				}
			}
		}

		public ObservableCollection<CXK> DigitalIOPinCategories
		{
			get
			{
				try
				{
					// The store is keyed by an expression naming this property, so the getter and
					// setter share one slot.
					return GetFromStore<ObservableCollection<CXK>>(() => this.DigitalIOPinCategories);
				}
				catch (Exception exception)
				{
					CBL.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					SetToStore(() => this.DigitalIOPinCategories, value);
				}
				catch (Exception exception)
				{
					CBL.D(exception, this, value);
					throw;
				}
			}
		}

		public bool IsInputSelected
		{
			get
			{
				try
				{
					return GetFromStore(() => IsInputSelected);
				}
				catch (Exception exception)
				{
					CBL.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					SetToStore(() => IsInputSelected, value);
				}
				catch (Exception exception)
				{
					CBL.D(exception, this, value);
					throw;
				}
			}
		}

		public bool IsOutputSelected
		{
			get
			{
				try
				{
					return GetFromStore(() => IsOutputSelected);
				}
				catch (Exception exception)
				{
					CBL.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					SetToStore(() => IsOutputSelected, value);
				}
				catch (Exception exception)
				{
					CBL.D(exception, this, value);
					throw;
				}
			}
		}

		public float RefreshRateMinimumValue
		{
			get
			{
				try
				{
					return refreshRateMinimumValue;
				}
				catch (Exception exception)
				{
					CBL.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					refreshRateMinimumValue = value;
				}
				catch (Exception exception)
				{
					CBL.D(exception, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// Used directly as the timer interval in milliseconds. Changing it does not alter the
		/// running timer until SetRefreshRateCommand applies it.
		/// </summary>
		public int RefreshRate
		{
			get
			{
				try
				{
					return GetFromStore(() => RefreshRate);
				}
				catch (Exception exception)
				{
					CBL.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					SetToStore(() => RefreshRate, value);
				}
				catch (Exception exception)
				{
					CBL.D(exception, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// Set once in the constructor to 60% of the work area height. For example, a 1040-pixel
		/// work area gives 624.
		/// </summary>
		public double UIHeight
		{
			get
			{
				try
				{
					return GetFromStore(() => UIHeight);
				}
				catch (Exception exception)
				{
					CBL.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					SetToStore(() => UIHeight, value);
				}
				catch (Exception exception)
				{
					CBL.D(exception, this, value);
					throw;
				}
			}
		}

		public int MOTF0
		{
			get
			{
				try
				{
					return GetFromStore(() => MOTF0);
				}
				catch (Exception exception)
				{
					CBL.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					SetToStore(() => MOTF0, value);
				}
				catch (Exception exception)
				{
					CBL.D(exception, this, value);
					throw;
				}
			}
		}

		public int MOTF1
		{
			get
			{
				try
				{
					return GetFromStore(() => MOTF1);
				}
				catch (Exception exception)
				{
					CBL.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					SetToStore(() => MOTF1, value);
				}
				catch (Exception exception)
				{
					CBL.D(exception, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// The device's raw unsigned status formatted with the invariant culture, so 5 becomes "5"
		/// regardless of locale.
		/// </summary>
		public string XY2Status
		{
			get
			{
				try
				{
					return GetFromStore(() => XY2Status);
				}
				catch (Exception exception)
				{
					CBL.A(exception, this);
					throw;
				}

			}
			set
			{
				try
				{
					SetToStore(() => XY2Status, value);
				}
				catch (Exception exception)
				{
					CBL.D(exception, this, value);
					throw;
				}
			}
		}

		public string GSBStatus
		{
			get
			{
				try
				{
					return GetFromStore(() => GSBStatus);
				}
				catch (Exception exception)
				{
					CBL.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					SetToStore(() => GSBStatus, value);
				}
				catch (Exception exception)
				{
					CBL.D(exception, this, value);
					throw;
				}
			}
		}

		public DigitalIOStatusViewModel(HYK deviceService)
		{
			refreshRateMinimumValue = 1.5f;
			this.deviceService = deviceService;
			// The OR adds the DigitalIO flag while keeping any status categories already enabled
			// by other users of the service.
			deviceService.EnabledStatusCategories |= DeviceStatusCategories.DigitalIO;
			// Blocks the constructing thread for the interval held in deviceService.A before the
			// selected device is read.
			System.Threading.Thread.Sleep(deviceService.A);
			device = deviceService.SelectedDevice;
			DigitalIOPinCategories = new ObservableCollection<CXK>();
			UIHeight = SystemParameters.WorkArea.Size.Height * 0.6;
		}

		public void OpenWindow()
		{
			try
			{
				view = new ScanMasterDesigner.IOBitStatusView();
				view.DataContext = this;
				// Set before the first refresh so the window opens showing input pins. Outputs
				// stay unselected until the user changes the selection.
				IsInputSelected = true;
				RefreshStatus();
				refreshTimer = new Timer();
				// RefreshRate is stored first so the bound value and the timer interval agree at
				// 1000 ms.
				RefreshRate = 1000;
				refreshTimer.Interval = RefreshRate;
				refreshTimer.Tick += RefreshTimer_Tick;
				refreshTimer.Start();
				deviceService.DeviceStatusChanged += OnDeviceStatusChanged;
				// OnDeviceCheck removes itself after reporting a disconnect, so the message
				// appears at most once per subscription.
				deviceService.A += OnDeviceCheck;
				ShowView();
			}
			catch (Exception exception)
			{
				CBL.A(exception, this);
				throw;
			}
		}

		private void ShowView()
		{
			try
			{
				ScanMasterDesigner.Framework.Wpf.WindowHelper.Show(view);
			}
			catch (Exception exception)
			{
				CBL.A(exception, this);
				throw;
			}
		}

		private void RefreshTimer_Tick(object sender, EventArgs e)
		{
			try
			{
				RefreshStatus();
			}
			catch (Exception exception)
			{
				CBL.B(exception, this, sender, e);
				throw;
			}
		}

		private void OnDeviceCheck(object sender, EventArgs e)
		{
			try
			{
				// A null snapshot is taken to mean the device is gone.
				if (deviceService.GetDeviceStatusSnapshot(device) == null)
				{
					ScanMasterDesigner.Framework.Extensions.MessageBoxUtil.ShowInfo(ScanMasterDesigner.LocalizingResources.IOBitStatusDisplay_DeviceDisconnected);
					deviceService.A -= OnDeviceCheck;
				}
			}
			catch (Exception exception)
			{
				CBL.B(exception, this, sender, e);
				throw;
			}
		}

		private void OnDeviceStatusChanged(object sender, EventArgs e)
		{
			try
			{
			}
			catch (Exception exception)
			{
				CBL.B(exception, this, sender, e);
				throw;
			}
		}

		/// <summary>
		/// Rebuilds the displayed state from scratch on each call. When the snapshot is null, the
		/// pin list is left empty but MOTF and status values keep their previous contents.
		/// </summary>
		private void RefreshStatus()
		{
			DeviceStatusSnapshot deviceStatusSnapshot = default(DeviceStatusSnapshot);
			uint status = default(uint);
			DigitalIOPinsCollection outputPins = default(DigitalIOPinsCollection);
			DigitalIOPinsCollection inputPins = default(DigitalIOPinsCollection);
			try
			{
				// Clearing first means each tick produces new category and pin objects rather than
				// updating existing ones.
				DigitalIOPinCategories.Clear();
				deviceStatusSnapshot = deviceService.GetDeviceStatusSnapshot(device);
				if (deviceStatusSnapshot != null)
				{
					MOTF0 = deviceStatusSnapshot.MOTF0Position;
					MOTF1 = deviceStatusSnapshot.MOTF1Position;
					status = deviceStatusSnapshot.XY2Status;
					XY2Status = status.ToString(CultureInfo.InvariantCulture);
					status = deviceStatusSnapshot.GSBStatus;
					GSBStatus = status.ToString(CultureInfo.InvariantCulture);
					// Outputs are added before inputs, so with both selected the categories appear
					// in the order they are first met among output pins, then input pins.
					if (IsOutputSelected)
					{
						outputPins = deviceStatusSnapshot.DigitalOutputStatus;
						AddPins(outputPins, FXK.Output);
					}
					if (IsInputSelected)
					{
						inputPins = deviceStatusSnapshot.DigitalInputStatus;
						AddPins(inputPins, FXK.Input);
					}
				}
			}
			catch (Exception exception)
			{
				CBL.C(exception, this, deviceStatusSnapshot, status, outputPins, inputPins);
				throw;
			}
		}

		/// <summary>
		/// Groups pins by category name into the shared collection. Pins with categories "Port1",
		/// "Port2", "Port1" give two categories: Port1 with the first and third pins, and Port2
		/// with the second. Because the collection is shared, an input pin whose category matches
		/// an output category joins that same entry.
		/// </summary>
		private void AddPins(DigitalIOPinsCollection pins, FXK pinType)
		{
			CXK category = default(CXK);
			int index = default(int);
			DigitalIOPin pin = default(DigitalIOPin);
			try
			{
				category = null;
				index = 0;
				while (index < pins.Count)
				{
					pin = pins[index];
					category = FindCategory(pin.Category, DigitalIOPinCategories);
					if (category == null)
					{
						category = new CXK();
						category.CategoryName = pin.Category;
						DigitalIOPinCategories.Add(category);
					}
					AddPin(category, pin, pinType);
					index++;
				}
			}
			catch (Exception exception)
			{
				CBL.F(exception, this, pins, pinType, category, index, pin);
				throw;
			}
		}

		/// <summary>
		/// Wraps a device pin in a DXK bound to the service and device, copying its display fields.
		/// DigitalPin keeps a reference to the source pin, and PinType records which list it came
		/// from.
		/// </summary>
		private void AddPin(CXK category, DigitalIOPin pin, FXK pinType)
		{
			DXK pinItem = default(DXK);
			try
			{
				pinItem = new DXK(deviceService, device);
				pinItem.PinName = pin.PinName;
				pinItem.PinNumber = pin.PinNumber;
				pinItem.Category = pin.Category;
				pinItem.PinValue = pin.PinValue;
				pinItem.PinType = pinType;
				pinItem.DigitalPin = pin;
				category.DigitalIOPins.Add(pinItem);
			}
			catch (Exception exception)
			{
				CBL.C(exception, this, category, pin, pinType, pinItem);
				throw;
			}
		}

		/// <summary>
		/// Linear search returning the first category whose name matches exactly. string.Equals is
		/// ordinal and case-sensitive, so "port1" and "Port1" are separate categories, and two null
		/// names match each other. Returns null when nothing matches.
		/// </summary>
		private static CXK FindCategory(string categoryName, ObservableCollection<CXK> categories)
		{
			CXK result = default(CXK);
			int index = default(int);
			try
			{
				result = null;
				index = 0;
				while (index < categories.Count)
				{
					if (string.Equals(categories[index].CategoryName, categoryName))
					{
						result = categories[index];
						break;
					}
					index++;
				}
				return result;
			}
			catch (Exception exception)
			{
				CBL.E(exception, categoryName, categories, result, index);
				throw;
			}
		}

		/// <summary>
		/// Requires OpenWindow to have created the timer. A Windows Forms timer rejects intervals
		/// below 1 with ArgumentOutOfRangeException, which is logged and rethrown here.
		/// </summary>
		private void ApplyRefreshRate()
		{
			try
			{
				refreshTimer.Interval = RefreshRate;
			}
			catch (Exception exception)
			{
				CBL.A(exception, this);
				throw;
			}
		}

		private void CloseView()
		{
			try
			{
				// Only closes the window. The timer and event handlers stay active until Dispose
				// runs.
				view.Close();
			}
			catch (Exception exception)
			{
				CBL.A(exception, this);
				throw;
			}
		}

		public void Dispose()
		{
			try
			{
				Dispose(disposing: true);
				// Suppressing finalization follows the standard dispose pattern, since the managed
				// resources are already released.
				GC.SuppressFinalize(this);
			}
			catch (Exception exception)
			{
				CBL.A(exception, this);
				throw;
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			try
			{
				// The flag makes repeated disposal a no-op. The timer and the device service handlers are released here.
				if (!disposed)
				{
					if (disposing)
					{
						// The null-conditional covers disposal before OpenWindow ever created the
						// timer.
						refreshTimer?.Dispose();
						deviceService.DeviceStatusChanged -= OnDeviceStatusChanged;
						deviceService.A -= OnDeviceCheck;
					}
					disposed = true;
				}
			}
			catch (Exception exception)
			{
				CBL.D(exception, this, disposing);
				throw;
			}
		}

		private void SetRefreshRate()
		{
			try
			{
				ApplyRefreshRate();
			}
			catch (Exception exception)
			{
				CBL.A(exception, this);
				throw;
			}
		}

		private void Cancel()
		{
			try
			{
				CloseView();
			}
			catch (Exception exception)
			{
				CBL.A(exception, this);
				throw;
			}
		}
	}
}
