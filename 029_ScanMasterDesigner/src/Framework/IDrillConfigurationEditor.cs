/*
 * Describes a drill configuration dialog. It has a load method taking a unit, laser settings,
 * jump-and-drill properties and two display switches, and a show method that returns a bool.
 */
using Ixtador.Framework;
using ScanMaster.Data.Laser;

namespace ScanMasterDesigner.Framework;

/// <summary>
/// Editor for the drill configurations.
/// </summary>
public interface IDrillConfigurationEditor
{
	void LoadDrillConfigurationEditor(Unit unit, LaserSettings laserSettings, JumpAndDrillingLaserProperties jumpAndFireDrillingLaserProperties, bool showModulationAsFrequency, bool isReverseMappingFromFrequencyToWaveformEnabled);

	bool ShowConfigurationWidow();
}
