/*
 * Runs a manual laser diagnostic on the selected scanning device for a set time, from a fixed
 * dialog. A start click checks the numeric fields and builds a script from their values that
 * depends on the device class. It then locks the device, wraps the script in a scan document and
 * starts it. While the laser flag is set, the start-stop panel blinks on a UI timer, one worker
 * thread counts down and stops scanning at timeout, and another beeps. The run ends when the panel
 * is clicked, the form closes, the document reports NotScanning, or the device is lost; each path
 * resets the flags and restores the button. Device status events are subscribed in the constructor
 * and unsubscribed on close or on the first device loss.
 */
namespace A
{
    using WelveVex.ScanDevice;
    using WelveVex.ScanDevice.Base;
    using DevComponents.DotNetBar;
    using DevComponents.DotNetBar.Controls;
    using Ixtador.Forms;
    using Ixtador.Framework;
    using Ixtador.Framework.Native;
    using ScanMaster.Data.Laser;
    using ScanMasterDesigner;
    using ScanMasterDesigner.Framework;
    using ScanMasterDesigner.Framework.Extensions;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// Fields here are shared by the UI thread, the countdown thread and the beep thread;
    /// _isLaserOn, _countDownTimeSeconds, _startTime and _diagnosticDurationSeconds are read across
    /// threads without locking.
    /// </summary>
    internal class UXK : Office2007Form
    {
        private const float MicrosecondsPerHour = 3600000000f;
        /// <summary>
        /// Chosen from the unit type in the constructor and passed to CreateScanDocument, so the
        /// scan document works in millimeters or inches to match the dialog.
        /// </summary>
        private DistanceUnit _distanceUnit;
        private IScanningService _scanningService;
        private ScanningDevice _scanningDevice;
        private System.Windows.Forms.Timer _buttonBlinkTimer;
        /// <summary>
        /// Blink phase flipped by each timer tick to choose between the normal and inverse
        /// palettes; reset to false by _StopScanning so the first tick of a new run takes the
        /// normal-colour branch.
        /// </summary>
        private bool _inButtonBlinkMode;
        /// <summary>
        /// Normal panel colours, captured in the constructor before the mouse-over style is
        /// overwritten, so they can be restored after blinking.
        /// </summary>
        private Color _startButtonColor1;
        private Color _startButtonColor2;
        private Color _startButtonBorderColor;
        /// <summary>
        /// Inverse palette used for the "off" phase of the blink and as the permanent mouse-over
        /// look.
        /// </summary>
        private Color _startButtonColor1InverseMode;
        private Color _startButtonColor2InverseMode;
        private Color _startButtonBorderColorInverseMode;
        private IApplicationService _applicationService;
        private ScanDocument _scanDocument;
        /// <summary>
        /// Set just before StartScanning and cleared on a start failure or on NotScanning; while
        /// set, start clicks return at once.
        /// </summary>
        private bool _isScanningServiceBusy;
        /// <summary>
        /// Set only after StartScanning returns without throwing; ends the beep loop when cleared,
        /// gates the timeout stop, and switches the painted warning between red and gray.
        /// </summary>
        private bool _isLaserOn;
        private Font _captionFont;
        private Font _countDownFont;
        /// <summary>
        /// Wall-clock start of the run; with _diagnosticDurationSeconds it gives the time left that
        /// the countdown thread computes.
        /// </summary>
        private DateTime _startTime;
        private float _diagnosticDurationSeconds;
        private bool _isFormClosePending;
        /// <summary>
        /// Whole seconds left, written by the countdown thread and read (and clamped to at least 1)
        /// by the paint handler.
        /// </summary>
        private int _countDownTimeSeconds;
        /// <summary>
        /// Reset to false on every start; while true, _StopScanning keeps _isLaserOn set and
        /// _UpdateButtonBlink leaves the timer running and the controls disabled.
        /// </summary>
        private bool _isDiagnosticUnlimited;
        private Thread _laserOnBeepingThread;
        /// <summary>
        /// Latches once the device is seen as unusable; it is never cleared, so later status events
        /// cannot re-enable the dialog.
        /// </summary>
        private bool _isDevicePermanentlyInvalid;
        /// <summary>
        /// Makes the device-loss cleanup and message run at most once even if several status events
        /// arrive.
        /// </summary>
        private bool _isDeviceLossHandled;
        private IContainer components = null;
        private NumericTextBox txtDiagnosticTime;
        private LabelX lblModulationFrequencyUnit;
        private LabelX lblDiagnosticDuration;
        private PanelEx _startStopButtonPanel;
        private GroupBox groupBoxStartStop;
        private GroupPanel grpStartButton;
        private LabelX lblPulseWidthM;
        private LabelX lblPulsePeriodM;
        private NumericTextBox txtPulsePeriod;
        private NumericTextBox txtModulationFrequency;
        private NumericTextBox txtDutyCycle;
        private LabelX lblDutyCycleUnit;
        private LabelX lblSimmerCurrentUnit;
        private LabelX lblPowerUnit;
        private NumericTextBox txtPower;
        private LabelX lblAutomaticOff;
        private NumericTextBox txtPulseWidth;
        private LabelX lblDutyCycleM;
        private LabelX lblModulationFrequencyM;
        private LabelX lblPulseWidth;
        private ButtonX btnClose;
        private ButtonX _startStopButton;
        private Panel _laserManualControlPanel;
        private PanelEx _contentPanel;
        private LabelX labelX1;
        private NumericTextBox txtSimmerCurrent;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX1;
        private GroupBox groupBox1;

        /// <summary>
        /// The service and selected device are cached before InitializeComponent so later handlers
        /// work against the same device the dialog opened with.
        /// </summary>
        public UXK(IApplicationService applicationService, Unit unit)
        {
            this._applicationService = applicationService;
            this._scanningService = applicationService.ScanningService;
            this._scanningDevice = applicationService.ScanningService.SelectedDevice;
            this.InitializeComponent();
            // Scale for the pulse limits: metric keeps 25.4, anything else uses 25.4 / 1000 =
            // 0.0254 and relabels the pulse units as "ns".
            var mmPerInch = 25.4F;
            if ((int)unit.UnitType == (int)UnitType.Metric)
            {
                this._distanceUnit = DistanceUnit.Millimeters;
            }
            else
            {
                this._distanceUnit = DistanceUnit.Inches;
                mmPerInch = (25.4F / 1000);
                this.lblPulseWidthM.Text = "ns";
                this.lblPulsePeriodM.Text = "ns";
            }

            // Worked limits: metric gives max 10000 × 25.4 = 254000 and min 1% of that = 2540;
            // otherwise max 254 and min 2.54. These replace the limits set in InitializeComponent.
            var max = 10000 * mmPerInch;
            this.txtPulseWidth.MinimumAllowed = 0.01F * max;
            this.txtPulseWidth.MaximumAllowed = max;
            this.txtPulsePeriod.MinimumAllowed = 0.01F * max;
            this.txtPulsePeriod.MaximumAllowed = max;

            this._startStopButtonPanel.ForeColor = System.Drawing.SystemColors.ControlText;

            // A 500 ms tick flips the blink phase twice a second, so one full on/off cycle takes a
            // second.
            this._buttonBlinkTimer = new System.Windows.Forms.Timer();
            this._buttonBlinkTimer.Tick += _OnButtonBlinkTimer_TimerTick;
            this._buttonBlinkTimer.Interval = 500;
            this._startButtonColor1 = _startStopButtonPanel.Style.BackColor1.Color;
            this._startButtonColor2 = this._startStopButtonPanel.Style.BackColor2.Color;
            this._startButtonBorderColor = _startStopButtonPanel.Style.BorderColor.Color;

            // Inverse colours are taken from the hot and pressed background schemes; copying them
            // into the mouse-over style means hovering shows the inverse look.
            this._startButtonColor1InverseMode = this._startStopButtonPanel.StyleMouseOver.BackColor2.Color;
            this._startButtonColor2InverseMode = this._startStopButtonPanel.StyleMouseDown.BackColor2.Color;
            this._startStopButtonPanel.StyleMouseOver.BackColor1.Color = this._startButtonColor1InverseMode;
            this._startStopButtonPanel.StyleMouseOver.BackColor2.Color = this._startButtonColor2InverseMode;
            this._startButtonBorderColorInverseMode = this._startStopButtonPanel.StyleMouseDown.BorderColor.Color;

            // Both fonts belong to this form and are released in Dispose; they draw the caption,
            // countdown and "press to turn off" text in _PaintLaserWarning.
            this._captionFont = new System.Drawing.Font(Control.DefaultFont.FontFamily, 9.45F, FontStyle.Bold);
            this._countDownFont = new System.Drawing.Font(Control.DefaultFont.FontFamily, 12.45F, FontStyle.Bold);

            // Settings of the preferred laser type decide whether the simmer current box and
            // checkbox start enabled, and give the default power, modulation frequency, duty cycle
            // and simmer current.
            var laserSettings = this._applicationService.GetLaserSettingOfLaserType(this._applicationService.ApplicationPreference.PreferredLaserType);
            var showPulseWaveformControls = laserSettings
                .Config
                .Display
                .PulseWaveformVisibility;

            this.txtSimmerCurrent.Enabled = showPulseWaveformControls;

            // Setting Checked can raise CheckedChanged, which sets the same Enabled value as the
            // line above, so the two controls stay in step.
            this.checkBoxX1.Checked = showPulseWaveformControls;

            // These defaults overwrite the TextBoxValue assigned in InitializeComponent.
            this.txtSimmerCurrent.TextBoxValue = laserSettings.Config.Default.SimmerCurrentDefault;
            this.txtPower.TextBoxValue = (float)laserSettings.Config.Default.PowerDefault;
            this.txtModulationFrequency.TextBoxValue = (float)laserSettings.Config.Default.ModulationFrequencyDefault;
            this.txtDutyCycle.TextBoxValue = (float)laserSettings.Config.Default.DutyCycleDefault;

            this.ResumeLayout(false);

            // Unsubscribed in FormClosing or after the first device loss; events from other
            // threads are marshalled by the handler itself.
            this._scanningService.DeviceStatusChanged += _OnScanningService_DeviceStatusChanged;
        }

        /// <summary>
        /// Start path: ignore while busy, validate, disable controls, issue the script; then, only
        /// if the laser actually came on, start the countdown, the blink and the beep thread. If
        /// starting failed, _isLaserOn stays false and the second block is skipped.
        /// </summary>
        private void _OnbtnStartStop_Click(object sender, EventArgs e)
        {
            try
            {
                if (this._isScanningServiceBusy)
                {
                    return;
                }

                // Controls are disabled before the device is touched so no field can change
                // mid-run; _UpdateButtonBlink re-enables them when the run ends.
                if (this._ValidateInputs())
                {
                    this._startStopButton.Enabled = false;
                    this._laserManualControlPanel.Enabled = false;
                    this._isDiagnosticUnlimited = false;

                    // The duration is captured once here; _GetScript embeds it in the script and
                    // the countdown thread measures against it.
                    this._diagnosticDurationSeconds = this.txtDiagnosticTime.TextBoxValue;

                    this._IssueDiagnosticCommandsToScanningDevice();
                }

                // The _isLaserOn check stops the timers and threads from starting when locking or
                // StartScanning failed.
                if (this._ValidateInputs() && this._isLaserOn)
                {
                    // Taken after StartScanning has returned, so the countdown measures from the
                    // moment the laser is known to be on.
                    this._startTime = DateTime.Now;

                    // Moves the pointer to the centre of the stop panel, e.g. a 300×200 panel gets
                    // (150, 100), so the next click lands on the panel that stops the run.
                    Cursor.Position = this._startStopButtonPanel.PointToScreen(
                        new Point(
                            this._startStopButtonPanel.Width / 2,
                            this._startStopButtonPanel.Height / 2));

                    var resultOfSet = this._startStopButtonPanel.Focus();

                    // starts the button blink timer
                    this._buttonBlinkTimer.Start();

                    var t = new Thread(new ThreadStart(this._MonitorDurationThreadRunner));
                    t.Name = AYK.ThreadName_CrashLogHelper_LaserStopThread;
                    t.Start();

                    // Kept in a field so _StopScanning can Join it after clearing _isLaserOn.
                    this._laserOnBeepingThread = new Thread(new ThreadStart(this._LaserOnBeepWhileRunningProc));
                    this._laserOnBeepingThread.Name = AYK.ThreadName_CrashLogHelper_BeepingThread;
                    this._laserOnBeepingThread.Start();

                    // Blocks the UI thread for 1.5 seconds after both threads start; no timer
                    // ticks or repaints run during this time.
                    System.Threading.Thread.Sleep(1500);

                    return;
                }
            }
            catch (Exception ex)
            {
                // Every handler in this form passes the exception and its context to a CBL method
                // and rethrows, so failures still reach the caller.
                CBL.B(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Each pass plays a 100 ms tone at 50 Hz through the Win32 Beep call, which blocks for its
        /// duration, then sleeps 100 ms: about five beeps a second until _isLaserOn reads false.
        /// </summary>
        private void _LaserOnBeepWhileRunningProc()
        {
            try
            {
                while (this._isLaserOn)
                {
                    var result = Kernel32NativeMethods.Beep(50, 100);
                    System.Threading.Thread.Sleep(100);
                }
            }
            catch (Exception ex)
            {
                CBL.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Countdown loop on a worker thread: it rereads the clock at least every 100 ms and
        /// repaints the panel only when the whole-second count changes. Example: 10 s duration,
        /// 2.35 s elapsed gives 7650 ms left and a count of ceil(7.65) = 8. A zero duration skips
        /// the loop and stops at once.
        /// </summary>
        private void _MonitorDurationThreadRunner()
        {
            // Declared outside the try so the catch can pass the last values to CBL.E.
            var timeLeftMilliseconds = 0;
            var elapsed = new TimeSpan();
            var newCountDownSeconds = 0;
            try
            {
                var durationMilliseconds = this._diagnosticDurationSeconds * 1000.0;
                elapsed = DateTime.Now - this._startTime;
                timeLeftMilliseconds = (int)(durationMilliseconds - elapsed.TotalMilliseconds);

                this._countDownTimeSeconds = (int)(Math.Ceiling(timeLeftMilliseconds / 1000f));

                while (timeLeftMilliseconds > 0)
                {
                    // Sleeps the full 100 ms except on the final stretch, e.g. 40 ms left sleeps
                    // 40 ms, so the stop is not late by more than the clock resolution.
                    var timeToSleep = timeLeftMilliseconds <= 100
                        ? timeLeftMilliseconds
                        : 100;

                    System.Threading.Thread.Sleep(timeToSleep);

                    var durationMilliseconds2 = this._diagnosticDurationSeconds * 1000.0;
                    elapsed = DateTime.Now - this._startTime;
                    timeLeftMilliseconds = (int)(durationMilliseconds2 - elapsed.TotalMilliseconds);

                    newCountDownSeconds = (int)(Math.Ceiling(timeLeftMilliseconds / 1000f));
                    if (newCountDownSeconds != this._countDownTimeSeconds)
                    {
                        this._startStopButtonPanel.Invalidate();
                    }
                    // After the loop the count is 0 or negative; the paint handler clamps it to 1
                    // for display.
                    this._countDownTimeSeconds = newCountDownSeconds;
                }

                // Skipped if the user, the NotScanning event or a device loss already cleared the
                // flag, so the document is not stopped twice by this thread.
                if (this._isLaserOn)
                {
                    this._StopScanning();
                }
            }
            catch (Exception ex)
            {
                CBL.E(ex, this, timeLeftMilliseconds, elapsed, newCountDownSeconds);
                throw;
            }
        }

        /// <summary>
        /// Called from the UI thread (panel click, closing, device loss) and from the countdown
        /// thread. The document reference is dropped after StopScanning, so a second call does not
        /// touch the device again. The beep thread is joined only after _isLaserOn is cleared,
        /// otherwise its loop would never end.
        /// </summary>
        private void _StopScanning()
        {
            try
            {
                if (this._scanDocument != null)
                {
                    this._scanDocument.StopScanning();

                    if (!this._isDiagnosticUnlimited)
                    {
                        this._isLaserOn = false;
                    }
                }

                this._scanDocument = null;

                if (this._laserOnBeepingThread != null)
                {
                    if (this._laserOnBeepingThread.IsAlive)
                    {
                        this._laserOnBeepingThread.Join();
                    }
                }

                // Restores the normal colours and, unless unlimited, stops the blink timer and
                // re-enables the controls; it marshals to the UI thread when called from the
                // countdown thread.
                this._UpdateButtonBlink();

                this._inButtonBlinkMode = false;
            }
            catch (Exception ex)
            {
                CBL.A(ex, this);
                throw;
            }
        }

        private void _OnbtnStop_Click(object sender, EventArgs e)
        {
            try
            {
                this._StopScanning();
            }
            catch (Exception ex)
            {
                CBL.B(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Uses a synchronous Invoke from worker threads, but skips it once FormClosing has set
        /// _isFormClosePending. On the UI thread it restores the captured normal and mouse-over
        /// colours.
        /// </summary>
        private void _UpdateButtonBlink()
        {
            try
            {
                if (this.InvokeRequired)
                {
                    if (!this._isFormClosePending)
                    {
                        this.Invoke(new MethodInvoker(this._UpdateButtonBlink));
                    }
                }
                else
                {
                    this._startStopButtonPanel.Style.BackColor1.Color = this._startButtonColor1;
                    this._startStopButtonPanel.Style.BackColor2.Color = this._startButtonColor2;
                    this._startStopButtonPanel.StyleMouseOver.BackColor1.Color = this._startButtonColor1InverseMode;
                    this._startStopButtonPanel.StyleMouseOver.BackColor2.Color = this._startButtonColor2InverseMode;
                    this._startStopButtonPanel.Style.BorderColor.Color = this._startButtonBorderColor;
                    this._startStopButtonPanel.StyleMouseOver.BorderColor.Color = this._startButtonBorderColorInverseMode;

                    if (!this._isDiagnosticUnlimited)
                    {
                        this._buttonBlinkTimer.Stop();
                        this._startStopButton.Enabled = true;
                        this._laserManualControlPanel.Enabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                CBL.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// The pending flag is set first so a worker-thread _UpdateButtonBlink stops invoking onto
        /// the closing form; then status events are detached and any run is stopped.
        /// </summary>
        private void _OnAllowedEditing_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                this._isFormClosePending = true;
                this._scanningService.DeviceStatusChanged -= this._OnScanningService_DeviceStatusChanged;
                this._StopScanning();
            }
            catch (Exception ex)
            {
                CBL.B(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// All seven boxes are checked, including the simmer current box when the checkbox has
        /// disabled it; the shared validator shows the error and its result is returned as is.
        /// </summary>
        private bool _ValidateInputs()
        {
            try
            {
                var inputs = new[]
                {
                    this.txtPulseWidth,
                    this.txtPulsePeriod,
                    this.txtModulationFrequency,
                    this.txtDutyCycle,
                    this.txtPower,
                    this.txtDiagnosticTime,
                    this.txtSimmerCurrent,
                };

                var result = NumericTextBox.ValidateTextBoxesAndShowError(inputs);
                return result;
            }
            catch (Exception ex)
            {
                CBL.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Alternates the panel between the inverse and normal palettes, applying the same colours
        /// to the mouse-over style so the blink stays visible while the pointer rests on the panel.
        /// </summary>
        private void _OnButtonBlinkTimer_TimerTick(object sender, EventArgs e)
        {
            try
            {
                if (this._inButtonBlinkMode)
                {
                    this._startStopButtonPanel.Style.BackColor1.Color = this._startButtonColor1InverseMode;
                    this._startStopButtonPanel.Style.BackColor2.Color = this._startButtonColor2InverseMode;
                    this._startStopButtonPanel.StyleMouseOver.BackColor1.Color = this._startButtonColor1InverseMode;
                    this._startStopButtonPanel.StyleMouseOver.BackColor2.Color = this._startButtonColor2InverseMode;

                    this._startStopButtonPanel.Style.BorderColor.Color = this._startButtonBorderColorInverseMode;
                    this._startStopButtonPanel.StyleMouseOver.BorderColor.Color = this._startButtonBorderColorInverseMode;

                    this._inButtonBlinkMode = false;
                }
                else
                {
                    this._startStopButtonPanel.Style.BackColor1.Color = this._startButtonColor1;
                    this._startStopButtonPanel.Style.BackColor2.Color = this._startButtonColor2;
                    this._startStopButtonPanel.StyleMouseOver.BackColor1.Color = this._startButtonColor1;
                    this._startStopButtonPanel.StyleMouseOver.BackColor2.Color = this._startButtonColor2;
                    this._startStopButtonPanel.Style.BorderColor.Color = this._startButtonBorderColor;
                    this._startStopButtonPanel.StyleMouseOver.BorderColor.Color = this._startButtonBorderColor;

                    this._inButtonBlinkMode = true;
                }
                this._startStopButtonPanel.Invalidate();
            }
            catch (Exception ex)
            {
                CBL.B(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Status events may arrive on another thread; BeginInvoke queues this same handler on the
        /// UI thread and returns, and the parameterless overload does the work there.
        /// </summary>
        private void _OnScanningService_DeviceStatusChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new EventHandler(this._OnScanningService_DeviceStatusChanged), sender, e);
                    return;
                }

                this._OnScanningService_DeviceStatusChanged();
            }
            catch (Exception ex)
            {
                CBL.B(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Maps the snapshot to control states. Connected re-enables the manual panel; NotConnected
        /// disables the start button and panel without latching; NotAvailableForConnection,
        /// NotConnectedInError, ConnectionLost or a null snapshot latch the device as invalid,
        /// which triggers the one-time cleanup below. Other statuses change nothing.
        /// </summary>
        private void _OnScanningService_DeviceStatusChanged()
        {
            ConnectionStatus connectionStatus = ConnectionStatus.NotConnected;
            DeviceStatusSnapshot snapshot = null;
            try
            {
                connectionStatus = ConnectionStatus.NotConnected;

                snapshot = this._scanningService.GetDeviceStatusSnapshot(this._scanningDevice);
                if (snapshot != null)
                {
                    connectionStatus = snapshot.ConnectionStatus;

                    if (connectionStatus == ConnectionStatus.Connected)
                    {
                        this._laserManualControlPanel.Enabled = true;
                    }
                    else if (connectionStatus == ConnectionStatus.NotConnected)
                    {
                        this._startStopButton.Enabled = false;
                        this._startStopButtonPanel.Enabled = false;
                    }
                    else if (
                        (connectionStatus == ConnectionStatus.NotAvailableForConnection) ||
                        (connectionStatus == ConnectionStatus.NotConnectedInError) ||
                        (connectionStatus == ConnectionStatus.ConnectionLost))
                    {
                        this._isDevicePermanentlyInvalid = true;
                    }
                }
                else if (!this._isDevicePermanentlyInvalid)
                {
                    this._isDevicePermanentlyInvalid = true;
                }

                if (this._isDevicePermanentlyInvalid)
                {
                    // Runs once: a flag is set inside the block, and the handler
                    // unsubscribes itself.
                    if (!this._isDeviceLossHandled)
                    {
                        this._isDeviceLossHandled = true;
                        if (this._isLaserOn)
                        {
                            this._StopScanning();
                        }

                        // All three inputs stay disabled for the rest of the dialog's life because
                        // the latch is never reset and no later status event is received.
                        this._startStopButton.Enabled = false;
                        this._laserManualControlPanel.Enabled = false;
                        this._startStopButtonPanel.Enabled = false;

                        this._scanningService.DeviceStatusChanged -= this._OnScanningService_DeviceStatusChanged;

                        // Queued so the message box does not block this handler. The laser is
                        // stopped above before the box can appear.
                        var asyncResult = this.BeginInvoke(new Action(() =>
                        {
                            var result = MessageBoxUtil.ShowInfo(
                                LocalizingResources.ErrorMsg_ScanProjectEditor_DeviceNotConnected);
                        }));
                        Thread.Sleep(50);
                    }
                }
            }
            catch (Exception ex)
            {
                CBL.B(ex, this, connectionStatus, snapshot);
                throw;
            }
        }

        /// <summary>
        /// Script, lock, document, start. An empty script (unknown class or failed class lookup)
        /// takes no lock and nothing starts. A busy device shows an information box and leaves
        /// lockInfo null. If document creation returns null the lock is released here; start
        /// failures release it inside _BeginDiagnosticScanDocument, and a successful run releases
        /// it on NotScanning.
        /// </summary>
        private void _IssueDiagnosticCommandsToScanningDevice()
        {
            string scriptToRun = null;
            DeviceLockInfo lockInfo = null;
            var msgBoxOption = default(MessageBoxOptions);
            try
            {
                scriptToRun = this._GetScript();
                lockInfo = null;
                try
                {
                    if (!string.IsNullOrEmpty(scriptToRun))
                    {
                        lockInfo = this._scanningService.AcquireScanningDevice(
                            this._scanningService.SelectedDevice, new LaserDiagnosticLockOwner());
                    }
                }
                catch (ScanningDeviceUsageException)
                {
                    // Right-to-left UI cultures get RtlReading with RightAlign; others get
                    // DefaultDesktopOnly.
                    msgBoxOption = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft
                        ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign
                        : MessageBoxOptions.DefaultDesktopOnly;

                    var result = MessageBox.Show(
                        LocalizingResources.LaserDignostic_DeviceIsBusy,
                        ApplicationInformation.ApplicationName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information,
                        MessageBoxDefaultButton.Button1,
                        msgBoxOption);
                }

                if (lockInfo != null)
                {
                    this._scanDocument = this._CreateDiagnosticScanDocument(scriptToRun, lockInfo);

                    if (this._scanDocument != null)
                    {
                        this._BeginDiagnosticScanDocument(this._scanDocument);
                    }
                    else
                    {
                        this._scanningService.ReleaseDevice(this._scanningService.SelectedDevice);
                    }
                }
            }
            catch (Exception ex)
            {
                CBL.E(ex, this, scriptToRun, lockInfo, msgBoxOption);
                throw;
            }
        }

        /// <summary>
        /// Picks a script template by device class. For EC1000, one CurrentCulture format gets the
        /// pulse width and period values, the power, frequency and duty cycle as typed text, and
        /// the duration times a DAL factor. For SC500 and the Lightning classes, the same template
        /// fields without duration are followed by a second InvariantCulture chunk with width,
        /// period and scaled duration. Any other class returns an empty string.
        /// </summary>
        private string _GetScript()
        {
            var scriptToRun = string.Empty;
            var msgBoxOption = default(MessageBoxOptions);
            var deviceType = string.Empty;
            string ec1000Format = null;
            string sc500Format = null;
            string lightningFormat = null;
            try
            {
                scriptToRun = string.Empty;
                msgBoxOption = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft
                    ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign
                    : MessageBoxOptions.DefaultDesktopOnly;

                deviceType = string.Empty;
                try
                {
                    // On DeviceNotFoundException a warning is shown and deviceType stays empty, so
                    // no branch below matches and the script is empty.
                    deviceType = this._scanningService.GetDeviceClass(this._scanningDevice);
                }
                catch (DeviceNotFoundException ex)
                {
                    var errorMessage = ex.Message;
                    MessageBoxUtil.ShowError(errorMessage,
                        ApplicationInformation.ApplicationName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning,
                        MessageBoxDefaultButton.Button1,
                        msgBoxOption);
                }

                if (deviceType == "EC1000")
                {
                    ec1000Format = AYK.DiagnosticOnScriptEC1000;

                    scriptToRun = string.Format(CultureInfo.CurrentCulture, ec1000Format,
                        this.txtPulseWidth.TextBoxValue,
                        this.txtPulsePeriod.TextBoxValue,
                        this.txtPower.Text,
                        this.txtModulationFrequency.Text,
                        this.txtDutyCycle.Text,
                        this._diagnosticDurationSeconds * DAL.sk(1920));
                }
                else if (deviceType == "SC500")
                {
                    sc500Format = AYK.DiagnosticOnScriptSC500;

                    scriptToRun = string.Format(CultureInfo.CurrentCulture, sc500Format,
                        this.txtPulseWidth.TextBoxValue,
                        this.txtPulsePeriod.TextBoxValue,
                        this.txtPower.Text,
                        this.txtModulationFrequency.Text,
                        this.txtDutyCycle.Text);

                    scriptToRun += string.Format(CultureInfo.InvariantCulture,
                        CAL.A(4651),
                        this.txtPulseWidth.TextBoxValue,
                        this.txtPulsePeriod.TextBoxValue,
                        this._diagnosticDurationSeconds * DAL.sk(1952));
                }
                else if (deviceType == CAL.A(4619) || deviceType == "LightningII")
                {
                    lightningFormat = AYK.DiagnosticOnScriptLightningII;

                    scriptToRun = string.Format(CultureInfo.CurrentCulture, lightningFormat,
                        this.txtPulseWidth.TextBoxValue,
                        this.txtPulsePeriod.TextBoxValue,
                        this.txtPower.Text,
                        this.txtModulationFrequency.Text,
                        this.txtDutyCycle.Text);

                    scriptToRun += string.Format(CultureInfo.InvariantCulture,
                        CAL.A(4651),
                        this.txtPulseWidth.TextBoxValue,
                        this.txtPulsePeriod.TextBoxValue,
                        this._diagnosticDurationSeconds * DAL.sk(1984));
                }
            }
            catch (Exception ex)
            {
                CBL.D(ex, this, scriptToRun, msgBoxOption, deviceType, ec1000Format, sc500Format, lightningFormat);
                throw;
            }
            return scriptToRun;
        }

        /// <summary>
        /// Returns null unless the selected device reports Connected. Otherwise it creates a
        /// document on the held lock, turns off preview, speed override, beam homing and laser
        /// disable after completion, and adds the script chunks in running order.
        /// </summary>
        private ScanDocument _CreateDiagnosticScanDocument(string script, DeviceLockInfo lockInfo)
        {
            ScanDocument scanDocument = null;
            ScanningDevice scanningDevice = null;
            string fmtSimmerCurrent = null;
            float simmerCurrent = 0;
            string delays = null;

            try
            {
                scanDocument = null;
                scanningDevice = this._scanningService.SelectedDevice;

                if (scanningDevice.ConnectionStatus == ConnectionStatus.Connected)
                {
                    scanDocument = this._scanningService.CreateScanDocument(scanningDevice, lockInfo, this._distanceUnit, true);

                    if (scanDocument != null)
                    {
                        scanDocument.PreviewInfo.Enabled = false;

                        scanDocument.PreviewInfo.UseSpeedOverride = false;
                        scanDocument.AfterCompletion.BeamHomeEnabled = false;
                        scanDocument.AfterCompletion.DisableLaser = false;

                        var preferredLaser = this._applicationService.GetLaserSettingOfLaserType(this._applicationService.ApplicationPreference.PreferredLaserType);

                        // For EC1000 and LightningII only, a simmer current chunk is added before
                        // the main script. Its value is the box value times 1000 formatted
                        // invariantly, e.g. 1.5 becomes 1500, and it is read even when the
                        // checkbox has disabled the box.
                        if (string.Compare(this._scanningService.GetDeviceClass(this._scanningDevice), "EC1000", StringComparison.InvariantCulture) == 0 ||
                            string.Compare(this._scanningService.GetDeviceClass(this._scanningDevice), "LightningII", StringComparison.InvariantCulture) == 0)
                        {
                            fmtSimmerCurrent = CAL.A(4704);
                            simmerCurrent = this.txtSimmerCurrent.TextBoxValue;
                            delays = string.Format(CultureInfo.InvariantCulture, fmtSimmerCurrent, 1000 * simmerCurrent);

                            scanDocument.Scripts.Add(new ScanningScriptChunk(CAL.A(4934), delays));
                        }

                        scanDocument.Scripts.Add(new ScanningScriptChunk(CAL.A(4963), script));
                    }
                }

                return scanDocument;
            }
            catch (Exception ex)
            {
                CBL.G(ex, this, script, lockInfo, scanDocument, scanningDevice, fmtSimmerCurrent, simmerCurrent, delays);
                throw;
            }
        }

        /// <summary>
        /// The busy flag is set and the status handler attached before StartScanning, so a second
        /// click is ignored and status changes raised during the start reach
        /// _OnScanDocument_DocumentScanningStatusChanged. _isLaserOn is set only if the start
        /// returns. Each known failure clears the busy flag, shows a message and releases the
        /// device; any other exception goes to CBL.C and is rethrown.
        /// </summary>
        private void _BeginDiagnosticScanDocument(ScanDocument scanDocument)
        {
            var msgBoxOption = default(MessageBoxOptions);
            DeviceCommunicationFailureException communicationFailure = null;
            DeviceFailureException deviceFailure = null;

            try
            {
                msgBoxOption = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft
                   ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign
                   : MessageBoxOptions.DefaultDesktopOnly;

                if (scanDocument != null)
                {
                    try
                    {
                        this._isScanningServiceBusy = true;
                        scanDocument.DocumentScanningStatusChanged +=
                             this._OnScanDocument_DocumentScanningStatusChanged;
                        scanDocument.StartScanning();
                        this._isLaserOn = true;
                    }
                    catch (DeviceNotConnectedException)
                    {
                        this._isScanningServiceBusy = false;
                        var result = MessageBox.Show(
                            LocalizingResources.ErrorMsg_ScanProjectEditor_DeviceNotConnected,
                            ApplicationInformation.ApplicationName,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error,
                            MessageBoxDefaultButton.Button1,
                            msgBoxOption);
                        this._scanningService.ReleaseDevice(this._scanningService.SelectedDevice);
                    }
                    catch (DeviceCommunicationFailureException ex)
                    {
                        communicationFailure = ex;
                        this._isScanningServiceBusy = false;
                        var result = MessageBox.Show(
                            String.Format(
                                CultureInfo.CurrentCulture,
                                LocalizingResources.ErrorMsg_ScanProjectEditor_CommunicationFailed,
                                communicationFailure.DeviceMessage),
                            ApplicationInformation.ApplicationName,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error,
                            MessageBoxDefaultButton.Button1,
                            msgBoxOption);
                        this._scanningService.ReleaseDevice(this._scanningService.SelectedDevice);
                    }
                    catch (DeviceFailureException ex)
                    {
                        deviceFailure = ex;
                        this._isScanningServiceBusy = false;
                        var result = MessageBox.Show(
                            String.Format(
                                CultureInfo.CurrentCulture,
                                LocalizingResources.ErrorMsg_ScanProjectEditor_FailedToStartMarking,
                                deviceFailure.DeviceMessage),
                            ApplicationInformation.ApplicationName,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error,
                            MessageBoxDefaultButton.Button1,
                            msgBoxOption);
                        this._scanningService.ReleaseDevice(this._scanningService.SelectedDevice);
                    }
                }
            }
            catch (Exception ex)
            {
                CBL.C(ex, this, scanDocument, msgBoxOption, communicationFailure, deviceFailure);
                throw;
            }
        }

        /// <summary>
        /// On NotScanning the device lock is released and both flags are cleared; the beep loop
        /// then exits and the countdown thread skips its own stop. _UpdateButtonBlink restores the
        /// button from whichever thread raises this event.
        /// </summary>
        private void _OnScanDocument_DocumentScanningStatusChanged(object sender, DocumentScanningStatusEventArgs e)
        {
            try
            {
                // when scanning of laser diagnosis data completed
                if (e.ScanningStatus == DocumentScanningStatus.NotScanning)
                {
                    this._scanningService.ReleaseDevice(this._scanningService.SelectedDevice);
                    this._isScanningServiceBusy = false;
                    this._isLaserOn = false;
                    this._UpdateButtonBlink();
                }
            }
            catch (Exception ex)
            {
                CBL.B(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Paints the warning on the start-stop panel. Each string is centred as (panel width −
        /// measured width) / 2, e.g. a 300-wide panel and 180-wide text gives x = 60. With the
        /// laser on, the caption, the "press to turn off" line and the countdown are drawn in red;
        /// with it off, only the image and a gray "press to turn off" line appear.
        /// </summary>
        private void _PaintLaserWarning(object sender, PaintEventArgs e)
        {
            Graphics g = null;
            string stringToaForeground = null;
            var strSize = default(SizeF);
            Image warningimage = null;
            string pressToTurnOff = null;
            var clientRectangle = default(Rectangle);
            string str = null;
            try
            {
                g = e.Graphics;
                stringToaForeground = LocalizingResources.LaserDiagnostic_CautionLaserOn;
                strSize = g.MeasureString(stringToaForeground, this._captionFont);

                if (this._isLaserOn)
                {
                    clientRectangle = this._startStopButtonPanel.ClientRectangle;
                    g.DrawString(stringToaForeground, this._captionFont, Brushes.Red,
                        (clientRectangle.Width - strSize.Width) / 2, 0f);
                }

                warningimage = DesignerResources.laserDiagnosticWarning;
                clientRectangle = this._startStopButtonPanel.ClientRectangle;
                g.DrawImage(warningimage,
                    (clientRectangle.Width - warningimage.Width) / 2,
                    DAL.A(2112));

                pressToTurnOff = LocalizingResources.LaserDiagnostic_PressToTurnOff;
                strSize = g.MeasureString(pressToTurnOff, this._countDownFont);

                if (this._isLaserOn)
                {
                    clientRectangle = this._startStopButtonPanel.ClientRectangle;
                    g.DrawString(pressToTurnOff, this._countDownFont, Brushes.Red,
                        (clientRectangle.Width - strSize.Width) / 2, DAL.sj(2120));

                    // The count is written back as 1 when it has reached 0 or below, so the last
                    // partial second never shows "0" or a negative number.
                    if (this._countDownTimeSeconds < 1)
                    {
                        this._countDownTimeSeconds = 1;
                    }

                    str = string.Format(CultureInfo.CurrentCulture, LocalizingResources.LaserDiagnostic_AutomaticallyTurnOff, this._countDownTimeSeconds);
                    strSize = g.MeasureString(str, this._captionFont);
                    clientRectangle = this._startStopButtonPanel.ClientRectangle;
                    g.DrawString(str, this._captionFont, Brushes.Red,
                        (clientRectangle.Width - strSize.Width) / 2, DAL.sj(2136));
                }
                else
                {
                    clientRectangle = this._startStopButtonPanel.ClientRectangle;
                    g.DrawString(pressToTurnOff, this._countDownFont, SystemBrushes.GrayText,
                        (clientRectangle.Width - strSize.Width) / 2, DAL.sj(2144));
                }
            }
            catch (Exception ex)
            {
                CBL.H(ex, this, sender, e, g, stringToaForeground,
                        strSize, warningimage, pressToTurnOff, clientRectangle, str);
                throw;
            }
        }

        /// <summary>
        /// Only toggles whether the simmer current box can be edited; its value is still validated
        /// and still used for EC1000 and LightningII scripts.
        /// </summary>
        private void _OnCheckboxChanged(object sender, EventArgs e)
        {
            try
            {
                this.txtSimmerCurrent.Enabled = this.checkBoxX1.Checked;
            }
            catch (Exception ex)
            {
                CBL.B(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Releases the designer container and the two fonts created in the constructor, then
        /// defers to the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    if (this.components != null)
                    {
                        this.components.Dispose();
                    }

                    if (this._countDownFont != null)
                    {
                        this._countDownFont.Dispose();
                    }

                    if (this._captionFont != null)
                    {
                        this._captionFont.Dispose();
                    }
                }

                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                CBL.D(ex, this, disposing);
                throw;
            }
        }

        /// <summary>
        /// Builds the control tree and applies resource and DAL/CAL values. It wires the start
        /// button to the start handler, the panel's Click and Paint to the stop and warning
        /// handlers, the checkbox to _OnCheckboxChanged and FormClosing to the cleanup. btnClose is
        /// the CancelButton with DialogResult.Cancel, so Esc closes the dialog through FormClosing.
        /// The constructor replaces the pulse limits and default values set here.
        /// </summary>
        private void InitializeComponent()
        {
            try
            {
                var resources = new System.ComponentModel.ComponentResourceManager(typeof(UXK));
                this._startStopButton = new DevComponents.DotNetBar.ButtonX();
                this.btnClose = new DevComponents.DotNetBar.ButtonX();
                this.lblPulseWidth = new DevComponents.DotNetBar.LabelX();
                this.lblModulationFrequencyM = new DevComponents.DotNetBar.LabelX();
                this.lblDutyCycleM = new DevComponents.DotNetBar.LabelX();
                this.txtPulsePeriod = new Ixtador.Forms.NumericTextBox();
                this.txtPulseWidth = new Ixtador.Forms.NumericTextBox();
                this.lblAutomaticOff = new DevComponents.DotNetBar.LabelX();
                this.txtModulationFrequency = new Ixtador.Forms.NumericTextBox();
                this.txtDutyCycle = new Ixtador.Forms.NumericTextBox();
                this.txtPower = new Ixtador.Forms.NumericTextBox();
                this.lblPowerUnit = new DevComponents.DotNetBar.LabelX();
                this.lblSimmerCurrentUnit = new DevComponents.DotNetBar.LabelX();
                this.lblDutyCycleUnit = new DevComponents.DotNetBar.LabelX();
                this.lblPulsePeriodM = new DevComponents.DotNetBar.LabelX();
                this.lblPulseWidthM = new DevComponents.DotNetBar.LabelX();
                this.grpStartButton = new DevComponents.DotNetBar.Controls.GroupPanel();
                this._laserManualControlPanel = new System.Windows.Forms.Panel();
                this.groupBox1 = new System.Windows.Forms.GroupBox();
                this.checkBoxX1 = new DevComponents.DotNetBar.Controls.CheckBoxX();
                this.labelX1 = new DevComponents.DotNetBar.LabelX();
                this.txtSimmerCurrent = new Ixtador.Forms.NumericTextBox();
                this.lblModulationFrequencyUnit = new DevComponents.DotNetBar.LabelX();
                this.txtDiagnosticTime = new Ixtador.Forms.NumericTextBox();
                this.lblDiagnosticDuration = new DevComponents.DotNetBar.LabelX();
                this._startStopButtonPanel = new DevComponents.DotNetBar.PanelEx();
                this.groupBoxStartStop = new System.Windows.Forms.GroupBox();
                this._contentPanel = new DevComponents.DotNetBar.PanelEx();
                this.grpStartButton.SuspendLayout();
                this._laserManualControlPanel.SuspendLayout();
                this._contentPanel.SuspendLayout();
                this.SuspendLayout();
                //
                // _startStopButton
                //
                resources.ApplyResources(this._startStopButton, "_startStopButton");
                this._startStopButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
                this._startStopButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
                this._startStopButton.Name = "_startStopButton";
                this._startStopButton.Click += new System.EventHandler(this._OnbtnStartStop_Click);
                //
                // btnClose
                //
                resources.ApplyResources(this.btnClose, "btnClose");
                this.btnClose.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
                this.btnClose.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
                this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.btnClose.Name = "btnClose";
                //
                // lblPulseWidth
                //
                resources.ApplyResources(this.lblPulseWidth, "lblPulseWidth");
                this.lblPulseWidth.BackColor = System.Drawing.Color.Transparent;
                this.lblPulseWidth.Name = "lblPulseWidth";
                //
                // lblModulationFrequencyM
                //
                resources.ApplyResources(this.lblModulationFrequencyM, "lblModulationFrequencyM");
                this.lblModulationFrequencyM.BackColor = System.Drawing.Color.Transparent;
                this.lblModulationFrequencyM.Name = "lblModulationFrequencyM";
                //
                // lblDutyCycleM
                //
                resources.ApplyResources(this.lblDutyCycleM, "lblDutyCycleM");
                this.lblDutyCycleM.BackColor = System.Drawing.Color.Transparent;
                this.lblDutyCycleM.Name = "lblDutyCycleM";
                //
                // txtPulsePeriod
                //
                resources.ApplyResources(this.txtPulsePeriod, "txtPulsePeriod");
                this.txtPulsePeriod.AllowEmptyText = DAL.A(2168) != 0;
                this.txtPulsePeriod.AllowEqualToMaximumLimit = DAL.A(2172) != 0;
                this.txtPulsePeriod.AllowEqualToMinimumLimit = DAL.A(2176) != 0;
                this.txtPulsePeriod.AllowIntegersOnly = DAL.A(2180) != 0;
                this.txtPulsePeriod.BackColor = System.Drawing.SystemColors.Window;
                this.txtPulsePeriod.ErrorMessageShowingDelay = DAL.A(2184);
                this.txtPulsePeriod.MaximumAllowed = DAL.sj(2188);
                this.txtPulsePeriod.MinimumAllowed = DAL.sj(2192);
                this.txtPulsePeriod.Name = "txtPulsePeriod";
                this.txtPulsePeriod.NegativeNotAllowed = DAL.A(2196) != 0;
                this.txtPulsePeriod.ShowErrorMessageAtTextChange = DAL.A(2200) != 0;
                this.txtPulsePeriod.ShowScientificNotations = DAL.A(2204) != 0;
                this.txtPulsePeriod.ShowWatermarkText = DAL.A(2208) != 0;
                this.txtPulsePeriod.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.txtPulsePeriod.TextBoxValue = DAL.sj(2212);
                this.txtPulsePeriod.TextFormat = CAL.A(5106);
                this.txtPulsePeriod.Tooltip = "";
                this.txtPulsePeriod.UseDefaultTabOrder = DAL.A(2216) != 0;
                this.txtPulsePeriod.WatermarkText = CAL.A(5111);
                this.txtPulsePeriod.ZeroNotAllowed = DAL.A(2220) != 0;
                //
                // txtPulseWidth
                //
                resources.ApplyResources(this.txtPulseWidth, "txtPulseWidth");
                this.txtPulseWidth.AllowEmptyText = DAL.A(2224) != 0;
                this.txtPulseWidth.AllowEqualToMaximumLimit = DAL.A(2228) != 0;
                this.txtPulseWidth.AllowEqualToMinimumLimit = DAL.A(2232) != 0;
                this.txtPulseWidth.AllowIntegersOnly = DAL.A(2236) != 0;
                this.txtPulseWidth.BackColor = System.Drawing.SystemColors.Window;
                this.txtPulseWidth.ErrorMessageShowingDelay = DAL.A(2240);
                this.txtPulseWidth.MaximumAllowed = DAL.sj(2244);
                this.txtPulseWidth.MinimumAllowed = DAL.sj(2248);
                this.txtPulseWidth.Name = "txtPulseWidth";
                this.txtPulseWidth.NegativeNotAllowed = DAL.A(2252) != 0;
                this.txtPulseWidth.ShowErrorMessageAtTextChange = DAL.A(2256) != 0;
                this.txtPulseWidth.ShowScientificNotations = DAL.A(2260) != 0;
                this.txtPulseWidth.ShowWatermarkText = DAL.A(2264) != 0;
                this.txtPulseWidth.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.txtPulseWidth.TextBoxValue = DAL.sj(2268);
                this.txtPulseWidth.TextFormat = CAL.A(5106);
                this.txtPulseWidth.Tooltip = "";
                this.txtPulseWidth.UseDefaultTabOrder = DAL.A(2272) != 0;
                this.txtPulseWidth.WatermarkText = CAL.A(5111);
                this.txtPulseWidth.ZeroNotAllowed = DAL.A(2276) != 0;
                //
                // lblAutomaticOff
                //
                resources.ApplyResources(this.lblAutomaticOff, "lblAutomaticOff");
                this.lblAutomaticOff.BackColor = System.Drawing.Color.Transparent;
                this.lblAutomaticOff.FocusCuesEnabled = DAL.A(2280) != 0;
                this.lblAutomaticOff.Name = "lblAutomaticOff";
                //
                // txtModulationFrequency
                //
                resources.ApplyResources(this.txtModulationFrequency, "txtModulationFrequency");
                this.txtModulationFrequency.AllowEmptyText = DAL.A(2284) != 0;
                this.txtModulationFrequency.AllowEqualToMaximumLimit = DAL.A(2288) != 0;
                this.txtModulationFrequency.AllowEqualToMinimumLimit = DAL.A(2292) != 0;
                this.txtModulationFrequency.AllowIntegersOnly = DAL.A(2296) != 0;
                this.txtModulationFrequency.BackColor = System.Drawing.SystemColors.Window;
                this.txtModulationFrequency.ErrorMessageShowingDelay = DAL.A(2300);
                this.txtModulationFrequency.MaximumAllowed = DAL.sj(2304);
                this.txtModulationFrequency.MinimumAllowed = DAL.sj(2308);
                this.txtModulationFrequency.Name = "txtModulationFrequency";
                this.txtModulationFrequency.NegativeNotAllowed = DAL.A(2312) != 0;
                this.txtModulationFrequency.ShowErrorMessageAtTextChange = DAL.A(2316) != 0;
                this.txtModulationFrequency.ShowScientificNotations = DAL.A(2320) != 0;
                this.txtModulationFrequency.ShowWatermarkText = DAL.A(2324) != 0;
                this.txtModulationFrequency.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.txtModulationFrequency.TextBoxValue = DAL.sj(2328);
                this.txtModulationFrequency.TextFormat = CAL.A(5203);
                this.txtModulationFrequency.Tooltip = "";
                this.txtModulationFrequency.UseDefaultTabOrder = DAL.A(2332) != 0;
                this.txtModulationFrequency.WatermarkText = "";
                this.txtModulationFrequency.ZeroNotAllowed = DAL.A(2336) != 0;
                //
                // txtDutyCycle
                //
                resources.ApplyResources(this.txtDutyCycle, "txtDutyCycle");
                this.txtDutyCycle.AllowEmptyText = DAL.A(2340) != 0;
                this.txtDutyCycle.AllowEqualToMaximumLimit = DAL.A(2344) != 0;
                this.txtDutyCycle.AllowEqualToMinimumLimit = DAL.A(2348) != 0;
                this.txtDutyCycle.AllowIntegersOnly = DAL.A(2352) != 0;
                this.txtDutyCycle.BackColor = System.Drawing.SystemColors.Window;
                this.txtDutyCycle.ErrorMessageShowingDelay = DAL.A(2356);
                this.txtDutyCycle.MaximumAllowed = DAL.sj(2360);
                this.txtDutyCycle.MinimumAllowed = DAL.sj(2364);
                this.txtDutyCycle.Name = "txtDutyCycle";
                this.txtDutyCycle.NegativeNotAllowed = DAL.A(2368) != 0;
                this.txtDutyCycle.ShowErrorMessageAtTextChange = DAL.A(2372) != 0;
                this.txtDutyCycle.ShowScientificNotations = DAL.A(2376) != 0;
                this.txtDutyCycle.ShowWatermarkText = DAL.A(2380) != 0;
                this.txtDutyCycle.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.txtDutyCycle.TextBoxValue = DAL.sj(2384);
                this.txtDutyCycle.TextFormat = CAL.A(5203);
                this.txtDutyCycle.Tooltip = "";
                this.txtDutyCycle.UseDefaultTabOrder = DAL.A(2388) != 0;
                this.txtDutyCycle.WatermarkText = "";
                this.txtDutyCycle.ZeroNotAllowed = DAL.A(2392) != 0;
                //
                // txtPower
                //
                resources.ApplyResources(this.txtPower, "txtPower");
                this.txtPower.AllowEmptyText = DAL.A(2396) != 0;
                this.txtPower.AllowEqualToMaximumLimit = DAL.A(2400) != 0;
                this.txtPower.AllowEqualToMinimumLimit = DAL.A(2404) != 0;
                this.txtPower.AllowIntegersOnly = DAL.A(2408) != 0;
                this.txtPower.BackColor = System.Drawing.SystemColors.Window;
                this.txtPower.ErrorMessageShowingDelay = DAL.A(2412);
                this.txtPower.MaximumAllowed = DAL.sj(2416);
                this.txtPower.MinimumAllowed = DAL.sj(2420);
                this.txtPower.Name = "txtPower";
                this.txtPower.NegativeNotAllowed = DAL.A(2424) != 0;
                this.txtPower.ShowErrorMessageAtTextChange = DAL.A(2428) != 0;
                this.txtPower.ShowScientificNotations = DAL.A(2432) != 0;
                this.txtPower.ShowWatermarkText = DAL.A(2436) != 0;
                this.txtPower.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.txtPower.TextBoxValue = DAL.sj(2440);
                this.txtPower.TextFormat = CAL.A(5203);
                this.txtPower.Tooltip = "";
                this.txtPower.UseDefaultTabOrder = DAL.A(2444) != 0;
                this.txtPower.WatermarkText = "";
                this.txtPower.ZeroNotAllowed = DAL.A(2448) != 0;
                //
                // lblPowerUnit
                //
                resources.ApplyResources(this.lblPowerUnit, "lblPowerUnit");
                this.lblPowerUnit.BackColor = System.Drawing.Color.Transparent;
                this.lblPowerUnit.Name = "lblPowerUnit";
                //
                // lblSimmerCurrentUnit
                //
                resources.ApplyResources(this.lblSimmerCurrentUnit, "lblSimmerCurrentUnit");
                this.lblSimmerCurrentUnit.BackColor = System.Drawing.Color.Transparent;
                this.lblSimmerCurrentUnit.Name = "lblSimmerCurrentUnit";
                //
                // lblDutyCycleUnit
                //
                resources.ApplyResources(this.lblDutyCycleUnit, "lblDutyCycleUnit");
                this.lblDutyCycleUnit.BackColor = System.Drawing.Color.Transparent;
                this.lblDutyCycleUnit.Name = "lblDutyCycleUnit";
                //
                // lblPulsePeriodM
                //
                resources.ApplyResources(this.lblPulsePeriodM, "lblPulsePeriodM");
                this.lblPulsePeriodM.BackColor = System.Drawing.Color.Transparent;
                this.lblPulsePeriodM.Name = "lblPulsePeriodM";
                //
                // lblPulseWidthM
                //
                resources.ApplyResources(this.lblPulseWidthM, "lblPulseWidthM");
                this.lblPulseWidthM.BackColor = System.Drawing.Color.Transparent;
                this.lblPulseWidthM.Name = "lblPulseWidthM";
                //
                // grpStartButton
                //
                resources.ApplyResources(this.grpStartButton, "grpStartButton");
                this.grpStartButton.CanvasColor = System.Drawing.SystemColors.Control;
                this.grpStartButton.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
                this.grpStartButton.Controls.Add(this._laserManualControlPanel);
                this.grpStartButton.Controls.Add(this._startStopButtonPanel);
                this.grpStartButton.Controls.Add(this.groupBoxStartStop);
                this.grpStartButton.Controls.Add(this._startStopButton);
                this.grpStartButton.Name = "grpStartButton";
                this.grpStartButton.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
                this.grpStartButton.Style.BackColorGradientAngle = DAL.A(2460);
                this.grpStartButton.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
                this.grpStartButton.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
                this.grpStartButton.Style.BorderBottomWidth = DAL.A(2472);
                this.grpStartButton.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
                this.grpStartButton.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
                this.grpStartButton.Style.BorderLeftWidth = DAL.A(2484);
                this.grpStartButton.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
                this.grpStartButton.Style.BorderRightWidth = DAL.A(2492);
                this.grpStartButton.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
                this.grpStartButton.Style.BorderTopWidth = DAL.A(2500);
                this.grpStartButton.Style.CornerDiameter = DAL.A(2504);
                this.grpStartButton.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
                this.grpStartButton.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
                this.grpStartButton.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
                this.grpStartButton.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
                //
                // _laserManualControlPanel
                //
                resources.ApplyResources(this._laserManualControlPanel, "_laserManualControlPanel");
                this._laserManualControlPanel.Controls.Add(this.groupBox1);
                this._laserManualControlPanel.Controls.Add(this.checkBoxX1);
                this._laserManualControlPanel.Controls.Add(this.labelX1);
                this._laserManualControlPanel.Controls.Add(this.txtSimmerCurrent);
                this._laserManualControlPanel.Controls.Add(this.lblPulseWidth);
                this._laserManualControlPanel.Controls.Add(this.lblSimmerCurrentUnit);
                this._laserManualControlPanel.Controls.Add(this.lblModulationFrequencyM);
                this._laserManualControlPanel.Controls.Add(this.lblPowerUnit);
                this._laserManualControlPanel.Controls.Add(this.lblAutomaticOff);
                this._laserManualControlPanel.Controls.Add(this.lblModulationFrequencyUnit);
                this._laserManualControlPanel.Controls.Add(this.lblDutyCycleUnit);
                this._laserManualControlPanel.Controls.Add(this.lblDutyCycleM);
                this._laserManualControlPanel.Controls.Add(this.txtModulationFrequency);
                this._laserManualControlPanel.Controls.Add(this.lblPulseWidthM);
                this._laserManualControlPanel.Controls.Add(this.txtDutyCycle);
                this._laserManualControlPanel.Controls.Add(this.txtPulsePeriod);
                this._laserManualControlPanel.Controls.Add(this.txtPower);
                this._laserManualControlPanel.Controls.Add(this.txtDiagnosticTime);
                this._laserManualControlPanel.Controls.Add(this.txtPulseWidth);
                this._laserManualControlPanel.Controls.Add(this.lblPulsePeriodM);
                this._laserManualControlPanel.Controls.Add(this.lblDiagnosticDuration);
                this._laserManualControlPanel.Name = "_laserManualControlPanel";
                //
                // groupBox1
                //
                resources.ApplyResources(this.groupBox1, "groupBox1");
                this.groupBox1.Name = "groupBox1";
                this.groupBox1.TabStop = DAL.A(2524) != 0;
                //
                // checkBoxX1
                //
                resources.ApplyResources(this.checkBoxX1, "checkBoxX1");
                this.checkBoxX1.Checked = DAL.A(2528) != 0;
                this.checkBoxX1.CheckState = System.Windows.Forms.CheckState.Checked;
                this.checkBoxX1.CheckValue = CAL.A(5445);
                this.checkBoxX1.Name = "checkBoxX1";
                this.checkBoxX1.CheckedChanged += new System.EventHandler(this._OnCheckboxChanged);
                //
                // labelX1
                //
                resources.ApplyResources(this.labelX1, "labelX1");
                this.labelX1.BackColor = System.Drawing.Color.Transparent;
                this.labelX1.Name = "labelX1";
                //
                // txtSimmerCurrent
                //
                resources.ApplyResources(this.txtSimmerCurrent, "txtSimmerCurrent");
                this.txtSimmerCurrent.AllowEmptyText = DAL.A(2536) != 0;
                this.txtSimmerCurrent.AllowEqualToMaximumLimit = DAL.A(2540) != 0;
                this.txtSimmerCurrent.AllowEqualToMinimumLimit = DAL.A(2544) != 0;
                this.txtSimmerCurrent.AllowIntegersOnly = DAL.A(2548) != 0;
                this.txtSimmerCurrent.BackColor = System.Drawing.SystemColors.Window;
                this.txtSimmerCurrent.ErrorMessageShowingDelay = DAL.A(2552);
                this.txtSimmerCurrent.MaximumAllowed = DAL.sj(2556);
                this.txtSimmerCurrent.MinimumAllowed = DAL.sj(2560);
                this.txtSimmerCurrent.Name = "txtSimmerCurrent";
                this.txtSimmerCurrent.NegativeNotAllowed = DAL.A(2564) != 0;
                this.txtSimmerCurrent.ShowErrorMessageAtTextChange = DAL.A(2568) != 0;
                this.txtSimmerCurrent.ShowScientificNotations = DAL.A(2572) != 0;
                this.txtSimmerCurrent.ShowWatermarkText = DAL.A(2576) != 0;
                this.txtSimmerCurrent.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.txtSimmerCurrent.TextBoxValue = DAL.sj(2580);
                this.txtSimmerCurrent.TextFormat = CAL.A(5203);
                this.txtSimmerCurrent.Tooltip = "";
                this.txtSimmerCurrent.UseDefaultTabOrder = DAL.A(2584) != 0;
                this.txtSimmerCurrent.WatermarkText = "";
                this.txtSimmerCurrent.ZeroNotAllowed = DAL.A(2588) != 0;
                //
                // lblModulationFrequencyUnit
                //
                resources.ApplyResources(this.lblModulationFrequencyUnit, "lblModulationFrequencyUnit");
                this.lblModulationFrequencyUnit.BackColor = System.Drawing.Color.Transparent;
                this.lblModulationFrequencyUnit.Name = "lblModulationFrequencyUnit";
                //
                // txtDiagnosticTime
                //
                resources.ApplyResources(this.txtDiagnosticTime, "txtDiagnosticTime");
                this.txtDiagnosticTime.AllowEmptyText = DAL.A(2592) != 0;
                this.txtDiagnosticTime.AllowEqualToMaximumLimit = DAL.A(2596) != 0;
                this.txtDiagnosticTime.AllowEqualToMinimumLimit = DAL.A(2600) != 0;
                this.txtDiagnosticTime.AllowIntegersOnly = DAL.A(2604) != 0;
                this.txtDiagnosticTime.BackColor = System.Drawing.SystemColors.Window;
                this.txtDiagnosticTime.ErrorMessageShowingDelay = DAL.A(2608);
                this.txtDiagnosticTime.MaximumAllowed = DAL.sj(2612);
                this.txtDiagnosticTime.MinimumAllowed = DAL.sj(2616);
                this.txtDiagnosticTime.Name = "txtDiagnosticTime";
                this.txtDiagnosticTime.NegativeNotAllowed = DAL.A(2620) != 0;
                this.txtDiagnosticTime.ShowErrorMessageAtTextChange = DAL.A(2624) != 0;
                this.txtDiagnosticTime.ShowScientificNotations = DAL.A(2628) != 0;
                this.txtDiagnosticTime.ShowWatermarkText = DAL.A(2632) != 0;
                this.txtDiagnosticTime.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.txtDiagnosticTime.TextBoxValue = DAL.sj(2636);
                this.txtDiagnosticTime.TextFormat = CAL.A(5106);
                this.txtDiagnosticTime.Tooltip = "";
                this.txtDiagnosticTime.UseDefaultTabOrder = DAL.A(2640) != 0;
                this.txtDiagnosticTime.WatermarkText = "";
                this.txtDiagnosticTime.ZeroNotAllowed = DAL.A(2644) != 0;
                //
                // lblDiagnosticDuration
                //
                resources.ApplyResources(this.lblDiagnosticDuration, "lblDiagnosticDuration");
                this.lblDiagnosticDuration.BackColor = System.Drawing.Color.Transparent;
                this.lblDiagnosticDuration.Name = "lblDiagnosticDuration";
                //
                // _startStopButtonPanel
                //
                resources.ApplyResources(this._startStopButtonPanel, "_startStopButtonPanel");
                this._startStopButtonPanel.CanvasColor = System.Drawing.SystemColors.Control;
                this._startStopButtonPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
                this._startStopButtonPanel.MarkupUsesStyleAlignment = DAL.A(2652) != 0;
                this._startStopButtonPanel.Name = "_startStopButtonPanel";
                this._startStopButtonPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
                this._startStopButtonPanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
                this._startStopButtonPanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
                this._startStopButtonPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
                this._startStopButtonPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
                this._startStopButtonPanel.Style.CornerDiameter = DAL.A(2676);
                this._startStopButtonPanel.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
                this._startStopButtonPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
                this._startStopButtonPanel.Style.GradientAngle = DAL.A(2688);
                this._startStopButtonPanel.StyleMouseDown.Alignment = System.Drawing.StringAlignment.Center;
                this._startStopButtonPanel.StyleMouseDown.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemPressedBackground;
                this._startStopButtonPanel.StyleMouseDown.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemPressedBackground2;
                this._startStopButtonPanel.StyleMouseDown.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemPressedBorder;
                this._startStopButtonPanel.StyleMouseDown.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemPressedText;
                this._startStopButtonPanel.StyleMouseOver.Alignment = System.Drawing.StringAlignment.Center;
                this._startStopButtonPanel.StyleMouseOver.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemHotBackground;
                this._startStopButtonPanel.StyleMouseOver.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemHotBackground2;
                this._startStopButtonPanel.StyleMouseOver.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemHotBorder;
                this._startStopButtonPanel.StyleMouseOver.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemHotText;
                this._startStopButtonPanel.Click += new System.EventHandler(this._OnbtnStop_Click);
                this._startStopButtonPanel.Paint += new System.Windows.Forms.PaintEventHandler(this._PaintLaserWarning);
                //
                // groupBoxStartStop
                //
                resources.ApplyResources(this.groupBoxStartStop, "groupBoxStartStop");
                this.groupBoxStartStop.BackColor = System.Drawing.Color.Transparent;
                this.groupBoxStartStop.Name = "groupBoxStartStop";
                this.groupBoxStartStop.TabStop = DAL.A(2732) != 0;
                //
                // _contentPanel
                //
                resources.ApplyResources(this._contentPanel, "_contentPanel");
                this._contentPanel.CanvasColor = System.Drawing.SystemColors.Control;
                this._contentPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
                this._contentPanel.Controls.Add(this.grpStartButton);
                this._contentPanel.Controls.Add(this.btnClose);
                this._contentPanel.Name = "_contentPanel";
                this._contentPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
                this._contentPanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
                this._contentPanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
                this._contentPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
                this._contentPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
                this._contentPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
                this._contentPanel.Style.GradientAngle = DAL.A(2764);
                //
                // UXK
                //
                resources.ApplyResources(this, "$this");
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.CancelButton = this.btnClose;
                this.Controls.Add(this._contentPanel);
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
                this.MaximizeBox = DAL.A(2776) != 0;
                this.MinimizeBox = DAL.A(2780) != 0;
                this.Name = "UXK";
                this.ShowIcon = DAL.A(2784) != 0;
                this.ShowInTaskbar = DAL.A(2788) != 0;
                this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
                this.TopMost = DAL.A(2796) != 0;
                this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this._OnAllowedEditing_FormClosing);
                this.grpStartButton.ResumeLayout(false);
                this._laserManualControlPanel.ResumeLayout(false);
                this._laserManualControlPanel.PerformLayout();
                this._contentPanel.ResumeLayout(false);
                this.ResumeLayout(false);
            }
            catch (Exception ex)
            {
                CBL.A(ex, this);
                throw;
            }
        }
    }
}
