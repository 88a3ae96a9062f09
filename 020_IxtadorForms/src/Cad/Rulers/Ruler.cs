using System.Drawing;

namespace Ixtador.Forms.Cad.Rulers
{
	/// <summary>
	/// Base of the rulers the canvas draws along its edges (ICanvas.SetRuler).
	/// </summary>
	public abstract class Ruler
	{
		/// <summary>
		/// Hands the ruler the canvas it measures and the manager that holds the shared pens,
		/// font and width.
		/// </summary>
		public abstract void Initialize(IActionReceiver actReceiver, RulerManager rulerManager);

		/// <summary>
		/// Draws the ruler in pixel coordinates of the canvas.
		/// </summary>
		public abstract void Draw(Graphics gdiGraphics);

		/// <summary>
		/// Follows the mouse to move the position marker.
		/// </summary>
		public virtual void MouseMove(CanvasMouseEventArgs mouseEventArgs)
		{
		}
	}
}
