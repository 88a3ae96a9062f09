/*
 * Adds a three-way CheckState to a DotNetBar ButtonX, keeps it in step with the base Checked flag,
 * and uses it to drive custom painting. While CheckStateEnabled is false the extra state is only
 * stored, and painting and clicking behave as in the base button. While it is true, setting
 * Checked, setting ButtonCheckState or clicking updates the other side and invalidates the
 * control. OnPaint then lays a gray hatch and a black border over the button when HatchStyle is
 * DiagonalCross, and otherwise paints the base button over white.
 */
using System;

using System.ComponentModel;

using System.Drawing;


using System.Windows.Forms;

namespace A {
    internal class HatchCheckButton : DevComponents.DotNetBar.ButtonX  {

        /// <summary>
        /// Indeterminate has no counterpart in base.Checked, so only Checked and Unchecked are ever
        /// copied across.
        /// </summary>
        private CheckState checkState;

        private System.Drawing.Drawing2D.HatchStyle hatchStyle;

        /// <summary>
        /// Gates all syncing and custom painting; a new button starts false and acts like a plain
        /// ButtonX until this is set.
        /// </summary>
        private bool checkStateEnabled;

        public HatchCheckButton() {
            HatchCheckButton.Initialize();

            this.FocusCuesEnabled = (ROK.A(124746 ) !=0);

        }

        public override bool Checked {
            get {
                try {
                    return base.Checked;
                } catch (System.Exception ex) { QPK.A(ex, this); throw; }
            }

            set {
                try {
                    base.Checked = value;

                    // Any write to Checked while enabled overwrites an Indeterminate state with
                    // Checked or Unchecked.
                    if (this.checkStateEnabled) {

                        if (base.Checked) {

                            this.checkState = CheckState.Checked;

                        } else {

                            this.checkState = CheckState.Unchecked;

                        }

                        this.Invalidate();

                    }
                } catch (System.Exception ex) { QPK.D(ex, this, value); throw; }
            }

        }

        /// <summary>
        /// Writing Checked or Unchecked pushes a value taken from ROK.A into base.Checked. Writing
        /// Indeterminate leaves base.Checked as it was and only stores the state and repaints.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]

        public CheckState ButtonCheckState {
            get {
                try {
                    return this.checkState;
                } catch (System.Exception ex) { QPK.A(ex, this); throw; }
            }

            set {
                try {
                    this.checkState = value;

                    if (this.checkStateEnabled) {

                        if ((this.checkState == CheckState.Checked)) {

                            base.Checked = (ROK.A(124706 ) !=0);

                        }

                        if ((this.checkState == CheckState.Unchecked)) {

                            base.Checked = (ROK.A(124710 ) !=0);

                        }

                        this.Invalidate();

                    }
                } catch (System.Exception ex) { QPK.D(ex, this, value); throw; }
            }

        }

        [System.ComponentModel.Category("Appearance")]

        public bool CheckStateEnabled {
            get {
                try {
                    return this.checkStateEnabled;
                } catch (System.Exception ex) { QPK.A(ex, this); throw; }
            }

            set {
                try {
                    // Changing this neither resyncs checkState with base.Checked nor repaints; the
                    // next Checked write, ButtonCheckState write or click does.
                    this.checkStateEnabled = value;
                } catch (System.Exception ex) { QPK.D(ex, this, value); throw; }
            }

        }

        [System.ComponentModel.Category("Appearance")]

        public System.Drawing.Drawing2D.HatchStyle HatchStyle {
            get {
                try {
                    return this.hatchStyle;
                } catch (System.Exception ex) { QPK.A(ex, this); throw; }
            }

            set {
                try {
                    this.hatchStyle = value;

                    this.Invalidate();
                } catch (System.Exception ex) { QPK.D(ex, this, value); throw; }
            }

        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e) {
            System.Drawing.Graphics graphics = default;
            System.Drawing.Drawing2D.HatchBrush hatchBrush = default;
            try {

                if (this.checkStateEnabled) {

                    graphics = e.Graphics;

                    // Only DiagonalCross selects the hatched drawing. The base button is drawn
                    // first so that the hatch, gray on transparent, and the border land on top of
                    // it.
                    if ((this.HatchStyle == System.Drawing.Drawing2D.HatchStyle.DiagonalCross)) {

                        base.OnPaint(e);

                        hatchBrush = new System.Drawing.Drawing2D.HatchBrush(this.HatchStyle, System.Drawing.Color.Gray, System.Drawing.Color.Transparent);

                        graphics.FillRectangle(hatchBrush, e.ClipRectangle);

                        // Pen width and border offsets come from ROK values; the rectangle's size
                        // is the control's width and height minus those offsets.
                        graphics.DrawRectangle(new Pen(Color.Black, ROK.esw(124718)), ROK.A(124722), ROK.A(124726), base.Width - ROK.A(124730), base.Height - ROK.A(124734));

                    } else {

                        // The white clear runs before base painting so the base button is drawn
                        // over a white backdrop.
                        e.Graphics.Clear(System.Drawing.Color.White);

                        base.OnPaint(e);

                    }

                } else {

                    base.OnPaint(e);

                }
            } catch (System.Exception ex) { QPK.E(ex, this, e, graphics, hatchBrush); throw; }
        }

        protected override void OnClick(System.EventArgs e) {
            try {
                // The base handler runs first, so base.Checked already holds whatever it left.
                // That value is routed through ButtonCheckState, which writes base.Checked again
                // from its ROK value and invalidates.
                base.OnClick(e);

                if (this.checkStateEnabled) {

                    if (base.Checked) {

                        this.ButtonCheckState = CheckState.Checked;

                    } else {

                        this.ButtonCheckState = CheckState.Unchecked;

                    }
                }
            } catch (System.Exception ex) { QPK.D(ex, this, e); throw; }
        }

        private static void Initialize() {
            try {
            } catch (System.Exception ex) { QPK.C(ex); throw; }
        }
    }
}
