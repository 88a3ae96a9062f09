namespace ScanMasterDesigner.Framework
{
	/// <summary>
	/// The element and attribute names of the preference files. A setting's element is named after
	/// its property, the name Restore switches on; the hatch pattern type names are the
	/// HatchingStyle names that WriteDefaultHatchPattern writes.
	/// </summary>
	internal static class XmlStringRes
	{
		internal const int StartingChildIndex = 0;
		internal const int ChildNodesCountIncreementSize = 1;

		// Roots of the three files.
		internal const string ApplicationTagName = "ApplicationPreferences";
		internal const string OpcharTagName = "OperatorUserPreferences";

		// Machine, logon, scripting, measurement and marking settings.
		internal const string PreferredLaserTypeTagName = "PreferredLaserType";
		internal const string SaveWithDeviceIndependentScanningDataTagName = "SaveWithDeviceIndependentScanningData";
		internal const string GridSpacingInchModeIn2DTagName = "GridSpacingInchModeIn2D";
		internal const string GridSpacingMMModeIn2DTagName = "GridSpacingMMModeIn2D";
		internal const string GridSpacingInchModeIn3DTagName = "GridSpacingInchModeIn3D";
		internal const string GridSpacingMMModeIn3DTagName = "GridSpacingMMModeIn3D";
		internal const string MarkingProcessBreakLengthTagName = "MarkingProcessBreakLength";
		internal const string CanvasZoomDirectionIn3DTagName = "CanvasZoomDirectionIn3D";
		internal const string LoggedUserNameTagName = "LoggedUserName";
		internal const string ShowModulationAsFrequencyTagName = "ShowModulationAsFrequency";
		internal const string EnableVariablePolyDelayTagName = "EnableVariablePolyDelay";
		internal const string ExcludeUserScriptsTagName = "ExcludeUserScripts";
		internal const string cbRTTracingTagName = "cbRTTracing";
		internal const string MaximumSegmentationErrorTagName = "MaximumSegmentationError";
		internal const string EnableImageStreamingByDefaultTagName = "EnableImageStreamingByDefault";
		internal const string HideLargeVectorImageContentTagName = "HideLargeVectorImageContent";
		internal const string ShowCircleDrillPatternFullContentTagName = "ShowCircleDrillPatternFullContent";
		internal const string ShapeDefaultReferencePositionTagName = "ShapeDefaultReferencePosition";
		internal const string ShapeDefaultEditingStyleTagName = "ShapeDefaultEditingStyle";
		internal const string ScriptAssistantPortTagName = "ScriptAssistantPort";
		internal const string NumericTextBoxDecimalPlacesToShowTagName = "NumericTextBoxDecimalPlacesToShow";
		internal const string LaserBeamWidthTagName = "LaserBeamWidth";
		internal const string PrescriptFileTagName = "PrescriptFile";
		internal const string PostscriptFileTagName = "PostscriptFile";
		internal const string PreScriptEnabledOnlyWhenScanProjectMarkingTagName = "PreScriptEnabledOnlyWhenScanProjectMarking";
		internal const string PostScriptEnabledOnlyWhenScanProjectMarkingTagName = "PostScriptEnabledOnlyWhenScanProjectMarking";
		internal const string DefaultUserScriptFileTagName = "DefaultUserScriptFile";
		internal const string LaserModulationDelayTagName = "LaserModulationDelay";
		internal const string LaserPulseSkewTagName = "LaserPulseSkew";
		internal const string LaserOffLagTagName = "LaserOffLag";
		internal const string LaserProfileSaveModeTagName = "LaserProfileSaveMode";
		internal const string DefaultFontNameTagName = "DefaultFontName";
		internal const string ShowInitializeHatchWindowStatusTagName = "ShowInitializeHatchWindow";
		internal const string ApplyDefaultFillToTextWhenImportingFilesTagName = "ApplyDefaultFillToTextWhenImportingFiles";
		internal const string ExplodeNJoinShapesPriorToHatchTagName = "ExplodeNJoinShapesPriorToHatch";
		internal const string GenerateHatchInScanDeviceTagName = "GenerateHatchInScanDevice";
		internal const string ImportIntoMultipleDrillShapesTagName = "ImportIntoMultipleDrillShapes";
		internal const string SimulatedSkyWritingEnabledTagName = "SimulatedSkyWritingEnabled";
		internal const string KeepScanShapesWithLsjFileTagName = "KeepScanShapesWithLsjFile";
		internal const string ResolutionUnitTagName = "ResolutionUnit";
		internal const string EnableReverseMappingFromFrequencyToWaveformTagName = "EnableReverseMappingFromFrequencyToWaveform";
		internal const string DashLineDashDistanceName = "DashLineDashDistance";
		internal const string DashLineSpaceDistanceName = "DashLineSpaceDistance";
		internal const string DefaultRasterProfileNameTagName = "DefaultRasterProfileName";
		internal const string IsDefaultRasterProfileUseTagName = "IsDefaultRasterProfileUse";
		internal const string DefaultVectorMappingFileNameTagName = "DefaultVectorMappingFileName";
		internal const string IsDefaultVectorMappingFileUseTagName = "IsDefaultVectorMappingFileUse";
		internal const string IsDefaultHatchProfileUseTagName = "IsDefaultHatchProfileUse";
		internal const string DefaultHatchProfileNameTagName = "DefaultHatchProfileName";

		// User interface settings.
		internal const string DockingLayoutTagName = "DockLayoutSettings";
		internal const string UIBaseSchemeColorTagName = "UIBaseSchemeColor";
		internal const string UIColorSchemeTagName = "UIColorScheme";
		internal const string AutoSaveIntervalTagName = "AutoSaveInterval";
		internal const string ShowQuickAccessToolsOnTopTagName = "ShowQuickAccessToolsOnTop";
		internal const string RibbonExpandedTagName = "RibbonExpanded";
		internal const string ApplicationCultureTagName = "ApplicationCulture";
		internal const string OutputWindowFontTagName = "OutputWindowFont";
		internal const string OutputWindowFontSizeTagName = "OutputWindowFontSize";
		internal const string OutputWindowDisplayItemLimitTagName = "OutputWindowDisplayItemLimit";
		internal const string ApplyOutputWindowDisplayItemLimitTagName = "ApplyOutputWindowDisplayItemLimit";
		internal const string ScriptEditorFontTagName = "ScriptEditorFont";
		internal const string ScriptEditorFontSizeTagName = "ScriptEditorFontSize";
		internal const string AreReopenedLastOpenedFilesTagName = "AreReopenedLastOpenedFiles";
		internal const string LastOpenProjectFileDirectoryTagName = "LastOpenProjectFileDirectory";
		internal const string LastOpenProjectFileFilterIndexTagName = "LastOpenProjectFileFilterIndex";
		internal const string ReopenItemListTagName = "ReopenItemList";
		internal const string RecentDocumentsTagName = "RecentDocuments";
		internal const string AutoSavedDocumentsTagName = "AutoSavedDocuments";
		internal const string AutoSavedDocumentTagName = "AutoSavedDocument";
		internal const string ShortcutCommandsTagName = "ShortcutCommands";
		internal const string ExternalToolsTagName = "ExternalTools";
		internal const string ExternalScriptEditorsTagName = "ExternalScriptEditors";
		internal const string ExternalScriptEditorTagName = "ExternalScriptEditor";
		internal const string AutoConnectDeviceListTagName = "AutoConnectDeviceList";
		internal const string DefaultSelectedDeviceTagName = "DefaultSelectedDevice";
		internal const string HatchAutoConnectInfoTagName = "HatchAutoConnectInfo";
		internal const string WindowLayoutTagName = "WindowLayout";
		internal const string WindowStateTagName = "WindowState";
		internal const string LeftTagName = "Left";
		internal const string TopTagName = "Top";
		internal const string WidthTagName = "Width";
		internal const string HeightTagName = "Height";

		// Marking field, dry run and transformation settings.
		internal const string MarkingPreferenceTagName = "MarkingPreference";
		internal const string ShapePreferenceTagName = "ShapePreference";
		internal const string XFactorTagName = "XFactor";
		internal const string YFactorTagName = "YFactor";
		internal const string ZPlusMarginMMTagName = "ZPlusMarginMM";
		internal const string ZMinusMarginMMTagName = "ZMinusMarginMM";
		internal const string KXTopSurfaceTagName = "KXTopSurface";
		internal const string KYTopSurfaceTagName = "KYTopSurface";
		internal const string KXBottomSurfaceTagName = "KXBottomSurface";
		internal const string KYBottomSurfaceTagName = "KYBottomSurface";
		internal const string WarnWhenShapesOutsideMarkingFieldTagName = "WarnWhenShapesOutsideMarkingField";
		internal const string DryRunSpeedTagName = "DryRunSpeed";
		internal const string DryRunCountTagName = "DryRunCount";
		internal const string DryJumpSpeedTagName = "DryJumpSpeed";
		internal const string DryMarkDelayTagName = "DryMarkDelay";
		internal const string DryJumpDelayTagName = "DryJumpDelay";
		internal const string DryLaserOnDelayTagName = "DryLaserOnDelay";
		internal const string DryLaserOffDelayTagName = "DryLaserOffDelay";
		internal const string DryPolyDelayTagName = "DryPolyDelay";
		internal const string DryPipelineDelayTagName = "DryPipelineDelay";
		internal const string TransformEnabledTagName = "TransformEnabled";
		internal const string OffsetXTagName = "OffsetX";
		internal const string OffsetYTagName = "OffsetY";
		internal const string OffsetZTagName = "OffsetZ";
		internal const string RotationAngleTagName = "RotationAngle";
		internal const string RotationReferenceXTagName = "RotationReferenceX";
		internal const string RotationReferenceYTagName = "RotationReferenceY";
		internal const string InvertXTagName = "InvertX";
		internal const string InvertYTagName = "InvertY";

		// The application default unit.
		internal const string PreferenceUnitElemName = "PreferenceUnit";
		internal const string PreFixSystemTagName = "PrefixSystem";
		internal const string CustomUnitNameTagName = "CustomUnitName";
		internal const string CustomUnitsPerInchTagName = "CustomUnitsPerInch";
		// The text the unit writer gives an inch unit (UnitType.Inch.ToString()).
		internal const string InchNode = "Inch";

		// Editor preferences: the element names TwoDCanvasPreferences and CameraPreferences write.
		// TilingPreference names its element through a hidden string; this is its property name.
		internal const string EditorPreferencesTagName = "EditorPreferences";
		internal const string EditorPreferenceTagName = "TwoDCanvasPreferences";
		internal const string EditorCameraPreferenceTagName = "CameraPreferences";
		internal const string EditorTilingPreferenceTagName = "TilingPreferences";

		// Hotkeys and project type preferences.
		internal const string CustomCommandUsedForStandardMachineInfoTagName = "CustomCommand";
		internal const string CommandNameTagName = "CommandName";
		internal const string KeyTagName = "Key";
		internal const string ModifierKeysTagName = "ModifierKeys";
		internal const string PreferenceTagName = "Preference";
		internal const string PreferenceNameTagName = "PreferenceName";

		// Default hatch patterns.
		internal const string DefaultHatchPatternsTagName = "DefaultHatchPatternProperties";
		internal const string HatchPatternTagName = "HatchPattern";
		internal const string TypeTagName = "Type";
		internal const string HatchPatternLineTypeName = "Line";
		internal const string HatchPatternOffsetTypeName = "Offset";
		internal const string HatchPatternOffsetInOutTypeName = "OffsetInOut";
		internal const string HatchPatternHelixTypeName = "Helix";
		internal const string HatchPatternRectLineTypeName = "RectLine";
		internal const string SpacingTagName = "Spacing";
		internal const string LineStyleTagName = "LineStyle";
		internal const string AngleTagName = "Angle";
		internal const string BaseXTagName = "BaseX";
		internal const string BaseYTagName = "BaseY";
		internal const string BorderGapTagName = "BorderGap";
		internal const string BorderGapDirectionTagName = "BorderGapDirection";
		internal const string WithOffsetTagName = "WithOffset";
		internal const string CornerStyleTagName = "CornerStyle";
		internal const string OffsetAlgorithmTagName = "OffsetAlgorithm";
		internal const string ApplySmoothingTagName = "ApplySmoothing";
		internal const string IndividualHatchLineRepeatCountTagName = "IndividualHatchLineRepeatCount";
	}
}
