namespace Ixtador.Framework.Shapes
{
	/// <summary>
	/// Per-pin action for a port write: leave the pin unchanged, set it, or clear it.
	/// </summary>
	public enum WritePinStatus
	{
		NoChange,
		Set,
		Clear
	}
}
