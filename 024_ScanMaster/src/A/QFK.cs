/*
 * Dialog that edits four float values, shown in two group panels of two NumericTextBox fields
 * each, with OK and Cancel buttons. The four-argument constructor loads the values into the boxes
 * and the properties. InitializeTextBoxes then sets the focus chain and a display format from the
 * application preference. On OK the boxes are validated together, and only a passing set
 * overwrites the properties and yields DialogResult OK. A caller reads FirstValue to FourthValue
 * after ShowDialog and gets the constructor values back after Cancel.
 */
using System;

using System.ComponentModel;

using System.Drawing;


using System.Windows.Forms;

namespace A {
    internal class QFK : DevComponents.DotNetBar.Office2007Form {



        /// <summary>
        /// Result backing fields; they change only through the public setters, which the
        /// constructor and a successful OK call.
        /// </summary>
        private float firstValue;

        private float thirdValue;

        private float secondValue;

        private float fourthValue;
        private System.ComponentModel.IContainer components;

        private DevComponents.DotNetBar.ButtonX cancelButton;

        private DevComponents.DotNetBar.ButtonX okButton;
        private DevComponents.DotNetBar.LabelX labelX1;
        private DevComponents.DotNetBar.LabelX labelX6;
        private DevComponents.DotNetBar.LabelX labelX3;
        private DevComponents.DotNetBar.LabelX labelX4;

        /// <summary>
        /// The mapping does not follow the numbers: numericTextBox3 is first, numericTextBox4
        /// second, numericTextBox2 third and numericTextBox1 fourth. It is the same in the
        /// constructor, okButton_Click and the focus chain.
        /// </summary>
        private Ixtador.Forms.NumericTextBox numericTextBox2;

        private Ixtador.Forms.NumericTextBox numericTextBox1;
        private DevComponents.DotNetBar.Controls.GroupPanel groupPanel2;

        private DevComponents.DotNetBar.LabelX labelX2;

        private DevComponents.DotNetBar.LabelX labelX5;

        private DevComponents.DotNetBar.LabelX labelX8;
        private DevComponents.DotNetBar.LabelX labelX7;

        private Ixtador.Forms.NumericTextBox numericTextBox3;

        private Ixtador.Forms.NumericTextBox numericTextBox4;
        private DevComponents.DotNetBar.Controls.GroupPanel groupPanel1;

        private DevComponents.DotNetBar.PanelEx panelEx1;

        /// <summary>
        /// Leaves all four values at zero and skips InitializeTextBoxes, so the boxes keep the
        /// designer's focus behaviour and TextFormat.
        /// </summary>
        public QFK()  {
            this.InitializeComponent();

        }

        public QFK(float first, float second, float third, float fourth) {

            this.InitializeComponent();

            this.numericTextBox3.TextBoxValue = first;

            this.numericTextBox2.TextBoxValue = third;

            this.numericTextBox4.TextBoxValue = second;

            this.numericTextBox1.TextBoxValue = fourth;

            this.FirstValue = first;

            this.SecondValue = second;

            this.ThirdValue = third;

            this.FourthValue = fourth;

            // Must follow InitializeComponent, whose own TextFormat assignment this replaces.
            this.InitializeTextBoxes();

        }

        public float FirstValue {
            get {
                try {
                    return this.firstValue;
                } catch (System.Exception ex) { QPK.A(ex, this); throw; }
            }

            set {
                try {
                    this.firstValue = value;
                } catch (System.Exception ex) { QPK.D(ex, this, value); throw; }
            }

        }

        public float ThirdValue {
            get {
                try {
                    return this.thirdValue;
                } catch (System.Exception ex) { QPK.A(ex, this); throw; }
            }

            set {
                try {
                    this.thirdValue = value;
                } catch (System.Exception ex) { QPK.D(ex, this, value); throw; }
            }

        }

        public float SecondValue {
            get {
                try {
                    return this.secondValue;
                } catch (System.Exception ex) { QPK.A(ex, this); throw; }
            }

            set {
                try {
                    this.secondValue = value;
                } catch (System.Exception ex) { QPK.D(ex, this, value); throw; }
            }

        }

        public float FourthValue {
            get {
                try {
                    return this.fourthValue;
                } catch (System.Exception ex) { QPK.A(ex, this); throw; }
            }

            set {
                try {
                    this.fourthValue = value;
                } catch (System.Exception ex) { QPK.D(ex, this, value); throw; }
            }

        }

        private void okButton_Click(object sender, System.EventArgs e) {
            try {

            // All four boxes are validated in one call, in the order third, first, fourth, second,
            // and that call reports any error itself.
            Ixtador.Forms.NumericTextBox[] textBoxes = new Ixtador.Forms.NumericTextBox[4];

            textBoxes[0] = this.numericTextBox2;

            textBoxes[1] = this.numericTextBox3;

            textBoxes[2] = this.numericTextBox1;

            textBoxes[3] = this.numericTextBox4;

            if (Ixtador.Forms.NumericTextBox.ValidateTextBoxesAndShowError(textBoxes)) {

                this.DialogResult = System.Windows.Forms.DialogResult.OK;

                this.FirstValue = this.numericTextBox3.TextBoxValue;

                this.SecondValue = this.numericTextBox4.TextBoxValue;

                this.ThirdValue = this.numericTextBox2.TextBoxValue;

                this.FourthValue = this.numericTextBox1.TextBoxValue;

                return;

            }

            // okButton's own DialogResult is OK, so resetting the form's result to None keeps a
            // modal dialog open for correction instead of closing with unvalidated values.
            this.DialogResult = System.Windows.Forms.DialogResult.None;
            } catch (System.Exception ex) { QPK.B(ex, this, sender, e); throw; }
        }

        private void cancelButton_Click(object sender, System.EventArgs e) {
            try {
                // cancelButton's DialogResult is Cancel and no property is touched, so the caller
                // keeps the original values.
                this.Close();
            } catch (System.Exception ex) { QPK.B(ex, this, sender, e); throw; }
        }

        private void InitializeTextBoxes() {
            string numericTextBoxTextFormat = default;
            try {

            // Leaving a box moves focus through first, second, third, fourth and then OK.
            this.numericTextBox3.ControlToFocusOnLeave = (Control)this.numericTextBox4;

            this.numericTextBox4.ControlToFocusOnLeave = (Control)this.numericTextBox2;

            this.numericTextBox2.ControlToFocusOnLeave = (Control)this.numericTextBox1;

            this.numericTextBox1.ControlToFocusOnLeave = (Control)this.okButton;

            // One format string, built from the preferred number of decimal places, is shared by
            // all four boxes so they show the same precision.
            numericTextBoxTextFormat = ScanMasterDesigner.Framework.Extensions.StringExtensions.GenerateNumericTextBoxTextFormat(ScanMasterDesigner.Framework.ApplicationPreference.Instance.NumericTextBoxDecimalPlacesToShow);

            this.numericTextBox3.TextFormat = numericTextBoxTextFormat;

            this.numericTextBox4.TextFormat = numericTextBoxTextFormat;

            this.numericTextBox2.TextFormat = numericTextBoxTextFormat;

            this.numericTextBox1.TextFormat = numericTextBoxTextFormat;
            } catch (System.Exception ex) { QPK.D(ex, this, numericTextBoxTextFormat); throw; }
		}

        protected override void Dispose(bool disposing) {
            try {

                if (disposing) {
                    if (this.components != null) {

                        this.components.Dispose();

                    }

                }

                base.Dispose(disposing);
            } catch (System.Exception ex) { QPK.D(ex, this, disposing); throw; }
        }

        /// <summary>
        /// groupPanel1 holds the first and second boxes with labels and groupPanel2 the third and
        /// fourth, with both panels and the buttons inside panelEx1. AcceptButton and CancelButton
        /// map Enter and Escape to OK and Cancel, and the OK click runs okButton_Click for
        /// validation.
        /// </summary>
        private void InitializeComponent() {
            try {
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QFK));

                this.groupPanel1 = new DevComponents.DotNetBar.Controls.GroupPanel();

                this.numericTextBox4 = new Ixtador.Forms.NumericTextBox();

                this.numericTextBox3 = new Ixtador.Forms.NumericTextBox();

                this.labelX7 = new DevComponents.DotNetBar.LabelX();

                this.labelX8 = new DevComponents.DotNetBar.LabelX();

                this.labelX5 = new DevComponents.DotNetBar.LabelX();

                this.labelX2 = new DevComponents.DotNetBar.LabelX();

                this.groupPanel2 = new DevComponents.DotNetBar.Controls.GroupPanel();

                this.numericTextBox2 = new Ixtador.Forms.NumericTextBox();

                this.numericTextBox1 = new Ixtador.Forms.NumericTextBox();

                this.labelX4 = new DevComponents.DotNetBar.LabelX();

                this.labelX3 = new DevComponents.DotNetBar.LabelX();

                this.labelX6 = new DevComponents.DotNetBar.LabelX();

                this.labelX1 = new DevComponents.DotNetBar.LabelX();

                this.okButton = new DevComponents.DotNetBar.ButtonX();

                this.cancelButton = new DevComponents.DotNetBar.ButtonX();

                this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
                this.groupPanel1.SuspendLayout();
                this.groupPanel2.SuspendLayout();
                this.panelEx1.SuspendLayout();
                this.SuspendLayout();

                resources.ApplyResources(this.groupPanel1, QOK.A(82741));

                this.groupPanel1.CanvasColor = System.Drawing.SystemColors.Control;

                this.groupPanel1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;

                this.groupPanel1.Controls.Add(this.numericTextBox4);

                this.groupPanel1.Controls.Add(this.numericTextBox3);

                this.groupPanel1.Controls.Add(this.labelX7);

                this.groupPanel1.Controls.Add(this.labelX8);

                this.groupPanel1.Controls.Add(this.labelX5);

                this.groupPanel1.Controls.Add(this.labelX2);

                this.groupPanel1.Name = QOK.A(82741);
                this.groupPanel1.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
                this.groupPanel1.Style.BackColorGradientAngle = ROK.A(124238);
                this.groupPanel1.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
                this.groupPanel1.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
                this.groupPanel1.Style.BorderBottomWidth = ROK.A(124250);
                this.groupPanel1.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
                this.groupPanel1.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
                this.groupPanel1.Style.BorderLeftWidth = ROK.A(124262);
                this.groupPanel1.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
                this.groupPanel1.Style.BorderRightWidth = ROK.A(124270);
                this.groupPanel1.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
                this.groupPanel1.Style.BorderTopWidth = ROK.A(124278);
                this.groupPanel1.Style.CornerDiameter = ROK.A(124282);
                this.groupPanel1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
                this.groupPanel1.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
                this.groupPanel1.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
                this.groupPanel1.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;

                resources.ApplyResources(this.numericTextBox4, QOK.A(237530));

                this.numericTextBox4.AllowEmptyText = ((ROK.A(124302) ) !=0);

                this.numericTextBox4.AllowEqualToMaximumLimit = ((ROK.A(124306) ) !=0);

                this.numericTextBox4.AllowEqualToMinimumLimit = ((ROK.A(124310) ) !=0);

                this.numericTextBox4.AllowIntegersOnly = ((ROK.A(124314) ) !=0);

                this.numericTextBox4.BackColor = System.Drawing.SystemColors.Window;

                this.numericTextBox4.ErrorMessageShowingDelay = ROK.A(124318);

                this.numericTextBox4.MaximumAllowed = ROK.esw(124322);

                this.numericTextBox4.MinimumAllowed = ROK.esw(124326);
                
                this.numericTextBox4.Name = QOK.A(237530);

                this.numericTextBox4.NegativeNotAllowed = ((ROK.A(124330) ) !=0);

                this.numericTextBox4.ShowErrorMessageAtTextChange = ((ROK.A(124334) ) !=0);

                this.numericTextBox4.ShowScientificNotations = ((ROK.A(124338) ) !=0);

                this.numericTextBox4.ShowWatermarkText = ((ROK.A(124342) ) !=0);

                this.numericTextBox4.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;

                this.numericTextBox4.TextBoxValue = ROK.esw(124346);

                this.numericTextBox4.TextFormat = QOK.A(157738);

                this.numericTextBox4.Tooltip = UIStrings.SolidOperations_SelectionMode_Neutral;

                this.numericTextBox4.UseDefaultTabOrder = ((ROK.A(124350) ) !=0);

                this.numericTextBox4.WatermarkText = UIStrings.SolidOperations_SelectionMode_Neutral;

                this.numericTextBox4.ZeroNotAllowed = ((ROK.A(124354) ) !=0);

                resources.ApplyResources(this.numericTextBox3, QOK.A(237569));

                this.numericTextBox3.AllowEmptyText = ((ROK.A(124358) ) !=0);

                this.numericTextBox3.AllowEqualToMaximumLimit = ((ROK.A(124362) ) !=0);

                this.numericTextBox3.AllowEqualToMinimumLimit = ((ROK.A(124366) ) !=0);

                this.numericTextBox3.AllowIntegersOnly = ((ROK.A(124370) ) !=0);

                this.numericTextBox3.BackColor = System.Drawing.SystemColors.Window;

                this.numericTextBox3.ErrorMessageShowingDelay = ROK.A(124374);

                this.numericTextBox3.MaximumAllowed = ROK.esw(124378);

                this.numericTextBox3.MinimumAllowed = ROK.esw(124382);

                this.numericTextBox3.Name = QOK.A(237569);

                this.numericTextBox3.NegativeNotAllowed = ((ROK.A(124386) ) !=0);

                this.numericTextBox3.ShowErrorMessageAtTextChange = ((ROK.A(124390) ) !=0);

                this.numericTextBox3.ShowScientificNotations = ((ROK.A(124394) ) !=0);

                this.numericTextBox3.ShowWatermarkText = ((ROK.A(124398) ) !=0);

                this.numericTextBox3.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;

                this.numericTextBox3.TextBoxValue = ROK.esw(124402);

                this.numericTextBox3.TextFormat = QOK.A(157738);

                this.numericTextBox3.Tooltip = UIStrings.SolidOperations_SelectionMode_Neutral;

                this.numericTextBox3.UseDefaultTabOrder = ((ROK.A(124406) ) !=0);

                this.numericTextBox3.WatermarkText = UIStrings.SolidOperations_SelectionMode_Neutral;

                this.numericTextBox3.ZeroNotAllowed = ((ROK.A(124410) ) !=0);

                resources.ApplyResources(this.labelX7, QOK.A(133444));

                this.labelX7.BackColor = System.Drawing.Color.Transparent;
                
                this.labelX7.Name = QOK.A(133444);

                resources.ApplyResources(this.labelX8, QOK.A(228337));

                this.labelX8.BackColor = System.Drawing.Color.Transparent;
                
                this.labelX8.Name = QOK.A(228337);

                resources.ApplyResources(this.labelX5, QOK.A(228202));

                this.labelX5.BackColor = System.Drawing.Color.Transparent;
                
                this.labelX5.Name = QOK.A(228202);

                resources.ApplyResources(this.labelX2, QOK.A(83015));

                this.labelX2.BackColor = System.Drawing.Color.Transparent;
                
                this.labelX2.Name = QOK.A(83015);

                resources.ApplyResources(this.groupPanel2, QOK.A(237620));

                this.groupPanel2.CanvasColor = System.Drawing.SystemColors.Control;
                this.groupPanel2.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
                this.groupPanel2.Controls.Add(this.numericTextBox2);
                this.groupPanel2.Controls.Add(this.numericTextBox1);
                this.groupPanel2.Controls.Add(this.labelX4);
                this.groupPanel2.Controls.Add(this.labelX3);
                this.groupPanel2.Controls.Add(this.labelX6);
                this.groupPanel2.Controls.Add(this.labelX1);
                this.groupPanel2.Name = QOK.A(237620);
                this.groupPanel2.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
                this.groupPanel2.Style.BackColorGradientAngle = ROK.A(124422);
                this.groupPanel2.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
                this.groupPanel2.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
                this.groupPanel2.Style.BorderBottomWidth = ROK.A(124434);
                this.groupPanel2.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
                this.groupPanel2.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
                this.groupPanel2.Style.BorderLeftWidth = ROK.A(124446);
                this.groupPanel2.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
                this.groupPanel2.Style.BorderRightWidth = ROK.A(124454);
                this.groupPanel2.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
                this.groupPanel2.Style.BorderTopWidth = ROK.A(124462);
                this.groupPanel2.Style.CornerDiameter = ROK.A(124466);
                this.groupPanel2.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
                this.groupPanel2.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
                this.groupPanel2.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
                this.groupPanel2.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;

                resources.ApplyResources(this.numericTextBox2, QOK.A(237643));

                this.numericTextBox2.AllowEmptyText = ((ROK.A(124486) ) !=0);

                this.numericTextBox2.AllowEqualToMaximumLimit = ((ROK.A(124490) ) !=0);

                this.numericTextBox2.AllowEqualToMinimumLimit = ((ROK.A(124494) ) !=0);

                this.numericTextBox2.AllowIntegersOnly = ((ROK.A(124498) ) !=0);

                this.numericTextBox2.BackColor = System.Drawing.SystemColors.Window;

                this.numericTextBox2.ErrorMessageShowingDelay = ROK.A(124502);

                this.numericTextBox2.MaximumAllowed = ROK.esw(124506);

                this.numericTextBox2.MinimumAllowed = ROK.esw(124510);
                
                this.numericTextBox2.Name = QOK.A(237643);

                this.numericTextBox2.NegativeNotAllowed = ((ROK.A(124514) ) !=0);

                this.numericTextBox2.ShowErrorMessageAtTextChange = ((ROK.A(124518) ) !=0);

                this.numericTextBox2.ShowScientificNotations = ((ROK.A(124522) ) !=0);

                this.numericTextBox2.ShowWatermarkText = ((ROK.A(124526) ) !=0);

                this.numericTextBox2.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;

                this.numericTextBox2.TextBoxValue = ROK.esw(124530);

                this.numericTextBox2.TextFormat = QOK.A(157738);

                this.numericTextBox2.Tooltip = UIStrings.SolidOperations_SelectionMode_Neutral;

                this.numericTextBox2.UseDefaultTabOrder = ((ROK.A(124534) ) !=0);

                this.numericTextBox2.WatermarkText = UIStrings.SolidOperations_SelectionMode_Neutral;

                this.numericTextBox2.ZeroNotAllowed = ((ROK.A(124538) ) !=0);

                resources.ApplyResources(this.numericTextBox1, QOK.A(237690));

                this.numericTextBox1.AllowEmptyText = ((ROK.A(124542) ) !=0);

                this.numericTextBox1.AllowEqualToMaximumLimit = ((ROK.A(124546) ) !=0);

                this.numericTextBox1.AllowEqualToMinimumLimit = ((ROK.A(124550) ) !=0);

                this.numericTextBox1.AllowIntegersOnly = ((ROK.A(124554) ) !=0);

                this.numericTextBox1.BackColor = System.Drawing.SystemColors.Window;

                this.numericTextBox1.ErrorMessageShowingDelay = ROK.A(124558);

                this.numericTextBox1.MaximumAllowed = ROK.esw(124562);

                this.numericTextBox1.MinimumAllowed = ROK.esw(124566);

                this.numericTextBox1.Name = QOK.A(237690);

                this.numericTextBox1.NegativeNotAllowed = ((ROK.A(124570) ) !=0);

                this.numericTextBox1.ShowErrorMessageAtTextChange = ((ROK.A(124574) ) !=0);

                this.numericTextBox1.ShowScientificNotations = ((ROK.A(124578) ) !=0);

                this.numericTextBox1.ShowWatermarkText = ((ROK.A(124582) ) !=0);

                this.numericTextBox1.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;

                this.numericTextBox1.TextBoxValue = ROK.esw(124586);

                this.numericTextBox1.TextFormat = QOK.A(157738);

               this.numericTextBox1.Tooltip = UIStrings.SolidOperations_SelectionMode_Neutral;

                this.numericTextBox1.UseDefaultTabOrder = ((ROK.A(124590) ) !=0);

                this.numericTextBox1.WatermarkText = UIStrings.SolidOperations_SelectionMode_Neutral;

                this.numericTextBox1.ZeroNotAllowed = ((ROK.A(124594) ) !=0);

                resources.ApplyResources(this.labelX4, QOK.A(228187));

                this.labelX4.BackColor = System.Drawing.Color.Transparent;
                
                this.labelX4.Name = QOK.A(228187);

                resources.ApplyResources(this.labelX3, QOK.A(237727));

                this.labelX3.BackColor = System.Drawing.Color.Transparent;
                
                this.labelX3.Name = QOK.A(237727);

                resources.ApplyResources(this.labelX6, QOK.A(228217));

                this.labelX6.BackColor = System.Drawing.Color.Transparent;
                
                this.labelX6.Name = QOK.A(228217);

                resources.ApplyResources(this.labelX1, QOK.A(237742));

                this.labelX1.BackColor = System.Drawing.Color.Transparent;
                
                this.labelX1.Name = QOK.A(237742);

                resources.ApplyResources(this.okButton, QOK.A(83097));
                this.okButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
                this.okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
                this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.okButton.Name = QOK.A(83097);
                this.okButton.Tooltip = UIStrings.SolidOperations_SelectionMode_Neutral;
                this.okButton.Click += new System.EventHandler(this.okButton_Click);

                resources.ApplyResources(this.cancelButton, QOK.A(83113));
                this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
                this.cancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Orange;
                this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.cancelButton.Name = QOK.A(83113);
                this.cancelButton.Tooltip = UIStrings.SolidOperations_SelectionMode_Neutral;
                this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);

                resources.ApplyResources(this.panelEx1, QOK.A(83145));
                this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
                this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
                this.panelEx1.Controls.Add(this.groupPanel1);
                this.panelEx1.Controls.Add(this.cancelButton);
                this.panelEx1.Controls.Add(this.okButton);
                this.panelEx1.Controls.Add(this.groupPanel2);
                this.panelEx1.Name = QOK.A(83145);
                this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
                this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBackground;
                this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBackground2;
                this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
                this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
                this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
                this.panelEx1.Style.GradientAngle = ROK.A(124650);

                this.AcceptButton = this.okButton;
                resources.ApplyResources(this, QOK.A(133482));
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
                this.CancelButton = this.cancelButton;
                this.Controls.Add(this.panelEx1);
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
                this.IconTooltip = UIStrings.SolidOperations_SelectionMode_Neutral;
                this.MaximizeBox = ((ROK.A(124662) ) !=0);
                this.MinimizeBox = ((ROK.A(124666) ) !=0);
                this.Name = QOK.A(237757);
                this.ShowIcon = ((ROK.A(124670) ) !=0);
                this.ShowInTaskbar = ((ROK.A(124674) ) !=0);
                this.groupPanel1.ResumeLayout(((ROK.A(124678) !=0)));
                this.groupPanel1.PerformLayout();
                this.groupPanel2.ResumeLayout(((ROK.A(124682) ) !=0));
                this.groupPanel2.PerformLayout();
                this.panelEx1.ResumeLayout(((ROK.A(124686) ) !=0));
                this.ResumeLayout(((ROK.A(124690) ) !=0));
            } catch (System.Exception ex) { QPK.A(ex, this); throw; }
        }
    }
}
