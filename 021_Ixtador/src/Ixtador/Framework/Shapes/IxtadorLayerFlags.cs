/*
 * Layer state bits that combine, for example Hidden | Locked = 5.
 */
using System;
namespace Ixtador.Framework.Shapes
{
	[Flags]
	public enum IxtadorLayerFlags
	{
		None = 0,
		Hidden = 1,
		Disabled = 2,
		Locked = 4,
		NotSelectable = 8,
		NotMarkable = 16
	}
}
