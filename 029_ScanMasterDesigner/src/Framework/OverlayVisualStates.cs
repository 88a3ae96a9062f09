namespace ScanMasterDesigner.Framework;

/// <summary>
/// Visual state names of the overlay.
/// </summary>
internal static class OverlayVisualStates
{
	/// <summary>
	/// Names must match the visual states in the overlay template.
	/// </summary>
	public const string Shown = "OverlayShown";

	public const string NotShown = "OverlayNotShown";

	public const string GroupName = "GroupOverlayVisualStatus";
}
