namespace Ixtador.Framework
{
	/// <summary>
	/// The length units a document or a setting can be in.
	/// </summary>
	public enum UnitType
	{
		Inch,
		Millimeter,
		Centimeter,
		Point,
		Pixel,
		Micrometer,
		Hundred,
		Custom,
		Metric,
		USStandard,
		Linear,
		Unitless,
	}
}
