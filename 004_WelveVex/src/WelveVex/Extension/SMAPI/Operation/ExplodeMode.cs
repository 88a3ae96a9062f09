using WelveVex.ScanDevice.Base;

namespace WelveVex.Extension.SMAPI.Operation;

using System.Runtime.CompilerServices;

/// <summary>
/// Which primitives an explode keeps. Each member carries SmapiCppIncluded, so a new member needs
/// the same attribute to be marked the same way.
/// </summary>
public enum ExplodeMode
{

	[SmapiCppIncluded]
	DotsAndPolylines,
	[SmapiCppIncluded]
	DotsLinesPolylinesAndArcs,
	// The explode operation's starting mode.
	Island,
	// The mode the scannable of a design file explodes its curves in.
	None
}
