/*
 * Displays a live view of one scan device's I/O state: two position values, two status words as
 * text, and the digital input and output pins grouped by category. OpenWindow binds the window to
 * this object, fills it once, then starts a Windows Forms timer whose ticks rebuild everything
 * from a fresh device status snapshot. The pin list is rebuilt from scratch each tick, so it holds
 * only the latest snapshot. Closing the window calls Dispose, which stops the timer and detaches
 * the service handlers that OpenWindow attached.
 */
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Windows;
using System.Windows.Threading;
using ScanMasterDesigner.Framework.Extensions;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice;

namespace A{
	/// <summary>
	/// Each property and method passes any exception to HYK along with its arguments and locals,
	/// then rethrows it unchanged, so callers still see the failure.
	/// </summary>
	internal class IOStatusWindowViewModel : PropertyStoreViewModelBase, IDisposable{
		private ScanDeviceTrackingService deviceService;
		/// <summary>
		/// Taken from the service once in the constructor, so a later change of the service's
		/// selected device does not affect this window.
		/// </summary>
		private ScanningDevice device;
		private System.Windows.Forms.Timer refreshTimer;
		private IOBitStatusView view;
		private float refreshRateMinimumValue;
		private bool disposed;

		/// <summary>
		/// Adds a status category to what the service collects, waits deviceService.A milliseconds,
		/// and only then reads the selected device.
		/// </summary>
		public IOStatusWindowViewModel(ScanDeviceTrackingService deviceService){
			refreshRateMinimumValue = IXK.sj(308);
			this.deviceService = deviceService;
			// A bitwise OR keeps every category already enabled and only adds the one from
			// IXK.A(312).
			deviceService.EnabledStatusCategories = (DeviceStatusCategories)((int)deviceService.EnabledStatusCategories | IXK.A(312));
			Thread.Sleep(deviceService.A);
			device = deviceService.SelectedDevice;
			DigitalIOPinCategories = new ObservableCollection<HUK>();
			// The window height is a fraction of the desktop work area, scaled by the factor from
			// IXK.sk(316).
			UIHeight = SystemParameters.WorkArea.Size.Height * IXK.sk(316);
		}

		/// <summary>
		/// A new command object is built on every read; it applies RefreshRate to the running
		/// timer.
		/// </summary>
		public DelegateCommand SetRefreshRateCommand{
			get{
				try{
					return new DelegateCommand(SetRefreshRate);

				}catch(Exception ex){
					HYK.A(ex, this);
					throw;
				}
			}
		}

		public DelegateCommand CancelCommand{
			get{
				try{
					return new DelegateCommand(Cancel);

				}catch(Exception ex){
					HYK.A(ex, this);
					throw;
				}
			}
		}

		/// <summary>
		/// Each top-level entry groups the pins that share one category name; it is cleared and
		/// refilled on every status update.
		/// </summary>
		public ObservableCollection<HUK> DigitalIOPinCategories{
			get{
				try{
					return GetFromStore(() => DigitalIOPinCategories);

				}catch(Exception ex){
					HYK.A(ex, this);
					throw;
				}
			}
			set{
				try{
					SetToStore(() => DigitalIOPinCategories, value);

				}catch(Exception ex){
					HYK.D(ex, this, value);
					throw;
				}
			}
		}

		public bool IsInputSelected{
			get{
				try{
					return GetFromStore(() => IsInputSelected);

				}catch(Exception ex){
					HYK.A(ex, this);
					throw;
				}
			}
			set{
				try{
					SetToStore(() => IsInputSelected, value);

				}catch(Exception ex){
					HYK.D(ex, this, value);
					throw;
				}
			}
		}

		public bool IsOutputSelected{
			get{
				try{
					return GetFromStore(() => IsOutputSelected);

				}catch(Exception ex){
					HYK.A(ex, this);
					throw;
				}
			}
			set{
				try{
					SetToStore(() => IsOutputSelected, value);

				}catch(Exception ex){
					HYK.D(ex, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// Unlike the other bound values, this one lives in a plain field and not in the property
		/// store.
		/// </summary>
		public float RefreshRateMinimumValue{
			get{
				try{
					return refreshRateMinimumValue;

				}catch(Exception ex){
					HYK.A(ex, this);
					throw;
				}
			}
			set{
				try{
					refreshRateMinimumValue = value;

				}catch(Exception ex){
					HYK.D(ex, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// Editing this value has no effect on the timer until SetRefreshRateCommand runs.
		/// </summary>
		public int RefreshRate{
			get{
				try{
					return GetFromStore(() => RefreshRate);

				}catch(Exception ex){
					HYK.A(ex, this);
					throw;
				}
			}
			set{
				try{
					SetToStore(() => RefreshRate, value);

				}catch(Exception ex){
					HYK.D(ex, this, value);
					throw;
				}
			}
		}

		public double UIHeight{
			get{
				try{
					return GetFromStore(() => UIHeight);

				}catch(Exception ex){
					HYK.A(ex, this);
					throw;
				}
			}
			set{
				try{
					SetToStore(() => UIHeight, value);

				}catch(Exception ex){
					HYK.D(ex, this, value);
					throw;
				}
			}
		}

		public int MOTF0{
			get{
				try{
					return GetFromStore(() => MOTF0);

				}catch(Exception ex){
					HYK.A(ex, this);
					throw;
				}
			}
			set{
				try{
					SetToStore(() => MOTF0, value);

				}catch(Exception ex){
					HYK.D(ex, this, value);
					throw;
				}
			}
		}

		public int MOTF1{
			get{
				try{
					return GetFromStore(() => MOTF1);

				}catch(Exception ex){
					HYK.A(ex, this);
					throw;
				}
			}
			set{
				try{
					SetToStore(() => MOTF1, value);

				}catch(Exception ex){
					HYK.D(ex, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// Holds the raw status word from the last snapshot, formatted with the format string from
		/// HXK.A(1857).
		/// </summary>
		public string XY2Status{
			get{
				try{
					return GetFromStore(() => XY2Status);

				}catch(Exception ex){
					HYK.A(ex, this);
					throw;
				}
			}
			set{
				try{
					SetToStore(() => XY2Status, value);

				}catch(Exception ex){
					HYK.D(ex, this, value);
					throw;
				}
			}
		}

		public string GSBStatus{
			get{
				try{
					return GetFromStore(() => GSBStatus);

				}catch(Exception ex){
					HYK.A(ex, this);
					throw;
				}
			}
			set{
				try{
					SetToStore(() => GSBStatus, value);

				}catch(Exception ex){
					HYK.D(ex, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// The order matters: the view is bound before the first UpdateStatus so the bindings pick
		/// up the initial values. The status is filled once before the timer starts, so the window
		/// has content before the first tick.
		/// </summary>
		public void OpenWindow(){
			try{
				view = new IOBitStatusView();
				view.DataContext = this;
				IsInputSelected = IXK.A(264) != 0;
				UpdateStatus();
				refreshTimer = new System.Windows.Forms.Timer();
				// RefreshRate is set first and then copied to Interval, so the bound field and the
				// timer start with the same value.
				RefreshRate = IXK.A(268);
				refreshTimer.Interval = RefreshRate;
				refreshTimer.Tick += OnTimerTick;
				refreshTimer.Start();
				// Handlers are attached after the first update; Dispose removes both.
				deviceService.DeviceStatusChanged += OnDeviceStatusChanged;
				deviceService.A += OnDeviceConnectionChanged;
				// Closing the window ends this view model, so the timer and handlers are released.
				view.Closed += (sender, e) => Dispose();
				ShowView();

			}catch(Exception ex){
				HYK.A(ex, this);
				throw;
			}
		}

		private void ShowView(){
			try{
				WindowHelper.Show(view);

			}catch(Exception ex){
				HYK.A(ex, this);
				throw;
			}
		}

		/// <summary>
		/// A Windows Forms timer raises Tick on the UI thread, so the bound collections are changed
		/// on the thread that owns the window.
		/// </summary>
		private void OnTimerTick(object sender, EventArgs e){
			try{
				UpdateStatus();

			}catch(Exception ex){
				HYK.B(ex, this, sender, e);
				throw;
			}
		}

		/// <summary>
		/// A null snapshot for the stored device counts as a disconnect. The handler detaches
		/// itself so the message appears once, while the timer keeps calling UpdateStatus.
		/// </summary>
		private void OnDeviceConnectionChanged(object sender, EventArgs e){
			try{
				if(deviceService.GetDeviceStatusSnapshot(device) == null){
					MessageBoxUtil.ShowInfo(LocalizingResources.IOBitStatusDisplay_DeviceDisconnected);
					deviceService.A -= OnDeviceConnectionChanged;
				}

			}catch(Exception ex){
				HYK.B(ex, this, sender, e);
				throw;
			}
		}

		private void OnDeviceStatusChanged(object sender, EventArgs e){
			try{

			}catch(Exception ex){
				HYK.B(ex, this, sender, e);
				throw;
			}
		}

		/// <summary>
		/// The category list is cleared before the snapshot is read, so a null snapshot leaves the
		/// window with no pins. The position and status fields keep their earlier values.
		/// </summary>
		private void UpdateStatus(){
            DeviceStatusSnapshot snapshot = default;
            uint statusWord = default;
            DigitalIOPinsCollection outputPins = default, inputPins = default;
            try{
				DigitalIOPinCategories.Clear();
				snapshot = deviceService.GetDeviceStatusSnapshot(device);
				if(snapshot != null){
					MOTF0 = snapshot.MOTF0Position;
					MOTF1 = snapshot.MOTF1Position;
					statusWord = snapshot.XY2Status;
					// The same local holds the XY2 word and then the GSB word, one after the
					// other.
					XY2Status = statusWord.ToString(HXK.A(1857));
					statusWord = snapshot.GSBStatus;
					GSBStatus = statusWord.ToString(HXK.A(1857));
					// Output pins go in before input pins. A category name found in both lists
					// gets one shared entry that holds pins of both types.
					if(IsOutputSelected){
						outputPins = snapshot.DigitalOutputStatus;
						AddPins(outputPins, (KUK)IXK.A(272));
					}
					if(IsInputSelected){
						inputPins = snapshot.DigitalInputStatus;
						AddPins(inputPins, (KUK)IXK.A(276));
					}
				}

			} catch(Exception ex){
				HYK.C(ex, this, snapshot, statusWord, outputPins, inputPins);
                throw;
			}
		}

		/// <summary>
		/// Groups pins under categories in order of first appearance. For example, if the loop
		/// visits pins in categories Laser, Laser and Safety, it creates two entries, and Laser
		/// holds two pins.
		/// </summary>
		private void AddPins(DigitalIOPinsCollection pins, KUK pinType){
            HUK category = default;
            int index = default;
            DigitalIOPin pin = default;
            try{
				category = null;
				index = IXK.A(280);
				while(index < pins.Count){
					pin = pins[index];
					// The search runs over every category added so far in this update, including
					// those from the other pin type.
					category = FindCategory(pin.Category, DigitalIOPinCategories);
					if(category == null){
						category = new HUK();
						category.CategoryName = pin.Category;
						DigitalIOPinCategories.Add(category);
					}
					AddPin(category, pin, pinType);
					index += IXK.A(284);
				}

			}catch(Exception ex){
				HYK.F(ex, this, pins, pinType, category, index, pin);
                throw;
			}
		}

		/// <summary>
		/// Copies the pin's fields to the view model and keeps the pin itself, tagged with the
		/// input or output type it was listed under.
		/// </summary>
		private void AddPin(HUK category, DigitalIOPin pin, KUK pinType){
            DigitalPinViewModel pinViewModel = default;
            try{
				// A fresh view model per pin per tick, so any state held in DigitalPinViewModel does not survive a
				// refresh.
				pinViewModel = new DigitalPinViewModel(deviceService, device);
				pinViewModel.PinName = pin.PinName;
				pinViewModel.PinNumber = pin.PinNumber;
				pinViewModel.Category = pin.Category;
				pinViewModel.PinValue = pin.PinValue;
				pinViewModel.PinType = pinType;
				pinViewModel.DigitalPin = pin;
				category.DigitalIOPins.Add(pinViewModel);

			}catch(Exception ex){
				HYK.C(ex, this, category, pin, pinType, pinViewModel);
                throw;
			}
		}

		/// <summary>
		/// Linear search that returns the first entry whose name matches, or null when none does.
		/// </summary>
		private static HUK FindCategory(string categoryName, ObservableCollection<HUK> categories){
            HUK found = default;
            int index = default;
            try{
				found = null;
				index = IXK.A(288);
				while(index < categories.Count){
					// string.Equals on two strings compares them ordinally and is case-sensitive,
					// so names that differ only in case stay separate categories.
					if(string.Equals(categories[index].CategoryName, categoryName)){
						found = categories[index];
						break;
					}
					index += IXK.A(292);
				}
				return found;

			}catch(Exception ex){
				HYK.E(ex, categoryName, categories, found, index);
                throw;
			}
		}

		private void ApplyRefreshRate(){
			try{
				// A Windows Forms Timer throws ArgumentOutOfRangeException when Interval is set
				// below 1.
				refreshTimer.Interval = RefreshRate;

			}catch(Exception ex){
				HYK.A(ex, this);
				throw;
			}
		}

		private void CloseView(){
			try{
				// Requires OpenWindow to have run, since view is assigned only there.
				view.Close();

			}catch(Exception ex){
				HYK.A(ex, this);
				throw;
			}
		}

		/// <summary>
		/// Also runs from the window's Closed handler, so closing the window and a separate Dispose
		/// call can both arrive here.
		/// </summary>
		public void Dispose(){
			try{
				Dispose(IXK.A(296) != 0);
				GC.SuppressFinalize(this);

			}catch(Exception ex){
				HYK.A(ex, this);
				throw;
			}
		}

		protected virtual void Dispose(bool disposing){
			try{
				// Once the flag is set, later calls do nothing. The timer is released and the
				// service handlers are removed.
				if(!disposed){
					if(disposing){
						if(refreshTimer != null){
							refreshTimer.Dispose();
						}
						deviceService.DeviceStatusChanged -= OnDeviceStatusChanged;
						deviceService.A -= OnDeviceConnectionChanged;
					}
					disposed = IXK.A(300) != 0;
				}

			}catch(Exception ex){
				HYK.D(ex, this, disposing);
				throw;
			}
		}

		private void SetRefreshRate(){
			try{
				ApplyRefreshRate();

			}catch(Exception ex){
				HYK.A(ex, this);
				throw;
			}
		}

		/// <summary>
		/// Closing the view raises Closed, which disposes this view model.
		/// </summary>
		private void Cancel(){
			try{
				CloseView();

			}catch(Exception ex){
				HYK.A(ex, this);
				throw;
			}
		}
	}
}
