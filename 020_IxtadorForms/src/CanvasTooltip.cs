/*
 * Draws a text tooltip for the canvas as a cached bitmap with a rounded, gradient-filled
 * background, and hands it to an IShapeDraw at a given point. Font, colours and the enable switch
 * come from the receiver's CanvasTooltipInfo, so Initialize must run before Show or Draw. Changing
 * the text or raising CanvasTooltipInfoChanged only sets a redraw flag. The bitmap is rebuilt
 * lazily on the next Show, and Dispose releases it. Text/Tooltip and Draw/Show are alias pairs.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Linq;

using Ixtador.Forms;
using Ixtador.Forms.Cad;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;

namespace Ixtador.Forms
{
    /// <summary>
    /// Ixtador canvas的tooltip.
    /// </summary>
    public class CanvasTooltip : IDisposable
    {
        /// <summary>
        /// Tooltip指向的ActionReceiver.
        /// </summary>
        private IActionReceiver _ActionReceiver;

        /// <summary>
        /// 显示或者隐藏.
        /// </summary>
        private bool _IsVisible;

        /// <summary>
        /// 显示或者隐藏.
        /// </summary>
        public bool Visible { get { return _IsVisible; } set { _IsVisible = value; } }

        /// <summary>
        /// 显示的文本.
        /// </summary>
        private string _Text;

        /// <summary>
        /// tooltip储存的文本.
        /// </summary>
        public string Tooltip
        {
            get { return _Text; }
            set
            {
                // Comparing first means that assigning the same string does not force the bitmap
                // to be rebuilt.
                if (_Text != value)
                {
                    _Text = value;
                    _NeedRedraw = true;
                }
            }
        }

        /// <summary>
        /// The name the actions use for Tooltip.
        /// </summary>
        public string Text { get { return Tooltip; } set { Tooltip = value; } }

        /// <summary>
        /// 需要重绘.
        /// </summary>
        private bool _NeedRedraw;

        /// <summary>
        /// 显示的Tooltip.
        /// </summary>
        private Bitmap _DrawnTip;

        /// <summary>
        /// 从矩形和圆角半径，计算出GraphicsPath对象.
        /// </summary>
        /// <param name="rect">矩形.</param>
        /// <param name="radius">半径.</param>
        /// <returns>GraphicsPath对象.</returns>
        private static GraphicsPath GetRoundedRectPath(RectangleF rect, float radius)
        {
            float x = rect.Location.X;
            float y = rect.Location.Y;
            // The right edge is placed at Width minus radius, not at Width. Example: a 100×20
            // rectangle with radius 2 gives a top line from x 2 to 94, a top-right arc in the box
            // 94..98, a right edge at x 98 and a bottom edge at y 20, so the figure spans x 0..98
            // and y 0..20.
            float width = rect.Width - radius;
            float height = rect.Height;
            GraphicsPath ret = new GraphicsPath();
            // Segments run clockwise from the top edge, with a quarter-circle arc of the given
            // radius at each corner.
            ret.StartFigure();
            ret.AddLine(x + radius, y, x + width - radius * 2.0f, y);
            ret.AddArc(x + width - radius * 2.0f, y, radius * 2.0f, radius * 2.0f, 270.0f, 90.0f);
            ret.AddLine(x + width, y + radius, x + width, y + height - radius * 2.0f);
            ret.AddArc(x + width - radius * 2.0f, y + height - radius * 2.0f, radius * 2.0f, radius * 2.0f, 0.0f, 90.0f);
            ret.AddLine(x + width - radius * 2.0f, y + height, x + radius, y + height);
            ret.AddArc(x, y + height - radius * 2.0f, radius * 2.0f, radius * 2.0f, 90.0f, 90.0f);
            ret.AddLine(x, y + height - radius * 2.0f, x, y + radius);
            ret.AddArc(x, y, radius * 2.0f, radius * 2.0f, 180.0f, 90.0f);
            ret.CloseFigure();
            return ret;
        }

        /// <summary>
        /// 根据字体，显示文字等来绘图.
        /// </summary>
        private void DrawBitmap()
        {
            // 未启用tooltip，或者不需要更新的时候，就不必绘图.
            if (!_ActionReceiver.Environment.CanvasTooltipInfo.TooltipsEnabled || !_NeedRedraw) return;

            // Empty text leaves no bitmap at all, so Show draws nothing until the text is set
            // again.
            if (string.IsNullOrEmpty(_Text))
            {
                // 文本为空的情况下，直接把所有东西释放掉.
                if (_DrawnTip != null)
                {
                    _DrawnTip.Dispose();
                }
                _DrawnTip = null;
                _NeedRedraw = false;
                return;
            }

            // 取得字体，前景色，背景色缓存起来.
            Font drawFont = _ActionReceiver.Environment.CanvasTooltipInfo.TooltipFont;
            // backColor holds the outer background colour and foreColor the centre background
            // colour; neither is the text colour, which is read separately below.
            Color backColor = Color.FromArgb(_ActionReceiver.Environment.CanvasTooltipInfo.BackgroundOuterColor);
            Color foreColor = Color.FromArgb(_ActionReceiver.Environment.CanvasTooltipInfo.BackgroundCenterColor);

            // 需要计算文字的大小，但是最大的宽度为400(随意).
            Bitmap testBitmap = new Bitmap(1, 1, PixelFormat.Format32bppArgb);
            // A throwaway 1×1 bitmap supplies a Graphics for measuring before the real size is
            // known.
            Graphics testGraphics = Graphics.FromImage(testBitmap);
            StringFormat drawFormat = new StringFormat();
            drawFormat.Alignment = StringAlignment.Center;
            drawFormat.LineAlignment = StringAlignment.Center;
            // The 400 layout width makes long text wrap onto more lines, growing in height instead
            // of width.
            SizeF strSize = testGraphics.MeasureString(_Text, drawFont, 400, drawFormat);
            testGraphics.Dispose();
            testBitmap.Dispose();
            // The old bitmap is freed only here, after measuring, since the new bitmap's size
            // depends on the measurement.
            if (_DrawnTip != null)
            {
                _DrawnTip.Dispose();
            }
            // Ceiling rounds fractional sizes up so no text is cut off; for example, 57.3×15.1
            // becomes a 58×16 bitmap.
            _DrawnTip = new Bitmap((int)Math.Ceiling(strSize.Width), (int)Math.Ceiling(strSize.Height), PixelFormat.Format32bppArgb);
            testGraphics = Graphics.FromImage(_DrawnTip);


            // 使用圆角矩形作为画布的范围.
            testGraphics.Clear(Color.Transparent);

            testGraphics.SmoothingMode = SmoothingMode.AntiAlias;
            testGraphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
            testGraphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;


            // 用圆角矩形作为区域后，我们可以正常的绘制形状.
            RectangleF imageSize = new RectangleF(0, 0, _DrawnTip.Width, _DrawnTip.Height);

            // 背景使用路径渐变画刷，渐变的中心点位于图片的中央.
            PointF[] boundPoints =
            {
                new PointF(imageSize.X, imageSize.Y),
                new PointF(imageSize.X + imageSize.Width, imageSize.Y),
                new PointF(imageSize.X + imageSize.Width, imageSize.Y + imageSize.Height / 2),
                new PointF(imageSize.X + imageSize.Width, imageSize.Y + imageSize.Height),
                new PointF(imageSize.X, imageSize.Y + imageSize.Height),
                new PointF(imageSize.X, imageSize.Y + imageSize.Height / 2),
            };
            // Colours pair index-for-index with boundPoints. The four corners get the outer colour
            // and the two side midpoints get the centre colour, so the fill fades from the corners
            // toward the middle row.
            Color[] surroundColors =
            {backColor,backColor,foreColor,backColor,backColor,foreColor,};
            PathGradientBrush backgroundBrush = new PathGradientBrush(boundPoints);
            backgroundBrush.SurroundColors = surroundColors;
            backgroundBrush.CenterColor = foreColor;
            backgroundBrush.CenterPoint = new PointF(imageSize.X + imageSize.Width / 2, imageSize.Y + imageSize.Height / 2);

            // The path is built from the full bitmap rectangle with radius 2, so its right edge
            // sits 2 pixels inside the bitmap (see GetRoundedRectPath).
            testGraphics.FillPath(backgroundBrush, GetRoundedRectPath(imageSize, 2));
            Brush textColor = new SolidBrush(Color.FromArgb(_ActionReceiver.Environment.CanvasTooltipInfo.TooltipTextColor));

            // The text uses the same centred StringFormat it was measured with, laid out in the
            // full image rectangle.
            testGraphics.DrawString(_Text, drawFont, textColor, imageSize, drawFormat);
            textColor.Dispose();
            backgroundBrush.Dispose();
            testGraphics.Dispose();

            // Clearing the flag last lets later Show calls reuse _DrawnTip until the text or
            // settings change.
            _NeedRedraw = false;
        }

        /// <summary>
        /// 建造函数.
        /// </summary>
        public CanvasTooltip()
        {
            this._Text = string.Empty;
            this._NeedRedraw = true;
            this._IsVisible = true;
        }

        /// <summary>
        /// tooltip的初始化函数.
        /// </summary>
        /// <param name="actReceiver">arguments Action receiver, from which we can get renderer.</param>
        public void Initialize(IActionReceiver actReceiver)
        {
            // The stored receiver is dereferenced by both DrawBitmap and Show. Each Initialize
            // call adds another CanvasTooltipInfoChanged subscription.
            _ActionReceiver = actReceiver;

            actReceiver.Environment.CanvasTooltipInfo.CanvasTooltipInfoChanged += OnGetChanged;
        }

        /// <summary>
        /// tooltip的初始化函数.
        /// </summary>
        /// <param name="actReceiver">arguments Action receiver, from which we can get renderer.</param>
        /// <param name="tooltip">需要维护的文本.</param>
        public void Initialize(IActionReceiver actReceiver, string tooltip)
        {
            _ActionReceiver = actReceiver;

            actReceiver.Environment.CanvasTooltipInfo.CanvasTooltipInfoChanged += OnGetChanged;

            // This assigns the field directly and bypasses the Tooltip setter, so _NeedRedraw is
            // not set here; the constructor's initial true still triggers the first drawing.
            this._Text = tooltip;
        }

        /// <summary>
        /// 字体和颜色发生变化.
        /// </summary>
        /// <param name="sender">sender.</param>
        /// <param name="e">evnetargs.</param>
        void OnGetChanged(object sender, EventArgs e)
        {
            // This only marks the cache stale; font and colours are read again when DrawBitmap
            // next runs.
            _NeedRedraw = true;
        }

        /// <summary>
        /// 显示tooltip.
        /// </summary>
        /// <param name="graphics">绘图接口.</param>
        /// <param name="x">横坐标.</param>
        /// <param name="y">纵坐标.</param>
        public void Show(IShapeDraw graphics, float x, float y)
        {
            // 当是可见的时候，才会根据文字内容来绘图.
            if (_ActionReceiver.Environment.CanvasTooltipInfo.TooltipsEnabled && Visible)
            {
                // DrawBitmap returns at once when nothing changed, so repeated Show calls only
                // draw the cached image.
                DrawBitmap();
                if (_DrawnTip != null)
                {
                    graphics.DrawImage(_DrawnTip, x, y);
                }
            }
        }

        /// <summary>
        /// 显示tooltip.
        /// </summary>
        /// <param name="graphics">绘图接口.</param>
        /// <param name="position">显示的位置.</param>
        internal void Show(IShapeDraw graphics, IxtadorPoint position)
        {
#pragma warning disable CS0612 // 类型或成员已过时
            Show(graphics, position.X, position.Y);
#pragma warning restore CS0612 // 类型或成员已过时
        }

        /// <summary>
        /// The name the actions use for Show.
        /// </summary>
        public void Draw(IShapeDraw graphics, float x, float y) { Show(graphics, x, y); }

        internal void Draw(IShapeDraw graphics, IxtadorPoint position) { Show(graphics, position); }

        /// <summary>
        /// 析构，实现IDisposable接口，实现资源的释放.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 缓存是否已经释放.
        /// </summary>
        private bool bIsDisposed;

        /// <summary>
        /// 析构，实现IDisposable接口，实现资源的释放.
        /// </summary>
        /// <param name="disposing">是否析构.</param>
        private void Dispose(bool disposing)
        {
            // The guard keeps a second Dispose from releasing the bitmap again; with disposing
            // false, nothing is freed.
            if (!this.bIsDisposed)
            {
                // 释放显示的文字.
                if (disposing && _DrawnTip != null)
                    _DrawnTip.Dispose();
            }

            this.bIsDisposed = true;
        }

    }
}
