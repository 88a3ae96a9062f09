/*
 * A fixed modal dialog that collects a scan speed, a head count and three yes/no scan options; the
 * caller reads them through the read-only properties once the dialog closes. The constructor
 * limits the speed box to the caller's range, then presets 2 and selects the text. OK closes the
 * form only when both numeric boxes pass validation, while Cancel closes it without checking.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Ixtador.Forms;

namespace A
{
    internal class ScanSettingsDialogBox : Office2007Form
    {
        private System.ComponentModel.IContainer components;

        private GroupPanel groupBoxSpeedAndMarginSettings;

        private CheckBoxX checkBoxXAllowXAdvancement;

        private CheckBoxX checkBoxXSimpleScan;

        private CheckBoxX checkBoxXSkipMarginBetweenLines;

        private NumericTextBox numericTextBoxHeadNumbers;

        private NumericTextBox numericTextBoxSpeedSpinControl;

        private LabelX labelSpeedHint;

        private LabelX labelAlgorithmHint;

        private ButtonX buttonOk;

        private ButtonX buttonCancel;

        private PanelEx panelExMain;

        /// <summary>
        /// The preset of 2 is applied after the range is set, so the check on OK judges it against
        /// minimumSpeed and maximumSpeed. The height grows by the OK button's height plus 5 once
        /// the designer layout is in place.
        /// </summary>
        public ScanSettingsDialogBox(float minimumSpeed, float maximumSpeed)
        {
            InitializeComponent();
            numericTextBoxSpeedSpinControl.MinimumAllowed = minimumSpeed;
            numericTextBoxSpeedSpinControl.MaximumAllowed = maximumSpeed;
            numericTextBoxSpeedSpinControl.TextBoxValue = 2f;
            numericTextBoxSpeedSpinControl.SelectAll();
            SetFocusOrder();
            Height = Height + buttonOk.Height + 5;
        }

        public float Speed
        {
            get
            {
                try
                {
                    return numericTextBoxSpeedSpinControl.TextBoxValue;
                }
                catch (System.Exception target)
                {
                    QPK.A(target, this);
                    throw;
                }
            }
        }

        public bool SkipMarginBetweenLines
        {
            get
            {
                try
                {
                    return checkBoxXSkipMarginBetweenLines.Checked;
                }
                catch (System.Exception target)
                {
                    QPK.A(target, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// The box allows fractions, and the cast drops them toward zero: 3.7 gives 3 and -3.7
        /// gives -3.
        /// </summary>
        public int HeadNumbers
        {
            get
            {
                try
                {
                    return (int)numericTextBoxHeadNumbers.TextBoxValue;
                }
                catch (System.Exception target)
                {
                    QPK.A(target, this);
                    throw;
                }
            }
        }

        public bool AllowXAdvancement
        {
            get
            {
                try
                {
                    return checkBoxXAllowXAdvancement.Checked;
                }
                catch (System.Exception target)
                {
                    QPK.A(target, this);
                    throw;
                }
            }
        }

        public bool SimpleScan
        {
            get
            {
                try
                {
                    return checkBoxXSimpleScan.Checked;
                }
                catch (System.Exception target)
                {
                    QPK.A(target, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Leaving the speed box points to the head-count box, and leaving the head-count box
        /// points to the skip-margin check box.
        /// </summary>
        private void SetFocusOrder()
        {
            try
            {
                numericTextBoxSpeedSpinControl.ControlToFocusOnLeave = numericTextBoxHeadNumbers;
                numericTextBoxHeadNumbers.ControlToFocusOnLeave = checkBoxXSkipMarginBetweenLines;
            }
            catch (System.Exception target)
            {
                QPK.A(target, this);
                throw;
            }
        }

        /// <summary>
        /// Setting DialogResult to None keeps the modal form open after a failed check so the
        /// values can be corrected; because OK is also the AcceptButton, pressing Enter runs the
        /// same check.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            try
            {
                if (NumericTextBox.ValidateTextBoxesAndShowError(numericTextBoxHeadNumbers, numericTextBoxSpeedSpinControl))
                {
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    this.DialogResult = DialogResult.None;
                }
            }
            catch (System.Exception target)
            {
                QPK.B(target, this, sender, e);
                throw;
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
                base.Dispose(disposing);
            }
            catch (System.Exception target)
            {
                QPK.D(target, this, disposing);
                throw;
            }
        }

        /// <summary>
        /// Builds the controls inside suspended layout, with Simple Scan and Skip Margin checked
        /// and Allow X Advancement unchecked; the constructor later replaces the speed box's wide
        /// designer range. The form has no title-bar buttons, and because Cancel is the
        /// CancelButton, Escape closes it with DialogResult.Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            try
            {
                groupBoxSpeedAndMarginSettings = new GroupPanel();
                checkBoxXAllowXAdvancement = new CheckBoxX();
                checkBoxXSimpleScan = new CheckBoxX();
                checkBoxXSkipMarginBetweenLines = new CheckBoxX();
                numericTextBoxHeadNumbers = new NumericTextBox();
                numericTextBoxSpeedSpinControl = new NumericTextBox();
                labelSpeedHint = new LabelX();
                labelAlgorithmHint = new LabelX();
                buttonOk = new ButtonX();
                buttonCancel = new ButtonX();
                panelExMain = new PanelEx();
                groupBoxSpeedAndMarginSettings.SuspendLayout();
                panelExMain.SuspendLayout();
                SuspendLayout();
                groupBoxSpeedAndMarginSettings.CanvasColor = SystemColors.Control;
                groupBoxSpeedAndMarginSettings.ColorSchemeStyle = eDotNetBarStyle.Office2007;
                groupBoxSpeedAndMarginSettings.Controls.Add(checkBoxXAllowXAdvancement);
                groupBoxSpeedAndMarginSettings.Controls.Add(checkBoxXSimpleScan);
                groupBoxSpeedAndMarginSettings.Controls.Add(checkBoxXSkipMarginBetweenLines);
                groupBoxSpeedAndMarginSettings.Controls.Add(numericTextBoxHeadNumbers);
                groupBoxSpeedAndMarginSettings.Controls.Add(numericTextBoxSpeedSpinControl);
                groupBoxSpeedAndMarginSettings.Controls.Add(labelSpeedHint);
                groupBoxSpeedAndMarginSettings.Controls.Add(labelAlgorithmHint);
                groupBoxSpeedAndMarginSettings.Location = new Point(10, 10);
                groupBoxSpeedAndMarginSettings.Name = "groupBoxSpeedAndMarginSettings";
                groupBoxSpeedAndMarginSettings.Size = new Size(440, 120);
                groupBoxSpeedAndMarginSettings.Style.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
                groupBoxSpeedAndMarginSettings.Style.BackColorGradientAngle = 90;
                groupBoxSpeedAndMarginSettings.Style.BackColorSchemePart = eColorSchemePart.PanelBackground;
                groupBoxSpeedAndMarginSettings.Style.BorderBottom = eStyleBorderType.Solid;
                groupBoxSpeedAndMarginSettings.Style.BorderBottomWidth = 1;
                groupBoxSpeedAndMarginSettings.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
                groupBoxSpeedAndMarginSettings.Style.BorderLeft = eStyleBorderType.Solid;
                groupBoxSpeedAndMarginSettings.Style.BorderLeftWidth = 1;
                groupBoxSpeedAndMarginSettings.Style.BorderRight = eStyleBorderType.Solid;
                groupBoxSpeedAndMarginSettings.Style.BorderRightWidth = 1;
                groupBoxSpeedAndMarginSettings.Style.BorderTop = eStyleBorderType.Solid;
                groupBoxSpeedAndMarginSettings.Style.BorderTopWidth = 1;
                groupBoxSpeedAndMarginSettings.Style.CornerDiameter = 4;
                groupBoxSpeedAndMarginSettings.Style.CornerType = eCornerType.Rounded;
                groupBoxSpeedAndMarginSettings.Style.TextAlignment = eStyleTextAlignment.Center;
                groupBoxSpeedAndMarginSettings.Style.TextColorSchemePart = eColorSchemePart.PanelText;
                groupBoxSpeedAndMarginSettings.Style.TextLineAlignment = eStyleTextAlignment.Near;
                groupBoxSpeedAndMarginSettings.TabIndex = 0;
                checkBoxXAllowXAdvancement.AutoSize = true;
                checkBoxXAllowXAdvancement.BackColor = Color.Transparent;
                checkBoxXAllowXAdvancement.Location = new Point(150, 10);
                checkBoxXAllowXAdvancement.Name = "checkBoxXAllowXAdvancement";
                checkBoxXAllowXAdvancement.Size = new Size(119, 20);
                checkBoxXAllowXAdvancement.TabIndex = 1;
                checkBoxXAllowXAdvancement.Text = "Allow X Advancement";
                checkBoxXSimpleScan.AutoSize = true;
                checkBoxXSimpleScan.BackColor = Color.Transparent;
                checkBoxXSimpleScan.Checked = true;
                checkBoxXSimpleScan.CheckState = CheckState.Checked;
                checkBoxXSimpleScan.CheckValue = "Y";
                checkBoxXSimpleScan.ImeMode = ImeMode.NoControl;
                checkBoxXSimpleScan.Location = new Point(12, 40);
                checkBoxXSimpleScan.Name = "checkBoxXSimpleScan";
                checkBoxXSimpleScan.Size = new Size(112, 20);
                checkBoxXSimpleScan.TabIndex = 2;
                checkBoxXSimpleScan.Text = "Simple Scan Pattern";
                checkBoxXSkipMarginBetweenLines.AutoSize = true;
                checkBoxXSkipMarginBetweenLines.BackColor = Color.Transparent;
                checkBoxXSkipMarginBetweenLines.Checked = true;
                checkBoxXSkipMarginBetweenLines.CheckState = CheckState.Checked;
                checkBoxXSkipMarginBetweenLines.CheckValue = "Y";
                checkBoxXSkipMarginBetweenLines.Location = new Point(12, 70);
                checkBoxXSkipMarginBetweenLines.Name = "checkBoxXSkipMarginBetweenLines";
                checkBoxXSkipMarginBetweenLines.Size = new Size(187, 20);
                checkBoxXSkipMarginBetweenLines.TabIndex = 3;
                checkBoxXSkipMarginBetweenLines.Text = "Skip Margin+Between Lines Time";
                numericTextBoxHeadNumbers.AllowEmptyText = false;
                numericTextBoxHeadNumbers.AllowEqualToMaximumLimit = true;
                numericTextBoxHeadNumbers.AllowEqualToMinimumLimit = true;
                numericTextBoxHeadNumbers.AllowIntegersOnly = false;
                numericTextBoxHeadNumbers.BackColor = SystemColors.Window;
                numericTextBoxHeadNumbers.ErrorMessageShowingDelay = 2000;
                numericTextBoxHeadNumbers.Location = new Point(264, 91);
                numericTextBoxHeadNumbers.MaximumAllowed = 2147483648f;
                numericTextBoxHeadNumbers.MaxLength = 50;
                numericTextBoxHeadNumbers.MinimumAllowed = -2147483648f;
                numericTextBoxHeadNumbers.Name = "numericTextBoxHeadNumbers";
                numericTextBoxHeadNumbers.NegativeNotAllowed = false;
                numericTextBoxHeadNumbers.ShowErrorMessageAtTextChange = true;
                numericTextBoxHeadNumbers.ShowScientificNotations = false;
                numericTextBoxHeadNumbers.ShowWatermarkText = false;
                numericTextBoxHeadNumbers.Size = new Size(51, 22);
                numericTextBoxHeadNumbers.TabIndex = 7;
                numericTextBoxHeadNumbers.Text = "0";
                numericTextBoxHeadNumbers.TextBoxBackgroundColor = SystemColors.Window;
                numericTextBoxHeadNumbers.TextBoxValue = 0f;
                numericTextBoxHeadNumbers.TextFormat = "####";
                numericTextBoxHeadNumbers.Tooltip = "";
                numericTextBoxHeadNumbers.UseDefaultTabOrder = true;
                numericTextBoxHeadNumbers.WatermarkText = "";
                numericTextBoxHeadNumbers.ZeroNotAllowed = false;
                numericTextBoxSpeedSpinControl.AllowEmptyText = false;
                numericTextBoxSpeedSpinControl.AllowEqualToMaximumLimit = true;
                numericTextBoxSpeedSpinControl.AllowEqualToMinimumLimit = true;
                numericTextBoxSpeedSpinControl.AllowIntegersOnly = false;
                numericTextBoxSpeedSpinControl.BackColor = SystemColors.Window;
                numericTextBoxSpeedSpinControl.ErrorMessageShowingDelay = 2000;
                numericTextBoxSpeedSpinControl.Location = new Point(264, 60);
                numericTextBoxSpeedSpinControl.MaximumAllowed = 2147483648f;
                numericTextBoxSpeedSpinControl.MaxLength = 50;
                numericTextBoxSpeedSpinControl.MinimumAllowed = -2147483648f;
                numericTextBoxSpeedSpinControl.Name = "numericTextBoxSpeedSpinControl";
                numericTextBoxSpeedSpinControl.NegativeNotAllowed = false;
                numericTextBoxSpeedSpinControl.ShowErrorMessageAtTextChange = true;
                numericTextBoxSpeedSpinControl.ShowScientificNotations = false;
                numericTextBoxSpeedSpinControl.ShowWatermarkText = false;
                numericTextBoxSpeedSpinControl.Size = new Size(149, 22);
                numericTextBoxSpeedSpinControl.TabIndex = 11;
                numericTextBoxSpeedSpinControl.Text = "0";
                numericTextBoxSpeedSpinControl.TextBoxBackgroundColor = SystemColors.Window;
                numericTextBoxSpeedSpinControl.TextBoxValue = 2f;
                numericTextBoxSpeedSpinControl.TextFormat = "##,##0.00";
                numericTextBoxSpeedSpinControl.Tooltip = "";
                numericTextBoxSpeedSpinControl.UseDefaultTabOrder = true;
                numericTextBoxSpeedSpinControl.WatermarkText = "";
                numericTextBoxSpeedSpinControl.ZeroNotAllowed = false;
                labelSpeedHint.AutoSize = true;
                labelSpeedHint.BackColor = Color.Transparent;
                labelSpeedHint.Location = new Point(12, 68);
                labelSpeedHint.Name = "labelX6";
                labelSpeedHint.Size = new Size(243, 23);
                labelSpeedHint.TabIndex = 4;
                labelSpeedHint.Text = "Speed when the complete image is required. \r\nIf this";
                labelAlgorithmHint.AutoSize = true;
                labelAlgorithmHint.BackColor = Color.Transparent;
                labelAlgorithmHint.Location = new Point(12, 95);
                labelAlgorithmHint.Name = "labelX9";
                labelAlgorithmHint.Size = new Size(238, 23);
                labelAlgorithmHint.TabIndex = 6;
                labelAlgorithmHint.Text = "messages, then  use 4 line algorithm to shorten\r\nimages.";
                buttonOk.AccessibleRole = AccessibleRole.PushButton;
                buttonOk.ColorTable = eButtonColor.Office2007WithBackground;
                buttonOk.Location = new Point(270, 140);
                buttonOk.Name = "btnAllow";
                buttonOk.Size = new Size(85, 26);
                buttonOk.TabIndex = 1;
                buttonOk.Text = "&OK";
                buttonOk.Click += new EventHandler(buttonOk_Click);
                buttonCancel.AccessibleRole = AccessibleRole.PushButton;
                buttonCancel.ColorTable = eButtonColor.Office2007WithBackground;
                buttonCancel.DialogResult = DialogResult.Cancel;
                buttonCancel.Location = new Point(361, 140);
                buttonCancel.Name = "buttonCancel";
                buttonCancel.Size = new Size(85, 26);
                buttonCancel.TabIndex = 2;
                buttonCancel.Text = "&Cancel";
                panelExMain.CanvasColor = SystemColors.Control;
                panelExMain.ColorSchemeStyle = eDotNetBarStyle.Office2007;
                panelExMain.Controls.Add(groupBoxSpeedAndMarginSettings);
                panelExMain.Controls.Add(buttonCancel);
                panelExMain.Controls.Add(buttonOk);
                panelExMain.Dock = DockStyle.Fill;
                panelExMain.Location = new Point(0, 0);
                panelExMain.Name = "panelExMain";
                panelExMain.Size = new Size(456, 176);
                panelExMain.Style.Alignment = StringAlignment.Center;
                panelExMain.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
                panelExMain.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
                panelExMain.Style.Border = eBorderType.None;
                panelExMain.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
                panelExMain.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
                panelExMain.Style.GradientAngle = 90;
                panelExMain.TabIndex = 6;
                AcceptButton = buttonOk;
                AutoScaleDimensions = new SizeF(6f, 13f);
                AutoScaleMode = AutoScaleMode.Font;
                AutoSize = true;
                CancelButton = buttonCancel;
                ClientSize = new Size(456, 176);
                ControlBox = false;
                Controls.Add(panelExMain);
                FormBorderStyle = FormBorderStyle.FixedDialog;
                MaximizeBox = false;
                MinimizeBox = false;
                Name = "ScanSettingsDialogBox";
                ShowIcon = false;
                ShowInTaskbar = false;
                StartPosition = FormStartPosition.CenterScreen;
                Text = "Scanner Point Time and Optimization Options";
                groupBoxSpeedAndMarginSettings.ResumeLayout(false);
                groupBoxSpeedAndMarginSettings.PerformLayout();
                panelExMain.ResumeLayout(false);
                ResumeLayout(false);
            }
            catch (System.Exception target)
            {
                QPK.A(target, this);
                throw;
            }
        }
    }
}
