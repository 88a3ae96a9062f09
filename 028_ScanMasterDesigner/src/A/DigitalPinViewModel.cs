/*
 * Presents one digital I/O pin to a WPF view. Name, number, category and on/off value live in the
 * base-class property store, while the pin type and the device pin object are plain fields. A
 * left-click goes through MouseLeftButtonDownCommand to TogglePinValue, which inverts the stored
 * value and sends a script line to the selected device through the tracking service. ImageUri
 * picks an indicator icon from PinValue and PinType, and setting PinValue notifies ImageUri so the
 * icon follows. Each accessor and method other than the constructor reports a failure to a HYK
 * method together with its inputs, then rethrows it unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework;
using ScanMaster.Data;
using ScanMasterDesigner.Framework.Wpf;

namespace A
{
    /// <summary>
    ///     The digital pin view model.
    /// </summary>
    internal class DigitalPinViewModel : PropertyStoreViewModelBase
    {
        /// <summary>
        ///     The pin type.
        /// </summary>
        private KUK pinType;

        /// <summary>
        ///     The digital pin.
        /// </summary>
        private WelveVex.ScanDevice.Base.DigitalIOPin digitalPin;

        /// <summary>
        ///     The scanning device.
        /// </summary>
        private ScanMasterDesigner.Framework.ScanningDevice scanningDevice;

        /// <summary>
        /// Tracking service that reaches the currently selected device. Both sending a digital
        /// output and building a scan document go through it.
        /// </summary>
        private ScanDeviceTrackingService device;

        /// <summary>
        ///     Initializes a new instance of the <see cref="DigitalPinViewModel" /> class.
        /// </summary>
        /// <param name="device">
        ///     The device.
        /// </param>
        /// <param name="scanningDevice">
        ///     The scanning device.
        /// </param>
        public DigitalPinViewModel(ScanDeviceTrackingService device, ScanMasterDesigner.Framework.ScanningDevice scanningDevice)
        {
            // Neither argument is checked for null. A null device is only hit when
            // SendDigitalOutput or CreateScanDocument uses it.
            this.device = device;
            this.scanningDevice = scanningDevice;
        }

        #region Properties and Indexers

        /// <summary>
        ///     Gets or sets the digital pin.
        /// </summary>
        public WelveVex.ScanDevice.Base.DigitalIOPin DigitalPin
        {
            get
            {
                try
                {
                    return digitalPin;
                }
                catch (Exception exception)
                {
                    // The catch hands the exception and this instance to HYK.A. The bare throw
                    // keeps the original stack trace.
                    HYK.A(exception, this);
                    throw;
                }
            }

            set
            {
                try
                {
                    // Setting this field raises no property-changed notification.
                    digitalPin = value;
                }
                catch (Exception exception)
                {
                    HYK.D(exception, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        ///     Gets or sets the category.
        /// </summary>
        public string Category
        {
            get
            {
                try
                {
                    // The lambda naming this property tells the base-class store which value to
                    // read.
                    return base.GetFromStore(() => Category);
                }
                catch (Exception exception)
                {
                    HYK.A(exception, this);
                    throw;
                }
            }

            set
            {
                try
                {
                    // The same property-naming lambda selects where the store keeps the new value.
                    base.SetToStore(() => Category, value);
                }
                catch (Exception exception)
                {
                    HYK.D(exception, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        ///     Gets or sets the name.
        /// </summary>
        public string PinName
        {
            get
            {
                try
                {
                    return base.GetFromStore(() => PinName);
                }
                catch (Exception exception)
                {
                    HYK.A(exception, this);
                    throw;
                }
            }

            set
            {
                try
                {
                    base.SetToStore(() => PinName, value);
                }
                catch (Exception exception)
                {
                    HYK.D(exception, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        ///     Gets or sets the number.
        /// </summary>
        public int PinNumber
        {
            get
            {
                try
                {
                    // This store-backed number is separate from DigitalPin.PinNumber, which is the
                    // number SendDigitalOutput actually sends.
                    return base.GetFromStore(() => PinNumber);
                }
                catch (Exception exception)
                {
                    HYK.A(exception, this);
                    throw;
                }
            }

            set
            {
                try
                {
                    base.SetToStore(() => PinNumber, value);
                }
                catch (Exception exception)
                {
                    HYK.D(exception, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether pin value.
        /// </summary>
        public bool PinValue
        {
            get
            {
                try
                {
                    return base.GetFromStore(() => PinValue);
                }
                catch (Exception exception)
                {
                    HYK.A(exception, this);
                    throw;
                }
            }

            set
            {
                try
                {
                    // ImageUri is computed from PinValue, so after storing the value the setter
                    // raises a change for ImageUri. Without it, a bound icon would keep showing
                    // the old image.
                    base.SetToStore(() => PinValue, value);

                    // indicator color
                    base.RaisePropertyChanged(() => ImageUri);
                }
                catch (Exception exception)
                {
                    HYK.D(exception, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        ///     Gets or sets the pin type.
        /// </summary>
        public KUK PinType
        {
            get
            {
                try
                {
                    return pinType;
                }
                catch (Exception exception)
                {
                    HYK.A(exception, this);
                    throw;
                }
            }

            set
            {
                try
                {
                    // Setting the type raises no change notification. Bindings to IsEnabled and
                    // ImageUri, which both read PinType, therefore do not refresh from this setter
                    // alone.
                    pinType = value;
                }
                catch (Exception exception)
                {
                    HYK.D(exception, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        ///     Gets a value indicating whether is enabled.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                try
                {
                    // Only KUK.Output counts as enabled.
                    return PinType == KUK.Output;
                }
                catch (Exception exception)
                {
                    HYK.A(exception, this);
                    throw;
                }
            }
        }

        /// <summary>
        ///     Gets the image uri.
        /// </summary>
        public Uri ImageUri
        {
            get
            {
                try
                {
                    // An off pin shows the background icon whatever its type. An on pin shows the
                    // output icon when PinType is KUK.Output and the input icon for any other
                    // type. For example, PinValue true with a non-Output type gives
                    // InputPinIcon.png.
                    if (PinValue)
                    {
                        switch (PinType)
                        {
                            case KUK.Output:
                                // The ";component" form refers to an image compiled as a resource
                                // into the ScanMasterDesigner assembly.
                                return new Uri(
                                    "/ScanMasterDesigner;component/Resources/Images/OutputPinIcon.png",
                                    UriKind.Relative);
                            default:
                                return new Uri(
                                    "/ScanMasterDesigner;component/Resources/Images/InputPinIcon.png",
                                    UriKind.Relative);
                        }
                    }

                    return new Uri(
                        "/ScanMasterDesigner;component/Resources/Images/BackgroundPinIcon.png",
                        UriKind.Relative);
                }
                catch (Exception exception)
                {
                    HYK.A(exception, this);
                    throw;
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        ///     The send.
        /// </summary>
        /// <param name="newValue">
        ///     The new value.
        /// </param>
        private void SendDigitalOutput(bool newValue)
        {
            // data is declared outside the try so the outer catch can report whatever text was
            // built.
            var data = default(string);
            try
            {
                // The inner catch discards every exception, including one from a null DigitalPin
                // or a failed send. A click that cannot reach the device therefore ends silently.
                try
                {
                    // The pin number comes from DigitalPin, not from the store-backed PinNumber,
                    // and true maps to 1 and false to 0. Pin 3 switched on gives
                    // System.SetDigitalOutputValue(3,1);. No culture is given, so the number is
                    // formatted with the current culture.
                    data = string.Format("System.SetDigitalOutputValue({0},{1});", DigitalPin.PinNumber, newValue ? 1 : 0);

                    // The text goes through the priority send path to whichever device the
                    // tracking service has selected.
                    this.device.SendPriorityDataSelectedDevice(data);
                }
                catch
                {
                    // ignore errors.
                }
            }
            catch (Exception exception)
            {
                HYK.B(exception, this, newValue, data);
                throw;
            }
        }

        /// <summary>
        ///     The create ccc.
        /// </summary>
        /// <param name="pin">
        ///     The pin.
        /// </param>
        /// <param name="newValue">
        ///     The new value.
        /// </param>
        /// <param name="lockInfo">
        ///     The lock info.
        /// </param>
        /// <returns>
        ///     The <see cref="ScanDocument" />.
        /// </returns>
        private ScanDocument CreateScanDocument(DigitalIOPin pin, bool newValue, ScanMasterDesigner.Framework.DeviceLockInfo lockInfo)
        {
            // document and scriptMessage start as null so the catch can report how far
            // construction got.
            var document = default(ScanDocument);
            var scriptMessage = default(string);
            try
            {
                // The document is created for the service's selected device with the given lock
                // info. The distance unit is cast from IXK.A(188), and the last flag is true when
                // IXK.A(192) is nonzero.
                document = this.device.CreateScanDocument(this.device.SelectedDevice, lockInfo, (DistanceUnit)IXK.A(188), IXK.A(192) != 0);

                // A null result from the service is returned as null, and StartScanDocument then
                // does nothing with it.
                if (document != null)
                {
                    // The handler is attached before the script is added, so messages from this
                    // document reach OnScriptMessageReceived.
                    document.ScriptMessageReceived += this.OnScriptMessageReceived;

                    // no preview
                    document.PreviewInfo.Enabled = false;

                    // scanning script.
                    scriptMessage = string.Format(CultureInfo.InvariantCulture, "System.SetDigitalOutputValue({0},{1});", pin.PinName, newValue ? 1 : 0);

                    // Unlike SendDigitalOutput, the script names the pin by pin.PinName and
                    // formats with the invariant culture. A pin named X switched off yields
                    // System.SetDigitalOutputValue(X,0);.
                    document.Scripts.Add(new ScanningScriptChunk("Scanning Script", scriptMessage));
                }
                else
                {
                    document = null;
                }

                return document;
            }
            catch (Exception exception)
            {
                HYK.F(exception, this, pin, newValue, lockInfo, document, scriptMessage);
                throw;
            }
        }

        /// <summary>
        ///     The sending data.
        /// </summary>
        /// <param name="sender">
        ///     The sender.
        /// </param>
        /// <param name="e">
        ///     The e.
        /// </param>
        private void OnScriptMessageReceived(object sender, ScriptMessageEventArgs e)
        {
            try
            {
            }
            catch (Exception exception)
            {
                HYK.B(exception, this, sender, e);
                throw;
            }
        }

        /// <summary>
        ///     The start scan document.
        /// </summary>
        /// <param name="document">
        ///     The document.
        /// </param>
        private static void StartScanDocument(ScanDocument document)
        {
            var options = default(MessageBoxOptions);
            var communicationException = default(DeviceCommunicationFailureException);
            var scriptFailedException = default(DeviceFailureException);
            try
            {
                // Message boxes read right to left when the current UI culture is a right-to-left
                // language.
                options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft
                              ? MessageBoxOptions.RtlReading
                              : MessageBoxOptions.None;

                // A null document, which CreateScanDocument can return, ends the method without
                // any message.
                if (document == null)
                {
                    return;
                }

                try
                {
                    // Three device exceptions are caught here and shown as dialogs without
                    // rethrowing. Any other exception falls to the outer catch, is passed to HYK.E
                    // and rethrown.
                    document.StartScanning();
                }
                catch (DeviceNotConnectedException)
                {
                    var result =
                        MessageBox.Show(
                            ScanMasterDesigner.LocalizingResources.ErrorMsg_ScanProjectEditor_DeviceNotConnected,
                            ApplicationInformation.ApplicationName,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error,
                            MessageBoxDefaultButton.Button1,
                            options);
                }
                catch (DeviceCommunicationFailureException communicationFailureException)
                {
                    communicationException = communicationFailureException;
                    // The device's own message is inserted into the localized error text using the
                    // current culture.
                    MessageBox.Show(
                        string.Format(
                            CultureInfo.CurrentCulture,
                            ScanMasterDesigner.LocalizingResources.ErrorMsg_ScanProjectEditor_CommunicationFailed,
                            communicationException.DeviceMessage),
                        ApplicationInformation.ApplicationName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button1,
                        options);
                }
                catch (DeviceFailureException deviceFailureException)
                {
                    scriptFailedException = deviceFailureException;
                    // This failure is shown as a Yes/No/Cancel question box with the device
                    // message formatted into the localized text.
                    var failedToScaneTheDocument =
                        MessageBox.Show(
                            string.Format(
                                CultureInfo.CurrentCulture,
                                ScanMasterDesigner.LocalizingResources.ErrorMsg_ScanProjectEditor_FailedToStartMarking,
                                scriptFailedException.DeviceMessage),
                            ApplicationInformation.ApplicationName,
                            MessageBoxButtons.YesNoCancel,
                            MessageBoxIcon.Question,
                            MessageBoxDefaultButton.Button1,
                            options);
                }
            }
            catch (Exception exception)
            {
                HYK.E(exception, document, options, communicationException, scriptFailedException);
                throw;
            }
        }

        #endregion

        #region DelegateCommand

        /// <summary>
        ///     Gets the mouse left button down command.
        /// </summary>
        public ScanMasterDesigner.Framework.Wpf.DelegateCommand MouseLeftButtonDownCommand
        {
            get
            {
                try
                {
                    // Each read of this property builds a new DelegateCommand bound to
                    // OnMouseLeftButtonDown, so the view gets a fresh instance every time.
                    return new ScanMasterDesigner.Framework.Wpf.DelegateCommand(this.OnMouseLeftButtonDown);
                }
                catch (Exception exception)
                {
                    HYK.A(exception, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// The toggle pin value.
        /// </summary>
        private void TogglePinValue()
        {
            var newValue = default(bool);
            try
            {
                // The new value is the inverse of the stored PinValue. PinValue itself is not
                // changed here, so the icon changes only when something else sets it.
                newValue = PinValue != true;
                this.SendDigitalOutput(newValue);
            }
            catch (Exception exception)
            {
                HYK.D(exception, this, newValue);
                throw;
            }
        }

        /// <summary>
        /// The on mouse left button down.
        /// </summary>
        private void OnMouseLeftButtonDown()
        {
            try
            {
                // A left-click toggles the pin. Any failure from the toggle is reported with this
                // instance and rethrown.
                this.TogglePinValue();
            }
            catch (Exception exception)
            {
                HYK.A(exception, this);
                throw;
            }
        }

        #endregion
    }
}
