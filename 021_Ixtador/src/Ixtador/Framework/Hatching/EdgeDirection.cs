namespace Ixtador.Framework.Hatching
{
	/// <summary>
	/// The way a sweep edge runs: Forward while X grows, Backward while it shrinks.
	/// </summary>
	internal enum EdgeDirection
	{
		Forward,
		Backward,
		Up,
		Down,
	}
}
