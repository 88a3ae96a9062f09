using System;
using System.Drawing;

namespace Ixtador.Forms.Cad.Rulers
{
	/// <summary>
	/// Represents a left canvas ruler
	/// </summary>
	public class LeftRuler : Ruler, IDisposable
	{
		RulerManager	rulerManager;
		IActionReceiver actionReceiver;
		float		positionY;


		Bitmap sideBitmap = null;
		private double lastRangeStartY = 0.0;
		private double lastRangeEndY = 0.0;
		private Pen lastTickColor = null;
		private Pen lastBackColor = null;

		private bool disposed = false;
		
		/// <summary>
		/// Creates a new instance
		/// </summary>
		public LeftRuler()
		{

		}

		/// <summary>
		/// Initializes the ruler
		/// </summary>
		public override void Initialize(IActionReceiver actReceiver, RulerManager rulerManager)
		{
			// Copy values

			this.rulerManager = rulerManager;
			this.actionReceiver = actReceiver;
		}

		/// <summary>
		/// Called upon redraw
		/// </summary>
		/// <param name="gdiGraphics">GDI context where drawing should be performed</param>
		public override void Draw(System.Drawing.Graphics gdiGraphics)
		{

			// Copy values

			Pen tickColor = rulerManager.TickColor;
			Pen backColor = rulerManager.BackColor;
			Pen positionMarkerColor = rulerManager.PositionMarkerColor;
			Font tickFont = rulerManager.TickFont;
			int rulerWidth = rulerManager.RulerWidth;


			int mediumWidth = rulerWidth / 2;
			// Minor ticks start at three quarters of the width and stop at the right edge, so they
			// sit beside the canvas.
			int longWidth = (rulerWidth / 4) * 3;


			gdiGraphics.ResetTransform();


			//
			// Get necessary information
			//

			double startY = actionReceiver.ClippingRectangleBottom;
			double endY = actionReceiver.ClippingRectangleTop;
			// deltaY is top minus bottom, so it is positive when the top has the larger document
			// value.
			double deltaY = endY - startY;

			double actHeight = actionReceiver.DistanceToPixel((float)deltaY);

			//
			// Draw the side ruler with ticks
			//
			if ((sideBitmap == null) || 
				(sideBitmap.Height != actHeight)  ||
				(this.sideBitmap.Width != rulerWidth) ||
				(this.lastRangeStartY != startY) ||
				(this.lastRangeEndY != endY) ||
				(this.lastTickColor != tickColor) ||
				(this.lastBackColor != backColor))
			{
				this.lastRangeStartY = startY;
				this.lastRangeEndY = endY;
				this.lastTickColor = tickColor;
				this.lastBackColor = backColor;

				//
				// Create the drawing context
				//

				if (this.sideBitmap != null)
					this.sideBitmap.Dispose();
				// The bitmap height is the rounded pixel height, while the cache test compares
				// against the unrounded value.
				this.sideBitmap = new Bitmap(rulerWidth, (int)Math.Round(actHeight));

				System.Drawing.Graphics canvasSideRulerGdi = System.Drawing.Graphics.FromImage(this.sideBitmap);
				
				// Clear to background color
				canvasSideRulerGdi.FillRectangle(	tickColor.Brush, 
													0.0f, 0.0f, 
													rulerWidth, (float)actHeight);


				//
				// Draw Ticks
				//
				double startTickDivider = 0.1f;
				// Same step snapping as the bottom ruler. For example, span 37 gives a step of 5
				// and span 3 gives a step of 0.5.
				double actTickDivider = deltaY*startTickDivider;
				double tickStep = 1.0f;

				if (actTickDivider != 0){
					if (actTickDivider<1.0f){
						int downDivCounter = 0;
						float downDivider = 2.0f;
						while(actTickDivider<tickStep/downDivider || actTickDivider>=tickStep) {
							tickStep /= downDivider;

							downDivCounter = (downDivCounter+1) % 3;
							downDivider = downDivCounter == 2 ? 2.5f : 2.0f;
						}
						actTickDivider = tickStep;

					} else{
						int upDivCounter = 0;
						float upDivider = 2.5f;
						while(actTickDivider>=tickStep*upDivider || actTickDivider>tickStep) {
							tickStep *= upDivider;

							upDivCounter = (upDivCounter+1) % 3;
							upDivider = upDivCounter==0 ? 2.5f : 2.0f;
						}
						actTickDivider = tickStep;
					}

					double firstDivLineTickDiv = actTickDivider/10;

					// Calculate start and end tick values
					double startTick =  actTickDivider * Math.Floor(startY/actTickDivider);
					double endTick = actTickDivider * Math.Ceiling(endY/actTickDivider);

					// Now find the largest number string needed
					double currTick = startTick;
					SizeF currNumberSize = canvasSideRulerGdi.MeasureString(currTick.ToString(), tickFont);
					float maxTickNumberWidth = currNumberSize.Width;
					while(currTick < endTick){
						currNumberSize = canvasSideRulerGdi.MeasureString(currTick.ToString(), tickFont);
						if (currNumberSize.Width>maxTickNumberWidth) maxTickNumberWidth = currNumberSize.Width;

						currTick += actTickDivider;
						if (Math.Abs(currTick)<0.00000001f) currTick = 0.0f;
					}

					// Create and draw the biggest number, that will be rotated
					Bitmap tickNumberBitmap = new Bitmap((int)maxTickNumberWidth, (int)currNumberSize.Height);
					Graphics tickNumberGraphicsDC = Graphics.FromImage(tickNumberBitmap);
			
					// Now draw tick lines and numbers
					currTick = startTick;
					while(currTick < endTick) {
						// Labels are placed before the Y flip, so the value is inverted by hand:
						// actHeight − offset puts larger values higher.
						int currPixelY = (int)(actHeight - (currTick-startY) * actHeight / deltaY) + 1;
				
						// Draw number

						tickNumberGraphicsDC.Clear(DrawingUtils.GetColorFromRGBA(tickColor));
						currNumberSize = canvasSideRulerGdi.MeasureString(currTick.ToString(), tickFont);
						float numberStartX = (maxTickNumberWidth-currNumberSize.Width) / 2;
						tickNumberGraphicsDC.DrawString(currTick.ToString(), tickFont, backColor.Brush, numberStartX, 0);

						// Note that the image rotation made is opposed to the number
						// display rotation, making a rotation over itself.
						// I did this way becouse it was not possible to rotate drawings
						// on the Graphics Context, or I just didn't understood how to.

						tickNumberBitmap.RotateFlip(RotateFlipType.Rotate270FlipNone);
						canvasSideRulerGdi.DrawImage(tickNumberBitmap, -2f, currPixelY - (int)(maxTickNumberWidth/2) - 2f);
						tickNumberBitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);

						currTick += actTickDivider;
						if (Math.Abs(currTick)<0.00000001f) currTick = 0.0f;
					}
					tickNumberGraphicsDC.Dispose();
					tickNumberBitmap.Dispose();

					// Draw ruler ticks

					currTick = startTick - actTickDivider;

					// The flip makes the ticks below measure from the bottom edge, matching value
					// growth. It is undone before the frame lines are drawn.
					canvasSideRulerGdi.ScaleTransform(1, -1);
					canvasSideRulerGdi.TranslateTransform(0, -(float)actHeight);

					while(currTick < endTick) {

						int tickPixelY = (int)Math.Round((currTick-startY) * actHeight / deltaY) + 1;
						DrawingUtils.DrawLineInGdi(canvasSideRulerGdi, backColor, mediumWidth, tickPixelY, rulerWidth, tickPixelY);						

						currTick += actTickDivider;

						// Draw small ticks after 'tickColor'
						int i;
						for(i=1; i<5; i++)
						{
							tickPixelY = (int)Math.Round((currTick + firstDivLineTickDiv*i-startY) * actHeight / deltaY) + 1;
							DrawingUtils.DrawLineInGdi(canvasSideRulerGdi, backColor, longWidth, tickPixelY, rulerWidth, tickPixelY);
						}

						// Draw 'tickColor' between subdivisions

						tickPixelY = (int)Math.Round((currTick + firstDivLineTickDiv*i-startY) * actHeight / deltaY) + 1;
						DrawingUtils.DrawLineInGdi(canvasSideRulerGdi, backColor, mediumWidth, tickPixelY, rulerWidth, tickPixelY);
						for(i=6; i<10; i++)
						{
							tickPixelY = (int)Math.Round((currTick + firstDivLineTickDiv*i-startY) * actHeight / deltaY) + 1;
							DrawingUtils.DrawLineInGdi(canvasSideRulerGdi, backColor, longWidth, tickPixelY, rulerWidth, tickPixelY);
						}

					}

					// The frame lines use plain bitmap coordinates, so the flip has to be cleared
					// first.
					canvasSideRulerGdi.ResetTransform();

					// Do some frame drawings

					canvasSideRulerGdi.DrawLine(backColor, 0, this.sideBitmap.Height - 1, rulerWidth, this.sideBitmap.Height - 1);
					DrawingUtils.DrawLineInGdi(canvasSideRulerGdi, backColor, 0, 0, rulerWidth, 0);
				}


				canvasSideRulerGdi.Dispose();
			}


			gdiGraphics.DrawImageUnscaled(this.sideBitmap, 0, 0);

			// The screen context is flipped the same way so the marker matches the tick rows.
			// ResetTransform at the start of Draw clears it again on the next call.
			gdiGraphics.ScaleTransform(1, -1);
			gdiGraphics.TranslateTransform(0, -(float)actHeight);

			// Now draw position Marker
			int markY = (int)Math.Round((positionY-startY) * actHeight / deltaY) + 1;
			DrawingUtils.DrawLineInGdi(gdiGraphics, positionMarkerColor, 0, markY, rulerWidth, markY);
		}

		/// <summary>
		/// Called upon mouse movements
		/// </summary>
		/// <param name="mouseEventArgs">The canvas mouse event arguments</param>
		public override void MouseMove(CanvasMouseEventArgs mouseEventArgs)
		{
			// This ruler rejects a null argument, while the bottom and right rulers dereference it
			// directly.
			if (mouseEventArgs == null)
			{
				throw new ArgumentNullException("args");
			}

			this.positionY = mouseEventArgs.Y;
			this.rulerManager.SetRedrawInvalid(true);
		}



		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				if (disposing)
				{
					if (this.sideBitmap != null)
						this.sideBitmap.Dispose();
				}
			}

			this.disposed = true;
		}
	}
}
