/*
 * Names port-write targets, from system, extended, power and analog outputs to named
 * hardware-specific variants.
 */
namespace Ixtador.Framework.Shapes
{
	public enum WritePortStyle
	{
		System,
		Extended,
		DigitalPower,
		AnalogPower,
		AuxiliaryAnalogOutput,
		SingleBitMode,
		EightBitMode,
		Y1IMS160_V3,
		Y2IMS160_V3,
		LoadPort_V3,
		DL_68_Pins_5010600,
		DL_100_Pins_0600T76K
	}
}
