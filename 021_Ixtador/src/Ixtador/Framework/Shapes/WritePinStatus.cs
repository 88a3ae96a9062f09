namespace Ixtador.Framework.Shapes
{
	/// <summary>
	/// Per-pin action for a port write: leave the pin unchanged, set it, or clear it. NoMode is the
	/// state the property page offers for a pin in serial mode, where the pin takes no part.
	/// </summary>
	public enum WritePinStatus
	{
		NoChange,
		Set,
		Clear,
		NoMode
	}
}
