/*
 * Backs the Marking Area preference page. It keeps the scan field width and length, the two Z
 * margins and the top and bottom surface field sizes in the display unit, and translates them to
 * and from the millimetre-based XFactor, YFactor and margin values held in the application
 * preferences. Values live in the base class property store through GetFromStore and SetToStore.
 * The constructor loads them from the preferences, the Get From Device command can overwrite them
 * from the selected scanner's configuration, and CommitValues writes them back. Four private
 * surface factors are shared state: each accepted base width or length change reruns
 * UpdateSurfaceFields and reports the matching factor to the editing service as KXValue or
 * KYValue.
 */
using System;
using System.Linq;
using ScanMasterDesigner;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;
using Ixtador.Framework;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;

namespace A
{
    /// <summary>
    /// Represents the view model of the "Marking Area" preferences.
    /// </summary>
    internal class MarkingAreaPreferenceEditor : PropertyStoreViewModelBase, IProjectTypePreferenceEditor
    {
        private const int MaxDeviceValue = 65536;
        /// <summary>
        /// Source of the ApplicationPreferenceChanged event this class listens to, and target of
        /// the KXValue and KYValue notifications sent from the base size setters; it must be
        /// assigned before InitializeValues runs, because those setters call it.
        /// </summary>
        private IProjectTypePreferenceEditingService editingService;
        /// <summary>
        /// True only while InitializeValues assigns the first unit, so that the ApplicationUnit
        /// setter skips converting stored lengths that have not been loaded yet.
        /// </summary>
        private bool isLoading = false;
        /// <summary>
        /// Ratios that scale the base field to the top and bottom surface fields: the kx factors
        /// scale width and the ky factors scale length. They start from the saved preferences and
        /// are replaced by ReadValuesFromDevice when the device supplies usable head geometry.
        /// CommitValues saves them again.
        /// </summary>
        private float kxTopSurface;
        private float kyTopSurface;
        private float kxBottomSurface;
        private float kyBottomSurface;
        private IApplicationService applicationServices;
        private DelegateCommand getFromDeviceCommand;
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="MarkingAreaPreferenceEditor"/> class.
        /// </summary>
        /// <param name="applicationServices">services to the application.</param>
        /// <param name="preferenceEditingService">service to editing preference.</param>
        public MarkingAreaPreferenceEditor(IApplicationService applicationServices, IProjectTypePreferenceEditingService preferenceEditingService)
        {
            // Must be set first: both the command's CanExecute and InitializeValues read the
            // preferences and the scanning service through this property.
            this.ApplicationServices = applicationServices;
            // The button's enabled state comes from CanExecuteGetFromDevice, and its action runs
            // the whole device read.
            this.GetFromDeviceCommand = new DelegateCommand(this.ExecuteGetFromDevice, this.CanExecuteGetFromDevice);

            // Stored before InitializeValues, because setting BaseFieldWidth and BaseFieldLength
            // there calls editingService.OnApplicationPreferenceChanged.
            this.editingService = preferenceEditingService;
            this.editingService.ApplicationPreferenceChanged += this.OnApplicationPreferenceChanged;

            // Loads the surface factors, unit, base sizes, margins and warning flag from the
            // preferences; the top and bottom sizes follow through the base size setters.
            this.InitializeValues();
        }
        #endregion
        /// <summary>
        /// Gets or sets the application services.
        /// </summary>
        /// <value>The application services.</value>
        public IApplicationService ApplicationServices
        {
            // Like most members of this class, the accessor is wrapped so that any exception is
            // traced with this instance (and with the incoming value for setters) before being
            // rethrown unchanged.
            get { try { return this.applicationServices; } catch (Exception ex) { TraceLogger.TraceException(ex, this); throw; } }
            set { try { this.applicationServices = value; } catch (Exception ex) { TraceLogger.TraceExceptionWithValues(ex, this, value); throw; } }
        }

        #region Base Field Dimensions
        /// <summary>
        /// Gets or sets the "width" of the total scanning field represented by the scanner.
        /// </summary>
        public float BaseFieldWidth
        {
            get
            {
                try
                {
                    // The lambda identifies the property whose value is read from the base class
                    // property store.
                    return this.GetFromStore<float>(() => this.BaseFieldWidth);
                }
                catch (Exception ex)
                {
                    TraceLogger.TraceException(ex, this);
                    throw;
                }
            }

            set
            {
                try
                {
                    // Side effects run only when SetToStore returns true. The surface sizes are
                    // first recomputed with the factors held at that moment; ReadValuesFromDevice
                    // relies on this and recomputes again after it derives new factors.
                    if (this.SetToStore(() => this.BaseFieldWidth, value))
                    {
                        this.UpdateSurfaceFields();
                        // Reports the X factor that this width would give. The width is converted
                        // from the display unit to millimetres and divided into
                        // kXYfactor_ysf_for_mm, the same formula CommitValues uses, so a larger
                        // width yields a smaller factor. For example, going from 50 mm to 100 mm
                        // halves the reported value.
                        this.editingService.OnApplicationPreferenceChanged("KXValue", (float)ApplicationPreference.kXYfactor_ysf_for_mm / Unit.ConvertToUnits(this.ApplicationUnit, new Unit(UnitType.Millimeter), value));

                    }
                }
                catch (Exception ex)
                {
                    TraceLogger.TraceExceptionWithValues(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the "length" of the total scanning field represented by the scanner.
        /// </summary>
        public float BaseFieldLength
        {
            get
            {
                try
                {
                    return this.GetFromStore<float>(() => this.BaseFieldLength);
                }
                catch (Exception ex)
                {
                    TraceLogger.TraceException(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    // Mirrors BaseFieldWidth for the length: the top and bottom lengths are
                    // recomputed with the ky factors, and the Y factor is reported as KYValue.
                    if (this.SetToStore(() => this.BaseFieldLength, value))
                    {
                        this.UpdateSurfaceFields();
                        this.editingService.OnApplicationPreferenceChanged("KYValue", (float)ApplicationPreference.kXYfactor_ysf_for_mm / Unit.ConvertToUnits(this.ApplicationUnit, new Unit(UnitType.Millimeter), value));
                    }
                }
                catch (Exception ex)
                {
                    TraceLogger.TraceExceptionWithValues(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Gets or sets the "z" value of the work surface in the card.
        /// </summary>
        public float BaseZValue
        {
            get
            {
                try
                {
                    // Returns a fixed preference constant as is; unlike the other dimensions, it
                    // is not converted to ApplicationUnit.
                    return ApplicationPreference.KzSurface_ysf_12mm;
                }
                catch (Exception ex)
                {
                    TraceLogger.TraceException(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the current user may modify the marking area preferences.
        /// </summary>
        public bool IsPropertyEditable
        {
            get
            {
                try
                {
                    // Editing is allowed only when the user manager grants the marking area rule,
                    // which is cast to a Feature for the lookup.
                    return UserManager.IsFeatureAllowed((Feature)RuleMatrix.ApplicationRule.ModifyApplicationPreference.MarkingArea);
                }
                catch (Exception ex)
                {
                    TraceLogger.TraceException(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Updates the field dimensions and margins from the values read from the card.
        /// </summary>
        private void ReadValuesFromDevice()
        {
            // Set to true once the base sizes are applied, and cleared only when the Z factor and
            // both head distances are usable. A true value at the end therefore means the field
            // size was read but the 3D data was not.
            bool hasError = false;
            ScanningDevice device = null;
            DeviceConfigurationData deviceConfig = null;
            float xf = 0, yf = 0;
            float upperMargin = 0, lowerMargin = 0;
            Unit mm = default(Unit);
            Unit application = default(Unit);
            Unit temp = default(Unit);
            float inWorkSurface = 0, inMirrorSurface = 0;
            try
            {
                // When no device is selected, or the device is neither online nor mock online,
                // nothing changes and no message is shown; this is the same test IsDeviceOnline
                // makes.
                device = ApplicationServices.ScanningService.SelectedDevice;
                if (device != null)
                {
                    if (device.ConnectionStatus == ConnectionStatus.Online || device.ConnectionStatus == ConnectionStatus.MockOnline)
                    {
                        deviceConfig = this.ApplicationServices.ScanningService.GetDeviceConfigurationData(device);
                        // Both factors must be positive for the divisions below to give a positive
                        // size; otherwise only the generic error is shown and nothing is changed.
                        if (deviceConfig.XFactor > 0 && deviceConfig.YFactor > 0)
                        {
                            // The 65536-step device range divided by the factor gives the field
                            // size, which the conversion below treats as millimetres; for example,
                            // an XFactor of 1024 gives a 64 mm width.
                            xf = 65536 / deviceConfig.XFactor;
                            yf = 65536 / deviceConfig.YFactor;
                            mm = new Unit(UnitType.Millimeter);
                            application = this.ApplicationUnit;
                            // A fresh Unit of the display unit's type is the conversion target.
                            temp = new Unit(application.UnitType);
                            // Going through the setters recomputes the surface sizes with the
                            // factors currently held and reports KXValue and KYValue.
                            this.BaseFieldWidth = Unit.ConvertToUnits(mm, temp, xf);
                            this.BaseFieldLength = Unit.ConvertToUnits(mm, temp, yf);
                            // From here on the size has been applied; the flag stays set unless
                            // the 3D block below succeeds.
                            hasError = true;
                            if (deviceConfig.ZFactor > 0)
                            {
                                // Each margin is the part of the 65536 range beyond the axis
                                // limit, divided by ZFactor. For example, with ZFactor 512, a
                                // ZAxisMaxValue of 60416 gives (65536 - 60416) / 512 = 10 mm, and
                                // a ZAxisMinValue of 55296 gives 20 mm.
                                upperMargin = (65536 - deviceConfig.ZAxisMaxValue) / deviceConfig.ZFactor;
                                lowerMargin = (65536 - deviceConfig.ZAxisMinValue) / deviceConfig.ZFactor;
                                // The margins are stored even if the head distances later prove
                                // unusable and the 3D error is shown.
                                this.ZPlusMargin = Unit.ConvertToUnits(mm, temp, upperMargin);
                                this.ZMinusMargin = Unit.ConvertToUnits(mm, temp, lowerMargin);

                                // Make sure distance are right, or set current factor
                                inWorkSurface = deviceConfig.HeadParameters.YMirrorToRefSurfaceDistMM + deviceConfig.HeadParameters.RefSurfaceToWorkSurfaceDistMM;
                                // The X path is the Y path lengthened by XToYMirrorDistMM, so the
                                // X factors divide by this longer distance.
                                inMirrorSurface = inWorkSurface + deviceConfig.HeadParameters.XToYMirrorDistMM;
                                // Both distances must be positive, so that the divisions below
                                // neither divide by zero nor flip the sign.
                                if (inMirrorSurface > 0)
                                {
                                    if (inWorkSurface > 0)
                                    {
                                        // Using similar triangle rules, calculate the factor
                                        this.kxTopSurface = (inMirrorSurface - upperMargin) / inMirrorSurface;
                                        // Example: a Y mirror to reference distance of 150, a
                                        // reference to work distance of 50 and an X to Y mirror
                                        // distance of 20 give a work distance of 200 and a mirror
                                        // distance of 220. An upper margin of 10 then gives kxTop
                                        // = 210 / 220 ≈ 0.955 and kyTop = 190 / 200 = 0.95, and a
                                        // lower margin of 20 gives kxBottom ≈ 0.909 and kyBottom =
                                        // 0.9.
                                        this.kxBottomSurface = (inMirrorSurface - lowerMargin) / inMirrorSurface;
                                        this.kyTopSurface = (inWorkSurface - upperMargin) / inWorkSurface;
                                        this.kyBottomSurface = (inWorkSurface - lowerMargin) / inWorkSurface;
                                        // Only this path clears the flag; every other route
                                        // through the Z block leaves the 3D error to be shown.
                                        hasError = false;
                                    }
                                }
                            }

                            // On error, the base size and any margins already set stay in place,
                            // but the surface factors keep their earlier values.
                            if (hasError)
                            {
                                MessageBoxUtil.ShowError(LocalizingResources.ErrMsg_MarkingAreaPreferenceVM_BtnGetFromCard_3Ddata);
                            }
                            else
                            {
                                // Recomputes the top and bottom sizes now that the factors match
                                // the device.
                                this.UpdateSurfaceFields();
                            }
                        }
                        else
                        {
                            // Reached when either XY factor is zero or negative; no value has been
                            // changed at this point.
                            System.Windows.Forms.DialogResult result = MessageBoxUtil.ShowError(LocalizingResources.ErrMsg_MarkingAreaPreferenceVM_BtnGetFromCard);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Traces each intermediate value of the read, then rethrows to the command.
                TraceLogger.TraceExceptionWithValues(ex, this, device, deviceConfig, xf, yf, mm, temp, hasError, application, upperMargin, lowerMargin, inWorkSurface, inMirrorSurface);
                throw;
            }
        }
        #endregion

        #region [Margin Control]
        /// <summary>
        /// Gets or sets the 'Visible Marking Area margin between XZ-Z' distance in millimeter unit.
        /// </summary>
        public float ZPlusMargin
        {
            get
            {
                try
                {
                    return this.GetFromStore<float>(() => this.ZPlusMargin);
                }
                catch (Exception ex)
                {
                    TraceLogger.TraceException(ex, this);
                    throw;
                }
            }

            private set
            {
                try
                {
                    // Private: the margins change only through loading, unit conversion or a
                    // device read, and setting them has no side effects.
                    this.SetToStore(() => this.ZPlusMargin, value);
                }
                catch (Exception ex)
                {
                    TraceLogger.TraceExceptionWithValues(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the 'Visible Marking Area margin between XZ+ and Z' distance in millimeter unit.
        /// </summary>
        public float ZMinusMargin
        {
            get
            {
                try
                {
                    return this.GetFromStore<float>(() => this.ZMinusMargin);
                }
                catch (Exception ex)
                {
                    TraceLogger.TraceException(ex, this);
                    throw;
                }
            }

            private set
            {
                try
                {
                    bool value1 = this.SetToStore(() => this.ZMinusMargin, value);
                }
                catch (Exception ex)
                {
                    TraceLogger.TraceExceptionWithValues(ex, this, value);
                    throw;
                }
            }
        }
        #endregion
        #region Top Field Dimensions
        /// <summary>
        /// Gets the "width" of the total scanning field on the top card represented by the scanner.
        /// </summary>
        public float TopFieldWidth
        {
            get
            {
                try
                {
                    return this.GetFromStore<float>(() => this.TopFieldWidth);
                }
                catch (Exception ex)
                {
                    TraceLogger.TraceException(ex, this);
                    throw;
                }
            }

            // Top and bottom sizes are derived values: their setters are private, and only
            // UpdateSurfaceFields writes them.
            private set
            {
                try
                {
                    bool value1 = this.SetToStore(() => this.TopFieldWidth, value);
                }
                catch (Exception ex)
                {
                    TraceLogger.TraceExceptionWithValues(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Gets the "length" of the total scanning field on the top card represented by the scanner.
        /// </summary>
        public float TopFieldLength
        {
            get
            {
                try
                {
                    return this.GetFromStore<float>(() => this.TopFieldLength);
                }
                catch (Exception ex)
                {
                    TraceLogger.TraceException(ex, this);
                    throw;
                }
            }

            private set
            {
                try
                {
                    bool value1 = this.SetToStore(() => this.TopFieldLength, value);
                }
                catch (Exception ex)
                {
                    TraceLogger.TraceExceptionWithValues(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets the "width" of the total scanning field on the bottom card represented by the scanner.
        /// </summary>
        public float BottomFieldWidth
        {
            get
            {
                try
                {
                    return this.GetFromStore<float>(() => this.BottomFieldWidth);
                }
                catch (Exception ex)
                {
                    TraceLogger.TraceException(ex, this);
                    throw;
                }
            }

            private set
            {
                try
                {
                    bool value1 = this.SetToStore(() => this.BottomFieldWidth, value);
                }
                catch (Exception ex)
                {
                    TraceLogger.TraceExceptionWithValues(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Gets the "length" of the total scanning field on the bottom card represented by the scanner.
        /// </summary>
        public float BottomFieldLength
        {
            get
            {
                try
                {
                    return this.GetFromStore<float>(() => this.BottomFieldLength);
                }
                catch (Exception ex)
                {
                    TraceLogger.TraceException(ex, this);
                    throw;
                }
            }

            private set
            {
                try
                {
                    bool value1 = this.SetToStore(() => this.BottomFieldLength, value);
                }
                catch (Exception ex)
                {
                    TraceLogger.TraceExceptionWithValues(ex, this, value);
                    throw;
                }
            }
        }
        #endregion
        #region Application Unit
        /// <summary>
        /// Gets or sets the measurement unit used to dsiplay the marking area.
        /// </summary>
        public Unit ApplicationUnit
        {
            get
            {
                try
                {
                    // Every length in this class is expressed in this stored unit.
                    return this.GetFromStore<Unit>(() => this.ApplicationUnit);
                }
                catch (Exception ex)
                {
                    TraceLogger.TraceException(ex, this);
                    throw;
                }
            }
            set
            {
                Unit oldValue = default(Unit);
                try
                {
                    // The previous unit is read before the store is updated, so that the stored
                    // lengths can be converted from it.
                    oldValue = this.ApplicationUnit;
                    if (this.SetToStore(() => this.ApplicationUnit, value))
                    {
                        // Skipped during InitializeValues, where nothing has been loaded yet and
                        // the lengths are set afterwards, already in this unit.
                        if (!this.isLoading)
                        {
                            // Converts each stored length from the old unit to the new one. Going
                            // through the base setters also recomputes the surface sizes and
                            // resends KXValue and KYValue, whose millimetre-based values stay the
                            // same. For example, if Unit uses 25.4 mm per inch, a 254 mm width
                            // becomes 10.
                            this.BaseFieldWidth = Unit.ConvertToUnits(oldValue, this.ApplicationUnit, this.BaseFieldWidth);
                            this.BaseFieldLength = Unit.ConvertToUnits(oldValue, this.ApplicationUnit, this.BaseFieldLength);
                            this.ZPlusMargin = Unit.ConvertToUnits(oldValue, this.ApplicationUnit, this.ZPlusMargin);
                            this.ZMinusMargin = Unit.ConvertToUnits(oldValue, this.ApplicationUnit, this.ZMinusMargin);                            


                            // The limits are computed from fixed millimetre values on every read,
                            // so their change notifications must be raised here for bound controls
                            // to show them in the new unit.
                            base.RaisePropertyChanged(() => this.MaximumWidth);
                            base.RaisePropertyChanged(() => this.MaximumLength);
                            base.RaisePropertyChanged(() => this.MaximumZValue);
                            base.RaisePropertyChanged(() => this.MinimumZValue);                           
                        }
                    }
                }
                catch (Exception ex)
                {
                    TraceLogger.TraceExceptionWithValues(ex, this, value, oldValue);
                    throw;
                }
            }
        }
        #endregion
        #region Maximum Values
        /// <summary>
        /// Upper limit for the base width: the fixed millimetre maximum from ApplicationPreference,
        /// converted to the current display unit on every read.
        /// </summary>
        public float MaximumWidth
        {
            get
            {
                try
                {
                    return Unit.ConvertToUnits(new Unit(UnitType.Millimeter), this.ApplicationUnit, ApplicationPreference.xfactor_max_in_mm);
                }
                catch (Exception ex)
                {
                    TraceLogger.TraceException(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// Upper limit for the base length, converted from millimetres on every read.
        /// </summary>
        public float MaximumLength
        {
            get
            {
                try
                {
                    return Unit.ConvertToUnits(new Unit(UnitType.Millimeter), this.ApplicationUnit, ApplicationPreference.yfactor_max_in_mm);
                }
                catch (Exception ex)
                {
                    TraceLogger.TraceException(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// Largest Z value, converted from the fixed millimetre preference on every read.
        /// </summary>
        public float MaximumZValue
        {
            get
            {
                try
                {
                    return Unit.ConvertToUnits(new Unit(UnitType.Millimeter), this.ApplicationUnit, ApplicationPreference.zfactor_max_in_mm);
                }
                catch (Exception ex)
                {
                    TraceLogger.TraceException(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// Smallest Z value, converted from the fixed millimetre preference on every read.
        /// </summary>
        public float MinimumZValue
        {
            get
            {
                try
                {
                    return Unit.ConvertToUnits(new Unit(UnitType.Millimeter), this.ApplicationUnit, ApplicationPreference.zfactor_min_in_mm);
                }
                catch (Exception ex)
                {
                    TraceLogger.TraceException(ex, this);
                    throw;
                }
            }
        }
        #endregion
        #region User Interaction Commands
        /// <summary>
        /// Gets or sets the command used when the 'Get From Device' button is clicked.
        /// </summary>
        public DelegateCommand GetFromDeviceCommand
        {
            get { try { return this.getFromDeviceCommand; } catch (Exception ex) { TraceLogger.TraceException(ex, this); throw; } }
            set { try { this.getFromDeviceCommand = value; } catch (Exception ex) { TraceLogger.TraceExceptionWithValues(ex, this, value); throw; } }
        }
        #endregion
        #region Unit management helpers
        /// <summary>
        /// Gets the unit text.
        /// </summary>
        public string UnitText
        {
            get
            {
                try
                {
                    return this.GetFromStore<string>(() => this.UnitText);
                }
                catch (Exception ex)
                {
                    TraceLogger.TraceException(ex, this);
                    throw;
                }
            }
            // The localized unit label is written only by UpdateUnitText.
            private set
            {
                try
                {
                    bool value1 = this.SetToStore(() => this.UnitText, value);
                }
                catch (Exception ex)
                {
                    TraceLogger.TraceExceptionWithValues(ex, this, value);
                    throw;
                }
            }
        }
        #endregion
        #region ApplicationPreference
        /// <summary>
        /// Gets or sets a value indicating whether to warn when a marking job contains a shape that is outside of the marking field.
        /// </summary>
        public bool WarnWhenShapesOutsideMarkingField
        {
            get
            {
                try
                {
                    // A plain stored flag with no side effects; InitializeValues loads it and
                    // CommitValues saves it.
                    return this.GetFromStore<bool>(() => this.WarnWhenShapesOutsideMarkingField);
                }
                catch (Exception ex)
                {
                    TraceLogger.TraceException(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    bool value1 = this.SetToStore(() => this.WarnWhenShapesOutsideMarkingField, value);
                }
                catch (Exception ex)
                {
                    TraceLogger.TraceExceptionWithValues(ex, this, value);
                    throw;
                }
            }
        }
        #endregion
        #region Methods

        /// <summary>
        /// Fills the view model from the saved preferences. The surface factors are read first,
        /// because the base size setters below call UpdateSurfaceFields, which uses them.
        /// </summary>
        private void InitializeValues()
        {
            float xf = 0, yf = 0;
            Unit mm = default(Unit);
            try
            {
                this.kxTopSurface = this.ApplicationServices.ApplicationPreference.KXTopSurface;
                this.kyTopSurface = this.ApplicationServices.ApplicationPreference.KYTopSurface;
                this.kxBottomSurface = this.ApplicationServices.ApplicationPreference.KXBottomSurface;
                this.kyBottomSurface = this.ApplicationServices.ApplicationPreference.KYBottomSurface;
                // isLoading makes the ApplicationUnit setter skip converting lengths that are
                // still unset.
                this.isLoading = true;
                this.ApplicationUnit = this.ApplicationServices.ApplicationPreference.ApplicationDefaultUnit;
                this.isLoading = false;

                // Inverse of the CommitValues formula: width in mm = kXYfactor_ysf_for_mm /
                // XFactor, so a saved factor yields back the width it was computed from.
                xf = ApplicationPreference.kXYfactor_ysf_for_mm / this.ApplicationServices.ApplicationPreference.XFactor;
                yf = ApplicationPreference.kXYfactor_ysf_for_mm / this.ApplicationServices.ApplicationPreference.YFactor;
                mm = new Unit(UnitType.Millimeter);
                // ApplicationDefaultUnit is the unit just stored in ApplicationUnit. These setters
                // also recompute the surface sizes and send KXValue and KYValue to the editing
                // service.
                this.BaseFieldWidth = Unit.ConvertToUnits(mm, this.ApplicationServices.ApplicationPreference.ApplicationDefaultUnit, xf);
                this.BaseFieldLength = Unit.ConvertToUnits(mm, this.ApplicationServices.ApplicationPreference.ApplicationDefaultUnit, yf);
                this.ZPlusMargin = Unit.ConvertToUnits(mm, this.ApplicationServices.ApplicationPreference.ApplicationDefaultUnit, this.ApplicationServices.ApplicationPreference.ZPlusMarginMM);
                this.ZMinusMargin = Unit.ConvertToUnits(mm, this.ApplicationServices.ApplicationPreference.ApplicationDefaultUnit, this.ApplicationServices.ApplicationPreference.ZMinusMarginMM);
                this.WarnWhenShapesOutsideMarkingField = this.ApplicationServices.ApplicationPreference.WarnWhenShapesOutsideMarkingField;
                // The unit label is refreshed last, since the ApplicationUnit setter does not
                // update it.
                this.UpdateUnitText();
            }
            catch (Exception ex)
            {
                TraceLogger.TraceExceptionWithValues(ex, this, xf, yf, mm);
                throw;
            }
        }

        /// <summary>
        /// Any unit type other than millimetre is labelled as inches.
        /// </summary>
        private void UpdateUnitText()
        {
            Unit unit = default(Unit);
            try
            {
                unit = this.ApplicationUnit;
                if (unit.UnitType == UnitType.Millimeter)
                {
                    this.UnitText = LocalizingResources.GeneralUnitType_mm;
                }
                else
                {
                    this.UnitText = LocalizingResources.GeneralType_inches;
                }
            }
            catch (Exception ex)
            {
                TraceLogger.TraceExceptionWithValues(ex, this, unit);
                throw;
            }
        }
        /// <summary>
        /// Each surface size is the base size times its matching factor; for example, a 100 mm base
        /// width with kxTopSurface 0.95 gives a 95 mm top width. It runs after each accepted base
        /// size change and after a device read derives new factors.
        /// </summary>
        private void UpdateSurfaceFields()
        {
            try
            {
                this.TopFieldWidth = this.BaseFieldWidth * this.kxTopSurface;
                this.TopFieldLength = this.BaseFieldLength * this.kyTopSurface;
                this.BottomFieldWidth = this.BaseFieldWidth * this.kxBottomSurface;
                this.BottomFieldLength = this.BaseFieldLength * this.kyBottomSurface;
            }
            catch (Exception ex)
            {
                TraceLogger.TraceException(ex, this);
                throw;
            }
        }
        /// <summary>
        /// Called when the preference editing service receives a notifiation that the application preference is changed.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event argument.</param>
        private void OnApplicationPreferenceChanged(object sender, ApplicationPreferenceChangedEventArgs e)
        {
            try
            {
                // Only a notification whose property name matches ApplicationPreference.k3,
                // ignoring case, is handled; KXValue, KYValue and any other name are ignored here.
                if (String.Compare(e.ChangedPropertyName, ApplicationPreference.k3, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // The payload must be a Unit, or the cast throws and the exception is traced
                    // and rethrown. Setting the unit converts the stored lengths, and the label is
                    // refreshed afterwards.
                    this.ApplicationUnit = (Unit)e.ChangedProperty;
                    this.UpdateUnitText();
                }
            }
            catch (Exception ex)
            {
                TraceLogger.TraceExceptionWithValues(ex, this, sender, e);
                throw;
            }
        }
        #endregion
        #region GetFromDevice command
        /// <summary>
        /// Method for determining if the selected device is online.
        /// </summary>
        /// <returns>Returns true if the device is online false otherwise </returns>
        private bool IsDeviceOnline()
        {
            // Online and MockOnline both count, so the command is also enabled for a mock device.
            ScanningDevice device = default(ScanningDevice);
            try
            {
                device = this.ApplicationServices.ScanningService.SelectedDevice;
                if (device != null)
                {
                    if (device.ConnectionStatus == ConnectionStatus.Online || device.ConnectionStatus == ConnectionStatus.MockOnline)
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                TraceLogger.TraceExceptionWithValues(ex, this, device);
                throw;
            }
        }

        /// <summary>
        /// Method for getting the values for the base field width and length attributes from the marking card.
        /// </summary>
        private void ExecuteGetFromDevice()
        {
            try
            {
                // Device reading, checks and error messages all happen in ReadValuesFromDevice.
                this.ReadValuesFromDevice();
            }
            catch (Exception ex)
            {
                TraceLogger.TraceException(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Method for determining if 'Get from Device Button' should be enabled.
        /// </summary>
        /// <returns>Returns true if the device is online false otherwise </returns>
        private bool CanExecuteGetFromDevice()
        {
            try
            {
                // The enabled state follows the selected device's connection status;
                // ReadValuesFromDevice repeats the same test before reading.
                return this.IsDeviceOnline();
            }
            catch (Exception ex)
            {
                TraceLogger.TraceException(ex, this);
                throw;
            }
        }

        #endregion
        #region IProjectTypePreferenceEditor
        /// <summary>
        /// Gets the category name.
        /// </summary>
        public string CategoryName
        {
            get
            {
                try
                {
                    // Both names are localized strings that identify this page as the marking area
                    // item in the project category.
                    return LocalizingResources.ApplicationPreferences_Project;
                }
                catch (Exception ex)
                {
                    TraceLogger.TraceException(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets the item name.
        /// </summary>
        public string ItemName
        {
            get
            {
                try
                {
                    return LocalizingResources.ApplicationPreferences_MarkingArea;
                }
                catch (Exception ex)
                {
                    TraceLogger.TraceException(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets the data template.
        /// </summary>
        public System.Windows.DataTemplate Template
        {
            get
            {
                System.Windows.FrameworkElementFactory element = default(System.Windows.FrameworkElementFactory);
                try
                {
                    // A new template is built on each read, with a MarkingAreaPreferenceView as
                    // its root element.
                    System.Windows.DataTemplate template = new System.Windows.DataTemplate();
                    element = new System.Windows.FrameworkElementFactory(typeof(ScanMasterDesigner.ApplicationPreferenceControls.View.MarkingAreaPreferenceView));
                    template.VisualTree = element;
                    return template;
                }
                catch (Exception ex)
                {
                    TraceLogger.TraceExceptionWithValues(ex, this, element);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets the view model.
        /// </summary>
        public object ViewModel
        {
            get
            {
                try
                {
                    // The editor is its own view model, so the view binds directly to these
                    // properties.
                    return this;
                }
                catch (Exception ex)
                {
                    TraceLogger.TraceException(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Called when user confirms the modification of the preference data.
        /// </summary>
        public void CommitValues()
        {
            Unit unit = default(Unit);
            try
            {
                // Converts the displayed values back to millimetres and stores them. XFactor and
                // YFactor use the inverse of the InitializeValues formula; for example, a 64 mm
                // width stores kXYfactor_ysf_for_mm / 64. The four surface factors are saved as
                // held, whether loaded from the preferences or read from a device.
                unit = new Unit(UnitType.Millimeter);
                this.ApplicationServices.ApplicationPreference.XFactor = ApplicationPreference.kXYfactor_ysf_for_mm / Unit.ConvertToUnits(this.ApplicationUnit, unit, this.BaseFieldWidth);
                this.ApplicationServices.ApplicationPreference.YFactor = ApplicationPreference.kXYfactor_ysf_for_mm / Unit.ConvertToUnits(this.ApplicationUnit, unit, this.BaseFieldLength);
                this.ApplicationServices.ApplicationPreference.ZPlusMarginMM = Unit.ConvertToUnits(this.ApplicationUnit, unit, this.ZPlusMargin);
                this.ApplicationServices.ApplicationPreference.ZMinusMarginMM = Unit.ConvertToUnits(this.ApplicationUnit, unit, this.ZMinusMargin);
                this.ApplicationServices.ApplicationPreference.KXTopSurface = this.kxTopSurface;
                this.ApplicationServices.ApplicationPreference.KYTopSurface = this.kyTopSurface;
                this.ApplicationServices.ApplicationPreference.KXBottomSurface = this.kxBottomSurface;
                this.ApplicationServices.ApplicationPreference.KYBottomSurface = this.kyBottomSurface;
                this.ApplicationServices.ApplicationPreference.WarnWhenShapesOutsideMarkingField = this.WarnWhenShapesOutsideMarkingField;
            }
            catch (Exception ex)
            {
                TraceLogger.TraceExceptionWithValues(ex, this, unit);
                throw;
            }
        }

        /// <summary>
        /// Called when user confirms the modification of the preference data to determine if the data is valid.
        /// </summary>
        public bool ValidateValues()
        {
            try
            {
                // No check is made, so every commit is accepted as valid.
                return true;
            }
            catch (Exception ex)
            {
                TraceLogger.TraceException(ex, this);
                throw;
            }
        }


        #endregion
    }
}
