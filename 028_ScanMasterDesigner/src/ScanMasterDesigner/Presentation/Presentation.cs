/*
 * Shows a splash screen while the device driver loads, builds an 8-byte fingerprint from a
 * caller's check number and a random seed, and backs one device entry in a device list.
 * SplashScreenManager is a lazily created single instance whose ShowSplashScreen and
 * CloseSplashScreen calls bracket the driver load. FingerprintRoutineProvider hides its generator
 * behind a private method that callers reach through reflection via GenerateRoutineMethod.
 * DeviceItemViewModel keeps its values in the base class property store, asks its owner for the
 * current item, device status and service calls, and gates each device command on connection state
 * plus a user permission.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Input;
using A;
using WelveVex.ScanDevice;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.View;
using ScanMasterDesigner.ViewModel;

namespace ScanMasterDesigner.Presentation
{
    /// <summary>
    /// Holds at most one live splash view at a time in _splashScreenView, so ShowSplashScreen and
    /// CloseSplashScreen are meant to be called in that order on the same instance.
    /// </summary>
    internal class SplashScreenManager
    {
        #region Members

        /// <summary>
        /// Backing field for Instance; it stays null until the first read of Instance creates the
        /// manager.
        /// </summary>
        static SplashScreenManager _instance = null;

        /// <summary>
        /// Set by ShowSplashScreen and cleared by CloseSplashScreen, so a null value means no
        /// splash is open.
        /// </summary>
        SplashScreenView _splashScreenView = null;
        #endregion // Members

        #region Constructor
        public SplashScreenManager()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Every catch block in this file hands the exception and the local state to HYK and then
        /// uses a bare throw, which rethrows the same exception with its stack trace intact.
        /// </summary>
        public static SplashScreenManager Instance
        {
            get
            {
                try
                {
                    // The manager is created on first access, and the same object is returned on
                    // every later read.
                    if (SplashScreenManager._instance == null)
                    {
                        SplashScreenManager._instance = new SplashScreenManager();
                    }
                    return SplashScreenManager._instance;
                }
                catch (Exception ex)
                {
                    HYK.C(ex);
                    throw;
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The splash view stays on screen while the driver load runs, because that load is called
        /// after Show on the same thread.
        /// </summary>
        public void ShowSplashScreen()
        {
            SplashScreenVM _splashScreenVM = null;
            try
            {
                // The view model is created first so it can be set as DataContext before Show,
                // which lets bindings resolve on the first render.
                _splashScreenVM = new SplashScreenVM();
                this._splashScreenView = new SplashScreenView();
                this._splashScreenView.DataContext = _splashScreenVM;
                this._splashScreenView.Show();
                // If the driver load throws, the splash view remains open and the exception is
                // rethrown after HYK is called with this manager and the view model.
                DeviceDriverLoader.LoadDeviceDriver();
            }
            catch (Exception ex)
            {
                HYK.D(ex, this, _splashScreenVM);
                throw;
            }
        }

        /// <summary>
        /// Calling this when no splash is open, or a second time, only sets the field to null
        /// again.
        /// </summary>
        public void CloseSplashScreen()
        {
            try
            {
                if (this._splashScreenView != null)
                {
                    // The view is closed before it is disposed; the dispose step runs only when
                    // the view type implements IDisposable.
                    this._splashScreenView.Close();
                    if (this._splashScreenView is IDisposable)
                    {
                        ((this._splashScreenView as IDisposable)).Dispose();
                    }
                }
                // Clearing the field here is what lets a later ShowSplashScreen start from a clean
                // state.
                this._splashScreenView = null;
            }
            catch (Exception ex)
            {
                HYK.A(ex, this);
                throw;
            }
        }
        #endregion
    }

    /// <summary>
    /// Exposes one fingerprint generator through a delegate and a reflected private method instead
    /// of a public method.
    /// </summary>
    internal static class FingerprintRoutineProvider
    {
        #region Delegate

        /// <summary>
        /// Signature shared by the generator: it takes the caller's check number and returns the
        /// encoded bytes.
        /// </summary>
        private delegate byte[] FingerprintRoutine(int checkNumber);

        #endregion

        #region Members

        /// <summary>
        /// Bound once by the static constructor, so it is set before any member of the class is
        /// used.
        /// </summary>
        static FingerprintRoutineProvider.FingerprintRoutine _fingerprintRoutine = null;

        #endregion // Members

        #region Constructor

        /// <summary>
        /// Runs before the first use of the class and points the delegate at GenerateFingerprint.
        /// </summary>
        static FingerprintRoutineProvider()
        {
            FingerprintRoutineProvider._fingerprintRoutine = new FingerprintRoutineProvider.FingerprintRoutine(FingerprintRoutineProvider.GenerateFingerprint);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Looks the private method up by its name string, so renaming
        /// GenerateScanMasterFingerprintRoutine without changing this string makes GetMethod return
        /// null instead of failing at compile time.
        /// </summary>
        public static MethodInfo GenerateRoutineMethod
        {
            get
            {
                try
                {
                    // The binding flags must stay Static and NonPublic to match the private static
                    // method declared below.
                    return typeof(FingerprintRoutineProvider).GetMethod("GenerateScanMasterFingerprintRoutine", BindingFlags.Static | BindingFlags.NonPublic);
                }
                catch (Exception ex)
                {
                    HYK.C(ex);
                    throw;
                }
            }
        }

        #endregion

        #region Methods

        #region GenerateScanMasterFingerprintRoutine

        /// <summary>
        /// Generates ScanMaster device fingerprint routine data.
        /// </summary>
        private static byte[] GenerateScanMasterFingerprintRoutine(int checkNumber)
        {
            // Forwards to whatever the static delegate points at, which is GenerateFingerprint; on
            // failure the check number is passed to HYK before the rethrow.
            try
            {
                return _fingerprintRoutine.Invoke(checkNumber);
            }
            catch (Exception ex)
            {
                HYK.A(ex, checkNumber);
                throw;
            }
        }

        #endregion

        /// <summary>
        /// Builds four 16-bit words from a fresh random seed and the check number, each mixed with
        /// the two constant keys, and returns their 8 bytes.
        /// </summary>
        private static byte[] GenerateFingerprint(int checkNumber)
        {
            System.UInt16 _firstKey = default(System.UInt16);
            System.UInt16 _secondKey = default(System.UInt16);
            System.UInt16 _seedHigh = default(System.UInt16);
            System.UInt16 _seedLow = default(System.UInt16);
            System.UInt16 _checkHigh = default(System.UInt16);
            System.UInt16 _checkLow = default(System.UInt16);
            try
            {
                // Four random bytes give one 32-bit seed, so every call yields different output
                // for the same check number.
                byte[] _seedBytes = new byte[4];
                using (System.Security.Cryptography.RandomNumberGenerator _random = System.Security.Cryptography.RandomNumberGenerator.Create())
                {
                    _random.GetBytes(_seedBytes);
                }
                // Masking with int.MaxValue clears the sign bit, which keeps the seed between 0
                // and 2147483647 and its high word at most 0x7FFF.
                int _seed = System.BitConverter.ToInt32(_seedBytes, 0) & int.MaxValue;
                _firstKey = 3011;
                _secondKey = 2011;
                // The mask selects bits 16 to 31 and the shift moves them down; for a seed of
                // 0x00012345 this gives _seedHigh = 1 and _seedLow = 0x2345.
                _seedHigh = (System.UInt16)((_seed & 4294901760) >> 16);
                _seedLow = (System.UInt16)(_seed & 65535);
                // A negative check number is sign-extended before the mask, but the mask still
                // keeps only its upper 16 bits; for -1 both _checkHigh and _checkLow are 0xFFFF.
                _checkHigh = (System.UInt16)((checkNumber & 4294901760) >> 16);
                _checkLow = (System.UInt16)(checkNumber & 65535);

                // Collects the four words in order; each BitConverter.GetBytes call adds two bytes
                // in the machine's byte order.
                System.Collections.Generic.List<byte> _checkNumberBytes = new System.Collections.Generic.List<byte>();

                // Each word folds in a part already used by the word before it: seedHigh alone,
                // then seedHigh with seedLow, then seedLow with each check half. Because XOR
                // undoes itself, a reader who knows the two keys can recover seedHigh from the
                // first word, then seedLow, then both check halves.
                _checkNumberBytes.AddRange(System.BitConverter.GetBytes((System.UInt16)(_seedHigh ^ _firstKey)));
                _checkNumberBytes.AddRange(System.BitConverter.GetBytes((System.UInt16)(_seedHigh ^ _seedLow ^ _secondKey)));
                _checkNumberBytes.AddRange(System.BitConverter.GetBytes((System.UInt16)(_seedLow ^ _checkHigh ^ _firstKey)));
                _checkNumberBytes.AddRange(System.BitConverter.GetBytes((System.UInt16)(_seedLow ^ _checkLow ^ _secondKey)));

                // The result is always 8 bytes long.
                return _checkNumberBytes.ToArray();
            }
            catch (Exception ex)
            {
                HYK.D(ex, checkNumber, _firstKey, _secondKey, _seedHigh, _seedLow, _checkHigh, _checkLow);
                throw;
            }
        }

        #endregion
    }

    /// <summary>
    /// One device entry for a device list; it stores ImageUri, ImageUriToolTip and ScanningDevice
    /// in the base property store and asks its owner for selection, status and device actions.
    /// </summary>
    internal class DeviceItemViewModel : PropertyStoreViewModelBase
    {
        /// <summary>
        /// The owner handles selection and supplies the current item through tc(), the
        /// ScanningService and the shared reset and restart commands.
        /// </summary>
        private TUK _owner = null;

        /// <summary>
        /// The owner must not be null, because almost every member dereferences _owner without a
        /// check.
        /// </summary>
        public DeviceItemViewModel(TUK owner)
        {
            this._owner = owner;
            // The subscription lets the external tool menu refresh when preferences change; the
            // handler keeps this instance reachable from the preference singleton.
            ApplicationPreference.Instance.ApplicationPreferenceChanged += new EventHandler<ApplicationPreferenceChangedEventArgs>(this.OnApplicationPreferenceChanged);
        }

        /// <summary>
        /// Computed from the owner's selection rather than stored, so the owner calls
        /// RaiseIsSelectedChanged whenever the selection moves.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                try
                {
                    // With no selected device the answer is false; otherwise the owner's
                    // SelectedDevice is compared with this item's ScanningDevice using ==.
                    if (_owner.SelectedDevice != null)
                    {
                        return _owner.SelectedDevice == ScanningDevice;
                    }
                    return false;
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
                    // Only a true value does anything, by handing this item to the owner; setting
                    // false is ignored, so deselection happens only when another item is selected.
                    if (value)
                    {
                        _owner.WE(this);
                    }
                }
                catch (Exception ex)
                {
                    HYK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Like the other stored properties, the value is keyed in the base store by the property
        /// expression, so the getter and setter must name the same property.
        /// </summary>
        public Uri ImageUri
        {
            get
            {
                try
                {
                    // The lambda only identifies the property key; it is not invoked here, so this
                    // does not recurse.
                    return this.GetFromStore<Uri>(() => this.ImageUri);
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
                    // The changed flag returned by SetToStore is not used by this setter.
                    bool _erValueChanges = this.SetToStore<Uri>(() => this.ImageUri, value);
                }
                catch (Exception ex)
                {
                    HYK.D(ex, this, value);
                    throw;
                }
            }
        }

        public string ImageUriToolTip
        {
            get
            {
                try
                {
                    return this.GetFromStore<string>(() => this.ImageUriToolTip);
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
                    bool _erValueChanges = this.SetToStore<string>(() => this.ImageUriToolTip, value);
                }
                catch (Exception ex)
                {
                    HYK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// The device this entry stands for; IsSelected compares it against the owner's
        /// SelectedDevice.
        /// </summary>
        public ScanningDevice ScanningDevice
        {
            get
            {
                try
                {
                    return this.GetFromStore<ScanningDevice>(() => this.ScanningDevice);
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
                    bool _erValueChanges = this.SetToStore<ScanningDevice>(() => this.ScanningDevice, value);
                }
                catch (Exception ex)
                {
                    HYK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Each read builds a new command that pairs ManageJobs with CanExecuteManageJobs; the
        /// other command properties follow the same pattern.
        /// </summary>
        public DelegateCommand ManageJobsCommand
        {
            get
            {
                try
                {
                    return new DelegateCommand(new Action(this.ManageJobs), new Func<bool>(this.CanExecuteManageJobs));
                }
                catch (Exception ex)
                {
                    HYK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns a new list copy on each read, so callers can change the list without touching
        /// the preference collection.
        /// </summary>
        public List<ExternalTool> ExternalTools
        {
            get
            {
                List<ExternalTool> _externalToolsCollection = null;
                IEnumerator<ExternalTool> _enumerator = null;
                ExternalTool _externalTool = null;
                try
                {
                    _externalToolsCollection = new List<ExternalTool>();
                    // The enumerator is walked by hand and disposed in the finally block, which
                    // matches what a foreach loop would do.
                    _enumerator = ApplicationPreference.Instance.ExternalTools.GetEnumerator();
                    try
                    {
                        while (_enumerator.MoveNext())
                        {
                            _externalTool = _enumerator.Current;
                            _externalToolsCollection.Add(_externalTool);
                        }
                    }
                    finally
                    {
                        // Disposal runs whether the loop finishes or throws.
                        if (_enumerator != null)
                        {
                            _enumerator.Dispose();
                        }
                    }
                    return _externalToolsCollection;
                }
                catch (Exception ex)
                {
                    HYK.E(ex, this, _externalToolsCollection, _enumerator, _externalTool);
                    throw;
                }
            }
        }

        /// <summary>
        /// True once any configured tool has ShowInDeviceMenu set; with no tools, or none flagged,
        /// it returns false.
        /// </summary>
        public bool IsExternalToolEnabled
        {
            get
            {
                IEnumerator<ExternalTool> _enumerator = null;
                bool _result = default(bool);
                try
                {
                    _enumerator = ApplicationPreference.Instance.ExternalTools.GetEnumerator();
                    try
                    {
                        while (_enumerator.MoveNext())
                        {
                            // Returns on the first match, and the finally block still disposes the
                            // enumerator on that early return.
                            if (_enumerator.Current.ShowInDeviceMenu)
                            {
                                _result = true;
                                return _result;
                            }
                        }
                    }
                    finally
                    {
                        if (_enumerator != null)
                        {
                            _enumerator.Dispose();
                        }
                    }
                    return false;
                }
                catch (Exception ex)
                {
                    HYK.B(ex, this, _enumerator, _result);
                    throw;
                }
            }
        }

        /// <summary>
        /// The command takes the clicked tool as its parameter and has no can-execute check.
        /// </summary>
        public ICommand ExternalToolCommand
        {
            get
            {
                try
                {
                    return new DelegateCommand<object>(new Action<object>(this.RunExternalTool));
                }
                catch (Exception ex)
                {
                    HYK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Uses only the first configured tool; with no tools configured, indexing [0] throws
        /// ArgumentOutOfRangeException, which goes to HYK and is rethrown.
        /// </summary>
        public Bitmap MenuIcon
        {
            get
            {
                try
                {
                    // The result is null when the first tool's command path is not an existing
                    // file.
                    return GetExternalToolIcon(ExternalTools[0]);
                }
                catch (Exception ex)
                {
                    HYK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Enabled only when the current device is online and the user may view IO status, through
        /// CanExecuteIoStatus.
        /// </summary>
        public DelegateCommand IoStatusCommand
        {
            get
            {
                try
                {
                    DelegateCommand _delegateCommand = new DelegateCommand(new Action(this.ShowIoStatus), new Func<bool>(this.CanExecuteIoStatus));
                    return _delegateCommand;
                }
                catch (Exception ex)
                {
                    HYK.A(ex, this);
                    throw;
                }
            }
        }

        public DelegateCommand DeviceConfigurationCommand
        {
            get
            {
                try
                {
                    DelegateCommand _delegateCommand = new DelegateCommand(new Action(this.ShowDeviceConfiguration), new Func<bool>(this.CanExecuteDeviceConfiguration));
                    return _delegateCommand;
                }
                catch (Exception ex)
                {
                    HYK.A(ex, this);
                    throw;
                }
            }
        }

        public DelegateCommand DeviceInformationCommand
        {
            get
            {
                try
                {
                    DelegateCommand _delegateCommand = new DelegateCommand(new Action(this.ShowDeviceInformation));
                    return _delegateCommand;
                }
                catch (Exception ex)
                {
                    HYK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// This command and the two after it come from the owner, so every device entry shares the
        /// same command objects.
        /// </summary>
        public DelegateCommand ResetControllerCommand
        {
            get
            {
                try
                {
                    return _owner.ResetControllerCommand;
                }
                catch (Exception ex)
                {
                    HYK.A(ex, this);
                    throw;
                }
            }
        }

        public DelegateCommand ResetScannerCommand
        {
            get
            {
                try
                {
                    return _owner.ResetScannerCommand;
                }
                catch (Exception ex)
                {
                    HYK.A(ex, this);
                    throw;
                }
            }
        }

        public DelegateCommand RestartControllerCommand
        {
            get
            {
                try
                {
                    return _owner.RestartControllerCommand;
                }
                catch (Exception ex)
                {
                    HYK.A(ex, this);
                    throw;
                }
            }
        }

        public DelegateCommand LaserDiagnosCommand
        {
            get
            {
                try
                {
                    DelegateCommand _delegateCommand = new DelegateCommand(new Action(this.RunLaserDiagnostic), new Func<bool>(this.CanExecuteLaserDiagnostic));
                    return _delegateCommand;
                }
                catch (Exception ex)
                {
                    HYK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Connect and Disconnect both require the ConnectionChange permission, and both are
        /// enabled in the same connection states, Online or ReEstablishingConnection.
        /// </summary>
        public DelegateCommand ConnectCommand
        {
            get
            {
                try
                {
                    DelegateCommand _delegateCommand = new DelegateCommand(new Action(this.Connect), new Func<bool>(this.CanExecuteConnect));
                    return _delegateCommand;
                }
                catch (Exception ex)
                {
                    HYK.A(ex, this);
                    throw;
                }
            }
        }

        public DelegateCommand LoadConfigurationDataCommand
        {
            get
            {
                try
                {
                    DelegateCommand _delegateCommand = new DelegateCommand(new Action(this.LoadConfigurationData), new Func<bool>(this.CanExecuteLoadConfigurationData));
                    return _delegateCommand;
                }
                catch (Exception ex)
                {
                    HYK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Requires either the Modify or the ViewConfiguration permission, a non-null current item
        /// from the owner, and then takes its answer from the scanning service's B flag.
        /// </summary>
        public bool CanLoadConfigurationDataFromScanDevice
        {
            get
            {
                bool _result = default(bool);
                DeviceItemViewModel _applicationViewModel = null;
                try
                {
                    _result = false;
                    _applicationViewModel = _owner.tc();
                    // The two permission checks are alternatives: either one is enough to go on to
                    // the item check.
                    if (UserManager.IsFeatureAllowed(RuleMatrix.DeviceManageRule.DeviceConfiguration.Modify)
                        || UserManager.IsFeatureAllowed(RuleMatrix.DeviceManageRule.DeviceConfiguration.ViewConfiguration))
                    {
                        if (_applicationViewModel != null)
                        {
                            // Without a current item the result stays false even when the user has
                            // the permission.
                            _result = _owner.ScanningService.B;
                        }
                    }
                    return _result;
                }
                catch (Exception ex)
                {
                    HYK.B(ex, this, _result, _applicationViewModel);
                    throw;
                }
            }
        }

        public DelegateCommand DisconnectCommand
        {
            get
            {
                try
                {
                    DelegateCommand _delegateCommand = new DelegateCommand(new Action(this.Disconnect), new Func<bool>(this.CanExecuteDisconnect));
                    return _delegateCommand;
                }
                catch (Exception ex)
                {
                    HYK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Uses the view-configuration rule, whereas LoadConfigurationDataCommand is gated by the
        /// separate sync-configuration rule.
        /// </summary>
        public bool CanLoadConfigurationData
        {
            get
            {
                try
                {
                    return this.CanViewConfiguration();
                }
                catch (Exception ex)
                {
                    HYK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// The parameter must be an ExternalTool; any other type fails the cast, and that exception
        /// reaches the outer catch and is rethrown.
        /// </summary>
        private void RunExternalTool(object tool)
        {
            try
            {
                try
                {
                    // The tool's Command is handed to Process.Start as given, so it may be a
                    // program path or anything else the shell can start.
                    Process _process = Process.Start(((ExternalTool)tool).Command);
                }
                catch (Win32Exception ex)
                {
                    // A start failure such as a missing file raises Win32Exception, which is shown
                    // to the user as an error message and not rethrown.
                    DialogResult _dialogResult = MessageBoxUtil.ShowError(ex.Message);
                }
            }
            catch (Exception ex)
            {
                HYK.D(ex, this, tool);
                throw;
            }
        }

        /// <summary>
        /// Treats the tool's Command as a file path and turns that file's associated icon into a
        /// bitmap.
        /// </summary>
        private static Bitmap GetExternalToolIcon(object tool)
        {
            string _iconPath = default(string);
            Bitmap _result = default(Bitmap);
            System.Drawing.Icon _icon = default(System.Drawing.Icon);
            try
            {
                _iconPath = ((ExternalTool)tool).Command;
                _result = null;
                // Commands that are not existing files, for example ones that carry arguments,
                // give no icon and a null result.
                if (File.Exists(_iconPath))
                {
                    _icon = System.Drawing.Icon.ExtractAssociatedIcon(_iconPath);
                    // The bitmap matches the icon's size and the icon is drawn at the origin, so
                    // it fills the whole image.
                    _result = new Bitmap(_icon.Width, _icon.Height);
                    Graphics _graphics = Graphics.FromImage(_result);
                    _graphics.DrawIcon(_icon, 0, 0);
                    _graphics.Dispose();
                }
                return _result;
            }
            catch (Exception ex)
            {
                HYK.E(ex, tool, _iconPath, _result, _icon);
                throw;
            }
        }

        /// <summary>
        /// Online only; the ReEstablishingConnection state that counts as available elsewhere does
        /// not count here.
        /// </summary>
        private bool CanViewIoStatus()
        {
            try
            {
                if (this.IsDeviceOnline())
                {
                    return UserManager.IsFeatureAllowed(RuleMatrix.DeviceManageRule.IOPinStatus.ViewIOSatus);
                }
                return false;
            }
            catch (Exception ex)
            {
                HYK.A(ex, this);
                throw;
            }
        }

        private bool CanViewConfiguration()
        {
            try
            {
                if (this.IsDeviceAvailable())
                {
                    return UserManager.IsFeatureAllowed(RuleMatrix.DeviceManageRule.DeviceConfiguration.ViewConfiguration);
                }
                return false;
            }
            catch (Exception ex)
            {
                HYK.A(ex, this);
                throw;
            }
        }

        private bool CanRunLaserDiagnostic()
        {
            try
            {
                if (this.IsDeviceOnline())
                {
                    return UserManager.IsFeatureAllowed(RuleMatrix.DeviceManageRule.LaserDiagnostic);
                }
                return false;
            }
            catch (Exception ex)
            {
                HYK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Applies the same state test as IsDeviceAvailable: the current item's status must be
        /// Online or ReEstablishingConnection.
        /// </summary>
        private bool IsConnectionChangeable()
        {
            bool _result = default(bool);
            DeviceItemViewModel _applicationViewModel = null;
            DeviceStatusSnapshot _deviceStatus = null;
            try
            {
                _result = false;
                _applicationViewModel = _owner.tc();
                if (_applicationViewModel != null)
                {
                    _deviceStatus = _owner.ScanningService.GetDeviceStatusSnapshot(_applicationViewModel.ScanningDevice);
                    // A null snapshot, for example for a device the service has no status for,
                    // gives false.
                    if (_deviceStatus != null && (_deviceStatus.ConnectionStatus == ConnectionStatus.Online || _deviceStatus.ConnectionStatus == ConnectionStatus.ReEstablishingConnection))
                    {
                        _result = true;
                    }
                }
                return _result;
            }
            catch (Exception ex)
            {
                HYK.E(ex, this, _result, _applicationViewModel, _deviceStatus);
                throw;
            }
        }

        /// <summary>
        /// Disconnect needs no more than the available-state check here; the permission check is
        /// added in CanExecuteDisconnect.
        /// </summary>
        private bool CanDisconnectDevice()
        {
            try
            {
                return this.IsDeviceAvailable();
            }
            catch (Exception ex)
            {
                HYK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Gates LoadConfigurationDataCommand on an available device and the sync-configuration
        /// permission.
        /// </summary>
        private bool CanSyncConfigurationData()
        {
            try
            {
                if (this.IsDeviceAvailable())
                {
                    return UserManager.IsFeatureAllowed(RuleMatrix.DeviceManageRule.SyncConfigurationData);
                }
                return false;
            }
            catch (Exception ex)
            {
                HYK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// True only when the current item's device is Online or in Unknown state and scanning is
        /// Stopped; a running scan or a missing snapshot turns it off.
        /// </summary>
        public bool CanExposeDeviceFunctionalities
        {
            get
            {
                bool _result = default(bool);
                DeviceItemViewModel _applicationViewModel = null;
                DeviceStatusSnapshot _deviceStatus = null;
                try
                {
                    _result = false;
                    _applicationViewModel = _owner.tc();
                    if (_applicationViewModel != null)
                    {
                        _deviceStatus = _owner.ScanningService.GetDeviceStatusSnapshot(_applicationViewModel.ScanningDevice);
                        // Unknown counts as usable here, while IsDeviceOnline and
                        // IsDeviceAvailable both reject it.
                        if (_deviceStatus != null && (_deviceStatus.ConnectionStatus == ConnectionStatus.Online || _deviceStatus.ConnectionStatus == ConnectionStatus.Unknown) && _deviceStatus.ScanningStatus == ScanningStatus.Stopped)
                        {
                            _result = true;
                        }
                    }
                    return _result;
                }
                catch (Exception ex)
                {
                    HYK.E(ex, this, _result, _applicationViewModel, _deviceStatus);
                    throw;
                }
            }
        }

        /// <summary>
        /// Raises change notices for both tool properties so menus bound to them rebuild from the
        /// new preferences.
        /// </summary>
        private void OnApplicationPreferenceChanged(object sender, ApplicationPreferenceChangedEventArgs e)
        {
            try
            {
                base.RaisePropertyChanged<List<ExternalTool>>(() => this.ExternalTools);
                base.RaisePropertyChanged<bool>(() => this.IsExternalToolEnabled);
            }
            catch (Exception ex)
            {
                HYK.B(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Status comes from the item returned by _owner.tc(), not from this instance's own
        /// ScanningDevice, so every entry answers for the owner's current item.
        /// </summary>
        public bool IsDeviceOnline()
        {
            bool _result = default(bool);
            DeviceItemViewModel _applicationViewModel = null;
            DeviceStatusSnapshot _deviceStatus = null;
            try
            {
                _result = false;
                // With no current item the method returns false without asking the scanning
                // service.
                _applicationViewModel = _owner.tc();
                if (_applicationViewModel != null)
                {
                    _deviceStatus = _owner.ScanningService.GetDeviceStatusSnapshot(_applicationViewModel.ScanningDevice);
                    if (_deviceStatus != null && _deviceStatus.ConnectionStatus == ConnectionStatus.Online)
                    {
                        _result = true;
                    }
                }
                return _result;
            }
            catch (Exception ex)
            {
                HYK.E(ex, this, _result, _applicationViewModel, _deviceStatus);
                throw;
            }
        }

        /// <summary>
        /// Broader than IsDeviceOnline because ReEstablishingConnection also counts, so commands
        /// stay enabled while a dropped link is being restored.
        /// </summary>
        public bool IsDeviceAvailable()
        {
            bool _result = default(bool);
            DeviceItemViewModel _applicationViewModel = null;
            DeviceStatusSnapshot _deviceStatus = null;
            try
            {
                _result = false;
                _applicationViewModel = _owner.tc();
                if (_applicationViewModel != null)
                {
                    _deviceStatus = _owner.ScanningService.GetDeviceStatusSnapshot(_applicationViewModel.ScanningDevice);
                    if (_deviceStatus != null && (_deviceStatus.ConnectionStatus == ConnectionStatus.Online || _deviceStatus.ConnectionStatus == ConnectionStatus.ReEstablishingConnection))
                    {
                        _result = true;
                    }
                }
                return _result;
            }
            catch (Exception ex)
            {
                HYK.E(ex, this, _result, _applicationViewModel, _deviceStatus);
                throw;
            }
        }

        /// <summary>
        /// Needs three things in order: an available device, a device class equal to one of the two
        /// FVK device types, and the ManageJobs permission.
        /// </summary>
        public bool CanManageJobs()
        {
            bool _result = default(bool);
            DeviceItemViewModel _applicationViewModel = null;
            string _deviceClass = null;
            bool _isSC500 = default(bool);
            bool _isLightningII = default(bool);
            try
            {
                _result = false;
                if (!this.IsDeviceAvailable())
                {
                    _result = false;
                }
                else
                {
                    _applicationViewModel = _owner.tc();
                    // The current item is not null-checked here, relying on IsDeviceAvailable
                    // having just returned true, which requires tc() to return an item.
                    _deviceClass = _owner.ScanningService.GetDeviceClass(_applicationViewModel.ScanningDevice);
                    _isSC500 = string.Compare(FVK.DeviceExplorerDeviceTypeSC500, _deviceClass, StringComparison.Ordinal) == 0;
                    _isLightningII = string.Compare(FVK.DeviceExplorerDeviceTypeLightningII, _deviceClass, StringComparison.Ordinal) == 0;
                    // The non-short-circuit | evaluates both comparisons, and either match is
                    // enough; comparison is ordinal, so case and culture matter.
                    if (_isSC500 | _isLightningII)
                    {
                        _result = true;
                    }
                }
                // The permission is checked only after the device checks pass.
                if (!_result)
                {
                    return false;
                }
                return UserManager.IsFeatureAllowed(RuleMatrix.DeviceManageRule.ManageJobs);
            }
            catch (Exception ex)
            {
                HYK.C(ex, this, _result, _applicationViewModel, _deviceClass, _isLightningII);
                throw;
            }
        }

        /// <summary>
        /// Called from outside when the owner's selection changes, because IsSelected has no stored
        /// value that would raise the notice itself.
        /// </summary>
        public void RaiseIsSelectedChanged()
        {
            try
            {
                base.RaisePropertyChanged<bool>(() => this.IsSelected);
            }
            catch (Exception ex)
            {
                HYK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// This command handler and the others below forward straight to the owner or its scanning
        /// service and hold no state of their own.
        /// </summary>
        private void ManageJobs()
        {
            try
            {
                _owner.ScanningService.I();
            }
            catch (Exception ex)
            {
                HYK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// The can-execute handlers below only wrap the matching Can* check so that DelegateCommand
        /// has a Func&lt;bool&gt; to call.
        /// </summary>
        private bool CanExecuteManageJobs()
        {
            try
            {
                return this.CanManageJobs();
            }
            catch (Exception ex)
            {
                HYK.A(ex, this);
                throw;
            }
        }

        private void ShowIoStatus()
        {
            try
            {
                _owner.ScanningService.J();
            }
            catch (Exception ex)
            {
                HYK.A(ex, this);
                throw;
            }
        }

        private bool CanExecuteIoStatus()
        {
            try
            {
                return this.CanViewIoStatus();
            }
            catch (Exception ex)
            {
                HYK.A(ex, this);
                throw;
            }
        }

        private void ShowDeviceConfiguration()
        {
            try
            {
                _owner.ScanningService.K();
            }
            catch (Exception ex)
            {
                HYK.A(ex, this);
                throw;
            }
        }

        private bool CanExecuteDeviceConfiguration()
        {
            try
            {
                return this.CanViewConfiguration();
            }
            catch (Exception ex)
            {
                HYK.A(ex, this);
                throw;
            }
        }

        private void ShowDeviceInformation()
        {
            try
            {
                _owner.ScanningService.L();
            }
            catch (Exception ex)
            {
                HYK.A(ex, this);
                throw;
            }
        }

        private void RunLaserDiagnostic()
        {
            try
            {
                _owner.th();
            }
            catch (Exception ex)
            {
                HYK.A(ex, this);
                throw;
            }
        }

        private bool CanExecuteLaserDiagnostic()
        {
            try
            {
                return this.CanRunLaserDiagnostic();
            }
            catch (Exception ex)
            {
                HYK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Acts on the service side, with no device argument passed from this entry.
        /// </summary>
        private void Connect()
        {
            try
            {
                _owner.ScanningService.F();
            }
            catch (Exception ex)
            {
                HYK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Needs the Online or ReEstablishingConnection state on the current item and the
        /// ConnectionChange permission.
        /// </summary>
        private bool CanExecuteConnect()
        {
            try
            {
                if (this.IsConnectionChangeable())
                {
                    return UserManager.IsFeatureAllowed(RuleMatrix.DeviceManageRule.ConnectionChange);
                }
                return false;
            }
            catch (Exception ex)
            {
                HYK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Bound to LoadConfigurationDataCommand and gated by CanSyncConfigurationData rather than
        /// CanViewConfiguration.
        /// </summary>
        private void LoadConfigurationData()
        {
            try
            {
                _owner.ScanningService.M();
            }
            catch (Exception ex)
            {
                HYK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Returns false until a device is available, whatever the user's permissions.
        /// </summary>
        private bool CanExecuteLoadConfigurationData()
        {
            try
            {
                return this.CanSyncConfigurationData();
            }
            catch (Exception ex)
            {
                HYK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Like Connect, this calls the service without naming a device.
        /// </summary>
        private void Disconnect()
        {
            try
            {
                _owner.ScanningService.G();
            }
            catch (Exception ex)
            {
                HYK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// The permission is checked only when the device is in a disconnectable state, so a user
        /// lacking ConnectionChange sees the command disabled in every state.
        /// </summary>
        private bool CanExecuteDisconnect()
        {
            try
            {
                if (this.CanDisconnectDevice())
                {
                    return UserManager.IsFeatureAllowed(RuleMatrix.DeviceManageRule.ConnectionChange);
                }
                return false;
            }
            catch (Exception ex)
            {
                HYK.A(ex, this);
                throw;
            }
        }
    }
}
