using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace Ixtador.Forms
{
    /// <summary>
    /// Represents a color picker control. Color values can be selected with a sample panel / color dialog
    /// or a numeric field for the transparency value.
    /// </summary>
    [ToolboxItem(false)]
    public class ColorPicker : UserControl
    {
        #region Events

        #region ColorChanged
        /// <summary>
        /// Represents the method that handles the ColorChanged event of the ColorPicker control.
        /// </summary>
        public event EventHandler ColorChanged;
        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ColorPicker class.
        /// </summary>
        public ColorPicker()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        #region OnPanelColorOnMouseClick
        private void OnPanelColorOnMouseClick(Object sender, MouseEventArgs e)
        {
            ColorDialog colorDialog = new ColorDialog();

            colorDialog.FullOpen = true;
            colorDialog.AnyColor = true;
            colorDialog.Color = System.Drawing.Color.FromArgb(_color);

            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                // Keep the alpha byte already held in _color and take only the RGB bytes from the
                // dialog. For example, _color 0x80FF0000 with green 0xFF00FF00 picked gives
                // 0x8000FF00.
                _color = colorDialog.Color.ToArgb() & 0xffffff | ~0xffffff & _color;
                // The swatch shows the dialog color, so any transparency lives only in _color and
                // the numeric field.
                panelColor_.BackColor = colorDialog.Color;

                if (ColorChanged != null)
                    ColorChanged(this, EventArgs.Empty);
            }
        }
        #endregion

        #region OnNumericColorUpDownValueChanged
        private void OnNumericColorUpDownValueChanged(Object sender, EventArgs e)
        {
            // Replace only the alpha byte with the numeric value (0 to 255). Alpha values of 128
            // or more set the sign bit, so _color is then negative.
            _color = _color & 0xffffff | ((Int32)numericColorUpDown_.Value & 0xff) << 24;

            if (ColorChanged != null)
                ColorChanged(this, EventArgs.Empty);
        }
        #endregion

        #region OnColorPickerControlVisibleChanged
        private void OnColorPickerControlVisibleChanged(Object sender, EventArgs e)
        {
            Size size = new Size();

            // These widths add up to 68, the designer width, when the field is shown, and 24 when
            // only the swatch is shown.
            if (_showTransparencyControl)
                size.Width += 22 + 22 + 1 + 2 + 2 + 19; // (Panel width + Numeric Field width + Border + Margin + Padding) + Numeric Spin Button Width
            else
                size.Width += 22 + 2; // Panel width + Margin

            size.Height += 20; // 16 + 2 + 2 Panel height + Panel Bottom + Margin + Padding

            this.Size = size;
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Releases the unmanaged and optionally the managed resources used by the ColorPicker.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                if (_components != null)
                    _components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion

        #region InitializeComponent
        private void InitializeComponent()
        {
            panelColor_ = new System.Windows.Forms.Panel();
            numericColorUpDown_ = new System.Windows.Forms.NumericUpDown();
            tableLayoutPanel_ = new System.Windows.Forms.FlowLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(numericColorUpDown_)).BeginInit();
            tableLayoutPanel_.SuspendLayout();
            SuspendLayout();

            // panelColor_
            panelColor_.BackColor = System.Drawing.Color.White;
            panelColor_.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            panelColor_.Location = new System.Drawing.Point(1, 1);
            panelColor_.Margin = new Padding(1, 1, 1, 1);
            panelColor_.MaximumSize = new System.Drawing.Size(22, 16);
            panelColor_.MinimumSize = new System.Drawing.Size(22, 16);
            panelColor_.Name = "panelColor_";
            panelColor_.Size = new System.Drawing.Size(22, 16);
            panelColor_.TabIndex = 0;
            panelColor_.MouseClick += new System.Windows.Forms.MouseEventHandler(OnPanelColorOnMouseClick);

            // numericColorUpDown_
            numericColorUpDown_.Location = new System.Drawing.Point(25, 0);
            numericColorUpDown_.Margin = new Padding(1, 0, 0, 0);
            numericColorUpDown_.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            numericColorUpDown_.Name = "numericColorUpDown_";
            numericColorUpDown_.Size = new System.Drawing.Size(41, 20);
            numericColorUpDown_.TabIndex = 1;
            numericColorUpDown_.Value = new decimal(new int[] { 255, 0, 0, 0 });
            numericColorUpDown_.ValueChanged += new System.EventHandler(OnNumericColorUpDownValueChanged);

            // tableLayoutPanel_
            tableLayoutPanel_.Controls.Add(panelColor_);
            tableLayoutPanel_.Controls.Add(numericColorUpDown_);
            tableLayoutPanel_.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel_.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel_.Margin = new Padding(0);
            tableLayoutPanel_.Name = "tableLayoutPanel_";
            tableLayoutPanel_.Size = new System.Drawing.Size(68, 28);
            tableLayoutPanel_.TabIndex = 2;
            tableLayoutPanel_.WrapContents = false;
                       
            // ColorPicker
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(tableLayoutPanel_);
            Name = "ColorPicker";
            Size = new System.Drawing.Size(68, 28);
            VisibleChanged += new System.EventHandler(OnColorPickerControlVisibleChanged);

            ((System.ComponentModel.ISupportInitialize)(numericColorUpDown_)).EndInit();
            tableLayoutPanel_.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion

        #endregion

        #region Accessors

        #region Color
        /// <summary>
        /// Gets or sets the the color selected (32-Bit Integer representing color value) by the ColorPicker control.
        /// </summary>
        /// <returns>
        /// A 32-Bit Integer value representing color. E.g. 0xFF00FF00
        /// </returns>
        public Int32 Color
        {
            get { return _color; }
            set
            {
                _color = value;
                panelColor_.BackColor = System.Drawing.Color.FromArgb(_color);
                // The mask is a long, so the shift yields 0 to 255 rather than a negative value,
                // and this stays inside the numeric range. Setting Value raises ValueChanged,
                // which writes the same alpha back into _color.
                numericColorUpDown_.Value = ((_color & 0xff000000L) >> 24);
            }
        }
        #endregion

        #region ShowTransparencyControl
        /// <summary>
        /// Gets or sets a value, that indicates whether Transparency numeric control must be displayed or not.
        /// </summary>
        /// <returns>
        /// true if Transparency numeric control must be displayed; otherwise, false. The default is false.
        /// </returns>
        public Boolean ShowTransparencyControl
        {
            get { return _showTransparencyControl; }
            set
            {
                _showTransparencyControl = value;
                numericColorUpDown_.Visible = value;
                // Re-run the size calculation so the control's width follows the field's
                // visibility.
                OnVisibleChanged(EventArgs.Empty);
            }
        }
        #endregion

        #region PanelColor
        /// <summary>
        /// Gets or sets the Panel control showing selected color value.
        /// </summary>
        /// <returns>
        /// A Panel control control representing the current color value.
        /// </returns>
        public Panel PanelColor
        {
            get { return panelColor_; }
            set { panelColor_ = value; }
        }
        #endregion

        #endregion

        #region Fields
        private Int32 _color = System.Drawing.Color.White.ToArgb();
        private Boolean _showTransparencyControl;

        private IContainer _components;
        private NumericUpDown numericColorUpDown_;
        private FlowLayoutPanel tableLayoutPanel_;
        private Panel panelColor_;
        #endregion
    }
}
