namespace ScanMaster
{
    partial class RectangularArrayDialog
    {
        private System.Collections.Generic.List<DevComponents.DotNetBar.ButtonX> _TurnDirectionButtons;
        private System.Collections.Generic.List<DevComponents.DotNetBar.ButtonX> _ScanDirectionButtons;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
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



        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RectangularArrayDialog));
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.labelX4 = new DevComponents.DotNetBar.LabelX();
            this.labelX5 = new DevComponents.DotNetBar.LabelX();
            this.txtbxArrayAngle = new Ixtador.Forms.NumericTextBox();
            this.txtbxColumnOffset = new Ixtador.Forms.NumericTextBox();
            this.txtbxRowOffset = new Ixtador.Forms.NumericTextBox();
            this.txtbxColumnCount = new Ixtador.Forms.NumericTextBox();
            this.txtbxRowCount = new Ixtador.Forms.NumericTextBox();
            this.OkButton = new DevComponents.DotNetBar.ButtonX();
            this.CloseButton = new DevComponents.DotNetBar.ButtonX();
            this.groupPanel1 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.labelX10 = new DevComponents.DotNetBar.LabelX();
            this.ClockwiseFromLeftToRightButton = new DevComponents.DotNetBar.ButtonX();
            this.ClockwiseFromTopToBottomButton = new DevComponents.DotNetBar.ButtonX();
            this.ClockwiseFromBottomToTopButton = new DevComponents.DotNetBar.ButtonX();
            this.ClockwiseFromRightToLeftButton = new DevComponents.DotNetBar.ButtonX();
            this.Left2RightButton = new DevComponents.DotNetBar.ButtonX();
            this.Right2LeftButton = new DevComponents.DotNetBar.ButtonX();
            this.Top2BottomButton = new DevComponents.DotNetBar.ButtonX();
            this.Bottom2TopButton = new DevComponents.DotNetBar.ButtonX();
            this.labelX8 = new DevComponents.DotNetBar.LabelX();
            this.labelX9 = new DevComponents.DotNetBar.LabelX();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.myImageList = new System.Windows.Forms.ImageList(this.components);
            this.DirectionImageList = new System.Windows.Forms.ImageList(this.components);
            this.groupPanel1.SuspendLayout();
            this.panelEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelX1
            // 
            resources.ApplyResources(this.labelX1, "labelX1");
            this.labelX1.Name = "labelX1";
            // 
            // labelX2
            // 
            resources.ApplyResources(this.labelX2, "labelX2");
            this.labelX2.Name = "labelX2";
            // 
            // labelX3
            // 
            resources.ApplyResources(this.labelX3, "labelX3");
            this.labelX3.Name = "labelX3";
            // 
            // labelX4
            // 
            resources.ApplyResources(this.labelX4, "labelX4");
            this.labelX4.Name = "labelX4";
            // 
            // labelX5
            // 
            resources.ApplyResources(this.labelX5, "labelX5");
            this.labelX5.Name = "labelX5";
            // 
            // txtbxArrayAngle
            // 
            this.txtbxArrayAngle.AllowEmptyText = false;
            this.txtbxArrayAngle.AllowEqualToMaximumLimit = true;
            this.txtbxArrayAngle.AllowEqualToMinimumLimit = true;
            this.txtbxArrayAngle.AllowIntegersOnly = false;
            this.txtbxArrayAngle.BackColor = System.Drawing.SystemColors.Window;
            this.txtbxArrayAngle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtbxArrayAngle.ErrorMessageShowingDelay = 3000;
            resources.ApplyResources(this.txtbxArrayAngle, "txtbxArrayAngle");
            this.txtbxArrayAngle.MaximumAllowed = 360D;
            this.txtbxArrayAngle.MinimumAllowed = 1D;
            this.txtbxArrayAngle.Name = "txtbxArrayAngle";
            this.txtbxArrayAngle.NegativeNotAllowed = false;
            this.txtbxArrayAngle.ShowErrorMessageAtTextChange = false;
            this.txtbxArrayAngle.ShowScientificNotations = false;
            this.txtbxArrayAngle.ShowWatermarkText = false;
            this.txtbxArrayAngle.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
            this.txtbxArrayAngle.TextBoxValue = 1F;
            this.txtbxArrayAngle.TextFormat = "0.##";
            this.txtbxArrayAngle.Tooltip = "";
            this.txtbxArrayAngle.UseDefaultTabOrder = false;
            this.txtbxArrayAngle.WatermarkText = "";
            this.txtbxArrayAngle.ZeroNotAllowed = false;
            // 
            // txtbxColumnOffset
            // 
            this.txtbxColumnOffset.AllowEmptyText = false;
            this.txtbxColumnOffset.AllowEqualToMaximumLimit = true;
            this.txtbxColumnOffset.AllowEqualToMinimumLimit = true;
            this.txtbxColumnOffset.AllowIntegersOnly = false;
            this.txtbxColumnOffset.BackColor = System.Drawing.SystemColors.Window;
            this.txtbxColumnOffset.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtbxColumnOffset.ErrorMessageShowingDelay = 3000;
            resources.ApplyResources(this.txtbxColumnOffset, "txtbxColumnOffset");
            this.txtbxColumnOffset.MaximumAllowed = 20D;
            this.txtbxColumnOffset.MinimumAllowed = 0.001D;
            this.txtbxColumnOffset.Name = "txtbxColumnOffset";
            this.txtbxColumnOffset.NegativeNotAllowed = false;
            this.txtbxColumnOffset.ShowErrorMessageAtTextChange = false;
            this.txtbxColumnOffset.ShowScientificNotations = false;
            this.txtbxColumnOffset.ShowWatermarkText = false;
            this.txtbxColumnOffset.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
            this.txtbxColumnOffset.TextBoxValue = 1F;
            this.txtbxColumnOffset.TextFormat = "0.##";
            this.txtbxColumnOffset.Tooltip = "";
            this.txtbxColumnOffset.UseDefaultTabOrder = false;
            this.txtbxColumnOffset.WatermarkText = "";
            this.txtbxColumnOffset.ZeroNotAllowed = false;
            // 
            // txtbxRowOffset
            // 
            this.txtbxRowOffset.AllowEmptyText = false;
            this.txtbxRowOffset.AllowEqualToMaximumLimit = true;
            this.txtbxRowOffset.AllowEqualToMinimumLimit = true;
            this.txtbxRowOffset.AllowIntegersOnly = false;
            this.txtbxRowOffset.BackColor = System.Drawing.SystemColors.Window;
            this.txtbxRowOffset.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtbxRowOffset.ErrorMessageShowingDelay = 3000;
            resources.ApplyResources(this.txtbxRowOffset, "txtbxRowOffset");
            this.txtbxRowOffset.MaximumAllowed = 20D;
            this.txtbxRowOffset.MinimumAllowed = 0.001D;
            this.txtbxRowOffset.Name = "txtbxRowOffset";
            this.txtbxRowOffset.NegativeNotAllowed = false;
            this.txtbxRowOffset.ShowErrorMessageAtTextChange = false;
            this.txtbxRowOffset.ShowScientificNotations = false;
            this.txtbxRowOffset.ShowWatermarkText = false;
            this.txtbxRowOffset.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
            this.txtbxRowOffset.TextBoxValue = 1F;
            this.txtbxRowOffset.TextFormat = "0.##";
            this.txtbxRowOffset.Tooltip = "";
            this.txtbxRowOffset.UseDefaultTabOrder = false;
            this.txtbxRowOffset.WatermarkText = "";
            this.txtbxRowOffset.ZeroNotAllowed = false;
            // 
            // txtbxColumnCount
            // 
            this.txtbxColumnCount.AllowEmptyText = false;
            this.txtbxColumnCount.AllowEqualToMaximumLimit = true;
            this.txtbxColumnCount.AllowEqualToMinimumLimit = true;
            this.txtbxColumnCount.AllowIntegersOnly = false;
            this.txtbxColumnCount.BackColor = System.Drawing.SystemColors.Window;
            this.txtbxColumnCount.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtbxColumnCount.ErrorMessageShowingDelay = 3000;
            resources.ApplyResources(this.txtbxColumnCount, "txtbxColumnCount");
            this.txtbxColumnCount.MaximumAllowed = 2147483647D;
            this.txtbxColumnCount.MinimumAllowed = 2D;
            this.txtbxColumnCount.Name = "txtbxColumnCount";
            this.txtbxColumnCount.NegativeNotAllowed = false;
            this.txtbxColumnCount.ShowErrorMessageAtTextChange = false;
            this.txtbxColumnCount.ShowScientificNotations = false;
            this.txtbxColumnCount.ShowWatermarkText = false;
            this.txtbxColumnCount.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
            this.txtbxColumnCount.TextBoxValue = 2F;
            this.txtbxColumnCount.TextFormat = "0.##";
            this.txtbxColumnCount.Tooltip = "";
            this.txtbxColumnCount.UseDefaultTabOrder = false;
            this.txtbxColumnCount.WatermarkText = "";
            this.txtbxColumnCount.ZeroNotAllowed = false;
            // 
            // txtbxRowCount
            // 
            this.txtbxRowCount.AllowEmptyText = false;
            this.txtbxRowCount.AllowEqualToMaximumLimit = true;
            this.txtbxRowCount.AllowEqualToMinimumLimit = true;
            this.txtbxRowCount.AllowIntegersOnly = false;
            this.txtbxRowCount.BackColor = System.Drawing.SystemColors.Window;
            this.txtbxRowCount.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtbxRowCount.ErrorMessageShowingDelay = 3000;
            resources.ApplyResources(this.txtbxRowCount, "txtbxRowCount");
            this.txtbxRowCount.MaximumAllowed = 2147483647D;
            this.txtbxRowCount.MinimumAllowed = 2D;
            this.txtbxRowCount.Name = "txtbxRowCount";
            this.txtbxRowCount.NegativeNotAllowed = false;
            this.txtbxRowCount.ShowErrorMessageAtTextChange = false;
            this.txtbxRowCount.ShowScientificNotations = false;
            this.txtbxRowCount.ShowWatermarkText = false;
            this.txtbxRowCount.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
            this.txtbxRowCount.TextBoxValue = 2F;
            this.txtbxRowCount.TextFormat = "0.##";
            this.txtbxRowCount.Tooltip = "";
            this.txtbxRowCount.UseDefaultTabOrder = false;
            this.txtbxRowCount.WatermarkText = "";
            this.txtbxRowCount.ZeroNotAllowed = false;
            // 
            // OkButton
            // 
            this.OkButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.OkButton.BackColor = System.Drawing.Color.Transparent;
            this.OkButton.ColorTable = DevComponents.DotNetBar.eButtonColor.DarkBlue;
            this.OkButton.DialogResult = System.Windows.Forms.DialogResult.None;
            resources.ApplyResources(this.OkButton, "OkButton");
            this.OkButton.Name = "OkButton";
            this.OkButton.Click += new System.EventHandler(this.CloseCancelButton_Click);
            // 
            // CloseButton
            // 
            this.CloseButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.CloseButton.BackColor = System.Drawing.Color.Transparent;
            this.CloseButton.ColorTable = DevComponents.DotNetBar.eButtonColor.DarkBlue;
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.None;
            resources.ApplyResources(this.CloseButton, "C");
            this.CloseButton.Name = "C";
            this.CloseButton.Click += new System.EventHandler(this.CloseOKbutton_Click);
            // 
            // groupPanel1
            // 
            this.groupPanel1.BackColor = System.Drawing.Color.Transparent;
            this.groupPanel1.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupPanel1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupPanel1.Controls.Add(this.labelX10);
            this.groupPanel1.Controls.Add(this.ClockwiseFromLeftToRightButton);
            this.groupPanel1.Controls.Add(this.ClockwiseFromTopToBottomButton);
            this.groupPanel1.Controls.Add(this.ClockwiseFromBottomToTopButton);
            this.groupPanel1.Controls.Add(this.ClockwiseFromRightToLeftButton);
            this.groupPanel1.Controls.Add(this.Left2RightButton);
            this.groupPanel1.Controls.Add(this.Right2LeftButton);
            this.groupPanel1.Controls.Add(this.Top2BottomButton);
            this.groupPanel1.Controls.Add(this.Bottom2TopButton);
            this.groupPanel1.Controls.Add(this.labelX8);
            this.groupPanel1.Controls.Add(this.labelX9);
            this.groupPanel1.Controls.Add(this.labelX1);
            this.groupPanel1.Controls.Add(this.txtbxRowCount);
            this.groupPanel1.Controls.Add(this.labelX2);
            this.groupPanel1.Controls.Add(this.txtbxColumnCount);
            this.groupPanel1.Controls.Add(this.labelX3);
            this.groupPanel1.Controls.Add(this.txtbxRowOffset);
            this.groupPanel1.Controls.Add(this.labelX4);
            this.groupPanel1.Controls.Add(this.txtbxColumnOffset);
            this.groupPanel1.Controls.Add(this.labelX5);
            this.groupPanel1.Controls.Add(this.txtbxArrayAngle);
            resources.ApplyResources(this.groupPanel1, "groupPanel1");
            this.groupPanel1.Name = "groupPanel1";
            // 
            // 
            // 
            this.groupPanel1.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupPanel1.Style.BackColorGradientAngle = 90;
            this.groupPanel1.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupPanel1.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel1.Style.BorderBottomWidth = 1;
            this.groupPanel1.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupPanel1.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel1.Style.BorderLeftWidth = 1;
            this.groupPanel1.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel1.Style.BorderRightWidth = 1;
            this.groupPanel1.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel1.Style.BorderTopWidth = 1;
            this.groupPanel1.Style.CornerDiameter = 4;
            this.groupPanel1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupPanel1.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.groupPanel1.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            // 
            // labelX10
            // 
            resources.ApplyResources(this.labelX10, "labelX10");
            this.labelX10.Name = "labelX10";
            // 
            // ClockwiseFromLeftToRightButton
            // 
            this.ClockwiseFromLeftToRightButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.ClockwiseFromLeftToRightButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.ClockwiseFromLeftToRightButton.Image = ((System.Drawing.Image)(resources.GetObject("ClockwiseFromLeftToRightButton.Image")));
            resources.ApplyResources(this.ClockwiseFromLeftToRightButton, "ClockwiseFromLeftToRightButton");
            this.ClockwiseFromLeftToRightButton.Name = "ClockwiseFromLeftToRightButton";
            this.ClockwiseFromLeftToRightButton.Click += new System.EventHandler(this.TurnDirectionButton_Click);
            // 
            // ClockwiseFromTopToBottomButton
            // 
            this.ClockwiseFromTopToBottomButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.ClockwiseFromTopToBottomButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.ClockwiseFromTopToBottomButton.Image = ((System.Drawing.Image)(resources.GetObject("ClockwiseFromTopToBottomButton.Image")));
            resources.ApplyResources(this.ClockwiseFromTopToBottomButton, "ClockwiseFromTopToBottomButton");
            this.ClockwiseFromTopToBottomButton.Name = "ClockwiseFromTopToBottomButton";
            this.ClockwiseFromTopToBottomButton.Click += new System.EventHandler(this.TurnDirectionButton_Click);
            // 
            // ClockwiseFromBottomToTopButton
            // 
            this.ClockwiseFromBottomToTopButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.ClockwiseFromBottomToTopButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.ClockwiseFromBottomToTopButton.Image = ((System.Drawing.Image)(resources.GetObject("ClockwiseFromBottomToTopButton.Image")));
            resources.ApplyResources(this.ClockwiseFromBottomToTopButton, "ClockwiseFromBottomToTopButton");
            this.ClockwiseFromBottomToTopButton.Name = "ClockwiseFromBottomToTopButton";
            this.ClockwiseFromBottomToTopButton.Click += new System.EventHandler(this.TurnDirectionButton_Click);
            // 
            // ClockwiseFromRightToLeftButton
            // 
            this.ClockwiseFromRightToLeftButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.ClockwiseFromRightToLeftButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.ClockwiseFromRightToLeftButton.Image = ((System.Drawing.Image)(resources.GetObject("ClockwiseFromRightToLeftButton.Image")));
            resources.ApplyResources(this.ClockwiseFromRightToLeftButton, "ClockwiseFromRightToLeftButton");
            this.ClockwiseFromRightToLeftButton.Name = "ClockwiseFromRightToLeftButton";
            this.ClockwiseFromRightToLeftButton.Click += new System.EventHandler(this.TurnDirectionButton_Click);
            // 
            // Left2RightButton
            // 
            this.Left2RightButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.Left2RightButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.Left2RightButton.Image = ((System.Drawing.Image)(resources.GetObject("Left2RightButton.Image")));
            resources.ApplyResources(this.Left2RightButton, "Left2RightButton");
            this.Left2RightButton.Name = "Left2RightButton";
            this.Left2RightButton.Click += new System.EventHandler(this.ScanDirectionButton_Click);
            // 
            // Right2LeftButton
            // 
            this.Right2LeftButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.Right2LeftButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.Right2LeftButton.Image = ((System.Drawing.Image)(resources.GetObject("Right2LeftButton.Image")));
            resources.ApplyResources(this.Right2LeftButton, "Right2LeftButton");
            this.Right2LeftButton.Name = "Right2LeftButton";
            this.Right2LeftButton.Click += new System.EventHandler(this.ScanDirectionButton_Click);
            // 
            // Top2BottomButton
            // 
            this.Top2BottomButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.Top2BottomButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.Top2BottomButton.Image = ((System.Drawing.Image)(resources.GetObject("Top2BottomButton.Image")));
            resources.ApplyResources(this.Top2BottomButton, "Top2BottomButton");
            this.Top2BottomButton.Name = "Top2BottomButton";
            this.Top2BottomButton.Click += new System.EventHandler(this.ScanDirectionButton_Click);
            // 
            // Bottom2TopButton
            // 
            this.Bottom2TopButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.Bottom2TopButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.Bottom2TopButton.Image = ((System.Drawing.Image)(resources.GetObject("Bottom2TopButton.Image")));
            resources.ApplyResources(this.Bottom2TopButton, "Bottom2TopButton");
            this.Bottom2TopButton.Name = "Bottom2TopButton";
            this.Bottom2TopButton.Click += new System.EventHandler(this.ScanDirectionButton_Click);
            // 
            // labelX8
            // 
            resources.ApplyResources(this.labelX8, "labelX8");
            this.labelX8.Name = "labelX8";
            // 
            // labelX9
            // 
            resources.ApplyResources(this.labelX9, "labelX9");
            this.labelX9.Name = "labelX9";
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.panelEx1.Controls.Add(this.groupPanel1);
            this.panelEx1.Controls.Add(this.CloseButton);
            this.panelEx1.Controls.Add(this.OkButton);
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
            // myImageList
            // 
            this.myImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.myImageList, "myImageList");
            this.myImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // DirectionImageList
            // 
            this.DirectionImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("DirectionImageList.ImageStream")));
            this.DirectionImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.DirectionImageList.Images.SetKeyName(0, "ClockWise_Left2Right.png");
            this.DirectionImageList.Images.SetKeyName(1, "ClockWise_Left2Right_Hover.png");
            this.DirectionImageList.Images.SetKeyName(2, "ClockWise_Right2Left.png");
            this.DirectionImageList.Images.SetKeyName(3, "ClockWise_Right2Left_Hover.png");
            this.DirectionImageList.Images.SetKeyName(4, "ClockWise_Top2Bottom.png");
            this.DirectionImageList.Images.SetKeyName(5, "ClockWise_Top2Bottom_Hover.png");
            this.DirectionImageList.Images.SetKeyName(6, "ClockWise_Bottom2Top.png");
            this.DirectionImageList.Images.SetKeyName(7, "ClockWise_Bottom2Top_Hover.png");
            this.DirectionImageList.Images.SetKeyName(8, "AntiClockWise_Left2Right.png");
            this.DirectionImageList.Images.SetKeyName(9, "AntiClockWise_Left2Right_Hover.png");
            this.DirectionImageList.Images.SetKeyName(10, "AntiClockWise_Right2Left.png");
            this.DirectionImageList.Images.SetKeyName(11, "AntiClockWise_Right2Left_Hover.png");
            this.DirectionImageList.Images.SetKeyName(12, "AntiClockWise_Top2Bottom.png");
            this.DirectionImageList.Images.SetKeyName(13, "AntiClockWise_Top2Bottom_Hover.png");
            this.DirectionImageList.Images.SetKeyName(14, "AntiClockWise_Bottom2Top.png");
            this.DirectionImageList.Images.SetKeyName(15, "AntiClockWise_Bottom2Top_Hover.png");
            // 
            // RectangularArrayDialog
            // 
            this.AcceptButton = this.CloseButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.OkButton;
            this.ControlBox = false;
            this.Controls.Add(this.panelEx1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RectangularArrayDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.groupPanel1.ResumeLayout(false);
            this.groupPanel1.PerformLayout();
            this.panelEx1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DevComponents.DotNetBar.Controls.GroupPanel groupPanel1;
        private DevComponents.DotNetBar.LabelX labelX1;
        private DevComponents.DotNetBar.LabelX labelX2;
        private DevComponents.DotNetBar.LabelX labelX3;
        private DevComponents.DotNetBar.LabelX labelX4;
        private DevComponents.DotNetBar.LabelX labelX5;
        private Ixtador.Forms.NumericTextBox txtbxArrayAngle;
        private Ixtador.Forms.NumericTextBox txtbxColumnOffset;
        private Ixtador.Forms.NumericTextBox txtbxRowOffset;
        private Ixtador.Forms.NumericTextBox txtbxColumnCount;
        private Ixtador.Forms.NumericTextBox txtbxRowCount;
        private DevComponents.DotNetBar.ButtonX OkButton;
        private DevComponents.DotNetBar.ButtonX CloseButton;
        private DevComponents.DotNetBar.LabelX labelX10;
        private DevComponents.DotNetBar.ButtonX ClockwiseFromLeftToRightButton;
        private DevComponents.DotNetBar.ButtonX ClockwiseFromTopToBottomButton;
        private DevComponents.DotNetBar.ButtonX ClockwiseFromBottomToTopButton;
        private DevComponents.DotNetBar.ButtonX ClockwiseFromRightToLeftButton;
        private DevComponents.DotNetBar.ButtonX Left2RightButton;
        private DevComponents.DotNetBar.ButtonX Right2LeftButton;
        private DevComponents.DotNetBar.ButtonX Top2BottomButton;
        private DevComponents.DotNetBar.ButtonX Bottom2TopButton;
        private DevComponents.DotNetBar.LabelX labelX8;
        private DevComponents.DotNetBar.LabelX labelX9;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private System.Windows.Forms.ImageList myImageList;
        private System.Windows.Forms.ImageList DirectionImageList;
    }
}
