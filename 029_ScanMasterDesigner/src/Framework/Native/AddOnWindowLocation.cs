namespace ScanMasterDesigner.Framework.Native;

/// <summary>
/// Information for where/how to add a window as an addon to the active file(system) dialog.
/// </summary>
public enum  AddOnWindowLocation
{
	/// <summary>
	/// Bottom right (of the active file dialog).
	/// </summary>
	BottomRight = 0,

	/// <summary>
	/// Right of the active file dialog, aligning the bottom of the underlying file dialog.
	/// </summary>
	Right = 1,

	/// <summary>
	/// Bottom of the active file dialog, aligning the right of the underlying file dialog.
	/// </summary>
	Bottom = 2
}
