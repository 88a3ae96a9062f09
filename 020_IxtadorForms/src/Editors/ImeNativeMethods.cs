using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Ixtador.Framework.Native;

namespace Ixtador.Forms.Editors
{
	/// <summary>
	/// The input method (imm32) calls of the text editor: where its composition window sits, its
	/// font, and the release of the context.
	/// </summary>
	internal static class ImeNativeMethods
	{
		private const int CFS_POINT = 0x0002;

		[StructLayout(LayoutKind.Sequential)]
		private struct CompositionForm
		{
			public int Style;
			public Point CurrentPosition;
			public Rectangle Area;
		}

		[DllImport("imm32.dll")]
		private static extern bool ImmSetCompositionWindow(IntPtr context, ref CompositionForm form);

		[DllImport("imm32.dll", CharSet = CharSet.Unicode)]
		private static extern bool ImmSetCompositionFontW(IntPtr context, ref LogFont font);

		[DllImport("imm32.dll")]
		private static extern bool ImmReleaseContext(IntPtr window, IntPtr context);

		public static void SetCompositionWindow(IntPtr context, Point position)
		{
			CompositionForm form = new CompositionForm();
			form.Style = CFS_POINT;
			form.CurrentPosition = position;
			ImmSetCompositionWindow(context, ref form);
		}

		public static void SetCompositionFont(IntPtr context, int height, int width, int escapement, bool bold, bool italic, bool underline, bool strikeout, byte charSet, string faceName)
		{
			LogFont font = new LogFont();
			font.Height = height;
			font.Width = width;
			font.Escapement = escapement;
			font.Weight = bold ? FontWeight.FW_BOLD : FontWeight.FW_NORMAL;
			font.Italic = italic;
			font.Underline = (byte)(underline ? 1 : 0);
			font.StrikeOut = (byte)(strikeout ? 1 : 0);
			font.CharacterSet = charSet;
			font.FaceName = faceName;
			ImmSetCompositionFontW(context, ref font);
		}

		public static void ReleaseContext(IntPtr window, IntPtr context)
		{
			ImmReleaseContext(window, context);
		}
	}
}
