/*
 * Describes the laser configuration dialog. It is loaded with the application service, a unit, a
 * preferred laser type, a profile save option and two modulation display switches, then shown with
 * a bool result.
 */
using Ixtador.Framework;
using ScanMaster.Data;

namespace ScanMasterDesigner.Framework.Laser;

/// <summary>
/// Editor for the laser configurations.
/// </summary>
public interface ILaserConfigurationEditor
{
	void LoadLaserConfigurationEditor(IApplicationService services, Unit unit, string preferredLaserType, ProfileSaveOption laserProfileSaveMode, bool showModulationAsFrequency, bool isReverseMappingFromFrequencyToWaveformEnabled);

	bool ShowConfigurationWidow();

	bool EnableSelectProfileButton { get; set; }
}
