/*
 * Describes a pixel energy profile dialog. It is initialized with a profile, the gray levels
 * present, a Y range with its division, a modulation type and a raster-profile switch, then shown
 * with a bool result.
 */
using WelveVex.ScanDevice.Base;
using ScanMaster.Data.Shapes;

namespace ScanMasterDesigner.Framework;

/// <summary>
/// Editor for the pixel energy profiles.
/// </summary>
public interface IPixelEnergyProfileEditor
{
	void Initialize(ImageEnergyProfile energyProfile, int[] presentGrayLevels, float minimumY, float maximumY, float divisionY, PixelModulation pixelModulationType, bool isRasterProfileMode);

	bool ShowPixelEnergyProfileWindow();
}
