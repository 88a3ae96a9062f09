namespace ScanMasterDesigner.Framework.Laser;

/// <summary>
/// How laser recipes are mapped.
/// </summary>
public enum LaserRecipeMapMode
{
	/// <summary>
	/// Recipes are looked up by shape colour or by layer name.
	/// </summary>
	Color = 0,

	LayerName = 1
}
