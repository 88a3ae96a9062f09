using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using DevComponents.DotNetBar.Rendering;
using Ixtador.Framework;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using ScanMaster.Data;
using ScanMasterDesigner.Framework.EditorPreferences;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMasterDesigner.Framework
{
	/// <summary>
	/// The settings themselves: the one instance the program shares, its change and saving
	/// events, and one property per setting. Every setting's setter reports the change through
	/// OnApplicationPreferencesChanged under the property's name.
	/// </summary>
	public partial class ApplicationPreference
	{
		/// <summary>
		/// The name under which a change of ApplicationDefaultUnit is reported.
		/// </summary>
		public const string ApplicationDefaultUnitPropertyName = nameof(ApplicationDefaultUnit);

		/// <summary>
		/// The name under which a change of XFactor is reported.
		/// </summary>
		public const string XFactorPropertyName = nameof(XFactor);

		/// <summary>
		/// The highest dry run speed the laser page takes: the laser settings' highest jump or mark
		/// speed, 50000 mm/s, and the same speed in inches.
		/// </summary>
		public const float MaximumDryRunSpeed_MM = 50000f;

		public const float MaximumDryRunSpeed_Inches = MaximumDryRunSpeed_MM / 25.4f;

		/// <summary>
		/// The laser beam width the laser page takes: from the resolution, 0.0001 mm, to 10 mm (the
		/// project settings' limits), and the same widths in inches.
		/// </summary>
		public const float MaximumLaserBeamWidth_MM = 10f;

		public const float MaximumLaserBeamWidth_Inches = MaximumLaserBeamWidth_MM / 25.4f;

		public const float MinimumLaserBeamWidth_MM = 0.0001f;

		public const float MinimumLaserBeamWidth_Inches = MinimumLaserBeamWidth_MM / 25.4f;

		// The script assistant accepts ports from 1025 to 65534; the default is one of them.
		private const int DefaultScriptAssistantPort = 5000;

		private static ApplicationPreference instance;

		// Starts with an empty handler: the settings' setters report changes while the instance
		// is built and loaded, before anyone has subscribed.
		private EventHandler<ApplicationPreferenceChangedEventArgs> applicationPreferenceChanged = delegate { };
		private EventHandler saving;
		private readonly object saveLock = new object();
		private readonly Dictionary<string, IProjectTypePreference> projectTypePreferences = new Dictionary<string, IProjectTypePreference>();
		private Collection<ExternalTool> externalTools = new Collection<ExternalTool>();
		private readonly ExternalScriptEditors externalScriptEditors = new ExternalScriptEditors();
		private readonly ExtendedSettings extendedSettings = new ExtendedSettings();
		private A.RecentItemList recentDocuments;
		private TilingPreference tilingPreferences;
		private WindowLayout windowLayout;
		private CameraPreferences cameraDeviceSettings;
		private Unit eUnit;

		private ApplicationPreference()
		{
			eUnit = Unit.Millimeters;
			TwoDCanvasPreferences = new TwoDCanvasPreferences(this);
			cameraDeviceSettings = new CameraPreferences(this);
		}

		/// <summary>
		/// The preferences the program shares, created on first use.
		/// </summary>
		public static ApplicationPreference Instance
		{
			get { return instance ?? (instance = new ApplicationPreference()); }
		}

		/// <summary>
		/// Raised when a setting changes, with its name and new value.
		/// </summary>
		public event EventHandler<ApplicationPreferenceChangedEventArgs> ApplicationPreferenceChanged
		{
			add { applicationPreferenceChanged += value; }
			remove { applicationPreferenceChanged -= value; }
		}

		/// <summary>
		/// Raised by Save and SaveLayoutAs before anything is written, so listeners can store their
		/// state into the preferences first.
		/// </summary>
		public event EventHandler Saving
		{
			add { saving += value; }
			remove { saving -= value; }
		}

		private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
		{
			field = value;
			OnApplicationPreferencesChanged(propertyName, value);
		}

		/// <summary>
		/// A project type preference's change is passed on to the listeners of this one.
		/// </summary>
		private void ProjPref_ApplicationPreferenceChanged(object sender, ApplicationPreferenceChangedEventArgs e)
		{
			applicationPreferenceChanged.Invoke(sender, e);
		}

		#region Settings

		public Unit ApplicationDefaultUnit { get => eUnit; set => Set(ref eUnit, value); }

		private string dockLayoutSettings = string.Empty;
		public string DockLayoutSettings { get => dockLayoutSettings; set => Set(ref dockLayoutSettings, value); }

		/// <summary>
		/// When set, the next save writes an empty docking layout, so the default layout comes back.
		/// </summary>
		public bool ResetLayoutOnNextSave { get; set; }

		private bool UseDefaultLayout => ResetLayoutOnNextSave;

		private eOffice2007ColorScheme uiColorScheme;
		public eOffice2007ColorScheme UIColorScheme { get => uiColorScheme; set => Set(ref uiColorScheme, value); }

		private Color uiBaseSchemeColor = Color.Empty;
		public Color UIBaseSchemeColor { get => uiBaseSchemeColor; set => Set(ref uiBaseSchemeColor, value); }

		private string preferredLaserType = string.Empty;
		public string PreferredLaserType { get => preferredLaserType; set => Set(ref preferredLaserType, value); }

		// In minutes; 0 turns auto-save off.
		private int autoSaveInterval = 10;
		public int AutoSaveInterval { get => autoSaveInterval; set => Set(ref autoSaveInterval, value); }

		private bool saveWithDeviceIndependentScanningData;
		public bool SaveWithDeviceIndependentScanningData { get => saveWithDeviceIndependentScanningData; set => Set(ref saveWithDeviceIndependentScanningData, value); }

		private bool areReopenedLastOpenedFiles;
		public bool AreReopenedLastOpenedFiles { get => areReopenedLastOpenedFiles; set => Set(ref areReopenedLastOpenedFiles, value); }

		private bool showQuickAccessToolsOnTop = true;
		public bool ShowQuickAccessToolsOnTop { get => showQuickAccessToolsOnTop; set => Set(ref showQuickAccessToolsOnTop, value); }

		private bool ribbonExpanded = true;
		public bool RibbonExpanded { get => ribbonExpanded; set => Set(ref ribbonExpanded, value); }

		private float gridSpacingInchModeIn2D = 0.1f;
		public float GridSpacingInchModeIn2D { get => gridSpacingInchModeIn2D; set => Set(ref gridSpacingInchModeIn2D, value); }

		private float gridSpacingMMModeIn2D = 5f;
		public float GridSpacingMMModeIn2D { get => gridSpacingMMModeIn2D; set => Set(ref gridSpacingMMModeIn2D, value); }

		private float gridSpacingInchModeIn3D = 0.1f;
		public float GridSpacingInchModeIn3D { get => gridSpacingInchModeIn3D; set => Set(ref gridSpacingInchModeIn3D, value); }

		private float gridSpacingMMModeIn3D = 5f;
		public float GridSpacingMMModeIn3D { get => gridSpacingMMModeIn3D; set => Set(ref gridSpacingMMModeIn3D, value); }

		private bool canvasZoomDirectionIn3D = true;
		public bool CanvasZoomDirectionIn3D { get => canvasZoomDirectionIn3D; set => Set(ref canvasZoomDirectionIn3D, value); }

		private string loggedUserName = string.Empty;
		public string LoggedUserName { get => loggedUserName; set => Set(ref loggedUserName, value); }

		private string applicationCulture = System.Windows.Forms.Application.CurrentCulture.Name;
		public string ApplicationCulture { get => applicationCulture; set => Set(ref applicationCulture, value); }

		private string outputWindowFont = "Consolas";
		public string OutputWindowFont { get => outputWindowFont; set => Set(ref outputWindowFont, value); }

		private float outputWindowFontSize = 9f;
		public float OutputWindowFontSize { get => outputWindowFontSize; set => Set(ref outputWindowFontSize, value); }

		private short outputWindowDisplayItemLimit = 1000;
		public short OutputWindowDisplayItemLimit { get => outputWindowDisplayItemLimit; set => Set(ref outputWindowDisplayItemLimit, value); }

		private bool applyOutputWindowDisplayItemLimit;
		public bool ApplyOutputWindowDisplayItemLimit { get => applyOutputWindowDisplayItemLimit; set => Set(ref applyOutputWindowDisplayItemLimit, value); }

		private string scriptEditorFont = "Consolas";
		public string ScriptEditorFont { get => scriptEditorFont; set => Set(ref scriptEditorFont, value); }

		private float scriptEditorFontSize = 10f;
		public float ScriptEditorFontSize { get => scriptEditorFontSize; set => Set(ref scriptEditorFontSize, value); }

		private bool showModulationAsFrequency;
		public bool ShowModulationAsFrequency { get => showModulationAsFrequency; set => Set(ref showModulationAsFrequency, value); }

		private bool enableVariablePolyDelay;
		public bool EnableVariablePolyDelay { get => enableVariablePolyDelay; set => Set(ref enableVariablePolyDelay, value); }

		private bool excludeUserScripts;
		public bool ExcludeUserScripts { get => excludeUserScripts; set => Set(ref excludeUserScripts, value); }

		private bool rtTracing;
		public bool cbRTTracing { get => rtTracing; set => Set(ref rtTracing, value); }

		private float maximumSegmentationError;
		public float MaximumSegmentationError { get => maximumSegmentationError; set => Set(ref maximumSegmentationError, value); }

		private bool enableImageStreamingByDefault;
		public bool EnableImageStreamingByDefault { get => enableImageStreamingByDefault; set => Set(ref enableImageStreamingByDefault, value); }

		private bool hideLargeVectorImageContent;
		public bool HideLargeVectorImageContent { get => hideLargeVectorImageContent; set => Set(ref hideLargeVectorImageContent, value); }

		private bool showCircleDrillPatternFullContent;
		public bool ShowCircleDrillPatternFullContent { get => showCircleDrillPatternFullContent; set => Set(ref showCircleDrillPatternFullContent, value); }

		private ReferencePositionStyle shapeDefaultReferencePosition;
		public ReferencePositionStyle ShapeDefaultReferencePosition { get => shapeDefaultReferencePosition; set => Set(ref shapeDefaultReferencePosition, value); }

		private ShapeEditingStyle shapeDefaultEditingStyle;
		public ShapeEditingStyle ShapeDefaultEditingStyle { get => shapeDefaultEditingStyle; set => Set(ref shapeDefaultEditingStyle, value); }

		private int scriptAssistantPort = DefaultScriptAssistantPort;
		public int ScriptAssistantPort { get => scriptAssistantPort; set => Set(ref scriptAssistantPort, value); }

		private int numericTextBoxDecimalPlacesToShow = 3;
		public int NumericTextBoxDecimalPlacesToShow { get => numericTextBoxDecimalPlacesToShow; set => Set(ref numericTextBoxDecimalPlacesToShow, value); }

		private float laserBeamWidth;
		public float LaserBeamWidth { get => laserBeamWidth; set => Set(ref laserBeamWidth, value); }

		private string lastOpenProjectFileDirectory = string.Empty;
		public string LastOpenProjectFileDirectory { get => lastOpenProjectFileDirectory; set => Set(ref lastOpenProjectFileDirectory, value); }

		private int lastOpenProjectFileFilterIndex = 1;
		public int LastOpenProjectFileFilterIndex { get => lastOpenProjectFileFilterIndex; set => Set(ref lastOpenProjectFileFilterIndex, value); }

		private string prescriptFile = string.Empty;
		public string PrescriptFile { get => prescriptFile; set => Set(ref prescriptFile, value); }

		private string postscriptFile = string.Empty;
		public string PostscriptFile { get => postscriptFile; set => Set(ref postscriptFile, value); }

		private bool preScriptEnabledOnlyWhenScanProjectMarking;
		public bool PreScriptEnabledOnlyWhenScanProjectMarking { get => preScriptEnabledOnlyWhenScanProjectMarking; set => Set(ref preScriptEnabledOnlyWhenScanProjectMarking, value); }

		private bool postScriptEnabledOnlyWhenScanProjectMarking;
		public bool PostScriptEnabledOnlyWhenScanProjectMarking { get => postScriptEnabledOnlyWhenScanProjectMarking; set => Set(ref postScriptEnabledOnlyWhenScanProjectMarking, value); }

		private string defaultUserScriptFile = string.Empty;
		public string DefaultUserScriptFile { get => defaultUserScriptFile; set => Set(ref defaultUserScriptFile, value); }

		private float laserModulationDelay;
		public float LaserModulationDelay { get => laserModulationDelay; set => Set(ref laserModulationDelay, value); }

		private float laserPulseSkew;
		public float LaserPulseSkew { get => laserPulseSkew; set => Set(ref laserPulseSkew, value); }

		private float laserOffLag;
		public float LaserOffLag { get => laserOffLag; set => Set(ref laserOffLag, value); }

		private float markingProcessBreakLength;
		public float MarkingProcessBreakLength { get => markingProcessBreakLength; set => Set(ref markingProcessBreakLength, value); }

		private ProfileSaveOption laserProfileSaveMode;
		public ProfileSaveOption LaserProfileSaveMode { get => laserProfileSaveMode; set => Set(ref laserProfileSaveMode, value); }

		private string defaultFontName = string.Empty;
		public string DefaultFontName { get => defaultFontName; set => Set(ref defaultFontName, value); }

		private bool showInitializeHatchWindow;
		public bool ShowInitializeHatchWindow { get => showInitializeHatchWindow; set => Set(ref showInitializeHatchWindow, value); }

		private IList<HatchPattern> defaultHatchPatternProperties = new List<HatchPattern>();
		public IList<HatchPattern> DefaultHatchPatternProperties { get => defaultHatchPatternProperties; set => Set(ref defaultHatchPatternProperties, value); }

		private bool applyDefaultFillToTextWhenImportingFiles;
		public bool ApplyDefaultFillToTextWhenImportingFiles { get => applyDefaultFillToTextWhenImportingFiles; set => Set(ref applyDefaultFillToTextWhenImportingFiles, value); }

		private bool explodeNJoinShapesPriorToHatch;
		public bool ExplodeNJoinShapesPriorToHatch { get => explodeNJoinShapesPriorToHatch; set => Set(ref explodeNJoinShapesPriorToHatch, value); }

		private bool generateHatchInScanDevice;
		public bool GenerateHatchInScanDevice { get => generateHatchInScanDevice; set => Set(ref generateHatchInScanDevice, value); }

		private bool importIntoMultipleDrillShapes;
		public bool ImportIntoMultipleDrillShapes { get => importIntoMultipleDrillShapes; set => Set(ref importIntoMultipleDrillShapes, value); }

		private bool simulatedSkyWritingEnabled;
		public bool SimulatedSkyWritingEnabled { get => simulatedSkyWritingEnabled; set => Set(ref simulatedSkyWritingEnabled, value); }

		private bool keepScanShapesWithLsjFile;
		public bool KeepScanShapesWithLsjFile { get => keepScanShapesWithLsjFile; set => Set(ref keepScanShapesWithLsjFile, value); }

		private RasterResolutionUnitStyle resolutionUnit;
		public RasterResolutionUnitStyle ResolutionUnit { get => resolutionUnit; set => Set(ref resolutionUnit, value); }

		private bool enableReverseMappingFromFrequencyToWaveform;
		public bool EnableReverseMappingFromFrequencyToWaveform { get => enableReverseMappingFromFrequencyToWaveform; set => Set(ref enableReverseMappingFromFrequencyToWaveform, value); }

		private float dashLineDashDistance;
		public float DashLineDashDistance { get => dashLineDashDistance; set => Set(ref dashLineDashDistance, value); }

		private float dashLineSpaceDistance;
		public float DashLineSpaceDistance { get => dashLineSpaceDistance; set => Set(ref dashLineSpaceDistance, value); }

		private string defaultRasterProfileName = string.Empty;
		public string DefaultRasterProfileName { get => defaultRasterProfileName; set => Set(ref defaultRasterProfileName, value); }

		private bool isDefaultRasterProfileUse;
		public bool IsDefaultRasterProfileUse { get => isDefaultRasterProfileUse; set => Set(ref isDefaultRasterProfileUse, value); }

		private string defaultVectorMappingFileName = string.Empty;
		public string DefaultVectorMappingFileName { get => defaultVectorMappingFileName; set => Set(ref defaultVectorMappingFileName, value); }

		private bool isDefaultVectorMappingFileUse;
		public bool IsDefaultVectorMappingFileUse { get => isDefaultVectorMappingFileUse; set => Set(ref isDefaultVectorMappingFileUse, value); }

		private bool isDefaultHatchProfileUse;
		public bool IsDefaultHatchProfileUse { get => isDefaultHatchProfileUse; set => Set(ref isDefaultHatchProfileUse, value); }

		private string defaultHatchProfileName = string.Empty;
		public string DefaultHatchProfileName { get => defaultHatchProfileName; set => Set(ref defaultHatchProfileName, value); }

		// The marking field: XFactor and YFactor are bits per millimetre of the field, the K
		// factors scale the field at the top and bottom surfaces (1 keeps it).
		private float xFactor = 1f;
		public float XFactor { get => xFactor; set => Set(ref xFactor, value); }

		private float yFactor = 1f;
		public float YFactor { get => yFactor; set => Set(ref yFactor, value); }

		private float zPlusMarginMM;
		public float ZPlusMarginMM { get => zPlusMarginMM; set => Set(ref zPlusMarginMM, value); }

		private float zMinusMarginMM;
		public float ZMinusMarginMM { get => zMinusMarginMM; set => Set(ref zMinusMarginMM, value); }

		private float kxTopSurface = 1f;
		public float KXTopSurface { get => kxTopSurface; set => Set(ref kxTopSurface, value); }

		private float kyTopSurface = 1f;
		public float KYTopSurface { get => kyTopSurface; set => Set(ref kyTopSurface, value); }

		private float kxBottomSurface = 1f;
		public float KXBottomSurface { get => kxBottomSurface; set => Set(ref kxBottomSurface, value); }

		private float kyBottomSurface = 1f;
		public float KYBottomSurface { get => kyBottomSurface; set => Set(ref kyBottomSurface, value); }

		private bool warnWhenShapesOutsideMarkingField;
		public bool WarnWhenShapesOutsideMarkingField { get => warnWhenShapesOutsideMarkingField; set => Set(ref warnWhenShapesOutsideMarkingField, value); }

		// The dry run (trace and align) settings.
		private float dryRunSpeed;
		public float DryRunSpeed { get => dryRunSpeed; set => Set(ref dryRunSpeed, value); }

		private int dryRunCount = 1;
		public int DryRunCount { get => dryRunCount; set => Set(ref dryRunCount, value); }

		private float dryJumpSpeed;
		public float DryJumpSpeed { get => dryJumpSpeed; set => Set(ref dryJumpSpeed, value); }

		private float dryMarkDelay;
		public float DryMarkDelay { get => dryMarkDelay; set => Set(ref dryMarkDelay, value); }

		private float dryJumpDelay;
		public float DryJumpDelay { get => dryJumpDelay; set => Set(ref dryJumpDelay, value); }

		private float dryLaserOnDelay;
		public float DryLaserOnDelay { get => dryLaserOnDelay; set => Set(ref dryLaserOnDelay, value); }

		private float dryLaserOffDelay;
		public float DryLaserOffDelay { get => dryLaserOffDelay; set => Set(ref dryLaserOffDelay, value); }

		private float dryPolyDelay;
		public float DryPolyDelay { get => dryPolyDelay; set => Set(ref dryPolyDelay, value); }

		private float dryPipelineDelay;
		public float DryPipelineDelay { get => dryPipelineDelay; set => Set(ref dryPipelineDelay, value); }

		// The transformation new projects take.
		private bool transformEnabled;
		public bool TransformEnabled { get => transformEnabled; set => Set(ref transformEnabled, value); }

		private float offsetX;
		public float OffsetX { get => offsetX; set => Set(ref offsetX, value); }

		private float offsetY;
		public float OffsetY { get => offsetY; set => Set(ref offsetY, value); }

		private float offsetZ;
		public float OffsetZ { get => offsetZ; set => Set(ref offsetZ, value); }

		private float rotationAngle;
		public float RotationAngle { get => rotationAngle; set => Set(ref rotationAngle, value); }

		private float rotationReferenceX;
		public float RotationReferenceX { get => rotationReferenceX; set => Set(ref rotationReferenceX, value); }

		private float rotationReferenceY;
		public float RotationReferenceY { get => rotationReferenceY; set => Set(ref rotationReferenceY, value); }

		private bool invertX;
		public bool InvertX { get => invertX; set => Set(ref invertX, value); }

		private bool invertY;
		public bool InvertY { get => invertY; set => Set(ref invertY, value); }

		public PolygonScanningHeadSettings PolygonScanningHeadSupportData { get; set; }

		private ScanningDeviceAutoConnectInfo defaultSelectedDevice;
		public ScanningDeviceAutoConnectInfo DefaultSelectedDevice { get => defaultSelectedDevice; set => Set(ref defaultSelectedDevice, value); }

		private ScanningDeviceAutoConnectInfo HatchAutoConnectInfo { get; set; }

		public Collection<ScanningDeviceAutoConnectInfo> AutoConnectDeviceList { get; } = new Collection<ScanningDeviceAutoConnectInfo>();

		private Collection<ScanningDeviceAutoConnectInfo> DeviceAutoConnectInfoList => AutoConnectDeviceList;

		private Collection<ReopenItem> reopenItemList = new Collection<ReopenItem>();
		public Collection<ReopenItem> ReopenItemList { get => reopenItemList; set => Set(ref reopenItemList, value); }

		public Collection<string> AutoSavedDocuments { get; } = new Collection<string>();

		/// <summary>
		/// The most recently used files. The list is made on first use: its size is one of this
		/// part's constants.
		/// </summary>
		public ICollection<RecentItem> RecentDocuments
		{
			get
			{
				if (recentDocuments == null)
				{
					recentDocuments = new A.RecentItemList();
					recentDocuments.CollectionChanged += (sender, e) => OnApplicationPreferencesChanged(nameof(RecentDocuments), recentDocuments);
				}
				return recentDocuments;
			}
		}

		public Collection<ExternalTool> ExternalTools => externalTools;

		public Dictionary<string, CustomKeyGesture> ShortcutCommands { get; } = new Dictionary<string, CustomKeyGesture>();

		private Dictionary<string, CustomKeyGesture> HotkeyCustomCommands => ShortcutCommands;

		/// <summary>
		/// Made on first use: only the WPF main window reads it, and its state is a WPF type.
		/// </summary>
		public WindowLayout WindowLayout
		{
			get { return windowLayout ?? (windowLayout = new WindowLayout()); }
		}

		public TwoDCanvasPreferences TwoDCanvasPreferences { get; set; }

		public CameraPreferences CameraPreferences { get => cameraDeviceSettings; set => cameraDeviceSettings = value; }

		/// <summary>
		/// Made on first use: its defaults are read from this part's constants.
		/// </summary>
		public TilingPreference TilingPreferences
		{
			get { return tilingPreferences ?? (tilingPreferences = new TilingPreference(this)); }
			set { tilingPreferences = value; }
		}

		#endregion
	}

	/// <summary>
	/// Where and how large the main window was when the program last closed.
	/// </summary>
	public class WindowLayout
	{
		public System.Windows.WindowState WindowState { get; set; } = System.Windows.WindowState.Maximized;

		public int Left { get; set; }

		public int Top { get; set; }

		public int Width { get; set; } = 1024;

		public int Height { get; set; } = 768;
	}
}
