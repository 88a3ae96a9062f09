/*
 * Hosts one ribbon button and re-raises its click as ButtonClicked, passing the inner button
 * rather than this control as sender, so handlers see its Tag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace RALVELIO
{
    public partial class Apply2DImageCanvasButton : UserControl
    {
        public event EventHandler ButtonClicked;
        public Apply2DImageCanvasButton()
        {
            InitializeComponent();
            btnApply.Tag = "Apply2DImage";
            // Setting BackColor to Transparent throws unless this style flag is set first.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.BackColor = Color.Transparent;
            this.DoubleBuffered = true;
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            if (ButtonClicked != null)
            {
                ButtonClicked(btnApply, EventArgs.Empty);
            }
        }
    }
}
