/*
 * Draws a vertical ruler on the right of the canvas for the visible Y range of the action
 * receiver's clipping rectangle, with values rising upward, ticks anchored on its left edge and
 * labels rotated along its right edge. Initialize must run first to store the manager and
 * receiver. Draw builds tick lines and labels into a cached bitmap, rebuilt only when its size,
 * the visible range or the pens change, then draws it with a marker at the last mouse Y. MouseMove
 * records that Y and passes true to the manager's SetRedrawInvalid, and Dispose frees the cached
 * bitmap.
 */
using System;
using System.Drawing;

namespace Ixtador.Forms.Cad.Rulers
{
	/// <summary>
	/// Represents a right canvas ruler
	/// </summary>
	public class RightRuler : Ruler, IDisposable
	{
		RulerManager	rulerManager;
		IActionReceiver actionReceiver;
		/// <summary>
		/// Last Y from MouseMove, mapped to a pixel row the same way as tick values to place the
		/// marker.
		/// </summary>
		float		positionY;

		Bitmap sideBitmap = null;
		/// <summary>
		/// Values behind the cached bitmap; pens are compared by reference, so a new Pen instance
		/// forces a rebuild.
		/// </summary>
		private double lastRangeStartY = 0.0;
		private double lastRangeEndY = 0.0;
		private Pen lastTickColor = null;
		private Pen lastBackColor = null;

		bool disposed = false;
		
		/// <summary>
		/// Creates a new instance
		/// </summary>
		public RightRuler()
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
			Font tickFont = rulerManager.TickFont;
			int rulerWidth = rulerManager.RulerWidth;
			bool showTop = rulerManager.ShowTop;
			bool showLeft = rulerManager.ShowLeft;
			Pen positionMarkerColor = rulerManager.PositionMarkerColor;

	
			int mediumWidth = rulerWidth / 2;
			// Ticks run from x = 0 outward: major and halfway ticks to rulerWidth/2, minor ones to
			// rulerWidth/4 (10 and 5 px for rulerWidth 20).
			int longWidth = rulerWidth / 4;


			// Clears the vertical flip that the previous Draw left on the context for its marker.
			gdiGraphics.ResetTransform();


			//
			// Get necessary information
			//

			double startY = actionReceiver.ClippingRectangleTop;
			double endY = actionReceiver.ClippingRectangleBottom;
			// Top minus bottom, positive while the clipping rectangle's top value exceeds its
			// bottom; the scale is actHeight / deltaY pixels per unit.
			double deltaY = startY-endY;

			double actHeight = actionReceiver.DistanceToPixel((float)deltaY);

			double totalPixelsHeight = actHeight;
			float topOffset = 0;
			float bottomOffset = 0;

			if (showTop)
				topOffset += 0.0f;
			else
				topOffset += 0.0f;

			if (showLeft)
				bottomOffset += rulerWidth;
			else
				bottomOffset += 0.0f;



			//
			// Draw the side ruler with ticks
			//


			if ((sideBitmap == null) || 
				(sideBitmap.Height != totalPixelsHeight) || 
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


				if (this.sideBitmap != null)
					this.sideBitmap.Dispose();
				// The height is rounded to whole pixels, while the flips below use the unrounded
				// actHeight.
				this.sideBitmap = new Bitmap(rulerWidth, (int)Math.Round(totalPixelsHeight));

				System.Drawing.Graphics canvasSideRulerGdi = System.Drawing.Graphics.FromImage(sideBitmap);
				
				// Clear to background color
				canvasSideRulerGdi.FillRectangle(	tickColor.Brush, 
													0.0f, topOffset, 
													rulerWidth, (float)actHeight);



				//
				// Draw Ticks
				//
				double startTickDivider = 0.1f;
				// A tenth of the range is the target step; the loops below round it to the
				// sequence ..., 0.1, 0.25, 0.5, 1, 2.5, 5, 10, 25, ...
				double actTickDivider = deltaY*startTickDivider;
				double tickStep = 1.0f;

				if (actTickDivider != 0){
					if (actTickDivider<1.0f){
						int downDivCounter = 0;
						float downDivider = 2.0f;
						// Stops at the smallest sequence value above the target: a range of 3
						// gives target 0.3 and step 0.5.
						while(actTickDivider<tickStep/downDivider || actTickDivider>=tickStep) {
							tickStep /= downDivider;

							downDivCounter = (downDivCounter+1) % 3;
							downDivider = downDivCounter == 2 ? 2.5f : 2.0f;
						}
						actTickDivider = tickStep;

					} else{
						int upDivCounter = 0;
						float upDivider = 2.5f;
						// Stops at the smallest sequence value not below the target: a range of 70
						// gives target 7, passing 2.5 and 5 to step 10.
						while(actTickDivider>=tickStep*upDivider || actTickDivider>tickStep) {
							tickStep *= upDivider;

							upDivCounter = (upDivCounter+1) % 3;
							upDivider = upDivCounter==0 ? 2.5f : 2.0f;
						}
						actTickDivider = tickStep;
					}

					// Each major interval is split into ten minor divisions.
					double firstDivLineTickDiv = actTickDivider/10;

					// Calculate start and end tick values
					double startTick =  actTickDivider * Math.Floor(endY/actTickDivider);
					// Ticks run from the bottom value upward: bottom -3 and top 67 with step 10
					// give -10 to 70.
					double endTick = actTickDivider * Math.Ceiling(startY/actTickDivider);

					// Now find the largest number string needed
					double currTick = startTick;
					// The shared label bitmap is sized to the widest label, with the height of the
					// last one measured.
					SizeF currNumberSize = canvasSideRulerGdi.MeasureString(currTick.ToString(), tickFont);
					float maxTickNumberWidth = currNumberSize.Width;
					while(currTick < endTick){
						currNumberSize = canvasSideRulerGdi.MeasureString(currTick.ToString(), tickFont);
						if (currNumberSize.Width>maxTickNumberWidth) maxTickNumberWidth = currNumberSize.Width;

						currTick += actTickDivider;
						// Snapping near-zero sums keeps the label at 0 instead of a tiny
						// exponent-formatted value.
						if (Math.Abs(currTick)<0.00000001f) currTick = 0.0f;
					}

					// Create and draw the biggest number, that will be rotated
					Bitmap tickNumberBitmap = new Bitmap((int)maxTickNumberWidth, (int)currNumberSize.Height);
					Graphics tickNumberGraphicsDC = Graphics.FromImage(tickNumberBitmap);
			
					// Now draw tick lines and numbers
					currTick = startTick;
					while(currTick < endTick) {
						// Label rows count down from the top: with bottom 0, actHeight 500 and
						// deltaY 50, tick 10 lands at row 500 - 100 + 1 = 401.
						int currPixelY = (int)(actHeight - (currTick - endY) * actHeight / deltaY) + 1;
				
						// Draw number

						tickNumberGraphicsDC.Clear(DrawingUtils.GetColorFromRGBA(tickColor));
						currNumberSize = canvasSideRulerGdi.MeasureString(currTick.ToString(), tickFont);
						float numberStartX = (maxTickNumberWidth-currNumberSize.Width) / 2;
						tickNumberGraphicsDC.DrawString(currTick.ToString(), tickFont, backColor.Brush, numberStartX, 0);

						// Note that the image rotation made is inverted to the number
						// display rotation, making a rotation over itself.
						// I did this way becouse it was not possible to rotate drawings
						// on the Graphics Context, or I just didn't understood how to.

						tickNumberBitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
						// The label was turned 90 degrees to run along the ruler; x = rulerWidth -
						// label height + 3 sets it against the right edge and y centres it on the
						// tick.
						canvasSideRulerGdi.DrawImage(tickNumberBitmap,
							rulerWidth - (int)currNumberSize.Height + 3, currPixelY - (int)(maxTickNumberWidth/2) + (int)topOffset - 2f);
						// Turns the bitmap back so its width and height fit the next pass's Clear
						// and DrawString.
						tickNumberBitmap.RotateFlip(RotateFlipType.Rotate270FlipNone);

						currTick += actTickDivider;
						if (Math.Abs(currTick)<0.00000001f) currTick = 0.0f;
					}
					tickNumberGraphicsDC.Dispose();
					tickNumberBitmap.Dispose();

					// Draw ruler ticks

					currTick = startTick - actTickDivider;

					// Flips the bitmap context so logical y maps to actHeight - y, letting tick
					// rows use (value - bottom) scaled directly, counted up from the bottom.
					canvasSideRulerGdi.ScaleTransform(1, -1);
					canvasSideRulerGdi.TranslateTransform(0, -(float)actHeight);

					while(currTick < endTick) {
						int tickPixelY = (int)Math.Round((currTick - endY) * actHeight / deltaY) + 1;

						DrawingUtils.DrawLineInGdi(canvasSideRulerGdi, backColor, 0, (tickPixelY - topOffset), mediumWidth, (tickPixelY - topOffset));

						// Each pass draws a major tick, then the minor ticks of the next interval;
						// starting one step below startTick fills the interval that begins at
						// startTick.
						currTick += actTickDivider;

						// Draw small ticks after 'tickColor'
						int i;
						for(i=1; i<5; i++)
						{
							tickPixelY = (int)Math.Round((currTick + firstDivLineTickDiv*i - endY) * actHeight / deltaY) + 1;
							DrawingUtils.DrawLineInGdi(canvasSideRulerGdi, backColor, 0, (tickPixelY - topOffset), longWidth, (tickPixelY - topOffset));
						}

						// Draw tickColor between subdivisions

						tickPixelY = (int)Math.Round((currTick + firstDivLineTickDiv*i - endY) * actHeight / deltaY) + 1;
						// The loop leaves i at 5, so the halfway tick gets the major length.
						DrawingUtils.DrawLineInGdi(canvasSideRulerGdi, backColor, 0, (tickPixelY - topOffset), mediumWidth, (tickPixelY - topOffset));
						for(i=6; i<10; i++)
						{
							tickPixelY = (int)Math.Round((currTick + firstDivLineTickDiv*i - endY) * actHeight / deltaY) + 1;
							DrawingUtils.DrawLineInGdi(canvasSideRulerGdi, backColor, 0, (tickPixelY - topOffset), longWidth, (tickPixelY - topOffset));
						}

					}

					// Frame lines use plain bitmap rows, so the flip is removed first.
					canvasSideRulerGdi.ResetTransform();

					// Do some frame drawings
					canvasSideRulerGdi.DrawLine(backColor, 0, this.sideBitmap.Height - 1, rulerWidth, this.sideBitmap.Height - 1);
					// Border lines close the top and bottom ends of the strip.
					DrawingUtils.DrawLineInGdi(canvasSideRulerGdi, backColor, 0, 0, rulerWidth, 0);
				}


				// The Graphics is released after each rebuild; the bitmap stays cached until the
				// next rebuild or Dispose.
				canvasSideRulerGdi.Dispose();
			}


			gdiGraphics.DrawImageUnscaled(sideBitmap, 0, 0);

			// The same flip on the target context lets the marker row use the tick formula; this
			// transform is still set when Draw returns.
			gdiGraphics.ScaleTransform(1, -1);
			gdiGraphics.TranslateTransform(0, -(float)actHeight);

			int actualPixelY = (int)Math.Round((positionY - endY) * actHeight / deltaY) + 1;
			// The marker is drawn outside the cache, so mouse movement alone does not rebuild the
			// bitmap.
			DrawingUtils.DrawLineInGdi(gdiGraphics, positionMarkerColor, 0, actualPixelY - topOffset, rulerWidth, actualPixelY - topOffset);
		}

		/// <summary>
		/// Called upon mouse movements
		/// </summary>
		/// <param name="mouseEventArgs">The canvas mouse event arguments</param>
		public override void MouseMove(CanvasMouseEventArgs mouseEventArgs)
		{

			this.positionY = mouseEventArgs.Y;
			// The marker moves only on the next Draw; this call just flags the manager.
			this.rulerManager.SetRedrawInvalid(true);
		}



		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
			// The flag makes repeated Dispose calls harmless; the bitmap is freed only on the
			// explicit Dispose path.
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
