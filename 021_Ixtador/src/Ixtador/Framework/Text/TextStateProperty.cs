namespace Ixtador.Framework.Text
{
	/// <summary>
	/// Names each text state setting that can be changed. The paired Clear members reset the list
	/// that the setting before them adds to.
	/// </summary>
	public enum TextStateProperty
	{
		IndentPosition,
		IndentPositionsClear,
		HorizontalAlignment,
		VerticalAlignment,
		WordWrapping,
		TextBoxWidth,
		TextBoxHeight,
		LineSpaceStyle,
		LineSpace,
		FontFace,
		FontStyle,
		TextHeight,
		ScriptMode,
		SuperscriptScale,
		SuperscriptOffsetScale,
		SubscriptScale,
		SubscriptOffsetScale,
		CharacterRotation,
		CharacterScaleX,
		CharacterScaleY,
		CharacterObliqueAngle,
		HorizontalCharGap,
		BackwardCharacter,
		UpsideDownCharacter,
		AutoKerning,
		IncludeBorder,
		HatchPatterns,
		HatchPatternClear,
		Extender,
		MarkingOrder
	}
}
