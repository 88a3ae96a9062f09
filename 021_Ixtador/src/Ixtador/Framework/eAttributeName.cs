namespace Ixtador.Framework
{
	/// <summary>
	/// Attribute numbers of the controller's shape attributes that the shapes name: the text
	/// shape, the first write port, the first input pin and the pulse trigger.
	/// </summary>
	public enum eAttributeName
	{
		Text,
		WPort1,
		Pin1,
		Pulse
	}
}
