using System;
using System.Drawing;

namespace Ixtador.Forms.Cad.Rulers
{
	/// <summary>
	/// Holds the drawing resources of the rulers, made from the canvas's RulerInfo, and the flag
	/// that asks the canvas to draw them again.
	/// </summary>
	public class RulerManager : IDisposable
	{
		private Pen tickColor;
		private Pen backColor;
		private Pen positionMarkerColor;
		private Font tickFont;
		private int rulerWidth;
		private bool showLeft;
		private bool showRight;
		private bool showTop;
		private bool showBottom;
		private bool redrawInvalid = true;

		public RulerManager(RulerInfo rulerInfo)
		{
			Update(rulerInfo);
		}

		public Pen TickColor => tickColor;

		public Pen BackColor => backColor;

		public Pen PositionMarkerColor => positionMarkerColor;

		public Font TickFont => tickFont;

		public int RulerWidth => rulerWidth;

		public bool ShowLeft => showLeft;

		public bool ShowRight => showRight;

		public bool ShowTop => showTop;

		public bool ShowBottom => showBottom;

		/// <summary>
		/// True while the rulers must be drawn again.
		/// </summary>
		public bool RedrawInvalid => redrawInvalid;

		public void SetRedrawInvalid(bool invalid)
		{
			redrawInvalid = invalid;
		}

		/// <summary>
		/// Takes the colours, font, width and visible edges from the ruler information.
		/// </summary>
		public void Update(RulerInfo rulerInfo)
		{
			DisposeResources();
			tickColor = new Pen(Color.FromArgb(rulerInfo.RulerTickColor));
			backColor = new Pen(Color.FromArgb(rulerInfo.RulerBackgroundColor));
			positionMarkerColor = new Pen(Color.FromArgb(rulerInfo.RulerPositionMarkerColor));
			tickFont = new Font(rulerInfo.TickFontFaceName, rulerInfo.TickFontHeight);
			rulerWidth = rulerInfo.RulerWidth;
			showLeft = rulerInfo.ShowLeftRuler;
			showRight = rulerInfo.ShowRightRuler;
			showTop = rulerInfo.ShowTopRuler;
			showBottom = rulerInfo.ShowBottomRuler;
			redrawInvalid = true;
		}

		private void DisposeResources()
		{
			tickColor?.Dispose();
			backColor?.Dispose();
			positionMarkerColor?.Dispose();
			tickFont?.Dispose();
		}

		public void Dispose()
		{
			DisposeResources();
		}
	}
}
