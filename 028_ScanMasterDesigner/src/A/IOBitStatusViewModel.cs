/*
 * Shows a window with live status from one scanning device: two MOTF positions, the XY2 and GSB
 * status words as hex text, and its digital input and/or output pins grouped by category. The
 * constructor turns on the needed status categories in the ScanningService and captures the
 * selected device. OpenWindow must be called next to build the view, fill it once and start a
 * WinForms timer whose ticks call RefreshStatus, which reads a fresh snapshot into store-backed
 * bound properties. Closing the window disposes the view model, which stops the timer and detaches
 * the device event handlers.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using ScanMasterDesigner;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.View;

namespace A
{
	internal class IOBitStatusViewModel : PropertyStoreViewModelBase, IDisposable
	{
		/// <summary>
		/// Supplies status snapshots and device events; its EnabledStatusCategories is widened in
		/// the constructor.
		/// </summary>
		private ScanMasterDesigner.Designer.ScanningService deviceManager;

		/// <summary>
		/// Captured once in the constructor; a later change of SelectedDevice in the service is not
		/// followed.
		/// </summary>
		private ScanningDevice selectedDevice;

		/// <summary>
		/// Null until OpenWindow runs; its Tick drives RefreshStatus on the UI thread.
		/// </summary>
		private System.Windows.Forms.Timer refreshTimer;

		private IOBitStatusView view;

		private float refreshRateMinimumValue;

		private bool disposed;

		public IOBitStatusViewModel(ScanMasterDesigner.Designer.ScanningService deviceManager)
		{
			this.refreshRateMinimumValue = 500f;
			this.disposed = false;
			this.deviceManager = deviceManager;
			// ORing into the current value keeps every category that was already enabled and adds
			// the ones RefreshStatus reads.
			deviceManager.EnabledStatusCategories = deviceManager.EnabledStatusCategories | DeviceStatusCategories.MOTF0Position | DeviceStatusCategories.MOTF1Position | DeviceStatusCategories.GSBGalvoStatus | DeviceStatusCategories.DigitalInputStatus | DeviceStatusCategories.DigitalOutputStatus | DeviceStatusCategories.XY2GalvoStatus | DeviceStatusCategories.PGTM;
			Thread.Sleep(deviceManager.StatusRefreshInterval);
			selectedDevice = deviceManager.SelectedDevice;
			DigitalIOPinCategories = new ObservableCollection<PropertyCategory>();
			// Window height is 80% of the work area height, e.g. a 1040-pixel work area gives 832.
			UIHeight = SystemParameters.WorkArea.Size.Height * 0.8;
		}

		/// <summary>
		/// Each read builds a new DelegateCommand bound to OnSetRefreshRate.
		/// </summary>
		public DelegateCommand SetRefreshRateCommand
		{
			get
			{
				try
				{
					return new DelegateCommand(OnSetRefreshRate);
				}
				catch (Exception ex)
				{
					OKK.D(ex, this, null);
					throw;
				}
			}
		}

		public DelegateCommand CancelCommand
		{
			get
			{
				try
				{
					return new DelegateCommand(OnCancel);
				}
				catch (Exception ex)
				{
					OKK.D(ex, this, null);
					throw;
				}
			}
		}

		/// <summary>
		/// The same collection is cleared and refilled on every refresh, so bindings see Clear and
		/// Add notifications rather than a new instance.
		/// </summary>
		public ObservableCollection<PropertyCategory> DigitalIOPinCategories
		{
			get
			{
				try
				{
					return base.GetFromStore<ObservableCollection<PropertyCategory>>(() => this.DigitalIOPinCategories);
				}
				catch (Exception ex)
				{
					OKK.D(ex, this, null);
					throw;
				}
			}
			set
			{
				try
				{
					base.SetToStore<ObservableCollection<PropertyCategory>>(() => this.DigitalIOPinCategories, value);
				}
				catch (Exception ex)
				{
					OKK.D(ex, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// Read by RefreshStatus to decide whether input pins are listed; it can be true together
		/// with IsOutputSelected.
		/// </summary>
		public bool IsInputSelected
		{
			get
			{
				try
				{
					return base.GetFromStore<bool>(() => this.IsInputSelected);
				}
				catch (Exception ex)
				{
					OKK.D(ex, this, default(bool));
					throw;
				}
			}
			set
			{
				try
				{
					base.SetToStore<bool>(() => this.IsInputSelected, value);
				}
				catch (Exception ex)
				{
					OKK.D(ex, this, value);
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
					return base.GetFromStore<bool>(() => this.IsOutputSelected);
				}
				catch (Exception ex)
				{
					OKK.D(ex, this, default(bool));
					throw;
				}
			}
			set
			{
				try
				{
					bool flag = base.SetToStore<bool>(() => this.IsOutputSelected, value);
				}
				catch (Exception ex)
				{
					OKK.D(ex, this, value);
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
					return this.refreshRateMinimumValue;
				}
				catch (Exception ex)
				{
					OKK.D(ex, this, default(float));
					throw;
				}
			}
			set
			{
				try
				{
					this.refreshRateMinimumValue = value;
				}
				catch (Exception ex)
				{
					OKK.D(ex, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// Timer interval in milliseconds; a new value reaches the timer only through
		/// SetRefreshRateCommand.
		/// </summary>
		public int RefreshRate
		{
			get
			{
				try
				{
					return base.GetFromStore<int>(() => this.RefreshRate);
				}
				catch (Exception ex)
				{
					OKK.D(ex, this, default(int));
					throw;
				}
			}
			set
			{
				try
				{
					bool flag = base.SetToStore<int>(() => this.RefreshRate, value);
				}
				catch (Exception ex)
				{
					OKK.D(ex, this, value);
					throw;
				}
			}
		}

		public double UIHeight
		{
			get
			{
				try
				{
					return base.GetFromStore<double>(() => this.UIHeight);
				}
				catch (Exception ex)
				{
					OKK.D(ex, this, default(double));
					throw;
				}
			}
			set
			{
				try
				{
					bool flag = base.SetToStore<double>(() => this.UIHeight, value);
				}
				catch (Exception ex)
				{
					OKK.D(ex, this, value);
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
					return base.GetFromStore<int>(() => this.MOTF0);
				}
				catch (Exception ex)
				{
					OKK.D(ex, this, default(int));
					throw;
				}
			}
			set
			{
				try
				{
					bool flag = base.SetToStore<int>(() => this.MOTF0, value);
				}
				catch (Exception ex)
				{
					OKK.D(ex, this, value);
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
					return base.GetFromStore<int>(() => this.MOTF1);
				}
				catch (Exception ex)
				{
					OKK.D(ex, this, default(int));
					throw;
				}
			}
			set
			{
				try
				{
					bool flag = base.SetToStore<int>(() => this.MOTF1, value);
				}
				catch (Exception ex)
				{
					OKK.D(ex, this, value);
					throw;
				}
			}
		}

		public string XY2Status
		{
			get
			{
				try
				{
					return base.GetFromStore<string>(() => this.XY2Status);
				}
				catch (Exception ex)
				{
					OKK.D(ex, this, null);
					throw;
				}
			}
			set
			{
				try
				{
					bool flag = base.SetToStore<string>(() => this.XY2Status, value);
				}
				catch (Exception ex)
				{
					OKK.D(ex, this, value);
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
					return base.GetFromStore<string>(() => this.GSBStatus);
				}
				catch (Exception ex)
				{
					OKK.D(ex, this, null);
					throw;
				}
			}
			set
			{
				try
				{
					bool flag = base.SetToStore<string>(() => this.GSBStatus, value);
				}
				catch (Exception ex)
				{
					OKK.D(ex, this, value);
					throw;
				}
			}
		}

		public void OpenWindow()
		{
			try
			{
				this.view = new IOBitStatusView();
				this.view.DataContext = this;
				// Set before the first RefreshStatus so the first fill already lists the input
				// pins.
				this.IsInputSelected = true;
				this.RefreshStatus();
				this.refreshTimer = new System.Windows.Forms.Timer();
				// Default of 500 ms, copied to the timer on the next line.
				this.RefreshRate = 500;
				this.refreshTimer.Interval = this.RefreshRate;
				this.refreshTimer.Tick += this.OnTimerTick;
				this.refreshTimer.Start();
				this.deviceManager.DeviceStatusChanged += this.OnDeviceStatusChanged;
				this.deviceManager.DeviceListChanged += this.OnDevicesChanged;
				// Closing the window is the end of this view model: the timer and the handlers
				// above are released then.
				this.view.Closed += (sender, e) => this.Dispose();
				this.ShowView();
			}
			catch (Exception ex)
			{
				OKK.A(ex, this);
				throw;
			}
		}

		private void ShowView()
		{
			try
			{
				WindowHelper.Show(this.view);
			}
			catch (Exception ex)
			{
				OKK.A(ex, this);
				throw;
			}
		}

		private void OnTimerTick(object sender, EventArgs e)
		{
			try
			{
				this.RefreshStatus();
			}
			catch (Exception ex)
			{
				OKK.B(ex, this, sender, e);
				throw;
			}
		}

		/// <summary>
		/// When the selected device has no snapshot, the user is told once and this handler
		/// unsubscribes itself; the timer keeps running, and each tick then leaves the pin list
		/// empty.
		/// </summary>
		private void OnDevicesChanged(object sender, EventArgs e)
		{
			DeviceStatusSnapshot deviceStatusSnapshot = null;
			bool flag = false;
			try
			{
				deviceStatusSnapshot = this.deviceManager.GetDeviceStatusSnapshot(this.selectedDevice);
				flag = deviceStatusSnapshot == null;
				if (flag)
				{
					System.Windows.Forms.DialogResult dialogResult = MessageBoxUtil.ShowInfo(LocalizingResources.IOBitStatusDisplay_DeviceDisconnected);
					this.deviceManager.DeviceListChanged -= this.OnDevicesChanged;
				}
			}
			catch (Exception ex)
			{
				OKK.C(ex, this, sender, e, deviceStatusSnapshot, flag);
				throw;
			}
		}

		private void OnDeviceStatusChanged(object sender, EventArgs e)
		{
			try
			{
			}
			catch (Exception ex)
			{
				OKK.B(ex, this, sender, e);
				throw;
			}
		}

		/// <summary>
		/// Clearing happens before the snapshot is read, so a null snapshot leaves no pins while
		/// MOTF0, MOTF1, XY2Status and GSBStatus keep their last values.
		/// </summary>
		private void RefreshStatus()
		{
			DeviceStatusSnapshot deviceStatusSnapshot = null;
			bool flag = false;
			uint x = 0;
			bool isOutputSelected = false;
			DigitalIOPinsCollection digitalOutputStatus = null;
			bool isInputSelected = false;
			DigitalIOPinsCollection digitalInputStatus = null;
			try
			{
				this.DigitalIOPinCategories.Clear();
				deviceStatusSnapshot = this.deviceManager.GetDeviceStatusSnapshot(this.selectedDevice);
				flag = deviceStatusSnapshot != null;
				if (flag)
				{
					this.MOTF0 = deviceStatusSnapshot.MOTF0Position;
					this.MOTF1 = deviceStatusSnapshot.MOTF1Position;
					x = deviceStatusSnapshot.XY2Status;
					// "X2" gives uppercase hex with at least two digits: 10 becomes "0A", 300
					// becomes "12C".
					this.XY2Status = x.ToString("X2");
					x = deviceStatusSnapshot.GSBStatus;
					this.GSBStatus = x.ToString("X2");
					// Output pins are added before input pins, so categories first seen among
					// outputs come first in the list.
					isOutputSelected = this.IsOutputSelected;
					if (isOutputSelected)
					{
						digitalOutputStatus = deviceStatusSnapshot.DigitalOutputStatus;
						this.AddPins(digitalOutputStatus, PinTypeEnum.DigitalOut);
					}
					isInputSelected = this.IsInputSelected;
					if (isInputSelected)
					{
						digitalInputStatus = deviceStatusSnapshot.DigitalInputStatus;
						this.AddPins(digitalInputStatus, PinTypeEnum.DigitalIn);
					}
				}
			}
			catch (Exception ex)
			{
				OKK.G(ex, this, deviceStatusSnapshot, flag, x, isOutputSelected, digitalOutputStatus, isInputSelected, digitalInputStatus);
				throw;
			}
		}

		/// <summary>
		/// Groups pins by their Category string, creating each PropertyCategory at first sight, in
		/// pin order. For example, categories A, B, A give two groups: A with two pins and B with
		/// one.
		/// </summary>
		private void AddPins(DigitalIOPinsCollection pins, PinTypeEnum pinType)
		{
			PropertyCategory category = null;
			int i = 0;
			DigitalIOPin digitalIOPin = null;
			bool flag = false;
			bool flag2 = false;
			try
			{
				flag2 = i < pins.Count;
				while (flag2)
				{
					digitalIOPin = pins[i];
					// The search covers every category already in the list, including those made
					// for output pins, so an input and an output pin with the same category name
					// share one group.
					category = FindCategory(digitalIOPin.Category, DigitalIOPinCategories);
					flag = category == null;
					if (flag)
					{
						category = new PropertyCategory
						{
							CategoryName = digitalIOPin.Category
						};

						DigitalIOPinCategories.Add(category);
					}
					AddPin(category, digitalIOPin, pinType);
					i++;
					flag2 = i < pins.Count;
				}
			}
			catch (Exception ex)
			{
				OKK.G(ex, this, pins, pinType, category, i, digitalIOPin, flag, flag2);
				throw;
			}
		}

		/// <summary>
		/// Wraps the device pin in a HardwareIOPin bound to the service and the selected device,
		/// copying its fields and keeping the original in DigitalPin.
		/// </summary>
		private void AddPin(PropertyCategory category, DigitalIOPin pin, PinTypeEnum pinType)
		{
			HardwareIOPin hardwarePin = null;
			try
			{
				hardwarePin = new HardwareIOPin(this.deviceManager, this.selectedDevice);
				hardwarePin.PinName = pin.PinName;
				hardwarePin.PinNumber = pin.PinNumber;
				hardwarePin.Category = pin.Category;
				hardwarePin.PinValue = pin.PinValue;
				hardwarePin.PinType = pinType;
				hardwarePin.DigitalPin = pin;
				category.DigitalIOPins.Add(hardwarePin);
			}
			catch (Exception ex)
			{
				OKK.C(ex, this, category, pin, pinType, hardwarePin);
				throw;
			}
		}

		/// <summary>
		/// Linear search with ordinal, case-sensitive string.Equals that returns the first match,
		/// or null when none matches or the collection is empty; a null name matches a null
		/// CategoryName.
		/// </summary>
		private static PropertyCategory FindCategory(string name, ObservableCollection<PropertyCategory> categories)
		{
			PropertyCategory category = null;
			int i = 0;
			bool flag = false;
			bool flag2 = false;
			PropertyCategory result = null;
			try
			{
				flag2 = i < categories.Count;
				while (flag2)
				{
					flag = string.Equals(categories[i].CategoryName, name);
					if (flag)
					{
						category = categories[i];
						break;
					}
					i++;
					flag2 = i < categories.Count;
				}
				result = category;
				return result;
			}
			catch (Exception ex)
			{
				OKK.D(ex, name, categories, category, i, flag, flag2, result);
				throw;
			}
		}

		private void ApplyRefreshRate()
		{
			try
			{
				// A WinForms Timer throws ArgumentOutOfRangeException for an interval below 1, and
				// refreshTimer is null until OpenWindow has run.
				this.refreshTimer.Interval = this.RefreshRate;
			}
			catch (Exception ex)
			{
				OKK.A(ex, this);
				throw;
			}
		}

		private void CloseView()
		{
			try
			{
				// Closing raises Closed, whose handler from OpenWindow runs Dispose.
				this.view.Close();
			}
			catch (Exception ex)
			{
				OKK.A(ex, this);
				throw;
			}
		}

		/// <summary>
		/// Disposes managed resources, then suppresses finalization.
		/// </summary>
		public void Dispose()
		{
			try
			{
				this.Dispose(true);
				GC.SuppressFinalize(this);
			}
			catch (Exception ex)
			{
				OKK.A(ex, this);
				throw;
			}
		}

		/// <summary>
		/// The disposed flag makes repeat calls do nothing; the timer and the device manager
		/// handlers are released only when disposing is true.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			bool flag = false;
			bool flag2 = false;
			bool flag3 = false;
			try
			{
				flag = !this.disposed;
				if (flag)
				{
					flag2 = disposing;
					if (flag2)
					{
						this.deviceManager.DeviceStatusChanged -= this.OnDeviceStatusChanged;
						this.deviceManager.DeviceListChanged -= this.OnDevicesChanged;
						flag3 = this.refreshTimer != null;
						if (flag3)
						{
							this.refreshTimer.Dispose();
						}
					}
					// Set even when disposing is false, so a later Dispose(true) releases nothing.
					this.disposed = true;
				}
			}
			catch (Exception ex)
			{
				OKK.C(ex, this, disposing, flag, flag2, flag3);
				throw;
			}
		}

		/// <summary>
		/// Bound through SetRefreshRateCommand; applies the current RefreshRate to the running
		/// timer.
		/// </summary>
		private void OnSetRefreshRate()
		{
			try
			{
				this.ApplyRefreshRate();
			}
			catch (Exception ex)
			{
				OKK.A(ex, this);
				throw;
			}
		}

		/// <summary>
		/// Bound through CancelCommand; closing the view also ends this view model through the
		/// Closed handler.
		/// </summary>
		private void OnCancel()
		{
			try
			{
				this.CloseView();
			}
			catch (Exception ex)
			{
				OKK.A(ex, this);
				throw;
			}
		}
	}
}
