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
		// The kinds the designer's preference file gives a unit: the inch system itself, or so
		// many sub-units per inch.
		UnitSystem,
		SubUnitsPerInch,
	}
}
