namespace Ixtador.Framework.Text
{
	/// <summary>
	/// Masks over a character's color value: its blue part and the flag that has the color ignored.
	/// </summary>
	public enum ColorMask
	{
		Blue = 0x0000FF,
		IgnoreColor = 0x1000000
	}
}
