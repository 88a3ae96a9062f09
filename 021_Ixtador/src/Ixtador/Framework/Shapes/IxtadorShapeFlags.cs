/*
 * Shape state bits with the same values as the layer flags; All is -1, which sets every bit.
 */
using System;
namespace Ixtador.Framework.Shapes
{
	[Flags]
	public enum IxtadorShapeFlags
	{
		None = 0,
		Hidden = 1,
		Disabled = 2,
		Locked = 4,
		NotSelectable = 8,
		NotMarkable = 16,
		All = -1
	}
}
