namespace ScanMasterDesigner.Framework.Native;

/// <summary>
/// Kind of file dialog.
/// </summary>
public enum FileDialogType
{
	/// <summary>The open file dialog.</summary>
	OpenFileDialog = 0,

	/// <summary>The save file dialog.</summary>
	SaveFileDialog = 1
}
