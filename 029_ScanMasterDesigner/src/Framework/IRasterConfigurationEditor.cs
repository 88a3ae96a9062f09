using Ixtador.Framework;

namespace ScanMasterDesigner.Framework;

/// <summary>
/// Editor for the raster configurations.
/// </summary>
public interface IRasterConfigurationEditor
{
	/// <summary>
	/// The resolution style picks how DPI values are shown, for example dots per inch or microns
	/// per dot.
	/// </summary>
	void LoadRasterConfigurationEditor(UnitType unitType, RasterResolutionUnitStyle rasterResolutionUnitStyle);

	bool ShowConfigurationWidow();
}
