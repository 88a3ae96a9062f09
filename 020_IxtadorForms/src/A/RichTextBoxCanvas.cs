using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Ixtador.Forms.Editors;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;

namespace A
{
    /// <summary>
    /// The drawing surface of the rich text box. ViewLeft and ViewTop are the view's left and top edges in view
    /// units (y grows upwards), ZoomFactor is the zoom factor, UnitScale the unit scale factor set by the owner.
    /// A paint draws into a back buffer between BeginFrame (clear) and EndFrame (done), then shows it.
    /// </summary>
    internal sealed class RichTextBoxCanvas : Control, ITextEditorGraphics
    {
        private const float PixelsPerUnit = 96f;

        private Bitmap frame;

        private Graphics frameGraphics;

        private float lineWidth = 1f;

        private bool guides;

        private bool selection;

        public RichTextBoxCanvas()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        internal float ViewLeft { get; set; }

        internal float ViewTop { get; set; }

        internal float ZoomFactor { get; set; } = 1f;

        internal float UnitScale { get; set; }

        internal void SetView(float zoomFactor, float left, float top)
        {
            ZoomFactor = zoomFactor;
            ViewLeft = left;
            ViewTop = top;
            Invalidate();
        }

        internal float ToUnits(int pixels)
        {
            return pixels / (PixelsPerUnit * ZoomFactor);
        }

        internal float ToPixels(float units)
        {
            return units * PixelsPerUnit * ZoomFactor;
        }

        internal void BeginFrame(Color background)
        {
            EndFrame();
            frame?.Dispose();
            frame = new Bitmap(Math.Max(1, ClientSize.Width), Math.Max(1, ClientSize.Height));
            frameGraphics = Graphics.FromImage(frame);
            frameGraphics.Clear(background);
        }

        internal void EndFrame()
        {
            frameGraphics?.Dispose();
            frameGraphics = null;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (frame != null)
            {
                e.Graphics.DrawImageUnscaled(frame, 0, 0);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                EndFrame();
                frame?.Dispose();
            }
            base.Dispose(disposing);
        }

        private PointF ToScreen(float x, float y)
        {
            return new PointF(ToPixels(x - ViewLeft), ToPixels(ViewTop - y));
        }

        private static Color ToColor(int color)
        {
            return Color.FromArgb(255, Color.FromArgb(color));
        }

        void ITextEditorGraphics.BeginGuides() { guides = true; }

        void ITextEditorGraphics.EndGuides() { guides = false; }

        void ITextEditorGraphics.BeginSelection() { selection = true; }

        void ITextEditorGraphics.EndSelection() { selection = false; }

        void ITextEditorGraphics.SetLineWidth(int width) { lineWidth = width; }

        void ITextEditorGraphics.DrawLine(int color, float x1, float y1, float x2, float y2)
        {
            if (frameGraphics == null)
            {
                return;
            }
            using (Pen pen = new Pen(ToColor(color), lineWidth))
            {
                if (guides)
                {
                    pen.DashStyle = DashStyle.Dash;
                }
                frameGraphics.DrawLine(pen, ToScreen(x1, y1), ToScreen(x2, y2));
            }
        }

        /// <summary>
        /// Selections are drawn see-through so the glyphs under them stay readable.
        /// </summary>
        void ITextEditorGraphics.FillRectangle(int color, float x1, float y1, float x2, float y2)
        {
            if (frameGraphics == null)
            {
                return;
            }
            PointF a = ToScreen(x1, y1);
            PointF b = ToScreen(x2, y2);
            using (Brush brush = new SolidBrush(Color.FromArgb(selection ? 96 : 255, ToColor(color))))
            {
                frameGraphics.FillRectangle(brush, Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Abs(b.X - a.X), Math.Abs(b.Y - a.Y));
            }
        }

        void ITextEditorGraphics.DrawGlyphs(int color, int[] glyphs, float scale)
        {
            if (frameGraphics == null || glyphs == null)
            {
                return;
            }
            ITextEditorGraphics self = this;
            float x = 0f;
            float y = 0f;
            for (int i = 0; i + 2 < glyphs.Length; i += 4)
            {
                switch (glyphs[i])
                {
                    case 40:
                        x += glyphs[i + 1];
                        y += glyphs[i + 2];
                        break;
                    case 41:
                        float oldX = x;
                        float oldY = y;
                        x += glyphs[i + 1];
                        y += glyphs[i + 2];
                        self.DrawLine(color, oldX / scale, oldY / scale, x / scale, y / scale);
                        break;
                    case 466:
                        x += glyphs[i + 1];
                        y += glyphs[i + 2];
                        self.DrawLine(color, x / scale, y / scale, x / scale, y / scale);
                        break;
                    case 42:
                        // An arc record holds the relative end and the relative centre.
                        IxtadorEllipticalArc arc = LogoUtil.ArcFromCbn(x, y, glyphs[i + 1], glyphs[i + 2], glyphs[i + 3], glyphs[i + 4]);
                        x += glyphs[i + 1];
                        y += glyphs[i + 2];
                        const int steps = 30;
                        for (int j = 0; arc != null && j < steps; j++)
                        {
                            float a0 = arc.StartAngle + arc.SweepAngle / steps * j;
                            float a1 = arc.StartAngle + arc.SweepAngle / steps * (j + 1);
                            self.DrawLine(color, (arc.Center.X + arc.MajorLength * (float)Math.Cos(a0)) / scale, (arc.Center.Y + arc.MajorLength * (float)Math.Sin(a0)) / scale,
                                (arc.Center.X + arc.MajorLength * (float)Math.Cos(a1)) / scale, (arc.Center.Y + arc.MajorLength * (float)Math.Sin(a1)) / scale);
                        }
                        i += 2;
                        break;
                }
            }
        }
    }
}
