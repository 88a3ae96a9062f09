/*
 * View model for one digital IO pin in the designer. Category, PinName, PinNumber and PinValue
 * live in the base class's property store, while the device pin, the pin type and the
 * ScanningService used for sending are kept in plain fields. A click bound to
 * MouseLeftButtonDownCommand runs OnExecute and then MouseLeftButtonDown, which inverts the
 * current PinValue and hands the result to ScriptIoPin to format a script line and send it through
 * the ScanningService. PinValue and PinType together choose the icon, and PinType alone sets
 * IsEnabled. Most members log any exception with the object and its inputs, then rethrow it.
 */
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;
using System;
using System.Globalization;
using System.Windows.Forms;

namespace ScanMasterDesigner.View
{
    /// <summary>
    /// Represents a digital signal pin (IO).
    /// </summary>
    internal class HardwareIOPin : PropertyStoreViewModelBase
    {
        /// <summary>
        /// This service sends the script messages and creates scan documents. It is set once in the
        /// constructor and used without a null check.
        /// </summary>
        private ScanMasterDesigner.Designer.ScanningService _viewModel;
        private ScanningDevice _scanningDevice;
        /// <summary>
        /// ScriptIoPin writes this pin's PinNumber into the toggle script, so it must be assigned
        /// before a click. If it is null, the resulting exception is caught and dropped inside
        /// ScriptIoPin.
        /// </summary>
        private DigitalIOPin _digitalPin;
        /// <summary>
        /// This field is kept outside the property store, and its setter raises no change
        /// notification, so IsEnabled and ImageUri are not re-announced when the pin type changes.
        /// </summary>
        private PinTypeEnum _pinType;
        #region Constructors
        public HardwareIOPin(ScanMasterDesigner.Designer.ScanningService viewModel, ScanningDevice scanningDevice)
        {
            _viewModel = viewModel;
            _scanningDevice = scanningDevice;
        }

        #endregion
        #region Properties

        /// <summary>
        /// Each read builds a new DelegateCommand wrapping OnExecute, so every binding that reads
        /// the property gets its own command object.
        /// </summary>
        public DelegateCommand MouseLeftButtonDownCommand
        {
            get
            {
                try
                {
                    return new DelegateCommand(OnExecute);
                }
                catch (Exception exc){
                        ExceptionUtility.Log(exc, this);
                        throw;
                }
            }
        }

        private void MouseLeftButtonDown()
        {
            var newPinValue = false;

            try
            {
                // The new state is the inverse of the displayed value: a pin showing false sends
                // the "on" choice, and a pin showing true sends the "off" choice.
                newPinValue = !PinValue;
                // PinValue itself is not changed here, so the icon updates only when something
                // later assigns PinValue.
                ScriptIoPin(newPinValue);
            }
            catch (Exception exc){
                        ExceptionUtility.Log(exc, this, newPinValue);
                        throw;
            }
        }

        /// <summary>
        /// This is the hardware pin object, not a copy of the stored PinNumber or PinName. Only its
        /// PinNumber is used when toggling.
        /// </summary>
        public DigitalIOPin DigitalPin
        {
            get
            {
                try
                {
                    return _digitalPin;
                }
                catch (Exception exc){
                        ExceptionUtility.Log(exc, this);
                        throw;
                }
            }
            set
            {
                try
                {
                    _digitalPin = value;
                }
                catch (Exception exc){
                        ExceptionUtility.Log(exc, this, value);
                        throw;
                }
            }
        }


        public string Category
        {
            get
            {
                try
                {
                    return GetFromStore<string>(() => Category);
                }
                catch (Exception exc){
                        ExceptionUtility.Log(exc, this);
                        throw;
                }
            }
            set
            {
                try
                {
                    var _isChanged = SetToStore(() => Category, value);
                }
                catch (Exception exc){
                        ExceptionUtility.Log(exc, this, value);
                        throw;
                }
            }
        }

        public string PinName
        {
            get
            {
                try
                {
                    return GetFromStore<string>(() => PinName);
                }
                catch (Exception exc){
                        ExceptionUtility.Log(exc, this);
                        throw;
                }
            }
            set
            {
                try
                {
                    var _isChanged = SetToStore(() => PinName, value);
                }
                catch (Exception exc){
                        ExceptionUtility.Log(exc, this, value);
                        throw;
                }
            }
        }

        /// <summary>
        /// This value is stored separately from DigitalPin.PinNumber. ScriptIoPin uses the
        /// DigitalPin value, not this one.
        /// </summary>
        public int PinNumber
        {
            get
            {
                try
                {
                    return GetFromStore<int>(() => PinNumber);
                }
                catch (Exception exc){
                        ExceptionUtility.Log(exc, this);
                        throw;
                }
            }
            set
            {
                try
                {
                    var _isChanged = SetToStore(() => PinNumber, value);
                }
                catch (Exception exc){
                        ExceptionUtility.Log(exc, this, value);
                        throw;
                }
            }
        }

        /// <summary>
        /// This is the on/off state shown by the icon. Setting it always re-announces ImageUri,
        /// whether or not SetToStore reports a change.
        /// </summary>
        public bool PinValue
        {
            get
            {
                try
                {
                    return GetFromStore<bool>(() => PinValue);
                }
                catch (Exception exc){
                        ExceptionUtility.Log(exc, this);
                        throw;
                }
            }
            set
            {
                try
                {
                    var _isChanged = SetToStore(() => PinValue, value);
                    // ImageUri is computed from PinValue rather than stored, so its change is
                    // announced here by hand so that bindings refresh the icon.
                    RaisePropertyChanged(() => ImageUri);
                }
                catch (Exception exc){
                        ExceptionUtility.Log(exc, this, value);
                        throw;
                }
            }
        }

        public PinTypeEnum PinType
        {
            get
            {
                try
                {
                    return _pinType;
                }
                catch (Exception exc){
                        ExceptionUtility.Log(exc, this);
                        throw;
                }
            }
            set
            {
                try
                {
                    _pinType = value;
                }
                catch (Exception exc){
                        ExceptionUtility.Log(exc, this, value);
                        throw;
                }
            }
        }

        public bool IsEnabled
        {
            get
            {
                try
                {
                    // Only DigitalOut pins are enabled. DigitalIn and any other pin type give
                    // false.
                    return PinType == PinTypeEnum.DigitalOut ? true : false;
                }
                catch (Exception exc){
                        ExceptionUtility.Log(exc, this);
                        throw;
                }
            }
        }

        public Uri ImageUri
        {
            get
            {
                try
                {
                    // There are three cases. True on a DigitalIn pin gives IO_Connected, true on
                    // any other pin type gives IO_Toggle_Red, and false on any pin type gives
                    // IO_Disconnected.
                    if (PinValue)
                    {
                        if(PinType == PinTypeEnum.DigitalIn)
                            return new Uri("/Resources/IO_Connected.png", UriKind.RelativeOrAbsolute);
                        else
                            return new Uri("/Resources/IO_Toggle_Red.png", UriKind.RelativeOrAbsolute);
                    }
                    else
                        return new Uri("/Resources/IO_Disconnected.png", UriKind.RelativeOrAbsolute);
                }
                catch (Exception exc){
                        ExceptionUtility.Log(exc, this);
                        throw;
                }
            }
        }
        #endregion
        #region Methods

        /// <summary>
        /// Writes to information to the device buffer. The signal IO pin uses the buffer scripts commands to set a Digital Output in the device.
        /// </summary>
        /// <param name="value">When true ON the pin, when false OFF the pin.</param>
        private void ScriptIoPin(bool value)
        {
            string scriptMessage = null;

            try
            {
                // Any exception from building or sending the script, including one caused by a
                // null DigitalPin, is caught and discarded here. It therefore never reaches the
                // outer log or the caller.
                try
                {
                    // The format string comes from global::A.OJK.A(1526). Argument 0 is the
                    // hardware pin number, and argument 1 is global::A.PJK.A(212) when value is
                    // false or global::A.PJK.A(216) when it is true.
                    scriptMessage = string.Format(global::A.OJK.A(1526)
                        , DigitalPin.PinNumber
                        , value == false ? global::A.PJK.A(212) : global::A.PJK.A(216));

                    // The pin supplies only the message text; the ScanningService picks the target
                    // device from its selected device.
                    _viewModel.SendPriorityDataSelectedDevice(scriptMessage);
                }
                catch
                {
                }
            }
            catch (Exception exc){
                        ExceptionUtility.Log(exc, this, value, scriptMessage);
                        throw;
            }
        }

        /// <summary>
        /// Builds a scan document for the service's selected device, in millimetres, carrying one
        /// script chunk labelled DIO that switches dio7Pin by name. It returns null when the
        /// service gives no document.
        /// </summary>
        private ScanDocument CreateScanDoc(DigitalIOPin dio7Pin, bool isOn, DeviceLockInfo _deviceLockInfo)
        {
            ScanDocument result = null;
            string commandScript = null;

            try
            {
                result = _viewModel.CreateScanDocument(_viewModel.SelectedDevice, _deviceLockInfo, DistanceUnit.Millimeters, false);

                if (result != null)
                {
                    // This subscription keeps this pin referenced by the document for as long as
                    // the document holds the handler.
                    result.ScriptMessageReceived += new EventHandler<ScriptMessageEventArgs>(OnScanDoc_ScriptMessageReceived);
                    result.PreviewInfo.Enabled = false;

                    // Unlike ScriptIoPin, this uses the invariant culture and identifies the pin
                    // by PinName instead of by number. The on/off argument is global::A.PJK.A(236)
                    // when isOn is true and global::A.PJK.A(232) when it is false.
                    commandScript = string.Format(CultureInfo.InvariantCulture, global::A.OJK.A(1684)
                        , dio7Pin.PinName
                        , isOn ? global::A.PJK.A(236) : global::A.PJK.A(232));

                    result.Scripts.Add(new ScanningScriptChunk("DIO", commandScript));
                }
                else
                    result = null;

                return result;
            }
            catch (Exception exc){
                        ExceptionUtility.Log(exc, this, dio7Pin, isOn, _deviceLockInfo, result, commandScript);
                        throw;
            }
        }

        private void OnScanDoc_ScriptMessageReceived(object sender,
            ScriptMessageEventArgs e)
        {
            try
            {
                ;
            }
            catch (Exception exc){
                        ExceptionUtility.Log(exc, this, sender, e);
                        throw;
            }
        }

        /// <summary>
        /// Starts the given scan document and shows a message box for each of three device
        /// failures. A null document does nothing, and any other exception is logged with the
        /// document and rethrown.
        /// </summary>
        private static void ExecuteScanDocument(ScanDocument currentScanDoc)
        {
            // Computed before the try so that every message box below uses right-to-left reading
            // when the current UI culture is right-to-left; otherwise the options value is 0.
            var options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading : 0;

            try
            {
                if (currentScanDoc != null)
                {
                    try
                    {
                        currentScanDoc.StartScanning();
                    }
                    catch (DeviceNotConnectedException)
                    {
                        // A device that is not connected gets a fixed localized error with no
                        // device details.
                        MessageBox.Show(LocalizingResources.ErrorMsg_ScanProjectEditor_DeviceNotConnected,
                            ApplicationInformation.ApplicationName,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error,
                            MessageBoxDefaultButton.Button1,
                            options);
                    }
                    catch (DeviceCommunicationFailureException exc)
                    {
                        // The device's own message is inserted into the localized text, and the
                        // button result is not used afterwards.
                        var _questionResult = MessageBox.Show(
                            string.Format(CultureInfo.CurrentCulture,
                            LocalizingResources.ErrorMsg_ScanProjectEditor_CommunicationFailed,
                            exc.DeviceMessage),
                            ApplicationInformation.ApplicationName,
                            MessageBoxButtons.OK, MessageBoxIcon.Error,
                            MessageBoxDefaultButton.Button1,
                            options);
                    }
                    catch (DeviceFailureException exc)
                    {
                        var _questionResult = MessageBox.Show(
                            string.Format(CultureInfo.CurrentCulture,
                            LocalizingResources.ErrorMsg_ScanProjectEditor_FailedToStartMarking,
                            exc.DeviceMessage),
                            ApplicationInformation.ApplicationName,
                            MessageBoxButtons.OK, MessageBoxIcon.Error,
                            MessageBoxDefaultButton.Button1,
                            options);
                    }
                }
            }
            catch (Exception exc){
                        ExceptionUtility.Log(exc, currentScanDoc, options);
                        throw;
            }
        }


        #endregion

        #region Command Handlers
        /// <summary>
        /// This is the target of MouseLeftButtonDownCommand. It takes no parameter, and the command
        /// has no can-execute test, so the command itself does not check the pin type.
        /// </summary>
        private void OnExecute()
        {
            try
            {
                MouseLeftButtonDown();
            }
            catch (Exception exc){
                        ExceptionUtility.Log(exc, this);
                        throw;
            }
        }

        #endregion
    }
}
