namespace Ixtador.Framework.Hatching
{
	/// <summary>
	/// The axis and sense along which points on a hatch edge are ordered.
	/// </summary>
	internal enum HatchEdgeDirection
	{
		PositiveX,
		NegativeX,
		PositiveY,
		NegativeY,
	}
}
