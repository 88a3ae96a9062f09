/*
 * Flip directions as bits; Horizontal | Vertical (3) flips both ways.
 */
using System;
namespace Ixtador.Framework.Shapes
{
	[Flags]
	public enum FlipStyleFlags
	{
		None = 0,
		Horizontal = 1,
		Vertical = 2
	}
}
