namespace ScanMasterDesigner.Framework;

/// <summary>
/// Kind of preferences.
/// </summary>
public enum PreferenceType
{
	UserPreferences = 0,

	ApplicationPreferences = 1,

	/// <summary>
	/// The operator's layout file, and the laser and hotkey preferences of the project types.
	/// </summary>
	OperatorUserPreference = 2,

	Laser = 3,

	Hotkeys = 4
}

/// <summary>
/// What to do when closing a project.
/// </summary>
public enum ProjectClosingOption
{
	/// <summary>
	/// The default when no choice has been made yet; Cancel stops the close.
	/// </summary>
	UnSpecified = 0,

	SaveBeforeClosing = 1,

	CloseWithOutSaving = 2,

	Cancel = 3
}

/// <summary>
/// Result of opening a project file.
/// </summary>
public enum ProjectFileOpenStatus
{
	Success = 0,

	Failed = 1,

	NotSupported = 2,

	Cancelled = 3,

	Open = 4,

	None = 5
}

/// <summary>
/// How a raster resolution is shown.
/// </summary>
public enum RasterResolutionUnitStyle
{
	/// <summary>
	/// Each unit style is the inverse of the one before: dots per inch against inches per dot.
	/// </summary>
	DotsPerInch = 0,

	InchesPerDot = 1,

	DotsPerMM = 2,

	MMPerDot = 3,

	MicronsPerDot = 4,

	/// <summary>
	/// The units the image resolution dialog offers for its resolution (pixels per pixel,
	/// centimetre, inch, foot and hundredth of an inch).
	/// </summary>
	Pixel,

	Centimeter,

	Inch,

	Feet,

	Centiinch
}

/// <summary>
/// How a recovered project is handled.
/// </summary>
public enum RecoveryOption
{
	Open = 0,

	SaveAs = 1
}
