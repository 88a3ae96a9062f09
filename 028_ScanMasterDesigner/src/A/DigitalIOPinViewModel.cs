/*
 * Backs one digital I/O pin of a scanning device: the pin's category, name, number and value live
 * in the base class's property store, while the pin object and its type sit in plain fields. A
 * left-click command formats a command string from the pin and sends it as priority data to the
 * selected device through the scanning service. The pin image depends on value and type, so
 * setting PinValue also announces ImageUri. Helpers also build a scan document carrying one script
 * chunk for a pin and start it, showing device errors in message boxes.
 */
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework;
using ScanMasterDesigner;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq.Expressions;
using System.Windows.Forms;

namespace A
{
	internal class DigitalIOPinViewModel : PropertyStoreViewModelBase
	{
		/// <summary>
		/// Scanning service from the constructor; SetPinValue sends through it and
		/// CreatePinScanDocument builds documents for its selected device.
		/// </summary>
		private ScanningService materialMarker;

		private ScanningDevice device;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DigitalIOPin digitalPin;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private RGK pinType;

		/// <summary>
		/// Each read builds a new DelegateCommand instance whose action is TogglePinValue.
		/// </summary>
		public DelegateCommand MouseLeftButtonDownCommand => new DelegateCommand(delegate
		{
			TogglePinValue();
		});

		public DigitalIOPin DigitalPin
		{
			get
			{
				return digitalPin;
			}
			set
			{
				digitalPin = value;
			}
		}

		/// <summary>
		/// Category, PinName, PinNumber and PinValue are kept in the property store keyed by the
		/// property expression, unlike DigitalPin and PinType, which use plain fields.
		/// </summary>
		public string Category
		{
			get
			{
				return GetFromStore(() => Category);
			}
			set
			{
				SetToStore(() => Category, value);
			}
		}

		public string PinName
		{
			get
			{
				return GetFromStore(() => PinName);
			}
			set
			{
				SetToStore(() => PinName, value);
			}
		}

		public int PinNumber
		{
			get
			{
				return GetFromStore(() => PinNumber);
			}
			set
			{
				SetToStore(() => PinNumber, value);
			}
		}

		public bool PinValue
		{
			get
			{
				return GetFromStore(() => PinValue);
			}
			set
			{
				SetToStore(() => PinValue, value);
				// ImageUri is computed from PinValue, so bindings only refresh the picture if its
				// change is raised here.
				RaisePropertyChanged(() => ImageUri);
			}
		}

		public RGK PinType
		{
			get
			{
				return pinType;
			}
			set
			{
				pinType = value;
			}
		}

		/// <summary>
		/// Picks one of two constants depending on whether PinType matches a given value, then
		/// treats nonzero as true; PinType's setter raises nothing, so this reflects PinType only
		/// when read.
		/// </summary>
		public bool IsEnabled => ((int)PinType == PJK.A(184) ? PJK.A(192) : PJK.A(188)) != 0;

		public Uri ImageUri
		{
			get
			{
				Uri result;
				// When the value is off one URI is used regardless of type; when on, PinType
				// chooses between two others.
				if (PinValue)
				{
					if ((int)PinType == PJK.A(196))
					{
						result = new Uri(OJK.A(1163), (UriKind)PJK.A(200));
					}
					else
					{
						result = new Uri(OJK.A(1286), (UriKind)PJK.A(204));
					}
				}
				else
				{
					result = new Uri(OJK.A(1411), (UriKind)PJK.A(208));
				}
				return result;
			}
		}

		public DigitalIOPinViewModel(ScanningService materialMarker, ScanningDevice device)
		{
			this.materialMarker = materialMarker;
			this.device = device;
		}

		private void TogglePinValue()
		{
			// Compares the current value, as 0 or 1, with a constant and passes the result on;
			// PinValue itself is not assigned here.
			SetPinValue((PinValue ? 1 : 0) == PJK.A(180));
		}

		private void SetPinValue(bool isActive)
		{
			string text = null;
			try
			{
				// Uses the PinNumber of the DigitalPin object, not the stored PinNumber property;
				// any exception from formatting or sending, including a null DigitalPin, is caught
				// and nothing is sent.
				text = string.Format(OJK.A(1526), DigitalPin.PinNumber, (!isActive) ? PJK.A(212) : PJK.A(216));
				materialMarker.SendPriorityDataSelectedDevice(text);
			}
			catch
			{
			}
		}

		private ScanDocument CreatePinScanDocument(DigitalIOPin digitalPinNumber, bool isActive, DeviceLockInfo deviceLockInfo)
		{
			ScanDocument document = materialMarker.CreateScanDocument(materialMarker.SelectedDevice, deviceLockInfo, (DistanceUnit)PJK.A(220), PJK.A(224) != 0);
			if (document != null)
			{
				document.ScriptMessageReceived += OnScriptMessageReceived;
				document.PreviewInfo.Enabled = PJK.A(228) != 0;
				// Formatted with the invariant culture from the pin's name and a constant chosen
				// by isActive, then added as the document's script chunk.
				string scriptMessage = string.Format(CultureInfo.InvariantCulture, OJK.A(1684), digitalPinNumber.PinName, isActive ? PJK.A(236) : PJK.A(232));
				document.Scripts.Add(new ScanningScriptChunk(OJK.A(1735), scriptMessage));
			}
			else
			{
				document = null;
			}
			return document;
		}

		private void OnScriptMessageReceived(object sender, ScriptMessageEventArgs e)
		{
		}

		private static void StartScanning(ScanDocument document)
		{
			// The option value depends on whether the current UI culture reads right to left and
			// is passed to every error box below.
			MessageBoxOptions messageBoxOptions = (MessageBoxOptions)(System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? PJK.A(244) : PJK.A(240));
			// A null document, as CreatePinScanDocument can return, does nothing.
			if (document != null)
			{
				try
				{
					document.StartScanning();
				}
				catch (DeviceNotConnectedException)
				{
					// Only these three device exceptions are caught; the two failure cases put the
					// device's own message into the localized text, and any other exception
					// reaches the caller.
					DialogResult dialogResult = System.Windows.Forms.MessageBox.Show(LocalizingResources.ErrorMsg_ScanProjectEditor_DeviceNotConnected, Ixtador.Framework.ApplicationInformation.ApplicationName, (MessageBoxButtons)PJK.A(248), (MessageBoxIcon)PJK.A(252), (MessageBoxDefaultButton)PJK.A(256), messageBoxOptions);
				}
				catch (DeviceCommunicationFailureException ex)
				{
					DeviceCommunicationFailureException ex2 = ex;
					DialogResult dialogResult2 = System.Windows.Forms.MessageBox.Show(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanProjectEditor_CommunicationFailed, ex2.DeviceMessage), Ixtador.Framework.ApplicationInformation.ApplicationName, (MessageBoxButtons)PJK.A(260), (MessageBoxIcon)PJK.A(264), (MessageBoxDefaultButton)PJK.A(268), messageBoxOptions);
				}
				catch (DeviceFailureException ex3)
				{
					DeviceFailureException ex4 = ex3;
					DialogResult dialogResult3 = System.Windows.Forms.MessageBox.Show(string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_ScanProjectEditor_FailedToStartMarking, ex4.DeviceMessage), Ixtador.Framework.ApplicationInformation.ApplicationName, (MessageBoxButtons)PJK.A(272), (MessageBoxIcon)PJK.A(276), (MessageBoxDefaultButton)PJK.A(280), messageBoxOptions);
				}
			}
		}

		private void OnMouseLeftButtonDown()
		{
			TogglePinValue();
		}
	}
}
