namespace Ixtador.Framework.Shapes
{
	/// <summary>
	/// Which output group a port write targets.
	/// </summary>
	public enum WritePortStyle
	{
		System,
		Extended,
		DigitalPower,
		AnalogPower,
		AuxiliaryAnalogOutput,
		SingleBitMode,
		EightBitMode
	}
}
