using Ixtador.Forms.Cad.Dialog;

namespace Ixtador.Forms.Cad.Dialog
{
    /// <summary>
    /// Dialog used to obtain scale factors and offsets for superscripts and subscripts in wide text.
    /// </summary>
    public partial class TextSuperAndSubscriptsScaleDialog
    {
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelSuperscriptScaleFactorBox = new System.Windows.Forms.Label();
            this.labelSubscriptsTitle = new System.Windows.Forms.Label();
            this.labelSubscriptOffsetInDrawingUnits = new System.Windows.Forms.Label();
            this.labelSubscriptOffsetBox = new System.Windows.Forms.Label();
            this.labelSuperscriptOffsetInDrawingUnits = new System.Windows.Forms.Label();
            this.labelSubscriptScaleFactorBox = new System.Windows.Forms.Label();
            this.labelSuperscriptOffsetBox = new System.Windows.Forms.Label();
            this.editSubscriptOffset = new Ixtador.Forms.NumericTextBox();
            this.editSuperscriptOffset = new Ixtador.Forms.NumericTextBox();
            this.editSubscriptScaleFactor = new Ixtador.Forms.NumericTextBox();
            this.editSuperscriptScaleFactor = new Ixtador.Forms.NumericTextBox();
            this.labelSuperscriptsTitle = new System.Windows.Forms.Label();
            this.GroupBoxSuperscripts = new System.Windows.Forms.GroupBox();
            this.GroupBoxSubscripts = new System.Windows.Forms.GroupBox();
            this.GroupBoxSuperscripts.SuspendLayout();
            this.GroupBoxSubscripts.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(48, 185);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 4;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.OnAcceptButtonClick);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(127, 185);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.OnCancelButtonClick);
            // 
            // labelSuperscriptScaleFactorBox
            // 
            this.labelSuperscriptScaleFactorBox.AutoSize = true;
            this.labelSuperscriptScaleFactorBox.Location = new System.Drawing.Point(6, 23);
            this.labelSuperscriptScaleFactorBox.Name = "labelSuperscriptScaleFactorBox";
            this.labelSuperscriptScaleFactorBox.Size = new System.Drawing.Size(93, 13);
            this.labelSuperscriptScaleFactorBox.TabIndex = 6;
            this.labelSuperscriptScaleFactorBox.Text = "Scale Factor Ratio";
            // 
            // labelSubscriptsTitle
            // 
            this.labelSubscriptsTitle.AutoSize = true;
            this.labelSubscriptsTitle.Location = new System.Drawing.Point(6, 25);
            this.labelSubscriptsTitle.Name = "labelSubscriptsTitle";
            this.labelSubscriptsTitle.Size = new System.Drawing.Size(84, 13);
            this.labelSubscriptsTitle.TabIndex = 7;
            this.labelSubscriptsTitle.Text = "Scale Factor Ratio";
            // 
            // labelSubscriptOffsetInDrawingUnits
            // 
            this.labelSubscriptOffsetInDrawingUnits.AutoSize = true;
            this.labelSubscriptOffsetInDrawingUnits.Location = new System.Drawing.Point(6, 52);
            this.labelSubscriptOffsetInDrawingUnits.Name = "labelSubscriptOffsetInDrawingUnits";
            this.labelSubscriptOffsetInDrawingUnits.Size = new System.Drawing.Size(91, 13);
            this.labelSubscriptOffsetInDrawingUnits.TabIndex = 10;
            this.labelSubscriptOffsetInDrawingUnits.Text = "Offset in Height";
            this.labelSubscriptOffsetInDrawingUnits.Click += new System.EventHandler(this.OnDimStyleInfo_FieldTextKeyPressPlusDot);
            // 
            // labelSubscriptOffsetBox
            // 
            this.labelSubscriptOffsetBox.AutoSize = true;
            this.labelSubscriptOffsetBox.Location = new System.Drawing.Point(4, 58);
            this.labelSubscriptOffsetBox.Name = "labelSubscriptOffsetBox";
            this.labelSubscriptOffsetBox.Size = new System.Drawing.Size(82, 13);
            this.labelSubscriptOffsetBox.TabIndex = 11;
            this.labelSubscriptOffsetBox.Text = "Offset in Height";
            // 
            // labelSuperscriptOffsetInDrawingUnits
            // 
            this.labelSuperscriptOffsetInDrawingUnits.AutoSize = true;
            this.labelSuperscriptOffsetInDrawingUnits.Location = new System.Drawing.Point(181, 23);
            this.labelSuperscriptOffsetInDrawingUnits.Name = "labelSuperscriptOffsetInDrawingUnits";
            this.labelSuperscriptOffsetInDrawingUnits.Size = new System.Drawing.Size(15, 13);
            this.labelSuperscriptOffsetInDrawingUnits.TabIndex = 14;
            this.labelSuperscriptOffsetInDrawingUnits.Text = ") %";
            // 
            // labelSubscriptScaleFactorBox
            // 
            this.labelSubscriptScaleFactorBox.AutoSize = true;
            this.labelSubscriptScaleFactorBox.Location = new System.Drawing.Point(181, 52);
            this.labelSubscriptScaleFactorBox.Name = "labelSubscriptScaleFactorBox";
            this.labelSubscriptScaleFactorBox.Size = new System.Drawing.Size(15, 13);
            this.labelSubscriptScaleFactorBox.TabIndex = 15;
            this.labelSubscriptScaleFactorBox.Text = ") %";
            // 
            // labelSuperscriptOffsetBox
            // 
            this.labelSuperscriptOffsetBox.AutoSize = true;
            this.labelSuperscriptOffsetBox.Location = new System.Drawing.Point(181, 29);
            this.labelSuperscriptOffsetBox.Name = "labelSuperscriptOffsetBox";
            this.labelSuperscriptOffsetBox.Size = new System.Drawing.Size(15, 13);
            this.labelSuperscriptOffsetBox.TabIndex = 16;
            this.labelSuperscriptOffsetBox.Text = ") %";
            // 
            // editSubscriptOffset
            // 
            this.editSubscriptOffset.AcceptsReturn = true;
            this.editSubscriptOffset.BackColor = System.Drawing.SystemColors.Window;
            this.editSubscriptOffset.ErrorMessageShowingDelay = 1000;
            this.editSubscriptOffset.Location = new System.Drawing.Point(132, 51);
            this.editSubscriptOffset.MaxLength = 8;
            this.editSubscriptOffset.Maximum = 200F;
            this.editSubscriptOffset.Minimum = 25F;
            this.editSubscriptOffset.Name = "editSubscriptOffset";
            this.editSubscriptOffset.CausesValidation = false;
            this.editSubscriptOffset.NegativeNotAllowed = true;
            this.editSubscriptOffset.Size = new System.Drawing.Size(43, 20);
            this.editSubscriptOffset.TabIndex = 13;
            this.editSubscriptOffset.Text = "100";
            this.editSubscriptOffset.ValidBackColor = System.Drawing.SystemColors.Window;
            this.editSubscriptOffset.Value = 100F;
            // 
            // editSuperscriptOffset
            // 
            this.editSuperscriptOffset.AcceptsReturn = true;
            this.editSuperscriptOffset.BackColor = System.Drawing.SystemColors.Window;
            this.editSuperscriptOffset.ErrorMessageShowingDelay = 1000;
            this.editSuperscriptOffset.Location = new System.Drawing.Point(132, 49);
            this.editSuperscriptOffset.MaxLength = 8;
            this.editSuperscriptOffset.Maximum = 200F;
            this.editSuperscriptOffset.Minimum = 25F;
            this.editSuperscriptOffset.Name = "editSuperscriptOffset";
            this.editSuperscriptOffset.CausesValidation = false;
            this.editSuperscriptOffset.NegativeNotAllowed = true;
            this.editSuperscriptOffset.Size = new System.Drawing.Size(43, 20);
            this.editSuperscriptOffset.TabIndex = 12;
            this.editSuperscriptOffset.Text = "100";
            this.editSuperscriptOffset.ValidBackColor = System.Drawing.SystemColors.Window;
            this.editSuperscriptOffset.Value = 100F;
            // 
            // editSubscriptScaleFactor
            // 
            this.editSubscriptScaleFactor.AcceptsReturn = true;
            this.editSubscriptScaleFactor.BackColor = System.Drawing.SystemColors.Window;
            this.editSubscriptScaleFactor.ErrorMessageShowingDelay = 1000;
            this.editSubscriptScaleFactor.Location = new System.Drawing.Point(132, 22);
            this.editSubscriptScaleFactor.MaxLength = 8;
            this.editSubscriptScaleFactor.Maximum = 200F;
            this.editSubscriptScaleFactor.Minimum = 25F;
            this.editSubscriptScaleFactor.Name = "editSubscriptScaleFactor";
            this.editSubscriptScaleFactor.CausesValidation = false;
            this.editSubscriptScaleFactor.NegativeNotAllowed = true;
            this.editSubscriptScaleFactor.Size = new System.Drawing.Size(43, 20);
            this.editSubscriptScaleFactor.TabIndex = 9;
            this.editSubscriptScaleFactor.Text = "100";
            this.editSubscriptScaleFactor.ValidBackColor = System.Drawing.SystemColors.Window;
            this.editSubscriptScaleFactor.Value = 100F;
            this.editSubscriptScaleFactor.TextChanged += new System.EventHandler(this.OnDimStyleInfo_FieldTextChanged);
            // 
            // editSuperscriptScaleFactor
            // 
            this.editSuperscriptScaleFactor.AcceptsReturn = true;
            this.editSuperscriptScaleFactor.BackColor = System.Drawing.SystemColors.Window;
            this.editSuperscriptScaleFactor.ErrorMessageShowingDelay = 1000;
            this.editSuperscriptScaleFactor.Location = new System.Drawing.Point(132, 20);
            this.editSuperscriptScaleFactor.MaxLength = 8;
            this.editSuperscriptScaleFactor.Maximum = 200F;
            this.editSuperscriptScaleFactor.Minimum = 25F;
            this.editSuperscriptScaleFactor.Name = "editSuperscriptScaleFactor";
            this.editSuperscriptScaleFactor.CausesValidation = false;
            this.editSuperscriptScaleFactor.NegativeNotAllowed = true;
            this.editSuperscriptScaleFactor.Size = new System.Drawing.Size(43, 20);
            this.editSuperscriptScaleFactor.TabIndex = 8;
            this.editSuperscriptScaleFactor.Text = "100";
            this.editSuperscriptScaleFactor.ValidBackColor = System.Drawing.SystemColors.Window;
            this.editSuperscriptScaleFactor.Value = 100F;
            this.editSuperscriptScaleFactor.TextChanged += new System.EventHandler(this.OnDimStyleInfo_FieldTextKeyPress);
            // 
            // labelSuperscriptsTitle
            // 
            this.labelSuperscriptsTitle.AutoSize = true;
            this.labelSuperscriptsTitle.Location = new System.Drawing.Point(181, 58);
            this.labelSuperscriptsTitle.Name = "labelSuperscriptsTitle";
            this.labelSuperscriptsTitle.Size = new System.Drawing.Size(15, 13);
            this.labelSuperscriptsTitle.TabIndex = 17;
            this.labelSuperscriptsTitle.Text = ") %";
            // 
            // GroupBoxSuperscripts
            // 
            this.GroupBoxSuperscripts.Controls.Add(this.editSuperscriptOffset);
            this.GroupBoxSuperscripts.Controls.Add(this.labelSubscriptOffsetInDrawingUnits);
            this.GroupBoxSuperscripts.Controls.Add(this.editSuperscriptScaleFactor);
            this.GroupBoxSuperscripts.Controls.Add(this.labelSuperscriptOffsetInDrawingUnits);
            this.GroupBoxSuperscripts.Controls.Add(this.labelSubscriptScaleFactorBox);
            this.GroupBoxSuperscripts.Controls.Add(this.labelSuperscriptScaleFactorBox);
            this.GroupBoxSuperscripts.Location = new System.Drawing.Point(6, 12);
            this.GroupBoxSuperscripts.Name = "GroupBoxSuperscripts";
            this.GroupBoxSuperscripts.Size = new System.Drawing.Size(208, 78);
            this.GroupBoxSuperscripts.TabIndex = 18;
            this.GroupBoxSuperscripts.TabStop = false;
            this.GroupBoxSuperscripts.Text = "Superscripts";
            // 
            // GroupBoxSubscripts
            // 
            this.GroupBoxSubscripts.Controls.Add(this.labelSuperscriptsTitle);
            this.GroupBoxSubscripts.Controls.Add(this.labelSuperscriptOffsetBox);
            this.GroupBoxSubscripts.Controls.Add(this.editSubscriptOffset);
            this.GroupBoxSubscripts.Controls.Add(this.labelSubscriptOffsetBox);
            this.GroupBoxSubscripts.Controls.Add(this.editSubscriptScaleFactor);
            this.GroupBoxSubscripts.Controls.Add(this.labelSubscriptsTitle);
            this.GroupBoxSubscripts.Location = new System.Drawing.Point(6, 100);
            this.GroupBoxSubscripts.Name = "GroupBoxSubscripts";
            this.GroupBoxSubscripts.Size = new System.Drawing.Size(208, 79);
            this.GroupBoxSubscripts.TabIndex = 19;
            this.GroupBoxSubscripts.TabStop = false;
            this.GroupBoxSubscripts.Tag = "";
            this.GroupBoxSubscripts.Text = "Subscripts";
            // 
            // TextSuperAndSubscriptsScaleDialog
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(211, 213);
            this.ControlBox = false;
            this.Controls.Add(this.GroupBoxSubscripts);
            this.Controls.Add(this.GroupBoxSuperscripts);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TextSuperAndSubscriptsScaleDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Text Bar Scale Factors and Offsets";
            this.Load += new System.EventHandler(this.OnDimStyleInfo_FieldTextChangedPlusDot);
            this.GroupBoxSuperscripts.ResumeLayout(false);
            this.GroupBoxSuperscripts.PerformLayout();
            this.GroupBoxSubscripts.ResumeLayout(false);
            this.GroupBoxSubscripts.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        #region Member Data
        System.ComponentModel.IContainer components = null;
        System.Windows.Forms.Button buttonOK;
        System.Windows.Forms.Button buttonCancel;
        System.Windows.Forms.Label labelSuperscriptsTitle;
        System.Windows.Forms.Label labelSubscriptsTitle;
        Ixtador.Forms.NumericTextBox editSuperscriptScaleFactor;
        Ixtador.Forms.NumericTextBox editSubscriptScaleFactor;
        System.Windows.Forms.Label labelSuperscriptScaleFactorBox;
        System.Windows.Forms.Label labelSubscriptScaleFactorBox;
        Ixtador.Forms.NumericTextBox editSuperscriptOffset;
        Ixtador.Forms.NumericTextBox editSubscriptOffset;
        System.Windows.Forms.Label labelSuperscriptOffsetInDrawingUnits;
        System.Windows.Forms.Label labelSubscriptOffsetInDrawingUnits;
        System.Windows.Forms.Label labelSuperscriptOffsetBox;
        System.Windows.Forms.Label labelSubscriptOffsetBox;
        System.Windows.Forms.GroupBox GroupBoxSuperscripts;
        System.Windows.Forms.GroupBox GroupBoxSubscripts;
        #endregion
    }
}
