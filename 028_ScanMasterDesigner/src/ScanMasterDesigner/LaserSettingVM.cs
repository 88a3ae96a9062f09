/*
 * Backs one laser entry in the laser settings editor as a WPF view model that exposes a
 * LaserSettings object's limits, defaults and display flags as bindable properties. Most edits are
 * written straight into LaserSettings.Config and many are mirrored into the property store. The
 * waveform-to-frequency map becomes the PulseWaveformValues list, and three routines keep the
 * pulse waveform, the selected list item and the modulation frequency consistent: one snaps a
 * frequency to the nearest mapped entry, one derives the frequency from a chosen waveform, and one
 * re-applies the selection after CW, display or map changes. Pulse width and period are computed
 * from frequency and duty cycle, and power can be coupled to duty cycle. Min/max inputs pass
 * through validation delegates that reject a minimum not below its maximum, and the laser name is
 * checked for a valid, unused file name before it is taken.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using Ixtador.Forms.Wpf.Controls;
using ScanMaster.Data.Laser;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Laser;
using System;
using System.Globalization;
using Ixtador.Framework;
namespace ScanMasterDesigner
{
    public partial class LaserSettingVM : PropertyStoreViewModelBase
    {
        /// <summary>
        /// Backing field for LaserSettings; every Config-based property reads through it, so it
        /// must be non-null before any of them is read.
        /// </summary>
        private LaserSettings _laserSettings;
        /// <summary>
        /// Fixed at construction; when true, setting ModulationFrequency also snaps the pulse
        /// waveform selection to the nearest mapped frequency.
        /// </summary>
        private bool _isReverseMappingFromFrequencyToWaveformEnabled;

        /// <summary>
        /// markingFieldBaseWidth scales the radial error limit: a width of 100 gives a
        /// MaxMaximumRadialError of 25.
        /// </summary>
        public LaserSettingVM(float markingFieldBaseWidth, bool isReverseMappingFromFrequencyToWaveformEnabled)
        {
            // Created before LaserSettings is assigned because that setter clears and refills this
            // collection; swapping the two lines would dereference null.
            PulseWaveformValues = new ObservableCollection<WaveformMappingData>();
            // Assigning through the property, not the field, builds the waveform list from the new
            // settings' map and then snaps the waveform to the default modulation frequency. No
            // item is selected yet at this point, so the first mapped entry becomes the selection
            // before the snap runs.
            LaserSettings = new LaserSettings();
            // These limits are held in the property store rather than in LaserSettings, and the
            // constructor seeds them here.
            MaxJumpOrMarkSpeed = 50000.0f;
            MaxWobbleThickness = 1.0f;
            MaxMaximumRadialError = markingFieldBaseWidth * 0.25f;
            // Set after LaserSettings, so the constructor's own frequency snap runs whatever this
            // flag holds.
            _isReverseMappingFromFrequencyToWaveformEnabled = isReverseMappingFromFrequencyToWaveformEnabled;

            // Commands
            EditWaveformToFrequencyMappingCommand = new DelegateCommand(OnEditPulseWaveformMappingAction,
                CanExecuteEditPulseWaveformMappingAction);
        }

        #region Properties

        /// <summary>
        /// Parent list view model; LaserName, EnableHelpInfo and ShowHelpInfo dereference it, so it
        /// must be assigned before those run.
        /// </summary>
        public LaserSettingsViewModel LaserSettingsViewModel { get; set; }

        private ObservableCollection<WaveformMappingData> _pulseWaveformValues;
        /// <summary>
        /// Rebuilt in place by InitializePulseWaveformMapping rather than replaced; each item pairs
        /// a waveform index with its mapped frequency.
        /// </summary>
        public ObservableCollection<WaveformMappingData> PulseWaveformValues
        {
            get { return _pulseWaveformValues; }
            // Assigning a new collection raises no change notification here; the constructor
            // assigns it before the object can be bound.
            private set
            {
                try
                {
                    _pulseWaveformValues = value;
                }
                catch (Exception ex)
                {
                    DebugLogger.Instance().LogException(ex, this);
                    throw;
                }
            }
        }


        /// <summary>
        /// Selected waveform list item; may be null, and the three waveform-sync routines below
        /// reconcile it with PulseWaveformDefault.
        /// </summary>
        private WaveformMappingData _selectedWaveformMappingData;


        #region Saved settings, so used PropertyStoreViewModelBase

        public LaserSettings LaserSettings
        {
            get
            {
                try
                {
                    return _laserSettings;
                }
                catch (Exception ex)
                {
                    DebugLogger.Instance().LogException(ex, this);
                    throw;
                }
            }
            // Replacing the settings rebuilds the waveform list and re-snaps the waveform to the
            // new default frequency, whether or not reverse mapping is enabled.
            set
            {
                try
                {
                    _laserSettings = value;
                    RaisePropertyChanged(() => LaserSettings);

                    // The previous selection is still in the field here;
                    // InitializePulseWaveformMapping uses it only to decide whether to look up
                    // PulseWaveformDefault or fall back to the first entry.
                    InitializePulseWaveformMapping(PulseWaveformValues);
                    UpdateUIOnModulationFrequencyValueChanged((float)LaserSettings.Config.Default.ModulationFrequencyDefault);
                }
                catch (Exception ex)
                {
                    DebugLogger.Instance().LogException(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// The getter reads the model; the setter writes both model and store, then re-applies the
        /// waveform selection, which also raises this property's change.
        /// </summary>
        public bool IsPulseWaveformVisible
        {
            get { return this.LaserSettings.Config.Display.PulseWaveformVisibility; }
            set
            {
                try
                {
                    this.LaserSettings.Config.Display.PulseWaveformVisibility = value;
                    SetToStore(() => IsPulseWaveformVisible, value);
                    UpdatePulseWaveformMappingValueOnApplyTheLaserSettings(true);
                }
                catch (Exception ex)
                {
                    DebugLogger.Instance().LogException(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Display flags follow one pattern: the model holds the value the getter reads, the store
        /// receives a copy, and a change notification follows.
        /// </summary>
        public bool IsMaxRadialErrorAndBreakAngleVisible
        {
            get { return this.LaserSettings.Config.Display.ShowMaxRadialErrorAndBreakAngle; }
            set
            {
                try
                {
                    this.LaserSettings.Config.Display.ShowMaxRadialErrorAndBreakAngle = value;
                    SetToStore(() => IsMaxRadialErrorAndBreakAngleVisible, value);
                    RaisePropertyChanged(() => IsMaxRadialErrorAndBreakAngleVisible);
                }
                catch (Exception ex)
                {
                    DebugLogger.Instance().LogException(ex, this, value);
                    throw;
                }
            }
        }

        public bool IsVelocityCompensationVisible
        {
            get { return this.LaserSettings.Config.Display.ShowVelocityCompensation; }
            set
            {
                try
                {
                    this.LaserSettings.Config.Display.ShowVelocityCompensation = value;
                    SetToStore(() => IsVelocityCompensationVisible, value);
                    RaisePropertyChanged(() => IsVelocityCompensationVisible);
                }
                catch (Exception ex)
                {
                    DebugLogger.Instance().LogException(ex, this, value);
                    throw;
                }
            }
        }

        public bool IsTraditionalModeControlsVisible
        {
            get { return this.LaserSettings.Config.Display.TraditionalModeControlsVisibility; }
            set
            {
                try
                {
                    this.LaserSettings.Config.Display.TraditionalModeControlsVisibility = value;
                    var changed = SetToStore(() => IsTraditionalModeControlsVisible, value);
                    RaisePropertyChanged(() => IsTraditionalModeControlsVisible);
                }
                catch (Exception ex)
                {
                    DebugLogger.Instance().LogException(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// The getter reads the model; the store copy written by the setter is not read back here.
        /// </summary>
        public float ModulationFrequency
        {
            get
            {
                return (float)this.LaserSettings.Config.Default.ModulationFrequencyDefault;
            }
            set
            {
                SetToStore(() => ModulationFrequency, value);
                // The snap receives the value just written to the model. It picks the mapped
                // waveform nearest that frequency but leaves the frequency as entered, so the two
                // can differ.
                this.LaserSettings.Config.Default.ModulationFrequencyDefault = value;
                if (this._isReverseMappingFromFrequencyToWaveformEnabled)
                {
                    UpdateUIOnModulationFrequencyValueChanged((float)this.LaserSettings.Config.Default.ModulationFrequencyDefault);
                }
            }
        }

        /// <summary>
        /// While CW mode is checked the getter returns null so a bound selector shows nothing; the
        /// field keeps its value underneath.
        /// </summary>
        public WaveformMappingData PulseWaveformMappingData
        {
            get
            {
                return (this.CWModeChecked ? null : _selectedWaveformMappingData);
            }
            set
            {
                // A null value clears the selection without touching the model's waveform or
                // frequency.
                WaveformMappingData newValue = null;
                int waveform = 0;
                try
                {
                    newValue = value;
                    if (newValue != null)
                    {
                        waveform = newValue.Waveform;
                        // Writes the item's waveform and its derived frequency to the model,
                        // provided the waveform passes the range check in onPulseWaveformChanged.
                        UpdateUIOnPulseWaveformValueChanged(waveform);
                    }

                    _selectedWaveformMappingData = newValue;
                    // Frequency and waveform may have changed in the model above, so every binding
                    // that depends on them is refreshed.
                    RaisePropertyChanged(() => ModulationFrequency);
                    RaisePropertyChanged(() => PulseWaveformMappingData);
                    RaisePropertyChanged(() => PulseWaveform);
                    RaisePropertyChanged(() => CWModeChecked);
                }
                catch (Exception ex)
                {
                    DebugLogger.Instance().LogException(ex, this, value, newValue, waveform);
                    throw;
                }
            }
        }


        /// <summary>
        /// Display text for the CW waveform: the CW constant as a decimal string while CW mode is
        /// checked, otherwise an empty string.
        /// </summary>
        public string CWModePulseWaveform
        {
            get
            {
                int waveform = 0;
                if (this.CWModeChecked)
                {
                    waveform = CONTINUOUS_WAVE_MODE_PULSE_WAVEFORM;
                }
                else
                {
                    return string.Empty;
                }
                return waveform.ToString();
            }
        }

        /// <summary>
        /// Reads the model default. The setter ignores null and routes other values through the
        /// range check, which writes waveform and derived frequency when accepted; a rejected value
        /// leaves the model unchanged.
        /// </summary>
        public int? PulseWaveform
        {
            get { return this.LaserSettings.Config.Default.PulseWaveformDefault; }
            set
            {
                try
                {
                    if (value.HasValue)
                    {
                        UpdateUIOnPulseWaveformValueChanged(value.Value);
                    }

                }
                catch (Exception ex)
                {
                    DebugLogger.Instance().LogException(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Toggling CW mode re-applies the selection when the pulse waveform is visible: checked
        /// forces the CW waveform and its frequency, unchecked restores the selected map entry's
        /// waveform without recomputing the frequency.
        /// </summary>
        public bool CWModeChecked
        {

            get
            {
                return this.LaserSettings.Config.Default.CWModeDefault;
            }
            set
            {
                try
                {
                    SetToStore(() => CWModeChecked, value);
                    this.LaserSettings.Config.Default.CWModeDefault = value;
                    UpdatePulseWaveformMappingValueOnApplyTheLaserSettings(true);
                }
                catch (Exception ex)
                {
                    DebugLogger.Instance().LogException(ex, this, value);
                    throw;
                }
            }
        }


        /// <summary>
        /// Disabled only while the CW option is both shown and checked; when CW is not shown the
        /// selector stays enabled whatever CWModeChecked holds.
        /// </summary>
        public bool IsPulseWaveformEnable
        {
            get
            {
                if (this.IsCWModeVisible)
                {
                    return this.CWModeChecked == false;
                }

                return true;
            }
        }

        /// <summary>
        /// Speed limit kept in the property store rather than in LaserSettings; the constructor
        /// seeds it with 50000.
        /// </summary>
        public float MaxJumpOrMarkSpeed
        {
            get
            {
                return GetFromStore(() => MaxJumpOrMarkSpeed);
            }
            set
            {
                try
                {
                    SetToStore(() => MaxJumpOrMarkSpeed, value);
                }
                catch (Exception ex)
                {
                    DebugLogger.Instance().LogException(ex, this, value);
                    throw;
                }
            }
        }

        public float MaxWobbleThickness
        {
            get
            {
                return GetFromStore(() => MaxWobbleThickness);
            }
            set
            {
                try
                {
                    SetToStore(() => MaxWobbleThickness, value);
                }
                catch (Exception ex)
                {
                    DebugLogger.Instance().LogException(ex, this, value);
                    throw;
                }
            }
        }

        public float MaxMaximumRadialError
        {
            get
            {
                return GetFromStore(() => MaxMaximumRadialError);
            }
            set
            {
                try
                {
                    SetToStore(() => MaxMaximumRadialError, value);
                }
                catch (Exception ex)
                {
                    DebugLogger.Instance().LogException(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// The setter accepts a name only if it is a valid file name and the parent reports it as
        /// not taken; otherwise a warning is shown and the getter keeps returning the previous
        /// name.
        /// </summary>
        public string LaserName
        {
            set
            {
                MessageBoxOptions messageBoxOptions = 0;
                string error = string.Empty;
                try
                {
                    // Right-to-left UI cultures get right-aligned, RTL-reading message boxes; 0
                    // means default options.
                    messageBoxOptions = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? (MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading) : 0;
                    error = string.Empty;
                    if (UserTextInputValidator.IsValidFileName(value, out error))
                    {
                        // On success the model name, the store and the parent's UI are updated, in
                        // that order.
                        if (this.LaserSettingsViewModel.LaserNameAlreadyTaken(value) == false)
                        {
                            LaserSettings.Laser.Name = value;
                            SetToStore(() => LaserName, value);
                            this.LaserSettingsViewModel.RefreshUI();
                        }
                        else
                        {
                            MessageBox.Show(LocalizingResources.LaserSettings_LaserNameAlreadyUsed,
                                ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning,
                                MessageBoxDefaultButton.Button1, messageBoxOptions);
                        }
                    }
                    else
                    {
                        var dialogResult = MessageBox.Show(error,
                            ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning,
                            MessageBoxDefaultButton.Button1, messageBoxOptions);
                    }
                }
                catch (Exception ex)
                {
                    DebugLogger.Instance().LogException(ex, this, value, messageBoxOptions, error);
                    throw;
                }

            }

            get
            {
                return GetFromStore(() => LaserName);
            }
        }


        /// <summary>
        /// Range of waveform indices offered to the UI, 0 to 127 inclusive, while
        /// onPulseWaveformChanged accepts 0 to 126 plus the CW constant.
        /// </summary>
        public int MaxPulseWaveform
        {
            get
            {
                return 127;
            }
        }

        public int MinPulseWaveform
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// A frequency limit also moves the pulse period limits, since PulsePeriodMin is the period
        /// of FrequencyMax and PulsePeriodMax that of FrequencyMin. The ordering check lives in the
        /// validation handlers and FrequencyMinMaxError, not in this setter.
        /// </summary>
        public float FrequencyMax
        {
            get { return LaserSettings.Config.MinMax.FrequencyMax; }
            set
            {
                try
                {
                    LaserSettings.Config.MinMax.FrequencyMax = value;

                    RaisePropertyChanged(() => FrequencyMax);
                    RaisePropertyChanged(() => FrequencyMinMaxError);
                    RaisePropertyChanged(() => PulsePeriodMin);
                    RaisePropertyChanged(() => PulsePeriodMax);
                }
                catch (Exception ex)
                {
                    DebugLogger.Instance().LogException(ex, this, value);
                    throw;
                }
            }
        }


        public float FrequencyMin
        {
            get { return LaserSettings.Config.MinMax.FrequencyMin; }
            set
            {
                try
                {
                    LaserSettings.Config.MinMax.FrequencyMin = value;
                    RaisePropertyChanged(() => FrequencyMin);
                    RaisePropertyChanged(() => FrequencyMinMaxError);
                    RaisePropertyChanged(() => PulsePeriodMin);
                    RaisePropertyChanged(() => PulsePeriodMax);
                }
                catch (Exception ex)
                {
                    DebugLogger.Instance().LogException(ex, this, value);
                    throw;
                }
            }
        }


        /// <summary>
        /// Non-empty only when min exceeds max; equal limits give no message here, while the
        /// validation handlers reject equality.
        /// </summary>
        public string FrequencyMinMaxError
        {
            get
            {
                if (FrequencyMin > FrequencyMax)
                {
                    return LocalizingResources.Tools_General_CenterMinToMax;
                }

                return string.Empty;
            }
        }


        /// <summary>
        /// Power limits have no derived values, so only the error text is refreshed along with
        /// them.
        /// </summary>
        public float PowerMax
        {
            get { return LaserSettings.Config.MinMax.PowerMax; }
            set
            {
                try
                {
                    LaserSettings.Config.MinMax.PowerMax = value;

                    RaisePropertyChanged(() => PowerMax);
                    RaisePropertyChanged(() => PowerMinMaxError);
                }
                catch (Exception ex)
                {
                    DebugLogger.Instance().LogException(ex, this, value);
                    throw;
                }
            }
        }


        public float PowerMin
        {
            get { return LaserSettings.Config.MinMax.PowerMin; }
            set
            {
                try
                {
                    LaserSettings.Config.MinMax.PowerMin = value;

                    RaisePropertyChanged(() => PowerMin);
                    RaisePropertyChanged(() => PowerMinMaxError);
                }
                catch (Exception ex)
                {
                    DebugLogger.Instance().LogException(ex, this, value);
                    throw;
                }
            }
        }


        public string PowerMinMaxError
        {
            get
            {
                if (PowerMin > PowerMax)
                {
                    return LocalizingResources.Tools_General_CenterMinToMax;
                }

                return string.Empty;
            }
        }


        /// <summary>
        /// Duty cycle limits feed the pulse width limits: PulseWidthMin is PulsePeriod times
        /// DutyCycleMin over 100.
        /// </summary>
        public float DutyCycleMin
        {
            get { return LaserSettings.Config.MinMax.DutyCycleMin; }
            set
            {
                try
                {
                    LaserSettings.Config.MinMax.DutyCycleMin = value;

                    RaisePropertyChanged(() => DutyCycleMin);
                    RaisePropertyChanged(() => DutyCycleMinMaxError);
                    RaisePropertyChanged(() => PulseWidthMin);
                }
                catch (Exception ex)
                {
                    DebugLogger.Instance().LogException(ex, this, value);
                    throw;
                }
            }
        }


        public float DutyCycleMax
        {
            get { return LaserSettings.Config.MinMax.DutyCycleMax; }
            set
            {
                try
                {
                    LaserSettings.Config.MinMax.DutyCycleMax = value;

                    RaisePropertyChanged(() => DutyCycleMax);
                    RaisePropertyChanged(() => DutyCycleMinMaxError);
                    RaisePropertyChanged(() => PulseWidthMax);
                }
                catch (Exception ex)
                {
                    DebugLogger.Instance().LogException(ex, this, value);
                    throw;
                }
            }
        }

        public string DutyCycleMinMaxError
        {
            get
            {

                if (DutyCycleMin > DutyCycleMax)
                {
                    return LocalizingResources.Tools_General_CenterMinToMax;
                }

                return string.Empty;
            }
        }

        #endregion

        #region UI Display Only Properties that doesn't use PropertyStoreViewModelBase

        // this should come before IsPulseWaveformVisible setter
        public bool IsCWModeVisible
        {
            get
            {
                return LaserSettings.Config.Display.CWModeVisibility;
            }
            // Writes model and store, then re-applies the waveform selection, since showing or
            // hiding CW can switch between the CW waveform and a map entry.
            set
            {
                try
                {
                    LaserSettings.Config.Display.CWModeVisibility = value;
                    SetToStore(() => IsCWModeVisible, value);
                    RaisePropertyChanged(() => IsCWModeVisible);
                    UpdatePulseWaveformMappingValueOnApplyTheLaserSettings(true);
                }
                catch (Exception ex)
                {
                    DebugLogger.Instance().LogException(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Chooses between duty cycle and pulse width entry; the two pulse values are raised first,
        /// and RefreshUI then raises them again together with the visibility flags and limits.
        /// </summary>
        public bool IsShowModulationAsFrequency
        {
            get
            {
                return this.LaserSettings.Config.Display.ShowAsFrequencyAndDutyCycle;
            }
            set
            {
                try
                {
                    this.LaserSettings.Config.Display.ShowAsFrequencyAndDutyCycle = value;
                    var changed = SetToStore(() => IsShowModulationAsFrequency, value);
                    RaisePropertyChanged(() => PulsePeriod);
                    RaisePropertyChanged(() => PulseWidth); // this later ensures everything is up to date
                    RefreshUI();
                }
                catch (Exception ex)
                {
                    DebugLogger.Instance().LogException(ex, this, value);
                    throw;
                }
            }
        }


        #endregion

        #region BindingValidationCommand
        /// <summary>
        /// Duty cycle and pulse width are exclusive. Both hide while the waveform selector is shown
        /// and enabled; otherwise duty cycle shows when IsShowModulationAsFrequency is false and
        /// pulse width when it is true.
        /// </summary>
        public bool IsDutyCycleVisible
        {
            get
            {
                if (IsPulseWaveformVisible && IsPulseWaveformEnable)
                {
                    return false;
                }

                return !IsShowModulationAsFrequency;
            }
        }

        public bool IsPulseWidthVisible
        {
            get
            {
                if (IsPulseWaveformVisible && IsPulseWaveformEnable)
                {
                    return false;
                }

                return IsShowModulationAsFrequency;
            }
        }

        /// <summary>
        /// Each getter returns a new delegate to the matching handler; the input control invokes it
        /// with the entered value, and the handler sets IsValid and Error to reject it.
        /// </summary>
        public Action<InputValidationArgs<float>> CustomFrequencyMinValidationCommand
        {
            get { return new Action<InputValidationArgs<float>>(OnValidateFrequencyMinValueAction); }
        }
        public Action<InputValidationArgs<float>> CustomFrequencyMaxValidationCommand
        {
            get { return new Action<InputValidationArgs<float>>(OnValidateFrequencyMaxValueAction); }
        }

        public Action<InputValidationArgs<float>> CustomPowerMinValidationCommand
        {
            get { return new Action<InputValidationArgs<float>>(OnValidatePowerMinValueAction); }
        }
        public Action<InputValidationArgs<float>> CustomPowerMaxValidationCommand
        {
            get { return new Action<InputValidationArgs<float>>(OnValidatePowerMaxValueAction); }
        }

        public Action<InputValidationArgs<float>> CustomDutyCycleMinValidationCommand
        {
            get { return new Action<InputValidationArgs<float>>(OnValidateDutyCycleMinValueAction); }
        }
        public Action<InputValidationArgs<float>> CustomDutyCycleMaxValidationCommand
        {
            get { return new Action<InputValidationArgs<float>>(OnValidateDutyCycleMaxValueAction); }
        }
        #endregion
        #endregion

        #region Xtreme/Mini Specific Properties


        /// <summary>
        /// Setting the duty cycle mirrors it into power while power depends on duty cycle, so duty
        /// 40 makes power 40. Pulse width is raised too because it is derived from duty and
        /// frequency.
        /// </summary>
        public float DutyCycle
        {
            get
            {
                return (float)LaserSettings.Config.Default.DutyCycleDefault;
            }
            set
            {
                try
                {
                    this.LaserSettings.Config.Default.DutyCycleDefault = value;
                    if (LaserSettings.Config.PowerDependsOnDutyCycle)
                    {
                        this.LaserSettings.Config.Default.PowerDefault = value;
                    }

                    RaisePropertyChanged(() => Power);
                    RaisePropertyChanged(() => PulseWidth);
                }
                catch (Exception ex)
                {
                    DebugLogger.Instance().LogException(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Pulse width is derived, not stored: setting it recomputes the duty cycle from the
        /// current frequency.
        /// </summary>
        public float PulseWidth
        {
            get
            {
                return GetPulseWidth();
            }
            set
            {
                try
                {
                    UpdateDutyCycle(value);

                    RaisePropertyChanged(() => DutyCycle);
                    RaisePropertyChanged(() => Power);
                }
                catch (Exception ex)
                {
                    DebugLogger.Instance().LogException(ex, this, value);
                    throw;
                }
            }
        }


        /// <summary>
        /// Pulse period is derived from frequency; setting it replaces the modulation frequency
        /// with its reciprocal and does not re-snap the pulse waveform.
        /// </summary>
        public float PulsePeriod
        {
            get
            {
                return GetPulsePeriod();
            }
            set
            {
                try
                {
                    UpdateModulationFrequency(value);

                    RaisePropertyChanged(() => ModulationFrequency);
                    RaisePropertyChanged(() => PulseWidthMax);
                    RaisePropertyChanged(() => PulseWidthMin);
                }
                catch (Exception ex)
                {
                    DebugLogger.Instance().LogException(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Shortest period is the period of the highest frequency: FrequencyMax 50 gives 0.02, and
        /// a max of 1 or less gives 0.
        /// </summary>
        public float PulsePeriodMin
        {
            get
            {
                return PeriodInMicroSeconds(LaserSettings.Config.MinMax.FrequencyMax);
            }
        }

        /// <summary>
        /// PeriodInMicroSeconds returns 0 for a minimum frequency of 1 or less, and the fallback
        /// then yields about 2.9e-39, a positive value rather than zero.
        /// </summary>
        public float PulsePeriodMax
        {
            get
            {
                var periodInMicroSeconds = PeriodInMicroSeconds(LaserSettings.Config.MinMax.FrequencyMin);
                if (periodInMicroSeconds == 0)
                {
                    return PeriodInMicroSeconds(VeryBigNumber);
                }
                else
                {
                    return periodInMicroSeconds;
                }
            }
        }

        /// <summary>
        /// Example: PulsePeriod 0.05 with DutyCycleMax 80 gives 0.04.
        /// </summary>
        public float PulseWidthMax
        {
            get
            {
                return PulsePeriod * LaserSettings.Config.MinMax.DutyCycleMax / 100;
            }
        }

        public float PulseWidthMin
        {
            get
            {
                return PulsePeriod * LaserSettings.Config.MinMax.DutyCycleMin / 100;
            }
        }

        /// <summary>
        /// Turning the link on copies the power default into the duty cycle, so power wins; turning
        /// it off leaves both values as they are.
        /// </summary>
        public bool IsPowerDependsOnDutyCycle
        {
            get
            {
                return LaserSettings.Config.PowerDependsOnDutyCycle;
            }
            set
            {
                try
                {
                    LaserSettings.Config.PowerDependsOnDutyCycle = value;

                    if (LaserSettings.Config.PowerDependsOnDutyCycle)
                    {
                        this.LaserSettings.Config.Default.DutyCycleDefault = this.LaserSettings.Config.Default.PowerDefault;
                    }

                    RaisePropertyChanged(() => DutyCycle);
                    RaisePropertyChanged(() => PulseWidth);
                }
                catch (Exception ex)
                {
                    DebugLogger.Instance().LogException(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// While linked, power and duty cycle stay equal, because setting either one writes both.
        /// </summary>
        public float Power
        {
            get
            {
                return (float)LaserSettings.Config.Default.PowerDefault;
            }
            set
            {
                try
                {
                    this.LaserSettings.Config.Default.PowerDefault = value;
                    if (LaserSettings.Config.PowerDependsOnDutyCycle)
                    {
                        this.LaserSettings.Config.Default.DutyCycleDefault = value;
                    }

                    RaisePropertyChanged(() => DutyCycle);
                    RaisePropertyChanged(() => PulseWidth);
                }
                catch (Exception ex)
                {
                    DebugLogger.Instance().LogException(ex, this, value);
                    throw;
                }
            }
        }


        #endregion

        #region Commands

        /// <summary>
        /// Created in the constructor with CanExecuteEditPulseWaveformMappingAction, so editing is
        /// available only while the pulse waveform is visible.
        /// </summary>
        public DelegateCommand EditWaveformToFrequencyMappingCommand { get; set; }


        #region Methods

        // return if the waveform needs to update the UI
        private  bool onPulseWaveformChanged(int waveform)
        {
            // Accepted values are the CW constant and 0 through 126. For example, 126 passes,
            // while 127 and negatives fail unless they equal the CW constant.
            var ret = false;
            if (waveform == CONTINUOUS_WAVE_MODE_PULSE_WAVEFORM || waveform == MinPulseWaveform ||
                (waveform > MinPulseWaveform && waveform < VERY_BIG_WAVEFORM_VALUE))
            {
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Equal to MaxPulseWaveform; used as the exclusive upper bound in onPulseWaveformChanged
        /// and as the waveform written when no map entry can be selected.
        /// </summary>
        private const int VERY_BIG_WAVEFORM_VALUE = 127;

        // The continuous wave mode's pulse waveform, as the laser panel sets it.
        private const int CONTINUOUS_WAVE_MODE_PULSE_WAVEFORM = LaserPropertyUtil.ContinuousWavePulseWaveform;

        // A pulse period is the inverse of its frequency, as the laser property page's limits take
        // it; frequencies at or below 1 give no period.
        private const float THE_MINIMUM_MODULATION_FREQUENCY = 1.0f;

        /// <summary>
        /// Percent scale for duty cycle: duty = width / period × 100.
        /// </summary>
        private const float HUNDRED_PERCENT = 100.0f;

        // With no minimum frequency, the longest pulse period is the period of this frequency.
        private const float VeryBigNumber = float.MaxValue;

        /// <summary>
        /// Caption and message of the information box that ShowHelpInfo shows.
        /// </summary>
        private const string HELP_INFO_CAPTION = "Laser type in use";

        private const string HELP_INFO_MESSAGE = "An open project uses this laser type.";

        /// <summary>
        /// Example: frequency 20 gives period 0.05, so a width of 0.01 sets duty to 20. Unlike
        /// PeriodInMicroSeconds there is no cutoff at frequency 1 here, so the period is the plain
        /// reciprocal.
        /// </summary>
        private void UpdateDutyCycle(float pulseWidth)
        {
            var modulationFrequency = LaserSettings.Config.Default.ModulationFrequencyDefault;
            var pulsePeriod = THE_MINIMUM_MODULATION_FREQUENCY / modulationFrequency;
            LaserSettings.Config.Default.DutyCycleDefault = pulseWidth / pulsePeriod * HUNDRED_PERCENT;
            // Power follows duty while linked, the same as in the DutyCycle setter.
            if (this.LaserSettings.Config.PowerDependsOnDutyCycle)
            {
                this.LaserSettings.Config.Default.PowerDefault = this.LaserSettings.Config.Default.DutyCycleDefault;
            }
        }

        /// <summary>
        /// Reads frequency and duty from the model and delegates to the two-argument overload.
        /// </summary>
        private float GetPulseWidth()
        {
            return GetPulseWidth((float)LaserSettings.Config.Default.ModulationFrequencyDefault,
                (float)LaserSettings.Config.Default.DutyCycleDefault);
        }

        /// <summary>
        /// Frequency becomes the reciprocal of the period: a period of 0.05 gives 20.
        /// </summary>
        private void UpdateModulationFrequency(float pulsePeriod)//in micro seconds
        {
            LaserSettings.Config.Default.ModulationFrequencyDefault = THE_MINIMUM_MODULATION_FREQUENCY / pulsePeriod;
        }

        private float GetPulsePeriod()
        {
            return PeriodInMicroSeconds((float)LaserSettings.Config.Default.ModulationFrequencyDefault);
        }

        /// <summary>
        /// Example: frequency 20 and duty 25 give period 0.05 and width 0.0125; any frequency of 1
        /// or less gives width 0.
        /// </summary>
        private float GetPulseWidth(float modulationFrequency, float dutyCycle)
        {
            var pulsePeriod = PeriodInMicroSeconds(modulationFrequency);
            return (dutyCycle * pulsePeriod) / HUNDRED_PERCENT;
        }

        /// <summary>
        /// Reciprocal of the frequency, but 0 for frequencies at or below 1, including 0 and
        /// negatives, so no division by zero occurs; PulsePeriodMax treats 0 as missing.
        /// </summary>
        private float PeriodInMicroSeconds(float frequency)
        {
            var periodInMicroSeconds = 0.0f;
            if (frequency > THE_MINIMUM_MODULATION_FREQUENCY)
            {
                periodInMicroSeconds = THE_MINIMUM_MODULATION_FREQUENCY / frequency;
            }

            return periodInMicroSeconds;
        }


        /// <summary>
        /// Opens the map editor modally on the current map. Only a true dialog result copies the
        /// edited list into a new List, rebuilds the items and re-applies the selection; cancel or
        /// close skips all three.
        /// </summary>
        private void UpdatePulseWaveformMapping()
        {
            PulseWaveformMappingEditorVM viewModel = new PulseWaveformMappingEditorVM(LaserSettings.Config.WaveformToFrequencyMap);
            var view = new PulseWaveformMappingEditorView(viewModel);

            bool? dialogResult = WindowHelper.ShowDialog(view);
            if (dialogResult == true)
            {
                LaserSettings.Config.WaveformToFrequencyMap = new List<float?>(viewModel.WaveformToFrequencyMapList);
                InitializePulseWaveformMapping(PulseWaveformValues);
                UpdatePulseWaveformMappingValueOnApplyTheLaserSettings(true);
            }
        }

        /// <summary>
        /// Index i of the map is the waveform number, and null entries are skipped: a map of [null,
        /// 10, null, 30] yields items (1, 10) and (3, 30).
        /// </summary>
        private void InitializePulseWaveformMapping(ObservableCollection<WaveformMappingData> pulseWaveformValues)
        {
            var currentMapping = this._selectedWaveformMappingData;

            pulseWaveformValues.Clear();

            var waveformToFrequencyMap = LaserSettings.Config.WaveformToFrequencyMap;
            for (int i = 0; i < waveformToFrequencyMap.Count; i++)
            {
                var frequency = waveformToFrequencyMap[i];
                if (frequency.HasValue)
                {
                    pulseWaveformValues.Add(new WaveformMappingData(i, frequency.Value, this));
                }
            }

            // 1st item is the selected one
            if (pulseWaveformValues.Count > 0)
            {
                // If a selection existed before the rebuild, the entry whose waveform equals the
                // model's PulseWaveformDefault replaces the first entry; without one the first
                // entry stays. When the map yields no items, the selection field is left
                // unchanged.
                this._selectedWaveformMappingData = pulseWaveformValues[0];

                if (currentMapping != null)
                {
                    // Searches the property rather than the parameter; both callers pass
                    // PulseWaveformValues, so they are the same collection.
                    var matchedWaveformMappingData = PulseWaveformValues.FirstOrDefault(WaveformMatchesDefaultWaveform);
                    if (matchedWaveformMappingData != null)
                    {
                        this._selectedWaveformMappingData = matchedWaveformMappingData;
                    }
                }
            }

            // Raised after the rebuild so the selector, the waveform and the frequency all re-read
            // the new state.
            RaisePropertyChanged(() => PulseWaveformValues);
            RaisePropertyChanged(() => PulseWaveformMappingData);
            RaisePropertyChanged(() => PulseWaveform);
            RaisePropertyChanged(() => ModulationFrequency);
        }


        #region Commands

        /// <summary>
        /// Body of EditWaveformToFrequencyMappingCommand.
        /// </summary>
        private void OnEditPulseWaveformMappingAction()
        {
            UpdatePulseWaveformMapping();
        }

        #endregion

        #endregion

        #region Help info command
        /// <summary>
        /// Returns a new command on every read.
        /// </summary>
        public DelegateCommand HelpInfoCommand
        {
            get { return new DelegateCommand(OnHelpInfoAction); }
        }

        /// <summary>
        /// True when this entry's current name is among the parent's laser setting names in use.
        /// </summary>
        public bool EnableHelpInfo
        {
            get
            {
                return this.LaserSettingsViewModel.UsedLaserSettingNames.Contains(LaserName);
            }
        }
        #endregion

        /// <summary>
        /// Re-raises the display flags and every derived pulse value and limit so the whole pulse
        /// section refreshes at once; no data is changed.
        /// </summary>
        public void RefreshUI()
        {
            RaisePropertyChanged(() => IsShowModulationAsFrequency);
            RaisePropertyChanged(() => IsDutyCycleVisible);
            RaisePropertyChanged(() => IsPulseWidthVisible);
            RaisePropertyChanged(() => IsCWModeVisible);
            RaisePropertyChanged(() => DutyCycle);
            RaisePropertyChanged(() => PulsePeriod);
            RaisePropertyChanged(() => PulseWidth);
            RaisePropertyChanged(() => PulsePeriodMin);
            RaisePropertyChanged(() => PulsePeriodMax);
            RaisePropertyChanged(() => PulseWidthMin);
            RaisePropertyChanged(() => PulseWidthMax);
        }



        #endregion


        #region Validation


        /// <summary>
        /// Each of these handlers forwards to its Update...FromUIInputValue method, then logs and
        /// rethrows any exception.
        /// </summary>
        private void OnValidateFrequencyMinValueAction(InputValidationArgs<float> obj)
        {
            try
            {
                UpdateFrequencyMinFromUIInputValue(obj);
            }
            catch (Exception ex)
            {
                DebugLogger.Instance().LogException(ex, this, obj);
                throw;
            }
        }

        private void OnValidateFrequencyMaxValueAction(InputValidationArgs<float> obj)
        {
            try
            {
                UpdateFrequencyMaxFromUIInputValue(obj);
            }
            catch (Exception ex)
            {
                DebugLogger.Instance().LogException(ex, this, obj);
                throw;
            }
        }

        private void OnValidatePowerMinValueAction(InputValidationArgs<float> obj)
        {
            try
            {
                UpdatePowerMinFromUIInputValue(obj);
            }
            catch (Exception ex)
            {
                DebugLogger.Instance().LogException(ex, this, obj);
                throw;
            }
        }

        private void OnValidatePowerMaxValueAction(InputValidationArgs<float> obj)
        {
            try
            {
                UpdatePowerMaxFromUIInputValue(obj);
            }
            catch (Exception ex)
            {
                DebugLogger.Instance().LogException(ex, this, obj);
                throw;
            }
        }

        private void OnValidateDutyCycleMinValueAction(InputValidationArgs<float> obj)
        {
            try
            {
                UpdateDutyCycleMinFromUIInputValue(obj);
            }
            catch (Exception ex)
            {
                DebugLogger.Instance().LogException(ex, this, obj);
                throw;
            }
        }

        private void OnValidateDutyCycleMaxValueAction(InputValidationArgs<float> obj)
        {
            try
            {
                UpdateDutyCycleMaxFromUIInputValue(obj);
            }
            catch (Exception ex)
            {
                DebugLogger.Instance().LogException(ex, this, obj);
                throw;
            }
        }

        /// <summary>
        /// Empty input is ignored. A minimum at or above the current maximum is rejected with a
        /// message and not applied: with FrequencyMax 100, entering 100 fails, while 99 is stored
        /// through FrequencyMin, which also raises the period limits.
        /// </summary>
        private void UpdateFrequencyMinFromUIInputValue(InputValidationArgs<float> obj)
        {
            if (obj.Value.HasValue)
            {
                if (obj.Value.Value >= FrequencyMax)
                {
                    obj.IsValid = false;
                    obj.Error = LocalizingResources.ErrorMsg_FrequencyMin;
                    return;
                }

                FrequencyMin = obj.Value.Value;
            }
        }

        /// <summary>
        /// Mirror of the minimum check: a maximum must be strictly above the current minimum to be
        /// stored.
        /// </summary>
        private void UpdateFrequencyMaxFromUIInputValue(InputValidationArgs<float> obj)
        {
            if (obj.Value.HasValue)
            {
                if (obj.Value.Value <= FrequencyMin)
                {
                    obj.IsValid = false;
                    obj.Error = LocalizingResources.ErrorMsg_FrequencyMax;
                    return;
                }

                FrequencyMax = obj.Value.Value;
            }
        }

        /// <summary>
        /// Same strict ordering rule as for the frequency limits, applied to power.
        /// </summary>
        private void UpdatePowerMinFromUIInputValue(InputValidationArgs<float> obj)
        {
            if (obj.Value.HasValue)
            {
                if (obj.Value.Value >= PowerMax)
                {
                    obj.IsValid = false;
                    obj.Error = LocalizingResources.ErrorMsg_PowerMin;
                    return;
                }

                PowerMin = obj.Value.Value;
            }
        }

        private void UpdatePowerMaxFromUIInputValue(InputValidationArgs<float> obj)
        {
            if (obj.Value.HasValue)
            {
                if (obj.Value.Value <= PowerMin)
                {
                    obj.IsValid = false;
                    obj.Error = LocalizingResources.ErrorMsg_PowerMax;
                    return;
                }

                PowerMax = obj.Value.Value;
            }
        }

        /// <summary>
        /// Same rule for duty cycle; a stored value also refreshes the matching pulse width limit
        /// through the property setter.
        /// </summary>
        private void UpdateDutyCycleMinFromUIInputValue(InputValidationArgs<float> obj)
        {
            if (obj.Value.HasValue)
            {
                if (obj.Value.Value >= DutyCycleMax)
                {
                    obj.IsValid = false;
                    obj.Error = LocalizingResources.ErrorMsg_DutyCyleMin;
                    return;
                }

                DutyCycleMin = obj.Value.Value;
            }
        }

        private void UpdateDutyCycleMaxFromUIInputValue(InputValidationArgs<float> obj)
        {
            if (obj.Value.HasValue)
            {
                if (obj.Value.Value <= DutyCycleMin)
                {
                    obj.IsValid = false;
                    obj.Error = LocalizingResources.ErrorMsg_DutyCyleMax;
                    return;
                }

                DutyCycleMax = obj.Value.Value;
            }
        }

        /// <summary>
        /// Re-applies the waveform selection after settings, CW state, display flags or the map
        /// change. Nothing is written unless the pulse waveform is visible, but the change
        /// notifications at the end are raised either way.
        /// </summary>
        private void UpdatePulseWaveformMappingValueOnApplyTheLaserSettings(bool prepareToUpdateModulationFrequency)
        {
            var hardwareWaveform = LaserSettings.Config.Default.PulseWaveformDefault;
            var ret = prepareToUpdateModulationFrequency;

            if (IsPulseWaveformVisible)
            {
                // CW shown and checked: the CW waveform is written and the frequency is recomputed
                // from it.
                if (IsCWModeVisible && this.CWModeChecked)
                {
                    ret = true;
                    hardwareWaveform = CONTINUOUS_WAVE_MODE_PULSE_WAVEFORM;
                }
                else
                {
                    // Otherwise the frequency is left alone and the waveform comes from the
                    // selection, falling back to 127 when no entry can be selected.
                    ret = false;
                    hardwareWaveform = VERY_BIG_WAVEFORM_VALUE;
                    if (_selectedWaveformMappingData != null)
                    {
                        // Matching by waveform number lets a selection from an earlier list find
                        // its counterpart after a rebuild; with no counterpart the selection is
                        // cleared and the 127 fallback stays.
                        var matchedWaveformMappingData = PulseWaveformValues.FirstOrDefault(WaveformMatchesSelectedWaveform);
                        if (matchedWaveformMappingData != null)
                        {
                            this._selectedWaveformMappingData = matchedWaveformMappingData;
                            hardwareWaveform = this._selectedWaveformMappingData.Waveform;
                        }
                        else
                        {
                            this._selectedWaveformMappingData = null;
                        }
                    }
                    else if (PulseWaveformValues.Count > 0)
                    {
                        // With no selection the first list entry is taken; an empty list leaves
                        // the selection null.
                        this._selectedWaveformMappingData = PulseWaveformValues[0];
                    }

                    if (this._selectedWaveformMappingData != null)
                    {
                        hardwareWaveform = this._selectedWaveformMappingData.Waveform;
                    }
                }

                this.LaserSettings.Config.Default.PulseWaveformDefault = hardwareWaveform;
                if (ret)
                {
                    // Only in the CW case does the frequency follow the waveform, through
                    // LaserPropertyUtil.
                    this.LaserSettings.Config.Default.ModulationFrequencyDefault = LaserPropertyUtil.GetModulationFrequencyFromPulseWaveform(hardwareWaveform, this.LaserSettings);
                }
            }

            RaisePropertyChanged(() => CWModeChecked);
            RaisePropertyChanged(() => PulseWaveformMappingData);
            RaisePropertyChanged(() => PulseWaveform);
            RaisePropertyChanged(() => CWModePulseWaveform);
            RaisePropertyChanged(() => IsPulseWaveformVisible);
            RaisePropertyChanged(() => IsPulseWaveformEnable);
            RaisePropertyChanged(() => ModulationFrequency);
            RaisePropertyChanged(() => IsDutyCycleVisible);
            RaisePropertyChanged(() => IsPulseWidthVisible);
        }


        /// <summary>
        /// This method takes modulation frequency as input, updates current pulse waveform and modulation frequency related control's UI
        /// </summary>
        /// <param name="frequency">modulation frequency</param>
        private void UpdateUIOnModulationFrequencyValueChanged(float frequency)
        {
            // No need to update mapping table, but need to update the matched waveform value, since it is used to update UI
            // Set [_selectedWaveformMappingData] is the KEY which used to update the UI
            // Set [waveform] is the KEY which is used to update hardware setting

            int waveform = this.LaserSettings.Config.Default.PulseWaveformDefault;
            // When the pulse waveform is hidden nothing is written, but the notifications below
            // still fire.
            if (IsPulseWaveformVisible)
            {
                if (IsCWModeVisible && this.CWModeChecked)
                {
                    // In CW mode the CW waveform is written and the frequency is left as passed.
                    waveform = CONTINUOUS_WAVE_MODE_PULSE_WAVEFORM;
                }
                else if (PulseWaveformValues.Count > 0)
                {
                    // The mapped frequencies are copied and sorted ascending so the neighbours of
                    // the target can be found with linear scans.
                    var freqs = new List<float>();
                    foreach (var waveformMapping in PulseWaveformValues)
                    {
                        freqs.Add(waveformMapping.Frequency);
                    }
                    freqs.Sort();

                    if (freqs.Count > 0)
                    {
                        // find min and max frequency bounds neighboring frequency variable value
                        var rightShiftedFreq = freqs[0];
                        int firstFreqIndex;
                        // rightShiftedFreq ends as the largest mapped frequency not above the
                        // target, or the smallest one if all lie above it.
                        for (firstFreqIndex = 1; firstFreqIndex < freqs.Count; firstFreqIndex++)
                        {
                            var freq = freqs[firstFreqIndex];
                            if (freq <= frequency)
                            {
                                rightShiftedFreq = freq;
                            }
                            else
                            {
                                break;
                            }
                        }

                        var leftShiftedFreq = freqs[freqs.Count - 1];
                        int lastFreqIndex;
                        // leftShiftedFreq ends as the smallest mapped frequency not below the
                        // target, or the largest one if all lie below it.
                        for (lastFreqIndex = freqs.Count - 2; lastFreqIndex >= 0; lastFreqIndex -= 1)
                        {
                            var freq = freqs[lastFreqIndex];
                            if (freq >= frequency)
                            {
                                leftShiftedFreq = freq;
                            }
                            else
                            {
                                break;
                            }
                        }

                        // find a closer bound to the frequency variable value
                        var leftShift = frequency - rightShiftedFreq;
                        var rightShift = leftShiftedFreq - frequency;
                        var closerFreqPos = rightShiftedFreq;
                        // The nearer neighbour wins, and a tie goes to rightShiftedFreq. With
                        // frequencies 10, 20 and 40, a target of 27 gives distances 7 and 13, so
                        // 20; a target of 35 gives 15 and 5, so 40; a target of 5 finds 10 on both
                        // sides.
                        if (rightShift < leftShift)
                        {
                            closerFreqPos = leftShiftedFreq;
                        }

                        // Looks up the item whose frequency equals the chosen neighbour; with
                        // duplicate frequencies the first in list order, lowest waveform first,
                        // wins.
                        var waveformMap = PulseWaveformValues.FirstOrDefault(m => m.Frequency == closerFreqPos);
                        if (waveformMap != null)
                        {
                            waveform = waveformMap.Waveform;
                            this._selectedWaveformMappingData = waveformMap;
                        }
                        else
                        {
                            this._selectedWaveformMappingData = null;
                        }
                    }

                }

                // Only the waveform is written here; ModulationFrequencyDefault keeps its value.
                this.LaserSettings.Config.Default.PulseWaveformDefault = waveform;
            }

            RaisePropertyChanged(() => CWModeChecked);
            RaisePropertyChanged(() => PulseWaveformMappingData);
            RaisePropertyChanged(() => PulseWaveform);
            RaisePropertyChanged(() => CWModePulseWaveform);
            RaisePropertyChanged(() => IsPulseWaveformVisible);
            RaisePropertyChanged(() => IsPulseWaveformEnable);
            RaisePropertyChanged(() => ModulationFrequency);
            RaisePropertyChanged(() => IsDutyCycleVisible);
            RaisePropertyChanged(() => IsPulseWidthVisible);
        }


        /// <summary>
        /// This method takes Pulse Waveform as input, updates model with corresponding modulation frequency using pulse waveform mapping table
        /// </summary>
        /// <param name="waveform"></param>
        private void UpdateUIOnPulseWaveformValueChanged(int waveform)
        {
            // No need to update mapping table, but need to update the frequency, since it is used at firmware level
            // Set [waveform] is the KEY which used to update the UI
            if (this.onPulseWaveformChanged(waveform))
            {
                // Writes the waveform and the frequency LaserPropertyUtil derives from it for
                // these settings; a rejected waveform changes nothing and raises nothing.
                this.LaserSettings.Config.Default.PulseWaveformDefault = waveform;
                this.LaserSettings.Config.Default.ModulationFrequencyDefault = LaserPropertyUtil.GetModulationFrequencyFromPulseWaveform(waveform, this.LaserSettings);
                RaisePropertyChanged(() => ModulationFrequency);
            }
        }

        /// <summary>
        /// Predicate comparing by waveform number, not by reference; it dereferences the selection,
        /// so callers check that for null first.
        /// </summary>
        bool WaveformMatchesSelectedWaveform(WaveformMappingData waveformMapping)
        {
            try
            {
                return waveformMapping.Waveform == this._selectedWaveformMappingData.Waveform;
            }
            catch (Exception ex)
            {
                DebugLogger.Instance().LogException(ex, this, waveformMapping);
                throw;
            }
        }
        /// <summary>
        /// Predicate matching a list item to the model's current default waveform.
        /// </summary>
        bool WaveformMatchesDefaultWaveform(WaveformMappingData waveformMapping)
        {
            try
            {
                return waveformMapping.Waveform == LaserSettings.Config.Default.PulseWaveformDefault;
            }
            catch (Exception ex)
            {
                DebugLogger.Instance().LogException(ex, this, waveformMapping);
                throw;
            }
        }

        /// <summary>
        /// Makes this entry the parent's selected item before showing the information box.
        /// </summary>
        private void ShowHelpInfo()
        {
            this.LaserSettingsViewModel.SelectedLaserSettingsVM = this;
            RaisePropertyChanged(() => LaserSettingsViewModel.SelectedLaserSettingsVM);
            MessageBoxUtil.ShowInfo(HELP_INFO_MESSAGE, HELP_INFO_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Logs and rethrows anything ShowHelpInfo throws.
        /// </summary>
        private void OnHelpInfoAction()
        {
            try
            {
                ShowHelpInfo();
            }
            catch (Exception ex)
            {
                DebugLogger.Instance().LogException(ex, this);
                throw;
            }


        }

        /// <summary>
        /// Availability of the edit command follows IsPulseWaveformVisible.
        /// </summary>
        private bool CanExecuteEditPulseWaveformMappingAction()
        {
            try
            {
                return IsPulseWaveformVisible;
            }
            catch (Exception ex)
            {
                DebugLogger.Instance().LogException(ex, this);
                throw;
            }
        }
        #endregion


    }

}
