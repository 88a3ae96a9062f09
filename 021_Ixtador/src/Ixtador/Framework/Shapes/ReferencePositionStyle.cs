namespace Ixtador.Framework.Shapes
{
	/// <summary>
	/// The anchor point of a bounding box. The baseline values apply to text.
	/// </summary>
	public enum ReferencePositionStyle
	{
		LowerLeft,
		LowerMiddle,
		LowerRight,
		CenterLeft,
		CenterMiddle,
		CenterRight,
		UpperLeft,
		UpperMiddle,
		UpperRight,
		BaselineLeft,
		BaselineMiddle,
		BaselineRight,
		Automatic,
		BottomLeft = LowerLeft,
		/// <summary>
		/// The simple text's reference: its origin.
		/// </summary>
		Origin = Automatic + 1,
		// the text reference positions the text manipulator names, after the stored values
		TextTopLeft,
		TextTopRight,
		TextBottomLeft,
		TextHeightTop,
		TextHeightBottom
	}
}
