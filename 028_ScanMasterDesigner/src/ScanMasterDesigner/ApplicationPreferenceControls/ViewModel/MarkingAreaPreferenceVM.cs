/*
 * Backs the marking-area preference page. It loads the scan field size, the Z margins and four
 * surface scale coefficients from the application preferences and shows them in the current
 * working unit. CommitValues writes them back as millimetres and factors. Most values live in the
 * base class's property store, while the coefficients live in private fields and reach the
 * preferences only in CommitValues. Setting a base field size recomputes the top and bottom sizes
 * and passes a factor to the editing service, and a unit change from that service converts every
 * stored length. A device command can refill sizes, margins and coefficients from the selected
 * scanning device's configuration.
 */
using System;
using System.Linq;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMasterDesigner.ApplicationPreferenceControls.ViewModel
{
    /// <summary>
    /// Implements the view model for marking area property editor.
    /// </summary>
    internal class MarkingAreaPreferenceVM : PropertyStoreViewModelBase, IProjectTypePreferenceEditor
    {
        #region Fields
        /// <summary>
        /// The maximum Z value.
        /// </summary>
        private const int MaxZValue = 65536;

        /// <summary>
        /// Receives the factor notifications from the base-size setters and is the source of the
        /// ApplicationPreferenceChanged event handled below. It must be assigned before
        /// SetValuesFromConfig runs, because that method goes through those setters.
        /// </summary>
        private IProjectTypePreferenceEditingService preferenceEditingService;
        /// <summary>
        /// True only while SetValuesFromConfig sets the unit, so the ApplicationUnit setter skips
        /// converting lengths that have not been loaded yet.
        /// </summary>
        private bool _isSettingValue;
        /// <summary>
        /// Surface coefficients that CalculateTopAndBottomFieldSizes multiplies with the base
        /// sizes. They are loaded from the preferences, may be recomputed from a device, and are
        /// written back only by CommitValues.
        /// </summary>
        private float _kXTop;
        private float _kYTop;
        private float _kXBottom;
        private float _kYBottom;
        private IApplicationService applicationServices;
        private DelegateCommand getFromDeviceCommand;

        #endregion
        /// <summary>
        /// Initializes a new instance of the <see cref="MarkingAreaPreferenceVM"/> class.
        /// </summary>
        /// <param name="applicationServices">The application services manager object.</param>
        /// <param name="preferenceEditingService">The preference editing service.</param>
        public MarkingAreaPreferenceVM(IApplicationService applicationServices,  IProjectTypePreferenceEditingService preferenceEditingService)

        {
            // Assigned first because SetValuesFromConfig reads every preference through this
            // service.
            ApplicationServices = applicationServices;
            // Whether the command can run depends on the selected device's connection status,
            // checked by the handler passed here.
            GetFromDeviceCommand = new DelegateCommand(GetFromDeviceCommandExecutedHandler, CanGetFromDeviceExecutedHandler);

            this.preferenceEditingService = preferenceEditingService;
            // The handler acts only on a change named ApplicationDefaultUnit.
            this.preferenceEditingService.ApplicationPreferenceChanged +=this.ApplicationPreferenceChanged;
            // Runs last, after both services are set, because the setters it calls use them.
            SetValuesFromConfig();
        }

        #region Public Methods Implementation



        #region Public Properties

        /// <summary>
        /// Gets or sets the application services manager object.
        /// </summary>
        public IApplicationService ApplicationServices
        {
            get
            {
                return this.applicationServices;
            }
            set
            {
                this.applicationServices = value;
            }
        }

        /// <summary>
        /// Gets or sets the base field width of the scanner.
        /// </summary>
        public float BaseFieldWidth
        {
            get
            {
                return GetFromStore(() => BaseFieldWidth);
            }
            set
            {
                // When SetToStore returns false the setter stops, so neither the derived field
                // sizes nor the notification are produced.
                if (!SetToStore(() => BaseFieldWidth, value))
                    return;

                CalculateTopAndBottomFieldSizes();
                // The value is converted from the working unit to millimetres and sent as 655360
                // divided by it. For 200 mm the event carries 3276.8, the inverse of the formula
                // in SetValuesFromConfig.
                this.preferenceEditingService.OnApplicationPreferenceChanged("BaseFieldWidth", 655360 / Unit.ConvertToUnits(this.ApplicationUnit, new Unit(UnitType.Millimeters), value));
            }
        }

        /// <summary>
        /// Gets or sets the base field length of the scanner.
        /// </summary>
        public float BaseFieldLength
        {
            get
            {
                return GetFromStore(() => BaseFieldLength);
            }
            set
            {
                if (!SetToStore(() => BaseFieldLength, value))
                    return;

                CalculateTopAndBottomFieldSizes();
                // Same conversion as for the width, on the Y side: 160 mm gives 4096.
                this.preferenceEditingService.OnApplicationPreferenceChanged("BaseFieldLength", 655360 / Unit.ConvertToUnits(this.ApplicationUnit, new Unit(UnitType.Millimeters), value));
            }
        }

        /// <summary>
        /// Gets the base z value of the scanner.
        /// </summary>
        public float BaseZValue
        {
            get
            {
                // Returns the fixed constant without converting it to the working unit, unlike
                // MaximumZValue.
                return MaxZValue;
            }
        }
        public bool IsPropertyEditable
        {
            get
            {
                // Decided by the current user's permission for the marking-area preference rule,
                // checked again on every read.
                return UserManager.IsFeatureAllowed(ApplicationRule.ModifyApplicationPreference.MarkingArea);
            }
        }

        /// <summary>
        /// Gets the z+ margin of the scanner.
        /// </summary>
        public float ZPlusMargin
        {
            get
            {
                return GetFromStore(() => ZPlusMargin);
            }
            private set
            {
                // Private setter: changed only by loading preferences, by a unit change or by
                // reading from a device, and it recomputes nothing.
                SetToStore(() => ZPlusMargin, value);
            }
        }

        /// <summary>
        /// Gets the z- margin of the scanner.
        /// </summary>
        public float ZMinusMargin
        {
            get
            {
                return GetFromStore(() => ZMinusMargin);
            }
            private set
            {
                SetToStore(() => ZMinusMargin, value);
            }
        }

        /// <summary>
        /// Gets the width of the top field of the scanner.
        /// </summary>
        public float TopFieldWidth
        {
            get
            {
                return GetFromStore(() => TopFieldWidth);
            }
            private set
            {
                // Top and bottom sizes are written only by CalculateTopAndBottomFieldSizes.
                SetToStore(() => TopFieldWidth, value);

            }
        }

        /// <summary>
        /// Gets the length of the top field of the scanner.
        /// </summary>
        public float TopFieldLength
        {
            get
            {
                return GetFromStore(() => TopFieldLength);
            }
            private set
            {
                SetToStore(() => TopFieldLength, value);
            }
        }

        /// <summary>
        /// Gets the width of the bottom field of the scanner.
        /// </summary>
        public float BottomFieldWidth
        {
            get
            {
                return GetFromStore(() => BottomFieldWidth);
            }
            private set
            {
                SetToStore(() => BottomFieldWidth, value);
            }
        }

        /// <summary>
        /// Gets the length of the bottom field of the scanner.
        /// </summary>
        public float BottomFieldLength
        {
            get
            {
                return GetFromStore(() => BottomFieldLength);
            }
            private set
            {
                SetToStore(() => BottomFieldLength, value);
            }
        }

        /// <summary>
        /// Gets or sets the working unit of the application.
        /// </summary>
        public Unit ApplicationUnit
        {
            get
            {
                return GetFromStore(() => ApplicationUnit);
            }
            set
            {
                Unit oldUnit = default(Unit);

                // Captured before storing the new unit so that existing lengths can be converted
                // from the old unit to the new one.
                oldUnit = this.ApplicationUnit;

                if (!SetToStore(() => ApplicationUnit, value)) return;

                // Skipped while loading configuration, where the lengths are then set directly in
                // the new unit. The base sizes go through their public setters, so top and bottom
                // sizes are recomputed and the editing service is notified. The margins use
                // private setters and trigger nothing further.
                if (!_isSettingValue)
                {
                    BaseFieldWidth = Unit.ConvertToUnits(oldUnit, this.ApplicationUnit, BaseFieldWidth);
                    BaseFieldLength = Unit.ConvertToUnits(oldUnit, this.ApplicationUnit, BaseFieldLength);
                    ZPlusMargin = Unit.ConvertToUnits(oldUnit, this.ApplicationUnit, ZPlusMargin);
                    ZMinusMargin = Unit.ConvertToUnits(oldUnit, this.ApplicationUnit, ZMinusMargin);

                    // These limits depend only on the unit, so bindings are told explicitly that
                    // they changed.
                    RaisePropertyChanged(() => MaximumWidth);
                    RaisePropertyChanged(() => MaximumLength);
                    RaisePropertyChanged(() => MaximumZValue);
                    RaisePropertyChanged(() => MinimumZValue);
                }
            }
        }

        /// <summary>
        /// Gets the maximum width.
        /// </summary>
        public float MaximumWidth
        {
            get
            {
                // A fixed millimetre limit converted into the working unit on each read.
                return Unit.ConvertToUnits(new Unit(UnitType.Millimeters), this.ApplicationUnit, 640000000);
            }
        }

        /// <summary>
        /// Gets the maximum length.
        /// </summary>
        public float MaximumLength
        {
            get
            {
                return Unit.ConvertToUnits(new Unit(UnitType.Millimeters), this.ApplicationUnit, 640000000);
            }
        }

        /// <summary>
        /// Gets the maximum Z value.
        /// </summary>
        public float MaximumZValue
        {
            get
            {
                return Unit.ConvertToUnits(new Unit(UnitType.Millimeters), this.ApplicationUnit, 65536);
            }
        }

        /// <summary>
        /// Gets the minimum Z value.
        /// </summary>
        public float MinimumZValue
        {
            get
            {
                // Mirrors MaximumZValue with the sign flipped.
                return Unit.ConvertToUnits(new Unit(UnitType.Millimeters), this.ApplicationUnit, -65536);
            }
        }

        /// <summary>
        /// Gets or sets the GetFromDeviceCommand.
        /// </summary>
        public DelegateCommand GetFromDeviceCommand
        {
            get
            {
                return this.getFromDeviceCommand;
            }
            set
            {
                this.getFromDeviceCommand = value;
            }
        }

        /// <summary>
        /// Gets the unit text.
        /// </summary>
        public string UnitText
        {
         get
            {
                return GetFromStore(() => UnitText);
            }
            private set
            {
                // Set only by UpdateUnitText.
                SetToStore(() => UnitText, value);
            }
        }

        public bool WarnWhenShapesOutsideMarkingField
        { 
            get
            {
                return GetFromStore(() => WarnWhenShapesOutsideMarkingField);

            }
            set
            {
                SetToStore(() => WarnWhenShapesOutsideMarkingField, value);

            }
        }

        #endregion

        #region Private Methods


 

        /// <summary>
        /// Sets the properties from the application preferences.
        /// </summary>
        private void SetValuesFromConfig()
        {
            float baseFieldWidthMM = default(float);
            float baseFieldLengthMM = default(float);
            Unit unitMM = default(Unit);

            // The coefficients are loaded before any base size is set, because the base-size
            // setters call CalculateTopAndBottomFieldSizes, which reads them.
            this._kXTop = this.applicationServices.ApplicationPreference.KXTopSurface;
            this._kYTop = this.applicationServices.ApplicationPreference.KYTopSurface;
            this._kXBottom = this.applicationServices.ApplicationPreference.KXBottomSurface;
            this._kYBottom = this.applicationServices.ApplicationPreference.KYBottomSurface;

            // The flag keeps the unit setter from converting store values that are still empty or
            // stale.
            this._isSettingValue = true;
            this.ApplicationUnit = this.applicationServices.ApplicationPreference.ApplicationDefaultUnit;
            this._isSettingValue = false;
            const int aM = 655360;

            // Stored factors are turned into millimetre sizes as 655360 divided by the factor, so
            // an XFactor of 3276.8 gives 200 mm.
            baseFieldWidthMM = aM / this.applicationServices.ApplicationPreference.XFactor;
            baseFieldLengthMM = aM / this.applicationServices.ApplicationPreference.YFactor;

            unitMM = new Unit(UnitType.Millimeters);



            // The target unit, ApplicationDefaultUnit, is the one just stored in ApplicationUnit.
            // Setting the base sizes also recomputes the derived sizes and may notify the editing
            // service with factors.
            this.BaseFieldWidth = Unit.ConvertToUnits(unitMM, this.applicationServices.ApplicationPreference.ApplicationDefaultUnit, baseFieldWidthMM);
            this.BaseFieldLength = Unit.ConvertToUnits(unitMM, this.applicationServices.ApplicationPreference.ApplicationDefaultUnit, baseFieldLengthMM);
            this.ZPlusMargin = Unit.ConvertToUnits(unitMM, this.applicationServices.ApplicationPreference.ApplicationDefaultUnit, this.applicationServices.ApplicationPreference.ZPlusMarginMM);
            this.ZMinusMargin = Unit.ConvertToUnits(unitMM, this.applicationServices.ApplicationPreference.ApplicationDefaultUnit, this.applicationServices.ApplicationPreference.ZMinusMarginMM);
            this.WarnWhenShapesOutsideMarkingField = this.applicationServices.ApplicationPreference.WarnWhenShapesOutsideMarkingField;
            // Called explicitly, since the unit setter does not update the label.
            UpdateUnitText();
        }

        private void UpdateUnitText()
        {
            Unit unitApplication = default(Unit);

            unitApplication = ApplicationUnit;

            // Any unit other than millimetres is labelled as inches.
            if (unitApplication.UnitType == UnitType.Millimeters)
                UnitText = LocalizingResources.GeneralUnitType_mm;
            else
                UnitText = LocalizingResources.GeneralType_inches;
        }

        /// <summary>
        /// Calculates the size of the top and bottom fields.
        /// </summary>
        private void CalculateTopAndBottomFieldSizes()
        {
            // Each size is the base size scaled by its coefficient. A base width of 200 with a top
            // coefficient of 0.9 gives a top width of 180, in the working unit.
            TopFieldWidth = BaseFieldWidth * this._kXTop;
            TopFieldLength = BaseFieldLength * this._kYTop;
            BottomFieldWidth = BaseFieldWidth * this._kXBottom;
            BottomFieldLength = BaseFieldLength * this._kYBottom;
        }

        /// <summary>
        /// Occurs when the application preference is changed.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">An ApplicationPreferenceChangedEventArgs that contains the event data.</param>
        private void ApplicationPreferenceChanged(object sender, ApplicationPreferenceChangedEventArgs e)
        {
            // The name is compared ordinally, ignoring case. Because the loading flag is false
            // here, setting the unit converts all stored lengths to the new unit.
            if (string.Compare(e.ChangedPropertyName, "ApplicationDefaultUnit", StringComparison.OrdinalIgnoreCase) == 0)
            {
                ApplicationUnit = (Unit)e.ChangedProperty;
                // Refreshed after the unit so the label matches it.
                UpdateUnitText();
            }
        }

        /// <summary>
        /// Checks if the get from device button can be executed at this moment.
        /// </summary>
        /// <returns>True if the button can be executed, otherwise false.</returns>
        private bool CanGetFromDeviceCommandExecute()
        {
            ScanningDevice deviceToWriteData = default(ScanningDevice);

            deviceToWriteData = this.applicationServices.ScanningService.SelectedDevice;

            // Enabled only with a selected device whose status is Offline or Online. Any other
            // status, or no device, disables the command.
            if (null != deviceToWriteData
                && (
                       deviceToWriteData.ConnectionStatus == ConnectionStatus.Offline
                       || deviceToWriteData.ConnectionStatus == ConnectionStatus.Online))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Executes tthe get from device button.
        /// </summary>
        private void GetFromDeviceCommandExecute()
        {
            ScanningDevice deviceToWriteData = default(ScanningDevice);
            DeviceConfigurationData config = default(DeviceConfigurationData);
            float scanfieldWidthMM = default(float);
            float scanfieldLengthMM = default(float);
            Unit unitMM = default(Unit);
            Unit applicationUnit = default(Unit);
            Unit convertedUnit = default(Unit);
            bool show3dMessage = default(bool);
            float zPlusMM = default(float);
            float zMinusMM = default(float);
            float distanceZeroPointBorderMM = default(float);
            float inventorMirrorDistanceStandartMM = default(float);

            deviceToWriteData = this.applicationServices.ScanningService.SelectedDevice;

            // Same condition as CanGetFromDeviceCommandExecute. When it fails, nothing changes and
            // no message is shown.
            if (null != deviceToWriteData
                && (deviceToWriteData.ConnectionStatus == ConnectionStatus.Offline
                    || deviceToWriteData.ConnectionStatus == ConnectionStatus.Online))
            {
                // Positive X and Y factors are required below. Otherwise the values stay as they
                // are and the generic read error is shown.
                config = this.applicationServices.ScanningService.GetDeviceConfigurationData(deviceToWriteData);

                if (config.XFactor > 0 && config.YFactor > 0)
                {

                    // Same inverse formula as SetValuesFromConfig: an XFactor of 6553.6 gives a
                    // 100 mm field.
                    scanfieldWidthMM = 655360 / config.XFactor;
                    scanfieldLengthMM = 655360 / config.YFactor;
                    unitMM = new Unit(UnitType.Millimeters);
                    applicationUnit = this.ApplicationUnit;
                    // A new Unit of the working unit's type is the target of the conversions
                    // below.
                    convertedUnit = new Unit(applicationUnit.UnitType);
                    this.BaseFieldWidth = Unit.ConvertToUnits(unitMM, convertedUnit, scanfieldWidthMM);
                    this.BaseFieldLength = Unit.ConvertToUnits(unitMM, convertedUnit, scanfieldLengthMM);
                    show3dMessage = false;

                    // Margins and coefficients are read only when the device reports a positive Z
                    // factor. Without one, the previous margins and coefficients stay.
                    if (config.ZFactor > 0)
                    {
                        // Each margin in millimetres is the axis limit's distance from 655360
                        // divided by the Z factor. With a ZAxisMaxValue of 327680 and a ZFactor of
                        // 3276.8 it is 100 mm.
                        zPlusMM = (655360 - config.ZAxisMaxValue) / config.ZFactor;
                        zMinusMM = (655360 - config.ZAxisMinValue) / config.ZFactor;

                        this.ZPlusMargin = Unit.ConvertToUnits(unitMM, convertedUnit, zPlusMM);
                        this.ZMinusMargin = Unit.ConvertToUnits(unitMM, convertedUnit, zMinusMM);

                        // Sum of the two head distances. inventorMirrorDistanceStandartMM adds the
                        // mirror-to-mirror distance on top of it.
                        distanceZeroPointBorderMM = config.HeadParameters.YMirrorToRefSurfaceDistMM + config.HeadParameters.RefSurfaceToWorkSurfaceDistMM;

                        inventorMirrorDistanceStandartMM = distanceZeroPointBorderMM + config.HeadParameters.XToYMirrorDistMM;

                        // Coefficients are recomputed only when both distances are positive, which
                        // keeps the divisions below away from zero.
                        if(inventorMirrorDistanceStandartMM > 0)
                        {
                            if(distanceZeroPointBorderMM > 0)
                            {
                                // Each coefficient is (distance - margin) / distance. With a
                                // distance of 500 and a Z+ margin of 50, X top is 0.9. With 400
                                // and the same margin, Y top is 0.875.
                                this._kXTop = (inventorMirrorDistanceStandartMM - zPlusMM)
                                              / inventorMirrorDistanceStandartMM;

                                this._kXBottom = (inventorMirrorDistanceStandartMM - zMinusMM)
                                                 / inventorMirrorDistanceStandartMM;

                                this._kYTop = (distanceZeroPointBorderMM - zPlusMM) / distanceZeroPointBorderMM;
                                this._kYBottom = (distanceZeroPointBorderMM - zMinusMM)
                                                 / distanceZeroPointBorderMM;

                                show3dMessage = true;

                            }

                        }
                    }

                    // When the coefficients were recomputed, the 3D message is shown and the
                    // method returns here, so the recalculation below is skipped.
                    if (show3dMessage)
                    {
                        MessageBoxUtil.ShowError(LocalizingResources.ErrMsg_MarkingAreaPreferenceVM_BtnGetFromCard_3Ddata);
                        return;
                    }




                    // Reached when no coefficients were recomputed. Recomputes the top and bottom
                    // sizes from the base sizes just set.
                    this.CalculateTopAndBottomFieldSizes();

                    return;
                }

                // Reached only when the device's X or Y factor is not positive.
                MessageBoxUtil.ShowError(LocalizingResources.ErrMsg_MarkingAreaPreferenceVM_BtnGetFromCard);
            }
        }

        #endregion

        #endregion

        #region IProjectTypePreferenceEditor

        /// <summary>
        /// Gets the category name of the item.
        /// </summary>
        public string CategoryName
        {
            get
            {
                return LocalizingResources.ApplicationPreferences_Project;
            }
        }

        /// <summary>
        /// Gets the name of the item.
        /// </summary>
        public string ItemName
        {
            get
            {
                return LocalizingResources.ApplicationPreferences_MarkingArea;
            }
        }

        /// <summary>
        /// Gets the template to use for the item.
        /// </summary>
        public System.Windows.DataTemplate Template
        {
         get
            {
                System.Windows.FrameworkElementFactory tempElement = default(System.Windows.FrameworkElementFactory);
                // A new DataTemplate, whose visual tree creates a MarkingAreaPreferenceView, is
                // built on every read.
                var dataTemplate = new System.Windows.DataTemplate();
                tempElement = new System.Windows.FrameworkElementFactory(typeof (ApplicationPreferenceControls.View.MarkingAreaPreferenceView));
                dataTemplate.VisualTree = tempElement;
                return dataTemplate;
            }
        }

        /// <summary>
        /// Gets the view model to use for the item.
        /// </summary>
        public object ViewModel
        {
            get
            {
                // The editor serves as its own view model.
                return this;
            }
        }

        /// <summary>
        /// Commits all the new values.
        /// </summary>
        public void CommitValues()
        {
            Unit mmUnit = default(Unit);

            mmUnit = new Unit(UnitType.Millimeters);

            // Inverse of SetValuesFromConfig: sizes go back to millimetres and then to factors as
            // 655360 divided by them, so 200 mm stores an XFactor of 3276.8.
            this.applicationServices.ApplicationPreference.XFactor = 655360 / Unit.ConvertToUnits(this.ApplicationUnit, mmUnit, this.BaseFieldWidth);
            this.applicationServices.ApplicationPreference.YFactor = 655360 / Unit.ConvertToUnits(this.ApplicationUnit, mmUnit, this.BaseFieldLength);

            // Margins are stored in millimetres whatever the working unit is.
            this.applicationServices.ApplicationPreference.ZPlusMarginMM = Unit.ConvertToUnits(this.ApplicationUnit, mmUnit, this.ZPlusMargin);
            this.applicationServices.ApplicationPreference.ZMinusMarginMM = Unit.ConvertToUnits(this.ApplicationUnit, mmUnit, this.ZMinusMargin);

            // Coefficients reach the preferences only here, including any values read from a
            // device.
            this.applicationServices.ApplicationPreference.KXTopSurface = this._kXTop;
            this.applicationServices.ApplicationPreference.KYTopSurface = this._kYTop;
            this.applicationServices.ApplicationPreference.KXBottomSurface = this._kXBottom;
            this.applicationServices.ApplicationPreference.KYBottomSurface = this._kYBottom;
            this.applicationServices.ApplicationPreference.WarnWhenShapesOutsideMarkingField = this.WarnWhenShapesOutsideMarkingField;
        }

        /// <summary>
        /// Validate all values of view model.
        /// </summary>
        /// <returns>True if all parameter values of view model are valid; otherwise false.</returns>
        public bool ValidateValues()
        {
            // Accepts every combination of values.
            return true;
        }

        /// <summary>
        /// Thin wrappers passed to the DelegateCommand in the constructor.
        /// </summary>
        private void GetFromDeviceCommandExecutedHandler()
        {
           GetFromDeviceCommandExecute();
        }
        private bool CanGetFromDeviceExecutedHandler()
        {
            return this.CanGetFromDeviceCommandExecute();
        }

        #endregion
    }
}
