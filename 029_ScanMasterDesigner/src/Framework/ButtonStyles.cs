/*
 * Mirrors the native button style bits as a uint enum. The low four bits hold a single button
 * type, and the higher bits are independent flags that combine with it.
 */
namespace ScanMasterDesigner.Framework;

/// <summary>
/// Native button styles.
/// </summary>
internal enum ButtonStyles : uint
{
	PushButton = 0u,
	DefPushButton = 1u,
	CheckBox = 2u,
	AutoCheckBox = 3u,
	RadioButton = 4u,
	ThreeState = 5u,
	AutoThreeState = 6u,
	GroupBox = 7u,
	UserButton = 8u,
	AutoRadioButton = 9u,
	PushBox = 10u,
	OwnerDraw = 11u,
	/// <summary>
	/// Masking with TypeMask (15) keeps only the type. For example, (AutoRadioButton | Notify)
	/// &amp; TypeMask = 16393 &amp; 15 = 9.
	/// </summary>
	TypeMask = 15u,
	LeftText = 32u,
	Text = 0u,
	Icon = 64u,
	Bitmap = 128u,
	Left = 256u,
	Right = 512u,
	/// <summary>
	/// Center (768) equals Left | Right, and VerticalCenter (3072) equals Top | Bottom, so an AND
	/// test for Left also matches Center.
	/// </summary>
	Center = 768u,
	Top = 1024u,
	Bottom = 2048u,
	VerticalCenter = 3072u,
	PushLike = 4096u,
	Multiline = 8192u,
	Notify = 16384u,
	Flat = 32768u,
	RightButton = 32u
}
