/*
 * Edits a three-component point through three text boxes. The X, Y and Z setters store the value
 * and show it rounded to four decimals without raising events. When a box loses focus or Return is
 * released, its text is parsed with invariant culture, and on success the backing field is updated
 * and that axis's changed event is raised.
 */
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;

namespace RALVELIO
{
    public partial class CoordinateSelector : UserControl
    {
        double x = 0;
        public double X
        {
            get { return x; }
            set
            {
                x = value;
                // Only the text is rounded. For example, 1.234567 shows as 1.2346 while X still
                // returns 1.234567, until a later Leave or Return reparses the shown text and
                // stores 1.2346.
                txtX.Text = Math.Round(x, 4).ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        double y = 0;
        public double Y
        {
            get { return y; }
            set
            {
                y = value;
                txtY.Text = Math.Round(y, 4).ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        double z = 0;
        public double Z
        {
            get { return z; }
            set
            {
                z = value;
                txtZ.Text = Math.Round(z, 4).ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// When true, Leave and Return neither parse the boxes nor raise events, so text typed
        /// meanwhile is not stored. The property setters are unaffected.
        /// </summary>
        public bool SuppressEvents { get; set; }

        public event EventHandler XCoordinateChanged;
        public event EventHandler YCoordinateChanged;
        public event EventHandler ZCoordinateChanged;

        public CoordinateSelector()
        {
            InitializeComponent();
            X = 0;
            Y = 0;
            Z = 0;
            SuppressEvents = false;
        }

        /// <summary>
        /// Writes into value only on success, so empty or bad text keeps the old coordinate and
        /// returns false, which also blocks the event. The ref lets this one helper update any of
        /// the three fields.
        /// </summary>
        private static bool TryParseText(Control box, ref double value)
        {
            double parsed;
            if (!double.TryParse(box.Text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out parsed))
                return false;
            value = parsed;
            return true;
        }

        private void txtX_Leave(object sender, EventArgs e)
        {
            // The event is raised on every Leave whose text parses, even if the number did not
            // change.
            if(!SuppressEvents)
            if (TryParseText(txtX, ref x) && XCoordinateChanged != null)
            {
                XCoordinateChanged(this, EventArgs.Empty);
            }
        }

        private void txtY_Leave(object sender, EventArgs e)
        {
            if(!SuppressEvents)
            if (TryParseText(txtY, ref y) && YCoordinateChanged != null)
            {
                YCoordinateChanged(this, EventArgs.Empty);
            }
        }

        private void txtZ_Leave(object sender, EventArgs e)
        {
            if(!SuppressEvents)
            if (TryParseText(txtZ, ref z) && ZCoordinateChanged != null)
            {
                ZCoordinateChanged(this, EventArgs.Empty);
            }
        }

        private void txtX_KeyUp(object sender, KeyEventArgs e)
        {
            // Combined with the Leave handler, pressing Return and then tabbing out raises the
            // event twice.
            if (e.KeyCode == Keys.Return && !SuppressEvents)
            {
                if (TryParseText(txtX, ref x) && XCoordinateChanged != null)
                {
                    XCoordinateChanged(this, EventArgs.Empty);
                }
            }
        }

        private void txtY_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return && !SuppressEvents)
            {
                if (TryParseText(txtY, ref y) && YCoordinateChanged != null)
                {
                    YCoordinateChanged(this, EventArgs.Empty);
                }
            }
        }

        private void txtZ_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return && !SuppressEvents)
            {
                if (TryParseText(txtZ, ref z) && ZCoordinateChanged != null)
                {
                    ZCoordinateChanged(this, EventArgs.Empty);
                }
            }
        }
    }
}
