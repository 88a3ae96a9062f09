using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using Ixtador.Framework;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Native;
using Ixtador.Framework.Text;
using Ixtador.Framework.Util;

namespace Ixtador.Forms.Editors
{
	/// <summary>
	/// The text editor's layout: a text object of the TrueType engine (TextNativeMethods.TtfDllName)
	/// that takes the characters and their settings and returns caret positions, outlines and line
	/// gaps. Its results are read through TextUtil, which reads the same text objects.
	/// </summary>
	internal static class NativeTextLayout
	{
		[DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROCreateTextObject")]
		public static extern IntPtr Create();

		[DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PRODeleteTextObject")]
		public static extern void Destroy(IntPtr layout);

		[DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROClearCharacters")]
		private static extern int ClearCharacters(IntPtr layout);

		[DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROClearIndentPositions")]
		private static extern int ClearIndentPositions(IntPtr layout);

		[DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROClearHatchPatterns")]
		public static extern int ClearHatchPatterns(IntPtr layout);

		[DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public static extern int ResetCharacterState(IntPtr layout);

		[DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROSetFontFile")]
		public static extern int SetFontName(IntPtr layout, string fontName);

		[DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROSetFontStyle")]
		private static extern int SetTtfFontStyle(IntPtr layout, TtfFontStyle style);

		[DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROSetTextHeight")]
		public static extern int SetHeight(IntPtr layout, float height);

		[DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public static extern int SetMarkingOrder(IntPtr layout, [MarshalAs(UnmanagedType.Bool)] bool markingOrder);

		[DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public static extern int SetUnderscored(IntPtr layout, [MarshalAs(UnmanagedType.Bool)] bool underscored);

		[DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public static extern int EnableVertical(IntPtr layout);

		[DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		public static extern int DisableVertical(IntPtr layout);

		[DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROSetGap")]
		public static extern int SetPitch(IntPtr layout, float pitch);

		[DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROCharacterScaling")]
		private static extern int SetScaling(IntPtr layout, float scaleX, float scaleY);

		[DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROCharacterObliquing")]
		private static extern int SetSlant(IntPtr layout, float slant);

		[DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROCharacterRotation")]
		private static extern int SetRotation(IntPtr layout, float rotation);

		[DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROSetLineSpace")]
		public static extern int SetLineSpaceFactor(IntPtr layout, float factor);

		[DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROSetLineSpaceStyle")]
		public static extern int SetLineSpaceStyle(IntPtr layout, TextLineSpaceStyle style);

		[DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROClearScript")]
		public static extern int SetNormalScript(IntPtr layout);

		[DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROSetSuperscript")]
		public static extern int SetSuperScript(IntPtr layout);

		[DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROSetSubscript")]
		public static extern int SetSubScript(IntPtr layout);

		[DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROSetSuperscriptOffsetScale")]
		private static extern int SetSuperscriptOffsetScale(IntPtr layout, float offsetScale, float sizeScale);

		[DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROSetSubscriptOffsetScale")]
		private static extern int SetSubscriptOffsetScale(IntPtr layout, float offsetScale, float sizeScale);

		[DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROSetBackwards")]
		public static extern int EnableMirror(IntPtr layout);

		[DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROClearBackwards")]
		public static extern int DisableMirror(IntPtr layout);

		[DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROSetWordWrap")]
		public static extern int SetWordWrap(IntPtr layout, [MarshalAs(UnmanagedType.Bool)] bool wordWrap);

		[DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROSetWidth")]
		public static extern int SetFrameWidth(IntPtr layout, float width);

		[DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROSetHeight")]
		public static extern int SetFrameHeight(IntPtr layout, float height);

		[DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROSetIndentPositions")]
		public static extern int SetTabPositions(IntPtr layout, int count, float[] positions);

		[DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROSetHorzAlign")]
		public static extern int SetHorizontalAlign(IntPtr layout, TextHorizontalAlign align);

		[DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROSetVertAlign")]
		public static extern int SetVerticalAlign(IntPtr layout, TextVerticalAlign align);

		[DllImport(TextNativeMethods.TtfDllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PROAppendString")]
		public static extern int AppendText(IntPtr layout, string text);

		/// <summary>
		/// Empties the text object: its characters, hatch patterns and tab positions.
		/// </summary>
		public static void Reset(IntPtr layout)
		{
			ClearCharacters(layout);
			ClearHatchPatterns(layout);
			ClearIndentPositions(layout);
		}

		/// <summary>
		/// The engine knows bold and italic only.
		/// </summary>
		public static void SetFontStyle(IntPtr layout, FontStyle style)
		{
			SetTtfFontStyle(layout, (TtfFontStyle)(style & (FontStyle.Bold | FontStyle.Italic)));
		}

		/// <summary>
		/// The width factor scales X only.
		/// </summary>
		public static void SetWidthFactor(IntPtr layout, float factor)
		{
			SetScaling(layout, factor, 1f);
		}

		public static void SetSlantRotation(IntPtr layout, float slant, float rotation)
		{
			SetSlant(layout, slant);
			SetRotation(layout, rotation);
		}

		/// <summary>
		/// The height factor is the script's size, the length factor its offset.
		/// </summary>
		public static void SetSuperScriptFactors(IntPtr layout, float heightFactor, float lengthFactor)
		{
			SetSuperscriptOffsetScale(layout, lengthFactor, heightFactor);
		}

		public static void SetSubScriptFactors(IntPtr layout, float heightFactor, float lengthFactor)
		{
			SetSubscriptOffsetScale(layout, lengthFactor, heightFactor);
		}

		public static void SetHatchPatterns(IntPtr layout, List<HatchPattern> patterns)
		{
			TextUtil.AddHatchPatternList(layout, patterns);
		}

		/// <summary>
		/// Lays the text out: its caret positions, and in height the top of the first line.
		/// </summary>
		public static CursorPosition[] Layout(IntPtr layout, ref float height)
		{
			return TextUtil.GetCaretPositionData(layout, out height);
		}

		/// <summary>
		/// The outlines as XY code records, character by character in each one's marking order;
		/// bounds receives the text's corners.
		/// </summary>
		public static int[] GetGlyphs(IntPtr layout, float[] bounds, List<CharacterMarkingOrderHolder> markingOrders)
		{
			return TextUtil.GetCharacterwiseMultilineOutlines(layout, bounds, markingOrders);
		}

		public static CharacterLineGapInfo[] GetLineGaps(IntPtr layout)
		{
			return TextUtil.GetCharacterLineGaps(layout);
		}
	}
}
