using System.Drawing;

namespace Ixtador.Forms.Cad.Rulers
{
	/// <summary>
	/// GDI+ helpers of the rulers: a pen's colour and a line drawn with a pen.
	/// </summary>
	internal static class DrawingUtils
	{
		public static Color GetColorFromRGBA(Pen pen)
		{
			return pen.Color;
		}

		public static void DrawLineInGdi(Graphics graphics, Pen pen, float x1, float y1, float x2, float y2)
		{
			graphics.DrawLine(pen, x1, y1, x2, y2);
		}
	}
}
