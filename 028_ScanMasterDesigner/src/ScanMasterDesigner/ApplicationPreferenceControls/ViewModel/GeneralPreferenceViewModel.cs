/*
 * Backs the General page of the application preferences. The constructor copies the saved values
 * from ApplicationServices.ApplicationPreference into this object, and the page edits that copy
 * through bound properties and commands. CommitValues writes the copy back. Some values live in
 * the base class's store through GetFromStore and SetToStore, and the rest live in plain fields.
 * The constructor scans the profile folders for raster, vector-mapping and hatch profile files to
 * fill three name lists, each with a chosen default. A few settings are also broadcast at once
 * through the editing service's OnApplicationPreferenceChanged, and changing UnitType rescales the
 * unit-dependent lengths and hatch patterns in place.
 */
namespace ScanMasterDesigner.ApplicationPreferenceControls.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using WelveVex.ScanDevice.Base;
    using Ixtador.Framework;
    using Ixtador.Framework.Hatch;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.Util;
    using ScanMasterDesigner.ApplicationPreferenceControls.View;
    using ScanMasterDesigner.Framework;
    using ScanMasterDesigner.Framework.Extensions;
    using ScanMasterDesigner.Framework.Localizing;
    using ScanMasterDesigner.Framework.Native;
    using ScanMasterDesigner.Framework.Wpf;
    using ScanMasterDesigner.Framework.Wpf.Controls;
    using ScanMasterDesigner.Framework.UsersAndGroups;
    using System.Windows.Forms;
    using HatchPattern = Ixtador.Framework.Hatch.HatchPattern;

    /// <summary>
    /// Serves as the General item of the preference editor: it supplies the category and item
    /// names, the view template and itself as view model, and it commits edits on request. The
    /// constructor reads the profile folders and the installed fonts, so building it touches the
    /// disk and can throw when a folder is missing.
    /// </summary>
    internal class GeneralPreferenceViewModel : PropertyStoreViewModelBase, IProjectTypePreferenceEditor
    {
        #region Fields

        /// <summary>
        /// Used to broadcast some changes before commit, and its ApplicationPreferenceChanged event
        /// is what triggers the vector-mapping list to reload.
        /// </summary>
        private IProjectTypePreferenceEditingService ProjectTypePreferenceEditingService;
        /// <summary>
        /// Replaced with a new dialog on each EditExternalToolsCommandAction; the view model beside
        /// it keeps the edited tool list that the method reads back after the dialog closes.
        /// </summary>
        private ExternalToolWindow externalToolWindow;
        private ExternalToolWindowVM externalToolWindowViewModel;
        /// <summary>
        /// Not kept in the property store, so assigning it here or through
        /// EnableShapeBondaryBoxEditingMode raises no change notification from this class.
        /// </summary>
        public ShapeEditingStyle EditingStyle;
        /// <summary>
        /// Upper limit for both dash distances, exposed as DashLineDistanceMaximumValue. The
        /// UnitType setter recomputes it as 20 inches in the new unit, so with millimetres it
        /// becomes 508.
        /// </summary>
        private float ShapeBoundaryLineSize;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private IApplicationService applicationServices;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool showHatchInitializeWindow;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool isGenerateHatchInScanDevice;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<FontHolder> fontList;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool applyDefaultFillingToTextsOfImportingFiles;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Dictionary<RasterResolutionUnitStyle, string> resolutionUnitList;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private RasterResolutionUnitStyle resolutionUnit;

        /// <summary>
        /// Holds file names without extension, not paths. It is cleared and refilled in place by
        /// RefreshAvailableRasterProfileList, so bindings keep the same collection object.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ObservableCollection<string> rasterProfileNameList;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string defaultRasterProfileName;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ObservableCollection<string> vectorMappingFileNameList;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string defaultVectorMappingFileName;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ObservableCollection<string> hatchProfileNameList;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string defaultHatchProfileName;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// The order of the steps matters. The services must be set before the vector list refresh,
        /// which reads ApplicationServices. The lists and FontList must exist before
        /// LoadAllPreferences, whose Select methods and font lookup search them.
        /// </summary>
        public GeneralPreferenceViewModel(IApplicationService applicationService, IProjectTypePreferenceEditingService projectTypePreferenceEditingService)
        {
            this.applicationServices = applicationService;
            this.ProjectTypePreferenceEditingService = projectTypePreferenceEditingService;
            // Built before LoadAllPreferences because SearchDefaultFontByName looks the saved font
            // name up in this list.
            FontList = BuildFontList();

            ResolutionUnitList = new Dictionary<RasterResolutionUnitStyle, string>();
            ResolutionUnitList.Add(RasterResolutionUnitStyle.DotsPerMM, LocalizingResources.RasterProfileResolutionUnit_PixelsPerMillimeter);
            ResolutionUnitList.Add(RasterResolutionUnitStyle.DotsPerInch, LocalizingResources.RasterProfileResolutionUnit_PixelsPerInch);
            // Only a starting value: LoadAllPreferences sets UnitType, and the UnitType setter
            // overwrites this value with 20 inches in the loaded unit.
            ShapeBoundaryLineSize = 20F;

            // Each list must exist before its refresh, which calls Clear on it. The default name
            // is still null at this point, so the refresh selects the first file found until
            // LoadAllPreferences reselects the saved name.
            this.RasterProfileNameList = new ObservableCollection<string>();
            this.RefreshAvailableRasterProfileList();

            this.VectorMappingFileNameList = new ObservableCollection<string>();
            // This refresh takes its default from the saved preference directly, not from a field,
            // so it selects the saved name even before LoadAllPreferences runs.
            this.RefreshVectorMappingFileNameList();

            this.HatchProfileNameList = new ObservableCollection<string>();
            // Hatch profile folder enumeration rethrows its exception, so a missing HatchProfile
            // folder makes the constructor fail here.
            this.RefreshHatchProfileList();

            projectTypePreferenceEditingService.ApplicationPreferenceChanged += this.ApplicationPreference_ApplicationPreferenceChanged;
            // Runs last because it depends on the services, the font list and all three filled
            // name lists.
            this.LoadAllPreferences();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Each read builds a new command object around ResetLayoutCommandAction.
        /// </summary>
        public DelegateCommand ResetLayoutCommand
        {
            get
            {
                return new DelegateCommand(() => this.ResetLayoutCommandAction());
            }
        }

        public DelegateCommand EditExternalToolsCommand
        {
            get
            {
                return new DelegateCommand(() => this.EditExternalToolsCommandAction());
            }
        }

        /// <summary>
        /// Item1 is the text shown to the user and Item2 is the culture name. Selecting an entry
        /// stores Item2 in SelectedLanguage.
        /// </summary>
        public Tuple<string, string>[] Languages
        {
            get
            {
                return new Tuple<string, string>[]
                {
                    new Tuple<string, string>(LocalizingResources.Language_English, ApplicationCulture.EnUsCulture),
                    new Tuple<string, string>(LocalizingResources.Language_Chinese, ApplicationCulture.ZhCnCulture),
                    new Tuple<string, string>(ApplicationCulture.EnUsCulture, ApplicationCulture.EnUsCulture)
                };
            }
        }

        /// <summary>
        /// Holds a culture name. CommitValues compares it case-insensitively with the saved culture
        /// and applies it only when they differ.
        /// </summary>
        public string SelectedLanguage
        {
            get
            {
                return GetFromStore(() => this.SelectedLanguage);
            }

            set
            {
                SetToStore(() => this.SelectedLanguage, value);
            }
        }

        /// <summary>
        /// Evaluated against UserManager on every read, so it follows the current user's rights
        /// each time the binding asks.
        /// </summary>
        public bool IsPropertyEditable
        {
            get
            {
                return UserManager.IsFeatureAllowed(RuleMatrix.ApplicationRule.ModifyApplicationPreference.GeneralSettings);
            }
        }

        public string OutputWindowFont
        {
            get
            {
                return this.GetFromStore(() => this.OutputWindowFont);
            }

            set
            {
                this.SetToStore(() => this.OutputWindowFont, value);
            }
        }

        public float OutputWindowFontSize
        {
            get
            {
                return this.GetFromStore(() => this.OutputWindowFontSize);
            }

            set
            {
                this.SetToStore(() => this.OutputWindowFontSize, value);
            }
        }

        public int ScriptAssistantPort
        {
            get
            {
                return this.GetFromStore(() => this.ScriptAssistantPort);
            }

            set
            {
                this.SetToStore(() => this.ScriptAssistantPort, value);
            }
        }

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
        /// Enumerates the installed font families again on every read and keeps only families that
        /// offer a regular style. It yields their names.
        /// </summary>
        public IEnumerable<string> SystemFonts
        {
            get
            {
                var fonts = new System.Drawing.Text.InstalledFontCollection();
                return fonts.Families.Where(f => f.IsStyleAvailable(System.Drawing.FontStyle.Regular)).Select(f => f.Name);
            }
        }

        /// <summary>
        /// Broadcasts only when the value actually changes. The change is sent under the name
        /// "NumericTextBoxDecimalPlaces", so listeners see the new count before CommitValues.
        /// Because of the guard, the load in LoadAllPreferences broadcasts only when the saved
        /// value differs from the store's current one.
        /// </summary>
        public int NumericTextBoxDecimalPlacesToShow
        {
            get
            {
                return this.GetFromStore(() => this.NumericTextBoxDecimalPlacesToShow);
            }

            set
            {
                if (this.NumericTextBoxDecimalPlacesToShow != value)
                {
                    this.SetToStore(() => this.NumericTextBoxDecimalPlacesToShow, value);
                    this.ProjectTypePreferenceEditingService.OnApplicationPreferenceChanged("NumericTextBoxDecimalPlaces", value);
                }
            }
        }

        /// <summary>
        /// The setter has no equality check, so every assignment broadcasts the new unit and reruns
        /// the conversions. Example: switching from millimetres to inches turns a break length of
        /// 25.4 into 1. The unit-dependent lengths are all converted from the old unit to the new
        /// one.
        /// </summary>
        public UnitType UnitType
        {
            get
            {
                return this.GetFromStore(() => this.UnitType);
            }

            set
            {
                // Captured before storing the new value, because the conversions below need both
                // the old and the new unit.
                Unit currentUnit = new Unit(this.UnitType);
                this.SetToStore(() => this.UnitType, value);
                Unit newUnit = new Unit(value);
                this.ProjectTypePreferenceEditingService.OnApplicationPreferenceChanged(ApplicationPreference.ApplicationDefaultUnitPropertyName, newUnit);

                // During LoadAllPreferences these conversions act on values the store held before
                // loading. The saved lengths assigned right after UnitType then replace them.
                this.MarkingProcessBreakLength = Unit.ConvertToUnits(currentUnit, newUnit, this.MarkingProcessBreakLength);
                this.DashLineDashDistance = Unit.ConvertToUnits(currentUnit, newUnit, this.DashLineDashDistance);
                this.DashLineSpaceDistance = Unit.ConvertToUnits(currentUnit, newUnit, this.DashLineSpaceDistance);
                this.ShapeBoundaryLineSize = Unit.ConvertToUnits(Unit.Inches, newUnit, 20);
                // Rescales the default hatch patterns item by item. This is skipped while
                // DefaultHatchProperties is null, which is how it stands before LoadAllPreferences
                // assigns it.
                this.ChangeDefaultHatchPatternPropertiesUnit(currentUnit, newUnit);

                // Raised explicitly because both derived properties read values this setter has
                // just changed.
                this.RaisePropertyChanged(() => this.CurrentUnitName);
                this.RaisePropertyChanged(() => this.DashLineDistanceMaximumValue);
            }
        }

        /// <summary>
        /// Broadcasts on every assignment, including the one made during LoadAllPreferences, even
        /// when the value did not change.
        /// </summary>
        public bool ShowCircleDrillPatternFullContent
        {
            get
            {
                return this.GetFromStore(() => this.ShowCircleDrillPatternFullContent);
            }

            set
            {
                this.SetToStore(() => this.ShowCircleDrillPatternFullContent, value);
                this.ProjectTypePreferenceEditingService.OnApplicationPreferenceChanged(
                    nameof(ApplicationPreference.ShowCircleDrillPatternFullContent), this.ShowCircleDrillPatternFullContent);
            }
        }

        public bool ShowModulationAsFrequency
        {
            get
            {
                return this.GetFromStore(() => this.ShowModulationAsFrequency);
            }

            set
            {
                this.SetToStore(() => this.ShowModulationAsFrequency, value);
            }
        }

        public ReferencePositionStyle ReferencePositionType
        {
            get
            {
                return this.GetFromStore(() => this.ReferencePositionType);
            }

            set
            {
                this.SetToStore(() => this.ReferencePositionType, value);
            }
        }

        /// <summary>
        /// Maps the flag onto EditingStyle: true gives bounding-box editing and false gives
        /// specific-shape editing. The getter returns true only for BoundingBoxEditing.
        /// </summary>
        public bool EnableShapeBondaryBoxEditingMode
        {
            get
            {
                return this.EditingStyle == ShapeEditingStyle.BoundingBoxEditing;
            }

            set
            {
                if (value)
                {
                    this.EditingStyle = ShapeEditingStyle.BoundingBoxEditing;
                }
                else
                {
                    this.EditingStyle = ShapeEditingStyle.SpecificShapeEditing;
                }
            }
        }

        public float MarkingProcessBreakLength
        {
            get
            {
                return this.GetFromStore(() => this.MarkingProcessBreakLength);
            }

            set
            {
                this.SetToStore(() => this.MarkingProcessBreakLength, value);
            }
        }

        /// <summary>
        /// Any unit type other than USStandard, including unknown ones, is labelled as millimetres.
        /// </summary>
        public string CurrentUnitName
        {
            get
            {
                UnitType ut = this.UnitType;
                switch (ut)
                {
                    case UnitType.Metric:
                        return LocalizingResources.GeneralUnitType_mm;

                    case UnitType.USStandard:
                        return LocalizingResources.GeneralUnitType_Inches;

                    default:
                        return LocalizingResources.GeneralUnitType_mm;
                }
            }
        }

        /// <summary>
        /// Plain field with no notification in the setter. CheckInitializeHatchWindowState raises
        /// the change for the view.
        /// </summary>
        public bool ShowHatchInitializeWindow
        {
            get
            {
                return this.showHatchInitializeWindow;
            }

            set
            {
                this.showHatchInitializeWindow = value;
            }
        }

        /// <summary>
        /// Holds the list that the unit change scales and that the hatch configuration editor
        /// receives. CommitValues hands that same reference to the preferences.
        /// </summary>
        public IList<HatchPattern> DefaultHatchProperties
        {
            get
            {
                return this.GetFromStore(() => this.DefaultHatchProperties);
            }

            set
            {
                this.SetToStore(() => this.DefaultHatchProperties, value);
            }
        }

        public DelegateCommand DefaultHatchPropertiesCommand
        {
            get
            {
                return new DelegateCommand(() => this.DefaultHatchPatternPropertiesCommandAction());
            }
        }

        public DelegateCommand DefaultRasterProfileCommand
        {
            get
            {
                return new DelegateCommand(() => this.DefaultRasterProfileCommandAction());
            }
        }

        public DelegateCommand DefaultHatchProfileCommand
        {
            get
            {
                return new DelegateCommand(() => this.DefaultHatchProfileCommandAction());
            }
        }

        /// <summary>
        /// True only while no default hatch profile name is selected.
        /// CheckInitializeHatchWindowState also forces ShowHatchInitializeWindow on in that case.
        /// </summary>
        public bool CanChangeShowHatchInitializeWindowState 
        {
            get
            {
                return string.IsNullOrEmpty(this.DefaultHatchProfileName) == true;
            }
        }

        public bool IsGenerateHatchInScanDevice
        {
            get
            {
                return this.isGenerateHatchInScanDevice;
            }

            set
            {
                this.isGenerateHatchInScanDevice = value;
            }
        }

        public List<FontHolder> FontList
        {
            get
            {
                return this.fontList;
            }

            set
            {
                this.fontList = value;
            }
        }

        /// <summary>
        /// Null when the saved name matches no entry in FontList. CommitValues then keeps the
        /// previously saved font name instead of clearing it.
        /// </summary>
        public FontHolder DefaultFont
        {
            get
            {
                return this.GetFromStore(() => this.DefaultFont);
            }

            set
            {
                this.SetToStore(() => this.DefaultFont, value);
            }
        }

        public bool ApplyDefaultFillingToTextsOfImportingFiles
        {
            get
            {
                return this.applyDefaultFillingToTextsOfImportingFiles;
            }

            set
            {
                this.applyDefaultFillingToTextsOfImportingFiles = value;
            }
        }

        public Dictionary<RasterResolutionUnitStyle, string> ResolutionUnitList
        {
            get
            {
                return this.resolutionUnitList;
            }

            set
            {
                this.resolutionUnitList = value;
            }
        }

        public RasterResolutionUnitStyle ResolutionUnit
        {
            get
            {
                return this.resolutionUnit;
            }

            set
            {
                this.resolutionUnit = value;
            }
        }

        public float DashLineDashDistance
        {
            get
            {
                return this.GetFromStore(() => this.DashLineDashDistance);
            }

            set
            {
                this.SetToStore(() => this.DashLineDashDistance, value);
            }
        }

        public float DashLineSpaceDistance
        {
            get
            {
                return this.GetFromStore(() => this.DashLineSpaceDistance);
            }

            set
            {
                this.SetToStore(() => this.DashLineSpaceDistance, value);
            }
        }

        /// <summary>
        /// Tracks ShapeBoundaryLineSize, so the allowed dash range is 1 up to 20 inches expressed
        /// in the current unit.
        /// </summary>
        public float DashLineDistanceMaximumValue
        {
            get
            {
                return ShapeBoundaryLineSize;
            }
        }

        public float DashLineDistanceMinimumValue
        {
            get
            {
                return 1.0f;
            }
        }

        /// <summary>
        /// Raises PropertyChanged for itself explicitly after storing. CommitValues blanks the
        /// saved raster profile name when this flag is off.
        /// </summary>
        public bool UseRasterProfile
        {
            get
            {
                return this.GetFromStore(() => this.UseRasterProfile);
            }

            set
            {
                this.SetToStore(() => this.UseRasterProfile, value);
                this.RaisePropertyChanged(() => this.UseRasterProfile);
            }
        }

        public ObservableCollection<string> RasterProfileNameList
        {
            get
            {
                return rasterProfileNameList;
            }

            set
            {
                rasterProfileNameList = value;
            }
        }

        /// <summary>
        /// Plain field whose setter raises nothing. Every method that assigns it raises
        /// DefaultRasterProfileName itself afterwards.
        /// </summary>
        public string DefaultRasterProfileName
        {
            get
            {
                return defaultRasterProfileName;
            }

            set
            {
                defaultRasterProfileName = value;
            }
        }

        public bool UseVectorMappingFile
        {
            get
            {
                return this.GetFromStore(() => this.UseVectorMappingFile);
            }

            set
            {
                this.SetToStore(() => this.UseVectorMappingFile, value);
                this.RaisePropertyChanged(() => this.UseVectorMappingFile);
            }
        }

        public ObservableCollection<string> VectorMappingFileNameList
        {
            get
            {
                return vectorMappingFileNameList;
            }

            set
            {
                vectorMappingFileNameList = value;
            }
        }

        public string DefaultVectorMappingFileName
        {
            get
            {
                return defaultVectorMappingFileName;
            }

            set
            {
                defaultVectorMappingFileName = value;
            }
        }

        public bool UseHatchProfile
        {
            get
            {
                return this.GetFromStore(() => this.UseHatchProfile);
            }

            set
            {
                this.SetToStore(() => this.UseHatchProfile, value);
                this.RaisePropertyChanged(() => this.UseHatchProfile);
            }
        }

        public ObservableCollection<string> HatchProfileNameList
        {
            get
            {
                return hatchProfileNameList;
            }

            set
            {
                hatchProfileNameList = value;
            }
        }

        public string DefaultHatchProfileName
        {
            get
            {
                return defaultHatchProfileName;
            }

            set
            {
                defaultHatchProfileName = value;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Reacts only to a change of the vector import profiles folder, matched
        /// case-insensitively. Every other preference change is ignored here.
        /// </summary>
        private void ApplicationPreference_ApplicationPreferenceChanged(object sender, ApplicationPreferenceChangedEventArgs e)
        {
            if (String.Compare(e.ChangedPropertyName, "VectorFileImportProfilesFolder", StringComparison.OrdinalIgnoreCase) == 0)
                this.RefreshVectorMappingFileNameList();
        }

        /// <summary>
        /// Acts only on OK; Cancel or any other result does nothing. The reset flag is saved before
        /// the editors close, so it stays saved even if closing is refused and no restart follows.
        /// </summary>
        private void ResetLayoutCommandAction()
        {
            string mbxText = LocalizingResources.ResetLayout_ApplicationNeedsToBeRestarted;
            DialogResult result = MessageBoxUtil.ShowQuestion(mbxText, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            switch (result)
            {
                case DialogResult.OK:
                    ApplicationPreference.Instance.ResetLayoutOnNextSave = true;
                    ApplicationPreference.Instance.Save();

                    //Close each project.
                    var tokenSource = this.ApplicationServices.ProjectEditorManager.TryCloseAllProjectEditors();

                    //Close application
                    if (tokenSource == true)
                    {
                        // Shutdown does not stop the lines after it from running. The new instance
                        // of the same executable is started with -AppClosedId and this process's
                        // id as its argument.
                        System.Windows.Application.Current.Shutdown();
                        string path = System.Windows.Forms.Application.ExecutablePath;
                        string argument = "-AppClosedId " + System.Diagnostics.Process.GetCurrentProcess().Id;
                        System.Diagnostics.Process proc = System.Diagnostics.Process.Start(path, argument);
                    }
                    break;
            }
        }

        /// <summary>
        /// Edits the tool list currently saved in the preferences. On OK the result goes straight
        /// to the preferences through SetExternalTools, not through CommitValues.
        /// </summary>
        private void EditExternalToolsCommandAction()
        {
            this.externalToolWindowViewModel = new ExternalToolWindowVM(this.ApplicationServices.ApplicationPreference.ExternalTools);
            this.externalToolWindow = new ExternalToolWindow(this.externalToolWindowViewModel);
            var isOk = WindowHelper.ShowDialog(this.externalToolWindow);
            if (isOk.Value == true)
            {
                this.ApplicationServices.ApplicationPreference.SetExternalTools(this.externalToolWindowViewModel.ExternalToolList);
            }
        }

        /// <summary>
        /// UnitType is loaded first because its setter converts the stored lengths and hatch
        /// patterns. The saved lengths loaded after it then overwrite whatever the conversion
        /// produced. Loading UnitType also broadcasts the unit once through the editing service.
        /// </summary>
        private void LoadAllPreferences()
        {
            var unit = this.ApplicationServices.ApplicationPreference.ApplicationDefaultUnit;

            this.UnitType = unit.UnitType;
            this.SelectedLanguage = this.ApplicationServices.ApplicationPreference.ApplicationCulture;
            this.OutputWindowFont = this.ApplicationServices.ApplicationPreference.OutputWindowFont;
            this.OutputWindowFontSize = this.ApplicationServices.ApplicationPreference.OutputWindowFontSize;
            this.ScriptAssistantPort = this.ApplicationServices.ApplicationPreference.ScriptAssistantPort;
            this.NumericTextBoxDecimalPlacesToShow = this.ApplicationServices.ApplicationPreference.NumericTextBoxDecimalPlacesToShow;
            this.ShowModulationAsFrequency = this.ApplicationServices.ApplicationPreference.ShowModulationAsFrequency;
            this.ShowCircleDrillPatternFullContent = this.ApplicationServices.ApplicationPreference.ShowCircleDrillPatternFullContent;
            this.ReferencePositionType = this.ApplicationServices.ApplicationPreference.ShapeDefaultReferencePosition;
            // Assigned to the field directly, so no property change is raised for
            // EnableShapeBondaryBoxEditingMode during load.
            this.EditingStyle = this.ApplicationServices.ApplicationPreference.ShapeDefaultEditingStyle;
            this.MarkingProcessBreakLength = this.ApplicationServices.ApplicationPreference.MarkingProcessBreakLength;
            this.DashLineDashDistance = this.ApplicationServices.ApplicationPreference.DashLineDashDistance;
            this.DashLineSpaceDistance = this.ApplicationServices.ApplicationPreference.DashLineSpaceDistance;
            // Needs FontList, which the constructor builds before this method runs.
            this.DefaultFont = this.SearchDefaultFontByName(this.ApplicationServices.ApplicationPreference.DefaultFontName);
            this.ShowHatchInitializeWindow = this.ApplicationServices.ApplicationPreference.ShowInitializeHatchWindow;
            this.DefaultHatchProperties = this.ApplicationServices.ApplicationPreference.DefaultHatchPatternProperties;
            this.ApplyDefaultFillingToTextsOfImportingFiles = this.ApplicationServices.ApplicationPreference.ApplyDefaultFillToTextWhenImportingFiles;
            this.IsGenerateHatchInScanDevice = this.ApplicationServices.ApplicationPreference.GenerateHatchInScanDevice;
            this.ResolutionUnit = this.ApplicationServices.ApplicationPreference.ResolutionUnit;


            // Each Use flag is loaded before its Select call, and the Select call then validates
            // the saved name against the files found on disk. A name whose file no longer exists
            // falls back to the first file listed.
            this.UseRasterProfile = this.ApplicationServices.ApplicationPreference.IsDefaultRasterProfileUse;
            this.SelectDefaultRasterProfile(this.ApplicationServices.ApplicationPreference.DefaultRasterProfileName);

            this.UseVectorMappingFile = this.ApplicationServices.ApplicationPreference.IsDefaultVectorMappingFileUse;
            this.SelectDefaultVectorMappingFile(this.ApplicationServices.ApplicationPreference.DefaultVectorMappingFileName);

            this.UseHatchProfile = this.ApplicationServices.ApplicationPreference.IsDefaultHatchProfileUse;
            this.SelectDefaultHatchProfile(this.ApplicationServices.ApplicationPreference.DefaultHatchProfileName);
            // Runs after the hatch profile name is settled, because it decides from that name
            // whether to force the initialize window on.
            this.CheckInitializeHatchWindowState();
        }

        private void ChangeDefaultHatchPatternPropertiesUnit(Unit currentUnit, Unit newUnit)
        {
            this.ChangeDefaultHatchPatternPropertiesUnit(currentUnit, newUnit, this.DefaultHatchProperties);
        }

        /// <summary>
        /// A null list is skipped. Otherwise HatchUtil.ScaleHatchPattern is called for each pattern
        /// with the old and new unit.
        /// </summary>
        private void ChangeDefaultHatchPatternPropertiesUnit(Unit currentUnit, Unit newUnit, IList<HatchPattern> patternList)
        {
            if (patternList != null)
            {
                foreach (var item in patternList)
                {
                    HatchUtil.ScaleHatchPattern(item, currentUnit, newUnit);
                }
            }
        }

        /// <summary>
        /// The editor receives the current list both as the patterns and as the second argument. It
        /// is set to accept an empty pattern list and to show its pattern control buttons. Only on
        /// OK is the list replaced, by the editor's PatternList; cancelling keeps the old one.
        /// </summary>
        private void DefaultHatchPatternPropertiesCommandAction()
        {
            var settingsViewModel = this.applicationServices.HatchConfigurationEditor;
            if (settingsViewModel != null)
            {
                settingsViewModel.Initialize(this.DefaultHatchProperties, this.DefaultHatchProperties, "Default hatch pattern profile", false, this.ApplicationServices.ApplicationPreference.ApplicationDefaultUnit);
                settingsViewModel.IsEmptyPatternsAccept = true;
                settingsViewModel.ShowHatchPatternControlButtons = true;
                bool isOk = settingsViewModel.ShowHatchConfigurationWidow();
                if (isOk == true)
                {
                    this.DefaultHatchProperties = settingsViewModel.PatternList;
                }
            }
        }

        /// <summary>
        /// Only ever turns the flag on, when no default hatch profile is selected. It never turns
        /// it off, and it raises both related properties either way.
        /// </summary>
        private void CheckInitializeHatchWindowState()
        {
            if (string.IsNullOrEmpty(this.DefaultHatchProfileName) == true)
            {
                this.ShowHatchInitializeWindow = true;
            }

            this.RaisePropertyChanged(() => this.ShowHatchInitializeWindow);
            this.RaisePropertyChanged(() => this.CanChangeShowHatchInitializeWindowState);
        }

        /// <summary>
        /// The editor is loaded with the saved default unit, not the possibly unsaved UnitType on
        /// this page. The beam width is converted from that unit to millimetres. On OK the hatch
        /// profile list is reloaded from disk.
        /// </summary>
        private void DefaultHatchProfileCommandAction()
        {
            if (this.applicationServices.HatchProfileConfigurationEditor != null)
            {
                this.applicationServices.HatchProfileConfigurationEditor.LoadHatchProfileConfigurationEditor(this.ApplicationServices, true, this.ApplicationServices.ApplicationPreference.ApplicationDefaultUnit, Unit.ConvertToUnits(this.ApplicationServices.ApplicationPreference.ApplicationDefaultUnit, Unit.Millimeters, this.ApplicationServices.ApplicationPreference.LaserBeamWidth), this.DefaultHatchProperties, this.ApplicationServices.ApplicationPreference.XFactor);
                var isOk = this.applicationServices.HatchProfileConfigurationEditor.ShowConfigurationWidow();
                if (isOk == true)
                {
                    this.RefreshHatchProfileList();
                }
            }
        }

        /// <summary>
        /// The selected name is read before Clear and assigned back afterwards, in case it changed
        /// while the list was emptied and refilled. SelectDefaultHatchProfile then keeps the name
        /// if its file still exists and otherwise falls back to the first name.
        /// </summary>
        private void RefreshHatchProfileList()
        {
            string profileName = this.DefaultHatchProfileName;
            this.HatchProfileNameList.Clear();
            var availableProfileList = BuildHatchProfileNameList();
            foreach (var item in availableProfileList)
            {
                this.HatchProfileNameList.Add(item);
            }

            this.DefaultHatchProfileName = profileName;
            this.SelectDefaultHatchProfile(this.DefaultHatchProfileName);
            this.RaisePropertyChanged(() => this.HatchProfileNameList);
            this.RaisePropertyChanged(() => this.DefaultHatchProfileName);
        }

        /// <summary>
        /// A non-empty name found in the list is kept, and anything else becomes the first entry.
        /// With profiles a and b, the name "c" becomes "a", and with an empty list the selection
        /// becomes null.
        /// </summary>
        private void SelectDefaultHatchProfile(string defaultProfile)
        {
            if (string.IsNullOrEmpty(defaultProfile) == false)
            {
                if (this.HatchProfileNameList.Contains(defaultProfile) == false)
                {
                    this.DefaultHatchProfileName = this.HatchProfileNameList.FirstOrDefault();
                }
                else
                {
                    this.DefaultHatchProfileName = defaultProfile;
                }
            }
            else
            {
                this.DefaultHatchProfileName = this.HatchProfileNameList.FirstOrDefault();
            }

            this.RaisePropertyChanged(() => this.DefaultHatchProfileName);
        }

        /// <summary>
        /// Returns the names, without extension, of hatch profile files that exist in the
        /// HatchProfile profile folder.
        /// </summary>
        private static IList<string> BuildHatchProfileNameList()
        {
            List<string> returnValues = new List<string>();
            string[] profileList = GetProfileFilePathList();
            foreach (string item in profileList)
            {
                if (string.IsNullOrEmpty(item) == false)
                {
                    string profileFilePath = item;
                    // Paths from Directory.GetFiles are rooted whenever ProfileFolder is. For a
                    // relative path the name is rebuilt under the HatchProfile folder with the
                    // profile extension.
                    if (Path.IsPathRooted(item) == false)
                    {
                        string profileName = Path.GetFileNameWithoutExtension(item) + ".xml";
                        profileFilePath = Path.Combine(ApplicationFolders.ProfileFolder, "HatchProfile", profileName);
                    }

                    // Only names of files that exist are listed, without extension, so "Fine.xml"
                    // is listed as "Fine".
                    if (File.Exists(profileFilePath) == true)
                    {
                        string profileName = Path.GetFileNameWithoutExtension(profileFilePath);
                        if (string.IsNullOrEmpty(profileName) == false)
                        {
                            returnValues.Add(profileName);
                        }
                    }
                }
            }

            return returnValues;
        }

        /// <summary>
        /// Directory.GetFiles treats a three-letter extension in its pattern as a prefix. "*.xml"
        /// therefore also returns files whose extension only begins with xml, and those pass the
        /// File.Exists check in BuildHatchProfileNameList.
        /// </summary>
        private static string[] GetProfileFilePathList()
        {
            try
            {
                string extension = ".xml";
                string workDir = System.IO.Path.Combine(ApplicationFolders.ProfileFolder, "HatchProfile");
                // A missing HatchProfile folder makes Directory.GetFiles throw. The catch
                // rethrows it unchanged, so the constructor fails with it.
                string[] workDirList = System.IO.Directory.GetFiles(workDir, "*" + extension);
                return workDirList;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// The page's current, possibly unsaved UnitType is passed along with the resolution unit.
        /// The list is reloaded from disk whatever the dialog returns.
        /// </summary>
        private void DefaultRasterProfileCommandAction()
        {
            var settingsViewModel = this.applicationServices.RasterProfileConfigurationEditor;
            if (settingsViewModel != null)
            {
                settingsViewModel.LoadRasterConfigurationEditor(this.UnitType, this.ResolutionUnit);
                bool isOk = settingsViewModel.ShowConfigurationWidow();
                this.RefreshAvailableRasterProfileList();
            }
        }

        /// <summary>
        /// Same pattern as RefreshHatchProfileList: it saves the selection, refills the list in
        /// place from the RasterProfiles folder, then restores or falls back to the first name.
        /// </summary>
        private void RefreshAvailableRasterProfileList()
        {
            var profileName = this.DefaultRasterProfileName;
            this.RasterProfileNameList.Clear();
            var availableProfileList = BuildRasterProfileNameList();
            foreach (var item in availableProfileList)
            {
                this.RasterProfileNameList.Add(item);
            }

            this.DefaultRasterProfileName = profileName;
            this.SelectDefaultRasterProfile(this.DefaultRasterProfileName);
            this.RaisePropertyChanged(() => this.RasterProfileNameList);
            this.RaisePropertyChanged(() => this.DefaultRasterProfileName);
        }

        /// <summary>
        /// Same rule as SelectDefaultHatchProfile: a missing or unknown name becomes the first
        /// listed profile, or null when none exist.
        /// </summary>
        private void SelectDefaultRasterProfile(string defaultProfile)
        {
            if (string.IsNullOrEmpty(defaultProfile) == false)
            {
                if (this.RasterProfileNameList.Contains(defaultProfile) == false)
                {
                    this.DefaultRasterProfileName = this.RasterProfileNameList.FirstOrDefault();
                }
                else
                {
                    this.DefaultRasterProfileName = defaultProfile;
                }
            }
            else
            {
                this.DefaultRasterProfileName = this.RasterProfileNameList.FirstOrDefault();
            }

            this.RaisePropertyChanged(() => this.DefaultRasterProfileName);
        }

        /// <summary>
        /// Same pattern as BuildHatchProfileNameList, but it uses the RasterProfiles folder and the
        /// raster recipe file extension.
        /// </summary>
        private static IList<string> BuildRasterProfileNameList()
        {
            List<string> returnValues = new List<string>();
            string[] profileList = GetRasterProfileFilePathList();
            foreach (string item in profileList)
            {
                if (string.IsNullOrEmpty(item) == false)
                {
                    string profileFilePath = item;
                    if (Path.IsPathRooted(item) == false)
                    {
                        string profileName = Path.GetFileNameWithoutExtension(item) + ScanMasterDesigner.Resources.NonLocalizingResources.Raster_RecipeFileExtension;
                        profileFilePath = Path.Combine(ApplicationFolders.ProfileFolder, "RasterProfiles", profileName);
                    }

                    if (File.Exists(profileFilePath) == true)
                    {
                        string profileName = Path.GetFileNameWithoutExtension(profileFilePath);
                        if (string.IsNullOrEmpty(profileName) == false)
                        {
                            returnValues.Add(profileName);
                        }
                    }
                }
            }

            return returnValues;
        }

        /// <summary>
        /// No folder check is made, so a missing RasterProfiles folder throws from GetFiles. The
        /// catch rethrows it unchanged, so the constructor fails with it.
        /// </summary>
        private static string[] GetRasterProfileFilePathList()
        {
            try
            {
                string extension = ScanMasterDesigner.Resources.NonLocalizingResources.Raster_RecipeFileExtension;
                string workDir = System.IO.Path.Combine(ApplicationFolders.ProfileFolder, "RasterProfiles");
                string[] workDirList = System.IO.Directory.GetFiles(workDir, "*" + extension);
                return workDirList;
            }
            catch
            {
                throw;
            }

        }

        /// <summary>
        /// Lists the .bmp files in the vector import profile folder by name without extension.
        /// There is no guard, so a missing folder throws here. The selection is reset from the
        /// saved preference, not the current choice, so an unsaved selection on this page is
        /// replaced whenever the import folder preference changes.
        /// </summary>
        private void RefreshVectorMappingFileNameList()
        {
            var folderPath = Path.Combine(ApplicationFolders.ProfileFolder, "VectorFileImportProfiles");

            var vectorMappingFileList = Directory.GetFiles(folderPath, "*.bmp");

            this.VectorMappingFileNameList.Clear();
            if (vectorMappingFileList.Length > 0)
            {
                foreach (var item in vectorMappingFileList)
                {
                    var name = Path.GetFileNameWithoutExtension(item);
                    this.VectorMappingFileNameList.Add(name);
                }
            }

            this.SelectDefaultVectorMappingFile(this.ApplicationServices.ApplicationPreference.DefaultVectorMappingFileName);
            this.RaisePropertyChanged(() => this.VectorMappingFileNameList);
            this.RaisePropertyChanged(() => this.DefaultVectorMappingFileName);
        }

        /// <summary>
        /// Same rule as the other Select methods: a name not in the list, or no name, falls back to
        /// the first file, or to null when there are none.
        /// </summary>
        private void SelectDefaultVectorMappingFile(string defaultProfile)
        {
            if (string.IsNullOrEmpty(defaultProfile) == false)
            {
                if (this.VectorMappingFileNameList.Contains(defaultProfile) == false)
                {
                    this.DefaultVectorMappingFileName = this.VectorMappingFileNameList.FirstOrDefault();
                }
                else
                {
                    this.DefaultVectorMappingFileName = defaultProfile;
                }
            }
            else
            {
                this.DefaultVectorMappingFileName = this.VectorMappingFileNameList.FirstOrDefault();
            }

            this.RaisePropertyChanged(() => this.DefaultVectorMappingFileName);
        }
        #region Font List

        /// <summary>
        /// Merges the names from FontEnumerator with the SHX and TTF files in the scan device font
        /// folder. File fonts get a suffix, so "romans.shx" appears as "romans - SHX". The combined
        /// list is sorted with the default string comparer before it is wrapped in FontHolder
        /// objects.
        /// </summary>
        private static List<FontHolder> BuildFontList()
        {
            List<string> fontNames = new List<string>();
            List<FontHolder> defaultFontList = new List<FontHolder>();

            FontEnumerator fEnumerator = new FontEnumerator();
            fontNames.AddRange(fEnumerator.FontNames);

            string fontFolder = WelveVex.ScanDevice.Base.ApplicationFolders.Fonts;
            string postFix = " - SHX";

            // Both file scans are skipped when the font folder does not exist, leaving only the
            // names from FontEnumerator.
            if (System.IO.Directory.Exists(fontFolder))
            {
                string[] shxFonts = System.IO.Directory.GetFiles(fontFolder, "*" + ".shx");
                for (int i = 0; i < shxFonts.Length; i++)
                {
                    fontNames.Add(System.IO.Path.GetFileNameWithoutExtension(shxFonts[i]) + postFix);
                }
            }

            string ttPostFix = " - TTF";
            if (System.IO.Directory.Exists(fontFolder))
            {
                string[] shxFonts = System.IO.Directory.GetFiles(fontFolder, "*" + ".ttf");
                for (int i = 0; i < shxFonts.Length; i++)
                {
                    fontNames.Add(System.IO.Path.GetFileNameWithoutExtension(shxFonts[i]) + ttPostFix);
                }
            }

            fontNames.Sort();
            foreach (string item in fontNames)
            {
                defaultFontList.Add(new FontHolder(item));
            }

            return defaultFontList;
        }

        /// <summary>
        /// Matches FontName case-insensitively and returns the first match. An empty name or no
        /// match gives null, which DefaultFont then holds.
        /// </summary>
        private FontHolder SearchDefaultFontByName(string fontName)
        {
            FontHolder result;

            if (string.IsNullOrEmpty(fontName) == false)
            {
                result = this.FontList.FirstOrDefault(f => string.Compare(f.FontName, fontName, StringComparison.OrdinalIgnoreCase) == 0);
            }
            else
            {
                result = null;
            }

            return result;
        }

        #endregion Font List

        #endregion Methods

        #region IProjectPreferenceEditor

        public string CategoryName
        {
            get
            {
                return LocalizingResources.ApplicationPreferences_Application;
            }
        }

        public string ItemName
        {
            get
            {
                return LocalizingResources.ApplicationPreferences_General;
            }
        }

        /// <summary>
        /// Each read returns a new template whose visual tree is a single GeneralPreferenceView.
        /// </summary>
        public DataTemplate Template
        {
            get
            {
                DataTemplate template = new DataTemplate();
                FrameworkElementFactory customDotNetType = new FrameworkElementFactory(typeof(GeneralPreferenceView));

                template.VisualTree = customDotNetType;
                return template;
            }
        }

        public object ViewModel
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Writes every edited value to ApplicationServices.ApplicationPreference in one pass.
        /// External tools and hatch profiles are not written here, because their dialogs store them
        /// separately.
        /// </summary>
        public void CommitValues()
        {
            this.ApplicationServices.ApplicationPreference.ApplicationDefaultUnit = new Unit(this.UnitType);

            this.ApplicationServices.ApplicationPreference.OutputWindowFont = this.OutputWindowFont;
            this.ApplicationServices.ApplicationPreference.OutputWindowFontSize = this.OutputWindowFontSize;
            this.ApplicationServices.ApplicationPreference.ScriptAssistantPort = this.ScriptAssistantPort;

            // The culture is reassigned only when it really changes, ignoring case. The UI culture
            // is switched at the same moment.
            if (string.Compare(this.ApplicationServices.ApplicationPreference.ApplicationCulture, this.SelectedLanguage, StringComparison.OrdinalIgnoreCase) != 0)
            {
                this.ApplicationServices.ApplicationPreference.ApplicationCulture = this.SelectedLanguage;
                ApplicationCulture.UICulture = ApplicationCulture.GetCultureInfoFromName(this.SelectedLanguage);
            }

            this.ApplicationServices.ApplicationPreference.NumericTextBoxDecimalPlacesToShow = this.NumericTextBoxDecimalPlacesToShow;
            this.ApplicationServices.ApplicationPreference.ShowModulationAsFrequency = this.ShowModulationAsFrequency;
            this.ApplicationServices.ApplicationPreference.ShowCircleDrillPatternFullContent = this.ShowCircleDrillPatternFullContent;
            this.ApplicationServices.ApplicationPreference.ShapeDefaultReferencePosition = this.ReferencePositionType;
            this.ApplicationServices.ApplicationPreference.ShapeDefaultEditingStyle = this.EditingStyle;
            this.ApplicationServices.ApplicationPreference.MarkingProcessBreakLength = this.MarkingProcessBreakLength;
            this.ApplicationServices.ApplicationPreference.DashLineDashDistance = this.DashLineDashDistance;
            this.ApplicationServices.ApplicationPreference.DashLineSpaceDistance = this.DashLineSpaceDistance;
            // A null DefaultFont keeps the saved name, so an unknown saved font survives a commit
            // unchanged.
            this.ApplicationServices.ApplicationPreference.DefaultFontName = this.DefaultFont != null ? this.DefaultFont.FontName : this.ApplicationServices.ApplicationPreference.DefaultFontName;
            this.ApplicationServices.ApplicationPreference.ShowInitializeHatchWindow = this.ShowHatchInitializeWindow;
            this.ApplicationServices.ApplicationPreference.DefaultHatchPatternProperties = this.DefaultHatchProperties;
            this.ApplicationServices.ApplicationPreference.ApplyDefaultFillToTextWhenImportingFiles = this.ApplyDefaultFillingToTextsOfImportingFiles;
            this.ApplicationServices.ApplicationPreference.GenerateHatchInScanDevice = this.IsGenerateHatchInScanDevice;
            this.ApplicationServices.ApplicationPreference.ResolutionUnit = this.ResolutionUnit;

            this.ApplicationServices.ApplicationPreference.IsDefaultRasterProfileUse = this.UseRasterProfile;
            // When a profile kind is switched off, its default name is saved as empty, and the
            // selection shown on the page is discarded.
            this.ApplicationServices.ApplicationPreference.DefaultRasterProfileName = this.UseRasterProfile ? this.DefaultRasterProfileName : String.Empty;

            this.ApplicationServices.ApplicationPreference.IsDefaultVectorMappingFileUse = this.UseVectorMappingFile;
            this.ApplicationServices.ApplicationPreference.DefaultVectorMappingFileName = this.UseVectorMappingFile ? this.DefaultVectorMappingFileName : String.Empty;

            this.ApplicationServices.ApplicationPreference.IsDefaultHatchProfileUse = this.UseHatchProfile;
            this.ApplicationServices.ApplicationPreference.DefaultHatchProfileName = this.UseHatchProfile ? this.DefaultHatchProfileName : string.Empty;
        }

        /// <summary>
        /// Always returns true, so this page never blocks a commit.
        /// </summary>
        public bool ValidateValues()
        {
            return true;
        }

        #endregion IProjectPreferenceEditor
    }
}
