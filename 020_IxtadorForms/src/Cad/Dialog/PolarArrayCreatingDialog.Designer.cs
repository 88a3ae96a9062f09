namespace Ixtador.Forms.Cad.Dialog
{
  partial class PolarArrayCreatingDialog
  {
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.GroupBox ParametersGroupBox;
    private System.Windows.Forms.GroupBox BasePointGroupBox;
    private System.Windows.Forms.RadioButton BasePointRightTopRadioButton;
    private System.Windows.Forms.RadioButton BasePointLeftTopRadioButton;
    private System.Windows.Forms.RadioButton BasePointCenterCenterRadioButton;
    private System.Windows.Forms.RadioButton BasePointLeftBottomRadioButton;
    private System.Windows.Forms.RadioButton BasePointRightBottomRadioButton;
    private System.Windows.Forms.RadioButton BasePointRightCenterRadioButton;
    private System.Windows.Forms.RadioButton BasePointCenterBottomRadioButton;
    private System.Windows.Forms.RadioButton BasePointCenterTopRadioButton;
    private System.Windows.Forms.RadioButton BasePointLeftCenterRadioButton;
    private System.Windows.Forms.GroupBox BasePointFrameGroupBox;
    private System.Windows.Forms.CheckBox _RotateEachItemCheckBox;
    private System.Windows.Forms.RadioButton RadioButtonUseAngle;
    private System.Windows.Forms.RadioButton RadioButtonUseScale;
    private System.Windows.Forms.RadioButton RadioButtonUseDistance;
    private System.Windows.Forms.Label YLabel;
    private NumericTextBox _NTextBox;
    private NumericTextBox DistanceTextBox;
    private NumericTextBox AngleTextBox2;
    private NumericTextBox XTextBox;
    private System.Windows.Forms.Label ScaleLabel;
    private System.Windows.Forms.Label AngleLabel;
    private NumericTextBox YTextBox;
    private System.Windows.Forms.Label NumberLabel;
    private System.Windows.Forms.Label DistanceLabel;
    private System.Windows.Forms.Label BasePointAngleLabel;
    private System.Windows.Forms.Label XLabel;
    private NumericTextBox ScaleTextBox;
    private NumericTextBox AngleTextBox;
    private System.Windows.Forms.Button CancelDialogButton;
    private System.Windows.Forms.Button OKButton;
    private System.Windows.Forms.CheckBox _RemoveSourceCheckBox;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.ParametersGroupBox = new System.Windows.Forms.GroupBox();
      this._RemoveSourceCheckBox = new System.Windows.Forms.CheckBox();
      this.BasePointGroupBox = new System.Windows.Forms.GroupBox();
      this.BasePointRightTopRadioButton = new System.Windows.Forms.RadioButton();
      this.BasePointLeftTopRadioButton = new System.Windows.Forms.RadioButton();
      this.BasePointCenterCenterRadioButton = new System.Windows.Forms.RadioButton();
      this.BasePointLeftBottomRadioButton = new System.Windows.Forms.RadioButton();
      this.BasePointRightBottomRadioButton = new System.Windows.Forms.RadioButton();
      this.BasePointRightCenterRadioButton = new System.Windows.Forms.RadioButton();
      this.BasePointCenterBottomRadioButton = new System.Windows.Forms.RadioButton();
      this.BasePointCenterTopRadioButton = new System.Windows.Forms.RadioButton();
      this.BasePointLeftCenterRadioButton = new System.Windows.Forms.RadioButton();
      this.BasePointFrameGroupBox = new System.Windows.Forms.GroupBox();
      this._RotateEachItemCheckBox = new System.Windows.Forms.CheckBox();
      this.RadioButtonUseAngle = new System.Windows.Forms.RadioButton();
      this.RadioButtonUseScale = new System.Windows.Forms.RadioButton();
      this.RadioButtonUseDistance = new System.Windows.Forms.RadioButton();
      this.YLabel = new System.Windows.Forms.Label();
      this._NTextBox = new NumericTextBox();
      this.DistanceTextBox = new NumericTextBox();
      this.AngleTextBox2 = new NumericTextBox();
      this.XTextBox = new NumericTextBox();
      this.ScaleLabel = new System.Windows.Forms.Label();
      this.AngleLabel = new System.Windows.Forms.Label();
      this.YTextBox = new NumericTextBox();
      this.NumberLabel = new System.Windows.Forms.Label();
      this.DistanceLabel = new System.Windows.Forms.Label();
      this.BasePointAngleLabel = new System.Windows.Forms.Label();
      this.XLabel = new System.Windows.Forms.Label();
      this.ScaleTextBox = new NumericTextBox();
      this.AngleTextBox = new NumericTextBox();
      this.CancelDialogButton = new System.Windows.Forms.Button();
      this.OKButton = new System.Windows.Forms.Button();
      this.ParametersGroupBox.SuspendLayout();
      this.BasePointGroupBox.SuspendLayout();
      this.SuspendLayout();
      // 
      // ParametersGroupBox
      // 
      this.ParametersGroupBox.Controls.Add(this._RemoveSourceCheckBox);
      this.ParametersGroupBox.Controls.Add(this.BasePointGroupBox);
      this.ParametersGroupBox.Controls.Add(this._RotateEachItemCheckBox);
      this.ParametersGroupBox.Controls.Add(this.RadioButtonUseAngle);
      this.ParametersGroupBox.Controls.Add(this.RadioButtonUseScale);
      this.ParametersGroupBox.Controls.Add(this.RadioButtonUseDistance);
      this.ParametersGroupBox.Controls.Add(this.YLabel);
      this.ParametersGroupBox.Controls.Add(this._NTextBox);
      this.ParametersGroupBox.Controls.Add(this.DistanceTextBox);
      this.ParametersGroupBox.Controls.Add(this.AngleTextBox2);
      this.ParametersGroupBox.Controls.Add(this.XTextBox);
      this.ParametersGroupBox.Controls.Add(this.ScaleLabel);
      this.ParametersGroupBox.Controls.Add(this.AngleLabel);
      this.ParametersGroupBox.Controls.Add(this.YTextBox);
      this.ParametersGroupBox.Controls.Add(this.NumberLabel);
      this.ParametersGroupBox.Controls.Add(this.DistanceLabel);
      this.ParametersGroupBox.Controls.Add(this.BasePointAngleLabel);
      this.ParametersGroupBox.Controls.Add(this.XLabel);
      this.ParametersGroupBox.Controls.Add(this.ScaleTextBox);
      this.ParametersGroupBox.Controls.Add(this.AngleTextBox);
      this.ParametersGroupBox.Location = new System.Drawing.Point(3, 12);
      this.ParametersGroupBox.Name = "ParametersGroupBox";
      this.ParametersGroupBox.Size = new System.Drawing.Size(389, 268);
      this.ParametersGroupBox.TabIndex = 1;
      this.ParametersGroupBox.TabStop = false;
      // 
      // _RemoveSourceCheckBox
      // 
      this._RemoveSourceCheckBox.AutoSize = true;
      this._RemoveSourceCheckBox.Checked = true;
      this._RemoveSourceCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
      this._RemoveSourceCheckBox.Location = new System.Drawing.Point(197, 239);
      this._RemoveSourceCheckBox.Name = "_RemoveSourceCheckBox";
      this._RemoveSourceCheckBox.Size = new System.Drawing.Size(103, 17);
      this._RemoveSourceCheckBox.TabIndex = 5;
      this._RemoveSourceCheckBox.UseVisualStyleBackColor = true;
      // 
      // BasePointGroupBox
      // 
      this.BasePointGroupBox.Controls.Add(this.BasePointRightTopRadioButton);
      this.BasePointGroupBox.Controls.Add(this.BasePointLeftTopRadioButton);
      this.BasePointGroupBox.Controls.Add(this.BasePointCenterCenterRadioButton);
      this.BasePointGroupBox.Controls.Add(this.BasePointLeftBottomRadioButton);
      this.BasePointGroupBox.Controls.Add(this.BasePointRightBottomRadioButton);
      this.BasePointGroupBox.Controls.Add(this.BasePointRightCenterRadioButton);
      this.BasePointGroupBox.Controls.Add(this.BasePointCenterBottomRadioButton);
      this.BasePointGroupBox.Controls.Add(this.BasePointCenterTopRadioButton);
      this.BasePointGroupBox.Controls.Add(this.BasePointLeftCenterRadioButton);
      this.BasePointGroupBox.Controls.Add(this.BasePointFrameGroupBox);
      this.BasePointGroupBox.Location = new System.Drawing.Point(236, 73);
      this.BasePointGroupBox.Name = "BasePointGroupBox";
      this.BasePointGroupBox.Size = new System.Drawing.Size(127, 113);
      this.BasePointGroupBox.TabIndex = 4;
      this.BasePointGroupBox.TabStop = false;
      // 
      // BasePointRightTopRadioButton
      // 
      this.BasePointRightTopRadioButton.AutoSize = true;
      this.BasePointRightTopRadioButton.Location = new System.Drawing.Point(26, 88);
      this.BasePointRightTopRadioButton.Name = "BasePointRightTopRadioButton";
      this.BasePointRightTopRadioButton.Size = new System.Drawing.Size(14, 13);
      this.BasePointRightTopRadioButton.TabIndex = 2;
      this.BasePointRightTopRadioButton.UseVisualStyleBackColor = true;
      this.BasePointRightTopRadioButton.CheckedChanged += new System.EventHandler(this.AngleOrNRadioButton_CheckedChanged);
      // 
      // BasePointLeftTopRadioButton
      // 
      this.BasePointLeftTopRadioButton.AutoSize = true;
      this.BasePointLeftTopRadioButton.Location = new System.Drawing.Point(88, 88);
      this.BasePointLeftTopRadioButton.Name = "BasePointLeftTopRadioButton";
      this.BasePointLeftTopRadioButton.Size = new System.Drawing.Size(14, 13);
      this.BasePointLeftTopRadioButton.TabIndex = 2;
      this.BasePointLeftTopRadioButton.UseVisualStyleBackColor = true;
      this.BasePointLeftTopRadioButton.CheckedChanged += new System.EventHandler(this.AngleOrNRadioButton_CheckedChanged);
      // 
      // BasePointCenterCenterRadioButton
      // 
      this.BasePointCenterCenterRadioButton.AutoSize = true;
      this.BasePointCenterCenterRadioButton.Checked = true;
      this.BasePointCenterCenterRadioButton.Location = new System.Drawing.Point(57, 57);
      this.BasePointCenterCenterRadioButton.Name = "BasePointCenterCenterRadioButton";
      this.BasePointCenterCenterRadioButton.Size = new System.Drawing.Size(14, 13);
      this.BasePointCenterCenterRadioButton.TabIndex = 2;
      this.BasePointCenterCenterRadioButton.TabStop = true;
      this.BasePointCenterCenterRadioButton.UseVisualStyleBackColor = true;
      this.BasePointCenterCenterRadioButton.CheckedChanged += new System.EventHandler(this.AngleOrNRadioButton_CheckedChanged);
      // 
      // BasePointLeftBottomRadioButton
      // 
      this.BasePointLeftBottomRadioButton.AutoSize = true;
      this.BasePointLeftBottomRadioButton.Location = new System.Drawing.Point(88, 26);
      this.BasePointLeftBottomRadioButton.Name = "BasePointLeftBottomRadioButton";
      this.BasePointLeftBottomRadioButton.Size = new System.Drawing.Size(14, 13);
      this.BasePointLeftBottomRadioButton.TabIndex = 2;
      this.BasePointLeftBottomRadioButton.UseVisualStyleBackColor = true;
      this.BasePointLeftBottomRadioButton.CheckedChanged += new System.EventHandler(this.AngleOrNRadioButton_CheckedChanged);
      // 
      // BasePointRightBottomRadioButton
      // 
      this.BasePointRightBottomRadioButton.AutoSize = true;
      this.BasePointRightBottomRadioButton.Location = new System.Drawing.Point(26, 26);
      this.BasePointRightBottomRadioButton.Name = "BasePointRightBottomRadioButton";
      this.BasePointRightBottomRadioButton.Size = new System.Drawing.Size(14, 13);
      this.BasePointRightBottomRadioButton.TabIndex = 2;
      this.BasePointRightBottomRadioButton.UseVisualStyleBackColor = true;
      this.BasePointRightBottomRadioButton.CheckedChanged += new System.EventHandler(this.AngleOrNRadioButton_CheckedChanged);
      // 
      // BasePointRightCenterRadioButton
      // 
      this.BasePointRightCenterRadioButton.AutoSize = true;
      this.BasePointRightCenterRadioButton.Location = new System.Drawing.Point(26, 57);
      this.BasePointRightCenterRadioButton.Name = "BasePointRightCenterRadioButton";
      this.BasePointRightCenterRadioButton.Size = new System.Drawing.Size(14, 13);
      this.BasePointRightCenterRadioButton.TabIndex = 2;
      this.BasePointRightCenterRadioButton.UseVisualStyleBackColor = true;
      this.BasePointRightCenterRadioButton.CheckedChanged += new System.EventHandler(this.AngleOrNRadioButton_CheckedChanged);
      // 
      // BasePointCenterBottomRadioButton
      // 
      this.BasePointCenterBottomRadioButton.AutoSize = true;
      this.BasePointCenterBottomRadioButton.Location = new System.Drawing.Point(57, 26);
      this.BasePointCenterBottomRadioButton.Name = "BasePointCenterBottomRadioButton";
      this.BasePointCenterBottomRadioButton.Size = new System.Drawing.Size(14, 13);
      this.BasePointCenterBottomRadioButton.TabIndex = 2;
      this.BasePointCenterBottomRadioButton.UseVisualStyleBackColor = true;
      this.BasePointCenterBottomRadioButton.CheckedChanged += new System.EventHandler(this.AngleOrNRadioButton_CheckedChanged);
      // 
      // BasePointCenterTopRadioButton
      // 
      this.BasePointCenterTopRadioButton.AutoSize = true;
      this.BasePointCenterTopRadioButton.Location = new System.Drawing.Point(57, 88);
      this.BasePointCenterTopRadioButton.Name = "BasePointCenterTopRadioButton";
      this.BasePointCenterTopRadioButton.Size = new System.Drawing.Size(14, 13);
      this.BasePointCenterTopRadioButton.TabIndex = 2;
      this.BasePointCenterTopRadioButton.UseVisualStyleBackColor = true;
      this.BasePointCenterTopRadioButton.CheckedChanged += new System.EventHandler(this.AngleOrNRadioButton_CheckedChanged);
      // 
      // BasePointLeftCenterRadioButton
      // 
      this.BasePointLeftCenterRadioButton.AutoSize = true;
      this.BasePointLeftCenterRadioButton.Location = new System.Drawing.Point(88, 57);
      this.BasePointLeftCenterRadioButton.Name = "BasePointLeftCenterRadioButton";
      this.BasePointLeftCenterRadioButton.Size = new System.Drawing.Size(14, 13);
      this.BasePointLeftCenterRadioButton.TabIndex = 2;
      this.BasePointLeftCenterRadioButton.UseVisualStyleBackColor = true;
      this.BasePointLeftCenterRadioButton.CheckedChanged += new System.EventHandler(this.AngleOrNRadioButton_CheckedChanged);
      this.BasePointLeftCenterRadioButton.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.BasePointRadioButton_ControlAdded);
      // 
      // BasePointFrameGroupBox
      // 
      this.BasePointFrameGroupBox.Location = new System.Drawing.Point(31, 26);
      this.BasePointFrameGroupBox.Name = "BasePointFrameGroupBox";
      this.BasePointFrameGroupBox.Size = new System.Drawing.Size(65, 69);
      this.BasePointFrameGroupBox.TabIndex = 0;
      this.BasePointFrameGroupBox.TabStop = false;
      // 
      // _RotateEachItemCheckBox
      // 
      this._RotateEachItemCheckBox.AutoSize = true;
      this._RotateEachItemCheckBox.Checked = true;
      this._RotateEachItemCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
      this._RotateEachItemCheckBox.Location = new System.Drawing.Point(15, 239);
      this._RotateEachItemCheckBox.Name = "_RotateEachItemCheckBox";
      this._RotateEachItemCheckBox.Size = new System.Drawing.Size(86, 17);
      this._RotateEachItemCheckBox.TabIndex = 3;
      this._RotateEachItemCheckBox.UseVisualStyleBackColor = true;
      // 
      // RadioButtonUseAngle
      // 
      this.RadioButtonUseAngle.Appearance = System.Windows.Forms.Appearance.Button;
      this.RadioButtonUseAngle.Location = new System.Drawing.Point(197, 80);
      this.RadioButtonUseAngle.Name = "RadioButtonUseAngle";
      this.RadioButtonUseAngle.Size = new System.Drawing.Size(16, 16);
      this.RadioButtonUseAngle.TabIndex = 2;
      this.RadioButtonUseAngle.UseVisualStyleBackColor = true;
      this.RadioButtonUseAngle.CheckedChanged += new System.EventHandler(this.AngleOrNRadioButton_CheckedChanged);
      // 
      // RadioButtonUseScale
      // 
      this.RadioButtonUseScale.Appearance = System.Windows.Forms.Appearance.Button;
      this.RadioButtonUseScale.Checked = true;
      this.RadioButtonUseScale.Location = new System.Drawing.Point(197, 107);
      this.RadioButtonUseScale.Name = "RadioButtonUseScale";
      this.RadioButtonUseScale.Size = new System.Drawing.Size(16, 16);
      this.RadioButtonUseScale.TabIndex = 2;
      this.RadioButtonUseScale.TabStop = true;
      this.RadioButtonUseScale.UseVisualStyleBackColor = true;
      this.RadioButtonUseScale.CheckedChanged += new System.EventHandler(this.AngleOrNRadioButton_CheckedChanged);
      // 
      // RadioButtonUseDistance
      // 
      this.RadioButtonUseDistance.Appearance = System.Windows.Forms.Appearance.Button;
      this.RadioButtonUseDistance.Location = new System.Drawing.Point(197, 133);
      this.RadioButtonUseDistance.Name = "RadioButtonUseDistance";
      this.RadioButtonUseDistance.Size = new System.Drawing.Size(16, 16);
      this.RadioButtonUseDistance.TabIndex = 2;
      this.RadioButtonUseDistance.UseVisualStyleBackColor = true;
      this.RadioButtonUseDistance.CheckedChanged += new System.EventHandler(this.AngleOrNRadioButton_CheckedChanged);
      // 
      // YLabel
      // 
      this.YLabel.AutoSize = true;
      this.YLabel.Location = new System.Drawing.Point(203, 39);
      this.YLabel.Name = "YLabel";
      this.YLabel.Size = new System.Drawing.Size(51, 13);
      this.YLabel.TabIndex = 1;
      // 
      // _NTextBox
      // 
      this._NTextBox.AllowIntegersOnly = true;
      this._NTextBox.BackColor = System.Drawing.SystemColors.Window;
      this._NTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this._NTextBox.Location = new System.Drawing.Point(116, 78);
      this._NTextBox.Maximum = float.MaxValue;
      this._NTextBox.MaxLength = 8;
      this._NTextBox.Minimum = -float.MaxValue;
      this._NTextBox.Name = "_NTextBox";
      this._NTextBox.Size = new System.Drawing.Size(60, 20);
      this._NTextBox.TabIndex = 0;
      this._NTextBox.ValidBackColor = System.Drawing.SystemColors.Window;
      this._NTextBox.Value = 4F;
      this._NTextBox.ShowErrorMessageAtTextChange = false;
      this._NTextBox.TextChanged += new System.EventHandler(this.ScaleTextBox_TextChanged);
      // 
      // DistanceTextBox
      // 
      this.DistanceTextBox.AllowIntegersOnly = false;
      this.DistanceTextBox.BackColor = System.Drawing.SystemColors.Window;
      this.DistanceTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.DistanceTextBox.Enabled = false;
      this.DistanceTextBox.Location = new System.Drawing.Point(116, 203);
      this.DistanceTextBox.Maximum = float.MaxValue;
      this.DistanceTextBox.MaxLength = 8;
      this.DistanceTextBox.Minimum = -float.MaxValue;
      this.DistanceTextBox.Name = "DistanceTextBox";
      this.DistanceTextBox.Size = new System.Drawing.Size(60, 20);
      this.DistanceTextBox.TabIndex = 0;
      this.DistanceTextBox.ValidBackColor = System.Drawing.SystemColors.Window;
      this.DistanceTextBox.Value = 0F;
      this.DistanceTextBox.ShowErrorMessageAtTextChange = false;
      // 
      // AngleTextBox2
      // 
      this.AngleTextBox2.AllowIntegersOnly = false;
      this.AngleTextBox2.BackColor = System.Drawing.SystemColors.Window;
      this.AngleTextBox2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.AngleTextBox2.Enabled = false;
      this.AngleTextBox2.Location = new System.Drawing.Point(116, 173);
      this.AngleTextBox2.Maximum = float.MaxValue;
      this.AngleTextBox2.MaxLength = 8;
      this.AngleTextBox2.Minimum = -float.MaxValue;
      this.AngleTextBox2.Name = "AngleTextBox2";
      this.AngleTextBox2.Size = new System.Drawing.Size(60, 20);
      this.AngleTextBox2.TabIndex = 0;
      this.AngleTextBox2.ValidBackColor = System.Drawing.SystemColors.Window;
      this.AngleTextBox2.Value = 0F;
      this.AngleTextBox2.ShowErrorMessageAtTextChange = false;
      // 
      // XTextBox
      // 
      this.XTextBox.AllowIntegersOnly = false;
      this.XTextBox.BackColor = System.Drawing.SystemColors.Window;
      this.XTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.XTextBox.Location = new System.Drawing.Point(116, 36);
      this.XTextBox.Maximum = float.MaxValue;
      this.XTextBox.MaxLength = 8;
      this.XTextBox.Minimum = -float.MaxValue;
      this.XTextBox.Name = "XTextBox";
      this.XTextBox.Size = new System.Drawing.Size(60, 20);
      this.XTextBox.TabIndex = 0;
      this.XTextBox.ValidBackColor = System.Drawing.SystemColors.Window;
      this.XTextBox.Value = 0F;
      this.XTextBox.ShowErrorMessageAtTextChange = false;
      this.XTextBox.TextChanged += new System.EventHandler(this.XTextBox_TextChanged);
      // 
      // ScaleLabel
      // 
      this.ScaleLabel.AutoSize = true;
      this.ScaleLabel.Location = new System.Drawing.Point(12, 133);
      this.ScaleLabel.Name = "ScaleLabel";
      this.ScaleLabel.Size = new System.Drawing.Size(87, 13);
      this.ScaleLabel.TabIndex = 1;
      // 
      // AngleLabel
      // 
      this.AngleLabel.AutoSize = true;
      this.AngleLabel.Location = new System.Drawing.Point(12, 107);
      this.AngleLabel.Name = "AngleLabel";
      this.AngleLabel.Size = new System.Drawing.Size(103, 13);
      this.AngleLabel.TabIndex = 1;
      // 
      // YTextBox
      // 
      this.YTextBox.AllowIntegersOnly = false;
      this.YTextBox.BackColor = System.Drawing.SystemColors.Window;
      this.YTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.YTextBox.Location = new System.Drawing.Point(307, 36);
      this.YTextBox.Maximum = float.MaxValue;
      this.YTextBox.MaxLength = 8;
      this.YTextBox.Minimum = -float.MaxValue;
      this.YTextBox.Name = "YTextBox";
      this.YTextBox.Size = new System.Drawing.Size(60, 20);
      this.YTextBox.TabIndex = 0;
      this.YTextBox.ValidBackColor = System.Drawing.SystemColors.Window;
      this.YTextBox.Value = 0F;
      this.YTextBox.ShowErrorMessageAtTextChange = false;
      this.YTextBox.TextChanged += new System.EventHandler(this.XTextBox_TextChanged);
      // 
      // NumberLabel
      // 
      this.NumberLabel.AutoSize = true;
      this.NumberLabel.Location = new System.Drawing.Point(12, 81);
      this.NumberLabel.Name = "NumberLabel";
      this.NumberLabel.Size = new System.Drawing.Size(86, 13);
      this.NumberLabel.TabIndex = 1;
      // 
      // DistanceLabel
      // 
      this.DistanceLabel.AutoSize = true;
      this.DistanceLabel.Location = new System.Drawing.Point(12, 203);
      this.DistanceLabel.Name = "DistanceLabel";
      this.DistanceLabel.Size = new System.Drawing.Size(43, 13);
      this.DistanceLabel.TabIndex = 1;
      // 
      // BasePointAngleLabel
      // 
      this.BasePointAngleLabel.AutoSize = true;
      this.BasePointAngleLabel.Location = new System.Drawing.Point(12, 173);
      this.BasePointAngleLabel.Name = "BasePointAngleLabel";
      this.BasePointAngleLabel.Size = new System.Drawing.Size(75, 13);
      this.BasePointAngleLabel.TabIndex = 1;
      // 
      // XLabel
      // 
      this.XLabel.AutoSize = true;
      this.XLabel.Location = new System.Drawing.Point(12, 39);
      this.XLabel.Name = "XLabel";
      this.XLabel.Size = new System.Drawing.Size(51, 13);
      this.XLabel.TabIndex = 1;
      // 
      // ScaleTextBox
      // 
      this.ScaleTextBox.AllowIntegersOnly = false;
      this.ScaleTextBox.BackColor = System.Drawing.SystemColors.Window;
      this.ScaleTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.ScaleTextBox.Location = new System.Drawing.Point(116, 131);
      this.ScaleTextBox.Maximum = float.MaxValue;
      this.ScaleTextBox.MaxLength = 8;
      this.ScaleTextBox.Minimum = -float.MaxValue;
      this.ScaleTextBox.Name = "ScaleTextBox";
      this.ScaleTextBox.Size = new System.Drawing.Size(60, 20);
      this.ScaleTextBox.TabIndex = 0;
      this.ScaleTextBox.ValidBackColor = System.Drawing.SystemColors.Window;
      this.ScaleTextBox.Value = 360F;
      this.ScaleTextBox.ShowErrorMessageAtTextChange = false;
      this.ScaleTextBox.TextChanged += new System.EventHandler(this.ScaleTextBox_TextChanged);
      // 
      // AngleTextBox
      // 
      this.AngleTextBox.AllowIntegersOnly = false;
      this.AngleTextBox.BackColor = System.Drawing.SystemColors.Window;
      this.AngleTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.AngleTextBox.Enabled = false;
      this.AngleTextBox.Location = new System.Drawing.Point(116, 105);
      this.AngleTextBox.Maximum = float.MaxValue;
      this.AngleTextBox.MaxLength = 8;
      this.AngleTextBox.Minimum = -float.MaxValue;
      this.AngleTextBox.Name = "AngleTextBox";
      this.AngleTextBox.Size = new System.Drawing.Size(60, 20);
      this.AngleTextBox.TabIndex = 0;
      this.AngleTextBox.ValidBackColor = System.Drawing.SystemColors.Window;
      this.AngleTextBox.Value = 90F;
      this.AngleTextBox.ShowErrorMessageAtTextChange = false;
      this.AngleTextBox.TextChanged += new System.EventHandler(this.ScaleTextBox_TextChanged);
      // 
      // CancelDialogButton
      // 
      this.CancelDialogButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.CancelDialogButton.Location = new System.Drawing.Point(317, 286);
      this.CancelDialogButton.Name = "CancelDialogButton";
      this.CancelDialogButton.Size = new System.Drawing.Size(75, 23);
      this.CancelDialogButton.TabIndex = 7;
      this.CancelDialogButton.UseVisualStyleBackColor = true;
      // 
      // OKButton
      // 
      this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.OKButton.Location = new System.Drawing.Point(237, 286);
      this.OKButton.Name = "OKButton";
      this.OKButton.Size = new System.Drawing.Size(75, 23);
      this.OKButton.TabIndex = 6;
      this.OKButton.UseVisualStyleBackColor = true;
      this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
      // 
      // PolarArrayCreatingDialog
      // 
      this.AcceptButton = this.OKButton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.CancelDialogButton;
      this.ClientSize = new System.Drawing.Size(394, 314);
      this.ControlBox = false;
      this.Controls.Add(this.CancelDialogButton);
      this.Controls.Add(this.OKButton);
      this.Controls.Add(this.ParametersGroupBox);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "PolarArrayCreatingDialog";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.ParametersGroupBox.ResumeLayout(false);
      this.ParametersGroupBox.PerformLayout();
      this.BasePointGroupBox.ResumeLayout(false);
      this.BasePointGroupBox.PerformLayout();
      this.ResumeLayout(false);
    }
  }
}
