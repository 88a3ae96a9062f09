using System;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;
using Ixtador.Framework;
using System.Windows.Forms;
using WelveVex.ScanDevice.Base;
using ScanMasterDesigner.Framework.Extensions;
using System.Windows;
using System.Linq.Expressions;

namespace ScanMaster.Project.MarkingArea.ViewModel
{
    /// <summary>
    /// Represents a project settings view model object for marking area.
    /// </summary>
    internal class MarkingAreaProjectSettingsViewModel : PropertyStoreViewModelBase
    {
        #region Private Immutable

        /// <summary>
        /// Represents the full-scale device value.
        /// </summary>
        private const int MAX_20BIT_VALUE = 65536;

        #endregion

        #region Private Members

        /// <summary>
        /// The flag that indicates whether user is editing the data or not.
        /// </summary>
        private bool isEditing;

        /// <summary>
        /// The Xcorrection of the top surface factor.
        /// </summary>
        private float topXCorrectionFactor;

        /// <summary>
        /// The Ycorrection of the top surface factor.
        /// </summary>
        private float topYCorrectionFactor;

        /// <summary>
        /// The Xcorrection of the bottom surface factor.
        /// </summary>
        private float bottomXCorrectionFactor;

        /// <summary>
        /// The Ycorrection of the bottom surface factor.
        /// </summary>
        private float bottomYCorrectionFactor;

        /// <summary>
        /// Provides access to the DFB project settings.
        /// </summary>
        private ScanMaster.Data.Project.ProjectSettings projectSettings;

        /// <summary>
        /// Provides access to the DFB project settings view model.
        /// </summary>
        private ProjectSettingsViewModel projectSettingsViewModel;

        /// <summary>
        /// The application service.
        /// </summary>
        private IApplicationService applicationService;

        /// <summary>
        /// The get from device command.
        /// </summary>
        private DelegateCommand getFromDeviceCommand;

        #endregion

        #region Public Constructor

        /// <summary>
        /// The default constructor.
        /// </summary>
        /// <param name="projectSettings">Provides access to the DFB project settings.</param>
        /// <param name="projectSettingsViewModel"> Provides access to the DFB project settings view model.</param>
        /// <param name="applicationService">The application service.</param>
        public MarkingAreaProjectSettingsViewModel(ScanMaster.Data.Project.ProjectSettings projectSettings, ProjectSettingsViewModel projectSettingsViewModel, IApplicationService applicationService)
        {
            this.projectSettings = projectSettings;
            this.projectSettingsViewModel = projectSettingsViewModel;
            // The subscription lets unit changes made elsewhere in project settings reach this
            // view model.
            this.projectSettingsViewModel.MarkingAreaUPE += OnProjectSettingChanged;
            this.ApplicationService = applicationService;
            this.GetFromDeviceCommand = new DelegateCommand(GetParametersFromDevice, CanGetParametersFromDevice);
            // This runs last, because initialization uses the fields and services assigned above.
            this.InitializeView();
        }

        #endregion

        #region Public Properties

        /// <summary> 
        /// Gets or sets the application service. 
        /// </summary>
        public IApplicationService ApplicationService
        {
            get { return applicationService; }
            set { applicationService = value; }
        }

        /// <summary>
        /// Gets a value indicating whether the current user has permission to edit the marking area details from behaviour profile.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is capable of editing the details; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsEditable
        {
            // This is evaluated on every read, so a permission change takes effect the next time
            // the binding reads it.
            get { return UserManager.IsFeatureAllowed(RuleMatrix.ProjectManagementRule.ProjectProperties.ModifyProjectProperties.MarkingArea); }
        }

        /// <summary>
        /// Gets the base field width.
        /// </summary>
        /// <value>The base field width.</value>
        public float BaseFieldWidth
        {
            get
            {
                return GetFromStore(() => BaseFieldWidth);
            }
            set
            {                
                // The update only runs when the stored value actually changed, which avoids
                // recomputing and notifying again for an identical value.
                if (SetToStore(() => BaseFieldWidth, value))
                {
                    UpdateMarkingContext();
                    // The parent view model receives the factor form, a constant divided by the
                    // width in mm, and not the displayed width. The unit is converted first, so
                    // inches are never used directly.
                    projectSettingsViewModel.UpdateAndNotifyChanges(PropertyNames.BaseFieldWidth, ProjectSettingsViewModel.UPE_XFACTOR_VALUE / Unit.ConvertToUnits(ProjectUnit, new Unit(UnitType.Milimeter), value));
                }
            }
        }

        /// <summary>
        /// Gets the base field length.
        /// </summary>
        /// <value>The base field length.</value>
        public float BaseFieldLength
        {
            get
            {
                return GetFromStore(() => BaseFieldLength);
            }
            set
            {
                if (SetToStore(() => BaseFieldLength, value))
                {
                    UpdateMarkingContext();
                    projectSettingsViewModel.UpdateAndNotifyChanges(PropertyNames.BaseFieldLength, ProjectSettingsViewModel.UPE_YFACTOR_VALUE / Unit.ConvertToUnits(ProjectUnit, new Unit(UnitType.Milimeter), value));
                }
            }
        }

        /// <summary>
        /// Gets the base z value.
        /// </summary>
        /// <value>The base z value.</value>
        public float BaseZValue
        {
            get
            {
                return ProjectSettingsViewModel.UPE_BASEFIELD_ZVALUE;
            }
        }

        /// <summary>
        /// Gets the z plus margin.
        /// </summary>
        /// <value>The z plus margin.</value>
        public float ZPlusMargin
        {
            get { return GetFromStore(() => ZPlusMargin); }
            private set { SetToStore(() => ZPlusMargin, value); }
        }

        /// <summary>
        /// Gets the z minus margin.
        /// </summary>
        /// <value>The z minus margin.</value>
        public float ZMinusMargin
        {
            get { return GetFromStore(() => ZMinusMargin); }
            private set { SetToStore(() => ZMinusMargin, value); }
        }

        /// <summary>
        /// Gets the top field width.
        /// </summary>
        /// <value>The top field width.</value>
        public float TopFieldWidth
        {
            get { return GetFromStore(() => TopFieldWidth); }
            private set { SetToStore(() => TopFieldWidth, value); }
        }

        /// <summary>
        /// Gets the top field length.
        /// </summary>
        /// <value>The top field length.</value>
        public float TopFieldLength
        {
            get { return GetFromStore(() => TopFieldLength); }
            private set { SetToStore(() => TopFieldLength, value); }
        }

        /// <summary>
        /// Gets the bottom field width.
        /// </summary>
        /// <value>The bottom field width.</value>
        public float BottomFieldWidth
        {
            get { return GetFromStore(() => BottomFieldWidth); }
            private set { SetToStore(() => BottomFieldWidth, value); }
        }

        /// <summary>
        /// Gets the bottom field length.
        /// </summary>
        /// <value>The bottom field length.</value>
        public float BottomFieldLength
        {
            get { return GetFromStore(() => BottomFieldLength); }
            private set { SetToStore(() => BottomFieldLength, value); }
        }

        /// <summary>
        /// Gets or sets the project unit.
        /// </summary>
        /// <value>The project unit.</value>
        public Unit ProjectUnit
        {
            get
            {
                return GetFromStore(() => ProjectUnit);
            }
            set
            {               
                // The old unit is captured before storing the new one, so each displayed value can
                // be converted from the unit it was entered in.
                var oldUnit = ProjectUnit;

                if (SetToStore(() => ProjectUnit, value))
                {
                    //update DFB size properties only from  the UI change not while initialize view
                    if (!isEditing)
                    {
                        // Setting the base sizes through their properties also recomputes the top
                        // and bottom fields and pushes the new factor to the parent view model.
                        this.BaseFieldWidth = Unit.ConvertToUnits(oldUnit, ProjectUnit, BaseFieldWidth);

                        this.BaseFieldLength = Unit.ConvertToUnits(oldUnit, ProjectUnit, BaseFieldLength);

                        this.ZPlusMargin = Unit.ConvertToUnits(oldUnit, ProjectUnit, ZPlusMargin);

                        this.ZMinusMargin = Unit.ConvertToUnits(oldUnit, ProjectUnit, ZMinusMargin);

                        // The limits are computed from ProjectUnit and have no stored value, so
                        // the view has to be told they changed.
                        this.RaisePropertyChanged(() => MaximumWidth);

                        this.RaisePropertyChanged(() => MaximumLength);

                        this.RaisePropertyChanged(() => MaximumZValue);

                        this.RaisePropertyChanged(() => MinimumZValue);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the maximum width limit.
        /// </summary>
        /// <value>The maximum width.</value>
        public float MaximumWidth
        {
            get
            {
                // The width limit is defined in metres and converted into the current project unit
                // each time it is read.
                return Unit.ConvertToUnits(new Unit(UnitType.Meter), ProjectUnit, ProjectSettingsViewModel.MARKINGAREA_MAX_WIDTH);
            }
        }

        /// <summary>
        /// Gets the maximum length limit.
        /// </summary>
        /// <value>The maximum length.</value>
        public float MaximumLength
        {
            get
            {
                return Unit.ConvertToUnits(new Unit(UnitType.Meter), ProjectUnit, ProjectSettingsViewModel.MARKINGAREA_MAX_LENGTH);
            }
        }

        /// <summary>
        /// Gets the maximum Z value limit.
        /// </summary>
        /// <value>The maximum Z value.</value>
        public float MaximumZValue
        {
            get
            {
                // The Z limits are defined in millimetres, unlike the width and length limits.
                return Unit.ConvertToUnits(new Unit(UnitType.Milimeter), ProjectUnit, ProjectSettingsViewModel.MARKINGAREA_MAX_ZVALUE);
            }
        }

        /// <summary>
        /// Gets the minimum Z value limit.
        /// </summary>
        /// <value>The minimum Z value.</value>
        public float MinimumZValue
        {
            get
            {
                return Unit.ConvertToUnits(new Unit(UnitType.Milimeter), ProjectUnit, ProjectSettingsViewModel.MARKINGAREA_MIN_ZVALUE);
            }
        }

        /// <summary>
        /// The get from device command.
        /// </summary>
        public DelegateCommand GetFromDeviceCommand
        {
            get { return getFromDeviceCommand; }
            set { getFromDeviceCommand = value; }
        }

        /// <summary>
        /// The X factor computed from the base field width.
        /// </summary>
        public float XFactor
        {
            get
            {                
                Unit projectUnit = new Unit(UnitType.Milimeter);
                // The width is converted to mm first, so the factor does not depend on the
                // displayed unit. A width of zero makes the result infinite.
                return ProjectSettingsViewModel.UPE_XFACTOR_VALUE / Unit.ConvertToUnits(ProjectUnit, projectUnit, BaseFieldWidth);
            }
        }

        /// <summary>
        /// The Y factor computed from the base field length.
        /// </summary>
        public float YFactor
        {
            get
            {                
                Unit projectUnit = new Unit(UnitType.Milimeter);
                // Reading this property also writes the computed factor into projectSettings.
                return projectSettings.YFactor = ProjectSettingsViewModel.UPE_YFACTOR_VALUE / Unit.ConvertToUnits(ProjectUnit, projectUnit, BaseFieldLength);
            }
        }

        /// <summary>
        /// Gets the unit text.
        /// </summary>
        /// <value>The unit text.</value>
        public string UnitText
        {
            get
            {
                return GetFromStore(() => UnitText);
            }
            set
            {
                SetToStore(() => UnitText, value);
            }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Initializes the DFB view.
        /// </summary>
        private void InitializeView()
        {            
            try
            {
                // The correction factors must be loaded before the base sizes are set, because
                // those setters call UpdateMarkingContext, which multiplies by these factors.
                this.topXCorrectionFactor       = this.projectSettings.KXTopSurface;
                this.topYCorrectionFactor       = this.projectSettings.KYTopSurface;
                this.bottomXCorrectionFactor    = this.projectSettings.KXBottomSurface;
                this.bottomYCorrectionFactor    = this.projectSettings.KYBottomSurface;

                // isEditing stops the ProjectUnit setter from converting the still empty base and
                // margin values while the unit is first loaded. It must be reset before the values
                // below are assigned.
                this.isEditing = true;
                this.ProjectUnit = this.projectSettings.DefaultUnit;
                this.isEditing   = false;

                // The stored factors are held inverted, as a constant divided by the size in mm.
                // Dividing the constant by the stored factor gives the size in mm back. A stored
                // factor of zero would give infinity.
                Single convertedWidth       = ProjectSettingsViewModel.UPE_XFACTOR_VALUE / this.projectSettings.XFactor;
                Single convertedLength      = ProjectSettingsViewModel.UPE_YFACTOR_VALUE / this.projectSettings.YFactor;
                Unit defaultUnit            = new Unit(UnitType.Milimeter);
                // Each value is converted from mm into the project unit, because every displayed
                // property is held in ProjectUnit.
                this.BaseFieldWidth         = Unit.ConvertToUnits(defaultUnit, this.projectSettings.DefaultUnit, convertedWidth);
                this.BaseFieldLength        = Unit.ConvertToUnits(defaultUnit, this.projectSettings.DefaultUnit, convertedLength);
                this.ZPlusMargin            = Unit.ConvertToUnits(defaultUnit, this.projectSettings.DefaultUnit, this.projectSettings.ZPlusMarginMM);
                this.ZMinusMargin           = Unit.ConvertToUnits(defaultUnit, this.projectSettings.DefaultUnit, this.projectSettings.ZMinusMarginMM);

                this.OnProjectSettingChanged();
            }
            catch (Exception err)
            {
                Logger.LogError(err);
                throw;
            }
        }

        /// <summary>
        /// Function to handle unit text based on project settings
        /// </summary>
        private void OnProjectSettingChanged()
        {
            Unit currentUnit = default(Unit);
            try
            {
                currentUnit = this.ProjectUnit;

                // Any unit other than millimetres is labelled as inches.
                if (currentUnit.UnitType == UnitType.Milimeter)
                {
                    this.UnitText = LanguageSupport.Resources.DynamicUIData_General_milimeters;
                }
                else
                {
                    this.UnitText = LanguageSupport.Resources.DynamicUIData_General_Inches;
                }
            }
            catch (Exception err)
            {
                Logger.LogError(err, currentUnit);
                throw;
            }
        }

        /// <summary>
        /// Updates the marking context.
        /// </summary>
        private void UpdateMarkingContext()
        {
            try
            {                
                // The derived sizes are always the base size times a per-plane factor and share
                // the base size's unit.
                this.TopFieldWidth = this.BaseFieldWidth * this.topXCorrectionFactor;
                this.TopFieldLength = this.BaseFieldLength * this.topYCorrectionFactor;
                this.BottomFieldWidth = this.BaseFieldWidth * this.bottomXCorrectionFactor;
                this.BottomFieldLength = this.BaseFieldLength * this.bottomYCorrectionFactor;
            }
            catch (Exception err)
            {
                Logger.LogError(err);
                throw;
            }
        }

        #endregion

        #region Event handling
        /// <summary>
        /// Raised when the global (application) property gets changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ScanMasterDesigner.Framework.ApplicationPreferenceChangedEventArgs"/> instance containing the event data.</param>
        private void OnEditorsApplicationPropertyChanged(Object sender, ApplicationPreferenceChangedEventArgs e)
        {
            try
            {
                // checks whether the global(application) property have changed.
                if (String.Compare(e.ChangedPropertyName, LanguageSupport.Resources.EventData_ProjectUnitProperty, StringComparison.Ordinal) == 0)
                {
                    this.ProjectUnit = (Unit)e.ChangedProperty;
                }
            }
            catch (Exception err)
            {
                Logger.LogError(err, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Function to monitor the project settings change in the from external GUI module
        /// </summary>
        /// <param name="sender">Source of the message passed</param>
        /// <param name="e">Event Arguments</param>
        private void OnProjectSettingChanged(Object sender, ProjectSettingsUPEventArgs e)
        {
            try
            {
                if (String.Compare(e.ChangedPropertyName, PropertyNames.ProjectUnit, StringComparison.Ordinal) == 0)
                {
                    // Setting ProjectUnit first converts the displayed values. The unit label is
                    // refreshed afterwards from the new unit.
                    this.ProjectUnit = (Unit)e.ChangedProperty;
                    this.OnProjectSettingChanged();
                }
            }
            catch (Exception err)
            {
                Logger.LogError(err, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Determines whether this instance [can get parameters from device].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance [can get parameters from device]; otherwise, <c>false</c>.
        /// </returns>
        private bool CanGetParametersFromDeviceInternal()
        {
            // Connection status is checked here and again when the command runs, because the
            // device can disconnect in between.
            var activeDevice = this.ApplicationService.ScanningService.SelectedDevice;
            if (activeDevice != null)
            {
                ////this setting should not depend on logged user.
                ////hence not calling IsFeatureAllowed. 
                if (activeDevice.ConnectionStatus == WelveVex.ScanDevice.ConnectionStatus.ConnectedWithOnline || activeDevice.ConnectionStatus == WelveVex.ScanDevice.ConnectionStatus.ConnectedWithMaintenance)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads the marking area parameters from the selected device.
        /// </summary>
        private void GetParametersFromDeviceInternal()
        {
            ScanMasterDesigner.Framework.ScanningDevice activeDevice = null;
            DeviceConfigurationData deviceConfig = null;
            Single baseFieldWidth = 0;
            Single baseFieldLength = 0;
            Unit unit = new Unit(UnitType.Milimeter);
            Boolean correctionFileIsBad = false;
            Single zplusmargin = 0, zminusmargin = 0;
            Single retractionLength = 0;
            Single scanLength = 0;
            try
            {
                activeDevice = this.ApplicationService.ScanningService.SelectedDevice;
                if (activeDevice != null)
                {
                    ////this setting should not depend on logged user.
                    ////hence not calling IsFeatureAllowed.
                    if (activeDevice.ConnectionStatus == WelveVex.ScanDevice.ConnectionStatus.ConnectedWithOnline || activeDevice.ConnectionStatus == WelveVex.ScanDevice.ConnectionStatus.ConnectedWithMaintenance)
                    {
                        //we could do this with the cached device configuration but we must make sure the device configuration is indeed the one
                        //running on the selected device
                        deviceConfig = this.ApplicationService.ScanningService.GetDeviceConfigurationData(activeDevice);

                        // A zero or negative factor would make the division below meaningless, so
                        // nothing is changed and an error is shown instead.
                        if (deviceConfig.XFactor > 0)
                        {
                            if (deviceConfig.YFactor > 0)
                            {
                                // Device factors are counts per millimetre, so full scale divided
                                // by the factor gives the field size in mm. For example, 65536 /
                                // 131.072 = 500 mm.
                                baseFieldWidth  = MAX_20BIT_VALUE / deviceConfig.XFactor;
                                baseFieldLength = MAX_20BIT_VALUE / deviceConfig.YFactor;

                                unit            = new Unit(UnitType.Milimeter);
                                this.BaseFieldWidth = Unit.ConvertToUnits(unit, this.ProjectUnit, baseFieldWidth);
                                this.BaseFieldLength = Unit.ConvertToUnits(unit, this.ProjectUnit, baseFieldLength);

                                //initialize to good
                                correctionFileIsBad = false;

                                //update Z using the ZFactor
                                if (deviceConfig.ZFactor > 0)
                                {
                                    // Margins are measured from full scale down to the device's Z
                                    // axis limit, in device counts, then divided by ZFactor
                                    // (counts per mm) to give millimetres. For example, with
                                    // ZAxisMaxValue 60000 and ZFactor 100, the plus margin is
                                    // (65536 - 60000) / 100 = 55.36 mm.
                                    zplusmargin = (MAX_20BIT_VALUE - deviceConfig.ZAxisMaxValue) / deviceConfig.ZFactor;
                                    zminusmargin = (MAX_20BIT_VALUE - deviceConfig.ZAxisMinValue) / deviceConfig.ZFactor;

                                    this.ZPlusMargin = Unit.ConvertToUnits(unit, this.ProjectUnit, zplusmargin);
                                    this.ZMinusMargin = Unit.ConvertToUnits(unit, this.ProjectUnit, zminusmargin);

                                    retractionLength = (deviceConfig.HeadParameters.YMirrorToRefSurfaceDistMM + 
                                        deviceConfig.HeadParameters.RefSurfaceToWorkSurfaceDistMM);

                                    scanLength = (retractionLength + deviceConfig.HeadParameters.XToYMirrorDistMM);
                                    
                                    // Both lengths must be positive before they are used as
                                    // divisors. If either is not, the factors keep their earlier
                                    // values and only the base sizes and margins change.
                                    if (scanLength > 0)
                                    {
                                        if (retractionLength > 0)
                                        {
                                            // Correction factors scale the base field to the top
                                            // and bottom planes. X uses the whole scan length and
                                            // Y only the retraction length. For example, with
                                            // scanLength 400, retractionLength 350 and a plus
                                            // margin of 20, top X is 380 / 400 = 0.95 and top Y is
                                            // 330 / 350 ≈ 0.943.
                                            this.topXCorrectionFactor = (scanLength - zplusmargin) / scanLength;
                                            this.bottomXCorrectionFactor = (scanLength - zminusmargin) / scanLength;
                                            this.topYCorrectionFactor = (retractionLength - zplusmargin) / retractionLength;
                                            this.bottomYCorrectionFactor = (retractionLength - zminusmargin) / retractionLength;
                                            correctionFileIsBad = false;
                                        }
                                    }
                               }

                                if (correctionFileIsBad)
                                {
                                    DialogResult result = MessageBoxUtil.ShowError(LanguageSupport.Resources.MarkingAreaProjectSettings_ErrorsInCorrectionFile);
                                    return;
                                }

                                // This runs last so the derived top and bottom sizes use the
                                // correction factors just read. The BaseFieldWidth and
                                // BaseFieldLength setters above already ran this with the old
                                // factors.
                                UpdateMarkingContext();
                            }
                            else
                            {
                                MessageBoxUtil.ShowError(LanguageSupport.Resources.MarkingAreaProjectSettings_ParametersWereNotUpdated);
                            }
                        }
                        else
                        {
                            MessageBoxUtil.ShowError(LanguageSupport.Resources.MarkingAreaProjectSettings_ParametersWereNotUpdated);
                        }
                    }
                }
            }
            catch (Exception err)
            {
                Logger.LogError(err, this, activeDevice, deviceConfig, baseFieldWidth, baseFieldLength, unit, correctionFileIsBad, zplusmargin, zminusmargin, retractionLength, scanLength);
                throw;
            }
        }
        #endregion

        /// <summary>
        /// Saves the configured parameters.
        /// </summary>
        public void SaveConfiguredParameters()
        {
            Unit unit = new Unit();
            try
            {
                //UPE force the save to match the displayed sizes units
                unit = new Unit(UnitType.Milimeter);

                // The factors are stored in mm form regardless of the displayed unit, matching the
                // inverse conversion in InitializeView.
                this.projectSettings.XFactor = ProjectSettingsViewModel.UPE_XFACTOR_VALUE / Unit.ConvertToUnits(this.ProjectUnit, unit, this.BaseFieldWidth);
                this.projectSettings.YFactor = ProjectSettingsViewModel.UPE_YFACTOR_VALUE / Unit.ConvertToUnits(this.ProjectUnit, unit, this.BaseFieldLength);

                // Margins are persisted in mm, as the MM suffix of the setting names requires.
                this.projectSettings.ZPlusMarginMM = Unit.ConvertToUnits(this.ProjectUnit, unit, this.ZPlusMargin);
                this.projectSettings.ZMinusMarginMM = Unit.ConvertToUnits(this.ProjectUnit, unit, this.ZMinusMargin);
                               
                this.projectSettings.KXTopSurface       = this.topXCorrectionFactor;
                this.projectSettings.KYTopSurface       = this.topYCorrectionFactor;
                this.projectSettings.KXBottomSurface    = this.bottomXCorrectionFactor;
                this.projectSettings.KYBottomSurface    = this.bottomYCorrectionFactor;
            }
            catch (Exception err)
            {
                Logger.LogError(err, this, unit);
                throw;
            }
        }

        /// <summary>
        /// Gets the parameters from device.
        /// </summary>
        private void GetParametersFromDevice()
        {
            try
            {
                this.GetParametersFromDeviceInternal();
            }
            catch (Exception err)
            {
                Logger.LogError(err);
                throw;
            }
        }

        /// <summary>
        /// Determines whether this instance can get parameters from device.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance can get parameters from device; otherwise, <c>false</c>.
        /// </returns>
        private bool CanGetParametersFromDevice()
        {
            try
            {
                return this.CanGetParametersFromDeviceInternal();
            }
            catch (Exception err)
            {
                Logger.LogError(err);
                throw;
            }
        }
    }
}
