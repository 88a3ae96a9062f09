/*
 * Registers and implements the manager for the 2D scanning project type. It installs custom shape,
 * property, hatch and exploder factories, watches Plug and Play device arrival and removal through
 * WMI, and creates, opens, validates and recovers 2D projects for the host. The host assigns its
 * application service, which most members need; the setter wires the configuration editors and the
 * device event handlers. Opening passes licence and user-rule checks, then reads or imports the
 * file into a new editor, runs the post-load steps and font validation, and only then hands the
 * editor to the host. Ribbon shortcut commands are resolved to action objects and sent to the
 * active 2D project, gated by the selected device's connection and scanning state.
 */
[assembly: ScanMasterDesigner.Framework.ProjectTypeManager(typeof(ScanMaster.NewStructure.TwoDScanProjectTypeManager))]

namespace ScanMaster.NewStructure
{
    #region NameSpace Reference

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Management;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using WelveVex.ScanDevice;
    using WelveVex.ScanDevice.Base;
    using Ixtador.Framework;
    using Ixtador.Framework.Factory;
    using Ixtador.Framework.Shapes;
    using Ixtador.Forms.Cad;
    using Ixtador.Forms.CustomShapes.Camera;
    using ScanMaster.Customize;
    using ScanMaster.Data;
    using ScanMaster.Data.Image2D;
    using ScanMaster.Data.Laser;
    using ScanMaster.Data.Project;
    using ScanMaster.Data.Script;
    using ScanMaster.Data.Shapes;
    using ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer;
    using ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer.MaterialLibrary;
    using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;
    using ScanMaster.View;
    using ScanMaster.ViewModel.Scan3D;
    using ScanMasterDesigner.Framework;
    using ScanMasterDesigner.Framework.Extensions;
    using ScanMasterDesigner.Framework.Hardware;
    using ScanMasterDesigner.Framework.Laser;
    using ScanMasterDesigner.Framework.Native;
    using ScanMasterDesigner.Framework.UsersAndGroups;
    using ScanMasterDesigner.Framework.Wpf;
    using ScanMasterDesigner.Framework.Wpf.Controls.Ribbon;
    using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
    using ScanMasterDesigner.License;
    using Xceed.Wpf.AvalonDock;
    using Xceed.Wpf.AvalonDock.Layout.Serialization;
    using A;
    using ScanMaster.Designer.Framework;

    #endregion

    /// <summary>
    /// Defines a two dimensional scan project type manager.
    /// </summary>
    internal class TwoDScanProjectTypeManager : IProjectTypeManager, ITwoDScanProjectService, IDefaultProperty, IDisposable
    {
        #region Private members

        /// <summary>
        /// The application service.
        /// </summary>
        private IApplicationService applicationService;

        /// <summary>
        /// The loaded laser settings.
        /// </summary>
        private Hashtable loadedLaserSettings;

        /// <summary>
        /// Preference of the project type manager.
        /// </summary>
        private TwoDProjectTypePreference preference;

        /// <summary>
        /// Holds the extended custom shape factory of 2D.
        /// </summary>
        private ExtendedCustomShapeFactory twoDExtendedCustomShapeFactory;

        /// <summary>
        /// The project type name.
        /// </summary>
        public const string TwoDProjectTypeName = "2D Scanning Project";

        /// <summary>
        /// Holds the value for auto start scan.
        /// </summary>
        private bool automateScanning;

        /// <summary>
        /// Holds the value of camera load event watcher.
        /// </summary>
        private ManagementEventWatcher cameraLoadedEventWatcher;

        /// <summary>
        /// Holds the value of camera unload event watcher.
        /// </summary>
        private ManagementEventWatcher cameraUnLoadedEventWatcher;

        /// <summary>
        /// Holds the value of workspace.
        /// </summary>
        private TwoDWorkspace2DViewModel workspace2DVM;

        /// <summary>
        /// Holds the value of camera manager.
        /// </summary>
        private CameraManager cameraManager;

        /// <summary>
        /// Indicate the manager has been disposed.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Holds the value of Ribbon2DManager
        /// </summary>
        private Ribbon2DManager ribbon2DManager;

        #endregion

        #region Construction / Finalization

        /// <summary>
        /// Initializes a new instance of the TwoDScanProjectTypeManager class.
        /// </summary>
        public TwoDScanProjectTypeManager()
            : base()
        {
            // The workspace and ribbon manager are created first, and the ribbon receives this
            // manager as its main view model. Later ribbon calls such as UpdateSyncMasterState,
            // UpdateTilingGroups and BuildRibbon all go through this same Ribbon2DManager
            // instance.
            Workspace2DVM = new TwoDWorkspace2DViewModel();
            Ribbon2DManager = new Ribbon2DManager();
            Ribbon2DManager.SetMainViewModel(this);
            // Registers the extended property factory with the shared PropertyFactory. This is a
            // static, process-wide registration, and it happens again each time a manager is
            // constructed.
            PropertyFactory.AddCustomPropertyFactoryInstance(new ExtendedPropertyFactory());

            ShapeFactory.IgnoreDefaultFactory = true;

            // The custom shape factory receives GetSelectedShape as a callback. That callback
            // dereferences Workspace2DVM, so the workspace has to exist before the callback can
            // run.
            twoDExtendedCustomShapeFactory = new ExtendedCustomShapeFactory();
            if (twoDExtendedCustomShapeFactory != null)
            {
                twoDExtendedCustomShapeFactory.InitializeGetSelectedShape(GetSelectedShape);
            }

            ShapeFactory.AddCustomShapeFactoryInstance(twoDExtendedCustomShapeFactory);
            // Hatch patterns and shape exploding are switched to the ScanMaster implementations
            // through the same kind of static registration used for the shape factory.
            HatchPatternFactory.ChangeCustomHatchPatternFactoryInstance(new ExtendedHatchPatternFactory());
            Ixtador.Framework.Algorithms.ShapeExploder.SetCustomExploder(new ScanMaster.Customize.CustomShapeExploder());
            this.preference = new TwoDProjectTypePreference();
            // CameraManager.Instance is a shared singleton; this manager only keeps a reference to
            // it.
            this.cameraManager = CameraManager.Instance;
            // Both watchers are created empty and are configured and started by
            // InitializeCameraCheckEventWatcher. WMI polling therefore begins during construction
            // and runs until Dispose calls ReleaseCameraCheckEventWatcher.
            this.cameraLoadedEventWatcher = new ManagementEventWatcher();
            this.cameraUnLoadedEventWatcher = new ManagementEventWatcher();
            InitializeCameraCheckEventWatcher();

            // Seeds the laser settings table with a single entry keyed "Default Laser". This is
            // the same literal name ValidateProject assigns when a project's laser type is unknown
            // to the application service.
            this.loadedLaserSettings = new Hashtable();
            LaserSettings n206Settings = new LaserSettings();
            n206Settings.Laser.Name = "Default Laser";
            this.loadedLaserSettings.Add("Default Laser", n206Settings);

            // NewProject copies this flag into each new project's IsRepeatMarking. It stays false
            // until SetAutoStartScan changes it.
            this.automateScanning = false;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the preference.
        /// </summary>
        public TwoDProjectTypePreference Preference
        {
            get
            {
                // The same preference object is also returned by ProjectTypePreference and by the
                // explicit ITwoDScanProjectService.ProjectTypePreference, so all three share one
                // instance.
                return this.preference;
            }
        }

        #region ITwoDScanProjectService Members

        /// <summary>
        /// Gets or sets a value for the application service.
        /// </summary>
        public IApplicationService ApplicationService
        {
            get
            {
                return this.applicationService;
            }
            set
            {
                // The value must not be null, because its members are assigned straight away. Each
                // configuration editor is built from the ApplicationPreference.Instance values
                // read at the moment of assignment.
                this.applicationService = value;
                this.applicationService.DrillConfigurationEditor = new ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.DrillRecipeConfigurator(this.applicationService.GetLaserSettingOfLaserType(ApplicationPreference.Instance.PreferredLaserType), ApplicationPreference.Instance.ShowModulationAsFrequency);
                this.applicationService.LaserConfigurationEditor = new MaterialLibraryLoadEditorVM(this.applicationService, ApplicationPreference.Instance.ApplicationDefaultUnit, ApplicationPreference.Instance.ShowModulationAsFrequency, ApplicationPreference.Instance.EnableReverseMappingFromFrequencyToWaveform);
                this.applicationService.HatchConfigurationEditor = new HatchConfigurator(this.applicationService);
                // The beam width preference goes through Unit.ConvertToUnits, with the application
                // default unit and a point unit, before it reaches the hatch profile editor. The
                // editor therefore receives the converted figure, not the raw preference value.
                float laserBeamWitdh = Unit.ConvertToUnits(ApplicationPreference.Instance.ApplicationDefaultUnit, new Unit(UnitType.Point), ApplicationPreference.Instance.LaserBeamWidth);
                this.applicationService.HatchProfileConfigurationEditor = new ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.HatchProfileConfigurator(this.applicationService, ApplicationPreference.Instance.ApplicationDefaultUnit, laserBeamWitdh, null, ApplicationPreference.Instance.XFactor);
                this.applicationService.RasterProfileConfigurationEditor = new ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.RasterProfileConfigurator(false);
                // The workspace receives this manager as its service only once applicationService
                // is in place.
                this.Workspace2DVM.TwoDScanProjectService = this;
                // Device selection changes and status changes both end in
                // UpdateRibbonAndDevice2DScanningStatus. Selection changes also record the
                // selected device name on the project editor manager.
                this.applicationService.ScanningService.DeviceSelectionChanged += new EventHandler(OnScanningServiceDeviceSelectionChanged);
                this.applicationService.ScanningService.DeviceStatusChanged += new EventHandler(OnScanningServiceDeviceStatusChanged);
            }
        }

        public TwoDWorkspace2DViewModel Workspace2DVM
        {
            get
            {
                return this.workspace2DVM;
            }
            private set
            {
                this.workspace2DVM = value;
            }
        }

        /// <summary>
        /// Gets or sets a value for camera manager.
        /// </summary>
        public CameraManager CameraManager
        {
            get
            {
                return this.cameraManager;
            }
            private set
            {
                this.cameraManager = value;
            }
        }

        public List<IProjectEditor> ProjectEditors
        {
            get
            {
                // Keeps the host's editors whose manager reports the 2D project type name,
                // compared case-insensitively in the current culture. ProjectTypeName returns the
                // same literal as TwoDProjectTypeName, so this manager's own editors pass. A new
                // list is built on every read, so a caller iterating it is unaffected if editors
                // are added or removed meanwhile.
                return this.ApplicationService.ProjectEditorManager.ProjectEditors.Where(editor => string.Compare(editor.ProjectTypeManager.ProjectTypeName, TwoDScanProjectTypeManager.TwoDProjectTypeName, StringComparison.CurrentCultureIgnoreCase) == 0).ToList();
            }
        }

        #endregion

        #endregion

        #region Private Method

        /// <summary>
        /// Gets the project name list in list
        /// </summary>
        /// <param name="projectList">Project list</param>
        private void Get2DProjectNameList(ref ObservableCollection<string> projectList)
        {
            // The caller's collection is cleared and refilled in place, so anything bound to that
            // collection sees the new names.
            projectList.Clear();

            foreach (IProjectEditor projectEditor in ProjectEditors)
            {
                projectList.Add(projectEditor.ProjectName);
            }
        }

        /// <summary>
        /// Get the shape document
        /// </summary>
        /// <param name="projectName">project name</param>
        private List<KeyValuePair<string, object>> Get2DImageData(string projectName)
        {
            // Returns name and shape-document pairs for the first 2D editor whose ProjectName
            // equals projectName exactly, with case sensitivity; the loop stops at that editor. An
            // unknown name, or a project with no images, gives an empty list rather than null.
            List<KeyValuePair<string, object>> shapeDocumentCollection = new List<KeyValuePair<string, object>>();

            foreach (IProjectEditor projectEditor in ProjectEditors)
            {
                TwoDScanProjectEditorVM scanProjectEditor = projectEditor as TwoDScanProjectEditorVM;
                if (scanProjectEditor != null)
                {
                    if (scanProjectEditor.ProjectName == projectName)
                    {
                        foreach (var scanImage in scanProjectEditor.ScanProject.ScanImageList)
                        {
                            shapeDocumentCollection.Add(new KeyValuePair<string, object>(scanImage.DocumentName, scanImage.ShapeDocument));
                        }
                        break;
                    }
                }
            }
            return shapeDocumentCollection;
        }
        #region Events Handling
        /// <summary>
        /// Application Status Initialize
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event parameters</param>
        private void OnScanningServiceDeviceStatusChanged(object sender, EventArgs e)
        {
            // A status change only refreshes the ribbon's sync state; the recorded device name is
            // left as it is.
            this.UpdateRibbonAndDevice2DScanningStatus();
        }

        /// <summary>
        /// Called when scanning service's DeviceSelectionChanged event is raised.
        /// </summary>
        /// <param name="sender">Event's sender.</param>
        /// <param name="e">Event arguments.</param>
        private void OnScanningServiceDeviceSelectionChanged(object sender, EventArgs e)
        {
            // While the host has no project editor manager, nothing is recorded and the ribbon is
            // not refreshed.
            if (this.applicationService.ProjectEditorManager != null)
            {
                // The event sender is taken as the newly selected device. When the sender is null
                // or not a ScanningDevice, an empty unique name is stored on the project editor
                // manager instead.
                ScanningDevice device = sender as ScanningDevice;

                string deviceUniqueName = string.Empty;
                if (device != null)
                {
                    deviceUniqueName = device.DeviceUniqueName;
                }

                this.applicationService.ProjectEditorManager.SelectedDeviceUniqueName = deviceUniqueName;
                this.UpdateRibbonAndDevice2DScanningStatus();
            }
        }

        #endregion
        /// <summary>
        /// Update Ribbon SelectedDevice
        /// </summary>
        private void UpdateRibbonAndDevice2DScanningStatus()
        {
            this.Ribbon2DManager.UpdateSyncMasterState();
        }

        /// <summary>
        /// open new project
        /// </summary>
        /// <param name="projectEditor">new project editor</param>
        private void AddNew2DProject(TwoDScanProjectEditorVM projectEditor)
        {
            // The editor gets its service back-reference before the host's manager adds it, and it
            // becomes the workspace's active project last. By the time the workspace activates it,
            // the editor is already registered with the host.
            projectEditor.TwoDScanProjectService = this;
            this.applicationService.ProjectEditorManager.AddNewProjectEditor(projectEditor);
            Workspace2DVM.ActiveScanProjectVM = projectEditor;
        }

        /// <summary>
        /// Create new project
        /// </summary>
        private void NewProject()
        {
            // PopupLicense gates creation. When it returns false, no project is built and no
            // editor is added.
            if (FeatureManager.PopupLicense(FeatureMatrix.Marking.Standard.NewScanProject))
            {
                ScanProject scanProject = new ScanProject();
                // Settings are copied from the application preferences first, because the laser
                // type read on the next line comes from those settings.
                this.InitializeNewProject(scanProject);

                LaserSettings laserProperty = this.applicationService.GetLaserSettingOfLaserType(scanProject.ProjectSettings.LaserType);

                // Every new project starts with exactly one image, named "Image (1)". Its laser
                // properties are built from the project's laser settings, in the project's default
                // unit.
                ScanImage image = new ScanImage(scanProject.ProjectSettings);
                image.LaserProperties = LaserPropertyUtil.GetLaserProperties(laserProperty, scanProject.ProjectSettings.DefaultUnit);
                image.DocumentName = "Image (1)";
                scanProject.ScanImageList.Add(image);
                TwoDScanProjectEditorVM projectEditor = new TwoDScanProjectEditorVM(scanProject, this, true);
                // A fresh project starts clean. Its name comes from the host's project editor
                // manager, and the current auto-start flag carries over as IsRepeatMarking.
                projectEditor.ProjectEditorDirty = false;
                projectEditor.ProjectName = applicationService.ProjectEditorManager.GetNameForNewProject();
                projectEditor.IsRepeatMarking = this.automateScanning;
                this.AddNew2DProject(projectEditor);
            }
        }

        /// <summary>
        /// Initializes a new project.
        /// </summary>
        /// <param name="scanProject">The scan project.</param>
        private void InitializeNewProject(ScanProject scanProject)
        {
            // The preferred laser type is used when it is non-empty; otherwise the project's own
            // default is used. That choice only decides which laser settings supply
            // ShowModulationAsFrequency further down. ProjectSettings.LaserType itself is copied
            // from the preference in every case, including when the preference is null or empty.
            string laserType = this.applicationService.ApplicationPreference.PreferredLaserType;

            string selectedLaserType = string.Empty;
            if ((laserType != null) && (laserType != string.Empty))
            {
                selectedLaserType = laserType;
            }
            else
            {
                selectedLaserType = scanProject.ProjectSettings.LaserType;
            }

            LaserSettings laserSettings = this.applicationService.GetLaserSettingOfLaserType(selectedLaserType);

            // Each setting below is read from the application preference when the project is
            // created. The Dry* preferences feed the TraceAlign* settings, and
            // UseTraceAlignApplicationSettings is switched on for every new project.
            scanProject.ProjectSettings.Angle = this.applicationService.ApplicationPreference.RotationAngle;
            scanProject.ProjectSettings.DefaultUnit = this.applicationService.ApplicationPreference.ApplicationDefaultUnit;
            scanProject.ProjectSettings.EnableImageStreamingByDefault = this.applicationService.ApplicationPreference.EnableImageStreamingByDefault;
            scanProject.ProjectSettings.InvertX = this.applicationService.ApplicationPreference.InvertX;
            scanProject.ProjectSettings.InvertY = this.applicationService.ApplicationPreference.InvertY;
            scanProject.ProjectSettings.LaserType = this.applicationService.ApplicationPreference.PreferredLaserType;
            scanProject.ProjectSettings.MaximumSegmentationError = this.applicationService.ApplicationPreference.MaximumSegmentationError;
            scanProject.ProjectSettings.OffsetX = this.applicationService.ApplicationPreference.OffsetX;
            scanProject.ProjectSettings.OffsetY = this.applicationService.ApplicationPreference.OffsetY;
            scanProject.ProjectSettings.OffsetZ = this.applicationService.ApplicationPreference.OffsetZ;
            scanProject.ProjectSettings.RotationReferenceX = this.applicationService.ApplicationPreference.RotationReferenceX;
            scanProject.ProjectSettings.RotationReferenceY = this.applicationService.ApplicationPreference.RotationReferenceY;
            // Unlike its neighbours, this value comes from the selected laser's display
            // configuration, not from the application preference.
            scanProject.ProjectSettings.ShowModulationAsFrequency = laserSettings.Config.Display.ShowAsFrequencyAndDutyCycle;
            scanProject.ProjectSettings.TransformEnabled = this.applicationService.ApplicationPreference.TransformEnabled;
            scanProject.ProjectSettings.VariablePolyDelayEnabled = this.applicationService.ApplicationPreference.EnableVariablePolyDelay;
            scanProject.ProjectSettings.XFactor = this.applicationService.ApplicationPreference.XFactor;
            scanProject.ProjectSettings.YFactor = this.applicationService.ApplicationPreference.YFactor;
            scanProject.ProjectSettings.ZPlusMarginMM = this.applicationService.ApplicationPreference.ZPlusMarginMM;
            scanProject.ProjectSettings.ZMinusMarginMM = this.applicationService.ApplicationPreference.ZMinusMarginMM;
            scanProject.ProjectSettings.KXTopSurface = this.applicationService.ApplicationPreference.KXTopSurface;
            scanProject.ProjectSettings.KYTopSurface = this.applicationService.ApplicationPreference.KYTopSurface;
            scanProject.ProjectSettings.KXBottomSurface = this.applicationService.ApplicationPreference.KXBottomSurface;
            scanProject.ProjectSettings.KYBottomSurface = this.applicationService.ApplicationPreference.KYBottomSurface;
            scanProject.ProjectSettings.LaserModulationDelay = this.applicationService.ApplicationPreference.LaserModulationDelay;
            scanProject.ProjectSettings.LaserOffLag = this.applicationService.ApplicationPreference.LaserOffLag;
            scanProject.ProjectSettings.LaserPulseSkew = this.applicationService.ApplicationPreference.LaserPulseSkew;
            scanProject.ProjectSettings.LaserBeamWidth = this.applicationService.ApplicationPreference.LaserBeamWidth;
            scanProject.ProjectSettings.TraceAlignMarkingSpeed = this.applicationService.ApplicationPreference.DryRunSpeed;
            scanProject.ProjectSettings.TraceAlignMarkingCount = this.applicationService.ApplicationPreference.DryRunCount;
            scanProject.ProjectSettings.TraceAlignJumpSpeed = this.applicationService.ApplicationPreference.DryJumpSpeed;
            scanProject.ProjectSettings.TraceAlignMarkDelay = this.applicationService.ApplicationPreference.DryMarkDelay;
            scanProject.ProjectSettings.TraceAlignJumpDelay = this.applicationService.ApplicationPreference.DryJumpDelay;
            scanProject.ProjectSettings.TraceAlignLaserOnDelay = this.applicationService.ApplicationPreference.DryLaserOnDelay;
            scanProject.ProjectSettings.TraceAlignLaserOffDelay = this.applicationService.ApplicationPreference.DryLaserOffDelay;
            scanProject.ProjectSettings.TraceAlignPolyDelay = this.applicationService.ApplicationPreference.DryPolyDelay;
            scanProject.ProjectSettings.TraceAlignPipelineDelay = this.applicationService.ApplicationPreference.DryPipelineDelay;
            scanProject.ProjectSettings.UseTraceAlignApplicationSettings = true;
            scanProject.ProjectSettings.SimulatedSkyWritingEnabled = this.applicationService.ApplicationPreference.SimulatedSkyWritingEnabled;
            // The polygon head data is assigned from Clone() of the preference's instance, so the
            // project does not hold the preference object itself.
            scanProject.ProjectSettings.PolygonScanningHeadSupportData =
                (PolygonScanningHeadSettings)this.applicationService.ApplicationPreference.
                    PolygonScanningHeadSupportData.Clone();

            // The default user script is the application header, a newline and "Configuration". It
            // is replaced only when a default script file is configured and that file exists.
            string userScript = string.Format(null, MJJ.ApplicationHeader + "{0}Configuration", Environment.NewLine);
            string defaultUserScriptFile = ApplicationPreference.Instance.DefaultUserScriptFile;
            if (!string.IsNullOrEmpty(defaultUserScriptFile))
            {
                // File.Exists guards the read, so a configured but missing file keeps the default
                // script instead of stopping creation. Other read errors from File.ReadAllText
                // still propagate to NewProject.
                if (File.Exists(defaultUserScriptFile))
                {
                    userScript = File.ReadAllText(defaultUserScriptFile);
                }
            }

            // The pre- and postscript follow the same pattern but default to empty strings. Both
            // are stored in the project settings, while the user script is added as a "User
            // Function" script chunk.
            string prescript = string.Empty;
            string prescriptFilePath = ApplicationPreference.Instance.PrescriptFile;
            if (!string.IsNullOrEmpty(prescriptFilePath))
            {
                if (File.Exists(prescriptFilePath))
                {
                    prescript = File.ReadAllText(prescriptFilePath);
                }
            }

            scanProject.ProjectSettings.Prescript = prescript;

            string postscript = string.Empty;
            string postscriptFilePath = ApplicationPreference.Instance.PostscriptFile;
            if (!string.IsNullOrEmpty(postscriptFilePath))
            {
                if (File.Exists(postscriptFilePath))
                {
                    postscript = File.ReadAllText(postscriptFilePath);
                }
            }

            scanProject.ProjectSettings.Postscript = postscript;

            scanProject.UserScripts.Add(new ScriptChunk("User Function", userScript));
        }

        /// <summary>
        /// Finds the 2D project.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>If file is already open then we return true, otherwise false.</returns>
        private bool FindProjectEditor(string fileName)
        {
            // Full paths are compared case-insensitively, so a relative "plate.ng2d" matches an
            // editor saved under the absolute path of that file in the current directory. Editors
            // that were never saved have an empty LastSavedFileName and are skipped. On a match,
            // that editor becomes the host's active editor, which is how opening an already open
            // file brings it forward.
            string path = Path.GetFullPath(fileName);
            foreach (var projectEditor in this.ProjectEditors)
            {
                TwoDScanProjectEditorVM tsoe = projectEditor as TwoDScanProjectEditorVM;
                if (!string.IsNullOrEmpty(tsoe.Scan2DProjectFileManager.LastSavedFileName))
                {
                    var savedPath = Path.GetFullPath(tsoe.Scan2DProjectFileManager.LastSavedFileName);
                    if (string.Compare(path, savedPath, StringComparison.CurrentCultureIgnoreCase) == 0)
                    {
                        this.applicationService.ProjectEditorManager.ActiveProjectEditor = tsoe;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Validates the 2D project.
        /// </summary>
        /// <param name="scanProject">The scan project.</param>
        /// <returns>If missing fonts were found and the project is valid returns true otherwise false.</returns>
        private bool ValidateProject(ScanProject scanProject)
        {
            var shapeValidator = new ScanMaster.Data.Script.ShapeValidator();
            List<string> missingFonts = new List<string>();
            IDictionary<string, string> missingFontsLookUpTable = new Dictionary<string, string>();
            var allMissingFonts = new List<string>();

            // The licence check runs first. Unlicensed shapes show an error and reject the project
            // before any font dialog appears.
            if (!shapeValidator.AreShapesLicensed(scanProject))
            {
                DialogResult result = ScanMasterDesigner.Framework.Extensions.MessageBoxUtil.ShowError(MJJ.ErrorMsg_ScanProjectEditor_ShapesNotLicensed);
                return false;
            }

            // Missing fonts come from two sources: fonts that shapes refer to, and embedded fonts
            // that are not installed. Both feed the dialog, but only the first list later triggers
            // UpdateShapesMissingFonts.
            missingFonts = shapeValidator.GetMissingFonts(scanProject).ToList();
            foreach(var missingFont in missingFonts)
            {
                allMissingFonts.Add(missingFont);
            }

            allMissingFonts.AddRange(GetEmbeddedFontsNotInstallled(scanProject.EmbeddedFonts));
            // Distinct removes only exact duplicates. The loop below also folds together entries
            // whose file names differ only in case.
            var allMissingFontsWithoutDuplicates = allMissingFonts.Distinct();
            if (allMissingFontsWithoutDuplicates.Count() > 0)
            {
                var vm = new MissingFontsViewModel();
                foreach (var missingFont in allMissingFontsWithoutDuplicates)
                {
                    // Only the file name is shown. For example, "C:\Fonts\Arial.ttf" and
                    // "arial.TTF" both reduce to a name that matches ignoring case, so the dialog
                    // gets a single entry.
                    var name = Path.GetFileName(missingFont);

                    if (vm.MissingFonts.FirstOrDefault(m => m.MissingFont.Equals(name, StringComparison.CurrentCultureIgnoreCase)) == null)
                    {
                        vm.MissingFonts.Add(new MissingFontEntry() { MissingFont = name });
                    }
                }

                // The dialog asks for a SubstituteFont for each entry. A false result cancels the
                // whole open, because validation returns false.
                bool? result = WindowHelper.ShowDialog(new FontMissingView() { DataContext = vm });

                if (result.Value)
                {
                    foreach (var missFont in vm.MissingFonts)
                    {
                        // The lookup table maps each missing name to the substitute's name as
                        // IsFontInstalled reports it. That is a full path under the application
                        // font folder for a .ttf or .ttc name, and the unchanged name otherwise.
                        // The case-insensitive folding above keeps the keys distinct for
                        // Dictionary.Add.
                        int index = 2;
                        EmbeddingFont embeddedFont = new EmbeddingFont();
                        string installedFont = string.Empty;
                        embeddedFont.FontName = missFont.SubstituteFont.Name;
                        bool isInstalled = IsFontInstalled(missFont.SubstituteFont.Name, out installedFont);
                        missingFontsLookUpTable.Add(missFont.MissingFont, installedFont);

                        // Embedded fonts are replaced only from position 6 onward. The index
                        // starts at 2 as a not-found marker, and the scan keeps the last entry
                        // whose FontName equals the missing name exactly. For example, with 8
                        // embedded fonts where entry 7 matches, index becomes 7 and entry 7 is
                        // replaced. With 6 or fewer fonts, nothing is replaced.
                        if (scanProject.EmbeddedFonts.Count > 6)
                        {
                            for (int i = 6; i < scanProject.EmbeddedFonts.Count; i++)
                            {
                                if(scanProject.EmbeddedFonts[i].FontName.Equals(missFont.MissingFont))
                                {
                                    index = i;
                                }
                            }

                            if (index > 2)
                            {
                                // Only the old embedded font's selected Unicode sub-ranges are
                                // checked. Each one the substitute cannot cover is appended to the
                                // new font's sub-range list, and the warning box appears at most
                                // once per substituted font.
                                var unicodeSubRanges = scanProject.EmbeddedFonts[index].FontEmbedData.EmbeddingUnicodeSubRangeList.Where(uni => uni.Selected);

                                bool hasWarning = true;

                                foreach (var unicodeSubRange in unicodeSubRanges)
                                {
                                    //does the font have the range of characters the project uses
                                    if (!UnicodeRangeUtilityFunctions.FontHasUnicodeRange(embeddedFont.FontName, unicodeSubRange.UnicodeRange.StartingCharacter, unicodeSubRange.UnicodeRange.EndingCharacter))
                                    {
                                        if (hasWarning)
                                        {
                                            DialogResult result2 = ScanMasterDesigner.Framework.Extensions.MessageBoxUtil.ShowWarning(MJJ.TwoDScanProjTypeMgr_MissingUnicodeSubRanges);
                                            hasWarning = false;
                                        }
                                        embeddedFont.FontEmbedData.EmbeddingUnicodeSubRangeList.Add(unicodeSubRange);
                                    }

                                    // A sub-range in the new font's list with the same name is
                                    // then marked unselected; the search stops at the first name
                                    // match.
                                    foreach (var uni in embeddedFont.FontEmbedData.EmbeddingUnicodeSubRangeList)
                                    {
                                        if (uni.UnicodeSubRangeName.Equals(unicodeSubRange.UnicodeSubRangeName))
                                        {
                                            int indexUni = embeddedFont.FontEmbedData.EmbeddingUnicodeSubRangeList.IndexOf(uni);
                                            embeddedFont.FontEmbedData.EmbeddingUnicodeSubRangeList[indexUni].Selected = false;
                                            break;
                                        }
                                    }
                                }

                                // The new EmbeddingFont, named after the substitute, takes the old
                                // entry's slot in the project's embedded font list.
                                scanProject.EmbeddedFonts[index] = embeddedFont;
                            }
                        }
                    }

                    // Shape fonts are rewritten only when the shape validator itself reported
                    // missing fonts. Fonts that are missing only as embedded fonts are handled by
                    // the slot replacement above.
                    if (missingFonts.Count > 0)
                    {
                        shapeValidator.UpdateShapesMissingFonts(scanProject, missingFontsLookUpTable);
                    }
                }
                else
                {
                    return false;
                }
            }

            // An unknown laser type does not reject the project. After a warning, the project
            // falls back to "Default Laser" and validation still succeeds.
            if (this.applicationService.AvailableLaserTypes[scanProject.ProjectSettings.LaserType] == null)
            {
                DialogResult result = ScanMasterDesigner.Framework.Extensions.MessageBoxUtil.ShowWarning(MJJ.ErrorMsg_ScanProjectEditor_ConfigutationLoadError, scanProject.ProjectSettings.LaserType);
                scanProject.ProjectSettings.LaserType = "Default Laser";
            }

            return true;
        }

        /// <summary>
        /// Returns, without duplicates, the name IsFontInstalled reports for each embedded font it
        /// cannot find. For a .ttf or .ttc entry that is the full path under the application font
        /// folder; for any other entry it is the stored font name. The assignment before the call
        /// is overwritten by the out argument.
        /// </summary>
        private static IEnumerable<string> GetEmbeddedFontsNotInstallled(Collection<EmbeddingFont> embeddedFonts)
        {
            List<string> missingFontNames = new List<string>();

            string fontName = string.Empty;
            foreach (EmbeddingFont embeddedFont in embeddedFonts)
            {
                fontName = embeddedFont.FontName;
                if (!IsFontInstalled(embeddedFont.FontName, out fontName))
                {
                    missingFontNames.Add(fontName);
                }
            }

            return missingFontNames.Distinct();
        }

        /// <summary>
        /// Names ending in .ttc or .ttf, in any case, are checked as files under the application
        /// font folder, and installedFontName becomes that full path even when the file is missing.
        /// Any other name is matched case-insensitively against FontEnumerator's names and is
        /// returned unchanged. For example, "Logo.TTF" yields
        /// Path.Combine(ApplicationFolders.Fonts, "Logo.TTF"), and the result is true only if that
        /// file exists.
        /// </summary>
        private static bool IsFontInstalled(string fontName, out string installedFontName)
        {
            bool isInstalled = false;

            installedFontName = fontName;

            if (string.Compare(Path.GetExtension(fontName), ".TTC", StringComparison.OrdinalIgnoreCase) == 0)
            {
                installedFontName = GetFulllFontName(fontName);
                if (new FileInfo(installedFontName).Exists)
                {
                    isInstalled = true;
                }
            }
            else if (string.Compare(Path.GetExtension(fontName), ".TTF", StringComparison.OrdinalIgnoreCase) == 0)
            {
                installedFontName = GetFulllFontName(fontName);
                if (new FileInfo(installedFontName).Exists)
                {
                    isInstalled = true;
                }
            }
            else
            {
                foreach (string installedFont in new FontEnumerator().FontNames)
                {
                    if (string.Compare(fontName, installedFont, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        isInstalled = true;
                        break;
                    }
                }
            }

            return isInstalled;
        }

        /// <summary>
        /// Font file names are resolved against the application font folder, not a system font
        /// folder. If fontName is rooted, Path.Combine returns it unchanged.
        /// </summary>
        private static string GetFulllFontName(string fontName)
        {
            return Path.Combine(ApplicationFolders.Fonts, fontName);
        }
        /// <summary>
        /// Gets shapes from trace alignment edited object.
        /// </summary>
        /// <returns>Shape enumerator.</returns>
        private IEnumerator<IxtadorShape> GetSelectedShape()
        {
            // An active project is required, because ActiveScanProjectVM is dereferenced before
            // any check. Only an editor of kind EditorKind.A yields an enumerator, over its canvas
            // shape document. Any other kind, or no active editor, returns null, so the shape
            // factory receives null in those cases.
            EditorVMBase editor = Workspace2DVM.ActiveScanProjectVM.ActiveEditor;
            if (editor != null)
            {
                if (editor.EditorType == EditorKind.A)
                {
                    return ((ScanMaster.ViewModel.ScanImageVM)editor).CanvasHelper.ShapeDocument.GetEnumerator();
                }
            }

            return null;
        }

        /// <summary>
        /// Initializes the camera check event watcher
        /// </summary>
        private void InitializeCameraCheckEventWatcher()
        {
            // Two WMI watchers on root\CimV2 poll for Win32_PnPEntity creation every second and
            // deletion every two seconds. The condition matches any Plug and Play device, not only
            // cameras, so every device arrival or removal leads to CameraUpdated.
            cameraLoadedEventWatcher.Scope = new ManagementScope(@"root\CimV2");
            ConnectionOptions conn = new ConnectionOptions();
            conn.EnablePrivileges = true;
            WqlEventQuery queryLoaded = new WqlEventQuery();
            queryLoaded.EventClassName = "__InstanceCreationEvent";
            queryLoaded.WithinInterval = new TimeSpan(0, 0, 1);
            queryLoaded.Condition = @"TargetInstance isa ""Win32_PnPEntity""";
            cameraLoadedEventWatcher.Query = queryLoaded;
            cameraLoadedEventWatcher.EventArrived += new EventArrivedEventHandler(CameraLoadedEventArrived);
            // Start begins asynchronous delivery. ManagementEventWatcher raises EventArrived on a
            // background thread, so CameraUpdated subscribers are not called on the UI thread.
            cameraLoadedEventWatcher.Start();

            cameraUnLoadedEventWatcher.Scope = new ManagementScope(@"root\CimV2");
            WqlEventQuery queryUnloaded = new WqlEventQuery();
            queryUnloaded.EventClassName = "__InstanceDeletionEvent";
            queryUnloaded.WithinInterval = new TimeSpan(0, 0, 2);
            queryUnloaded.Condition = @"TargetInstance isa ""Win32_PnPEntity""";
            cameraUnLoadedEventWatcher.Query = queryUnloaded;
            cameraUnLoadedEventWatcher.EventArrived += new EventArrivedEventHandler(CameraUnLoadedEventArrived);
            cameraUnLoadedEventWatcher.Start();
        }

        /// <summary>
        /// Generate the camera loaded event
        /// </summary>
        /// <param name="eventArgs">the event parameter</param>
        private void CameraLoadedEventArrived(object sender, EventArrivedEventArgs eventArgs)
        {
            // Arrival and removal are not told apart: both raise the same CameraUpdated with empty
            // arguments, so subscribers have to re-query the camera state themselves.
            if (CameraUpdated != null)
            {
                CameraUpdated(this, new EventArgs());
            }
        }

        /// <summary>
        /// Generate the camera unloaded event
        /// </summary>
        /// <param name="eventArgs">the event parameter</param>
        private void CameraUnLoadedEventArrived(object sender, EventArrivedEventArgs eventArgs)
        {
            if (CameraUpdated != null)
            {
                CameraUpdated(this, new EventArgs());
            }
        }

        /// <summary>
        /// Release the camera check event watchers
        /// </summary>
        private void ReleaseCameraCheckEventWatcher()
        {
            // Each watcher is stopped before it is disposed, so no further EventArrived calls are
            // delivered.
            if (cameraLoadedEventWatcher != null)
            {
                cameraLoadedEventWatcher.Stop();
                cameraLoadedEventWatcher.Dispose();
            }

            if (cameraUnLoadedEventWatcher != null)
            {
                cameraUnLoadedEventWatcher.Stop();
                cameraUnLoadedEventWatcher.Dispose();
            }
        }

        /// <summary>
        /// Calls post load for scan image if n206 scan file is loaded.
        /// </summary>
        /// <param name="TwoDScanProjectEditor">The scan editor.</param>
        private static void CallScanImagePostLoad(TwoDScanProjectEditorVM TwoDScanProjectEditor)
        {
            // Relinks laser variables on the canvas of every image view model. PostLoadUpdate
            // calls this after clearing the dirty flag and before FinishEditorLoading.
            for (int i = 0; i < TwoDScanProjectEditor.ScanImageVMCollection.Count; i++)
            {
                TwoDScanProjectEditor.ScanImageVMCollection[i].CanvasHelper.RelinkLaserVariables();
            }
        }

        /// <summary>
        /// Gets the laser properties of N206.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <returns>N206 laser properties.</returns>
        private static LaserProperties GetLaserProperties(IxtadorShape shape)
        {
            // Returns null when the shape has no extender, or when laser properties are not
            // registered on it; otherwise returns the registered value.
            if ((shape.Extender != null) &&
                (shape.Extender.IsPropertyRegistered(LaserProperties.LaserPropertiesPropertyName)))
            {
                return shape.Extender.GetProperty<LaserProperties>(LaserProperties.LaserPropertiesPropertyName);
            }

            return null;
        }

        /// <summary>
        /// Gets the laser properties of N206.
        /// </summary>
        /// <param name="layer">The Ixtador layer.</param>
        /// <returns>N206 laser properties.</returns>
        private static LaserProperties GetLaserProperties(IxtadorLayer layer)
        {
            // Same rule as the shape overload, applied to a layer's extender.
            if (layer.Extender != null)
            {
                if (layer.Extender.IsPropertyRegistered(LaserProperties.LaserPropertiesPropertyName))
                {
                    return layer.Extender.GetProperty<LaserProperties>(LaserProperties.LaserPropertiesPropertyName);
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the laser variable.
        /// </summary>
        /// <param name="laserVariableName">Name of the laser variable.</param>
        /// <param name="editor">The N206 editor.</param>
        /// <returns>Laser variable.</returns>
        private static LaserVariable GetLaserVariable(string laserVariableName, TwoDScanProjectEditorVM editor)
        {
            // A null or empty name returns null without touching the project. A non-empty name
            // goes straight to the LaserVariables indexer, and what that indexer does with an
            // unknown name decides the result.
            LaserVariable laserVariable = null;
            if (!string.IsNullOrEmpty(laserVariableName))
            {
                laserVariable = editor.ScanProject.LaserVariables[laserVariableName];
            }

            return laserVariable;
        }

        #endregion

        #region IProjectTypeManager Members

        /// <summary>
        /// Duplicates the project.
        /// </summary>
        /// <param name="sourceProject">The source project.</param>
        /// <returns>Duplicated project.</returns>
        public IProjectEditor DuplicateProject(IProjectEditor sourceProject)
        {
            return null;
        }

        /// <summary>
        /// Try to open a project.
        /// </summary>
        /// <param name="fileName">The project file.</param>
        /// <returns>Open result.</returns>
        public ProjectFileOpenStatus TryOpenProject(string fileName)
        {
            // TryOpenProject passes false, so LastSavedFileName keeps the value chosen from the
            // file type. OpenProjectFile, used by the reflected open service and by recovery,
            // passes true, which forces the full file name and a clean editor.
            return PerformProjectOpen(fileName, false);
        }

        /// <summary>
        /// Performs the project open.
        /// </summary>
        /// <param name="fileName">The project file.</param>
        /// <returns>Open result.</returns>
        private ProjectFileOpenStatus OpenProjectFile(string fileName)
        {
            return PerformProjectOpen(fileName, true);
        }


        /// <summary>
        /// Opens the project.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="updateLastSavedFileInformation">If true the last saved file information will be updated.</param>
        /// <returns></returns>
        private ProjectFileOpenStatus PerformProjectOpen(string fileName, bool updateLastSavedFileInformation)
        {
            ProjectFileOpenStatus projectFileOpenStatus = ProjectFileOpenStatus.Cancelled;
            // The licence popup comes first; a refusal returns Cancelled before any user or file
            // check.
            if (!ScanMasterDesigner.License.FeatureManager.PopupLicense(ScanMasterDesigner.License.FeatureMatrix.Marking.Standard.OpenScanProject))
            {
                return ProjectFileOpenStatus.Cancelled;
            }

            TwoDScanProjectEditorVM n206ProjectEditor;
            ScanMasterDesigner.Framework.RecentItem recentItem;


            // When log-on is enabled and nobody is logged on, the open is cancelled without a
            // message. Otherwise the user needs the browse rule, or the job-list rule together
            // with IsAllowedFile for this path. Failing both shows the browse rule's error
            // message.
            if (UserManager.LoadedData.LogOnEnabled && UserManager.CurrentUser == null)
            {
                projectFileOpenStatus = ProjectFileOpenStatus.Cancelled;
            }
            else if (UserManager.IsFeatureAllowed(RuleMatrix.ProjectManagementRule.OpenProjectbyBrowsing) ||
                (UserManager.IsFeatureAllowed(RuleMatrix.ProjectManagementRule.OpenJobListFilesOnly) && UserManager.IsAllowedFile(fileName)))
            {
                // A file that is already open is not loaded twice. FindProjectEditor activates the
                // existing editor, Open is reported, and no recent-documents entry is added.
                if (this.FindProjectEditor(fileName))
                {
                    //If the project is already open we return Open.
                    projectFileOpenStatus = ProjectFileOpenStatus.Open;
                }
                else
                {
                    projectFileOpenStatus = PerformProjectOpen(fileName, updateLastSavedFileInformation, out n206ProjectEditor);
                    if (projectFileOpenStatus == ProjectFileOpenStatus.Open)
                    {

                        // The editor reaches the host only after the public overload has loaded
                        // and validated it, so a failed or cancelled open leaves no editor behind.
                        this.AddNew2DProject(n206ProjectEditor);

                        recentItem = new ScanMasterDesigner.Framework.RecentItem();
                        recentItem.Pinned = false;
                        recentItem.FileName = fileName;
                        // A new unpinned recent-documents entry is added after each successful
                        // open. The other overload separately maintains the reopen list and skips
                        // paths that are already in it.
                        this.applicationService.ApplicationPreference.RecentDocuments.Add(recentItem);

                        if (updateLastSavedFileInformation)
                        {
                            // With updateLastSavedFileInformation, the editor is marked clean
                            // here. This also clears the dirty flag the other overload sets for
                            // imported drawing and control files.
                            n206ProjectEditor.ProjectEditorDirty = false;
                        }
                    }
                }
            }
            else
            {
                //Show error message to user.
                ScanMasterDesigner.Framework.Extensions.MessageBoxUtil.ShowError(RuleMatrix.ProjectManagementRule.OpenProjectbyBrowsing.ErrorMessage);
                projectFileOpenStatus = ProjectFileOpenStatus.Cancelled;
            }
            return projectFileOpenStatus;
        }

        /// <summary>
        /// Opens the project.
        /// </summary>
        /// <param name="fileName">Project file.</param>
        /// <param name="updateLastSavedFileInformation">Update last saved file information.</param>
        /// <param name="twoDProjectEditor">Output project editor.</param>
        /// <returns>Open result.</returns>
        public ProjectFileOpenStatus PerformProjectOpen(string fileName, bool updateLastSavedFileInformation, out TwoDScanProjectEditorVM twoDProjectEditor)
        {
            // The extension is lower-cased in the current culture before comparison. Only the
            // project extension and the two import extensions are handled; any other extension
            // returns NotSupported without touching the file.
            FileInfo fileInfo = new FileInfo(fileName);
            twoDProjectEditor = null;
            string extension = fileInfo.Extension.ToLower(CultureInfo.CurrentCulture);
            if (extension == ScanMasterDesignerMessage.ProjectFileExtension || extension == ScanMasterDesignerMessage.SynradWinMakProDrawingsFileExtension || extension == ScanMasterDesignerMessage.SynradWinMakProControlFileExtension)
            {
                bool fileIsReadOnly = false;

                // A missing file is reported and the open is cancelled. A read-only file has its
                // attribute cleared for the duration of the load, and fileIsReadOnly records that
                // the attribute must be set again afterwards.
                if (File.Exists(fileName))
                {
                    try
                    {
                        if ((File.GetAttributes(fileName) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                        {
                            //Set to RW.
                            File.SetAttributes(fileName, File.GetAttributes(fileName) & ~FileAttributes.ReadOnly);
                            fileIsReadOnly = true;
                        }
                    }
                    catch (UnauthorizedAccessException)
                    {
                        // An access error while clearing the read-only attribute is only reported.
                        // Loading continues and may fail later with its own message.
                        DialogResult result = ScanMasterDesigner.Framework.Extensions.MessageBoxUtil.ShowError(MJJ.ErrorMsg_General_AccessExceptionOnFileOpen, fileName);
                    }
                }
                else
                {
                    DialogResult result = ScanMasterDesigner.Framework.Extensions.MessageBoxUtil.ShowError(MJJ.ErrorMsg_General_FileDoesNotExists, fileName);
                    return ProjectFileOpenStatus.Cancelled;
                }

                // The editor is built around an empty ScanProject. For native files, Deserialize
                // fills that project; the import paths fill the editor through its own import
                // methods.
                ScanProject scanProject = new ScanProject();
                twoDProjectEditor = new TwoDScanProjectEditorVM(scanProject, this, false);

                FileStream fileStream = null;
                BinaryReader binaryReader = null;

                try
                {
                    if (extension == ScanMasterDesignerMessage.SynradWinMakProDrawingsFileExtension)
                    {
                        ImportHelper importHelper = new ImportHelper();
                        // Drawing and control files are imported through the editor rather than
                        // deserialized, so no stream is opened for them and the finally block has
                        // nothing to close.
                        twoDProjectEditor.ImportNewDrawingData(fileName);
                    }
                    else if (extension == ScanMasterDesignerMessage.SynradWinMakProControlFileExtension)
                    {
                        twoDProjectEditor.ImportSensorControlFile(fileName);
                    }
                    else
                    {
                        fileStream = File.Open(fileName, FileMode.Open);
                        binaryReader = new BinaryReader(fileStream);
                        Cursor.Current = Cursors.WaitCursor;
                        // Native project files are read with a BinaryReader. Deserialize receives
                        // the reader, the editor's 3D core project and this manager.
                        scanProject.Deserialize(binaryReader, twoDProjectEditor.ThreeDCoreProject, this);
                        Cursor.Current = Cursors.Default;
                    }
                }
                catch (FileNotFoundException)
                {
                    // Each failure below shows a message and returns Cancelled. The finally block
                    // still closes the reader and stream when both were opened.
                    DialogResult result = ScanMasterDesigner.Framework.Extensions.MessageBoxUtil.ShowError(MJJ.ErrorMsg_General_FileDoesNotExists, fileName);
                    return ProjectFileOpenStatus.Cancelled;
                }
                catch (UnauthorizedAccessException)
                {
                    DialogResult result = ScanMasterDesigner.Framework.Extensions.MessageBoxUtil.ShowError(MJJ.ErrorMsg_ScanProjectEditor_FileIsReadOnly);
                    return ProjectFileOpenStatus.Cancelled;
                }
                catch (InvalidFileFormatException ex)
                {
                    DialogResult result = ScanMasterDesigner.Framework.Extensions.MessageBoxUtil.ShowError(ex.Message);
                    return ProjectFileOpenStatus.Cancelled;
                }
                catch (IOException exc)
                {
                    DialogResult result = ScanMasterDesigner.Framework.Extensions.MessageBoxUtil.ShowError(exc.Message);
                    return ProjectFileOpenStatus.Cancelled;
                }
                catch (Exception excep)
                {
                    DialogResult result = ScanMasterDesigner.Framework.Extensions.MessageBoxUtil.ShowError(excep.Message);
                    return ProjectFileOpenStatus.Cancelled;
                }
                finally
                {
                    if (binaryReader != null && fileStream != null)
                    {
                        binaryReader.Close();
                        fileStream.Close();
                    }
                }

                // Determines whether to use the filename or the path for the last saved file.
                if (fileIsReadOnly == false)
                {
                    // For native files, LastSavedFileName becomes the path as given. For imports
                    // it becomes the bare file name without extension; for example,
                    // "C:\jobs\plate" with an import extension gives "plate". A later save of an
                    // imported file therefore needs a new name and extension.
                    string lastSavedFileName = fileName;

                    if (extension != ScanMasterDesignerMessage.ProjectFileExtension)
                    {
                        //Path+File name without the extension. This will result in a new name and extension when saved
                        lastSavedFileName = Path.GetFileNameWithoutExtension(fileName);
                    }

                    twoDProjectEditor.Scan2DProjectFileManager.LastSavedFileName = lastSavedFileName;
                }

                // PostLoadUpdate clears the dirty flag, so imported files are marked dirty only
                // after it; marking them dirty earlier would be undone.
                PostLoadUpdate(twoDProjectEditor);

                if (extension == ScanMasterDesignerMessage.SynradWinMakProDrawingsFileExtension || extension == ScanMasterDesignerMessage.SynradWinMakProControlFileExtension)
                {
                    twoDProjectEditor.ProjectEditorDirty = true;
                }

                // Both later steps can override the name chosen above. An open with
                // updateLastSavedFileInformation, or an originally read-only file, ends with the
                // full path. A read-only file skipped the earlier assignment, so this is where it
                // gets its name, and its read-only attribute is restored here as well.
                if (updateLastSavedFileInformation)
                {
                    // Update the name of the last saved file to ensure the correct name and path.
                    twoDProjectEditor.Scan2DProjectFileManager.LastSavedFileName = fileName;
                }
                // Check if the file was read-only to start with, if it was then set it to read-only again.
                if (fileIsReadOnly == true)
                {
                    // Reset the file being opened back to read-only.
                    File.SetAttributes(fileName, File.GetAttributes(fileName) | FileAttributes.ReadOnly);
                    twoDProjectEditor.Scan2DProjectFileManager.LastSavedFileName = fileName;
                }

                // Check if the project file is missing any fonts.
                if (ValidateProject(twoDProjectEditor.ScanProject))
                {
                    // Validation may change the project, through substitute fonts or the default
                    // laser type, and may cancel the open. Only a validated project is added to
                    // the reopen list, and only when no entry has the same FilePath by exact,
                    // case-sensitive comparison.
                    bool isAlreadyAdded = false;
                    //To avoid the duplication of recently opened project
                    foreach (var recentItem in this.applicationService.ApplicationPreference.ReopenItemList)
                    {
                        if (recentItem.FilePath == fileName)
                        {
                            isAlreadyAdded = true;
                            break;
                        }
                    }

                    if (!isAlreadyAdded)
                    {
                        ScanMasterDesigner.Framework.ReopenItem reopenItem = new ScanMasterDesigner.Framework.ReopenItem();
                        reopenItem.FilePath = fileName;
                        this.applicationService.ApplicationPreference.ReopenItemList.Add(reopenItem);
                    }
                    return ProjectFileOpenStatus.Open;
                }
                else
                {
                    return ProjectFileOpenStatus.Cancelled;
                }
            }

            // Any extension other than the three handled ones reaches here, and twoDProjectEditor
            // stays null.
            return ProjectFileOpenStatus.NotSupported;
        }

        /// <summary>
        /// Post load operations
        /// </summary>
        /// <param name="editor">2D Editor</param>
        private static void PostLoadUpdate(TwoDScanProjectEditorVM editor)
        {
            // Mark the project as not dirty.
            editor.InitializeEditorForNewlyCreatedProject();
            // The editor is initialised first, then marked clean, then its images relink their
            // laser variables, and loading is finished last.
            editor.ProjectEditorDirty = false;
            CallScanImagePostLoad(editor);
            editor.FinishEditorLoading();
        }

        /// <summary>
        /// Recovers the project.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="option">The option.</param>
        /// <returns>Status of the operation.</returns>
        public ProjectFileOpenStatus TryRecoverProject(string fileName, RecoveryOption option)
        {
            // RecoveryOption.Open reopens the file with the last-saved information updated. SaveAs
            // only copies the file to a project path the user chooses and reports Open, without
            // loading anything here. Any other option returns Cancelled.
            ProjectFileOpenStatus status = ProjectFileOpenStatus.Cancelled;

            if (option == RecoveryOption.Open)
            {
                status = this.OpenProjectFile(fileName);
            }
            else if (option == RecoveryOption.SaveAs)
            {
                if (RecoverProjectAsNew(fileName))
                {
                    status = ProjectFileOpenStatus.Open;
                }
                else
                {
                    status = ProjectFileOpenStatus.Cancelled;
                }
            }

            return status;
        }

        /// <summary>
        /// Recovers the project as new.
        /// </summary>
        /// <param name="originalFile">The original file.</param>
        /// <returns>
        /// True if the recovered file was saved.
        /// </returns>
        private static bool RecoverProjectAsNew(string originalFile)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = MJJ.ProjectFilesSaveFilter;
            dlg.FileName = Path.GetFileName(originalFile);
            dlg.OverwritePrompt = true;
            dlg.ValidateNames = true;
            dlg.RestoreDirectory = true;
            bool successfullySaved = false;

            // The dialog starts in the last project folder if that folder still exists. Confirming
            // the dialog stores the chosen folder back into the preference.
            string initialDirectory = ApplicationPreference.Instance.LastOpenProjectFileDirectory;
            if (!string.IsNullOrEmpty(initialDirectory))
            {
                if (Directory.Exists(initialDirectory))
                {
                    dlg.InitialDirectory = initialDirectory;
                }
            }

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                ApplicationPreference.Instance.LastOpenProjectFileDirectory = Path.GetDirectoryName(dlg.FileName);
                // The chosen name is forced to the project extension; for example, "C:\p\job.txt"
                // becomes "C:\p\job" with that extension. Copying is skipped when the target
                // equals the source ignoring case. File.Copy overwrites an existing target,
                // because the dialog has already asked about it.
                var fileName = AddValidExtension(dlg.FileName);

                if (!fileName.Equals(originalFile, StringComparison.OrdinalIgnoreCase))
                {
                    File.Copy(originalFile, fileName, true);
                }

                // Setting Normal clears read-only and any other attributes the copy carried over
                // from the source file.
                File.SetAttributes(fileName, FileAttributes.Normal);
                successfullySaved = true;
            }
            return successfullySaved;
        }

        /// <summary>
        /// Adds a valid extension to a file. If no extension is supplied.
        /// </summary>
        /// <param name="filePath">Path to the valid file.</param>
        /// <returns>A file name with a valid extension.</returns>
        private static string AddValidExtension(string filePath)
        {
            // Any extension other than the project one, compared ignoring case, is replaced, and a
            // path with no extension gets it appended. A path already ending in the project
            // extension, in any case, is returned as is.
            var extension = Path.GetExtension(filePath);

            if (0 != string.Compare(extension, ScanMasterDesignerMessage.ProjectFileExtension, StringComparison.OrdinalIgnoreCase))
            {
                return Path.ChangeExtension(filePath, ScanMasterDesignerMessage.ProjectFileExtension);
            }

            return filePath;
        }

        /// <summary>
        /// Gets the supported file extensions for opening.
        /// </summary>
        /// <value>An enumeration of supported file extensions.</value>
        public IEnumerable<ProjectFileExtensionInfo> OpeningSupportedFileExtensions
        {
            get
            {
                // CanOpenFile checks names against this list. PerformProjectOpen, however, decides
                // by its own three extension constants, so being listed here does not by itself
                // make a file openable there.
                ProjectFileExtensionInfo info1 = new ProjectFileExtensionInfo("ScanMaster Projects", ".ng2d");
                ProjectFileExtensionInfo info2 = new ProjectFileExtensionInfo("WinMark Files", ".win");
                ProjectFileExtensionInfo info3 = new ProjectFileExtensionInfo("Scanmaster Saved Files", ".scangrp");
                ProjectFileExtensionInfo info4 = new ProjectFileExtensionInfo("ValdavelWinmarkPro XY2-100 files", ".mrk");
                ProjectFileExtensionInfo info5 = new ProjectFileExtensionInfo("ValdavelWinmarkPro CL750 files", ".ctr");
                return new ProjectFileExtensionInfo[]
                    {
                        info4,
                        info2,
                        info1,
                        info3,
                        info5
                    };
            }
        }

        /// <summary>
        /// Gets a string with the project type where this is implemented.
        /// </summary>
        /// <value>A string with the project type name.</value>
        public string ProjectTypeName
        {
            get
            {
                // Must match TwoDProjectTypeName, because ProjectEditors selects this manager's
                // editors by comparing against that constant.
                return "2D Scanning Project";
            }
        }

        /// <summary>
        /// Gets an IList with the ribbon menu items.
        /// </summary>
        public IList<RibbonMenuItemData> NewProjectCommands
        {
            get
            {
                // A new list, menu item and command are built on every read.
                IList<RibbonMenuItemData> editingCommands = new List<RibbonMenuItemData>();
                RibbonMenuItemData newItem = new RibbonMenuItemData();
                newItem.Label = MJJ.DynamicUiData_RuleMatrix_New;
                newItem.CommandName = "New2DProject";
                // Image paths are built from the command name, giving
                // "Resources/Commands/New2DProject_16x16.png" and its 32x32 counterpart.
                newItem.SmallImage = new Uri("Resources/Commands/{0}_16x16.png".FormatInvariant(newItem.CommandName), UriKind.Relative);
                newItem.LargeImage = new Uri("Resources/Commands/{0}_32x32.png".FormatInvariant(newItem.CommandName), UriKind.Relative);
                // The command runs NewProject. It can execute only while the licence allows new
                // scan projects and the user rule allows creating projects; NewProject still shows
                // the licence popup itself.
                newItem.Command = new DelegateCommand(this.NewProject, () => FeatureManager.Allows(FeatureMatrix.Marking.Standard.NewScanProject) && UserManager.IsFeatureAllowed(RuleMatrix.ProjectManagementRule.CreateProject));
                
                editingCommands.Add(newItem);

                return editingCommands;
            }
        }

        /// <summary>
        /// Initializes the manager such that a host can interact with the manager.
        /// </summary>
        /// <param name="initializeParams">Initialize parameters.</param>
        public void Initialize(ProjectTypeManagerInitializeParameters initializeParams)
        {
            //Add N206 open editor and setDefaultProperty services.
            MethodInfo method = GetType().GetMethod("OpenProjectFile", BindingFlags.Instance | BindingFlags.NonPublic);
            // Services are registered by reflection. OpenProjectFile is private, which is why
            // NonPublic is needed; SetAutoStartScan is found as a public instance method under its
            // own service name. applicationService is dereferenced here, so the ApplicationService
            // property must be assigned before Initialize.
            ServiceInstance serviceInstance = new ServiceInstance(N206Constants.ServiceName.OpenProject, method, this, new Type[] { typeof(string) });
            applicationService.ServiceCatalog.AddService(serviceInstance);

            method = GetType().GetMethod("SetAutoStartScan", BindingFlags.Instance | BindingFlags.Public);
            serviceInstance = new ServiceInstance(N206Constants.ServiceName.SetAutoStartScan, method, this, new Type[] { typeof(string) });
            applicationService.ServiceCatalog.AddService(serviceInstance);

            //Update RibbonTabResources
            Ribbon2DManager.BuildRibbon();
            // BuildRibbon runs first; the background preloads are queued afterwards.
            PreCacheXmlSerializationDlls();

        }

        /// <summary>
        /// Preloads assemblies that are used during undo and docking.
        /// </summary>
        private static void PreCacheXmlSerializationDlls()
        {
            // Three independent thread pool work items warm up assemblies. One builds an
            // XmlSerializer for the intellisense data, one creates and disposes a canvas control,
            // and one loads the script editor dependencies. None of them is awaited.
            bool ret = ThreadPool.QueueUserWorkItem(delegate (object _)
            {
                //host assemblies
                new XmlSerializer(typeof(ScriptEditor.Intellisense.IntellisenseDataBlock));
            });

            ret = ThreadPool.QueueUserWorkItem(delegate (object _)
            {
                //Ixtador.Forms.CustomShapes.dll
                var canvas = new Ixtador.Forms.Canvas();
                canvas.CreateControl();
                canvas.Dispose();
            });

            ret = ThreadPool.QueueUserWorkItem(delegate (object _)
            {
                //ScriptEditor.dll
                ScriptEditor.ViewModel.ScriptEditorControlVM.LoadDependencies();
            });
        }

        /// <summary>
        /// Preloads docking settings.
        /// </summary>
        private void PreCacheAvalonDockSerializationDlls()
        {
            // This runs only when a dock layout has been saved. It uses a dedicated STA thread
            // because WPF controls such as the docking manager require a single-threaded
            // apartment. Below-normal priority keeps the thread behind other work.
            if (!string.IsNullOrEmpty(Preference.DockLayoutSettings))
            {
                var thread = new Thread(PreCacheAvalonDockSerializationDllsThread) { Name = ScanMasterDesignerMessage.ThreadName_TwoDScanProjectTypeManager_PreCacheAvalonDockSerializationDllsThread, Priority = ThreadPriority.BelowNormal };
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
            }
        }

        /// <summary>
        /// Gets a value for the project type preference.
        /// </summary>
        public IProjectTypePreference ProjectTypePreference
        {
            get
            {
                return this.preference;
            }
        }

        /// <summary>
        /// Gets project type manager preferences.
        /// </summary>
        public IEnumerable<IProjectTypePreferenceEditor> ProjectTypePreferenceEditors
        {
            get
            {
                // A new editor view model over the shared preference is created on every read and
                // returned as a one-element array.
                TwoDProjectTypePreferenceEditorVM projectTypePreferenceEditorVM = new TwoDProjectTypePreferenceEditorVM(this.preference, this.applicationService);
                return new IProjectTypePreferenceEditor[1] { projectTypePreferenceEditorVM };
            }
        }

        /// <summary>
        /// Updates the project type manager UI based on the state of the associated project.
        /// </summary>
        public void UpdateProjectTypeManagerUI()
        {
            //Update the ribbon for the selected project.
            foreach (IProjectEditor projectEditor in this.ProjectEditors)
            {
                // Every open 2D editor is notified, not only the active one. Entries that are not
                // TwoDScanProjectEditorVM are skipped by the cast check.
                TwoDScanProjectEditorVM n206Editor = projectEditor as TwoDScanProjectEditorVM;
                if (n206Editor != null)
                {
                    n206Editor.OnPropertiesChanged();
                }
            }
        }

        /// <summary>
        /// Defines model for the sequence of steps to set up an editor before it is activated.
        /// </summary>
        public void ProjectEditorActivating()
        {
            UpdateProjectTypeManagerUI();
        }

        /// <summary>
        /// Gets the laser types that are currently in use by the manager.
        /// </summary>
        /// <returns>A collection of laser types in use.</returns>
        Collection<string> IProjectTypeManager.GetLaserTypesInUse()
        {
            Collection<string> laserTypesInUse = new Collection<string>();
            // Each open 2D project adds its laser type, so two projects on the same laser
            // contribute the same name twice.
            foreach (TwoDScanProjectEditorVM n206Editor in this.ProjectEditors)
            {
                laserTypesInUse.Add(n206Editor.ScanProject.ProjectSettings.LaserType);
            }

            return laserTypesInUse;
        }

        /// <summary>
        /// Gets a value for all of the supported shortcut keys.
        /// </summary>
        IEnumerable<ShortcutKey> IProjectTypeManager.UIShortcutCommands
        {
            get
            {
                return TwoDConstants.UIShortcutCommand.Values;
            }
        }

        /// <summary>
        /// Updates the user interface styles.
        /// </summary>
        void IProjectTypeManager.UpdateUIStyle()
        {
        }

        /// <summary>
        /// Gets the project thumbnail.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <returns></returns>
        public System.Drawing.Image GetProjectThumbnail(string fileName, int width, int height)
        {
            // The thumbnail is deserialized at the requested width and then resized to width by
            // height.
            return ScanMaster.Data.Util.FileThumbnailViewSupportiveFunctions.ResizeBitmap(ScanMaster.Data.Util.FileThumbnailViewSupportiveFunctions.DeserializeProjectThumbnail(fileName, width), width, height);
        }

        /// <summary>
        /// Gets a collection of unique hardware profile instances being used by the project instances currently open by the hosting application.
        /// </summary>
        /// <returns></returns>
        public Collection<HardwareProfileIdentity> GetHardwareInUse()
        {
            // Keeps the first hardware identity of each IsEqual-equivalent group across all open
            // 2D projects. The Any check makes the work grow with the square of the number of
            // identities.
            Collection<HardwareProfileIdentity> unique = new Collection<HardwareProfileIdentity>();
            foreach (TwoDScanProjectEditorVM editor in this.ProjectEditors)
            {
                foreach (var item in editor.ScanProject.Hardware)
                {
                    if (!unique.Any(hw => hw.IsEqual(item)))
                    {
                        unique.Add(item);
                    }
                }
            }

            return unique;
        }

        /// <summary>
        /// Called after Shape Library has been loaded.
        /// </summary>
        public void OnApplicationLoaded()
        {
            //Pre-load any meta-data required by the 2D Scan Project type.
            this.PreCacheAvalonDockSerializationDlls();
        }

        #endregion

        #region ITwoDScanProjectService Implementations

        /// <summary>
        /// Camera updated event for updating the window state.
        /// </summary>
        public event EventHandler<EventArgs> CameraUpdated;

        /// <summary>
        /// Raises the camera updated event.
        /// </summary>
        public void UpdateCamera()
        {
            // Public counterpart of the watcher handlers. It raises the same CameraUpdated event,
            // but on the caller's thread.
            if (CameraUpdated != null)
            {
                CameraUpdated(this, new EventArgs());
            }
        }

        /// <summary>
        /// Refreshes the ribbon.
        /// </summary>
        void ITwoDScanProjectService.RefreshRibbon()
        {
            // Only the tiling and 3D ribbon groups are rebuilt; C() also arrives here when an
            // editor's code view is switched.
            this.Ribbon2DManager.UpdateTilingGroups();
            this.Ribbon2DManager.Update3DGroups();
        }

        /// <summary>
        /// Open 3D or 2D scan image shape
        /// </summary>
        /// <param name="scan2DImageName">image name</param>
        void ITwoDScanProjectService.OpenScanImageShape(string scan2DImageName)
        {
            // Nothing happens without an active 2D project. GetShortcutAction turns the command
            // name into an action object, and the runtime type of that object picks the branch.
            if (this.Workspace2DVM.ActiveScanProjectVM != null)
            {
                object image = this.GetShortcutAction(scan2DImageName);
                object insertType = TwoDConstants.UIShortcutCommand.GetValueFromShortcut(scan2DImageName);

                // Device commands (connect, disconnect, disarm, stop, abort all, scan active image
                // and scan project) go through PerformStartImageCommand and its device-state
                // checks. Other image types open or insert through the active project, together
                // with the shortcut's insert value.
                if (image is OpenEditorImageTypes)
                {
                    OpenEditorImageTypes imageType = (OpenEditorImageTypes)image;
                    //If the user wants to run a device command
                    if (imageType == OpenEditorImageTypes.HardwareConnect ||
                        imageType == OpenEditorImageTypes.HardwareDisconnect ||
                        imageType == OpenEditorImageTypes.Disarm ||
                        imageType == OpenEditorImageTypes.HardwareStop ||
                        imageType == OpenEditorImageTypes.AbortAll ||
                        imageType == OpenEditorImageTypes.ScanActiveImage ||
                        imageType == OpenEditorImageTypes.ScanProject)
                    {
                        this.PerformStartImageCommand(imageType);
                    }
                    else
                    {
                        this.Workspace2DVM.ActiveScanProjectVM.PerformOpenScanImageShape(imageType, insertType);
                    }
                }
                else if (image is CanvasOperation)
                {
                    CanvasOperation canvasOperation = (CanvasOperation)image;
                    this.Workspace2DVM.ActiveScanProjectVM.PerformCanvasOperation(canvasOperation);
                }
                else if (image is InsertingAction)
                {
                    InsertingAction insertingAction = (InsertingAction)image;
                    this.Workspace2DVM.ActiveScanProjectVM.PerformInsertingAction(insertingAction);
                }
                else if (image is CustomInsertingType)
                {
                    InsertingAction insertingAction = (InsertingAction)image;
                    this.Workspace2DVM.ActiveScanProjectVM.PerformInsertingAction(insertingAction);
                }
                else if (image is EditorCommandType)
                {
                    this.Workspace2DVM.ActiveScanProjectVM.ExecuteEditorCommand((EditorCommandType)image, insertType);
                }
                else if (image is string)
                {
                    this.Workspace2DVM.ActiveScanProjectVM.DispatchShortcutKeyCommand((string)image);
                }
                else if (scan2DImageName == Commands.OptimizeShowJumps)
                {
                    // The jumps between shapes are drawn while the toggle is on.
                    this.Ribbon2DManager.ImageOptimizeEnabled = !this.Ribbon2DManager.ImageOptimizeEnabled;
                    // The design is redrawn immediately, so the toggled jump display shows without
                    // further input.
                    this.Workspace2DVM.ActiveScanProjectVM.RefreshDesign();
                }
                else if (scan2DImageName == TwoDConstants.UIShortcutCommand.CloseActiveScanProject)
                {
                    // Command names are checked only after every typed action has failed to match,
                    // so a name that resolves to an action object never reaches these branches.
                    this.CloseActiveScanProject();
                }
            }
        }

        /// <summary>
        /// Acquire the shortcut command status
        /// </summary>
        /// <param name="shortcutCommand">shortcut command</param>
        /// <returns>result</returns>
        bool ITwoDScanProjectService.IsShortcutCommandActive(string shortcutCommand)
        {
            // Mirrors the dispatch in OpenScanImageShape, but answers whether a command is
            // enabled. The device-command list here is longer, adding hardware abort, both
            // trace-align commands and scan selected shapes to those that execution routes through
            // PerformStartImageCommand.
            if (this.Workspace2DVM.ActiveScanProjectVM != null)
            {
                object image = this.GetShortcutAction(shortcutCommand);
                object insertType = TwoDConstants.UIShortcutCommand.GetValueFromShortcut(shortcutCommand);

                if (image is OpenEditorImageTypes)
                {
                    OpenEditorImageTypes imageType = (OpenEditorImageTypes)image;
                    if (imageType == OpenEditorImageTypes.ScanProject ||
                        imageType == OpenEditorImageTypes.HardwareConnect ||
                        imageType == OpenEditorImageTypes.HardwareDisconnect ||
                        imageType == OpenEditorImageTypes.Disarm ||
                        imageType == OpenEditorImageTypes.HardwareStop ||
                        imageType == OpenEditorImageTypes.ScanActiveImage ||
                        imageType == OpenEditorImageTypes.HardwareAbort ||
                        imageType == OpenEditorImageTypes.AbortAll ||
                        imageType == OpenEditorImageTypes.TraceAlignActiveImage ||
                        imageType == OpenEditorImageTypes.TraceAlignProject ||
                        imageType == OpenEditorImageTypes.ScanSelectedShapes)
                    {
                        return this.IsStartImageCommandActive(imageType);
                    }

                    return this.Workspace2DVM.ActiveScanProjectVM.IsOpenScanImageShapeSelected(imageType, insertType);
                }
                else if (image is CanvasOperation)
                {
                    CanvasOperation canvasOperation = (CanvasOperation)image;
                    return this.Workspace2DVM.ActiveScanProjectVM.IsCanvasOperationSelected(canvasOperation);
                }
                else if (image is InsertingAction)
                {
                    return this.Workspace2DVM.ActiveScanProjectVM.IsInsertingActionSelected();
                }
                else if (image is CustomInsertingType)
                {
                    return this.Workspace2DVM.ActiveScanProjectVM.IsInsertingActionSelected();
                }
                else if (image is EditorCommandType)
                {
                    return this.Workspace2DVM.ActiveScanProjectVM.CanExecuteEditorCommand((EditorCommandType)image, insertType);
                }
                else if (image is string)
                {
                    return this.Workspace2DVM.ActiveScanProjectVM.CanExecuteCommand((string)image);
                }
                else if (shortcutCommand == Commands.OptimizeShowJumps || shortcutCommand == TwoDConstants.UIShortcutCommand.CloseActiveScanProject)
                {
                    // These two commands need no further state and are active whenever a 2D
                    // project is active.
                    return true;
                }
            }

            // With no active project, every shortcut is reported inactive.
            return false;
        }

        /// <summary>
        /// The action a 2D command starts; the Mark group's start runs the scan of the marking mode
        /// that the group's scope buttons select, the start/stop toggle that scan or, while the
        /// selected device scans, the stop.
        /// </summary>
        private object GetShortcutAction(string shortcutCommand)
        {
            if (shortcutCommand == Commands.MarkingStart)
            {
                // Marking start resolves to the scan action for the project type currently
                // selected on the ribbon.
                return TwoDConstants.UIShortcutCommand.GetScanOfProjectType(this.Ribbon2DManager.SelectedProjectType);
            }

            if (shortcutCommand == Commands.MarkingToggleStartStop)
            {
                // The toggle depends on the selected device. No device counts as
                // DocumentScanningStatus.None, and the lookup chooses between start and stop from
                // that status and the ribbon's selection.
                ScanningDevice scanningDevice = this.applicationService.ScanningService.SelectedDevice;
                return TwoDConstants.UIShortcutCommand.GetStartOrStop(scanningDevice == null ? DocumentScanningStatus.None : scanningDevice.ScanningStatus, this.Ribbon2DManager.SelectedProjectType);
            }

            // All other commands come from the shortcut table. A result that is none of the tested
            // action types falls through to the command-name checks in the callers.
            return TwoDConstants.UIShortcutCommand.GetAddShapeFromShortcut(shortcutCommand);
        }

        /// <summary>
        /// Check the status of scanning service
        /// </summary>
        /// <param name="shortcut">shortcutcommand</param>
        /// <returns>result</returns>
        private bool IsStartImageCommandActive(OpenEditorImageTypes shortcut)
        {
            if (this.Workspace2DVM.ActiveScanProjectVM != null)
            {
                ScanningDevice scanningDevice = this.applicationService.ScanningService.SelectedDevice;
                // Every command needs a selected, connected device; otherwise none is active,
                // whatever the case below says.
                if (scanningDevice != null && scanningDevice.ConnectionStatus == ConnectionStatus.Connected)
                {
                    // Because the outer check requires Connected, the NotConnected and null tests
                    // inside the cases always pass; what varies is the scanning status. For
                    // example, with a connected idle device, Disconnect and Disarm depend only on
                    // the licence, while AbortAll needs Scanning and needs the device's project
                    // editor to be the active one.
                    switch (shortcut)
                    {
                        case OpenEditorImageTypes.ScanProject:
                            return true;
                        case OpenEditorImageTypes.HardwareConnect:
                            if (scanningDevice != null)
                            {
                                //We can Connect, if we are not executing and the device is not busy
                                if (scanningDevice.ConnectionStatus != ConnectionStatus.NotConnected)
                                {
                                    if (scanningDevice.ScanningStatus == DocumentScanningStatus.Idle || scanningDevice.ScanningStatus == DocumentScanningStatus.Scanning)
                                    {
                                        return FeatureManager.Allows(FeatureMatrix.Application.Device.Scanning);
                                    }
                                }
                            }

                            return false;
                        case OpenEditorImageTypes.HardwareDisconnect:
                            //We can Disconnect, if we are not executing
                            if (scanningDevice != null && scanningDevice.ConnectionStatus != ConnectionStatus.NotConnected && scanningDevice.ScanningStatus == DocumentScanningStatus.Idle)
                            {
                                return FeatureManager.Allows(FeatureMatrix.Application.Device.Scanning);
                            }

                            return false;
                        case OpenEditorImageTypes.Disarm:
                            if (scanningDevice != null)
                            {
                                //We can Disarm, if we are not executing
                                if (scanningDevice.ConnectionStatus != ConnectionStatus.NotConnected)
                                {
                                    if (scanningDevice.ScanningStatus == DocumentScanningStatus.Idle)
                                    {
                                        return FeatureManager.Allows(FeatureMatrix.Application.Device.Scanning);
                                    }
                                }
                            }

                            return false;
                        case OpenEditorImageTypes.HardwareAbort:
                            if (scanningDevice != null && scanningDevice.ConnectionStatus != ConnectionStatus.NotConnected)
                            {
                                if (scanningDevice.ScanningStatus == DocumentScanningStatus.Idle)
                                {
                                    // Hardware abort is active only for an idle device whose
                                    // project editor is the active project.
                                    return (scanningDevice.ProjectEditor == Workspace2DVM.ActiveScanProjectVM);
                                }
                            }

                            return false;
                        case OpenEditorImageTypes.AbortAll:
                            if (scanningDevice != null)
                            {
                                //We can abort, if there is something processing.
                                if (scanningDevice.ConnectionStatus != ConnectionStatus.NotConnected && scanningDevice.ScanningStatus == DocumentScanningStatus.Scanning)
                                {
                                    return (scanningDevice.ProjectEditor == Workspace2DVM.ActiveScanProjectVM);
                                }
                            }

                            return false;
                        case OpenEditorImageTypes.HardwareStop:
                            //We can stop, if there is something processing.
                            if (scanningDevice != null && scanningDevice.ScanningStatus != DocumentScanningStatus.Idle)
                            {
                                // Stop accepts any status except Idle and, like abort, requires
                                // the device to belong to the active project.
                                return (scanningDevice.ProjectEditor == Workspace2DVM.ActiveScanProjectVM);
                            }

                            return false;
                        case OpenEditorImageTypes.ScanActiveImage:
                            if (scanningDevice != null)
                            {
                                if (scanningDevice.ScanningStatus == DocumentScanningStatus.Idle || scanningDevice.ScanningStatus == DocumentScanningStatus.Scanning)
                                {
                                    return FeatureManager.Allows(FeatureMatrix.Application.Device.Scanning);
                                }

                                return false;
                            }

                            return false;
                        case OpenEditorImageTypes.TraceAlignActiveImage:
                            if (scanningDevice != null)
                            {
                                if (scanningDevice.ConnectionStatus != ConnectionStatus.NotConnected)
                                {
                                    if (scanningDevice.ScanningStatus == DocumentScanningStatus.Idle || scanningDevice.ScanningStatus == DocumentScanningStatus.Scanning)
                                    {
                                        return FeatureManager.Allows(FeatureMatrix.Application.Device.Scanning);
                                    }
                                }
                            }

                            return false;
                        case OpenEditorImageTypes.TraceAlignProject:
                            if (scanningDevice != null)
                            {
                                //We can mark, if the device is not busy
                                if (scanningDevice.ScanningStatus == DocumentScanningStatus.Idle || scanningDevice.ScanningStatus == DocumentScanningStatus.Scanning)
                                {
                                    return FeatureManager.Allows(FeatureMatrix.Application.Device.Scanning);
                                }
                            }

                            return false;
                        case OpenEditorImageTypes.ScanSelectedShapes:
                            if (scanningDevice != null)
                            {
                                //We can mark, if the device is not busy
                                if (scanningDevice.ScanningStatus == DocumentScanningStatus.Idle || scanningDevice.ScanningStatus == DocumentScanningStatus.Scanning)
                                {
                                    return FeatureManager.Allows(FeatureMatrix.Application.Device.Scanning);
                                }
                            }

                            return false;
                        // ScanActiveLayer has a case here, but IsShortcutCommandActive does not
                        // route it here; for shortcuts it is answered by
                        // IsOpenScanImageShapeSelected instead.
                        case OpenEditorImageTypes.ScanActiveLayer:
                            if (scanningDevice != null)
                            {
                                //We can mark, if the device is not busy
                                if (scanningDevice.ScanningStatus == DocumentScanningStatus.Idle || scanningDevice.ScanningStatus == DocumentScanningStatus.Scanning)
                                {
                                    return FeatureManager.Allows(FeatureMatrix.Application.Device.Scanning);
                                }
                            }

                            return false;
                        default:
                            // Any type not listed is inactive.
                            return false;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Invoke the action according to the device satus
        /// </summary>
        /// <param name="shortcut">shortcut command</param>
        private void PerformStartImageCommand(OpenEditorImageTypes shortcut)
        {
            if (this.Workspace2DVM.ActiveScanProjectVM != null)
            {
                //Update Preferences
                var twoDPreference = this.Preference;
                // Acts only for a selected, connected device. Most branches choose the editor that
                // acquired the device through SelectAcquiredProjectEditor, falling back to the
                // active project when that result is not a 2D editor. The 2D preference is passed
                // along in every branch except idle disconnect, which passes null.
                ScanningDevice scanningDevice = this.applicationService.ScanningService.SelectedDevice;
                if (scanningDevice != null && scanningDevice.ConnectionStatus == ConnectionStatus.Connected)
                {
                    // Connect runs on the active project when the device is idle and on the
                    // acquiring editor while it scans; any other status does nothing.
                    if (shortcut == OpenEditorImageTypes.HardwareConnect && scanningDevice.ConnectionStatus != ConnectionStatus.NotConnected)
                    {
                        if (scanningDevice.ScanningStatus == DocumentScanningStatus.Idle)
                        {
                            this.Workspace2DVM.ActiveScanProjectVM.PerformOpenScanImageShape(OpenEditorImageTypes.HardwareConnect, twoDPreference);
                            return;
                        }

                        if (scanningDevice.ScanningStatus != DocumentScanningStatus.Scanning)
                        {
                            return;
                        }

                        TwoDScanProjectEditorVM projectEditor = this.applicationService.ScanningService.SelectAcquiredProjectEditor(scanningDevice) as TwoDScanProjectEditorVM ?? this.Workspace2DVM.ActiveScanProjectVM;
                        projectEditor.PerformOpenScanImageShape(OpenEditorImageTypes.HardwareConnect, twoDPreference);
                        return;
                    }

                    // Disconnect runs on the active project while scanning and on the acquiring
                    // editor when idle; other statuses fall through and nothing happens.
                    if (shortcut == OpenEditorImageTypes.HardwareDisconnect)
                    {
                        if (scanningDevice.ScanningStatus == DocumentScanningStatus.Scanning && scanningDevice.ConnectionStatus != ConnectionStatus.NotConnected)
                        {
                            this.Workspace2DVM.ActiveScanProjectVM.PerformOpenScanImageShape(OpenEditorImageTypes.HardwareDisconnect, twoDPreference);
                            return;
                        }

                        if (scanningDevice.ScanningStatus == DocumentScanningStatus.Idle)
                        {
                            TwoDScanProjectEditorVM projectEditor = this.applicationService.ScanningService.SelectAcquiredProjectEditor(scanningDevice) as TwoDScanProjectEditorVM ?? this.Workspace2DVM.ActiveScanProjectVM;
                            projectEditor.PerformOpenScanImageShape(OpenEditorImageTypes.HardwareDisconnect, null);
                            return;
                        }
                    }
                    else if (shortcut == OpenEditorImageTypes.Disarm && scanningDevice.ConnectionStatus != ConnectionStatus.NotConnected)
                    {
                        //Always use the project editor whose image is acquired.
                        if (scanningDevice.ScanningStatus != DocumentScanningStatus.Idle)
                        {
                            return;
                        }

                        TwoDScanProjectEditorVM projectEditor = this.applicationService.ScanningService.SelectAcquiredProjectEditor(scanningDevice) as TwoDScanProjectEditorVM ?? this.Workspace2DVM.ActiveScanProjectVM;
                        projectEditor.PerformOpenScanImageShape(OpenEditorImageTypes.Disarm, twoDPreference);
                        return;
                    }
                    else if (shortcut == OpenEditorImageTypes.AbortAll && scanningDevice.ConnectionStatus != ConnectionStatus.NotConnected)
                    {
                        // Abort is ignored unless the device is scanning.
                        if (scanningDevice.ScanningStatus != DocumentScanningStatus.Scanning)
                        {
                            return;
                        }

                        //Always abort the project editor which is scanning...
                        TwoDScanProjectEditorVM projectEditor = this.applicationService.ScanningService.SelectAcquiredProjectEditor(scanningDevice) as TwoDScanProjectEditorVM ?? this.Workspace2DVM.ActiveScanProjectVM;
                        projectEditor.PerformOpenScanImageShape(OpenEditorImageTypes.AbortAll, twoDPreference);
                        return;
                    }
                    else if (shortcut == OpenEditorImageTypes.ScanProject)
                    {
                        // Scan project runs only from Idle, on the acquiring editor or, failing
                        // that, the active project.
                        if (scanningDevice.ScanningStatus == DocumentScanningStatus.Idle)
                        {
                            TwoDScanProjectEditorVM projectEditor = this.applicationService.ScanningService.SelectAcquiredProjectEditor(scanningDevice) as TwoDScanProjectEditorVM ?? this.Workspace2DVM.ActiveScanProjectVM;
                            if (projectEditor != null)
                            {
                                projectEditor.PerformOpenScanImageShape(OpenEditorImageTypes.ScanProject, twoDPreference);
                                return;
                            }
                        }
                    }
                    else
                    {
                        // Every other command, such as HardwareStop or ScanActiveImage, goes to
                        // the active project with no status check here.
                        this.Workspace2DVM.ActiveScanProjectVM.PerformOpenScanImageShape(shortcut, twoDPreference);
                    }
                }
            }
        }

        /// <summary>
        /// Closes the active scan project.
        /// </summary>
        private void CloseActiveScanProject()
        {
            if (this.Workspace2DVM.ActiveScanProjectVM != null)
            {
                // Closing is delegated to the editor through RequestClose(false).
                this.Workspace2DVM.ActiveScanProjectVM.RequestClose(false);
            }
        }

        /// <summary>
        /// The 2D preference, as the project's editors and the ribbon read it.
        /// </summary>
        TwoDProjectTypePreference ITwoDScanProjectService.ProjectTypePreference
        {
            get
            {
                return this.preference;
            }
        }

        void ITwoDScanProjectService.Activate()
        {
            // Activation refreshes every open 2D editor through UpdateProjectTypeManagerUI;
            // deactivation does nothing.
            this.ProjectEditorActivating();
        }

        void ITwoDScanProjectService.Deactivate()
        {
        }

        void ITwoDScanProjectService.SetProjectEditor(TwoDScanProjectEditorVM projectEditor)
        {
            // The workspace and the host are given the same active editor in one step, so they
            // agree on which project is active.
            this.Workspace2DVM.ActiveScanProjectVM = projectEditor;
            this.applicationService.ProjectEditorManager.ActiveProjectEditor = projectEditor;
        }

        void ITwoDScanProjectService.OpenFile(string fileName)
        {
            // Goes through TryOpenProject, so the licence, user rules and already-open check all
            // apply, and the returned status is discarded.
            this.TryOpenProject(fileName);
        }

        void ITwoDScanProjectService.ImportFile(string fileName)
        {
            if (this.Workspace2DVM.ActiveScanProjectVM != null)
            {
                // Imports into the active project; with no active project, the call is ignored.
                this.Workspace2DVM.ActiveScanProjectVM.ImportNewDrawingData(fileName);
            }
        }

        /// <summary>
        /// Progress runs from 0 to 1; the wait cursor shows until it reaches 1.
        /// </summary>
        void ITwoDScanProjectService.ShowProgress(float progress, string message)
        {
            ((ITwoDScanProjectService)this).SetBusy(progress < 1f);
        }

        bool ITwoDScanProjectService.CanOpenFile(string fileName)
        {
            // Path.GetExtension keeps the leading dot, so "job.MRK" gives ".MRK", which matches
            // the listed ".mrk" ignoring case.
            string extension = Path.GetExtension(fileName);
            return this.OpeningSupportedFileExtensions.Any(info => info.FileExtensions.Any(supported => string.Compare(supported, extension, StringComparison.OrdinalIgnoreCase) == 0));
        }

        void ITwoDScanProjectService.SetBusy(bool busy)
        {
            Cursor.Current = busy ? Cursors.WaitCursor : Cursors.Default;
        }

        /// <summary>
        /// The zoom chosen on the ribbon goes to the active project's active editor.
        /// </summary>
        void ITwoDScanProjectService.G(string zoomText)
        {
            // Both the active project and its active editor must exist; otherwise the zoom text is
            // dropped.
            if (this.Workspace2DVM.ActiveScanProjectVM != null && this.Workspace2DVM.ActiveScanProjectVM.ActiveEditor != null)
            {
                this.Workspace2DVM.ActiveScanProjectVM.ActiveEditor.ApplyZoom(zoomText);
            }
        }

        /// <summary>
        /// An editor's code view was switched: the ribbon is refreshed for the commands it allows.
        /// </summary>
        void ITwoDScanProjectService.C()
        {
            ((ITwoDScanProjectService)this).RefreshRibbon();
        }

        /// <summary>
        /// The ribbon's zoom box shows the active editor's zoom in whole percent; the ribbon has
        /// no place for the editor's hint.
        /// </summary>
        void ITwoDScanProjectService.H(float zoomFactor, string zoomHint)
        {
            this.Ribbon2DManager.UpdateZoomValue(zoomFactor, "0");
        }

        /// <summary>
        /// Gets the Ribbon2DManager
        /// </summary>
        public Ribbon2DManager Ribbon2DManager
        {
            get
            {
                return this.ribbon2DManager;
            }

            private set
            {
                this.ribbon2DManager = value;
            }
        }

        /// <summary>
        /// Removes the specified editor.
        /// </summary>
        /// <param name="editor">The editor.</param>
        public void Remove(TwoDScanProjectEditorVM editor)
        {
            // Removes the editor directly from the host's editor list; the workspace's active
            // project is not changed here.
            this.applicationService.ProjectEditorManager.ProjectEditors.Remove(editor);
        }

        /// <summary>
        /// Update other editors apart from the currently selected one.
        /// </summary>
        /// <param name="shapeKind">shape name</param>
        public void UpdateRibbonEditorAndControl(string shapeKind)
        {
            if (this.Workspace2DVM.ActiveScanProjectVM != null)
            {
                // Only the active project's UI is updated with the shape kind; without an active
                // project, nothing happens.
                this.Workspace2DVM.ActiveScanProjectVM.UpdateUI(shapeKind);
            }
        }

        /// <summary>
        /// Sets the hatch profile.
        /// </summary>
        /// <param name="contourOffset">The contour offset.</param>
        /// <param name="newHatchProfileName">New name of the hatch profile.</param>
        public void SetHatchProfile(float contourOffset, string newHatchProfileName)
        {
            this.Ribbon2DManager.SetHatchProfile(contourOffset, newHatchProfileName);
        }

        /// <summary>
        /// Gets hardware profile using the profile name.
        /// </summary>
        /// <param name="profileName">Profile name</param>
        /// <returns>hardware profile</returns>
        public HardwareProfile GetHardwareProfile(HardwareProfileIdentity profileName)
        {
            if (this.Workspace2DVM.ActiveScanProjectVM != null)
            {
                // Looks up the first profile identity whose name matches profileName.Name through
                // IsEqual with false as its second argument. The name must exist in the active
                // project, because the result of FirstOrDefault is dereferenced directly. Without
                // an active project, null is returned.
                return this.Workspace2DVM.ActiveScanProjectVM.HardwareProfileIdentityVMCollection.Where(profile => profile.Name.IsEqual(profileName.Name, false)).FirstOrDefault().HardwareProfileVM.HardwareProfile;
            }

            return null;
        }

        /// <summary>
        /// Sets the auto start scan.
        /// </summary>
        /// <param name="autoStart">if set to <c>true</c> [auto start].</param>
        public void SetAutoStartScan(bool autoStart)
        {
            // ActiveScanProjectVM is dereferenced, so an active project is required. The flag is
            // stored on that project, on the workspace and in automateScanning, which NewProject
            // copies into projects created later.
            this.Workspace2DVM.ActiveScanProjectVM.IsRepeatMarking = autoStart;
            this.Workspace2DVM.IsRepeatMarking = autoStart;
            this.automateScanning = autoStart;
        }

        /// <summary>
        /// Gets a value for the break length.
        /// </summary>
        public float MarkingProcessBreakLength
        {
            get
            {
                return this.applicationService.ApplicationPreference.MarkingProcessBreakLength;
            }
        }

        /// <summary>
        /// Gets a value for the default unit from preferences.
        /// </summary>
        public Unit ApplicationDefaultUnit
        {
            get
            {
                return this.applicationService.ApplicationPreference.ApplicationDefaultUnit;
            }
        }

        /// <summary>
        /// Deserializes the saved dock layout to preload the docking assemblies.
        /// </summary>
        private void PreCacheAvalonDockSerializationDllsThread()
        {
            // Layout document nodes are stripped before deserializing into a throwaway
            // DockingManager. The result is discarded; the call only serves to load the docking
            // serialization code early.
            StringReader reader = new StringReader(DockControlUtil.DeleteLayoutDocumentNodes(Preference.DockLayoutSettings));
            new XmlLayoutSerializer(new DockingManager()).Deserialize(reader);
        }
        #endregion

        #region IDisposable implementation

        /// <summary>
        /// Cleans up all allocations.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes all allocations.
        /// </summary>
        /// <param name="disposing">True when called from <see cref="Dispose()"/>.</param>
        private void Dispose(bool disposing)
        {
            // The disposed flag makes repeated Dispose calls release the watchers only once; the
            // disposing argument is not consulted.
            if (!this.disposed)
            {
                ReleaseCameraCheckEventWatcher();
            }

            this.disposed = true;
        }

        #endregion
    }
}
