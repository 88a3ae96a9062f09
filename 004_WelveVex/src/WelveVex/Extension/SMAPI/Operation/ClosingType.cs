namespace WelveVex.Extension.SMAPI.Operation;

using System.Runtime.CompilerServices;

/// <summary>
/// How open curve ends are closed. None is 0 and therefore the default, which leaves curves
/// unchanged.
/// </summary>
public enum ClosingType
{
	/// <summary>
	/// Closing polylines and polygons feature is disable.
	/// </summary>
	None,
	/// <summary>
	/// Shift the start or end point of curve to others.
	/// </summary>
	ShiftOneEnd,
	/// <summary>
	/// Extending or trimming end points of curves are modified.
	/// </summary>
	ExtendOrTrim,
	/// <summary>
	/// Joining the start or end point of curves with a line.
	/// </summary>
	JoinWithLine
}
