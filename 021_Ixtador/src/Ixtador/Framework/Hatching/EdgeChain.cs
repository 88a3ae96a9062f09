namespace Ixtador.Framework.Hatching
{
	/// <summary>
	/// Marks the sweep edges already walked into a contour.
	/// </summary>
	internal class EdgeChain
	{
	}
}
