/*
 * Describes a hatch profile dialog. It is loaded with the application service, a unit, the beam
 * width in millimetres, default hatch patterns and a factor, and shown with a bool result.
 */
using System.Collections.Generic;
using Ixtador.Framework;
using Ixtador.Framework.Hatch;
using ScanMaster.Data;

namespace ScanMasterDesigner.Framework;

/// <summary>
/// Editor for the hatch profiles.
/// </summary>
public interface IHatchProfileConfigurationEditor
{
	void LoadHatchProfileConfigurationEditor(IApplicationService services, bool needToSelectDefaultHatchProfile, Unit unit, float laserBeamWidthInMM, IList<HatchPattern> defaultHatchPatternProperties, float xFactor);

	bool ShowConfigurationWidow();

	/// <summary>
	/// Get-only, so the chosen profile is read from the editor and not passed in.
	/// </summary>
	HatchProfile SelectedHatchProfile { get; }
}
