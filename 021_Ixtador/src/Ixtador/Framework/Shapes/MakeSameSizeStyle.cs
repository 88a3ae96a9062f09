/*
 * Whether shapes are matched in height, in width, or in both.
 */
namespace Ixtador.Framework.Shapes
{
	public enum MakeSameSizeStyle
	{
		SameHeight,
		SameWidth,
		SameSize
	}
}
