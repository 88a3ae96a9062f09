/*
 * Edits one number in a text box. The Value setter shows the number rounded to four decimals. On
 * Leave or a Return key-up, the text is parsed with invariant culture, stored on success, and
 * ValueEntered is raised unless SuppressEvents is set.
 */
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;

namespace RALVELIO
{
    public partial class DoubleValueSelector : UserControl
    {
        double doubleValue = 0;
        public double Value
        {
            get { return doubleValue; }
            set
            {
                doubleValue = value;
                // Only the text is rounded, and a later Leave reparses it, so 0.123456 is stored
                // as 0.1235.
                txtValue.Text = Math.Round(doubleValue, 4).ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        public bool SuppressEvents { get; set; }

        public event EventHandler ValueEntered;

        public DoubleValueSelector()
        {
            InitializeComponent();
            Value = 0;
            SuppressEvents = false;
        }

        /// <summary>
        /// Empty or unparsable text returns false and keeps the previous value, so no event
        /// follows. "1e3" parses as 1000 because NumberStyles.Float allows exponents.
        /// </summary>
        private bool TryParseText()
        {
            double parsed;
            if (!double.TryParse(txtValue.Text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out parsed))
                return false;
            doubleValue = parsed;
            return true;
        }

        private void txtValue_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return && !SuppressEvents)
            {
                if (TryParseText() && ValueEntered != null)
                {
                    ValueEntered(this, EventArgs.Empty);
                }
            }
        }

        private void txtValue_Leave(object sender, EventArgs e)
        {
            if (!SuppressEvents)
                if (TryParseText() && ValueEntered != null)
                {
                    ValueEntered(this, EventArgs.Empty);
                }
        }
    }
}
