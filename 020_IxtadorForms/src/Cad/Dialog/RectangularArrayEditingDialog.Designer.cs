using System.ComponentModel;
using System.Windows.Forms;

namespace Ixtador.Forms.Cad.Dialog;

public partial class RectangularArrayEditingDialog
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            components?.Dispose();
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
        this.groupBox = new System.Windows.Forms.GroupBox();
        this.angleLabel = new System.Windows.Forms.Label();
        this.yOffsetLabel = new System.Windows.Forms.Label();
        this.xOffsetLabel = new System.Windows.Forms.Label();
        this.rowCountLabel = new System.Windows.Forms.Label();
        this.columnCountLabel = new System.Windows.Forms.Label();
        this.angleTextBox = new Ixtador.Forms.NumericTextBox();
        this.columnCountTextBox = new Ixtador.Forms.NumericTextBox();
        this.yOffsetTextBox = new Ixtador.Forms.NumericTextBox();
        this.rowCountTextBox = new Ixtador.Forms.NumericTextBox();
        this.numericTextBox4 = new Ixtador.Forms.NumericTextBox();
        this.cancelButton = new System.Windows.Forms.Button();
        this.OKButton = new System.Windows.Forms.Button();
        this.groupBox.SuspendLayout();
        this.SuspendLayout();
        // 
        // groupBox
        // 
        this.groupBox.Controls.Add(this.angleLabel);
        this.groupBox.Controls.Add(this.yOffsetLabel);
        this.groupBox.Controls.Add(this.xOffsetLabel);
        this.groupBox.Controls.Add(this.rowCountLabel);
        this.groupBox.Controls.Add(this.columnCountLabel);
        this.groupBox.Controls.Add(this.angleTextBox);
        this.groupBox.Controls.Add(this.columnCountTextBox);
        this.groupBox.Controls.Add(this.yOffsetTextBox);
        this.groupBox.Controls.Add(this.rowCountTextBox);
        this.groupBox.Controls.Add(this.numericTextBox4);
        this.groupBox.Location = new System.Drawing.Point(2, 12);
        this.groupBox.Name = "groupBox";
        this.groupBox.Size = new System.Drawing.Size(389, 121);
        this.groupBox.TabIndex = 1;
        this.groupBox.TabStop = false;
        this.groupBox.Text = "Array Properties";
        // 
        // angleLabel
        // 
        this.angleLabel.AutoSize = true;
        this.angleLabel.Location = new System.Drawing.Point(204, 55);
        this.angleLabel.Name = "angleLabel";
        this.angleLabel.Size = new System.Drawing.Size(50, 13);
        this.angleLabel.TabIndex = 1;
        this.angleLabel.Text = "Y-Offset:";
        // 
        // yOffsetLabel
        // 
        this.yOffsetLabel.AutoSize = true;
        this.yOffsetLabel.Location = new System.Drawing.Point(204, 29);
        this.yOffsetLabel.Name = "yOffsetLabel";
        this.yOffsetLabel.Size = new System.Drawing.Size(76, 13);
        this.yOffsetLabel.TabIndex = 1;
        this.yOffsetLabel.Text = "Columns Count:";
        // 
        // xOffsetLabel
        // 
        this.xOffsetLabel.AutoSize = true;
        this.xOffsetLabel.Location = new System.Drawing.Point(12, 29);
        this.xOffsetLabel.Name = "xOffsetLabel";
        this.xOffsetLabel.Size = new System.Drawing.Size(64, 13);
        this.xOffsetLabel.TabIndex = 1;
        this.xOffsetLabel.Text = "Rows Count:";
        // 
        // rowCountLabel
        // 
        this.rowCountLabel.AutoSize = true;
        this.rowCountLabel.Location = new System.Drawing.Point(13, 55);
        this.rowCountLabel.Name = "rowCountLabel";
        this.rowCountLabel.Size = new System.Drawing.Size(63, 13);
        this.rowCountLabel.TabIndex = 1;
        this.rowCountLabel.Text = "X-Offset (%):";
        // 
        // columnCountLabel
        // 
        this.columnCountLabel.AutoSize = true;
        this.columnCountLabel.Location = new System.Drawing.Point(13, 81);
        this.columnCountLabel.Name = "columnCountLabel";
        this.columnCountLabel.Size = new System.Drawing.Size(37, 13);
        this.columnCountLabel.TabIndex = 1;
        this.columnCountLabel.Text = "Angle:";
        // 
        // angleTextBox
        // 
        this.angleTextBox.AllowIntegersOnly = false;
        this.angleTextBox.BackColor = System.Drawing.SystemColors.Window;
        this.angleTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.angleTextBox.ErrorMessageShowingDelay = 1000;
        this.angleTextBox.Location = new System.Drawing.Point(116, 79);
        this.angleTextBox.Maximum = 360F;
        this.angleTextBox.MaxLength = 8;
        this.angleTextBox.Minimum = -360F;
        this.angleTextBox.Name = "angleTextBox";
        this.angleTextBox.Size = new System.Drawing.Size(60, 20);
        this.angleTextBox.TabIndex = 0;
        this.angleTextBox.Text = "0";
        this.angleTextBox.ValidBackColor = System.Drawing.SystemColors.Window;
        this.angleTextBox.Value = 0F;
        this.angleTextBox.WordWrap = false;
        // 
        // columnCountTextBox
        // 
        this.columnCountTextBox.AllowIntegersOnly = false;
        this.columnCountTextBox.BackColor = System.Drawing.SystemColors.Window;
        this.columnCountTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.columnCountTextBox.ErrorMessageShowingDelay = 1000;
        this.columnCountTextBox.Location = new System.Drawing.Point(306, 53);
        this.columnCountTextBox.Maximum = 100000F;
        this.columnCountTextBox.MaxLength = 8;
        this.columnCountTextBox.Minimum = -100000F;
        this.columnCountTextBox.Name = "columnCountTextBox";
        this.columnCountTextBox.Size = new System.Drawing.Size(60, 20);
        this.columnCountTextBox.TabIndex = 0;
        this.columnCountTextBox.Text = "0.5";
        this.columnCountTextBox.ValidBackColor = System.Drawing.SystemColors.Window;
        this.columnCountTextBox.Value = 0.5F;
        this.columnCountTextBox.WordWrap = false;
        // 
        // yOffsetTextBox
        // 
        this.yOffsetTextBox.AllowIntegersOnly = false;
        this.yOffsetTextBox.BackColor = System.Drawing.SystemColors.Window;
        this.yOffsetTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.yOffsetTextBox.ErrorMessageShowingDelay = 1000;
        this.yOffsetTextBox.Location = new System.Drawing.Point(116, 53);
        this.yOffsetTextBox.Maximum = 100000F;
        this.yOffsetTextBox.MaxLength = 8;
        this.yOffsetTextBox.Minimum = -100000F;
        this.yOffsetTextBox.Name = "yOffsetTextBox";
        this.yOffsetTextBox.Size = new System.Drawing.Size(60, 20);
        this.yOffsetTextBox.TabIndex = 0;
        this.yOffsetTextBox.Text = "0.5";
        this.yOffsetTextBox.ValidBackColor = System.Drawing.SystemColors.Window;
        this.yOffsetTextBox.Value = 0.5F;
        this.yOffsetTextBox.WordWrap = false;
        // 
        // rowCountTextBox
        // 
        this.rowCountTextBox.AllowIntegersOnly = false;
        this.rowCountTextBox.BackColor = System.Drawing.SystemColors.Window;
        this.rowCountTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.rowCountTextBox.ErrorMessageShowingDelay = 1000;
        this.rowCountTextBox.Location = new System.Drawing.Point(306, 27);
        this.rowCountTextBox.Maximum = 100F;
        this.rowCountTextBox.MaxLength = 8;
        this.rowCountTextBox.Minimum = 1F;
        this.rowCountTextBox.Name = "rowCountTextBox";
        this.rowCountTextBox.Size = new System.Drawing.Size(60, 20);
        this.rowCountTextBox.TabIndex = 0;
        this.rowCountTextBox.Text = "4";
        this.rowCountTextBox.ValidBackColor = System.Drawing.SystemColors.Window;
        this.rowCountTextBox.Value = 4F;
        this.rowCountTextBox.WordWrap = false;
        // 
        // numericTextBox4
        // 
        this.numericTextBox4.AllowIntegersOnly = false;
        this.numericTextBox4.BackColor = System.Drawing.SystemColors.Window;
        this.numericTextBox4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.numericTextBox4.ErrorMessageShowingDelay = 1000;
        this.numericTextBox4.Location = new System.Drawing.Point(116, 27);
        this.numericTextBox4.Maximum = 100F;
        this.numericTextBox4.MaxLength = 8;
        this.numericTextBox4.Minimum = 1F;
        this.numericTextBox4.Name = "numericTextBox4";
        this.numericTextBox4.Size = new System.Drawing.Size(60, 20);
        this.numericTextBox4.TabIndex = 0;
        this.numericTextBox4.Text = "4";
        this.numericTextBox4.ValidBackColor = System.Drawing.SystemColors.Window;
        this.numericTextBox4.Value = 4F;
        this.numericTextBox4.WordWrap = false;
        // 
        // cancelButton
        // 
        this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.cancelButton.Location = new System.Drawing.Point(316, 139);
        this.cancelButton.Name = "cancelButton";
        this.cancelButton.Size = new System.Drawing.Size(75, 23);
        this.cancelButton.TabIndex = 7;
        this.cancelButton.Text = "C&ancel";
        this.cancelButton.UseVisualStyleBackColor = true;
        this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
        // 
        // OKButton
        // 
        this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.OKButton.Location = new System.Drawing.Point(236, 139);
        this.OKButton.Name = "OKButton";
        this.OKButton.Size = new System.Drawing.Size(75, 23);
        this.OKButton.TabIndex = 6;
        this.OKButton.Text = "&OK";
        this.OKButton.UseVisualStyleBackColor = true;
        this.OKButton.Click += new System.EventHandler(this.okButton_Click);
        // 
        // RectangularArrayEditingDialog
        // 
        this.AcceptButton = this.OKButton;
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.CancelButton = this.cancelButton;
        this.ClientSize = new System.Drawing.Size(393, 167);
        this.ControlBox = false;
        this.Controls.Add(this.cancelButton);
        this.Controls.Add(this.OKButton);
        this.Controls.Add(this.groupBox);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "RectangularArrayEditingDialog";
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "Edit Array Dialog";
        this.groupBox.ResumeLayout(false);
        this.groupBox.PerformLayout();
        this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.GroupBox groupBox;
    private System.Windows.Forms.Label angleLabel;
    private System.Windows.Forms.Label yOffsetLabel;
    private System.Windows.Forms.Label xOffsetLabel;
    private System.Windows.Forms.Label rowCountLabel;
    private System.Windows.Forms.Label columnCountLabel;
    private NumericTextBox angleTextBox;
    private NumericTextBox columnCountTextBox;
    private NumericTextBox yOffsetTextBox;
    private NumericTextBox rowCountTextBox;
    private NumericTextBox numericTextBox4;
    private Button cancelButton;
    private Button OKButton;
}
