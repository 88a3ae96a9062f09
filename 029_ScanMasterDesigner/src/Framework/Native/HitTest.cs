/*
 * Native hit-test results as signed integers. Error and Transparent are negative, and several
 * names share a value.
 */
namespace ScanMasterDesigner.Framework.Native;

/// <summary>
/// Results of a native hit test.
/// </summary>
public enum HitTest
{
	Error = -2,
	Transparent = -1,
	Nowhere = 0,
	Client = 1,
	Caption = 2,
	SystemMenu = 3,
	GrowBox = 4,
	/// <summary>
	/// Size repeats GrowBox (4), and Reduce and Zoom repeat MinButton and MaxButton (8 and 9).
	/// ToString on such a value therefore shows just one of its names.
	/// </summary>
	Size = 4,
	Menu = 5,
	HorizontalScroll = 6,
	VerticalScroll = 7,
	MinButton = 8,
	MaxButton = 9,
	Left = 10,
	Right = 11,
	Top = 12,
	TopLeft = 13,
	TopRight = 14,
	Bottom = 15,
	BottomLeft = 16,
	BottomRight = 17,
	Border = 18,
	Reduce = 8,
	Zoom = 9,
	/// <summary>
	/// SizeFirst and SizeLast bound the sizing edges 10 through 17, so a result such as TopLeft
	/// (13) falls in range and Border (18) does not.
	/// </summary>
	SizeFirst = 10,
	SizeLast = 17,
	Object = 19,
	Close = 20,
	Help = 21
}
