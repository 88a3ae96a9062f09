using System;
using System.Drawing;
using System.Windows.Forms;

namespace RALVELIO
{
    /// <summary>
    /// A dial over the 3D view for picking a rotation angle in degrees, counter-clockwise from
    /// the right-hand direction. Dragging on it sets the angle and raises AngleChanged; releasing
    /// the mouse or Enter raises AngleChangeCompleted; Escape raises OperationCanceled.
    /// </summary>
    public class AngleSelector : UserControl
    {
        private double angle;
        private bool dragging;

        public event EventHandler AngleChanged;
        public event EventHandler AngleChangeCompleted;
        public event EventHandler OperationCanceled;

        public AngleSelector()
        {
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.DoubleBuffered = true;
            this.Size = new Size(120, 120);
        }

        /// <summary>
        /// Setting the angle only redraws the dial; it raises no event.
        /// </summary>
        public double Angle
        {
            get { return angle; }
            set
            {
                angle = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle dial = new Rectangle(2, 2, Width - 5, Height - 5);
            PointF centre = new PointF(dial.X + dial.Width / 2f, dial.Y + dial.Height / 2f);
            double radians = angle * Math.PI / 180.0;
            e.Graphics.DrawEllipse(Pens.Black, dial);
            e.Graphics.DrawLine(Pens.Red, centre, new PointF(centre.X + (float)(Math.Cos(radians) * dial.Width / 2), centre.Y - (float)(Math.Sin(radians) * dial.Height / 2)));
            string text = Math.Round(angle, 1).ToString(System.Globalization.CultureInfo.InvariantCulture) + "°";
            e.Graphics.DrawString(text, Font, Brushes.Black, centre.X + 4, centre.Y + 4);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            if (e.Button == MouseButtons.Left)
            {
                dragging = true;
                SetAngleFromPoint(e.Location);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragging)
                SetAngleFromPoint(e.Location);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (dragging)
            {
                dragging = false;
                AngleChangeCompleted?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if (e.KeyCode == Keys.Return)
                AngleChangeCompleted?.Invoke(this, EventArgs.Empty);
            else if (e.KeyCode == Keys.Escape)
                OperationCanceled?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The angle of the point about the dial's centre, from 0 up to 360 degrees.
        /// </summary>
        private void SetAngleFromPoint(Point point)
        {
            double degrees = Math.Atan2((Height / 2.0) - point.Y, point.X - (Width / 2.0)) * 180.0 / Math.PI;
            Angle = degrees < 0 ? degrees + 360 : degrees;
            AngleChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
