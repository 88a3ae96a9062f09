using System;
using System.Drawing;
using System.Security.Permissions;
using System.Runtime.Remoting;
using System.Resources;
using System.Reflection.Emit;
using System.Security;

namespace Ixtador.Framework
{
	/// <summary>
	/// Colours are packed as 0xAARRGGBB in an int, the same layout that Color.ToArgb and
	/// Color.FromArgb use.
	/// </summary>
	public static class IxtadorColor
	{
		/// <summary>
		/// Gets IXTADOR White Color (0x00FFFFFF).
		/// </summary>
		public static int White
		{
			// The alpha byte of these constants is 0, so GetColor turns them into fully
			// transparent colours. FromRgb sets alpha to 255 instead.
			get { return unchecked((int)0x00FFFFFF); }
		}

		/// <summary>
		/// Gets IXTADOR Black Color (0x00000000).
		/// </summary>
		public static int Black
		{
			get { return unchecked((int)0x00000000); }
		}

		/// <summary>
		/// Gets IXTADOR Blue Color (0x000000FF).
		/// </summary>
		public static int Blue
		{
			get { return unchecked((int)0x000000FF); }
		}

		/// <summary>
		/// Gets IXTADOR Green Color (0x0000FF00).
		/// </summary>
		public static int Green
		{
			get { return unchecked((int)0x0000FF00); }
		}

		/// <summary>
		/// Gets IXTADOR Red Color (0x00FF0000).
		/// </summary>
		public static int Red
		{
			get { return unchecked((int)0x00FF0000); }
		}

		/// <summary>
		/// Gets IXTADOR Yellow Color (0x00FFFF00).
		/// </summary>
		public static int Yellow
		{
			get { return unchecked((int)0x00FFFF00); }
		}

		/// <summary>
		/// Gets IXTADOR Aqua Color (0x0000FFFF).
		/// </summary>
		public static int Aqua
		{
			get { return unchecked((int)0x0000FFFF); }
		}

		/// <summary>
		/// Convert IXTADOR Color to GDI+ Color.
		/// </summary>
		/// <param name="color"></param>
		/// <returns></returns>
		public static Color GetColor(int color)
		{
			return Color.FromArgb(color);
		}

		/// <summary>
		/// Create a IXTADOR color based on a red value, a green value and a blue value.
		/// </summary>
		/// <param name="red">0~255</param>
		/// <param name="green">0~255</param>
		/// <param name="blue">0~255</param>
		/// <returns></returns>
		public static int FromRgb(int red, int green, int blue)
		{
			// Channels outside 0 to 255 carry into the neighbouring byte. With alpha 255 the
			// result is negative, e.g. FromRgb(255,128,0) = 0xFFFF8000 = -32768.
			return (int)(0xFF000000 + red * 65536 + green * 256 + blue);
		}

		/// <summary>
		/// Create a IXTADOR color based on a alpha value, red value and a green 
		/// value and a blue value.
		/// </summary>
		/// <param name="alpha">0~255</param>
		/// <param name="red">0~255</param>
		/// <param name="green">0~255</param>
		/// <param name="blue">0~255</param>
		/// <returns></returns>
		public static int FromArgb(int alpha, int red, int green, int blue)
		{
			// With alpha 128 or more the int product passes int.MaxValue. In an unchecked build it
			// wraps to the same bits, e.g. alpha 255 gives -16777216.
			return alpha * 0x1000000 + red * 65536 + green * 256 + blue;
		}

		/// <summary>
		/// Convert GDI+ Color to IXTADOR Color.
		/// </summary>
		/// <param name="color"></param>
		/// <returns></returns>
		public static int GetIxtadorColor(Color color)
		{
			return unchecked((int)color.ToArgb());
		}

		/// <summary>
		/// Gets red, green and blue component in IXTADOR color.
		/// </summary>
		/// <param name="color">IXTADOR color</param>
		/// <param name="redComponent">red component</param>
		/// <param name="greenComponent">green component</param>
		/// <param name="blueComponent">blue component</param>
		/// <returns></returns>
		public static void DecomposeColor(int color, out float redComponent, out float greenComponent, out float blueComponent)
		{
			// Masking before shifting stops the sign bit of a negative colour from reaching the
			// channels. Alpha is ignored.
			redComponent = (color & 0x00FF0000) >> 16;
			greenComponent = (color & 0x0000FF00) >> 8;
			blueComponent = color & 0x000000FF;
		}

		/// <summary>
		/// Gets alpha, red, green and blue component in IXTADOR color.
		/// </summary>
		/// <param name="color">IXTADOR color</param>
		/// <param name="alphaComponent">alpha component</param>
		/// <param name="redComponent">red component</param>
		/// <param name="greenComponent">green component</param>
		/// <param name="blueComponent">blue component</param>
		/// <returns></returns>
		public static void DecomposeColor(int color, out float alphaComponent, out float redComponent, out float greenComponent, out float blueComponent)
		{
			// The uint cast makes the shift logical, so 0xFF000000 gives 255. A signed shift would
			// give -1.
			alphaComponent = unchecked((uint)color >> 24);
			redComponent = (color & 0x00FF0000) >> 16;
			greenComponent = (color & 0x0000FF00) >> 8;
			blueComponent = color & 0x000000FF;
		}

		/// <summary>
		/// Same split as the float overload, but returns whole numbers from 0 to 255.
		/// </summary>
		public static void DecomposeColor(int color, out int redComponent, out int greenComponent, out int blueComponent)
		{
			redComponent = (color & 0x00FF0000) >> 16;
			greenComponent = (color & 0x0000FF00) >> 8;
			blueComponent = color & 0x000000FF;
		}
	}
}
