/*
 * Tracks one scanning device through a job. CreateScanDocument takes the device selected in the
 * application's scanning service, locks it, and builds a ScanDocument only if the device is Idle.
 * StartScanningScanDocument starts the job and stamps the start time, and either ReleaseDevice
 * overload gives the device back and stamps the finish time. SetScanningService must run first,
 * because it alone sets the service these methods call. A DispatcherTimer raises change
 * notifications for the three time texts every 250 ms until ShutdownTimer, so bound views show a
 * live elapsed time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Threading;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMasterDesigner.Framework.Scanning
{
    public class ScanningHelper : PropertyStoreViewModelBase
    {
        #region Fields

        /// <summary>
        /// Lock returned by AcquireScanningDevice. A non-null value is what lets CreateScanDocument
        /// go on, and both ReleaseDevice overloads reset it to null.
        /// </summary>
        private DeviceLockInfo _deviceLockInfo;

        /// <summary>
        /// Device of the current job. Each CreateScanDocument call copies it from the service's
        /// selection, and release sets it to null. While it is null, ScanningStatus reports None
        /// and the finish and elapsed texts use the stored finish time.
        /// </summary>
        private ScanningDevice _selectedDevice;

        /// <summary>
        /// Set only by SetScanningService; every member that reaches the scanning service
        /// dereferences it without a null check.
        /// </summary>
        private IApplicationService _applicationService;

        /// <summary>
        /// Stamped just after a successful StartScanning call.
        /// </summary>
        private DateTime _startTime;

        /// <summary>
        /// Stamped by every ReleaseDevice call, even when no device was held.
        /// </summary>
        private DateTime _finishedTime;

        private IProjectEditor _projectEditor;

        /// <summary>
        /// Becomes true on the first successful start, and no shown member sets it back, so after
        /// one job the texts keep showing values instead of empty strings.
        /// </summary>
        private bool _scanningStarted;

        private DispatcherTimer _timer;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Empty until a scan has started. After that it shows the start time in the current
        /// culture's long time pattern, for example "2:05:09 PM" under en-US.
        /// </summary>
        public string JobStartTimeText
        {
            get
            {
                try
                {
                    if (_scanningStarted)
                    {
                        return _startTime.ToString(DateTimeFormatInfo.CurrentInfo.LongTimePattern,
                            CultureInfo.CurrentCulture);
                    }

                    return string.Empty;
                }
                catch (Exception ex)
                {
                    Logger.LogAndRethrow(ex, this);
                    throw;
                }
            }
        }

        public string JobFinishedTimeText
        {
            get
            {
                try
                {
                    if (_scanningStarted)
                    {
#pragma warning disable 618
                        // While a device is held, None and Scanning both count as "still running",
                        // so a finish time is shown once the device is released or reports some
                        // other status.
                        if (_selectedDevice == null || (ScanningStatus != DocumentScanningStatus.None && ScanningStatus != DocumentScanningStatus.Scanning))
#pragma warning restore 618
                        {
                            return _finishedTime.ToString(DateTimeFormatInfo.CurrentInfo.LongTimePattern,
                                CultureInfo.CurrentCulture);
                        }
                        else
                        {
                            return string.Empty;
                        }
                    }

                    return string.Empty;
                }
                catch (Exception ex)
                {
                    Logger.LogAndRethrow(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// While the job runs, this measures up to DateTime.Now, so each timer tick yields a larger
        /// value. Once finished, it is fixed at finish minus start: a start at 10:00:00.000 and a
        /// finish at 10:01:30.250 give 1 minute 30.25 seconds for Format.
        /// </summary>
        public string ElapsedTimeText
        {
            get
            {
                try
                {
                    if (_scanningStarted)
                    {
#pragma warning disable 618
                        if (_selectedDevice == null || (ScanningStatus != DocumentScanningStatus.None && ScanningStatus != DocumentScanningStatus.Scanning))
#pragma warning restore 618
                        {
                            return Format(_finishedTime - _startTime);
                        }
                        else
                        {
                            return Format(DateTime.Now - _startTime);
                        }
                    }

                    return string.Empty;
                }
                catch (Exception ex)
                {
                    Logger.LogAndRethrow(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns None when no device is held; otherwise it returns whatever the device reports on
        /// each read.
        /// </summary>
        public DocumentScanningStatus ScanningStatus
        {
            get
            {
                try
                {
                    if (_selectedDevice == null)
                    {
                        return DocumentScanningStatus.None;
                    }
                    else
                    {
                        return _selectedDevice.ScanningStatus;
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogAndRethrow(ex, this);
                    throw;
                }
            }
        }

        #endregion Properties

        #region

        /// <summary>
        /// Public list of devices. ReleaseDevice(ScanningDevice) removes the device it releases,
        /// and List.Remove does nothing if that device is absent.
        /// </summary>
        public List<ScanningDevice> ScanningDevices;

        #endregion

        #region Constructors

        /// <summary>
        /// The timer starts here, before SetScanningService has run. A DispatcherTimer ticks on the
        /// dispatcher of the constructing thread, so the helper belongs on the UI thread.
        /// </summary>
        public ScanningHelper(IProjectEditor projectEditor)
        {
            ScanningDevices = new List<ScanningDevice>();
            _projectEditor = projectEditor;
            _timer = new DispatcherTimer();
            _timer.Interval = TimeSpan.FromMilliseconds(250);
            _timer.Tick += this.HandleTimerTick;
            _timer.Start();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Prefixes the day count and DaysLabelText only when Days is above zero. It then fills the
        /// TimeFormatExample resource with hours, minutes, seconds and milliseconds in that order,
        /// so 1 day 2 h 3 min 4 s 5 ms gives "1" plus the label plus the format applied to 2, 3, 4,
        /// 5. A negative span never gets the day prefix.
        /// </summary>
        private static string Format(TimeSpan elapsedTime)
        {
            string output = string.Empty;
            int days = default;
            try
            {
                output = string.Empty;
                if (elapsedTime.Days > 0)
                {
                    days = elapsedTime.Days;
                    output += days.ToString() + ScanMasterDesigner.Framework.Properties.Resources.ScanningHelper.DaysLabelText;
                }
                return output + string.Format(CultureInfo.CurrentCulture,
                    ScanMasterDesigner.Framework.Properties.Resources.ScanningHelper.TimeFormatExample,
                    elapsedTime.Hours, elapsedTime.Minutes, elapsedTime.Seconds, elapsedTime.Milliseconds);
            }
            catch (Exception ex)
            {
                ex.Data["this"] = elapsedTime;
                ex.Data["output"] = output;
                ex.Data["days"] = days;

                Logger.LogAndRethrow(ex, typeof(ScanningHelper));
                throw;
            }
        }

        /// <summary>
        /// Returns a ScanDocument only when a device is selected, its lock is granted and its
        /// status snapshot reads Idle. Every other path returns null, after a message box except
        /// when AcquireScanningDevice returns null without throwing. Any exception other than
        /// ScanningDeviceUsageException goes to the outer catch.
        /// </summary>
        public ScanDocument CreateScanDocument(DistanceUnit distanceUnit, bool keepScanShapes)
        {
            MessageBoxOptions options = default;
            IScanningService scanningService = default;
            DeviceStatusSnapshot snapshot = default;
            ScanDocument scanDocument = default;
            try
            {
#pragma warning disable CA1416 // Validate platform compatibility
                // Right-to-left UI cultures get right-aligned message boxes with right-to-left
                // reading; 0 adds no options.
                options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading : 0;
#pragma warning restore CA1416 // Validate platform compatibility

                scanningService = _applicationService.ScanningService;
                // Overwrites any earlier selection, so the helper follows whatever device the
                // service has selected at call time.
                _selectedDevice = scanningService.SelectedDevice;
                if (_selectedDevice != null)
                {
                    //try to acquire the device
                    try
                    {
                        _deviceLockInfo = scanningService.AcquireScanningDevice(_selectedDevice, _projectEditor);

                        //if successful, allow the document to be created
                        if (_deviceLockInfo != null)
                        {
                            snapshot = scanningService.GetDeviceStatusSnapshot(_selectedDevice);

                            // A null snapshot is treated the same as a busy device.
                            if (snapshot != null && snapshot.ScanningStatus == DocumentScanningStatus.Idle)
                            {
                                scanDocument = scanningService.CreateScanDocument(_selectedDevice, _deviceLockInfo, distanceUnit, keepScanShapes);
                                return scanDocument;
                            }
                            else
                            {
                                // Releasing undoes the acquisition just made, so a busy device is
                                // not left locked. It also clears the stored device and lock and
                                // stamps the finish time.
                                ReleaseDevice();
                                MessageBox.Show(ScanMasterDesigner.Framework.Properties.Resources.Mainframe.ErrorMsg_Mainframe_DeviceBusy, ApplicationInformation.ApplicationName, MessageBoxButtons.OK,
                                    MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, options);
                            }
                        }
                    }
                    catch (ScanningDeviceUsageException ex)
                    {
                        // An acquisition refused with this exception type gets the same busy
                        // message as a device that is not Idle, and the method then returns null.
                        Debug.WriteLine(ex.ToString());

                        DialogResult result = MessageBox.Show(ScanMasterDesigner.Framework.Properties.Resources.Mainframe.ErrorMsg_Mainframe_DeviceBusy, ApplicationInformation.ApplicationName, MessageBoxButtons.OK,
                                                              MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, options);
                    }
                }
                else
                {
                    MessageBox.Show(ScanMasterDesigner.Framework.Properties.Resources.Mainframe.ErrorMsg_Mainframe_SelectDeviceBeforeScanning, ApplicationInformation.ApplicationName, MessageBoxButtons.OK,
                        MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, options);
                }
                return null;
            }
            catch (Exception ex)
            {
                ex.Data["this"] = this;
                ex.Data["distanceUnit"] = distanceUnit;
                ex.Data["keepScanShapes"] = keepScanShapes;
                ex.Data["options"] = options;
                ex.Data["scanningService"] = scanningService;
                ex.Data["snapshot"] = snapshot;
                ex.Data["scanDocument"] = scanDocument;

                Logger.LogAndRethrow(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Needs no selected or locked device and leaves this helper's device state untouched; the
        /// service does all the work.
        /// </summary>
        public ScanDocument CreateOfflineScanDocument(string deviceClassName, DistanceUnit distanceUnit, bool keepScanShapes)
        {
            try
            {
                return _applicationService.ScanningService.CreateOfflineScanDocument(deviceClassName, distanceUnit, keepScanShapes);
            }
            catch (Exception ex)
            {
                ex.Data["this"] = this;
                ex.Data["deviceClassName"] = deviceClassName;
                ex.Data["distanceUnit"] = distanceUnit;
                ex.Data["keepScanShapes"] = keepScanShapes;
                Logger.LogAndRethrow(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Releases the held device, if any. It then always stamps the finish time, schedules the
        /// cursor reset and forgets the device and lock; with no held device, only that bookkeeping
        /// runs.
        /// </summary>
        public void ReleaseDevice()
        {
            try
            {
                if (_selectedDevice != null)
                {
                    _applicationService.ScanningService.ReleaseDevice(_selectedDevice);
                }
                _finishedTime = DateTime.Now;
                // ApplicationIdle is a low WPF dispatcher priority, so the reset waits behind
                // pending input and render work.
                DispatcherHelper.BeginInvokeOnMain(new Action(RestoreMainWindowCursor), DispatcherPriority.ApplicationIdle);
                _selectedDevice = null;
                _deviceLockInfo = null;
            }
            catch (Exception ex)
            {
                Logger.LogAndRethrow(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Does the same bookkeeping as the parameterless overload, but for a device the caller
        /// names. Its ProjectEditor is cleared before the service releases it, and it is dropped
        /// from ScanningDevices. _selectedDevice and _deviceLockInfo are cleared even when this
        /// device is a different one.
        /// </summary>
        public void ReleaseDevice(ScanningDevice device)
        {
            try
            {
                if (device != null)
                {
                    ClearScanDeviceProject(device);
                    _applicationService.ScanningService.ReleaseDevice(device);
                    ScanningDevices.Remove(device);

                }
                _finishedTime = DateTime.Now;
                DispatcherHelper.BeginInvokeOnMain(new Action(RestoreMainWindowCursor), DispatcherPriority.ApplicationIdle);
                _selectedDevice = null;
                _deviceLockInfo = null;
            }
            catch (Exception ex)
            {
                ex.Data["this"] = this;
                ex.Data["device"] = device;
                Logger.LogAndRethrow(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Static so it can be queued as a plain Action; it does nothing when the application has
        /// no main window.
        /// </summary>
        private static void RestoreMainWindowCursor()
        {
            try
            {
                if (System.Windows.Application.Current.MainWindow != null)
                {
                    System.Windows.Application.Current.MainWindow.Cursor = System.Windows.Input.Cursors.Arrow;
                }
            }
            catch (Exception ex)
            {
                Logger.LogAndRethrow(ex, typeof(ScanningHelper));
                throw;
            }
        }

        /// <summary>
        /// Returns true only when StartScanning returns normally. A null document returns false
        /// with no message, and each of the three device exceptions shows a message and returns
        /// false. Other exceptions go to the outer catch.
        /// </summary>
        public bool StartScanningScanDocument(ScanDocument scanDocument)
        {
            bool result = false;
            MessageBoxOptions options = default;
            DeviceCommunicationFailureException communicationEx = default;
            DeviceFailureException ex1 = default;
            try
            {
#pragma warning disable CA1416 // Validate platform compatibility
                options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading : 0;
#pragma warning restore CA1416 // Validate platform compatibility

                if (scanDocument != null)
                {
                    try
                    {
                        scanDocument.StartScanning();
                        // The started flag and start time are set only after StartScanning
                        // succeeds, so a failed start leaves the previous times in place.
                        _scanningStarted = true;
                        _startTime = DateTime.Now;
                        result = true;
                    }
                    catch (DeviceNotConnectedException)
                    {
                        DialogResult diagResult = MessageBox.Show(ScanMasterDesigner.Framework.Properties.Resources.Mainframe.ErrorMsg_ScanProjectEditor_DeviceNotConnected, ApplicationInformation.ApplicationName,
                                                                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, options);
                    }
                    catch (DeviceCommunicationFailureException ex)
                    {
                        communicationEx = ex;
#pragma warning disable CA1303 // Do not pass literals as localized parameters
                        // The resource string is formatted with the device's own message as its
                        // only argument; the failed-start case below follows the same pattern.
                        MessageBox.Show(string.Format(CultureInfo.CurrentCulture, ScanMasterDesigner.Framework.Properties.Resources.Mainframe.ErrorMsg_ScanProjectEditor_CommunicationFailed, communicationEx.DeviceMessage),
#pragma warning restore CA1303 // Do not pass literals as localized parameters
                                                        ApplicationInformation.ApplicationName,
                                                        MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, options);
                    }
                    catch (DeviceFailureException ex)
                    {
                        ex1 = ex;
#pragma warning disable CA1303 // Do not pass literals as localized parameters
                        DialogResult diagResult = MessageBox.Show(string.Format(CultureInfo.CurrentCulture, ScanMasterDesigner.Framework.Properties.Resources.Mainframe.ErrorMsg_ScanProjectEditor_FailedToStartMarking, ex1.DeviceMessage),
#pragma warning restore CA1303 // Do not pass literals as localized parameters
                                                                    ApplicationInformation.ApplicationName,
                                                                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, options);
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                ex.Data["this"] = this;
                ex.Data["scanDocument"] = scanDocument;
                ex.Data["result"] = result;
                ex.Data["options"] = options;
                ex.Data["communicationEx"] = communicationEx;
                ex.Data["fex1"] = ex1;
                Logger.LogAndRethrow(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Must be called before CreateScanDocument, CreateOfflineScanDocument or either
        /// ReleaseDevice overload.
        /// </summary>
        public void SetScanningService(IApplicationService applicationService)
        {
            try
            {
                _applicationService = applicationService;
            }
            catch (Exception ex)
            {
                ex.Data["this"] = this;
                ex.Data["applicationService"] = applicationService;
                Logger.LogAndRethrow(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Stopping and unhooking ends the ticks and removes the timer's reference to this helper.
        /// _timer is null afterwards, so this is a one-time call.
        /// </summary>
        public void ShutdownTimer()
        {
            try
            {
                _timer.Stop();
                _timer.Tick -= this.HandleTimerTick;
                _timer = null;
            }
            catch (Exception ex)
            {
                Logger.LogAndRethrow(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Added method to set the scan device project in the scanning helper
        /// </summary>
        /// <param name="project"></param>
        public void SetScanDeviceProject(IProjectEditor project)
        {
            try
            {
                // Does nothing when no device is held.
                if (_selectedDevice != null)
                {
                    _selectedDevice.ProjectEditor = project;
                }
            }
            catch (Exception ex)
            {
                ex.Data["this"] = this;
                ex.Data["project"] = project;
                Logger.LogAndRethrow(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Method to clear the project out of a scan device when the device is closed.
        /// </summary>
        /// <param name="device"></param>
        public void ClearScanDeviceProject(ScanningDevice device)
        {
            try
            {
                // A null device throws here and passes through the catch.
                device.ProjectEditor = null;
            }
            catch (Exception ex)
            {
                ex.Data["this"] = this;
                ex.Data["device"] = device;
                Logger.LogAndRethrow(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Raises the three time texts on every tick, whatever the state, so bound views re-read
        /// the getters. ScanningStatus itself is not raised here.
        /// </summary>
        private void HandleTimerTick(object sender, EventArgs e)
        {
            try
            {
                this.RaisePropertyChanged(() => this.JobStartTimeText);
                this.RaisePropertyChanged(() => this.JobFinishedTimeText);
                this.RaisePropertyChanged(() => this.ElapsedTimeText);
            }
            catch (Exception ex)
            {
                Logger.LogAndRethrow(ex, this, sender, e);
                throw;
            }
        }

        #endregion Methods
    }
}
