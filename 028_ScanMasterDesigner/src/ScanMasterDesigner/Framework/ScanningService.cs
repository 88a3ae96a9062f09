/*
 * Wraps a ScanDeviceManager so the rest of the application can detect devices, select one, connect
 * and reset it, and create scan documents. Events from the manager rebuild the shared list of
 * detected devices, refresh each device's status and re-raise this service's own events. A device
 * can be acquired by one project editor at a time; the editor gets a random key that
 * CreateScanDocument checks. The manager exists only after InjectApplicationServiceForStartUp
 * runs, so that call must come before most other members. Connecting, auto-connecting and loading
 * configuration run on worker threads; the device list and acquisition table are guarded by their
 * SyncRoot locks.
 */
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Resources;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Threading;

namespace ScanMasterDesigner.Framework
{
	internal class ScanningService : IScanningService
	{
		/// <summary>
		/// Replaced by InjectApplicationServiceForStartUp; its ApplicationPreference supplies the
		/// auto-connect list and the default device.
		/// </summary>
		private IApplicationService m_ApplicationService;

		/// <summary>
		/// Null until InitializeScanningManager runs, and most members dereference it without a
		/// check.
		/// </summary>
		private ScanDeviceManager m_ScanningManager;

		/// <summary>
		/// Guarded by its ICollection.SyncRoot; DetectScanningDevices rebuilds it from the
		/// manager's device list.
		/// </summary>
		private List<ScanningDevice> m_DevicesDetected;

		/// <summary>
		/// Maps each acquired ScanningDevice to its DeviceLockInfo, guarded by SyncRoot. Where both
		/// locks are taken, the device-list lock is taken before this one.
		/// </summary>
		private Hashtable m_AcquiredDevices;

		/// <summary>
		/// The default device from preferences, which SelectAcquiredDevice falls back to when the
		/// explorer has no selection.
		/// </summary>
		private ScanningDeviceAutoConnectInfo m_AutoConnectInfo;

		private ScanningDevice m_SelectedDevice;

		/// <summary>
		/// Set by CreateDeviceExplorerView; SelectAcquiredScanningDevice dereferences it unchecked,
		/// so that view must be created first.
		/// </summary>
		private DeviceExplorerViewModel m_DeviceExplorerViewModel;

		[field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public event EventHandler DeviceSelectionChanged;

		[field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public event EventHandler DeviceStatusChanged;

		[field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public event EventHandler DeviceListChanged;

		public ScanningDevice SelectedDevice => m_SelectedDevice;

		public string[] DeviceClasses => m_ScanningManager.DeviceClasses;

		/// <summary>
		/// Passes straight through to the manager, which decides which status kinds it reports.
		/// </summary>
		public DeviceStatusCategories EnabledStatusCategories
		{
			get => m_ScanningManager.EnabledStatusCategories;
	    set => m_ScanningManager.EnabledStatusCategories = value;
	  }

		public int StatusRefreshInterval => m_ScanningManager.StatusRefreshInterval;

		/// <summary>
		/// AutoConnectDevice does nothing here because the manager does not exist yet; auto-connect
		/// actually starts from InjectApplicationServiceForStartUp.
		/// </summary>
		public ScanningService(IApplicationService applicationService)
		{
			m_ApplicationService = applicationService;
			m_DevicesDetected = new List<ScanningDevice>();
			m_AcquiredDevices = new Hashtable();
			AutoConnectDevice();
		}

		private void InitializeScanningManager()
		{
			// Handlers are attached before LoadConfiguration and InitializeHardware, so events
			// raised during hardware start-up already reach this service.
			m_ScanningManager = new ScanDeviceManager();
			m_ScanningManager.DeviceListChanged += m_ScanningManager_DeviceListChanged;
			m_ScanningManager.ScanDeviceGatewayFailed += m_ScanningManager_ScanDeviceGatewayFailed;
			m_ScanningManager.DeviceStatusChanged += m_ScanningManager_DeviceStatusChanged;
			m_ScanningManager.DeviceInterlockTriggered += m_ScanningManager_DeviceInterlockTriggered;
			// OR-ing keeps any categories already enabled and adds these three.
			m_ScanningManager.EnabledStatusCategories |= DeviceStatusCategories.DeviceStatus | DeviceStatusCategories.ScanningStatus | DeviceStatusCategories.MotionStatus;
			try
			{
				// If configuration loading throws, InitializeHardware is skipped because both
				// share this try block; the error is shown and start-up continues.
				m_ScanningManager.LoadConfiguration();
				m_ScanningManager.InitializeHardware();
			}
			catch (ConfigurationLoadingException ex)
			{
				MessageBoxUtil.ShowError(LocalizingResources.ScanningService_FailedToLoadConfiguration, ex.Message);
			}
			catch (ScanDeviceGatewayLoadingException ex2)
			{
				MessageBoxUtil.ShowError(ex2.Message);
			}
			// Calls a static non-public method on the manager's runtime type by reflection with no
			// arguments; it runs whether or not the steps above succeeded.
			m_ScanningManager.GetType().GetMethod("ScanMasterDesignerPresence", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[0]);
		}

		/// <summary>
		/// Takes object because it is the entry point of a parameterized thread started by
		/// ConnectToDeviceTrying; the argument must be the unique name string.
		/// </summary>
		private void ConnectToDevice(object deviceUniqueName)
		{
			string str = (string)deviceUniqueName;
			// Right-to-left UI cultures get right-aligned message boxes; the other handlers in
			// this class use the same pattern.
			MessageBoxOptions options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign : 0;
			try
			{
				// Each known failure type is reported in its own message box instead of escaping
				// the worker thread; any other exception type is not caught here.
				m_ScanningManager.Connect(str);
			}
			catch (DeviceNotFoundException)
			{
				System.Windows.Forms.MessageBox.Show(LocalizingResources.ErrorMsg_Mainframe_DeviceUnavaialable, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
			}
			catch (DeviceAlreadyInUseException)
			{
				System.Windows.Forms.MessageBox.Show(LocalizingResources.ErrorMsg_Mainframe_DeviceAlreadyInUse, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
			}
			catch (DeviceCommunicationFailureException ex)
			{
				System.Windows.Forms.MessageBox.Show(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_Mainframe_CommunicationFailed, ex.DeviceMessage), ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
			}
			catch (DeviceFailureException ex2)
			{
				System.Windows.Forms.MessageBox.Show(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_Mainframe_ConnectionFailed, ex2.DeviceMessage), ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
			}
		}

		private void LoadConfigurationFromDevice()
		{
			MessageBoxOptions options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign : 0;
			try
			{
				// Runs on the thread started by LoadConfigurationFromSelectedDevice and reads
				// m_SelectedDevice at that moment, so a selection change in between changes which
				// device is read.
				m_ScanningManager.LoadConfigurationDataFromScanDevice(m_SelectedDevice.DeviceUniqueName);
			}
			catch (ConfigurationLoadingException ex)
			{
				System.Windows.Forms.MessageBox.Show(string.Format(CultureInfo.CurrentCulture, ex.Message), ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
			}
		}

		/// <summary>
		/// Reconciles the detected list with the manager's current list. Example: detected [A, B]
		/// and manager list [B, C]: B gets its name and status refreshed, C is added, A is removed,
		/// and DeviceListChanged fires once because something was added or removed.
		/// </summary>
		private void DetectScanningDevices()
		{
			bool flag = false;
			string[] deviceList = m_ScanningManager.GetDeviceList();
			lock (((ICollection)m_DevicesDetected).SyncRoot)
			{
				// Entries already present only get a refreshed friendly name and status; that
				// alone does not count as a list change.
				foreach (string text in deviceList)
				{
					bool flag2 = false;
					int num = 0;
          while (num < m_DevicesDetected.Count)
          {
            ScanningDevice scanningDevice = m_DevicesDetected[num];
            if (scanningDevice.DeviceUniqueName == text)
            {
              scanningDevice.DeviceFriendlyName = m_ScanningManager.GetDeviceFriendlyName(text);
              OnStatusChanged(scanningDevice);
              flag2 = true;
              break;
            }

            num++;
          }
          if (!flag2)
					{
						ScanningDevice scanningDevice2 = new ScanningDevice(text, m_ScanningManager.GetDeviceFriendlyName(text));
						m_DevicesDetected.Add(scanningDevice2);
						OnStatusChanged(scanningDevice2);
						flag = true;
					}
				}
				// Runs backwards so RemoveAt does not shift entries that have not been checked
				// yet.
				for (int num2 = m_DevicesDetected.Count - 1; num2 >= 0; num2--)
				{
					ScanningDevice scanningDevice3 = m_DevicesDetected[num2];
					bool flag3 = false;
					string[] array = deviceList;
					foreach (string text2 in array)
					{
						if (scanningDevice3.DeviceUniqueName == text2)
						{
							flag3 = true;
							break;
						}
					}
					if (!flag3)
					{
						// Clearing the selection first raises DeviceSelectionChanged with null
						// before the selected entry disappears.
						if (SelectedDevice == m_DevicesDetected[num2])
						{
							SelectDevice(null);
						}
						m_DevicesDetected.RemoveAt(num2);
						flag = true;
					}
				}
			}
			// Raised after the lock is released, so handlers can call GetDetectedDevices without
			// blocking.
			if (flag && this.DeviceListChanged != null)
			{
				this.DeviceListChanged(this, EventArgs.Empty);
			}
		}

		private void m_ScanningManager_DeviceStatusChanged(object sender, DeviceStatusChangedEventArgs e)
		{
			// Status changes for devices not in the detected list are ignored, and neither the
			// refresh nor the event happens.
			ScanningDevice scanningDevice = FindDevice(e.DeviceUniqueName);
			if (scanningDevice != null)
			{
				scanningDevice.DeviceFriendlyName = m_ScanningManager.GetDeviceFriendlyName(e.DeviceUniqueName);
				OnStatusChanged(scanningDevice);
				if (this.DeviceStatusChanged != null)
				{
					this.DeviceStatusChanged(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Copies connection and scanning status from the manager's snapshot; with no snapshot the
		/// device keeps its old status. Runs inside the device-list lock when called from
		/// DetectScanningDevices.
		/// </summary>
		private void OnStatusChanged(ScanningDevice scanningDevice)
		{
			DeviceStatusSnapshot deviceStatusSnapshot = m_ScanningManager.GetDeviceStatusSnapshot(scanningDevice.DeviceUniqueName);
			if (deviceStatusSnapshot != null)
			{
				scanningDevice.ConnectionStatus = deviceStatusSnapshot.ConnectionStatus;
				scanningDevice.ScanningStatus = deviceStatusSnapshot.ScanningStatus;
				// The enum's zero value or a lost connection ends any acquisition, so the owning
				// editor must acquire the device again.
				if (scanningDevice.ConnectionStatus == 0 || scanningDevice.ConnectionStatus == ConnectionStatus.ConnectionLost)
				{
					ReleaseDevice(scanningDevice);
				}
			}
			// Queued on the main dispatcher at background priority so WPF re-evaluates command
			// CanExecute even when this runs on a worker thread.
			DispatcherHelper.BeginInvokeOnMain(new Action(() => CommandManager.InvalidateRequerySuggested()), DispatcherPriority.Background);
		}

		private void m_ScanningManager_DeviceInterlockTriggered(object sender, DeviceInterlockEventArgs e)
		{
			MessageBoxOptions options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign : 0;
			StringBuilder message = new StringBuilder();
			// The text lists the interlock name and the device's friendly name, then either the
			// event's own message or a generic localized line.
			message.AppendLine(string.Format(CultureInfo.CurrentCulture, string.Concat(LocalizingResources.ScanningService_ErrorMsg_InterlockNameForInterlock, e.InterlockName)));
			message.AppendLine(string.Format(CultureInfo.CurrentCulture, string.Concat(LocalizingResources.ScanningService_ErrorMsg_InterlockDeviceForInterlock, m_ScanningManager.GetDeviceFriendlyName(e.DeviceUniqueName), string.Empty)));
			if (!string.IsNullOrEmpty(e.Message))
			{
				message.AppendLine(e.Message);
			}
			else
			{
				message.AppendLine(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ScanningService_DeviceInterlockTriggeredMessage));
			}
			System.Windows.Forms.MessageBox.Show(string.Format(CultureInfo.CurrentCulture, message.ToString()), ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, options);
			// MessageBox.Show blocks, so the interlock is cleared only after the user closes the
			// box.
			m_ScanningManager.ClearInterlock(e.DeviceUniqueName, e.InterlockName);
		}

		/// <summary>
		/// Linear search by unique name under the list lock; returns the first match or null.
		/// </summary>
		private ScanningDevice FindDevice(string deviceUniqueName)
		{
			lock (((ICollection)m_DevicesDetected).SyncRoot)
			{
				for (int i = 0; i < m_DevicesDetected.Count; i++)
				{
					if (deviceUniqueName == m_DevicesDetected[i].DeviceUniqueName)
					{
						return m_DevicesDetected[i];
					}
				}
			}
			return null;
		}

		private void m_ScanningManager_ScanDeviceGatewayFailed(object sender, ScanDeviceGatewayFailedEventArgs e)
		{
			MessageBoxOptions options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign : 0;
			System.Windows.Forms.MessageBox.Show(e.Message, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
		}

		/// <summary>
		/// Rebuilds the list, tells listeners statuses may have changed, restores a selection, then
		/// invalidates commands directly on the calling thread.
		/// </summary>
		private void m_ScanningManager_DeviceListChanged(object sender, EventArgs e)
		{
			DetectScanningDevices();
			if (this.DeviceStatusChanged != null)
			{
				this.DeviceStatusChanged(this, EventArgs.Empty);
			}
			SelectAcquiredDevice();
			CommandManager.InvalidateRequerySuggested();
		}

    /// <summary>
    /// Required start-up step: creates the manager, swaps in the real application service, reads
    /// the default device and starts auto-connect threads.
    /// </summary>
    internal void InjectApplicationServiceForStartUp(IApplicationService applicationService)
    {
      this.InitializeScanningManager();
      m_ApplicationService = applicationService;
      m_AutoConnectInfo = m_ApplicationService.ApplicationPreference.DefaultSelectedDevice;
      AutoConnectDevice();
    }

    public string GetDeviceClass(ScanningDevice scanningDevice)
    {
      return m_ScanningManager.GetDeviceClass(scanningDevice.DeviceUniqueName);
    }

    /// <summary>
    /// One background thread per entry in the preference list, so they do not keep the process
    /// alive at exit.
    /// </summary>
    private void AutoConnectDevice()
    {
      if (m_ScanningManager != null && m_ApplicationService.ApplicationPreference.AutoConnectDeviceList != null)
      {
        foreach (ScanningDeviceAutoConnectInfo autoConnectDevice in m_ApplicationService.ApplicationPreference.AutoConnectDeviceList)
        {
          Thread thread = new Thread(AutoconnectDevice);
          thread.Name = NonLocalizingResources.ThreadName_ScanningDevice_StartAutoConnectThread;
          thread.IsBackground = true;
          thread.Start(autoConnectDevice);
        }
      }
    }

    /// <summary>
    /// Polls for about RetryTimeout seconds. Each pass either finds the device Connecting, starts a
    /// connect thread and checks ten times 100 ms for a settled status, or returns at once when it
    /// is Connected; otherwise it waits 500 ms and retries.
    /// </summary>
    private void AutoconnectDevice(object deviceInfo)
    {
      DateTime now = DateTime.Now;
      ScanningDeviceAutoConnectInfo scanningDeviceAutoConnectInfo = deviceInfo as ScanningDeviceAutoConnectInfo;
      DeviceStatusSnapshot deviceStatusSnapshot = null;
      while ((DateTime.Now - now).TotalSeconds < scanningDeviceAutoConnectInfo.RetryTimeout)
      {
        string[] deviceList = m_ScanningManager.GetDeviceList();
        if (deviceList.Contains(scanningDeviceAutoConnectInfo.UniqueName))
        {
          deviceStatusSnapshot = m_ScanningManager.GetDeviceStatusSnapshot(scanningDeviceAutoConnectInfo.UniqueName);
          if (deviceStatusSnapshot != null)
          {
            if (deviceStatusSnapshot.ConnectionStatus == ConnectionStatus.Connecting)
            {
              ConnectToDeviceTrying(scanningDeviceAutoConnectInfo.UniqueName);
              for (int i = 0; i < 10; i++)
              {
                Thread.Sleep(100);
                deviceStatusSnapshot = m_ScanningManager.GetDeviceStatusSnapshot(scanningDeviceAutoConnectInfo.UniqueName);
                // Any status other than the zero value and Connecting counts as settled and ends
                // the attempt, including failure states.
                if (deviceStatusSnapshot != null && deviceStatusSnapshot.ConnectionStatus != 0 && deviceStatusSnapshot.ConnectionStatus != ConnectionStatus.Connecting)
                {
                  return;
                }
              }
            }
            else if (deviceStatusSnapshot.ConnectionStatus == ConnectionStatus.Connected)
            {
              return;
            }
          }
        }
        Thread.Sleep(500);
      }
      // The warning depends on the final state: the device is absent, it is still Connecting with
      // the last snapshot seen, or some other state.
      if (scanningDeviceAutoConnectInfo.NotifyOnFailure)
      {
        if (!m_ScanningManager.GetDeviceList().Contains(scanningDeviceAutoConnectInfo.UniqueName))
        {
          MessageBoxUtil.ShowWarning(LocalizingResources.ScanningService_AutoConnectFailed_DeviceNotPresent, scanningDeviceAutoConnectInfo.FriendlyName);
        }
        else if (deviceStatusSnapshot != null && deviceStatusSnapshot.ConnectionStatus == ConnectionStatus.Connecting)
        {
          MessageBoxUtil.ShowWarning(LocalizingResources.ScanningService_AutoConnectFailed_ConnectionNotEstablished, scanningDeviceAutoConnectInfo.FriendlyName);
        }
        else
        {
          MessageBoxUtil.ShowWarning(LocalizingResources.ScanningService_AutoConnectFailed, scanningDeviceAutoConnectInfo.FriendlyName);
        }
      }
    }

    /// <summary>
    /// Takes the explorer's selection if the view exists. With no selection and a default device, a
    /// detected match is selected without raising an event. When none matches,
    /// DeviceSelectionChanged fires with null.
    /// </summary>
    private void SelectAcquiredDevice()
    {
      if (m_DeviceExplorerViewModel != null)
      {
        m_SelectedDevice = m_DeviceExplorerViewModel.SelectedDevice;
      }
      if (m_SelectedDevice == null && m_AutoConnectInfo != null)
      {
        bool flag = true;
        lock (((ICollection)m_DevicesDetected).SyncRoot)
        {
          foreach (ScanningDevice item in m_DevicesDetected)
          {
            if (item.DeviceUniqueName == m_AutoConnectInfo.UniqueName)
            {
              m_SelectedDevice = item;
              flag = false;
              break;
            }
          }
        }
        if (flag)
        {
          this.DeviceSelectionChanged(m_SelectedDevice, EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Returns a snapshot copy taken under the lock, so callers can enumerate it while the list
    /// changes.
    /// </summary>
    public ScanningDevice[] GetDetectedDevices()
    {
      lock (((ICollection)m_DevicesDetected).SyncRoot)
      {
        return m_DevicesDetected.ToArray();
      }
    }

    internal bool CanSelectDevice()
    {
      return true;
    }

    /// <summary>
    /// Always returns true and always raises DeviceSelectionChanged with the device as sender; null
    /// clears the selection.
    /// </summary>
    public bool SelectDevice(ScanningDevice scanningDevice)
    {
      if (!CanSelectDevice())
      {
        this.DeviceSelectionChanged(scanningDevice, EventArgs.Empty);
        return true;
      }
      m_SelectedDevice = scanningDevice;
      this.DeviceSelectionChanged(scanningDevice, EventArgs.Empty);
      return true;
    }

    /// <summary>
    /// Connects on a separate thread that is not marked background, so the calling thread is not
    /// blocked while the manager connects.
    /// </summary>
    public void ConnectToDeviceTrying(string deviceUniqueName)
    {
      Thread thread = new Thread(ConnectToDevice);
      thread.Name = NonLocalizingResources.ThreadName_ScanningDevice_ConnectToDeviceTryingThread;
      thread.Start(deviceUniqueName);
    }

    /// <summary>
    /// Shows a warning instead of connecting when nothing is selected.
    /// </summary>
    public void ConnectDevice()
    {
      if (m_SelectedDevice == null)
      {
        MessageBoxOptions options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign : 0;
        System.Windows.Forms.MessageBox.Show(LocalizingResources.ScanningService_NoDeviceSelected, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, options);
      }
      else
      {
        ConnectToDeviceTrying(m_SelectedDevice.DeviceUniqueName);
      }
    }

    public void DisconnectDevice()
    {
      if (m_SelectedDevice != null)
      {
        m_ScanningManager.Disconnect(m_SelectedDevice.DeviceUniqueName);
      }
    }

    /// <summary>
    /// partName is compared case-insensitively: "Sensor" resets the scanners, "Controller" resets
    /// the controller, and any other value does nothing.
    /// </summary>
    public void ResetDevice(string partName)
    {
      if (m_SelectedDevice != null)
      {
        bool flag = string.Compare(partName, "Sensor", true) == 0;
        bool flag2 = string.Compare(partName, "Controller", true) == 0;
        if (flag)
        {
          m_ScanningManager.ResetScanners(m_SelectedDevice.DeviceUniqueName);
        }
        else if (flag2)
        {
          m_ScanningManager.ResetController(m_SelectedDevice.DeviceUniqueName);
        }
      }
    }

    /// <summary>
    /// Does nothing without a selected device; the stream variant below behaves the same way.
    /// </summary>
    public void SendPriorityDataSelectedDevice(string strPriorityMessage)
    {
      if (m_SelectedDevice != null)
      {
        m_ScanningManager.SendPriorityData(m_SelectedDevice.DeviceUniqueName, strPriorityMessage, 1000u);
      }
    }

    public void SendStreamDataSelectedDevice(string strData)
    {
      if (m_SelectedDevice != null)
      {
        m_ScanningManager.SendStreamData(m_SelectedDevice.DeviceUniqueName, strData, 1000u);
      }
    }

    /// <summary>
    /// Safe to call before start-up; it does nothing when the manager was never created.
    /// </summary>
    public void Close()
    {
      if (m_ScanningManager != null)
      {
        m_ScanningManager.Close();
      }
    }

    public void ShowDeviceStatus()
    {
      if (m_SelectedDevice != null)
      {
        DeviceStatusSnapshot deviceStatusSnapshot = m_ScanningManager.GetDeviceStatusSnapshot(m_SelectedDevice.DeviceUniqueName);
        // The dialog opens only for a device that is Connected and Idle; a missing snapshot counts
        // as not connected.
        if (deviceStatusSnapshot == null || deviceStatusSnapshot.ConnectionStatus != ConnectionStatus.Connected || deviceStatusSnapshot.ScanningStatus != DocumentScanningStatus.Idle)
        {
          MessageBoxOptions options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign : 0;
          System.Windows.Forms.MessageBox.Show(LocalizingResources.ErrorMsg_General_DeviceIsNotConected, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
        }
        else if (m_ScanningManager != null && m_SelectedDevice != null)
        {
          ScanningDeviceStatusForm scanningDeviceStatusForm = new ScanningDeviceStatusForm(m_ScanningManager, m_SelectedDevice.DeviceUniqueName);
          DialogResult dialogResult = scanningDeviceStatusForm.ShowDialog();
        }
      }
    }

    public void SelfTest()
    {
      if (m_SelectedDevice != null)
      {
        SelfTest dlg = new SelfTest(this);
        dlg.Run();
      }
    }

    public void ShowPropertyPages()
    {
      if (m_SelectedDevice != null)
      {
        DeviceStatusSnapshot deviceStatusSnapshot = m_ScanningManager.GetDeviceStatusSnapshot(m_SelectedDevice.DeviceUniqueName);
        if (deviceStatusSnapshot == null || deviceStatusSnapshot.ConnectionStatus != ConnectionStatus.Connected || deviceStatusSnapshot.ScanningStatus != DocumentScanningStatus.Idle)
        {
          MessageBoxOptions options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign : 0;
          System.Windows.Forms.MessageBox.Show(LocalizingResources.ErrorMsg_General_DeviceIsNotConected, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
        }
        else if (m_ScanningManager != null)
        {
          // The pages receive whether the current user may modify device configuration.
          m_ScanningManager.ShowDevicePropertyPages(m_SelectedDevice.DeviceUniqueName, UserManager.IsFeatureAllowed(RuleMatrix.DeviceManageRule.DeviceConfiguration.Modify));
        }
      }
    }

    internal void ShowDeviceInformation()
    {
      if (m_SelectedDevice != null && m_ScanningManager != null)
      {
        m_ScanningManager.ShowDeviceInformation(m_SelectedDevice.DeviceUniqueName);
      }
    }

    /// <summary>
    /// Does nothing without a selection; errors are reported from the worker thread by
    /// LoadConfigurationFromDevice.
    /// </summary>
    public void LoadConfigurationFromSelectedDevice()
    {
      if (m_SelectedDevice != null)
      {
        Thread thread = new Thread(LoadConfigurationFromDevice);
        thread.Name = NonLocalizingResources.ThreadName_ScanningDevice_LoadConfigurationFromDeviceTryingThread;
        thread.Start();
      }
    }

    /// <summary>
    /// Requires a selected device; m_SelectedDevice is dereferenced directly.
    /// </summary>
    public bool CanLoadConfigurationFromSelectedDevice => m_ScanningManager.CanLoadConfigurationDataFromScanDevice(m_SelectedDevice.DeviceUniqueName);

    /// <summary>
    /// A null requester throws and a null device returns null. A device already in the table throws
    /// ScanningDeviceUsageException. Otherwise the requester becomes owner under a random int key
    /// that the caller must pass to CreateScanDocument.
    /// </summary>
    public DeviceLockInfo AcquireScanningDevice(ScanningDevice scanningDevice, IProjectEditor ownershipRequester)
    {
			if (ownershipRequester == null)
			{
        throw new ArgumentNullException("ownershipRequester", String.Format(CultureInfo.CurrentCulture, String.Concat(LocalizingResources.Framework_ScanningService_OwnershipRequesterIsNull)));
      }

			if (scanningDevice != null)
			{
				lock (m_AcquiredDevices.SyncRoot)
				{
					if (m_AcquiredDevices.ContainsKey(scanningDevice))
					{
            throw new ScanningDeviceUsageException(String.Format(CultureInfo.CurrentCulture, String.Concat(LocalizingResources.Framework_ScanningService_ScanningDeviceAlreadyAcquired)));
          }

					var random = new Random();
				  DeviceLockInfo deviceLockInfo = new DeviceLockInfo(random.Next(), ownershipRequester);
				  m_AcquiredDevices.Add(scanningDevice, deviceLockInfo);
				  return deviceLockInfo;
				}
			}

			return null;
		}

		/// <summary>
		/// Throws unless the device is acquired and the given lock info's Key matches the stored
		/// one. Returns null after showing a message when the manager reports the device missing or
		/// in use; other exceptions propagate.
		/// </summary>
		public ScanDocument CreateScanDocument(ScanningDevice scanningDevice, DeviceLockInfo deviceLockInfo, DistanceUnit distanceUnit, bool keepScanShapes)
		{
			if (m_AcquiredDevices.ContainsKey(scanningDevice))
			{
				if ((m_AcquiredDevices[scanningDevice] as DeviceLockInfo).Key != deviceLockInfo.Key)
				{
          throw new ScanningDeviceUsageException(String.Format(CultureInfo.CurrentCulture, String.Concat(LocalizingResources.Framework_ScanningService_ScanningDeviceAlreadyUsed)));
        }
			}
			else
			{
        throw new ScanningDeviceUsageException(String.Format(CultureInfo.CurrentCulture, String.Concat(LocalizingResources.Framework_ScanningService_ScanningDeviceNotAcquired)));
      }

			MessageBoxOptions options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign : 0;
			ScanDocument scanDocument = null;
			try
			{
				scanDocument = m_ScanningManager.CreateScanDocument(scanningDevice.DeviceUniqueName, distanceUnit, keepScanShapes);
			}
			catch (DeviceNotFoundException ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
			}
			catch (DeviceAlreadyInUseException ex2)
			{
				System.Windows.Forms.MessageBox.Show(ex2.Message, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
			}
			return scanDocument;
		}

		public ScanDocument CreateOfflineScanDocument(string deviceClassName, DistanceUnit distanceUnit, bool keepScanShapes)
		{
			MessageBoxOptions options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign : 0;
			ScanDocument scanDocument = null;
			try
			{
				// A null or empty class name selects the overload that takes no device class.
				scanDocument = (string.IsNullOrEmpty(deviceClassName) ? m_ScanningManager.CreateScanDocumentOffline(distanceUnit, keepScanShapes) : m_ScanningManager.CreateScanDocumentOffline(deviceClassName, distanceUnit, keepScanShapes));
			}
			catch (OfflineServicesNotSupportedException ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
			}
			catch (DeviceClassNotFoundException ex2)
			{
				System.Windows.Forms.MessageBox.Show(ex2.Message, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
			}
			return scanDocument;
		}

    /// <summary>
    /// Removing a device that is not acquired does nothing; OnStatusChanged calls this when a
    /// connection drops.
    /// </summary>
    public void ReleaseDevice(ScanningDevice scanningDevice)
    {
      lock (m_AcquiredDevices.SyncRoot)
      {
        if (m_AcquiredDevices.ContainsKey(scanningDevice))
        {
          m_AcquiredDevices.Remove(scanningDevice);
        }
      }
    }

    public DeviceStatusSnapshot GetDeviceStatusSnapshot(ScanningDevice scanningDevice)
    {
      return m_ScanningManager.GetDeviceStatusSnapshot(scanningDevice.DeviceUniqueName);
    }

    public DeviceConfigurationData GetDeviceConfigurationData(ScanningDevice scanningDevice)
    {
      return m_ScanningManager.GetDeviceConfigurationData(scanningDevice.DeviceUniqueName);
    }

    /// <summary>
    /// Syncs the selection from the explorer, then finds the first acquired entry owned by
    /// projectEditor. If that device is still detected and not already selected, it becomes the
    /// selection and the event fires. Hashtable order decides which device wins when an editor owns
    /// several.
    /// </summary>
    public void SelectAcquiredScanningDevice(IProjectEditor projectEditor)
    {
      m_DeviceExplorerViewModel.SelectLastDevice();

      m_SelectedDevice = m_DeviceExplorerViewModel.SelectedDevice;

      // Takes the device-list lock before the acquisition lock, the same order as
      // DetectScanningDevices through ReleaseDevice.
      lock (((ICollection)m_DevicesDetected).SyncRoot)
      lock (m_AcquiredDevices.SyncRoot)
      {
        IDictionaryEnumerator dictionaryEnumerator = m_AcquiredDevices.GetEnumerator();
        for (bool flag2 = true; dictionaryEnumerator.MoveNext() && flag2; )
        {
          DeviceLockInfo deviceLockInfo = dictionaryEnumerator.Value as DeviceLockInfo;
          if (deviceLockInfo.Owner == projectEditor)
          {
            // Re-entering a lock this thread already holds is allowed because Monitor locks are
            // reentrant.
            lock (((ICollection)m_DevicesDetected).SyncRoot)
            {
              foreach (ScanningDevice item in m_DevicesDetected)
              {
                if (dictionaryEnumerator.Key == item)
                {
                  if (item != m_SelectedDevice)
                  {
                    m_SelectedDevice = item;
                    this.DeviceSelectionChanged(m_SelectedDevice, EventArgs.Empty);
                    m_DeviceExplorerViewModel.SelectLastDevice();
                  }
                  flag2 = false;
                  break;
                }
              }
            }

            // The search stops at the first entry owned by the editor, even if its device is no
            // longer detected.
            break;
          }
        }
      }
    }

    /// <summary>
    /// Returns the editor that acquired the device, or null when it is not acquired.
    /// </summary>
    public IProjectEditor SelectAcquiredProjectEditor(ScanningDevice scanningDevice)
    {
      lock (m_AcquiredDevices.SyncRoot)
      {
        if (m_AcquiredDevices.ContainsKey(scanningDevice))
        {
          DeviceLockInfo deviceLockInfo = m_AcquiredDevices[scanningDevice] as DeviceLockInfo;
          return deviceLockInfo.Owner;
        }

        return null;
      }
    }

    /// <summary>
    /// Each call replaces the stored view model that the selection methods read from.
    /// </summary>
    public IView CreateDeviceExplorerView()
    {
      m_DeviceExplorerViewModel = new DeviceExplorerViewModel(m_ApplicationService, this);
      return m_DeviceExplorerViewModel;
    }

    /// <summary>
    /// Loads the saved file list before initializing auto-save and returns the manager to the
    /// caller; no scanning state is involved.
    /// </summary>
    public AutoSaveManager InitializeAutoSave()
    {
      AutoSaveManager autoSaveManager = new AutoSaveManager(m_ApplicationService);
      autoSaveManager.LoadAutoSavedFileList();
      autoSaveManager.InitializeAutoSave();
      return autoSaveManager;
    }

    /// <summary>
    /// A rescan can raise DeviceListChanged, which is handled by
    /// m_ScanningManager_DeviceListChanged above.
    /// </summary>
    internal void RescanDevices()
    {
      m_ScanningManager.RescanDevices();
    }

    public ScanDeviceManager DeviceManager => m_ScanningManager;
  }
}
