namespace ScanMaster.Dialogs {
    partial class ArrayForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArrayForm));
			this._pnlRectangularArrayProperties = new DevComponents.DotNetBar.Controls.GroupPanel();
			this.label1 = new DevComponents.DotNetBar.LabelX();
			this._cellScanLeft = new DevComponents.DotNetBar.ButtonX();
			this._cellScanUp = new DevComponents.DotNetBar.ButtonX();
			this._cellScanRight = new DevComponents.DotNetBar.ButtonX();
			this._cellScanDown = new DevComponents.DotNetBar.ButtonX();
			this._scanFromTopRight = new DevComponents.DotNetBar.ButtonX();
			this._scanFromTopLeft = new DevComponents.DotNetBar.ButtonX();
			this._scanFromBottomRight = new DevComponents.DotNetBar.ButtonX();
			this._scanFromBottomLeft = new DevComponents.DotNetBar.ButtonX();
			this.label2 = new DevComponents.DotNetBar.LabelX();
			this.label3 = new DevComponents.DotNetBar.LabelX();
			this._removeSource = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.label4 = new DevComponents.DotNetBar.LabelX();
			this.label5 = new DevComponents.DotNetBar.LabelX();
			this.label6 = new DevComponents.DotNetBar.LabelX();
			this.label7 = new DevComponents.DotNetBar.LabelX();
			this.label8 = new DevComponents.DotNetBar.LabelX();
			this._rectangularArrayAngle = new Ixtador.Forms.NumericTextBox();
			this._rectangularColumnOffset = new Ixtador.Forms.NumericTextBox();
			this._rectangularRowOffset = new Ixtador.Forms.NumericTextBox();
			this._rectangularColumnCount = new Ixtador.Forms.NumericTextBox();
			this._rectangularRowCount = new Ixtador.Forms.NumericTextBox();
			this._rectangularArray = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this._polarArray = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this._pnlRectangularArray = new DevComponents.DotNetBar.PanelEx();
			this._pnlPolarArray = new DevComponents.DotNetBar.PanelEx();
			this._pnlPolarArrayProperties = new DevComponents.DotNetBar.Controls.GroupPanel();
			this._pnlOriginPoint = new DevComponents.DotNetBar.Controls.GroupPanel();
			this._fromBottomLeft = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this._fromCenter = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this._fromBottomRight = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this._fromCenterRight = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this._fromBottomCenter = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this._fromTopRight = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this._fromTopCenter = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this._fromTopLeft = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this._fromCenterLeft = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.label9 = new DevComponents.DotNetBar.LabelX();
			this._polarRemoveSource = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this._rotateEachItem = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this._lockAngleBetweenItems = new DevComponents.DotNetBar.ButtonX();
			this._lockNumberOfItems = new DevComponents.DotNetBar.ButtonX();
			this._lockTotalSweepAngle = new DevComponents.DotNetBar.ButtonX();
			this.label10 = new DevComponents.DotNetBar.LabelX();
			this._numberOfItem = new Ixtador.Forms.NumericTextBox();
			this._arrayRadius = new Ixtador.Forms.NumericTextBox();
			this._startingAngle = new Ixtador.Forms.NumericTextBox();
			this._canvasX = new Ixtador.Forms.NumericTextBox();
			this.label11 = new DevComponents.DotNetBar.LabelX();
			this.label12 = new DevComponents.DotNetBar.LabelX();
			this._canvasY = new Ixtador.Forms.NumericTextBox();
			this.label13 = new DevComponents.DotNetBar.LabelX();
			this.label14 = new DevComponents.DotNetBar.LabelX();
			this.label15 = new DevComponents.DotNetBar.LabelX();
			this.label16 = new DevComponents.DotNetBar.LabelX();
			this._totalSweepAngle = new Ixtador.Forms.NumericTextBox();
			this._angleBetweenItems = new Ixtador.Forms.NumericTextBox();
			this._okButton = new DevComponents.DotNetBar.ButtonX();
			this._cancelButton = new DevComponents.DotNetBar.ButtonX();
			this._pnlArrayTypeRadioButtons = new DevComponents.DotNetBar.PanelEx();
			this._pnlMain = new DevComponents.DotNetBar.PanelEx();
			this._buttonImageList = new System.Windows.Forms.ImageList(this.components);
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this._pnlRectangularArrayProperties.SuspendLayout();
			this._pnlRectangularArray.SuspendLayout();
			this._pnlPolarArray.SuspendLayout();
			this._pnlPolarArrayProperties.SuspendLayout();
			this._pnlOriginPoint.SuspendLayout();
			this._pnlArrayTypeRadioButtons.SuspendLayout();
			this._pnlMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// _pnlRectangularArrayProperties
			// 
			this._pnlRectangularArrayProperties.CanvasColor = System.Drawing.SystemColors.Control;
			this._pnlRectangularArrayProperties.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this._pnlRectangularArrayProperties.Controls.Add(this.label1);
			this._pnlRectangularArrayProperties.Controls.Add(this._cellScanLeft);
			this._pnlRectangularArrayProperties.Controls.Add(this._cellScanUp);
			this._pnlRectangularArrayProperties.Controls.Add(this._cellScanRight);
			this._pnlRectangularArrayProperties.Controls.Add(this._cellScanDown);
			this._pnlRectangularArrayProperties.Controls.Add(this._scanFromTopRight);
			this._pnlRectangularArrayProperties.Controls.Add(this._scanFromTopLeft);
			this._pnlRectangularArrayProperties.Controls.Add(this._scanFromBottomRight);
			this._pnlRectangularArrayProperties.Controls.Add(this._scanFromBottomLeft);
			this._pnlRectangularArrayProperties.Controls.Add(this.label2);
			this._pnlRectangularArrayProperties.Controls.Add(this.label3);
			this._pnlRectangularArrayProperties.Controls.Add(this._removeSource);
			this._pnlRectangularArrayProperties.Controls.Add(this.label4);
			this._pnlRectangularArrayProperties.Controls.Add(this.label5);
			this._pnlRectangularArrayProperties.Controls.Add(this.label6);
			this._pnlRectangularArrayProperties.Controls.Add(this.label7);
			this._pnlRectangularArrayProperties.Controls.Add(this.label8);
			this._pnlRectangularArrayProperties.Controls.Add(this._rectangularArrayAngle);
			this._pnlRectangularArrayProperties.Controls.Add(this._rectangularColumnOffset);
			this._pnlRectangularArrayProperties.Controls.Add(this._rectangularRowOffset);
			this._pnlRectangularArrayProperties.Controls.Add(this._rectangularColumnCount);
			this._pnlRectangularArrayProperties.Controls.Add(this._rectangularRowCount);
            resources.ApplyResources(this._pnlRectangularArrayProperties, "_pnlRectangularArrayProperties");
            this._pnlRectangularArrayProperties.Name = "_pnlRectangularArrayProperties";
			// 
			// 
			// 
			this._pnlRectangularArrayProperties.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this._pnlRectangularArrayProperties.Style.BackColorGradientAngle = 90;
			this._pnlRectangularArrayProperties.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this._pnlRectangularArrayProperties.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this._pnlRectangularArrayProperties.Style.BorderBottomWidth = 1;
			this._pnlRectangularArrayProperties.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this._pnlRectangularArrayProperties.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this._pnlRectangularArrayProperties.Style.BorderLeftWidth = 1;
			this._pnlRectangularArrayProperties.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this._pnlRectangularArrayProperties.Style.BorderRightWidth = 1;
			this._pnlRectangularArrayProperties.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this._pnlRectangularArrayProperties.Style.BorderTopWidth = 1;
			this._pnlRectangularArrayProperties.Style.CornerDiameter = 4;
			this._pnlRectangularArrayProperties.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
			this._pnlRectangularArrayProperties.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
			this._pnlRectangularArrayProperties.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this._pnlRectangularArrayProperties.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
			this._pnlRectangularArrayProperties.TabStop = false;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// _cellScanLeft
			// 
			this._cellScanLeft.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this._cellScanLeft.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			this._cellScanLeft.Image = ((System.Drawing.Image)(resources.GetObject("_cellScanLeft.Image")));
			resources.ApplyResources(this._cellScanLeft, "_cellScanLeft");
			this._cellScanLeft.Name = "_cellScanLeft";
			this._cellScanLeft.Click += new System.EventHandler(this.OnRectangularArrayCellScanningDirectionButtonClicked);
			// 
			// _cellScanUp
			// 
			this._cellScanUp.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this._cellScanUp.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			this._cellScanUp.Image = ((System.Drawing.Image)(resources.GetObject("_cellScanUp.Image")));
			resources.ApplyResources(this._cellScanUp, "_cellScanUp");
			this._cellScanUp.Name = "_cellScanUp";
			this._cellScanUp.Click += new System.EventHandler(this.OnRectangularArrayCellScanningDirectionButtonClicked);
			// 
			// _cellScanRight
			// 
			this._cellScanRight.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this._cellScanRight.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			this._cellScanRight.Image = ((System.Drawing.Image)(resources.GetObject("_cellScanRight.Image")));
			resources.ApplyResources(this._cellScanRight, "_cellScanRight");
			this._cellScanRight.Name = "_cellScanRight";
			this._cellScanRight.Click += new System.EventHandler(this.OnRectangularArrayCellScanningDirectionButtonClicked);
			// 
			// _cellScanDown
			// 
			this._cellScanDown.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this._cellScanDown.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			this._cellScanDown.Image = ((System.Drawing.Image)(resources.GetObject("_cellScanDown.Image")));
			resources.ApplyResources(this._cellScanDown, "_cellScanDown");
			this._cellScanDown.Name = "_cellScanDown";
			this._cellScanDown.Click += new System.EventHandler(this.OnRectangularArrayCellScanningDirectionButtonClicked);
			// 
			// _scanFromTopRight
			// 
			this._scanFromTopRight.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this._scanFromTopRight.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			this._scanFromTopRight.Image = ((System.Drawing.Image)(resources.GetObject("_scanFromTopRight.Image")));
			resources.ApplyResources(this._scanFromTopRight, "_scanFromTopRight");
			this._scanFromTopRight.Name = "_scanFromTopRight";
			this._scanFromTopRight.Click += new System.EventHandler(this.OnRectangularArrayScanningDirectionButtonClicked);
			// 
			// _scanFromTopLeft
			// 
			this._scanFromTopLeft.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this._scanFromTopLeft.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			this._scanFromTopLeft.Image = ((System.Drawing.Image)(resources.GetObject("_scanFromTopLeft.Image")));
			resources.ApplyResources(this._scanFromTopLeft, "_scanFromTopLeft");
			this._scanFromTopLeft.Name = "_scanFromTopLeft";
			this._scanFromTopLeft.Click += new System.EventHandler(this.OnRectangularArrayScanningDirectionButtonClicked);
			// 
			// _scanFromBottomRight
			// 
			this._scanFromBottomRight.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this._scanFromBottomRight.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			this._scanFromBottomRight.Image = ((System.Drawing.Image)(resources.GetObject("_scanFromBottomRight.Image")));
			resources.ApplyResources(this._scanFromBottomRight, "_scanFromBottomRight");
			this._scanFromBottomRight.Name = "_scanFromBottomRight";
			this._scanFromBottomRight.Click += new System.EventHandler(this.OnRectangularArrayScanningDirectionButtonClicked);
			// 
			// _scanFromBottomLeft
			// 
			this._scanFromBottomLeft.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this._scanFromBottomLeft.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			this._scanFromBottomLeft.Image = ((System.Drawing.Image)(resources.GetObject("_scanFromBottomLeft.Image")));
			resources.ApplyResources(this._scanFromBottomLeft, "_scanFromBottomLeft");
			this._scanFromBottomLeft.Name = "_scanFromBottomLeft";
			this._scanFromBottomLeft.Click += new System.EventHandler(this.OnRectangularArrayScanningDirectionButtonClicked);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// _removeSource
			// 
            resources.ApplyResources(this._removeSource, "_removeSource");
			this._removeSource.Checked = true;
			this._removeSource.CheckState = System.Windows.Forms.CheckState.Checked;
			this._removeSource.CheckValue = "Y";
			this._removeSource.Name = "_removeSource";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// _rectangularArrayAngle
			// 
			this._rectangularArrayAngle.AllowEmptyText = false;
			this._rectangularArrayAngle.AllowEqualToMaximumLimit = true;
			this._rectangularArrayAngle.AllowEqualToMinimumLimit = true;
			this._rectangularArrayAngle.AllowIntegersOnly = false;
			this._rectangularArrayAngle.BackColor = System.Drawing.SystemColors.Window;
			this._rectangularArrayAngle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._rectangularArrayAngle.ErrorMessageShowingDelay = 0;
			resources.ApplyResources(this._rectangularArrayAngle, "_rectangularArrayAngle");
			this._rectangularArrayAngle.MaximumAllowed = 360F;
			this._rectangularArrayAngle.MinimumAllowed = 0F;
			this._rectangularArrayAngle.Name = "_rectangularArrayAngle";
			this._rectangularArrayAngle.NegativeNotAllowed = true;
			this._rectangularArrayAngle.ShowErrorMessageAtTextChange = false;
			this._rectangularArrayAngle.ShowScientificNotations = true;
			this._rectangularArrayAngle.ShowWatermarkText = false;
			this._rectangularArrayAngle.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
			this._rectangularArrayAngle.TextBoxValue = 0F;
			this._rectangularArrayAngle.TextFormat = "###.###";
			this._rectangularArrayAngle.Tooltip = "";
			this._rectangularArrayAngle.UseDefaultTabOrder = false;
			this._rectangularArrayAngle.WatermarkText = "";
			this._rectangularArrayAngle.ZeroNotAllowed = false;
			// 
			// _rectangularColumnOffset
			// 
			this._rectangularColumnOffset.AllowEmptyText = false;
			this._rectangularColumnOffset.AllowEqualToMaximumLimit = true;
			this._rectangularColumnOffset.AllowEqualToMinimumLimit = true;
			this._rectangularColumnOffset.AllowIntegersOnly = false;
			this._rectangularColumnOffset.BackColor = System.Drawing.SystemColors.Window;
			this._rectangularColumnOffset.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._rectangularColumnOffset.ErrorMessageShowingDelay = 0;
			resources.ApplyResources(this._rectangularColumnOffset, "_rectangularColumnOffset");
			this._rectangularColumnOffset.MaximumAllowed = 1000F;
			this._rectangularColumnOffset.MinimumAllowed = -1000F;
			this._rectangularColumnOffset.Name = "_rectangularColumnOffset";
			this._rectangularColumnOffset.NegativeNotAllowed = false;
			this._rectangularColumnOffset.ShowErrorMessageAtTextChange = false;
			this._rectangularColumnOffset.ShowScientificNotations = true;
			this._rectangularColumnOffset.ShowWatermarkText = false;
			this._rectangularColumnOffset.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
			this._rectangularColumnOffset.TextBoxValue = 0.5F;
			this._rectangularColumnOffset.TextFormat = "###.###";
			this._rectangularColumnOffset.Tooltip = "";
			this._rectangularColumnOffset.UseDefaultTabOrder = false;
			this._rectangularColumnOffset.WatermarkText = "";
			this._rectangularColumnOffset.ZeroNotAllowed = false;
			// 
			// _rectangularRowOffset
			// 
			this._rectangularRowOffset.AllowEmptyText = false;
			this._rectangularRowOffset.AllowEqualToMaximumLimit = true;
			this._rectangularRowOffset.AllowEqualToMinimumLimit = true;
			this._rectangularRowOffset.AllowIntegersOnly = false;
			this._rectangularRowOffset.BackColor = System.Drawing.SystemColors.Window;
			this._rectangularRowOffset.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._rectangularRowOffset.ErrorMessageShowingDelay = 0;
			resources.ApplyResources(this._rectangularRowOffset, "_rectangularRowOffset");
			this._rectangularRowOffset.MaximumAllowed = 1000F;
			this._rectangularRowOffset.MinimumAllowed = -1000F;
			this._rectangularRowOffset.Name = "_rectangularRowOffset";
			this._rectangularRowOffset.NegativeNotAllowed = false;
			this._rectangularRowOffset.ShowErrorMessageAtTextChange = false;
			this._rectangularRowOffset.ShowScientificNotations = true;
			this._rectangularRowOffset.ShowWatermarkText = false;
			this._rectangularRowOffset.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
			this._rectangularRowOffset.TextBoxValue = 0.5F;
			this._rectangularRowOffset.TextFormat = "###.###";
			this._rectangularRowOffset.Tooltip = "";
			this._rectangularRowOffset.UseDefaultTabOrder = false;
			this._rectangularRowOffset.WatermarkText = "";
			this._rectangularRowOffset.ZeroNotAllowed = false;
			// 
			// _rectangularColumnCount
			// 
			this._rectangularColumnCount.AllowEmptyText = false;
			this._rectangularColumnCount.AllowEqualToMaximumLimit = true;
			this._rectangularColumnCount.AllowEqualToMinimumLimit = true;
			this._rectangularColumnCount.AllowIntegersOnly = true;
			this._rectangularColumnCount.BackColor = System.Drawing.SystemColors.Window;
			this._rectangularColumnCount.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._rectangularColumnCount.ErrorMessageShowingDelay = 0;
			resources.ApplyResources(this._rectangularColumnCount, "_rectangularColumnCount");
			this._rectangularColumnCount.MaximumAllowed = 1000F;
			this._rectangularColumnCount.MinimumAllowed = 1F;
			this._rectangularColumnCount.Name = "_rectangularColumnCount";
			this._rectangularColumnCount.NegativeNotAllowed = true;
			this._rectangularColumnCount.ShowErrorMessageAtTextChange = false;
			this._rectangularColumnCount.ShowScientificNotations = true;
			this._rectangularColumnCount.ShowWatermarkText = false;
			this._rectangularColumnCount.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
			this._rectangularColumnCount.TextBoxValue = 2F;
			this._rectangularColumnCount.TextFormat = "##0";
			this._rectangularColumnCount.Tooltip = "";
			this._rectangularColumnCount.UseDefaultTabOrder = false;
			this._rectangularColumnCount.WatermarkText = "";
			this._rectangularColumnCount.ZeroNotAllowed = true;
			// 
			// _rectangularRowCount
			// 
			this._rectangularRowCount.AllowEmptyText = false;
			this._rectangularRowCount.AllowEqualToMaximumLimit = true;
			this._rectangularRowCount.AllowEqualToMinimumLimit = true;
			this._rectangularRowCount.AllowIntegersOnly = true;
			this._rectangularRowCount.BackColor = System.Drawing.SystemColors.Window;
			this._rectangularRowCount.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._rectangularRowCount.ErrorMessageShowingDelay = 0;
			resources.ApplyResources(this._rectangularRowCount, "_rectangularRowCount");
			this._rectangularRowCount.MaximumAllowed = 1000F;
			this._rectangularRowCount.MinimumAllowed = 1F;
			this._rectangularRowCount.Name = "_rectangularRowCount";
			this._rectangularRowCount.NegativeNotAllowed = true;
			this._rectangularRowCount.ShowErrorMessageAtTextChange = false;
			this._rectangularRowCount.ShowScientificNotations = true;
			this._rectangularRowCount.ShowWatermarkText = false;
			this._rectangularRowCount.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
			this._rectangularRowCount.TextBoxValue = 2F;
			this._rectangularRowCount.TextFormat = "##0";
			this._rectangularRowCount.Tooltip = "";
			this._rectangularRowCount.UseDefaultTabOrder = false;
			this._rectangularRowCount.WatermarkText = "";
			this._rectangularRowCount.ZeroNotAllowed = true;
			// 
			// _rectangularArray
			// 
			resources.ApplyResources(this._rectangularArray, "_rectangularArray");
			this._rectangularArray.BackColor = System.Drawing.Color.Transparent;
			this._rectangularArray.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this._rectangularArray.Checked = true;
			this._rectangularArray.CheckState = System.Windows.Forms.CheckState.Checked;
			this._rectangularArray.CheckValue = "Y";
			this._rectangularArray.Name = "_rectangularArray";
			this._rectangularArray.TabStop = false;
			this._rectangularArray.CheckedChanged += new System.EventHandler(this.OnRoot_ArrayRadioButtonCheckChanged);
			// 
			// _polarArray
			// 
			resources.ApplyResources(this._polarArray, "_polarArray");
			this._polarArray.BackColor = System.Drawing.Color.Transparent;
			this._polarArray.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this._polarArray.Name = "_polarArray";
			this._polarArray.TabStop = false;
			this._polarArray.CheckedChanged += new System.EventHandler(this.OnRoot_ArrayRadioButtonCheckChanged);
			// 
			// _pnlRectangularArray
			// 
			this._pnlRectangularArray.Controls.Add(this._pnlRectangularArrayProperties);
			resources.ApplyResources(this._pnlRectangularArray, "_pnlRectangularArray");
			this._pnlRectangularArray.Name = "_pnlRectangularArray";
			this._pnlRectangularArray.TabStop = false;
			// 
			// _pnlPolarArray
			// 
			this._pnlPolarArray.Controls.Add(this._pnlPolarArrayProperties);
			resources.ApplyResources(this._pnlPolarArray, "_pnlPolarArray");
			this._pnlPolarArray.Name = "_pnlPolarArray";
			this._pnlPolarArray.TabStop = false;
			// 
			// _pnlPolarArrayProperties
			// 
			this._pnlPolarArrayProperties.CanvasColor = System.Drawing.SystemColors.Control;
			this._pnlPolarArrayProperties.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this._pnlPolarArrayProperties.Controls.Add(this._pnlOriginPoint);
			this._pnlPolarArrayProperties.Controls.Add(this.label9);
			this._pnlPolarArrayProperties.Controls.Add(this._polarRemoveSource);
			this._pnlPolarArrayProperties.Controls.Add(this._rotateEachItem);
			this._pnlPolarArrayProperties.Controls.Add(this._lockAngleBetweenItems);
			this._pnlPolarArrayProperties.Controls.Add(this._lockNumberOfItems);
			this._pnlPolarArrayProperties.Controls.Add(this._lockTotalSweepAngle);
			this._pnlPolarArrayProperties.Controls.Add(this.label10);
			this._pnlPolarArrayProperties.Controls.Add(this._numberOfItem);
			this._pnlPolarArrayProperties.Controls.Add(this._arrayRadius);
			this._pnlPolarArrayProperties.Controls.Add(this._startingAngle);
			this._pnlPolarArrayProperties.Controls.Add(this._canvasX);
			this._pnlPolarArrayProperties.Controls.Add(this.label11);
			this._pnlPolarArrayProperties.Controls.Add(this.label12);
			this._pnlPolarArrayProperties.Controls.Add(this._canvasY);
			this._pnlPolarArrayProperties.Controls.Add(this.label13);
			this._pnlPolarArrayProperties.Controls.Add(this.label14);
			this._pnlPolarArrayProperties.Controls.Add(this.label15);
			this._pnlPolarArrayProperties.Controls.Add(this.label16);
			this._pnlPolarArrayProperties.Controls.Add(this._totalSweepAngle);
			this._pnlPolarArrayProperties.Controls.Add(this._angleBetweenItems);
			resources.ApplyResources(this._pnlPolarArrayProperties, "_pnlPolarArrayProperties");
			this._pnlPolarArrayProperties.Name = "_pnlPolarArrayProperties";
			// 
			// 
			// 
			this._pnlPolarArrayProperties.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this._pnlPolarArrayProperties.Style.BackColorGradientAngle = 90;
			this._pnlPolarArrayProperties.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this._pnlPolarArrayProperties.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this._pnlPolarArrayProperties.Style.BorderBottomWidth = 1;
			this._pnlPolarArrayProperties.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this._pnlPolarArrayProperties.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this._pnlPolarArrayProperties.Style.BorderLeftWidth = 1;
			this._pnlPolarArrayProperties.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this._pnlPolarArrayProperties.Style.BorderRightWidth = 1;
			this._pnlPolarArrayProperties.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this._pnlPolarArrayProperties.Style.BorderTopWidth = 1;
			this._pnlPolarArrayProperties.Style.CornerDiameter = 4;
			this._pnlPolarArrayProperties.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
			this._pnlPolarArrayProperties.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
			this._pnlPolarArrayProperties.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this._pnlPolarArrayProperties.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
			this._pnlPolarArrayProperties.TabStop = false;
			// 
			// _pnlOriginPoint
			// 
			this._pnlOriginPoint.BackColor = System.Drawing.Color.Transparent;
			this._pnlOriginPoint.CanvasColor = System.Drawing.SystemColors.Control;
			this._pnlOriginPoint.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this._pnlOriginPoint.Controls.Add(this._fromBottomLeft);
			this._pnlOriginPoint.Controls.Add(this._fromCenter);
			this._pnlOriginPoint.Controls.Add(this._fromBottomRight);
			this._pnlOriginPoint.Controls.Add(this._fromCenterRight);
			this._pnlOriginPoint.Controls.Add(this._fromBottomCenter);
			this._pnlOriginPoint.Controls.Add(this._fromTopRight);
			this._pnlOriginPoint.Controls.Add(this._fromTopCenter);
			this._pnlOriginPoint.Controls.Add(this._fromTopLeft);
			this._pnlOriginPoint.Controls.Add(this._fromCenterLeft);
			this._pnlOriginPoint.Cursor = System.Windows.Forms.Cursors.Default;
			resources.ApplyResources(this._pnlOriginPoint, "_pnlOriginPoint");
			this._pnlOriginPoint.Name = "_pnlOriginPoint";
			// 
			// 
			// 
			this._pnlOriginPoint.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this._pnlOriginPoint.Style.BackColorGradientAngle = 90;
			this._pnlOriginPoint.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this._pnlOriginPoint.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this._pnlOriginPoint.Style.BorderBottomWidth = 1;
			this._pnlOriginPoint.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this._pnlOriginPoint.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this._pnlOriginPoint.Style.BorderLeftWidth = 1;
			this._pnlOriginPoint.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this._pnlOriginPoint.Style.BorderRightWidth = 1;
			this._pnlOriginPoint.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this._pnlOriginPoint.Style.BorderTopWidth = 1;
			this._pnlOriginPoint.Style.CornerDiameter = 4;
			this._pnlOriginPoint.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
			this._pnlOriginPoint.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
			this._pnlOriginPoint.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this._pnlOriginPoint.TitleImagePosition = DevComponents.DotNetBar.eTitleImagePosition.Left;
			// 
			// _fromBottomLeft
			// 
			this._fromBottomLeft.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			resources.ApplyResources(this._fromBottomLeft, "_fromBottomLeft");
			this._fromBottomLeft.Name = "_fromBottomLeft";
			this._fromBottomLeft.TabStop = false;
			// 
			// _fromCenter
			// 
			this._fromCenter.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			this._fromCenter.Checked = true;
			this._fromCenter.CheckState = System.Windows.Forms.CheckState.Checked;
			this._fromCenter.CheckValue = "Y";
			resources.ApplyResources(this._fromCenter, "_fromCenter");
			this._fromCenter.Name = "_fromCenter";
			// 
			// _fromBottomRight
			// 
			this._fromBottomRight.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			resources.ApplyResources(this._fromBottomRight, "_fromBottomRight");
			this._fromBottomRight.Name = "_fromBottomRight";
			this._fromBottomRight.TabStop = false;
			// 
			// _fromCenterRight
			// 
			this._fromCenterRight.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			resources.ApplyResources(this._fromCenterRight, "_fromCenterRight");
			this._fromCenterRight.Name = "_fromCenterRight";
			this._fromCenterRight.TabStop = false;
			// 
			// _fromBottomCenter
			// 
			this._fromBottomCenter.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			resources.ApplyResources(this._fromBottomCenter, "_fromBottomCenter");
			this._fromBottomCenter.Name = "_fromBottomCenter";
			this._fromBottomCenter.TabStop = false;
			// 
			// _fromTopRight
			// 
			this._fromTopRight.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			resources.ApplyResources(this._fromTopRight, "_fromTopRight");
			this._fromTopRight.Name = "_fromTopRight";
			this._fromTopRight.TabStop = false;
			// 
			// _fromTopCenter
			// 
			this._fromTopCenter.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			resources.ApplyResources(this._fromTopCenter, "_fromTopCenter");
			this._fromTopCenter.Name = "_fromTopCenter";
			this._fromTopCenter.TabStop = false;
			// 
			// _fromTopLeft
			// 
			this._fromTopLeft.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			resources.ApplyResources(this._fromTopLeft, "_fromTopLeft");
			this._fromTopLeft.Name = "_fromTopLeft";
			this._fromTopLeft.TabStop = false;
			// 
			// _fromCenterLeft
			// 
			this._fromCenterLeft.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
			resources.ApplyResources(this._fromCenterLeft, "_fromCenterLeft");
			this._fromCenterLeft.Name = "_fromCenterLeft";
			this._fromCenterLeft.TabStop = false;
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// _polarRemoveSource
			// 
			resources.ApplyResources(this._polarRemoveSource, "_polarRemoveSource");
			this._polarRemoveSource.Checked = true;
			this._polarRemoveSource.CheckState = System.Windows.Forms.CheckState.Checked;
			this._polarRemoveSource.CheckValue = "Y";
			this._polarRemoveSource.Name = "_polarRemoveSource";
			// 
			// _rotateEachItem
			// 
			resources.ApplyResources(this._rotateEachItem, "_rotateEachItem");
			this._rotateEachItem.Checked = true;
			this._rotateEachItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this._rotateEachItem.CheckValue = "Y";
			this._rotateEachItem.Name = "_rotateEachItem";
			// 
			// _lockAngleBetweenItems
			// 
			this._lockAngleBetweenItems.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this._lockAngleBetweenItems.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			this._lockAngleBetweenItems.Image = global::ScanMaster.Properties.Resources.Unlock;
			resources.ApplyResources(this._lockAngleBetweenItems, "_lockAngleBetweenItems");
			this._lockAngleBetweenItems.Name = "_lockAngleBetweenItems";
			this._lockAngleBetweenItems.Click += new System.EventHandler(this.OnLockButtonClicked);
			// 
			// _lockNumberOfItems
			// 
			this._lockNumberOfItems.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this._lockNumberOfItems.Checked = true;
			this._lockNumberOfItems.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			this._lockNumberOfItems.Image = global::ScanMaster.Properties.Resources.Lock;
			resources.ApplyResources(this._lockNumberOfItems, "_lockNumberOfItems");
			this._lockNumberOfItems.Name = "_lockNumberOfItems";
			this._lockNumberOfItems.Click += new System.EventHandler(this.OnLockButtonClicked);
			// 
			// _lockTotalSweepAngle
			// 
			this._lockTotalSweepAngle.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this._lockTotalSweepAngle.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			this._lockTotalSweepAngle.Image = global::ScanMaster.Properties.Resources.Unlock;
			resources.ApplyResources(this._lockTotalSweepAngle, "_lockTotalSweepAngle");
			this._lockTotalSweepAngle.Name = "_lockTotalSweepAngle";
			this._lockTotalSweepAngle.Click += new System.EventHandler(this.OnLockButtonClicked);
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			// 
			// _numberOfItem
			// 
			this._numberOfItem.AllowEmptyText = false;
			this._numberOfItem.AllowEqualToMaximumLimit = true;
			this._numberOfItem.AllowEqualToMinimumLimit = true;
			this._numberOfItem.AllowIntegersOnly = true;
			this._numberOfItem.BackColor = System.Drawing.SystemColors.Window;
			this._numberOfItem.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._numberOfItem.ErrorMessageShowingDelay = 0;
			resources.ApplyResources(this._numberOfItem, "_numberOfItem");
			this._numberOfItem.MaximumAllowed = 1000F;
			this._numberOfItem.MinimumAllowed = 1F;
			this._numberOfItem.Name = "_numberOfItem";
			this._numberOfItem.NegativeNotAllowed = true;
			this._numberOfItem.ShowErrorMessageAtTextChange = false;
			this._numberOfItem.ShowScientificNotations = true;
			this._numberOfItem.ShowWatermarkText = false;
			this._numberOfItem.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
			this._numberOfItem.TextBoxValue = 4F;
			this._numberOfItem.TextFormat = "##0";
			this._numberOfItem.Tooltip = "";
			this._numberOfItem.UseDefaultTabOrder = false;
			this._numberOfItem.WatermarkText = "";
			this._numberOfItem.ZeroNotAllowed = true;
			this._numberOfItem.TextChanged += new System.EventHandler(this.OnNumberOfItemsChanged);
			// 
			// _arrayRadius
			// 
			this._arrayRadius.AllowEmptyText = false;
			this._arrayRadius.AllowEqualToMaximumLimit = true;
			this._arrayRadius.AllowEqualToMinimumLimit = true;
			this._arrayRadius.AllowIntegersOnly = false;
			this._arrayRadius.BackColor = System.Drawing.SystemColors.Window;
			this._arrayRadius.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this._arrayRadius, "_arrayRadius");
			this._arrayRadius.ErrorMessageShowingDelay = 0;
			this._arrayRadius.MaximumAllowed = 10000F;
			this._arrayRadius.MinimumAllowed = 0F;
			this._arrayRadius.Name = "_arrayRadius";
			this._arrayRadius.NegativeNotAllowed = true;
			this._arrayRadius.ShowErrorMessageAtTextChange = false;
			this._arrayRadius.ShowScientificNotations = true;
			this._arrayRadius.ShowWatermarkText = false;
			this._arrayRadius.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
			this._arrayRadius.TextBoxValue = 0F;
			this._arrayRadius.TextFormat = "###.###";
			this._arrayRadius.Tooltip = "";
			this._arrayRadius.UseDefaultTabOrder = false;
			this._arrayRadius.WatermarkText = "";
			this._arrayRadius.ZeroNotAllowed = false;
			// 
			// _startingAngle
			// 
			this._startingAngle.AllowEmptyText = false;
			this._startingAngle.AllowEqualToMaximumLimit = true;
			this._startingAngle.AllowEqualToMinimumLimit = true;
			this._startingAngle.AllowIntegersOnly = false;
			this._startingAngle.BackColor = System.Drawing.SystemColors.Window;
			this._startingAngle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this._startingAngle, "_startingAngle");
			this._startingAngle.ErrorMessageShowingDelay = 0;
			this._startingAngle.MaximumAllowed = 360F;
			this._startingAngle.MinimumAllowed = 0F;
			this._startingAngle.Name = "_startingAngle";
			this._startingAngle.NegativeNotAllowed = true;
			this._startingAngle.ShowErrorMessageAtTextChange = false;
			this._startingAngle.ShowScientificNotations = true;
			this._startingAngle.ShowWatermarkText = false;
			this._startingAngle.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
			this._startingAngle.TextBoxValue = 0F;
			this._startingAngle.TextFormat = "###.###";
			this._startingAngle.Tooltip = "";
			this._startingAngle.UseDefaultTabOrder = false;
			this._startingAngle.WatermarkText = "";
			this._startingAngle.ZeroNotAllowed = false;
			// 
			// _canvasX
			// 
			this._canvasX.AllowEmptyText = false;
			this._canvasX.AllowEqualToMaximumLimit = true;
			this._canvasX.AllowEqualToMinimumLimit = true;
			this._canvasX.AllowIntegersOnly = false;
			this._canvasX.BackColor = System.Drawing.SystemColors.Window;
			this._canvasX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._canvasX.ErrorMessageShowingDelay = 0;
			resources.ApplyResources(this._canvasX, "_canvasX");
			this._canvasX.MaximumAllowed = 10000F;
			this._canvasX.MinimumAllowed = -10000F;
			this._canvasX.Name = "_canvasX";
			this._canvasX.NegativeNotAllowed = false;
			this._canvasX.ShowErrorMessageAtTextChange = false;
			this._canvasX.ShowScientificNotations = true;
			this._canvasX.ShowWatermarkText = false;
			this._canvasX.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
			this._canvasX.TextBoxValue = 0F;
			this._canvasX.TextFormat = "###.###";
			this._canvasX.Tooltip = "";
			this._canvasX.UseDefaultTabOrder = false;
			this._canvasX.WatermarkText = "";
			this._canvasX.ZeroNotAllowed = false;
			this._canvasX.TextChanged += new System.EventHandler(this.OnCenterChanged);
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			// 
			// label12
			// 
			resources.ApplyResources(this.label12, "label12");
			this.label12.Name = "label12";
			// 
			// _canvasY
			// 
			this._canvasY.AllowEmptyText = false;
			this._canvasY.AllowEqualToMaximumLimit = true;
			this._canvasY.AllowEqualToMinimumLimit = true;
			this._canvasY.AllowIntegersOnly = false;
			this._canvasY.BackColor = System.Drawing.SystemColors.Window;
			this._canvasY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._canvasY.ErrorMessageShowingDelay = 0;
			resources.ApplyResources(this._canvasY, "_canvasY");
			this._canvasY.MaximumAllowed = 10000F;
			this._canvasY.MinimumAllowed = -10000F;
			this._canvasY.Name = "_canvasY";
			this._canvasY.NegativeNotAllowed = false;
			this._canvasY.ShowErrorMessageAtTextChange = false;
			this._canvasY.ShowScientificNotations = true;
			this._canvasY.ShowWatermarkText = false;
			this._canvasY.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
			this._canvasY.TextBoxValue = 0F;
			this._canvasY.TextFormat = "###.###";
			this._canvasY.Tooltip = "";
			this._canvasY.UseDefaultTabOrder = false;
			this._canvasY.WatermarkText = "";
			this._canvasY.ZeroNotAllowed = false;
			this._canvasY.TextChanged += new System.EventHandler(this.OnCenterChanged);
			// 
			// label13
			// 
			resources.ApplyResources(this.label13, "label13");
			this.label13.Name = "label13";
			// 
			// label14
			// 
			resources.ApplyResources(this.label14, "label14");
			this.label14.Name = "label14";
			// 
			// label15
			// 
			resources.ApplyResources(this.label15, "label15");
			this.label15.Name = "label15";
			// 
			// label16
			// 
			resources.ApplyResources(this.label16, "label16");
			this.label16.Name = "label16";
			// 
			// _totalSweepAngle
			// 
			this._totalSweepAngle.AllowEmptyText = false;
			this._totalSweepAngle.AllowEqualToMaximumLimit = true;
			this._totalSweepAngle.AllowEqualToMinimumLimit = false;
			this._totalSweepAngle.AllowIntegersOnly = false;
			this._totalSweepAngle.BackColor = System.Drawing.SystemColors.Window;
			this._totalSweepAngle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._totalSweepAngle.ErrorMessageShowingDelay = 0;
			resources.ApplyResources(this._totalSweepAngle, "_totalSweepAngle");
			this._totalSweepAngle.MaximumAllowed = 360F;
			this._totalSweepAngle.MinimumAllowed = 0F;
			this._totalSweepAngle.Name = "_totalSweepAngle";
			this._totalSweepAngle.NegativeNotAllowed = true;
			this._totalSweepAngle.ShowErrorMessageAtTextChange = false;
			this._totalSweepAngle.ShowScientificNotations = true;
			this._totalSweepAngle.ShowWatermarkText = false;
			this._totalSweepAngle.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
			this._totalSweepAngle.TextBoxValue = 360F;
			this._totalSweepAngle.TextFormat = "###.###";
			this._totalSweepAngle.Tooltip = "";
			this._totalSweepAngle.UseDefaultTabOrder = false;
			this._totalSweepAngle.WatermarkText = "";
			this._totalSweepAngle.ZeroNotAllowed = true;
			this._totalSweepAngle.TextChanged += new System.EventHandler(this.OnTotalSweepAngleChanged);
			// 
			// _angleBetweenItems
			// 
			this._angleBetweenItems.AllowEmptyText = false;
			this._angleBetweenItems.AllowEqualToMaximumLimit = true;
			this._angleBetweenItems.AllowEqualToMinimumLimit = false;
			this._angleBetweenItems.AllowIntegersOnly = false;
			this._angleBetweenItems.BackColor = System.Drawing.SystemColors.Window;
			this._angleBetweenItems.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this._angleBetweenItems, "_angleBetweenItems");
			this._angleBetweenItems.ErrorMessageShowingDelay = 0;
			this._angleBetweenItems.MaximumAllowed = 360F;
			this._angleBetweenItems.MinimumAllowed = 0F;
			this._angleBetweenItems.Name = "_angleBetweenItems";
			this._angleBetweenItems.NegativeNotAllowed = true;
			this._angleBetweenItems.ShowErrorMessageAtTextChange = false;
			this._angleBetweenItems.ShowScientificNotations = true;
			this._angleBetweenItems.ShowWatermarkText = false;
			this._angleBetweenItems.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
			this._angleBetweenItems.TextBoxValue = 90F;
			this._angleBetweenItems.TextFormat = "###.##";
			this._angleBetweenItems.Tooltip = "";
			this._angleBetweenItems.UseDefaultTabOrder = false;
			this._angleBetweenItems.WatermarkText = "";
			this._angleBetweenItems.ZeroNotAllowed = true;
			this._angleBetweenItems.TextChanged += new System.EventHandler(this.OnAngleBetweenItemsChanged);
			// 
			// _okButton
			// 
			this._okButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this._okButton.BackColor = System.Drawing.Color.Transparent;
			this._okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			this._okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this._okButton, "_okButton");
			this._okButton.Name = "_okButton";
			this._okButton.Click += new System.EventHandler(this.OnOkButton_Clicked);
			// 
			// _cancelButton
			// 
			this._cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this._cancelButton.BackColor = System.Drawing.Color.Transparent;
			this._cancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this._cancelButton, "_cancelButton");
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.Click += new System.EventHandler(this.OnCancelButton_Clicked);
			// 
			// _pnlArrayTypeRadioButtons
			// 
			this._pnlArrayTypeRadioButtons.CanvasColor = System.Drawing.SystemColors.Control;
			this._pnlArrayTypeRadioButtons.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this._pnlArrayTypeRadioButtons.Controls.Add(this._rectangularArray);
			this._pnlArrayTypeRadioButtons.Controls.Add(this._polarArray);
			resources.ApplyResources(this._pnlArrayTypeRadioButtons, "_pnlArrayTypeRadioButtons");
			this._pnlArrayTypeRadioButtons.Name = "_pnlArrayTypeRadioButtons";
			// 
			// 
			// 
			this._pnlArrayTypeRadioButtons.Style.Alignment = System.Drawing.StringAlignment.Center;
			this._pnlArrayTypeRadioButtons.Style.BackColor1.Color = System.Drawing.Color.Transparent;
			this._pnlArrayTypeRadioButtons.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
			this._pnlArrayTypeRadioButtons.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this._pnlArrayTypeRadioButtons.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
			this._pnlArrayTypeRadioButtons.Style.CornerDiameter = 4;
			this._pnlArrayTypeRadioButtons.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
			this._pnlArrayTypeRadioButtons.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarText;
			this._pnlArrayTypeRadioButtons.Style.GradientAngle = 90;
			// 
			// _pnlMain
			// 
			this._pnlMain.CanvasColor = System.Drawing.SystemColors.Control;
			this._pnlMain.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this._pnlMain.Controls.Add(this._pnlRectangularArray);
			this._pnlMain.Controls.Add(this._cancelButton);
			this._pnlMain.Controls.Add(this._okButton);
			this._pnlMain.Controls.Add(this._pnlPolarArray);
			resources.ApplyResources(this._pnlMain, "_pnlMain");
			this._pnlMain.Name = "_pnlMain";
			// 
			// 
			// 
			this._pnlMain.Style.Alignment = System.Drawing.StringAlignment.Center;
			this._pnlMain.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
			this._pnlMain.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
			this._pnlMain.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this._pnlMain.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
			this._pnlMain.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarText;
			this._pnlMain.Style.GradientAngle = 90;
			// 
			// _buttonImageList
			// 
			this._buttonImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			resources.ApplyResources(this._buttonImageList, "_buttonImageList");
			this._buttonImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "");
			this.imageList1.Images.SetKeyName(1, "");
			this.imageList1.Images.SetKeyName(2, "");
			this.imageList1.Images.SetKeyName(3, "");
			this.imageList1.Images.SetKeyName(4, "");
			this.imageList1.Images.SetKeyName(5, "");
			this.imageList1.Images.SetKeyName(6, "");
			this.imageList1.Images.SetKeyName(7, "");
			this.imageList1.Images.SetKeyName(8, "");
			this.imageList1.Images.SetKeyName(9, "");
			this.imageList1.Images.SetKeyName(10, "");
			this.imageList1.Images.SetKeyName(11, "");
			this.imageList1.Images.SetKeyName(12, "");
			this.imageList1.Images.SetKeyName(13, "");
			this.imageList1.Images.SetKeyName(14, "");
			this.imageList1.Images.SetKeyName(15, "");
			// 
			// ArrayForm
			// 
			this.AcceptButton = this._okButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(238)))), ((int)(((byte)(255)))));
			this.CancelButton = this._cancelButton;
			this.ControlBox = false;
            this.Controls.Add(this._pnlArrayTypeRadioButtons);
            this.Controls.Add(this._pnlMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ArrayForm";
			this.ShowInTaskbar = false;
			this._pnlRectangularArrayProperties.ResumeLayout(false);
			this._pnlRectangularArrayProperties.PerformLayout();
			this._pnlRectangularArray.ResumeLayout(false);
			this._pnlPolarArray.ResumeLayout(false);
			this._pnlPolarArrayProperties.ResumeLayout(false);
			this._pnlPolarArrayProperties.PerformLayout();
			this._pnlOriginPoint.ResumeLayout(false);
			this._pnlArrayTypeRadioButtons.ResumeLayout(false);
			this._pnlArrayTypeRadioButtons.PerformLayout();
			this._pnlMain.ResumeLayout(false);
			this.ResumeLayout(false);

        }

        #endregion

        private DevComponents.DotNetBar.Controls.GroupPanel _pnlOriginPoint;
        private DevComponents.DotNetBar.PanelEx _pnlMain;
        private DevComponents.DotNetBar.PanelEx _pnlArrayTypeRadioButtons;
        private DevComponents.DotNetBar.Controls.GroupPanel _pnlRectangularArrayProperties;
        private DevComponents.DotNetBar.Controls.CheckBoxX _rectangularArray;
        private DevComponents.DotNetBar.Controls.CheckBoxX _polarArray;
        private Ixtador.Forms.NumericTextBox _rectangularRowCount;
        private DevComponents.DotNetBar.PanelEx _pnlRectangularArray;
        private DevComponents.DotNetBar.LabelX label4;
        private DevComponents.DotNetBar.LabelX label7;
        private DevComponents.DotNetBar.LabelX label8;
        private Ixtador.Forms.NumericTextBox _rectangularArrayAngle;
        private Ixtador.Forms.NumericTextBox _rectangularColumnOffset;
        private Ixtador.Forms.NumericTextBox _rectangularRowOffset;
        private Ixtador.Forms.NumericTextBox _rectangularColumnCount;
        private DevComponents.DotNetBar.LabelX label5;
        private DevComponents.DotNetBar.LabelX label6;
        private DevComponents.DotNetBar.PanelEx _pnlPolarArray;
        private DevComponents.DotNetBar.Controls.GroupPanel _pnlPolarArrayProperties;
        private DevComponents.DotNetBar.LabelX label10;
        private Ixtador.Forms.NumericTextBox _numberOfItem;
        private Ixtador.Forms.NumericTextBox _canvasX;
        private DevComponents.DotNetBar.LabelX label12;
        private Ixtador.Forms.NumericTextBox _canvasY;
        private DevComponents.DotNetBar.LabelX label13;
        private DevComponents.DotNetBar.LabelX label16;
        private Ixtador.Forms.NumericTextBox _angleBetweenItems;
        private DevComponents.DotNetBar.LabelX label11;
        private Ixtador.Forms.NumericTextBox _totalSweepAngle;
        private DevComponents.DotNetBar.ButtonX _lockTotalSweepAngle;
        private DevComponents.DotNetBar.ButtonX _lockAngleBetweenItems;
        private DevComponents.DotNetBar.ButtonX _lockNumberOfItems;
        private Ixtador.Forms.NumericTextBox _startingAngle;
        private DevComponents.DotNetBar.LabelX label15;
        private DevComponents.DotNetBar.Controls.CheckBoxX _rotateEachItem;
        private DevComponents.DotNetBar.Controls.CheckBoxX _fromBottomLeft;
        private DevComponents.DotNetBar.Controls.CheckBoxX _fromBottomRight;
        private DevComponents.DotNetBar.Controls.CheckBoxX _fromTopRight;
        private DevComponents.DotNetBar.Controls.CheckBoxX _fromTopLeft;
        private DevComponents.DotNetBar.Controls.CheckBoxX _fromCenterLeft;
        private DevComponents.DotNetBar.Controls.CheckBoxX _fromCenterRight;
        private DevComponents.DotNetBar.Controls.CheckBoxX _fromTopCenter;
        private DevComponents.DotNetBar.Controls.CheckBoxX _fromBottomCenter;
        private DevComponents.DotNetBar.Controls.CheckBoxX _fromCenter;
        private DevComponents.DotNetBar.ButtonX _okButton;
        private DevComponents.DotNetBar.ButtonX _cancelButton;
        private Ixtador.Forms.NumericTextBox _arrayRadius;
        private DevComponents.DotNetBar.LabelX label14;
        private DevComponents.DotNetBar.Controls.CheckBoxX _removeSource;
        private DevComponents.DotNetBar.Controls.CheckBoxX _polarRemoveSource;
        private DevComponents.DotNetBar.LabelX label9;
        private DevComponents.DotNetBar.LabelX label2;
        private DevComponents.DotNetBar.LabelX label3;
        private DevComponents.DotNetBar.ButtonX _scanFromTopRight;
        private DevComponents.DotNetBar.ButtonX _scanFromTopLeft;
        private DevComponents.DotNetBar.ButtonX _scanFromBottomRight;
        private DevComponents.DotNetBar.ButtonX _scanFromBottomLeft;
        private DevComponents.DotNetBar.ButtonX _cellScanLeft;
        private DevComponents.DotNetBar.ButtonX _cellScanUp;
        private DevComponents.DotNetBar.ButtonX _cellScanRight;
        private DevComponents.DotNetBar.ButtonX _cellScanDown;
        private DevComponents.DotNetBar.LabelX label1;
        private System.Windows.Forms.ImageList _buttonImageList;
        private System.Windows.Forms.ImageList imageList1;
    }
}
