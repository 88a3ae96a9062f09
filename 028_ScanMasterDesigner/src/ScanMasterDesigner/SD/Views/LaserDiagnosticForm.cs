/*
 * Runs a timed laser diagnostic on the selected scanning device. It validates the entered
 * parameters, builds a script for the device class, locks the device, creates a scan document and
 * starts scanning. A countdown thread then stops the run when time is up, a second thread beeps,
 * and a WinForms timer blinks the laser panel. Clicking the panel, closing the form, losing the
 * connection or an Idle status also ends the run. `_isEnabled`, `_isScanning` and `_scanDocument`
 * are shared between the UI thread and the two worker threads.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using ScanMaster.Data.Laser;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using Ixtador.Framework;
using Ixtador.Framework.Native;

namespace ScanMasterDesigner.SD.Views
{
	/// <summary>
	/// Dialog built from the application service and a distance unit; it listens to device status
	/// changes from construction until closing or a lost connection.
	/// </summary>
	internal class LaserDiagnosticForm : Office2007Form
	{
		/// <summary>
		/// Only `_selectedDevice` is fixed here, for status snapshots and device class lookups;
		/// acquiring, releasing and creating documents read SelectedDevice afresh each time.
		/// </summary>
		public LaserDiagnosticForm(IApplicationService applicationService, Unit distanceUnit)
		{
			_applicationService = applicationService;
			_scanningService = applicationService.ScanningService;
			_selectedDevice = applicationService.ScanningService.SelectedDevice;
			InitializeComponent();
			// The scale starts at 2914 for English units and becomes 74 for metric, which also
			// relabels two unit labels to mm.
			float num = 2914f;
			if (distanceUnit.UnitType == UnitType.English)
			{
				_distanceUnit = DistanceUnit.Inch;
			}
			else
			{
				_distanceUnit = DistanceUnit.Meter;
				num = 74f;
				labelX4.Text = "mm";
				labelX9.Text = "mm";
			}
			// num2 = 254 × num. Metric gives 18796, so spot-to-spot must lie in 112.776–18796 and
			// vector speed in 56.388–18796. English gives 740156, with minimums of 4440.936 and
			// 2220.468. These replace the ranges set in InitializeComponent.
			float num2 = 254f * num;
			_watermarkTextBox_spotToSpot.MinimumAllowed = 0.006f * num2;
			_watermarkTextBox_spotToSpot.MaximumAllowed = num2;
			_watermarkTextBox_vectorSpeed.MinimumAllowed = 0.003f * num2;
			_watermarkTextBox_vectorSpeed.MaximumAllowed = num2;
			this._laserOnPanel.ForeColor = SystemColors.ControlText;
			// The timer only drives the panel blinking; one tick every 750 ms gives a full on-off
			// cycle every 1.5 s.
			_diagnosticTimer = new System.Windows.Forms.Timer();
			_diagnosticTimer.Tick += OnDiagnosticTimerTick;
			_diagnosticTimer.Interval = 750;
			// Colors are read after InitializeComponent has applied the scheme, so SwitchMode and
			// the timer can swap between these two sets; the hot pair is taken from the mouse-over
			// and mouse-down second back colors.
			_normalStartBackColor = _laserOnPanel.Style.BackColor1.Color;
			_normalEndBackColor = _laserOnPanel.Style.BackColor2.Color;
			_normalBorderColor = _laserOnPanel.Style.BorderColor.Color;
			_hotStartBackColor = _laserOnPanel.StyleMouseOver.BackColor2.Color;
			_hotEndBackColor = _laserOnPanel.StyleMouseDown.BackColor2.Color;
			_laserOnPanel.StyleMouseOver.BackColor1.Color = _hotStartBackColor;
			_laserOnPanel.StyleMouseOver.BackColor2.Color = _hotEndBackColor;
			_hotBorderColor = _laserOnPanel.StyleMouseDown.BorderColor.Color;
			_bigBoldFont = new Font(Control.DefaultFont.FontFamily, 16f, FontStyle.Bold);
			_mediumBoldFont = new Font(Control.DefaultFont.FontFamily, 12f, FontStyle.Bold);
			// Start values come from the preferred laser type's settings and override the designer
			// defaults; the pulse width box is filled from SimmerCurrentDefault.
			LaserSettings laserSettingOfLaserType = applicationService.GetLaserSettingOfLaserType(applicationService.ApplicationPreference.PreferredLaserType);
			bool pulseWaveformVisibility = laserSettingOfLaserType.Config.Display.PulseWaveformVisibility;
			_pulseWidthBox.Enabled = pulseWaveformVisibility;
			checkBoxX1.Checked = pulseWaveformVisibility;
			_pulseWidthBox.TextBoxValue = laserSettingOfLaserType.Config.Default.SimmerCurrentDefault;
			_powerBox.TextBoxValue = laserSettingOfLaserType.Config.Default.PowerDefault;
			_modulationFrequencyBox.TextBoxValue = laserSettingOfLaserType.Config.Default.ModulationFrequencyDefault;
			_dutyCycleBox.TextBoxValue = laserSettingOfLaserType.Config.Default.DutyCycleDefault;
			base.ResumeLayout(false);
			// Subscribed once the controls exist; removed in OnFormClosing and after a lost
			// connection.
			this._scanningService.DeviceStatusChanged += _scanningService_DeviceStatusChanged;
		}

		/// <summary>
		/// Does nothing while `_isScanning` is true. PrepareDiagnostic acquires the device and
		/// starts scanning, and `_isEnabled` becomes true only if that succeeds.
		/// </summary>
		private void OnDiagnosticMarkingButtonClick(object sender, EventArgs e)
		{
			try
			{
				if (!_isScanning)
				{
					if (ValidateDiagnosticOptions())
					{
						this._diagnosticMarkingButton.Enabled = false;
						this._diagnosticTabControl.Enabled = false;
						_isSimulationEnabled = false;
						_markingLimitSeconds = this._scanTimeBox.TextBoxValue;
						PrepareDiagnostic();
						// A failed start leaves `_isEnabled` false, so the inputs are unlocked
						// again and the block below is skipped.
						if (!_isEnabled)
						{
							this._diagnosticMarkingButton.Enabled = true;
							this._diagnosticTabControl.Enabled = true;
						}
					}
					if (ValidateDiagnosticOptions() && _isEnabled)
					{
						// Must be set before the countdown thread starts, which measures the
						// remaining time from it.
						_startTime = DateTime.Now;
						// Puts the pointer on the centre of the stop panel; a 400 × 250 panel
						// gives client point (200, 125), converted to screen coordinates.
						System.Windows.Forms.Cursor.Position = this._laserOnPanel.PointToScreen(new Point(this._laserOnPanel.Width / 2, this._laserOnPanel.Height / 2));
						this._laserOnPanel.Focus();
						_diagnosticTimer.Start();
						// The beep thread is kept in a field so StopDiagnostic can join it; the
						// countdown thread is not kept.
						new Thread(StartDiagnosticMarking) { Name = Constants.ThreadName_CrashLogHelper_LaserStopThread }.Start();
						_beepingThread = new Thread(EmitBeep) { Name = Constants.ThreadName_CrashLogHelper_BeepingThread };
						_beepingThread.Start();
						Thread.Sleep(3000);
					}
				}
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Win32 Beep at 800 Hz for 300 ms, then a 1 s pause. `_isEnabled` is read once per cycle,
		/// so the loop may run up to about 1.3 s after the flag clears.
		/// </summary>
		private void EmitBeep()
		{
			try
			{
				while (_isEnabled)
				{
					bool beep = Kernel32NativeMethods.Beep(800U, 300U);
					Thread.Sleep(1000);
				}
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Timeout thread body, separate from the overload taking a ScanDocument: sleeps in steps
		/// of at most 250 ms, repaints only when the whole-second count changes, and stops once 50
		/// ms or less remain.
		/// </summary>
		private void StartDiagnosticMarking()
		{
			int num;
			TimeSpan timeSpan;
			int num3;
			try
			{
				// The budget in milliseconds is _markingLimitSeconds, which holds the time box value
				// in milliseconds, minus the time elapsed since _startTime.
				double num2 = (double)this._markingLimitSeconds;
				timeSpan = DateTime.Now - _startTime;
				num = (int)(num2 - timeSpan.TotalMilliseconds);
				// Rounded up: 1970 ms shows 2, 970 ms shows 1.
				_visibleRemainingTimeInSeconds = (int)Math.Ceiling((double)((float)num / 1000f));
				// With a 2000 ms limit: 1970 → sleep 250 → about 1720 (still 2, no repaint) → … →
				// about 970 (1, repaint) → … → about 20, ending the loop. A remainder of 180
				// sleeps exactly 180.
				while (num > 50)
				{
					int num4;
					if (num <= 250)
					{
						num4 = num;
					}
					else
					{
						num4 = 250;
					}
					Thread.Sleep(num4);
					double num5 = (double)this._markingLimitSeconds;
					timeSpan = DateTime.Now - _startTime;
					num = (int)(num5 - timeSpan.TotalMilliseconds);
					num3 = (int)Math.Ceiling((double)((float)num / 1000f));
					if (num3 != _visibleRemainingTimeInSeconds)
					{
						this._laserOnPanel.Invalidate();
					}
					_visibleRemainingTimeInSeconds = num3;
				}
				// Skipped if a click or an Idle status already cleared `_isEnabled`.
				if (_isEnabled)
				{
					this.StopDiagnostic();
				}
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Shared stop path for panel click, timeout, closing and lost connection; it runs on the
		/// UI thread or the countdown thread. With no document it only does the cleanup.
		/// </summary>
		private void StopDiagnostic()
		{
			try
			{
				if (this._scanDocument != null)
				{
					this._scanDocument.StopScanning();
					if (!_isSimulationEnabled)
					{
						// Clearing the flag lets EmitBeep leave its loop and hides the warning
						// text on the next paint.
						_isEnabled = false;
					}
				}
				this._scanDocument = null;
				if (this._beepingThread != null && this._beepingThread.IsAlive)
				{
					// Blocks the caller until the current beep cycle ends, up to about 1.3 s.
					this._beepingThread.Join();
				}
				SwitchMode();
				// Resets the blink toggle, so the next tick starts with the normal colors.
				_isFormClosed = false;
			}
			catch
			{
				throw;
			}
		}

		private void OnLaserOnPanelClick(object sender, EventArgs e)
		{
			try
			{
				this.StopDiagnostic();
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Restores the idle panel look and, outside simulation, stops blinking and unlocks the
		/// controls. Calls from other threads are re-run on the UI thread with a blocking Invoke,
		/// or dropped once the form is closing.
		/// </summary>
		private void SwitchMode()
		{
			try
			{
				if (base.InvokeRequired)
				{
					if (!_isFormClosing)
					{
						Invoke(new MethodInvoker(SwitchMode));
					}
					return;
				}
				this._laserOnPanel.Style.BackColor1.Color = _normalStartBackColor;
				this._laserOnPanel.Style.BackColor2.Color = _normalEndBackColor;
				this._laserOnPanel.StyleMouseOver.BackColor1.Color = _hotStartBackColor;
				this._laserOnPanel.StyleMouseOver.BackColor2.Color = _hotEndBackColor;
				this._laserOnPanel.Style.BorderColor.Color = _normalBorderColor;
				this._laserOnPanel.StyleMouseOver.BorderColor.Color = _hotBorderColor;
				if (!_isSimulationEnabled)
				{
					this._diagnosticTimer.Stop();
					this._diagnosticMarkingButton.Enabled = true;
					this._diagnosticTabControl.Enabled = true;
				}
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// The closing flag is set before StopDiagnostic so a SwitchMode on another thread returns
		/// instead of invoking onto a closing form.
		/// </summary>
		private void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			try
			{
				this._isFormClosing = true;
				this._scanningService.DeviceStatusChanged -= _scanningService_DeviceStatusChanged;
				StopDiagnostic();
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Checks all seven numeric inputs in one call, including the spot-to-spot and vector speed
		/// ranges set in the constructor.
		/// </summary>
		private bool ValidateDiagnosticOptions()
		{
			try
			{
				Ixtador.Forms.NumericTextBox[] validationList = new Ixtador.Forms.NumericTextBox[]
				{
					this._watermarkTextBox_spotToSpot,
					this._watermarkTextBox_vectorSpeed,
					this._modulationFrequencyBox,
					this._dutyCycleBox,
					this._powerBox,
					this._scanTimeBox,
					this._pulseWidthBox
				};
				return Ixtador.Forms.NumericTextBox.ValidateTextBoxesAndShowError(validationList);
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Flips the panel between the hot and normal color sets on each tick, using
		/// `_isFormClosed` as the toggle, then repaints.
		/// </summary>
		private void OnDiagnosticTimerTick(object sender, EventArgs e)
		{
			try
			{
				if (_isFormClosed)
				{
					this._laserOnPanel.Style.BackColor1.Color = _hotStartBackColor;
					this._laserOnPanel.Style.BackColor2.Color = _hotEndBackColor;
					this._laserOnPanel.StyleMouseOver.BackColor1.Color = _hotStartBackColor;
					this._laserOnPanel.StyleMouseOver.BackColor2.Color = _hotEndBackColor;
					this._laserOnPanel.Style.BorderColor.Color = _hotBorderColor;
					this._laserOnPanel.StyleMouseOver.BorderColor.Color = _hotBorderColor;
					_isFormClosed = false;
				}
				else
				{
					this._laserOnPanel.Style.BackColor1.Color = _normalStartBackColor;
					this._laserOnPanel.Style.BackColor2.Color = _normalEndBackColor;
					this._laserOnPanel.StyleMouseOver.BackColor1.Color = _normalStartBackColor;
					this._laserOnPanel.StyleMouseOver.BackColor2.Color = _normalEndBackColor;
					this._laserOnPanel.Style.BorderColor.Color = _normalBorderColor;
					this._laserOnPanel.StyleMouseOver.BorderColor.Color = _normalBorderColor;
					_isFormClosed = true;
				}
				this._laserOnPanel.Invalidate();
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Status events may arrive on any thread; BeginInvoke re-posts this handler to the UI
		/// thread without blocking the sender.
		/// </summary>
		private void _scanningService_DeviceStatusChanged(object sender, EventArgs e)
		{
			try
			{
				if (this.InvokeRequired)
				{
					EventHandler method = new EventHandler(_scanningService_DeviceStatusChanged);
					this.BeginInvoke(method, new object[] { sender, e });
				}
				else
				{
					RetrieveDeviceStatus();
				}
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Connected unlocks the controls but keeps the start button off during a run. Disconnected
		/// disables the start button and the panel. The connecting states clear
		/// `_isDeviceConnected`.
		/// </summary>
		private void RetrieveDeviceStatus()
		{
			try
			{
				ConnectionStatus connectionStatus = ConnectionStatus.Connecting;
				DeviceStatusSnapshot deviceStatusSnapshot = this._scanningService.GetDeviceStatusSnapshot(this._selectedDevice);
				if (deviceStatusSnapshot != null)
				{
					connectionStatus = deviceStatusSnapshot.ConnectionStatus;
					switch (connectionStatus)
					{
					case ConnectionStatus.Connected:
						this._diagnosticTabControl.Enabled = true;
						this._diagnosticMarkingButton.Enabled = !_isScanning;
						this._laserOnPanel.Enabled = true;
						break;
					case ConnectionStatus.Disconnected:
						this._diagnosticMarkingButton.Enabled = false;
						this._laserOnPanel.Enabled = false;
						break;
					case ConnectionStatus.Connecting:
					case ConnectionStatus.AwaitingReconnection:
					case ConnectionStatus.Reconnecting:
						this._isDeviceConnected = false;
						break;
					}
				}
				else if (!this._isDeviceConnected)
				{
					// A null snapshot sets _isDeviceConnected, and that flag together with an
					// enabled start button or active marking triggers the not-connected handling below.
					this._isDeviceConnected = true;
				}
				// Runs at most once per form, because this block removes the status handler.
				if (this._isDeviceConnected && (this._diagnosticMarkingButton.Enabled || _isEnabled))
				{
					// Stopped first: the stop re-enables the start button and options, which are
					// then locked below.
					if (_isEnabled)
					{
						StopDiagnostic();
					}
					this._diagnosticMarkingButton.Enabled = false;
					this._diagnosticTabControl.Enabled = false;
					this._laserOnPanel.Enabled = false;
					this._scanningService.DeviceStatusChanged -= _scanningService_DeviceStatusChanged;
					// Queued with BeginInvoke so the message box does not block this handler.
					this.BeginInvoke(new Action(() =>
					{
						Framework.Extensions.MessageBoxUtil.ShowInfo(LocalizingResources.ErrorMsg_ScanProjectEditor_DeviceNotConnected);
					}));
					Thread.Sleep(500);
				}
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// An empty script skips acquiring. The device lock lasts until Idle, a start failure, or
		/// the release below when no document could be created.
		/// </summary>
		private void PrepareDiagnostic()
		{
			try
			{
				string script = BuildDiagnosticOnScript();
				DeviceLockInfo deviceLockInfo = null;
				try
				{
					if (!string.IsNullOrEmpty(script))
					{
						deviceLockInfo = this._scanningService.AcquireScanningDevice(this._scanningService.SelectedDevice, new LaserDiagnosticProjectEditor());
					}
				}
				catch (ScanningDeviceUsageException)
				{
					// A busy device leaves deviceLockInfo null, so nothing more is tried and the
					// caller sees `_isEnabled` false.
					MessageBoxOptions messageBoxOptions = (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? (MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading) : (MessageBoxOptions)0);
					DialogResult num = System.Windows.Forms.MessageBox.Show(LocalizingResources.LaserDignostic_DeviceIsBusy, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, messageBoxOptions);
				}
				if (deviceLockInfo != null)
				{
					this._scanDocument = CreateScanDocument(script, deviceLockInfo);
					if (this._scanDocument != null)
					{
						StartDiagnosticMarking(this._scanDocument);
					}
					else
					{
						this._scanningService.ReleaseDevice(this._scanningService.SelectedDevice);
					}
				}
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Picks the template by an exact, case-sensitive device class: ec-1000, sc-500 or llii.
		/// Any other class, or a DeviceNotFoundException, returns the empty string.
		/// </summary>
		private string BuildDiagnosticOnScript()
		{
			string empty;
			try
			{
				empty = string.Empty;
				MessageBoxOptions messageBoxOptions;
				if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
				{
					messageBoxOptions = MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading;
				}
				else
				{
					messageBoxOptions = (MessageBoxOptions)0;
				}
				string a = string.Empty;
				try
				{
					a = this._scanningService.GetDeviceClass(this._selectedDevice);
				}
				catch (DeviceNotFoundException ex)
				{
					string messageText = ex.Message;
					DialogResult dialogResult = MessageBoxUtil.ShowError(messageText, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, messageBoxOptions);
				}
				if (a == "ec-1000")
				{
					// Invariant culture keeps '.' as decimal separator (10.5 stays "10.5"). Spot
					// and vector pass the parsed float; power, frequency and duty cycle pass the
					// text as typed. The last argument is the time box value × 0.001, so 2000
					// becomes 2.
					string format = Constants.DiagnosticOnScriptEC1000;
					object[] args = new object[]
					{
						this._watermarkTextBox_spotToSpot.TextBoxValue,
						this._watermarkTextBox_vectorSpeed.TextBoxValue,
						this._powerBox.Text,
						this._modulationFrequencyBox.Text,
						this._dutyCycleBox.Text,
						this._markingLimitSeconds * 0.001f
					};
					empty = string.Format(CultureInfo.InvariantCulture, format, args);
				}
				else if (a == "sc-500")
				{
					// Five arguments fill the template; the appended string puts spot-to-spot in
					// $MarkDelay, vector speed in $jump_delay and the time box value × 0.001 in
					// its third slot.
					string format2 = Constants.DiagnosticOnScriptSC500;
					object[] args2 = new object[]
					{
						this._watermarkTextBox_spotToSpot.TextBoxValue,
						this._watermarkTextBox_vectorSpeed.TextBoxValue,
						this._powerBox.Text,
						this._modulationFrequencyBox.Text,
						this._dutyCycleBox.Text
					};
					empty = string.Format(CultureInfo.InvariantCulture, format2, args2);
					empty += string.Format(CultureInfo.InvariantCulture, "$MarkDelay={0}; $jump_delay={1}; $jump_speed=5; $mark_delay=2; $poly_delay=1; $poly_goto_delay=3; $laser_mode=2; $nprecision= 1;$DutycyclePercent={2};", new object[]
					{
						this._watermarkTextBox_spotToSpot.TextBoxValue,
						this._watermarkTextBox_vectorSpeed.TextBoxValue,
						this._markingLimitSeconds * 0.001f
					});
				}
				else if (a == "llii")
				{
					// Built like sc-500, from its own template and the same appended string.
					string format3 = Constants.DiagnosticOnScriptLightningII;
					object[] args3 = new object[]
					{
						this._watermarkTextBox_spotToSpot.TextBoxValue,
						this._watermarkTextBox_vectorSpeed.TextBoxValue,
						this._powerBox.Text,
						this._modulationFrequencyBox.Text,
						this._dutyCycleBox.Text
					};
					empty = string.Format(CultureInfo.InvariantCulture, format3, args3);
					empty += string.Format(CultureInfo.InvariantCulture, "$MarkDelay={0}; $jump_delay={1}; $jump_speed=5; $mark_delay=2; $poly_delay=1; $poly_goto_delay=3; $laser_mode=2; $nprecision= 1;$DutycyclePercent={2};", new object[]
					{
						this._watermarkTextBox_spotToSpot.TextBoxValue,
						this._watermarkTextBox_vectorSpeed.TextBoxValue,
						this._markingLimitSeconds * 0.001f
					});
				}
				return empty;
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Returns null unless the device reports Connected. The document runs with preview and
		/// speed override off, and neither homes the beam nor disables the laser after completion.
		/// </summary>
		private ScanDocument CreateScanDocument(string diagnosticOnScript, DeviceLockInfo deviceLockInfo)
		{
			ScanDocument result;
			try
			{
				result = null;
				ScanningDevice selectedDevice = _scanningService.SelectedDevice;
				if (selectedDevice.ConnectionStatus == ConnectionStatus.Connected)
				{
					result = this._scanningService.CreateScanDocument(selectedDevice, deviceLockInfo, this._distanceUnit, false);
					if (result != null)
					{
						result.PreviewInfo.Enabled = false;
						result.PreviewInfo.UseSpeedOverride = false;
						result.AfterCompletion.BeamHomeEnabled = false;
						result.AfterCompletion.DisableLaser = false;
						LaserSettings laserSettingOfLaserType = _applicationService.GetLaserSettingOfLaserType(_applicationService.ApplicationPreference.PreferredLaserType);
						// For ec-1000 and llii, matched here ignoring case, a pulse-shape chunk
						// from the pulse width box is added ahead of the main script.
						if (string.Compare(_scanningService.GetDeviceClass(_selectedDevice), "ec-1000", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(_scanningService.GetDeviceClass(_selectedDevice), "llii", StringComparison.OrdinalIgnoreCase) == 0)
						{
							string format = "$PulseShapeA_2Bit_Pwr_Width_HSC_{0},{1};";
							float num = this._pulseWidthBox.TextBoxValue;
							string text = string.Format(CultureInfo.InvariantCulture, format, new object[]
							{
								num * 1000f
							});
							result.Scripts.Add(new ScanningScriptChunk(GA.Files.SrasScanTask.ToString(XYStageScanTask.BlowOffCard2_SendPulseShape), text));
						}
						// The diagnostic script is the last chunk for every supported class.
						result.Scripts.Add(new ScanningScriptChunk(GA.Files.SrasScanTask.ToString(XYStageScanTask.EtherIQScript), diagnosticOnScript));
					}
				}
				return result;
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// The status event is hooked before StartScanning so an early Idle is not missed.
		/// `_isEnabled` is set only after StartScanning returns. Each handled device failure clears
		/// `_isScanning`, shows a message and releases the device.
		/// </summary>
		private void StartDiagnosticMarking(ScanDocument scanDocument)
		{
			try
			{
				if (scanDocument != null)
				{
					MessageBoxOptions messageBoxOptions;
					if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
					{
						messageBoxOptions = MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading;
					}
					else
					{
						messageBoxOptions = (MessageBoxOptions)0;
					}
					try
					{
						_isScanning = true;
						scanDocument.DocumentScanningStatusChanged += this.OnScanDocumentScanningStatusChanged;
						scanDocument.StartScanning();
						_isEnabled = true;
					}
					catch (DeviceNotConnectedException)
					{
						_isScanning = false;
						DialogResult num = System.Windows.Forms.MessageBox.Show(LocalizingResources.ErrorMsg_ScanProjectEditor_DeviceNotConnected, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, messageBoxOptions);
						this._scanningService.ReleaseDevice(this._scanningService.SelectedDevice);
					}
					catch (DeviceCommunicationFailureException ex)
					{
						DeviceCommunicationFailureException exdcf = ex;
						_isScanning = false;
						DialogResult num = System.Windows.Forms.MessageBox.Show(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanProjectEditor_CommunicationFailed, exdcf.DeviceMessage), ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, messageBoxOptions);
						this._scanningService.ReleaseDevice(this._scanningService.SelectedDevice);
					}
					catch (DeviceFailureException ex2)
					{
						DeviceFailureException exdf = ex2;
						_isScanning = false;
						DialogResult num = System.Windows.Forms.MessageBox.Show(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanProjectEditor_FailedToStartMarking, exdf.DeviceMessage), ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, messageBoxOptions);
						this._scanningService.ReleaseDevice(this._scanningService.SelectedDevice);
					}
				}
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Idle ends a run however it stopped: the device is released, both flags clear and
		/// SwitchMode restores the panel. Other statuses are ignored.
		/// </summary>
		private void OnScanDocumentScanningStatusChanged(object sender, DocumentScanningStatusEventArgs e)
		{
			try
			{
				if (e.ScanningStatus == ScanningStatus.Idle)
				{
					this._scanningService.ReleaseDevice(this._scanningService.SelectedDevice);
					this._isScanning = false;
					this._isEnabled = false;
					SwitchMode();
				}
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Centres each string as (panel width − text width) / 2, e.g. 400 and 250 give x = 75. The
		/// caution and countdown lines appear only while `_isEnabled`; otherwise the prompt is
		/// gray.
		/// </summary>
		private void LaserDiagnosticForm_Paint(object sender, PaintEventArgs e)
		{
			try
			{
				Graphics graphics = e.Graphics;
				string laserDiagnostic_CautionLaserOn = LocalizingResources.LaserDiagnostic_CautionLaserOn;
				SizeF sizeF = graphics.MeasureString(laserDiagnostic_CautionLaserOn, _bigBoldFont);
				if (_isEnabled)
				{
					graphics.DrawString(laserDiagnostic_CautionLaserOn, _bigBoldFont, Brushes.Red, (this._laserOnPanel.ClientRectangle.Width - sizeF.Width) / 2f, 30f);
				}
				global::System.Drawing.Image laserDiagnosticWarning = Resources.laserDiagnosticWarning;
				graphics.DrawImage(laserDiagnosticWarning, (this._laserOnPanel.ClientRectangle.Width - laserDiagnosticWarning.Width) / 2, 50);
				string laserDiagnostic_PressToTurnOff = LocalizingResources.LaserDiagnostic_PressToTurnOff;
				sizeF = graphics.MeasureString(laserDiagnostic_PressToTurnOff, _mediumBoldFont);
				if (_isEnabled)
				{
					graphics.DrawString(laserDiagnostic_PressToTurnOff, _mediumBoldFont, Brushes.Red, (this._laserOnPanel.ClientRectangle.Width - sizeF.Width) / 2f, 150f);
					// The countdown loop can finish with a negative count, so -1 is shown as 0.
					if (_visibleRemainingTimeInSeconds < 0)
					{
						_visibleRemainingTimeInSeconds = 0;
					}
					string text = string.Format(CultureInfo.CurrentCulture, LocalizingResources.LaserDiagnostic_AutomaticallyTurnOff, _visibleRemainingTimeInSeconds);
					sizeF = graphics.MeasureString(text, _bigBoldFont);
					graphics.DrawString(text, _bigBoldFont, Brushes.Red, (this._laserOnPanel.ClientRectangle.Width - sizeF.Width) / 2f, 172f);
				}
				else
				{
					graphics.DrawString(laserDiagnostic_PressToTurnOff, _mediumBoldFont, SystemBrushes.GrayText, (this._laserOnPanel.ClientRectangle.Width - sizeF.Width) / 2f, 150f);
				}
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// The pulse width input is usable only while the check box is ticked.
		/// </summary>
		private void _pulseWaveformCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				this._pulseWidthBox.Enabled = checkBoxX1.Checked;
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// With a non-null components container, the two constructor fonts are disposed too;
		/// base.Dispose always runs.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing && components != null)
				{
					components.Dispose();
					this._mediumBoldFont.Dispose();
					this._bigBoldFont.Dispose();
				}
				base.Dispose(disposing);
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// The option inputs, laser panel and start button sit in a group panel, which together
		/// with the cancel button fills the outer panel. The scan time box allows 1000–10000 and
		/// defaults to 2000. The cancel button is the form's CancelButton, and the panel Click and
		/// Paint handlers and the form's FormClosing handler are attached here.
		/// </summary>
		private void InitializeComponent()
		{
			try
			{
				ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(LaserDiagnosticForm));
				this._diagnosticMarkingButton = new ButtonX();
				this._cancelButton = new ButtonX();
				this.labelX1 = new LabelX();
				this.labelX2 = new LabelX();
				this.labelX3 = new LabelX();
				this._watermarkTextBox_vectorSpeed = new Ixtador.Forms.NumericTextBox();
				this._watermarkTextBox_spotToSpot = new Ixtador.Forms.NumericTextBox();
				this.labelX8 = new LabelX();
				this._modulationFrequencyBox = new Ixtador.Forms.NumericTextBox();
				this._dutyCycleBox = new Ixtador.Forms.NumericTextBox();
				this._powerBox = new Ixtador.Forms.NumericTextBox();
				this.labelX7 = new LabelX();
				this.labelX6 = new LabelX();
				this.labelX5 = new LabelX();
				this.labelX4 = new LabelX();
				this.labelX9 = new LabelX();
				this._groupPanel1 = new GroupPanel();
				this._diagnosticTabControl = new System.Windows.Forms.Panel();
				this.grpAdvancedSettings = new GroupBox();
				this.checkBoxX1 = new CheckBoxX();
				this.labelX10 = new LabelX();
				this._pulseWidthBox = new Ixtador.Forms.NumericTextBox();
				this.labelX11 = new LabelX();
				this._scanTimeBox = new Ixtador.Forms.NumericTextBox();
				this.labelX12 = new LabelX();
				this._laserOnPanel = new PanelEx();
				this.grpOvrlyAdvanceSettings = new GroupBox();
				this._panelEx1 = new PanelEx();
				this._groupPanel1.SuspendLayout();
				this._diagnosticTabControl.SuspendLayout();
				this._panelEx1.SuspendLayout();
				base.SuspendLayout();
				componentResourceManager.ApplyResources(this._diagnosticMarkingButton, "_diagnosticMarkingButton");
				this._diagnosticMarkingButton.AccessibleRole = AccessibleRole.PushButton;
				this._diagnosticMarkingButton.ColorTable = eButtonColor.Flat;
				this._diagnosticMarkingButton.Name = "_diagnosticMarkingButton";
				this._diagnosticMarkingButton.Click += OnDiagnosticMarkingButtonClick;
				componentResourceManager.ApplyResources(this._cancelButton, "_cancelButton");
				this._cancelButton.AccessibleRole = AccessibleRole.PushButton;
				this._cancelButton.ColorTable = eButtonColor.Flat;
				this._cancelButton.DialogResult = DialogResult.Cancel;
				this._cancelButton.Name = "_cancelButton";
				componentResourceManager.ApplyResources(this.labelX1, "labelX1");
				this.labelX1.BackColor = Color.Transparent;
				this.labelX1.Name = "labelX1";
				componentResourceManager.ApplyResources(this.labelX2, "labelX2");
				this.labelX2.BackColor = Color.Transparent;
				this.labelX2.Name = "labelX2";
				componentResourceManager.ApplyResources(this.labelX3, "labelX3");
				this.labelX3.BackColor = Color.Transparent;
				this.labelX3.Name = "labelX3";
				componentResourceManager.ApplyResources(this._watermarkTextBox_vectorSpeed, "_watermarkTextBox_vectorSpeed");
				this._watermarkTextBox_vectorSpeed.AllowEmptyText = false;
				this._watermarkTextBox_vectorSpeed.AllowEqualToMaximumLimit = false;
				this._watermarkTextBox_vectorSpeed.AllowEqualToMinimumLimit = false;
				this._watermarkTextBox_vectorSpeed.AllowIntegersOnly = false;
				this._watermarkTextBox_vectorSpeed.BackColor = SystemColors.Window;
				this._watermarkTextBox_vectorSpeed.ErrorMessageShowingDelay = 0;
				this._watermarkTextBox_vectorSpeed.MaximumAllowed = 50000f;
				this._watermarkTextBox_vectorSpeed.MinimumAllowed = 0f;
				this._watermarkTextBox_vectorSpeed.Name = "_watermarkTextBox_vectorSpeed";
				this._watermarkTextBox_vectorSpeed.NegativeNotAllowed = false;
				this._watermarkTextBox_vectorSpeed.ShowErrorMessageAtTextChange = false;
				this._watermarkTextBox_vectorSpeed.ShowScientificNotations = false;
				this._watermarkTextBox_vectorSpeed.ShowWatermarkText = false;
				this._watermarkTextBox_vectorSpeed.TextBoxBackgroundColor = SystemColors.Window;
				this._watermarkTextBox_vectorSpeed.TextBoxValue = 1000f;
				this._watermarkTextBox_vectorSpeed.TextFormat = "#0.##";
				this._watermarkTextBox_vectorSpeed.Tooltip = "";
				this._watermarkTextBox_vectorSpeed.UseDefaultTabOrder = false;
				this._watermarkTextBox_vectorSpeed.WatermarkText = null;
				this._watermarkTextBox_vectorSpeed.ZeroNotAllowed = false;
				componentResourceManager.ApplyResources(this._watermarkTextBox_spotToSpot, "_watermarkTextBox_spotToSpot");
				this._watermarkTextBox_spotToSpot.AllowEmptyText = false;
				this._watermarkTextBox_spotToSpot.AllowEqualToMaximumLimit = false;
				this._watermarkTextBox_spotToSpot.AllowEqualToMinimumLimit = false;
				this._watermarkTextBox_spotToSpot.AllowIntegersOnly = false;
				this._watermarkTextBox_spotToSpot.BackColor = SystemColors.Window;
				this._watermarkTextBox_spotToSpot.ErrorMessageShowingDelay = 0;
				this._watermarkTextBox_spotToSpot.MaximumAllowed = 50f;
				this._watermarkTextBox_spotToSpot.MinimumAllowed = 0.036f;
				this._watermarkTextBox_spotToSpot.Name = "_watermarkTextBox_spotToSpot";
				this._watermarkTextBox_spotToSpot.NegativeNotAllowed = false;
				this._watermarkTextBox_spotToSpot.ShowErrorMessageAtTextChange = false;
				this._watermarkTextBox_spotToSpot.ShowScientificNotations = false;
				this._watermarkTextBox_spotToSpot.ShowWatermarkText = false;
				this._watermarkTextBox_spotToSpot.TextBoxBackgroundColor = SystemColors.Window;
				this._watermarkTextBox_spotToSpot.TextBoxValue = 10f;
				this._watermarkTextBox_spotToSpot.TextFormat = "#0.##";
				this._watermarkTextBox_spotToSpot.Tooltip = "";
				this._watermarkTextBox_spotToSpot.UseDefaultTabOrder = false;
				this._watermarkTextBox_spotToSpot.WatermarkText = null;
				this._watermarkTextBox_spotToSpot.ZeroNotAllowed = false;
				componentResourceManager.ApplyResources(this.labelX8, "labelX8");
				this.labelX8.BackColor = Color.Transparent;
				this.labelX8.FocusCuesEnabled = false;
				this.labelX8.Name = "labelX8";
				componentResourceManager.ApplyResources(this._modulationFrequencyBox, "_modulationFrequencyBox");
				this._modulationFrequencyBox.AllowEmptyText = false;
				this._modulationFrequencyBox.AllowEqualToMaximumLimit = false;
				this._modulationFrequencyBox.AllowEqualToMinimumLimit = false;
				this._modulationFrequencyBox.AllowIntegersOnly = false;
				this._modulationFrequencyBox.BackColor = SystemColors.Window;
				this._modulationFrequencyBox.ErrorMessageShowingDelay = 0;
				this._modulationFrequencyBox.MaximumAllowed = 500f;
				this._modulationFrequencyBox.MinimumAllowed = 0f;
				this._modulationFrequencyBox.Name = "_modulationFrequencyBox";
				this._modulationFrequencyBox.NegativeNotAllowed = false;
				this._modulationFrequencyBox.ShowErrorMessageAtTextChange = false;
				this._modulationFrequencyBox.ShowScientificNotations = false;
				this._modulationFrequencyBox.ShowWatermarkText = false;
				this._modulationFrequencyBox.TextBoxBackgroundColor = SystemColors.Window;
				this._modulationFrequencyBox.TextBoxValue = 100f;
				this._modulationFrequencyBox.TextFormat = "#0.##";
				this._modulationFrequencyBox.Tooltip = "";
				this._modulationFrequencyBox.UseDefaultTabOrder = false;
				this._modulationFrequencyBox.WatermarkText = "";
				this._modulationFrequencyBox.ZeroNotAllowed = false;
				componentResourceManager.ApplyResources(this._dutyCycleBox, "_dutyCycleBox");
				this._dutyCycleBox.AllowEmptyText = false;
				this._dutyCycleBox.AllowEqualToMaximumLimit = false;
				this._dutyCycleBox.AllowEqualToMinimumLimit = false;
				this._dutyCycleBox.AllowIntegersOnly = false;
				this._dutyCycleBox.BackColor = SystemColors.Window;
				this._dutyCycleBox.ErrorMessageShowingDelay = 0;
				this._dutyCycleBox.MaximumAllowed = 100f;
				this._dutyCycleBox.MinimumAllowed = 0f;
				this._dutyCycleBox.Name = "_dutyCycleBox";
				this._dutyCycleBox.NegativeNotAllowed = false;
				this._dutyCycleBox.ShowErrorMessageAtTextChange = false;
				this._dutyCycleBox.ShowScientificNotations = false;
				this._dutyCycleBox.ShowWatermarkText = false;
				this._dutyCycleBox.TextBoxBackgroundColor = SystemColors.Window;
				this._dutyCycleBox.TextBoxValue = 50f;
				this._dutyCycleBox.TextFormat = "#0.##";
				this._dutyCycleBox.Tooltip = "";
				this._dutyCycleBox.UseDefaultTabOrder = false;
				this._dutyCycleBox.WatermarkText = "";
				this._dutyCycleBox.ZeroNotAllowed = false;
				componentResourceManager.ApplyResources(this._powerBox, "_powerBox");
				this._powerBox.AllowEmptyText = false;
				this._powerBox.AllowEqualToMaximumLimit = false;
				this._powerBox.AllowEqualToMinimumLimit = false;
				this._powerBox.AllowIntegersOnly = false;
				this._powerBox.BackColor = SystemColors.Window;
				this._powerBox.ErrorMessageShowingDelay = 0;
				this._powerBox.MaximumAllowed = 100f;
				this._powerBox.MinimumAllowed = 0f;
				this._powerBox.Name = "_powerBox";
				this._powerBox.NegativeNotAllowed = false;
				this._powerBox.ShowErrorMessageAtTextChange = false;
				this._powerBox.ShowScientificNotations = false;
				this._powerBox.ShowWatermarkText = false;
				this._powerBox.TextBoxBackgroundColor = SystemColors.Window;
				this._powerBox.TextBoxValue = 50f;
				this._powerBox.TextFormat = "#0.##";
				this._powerBox.Tooltip = "";
				this._powerBox.UseDefaultTabOrder = false;
				this._powerBox.WatermarkText = "";
				this._powerBox.ZeroNotAllowed = false;
				componentResourceManager.ApplyResources(this.labelX7, "labelX7");
				this.labelX7.BackColor = Color.Transparent;
				this.labelX7.Name = "labelX7";
				componentResourceManager.ApplyResources(this.labelX6, "labelX6");
				this.labelX6.BackColor = Color.Transparent;
				this.labelX6.Name = "labelX6";
				componentResourceManager.ApplyResources(this.labelX5, "labelX5");
				this.labelX5.BackColor = Color.Transparent;
				this.labelX5.Name = "labelX5";
				componentResourceManager.ApplyResources(this.labelX4, "labelX4");
				this.labelX4.BackColor = Color.Transparent;
				this.labelX4.Name = "labelX4";
				componentResourceManager.ApplyResources(this.labelX9, "labelX9");
				this.labelX9.BackColor = Color.Transparent;
				this.labelX9.Name = "labelX9";
				componentResourceManager.ApplyResources(this._groupPanel1, "_groupPanel1");
				this._groupPanel1.CanvasColor = SystemColors.Control;
				this._groupPanel1.ColorSchemeStyle = eDotNetBarStyle.Office2007;
				this._groupPanel1.Controls.Add(this._diagnosticTabControl);
				this._groupPanel1.Controls.Add(this._laserOnPanel);
				this._groupPanel1.Controls.Add(this.grpOvrlyAdvanceSettings);
				this._groupPanel1.Controls.Add(this._diagnosticMarkingButton);
				this._groupPanel1.Name = "_groupPanel1";
				this._groupPanel1.Style.BackColor2SchemePart = eColorSchemePart.ItemPressedBackground;
				this._groupPanel1.Style.BackColorGradientAngle = 90;
				this._groupPanel1.Style.BackColorSchemePart = eColorSchemePart.ItemPressedBackground;
				this._groupPanel1.Style.BorderBottom = eStyleBorderType.Solid;
				this._groupPanel1.Style.BorderBottomWidth = 1;
				this._groupPanel1.Style.BorderColorSchemePart = eColorSchemePart.ItemPressedBorder;
				this._groupPanel1.Style.BorderLeft = eStyleBorderType.Solid;
				this._groupPanel1.Style.BorderLeftWidth = 1;
				this._groupPanel1.Style.BorderRight = eStyleBorderType.Solid;
				this._groupPanel1.Style.BorderRightWidth = 1;
				this._groupPanel1.Style.BorderTop = eStyleBorderType.Solid;
				this._groupPanel1.Style.BorderTopWidth = 1;
				this._groupPanel1.Style.CornerDiameter = 10;
				this._groupPanel1.Style.CornerType = eCornerType.Rounded;
				this._groupPanel1.Style.TextAlignment = eStyleTextAlignment.Center;
				this._groupPanel1.Style.TextColorSchemePart = eColorSchemePart.ItemText;
				this._groupPanel1.Style.TextLineAlignment = eStyleTextAlignment.Near;
				componentResourceManager.ApplyResources(this._diagnosticTabControl, "_diagnosticTabControl");
				this._diagnosticTabControl.Controls.Add(this.grpAdvancedSettings);
				this._diagnosticTabControl.Controls.Add(this.checkBoxX1);
				this._diagnosticTabControl.Controls.Add(this.labelX10);
				this._diagnosticTabControl.Controls.Add(this._pulseWidthBox);
				this._diagnosticTabControl.Controls.Add(this.labelX1);
				this._diagnosticTabControl.Controls.Add(this.labelX6);
				this._diagnosticTabControl.Controls.Add(this.labelX2);
				this._diagnosticTabControl.Controls.Add(this.labelX7);
				this._diagnosticTabControl.Controls.Add(this.labelX8);
				this._diagnosticTabControl.Controls.Add(this.labelX11);
				this._diagnosticTabControl.Controls.Add(this.labelX5);
				this._diagnosticTabControl.Controls.Add(this.labelX3);
				this._diagnosticTabControl.Controls.Add(this._modulationFrequencyBox);
				this._diagnosticTabControl.Controls.Add(this.labelX9);
				this._diagnosticTabControl.Controls.Add(this._dutyCycleBox);
				this._diagnosticTabControl.Controls.Add(this._watermarkTextBox_vectorSpeed);
				this._diagnosticTabControl.Controls.Add(this._powerBox);
				this._diagnosticTabControl.Controls.Add(this._scanTimeBox);
				this._diagnosticTabControl.Controls.Add(this._watermarkTextBox_spotToSpot);
				this._diagnosticTabControl.Controls.Add(this.labelX4);
				this._diagnosticTabControl.Controls.Add(this.labelX12);
				this._diagnosticTabControl.Name = "_diagnosticTabControl";
				componentResourceManager.ApplyResources(this.grpAdvancedSettings, "grpAdvancedSettings");
				this.grpAdvancedSettings.Name = "grpAdvancedSettings";
				this.grpAdvancedSettings.TabStop = false;
				componentResourceManager.ApplyResources(this.checkBoxX1, "checkBoxX1");
				this.checkBoxX1.Checked = true;
				this.checkBoxX1.CheckState = CheckState.Checked;
				this.checkBoxX1.CheckValue = 1;
				this.checkBoxX1.Name = "checkBoxX1";
				this.checkBoxX1.CheckedChanged += _pulseWaveformCheckBox_CheckedChanged;
				componentResourceManager.ApplyResources(this.labelX10, "labelX10");
				this.labelX10.BackColor = Color.Transparent;
				this.labelX10.Name = "labelX10";
				componentResourceManager.ApplyResources(this._pulseWidthBox, "_pulseWidthBox");
				this._pulseWidthBox.AllowEmptyText = false;
				this._pulseWidthBox.AllowEqualToMaximumLimit = false;
				this._pulseWidthBox.AllowEqualToMinimumLimit = false;
				this._pulseWidthBox.AllowIntegersOnly = false;
				this._pulseWidthBox.BackColor = SystemColors.Window;
				this._pulseWidthBox.ErrorMessageShowingDelay = 0;
				this._pulseWidthBox.MaximumAllowed = 500f;
				this._pulseWidthBox.MinimumAllowed = 0f;
				this._pulseWidthBox.Name = "_pulseWidthBox";
				this._pulseWidthBox.NegativeNotAllowed = false;
				this._pulseWidthBox.ShowErrorMessageAtTextChange = false;
				this._pulseWidthBox.ShowScientificNotations = false;
				this._pulseWidthBox.ShowWatermarkText = false;
				this._pulseWidthBox.TextBoxBackgroundColor = SystemColors.Window;
				this._pulseWidthBox.TextBoxValue = 100f;
				this._pulseWidthBox.TextFormat = "#0.##";
				this._pulseWidthBox.Tooltip = "";
				this._pulseWidthBox.UseDefaultTabOrder = false;
				this._pulseWidthBox.WatermarkText = "";
				this._pulseWidthBox.ZeroNotAllowed = false;
				componentResourceManager.ApplyResources(this.labelX11, "labelX11");
				this.labelX11.BackColor = Color.Transparent;
				this.labelX11.Name = "labelX11";
				componentResourceManager.ApplyResources(this._scanTimeBox, "_markDelayBox");
				this._scanTimeBox.AllowEmptyText = false;
				this._scanTimeBox.AllowEqualToMaximumLimit = false;
				this._scanTimeBox.AllowEqualToMinimumLimit = false;
				this._scanTimeBox.AllowIntegersOnly = false;
				this._scanTimeBox.BackColor = SystemColors.Window;
				this._scanTimeBox.ErrorMessageShowingDelay = 0;
				this._scanTimeBox.MaximumAllowed = 10000f;
				this._scanTimeBox.MinimumAllowed = 1000f;
				this._scanTimeBox.Name = "_markDelayBox";
				this._scanTimeBox.NegativeNotAllowed = false;
				this._scanTimeBox.ShowErrorMessageAtTextChange = false;
				this._scanTimeBox.ShowScientificNotations = false;
				this._scanTimeBox.ShowWatermarkText = false;
				this._scanTimeBox.TextBoxBackgroundColor = SystemColors.Window;
				this._scanTimeBox.TextBoxValue = 2000f;
				this._scanTimeBox.TextFormat = "#0.##";
				this._scanTimeBox.Tooltip = "";
				this._scanTimeBox.UseDefaultTabOrder = false;
				this._scanTimeBox.WatermarkText = "";
				this._scanTimeBox.ZeroNotAllowed = false;
				componentResourceManager.ApplyResources(this.labelX12, "labelX12");
				this.labelX12.BackColor = Color.Transparent;
				this.labelX12.Name = "labelX12";
				componentResourceManager.ApplyResources(this._laserOnPanel, "_laserOnPanel");
				this._laserOnPanel.CanvasColor = SystemColors.Control;
				this._laserOnPanel.ColorSchemeStyle = eDotNetBarStyle.Office2007;
				this._laserOnPanel.MarkupUsesStyleAlignment = true;
				this._laserOnPanel.Name = "_laserOnPanel";
				this._laserOnPanel.Style.Alignment = StringAlignment.Center;
				this._laserOnPanel.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
				this._laserOnPanel.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
				this._laserOnPanel.Style.Border = eBorderType.SingleLine;
				this._laserOnPanel.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
				this._laserOnPanel.Style.CornerDiameter = 10;
				this._laserOnPanel.Style.CornerType = eCornerType.Rounded;
				this._laserOnPanel.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
				this._laserOnPanel.Style.GradientAngle = 90;
				this._laserOnPanel.StyleMouseDown.Alignment = StringAlignment.Center;
				this._laserOnPanel.StyleMouseDown.BackColor1.ColorSchemePart = eColorSchemePart.ItemPressedBackground;
				this._laserOnPanel.StyleMouseDown.BackColor2.ColorSchemePart = eColorSchemePart.ItemPressedBackground2;
				this._laserOnPanel.StyleMouseDown.BorderColor.ColorSchemePart = eColorSchemePart.ItemPressedBorder;
				this._laserOnPanel.StyleMouseDown.ForeColor.ColorSchemePart = eColorSchemePart.ItemPressedText;
				this._laserOnPanel.StyleMouseOver.Alignment = StringAlignment.Center;
				this._laserOnPanel.StyleMouseOver.BackColor1.ColorSchemePart = eColorSchemePart.ItemHotBackground;
				this._laserOnPanel.StyleMouseOver.BackColor2.ColorSchemePart = eColorSchemePart.ItemHotBackground2;
				this._laserOnPanel.StyleMouseOver.BorderColor.ColorSchemePart = eColorSchemePart.ItemHotBorder;
				this._laserOnPanel.StyleMouseOver.ForeColor.ColorSchemePart = eColorSchemePart.ItemHotText;
				this._laserOnPanel.Click += OnLaserOnPanelClick;
				this._laserOnPanel.Paint += LaserDiagnosticForm_Paint;
				componentResourceManager.ApplyResources(this.grpOvrlyAdvanceSettings, "grpOvrlyAdvanceSettings");
				this.grpOvrlyAdvanceSettings.BackColor = Color.Transparent;
				this.grpOvrlyAdvanceSettings.Name = "grpOvrlyAdvanceSettings";
				this.grpOvrlyAdvanceSettings.TabStop = false;
				componentResourceManager.ApplyResources(this._panelEx1, "_panelEx1");
				this._panelEx1.CanvasColor = SystemColors.Control;
				this._panelEx1.ColorSchemeStyle = eDotNetBarStyle.Office2007;
				this._panelEx1.Controls.Add(this._groupPanel1);
				this._panelEx1.Controls.Add(this._cancelButton);
				this._panelEx1.Name = "_panelEx1";
				this._panelEx1.Style.Alignment = StringAlignment.Center;
				this._panelEx1.Style.BackColor1.ColorSchemePart = eColorSchemePart.ItemPressedBackground;
				this._panelEx1.Style.BackColor2.ColorSchemePart = eColorSchemePart.ItemPressedBackground;
				this._panelEx1.Style.Border = eBorderType.Etched;
				this._panelEx1.Style.BorderColor.ColorSchemePart = eColorSchemePart.ItemPressedBorder;
				this._panelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.ItemText;
				this._panelEx1.Style.GradientAngle = 90;
				componentResourceManager.ApplyResources(this, "$this");
				this.AutoScaleMode = AutoScaleMode.Font;
				this.CancelButton = this._cancelButton;
				this.Controls.Add(this._panelEx1);
				this.FormBorderStyle = FormBorderStyle.FixedDialog;
				this.MaximizeBox = false;
				this.MinimizeBox = false;
				this.Name = "LaserDiagnosticForm";
				this.ShowIcon = false;
				this.ShowInTaskbar = false;
				this.SizeGripStyle = SizeGripStyle.Hide;
				this.TopMost = true;
				this.FormClosing += OnFormClosing;
				this._groupPanel1.ResumeLayout(false);
				this._diagnosticTabControl.ResumeLayout(false);
				this._diagnosticTabControl.PerformLayout();
				this._panelEx1.ResumeLayout(false);
				base.ResumeLayout(false);
			}
			catch
			{
				throw;
			}
		}

		private const float _SPEED_CONVERSION_FACTOR = 3600000000f;

		/// <summary>
		/// Inch or Meter, chosen in the constructor and passed to CreateScanDocument.
		/// </summary>
		private DistanceUnit _distanceUnit;

		private IScanningService _scanningService;

		private ScanningDevice _selectedDevice;

		private System.Windows.Forms.Timer _diagnosticTimer;

		/// <summary>
		/// Blink toggle flipped by each tick and reset to false by StopDiagnostic.
		/// </summary>
		private bool _isFormClosed;

		/// <summary>
		/// Normal colors, restored by SwitchMode and by the off phase of the blink.
		/// </summary>
		private Color _normalStartBackColor;

		private Color _normalEndBackColor;

		private Color _normalBorderColor;

		/// <summary>
		/// Hot colors, used for the on phase of the blink.
		/// </summary>
		private Color _hotStartBackColor;

		private Color _hotEndBackColor;

		private Color _hotBorderColor;

		private IApplicationService _applicationService;

		/// <summary>
		/// Document of the running diagnostic; set to null by StopDiagnostic.
		/// </summary>
		private ScanDocument _scanDocument;

		/// <summary>
		/// True from just before StartScanning until Idle or a start failure; blocks a second
		/// start.
		/// </summary>
		private bool _isScanning;

		/// <summary>
		/// True during an active run; read by the countdown thread, the beep thread and the
		/// painter.
		/// </summary>
		private bool _isEnabled;

		private Font _bigBoldFont;

		private Font _mediumBoldFont;

		private DateTime _startTime;

		/// <summary>
		/// Copied from the time box at each start and scaled by 0.001 wherever it goes into a
		/// script.
		/// </summary>
		private float _markingLimitSeconds;

		/// <summary>
		/// Once true, SwitchMode no longer invokes from other threads.
		/// </summary>
		private bool _isFormClosing;

		/// <summary>
		/// Whole seconds drawn by the painter, written by the countdown thread.
		/// </summary>
		private int _visibleRemainingTimeInSeconds;

		/// <summary>
		/// Set false at each start; while true, a stop leaves `_isEnabled`, the timer and the
		/// locked controls as they are.
		/// </summary>
		private bool _isSimulationEnabled;

		private Thread _beepingThread;

		/// <summary>
		/// Set true on a null snapshot and false in the connecting states.
		/// </summary>
		private bool _isDeviceConnected;

		private IContainer components;

		/// <summary>
		/// Time limit copied into `_markingLimitSeconds` when a run starts.
		/// </summary>
		private Ixtador.Forms.NumericTextBox _scanTimeBox;

		private LabelX labelX11;

		private LabelX labelX12;

		private PanelEx _laserOnPanel;

		private GroupBox grpOvrlyAdvanceSettings;

		private GroupPanel _groupPanel1;

		private LabelX labelX9;

		private LabelX labelX4;

		private Ixtador.Forms.NumericTextBox _watermarkTextBox_vectorSpeed;

		private Ixtador.Forms.NumericTextBox _modulationFrequencyBox;

		private Ixtador.Forms.NumericTextBox _dutyCycleBox;

		private LabelX labelX5;

		private LabelX labelX6;

		private LabelX labelX7;

		private Ixtador.Forms.NumericTextBox _powerBox;

		private LabelX labelX8;

		private Ixtador.Forms.NumericTextBox _watermarkTextBox_spotToSpot;

		private LabelX labelX3;

		private LabelX labelX2;

		private LabelX labelX1;

		private ButtonX _cancelButton;

		private ButtonX _diagnosticMarkingButton;

		private System.Windows.Forms.Panel _diagnosticTabControl;

		private PanelEx _panelEx1;

		private LabelX labelX10;

		private Ixtador.Forms.NumericTextBox _pulseWidthBox;

		private CheckBoxX checkBoxX1;

		private GroupBox grpAdvancedSettings;
	}
}
