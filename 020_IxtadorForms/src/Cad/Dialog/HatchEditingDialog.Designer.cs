using System.Drawing;
using System.Windows.Forms;
using Ixtador.Forms.Cad;

namespace Ixtador.Forms.Cad.Dialog
{
    partial class HatchEditingDialog
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HatchEditingDialog));
            this.m_splitter = new System.Windows.Forms.Splitter();
            this.m_imageList = new System.Windows.Forms.ImageList(this.components);
            this.m_buttonPanel = new System.Windows.Forms.Panel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.m_hatchGroupBox = new System.Windows.Forms.GroupBox();
            this.m_hatchList = new System.Windows.Forms.TreeView();
            this.m_patternParamsGroupBox = new System.Windows.Forms.GroupBox();
            this.m_linePatternPanel = new System.Windows.Forms.Panel();
            this.m_lineSeparatorGroupBox = new System.Windows.Forms.GroupBox();
            this._lineLengthTextBox = new NumericTextBox();
            this.m_lineOffsetLabel = new System.Windows.Forms.Label();
            this.m_lineIsReversedLabel = new System.Windows.Forms.Label();
            this.m_lineCornerStyleCombobox = new System.Windows.Forms.ComboBox();
            this.m_lineCornerStyleLabel = new System.Windows.Forms.Label();
            this._lineOffsetTextBox = new NumericTextBox();
            this._lineIsReversedCheckbox = new System.Windows.Forms.CheckBox();
            this.m_lineStyleCombobox = new System.Windows.Forms.ComboBox();
            this.m_lineBorderGapDirectionCombobox = new System.Windows.Forms.ComboBox();
            this.m_lineStyleLabel = new System.Windows.Forms.Label();
            this.m_lineEndRadiusLabel = new System.Windows.Forms.Label();
            this._lineEndRadiusTextBox = new NumericTextBox();
            this.m_lineStartRadiusLabel = new System.Windows.Forms.Label();
            this._lineStartRadiusTextBox = new NumericTextBox();
            this.m_lineAngleLabel = new System.Windows.Forms.Label();
            this._lineAngleTextBox = new NumericTextBox();
            this.m_lineBorderGapDirectionLabel = new System.Windows.Forms.Label();
            this.m_lineHiddenLabel = new System.Windows.Forms.Label();
            this.m_lineHiddenTextBox = new NumericTextBox();
            this.m_lineLengthLabel = new System.Windows.Forms.Label();
            this.m_inOutPatternPanel = new System.Windows.Forms.Panel();
            this.m_inOutCornerStyleCombobox = new System.Windows.Forms.ComboBox();
            this.m_inOutCornerStyleLabel = new System.Windows.Forms.Label();
            this.m_inOutOuterCountLabel = new System.Windows.Forms.Label();
            this._inOutOuterCountTextBox = new NumericTextBox();
            this.m_inOutOuterOffsetLabel = new System.Windows.Forms.Label();
            this._inOutOuterOffsetTextBox = new NumericTextBox();
            this.m_inOutInnerCountLabel = new System.Windows.Forms.Label();
            this._inOutInnerCountTextBox = new NumericTextBox();
            this.m_inOutInnerOffsetLabel = new System.Windows.Forms.Label();
            this._inOutInnerOffsetTextBox = new NumericTextBox();
            this.m_helicalPatternPanel = new System.Windows.Forms.Panel();
            this.m_helicalCornerStyleComboBox = new System.Windows.Forms.ComboBox();
            this.m_helicalCornerStyleLabel = new System.Windows.Forms.Label();
            this.m_helicalStyleComboBox = new System.Windows.Forms.ComboBox();
            this.m_helicalStyleLabel = new System.Windows.Forms.Label();
            this.m_helicalStepLabel = new System.Windows.Forms.Label();
            this._helicalStepTextBox = new NumericTextBox();
            this.m_offsetPatternPanel = new System.Windows.Forms.Panel();
            this.m_offsetCornerStyleCombobox = new System.Windows.Forms.ComboBox();
            this.m_offsetCornerStyleLabel = new System.Windows.Forms.Label();
            this.m_offsetValueCombobox = new System.Windows.Forms.ComboBox();
            this.m_offsetStyleLabel = new System.Windows.Forms.Label();
            this.m_offsetValueLabel = new System.Windows.Forms.Label();
            this._offsetValueTextBox = new NumericTextBox();
            this.m_toolStrip = new System.Windows.Forms.ToolStrip();
            this.m_lineToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.m_offsetToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.m_inOutToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.m_helixToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.m_deleteToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.m_buttonPanel.SuspendLayout();
            this.m_hatchGroupBox.SuspendLayout();
            this.m_patternParamsGroupBox.SuspendLayout();
            this.m_linePatternPanel.SuspendLayout();
            this.m_inOutPatternPanel.SuspendLayout();
            this.m_helicalPatternPanel.SuspendLayout();
            this.m_offsetPatternPanel.SuspendLayout();
            this.m_toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_splitter
            // 
            this.m_splitter.Location = new System.Drawing.Point(104, 25);
            this.m_splitter.Name = "m_splitter";
            this.m_splitter.Size = new System.Drawing.Size(3, 310);
            this.m_splitter.TabIndex = 11;
            this.m_splitter.TabStop = false;
            // 
            // m_imageList
            // 
            this.m_imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imageList.ImageStream")));
            this.m_imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.m_imageList.Images.SetKeyName(0, "offset.png");
            this.m_imageList.Images.SetKeyName(1, "inout.png");
            this.m_imageList.Images.SetKeyName(2, "line.png");
            this.m_imageList.Images.SetKeyName(3, "helix.png");
            // 
            // m_buttonPanel
            // 
            this.m_buttonPanel.Controls.Add(this.cancelButton);
            this.m_buttonPanel.Controls.Add(this.okButton);
            this.m_buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_buttonPanel.Location = new System.Drawing.Point(104, 335);
            this.m_buttonPanel.Name = "m_buttonPanel";
            this.m_buttonPanel.Size = new System.Drawing.Size(254, 33);
            this.m_buttonPanel.TabIndex = 8;
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(176, 6);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "Отмена";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(97, 6);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "ОК";
            this.okButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // m_hatchGroupBox
            // 
            this.m_hatchGroupBox.Controls.Add(this.m_hatchList);
            this.m_hatchGroupBox.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_hatchGroupBox.Location = new System.Drawing.Point(0, 25);
            this.m_hatchGroupBox.Name = "m_hatchGroupBox";
            this.m_hatchGroupBox.Size = new System.Drawing.Size(104, 343);
            this.m_hatchGroupBox.TabIndex = 10;
            this.m_hatchGroupBox.TabStop = false;
            this.m_hatchGroupBox.Text = "Штриховки";
            // 
            // m_hatchList
            // 
            this.m_hatchList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_hatchList.FullRowSelect = true;
            this.m_hatchList.HideSelection = false;
            this.m_hatchList.Location = new System.Drawing.Point(3, 16);
            this.m_hatchList.Name = "m_hatchList";
            this.m_hatchList.ShowLines = false;
            this.m_hatchList.ShowPlusMinus = false;
            this.m_hatchList.ShowRootLines = false;
            this.m_hatchList.Size = new System.Drawing.Size(98, 324);
            this.m_hatchList.TabIndex = 0;
            this.m_hatchList.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.HatchParam_Selected);
            this.m_hatchList.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.HatchParam_BeforeCheck);
            // 
            // m_patternParamsGroupBox
            // 
            this.m_patternParamsGroupBox.Controls.Add(this.m_linePatternPanel);
            this.m_patternParamsGroupBox.Controls.Add(this.m_inOutPatternPanel);
            this.m_patternParamsGroupBox.Controls.Add(this.m_helicalPatternPanel);
            this.m_patternParamsGroupBox.Controls.Add(this.m_offsetPatternPanel);
            this.m_patternParamsGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_patternParamsGroupBox.Location = new System.Drawing.Point(107, 25);
            this.m_patternParamsGroupBox.Name = "m_patternParamsGroupBox";
            this.m_patternParamsGroupBox.Size = new System.Drawing.Size(251, 310);
            this.m_patternParamsGroupBox.TabIndex = 13;
            this.m_patternParamsGroupBox.TabStop = false;
            this.m_patternParamsGroupBox.Text = "Параметры";
            // 
            // m_linePatternPanel
            // 
            this.m_linePatternPanel.Controls.Add(this.m_lineSeparatorGroupBox);
            this.m_linePatternPanel.Controls.Add(this._lineLengthTextBox);
            this.m_linePatternPanel.Controls.Add(this.m_lineOffsetLabel);
            this.m_linePatternPanel.Controls.Add(this.m_lineIsReversedLabel);
            this.m_linePatternPanel.Controls.Add(this.m_lineCornerStyleCombobox);
            this.m_linePatternPanel.Controls.Add(this.m_lineCornerStyleLabel);
            this.m_linePatternPanel.Controls.Add(this._lineOffsetTextBox);
            this.m_linePatternPanel.Controls.Add(this._lineIsReversedCheckbox);
            this.m_linePatternPanel.Controls.Add(this.m_lineStyleCombobox);
            this.m_linePatternPanel.Controls.Add(this.m_lineBorderGapDirectionCombobox);
            this.m_linePatternPanel.Controls.Add(this.m_lineStyleLabel);
            this.m_linePatternPanel.Controls.Add(this.m_lineEndRadiusLabel);
            this.m_linePatternPanel.Controls.Add(this._lineEndRadiusTextBox);
            this.m_linePatternPanel.Controls.Add(this.m_lineStartRadiusLabel);
            this.m_linePatternPanel.Controls.Add(this._lineStartRadiusTextBox);
            this.m_linePatternPanel.Controls.Add(this.m_lineAngleLabel);
            this.m_linePatternPanel.Controls.Add(this._lineAngleTextBox);
            this.m_linePatternPanel.Controls.Add(this.m_lineBorderGapDirectionLabel);
            this.m_linePatternPanel.Controls.Add(this.m_lineHiddenLabel);
            this.m_linePatternPanel.Controls.Add(this.m_lineHiddenTextBox);
            this.m_linePatternPanel.Controls.Add(this.m_lineLengthLabel);
            this.m_linePatternPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_linePatternPanel.Location = new System.Drawing.Point(3, 16);
            this.m_linePatternPanel.Name = "m_linePatternPanel";
            this.m_linePatternPanel.Size = new System.Drawing.Size(245, 291);
            this.m_linePatternPanel.TabIndex = 0;
            this.m_linePatternPanel.Visible = false;
            // 
            // m_lineSeparatorGroupBox
            // 
            this.m_lineSeparatorGroupBox.Location = new System.Drawing.Point(10, 152);
            this.m_lineSeparatorGroupBox.Name = "m_lineSeparatorGroupBox";
            this.m_lineSeparatorGroupBox.Size = new System.Drawing.Size(225, 8);
            this.m_lineSeparatorGroupBox.TabIndex = 25;
            this.m_lineSeparatorGroupBox.TabStop = false;
            // 
            // _lineLengthTextBox
            // 
            this._lineLengthTextBox.AllowIntegersOnly = false;
            this._lineLengthTextBox.BackColor = System.Drawing.SystemColors.Window;
            this._lineLengthTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._lineLengthTextBox.ErrorMessageShowingDelay = 1000;
            this._lineLengthTextBox.Location = new System.Drawing.Point(177, 10);
            this._lineLengthTextBox.Maximum = 10000F;
            this._lineLengthTextBox.MaxLength = 8;
            this._lineLengthTextBox.Minimum = 0F;
            this._lineLengthTextBox.Name = "_lineLengthTextBox";
            this._lineLengthTextBox.NegativeNotAllowed = true;
            this._lineLengthTextBox.Size = new System.Drawing.Size(48, 20);
            this._lineLengthTextBox.TabIndex = 24;
            this._lineLengthTextBox.Text = "0.1";
            this._lineLengthTextBox.ValidBackColor = System.Drawing.SystemColors.Window;
            this._lineLengthTextBox.Value = 0.1F;
            this._lineLengthTextBox.ShowErrorMessageAtTextChange = false;
            // 
            // m_lineOffsetLabel
            // 
            this.m_lineOffsetLabel.Location = new System.Drawing.Point(19, 176);
            this.m_lineOffsetLabel.Name = "m_lineOffsetLabel";
            this.m_lineOffsetLabel.Size = new System.Drawing.Size(112, 16);
            this.m_lineOffsetLabel.TabIndex = 23;
            this.m_lineOffsetLabel.Text = "Смещение линии:";
            // 
            // m_lineIsReversedLabel
            // 
            this.m_lineIsReversedLabel.Location = new System.Drawing.Point(19, 260);
            this.m_lineIsReversedLabel.Name = "m_lineIsReversedLabel";
            this.m_lineIsReversedLabel.Size = new System.Drawing.Size(112, 16);
            this.m_lineIsReversedLabel.TabIndex = 22;
            this.m_lineIsReversedLabel.Text = "Обратное направление:";
            // 
            // m_lineCornerStyleCombobox
            // 
            this.m_lineCornerStyleCombobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_lineCornerStyleCombobox.Items.AddRange(new object[] {
            "Нет",
            "Сглаженные"});
            this.m_lineCornerStyleCombobox.Location = new System.Drawing.Point(133, 229);
            this.m_lineCornerStyleCombobox.Name = "m_lineCornerStyleCombobox";
            this.m_lineCornerStyleCombobox.Size = new System.Drawing.Size(92, 21);
            this.m_lineCornerStyleCombobox.TabIndex = 21;
            // 
            // m_lineCornerStyleLabel
            // 
            this.m_lineCornerStyleLabel.Location = new System.Drawing.Point(19, 232);
            this.m_lineCornerStyleLabel.Name = "m_lineCornerStyleLabel";
            this.m_lineCornerStyleLabel.Size = new System.Drawing.Size(85, 16);
            this.m_lineCornerStyleLabel.TabIndex = 20;
            this.m_lineCornerStyleLabel.Text = "Стиль углов:";
            // 
            // _lineOffsetTextBox
            // 
            this._lineOffsetTextBox.AllowIntegersOnly = false;
            this._lineOffsetTextBox.BackColor = System.Drawing.SystemColors.Window;
            this._lineOffsetTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._lineOffsetTextBox.ErrorMessageShowingDelay = 1000;
            this._lineOffsetTextBox.Location = new System.Drawing.Point(177, 174);
            this._lineOffsetTextBox.Maximum = 10000F;
            this._lineOffsetTextBox.MaxLength = 8;
            this._lineOffsetTextBox.Minimum = 0F;
            this._lineOffsetTextBox.Name = "_lineOffsetTextBox";
            this._lineOffsetTextBox.NegativeNotAllowed = true;
            this._lineOffsetTextBox.Size = new System.Drawing.Size(48, 20);
            this._lineOffsetTextBox.TabIndex = 19;
            this._lineOffsetTextBox.Text = "0";
            this._lineOffsetTextBox.ValidBackColor = System.Drawing.SystemColors.Window;
            this._lineOffsetTextBox.Value = 0F;
            this._lineOffsetTextBox.ShowErrorMessageAtTextChange = false;
            // 
            // _lineIsReversedCheckbox
            // 
            this._lineIsReversedCheckbox.Location = new System.Drawing.Point(209, 257);
            this._lineIsReversedCheckbox.Name = "_lineIsReversedCheckbox";
            this._lineIsReversedCheckbox.Size = new System.Drawing.Size(16, 20);
            this._lineIsReversedCheckbox.TabIndex = 18;
            // 
            // m_lineStyleCombobox
            // 
            this.m_lineStyleCombobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_lineStyleCombobox.Location = new System.Drawing.Point(93, 65);
            this.m_lineStyleCombobox.Name = "m_lineStyleCombobox";
            this.m_lineStyleCombobox.Size = new System.Drawing.Size(132, 21);
            this.m_lineStyleCombobox.TabIndex = 17;
            // 
            // m_lineBorderGapDirectionCombobox
            // 
            this.m_lineBorderGapDirectionCombobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_lineBorderGapDirectionCombobox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_lineBorderGapDirectionCombobox.Items.AddRange(new object[] {
            "Горизонтально",
            "Вертикально"});
            this.m_lineBorderGapDirectionCombobox.Location = new System.Drawing.Point(133, 201);
            this.m_lineBorderGapDirectionCombobox.Name = "m_lineBorderGapDirectionCombobox";
            this.m_lineBorderGapDirectionCombobox.Size = new System.Drawing.Size(92, 21);
            this.m_lineBorderGapDirectionCombobox.TabIndex = 16;
            // 
            // m_lineStyleLabel
            // 
            this.m_lineStyleLabel.Location = new System.Drawing.Point(19, 68);
            this.m_lineStyleLabel.Name = "m_lineStyleLabel";
            this.m_lineStyleLabel.Size = new System.Drawing.Size(85, 16);
            this.m_lineStyleLabel.TabIndex = 13;
            this.m_lineStyleLabel.Text = "Тип линии:";
            // 
            // m_lineEndRadiusLabel
            // 
            this.m_lineEndRadiusLabel.Location = new System.Drawing.Point(19, 124);
            this.m_lineEndRadiusLabel.Name = "m_lineEndRadiusLabel";
            this.m_lineEndRadiusLabel.Size = new System.Drawing.Size(112, 16);
            this.m_lineEndRadiusLabel.TabIndex = 11;
            this.m_lineEndRadiusLabel.Text = "Конечный радиус:";
            // 
            // _lineEndRadiusTextBox
            // 
            this._lineEndRadiusTextBox.AllowIntegersOnly = false;
            this._lineEndRadiusTextBox.BackColor = System.Drawing.SystemColors.Window;
            this._lineEndRadiusTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._lineEndRadiusTextBox.ErrorMessageShowingDelay = 1000;
            this._lineEndRadiusTextBox.Location = new System.Drawing.Point(177, 122);
            this._lineEndRadiusTextBox.Maximum = 10000F;
            this._lineEndRadiusTextBox.MaxLength = 8;
            this._lineEndRadiusTextBox.Minimum = -10000F;
            this._lineEndRadiusTextBox.Name = "_lineEndRadiusTextBox";
            this._lineEndRadiusTextBox.NegativeNotAllowed = false;
            this._lineEndRadiusTextBox.Size = new System.Drawing.Size(48, 20);
            this._lineEndRadiusTextBox.TabIndex = 10;
            this._lineEndRadiusTextBox.Text = "0";
            this._lineEndRadiusTextBox.ValidBackColor = System.Drawing.SystemColors.Window;
            this._lineEndRadiusTextBox.Value = 0F;
            this._lineEndRadiusTextBox.ShowErrorMessageAtTextChange = false;
            // 
            // m_lineStartRadiusLabel
            // 
            this.m_lineStartRadiusLabel.Location = new System.Drawing.Point(19, 96);
            this.m_lineStartRadiusLabel.Name = "m_lineStartRadiusLabel";
            this.m_lineStartRadiusLabel.Size = new System.Drawing.Size(112, 16);
            this.m_lineStartRadiusLabel.TabIndex = 9;
            this.m_lineStartRadiusLabel.Text = "Начальный радиус:";
            // 
            // _lineStartRadiusTextBox
            // 
            this._lineStartRadiusTextBox.AllowIntegersOnly = false;
            this._lineStartRadiusTextBox.BackColor = System.Drawing.SystemColors.Window;
            this._lineStartRadiusTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._lineStartRadiusTextBox.ErrorMessageShowingDelay = 1000;
            this._lineStartRadiusTextBox.Location = new System.Drawing.Point(177, 94);
            this._lineStartRadiusTextBox.Maximum = 10000F;
            this._lineStartRadiusTextBox.MaxLength = 8;
            this._lineStartRadiusTextBox.Minimum = -10000F;
            this._lineStartRadiusTextBox.Name = "_lineStartRadiusTextBox";
            this._lineStartRadiusTextBox.NegativeNotAllowed = false;
            this._lineStartRadiusTextBox.Size = new System.Drawing.Size(48, 20);
            this._lineStartRadiusTextBox.TabIndex = 8;
            this._lineStartRadiusTextBox.Text = "0";
            this._lineStartRadiusTextBox.ValidBackColor = System.Drawing.SystemColors.Window;
            this._lineStartRadiusTextBox.Value = 0F;
            this._lineStartRadiusTextBox.ShowErrorMessageAtTextChange = false;
            // 
            // m_lineAngleLabel
            // 
            this.m_lineAngleLabel.Location = new System.Drawing.Point(19, 40);
            this.m_lineAngleLabel.Name = "m_lineAngleLabel";
            this.m_lineAngleLabel.Size = new System.Drawing.Size(112, 16);
            this.m_lineAngleLabel.TabIndex = 7;
            this.m_lineAngleLabel.Text = "Угол линии:";
            // 
            // _lineAngleTextBox
            // 
            this._lineAngleTextBox.AllowIntegersOnly = false;
            this._lineAngleTextBox.BackColor = System.Drawing.SystemColors.Window;
            this._lineAngleTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._lineAngleTextBox.ErrorMessageShowingDelay = 1000;
            this._lineAngleTextBox.Location = new System.Drawing.Point(177, 38);
            this._lineAngleTextBox.Maximum = 1000F;
            this._lineAngleTextBox.MaxLength = 8;
            this._lineAngleTextBox.Minimum = -1000F;
            this._lineAngleTextBox.Name = "_lineAngleTextBox";
            this._lineAngleTextBox.NegativeNotAllowed = false;
            this._lineAngleTextBox.Size = new System.Drawing.Size(48, 20);
            this._lineAngleTextBox.TabIndex = 6;
            this._lineAngleTextBox.Text = "0";
            this._lineAngleTextBox.ValidBackColor = System.Drawing.SystemColors.Window;
            this._lineAngleTextBox.Value = 0F;
            this._lineAngleTextBox.ShowErrorMessageAtTextChange = false;
            // 
            // m_lineBorderGapDirectionLabel
            // 
            this.m_lineBorderGapDirectionLabel.Location = new System.Drawing.Point(19, 204);
            this.m_lineBorderGapDirectionLabel.Name = "m_lineBorderGapDirectionLabel";
            this.m_lineBorderGapDirectionLabel.Size = new System.Drawing.Size(112, 16);
            this.m_lineBorderGapDirectionLabel.TabIndex = 3;
            this.m_lineBorderGapDirectionLabel.Text = "Направление зазора:";
            // 
            // m_lineHiddenLabel
            // 
            this.m_lineHiddenLabel.Location = new System.Drawing.Point(12, -24);
            this.m_lineHiddenLabel.Name = "m_lineHiddenLabel";
            this.m_lineHiddenLabel.Size = new System.Drawing.Size(112, 23);
            this.m_lineHiddenLabel.TabIndex = 1;
            this.m_lineHiddenLabel.Text = "Смещение линии:";
            this.m_lineHiddenLabel.Visible = false;
            // 
            // m_lineHiddenTextBox
            // 
            this.m_lineHiddenTextBox.AllowIntegersOnly = false;
            this.m_lineHiddenTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.m_lineHiddenTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_lineHiddenTextBox.ErrorMessageShowingDelay = 1000;
            this.m_lineHiddenTextBox.Location = new System.Drawing.Point(192, -28);
            this.m_lineHiddenTextBox.Maximum = 3.402823E+38F;
            this.m_lineHiddenTextBox.MaxLength = 8;
            this.m_lineHiddenTextBox.Minimum = -3.402823E+38F;
            this.m_lineHiddenTextBox.Name = "m_lineHiddenTextBox";
            this.m_lineHiddenTextBox.NegativeNotAllowed = false;
            this.m_lineHiddenTextBox.Size = new System.Drawing.Size(48, 20);
            this.m_lineHiddenTextBox.TabIndex = 0;
            this.m_lineHiddenTextBox.Text = "0";
            this.m_lineHiddenTextBox.ValidBackColor = System.Drawing.SystemColors.Window;
            this.m_lineHiddenTextBox.Value = 0F;
            this.m_lineHiddenTextBox.Visible = false;
            this.m_lineHiddenTextBox.ShowErrorMessageAtTextChange = false;
            // 
            // m_lineLengthLabel
            // 
            this.m_lineLengthLabel.Location = new System.Drawing.Point(19, 12);
            this.m_lineLengthLabel.Name = "m_lineLengthLabel";
            this.m_lineLengthLabel.Size = new System.Drawing.Size(112, 16);
            this.m_lineLengthLabel.TabIndex = 15;
            this.m_lineLengthLabel.Text = "Длина линии:";
            // 
            // m_inOutPatternPanel
            // 
            this.m_inOutPatternPanel.Controls.Add(this.m_inOutCornerStyleCombobox);
            this.m_inOutPatternPanel.Controls.Add(this.m_inOutCornerStyleLabel);
            this.m_inOutPatternPanel.Controls.Add(this.m_inOutOuterCountLabel);
            this.m_inOutPatternPanel.Controls.Add(this._inOutOuterCountTextBox);
            this.m_inOutPatternPanel.Controls.Add(this.m_inOutOuterOffsetLabel);
            this.m_inOutPatternPanel.Controls.Add(this._inOutOuterOffsetTextBox);
            this.m_inOutPatternPanel.Controls.Add(this.m_inOutInnerCountLabel);
            this.m_inOutPatternPanel.Controls.Add(this._inOutInnerCountTextBox);
            this.m_inOutPatternPanel.Controls.Add(this.m_inOutInnerOffsetLabel);
            this.m_inOutPatternPanel.Controls.Add(this._inOutInnerOffsetTextBox);
            this.m_inOutPatternPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_inOutPatternPanel.Location = new System.Drawing.Point(3, 16);
            this.m_inOutPatternPanel.Name = "m_inOutPatternPanel";
            this.m_inOutPatternPanel.Size = new System.Drawing.Size(245, 291);
            this.m_inOutPatternPanel.TabIndex = 2;
            this.m_inOutPatternPanel.Visible = false;
            // 
            // m_inOutCornerStyleCombobox
            // 
            this.m_inOutCornerStyleCombobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_inOutCornerStyleCombobox.Items.AddRange(new object[] {
            "Нет",
            "Сглаженные"});
            this.m_inOutCornerStyleCombobox.Location = new System.Drawing.Point(133, 121);
            this.m_inOutCornerStyleCombobox.Name = "m_inOutCornerStyleCombobox";
            this.m_inOutCornerStyleCombobox.Size = new System.Drawing.Size(92, 21);
            this.m_inOutCornerStyleCombobox.TabIndex = 29;
            // 
            // m_inOutCornerStyleLabel
            // 
            this.m_inOutCornerStyleLabel.Location = new System.Drawing.Point(19, 124);
            this.m_inOutCornerStyleLabel.Name = "m_inOutCornerStyleLabel";
            this.m_inOutCornerStyleLabel.Size = new System.Drawing.Size(85, 16);
            this.m_inOutCornerStyleLabel.TabIndex = 28;
            this.m_inOutCornerStyleLabel.Text = "Стиль углов:";
            // 
            // m_inOutOuterCountLabel
            // 
            this.m_inOutOuterCountLabel.Location = new System.Drawing.Point(19, 96);
            this.m_inOutOuterCountLabel.Name = "m_inOutOuterCountLabel";
            this.m_inOutOuterCountLabel.Size = new System.Drawing.Size(123, 16);
            this.m_inOutOuterCountLabel.TabIndex = 27;
            this.m_inOutOuterCountLabel.Text = "Кол-во внешних:";
            // 
            // _inOutOuterCountTextBox
            // 
            this._inOutOuterCountTextBox.AllowIntegersOnly = true;
            this._inOutOuterCountTextBox.BackColor = System.Drawing.SystemColors.Window;
            this._inOutOuterCountTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._inOutOuterCountTextBox.ErrorMessageShowingDelay = 1000;
            this._inOutOuterCountTextBox.Location = new System.Drawing.Point(177, 94);
            this._inOutOuterCountTextBox.Maximum = 1000F;
            this._inOutOuterCountTextBox.MaxLength = 8;
            this._inOutOuterCountTextBox.Minimum = 0F;
            this._inOutOuterCountTextBox.Name = "_inOutOuterCountTextBox";
            this._inOutOuterCountTextBox.NegativeNotAllowed = true;
            this._inOutOuterCountTextBox.Size = new System.Drawing.Size(48, 20);
            this._inOutOuterCountTextBox.TabIndex = 26;
            this._inOutOuterCountTextBox.Text = "0";
            this._inOutOuterCountTextBox.ValidBackColor = System.Drawing.SystemColors.Window;
            this._inOutOuterCountTextBox.Value = 0F;
            this._inOutOuterCountTextBox.ShowErrorMessageAtTextChange = false;
            // 
            // m_inOutOuterOffsetLabel
            // 
            this.m_inOutOuterOffsetLabel.Location = new System.Drawing.Point(19, 68);
            this.m_inOutOuterOffsetLabel.Name = "m_inOutOuterOffsetLabel";
            this.m_inOutOuterOffsetLabel.Size = new System.Drawing.Size(112, 16);
            this.m_inOutOuterOffsetLabel.TabIndex = 25;
            this.m_inOutOuterOffsetLabel.Text = "Внешний отступ:";
            // 
            // _inOutOuterOffsetTextBox
            // 
            this._inOutOuterOffsetTextBox.AllowIntegersOnly = false;
            this._inOutOuterOffsetTextBox.BackColor = System.Drawing.SystemColors.Window;
            this._inOutOuterOffsetTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._inOutOuterOffsetTextBox.ErrorMessageShowingDelay = 1000;
            this._inOutOuterOffsetTextBox.Location = new System.Drawing.Point(177, 66);
            this._inOutOuterOffsetTextBox.Maximum = 10000F;
            this._inOutOuterOffsetTextBox.MaxLength = 8;
            this._inOutOuterOffsetTextBox.Minimum = 0F;
            this._inOutOuterOffsetTextBox.Name = "_inOutOuterOffsetTextBox";
            this._inOutOuterOffsetTextBox.NegativeNotAllowed = true;
            this._inOutOuterOffsetTextBox.Size = new System.Drawing.Size(48, 20);
            this._inOutOuterOffsetTextBox.TabIndex = 24;
            this._inOutOuterOffsetTextBox.Text = "0.01";
            this._inOutOuterOffsetTextBox.ValidBackColor = System.Drawing.SystemColors.Window;
            this._inOutOuterOffsetTextBox.Value = 0.01F;
            this._inOutOuterOffsetTextBox.ShowErrorMessageAtTextChange = false;
            // 
            // m_inOutInnerCountLabel
            // 
            this.m_inOutInnerCountLabel.Location = new System.Drawing.Point(19, 40);
            this.m_inOutInnerCountLabel.Name = "m_inOutInnerCountLabel";
            this.m_inOutInnerCountLabel.Size = new System.Drawing.Size(112, 16);
            this.m_inOutInnerCountLabel.TabIndex = 23;
            this.m_inOutInnerCountLabel.Text = "Кол-во внутренних:";
            // 
            // _inOutInnerCountTextBox
            // 
            this._inOutInnerCountTextBox.AllowIntegersOnly = true;
            this._inOutInnerCountTextBox.BackColor = System.Drawing.SystemColors.Window;
            this._inOutInnerCountTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._inOutInnerCountTextBox.ErrorMessageShowingDelay = 1000;
            this._inOutInnerCountTextBox.Location = new System.Drawing.Point(177, 38);
            this._inOutInnerCountTextBox.Maximum = 1000F;
            this._inOutInnerCountTextBox.MaxLength = 8;
            this._inOutInnerCountTextBox.Minimum = 0F;
            this._inOutInnerCountTextBox.Name = "_inOutInnerCountTextBox";
            this._inOutInnerCountTextBox.NegativeNotAllowed = true;
            this._inOutInnerCountTextBox.Size = new System.Drawing.Size(48, 20);
            this._inOutInnerCountTextBox.TabIndex = 22;
            this._inOutInnerCountTextBox.Text = "0";
            this._inOutInnerCountTextBox.ValidBackColor = System.Drawing.SystemColors.Window;
            this._inOutInnerCountTextBox.Value = 0F;
            this._inOutInnerCountTextBox.ShowErrorMessageAtTextChange = false;
            // 
            // m_inOutInnerOffsetLabel
            // 
            this.m_inOutInnerOffsetLabel.Location = new System.Drawing.Point(19, 12);
            this.m_inOutInnerOffsetLabel.Name = "m_inOutInnerOffsetLabel";
            this.m_inOutInnerOffsetLabel.Size = new System.Drawing.Size(112, 16);
            this.m_inOutInnerOffsetLabel.TabIndex = 20;
            this.m_inOutInnerOffsetLabel.Text = "Внутренний отступ:";
            // 
            // _inOutInnerOffsetTextBox
            // 
            this._inOutInnerOffsetTextBox.AllowIntegersOnly = false;
            this._inOutInnerOffsetTextBox.BackColor = System.Drawing.SystemColors.Window;
            this._inOutInnerOffsetTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._inOutInnerOffsetTextBox.ErrorMessageShowingDelay = 1000;
            this._inOutInnerOffsetTextBox.Location = new System.Drawing.Point(177, 10);
            this._inOutInnerOffsetTextBox.Maximum = 10000F;
            this._inOutInnerOffsetTextBox.MaxLength = 8;
            this._inOutInnerOffsetTextBox.Minimum = 0F;
            this._inOutInnerOffsetTextBox.Name = "_inOutInnerOffsetTextBox";
            this._inOutInnerOffsetTextBox.NegativeNotAllowed = true;
            this._inOutInnerOffsetTextBox.Size = new System.Drawing.Size(48, 20);
            this._inOutInnerOffsetTextBox.TabIndex = 19;
            this._inOutInnerOffsetTextBox.Text = "0.01";
            this._inOutInnerOffsetTextBox.ValidBackColor = System.Drawing.SystemColors.Window;
            this._inOutInnerOffsetTextBox.Value = 0.01F;
            this._inOutInnerOffsetTextBox.ShowErrorMessageAtTextChange = false;
            // 
            // m_helicalPatternPanel
            // 
            this.m_helicalPatternPanel.Controls.Add(this.m_helicalCornerStyleComboBox);
            this.m_helicalPatternPanel.Controls.Add(this.m_helicalCornerStyleLabel);
            this.m_helicalPatternPanel.Controls.Add(this.m_helicalStyleComboBox);
            this.m_helicalPatternPanel.Controls.Add(this.m_helicalStyleLabel);
            this.m_helicalPatternPanel.Controls.Add(this.m_helicalStepLabel);
            this.m_helicalPatternPanel.Controls.Add(this._helicalStepTextBox);
            this.m_helicalPatternPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_helicalPatternPanel.Location = new System.Drawing.Point(3, 16);
            this.m_helicalPatternPanel.Name = "m_helicalPatternPanel";
            this.m_helicalPatternPanel.Size = new System.Drawing.Size(245, 291);
            this.m_helicalPatternPanel.TabIndex = 32;
            this.m_helicalPatternPanel.Visible = false;
            // 
            // m_helicalCornerStyleComboBox
            // 
            this.m_helicalCornerStyleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_helicalCornerStyleComboBox.Items.AddRange(new object[] {
            "Нет",
            "Сглаженные"});
            this.m_helicalCornerStyleComboBox.Location = new System.Drawing.Point(110, 65);
            this.m_helicalCornerStyleComboBox.Name = "m_helicalCornerStyleComboBox";
            this.m_helicalCornerStyleComboBox.Size = new System.Drawing.Size(115, 21);
            this.m_helicalCornerStyleComboBox.TabIndex = 31;
            // 
            // m_helicalCornerStyleLabel
            // 
            this.m_helicalCornerStyleLabel.Location = new System.Drawing.Point(19, 68);
            this.m_helicalCornerStyleLabel.Name = "m_helicalCornerStyleLabel";
            this.m_helicalCornerStyleLabel.Size = new System.Drawing.Size(85, 16);
            this.m_helicalCornerStyleLabel.TabIndex = 30;
            this.m_helicalCornerStyleLabel.Text = "Стиль углов:";
            // 
            // m_helicalStyleComboBox
            // 
            this.m_helicalStyleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_helicalStyleComboBox.DropDownWidth = 115;
            this.m_helicalStyleComboBox.Items.AddRange(new object[] {
            "Одна сторона",
            "Две стороны"});
            this.m_helicalStyleComboBox.Location = new System.Drawing.Point(110, 37);
            this.m_helicalStyleComboBox.Name = "m_helicalStyleComboBox";
            this.m_helicalStyleComboBox.Size = new System.Drawing.Size(115, 21);
            this.m_helicalStyleComboBox.TabIndex = 13;
            // 
            // m_helicalStyleLabel
            // 
            this.m_helicalStyleLabel.Location = new System.Drawing.Point(19, 40);
            this.m_helicalStyleLabel.Name = "m_helicalStyleLabel";
            this.m_helicalStyleLabel.Size = new System.Drawing.Size(100, 18);
            this.m_helicalStyleLabel.TabIndex = 12;
            this.m_helicalStyleLabel.Text = "Тип спирали:";
            // 
            // m_helicalStepLabel
            // 
            this.m_helicalStepLabel.Location = new System.Drawing.Point(19, 12);
            this.m_helicalStepLabel.Name = "m_helicalStepLabel";
            this.m_helicalStepLabel.Size = new System.Drawing.Size(112, 16);
            this.m_helicalStepLabel.TabIndex = 9;
            this.m_helicalStepLabel.Text = "Шаг спирали:";
            // 
            // _helicalStepTextBox
            // 
            this._helicalStepTextBox.AllowIntegersOnly = false;
            this._helicalStepTextBox.BackColor = System.Drawing.SystemColors.Window;
            this._helicalStepTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._helicalStepTextBox.ErrorMessageShowingDelay = 1000;
            this._helicalStepTextBox.Location = new System.Drawing.Point(177, 10);
            this._helicalStepTextBox.Maximum = 10000F;
            this._helicalStepTextBox.MaxLength = 8;
            this._helicalStepTextBox.Minimum = 0F;
            this._helicalStepTextBox.Name = "_helicalStepTextBox";
            this._helicalStepTextBox.NegativeNotAllowed = true;
            this._helicalStepTextBox.Size = new System.Drawing.Size(48, 20);
            this._helicalStepTextBox.TabIndex = 1;
            this._helicalStepTextBox.Text = "0.01";
            this._helicalStepTextBox.ValidBackColor = System.Drawing.SystemColors.Window;
            this._helicalStepTextBox.Value = 0.01F;
            this._helicalStepTextBox.ShowErrorMessageAtTextChange = false;
            // 
            // m_offsetPatternPanel
            // 
            this.m_offsetPatternPanel.Controls.Add(this.m_offsetCornerStyleCombobox);
            this.m_offsetPatternPanel.Controls.Add(this.m_offsetCornerStyleLabel);
            this.m_offsetPatternPanel.Controls.Add(this.m_offsetValueCombobox);
            this.m_offsetPatternPanel.Controls.Add(this.m_offsetStyleLabel);
            this.m_offsetPatternPanel.Controls.Add(this.m_offsetValueLabel);
            this.m_offsetPatternPanel.Controls.Add(this._offsetValueTextBox);
            this.m_offsetPatternPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_offsetPatternPanel.Location = new System.Drawing.Point(3, 16);
            this.m_offsetPatternPanel.Name = "m_offsetPatternPanel";
            this.m_offsetPatternPanel.Size = new System.Drawing.Size(245, 291);
            this.m_offsetPatternPanel.TabIndex = 1;
            this.m_offsetPatternPanel.Visible = false;
            // 
            // m_offsetCornerStyleCombobox
            // 
            this.m_offsetCornerStyleCombobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_offsetCornerStyleCombobox.Items.AddRange(new object[] {
            "Нет",
            "Сглаженные"});
            this.m_offsetCornerStyleCombobox.Location = new System.Drawing.Point(110, 65);
            this.m_offsetCornerStyleCombobox.Name = "m_offsetCornerStyleCombobox";
            this.m_offsetCornerStyleCombobox.Size = new System.Drawing.Size(115, 21);
            this.m_offsetCornerStyleCombobox.TabIndex = 31;
            // 
            // m_offsetCornerStyleLabel
            // 
            this.m_offsetCornerStyleLabel.Location = new System.Drawing.Point(19, 68);
            this.m_offsetCornerStyleLabel.Name = "m_offsetCornerStyleLabel";
            this.m_offsetCornerStyleLabel.Size = new System.Drawing.Size(85, 16);
            this.m_offsetCornerStyleLabel.TabIndex = 30;
            this.m_offsetCornerStyleLabel.Text = "Стиль углов:";
            // 
            // m_offsetValueCombobox
            // 
            this.m_offsetValueCombobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_offsetValueCombobox.DropDownWidth = 115;
            this.m_offsetValueCombobox.Items.AddRange(new object[] {
            "Одна сторона",
            "Две стороны"});
            this.m_offsetValueCombobox.Location = new System.Drawing.Point(110, 37);
            this.m_offsetValueCombobox.Name = "m_offsetValueCombobox";
            this.m_offsetValueCombobox.Size = new System.Drawing.Size(115, 21);
            this.m_offsetValueCombobox.TabIndex = 13;
            // 
            // m_offsetStyleLabel
            // 
            this.m_offsetStyleLabel.Location = new System.Drawing.Point(19, 40);
            this.m_offsetStyleLabel.Name = "m_offsetStyleLabel";
            this.m_offsetStyleLabel.Size = new System.Drawing.Size(100, 23);
            this.m_offsetStyleLabel.TabIndex = 12;
            this.m_offsetStyleLabel.Text = "Тип отступа:";
            // 
            // m_offsetValueLabel
            // 
            this.m_offsetValueLabel.Location = new System.Drawing.Point(19, 12);
            this.m_offsetValueLabel.Name = "m_offsetValueLabel";
            this.m_offsetValueLabel.Size = new System.Drawing.Size(112, 16);
            this.m_offsetValueLabel.TabIndex = 9;
            this.m_offsetValueLabel.Text = "Отступ:";
            // 
            // _offsetValueTextBox
            // 
            this._offsetValueTextBox.AllowIntegersOnly = false;
            this._offsetValueTextBox.BackColor = System.Drawing.SystemColors.Window;
            this._offsetValueTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._offsetValueTextBox.ErrorMessageShowingDelay = 1000;
            this._offsetValueTextBox.Location = new System.Drawing.Point(177, 10);
            this._offsetValueTextBox.Maximum = 10000F;
            this._offsetValueTextBox.MaxLength = 8;
            this._offsetValueTextBox.Minimum = 0F;
            this._offsetValueTextBox.Name = "_offsetValueTextBox";
            this._offsetValueTextBox.NegativeNotAllowed = true;
            this._offsetValueTextBox.Size = new System.Drawing.Size(48, 20);
            this._offsetValueTextBox.TabIndex = 1;
            this._offsetValueTextBox.Text = "0.01";
            this._offsetValueTextBox.ValidBackColor = System.Drawing.SystemColors.Window;
            this._offsetValueTextBox.Value = 0.01F;
            this._offsetValueTextBox.ShowErrorMessageAtTextChange = false;
            // 
            // m_toolStrip
            // 
            this.m_toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_lineToolStripButton,
            this.m_offsetToolStripButton,
            this.m_inOutToolStripButton,
            this.m_helixToolStripButton,
            this.m_deleteToolStripButton});
            this.m_toolStrip.Location = new System.Drawing.Point(0, 0);
            this.m_toolStrip.Name = "m_toolStrip";
            this.m_toolStrip.Size = new System.Drawing.Size(358, 25);
            this.m_toolStrip.TabIndex = 1;
            this.m_toolStrip.Text = "m_toolStrip";
            // 
            // m_lineToolStripButton
            // 
            this.m_lineToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_lineToolStripButton.Image = global::Ixtador.Forms.Properties.Resources.hatch;
            this.m_lineToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_lineToolStripButton.Name = "m_lineToolStripButton";
            this.m_lineToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.m_lineToolStripButton.Text = "Линия";
            this.m_lineToolStripButton.Click += new System.EventHandler(this.toolBarButton3_Click);
            // 
            // m_offsetToolStripButton
            // 
            this.m_offsetToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_offsetToolStripButton.Image = global::Ixtador.Forms.Properties.Resources.Offset_Hatch;
            this.m_offsetToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_offsetToolStripButton.Name = "m_offsetToolStripButton";
            this.m_offsetToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.m_offsetToolStripButton.Text = "Смещение";
            this.m_offsetToolStripButton.Click += new System.EventHandler(this.toolBarButton1_Click);
            // 
            // m_inOutToolStripButton
            // 
            this.m_inOutToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_inOutToolStripButton.Image = global::Ixtador.Forms.Properties.Resources.Offset_Hatch_in_n_out;
            this.m_inOutToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_inOutToolStripButton.Name = "m_inOutToolStripButton";
            this.m_inOutToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.m_inOutToolStripButton.Text = "Внутрь-наружу";
            this.m_inOutToolStripButton.Click += new System.EventHandler(this.toolBarButton2_Click);
            // 
            // m_helixToolStripButton
            // 
            this.m_helixToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_helixToolStripButton.Image = global::Ixtador.Forms.Properties.Resources.Hatch_Helix;
            this.m_helixToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_helixToolStripButton.Name = "m_helixToolStripButton";
            this.m_helixToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.m_helixToolStripButton.Text = "Спираль";
            this.m_helixToolStripButton.Click += new System.EventHandler(this.toolBarButton4_Click);
            // 
            // m_deleteToolStripButton
            // 
            this.m_deleteToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_deleteToolStripButton.Image = global::Ixtador.Forms.Properties.Resources.delete;
            this.m_deleteToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_deleteToolStripButton.Name = "m_deleteToolStripButton";
            this.m_deleteToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.m_deleteToolStripButton.Text = "Удалить";
            this.m_deleteToolStripButton.Click += new System.EventHandler(this.toolBarButtonDeleteHatch_Click_1);
            // 
            // HatchEditingDialog
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(358, 368);
            this.ControlBox = false;
            this.Controls.Add(this.m_patternParamsGroupBox);
            this.Controls.Add(this.m_splitter);
            this.Controls.Add(this.m_buttonPanel);
            this.Controls.Add(this.m_hatchGroupBox);
            this.Controls.Add(this.m_toolStrip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HatchEditingDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Редактирование штриховки";
            this.m_buttonPanel.ResumeLayout(false);
            this.m_hatchGroupBox.ResumeLayout(false);
            this.m_patternParamsGroupBox.ResumeLayout(false);
            this.m_linePatternPanel.ResumeLayout(false);
            this.m_linePatternPanel.PerformLayout();
            this.m_inOutPatternPanel.ResumeLayout(false);
            this.m_inOutPatternPanel.PerformLayout();
            this.m_helicalPatternPanel.ResumeLayout(false);
            this.m_helicalPatternPanel.PerformLayout();
            this.m_offsetPatternPanel.ResumeLayout(false);
            this.m_offsetPatternPanel.PerformLayout();
            this.m_toolStrip.ResumeLayout(false);
            this.m_toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label m_lineCornerStyleLabel;
        private System.Windows.Forms.ComboBox m_lineCornerStyleCombobox;
        private System.Windows.Forms.Label m_lineIsReversedLabel;
        private System.Windows.Forms.Label m_lineOffsetLabel;
        private NumericTextBox _lineOffsetTextBox;
        private NumericTextBox _lineLengthTextBox;
        private System.Windows.Forms.Splitter m_splitter;
        private System.Windows.Forms.ImageList m_imageList;
        private System.Windows.Forms.Panel m_buttonPanel;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.GroupBox m_hatchGroupBox;
        private System.Windows.Forms.GroupBox m_patternParamsGroupBox;
        private System.Windows.Forms.Panel m_linePatternPanel;
        private System.Windows.Forms.Label m_lineHiddenLabel;
        private System.Windows.Forms.Label m_lineBorderGapDirectionLabel;
        private System.Windows.Forms.Label m_lineAngleLabel;
        private System.Windows.Forms.Label m_lineStartRadiusLabel;
        private System.Windows.Forms.Label m_lineEndRadiusLabel;
        private System.Windows.Forms.Label m_lineStyleLabel;
        private System.Windows.Forms.Label m_lineLengthLabel;
        private NumericTextBox m_lineHiddenTextBox;
        private NumericTextBox _lineAngleTextBox;
        private NumericTextBox _lineStartRadiusTextBox;
        private NumericTextBox _lineEndRadiusTextBox;
        private System.Windows.Forms.ComboBox m_lineBorderGapDirectionCombobox;
        private System.Windows.Forms.ComboBox m_lineStyleCombobox;
        private System.Windows.Forms.CheckBox _lineIsReversedCheckbox;
        private System.Windows.Forms.Panel m_offsetPatternPanel;
        private System.Windows.Forms.Label m_offsetValueLabel;
        private NumericTextBox _offsetValueTextBox;
        private System.Windows.Forms.TreeView m_hatchList;
        private System.Windows.Forms.Panel m_inOutPatternPanel;
        private System.Windows.Forms.Label m_inOutOuterCountLabel;
        private NumericTextBox _inOutOuterCountTextBox;
        private System.Windows.Forms.Label m_inOutOuterOffsetLabel;
        private NumericTextBox _inOutOuterOffsetTextBox;
        private System.Windows.Forms.Label m_inOutInnerCountLabel;
        private NumericTextBox _inOutInnerCountTextBox;
        private System.Windows.Forms.Label m_inOutInnerOffsetLabel;
        private NumericTextBox _inOutInnerOffsetTextBox;
        private System.Windows.Forms.Label m_offsetStyleLabel;
        private System.Windows.Forms.ComboBox m_offsetValueCombobox;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.ToolStrip m_toolStrip;
        private System.Windows.Forms.ToolStripButton m_lineToolStripButton;
        private System.Windows.Forms.ToolStripButton m_offsetToolStripButton;
        private System.Windows.Forms.ToolStripButton m_inOutToolStripButton;
        private System.Windows.Forms.ToolStripButton m_deleteToolStripButton;
        private System.Windows.Forms.GroupBox m_lineSeparatorGroupBox;
        private System.Windows.Forms.ComboBox m_offsetCornerStyleCombobox;
        private System.Windows.Forms.Label m_offsetCornerStyleLabel;
        private System.Windows.Forms.ComboBox m_inOutCornerStyleCombobox;
        private System.Windows.Forms.Label m_inOutCornerStyleLabel;
        private System.Windows.Forms.Panel m_helicalPatternPanel;
        private System.Windows.Forms.ComboBox m_helicalCornerStyleComboBox;
        private System.Windows.Forms.Label m_helicalCornerStyleLabel;
        private System.Windows.Forms.ComboBox m_helicalStyleComboBox;
        private System.Windows.Forms.Label m_helicalStyleLabel;
        private System.Windows.Forms.Label m_helicalStepLabel;
        private NumericTextBox _helicalStepTextBox;
        private System.Windows.Forms.ToolStripButton m_helixToolStripButton;
    }
}
