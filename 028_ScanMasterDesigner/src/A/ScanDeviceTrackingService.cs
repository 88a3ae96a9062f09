namespace A
{
    using System;
    using System.Collections.Generic;
    using System.Collections;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using System.Windows.Threading;
    using System.Windows.Input;
    using System.Reflection;
    using System.Globalization;
    using WelveVex.ScanDevice;
    using WelveVex.ScanDevice.Base;
    using ScanMasterDesigner;
    using ScanMasterDesigner.Framework.Extensions;
    using ScanMasterDesigner.Framework;
    using ScanMasterDesigner.Framework.Wpf;
    using ScanMasterDesigner.Framework.UsersAndGroups;
    using Ixtador.Framework;

    /// <summary>
    /// Implements IScanningService. An instance built by the constructor cannot do any device work
    /// until Initialize has run, because deviceManager stays null until InitializeDeviceManager
    /// creates it.
    /// </summary>
    internal class ScanDeviceTrackingService : IScanningService
    {
        // Fields
        private IApplicationService applicationService;
        /// <summary>
        /// Created in InitializeDeviceManager. Every device query and command goes through it.
        /// Members such as DeviceClasses, GetDeviceClass and GetDeviceStatusSnapshot use it without
        /// a null check, so they need Initialize to have run first.
        /// </summary>
        private ScanDeviceManager deviceManager;
        /// <summary>
        /// Devices the manager currently reports, in the order they were first seen. Every read and
        /// write happens while holding this list's ICollection.SyncRoot, and only UpdateDeviceList
        /// adds or removes entries.
        /// </summary>
        private List<ScanningDevice> detectedDevices;
        /// <summary>
        /// Maps a ScanningDevice object to the DeviceLockInfo of the project editor that acquired
        /// it. AcquireScanningDevice adds entries and ReleaseDevice removes them, both under the
        /// table's SyncRoot.
        /// </summary>
        private Hashtable deviceLocks;
        /// <summary>
        /// Preferred default device, read from application preferences in Initialize. When nothing
        /// else is selected, SynchronizeSelectedDevice selects the detected device whose name
        /// matches this UniqueName.
        /// </summary>
        private ScanningDeviceAutoConnectInfo defaultDeviceInfo;
        /// <summary>
        /// Target of all the selected-device actions. It is set by SelectDevice,
        /// SynchronizeSelectedDevice and SelectAcquiredScanningDevice. It is cleared through
        /// SelectDevice(null) when UpdateDeviceList drops the device that is currently selected.
        /// </summary>
        private ScanningDevice selectedDevice;
        /// <summary>
        /// View created by CreateDeviceExplorerView. When it exists, its SelectedDevice replaces
        /// selectedDevice in SynchronizeSelectedDevice and SelectAcquiredScanningDevice.
        /// </summary>
        private TUK deviceExplorer;
        /// <summary>
        /// Backing delegates for the three public events. Their add and remove accessors update
        /// them without locks. deviceSelectionChanged is raised with the chosen device as sender,
        /// not this service.
        /// </summary>
        private System.EventHandler deviceSelectionChanged;
        private System.EventHandler deviceStatusChanged;
        private System.EventHandler deviceListChanged;

        // Methods
        public ScanDeviceTrackingService(IApplicationService service)
        {
            // Only the two collections are created here. deviceManager, defaultDeviceInfo and
            // deviceExplorer stay null until Initialize and CreateDeviceExplorerView run.
            this.applicationService = service;
            this.detectedDevices = new List<ScanningDevice>();
            this.deviceLocks = new Hashtable();
            // Auto-connect needs the device manager, so only Initialize calls StartAutoConnect.
        }

        /// <summary>Initializes the <see cref="ScanDeviceManager" />.</summary>
        private void InitializeDeviceManager()
        {
            // Declared outside the try so that the outer catch can pass an earlier configuration
            // error to HYK.D together with the later failure.
            ConfigurationLoadingException configurationLoadingException = null;
            try
            {
                // The four handlers are attached before LoadConfiguration and InitializeHardware
                // run, so list, status, interlock and gateway events raised during start-up are
                // already handled.
                this.deviceManager = new ScanDeviceManager();
                this.deviceManager.DeviceListChanged += new System.EventHandler(this.DeviceManager_DeviceListChanged);
                this.deviceManager.ScanDeviceGatewayFailed += new System.EventHandler<ScanDeviceGatewayFailedEventArgs>(this.DeviceManager_ScanDeviceGatewayFailed);
                this.deviceManager.DeviceStatusChanged += new System.EventHandler<DeviceStatusChangedEventArgs>(this.DeviceManager_DeviceStatusChanged);
                this.deviceManager.DeviceInterlockTriggered += new System.EventHandler<DeviceInterlockEventArgs>(this.DeviceManager_DeviceInterlockTriggered);
                ScanDeviceManager scanDeviceManager = this.deviceManager;
                // The bitwise OR keeps whatever categories the manager already enables and adds
                // Advanced to them.
                scanDeviceManager.EnabledStatusCategories = scanDeviceManager.EnabledStatusCategories | DeviceStatusCategories.Advanced;
                // Configuration and gateway loading failures are shown to the user and then
                // swallowed, so initialization carries on past them. Any other exception goes to
                // the outer catch.
                try
                {
                    this.deviceManager.LoadConfiguration();
                    this.deviceManager.InitializeHardware();
                }
                catch (ConfigurationLoadingException exception)
                {
                    configurationLoadingException = exception;
                    // The localized text gets the exception message as its only format argument.
                    // The returned DialogResult is not used.
                    DialogResult result = Extensions.MessageBoxUtil.ShowError(LocalizingResources.ScanningService_FailedToLoadConfiguration, new object[] {
                        configurationLoadingException.Message
                    });
                }
                catch (ScanDeviceGatewayLoadingException exception2)
                {
                    DialogResult result2 = Extensions.MessageBoxUtil.ShowError(exception2.Message);
                }
                // Looks up a static non-public method, whose name is given by HXK.A(20328), on the
                // manager's runtime type and invokes it with no arguments. The return value is
                // discarded. If no such method exists, GetMethod returns null and the Invoke call
                // throws, which the outer catch reports and rethrows.
                object obj2 = this.deviceManager.GetType().GetMethod(HXK.A(20328), BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[0]);
            }
            catch (Exception e)
            {
                // configurationLoadingException is non-null here only when a configuration error
                // was already shown and a later step then failed.
                HYK.D(e, this, configurationLoadingException);
                throw;
            }
        }

        /// <summary>
        /// Connects <see cref="ScanningDevice" /> for the specified device unique name.
        /// </summary>
        /// <param name="uniqueName">The device unique name.</param>
        private void ConnectDevice(object uniqueName)
        {
            // Runs on the thread started by ConnectToDevice. It takes object because
            // ParameterizedThreadStart passes its argument untyped. A non-string argument makes
            // the cast below throw InvalidCastException, which is reported and rethrown on this
            // worker thread.
            string text1 = null;
            MessageBoxOptions serviceNotification = 0;
            DeviceCommunicationFailureException exception = null;
            DeviceFailureException exception3 = null;
            try
            {
                text1 = (string)uniqueName;
                // Right-to-left UI cultures get RtlReading so the message reads correctly; all
                // other cultures get ServiceNotification. Each handler below passes these options
                // to MessageBox.Show, and the same choice is repeated in most other methods that
                // show a message.
                serviceNotification = (MessageBoxOptions)((CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft) ? (MessageBoxOptions.RtlReading) : (MessageBoxOptions.ServiceNotification));
                try
                {
                    // A successful Connect returns without any message. Each known failure type
                    // below shows its own message and also returns, so none of them reach the
                    // outer catch.
                    this.deviceManager.Connect(text1);
                    return;
                }
                catch (DeviceNotFoundException)
                {
                    DialogResult result = MessageBox.Show(LocalizingResources.ErrorMsg_Mainframe_DeviceUnavaialable, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, serviceNotification);
                    return;
                }
                catch (DeviceAlreadyInUseException)
                {
                    DialogResult result2 = MessageBox.Show(LocalizingResources.ErrorMsg_Mainframe_DeviceAlreadyInUse, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, serviceNotification);
                    return;
                }
                catch (DeviceCommunicationFailureException exception1)
                {
                    exception = exception1;
                    // The localized format string gets the device's own text,
                    // exception.DeviceMessage, as its only argument.
                    DialogResult result3 = MessageBox.Show(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_Mainframe_CommunicationFailed, new object[] {
                        exception.DeviceMessage
                    }), ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, serviceNotification);
                    return;
                }
                catch (DeviceFailureException exception2)
                {
                    exception3 = exception2;
                    // Works like the communication case but uses the connection-failed text.
                    // Because the catch for DeviceCommunicationFailureException comes first, that
                    // exception is always handled there and never here.
                    DialogResult result4 = MessageBox.Show(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_Mainframe_ConnectionFailed, new object[] {
                        exception3.DeviceMessage
                    }), ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, serviceNotification);
                    return;
                }
            }
            catch (Exception e)
            {
                HYK.F(e, this, uniqueName, text1, serviceNotification, exception, exception3);
                throw;
            }
        }


        /// <summary>Loads configuration data from scan device.</summary>
        private void LoadConfigurationFromDevice()
        {
            // Worker body started by LoadConfigurationFromSelectedDevice. It shows its own warning
            // on a configuration failure, because no caller is waiting for a result.
            MessageBoxOptions serviceNotification = 0;
            ConfigurationLoadingException configurationLoadingException = null;
            try
            {
                serviceNotification = (MessageBoxOptions)((CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft) ? (MessageBoxOptions.RtlReading) : (MessageBoxOptions.ServiceNotification));
                try
                {
                    // selectedDevice is read when this thread runs, not when it was started. If
                    // the selection was cleared in between, the NullReferenceException goes to the
                    // outer catch.
                    this.deviceManager.LoadConfigurationDataFromScanDevice(this.selectedDevice.DeviceUniqueName);
                    return;
                }
                catch (ConfigurationLoadingException exception)
                {
                    configurationLoadingException = exception;
                    // The exception message is passed through string.Format with no arguments and
                    // shown as a warning. The method then ends normally instead of rethrowing.
                    DialogResult result = MessageBox.Show(string.Format(CultureInfo.CurrentCulture, configurationLoadingException.Message, new object[0]), ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, serviceNotification);
                }
            }
            catch (Exception e)
            {
                HYK.B(e, this, serviceNotification, configurationLoadingException);
                throw;
            }
        }

        /// <summary>
        /// Manages the scanning device list that will be shown in Device Manager window.
        /// </summary>
        private void UpdateDeviceList()
        {
            // Reconciles detectedDevices with the manager's current list of names, in two passes
            // under the list's lock. The first pass refreshes or adds each listed name. The second
            // pass walks backwards and removes each device whose name is no longer listed.
            string[] deviceList = null;
            bool flag = false;
            object no = null;
            bool flag2 = false;
            string[] strArray = null;
            int i = 0;
            string text1 = null;
            bool flag3 = false;
            int j = 0;
            ScanningDevice device = null;
            ScanningDevice device2 = null;
            int k = 0;
            ScanningDevice device3 = null;
            bool flag4 = false;
            string text2 = null;
            try
            {
                // The name list is fetched once, before the lock is taken, and both passes compare
                // against this same snapshot.
                deviceList = this.deviceManager.GetDeviceList();
                flag = false;
                no = ((ICollection)this.detectedDevices).SyncRoot;
                flag2 = false;
                try
                {
                    // The ref-bool overload sets flag2 only once the lock is actually taken, so
                    // the finally block releases only a lock that was acquired. FindDevice,
                    // GetDetectedDevices, SynchronizeSelectedDevice and
                    // SelectAcquiredScanningDevice lock the same SyncRoot, so they never see the
                    // list half-updated.
                    Monitor.Enter(no, ref flag2);
                    strArray = deviceList;
                    for (i = 0; i < strArray.Length; i++)
                    {
                        text1 = strArray[i];
                        flag3 = false;
                        // Linear search. For n listed names and m known devices, this pass makes
                        // up to n times m name comparisons.
                        for (j = 0; j < this.detectedDevices.Count; j++)
                        {
                            device = this.detectedDevices[j];
                            if (device.DeviceUniqueName == text1)
                            {
                                // A known device keeps its object identity, which matters because
                                // deviceLocks and selectedDevice hold references to it. Only its
                                // friendly name and status are refreshed.
                                device.DeviceFriendlyName = this.deviceManager.GetDeviceFriendlyName(text1);
                                // UpdateDeviceStatus may call ReleaseDevice, which takes the
                                // deviceLocks lock while this list lock is still held.
                                this.UpdateDeviceStatus(device);
                                flag3 = true;
                                break;
                            }
                        }
                        if (flag3)
                        {
                            continue;
                        }
                        // A new name gets a fresh ScanningDevice added at the end, and flag
                        // records that listeners must be told.
                        device2 = new ScanningDevice(text1, this.deviceManager.GetDeviceFriendlyName(text1));
                        this.detectedDevices.Add(device2);
                        this.UpdateDeviceStatus(device2);
                        flag = true;
                    }
                    // Walking from the last index down means RemoveAt only shifts entries that
                    // have already been checked. Example: names [A, B] and devices [B, C]. The
                    // first pass refreshes B and appends A, giving [B, C, A]. This pass keeps A,
                    // removes C at index 1 and keeps B, leaving [B, A] with flag set to true.
                    for (k = this.detectedDevices.Count - 1; k >= 0; k--)
                    {
                        device3 = this.detectedDevices[k];
                        flag4 = false;
                        strArray = deviceList;
                        for (i = 0; i < strArray.Length; i++)
                        {
                            text2 = strArray[i];
                            if (device3.DeviceUniqueName == text2)
                            {
                                flag4 = true;
                                break;
                            }
                        }
                        if (flag4)
                        {
                            continue;
                        }
                        // Before the selected device is dropped, the selection is cleared.
                        // SelectDevice(null) raises deviceSelectionChanged with a null sender
                        // while this lock is still held.
                        if (this.SelectedDevice == this.detectedDevices[k])
                        {
                            bool result = this.SelectDevice(null);
                        }
                        this.detectedDevices.RemoveAt(k);
                        flag = true;
                    }
                }
                finally
                {
                    if (flag2)
                    {
                        Monitor.Exit(no);
                    }
                }
                // Listeners are called only after the lock is released, and only when a device was
                // added or removed. Refreshing friendly names or statuses alone does not raise
                // this event.
                if (flag && (this.deviceListChanged != null))
                {
                    this.deviceListChanged(this, EventArgs.Empty);
                }
            }
            catch (Exception e)
            {
                HYK.A(e, new object[] {
                    this, deviceList, flag, no, flag2, strArray, i, text1, flag3, j, device, device2, k, device3, flag4, text2
                });
                throw;
            }
        }

        /// <summary>
        /// Handles the DeviceStatusChanged event of the DeviceManager control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">The <see cref="WelveVex.ScanDevice.DeviceStatusChangedEventArgs" /> instance containing the event data.</param>
        private void DeviceManager_DeviceStatusChanged(object sender, DeviceStatusChangedEventArgs args)
        {
            // Status events for names not yet in detectedDevices are ignored and raise nothing. A
            // device joins that list only when UpdateDeviceList sees it.
            ScanningDevice innerScanningDevice = null;
            try
            {
                innerScanningDevice = this.FindDevice(args.DeviceUniqueName);
                if (innerScanningDevice != null)
                {
                    // The friendly name is refreshed along with the status. Listeners then receive
                    // deviceStatusChanged with this service as sender.
                    innerScanningDevice.DeviceFriendlyName = this.deviceManager.GetDeviceFriendlyName(args.DeviceUniqueName);
                    this.UpdateDeviceStatus(innerScanningDevice);
                    if (this.deviceStatusChanged != null)
                    {
                        this.deviceStatusChanged(this, EventArgs.Empty);
                    }
                }
            }
            catch (Exception e)
            {
                HYK.E(e, this, sender, args, innerScanningDevice);
                throw;
            }
        }

        /// <summary>
        /// Updates specified <see cref="ScanningDevice" /> status.
        /// </summary>
        /// <param name="scanningDevice">The scanning device.</param>
        private void UpdateDeviceStatus(ScanningDevice scanningDevice)
        {
            // A null snapshot leaves the device's stored statuses as they were, but the command
            // requery below is still queued.
            DeviceStatusSnapshot deviceStatusSnapshot = null;
            try
            {
                deviceStatusSnapshot = this.deviceManager.GetDeviceStatusSnapshot(scanningDevice.DeviceUniqueName);
                if (deviceStatusSnapshot != null)
                {
                    scanningDevice.ConnectionStatus = deviceStatusSnapshot.ConnectionStatus;
                    scanningDevice.ScanningStatus = deviceStatusSnapshot.ScanningStatus;
                    // Any connection status other than NotSet or Unknown frees the device from
                    // whichever project editor acquired it. AutoConnect stops retrying when it
                    // sees either of these same two states.
                    if (scanningDevice.ConnectionStatus != ConnectionStatus.NotSet)
                    {
                        if (scanningDevice.ConnectionStatus != ConnectionStatus.Unknown)
                        {
                            this.ReleaseDevice(scanningDevice);
                        }
                    }
                }
                // InvalidateRequerySuggested makes WPF commands run their CanExecute checks again.
                // Because the call is queued through DispatcherHelper.BeginInvokeOnMain at
                // DataBind priority rather than run here, UpdateDeviceList does not wait on it
                // while holding its lock.
                DispatcherHelper.BeginInvokeOnMain(new Action(() => CommandManager.InvalidateRequerySuggested()), DispatcherPriority.DataBind, new object[0]);
            }
            catch (Exception e)
            {
                HYK.B(e, this, scanningDevice, deviceStatusSnapshot);
                throw;
            }
        }

        /// <summary>
        /// Handles the DeviceInterlockTriggered event of the DeviceManager control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">The <see cref="DeviceInterlockEventArgs" /> instance containing the event data.</param>
        private void DeviceManager_DeviceInterlockTriggered(object sender, DeviceInterlockEventArgs args)
        {
            // Shows a stop message naming the interlock and the device, then clears the interlock
            // on the manager. MessageBox.Show is modal, so ClearInterlock runs only after the user
            // dismisses the box.
            MessageBoxOptions options = 0;
            StringBuilder builder = null;
            try
            {
                options = (MessageBoxOptions)((CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft) ? (MessageBoxOptions.RtlReading) : (MessageBoxOptions.ServiceNotification));
                builder = new StringBuilder();
                // Each line is a localized label joined to its value and passed to string.Format
                // with no arguments. The device line ends with a closing double quote after the
                // friendly name.
                builder.AppendLine(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ScanningService_ErrorMsg_InterlockNameForInterlock + args.InterlockName, new object[0]));
                builder.AppendLine(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ScanningService_ErrorMsg_InterlockDeviceForInterlock + this.deviceManager.GetDeviceFriendlyName(args.DeviceUniqueName) + "\"", new object[0]));
                // The device's own message is used when there is one. The localized default text
                // is used only when args.Message is null or empty.
                if (!string.IsNullOrEmpty(args.Message))
                {
                    builder.AppendLine(args.Message);
                }
                else
                {
                    builder.AppendLine(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ScanningService_DeviceInterlockTriggeredMessage, new object[0]));
                }
                DialogResult result = MessageBox.Show(string.Format(CultureInfo.CurrentCulture, builder.ToString(), new object[0]), ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
                // Cleared using the same device name and interlock name that the event reported.
                this.deviceManager.ClearInterlock(args.DeviceUniqueName, args.InterlockName);
            }
            catch (Exception e)
            {
                HYK.C(e, this, sender, args, options, builder);
                throw;
            }
        }

        /// <summary>Returns specified device from the available list</summary>
        /// <param name="deviceUniqueName">device key</param>
        /// <returns>desired scanning device</returns>
        private ScanningDevice FindDevice(string deviceUniqueName)
        {
            // Linear search under the list lock. It returns the first device whose
            // DeviceUniqueName equals the argument, or null when none does, which includes an
            // empty list. The finally block releases the lock on both the early return and the
            // fall-through.
            object no = null;
            bool flag = false;
            int i = 0;
            ScanningDevice device = null;
            try
            {
                no = ((ICollection)this.detectedDevices).SyncRoot;
                flag = false;
                try
                {
                    Monitor.Enter(no, ref flag);
                    for (i = 0; i < this.detectedDevices.Count; i++)
                    {
                        if (deviceUniqueName == this.detectedDevices[i].DeviceUniqueName)
                        {
                            device = this.detectedDevices[i];
                            return device;
                        }
                    }
                }
                finally
                {
                    if (flag)
                    {
                        Monitor.Exit(no);
                    }
                }
                return null;
            }
            catch (Exception e)
            {
                HYK.F(e, this, deviceUniqueName, no, flag, i, device);
                throw;
            }
        }

        /// <summary>
        /// Handles the ScanDeviceGatewayFailed event of the DeviceManager control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">The <see cref="WelveVex.ScanDevice.ScanDeviceGatewayFailedEventArgs" /> instance containing the event data.</param>
        private void DeviceManager_ScanDeviceGatewayFailed(object sender, ScanDeviceGatewayFailedEventArgs args)
        {
            MessageBoxOptions serviceNotification = 0;
            try
            {
                // The gateway's own message is shown as it is, with no localized wrapper. Nothing
                // else is done about the failure here.
                serviceNotification = (MessageBoxOptions)((CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft) ? (MessageBoxOptions.RtlReading) : (MessageBoxOptions.ServiceNotification));
                MessageBox.Show(args.Message, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, serviceNotification);
            }
            catch (Exception e)
            {
                HYK.E(e, this, sender, args, serviceNotification);
                throw;
            }
        }

        /// <summary>
        /// Handles the DeviceListChanged event of the DeviceManager control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void DeviceManager_DeviceListChanged(object sender, System.EventArgs args)
        {
            try
            {
                // The order matters. The list is rebuilt first, so that deviceStatusChanged
                // listeners and SynchronizeSelectedDevice both see the new devices, and commands
                // are requeried last. deviceStatusChanged is raised on every list event, even when
                // UpdateDeviceList changed nothing. Unlike UpdateDeviceStatus, this method calls
                // InvalidateRequerySuggested directly on the thread that raised the event.
                this.UpdateDeviceList();
                if (this.deviceStatusChanged != null)
                {
                    this.deviceStatusChanged(this, EventArgs.Empty);
                }
                this.SynchronizeSelectedDevice();
                CommandManager.InvalidateRequerySuggested();
            }
            catch (Exception e)
            {
                HYK.B(e, this, sender, args);
                throw;
            }
        }

        /// <summary>Handles auto connect process</summary>
        private void StartAutoConnect()
        {
            // Starts one thread for each entry in the preference's AutoConnectDeviceList and hands
            // that entry to AutoConnect. A null list starts no threads. IsBackground means pending
            // retries do not keep the process alive once the application exits.
            IEnumerator<ScanningDeviceAutoConnectInfo> enumerator = null;
            ScanningDeviceAutoConnectInfo scanningDevice = null;
            try
            {
                if (this.applicationService.ApplicationPreference.AutoConnectDeviceList != null)
                {
                    enumerator = this.applicationService.ApplicationPreference.AutoConnectDeviceList.GetEnumerator();
                    try
                    {
                        while (enumerator.MoveNext())
                        {
                            scanningDevice = enumerator.Current;
                            // A thread is started on every loop pass, so each preferred device is
                            // retried in parallel and independently of the others.
                            new Thread(new ParameterizedThreadStart(this.AutoConnect))
                            {
                                Name = FVK.ThreadName_ScanningDevice_StartAutoConnectThread,
                                IsBackground = true
                            }.Start(scanningDevice);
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
            catch (Exception e)
            {
                HYK.B(e, this, enumerator, scanningDevice);
                throw;
            }
        }

        /// <summary>Threaded auto connect method</summary>
        /// <param name="autoConnectInfo"></param>
        private void AutoConnect(object autoConnectInfo)
        {
            // Polls one preferred device until it reports a NotSet or Unknown connection status,
            // or until RetryTimeout seconds have passed since the start. Each pass ends with a 500
            // ms sleep, and a pass that starts a connection also waits through up to five
            // one-second checks. Example: with RetryTimeout at 10 and the device never listed,
            // about 20 passes run before the failure notice.
            DateTime now = default(DateTime);
            ScanningDeviceAutoConnectInfo info = null;
            DeviceStatusSnapshot snapshot = null;
            int num2 = 0;
            TimeSpan elapsed = default(TimeSpan);
            try
            {
                now = DateTime.Now;
                // An argument that is not a ScanningDeviceAutoConnectInfo leaves info null. The
                // loop condition then throws NullReferenceException, which is reported and
                // rethrown on this thread.
                info = autoConnectInfo as ScanningDeviceAutoConnectInfo;
                snapshot = null;
                for (elapsed = DateTime.Now - now; elapsed.TotalSeconds < info.RetryTimeout; elapsed = DateTime.Now - now)
                {
                    // The status is queried only when the name appears in the manager's list. An
                    // absent device just waits for the next pass.
                    if (IEnumerableExtensions.Contains<string>(this.deviceManager.GetDeviceList(), info.UniqueName))
                    {
                        snapshot = this.deviceManager.GetDeviceStatusSnapshot(info.UniqueName);
                        if (snapshot != null)
                        {
                            if (snapshot.ConnectionStatus == ConnectionStatus.Disconnected)
                            {
                                // ConnectToDevice starts another thread, so this loop never learns
                                // about a connect failure directly; any failure message comes from
                                // ConnectDevice. This loop only re-reads the status once a second,
                                // up to five times, and returns as soon as NotSet or Unknown
                                // appears. Otherwise control falls through to the 500 ms sleep and
                                // the timeout check.
                                this.ConnectToDevice(info.UniqueName);
                                for (num2 = 0; num2 < 5; num2++)
                                {
                                    Thread.Sleep(0x3e8);
                                    snapshot = this.deviceManager.GetDeviceStatusSnapshot(info.UniqueName);
                                    if (snapshot != null)
                                    {
                                        if ((snapshot.ConnectionStatus == ConnectionStatus.NotSet) || (snapshot.ConnectionStatus == ConnectionStatus.Unknown))
                                        {
                                            return;
                                        }
                                    }
                                }
                            }
                            else if ((snapshot.ConnectionStatus == ConnectionStatus.NotSet) || (snapshot.ConnectionStatus == ConnectionStatus.Unknown))
                            {
                                // A device already at NotSet or Unknown needs no connect call.
                                // Other states, such as Busy, are simply polled again on the next
                                // pass.
                                return;
                            }
                        }
                    }
                    Thread.Sleep(500);
                }
                // Reached only on timeout, and nothing is shown when NotifyOnFailure is off.
                // Otherwise the warning depends on the last observation: the device is not listed
                // now, the last snapshot was Busy, or any other status or a missing snapshot. The
                // last two cases share the HXK.A(20678) text, and every warning gets the entry's
                // FriendlyName as its argument.
                if (info.NotifyOnFailure)
                {
                    // The list is fetched again here, but snapshot still comes from the last pass
                    // that managed to read one.
                    if (!IEnumerableExtensions.Contains<string>(this.deviceManager.GetDeviceList(), info.UniqueName))
                    {
                        Extensions.MessageBoxUtil.ShowWarning(HXK.A(20386), new object[] { info.FriendlyName });
                    }
                    else if (snapshot != null)
                    {
                        if (snapshot.ConnectionStatus != ConnectionStatus.Busy)
                        {
                            Extensions.MessageBoxUtil.ShowWarning(HXK.A(20678), new object[] { info.FriendlyName });
                        }
                        else
                        {
                            Extensions.MessageBoxUtil.ShowWarning(HXK.A(20536), new object[] { info.FriendlyName });
                        }
                    }
                    else
                    {
                        DialogResult result = Extensions.MessageBoxUtil.ShowWarning(HXK.A(20678), new object[] { info.FriendlyName });
                    }
                }
            }
            catch (Exception e)
            {
                HYK.D(e, this, autoConnectInfo, now, info, snapshot, num2, elapsed);
                throw;
            }
        }

        /// <summary>Synchronizes selected device</summary>
        private void SynchronizeSelectedDevice()
        {
            // If an explorer exists, its selection always replaces selectedDevice, even when that
            // selection is null. Only when the result is null and a default device is configured
            // is detectedDevices searched for the default's UniqueName.
            bool flag = false;
            object no = null;
            bool flag2 = false;
            List<ScanningDevice>.Enumerator enumerator = default(List<ScanningDevice>.Enumerator);
            ScanningDevice current = null;
            try
            {
                if (this.deviceExplorer != null)
                {
                    this.selectedDevice = this.deviceExplorer.SelectedDevice;
                }
                if ((this.selectedDevice == null) && (this.defaultDeviceInfo != null))
                {
                    flag = false;
                    no = ((ICollection)this.detectedDevices).SyncRoot;
                    flag2 = false;
                    try
                    {
                        Monitor.Enter(no, ref flag2);
                        enumerator = this.detectedDevices.GetEnumerator();
                        try
                        {
                            while (enumerator.MoveNext())
                            {
                                current = enumerator.Current;
                                if (current.DeviceUniqueName == this.defaultDeviceInfo.UniqueName)
                                {
                                    this.selectedDevice = current;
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
                        if (flag2)
                        {
                            Monitor.Exit(no);
                        }
                    }
                    // deviceSelectionChanged is raised after the list lock is released, and only
                    // when the default device was found. Taking the explorer's selection raises
                    // nothing.
                    if (flag)
                    {
                        this.deviceSelectionChanged(this.selectedDevice, EventArgs.Empty);
                    }
                }
            }
            catch (Exception e)
            {
                HYK.F(e, this, flag, no, flag2, enumerator, current);
                throw;
            }
        }

        /// <summary>
        /// Gets specified device preview information collection.
        /// </summary>
        /// <returns>Specified device preview information collection</returns>
        public ScanningDevice[] GetDetectedDevices()
        {
            // The list is copied under its lock, so callers can walk the returned array while
            // UpdateDeviceList changes the list. The array holds the same ScanningDevice objects,
            // whose names and statuses can still change.
            object no = null;
            bool flag = false;
            ScanningDevice[] deviceArray = null;
            try
            {
                no = ((ICollection)this.detectedDevices).SyncRoot;
                flag = false;
                try
                {
                    Monitor.Enter(no, ref flag);
                    deviceArray = this.detectedDevices.ToArray();
                }
                finally
                {
                    if (flag)
                    {
                        Monitor.Exit(no);
                    }
                }
                return deviceArray;
            }
            catch (Exception e)
            {
                HYK.E(e, this, no, flag, deviceArray);
                throw;
            }
        }

        internal bool IsSelectionLocked()
        {
            try
            {
                return false;
            }
            catch (Exception e)
            {
                HYK.A(e, this);
                throw;
            }
        }

        /// <summary>
        /// Stores the given device as the selection, null included, and raises
        /// deviceSelectionChanged with that device as sender. The result is true on every path.
        /// </summary>
        public bool SelectDevice(ScanningDevice scanningDevice)
        {
            try
            {
                if (this.IsSelectionLocked())
                {
                    this.deviceSelectionChanged(scanningDevice, EventArgs.Empty);
                    return true;
                }
                this.selectedDevice = scanningDevice;
                this.deviceSelectionChanged(scanningDevice, EventArgs.Empty);
                return true;
            }
            catch (Exception e)
            {
                HYK.D(e, this, scanningDevice);
                throw;
            }
        }

        /// <summary>
        /// Tries connecting to device on a separate thread.
        /// </summary>
        /// <param name="uniqueName">device key</param>
        public void ConnectToDevice(string uniqueName)
        {
            try
            {
                // Returns at once. ConnectDevice runs on a new, named foreground thread and
                // reports failures in its own message boxes, so callers get neither a result nor
                // an exception from the connection attempt.
                new Thread(new ParameterizedThreadStart(this.ConnectDevice))
                {
                    Name = FVK.ThreadName_ScanningDevice_ConnectToDeviceTryingThread
                }.Start(uniqueName);
            }
            catch (Exception e)
            {
                HYK.D(e, this, uniqueName);
                throw;
            }
        }

        /// <summary>Connects to selected device</summary>
        public void ConnectSelectedDevice()
        {
            MessageBoxOptions serviceNotification = 0;
            try
            {
                // With nothing selected, the user gets a stop message instead of an exception.
                // Otherwise the connection is started asynchronously through ConnectToDevice.
                if (this.selectedDevice == null)
                {
                    serviceNotification = (MessageBoxOptions)((CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft) ? (MessageBoxOptions.RtlReading) : (MessageBoxOptions.ServiceNotification));
                    DialogResult result = MessageBox.Show(LocalizingResources.ScanningService_NoDeviceSelected, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, serviceNotification);
                }
                else
                {
                    this.ConnectToDevice(this.selectedDevice.DeviceUniqueName);
                }
            }
            catch (Exception e)
            {
                HYK.D(e, this, serviceNotification);
                throw;
            }
        }

        /// <summary>Disconnects from selected device</summary>
        public void DisconnectSelectedDevice()
        {
            try
            {
                if (this.selectedDevice != null)
                {
                    // Unlike connecting, disconnecting runs on the calling thread. Nothing happens
                    // when no device is selected.
                    this.deviceManager.Disconnect(this.selectedDevice.DeviceUniqueName);
                }
            }
            catch (Exception e)
            {
                HYK.A(e, this);
                throw;
            }
        }

        public void ResetSelectedDevice(string resetType)
        {
            try
            {
                if (this.selectedDevice != null)
                {
                    // resetType is compared case-sensitively, using the current culture, against
                    // two constant names from HXK.A. The first name selects ResetScanners and the
                    // second ResetController. Any other value does nothing, as does having no
                    // selection.
                    if (string.Compare(resetType, HXK.A(4001), false) == 0)
                    {
                        this.deviceManager.ResetScanners(this.selectedDevice.DeviceUniqueName);
                    }
                    else if (string.Compare(resetType, HXK.A(3980), false) == 0)
                    {
                        this.deviceManager.ResetController(this.selectedDevice.DeviceUniqueName);
                    }
                }
            }
            catch (Exception e)
            {
                HYK.D(e, this, resetType);
                throw;
            }
        }

        public void RestartSelectedController()
        {
            try
            {
                if (this.selectedDevice != null)
                {
                    // Runs on the calling thread, and only when a device is selected.
                    this.deviceManager.RestartController(this.selectedDevice.DeviceUniqueName);
                }
            }
            catch (Exception e)
            {
                HYK.A(e, this);
                throw;
            }
        }

        /// <summary>Sends Plc priority data in string format</summary>
        /// <param name="strPriorityMessage"></param>
        public void SendPriorityDataSelectedDevice(string strPriorityMessage)
        {
            try
            {
                if (this.selectedDevice != null)
                {
                    // The third argument is fixed at 1, and the message text is passed through
                    // unchanged. Nothing is sent when no device is selected.
                    this.deviceManager.SendPriorityData(this.selectedDevice.DeviceUniqueName, strPriorityMessage, 1);
                }
            }
            catch (Exception e)
            {
                HYK.D(e, this, strPriorityMessage);
                throw;
            }
        }

        /// <summary>Send PLC Stream Data (In String Format)</summary>
        /// <param name="strData"></param>
        public void SendStreamDataSelectedDevice(string strData)
        {
            try
            {
                if (this.selectedDevice != null)
                {
                    // Follows the same pattern as SendPriorityDataSelectedDevice, with the same
                    // fixed third argument, but goes through SendStreamData.
                    this.deviceManager.SendStreamData(this.selectedDevice.DeviceUniqueName, strData, 1);
                }
            }
            catch (Exception e)
            {
                HYK.D(e, this, strData);
                throw;
            }
        }

        /// <summary>Closes all device connections and close Device Manager</summary>
        public void Close()
        {
            try
            {
                // The null check lets Close be called before Initialize has created the manager.
                // detectedDevices and deviceLocks are left as they are.
                if (this.deviceManager != null)
                {
                    this.deviceManager.Close();
                }
            }
            catch (Exception e)
            {
                HYK.A(e, this);
                throw;
            }
        }

        /// <summary>Shows Device manager</summary>
        public void ShowDeviceManager()
        {
            DeviceStatusSnapshot snapshot = null;
            MessageBoxOptions serviceNotification = 0;
            try
            {
                // A missing snapshot, or one that is both NotFound and Offline, gets the
                // not-connected warning. Every other state opens the EVK dialog for the selected
                // device. Here right-to-left cultures get RtlReading combined with
                // ServiceNotification, unlike most other message boxes in this class.
                if (this.selectedDevice != null)
                {
                    snapshot = this.deviceManager.GetDeviceStatusSnapshot(this.selectedDevice.DeviceUniqueName);
                    if ((snapshot == null) || ((snapshot.ConnectionStatus == ConnectionStatus.NotFound) && (snapshot.ScanningStatus == ScanningStatus.Offline)))
                    {
                        serviceNotification = (MessageBoxOptions)((CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft) ? (MessageBoxOptions.RtlReading | MessageBoxOptions.ServiceNotification) : (MessageBoxOptions.ServiceNotification));
                        DialogResult result = MessageBox.Show(LocalizingResources.ErrorMsg_General_DeviceIsNotConected, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, serviceNotification);
                    }
                    else if ((this.deviceManager != null) && (this.selectedDevice != null))
                    {
                        EVK evk = new EVK(this.deviceManager, this.selectedDevice.DeviceUniqueName);
                        // ShowDialog blocks the calling thread until the dialog closes.
                        evk.ShowDialog();
                    }
                }
            }
            catch (Exception e)
            {
                HYK.B(e, this, snapshot, serviceNotification);
                throw;
            }
        }

        /// <summary>
        /// Shows <see cref="WelveVex.ScanDevice.Base.DeviceProperties" /> page for selected device.
        /// </summary>
        public void ShowDeviceProperties()
        {
            try
            {
                if (this.selectedDevice != null)
                {
                    // The window model is given this service, not the device. Here the selected
                    // device is only checked to exist.
                    IOStatusWindowViewModel ioStatusWindow = new IOStatusWindowViewModel(this);
                    ioStatusWindow.OpenWindow();
                }
            }
            catch (Exception e)
            {
                HYK.A(e, this);
                throw;
            }
        }

        /// <summary>Shows device configuration property pages</summary>
        public void ShowConfigurationPropertyPages()
        {
            DeviceStatusSnapshot snapshot = null;
            MessageBoxOptions serviceNotification = 0;
            try
            {
                if (this.selectedDevice != null)
                {
                    // Unlike ShowDeviceManager, a null snapshot does not block the pages. Only the
                    // combination of NotFound and Offline shows the warning and returns.
                    snapshot = this.deviceManager.GetDeviceStatusSnapshot(this.selectedDevice.DeviceUniqueName);
                    if (snapshot != null)
                    {
                        if (snapshot.ConnectionStatus == ConnectionStatus.NotFound)
                        {
                            if (snapshot.ScanningStatus == ScanningStatus.Offline)
                            {
                                serviceNotification = (MessageBoxOptions)((CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft) ? (MessageBoxOptions.RtlReading | MessageBoxOptions.ServiceNotification) : (MessageBoxOptions.ServiceNotification));
                                DialogResult result = MessageBox.Show(LocalizingResources.ErrorMsg_General_DeviceIsNotConected, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, serviceNotification);
                                return;
                            }
                        }
                    }
                    if (this.deviceManager != null)
                    {
                        // The second argument is whether UserManager allows the current user the
                        // DeviceConfiguration Modify feature, so the property pages receive the
                        // user's edit permission as a flag.
                        this.deviceManager.ShowDevicePropertyPages(this.selectedDevice.DeviceUniqueName, UserManager.IsFeatureAllowed((Feature)RuleMatrix.DeviceManageRule.DeviceConfiguration.Modify));
                    }
                }
            }
            catch (Exception e)
            {
                HYK.B(e, this, snapshot, serviceNotification);
                throw;
            }
        }

        /// <summary>Shows device's information page.</summary>
        internal void ShowDeviceInformation()
        {
            try
            {
                if (this.selectedDevice != null)
                {
                    if (this.deviceManager != null)
                    {
                        // Shown only when a device is selected and the manager exists. Otherwise
                        // the call does nothing.
                        this.deviceManager.ShowDeviceInformation(this.selectedDevice.DeviceUniqueName);
                    }
                }
            }
            catch (Exception e)
            {
                HYK.A(e, this);
                throw;
            }
        }

        internal void Initialize(IApplicationService service)
        {
            try
            {
                // The manager must exist before StartAutoConnect runs, because each auto-connect
                // thread calls deviceManager straight away. The default-device read and
                // StartAutoConnect use the service passed here, which replaces the one given to
                // the constructor.
                this.InitializeDeviceManager();
                this.applicationService = service;
                this.defaultDeviceInfo = this.applicationService.ApplicationPreference.DefaultSelectedDevice;
                this.StartAutoConnect();
            }
            catch (Exception e)
            {
                HYK.D(e, this, service);
                throw;
            }
        }

        /// <summary>Get Device Class from class Manager (from device details XML).</summary>
        /// <param name="scanningDevice"></param>
        /// <returns></returns>
        public string GetDeviceClass(ScanningDevice scanningDevice)
        {
            try
            {
                // A null scanningDevice throws NullReferenceException, which is reported and
                // rethrown.
                return this.deviceManager.GetDeviceClass(scanningDevice.DeviceUniqueName);
            }
            catch (Exception e)
            {
                HYK.D(e, this, scanningDevice);
                throw;
            }
        }

        /// <summary>Loads configuration from selected device on a separate thread.</summary>
        public void LoadConfigurationFromSelectedDevice()
        {
            try
            {
                // Only checks that something is selected at this moment; the worker reads
                // selectedDevice again when it runs. The thread is a foreground thread, so a long
                // load keeps the process running until it finishes.
                if (this.selectedDevice != null)
                {
                    new Thread(new ThreadStart(this.LoadConfigurationFromDevice))
                    {
                        Name = FVK.ThreadName_ScanningDevice_LoadConfigurationFromDeviceTryingThread
                    }.Start();
                }
            }
            catch (Exception e)
            {
                HYK.A(e, this);
                throw;
            }
        }

        /// <summary>Returns true if Device supports loading configuration from device</summary>
        public bool CanLoadConfigurationFromDevice
        {
            get
            {
                try
                {
                    // With no device selected, reading DeviceUniqueName throws
                    // NullReferenceException, which is reported and rethrown. Callers should read
                    // this only while a device is selected.
                    return this.deviceManager.CanLoadConfigurationDataFromScanDevice(this.selectedDevice.DeviceUniqueName);
                }
                catch (Exception e)
                {
                    HYK.A(e, this);
                    throw;
                }
            }
        }

        /// <summary>Acquires Scanning device for Project Editor</summary>
        /// <param name="scanningDevice"></param>
        /// <param name="ownershipRequester"></param>
        /// <returns></returns>
        public DeviceLockInfo AcquireScanningDevice(ScanningDevice scanningDevice, IProjectEditor ownershipRequester)
        {
            object no = null;
            bool flag = false;
            DeviceLockInfo lockInfo = null;
            DeviceLockInfo acquiredLockInfo = null;
            try
            {
                // A null editor is rejected with ArgumentNullException, whose parameter name and
                // message come from HXK.A. A null device returns null without touching the table.
                if (ownershipRequester == null)
                {
                    throw new ArgumentNullException(HXK.A(20745), HXK.A(20782));
                }
                if (scanningDevice != null)
                {
                    no = this.deviceLocks.SyncRoot;
                    flag = false;
                    try
                    {
                        Monitor.Enter(no, ref flag);
                        // A device has at most one owner at a time. A second acquisition, even by
                        // the same editor, throws ScanningDeviceUsageException until ReleaseDevice
                        // removes the entry.
                        if (this.deviceLocks.ContainsKey(scanningDevice))
                        {
                            throw new ScanningDeviceUsageException(HXK.A(20853));
                        }
                        // The key comes from a newly created Random, so it lies between 0 and
                        // int.MaxValue - 1. CreateScanDocument compares this key to confirm that
                        // the caller holds the lock.
                        lockInfo = new DeviceLockInfo(new Random().Next(), ownershipRequester);
                        this.deviceLocks.Add(scanningDevice, lockInfo);
                        acquiredLockInfo = lockInfo;
                        return acquiredLockInfo;
                    }
                    finally
                    {
                        if (flag)
                        {
                            Monitor.Exit(no);
                        }
                    }
                }
                return null;
            }
            catch (Exception e)
            {
                HYK.D(e, this, scanningDevice, ownershipRequester, no, flag, lockInfo, acquiredLockInfo);
                throw;
            }
        }

        /// <summary>Creates scan document from specified device</summary>
        /// <param name="scanningDevice">Scanning device</param>
        /// <param name="deviceLockInfo">device lock info</param>
        /// <param name="distanceUnit">distance unit</param>
        /// <param name="keepScanShapes">keep raw scan shapes</param>
        /// <returns>Scan document</returns>
        public ScanDocument CreateScanDocument(ScanningDevice scanningDevice, DeviceLockInfo deviceLockInfo, DistanceUnit distanceUnit, bool keepScanShapes)
        {
            MessageBoxOptions serviceNotification = 0;
            ScanDocument document = null;
            try
            {
                // The caller must hold the device's current lock. No entry throws one
                // ScanningDeviceUsageException, and an entry with a different key throws another.
                // Example: if an editor acquired the device with key 42 and the caller passes a
                // DeviceLockInfo with key 7, the mismatch branch throws.
                if (this.deviceLocks.ContainsKey(scanningDevice))
                {
                    if ((this.deviceLocks[scanningDevice] as DeviceLockInfo).Key != deviceLockInfo.Key)
                    {
                        throw new ScanningDeviceUsageException(HXK.A(20936));
                    }
                }
                else
                {
                    throw new ScanningDeviceUsageException(HXK.A(21055));
                }
                serviceNotification = (MessageBoxOptions)((CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft) ? (MessageBoxOptions.RtlReading) : (MessageBoxOptions.ServiceNotification));
                document = null;
                try
                {
                    // Not-found and in-use failures are shown to the user and leave document null,
                    // so callers must handle a null result. Any other exception goes to the outer
                    // catch.
                    document = this.deviceManager.CreateScanDocument(scanningDevice.DeviceUniqueName, distanceUnit, keepScanShapes);
                }
                catch (DeviceNotFoundException exception)
                {
                    DialogResult result = MessageBox.Show(exception.Message, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, serviceNotification);
                }
                catch (DeviceAlreadyInUseException exception2)
                {
                    MessageBox.Show(exception2.Message, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, serviceNotification);
                }
                return document;
            }
            catch (Exception e)
            {
                HYK.D(e, this, scanningDevice, deviceLockInfo, distanceUnit, keepScanShapes, serviceNotification, document);
                throw;
            }
        }

        /// <summary>Creates offline scan document from specified device</summary>
        /// <param name="deviceClassName">device unique name</param>
        /// <param name="distanceUnit">distance unit</param>
        /// <param name="keepScanShapes">keep raw scan shapes</param>
        /// <returns>Scan document</returns>
        public ScanDocument CreateOfflineScanDocument(string deviceClassName, DistanceUnit distanceUnit, bool keepScanShapes)
        {
            MessageBoxOptions serviceNotification = 0;
            ScanDocument document = null;
            try
            {
                serviceNotification = (MessageBoxOptions)((CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft) ? (MessageBoxOptions.RtlReading) : (MessageBoxOptions.ServiceNotification));
                document = null;
                try
                {
                    // A null or empty class name selects the manager's overload that takes no
                    // device class.
                    if (string.IsNullOrEmpty(deviceClassName))
                    {
                        document = this.deviceManager.CreateScanDocumentOffline(distanceUnit, keepScanShapes);
                    }
                    else
                    {
                        document = this.deviceManager.CreateScanDocumentOffline(deviceClassName, distanceUnit, keepScanShapes);
                    }
                }
                catch (OfflineServicesNotSupportedException exception)
                {
                    // Both handled failures show the exception message as a warning and return
                    // null.
                    MessageBox.Show(exception.Message, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, serviceNotification);
                }
                catch (DeviceClassNotFoundException exception2)
                {
                    MessageBox.Show(exception2.Message, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, serviceNotification);
                }
                return document;
            }
            catch (Exception e)
            {
                HYK.F(e, this, deviceClassName, distanceUnit, keepScanShapes, serviceNotification, document);
                throw;
            }
        }

        // Properties
        /// <summary>Gets currently Selected Scanning Device</summary>
        public ScanningDevice SelectedDevice
        {
            get
            {
                try
                {
                    // Returned without locking, so the value can change afterwards through
                    // SynchronizeSelectedDevice, the list handler or SelectAcquiredScanningDevice.
                    return this.selectedDevice;
                }
                catch (Exception e)
                {
                    HYK.A(e, this);
                    throw;
                }
            }
        }

        /// <summary>Gets device class names</summary>
        public string[] DeviceClasses
        {
            get
            {
                try
                {
                    // Passed through from the manager, so it needs Initialize to have run.
                    return this.deviceManager.DeviceClasses;
                }
                catch (Exception e)
                {
                    HYK.A(e, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets enabled device status categories of <see cref="ScanDeviceManager" />.
        /// </summary>
        public DeviceStatusCategories EnabledStatusCategories
        {
            get
            {
                try
                {
                    return this.deviceManager.EnabledStatusCategories;
                }
                catch (Exception e)
                {
                    HYK.A(e, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    // The value goes straight to the manager and replaces the whole set. A value
                    // without Advanced removes the category that InitializeDeviceManager added.
                    this.deviceManager.EnabledStatusCategories = value;
                }
                catch (Exception e)
                {
                    HYK.D(e, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets Status refresh interval in milliseconds of <see cref="ScanDeviceManager" />.
        /// </summary>
        public int StatusRefreshInterval
        {
            get
            {
                try
                {
                    // Read-only value from the manager, given in milliseconds.
                    return this.deviceManager.StatusRefreshInterval;
                }
                catch (Exception e)
                {
                    HYK.A(e, this);
                    throw;
                }
            }
        }

        /// <summary>Event for when selected device is changed</summary>
        public event EventHandler DeviceSelectionChanged
        {
            add
            {
                EventHandler handler = null;
                EventHandler handler2 = null;
                EventHandler handler3 = null;
                try
                {
                    // Lock-free update: read the current delegate, build the combined one, and
                    // store it only if the field still holds what was read. CompareExchange
                    // returns the field's previous value, so a mismatch means another thread
                    // changed it in between, and the loop retries from that value.
                    handler = this.deviceSelectionChanged;
                    do
                    {
                        handler2 = handler;
                        handler3 = (EventHandler)Delegate.Combine(handler2, value);
                        handler = Interlocked.CompareExchange<EventHandler>(ref this.deviceSelectionChanged, handler3, handler2);
                    }
                    while (handler != handler2);
                }
                catch (Exception e)
                {
                    HYK.C(e, this, value, handler, handler2, handler3);
                    throw;
                }
            }
            remove
            {
                EventHandler handler = null;
                EventHandler handler2 = null;
                EventHandler handler3 = null;
                try
                {
                    // The same retry loop as add, but using Delegate.Remove. Removing a handler
                    // that was never added leaves the delegate unchanged.
                    handler = this.deviceSelectionChanged;
                    do
                    {
                        handler2 = handler;
                        handler3 = (EventHandler)Delegate.Remove(handler2, value);
                        handler = Interlocked.CompareExchange<EventHandler>(ref this.deviceSelectionChanged, handler3, handler2);
                    }
                    while (handler != handler2);
                }
                catch (Exception e)
                {
                    HYK.C(e, this, value, handler, handler2, handler3);
                    throw;
                }
            }
        }

        /// <summary>Event for when device status is changed</summary>
        public event EventHandler DeviceStatusChanged
        {
            add
            {
                EventHandler handler = null;
                EventHandler handler2 = null;
                EventHandler handler3 = null;
                try
                {
                    // The same compare-and-swap loop as DeviceSelectionChanged, applied to
                    // deviceStatusChanged.
                    handler = this.deviceStatusChanged;
                    do
                    {
                        handler2 = handler;
                        handler3 = (EventHandler)Delegate.Combine(handler2, value);
                        handler = Interlocked.CompareExchange<EventHandler>(ref this.deviceStatusChanged, handler3, handler2);
                    }
                    while (handler != handler2);
                }
                catch (Exception e)
                {
                    HYK.C(e, this, value, handler, handler2, handler3);
                    throw;
                }
            }
            remove
            {
                EventHandler handler = null;
                EventHandler handler2 = null;
                EventHandler handler3 = null;
                try
                {
                    handler = this.deviceStatusChanged;
                    do
                    {
                        handler2 = handler;
                        handler3 = (EventHandler)Delegate.Remove(handler2, value);
                        handler = Interlocked.CompareExchange<EventHandler>(ref this.deviceStatusChanged, handler3, handler2);
                    }
                    while (handler != handler2);
                }
                catch (Exception e)
                {
                    HYK.C(e, this, value, handler, handler2, handler3);
                    throw;
                }
            }
        }

        /// <summary>Event for when the device list is changed</summary>
        public event EventHandler DeviceListChanged
        {
            add
            {
                EventHandler handler = null;
                EventHandler handler2 = null;
                EventHandler handler3 = null;
                try
                {
                    // The same compare-and-swap loop as DeviceSelectionChanged, applied to
                    // deviceListChanged.
                    handler = this.deviceListChanged;
                    do
                    {
                        handler2 = handler;
                        handler3 = (EventHandler)Delegate.Combine(handler2, value);
                        handler = Interlocked.CompareExchange<EventHandler>(ref this.deviceListChanged, handler3, handler2);
                    }
                    while (handler != handler2);
                }
                catch (Exception e)
                {
                    HYK.C(e, this, value, handler, handler2, handler3);
                    throw;
                }
            }
            remove
            {
                EventHandler handler = null;
                EventHandler handler2 = null;
                EventHandler handler3 = null;
                try
                {
                    handler = this.deviceListChanged;
                    do
                    {
                        handler2 = handler;
                        handler3 = (EventHandler)Delegate.Remove(handler2, value);
                        handler = Interlocked.CompareExchange<EventHandler>(ref this.deviceListChanged, handler3, handler2);
                    }
                    while (handler != handler2);
                }
                catch (Exception e)
                {
                    HYK.C(e, this, value, handler, handler2, handler3);
                    throw;
                }
            }
        }

        /// <summary>Releases device from acquiring list.</summary>
        /// <param name="scanningDevice">Scanning device.</param>
        public void ReleaseDevice(ScanningDevice scanningDevice)
        {
            object no = null;
            bool flag = false;
            try
            {
                // Releasing a device that holds no lock does nothing. When called from
                // UpdateDeviceStatus during a list update, this lock is taken while the
                // detectedDevices lock is already held.
                no = this.deviceLocks.SyncRoot;
                flag = false;
                try
                {
                    Monitor.Enter(no, ref flag);
                    if (this.deviceLocks.ContainsKey(scanningDevice))
                    {
                        this.deviceLocks.Remove(scanningDevice);
                    }
                }
                finally
                {
                    if (flag)
                    {
                        Monitor.Exit(no);
                    }
                }
            }
            catch (Exception e)
            {
                HYK.E(e, this, scanningDevice, no, flag);
                throw;
            }
        }

        /// <summary>Gets device status snapshot.</summary>
        /// <param name="scanningDevice">Scanning device.</param>
        /// <returns>
        /// <see cref="WelveVex.ScanDevice.DeviceStatusSnapshot" /> object which contains the snapshot of device status.
        /// </returns>
        public DeviceStatusSnapshot GetDeviceStatusSnapshot(ScanningDevice scanningDevice)
        {
            try
            {
                // Callers should expect a null snapshot, as the other members here do by checking
                // for it.
                return this.deviceManager.GetDeviceStatusSnapshot(scanningDevice.DeviceUniqueName);
            }
            catch (Exception e)
            {
                HYK.D(e, this, scanningDevice);
                throw;
            }
        }

        /// <summary>Gets device configuration data.</summary>
        /// <param name="scanningDevice">Scanning device.</param>
        /// <returns>
        /// <see cref="WelveVex.ScanDevice.Base.DeviceConfigurationData" /> object which contains device configuration data.
        /// </returns>
        public DeviceConfigurationData GetDeviceConfigurationData(ScanningDevice scanningDevice)
        {
            try
            {
                return this.deviceManager.GetDeviceConfigurationData(scanningDevice.DeviceUniqueName);
            }
            catch (Exception e)
            {
                HYK.D(e, this, scanningDevice);
                throw;
            }
        }

        /// <summary>Selects acquired scanning device.</summary>
        /// <param name="projectEditor">Project editor.</param>
        public void SelectAcquiredScanningDevice(IProjectEditor projectEditor)
        {
            object no = null;
            bool flag = false;
            IDictionaryEnumerator enumerator = null;
            bool flag2 = false;
            object list2 = null;
            bool flag3 = false;
            List<ScanningDevice>.Enumerator enumerator2 = default(List<ScanningDevice>.Enumerator);
            ScanningDevice current = null;
            bool listLocked = false;
            try
            {
                // Requires CreateDeviceExplorerView to have run first; if deviceExplorer is null,
                // this call throws NullReferenceException. The explorer's selection is read after
                // calling its ti method and becomes the starting selection.
                this.deviceExplorer.ti();
                this.selectedDevice = this.deviceExplorer.SelectedDevice;
                no = this.deviceLocks.SyncRoot;
                flag = false;
                try
                {
                    // The detectedDevices lock is taken before the deviceLocks lock, the same
                    // order UpdateDeviceList uses.
                    list2 = ((ICollection)this.detectedDevices).SyncRoot;
                    Monitor.Enter(list2, ref listLocked);
                    Monitor.Enter(no, ref flag);
                    enumerator = this.deviceLocks.GetEnumerator();
                    flag2 = true;
                    // Only the first lock owned by projectEditor is considered. The inner search
                    // runs once, and the outer loop breaks after it whether or not the device is
                    // still detected. If the editor owns several locks, the Hashtable's
                    // enumeration order decides which one is used.
                    while (enumerator.MoveNext() && flag2)
                    {
                        if ((enumerator.Value as DeviceLockInfo).Owner == projectEditor)
                        {
                            // The detectedDevices lock, already held from above, is re-entered
                            // here.
                            list2 = ((ICollection)this.detectedDevices).SyncRoot;
                            flag3 = false;
                            try
                            {
                                Monitor.Enter(list2, ref flag3);
                                enumerator2 = this.detectedDevices.GetEnumerator();
                                try
                                {
                                    while (enumerator2.MoveNext())
                                    {
                                        current = enumerator2.Current;
                                        // Reference comparison, so the key must be the very object
                                        // held in detectedDevices. This holds while
                                        // UpdateDeviceList keeps the device, because it refreshes
                                        // devices in place.
                                        if (enumerator.Key == (object)current)
                                        {
                                            // The selection changes and the event is raised only
                                            // when the acquired device is not already selected.
                                            // deviceExplorer.ti is then called again after the
                                            // event.
                                            if (current != this.selectedDevice)
                                            {
                                                this.selectedDevice = current;
                                                this.deviceSelectionChanged(this.selectedDevice, EventArgs.Empty);
                                                this.deviceExplorer.ti();
                                            }
                                            flag2 = false;
                                            break;
                                        }
                                    }
                                }
                                finally
                                {
                                    enumerator2.Dispose();
                                }
                            }
                            finally
                            {
                                if (flag3)
                                {
                                    Monitor.Exit(list2);
                                }
                            }
                            break;
                        }
                    }
                }
                finally
                {
                    if (flag)
                    {
                        Monitor.Exit(no);
                    }
                    if (listLocked)
                    {
                        Monitor.Exit(list2);
                    }
                }
            }
            catch (Exception e)
            {
                HYK.H(e, this, projectEditor, no, flag, enumerator, flag2, list2, flag3, enumerator2, current);
                throw;
            }
        }

        /// <summary>Selects Scanning device's editor from acquiring list.</summary>
        /// <param name="scanningDevice">scanning device</param>
        /// <returns>project editor object</returns>
        public IProjectEditor SelectAcquiredProjectEditor(ScanningDevice scanningDevice)
        {
            object no = null;
            bool flag = false;
            IProjectEditor editor = null;
            try
            {
                no = this.deviceLocks.SyncRoot;
                flag = false;
                try
                {
                    Monitor.Enter(no, ref flag);
                    // Returns the owner of the device's lock, or null when the device has not been
                    // acquired.
                    if (this.deviceLocks.ContainsKey(scanningDevice))
                    {
                        editor = (this.deviceLocks[scanningDevice] as DeviceLockInfo).Owner;
                        return editor;
                    }
                    editor = null;
                }
                finally
                {
                    if (flag)
                    {
                        Monitor.Exit(no);
                    }
                }
                return editor;
            }
            catch (Exception e)
            {
                HYK.C(e, this, scanningDevice, no, flag, editor);
                throw;
            }
        }

        /// <summary>Creates <see cref="DeviceExplorer" /> instance.</summary>
        /// <returns>
        /// <see cref="IView" /> interface to created view.
        /// </returns>
        public IView CreateDeviceExplorerView()
        {
            try
            {
                // Each call builds a new view and replaces deviceExplorer, so the selection logic
                // follows the most recently created explorer.
                this.deviceExplorer = new TUK(this.applicationService, this);
                return this.deviceExplorer;
            }
            catch (Exception e)
            {
                HYK.A(e, this);
                throw;
            }
        }

        /// <summary>Creates autosaving managements</summary>
        public AutoSaveManager CreateAutoSaveManager()
        {
            try
            {
                // Each call returns a new manager. The saved-file list is loaded first, and
                // InitializeAutoSave runs after it in this fixed order.
                AutoSaveManager manager = new AutoSaveManager(this.applicationService);
                manager.LoadAutoSavedFileList();
                manager.InitializeAutoSave();
                return manager;
            }
            catch (Exception e)
            {
                HYK.A(e, this);
                throw;
            }
        }

        /// <summary>Refreshes all devices by rescanning system.</summary>
        internal void RescanDevices()
        {
            try
            {
                // Nothing here touches detectedDevices. That list changes only when the manager
                // raises DeviceListChanged and UpdateDeviceList runs.
                this.deviceManager.RescanDevices();
            }
            catch (Exception e)
            {
                HYK.A(e, this);
                throw;
            }
        }

        /// <summary>Gets scanning device management class</summary>
        public ScanDeviceManager DeviceManager
        {
            get
            {
                try
                {
                    // Exposes the underlying manager, so callers can act on devices without the
                    // selection and lock checks this service applies. It is null before
                    // Initialize.
                    return this.deviceManager;
                }
                catch (Exception e)
                {
                    HYK.A(e, this);
                    throw;
                }
            }
        }
    }
}
