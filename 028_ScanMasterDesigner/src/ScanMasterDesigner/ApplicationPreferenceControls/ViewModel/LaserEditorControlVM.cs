/*
 * Backs the laser page of the application preferences with a view model that copies the
 * preference's laser, dry-run, segmentation, drill and polygon scanning head values into the base
 * class property store when it is constructed. Bound controls edit those copies, and nothing
 * reaches the preference until CommitValues writes them back. Unit-dependent labels and limits are
 * worked out on each read from the stored ApplicationUnit, and its setter raises change
 * notifications for them. A handler on the editing service's preference-changed event converts
 * stored lengths and speeds when the default unit changes and recomputes a default speed when
 * XFactor changes; Dispose detaches that handler. Commands open the laser settings dialog, the
 * drill and laser recipe editors and the mapping editors, and can read polygon head data from the
 * selected scanning device.
 */
#region using

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using System.Windows;
using System.Collections;
using ScanMasterDesigner.Framework.UsersAndGroups;
using Ixtador.Framework;
using ScanMaster.Data;

using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using ScanMaster.Data.Laser;
using System.Windows.Controls;
using ScanMasterDesigner.Framework.Laser;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework;
using ScanMaster.Data.Util;
using ScanMasterDesigner.Framework.Drill;
using ScanMasterDesigner.Framework.Extensions;
using ProfileSaveOption = ScanMaster.Data.ProfileSaveOption;

#endregion // using

namespace ScanMasterDesigner.ApplicationPreferenceControls.ViewModel
{
    /// <summary>
    /// One IProjectTypePreferenceEditor page: ItemName and CategoryName name it, Template builds
    /// its view, ViewModel returns this instance, and CommitValues copies the edits back to the
    /// application preference.
    /// </summary>
    public class LaserEditorControlVM : PropertyStoreViewModelBase, IProjectTypePreferenceEditor
    {
        #region Constants

        /// <summary>
        /// Maximum DPI value (256x256) defined by the driver.
        /// Used to convert an unit-based beam width to a DPI equivalent.
        /// </summary>
        private const int MAX_DPI = 65536;

        /// <summary>
        /// scale factor to convert between m/s to mm/s
        /// </summary>
        private const int SCALE_MM_TO_M = 100 * 1000;

        /// <summary>
        /// Default running speed.
        /// </summary>
        private const float DEFAULT_NORMAL_SPEED = 10.0f;

        /// <summary>
        /// Smallest resolution value.
        /// </summary>
        private const float RESOLUTION = 0.0001f;

        /// <summary>
        ///  millimeter to an inch contant
        /// </summary>
        private const float MM_TO_INCH = 25.4f;

        /// <summary>
        /// Speed of light in m/s.
        /// </summary>
        private const float const_speed_of_light = 3.0e08f;

        #endregion // Constants

        #region Fields

        /// <summary>
        /// Default speed handed to the laser settings dialog; starts at DEFAULT_NORMAL_SPEED and
        /// changes only when OnApplicationPreferenceChanged receives an XFactor change.
        /// </summary>
        private float _defaultNormalSpeed = DEFAULT_NORMAL_SPEED;
        /// <summary>
        /// Kept so Dispose can detach from the same service, and so the laser mapping handler can
        /// raise a preference-changed notification through it.
        /// </summary>
        private IProjectTypePreferenceEditingService _applicationPreferenceEditingServices;
        private IApplicationService _applicationServices;
        private DelegateCommand _editProperty;
        /// <summary>
        /// Backing field for GetFromDeviceCommand, whose can-execute test follows the selected
        /// device's connection status.
        /// </summary>
        private DelegateCommand _getFromDeviceCommand;


        #endregion // Fields

        #region Constructors


        /// <summary>
        /// Creates an instance.
        /// </summary>
        public LaserEditorControlVM(IApplicationService applicationServices, IProjectTypePreferenceEditingService preferenceEditingService)
        {
            // Must be assigned before InitializeViewModel runs, because that method reads every
            // starting value from ApplicationServices.ApplicationPreference.
            this.ApplicationServices = applicationServices;
            _applicationPreferenceEditingServices = preferenceEditingService;

            // Created without a can-execute delegate, so the laser settings dialog can always be
            // opened.
            this.EditLaserSettingsCommand = new DelegateCommand(this.HandleEditLaserSettingsCommand);
            // The can-execute delegate ties this command to IsMarkingDeviceSelected.
            this.GetFromDeviceCommand = new DelegateCommand(this.HandleGetFromDeviceCommand, this.CanHandleGetFromDeviceCommand);


            // Attached before initialization so that unit and XFactor changes made elsewhere in
            // the preference editor reach this page; the handler stays attached until Dispose
            // removes it.
            preferenceEditingService.ApplicationPreferenceChanged += new EventHandler<ApplicationPreferenceChangedEventArgs>(this.OnApplicationPreferenceChanged);

            // Runs last, after both commands and the event handler exist, and loads every stored
            // value from the preference.
            this.InitializeViewModel();
        }

        #endregion // Constructors

        #region Properties

        /// <summary>
        /// Every command handler, and InitializeViewModel, reach the preference, the scanning
        /// service and the configuration editors through this property.
        /// </summary>
        public IApplicationService ApplicationServices
        {
            get { return _applicationServices; }
            set { _applicationServices = value; }
        }


        /// <summary>
        /// Gets / sets the current laser 'avoid applying' speed.
        /// </summary>
        public float DryRunSpeed
        {
            get
            {
                // The value lives in the base class property store, keyed by this property, and is
                // written to the preference only in CommitValues.
                return GetFromStore(() => DryRunSpeed);
            }
            set
            {
                this.SetToStore(() => DryRunSpeed, value);
            }
        }

        public string LabelDryRunSpeed
        {
            get
            {
                // The label is chosen on each read from the current unit: inch and millimeter get
                // their own localized texts, and any other unit type gets an empty string.
                Unit unit = this.ApplicationUnit;
                UnitType type = unit.UnitType;
                if (type == UnitType.Inch)
                    return LocalizingResources.LaserEditor_DryRunSpeedInch;
                else if (type == UnitType.Millimeter)
                    return LocalizingResources.LaserEditor_DryRunSpeedMM;
                else
                {

                   return string.Empty ;
                }
            }
            set
            {
                this.SetToStore(() => LabelDryRunSpeed, value);
            }
        }

        public string LabelDryJumpSpeed
        {
            get
            {
                // Same unit switch as LabelDryRunSpeed, choosing the dry jump speed text.
                Unit unit = this.ApplicationUnit;
                UnitType type = unit.UnitType;
                if (type == UnitType.Inch)
                    return LocalizingResources.LaserEditor_DryJumpSpeedInch;
                else if (type == UnitType.Millimeter)
                    return LocalizingResources.LaserEditor_DryJumpSpeedMM;
                else
                {
                    return string.Empty;
                }
            }
            set
            {
                this.SetToStore(() => LabelDryJumpSpeed, value);
            }
        }

        /// <summary>
        /// Gets / sets the current laser 'avoid applying' jump speed.
        /// </summary>
        public float DryJumpSpeed
        {
            get
            {
                // Stored in the current application unit; OnApplicationPreferenceChanged converts
                // it when the default unit changes, just as it does DryRunSpeed.
                return GetFromStore(() => DryJumpSpeed);
            }
            set
            {
                this.SetToStore(() => DryJumpSpeed, value);
            }
        }

        /// <summary>
        /// Gets / sets the current laser 'avoid applying' mark delay.
        /// </summary>
        public float DryMarkDelay
        {
            get
            {
                return GetFromStore(() => DryMarkDelay);
            }
            set
            {
                this.SetToStore(() => DryMarkDelay, value);
            }
        }

        /// <summary>
        /// Gets / sets the current laser 'avoid applying' jump delay
        /// </summary>
        public float DryJumpDelay
        {
            get
            {
                return GetFromStore(() => DryJumpDelay);
            }
            set
            {
                this.SetToStore(() => DryJumpDelay, value);
            }
        }

        /// <summary>
        /// Gets / sets the current laser table user delay on.
        /// </summary>
        public float DryLaserOnDelay
        {
            get
            {
                return GetFromStore(() => DryLaserOnDelay);
            }
            set
            {
                this.SetToStore(() => DryLaserOnDelay, value);
            }
        }

        /// <summary>
        /// Gets / sets the current laser table user delay off.
        /// </summary>
        public float DryLaserOffDelay
        {
            get
            {
                return GetFromStore(() => DryLaserOffDelay);
            }
            set
            {
                this.SetToStore(() => DryLaserOffDelay, value);
            }
        }

        /// <summary>
        /// Gets / sets the current Poly Delay
        /// </summary>
        public float DryPolyDelay
        {
            get
            {
                return GetFromStore(() => DryPolyDelay);
            }
            set
            {
                this.SetToStore(() => DryPolyDelay, value);
            }
        }

        /// <summary>
        /// Gets / sets the current pipeline delay.
        /// </summary>
        public float DryPipelineDelay
        {
            get
            {
                return GetFromStore(() => DryPipelineDelay);
            }
            set
            {
                this.SetToStore(() => DryPipelineDelay, value);
            }
        }

        /// <summary>
        /// Gets whether the property is editable or not.
        /// </summary>
        public bool IsPropertyEditable
        {
            get
            {
                // Not cached: each read asks UserManager whether the current user may modify the
                // LaserSettings application preference.
                return UserManager.IsFeatureAllowed(RuleMatrix.ApplicationRule.ModifyApplicationPreference.LaserSettings);
            }
        }

        /// <summary>
        /// Gets / sets the maximum dry run speed for the current application unit.
        /// </summary>
        public float MaximumDryRunSpeed
        {
            get
            {
                // The limit comes from ApplicationPreference constants for the current unit, so it
                // changes whenever ApplicationUnit changes.
                Unit applicationUnit = this.ApplicationUnit;
                switch (applicationUnit.UnitType)
                {
                    case UnitType.Inch:
                        {
                            return ApplicationPreference.MaximumDryRunSpeed_Inches;
                        }
                    case UnitType.Millimeter:
                        {
                            return ApplicationPreference.MaximumDryRunSpeed_MM;
                        }
                    default:
                        {
                            // Any unit type other than inch or millimeter uses the inch limit.
                            return ApplicationPreference.MaximumDryRunSpeed_Inches;
                        }
                }
            }
            set
            {
                this.SetToStore(() => MaximumDryRunSpeed, value);
            }
        }

        /// <summary>
        /// Gets/ sets dry run count
        /// </summary>
        public int DryRunCount
        {
            get
            {
                return GetFromStore(() => DryRunCount);
            }
            set
            {
                this.SetToStore(() => DryRunCount, value);
            }
        }

        /// <summary>
        /// Gets / sets the current application unit.
        /// </summary>
        public Unit ApplicationUnit
        {
            get
            {
                // Read by every unit-dependent label and limit getter, so those all change
                // together when this value changes.
                return GetFromStore(() => ApplicationUnit); ;
            }
            set
            {
                // Each getter named here derives its text or limit from ApplicationUnit, so each
                // has to be re-read when the unit changes.
                this.RaisePropertyChanged(() => LabelDryRunSpeed);
                this.RaisePropertyChanged(() => LabelDryJumpSpeed);
                this.RaisePropertyChanged(() => MaximumDryRunSpeed);
                this.RaisePropertyChanged(() => LabelLaserBeamWidth);
                this.RaisePropertyChanged(() => MaximumLaserBeamWidth);
                this.RaisePropertyChanged(() => MinimumLaserBeamWidth);

                this.SetToStore(() => ApplicationUnit, value);

                // updating UI strings
                this.RaisePropertyChanged(() => MaximumSegmentationError);
                // MaximumSegmentationError and its Max are stored values that
                // OnApplicationPreferenceChanged converts before setting the unit; the label is
                // rebuilt from the unit on read.
                this.RaisePropertyChanged(() => MaximumSegmentationErrorMax);
                this.RaisePropertyChanged(() => MaximumSegmentationErrorLabel);
            }
        }

        public ObservableCollection<String> LaserTypeList
        {
            get
            {
                // Created empty by InitializeCardComboBox and filled by RefreshPreferredLaserType;
                // the private setter keeps the replacement of the collection instance inside this
                // class.
                return GetFromStore(() => LaserTypeList);
            }
            private set
            {
                this.SetToStore(() => LaserTypeList, value);
            }
        }


        public String PreferredLaserType
        {
            get
            {
                // RefreshPreferredLaserType sets this to a name from LaserTypeList whenever the
                // list has one, and the laser settings dialog and both recipe editors are opened
                // with it.
                return GetFromStore(() => PreferredLaserType);
            }
            set
            {
                this.SetToStore(() => PreferredLaserType, value);
            }
        }

        public DelegateCommand EditLaserSettingsCommand
        {
            get
            {
                return _editProperty;
            }
            set
            {
                _editProperty = value;
            }
        }

        /// <summary>
        /// gets / sets the label for the Laser Beamwidth Control
        /// </summary>
        public string LabelLaserBeamWidth
        {
            get
            {
                // Same unit switch as the other labels: inch and millimeter texts, empty string
                // for any other unit type.
                Unit unit = this.ApplicationUnit;
                UnitType type = unit.UnitType;
                if (type == UnitType.Inch)
                    return LocalizingResources.LaserEditor_LaserBeamWidthInch;
                else if (type == UnitType.Millimeter)
                    return LocalizingResources.LaserEditor_LaserBeamWidthMM;
                else
                    return string.Empty;
            }
            set
            {
                this.SetToStore(() => LabelLaserBeamWidth, value);
            }
        }

        public float LaserBeamWidth
        {
            get
            {
                // Stored in the current application unit and converted by
                // OnApplicationPreferenceChanged when the default unit changes.
                return GetFromStore(() => LaserBeamWidth);
            }
            set
            {
                this.SetToStore(() => LaserBeamWidth, value);
            }
        }

        public float MaximumLaserBeamWidth
        {
            get
            {
                // Any unit type other than inch uses the millimeter limit, whereas
                // MaximumDryRunSpeed falls back to the inch limit.
                Unit unit = this.ApplicationUnit;
                if (unit.UnitType == UnitType.Inch)
                {
                    return ApplicationPreference.MaximumLaserBeamWidth_Inches;
                }
                else
                {
                    return ApplicationPreference.MaximumLaserBeamWidth_MM;
                }
            }
            set
            {
                this.SetToStore(() => MaximumLaserBeamWidth, value);
            }
        }

        public float MinimumLaserBeamWidth
        {
            get
            {
                // Same unit test as MaximumLaserBeamWidth: inch gets the inch minimum and every
                // other unit type gets the millimeter minimum.
                Unit unit = this.ApplicationUnit;
                if (unit.UnitType == UnitType.Inch)
                {
                    return ApplicationPreference.MinimumLaserBeamWidth_Inches;
                }
                else
                {
                    return ApplicationPreference.MinimumLaserBeamWidth_MM;
                }
            }
            set
            {
                this.SetToStore(() => MinimumLaserBeamWidth, value);
            }
        }
        public bool EnableVariablePolygonDelay
        {
            get
            {
                // Maps to the preference field EnableVariablePolyDelay in both InitializeViewModel
                // and CommitValues.
                return GetFromStore(() => EnableVariablePolygonDelay);
            }
            set
            {
                this.SetToStore(() => EnableVariablePolygonDelay, value);
            }
        }

        /// <summary>
        /// Gets / sets the setting of the maximum allowed error for line segmentation.
        /// </summary>
        public float MaximumSegmentationError
        {
            get
            {
                // Kept in the application unit; its range is MaximumSegmentationErrorMin to
                // MaximumSegmentationErrorMax, both set in InitializeViewModel and converted along
                // with it on a unit change.
                return GetFromStore(() => this.MaximumSegmentationError);
            }
            set
            {
                this.SetToStore(() => this.MaximumSegmentationError, value);
            }
        }

        public float MaximumSegmentationErrorMax
        {
            get
            {
                // Set in InitializeViewModel to one inch expressed in the application unit, and
                // converted when the default unit changes.
                return GetFromStore(() => this.MaximumSegmentationErrorMax);
            }
            set
            {
                this.SetToStore(() => this.MaximumSegmentationErrorMax, value);
            }
        }

        public float MaximumSegmentationErrorMin
        {
            get
            {
                // Set in InitializeViewModel from the speed-of-light term divided by XFactor, and
                // converted when the default unit changes.
                return GetFromStore(() => this.MaximumSegmentationErrorMin);
            }
            set
            {
                this.SetToStore(() => this.MaximumSegmentationErrorMin, value);
            }
        }

        public String MaximumSegmentationErrorLabel
        {
            get
            {
                // Starts with the millimeter unit text and swaps in the inch text only for an inch
                // unit, then formats that unit text into the localized max-error text with
                // FormatCulture.
                String unitType = LocalizingResources.GeneralUnitType_mm;
                Unit unit = this.ApplicationUnit;
                if (unit.UnitType == UnitType.Inch)
                {
                    unitType = LocalizingResources.GeneralUnitType_Inches;
                }
                String strTemp = LocalizingResources.MaximumSegmentationError_MaxError;
                return strTemp.FormatCulture(unitType);
            }
        }

        public bool EnableImageStreamingByDefault
        {
            get
            {
                return GetFromStore(() => this.EnableImageStreamingByDefault);
            }
            set
            {
                this.SetToStore(() => this.EnableImageStreamingByDefault, value);
            }
        }


        public bool ExcludeUserScripts
        {
            get
            {
                return GetFromStore(() => ExcludeUserScripts);
            }
            set
            {
                this.SetToStore(() => ExcludeUserScripts, value);
            }
        }

        public bool cbRTTracing
        {
            get
            {
                return GetFromStore(()=> cbRTTracing);
            }
            set
            {
                this.SetToStore(() => cbRTTracing, value);
            }
        }

        public float LaserModulationDelay
        {
            get
            {
                // Together with LaserPulseSkew and LaserOffLag this value is passed to the drill
                // configuration editor as a JumpAndDrillingLaserProperties.
                return GetFromStore(() => LaserModulationDelay);
            }
            set
            {
                this.SetToStore(() => LaserModulationDelay, value);
            }
        }

        public float LaserPulseSkew
        {
            get
            {
                return GetFromStore(() => LaserPulseSkew);
            }
            set
            {
                this.SetToStore(() => LaserPulseSkew, value);
            }
        }

        public float LaserOffLag
        {
            get
            {
                return GetFromStore(() => LaserOffLag);
            }
            set
            {
                this.SetToStore(() => LaserOffLag, value);
            }
        }

        public DelegateCommand EditDrillRecipeCommand
        {
            get
            {
                // A new DelegateCommand with no can-execute test is created on every read of this
                // property.
                return new DelegateCommand(this.HandleEditDrillRecipeCommand);
            }
        }

        

        public ProfileSaveOption LaserProfileSaveMode
        {
            get
            {
                // Passed to the laser configuration editor when it is opened, and copied back to
                // the preference in CommitValues.
                return GetFromStore(() => LaserProfileSaveMode);
            }
            set
            {
                this.SetToStore(() => LaserProfileSaveMode, value);
            }
        }

        public bool ImportIntoMultipleDrillShapes
        {
            get
            {
                return GetFromStore(() => ImportIntoMultipleDrillShapes);
            }
            set
            {
                this.SetToStore(() => ImportIntoMultipleDrillShapes, value);
            }
        }

        public DelegateCommand EditDrillMappingFilesCommand
        {
            get
            {
                // As with EditDrillRecipeCommand, every read creates a new command.
                return new DelegateCommand(this.HandleEditDrillMappingFilesCommand);
            }
        }
        public DelegateCommand EditLaserRecipeCommand
        {
            get
            {
                // Every read creates a new command bound to HandleEditLaserRecipeCommand.
                return new DelegateCommand(this.HandleEditLaserRecipeCommand);
            }

        }

       
        public DelegateCommand EditLaserMappingFilesCommand
        {
            get
            {
                // Every read creates a new command bound to HandleEditLaserMappingFilesCommand.
                return new DelegateCommand(this.HandleEditLaserMappingFilesCommand);
            }
        }

        public PolygonScanningHeadSettings PolygonScanningHeadData
        {
            get
            {
                // Holds a clone of the preference's settings, so edits stay local until
                // CommitValues clones them back; InitializeViewModel does not set it when the
                // preference has none.
                return GetFromStore(()=> PolygonScanningHeadData);
            }
            set
            {
                this.SetToStore(() => PolygonScanningHeadData, value);
            }
        }
        public DelegateCommand GetFromDeviceCommand
        {
            get
            {
                return _getFromDeviceCommand;
            }
            set
            {
                _getFromDeviceCommand = value;
            }
        }

        public bool IsDeviceDataAvailable
        {
            get
            {
                // Uses the same test as the can-execute of GetFromDeviceCommand, so both agree on
                // whether device data can be read.
                return CanHandleGetFromDeviceCommand();
            }
        }

        public string LabelPolygonScanningMarkingSpeed
        {
            get
            {
                
                // Same unit switch as the other labels, choosing the marking speed text.
                Unit unit = this.ApplicationUnit;
                UnitType type = unit.UnitType;
                if (type == UnitType.Inch)
                    return LocalizingResources.LaserEditor_MarkingSpeedInch;
                else if (type == UnitType.Millimeter)
                    return LocalizingResources.LaserEditor_MarkingSpeedMM;
                else
                {

                    return string.Empty;
                }
            }
            set
            {
                this.SetToStore(() => LabelPolygonScanningMarkingSpeed, value);
            }
        }

        public string LabelPolygonScanningJumpSpeed
        {
            get
            {

                // Same unit switch, choosing the jump speed text.
                Unit unit = this.ApplicationUnit;
                UnitType type = unit.UnitType;
                if (type == UnitType.Inch)
                    return LocalizingResources.LaserEditor_JumpSpeedInch;
                else if (type == UnitType.Millimeter)
                    return LocalizingResources.LaserEditor_JumpSpeedMM;
                else
                {
                    return string.Empty;
                }
            }
            set
            {
                this.SetToStore(() => LabelPolygonScanningJumpSpeed, value);
            }
        }

        public Boolean IsPolygonFileValuesEditable
        {
            get
            {
                return true;
            }
        }


        public System.Windows.Visibility IsVariableSpeedMode
        {
            get
            {
                // Reads PolygonScanningHeadData directly, so that object has to exist;
                // GetPolygonScanningHeadDataFromDevice raises this property's change notification
                // by name after it updates the settings.
                if (this.PolygonScanningHeadData.SpeedControlMode == PolygonSpeedControlMode.VariableSpeed)
                    return System.Windows.Visibility.Visible;
                else
                    return System.Windows.Visibility.Collapsed;
            }
        }
        public System.Windows.Visibility IsDiscreteSpeedMode
        {
            get
            {
                // Any mode other than DiscreteSpeed is collapsed; since a mode cannot equal both
                // values, at most one of this and IsVariableSpeedMode is visible.
                if (this.PolygonScanningHeadData.SpeedControlMode == PolygonSpeedControlMode.DiscreteSpeed)
                    return System.Windows.Visibility.Visible;
                else
                    return System.Windows.Visibility.Collapsed;
            }
        }
        public string LabelDiscreteSpeedsInLinesPerSec
        {
            get
            {
                // Fixed localized text that does not depend on the application unit.
                return LocalizingResources.Laser.DiscreteSpeeds_Label;
            }
        }
        public string LabelScanFieldInDegrees
        {
            get
            {
                return LocalizingResources.Laser.ScanFieldInDegrees;
            }
        }
        public string LabelVariableSpeedSetPointInLinesPerSec
        {
            get
            {
                return LocalizingResources.Laser.VariableSpeedSetPointInLinesPerSec;
            }
        }
        /// <summary>
        /// Gets / sets whether reverse mapping from frequency to waveform is enabled.
        /// </summary>
        public bool EnableReverseMappingFromFrequencyToWaveform
        {
            get
            {
                // Read when the laser settings dialog and both configuration editors are opened,
                // so the current page value applies there even before CommitValues.
                return GetFromStore(() => EnableReverseMappingFromFrequencyToWaveform);
            }
            set
            {
                this.SetToStore(() => EnableReverseMappingFromFrequencyToWaveform, value);
            }
        }

        /// <summary>
        /// returns the item name of this view model.
        /// </summary>
        public string ItemName
        {
            get
            {
                // Display name of this page, taken from localized resources.
                return LocalizingResources.ApplicationPreferences_Laser;
            }
        }

        /// <summary>
        /// returns the category name of this view model.
        /// </summary>
        public string CategoryName
        {
            get
            {
                return LocalizingResources.ApplicationPreferences_Hardware;
            }
        }



        /// <summary>
        /// returns a template that used to bind panel view.
        /// </summary>
        public DataTemplate Template
        {
            get
            {
                // Builds a new DataTemplate on every read, whose visual tree is a factory for
                // LaserEditorControlView.
                DataTemplate dataTemplate = new DataTemplate();
                FrameworkElementFactory view = new FrameworkElementFactory(typeof(ScanMasterDesigner.ApplicationPreferenceControls.View.LaserEditorControlView));
                dataTemplate.VisualTree = view;

                return dataTemplate;
            }
        }

        /// <summary>
        /// returns a view model that will bound to view.
        /// </summary>
        public object ViewModel
        {
            get
            {
                // The page serves as its own view model.
                return this;
            }
        }

        #endregion // Properties

        #region Methods

        /// <summary>
        /// Commit property edited in panel.
        /// </summary>
        public void CommitValues()
        {
            // Copies each edited value back to ApplicationServices.ApplicationPreference.
            // ApplicationUnit and the segmentation bounds stay in the store and are not written
            // back.
            ApplicationServices.ApplicationPreference.DryRunSpeed = this.DryRunSpeed;
            ApplicationServices.ApplicationPreference.DryRunCount = this.DryRunCount;


            ApplicationServices.ApplicationPreference.DryJumpSpeed = this.DryJumpSpeed;
            ApplicationServices.ApplicationPreference.DryMarkDelay = this.DryMarkDelay;
            ApplicationServices.ApplicationPreference.DryJumpDelay = this.DryJumpDelay;
            ApplicationServices.ApplicationPreference.DryLaserOnDelay = this.DryLaserOnDelay;
            ApplicationServices.ApplicationPreference.DryLaserOffDelay = this.DryLaserOffDelay;
            ApplicationServices.ApplicationPreference.DryPolyDelay = this.DryPolyDelay;
            ApplicationServices.ApplicationPreference.DryPipelineDelay = this.DryPipelineDelay;


            ApplicationServices.ApplicationPreference.LaserBeamWidth = this.LaserBeamWidth;

            // The preferred laser type is written as it stands, which after
            // RefreshPreferredLaserType is usually a name from LaserTypeList.
            ApplicationServices.ApplicationPreference.PreferredLaserType = this.PreferredLaserType;
            ApplicationServices.ApplicationPreference.EnableVariablePolyDelay = this.EnableVariablePolygonDelay;
            ApplicationServices.ApplicationPreference.MaximumSegmentationError = this.MaximumSegmentationError;
            ApplicationServices.ApplicationPreference.EnableImageStreamingByDefault = this.EnableImageStreamingByDefault;


            ApplicationServices.ApplicationPreference.ExcludeUserScripts = this.ExcludeUserScripts;

            ApplicationServices.ApplicationPreference.LaserModulationDelay = this.LaserModulationDelay;
            ApplicationServices.ApplicationPreference.LaserOffLag = this.LaserOffLag;
            ApplicationServices.ApplicationPreference.LaserPulseSkew = this.LaserPulseSkew;
            ApplicationServices.ApplicationPreference.cbRTTracing = this.cbRTTracing;

            ApplicationServices.ApplicationPreference.LaserProfileSaveMode = this.LaserProfileSaveMode;

            ApplicationServices.ApplicationPreference.ImportIntoMultipleDrillShapes = this.ImportIntoMultipleDrillShapes;

            ApplicationServices.ApplicationPreference.SimulatedSkyWritingEnabled = this.SimulatedSkyWritingEnabled;

            ApplicationServices.ApplicationPreference.EnableReverseMappingFromFrequencyToWaveform = this.EnableReverseMappingFromFrequencyToWaveform;

            // If the preference holds no settings object, a new default
            // PolygonScanningHeadSettings is stored first, and it stays there when the page has no
            // settings of its own.
            if (ApplicationServices.ApplicationPreference.PolygonScanningHeadSupportData == null)
            {
                ApplicationServices.ApplicationPreference.PolygonScanningHeadSupportData = new PolygonScanningHeadSettings();
            }
            if (ApplicationServices.ApplicationPreference.PolygonScanningHeadSupportData != null)
            {
                // A clone is committed, so later edits on this page do not change the object now
                // held by the preference.
                if (PolygonScanningHeadData != null)
                    ApplicationServices.ApplicationPreference.PolygonScanningHeadSupportData = (PolygonScanningHeadSettings)PolygonScanningHeadData.Clone();
            }
        }

        public bool SimulatedSkyWritingEnabled
        {
            get
            {
                // Copied from and back to the preference field of the same name.
                return GetFromStore(() => SimulatedSkyWritingEnabled);
            }
            set
            {
                this.SetToStore(() => SimulatedSkyWritingEnabled, value);
            }
        }

        /// <summary>
        /// Verify property values.
        /// </summary>
        /// <returns>Returns True if there is no error, otherwise False.</returns>
        public bool ValidateValues()
        {
            return true;
        }

        /// <summary>
        /// Initialize the view model.
        /// </summary>
        private void InitializeViewModel()
        {

            // Copies each preference value into the store; called once, from the constructor,
            // after the preference-changed handler has been attached.
            this.DryRunSpeed = ApplicationServices.ApplicationPreference.DryRunSpeed;
            this.DryRunCount = ApplicationServices.ApplicationPreference.DryRunCount;

            this.DryJumpSpeed = ApplicationServices.ApplicationPreference.DryJumpSpeed;
            this.DryMarkDelay = ApplicationServices.ApplicationPreference.DryMarkDelay;
            this.DryJumpDelay = ApplicationServices.ApplicationPreference.DryJumpDelay;
            this.DryLaserOnDelay = ApplicationServices.ApplicationPreference.DryLaserOnDelay;
            this.DryLaserOffDelay = ApplicationServices.ApplicationPreference.DryLaserOffDelay;
            this.DryPolyDelay = ApplicationServices.ApplicationPreference.DryPolyDelay;
            this.DryPipelineDelay = ApplicationServices.ApplicationPreference.DryPipelineDelay;

            this.LaserBeamWidth = ApplicationServices.ApplicationPreference.LaserBeamWidth;

            // The unit is loaded before the segmentation bounds below, because their conversion
            // targets ApplicationUnit; its setter also raises notifications for every
            // unit-dependent label and limit.
            this.ApplicationUnit = ApplicationServices.ApplicationPreference.ApplicationDefaultUnit;
            this.EnableVariablePolygonDelay = ApplicationServices.ApplicationPreference.EnableVariablePolyDelay;
            this.MaximumSegmentationError = ApplicationServices.ApplicationPreference.MaximumSegmentationError;
            this.EnableImageStreamingByDefault = ApplicationServices.ApplicationPreference.EnableImageStreamingByDefault;

            // XFactor is the divisor in the minimum below, and with float arithmetic a zero factor
            // yields infinity rather than an exception.
            float factor = ApplicationServices.ApplicationPreference.XFactor; // speed of light is approx. 3E08 m/s
            // The minimum is computed in inches and then converted; for example an XFactor of 1000
            // gives 3e08 / 1000 / 1e09 * 10000 = 3.0 inches, which is 76.2 in a millimeter unit.
            this.MaximumSegmentationErrorMin = Unit.ConvertToUnits(Unit.Inches, this.ApplicationUnit, (const_speed_of_light / factor / 1e09f * 10000.0f)); // 10000 = PRESET_SPEED
            // The upper bound is 25.4 millimeters, one inch, converted to the application unit.
            this.MaximumSegmentationErrorMax = Unit.ConvertToUnits(Unit.Millimeters, this.ApplicationUnit, 25.4f);

            // Has to run before RefreshPreferredLaserType, which appends names to the list this
            // creates.
            this.InitializeCardComboBox();
            this.ExcludeUserScripts = ApplicationServices.ApplicationPreference.ExcludeUserScripts;
            this.cbRTTracing = ApplicationServices.ApplicationPreference.cbRTTracing;
            this.LaserModulationDelay = ApplicationServices.ApplicationPreference.LaserModulationDelay;
            this.LaserOffLag = ApplicationServices.ApplicationPreference.LaserOffLag;
            this.LaserPulseSkew = ApplicationServices.ApplicationPreference.LaserPulseSkew;
            this.LaserProfileSaveMode = ApplicationServices.ApplicationPreference.LaserProfileSaveMode;
            this.ImportIntoMultipleDrillShapes = ApplicationServices.ApplicationPreference.ImportIntoMultipleDrillShapes;
            this.SimulatedSkyWritingEnabled = ApplicationServices.ApplicationPreference.SimulatedSkyWritingEnabled;
            // Cloned so that edits on the page leave the preference's object unchanged until
            // CommitValues.
            if (ApplicationServices.ApplicationPreference.PolygonScanningHeadSupportData != null)
            {
                 this.PolygonScanningHeadData = (PolygonScanningHeadSettings)
                ApplicationServices.ApplicationPreference.PolygonScanningHeadSupportData.Clone();
            }
            this.EnableReverseMappingFromFrequencyToWaveform = ApplicationServices.ApplicationPreference.EnableReverseMappingFromFrequencyToWaveform;
            
            // Runs last and passes the stored preferred name, so that name is kept if it is still
            // in the list; otherwise the first sorted name is chosen.
            this.RefreshPreferredLaserType(ApplicationServices.ApplicationPreference.PreferredLaserType);
        }

        /// <summary>
        /// Handles the edit property button click.
        /// </summary>
        private void HandleEditLaserSettingsCommand()
        {
            this.ShowEditLaserWindow();
        }

        /// <summary>
        /// Handles the GetFromDeviceCommand.
        /// </summary>
        private void HandleGetFromDeviceCommand()
        {
            this.GetPolygonScanningHeadDataFromDevice();
        }

        /// <summary>
        /// Checks if the GetFromDeviceCommand can be executed.
        /// </summary>
        private bool CanHandleGetFromDeviceCommand()
        {
            // True only while the scanning service has a selected device whose status is Connected
            // or Disconnected.
            return this.IsMarkingDeviceSelected();
        }


        /// <summary>
        /// Shows the edit laser settings dialog.
        /// </summary>
        private void ShowEditLaserWindow()
        {
            // The dialog receives the laser types used by open projects, the current unit, the
            // default speed (updated on XFactor changes) and the reverse-mapping flag, and is then
            // initialized with the preferred type.
            LaserSettingsViewModel vm =
                new LaserSettingsViewModel(this.GetLaserTypesInUse(), this.ApplicationUnit, this._defaultNormalSpeed, this.EnableReverseMappingFromFrequencyToWaveform);
            vm.InitializeViewModel(this.PreferredLaserType);

            LaserSettingsEditorView dialog = new LaserSettingsEditorView(vm);
            dialog.ShowInTaskbar = false;
            dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // Blocks until the dialog closes; the application then refills its available laser
            // types so the list below reflects any changes made in the dialog.
            WindowHelper.ShowDialog(dialog);

            ApplicationServices.RefillAvailableLaserTypes();
            // The current choice is saved before the list is cleared so RefreshPreferredLaserType
            // can keep it if that name still exists. If the name was removed, the first sorted
            // name is chosen, or the stored preference value when the list is empty.
            String currentPreferredLaserType = this.PreferredLaserType;
            this.LaserTypeList.Clear();
            this.RefreshPreferredLaserType(currentPreferredLaserType);
        }

        /// <summary>
        /// Determine if a project is in use with regard to a certain laser */
        /// </summary>
        /// <returns>A list of laser type name in use</returns>
        private Collection<String> GetLaserTypesInUse()
        {
            Collection<String> listLaserType = new Collection<string>();
            // Walks each open project editor, casting each item to IProjectEditor, and merges
            // their in-use laser names without duplicates; for example, projects using [A, B] and
            // [B, C] give [A, B, C] in first-seen order.
            IEnumerator i = ApplicationServices.ProjectEditorManager.ProjectEditors.GetEnumerator();
            while (i.MoveNext())
            {
                /* For each project that is opened */
                Collection<String> listPreciseLaserType = ((IProjectEditor)i.Current).ProjectTypeManager.GetLaserTypesInUse();

                // A project that reports null contributes nothing, and the other projects are
                // still merged.
                if (listPreciseLaserType != null)
                {
                    // list may be null if a new project is created and the
                    // laser preferences are opened.
                    foreach (String currLaser in listPreciseLaserType)
                    {
                        if (!listLaserType.Contains(currLaser))
                            listLaserType.Add(currLaser);
                    }
                }
            }
            return listLaserType;
        }

        /// <summary>
        /// Initialize the laser card combobox. Queries laser settings from the application.
        /// </summary>
        private void InitializeCardComboBox()
        {
            // Only creates an empty list; names are added later by RefreshPreferredLaserType.
            this.LaserTypeList = new ObservableCollection<string>();
        }

        private void RefreshPreferredLaserType( String Prefer)
        {
            // When AvailableLaserTypes is null no names are added, and on an empty list the choice
            // falls back to the stored preference value.
            if (ApplicationServices.AvailableLaserTypes != null)
            {
                List<String> LaserTypeNameList = new List<String>();
                // Names are taken from each LaserSettings' Laser.Name and sorted with List.Sort's
                // default comparer. They are then appended to whatever LaserTypeList already
                // holds, which is why callers clear or recreate the list first, as
                // ShowEditLaserWindow and InitializeCardComboBox do.
                foreach (LaserSettings currLaserSetting in ApplicationServices.AvailableLaserTypes.Values )
                {
                    LaserTypeNameList.Add(currLaserSetting.Laser.Name);
                }
                LaserTypeNameList.Sort();

                foreach (String itemName in LaserTypeNameList)
                {
                    this.LaserTypeList.Add(itemName);
                
                }
            }

            String LaserPreference = ApplicationServices.ApplicationPreference.PreferredLaserType;
            // For example, with list [Alpha, Beta], a Prefer of Beta keeps Beta, while Gamma,
            // which is not in the list, selects Alpha.
            if (LaserTypeList.Contains(Prefer))
            {
                LaserPreference = Prefer;
            }
            else if( LaserTypeList.Count > 0)
            {
                LaserPreference = LaserTypeList[0];
            
            }
            this.PreferredLaserType = LaserPreference;
        }

        /// <summary>
        /// Handler in response of Application preferences changed notification. 
        /// </summary>
        private void OnApplicationPreferenceChanged(object sender, ApplicationPreferenceChangedEventArgs args)
        {

            // Only two preference names are handled, compared case-insensitively; every other
            // change is ignored.
            if (string.Compare(args.ChangedPropertyName, ApplicationPreference.ApplicationDefaultUnitPropertyName, StringComparison.OrdinalIgnoreCase) == 0)
            {

                // Values are converted from the unit still stored in ApplicationUnit to the unit
                // carried in ChangedProperty, held here in oldDefaultUnit, and only afterwards is
                // ApplicationUnit replaced by it.
                Unit oldDefaultUnit = (Unit) args.ChangedProperty;

                // For example, a DryRunSpeed of 2 held in inches becomes 50.8 when the unit in
                // ChangedProperty is millimeters.
                this.DryRunSpeed = Unit.ConvertToUnits(this.ApplicationUnit, oldDefaultUnit, this.DryRunSpeed);
                this.DryJumpSpeed = Unit.ConvertToUnits(this.ApplicationUnit, oldDefaultUnit, this.DryJumpSpeed);
                this.LaserBeamWidth = Unit.ConvertToUnits(this.ApplicationUnit, oldDefaultUnit, this.LaserBeamWidth);
                this.MaximumSegmentationError = Unit.ConvertToUnits(this.ApplicationUnit, oldDefaultUnit, this.MaximumSegmentationError);
                this.MaximumSegmentationErrorMax = Unit.ConvertToUnits(this.ApplicationUnit, oldDefaultUnit, this.MaximumSegmentationErrorMax);
                this.MaximumSegmentationErrorMin = Unit.ConvertToUnits(this.ApplicationUnit, oldDefaultUnit, this.MaximumSegmentationErrorMin);
                // Of the polygon settings only MarkingSpeed is converted, and only when the
                // settings object exists.
                if (this.PolygonScanningHeadData != null)
                {
                    this.PolygonScanningHeadData.MarkingSpeed = Unit.ConvertToUnits(this.ApplicationUnit, oldDefaultUnit, this.PolygonScanningHeadData.MarkingSpeed);
                }
                // Set last so that every conversion above reads the previous unit as its source;
                // the setter then raises notifications for the unit-dependent labels and limits.
                this.ApplicationUnit = (Unit) args.ChangedProperty;
            }
            else if (String.Compare(args.ChangedPropertyName, ApplicationPreference.XFactorPropertyName, StringComparison.OrdinalIgnoreCase) == 0)
            {
                // 10000 = PRESET_SPEED
                float xFactor = (float)args.ChangedProperty;
                // ChangedProperty must hold a boxed float or the cast throws InvalidCastException.
                // The new default speed uses the same speed-of-light term as the segmentation
                // minimum; for example an xFactor of 1000 gives 3.0 inches, converted to the
                // application unit.
                this._defaultNormalSpeed = Unit.ConvertToUnits(new Unit(UnitType.Inch),this.ApplicationUnit, (const_speed_of_light / 1e09f * 10000.0f / xFactor));
            }
        }


        private void HandleEditDrillRecipeCommand()
        {
            var drillConfig = ApplicationServices.DrillConfigurationEditor;
            // Returns without showing anything when no drill configuration editor is available.
            if (drillConfig == null)
            {
                return;
            };

            // Bundles the three delay values as they stand on this page, so the editor sees page
            // edits that have not been committed yet.
            var laserProps = new JumpAndDrillingLaserProperties(LaserModulationDelay, LaserPulseSkew, LaserOffLag);
            // Laser settings are looked up by the current PreferredLaserType, while
            // ShowModulationAsFrequency is read from ApplicationPreference.Instance rather than
            // from ApplicationServices.ApplicationPreference.
            drillConfig.LoadDrillConfigurationEditor(ApplicationUnit, this.ApplicationServices.GetLaserSettingOfLaserType(this.PreferredLaserType), laserProps,
                                                     ApplicationPreference.Instance.ShowModulationAsFrequency, EnableReverseMappingFromFrequencyToWaveform);
            var dialogResult = drillConfig.ShowConfigurationWidow();

        }

        private void HandleEditDrillMappingFilesCommand()
        {
            // A fresh mapping editor and view model are created on each invocation and shown
            // modally.
            DrillRecipeMappingEditor dialog = new DrillRecipeMappingEditor(new DrillRecipeMappingEditorVM());
             
            WindowHelper.ShowDialog(dialog);
        }

        private void HandleEditLaserRecipeCommand()
        {
            var laserConfig = this.ApplicationServices.LaserConfigurationEditor;
            // Returns without showing anything when no laser configuration editor is available.
            if (laserConfig == null)
            {
                return;
            };

            laserConfig.LoadLaserConfigurationEditor(this.ApplicationServices,ApplicationUnit, PreferredLaserType, LaserProfileSaveMode, 
                                                    ApplicationPreference.Instance.ShowModulationAsFrequency, EnableReverseMappingFromFrequencyToWaveform);
            // Set after loading and before the editor is shown.
            laserConfig.EnableSelectProfileButton = true;
            var dialogResult = laserConfig.ShowConfigurationWidow();

        }

        private void HandleEditLaserMappingFilesCommand()
        {
            LaserRecipeMappingEditor dialog = new LaserRecipeMappingEditor(new LaserRecipeMappingEditorVM());
            WindowHelper.ShowDialog(dialog);
            // After the modal mapping editor closes, the editing service is told that the
            // preference named ExcludeDrillMappingNames changed, with null as the value; this
            // page's own handler ignores that name.
            this._applicationPreferenceEditingServices.OnApplicationPreferenceChanged("ExcludeDrillMappingNames", null);
        }

        private bool IsMarkingDeviceSelected()
        {



            var selectedDevice = this.ApplicationServices.ScanningService.SelectedDevice;
          

            // A selected device counts only when its status is Connected or Disconnected; any
            // other status, or no selected device, disables GetFromDeviceCommand.
            if ((selectedDevice != null)
                && ((selectedDevice.ConnectionStatus == ConnectionStatus.Connected) || (selectedDevice.ConnectionStatus == ConnectionStatus.Disconnected)))
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Get polygon scanning head data from device.
        /// In case connection to card fails or card does not support requested parameter, message is given to user.
        /// </summary>
        private void GetPolygonScanningHeadDataFromDevice()
        {
            var device = this.ApplicationServices.ScanningService.SelectedDevice;


            // Repeats the device test of IsMarkingDeviceSelected: with no device nothing happens,
            // and any status other than Connected or Disconnected shows the localized error.
            if (device != null)
            {
                if ((device.ConnectionStatus == ConnectionStatus.Connected) || (device.ConnectionStatus == ConnectionStatus.Disconnected))
                {
                    DeviceConfigurationData currentConfiguration = this.ApplicationServices.ScanningService.GetDeviceConfigurationData(device);
                    // Configuration is read from the scanning service and written into the
                    // existing PolygonScanningHeadData in the current unit, so that object has to
                    // exist. Change notifications are raised by hand because its contents change
                    // in place and do not pass through SetToStore.
                    RasterShapeSupportiveUtil.UpdatePolygonScanningHeadSettings(this.PolygonScanningHeadData, currentConfiguration, this.ApplicationUnit);
                    this.RaisePropertyChanged(() => this.PolygonScanningHeadData);
                    this.RaisePropertyChanged("IsVariableSpeedMode");
                    this.RaisePropertyChanged("IsDiscreteSpeedMode");
                }
                else
                {
                    MessageBoxUtil.ShowError(LocalizingResources.ErrMsg_LaserEditorControlVM_BtnGetFromCard);
                }
            }
        }

        /// <summary>
        /// Stops following the preference changes of the dialog that made this page.
        /// </summary>
        public void Dispose()
        {
            // Removing a newly created delegate works because delegate equality compares target
            // and method, so this detaches the handler added in the constructor.
            this._applicationPreferenceEditingServices.ApplicationPreferenceChanged -= new EventHandler<ApplicationPreferenceChangedEventArgs>(this.OnApplicationPreferenceChanged);
        }

        #endregion // Methods
    }
}
