namespace ScanMasterDesigner.Framework.Native;

/// <summary>
/// View modes of the folder view of a file dialog.
/// </summary>
public enum FolderViewMode
{
	/// <summary>
	/// Values follow in order from Default, one apart.
	/// </summary>
	Default = 28712,

	Icon = 28713,

	SmallIcon = 28714,

	List = 28715,

	Details = 28716,

	Thumbnails = 28717,

	Title = 28718,

	ThumbnailStrip = 28719
}
