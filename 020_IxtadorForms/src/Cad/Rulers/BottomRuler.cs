/*
 * Draws a horizontal ruler for the canvas, labelling the visible X range of the action receiver's
 * clipping rectangle with major ticks at a rounded step, ten subdivisions per step, and a marker
 * at the last mouse X. Initialize must run before Draw or MouseMove, since both use the stored
 * manager and receiver. Draw renders ticks and labels into a cached bitmap that is rebuilt only
 * when its size, the visible range or the pens change, then copies it to the context and draws the
 * marker on top. MouseMove records the position and flags the manager for redraw, and Dispose
 * releases the cached bitmap.
 */
using System;
using System.Drawing;

namespace Ixtador.Forms.Cad.Rulers
{
	/// <summary>
	/// Represents a bottom canvas ruler
	/// </summary>
	public class BottomRuler : Ruler, IDisposable
	{		
		RulerManager	rulerManager;
		IActionReceiver actionReceiver;
		/// <summary>
		/// Last X reported by MouseMove; Draw maps it to a pixel column the same way as tick values
		/// to place the marker.
		/// </summary>
		float		positionX;

		private Bitmap topBitmap = null;
		/// <summary>
		/// Range and pens behind the cached bitmap; pens are compared by reference, so a new Pen
		/// object forces a rebuild even with the same colour.
		/// </summary>
		private double lastRangeStartX = 0.0;
		private double lastRangeEndX = 0.0;
		private Pen lastTickColor = null;
		private Pen lastBackColor = null;
		private bool disposed = false;


		/// <summary>
		/// Creates a new instance
		/// </summary>
		public BottomRuler()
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
		/// Called upon rules rendering
		/// </summary>
		/// <param name="gdiGraphics">The GDI graphics context</param>
		public override void Draw(System.Drawing.Graphics gdiGraphics)
		{
			// Copy values

			Pen tickColor = rulerManager.TickColor;
			Pen backColor = rulerManager.BackColor;
			Font tickFont = rulerManager.TickFont;
			int rulerWidth = rulerManager.RulerWidth;
			bool showLeft = rulerManager.ShowLeft;
			bool showRight = rulerManager.ShowRight;


			// Tick lines run from these starts to rulerWidth: with rulerWidth 20, major and
			// halfway ticks span 10..20 (10 px) and minor ticks 15..20 (5 px).
			int mediumWidth = rulerWidth / 2;
			int longWidth = (rulerWidth / 4) * 3;
			Pen positionMarkerColor = rulerManager.PositionMarkerColor;


			// Clears any transform left on the context, such as the vertical flip the side rulers
			// apply before drawing their marker, so the bitmap lands at device pixel 0,0.
			gdiGraphics.ResetTransform();


			//
			// Get necessary information
			//

			double startX = actionReceiver.ClippingRectangleLeft;
			double endX = actionReceiver.ClippingRectangleRight;
			double deltaX = endX - startX;

			// Pixels per world unit is actWidth / deltaX; every tick, label and marker column
			// below is (value - startX) scaled by it.
			double actWidth = actionReceiver.DistanceToPixel((float)deltaX);
			
			double totalPixelsWidth;
			// Side rulers take square corners at each end, so the strip is shifted right by
			// leftOffset and widened by both offsets.
			float leftOffset = showLeft ? rulerWidth : 0;
			float rightOffset = showRight ? rulerWidth : 0;
			totalPixelsWidth = actWidth + leftOffset + rightOffset;


			//
			// Draw the ruler with ticks
			//

			if ((topBitmap == null) || 
				(topBitmap.Width != totalPixelsWidth) ||
				(topBitmap.Height != rulerWidth) ||
				(this.lastRangeStartX != startX) ||
				(this.lastRangeEndX != endX) ||
				(this.lastTickColor != tickColor) ||
				(this.lastBackColor != backColor))
			{
				this.lastRangeStartX = startX;
				this.lastRangeEndX = endX;
				this.lastTickColor = tickColor;
				this.lastBackColor = backColor;

				//
				// Increas the GDI surface size if necessary and clear to backgroun color
				//

				if (this.topBitmap != null)
					this.topBitmap.Dispose();
				this.topBitmap = new Bitmap((int)totalPixelsWidth, rulerWidth);

				System.Drawing.Graphics canvasTopRulerGdi = System.Drawing.Graphics.FromImage(this.topBitmap);

				// Done this way to start draw from top-left
				canvasTopRulerGdi.ScaleTransform(1, -1);
				// Together with the flip above, logical y maps to rulerWidth - y, so y = 0 is the
				// bitmap's bottom row and y = rulerWidth its top; tick lines ending at rulerWidth
				// reach the top edge.
				canvasTopRulerGdi.TranslateTransform(0, -rulerWidth);
				
				// The strip is filled with the TickColor pen's brush, while ticks, labels and
				// borders below use BackColor.
				canvasTopRulerGdi.FillRectangle(	tickColor.Brush, 
													leftOffset, 0.0f, 
													(float)actWidth, rulerWidth);

				//
				// Draw Ticks
				//
				double startTickDivider = 0.1f;
				// The target step is a tenth of the visible width, aiming for about ten major
				// ticks.
				double actTickDivider = deltaX*startTickDivider;
				double tickStep = 1.0f;

				// A zero-width range skips ticks, labels and frame lines, leaving only the fill.
				if (actTickDivider != 0){
					if (actTickDivider<1.0f){
						int downDivCounter = 0;
						float downDivider = 2.0f;
						// Divides the step by 2, 2, 2.5 in turn (1, 0.5, 0.25, 0.1, 0.05, ...) and
						// stops at the smallest value above the target: deltaX 3 gives target 0.3
						// and stops at 0.5, since 0.25 <= 0.3 < 0.5.
						while(actTickDivider<tickStep/downDivider || actTickDivider>=tickStep) {
							tickStep /= downDivider;

							downDivCounter = (downDivCounter+1) % 3;
							downDivider = downDivCounter == 2 ? 2.5f : 2.0f;
						}
						actTickDivider = tickStep;

					} else{
						int upDivCounter = 0;
						float upDivider = 2.5f;
						// Multiplies the step by 2.5, 2, 2 in turn (2.5, 5, 10, 25, 50, 100, ...)
						// and stops at the smallest value not below the target: deltaX 70 gives
						// target 7, passing 2.5 and 5 to stop at 10.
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
					double startTick =  actTickDivider * Math.Floor(startX/actTickDivider);
					// Rounds the range outward to multiples of the step: startX -3 and endX 67
					// with step 10 give ticks from -10 to 70.
					double endTick = actTickDivider * Math.Ceiling(endX/actTickDivider);

					// Now find the largest number string needed
					double currTick = startTick;
					// All labels share one scratch bitmap, so it is sized to the widest label; its
					// height comes from the last measurement.
					SizeF currNumberSize = canvasTopRulerGdi.MeasureString(currTick.ToString(), tickFont);
					float maxTickNumberWidth = currNumberSize.Width;
					while(currTick < endTick){
						currNumberSize = canvasTopRulerGdi.MeasureString(currTick.ToString(), tickFont);
						if (currNumberSize.Width>maxTickNumberWidth) maxTickNumberWidth = currNumberSize.Width;

						currTick += actTickDivider;
						// Repeated addition can land just off zero; snapping makes the label print
						// as 0 instead of a tiny exponent-formatted value.
						if (Math.Abs(currTick)<0.00000001f) currTick = 0.0f;
					}

					// Create and draw the biggest number, that will be rotated
					Bitmap tickNumberBitmap = new Bitmap((int)maxTickNumberWidth, (int)currNumberSize.Height);
					Graphics tickNumberGraphicsDC = Graphics.FromImage(tickNumberBitmap);
			
					// Now draw tick lines and numbers
					currTick = startTick;
					while(currTick < endTick) {
						// With startX -3, actWidth 700 and deltaX 70 (10 px per unit), tick 0
						// lands at column 30 + 1 = 31.
						int currPixelX = (int)((currTick-startX)*actWidth / deltaX) + 1;
				
						// Draw number

						tickNumberGraphicsDC.Clear(DrawingUtils.GetColorFromRGBA(tickColor));
						currNumberSize = canvasTopRulerGdi.MeasureString(currTick.ToString(), tickFont);
						// Centres the text inside the shared label bitmap, which is itself centred
						// on the tick column below.
						float numberStartX = (maxTickNumberWidth-currNumberSize.Width) / 2;
						tickNumberGraphicsDC.DrawString(currTick.ToString(), tickFont, backColor.Brush, numberStartX, 0);
						
						// Flips the label vertically to cancel the canvas flip so the text reads
						// upright; it is redrawn every pass, so flips do not build up.
						tickNumberBitmap.RotateFlip(RotateFlipType.Rotate180FlipX);
						canvasTopRulerGdi.DrawImage(tickNumberBitmap, currPixelX - (int)(maxTickNumberWidth/2) + leftOffset, 0);

						currTick += actTickDivider;
						if (Math.Abs(currTick)<0.00000001f) currTick = 0.0f;
					}
					tickNumberGraphicsDC.Dispose();
					tickNumberBitmap.Dispose();

					// Draw ruler ticks
					currTick = startTick - actTickDivider;
					while(currTick < endTick) {
						
						// Draw biggest tick
						float tickPixelX = (int)Math.Round((currTick-startX)*actWidth / deltaX);
						DrawingUtils.DrawLineInGdi(canvasTopRulerGdi, backColor, (int)tickPixelX + leftOffset, mediumWidth, (int)tickPixelX + leftOffset, rulerWidth);

						currTick += actTickDivider;

						// Draw small ticks

						int i;
						for(i=1; i<5; i++)
						{
							tickPixelX = (int)Math.Round((currTick + firstDivLineTickDiv*i-startX)*actWidth / deltaX);
							DrawingUtils.DrawLineInGdi(canvasTopRulerGdi, backColor, (int)tickPixelX + leftOffset, longWidth, (int)tickPixelX + leftOffset, rulerWidth);
						}


						// The loop leaves i at 5, so this draws the halfway tick at the major
						// length.
						tickPixelX = (int)Math.Round((currTick + firstDivLineTickDiv*i-startX)*actWidth / deltaX);
						DrawingUtils.DrawLineInGdi(canvasTopRulerGdi, backColor, (int)tickPixelX + leftOffset, mediumWidth, (int)tickPixelX + leftOffset, rulerWidth);
						for(i=6; i<10; i++)
						{
							tickPixelX = (int)Math.Round((currTick + firstDivLineTickDiv*i-startX)*actWidth / deltaX);
							DrawingUtils.DrawLineInGdi(canvasTopRulerGdi, backColor, (int)tickPixelX + leftOffset, longWidth, (int)tickPixelX + leftOffset, rulerWidth);
						}

					}

					//
					// Do some frame drawings
					//

					if (showLeft)
						canvasTopRulerGdi.FillRectangle(SystemBrushes.Control, 0, 0, rulerWidth, rulerWidth);

					// Where the right ruler is shown, its corner square is painted with the
					// control colour just past the strip.
					if (showRight)
						canvasTopRulerGdi.FillRectangle(SystemBrushes.Control, (float)(leftOffset + actWidth), 0.0f, rulerWidth, rulerWidth);

					// Border lines mark both ends of the strip; the -1 keeps the right one inside
					// the bitmap.
					DrawingUtils.DrawLineInGdi(canvasTopRulerGdi, backColor, (int)leftOffset, 0, (int)leftOffset, rulerWidth);				
					DrawingUtils.DrawLineInGdi(canvasTopRulerGdi, backColor, (float)(leftOffset + actWidth)-1, 0, (float)(leftOffset + actWidth)-1, rulerWidth);				
				}

				// The Graphics is released after each rebuild; the bitmap stays cached until the
				// next rebuild or Dispose.
				canvasTopRulerGdi.Dispose();
			}


			// Draw

			gdiGraphics.DrawImageUnscaled(this.topBitmap, 0, 0);


			// Calculate tick position and mark position position marker

			int actualPixelX = (int)Math.Round((positionX-startX)*actWidth / deltaX);
			// The marker is drawn straight on the context, outside the cache, so mouse movement
			// alone does not rebuild the bitmap.
			DrawingUtils.DrawLineInGdi(gdiGraphics, positionMarkerColor, actualPixelX + leftOffset, 0, actualPixelX + leftOffset, rulerWidth);
		}
		

		/// <summary>
		/// Called upon mouse movement over the ruler
		/// </summary>
		/// <param name="mouseEventArgs">The canvas mouse event arguments</param>
		public override void MouseMove(CanvasMouseEventArgs mouseEventArgs)
		{
			positionX = mouseEventArgs.X;
			// The marker moves only on the next Draw; this just passes true to the manager's
			// SetRedrawInvalid.
			rulerManager.SetRedrawInvalid(true);
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
			// The flag makes repeated Dispose calls harmless; the bitmap is released only on the
			// explicit Dispose path.
			if (!this.disposed)
			{
				if (disposing)
				{
					if (this.topBitmap != null)
						this.topBitmap.Dispose();
				}
			}
			this.disposed = true;
		}
	}
}
