namespace ScanMaster.Project.Creation.Tiling
{
    partial class FrmTilingGridParameters
    {
        private System.ComponentModel.IContainer components = null;
        private DevComponents.DotNetBar.Controls.GroupPanel m_groupPanel1;
        private DevComponents.DotNetBar.Controls.GroupPanel m_groupPanel2;
        private Ixtador.Forms.NumericTextBox m_textBoxVerticalStepSize;
        private DevComponents.DotNetBar.Controls.CheckBoxX m_cbSynchronizeSteps;
        private DevComponents.DotNetBar.LabelX m_horizontalStepSizeLabel;
        private DevComponents.DotNetBar.Controls.CheckBoxX m_cbIsHead;
        private Ixtador.Forms.NumericTextBox m_textBoxHorizontalStepSize;
        private DevComponents.DotNetBar.LabelX m_verticalStepSizeLabel;
        private DevComponents.DotNetBar.ButtonX m_btnOk;
        private DevComponents.DotNetBar.CheckBoxItem barCheckItem1;
        private Ixtador.Forms.NumericTextBox m_textBoxWidth;
        private Ixtador.Forms.NumericTextBox m_textBoxHeight;
        private DevComponents.DotNetBar.LabelX m_widthLabel;
        private DevComponents.DotNetBar.LabelX m_heightLabel;
        private DevComponents.DotNetBar.LabelX m_gridTypeLabel;
        private DevComponents.DotNetBar.Controls.ComboBoxEx m_cbTilingGridType;
        private DevComponents.Editors.ComboItem Normal;
        private DevComponents.Editors.ComboItem RotatedByPi_4;
        private DevComponents.DotNetBar.ButtonX m_btnCancel;
        private DevComponents.DotNetBar.PanelEx panelEx1;

        /// <summary>
        /// This method is required by the Windows Forms Designer.
        /// It can be modified using the Windows Forms Designer.  
        /// Do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmTilingGridParameters));
            this.m_btnOk = new DevComponents.DotNetBar.ButtonX();
            this.barCheckItem1 = new DevComponents.DotNetBar.CheckBoxItem();
            this.m_cbIsHead = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_groupPanel1 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.m_textBoxWidth = new Ixtador.Forms.NumericTextBox();
            this.m_textBoxHeight = new Ixtador.Forms.NumericTextBox();
            this.m_widthLabel = new DevComponents.DotNetBar.LabelX();
            this.m_heightLabel = new DevComponents.DotNetBar.LabelX();
            this.m_groupPanel2 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.m_verticalStepSizeLabel = new DevComponents.DotNetBar.LabelX();
            this.m_textBoxHorizontalStepSize = new Ixtador.Forms.NumericTextBox();
            this.m_horizontalStepSizeLabel = new DevComponents.DotNetBar.LabelX();
            this.m_textBoxVerticalStepSize = new Ixtador.Forms.NumericTextBox();
            this.m_cbSynchronizeSteps = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.m_gridTypeLabel = new DevComponents.DotNetBar.LabelX();
            this.m_cbTilingGridType = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.Normal = new DevComponents.Editors.ComboItem();
            this.RotatedByPi_4 = new DevComponents.Editors.ComboItem();
            this.m_btnCancel = new DevComponents.DotNetBar.ButtonX();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.m_groupPanel1.SuspendLayout();
            this.m_groupPanel2.SuspendLayout();
            this.panelEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_btnOk
            // 
            this.m_btnOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_btnOk.ColorTable = DevComponents.DotNetBar.eButtonColor.MagentaWithBackground;
            this.m_btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.m_btnOk, "m_btnOk");
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Click += new System.EventHandler(this.m_SaveAndClose_Click);
            // 
            // barCheckItem1
            // 
            this.barCheckItem1.AutoCollapseOnClick = false;
            this.barCheckItem1.Name = "barCheckItem1";
            // 
            // m_cbIsHead
            // 
            this.m_cbIsHead.BackColor = System.Drawing.Color.Transparent;
            this.m_cbIsHead.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.SwitchOnOff;
            resources.ApplyResources(this.m_cbIsHead, "m_cbIsHead");
            this.m_cbIsHead.Name = "m_cbIsHead";
            // 
            // m_groupPanel1
            // 
            this.m_groupPanel1.CanvasColor = System.Drawing.SystemColors.Control;
            this.m_groupPanel1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_groupPanel1.Controls.Add(this.m_textBoxWidth);
            this.m_groupPanel1.Controls.Add(this.m_textBoxHeight);
            this.m_groupPanel1.Controls.Add(this.m_widthLabel);
            this.m_groupPanel1.Controls.Add(this.m_heightLabel);
            resources.ApplyResources(this.m_groupPanel1, "m_groupPanel1");
            this.m_groupPanel1.Name = "m_groupPanel1";
            // 
            // 
            // 
            this.m_groupPanel1.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.m_groupPanel1.Style.BackColorGradientAngle = 90;
            this.m_groupPanel1.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.m_groupPanel1.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_groupPanel1.Style.BorderBottomWidth = 1;
            this.m_groupPanel1.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.m_groupPanel1.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_groupPanel1.Style.BorderLeftWidth = 1;
            this.m_groupPanel1.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_groupPanel1.Style.BorderRightWidth = 1;
            this.m_groupPanel1.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_groupPanel1.Style.BorderTopWidth = 1;
            this.m_groupPanel1.Style.CornerDiameter = 4;
            this.m_groupPanel1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.m_groupPanel1.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.m_groupPanel1.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.m_groupPanel1.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            // 
            // m_textBoxWidth
            // 
            this.m_textBoxWidth.AllowEmptyText = false;
            this.m_textBoxWidth.AllowEqualToMaximumLimit = true;
            this.m_textBoxWidth.AllowEqualToMinimumLimit = true;
            this.m_textBoxWidth.AllowIntegersOnly = false;
            this.m_textBoxWidth.BackColor = System.Drawing.SystemColors.Window;
            this.m_textBoxWidth.ErrorMessageShowingDelay = 0;
            resources.ApplyResources(this.m_textBoxWidth, "m_textBoxWidth");
            this.m_textBoxWidth.MaximumAllowed = 1;
            this.m_textBoxWidth.MinimumAllowed = 0F;
            this.m_textBoxWidth.Name = "m_textBoxWidth";
            this.m_textBoxWidth.NegativeNotAllowed = false;
            this.m_textBoxWidth.ShowErrorMessageAtTextChange = false;
            this.m_textBoxWidth.ShowScientificNotations = false;
            this.m_textBoxWidth.ShowWatermarkText = false;
            this.m_textBoxWidth.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
            this.m_textBoxWidth.TextBoxValue = 0F;
            this.m_textBoxWidth.TextFormat = ScanMaster.Strings.TextFormat.NoDigitsAfterDecimalPointWithThousandsSeparator;
            this.m_textBoxWidth.Tooltip = ScanMaster.Resources.UIStrings.Transformations_MoveToOrigin_CenterOfBack;
            this.m_textBoxWidth.UseDefaultTabOrder = false;
            this.m_textBoxWidth.WatermarkText = ScanMaster.Resources.UIStrings.Transformations_MoveToOrigin_CenterOfBack;
            this.m_textBoxWidth.ZeroNotAllowed = false;
            // 
            // m_textBoxHeight
            // 
            this.m_textBoxHeight.AllowEmptyText = false;
            this.m_textBoxHeight.AllowEqualToMaximumLimit = true;
            this.m_textBoxHeight.AllowEqualToMinimumLimit = true;
            this.m_textBoxHeight.AllowIntegersOnly = false;
            this.m_textBoxHeight.BackColor = System.Drawing.SystemColors.Window;
            this.m_textBoxHeight.ErrorMessageShowingDelay = 0;
            resources.ApplyResources(this.m_textBoxHeight, "m_textBoxHeight");
            this.m_textBoxHeight.MaximumAllowed = 1;
            this.m_textBoxHeight.MinimumAllowed = 0F;
            this.m_textBoxHeight.Name = "m_textBoxHeight";
            this.m_textBoxHeight.NegativeNotAllowed = false;
            this.m_textBoxHeight.ShowErrorMessageAtTextChange = false;
            this.m_textBoxHeight.ShowScientificNotations = false;
            this.m_textBoxHeight.ShowWatermarkText = false;
            this.m_textBoxHeight.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
            this.m_textBoxHeight.TextBoxValue = 0F;
            this.m_textBoxHeight.TextFormat = ScanMaster.Strings.TextFormat.NoDigitsAfterDecimalPointWithThousandsSeparator;
            this.m_textBoxHeight.Tooltip = ScanMaster.Resources.UIStrings.Transformations_MoveToOrigin_CenterOfBack;
            this.m_textBoxHeight.UseDefaultTabOrder = false;
            this.m_textBoxHeight.WatermarkText = ScanMaster.Resources.UIStrings.Transformations_MoveToOrigin_CenterOfBack;
            this.m_textBoxHeight.ZeroNotAllowed = false;
            // 
            // m_widthLabel
            // 
            resources.ApplyResources(this.m_widthLabel, "m_widthLabel");
            this.m_widthLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_widthLabel.Name = "m_widthLabel";
            // 
            // m_heightLabel
            // 
            resources.ApplyResources(this.m_heightLabel, "m_heightLabel");
            this.m_heightLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_heightLabel.Name = "m_heightLabel";
            // 
            // m_groupPanel2
            // 
            this.m_groupPanel2.CanvasColor = System.Drawing.SystemColors.Control;
            this.m_groupPanel2.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_groupPanel2.Controls.Add(this.m_verticalStepSizeLabel);
            this.m_groupPanel2.Controls.Add(this.m_textBoxHorizontalStepSize);
            this.m_groupPanel2.Controls.Add(this.m_horizontalStepSizeLabel);
            this.m_groupPanel2.Controls.Add(this.m_textBoxVerticalStepSize);
            resources.ApplyResources(this.m_groupPanel2, "m_groupPanel2");
            this.m_groupPanel2.Name = "m_groupPanel2";
            // 
            // 
            // 
            this.m_groupPanel2.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.m_groupPanel2.Style.BackColorGradientAngle = 90;
            this.m_groupPanel2.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.m_groupPanel2.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_groupPanel2.Style.BorderBottomWidth = 1;
            this.m_groupPanel2.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.m_groupPanel2.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_groupPanel2.Style.BorderLeftWidth = 1;
            this.m_groupPanel2.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_groupPanel2.Style.BorderRightWidth = 1;
            this.m_groupPanel2.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.m_groupPanel2.Style.BorderTopWidth = 1;
            this.m_groupPanel2.Style.CornerDiameter = 4;
            this.m_groupPanel2.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.m_groupPanel2.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.m_groupPanel2.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.m_groupPanel2.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            // 
            // m_verticalStepSizeLabel
            // 
            resources.ApplyResources(this.m_verticalStepSizeLabel, "m_verticalStepSizeLabel");
            this.m_verticalStepSizeLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_verticalStepSizeLabel.Name = "m_verticalStepSizeLabel";
            // 
            // m_textBoxHorizontalStepSize
            // 
            this.m_textBoxHorizontalStepSize.AllowEmptyText = false;
            this.m_textBoxHorizontalStepSize.AllowEqualToMaximumLimit = true;
            this.m_textBoxHorizontalStepSize.AllowEqualToMinimumLimit = true;
            this.m_textBoxHorizontalStepSize.AllowIntegersOnly = false;
            this.m_textBoxHorizontalStepSize.BackColor = System.Drawing.SystemColors.Window;
            this.m_textBoxHorizontalStepSize.ErrorMessageShowingDelay = 0;
            resources.ApplyResources(this.m_textBoxHorizontalStepSize, "m_textBoxHorizontalStepSize");
            this.m_textBoxHorizontalStepSize.MaximumAllowed = 1;
            this.m_textBoxHorizontalStepSize.MinimumAllowed = 0F;
            this.m_textBoxHorizontalStepSize.Name = "m_textBoxHorizontalStepSize";
            this.m_textBoxHorizontalStepSize.NegativeNotAllowed = false;
            this.m_textBoxHorizontalStepSize.ShowErrorMessageAtTextChange = false;
            this.m_textBoxHorizontalStepSize.ShowScientificNotations = false;
            this.m_textBoxHorizontalStepSize.ShowWatermarkText = false;
            this.m_textBoxHorizontalStepSize.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
            this.m_textBoxHorizontalStepSize.TextBoxValue = 0F;
            this.m_textBoxHorizontalStepSize.TextFormat = ScanMaster.Strings.TextFormat.NoDigitsAfterDecimalPointWithThousandsSeparator;
            this.m_textBoxHorizontalStepSize.Tooltip = ScanMaster.Resources.UIStrings.Transformations_MoveToOrigin_CenterOfBack;
            this.m_textBoxHorizontalStepSize.UseDefaultTabOrder = false;
            this.m_textBoxHorizontalStepSize.WatermarkText = ScanMaster.Resources.UIStrings.Transformations_MoveToOrigin_CenterOfBack;
            this.m_textBoxHorizontalStepSize.ZeroNotAllowed = false;
            // 
            // m_horizontalStepSizeLabel
            // 
            resources.ApplyResources(this.m_horizontalStepSizeLabel, "m_horizontalStepSizeLabel");
            this.m_horizontalStepSizeLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_horizontalStepSizeLabel.Name = "m_horizontalStepSizeLabel";
            // 
            // m_textBoxVerticalStepSize
            // 
            this.m_textBoxVerticalStepSize.AllowEmptyText = false;
            this.m_textBoxVerticalStepSize.AllowEqualToMaximumLimit = true;
            this.m_textBoxVerticalStepSize.AllowEqualToMinimumLimit = true;
            this.m_textBoxVerticalStepSize.AllowIntegersOnly = false;
            this.m_textBoxVerticalStepSize.BackColor = System.Drawing.SystemColors.Window;
            this.m_textBoxVerticalStepSize.ErrorMessageShowingDelay = 0;
            resources.ApplyResources(this.m_textBoxVerticalStepSize, "m_textBoxVerticalStepSize");
            this.m_textBoxVerticalStepSize.MaximumAllowed = 1;
            this.m_textBoxVerticalStepSize.MinimumAllowed = 0F;
            this.m_textBoxVerticalStepSize.Name = "m_textBoxVerticalStepSize";
            this.m_textBoxVerticalStepSize.NegativeNotAllowed = false;
            this.m_textBoxVerticalStepSize.ShowErrorMessageAtTextChange = false;
            this.m_textBoxVerticalStepSize.ShowScientificNotations = false;
            this.m_textBoxVerticalStepSize.ShowWatermarkText = false;
            this.m_textBoxVerticalStepSize.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
            this.m_textBoxVerticalStepSize.TextBoxValue = 0F;
            this.m_textBoxVerticalStepSize.TextFormat = ScanMaster.Strings.TextFormat.NoDigitsAfterDecimalPointWithThousandsSeparator;
            this.m_textBoxVerticalStepSize.Tooltip = ScanMaster.Resources.UIStrings.Transformations_MoveToOrigin_CenterOfBack;
            this.m_textBoxVerticalStepSize.UseDefaultTabOrder = false;
            this.m_textBoxVerticalStepSize.WatermarkText = ScanMaster.Resources.UIStrings.Transformations_MoveToOrigin_CenterOfBack;
            this.m_textBoxVerticalStepSize.ZeroNotAllowed = false;
            // 
            // m_cbSynchronizeSteps
            // 
            this.m_cbSynchronizeSteps.BackColor = System.Drawing.Color.Transparent;
            this.m_cbSynchronizeSteps.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.SwitchOnOff;
            resources.ApplyResources(this.m_cbSynchronizeSteps, "m_cbSynchronizeSteps");
            this.m_cbSynchronizeSteps.Name = "m_cbSynchronizeSteps";
            this.m_cbSynchronizeSteps.CheckedChanged += new System.EventHandler(this.m_cbIsHead_CheckedChanged);
            // 
            // m_gridTypeLabel
            // 
            resources.ApplyResources(this.m_gridTypeLabel, "m_gridTypeLabel");
            this.m_gridTypeLabel.Name = "m_gridTypeLabel";
            // 
            // m_cbTilingGridType
            // 
            this.m_cbTilingGridType.DisplayMember = "Text";
            this.m_cbTilingGridType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_cbTilingGridType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbTilingGridType.FormattingEnabled = true;
            resources.ApplyResources(this.m_cbTilingGridType, "m_cbTilingGridType");
            this.m_cbTilingGridType.Items.AddRange(new object[] {
            this.Normal,
            this.RotatedByPi_4});
            this.m_cbTilingGridType.Name = "m_cbTilingGridType";
            this.m_cbTilingGridType.WatermarkBehavior = DevComponents.DotNetBar.eWatermarkBehavior.HideNonMatching;
            // 
            // Normal
            // 
            resources.ApplyResources(this.Normal, "Normal");
            // 
            // RotatedByPi_4
            // 
            resources.ApplyResources(this.RotatedByPi_4, "RotatedByPi_4");
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_btnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.MagentaWithBackground;
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.m_btnCancel, "m_btnCancel");
            this.m_btnCancel.Name = "m_btnCancel";
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.panelEx1.Controls.Add(this.m_gridTypeLabel);
            this.panelEx1.Controls.Add(this.m_groupPanel1);
            this.panelEx1.Controls.Add(this.m_cbTilingGridType);
            this.panelEx1.Controls.Add(this.m_btnOk);
            this.panelEx1.Controls.Add(this.m_cbIsHead);
            this.panelEx1.Controls.Add(this.m_btnCancel);
            this.panelEx1.Controls.Add(this.m_groupPanel2);
            this.panelEx1.Controls.Add(this.m_cbSynchronizeSteps);
            resources.ApplyResources(this.panelEx1, "panelEx1");
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            // 
            // Ixtador_TilingGridParameters
            // 
            this.AcceptButton = this.m_btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnCancel;
            this.ControlBox = false;
            this.Controls.Add(this.panelEx1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Ixtador_TilingGridParameters";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.m_groupPanel1.ResumeLayout(false);
            this.m_groupPanel1.PerformLayout();
            this.m_groupPanel2.ResumeLayout(false);
            this.m_groupPanel2.PerformLayout();
            this.panelEx1.ResumeLayout(false);
            this.panelEx1.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
