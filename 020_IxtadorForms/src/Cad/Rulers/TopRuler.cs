/*
 * Draws a horizontal ruler along the top of a drawing canvas, labelling the visible x range from
 * the action receiver's clipping rectangle with evenly stepped values and tick marks. Initialize
 * must run first, since Draw reads all its settings from the ruler manager and its range and scale
 * from the action receiver. Labels and ticks are rendered into a cached bitmap that Draw reuses
 * until the range, size or pens change; only the mouse position marker is painted on every call.
 * MouseMove records the pointer's x and asks the manager for a redraw, and Dispose releases the
 * cached bitmap.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;

namespace Ixtador.Forms.Cad.Rulers
{
    public class TopRuler : Ruler, IDisposable {
        private bool disposed = false;
        private RulerManager rManager;
        private IActionReceiver actReceiver;
        private float lastMouseX;
        /// <summary>
        /// Cached ruler image, including blank strips for the side rulers; rebuilt in Draw and
        /// released in Dispose.
        /// </summary>
        private Bitmap Ruler = null;
        private double lastXmin = 0.0;
        private double lastXmax = 0.0;
        /// <summary>
        /// Pens are compared by reference, so a new Pen object with the same colour still forces a
        /// rebuild of the cache.
        /// </summary>
        private Pen lastBackground = null;
        private Pen lastTick = null;
        public TopRuler()
        {
        }
        /// <summary>
        /// Draw and MouseMove use both stored references without null checks, so this must be
        /// called before either.
        /// </summary>
        public override void Initialize(IActionReceiver actReceiver,RulerManager rulerManager)
        {
            this.rManager=rulerManager;
            this.actReceiver=actReceiver;
        }
        public override void Draw(Graphics gdiGraphics)
        {
            Pen rulerTick=rManager.TickColor;
            Pen rulerBackground=rManager.BackColor;
            Font rulerTickFont=rManager.TickFont;
            int rWidth=rManager.RulerWidth;
            bool showleft=rManager.ShowLeft;
            bool showright=rManager.ShowRight;
            int ht1=rWidth/2;
            int ht2=rWidth/4*3;
            
            Pen mousePosPen=rManager.PositionMarkerColor;
            gdiGraphics.ResetTransform();
            double gXmin=actReceiver.ClippingRectangleLeft;
            double gXmax=actReceiver.ClippingRectangleRight;
            
            // Visible world span; pixels divided by this is the scale used for every tick, label
            // and marker position.
            double invXScale = gXmax - gXmin;
            double invXPixScale=actReceiver.DistanceToPixel((float)invXScale);
            float diffw;
            float gdiOffsetX=0;
            float gdiRightOffsetX=0;
            // Each shown side ruler widens the image by one ruler width, and the scale starts
            // after the left strip.
            if (showleft)
            {
                gdiOffsetX=rWidth;
            }
            if (showright)
            {
                gdiRightOffsetX=rWidth;
            }
            if (Ruler == null || Ruler.Width != (invXPixScale + gdiOffsetX + gdiRightOffsetX) || Ruler.Height != rWidth || lastXmin != gXmin || lastXmax != gXmax || lastBackground != rulerBackground || lastTick != rulerTick)
            {
                lastXmin = gXmin;
                lastXmax = gXmax;
                lastBackground = rulerBackground;
                lastTick = rulerTick;
                if (Ruler != null)
                {
                    Ruler.Dispose();
                }
                Ruler = new Bitmap((int) (invXPixScale+gdiOffsetX+gdiRightOffsetX), rWidth);
                Graphics offscreenGraphics1 = Graphics.FromImage(Ruler);
                offscreenGraphics1.FillRectangle(rulerBackground.Brush, gdiOffsetX, 0, (float)invXPixScale, rWidth);

                //get lower tick decade
                double tickValue = 0.1f;
                // The target step is a tenth of the span; it is then rounded up to a step from the
                // 1, 2.5, 5 sequence.
                double tDvltick=invXScale*tickValue;
                double tick=1.0;
                if (tDvltick != 0.0)
                {
                    double roundedDecade;
                    if (tDvltick < 1)
                    {
                        int test = 0;
                        float ratio = 2f;
                        // Divides by 2, 2, then 2.5, giving 1, 0.5, 0.25, 0.1, 0.05, and stops at
                        // the first step above the target. Example: span 3 gives target 0.3, and
                        // the loop ends at 0.5.
                        while (!(tDvltick >= tick / ratio && tDvltick < tick))
                        {
                            tick /= ratio;
                            test = (test + 1) % 3;
                            ratio = test == 2 ? 2.5f : 2f;
                        }

                        tDvltick = tick;
                    }
                    else
                    {
                        int test = 0;
                        float ratio = 2.5f;
                        // Multiplies through 1, 2.5, 5, 10, 25, 50 and stops at the first step not
                        // below the target. Example: span 30 gives target 3, and the loop ends at
                        // 5.
                        while (!(tDvltick < tick * ratio && tDvltick <= tick))
                        {
                            tick *= ratio;
                            test = (test + 1) % 3;
                            ratio = test == 0 ? 2.5f : 2f;
                        }

                        tDvltick = tick;
                    }

                    //location of the smallest tickmark on the screen
                    double tDvlmsbx=0.0;
                    roundedDecade=tDvltick/10.0;
                    // Rounds the range outward to multiples of the step, so labels begin at or
                    // left of the left edge and run past the right edge.
                    tDvlmsbx=tDvltick*Math.Floor(gXmin/tDvltick);
                    double gdimaxX=tDvltick*Math.Ceiling(gXmax/tDvltick);

                    double gdivaluex=tDvlmsbx;
                    SizeF strsize=offscreenGraphics1.MeasureString(gdivaluex.ToString(CultureInfo.InvariantCulture),rulerTickFont);
                    diffw=strsize.Width;
                    // This pass only measures the labels to find the widest, so one scratch bitmap
                    // can hold any of them.
                    while (gdivaluex < gdimaxX)
                    {
                        strsize=offscreenGraphics1.MeasureString(gdivaluex.ToString(CultureInfo.InvariantCulture),rulerTickFont);
                        if (strsize.Width > diffw)
                            diffw = strsize.Width;
                        gdivaluex = gdivaluex + tDvltick;
                        // Adding fractional steps leaves tiny residues near zero; snapping them
                        // makes the label print as 0 rather than in exponent form.
                        if (Math.Abs(gdivaluex) < 0.00000001f)
                            gdivaluex = 0;
                    }
                    // The height comes from the last measured label.
                    Bitmap bmp3 = new Bitmap((int) diffw, (int) strsize.Height);
                    Graphics offscreenGraphics2 = Graphics.FromImage(bmp3);
                    gdivaluex = tDvlmsbx;
                    //draw ruler plus values
                    while (gdivaluex < gdimaxX) 
                    {
                        int rlpos=(int)((gdivaluex - gXmin) * invXPixScale / invXScale) + 1;
                        // Clearing to the background colour wipes the previous label before the
                        // next one is drawn.
                        offscreenGraphics2.Clear(rulerBackground.Color);
                        SizeF sz=offscreenGraphics1.MeasureString(gdivaluex.ToString(CultureInfo.InvariantCulture),rulerTickFont);
                        float diffw2=(diffw-sz.Width)/2;
                        offscreenGraphics2.DrawString(gdivaluex.ToString(CultureInfo.InvariantCulture), rulerTickFont, rulerTick.Brush, diffw2, 0);
                        // The label bitmap is centred on the tick column, offset past the left
                        // strip.
                        offscreenGraphics1.DrawImage(bmp3, rlpos-(int)(diffw/2.0)+gdiOffsetX, -2f);
                        gdivaluex = gdivaluex + tDvltick;
                        if (Math.Abs(gdivaluex) < 0.00000001f)
                            gdivaluex = 0;
                    }
                    offscreenGraphics2.Dispose();
                    bmp3.Dispose();
                    // Ticks start one step left of the first label, so a partly visible interval
                    // at the left edge still gets its line, which runs from half the ruler height
                    // to the bottom.
                    gdivaluex = tDvlmsbx - tDvltick;
                    //draw slightly higher tics
                    while (gdivaluex < gdimaxX) 
                    {
                        //draw ruler lines
                        int rlpos=(int) Math.Round((gdivaluex - gXmin) * invXPixScale / invXScale) - 1;
                        offscreenGraphics1.DrawLine(rulerTick,rlpos+gdiOffsetX,ht1,rlpos+gdiOffsetX,rWidth);
                        gdivaluex = gdivaluex + tDvltick;
                    }
                }
            }
            gdiGraphics.DrawImageUnscaled(Ruler, 0, 0);
            // The position marker is drawn on each call, over the cached image.
            int markpos=(int) Math.Round((lastMouseX - gXmin) * invXPixScale / invXScale);
            gdiGraphics.DrawLine(mousePosPen,markpos+gdiOffsetX,0,markpos+gdiOffsetX,rWidth);
        }

        public override void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            lastMouseX=mouseEventArgs.X;
            // Only the position is stored; the marker moves when Draw next runs.
            rManager.SetRedrawInvalid(true);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The flag makes repeated calls harmless, and the cached bitmap is released only when
        /// disposing is true.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing && Ruler != null)
                    Ruler.Dispose();
            }
            this.disposed = true;
        }
    }
}
