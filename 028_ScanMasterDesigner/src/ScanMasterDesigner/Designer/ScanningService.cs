/*
 * Keeps the designer's view of scan devices in step with a ScanDeviceManager: a lock-guarded list
 * of detected devices, the selected device that all commands act on, and a table recording which
 * project editor has acquired which device under a random key. The constructor only creates empty
 * collections, and Initialize must run to create the manager, hook its events, load configuration
 * and hardware, and start one auto-connect thread per preference entry. Manager events drive the
 * state: a list change rebuilds the detected list, refreshes each device's status, drops
 * acquisitions for devices whose status leaves NotConnected or Connecting, restores a selection
 * and raises this service's events. Connecting and loading configuration run on their own threads
 * and report known failures in message boxes. Every method and accessor passes any exception and
 * its locals to HYK.A and rethrows it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Threading;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework;
using ScanMasterDesigner;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Resources;
using A;

namespace ScanMasterDesigner.Designer;

internal class ScanningService : ScanMasterDesigner.Framework.IScanningService
{
	/// <summary>
	/// Set by the constructor and replaced by Initialize. It supplies the preferences read for
	/// auto-connect entries and the default selection, and is handed to the explorer view and the
	/// auto-save manager.
	/// </summary>
	private IApplicationService _applicationService;

	/// <summary>
	/// Null until Initialize runs InitializeDeviceManager. StartAutoConnect and Close check for
	/// null, but the pass-through members do not, so they need Initialize to have run first.
	/// </summary>
	private ScanDeviceManager _deviceManager;

	/// <summary>
	/// Devices kept in the order they were first seen. Every read and write goes through its
	/// ICollection.SyncRoot lock, and only UpdateDetectedDevices adds or removes entries.
	/// </summary>
	private List<ScanningDevice> _detectedDevices;

	/// <summary>
	/// Maps each acquired ScanningDevice object to its DeviceLockInfo, which holds the key and the
	/// owning editor. It is guarded by its own SyncRoot, and AcquireScanningDevice keeps each
	/// device in it at most once.
	/// </summary>
	private Hashtable _acquiredDevices;

	/// <summary>
	/// Default selection read from preferences in Initialize. RestoreSelectedDevice falls back to
	/// it, matching by unique name, only when nothing else is selected.
	/// </summary>
	private ScanningDeviceAutoConnectInfo _defaultSelectedDevice;

	/// <summary>
	/// Target of all the ...SelectedDevice commands. When it is null they do nothing, except
	/// ConnectSelectedDevice, which shows a message.
	/// </summary>
	private ScanningDevice _selectedDevice;

	/// <summary>
	/// Set by CreateDeviceExplorerView. RestoreSelectedDevice tolerates null here, but
	/// SelectAcquiredScanningDevice needs it set.
	/// </summary>
	private DeviceExplorerViewModel _deviceExplorerView;

	/// <summary>
	/// Raised with the selected device as sender, not this service, and invoked without a null
	/// check. A handler must therefore be attached before SelectDevice, RestoreSelectedDevice or
	/// SelectAcquiredScanningDevice raise it.
	/// </summary>
	private EventHandler _deviceSelectionChanged;

	/// <summary>
	/// Null-checked before raising. It fires after a status refresh of a known device and after
	/// each device list update.
	/// </summary>
	private EventHandler _deviceStatusChanged;

	/// <summary>
	/// Raised only when UpdateDetectedDevices adds or removes an entry, not when only names or
	/// status change.
	/// </summary>
	private EventHandler _deviceListChanged;

	public ScanningDevice SelectedDevice
	{
		get
		{
			try
			{
				return _selectedDevice;
			}
			catch (Exception ex)
			{
				HYK.A(ex, this);
				throw;
			}
		}
	}

	/// <summary>
	/// Passes straight through to the manager, so Initialize must have run.
	/// </summary>
	public string[] DeviceClasses
	{
		get
		{
			try
			{
				return _deviceManager.DeviceClasses;
			}
			catch (Exception ex)
			{
				HYK.A(ex, this);
				throw;
			}
		}
	}

	/// <summary>
	/// Reads and writes go straight to the manager. InitializeDeviceManager ORs nine categories on
	/// top of whatever is already enabled.
	/// </summary>
	public DeviceStatusCategories EnabledStatusCategories
	{
		get
		{
			try
			{
				return _deviceManager.EnabledStatusCategories;
			}
			catch (Exception ex)
			{
				HYK.A(ex, this);
				throw;
			}
		}
		set
		{
			try
			{
				_deviceManager.EnabledStatusCategories = value;
			}
			catch (Exception ex)
			{
				HYK.A(ex, this, value);
				throw;
			}
		}
	}

	public int StatusRefreshInterval
	{
		get
		{
			try
			{
				return _deviceManager.StatusRefreshInterval;
			}
			catch (Exception ex)
			{
				HYK.A(ex, this);
				throw;
			}
		}
	}

	/// <summary>
	/// Only sets up empty collections. _deviceManager is still null at this point, so this
	/// StartAutoConnect call starts nothing; the threads start when Initialize calls it again.
	/// </summary>
	public ScanningService(IApplicationService applicationService)
	{
		_applicationService = applicationService;
		_detectedDevices = new List<ScanningDevice>();
		_acquiredDevices = new Hashtable();
		StartAutoConnect();
	}

	private void InitializeDeviceManager()
	{
		ConfigurationLoadingException ex = null;
		try
		{
			_deviceManager = new ScanDeviceManager();
			// Handlers are attached before configuration and hardware load, so events raised while
			// loading already reach this service.
			_deviceManager.DeviceListChanged += new EventHandler(OnDeviceListChanged);
			_deviceManager.ScanDeviceGatewayFailed += OnScanDeviceGatewayFailed;
			_deviceManager.DeviceStatusChanged += OnDeviceStatusChanged;
			_deviceManager.DeviceInterlockTriggered += OnDeviceInterlockTriggered;
			ScanDeviceManager obj = _deviceManager;
			// The OR keeps any categories the manager already enables and adds these nine.
			obj.EnabledStatusCategories |= (DeviceStatusCategories.System | DeviceStatusCategories.Controller | DeviceStatusCategories.ScannerProperties | DeviceStatusCategories.CircuitSenses | DeviceStatusCategories.SensesExceptCircuit | DeviceStatusCategories.ScannerDiscreteIO | DeviceStatusCategories.ScannerGeneralStatus | DeviceStatusCategories.DistortionDataStatus | DeviceStatusCategories.DeviceFailureSenses);
			try
			{
				// Both calls share one try, so a failing LoadConfiguration skips
				// InitializeHardware. Either known exception is shown to the user, and
				// initialization carries on instead of failing.
				_deviceManager.LoadConfiguration();
				_deviceManager.InitializeHardware();
			}
			catch (ConfigurationLoadingException ex3)
			{
				ex = ex3;
				MessageBoxUtil.ShowError(LocalizingResources.ScanningService_FailedToLoadConfiguration, ex.Message);
			}
			catch (ScanDeviceGatewayLoadingException ex4)
			{
				MessageBoxUtil.ShowError(ex4.Message);
			}
			// Invokes a static non-public method of the manager's type by reflection, with no
			// arguments. It runs even after a reported loading failure. If the method is absent,
			// GetMethod returns null and the Invoke call throws into the outer catch.
			_deviceManager.GetType().GetMethod("ScanMasterDesignerPresence", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[0]);
		}
		catch (Exception ex5)
		{
			HYK.A(ex5, this, ex);
			throw;
		}
	}

	/// <summary>
	/// Runs on the thread ConnectDevice starts, which is why the name arrives as object. A
	/// non-string value makes the cast throw InvalidCastException into the outer catch.
	/// </summary>
	private void ConnectToDevice(object uniqueName)
	{
		string text = null;
		MessageBoxOptions messageBoxOptions = default(MessageBoxOptions);
		DeviceCommunicationFailureException ex = null;
		DeviceFailureException ex2 = null;
		try
		{
			text = (string)uniqueName;
			// Right-to-left UI cultures get right-aligned message boxes; the same test comes
			// before every message box in this class.
			messageBoxOptions = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign : default(MessageBoxOptions);
			try
			{
				// The four known connection failures each end in a message box and a normal
				// return. Any other exception is rethrown on this worker thread.
				_deviceManager.Connect(text);
			}
			catch (DeviceNotFoundException)
			{
				MessageBox.Show(LocalizingResources.ErrorMsg_Mainframe_DeviceUnavaialable, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, messageBoxOptions);
			}
			catch (DeviceAlreadyInUseException)
			{
				MessageBox.Show(LocalizingResources.ErrorMsg_Mainframe_DeviceAlreadyInUse, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, messageBoxOptions);
			}
			catch (DeviceCommunicationFailureException ex3)
			{
				ex = ex3;
				MessageBox.Show(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_Mainframe_CommunicationFailed, ex.DeviceMessage), ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, messageBoxOptions);
			}
			catch (DeviceFailureException ex4)
			{
				ex2 = ex4;
				MessageBox.Show(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_Mainframe_ConnectionFailed, ex2.DeviceMessage), ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, messageBoxOptions);
			}
		}
		catch (Exception ex5)
		{
			HYK.A(ex5, this, uniqueName, text, messageBoxOptions, ex, ex2);
			throw;
		}
	}

	/// <summary>
	/// Runs on the worker thread started by LoadConfigurationFromSelectedDevice and reads
	/// _selectedDevice only when it runs. A selection change in between changes which device is
	/// loaded, and a null selection at that point throws into the outer catch.
	/// </summary>
	private void LoadConfigurationFromDevice()
	{
		MessageBoxOptions messageBoxOptions = default(MessageBoxOptions);
		ConfigurationLoadingException ex = null;
		try
		{
			messageBoxOptions = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign : default(MessageBoxOptions);
			try
			{
				_deviceManager.LoadConfigurationDataFromScanDevice(_selectedDevice.DeviceUniqueName);
			}
			catch (ConfigurationLoadingException ex3)
			{
				ex = ex3;
				MessageBox.Show(string.Format(CultureInfo.CurrentCulture, ex.Message), ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, messageBoxOptions);
			}
		}
		catch (Exception ex4)
		{
			HYK.A(ex4, this, messageBoxOptions, ex);
			throw;
		}
	}

	/// <summary>
	/// Brings _detectedDevices in line with the manager's list in two passes under the list lock.
	/// Example: manager [A, B], list [B, C]. Pass one refreshes B and appends A, giving [B, C, A].
	/// Pass two walks from index 2 down, keeps A, removes C and keeps B, giving [B, A], and
	/// DeviceListChanged fires once.
	/// </summary>
	private void UpdateDetectedDevices()
	{
		string[] array = null;
		bool flag = false;
		object syncRoot = null;
		bool lockTaken = false;
		string[] array2 = null;
		int num = 0;
		string text = null;
		bool flag2 = false;
		int num2 = 0;
		ScanningDevice scanningDevice = null;
		ScanningDevice scanningDevice2 = null;
		int num3 = 0;
		ScanningDevice scanningDevice3 = null;
		bool flag3 = false;
		string text2 = null;
		try
		{
			// Taken once, outside the lock. Both passes compare against this one snapshot even if
			// the manager's list changes meanwhile.
			array = _deviceManager.GetDeviceList();
			flag = false;
			syncRoot = ((ICollection)_detectedDevices).SyncRoot;
			lockTaken = false;
			try
			{
				Monitor.Enter(syncRoot, ref lockTaken);
				array2 = array;
				num = 0;
				while (num < array2.Length)
				{
					text = array2[num];
					flag2 = false;
					num2 = 0;
					while (num2 < _detectedDevices.Count)
					{
						scanningDevice = _detectedDevices[num2];
						if (scanningDevice.DeviceUniqueName == text)
						{
							// A known device gets its friendly name and status refreshed, but this
							// does not set the change flag.
							scanningDevice.DeviceFriendlyName = _deviceManager.GetDeviceFriendlyName(text);
							UpdateDeviceStatus(scanningDevice);
							flag2 = true;
							break;
						}
						num2++;
					}
					if (!flag2)
					{
						scanningDevice2 = new ScanningDevice(text, _deviceManager.GetDeviceFriendlyName(text));
						_detectedDevices.Add(scanningDevice2);
						UpdateDeviceStatus(scanningDevice2);
						flag = true;
					}
					num++;
				}
				// Walks backwards so that RemoveAt never shifts an index the loop has yet to
				// visit.
				num3 = _detectedDevices.Count - 1;
				while (num3 >= 0)
				{
					scanningDevice3 = _detectedDevices[num3];
					flag3 = false;
					array2 = array;
					num = 0;
					while (num < array2.Length)
					{
						text2 = array2[num];
						if (scanningDevice3.DeviceUniqueName == text2)
						{
							flag3 = true;
							break;
						}
						num++;
					}
					if (!flag3)
					{
						// A removed device that was selected is deselected first. That raises
						// DeviceSelectionChanged while this thread still holds the list lock.
						if (SelectedDevice == _detectedDevices[num3])
						{
							SelectDevice(null);
						}
						_detectedDevices.RemoveAt(num3);
						flag = true;
					}
					num3--;
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(syncRoot);
				}
			}
			// Raised after the lock is released, and only if some entry was added or removed.
			if (flag && _deviceListChanged != null)
			{
				_deviceListChanged(this, EventArgs.Empty);
			}
		}
		catch (Exception ex)
		{
			HYK.A(ex, this, array, flag, syncRoot, lockTaken, array2, num, text, flag2, num2, scanningDevice, scanningDevice2, num3, scanningDevice3, flag3, text2);
			throw;
		}
	}

	/// <summary>
	/// Status reports for names not in _detectedDevices are dropped without raising any event.
	/// </summary>
	private void OnDeviceStatusChanged(object sender, DeviceStatusChangedEventArgs e)
	{
		ScanningDevice scanningDevice = null;
		try
		{
			scanningDevice = FindDevice(e.DeviceUniqueName);
			if (scanningDevice != null)
			{
				scanningDevice.DeviceFriendlyName = _deviceManager.GetDeviceFriendlyName(e.DeviceUniqueName);
				UpdateDeviceStatus(scanningDevice);
				if (_deviceStatusChanged != null)
				{
					_deviceStatusChanged(this, EventArgs.Empty);
				}
			}
		}
		catch (Exception ex)
		{
			HYK.A(ex, this, sender, e, scanningDevice);
			throw;
		}
	}

	/// <summary>
	/// Copies the manager's snapshot onto the device. A null snapshot leaves the device as it was,
	/// but the command re-query is still posted.
	/// </summary>
	private void UpdateDeviceStatus(ScanningDevice device)
	{
		DeviceStatusSnapshot deviceStatusSnapshot = null;
		try
		{
			deviceStatusSnapshot = _deviceManager.GetDeviceStatusSnapshot(device.DeviceUniqueName);
			if (deviceStatusSnapshot != null)
			{
				device.ConnectionStatus = deviceStatusSnapshot.ConnectionStatus;
				device.ScanningStatus = deviceStatusSnapshot.ScanningStatus;
				device.IsReachable = deviceStatusSnapshot.IsReachable;
				// Any connection status other than NotConnected or Connecting removes the device
				// from _acquiredDevices. Callers may already hold the detected-list lock here, so
				// the acquired table's lock is always taken second, matching
				// SelectAcquiredScanningDevice.
				if (device.ConnectionStatus != ConnectionStatus.NotConnected && device.ConnectionStatus != ConnectionStatus.Connecting)
				{
					ReleaseDevice(device);
				}
			}
			// Posted to the main thread through DispatcherHelper, so WPF re-evaluates command
			// availability there whatever thread reported the status. The post does not wait for
			// it to run.
			DispatcherHelper.BeginInvokeOnMain(new Action(delegate
			{
				try
				{
					CommandManager.InvalidateRequerySuggested();
				}
				catch (Exception ex)
				{
					HYK.A(ex, this);
					throw;
				}
			}), DispatcherPriority.Normal);
		}
		catch (Exception ex)
		{
			HYK.A(ex, this, device, deviceStatusSnapshot);
			throw;
		}
	}

	/// <summary>
	/// Builds a three-line message: the interlock name, then the device's friendly name with a
	/// trailing period, then the event's message or, when that is null or empty, a default text.
	/// </summary>
	private void OnDeviceInterlockTriggered(object sender, DeviceInterlockEventArgs e)
	{
		MessageBoxOptions messageBoxOptions = default(MessageBoxOptions);
		StringBuilder stringBuilder = null;
		try
		{
			messageBoxOptions = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign : default(MessageBoxOptions);
			stringBuilder = new StringBuilder();
			stringBuilder.AppendLine(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ScanningService_ErrorMsg_InterlockNameForInterlock + e.InterlockName));
			stringBuilder.AppendLine(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ScanningService_ErrorMsg_InterlockDeviceForInterlock + _deviceManager.GetDeviceFriendlyName(e.DeviceUniqueName) + '.'));
			if (!string.IsNullOrEmpty(e.Message))
			{
				stringBuilder.AppendLine(e.Message);
			}
			else
			{
				stringBuilder.AppendLine(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ScanningService_DeviceInterlockTriggeredMessage));
			}
			MessageBox.Show(string.Format(CultureInfo.CurrentCulture, stringBuilder.ToString()), ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, messageBoxOptions);
			// Runs only after MessageBox.Show returns, so the interlock stays set until the user
			// dismisses the box.
			_deviceManager.ClearInterlock(e.DeviceUniqueName, e.InterlockName);
		}
		catch (Exception ex)
		{
			HYK.A(ex, this, sender, e, messageBoxOptions, stringBuilder);
			throw;
		}
	}

	/// <summary>
	/// Linear search under the list lock; returning from inside the try still releases the lock in
	/// finally. Returns null when no entry matches.
	/// </summary>
	private ScanningDevice FindDevice(string uniqueName)
	{
		object syncRoot = null;
		bool lockTaken = false;
		int num = 0;
		ScanningDevice result = null;
		try
		{
			syncRoot = ((ICollection)_detectedDevices).SyncRoot;
			lockTaken = false;
			try
			{
				Monitor.Enter(syncRoot, ref lockTaken);
				for (num = 0; num < _detectedDevices.Count; num++)
				{
					if (uniqueName == _detectedDevices[num].DeviceUniqueName)
					{
						result = _detectedDevices[num];
						return result;
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(syncRoot);
				}
			}
			return null;
		}
		catch (Exception ex)
		{
			HYK.A(ex, this, uniqueName, syncRoot, lockTaken, num, result);
			throw;
		}
	}

	/// <summary>
	/// Shows the manager's gateway failure text as it is; no state changes here.
	/// </summary>
	private void OnScanDeviceGatewayFailed(object sender, ScanDeviceGatewayFailedEventArgs e)
	{
		MessageBoxOptions messageBoxOptions = default(MessageBoxOptions);
		try
		{
			messageBoxOptions = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign : default(MessageBoxOptions);
			MessageBox.Show(e.Message, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, messageBoxOptions);
		}
		catch (Exception ex)
		{
			HYK.A(ex, this, sender, e, messageBoxOptions);
			throw;
		}
	}

	/// <summary>
	/// Order matters: the list is rebuilt first so that status listeners and RestoreSelectedDevice
	/// see current entries, and command availability is re-queried last.
	/// </summary>
	private void OnDeviceListChanged(object sender, EventArgs e)
	{
		try
		{
			UpdateDetectedDevices();
			if (_deviceStatusChanged != null)
			{
				_deviceStatusChanged(this, EventArgs.Empty);
			}
			RestoreSelectedDevice();
			CommandManager.InvalidateRequerySuggested();
		}
		catch (Exception ex)
		{
			HYK.A(ex, this, sender, e);
			throw;
		}
	}

	/// <summary>
	/// Starts one background thread per auto-connect entry. If the device manager is not created
	/// yet or the preference list is null, nothing starts. Because the threads are background
	/// threads, they do not keep the process alive.
	/// </summary>
	private void StartAutoConnect()
	{
		IEnumerator<ScanningDeviceAutoConnectInfo> enumerator = null;
		ScanningDeviceAutoConnectInfo current = null;
		try
		{
			if (_deviceManager != null && _applicationService.ApplicationPreference.AutoConnectDeviceList != null)
			{
				enumerator = _applicationService.ApplicationPreference.AutoConnectDeviceList.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						current = enumerator.Current;
						// Each entry gets its own thread, so one device's retry wait does not hold
						// up another's.
						new Thread(AutoConnect)
						{
							Name = NonLocalizingResources.ThreadName_ScanningDevice_StartAutoConnectThread,
							IsBackground = true
						}.Start(current);
					}
				}
				finally
				{
					if (enumerator != null)
					{
						enumerator.Dispose();
					}
				}
			}
		}
		catch (Exception ex)
		{
			HYK.A(ex, this, enumerator, current);
			throw;
		}
	}

	/// <summary>
	/// Polls for up to RetryTimeout seconds. Each round checks whether the device is listed and, if
	/// its status is Connecting, starts a connection and checks the status every 200 ms up to ten
	/// times. A round ends with a 2 s sleep. NotConnected or Connected at the top of a round, or
	/// NotConnected or Connecting after a connect, end the thread without a message.
	/// </summary>
	private void AutoConnect(object state)
	{
		DateTime now = default(DateTime);
		ScanningDeviceAutoConnectInfo scanningDeviceAutoConnectInfo = null;
		DeviceStatusSnapshot deviceStatusSnapshot = null;
		int num = 0;
		TimeSpan timeSpan = default(TimeSpan);
		try
		{
			now = DateTime.Now;
			// A state that is not a ScanningDeviceAutoConnectInfo becomes null here, and the
			// RetryTimeout read below then throws into the catch.
			scanningDeviceAutoConnectInfo = state as ScanningDeviceAutoConnectInfo;
			deviceStatusSnapshot = null;
			timeSpan = DateTime.Now - now;
			// Example: with RetryTimeout 10 and the device never listed, rounds start at about 0,
			// 2, 4, 6 and 8 s, and the loop exits once more than 10 s have passed. A RetryTimeout
			// of zero or less skips the loop and leaves the snapshot null.
			while (timeSpan.TotalSeconds < scanningDeviceAutoConnectInfo.RetryTimeout)
			{
				if (_deviceManager.GetDeviceList().Contains(scanningDeviceAutoConnectInfo.UniqueName))
				{
					deviceStatusSnapshot = _deviceManager.GetDeviceStatusSnapshot(scanningDeviceAutoConnectInfo.UniqueName);
					if (deviceStatusSnapshot != null)
					{
						if (deviceStatusSnapshot.ConnectionStatus == ConnectionStatus.Connecting)
						{
							// ConnectDevice starts yet another thread, so this thread only sees
							// the outcome through later snapshots.
							ConnectDevice(scanningDeviceAutoConnectInfo.UniqueName);
							for (num = 0; num < 10; num++)
							{
								Thread.Sleep(200);
								deviceStatusSnapshot = _deviceManager.GetDeviceStatusSnapshot(scanningDeviceAutoConnectInfo.UniqueName);
								if (deviceStatusSnapshot != null && (deviceStatusSnapshot.ConnectionStatus == ConnectionStatus.NotConnected || deviceStatusSnapshot.ConnectionStatus == ConnectionStatus.Connecting))
								{
									return;
								}
							}
						}
						else if (deviceStatusSnapshot.ConnectionStatus == ConnectionStatus.NotConnected || deviceStatusSnapshot.ConnectionStatus == ConnectionStatus.Connected)
						{
							return;
						}
					}
				}
				Thread.Sleep(2000);
				timeSpan = DateTime.Now - now;
			}
			// The warning depends on the final state: the device not listed, the last snapshot
			// still Connecting, or otherwise a general failure. With a null snapshot, as after a
			// skipped loop, a listed device gets the general text.
			if (scanningDeviceAutoConnectInfo.NotifyOnFailure)
			{
				if (!_deviceManager.GetDeviceList().Contains(scanningDeviceAutoConnectInfo.UniqueName))
				{
					object[] messageArgs = new object[1] { scanningDeviceAutoConnectInfo.FriendlyName };
					MessageBoxUtil.ShowWarning(LocalizingResources.ScanningService_AutoConnectFailed_DeviceNotPresent, messageArgs);
				}
				else if (deviceStatusSnapshot != null && deviceStatusSnapshot.ConnectionStatus == ConnectionStatus.Connecting)
				{
					object[] messageArgs2 = new object[1] { scanningDeviceAutoConnectInfo.FriendlyName };
					MessageBoxUtil.ShowWarning(LocalizingResources.ScanningService_AutoConnectFailed_ConnectionNotEstablished, messageArgs2);
				}
				else
				{
					object[] messageArgs3 = new object[1] { scanningDeviceAutoConnectInfo.FriendlyName };
					MessageBoxUtil.ShowWarning(LocalizingResources.ScanningService_AutoConnectFailed, messageArgs3);
				}
			}
		}
		catch (Exception ex)
		{
			HYK.A(ex, this, state, now, scanningDeviceAutoConnectInfo, deviceStatusSnapshot, num, timeSpan);
			throw;
		}
	}

	/// <summary>
	/// The explorer view's selection wins when it has one. Otherwise, if nothing is selected and a
	/// default is configured, the first detected device whose unique name matches the default
	/// becomes the selection.
	/// </summary>
	private void RestoreSelectedDevice()
	{
		bool flag = false;
		object syncRoot = null;
		bool lockTaken = false;
		List<ScanningDevice>.Enumerator enumerator = default(List<ScanningDevice>.Enumerator);
		ScanningDevice current = null;
		try
		{
			if (_deviceExplorerView != null && _deviceExplorerView.SelectedDevice != null)
			{
				_selectedDevice = _deviceExplorerView.SelectedDevice;
			}
			if (_selectedDevice == null && _defaultSelectedDevice != null)
			{
				flag = false;
				syncRoot = ((ICollection)_detectedDevices).SyncRoot;
				lockTaken = false;
				try
				{
					Monitor.Enter(syncRoot, ref lockTaken);
					enumerator = _detectedDevices.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							current = enumerator.Current;
							if (current.DeviceUniqueName == _defaultSelectedDevice.UniqueName)
							{
								_selectedDevice = current;
								flag = true;
								break;
							}
						}
					}
					finally
					{
						enumerator.Dispose();
					}
				}
				finally
				{
					if (lockTaken)
					{
						Monitor.Exit(syncRoot);
					}
				}
				// Raised after the list lock is released, with the device as sender, and only when
				// the default was found in the list.
				if (flag)
				{
					_deviceSelectionChanged(_selectedDevice, EventArgs.Empty);
				}
			}
		}
		catch (Exception ex)
		{
			HYK.A(ex, this, flag, syncRoot, lockTaken, enumerator, current);
			throw;
		}
	}

	/// <summary>
	/// Copies the list under its lock. The array holds the same device objects, so later name and
	/// status updates show through, but additions and removals do not.
	/// </summary>
	public ScanningDevice[] GetDetectedDevices()
	{
		object syncRoot = null;
		bool lockTaken = false;
		ScanningDevice[] array = null;
		try
		{
			syncRoot = ((ICollection)_detectedDevices).SyncRoot;
			lockTaken = false;
			try
			{
				Monitor.Enter(syncRoot, ref lockTaken);
				array = _detectedDevices.ToArray();
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(syncRoot);
				}
			}
			return array;
		}
		catch (Exception ex)
		{
			HYK.A(ex, this, syncRoot, lockTaken, array);
			throw;
		}
	}

	/// <summary>
	/// Returns true on every call, which decides the branch SelectDevice takes.
	/// </summary>
	internal bool IsSelectionLocked()
	{
		try
		{
			return true;
		}
		catch (Exception ex)
		{
			HYK.A(ex, this);
			throw;
		}
	}

	/// <summary>
	/// Because IsSelectionLocked returns true, this raises DeviceSelectionChanged with the device,
	/// possibly null, as sender. It then returns true without storing the device in
	/// _selectedDevice.
	/// </summary>
	public bool SelectDevice(ScanningDevice device)
	{
		try
		{
			if (IsSelectionLocked())
			{
				_deviceSelectionChanged(device, EventArgs.Empty);
				return true;
			}
			_selectedDevice = device;
			_deviceSelectionChanged(device, EventArgs.Empty);
			return true;
		}
		catch (Exception ex)
		{
			HYK.A(ex, this, device);
			throw;
		}
	}

	/// <summary>
	/// Starts a foreground thread on each call, so a pending connect attempt keeps the process
	/// running until it finishes. Errors are reported by ConnectToDevice and are not returned here.
	/// </summary>
	public void ConnectDevice(string uniqueName)
	{
		try
		{
			new Thread(ConnectToDevice)
			{
				Name = NonLocalizingResources.ThreadName_ScanningDevice_ConnectToDeviceTryingThread
			}.Start(uniqueName);
		}
		catch (Exception ex)
		{
			HYK.A(ex, this, uniqueName);
			throw;
		}
	}

	/// <summary>
	/// Shows a message only when nothing is selected. The connect itself runs on the thread that
	/// ConnectDevice starts.
	/// </summary>
	public void ConnectSelectedDevice()
	{
		MessageBoxOptions messageBoxOptions = default(MessageBoxOptions);
		try
		{
			if (_selectedDevice == null)
			{
				messageBoxOptions = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign : default(MessageBoxOptions);
				MessageBox.Show(LocalizingResources.ScanningService_NoDeviceSelected, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, messageBoxOptions);
			}
			else
			{
				ConnectDevice(_selectedDevice.DeviceUniqueName);
			}
		}
		catch (Exception ex)
		{
			HYK.A(ex, this, messageBoxOptions);
			throw;
		}
	}

	/// <summary>
	/// Does nothing without a selection; otherwise disconnects directly on the calling thread.
	/// </summary>
	public void DisconnectSelectedDevice()
	{
		try
		{
			if (_selectedDevice != null)
			{
				_deviceManager.Disconnect(_selectedDevice.DeviceUniqueName);
			}
		}
		catch (Exception ex)
		{
			HYK.A(ex, this);
			throw;
		}
	}

	/// <summary>
	/// Matches resetType against the two UIConstants values with a case-sensitive, culture-aware
	/// string.Compare. A value that differs only in letter case, or any other value, does nothing.
	/// </summary>
	public void ResetSelectedDevice(string resetType)
	{
		try
		{
			if (_selectedDevice != null)
			{
				if (string.Compare(resetType, UIConstants.DeviceResetType.Scanhead, false) == 0)
				{
					_deviceManager.ResetScanners(_selectedDevice.DeviceUniqueName);
					return;
				}
				if (string.Compare(resetType, UIConstants.DeviceResetType.Controller, false) == 0)
				{
					_deviceManager.ResetController(_selectedDevice.DeviceUniqueName);
				}
			}
		}
		catch (Exception ex)
		{
			HYK.A(ex, this, resetType);
			throw;
		}
	}

	public void RestartSelectedDeviceController()
	{
		try
		{
			if (_selectedDevice != null)
			{
				_deviceManager.RestartController(_selectedDevice.DeviceUniqueName);
			}
		}
		catch (Exception ex)
		{
			HYK.A(ex, this);
			throw;
		}
	}

	/// <summary>
	/// Sends priority data to the currently selected device.
	/// </summary>
	public void SendPriorityDataSelectedDevice(string strPriorityMessage)
	{
		try
		{
			if (_selectedDevice != null)
			{
				_deviceManager.SendPriorityData(_selectedDevice.DeviceUniqueName, strPriorityMessage, uint.MaxValue);
			}
		}
		catch (Exception ex)
		{
			HYK.A(ex, this, strPriorityMessage);
			throw;
		}
	}

	/// <summary>
	/// Sends a stream to the currently selected device
	/// </summary>
	public void SendStreamDataSelectedDevice(string strData)
	{
		try
		{
			if (_selectedDevice != null)
			{
				_deviceManager.SendStreamData(_selectedDevice.DeviceUniqueName, strData, uint.MaxValue);
			}
		}
		catch (Exception ex)
		{
			HYK.A(ex, this, strData);
			throw;
		}
	}

	/// <summary>
	/// Does nothing when Initialize never created the manager.
	/// </summary>
	public void Close()
	{
		try
		{
			if (_deviceManager != null)
			{
				_deviceManager.Close();
			}
		}
		catch (Exception ex)
		{
			HYK.A(ex, this);
			throw;
		}
	}

	/// <summary>
	/// A null snapshot counts as not connected here and shows the message. ShowDevicePropertyPages,
	/// by contrast, goes ahead when the snapshot is null.
	/// </summary>
	public void ShowDeviceSettings()
	{
		DeviceStatusSnapshot deviceStatusSnapshot = null;
		MessageBoxOptions messageBoxOptions = default(MessageBoxOptions);
		try
		{
			if (_selectedDevice != null)
			{
				deviceStatusSnapshot = _deviceManager.GetDeviceStatusSnapshot(_selectedDevice.DeviceUniqueName);
				if (deviceStatusSnapshot == null || (deviceStatusSnapshot.ConnectionStatus == ConnectionStatus.NotConnected))
				{
					messageBoxOptions = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign : default(MessageBoxOptions);
					MessageBox.Show(LocalizingResources.ErrorMsg_General_DeviceIsNotConected, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, messageBoxOptions);
					return;
				}
				if (_deviceManager != null && _selectedDevice != null)
				{
					// Shown modally, so this call returns only after the form closes.
					FormManageJobData deviceSettingsForm = new FormManageJobData(_deviceManager, _selectedDevice.DeviceUniqueName);
					deviceSettingsForm.ShowDialog();
				}
			}
		}
		catch (Exception ex)
		{
			HYK.A(ex, this, deviceStatusSnapshot, messageBoxOptions);
			throw;
		}
	}

	/// <summary>
	/// Unlike the settings form and the property pages, no connection check is made. The window is
	/// given this service rather than the device.
	/// </summary>
	public void ShowDeviceTool()
	{
		try
		{
			if (_selectedDevice != null)
			{
				IOBitStatusViewModel deviceToolWindow = new IOBitStatusViewModel(this);
				deviceToolWindow.OpenWindow();
			}
		}
		catch (Exception ex)
		{
			HYK.A(ex, this);
			throw;
		}
	}

	public void ShowDevicePropertyPages()
	{
		DeviceStatusSnapshot deviceStatusSnapshot = null;
		MessageBoxOptions messageBoxOptions = default(MessageBoxOptions);
		try
		{
			if (_selectedDevice != null)
			{
				deviceStatusSnapshot = _deviceManager.GetDeviceStatusSnapshot(_selectedDevice.DeviceUniqueName);
				if (deviceStatusSnapshot != null)
				{
					if (deviceStatusSnapshot.ConnectionStatus == ConnectionStatus.NotConnected)
					{
						messageBoxOptions = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign : default(MessageBoxOptions);
						MessageBox.Show(LocalizingResources.ErrorMsg_General_DeviceIsNotConected, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, messageBoxOptions);
						return;
					}
				}
				if (_deviceManager != null)
				{
					// The second argument is the current user's Modify right on device
					// configuration, looked up again on every call.
					_deviceManager.ShowDevicePropertyPages(_selectedDevice.DeviceUniqueName, UserManager.IsFeatureAllowed(RuleMatrix.DeviceManageRule.DeviceConfiguration.Modify));
				}
			}
		}
		catch (Exception ex)
		{
			HYK.A(ex, this, deviceStatusSnapshot, messageBoxOptions);
			throw;
		}
	}

	internal void ShowDeviceInformation()
	{
		try
		{
			if (_selectedDevice != null)
			{
				if (_deviceManager != null)
				{
					_deviceManager.ShowDeviceInformation(_selectedDevice.DeviceUniqueName);
				}
			}
		}
		catch (Exception ex)
		{
			HYK.A(ex, this);
			throw;
		}
	}

	/// <summary>
	/// Must run before any member that uses the manager. InitializeDeviceManager runs first so that
	/// StartAutoConnect sees a non-null manager. A second call would create and subscribe another
	/// manager and start another set of auto-connect threads.
	/// </summary>
	internal void Initialize(IApplicationService applicationService)
	{
		try
		{
			InitializeDeviceManager();
			_applicationService = applicationService;
			_defaultSelectedDevice = _applicationService.ApplicationPreference.DefaultSelectedDevice;
			StartAutoConnect();
		}
		catch (Exception ex)
		{
			HYK.A(ex, this, applicationService);
			throw;
		}
	}

	public string GetDeviceClass(ScanningDevice scanningDevice)
	{
		try
		{
			return _deviceManager.GetDeviceClass(scanningDevice.DeviceUniqueName);
		}
		catch (Exception ex)
		{
			HYK.A(ex, this, scanningDevice);
			throw;
		}
	}

	/// <summary>
	/// Returns at once. LoadConfigurationFromDevice runs on the new thread and shows its own
	/// errors.
	/// </summary>
	public void LoadConfigurationFromSelectedDevice()
	{
		try
		{
			if (_selectedDevice != null)
			{
				new Thread(LoadConfigurationFromDevice)
				{
					Name = NonLocalizingResources.ThreadName_ScanningDevice_LoadConfigurationFromDeviceTryingThread
				}.Start();
			}
		}
		catch (Exception ex)
		{
			HYK.A(ex, this);
			throw;
		}
	}

	/// <summary>
	/// Unlike the command methods, this reads _selectedDevice without a null check, so a selection
	/// must exist first.
	/// </summary>
	public bool CanLoadConfigurationFromSelectedDevice
	{
		get
		{
			try
			{
				return _deviceManager.CanLoadConfigurationDataFromScanDevice(_selectedDevice.DeviceUniqueName);
			}
			catch (Exception ex)
			{
				HYK.A(ex, this);
				throw;
			}
		}
	}

	/// <summary>
	/// Acquires a ScanningDevice.
	/// </summary>
	/// <remarks>If the given ScanningDevice is locked, an exception is thrown when
	/// ScanningDeviceService.AcquireScanningDevice is called.</remarks>
	/// <param name="scanningDevice">ScanningDevice running client wants to use</param>
	/// <param name="ownershipRequester">instance which requests ownership for device</param>
	/// <returns>If it was ownership succeeded , it is DeviceLockInfo, Otherwise it is null</returns>
	/// <exception cref="ScanningDeviceUsageException">Thrown when the  acquiring was failed</exception>
	public DeviceLockInfo AcquireScanningDevice(ScanningDevice scanningDevice, IProjectEditor ownershipRequester)
	{
		object syncRoot = null;
		bool lockTaken = false;
		DeviceLockInfo deviceLockInfo = null;
		DeviceLockInfo result = null;
		try
		{
			// The requester is checked before the device, so a null requester throws even when the
			// device is null. A null device then returns null without touching the table.
			if (ownershipRequester == null)
			{
				throw new ArgumentNullException("ownershipRequester", "Cannot get the ownership because there is no owner requester");
			}
			if (scanningDevice != null)
			{
				syncRoot = _acquiredDevices.SyncRoot;
				lockTaken = false;
				try
				{
					Monitor.Enter(syncRoot, ref lockTaken);
					// Presence alone blocks a second acquire, even by the same requester. The
					// entry is removed only through ReleaseDevice, which UpdateDeviceStatus also
					// calls.
					if (_acquiredDevices.ContainsKey(scanningDevice))
					{
						throw new ScanningDeviceUsageException("ScanningDeviceService_DevideIsUsedByOtherProject");
					}
					// The key is a non-negative int from a new Random. CreateScanDocument later
					// requires the caller's DeviceLockInfo to carry this same key.
					deviceLockInfo = new DeviceLockInfo(new Random().Next(), ownershipRequester);
					_acquiredDevices.Add(scanningDevice, deviceLockInfo);
					result = deviceLockInfo;
					return result;
				}
				finally
				{
					if (lockTaken)
					{
						Monitor.Exit(syncRoot);
					}
				}
			}
			return null;
		}
		catch (Exception ex)
		{
			HYK.A(ex, this, scanningDevice, ownershipRequester, syncRoot, lockTaken, deviceLockInfo, result);
			throw;
		}
	}

	/// <summary>
	/// Requires the device to be acquired and the caller's DeviceLockInfo key to match. Otherwise a
	/// ScanningDeviceUsageException is thrown before the manager is called.
	/// </summary>
	public ScanDocument CreateScanDocument(ScanningDevice scanningDevice, DeviceLockInfo deviceLockInfo, DistanceUnit distanceUnit, bool keepScanShapes)
	{
		MessageBoxOptions messageBoxOptions = default(MessageBoxOptions);
		ScanDocument result = null;
		try
		{
			if (_acquiredDevices.ContainsKey(scanningDevice))
			{
				if ((_acquiredDevices[scanningDevice] as DeviceLockInfo).Key != deviceLockInfo.Key)
				{
					throw new ScanningDeviceUsageException("The device is being used by another project.");
				}
			}
			else
			{
				throw new ScanningDeviceUsageException("The device is not on service.");
			}
			messageBoxOptions = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign : default(MessageBoxOptions);
			result = null;
			try
			{
				// If the device is not found or already in use, this shows the message and returns
				// null, so callers must handle a null document. Other exceptions propagate.
				result = _deviceManager.CreateScanDocument(scanningDevice.DeviceUniqueName, distanceUnit, keepScanShapes);
			}
			catch (DeviceNotFoundException ex3)
			{
				MessageBox.Show(ex3.Message, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, messageBoxOptions);
			}
			catch (DeviceAlreadyInUseException ex4)
			{
				MessageBox.Show(ex4.Message, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, messageBoxOptions);
			}
			return result;
		}
		catch (Exception ex)
		{
			HYK.A(ex, this, scanningDevice, deviceLockInfo, distanceUnit, keepScanShapes, messageBoxOptions, result);
			throw;
		}
	}

	/// <summary>
	/// Creates the offline scan document.
	/// </summary>
	public ScanDocument CreateOfflineScanDocument(string deviceClassName, DistanceUnit distanceUnit, bool keepScanShapes)
	{
		MessageBoxOptions messageBoxOptions = default(MessageBoxOptions);
		ScanDocument result = null;
		try
		{
			messageBoxOptions = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign : default(MessageBoxOptions);
			result = null;
			try
			{
				// A null or empty class name uses the overload without a class. Both known
				// failures show a message and return null.
				if (string.IsNullOrEmpty(deviceClassName))
				{
					result = _deviceManager.CreateScanDocumentOffline(distanceUnit, keepScanShapes);
				}
				else
				{
					result = _deviceManager.CreateScanDocumentOffline(deviceClassName, distanceUnit, keepScanShapes);
				}
			}
			catch (OfflineServicesNotSupportedException ex3)
			{
				MessageBox.Show(ex3.Message, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, messageBoxOptions);
			}
			catch (DeviceClassNotFoundException ex4)
			{
				MessageBox.Show(ex4.Message, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, messageBoxOptions);
			}
			return result;
		}
		catch (Exception ex)
		{
			HYK.A(ex, this, deviceClassName, distanceUnit, keepScanShapes, messageBoxOptions, result);
			throw;
		}
	}

	public ScanMasterDesigner.Framework.Wpf.IView CreateDeviceExplorerView()
	{
		try
		{
			// Each call replaces the stored view model that RestoreSelectedDevice and
			// SelectAcquiredScanningDevice read.
			_deviceExplorerView = new DeviceExplorerViewModel(_applicationService, this);
			return _deviceExplorerView;
		}
		catch (Exception ex)
		{
			HYK.A(ex, this);
			throw;
		}
	}

	public ScanMasterDesigner.AutoSaveManager CreateAutoSaveManager()
	{
		try
		{
			ScanMasterDesigner.AutoSaveManager autoSaveManager = new ScanMasterDesigner.AutoSaveManager(_applicationService);
			// The saved file list is loaded before auto-save is started.
			autoSaveManager.LoadAutoSavedFileList();
			autoSaveManager.InitializeAutoSave();
			return autoSaveManager;
		}
		catch (Exception ex)
		{
			HYK.A(ex, this);
			throw;
		}
	}

	/// <summary>
	/// Rescans current devices
	/// </summary>
	internal void RescanDevices()
	{
		try
		{
			// The detected list is not updated here; _detectedDevices changes only in
			// UpdateDetectedDevices, which runs on the manager's DeviceListChanged.
			_deviceManager.RescanDevices();
		}
		catch (Exception ex)
		{
			HYK.A(ex, this);
			throw;
		}
	}

	/// <summary>
	/// Gets WelveVex.ScanDevice.ScanDeviceManager instance.
	/// </summary>
	public ScanDeviceManager DeviceManager
	{
		get
		{
			try
			{
				return _deviceManager;
			}
			catch (Exception ex)
			{
				HYK.A(ex, this);
				throw;
			}
		}
	}

	/// <summary>
	/// Subscribing uses a compare-and-swap loop: combine the handler with the current delegate, and
	/// store the result only if no other thread changed the field meanwhile; otherwise retry with
	/// the newer value. Example: two threads read delegate X; one stores X+h1, so the other's
	/// exchange sees X+h1 instead of X, repeats, and stores X+h1+h2.
	/// </summary>
	public event EventHandler DeviceSelectionChanged
	{
		add
		{
			EventHandler eventHandler = null;
			EventHandler eventHandler2 = null;
			EventHandler value2 = null;
			try
			{
				eventHandler = _deviceSelectionChanged;
				do
				{
					eventHandler2 = eventHandler;
					value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange(ref _deviceSelectionChanged, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
			catch (Exception ex)
			{
				HYK.A(ex, this, value, eventHandler, eventHandler2, value2);
				throw;
			}
		}
		// Removal uses the same retry loop. Removing a handler that is not subscribed leaves the
		// delegate unchanged.
		remove
		{
			EventHandler eventHandler = null;
			EventHandler eventHandler2 = null;
			EventHandler value2 = null;
			try
			{
				eventHandler = _deviceSelectionChanged;
				do
				{
					eventHandler2 = eventHandler;
					value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange(ref _deviceSelectionChanged, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
			catch (Exception ex)
			{
				HYK.A(ex, this, value, eventHandler, eventHandler2, value2);
				throw;
			}
		}
	}

	/// <summary>
	/// Same lock-free add and remove pattern as DeviceSelectionChanged.
	/// </summary>
	public event EventHandler DeviceStatusChanged
	{
		add
		{
			EventHandler eventHandler = null;
			EventHandler eventHandler2 = null;
			EventHandler value2 = null;
			try
			{
				eventHandler = _deviceStatusChanged;
				do
				{
					eventHandler2 = eventHandler;
					value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange(ref _deviceStatusChanged, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
			catch (Exception ex)
			{
				HYK.A(ex, this, value, eventHandler, eventHandler2, value2);
				throw;
			}
		}
		remove
		{
			EventHandler eventHandler = null;
			EventHandler eventHandler2 = null;
			EventHandler value2 = null;
			try
			{
				eventHandler = _deviceStatusChanged;
				do
				{
					eventHandler2 = eventHandler;
					value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange(ref _deviceStatusChanged, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
			catch (Exception ex)
			{
				HYK.A(ex, this, value, eventHandler, eventHandler2, value2);
				throw;
			}
		}
	}

	/// <summary>
	/// Same lock-free pattern. Handlers run only when the detected list gains or loses an entry.
	/// </summary>
	public event EventHandler DeviceListChanged
	{
		add
		{
			EventHandler eventHandler = null;
			EventHandler eventHandler2 = null;
			EventHandler value2 = null;
			try
			{
				eventHandler = _deviceListChanged;
				do
				{
					eventHandler2 = eventHandler;
					value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange(ref _deviceListChanged, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
			catch (Exception ex)
			{
				HYK.A(ex, this, value, eventHandler, eventHandler2, value2);
				throw;
			}
		}
		remove
		{
			EventHandler eventHandler = null;
			EventHandler eventHandler2 = null;
			EventHandler value2 = null;
			try
			{
				eventHandler = _deviceListChanged;
				do
				{
					eventHandler2 = eventHandler;
					value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange(ref _deviceListChanged, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
			catch (Exception ex)
			{
				HYK.A(ex, this, value, eventHandler, eventHandler2, value2);
				throw;
			}
		}
	}

	/// <summary>
	/// Releases a acquired ScanningDevice.
	/// </summary>
	/// <param name="scanningDevice">ScanningDevice actually occupied</param>
	public void ReleaseDevice(ScanningDevice scanningDevice)
	{
		object syncRoot = null;
		bool lockTaken = false;
		try
		{
			syncRoot = _acquiredDevices.SyncRoot;
			lockTaken = false;
			try
			{
				Monitor.Enter(syncRoot, ref lockTaken);
				// Releasing a device that is not acquired does nothing. No key or owner is checked
				// before removal.
				if (_acquiredDevices.ContainsKey(scanningDevice))
				{
					_acquiredDevices.Remove(scanningDevice);
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(syncRoot);
				}
			}
		}
		catch (Exception ex)
		{
			HYK.A(ex, this, scanningDevice, syncRoot, lockTaken);
			throw;
		}
	}

	public DeviceStatusSnapshot GetDeviceStatusSnapshot(ScanningDevice scanningDevice)
	{
		try
		{
			// Like the other pass-throughs, a null device throws when its name is read.
			return _deviceManager.GetDeviceStatusSnapshot(scanningDevice.DeviceUniqueName);
		}
		catch (Exception ex)
		{
			HYK.A(ex, this, scanningDevice);
			throw;
		}
	}

	public DeviceConfigurationData GetDeviceConfigurationData(ScanningDevice scanningDevice)
	{
		try
		{
			return _deviceManager.GetDeviceConfigurationData(scanningDevice.DeviceUniqueName);
		}
		catch (Exception ex)
		{
			HYK.A(ex, this, scanningDevice);
			throw;
		}
	}

	/// <summary>
	/// Lets the explorer view pick its last device, then looks for the first table entry, in
	/// Hashtable order, owned by projectEditor; the outer loop always stops after that entry. If
	/// that device is still detected and not already selected, it becomes the selection,
	/// DeviceSelectionChanged is raised, and the view selects its last device again.
	/// </summary>
	public void SelectAcquiredScanningDevice(IProjectEditor projectEditor)
	{
		object syncRoot = null;
		bool lockTaken = false;
		IDictionaryEnumerator enumerator2 = null;
		bool flag = false;
		object syncRoot2 = null;
		bool lockTaken2 = false;
		List<ScanningDevice>.Enumerator enumerator4 = default(List<ScanningDevice>.Enumerator);
		ScanningDevice current2 = null;
		try
		{
			_deviceExplorerView.SelectLastDevice();
			// Taken from the view before the search, so the comparison below is against what the
			// view just chose.
			_selectedDevice = _deviceExplorerView.SelectedDevice;
			syncRoot = _acquiredDevices.SyncRoot;
			lockTaken = false;
			lock (((ICollection)_detectedDevices).SyncRoot)
			try
			{
				Monitor.Enter(syncRoot, ref lockTaken);
				enumerator2 = _acquiredDevices.GetEnumerator();
				flag = true;
				// Locks the detected list first and then _acquiredDevices, the order the device
				// list update takes them in, and holds both while it raises DeviceSelectionChanged.
				while (enumerator2.MoveNext() && flag)
				{
					// Owner is an interface reference, so != compares object identity.
					if ((enumerator2.Value as DeviceLockInfo).Owner != projectEditor)
					{
						continue;
					}
					syncRoot2 = ((ICollection)_detectedDevices).SyncRoot;
					lockTaken2 = false;
					try
					{
						// The outer lock already holds this SyncRoot. Monitor is re-entrant, so
						// entering again on this thread succeeds at once, and the Exit in finally
						// balances it.
						Monitor.Enter(syncRoot2, ref lockTaken2);
						enumerator4 = _detectedDevices.GetEnumerator();
						try
						{
							while (enumerator4.MoveNext())
							{
								current2 = enumerator4.Current;
								// enumerator2.Key is typed object, so == compares references with
								// the detected device.
								if (enumerator2.Key == current2)
								{
									if (current2 != _selectedDevice)
									{
										_selectedDevice = current2;
										_deviceSelectionChanged(_selectedDevice, EventArgs.Empty);
										_deviceExplorerView.SelectLastDevice();
									}
									flag = false;
									break;
								}
							}
						}
						finally
						{
							enumerator4.Dispose();
						}
					}
					finally
					{
						if (lockTaken2)
						{
							Monitor.Exit(syncRoot2);
						}
					}
					break;
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(syncRoot);
				}
			}
		}
		catch (Exception ex)
		{
			HYK.A(ex, this, projectEditor, syncRoot, lockTaken, enumerator2, flag, syncRoot2, lockTaken2, enumerator4, current2);
			throw;
		}
	}

	/// <summary>
	/// Returns the owning editor of an acquired device, or null when the device is not acquired,
	/// reading under the table lock.
	/// </summary>
	public IProjectEditor SelectAcquiredProjectEditor(ScanningDevice scanningDevice)
	{
		object syncRoot = null;
		bool lockTaken = false;
		IProjectEditor result = null;
		try
		{
			syncRoot = _acquiredDevices.SyncRoot;
			lockTaken = false;
			try
			{
				Monitor.Enter(syncRoot, ref lockTaken);
				if (_acquiredDevices.ContainsKey(scanningDevice))
				{
					result = (_acquiredDevices[scanningDevice] as DeviceLockInfo).Owner;
					return result;
				}
				result = null;
				return result;
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(syncRoot);
				}
			}
		}
		catch (Exception ex)
		{
			HYK.A(ex, this, scanningDevice, syncRoot, lockTaken, result);
			throw;
		}
	}
}
