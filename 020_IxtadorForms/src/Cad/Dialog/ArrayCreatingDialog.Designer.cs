using System;
using System.ComponentModel;
using System.Windows.Forms;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;

namespace Ixtador.Forms.Cad.Dialog
{
    public partial class ArrayCreatingDialog
    {
        #region Boilerplate code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            groupBoxRectProperties = new System.Windows.Forms.GroupBox();
            checkBox_eraseOriginalRect = new System.Windows.Forms.CheckBox();
            labelColumns = new System.Windows.Forms.Label();
            labelColumnSpacing = new System.Windows.Forms.Label();
            labelArrayAngle = new System.Windows.Forms.Label();
            labelRowSpacing = new System.Windows.Forms.Label();
            labelRows = new System.Windows.Forms.Label();
            this.ntxtRectArrayAngle = new Ixtador.Forms.NumericTextBox();
            this.ntxtRectSpacingColumns = new Ixtador.Forms.NumericTextBox();
            this.ntxtRectSpacingRows = new Ixtador.Forms.NumericTextBox();
            this.ntxtRectCountColumns = new Ixtador.Forms.NumericTextBox();
            this.ntxtRectCountRows = new Ixtador.Forms.NumericTextBox();
            radio_rect = new System.Windows.Forms.RadioButton();
            radio_polar = new System.Windows.Forms.RadioButton();
            panelRectangularArray = new System.Windows.Forms.Panel();
            panelPolarArray = new System.Windows.Forms.Panel();
            groupBoxPolarProperties = new System.Windows.Forms.GroupBox();
            labelCenterX = new System.Windows.Forms.Label();
            checkBox_eraseOriginalPolar = new System.Windows.Forms.CheckBox();
            groupBoxBasePoint = new System.Windows.Forms.GroupBox();
            radioBaseBottomLeft = new System.Windows.Forms.RadioButton();
            radioBaseBottomRight = new System.Windows.Forms.RadioButton();
            radioBaseCenter = new System.Windows.Forms.RadioButton();
            radioBaseTopRight = new System.Windows.Forms.RadioButton();
            radioBaseTopLeft = new System.Windows.Forms.RadioButton();
            radioBaseMiddleLeft = new System.Windows.Forms.RadioButton();
            radioBaseTopCenter = new System.Windows.Forms.RadioButton();
            radioBaseBottomCenter = new System.Windows.Forms.RadioButton();
            radioBaseMiddleRight = new System.Windows.Forms.RadioButton();
            groupBoxBasePointFrame = new System.Windows.Forms.GroupBox();
            checkBoxRotateItems = new System.Windows.Forms.CheckBox();
            radioComputeItemCount = new System.Windows.Forms.RadioButton();
            radioComputeAngleBetween = new System.Windows.Forms.RadioButton();
            radioComputeTotalAngle = new System.Windows.Forms.RadioButton();
            labelCenterY = new System.Windows.Forms.Label();
            this.ntxtPolarItemCount = new Ixtador.Forms.NumericTextBox();
            this.nnPolarRadius = new Ixtador.Forms.NumericTextBox();
            this.ntxtPolarStartAngle = new Ixtador.Forms.NumericTextBox();
            this.ntxtPolarCenterX = new Ixtador.Forms.NumericTextBox();
            labelTotalAngle = new System.Windows.Forms.Label();
            labelAngleBetween = new System.Windows.Forms.Label();
            this.ntxtPolarCenterY = new Ixtador.Forms.NumericTextBox();
            labelItemCount = new System.Windows.Forms.Label();
            labelRadius = new System.Windows.Forms.Label();
            labelStartAngle = new System.Windows.Forms.Label();
            labelCenter = new System.Windows.Forms.Label();
            this.ntxtPolarTotalAngle = new Ixtador.Forms.NumericTextBox();
            this.ntxtPolarAngleBetween = new Ixtador.Forms.NumericTextBox();
            this.CMND_CREATEARRAY_OK = new System.Windows.Forms.Button();
            this.CMND_CREATEARRAY_CANCEL = new System.Windows.Forms.Button();
            groupBoxRectProperties.SuspendLayout();
            panelRectangularArray.SuspendLayout();
            panelPolarArray.SuspendLayout();
            groupBoxPolarProperties.SuspendLayout();
            groupBoxBasePoint.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxRectProperties
            // 
            groupBoxRectProperties.Controls.Add(checkBox_eraseOriginalRect);
            groupBoxRectProperties.Controls.Add(labelColumns);
            groupBoxRectProperties.Controls.Add(labelColumnSpacing);
            groupBoxRectProperties.Controls.Add(labelArrayAngle);
            groupBoxRectProperties.Controls.Add(labelRowSpacing);
            groupBoxRectProperties.Controls.Add(labelRows);
            groupBoxRectProperties.Controls.Add(this.ntxtRectArrayAngle);
            groupBoxRectProperties.Controls.Add(this.ntxtRectSpacingColumns);
            groupBoxRectProperties.Controls.Add(this.ntxtRectSpacingRows);
            groupBoxRectProperties.Controls.Add(this.ntxtRectCountColumns);
            groupBoxRectProperties.Controls.Add(this.ntxtRectCountRows);
            groupBoxRectProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            groupBoxRectProperties.Location = new System.Drawing.Point(0, 0);
            groupBoxRectProperties.Name = "groupBoxRectProperties";
            groupBoxRectProperties.Size = new System.Drawing.Size(388, 120);
            groupBoxRectProperties.TabIndex = 0;
            groupBoxRectProperties.TabStop = false;
            // 
            // checkBox_eraseOriginalRect
            // 
            checkBox_eraseOriginalRect.AutoSize = true;
            checkBox_eraseOriginalRect.Checked = true;
            checkBox_eraseOriginalRect.CheckState = System.Windows.Forms.CheckState.Checked;
            checkBox_eraseOriginalRect.Location = new System.Drawing.Point(209, 84);
            checkBox_eraseOriginalRect.Name = "checkBox_eraseOriginalRect";
            checkBox_eraseOriginalRect.Size = new System.Drawing.Size(103, 17);
            checkBox_eraseOriginalRect.TabIndex = 2;
            checkBox_eraseOriginalRect.Text = StringTable.Get(39635);
            checkBox_eraseOriginalRect.UseVisualStyleBackColor = true;
            // 
            // labelColumns
            // 
            labelColumns.AutoSize = true;
            labelColumns.Location = new System.Drawing.Point(206, 29);
            labelColumns.Name = "labelColumns";
            labelColumns.Size = new System.Drawing.Size(50, 13);
            labelColumns.TabIndex = 1;
            labelColumns.Text = StringTable.Get(39662);
            // 
            // labelColumnSpacing
            // 
            labelColumnSpacing.AutoSize = true;
            labelColumnSpacing.Location = new System.Drawing.Point(206, 55);
            labelColumnSpacing.Name = "labelColumnSpacing";
            labelColumnSpacing.Size = new System.Drawing.Size(76, 13);
            labelColumnSpacing.TabIndex = 1;
            labelColumnSpacing.Text = StringTable.Get(39679);
            // 
            // labelArrayAngle
            // 
            labelArrayAngle.AutoSize = true;
            labelArrayAngle.Location = new System.Drawing.Point(12, 81);
            labelArrayAngle.Name = "labelArrayAngle";
            labelArrayAngle.Size = new System.Drawing.Size(64, 13);
            labelArrayAngle.TabIndex = 1;
            labelArrayAngle.Text = StringTable.Get(39708);
            // 
            // labelRowSpacing
            // 
            labelRowSpacing.AutoSize = true;
            labelRowSpacing.Location = new System.Drawing.Point(12, 55);
            labelRowSpacing.Name = "labelRowSpacing";
            labelRowSpacing.Size = new System.Drawing.Size(63, 13);
            labelRowSpacing.TabIndex = 1;
            labelRowSpacing.Text = StringTable.Get(39733);
            // 
            // labelRows
            // 
            labelRows.AutoSize = true;
            labelRows.Location = new System.Drawing.Point(12, 29);
            labelRows.Name = "labelRows";
            labelRows.Size = new System.Drawing.Size(37, 13);
            labelRows.TabIndex = 1;
            labelRows.Text = StringTable.Get(39756);
            // 
            // ntxtRectArrayAngle
            // 
            this.ntxtRectArrayAngle.BackColor = System.Drawing.SystemColors.Window;
            this.ntxtRectArrayAngle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ntxtRectArrayAngle.ErrorMessageShowingDelay = 1000;
            this.ntxtRectArrayAngle.Location = new System.Drawing.Point(116, 79);
            this.ntxtRectArrayAngle.Maximum = 360F;
            this.ntxtRectArrayAngle.MaxLength = 8;
            this.ntxtRectArrayAngle.Minimum = -360F;
            this.ntxtRectArrayAngle.Name = "ntxtRectArrayAngle";
            this.ntxtRectArrayAngle.AllowIntegersOnly = false;
            this.ntxtRectArrayAngle.Size = new System.Drawing.Size(60, 20);
            this.ntxtRectArrayAngle.TabIndex = 0;
            this.ntxtRectArrayAngle.Text = StringTable.Get(8580);
            this.ntxtRectArrayAngle.ValidBackColor = System.Drawing.SystemColors.Window;
            this.ntxtRectArrayAngle.Value = 0F;
            this.ntxtRectArrayAngle.ValueFormat = StringTable.Get(18425);
            this.ntxtRectArrayAngle.ShowErrorMessageAtTextChange = false;
            // 
            // ntxtRectSpacingColumns
            // 
            this.ntxtRectSpacingColumns.BackColor = System.Drawing.SystemColors.Window;
            this.ntxtRectSpacingColumns.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ntxtRectSpacingColumns.ErrorMessageShowingDelay = 1000;
            this.ntxtRectSpacingColumns.Location = new System.Drawing.Point(306, 53);
            this.ntxtRectSpacingColumns.Maximum = 100000F;
            this.ntxtRectSpacingColumns.MaxLength = 8;
            this.ntxtRectSpacingColumns.Minimum = -100000F;
            this.ntxtRectSpacingColumns.Name = "ntxtRectSpacingColumns";
            this.ntxtRectSpacingColumns.AllowIntegersOnly = false;
            this.ntxtRectSpacingColumns.Size = new System.Drawing.Size(60, 20);
            this.ntxtRectSpacingColumns.TabIndex = 0;
            this.ntxtRectSpacingColumns.Text = StringTable.Get(39819);
            this.ntxtRectSpacingColumns.ValidBackColor = System.Drawing.SystemColors.Window;
            this.ntxtRectSpacingColumns.Value = 0.5F;
            this.ntxtRectSpacingColumns.ValueFormat = StringTable.Get(18425);
            this.ntxtRectSpacingColumns.ShowErrorMessageAtTextChange = false;
            // 
            // ntxtRectSpacingRows
            // 
            this.ntxtRectSpacingRows.BackColor = System.Drawing.SystemColors.Window;
            this.ntxtRectSpacingRows.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ntxtRectSpacingRows.ErrorMessageShowingDelay = 1000;
            this.ntxtRectSpacingRows.Location = new System.Drawing.Point(116, 53);
            this.ntxtRectSpacingRows.Maximum = 100000F;
            this.ntxtRectSpacingRows.MaxLength = 8;
            this.ntxtRectSpacingRows.Minimum = -100000F;
            this.ntxtRectSpacingRows.Name = "ntxtRectSpacingRows";
            this.ntxtRectSpacingRows.AllowIntegersOnly = false;
            this.ntxtRectSpacingRows.Size = new System.Drawing.Size(60, 20);
            this.ntxtRectSpacingRows.TabIndex = 0;
            this.ntxtRectSpacingRows.Text = StringTable.Get(39819);
            this.ntxtRectSpacingRows.ValidBackColor = System.Drawing.SystemColors.Window;
            this.ntxtRectSpacingRows.Value = 0.5F;
            this.ntxtRectSpacingRows.ValueFormat = StringTable.Get(18425);
            this.ntxtRectSpacingRows.ShowErrorMessageAtTextChange = false;
            // 
            // ntxtRectCountColumns
            // 
            this.ntxtRectCountColumns.BackColor = System.Drawing.SystemColors.Window;
            this.ntxtRectCountColumns.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ntxtRectCountColumns.ErrorMessageShowingDelay = 1000;
            this.ntxtRectCountColumns.Location = new System.Drawing.Point(306, 27);
            this.ntxtRectCountColumns.Maximum = 100F;
            this.ntxtRectCountColumns.MaxLength = 8;
            this.ntxtRectCountColumns.Minimum = 1F;
            this.ntxtRectCountColumns.Name = "ntxtRectCountColumns";
            this.ntxtRectCountColumns.AllowIntegersOnly = true;
            this.ntxtRectCountColumns.Size = new System.Drawing.Size(60, 20);
            this.ntxtRectCountColumns.TabIndex = 0;
            this.ntxtRectCountColumns.Text = StringTable.Get(39874);
            this.ntxtRectCountColumns.ValidBackColor = System.Drawing.SystemColors.Window;
            this.ntxtRectCountColumns.Value = 4F;
            this.ntxtRectCountColumns.ValueFormat = StringTable.Get(8688);
            this.ntxtRectCountColumns.ShowErrorMessageAtTextChange = false;
            // 
            // ntxtRectCountRows
            // 
            this.ntxtRectCountRows.BackColor = System.Drawing.SystemColors.Window;
            this.ntxtRectCountRows.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ntxtRectCountRows.ErrorMessageShowingDelay = 1000;
            this.ntxtRectCountRows.Location = new System.Drawing.Point(116, 27);
            this.ntxtRectCountRows.Maximum = 100F;
            this.ntxtRectCountRows.MaxLength = 8;
            this.ntxtRectCountRows.Minimum = 1F;
            this.ntxtRectCountRows.Name = "ntxtRectCountRows";
            this.ntxtRectCountRows.AllowIntegersOnly = true;
            this.ntxtRectCountRows.Size = new System.Drawing.Size(60, 20);
            this.ntxtRectCountRows.TabIndex = 0;
            this.ntxtRectCountRows.Text = StringTable.Get(39874);
            this.ntxtRectCountRows.ValidBackColor = System.Drawing.SystemColors.Window;
            this.ntxtRectCountRows.Value = 4F;
            this.ntxtRectCountRows.ValueFormat = StringTable.Get(8688);
            this.ntxtRectCountRows.ShowErrorMessageAtTextChange = false;
            // 
            // radio_rect
            // 
            radio_rect.AutoSize = true;
            radio_rect.Checked = true;
            radio_rect.Location = new System.Drawing.Point(7, 9);
            radio_rect.Name = "radio_rect";
            radio_rect.Size = new System.Drawing.Size(110, 17);
            radio_rect.TabIndex = 1;
            radio_rect.TabStop = true;
            radio_rect.Text = StringTable.Get(39929);
            radio_rect.UseVisualStyleBackColor = true;
            radio_rect.CheckedChanged += new System.EventHandler(this.radio_rect_CheckedChanged);
            // 
            // radio_polar
            // 
            radio_polar.AutoSize = true;
            radio_polar.Location = new System.Drawing.Point(185, 9);
            radio_polar.Name = "radio_polar";
            radio_polar.Size = new System.Drawing.Size(76, 17);
            radio_polar.TabIndex = 1;
            radio_polar.Text = StringTable.Get(13887);
            radio_polar.UseVisualStyleBackColor = true;
            radio_polar.CheckedChanged += new System.EventHandler(this.radio_rect_CheckedChanged);
            // 
            // panelRectangularArray
            // 
            panelRectangularArray.Controls.Add(groupBoxRectProperties);
            panelRectangularArray.Location = new System.Drawing.Point(1, 34);
            panelRectangularArray.Name = "panelRectangularArray";
            panelRectangularArray.Size = new System.Drawing.Size(388, 120);
            panelRectangularArray.TabIndex = 2;
            // 
            // panelPolarArray
            // 
            panelPolarArray.Controls.Add(groupBoxPolarProperties);
            panelPolarArray.Location = new System.Drawing.Point(1, 34);
            panelPolarArray.Name = "panelPolarArray";
            panelPolarArray.Size = new System.Drawing.Size(388, 270);
            panelPolarArray.TabIndex = 3;
            panelPolarArray.Visible = false;
            // 
            // groupBoxPolarProperties
            // 
            groupBoxPolarProperties.Controls.Add(labelCenterX);
            groupBoxPolarProperties.Controls.Add(checkBox_eraseOriginalPolar);
            groupBoxPolarProperties.Controls.Add(groupBoxBasePoint);
            groupBoxPolarProperties.Controls.Add(checkBoxRotateItems);
            groupBoxPolarProperties.Controls.Add(radioComputeItemCount);
            groupBoxPolarProperties.Controls.Add(radioComputeAngleBetween);
            groupBoxPolarProperties.Controls.Add(radioComputeTotalAngle);
            groupBoxPolarProperties.Controls.Add(labelCenterY);
            groupBoxPolarProperties.Controls.Add(this.ntxtPolarItemCount);
            groupBoxPolarProperties.Controls.Add(this.nnPolarRadius);
            groupBoxPolarProperties.Controls.Add(this.ntxtPolarStartAngle);
            groupBoxPolarProperties.Controls.Add(this.ntxtPolarCenterX);
            groupBoxPolarProperties.Controls.Add(labelTotalAngle);
            groupBoxPolarProperties.Controls.Add(labelAngleBetween);
            groupBoxPolarProperties.Controls.Add(this.ntxtPolarCenterY);
            groupBoxPolarProperties.Controls.Add(labelItemCount);
            groupBoxPolarProperties.Controls.Add(labelRadius);
            groupBoxPolarProperties.Controls.Add(labelStartAngle);
            groupBoxPolarProperties.Controls.Add(labelCenter);
            groupBoxPolarProperties.Controls.Add(this.ntxtPolarTotalAngle);
            groupBoxPolarProperties.Controls.Add(this.ntxtPolarAngleBetween);
            groupBoxPolarProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            groupBoxPolarProperties.Location = new System.Drawing.Point(0, 0);
            groupBoxPolarProperties.Name = "groupBoxPolarProperties";
            groupBoxPolarProperties.Size = new System.Drawing.Size(388, 270);
            groupBoxPolarProperties.TabIndex = 0;
            groupBoxPolarProperties.TabStop = false;
            // 
            // labelCenterX
            // 
            labelCenterX.AutoSize = true;
            labelCenterX.Location = new System.Drawing.Point(93, 29);
            labelCenterX.Name = "labelCenterX";
            labelCenterX.Size = new System.Drawing.Size(17, 13);
            labelCenterX.TabIndex = 7;
            labelCenterX.Text = StringTable.Get(40065);
            // 
            // checkBox_eraseOriginalPolar
            // 
            checkBox_eraseOriginalPolar.AutoSize = true;
            checkBox_eraseOriginalPolar.Checked = true;
            checkBox_eraseOriginalPolar.CheckState = System.Windows.Forms.CheckState.Checked;
            checkBox_eraseOriginalPolar.Location = new System.Drawing.Point(197, 230);
            checkBox_eraseOriginalPolar.Name = "checkBox_eraseOriginalPolar";
            checkBox_eraseOriginalPolar.Size = new System.Drawing.Size(103, 17);
            checkBox_eraseOriginalPolar.TabIndex = 6;
            checkBox_eraseOriginalPolar.Text = StringTable.Get(39635);
            checkBox_eraseOriginalPolar.UseVisualStyleBackColor = true;
            // 
            // groupBoxBasePoint
            // 
            groupBoxBasePoint.Controls.Add(radioBaseBottomLeft);
            groupBoxBasePoint.Controls.Add(radioBaseBottomRight);
            groupBoxBasePoint.Controls.Add(radioBaseCenter);
            groupBoxBasePoint.Controls.Add(radioBaseTopRight);
            groupBoxBasePoint.Controls.Add(radioBaseTopLeft);
            groupBoxBasePoint.Controls.Add(radioBaseMiddleLeft);
            groupBoxBasePoint.Controls.Add(radioBaseTopCenter);
            groupBoxBasePoint.Controls.Add(radioBaseBottomCenter);
            groupBoxBasePoint.Controls.Add(radioBaseMiddleRight);
            groupBoxBasePoint.Controls.Add(groupBoxBasePointFrame);
            groupBoxBasePoint.Location = new System.Drawing.Point(236, 63);
            groupBoxBasePoint.Name = "groupBoxBasePoint";
            groupBoxBasePoint.Size = new System.Drawing.Size(127, 113);
            groupBoxBasePoint.TabIndex = 4;
            groupBoxBasePoint.TabStop = false;
            groupBoxBasePoint.Text = StringTable.Get(40111);
            // 
            // radioBaseBottomLeft
            // 
            radioBaseBottomLeft.AutoSize = true;
            radioBaseBottomLeft.Location = new System.Drawing.Point(24, 83);
            radioBaseBottomLeft.Name = "radioBaseBottomLeft";
            radioBaseBottomLeft.Size = new System.Drawing.Size(14, 13);
            radioBaseBottomLeft.TabIndex = 2;
            radioBaseBottomLeft.UseVisualStyleBackColor = true;
            // 
            // radioBaseBottomRight
            // 
            radioBaseBottomRight.AutoSize = true;
            radioBaseBottomRight.Location = new System.Drawing.Point(86, 83);
            radioBaseBottomRight.Name = "radioBaseBottomRight";
            radioBaseBottomRight.Size = new System.Drawing.Size(14, 13);
            radioBaseBottomRight.TabIndex = 2;
            radioBaseBottomRight.UseVisualStyleBackColor = true;
            // 
            // radioBaseCenter
            // 
            radioBaseCenter.AutoSize = true;
            radioBaseCenter.Checked = true;
            radioBaseCenter.Location = new System.Drawing.Point(55, 52);
            radioBaseCenter.Name = "radioBaseCenter";
            radioBaseCenter.Size = new System.Drawing.Size(14, 13);
            radioBaseCenter.TabIndex = 2;
            radioBaseCenter.TabStop = true;
            radioBaseCenter.UseVisualStyleBackColor = true;
            // 
            // radioBaseTopRight
            // 
            radioBaseTopRight.AutoSize = true;
            radioBaseTopRight.Location = new System.Drawing.Point(86, 21);
            radioBaseTopRight.Name = "radioBaseTopRight";
            radioBaseTopRight.Size = new System.Drawing.Size(14, 13);
            radioBaseTopRight.TabIndex = 2;
            radioBaseTopRight.UseVisualStyleBackColor = true;
            // 
            // radioBaseTopLeft
            // 
            radioBaseTopLeft.AutoSize = true;
            radioBaseTopLeft.Location = new System.Drawing.Point(24, 21);
            radioBaseTopLeft.Name = "radioBaseTopLeft";
            radioBaseTopLeft.Size = new System.Drawing.Size(14, 13);
            radioBaseTopLeft.TabIndex = 2;
            radioBaseTopLeft.UseVisualStyleBackColor = true;
            // 
            // radioBaseMiddleLeft
            // 
            radioBaseMiddleLeft.AutoSize = true;
            radioBaseMiddleLeft.Location = new System.Drawing.Point(24, 52);
            radioBaseMiddleLeft.Name = "radioBaseMiddleLeft";
            radioBaseMiddleLeft.Size = new System.Drawing.Size(14, 13);
            radioBaseMiddleLeft.TabIndex = 2;
            radioBaseMiddleLeft.UseVisualStyleBackColor = true;
            // 
            // radioBaseTopCenter
            // 
            radioBaseTopCenter.AutoSize = true;
            radioBaseTopCenter.Location = new System.Drawing.Point(55, 21);
            radioBaseTopCenter.Name = "radioBaseTopCenter";
            radioBaseTopCenter.Size = new System.Drawing.Size(14, 13);
            radioBaseTopCenter.TabIndex = 2;
            radioBaseTopCenter.UseVisualStyleBackColor = true;
            // 
            // radioBaseBottomCenter
            // 
            radioBaseBottomCenter.AutoSize = true;
            radioBaseBottomCenter.Location = new System.Drawing.Point(55, 83);
            radioBaseBottomCenter.Name = "radioBaseBottomCenter";
            radioBaseBottomCenter.Size = new System.Drawing.Size(14, 13);
            radioBaseBottomCenter.TabIndex = 2;
            radioBaseBottomCenter.UseVisualStyleBackColor = true;
            // 
            // radioBaseMiddleRight
            // 
            radioBaseMiddleRight.AutoSize = true;
            radioBaseMiddleRight.Location = new System.Drawing.Point(86, 52);
            radioBaseMiddleRight.Name = "radioBaseMiddleRight";
            radioBaseMiddleRight.Size = new System.Drawing.Size(14, 13);
            radioBaseMiddleRight.TabIndex = 2;
            radioBaseMiddleRight.UseVisualStyleBackColor = true;
            // 
            // groupBoxBasePointFrame
            // 
            groupBoxBasePointFrame.Location = new System.Drawing.Point(29, 21);
            groupBoxBasePointFrame.Name = "groupBoxBasePointFrame";
            groupBoxBasePointFrame.Size = new System.Drawing.Size(65, 69);
            groupBoxBasePointFrame.TabIndex = 0;
            groupBoxBasePointFrame.TabStop = false;
            // 
            // checkBoxRotateItems
            // 
            checkBoxRotateItems.AutoSize = true;
            checkBoxRotateItems.Checked = true;
            checkBoxRotateItems.CheckState = System.Windows.Forms.CheckState.Checked;
            checkBoxRotateItems.Location = new System.Drawing.Point(15, 230);
            checkBoxRotateItems.Name = "checkBoxRotateItems";
            checkBoxRotateItems.Size = new System.Drawing.Size(86, 17);
            checkBoxRotateItems.TabIndex = 3;
            checkBoxRotateItems.Text = StringTable.Get(40449);
            checkBoxRotateItems.UseVisualStyleBackColor = true;
            // 
            // radioComputeItemCount
            // 
            radioComputeItemCount.Appearance = System.Windows.Forms.Appearance.Button;
            radioComputeItemCount.BackColor = System.Drawing.SystemColors.Control;
            radioComputeItemCount.Location = new System.Drawing.Point(197, 68);
            radioComputeItemCount.Name = "radioComputeItemCount";
            radioComputeItemCount.Size = new System.Drawing.Size(18, 20);
            radioComputeItemCount.TabIndex = 2;
            radioComputeItemCount.UseVisualStyleBackColor = true;
            radioComputeItemCount.CheckedChanged += new System.EventHandler(this.radioCompute_CheckedChanged);
            // 
            // radioComputeAngleBetween
            // 
            radioComputeAngleBetween.Appearance = System.Windows.Forms.Appearance.Button;
            radioComputeAngleBetween.Checked = true;
            radioComputeAngleBetween.BackColor = System.Drawing.SystemColors.ControlDark;
            radioComputeAngleBetween.Location = new System.Drawing.Point(197, 95);
            radioComputeAngleBetween.Name = "radioComputeAngleBetween";
            radioComputeAngleBetween.Size = new System.Drawing.Size(18, 20);
            radioComputeAngleBetween.TabIndex = 2;
            radioComputeAngleBetween.TabStop = true;
            radioComputeAngleBetween.UseVisualStyleBackColor = true;
            radioComputeAngleBetween.CheckedChanged += new System.EventHandler(this.radioCompute_CheckedChanged);
            // 
            // radioComputeTotalAngle
            // 
            radioComputeTotalAngle.Appearance = System.Windows.Forms.Appearance.Button;
            radioComputeTotalAngle.BackColor = System.Drawing.SystemColors.Control;
            radioComputeTotalAngle.Location = new System.Drawing.Point(197, 121);
            radioComputeTotalAngle.Name = "radioComputeTotalAngle";
            radioComputeTotalAngle.Size = new System.Drawing.Size(18, 20);
            radioComputeTotalAngle.TabIndex = 2;
            radioComputeTotalAngle.UseVisualStyleBackColor = true;
            radioComputeTotalAngle.CheckedChanged += new System.EventHandler(this.radioCompute_CheckedChanged);
            // 
            // labelCenterY
            // 
            labelCenterY.AutoSize = true;
            labelCenterY.Location = new System.Drawing.Point(213, 29);
            labelCenterY.Name = "labelCenterY";
            labelCenterY.Size = new System.Drawing.Size(17, 13);
            labelCenterY.TabIndex = 1;
            labelCenterY.Text = StringTable.Get(40608);
            // 
            // ntxtPolarItemCount
            // 
            this.ntxtPolarItemCount.BackColor = System.Drawing.SystemColors.Window;
            this.ntxtPolarItemCount.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ntxtPolarItemCount.ErrorMessageShowingDelay = 1000;
            this.ntxtPolarItemCount.Location = new System.Drawing.Point(116, 68);
            this.ntxtPolarItemCount.Maximum = 1000F;
            this.ntxtPolarItemCount.MaxLength = 8;
            this.ntxtPolarItemCount.Minimum = 1F;
            this.ntxtPolarItemCount.Name = "ntxtPolarItemCount";
            this.ntxtPolarItemCount.AllowIntegersOnly = true;
            this.ntxtPolarItemCount.Size = new System.Drawing.Size(60, 20);
            this.ntxtPolarItemCount.TabIndex = 0;
            this.ntxtPolarItemCount.Text = StringTable.Get(39874);
            this.ntxtPolarItemCount.ValidBackColor = System.Drawing.SystemColors.Window;
            this.ntxtPolarItemCount.Value = 4F;
            this.ntxtPolarItemCount.ValueFormat = StringTable.Get(8688);
            this.ntxtPolarItemCount.ShowErrorMessageAtTextChange = true;
            this.ntxtPolarItemCount.TextChanged += new System.EventHandler(this.PolarItemCount_OnTextChanged);
            // 
            // nnPolarRadius
            // 
            this.nnPolarRadius.BackColor = System.Drawing.SystemColors.Window;
            this.nnPolarRadius.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nnPolarRadius.Enabled = false;
            this.nnPolarRadius.ErrorMessageShowingDelay = 1000;
            this.nnPolarRadius.Location = new System.Drawing.Point(116, 193);
            this.nnPolarRadius.Maximum = 100000F;
            this.nnPolarRadius.MaxLength = 8;
            this.nnPolarRadius.Minimum = -100000F;
            this.nnPolarRadius.Name = "nnPolarRadius";
            this.nnPolarRadius.AllowIntegersOnly = false;
            this.nnPolarRadius.Size = new System.Drawing.Size(60, 20);
            this.nnPolarRadius.TabIndex = 0;
            this.nnPolarRadius.Text = StringTable.Get(40665);
            this.nnPolarRadius.ValidBackColor = System.Drawing.SystemColors.Window;
            this.nnPolarRadius.Value = 0F;
            this.nnPolarRadius.ValueFormat = StringTable.Get(8701);
            this.nnPolarRadius.ShowErrorMessageAtTextChange = false;
            // 
            // ntxtPolarStartAngle
            // 
            this.ntxtPolarStartAngle.BackColor = System.Drawing.SystemColors.Window;
            this.ntxtPolarStartAngle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ntxtPolarStartAngle.Enabled = false;
            this.ntxtPolarStartAngle.ErrorMessageShowingDelay = 1000;
            this.ntxtPolarStartAngle.Location = new System.Drawing.Point(116, 163);
            this.ntxtPolarStartAngle.Maximum = 360F;
            this.ntxtPolarStartAngle.MaxLength = 8;
            this.ntxtPolarStartAngle.Minimum = -360F;
            this.ntxtPolarStartAngle.Name = "ntxtPolarStartAngle";
            this.ntxtPolarStartAngle.AllowIntegersOnly = false;
            this.ntxtPolarStartAngle.Size = new System.Drawing.Size(60, 20);
            this.ntxtPolarStartAngle.TabIndex = 0;
            this.ntxtPolarStartAngle.Text = StringTable.Get(40665);
            this.ntxtPolarStartAngle.ValidBackColor = System.Drawing.SystemColors.Window;
            this.ntxtPolarStartAngle.Value = 0F;
            this.ntxtPolarStartAngle.ValueFormat = StringTable.Get(8701);
            this.ntxtPolarStartAngle.ShowErrorMessageAtTextChange = false;
            // 
            // ntxtPolarCenterX
            // 
            this.ntxtPolarCenterX.BackColor = System.Drawing.SystemColors.Window;
            this.ntxtPolarCenterX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ntxtPolarCenterX.ErrorMessageShowingDelay = 1000;
            this.ntxtPolarCenterX.Location = new System.Drawing.Point(116, 26);
            this.ntxtPolarCenterX.Maximum = 3.402823E+38F;
            this.ntxtPolarCenterX.MaxLength = 8;
            this.ntxtPolarCenterX.Minimum = -3.402823E+38F;
            this.ntxtPolarCenterX.Name = "ntxtPolarCenterX";
            this.ntxtPolarCenterX.AllowIntegersOnly = false;
            this.ntxtPolarCenterX.Size = new System.Drawing.Size(60, 20);
            this.ntxtPolarCenterX.TabIndex = 0;
            this.ntxtPolarCenterX.Text = StringTable.Get(40665);
            this.ntxtPolarCenterX.ValidBackColor = System.Drawing.SystemColors.Window;
            this.ntxtPolarCenterX.Value = 0F;
            this.ntxtPolarCenterX.ValueFormat = StringTable.Get(8701);
            this.ntxtPolarCenterX.ShowErrorMessageAtTextChange = false;
            this.ntxtPolarCenterX.TextChanged += new System.EventHandler(this.OnInputsChanged);
            // 
            // labelTotalAngle
            // 
            labelTotalAngle.AutoSize = true;
            labelTotalAngle.Location = new System.Drawing.Point(12, 123);
            labelTotalAngle.Name = "labelTotalAngle";
            labelTotalAngle.Size = new System.Drawing.Size(87, 13);
            labelTotalAngle.TabIndex = 1;
            labelTotalAngle.Text = StringTable.Get(40773);
            // 
            // labelAngleBetween
            // 
            labelAngleBetween.AutoSize = true;
            labelAngleBetween.Location = new System.Drawing.Point(12, 97);
            labelAngleBetween.Name = "labelAngleBetween";
            labelAngleBetween.Size = new System.Drawing.Size(103, 13);
            labelAngleBetween.TabIndex = 1;
            labelAngleBetween.Text = StringTable.Get(40855);
            // 
            // ntxtPolarCenterY
            // 
            this.ntxtPolarCenterY.BackColor = System.Drawing.SystemColors.Window;
            this.ntxtPolarCenterY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ntxtPolarCenterY.ErrorMessageShowingDelay = 1000;
            this.ntxtPolarCenterY.Location = new System.Drawing.Point(236, 26);
            this.ntxtPolarCenterY.Maximum = 3.402823E+38F;
            this.ntxtPolarCenterY.MaxLength = 8;
            this.ntxtPolarCenterY.Minimum = -3.402823E+38F;
            this.ntxtPolarCenterY.Name = "ntxtPolarCenterY";
            this.ntxtPolarCenterY.AllowIntegersOnly = false;
            this.ntxtPolarCenterY.Size = new System.Drawing.Size(60, 20);
            this.ntxtPolarCenterY.TabIndex = 0;
            this.ntxtPolarCenterY.Text = StringTable.Get(40665);
            this.ntxtPolarCenterY.ValidBackColor = System.Drawing.SystemColors.Window;
            this.ntxtPolarCenterY.Value = 0F;
            this.ntxtPolarCenterY.ValueFormat = StringTable.Get(8701);
            this.ntxtPolarCenterY.ShowErrorMessageAtTextChange = false;
            this.ntxtPolarCenterY.TextChanged += new System.EventHandler(this.OnInputsChanged);
            // 
            // labelItemCount
            // 
            labelItemCount.AutoSize = true;
            labelItemCount.Location = new System.Drawing.Point(12, 71);
            labelItemCount.Name = "labelItemCount";
            labelItemCount.Size = new System.Drawing.Size(86, 13);
            labelItemCount.TabIndex = 1;
            labelItemCount.Text = StringTable.Get(40948);
            // 
            // labelRadius
            // 
            labelRadius.AutoSize = true;
            labelRadius.Location = new System.Drawing.Point(12, 193);
            labelRadius.Name = "labelRadius";
            labelRadius.Size = new System.Drawing.Size(43, 13);
            labelRadius.TabIndex = 1;
            labelRadius.Text = StringTable.Get(41000);
            // 
            // labelStartAngle
            // 
            labelStartAngle.AutoSize = true;
            labelStartAngle.Location = new System.Drawing.Point(12, 163);
            labelStartAngle.Name = "labelStartAngle";
            labelStartAngle.Size = new System.Drawing.Size(75, 13);
            labelStartAngle.TabIndex = 1;
            labelStartAngle.Text = StringTable.Get(41015);
            // 
            // labelCenter
            // 
            labelCenter.AutoSize = true;
            labelCenter.Location = new System.Drawing.Point(12, 29);
            labelCenter.Name = "labelCenter";
            labelCenter.Size = new System.Drawing.Size(65, 13);
            labelCenter.TabIndex = 1;
            labelCenter.Text = StringTable.Get(41065);
            // 
            // ntxtPolarTotalAngle
            // 
            this.ntxtPolarTotalAngle.BackColor = System.Drawing.SystemColors.Window;
            this.ntxtPolarTotalAngle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ntxtPolarTotalAngle.ErrorMessageShowingDelay = 1000;
            this.ntxtPolarTotalAngle.Location = new System.Drawing.Point(116, 121);
            this.ntxtPolarTotalAngle.Maximum = 360F;
            this.ntxtPolarTotalAngle.MaxLength = 8;
            this.ntxtPolarTotalAngle.Minimum = -360F;
            this.ntxtPolarTotalAngle.Name = "ntxtPolarTotalAngle";
            this.ntxtPolarTotalAngle.AllowIntegersOnly = false;
            this.ntxtPolarTotalAngle.Size = new System.Drawing.Size(60, 20);
            this.ntxtPolarTotalAngle.TabIndex = 0;
            this.ntxtPolarTotalAngle.Text = StringTable.Get(41129);
            this.ntxtPolarTotalAngle.ValidBackColor = System.Drawing.SystemColors.Window;
            this.ntxtPolarTotalAngle.Value = 360F;
            this.ntxtPolarTotalAngle.ValueFormat = StringTable.Get(13546);
            this.ntxtPolarTotalAngle.ShowErrorMessageAtTextChange = true;
            this.ntxtPolarTotalAngle.TextChanged += new System.EventHandler(this.PolarTotalAngle_OnTextChanged);
            // 
            // ntxtPolarAngleBetween
            // 
            this.ntxtPolarAngleBetween.BackColor = System.Drawing.SystemColors.Window;
            this.ntxtPolarAngleBetween.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ntxtPolarAngleBetween.Enabled = false;
            this.ntxtPolarAngleBetween.ErrorMessageShowingDelay = 1000;
            this.ntxtPolarAngleBetween.Location = new System.Drawing.Point(116, 95);
            this.ntxtPolarAngleBetween.Maximum = 360F;
            this.ntxtPolarAngleBetween.MaxLength = 8;
            this.ntxtPolarAngleBetween.Minimum = -360F;
            this.ntxtPolarAngleBetween.Name = "ntxtPolarAngleBetween";
            this.ntxtPolarAngleBetween.AllowIntegersOnly = false;
            this.ntxtPolarAngleBetween.Size = new System.Drawing.Size(60, 20);
            this.ntxtPolarAngleBetween.TabIndex = 0;
            this.ntxtPolarAngleBetween.Text = StringTable.Get(41177);
            this.ntxtPolarAngleBetween.ValidBackColor = System.Drawing.SystemColors.Window;
            this.ntxtPolarAngleBetween.Value = 60F;
            this.ntxtPolarAngleBetween.ValueFormat = StringTable.Get(22033);
            this.ntxtPolarAngleBetween.ShowErrorMessageAtTextChange = true;
            this.ntxtPolarAngleBetween.TextChanged += new System.EventHandler(this.PolarAngleBetween_OnTextChanged);
            // 
            // CMND_CREATEARRAY_OK
            // 
            this.CMND_CREATEARRAY_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.CMND_CREATEARRAY_OK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CMND_CREATEARRAY_OK.Location = new System.Drawing.Point(234, 160);
            this.CMND_CREATEARRAY_OK.Name = "CMND_CREATEARRAY_OK";
            this.CMND_CREATEARRAY_OK.Size = new System.Drawing.Size(75, 23);
            this.CMND_CREATEARRAY_OK.TabIndex = 4;
            this.CMND_CREATEARRAY_OK.Text = StringTable.Get(17055);
            this.CMND_CREATEARRAY_OK.UseVisualStyleBackColor = true;
            this.CMND_CREATEARRAY_OK.Click += new System.EventHandler(this.CMND_CREATEARRAY_OK_Click);
            // 
            // CMND_CREATEARRAY_CANCEL
            // 
            this.CMND_CREATEARRAY_CANCEL.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CMND_CREATEARRAY_CANCEL.Location = new System.Drawing.Point(311, 160);
            this.CMND_CREATEARRAY_CANCEL.Name = "CMND_CREATEARRAY_CANCEL";
            this.CMND_CREATEARRAY_CANCEL.Size = new System.Drawing.Size(75, 23);
            this.CMND_CREATEARRAY_CANCEL.TabIndex = 5;
            this.CMND_CREATEARRAY_CANCEL.Text = StringTable.Get(17079);
            this.CMND_CREATEARRAY_CANCEL.UseVisualStyleBackColor = true;
            this.CMND_CREATEARRAY_CANCEL.Click += new System.EventHandler(this.CMND_CREATEARRAY_CANCEL_Click);
            // 
            // ArrayCreatingDialog
            // 
            this.AcceptButton = this.CMND_CREATEARRAY_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CMND_CREATEARRAY_CANCEL;
            this.ClientSize = new System.Drawing.Size(389, 305);
            this.ControlBox = false;
            this.Controls.Add(this.CMND_CREATEARRAY_CANCEL);
            this.Controls.Add(this.CMND_CREATEARRAY_OK);
            this.Controls.Add(radio_polar);
            this.Controls.Add(radio_rect);
            this.Controls.Add(panelPolarArray);
            this.Controls.Add(panelRectangularArray);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringTable.Get(41182);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = StringTable.Get(41221);
            groupBoxRectProperties.ResumeLayout(false);
            groupBoxRectProperties.PerformLayout();
            panelRectangularArray.ResumeLayout(false);
            panelPolarArray.ResumeLayout(false);
            groupBoxPolarProperties.ResumeLayout(false);
            groupBoxPolarProperties.PerformLayout();
            groupBoxBasePoint.ResumeLayout(false);
            groupBoxBasePoint.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBoxRectProperties;
        private System.Windows.Forms.RadioButton radio_rect;
        private System.Windows.Forms.RadioButton radio_polar;
        private Ixtador.Forms.NumericTextBox ntxtRectCountRows;
        private System.Windows.Forms.Panel panelRectangularArray;
        private System.Windows.Forms.Label labelColumns;
        private System.Windows.Forms.Label labelRowSpacing;
        private System.Windows.Forms.Label labelRows;
        private Ixtador.Forms.NumericTextBox ntxtRectArrayAngle;
        private Ixtador.Forms.NumericTextBox ntxtRectSpacingColumns;
        private Ixtador.Forms.NumericTextBox ntxtRectSpacingRows;
        private Ixtador.Forms.NumericTextBox ntxtRectCountColumns;
        private System.Windows.Forms.Label labelColumnSpacing;
        private System.Windows.Forms.Label labelArrayAngle;
        private System.Windows.Forms.Panel panelPolarArray;
        private System.Windows.Forms.GroupBox groupBoxPolarProperties;
        private System.Windows.Forms.Label labelCenterY;
        private Ixtador.Forms.NumericTextBox ntxtPolarItemCount;
        private Ixtador.Forms.NumericTextBox ntxtPolarCenterX;
        private System.Windows.Forms.Label labelAngleBetween;
        private Ixtador.Forms.NumericTextBox ntxtPolarCenterY;
        private System.Windows.Forms.Label labelItemCount;
        private System.Windows.Forms.Label labelCenter;
        private Ixtador.Forms.NumericTextBox ntxtPolarAngleBetween;
        private System.Windows.Forms.Label labelTotalAngle;
        private Ixtador.Forms.NumericTextBox ntxtPolarTotalAngle;
        private System.Windows.Forms.RadioButton radioComputeTotalAngle;
        private System.Windows.Forms.RadioButton radioComputeItemCount;
        private System.Windows.Forms.RadioButton radioComputeAngleBetween;
        private Ixtador.Forms.NumericTextBox ntxtPolarStartAngle;
        private System.Windows.Forms.Label labelStartAngle;
        private System.Windows.Forms.GroupBox groupBoxBasePoint;
        private System.Windows.Forms.CheckBox checkBoxRotateItems;
        private System.Windows.Forms.GroupBox groupBoxBasePointFrame;
        private System.Windows.Forms.RadioButton radioBaseBottomLeft;
        private System.Windows.Forms.RadioButton radioBaseBottomRight;
        private System.Windows.Forms.RadioButton radioBaseTopRight;
        private System.Windows.Forms.RadioButton radioBaseTopLeft;
        private System.Windows.Forms.RadioButton radioBaseMiddleLeft;
        private System.Windows.Forms.RadioButton radioBaseMiddleRight;
        private System.Windows.Forms.RadioButton radioBaseTopCenter;
        private System.Windows.Forms.RadioButton radioBaseBottomCenter;
        private System.Windows.Forms.RadioButton radioBaseCenter;
        private System.Windows.Forms.Button CMND_CREATEARRAY_OK;
        private System.Windows.Forms.Button CMND_CREATEARRAY_CANCEL;
        private Ixtador.Forms.NumericTextBox nnPolarRadius;
        private System.Windows.Forms.Label labelRadius;
        private System.Windows.Forms.CheckBox checkBox_eraseOriginalRect;
        private System.Windows.Forms.CheckBox checkBox_eraseOriginalPolar;
        private System.Windows.Forms.Label labelCenterX;
    }
}
