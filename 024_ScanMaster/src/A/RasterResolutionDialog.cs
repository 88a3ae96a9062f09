namespace A
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// The resolution dialog of the convert-to-raster action (RasterImageAction): the resolution
    /// (A, in dots per inch, between the limits it is given), whether the image goes to a new
    /// document (B), whether the converted shapes are kept (C), whether closed outlines are
    /// filled (D) and the outline width in pixels (E).
    /// </summary>
    internal class RasterResolutionDialog : Form
    {
        private readonly NumericUpDown resolution = new NumericUpDown { DecimalPlaces = 0, Dock = DockStyle.Top };
        private readonly CheckBox newDocument = new CheckBox { Text = "New document", Dock = DockStyle.Top };
        private readonly CheckBox keepShapes = new CheckBox { Text = "Keep the shapes", Dock = DockStyle.Top };
        private readonly CheckBox fill = new CheckBox { Text = "Fill closed shapes", Checked = true, Dock = DockStyle.Top };
        private readonly NumericUpDown lineWidth = new NumericUpDown { Minimum = 1, Maximum = 20, Value = 1, Dock = DockStyle.Top };

        public RasterResolutionDialog(float minimumResolution, float maximumResolution)
        {
            Text = "Resolution (dpi)";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            resolution.Minimum = (decimal)minimumResolution;
            resolution.Maximum = (decimal)Math.Max(minimumResolution, maximumResolution);
            resolution.Value = resolution.Minimum;
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            Controls.AddRange(new Control[] { lineWidth, fill, keepShapes, newDocument, resolution, cancel, ok });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public float Resolution
        {
            get { return (float)resolution.Value; }
        }

        public bool NewDocument
        {
            get { return newDocument.Checked; }
        }

        public bool KeepShapes
        {
            get { return keepShapes.Checked; }
        }

        public bool FillClosedShapes
        {
            get { return fill.Checked; }
        }

        public int LineWidth
        {
            get { return (int)lineWidth.Value; }
        }
    }
}
