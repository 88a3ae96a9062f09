/*
 * Collects Win32 numeric constants for pixel formats, alpha blending, tree-view messages and
 * folder-browse callbacks, plus flags for updating layered windows.
 */
using System;
using System.Runtime.CompilerServices;
namespace Ixtador.Framework.Native
{
	public static class Win32Const
	{
		public const byte PfdTypeColorIndex = 1;
		public const byte PfdTypeRGBA = 0;
		/// <summary>
		/// Marked non-CLS-compliant because sbyte is not a CLS type.
		/// </summary>
		[CLSCompliant(false)]
		public const sbyte PfdUnderlayPlane = -1;
		[CLSCompliant(false)]
		public const sbyte PfdOverlayPlane = 1;
		[CLSCompliant(false)]
		public const sbyte PfdMainPlane = 0;
		public const byte ACSRCover = 0;
		public const byte ACSRCAlpha = 1;
		public const int TvifState = 8;
		public const int TvisStateImageMask = 61440;
		/// <summary>
		/// Tree-view messages are offsets from TvFirst: 4352 + 63 = 4415 here, and 4352 + 9 = 4361
		/// for TvmSetImageList.
		/// </summary>
		public const int TvmSetItem = 4415;
		public const int TvFirst = 4352;
		public const int TvmSetImageList = 4361;
		public const int TvsilState = 2;
		public const int BffmInitialized = 1;
		public const int BffmSelectionChanged = 2;
	}
	[Flags]
	public enum UpdatedLayerWindowSettings
	{
		ColorKey = 1,
		Alpha = 2,
		Opaque = 4
	}
}
