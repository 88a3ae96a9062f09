namespace Ixtador.Framework
{
	/// <summary>
	/// The order in which the parts of a text or a barcode are marked. The first four values
	/// order outline and hatch and are stored as their integer values.
	/// </summary>
	public enum MarkingOrder
	{
		HatchOnly,
		OutlineOnly,
		HatchBeforeOutline,
		OutlineBeforeHatch,
		AutoDetect,
		LMO,
		Order1,
		Forward,
		Reverse,
		LeftToRight,
		FrontToBack,
		Shaded,
		Standard,
		ReverseStandard,
		First,
		TextNumber,
		NumberText,
		OnlyTextNumber,
		Barcode_2D_GS1DB,
		Barcode_2D_DB_GS1,
		GS1DB,
		Linear_GS1DB,
		Linear_GS1,
		DB,
		StartMarking,
		ByLayer,
		FillBorder,
		FillBorderBorder,
		None,
	}
}
