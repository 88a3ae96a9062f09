namespace ScanMasterDesigner.Framework.Native;

/// <summary>
/// From native (windows/CommDlg.h) [Control ID's for the common dialog].
/// </summary>
public enum  ControlsId
{
	/// <summary>The ok button.</summary>
	ButtonOk = 1,

	/// <summary>The cancel button.</summary>
	ButtonCancel = 2,

	/// <summary>The help button.</summary>
	ButtonHelp = 0x040E, // 1038

	/// <summary>The group comdlg box.</summary>
	GroupFolder = 0x0440, // 1088

	/// <summary>The label filetype.</summary>
	LabelFileType = 0x0441, // 1089

	/// <summary>The label filename.</summary>
	LabelFileName = 0x0442, // 1090

	/// <summary>The label lookin.</summary>
	LabelLookIn = 0x0443, // 1091

	/// <summary>The default view.</summary>
	DefaultView = 0x0461, // 1121

	/// <summary>The left tool bar.</summary>
	LeftToolBar = 0x04A0, // 1184

	/// <summary>The combo filename.</summary>
	ComboFileName = 0x047c, // 1148

	/// <summary>The combo filetype.</summary>
	ComboFileType = 0x0470, // 1136

	/// <summary>The combo comdlg.</summary>
	ComboFolder = 0x0471, // 1137

	/// <summary>The checkbox.</summary>
	CheckBoxReadOnly = 0x0410
}

/// <summary>
/// From native (windows/CommDlg.h) [Control ID's change properties for the common dialog].
/// </summary>
public enum  DialogChangeProperty
{
	/// <summary>The first entry.</summary>
	First = 0x0464, // WM_USER+100

	/// <summary>The get spec.</summary>
	GetSpec = 0x0464, // WM_USER+100

	/// <summary>The get file path.</summary>
	GetFilePath = 0x0465, // WM_USER+101

	/// <summary>The get folder path.</summary>
	GetFolderPath = 0x0466, // WM_USER+102

	/// <summary>The get folder list.</summary>
	GetFolderList = 0x0467, // WM_USER+103

	/// <summary>The set control text.</summary>
	SetControlText = 0x0468, // WM_USER+104

	/// <summary>The hide control.</summary>
	HideControl = 0x0469, // WM_USER+105

	/// <summary>The set default text.</summary>
	SetDefaultText = 0x046A // WM_USER+106
}
