/*
 * Describes a hatch pattern dialog. It is initialized with the current and default pattern lists,
 * a name, a rectangular-hatch switch and a unit, shows a window returning a bool, and exposes the
 * resulting PatternList.
 */
using System.Collections.Generic;
using Ixtador.Framework;
using Ixtador.Framework.Hatch;

namespace ScanMasterDesigner.Framework;

/// <summary>
/// Editor for the hatch patterns.
/// </summary>
public interface IHatchConfigurationEditor
{
	void Initialize(IList<HatchPattern> hatchPatternList, IList<HatchPattern> defaultHatchProperties, string configurationEditorName, bool isRectangularHatchAvailable, Unit unit);

	bool ShowHatchConfigurationWidow();

	List<HatchPattern> PatternList { get; }

	bool ShowHatchPatternControlButtons { get; set; }

	/// <summary>
	/// Write-only: callers can set this flag but cannot read it back through the interface.
	/// </summary>
	bool IsEmptyPatternsAccept { set; }
}
